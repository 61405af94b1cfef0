/*
 * Dialog with a filling message label, a checkbox and an OK button; the caller sets the text
 * through setMessage and reads doNotShowMsgAgain once it closes.
 */
using System.Windows.Forms;

namespace IBM.Data.Tools.db2vcxml
{
    /// <summary>Warns that the cache file is large, with a "do not show again" choice.</summary>
    public class CacheFileSizeMsgBox : Form
    {
        private Label message = new Label();
        private CheckBox doNotShow = new CheckBox();

        public CacheFileSizeMsgBox()
        {
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Dock = DockStyle.Bottom;
            doNotShow.Text = "Do not show this message again";
            doNotShow.Dock = DockStyle.Bottom;
            doNotShow.AutoSize = true;
            message.Dock = DockStyle.Fill;
            // The message is added first so that, after the two bottom-docked controls take their
            // space, its Fill gets the rest.
            Controls.Add(message);
            Controls.Add(doNotShow);
            Controls.Add(ok);
            AcceptButton = ok;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }

        public void setMessage(string msg) { message.Text = msg; }

        public bool doNotShowMsgAgain() { return doNotShow.Checked; }
    }
}
