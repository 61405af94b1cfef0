using System;
using System.Data;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.db2vcxml;

namespace IBM.Data.Tools.Task.Common
{
	/// <summary>
	/// This task begins the retrieval of the function source
	/// </summary>
	public class TaskGetFuncSource : TaskGetRoutineSource
	{

		/// <summary>
		/// Constructor for creating the TaskGetFuncSource object.
		/// </summary>
		/// <param name="owner">The owner of the function.</param>
		/// <param name="uniqueName">The function name for which the source needs to be fetched.</param>
		/// <param name="friendlyName">Friendly identifier for use in messages.</param>
		/// <param name="taskServer">The task object that will need to be launched/queued.</param>
		/// <param name="taskRequestorBase">The requester that created the task.</param>
		/// <param name="taskManager">The TaskManager for synchronization and server access.</param>
		/// <param name="vsConn">The connection to use for retrieving the source</param>
		/// <param name="taskType">what type of task is this? </param>
		/// <seealso cref="IBM.Data.Tools.Task.Common.TaskGetFuncSource"/>
		/// <seealso cref="IBM.Data.Tools.Task.Common.TaskRequestor"/>
		/// <seealso cref="IBM.Data.Tools.Task.Common.TaskManager"/>
		/// <seealso cref="IBM.Data.Tools.Provider.Common.VSConnection"/>

		public TaskGetFuncSource(string owner, string uniqueName, string friendlyName,
			TaskServer taskServer, TaskRequestorBase taskRequestorBase, TaskManager taskManager, VSConnection vsConn, int taskType) : base(ObjectType.Function, owner, uniqueName, friendlyName, taskServer, taskRequestorBase, taskManager, vsConn, taskType)
		{
		}

		public TaskGetFuncSource(string owner, string uniqueName,
			TaskServer taskServer, TaskRequestorBase taskRequestorBase, TaskManager taskManager, VSConnection vsConn, int taskType) : base(ObjectType.Function, owner, uniqueName, taskServer, taskRequestorBase, taskManager, vsConn, taskType)
		{
		}

		public TaskGetFuncSource(string owner, string uniqueName, string friendlyName,
			TaskServer taskServer, TaskManager taskManager, VSConnection vsConn, int taskType) : base(ObjectType.Function, owner, uniqueName, friendlyName, taskServer, taskManager, vsConn, taskType)
		{
		}

		public TaskGetFuncSource(string owner, string uniqueName,
			TaskServer taskServer, TaskManager taskManager, VSConnection vsConn, int taskType) : base(ObjectType.Function, owner, uniqueName, taskServer, taskManager, vsConn, taskType)
		{
		}

		/// <summary>
		/// Retrieves the function source.
		/// </summary>
		/// <returns>The DataSet containing the source retrieved</returns>
		protected override DataSet getSource()
		{
			string sql = null;
			int i;
			VSCommand command = VsConnInst.FuncFolderProvider.GetSourceSQL(SQLIdentifierFormatter.ParseUserIdentifier(this.Owner), SQLIdentifierFormatter.ParseUserIdentifier(this.UniqueName));
			DataTable dtDefText = command.GetDataTable();

			// this replaces the rows from dthelper since DTHelper would not accomodate blobs.
			if (dtDefText != null)
			{
                  // Zero or one row is left as it is; only several rows are joined into one.
                  if (dtDefText.Rows.Count > 1)
                  {
                    sql = "";
                    i = 0;
                    while (i < dtDefText.Rows.Count)
                    {
                      sql = sql + dtDefText.Rows[i][0].ToString();
                      i++;
                    }
                    dtDefText.Rows.Clear();
                    object[] row = new object[1];
                    // -1 lifts the length limit so the joined text fits in the single row.
                    dtDefText.Columns[0].MaxLength = -1;
                    row[0] = sql;
                    dtDefText.Rows.Add(row);
                  }
			}
			// Runs even when the result is null, so a null table throws here.
			dtDefText.TableName = VsConnInst.FuncFolderProvider.VSCacheElementStr;
			DataSet dsRet = new DataSet();
			dsRet.Tables.Add (dtDefText);

			return dsRet;
		}

	}
}
