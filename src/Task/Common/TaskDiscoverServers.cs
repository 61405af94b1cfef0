/*
 * Fetches discovered server instances from a VSDiscoveryServers object and delivers them as a task
 * result. Run posts a progress message, then either adds the data set and reports PASS, or reports
 * FAIL if the data is empty or anything throws. Run calls NotifyCompleted itself, so
 * AsyncCompleted adds no second notification. The constructor that takes a requestor subscribes it
 * to the task's events, and the other constructor leaves subscription to the caller.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Web.Services.Protocols;

using EnvDTE;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package;

using System.DirectoryServices;

using IBM.Data.Tools.Utilities.Common;


namespace IBM.Data.Tools.Task.Common
{
	public class TaskDiscoverServers : Task
	{
		private VSDiscoveryServers		_vsDiscovery = null;

		public VSDiscoveryServers VsDiscoveryInst
		{
			get
			{
				return _vsDiscovery;
			}
			set
			{
				_vsDiscovery = value;
			}
		}
		
		public TaskDiscoverServers(VSDiscoveryServers vsDiscovery, TaskServer taskServer, TaskRequestorBase taskRequestorBase, TaskManager taskManager, int taskType) : base (taskServer, taskRequestorBase, taskManager, taskType)
				{
					_vsDiscovery = vsDiscovery;
					//register listener (the requestor) with this task instance
					AddListener(taskRequestorBase);
				}

		public TaskDiscoverServers(VSDiscoveryServers vsDiscovery, TaskServer taskServer, TaskManager taskManager, int taskType) : base (taskServer, null, taskManager, taskType)
				{
					_vsDiscovery = vsDiscovery; 
				}

		public override void AddListener(TaskListener listener)
		{
			if (listener == null)
			{
				return;
			}
			// A listener whose immediate base type matches this name exactly gets completion and
			// result-set handlers but no message handler.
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

		public override void Run()
		{
			try
			{
				AddMessage(CNLS.loadString("TaskGettingInstances"));
				DataSet resultDS = _vsDiscovery.GetDiscoveredObjectDataSet();
				// Only the first table counts. A data set whose first table is empty fails even
				// when a later table has rows.
				if (resultDS == null || resultDS.Tables.Count == 0 || resultDS.Tables[0].Rows.Count == 0)
				{
					AddMessage(CNLS.loadString("TaskErrorRetrievingInstances"));
					completionCode = (int)TaskCompletionCode.FAIL;
					NotifyCompleted(completionCode);
				}
				else
				{
					AddResultSet(resultDS);
					AddMessage(CNLS.loadString("TaskRetrievedInstances"));
					completionCode = (int)TaskCompletionCode.PASS;
					NotifyCompleted(completionCode);
				}
			}
			catch (Exception)
			{
				AddMessage(CNLS.loadString("TaskErrorRetrievingInstances"));
				completionCode = (int)TaskCompletionCode.FAIL;
				NotifyCompleted(completionCode);
			}
		}
	}
}
