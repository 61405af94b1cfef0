using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace IBM.Data.Tools.Task.Common 
{
	public class TaskManager
	{
		public delegate bool AddTaskHandler(object sender, AddRemoveTaskEventArgs eventData);

		public delegate bool RemoveTaskHandler(object sender, AddRemoveTaskEventArgs eventData);

		ArrayList listeners;
		ArrayList servers;
		ArrayList tasks;
		/// <summary>
		/// Single shared instance; only the first createTaskManager call decides whether a listener
		/// is attached.
		/// </summary>
		private static TaskManager taskManager = null;

		// The Add Task Event could be declared later anytime, how about StatementProcessor
		protected event AddTaskHandler addTaskEvent = null;

		public AddTaskHandler AddTaskEvent
		{
			get
			{
				return addTaskEvent;
			}
			set
			{
				addTaskEvent = value;
				
			}
		}

		// The Remove Task Event could be declared later anytime, how about Task Requestor
		protected event RemoveTaskHandler removeTaskEvent = null;
		
		public RemoveTaskHandler RemoveTaskEvent
		{
			get
			{
				return removeTaskEvent;
			}
			set
			{
				removeTaskEvent = value;	
			}
		}

		private TaskManager(TaskListener listener)
		{
			this.listeners = new ArrayList();
			this.servers = new ArrayList();
			tasks = new ArrayList();
			if ( listener != null )
				AddListener(listener);
		}

		/// <summary>
		/// Create a task manager without any listener
		/// DO NOT USE IT IF THERE IS A TASK REQUESTOR, Only Task Service DOES THIS
		/// </summary>
		/// <returns></returns>
		public static TaskManager createTaskManager()
		{
			if ( taskManager == null)
				taskManager = new TaskManager(null);
			return	taskManager;
		}

		/// <summary>
		/// Create a task managerg with task requestor
		/// </summary>
		/// <param name="listener"></param>
		/// <returns></returns>
		public static TaskManager createTaskManager(TaskRequestorBase listener)
		{
			// If the manager already exists, this listener is ignored; call AddListener to attach
			// it afterwards.
			if ( taskManager == null)
				taskManager = new TaskManager(listener);
			return	taskManager;
		}

		public void AddListener(TaskListener listener)
		{
			if( listener != null )
			{
					// HACK -- Just hook up the Add/Remove Task Event
					this.AddTaskEvent += new AddTaskHandler(listener.TaskAdded);
					this.RemoveTaskEvent += new RemoveTaskHandler(listener.TaskRemoved);
			}
		}

		public void RemoveListener(TaskListener oldListener)
		{
			// Removes from the listeners list and unhooks the handlers hooked in AddListener.
			listeners.Remove(oldListener);
			if( oldListener != null )
			{
					this.AddTaskEvent -= new AddTaskHandler(oldListener.TaskAdded);
					this.RemoveTaskEvent -= new RemoveTaskHandler(oldListener.TaskRemoved);
			}
		}

		public void AddServer(TaskServer newServer)
		{			
			servers.Add(newServer);
		}

		public void RemoveServer(TaskServer oldServer)
		{
			servers.Remove(oldServer);
		}

		/// <summary>
		/// Returns the first registered server whose type matches, or null when none does.
		/// </summary>
		public TaskServer LookupServer(int serverType)
		{
			TaskServer result = null;
			foreach(TaskServer server in servers)
			{
				if(server.GetTaskServerType() == serverType)
				{
					result = server;
					break;
				}
			}
			return result;
		}
		public void AddTask(Task newTask)
		{
			tasks.Add(newTask);
			
			AddRemoveTaskEventArgs eventData = new AddRemoveTaskEventArgs(newTask);
			OnAddTask(eventData);
		}

		/// <summary>
		/// The task is taken out of the tasks list, and the result is always true whatever the
		/// handlers return.
		/// </summary>
		public bool RemoveTask(Task oldTask)
		{
			bool ret = true;
			tasks.Remove(oldTask);
			AddRemoveTaskEventArgs eventData = new AddRemoveTaskEventArgs(oldTask);
			OnRemoveTask(eventData);
			return ret;
		}
		
		public virtual void OnAddTask(AddRemoveTaskEventArgs eventData)
		{			
			bool taskAdded = false;
			object[] arguments = new object[]{this, eventData};

			// Tell any remote objects about this change as well
			if (AddTaskEvent != null)
			{
				// Handlers are called in subscription order, and the first one that returns false
				// stops the rest from being told.
				foreach( AddTaskHandler _addTask in AddTaskEvent.GetInvocationList() )
				{				
					taskAdded = (bool) _addTask.DynamicInvoke(arguments);
					if (!taskAdded)
					{
						break;
					}
				}
			}
		}

		public virtual void OnRemoveTask(AddRemoveTaskEventArgs eventData)
		{			
			bool taskRemoved = false;
			object[] arguments = new object[]{this, eventData};


			// Tell any remote objects about this change as well
			if (RemoveTaskEvent != null)
			{
				// Same early stop as OnAddTask: a handler returning false hides the removal from
				// later handlers.
				foreach( RemoveTaskHandler _removeTask in RemoveTaskEvent.GetInvocationList() )
				{
					taskRemoved = (bool) _removeTask.DynamicInvoke(arguments);
					if (!taskRemoved)
					{
						break;
					}
				}
			}
		}
	
	}

	/// <summary>
	/// Defines the event data for TaskRequestor.Add/RemoveTask events
	/// </summary>
	public class AddRemoveTaskEventArgs : EventArgs
	{
		public readonly Task NewTask;

		public AddRemoveTaskEventArgs(Task task)
		{
			this.NewTask = task;
		}

	}
}
