using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using IBM.Data.DB2;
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

        // The host example lets the tasks that its command started end before it closes the package: the create
        // database command works on a task's own thread.
        [Fact]
        public void ExampleClosesThePackageOnlyOnceTheCreateDatabaseTaskHasEnded()
        {
            const string name = "EXAMPLECREATEDB";
            try
            {
                Example("cmd " + BrowseDatabase.ConnStr + " / CreateDb " + name);
                Assert.True(DatabaseExists(name));
            }
            finally
            {
                if (DatabaseExists(name))
                    DB2ConnPool.dropDB(name, null, null, null, null);
            }
        }

        // The IDE's Refresh on a folder that the example's previous run left in the local cache reads it from the server.
        [Fact]
        public void ExampleRefreshOfAFolderListedFromTheCacheShowsATableCreatedSince()
        {
            string name = "REFRESH" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
            try
            {
                Example("tree " + BrowseDatabase.ConnStr);
                BrowseDatabase.Run("CREATE SCHEMA \"" + name + "\"", "CREATE TABLE \"" + name + "\".\"" + name + "\" (\"ID\" int)");
                string shown = Example("cmd " + BrowseDatabase.ConnStr + " Tables Refresh");
                Assert.Contains("\n  " + name + "\n", shown.Substring(shown.IndexOf("then Tables shows:")));
            }
            finally
            {
                BrowseDatabase.Run("DROP SCHEMA \"" + name + "\" CASCADE");
            }
        }

        // The user settings folder of the example's runs, so that the local cache they save is theirs alone and not the
        // one the other tests' packages read.
        static readonly string Config = Path.Combine(Path.GetTempPath(), "example-config-" + Guid.NewGuid().ToString("N"));

        // Runs the host example with the arguments; gives what it printed.
        static string Example(string arguments)
        {
            string example = Path.GetFullPath(Path.Combine(new Uri(typeof(StartTests).Assembly.CodeBase).LocalPath, "../../../../../example/bin/Debug/net48/Example.exe"));
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + example + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Config;
            using (Process run = Process.Start(start))
            {
                string shown = run.StandardOutput.ReadToEnd().Replace("\r", "");
                Assert.True(run.WaitForExit(120000));
                return shown;
            }
        }

        static bool DatabaseExists(string name)
        {
            using (DB2Connection conn = new DB2Connection(BrowseDatabase.ConnStr))
            using (DB2Command cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = "SELECT count(*) FROM pg_database WHERE datname = ?";
                cmd.Parameters.Add(new DB2Parameter { Value = name });
                return (long)cmd.ExecuteScalar() == 1;
            }
        }
    }
}
