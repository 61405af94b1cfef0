/*
 * Runs database tasks that update a view or fetch object lists and object details through a
 * VSDbProviderObjectBase, reporting progress to listeners. TaskUpdateView reuses its base class's
 * update logic, selects the views folder provider and replaces only the success text. The three
 * fetch tasks share one shape. A constructor stores the provider object and, when a requestor is
 * given, subscribes it. Run or RunSync then calls one private retrieval method, which posts a
 * "getting" message, runs the provider command, customizes and caches the resulting table, signals
 * completion, and posts a "retrieved" message. Failures are turned into a localized message and a
 * FAIL completion instead of being rethrown.
 */
using System;
using System.Data;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;



namespace IBM.Data.Tools.Task.Common
{
    /// <summary>
    /// Update task for views; all behavior comes from TaskUpdateTable except the provider it uses
    /// and the success text.
    /// </summary>
    public class TaskUpdateView : TaskUpdateTable 
    {
        /// <summary>
        /// Internal variant that forwards a requestor to the base, unlike the public constructor
        /// below, which passes null.
        /// </summary>
        internal TaskUpdateView(string schemaName, 
            string uniqueName, DataSet dsToUpdate, 
            TaskServer taskServer, TaskRequestorBase taskRequestor, 
            TaskManager taskManager, VSConnection vsConn, int taskType)
            :base(schemaName, uniqueName, dsToUpdate, taskServer, taskRequestor, 
                     taskManager, vsConn, taskType)
			{
				// This runs after the base constructor, so any provider the base assigned is
				// replaced by the connection's views folder provider.
				VsDbObjectInst = vsConn.ViewsFolderProvider;
			}
        /// <summary>
        /// Public variant with no requestor; the base receives null, so any listener must be
        /// attached separately.
        /// </summary>
        public TaskUpdateView( string schemaName, 
            string uniqueName, DataSet dsToUpdate, TaskServer taskServer, 
            TaskManager taskManager, VSConnection vsConn, int taskType)
            : base(schemaName, uniqueName, dsToUpdate, taskServer, null, 
                    taskManager, vsConn, taskType)
        {
			VsDbObjectInst = vsConn.ViewsFolderProvider;
        }

         /// <summary>
         /// Variant that hands an explicit SQL string to the base constructor; it also switches to
         /// the views folder provider.
         /// </summary>
         public TaskUpdateView(string schemaName,
            string uniqueName, DataSet dsToUpdate,string sql, TaskServer taskServer,
            TaskManager taskManager, VSConnection vsConn, int taskType)
             : base(schemaName, uniqueName, dsToUpdate,sql, taskServer,  
                     taskManager, vsConn, taskType)
         {
				VsDbObjectInst = vsConn.ViewsFolderProvider;
			}


		 /// <summary>
		 /// Builds the completion text for a view update from SchemaName and UniqueName, then posts
		 /// it through AddMessage.
		 /// </summary>
		 protected override void SuccessMessage()
		 {
			string[] args = new string[1];

			// Each part is formatted on its own and then joined, so schema S and name V give
			// FormatModelIdentifier(S) + "." + FormatModelIdentifier(V), which fills the single
			// placeholder argument.
			args[0]  = SQLIdentifierFormatter.FormatModelIdentifier(SchemaName) +
                    "." + SQLIdentifierFormatter.FormatModelIdentifier(UniqueName); 
			AddMessage(CNLS.loadString("EditGrid_UpdateViewSucceeded", args));
		}
    }



    /// <summary>
    /// Fetches the object list of one provider folder, stores it in the provider's cache and
    /// reports progress through events.
    /// </summary>
    public class TaskGetObjects : TaskDbAccess
    {
        /// <summary>
        /// Provider object that supplies the folder name, the command, the table customization and
        /// the cache target.
        /// </summary>
        VSDbProviderObjectBase _vsDbObject;

