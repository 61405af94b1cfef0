/*
 * Runs model initialization as a task and reports the outcome to its listeners through the
 * completed event. A listener given to the first constructor is wired in right away. AddListener
 * picks which events to subscribe by the listener's base type name. Run sets completionCode before
 * it notifies, so the code is in place when listeners hear of completion.
 */
namespace IBM.Data.Tools.Task.Common
{
    public class TaskInitializeModel : Task
    {
        public TaskInitializeModel(TaskServer taskServer, TaskRequestorBase taskRequestorBase, TaskManager taskManager, int taskType) : base(taskServer, taskRequestorBase, taskManager, taskType)
        {
            AddListener(taskRequestorBase);
        }

        public TaskInitializeModel(TaskServer taskServer, TaskManager taskManager, int taskType) : base(taskServer, null, taskManager, taskType) { }

        public override void AddListener(TaskListener listener)
        {
            if (null != listener)
            {
                // Listeners whose immediate base type has exactly this name get only completed and
                // result-set events, while all others also get message events. A deeper subclass
                // therefore takes the first branch.
                if (listener.GetType().BaseType.ToString() != "IBM.Data.Tools.db2vtask.TaskRequestor")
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
        }

        public override void Run()
        {

            bool initialized = false;

            try
            {
                // Both the true and false results of InitializeModel are reported as PASS, so only
                // an exception reaches FAIL.
                initialized = IBM.Data.Tools.VSCache.Model.InitializeModel();
                if (initialized)
                {
                    completionCode = (int)TaskCompletionCode.PASS;
                    NotifyCompleted((int)TaskCompletionCode.PASS);
                }
                else
                {
                    completionCode = (int)TaskCompletionCode.PASS;
                    NotifyCompleted((int)TaskCompletionCode.PASS);
                }


            }
            catch
            {
                // Any exception from initialization is caught here and reported as FAIL instead of
                // leaving Run.
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
        }
    }
}
