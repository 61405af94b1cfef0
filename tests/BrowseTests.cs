/*
 * Sets up a uniquely named schema on the test database server and reads it back through the
 * provider's folder providers and through the Server Explorer hierarchy. BrowseDatabase is a
 * single xUnit class fixture: it registers the package, sites it in a Shell, creates the schema
 * with its objects, and on Dispose drops the schema and closes the package. Each BrowseTests
 * instance makes its own provider connection, filtered to that schema, with a connection string of
 * its own. Rows unwraps each DataReader into its DataTable, and Column turns one column into
 * strings for the asserts. The tree test gets the package's object factory from the Shell and
 * opens a DataConnection the way the IDE does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using IBM.Data.DB2;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.db2.Common;
using IBM.Data.Tools.Provider.Package.Common;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using VisualStudio;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    // A schema of its own in the database stand-in (stubs/db-server.sh must be running): two tables with keys, an
    // index, a check and a trigger, a view, a procedure and a function; the package sited in the IDE stand-in.
    public class BrowseDatabase : IDisposable
    {
        /// <summary>
        /// Every Run statement uses this server and account, and Own extends it for the tests'
        /// connections.
        /// </summary>
        public const string ConnStr = "Server=127.0.0.1:50000;Database=SAMPLE;UID=db2test;PWD=db2test";
        /// <summary>
        /// An eight-hex-digit suffix, such as "BRT_1A2B3C4D", keeps runs from meeting in one
        /// schema; it is upper case because the catalogue gives names back that way.
        /// </summary>
        public readonly string Schema = "BRT_" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        public readonly Shell Shell;
        /// <summary>
        /// Sited in the constructor and closed in Dispose.
        /// </summary>
        readonly IVsPackage package = new VSServiceProvider();

        public BrowseDatabase()
        {
            const string root = @"SOFTWARE\Microsoft\VisualStudio\9.0";
            // Registers under the same root that the Shell hands the package as its local registry
            // root.
            PackageSetup.Register(root);
            package.SetSite(Shell = new Shell(root));
            // Objects are named unquoted in lower case here, while the asserts expect them in
            // upper case from the catalogue.
            string s = Schema.ToLowerInvariant();
            // The statements run in order, so dept exists before emp references it, and the
            // trigger function exists before the trigger.
            Run("CREATE SCHEMA " + s,
                "CREATE TABLE " + s + ".dept (deptno int PRIMARY KEY, deptname varchar(30) NOT NULL UNIQUE, budget numeric(9,2) CONSTRAINT budget_ok CHECK (budget >= 0))",
                "CREATE TABLE " + s + ".emp (empno int PRIMARY KEY, name varchar(40), deptno int CONSTRAINT emp_dept REFERENCES " + s + ".dept(deptno))",
                "CREATE INDEX emp_name ON " + s + ".emp(name DESC, empno)",
                "CREATE FUNCTION " + s + ".emp_audit() RETURNS trigger LANGUAGE plpgsql AS 'BEGIN RETURN NEW; END'",
                "CREATE TRIGGER emp_ins BEFORE INSERT ON " + s + ".emp FOR EACH ROW EXECUTE FUNCTION " + s + ".emp_audit()",
                "CREATE VIEW " + s + ".depts AS SELECT deptno, deptname FROM " + s + ".dept",
                "CREATE PROCEDURE " + s + ".raise(IN p_empno int, INOUT p_new numeric) LANGUAGE plpgsql AS 'BEGIN p_new := p_new * 2; END'",
                "CREATE FUNCTION " + s + ".bonus(p_sal numeric) RETURNS numeric LANGUAGE sql AS 'SELECT p_sal * 0.1'");
        }

        // A connection string of a fixture's own: its schema as the current schema (the tests name their schemas, and the
        // driver stand-in doesn't read the keyword) gives its connections a local cache entry apart from the other
        // fixtures' on the same server, so no folder list of another fixture reaches them, in whatever order they run.
        public static string Own(string schema)
        {
            return ConnStr + ";CurrentSchema=" + schema;
        }

        /// <summary>
        /// Opens a fresh connection for each call. A failing statement throws, and the statements
        /// after it are not run.
        /// </summary>
        public static void Run(params string[] statements)
        {
            using (DB2Connection conn = new DB2Connection(ConnStr))
            {
                conn.Open();
                foreach (string sql in statements)
                    using (DB2Command cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        cmd.ExecuteNonQuery();
                    }
            }
        }

        public void Dispose()
        {
            // CASCADE also drops what the tests added to the schema, such as the table "later".
            Run("DROP SCHEMA " + Schema.ToLowerInvariant() + " CASCADE");
            package.Close();
        }
    }

    // Browsing through the provider the catalogue names for the DB2 driver, as the program joins it: the provider
    // from the factory, the connection from the driver connection, the folder and object providers' tasks.
    public class BrowseTests : IClassFixture<BrowseDatabase>
    {
        readonly BrowseDatabase db;
        readonly VSConnection conn;

        /// <summary>
        /// xUnit shares the fixture across the class but constructs this class per test, so each
        /// test gets a new connection.
        /// </summary>
        public BrowseTests(BrowseDatabase db)
        {
            this.db = db;
            // The factory picks the connection class from the driver connection; the first test
            // checks that it is VSConnectionDB2.
            VSProvider provider = new VSProviderFactory().CreateProvider("IBM.Data.DB2");
            conn = provider.CreateConnection(new DB2Connection(BrowseDatabase.Own(db.Schema)));
            // The schema filter keeps other schemas on the same server out of the folders.
            conn.ConnFilterInfo.SchemaFilter = db.Schema;
        }

        static DataTable Rows(Microsoft.VisualStudio.Data.DataReader reader)
        {
            // Assumes the readers are AdoDotNetDataTableReader; any other reader fails the cast.
            return ((AdoDotNetDataTableReader)reader).InnerDataTable;
        }

        static string[] Column(DataTable t, string name)
        {
            // Keeps the rows in the order returned. DBNull.ToString gives "", which is why missing
            // values compare as empty strings.
            return t.Rows.Cast<DataRow>().Select(r => r[name].ToString()).ToArray();
        }

        // the routine source: the cache's source file, or the text itself
        static string Source(string piece)
        {
            return System.IO.File.Exists(piece) ? System.IO.File.ReadAllText(piece) : piece;
        }

        [Fact]
        public void TablesFolderListsTheTablesOfTheFilteredSchema()
        {
            Assert.IsType<VSConnectionDB2>(conn);
            DataTable tables = Rows(conn.TablesFolderProvider.GetDataReaderDbObject());
            // Only the two tables of the filtered schema are expected, in name order; the view
            // appears only in the Views folder.
            Assert.Equal(new[] { "DEPT", "EMP" }, Column(tables, "TABNAME"));
            Assert.All(Column(tables, "TABSCHEMA"), s => Assert.Equal(db.Schema, s));
            Assert.Equal(new[] { "DEPTS" }, Column(Rows(conn.ViewsFolderProvider.GetDataReaderDbObject()), "TABNAME"));
        }

        [Fact]
        public void TableDetailsGiveColumnsKeysIndexesAndTriggers()
        {
            VSTable tables = conn.TablesFolderProvider;
            DataTable columns = Rows(tables.GetDataReaderDbObjectDetails(db.Schema, "EMP"));
            Assert.Equal(new[] { "EMPNO", "NAME", "DEPTNO" }, Column(columns, "COLNAME"));
            // EMPNO is the only primary key column, at sequence 1; the other columns have no key
            // sequence.
            Assert.Equal(new[] { "1", "", "" }, Column(columns, "KEYSEQ"));
            Assert.Equal(new[] { "DEPTNO" }, Column(Rows(tables.GetDataReaderPrimaryKeys(db.Schema, "DEPT")), "COLNAME"));
            Assert.Equal(new[] { "DEPTNAME" }, Column(Rows(tables.GetDataReaderUniqueKeys(db.Schema, "DEPT")), "COLNAME"));
            DataTable fk = Rows(tables.GetDataReaderForeignKeys(db.Schema, "EMP"));
            // The one foreign key row joins its name, the column, and the referenced table and
            // column.
            Assert.Equal("EMP_DEPT DEPTNO DEPT DEPTNO", string.Join(" ", fk.Rows[0]["CONSTNAME"], fk.Rows[0]["COLNAME"], fk.Rows[0]["REFTABNAME"], fk.Rows[0]["REFCOLNAME"]));
            Assert.Equal(new[] { "BUDGET_OK" }, Column(Rows(tables.GetDataReaderConstraints(db.Schema, "DEPT")), "CONSTNAME"));
            DataTable index = Rows(tables.GetDataReaderIndexes(db.Schema, "EMP"));
            // COLORDER is D or A per column. The index made for the primary key, EMP_PKEY, is
            // listed along with EMP_NAME.
            Assert.Equal(new[] { "EMP_NAME NAME D", "EMP_NAME EMPNO A", "EMP_PKEY EMPNO A" },
                index.Rows.Cast<DataRow>().Select(r => r["INDNAME"] + " " + r["COLNAME"] + " " + r["COLORDER"]).ToArray());
            Assert.Equal(new[] { "EMP_INS" }, Column(Rows(tables.GetDataReaderTriggers(db.Schema, "EMP")), "TRIGNAME"));
        }

        [Fact]
        public void ListedTablesOfAnAddedConnectionLandInTheCache()
        {
            // Adding the connection with its filter gives it a cache entry; the listing that
            // follows fills that entry.
            conn.AddConnection(conn.ConnFilterInfo);
            try
            {
                conn.TablesFolderProvider.GetDataReaderDbObject();
                // A table created after the listing, to show that later reads come from the cache.
                BrowseDatabase.Run("CREATE TABLE " + db.Schema.ToLowerInvariant() + ".later (a int)");
                // Answered from the cache, so LATER is missing although it now exists in the
                // database.
                string cached = conn.TablesFolderProvider.GetXmlDbObject();
                Assert.Contains("<TABNAME>EMP</TABNAME>", cached);
                Assert.DoesNotContain("LATER", cached);
            }
            finally
            {
                // Runs even when an assert fails, so the connection and the extra table never
                // outlive the test.
                conn.RemoveConnection();
                BrowseDatabase.Run("DROP TABLE IF EXISTS " + db.Schema.ToLowerInvariant() + ".later");
            }
        }

        [Fact]
        public void RoutinesGiveTheirParametersAndSource()
        {
            DataTable procs = Rows(conn.ProceduresFolderProvider.GetDataReaderDbObject());
            Assert.Equal(new[] { "RAISE" }, Column(procs, "PROCNAME"));
            // Routines are addressed by their specific name, not by PROCNAME.
            string specific = procs.Rows[0]["SPECIFICNAME"].ToString();
            DataTable parms = Rows(conn.ProceduresFolderProvider.GetDataReaderDbObjectDetails(db.Schema, specific));
            Assert.Equal(new[] { "P_EMPNO IN", "P_NEW INOUT" }, parms.Rows.Cast<DataRow>().Select(r => r["PARMNAME"] + " " + r["PARM_MODE"]).ToArray());
            Assert.Contains("p_new := p_new * 2", Source(conn.ProceduresFolderProvider.GetRoutineSource(db.Schema, specific, "RAISE")));

            DataTable funcs = Rows(conn.FuncFolderProvider.GetDataReaderDbObject());
            // EMP_AUDIT, the trigger function, is listed with the functions. Name order puts BONUS
            // in row 0, which the next line relies on.
            Assert.Equal(new[] { "BONUS", "EMP_AUDIT" }, Column(funcs, "FUNCNAME"));
            string bonus = funcs.Rows[0]["SPECIFICNAME"].ToString();
            DataTable fparms = Rows(conn.FuncFolderProvider.GetDataReaderDbObjectDetails(db.Schema, bonus));
            // The C row has an empty PARMNAME, hence the double space; P_SAL is the P row.
            Assert.Equal(new[] { "C  DECIMAL", "P P_SAL DECIMAL" }, fparms.Rows.Cast<DataRow>().Select(r => r["ROWTYPE"] + " " + r["PARMNAME"] + " " + r["TYPENAME"]).ToArray());
            Assert.Contains("p_sal * 0.1", Source(conn.FuncFolderProvider.GetRoutineSource(db.Schema, bonus, "BONUS")));
        }

        // the Server Explorer tree as the IDE reads it from the package's data view and data object XML
        [Fact]
        public void TreeShowsATablesColumnsAndSubObjectsAndARoutinesParameters()
        {
            Guid service = new Guid("{8E1E490F-8E14-4C78-A207-994344B7C84D}"), unknown = new Guid("00000000-0000-0000-C000-000000000046");
            IntPtr pointer;
            // The id is not one of the Shell's own services, so QueryService answers it through a
            // service that the package proffered when it was sited.
            db.Shell.QueryService(ref service, ref unknown, out pointer);
            DataProviderObjectFactory factory = (DataProviderObjectFactory)Marshal.GetObjectForIUnknown(pointer);
            DataProvider provider = new DataProvider(new Guid("{39B21764-295F-4DA0-88AF-41EF43E72AFB}"), new Hashtable { { "InvariantName", "IBM.Data.DB2" } });
            // The factory needs its provider before CreateObject is called.
            factory.DataProvider = provider;
            DataConnection connection = new DataConnection(provider, (DataConnectionSupport)factory.CreateObject(typeof(DataConnectionSupport)), db.Shell);
            connection.Open(BrowseDatabase.Own(db.Schema), false);
            DataViewHierarchyAccessor tree = new DataViewHierarchyAccessor(connection);
            // The predicate that picks a node by schema and name; the object's name is appended
            // per path.
            string of = "[@Schema = '" + db.Schema + "' and @Name = ";
            // The children of a table node: its columns, then its key, foreign key, indexes
            // (EMP_PKEY again) and trigger.
            Assert.Equal(new[] { "EMPNO", "NAME", "DEPTNO", "EMP_PKEY", "EMP_DEPT", "EMP_NAME", "EMP_PKEY", "EMP_INS" }, Children(tree, "/Connection/Tables/Table__SE" + of + "'EMP']"));
            Assert.Equal(new[] { "P_EMPNO", "P_NEW" }, Children(tree, "/Connection/Procedures/Procedure__SE" + of + "'RAISE']"));
        }

        static string[] Children(DataViewHierarchyAccessor tree, string path)
        {
            List<string> names = new List<string>();
            object child;
            // The hierarchy is walked like the IDE does: the first child, then the next sibling,
            // until an item id that is negative as an int ends the list.
            tree.GetProperty((uint)tree.GetItemIdFromNodePath(path), (int)__VSHPROPID.VSHPROPID_FirstChild, out child);
            for (; (int)child >= 0; tree.GetProperty((uint)(int)child, (int)__VSHPROPID.VSHPROPID_NextSibling, out child))
                names.Add(tree.GetNodeName((int)child));
            return names.ToArray();
        }
    }
}
