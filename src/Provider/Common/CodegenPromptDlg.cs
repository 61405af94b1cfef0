/*
 * Builds a modal login form that pairs a user ID box and a masked password box with OK and Cancel,
 * laid out two to a row. A caller sets UserID and ModifyConn, calls ShowDialog, and on OK reads
 * Password; the form exposes no getter for the user ID.
 */
using System.Windows.Forms;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
    /// <summary>
    /// Asks for the password of a stored connection whose string holds none. The user ID is shown;
    /// while an existing connection is modified it cannot be changed.
    /// </summary>
    public class CodegenPromptDlg : Form
    {
        /// <summary>
        /// The boxes are created along with the form, so the UserID and ModifyConn setters can fill
        /// them before the dialog is shown.
        /// </summary>
        private TextBox userIDTxt = new TextBox();
        private TextBox passwordTxt = new TextBox();

        public CodegenPromptDlg()
        {
            Button ok = new Button();
            Button cancel = new Button();
            ok.Text = CNLS.loadString("DB2CMD_DLG_OK_BTN_LABEL");
            ok.DialogResult = DialogResult.OK;
            cancel.Text = CNLS.loadString("DB2CMD_DLG_CNCL_BTN_LABEL");
            cancel.DialogResult = DialogResult.Cancel;
            passwordTxt.UseSystemPasswordChar = true;
            TableLayoutPanel layout = new TableLayoutPanel();
            // With two columns, controls fill row by row in the order they are added: each label
            // sits beside its box, and OK sits beside Cancel.
            layout.ColumnCount = 2;
            layout.AutoSize = true;
            layout.Controls.Add(new Label { Text = CNLS.loadString("UserIDLabel"), AutoSize = true });
            layout.Controls.Add(userIDTxt);
            layout.Controls.Add(new Label { Text = CNLS.loadString("PasswordLabel"), AutoSize = true });
            layout.Controls.Add(passwordTxt);
            layout.Controls.Add(ok);
            layout.Controls.Add(cancel);
            Controls.Add(layout);
            // A form title shows an ampersand literally, so the mnemonic marker in the shared
            // label text is stripped.
            Text = CNLS.loadString("LoginLabel").Replace("&", "");
            // Enter closes the form through OK and Esc through Cancel, because each button carries
            // its DialogResult.
            AcceptButton = ok;
            CancelButton = cancel;
            AutoSize = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
        }

        public string UserID
        {
            set { userIDTxt.Text = value; }
        }

        public string Password
        {
            get { return passwordTxt.Text; }
        }

        public bool ModifyConn
        {
            // When true, the box can still be selected and copied but not edited.
            set { userIDTxt.ReadOnly = value; }
        }
    }
}
