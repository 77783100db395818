/*
 * Tests the tray application context end to end. Each test configures its AppFolder, builds a
 * CustomApplicationContext, and checks the tray icon, the menu, and the client arguments recorded
 * in app.ClientArgs. Menu items are clicked by their text. Tests that open dialogs drive the
 * message loop through Ui.Run, whose steps run 100 ms apart. Start calls Configure before it
 * builds the context, and the Avvia test repeats that order by hand so it can change
 * commandparameter in between.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CyviTo;
using Xunit;

namespace NorviMex.Tests
{
  /// <summary>
  /// The tray context in this process; its folder and server stay (see AppFolder).
  /// </summary>
  public class TrayTests
  {
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own AppFolder.
    /// </summary>
    private readonly AppFolder app = new AppFolder();

    private CustomApplicationContext Start()
    {
      app.Configure();
      return new CustomApplicationContext();
    }

    private static void Click(CustomApplicationContext context, string item)
    {
      // Single fails the test if no item, or more than one item, has that text.
      context.ContextMenu.Items.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
    }

    [Fact]
    public void StartShowsTheIconAndMenuAndStartsTheClientWhenUpToDate()
    {
      using (CustomApplicationContext context = Start())
      {
        Assert.True(context.TrayIcon.Visible);
        Assert.NotNull(context.TrayIcon.Icon);
        // Separators are mapped to empty strings, so the whole menu order, separators included, is
        // checked in one assertion.
        Assert.Equal(new[] { "Avvia NorviMex", "Ferma NorviMex", "", "Aggiornamenti", "", "Cattura Dati", "", "Informazioni", "", "Esci" },
          context.ContextMenu.Items.Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "" : i.Text));
        // The client starts asynchronously, so the test polls for its argument file rather than
        // reading it at once.
        AppFolder.WaitFor(() => File.Exists(app.ClientArgs), "the client");
        Assert.Equal(new[] { "-cp", "client.jar;lib/*", "forms.fMain", app.Url + "gps/commandmanager", "gps" }, File.ReadAllLines(app.ClientArgs));
      }
    }

    [Fact]
    public void AvviaStartsJavawWithTheBuiltInParametersAndLogsThem()
    {
      app.Configure();
      // Cleared after Configure and before the context exists, so Avvia uses the built-in
      // parameters with the app1 server URL instead of app.Url.
      Configuration.commandparameter = "";
      using (var context = new CustomApplicationContext())
      {
        AppFolder.WaitFor(() => File.Exists(app.ClientArgs), "the client at start");
        // Deleting the file left by the automatic start means the next file can only come from the
        // Avvia click.
        File.Delete(app.ClientArgs);
        Click(context, "Avvia NorviMex");
        AppFolder.WaitFor(() => File.Exists(app.ClientArgs), "the client");
        Assert.Equal(new[] { "-cp", "client.jar;lib/*", "forms.fMain", "https://app1.server.example/gps/commandmanager", "gps" }, File.ReadAllLines(app.ClientArgs));
        string log = File.ReadAllText(AppFolder.TodaysLog());
        Assert.Contains("WARNING : ", log);
        Assert.Contains("  :-cp \"client.jar;lib/*\" forms.fMain https://app1.server.example/gps/commandmanager gps", log);
      }
    }

    [Fact]
    public void PeriodicCheckWritesNewurlAndWithTheSameVersionDownloadsNothing()
    {
      using (CustomApplicationContext context = Start())
      {
        AppFolder.WaitFor(() => new IniFile(app.Dir + "NorviMex.ini").IniReadValue("DEFAULT", "commandparameter").Contains("https://" + app.Server.Host + "/"), "the check 1 s after start");
        // Gives a download time to happen, so an absent client.jar shows that the same version
        // fetched nothing.
        Thread.Sleep(1000);
        Assert.False(File.Exists(app.Dir + "client.jar"));
      }
    }

    [Fact]
    public void LeftClickShowsTheMenuInformazioniOpensOneDialogAndEsciEndsAndHidesTheIcon()
    {
      CustomApplicationContext context = Start();
      // The fourth step clicks Informazioni while the dialog is open, and the fifth step's Single
      // proves only one AboutDialog exists.
      Ui.Run(context,
        () => Ui.Raise(context.TrayIcon, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)),
        () => { Assert.True(context.ContextMenu.Visible); context.ContextMenu.Close(); },
        () => Click(context, "Informazioni"),
        () => { Ui.OpenForm<AboutDialog>(); Click(context, "Informazioni"); },
        () => Ui.OpenForm<AboutDialog>().Close(),
        () => Click(context, "Esci"));
      Assert.False(context.TrayIcon.Visible);
    }

    [Fact]
    public void CatturaDatiOpensTheCaptureDialog()
    {
      // Esci comes last so the context ends; if it did not, Ui.Run would fail after its 10 s
      // timeout.
      CustomApplicationContext context = Start();
      Ui.Run(context,
        () => Click(context, "Cattura Dati"),
        () => Ui.OpenForm<CaptureDialog>().Close(),
        () => Click(context, "Esci"));
    }
  }
}
