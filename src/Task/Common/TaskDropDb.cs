/*
 * Drops a database, optionally on a node named in the server string, and reports each stage as
 * localized messages to the attached listeners. Constructors fill the connection fields, and the
 * properties may change them before Run. Run splits the server string, calls DB2ConnPool.dropDB,
 * and turns the result into a start message, a success or failure message and a completion notice.
 * Every failure path adds the localized drop-failed line, then a detail line, then sets the
 * failure code and notifies completion.
 */
using System;
using IBM.Data.DB2;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Task.Common
{
    /// <summary>
    /// Drops a database through DB2ConnPool and reports the start, the success or the failure as
    /// messages. Success sets completionCode to 1 and failure to 2, and both raise completion.
    /// </summary>
    public class TaskDropDb : Task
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

        public IBM.Data.Tools.Provider.Common.VSProvider VsProviderInst
        {
            get { return vsProvider; }
            set { vsProvider = value; }
        }


        public TaskDropDb(string dbName, IBM.Data.Tools.Provider.Common.VSProvider vsProvider,
                              TaskServer taskServer, TaskRequestorBase taskRequestorBase,
                              TaskManager taskManager, int taskType)
            : base(taskServer, taskRequestorBase, taskManager, taskType)
        {
            this.dbName = dbName;
            this.vsProvider = vsProvider;
            // Only this constructor subscribes a listener; the others pass null to the base and
            // attach none.
            AddListener(taskRequestorBase);
        }

        /// <summary>
        /// Unlike the other two constructors, this one supplies the server string and credentials
        /// that Run passes to dropDB; with the others these stay null unless set through the
        /// properties.
        /// </summary>
        public TaskDropDb(string dbName, string serverName, string userName, string password,
                             IBM.Data.Tools.Provider.Common.VSProvider vsProvider,
                              TaskServer taskServer, TaskManager taskManager, int taskType)
            : base(taskServer,null, taskManager, taskType)
        {
            this.dbName = dbName;
            this.vsProvider = vsProvider;
            this.serverName = serverName;
            this.userName = userName;
            this.password = password;

        }

        public TaskDropDb(string dbName, IBM.Data.Tools.Provider.Common.VSProvider vsProvider,
                              TaskServer taskServer, TaskManager taskManager, int taskType)
            : base(taskServer, null, taskManager, taskType)
        {
            this.dbName = dbName;
            this.vsProvider = vsProvider;
        }


        //-----------------------------------------------------------------------------------------
        // AddListener
        //-----------------------------------------------------------------------------------------
        override public void AddListener(TaskListener listener)
        {
            if (listener == null)
                return;

            // The check looks at the listener's immediate base type only; when it is that
            // requestor type, message events are not subscribed, so such a listener sees
            // completion and result sets but none of the messages.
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
            String nodeName=null,dbAlias=null;
            String[] subs = null;

            string err = "";
            string[] msgs = new String[1];
            msgs[0] = dbName;
            // Added before anything can fail, so it is the first message in every outcome.
            AddMessage(CNLS.loadString("Droppingdatabase",msgs));

            // A null or whitespace-only server string leaves alias and node null; the untrimmed
            // string is what gets split.
            if (serverName != null && serverName.Trim().Length != 0)
            {

                // The first field is the alias and the second, if present, the node: "DB1:NODE2"
                // gives alias "DB1" and node "NODE2", while "DB1" alone gives node null; fields
                // after the second are ignored.
                subs = serverName.Split(':');
                dbAlias = subs[0];
                if (subs.Length > 1)
                    nodeName = subs[1];

            }


            try
            {
                // If this throws, the success lines are skipped and one of the catches below
                // reports the failure.
                DB2ConnPool.dropDB(dbName, dbAlias, nodeName, userName, password);

                // Completion is raised after the success message, as the failure branches do.
                completionCode = (int)TaskCompletionCode.PASS;
                String[] msgs1 = new String[1];
                msgs1[0] = dbName;
                AddMessage(CNLS.loadString("DatabaseDroppedSuccessfully", msgs1));
                NotifyCompleted((int)TaskCompletionCode.PASS);
            }
            catch (System.Data.Common.DbException dbEx)
            {
                err = "";
                // A DbException thrown directly is detailed as message, error code, then source
                // after the GeneralError text.
                err =  err+ ""+CNLS.loadString("GeneralError") + ": " + dbEx.Message + ": " + dbEx.ErrorCode + ": "
                    + dbEx.Source;
                String[] msg = { dbName };  

                AddMessage(CNLS.loadString("DatabaseDropFailed",msg));
                AddMessage(err);

                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }

            catch (IBM.Data.Tools.Provider.Common.VSCommandException vsEx)
            {
                err = "";

                bool isDbExc = false;

                // A wrapped DbException is detailed like a direct one but with source before error
                // code; without one, the wrapper's own message fills the GeneralErrorWindow
                // template.
                if (vsEx.InnerException != null)
                {
                    System.Data.Common.DbException dbEx = vsEx.InnerException as System.Data.Common.DbException;

                    if (dbEx != null)
                    {
                        err =   err +""+ "" + CNLS.loadString("GeneralError") + ": " + dbEx.Message + ": " + dbEx.Source + ": "
                            + dbEx.ErrorCode;
                        
                        isDbExc = true;
                    }

                }

                if (!isDbExc)
                {
                    String[] msg = { vsEx.Message };
                    err = CNLS.loadString("GeneralErrorWindow", msg);
                }

                String[] msg2 = { dbName };

                AddMessage(CNLS.loadString("DatabaseDropFailed",msg2));
                AddMessage( err);
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);

            }
            catch (Exception exc)
            {
                // The catch-all covers any other exception and uses its message as the template
                // argument for the detail line.
                err = exc.Message;
                String[] msg3 = { dbName };
                AddMessage(CNLS.loadString("DatabaseDropFailed", msg3));
                String[] msg4 = { err };
                AddMessage(CNLS.loadString("GeneralErrorWindow", msg4));
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }

        }
    }
}
