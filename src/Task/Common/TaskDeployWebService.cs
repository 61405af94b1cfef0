/*
 * Deploys a web service from a file name and its content by preparing a stored-procedure command
 * in the constructor and executing it in RunSync. RunSync executes it on the connection returned
 * by IBMWSUtils.getEnableInfo. If the command's "url" output is non-empty, RunSync reuses the same
 * command to run a stop and then a start procedure. Otherwise it builds an error text from the
 * "outmsg" and "outrc" outputs and posts it to the output manager. Run is empty, so RunAsync only
 * raises completion with code 0.
 */
using System;
using System.Collections;
using System.Data; 
using System.Windows.Forms;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.db2vcxml;

namespace IBM.Data.Tools.Task.Common
{
	public class TaskDeployWebService : Task
	{
		public string	outMsg		= null;
		public int		outRc		= 0;
		public string	url			= null;

		internal VSConnection	VSConn	= null;
		internal IBM.Data.Tools.Provider.Common.VSCommand deployCommand	= null;

		public TaskDeployWebService( string dadxFileName, string dadxContent, IBM.Data.Tools.Provider.Common.VSConnection vsConn, TaskServer taskServer, TaskManager taskManager, int taskType) : base (taskServer, null, taskManager, taskType)
		{
			deployCommand = vsConn.CreateCommand( "select dummy from dummy", System.Data.CommandType.StoredProcedure);
			deployCommand.DbCommandInst.CommandType = System.Data.CommandType.StoredProcedure;
			// The command is passed by ref, so this call may replace it as well as fill in its
			// parameters.
			vsConn.VsProviderInst.SetupParams_IBMWSDeploy(dadxFileName, dadxContent, vsConn, ref deployCommand);
			VSConn = vsConn;
		}

		public override void AddListener(TaskListener listener)
		{
			if (listener == null)
			{
				return;
			}
			// The comparison uses only the immediate base type and is case-sensitive. A listener
			// whose base type matches gets no message handler.
			String baseName = listener.GetType().BaseType.ToString();
			if (String.Compare(baseName, "IBM.Data.Tools.db2vtask.TaskRequestor", false) == 0)
			{
				TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
				ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
			}
			else
			{
				TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
				ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
				MessageEvent += new MessageEventHandler(listener.TaskMessageAdded);
			}
		}
		public string URL
		{
			get
			{
				return url;
			}
		}
		public override void Run()
		{
			// Ignore this - we want just RunSync to deal with the WSDEPLOY properly.
		}
		public override ArrayList RunSync(out string errorMessage)
		{
			VSConnection wsVsConn = null;
			errorMessage = null;

			if (IBMWSUtils.getEnableInfo(out wsVsConn))
			{
				if (wsVsConn != null)
				{
					// The command is rebound from the connection given at construction to the
					// connection returned here.
					deployCommand.DbCommandInst.Connection = wsVsConn.DbConnectionInst;
					wsVsConn.ExecuteCommand(deployCommand);
				}
			}

			// Read even when getEnableInfo returned false and nothing was executed.
			url = deployCommand.DbCommandInst.Parameters["url"].Value.ToString();
			if (StringUtil.hasValue(url))
			{
				// Each setup call reconfigures the same command object, so the stop must finish
				// before the start is set up.
				wsVsConn.VsProviderInst.SetupParams_IBMWSStopApp(ref deployCommand);
				deployCommand.ExecuteCommand();
				wsVsConn.VsProviderInst.SetupParams_IBMWSStartApp(ref deployCommand);
				deployCommand.ExecuteCommand();
			}
			else
			{
				outRc = Convert.ToInt32(deployCommand.DbCommandInst.Parameters["outrc"].Value);
				errorMessage = deployCommand.DbCommandInst.Parameters["outmsg"].Value.ToString();
				// Appended with no separator. For example, "msg" with outrc -1 gives
				// "msgoutRc:-1".
				errorMessage += @"outRc:"+outRc.ToString();
				VSServiceProvider.OutputManagerInst.AddMessage(errorMessage);
			}
			// The deployed address is exposed through the URL property, not through this return
			// value.
			return null;
		}
	}
}
