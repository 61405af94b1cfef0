namespace IBM.Data.Tools.Task.Common
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Windows.Forms;
	///<summary>
	/// Get the source for any routine type.
	///</summary>
	public class TaskGetRoutineSource : TaskDbAccess
	{

		private System.String owner;
		private System.String uniqueName;
		//This is the robust unique name. It may include
		//conditional quoting for such things as multi-character
		//identifiers that require quoting.
		private System.String friendlyUniqueName;
		private IBM.Data.Tools.db2vcxml.ObjectType objectType;
		///<summary>
		///The type of the object.
		///</summary>
		public IBM.Data.Tools.db2vcxml.ObjectType ObjectType
		{
			get{return this.objectType;}
		}
		///<summary>
		///The qualified "name" of the object. This is the quoted unique
		///name.
		///</summary>
		public System.String FriendlyName
		{
			get{return this.friendlyUniqueName;}
		}
		///<summary>
		///The Owner of the object.
		///</summary>
		public System.String Owner
		{
			get{return this.owner;}
		}
		///<summary>
		///The short unqualified, unquoted identifer of the object.
		///</summary>
		public System.String UniqueName
		{
			get{return this.uniqueName;}
		}

		///<summary>
		/// Create a task for invoking a get routine source task.
		///</summary>
		public TaskGetRoutineSource(
			IBM.Data.Tools.db2vcxml.ObjectType objectType, System.String owner,
			System.String uniqueName, System.String friendlyName,
			TaskServer taskServer,
			TaskRequestorBase taskRequestorBase,
			TaskManager taskManager,
			IBM.Data.Tools.Provider.Common.VSConnection vsConn,
			int taskType)
			: base(taskServer, taskRequestorBase, taskManager, vsConn,taskType)
		{
			this.objectType=objectType;
			this.owner = owner;
			this.uniqueName = uniqueName;
			this.friendlyUniqueName = friendlyName;
			// Only the constructors that take a requestor register it as a listener.
			AddListener(taskRequestorBase);
		}
		///<summary>
		/// Create a task for invoking a get routine source task.
		///</summary>
		public TaskGetRoutineSource(
			IBM.Data.Tools.db2vcxml.ObjectType objectType, System.String owner,
			System.String uniqueName,
			TaskServer taskServer,
			TaskRequestorBase taskRequestorBase,
			TaskManager taskManager,
			IBM.Data.Tools.Provider.Common.VSConnection vsConn,
			int taskType)
			: base(taskServer, taskRequestorBase, taskManager, vsConn,taskType)
		{
			this.objectType=objectType;
			this.owner = owner;
			this.uniqueName = uniqueName;
			// With no friendly name given, FriendlyName returns the unquoted unique name.
			this.friendlyUniqueName = uniqueName;
			AddListener(taskRequestorBase);
		}
		///<summary>
		/// Create a task for invoking a get routine source task.
		///</summary>
		public TaskGetRoutineSource(
			IBM.Data.Tools.db2vcxml.ObjectType objectType, System.String owner,
			System.String uniqueName, System.String friendlyName,
			TaskServer taskServer,
			TaskManager taskManager,
			IBM.Data.Tools.Provider.Common.VSConnection vsConn,
			int taskType)
			: base(taskServer, null, taskManager, vsConn,taskType)
		{
			this.objectType=objectType;
			this.owner = owner;
			this.uniqueName = uniqueName;
			this.friendlyUniqueName = friendlyName;
		}
		///<summary>
		/// Create a task for invoking a get routine source task.
		///</summary>
		public TaskGetRoutineSource(
			IBM.Data.Tools.db2vcxml.ObjectType objectType, System.String owner,
			System.String uniqueName,
			TaskServer taskServer,
			TaskManager taskManager,
			IBM.Data.Tools.Provider.Common.VSConnection vsConn,
			int taskType)
			: base(taskServer, null, taskManager, vsConn,taskType)
		{
			this.objectType=objectType;
			this.owner = owner;
			this.uniqueName = uniqueName;
			this.friendlyUniqueName = uniqueName;
		}
		///<summary>
		/// Add a listener.
		///</summary>
		public override void AddListener(TaskListener listener)
		{
			if (listener == null)
				return;

			// A listener is routed by the name of its direct base type; TaskRequestor subclasses
			// get no progress messages.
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
		/// Run the task asynchronously. Executes the
		/// method getSource().
		///</summary>
		public override void Run()
		{
			string errorMsg;
			RunInt(out errorMsg);
		}
		///<summary>
		/// Run the task synchronously. Executes the
		/// method getSource().
		///</summary>
		public override System.Collections.ArrayList RunSync(out string errorMessage)
		{
			System.Collections.ArrayList retObject = new ArrayList();
			errorMessage = null;
			retObject.Add(RunInt(out errorMessage));
			return retObject;
		}
		///<summary>
		/// This needs to be implemented differently in each sub-class.
		///</summary>
		protected virtual DataSet getSource()
		{
			throw new NotImplementedException();
		}

		private System.Data.DataSet RunInt(out string errorMessage)
		{	
			DataSet ds = null;
			errorMessage = null;
			try
			{
				// The name in this message is owner and uniqueName joined with a dot and not
				// quoted, so it may differ from FriendlyName.
				string[] resourceArgs = {	owner + "." + uniqueName,
												VsConnInst.DataConn.ConnectionName };
				AddMessage(Utilities.Common.CNLS.loadString("TaskGettingSourceFromDatabase", resourceArgs)); 
				//Get the source.
				ds = getSource();
				// PASSED is sent before the retrieved message, so listeners see completion before
				// that last message.
				completionCode = (int)TaskCompletionCode.PASS;
				NotifyCompleted((int)TaskCompletionCode.PASS);
				// The array is reused with an empty first argument, so the retrieved message does
				// not repeat the routine name.
				resourceArgs[0] = "";
				resourceArgs[1] = VsConnInst.DataConn.ConnectionName;
				
				AddMessage(Utilities.Common.CNLS.loadString("TaskRetrievedSourceFromDatabase", resourceArgs)); 
			}
			catch(System.Data.Common.DbException dbe)
			{
				errorMessage = "";
				errorMessage += Utilities.Common.CNLS.loadString("GeneralError")
										+ ": " + dbe.Message
										+ ": " + dbe.ErrorCode
										+ ": " + dbe.Source;
				AddMessage(errorMessage);
				completionCode = (int)TaskCompletionCode.FAIL;
				NotifyCompleted((int)TaskCompletionCode.FAIL);
			}
			catch (IBM.Data.Tools.Provider.Common.VSCommandException cee)
			{
				errorMessage = "";
				bool errorglobal =false;
				if ((cee.InnerException != null) && 
					(cee.InnerException as System.Data.Common.DbException != null))
				{
					System.Data.Common.DbException dbe = cee.InnerException as System.Data.Common.DbException;
					// For a wrapped DbException the order is message, source, code, which differs
					// from the direct DbException catch above.
					errorMessage += Utilities.Common.CNLS.loadString("GeneralError")
						+ ": " + dbe.Message
						+ ": " + dbe.Source
						+ ": " + dbe.ErrorCode;
					errorglobal=true;
				}
				if(errorglobal!=true)
				{
				string[] resourceArgs = {cee.Message};
				 errorMessage=Utilities.Common.CNLS.loadString("GeneralErrorWindow", resourceArgs); 
				}
				AddMessage(errorMessage);
				completionCode = (int)TaskCompletionCode.FAIL;
				NotifyCompleted((int)TaskCompletionCode.FAIL);
			}
			catch (System.Exception e)
			{
				// Any other exception, including the NotImplementedException from the base
				// getSource, ends here as FAILED with a null data set.
				errorMessage = e.Message;
				string[] resourceArgs = {errorMessage};
				AddMessage(Utilities.Common.CNLS.loadString("GeneralErrorWindow", resourceArgs));
				completionCode = (int)TaskCompletionCode.FAIL;
				NotifyCompleted((int)TaskCompletionCode.FAIL);
			}
			// Null whenever any catch ran, and RunSync then returns a one-item list that holds
			// null.
			return ds;
		}
	}
}
