/*
 * Starts the tray application when no other instance is running: it refreshes NorviMex.ini from a
 * deploy address, copies its settings into the static Configuration, then runs
 * CustomApplicationContext until it exits.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace CyviTo
{
  static class Program
  {
    /// <summary>
    ///  The main entry point for the application.
    /// </summary>
    [STAThread]

    static void Main()
    {
      // Forces TLS 1.2 for later HTTP downloads in this process.
      ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

      // Check if there is not already another instance running
      if (System.Diagnostics.Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Application.ExecutablePath)).Length == 1)
      {
        // Reached only when this is the sole process with this executable's name; otherwise Main
        // returns without doing anything.
        var appCurrentPath = Path.GetDirectoryName(Application.ExecutablePath);
        WebClient webD = new WebClient();
        // Installs in C:\NorviMexLocal use a fixed deploy address, and all others read deployurl
        // from the app settings; either way the local NorviMex.ini is overwritten.
        if (appCurrentPath != "C:\\NorviMexLocal")
        {
          webD.DownloadFile(ConfigurationManager.AppSettings["deployurl"], appCurrentPath + "\\NorviMex.ini");
        }
        else
        {
          webD.DownloadFile(@"https://local.deploy-server.example/.deploy/NorviMex.ini", appCurrentPath + "\\NorviMex.ini");
        }
        webD.Dispose();
        IniFile config = new IniFile(appCurrentPath + "\\NorviMex.ini");
        Configuration.remoteurl = config.IniReadValue("DEFAULT", "remoteurl");
        Configuration.captureurl = config.IniReadValue("DEFAULT", "captureurl");
        Configuration.norvimexurl = config.IniReadValue("DEFAULT", "norvimexurl");
        // The trailing separator lets other code append file names directly to applicationPath.
        Configuration.applicationPath = appCurrentPath + Path.DirectorySeparatorChar;
        Configuration.JavaHomePath = config.IniReadValue("DEFAULT", "JavaHomePath");
        Configuration.commandexec = config.IniReadValue("DEFAULT", "commandexec");
        Configuration.commandparameter = config.IniReadValue("DEFAULT", "commandparameter");

        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Configuration.PathApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        // Blocks until the context calls ExitThread.
        Application.Run(new CustomApplicationContext());

      }


    }


  }
}
