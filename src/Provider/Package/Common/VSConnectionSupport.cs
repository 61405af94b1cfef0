using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using IBM.Data.DB2;
using IBM.Data.Tools.Designer.Common;

namespace IBM.Data.Tools.Provider.Package.Common
{
    /// <summary>
    /// This is the VSConnectionSupport for the IBM.Data.DB2 data provider in vs.net 2005 ide
    /// </summary>
    public sealed class VSConnectionSupport : AdoDotNetConnectionSupport
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the VSConnectionSupport class
        /// </summary>
        /// <param name="providerName"></param>
        /// <param name="toolsProvider"></param>
        public VSConnectionSupport(String providerName, IBM.Data.Tools.Provider.Common.VSProvider toolsProvider)
            : base(providerName)
        {
            // The invariant name picks the tools provider and selects the Informix handling in
            // Initialize and CreateObjectIdentifierConverter; the toolsProvider argument is not
            // kept.
            this.invariantName = providerName;
        }

        #endregion

        #region Member variables

        private String dbPlatformName = String.Empty;
        private String dbPlatformVersion = String.Empty;
        private String serverType = String.Empty;
        private String assemblyName = String.Empty;
        internal String vsToolsOptions;
        private String invariantName;

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the name of the assembly of the tools provider registered for the invariant name.
        /// </summary>
        public String AssemblyName
        {
            // This looks up the tools provider for the current invariant name on every read. When
            // none is registered, the default provider's assembly name is used, and the result is
            // also cached in assemblyName.
            get
            {
                IBM.Data.Tools.Provider.Common.ProviderManager providerManager =
                    IBM.Data.Tools.Provider.Common.ProviderManager.GetManager();
                IBM.Data.Tools.Provider.Common.VSProvider toolsProvider = providerManager.GetProvider(invariantName);
                if (toolsProvider == null)
                {
                    toolsProvider = new IBM.Data.Tools.Provider.Common.VSProviderDefault();
                }
                assemblyName = toolsProvider.AssemblyName;
                return assemblyName;
            }
        }

        /// <summary>
        /// Gets the server type read when the connection was opened.
        /// </summary>
        public String ServerType
        {
            get { return this.serverType; }
        }

        /// <summary>
        /// Gets the database platform name read when the connection was opened.
        /// </summary>
        public String DbPlatformName
        {
            get { return dbPlatformName; }
        }

        /// <summary>
        /// Gets the database platform version read when the connection was opened.
        /// </summary>
        public String DbPlatformVersion
        {
            get { return dbPlatformVersion; }
        }

        /// <summary>
        /// Gets or sets the invariant name of the data provider.
        /// </summary>
        public String InvariantName
        {
            get { return invariantName; }
            set { invariantName = value; }
        }

        /// <summary>
        /// Gets or sets the tools options.
        /// </summary>
        public String ToolsOptions
        {
            get { return vsToolsOptions; }
            set { vsToolsOptions = value; }
        }

        /// <summary>
        /// Gets the BaseCommand to which all other Commands relate.
        /// This is satisfies the IVsDataConnectionSupportX interface only.
        /// Use the Command Property instead of this property.
        /// </summary>
        public IDbCommand BaseCommand
        {
            get { return base.BaseCommand; }
        }		
		
        /// <summary>
        /// Gets the DbConnection that is managed by this object.
        /// </summary>
        public IDbConnection Connection
        {
            get
            {
                return base.Connection;
            }
        }
		
        /// <summary>
        /// Satisfies the IVsDataConnectionSupport interface.
        /// </summary>
        public override string ConnectionString
        {
            get
            {
                return base.ConnectionString;
            }
            set
            {
                base.ConnectionString = value;
            }
        }
		
        /// <summary>
        /// Satisfies the IVsDataConnectionSupport interface only.
        /// </summary>
        public override int CurrentTransactionLevel
        {
            get
            {
                return base.CurrentTransactionLevel;
            }
        }
		
        /// <summary>
        /// Gets or sets the ExecutingCommand being handled internally
        /// to execute SQL statements from the Execute* and *Execute* methods.
        /// This is satisfies the IVsDataConnectionSupportX interface only.
        /// </summary>
        public IDbCommand ExecutingCommand
        {
            get
            {
                return base.ExecutingCommand;
            }
            set
            {
                base.ExecutingCommand = value;
            }
        }
		
        /// <summary>
        /// Gets the PreparedCommands List currently being handled.
        /// This is satisfies the IVsDataConnectionSupportX interface only.
        /// </summary>
        public IList PreparedCommands
        {
            get { return base.PreparedCommands; }
        }

