namespace IBM.Data.Tools.Task.Common
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using IBM.Data.Tools.Provider.Common;
	///<summary>
	/// Asynchronous Task wrapper for executing any sql data manipulation language or
	/// dynamic data definition language statement on a database. Not this execution
	/// wrapper is exclusive to scripts.
	///</summary>
	public class TaskExecuteScript : TaskDbAccess
	{
	
		private string config;
		private string script;
		private System.Data.Common.DbTransaction mDbTrans;
		private IBM.Data.Tools.Provider.Common.VSTransactionOption mTransOption;

		///<summary>
		/// The script to execute.
		///</summary>
		public string Script
		{
			get{return this.script;}
			set{this.script = value;}
		}
		///<summary>
		/// The script configuration.
		///</summary>
		public string Config
		{
			get{return this.config;}
			set{this.config = value;}
		}
		///<summary>
		/// The transaction the script runs in.
		///</summary>
		public System.Data.Common.DbTransaction DbTrans
		{
			get{return this.mDbTrans;}
			set{this.mDbTrans = value;}
		}
		///<summary>
		/// The transaction option.
		///</summary>
		public IBM.Data.Tools.Provider.Common.VSTransactionOption TransOption
		{
			get{return this.mTransOption;}
			set{this.mTransOption = value;}
		}

		///<summary>
		/// Create a task for invoking a script on a database.
		///</summary>
		internal TaskExecuteScript(
			string script, string config,
			TaskServer taskServer,
			TaskManager taskManager,
			IBM.Data.Tools.Provider.Common.VSConnection vsConn,
		int taskType):base(taskServer, null, taskManager, vsConn,taskType)
		{
			this.script = script;
			this.config = config;
		}
		///<summary>
		/// Create a task for invoking a script on a database.
		///</summary>
		internal TaskExecuteScript(
			string script, string config,
			TaskServer taskServer,
			TaskRequestorBase taskRequestorBase,
			TaskManager taskManager,
			IBM.Data.Tools.Provider.Common.VSConnection vsConn,
		int taskType)
			: base(taskServer, taskRequestorBase, taskManager, vsConn,taskType)
		{
			this.script = script;
			this.config = config;
			AddListener(taskRequestorBase);
		}

		internal TaskExecuteScript(
			string script, string config, 
			System.Data.Common.DbTransaction dbTrans,
			IBM.Data.Tools.Provider.Common.VSTransactionOption transOption,
			TaskServer taskServer,
			TaskRequestorBase taskRequestorBase,
			TaskManager taskManager,
			IBM.Data.Tools.Provider.Common.VSConnection vsConn,
			int taskType)
			: base(taskServer, taskRequestorBase, taskManager, vsConn,taskType)
		{
			this.script = script;
			this.config = config;
			this.mDbTrans = dbTrans;
			this.mTransOption = transOption;
			AddListener(taskRequestorBase);
		}

		internal TaskExecuteScript(
			string script, string config, 
			System.Data.Common.DbTransaction dbTrans,
			IBM.Data.Tools.Provider.Common.VSTransactionOption transOption,
			TaskServer taskServer,
			TaskManager taskManager,
			IBM.Data.Tools.Provider.Common.VSConnection vsConn,
			int taskType)
			: base(taskServer, null, taskManager, vsConn,taskType)
		{
			this.script = script;
			this.config = config;
			this.mDbTrans = dbTrans;
			this.mTransOption = transOption;
		}

		///<summary>
		/// Add a listener.
		///</summary>
		public override void AddListener(TaskListener listener)
		{
			if (listener == null)
				return;

			string subname = listener.GetType().BaseType.ToString();
			// Listeners whose direct base is TaskRequestor receive completion and result sets
			// only; all others also receive messages.
			if(subname.CompareTo("IBM.Data.Tools.db2vtask.TaskRequestor") == 0)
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
		///<summary>
		/// Run the task asynchronously.
		///</summary>
		public override void Run()
		{
			string errorMessage;
			// With no transaction the script runs on its own and the transaction option is
			// ignored.
			if (DbTrans == null)
				ExecuteScript(script, config, out errorMessage);
			else
			{
				// Single takes the overload without the option; any other option is passed on to
				// ExecuteScript.
				if (TransOption == VSTransactionOption.Single)
					ExecuteScript(script, config, DbTrans, out errorMessage);
				else
					ExecuteScript(script, config, DbTrans, TransOption, out errorMessage);
			}
		}
        /// <summary>
        /// Run task in Sync mode
        /// allows the developer to use the errorMessage passed to the method
        /// </summary>
        /// <param name="errorMessage">the error message returned if an error occured when running the task</param>
        /// <returns>the results of running the script</returns>
		public override System.Collections.ArrayList RunSync(out string errorMessage)
		{
			// This list is replaced by whatever ExecuteScript returns, so an empty list is
			// returned only if that call returns one.
			ArrayList retVal = new ArrayList();
			errorMessage = null;

			if (DbTrans == null)
				retVal = ExecuteScript(script, config, out errorMessage);
			else
			{
				if (TransOption == VSTransactionOption.Single)
					retVal = ExecuteScript(script, config, DbTrans, out errorMessage);
				else
					retVal = ExecuteScript(script, config, DbTrans, TransOption, out errorMessage);
			}
            return retVal;
        }
	}

}
