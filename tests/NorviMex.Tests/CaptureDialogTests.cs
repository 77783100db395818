/*
 * Drives CaptureDialog against the stub capture server. Each [Fact] makes a fresh AppFolder,
 * downloads its NorviMex.ini, and runs one internal static method of this class in a child process
 * through RunChild, which fails the test with the child's output. In the child, Run makes a new
 * dialog and hands it to Ui.Run with a sequence of steps. A step after one that shows a message
 * box begins with Ui.CloseMessageBox, and some steps compare its result with the expected text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using CyviTo;
using Newtonsoft.Json;
using Xunit;

namespace NorviMex.Tests
{
  /// <summary>
  /// The dialog reads and writes beside the running exe, so each test runs its steps in Child
  /// from a program folder of its own, with its own capture server.
  /// </summary>
  public class CaptureDialogTests
  {
    /// <summary>
    /// app.Configure must come first: Child.Main reads NorviMex.ini from the folder, and IniFile
    /// gives "" for every key of a missing file, so the child's Configuration would be empty.
    /// </summary>
    private static void InChild(string steps)
    {
      using (var app = new AppFolder())
      {
        app.Configure();
        app.RunChild(typeof(CaptureDialogTests), steps);
      }
    }

    [Fact]
    public void OpeningTakesTheServerFromCapturedJavaIniElseFromCaptureurl() => InChild(nameof(Opening));

    [Fact]
    public void FieldsAreCheckedFilialiLoadedAndParametriOrAWrongPasswordRefused() => InChild(nameof(FieldsAndRefusals));

    [Fact]
    public void ConfermaLogsInThenARowIsEditedOrANewOneBegun() => InChild(nameof(LoginAndEditing));

    [Fact]
    public void SalvaSalvaParametriAndEliminaChangeTheServersCaptures() => InChild(nameof(SavingAndDeleting));

    /// <summary>
    /// The child invokes a static method by reflection, and the steps are static lambdas, so the
    /// dialog under test lives in a static field that each Run replaces.
    /// </summary>
    private static CaptureDialog dialog;

    private static T Get<T>(string name) => Ui.Field<T>(dialog, name);

    private static string Text(string name) => Get<Control>(name).Text;

    private static void Click(string button) => Ui.Raise(Get<Button>(button), "OnClick");

    private static void Run(params Action[] steps)
    {
      dialog = new CaptureDialog();
      Ui.Run(new ApplicationContext(dialog), steps);
    }

    /// <summary>
    /// Only the password varies: Login passes "rossi#1", which LoginAndEditing expects to log in,
    /// and FieldsAndRefusals passes "wrong" to be refused.
    /// </summary>
    private static void Fill(string password)
    {
      Get<TextBox>("TxtAzienda").Text = "ACME";
      Get<TextBox>("TxtLogin").Text = "mario";
      Get<TextBox>("TxtPassword").Text = password;
      Ui.Raise(Get<TextBox>("TxtPassword"), "OnLeave");
    }

    private static void Login()
    {
      Fill("rossi#1");
      Click("BtnConferma");
    }

    /// <summary>
    /// The row index counts from zero, so DoubleClick(1) opens the second row, SABRE in the grid
    /// asserted at LoginAndEditing.
    /// </summary>
    private static void DoubleClick(int row) => Ui.Raise(Get<DataGridView>("DataGridCapturConfig"), "OnCellDoubleClick", new DataGridViewCellEventArgs(1, row));

    /// <summary>
    /// Formats each row as "ID Cattura Directory", the same shape Server gives "Cfgid Cfgparametro
    /// Cfgvalore", so one expected array checks both grid and server.
    /// </summary>
    private static IEnumerable<string> Grid() => ((List<Capture>)Get<DataGridView>("DataGridCapturConfig").DataSource).Select(c => c.ID + " " + c.Cattura + " " + c.Directory);

    private static IEnumerable<string> Server()
    {
      using (var client = new WebClient())
      {
        // Asks the URL typed in the dialog and passes the dialog's SessionID, since the stub
        // servlet answers only to the company's latest session and gives "[]" otherwise.
        return JsonConvert.DeserializeObject<List<CaptureConfig>>(client.DownloadString(Text("TxtUrl") + "CaptureServlet?cmdtype=getcaptureconfig&azicode=ACME&sessionid=" + dialog.SessionID))
          .Select(c => c.Cfgid + " " + c.Cfgparametro + " " + c.Cfgvalore);
      }
    }

    /// <summary>
    /// The first run has no captured.java.ini, so the URL comes from captureurl and the company is
    /// empty; the second run, after the file is written, takes both from it.
    /// </summary>
    internal static void Opening()
    {
      Run(() => Assert.Equal(new[] { Configuration.captureurl, "" }, new[] { Text("TxtUrl"), Text("TxtAzienda") }),
        () => Click("BtnAnnulla"));
      var saved = new IniFile(Configuration.applicationPath + "captured.java.ini");
      saved.IniWriteValue("Server", "URL", "http://capture.example/");
      saved.IniWriteValue("Server", "codiceAzienda", "ACME");
      Run(() => Assert.Equal(new[] { "http://capture.example/", "ACME" }, new[] { Text("TxtUrl"), Text("TxtAzienda") }),
        () => Click("BtnAnnulla"));
    }

    internal static void FieldsAndRefusals()
    {
      Run(() =>
        {
          // Leaving the company field with all fields empty: the URL, prefilled from captureurl,
          // stays white, and the three empty fields turn red.
          Ui.Raise(Get<TextBox>("TxtAzienda"), "OnLeave");
          Assert.Equal(new[] { dialog.wbgcolor, dialog.redbgcolor, dialog.redbgcolor, dialog.redbgcolor },
            new[] { "TxtUrl", "TxtAzienda", "TxtLogin", "TxtPassword" }.Select(name => Get<TextBox>(name).BackColor));
          Assert.Empty(Get<ComboBox>("CmbFiliale").Items);
          Assert.False(Get<Button>("BtnConferma").Enabled);
          // After a full fill, the filiali of ACME are loaded and Conferma is enabled even though
          // the password is wrong.
          Fill("wrong");
          Ui.Raise(Get<TextBox>("TxtLogin"), "OnLeave");
          Assert.Equal(new[] { "ACME Milano", "ACME Roma" }, Get<ComboBox>("CmbFiliale").Items.Cast<object>().Select(item => item.ToString()));
          Assert.Equal(dialog.wbgcolor, Get<TextBox>("TxtAzienda").BackColor);
          Assert.True(Get<Button>("BtnConferma").Enabled);
          // Switching to TabParametri before logging in shows the NotabChange message; the next
          // step checks that the tab went back to TabLogin.
          Get<TabControl>("tabControl1").SelectedTab = Get<TabPage>("TabParametri");
        },
        () => Assert.Equal(CyviTo.Properties.Resources.NotabChange, Ui.CloseMessageBox()),
        () =>
        {
          Assert.Same(Get<TabPage>("TabLogin"), Get<TabControl>("tabControl1").SelectedTab);
          // Conferma with the wrong password writes no captured.java.ini and stays on TabLogin.
          Click("BtnConferma");
          Assert.False(File.Exists(Configuration.applicationPath + "captured.java.ini"));
          Assert.Same(Get<TabPage>("TabLogin"), Get<TabControl>("tabControl1").SelectedTab);
          // An unknown company gives an empty filiali list.
          Get<TextBox>("TxtAzienda").Text = "NESSUNA";
          Ui.Raise(Get<TextBox>("TxtAzienda"), "OnLeave");
          Assert.Empty(Get<ComboBox>("CmbFiliale").Items);
          Get<TextBox>("TxtUrl").Text = Configuration.captureurl.Substring("http://".Length);
          Ui.Raise(Get<TextBox>("TxtUrl"), "OnLeave");
          Assert.Equal(dialog.redbgcolor, Get<TextBox>("TxtUrl").BackColor);
          Assert.False(Get<Button>("BtnConferma").Enabled);
          Click("BtnAnnulla");
        });
    }

    internal static void LoginAndEditing()
    {
      string serial = Utility.GetHdserial(Configuration.applicationPath);
      // The serial must have the shape XXXX-XXXX in upper-case hex, e.g. "1A2B-3C4D", the form the
      // edited row's TxtHdCode holds.
      Assert.Matches("^[0-9A-F]{4}-[0-9A-F]{4}$", serial);
      Run(() =>
        {
          Login();
          var saved = new IniFile(Configuration.applicationPath + "captured.java.ini");
          Assert.Equal(new[] { Configuration.captureurl, "ACME", "false" },
            new[] { saved.IniReadValue("Server", "URL"), saved.IniReadValue("Server", "codiceAzienda"), saved.IniReadValue("Update", "autoUpdate") });
          Assert.Same(Get<TabPage>("TabParametri"), Get<TabControl>("tabControl1").SelectedTab);
          Assert.Equal(new[] { @"1 AMADEUS C:\capture\amadeus", @"2 SABRE C:\capture\sabre" }, Grid());
          Assert.Equal(new[] { "AMADEUS", "SABRE", "TRAVELPORT", "TRENITALIA" }, Get<ComboBox>("CmbTipoCattura").Items.Cast<CaptureType>().Select(type => type.Name));
          // The SABRE row holds hd code "0000-0000", which is not this machine's, so opening it
          // shows the message closed in the next step.
          DoubleClick(1);
        },
        () => Assert.Contains("HdCode selezionato non appartiene a questa macchina", Ui.CloseMessageBox()),
        () =>
        {
          Assert.Equal(new[] { "SABRE", @"C:\capture\sabre", "*.mir", "0000-0000" }, new[] { "CmbTipoCattura", "TxtDepoDir", "TxtPattern", "TxtHdCode" }.Select(Text));
          // BtnAggiornaCodice replaces the row's code with this machine's serial.
          Click("BtnAggiornaCodice");
          Assert.Equal(serial, Text("TxtHdCode"));
          Click("BtnAnnullaPar");
          Assert.Equal(new[] { "", "", "" }, new[] { "TxtDepoDir", "TxtPattern", "TxtHdCode" }.Select(Text));
          Assert.False(Get<TextBox>("TxtDepoDir").Enabled);
          // Nuovo clears the fields, fills in the machine's serial and enables editing again,
          // whereas BtnAnnullaPar cleared them and left them disabled.
          Click("BtnNuovo");
          Assert.Equal(new[] { "", "", serial }, new[] { "TxtDepoDir", "TxtPattern", "TxtHdCode" }.Select(Text));
          Assert.True(Get<TextBox>("TxtDepoDir").Enabled);
          Click("BtnUscita");
        });
    }

    internal static void SavingAndDeleting()
    {
      // The captures are saved on the server typed in the dialog, not on the configured one.
      Configuration.captureurl = "http://127.0.0.1:1/";
      Run(() =>
        {
          Login();
          DoubleClick(1);
        },
        () => Ui.CloseMessageBox(),
        () =>
        {
          // Spaces, & and # would split or cut a query string if sent unescaped; the round trip
          // through the server at 793 checks that the value arrives unchanged.
          Get<TextBox>("TxtDepoDir").Text = @"D:\sabre & co #2";
          Click("BtnSalva");
        },
        () => Assert.Equal("La cattura dati SABRE è stata salvata correttamente", Ui.CloseMessageBox()),
        () =>
        {
          string[] changed = { @"1 AMADEUS C:\capture\amadeus", @"2 SABRE D:\sabre & co #2" };
          Assert.Equal(changed, Server());
          Assert.Equal(changed, Grid());
          Click("BtnNuovo");
          // Salva straight after Nuovo, with no capture type chosen, is refused.
          Click("BtnSalva");
        },
        () => Assert.Equal("Selezionare il tipo di cattura", Ui.CloseMessageBox()),
        () =>
        {
          // Index 3 is TRENITALIA in the type list asserted in LoginAndEditing.
          Get<ComboBox>("CmbTipoCattura").SelectedIndex = 3;
          Get<TextBox>("TxtDepoDir").Text = @"E:\treni";
          Click("BtnSalvaPar");
        },
        () => Ui.CloseMessageBox(),
        () =>
        {
          // The stub gives a new capture the highest Cfgid plus one: 2 + 1 = 3.
          Assert.Equal(@"3 TRENITALIA E:\treni", Server().Last());
          Assert.Equal(@"3 TRENITALIA E:\treni", Grid().Last());
          // Row 2 is the new TRENITALIA capture; Elimina removes it on the server and in the grid
          // and clears the fields.
          DoubleClick(2);
          Click("BtnElimina");
          Assert.Equal(2, Server().Count());
          Assert.Equal(2, Grid().Count());
          Assert.Equal("", Text("TxtDepoDir"));
          Click("BtnUscita");
        });
    }
  }
}
