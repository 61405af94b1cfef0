// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data.AdoDotNet): the ADO.NET
// implementations of the object factory, data source information, identifier converter, item
// comparer, object enumerator, parameter and the reader over a DataTable.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace Microsoft.VisualStudio.Data.AdoDotNet
{
    public abstract class AdoDotNetProviderObjectFactory : DataProviderObjectFactory
    {
    }

    public class AdoDotNetDataSourceInformation : DataSourceInformation
    {
        public AdoDotNetDataSourceInformation(DataConnection connection)
            : base(connection)
        {
        }

        public AdoDotNetDataSourceInformation(DataConnection connection, ICollection propertyNames)
            : base(connection)
        {
            foreach (string propertyName in propertyNames)
            {
                AddProperty(propertyName);
            }
        }

        public AdoDotNetDataSourceInformation(DataConnection connection, IDictionary properties)
            : base(connection)
        {
            foreach (DictionaryEntry property in properties)
            {
                AddProperty((string)property.Key, property.Value);
            }
        }

        protected DataConnectionSupport ConnectionSupport
        {
            get { return Connection.ConnectionSupport; }
        }

        // The provider's DataSourceInformation schema collection.
        protected DataTable DataSourceInformation
        {
            get
            {
                try
                {
                    return ((DbConnection)Connection.GetLockedProviderObject(-1)).GetSchema(DbMetaDataCollectionNames.DataSourceInformation);
                }
                finally
                {
                    Connection.UnlockProviderObject();
                }
            }
        }

        protected override object RetrieveValue(string propertyName)
        {
            DataTable table = DataSourceInformation;
            if (table.Rows.Count == 0 || !table.Columns.Contains(propertyName))
            {
                return null;
            }
            return table.Rows[0][propertyName];
        }
    }

    public class AdoDotNetObjectIdentifierConverter : DataObjectIdentifierConverter
    {
        public AdoDotNetObjectIdentifierConverter(DataConnection connection)
        {
        }

        /// <summary>
        /// Here the parts are always joined with a period, null or empty parts are dropped, and
        /// forDisplay is ignored. The IDE's class takes its quotes and separator from the
        /// connection's data source information, and this stub does not keep the connection given
        /// to its constructor.
        /// </summary>
        protected override string BuildString(string typeName, string[] identifierParts, bool forDisplay)
        {
            return string.Join(".", Array.FindAll(identifierParts, p => !string.IsNullOrEmpty(p)));
        }

        protected override string FormatPart(string typeName, object identifierPart, bool withQuotes)
        {
            if (identifierPart == null)
            {
                return null;
            }
            string part = identifierPart.ToString();
            return withQuotes ? "\"" + part.Replace("\"", "\"\"") + "\"" : part;
        }

        protected override string[] SplitIntoParts(string typeName, string identifier)
        {
            return identifier.Split('.');
        }

        protected override object UnformatPart(string typeName, string identifierPart)
        {
            if (identifierPart.Length > 1 && identifierPart.StartsWith("\"") && identifierPart.EndsWith("\""))
            {
                return identifierPart.Substring(1, identifierPart.Length - 2).Replace("\"\"", "\"");
            }
            return identifierPart;
        }
    }

    public class AdoDotNetObjectItemComparer : DataObjectItemComparer
    {
        public AdoDotNetObjectItemComparer(DataConnection connection)
        {
        }

        public override int Compare(string typeName, object[] identifier, int identifierPart, object value)
        {
            return Comparer.Default.Compare(identifier[identifierPart], value);
        }

        public override int Compare(string typeName, string propertyName, object value1, object value2)
        {
            return Comparer.Default.Compare(value1, value2);
        }
    }

    // Enumerates the objects of a type through the provider connection: parameters[0] names the
    // schema collection, the restrictions narrow it.
    public class AdoDotNetObjectEnumerator
    {
        public DataConnection Connection { get; set; }

        public virtual DataReader EnumerateObjects(string typeName, object[] items, object[] restrictions, string sort, object[] parameters)
        {
            string[] restrictionValues = null;
            if (restrictions != null)
            {
                restrictionValues = Array.ConvertAll(restrictions, r => r == null ? null : r.ToString());
            }
            DataTable table;
            try
            {
                table = ((DbConnection)Connection.GetLockedProviderObject(-1)).GetSchema(parameters[0].ToString(), restrictionValues);
            }
            finally
            {
                Connection.UnlockProviderObject();
            }
            if (sort != null)
            {
                table.DefaultView.Sort = sort;
                table = table.DefaultView.ToTable();
            }
            return new AdoDotNetDataTableReader(table);
        }
    }

    public class AdoDotNetParameter : DataParameter
    {
        public AdoDotNetParameter(string providerName)
        {
            Parameter = DbProviderFactories.GetFactory(providerName).CreateParameter();
        }

        internal DbParameter Parameter { get; }
    }

    /// <summary>
    /// This stub only holds the table. Unlike the IDE's class, it gives no way to read rows or
    /// items through the DataReader.
    /// </summary>
    public class AdoDotNetDataTableReader : DataReader
    {
        public AdoDotNetDataTableReader(DataTable dataTable)
        {
            InnerDataTable = dataTable;
        }

        public DataTable InnerDataTable { get; }
    }
}
