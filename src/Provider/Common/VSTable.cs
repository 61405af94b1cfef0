/*
 * Builds and runs table-level SQL and gathers table metadata for one database connection. To
 * produce a CREATE TABLE script, constructCreateSQL asks the connection's primary key, unique key,
 * foreign key, check constraint, index, trigger and privilege providers for script fragments. Each
 * helper adds its messages to the shared validationErrors field, and one exception is thrown at
 * the end if any were collected. For reading, GetXmlDbObjectDetails takes the table and its
 * columns from the cache or a query, and GetXmlDbObjectDetailsDeep adds key, index, trigger,
 * constraint and privilege sections to form one NewDataSet document, which
 * GetObjectModelDbObjectDetails turns into a Table. DROP scripts, COMMENT ON statements and
 * updates to the data view tree after DDL runs are also handled here.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;

using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.ModelExtension.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Task.Common;
using EnvDTE80;
using IBM.Data.Tools.Provider.Common;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data; // For DataViewHierarchyAccessor
using Microsoft.VisualStudio.Shell.Interop;
using System.Text;

namespace IBM.Data.Tools.Provider.Common
{


    /// <summary>
    /// Provider object for tables.
    /// </summary>
    public class VSTable : VSProviderObject<IBM.Data.Tools.IBMObjects.ITable>
    {
        /// <summary>
        /// Each name is compared through ToString against a child object's ActionFlag string. Keys
        /// marked DROP are left out of a CREATE script. Columns and constraints marked NONE or
        /// CREATE decide whether GetComments(old, new) writes a new comment for them.
        /// </summary>
        enum ACTION_FLAG
        {
            ALTER,
            CREATE,
            DROP,
            REORDER,
            NONE
        }


        /// <summary>
        /// Set once by the static constructor to the localized default-tablespace text wrapped in
        /// angle brackets. constructCreateSQL treats a TableSpace equal to this text
        /// (case-sensitive) as no choice at all and writes no IN clause for it.
        /// </summary>
        public static string DEFAULT_TABLESPACE;
        /// <summary>
        /// This is the same VSConnection the base constructor receives. Both GetComments overloads
        /// use it to reach the constraint provider that writes per-constraint COMMENT statements.
        /// </summary>
        private VSConnection tableConnection;
        /// <summary>
        /// Collects user-facing messages, each ending in CRLF. constructCreateSQL clears it and
        /// then the Generate helpers add to it. If it is non-empty when constructCreateSQL ends,
        /// the method throws VSCreateDDLException with this text and the partial SQL, so the
        /// helpers only count when they run inside that call.
        /// </summary>
        public string validationErrors = "";


        /// <summary>
        /// Runs once, before the type is first used, so DEFAULT_TABLESPACE is filled before any
        /// constructor or script builder compares against it.
        /// </summary>
        static VSTable()
        {
            DEFAULT_TABLESPACE = "<" + CNLS.loadString("DEFAULT_TABLE_SPACE") + ">";
        }


        /// <summary>
        /// Sets the metadata the base provider relies on: the object type, the cache element name
        /// taken from ObjectType.Table, the catalog columns TABSCHEMA and TABNAME that hold schema
        /// and name, and the localized folder name.
        /// </summary>
        public VSTable(VSConnection vsConnection)
            : base(vsConnection)
        {
            // Need to set these here for DataViewControl
            objectTypeName = "IBM.Data.Tools.IBMObjects.Table";
            VSCacheElementStr = IBM.Data.Tools.db2vcxml.ObjectType.Table.ToString();
            ObjectTypeVal = IBM.Data.Tools.db2vcxml.ObjectType.Table;

            SetModelFeatureType(ModelFeature.Tables);
            SchemaColumnName = "TABSCHEMA";
            NameColumnName = "TABNAME";
            FolderName = CNLS.loadString("TABLES");
            // This runs last, after the object type, cache element and column names above are set,
            // so filter setup sees this type's values.
            Filter.InitFilterOptions();
            tableConnection = vsConnection;
        }

        ////**************************************************//
        // Check for Identity value
        ////**************************************************//
        public virtual bool GetIdentityValue(string str)
        {
            // Identity detection is not done at this level. The method returns false for every
            // input unless a subclass overrides it.
            return false;
        }

        ///******************************************//
        //  executeTable
        ///******************************************//
        public virtual DataTable ExecuteTable(string schemaName, string uniqueName)
        {
            // Both names must be non-empty, or ArgumentException is thrown before the try, so it
            // is not wrapped. The task's first result is cast to a DataSet and its first table is
            // returned. If the factory gives no task, the result is null. Any failure inside the
            // try, including a failed cast or a missing table, is rethrown as VSProviderException.
            DataTable dt = null;
            if (schemaName == null || schemaName.Length == 0)
                throw new ArgumentException("ExecuteTable");
            if (uniqueName == null || uniqueName.Length == 0)
                throw new ArgumentException("ExecuteTable");
            try
            {
                TaskServerDataAccess taskServerDataAccess = new TaskServerDataAccess();
                TaskExecuteTable exeSProc = taskServerDataAccess.createTaskExecuteTable(schemaName, uniqueName, VSServiceProvider.TaskManagerInst, VsConnectionInst);
                if (exeSProc != null)
                {
                    string errMsg = null;
                    DataSet dataSet = (DataSet)(exeSProc.RunSync(out errMsg)[0]);
                    dt = (DataTable)dataSet.Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw new VSProviderException("Error executing table", ex);
            }
            return dt;
        }

        ///******************************************//
        //  executeCreateObject
        ///******************************************//
        public override int ExecuteCreateObject(ITable dbObject, string sql)
        {
            // Returns 0 when the script reports errors or runs without error and the tree call
            // returns 0. On success it returns the node id from AddNodeToTree, or -1 if that tree
            // update throws. A failure in ExecuteScript itself becomes VSExecuteDDLException.
            int returnValue = 0;

            if (dbObject == null || sql == null || sql.Length == 0)
                throw new ArgumentException("ExecuteCreateObject");

            try
            {
                string errors = ExecuteScript(sql);
                if (errors == null || errors.Length == 0)
                {
                    try
                    {
                        // An empty schema is replaced by the connection's user name, and this
                        // change is made on the caller's object before the tree lookup uses it.
                        if (dbObject.SchemaName == null || dbObject.SchemaName.Length == 0)
                            dbObject.SchemaName = VsConnectionInst.DataConn.UserName;

                        returnValue = AddNodeToTree(dbObject.SchemaName, dbObject.Name);
                    }
                    catch
                    {
                        returnValue = -1;
                    }
                }
                return returnValue;

            }
            catch (Exception e)
            {
                throw new VSExecuteDDLException("Could not ExecuteCreateObject", e);
            }
        }// method

        ///******************************************//
        //  executeAlterObject
        ///******************************************//
        public override int ExecuteAlterObject(ITable oldDbObject, ITable newDbObject, string sql)
        {
            // Only the two table objects are checked before the call; sql is passed to
            // ExecuteScript as given. The return values follow ExecuteCreateObject: 0 for script
            // errors, the node id on success, -1 when the tree update throws.
            int returnValue = 0;

            if (oldDbObject == null || newDbObject == null)
                throw new ArgumentException("ExecuteAlterObject");

            try
            {
                string errors = ExecuteScript(sql);
                if (errors == null || errors.Length == 0)
                {
                    try
                    {
                        if (newDbObject.SchemaName == null || newDbObject.SchemaName.Length == 0)
                            newDbObject.SchemaName = VsConnectionInst.DataConn.UserName;

                        // Unlike the create path, this uses the overload that finds the existing
                        // node by the table's own schema and name.
                        returnValue = AddNodeToTreeAlter(newDbObject.SchemaName, newDbObject.Name);
                    }
                    catch
                    {
                        returnValue = -1;
                    }
                }
                return returnValue;
            }
            catch (Exception e)
            {
                throw new VSExecuteDDLException("Could not ExecuteAlterObject", e);
            }
        }// method

        // Add Node functions work for Designer, not for connection refresh
        public override int AddNodeToTree()
        {
            // Needs the last data view hierarchy recorded by MExtensionFactory. Without one it
            // returns 0. Otherwise it creates a new object node at the generic table path, runs
            // PreRefresh and returns the new node id.
            int nodeId;

            if (MExtensionFactory.lastHierarchy != null)
            {
                nodeId = MExtensionFactory.lastHierarchy.CreateObjectNode();
                MExtensionFactory.lastHierarchy.SetNodePath(nodeId, "/Connection/Tables/Table");
                PreRefresh();
                return nodeId;
            }
            else
                return 0;
        }
        public override int AddNodeToTree(string schemaname, string uniquename)
        {
            int itemId;

            if (MExtensionFactory.lastHierarchy != null)
            {
                // The lookup uses the generic table node path, so the schemaname and uniquename
                // arguments do not choose the node here. AddNodeToTreeAlter(schema, name) builds a
                // path for one named table instead.
                itemId = MExtensionFactory.lastHierarchy.GetItemIdFromNodePath("/Connection/Tables/Table");
                // Sends the OLE command given by this fixed GUID and command id to the node found
                // above. The node id is returned whether or not the command has any effect.
                MExtensionFactory.lastHierarchy.ExecuteCommand(itemId, new OleCommand(new Guid("5EFC7975-14BC-11cf-9B2B-00AA00573819"), 189));
                return itemId;
            }
            else
                return 0;
        }
        public override int AddNodeToTreeAlter()
        {
            int nodeId;

            if (MExtensionFactory.lastHierarchy != null)
            {
                // Does the same as AddNodeToTree() but without calling PreRefresh.
                nodeId = MExtensionFactory.lastHierarchy.CreateObjectNode();
                MExtensionFactory.lastHierarchy.SetNodePath(nodeId, "/Connection/Tables/Table");
                return nodeId;
            }
            else
                return 0;
        }
        public override int AddNodeToTreeAlter(string schemaname, string uniquename)
        {
            if (MExtensionFactory.lastHierarchy != null)
            {
                DataViewHierarchyAccessor hierarchy = MExtensionFactory.lastHierarchy;
                // Builds a node path with a predicate on schema and name. For example, schema S1
                // and name T1 give "/Connection/Tables/Table__SE[@Schema = 'S1' and @Name= 'T1']".
                // The values are placed between single quotes exactly as given.
                int itemId = hierarchy.GetItemIdFromNodePath("/Connection/Tables/Table__SE" + "[@Schema = '" + schemaname + "' and @Name= '" + uniquename + "']");
                MExtensionFactory.lastHierarchy.ExecuteCommand(itemId, new OleCommand(new Guid("5EFC7975-14BC-11cf-9B2B-00AA00573819"), 189));
                return itemId;
            }
            else
                return 0;
        }

        ///****************************************************//
        // Method GetOptions for client FilterView
        ///****************************************************//
        public override string GetOptions(string schemaName, string uniqueName)
        {

            // The option provider comes from the connection, so its name and schema column
            // settings are overwritten with this type's values on every call before the read.
            // SetOptions does the same before writing.
            VSOption offp = VsConnectionInst.OptionObjectProvider;
            offp.NameColumnName = NameColumnName;
            offp.SchemaColumnName = SchemaColumnName;

            return getEmbeddedObjectsVSCacheStr(offp, schemaName, uniqueName);

        }// method

        ///****************************************************//
        //  updateTable
        ///****************************************************//
        public virtual void UpdateTable(string schemaName, string uniqueName, DataSet dsToUpdate)
        {
            // Schema, name and the DataSet are required; missing values throw ArgumentException
            // outside the try. The update task runs synchronously and its result is discarded. Any
            // failure inside the try is rethrown as VSProviderException.
            if (schemaName == null || schemaName.Length == 0)
                throw new ArgumentException("UpdateTable");
            if (uniqueName == null || uniqueName.Length == 0)
                throw new ArgumentException("UpdateTable");
            if (dsToUpdate == null)
                throw new ArgumentException("UpdateTable");
            try
            {
                TaskServerDataAccess taskServerDataAccess = new TaskServerDataAccess();
                TaskUpdateTable updTable = taskServerDataAccess.createTaskUpdateTable(schemaName, uniqueName, dsToUpdate, VSServiceProvider.TaskManagerInst, VsConnectionInst);
                if (updTable != null)
                {
                    string errMsg = null;
                    updTable.RunSync(out errMsg);
                }
            }
            catch (Exception e)
            {
                throw new VSProviderException("Error updating table", e);
            }
        }// method

        ///******************************************//
        //  getPriv
        ///******************************************//
        public virtual string GetPriv(string schemaName, string uniqueName)
        {
            // Configures the connection's table-privilege provider for the PRIVILEGETABLE cache
            // element and the TABSCHEMA/TABNAME columns before reading. These settings stay on the
            // provider after the call. GetXmlDbObjectDetailsDeep skips the privilege section when
            // this returns null.
            VSPrivilege offp = VsConnectionInst.PrivilegeTableObjectProvider;
            offp.VSCacheElementColumnStr = IBM.Data.Tools.db2vcxml.ObjectType.PRIVILEGETABLE.ToString();
            offp.ObjectTypeVal = IBM.Data.Tools.db2vcxml.ObjectType.PrivilegeTable;
            offp.SchemaColumnName = "TABSCHEMA";
            offp.NameColumnName = "TABNAME";
            
            return getEmbeddedObjectsStr(offp, schemaName, uniqueName);
        }// method


        // prepare task for local caching
        protected override TaskGetObjects getGetObjectsTask()
        {
            // A new VSFilter bound to this provider replaces the current one when there is no
            // filter or its connection or connection filter info is missing. Otherwise the
            // existing filter's options are set up again before the table-list task is created.
            if (Filter == null ||
                Filter.DbObjectBase.VsConnectionInst == null ||
                Filter.DbObjectBase.VsConnectionInst.ConnFilterInfo == null)
            {
                Filter = new VSFilter((VSDbProviderObjectBase)this);
            }
            else
                Filter.InitFilterOptions();
            return taskServerDataAccess.createTaskGetTables(VSServiceProvider.TaskManagerInst, VsConnectionInst);
        }

        // prepare task to get object details
        protected override TaskGetObjectDetails getGetObjectDetailsTask(string schemaName, string uniqueName)
        {
            return taskServerDataAccess.createTaskGetTableDetails(schemaName, uniqueName, VSServiceProvider.TaskManagerInst, VsConnectionInst);
        }
        protected override TaskGetRoutineSource getRoutineSourceTask(string schemaName, string uniqueName)
        {
            return taskServerDataAccess.createTaskGetFuncSource(schemaName, uniqueName, VSServiceProvider.TaskManagerInst, VsConnectionInst);
        }

        ///////////////////////////////////////////////////////////////////


        ///******************************************//
        //  Drop command for a table
        ///******************************************//
        public override VSCommand GetDbObjectDrop(string schemaName, string uniqueName)
        {

            // An empty schema or name is traced to both trace channels and rejected with
            // ArgumentException.
            if (schemaName == null || schemaName.Length == 0)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetDbObjectDrop");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetDbObjectDrop, 1, "ArgumentException: GetDbObjectDrop");
                throw new ArgumentException("GetDbObjectDrop");
            }
            else if (uniqueName == null || uniqueName.Length == 0)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetDbObjectDrop");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetDbObjectDrop, 1, "ArgumentException: GetDbObjectDrop");
                throw new ArgumentException("GetDbObjectDrop");
            }
            else
            {
                // Each part is formatted separately and the parts are joined with a dot. For
                // example, schema S and name T give "drop table " plus the formatted S, a dot and
                // the formatted T. The text is shown in the output window, and only a command
                // object is returned; nothing is executed here.
                string ddl = "drop table ";
                string schem = SQLIdentifierFormatter.FormatModelIdentifier(schemaName);
                string tsname = SQLIdentifierFormatter.FormatModelIdentifier(uniqueName);
                string[] args = { ddl + schem + "." + tsname };
                VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString("TaskExecutingSQL", args));
                return GetSQLCommand(ddl + schem + "." + tsname);
            }
        }// method

        // The design object of the table, built from its deep details, so that its scripts carry its keys, checks,
        // indexes, triggers and privileges as well as its columns.
        public override ITable GetObjectModelDbObjectDetails(string schemaName, string uniqueName)
        {
            System.Xml.XPath.XPathNavigator details;
            try
            {
                // Any failure while getting or parsing the XML is rethrown as
                // VSGetObjectDetailsException with the original message kept.
                details = new System.Xml.XPath.XPathDocument(new System.IO.StringReader(GetXmlDbObjectDetailsDeep(schemaName, uniqueName))).CreateNavigator();
            }
            catch (Exception e)
            {
                throw new VSGetObjectDetailsException(e.Message, e);
            }
            // This selection works because GetXmlDbObjectDetailsDeep wraps its result in a
            // NewDataSet root when it does not already start with one.
            return new Table(details.SelectSingleNode("NewDataSet/" + VSCacheElementStr), VsConnectionInst.DataConn);
        }

        public override string GetCreateDDL(ITable dbObject)
        {
            // Passes straight to constructCreateSQL, so a VSCreateDDLException for invalid designs
            // reaches the caller unchanged.
            string sql = "";
            sql = constructCreateSQL(dbObject);

            return sql;
        }

        //Parse ITable class and construct the CREATE DDL statement for the root object
        public string constructCreateSQL(ITable dbObject)
        {
            // Builds the script in a fixed order: the header, the column definitions, then the
            // keys and checks inside the parentheses, the closing parenthesis, an optional IN
            // tablespace clause, indexes, triggers and privileges. validationErrors is cleared
            // first so that messages from an earlier call do not carry over.
            string sql = "";
            validationErrors = "";

            try
            {
                // A null table or a null column list returns an empty string without throwing,
                // because nothing has been added to validationErrors yet.
                if (dbObject == null)
                    return sql;

                ITable table = dbObject;

                if (table.ListOfColumns == null)
                    return sql;

                // The parent is cast with as, so a table whose parent is not a DataConn gets null
                // here. The key and check section below is skipped in that case.
                IBM.Data.Tools.IBMObjects.DataConn dataConnect = table.Parent as IBM.Data.Tools.IBMObjects.DataConn;

                // A missing name only adds a message and building continues, so every problem in
                // the design is reported in one exception.
                if (!IBM.Data.Tools.db2vcxml.StringUtil.HasValue(table.Name))
                    validationErrors += CNLS.loadString("USER_ERROR_TABLE_NAME") + "\r\n";

                // Starts the statement with the schema-qualified name in the form CombineTheNames
                // produces from the two formatted identifiers, followed by " (".
                sql = "CREATE TABLE " +
                    IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.CombineTheNames(IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatUserIdentifier(table.SchemaName),
                    IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatUserIdentifier(table.Name), null) + " (";
                System.Collections.IEnumerator myEnumerator = table.ListOfColumns.Keys.GetEnumerator();

                String colsstr = "";
                string colDef = "";
                string columnError = "";
                // Each column supplies its definition and an error text. Non-empty definitions are
                // added as "\r\n\t<def>, ". For columns A and B the result is "\r\n\tA ...,
                // \r\n\tB ..., ". columnError is cleared after each column so that one column's
                // message is not reported again for the next.
                while (myEnumerator.MoveNext())
                {
                    ITableColumn col = (ITableColumn)(table.ListOfColumns[myEnumerator.Current]);
                    if (col != null)
                    {
                        colDef = "";
                        colDef = col.GetString(dataConnect.VsConnInst, out columnError);
                        if (colDef != null && colDef.Length != 0)
                            colsstr = colsstr + "\r\n\t" + colDef + ", ";
                    }

                    if (columnError != null && columnError.Length != 0)
                        validationErrors += columnError + "\r\n";
                    columnError = "";
                }

                // Removes the trailing ", " from the last column. If the list has entries but none
                // produced text, or the list is empty, no trimming is done and the no-columns
                // message is added instead.
                if (table.ListOfColumns.Count > 0 && IBM.Data.Tools.db2vcxml.StringUtil.HasValue(colsstr))
                {
                    colsstr = colsstr.Substring(0, colsstr.Length - 2);
                }
                else
                {
                    validationErrors += CNLS.loadString("USER_ERROR_NO_COLUMNS") + "\r\n";
                }
                sql += colsstr;

                // keys and check constraints are part of the CREATE TABLE statement
                if (dataConnect != null && dataConnect.VsConnInst != null)
                {
                    string primarykeyStr = GeneratePrimaryKeyDDL(dataConnect, table);
                    if (IBM.Data.Tools.db2vcxml.StringUtil.HasValue(primarykeyStr))
                        sql += primarykeyStr;

                    string uniqueKeyStr = GenerateUniqueKeysDDL(dataConnect, table);
                    if (IBM.Data.Tools.db2vcxml.StringUtil.HasValue(uniqueKeyStr))
                        sql += uniqueKeyStr;

                    string foreignKeyStr = GenerateForeignKeysDDL(dataConnect, table);
                    if (IBM.Data.Tools.db2vcxml.StringUtil.HasValue(foreignKeyStr))
                        sql += foreignKeyStr;

                    string checkDef = GenerateCheckConstraintsDDL(dataConnect, table);
                    if (IBM.Data.Tools.db2vcxml.StringUtil.HasValue(checkDef))
                        sql += checkDef;
                }

                // Closes the column list, so everything after this is appended after the CREATE
                // TABLE body.
                sql += ")";

                if (dataConnect.VsConnInst.IsFeatureSupported(ProviderFeature.Schema))
                {
                    // The IN clause is written only when the Schema feature is supported, a
                    // tablespace is set and differs from the default placeholder, and the trimmed
                    // platform name is not the one platform string the code excludes.
                    if (table.TableSpace != null && table.TableSpace.Length != 0 &&
                        0 != String.Compare(table.TableSpace, DEFAULT_TABLESPACE, false) &&
                        !dataConnect.DbPlatformName.Trim().Equals("OS390"))
                    {
                        sql = sql + "\r\n\tIN " + IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatUserIdentifier(table.TableSpace);
                    }
                }

                // dependent index should be generated after the table is created
                if (dataConnect.VsConnInst.IsFeatureSupported(ProviderFeature.Index))
                {
                    string index;
                    // Indexes are generated after the closing parenthesis because they become
                    // separate statements after the table.
                    index = GenerateIndexesDDL(dataConnect, table);

                    if (IBM.Data.Tools.db2vcxml.StringUtil.HasValue(index))
                    {
                        // When the index text starts at position 0 with "CREATE  INDEX" (two
                        // spaces), a blank line, the statement separator and a newline are put in
                        // front so the index is a statement of its own. Any other text is appended
                        // exactly as returned.
                        if (index.IndexOf("CREATE  INDEX") == 0)
                            index = "\r\n\r\n" + IBM.Data.Tools.IBMObjects.Core.StatementSeparator + "\r\n" + index;
                        sql += index;
                    }
                }

                if (dataConnect.VsConnInst.IsFeatureSupported(ProviderFeature.Trigger))
                {
                    string triggers;
                    // Trigger and privilege scripts are appended exactly as their providers return
                    // them; no separator is added here.
                    triggers = GenerateTriggersDDL(dataConnect, table);

                    if (IBM.Data.Tools.db2vcxml.StringUtil.HasValue(triggers))
                        sql += triggers;
                }

                if (dataConnect.VsConnInst.IsFeatureSupported(ProviderFeature.Authorization))
                {
                    //initialize privileges on tables
                    string privileges = GeneratePrivilegesDDL(dataConnect, table);

                    if (IBM.Data.Tools.db2vcxml.StringUtil.HasValue(privileges))
                        sql += privileges;
                }
            }
            catch (Exception ee)
            {
                // An unexpected exception is only traced. The SQL built so far is kept and still
                // goes through the validation check below.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TableDesigner).TraceError, ee.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_constructCreateSQL, 1, ee.Message);
            }

            // If any message was collected, the partial script travels in the exception's DDL, so
            // a caller can show the messages together with the best script available.
            if (validationErrors != null && validationErrors.Length != 0)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TableDesigner).TraceError, validationErrors);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_constructCreateSQL, 2, validationErrors);
                throw new VSCreateDDLException(validationErrors, sql);
            }

            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_constructCreateSQL, 3, sql);
            return sql;
        }

        // Function Name: GeneratePrimaryKeyDDL
        // Description  : This function is to retrieve the primary key from ITable.PrimaryKeyProp and generate it.
        // Argument     : IBM.Data.Tools.IBMObjects.DataConn : This class contains DataConnection information
        // Argument     : IBM.Data.Tools.IBMObjects.ITable : This class represent Table object.
        // Return Value : System.String : this function returns the generated script of the primary key.
        private string GeneratePrimaryKeyDDL(IBM.Data.Tools.IBMObjects.DataConn dataConnect, IBM.Data.Tools.IBMObjects.ITable table)
        {

            // Returns either an empty string or ", " followed by the primary key clause, so the
            // result can be placed directly after the column list. The key's Parent is set to the
            // table before the provider is asked, so the provider can reach the table.
            string checkString = "";
            string retValue = "";

            try
            {
                if (dataConnect.VsConnInst.IsFeatureSupported(ProviderFeature.PrimaryKey) &&
                    table.PrimaryKeyProp != null &&
                    table.PrimaryKeyProp.ListOfColumns != null)
                {
                    IBM.Data.Tools.IBMObjects.IPrimaryKey primaryKeyObject = table.PrimaryKeyProp;
                    VSPrimaryKey primaryKeyProvider = dataConnect.VsConnInst.PrimaryKeysObjectProvider;

                    if (primaryKeyProvider != null && primaryKeyObject != null)
                    {
                        primaryKeyObject.Parent = (IBM.Data.Tools.IBMObjects.Core)table;

                        checkString = primaryKeyProvider.GetCreateDDL(primaryKeyObject);

                        if (checkString != null && checkString.Trim().Length != 0)
                            retValue = retValue + ", " + checkString;
                    }
                }
            }
            catch (VSCreateDDLException e)
            {
                // A rejected key still adds its partial DDL to the script. The heading and message
                // are added to validationErrors so constructCreateSQL throws at the end.
                if (e.Message != null && e.Message.Length != 0)
                {
                    validationErrors += CNLS.loadString("USER_ERROR_PRIMARY_KEY_DEF") + "\r\n";
                    validationErrors += e.Message + "\r\n";
                    retValue = retValue + ", " + e.DDL;
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForPrimaryKey, 1, e.Message);
                }
            }
            catch (Exception e)
            {
                // Other failures are only traced. The result is then whatever retValue held, which
                // is usually empty.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TriggersView).TraceError, e.StackTrace);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForPrimaryKey, 2, e.StackTrace);
            }

            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForPrimaryKey, 3, retValue);
            return retValue;
        }

        // Function Name: GenerateUniqueKeysDDL
        // Description  : This function is to retrieve UniqueKeys from ITable.UniqueKeyListProp and generate it.
        // Argument     : IBM.Data.Tools.IBMObjects.DataConn : This class contains DataConnection information
        // Argument     : IBM.Data.Tools.IBMObjects.ITable : This class represent Table object.
        // Return Value : System.String : this function returns the generated script of Unique Keys.
        private string GenerateUniqueKeysDDL(IBM.Data.Tools.IBMObjects.DataConn dataConnect, IBM.Data.Tools.IBMObjects.ITable table)
        {
            // Starts with one ", ", adds "<key>, " for each key it keeps, then removes the final
            // two characters. Keys K1 and K2 give ", K1, K2". If every key is skipped, ", "
            // shrinks to an empty string.
            string uniqueString = "";
            string retValue = "";
            string validateError = "";
            int i;

            try
            {
                if (dataConnect.VsConnInst.IsFeatureSupported(ProviderFeature.UniqueKey) &&
                    table.UniqueKeyListProp != null &&
                    table.UniqueKeyListProp.Count > 0)
                {
                    uniqueString += ", ";

                    for (i = 0; i < table.UniqueKeyListProp.Count; i++)
                    {
                        try
                        {
                            retValue = "";
                            IBM.Data.Tools.IBMObjects.IUniqueKey key =
                                    (IBM.Data.Tools.IBMObjects.IUniqueKey)table.UniqueKeyListProp.GetByIndex(i);

                            // Keys marked for DROP are not written into a CREATE script.
                            if (key.ActionFlag.Equals(ACTION_FLAG.DROP.ToString()))
                                continue;
                            IBM.Data.Tools.Provider.Common.VSUniqueKey uniqueKeyProvider = dataConnect.VsConnInst.UniqueKeysObjectProvider;
                            if (uniqueKeyProvider == null || key == null)
                                continue;
                            // Sets the parent before generating, in the same way as the primary
                            // key helper.
                            key.Parent = (IBM.Data.Tools.IBMObjects.Core)table;
                            retValue = uniqueKeyProvider.GetCreateDDL(key);
                            if (retValue == null)
                                continue;
                            if (retValue.Trim().Length == 0)
                                continue;
                            uniqueString = uniqueString + retValue + ", ";
                        }

                        catch (VSCreateDDLException e)
                        {
                            // Messages are gathered locally and added once, under a single
                            // unique-key heading, after the loop ends. A failing key still adds
                            // its partial DDL.
                            if (e.Message != null && e.Message.Length != 0)
                            {
                                validateError = validateError + e.Message + "\r\n";
                                uniqueString = uniqueString + e.DDL + ", ";
                            }
                        }
                    }

                    uniqueString = uniqueString.Substring(0, uniqueString.Length - 2);
                }
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TriggersView).TraceError, e.StackTrace);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForUniqueKeys, 1, e.StackTrace);
            }

            // This is the point where unique-key problems reach validationErrors and make
            // constructCreateSQL throw.
            if (validateError != null && validateError.Length != 0)
            {
                validationErrors += CNLS.loadString("USER_ERROR_UNIQUE_KEY_DEF") + "\r\n";
                validationErrors += validateError + "\r\n";
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForUniqueKeys, 2, validationErrors);
            }

            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForUniqueKeys, 3, uniqueString);
            return uniqueString;
        }//method

        // Function Name: GenerateForeignKeysDDL
        // Description  : This function is to retrieve ForeignKeys from ITable.ForeignKeyListProp and generate it.
        // Argument     : IBM.Data.Tools.IBMObjects.DataConn : This class contains DataConnection information
        // Argument     : IBM.Data.Tools.IBMObjects.ITable : This class represent Table object.
        // Return Value : System.String : this function returns the generated script of Foreign Keys.
        private string GenerateForeignKeysDDL(IBM.Data.Tools.IBMObjects.DataConn dataConnect, IBM.Data.Tools.IBMObjects.ITable table)
        {
            // Works the same way as the unique key helper: a leading ", ", one "<key>, " for each
            // kept key, and the trailing ", " cut off. DROP keys and empty results are skipped,
            // and failing keys add their partial DDL plus a message under one foreign-key heading.
            string fkeyString = "";
            string retValue = "";
            string validateError = "";

            int i;
            try
            {
                if (dataConnect.VsConnInst.IsFeatureSupported(ProviderFeature.ForeignKey) &&
                    table.ForeignKeyListProp != null &&
                    table.ForeignKeyListProp.Count > 0)
                {
                    fkeyString += ", ";

                    for (i = 0; i < table.ForeignKeyListProp.Count; i++)
                    {
                        try
                        {
                            retValue = "";
                            IBM.Data.Tools.IBMObjects.IForeignKey key =
                                    ((IBM.Data.Tools.IBMObjects.IForeignKey)table.ForeignKeyListProp.GetByIndex(i));

                            if (key.ActionFlag.Equals(ACTION_FLAG.DROP.ToString()))
                                continue;
                            IBM.Data.Tools.Provider.Common.VSForeignKey fkeyProvider = dataConnect.VsConnInst.ForeignKeysObjectProvider;
                            if (fkeyProvider == null || key == null)
                                continue;
                            key.Parent = (IBM.Data.Tools.IBMObjects.Core)table;
                            retValue = fkeyProvider.GetCreateDDL(key);
                            if (retValue == null)
                                continue;
                            if (retValue.Trim().Length == 0)
                                continue;
                            fkeyString = fkeyString + retValue + ", ";
                        }
                        catch (VSCreateDDLException e)
                        {
                            if (e.Message == null || e.Message.Length == 0) continue;
                            validateError = validateError + e.Message + "\r\n";
                            fkeyString = fkeyString + e.DDL + ", ";
                        }
                    }
                    fkeyString = fkeyString.Substring(0, fkeyString.Length - 2);
                }
            }
            catch (Exception ee)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TriggersView).TraceError, ee.StackTrace);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForForeignKeys, 1, ee.StackTrace);
            }

            if (validateError != null && validateError.Length != 0)
            {
                validationErrors = validationErrors + CNLS.loadString("USER_ERROR_FOREIGN_KEY_DEF") + "\r\n";
                validationErrors = validationErrors + validateError + "\r\n";
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForForeignKeys, 2, validationErrors);
            }

            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForForeignKeys, 3, fkeyString);
            return fkeyString;
        }


        // Function Name: GenerateCheckConstraintsDDL
        // Description  : This function is to retrieve check constraints from ITable.CheckConstraintListProp and generate them
        // Argument     : IBM.Data.Tools.IBMObjects.DataConn : This class contains DataConnection information
        // Argument     : IBM.Data.Tools.IBMObjects.ITable : This class represent Table object.
        // Return Value : System.String : this function returns the generated script of Check constraints.
        private string GenerateCheckConstraintsDDL(IBM.Data.Tools.IBMObjects.DataConn dataConnect, IBM.Data.Tools.IBMObjects.ITable table)
        {
            // The constraint list is walked by key and has no Count check. An empty list therefore
            // turns ", " into an empty string after the trim. Constraints whose name is null or
            // blank are skipped before the provider is called.
            string checkString = "";
            string retValue = "";
            string validateError = "";
            try
            {
                if (dataConnect.VsConnInst.IsFeatureSupported(ProviderFeature.CheckConstraint) &&
                    table.CheckConstraintListProp != null)
                {
                    IEnumerator enm = table.CheckConstraintListProp.Keys.GetEnumerator();
                    checkString += ", ";
                    while (enm.MoveNext())
                    {
                        try
                        {
                            retValue = "";
                            IBM.Data.Tools.IBMObjects.IConstraint constraint =
                                    (IBM.Data.Tools.IBMObjects.IConstraint)table.CheckConstraintListProp[enm.Current];

                            IBM.Data.Tools.Provider.Common.VSConstraint constraintProvider =
                                                                        dataConnect.VsConnInst.ConstraintsObjectProvider;

                            if (constraintProvider == null || constraint == null) continue;

                            retValue = "";
                            constraint.Parent = (IBM.Data.Tools.IBMObjects.Core)table;
                            if (constraint.Name == null) continue;
                            if (constraint.Name.Trim().Length == 0) continue;

                            retValue = constraintProvider.GetCreateDDL(constraint);

                            if (retValue == null) continue;
                            if (retValue.Trim().Length == 0) continue;

                            checkString = checkString + retValue + ", ";
                        }
                        catch (VSCreateDDLException e)
                        {
                            // Unlike the primary key helper, an exception without a message is
                            // skipped without touching the script. A message causes the
                            // constraint's partial DDL to be added.
                            if (e.Message == null || e.Message.Length == 0) continue;
                            validateError = validateError + e.Message + "\r\n";
                            checkString = checkString + e.DDL + ", ";
                        }
                    }
                    checkString = checkString.Substring(0, checkString.Length - 2);
                }
            }
            catch (Exception ee)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TriggersView).TraceError, ee.StackTrace);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForCheckConstraints, 1, ee.StackTrace);
            }
            if (validateError != null && validateError.Length != 0)
            {
                validationErrors = validationErrors + CNLS.loadString("USER_ERROR_CHECK_CONSTRAINT_DEF") + "\r\n";
                validationErrors = validationErrors + validateError + "\r\n";
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForCheckConstraints, 2, validationErrors);
            }

            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForCheckConstraints, 3, checkString);
            return checkString;
        }//method


        // Function Name: GenerateTriggersDDL
        // Description  : This function is to retrieve Triggers from ITable.ListOfTriggers and generate the DDL
        // Argument     : IBM.Data.Tools.IBMObjects.DataConn : This class contains DataConnection information
        // Argument     : IBM.Data.Tools.IBMObjects.ITable : This class represent Table object.
        // Return Value : System.String : this function returns the generated script of triggers.
        private string GenerateTriggersDDL(IBM.Data.Tools.IBMObjects.DataConn dataConnect, IBM.Data.Tools.IBMObjects.ITable table)
        {

            // The whole trigger list goes to the provider in one call. A VSCreateDDLException adds
            // its message, with no heading line, and its partial DDL. Other exceptions are only
            // traced.
            IBM.Data.Tools.Provider.Common.VSTrigger triggerProvider = default(IBM.Data.Tools.Provider.Common.VSTrigger);

            string triggersDDL = "";
            try
            {
                if (dataConnect != null && dataConnect.VsConnInst != null)
                {
                    triggerProvider = dataConnect.VsConnInst.TriggerObjectProvider;

                    if (triggerProvider != null)
                        triggersDDL += triggerProvider.GenerateCreateStatement(table.ListOfTriggers);
                }
            }
            catch (VSCreateDDLException e)
            {
                if (e.Message != null)
                {
                    if (e.Message.Length != 0)
                    {
                        validationErrors = validationErrors + e.Message + "\r\n";
                        triggersDDL = triggersDDL + e.DDL;
                        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForTriggers, 1, validationErrors);
                    }
                }
            }
            catch (Exception ee)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TriggersView).TraceError, ee.StackTrace);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForTriggers, 2, ee.StackTrace);
            }

            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForTriggers, 3, triggersDDL);
            return triggersDDL;
        }//method

        // Function Name: GenerateIndexesDDL
        // Description  : This function is to retrieve Indexes from ITable.ListOfIndexes and generate the DDL.
        // Argument     : IBM.Data.Tools.IBMObjects.DataConn : This class contains DataConnection information
        // Argument     : IBM.Data.Tools.IBMObjects.ITable : This class represent Table object.
        // Return Value : System.String : this function returns the generated script of indexes.
        private string GenerateIndexesDDL(IBM.Data.Tools.IBMObjects.DataConn dataConnect, IBM.Data.Tools.IBMObjects.ITable table)
        {

            // Only VSCreateDDLException is caught here. Any other failure goes up to
            // constructCreateSQL's general catch, which stops the rest of that script. Partial
            // index DDL is placed on a new line.
            string indexString = "";
            string validationError = "";

            try
            {
                IBM.Data.Tools.Provider.Common.VSIndex indexProvider = default(IBM.Data.Tools.Provider.Common.VSIndex);
                if (dataConnect != null)
                {
                    if (dataConnect.VsConnInst != null)
                    {
                        indexProvider = dataConnect.VsConnInst.IndexObjectProvider;
                    }
                }
                if (indexProvider != null)
                    indexString += indexProvider.GenerateCreateStatement(table.ListOfIndexes);
            }
            catch (VSCreateDDLException e)
            {
                if (e.Message != null && e.Message.Length != 0)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IndexDesigner).TraceError, e.StackTrace);
                    validationError += e.Message + "\r\n";
                    indexString += "\r\n" + e.DDL;
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForIndexes, 1, e.Message);
                }
            }

            if (validationError != null && validationError.Length != 0)
            {
                validationErrors = validationErrors + validationError + "\r\n";
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForIndexes, 2, validationErrors);
            }

            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateCreateStatement_ForIndexes, 3, indexString);
            return indexString;

        }

        // Function Name: GeneratePrivilegesDDL
        // Description  : This function is to retrieve Privilege's from ITable.ListOfPrivileges and generate the DDL.
        // Argument     : IBM.Data.Tools.IBMObjects.DataConn : This class contains DataConnection information
        // Argument     : IBM.Data.Tools.IBMObjects.ITable : This class represent Table object.
        // Return Value : System.String : this function returns the generated script of privileges
        private string GeneratePrivilegesDDL(IBM.Data.Tools.IBMObjects.DataConn dataConnect, IBM.Data.Tools.IBMObjects.ITable table)
        {
            // The provider gets the privilege list with the table as the object the grants apply
            // to. A rejected privilege set adds a heading, the message and its partial DDL; other
            // errors are only traced.
            string grantString = "";

            try
            {
                IBM.Data.Tools.Provider.Common.VSPrivilege privilegeProvider = default(IBM.Data.Tools.Provider.Common.VSPrivilege);

                if (dataConnect != null)
                    if (dataConnect.VsConnInst != null)
                        privilegeProvider = dataConnect.VsConnInst.PrivilegeTableObjectProvider;

                if (privilegeProvider != null)
                    grantString += privilegeProvider.GetGrantRevokeStatement(table.ListOfPrivileges, (IBM.Data.Tools.IBMObjects.IServerCore)table);
            }
            catch (VSCreateDDLException e)
            {
                if (e.Message != null)
                {
                    if (e.Message.Length != 0)
                    {
                        validationErrors = validationErrors + IBM.Data.Tools.Utilities.Common.CNLS.loadString("USER_ERROR_PRIVILEGE_DEF") + "\r\n";
                        validationErrors = validationErrors + e.Message + "\r\n";
                        grantString = grantString + e.DDL;
                        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateGrantRevokeStatement_ForPrivileges, 1, validationErrors);
                    }
                }
            }
            catch (Exception ee)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateGrantRevokeStatement_ForPrivileges, 2, ee.StackTrace);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.AuthorizationView).TraceError, ee.StackTrace);
            }

            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_generateGrantRevokeStatement_ForPrivileges, 3, grantString);
            return grantString;

        }//method

        // overridden for DB2
        public override string GetSource(ITable obj)
        {
            // Produces the same text as GetCreateDDL, so an invalid design throws
            // VSCreateDDLException here as well.
            if (obj == null)
                throw new ArgumentException("GetSource");
            return GetCreateDDL(obj);
        }


        /// <summary>
        /// Implement to return DROP DDL
        /// </summary>
        /// <param name="obj">table to drop</param>
        /// <returns>DROP DDL</returns>
        public override string GetDropDDL(IBM.Data.Tools.IBMObjects.ITable obj)
        {
            // Writes index drops first, then trigger drops, then DROP TABLE, with the schema and
            // name joined by a dot. The result is empty when there is no table, no DataConn parent
            // or no connection instance.
            IBM.Data.Tools.IBMObjects.ITable table = obj;
            string drptable = "";

            if (table == null)
                return drptable;
            IBM.Data.Tools.IBMObjects.DataConn dataConnect = table.Parent as IBM.Data.Tools.IBMObjects.DataConn;
            if (dataConnect == null)
                return drptable;

            if (dataConnect.VsConnInst != null)
            {
                if (dataConnect.VsConnInst.IsFeatureSupported(ProviderFeature.Index))
                {
                    string index;
                    index = GenerateDropIndexesDDL(dataConnect, table);

                    if (IBM.Data.Tools.db2vcxml.StringUtil.HasValue(index))
                        drptable += index;
                }

                if (dataConnect.VsConnInst.IsFeatureSupported(ProviderFeature.Trigger))
                {
                    IBM.Data.Tools.Provider.Common.VSTrigger triggerProvider = dataConnect.VsConnInst.TriggerObjectProvider;
                    if (triggerProvider != null && table.ListOfTriggers != null)
                    {
                        if (table.ListOfTriggers.Count > 0)
                        {
                            drptable += triggerProvider.GenerateDropStatement(table.ListOfTriggers);
                        }
                    }
                }

                drptable = drptable + "DROP TABLE " + table.SchemaName + "." + table.Name;
            }
            return drptable;
        }

        ////**************************************************//
        // Implement to return DROP SOURCE
        ////**************************************************//
        public override string GetDropSource(IBM.Data.Tools.IBMObjects.ITable obj)
        {
            // Collects each index's and each trigger's drop source. Each non-empty group ends with
            // the statement separator. A final line holds DROP TABLE as an SQL comment ("-- DROP
            // TABLE S.T"), and VSProviderUtil.GenerateDrop makes the final text from it all.
            if (obj == null)
                throw new ArgumentException("GetDropSource");

            IBM.Data.Tools.IBMObjects.ITable table = obj;
            string currentScript = "";
            IBM.Data.Tools.IBMObjects.DataConn dataConnect = table.Parent as IBM.Data.Tools.IBMObjects.DataConn;

            if (dataConnect != null && dataConnect.VsConnInst != null)
            {
                if (dataConnect.VsConnInst.IsFeatureSupported(ProviderFeature.Index))
                {
                    IBM.Data.Tools.Provider.Common.VSIndex indexProvider = dataConnect.VsConnInst.IndexObjectProvider;
                    if (indexProvider != null && table.ListOfIndexes != null && table.ListOfIndexes.Count > 0)
                    {
                        foreach (IBM.Data.Tools.IBMObjects.IIndex index in table.ListOfIndexes)
                        {
                            currentScript += indexProvider.GetDropSource(index);
                        }
                        // The separator after the index group is added only when the indexes
                        // produced text. The trigger group below adds its separator whenever there
                        // are any triggers.
                        if (currentScript != null && currentScript.Length != 0)
                            currentScript = currentScript + "\r\n" + IBM.Data.Tools.IBMObjects.Core.StatementSeparator + "\r\n";
                    }
                }

                if (dataConnect.VsConnInst.IsFeatureSupported(ProviderFeature.Trigger))
                {
                    IBM.Data.Tools.Provider.Common.VSTrigger triggerProvider = dataConnect.VsConnInst.TriggerObjectProvider;
                    if (triggerProvider != null && table.ListOfTriggers != null)
                    {
                        if (table.ListOfTriggers.Count > 0)
                        {
                            foreach (IBM.Data.Tools.IBMObjects.ITrigger trigger in table.ListOfTriggers)
                            {
                                currentScript += triggerProvider.GetDropSource(trigger);
                            }
                            currentScript = currentScript + "\r\n" + IBM.Data.Tools.IBMObjects.Core.StatementSeparator + "\r\n";
                        }
                    }
                }

                currentScript = currentScript + "-- DROP TABLE " + IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.CombineTheNames(table.SchemaName, table.Name, null);
            }

            return VSProviderUtil.GenerateDrop(currentScript);
        }

        // Generates the DROP statements of the table's indexes
        private string GenerateDropIndexesDDL(IBM.Data.Tools.IBMObjects.DataConn dataConnect, IBM.Data.Tools.IBMObjects.ITable table)
        {

            // Every exception is swallowed, so a failure returns an empty string and GetDropDDL
            // continues without index drops.
            string indexString = "";

            try
            {

                IBM.Data.Tools.Provider.Common.VSIndex indexProvider;
                if (dataConnect != null && dataConnect.VsConnInst != null)
                {
                    indexProvider = dataConnect.VsConnInst.IndexObjectProvider;

                    if (indexProvider != null)
                        indexString += indexProvider.GenerateDropStatement(table.ListOfIndexes);
                }
            }
            catch
            {
            }

            return indexString;

        }

        ///****************************************************//
        //  Add the REMARKS and TBSPACE columns for use with the Table Filter
        ///****************************************************//
        protected internal override void customizeVSDataTable(ref DataTable dt)
        {
            // Adds the REMARKS and TBSPACE columns, filled with a single space, only when they are
            // missing, so that a list table without them still works with the filter. Columns that
            // already exist are not changed.
            if (dt == null)
                throw new ArgumentException("customizeVSDataTable");

            if (dt.Columns["REMARKS"] == null)
            {
                dt.Columns.Add("REMARKS");
                foreach (DataRow dr in dt.Rows)
                {
                    dr["REMARKS"] = " ";
                }
            }

            if (dt.Columns["TBSPACE"] == null)
            {
                dt.Columns.Add("TBSPACE");
                foreach (DataRow dr in dt.Rows)
                {
                    dr["TBSPACE"] = " ";
                }
            }
        }

        protected internal override void customizeVSDataTableDetails(ref DataTable dt)
        {
            if (dt == null)
                throw new ArgumentException("customizeVSDataTable");

            // Columns.Add with only a name creates a string column, so the -1 here is stored as
            // the text "-1". An existing KEYSEQ column keeps its values.
            if (dt.Columns["KEYSEQ"] == null)
            {
                dt.Columns.Add("KEYSEQ");
                foreach (DataRow dr in dt.Rows)
                {
                    dr["KEYSEQ"] = (object)-1;
                }
            }

            if (dt.Columns["REMARKS"] == null)
            {
                dt.Columns.Add("REMARKS");
                foreach (DataRow dr in dt.Rows)
                {
                    // In the details table a missing REMARKS is filled with an empty string, while
                    // the list version uses a single space.
                    dr["REMARKS"] = "";
                }
            }
        }

        ////**************************************************//
        // Get xml string for table details
        ////**************************************************//
        public override string GetXmlDbObjectDetailsDeep(string schemaName, string uniqueName)
        {
            // Schema, name and the cache element string must be non-empty. Missing names throw
            // ArgumentException, and a missing element string throws VSGetObjectDetailsException,
            // all before the try.
            string str = null;

            if (schemaName == null || schemaName.Length == 0)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetXmlDbObjectDetailsDeep, 1, "GetXmlDbObjectDetailsDeep");
                throw new ArgumentException("GetXmlDbObjectDetailsDeep");
            }
            if (uniqueName == null || uniqueName.Length == 0)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetXmlDbObjectDetailsDeep, 1, "GetXmlDbObjectDetailsDeep");
                throw new ArgumentException("GetXmlDbObjectDetailsDeep");
            }
            if (VSCacheElementStr == null || VSCacheElementStr.Length == 0)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetXmlDbObjectDetailsDeep, 2, "GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
                throw new VSGetObjectDetailsException("GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
            }

            XmlDocument result = new XmlDocument();

            try
            {
                string resultString;

                // The names are passed by reference, so any change made here is what every lookup
                // below uses.
                fixIdentifiers(ref schemaName, ref uniqueName);

                resultString = GetXmlDbObjectDetails(schemaName, uniqueName);
                result.LoadXml(resultString);

                XmlDocument dummy = new XmlDocument();
                XmlNode imported = null;
                XmlNode toNode = null;

                // Child sections are attached under the element named by VSCacheElementStr when
                // the root holds one. Otherwise they go under the root itself.
                toNode = result.DocumentElement.SelectSingleNode(VSCacheElementStr);
                if (toNode == null)
                    toNode = result.DocumentElement;
                if (toNode == null)
                    throw new VSGetObjectDetailsException("Could not GetXmlDbObjectDetailsDeep");

                // Each supported feature follows the same steps: fetch that section's XML, remove
                // any section of the same name already under the node, and append a fresh copy.
                // Calling this again therefore replaces sections instead of repeating them.
                if (VsConnectionInst.IsFeatureSupported(ProviderFeature.PrimaryKey))
                {
                    string primaryKeys = GetPrimaryKeys(schemaName, uniqueName);
                    dummy.LoadXml(primaryKeys);

                    XmlNode fromNode = toNode.SelectSingleNode("PRIMARYKEYS");
                    if (fromNode != null)
                        toNode.RemoveChild(fromNode);
                    // ImportNode is needed because a node created in one XmlDocument cannot be
                    // appended to another; the deep import copies the whole subtree into result.
                    imported = result.ImportNode((XmlNode)dummy.DocumentElement, true);
                    toNode.AppendChild(imported);
                }

                if (VsConnectionInst.IsFeatureSupported(ProviderFeature.ForeignKey))
                {
                    string foreignKeys = GetForeignKeys(schemaName, uniqueName);
                    dummy = new XmlDocument();
                    dummy.LoadXml(foreignKeys);
                    XmlNode fromNode = toNode.SelectSingleNode("FOREIGNKEYS");
                    if (fromNode != null)
                        toNode.RemoveChild(fromNode);
                    imported = result.ImportNode((XmlNode)dummy.DocumentElement, true);
                    toNode.AppendChild(imported);
                }

                if (VsConnectionInst.IsFeatureSupported(ProviderFeature.UniqueKey))
                {
                    string uniqueKeys = GetUniqueKeys(schemaName, uniqueName);
                    dummy = new XmlDocument();
                    dummy.LoadXml(uniqueKeys);
                    XmlNode fromNode = toNode.SelectSingleNode("UNIQUEKEYS");
                    if (fromNode != null)
                        toNode.RemoveChild(fromNode);
                    imported = result.ImportNode((XmlNode)dummy.DocumentElement, true);
                    toNode.AppendChild(imported);
                }

                if (VsConnectionInst.IsFeatureSupported(ProviderFeature.Index))
                {
                    // Only the index section ignores its own failures, so a bad index fetch leaves
                    // the details without indexes. A failure in any other section ends the whole
                    // call.
                    try
                    {
                        string indexes = GetIndexes(schemaName, uniqueName);
                        dummy = new XmlDocument();
                        dummy.LoadXml(indexes);
                        XmlNode fromNode = toNode.SelectSingleNode("INDEXS");
                        if (fromNode != null)
                            toNode.RemoveChild(fromNode);
                        imported = result.ImportNode((XmlNode)dummy.DocumentElement, true);
                        toNode.AppendChild(imported);
                    }
                    catch
                    {
                    }
                }

                if (VsConnectionInst.IsFeatureSupported(ProviderFeature.Trigger))
                {
                    string triggers = GetTriggers(schemaName, uniqueName);
                    dummy = new XmlDocument();
                    dummy.LoadXml(triggers);
                    XmlNode fromNode = toNode.SelectSingleNode("TRIGGERS");
                    if (fromNode != null)
                        toNode.RemoveChild(fromNode);
                    imported = result.ImportNode((XmlNode)dummy.DocumentElement, true);
                    toNode.AppendChild(imported);
                }

                if (VsConnectionInst.IsFeatureSupported(ProviderFeature.CheckConstraint))
                {
                    string constraints = GetConstraints(schemaName, uniqueName);
                    dummy = new XmlDocument();
                    dummy.LoadXml(constraints);
                    // Constraint rows that share a name are merged into one before import.
                    combineConstraints(dummy);
                    XmlNode fromNode = toNode.SelectSingleNode("CONSTRAINTS");
                    if (fromNode != null)
                        toNode.RemoveChild(fromNode);
                    imported = result.ImportNode((XmlNode)dummy.DocumentElement, true);
                    toNode.AppendChild(imported);
                }

                if (VsConnectionInst.IsFeatureSupported(ProviderFeature.Authorization))
                {
                    string privileges = GetPriv(schemaName, uniqueName);
                    // A null privilege string skips the section instead of failing the load.
                    if (privileges != null)
                    {
                        dummy = new XmlDocument();
                        dummy.LoadXml(privileges);
                        XmlNode fromNode = toNode.SelectSingleNode("PRIVILEGETABLES");
                        if (fromNode != null)
                            toNode.RemoveChild(fromNode);
                        imported = result.ImportNode((XmlNode)dummy.DocumentElement, true);
                        toNode.AppendChild(imported);
                    }
                }
            }
            catch (Exception e)
            {
                // Every failure inside, including bad XML from a provider, is traced with its
                // stack and rethrown as VSGetObjectDetailsException.
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetXmlDbObjectDetailsDeep, 3, e.StackTrace);
                throw new VSGetObjectDetailsException("Could not GetXmlDbObjectDetailsDeep", e);
            }

            str = result.OuterXml;
            // Gives the result a NewDataSet root. For example, "<Table>…</Table>" becomes
            // "<NewDataSet><Table>…</Table></NewDataSet>", so that GetObjectModelDbObjectDetails
            // can select NewDataSet/Table. Text already starting with "<NewDataSet>" is left
            // unchanged.
            if (str != null && str.Length != 0 && !str.StartsWith("<NewDataSet>"))
                str = "<NewDataSet>" + str + "</NewDataSet>";

            return str;
        }

        /*          XML sources for details:
 *          <Table>VSCacheElementStr
 * 				  <FILTERWORD>
 * 				  <TABNAME>
 * 				  <TABSCHEMA>
 * 				  <CONSTRAINTSS>
 * 				  <COLUMNS>
 * 				  <CHECKS>
 * 				  <PRIMARYKEYS>
 * 				  <FOREIGNKEYS>
 * 				  <UNIQUEKEYS>
 * 				  <PRIVILEGETABLES>
 * 				  <TRIGGERS>
 * 				  <INDEXS>
 * 				</TABLE>
 */

        // merges constraints with the same name, table and schema into one
        private void combineConstraints(XmlDocument xmlDom)
        {
            // Compares each pair of CONSTRAINT nodes. For every node j still in the document, each
            // later node with the same trimmed CONSTNAME, TABNAME and TABSCHEMA has its TEXT
            // appended directly to j's TEXT, with no separator, and is then removed. Removal goes
            // through DocumentElement.RemoveChild, which only accepts a direct child of the root,
            // so each CONSTRAINT must sit directly under it.
            XmlNodeList nodeList = xmlDom.SelectNodes("//CONSTRAINT");
            XmlNode constraint = null, oldConstraintAttribute = null;
            int i = 0;

            for (int j = 0; j < nodeList.Count; j++)
            {
                constraint = nodeList.Item(j);
                // Parts already merged into an earlier node are no longer in the document.
                if (constraint.ParentNode == null)
                    continue;

                for (i = j + 1; i < nodeList.Count; i++)
                {
                    oldConstraintAttribute = nodeList.Item(i);

                    if (!constraint.SelectSingleNode("CONSTNAME").InnerText.Trim().Equals(oldConstraintAttribute.SelectSingleNode("CONSTNAME").InnerText.Trim()))
                        continue;

                    if (!constraint.SelectSingleNode("TABNAME").InnerText.Trim().Equals(oldConstraintAttribute.SelectSingleNode("TABNAME").InnerText.Trim()))
                        continue;

                    if (!constraint.SelectSingleNode("TABSCHEMA").InnerText.Trim().Equals(oldConstraintAttribute.SelectSingleNode("TABSCHEMA").InnerText.Trim()))
                        continue;

                    //append text to create new constraint with both conditions
                    constraint.SelectSingleNode("TEXT").InnerText += oldConstraintAttribute.SelectSingleNode("TEXT").InnerText;

                    //remove the original node
                    xmlDom.DocumentElement.RemoveChild(oldConstraintAttribute);
                }
            }
        }

        /// <summary>
        /// Writes the COMMENT statements for a whole table: the table comment, then all column
        /// comments in one COMMENT ON statement, then each constraint's comment from the constraint
        /// provider. Statements are separated by the user's statement separator.
        /// </summary>
        public override string GetComments(IBM.Data.Tools.IBMObjects.ITable dbObject)
        {
            string comment = null;
            IBM.Data.Tools.IBMObjects.ITable table;

            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
                VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSTable_GetComments);
                table = dbObject;

                if (table == null)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Table object is null ");
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetComments, 1, "Table object is null ");
                    return null;
                }

                string tabCmt = null;

                // When no separator is set in the user options, "@" is used.
                if (!IBM.Data.Tools.db2vcxml.UserOptions.getStatementSeparator(out tabCmt))
                {
                    tabCmt = "@";
                }

                if (table.Comment != null && table.Comment.Trim().Length != 0)
                    comment += GetTableComment(table, tabCmt);

                // A null column list or a null constraint list returns null, and any text already
                // built is dropped.
                if (table.ListOfColumns == null)
                    return null;

                // The accumulators start as null, and C# treats null as an empty string when
                // concatenating, so the first += works. A value still null after the loop means no
                // column had a comment.
                string conCmt, strColCmt = null, strConCmt = null;
                IEnumerator myEnumerator;

                myEnumerator = table.ListOfColumns.Keys.GetEnumerator();
                while (myEnumerator.MoveNext())
                {
                    ITableColumn col = (ITableColumn)(table.ListOfColumns[myEnumerator.Current]);
                    if (col == null || col.Comment == null || col.Comment.Trim().Length == 0)
                        continue;
                    strColCmt += GetColumnComment(col);
                }

                if (strColCmt != null)
                {
                    //DB2 needs one statement per COMMENT ON
                    strColCmt = strColCmt.Substring(0, strColCmt.Length - 2);
                    strColCmt = "\r\n" + tabCmt + "\r\nCOMMENT ON  " +
                        IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.CombineTheNames(table.SchemaName, table.Name, null) + " (" + strColCmt + ")";
                    comment = comment + strColCmt + "\r\n" + tabCmt + "\r\n";
                }

                if (table.CheckConstraintListProp == null)
                    return null;

                myEnumerator = table.CheckConstraintListProp.Keys.GetEnumerator();
                while (myEnumerator.MoveNext())
                {
                    IBM.Data.Tools.IBMObjects.IConstraint constraint = (IBM.Data.Tools.IBMObjects.IConstraint)table.CheckConstraintListProp[myEnumerator.Current];
                    if (constraint == null || constraint.Comment == null || constraint.Comment.Length == 0)
                        continue;
                    // Only constraints with a non-empty comment are sent to the provider. A null
                    // answer from the provider adds nothing.
                    conCmt = tableConnection.ConstraintsObjectProvider.GetComments(constraint);
                    if (conCmt == null)
                        continue;
                    strConCmt += conCmt;
                }

                if (strConCmt != null)
                    comment += strConCmt;
            }
            catch (Exception e)
            {
                // Errors are only traced, and whatever text was built before the failure is
                // returned.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Error in code generation for comments");
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetComments, 2, e.Message);
            }

            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, comment);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetComments, 3, comment);
            return comment;
        }

        /// <summary>
        /// Writes COMMENT statements only for what changed between the two versions: the table
        /// comment if it differs, columns and constraints flagged NONE whose comment changed from
        /// the matching old item, and items flagged CREATE that have a comment. Items with any
        /// other flag get no comment here.
        /// </summary>
        public override string GetComments(IBM.Data.Tools.IBMObjects.ITable oldDbObject, IBM.Data.Tools.IBMObjects.ITable newDbObject)
        {
            string comment = null;
            IBM.Data.Tools.IBMObjects.ITable oldTable;
            IBM.Data.Tools.IBMObjects.ITable newTable;

            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
                VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSTable_GetComments);
                oldTable = oldDbObject;
                newTable = newDbObject;

                if (oldTable == null || newTable == null)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Table object is null ");
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetComments, 4, "Table object is null ");
                    return null;
                }

                string tabCmt = null;

                if (!IBM.Data.Tools.db2vcxml.UserOptions.getStatementSeparator(out tabCmt))
                {
                    tabCmt = "@";
                }

                string conCmt, strColCmt = null, strConCmt = null;
                IEnumerator myEnumerator;
                ITableColumn newCol, oldColumn;
                bool foundColMatch;
                int oldColIndex;

                IBM.Data.Tools.IBMObjects.IConstraint oldConstraint, newConstraint;
                bool foundConstMatch;
                int oldConstIndex;

                if (IBM.Data.Tools.Utilities.Common.UIUtilities.IsPropertyChanged(oldTable.Comment, newTable.Comment))
                    comment += GetTableComment(newTable, tabCmt);

                if (newTable.ListOfColumns == null)
                    return null;

                //Generate comments for columns
                myEnumerator = newTable.ListOfColumns.Keys.GetEnumerator();

                while (myEnumerator.MoveNext())
                {
                    newCol = (ITableColumn)newTable.ListOfColumns[myEnumerator.Current];
                    foundColMatch = false;

                    if (newCol == null)
                        continue;

                    // For an unchanged column the old copy is found so its comment can be
                    // compared. A new column only needs to have a non-empty comment.
                    if (newCol.ActionFlag.Equals(ACTION_FLAG.NONE.ToString()))
                    {
                        //search for the same column in oldTable and compare the comments
                        oldColIndex = -1;
                        // ContainsMatch reports the match through its out value. If nothing
                        // matches, the value stays at -1 and no comparison is made.
                        IBM.Data.Tools.IBMObjects.Core.ContainsMatch(oldTable.ListOfColumns, newCol, out oldColIndex);

                        if (oldColIndex >= 0)
                        {
                            // The out value is used as a key: IndexOfKey turns it into a position,
                            // and GetByIndex then fetches the old column at that position.
                            oldColumn = oldTable.ListOfColumns.GetByIndex
                                (oldTable.ListOfColumns.IndexOfKey(oldColIndex)) as ITableColumn;

                            if (oldColumn != null &&
                                IBM.Data.Tools.Utilities.Common.UIUtilities.IsPropertyChanged(oldColumn.Comment, newCol.Comment))
                            {
                                foundColMatch = true;
                            }
                        }
                    }
                    else if (newCol.ActionFlag.Equals(ACTION_FLAG.CREATE.ToString()))
                    {
                        //if it is an add column, just generate comment definition
                        if (newCol.Comment != null && newCol.Comment.Length != 0)
                            foundColMatch = true;
                    }

                    if (foundColMatch)
                        strColCmt += GetColumnComment(newCol);
                }

                if (strColCmt != null)
                {
                    //DB2 needs one statement per COMMENT ON
                    strColCmt = strColCmt.Substring(0, strColCmt.Length - 2);
                    // Builds one COMMENT ON statement in the same way as the single-table
                    // overload, but using the new table's schema and name.
                    strColCmt = "\r\n" + tabCmt + "\r\nCOMMENT ON  " +
                        IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.CombineTheNames(newTable.SchemaName, newTable.Name, null) + " (" + strColCmt + ")";
                    comment = comment + strColCmt + "\r\n" + tabCmt + "\r\n";
                }

                if (newTable.CheckConstraintListProp == null)
                    return null;

                //Generate comments for constraints
                myEnumerator = newTable.CheckConstraintListProp.Keys.GetEnumerator();

                while (myEnumerator.MoveNext())
                {
                    newConstraint = (IBM.Data.Tools.IBMObjects.IConstraint)newTable.CheckConstraintListProp[myEnumerator.Current];
                    foundConstMatch = false;

                    if (newConstraint == null)
                        continue;

                    if (newConstraint.ActionFlag.Equals(ACTION_FLAG.NONE.ToString()))
                    {
                        //search for the same constraint in oldTable and compare the comments
                        oldConstIndex = -1;
                        // Constraints are matched the same way as columns: the ContainsMatch value
                        // is treated as a key of the old constraint list.
                        IBM.Data.Tools.IBMObjects.Core.ContainsMatch(oldTable.CheckConstraintListProp, newConstraint, out oldConstIndex);

                        if (oldConstIndex >= 0)
                        {
                            oldConstraint =
                                oldTable.CheckConstraintListProp.GetByIndex
                                (oldTable.CheckConstraintListProp.IndexOfKey(oldConstIndex))
                                as IBM.Data.Tools.IBMObjects.IConstraint;

                            if (oldConstraint != null &&
                                IBM.Data.Tools.Utilities.Common.UIUtilities.IsPropertyChanged(oldConstraint.Comment, newConstraint.Comment))
                            {
                                foundConstMatch = true;
                            }
                        }
                    }
                    else if (newConstraint.ActionFlag.Equals(ACTION_FLAG.CREATE.ToString()))
                    {
                        if (newConstraint.Comment != null && newConstraint.Comment.Length != 0)
                            foundConstMatch = true;
                    }

                    if (!foundConstMatch)
                        continue;

                    //generate new comment for this constraint
                    conCmt = tableConnection.ConstraintsObjectProvider.GetComments(newConstraint);
                    if (conCmt == null)
                        continue;
                    strConCmt += conCmt;
                }

                if (strConCmt != null)
                    comment += strConCmt;
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Error in code generation for comments");
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetComments, 5, e.StackTrace);
            }

            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, comment);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetComments, 6, comment);
            return comment;
        }

        ////**************************************************//
        //Column comment strings are built in the form : 
        //COLUMN IS 'COMMENT', 
        ////**************************************************//
        private string GetColumnComment(IBM.Data.Tools.IBMObjects.ITableColumn col)
        {
            // Returns "NAME IS 'comment', " with the comment passed through FormatUserComment. The
            // name is used as stored, and the caller removes the final ", " and wraps the list in
            // COMMENT ON.
            if (col == null)
                return null;

            String strComments = null;

            strComments = strComments +
                col.Name + " IS '" +
                IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatUserComment(col.Comment) +
                "', ";

            return strComments;
        }

        //Table comment followed by the statement terminator:
        //COMMENT ON TABLE SCHEMA.TABLE IS 'COMMENT'
        private string GetTableComment(IBM.Data.Tools.IBMObjects.ITable parent, string cmt)
        {
            if (parent == null && cmt == null)
                return null;
            String strComments = null;

            // Writes a full statement followed by the separator on its own line, for example
            // "COMMENT ON TABLE S.T IS 'c'\r\n@\r\n" with the default separator.
            strComments = strComments +
                "COMMENT ON TABLE " + IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.CombineTheNames(parent.SchemaName, parent.Name, null) +
                                      " IS '" + IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatUserComment(parent.Comment) + "'\r\n" + cmt + "\r\n";

            return strComments;
        }

        /// <summary>
        /// Returns the table's XML with a column section included. It first looks in the cache and
        /// otherwise queries the table row. If the column section is missing, it fills it from the
        /// details cache or a second query.
        /// </summary>
        public override string GetXmlDbObjectDetails(string schemaName, string uniqueName)
        {
            string retStr = null;

            if (schemaName == null || schemaName.Length == 0)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetXmlDbObjectDetails, 1, "GetXmlDbObjectDetailsDeep");
                throw new ArgumentException("GetXmlDbObjectDetailsDeep");
            }
            if (uniqueName == null || uniqueName.Length == 0)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetXmlDbObjectDetails, 1, "GetXmlDbObjectDetailsDeep");
                throw new ArgumentException("GetXmlDbObjectDetailsDeep");
            }

            if (VSCacheElementStr == null || VSCacheElementStr.Length == 0)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetXmlDbObjectDetails, 2, "GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
                throw new VSGetObjectDetailsException("GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
            }

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                VSCommand offCmd = null;
                DataTable tbl = null;
                DataSet set = null;

                retStr = GetStringFromVSCache(schemaName, uniqueName);

                if (retStr == null)
                {
                    // On a cache miss the object query runs, and its table is named after the
                    // cache element so the XML elements carry that name. No rows at all is treated
                    // as failure.
                    offCmd = GetDbObject(schemaName, uniqueName);
                    tbl = offCmd.GetDataTable();
                    tbl.TableName = VSCacheElementStr;

                    if (tbl == null || tbl.Rows.Count == 0)
                    {
                        throw new VSGetObjectDetailsException("GetDbObject returned no info: schemaName:" + schemaName + " uniqueName:" + uniqueName);
                    }

                    // A DataTable that already belongs to a DataSet cannot be added to another
                    // one, so in that case the owner's XML is used. Otherwise a new DataSet is
                    // created around the table.
                    if (tbl.DataSet != null)
                    {
                        retStr = tbl.DataSet.GetXml();
                    }
                    else
                    {
                        set = new DataSet();
                        set.Tables.Add(tbl);
                        retStr = set.GetXml();
                    }
                }

                xmlDoc.LoadXml(retStr);

                // Looks for a plural column element holding singular ones. For example, if
                // VSCacheElementColumnStr were X, the path would be XS/X below the root.
                XmlNode columnNode = xmlDoc.DocumentElement.SelectSingleNode(VSCacheElementColumnStr + "S/" + VSCacheElementColumnStr);

                if (columnNode == null)
                {
                    //column details are not cached with the object
                    retStr = GetStringDetailsFromVSCache(schemaName, uniqueName);

                    if (retStr == null || retStr.Length == 0)
                    {
                        //this is the more common case = execute the query
                        string[] args = { FolderName, schemaName + "." + uniqueName, VsConnectionInst.DataConn.ConnectionName };
                        // Writing to the output window is wrapped in an empty catch, so a failure
                        // to show progress does not stop the details from loading.
                        try
                        {
                            VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString("GettingDetailsFromDatabase", args));
                        }
                        catch
                        {
                        }
                        offCmd = GetDbObjectDetails(schemaName, uniqueName);
                        tbl = offCmd.GetDataTable();
                        // Naming the table COLUMN and the DataSet COLUMNS below makes the XML a
                        // <COLUMNS> root holding one <COLUMN> element per row.
                        tbl.TableName = "COLUMN";

                        if (tbl == null)
                        {
                            throw new VSGetObjectDetailsException("GetDbObjectDetails returned no info: schemaName:" + schemaName + " uniqueName:" + uniqueName);
                        }

                        string[] retrievedArgs = { FolderName };
                        try
                        {
                            VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString("TaskRetrievedFromDatabase", retrievedArgs));
                        }
                        catch
                        {
                        }
                        set = new DataSet("COLUMNS");
                        set.Tables.Add(tbl);
                        retStr = set.GetXml();
                    }

                    // The column section goes under the NewDataSet child named by the cache
                    // element when there is one, and under the root otherwise.
                    XmlNode toNode = xmlDoc.SelectSingleNode("NewDataSet/" + VSCacheElementStr);
                    if (toNode == null)
                        toNode = xmlDoc.DocumentElement;

                    if (toNode == null)
                    {
                        //This operation should never fail
                        throw new VSGetObjectDetailsException("GetXmlDbObjectDetails: Could not find node: xmlDoc.DocumentElement");
                    }

                    XmlDocument detailsDoc = new XmlDocument();
                    detailsDoc.LoadXml(retStr);
                    // The details come from a separate document, so they are imported before they
                    // are appended.
                    XmlNode imported = xmlDoc.ImportNode((XmlNode)detailsDoc.DocumentElement, true);

                    if (imported == null)
                    {
                        throw new VSGetObjectDetailsException("GetXmlDbObjectDetails: Could not import node");
                    }

                    toNode.AppendChild(imported);
                    retStr = xmlDoc.OuterXml;
                }
            }
            catch (Exception e)
            {
                // Any failure in the steps above is traced and rethrown as
                // VSGetObjectDetailsException with the original exception inside.
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetXmlDbObjectDetails, 3, e.Message);
                throw new VSGetObjectDetailsException("Could not GetXmlDbObjectDetails", e);
            }

            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetXmlDbObjectDetails, 4, retStr);
            return retStr;
        }


        public virtual DataReader GetDataReaderPrimaryKeys(string schemaName, string uniqueName)
        {

            DataReader dr;
            try
            {
                // Reads the primary keys through the connection's primary key provider. A failure
                // is traced and rethrown as VSProviderException with "schema:name" in the message.
                // The constraint, foreign key, unique key, index and trigger readers below work
                // the same way.
                dr = getEmbeddedObjects
                    (VsConnectionInst.PrimaryKeysObjectProvider, schemaName, uniqueName);
            }
            catch (Exception ee)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ee.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetDataReaderPrimaryKeys, 1, ee.Message);
                throw new VSProviderException("GetDataReaderPrimaryKeys failed: " + schemaName + ":" + uniqueName, ee);
            }

            return dr;
        }

        public virtual DataReader GetDataReaderConstraints(string schemaName, string uniqueName)
        {

            DataReader dr;
            try
            {
                // Same steps as the primary key reader, using the constraint provider.
                dr = getEmbeddedObjects
                    (VsConnectionInst.ConstraintsObjectProvider, schemaName, uniqueName);
            }
            catch (Exception ee)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ee.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetDataReaderConstraints, 1, ee.Message);
                throw new VSProviderException("GetDataReaderConstraints failed: " + schemaName + ":" + uniqueName, ee);
            }

            return dr;
        }

        public virtual DataReader GetDataReaderForeignKeys(string schemaName, string uniqueName)
        {

            DataReader dr;
            try
            {
                // Same steps as the primary key reader, using the foreign key provider.
                dr = getEmbeddedObjects
                    (VsConnectionInst.ForeignKeysObjectProvider, schemaName, uniqueName);
            }
            catch (Exception ee)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ee.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetDataReaderForeignKeys, 1, ee.Message);
                throw new VSProviderException("GetDataReaderForeignKeys failed: " + schemaName + ":" + uniqueName, ee);
            }

            return dr;
        }

        public virtual DataReader GetDataReaderUniqueKeys(string schemaName, string uniqueName)
        {

            DataReader dr;
            try
            {
                // Same steps as the primary key reader, using the unique key provider.
                dr = getEmbeddedObjects
                    (VsConnectionInst.UniqueKeysObjectProvider, schemaName, uniqueName);
            }
            catch (Exception ee)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ee.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetDataReaderUniqueKeys, 1, ee.Message);
                throw new VSProviderException("GetDataReaderUniqueKeys failed: " + schemaName + ":" + uniqueName, ee);
            }

            return dr;
        }

        public virtual DataReader GetDataReaderIndexes(string schemaName, string uniqueName)
        {
            DataReader dr;
            try
            {
                // Same steps as the primary key reader, using the index provider.
                dr = getEmbeddedObjects
                    (VsConnectionInst.IndexObjectProvider, schemaName, uniqueName);
            }
            catch (Exception ee)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ee.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetDataReaderIndexes, 1, ee.Message);
                throw new VSProviderException("GetDataReaderIndexes failed: " + schemaName + ":" + uniqueName, ee);
            }

            return dr;
        }

        public virtual DataReader GetDataReaderIndexes(string schemaName, string uniqueName, string dummy)
        {
            VSDbProviderObjectBase offp = null;
            EnvDTE.Document aDoc = null;
            ArrayList arrResult = null;
            DataReader res = null;


            try
            {
                // Both names must be non-empty. The ArgumentException thrown here is caught below
                // and rethrown as VSProviderException.
                if (schemaName == null || schemaName.Length == 0 || uniqueName == null || uniqueName.Length == 0)
                {
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetDataReaderIndexes, 2, "GetDataReaderIndexes");
                    throw new ArgumentException("getEmbeddedObjects");
                }

                offp = VsConnectionInst.IndexObjectProvider;
                // Points the index provider at this type's cache element before reading, and the
                // setting stays on the provider afterwards.
                offp.VSCacheElementStr = VSCacheElementStr;
                aDoc = VSServiceProvider.DteInst.ActiveDocument;

                // When the active editor document's name contains ".aspx", the name is parsed with
                // ParseUserIdentifiersWB. If the parse gives at least two parts and the second is
                // non-empty, that part replaces uniqueName. The WB variant of the reader is then
                // used; otherwise the standard details reader is called. Both are given "I".
                if (aDoc != null && aDoc.Name != null && aDoc.Name.Length != 0 && aDoc.Name.Contains(".aspx"))
                {
                    arrResult = SQLIdentifierFormatter.ParseUserIdentifiersWB(uniqueName);
                    if (arrResult.Count > 1)
                    {
                        if (arrResult[1] != null && arrResult[1].ToString() != null)
                        {
                            if (arrResult[1].ToString().Length > 0)
                                uniqueName = arrResult[1].ToString();
                        }
                    }
                    res = offp.GetDataReaderDbObjectDetailsWB(schemaName, uniqueName, "I");
                }
                else
                {
                    res = offp.GetDataReaderDbObjectDetails(schemaName, uniqueName, "I");
                }
            }
            catch (Exception ee)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ee.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetDataReaderIndexes, 3, ee.Message);
                throw new VSProviderException("GetDataReaderIndexes failed: " + schemaName + ":" + uniqueName, ee);
            }
            return res;
        }

        public virtual DataReader GetDataReaderTriggers(string schemaName, string uniqueName)
        {

            DataReader dr;
            try
            {
                // Same steps as the primary key reader, using the trigger provider.
                dr = getEmbeddedObjects
                    (VsConnectionInst.TriggerObjectProvider, schemaName, uniqueName);
            }
            catch (Exception ee)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ee.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSTable_GetDataReaderTriggers, 1, ee.Message);
                throw new VSProviderException("GetDataReaderTriggers failed: " + schemaName + ":" + uniqueName, ee);
            }

            return dr;
        }

        ///******************************************//
        //  getPrimaryKeys
        ///******************************************//
        public virtual string GetPrimaryKeys(string schemaName, string uniqueName)
        {
            // Returns the primary key section as an XML string. GetXmlDbObjectDetailsDeep loads
            // and imports it.
            VSPrimaryKey offp = VsConnectionInst.PrimaryKeysObjectProvider;
            return getEmbeddedObjectsStr(offp, schemaName, uniqueName);
        }// method

        ///******************************************//
        //  getIx
        ///******************************************//
        public override string GetIndexes(string schemaName, string uniqueName)
        {
            // Both names must be non-empty. The connection's index provider is then pointed at
            // this type's cache element before its details are requested, and the setting stays on
            // the provider after the call.
            if (schemaName == null || schemaName.Length == 0)
                throw new ArgumentException("GetIndexes");
            if (uniqueName == null || uniqueName.Length == 0)
                throw new ArgumentException("GetIndexes");

            VSIndex offp = VsConnectionInst.IndexObjectProvider;
            offp.VSCacheElementStr = VSCacheElementStr;

            return offp.GetXmlDbObjectDetails(schemaName, uniqueName);
        }

        ///******************************************//
        //  getTriggers
        ///******************************************//
        public override string GetTriggers(string schemaName, string uniqueName)
        {
            // Uses the same checks and provider setup as GetIndexes, here with the connection's
            // trigger provider.
            if (schemaName == null || schemaName.Length == 0)
                throw new ArgumentException("GetTriggers");
            if (uniqueName == null || uniqueName.Length == 0)
                throw new ArgumentException("GetTriggers");
            VSTrigger offp = VsConnectionInst.TriggerObjectProvider;
            offp.VSCacheElementStr = VSCacheElementStr;

            return offp.GetXmlDbObjectDetails(schemaName, uniqueName);
        }// method

        ///****************************************************//
        // Method SetOptions
        ///****************************************************//
        public override void SetOptions(string schemaName, string uniqueName, string xmlStr)
        {
            // Writes option XML through the connection's option provider, after setting the
            // table's name and schema columns on it, in the same way GetOptions prepares it for
            // reading.
            VSOption offp = VsConnectionInst.OptionObjectProvider;
            offp.NameColumnName = NameColumnName;
            offp.SchemaColumnName = SchemaColumnName;

            setEmbeddedObjectsVSCacheStr(offp, schemaName, uniqueName, xmlStr);

        }// method
    }// class
}// namespace