        /// <summary>
        /// Internal constructor; it subscribes the requestor straight away, so that requestor
        /// receives every event raised later by Run or RunSync.
        /// </summary>
        internal TaskGetObjects(VSDbProviderObjectBase vsDbObject,
            TaskServer taskServer, TaskRequestorBase taskRequestor,
            TaskManager taskManager, VSConnection vsConn, int taskType)
            : base(taskServer, taskRequestor, taskManager, vsConn, taskType)
        {
            _vsDbObject = vsDbObject; 
            AddListener(taskRequestor);
        }
        /// <summary>
        /// Public constructor with no requestor; no listener is subscribed here.
        /// </summary>
        public TaskGetObjects(VSDbProviderObjectBase vsDbObject,
            TaskServer taskServer,  TaskManager taskManager, VSConnection vsConn, int taskType)
            : base(taskServer, null, taskManager, vsConn, taskType)
        {
            _vsDbObject = vsDbObject;
        }

        /// <summary>
        /// Subscribes a listener to completion and result-set events and, for most listener types,
        /// to message events as well; a null listener is ignored.
        /// </summary>
        public override void AddListener(TaskListener listener)
        {
            if (listener != null)
            {
                // Only the direct base type's full name is compared. A listener whose immediate
                // base is exactly that TaskRequestor type skips message events, while a class two
                // levels below it gets all three subscriptions.
                if (listener.GetType().BaseType.ToString().CompareTo("IBM.Data.Tools.db2vtask.TaskRequestor") != 0)
                {
                    TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
                    ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
                    MessageEvent += new MessageEventHandler(listener.TaskMessageAdded);
                }
                else
                {
                    // Listeners of that requestor type receive completion and result sets but not
                    // the progress or error messages sent through AddMessage.
                    TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
                    ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
                }
            }
        }
        /// <summary>
        /// Asynchronous-style entry point: the error text is thrown away, so callers learn the
        /// outcome only from the completion event and the messages.
        /// </summary>
        public override void Run()
        {
            string errorString;
            RunTaskRetrieveObjects(out errorString);
        }
        /// <summary>
        /// Returns a list with exactly one element, the fetched DataSet, which is null when the
        /// fetch failed; errorMessage carries the failure text or stays null on success.
        /// </summary>
        public override System.Collections.ArrayList RunSync(out string errorMessage)
        {
            // Execute must be called in synchronous to check error and another conditions
            System.Collections.ArrayList al = new System.Collections.ArrayList();
            errorMessage = null;
            al.Add(RunTaskRetrieveObjects(out errorMessage));
            return al;
        }

