using Microsoft.VisualStudio.Data;

namespace IBM.Data.Tools.Provider.Common
{
    /// <summary>
    /// Base of a provider's Add Connection panel: the provider and connection it serves and the
    /// discovery objects it lists servers and databases with.
    /// </summary>
    public class AddConnUI : DataConnectionUIControl
    {
        public AddConnUI()
        {
        }

        public AddConnUI(VSProvider provider, VSConnection vsConn)
        {
            VsProviderInst = provider;
            VsConn = vsConn;
        }

        public VSProvider VsProviderInst { get; private set; }

        public VSConnection VsConn { get; set; }

        public VSDiscoveryServers DiscoveryServers { get; set; }

        public VSDiscoveryDatabases DiscoveryDatabases { get; set; }
    }
}
