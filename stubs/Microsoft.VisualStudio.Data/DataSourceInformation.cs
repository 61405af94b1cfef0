// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data): the data source's
// properties (quoting, catalog support, ...), the version comparer and data source specializer.
using System;
using System.Collections;
using System.Reflection;

namespace Microsoft.VisualStudio.Data
{
    public abstract class DataSourceInformation
    {
        // A property added without a value is read on demand through RetrieveValue.
        private static readonly object OnDemand = new object();
        private readonly Hashtable properties = new Hashtable(StringComparer.OrdinalIgnoreCase);

        protected DataSourceInformation(DataConnection connection)
        {
            Connection = connection;
        }

        public DataConnection Connection { get; }

        public object this[string propertyName]
        {
            get
            {
                object value = properties[propertyName];
                return value == OnDemand ? RetrieveValue(propertyName) : value;
            }
        }

        protected void AddProperty(string propertyName)
        {
            properties[propertyName] = OnDemand;
        }

        protected void AddProperty(string propertyName, object value)
        {
            properties[propertyName] = value;
        }

        protected abstract object RetrieveValue(string propertyName);
    }

    public class DataSourceVersionComparer
    {
    }

    public class DataSourceSpecializer
    {
        public virtual object CreateObject(Guid dataSource, Type objType)
        {
            return null;
        }

        public virtual Guid DeriveDataSource(string connectionString)
        {
            return Guid.Empty;
        }

        public virtual Assembly GetAssembly(Guid dataSource, string assemblyString)
        {
            return null;
        }
    }
}
