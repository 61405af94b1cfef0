// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data): the provider's support
// object behind a DataConnection. Services the support does not offer itself come from the host.
using System;

namespace Microsoft.VisualStudio.Data
{
    public abstract class DataConnectionSupport : IDisposable
    {
        public DataConnection Site { get; set; }

        public abstract string ConnectionString { get; set; }

        public abstract object ProviderObject { get; }

        public abstract void Initialize(object providerObject);

        public abstract bool Open(bool doPromptCheck);

        public object GetService(Type serviceType)
        {
            return Site != null ? Site.GetHostService(serviceType) : null;
        }

        protected internal virtual object GetServiceImpl(Type serviceType)
        {
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
