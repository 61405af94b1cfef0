// Stands in for the IDE's shell as the site of a package: the service provider (OLE
// IServiceProvider) a package gets in IVsPackage.SetSite. It answers the local registry
// (SLocalRegistry: the registry root), the proffer service (SProfferService: a service a package
// proffers is answered through that package until it is revoked), the DTE, IVsUIShell and IVsShell
// (the owner window of message boxes; the host runs in command-line mode), the extensibility object
// (not in an automation call) and the data explorer's connection and provider managers.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace VisualStudio
{
    public class Shell : IOleServiceProvider, IServiceProvider
    {
        private const int S_OK = 0;
        private const int E_FAIL = unchecked((int)0x80004005);
        private const int E_NOINTERFACE = unchecked((int)0x80004002);

        private readonly Dictionary<Guid, object> services = new Dictionary<Guid, object>();
        private readonly Dictionary<uint, KeyValuePair<Guid, IOleServiceProvider>> proffered = new Dictionary<uint, KeyValuePair<Guid, IOleServiceProvider>>();
        private uint lastCookie;

        public Shell(string registryRoot)
        {
            services[typeof(SLocalRegistry).GUID] = ComObject<ILocalRegistry2>.Create(new Members
            {
                { "GetLocalRegistryRoot", a => { a[0] = registryRoot; return S_OK; } }
            });
            services[typeof(SProfferService).GUID] = ComObject<IProfferService>.Create(new Members
            {
                { "ProfferService", a => { proffered[++lastCookie] = new KeyValuePair<Guid, IOleServiceProvider>((Guid)a[0], (IOleServiceProvider)a[1]); a[2] = lastCookie; return S_OK; } },
                { "RevokeService", a => proffered.Remove((uint)a[0]) ? S_OK : E_FAIL }
            });
            services[typeof(SDTE).GUID] = Dte.Create();
            services[typeof(IVsUIShell).GUID] = ComObject<IVsUIShell>.Create(new Members
            {
                { "GetDialogOwnerHwnd", a => { a[0] = IntPtr.Zero; return S_OK; } }
            });
            services[typeof(IVsShell).GUID] = ComObject<IVsShell>.Create(new Members
            {
                { "GetProperty", a => { a[1] = (int)a[0] == (int)__VSSPROPID.VSSPROPID_IsInCommandLineMode; return S_OK; } }
            });
            services[typeof(EnvDTE.IVsExtensibility).GUID] = ComObject<EnvDTE.IVsExtensibility>.Create(new Members
            {
                { "IsInAutomationFunction", a => 0 }
            });
            Connections = new DataExplorerConnectionManager();
        }

        // The data explorer's connections: set anew as connections are added.
        public DataExplorerConnectionManager Connections
        {
            get { return (DataExplorerConnectionManager)services[typeof(DataExplorerConnectionManager).GUID]; }
            set { services[typeof(DataExplorerConnectionManager).GUID] = value; }
        }

        public DataProviderManager Providers
        {
            set { services[typeof(DataProviderManager).GUID] = value; }
        }

        public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            foreach (KeyValuePair<Guid, IOleServiceProvider> service in proffered.Values)
            {
                if (service.Key == guidService)
                {
                    return service.Value.QueryService(ref guidService, ref riid, out ppvObject);
                }
            }
            object found;
            services.TryGetValue(guidService, out found);
            ppvObject = found == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(found);
            return found == null ? E_NOINTERFACE : S_OK;
        }

        public object GetService(Type serviceType)
        {
            object found;
            services.TryGetValue(serviceType.GUID, out found);
            return found;
        }
    }
}
