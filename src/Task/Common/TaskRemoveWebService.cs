/*
 * Removes a deployed web service by running a provider-configured stored procedure. The
 * constructor has the provider fill in the command for the given group and file name. RunSync runs
 * that command on the connection returned by IBMWSUtils.getEnableInfo and reports a nonzero return
 * code through the output manager. Run does nothing, so all work happens in RunSync.
 */
using System;
using System.Data;
using System.Collections;
using IBM.Data.Tools;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Task;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.Task.Common {
  public class TaskRemoveWebService : Task {
    public string outMsg;
    public int outRc;
    public string url;

    internal VSCommand dCmd;
    internal VSConnection mVSConn;

    public TaskRemoveWebService(string dadxFileName,
                              string group,
                              VSConnection vsConn,
                              TaskServer taskServer,
                              TaskManager taskManager,
                              int taskType) : base(taskServer, null, taskManager, taskType) {
      // The command is created as a stored procedure. SetupParams_IBMWSDelete then fills in the
      // group and file name on it through ref.
      dCmd = vsConn.CreateCommand("select dummy from dummy",CommandType.StoredProcedure);
      dCmd.DbCommandInst.CommandType = CommandType.StoredProcedure;
      vsConn.VsProviderInst.SetupParams_IBMWSDelete(group, dadxFileName, vsConn, ref dCmd);
      mVSConn = vsConn;
    }

    public override void AddListener(TaskListener listener) {
      if(listener == null) return;
      String baseClass = listener.GetType().BaseType.ToString();
      if(String.Compare(baseClass, "IBM.Data.Tools.db2vtask.TaskRequestor") != 0) {
        TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
        ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
        MessageEvent += new MessageEventHandler(listener.TaskMessageAdded);
      }else {
        TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
        ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
      }
    }
    
    public string URL {
      get {
        return url;
      }
    }

    /// <summary>
    /// Calling Run has no effect and sends no completion; callers must use RunSync.
    /// </summary>
    public override void Run() {
      return;
    }

    public override ArrayList RunSync(out string errorMessage) {

      VSConnection vsConn;
      errorMessage = null;
      bool executed = false;
      // When no enabled connection is found the procedure is not run, and an error is reported
      // instead of reading the output parameters.
      if(IBMWSUtils.getEnableInfo(out vsConn)) {
        if(vsConn != null) {
          // The command runs on the connection from getEnableInfo, not on the one given to the
          // constructor.
          dCmd.DbCommandInst.Connection = vsConn.DbConnectionInst;
          vsConn.ExecuteCommand(dCmd);
          executed = true;
        }
      }

      if(!executed) {
        errorMessage = "No enabled connection was found; the web service was not removed.";
        VSServiceProvider.OutputManagerInst.AddMessage(errorMessage);
        return null;
      }

      // This is read only after a successful execution. For example, an outmsg of "not found" with
      // an outrc of 5 gives the errorMessage "not foundoutRc:5". An outrc of 0 leaves errorMessage
      // null.
      outRc = Convert.ToInt32(dCmd.DbCommandInst.Parameters["outrc"].Value);

      if(outRc != 0) {
        errorMessage = dCmd.DbCommandInst.Parameters["outmsg"].Value.ToString();
        errorMessage += "outRc:" + outRc;
        if(!string.IsNullOrEmpty(errorMessage)) {
          VSServiceProvider.OutputManagerInst.AddMessage(errorMessage);
        }
      }
      return null;
    }
  }
}
