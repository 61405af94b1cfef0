using System;
using System.Collections;
using System.Diagnostics;
using IBM.Data.Tools;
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
    /// TaskExecuteCommand completes.
    /// </summary>
    public class TaskExecuteCommand : Task {

        private string mCmdName = null;
        private string mCmdArgs = null;

        public string CmdName
        {
            get
            {
                return mCmdName;
            }
        }

        public string CmdArgs
        {
            get
            {
                return mCmdArgs;
            }
        }

        public TaskExecuteCommand( string cmdName,
                                    string cmdArgs,
                                    TaskServer taskServer,
                                    TaskRequestorBase taskRequestorBase,
                                    TaskManager taskManager,
                                    int taskType) : base(taskServer, taskRequestorBase, taskManager, taskType)  {
            mCmdName = cmdName;
            mCmdArgs = cmdArgs;
            AddListener(taskRequestorBase);
        }

        /// <summary>
        /// Same rule as the other tasks: listeners whose direct base type is the named
        /// TaskRequestor class receive no message events.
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
        /// Failure is judged only by the error text returned from executeCommand, not by the
        /// process exit code.
        /// </summary>
        public override void Run()  {
            string err = "";
            string[] msgParams;

            try {
                this.executeCommand(out err);
                if(string.IsNullOrEmpty(err)) {
                    completionCode = (int)TaskCompletionCode.PASS;
                    NotifyCompleted((int)TaskCompletionCode.PASS);
                }else {
                    completionCode = (int)TaskCompletionCode.FAIL;
                    // Completion is signalled before the error text is added, so a listener that
                    // stops listening on completion may not see that message.
                    NotifyCompleted((int)TaskCompletionCode.FAIL);
                    AddMessage(err);
                }
            }catch (Exception e) {
                msgParams = new string[1];
                msgParams[0] = e.Message;
                AddMessage(CNLS.loadString("GeneralErrorWindow", msgParams));
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
        }

        /// <summary>
        /// Always returns null; the outcome is carried in errorMessage, which is null or empty on
        /// success.
        /// </summary>
        public override ArrayList RunSync(out string errorMessage) {
            errorMessage = null;
            string[] msgParams;
            try {
                this.executeCommand(out errorMessage);
                if(string.IsNullOrEmpty(errorMessage)) {
                    completionCode = (int)TaskCompletionCode.PASS;
                    NotifyCompleted((int)TaskCompletionCode.PASS);
                }else {
                    completionCode = (int)TaskCompletionCode.FAIL;
                    NotifyCompleted((int)TaskCompletionCode.FAIL);
                    AddMessage(errorMessage);
                }
            }catch (Exception e) {
                errorMessage = e.Message;
                msgParams = new string[1];
                msgParams[0] = e.Message;
                AddMessage(CNLS.loadString("GeneralErrorWindow", msgParams));
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            return null;
        }


        /// <summary>
        /// Returns without starting anything and with a null error when the command name is null
        /// or empty; a command without arguments is started with none.
        /// </summary>
        public void executeCommand(out string errorMessage) {

            string[] msgParams;
            errorMessage = null;
            try {
                if (string.IsNullOrEmpty(mCmdName)) return;
                ProcessStartInfo info = new ProcessStartInfo();
                
                info.FileName = mCmdName;

                info.Arguments = mCmdArgs;
                // Output redirection requires UseShellExecute to be false.
                info.UseShellExecute = false;
                info.ErrorDialog = false;

                // By redirecting standard output, the option of
                // window hiding is disabled
                info.RedirectStandardOutput = true;

                // Set CreateNoWindow to true in order for the dos window to be hidden 
                // while redirecting the output
                info.CreateNoWindow = true;
                Process proc = Process.Start(info);
                // Standard output is read to the end before waiting; waiting first could block
                // forever once the child fills the output pipe.
                proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();
            }catch (Exception e) {
                msgParams = new string[1];
                msgParams[0] = e.Message;
                errorMessage = CNLS.loadString("GeneralErrorWindow", msgParams);
            }
        }

    }
}
