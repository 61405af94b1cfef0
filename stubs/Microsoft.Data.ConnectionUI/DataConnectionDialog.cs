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
        private readonly TableLayoutPanel layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 1 };
        private readonly Control control;

        public DataConnectionDialog(IDataConnectionUIControl connectionUIControl, IDataConnectionProperties connectionProperties)
        {
            properties = connectionProperties;
            Text = "Add Connection";
            StartPosition = FormStartPosition.CenterScreen;
            connectionUIControl.Initialize(connectionProperties);
            connectionUIControl.LoadProperties();
            control = (Control)connectionUIControl;
            // The control keeps its width: under Mono its right-anchored rows widen an auto-sized host without end.
            control.MaximumSize = new System.Drawing.Size(control.Width, 0);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Anchor = AnchorStyles.Right, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { testButton, okButton, cancelButton });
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
            FollowControl(control);
            control.SizeChanged += (sender, e) => layout.Size = layout.PreferredSize;
        }

        private void UpdateButtons(object sender, EventArgs e)
        {
            testButton.Enabled = okButton.Enabled = properties.IsComplete;
        }

        // The dialog follows the control as it grows or shrinks (a section of it opened or closed by a button),
        // keeping the buttons below it: under Mono neither the control nor the dialog is laid out again by itself.
        private void FollowControl(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is Button)
                {
                    child.Click += (sender, e) => control.PerformLayout();
                }
                FollowControl(child);
            }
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
