// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data.AdoDotNet): the connection
// support of an ADO.NET provider. It works on the provider's DbConnection given to Initialize.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace Microsoft.VisualStudio.Data.AdoDotNet
{
    public class AdoDotNetConnectionSupport : DataConnectionSupport
    {
        private readonly string providerName;
        private int transactionLevel;

        public AdoDotNetConnectionSupport(string providerName)
        {
            this.providerName = providerName;
        }

        protected IDbConnection Connection { get; private set; }

        protected IDbCommand BaseCommand { get; private set; }

        protected IDbCommand ExecutingCommand { get; set; }

        protected IList PreparedCommands { get; } = new ArrayList();

        protected IDbTransaction Transaction { get; private set; }

        public override string ConnectionString
        {
            get { return Connection.ConnectionString; }
            set { Connection.ConnectionString = value; }
        }

        public virtual int CurrentTransactionLevel
        {
            get { return transactionLevel; }
        }

        public override object ProviderObject
        {
            get { return Connection; }
        }

        public virtual DataConnectionState State
        {
            get
            {
                switch (Connection.State)
                {
                    case ConnectionState.Closed:
                        return DataConnectionState.Closed;
                    case ConnectionState.Broken:
                        return DataConnectionState.Broken;
                    default:
                        return DataConnectionState.Open;
                }
            }
        }

        public override void Initialize(object providerObject)
        {
            Connection = (IDbConnection)providerObject;
            BaseCommand = Connection.CreateCommand();
        }

        /// <summary>
        /// This stub ignores doPromptCheck. Every call returns true, and a failed open throws. The
        /// IDE's class instead returns false for errors about missing connection information when
        /// that flag is set.
        /// </summary>
        public override bool Open(bool doPromptCheck)
        {
            if (Connection.State != ConnectionState.Open)
            {
                Connection.Open();
            }
            return true;
        }

        public virtual void Close()
        {
            Connection.Close();
        }

        public virtual int BeginTransaction()
        {
            if (transactionLevel == 0)
            {
                Transaction = Connection.BeginTransaction();
            }
            return ++transactionLevel;
        }

        public virtual int CommitTransaction()
        {
            if (--transactionLevel == 0)
            {
                Transaction.Commit();
                Transaction = null;
            }
            return transactionLevel;
        }

        public virtual int RollbackTransaction()
        {
            Transaction.Rollback();
            Transaction = null;
            return transactionLevel = 0;
        }

        // Versions come in the provider's normalized form ("09.07.0002"), so they compare as text.
        public virtual int CompareVersions(string versionA, string versionB)
        {
            return string.CompareOrdinal(versionA, versionB);
        }

        protected internal override object GetServiceImpl(Type serviceType)
        {
            if (serviceType == typeof(DataSourceInformation))
            {
                return CreateDataSourceInformation();
            }
            if (serviceType == typeof(DataObjectIdentifierConverter))
            {
                return CreateObjectIdentifierConverter();
            }
            if (serviceType == typeof(DataObjectItemComparer))
            {
                return CreateObjectItemComparer();
            }
            return null;
        }

        protected virtual DataSourceInformation CreateDataSourceInformation()
        {
            return new AdoDotNetDataSourceInformation(Site);
        }

        protected virtual DataObjectIdentifierConverter CreateObjectIdentifierConverter()
        {
            return new AdoDotNetObjectIdentifierConverter(Site);
        }

        protected virtual DataObjectItemComparer CreateObjectItemComparer()
        {
            return new AdoDotNetObjectItemComparer(Site);
        }

        public virtual DataParameter CreateParameter()
        {
            return new AdoDotNetParameter(providerName);
        }

        /// <summary>
        /// This stub derives no parameters for any command and always throws NotSupportedException,
        /// whereas the IDE's class derives the parameters of a command.
        /// </summary>
        public virtual DataParameter[] DeriveParameters(string command, int commandType, int commandTimeout)
        {
            throw new NotSupportedException();
        }

        public virtual DataReader DeriveSchema(string command, int commandType, DataParameter[] parameters, int commandTimeout)
        {
            using (IDataReader reader = CreateCommand(command, commandType, parameters, commandTimeout).ExecuteReader(CommandBehavior.SchemaOnly))
            {
                return new AdoDotNetDataTableReader(reader.GetSchemaTable());
            }
        }

        public virtual DataReader Execute(string command, int commandType, DataParameter[] parameters, int commandTimeout)
        {
            DataTable table = new DataTable();
            using (IDataReader reader = CreateCommand(command, commandType, parameters, commandTimeout).ExecuteReader())
            {
                table.Load(reader);
            }
            return new AdoDotNetDataTableReader(table);
        }

        public virtual int ExecuteWithoutResults(string command, int commandType, DataParameter[] parameters, int commandTimeout)
        {
            return CreateCommand(command, commandType, parameters, commandTimeout).ExecuteNonQuery();
        }

        // Returns the key of the prepared command in PreparedCommands.
        public virtual string Prepare(string command, int commandType, int commandTimeout)
        {
            IDbCommand prepared = CreateCommand(command, commandType, null, commandTimeout);
            prepared.Prepare();
            return PreparedCommands.Add(prepared).ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Connection != null)
            {
                Connection.Dispose();
            }
        }

        private IDbCommand CreateCommand(string command, int commandType, DataParameter[] parameters, int commandTimeout)
        {
            IDbCommand dbCommand = Connection.CreateCommand();
            dbCommand.CommandText = command;
            dbCommand.CommandType = (CommandType)commandType;
            dbCommand.CommandTimeout = commandTimeout;
            dbCommand.Transaction = Transaction;
            if (parameters != null)
            {
                foreach (AdoDotNetParameter parameter in parameters)
                {
                    dbCommand.Parameters.Add(parameter.Parameter);
                }
            }
            ExecutingCommand = dbCommand;
            return dbCommand;
        }
    }
}
