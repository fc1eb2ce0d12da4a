/*
 * Builds a fixed-size About dialog in code: a centred label with the name and the running
 * assembly's version above an OK button.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace RentaRel.Generator
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public class AboutFrm : Form
    {
        public AboutFrm()
        {
            Label uiText = new Label()
            {
                Text = "RentaRel Generator" + "\r\n" + "Version " + Assembly.GetExecutingAssembly().GetName().Version + "\r\n\r\n" +
                    "Generates code from database schemas and .NET assemblies with templates.",
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter
            };
            Button uiOk = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            // The fill label is added first, so it docks last and takes only the space left above
            // the button.
            Controls.Add(uiText);
            Controls.Add(uiOk);
            // Enter and Esc both press OK, which closes the dialog with DialogResult.OK.
            AcceptButton = CancelButton = uiOk;
            Text = "About";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(360, 160);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
