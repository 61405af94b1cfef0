using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;
using IBM.Data.Tools.Provider.Package.Common;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using VisualStudio;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    // The start: the package sited through the IDE stand-in (stubs/VisualStudio) as the host example does.
    public class StartTests
    {
        [Fact]
        public void SitedPackageProffersWorkingProviderObjectFactoryUntilClosed()
        {
            const string root = @"SOFTWARE\Microsoft\VisualStudio\9.0";
            PackageSetup.Register(root);
            Shell shell = new Shell(root);
            IVsPackage package = new VSServiceProvider();
            Assert.Equal(0, package.SetSite(shell));

            Guid service = new Guid("{8E1E490F-8E14-4C78-A207-994344B7C84D}");
            Guid unknown = new Guid("00000000-0000-0000-C000-000000000046");
            IntPtr pointer;
            Assert.Equal(0, shell.QueryService(ref service, ref unknown, out pointer));
            DataProviderObjectFactory factory = (DataProviderObjectFactory)Marshal.GetObjectForIUnknown(pointer);
            DataProvider provider = new DataProvider(new Guid("{39B21764-295F-4DA0-88AF-41EF43E72AFB}"), new Hashtable { { "InvariantName", "IBM.Data.DB2" } });
            factory.DataProvider = provider;
            DataConnection connection = new DataConnection(provider, (DataConnectionSupport)factory.CreateObject(typeof(DataConnectionSupport)), shell);
            Assert.True(connection.Open("Server=127.0.0.1:50000;Database=SAMPLE;UID=db2test;PWD=db2test", false));
            Assert.Equal(ConnectionState.Open, ((DbConnection)connection.ConnectionSupport.ProviderObject).State);

            Assert.Equal(0, package.Close());
            Assert.NotEqual(0, shell.QueryService(ref service, ref unknown, out pointer));
        }
    }
}
