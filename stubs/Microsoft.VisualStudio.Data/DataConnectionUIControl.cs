// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data): the base of a provider's
// Add Connection control and of its connection prompt dialog.
using System.Windows.Forms;
using Microsoft.Data.ConnectionUI;

namespace Microsoft.VisualStudio.Data
{
    public class DataConnectionUIControl : UserControl, IDataConnectionUIControl
    {
        public DataConnectionProperties ConnectionProperties { get; set; }

        // The dialog hands the control the properties it edits before it loads them.
        public virtual void Initialize(IDataConnectionProperties connectionProperties)
        {
            ConnectionProperties = (DataConnectionProperties)connectionProperties;
        }

        public virtual void LoadProperties()
        {
        }
    }

    // Shown by the connection when an open with prompting on fails: it gives the string to open again, null on Cancel.
    public class DataConnectionPromptDialog : Form
    {
        public virtual string ShowDialog(DataConnectionSupport connectionSupport)
        {
            return ShowDialog() == DialogResult.OK ? connectionSupport.ConnectionString : null;
        }
    }
}
