/*
 * Two tasks run on a connection and report back through listener events. TaskExecuteTable reads a
 * table's rows into a DataSet, and TaskUpdateTable writes a DataSet's pending edits back to the
 * table. Each one builds a command from the caller's SQL, or from a SELECT * over the formatted
 * schema and name. It posts the command text as a message and runs the command, then posts a
 * success or error message and raises completion with PASS or FAIL. Exceptions are caught, not
 * rethrown, so callers learn of a failure only through the error out string and the completion
 * code.
 */
using System;
using System.Collections;
using System.Data;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.db2vcxml;

namespace IBM.Data.Tools.Task.Common
{
	public class TaskExecuteTable : TaskDbAccess
	{
		/// <summary>
		/// Provider for the tables folder, used to get the row-limit clause; it is protected so a
		/// derived class can replace it before Execute runs.
		/// </summary>
		protected VSDbProviderObjectBase VsDbObjectInst;
		protected readonly string SchemaName;
		protected readonly string UniqueName;
    /// <summary>
    /// Read once in the constructor and used only when the default SELECT is built; caller-supplied
    /// SQL is never limited.
    /// </summary>
    private readonly int maxNumRecords;
		/// <summary>
		/// Stays null in the first two constructors, which makes Execute build its own SELECT.
		/// </summary>
		protected readonly string sql;

		/// <summary>
		/// Only this constructor registers a listener; the public ones pass null to the base and
		/// leave listener registration to the caller.
		/// </summary>
		internal TaskExecuteTable(
			string schemaName,
			string uniqueName,
			TaskServer taskServer,
			TaskRequestorBase taskRequestorBase,
			TaskManager taskManager,
			VSConnection vsConn,
			int taskType
			) : base(taskServer, taskRequestorBase, taskManager, vsConn, taskType)
		{
			SchemaName = schemaName;
			UniqueName = uniqueName;
			VsDbObjectInst = vsConn.TablesFolderProvider;
			AddListener(taskRequestorBase);
			// Assigned here because the field is readonly and can only be set during construction.
			TableBrowseSettings.GetMaxRows(out maxNumRecords);
		}

		public TaskExecuteTable( string schemaName, string uniqueName,TaskServer taskServer, TaskManager taskManager, IBM.Data.Tools.Provider.Common.VSConnection vsConn, int taskType )
			: base( taskServer, null, taskManager, vsConn, taskType)
		{
			this.SchemaName = schemaName;
			this.UniqueName = uniqueName;
			this.VsDbObjectInst = vsConn.TablesFolderProvider;
			TableBrowseSettings.GetMaxRows(out maxNumRecords);
		}

		public TaskExecuteTable(string schemaName, string uniqueName, string sql, TaskServer taskServer, TaskManager taskManager, IBM.Data.Tools.Provider.Common.VSConnection vsConn, int taskType)
			: base(taskServer, null, taskManager, vsConn, taskType)
		{
			this.SchemaName = schemaName;
			this.UniqueName = uniqueName;
			this.sql = sql;
			this.VsDbObjectInst = vsConn.TablesFolderProvider;
			TableBrowseSettings.GetMaxRows(out maxNumRecords);
		}


		/// <summary>
		/// A null listener is ignored. Completion and result-set handlers are always attached. The
		/// message handler is skipped when the listener's direct base type has that exact full
		/// name, and a class two levels below it still receives messages.
		/// </summary>
		public override void AddListener( TaskListener listener )
		{
			if (listener == null)
			{
				return;
			}

			TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
			ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
			String Listener_Type = listener.GetType().BaseType.ToString();
			if ( String.Compare( Listener_Type, "IBM.Data.Tools.db2vtask.TaskRequestor" ) != 0)
			{
			   MessageEvent +=  new MessageEventHandler(listener.TaskMessageAdded);
			}
		}

		public override void Run()
		{
			string errorMessage = null;
			Execute(out errorMessage);
		}

