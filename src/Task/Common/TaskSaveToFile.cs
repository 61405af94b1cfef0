/*
 * Writes an XML document to a file as a task. Run and RunSync do the same save and set
 * completionCode to PASS or FAIL to match what they send to NotifyCompleted. Run keeps no trace of
 * the error. RunSync passes the exception text back through errorMessage. Both leave listeners to
 * learn only PASS or FAIL, because neither method posts a message.
 */
using System;
using System.Collections;
using System.Xml;
using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Task;
using IBM.Data.Tools.Task.Common;

namespace IBM.Data.Tools.Task.Common {
    /// <summary>
    /// This task runs in separate threads from the main IDE thread.
    /// When the task is started or is complete, an event is fired
    /// which the Requestor is supposed to listen for.
    /// Use the AddListener method to add a requestor to the list
    /// of listeners who will be notified when this
    /// TaskSaveToFile completes.
    /// </summary>
    public class TaskSaveToFile : Task {

        private XmlDocument mDOM;
        private string mFileName;

        public XmlDocument DomToSave {
            get {
                return mDOM;
            }
            set {
                mDOM = value;
            }
        }

        public string FileName {
            get {
                return mFileName;
            }
            set {
                mFileName = value;
            }
        }

        /// <summary>
        /// Registers the requestor at once, so it receives the completion notice from Run or
        /// RunSync.
        /// </summary>
        public TaskSaveToFile( XmlDocument dom, 
                              string fileName,
                              TaskServer taskServer,
                              TaskRequestorBase taskRequestorBase,
                              TaskManager taskManager,
                              int taskType) : base(taskServer, taskRequestorBase, taskManager, taskType)  {
            DomToSave = dom;
            FileName = fileName;
            AddListener(taskRequestorBase);
        }
        /// <summary>
        /// Registers no listener. Without a later AddListener call, the completion notice reaches
        /// no one.
        /// </summary>
        public TaskSaveToFile( XmlDocument dom, 
                              string fileName,
                              TaskServer taskServer,
                              TaskManager taskManager,
                              int taskType) : base(taskServer, null, taskManager, taskType)  {
            DomToSave = dom;
            FileName = fileName;
        }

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
        /// A null document or file name throws inside the try block and ends as FAIL.
        /// XmlDocument.Save(string) creates the file or overwrites an existing one.
        /// </summary>
        public override void Run()  {
            try {
                mDOM.Save(mFileName);
                completionCode = (int)TaskCompletionCode.PASS;
                NotifyCompleted((int)TaskCompletionCode.PASS);
            }catch (Exception e) {
                string message = e.Message;
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
                return;
            }
        }

        /// <summary>
        /// On success errorMessage is "", not null, so callers should test it with
        /// string.IsNullOrEmpty. The return value is null on every path.
        /// </summary>
        public override ArrayList RunSync(out string errorMessage) {
            errorMessage = "";
            try {
                mDOM.Save(mFileName);
                completionCode = (int)TaskCompletionCode.PASS;
                NotifyCompleted((int)TaskCompletionCode.PASS);
            }catch (Exception e) {
                errorMessage = e.Message;
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
                return null;
            }
            return null;
        }

    }
}
