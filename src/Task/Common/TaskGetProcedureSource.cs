using System;
using System.Data;
using System.Linq;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.db2vcxml;

namespace IBM.Data.Tools.Task.Common
{
	/// <summary>
	/// This task begins the retrieval of the procedure source
	/// </summary>
	public class TaskGetProcedureSource : TaskGetRoutineSource
	{
		/// <summary>
		/// The specific name of the routine for retrieving the source.
		/// We need this since the routines could be overloaded.			
		/// </summary>
		private string version;
		/// <summary>
		/// Provides access to the specific name of the routine.
		/// </summary>
		public string Version
		{
			get
			{
				return version;
			}
			set
			{
				this.version = value;
			}
		}

		/// <summary>
		/// Constructor for creating the TaskGetProcedureSource object.
		/// </summary>
		/// <param name="owner">The owner of the procedure.</param>
		/// <param name="uniqueName">The procedure name for which the source needs to be fetched.</param>
		/// <param name="friendlyName">Friendly identifier for use in messages.</param>
		/// <param name="taskServer">The task object that will need to be launched/queued.</param>
		/// <param name="taskRequestorBase">The requester that created the task.</param>
		/// <param name="taskManager">The TaskManager for synchronization and server access.</param>
		/// <param name="vsConn">The connection to use for retrieving the source</param>
		/// <param name="taskType">what type of task is this? </param>
		/// <seealso cref="IBM.Data.Tools.Task.Common.TaskGetProcedureSource"/>
		/// <seealso cref="IBM.Data.Tools.Task.Common.TaskRequestor"/>
		/// <seealso cref="IBM.Data.Tools.Task.Common.TaskManager"/>
		/// <seealso cref="IBM.Data.Tools.Provider.Common.VSConnection"/>

		public TaskGetProcedureSource(string owner, string uniqueName, string friendlyName,
			TaskServer taskServer, TaskRequestorBase taskRequestorBase, TaskManager taskManager, VSConnection vsConn, int taskType) : base(ObjectType.Procedure, owner, uniqueName, friendlyName, taskServer, taskRequestorBase, taskManager, vsConn, taskType)
		{
		}

		public TaskGetProcedureSource(string owner, string uniqueName,
			TaskServer taskServer, TaskRequestorBase taskRequestorBase, TaskManager taskManager, VSConnection vsConn, int taskType) : base(ObjectType.Procedure, owner, uniqueName, taskServer, taskRequestorBase, taskManager, vsConn, taskType)
		{
		}

		public TaskGetProcedureSource(string owner, string uniqueName, string friendlyName,
			TaskServer taskServer, TaskManager taskManager, VSConnection vsConn, int taskType) : base(ObjectType.Procedure, owner, uniqueName, friendlyName, taskServer, taskManager, vsConn, taskType)
		{
		}

		public TaskGetProcedureSource(string owner, string uniqueName,
			TaskServer taskServer, TaskManager taskManager, VSConnection vsConn, int taskType) : base(ObjectType.Procedure, owner, uniqueName, taskServer, taskManager, vsConn, taskType)
		{
		}
		/// <summary>
		/// Constructor for creating the TaskGetProcedureSource object.
		/// </summary>
		/// <param name="owner">The owner of the procedure.</param>
		/// <param name="uniqueName">The procedure name for which the source needs to be fetched.</param>
		/// <param name="friendlyName">Friendly identifier for use in messages.</param>
		/// <param name="version">The specific name of the procedure.</param>
		/// <param name="taskServer">The task object that will need to be launched/queued.</param>
		/// <param name="taskRequestorBase">The requester that created the task.</param>
		/// <param name="taskManager">The TaskManager for synchronization and server access.</param>
		/// <param name="vsConn">The connection to use for retrieving the source</param>
		/// <param name="taskType">what type of task is this? </param>
		/// <seealso cref="IBM.Data.Tools.Task.Common.TaskGetProcedureSource"/>
		/// <seealso cref="IBM.Data.Tools.Task.Common.TaskRequestor"/>
		/// <seealso cref="IBM.Data.Tools.Task.Common.TaskManager"/>
		/// <seealso cref="IBM.Data.Tools.Provider.Common.VSConnection"/>

