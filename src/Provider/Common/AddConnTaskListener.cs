/*
 * Relays background task events to the add-connection dialog. A result set with at least one row
 * goes to the dialog's database list when the sending task is a GET_DB_DATA task, and to its
 * server list otherwise. Every dialog update runs through OnDialog.
 */
using System;
using System.Data;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Utilities.Common;


namespace IBM.Data.Tools.Provider.Common
{
	public class AddConnTaskListener : TaskRequestor
	{
		private VSAddConnUIDefault addConnDlg = null;


        public AddConnTaskListener(VSAddConnUIDefault addConnDlg) { this.addConnDlg = addConnDlg; }

        // Task events arrive on a worker thread; the dialog's controls are updated on their own.
        private void OnDialog(Action action)
        {
            if (addConnDlg.InvokeRequired)
                addConnDlg.Invoke(action);
            else
                action();
        }


        public override bool TaskResultSetAdded(object sender, ResultsetEventArgs eventData)
        {
            try
            {
                DataSet resultSet = eventData.Result;

                // A null result set, one with no tables or an empty first table leaves both lists
                // untouched.
                if (resultSet != null)
                {
                    if (resultSet.Tables.Count > 0)
                    {
                        if (resultSet.Tables[0].Rows.Count > 0)
                        {
                            // The sender is cast to Task, so any other sender throws here; that
                            // exception is traced below rather than reaching the task.
                            if (((IBM.Data.Tools.Task.Common.Task)sender).Type == TaskType.GET_DB_DATA)
                                OnDialog(() => addConnDlg.PopulateDatabases(resultSet));
                            else
                                OnDialog(() => addConnDlg.PopulateServers(resultSet));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The stack trace goes to both the trace switch output and the DB2 function trace.
                VSTrace.WriteLineIf   ( VSTrace.GetTraceSwitch   ( VSComponent.VSProviderCommon).TraceError, ex.StackTrace );
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_AddConnTaskListener_TaskResultSetAdded, 1, ex.StackTrace);
            }

            return true;
        }


		public override bool TaskCompleted(object sender, TaskCompletedEventArgs eventData)
		{
			// On every completion code the dialog leaves its in-progress state and gets its button
			// label back, on its own thread, after the click that started the task set the flag.
			OnDialog(() =>
			{
				addConnDlg.discoveryRunning = false;
				addConnDlg.setRefreshButtonLabel(CNLS.loadString("RefreshButtonAddConn"));
			});

			// Only FAIL does more work. It hands an empty DataSet to the list the task would have
			// filled, picked by the same type test as above.
			switch(eventData.CompletionCode)
			{
				case TaskCompletionCode.PASS:
					break;
				case TaskCompletionCode.FAIL:
					if (((IBM.Data.Tools.Task.Common.Task)sender).Type == TaskType.GET_DB_DATA)
							OnDialog(() => addConnDlg.PopulateDatabases(new DataSet()));
						else
							OnDialog(() => addConnDlg.PopulateServers(new DataSet()));
					break;
                case TaskCompletionCode.ABORT:
                    break;
				default:
					break;
			}

			return true;
		}
    }
}
