/*
 * Runs one database routine call as a task. It opens the connection if needed and may wrap the
 * work in a transaction. It then runs an optional pre-exec script, the routine command and an
 * optional post-exec script in that order, and commits. Run and RunSync both go through RunInt,
 * which reports progress with AddMessage, publishes the returned DataSet when DisplayGrid is true
 * and signals PASS or FAIL through NotifyCompleted. Any caught failure rolls back the transaction,
 * and a connection this task opened is closed afterwards.
 */
namespace IBM.Data.Tools.Task.Common
{
	using System;
    using Microsoft.VisualStudio.Shell.Interop;
	using System.Data;
	using System.Collections;
	using System.Windows.Forms;
	using IBM.Data.Tools.Provider.Common;
	using Common = IBM.Data.Tools.Utilities.Common;
	///<summary>
	/// Asynchronous Task weapper for Invoking Routines on a data store.
	///</summary>
	public class TaskExecuteRoutine : TaskDbAccess
	{
		/// <summary>
		/// Supplies the routine command, the transaction option and the optional pre and post
		/// scripts that RunInt reads.
		/// </summary>
		public readonly RuntimeSettingsRoutine RuntimeSettings;
		public readonly IBM.Data.Tools.db2vcxml.ObjectType RoutineType;
		/// <summary>
		/// Passed to GetDataSet; only the constructor taking ignoreTimeout sets it, so it is false
		/// otherwise.
		/// </summary>
		private bool ignoreTimeout = false;
        /// <summary>
        /// When false, the DataSet is still returned by RunSync but no result set event is raised
        /// for it.
        /// </summary>
        private bool displayGrid = true;

		internal TaskExecuteRoutine(
			IBM.Data.Tools.db2vcxml.ObjectType routineType,
			RuntimeSettingsRoutine settings,
			TaskServer taskServer,
			TaskRequestorBase taskRequestorBase,
			TaskManager taskManager,
			IBM.Data.Tools.Provider.Common.VSConnection vsConn,int taskType
			) : base(taskServer, taskRequestorBase, taskManager, vsConn,taskType)
		{
			this.RoutineType = routineType;
			this.RuntimeSettings = settings;
			
			// Only this constructor attaches a listener; the public ones pass null to the base and
			// attach none.
			AddListener(taskRequestorBase);
		}

         public TaskExecuteRoutine(
          IBM.Data.Tools.db2vcxml.ObjectType routineType,
			RuntimeSettingsRoutine settings,
            TaskServer taskServer,
			TaskManager taskManager,
			IBM.Data.Tools.Provider.Common.VSConnection vsConn,int taskType
        )
      : base(taskServer, null, taskManager, vsConn, taskType){
         this.RoutineType = routineType;
         this.RuntimeSettings = settings;
    }
		///<summary>
        /// Constructors with taskType and ignore timeout.
		///</summary>        
        public TaskExecuteRoutine(
          IBM.Data.Tools.db2vcxml.ObjectType routineType,
			RuntimeSettingsRoutine settings,
            TaskServer taskServer,
			TaskManager taskManager,
			IBM.Data.Tools.Provider.Common.VSConnection vsConn,int taskType, bool ignoreTimeout
        )
      : base(taskServer, null, taskManager, vsConn, taskType){
         this.RoutineType = routineType;
         this.RuntimeSettings = settings;
         this.ignoreTimeout = ignoreTimeout;
    }

