/*
 * Integrates an Informix data provider into the Visual Studio shell as a sited package service
 * provider. SetSite stores the IDE's service provider and registers the current instance in a
 * static field, so that the static GetService can query shell services from anywhere. Most shared
 * state (DTE, output and task managers, toolbar, registry root) is forwarded to static members of
 * the VSServiceProvider base, so it is shared with that base. The connection helpers compare the
 * Server Explorer connection list with the master Model cache and keep the two in step: they drop
 * unknown entries, refresh display names, and save the cache when the IDE closes. QueryService
 * hands out one lazily created VSProviderObjectFactory, and the command-target methods answer only
 * for one menu group.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using OLE = Microsoft.VisualStudio.OLE.Interop;



using Microsoft.VisualStudio.Data;
using System.Data.Common;
using System.Runtime.InteropServices;


using System.Security.Cryptography;
using Microsoft.Win32;
using System.Reflection;
using EnvDTE80;
using DD = EnvDTE80;
using EnvDTE;
using Microsoft.VisualStudio.VSHelp80;
using Microsoft.VisualStudio.CommandBars;
using IBM.Data.Tools.VSCache;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common;
using VSC = Microsoft.VisualStudio.Shell.Interop.SVsShell;
using VSCI = Microsoft.VisualStudio.Shell.Interop.IVsShell;
using IBM.Data.Tools.Designer.Common;
using IBM.Data.Tools.ModelExtension.Common;
using Microsoft.Data.ConnectionUI;
using IBM.Data.Informix;

namespace IBM.Data.Tools.Provider.Package.Common
{
  /// <summary>
  /// This is the base class for all the package service providers.
  /// A package service provider is a class that gets instantiated by
  /// Visual Studio to create objects such as data connections, data
  /// editor, tool windows ...
  /// Commands are managed through the IOleCommandTarget interface. Each
  /// derived package service provider may supports thesec commands either
  /// by handling them itself, either by delegating them to VSStandardCommandSet
  /// </summary>
  public class VSServiceProviderIfmx : VSServiceProvider
  {
    /// <summary>
    /// Passed as both the service and the interface GUID when Close looks up the object whose
    /// RevokeService withdraws the proffered service.
    /// </summary>
    static Guid gSLocalRegistry = new Guid("{CB728B20-F786-11CE-92AD-00AA00A74CD0}");
    /// <summary>
    /// The service GUID proffered in SetSite; QueryService also answers it with the provider object
    /// factory.
    /// </summary>
    static Guid gProfferService = new Guid("{E00A1EBA-6A65-4cb6-AC35-802C2A6BF1FE}");
    /// <summary>
    /// The only command group that Exec and QueryStatus recognise; every other group gets
    /// OLECMDERR_E_UNKNOWNGROUP.
    /// </summary>
    private readonly Guid clsMenuGroup = new Guid("{1a44f6eb-4368-4d38-a05b-2c328420ede2}");
    /// <summary>
    /// Proffer cookie returned by ProfferService in SetSite; a non-zero value means the service is
    /// still registered, and Close resets it to 0 after revoking.
    /// </summary>
    private uint cookie = 0;
    /// <summary>
    /// Site passed to SetSite; the static GetService reads it through _instance and throws E_FAIL
    /// while it is null.
    /// </summary>
    private OLE.IServiceProvider serviceProvider;
    /// <summary>
    /// Created on the first matching QueryService call and reused for every later one.
    /// </summary>
    private VSProviderObjectFactory _providerObjectFactory;
    private string _productInstallRoot = string.Empty;
    /// <summary>
    /// The most recently sited instance; the static GetService has nothing to query until SetSite
    /// has assigned it.
    /// </summary>
    private static VSServiceProviderIfmx _instance = null;
    private const int S_OK = 0;
    /// <summary>
    /// Cached designer manager loader pointer; zero means it has not been obtained yet, so
    /// GetDesignerManagerLoader queries for it.
    /// </summary>
    private static nint _designerManagerLoaderServicePtr;
    private static OutputManager _outputManager;
    private static EnvDTE._DTE _dte;
    private static TaskManager _taskManager;
    private static CommandBar _toolbar;

    // GENERAL /////////////////////////////////////////////////////////////////////////
    public VSServiceProviderIfmx() 
    {
    }

    /// <summary>
    /// Lazily seeded from RegistryRootProductInstall. While the stored value is the empty string,
    /// each get reads the registry root again, so setting "" forces a re-read on the next get.
    /// </summary>
    public override string ToolsInstallPath
    {
      get
      {
        if (_productInstallRoot == string.Empty)
          _productInstallRoot = RegistryRootProductInstall;

        return _productInstallRoot;
      }
      set
      {
        _productInstallRoot = value;
      }
    }

    /// <summary>
    /// Static, so one pointer is shared by every instance and by any code that reads it without a
    /// service provider.
    /// </summary>
    public static nint DesignerManagerLoaderServicePtr
    {
      get
      {
        return _designerManagerLoaderServicePtr;
      }
      set
      {
        _designerManagerLoaderServicePtr = value;
      }
    }

    /// <summary>
    /// We do this functionality now in this DLL since any attempt in the 
    /// VSPackageDesignerLoader we risk assembly resolution failure since
    /// Designer Loader is Monikered and Not in the GAC. So we do the work
    /// in VSServiceProvider and read saved value inside any Monikered dlls!
    /// </summary>
    public nint GetDesignerManagerLoader(OLE.IServiceProvider serviceProvider)
    {
      // This GUID is passed as both the service and the interface identifier.
      Guid gDesigner = new Guid("1F2BD362-8194-4611-97D4-48A511F47598");
      if (null != serviceProvider)
      {
        // The throw for a zero pointer sits inside the try, so the catch below also wraps it;
        // callers always receive the outer DesignerManagerLoaderException.
        try
        {
          // Queried only once: after a non-zero pointer is cached, later calls return it without
          // touching serviceProvider.
          if (DesignerManagerLoaderServicePtr == (nint)0)
            serviceProvider.QueryService(ref gDesigner, ref gDesigner, out _designerManagerLoaderServicePtr);

          if (DesignerManagerLoaderServicePtr == (nint)0)
            throw new DesignerManagerLoaderException("_serviceProvider.QueryService(ref gDesigner, ref gDesigner, out DesignerManagerLoaderServicePtr)");
        }
        catch (Exception e)
        {
          throw new DesignerManagerLoaderException("Could not _serviceProvider.QueryService(ref gDesigner, ref gDesigner, out DesignerManagerLoaderServicePtr))", e);
        }
      }
      else
      {
        // A null provider is rejected even when a pointer is already cached.
        throw new System.ArgumentException("GetDesignerManagerLoader");
      }
      return DesignerManagerLoaderServicePtr;
    }

    /// <summary>
    /// Forwards to the base class static, so this class and VSServiceProvider read and write one
    /// shared output manager.
    /// </summary>
    public static OutputManager OutputManagerInst
    {
      get
      {
        return VSServiceProvider.OutputManagerInst;
      }
      set
      {
        VSServiceProvider.OutputManagerInst = value;
      }
    }

    /// <summary>
    /// Requires DteInst to be set first; without it the method throws a TaskException instead of
    /// returning quietly.
    /// </summary>
    internal static void InitTaskSystem()
    {
      if (null != DteInst)
      {
        try
        {
          OutputManagerInst = OutputManager.GetManager(DteInst);
          // With no output manager for the DTE, the task manager is created without one; otherwise
          // it is tied to the output manager just obtained.
          if (OutputManagerInst == null)
          {
            TaskManagerInst = TaskManager.createTaskManager();
          }
          else
          {
            TaskManagerInst = TaskManager.createTaskManager(OutputManagerInst);
          }
        }
        catch (Exception e)
        {
          VSTrace.WriteLineIf(
            VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError,
            "InitTaskSystem failed:" + e.Message);
          VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_initializeTaskSystem, 2, e.Message);
          // Any failure in either factory call is traced and then rethrown wrapped, so callers
          // must be ready for TaskException.
          throw new TaskException("InitTaskSystem failed:", e);
        }
      }
      else
      {
        VSTrace.WriteLineIf(
         VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError,
         "DTE is null");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_initializeTaskSystem, 1, "DTE is null");
        throw new TaskException("DTE is null");
      }
    }

    /// <summary>
    /// Initiate F1 Help
    /// </summary>
    public static void HelpDisplayHelpFromKeyword(string keyword)
    {
      // Does nothing when no DTE has been set, so an F1 request before initialisation is silently
      // ignored.
      if (null != DteInst)
      {
        Help2 h = (Help2)DteInst.GetObject("Help2");
        h.DisplayTopicFromF1Keyword(keyword);
      }
    }

    /// <summary>
    /// Backed by the base class static, which is the same value that InitTaskSystem and the help
    /// method depend on.
    /// </summary>
    public static EnvDTE._DTE DteInst
    {
      get
      {
        return VSServiceProvider.DteInst;
      }
      set
      {
        VSServiceProvider.DteInst = value;
      }
    }

    public static Microsoft.VisualStudio.CommandBars.CommandBar ToolbarInst
    {
      get
      {
        return VSServiceProvider.ToolbarInst;
      }
      set
      {
        VSServiceProvider.ToolbarInst = value;
      }
    }

    public static TaskManager TaskManagerInst
    {
      get
      {
        return VSServiceProvider.TaskManagerInst;
      }
      set
      {
        VSServiceProvider.TaskManagerInst = value;
      }
    }

    /// <summary>
    /// When you need to obtain other services from Visual Studio,
    /// call this method passing the service GUID. You can use a
    /// service as a factory for other objects.
    /// </summary>
    public static object GetService(Guid serviceGuid)
    {
      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo);
      VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_GetService);
      object obj = null;
      // Guid is a value type, so only the Guid.Empty comparison can reject an argument here.
      if (serviceGuid==null || serviceGuid == Guid.Empty)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo, "serviceGuid == null || serviceGuid == Guid.Empty");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_GetService, 1, "serviceGuid == null || serviceGuid == Guid.Empty");
        throw new System.ArgumentException("VSServiceProvider.GetService: serviceGuid");
      }
      // SetSite must run before any static helper in this class, because all of them reach the
      // shell through this path.
      if (_instance == null)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo, "instance == null"); 
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_GetService, 2, "instance == null");
        throw Marshal.GetExceptionForHR(Microsoft.VisualStudio.VSConstants.E_FAIL);
      }
      else if (_instance.serviceProvider == null)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo, "instance._serviceProvider == null");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_GetService, 3, "instance._serviceProvider == null");
        throw Marshal.GetExceptionForHR(Microsoft.VisualStudio.VSConstants.E_FAIL);
      }
      IntPtr resultPtr = IntPtr.Zero;
      OLE.IServiceProvider isp = _instance.serviceProvider;
      resultPtr = IntPtr.Zero;
      Guid IID_IUnknown = VSConstants.IID_IUnknown;
      // Requests IUnknown so that any COM service can be wrapped as a managed object, which
      // callers then cast to the concrete type.
      int hr = isp.QueryService(ref serviceGuid, ref IID_IUnknown, out resultPtr);

      if (ErrorHandler.Succeeded(hr) && resultPtr != IntPtr.Zero)
      {
        obj = Marshal.GetObjectForIUnknown(resultPtr);

        // GetObjectForIUnknown bumps the ref count up on the returned pointer, but we don't want that since it's
        // a QI'ed pointer, so we just "meaninglessly" Release the returned pointer, which put the ref count
        // back to what QI had set and that is what we want ownership wise.
        //
        Marshal.Release(resultPtr);
      }
      else
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo, String.Format("QueryService returned {0}, resultPtr is {1}", hr, resultPtr == IntPtr.Zero ? "null" : "not null"));
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_GetService,4, String.Format("QueryService returned {0}, resultPtr is {1}", hr, resultPtr == IntPtr.Zero ? "null" : "not null")); 

        // A success code with a null pointer falls through to a generic E_FAIL exception; a
        // failure code is turned into its own exception.
        if (ErrorHandler.Failed(hr))
        {
          throw Marshal.GetExceptionForHR(hr);
        }
        throw Marshal.GetExceptionForHR(Microsoft.VisualStudio.VSConstants.E_FAIL);
      }
      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo);
      return obj;
    }

    static string _RegistryRootProdInstall;
    /// <summary>
    /// Forwards to the base class static, which ToolsInstallPath and SetRegistryRoot both read.
    /// </summary>
    public static string RegistryRootProductInstall
    {
      get
      {
        return VSServiceProvider.RegistryRootProductInstall;
      }
      set
      {
        VSServiceProvider.RegistryRootProductInstall = value;
      }
    }

    /// <summary>
    /// Reads the local registry root from the shell only when none is stored yet, so repeated calls
    /// are cheap and keep the first value.
    /// </summary>
    public void SetRegistryRoot(OLE.IServiceProvider serviceProvider)
    {
      IntPtr unkILocalRegistry = IntPtr.Zero;

      if (null != serviceProvider)
      {
        VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo);
        VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_SetRegistryRoot);
        string root = null;
        try
        {
          if ((null == RegistryRootProductInstall) ||
              (RegistryRootProductInstall.Length == 0))
          {
            Guid gSLocalRegistry = typeof(SLocalRegistry).GUID;
            Guid gILocalRegistry = typeof(ILocalRegistry2).GUID;
            serviceProvider.QueryService(ref gSLocalRegistry, ref gILocalRegistry, out unkILocalRegistry);
            ILocalRegistry2 ilr = (ILocalRegistry2)Marshal.GetObjectForIUnknown(unkILocalRegistry);
            ilr.GetLocalRegistryRoot(out root);

            // An empty root counts as a failure: it is not stored, and the catch below rewraps the
            // error as ExtensionException.
            if ((root == null) || (root.Length == 0))
              throw new ExtensionException("Could not get registry root for product install");

            RegistryRootProductInstall = root;

            // Releases the reference that QueryService added, now that the wrapper obtained from
            // GetObjectForIUnknown is holding its own.
            Marshal.Release(unkILocalRegistry);
          }
        }
        catch (Exception e)
        {
          VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_SetRegistryRoot, 1, e.StackTrace);
          throw new ExtensionException("QueryService(ref gSLocalRegistry, ref gILocalRegistry, out unkILocalRegistry))", e);
        }
      }
      else
      {
        // A null provider raises ArgumentException before any tracing takes place.
        throw new System.ArgumentException("GetDesignerManagerLoader");
      }
      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo);
    }

    /// <summary>
    /// Returns the invariant name of the connection's data provider, or null when either service
    /// fails to cast. Exceptions from GetService are not caught here.
    /// </summary>
    internal static string GetCurrentProvider()
    {
      string prov = null;
      Type type = typeof(DataExplorerConnection);
      object obj = GetService(type.GUID);

      if (null != obj)
      {
        // get the current connection
        Microsoft.VisualStudio.Data.DataExplorerConnection csconnection =
                                 obj as Microsoft.VisualStudio.Data.DataExplorerConnection;

        if (null != csconnection)
        {
          // get DataProviderManager
          type = typeof(DataProviderManager);
          obj = GetService(type.GUID);

          if (null != obj)
          {
            Microsoft.VisualStudio.Data.DataProviderManager providerm =
                                     obj as Microsoft.VisualStudio.Data.DataProviderManager;

            // returns provider name such as System.Data.SqlClient
            prov = (string)providerm.GetDataProvider(csconnection.Provider).GetProperty("InvariantName");
          }
        }
      }

      return prov;
    }

    /// <summary>
    /// Returns true when the connection manager holds two or fewer connections, or when any call
    /// here throws, including the FindConnection probe with a plain string.
    /// </summary>
    internal static bool IsOldVSRelease()
    {
      bool val = false;

      try
      {
        Type type = typeof(DataExplorerConnectionManager);
        object obj = GetService(type.GUID);

        if (null != obj)
        {
          // get the connection manager
          Microsoft.VisualStudio.Data.DataExplorerConnectionManager cm =
                                    obj as Microsoft.VisualStudio.Data.DataExplorerConnectionManager;

          if (null != cm)
          {
            if (cm.Count <= 2)
            {
              val = true;
            }
            cm.FindConnection("someConn");
          }
        }
      }
      catch
      {
        val = true;
      }

      return val;
    }

    /// <summary>
    /// The connection manager is only checked for presence; the filter itself comes from the master
    /// Model, keyed by the GUID taken from the connection string. Errors are traced, and the method
    /// returns false with fil left null.
    /// </summary>
    internal static bool GetConnInfoFromVSCache(string connStr, out FilterInfo fil)
    {
      bool ok = false;
      fil = null;

      try
      {
        Type type = typeof(DataExplorerConnectionManager);
        object obj = GetService(type.GUID);

        if (null != obj)
        {
          // get the connection manager
          Microsoft.VisualStudio.Data.DataExplorerConnectionManager cm =
                                    obj as Microsoft.VisualStudio.Data.DataExplorerConnectionManager;

          if (null != cm)
          {
            Model mo = Model.createMaster();
            fil = mo.GetVSFilterInfo(VSProviderUtil.GetConnGuidFromConnStr(connStr));
            ok = true;
          }
        }
      }
      catch (Exception e)
      {
        VSTrace.WriteLineIf(
          VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError,
        "Error in RemoveUnKnownConnectionsFromVSCache:" + e.Message);
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_GetFilterInfoFromSEConn, 1, e.Message);
      }

      return ok;
    }

    /// <summary>
    /// Looks the persisted connection up under each of two provider GUIDs in turn, so a match under
    /// either one counts as known.
    /// </summary>
    internal static bool IsKnownConnection(string persistedConn)
    {
      bool found = false;

      try
      {
        Type type = typeof(DataExplorerConnectionManager);
        object obj = GetService(type.GUID);

        if (null != obj)
        {
          // get the connection manager
          Microsoft.VisualStudio.Data.DataExplorerConnectionManager manager =
                                    obj as Microsoft.VisualStudio.Data.DataExplorerConnectionManager;

          if (null != manager)
          {
            // find out if it's a known connection per VS
            Microsoft.VisualStudio.Data.DataExplorerConnection connection =
                         manager.FindConnection(new Guid("39B21764-295F-4DA0-88AF-41EF43E72AFB"),
                                                persistedConn, false);

            if (null != connection)
              found = true;
            else
            {
              connection =
                   manager.FindConnection(new Guid("D9F05D12-6C8E-4cab-98DC-E61A1AA5FD05"),
                                          persistedConn, false);
              if (null != connection)
                found = true;
            }
          }
        }
      }
      catch
      {
        // ignore any issue such as access conflict with other writers
      }
      // Any exception leaves found false, so a failed lookup is reported as an unknown connection.
      return found;
    }

    /// <summary>
    /// The IDE sites the package: the site is kept here and for the base's GetService, the common
    /// start runs, and the Informix provider object factory service is proffered.
    /// </summary>
    public override int SetSite(OLE.IServiceProvider psp)
    {
      serviceProvider = psp;
      _instance = this;
      InitPackage(psp);
      return ((IProfferService)GetService(typeof(SProfferService).GUID)).ProfferService(ref gProfferService, this, out cookie);
    }

    /// <summary>
    /// Never vetoes shutdown. The cleanup and the save run in separate try blocks, so a failing
    /// cleanup does not stop the cache from being written.
    /// </summary>
    public override int QueryClose(out int pfCanClose)
    {
      // allow for IDE close even if QueryClose returns true
      pfCanClose = 1;

      // Remove the data connections VS no longer knows from our cache
      try
      {
        VSServiceProvider.RemoveUnKnownConnectionsFromVSCache();
      }
      catch (Exception e)
      {
        VSTrace.WriteLineIf(
          VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError,
          "Error in RemoveUnKnownConnectionsFromVSCache on IDE exit: " + e.Message);
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_QueryClose, 1, "Error in RemoveUnKnownConnectionsFromVSCache on IDE exit: " + e.Message);
      }

      // Save the master cache to the file system
      try
      {
        // The save is synchronous, so the file is written before the IDE continues to close; a
        // false result is only traced.
        Model mo = Model.createMaster();
        if (!mo.SaveToFileSystemSync())
        {
          VSTrace.WriteLineIf(
           VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError,
           "SaveToFileSystem failed on exit of IDE");
          VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_QueryClose, 2, "SaveToFileSystem failed on exit of IDE");
        }
      }
      catch (Exception e)
      {
        VSTrace.WriteLineIf(
          VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError,
          "Error in SaveToFileSystem on IDE exit: " + e.Message);
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_QueryClose, 3, "Error in SaveToFileSystem on IDE exit: " + e.Message);
      }

      // Marks the end of shutdown handling in the trace.
      VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_QueryClose, 4, 0);
      return S_OK;
    }

    /// <summary>
    /// Removes from Server Explorer every connection whose provider invariant name contains
    /// "IBM.Data", then prunes the local cache to match. Exceptions from GetService are not caught
    /// here.
    /// </summary>
    public static void RemoveKnownConnectionsFromSE()
    {
      Type type = typeof(DataExplorerConnectionManager);
      object obj = GetService(type.GUID);

      // Matches are collected first and removed afterwards, so the manager is not changed while
      // its connections are being scanned.
      List<DataExplorerConnection> removeList = new List<DataExplorerConnection>();
      if (null != obj)
      {
        // get the connection manager
        Microsoft.VisualStudio.Data.DataExplorerConnectionManager manager =
                                  obj as Microsoft.VisualStudio.Data.DataExplorerConnectionManager;

        if (null != manager)
        {
          // get an array of connections in the vs explorer
          Microsoft.VisualStudio.Data.DataExplorerConnection[] connections =
                                                                manager.GetConnections();

          // iterate over all db2 providers and their connections
          type = typeof(DataProviderManager);
          obj = GetService(type.GUID);

          if (null != obj)
          {
            Microsoft.VisualStudio.Data.DataProviderManager providerm =
                                     obj as Microsoft.VisualStudio.Data.DataProviderManager;

            foreach (Microsoft.VisualStudio.Data.DataExplorerConnection connection in connections)
            {
              // only consider db2
              string invariant =
                           (string)providerm.GetDataProvider(connection.Provider).GetProperty("InvariantName");

              // This is a substring test, so any invariant name that includes "IBM.Data"
              // qualifies, whatever follows it.
              if (invariant.Contains("IBM.Data"))
                removeList.Add(connection);
            }
          }

          // remove all elements from this list
          for (int i = 0; i < removeList.Count; ++i)
          {
            manager.RemoveConnection(removeList[i]);
          }
        }
      }

      // Runs even when no connection was removed, so the cache is always checked against the
      // current Server Explorer list.
      RemoveUnKnownConnectionsFromVSCache();
    }

    /// <summary>
    /// Makes the master cache agree with the IDE. Each persisted connection string is looked up
    /// under both provider GUIDs; entries unknown to the IDE are removed, and known ones take the
    /// IDE's current display name. One try covers the whole pass, so an exception stops the
    /// remaining entries and skips the final cleanup.
    /// </summary>
    public static void RemoveUnKnownConnectionsFromVSCache()
    {
      try
      {
        Type type = typeof(DataExplorerConnectionManager);
        object obj = GetService(type.GUID);

        if (null != obj)
        {
          // get the connection manager
          Microsoft.VisualStudio.Data.DataExplorerConnectionManager cm =
                                    obj as Microsoft.VisualStudio.Data.DataExplorerConnectionManager;

          if (null != cm)
          {
            Model mo = Model.createMaster();

            // Get all persisted connections from the local .beak_ext file
            List<string> db2conns = mo.GetAllVSConnectionStrings();

            foreach (string persistedConn in db2conns)
            {
              // find out if it's a known connection per VS
              Microsoft.VisualStudio.Data.DataExplorerConnection connection =
                        cm.FindConnection(new Guid("{39B21764-295F-4DA0-88AF-41EF43E72AFB}"),
                                          persistedConn, false);

              if (null == connection)
              {
                connection =
                   cm.FindConnection(new Guid("{D9F05D12-6C8E-4cab-98DC-E61A1AA5FD05}"),
                                     persistedConn, false);
              }

              // Only a miss under both GUIDs removes the cache entry. For example, a string
              // registered under the second GUID alone is kept.
              if (null == connection)
              {
                // remove it from the .beak_ext too.
                mo.RemoveVSConnectionUsingConnStr(persistedConn);
                continue;
              }

              // ok, it's a known connection: verify it's nick name is as expected.
              // In case VS had changed the order variables, we fix up our cache.
              string name = connection.DisplayName;
              // The rename runs whenever the display name is non-empty, even if it already matches
              // the cached name.
              if ((null != name) && (name.Length > 0))
              {
                // connection name is changed, fix the cache
                mo.RenameVSConnection(VSProviderUtil.GetConnGuidFromConnStr(persistedConn), name);
              }
            }

            // for DB2 connections REMOVE those we can no longer open
            mo.RemoveVSConnectionGoneBad();
          }
        }
      }
      catch (Exception e)
      {
        VSTrace.WriteLineIf(
          VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError,
          "Error in RemoveUnKnownConnectionsFromVSCache:" + e.Message);
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_RemoveUnKnownConnectionsFromVSCache, 1, "Error in RemoveUnKnownConnectionsFromVSCache:" + e.Message);
      }
    }

    /// <summary>
    /// Looks the connection up under a single GUID chosen by the invariant name. It returns true
    /// and the display name only when the connection is found and has a non-empty name, and it
    /// renames the cache entry to that name.
    /// </summary>
    public static bool FixConnNameInVSCache(string connStr, string invariantName, out string newConnName)
    {
      bool ok = false;
      newConnName = null;

      try
      {
        Type type = typeof(DataExplorerConnectionManager);
        object obj = GetService(type.GUID);

        if (null != obj)
        {
          // get the connection manager
          Microsoft.VisualStudio.Data.DataExplorerConnectionManager cm =
                                    obj as Microsoft.VisualStudio.Data.DataExplorerConnectionManager;

          if (null != cm)
          {
            Model mo = Model.createMaster();

            // find out if its a known connection per VS
            Microsoft.VisualStudio.Data.DataExplorerConnection connection = null;

            // This is an exact, case-sensitive comparison; any other invariant name uses the other
            // GUID. A null invariantName throws, and the catch below turns that into a false
            // result.
            if (invariantName.Equals("IBM.Data.Informix"))
            {
              connection =
                  cm.FindConnection(new Guid("{D9F05D12-6C8E-4cab-98DC-E61A1AA5FD05}"),
                                       connStr, false);
            }
            else
            {
              connection =
                cm.FindConnection(new Guid("{39B21764-295F-4DA0-88AF-41EF43E72AFB}"),
                                  connStr, false);
            }

            if (null != connection)
            {
              // ok, it's a known connection: verify it's nick name is as expected.
              // In case VS had changed the order variables, we fix up our cache.
              string name = connection.DisplayName;
              if ((null != name) && (name.Length > 0))
              {
                // connection name is changed, fix the cache
                mo.RenameVSConnection(VSProviderUtil.GetConnGuidFromConnStr(connStr), name);
                newConnName = name;
                ok = true;
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        VSTrace.WriteLineIf(
          VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError,
          "Error in RemoveUnKnownConnectionsFromVSCache:" + e.Message);
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_FixConnNameInVSCache, 1, e.StackTrace);
      }
      return ok;
    }

    /// <summary>
    /// Revokes the proffered service only when a cookie is held; resetting the cookie makes a
    /// second Close return S_OK without doing anything.
    /// </summary>
    public override int Close()
    {
      if (cookie != 0)
      {
        nint rotPointer;
        serviceProvider.QueryService(ref gSLocalRegistry, ref gSLocalRegistry, out rotPointer);
        IProfferService rot = (IProfferService)Marshal.GetObjectForIUnknown(rotPointer);

        rot.RevokeService(cookie);
        // Releases the reference that QueryService added, after the wrapper has done its work.
        Marshal.Release(rotPointer);
        cookie = 0;
      }
      return S_OK;
    }

    /// <summary>
    /// Answers only the proffered GUID and the factory's type GUID; riid is not examined. Every
    /// other request gets E_NOINTERFACE with a zero pointer.
    /// </summary>
    public override int QueryService(ref Guid guidService, ref Guid riid, out nint ppvObject)
    {
      ppvObject = IntPtr.Zero;

      if ((guidService == gProfferService) ||
          (guidService == typeof(VSProviderObjectFactory).GUID))
      {
        if (_providerObjectFactory == null)
        {
          // The factory constructor is chosen once, on first use; later changes to ToolsSupport do
          // not affect the instance already cached.
          if (ToolsSupport)
          {
            _providerObjectFactory = new VSProviderObjectFactory(ToolsProvider);
          }
          else
          {
            _providerObjectFactory = new VSProviderObjectFactory();
          }
        }
        // GetIUnknownForObject returns an AddRef'ed pointer, so the caller owns that reference.
        ppvObject = Marshal.GetIUnknownForObject(_providerObjectFactory);
      }

      return ppvObject == IntPtr.Zero ? VSConstants.E_NOINTERFACE : S_OK;
    }

    /// <summary>
    /// The return code depends only on the group and the command ID; no other work is done, and
    /// pvaIn and pvaOut appear only in the trace string.
    /// </summary>
    public override int Exec(ref Guid pguidCmdGroup, uint nCmdId, uint nCmdexecopt, nint pvaIn, nint pvaOut)
    {
      DMVSTrace.FncEntry("DB2VSServiceProvider.Exec");
      string strTraceMsg = "guid = " + pguidCmdGroup.ToString() + " nCmdId=" + nCmdId +
                           " nCmdexecopt=" + nCmdexecopt + " pvaIn=" + pvaIn.ToString() +
                           " pvaOut=" + pvaOut.ToString();
      int iRetVal = 0;

      if (pguidCmdGroup.Equals(clsMenuGroup))
      {
        switch (nCmdId)
        {
          // In the recognised group, only this ID reports S_OK; every other ID is reported as not
          // supported.
          case 256:
            strTraceMsg = strTraceMsg + " ---> S_OK ";
            iRetVal = S_OK;
            break;
          default:
            strTraceMsg = strTraceMsg + " ---> OLECMDERR_E_NOTSUPPORTED";
            iRetVal = (int)OLE.Constants.OLECMDERR_E_NOTSUPPORTED;
            break;
        }
      }
      else
      {
        strTraceMsg = strTraceMsg + " ---> OLECMDERR_E_UNKNOWNGROUP";
        iRetVal = (int)OLE.Constants.OLECMDERR_E_UNKNOWNGROUP;
      }

      DMVSTrace.FncExit("DB2VSServiceProvider.Exec");
      VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_Exec,1,iRetVal);
      return iRetVal;
    }
    /// <summary>
    /// Only the first entry of prgCmds is examined. An empty array leaves cmdId at 0, which falls
    /// to the not-supported branch.
    /// </summary>
    public override int QueryStatus(ref Guid pguidCmdGroup, uint uCmds,
                                    OLE.OLECMD[] prgCmds, nint pCmdText)
    {
      DMVSTrace.FncEntry("QueryStatus");
      string strTraceMsg = "guid = " + pguidCmdGroup.ToString() + " uCmds=" + uCmds +
                           " prgCmds =" + prgCmds.Length + " pCmdText=" + pCmdText.ToString();
      int iRetVal = 0;
      uint cmdId = 0u;

      if (pguidCmdGroup.Equals(clsMenuGroup))
      {
        if ((prgCmds.Length > 0))
        {
          cmdId = prgCmds[0].cmdID;
          strTraceMsg = strTraceMsg + " prgCmds[0].cmdID=" + prgCmds[0].cmdID + " ToString=" +
                           prgCmds[0].ToString();
        }
        else
          iRetVal = 0;

        switch (cmdId)
        {
          case 256:
            strTraceMsg = strTraceMsg + " ---> S_OK";
            iRetVal = S_OK;
            break;
          default:
            strTraceMsg = strTraceMsg + " ---> OLECMDERR_E_NOTSUPPORTED";
            iRetVal = (int)OLE.Constants.OLECMDERR_E_NOTSUPPORTED;
            break;
        }
      }
      else
      {
        strTraceMsg = strTraceMsg + " ---> OLECMDERR_E_UNKNOWNGROUP";
        iRetVal = (int)OLE.Constants.OLECMDERR_E_UNKNOWNGROUP;
      }

      strTraceMsg = strTraceMsg + " iOut=" + iRetVal;
      // This overwrites the switch result, so every call returns OLECMDERR_E_NOTSUPPORTED; the
      // earlier value survives only in the trace string.
      iRetVal = (int)OLE.Constants.OLECMDERR_E_NOTSUPPORTED;
      DMVSTrace.FncExit("QueryStatus");
      VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSServiceProviderIfmx_QueryStatus, 1, iRetVal);
      return iRetVal;
    }
  }
}
