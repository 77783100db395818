using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using CyviTo;
using StubServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorviMex.Tests
{
  /// <summary>
  /// A program folder laid out as stubs/start lays out run/ (the build, the stand-ins, deployurl),
  /// with a stub server of its own. Folders stay until the build is cleaned: the timers of a
  /// context made in this process keep reading them.
  /// </summary>
  public sealed class AppFolder : IDisposable
  {
    public static readonly string Top = FindTop(AppDomain.CurrentDomain.BaseDirectory);
#if DEBUG
    static readonly string Build = Top + "bin/Debug/";
#else
    static readonly string Build = Top + "bin/Release/";
#endif
    public readonly DeployServer Server;
    public readonly string Dir;

    public AppFolder(string version = "1.0.0")
    {
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      Server = new DeployServer(port, Top + "stubs/www", Build, Top + "stubs/capture.json");
      Dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "apps", Guid.NewGuid().ToString("N")) + "/";
      Directory.CreateDirectory(Dir + "jre/bin");
      foreach (string file in Directory.GetFiles(Build))
      {
        if (Path.GetFileName(file) != "getvol.cmd")
        {
          File.Copy(file, Dir + Path.GetFileName(file));
        }
      }
      File.Copy(Top + "stubs/getvol.cmd", Dir + "getvol.cmd");
      File.Copy(Build + "stubs/javaw.exe", Dir + "jre/bin/javaw.exe");
      File.WriteAllText(Dir + "appversion.ini", "[ROOT]\r\nversion=" + version + "\r\n");
      string config = File.ReadAllText(Dir + "NorviMex.exe.config");
      File.WriteAllText(Dir + "NorviMex.exe.config", Regex.Replace(config, "value=\"[^\"]*\"", "value=\"" + Url + ".deploy/NorviMex.ini\""));
    }

    public string Url => "http://" + Server.Host + "/";

    public string ClientArgs => Dir + "javaw.args";

    /// <summary>
    /// Fetches NorviMex.ini and reads it into Configuration, as Program.Main does.
    /// </summary>
    public void Configure()
    {
      using (var client = new WebClient())
      {
        client.DownloadFile(Url + ".deploy/NorviMex.ini", Dir + "NorviMex.ini");
      }
      Configure(Dir);
    }

    public static void Configure(string dir)
    {
      IniFile config = new IniFile(dir + "NorviMex.ini");
      Configuration.remoteurl = config.IniReadValue("DEFAULT", "remoteurl");
      Configuration.captureurl = config.IniReadValue("DEFAULT", "captureurl");
      Configuration.norvimexurl = config.IniReadValue("DEFAULT", "norvimexurl");
      Configuration.applicationPath = dir;
      Configuration.JavaHomePath = config.IniReadValue("DEFAULT", "JavaHomePath");
      Configuration.commandexec = config.IniReadValue("DEFAULT", "commandexec");
      Configuration.commandparameter = config.IniReadValue("DEFAULT", "commandparameter");
    }

    /// <summary>
    /// Starts an exe of this folder under Mono, with MONO_IOMAP=all as the start command does.
    /// </summary>
    public Process Mono(string exe, string arguments = "", bool output = false)
    {
      var start = new ProcessStartInfo("mono", "\"" + Dir + exe + "\" " + arguments) { UseShellExecute = false, WorkingDirectory = Dir, RedirectStandardOutput = output };
      start.EnvironmentVariables["MONO_IOMAP"] = "all";
      return Process.Start(start);
    }

    /// <summary>
    /// Runs Child.Main from this folder with the given static method of a test class.
    /// </summary>
    public Process Child(Type type, string method, bool output = true)
    {
      foreach (string name in new[] { "NorviMex.Tests.exe", "StubServer.exe", "xunit.assert.dll", "xunit.core.dll", "xunit.abstractions.dll" })
      {
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), Dir + name, true);
      }
      return Mono("NorviMex.Tests.exe", type.FullName + " " + method, output);
    }

    /// <summary>
    /// Runs the method through Child and fails with its output when it fails.
    /// </summary>
    public void RunChild(Type type, string method)
    {
      using (Process child = Child(type, method))
      {
        Task<string> output = child.StandardOutput.ReadToEndAsync();
        if (!child.WaitForExit(90000))
        {
          child.Kill();
        }
        child.WaitForExit();
        Assert.True(child.ExitCode == 0, output.Result);
      }
    }

    public string Log()
    {
      return File.ReadAllText(TodaysLog(Dir));
    }

    /// <summary>
    /// The day's log that LogWriter writes in the folder; null for the folder of the NorviMex.exe
    /// that this process loaded.
    /// </summary>
    public static string TodaysLog(string dir = null)
    {
      dir = dir ?? Path.GetDirectoryName(typeof(LogWriter).Assembly.Location) + "/";
      return dir + string.Format("norvimex_log.{0:yyyy-MM-dd}.log", DateTime.Now);
    }

    public static void WaitFor(Func<bool> condition, string what)
    {
      var watch = Stopwatch.StartNew();
      while (!Try(condition))
      {
        Assert.True(watch.Elapsed.TotalSeconds < 60, "timed out waiting for " + what);
        Thread.Sleep(200);
      }
    }

    private static bool Try(Func<bool> condition)
    {
      try
      {
        return condition();
      }
      catch (IOException)
      {
        return false;
      }
    }

    private static string FindTop(string dir)
    {
      while (!File.Exists(Path.Combine(dir, "NorviMex.slnx")))
      {
        dir = Path.GetDirectoryName(dir.TrimEnd('/'));
      }
      return dir.TrimEnd('/') + "/";
    }

    /// <summary>
    /// The processes running NorviMex.exe from this folder (Mono names them all mono-sgen).
    /// </summary>
    public Process[] Running()
    {
      return Process.GetProcesses().Where(process => Try(() => File.ReadAllText("/proc/" + process.Id + "/cmdline").Contains(Dir + "NorviMex.exe"))).ToArray();
    }

    /// <summary>
    /// Ends the NorviMex processes started from this folder, and the server.
    /// </summary>
    public void Dispose()
    {
      foreach (Process process in Running())
      {
        process.Kill();
      }
      Server.Dispose();
    }
  }
}
