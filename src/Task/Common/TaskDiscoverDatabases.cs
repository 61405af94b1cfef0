/*
 * Discovers the databases on a named server and reports them to listeners as a task that fits the
 * shared task framework. A constructor stores the discovery object and the server details. Some
 * constructors also register the requestor through AddListener. Run sends the server name, port,
 * user name and password to GetDiscoveredObjectDataSet. It then ends in one of two ways: it posts
 * the DataSet as a result set and completes with PASS, or it posts a message and completes with
 * FAIL. Every path in Run sets completionCode before calling NotifyCompleted, so both carry the
 * same outcome.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;
using IBM.Data.Tools;
using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Task;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Provider.Common;


namespace IBM.Data.Tools.Task.Common  {
    /// <summary>
    /// This task runs in separate threads from the main IDE thread.
    /// When the task is started or is complete, an event is fired
    /// which the Requestor is supposed to listen for.
    /// Use the AddListener method to add a requestor to the list
    /// of listeners who will be notified when this
    /// TaskDiscoverDatabases completes.
    /// </summary>
    public class TaskDiscoverDatabases : Task  {

         /// <summary>
         /// Run asks this object for the discovered databases, passing the server fields below to
         /// it unchanged.
         /// </summary>
         private VSDiscoveryDatabases mVsDiscoveryInst;
         private String mServerName;
         private String mUserName;
         private String mPassword;
         /// <summary>
         /// Written only by the ServerPort setter and the second constructor, and read by Run
         /// through ServerPort. It stays null when a constructor without a port is used.
         /// </summary>
         private String mPort;

         public VSDiscoveryDatabases VsDiscoveryInst { 
            get {
                return mVsDiscoveryInst; 
            }
            set {
                mVsDiscoveryInst = value;
            }
        }

        public String ServerName {
            get {
                return mServerName;
            }
            set {
                mServerName = value;
            }
        }

        public String UserName {
            get {
                return mUserName;
            }
            set {
                mUserName = value;
            }
        }

        public String Password {
            get {
                return mPassword;
            }
            set {
                mPassword = value;
            }
        }
  
        public String ServerPort {
            get {
                return mPort;
            }
            set {
                mPort = value;
            }
        }

        /// <summary>
        /// Registers the requestor straight away, so it receives messages, result sets and
        /// completion from Run.
        /// </summary>
        public TaskDiscoverDatabases( VSDiscoveryDatabases vsDiscovery,
                                    String serverName,
                                    TaskServer taskServer,
                                    TaskRequestorBase taskRequestorBase,
                                    TaskManager taskManager,
                                    int taskType) : base(taskServer, taskRequestorBase, taskManager, taskType)  {
            mVsDiscoveryInst = vsDiscovery;
            mServerName = serverName;
            AddListener(taskRequestorBase);
        }
        /// <summary>
        /// Only this constructor sets the port and credentials. With the other two, Run sends null
        /// for the port, user name and password unless the properties are set before Run.
        /// </summary>
        public TaskDiscoverDatabases( VSDiscoveryDatabases vsDiscovery,
                                    String serverName,
                                    String port,
                                    String username,
                                    String password,
                                    TaskServer taskServer,
                                    TaskRequestorBase taskRequestorBase,
                                    TaskManager taskManager,
                                    int taskType) : base(taskServer, taskRequestorBase, taskManager, taskType)  {
            mVsDiscoveryInst = vsDiscovery;
            mServerName = serverName;
            ServerPort = port;
            mUserName = username;
            mPassword = password;
            AddListener(taskRequestorBase);
        }
        /// <summary>
        /// Passes a null requestor to the base class and registers no listener. A caller must call
        /// AddListener before Run, or no one is told of the result.
        /// </summary>
        public TaskDiscoverDatabases( VSDiscoveryDatabases vsDiscovery,
                                    String serverName,
                                    TaskServer taskServer,
                                    TaskManager taskManager,
                                    int taskType) : base(taskServer, null, taskManager, taskType)  {
            mVsDiscoveryInst = vsDiscovery;
            mServerName = serverName;
        }

        /// <summary>
        /// Null listeners are ignored. A listener whose direct base type is exactly
        /// "IBM.Data.Tools.db2vtask.TaskRequestor" is subscribed to completion and result sets
        /// only. Other listeners are also subscribed to MessageEvent, so only they see the text
        /// posted by AddMessage.
        /// </summary>
        public override void AddListener(TaskListener listener) {
          if (listener == null) return;
          String baseClass = listener.GetType().BaseType.ToString();
          if (String.Compare(baseClass, "IBM.Data.Tools.db2vtask.TaskRequestor") != 0)  {
            TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
            ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
            MessageEvent += new MessageEventHandler(listener.TaskMessageAdded);
          }else {
            TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
            ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
          }
        }

        /// <summary>
        /// The progress message is posted before the discovery call, so listeners see it even if
        /// the call throws. Any exception becomes the same FAIL outcome as an empty discovery, but
        /// with a different message.
        /// </summary>
        public override void Run()  {
            string[] msgParams;
            System.Data.DataSet dataset = null;              
            try {
                AddMessage(CNLS.loadString("TaskGettingDatabases", new String[1]{mServerName}));
                dataset = mVsDiscoveryInst.GetDiscoveredObjectDataSet(mServerName, ServerPort, UserName, Password);
                if (dataset == null) {
                    AddMessage(CNLS.loadString("TaskDiscoveryNoDbsDiscovered", new String[1]{mServerName}));
                    completionCode = (int)TaskCompletionCode.FAIL;
                    NotifyCompleted((int)TaskCompletionCode.FAIL);
                }else {
                    // Only the first table's rows decide success. For example, a DataSet whose
                    // first table has 0 rows fails even if a second table has rows, and a DataSet
                    // with 0 tables fails too.
                    if (dataset.Tables.Count > 0) {
                        if (dataset.Tables[0].Rows.Count > 0) {
                            AddResultSet(dataset);
                            msgParams = new string[1];
                            msgParams[0] = mServerName;
                            AddMessage(CNLS.loadString("TaskRetrievedDatabases", msgParams));
                            completionCode = (int)TaskCompletionCode.PASS;
                            NotifyCompleted((int)TaskCompletionCode.PASS);
                        }else {
                            AddMessage(CNLS.loadString("TaskDiscoveryNoDbsDiscovered", new String[1]{mServerName}));
                            completionCode = (int)TaskCompletionCode.FAIL;
                            NotifyCompleted((int)TaskCompletionCode.FAIL);
                        }
                    }else {
                        AddMessage(CNLS.loadString("TaskDiscoveryNoDbsDiscovered", new String[1]{mServerName}));
                        completionCode = (int)TaskCompletionCode.FAIL;
                        NotifyCompleted((int)TaskCompletionCode.FAIL);
                    }
                }
            }catch (Exception e) {
                string message = e.Message;
                // Only the server name goes into the message; the exception's own text is not
                // passed on.
                AddMessage(CNLS.loadString("TaskErrorRetrievingDbs", new String[1]{mServerName}));
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
                return;
            }
        }
    }
}
