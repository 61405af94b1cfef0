/*
 * Creates a database, optionally on a node named in the server string, and reports progress as
 * localized messages to whichever listeners were attached. Constructors fill the connection
 * fields, and the properties may replace them before Run. Run splits the server string, calls
 * DB2ConnPool.createDB, and turns the outcome into a start message, a success or failure message
 * and a completion notice. Each failure path adds two messages, the localized failure line and a
 * detail line, before it notifies completion.
 */
using System;
using IBM.Data.DB2;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common; 

namespace IBM.Data.Tools.Task.Common
{
    /// <summary>
    /// Creates a database through DB2ConnPool and reports the start, the success or the failure as
    /// messages. Success sets completionCode to 1 and failure to 2, and both raise completion.
    /// </summary>
    public class TaskCreateDb : Task
    {
        //------------------------------------------------------------------
        // property
        // variables
        //------------------------------------------------------------------
        private string dbName;
        private IBM.Data.Tools.Provider.Common.VSProvider vsProvider;
        private string serverName;
        private string userName;
        private string password;
        /// <summary>
        /// Passed unchanged as the last argument to createDB; only the third constructor or
        /// LoggingMode sets it, otherwise it is null.
        /// </summary>
        private string loggingoption;
        public string DbName
        {
            get { return dbName; }
            set { dbName = value; }
        }

        public string ServerName
        {
            get { return serverName; }
            set { serverName = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public string LoggingMode
        {
            get { return loggingoption; }
            set { loggingoption = value; }
        }

        public IBM.Data.Tools.Provider.Common.VSProvider VsProviderInst
        {
            get { return vsProvider; }
            set { vsProvider = value; }
        }


        /// <summary>
        /// Subscribes the requestor as a listener; the other two constructors pass null and attach
        /// nothing, so events reach a listener only if it is added afterwards through AddListener.
        /// </summary>
        public TaskCreateDb(string dbName, IBM.Data.Tools.Provider.Common.VSProvider vsProvider,
                                TaskServer taskServer, TaskRequestorBase taskRequestorBase,
                                TaskManager taskManager, int taskType)
            : base(taskServer, taskRequestorBase, taskManager, taskType)
        {
            this.dbName = dbName;
            this.vsProvider = vsProvider;
            AddListener(taskRequestorBase);
        }

        /// <summary>
        /// Leaves serverName, userName, password and loggingoption null, so Run passes nulls to
        /// createDB unless the properties are set first.
        /// </summary>
        public TaskCreateDb(string dbName, IBM.Data.Tools.Provider.Common.VSProvider vsProvider,
                               TaskServer taskServer, TaskManager taskManager, int taskType)
            : base(taskServer,null, taskManager, taskType)
        {
            this.dbName = dbName;
            this.vsProvider = vsProvider;
        }


        public TaskCreateDb(string dbName, string serverName, string userName, string password, string loggingoption, 
                             IBM.Data.Tools.Provider.Common.VSProvider vsProvider,
                                  TaskServer taskServer, TaskManager taskManager, int taskType)
            : base(taskServer,null, taskManager, taskType)
        {
            this.dbName = dbName;
            this.vsProvider = vsProvider;
            this.serverName = serverName;
            this.userName = userName;
            this.password = password;
            this.loggingoption = loggingoption;
        }


        //-----------------------------------------------------------------------------------------
        // AddListener
        //-----------------------------------------------------------------------------------------
        override public void AddListener(TaskListener listener)
        {
            if (listener == null)
                return;

            // Only the direct base type name is compared: a listener whose immediate base is that
            // requestor type receives completion and result-set events but no messages, and every
            // other listener receives all three.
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

        //-----------------------------------------------------------------------------------------
        // Run the task.
        //-----------------------------------------------------------------------------------------
        override public void Run()
        {
            string[] subs={"",""};

            string err = "";
            string[] msgs = new String[1];
            msgs[0] = dbName;
            // The start message is added before parsing or the create call, so listeners receive
            // it even when creation fails.
            AddMessage(CNLS.loadString("Creatingdatabase",msgs));

            String dbAlias=null,nodeName=null;
            // A null, empty or whitespace-only server string leaves dbAlias and nodeName null; the
            // Trim is only for this check, so Split keeps any surrounding spaces.
            if (serverName !=null && serverName.Trim().Length!=0)
            {
                // Text before the first colon is the alias and text after it is the node:
                // "SAMPLE:NODE1" gives alias "SAMPLE" and node "NODE1", "SAMPLE" gives node null,
                // and "A:B:C" gives alias "A" and node "B", with "C" dropped.
                subs=serverName.Split(':');
                dbAlias = subs[0];
                if (subs.Length > 1)
                  nodeName = subs[1];

            }

            
            try
            {
                // If this throws, the success lines below are skipped and one of the catches below
                // reports the failure and notifies completion.
                DB2ConnPool.createDB(dbName,dbAlias,nodeName,userName,password,loggingoption);

                // Completion is raised after the success message, as the failure branches do.
                completionCode = (int)TaskCompletionCode.PASS;
                String[] msgs1 = new String[1];
                msgs1[0] = dbName;
                AddMessage(CNLS.loadString("DatabaseCreatedSuccessfully", msgs1));
                NotifyCompleted((int)TaskCompletionCode.PASS);
            }


            catch (System.Data.Common.DbException dbEx)
            {
                // The catches run from most specific to most general, so a DbException thrown
                // directly is detailed here with its message, error code and source, in that
                // order.
                err = "";
                err =  err + "" + CNLS.loadString("GeneralError") + ": " + dbEx.Message + ": " +dbEx.ErrorCode + ": "+ dbEx.Source ;
                String[] msgDBDELETE = { dbName };  

                AddMessage(CNLS.loadString("DatabaseCreateFailed", msgDBDELETE));
                AddMessage(err);
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }

            catch (IBM.Data.Tools.Provider.Common.VSCommandException vsEx)
            {
                err = "";

                bool isDbExc = false;

                // A VSCommandException wrapping a DbException is reported like a direct one, but
                // with source before error code; any other VSCommandException has only its own
                // message placed in the GeneralErrorWindow template.
                if (vsEx.InnerException != null)
                {
                    System.Data.Common.DbException dbEx = vsEx.InnerException as System.Data.Common.DbException;

                    if (dbEx != null)
                    {
                        err = err + "" + CNLS.loadString("GeneralError") + ": " + dbEx.Message + ": " + dbEx.Source + ": "
                            + dbEx.ErrorCode;
                        
                        isDbExc = true;
                    }

                }

                if (!isDbExc)
                {
                    String[] msgs11 = { vsEx.Message };  
                    err = CNLS.loadString("GeneralErrorWindow", msgs11); 
                }

                String[] msgC2 = { dbName };
                AddMessage(CNLS.loadString("DatabaseCreateFailed", msgC2)); 
                AddMessage(err);
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL); 
            }
            catch (Exception exc)
            {
                // Any other exception has its message placed in the GeneralErrorWindow template as
                // the detail line.
                err = exc.Message;
                String[] msgE = { dbName };  

                AddMessage(CNLS.loadString("DatabaseCreateFailed", msgE));

                String[] msgS = { err };  


                AddMessage(CNLS.loadString("GeneralErrorWindow", msgS));
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }

        }
    }
}
