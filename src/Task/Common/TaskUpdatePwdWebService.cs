/*
 * Wraps a stored-procedure call that updates a web service password for a group as a task. The
 * constructor prepares the command on the given connection; RunSync runs it on a connection from
 * IBMWSUtils.getEnableInfo, then reads the url output and, when it has no value, reads outrc and
 * outmsg to build an error message. Run does nothing, so the work happens only through RunSync.
 */
using System;

using System.Collections;
using System.Data;

using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Task.Common 
{
	public class TaskUpdatePwdWebService : Task
	{
		internal IBM.Data.Tools.Provider.Common.VSCommand m_updatePwdWebServiceCommand;
		internal IBM.Data.Tools.Provider.Common.VSConnection m_conn;

		public TaskUpdatePwdWebService(string group,string password,IBM.Data.Tools.Provider.Common.VSConnection vsConn,TaskServer taskServer,TaskManager taskManager,int taskType):base (taskServer,null,taskManager,taskType)
		{
			m_updatePwdWebServiceCommand=vsConn.CreateCommand("select dummy from dummy",CommandType.StoredProcedure);
			m_updatePwdWebServiceCommand.DbCommandInst.CommandType = CommandType.StoredProcedure;
			// The provider configures the command's parameters for the group and password; RunSync
			// later reads the url, outrc and outmsg parameters from this same command.
			vsConn.VsProviderInst.SetupParams_IBMWSUpdatePwd(group,password,vsConn,ref m_updatePwdWebServiceCommand);
			m_conn=vsConn;
		}

		/// <summary>
		/// Listeners whose direct base type is the db2vtask TaskRequestor type get completion and
		/// result set events only; all others also receive messages.
		/// </summary>
		public override void AddListener(TaskListener listener)
		{
			if( listener == null )
			{
				return;
			}

			String typeName =listener.GetType().BaseType.ToString();
			
			if( typeName.Equals("IBM.Data.Tools.db2vtask.TaskRequestor") )
			{
				TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
				ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
			}  else {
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
		}


		/// <summary>
		/// Run the command syncrhonously, called by Task Synchronizer only
		/// </summary>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public override System.Collections.ArrayList RunSync(out string errorMessage)
		{
			IBM.Data.Tools.Provider.Common.VSConnection conn = null;
			errorMessage = null;
			// If getEnableInfo returns false or a null connection, the command is not executed but
			// its output parameters are still read below.
			if( IBM.Data.Tools.Utilities.Common.IBMWSUtils.getEnableInfo(out conn) )
			{
				if( conn != null )
				{
					m_updatePwdWebServiceCommand.DbCommandInst.Connection = conn.DbConnectionInst;
					conn.ExecuteCommand(m_updatePwdWebServiceCommand);
				}
			}
			url=m_updatePwdWebServiceCommand.DbCommandInst.Parameters["url"].Value.ToString();
			if( !IBM.Data.Tools.db2vcxml.StringUtil.hasValue(url) )
			{
				outRc=Convert.ToInt32(m_updatePwdWebServiceCommand.DbCommandInst.Parameters["outrc"].Value);
				errorMessage=m_updatePwdWebServiceCommand.DbCommandInst.Parameters["outmsg"].Value.ToString();
				// The code is appended with no separator: an outmsg of "Failed" with an outrc of 5
				// gives "FailedoutRc:5".
				errorMessage= errorMessage +"outRc:"+outRc.ToString();
				IBM.Data.Tools.Provider.Package.Common.VSServiceProvider.OutputManagerInst.AddMessage(errorMessage);
			}
			// Returns null on every path; callers read the outcome from errorMessage, which stays
			// null when a url came back, and from URL.
			return null;
		}

		public string outMsg;
		public int outRc;
		public string url;

	}
}
