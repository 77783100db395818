/*
 * Waits for NorviMex to end, downloads the listed runner files named NorviMex*, then starts
 * NorviMex again. The server URL comes from the local NorviMex.ini and the file list from the
 * remote appversion.ini's runner key. The subfolder follows the OS bitness.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using CyviTo;

namespace updateNorviMex
{
    /// <summary>
    /// Finishes the update that NorviMex began: NorviMex downloads every runner file but its own
    /// (NorviMex*), starts this program from its folder and ends; this one downloads those files
    /// and starts NorviMex again.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            string appPath = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                // Polls every 500 ms while any process named NorviMex runs, from any folder.
                while (Process.GetProcessesByName("NorviMex").Length > 0)
                {
                    Thread.Sleep(500);
                }
                LogWriter.Info("NorviMex ended, update started");

                string remoteurl = new IniFile(appPath + "NorviMex.ini").IniReadValue("DEFAULT", "remoteurl");
                IniFile onlineini = new IniFile(new Uri(remoteurl + "appversion.ini"));
                string subdir = Environment.Is64BitOperatingSystem ? "x86_64/" : "x86_32/";
                using (WebClient client = new WebClient())
                {
                    // A missing runner key reads as an empty string, which splits into one empty
                    // name that matches nothing, so no file is fetched.
                    foreach (string file in onlineini.IniReadValue("ROOT", "runner").Split(','))
                    {
                        if (file.StartsWith("NorviMex", StringComparison.CurrentCulture))
                        {
                            LogWriter.Info("Downloading " + remoteurl + subdir + file);
                            client.DownloadFile(new Uri(remoteurl + subdir + file), Path.Combine(appPath, file));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged, for example an empty remoteurl, which makes the Uri
                // relative so that it throws. NorviMex is started either way.
                LogWriter.Error(ex.Message);
            }
            LogWriter.Info("Starting NorviMex");
            Process.Start(Path.Combine(appPath, "NorviMex.exe"));
        }
    }
}
