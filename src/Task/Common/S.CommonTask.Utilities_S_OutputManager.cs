/*
 * Writes task messages into a dedicated pane of the Visual Studio Output window. On its first
 * call, GetManager creates one shared instance, which adds the pane under a localized name. Later
 * calls return that same instance and ignore the dte they pass. TaskAdded registers the manager as
 * a listener on each new task, and every message event is then written to the pane as a line,
 * while result sets are accepted and ignored. Pane operations catch exceptions so that output
 * problems do not reach the caller.
 */
using System;
using System.Windows.Forms;

using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;

using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Task.Common
{
    public class OutputManager : TaskOutputManager
    {
        private OutputWindowPane _outputWindowPane;
        private _DTE _dte = null;

        /// <summary>
        /// This shared instance is assigned only by GetManager.
        /// </summary>
        static OutputManager _manager = null;

        public static OutputManager GetManager(_DTE dte)
        {
            if (dte == null)
                throw new System.ArgumentException("dte");
            // Only the first dte builds the pane; later ones just pass the null check above.
            if (_manager == null)
                _manager = new OutputManager(dte);
            return _manager;
        }

        private OutputManager(_DTE dte)
        {
            if (dte == null)
                throw new System.ArgumentException("dte");

            _dte = dte;

            Window dteOutputWindow = dte.Windows.Item(EnvDTE.Constants.vsWindowKindOutput);

            OutputWindow ow = (OutputWindow) dteOutputWindow.Object;
            string name = CNLS.loadString("IBMDB2OutputMessagePane");
            _outputWindowPane = ow.OutputWindowPanes.Add(name);
            // Items written to this pane are also forced into the Task List.
            _outputWindowPane.ForceItemsToTaskList();
        }

        internal OutputWindowPane WindowPane()
        {
            return _outputWindowPane;
        }

        public void Activate()
        {
            try
            {
                Window dteOutputWindow = _dte.Windows.Item(EnvDTE.Constants.vsWindowKindOutput);
                dteOutputWindow.Activate();
                OutputWindowPane p = WindowPane();
                p.Activate();
            }
            catch
            {
                //Yes do nothing, which is bad ... hopefully it works next time
            }
        }
        public void removePane()
        {
            try
            {
                OutputWindowPane p = WindowPane();
                // This clears the pane's text, but the pane itself stays in the Output window.
                p.Clear();
            }
            catch (System.Exception)
            {
                //do nothing
            }

        }
        public void AddMessage(String message)
        {
            try
            {
                OutputWindowPane p = WindowPane();
                // A newline is appended so that each message takes its own line.
                p.OutputString(message + "\n");
            }
            catch (System.Exception)
            {
            }
        }
        public override bool TaskAdded(Object sender, AddRemoveTaskEventArgs eventData)
        {
            Task task = (Task)eventData.NewTask;
            task.AddListener(this);
            return true;
        }
        public override bool TaskRemoved(Object sender, AddRemoveTaskEventArgs eventData)
        {
            // The task to detach is read from NewTask, just as in TaskAdded.
            Task task = (Task)eventData.NewTask;
            task.RemoveListener(this);
            return true;
        }

        public override bool TaskMessageAdded(Object sender, MessageEventArgs eventData)
        {
            AddMessage(eventData.Message);
            return true;
        }

        public override bool TaskResultSetAdded(Object sender, ResultsetEventArgs eventArgs)
        {
            // Result sets are accepted without any handling.
            return true;
        }
    }
}
