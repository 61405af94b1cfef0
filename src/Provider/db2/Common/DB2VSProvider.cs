// The tools provider of the DB2 driver (invariant name IBM.Data.DB2 in the extension catalogue): it makes the tools
// connection for a driver connection through the connection manager, the connection record (DataConn) of an open
// connection, the connection test and the support answers of the Add Connection dialog.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using IBM.Data.DB2;
using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class DB2VSProvider : VSProvider
    {
        public DB2VSProvider()
        {
            // the connection-string keywords of the DB2 driver
            DatabaseProperty = "Database";
            UserIDProperty = "UID";
            PasswordProperty = "Password";
        }

        public override VSConnection CreateConnection(DbConnection dbConnection)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_DB2VSProvider_CreateConnection);
            if (dbConnection == null)
                throw new ArgumentException("CreateConnection");
            try
            {
                if (dbConnection.State != ConnectionState.Open)
                    dbConnection.Open();
                return VSConnectionManager.GetManager().GetConnection(((DB2Connection)dbConnection).ServerType, dbConnection.ServerVersion, this, dbConnection);
            }
            catch (Exception e)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_DB2VSProvider_CreateConnection, 1, e.Message);
                throw new CreateConnectionException("Could not CreateConnection(DbConnection)", e);
            }
        }

        /// <summary>
        /// The connection record of an open driver connection: platform UW, OS390 or AS400 from the server type
        /// (the raw server type stays the ServerPlatform the connection manager maps), the server's version, and
        /// user, database, server and password from the connection string.
        /// </summary>
        public override DataConn CreateDataConn(DbConnection dbConnection)
        {
            if (dbConnection == null)
                throw new ArgumentException("CreateDataConn");
            if (dbConnection.State != ConnectionState.Open)
                dbConnection.Open();
            string serverType = ((DB2Connection)dbConnection).ServerType;
            string platform = UIUtilities.getServerPlatformType(serverType);
            platform = platform == "DB2/ZOS" ? "OS390" : platform == "DB2/I" ? "AS400" : "UW";
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = dbConnection.ConnectionString;
            object user, db, pwd, server;
            builder.TryGetValue(UserIDProperty, out user);
            builder.TryGetValue(DatabaseProperty, out db);
            builder.TryGetValue(PasswordProperty, out pwd);
            builder.TryGetValue("Server", out server);
            DataConn dataConn = new DataConn(user + "@" + db + " [" + platform + " " + dbConnection.ServerVersion + "]", platform,
                dbConnection.ServerVersion, dbConnection.ConnectionString, ExtensionName);
            dataConn.ServerPlatform = serverType;
            dataConn.UserName = (string)user;
            dataConn.DatabaseAliasName = (string)db;
            dataConn.Password = (string)pwd;
            dataConn.ServerName = (string)server;
            return dataConn;
        }

        // the fixed or maximum length of each DB2 data type (DECIMAL: its precision)
        private static readonly Dictionary<string, int> dataTypeLengths = new Dictionary<string, int>
        {
            { VSDataType.SQL_TYPE_BIGINT, VSDataType.SQL_DEFAULT_BIGINT_LENGTH },
            { VSDataType.SQL_TYPE_INTEGER, VSDataType.SQL_DEFAULT_INTEGER_LENGTH },
            { VSDataType.SQL_TYPE_REAL, VSDataType.SQL_DEFAULT_REAL_LENGTH },
            { VSDataType.SQL_TYPE_DATE, VSDataType.SQL_DEFAULT_DATE_LENGTH },
            { VSDataType.SQL_TYPE_SMALLINIT, VSDataType.SQL_DEFAULT_SMALLINT_LENGTH },
            { VSDataType.SQL_TYPE_DOUBLE, VSDataType.SQL_DEFAULT_DOUBLE_LENGTH },
            { VSDataType.SQL_TYPE_TIME, VSDataType.SQL_DEFAULT_TIME_LENGTH },
            { VSDataType.SQL_TYPE_TIMESTAMP, VSDataType.SQL_DEFAULT_TIMESTAMP_LENGTH },
            { VSDataType.SQL_TYPE_TIMESTAMP_WITH_TIMEZONE, VSDataType.SQL_DEFAULT_TIMESTAMP_WITH_TIMEZONE_LENGTH },
            { VSDataType.SQL_TYPE_BLOB, VSDataType.MAX_BLOB_LENGTH },
            { VSDataType.SQL_TYPE_CLOB, VSDataType.MAX_CLOB_LENGTH },
            { VSDataType.SQL_TYPE_DBCLOB, VSDataType.MAX_DBCLOB_LENGTH },
            { VSDataType.SQL_TYPE_CHARACTER, VSDataType.MAX_CHARACTER_LENGTH },
            { VSDataType.SQL_TYPE_VARCHAR, VSDataType.MAX_VARCHAR_LENGTH },
            { VSDataType.SQL_TYPE_GRAPHIC, VSDataType.MAX_GRAPHIC_LENGTH },
            { VSDataType.SQL_TYPE_VARGRAPHIC, VSDataType.MAX_VARGRAPHIC_LENGTH },
            { VSDataType.SQL_TYPE_FLOAT, VSDataType.SQL_DEFAULT_DOUBLE_LENGTH },
            { VSDataType.SQL_TYPE_DECIMAL, VSDataType.MAX_DECIMAL_PRECISION },
            { VSDataType.SQL_TYPE_ROWID, VSDataType.SQL_DEFAULT_ROWID_LENGTH },
            { VSDataType.SQL_TYPE_IDENTITY, VSDataType.SQL_DEFAULT_INTEGER_LENGTH },
            { VSDataType.SQL_TYPE_LONGVARCHAR, VSDataType.MAX_LONGVARCHAR_LENGTH },
            { VSDataType.SQL_TYPE_LONGVARGRAPHIC, VSDataType.MAX_LONGVARGRAPHIC_LENGTH }
        };

        /// <summary>
        /// The DB2 data types (VSDataType.DBTYPE_LIST) as supported, each with its type info: DbType and framework
        /// type from the provider's type maps (a type they lack keeps the default, as the connection's lookup gives),
        /// its length, and the maximum precision and scale of DECIMAL and FLOAT.
        /// </summary>
        protected override void InitializeFeatureList()
        {
            base.InitializeFeatureList();
            // BIGINT is mapped as the connection's GetDbTypeFromDatabaseType maps it
            ListOfDatabaseTypeToDbTypeInst[VSDataType.SQL_TYPE_BIGINT] = DbType.Int64;
            foreach (string type in VSDataType.DBTYPE_LIST)
            {
                DbType dbType;
                string frameworkType;
                int length;
                ListOfDatabaseTypeToDbTypeInst.TryGetValue(type, out dbType);
                ListOfDatabaseTypeToFWTypeInst.TryGetValue(type, out frameworkType);
                dataTypeLengths.TryGetValue(type, out length);
                VSDataTypeInfo info = new VSDataTypeInfo(dbType, length);
                info.DatabaseTypeAsStr = type;
                info.FrameworkType = frameworkType == null ? null : Type.GetType(frameworkType);
                if (type == VSDataType.SQL_TYPE_DECIMAL)
                {
                    info.Precision = VSDataType.MAX_DECIMAL_PRECISION;
                    info.Scale = VSDataType.MAX_DECIMAL_SCALE;
                }
                else if (type == VSDataType.SQL_TYPE_FLOAT)
                    info.Precision = VSDataType.MAX_FLOAT_PRECISION;
                ListOfDataTypeFeatures[type] = SupportEnum.Supported;
                ListOfDataTypeInfoInst[type] = info;
            }
        }

        public override bool DbEnumerationSupport()
        {
            return true;
        }

        public override bool DbDirectConnectSupport()
        {
            return true;
        }

        public override bool DbDiscoverySupport()
        {
            return true;
        }

        public override bool DbCreateDropDbSupport()
        {
            return true;
        }

        /// <summary>
        /// Opens and closes a driver connection on the string; false with the driver's message when it fails.
        /// </summary>
        public override bool TestConn(string connStr, out string errString)
        {
            errString = null;
            try
            {
                using (DbConnection conn = DbFactory.CreateConnection())
                {
                    conn.ConnectionString = connStr;
                    conn.Open();
                }
                return true;
            }
            catch (Exception e)
            {
                errString = e.Message;
                return false;
            }
        }

        /// <summary>
        /// A login the server refused (SQL30082N, security processing failed): the IDE then prompts for the password.
        /// </summary>
        public override bool IsPasswordError(Exception dbExp)
        {
            DB2Exception e = dbExp as DB2Exception;
            return e != null && e.Errors[0].NativeError == -30082;
        }

        /// <summary>
        /// Adds the values to the command's ? markers, in order.
        /// </summary>
        internal static VSCommand Bind(VSCommand cmd, params string[] values)
        {
            foreach (string value in values)
            {
                DbParameter p = cmd.DbCommandInst.CreateParameter();
                p.Value = value;
                cmd.DbCommandInst.Parameters.Add(p);
            }
            return cmd;
        }
    }
}