		public TaskGetProcedureSource(string owner, string uniqueName, string friendlyName,string version,
			TaskServer taskServer, TaskRequestorBase taskRequestorBase, TaskManager taskManager, VSConnection vsConn, int taskType) : base(ObjectType.Procedure, owner, uniqueName, friendlyName, taskServer, taskRequestorBase, taskManager, vsConn, taskType)
		{
			// Only the constructors that take a version set this field; with the others it stays
			// null and the source is looked up by owner and name alone.
			this.version = version;
		}

		/// <summary>
		/// bVersion only sets this overload apart from the friendlyName one with the same string
		/// positions; its value is never read.
		/// </summary>
		public TaskGetProcedureSource(string owner, string uniqueName,string version,bool bVersion,
			TaskServer taskServer, TaskRequestorBase taskRequestorBase, TaskManager taskManager, VSConnection vsConn, int taskType) : base(ObjectType.Procedure, owner, uniqueName, taskServer, taskRequestorBase, taskManager, vsConn, taskType)
		{
			this.version = version;
		}

		public TaskGetProcedureSource(string owner, string uniqueName, string friendlyName,string version,
			TaskServer taskServer, TaskManager taskManager, VSConnection vsConn, int taskType) : base(ObjectType.Procedure, owner, uniqueName, friendlyName, taskServer, taskManager, vsConn, taskType)
		{
			this.version = version;
		}

		public TaskGetProcedureSource(string owner, string uniqueName,string version,bool bVersion,
			TaskServer taskServer, TaskManager taskManager, VSConnection vsConn, int taskType) : base(ObjectType.Procedure, owner, uniqueName, taskServer, taskManager, vsConn, taskType)
		{
			this.version = version;
		}

		/// <summary>
		/// Virtual function for doing the source retrieval
		/// </summary>
		protected override DataSet getSource()
		{
		  // Concatenates the row pieces into one string, so the table always reaches the cache as
		  // a single source row when the query returns more than one.
		  DataTable dtDefText = null;
		  string sql = null;
		  VSCommand command = null;

			/* if version is available, we need to include the
			 * specific name too
			 */
		  if (version == null || version.Length == 0)			
		    command = VsConnInst.ProceduresFolderProvider.GetSourceSQL(SQLIdentifierFormatter.ParseUserIdentifier(this.Owner), SQLIdentifierFormatter.ParseUserIdentifier (this.UniqueName));
		  else
		    command = VsConnInst.ProceduresFolderProvider.GetSourceSQL(SQLIdentifierFormatter.ParseUserIdentifier(this.Owner), SQLIdentifierFormatter.ParseUserIdentifier(this.UniqueName), version);

		  dtDefText = command.GetDataTable();
			if (dtDefText != null)
			{
				if (dtDefText.Rows.Count>1)
				{
					// Multi-row results are joined in row order with nothing in between, so each
					// row is taken as a straight continuation of the one before it.
					sql = "";
					int i=0;
					while (i< dtDefText.Rows.Count)
					{
						sql = sql + dtDefText.Rows[i][0].ToString() ;
						i++;
					}
					dtDefText.Rows.Clear();
					object[] row = new object[1];
					// -1 removes the column's length limit, so the joined text can be longer than
					// any single fetched piece.
					dtDefText.Columns[0].MaxLength = -1;
					row[0]=sql;
					dtDefText.Rows.Add(row);			
				}
			}
			// Runs even when dtDefText is null, so a null table from GetDataTable ends in a
			// NullReferenceException here, not in an empty DataSet.
			dtDefText.TableName = VsConnInst.ProceduresFolderProvider.VSCacheElementStr;
			DataSet dsRet = new DataSet();
			dsRet.Tables.Add (dtDefText);

			return dsRet;
		}

	}
}
