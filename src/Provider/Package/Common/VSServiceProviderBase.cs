/*
 * Abstract base for a Visual Studio package object that implements IVsPackage, the OLE
 * IServiceProvider and IOleCommandTarget. Construction starts tracing for the SEIntegrationCommon
 * component. LoadTools then logs the runtime and the executing assembly and records the
 * tools-support flag that ToolsSupport reports. Every interface method is virtual and throws
 * NotImplementedException here, so a derived package must override each one the shell calls.
 * Derived classes also supply ToolsInstallPath.
 */
namespace IBM.Data.Tools.Provider.Package.Common
{
  using System;
  using System.Diagnostics;
  using System.Reflection;
  using Microsoft.VisualStudio.Shell.Interop;
  using Microsoft.VisualStudio.OLE.Interop;
  using IBM.Data.Tools.Provider.Common;
  using IBM.Data.Tools.Utilities.Common;

  public abstract class VSServiceProviderBase : IVsPackage,
                                                Microsoft.VisualStudio.OLE.Interop.IServiceProvider, IOleCommandTarget
  {
    VSProvider providerObj;
    /// <summary>
    /// The flag defaults to false, so ToolsSupport reads false until LoadTools has run.
    /// </summary>
    bool toolsSupport;

    /// <summary>
    /// Gets/sets the tools install path
    /// </summary>
    public abstract string ToolsInstallPath
    { get; set; }

    IBM.Data.Tools.Provider.Common.VSProviderFactory m_providerFactory = new VSProviderFactory();

    /// <summary>
    /// Default constructor
    /// </summary>
    public VSServiceProviderBase()
    {
      // Tracing is initialized before any switch is looked up. The entry and exit records are
      // written only if the SEIntegrationCommon switch already allows Info, and the level is then
      // set to Info for later calls.
      VSTrace.InitializeTrace();
      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo);
      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo);
      VSTrace.SetTraceLevel(VSComponent.SEIntegrationCommon, TraceLevel.Info);
    }

    /// <summary>
    /// Gets the value which determines if the extension supports tools menu items in the IDE.
    /// </summary>
    public bool ToolsSupport
    {
      get
      {
        return toolsSupport;
      }
    }

    /// <summary>
    /// Loads the tools dll
    /// </summary>
    internal bool LoadTools()
    {
      // The CLR version, working directory and the executing assembly's name, code base and
      // location go to the trace before the flag is set, so a log shows which copy of the assembly
      // was loaded.
      DMVSTrace.FncEntry("LoadTools");

      DMVSTrace.FncData1("CLR Version=" + Environment.Version);
      DMVSTrace.FncData1("CurrentDirectory=" + Environment.CurrentDirectory);
      Assembly asm = Assembly.GetExecutingAssembly();
      DMVSTrace.FncData1("Executing Assembly=" + asm.FullName);
      DMVSTrace.FncData1(" Codebase=" + asm.CodeBase);
      DMVSTrace.FncData1(" Location=" + asm.Location);

      // On an exception the flag becomes false and the working directory and exception text are
      // traced. The finally block writes the exit record on either path, and the method returns
      // the same flag that ToolsSupport exposes.
      try
      {
        toolsSupport = true;
      }
      catch (Exception e)
      {
        toolsSupport = false;
        String strException = " CurrentDirectory=" + Environment.CurrentDirectory + " Exception=" + e.ToString();
        DMVSTrace.FncData1(strException);
      }
      finally
      {
        DMVSTrace.FncExit("LoadTools");
      }
      return toolsSupport;
    }

    /// <summary>
    /// Provider created
    /// </summary>
    public VSProvider ToolsProvider
    {
      get
      {
        return this.providerObj;
      }

    }

    /// <summary>
    /// Overrides return an HRESULT, while this base version throws. A COM caller going through the
    /// runtime's callable wrapper receives that exception as a failure HRESULT.
    /// </summary>
    public virtual int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
    {
      throw new NotImplementedException();
    }

    public virtual int QueryClose([System.Runtime.InteropServices.ComAliasName("Microsoft.VisualStudio.OLE.Interop.BOOL")] out int pfCanClose)
    {
      throw new NotImplementedException();
    }

    public virtual int Close()
    {
      throw new NotImplementedException();
    }

    public virtual int GetAutomationObject([System.Runtime.InteropServices.ComAliasName("Microsoft.VisualStudio.OLE.Interop.LPCOLESTR")] string pszPropName, out object ppDisp)
    {
      throw new NotImplementedException();
    }

    public virtual int CreateTool([System.Runtime.InteropServices.ComAliasName("Microsoft.VisualStudio.OLE.Interop.REFGUID")] ref Guid rguidPersistenceSlot)
    {
      throw new NotImplementedException();
    }

    public virtual int ResetDefaults([System.Runtime.InteropServices.ComAliasName("Microsoft.VisualStudio.Shell.Interop.VSPKGRESETFLAGS")] uint grfFlags)
    {
      throw new NotImplementedException();
    }

    public virtual int GetPropertyPage([System.Runtime.InteropServices.ComAliasName("Microsoft.VisualStudio.OLE.Interop.REFGUID")] ref Guid rguidPage, [System.Runtime.InteropServices.ComAliasName("Microsoft.VisualStudio.Shell.Interop.VSPROPSHEETPAGE")] Microsoft.VisualStudio.Shell.Interop.VSPROPSHEETPAGE[] ppage)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// QueryService, Exec and QueryStatus serve service and command requests routed to the package,
    /// so a derived package overrides them before it handles any command.
    /// </summary>
    public virtual int QueryService([System.Runtime.InteropServices.ComAliasName("Microsoft.VisualStudio.OLE.Interop.REFGUID")] ref Guid guidService, [System.Runtime.InteropServices.ComAliasName("Microsoft.VisualStudio.OLE.Interop.REFIID")] ref Guid riid, out IntPtr ppvObject)
    {
      throw new NotImplementedException();
    }

    public virtual int Exec(ref Guid pguidCmdGroup, uint nCmdId, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
    {
      throw new NotImplementedException();
    }

    public virtual int QueryStatus(ref Guid pguidCmdGroup, uint uCmds, OLECMD[] prgCmds, IntPtr pCmdText)
    {
      throw new NotImplementedException();
    }
  }

}
