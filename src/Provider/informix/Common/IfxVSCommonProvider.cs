// The tools provider of the Informix driver (invariant name IBM.Data.Informix in the extension catalogue): it makes
// the tools connection for a driver connection through the connection manager (the IDS server signatures), the
// connection record (DataConn, platform IDS) of an open connection, and signs up the Informix features.
using System;
using System.Data;
using System.Data.Common;
using IBM.Data.Informix;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.informix.Common
{
    public class IfxVSCommonProvider : VSProvider
    {
        public IfxVSCommonProvider()
        {
            // the connection-string keywords of the Informix driver
            DatabaseProperty = "Database";
            UserIDProperty = "UID";
            PasswordProperty = "Password";
        }

        public override VSConnection CreateConnection(DbConnection dbConnection)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_IfxVSCommonProvider_CreateConnection);
            if (dbConnection == null)
                throw new ArgumentException("CreateConnection");
            try
            {
                if (dbConnection.State != ConnectionState.Open)
                    dbConnection.Open();
                return VSConnectionManager.GetManager().GetConnection(((IfxConnection)dbConnection).ServerType, dbConnection.ServerVersion, this, dbConnection);
            }
            catch (Exception e)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_IfxVSCommonProvider_CreateConnection, 1, e.Message);
                throw new CreateConnectionException("Could not CreateConnection(DbConnection)", e);
            }
        }

        /// <summary>
        /// The connection record of an open driver connection: platform IDS (the raw server type stays the
        /// ServerPlatform), the server's version, and user, database, server and password from the connection string.
        /// </summary>
        public override DataConn CreateDataConn(DbConnection dbConnection)
        {
            if (dbConnection == null)
                throw new ArgumentException("CreateDataConn");
            if (dbConnection.State != ConnectionState.Open)
                dbConnection.Open();
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = dbConnection.ConnectionString;
            object user, db, pwd, server;
            builder.TryGetValue(UserIDProperty, out user);
            builder.TryGetValue(DatabaseProperty, out db);
            builder.TryGetValue(PasswordProperty, out pwd);
            builder.TryGetValue("Server", out server);
            DataConn dataConn = new DataConn(user + "@" + db + " [IDS " + dbConnection.ServerVersion + "]", "IDS",
                dbConnection.ServerVersion, dbConnection.ConnectionString, ExtensionName);
            dataConn.ServerPlatform = ((IfxConnection)dbConnection).ServerType;
            dataConn.UserName = (string)user;
            dataConn.DatabaseAliasName = (string)db;
            dataConn.Password = (string)pwd;
            dataConn.ServerName = (string)server;
            return dataConn;
        }

        public override void SignUpFeatureList()
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_IfxVSCommonProvider_SignUpFeatureList);
            base.SignUpFeatureList();
            ListOfFeatures.SetFeature(ProviderFeature.Informix, SupportEnum.Supported);
            // objects belong to owners, not schemas (nor tablespaces)
            ListOfFeatures.SetFeature(ProviderFeature.Schema, SupportEnum.NotSupported);
        }
    }
}
