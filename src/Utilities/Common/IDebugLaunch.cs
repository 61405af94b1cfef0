/*
 * Two launch contracts for routine debugging: IDebugLaunch works from a connection and can also
 * run a routine without the debugger, while IDebugLaunchUnified works from a VSProc and takes a
 * version when launching. Every QueryStatus method answers through its visible and enabled out
 * parameters.
 */
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Utilities.Common
{
    /// <summary>
    /// The routine debugger's launch object, reached through DTE.GetObject("IBM.Data.Tools.Debugger.IDB2DebugLaunch").
    /// </summary>
    public interface IDebugLaunch
    {
        void LaunchDebugger(VSConnection connection, string procedureName, string procedureSchema, string specificName);
        void ExecuteWithoutDebugging(VSConnection connection, string procedureName, string procedureSchema, string specificName);
        void QueryStatusDebug(VSConnection connection, string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled);
        /// <summary>
        /// Same status query without a connection; the routine is named only by procedure, schema
        /// and specific name.
        /// </summary>
        void QueryStatusDebug(string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled);
        void QueryStatusExecute(VSConnection connection, string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled);
    }

    /// <summary>
    /// The unified debugger's launch object, reached through DTE.GetObject("IBM.Data.Tools.Debugger.IUnifiedDebugLaunch").
    /// </summary>
    public interface IDebugLaunchUnified
    {
        void QueryStatusDebug(VSProc vsProc, string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled);
        void QueryStatusDebug(string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled);
        /// <summary>
        /// Only launch here that carries a version string besides the routine's names.
        /// </summary>
        void LaunchDebugger(VSProc vsProc, string procedureName, string procedureSchema, string specificName, string version);
    }
}
