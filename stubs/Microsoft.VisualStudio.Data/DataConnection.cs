// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data): the connection the IDE
// keeps for a data provider. It holds the provider's connection support, opens its provider object
// (a DbConnection from DbProviderFactories by the provider's invariant name) and hands out the
// services of the connection support. With prompting on, an open that fails shows the provider's
// prompt dialog (from the object factory its package proffers) and opens again with its answer.
using System;
using System.Data.Common;
using System.Runtime.InteropServices;
using System.Threading;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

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
            while (!ConnectionSupport.Open(doPromptCheck))
            {
                if (!doPromptCheck)
                {
                    return false;
                }
                using (DataConnectionPromptDialog prompt = (DataConnectionPromptDialog)ObjectFactory().CreateObject(typeof(DataConnectionPromptDialog)))
                {
                    string answer = prompt.ShowDialog(ConnectionSupport);
                    if (answer == null)
                    {
                        return false;
                    }
                    ConnectionSupport.ConnectionString = answer;
                }
            }
            return true;
        }

        // The provider's object factory: the service (its FactoryService) that the provider's package proffers.
        private DataProviderObjectFactory ObjectFactory()
        {
            Guid service = (Guid)provider.GetProperty("FactoryService");
            Guid unknown = new Guid("00000000-0000-0000-C000-000000000046");
            IntPtr pointer;
            Marshal.ThrowExceptionForHR(((IOleServiceProvider)host).QueryService(ref service, ref unknown, out pointer));
            DataProviderObjectFactory factory = (DataProviderObjectFactory)Marshal.GetObjectForIUnknown(pointer);
            Marshal.Release(pointer);
            factory.DataProvider = provider;
            return factory;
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
