/*
 * Base task server that stores an integer server type, builds tasks bound to itself, and answers
 * task manager events with do-nothing defaults.
 */
using System.ComponentModel.Design;

namespace IBM.Data.Tools.Task.Common
{
	public class TaskServer : TaskListener
	{
		private int m_serverType;
		protected TaskServer(int serverType)
		{
			m_serverType = serverType;
		}
		public int GetTaskServerType()
		{
			return m_serverType;
		}
		
		/// <summary>
		/// Hands this server to the new task along with the requestor, manager and type.
		/// </summary>
		protected virtual Task CreateTask(int taskType, TaskRequestor taskRequestor, TaskManager taskManager)
		{
			return new Task(this, taskRequestor, taskManager, taskType);
		}

		public override void TaskManagerShuttingDown(TaskManager taskManager)
		{
		}

		public virtual void TaskAdded(TaskManager taskManager, Task newTask)
		{
			return;
		}

		/// <summary>
		/// Returning true lets every pending removal go ahead.
		/// </summary>
		public override bool TaskRemovePending(TaskManager taskManager, Task oldTask)
		{
			return true;
		}

		public virtual void TaskRemoved(TaskManager taskManager, Task oldTask)
		{
			return;
		}
	}
}