        /// <summary>
        /// Satisfies the IVsDataConnectionSupport interface.
        /// </summary>
        public override object ProviderObject
        {
            get
            {
                return base.ProviderObject;
            }
        }
		
        /// <summary>
        /// Satisfies the IVsDataConnectionSupport interface.
        /// This returns the State of the connection
        /// </summary>
        public override DataConnectionState State
        {
            get
            {
                return base.State;
            }
        }
		
        /// <summary>
        /// Gets the IDbTransaction that is currently being used by the connection.
        /// This is satisfies the IVsDataConnectionSupportX interface only.
        /// </summary>
        public IDbTransaction Transaction
        {
            get
            {
                return base.Transaction;
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Used to retrive the service implemented by the support instance.
        /// </summary>
        /// <param name="serviceType">Specifies the interface type that is being requested from the service provider.</param>
        /// <returns>An object implementing the service interface on success, null on failure.</returns>
        protected override object GetServiceImpl(Type serviceType)
        {
            if (serviceType == typeof(IDesignerManagerLoader))
            {
                return base.GetService(typeof(IDesignerManagerLoader));
            }
            else if (serviceType == typeof(DataObjectIdentifierConverter))
            {
                return CreateObjectIdentifierConverter();
            }
            else if (serviceType == typeof(DataObjectSupport))
            {
                // The object and view support read their definitions from these XML files in the
                // folder given by VSHelperFncs.GetXMLPath().
                return new DB2DataObjectSupport(this, "db2vsdos.xml", VSHelperFncs.GetXMLPath());
            }
            else if (serviceType == typeof(DataViewSupport))
            {
                return new DB2DataViewSupport(this, "db2vsdvs.xml", VSHelperFncs.GetXMLPath());
            }
            else if (serviceType == typeof(DataObjectIdentifierResolver))
            {
                // This follows the same lock and unlock pattern as
                // CreateObjectIdentifierConverter, but the converter returned here is discarded.
                // Errors are swallowed, so the resolver may receive a null VSConnection.
                DataConnection dataConnection = Site as DataConnection;
                IBM.Data.Tools.Provider.Common.VSConnection _vsConnection = null;
                if (dataConnection != null)
                {
                    DbConnection sqlConnection = null;
                    try
                    {
                        sqlConnection = dataConnection.GetLockedProviderObject(-1) as DbConnection;
                        _vsConnection = VSDataObjectConceptMapper.GetVSConnectionReference(dataConnection, sqlConnection);
                        _vsConnection.GetObjectIdentifierConvertor(dataConnection);
                    }
                    catch
                    {
                        // do nothing here
                    }
                    finally
                    {
                        if (sqlConnection != null)
                        {
                            dataConnection.UnlockProviderObject();
                            sqlConnection = null;
                        }
                    }
                }
                return new IBM.Data.Tools.Provider.Common.VSSqlIdentifierResolver(_vsConnection);
            }
            else if (serviceType == typeof(DataSourceInformation))
            {
                return new DB2DataSourceInformation(Site as DataConnection);
            }
            else if (serviceType == typeof(DataSourceVersionComparer))
            {
                // Version comparison is left to the base class, the same as the fallback below.
                return base.GetServiceImpl(serviceType);
            }
            else if (serviceType == typeof(DataObjectItemComparer))
            {
                return new DB2ObjectItemComparer(Site as DataConnection);
            }
            return base.GetServiceImpl(serviceType);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Used to begin a database transaction.
        /// This is atisfies the IVsDataConnectionSupport interface only.
        /// It is wrapped by the BeginTransaction methods of .NET Connection object.
        /// This Method returns the new transaction level
        /// </summary>
        public override int BeginTransaction()
        {
            return base.BeginTransaction();
        }

        /// <summary>
        /// Closes the connection to the database physically.
        /// This is wrapped by the Close and Dispose methods of .NET Connection object.
        /// This is satisfies the IVsDataConnectionSupport interface only.
        /// </summary>
        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// Used to commit a database transaction.
        /// This is atisfies the IVsDataConnectionSupport interface only.
        /// It is wrapped by the CommitTransaction methods of .NET Connection object.
        /// This Method returns the new transaction level
        /// </summary>
        public override int CommitTransaction()
        {
            return base.CommitTransaction();
        }

        /// <summary>
        /// This Method compares the given DataSource versions
        /// using the base implementation.
        /// </summary>
        /// <param name="versionA">Specifies the first version to compare.</param>
        /// <param name="versionB">Specifies the second version to compare.</param>
        /// <returns>Returns the comparision integer value.</returns>
        public override int CompareVersions(String versionA, String versionB)
        {
            // The value -99 is always overwritten by the base result.
            int retCompareVersion = -99;
            retCompareVersion = base.CompareVersions(versionA, versionB);
            return retCompareVersion;
        }

        /// <summary>
        /// Used to create a new DataSourceInformation object
        /// relative to the data provider.
        /// </summary>
        /// <returns>A new DataSourceInformation object relative to the data provider</returns>
        protected override DataSourceInformation CreateDataSourceInformation()
        {
            return new DB2DataSourceInformation(Site as DataConnection);
        }
        /// <summary>
        /// Used to create a DataObjectIdentifierConverter object
        /// relative to the data provider.
        /// </summary>
        /// <returns>A new DataObjectIdentifierConverter object relative to the data provider</returns>
        protected override DataObjectIdentifierConverter CreateObjectIdentifierConverter()
        {
            DataObjectIdentifierConverter objectIdentifierConverter = null;
            Boolean isInformix = false;
            try
            {
                // Any failure while reading the site's connection support, such as a missing site,
                // or support of another type, or a null invariant name, is treated as not
                // Informix, and the DB2 converter is used.
                DataConnection siteConnection = Site as DataConnection;
                VSConnectionSupport connectionSupport = siteConnection.ConnectionSupport as VSConnectionSupport;
                if (connectionSupport.InvariantName.Equals("IBM.Data.Informix"))
                {
                    isInformix = true;
                }
            }
            catch
            {
                isInformix = false;
            }

            if (!isInformix)
            {
                return new DB2ObjectIdentifierConverter(Site as DataConnection);
            }

            // For Informix, the converter comes from the tools connection while the provider
            // object is locked. If that fails, null is returned, so callers must allow for a null
            // converter.
            DataConnection dataConnection = Site as DataConnection;
            IBM.Data.Tools.Provider.Common.VSConnection _vsConnection = null;
            if (dataConnection != null)
            {
                DbConnection sqlConnection = null;
                try
                {
                    // GetLockedProviderObject(-1) locks the shared provider object; it is unlocked
                    // in finally only when the cast gave a DbConnection, so every successful lock
                    // is paired with one unlock.
                    sqlConnection = dataConnection.GetLockedProviderObject(-1) as DbConnection;
                    _vsConnection = VSDataObjectConceptMapper.GetVSConnectionReference(dataConnection, sqlConnection);
                    objectIdentifierConverter = _vsConnection.GetObjectIdentifierConvertor(dataConnection);
                }
                catch
                {
                    // do nothing here
                }
                finally
                {
                    if (sqlConnection != null)
                    {
                        dataConnection.UnlockProviderObject();
                        sqlConnection = null;
                    }
                }
            }
            return objectIdentifierConverter;
        }

        /// <summary>
        /// Used to create a DataObjectItemComparer object,
        /// that performs a comparision between two given data object identifiers.
        /// </summary>
        /// <returns>A new DataObjectItemComparer object that performs a comparision between two given data object identifiers.</returns> 
        protected override DataObjectItemComparer CreateObjectItemComparer()
        {
            return new DB2ObjectItemComparer(Site as DataConnection);
        }

        /// <summary>
        /// Used to create a new parameter that can be added to a Command object*.
        /// </summary>
        /// <returns>A new IDataParameter object</returns>
        public override DataParameter CreateParameter()
        {
            return new DB2VSParameter();
        }

        /// <summary>
        /// Used to derive command parameters from the connection.
        /// </summary>
        /// <param name="command">The SQL statement or stored procedure to be executed.</param>
        /// <param name="commandType">The type of the ExecuteReader Command.</param>
        /// <param name="commandTimeout">The number of seconds to wait before terminating execution.</param>
        /// <returns> DataParameter instance. </returns>
        public override DataParameter[] DeriveParameters(String command, int commandType, int commandTimeout)
        {
            return base.DeriveParameters(command, commandType, commandTimeout);
        }

        /// <summary>
        /// Used to derive schema information from the connection.
        /// </summary>
        /// <param name="command">The SQL statement or stored procedure to be executed.</param>
        /// <param name="commandType">The type of the ExecuteReader Command.</param>
        /// <param name="parameters">An array of DataParameter instances to use to execute the query or command.</param>
        /// <param name="commandTimeout">The number of seconds to wait before terminating execution.</param>
        /// <returns> DataReader instance. </returns>
        public override DataReader DeriveSchema(String command, int commandType, DataParameter[] parameters,
                        int commandTimeout)
        {
            return base.DeriveSchema(command, commandType, parameters, commandTimeout);
        }

        /// <summary>
        /// Performs resource cleanup.
        /// </summary>
        /// <param name="disposing">True to dispose all owned objects.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Used to execute SQL from the specified source.
        /// This is raised when DataConnection.Execute is called.
        /// </summary>
        /// <param name="command">The SQL statement or stored procedure to be executed.</param>
        /// <param name="commandType">The type of the ExecuteReader Command.</param>
        /// <param name="parameters">An array of DataParameter instances to use to execute the query or command.</param>
        /// <param name="commandTimeout">The number of seconds to wait before terminating execution.</param>
        /// <returns> DataReader instance. </returns>
        public override DataReader Execute(String command, int commandType, DataParameter[] parameters,
                    int commandTimeout)
        {
            return base.Execute(command, commandType, parameters, commandTimeout);
        }

        /// <summary>
        /// Used to execute SQL from the specified source without returning results.
        /// This is raised when Source.ExecuteWithoutResults is called.
        /// </summary>
        /// <param name="command">Command string</param>
        /// <param name="commandType">The type of the ExecuteReader Command.</param>
        /// <param name="parameters">An array of DataParameter instances to use to execute the query or command.</param>
        /// <param name="commandTimeout">The number of seconds to wait before terminating execution.</param>
        /// <returns></returns>
        public override int ExecuteWithoutResults(String command, int commandType, DataParameter[] parameters, int commandTimeout)
        {
            return base.ExecuteWithoutResults(command, commandType, parameters, commandTimeout);
        }

        /// <summary>
        /// Used initialize the support, pass this connection support an instance
        /// of the underlying data provider's Connection object.
        /// </summary>
        /// <param name="providerObject">Specifies the associated System.Data.Common.Connection object.</param>
        public override void Initialize(object providerObject)
        {
            if (this.invariantName.Equals("IBM.Data.Informix"))
            {
                if (IBM.Data.Tools.Extension.Common.ExtensionManager<IBM.Data.Tools.Provider.Common.VSProvider>
                    .GetAssemblyVersionForExtension("IBM.Data.Informix").Equals("3.0.0.2"))
                {
                    System.Reflection.Assembly asmInformix;
                    object informixObject;
                    asmInformix = System.Reflection.Assembly.Load("IBM.Data.Informix, Version=9.0.0.2, Culture=neutral, PublicKeyToken=7c307b91aa13d208");
                    informixObject = asmInformix.CreateInstance("IBM.Data.Informix.IfxConnection");
                    base.Initialize(informixObject);
                    return;
                }
            }
            base.Initialize(providerObject);
        }

        /// <summary>
        /// Used to open the connection.
        /// This satisfies the IVsDataConnectionSupport interface only.
        /// </summary>
        /// <param name="doPromptCheck">Boolean to perform prompt checking.</param>
        /// <returns>Boolean to decide if the connection has been opened or not.</returns>
        public override Boolean Open(Boolean doPromptCheck)
        {
            String ConnStr = null;
            Boolean retValue = false;

            if (doPromptCheck)
            {
                try
                {
                    // Init well formed connection string
                    String connString;
                    Int32 index;
                    Int32 i;
                    String name;
                    Int32 value;
                    String tmpConnStr;

                    String part1;
                    String part2;

                    connString = ConnectionString.ToString();
                    connString.Trim();

                    // Only a key written as ";NewPWD" is handled, with the leading semicolon and
                    // this exact case; a NewPWD key at the very start of the string, or in other
                    // casing, leaves the string untouched and it is passed to base.Open as is.
                    if (connString.Contains(";NewPWD"))
                    {
                        // Find location of newPWD  within connection string and strip it off
                        index = connString.IndexOf(";NewPWD");
                        // The new password is everything after the first '=' following ";NewPWD"
                        // up to the end of the whole string, so when other keys follow it, name
                        // also carries them; for ";NewPWD=abc;X=1" name is "abc;X=1".
                        i = connString.IndexOf('=', index);
                        name = connString.Substring(i + 1);
                        value = connString.IndexOf(";", index + 1);

                        // Removes ";NewPWD=..." up to, not including, the next semicolon, so the
                        // following key keeps its separator; when NewPWD is the last key the
                        // string is cut at its start.
                        if (value > 0 )
                        {   
                            ConnStr = connString.Remove(index, value - index).ToString();
                        }
                        else
                        {
                            ConnStr = connString.Substring(0, index);
                        }

                        ConnStr.Trim();

                        // Find location of Password within connestion string
                        int passIndex = ConnStr.IndexOf(";Password");
                        int passOffset = ConnStr.IndexOf('=', passIndex + 1);
                        // part1 keeps everything up to and including "Password=", and part2 keeps
                        // everything after the old password's terminating semicolon (nothing when
                        // the old password is the last key), so the new password takes the old
                        // one's place.
                        part1 = ConnStr.Substring(0, passOffset + 1);

                        // create connstring that will allow us to open a connection to
                        // server for password checking purposes
                        int x = ConnStr.IndexOf(';', passOffset + 1);
                        part2 = x < 0 ? "" : ConnStr.Substring(x+1);

                        // Example: "Database=D;Password=old;NewPWD=new" gives name "new", part1
                        // "Database=D;Password=", and the resulting string is built from part1,
                        // "new", a semicolon and part2.
                        tmpConnStr = part1 + name + ";" +  part2;

                        // Both branches end by storing the string with the new password. When the
                        // new password does not yet work, the old string is first opened once
                        // through base.Open, which is what applies the change requested at the
                        // prompt; after that, the new string is stored for the final open.
                        if (CheckIfPasswordIsCorrect(tmpConnStr))
                        {
                            // This compares the name of the enum member with "Open", not the state
                            // of the connection, so the test is always true and base.Close runs
                            // every time.
                            if (ConnectionState.Open.ToString() == "Open")
                            {
                                base.Close();
                            }
                            base.ConnectionString = tmpConnStr.ToString();
                        }
                        else
                        {
                            if (ConnectionState.Open.ToString() == "Open")
                            {
                                base.Close();
                            }

                            base.Open(doPromptCheck);

                            // reattempt connection
                            if (ConnectionState.Open.ToString() == "Open")
                            {
                                base.Close();
                            }
                            base.ConnectionString = tmpConnStr.ToString();
                        }
                    }

                    // This single open serves both the plain prompt case and the password change
                    // case, and its result is what is returned.
                    retValue = base.Open(doPromptCheck);
                }
                catch (Exception e)
                {
                    IBM.Data.Tools.Provider.Common.VSProvider _toolsProvider = new
                            IBM.Data.Tools.Provider.Common.VSProviderFactory().CreateProvider(invariantName) as
                            IBM.Data.Tools.Provider.Common.VSProvider;

                    if (_toolsProvider.IsPasswordError(e))
                    {
                        return false;
                    }
                    else
                        throw;
                }
            }
            else
            {
                retValue = base.Open(doPromptCheck);
            }

            // Platform name, version and server type are recorded only for DB2Connection provider
            // objects; for other providers they keep their last values, String.Empty until one is
            // set. Name and type are both read from ServerType.
            if (ProviderObject is IBM.Data.DB2.DB2Connection)
            {
                IBM.Data.DB2.DB2Connection tmpconn = (ProviderObject as IBM.Data.DB2.DB2Connection);
                this.dbPlatformName = tmpconn.ServerType;
                this.dbPlatformVersion = tmpconn.ServerVersion;
                this.serverType = tmpconn.ServerType;
            }
            return retValue;
        }

        /// <summary>
        /// Opens and closes a throwaway DB2Connection with the given string; any exception, not
        /// only a password error, is reported as false, so an unreachable server looks the same as
        /// a wrong password.
        /// </summary>
        private Boolean CheckIfPasswordIsCorrect(String tmpCon)
        {
            try
            {
                IBM.Data.DB2.DB2Connection db2Conn = new DB2Connection(tmpCon.ToString());
                db2Conn.Open();
                db2Conn.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Used to prepare a statement, that is to create or reuse the statement
        /// in in the connection instance.
        /// </summary>
        /// <param name="command">The SQL statement or stored procedure to be executed.</param>
        /// <param name="commandType">The type of the ExecuteReader Command.</param>
        /// <param name="commandTimeout">The number of seconds to wait before terminating execution.</param>
        public override String Prepare(String command, int commandType, int commandTimeout)
        {
            return base.Prepare(command, commandType, commandTimeout);
        }

        /// <summary>
        /// Used to roll back a transaction from a pending state.
        /// This satisfies the IVsDataConnectionSupport interface only.
        /// This version returns the new transaction level
        /// </summary>

        public override int RollbackTransaction()
        {
            return base.RollbackTransaction();
        }
        #endregion
    }
}
