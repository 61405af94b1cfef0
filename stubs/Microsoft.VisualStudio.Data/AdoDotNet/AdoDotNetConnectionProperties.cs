// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data.AdoDotNet): the connection
// properties of an ADO.NET provider, kept in the provider's DbConnectionStringBuilder.
using System;
using System.Collections;
using System.Data.Common;

namespace Microsoft.VisualStudio.Data.AdoDotNet
{
    public class AdoDotNetConnectionProperties : DataConnectionProperties
    {
        private readonly DbProviderFactory factory;

        public AdoDotNetConnectionProperties(string providerName)
        {
            factory = DbProviderFactories.GetFactory(providerName);
            ConnectionStringBuilder = factory.CreateConnectionStringBuilder();
        }

        public AdoDotNetConnectionProperties(string providerName, string connectionString)
            : this(providerName)
        {
            Parse(connectionString);
        }

        public DbConnectionStringBuilder ConnectionStringBuilder { get; }

        public bool IsExtensible
        {
            get { return !ConnectionStringBuilder.IsFixedSize; }
        }

        public override object this[string propertyName]
        {
            get
            {
                object value;
                return ConnectionStringBuilder.TryGetValue(propertyName, out value) ? value : null;
            }
            set { ConnectionStringBuilder[propertyName] = value; }
        }

        public override bool EquivalentTo(DataConnectionProperties connectionProperties)
        {
            AdoDotNetConnectionProperties other = connectionProperties as AdoDotNetConnectionProperties;
            return other != null && ConnectionStringBuilder.EquivalentTo(other.ConnectionStringBuilder);
        }

        public override string[] GetBasicProperties()
        {
            return new string[0];
        }

        public IEnumerator GetEnumerator()
        {
            return ConnectionStringBuilder.Keys.GetEnumerator();
        }

        public virtual string[] GetSynonyms(string propertyName)
        {
            return new string[] { propertyName };
        }

        public virtual bool IsSensitive(string propertyName)
        {
            return string.Equals(propertyName, "Password", StringComparison.OrdinalIgnoreCase)
                || string.Equals(propertyName, "PWD", StringComparison.OrdinalIgnoreCase);
        }

        public virtual void Parse(string connectionString)
        {
            ConnectionStringBuilder.ConnectionString = connectionString;
        }

        public virtual string ToDisplayString()
        {
            DbConnectionStringBuilder display = new DbConnectionStringBuilder();
            display.ConnectionString = ToFullString();
            foreach (string key in new ArrayList(display.Keys))
            {
                if (IsSensitive(key))
                {
                    display.Remove(key);
                }
            }
            return display.ConnectionString;
        }

        public override string ToFullString()
        {
            return ConnectionStringBuilder.ConnectionString;
        }

        // Opens and closes a connection with these properties; a failure throws.
        public override void Test()
        {
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = ToFullString();
                connection.Open();
            }
        }
    }
}
