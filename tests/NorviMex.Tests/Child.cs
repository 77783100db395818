using System;
using System.Reflection;

namespace NorviMex.Tests
{
  static class Child
  {
    /// <summary>
    /// NorviMex.Tests.exe TYPE METHOD, from a program folder (AppFolder.Child): reads that
    /// folder's NorviMex.ini into Configuration and runs the static method there.
    /// </summary>
    [STAThread]
    static int Main(string[] args)
    {
      try
      {
        AppFolder.Configure(AppDomain.CurrentDomain.BaseDirectory);
        typeof(Child).Assembly.GetType(args[0]).GetMethod(args[1], BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        return 0;
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex is TargetInvocationException ? ex.InnerException : ex);
        return 1;
      }
    }
  }
}
