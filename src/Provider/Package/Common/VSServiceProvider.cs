/*
 * Acts as the Visual Studio package object for the provider: the IDE sites it, and from then on
 * static helpers can resolve IDE services by GUID through the stored OLE service provider.
 * InitPackage must run first. It records the site and the instance, then sets the registry root,
 * the DTE, the tools, the task system and the trace, in that order, because each later step relies
 * on the earlier ones. SetSite proffers the object factory service, QueryService answers it, and
 * Close revokes it. The remaining static helpers reconcile Server Explorer connections with the
 * VSCache model, route one command group, and show message boxes only in interactive sessions.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.CommandBars;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Designer.Common;
using IBM.Data.Tools.ModelExtension.Common;
using TaskException = IBM.Data.Tools.Provider.Common.TaskException;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace IBM.Data.Tools.Provider.Package.Common
{
    /// <summary>
    /// Base class of services that can be implemented by an IDE agnostic plug-in.
    /// </summary>
    /// 
    public class VSServiceProvider : VSServiceProviderBase
    {
        #region Fields
        /// <summary>
        /// Close passes this GUID as both the service id and the interface id when it fetches the
        /// proffer service to revoke the factory.
        /// </summary>
        private static Guid _irsid = new Guid("{CB728B20-F786-11CE-92AD-00AA00A74CD0}");
        /// <summary>
        /// SetSite proffers this object under this service GUID, and QueryService answers it with
        /// the shared object factory.
        /// </summary>
        private static Guid _gProviderObjectFactory = new Guid("{8E1E490F-8E14-4C78-A207-994344B7C84D}");
        /// <summary>
        /// Exec and QueryStatus accept only this command group; any other group gets
        /// OLECMDERR_E_UNKNOWNGROUP.
        /// </summary>
        private readonly Guid _crsid = new Guid("{1a44f6eb-4368-4d38-a05b-2c328420ede2}");

        /// <summary>
        /// Within the accepted group, this is the only command id for which Exec returns S_OK.
        /// </summary>
        private const uint _cmdIdSupported = 256;

        /// <summary>
        /// InitPackage sets this. Static GetService reads it through _Instance, and Close uses it
        /// to revoke the proffered service.
        /// </summary>
        private IOleServiceProvider ServiceProvider;

        private string _ToolsInstallPath = string.Empty;

        /// <summary>
        /// The first matching QueryService creates this factory, and every later query reuses it.
        /// </summary>
        private VSProviderObjectFactory _dataObjectFactory;

        /// <summary>
        /// SetSite stores the cookie from ProfferService here. A nonzero value means the factory is
        /// still proffered, and Close resets it to zero after revoking.
        /// </summary>
        private uint _irFcnCookie;

        /// <summary>
        /// InitPackage sets this. Static GetService throws E_FAIL while it is null, so every static
        /// helper that resolves services needs the package to be sited first.
        /// </summary>
        private static VSServiceProvider _Instance = null;
        /// <summary>
        /// Holds the native pointer from the first successful designer lookup. Because it is
        /// static, every instance shares it.
        /// </summary>
        private static IntPtr _DesignerManagerLoaderServicePtr = IntPtr.Zero;
        private static OutputManager _OutputManagerInst = null;
        private static EnvDTE._DTE _DTE = null;
        private static TaskManager _TaskManagerInst;
        private static CommandBar _tbCommandBar;
        /// <summary>
        /// SetRegistryRoot fills this once. ToolsInstallPath also falls back to it.
        /// </summary>
        private static string _RegistryRootProductInstall = null;
        #endregion Fields

        #region Constructors / Destructors
        public VSServiceProvider() : base() { }
        #endregion Constructors / Destructors

        #region Properties
        public override string ToolsInstallPath
        {
            get
            {
                // Null and empty both trigger the fallback, so assigning an empty string turns it
                // back on. Before SetRegistryRoot has run, the fallback value is itself null, so
                // the getter returns null and checks again on the next call.
                if (string.IsNullOrEmpty(_ToolsInstallPath))
                {
                    _ToolsInstallPath = RegistryRootProductInstall;
                }
                return _ToolsInstallPath;
            }
            set { _ToolsInstallPath = value; }
        }



        public static IntPtr DesignerManagerLoaderServicePtr
        {
            get { return VSServiceProvider._DesignerManagerLoaderServicePtr; }
            set { VSServiceProvider._DesignerManagerLoaderServicePtr = value; }
        }

        /// <summary>
        /// Queries the designer service once and caches the pointer in the static field, so later
        /// calls return the cached pointer without querying again. The same GUID serves as both the
        /// service and the interface identifier. The explicit zero-pointer exception is thrown
        /// inside the try, so the catch re-wraps it. Every failure therefore reaches the caller as
        /// a DesignerManagerLoaderException, with the original as the inner exception.
        /// </summary>
        public IntPtr GetDesignerManagerLoader(IOleServiceProvider serviceProvider)
        {
            Guid gDesigner = new Guid("1F2BD362-8194-4611-97D4-48A511F47598");
            // This check runs before the cache is consulted, so a null provider throws even when a
            // pointer is already cached.
            if (serviceProvider == null)
            {
                throw new System.ArgumentException("GetDesignerManagerLoader");
            }
            try
            {
                if (DesignerManagerLoaderServicePtr == IntPtr.Zero)
                {
                    serviceProvider.QueryService(ref gDesigner, ref gDesigner, out VSServiceProvider._DesignerManagerLoaderServicePtr);
                }
                if (DesignerManagerLoaderServicePtr == IntPtr.Zero)
                {
                    throw new DesignerManagerLoaderException("_serviceProvider.QueryService(ref gDesigner, ref gDesigner, out DesignerManagerLoaderServicePtr)");
                }
            }
            catch (Exception e)
            {
                throw new DesignerManagerLoaderException("Could not _serviceProvider.QueryService(ref gDesigner, ref gDesigner, out DesignerManagerLoaderServicePtr))", e);
            }

            return VSServiceProvider.DesignerManagerLoaderServicePtr;
        }



        public static OutputManager OutputManagerInst
        {
            get { return VSServiceProvider._OutputManagerInst; }
            set { VSServiceProvider._OutputManagerInst = value; }
        }

        /// <summary>
        /// Requires DteInst, which InitPackage sets just before calling this. When the DTE yields
        /// an OutputManager, the task manager is created with it; otherwise the task manager is
        /// created without an output pane. Any failure is traced and rethrown as TaskException,
        /// which leaves InitPackage and SetSite before the trace is initialised.
        /// </summary>
        internal static void InitTaskSystem()
        {
            if (VSServiceProvider.DteInst != null)
            {
                try
                {
                    VSServiceProvider.OutputManagerInst = IBM.Data.Tools.Task.Common.OutputManager.GetManager(VSServiceProvider.DteInst);
                    if (VSServiceProvider.OutputManagerInst == null)
                        VSServiceProvider.TaskManagerInst = TaskManager.createTaskManager();
                    else
                        VSServiceProvider.TaskManagerInst = TaskManager.createTaskManager(VSServiceProvider.OutputManagerInst);
                }
                catch (Exception e)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "InitTaskSystem failed:" + e.Message);
                    VsaiDB2Trace.FncData(VsaiDB2Trace.Traceinifiles.VSPackage_provider, 1, e.Message);
                    throw new TaskException("InitTaskSystem failed:", e);
                }
            }
            else
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "DTE is null");
                throw new TaskException("DTE is null");
            }
        }

        /// <summary>
        /// Returns without doing anything when no DTE is available. Otherwise it asks the DTE for
        /// the Help2 object and shows the topic for the F1 keyword; the cast throws if that object
        /// is not a Help2.
        /// </summary>
        public static void HelpDisplayHelpFromKeyword(string keyword)
        {
            if (VSServiceProvider.DteInst == null)
            {
                return;
            }

            Microsoft.VisualStudio.VSHelp80.Help2 help = (Microsoft.VisualStudio.VSHelp80.Help2)VSServiceProvider.DteInst.GetObject("Help2");
            help.DisplayTopicFromF1Keyword(keyword);
        }


        public static EnvDTE._DTE DteInst
        {
            get { return VSServiceProvider._DTE; }
            set { VSServiceProvider._DTE = value; }
        }

        public static TaskManager TaskManagerInst
        {
            get { return VSServiceProvider._TaskManagerInst; }
            set { VSServiceProvider._TaskManagerInst = value; }
        }

        public static CommandBar ToolbarInst
        {
            get { return VSServiceProvider._tbCommandBar; }
            set { VSServiceProvider._tbCommandBar = value; }
        }

        /// <summary>
        /// Resolves an IDE service through the provider stored by InitPackage, asking for IUnknown
        /// so that any service can be wrapped. Callers then cast the result to the interface they
        /// need. This method never returns null: a failing HRESULT is thrown as its own exception,
        /// and a success code with a zero pointer is thrown as E_FAIL. The null checks in callers
        /// therefore only catch failed as-casts.
        /// </summary>
        public static object GetService(Guid serviceGuid)
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VsaiDB2Trace.Traceinifiles.VSPackage_SCInt_Common);

            object serviceInstance = null;

            // Guid.Empty is rejected with ArgumentException before any instance state is read.
            if (serviceGuid == Guid.Empty)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo, "serviceGuid == null || serviceGuid == Guid.Empty");
                VsaiDB2Trace.FncData(VsaiDB2Trace.Traceinifiles.VSPackage_SCInt_Common, 1, "serviceGuid == null || serviceGuid == Guid.Empty");
                throw new ArgumentException("VSServiceProvider.GetService: serviceGuid");
            }

            // Static helpers called before SetSite land here and get an E_FAIL COMException.
            if (VSServiceProvider._Instance == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo, "instance == null");
                VsaiDB2Trace.FncData(VsaiDB2Trace.Traceinifiles.VSPackage_SCInt_Common, 2, "instance == null");
                throw Marshal.GetExceptionForHR(VSConstants.E_FAIL);
            }

            if (VSServiceProvider._Instance.ServiceProvider == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo, "instance._serviceProvider == null");
                VsaiDB2Trace.FncData(VsaiDB2Trace.Traceinifiles.VSPackage_SCInt_Common, 3, "instance._serviceProvider == null");
                throw Marshal.GetExceptionForHR(VSConstants.E_FAIL);
            }

            IOleServiceProvider serviceProvider = VSServiceProvider._Instance.ServiceProvider;
            IntPtr resultPtr = IntPtr.Zero;
            Guid riid = VSConstants.IID_IUnknown;

            int hr = serviceProvider.QueryService(ref serviceGuid, ref riid, out resultPtr);
            if (ErrorHandler.Succeeded(hr) && resultPtr != IntPtr.Zero)
            {
                // The runtime wrapper takes its own reference to the COM object, so the raw
                // pointer obtained from QueryService can be released straight after wrapping.
                serviceInstance = Marshal.GetObjectForIUnknown(resultPtr);
                Marshal.Release(resultPtr); // if we don't release, we'll leak
            }
            else
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo,
                    String.Format("QueryService returned {0}, resultPtr is {1}", hr,
                        resultPtr == IntPtr.Zero ? "null" : "not null"));
                VsaiDB2Trace.FncData(VsaiDB2Trace.Traceinifiles.VSPackage_SCInt_Common, 4,String.Format("QueryService returned {0}, resultPtr is {1}", hr,
                        resultPtr == IntPtr.Zero ? "null" : "not null"));

                // A failed HRESULT is rethrown as-is. A success code with no pointer is turned
                // into E_FAIL.
                if (ErrorHandler.Failed(hr))
                {
                    throw Marshal.GetExceptionForHR(hr);
                }
                throw Marshal.GetExceptionForHR(VSConstants.E_FAIL);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo);
            return serviceInstance;
        }

        public static string RegistryRootProductInstall
        {
            get { return VSServiceProvider._RegistryRootProductInstall; }
            set { VSServiceProvider._RegistryRootProductInstall = value; }
        }
        /// <summary>
        /// Looks the root up only while RegistryRootProductInstall is unknown, so later calls and
        /// other instances reuse the first value. It queries SLocalRegistry for ILocalRegistry2 and
        /// reads the local registry root. An empty result throws ExtensionException, which the
        /// catch wraps in another ExtensionException. Every failure, including a failed cast,
        /// therefore reaches the caller as ExtensionException with an inner exception.
        /// </summary>
        public void SetRegistryRoot(IOleServiceProvider serviceProvider)
        {
            VsaiDB2Trace.FncEntry(VsaiDB2Trace.Traceinifiles.VSPackage_SCInt_Common);
            IntPtr unkILocalRegistry = IntPtr.Zero;
            string registryLocation = null;

            // The provider is checked before any tracing, so a null site throws even when the root
            // is already known.
            if (serviceProvider == null)
            {
                VsaiDB2Trace.FncData(VsaiDB2Trace.Traceinifiles.VSPackage_SCInt_Common, 1, "GetDesignerManagerLoader");
                throw new ArgumentException("GetDesignerManagerLoader");
            }

            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo);

            try
            {
                if ((RegistryRootProductInstall == null) || (RegistryRootProductInstall.Length == 0))
                {
                    Guid gSLocalRegistry = typeof(SLocalRegistry).GUID;
                    Guid gILocalRegistry = typeof(ILocalRegistry2).GUID;
                    serviceProvider.QueryService(ref gSLocalRegistry, ref gILocalRegistry, out unkILocalRegistry);

                    ILocalRegistry2 _ILocalRegistry = (ILocalRegistry2)Marshal.GetObjectForIUnknown(unkILocalRegistry);

                    _ILocalRegistry.GetLocalRegistryRoot(out registryLocation);
                    if ((registryLocation != null) && (registryLocation.Length > 0))
                    {
                        RegistryRootProductInstall = registryLocation;
                        Marshal.Release(unkILocalRegistry);
                    }
                    else
                    {
                        VsaiDB2Trace.FncData(VsaiDB2Trace.Traceinifiles.VSPackage_SCInt_Common, 2, "Could not get registry root for product install");
                        throw new ExtensionException("Could not get registry root for product install");
                    }
                }
            }
            catch (Exception e)
            {
                throw new ExtensionException("QueryService(ref gSLocalRegistry, ref gILocalRegistry, out unkILocalRegistry))", e);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo);
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the connection service, then the provider manager, looks up the provider by the
        /// connection's Provider GUID and reads its InvariantName property. It returns null when
        /// the service object is not a DataExplorerConnection. There is no catch here, so
        /// exceptions from GetService, such as a missing service, reach the caller.
        /// </summary>
        internal static string getInvariantName()
        {
            Type dataExplorerConnectionType = typeof(DataExplorerConnection);
            DataExplorerConnection con = GetService(dataExplorerConnectionType.GUID) as DataExplorerConnection;
            string invariantName = null;
            if (con != null)
            {
                Type dataProviderMgrType = typeof(DataProviderManager);
                object dataProviderMgr = GetService(dataProviderMgrType.GUID);
                if (dataProviderMgr != null)
                {
                    DataProviderManager mgr = dataProviderMgr as DataProviderManager;
                    Guid guid = con.Provider;
                    invariantName = (string)mgr.GetDataProvider(guid).GetProperty("InvariantName");
                }
            }
            return invariantName;
        }

        /// <summary>
        /// Decides only from the connection count: more than 2 connections gives false, and 2 or
        /// fewer gives true. For example, a count of 3 returns false and a count of 0 returns true.
        /// The FindConnection result is discarded, but an exception from it, or from GetService,
        /// lands in the catch and yields true. If the service object is not a manager, the result
        /// is false.
        /// </summary>
        internal static bool isSEDataToolOnly()
        {
            // We can't determine if lite or not, lets use the expensive way out
            try
            {
                Type dataExplorerConnectionManagerType = typeof(DataExplorerConnectionManager);
                object dataExplorerConnectionManager = GetService(dataExplorerConnectionManagerType.GUID);
                if (dataExplorerConnectionManager != null)
                {
                    DataExplorerConnectionManager mgr = dataExplorerConnectionManager as DataExplorerConnectionManager;
                    if (mgr != null)
                    {
                        if (mgr.Count > 2)
                        {
                            mgr.FindConnection("someConn");
                            // we have accessed the connections
                            // This can happen only if SE is loaded
                            return false;
                        }
                        else
                        {
                            mgr.FindConnection("someConn");
                            // None of the permanent connections are created
                            // SE Lite
                            return true;
                        }
                    }
                }

            }
            catch 
            {
                // To be cautious, always assume that the Tooling is loaded in mixed
                // mode, and there by avoid registry settings and other operations
                // that are detrimental to SE from any toolings code ;-)
                return true;
            }
            return false;
        }

        /// <summary>
        /// This function gets the FilterInfo for the given connection
        /// guid from VSCache
        /// </summary>
        /// <param name="connGuid"></param>
        /// <param name="filterInfo"></param>
        /// <returns></returns>
        internal static bool getFilterForConnection(string connGuid,
            out FilterInfo filterInfo)
        {
            bool returnVal = false;
            filterInfo = null;
            try
            {
                Type dataExplorerConnectionManagerType = typeof(DataExplorerConnectionManager);
                object dataExplorerConnectionManager = GetService(dataExplorerConnectionManagerType.GUID);
                if (dataExplorerConnectionManager != null)
                {
                    DataExplorerConnectionManager mgr = dataExplorerConnectionManager as DataExplorerConnectionManager;
                    if (mgr != null)
                    {
                        IBM.Data.Tools.VSCache.Model objModel = IBM.Data.Tools.VSCache.Model.createMaster();
                        filterInfo = objModel.GetVSFilterInfo(connGuid);
                        returnVal = true;
                    }
                }
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "Error in RemoveUnKnownConnectionsFromVSCache:" + e.Message);
                VsaiDB2Trace.FncData(VsaiDB2Trace.Traceinifiles.VSPackage_SCInt_Common, 1,  e.Message);
            }
            return returnVal;
        }

        /// <summary>
        /// This method expects the connection to be of type
        /// DataExplorerConnection.
        /// </summary>
        /// <param name="connection"></param>
        internal static bool isSEConnection(string connection)
        {
            try
            {
                Type dataExplorerConnectionManagerType = typeof(DataExplorerConnectionManager);
                object dataExplorerConnectionManager = GetService(dataExplorerConnectionManagerType.GUID);
                if (dataExplorerConnectionManager != null)
                {
                    DataExplorerConnectionManager mgr = dataExplorerConnectionManager as DataExplorerConnectionManager;
                    if (mgr != null)
                    {
                        DataExplorerConnection conn = mgr.FindConnection(new Guid("39B21764-295F-4DA0-88AF-41EF43E72AFB"), connection, false);
                        if (conn == null)
                        {
                            conn = mgr.FindConnection(new Guid("D9F05D12-6C8E-4cab-98DC-E61A1AA5FD05"), connection, false);
                        }
                        if (conn != null)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
                // We cannot expose any exceptions from service explorer to the caller, however
                // we need to know what is the exception
                // If we encounter an exception in interacting with VS -> safer
                // to assume that SE has not exposed the connection
            }
            return false;
        }

        /// <summary>
        /// InitPackage calls this last, so it runs only when every earlier start-up step has
        /// succeeded.
        /// </summary>
        private void InitDB2Trace()
        {
            VsaiDB2Trace.initVsai_CheckDB2Trace();
        }

        /// <summary>
        /// The IDE sites the package: after the common start the provider object factory service
        /// is proffered, and Close revokes it.
        /// </summary>
        public override int SetSite(IOleServiceProvider psp)
        {
            // Must come first: the GetService call below depends on _Instance and ServiceProvider,
            // which InitPackage sets.
            InitPackage(psp);
            // The static GUID is copied into a local for the ref parameter, so the callee cannot
            // change the shared field.
            Guid factoryService = _gProviderObjectFactory;
            // The returned cookie is what Close later checks. The ProfferService HRESULT goes
            // straight back to the IDE, and the cast throws if the service is not an
            // IProfferService.
            return ((IProfferService)GetService(typeof(SProfferService).GUID)).ProfferService(ref factoryService, this, out _irFcnCookie);
        }

        /// <summary>
        /// Keeps the site for GetService, then sets the registry root, the DTE, the tools, the task
        /// system with its Output pane and the trace.
        /// </summary>
        internal void InitPackage(IOleServiceProvider psp)
        {
            // These two assignments must come before SetRegistryRoot, because every following step
            // calls static GetService, which reads _Instance.ServiceProvider.
            ServiceProvider = psp;
            _Instance = this;
            // A failure here throws ExtensionException and skips the DTE, tools, task and trace
            // set-up.
            SetRegistryRoot(psp);
            // The as-cast leaves DteInst null when the service is not a _DTE, and InitTaskSystem
            // then throws TaskException.
            DteInst = GetService(typeof(SDTE).GUID) as EnvDTE._DTE;
            LoadTools();
            InitTaskSystem();
            InitDB2Trace();
        }

        /// <summary>
        /// This method is called before Visual Studio exits. This method will first call
        /// the method 'RemoveUnKnownConnectionsFromVSCache'. This is done to ensure that
        /// any new connections which were added in SE when Visual Studio is running, but
        /// were not got added to Cache, gets removed at Exit.
        /// Secondly this method will call SaveToFileSystemSync(), as the IDE is closing.
        /// </summary>
        /// <param name="pfCanClose"></param>
        /// <returns></returns>
        public override int QueryClose([ComAliasName("Microsoft.VisualStudio.OLE.Interop.BOOL")] out int pfCanClose)
        {
            // Set to 1 first so that closing is never blocked. Both cleanup steps below catch and
            // log their own exceptions, and the method always returns S_OK.
            pfCanClose = 1;
            try
            {
               // Runs before the save so that pruned and renamed entries are what gets written.
               RemoveUnKnownConnectionsFromVSCache();
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "Error in RemoveUnKnownConnectionsFromVSCache on IDE exit: " + e.Message);
                VsaiDB2Trace.FncData(VsaiDB2Trace.Traceinifiles.VSPackage_SCInt_Common, 1, e.Message);
            }
            try
            {
                VSCache.Model objModel = VSCache.Model.createMaster();
                // A false result is only traced; nothing is thrown and the IDE still closes.
                if (objModel.SaveToFileSystemSync() == false)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "SaveToFileSystem failed on exit of IDE");
                }
            }
            catch (Exception e)
            {
                
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "Error in SaveToFileSystem on IDE exit: " + e.Message);
                VsaiDB2Trace.FncData(VsaiDB2Trace.Traceinifiles.VSPackage_SCInt_Common, 2, e.Message);
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This is a common function which now needs to be used by both
        /// DB2 and Informix. This method will now call functions
        /// RemoveKnownConnectionsFromSE and RemoveUnKnownConnectionsFromVSCache 
        /// in that order.
        /// </summary>
        public static void RemoveKnownConnectionsFromSE()
        {
            Type dataExplorerConnectionManagerType = typeof(DataExplorerConnectionManager);
            object dataExplorerConnectionManager = GetService(dataExplorerConnectionManagerType.GUID);
            List<DataExplorerConnection> conns = new List<DataExplorerConnection>();
            if (dataExplorerConnectionManager != null)
            {
                DataExplorerConnectionManager mgr = dataExplorerConnectionManager as DataExplorerConnectionManager;

                if (mgr != null)
                {
                    DataExplorerConnection[] connections = mgr.GetConnections();
                    Type dataProviderMgrType = typeof(DataProviderManager);
                    object dataProviderMgr = GetService(dataProviderMgrType.GUID);

                    if (dataProviderMgr != null)
                    {
                        DataProviderManager provMgr = dataProviderMgr as DataProviderManager;
                        foreach (DataExplorerConnection con in connections)
                        {
                            Guid guid = con.Provider;
                            string invariantName = (string)provMgr.GetDataProvider(guid).GetProperty("InvariantName");
                            if (invariantName.Contains("IBM.Data"))
                                conns.Add(con);
                        }
                        for (int index = 0; index < conns.Count; index++)
                        {
                            mgr.RemoveConnection(conns[index]);
                        }
                    }
                }
            }

            // Runs even when no manager was found. Because it runs after the removals, cache
            // entries for the connections just removed are dropped in the same call.
            RemoveUnKnownConnectionsFromVSCache();
        }

        /// <summary>
        /// Sometimes customer may just delete the connection from Visual Studio
        /// This does not happen generally, but it can happen sometimes. When SE
        /// runs for the very first time it will detect such removed connection, however
        /// there will be a record left of that connection in the XML. This will result
        /// in a repeat of this process in each IDE reload.
        /// </summary>
        public static void RemoveUnKnownConnectionsFromVSCache()
        {
            try
            {
                Type dataExplorerConnectionManagerType = typeof(DataExplorerConnectionManager);
                object dataExplorerConnectionManager = GetService(dataExplorerConnectionManagerType.GUID);
                List<String> connsStrList = new List<String>();
                if (dataExplorerConnectionManager != null)
                {
                    DataExplorerConnectionManager mgr = dataExplorerConnectionManager as DataExplorerConnectionManager;
                    if (mgr != null)
                    {
                        VSCache.Model objModel = VSCache.Model.createMaster();
                        connsStrList = objModel.GetAllVSConnectionStrings();
                        DataExplorerConnection con = null;
                        foreach (String connStr in connsStrList)
                        {
                            // For example, if the cache holds A and B but Server Explorer has only
                            // A, shown as "Sales", then B is removed and A is renamed "Sales".
                            con = mgr.FindConnection(new Guid("{39B21764-295F-4DA0-88AF-41EF43E72AFB}"), connStr, false);
                            if (con == null)
                            {
                                con = mgr.FindConnection(new Guid("{D9F05D12-6C8E-4cab-98DC-E61A1AA5FD05}"), connStr, false);
                            }
                            if (con == null)
                            {
                                objModel.RemoveVSConnectionUsingConnStr(connStr);
                                continue;
                            }
                            String connName = con.DisplayName;
                            // A null or empty display name leaves the cached name unchanged.
                            if ((connName != null) && (connName.Length > 0))
                            {
                                objModel.RenameVSConnection(IBM.Data.Tools.Provider.Common.VSProviderUtil.GetConnGuidFromConnStr(connStr), connName);
                            }
                        }
                        objModel.RemoveVSConnectionGoneBad();
                    }
                }
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "Error in RemoveUnKnownConnectionsFromVSCache:" + e.Message);
                VsaiDB2Trace.FncData(VsaiDB2Trace.Traceinifiles.VSPackage_SCInt_Common, 1, e.Message);
            }
        }

        /// <summary>
        /// Searches under one provider GUID only. An invariantName exactly equal to
        /// "IBM.Data.Informix" selects the second GUID, and any other value selects the first. The
        /// method returns true with newConnName set only when the connection is found with a
        /// non-empty display name, and that name is also written to the cache. Otherwise, including
        /// for a null invariantName, whose NullReferenceException is caught here, it returns false
        /// with newConnName null.
        /// </summary>
        public static bool FixConnNameInVSCache(string connStr, string invariantName, out string newConnName)
        {
            newConnName = null;
            bool returnVal = false;
            try
            {
                Type dataExplorerConnectionManagerType = typeof(DataExplorerConnectionManager);
                object dataExplorerConnectionManager = GetService(dataExplorerConnectionManagerType.GUID);
                if (dataExplorerConnectionManager != null)
                {
                    DataExplorerConnectionManager mgr = dataExplorerConnectionManager as DataExplorerConnectionManager;
                    if (mgr != null)
                    {
                        VSCache.Model objModel = VSCache.Model.createMaster();
                        DataExplorerConnection con;
                        if (invariantName.Equals("IBM.Data.Informix"))
                        {
                            con = mgr.FindConnection(new Guid("{D9F05D12-6C8E-4cab-98DC-E61A1AA5FD05}"), connStr, false);
                        }
                        else
                        {
                            con = mgr.FindConnection(new Guid("{39B21764-295F-4DA0-88AF-41EF43E72AFB}"), connStr, false);
                        }
                        if (con != null)
                        {
                            string newName = con.DisplayName;
                            if ((newName != null) && (newName.Length > 0))
                            {
                                objModel.RenameVSConnection(IBM.Data.Tools.Provider.Common.VSProviderUtil.GetConnGuidFromConnStr(connStr), newName);
                                newConnName = newName;
                                returnVal = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "Error in RemoveUnKnownConnectionsFromVSCache:" + e.Message);
                VsaiDB2Trace.FncData(VsaiDB2Trace.Traceinifiles.VSPackage_SCInt_Common, 1, e.Message);
            }
            return returnVal;
        }

        /// <summary>
        /// Does nothing unless SetSite left a nonzero cookie. It fetches the proffer service
        /// through the site stored by InitPackage, revokes the factory, releases the raw pointer
        /// and zeroes the cookie, so a second Close is a no-op.
        /// </summary>
        public override int Close()
        {
            //if no cookie there's not much to do
            if (_irFcnCookie > 0)
            {
                IntPtr serviceInstance;

                // get IProfferService from the serviceprovider
                ServiceProvider.QueryService(ref VSServiceProvider._irsid, ref VSServiceProvider._irsid, out serviceInstance);
                IProfferService ipservice = (IProfferService)Marshal.GetObjectForIUnknown(serviceInstance);
                ipservice.RevokeService(_irFcnCookie);
                Marshal.Release(serviceInstance);
                this._irFcnCookie = 0;
            }

            return VSConstants.S_OK;
        }

        public override int QueryService([ComAliasName("Microsoft.VisualStudio.OLE.Interop.REFGUID")] ref Guid guidService, [ComAliasName("Microsoft.VisualStudio.OLE.Interop.REFIID")] ref Guid riid, out IntPtr ppvObject)
        {
            ppvObject = IntPtr.Zero;

            // Both the fixed factory GUID and the factory type's own GUID are answered with the
            // same lazily created factory, so every caller shares one instance. Any other service
            // GUID is answered with E_NOINTERFACE and ppvObject left at IntPtr.Zero.
            if (guidService == VSServiceProvider._gProviderObjectFactory || guidService == typeof(VSProviderObjectFactory).GUID)
            {
                if (this._dataObjectFactory == null)
                {
                    // ToolsSupport is read only when the factory is first created. Later changes
                    // to it do not affect the factory that is already shared.
                    if (ToolsSupport)
                    {
                        this._dataObjectFactory = new VSProviderObjectFactory(this.ToolsProvider);
                    }
                    else
                    {
                        this._dataObjectFactory = new VSProviderObjectFactory();
                    }
                }
                // GetIUnknownForObject returns a pointer that already holds a reference, and that
                // reference belongs to the caller receiving ppvObject.
                ppvObject = Marshal.GetIUnknownForObject(this._dataObjectFactory);
            }

            return ppvObject == IntPtr.Zero ? VSConstants.E_NOINTERFACE : VSConstants.S_OK;
        }

        //function for command processing
        public override int Exec(ref Guid pguidCmdGroup, uint nCmdId, uint nCmdexecopt, System.IntPtr pvaIn, IntPtr pvaOut)
        {
            uint uip = 0;
            uip = nCmdId;

            string strcmd = String.Empty;

            DMVSTrace.FncEntry("DB2VSServiceProvider.Exec");
            strcmd = "guid = " + pguidCmdGroup.ToString() +
                                " nCmdId=" + nCmdId +
                                " nCmdexecopt=" + nCmdexecopt +
                                " pvaIn=" + pvaIn.ToString() +
                                " pvaOut=" + pvaOut.ToString();
            int hr = 0;
            // Guid.Equals compares values, so only the exact group GUID held in _crsid passes.
            if (!pguidCmdGroup.Equals(_crsid))
            {
                strcmd += " ---> OLECMDERR_E_UNKNOWNGROUP";
                hr = (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_UNKNOWNGROUP;
            }
            else
            {
                switch (uip)
                {
                    case _cmdIdSupported:
                        strcmd += " ---> S_OK ";
                        hr = VSConstants.S_OK;
                        break;
                    default:
                        strcmd += " ---> OLECMDERR_E_NOTSUPPORTED";
                        hr = (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
                        break;
                }
            }

            DMVSTrace.FncExit("DB2VSServiceProvider.Exec");
            return hr;
        }

        public override int QueryStatus(ref Guid pguidCmdGroup, uint uCmds, OLECMD[] prgCmds, System.IntPtr pCmdText)
        {
            int iOut = 0;
            uint uip=0;
            string strcmd = String.Empty;

            DMVSTrace.FncEntry("QueryStatus");
            strcmd = "guid = " + pguidCmdGroup.ToString() +
                                " uCmds=" + uCmds +
                                " prgCmds =" + prgCmds.Length +
                                " pCmdText=" + pCmdText.ToString();
            // Only the first command in prgCmds is examined. An empty array leaves uip at 0, which
            // falls through to the default case.
            if (prgCmds.Length > 0)
            {
                uip = prgCmds[0].cmdID;
                strcmd+= " prgCmds[0].cmdID=" + prgCmds[0].cmdID+" ToString="+prgCmds[0].ToString();
            }
            iOut = VSConstants.S_OK;

            // The group is checked the same way as in Exec, so the two methods classify commands
            // identically.
            if (!pguidCmdGroup.Equals(this._crsid))
            {
                strcmd += " ---> OLECMDERR_E_UNKNOWNGROUP";
                iOut = (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_UNKNOWNGROUP;
            }
            else
            {
                switch (uip)
                {
                    case _cmdIdSupported:
                        strcmd += " ---> S_OK";
                        iOut = VSConstants.S_OK;
                        break;
                    default:
                        strcmd += " ---> OLECMDERR_E_NOTSUPPORTED";
                        iOut = (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
                        break;
                }
            }

            strcmd += " iOut=" + iOut;
            iOut = (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
            DMVSTrace.FncExit("QueryStatus");
            return iOut;
        }

        /// <summary>
        /// Asks IVsUIShell for the IDE's dialog owner window handle and wraps it as an IWin32Window
        /// so Windows Forms dialogs can be parented to the IDE. GetService throws if the shell
        /// service is unavailable.
        /// </summary>
        public static IWin32Window GetDialogOwnerHwnd()
        {
            IVsUIShell vsUIShell = null;
            IntPtr	hwnd = IntPtr.Zero;

            //query the IVsUIShell to get the owner hwnd for the UIDialog
            vsUIShell = GetService(typeof(IVsUIShell).GUID) as IVsUIShell;
            vsUIShell.GetDialogOwnerHwnd(out hwnd);
            return (IWin32Window)new WindowWrapper(hwnd);
        }

        /// <summary>
        /// Returns true when the extensibility service reports a nonzero automation depth. If the
        /// service is not an IVsExtensibility, it returns false.
        /// </summary>
        private static bool IsInAutomationFunction()
        {
            EnvDTE.IVsExtensibility vsExtensibility = GetService(typeof(EnvDTE.IVsExtensibility).GUID) as EnvDTE.IVsExtensibility;
            if (vsExtensibility != null)
            {
                int num = 0;
                num = vsExtensibility.IsInAutomationFunction();
                return num != 0;
            }
            return false;
        }

        /// <summary>
        /// The shell property is used only when GetProperty succeeds, and the boxed result is
        /// unboxed as bool, which throws if it holds another type. If the service is missing or the
        /// call fails, the result is false.
        /// </summary>
        private static bool IsInCommandLineMode()
        {
            object pvar = (object)null;
            int num;
            bool bResult = false;
            IVsShell vsShell = GetService(typeof(IVsShell).GUID) as IVsShell;
            if (vsShell != (IVsShell)null && ErrorHandler.Succeeded(num = vsShell.GetProperty(-9022, out pvar)))
                bResult = (bool)pvar;
            return bResult;
        }
        
        /// <summary>
        /// Uses the IDE's dialog owner window as the parent, which resolves IVsUIShell through
        /// GetService.
        /// </summary>
        public static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return VSServiceProvider.ShowMessageBox(VSServiceProvider.GetDialogOwnerHwnd(), text, caption, buttons, icon, defaultButton);
        }

        /// <summary>
        /// Shows the dialog only when neither check holds. The command-line check runs only when
        /// the automation check is false. When the box is suppressed, the method returns
        /// DialogResult.None, so callers must treat None as "no answer given".
        /// </summary>
        public static DialogResult ShowMessageBox(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            if (!VSServiceProvider.IsInAutomationFunction() && !VSServiceProvider.IsInCommandLineMode())
            {
                return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
            }
            return DialogResult.None;
        }
        #endregion Methods

    }
}
