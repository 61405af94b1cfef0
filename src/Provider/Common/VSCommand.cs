/*
 * Wraps one ADO.NET DbCommand and runs it in several shapes: a non-query row count, a DataTable, a
 * DataSet of rows, a DataSet of column metadata, or a reader. Each executing method opens the
 * command's connection only when it is not already open and, in its finally block, closes it only
 * if it opened it, so a connection the caller opened stays open. Most paths apply the user's
 * command timeout first, trace entry and outcome, and wrap any failure in VSCommandException with
 * the original as the inner exception. Result sets that contain an XML column are copied by hand,
 * with the XML values as strings, instead of through DataTable.Load. The metadata queries run
 * inside a transaction that is rolled back afterwards, and the virtual Derive methods forward to
 * these queries.
 */
namespace IBM.Data.Tools.Provider.Common {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using IBM.Data.Tools.Utilities.Common;
    using IBM.Data.Tools.DataType.Common;

    using Microsoft.VisualStudio.Data;
    using Microsoft.VisualStudio.Data.AdoDotNet;

    public class VSCommand {
        /// <summary>
        /// The one command every method works on. Methods change its Connection state, Transaction,
        /// CommandTimeout and parameter names, so these settings carry over from one call to the
        /// next.
        /// </summary>
        protected DbCommand dbCommand;

        public DbCommand DbCommandInst {
            get { return dbCommand; }
        }

        /// <summary>
        /// Wraps the given command as it is, with no null check, so a null command only fails once
        /// a method uses it.
        /// </summary>
        public VSCommand(DbCommand dbCommand) {
            this.dbCommand = dbCommand;
        }

        /// <summary>
        /// Rejects a null connection and null or empty text with an ArgumentException whose message
        /// is the class name. The command comes from the connection's DbConnection, and its
        /// Connection is then set explicitly to that same connection.
        /// </summary>
        public VSCommand(string commandText, CommandType commandType, VSConnection conn) {
            if ((conn == null) || (commandText == null) || (commandText.Length == 0)) {
                throw new ArgumentException("VSCommand");
            }

            dbCommand = conn.DbConnectionInst.CreateCommand();
            dbCommand.CommandText = commandText;
            dbCommand.CommandType = commandType;
            dbCommand.Connection = conn.DbConnectionInst;
        }


        /// <summary>
        /// The parameter is built by the wrapped command's provider and returned in a VSParameter,
        /// but it is not placed in the command's Parameters collection; the caller must add it
        /// there.
        /// </summary>
        public virtual VSParameter CreateParameter() {
            return new VSParameter(DbCommandInst.CreateParameter());
        }

        /// <summary>
        /// Returns the count from ExecuteNonQuery; under ADO.NET rules this is the number of rows
        /// affected, or -1 for statements the provider does not count. Unlike the query methods, it
        /// does not apply the user command timeout, so the command keeps whatever timeout it
        /// already had.
        /// </summary>
        public int ExecuteCommand() {
            bool connOpen = false;
            int retval = 0;

            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSCommand_ExecuteCommand);

            try {
                // Opening here only when needed, and recording that fact, is what lets the finally
                // block leave a caller-opened connection untouched.
                if (dbCommand.Connection.State != ConnectionState.Open) {
                    dbCommand.Connection.Open();
                    connOpen = true;
                }

                retval = dbCommand.ExecuteNonQuery();
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_ExecuteCommand, 1, DbCommandInst.CommandText + " " + DbCommandInst.CommandType);
            } catch (Exception e) {
                if (e != null) {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Could not  execute command:  " + DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_ExecuteCommand, 2, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                    throw new VSCommandException("Could not  execute command:" + DbCommandInst.CommandText, e);
                }
            } finally {
                if (connOpen) {
                    dbCommand.Connection.Close();
                }
            }

