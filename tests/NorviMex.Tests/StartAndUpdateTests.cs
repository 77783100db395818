/*
 * Runs NorviMex.exe and the child process from AppFolders against the stub deploy server, and
 * judges start, startup update and the Aggiornamenti menu item by the files they leave: javaw.args
 * from the stub client, NorviMex.ini, appversion.ini, downloaded files and the day's log. The
 * processes restart themselves, so the tests wait by polling with AppFolder.WaitFor and leave
 * killing to AppFolder.Dispose.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyviTo;
using Xunit;

namespace NorviMex.Tests
{
  /// <summary>
  /// NorviMex.exe under Mono, as the start command runs it; an update ends its own process.
  /// </summary>
  public class StartAndUpdateTests
  {
    [Fact]
    public void MainFetchesNorviMexIniAndStartsTheClient()
    {
      using (var app = new AppFolder())
      using (Process norviMex = app.Mono("NorviMex.exe"))
      {
        AppFolder.WaitFor(() => File.Exists(app.ClientArgs), "the client");
        Assert.Equal(app.Url + "norvimex/", new IniFile(app.Dir + "NorviMex.ini").IniReadValue("DEFAULT", "remoteurl"));
        // Index 3 is the fourth argument the stub client recorded.
        Assert.Equal(app.Url + "gps/commandmanager", File.ReadAllLines(app.ClientArgs)[3]);
        Assert.False(norviMex.HasExited);
      }
    }

    [Fact]
    public void StartupCheckWithAnOlderVersionUpdatesAndNorviMexRunsAgainUpToDate()
    {
      using (var app = new AppFolder("0.9.0"))
      {
        // Backdating the exe lets AssertUpdatedAndRestarted tell a replaced exe from the old one
        // by its write time.
        File.SetLastWriteTime(app.Dir + "NorviMex.exe", System.DateTime.Now.AddDays(-1));
        // Dispose only releases the Process handle; NorviMex keeps running, updates and starts
        // again.
        app.Mono("NorviMex.exe").Dispose();
        AssertUpdatedAndRestarted(app);
      }
    }

    [Fact]
    public void AggiornamentiWritesNewurlUpdatesAndNorviMexRunsAgain()
    {
      using (var app = new AppFolder())
      {
        app.Configure();
        File.SetLastWriteTime(app.Dir + "NorviMex.exe", System.DateTime.Now.AddDays(-1));
        using (Process child = app.Child(typeof(StartAndUpdateTests), nameof(ClickAggiornamenti), false))
        {
          // The child's process ends in the update, so it must exit within a minute.
          Assert.True(child.WaitForExit(60000));
        }
        AssertUpdatedAndRestarted(app);
        // The newurl of the served appversion.ini is written into commandparameter with an https
        // prefix.
        AppFolder.WaitFor(() => File.ReadAllText(app.Dir + "NorviMex.ini").Contains("https://" + app.Server.Host + "/gps/commandmanager"), "newurl in commandparameter");
      }
    }

    [Fact]
    public void AggiornamentiWithoutNewurlOrRunnerKeepsCommandparameterAndHandsOverToUpdateNorviMex()
    {
      using (var app = new AppFolder())
      {
        app.Configure();
        // served under x86_64/: the build's appversion.ini, a version with no newurl or runner
        new IniFile(app.Dir + "NorviMex.ini").IniWriteValue("DEFAULT", "remoteurl", app.Url + "x86_64/");
        using (Process child = app.Child(typeof(StartAndUpdateTests), nameof(ClickAggiornamenti), false))
        {
          Assert.True(child.WaitForExit(60000));
        }
        Assert.DoesNotContain("https:///", File.ReadAllText(app.Dir + "NorviMex.ini"));
        AppFolder.WaitFor(() => File.Exists(app.ClientArgs), "the client of NorviMex started again");
        // No runner is listed, so client.jar is not downloaded.
        Assert.False(File.Exists(app.Dir + "client.jar"));
      }
    }

    /// <summary>
    /// In Child: once the client is started, Aggiornamenti; the process ends in the update.
    /// </summary>
    internal static void ClickAggiornamenti()
    {
      var context = new CustomApplicationContext();
      AppFolder.WaitFor(() => File.Exists("javaw.args"), "the client at start");
      // Deleting the file lets the tests' WaitFor see only the client started by the restarted
      // NorviMex.
      File.Delete("javaw.args");
      context.ContextMenu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Aggiornamenti").PerformClick();
    }

    private static void AssertUpdatedAndRestarted(AppFolder app)
    {
      AppFolder.WaitFor(() => File.Exists(app.ClientArgs), "the client of NorviMex started again");
      Assert.Equal("1.0.0", new IniFile(app.Dir + "appversion.ini").IniReadValue("ROOT", "version"));
      Assert.True(File.Exists(app.Dir + "client.jar"));
      // The served file list names ../outside.txt; it must not be written outside the folder, and
      // the log must name it as skipped.
      Assert.False(File.Exists(app.Dir + "../outside.txt"));
      Assert.True(File.GetLastWriteTime(app.Dir + "NorviMex.exe") > System.DateTime.Now.AddHours(-1));
      string log = app.Log();
      Assert.Contains("Skipped file outside application folder: ../outside.txt", log);
      Assert.Contains("Downloading " + app.Url + "norvimex/x86_64/NorviMex.exe", log);
      Assert.Contains("Starting NorviMex", log);
      // Exactly one NorviMex process from this folder: the old one ended and only the restarted
      // one runs.
      Assert.Single(app.Running());
    }
  }
}