		/// <summary>
		/// The list holds exactly one element: the loaded DataSet, or null if Execute failed.
		/// </summary>
		public override ArrayList RunSync(out string errorMessage)
		{
			ArrayList retRows = new ArrayList();
			errorMessage = null;
			retRows.Add(Execute(out errorMessage));
			return retRows;
		}

		protected virtual void SuccessMessage()
		{
			string[] s = new string[1];
			s[0] = SQLIdentifierFormatter.FormatModelIdentifier(SchemaName) + "." + SQLIdentifierFormatter.FormatModelIdentifier(UniqueName);
			AddMessage(CNLS.loadString("EditGrid_RetrieveTableSucceeded", s));
		}

		/// <summary>
		/// Returns the loaded DataSet, or null on any failure, after completion has already been
		/// raised.
		/// </summary>
		private DataSet Execute(
			out string error
		)
		{
			DataSet ds = null;
			error = null;
			try
			{
				VSCommand cmdRequest = null;
				if (sql == null || sql.Length == 0)
				{
					// For schema S and name T this builds "Select * from " plus the formatted S, a
					// dot, the formatted T, a space, and whatever clause the provider returns for
					// maxNumRecords.
					cmdRequest =
						VsConnInst.CreateCommand(
							"Select * from " +
							              SQLIdentifierFormatter.FormatModelIdentifier(SchemaName) +
							              "." +
							              SQLIdentifierFormatter.FormatModelIdentifier(UniqueName) +
							              " " +
							              VsDbObjectInst.GetSQLForMaxRowsSQL(maxNumRecords),
							CommandType.Text
					);
				}
				else
				{
					cmdRequest = VsConnInst.CreateCommand(sql);
				}
				// Posted before the query runs, so listeners see the SQL even when the query then
				// fails.
				AddMessage(CNLS.loadString("ExecutingSQL") + cmdRequest.DbCommandInst.CommandText);
				DataTable dt = cmdRequest.GetDataTable();
				// A DataTable can belong to only one DataSet, so an existing owner is reused;
				// adding the table to a new set would throw.
				if (dt.DataSet != null)
				{
					ds = dt.DataSet;
				}
				else
				{
					ds = new DataSet();
					ds.Tables.Add(dt);
				}

				// Reached only after the data has loaded, so PASS always comes with a non-null
				// DataSet.
				SuccessMessage();
				completionCode = (int)TaskCompletionCode.PASS;
				NotifyCompleted(completionCode);
			}
			catch (System.Data.Common.DbException e)
			{
				error = "";
				// The message order is the localized prefix, the message, the error code, then the
				// source.
				error = error + CNLS.loadString("GeneralError") + ": " + e.Message + ": " + e.ErrorCode.ToString() + ": " + e.Source;
				AddMessage(error);
				completionCode = (int)TaskCompletionCode.FAIL;
				NotifyCompleted(completionCode);
			}
			catch (VSCommandException e)
			{
				// Get the inner exception add it as well so that if 
				// something went wrong with the command, but not with the connection
				// it will be alerted.

				bool handled = false;
				// There are three outcomes: an inner DbException is formatted with the source
				// before the code; otherwise the provider's IsDbException may produce the text;
				// otherwise the outer message is wrapped in the GeneralErrorWindow string. In the
				// last case, any text IsDbException wrote to error remains as a prefix.
				error = "";
				if (e.InnerException != null)
				{
					if (e.InnerException is System.Data.Common.DbException)
					{
						System.Data.Common.DbException BottomInnerException = (System.Data.Common.DbException)e.InnerException;
						error = error + CNLS.loadString("GeneralError") + ": " + BottomInnerException.Message + ": " + BottomInnerException.Source + ": " + BottomInnerException.ErrorCode.ToString();
						handled = true;
					}
					else if (VsConnInst.VsProviderInst.IsDbException(e.InnerException, out error))
					{
						handled = true;
					}
				}

				if (!handled)
				{
					string[] s_array = new string[1];
					s_array[0] = e.Message;
					error = error + CNLS.loadString("GeneralErrorWindow", s_array);
				}

				AddMessage(error);
				completionCode = (int)TaskCompletionCode.FAIL;
				NotifyCompleted(completionCode);
			}
			catch (Exception e)
			{
				// The raw message goes back to the caller, while the listeners get it wrapped in
				// the localized window text.
				error = e.Message;
				string[] s_array = new string[1];
				s_array[0] = error;
				AddMessage(CNLS.loadString("GeneralErrorWindow", s_array));
				completionCode = (int)TaskCompletionCode.FAIL;
				NotifyCompleted(completionCode);
			}
			return ds;
		}
	}

