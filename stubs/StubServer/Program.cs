// Starts the stand-in deploy and capture server: StubServer.exe PORT WWW_FOLDER NORVIMEX_BUILD_FOLDER CAPTURE_DATA
using System;
using System.Threading;

namespace StubServer
{
  static class Program
  {
    static void Main(string[] args)
    {
      using (var server = new DeployServer(int.Parse(args[0]), args[1], args[2], args[3]))
      {
        Console.WriteLine("Stub server on http://" + server.Host + "/");
        Thread.Sleep(Timeout.Infinite);
      }
    }
  }
}
