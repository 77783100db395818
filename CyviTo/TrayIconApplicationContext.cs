using System.Windows.Forms;

namespace CyviTo
{
  /// <summary>
  /// Application context that lives in the tray: a NotifyIcon whose menu is ContextMenu.
  /// The icon goes away when the context exits.
  /// </summary>
  public abstract class TrayIconApplicationContext : ApplicationContext
  {
    private readonly NotifyIcon trayIcon = new NotifyIcon();
    private readonly ContextMenuStrip contextMenu = new ContextMenuStrip();

    protected TrayIconApplicationContext()
    {
      trayIcon.Text = Properties.Resources.AppTitle;
      trayIcon.ContextMenuStrip = contextMenu;
      trayIcon.MouseClick += (sender, e) => OnTrayIconClick(e);
      trayIcon.Visible = true;
    }

    public NotifyIcon TrayIcon { get => trayIcon; }

    public ContextMenuStrip ContextMenu { get => contextMenu; }

    protected virtual void OnTrayIconClick(MouseEventArgs e)
    {
    }

    protected override void ExitThreadCore()
    {
      trayIcon.Visible = false;
      base.ExitThreadCore();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        trayIcon.Dispose();
        contextMenu.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
