/*
 * Tests that a procedure whose rows come back only through a refcursor OUT parameter gets its
 * cursor's columns as a derived result set, both from a live command and from the explorer cache.
 * They also test that Step Into on the procedure's node is enabled and prints the debugger's
 * step-into line. The fixture creates the procedure in the command schema. The constructor
 * resolves the procedure's hierarchy item id, which both tests and the Status helper use.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using IBM.Data.DB2;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using Microsoft.VisualStudio.Data;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    // The command schema with a procedure that returns a cursor over its EMP table.
    public class RoutineDatabase : CommandDatabase
    {
        public RoutineDatabase()
        {
            // The result columns EMPNO and NAME exist only in the cursor the procedure opens, not
            // in a declared result.
            BrowseDatabase.Run("CREATE PROCEDURE \"" + Schema + "\".\"PAID\"(IN \"P_MIN\" numeric, OUT \"RS\" refcursor) LANGUAGE plpgsql AS "
                + "'BEGIN OPEN \"RS\" FOR SELECT \"EMPNO\", \"NAME\" FROM \"" + Schema + "\".\"EMP\" WHERE \"SALARY\" > \"P_MIN\"; END'");
        }
    }

    // Result-set derivation and Step Into of a procedure node.
    public class RoutineTests : IClassFixture<RoutineDatabase>
    {
        readonly RoutineDatabase db;
        readonly int paid;

        public RoutineTests(RoutineDatabase db)
        {
            this.db = db;
            // A negative id means the node path matched nothing, so the assert stops the tests
            // before they act on a missing node.
            paid = db.Hier.GetItemIdFromNodePath("/Connection/Procedures/Procedure__SE[@Schema = '" + db.Schema + "' and @Name= 'PAID']");
            Assert.True(paid >= 0);
        }

        OleCommandStatus Status(int command)
        {
            return db.Hier.GetCommandStatus(paid, new OleCommand(DMVSCommon.guidDB2VSPackageCmdSet, command));
        }

        [Fact]
        public void DerivedResultSetsAreTheCursorsColumnsAndAreCached()
        {
            using (DB2Connection conn = new DB2Connection(BrowseDatabase.Own(db.Schema)))
            {
                DB2Command cmd = conn.CreateCommand();
                cmd.CommandText = db.Schema + ".PAID";
                cmd.CommandType = CommandType.StoredProcedure;
                // Only column names are checked, so the P_MIN value that filters rows does not
                // matter.
                cmd.Parameters.Add(new DB2Parameter { ParameterName = "P_MIN", Value = 5500m });
                DataTable derived = new VSProviderFactory().DeriveResultSets("IBM.Data.DB2", cmd).Tables[0];
                Assert.Equal(new[] { "EMPNO", "NAME" }, derived.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            }
            VSProc procs = new VSProviderFactory().CreateProvider("IBM.Data.DB2").CreateConnection(new DB2Connection(BrowseDatabase.Own(db.Schema))).ProceduresFolderProvider;
            // The cached lookup is keyed by the node's specific name rather than PAID.
            DataTable cached = procs.DeriveResultSetsFromVSCache(db.Schema, (string)db.Hier.GetObjectProperty(paid, "SpecificName")).Tables[0];
            // The cache describes columns as rows with a ColumnName field, not as table columns.
            Assert.Equal(new[] { "EMPNO", "NAME" }, cached.Rows.Cast<DataRow>().Select(r => r["ColumnName"].ToString()));
        }

        [Fact]
        public void StepIntoLaunchesTheDebuggerOnTheProcedure()
        {
            OleCommandStatus status = Status(1104);
            // The status text doubles as the failure message.
            Assert.True(status.Visible && status.Enabled, status.Text);
            Assert.Equal("Step Into", status.Text);
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // Console output is captured to see the debugger's message and is restored in finally
            // even if the command throws.
            Console.SetOut(output);
            try
            {
                db.Hier.ExecuteCommand(paid, new OleCommand(DMVSCommon.guidDB2VSPackageCmdSet, 1104));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("debugger: step into PAID schema " + db.Schema + " specific name " + db.Hier.GetObjectProperty(paid, "SpecificName"), output.ToString());
        }
    }
}
