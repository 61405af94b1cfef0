// The host example: does the IDE's part and no more. It registers the package location as the IDE's
// registration does, sites the package in the IDE stand-in (stubs/VisualStudio), asks it for the provider
// object factory it proffers, creates the connection objects through that factory, opens the connection
// and runs the typed commands (from the command line, else one a line from the input):
//   tree <connection string>    print the connection's Server Explorer hierarchy
//   close                       close the package (also done at the end)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using IBM.Data.Tools.Provider.Package.Common;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using VisualStudio;

namespace Example
{
    internal static class Program
    {
        private const string RegistryRoot = @"SOFTWARE\Microsoft\VisualStudio\9.0";
        private const string PackageKey = @"\Packages\{109809AA-6C79-4287-ACE1-F34A725EE0A9}";
        private static readonly Guid FactoryService = new Guid("{8E1E490F-8E14-4C78-A207-994344B7C84D}");
        private static readonly DataProvider Provider = new DataProvider(new Guid("{39B21764-295F-4DA0-88AF-41EF43E72AFB}"),
            new Hashtable { { "InvariantName", "IBM.Data.DB2" }, { "FactoryService", FactoryService } });
        private static readonly List<DataExplorerConnection> Connections = new List<DataExplorerConnection>();

        private static int Main(string[] args)
        {
            using (RegistryKey package = Registry.LocalMachine.CreateSubKey(RegistryRoot + PackageKey))
            {
                package.SetValue("Codebase", typeof(VSServiceProvider).Assembly.Location);
            }
            Shell shell = new Shell(RegistryRoot) { Providers = new DataProviderManager(Provider) };
            IVsPackage vsPackage = new VSServiceProvider();
            Marshal.ThrowExceptionForHR(vsPackage.SetSite(shell));
            int exitCode = 0;
            try
            {
                IEnumerator lines = args.Length > 0 ? new[] { string.Join(" ", args) }.GetEnumerator() : null;
                for (string line; (line = lines == null ? Console.ReadLine() : lines.MoveNext() ? (string)lines.Current : null) != null && line.Trim() != "close"; )
                {
                    if (line.StartsWith("tree "))
                    {
                        Tree(shell, line.Substring(5).Trim());
                    }
                    else if (line.Trim().Length > 0)
                    {
                        Console.Error.WriteLine("commands: tree <connection string> | close");
                        exitCode = 2;
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                exitCode = 1;
            }
            finally
            {
                int canClose;
                vsPackage.QueryClose(out canClose);
                vsPackage.Close();
            }
            return exitCode;
        }

        // Opens the connection as the IDE's Server Explorer does and prints its hierarchy.
        private static void Tree(Shell shell, string connectionString)
        {
            Guid service = FactoryService;
            Guid unknown = new Guid("00000000-0000-0000-C000-000000000046");
            IntPtr pointer;
            Marshal.ThrowExceptionForHR(shell.QueryService(ref service, ref unknown, out pointer));
            DataProviderObjectFactory factory = (DataProviderObjectFactory)Marshal.GetObjectForIUnknown(pointer);
            Marshal.Release(pointer);
            factory.DataProvider = Provider;
            AdoDotNetConnectionProperties properties = (AdoDotNetConnectionProperties)factory.CreateObject(typeof(DataConnectionProperties));
            properties.Parse(connectionString);
            DataConnection connection = new DataConnection(Provider, (DataConnectionSupport)factory.CreateObject(typeof(DataConnectionSupport)), shell);
            connection.Open(properties.ToFullString(), false);
            DataExplorerConnection explorerConnection = new DataExplorerConnection(properties.ToDisplayString(), connection);
            Connections.Add(explorerConnection);
            shell.Connections = new DataExplorerConnectionManager(Connections.ToArray());
            DataViewHierarchyAccessor hierarchy = new DataViewHierarchyAccessor(connection);
            Console.WriteLine(explorerConnection.DisplayName);
            Print(hierarchy, 0, "  ");
        }

        // A node whose objects can't be read shows why, and the rest of the tree is still printed.
        private static void Print(DataViewHierarchyAccessor hierarchy, int itemId, string indent)
        {
            object child;
            try
            {
                hierarchy.GetProperty((uint)itemId, (int)__VSHPROPID.VSHPROPID_FirstChild, out child);
            }
            catch (Exception e)
            {
                Console.WriteLine(indent + "(" + e.GetBaseException().Message + ")");
                return;
            }
            for (; (int)child >= 0; hierarchy.GetProperty((uint)(int)child, (int)__VSHPROPID.VSHPROPID_NextSibling, out child))
            {
                Console.WriteLine(indent + hierarchy.GetNodeName((int)child));
                Print(hierarchy, (int)child, indent + "  ");
            }
        }
    }
}
