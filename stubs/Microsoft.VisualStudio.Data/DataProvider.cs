// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data): a registered data
// provider, the IDE's list of them, and the base of a provider's object factory.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Data
{
    public class DataProvider
    {
        private readonly IDictionary properties;

        public DataProvider(Guid guid, IDictionary properties)
        {
            Guid = guid;
            this.properties = properties;
        }

        public Guid Guid { get; }

        public object GetProperty(string name)
        {
            return properties[name];
        }
    }

    public class DataProviderManager
    {
        private readonly Dictionary<Guid, DataProvider> providers = new Dictionary<Guid, DataProvider>();

        public DataProviderManager(params DataProvider[] providers)
        {
            foreach (DataProvider provider in providers)
            {
                this.providers[provider.Guid] = provider;
            }
        }

        public DataProvider GetDataProvider(Guid provider)
        {
            DataProvider found;
            providers.TryGetValue(provider, out found);
            return found;
        }
    }

    public abstract class DataProviderObjectFactory
    {
        public DataProvider DataProvider { get; set; }

        public abstract object CreateObject(Type objType);
    }
}
