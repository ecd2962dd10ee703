/*
 * Shows a message centred in a dialog that can't be resized, above a full-width OK button; Message
 * reads and writes the label's text directly.
 */
using System.Windows.Forms;

namespace PELDEBEX.Client.Global {
    /// <summary>
    /// Message dialog with an OK button
    /// </summary>
    public class frmDialog : Form {
        #region Fields

        private readonly Label m_message = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public frmDialog() {
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // The label is added before the button so that the button is docked first, at the
            // bottom, and the filling label takes only the space left above it.
            Controls.Add(m_message);
            Controls.Add(ok);
            // Enter presses OK, and the button's DialogResult closes the dialog when it is shown
            // with ShowDialog.
            AcceptButton = ok;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
        }
        #endregion

        /// <summary>
        /// Message shown
        /// </summary>
        public string Message {
            get { return m_message.Text; }
            set { m_message.Text = value; }
        }
    }
}
