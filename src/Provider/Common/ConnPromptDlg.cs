using Microsoft.VisualStudio.Data;

namespace IBM.Data.Tools.Provider.Common
{
    /// <summary>The provider's connection prompt dialog: the data designer's own prompt.</summary>
    public class ConnPromptDlg : DataConnectionPromptDialog
    {
    }
}
