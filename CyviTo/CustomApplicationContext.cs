/*
 * Runs a tray-icon application that starts and stops a Java desktop client, keeps it updated, and
 * shows and toggles a capture Windows service. The constructor builds the context menu from
 * resource strings and starts a 6-second timer that refreshes the service status item. It then
 * compares the local and remote appversion.ini versions and either forces an update or starts the
 * client if no window with the expected title prefix is open. A second timer runs the update check
 * one second later and then every six minutes. An update downloads the listed files, hands over to
 * updateNorviMex.exe and kills this process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Timer = System.Timers.Timer;

namespace CyviTo
{
  class CustomApplicationContext : TrayIconApplicationContext
  {
    /// <summary>
    /// Null when the gpscaptured service is not installed; every service-related member checks this
    /// before using it.
    /// </summary>
    ServiceController serviceControl;

    private AboutDialog _aboutDialog;
    private string currentpath = "";
    private string currentversion;
    private string onlineversion;
    private IniFile onlineini;
    private IniFile ini;
    private readonly string remoteurl;
    private readonly string JavaHomePath;
    public readonly string commandexec;
    public readonly string commandparameter;

    private readonly bool is64Bit;
    private readonly bool javaExist;

    private Process applicationProcess;

    private readonly Timer UpdateTimer;
    private readonly Timer CaptureTimer;
    public ToolStripItem menuCattura;
    /// <summary>
    /// Created only when the service exists, so code that touches it is guarded by the
    /// ServiceControl null check.
    /// </summary>
    public ToolStripItem statoCattura;

    public ServiceController ServiceControl { get => serviceControl; set => serviceControl = value; }

    public CustomApplicationContext()
    {
      if (IsServiceInstalled("gpscaptured"))
      { ServiceControl = new ServiceController("gpscaptured"); }
      else { ServiceControl = null; }

      remoteurl = Configuration.remoteurl;
      is64Bit = Environment.Is64BitOperatingSystem;
      TrayIcon.Icon = Properties.Resources.icona;

      // Items appear in the menu in the order they are added here; the capture status item is
      // added only when the service controller exists.
      ContextMenu.Items.Add(Properties.Resources.StartNorviMex, null, StartMenuClickHandler)
          .Font = new Font(ContextMenu.Font, FontStyle.Bold);
      ContextMenu.Items.Add(Properties.Resources.StopNorviMex, null, StopMenuClickHandler)
          .Font = new Font(ContextMenu.Font, FontStyle.Bold); 
      ContextMenu.Items.Add(Properties.Resources.Separator);
      ContextMenu.Items.Add(Properties.Resources.Aggiornamenti, null, UpdateContextMenuClickHandler)
      .Font = new Font(ContextMenu.Font, FontStyle.Bold);
      ContextMenu.Items.Add(Properties.Resources.Separator);
      menuCattura = ContextMenu.Items.Add(Properties.Resources.CatturaDati, Properties.Resources.catturadisabled, CatturaDatiClickHandler);
      menuCattura.Font= new Font(ContextMenu.Font, FontStyle.Bold);
      if (ServiceControl != null)
      {
        statoCattura = ContextMenu.Items.Add(Properties.Resources.Statocatturastarted, Properties.Resources.catturaattiva, CatturaToggleStatus);
        statoCattura.Font = new Font(ContextMenu.Font, FontStyle.Bold);
        ShowCaptureStatus();
      }
      ContextMenu.Items.Add(Properties.Resources.Separator);
      ContextMenu.Items.Add(Properties.Resources.Informazioni, null, AboutContextMenuClickHandler);
      ContextMenu.Items.Add(Properties.Resources.Separator);
      ContextMenu.Items.Add(Properties.Resources.Esci, null, ExitContextMenuClickHandler);

      currentpath = Configuration.applicationPath;
      JavaHomePath = Configuration.JavaHomePath;
      commandexec = Configuration.commandexec;
      commandparameter= Configuration.commandparameter;

      TrayIcon.Icon = Properties.Resources.icona;

      // currentpath ends with a directory separator (set in Program), so the Java home path is
      // appended to it directly.
      javaExist = Directory.Exists(currentpath + JavaHomePath);
      CaptureTimer = new Timer();
      CaptureTimer.Elapsed += OnCaptureTimedEvent;
      // Routes Elapsed to the menu's thread, so ShowCaptureStatus can change menu items directly.
      CaptureTimer.SynchronizingObject = ContextMenu;
      CaptureTimer.Interval = 6000;
      CaptureTimer.Start();
      SearchForUpdate();
      // A version mismatch (culture-sensitive string comparison) or a missing Java folder forces
      // an update; ShowUpdate(true) always reaches the branch that kills this process, so the
      // client is not started and the update timer is not created.
      if (!onlineversion.Equals(currentversion, StringComparison.CurrentCulture) || !javaExist)
      {
        ShowUpdate(true);
        return;
      }
      else
      {
        var processList = new List<Process>();
        Process[] processes = Process.GetProcesses();
        if (processes.Length != 0)
        {
          foreach (Process m in processes)
          {
            // The client counts as running when any process's main window title starts with this
            // prefix; processes without a window have an empty title and never match.
            if (m.MainWindowTitle.StartsWith("Gestionale P.M.I Contabilità\u00A0 Generale"))
            {
              processList.Add(m);
            }
          }
          if (processList.Count == 0)
          {
            OpenNorviMex();
          }
        }
        else
        { OpenNorviMex(); }
      }
      //start timer
      UpdateTimer = new Timer();
      // First tick comes after one second; OnUpdateTimedEvent then lengthens the interval.
      UpdateTimer.Elapsed += OnUpdateTimedEvent;
      UpdateTimer.Interval = 1000;
      UpdateTimer.Start();
    }

    private void OnCaptureTimedEvent(object sender, System.Timers.ElapsedEventArgs e)
    {
      // Stopping first keeps ticks from piling up while the service is queried; the timer restarts
      // once the status is shown.
      CaptureTimer.Stop();
      ShowCaptureStatus();
      CaptureTimer?.Start();
    }

    private void CatturaToggleStatus(object sender, EventArgs e)
    {
      if (ServiceControl != null)
      {
        // Refresh discards the cached status, so the decision uses the service's current state.
        ServiceControl.Refresh();
        if (ServiceControl.Status == ServiceControllerStatus.Running)
        {
          // ToggleService only launches the elevated helper and returns, so the status shown right
          // after may still be the old one until the next capture timer tick.
          ToggleService("stop");
          ShowCaptureStatus();
        }
        else
        {
          ToggleService("start");
          ShowCaptureStatus();
        }
      }
    }

    private void ShowCaptureStatus()
    {
      if (ServiceControl != null)
      {
        ServiceControl.Refresh();
        if (ServiceControl.Status == ServiceControllerStatus.Running)
        {
          statoCattura.Image = Properties.Resources.catturaattiva;
          statoCattura.Text = Properties.Resources.Statocatturastarted;
        }
        else
        {
          statoCattura.Image = Properties.Resources.catturanonattiva;
          statoCattura.Text = Properties.Resources.Statocatturastopped;
        }
      }
    }

    /// <summary>
    /// Scans all installed services for an exact, case-sensitive name match; where there is no
    /// service manager, GetServices throws NotImplementedException, which counts as not installed.
    /// </summary>
    public static bool IsServiceInstalled(string serviceName)
    {
      // get list of Windows services; Mono has no service manager, so there is none there
      ServiceController[] services;
      try
      {
        services = ServiceController.GetServices();
      }
      catch (NotImplementedException)
      {
        return false;
      }

      // try to find service name
      foreach (ServiceController service in services)
      {
        if (service.ServiceName == serviceName)
          return true;
      }
      return false;
    }


    private void CatturaDatiClickHandler(object sender, EventArgs e)
    {
      bool runprogram;
      // With the service installed, the user must answer Yes before the manual capture dialog
      // opens; without it the dialog opens directly.
      if (ServiceControl != null)
      {
        var result = MessageBox.Show(Properties.Resources.CatturaDatiInstallata, 
          Properties.Resources.Attenzione, MessageBoxButtons.YesNo);
        if (result == DialogResult.Yes)
        {
          runprogram = true;
        }
        else
        {
          runprogram = false;
        }
      }
      else { runprogram = true; }

      if (runprogram)
      {
        // ShowDialog blocks until the dialog closes, and the using block then disposes it.
        using (var wndCapture = new CaptureDialog())
        {
          wndCapture.ShowDialog();
        }
      }
    }

    private void StartMenuClickHandler(object sender, EventArgs e)
    {
      OpenNorviMex();
    }

    private void StopMenuClickHandler(object sender, EventArgs e)
    {
      CloseNorviMex();
    }

    protected override void OnTrayIconClick(MouseEventArgs e)
    {
      // A left click opens the same context menu at the cursor position.
      if (e.Button == MouseButtons.Left)
      {
        ContextMenu.Show(Control.MousePosition);
      }
      base.OnTrayIconClick(e);
    }

    private void CloseNorviMex()
    {
      Process[] processes = Process.GetProcesses();
      if (processes.Length != 0)
      {
        foreach (Process m in processes)
        {
          // Every process whose window title starts with the prefix is killed, and each kill waits
          // for that process to exit before the scan continues.
          if (m.MainWindowTitle.StartsWith("Gestionale P.M.I Contabilità\u00A0 Generale"))
          {
            m.Kill();
            m.WaitForExit();
          }
        }
      }
    }

    private void OpenNorviMex()
    {
      // The Process object is disposed when the block ends, but the started client keeps running;
      // disposing only releases this handle.
      using (applicationProcess = new Process
      {
        StartInfo =
                {
                    WorkingDirectory = currentpath,
                    UseShellExecute = false,
                }
      })
      {
        try
        {

          string exec = "";
          // An empty commandexec falls back to javaw.exe in the bundled Java bin folder:
          // application folder + JavaHomePath + \bin\javaw.exe.
          if (String.IsNullOrEmpty(commandexec))
          {
            exec = currentpath + JavaHomePath + "\\bin\\javaw.exe";
          }
          else
          {
            exec = commandexec;
          }
          applicationProcess.StartInfo.FileName = exec;

          string param = "";
          // An empty commandparameter falls back to a fixed classpath, main class and server
          // address.
          if (String.IsNullOrEmpty(commandparameter))
          {
            param = @"-cp ""client.jar;lib/*"" forms.fMain https://app1.server.example/gps/commandmanager gps";
          }
          else { param = commandparameter; }
          LogWriter.Warning(param);
          applicationProcess.StartInfo.Arguments = param;
          applicationProcess.Start();
        }
        catch (Exception ex)
        {
          // Start failures, such as a missing executable, are only logged and the tray keeps
          // running.
          LogWriter.Error(ex.Message);
        }
      }
    }


    private void OnUpdateTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
    {
      UpdateTimer?.Stop();
      ShowUpdate(false);
      if (UpdateTimer != null)
      {
        // After the first one-second tick the check repeats every 360000 ms, that is six minutes.
        UpdateTimer.Interval = 360000;
        UpdateTimer.Start();
      }

    }

    private void ToggleService(string command)
    {
      // Runs gpscaptured.exe from this program's folder with the runas verb, which needs
      // UseShellExecute, so Windows asks for elevation; the argument is start or stop.
      ProcessStartInfo startInfo = new ProcessStartInfo
      (Path.GetDirectoryName(Application.ExecutablePath) + @"\gpscaptured.exe")
      {
        UseShellExecute = true,
        Verb = "runas",
        Arguments = command
      };
      try
      {
        Process.Start(startInfo);
      }
      catch (Win32Exception ex)
      {
        // Error 1223 means the user declined the elevation prompt; only that case shows a message,
        // and any other error is rethrown.
        if (ex.NativeErrorCode == 1223)
        {
          MessageBox.Show(Properties.Resources.sharedocNotConsent);
        }
        else { throw; }
      }
    }

    private void AboutContextMenuClickHandler(object sender, EventArgs eventArgs)
    {
      // The field is set only while the modal dialog is open and is reset afterwards, so a call
      // while it is open activates that dialog instead of creating another.
      if (_aboutDialog == null)
      {
        using (_aboutDialog = new AboutDialog())
        {
          _aboutDialog.ShowDialog();
        }
        _aboutDialog = null;
      }
      else
      {
        _aboutDialog.Activate();
      }
    }

    private void ExitContextMenuClickHandler(object sender, EventArgs eventArgs)
    {
      // Ends the message loop, which makes Application.Run in Program return.
      ExitThread();
    }

    private void UpdateContextMenuClickHandler(object sender, EventArgs eventArgs)
    {
      ShowUpdate(true);
    }

    /// <summary>
    /// Reads the local version from appversion.ini in the application folder and the remote one
    /// from the same file name under remoteurl; both are kept in fields used by the constructor and
    /// ShowUpdate.
    /// </summary>
    public void SearchForUpdate()
    {
      ini = new IniFile(currentpath + "appversion.ini");
      currentversion = ini.IniReadValue("ROOT", "version");

      Uri newurl = new Uri(remoteurl + "appversion.ini");
      onlineini = new IniFile(newurl);
      onlineversion = onlineini.IniReadValue("ROOT", "version");      
    }

    private void ShowUpdate(bool force)
    {
      String subdir;
      SearchForUpdate();

      string newUrlBellatoGps = onlineini.IniReadValue("ROOT", "newurl");

      if (!String.IsNullOrEmpty(newUrlBellatoGps))
      {
        var norviMexIni = new IniFile(currentpath + "NorviMex.ini");
        norviMexIni.IniWriteValue("DEFAULT", "commandparameter", "-cp \"client.jar;lib/*\" forms.fMain https://" + newUrlBellatoGps + "/gps/commandmanager gps");
      }

      // The non-short-circuit | still evaluates the version comparison; an update runs on a
      // version mismatch or whenever force is true.
      if (!onlineversion.Equals(currentversion, StringComparison.CurrentCulture) | force)
      {
        // runner holds a comma-separated list of relative file names, each fetched from the remote
        // subfolder for this architecture.
        string prog = onlineini.IniReadValue("ROOT", "runner");
        if (!String.IsNullOrEmpty(prog))
        {
          if (is64Bit)
          {
            subdir = @"x86_64/";
          }
          else
          {
            subdir = @"x86_32/";
          }
          // Example on 64-bit: runner a.dll,lib/b.jar downloads remoteurl + x86_64/a.dll to
          // application folder + a.dll, and likewise for lib/b.jar; entries are not trimmed.
          List<string> urlsList = new List<string>(Regex.Split(prog, ","));
          urlsList
            .ForEach(file=>
            {
              // Names starting with NorviMex are skipped, and names that resolve outside the
              // application folder are only logged.
              if (!file.StartsWith("NorviMex",StringComparison.CurrentCulture))
              {
                if (IsInsideApplicationPath(file))
                { Download(remoteurl + subdir + file, currentpath + file); }
                else
                { LogWriter.Warning("Skipped file outside application folder: " + file); }
              }
            });

        }

        // Riavvia l'applicazione QuateTix per applicare eventuali modifiche
        Process.Start(currentpath + "updateNorviMex.exe");
        // Kills this process right after starting the updater, whether or not any file was
        // downloaded.
        Process.GetCurrentProcess().Kill();

      }
    }

    private bool IsInsideApplicationPath(string file)
    {
      // An empty currentpath resolves against the working directory; the trailing separator keeps
      // a sibling folder such as App2 from matching a base of App.
      string basePath = Path.GetFullPath(String.IsNullOrEmpty(currentpath) ? "." : currentpath);
      if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
      {
        basePath += Path.DirectorySeparatorChar;
      }
      string target = Path.GetFullPath(currentpath + file);
      // Example: base C:\App\ and file ..\x.dll resolve to C:\x.dll, which fails the prefix test;
      // the comparison ignores case.
      return target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
    }

    static void Download(string url, string dest)
    {
      // A new WebClient is used per file; DownloadFile writes to dest, and its exceptions
      // propagate to the caller.
      using (WebClient client = new WebClient())
      {
        client.DownloadFile(new Uri(url), dest);
      }
    }
  }
}
