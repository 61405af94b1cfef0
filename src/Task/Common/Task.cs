/*
 * A base class for units of work that report data sets, text messages and a completion code to
 * subscribers through three delegate chains whose handlers return bool. The constructor registers
 * the task with an optional TaskManager and gives it a GUID string, and NotifyCompleted raises the
 * completion event and unregisters it. RunAsync runs the overridable Run on a thread-pool thread
 * through delegate BeginInvoke. When Run returns, AsyncCompleted calls NotifyCompleted with the
 * current completionCode, but only if NotifyCompleted has not already been called on this task.
 */
using System;
using System.Collections;
using System.Data;

namespace IBM.Data.Tools.Task.Common
{
	public class Task
	{
		TaskManager _taskManager = null;
		TaskRequestorBase _requestor = null;
		TaskServer _taskServer = null;
		private string _title = null;
		/// <summary>
		/// Assigned once in the constructor in "B" format, meaning 32 hex digits with hyphens
		/// inside braces, 38 characters in all.
		/// </summary>
		private string _GUID;
		private int _type;
		/// <summary>
		/// Every DataSet passed to AddResultSet is kept here in arrival order, besides being raised
		/// to subscribers.
		/// </summary>
		private ArrayList _resultsSets = new ArrayList();
		private ArrayList _Messages = new ArrayList();
		private ArrayList _Listeners = new ArrayList();
		private ArrayList _errorMessages = new ArrayList();
		/// <summary>
		/// Protected so that a subclass's Run can set it before returning. AsyncCompleted then
		/// reports it.
		/// </summary>
		protected int completionCode = 0;
		/// <summary>
		/// Set by NotifyCompleted and never cleared. AsyncCompleted checks it so that a Run which
		/// notified itself is not reported a second time.
		/// </summary>
		private bool _notified = false;

		/// <summary>
		/// Wraps Run. BeginInvoke and EndInvoke must be called on this same delegate instance.
		/// </summary>
		private TaskDelegate _SwissArmyKnife = null;
		private AsyncCallback _SubroutineDone = null; 
		
		public virtual void SetTaskTitle(string title)
		{
			_title = title;
		}
		
		public virtual string GetTaskTitle()
		{
			return _title;
		}

		public string GetGuid()
		{
			return _GUID;
		}
		
		/// <summary>
		/// A handler that returns false stops delivery to the handlers after it in the chain. See
		/// OnResult.
		/// </summary>
		public delegate bool ResultsetEventHandler(Object sender, ResultsetEventArgs eventData);
		protected event ResultsetEventHandler resultSetEvent;
		/// <summary>
		/// Message Event
		/// </summary>
		public delegate bool MessageEventHandler(Object sender, MessageEventArgs eventData);
		protected event MessageEventHandler messageEvent;
		/// <summary>
		/// Task Completed Event
		/// </summary>
		public delegate bool TaskCompletedHandler(Object sender, TaskCompletedEventArgs eventData);
		protected event TaskCompletedHandler taskCompletedEvent;

		/// <summary>
		/// Exposes the backing delegate directly. Setting it replaces the whole chain, while +=
		/// through the property appends to it.
		/// </summary>
		public ResultsetEventHandler ResultSetEvent
		{
			get 
			{
				return resultSetEvent;
			}
			set
			{
				resultSetEvent = value;
			}
		}

		public MessageEventHandler MessageEvent
		{
			get
			{
				return messageEvent;
			}
			set
			{
				messageEvent = value;
			}
		}

		public TaskCompletedHandler TaskCompletedEvent
		{
			get
			{
				return taskCompletedEvent;
			}
			set
			{
				taskCompletedEvent = value;
			}
		}

		public TaskRequestorBase Requestor
		{
			get
			{
				return _requestor;
			}
		}
		public int Type
		{
			get
			{
				return _type;
			}
		}

		/// <summary>
		/// AddTask is called before _GUID is assigned, so GetGuid returns null during that call.
		/// </summary>
		public Task(TaskServer taskServer, TaskRequestorBase taskRequestorBase, TaskManager taskManager, int taskType)
		{
			_SwissArmyKnife = new TaskDelegate(Run);
			_SubroutineDone = new AsyncCallback(AsyncCompleted);
			_type = taskType;
			_taskServer = taskServer;
			_requestor = taskRequestorBase;
			_taskManager = taskManager;
			if (_taskManager != null)
				_taskManager.AddTask(this);
			completionCode = 0;

			//create a Guid for this instance
			System.Guid g = System.Guid.NewGuid();
			_GUID = g.ToString("B");
		}