        public bool DisplayGrid
        {
            get
            {
                return displayGrid;
            }
            set
            {
                displayGrid = value;
            }
        }
		///<summary>
		/// Add a listener.
		///</summary>
		public override void AddListener(TaskListener listener)
		{
			if (listener == null)
				return;

			// Compares the full name of the listener's immediate base type. Listeners deriving
			// from that TaskRequestor get completion and result-set events but not message events;
			// all others get all three.
			string subname = listener.GetType().BaseType.ToString();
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
			string errorMsg;
			// The DataSet and error text are discarded here, so results reach listeners only
			// through the events raised inside RunInt.
			RunInt(out errorMsg);
		}
		///<summary>
		/// Run the task synchronously. Execute a command on the database map it to a dataset.
		///</summary>
		public override System.Collections.ArrayList RunSync(out string errorMessage)
		{
			System.Collections.ArrayList retObject = new ArrayList();
			errorMessage = null;
			// The list always holds exactly one element, which is null when the routine failed or
			// returned no data.
			retObject.Add(RunInt(out errorMessage));
			return retObject;
		}
		///<summary>
		/// Run the task synchronously or asynchronously. Execute a command on the database map it to a dataset.
		///</summary>
		private System.Data.DataSet RunInt(out string errorMessage)
		{
			DataSet ds = null;
			// Records that this task opened the connection, so the finally block closes only a
			// connection it opened and leaves an already open one open.
			bool connVerAlready = false;
			errorMessage = null;
			VSConnection vsConnInst = this.VsConnInst;
			System.Data.Common.DbTransaction conTransaction = null;
			try
			{
				if (vsConnInst.DbConnectionInst.State != ConnectionState.Open)
				{
					vsConnInst.DbConnectionInst.Open();
					connVerAlready = true;
				}

				// For any option other than Single, a transaction is started on the command's own
				// connection and attached to the command. The scripts and the routine then commit
				// or roll back together.
				if (RuntimeSettings.TransactionOption != VSTransactionOption.Single)
				{
					conTransaction = RuntimeSettings.RunRtnCommand.DbCommandInst.Connection.BeginTransaction();
					RuntimeSettings.RunRtnCommand.DbCommandInst.Transaction = conTransaction;					
				}

				// Used only for the progress message. If the command text does not parse into
				// exactly two parts, no message is added and execution continues.
				ArrayList parsedQualifierAndName = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.ParseUserIdentifiers((string)RuntimeSettings.RunRtnCommand.DbCommandInst.CommandText);
				if (parsedQualifierAndName != null && parsedQualifierAndName.Count == 2)
				{
					string[] resourceArgs = {IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier((string)parsedQualifierAndName[0]) + "." + IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier((string)parsedQualifierAndName[1])};
					AddMessage(IBM.Data.Tools.Utilities.Common.CNLS.loadString("TaskExecutingRoutine", resourceArgs));
				}

				if (RuntimeSettings.PreExecScript != null &&
					RuntimeSettings.PreExecScript.Length > 0)
				{
					AddMessage("Executing Pre Exec Script");
					if (conTransaction != null)
					{
						// The transaction overload runs the script inside the same transaction as
						// the routine.
						ExecuteScript(RuntimeSettings.PreExecScript, null, conTransaction, out errorMessage);
					}
					else
					{
						ExecuteScript(RuntimeSettings.PreExecScript, null, out errorMessage);						
					}
					AddMessage("Pre Exec Script completed");
				}

				ds = RuntimeSettings.RunRtnCommand.GetDataSet(this.ignoreTimeout);

				if (ds != null)
				{
					if (displayGrid)
						AddResultSet(ds);
				}
				

				if (RuntimeSettings.PostExecScript != null
					&& RuntimeSettings.PostExecScript.Length > 0)
				{
					AddMessage("Executing Post Exec Script");
					if (conTransaction != null)
					{
						ExecuteScript(RuntimeSettings.PostExecScript, null, conTransaction, out errorMessage);
					}
					else
					{
						ExecuteScript(RuntimeSettings.PostExecScript, null, out errorMessage);
					}
					AddMessage("Post Exec Script completed");
				}

				if (conTransaction!= null)
				{
				    conTransaction.Commit();
				}

				// Completion is signalled before the success message is added.
				completionCode = (int)TaskCompletionCode.PASS;
				NotifyCompleted((int)TaskCompletionCode.PASS);
				AddMessage(IBM.Data.Tools.Utilities.Common.CNLS.loadString("executedSuccessfully")); 
			}
			catch(System.Data.Common.DbException dbe)
			{
				// Formats the resource text "GeneralError", then the message, error code and
				// source, each joined by ": ".
				errorMessage = "";
				errorMessage += Common.CNLS.loadString("GeneralError")
					+ ": " + dbe.Message
					+ ": " + dbe.ErrorCode
					+ ": " + dbe.Source;
				AddMessage(errorMessage);
				if (conTransaction != null)
				    conTransaction.Rollback();
				completionCode = (int)TaskCompletionCode.FAIL;
				NotifyCompleted((int)TaskCompletionCode.FAIL);
			}
			catch (IBM.Data.Tools.Provider.Common.VSCommandException cee)
			{
				errorMessage = "";
				bool errorglobal = false;
				// If the wrapped exception is a DbException, its details are reported. Otherwise
				// the command exception's own message is formatted with "GeneralErrorWindow".
				if ((cee.InnerException != null) && 
					(cee.InnerException as System.Data.Common.DbException != null))
				{
					System.Data.Common.DbException dbe = cee.InnerException as System.Data.Common.DbException;
					errorMessage += Common.CNLS.loadString("GeneralError")
						+ ": " + dbe.Message
						+ ": " + dbe.Source
						+ ": " + dbe.ErrorCode;
					errorglobal = true;
				}
				if (errorglobal != true)
				{
					string[] resourceArgs = {cee.Message};
					errorMessage=Common.CNLS.loadString("GeneralErrorWindow", resourceArgs); 
				}
				if (conTransaction != null)
				    conTransaction.Rollback();
				AddMessage(errorMessage);
				completionCode = (int)TaskCompletionCode.FAIL;
				NotifyCompleted((int)TaskCompletionCode.FAIL);
			}
			catch (System.Exception e)
			{
				// The caller receives the raw exception message, while listeners get it wrapped in
				// the "GeneralErrorWindow" text.
				errorMessage = e.Message;
				string[] resourceArgs = {errorMessage};
				AddMessage(Common.CNLS.loadString("GeneralErrorWindow", resourceArgs));
				if (conTransaction != null)
				    conTransaction.Rollback();
				completionCode = (int)TaskCompletionCode.FAIL;
				NotifyCompleted((int)TaskCompletionCode.FAIL);
			}
			finally
			{
				// Runs after success and after every caught failure.
				if (connVerAlready)
					vsConnInst.DbConnectionInst.Close();
			}
			// ds stays null when an exception occurred before GetDataSet returned.
			return ds;
		}

	}
}
