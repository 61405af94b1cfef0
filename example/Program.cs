// The host example: does the IDE's part and no more. It registers the package location as the IDE's
// registration does, sites the package in the IDE stand-in (stubs/VisualStudio), asks it for the provider
// object factory it proffers, creates the connection objects through that factory, opens the connection
// and runs the typed commands (from the command line, else one a line from the input):
//   tree <connection string>    print the connection's Server Explorer hierarchy
//   addconn [connection string] show the Add Connection dialog (to modify the string, if given); on OK print the
//                               connection string, add the connection and print its tree and the filter stored
//   cmd <connection string> <node path> <command> [values...]
//                               run a node's context-menu command (node path: the node names as tree prints them,
//                               e.g. Tables/EMP, / for the connection; command: its name, e.g. TableShowData, or its id): print the menu
//                               label and state the IDE shows, then run it; a dialog it opens prints what it shows,
//                               gets the values (routine parameter values, a database name) and is closed with OK;
//                               then the node's folder is printed as it now shows; command Refresh: the IDE's own
//                               Refresh on the node, then its children
//   close                       close the package (also done at the end), once the tasks the commands started have ended
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.VSCache;
using IBM.Data.Tools.ModelExtension.Common;
using Microsoft.Data.ConnectionUI;
using Microsoft.VisualStudio;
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
        private static DataProvider Provider = new DataProvider(new Guid("{39B21764-295F-4DA0-88AF-41EF43E72AFB}"),
            new Hashtable { { "InvariantName", "IBM.Data.DB2" }, { "FactoryService", FactoryService } });
        // The Informix flavour's provider, whose factory the Informix package (sited beside the DB2 one, as the IDE loads
        // both) proffers: the commands run on it when --informix comes first.
        private static readonly DataProvider InformixProvider = new DataProvider(new Guid("{D9F05D12-6C8E-4cab-98DC-E61A1AA5FD05}"),
            new Hashtable { { "InvariantName", "IBM.Data.Informix" }, { "FactoryService", new Guid("{E00A1EBA-6A65-4cb6-AC35-802C2A6BF1FE}") } });
        private static readonly List<DataExplorerConnection> Connections = new List<DataExplorerConnection>();

        private static int Main(string[] args)
        {
            using (RegistryKey package = Registry.LocalMachine.CreateSubKey(RegistryRoot + PackageKey))
            {
                package.SetValue("Codebase", typeof(VSServiceProvider).Assembly.Location);
            }
            Shell shell = new Shell(RegistryRoot) { Providers = new DataProviderManager(Provider, InformixProvider) };
            IVsPackage vsPackage = new VSServiceProvider(), ifxPackage = new VSServiceProviderIfmx();
            Marshal.ThrowExceptionForHR(vsPackage.SetSite(shell));
            Marshal.ThrowExceptionForHR(ifxPackage.SetSite(shell));
            if (args.Length > 0 && args[0] == "--informix")
            {
                Provider = InformixProvider;
                args = args.Skip(1).ToArray();
            }
            int exitCode = 0;
            try
            {
                IEnumerator lines = args.Length > 0 ? new[] { string.Join(" ", args) }.GetEnumerator() : null;
                for (string line; (line = lines == null ? Console.ReadLine() : lines.MoveNext() ? (string)lines.Current : null) != null && line.Trim() != "close"; )
                {
                    try
                    {
                        if (line.StartsWith("tree "))
                        {
                            Tree(shell, line.Substring(5).Trim());
                        }
                        else if (line.Trim() == "addconn" || line.StartsWith("addconn "))
                        {
                            AddConn(shell, line.Substring(7).Trim());
                        }
                        else if (line.StartsWith("cmd "))
                        {
                            Cmd(shell, line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                        }
                        else if (line.Trim().Length > 0)
                        {
                            Console.Error.WriteLine("commands: tree <connection string> | addconn [connection string] | cmd <connection string> <node path> <command> [values...] | close");
                            exitCode = 2;
                        }
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(e);
                        exitCode = 1;
                    }
                }
            }
            finally
            {
                // The IDE stays open while tasks run: the task manager holds each task until it completes.
                ArrayList tasks = (ArrayList)typeof(TaskManager).GetField("tasks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(VSServiceProvider.TaskManagerInst);
                while (tasks.Count > 0)
                {
                    System.Threading.Thread.Sleep(100);
                }
                int canClose;
                vsPackage.QueryClose(out canClose);
                vsPackage.Close();
                ifxPackage.Close();
            }
            return exitCode;
        }

        // Shows the provider's control in the Add Connection dialog as the IDE does. On OK the IDE adds the
        // connection to Server Explorer, where the data view support stores the filter the control left.
        private static void AddConn(Shell shell, string connectionString)
        {
            DataProviderObjectFactory factory = Factory(shell);
            AdoDotNetConnectionProperties properties = (AdoDotNetConnectionProperties)factory.CreateObject(typeof(DataConnectionProperties));
            if (connectionString.Length > 0)
            {
                properties.Parse(connectionString);
            }
            using (DataConnectionDialog dialog = new DataConnectionDialog((IDataConnectionUIControl)factory.CreateObject(typeof(DataConnectionUIControl)), properties))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    Console.WriteLine("cancelled");
                    return;
                }
            }
            Console.WriteLine("connection: " + properties.ToDisplayString());
            Tree(shell, properties.ToFullString());
            string opened = Connections[Connections.Count - 1].Connection.ConnectionSupport.ConnectionString;
            Console.WriteLine("filter: " + Model.createMaster().GetVSFilterInfoStr(VSProviderUtil.GetConnGuidFromConnStr(opened)));
        }

        // Opens the connection as the IDE's Server Explorer does and prints its hierarchy.
        private static void Tree(Shell shell, string connectionString)
        {
            DataViewHierarchyAccessor hierarchy = Connect(shell, connectionString);
            Console.WriteLine(Connections[Connections.Count - 1].DisplayName);
            Print(hierarchy, 0, "  ");
        }

        // Runs a node's context-menu command as the IDE does, after the status query that gives the menu's label.
        private static void Cmd(Shell shell, string[] words)
        {
            DataViewHierarchyAccessor hierarchy = Connect(shell, words[1]);
            int itemId = 0;
            foreach (string name in words[2].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                object child;
                hierarchy.GetProperty((uint)itemId, (int)__VSHPROPID.VSHPROPID_FirstChild, out child);
                while ((int)child >= 0 && hierarchy.GetNodeName((int)child) != name)
                {
                    hierarchy.GetProperty((uint)(int)child, (int)__VSHPROPID.VSHPROPID_NextSibling, out child);
                }
                if ((int)child < 0)
                {
                    throw new ArgumentException("no node " + words[2]);
                }
                itemId = (int)child;
            }
            int id = 0;
            bool refresh = words[3] == "Refresh";
            if (!refresh && !int.TryParse(words[3], out id))
            {
                id = (int)Enum.Parse(typeof(ModelFeature), "cmdIBM" + words[3]);
            }
            // Refresh is the IDE's own command, which it offers on every node: on a node expanded, as the user sees it,
            // whose children it then shows.
            OleCommand command = refresh ? new OleCommand(VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.Refresh)
                : new OleCommand(DMVSCommon.guidDB2VSPackageCmdSet, id);
            object parent;
            hierarchy.GetProperty((uint)itemId, (int)(refresh ? __VSHPROPID.VSHPROPID_FirstChild : __VSHPROPID.VSHPROPID_Parent), out parent);
            OleCommandStatus status = refresh ? new OleCommandStatus { Supported = true, Visible = true, Enabled = true, Text = "Refresh" }
                : hierarchy.GetCommandStatus(itemId, command);
            Console.WriteLine("menu: " + (!status.Supported ? "not offered" : status.Text + (status.Visible ? "" : " (hidden)") + (status.Enabled ? "" : " (disabled)")));
            if (status.Visible && status.Enabled)
            {
                Queue<string> values = new Queue<string>(words.Skip(4));
                using (Timer timer = new Timer { Interval = 100 })
                {
                    timer.Tick += (sender, e) => Answer(values);
                    timer.Start();
                    hierarchy.ExecuteCommand(itemId, command);
                }
                int folder = (int)parent >= 0 && !refresh ? (int)parent : itemId;
                Console.WriteLine("then " + hierarchy.GetNodeName(folder) + " shows:");
                object child;
                for (hierarchy.GetProperty((uint)folder, (int)__VSHPROPID.VSHPROPID_FirstChild, out child); (int)child >= 0;
                    hierarchy.GetProperty((uint)(int)child, (int)__VSHPROPID.VSHPROPID_NextSibling, out child))
                {
                    Console.WriteLine("  " + hierarchy.GetNodeName((int)child));
                }
            }
        }

        // A dialog the command opens (a message, the run-routine dialog, a name prompt) prints what it shows; its
        // fields get the given values, and it is closed with OK.
        private static void Answer(Queue<string> values)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
            {
                FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Console.WriteLine("dialog: " + form.Text + (message != null ? ": " + message.GetValue(form) : ""));
                Stack<Control> controls = new Stack<Control>(form.Controls.Cast<Control>());
                while (controls.Count > 0)
                {
                    Control control = controls.Pop();
                    controls = new Stack<Control>(controls.Concat(control.Controls.Cast<Control>()));
                    if (control is TextBox)
                    {
                        control.Text = values.Count > 0 ? values.Dequeue() : "";
                    }
                    foreach (DataGridViewRow row in (control as DataGridView)?.Rows.Cast<DataGridViewRow>() ?? new DataGridViewRow[0])
                    {
                        row.Cells["VALUE"].Value = values.Count > 0 ? values.Dequeue() : null;
                        Console.WriteLine("  " + string.Join(" | ", row.Cells.Cast<DataGridViewCell>().Select(c => c.Value)));
                    }
                }
                form.DialogResult = DialogResult.OK;
            }
        }

        // Opens the connection as the IDE's Server Explorer does and gives its hierarchy.
        private static DataViewHierarchyAccessor Connect(Shell shell, string connectionString)
        {
            DataProviderObjectFactory factory = Factory(shell);
            AdoDotNetConnectionProperties properties = (AdoDotNetConnectionProperties)factory.CreateObject(typeof(DataConnectionProperties));
            properties.Parse(connectionString);
            DataConnection connection = new DataConnection(Provider, (DataConnectionSupport)factory.CreateObject(typeof(DataConnectionSupport)), shell);
            if (!connection.Open(properties.ToFullString(), true))
            {
                throw new OperationCanceledException("The connection was not opened: the login prompt was cancelled.");
            }
            DataExplorerConnection explorerConnection = new DataExplorerConnection(properties.ToDisplayString(), connection);
            Connections.Add(explorerConnection);
            shell.Connections = new DataExplorerConnectionManager(Connections.ToArray());
            return new DataViewHierarchyAccessor(connection);
        }

        // The provider object factory the package proffers.
        private static DataProviderObjectFactory Factory(Shell shell)
        {
            Guid service = (Guid)Provider.GetProperty("FactoryService");
            Guid unknown = new Guid("00000000-0000-0000-C000-000000000046");
            IntPtr pointer;
            Marshal.ThrowExceptionForHR(shell.QueryService(ref service, ref unknown, out pointer));
            DataProviderObjectFactory factory = (DataProviderObjectFactory)Marshal.GetObjectForIUnknown(pointer);
            Marshal.Release(pointer);
            factory.DataProvider = Provider;
            return factory;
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
