// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data): the connection the IDE
// keeps for a data provider. It holds the provider's connection support, opens its provider object
// (a DbConnection from DbProviderFactories by the provider's invariant name) and hands out the
// services of the connection support.
using System;
using System.Data.Common;
using System.Threading;

namespace Microsoft.VisualStudio.Data
{
    public enum DataConnectionState
    {
        Closed,
        Open,
        Broken
    }

    public class DataConnection : IServiceProvider
    {
        private readonly DataProvider provider;
        private readonly IServiceProvider host;
        private readonly object providerObjectLock = new object();

        public DataConnection(DataProvider provider, DataConnectionSupport connectionSupport, IServiceProvider host)
        {
            this.provider = provider;
            this.host = host;
            ConnectionSupport = connectionSupport;
            connectionSupport.Site = this;
        }

        public DataConnectionSupport ConnectionSupport { get; }

        public Guid Provider
        {
            get { return provider.Guid; }
        }

        public bool Open(string connectionString, bool doPromptCheck)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory((string)provider.GetProperty("InvariantName"));
            ConnectionSupport.Initialize(factory.CreateConnection());
            ConnectionSupport.ConnectionString = connectionString;
            return ConnectionSupport.Open(doPromptCheck);
        }

        public object GetLockedProviderObject(int timeout)
        {
            if (!Monitor.TryEnter(providerObjectLock, timeout))
            {
                throw new TimeoutException();
            }
            return ConnectionSupport.ProviderObject;
        }

        public void UnlockProviderObject()
        {
            Monitor.Exit(providerObjectLock);
        }

        public object GetService(Type serviceType)
        {
            return ConnectionSupport.GetServiceImpl(serviceType) ?? GetHostService(serviceType);
        }

        internal object GetHostService(Type serviceType)
        {
            return host != null ? host.GetService(serviceType) : null;
        }
    }
}