		public virtual void AddListener(TaskListener newListener)
		{
		}
	
		public void RemoveListener(TaskListener oldListener)
		{
		}

		/// <summary>
		/// Cancel this operation.
		/// </summary>
		public virtual void Cancel()
		{
			// Default implementation for Non-Command Line tool related Tasks - nothing to do
		}

		public void AddResultSet(DataSet newDS)
		{
			_resultsSets.Add(newDS);
			ResultsetEventArgs e = new ResultsetEventArgs(newDS);
			this.OnResult(e);
		}

		public void AddMessage(string message)
		{
			_Messages.Add(message);
			MessageEventArgs e = new MessageEventArgs(message);
			this.OnMessage(e);
		}
		
		/// <summary>
		/// The parameter shadows the completionCode field and leaves it unchanged. The flag is set
		/// before the handlers run, and the task leaves the manager only after they return.
		/// </summary>
		public void NotifyCompleted(int completionCode)
		{
			_notified = true;
			TaskCompletedEventArgs e = new TaskCompletedEventArgs(completionCode);
			this.OnTaskCompleted(e);
			if (_taskManager != null)
			{
				_taskManager.RemoveTask(this);
			}
		}

		public virtual ArrayList RunSync(out string errorMessage)
		{
			errorMessage = null;
			return null;
		}

		public virtual void Run()
		{
			//This should be overridden in the specific task
		}

		/// <summary>
		/// Returns at once. Run, AsyncCompleted and every event raised from them execute on a
		/// thread-pool thread, not on the caller's thread.
		/// </summary>
		public virtual void RunAsync()
		{
			if (_SubroutineDone == null)
			{
				return;
			}
			// beginInvoke into own method and delegate completion callback
			_SwissArmyKnife.BeginInvoke(_SubroutineDone, this);
		}
		/// <summary>
		/// Reports the completionCode field as it stands once Run returns, unless Run has
		/// reported completion itself. A Run that throws is reported as a failure.
		/// </summary>
		private void AsyncCompleted( IAsyncResult ar)
		{
			Task t = (Task)ar.AsyncState;
			try
			{
				// EndInvoke rethrows any exception Run threw, so a throwing Run becomes FAIL here.
				_SwissArmyKnife.EndInvoke(ar);
			}
			catch
			{
				completionCode = (int)TaskCompletionCode.FAIL;
			}
			if (!_notified)
				this.NotifyCompleted(CompletionCode);
		}
		
		public virtual void OnResult(ResultsetEventArgs eventData)
		{
			if (this.ResultSetEvent == null)
			{
				return;
			}
			// Each handler receives this task as the sender.
			Object[] objArray1 = {this, eventData};
			bool ret = false;
			// Handlers run in subscription order. With three handlers where the second returns
			// false, the third is never called. An exception in a handler reaches the caller
			// wrapped in TargetInvocationException.
			foreach (Delegate OneEvent in this.ResultSetEvent.GetInvocationList())
			{
				ret = (bool)OneEvent.DynamicInvoke(objArray1);
				if (!ret)
				{
					break;
				}
			}
		}

		public virtual void OnMessage(MessageEventArgs eventData)
		{
			if (MessageEvent == null)
			{
				return;
			}
			Object[] objArray1 = {this, eventData};
			bool ret = false;
			foreach (Delegate OneEvent in this.MessageEvent.GetInvocationList())
			{
				ret = (bool)OneEvent.DynamicInvoke(objArray1);
				if (!ret)
				{
					break;
				}
			}
		}

		public virtual void OnTaskCompleted(TaskCompletedEventArgs eventData)
		{
			if (TaskCompletedEvent == null)
			{
				return;
			}
			Object[] objArray1 = {this, eventData};
			bool ret = false;
			foreach (Delegate OneEvent in this.TaskCompletedEvent.GetInvocationList())
			{
				ret = (bool)OneEvent.DynamicInvoke(objArray1);
				if (!ret)
				{
					break;
				}
			}
		}

		public int CompletionCode
		{
			get
			{
				return completionCode;
			}
		}

		// Define the delegate.
		private delegate void TaskDelegate();
	}
}
