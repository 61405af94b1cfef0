/*
 * Redeploys a web service from new content, then restarts the application so the change applies.
 * The constructor has the provider set up the redeploy procedure with the file name, content and
 * group. RunSync runs it on the connection from IBMWSUtils.getEnableInfo. A returned URL counts as
 * success. Otherwise the task reports the procedure's return code and message. Run does nothing.
 */
using System;
using System.Collections;
using System.Data;

using IBM.Data.Tools;
using IBM.Data.Tools.Task;
using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
namespace IBM.Data.Tools.Task.Common {
  public class TaskReplaceWebService : Task {
    public string outMsg;
    public int outRc;
    public string url;

    internal VSCommand dCmd;
    internal VSConnection mVSConn;

    public TaskReplaceWebService(string dadxFileName,
                                string dadxContent,
                                string group,
                                VSConnection vsConn,
                                TaskServer taskServer,
                                TaskManager taskManager,
                                int taskType) : base(taskServer, null, taskManager, taskType) {
      dCmd = vsConn.CreateCommand("select dummy from dummy", CommandType.StoredProcedure);
      dCmd.DbCommandInst.CommandType = CommandType.StoredProcedure;
      // The same dCmd object is set up again later in RunSync for stopping and starting the
      // application. After that it no longer holds the redeploy parameters.
      vsConn.VsProviderInst.SetupParams_IBMWSRedeploy(dadxFileName, dadxContent, group, vsConn, ref dCmd);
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
          dCmd.DbCommandInst.Connection = vsConn.DbConnectionInst;
          vsConn.ExecuteCommand(dCmd);
          executed = true;
        }
      }

      if(!executed) {
        errorMessage = "No enabled connection was found; the web service was not replaced.";
        VSServiceProvider.OutputManagerInst.AddMessage(errorMessage);
        return null;
      }
      // Success is judged only by a non-empty url output parameter. The value is kept in the url
      // field, which the URL property exposes.
      url = dCmd.DbCommandInst.Parameters["url"].Value.ToString();
      if(string.IsNullOrEmpty(url)) {
        //error on replace
        outRc = Convert.ToInt32(dCmd.DbCommandInst.Parameters["outrc"].Value);
        errorMessage = dCmd.DbCommandInst.Parameters["outmsg"].Value.ToString();
        errorMessage += "outRc:" + outRc;
        VSServiceProvider.OutputManagerInst.AddMessage(errorMessage);
      } else {
        //everything worked out fine, now stop the app and start it up again
        //so changes can take place
        vsConn.VsProviderInst.SetupParams_IBMWSStopApp( ref dCmd);
        dCmd.ExecuteCommand();
        vsConn.VsProviderInst.SetupParams_IBMWSStartApp(ref dCmd);
        dCmd.ExecuteCommand();
      }
      return null;
    }
  }
}