	/// <summary>
	/// Sends the added, modified and deleted rows of the first table in a caller's DataSet to the
	/// named table through a data adapter.
	/// </summary>
	public class TaskUpdateTable : TaskDbAccess
	{
		protected VSDbProviderObjectBase VsDbObjectInst;
		protected readonly string SchemaName;
		protected readonly string UniqueName;
		/// <summary>
		/// Only Tables[0] is written, and the caller's DataSet itself is modified by AcceptChanges.
		/// </summary>
		protected readonly DataSet dsToUpdate;
		protected readonly string sql;
		
		internal TaskUpdateTable(
			string schemaName, 
			string uniqueName,
			DataSet dsToUpdate,
			TaskServer taskServer, 
			TaskRequestorBase taskRequestorBase, 
			TaskManager taskManager, 
			VSConnection vsConn,
			int taskType
			) : base(taskServer, taskRequestorBase, taskManager, vsConn, taskType)
		{
			SchemaName = schemaName;
			UniqueName = uniqueName;
			this.dsToUpdate = dsToUpdate;
			VsDbObjectInst = vsConn.TablesFolderProvider;
			// As with the read task, only this internal constructor attaches the requestor as a
			// listener.
			AddListener(taskRequestorBase);
		}

		public TaskUpdateTable( 
			string schemaName, 
			string uniqueName, 
			DataSet dsToUpdate,
			TaskServer taskServer, 
			TaskManager taskManager, 
			IBM.Data.Tools.Provider.Common.VSConnection vsConn, 
			int taskType )
			: base( taskServer, null, taskManager, vsConn, taskType)
		{
			this.SchemaName = schemaName;
			this.UniqueName = uniqueName;
			this.dsToUpdate = dsToUpdate;
			this.VsDbObjectInst = vsConn.TablesFolderProvider;
		}

		public TaskUpdateTable(
			string schemaName,
			string uniqueName,
			DataSet dsToUpdate,
			string sql,
			TaskServer taskServer,
			TaskManager taskManager,
			IBM.Data.Tools.Provider.Common.VSConnection vsConn,
			int taskType)
			: base(taskServer, null, taskManager, vsConn, taskType)
		{
			this.SchemaName = schemaName;
			this.UniqueName = uniqueName;
			this.dsToUpdate = dsToUpdate;
			this.sql = sql;
			this.VsDbObjectInst = vsConn.TablesFolderProvider;
		}


		public override void AddListener( TaskListener listener )
		{
			if (listener == null)
			{
				return;
			}

			TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
			ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
			String Listener_Type = listener.GetType().BaseType.ToString();
			if ( String.Compare( Listener_Type, "IBM.Data.Tools.db2vtask.TaskRequestor" ) != 0)
			{
			   MessageEvent +=  new MessageEventHandler(listener.TaskMessageAdded);
			}
		}

		public override void Run()
		{
			string errorMessage = null;
			Execute(out errorMessage);
		}

		public override ArrayList RunSync(out string errorMessage)
		{
			ArrayList retRows = new ArrayList();
			errorMessage = null;
			retRows.Add(Execute(out errorMessage));
			return retRows;
		}

