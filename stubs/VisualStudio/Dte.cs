// Stands in for the IDE's automation object (EnvDTE): the DTE with its Output window, whose panes
// print what is written to them on the console.
using System;
using EnvDTE;

namespace VisualStudio
{
    public static class Dte
    {
        public static _DTE Create()
        {
            OutputWindowPanes panes = ComObject<OutputWindowPanes>.Create(new Members { { "Add", a => CreatePane() } });
            OutputWindow output = ComObject<OutputWindow>.Create(new Members { { "get_OutputWindowPanes", a => panes } });
            Window window = ComObject<Window>.Create(new Members { { "get_Object", a => output }, { "Activate", a => null } });
            EnvDTE.Windows windows = ComObject<EnvDTE.Windows>.Create(new Members
            {
                { "Item", a => (string)a[0] == Constants.vsWindowKindOutput ? window : throw new ArgumentException((string)a[0]) }
            });
            // ExecuteCommand: the commands the package runs (View.ServerExplorer, View.Refresh) have no window to act on here.
            // GetObject: the routine debugger (another program) under the name it is registered by.
            return ComObject<_DTE>.Create(new Members { { "get_Windows", a => windows }, { "get_ActiveDocument", a => null }, { "ExecuteCommand", a => null },
                { "get_Debugger", a => ComObject<EnvDTE.Debugger>.Create(new Members { { "get_CurrentMode", b => dbgDebugMode.dbgDesignMode } }) },
                { "GetObject", a => (string)a[0] == "IBM.Data.Tools.Debugger.IUnifiedDebugLaunch" ? new Debugger() : throw new ArgumentException((string)a[0]) } });
        }

        private static OutputWindowPane CreatePane()
        {
            return ComObject<OutputWindowPane>.Create(new Members
            {
                { "OutputString", a => { Console.Write(a[0]); return null; } },
                { "Activate", a => null },
                { "Clear", a => null },
                { "ForceItemsToTaskList", a => null }
            });
        }
    }
}
