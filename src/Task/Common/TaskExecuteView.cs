using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Task.Common
{
	/// <summary>
	/// This task selects a few rows (in the order of max rows set) and returns the data back to the calling function.
	/// </summary>
	public class TaskExecuteView : TaskExecuteTable
	{

		internal TaskExecuteView(
			string schemaName, 
			string uniqueName,
			TaskServer taskServer, 
			TaskRequestorBase taskRequestorBase, 
			TaskManager taskManager, 
			VSConnection vsConn,
			int taskType
			) : base( schemaName, uniqueName, taskServer, taskRequestorBase, taskManager, vsConn, taskType )
		{
			// Replaces the tables provider set by the base constructor, so the row-limit clause
			// comes from the views provider.
			VsDbObjectInst = vsConn.ViewsFolderProvider;
		}
		
		/// <summary>
		/// Constructor for the TaskExecuteView object.
		/// </summary>
		/// <param name="schemaName">The schema of the view.</param>
		/// <param name="uniqueName">The view name for which the data needs to be fetched.</param>
		/// <param name="taskServer">The task object that will need to be launched/queued.</param>
		/// <param name="taskManager">The TaskManager for synchronization and server access.</param>
		/// <param name="vsConn">The connection to use for retrieving the source</param>
		/// <param name="taskType">what type of task is this? </param>
		/// <seealso cref="IBM.Data.Tools.Task.Common.TaskExecuteView"/>
		/// <seealso cref="IBM.Data.Tools.Task.Common.TaskRequestor"/>
		public TaskExecuteView( string schemaName, string uniqueName,TaskServer taskServer, TaskManager taskManager, IBM.Data.Tools.Provider.Common.VSConnection vsConn, int taskType )
			: base(schemaName, uniqueName, taskServer, null, taskManager, vsConn, taskType)
		{
			this.VsDbObjectInst = vsConn.ViewsFolderProvider;
		}

		public TaskExecuteView(string schemaName, string uniqueName, string sql, TaskServer taskServer, TaskManager taskManager, IBM.Data.Tools.Provider.Common.VSConnection vsConn, int taskType)
			: base(schemaName, uniqueName, sql, taskServer, taskManager, vsConn, taskType)
		{
			this.VsDbObjectInst = vsConn.ViewsFolderProvider;
		}

		/// <summary>
		/// Same table-and-name text as the table task, but with the view-specific message key.
		/// </summary>
		protected override void SuccessMessage()
		{
			string[] s = new string[1];
			s[0] = SQLIdentifierFormatter.FormatModelIdentifier(SchemaName) + "." + SQLIdentifierFormatter.FormatModelIdentifier(UniqueName);
			AddMessage(CNLS.loadString("EditGrid_RetrieveViewSucceeded", s));
		}
	}
}
