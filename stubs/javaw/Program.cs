// Stand-in for the NorviMex client (javaw.exe under JavaHomePath\bin): records the arguments it
// got, one a line, in javaw.args in its working directory, and ends.
using System.IO;

namespace javaw
{
  static class Program
  {
    static void Main(string[] args)
    {
      File.WriteAllLines("javaw.args", args);
    }
  }
}
