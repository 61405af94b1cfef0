namespace IBM.Data.Tools.Task.Common
{
	/// <summary>
	/// Summary description for TaskListener.
	/// </summary>
	public class TaskListener
	{
		public TaskListener()
		{
		}

		
		/// <summary>
		/// Check to see with event was completed
		/// </summary>
		public virtual bool TaskCompleted(object sender, TaskCompletedEventArgs eventData)
		{
			// Every default handler returns true, so a listener that overrides nothing accepts
			// each notification.
			return true;
		}
		
		/// <summary>
		/// Check to see what result set was completed
		/// </summary>
		public virtual bool TaskResultSetAdded(object sender, ResultsetEventArgs eventData)
		{
			return true;
		}
		
		/// <summary>
		/// Check to see what message was completed
		/// </summary>
		public virtual bool TaskMessageAdded(object sender, MessageEventArgs eventData)
		{
			return true;	
		}
		
		/// <summary>
		/// The TaskManager is going to shutdown, so start cleaning up.
		/// </summary>
		public virtual void TaskManagerShuttingDown(TaskManager taskManager)
		{
		}
		
		/// <summary>
		/// Called when a task has been added.
		/// </summary>
		public virtual bool TaskAdded(object sender, AddRemoveTaskEventArgs eventData)
		{
			return true;
		}

		/// <summary>
		/// Called before TaskRemoved when requesting a task to be removed.  Return
		/// false if you need to steal the task back and redo it.
		/// </summary>
		public virtual bool TaskRemovePending(TaskManager taskManager, Task oldTask)
		{
			// true lets the pending removal proceed; false keeps the task so it can be redone.
			return true;
		}

		/// <summary>
		/// This TaskRequestor is no longer in the task manager.
		/// </summary>
		public virtual bool TaskRemoved(object sender, AddRemoveTaskEventArgs eventData)
		{
			// Default acknowledgement; subclasses override to react once the task is gone.
			return true;
		}
		
	} // End of class
} // End of namespace
