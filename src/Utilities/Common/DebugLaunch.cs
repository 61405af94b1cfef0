/*
 * Gives routine commands a static entry point to the debugger tooling. Each method gets the Visual
 * Studio automation root from VSServiceProvider and asks it by name for a launch object. It then
 * casts that object to the expected interface and forwards its own arguments unchanged. Two
 * objects are used: the DB2 launcher behind IDebugLaunch, for connection-based debugging,
 * execution and their status queries, and the unified launcher behind IDebugLaunchUnified, for
 * VSProc-based calls. No state is kept between calls, so the lookup repeats every time.
 */
using System;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.Utilities.Common
{
    /// <summary>
    /// Has no fields and only static members, so calls need no setup and may come in any order as
    /// long as VSServiceProvider.DteInst yields the automation root.
    /// </summary>
    public class DebugLaunch
    {
        /// <summary>
        /// Launches the debugger for a routine through the DB2 debug launch object.
        /// </summary>
        /// <param name="connection">VSConnection</param>
        /// <param name="procedureName">routine name</param>
        /// <param name="procedureSchema">routine schema</param>
        /// <param name="specificName">routine specific name</param>
        public static void LaunchDebugger(VSConnection connection, string procedureName, string procedureSchema, string specificName){
            EnvDTE._DTE dteInst = VSServiceProvider.DteInst;
            // The explicit cast throws InvalidCastException if the returned object does not
            // implement IDebugLaunch. If GetObject yields null, the cast succeeds with null and
            // the call on the next line throws NullReferenceException instead. The same holds for
            // every lookup below.
            IDebugLaunch launchDebug = (IDebugLaunch)dteInst.GetObject(@"IBM.Data.Tools.Debugger.IDB2DebugLaunch");

            launchDebug.LaunchDebugger(connection, procedureName, procedureSchema, specificName);
        }

        /// <summary>
        /// Executes a routine without debugging through the DB2 debug launch object.
        /// </summary>
        /// <param name="connection">VSConnection</param>
        /// <param name="procedureName">routine name</param>
        /// <param name="procedureSchema">routine schema</param>
        /// <param name="specificName">routine specific name</param>
        public static void ExecuteWithoutDebugging(VSConnection connection, string procedureName, string procedureSchema, string specificName)
        {
            EnvDTE._DTE dteInst = VSServiceProvider.DteInst;
            IDebugLaunch launchDebug = (IDebugLaunch)dteInst.GetObject(@"IBM.Data.Tools.Debugger.IDB2DebugLaunch");

            launchDebug.ExecuteWithoutDebugging(connection, procedureName, procedureSchema, specificName);
        }

        /// <summary>
        /// Status query for the debug command, scoped by a connection. The DB2 launcher fills
        /// visible and enabled, and this method adds no logic, so its values reach the caller
        /// unchanged.
        /// </summary>
        public static void QueryStatusDebug(VSConnection connection, string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled)
        {
            EnvDTE._DTE dteInst = VSServiceProvider.DteInst;
            IDebugLaunch launchDebug = (IDebugLaunch)dteInst.GetObject(@"IBM.Data.Tools.Debugger.IDB2DebugLaunch");

            launchDebug.QueryStatusDebug(connection, procedureName, procedureSchema, specificName, out visible, out enabled);
        }

        /// <summary>
        /// Same query without a connection, forwarded to the launcher's connectionless overload.
        /// Which of the two runs depends only on whether the caller passes a VSConnection.
        /// </summary>
        public static void QueryStatusDebug(string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled)
        {
            EnvDTE._DTE dteInst = VSServiceProvider.DteInst;
            IDebugLaunch launchDebug = (IDebugLaunch)dteInst.GetObject(@"IBM.Data.Tools.Debugger.IDB2DebugLaunch");

            launchDebug.QueryStatusDebug(procedureName, procedureSchema, specificName, out visible, out enabled);
        }

        /// <summary>
        /// Status query that pairs with ExecuteWithoutDebugging. As with the debug query, the out
        /// values come straight from the DB2 launcher.
        /// </summary>
        public static void QueryStatusExecute(VSConnection connection, string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled)
        {
            EnvDTE._DTE dteInst = VSServiceProvider.DteInst;
            IDebugLaunch launchDebug = (IDebugLaunch)dteInst.GetObject(@"IBM.Data.Tools.Debugger.IDB2DebugLaunch");

            launchDebug.QueryStatusExecute(connection, procedureName, procedureSchema, specificName, out visible, out enabled);
        }

        /// <summary>
        /// Unified-debugger status query keyed on a VSProc rather than a VSConnection. It goes to
        /// the unified launch object, so the DB2 launcher plays no part in the answer.
        /// </summary>
        public static void QueryStatusLaunchUnifiedDebugger(VSProc vsProc, string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled)
        {
            EnvDTE._DTE dteInst = VSServiceProvider.DteInst;
            IDebugLaunchUnified launchDebug = (IDebugLaunchUnified)dteInst.GetObject(@"IBM.Data.Tools.Debugger.IUnifiedDebugLaunch");

            launchDebug.QueryStatusDebug(vsProc, procedureName, procedureSchema, specificName, out visible, out enabled);
        }

        /// <summary>
        /// Same unified status query without a VSProc, forwarded to the launcher's overload that
        /// takes only the three names.
        /// </summary>
        public static void QueryStatusLaunchUnifiedDebugger(string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled)
        {
            EnvDTE._DTE dteInst = VSServiceProvider.DteInst;
            IDebugLaunchUnified launchDebug = (IDebugLaunchUnified)dteInst.GetObject(@"IBM.Data.Tools.Debugger.IUnifiedDebugLaunch");

            launchDebug.QueryStatusDebug(procedureName, procedureSchema, specificName, out visible, out enabled);
        }

        /// <summary>
        /// This method call to launch Unified debugger passes null for version
        /// </summary>
        /// <param name="vsProc">VS Procedure object</param>
        /// <param name="procedureName">Procedure name</param>
        /// <param name="procedureSchema">Procedure schema</param>
        /// <param name="specificName">Procedure specific name</param>
        public static void LaunchUnifiedDebugger(VSProc vsProc, string procedureName, string procedureSchema, string specificName)
        {
            EnvDTE._DTE dteInst = VSServiceProvider.DteInst;
            IDebugLaunchUnified launchDebug = (IDebugLaunchUnified)dteInst.GetObject(@"IBM.Data.Tools.Debugger.IUnifiedDebugLaunch");
            // Null goes through as the version argument, so any handling of an absent version is
            // done by the launcher.
            launchDebug.LaunchDebugger(vsProc, procedureName, procedureSchema, specificName, null);
        }

        /// <summary>
        /// This method call to launch Unified debugger takes a version string
        /// </summary>
        /// <param name="vsProc">VS Procedure object</param>
        /// <param name="procedureName">Procedure name</param>
        /// <param name="procedureSchema">Procedure schema</param>
        /// <param name="specificName">Procedure specific name</param>
        /// <param name="version">Version string obtained</param>
        public static void LaunchUnifiedDebugger(VSProc vsProc, string procedureName, string procedureSchema, string specificName, string version)
        {
            EnvDTE._DTE dteInst = VSServiceProvider.DteInst;
            IDebugLaunchUnified launchDebug = (IDebugLaunchUnified)dteInst.GetObject(@"IBM.Data.Tools.Debugger.IUnifiedDebugLaunch");
            // The version string is passed through untouched, so calling this overload with null
            // behaves the same as the four-argument overload above.
            launchDebug.LaunchDebugger(vsProc, procedureName, procedureSchema, specificName, version);
        }
    }
}
