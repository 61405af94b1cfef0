/*
 * Sends the package's context-menu commands to Server Explorer nodes and checks what they print
 * and what they change in the database. CommandDatabase is the shared fixture: it creates a quoted
 * upper-case schema with rows, keys, an index, a trigger, a grant, views and routines, ensures a
 * MAXROWS user option, and builds the connection's hierarchy from the package's object factory.
 * Run resolves a node path to an item id and points Console at a buffer, which receives what the
 * Output pane writes. While the command runs, a 100 ms timer answers any modal dialog it opens,
 * logging the dialog's text and parameter rows. Count queries the database directly to confirm
 * side effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using IBM.Data.DB2;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.Provider.Package.Common;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using VisualStudio;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    // A schema of its own in the database stand-in (stubs/db-server.sh must be running), named in upper case as DB2
    // keeps names: three tables, two views, two procedures, three functions; the package sited in the IDE stand-in and
    // the connection's Server Explorer hierarchy, whose command handler gets the commands.
    public class CommandDatabase : IDisposable
    {
        /// <summary>
        /// Always quoted in SQL below, so the schema keeps exactly this upper-case name.
        /// </summary>
        public readonly string Schema = "CMT_" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        public readonly DataViewHierarchyAccessor Hier;
        readonly IVsPackage package = new VSServiceProvider();

        public CommandDatabase()
        {
            const string root = @"SOFTWARE\Microsoft\VisualStudio\9.0";
            PackageSetup.Register(root);
            Shell shell = new Shell(root);
            package.SetSite(shell);
            // The quoted schema prefix, such as "\"CMT_1A2B3C4D\".", put before every object name.
            string s = "\"" + Schema + "\".";
            // EMP comes before ORDERS, which references it. ANNA (5000) and BEN (6000) are chosen
            // so that only BEN is above the 5500 used by RICH and RICHER, even after RAISE adds
            // 10% (ANNA then has exactly 5500). SCRATCH, OLD, NOOP and UNUSED exist only to be
            // deleted.
            BrowseDatabase.Run("CREATE SCHEMA \"" + Schema + "\"",
                "CREATE TABLE " + s + "\"EMP\" (\"EMPNO\" int PRIMARY KEY, \"NAME\" varchar(30), \"SALARY\" numeric(9,2))",
                "INSERT INTO " + s + "\"EMP\" VALUES (10, 'ANNA', 5000), (11, 'BEN', 6000)",
                "CREATE TABLE " + s + "\"SCRATCH\" (\"ID\" int)",
                "CREATE TABLE " + s + "\"ORDERS\" (\"ONO\" int, \"EMPNO\" int, \"QTY\" smallint DEFAULT 1, \"CODE\" varchar(10),"
                    + " CONSTRAINT \"ORDERS_PK\" PRIMARY KEY (\"ONO\"), CONSTRAINT \"ORDERS_CODE\" UNIQUE (\"CODE\"), CONSTRAINT \"ORDERS_EMP\""
                    + " FOREIGN KEY (\"EMPNO\") REFERENCES " + s + "\"EMP\" ON DELETE CASCADE, CONSTRAINT \"ORDERS_QTY\" CHECK (\"QTY\" > 0))",
                "CREATE INDEX \"ORDERS_BY_QTY\" ON " + s + "\"ORDERS\" (\"EMPNO\", \"QTY\" DESC)",
                "CREATE TRIGGER \"ORDERS_SAME\" BEFORE UPDATE ON " + s + "\"ORDERS\" FOR EACH ROW EXECUTE FUNCTION suppress_redundant_updates_trigger()",
                "GRANT SELECT ON " + s + "\"ORDERS\" TO PUBLIC",
                "CREATE VIEW " + s + "\"RICH\" AS SELECT \"NAME\" FROM " + s + "\"EMP\" WHERE \"SALARY\" > 5500",
                "CREATE VIEW " + s + "\"OLD\" AS SELECT 1 AS \"ONE\"",
                "CREATE PROCEDURE " + s + "\"RAISE\"(IN \"P_PCT\" int, INOUT \"P_COUNT\" int) LANGUAGE plpgsql AS "
                    + "'BEGIN UPDATE " + s + "\"EMP\" SET \"SALARY\" = \"SALARY\" * (100 + \"P_PCT\") / 100; GET DIAGNOSTICS \"P_COUNT\" = ROW_COUNT; END'",
                "CREATE PROCEDURE " + s + "\"NOOP\"() LANGUAGE sql AS 'SELECT 1'",
                "CREATE FUNCTION " + s + "\"TWICE\"(\"X\" int) RETURNS int LANGUAGE sql AS 'SELECT \"X\" * 2'",
                "CREATE FUNCTION " + s + "\"RICHER\"(\"P_MIN\" numeric) RETURNS TABLE(\"NAME\" varchar) LANGUAGE sql AS "
                    + "'SELECT \"NAME\" FROM " + s + "\"EMP\" WHERE \"SALARY\" > \"P_MIN\"'",
                "CREATE FUNCTION " + s + "\"UNUSED\"() RETURNS int LANGUAGE sql AS 'SELECT 1'");

            // the user's setting of the rows shown by Show Data
            if (UserOptions.getUserOptions().DocumentElement == null)
                UserOptions.getUserOptions().LoadXml("<USEROPTIONS/>");
            // A document without a root has just been given an empty USEROPTIONS root. MAXROWS is
            // added as 100 only when it is missing, so a value already set is kept.
            if (UserOptions.getUserOptions().SelectSingleNode("//MAXROWS") == null)
                UserOptions.getUserOptions().DocumentElement.AppendChild(UserOptions.getUserOptions().CreateElement("MAXROWS")).InnerText = "100";

            Guid service = new Guid("{8E1E490F-8E14-4C78-A207-994344B7C84D}");
            Guid unknown = new Guid("00000000-0000-0000-C000-000000000046");
            IntPtr pointer;
            // A failing HRESULT, such as E_NOINTERFACE when nothing answers the id, throws here
            // rather than passing a null pointer on.
            Marshal.ThrowExceptionForHR(shell.QueryService(ref service, ref unknown, out pointer));
            DataProviderObjectFactory factory = (DataProviderObjectFactory)Marshal.GetObjectForIUnknown(pointer);
            DataProvider provider = new DataProvider(new Guid("{39B21764-295F-4DA0-88AF-41EF43E72AFB}"), new Hashtable { { "InvariantName", "IBM.Data.DB2" } });
            factory.DataProvider = provider;
            // The factory is given its provider first, because CreateObject is called on the line
            // that needs it.
            DataConnection connection = new DataConnection(provider, (DataConnectionSupport)factory.CreateObject(typeof(DataConnectionSupport)), shell);
            connection.Open(BrowseDatabase.Own(Schema), false);
            // All commands go through this accessor's ExecuteCommand, as the IDE sends them.
            Hier = new DataViewHierarchyAccessor(connection);
        }

        public void Dispose()
        {
            // The name must be quoted, because the schema was created quoted in upper case.
            BrowseDatabase.Run("DROP SCHEMA \"" + Schema + "\" CASCADE");
            package.Close();
        }
    }

    // The context-menu commands of the Server Explorer nodes, sent through the command handler as the IDE sends them;
    // what the IDE shows is what the Output pane (the console) and the dialogs get.
    public class CommandTests : IClassFixture<CommandDatabase>
    {
        readonly CommandDatabase db;

        public CommandTests(CommandDatabase db)
        {
            this.db = db;
        }

        string Node(string folder, string type, string name)
        {
            return "/Connection/" + folder + "/" + type + "__SE[@Schema = '" + db.Schema + "' and @Name= '" + name + "']";
        }

        // Runs the command on the node; a dialog it opens writes what it shows, gets the values and is closed with OK.
        string Run(string path, int command, params string[] values)
        {
            return Run(db.Hier, path, command, values);
        }

        internal static string Run(DataViewHierarchyAccessor hier, string path, int command, params string[] values)
        {
            // A path that does not resolve gives a negative id, and the assert names that path.
            int itemId = hier.GetItemIdFromNodePath(path);
            Assert.True(itemId >= 0, path);
            StringWriter output = new StringWriter();
            // The Output pane writes through Console, so Console is redirected to collect what the
            // command shows; the finally block restores it even if the command throws.
            TextWriter console = Console.Out;
            Queue<string> answers = new Queue<string>(values);
            Console.SetOut(output);
            try
            {
                // ExecuteCommand blocks inside any dialog it opens, and that dialog's modal loop
                // processes the timer ticks. Disposing the timer stops the ticks once the command
                // returns.
                using (Timer timer = new Timer { Interval = 100 })
                {
                    timer.Tick += (sender, e) => Answer(answers, output);
                    timer.Start();
                    hier.ExecuteCommand(itemId, new OleCommand(DMVSCommon.guidDB2VSPackageCmdSet, command));
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            // Drops carriage returns, so the asserts can use "\n" on any line-ending convention.
            return output.ToString().Replace("\r", "");
        }

        internal static void Answer(Queue<string> answers, TextWriter output)
        {
            // The modal forms are copied first, because closing them changes Application.OpenForms
            // while it is being walked.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
            {
                // A form with a private msgbox_text field logs that message; any other form logs
                // its title.
                FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                output.WriteLine("dialog: " + (message != null ? message.GetValue(form) : form.Text));
                foreach (Control control in Controls(form))
                {
                    if (control is TextBox)
                        control.Text = answers.Count > 0 ? answers.Dequeue() : "";
                    foreach (DataGridViewRow row in (control as DataGridView)?.Rows.Cast<DataGridViewRow>() ?? new DataGridViewRow[0])
                    {
                        // Each grid row needs an answer, because Dequeue on an empty queue throws.
                        // Logged like "param: P_PCT Int32 Input 10".
                        row.Cells["VALUE"].Value = answers.Dequeue();
                        output.WriteLine("param: " + string.Join(" ", row.Cells.Cast<DataGridViewCell>().Select(c => c.Value)));
                    }
                }
                // Setting DialogResult on a modal form closes it, as if OK had been pressed.
                form.DialogResult = DialogResult.OK;
            }
        }

        static IEnumerable<Control> Controls(Control parent)
        {
            // Walks depth-first, each control before its children, so nested text boxes and grids
            // are reached too.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }

        bool Listed(string folder, string type, string name)
        {
            db.Hier.GetItemIdFromNodePath("/Connection/" + folder);
            return db.Hier.GetItemIdFromNodePath(Node(folder, type, name)) >= 0;
        }

        /// <summary>
        /// The single ? marker is bound to value by position; the count comes back as a long.
        /// </summary>
        static long Count(string sql, string value)
        {
            using (DB2Connection conn = new DB2Connection(BrowseDatabase.ConnStr))
            using (DB2Command cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = sql;
                DB2Parameter p = new DB2Parameter();
                p.Value = value;
                cmd.Parameters.Add(p);
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        [Fact]
        public void ShowTableDataPrintsTheTableRows()
        {
            string shown = Run(Node("Tables", "Table", "EMP"), 528);
            Assert.Contains("EMPNO | NAME | SALARY", shown);
            // Only the start of each row is checked, because RAISE may already have changed the
            // salaries.
            Assert.Contains("10 | ANNA | ", shown);
            Assert.Contains("11 | BEN | ", shown);
        }

        [Fact]
        public void ShowViewDataPrintsTheViewRows()
        {
            string shown = Run(Node("Views", "View", "RICH"), 784);
            // Only BEN is above 5500, before or after RAISE, so the result does not depend on test
            // order.
            Assert.Contains("NAME\nBEN", shown);
            Assert.DoesNotContain("ANNA", shown);
        }

        [Fact]
        public void DeleteDropsTheObjectAndRefreshesItsFolder()
        {
            // Confirms the table is listed first, so the later false shows the command's effect.
            Assert.True(Listed("Tables", "Table", "SCRATCH"));
            Run(Node("Tables", "Table", "SCRATCH"), 560);
            Assert.False(Listed("Tables", "Table", "SCRATCH"));
            // Checks the catalogue directly, so the table was really dropped and not only taken
            // off the tree.
            Assert.Equal(0, Count("SELECT count(*) FROM syscat.tables WHERE tabschema = ? AND tabname = 'SCRATCH'", db.Schema));

            Run(Node("Views", "View", "OLD"), 816);
            Assert.False(Listed("Views", "View", "OLD"));
            Run(Node("Procedures", "Procedure", "NOOP"), 1072);
            Assert.False(Listed("Procedures", "Procedure", "NOOP"));
            Run(Node("Functions", "Function", "UNUSED"), 1584);
            Assert.False(Listed("Functions", "Function", "UNUSED"));
            // Deleting UNUSED must leave the other functions in place.
            Assert.True(Listed("Functions", "Function", "TWICE"));
        }

        [Fact]
        public void RunProcedureAsksTheInParametersAndShowsWhatItReturns()
        {
            // The answers fill the parameter grid in order: P_PCT = 10 and P_COUNT = 0.
            string shown = Run(Node("Procedures", "Procedure", "RAISE"), 1040, "10", "0");
            Assert.Contains("param: P_PCT Int32 Input 10", shown);
            Assert.Contains("param: P_COUNT Int32 InputOutput 0", shown);
            // Two rows are updated, so the INOUT count comes back as 2.
            Assert.Contains("P_COUNT\n2", shown);
            // 6000 * (100 + 10) / 100 = 6600, which holds only if the procedure ran exactly once.
            Assert.Equal(1, Count("SELECT count(*) FROM \"" + db.Schema + "\".\"EMP\" WHERE \"NAME\" = ? AND \"SALARY\" = 6600", "BEN"));
        }

        [Fact]
        public void RunFunctionShowsTheValueOfAScalarAndTheRowsOfATableFunction()
        {
            // TWICE(21) is 42, shown under the column name COLUMN1.
            Assert.Contains("COLUMN1\n42", Run(Node("Functions", "Function", "TWICE"), 1552, "21"));
            string rows = Run(Node("Functions", "Function", "RICHER"), 1552, "5500");
            // The numeric parameter is shown as Decimal; only BEN's 6000 or 6600 is above 5500.
            Assert.Contains("param: P_MIN Decimal Input 5500", rows);
            Assert.Contains("NAME\nBEN", rows);
        }

        // The statement fails (the task shows the error when the connection is closed, else hands it back); no result.
        [Fact]
        public void ParameterValueOfTheWrongTypeFailsTheRun()
        {
            // An int parameter is given "twenty", so the statement fails and no result column is
            // printed.
            string shown = Run(Node("Functions", "Function", "TWICE"), 1552, "twenty");
            Assert.Contains("param: X Int32 Input twenty", shown);
            Assert.DoesNotContain("COLUMN1", shown);
        }

        [Fact]
        public void CreateAndDropDatabaseAskTheNameAndDoIt()
        {
            // A fresh name, so the test never meets a database left by another run.
            string name = "CMT" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
            const string exists = "SELECT count(*) FROM pg_database WHERE datname = ?";
            // Sent to the connection node; the dialog's only text box takes the name.
            Run("/Connection", 2048, name);
            // The command may return before the database exists, so it is polled up to 100 times
            // at 100 ms, about 10 seconds.
            for (int i = 0; i < 100 && Count(exists, name) == 0; i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal(1, Count(exists, name));
            // The drop is polled the same way until the name is gone.
            Run("/Connection", 2304, name);
            for (int i = 0; i < 100 && Count(exists, name) == 1; i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal(0, Count(exists, name));
        }

        [Fact]
        public void EmptyDatabaseNameIsRefusedWithAMessage()
        {
            // An empty name brings up a message box, whose text Answer logs after "dialog: ".
            Assert.Contains("dialog: The command could not be run.", Run("/Connection", 2048, ""));
        }

        // Show Script prints the drops (the table's commented out, errors off), then the create: the table with its
        // column defaults and its keys and checks, then its indexes, triggers and grants.
        [Fact]
        public void ShowTableScriptPrintsTheTableWithItsKeysChecksIndexesTriggersAndGrants()
        {
            string s = db.Schema;
            string shown = Run(Node("Tables", "Table", "ORDERS"), 530);
            // Exact text: the index and trigger drops, then the commented-out table drop, each
            // ended by an "@" line, followed by the script options line.
            Assert.Contains("DROP INDEX " + s + ".ORDERS_BY_QTY\n@\n\n@\nDROP TRIGGER " + s + ".ORDERS_SAME\n@\n\n@\n-- DROP TABLE " + s + ".ORDERS\n@\n"
                + "-- <ScriptOptions errors=\"on\"/>", shown);
            Assert.Contains("CREATE TABLE " + s + ".ORDERS (\n\tONO INTEGER NOT NULL, \n\tEMPNO INTEGER, \n\tQTY SMALLINT DEFAULT 1, \n\tCODE VARCHAR(10), "
                + "\n\tCONSTRAINT ORDERS_PK PRIMARY KEY (ONO), \n\tCONSTRAINT ORDERS_CODE UNIQUE (CODE), "
                + "\n\tCONSTRAINT ORDERS_EMP FOREIGN KEY (EMPNO) REFERENCES " + s + ".EMP (EMPNO) ON DELETE CASCADE ON UPDATE NO ACTION, "
                + "\n\tCONSTRAINT ORDERS_QTY CHECK ((\"QTY\" > 0)))\n\tIN PG_DEFAULT"
                + "\n\n@\nCREATE  INDEX " + s + ".ORDERS_BY_QTY ON " + s + ".ORDERS (EMPNO ASC, QTY DESC)"
                + "\n\n@\nCREATE TRIGGER \"ORDERS_SAME\" BEFORE UPDATE ON \"" + s + "\".\"ORDERS\" FOR EACH ROW EXECUTE FUNCTION suppress_redundant_updates_trigger()"
                + "\n\n@\nGRANT SELECT ON TABLE " + s + ".ORDERS TO PUBLIC\n@\n", shown);
        }

        [Fact]
        public void ShowViewScriptPrintsTheDropAndTheViewText()
        {
            string shown = Run(Node("Views", "View", "RICH"), 786);
            Assert.Contains("-- DROP VIEW " + db.Schema + ".RICH", shown);
            Assert.Contains("CREATE VIEW \"" + db.Schema + "\".\"RICH\" AS", shown);
            Assert.Contains("5500", shown);
        }

        [Fact]
        public void ShowProcedureScriptPrintsTheProcedureSource()
        {
            string shown = Run(Node("Procedures", "Procedure", "RAISE"), 1042);
            Assert.Contains("-- DROP PROCEDURE " + db.Schema + ".", shown);
            Assert.Contains("PROCEDURE \"" + db.Schema + "\".\"RAISE\"", shown);
            Assert.Contains("GET DIAGNOSTICS", shown);
        }

        [Fact]
        public void ShowFunctionScriptPrintsTheFunctionSource()
        {
            string shown = Run(Node("Functions", "Function", "TWICE"), 1554);
            Assert.Contains("-- DROP FUNCTION " + db.Schema + ".", shown);
            Assert.Contains("FUNCTION \"" + db.Schema + "\".\"TWICE\"", shown);
            Assert.Contains("\"X\" * 2", shown);
        }

        [Fact]
        public void MenuShowsTheRunLabelAndDesignerCommandsHaveNoHandler()
        {
            int proc = db.Hier.GetItemIdFromNodePath(Node("Procedures", "Procedure", "RAISE"));
            // The status comes from the same command set and carries the menu text shown for the
            // procedure.
            OleCommandStatus status = db.Hier.GetCommandStatus(proc, new OleCommand(DMVSCommon.guidDB2VSPackageCmdSet, 1040));
            Assert.True(status.Visible && status.Enabled);
            Assert.Equal("Run Procedure", status.Text);
            // The handler's failure surfaces wrapped, so its message is read from the inner
            // exception.
            Exception e = Assert.ThrowsAny<Exception>(() => Run(Node("Tables", "Table", "EMP"), 576));
            Assert.Contains("No action handler found", e.InnerException.Message);
        }
    }
}
