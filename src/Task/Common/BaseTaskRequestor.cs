namespace IBM.Data.Tools.Task.Common
{
	/// <summary>
	/// This class is a tool to help create TaskRequestors.  It provides empty default handling
	/// for the notifications a TaskManager sends to its requestors.
	/// </summary>
	public class TaskRequestorBase : TaskListener
	{
	
		public TaskRequestorBase()
		{
			
		}	
		/// <summary>
		/// Nothing is released here; subclasses that hold resources override this.
		/// </summary>
		public override void TaskManagerShuttingDown(TaskManager taskManager)
		{
		}

		/// <summary>
		/// This overload takes a TaskManager and Task and does not override
		/// TaskListener.TaskAdded(object, AddRemoveTaskEventArgs); both exist side by side.
		/// </summary>
		public virtual void TaskAdded(TaskManager taskManager, Task newTask)
		{
		}

		/// <summary>
		/// Called before TaskRemoved when requesting a task to be removed.  Return
		/// false if you need to steal the task back and redo it.
		/// </summary>
		/// <param name="oldTask"></param>
		/// <returns></returns>
		public override bool TaskRemovePending(TaskManager taskManager, Task oldTask)
		{
			// Returning true lets the removal go ahead; override to return false to keep the task.
			return true;
		}

		/// <summary>
		/// This TaskRequestor is no longer in the task manager.
		/// </summary>
		/// <param name="oldTask"></param>
		public virtual void TaskRemoved(TaskManager taskManager, Task oldTask)
		{
		}
	}

	/// <summary>
	/// Just a blank implememtation of TaskRequestor.
	/// 
	/// This class will not work alone as it doesn't make a request.
	/// </summary>
	public class TaskRequestor : TaskRequestorBase
	{
		/// <summary>
		/// Adds no behaviour; every notification keeps the empty default of TaskRequestorBase.
		/// </summary>
		public TaskRequestor() : base() {}
	}
}