            return retval;
        }

        public DataTable GetDataTable() {
            return GetDataTable(CommandBehavior.Default);
        }

        /// <summary>
        /// Chosen over the DbDataReader overload when the reader's static type is IDataReader, as
        /// in GetDataSet(bool). Returns true when any column's provider type name, upper-cased, is
        /// "XML"; it checks every column and does not stop at the first match.
        /// </summary>
        private bool ToLoadDataTable(IDataReader reader) {
            bool hasXmlColumn = false;
            for (int i = 0; i < reader.FieldCount; i++) {
                if (reader.GetDataTypeName(i).ToUpper() == "XML") {
                    hasXmlColumn = true;
                }
            }

            return hasXmlColumn;
        }

        /// <summary>
        /// Chosen by overload resolution in GetDataTable(CommandBehavior), whose reader is declared
        /// as DbDataReader. Same test as the IDataReader overload: true if at least one column's
        /// type name is XML in any letter case.
        /// </summary>
        private bool ToLoadDataTable(DbDataReader reader) {
            bool hasXmlColumn = false;
            for (int i = 0; i < reader.FieldCount; i++) {
                if (reader.GetDataTypeName(i).ToUpper() == "XML") {
                    hasXmlColumn = true;
                }
            }

            return hasXmlColumn;
        }

        /// <summary>
        /// Copies only the current result set into a new table, typing each column with
        /// GetFieldType, except XML columns, which become string columns marked with the
        /// "xmldatatype" extended property so consumers can tell them apart. Despite the name, the
        /// result holds data rows, not column metadata. Two columns with the same name make
        /// Columns.Add throw.
        /// </summary>
        private DataTable GetSchemaTable(DbDataReader reader) {
            DataTable dt = new DataTable();
            for (int i = 0; i < reader.FieldCount; i++) {
                if (reader.GetDataTypeName(i).ToUpper() != "XML") {
                    dt.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                } else {
                    DataColumn xmlColumn = dt.Columns.Add(reader.GetName(i), typeof(string));
                    xmlColumn.ExtendedProperties.Add("xmldatatype", "true");
                }
            }

            while (reader.Read()) {
                // Adds a row with every column at its default, then fills it cell by cell, so a
                // failed read leaves that cell set rather than dropping the row.
                DataRow row = dt.Rows.Add(new object[0]);
                for (int i = 0; i < dt.Columns.Count; i++) {
                    try {
                        // The type name is checked again for every cell, so XML values are read
                        // through GetString and all others through GetValue.
                        if (reader.GetDataTypeName(i).ToUpper() == "XML") {
                            row[i] = reader.GetString(i);
                        } else {
                            row[i] = reader.GetValue(i);
                        }
                    } catch {
                        // Any failure reading one value stores DBNull in that cell, and the rest
                        // of the row and result set is still copied.
                        row[i] = DBNull.Value;
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// Same as the DbDataReader overload, except that this one moves the reader on to its next
        /// result set, as DataTable.Load does, and closes it after the last one.
        /// </summary>
        private DataTable GetSchemaTable(IDataReader reader) {
            DataTable dt = new DataTable();
            for (int i = 0; i < reader.FieldCount; i++) {
                if (reader.GetDataTypeName(i).ToUpper() != "XML") {
                    dt.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                } else {
                    DataColumn xmlColumn = dt.Columns.Add(reader.GetName(i), typeof(string));
                    xmlColumn.ExtendedProperties.Add("xmldatatype", "true");
                }
            }

            while (reader.Read()) {
                DataRow row = dt.Rows.Add(new object[0]);
                for (int i = 0; i < dt.Columns.Count; i++) {
                    try {
                        if (reader.GetDataTypeName(i).ToUpper() == "XML") {
                            row[i] = reader.GetString(i);
                        } else {
                            row[i] = reader.GetValue(i);
                        }
                    } catch {
                        row[i] = DBNull.Value;
                    }
                }
            }

            // This Close after the last result set is what makes IsClosed true, which is the stop
            // condition of the result-set loop in GetDataSet(bool).
            if (!reader.NextResult()) {
                reader.Close();
            }
            return dt;
        }

        /// <summary>
        /// Loads only the first result set. An XML column sends it through GetSchemaTable, whose
        /// table replaces the empty one created here; otherwise DataTable.Load fills that empty
        /// table. The reader and then, if opened here, the connection are closed in finally, so the
        /// returned table no longer depends on the database.
        /// </summary>
        public DataTable GetDataTable(CommandBehavior behavior) {
            int timeout;

            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSCommand_GetDataTable);

            bool connOpen = false;
            DbDataReader reader = null;
            DataTable dt = new DataTable();
            try {
                if (dbCommand.Connection.State != ConnectionState.Open) {
                    dbCommand.Connection.Open();
                    connOpen = true;
                }

                // When getCommandTimeout returns false, the command keeps the timeout it already
                // had.
                if (IBM.Data.Tools.db2vcxml.UserOptions.getCommandTimeout(out timeout)) {
                    dbCommand.CommandTimeout = timeout;
                }

                reader = dbCommand.ExecuteReader(behavior);

                if (reader != null) {
                    if (ToLoadDataTable(reader)) {
                        dt = GetSchemaTable(reader);
                    } else {
                        dt.Load(reader);
                    }
                } else {
                    // This is thrown inside the try, so the catch below wraps it again, and
                    // callers see "Could not GetDataTable" with this exception as the inner one.
                    throw new VSCommandException("GetDataTable returned null DbReader");
                }

                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + behavior);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetDataTable, 1, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + behavior);
            } catch (Exception e) {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetDataTable, 2, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                throw new VSCommandException("Could not GetDataTable", e);
            } finally {
                if (reader != null) {
                    reader.Close();
                }

                if (connOpen) {
                    dbCommand.Connection.Close();
                }
            }

            // The exit trace is written only on success, because every failure leaves the method
            // through the catch.
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            return dt;
        }

        public DataTable GetDataTable(VSTransactionOption transactionOption) {
            return GetDataTable(CommandBehavior.Default, transactionOption);
        }

        /// <summary>
        /// With VSTransactionOption.None the work goes to GetDataTable(behavior), which manages the
        /// connection itself. Any other option runs the reader inside a transaction and ends it
        /// with Rollback or Commit as requested. This path always uses DataTable.Load, so XML
        /// columns do not get the string handling of GetDataTable(behavior).
        /// </summary>
        public DataTable GetDataTable(CommandBehavior behavior, VSTransactionOption transactionOption) {
            int timeout;
            DbTransaction trans = null;

            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSCommand_GetDataTable);

            bool connOpen = false;
            DataTable dt = new DataTable();
            DbDataReader reader = null;
            try {
                if (VSTransactionOption.None == transactionOption) {
                    dt = GetDataTable(behavior);
                } else {
                    // The connection must be open before BeginTransaction, which is why opening
                    // comes first here.
                    if (dbCommand.Connection.State != ConnectionState.Open) {
                        dbCommand.Connection.Open();
                        connOpen = true;
                    }

                    // An existing transaction on the command is used as is, so the Commit or
                    // Rollback below ends the caller's transaction as well.
                    if (dbCommand.Transaction == null) {
                        trans = dbCommand.Connection.BeginTransaction();
                        dbCommand.Transaction = trans;
                    } else {
                        trans = dbCommand.Transaction;
                    }

                    if (IBM.Data.Tools.db2vcxml.UserOptions.getCommandTimeout(out timeout)) {
                        dbCommand.CommandTimeout = timeout;
                    }

                    reader = dbCommand.ExecuteReader(behavior);
                    // DataTable.Load runs before Commit or Rollback, so the rows are already in
                    // memory when the transaction ends.
                    dt.Load(reader);

                    if (VSTransactionOption.Rollback == transactionOption) {
                        trans.Rollback();
                    } else if (VSTransactionOption.Commit == transactionOption) {
                        trans.Commit();
                    }

                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + transactionOption);
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetDataTable, 3, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + transactionOption);
                }
            } catch (Exception e) {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetDataTable, 4, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                throw new VSCommandException("Could not GetDataTable", e);
            } finally {
                // A rollback is attempted whenever the command holds a transaction, including one
                // supplied by the caller and one that was just committed. Errors are ignored so
                // that the reader and connection are still released. The ended transaction is
                // then taken off the command, so that the next call starts a new one.
                try {
                    if (dbCommand.Transaction != null) {
                        dbCommand.Transaction.Rollback();
                    }
                } catch { }
                dbCommand.Transaction = null;
                if (reader != null) {
                    reader.Close();
                }

                if (connOpen) {
                    dbCommand.Connection.Close();
                }
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            return dt;
        }

        /// <summary>
        /// Returns one metadata table per result set, taken from the reader's GetSchemaTable. The
        /// command runs inside a new transaction that the finally block rolls back, so the
        /// command's effects are not kept. The new transaction replaces any transaction already on
        /// the command, and the command is left with none.
        /// </summary>
        public DataSet GetSchemaDataSet(CommandBehavior behavior) {
            int timeout;

            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSCommand_GetSchemaDataSet);

            bool connOpen = false;
            DataSet ds = null;
            DbDataReader reader = null;
            DbTransaction trans = null;
            try {
                DataTable schemaTable = null;
                if (dbCommand.Connection.State != ConnectionState.Open) {
                    dbCommand.Connection.Open();
                    connOpen = true;
                }

                trans = dbCommand.Connection.BeginTransaction();
                dbCommand.Transaction = trans;

                ds = new DataSet();

                if (IBM.Data.Tools.db2vcxml.UserOptions.getCommandTimeout(out timeout)) {
                    dbCommand.CommandTimeout = timeout;
                }

                reader = dbCommand.ExecuteReader(behavior);

                if (reader != null) {
                    int resultIndex = 0;
                    do {
                        // A result set that has no metadata table adds nothing, but its index is
                        // still used up, so table names can skip numbers.
                        schemaTable = reader.GetSchemaTable();

                        if (schemaTable != null) {
                            // Override the table name
                            if (resultIndex != 0) {
                                // Example: three result sets where the second has no metadata
                                // table give tables named RESULTSET and RESULTSET2, and no table
                                // named RESULTSET1.
                                schemaTable.TableName = "RESULTSET" + resultIndex;
                            } else {
                                schemaTable.TableName = "RESULTSET";
                            }

                            ds.Tables.Add(schemaTable);
                        }

                        resultIndex++;
                    } while (reader.NextResult());
                } else {
                    throw new VSCommandException("GetDataSet");
                }

                reader.Close();
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + behavior);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetSchemaDataSet, 1, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + behavior);
            } catch (Exception e) {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Could not GetDataSet:  " + DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetSchemaDataSet, 2, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                throw new VSCommandException("Could not GetDataSet", e);
            } finally {
                // trans is still null if opening the connection or starting the transaction
                // failed; the empty catch absorbs that failure as well as any error from the
                // rollback itself.
                try {
                    trans.Rollback();
                } catch { }
                dbCommand.Transaction = null;

                if (connOpen) {
                    dbCommand.Connection.Close();
                }

                if (reader != null) {
                    reader.Close();
                }
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            return ds;
        }

        /// <summary>
        /// Builds one empty table per result set, named SchemaTable0, SchemaTable1 and so on, with
        /// one column for each row of that set's metadata table and no data rows. Like
        /// GetSchemaDataSet, it works inside a transaction that is always rolled back, and it
        /// throws VSCommandException when no table was built.
        /// </summary>
        public DataSet GetSchemaDataSetDataSource(CommandBehavior behavior) {
            int timeout;

            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSCommand_GetSchemaDataSetDataSource);

            bool connOpen = false;
            DataTable table;
            DataSet ds = null;
            DbDataReader reader = null;
            DbTransaction trans = null;
            try {
                DataTable dtschema;
                if (dbCommand.Connection.State != ConnectionState.Open) {
                    dbCommand.Connection.Open();
                    connOpen = true;
                }

                trans = dbCommand.Connection.BeginTransaction();
                dbCommand.Transaction = trans;

                if (IBM.Data.Tools.db2vcxml.UserOptions.getCommandTimeout(out timeout)) {
                    dbCommand.CommandTimeout = timeout;
                }

                reader = dbCommand.ExecuteReader(behavior);

                if (reader != null) {
                    ds = new DataSet();
                    int i = 0;

                    do {
                        table = new DataTable("SchemaTable" + i);
                        dtschema = reader.GetSchemaTable();

                        // Each metadata row is read by position: its first field gives the column
                        // name and its sixth field gives a type name, which Type.GetType turns
                        // into the column type. A null metadata table fails here, and the catch
                        // wraps the failure.
                        foreach (DataRow D in dtschema.Rows) {
                            table.Columns.Add(D[0].ToString(), System.Type.GetType(D[5].ToString()));
                        }

                        ds.Tables.Add(table);
                        i++;
                    } while (reader.NextResult());
                } else {
                    throw new VSCommandException("GetDataSet");
                }

                reader.Close();

                foreach (DataRow tableRow in ds.Tables[0].Rows) {
                    foreach (DataColumn column in ds.Tables[0].Columns) {
                        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, tableRow[column].ToString());
                    }
                }

                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + behavior);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetSchemaDataSetDataSource, 1, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + behavior);
            } catch (Exception e) {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Could not GetSchemaDataSet:  " + DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetSchemaDataSetDataSource, 2, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + "  " + e.Message);
                throw new VSCommandException("Could not GetDataSet", e);
            } finally {
                try {
                    trans.Rollback();
                } catch { }
                dbCommand.Transaction = null;

                if (connOpen) {
                    dbCommand.Connection.Close();
                }

                if (reader != null) {
                    reader.Close();
                }
            }

            if (ds == null || ds.Tables == null || ds.Tables.Count == 0) {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Could not GetDataSet");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetSchemaDataSetDataSource, 3, "Could not GetDataSet");
                throw new VSCommandException("Could not GetDataSet");
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            return ds;
        }


        /// <summary>
        /// With any option other than None, the command runs in a new transaction that is committed
        /// or rolled back once every result set has been loaded. With None, the command's
        /// Transaction is set to null, which clears any transaction the caller had set. Each result
        /// set becomes one table built by DataTable.Load, with no XML handling and no table names
        /// set here.
        /// </summary>
        public DataSet GetDataSet(CommandBehavior behavior, VSTransactionOption transactionOption) {
            int timeout;
            DbTransaction trans = null;

            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSCommand_GetDataSet);

            bool connOpen = false;
            DataTable dt = null;
            DataSet ds = null;
            DbDataReader reader = null;
            try {
                if (dbCommand.Connection.State != ConnectionState.Open) {
                    dbCommand.Connection.Open();
                    connOpen = true;
                }

                if (VSTransactionOption.None != transactionOption) {
                    trans = dbCommand.Connection.BeginTransaction();
                }

                ds = new DataSet();

                if (IBM.Data.Tools.db2vcxml.UserOptions.getCommandTimeout(out timeout)) {
                    dbCommand.CommandTimeout = timeout;
                }

                dbCommand.Transaction = trans;
                reader = dbCommand.ExecuteReader(behavior);
                if (reader == null) {
                    throw new VSCommandException("GetDataSet: Returned null DBReader");
                }

                // The loop depends on DataTable.Load moving on to the next result set and closing
                // the reader after the last one; IsClosed is the only stop condition.
                do {
                    dt = new DataTable();
                    dt.Load(reader);
                    ds.Tables.Add(dt);
                } while (!reader.IsClosed);

                if (VSTransactionOption.Rollback == transactionOption) {
                    trans.Rollback();
                } else if (VSTransactionOption.Commit == transactionOption) {
                    trans.Commit();
                }

                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + transactionOption + " " + behavior);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetDataSet, 1, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + transactionOption + " " + behavior);
            } catch (Exception e) {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetDataSet, 2, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                throw new VSCommandException("Could not GetDataSet", e);
            } finally {
                if (reader != null) {
                    reader.Close();
                }

                if (connOpen) {
                    dbCommand.Connection.Close();
                }
            }

            if (ds == null || ds.Tables == null || ds.Tables.Count == 0) {
                throw new VSCommandException("Could not GetDataSet");
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            return ds;
        }

        /// <summary>
        /// Same as GetDataSet(false), so the user command timeout is applied.
        /// </summary>
        public DataSet GetDataSet() {
            return GetDataSet(false);
        }

        /// <summary>
        /// Returns a DataSet for display. For a CALL statement it adds a table of returned values
        /// first. It then adds one table for each non-null output value that is not a cursor, and
        /// one table for each result set. Finally, the result-set tables are renamed after the
        /// cursor output parameters in order. bIgnoreTimeout true leaves the command's current
        /// timeout untouched.
        /// </summary>
        public DataSet GetDataSet(bool bIgnoreTimeout) {
            int timeout;

            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSCommand_GetDataSet);

            bool connOpen = false;
            DataSet ds = null;
            DataTable dt = null;
            IDataReader reader = null;
            try {
                if (dbCommand.Connection.State != ConnectionState.Open) {
                    dbCommand.Connection.Open();
                    connOpen = true;
                }

                dt = new DataTable();
                ds = new DataSet();

                if (!bIgnoreTimeout) {
                    if (IBM.Data.Tools.db2vcxml.UserOptions.getCommandTimeout(out timeout)) {
                        dbCommand.CommandTimeout = timeout;
                    }
                }

                int i = 0;
                // Every parameter name gets a leading "@" only while ExecuteReader runs; the loop
                // after the call strips one "@" again. Example: "P1" becomes "@P1" for the call
                // and "P1" afterwards, and "@P1" becomes "@@P1" and then "@P1".
                while (i < dbCommand.Parameters.Count) {
                    dbCommand.Parameters[i].ParameterName = "@" +
 dbCommand.Parameters[i].ParameterName;
                    i = i + 1;
                }

                reader = dbCommand.ExecuteReader(CommandBehavior.Default);

                int j = 0;
                // If ExecuteReader throws, this loop is skipped and the names keep the added "@"
                // on the shared command.
                while (j < dbCommand.Parameters.Count) {
                    if (!dbCommand.Parameters[j].ParameterName.StartsWith("@")) {
                        j = j + 1;
                        continue;
                    }

                    dbCommand.Parameters[j].ParameterName = dbCommand.Parameters[j].ParameterName.Remove(0, 1);
                    j = j + 1;
                }

                // The test is case-sensitive and does not skip leading spaces. Every field of
                // every row in the first result set becomes its own row in a one-column table
                // named by the localized DATA_VIEW_RET_VAL string. Example: two rows of three
                // fields give six rows.
                if (dbCommand.CommandText.StartsWith("CALL")) {
                    DataTable returnTable = new DataTable();
                    string returnName = IBM.Data.Tools.Utilities.Common.CNLS.loadString("DATA_VIEW_RET_VAL");
                    returnTable.TableName = returnName;
                    returnTable.Columns.Add(returnName);

                    // These reads use up the first result set's rows, so for a CALL the first
                    // result table added later has that set's columns but no rows.
                    while (reader.Read()) {
                        for (int field = 0; field < reader.FieldCount; field++) {
                            object[] values = { reader.GetValue(field) };
                            returnTable.Rows.Add(values);
                        }
                    }

                    ds.Tables.Add(returnTable);
                }

                int paramCount = 0;
                // Sized to the full parameter count, which is enough because each parameter adds
                // at most one name.
                string[] columnName = new string[dbCommand.Parameters.Count];
                // Only InputOutput, Output and ReturnValue parameters are considered; input
                // parameters are skipped. The names seen here have already had the "@" removed.
                foreach (DbParameter param in dbCommand.Parameters) {
                    if (param.Direction != ParameterDirection.InputOutput
 && param.Direction != ParameterDirection.ReturnValue
 && param.Direction != ParameterDirection.Output) {
                        continue;
                    }

                    // A parameter is treated as a value only if it is a DB2 or Informix parameter
                    // whose provider type is not the cursor type. Parameters of any other provider
                    // stay false and are handled as cursors.
                    bool isValueParam = false;
                    if (param is IBM.Data.DB2.DB2Parameter) {
                        isValueParam = !((IBM.Data.DB2.DB2Parameter)param).DB2Type.ToString().ToLower().Equals(
                            VSDataType.SQL_TYPE_CURSOR.ToLower());
                    } else if (param is IBM.Data.Informix.IfxParameter) {
                        isValueParam = !((IBM.Data.Informix.IfxParameter)param).IfxType.ToString().ToLower().Equals(
                            VSDataType.SQL_TYPE_CURSOR.ToLower());
                    }

                    // A cursor parameter adds no table of its own; its name is kept, in collection
                    // order, for renaming a result-set table below.
                    if (!isValueParam) {
                        if (param is IBM.Data.DB2.DB2Parameter) {
                            columnName[paramCount] = ((IBM.Data.DB2.DB2Parameter)param).ParameterName;
                        } else if (param is IBM.Data.Informix.IfxParameter) {
                            columnName[paramCount] = ((IBM.Data.Informix.IfxParameter)param).ParameterName;
                        }

                        paramCount = paramCount + 1;
                        continue;
                    }

                    // A value parameter that came back null or DBNull adds no table.
                    if (param.Value == DBNull.Value || param.Value == null) {
                        continue;
                    }

                    DataTable outTable = new DataTable();

                    string tableName = param.ParameterName;
                    if (tableName.Trim().Length == 0) {
                        tableName = IBM.Data.Tools.Utilities.Common.CNLS.loadString("DATA_VIEW_RET_VAL");
                    }

                    outTable.TableName = tableName;
                    // The single column has the parameter's name, or the localized return-value
                    // name when that name is blank. The value is stored both in the one row and in
                    // the column's "OutParam" extended property.
                    DataColumn newDataColumn = outTable.Columns.Add(tableName);
                    newDataColumn.ExtendedProperties.Add("OutParam", param.Value);
                    object[] paramValues =
                    { param.Value };

                    outTable.Rows.Add(paramValues);
                    ds.Tables.Add(outTable);
                }

                // The number of tables added so far, which is the index of the first result-set
                // table added below.
                int tableindex = ds.Tables.Count;
                int resultIndex = 0;

                if (reader == null) {
                    throw new VSCommandException("GetDataSet: Returned null DBReader");
                }

                do {
                    dt = new DataTable();
                    // On the XML path, the table returned by GetSchemaTable replaces dt, so that
                    // table does not carry this name.
                    dt.TableName = IBM.Data.Tools.Utilities.Common.CNLS.loadString("DATA_VIEW_RESULT") + resultIndex;

                    if (ToLoadDataTable(reader)) {
                        dt = GetSchemaTable(reader);
                    } else {
                        dt.Load(reader);
                    }

                    ds.Tables.Add(dt);
                    resultIndex = resultIndex + 1;
                } while (!reader.IsClosed);

                int cursorIndex = 0;
                // The k-th cursor parameter renames the k-th result-set table. Example: a CALL,
                // one non-null output value and cursors C1 and C2 with three result sets give
                // tableindex 2, so tables 2 and 3 become C1 and C2, and table 4 keeps the
                // localized result name with 2. An index past the last table throws rather than
                // returning null, and the catch wraps that error.
                while (cursorIndex < paramCount) {
                    if (ds.Tables[tableindex] != null) {
                        ds.Tables[tableindex].TableName = columnName[cursorIndex];
                    }

                    cursorIndex = cursorIndex + 1;
                    tableindex = tableindex + 1;
                }

                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetDataSet, 3, DbCommandInst.CommandText + " " + DbCommandInst.CommandType);

                VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
                // Returning inside the try still runs the finally block, which closes the reader
                // and, if opened here, the connection.
                return ds;
            } catch (Exception e) {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetDataSet, 4, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                throw new VSCommandException("Could not GetDataSet", e);
            } finally {
                if (reader != null) {
                    reader.Close();
                }

                if (connOpen) {
                    dbCommand.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Opens the connection first, so the nested GetDataTable finds it open and leaves it open.
        /// The connection is closed here only if this method opened it. Returns a DataSet holding
        /// one table named VERSION.
        /// </summary>
        public DataSet GetDataSetBasic(bool bIgnoreTimeout) {
            int timeout;

            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSCommand_GetDataSetBasic);

            bool connOpen = false;
            try {
                if (dbCommand.Connection.State != ConnectionState.Open) {
                    dbCommand.Connection.Open();
                    connOpen = true;
                }

                if (!bIgnoreTimeout) {
                    if (IBM.Data.Tools.db2vcxml.UserOptions.getCommandTimeout(out timeout)) {
                        dbCommand.CommandTimeout = timeout;
                    }
                }

                DataTable dt = GetDataTable();
                dt.TableName = "VERSION";

                // An empty result raises VSGetObjectDetailsException, which the catch below wraps
                // in VSCommandException like any other failure.
                if (dt == null || dt.Rows.Count == 0) {
                    throw new VSGetObjectDetailsException("GetDbObject returned no info: schemaName:");
                }

                DataSet ds = new DataSet();
                ds.Tables.Add(dt);

                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetDataSetBasic, 1, DbCommandInst.CommandText + " " + DbCommandInst.CommandType);
                VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
                return ds;
            } catch (Exception e) {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetDataSetBasic, 2, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                throw new VSCommandException("Could not GetDataSet", e);
            } finally {
                if (connOpen) {
                    dbCommand.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Neither reader method opens the connection or applies the user timeout. The caller must
        /// open the connection first and owns the returned reader, including closing it.
        /// </summary>
        public VSDataReader ExecuteReader() {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            DbDataReader cmd = DbCommandInst.ExecuteReader();
            VSDataReader dr = new VSDataReader(cmd);
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            return dr;
        }

        public VSDataReader ExecuteReader(CommandBehavior behavior) {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSCommand_ExecuteReader);
            DbDataReader cmd = DbCommandInst.ExecuteReader(behavior);
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType + behavior);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_ExecuteReader, 1, DbCommandInst.CommandText + " " + DbCommandInst.CommandType);
            VSDataReader dr = new VSDataReader(cmd);
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            return dr;
        }

        /// <summary>
        /// All rows are loaded through GetDataTable before a reader is returned, so the reader
        /// walks in-memory data. The exception thrown on failure carries the original error only as
        /// text in its message, not as an inner exception.
        /// </summary>
        public Microsoft.VisualStudio.Data.DataReader GetDataReader() {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSCommand_GetDataReader);
            DataReader reader = null;
            try {
                reader = new AdoDotNetDataTableReader(GetDataTable());
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetDataReader, 1, DbCommandInst.CommandText + " " + DbCommandInst.CommandType);
            } catch (Exception e) {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetDataReader failed:  " + DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetDataReader, 2, e.StackTrace);
                throw new VSCommandException("GetDataReader failed:" + e);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            return reader;
        }

        /// <summary>
        /// Wraps a table the caller already has. A null table raises ArgumentException outside the
        /// try, so it is not traced or wrapped.
        /// </summary>
        public Microsoft.VisualStudio.Data.DataReader GetDataReader(DataTable dt) {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSCommand_GetDataReader);
            AdoDotNetDataTableReader reader;
            if (dt != null) {
                try {
                    reader = new AdoDotNetDataTableReader(dt);
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + " " + DbCommandInst.CommandType);
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetDataReader, 3, DbCommandInst.CommandText + " " + DbCommandInst.CommandType);
                } catch (Exception e) {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetDataReader failed:  " + DbCommandInst.CommandText + " " + DbCommandInst.CommandType + " " + e.Message);
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_GetDataReader, 4, e.StackTrace);
                    throw new VSCommandException("GetDataReader failed:" + e);
                }

                VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
                return reader;
            }

            throw new ArgumentException("GetDataReader");
        }



        /// <summary>
        /// The base class cannot derive parameters; a subclass must override this before it is
        /// called.
        /// </summary>
        public virtual List<DbParameter> DeriveParameters() {
            throw new NotSupportedException();
        }

        public virtual DataSet DeriveResultSets() {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + DbCommandInst.CommandType);
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo, "Calling and returning results of DeriveResultSets");
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_DeriveResultSets, 1, DbCommandInst.CommandText + DbCommandInst.CommandType);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_DeriveResultSets, 2, "Calling and returning results of DeriveResultSets");

            // The Default behavior is used, so the command runs in full inside GetSchemaDataSet's
            // rolled-back transaction.
            return GetSchemaDataSet(CommandBehavior.Default);
        }

        public virtual DataSet DeriveVersions() {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + DbCommandInst.CommandType);
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo, "Calling and returning results of DeriveVersions");
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_DeriveVersions, 1, DbCommandInst.CommandText + DbCommandInst.CommandType);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_DeriveVersions, 2, "Calling and returning results of DeriveVersions");

            DataSet ds = null;
            try {
                // Besides an empty result, any other failure in GetDataSetBasic also ends here, so
                // a null return does not tell the two cases apart.
                ds = GetDataSetBasic(false);
            } catch { }//returns null if there is no results

            return ds;
        }

        public virtual DataSet DeriveResultSetsDataSource() {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, DbCommandInst.CommandText + DbCommandInst.CommandType);
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo, "Calling and returning results of DeriveResultSetsDataSource");
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_DeriveResultSetsDataSource, 1, DbCommandInst.CommandText + DbCommandInst.CommandType);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSCommand_DeriveResultSetsDataSource, 2, "Calling and returning results of DeriveResultSetsDataSource");
            // Returns the empty, typed tables built by GetSchemaDataSetDataSource.
            return GetSchemaDataSetDataSource(CommandBehavior.Default);
        }

        /// <summary>
        /// The base class does not apply a result-set shape and reports this by returning false.
        /// </summary>
        public virtual bool SetResultSetShape(DataSet ds) {
            return false;
        }

        /// <summary>
        /// Returns a report for display. The title and command text are written before Prepare, so
        /// they appear in both outcomes. The success message follows only if Prepare does not
        /// throw; otherwise the failure message and the exception text follow. Both catch branches
        /// write the same text, except for one extra blank line after a non-VSCommandException
        /// message. The report always ends with a separator line.
        /// </summary>
        public string ValidateSQL() {
            System.Text.StringBuilder text = new System.Text.StringBuilder();

            try {
                text.Append("\r\n");
                text.Append(IBM.Data.Tools.Utilities.Common.CNLS.loadString("SQL_VALIDATION_SUCCESS_TITLE") + ":\r\n" + DbCommandInst.CommandText + "\r\n");
                DbCommandInst.Prepare();
                text.Append("\r\n");
                text.Append(IBM.Data.Tools.Utilities.Common.CNLS.loadString("SQL_VALIDATION_SUCCESS"));
                text.Append("\r\n");
            } catch (VSCommandException e) {
                text.Append(IBM.Data.Tools.Utilities.Common.CNLS.loadString("SQL_VAILDATION_FAILED"));
                text.Append("\r\n");
                text.Append(e.Message);
                text.Append("\r\n");
            } catch (Exception e) {
                text.Append(IBM.Data.Tools.Utilities.Common.CNLS.loadString("SQL_VAILDATION_FAILED"));
                text.Append("\r\n");
                text.Append(e.Message);
                text.Append("\r\n\r\n");
            }

            text.Append("______________________________________________________________________________\r\n");
            return text.ToString();
        }
    }
}
