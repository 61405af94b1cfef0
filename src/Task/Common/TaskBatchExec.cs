/*
 * Runs a list of tasks one after another on the calling thread as one batch and stops at the first
 * task that reports an error. The overall result is left in completionCode. A failing task adds
 * one localized message that carries its error text.
 */
using System;
using System.Collections.Generic;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common; 

namespace IBM.Data.Tools.Task.Common
{
    public class TaskBatchExec : TaskDbAccess
    {
        /// <summary>
        /// Run executes these in list order; an empty list leaves the batch marked as passed with
        /// no messages.
        /// </summary>
        private List<Task> exec_tasks;
        public TaskBatchExec(List<Task> tasks, TaskServer taskServer, TaskRequestorBase taskRequestorBase,
                    TaskManager taskManager,VSConnection vsConn,int taskType)
            :base(taskServer, taskRequestorBase, taskManager, vsConn,taskType)
        {
            this.exec_tasks = tasks;
            // Attaching the requestor here is what lets it receive this batch's events; the other
            // constructor attaches no listener.
            AddListener(taskRequestorBase);
        }

        public TaskBatchExec(List<Task> tasks, TaskServer taskServer, 
                    TaskManager taskManager, VSConnection vsConn, int taskType)
            : base(taskServer, null, taskManager, vsConn, taskType)
        {
            this.exec_tasks = tasks;
        }

        override public void AddListener(TaskListener listener)
        {
            if (listener == null)
                return;

            // Only the listener's direct base type name is compared. A class whose immediate base
            // is that requestor type gets completion and result-set events but no messages, while
            // every other listener also gets messages.
            if (listener.GetType().BaseType.ToString().CompareTo("IBM.Data.Tools.db2vtask.TaskRequestor") != 0)
            {
                TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
                ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
                MessageEvent += new MessageEventHandler(listener.TaskMessageAdded);
            }
            else
            {
                TaskCompletedEvent += new TaskCompletedHandler(listener.TaskCompleted);
                ResultSetEvent += new ResultsetEventHandler(listener.TaskResultSetAdded);
            }
            
        }

        //-----------------------------------------------------------------------------------------
        // Run the task.
        //-----------------------------------------------------------------------------------------
        override public void Run()
        {
            String errorResult = null;
            completionCode = (int)TaskCompletionCode.PASS;
            foreach (IBM.Data.Tools.Task.Common.Task task in exec_tasks)
            {
                task.RunSync(out errorResult);

                // A null or empty error text counts as success; the first non-empty one is
                // reported, marks the batch failed and skips the remaining tasks.
                if (errorResult != null && errorResult.Length != 0)
                {
                    AddMessage(CNLS.loadString("ErrorwhileexecutingBatchscript") + ":" + errorResult);
                    completionCode = (int)TaskCompletionCode.FAIL;
                    break;
                }
               
            }

        }


    }
}