        /// <summary>
        /// Core retrieval. It reports start, fetches and caches the table, then sets completionCode
        /// and notifies listeners with PASS or FAIL. It never rethrows, so the returned DataSet is
        /// null if anything fails before it is assigned.
        /// </summary>
        private System.Data.DataSet RunTaskRetrieveObjects(out string errorMessage)
        {

            DataSet dsFolderObjects = null;
            errorMessage = null;
            try
            {
                // Arguments for the "getting" message, in this order: folder name, then connection
                // name.
                string[] folderArgs = { _vsDbObject.FolderName, VsConnInst.DataConn.ConnectionName };    
                    AddMessage(IBM.Data.Tools.Utilities.Common.CNLS.loadString("TaskGettingFromDatabase", folderArgs));
				
				    // The provider builds the command that returns the folder's objects, and
				    // GetDataTable runs it.
				    VSCommand dbObjects = _vsDbObject.GetDbObject();
				    DataTable dt = dbObjects.GetDataTable();
				    // If the table already belongs to a DataSet, that DataSet is returned;
				    // otherwise a new one is created to wrap it so callers always get a DataSet.
				    if (dt.DataSet != null)
					    dsFolderObjects = dt.DataSet;
				    else
				    {
					    dsFolderObjects = new DataSet();
					    dsFolderObjects.Tables.Add(dt);
				    }
                    if (dt != null)
                    {
                        // Provider-specific adjustment runs first. The table is then renamed to
                        // the cache element name before being stored, so the cache entry carries
                        // that name.
                        _vsDbObject.customizeVSDataTable(ref dt);
				
                        dt.TableName = _vsDbObject.VSCacheElementStr;
                        _vsDbObject.SetDataTableToVSCache(dt);
                    }
                    dsFolderObjects.GetXml();
                    // completionCode is set before NotifyCompleted, so handlers that read it
                    // already see PASS.
                    completionCode = (int)TaskCompletionCode.PASS;
                    NotifyCompleted((int)TaskCompletionCode.PASS);
                    
                
                // The "retrieved" message is posted only after listeners have been told the task
                // completed.
                string[] args = { _vsDbObject.FolderName };
                AddMessage(CNLS.loadString("TaskRetrievedFromDatabase", args));
                
            }
            catch (System.Data.Common.DbException dbE)
            {
                // Database errors become "<GeneralError text>: message: error code: source",
                // posted as a message and also returned through errorMessage.
                errorMessage = "";
                {
                    errorMessage += CNLS.loadString("GeneralError") + ": " + dbE.Message + ": "
                        + dbE.ErrorCode + ": " + dbE.Source;
                }
                AddMessage(errorMessage);
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            catch (VSCommandException vscE)
            {
                errorMessage = "";
                bool found = false;
                // A command exception that wraps a database exception is reported with that inner
                // exception's details, in the order message, source, error code.
                if (vscE.InnerException != null)
                {
                    if ((vscE.InnerException is System.Data.Common.DbException))
                    {
                        System.Data.Common.DbException de = (System.Data.Common.DbException)
                            vscE.InnerException;
                        errorMessage += CNLS.loadString("GeneralError") + ": " + de.Message + ": "
                        + de.Source + ": " + de.ErrorCode;
                        found = true;
                    }
                }
                // Any other command exception is shown through the GeneralErrorWindow text with
                // the outer message as its argument.
                if (!found)
                {
                    string[] args = { vscE.Message };
                    errorMessage = CNLS.loadString("GeneralErrorWindow", args);
                }
                AddMessage(errorMessage);
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            catch (System.Exception e)
            {
                // For any other exception, the caller gets the raw exception message, while
                // listeners see it wrapped in the GeneralErrorWindow text.
                errorMessage = e.Message;
                string[] args = { errorMessage };
                AddMessage(CNLS.loadString("GeneralErrorWindow", args));
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
           
           // Null on failure; otherwise the DataSet that holds the cached table.
           return dsFolderObjects ;
        }
    }

    /// <summary>
    /// Fetches details such as columns for one named object (schema plus name), caches them under
    /// that object and reports progress.
    /// </summary>
    public class TaskGetObjectDetails : TaskDbAccess
    {
        VSDbProviderObjectBase _dbDetailObj;
        string _schemaName;
        string _uniqueName;
		/// <summary>
		/// Marker compared against the second dot-separated segment of the schema name; when it
		/// matches, only the first segment is shown in messages.
		/// </summary>
		private const string _4_now_ignore_modulename = "IGNOR_MODULE_IMPLEMENTATION_4NOW_LID014504";

        /// <summary>
        /// Internal constructor that stores the target object and subscribes the requestor; the
        /// public one below does not subscribe anyone.
        /// </summary>
        internal TaskGetObjectDetails(string schemaName, string uniqueName,
           VSDbProviderObjectBase vsDbObject, TaskServer taskServer, TaskRequestorBase taskRequestor,
            TaskManager taskManager, VSConnection vsConn, int taskType)
            : base(taskServer, taskRequestor, taskManager, vsConn, taskType)
        {
            _dbDetailObj = vsDbObject;
            _schemaName = schemaName;
            _uniqueName = uniqueName;
            AddListener(taskRequestor);
        }
        public TaskGetObjectDetails(string schemaName, string uniqueName,
           VSDbProviderObjectBase vsDbObject, 
            TaskServer taskServer,  
            TaskManager taskManager, VSConnection vsConn, int taskType)
            : base(taskServer, null,  taskManager, vsConn, taskType)
        {
            _dbDetailObj = vsDbObject;
            _schemaName = schemaName;
            _uniqueName = uniqueName;
        }

        /// <summary>
        /// Same subscription rule as TaskGetObjects: listeners whose direct base type is that
        /// TaskRequestor type get no message events.
        /// </summary>
        public override void AddListener(TaskListener listener)
        {
            if (listener != null)
            {
                if (listener.GetType().BaseType.ToString().CompareTo("IBM.Data.Tools.db2vtask.TaskRequestor") != 0)
                {
                    TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
                    ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
                    MessageEvent += new MessageEventHandler(listener.TaskMessageAdded);
                }
                else
                {
                    TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
                    ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
                }
            }
        }
        public override void Run()
        {
            string errorMessage;
            RunTaskRetrieveObjectDetails(out errorMessage);
        }
        /// <summary>
        /// One-element list holding the details DataSet, or null on failure; errorMessage is null
        /// on success.
        /// </summary>
        public override System.Collections.ArrayList RunSync(out string errorMessage)
        {
            // Execute must be called in synchronous to check error and another conditions
            System.Collections.ArrayList al = new System.Collections.ArrayList();
            errorMessage = null;
            al.Add(RunTaskRetrieveObjectDetails(out errorMessage));
            return al;
        }

        /// <summary>
        /// Retrieves one object's details. The display name used in messages is built twice, before
        /// and after the fetch, and the database call always receives the unmodified schema and
        /// name.
        /// </summary>
        private System.Data.DataSet RunTaskRetrieveObjectDetails(out string errorMessage)
        {
            DataSet objDetails = null;
            errorMessage = null;
            bool isInformix = false;
            try
            {
                // Any failure while reading the provider's invariant name, for example a missing
                // connection, is treated as a non-Informix connection.
                isInformix = VsConnInst.DataConn.InvariantName.Equals("IBM.Data.Informix");
            }
            catch
            {
                isInformix = false;
            }

            try
            {
                string schemaAndname = null;
                // Informix connections format both parts with the IDS-specific formatter.
                if (isInformix)
                {
                    schemaAndname = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifierIDS(_schemaName)
                        + "." + IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifierIDS(_uniqueName);
                }
                else
                {
                    // A schema such as "SALES.<marker>" splits into ["SALES", marker], so the
                    // message shows FormatModelIdentifier("SALES") + "." + the formatted name. A
                    // schema with no dot has one segment and takes the else branch.
                    string[] schemaParsedValue = _schemaName.Split('.');
                    if (schemaParsedValue.Length > 1 && String.Equals(_4_now_ignore_modulename, schemaParsedValue[1]))
                    {
                        schemaAndname = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(schemaParsedValue[0].Trim())
                            + "." + IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(_uniqueName);
                    }
                    else
                    {
                        schemaAndname = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(_schemaName)
                            + "." + IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(_uniqueName);
                    }
                }

                // The cache element string is appended unless it equals the Columns element name,
                // so a columns fetch shows just "S.T", while any other detail kind shows "S.T
                // <element string>".
                if (String.Compare(_dbDetailObj.VSCacheElementColumnStr, IBM.Data.Tools.db2vcxml.CacheElem.Columns.ToString()) != 0)
                    schemaAndname = schemaAndname + " " + _dbDetailObj.VSCacheElementColumnStr;

                string[] folderArgs =  { schemaAndname, VsConnInst.DataConn.ConnectionName };
                AddMessage(IBM.Data.Tools.Utilities.Common.CNLS.loadString("TaskGettingDetailsFromDatabase", folderArgs));
                // Module stripping affects only the message text; the provider command still gets
                // the original _schemaName.
                VSCommand dbDetails = _dbDetailObj.GetDbObjectDetails(_schemaName, _uniqueName);
                DataTable dt = dbDetails.GetDataTable();
                if (dt.DataSet != null)
                    objDetails = dt.DataSet;
                else
                {
                    objDetails = new DataSet();
                    objDetails.Tables.Add(dt);
                }

                if (dt != null)
                {
                    _dbDetailObj.customizeVSDataTableDetails(ref dt);

                    // The table is renamed to the column cache element string and stored under
                    // this schema and name, so each object keeps its own cached details.
                    dt.TableName = _dbDetailObj.VSCacheElementColumnStr;

                    _dbDetailObj.SetDataTableDetailsToVSCache(_schemaName, _uniqueName, dt);//set the datatable to the corresponding cache:obj details
                }
                objDetails.GetXml();
                completionCode = (int)TaskCompletionCode.PASS;
                // Listeners get PASS before the display name is rebuilt and the "retrieved"
                // message is posted.
                NotifyCompleted((int)TaskCompletionCode.PASS);

                // Repeats the display-name logic above for the "retrieved" message.
                if (isInformix)
                {
                    schemaAndname = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifierIDS(_schemaName)
                        + "." + IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifierIDS(_uniqueName);
                }
                else
                {
                    string[] schemaParsedValue = _schemaName.Split('.');
                    if (schemaParsedValue.Length > 1 && String.Equals(_4_now_ignore_modulename, schemaParsedValue[1]))
                    {
                        // Unlike the first build, this one does not trim the first segment.
                        schemaAndname = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(schemaParsedValue[0])
                            + "." + IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(_uniqueName);
                    }
                    else
                    {
                        schemaAndname = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(_schemaName)
                            + "." + IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(_uniqueName);
                    }
                }

                if (String.Compare(_dbDetailObj.VSCacheElementColumnStr, IBM.Data.Tools.db2vcxml.CacheElem.Columns.ToString()) != 0)
                    schemaAndname = schemaAndname + " " + _dbDetailObj.VSCacheElementColumnStr;

                string[] args = { schemaAndname };
                AddMessage(IBM.Data.Tools.Utilities.Common.CNLS.loadString("TaskRetrievedDetailsFromDatabase", args));
            }
            catch (System.Data.Common.DbException dbE)
            {
                // Error handling matches TaskGetObjects: a localized message is posted,
                // completionCode is set to FAIL and listeners are notified with FAIL.
                errorMessage = "";
                {
                    errorMessage += CNLS.loadString("GeneralError") + ": " + dbE.Message + ": "
                        + dbE.ErrorCode + ": " + dbE.Source;
                }
                AddMessage(errorMessage);
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            catch (VSCommandException vscE)
            {
                errorMessage = "";
                bool found = false;
                if (vscE.InnerException != null)
                {
                    if ((vscE.InnerException is System.Data.Common.DbException))
                    {
                        System.Data.Common.DbException de = (System.Data.Common.DbException)
                            vscE.InnerException;
                        errorMessage += CNLS.loadString("GeneralError") + ": " + de.Message + ": "
                        + de.Source + ": " + de.ErrorCode;
                        found = true;
                    }
                }
                if (!found)
                {
                    string[] args = { vscE.Message };
                    errorMessage = CNLS.loadString("GeneralErrorWindow", args);
                }
                AddMessage(errorMessage);
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            catch (System.Exception e)
            {
                errorMessage = e.Message;
                string[] args = { errorMessage };
                AddMessage(CNLS.loadString("GeneralErrorWindow", args));
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            } 

            // Null when the failure happened before the table was fetched; otherwise the DataSet
            // holding the details table.
            return objDetails;
        }
    }

    /// <summary>
    /// Fetches details for a whole provider folder in one command, with no object name, and caches
    /// them as a list.
    /// </summary>
    public class TaskGetObjectsDetails : TaskDbAccess
    {
        VSDbProviderObjectBase _dbDetailsObj;

        internal TaskGetObjectsDetails(VSDbProviderObjectBase vsDbObject,
            TaskServer taskServer, TaskRequestorBase taskRequestor,
            TaskManager taskManager, VSConnection vsConn, int taskType)
            : base(taskServer, taskRequestor, taskManager, vsConn, taskType)
        {
            _dbDetailsObj = vsDbObject;
            AddListener(taskRequestor);
        }
        public TaskGetObjectsDetails(VSDbProviderObjectBase vsDbObject,
            TaskServer taskServer, TaskManager taskManager, VSConnection vsConn, int taskType)
            : base(taskServer, null, taskManager, vsConn, taskType)
        {
            _dbDetailsObj = vsDbObject;            
        }

        /// <summary>
        /// Same rule as the other tasks: listeners whose direct base is that TaskRequestor type
        /// receive no message events.
        /// </summary>
        public override void AddListener(TaskListener listener)
        {
            if (listener != null)
            {
                if (listener.GetType().BaseType.ToString().CompareTo("IBM.Data.Tools.db2vtask.TaskRequestor") != 0)
                {
                    TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
                    ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
                    MessageEvent += new MessageEventHandler(listener.TaskMessageAdded);
                }
                else
                {
                    TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
                    ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
                }
            }
        }
        public override void Run()
        {
            string errorString;
            RunTaskRetrieveObjectsDetails(out errorString);
        }
        public override System.Collections.ArrayList RunSync(out string errorMessage)
        {
            // Execute must be called in synchronous to check error and another conditions
            System.Collections.ArrayList al = new System.Collections.ArrayList();
            errorMessage = null;
            al.Add(RunTaskRetrieveObjectsDetails(out errorMessage));
            return al;
        }
        
        /// <summary>
        /// Folder-wide variant of the detail fetch. Messages use the folder name, and the cache
        /// call takes only the table, with no schema or name key.
        /// </summary>
        private System.Data.DataSet RunTaskRetrieveObjectsDetails(out string errorMessage)
        {

            DataSet objDetails = null;
            errorMessage = null;

            try
            {
                string[] folderArgs = { _dbDetailsObj.FolderName, VsConnInst.DataConn.ConnectionName };
                    AddMessage(IBM.Data.Tools.Utilities.Common.CNLS.loadString("TaskGettingDetailsFromDatabase", folderArgs));
                    // The parameterless overload asks the provider for details of every object in
                    // its folder.
                    VSCommand dbDetails = _dbDetailsObj.GetDbObjectDetails();
                    DataTable dt = dbDetails.GetDataTable();
                    if (dt.DataSet != null)
                        objDetails = dt.DataSet;
                    else
                    {
                        objDetails = new DataSet();
                        objDetails.Tables.Add(dt);
                    }

                    if (dt != null)
                    {
                        _dbDetailsObj.customizeVSDataTableDetails(ref dt);

                        dt.TableName = _dbDetailsObj.VSCacheElementColumnStr;

                        // The renamed table goes into the provider's folder-level detail cache.
                        _dbDetailsObj.SetDataTableDetailsToVSCache(dt);//set the datatable to the corresponding cache:obj object list
                    }

                    // PASS is stored and broadcast before the "retrieved" message, which names the
                    // folder.
                    completionCode = (int)TaskCompletionCode.PASS;
                    NotifyCompleted((int)TaskCompletionCode.PASS);
                    
                    string objFolderName = _dbDetailsObj.FolderName;
                    string[] args = { objFolderName };
                    AddMessage(IBM.Data.Tools.Utilities.Common.CNLS.loadString("TaskRetrievedDetailsFromDatabase", args));
                    
            }
            catch (System.Data.Common.DbException dbE)
            {
                errorMessage = "";
                {
                    errorMessage += CNLS.loadString("GeneralError") + ": " + dbE.Message + ": "
                        + dbE.ErrorCode + ": " + dbE.Source;
                }
                AddMessage(errorMessage);
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            catch (VSCommandException vscE)
            {
                errorMessage = "";
                bool found = false;
                if (vscE.InnerException != null)
                {
                    if ((vscE.InnerException is System.Data.Common.DbException))
                    {
                        System.Data.Common.DbException de = (System.Data.Common.DbException)
                            vscE.InnerException;
                        errorMessage += CNLS.loadString("GeneralError") + ": " + de.Message + ": "
                        + de.Source + ": " + de.ErrorCode;
                        found = true;
                    }
                }
                if (!found)
                {
                    string[] args = { vscE.Message };
                    errorMessage = CNLS.loadString("GeneralErrorWindow", args);
                }
                AddMessage(errorMessage);
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            catch (System.Exception e)
            {
                // An exception whose message is exactly "Not implemented for ifx" produces no
                // message and no completion notification, and errorMessage stays null. RunSync
                // callers therefore see no error text, and completionCode keeps whatever value it
                // already had.
                if (string.Compare(e.Message.ToString(), "Not implemented for ifx") == 0)
                {
                    //do nothing for this error msg, since this is like an ignore string
                }
                else
                {
                    errorMessage = e.Message;
                    string[] args = { errorMessage };
                    AddMessage(CNLS.loadString("GeneralErrorWindow", args));
                    completionCode = (int)TaskCompletionCode.FAIL;
                    NotifyCompleted((int)TaskCompletionCode.FAIL);
                } 
            }
            
           // May be null even when no error text is returned, if the ignored exception was thrown
           // before the DataSet was assigned.
           return objDetails ;
        }
    }
}
