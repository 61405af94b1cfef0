/*
 * Maps a column data type name from Server Explorer to one of three provider concepts: an int
 * provider type code, a System.Data.DbType value, or a CLR type name string. MapValuesToConcept
 * first checks whether the site connection uses the "IBM.Data.Informix" invariant name, then picks
 * a branch by the concept name, ignoring case. PROVIDERDATATYPE always asks the provider's
 * VSConnection for the type code, first passing the name through GetDB2PlatformTypeString, which
 * can replace a user-defined array type with its source type from a catalog query. The other two
 * concepts ask the provider's VSConnection only for Informix and use a fixed switch otherwise. The
 * provider connection is borrowed with GetLockedProviderObject and released in a finally block,
 * and exceptions raised there are swallowed, so the method returns whatever was set, null if
 * nothing was.
 */
using System;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using IBM.Data.Tools.Provider.Common;
using System.Data;
using System.Data.Common;
using System.Xml;
using IBM.Data.DB2;

namespace IBM.Data.Tools.Provider.Package.Common
{
    /// <summary>
    /// VSDataObjectConceptMapper object concept mapper for server explorer
    /// </summary>
    public sealed class VSDataObjectConceptMapper : DataObjectConceptMapper
    {
        ///<summary>
        /// Initializes a new instance of the VSDataObjectConceptMapper class.
        ///</summary>
        public VSDataObjectConceptMapper()
            : base()
        {
        }

