using System.Drawing;
using System.Windows.Forms;

namespace RentaRel.Generator
{
    /// <summary>
    /// Shows the text of an unhandled error in a read-only box that can be copied.
    /// </summary>
    public class ErrorFrm : Form
    {
        private TextBox uiMessage;
        private Button uiClose;

        public ErrorFrm()
        {
            uiMessage = new TextBox() { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
            uiClose = new Button() { Text = "Close", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(uiMessage);
            Controls.Add(uiClose);
            AcceptButton = CancelButton = uiClose;
            Text = Messages.Error;
            ClientSize = new Size(640, 360);
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Text of the error shown by the form.
        /// </summary>
        public string ErrorMessage
        {
            get { return uiMessage.Text; }
            set { uiMessage.Text = value; }
        }
    }
}
