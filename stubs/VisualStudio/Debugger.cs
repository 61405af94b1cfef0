// Stands in for the routine debugger, another program that the IDE loads and that DTE.GetObject gives under the
// name "IBM.Data.Tools.Debugger.IUnifiedDebugLaunch": it can debug every routine it is asked about, and prints
// each launch it is asked for on the console.
using System;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace VisualStudio
{
    public class Debugger : IDebugLaunchUnified
    {
        public void QueryStatusDebug(VSProc vsProc, string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled)
        {
            QueryStatusDebug(procedureName, procedureSchema, specificName, out visible, out enabled);
        }

        public void QueryStatusDebug(string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled)
        {
            visible = enabled = true;
        }

        public void LaunchDebugger(VSProc vsProc, string procedureName, string procedureSchema, string specificName, string version)
        {
            Console.WriteLine("debugger: step into " + procedureName + " schema " + procedureSchema + " specific name " + specificName + " version " + (version ?? "(none)"));
        }
    }
}
