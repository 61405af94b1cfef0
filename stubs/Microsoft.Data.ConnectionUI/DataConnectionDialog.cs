// Stands in for the IDE's Add Connection dialog (Microsoft.Data.ConnectionUI): a plain form that hosts a
// provider's connection control above Test Connection, OK and Cancel. As the IDE's dialog does, it hands the
// control the connection properties and has it load them, enables Test Connection and OK while the properties
// are complete, and tests the connection on OK: a failing test shows its message and the dialog stays open.
using System;
using System.Windows.Forms;

namespace Microsoft.Data.ConnectionUI
{
    public class DataConnectionDialog : Form
    {
        private readonly IDataConnectionProperties properties;
        private readonly Button testButton = new Button { Text = "&Test Connection", AutoSize = true };
        private readonly Button okButton = new Button { Text = "OK" };
        private readonly Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public DataConnectionDialog(IDataConnectionUIControl connectionUIControl, IDataConnectionProperties connectionProperties)
        {
            properties = connectionProperties;
            Text = "Add Connection";
            StartPosition = FormStartPosition.CenterScreen;
            connectionUIControl.Initialize(connectionProperties);
            connectionUIControl.LoadProperties();
            Control control = (Control)connectionUIControl;
            // The control keeps its width: under Mono its right-anchored rows widen an auto-sized host without end.
            control.MaximumSize = new System.Drawing.Size(control.Width, 0);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Anchor = AnchorStyles.Right, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { testButton, okButton, cancelButton });
            TableLayoutPanel layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 1 };
            Controls.Add(layout);
            layout.Controls.Add(control);
            layout.Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            testButton.Click += (sender, e) =>
            {
                if (TestConnection())
                {
                    MessageBox.Show(this, "Test connection succeeded.", Text);
                }
            };
            okButton.Click += (sender, e) =>
            {
                if (TestConnection())
                {
                    DialogResult = DialogResult.OK;
                }
            };
            Application.Idle += UpdateButtons;
        }

        private void UpdateButtons(object sender, EventArgs e)
        {
            testButton.Enabled = okButton.Enabled = properties.IsComplete;
        }

        private bool TestConnection()
        {
            try
            {
                properties.Test();
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            Application.Idle -= UpdateButtons;
            base.Dispose(disposing);
        }
    }
}
