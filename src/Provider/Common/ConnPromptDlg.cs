using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
    /// <summary>
    /// The provider's connection prompt dialog: the IDE shows it when the server refused the login of a
    /// connection. It asks for the user ID, the password, and a new password with its confirmation. On OK it
    /// gives the connection string with the user ID and "Password=password", and when a new password is given
    /// ";NewPWD=new" as the last key, the form that VSConnectionSupport.Open parses.
    /// </summary>
    public class ConnPromptDlg : DataConnectionPromptDialog
    {
        private TextBox userIDTxt = new TextBox();
        private TextBox passwordTxt = new TextBox();
        private TextBox newPasswordTxt = new TextBox();
        private TextBox confirmPasswordTxt = new TextBox();

        public ConnPromptDlg()
        {
            Button ok = new Button();
            Button cancel = new Button();
            ok.Text = CNLS.loadString("DB2CMD_DLG_OK_BTN_LABEL");
            ok.Click += OkClick;
            cancel.Text = CNLS.loadString("DB2CMD_DLG_CNCL_BTN_LABEL");
            cancel.DialogResult = DialogResult.Cancel;
            passwordTxt.UseSystemPasswordChar = true;
            newPasswordTxt.UseSystemPasswordChar = true;
            confirmPasswordTxt.UseSystemPasswordChar = true;
            TableLayoutPanel layout = new TableLayoutPanel();
            layout.ColumnCount = 2;
            layout.AutoSize = true;
            layout.Controls.Add(new Label { Text = CNLS.loadString("UserIDLabel"), AutoSize = true });
            layout.Controls.Add(userIDTxt);
            layout.Controls.Add(new Label { Text = CNLS.loadString("PasswordLabel"), AutoSize = true });
            layout.Controls.Add(passwordTxt);
            layout.Controls.Add(new Label { Text = CNLS.loadString("NewPasswordLabel"), AutoSize = true });
            layout.Controls.Add(newPasswordTxt);
            layout.Controls.Add(new Label { Text = CNLS.loadString("ConfirmPasswordLabel"), AutoSize = true });
            layout.Controls.Add(confirmPasswordTxt);
            layout.Controls.Add(ok);
            layout.Controls.Add(cancel);
            Controls.Add(layout);
            Text = CNLS.loadString("LoginLabel").Replace("&", "");
            AcceptButton = ok;
            CancelButton = cancel;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
        }

        /// <summary>
        /// Shows the user ID of the connection's string; on OK gives that string with the user ID and passwords
        /// entered in place of its own, null on Cancel.
        /// </summary>
        public override string ShowDialog(DataConnectionSupport connectionSupport)
        {
            List<string> keys = new List<string>();
            foreach (string pair in connectionSupport.ConnectionString.Split(';'))
            {
                string key = pair.Split('=')[0].Trim().ToLowerInvariant();
                if (key == "uid")
                {
                    userIDTxt.Text = pair.Substring(pair.IndexOf('=') + 1);
                }
                else if (key.Length > 0 && key != "pwd" && key != "password" && key != "newpwd")
                {
                    keys.Add(pair);
                }
            }
            if (base.ShowDialog(connectionSupport) == null)
            {
                return null;
            }
            keys.Add("UID=" + userIDTxt.Text);
            keys.Add("Password=" + passwordTxt.Text);
            if (newPasswordTxt.Text.Length > 0)
            {
                keys.Add("NewPWD=" + newPasswordTxt.Text);
            }
            return string.Join(";", keys);
        }

        /// <summary>
        /// Closes the dialog with OK, unless the confirmation doesn't repeat the new password.
        /// </summary>
        private void OkClick(object sender, System.EventArgs e)
        {
            if (newPasswordTxt.Text != confirmPasswordTxt.Text)
            {
                MessageBox.Show(this, CNLS.loadString("NewPasswordMismatch"), Text);
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
