/*
 * Builds a fixed-size About dialog centred on screen: a 64×64 zoomed logo, a label with the title
 * and the product version on two lines, and an OK button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CyviTo
{
  /// <summary>
  /// The Informazioni dialog: logo, title and version, and a button that closes it.
  /// </summary>
  public class AboutDialog : Form
  {
    public AboutDialog()
    {
      Text = Properties.Resources.Informazioni;
      Icon = Properties.Resources.icona;
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      StartPosition = FormStartPosition.CenterScreen;
      ClientSize = new Size(320, 150);

      var logo = new PictureBox { Image = Properties.Resources.logo, Location = new Point(12, 12), Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom };
      var title = new Label { Text = Properties.Resources.AppTitle + "\nVersione " + Application.ProductVersion, Location = new Point(90, 12), Size = new Size(220, 64) };
      // Because the button sets DialogResult, clicking it closes the form when it is shown with
      // ShowDialog.
      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(233, 110), Size = new Size(75, 28) };
      Controls.AddRange(new Control[] { logo, title, ok });
      // OK is both the accept and the cancel button, so Enter and Escape close the dialog just as
      // a click does.
      AcceptButton = ok;
      CancelButton = ok;
    }
  }
}