		protected virtual void SuccessMessage()
		{
			string[] s = new string[1];
			s[0] = SQLIdentifierFormatter.FormatModelIdentifier(SchemaName) + "." + SQLIdentifierFormatter.FormatModelIdentifier(UniqueName);
			AddMessage(CNLS.loadString("EditGrid_UpdateTableSucceeded", s));
		}

		private DataSet Execute(
			out string error
		)
		{
			DataSet ds = null;
			error = null;
			try
			{				
				VSCommand cmdRequest = null;
				if (sql == null || sql.Length == 0)
				{
					// No row limit is added; the SELECT only gives the adapter its source table
					// and columns.
					cmdRequest =
						VsConnInst.CreateCommand(
							"Select * from " +
							SQLIdentifierFormatter.FormatModelIdentifier(SchemaName) + 
							"." +
							SQLIdentifierFormatter.FormatModelIdentifier(UniqueName)
					);
				}
				else
				{
					cmdRequest = VsConnInst.CreateCommand(sql);
				}
				AddMessage(CNLS.loadString("EditGrid_UpdatingTable") + cmdRequest.DbCommandInst.CommandText);
				
				// The adapter is built around the SELECT command, and its Update below writes the
				// changed rows.
				VSDataAdapter sqlda = VsConnInst.VsProviderInst.CreateDASetAllCommands( cmdRequest );

				DataTable origData = dsToUpdate.Tables[0];

				// GetChanges returns null when no row is added, modified or deleted; Update is
				// then skipped, but the task still accepts changes and reports success.
				DataTable changes = origData.GetChanges();
				if (changes != null)
				{
					sqlda.DbDataAdapterInst.Update(changes);
				}

				// Runs only after Update succeeded. It marks every row Unchanged so a later run
				// does not resend the same edits; on failure the pending changes are kept.
				dsToUpdate.AcceptChanges();
				
				SuccessMessage();
				completionCode = (int)TaskCompletionCode.PASS;
				NotifyCompleted(completionCode);
			}
			catch (System.Data.Common.DbException e)
			{
				error = "";
				error = error + CNLS.loadString("GeneralError") + ": " + e.Message + ": " + e.ErrorCode.ToString() + ": " + e.Source;
				AddMessage(error);
				completionCode = (int)TaskCompletionCode.FAIL;
				NotifyCompleted(completionCode);
			}
			catch (VSCommandException e)
			{
				// Get the inner exception add it as well so that if 
				// something went wrong with the command, but not with the connection
				// it will be alerted.

				error = "";
				// Unlike the read task, the provider's IsDbException is not consulted, and the
				// unhandled case replaces error rather than appending to it.
				bool handled = false;
				if (e.InnerException != null)
				{
					if (e.InnerException is System.Data.Common.DbException)
					{
						System.Data.Common.DbException BottomInnerException = (System.Data.Common.DbException)e.InnerException;
						error = error + CNLS.loadString("GeneralError") + ": " + BottomInnerException.Message + ": " + BottomInnerException.Source + ": " + BottomInnerException.ErrorCode.ToString();
						handled = true;
					}
				}

				if (!handled)
				{
					string[] s_array = new string[1];
					s_array[0] = e.Message;
					error = CNLS.loadString("GeneralErrorWindow", s_array);
				}

				AddMessage(error);
				completionCode = (int)TaskCompletionCode.FAIL;
				NotifyCompleted(completionCode);
			}
			catch (Exception e)
			{
				error = e.Message;
				string[] s_array = new string[1];
				s_array[0] = error;
				AddMessage(CNLS.loadString("GeneralErrorWindow", s_array));
				completionCode = (int)TaskCompletionCode.FAIL;
				NotifyCompleted(completionCode);
			}
			// Always null here, because an update returns no rows; RunSync's list therefore holds
			// a single null entry.
			return ds;
		}
	}
}