        ///<summary>
        /// Maps the values, specified in the values array, to the concept that is associated with the specified concept name or type name.
        ///</summary>
        public override object MapValuesToConcept(string typeName, string conceptName, object[] values)
        {
            // The result stays null unless a branch below sets it, so an unrecognised concept
            // name, a null or empty values array, or a swallowed failure all return null.
            object objConcept = null;
            VSConnectionSupport vSConnectionSupport = null;
            string dataTypeString = null;
            bool isInformixOnDS = false;
            DataConnection dataConnFW;

            // Get connection information to determine if the connection is to an Informix DB, whose type mapping is different

            try
            {
                // If Site is not a DataConnection, or its ConnectionSupport is not a
                // VSConnectionSupport, the next lines throw a NullReferenceException, and the
                // catch below treats that as "not Informix".
                dataConnFW = base.Site as DataConnection;
                vSConnectionSupport = dataConnFW.ConnectionSupport as VSConnectionSupport;

                // This is an exact, case-sensitive comparison against the invariant name, so only
                // that exact string selects the Informix branches below.
                if (vSConnectionSupport.InvariantName.Equals("IBM.Data.Informix"))
                {
                    isInformixOnDS = true;
                }
            }
            catch
            {
                // Any failure while reading the connection makes the DbType and framework type
                // lookups fall back to the fixed switch tables.
                isInformixOnDS = false;
            }


            // ProviderDataType is spec'ed as an int in the .xml

            if (conceptName.ToUpper().Equals("PROVIDERDATATYPE"))
            {
                // values[0] is cast directly to string, so a non-string first element throws
                // InvalidCastException here, outside any try block, and reaches the caller.
                if (values != null && values.Length > 0)
                {
                    // Check if this is the UNSUPPORTED VARBIN type

                    dataTypeString = ((string)values[0]).ToUpper().Trim();

                    // Example: "varbin " becomes "VARBIN" after ToUpper and Trim, and is then
                    // rewritten to "VARBINARY" before the provider lookup. The DbType and
                    // framework switches below keep a separate "VARBIN" case of their own.
                    if (dataTypeString.ToUpper().Equals("VARBIN")) // Workaround as we do not have a VARBIN type
                    {
                        dataTypeString = "VARBINARY";
                    }

                    DataConnection dataConn;
                    dataConn = base.Site as DataConnection;

                    if (dataConn != null)
                    {
                        DbConnection dbConn = null;
                        try
                        {
                            // The provider object is locked while the type is resolved. It is
                            // unlocked in the finally block only if it was obtained as a
                            // DbConnection, so a non-DbConnection provider object is never
                            // unlocked here.
                            dbConn = dataConn.GetLockedProviderObject(-1) as DbConnection;
                            if (dbConn != null)
                            {
                                VSConnectionSupport connSup = dataConn.ConnectionSupport as VSConnectionSupport;
                                string invName = connSup.InvariantName;
                                // Wraps the locked DbConnection in the VSConnection of the
                                // provider registered under the connection's invariant name. This
                                // is the same steps GetVSConnectionReference performs, written
                                // inline.
                                VSConnection vsConn = ProviderManager.GetManager().GetProvider(invName).CreateConnection(dbConn);
                                // This may replace a user-defined array type name with its source
                                // type, for example an array type named over INTEGER becomes
                                // "INTEGER". Any other name is returned unchanged.
                                dataTypeString = GetDB2PlatformTypeString(connSup, vsConn, dataTypeString);
                                // Looks up the provider's type code for the resolved name. A null
                                // result means the provider does not know the name.
                                objConcept = vsConn.GetDbTypeAsObjectFromDatabaseType(dataTypeString);
                                // The exception thrown here is caught by the empty catch below, so
                                // an unknown type name ends with a null result rather than an
                                // error at the caller.
                                if (objConcept == null)
                                {
                                    throw new Exception("Unknown typename" + dataTypeString);
                                }
                                // This unboxes the value to an int, so it relies on
                                // GetDbTypeAsObjectFromDatabaseType returning a boxed int.
                                objConcept = (int)objConcept;   // Return int representing the type string
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            // Unlocking only when a DbConnection was obtained pairs each unlock
                            // with the lock taken above.
                            if (dbConn != null)
                            {
                                dataConn.UnlockProviderObject();
                            }
                        }
                    }
                }
            }

            // PROVIDERDBTYPE is the System.Data.DbType mapping from a passed in type string

            else if (conceptName.ToUpper().Equals("PROVIDERDBTYPE"))
            {
                if (values != null && values.Length > 0)
                {
                    // The name is uppercased and trimmed so the switch can use exact uppercase
                    // case labels. For example " Timestamp" matches "TIMESTAMP".
                    dataTypeString = ((string)values[0]).ToUpper().Trim();

                    // Informix type names are resolved by the provider's VSConnection. Every other
                    // connection uses the fixed switch below, which never touches the database.
                    if (isInformixOnDS)
                    {
                        DataConnection dataConn;
                        dataConn = base.Site as DataConnection;

                        if (dataConn != null)
                        {
                            DbConnection dbConn = null;
                            try
                            {
                                dbConn = dataConn.GetLockedProviderObject(-1) as DbConnection;
                                // GetVSConnectionReference returns null when dbConn is null, and
                                // the call on the next line then throws, which the empty catch
                                // swallows, leaving the result null.
                                VSConnection vsConn = GetVSConnectionReference(dataConn, dbConn);
                                // objConcept is still null when it is passed here, so
                                // GetProviderDBType receives null as its first argument together
                                // with the normalised type name.
                                objConcept = vsConn.GetProviderDBType(objConcept, dataTypeString);
                            }
                            catch
                            {
                            }
                            finally
                            {
                                if (dbConn != null)
                                {
                                    dataConn.UnlockProviderObject();
                                }
                            }
                        }
                    }
                    else
                    {
                        // The labels cover character, date and time, numeric, binary, boolean and
                        // XML type names. A name with no label, for example "FOO", falls to the
                        // default and maps to DbType.String.
                        switch (dataTypeString)
                        {
                            case "CHAR":
                            case "NCHAR":
                            case "CHARACTER":
                            case "VARCHAR":
                            case "LONGVAR":
                            case "GRAPHIC":
                            case "VARGRAPHIC":
                            case "LONG VARGRAPHIC":
                            case "LONG VARCHAR":
                            case "LVARCHAR":
                            case "CLOB":
                            case "DBCLOB":
                            case "TEXT":
                            case "INTERVAL":
                                objConcept = DbType.String;
                                break;
                            case "DATE":
                                objConcept = DbType.Date;
                                break;
                            // Auto-increment types map by width: SERIAL maps to Int32, while
                            // SERIAL8 and BIGSERIAL map to Int64.
                            case "SERIAL":
                                objConcept = DbType.Int32;
                                break;
                            case "SERIAL8":
                            case "BIGSERIAL":
                                objConcept = DbType.Int64;
                                break;
                            case "TIME":
                                objConcept = DbType.Time;
                                break;
                            case "DATETIME":
                            case "TIMESTAMP":
                            case "TIMESTMP":
                                objConcept = DbType.DateTime;
                                break;
                            case "TIMESTAMP WITH TIME ZONE":
                            case "TIMESTAMPWITHTIMEZONE":
                            case "TIMESTZ":
                                objConcept = DbType.DateTimeOffset;
                                break;
                            case "INTEGER":
                                objConcept = DbType.Int32;
                                break;
                            case "SMALLINT":
                                objConcept = DbType.Int16;
                                break;
                            case "BIGINT":
                            case "INT8":
                                objConcept = DbType.Int64;
                                break;
                            case "BINARY":
                                objConcept = DbType.Binary;
                                break;
                            case "DECIMAL":
                                objConcept = DbType.Decimal;
                                break;
                            case "DOUBLE":
                            case "FLOAT":
                            case "DOUBLE PRECISION":
                                objConcept = DbType.Double;
                                break;
                            case "MONEY":
                                objConcept = DbType.Decimal;
                                break;
                            case "REAL":
                            case "SMALLFLOAT":
                                objConcept = DbType.Single;
                                break;
                            case "DECFLOAT":
                                objConcept = DbType.Decimal;
                                break;
                            case "NUMERIC":
                                objConcept = DbType.Decimal;
                                break;
                            case "VARBIN":
                            case "VARG":
                            case "ROWID":
                            case "LONG VARCHAR FOR BIT DATA":
                            case "CHAR FOR BIT DATA":
                            case "LONGVARG":
                            case "VARBINARY":
                            case "BYTE":
                                objConcept = DbType.Binary;
                                break;
                            case "BOOLEAN":
                                objConcept = DbType.Boolean;
                                break;
                            case "BLOB":
                                objConcept = DbType.Binary;
                                break;
                            case "XML":
                                objConcept = DbType.Xml;
                                break;
                            // With no matching label the DbType becomes String, so an unknown name
                            // still gets a usable value instead of null.
                            default:
                                objConcept = DbType.String;
                                break;
                        }
                    }
                }
            }

            // FRAMEWORKDATATYPE is the CLR type name mapped from a passed in type string

            else if (conceptName.ToUpper().Equals("FRAMEWORKDATATYPE"))
            {
                if (values != null && values.Length > 0)
                {
                    // The same normalisation as the DbType branch, so both branches match the same
                    // spellings of a type name.
                    dataTypeString = ((string)values[0]).ToUpper().Trim();

                    if (isInformixOnDS)
                    {
                        DataConnection dataConn;
                        dataConn = base.Site as DataConnection;

                        if (dataConn != null)
                        {
                            DbConnection dbConn = null;
                            try
                            {
                                dbConn = dataConn.GetLockedProviderObject(-1) as DbConnection;
                                VSConnection vsConn = GetVSConnectionReference(dataConn, dbConn);
                                // As in the DbType branch, the still-null objConcept is passed in,
                                // and a null VSConnection or any provider error leaves the result
                                // null.
                                objConcept = vsConn.GetFrameworkType(objConcept, dataTypeString);
                            }
                            catch
                            {
                            }
                            finally
                            {
                                if (dbConn != null)
                                {
                                    dataConn.UnlockProviderObject();
                                }
                            }
                        }
                    }
                    else
                    {
                        // The same grouping as the DbType switch, with a few differences. TIME
                        // maps to System.TimeSpan, DECIMALFLOAT is an extra label, BOOLEAN maps to
                        // System.Int16, and XML maps to "System.String" rather than an Xml type.
                        switch (dataTypeString)
                        {
                            case "CHAR":
                            case "NCHAR":
                            case "CHARACTER":
                            case "VARCHAR":
                            case "LONGVAR":
                            case "GRAPHIC":
                            case "VARGRAPHIC":
                            case "LONG VARGRAPHIC":
                            case "LONG VARCHAR":
                            case "LVARCHAR":
                            case "CLOB":
                            case "DBCLOB":
                            case "TEXT":
                            case "INTERVAL":
                                objConcept = "System.String";
                                break;
                            case "DATE":
                                objConcept = "System.DateTime";
                                break;
                            case "SERIAL":
                                objConcept = "System.Int32";
                                break;
                            case "SERIAL8":
                            case "BIGSERIAL":
                                objConcept = "System.Int64";
                                break;
                            case "TIME":
                                objConcept = "System.TimeSpan";
                                break;
                            case "DATETIME":
                            case "TIMESTAMP":
                            case "TIMESTMP":
                                objConcept = "System.DateTime";
                                break;
                            case "TIMESTAMP WITH TIME ZONE":
                            case "TIMESTAMPWITHTIMEZONE":
                            case "TIMESTZ":
                                objConcept = "System.DateTimeOffset";
                                break;
                            case "INTEGER":
                                objConcept = "System.Int32";
                                break;
                            case "BIGINT":
                            case "INT8":
                                objConcept = "System.Int64";
                                break;
                            case "BINARY":
                                objConcept = "System.Byte[]";
                                break;
                            case "DECIMAL":
                                objConcept = "System.Decimal";
                                break;
                            case "FLOAT":
                            case "DOUBLE":
                            case "DOUBLE PRECISION":
                                objConcept = "System.Double";
                                break;
                            case "MONEY":
                                objConcept = "System.Decimal";
                                break;
                            case "REAL":
                            case "SMALLFLOAT":
                                objConcept = "System.Single";
                                break;
                            case "DECFLOAT":
                            case "DECIMALFLOAT":
                                objConcept = "System.Decimal";
                                break;
                            case "NUMERIC":
                                objConcept = "System.Decimal";
                                break;
                            case "VARBIN":
                            case "VARG":
                            case "ROWID":
                            case "LONG VARCHAR FOR BIT DATA":
                            case "CHAR FOR BIT DATA":
                            case "LONGVARG":
                            case "VARBINARY":
                            case "BYTE":
                                objConcept = "System.Byte[]";
                                break;
                            case "BOOLEAN":
                            // BOOLEAN shares this label with SMALLINT, so a boolean column is
                            // reported with the framework type System.Int16, while the DbType
                            // switch reports it as Boolean.
                            case "SMALLINT":
                                objConcept = "System.Int16";
                                break;
                            case "BLOB":
                                objConcept = "System.Byte[]";
                                break;
                            case "XML":
                                objConcept = "System.String";
                                break;
                            // An unknown name, for example "FOO", maps to "System.String",
                            // matching the DbType default.
                            default:
                                objConcept = "System.String";
                                break;
                        }
                    }
                }
            }
            // The result is an int, a DbType, a string or null, depending on the concept name and
            // which path succeeded.
            return objConcept;
        }

        /// <summary>
        /// Resolves a DB2 user-defined ARRAY type name to its source type by looking it up in SYSIBM.SYSDATATYPES.
        /// Only done for DB2 for Linux, UNIX and Windows 9.7 and later.
        /// </summary>
        /// <param name="connSup">Connection support of the current connection</param>
        /// <param name="vsConn">VSConnection of the current connection</param>
        /// <param name="dataTypeString">Type name to resolve</param>
        /// <returns>The source type, or the passed in type name if it is not an array type</returns>
        private string GetDB2PlatformTypeString(VSConnectionSupport connSup, VSConnection vsConn, string dataTypeString)
        {
            // Only the "UW" platform name is checked for array types. Any other platform returns
            // the name unchanged.
            if (vsConn.DataConn.DbPlatformName.Equals("UW"))
            {
                int platformVersion = 0; // 9 or 10
                int platformRelease = 0;  // 7 or 9

                //
                // Get the version and release from the DbPlatformVersion ie) connSup.DbPlatformVersion "10.5.4"
                //

                String[] versionRelease = connSup.DbPlatformVersion.Split(new char[] { '.' });

                // Example: "10.5.4" splits into "10", "5" and "4", giving version 10 and release
                // 5. A part that does not parse leaves its value at 0, so an empty or malformed
                // version string skips the lookup.
                if (versionRelease.Length > 0)
                {
                    int.TryParse(versionRelease[0], out platformVersion);
                }

                if (versionRelease.Length > 1)
                {
                    int.TryParse(versionRelease[1], out platformRelease);
                }

                // Array types are looked up from 9.7 on

                if (platformVersion > 9 || (platformVersion == 9 && platformRelease >= 7))
                {
                    // Casts the connection to DB2Connection, so a connection of another class
                    // throws InvalidCastException, which the caller's empty catch swallows.
                    VSCommand vsCommand = GetCommand((IBM.Data.DB2.DB2Connection)connSup.Connection);

                    // Runs the catalog query from GetCommand. Each row describes one array type,
                    // with NAME and SOURCETYPE among its columns.
                    DataTable tbl = vsCommand.GetDataTable();
                    tbl.TableName = "ArrayType";
                    // A query that returns no rows leaves the name unchanged.
                    if (tbl != null && tbl.Rows.Count > 0)
                    {
                        // **** get a table of types and use it to do the type conversion

                        DataSet dsTypes = new DataSet();
                        // The table is added to a fresh DataSet so it can be turned into XML. The
                        // DataSet's default name, "NewDataSet", becomes the root element.
                        dsTypes.Tables.Add(tbl);         // DataTable to dataset
                        // GetXml writes each row as an "ArrayType" element, named after the
                        // TableName set above, with one child element per column. The selects
                        // below rely on that shape.
                        string names = dsTypes.GetXml(); // dataset to xml string

                        XmlDocument xDoc = new XmlDocument();
                        xDoc.LoadXml(names);

                        // These paths depend on the default DataSet name and the "ArrayType" table
                        // name. Renaming either makes the search find no nodes.
                        XmlNode xNode = xDoc.SelectSingleNode("NewDataSet");
                        XmlNodeList xList = xNode.SelectNodes("ArrayType");

                        foreach (XmlNode xn in xList)
                        {
                            // The row NAME is compared exactly with the already uppercased input
                            // name, and the first matching row wins. A row whose NAME element is
                            // absent, because its value was null, would throw here.
                            if (xn.SelectSingleNode("NAME").InnerXml.Equals(dataTypeString))
                            {
                                // **** now type is converted

                                dataTypeString = xn.SelectSingleNode("SOURCETYPE").InnerXml;
                                break;
                            }
                        }
                    }
                }
            }
            // Either the source type of the matched array type, for example "INTEGER", or the
            // input name unchanged.
            return dataTypeString;
        }

        /// <summary>
        /// Gets a VS command
        /// </summary>
        /// <param name="c">DB2Connection</param>
        /// <param name="value">Command string</param>
        /// <param name="type">Command Type</param>
        /// <returns>VSCommand</returns>
        private VSCommand GetCommand(DB2Connection c, string value, CommandType type)
        {
            VSCommand vsCommand = null;
            try
            {
                // The command is created from the given connection and attached to it explicitly,
                // so it runs on that same locked connection.
                DbCommand command = c.CreateCommand();
                command.CommandText = value;
                command.CommandType = CommandType.Text;
                command.Connection = c;
                // Wraps the ADO.NET command in the provider's VSCommand, whose GetDataTable the
                // caller uses to run the query.
                vsCommand = new VSCommand(command);
            }
            catch (Exception e)
            {
                // Any failure while building the command is rethrown as a VSProviderException that
                // keeps the original as its inner exception.
                throw new VSProviderException("GetCommand failed:", e);
            }
            if (null == vsCommand)
                throw new VSProviderException("GetCommand returned null");
            return vsCommand;
        }

        /// <summary>
        /// Gets the command that reads the user-defined array types
        /// </summary>
        /// <param name="c">DB2Connection</param>
        /// <returns>VSCommand</returns>
        private VSCommand GetCommand(DB2Connection c)
        {
            // Selects catalog rows that are array types (ARRAY_LENGTH greater than 0) built over
            // one of the listed source types. Array types over other source types are never
            // returned, so their names pass through unchanged.
            return GetCommand(c,
                    "SELECT NAME, SCHEMA, SOURCETYPE, LENGTH, " +
                    "SCALE, DEFINERTYPE, ARRAY_LENGTH FROM SYSIBM.SYSDATATYPES " +
                    "WHERE (ARRAY_LENGTH > 0) AND ((SOURCETYPE = 'VARCHAR') OR " +
                    "(SOURCETYPE = 'INTEGER') OR (SOURCETYPE = 'DECIMAL') OR " +
                    "(SOURCETYPE = 'BIGINT') OR (SOURCETYPE = 'CHARACTER') OR " +
                    "(SOURCETYPE = 'DATE') OR (SOURCETYPE = 'DECFLOAT') OR " +
                    "(SOURCETYPE = 'DOUBLE') OR (SOURCETYPE = 'DECIMAL') OR " +
                    "(SOURCETYPE = 'FLOAT') OR (SOURCETYPE = 'DYNARRAY') OR " +
                    "(SOURCETYPE = 'GRAPHIC') OR (SOURCETYPE = 'NUMERIC') OR " +
                    "(SOURCETYPE = 'REAL') OR (SOURCETYPE = 'SMALLINT') OR " +
                    "(SOURCETYPE = 'TIME') OR (SOURCETYPE = 'TIMESTAMP') OR " +
                    "(SOURCETYPE = 'VARGRAPHIC'))",
                     CommandType.Text);
        }

        ///<summary>
        /// Get a reference to the IBM.Data.DB2 provider's VSConnection instance
        ///</summary>
		public static VSConnection GetVSConnectionReference(Microsoft.VisualStudio.Data.DataConnection dataConn, DbConnection dbConn)
        {
            VSConnection vsConn = null;

            // Returns null when either argument is null, so callers must allow for a null
            // VSConnection.
            if (dataConn != null && dbConn != null)
            {
                VSConnectionSupport connSup = dataConn.ConnectionSupport as VSConnectionSupport;
                string invName = connSup.InvariantName;
                // Finds the provider by the connection's invariant name and wraps the given
                // DbConnection. If ConnectionSupport is not a VSConnectionSupport, the line above
                // throws a NullReferenceException here.
                vsConn = ProviderManager.GetManager().GetProvider(invName).CreateConnection(dbConn);
            }
            return vsConn;
        }
    }
}
