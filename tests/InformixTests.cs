/*
 * Builds a fresh owner for the test class and fills it with two related tables, an index, a
 * trigger with its function, a grant and a procedure. It then opens an Informix connection in the
 * IDE shell and wraps its Server Explorer hierarchy. The tests walk that hierarchy by node path,
 * read key and index tables through the provider's table folder, and run node commands on it. Both
 * packages are registered and sited before the factory service is queried. Dispose drops the owner
 * before it closes the packages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IBM.Data.Informix;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.informix.Common;
using IBM.Data.Tools.Provider.Package.Common;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Shell.Interop;
using VisualStudio;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    // An owner (schema) of its own in the database stand-in, named in lower case as Informix keeps names: two tables
    // with keys, an index and a trigger, a procedure; the Informix package sited in the IDE stand-in beside the DB2 one,
    // as the IDE loads both, and an Informix connection's Server Explorer hierarchy through the factory it proffers.
    public class InformixDatabase : IDisposable
    {
        /// <summary>
        /// Eight hex digits of a new GUID give each fixture an owner that no earlier run left
        /// behind. The "N" format is lower case, which is how the node paths and catalogue rows
        /// compare it.
        /// </summary>
        public readonly string Owner = "ifxt_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly DataViewHierarchyAccessor Hier;
        readonly IVsPackage package = new VSServiceProvider(), ifxPackage = new VSServiceProviderIfmx();

        public InformixDatabase()
        {
            const string root = @"SOFTWARE\Microsoft\VisualStudio\9.0";
            PackageSetup.Register(root);
            Shell shell = new Shell(root);
            package.SetSite(shell);
            // The Informix package's SetSite must return zero (S_OK). It is sited on the same
            // shell as the DB2 package.
            Assert.Equal(0, ifxPackage.SetSite(shell));
            string s = Owner + ".";
            // The order matters: emp references dept, and emp_ins calls emp_audit. Every object is
            // qualified with the owner, so one CASCADE in Dispose removes them all.
            BrowseDatabase.Run("CREATE SCHEMA " + Owner,
                "CREATE TABLE " + s + "dept (deptno int PRIMARY KEY, deptname varchar(30) NOT NULL UNIQUE)",
                "CREATE TABLE " + s + "emp (empno int PRIMARY KEY, name varchar(40), deptno int CONSTRAINT emp_dept REFERENCES " + s + "dept(deptno))",
                "CREATE INDEX emp_name ON " + s + "emp(name DESC, empno)",
                "CREATE FUNCTION " + s + "emp_audit() RETURNS trigger LANGUAGE plpgsql AS 'BEGIN RETURN NEW; END'",
                "CREATE TRIGGER emp_ins BEFORE INSERT ON " + s + "emp FOR EACH ROW EXECUTE FUNCTION " + s + "emp_audit()",
                "GRANT SELECT ON " + s + "emp TO PUBLIC",
                "CREATE PROCEDURE " + s + "raise(IN p_empno int, INOUT p_new numeric) LANGUAGE plpgsql AS 'BEGIN p_new := p_new * 2; END'");

            Guid service = new Guid("{E00A1EBA-6A65-4cb6-AC35-802C2A6BF1FE}"), unknown = new Guid("00000000-0000-0000-C000-000000000046");
            IntPtr pointer;
            // Gets the factory service from the shell as a COM pointer. A failing HRESULT throws
            // here instead of leaving a pointer to unwrap.
            Marshal.ThrowExceptionForHR(shell.QueryService(ref service, ref unknown, out pointer));
            DataProviderObjectFactory factory = (DataProviderObjectFactory)Marshal.GetObjectForIUnknown(pointer);
            DataProvider provider = new DataProvider(new Guid("{D9F05D12-6C8E-4cab-98DC-E61A1AA5FD05}"), new Hashtable { { "InvariantName", "IBM.Data.Informix" } });
            factory.DataProvider = provider;
            DataConnection connection = new DataConnection(provider, (DataConnectionSupport)factory.CreateObject(typeof(DataConnectionSupport)), shell);
            // The same server under another name: the connection has a local cache entry of its own, apart from the DB2
            // connections of the other tests.
            connection.Open(BrowseDatabase.ConnStr.Replace("127.0.0.1", "localhost"), false);
            Hier = new DataViewHierarchyAccessor(connection);
        }

        public void Dispose()
        {
            // CASCADE takes the owner's tables, index, trigger, function, procedure and grant with
            // it; this runs before either package closes.
            BrowseDatabase.Run("DROP SCHEMA " + Owner + " CASCADE");
            ifxPackage.Close();
            package.Close();
        }
    }

    // Browsing and a command through the provider the catalogue names for the Informix driver, whose platform layer
    // reads the Informix system catalog of the driver stand-in.
    public class InformixTests : IClassFixture<InformixDatabase>
    {
        readonly InformixDatabase db;

        public InformixTests(InformixDatabase db)
        {
            this.db = db;
        }

        string Node(string folder, string type, string name)
        {
            return "/Connection/" + folder + "/" + type + "__SE[@Schema = '" + db.Owner + "' and @Name = '" + name + "']";
        }

        /// <summary>
        /// Lists a node's children by name. It takes VSHPROPID_FirstChild, then each
        /// VSHPROPID_NextSibling, and stops once the item id read as an int is negative, as the nil
        /// item id 0xFFFFFFFF is.
        /// </summary>
        string[] Children(string path)
        {
            List<string> names = new List<string>();
            object child;
            db.Hier.GetProperty((uint)db.Hier.GetItemIdFromNodePath(path), (int)__VSHPROPID.VSHPROPID_FirstChild, out child);
            for (; (int)child >= 0; db.Hier.GetProperty((uint)(int)child, (int)__VSHPROPID.VSHPROPID_NextSibling, out child))
                names.Add(db.Hier.GetNodeName((int)child));
            return names.ToArray();
        }

        [Fact]
        public void TreeOfAnInformixConnectionShowsColumnsKeysIndexesTriggersAndParameters()
        {
            // The expected order runs columns, keys, indexes, then triggers, so emp_pkey shows
            // twice: once among the keys and again among the indexes.
            Assert.Equal(new[] { "empno", "name", "deptno", "emp_pkey", "emp_dept", "emp_name", "emp_pkey", "emp_ins" }, Children(Node("Tables", "Table", "emp")));
            Assert.Equal(new[] { "p_empno", "p_new" }, Children(Node("Procedures", "Procedure", "raise")));
        }

        [Fact]
        public void KeysAndIndexesGiveTheirColumnsInKeyOrder()
        {
            VSConnection conn = new VSProviderFactory().CreateProvider("IBM.Data.Informix").CreateConnection(new IfxConnection(BrowseDatabase.ConnStr));
            Assert.IsType<VSConnectionIfx>(conn);
            VSTable tables = conn.TablesFolderProvider;
            DataTable fk = ((AdoDotNetDataTableReader)tables.GetDataReaderForeignKeys(db.Owner, "emp")).InnerDataTable;
            // The foreign key's row links emp.deptno to dept.deptno and names the key it
            // references, dept's primary key dept_pkey.
            Assert.Equal("emp_dept deptno dept deptno dept_pkey", string.Join(" ", fk.Rows[0]["CONSTNAME"], fk.Rows[0]["COLNAME"], fk.Rows[0]["REFTABNAME"], fk.Rows[0]["REFCOLNAME"], fk.Rows[0]["REFKEYNAME"]));
            DataTable index = ((AdoDotNetDataTableReader)tables.GetDataReaderIndexes(db.Owner, "emp")).InnerDataTable;
            // There is one row per index column: index name, column, order (A or D) and unique
            // rule. emp_name keeps its columns in creation order, name descending then empno, and
            // only emp_pkey is marked P.
            Assert.Equal(new[] { "emp_name name D D", "emp_name empno A D", "emp_pkey empno A P" },
                index.Rows.Cast<DataRow>().Select(r => r["INDNAME"] + " " + r["COLNAME"] + " " + r["COLORDER"] + " " + r["UNIQUERULE"]).ToArray());
        }

        string Run(string path, int command, params string[] values)
        {
            return CommandTests.Run(db.Hier, path, command, values);
        }

        [Fact]
        public void RunProcedureOnAnInformixConnectionShowsWhatItReturns()
        {
            // Gives "10" to p_empno and "7" to p_new. The body doubles p_new, so the INOUT
            // parameter goes in as 7 and comes back as 14.
            string shown = Run(Node("Procedures", "Procedure", "raise"), 1040, "10", "7");
            Assert.Contains("param: p_new Decimal InputOutput 7", shown);
            Assert.Contains("p_new\n14", shown);
        }

        // Show Script of a table reads its grants from informix.systabauth and prints them in Informix's form.
        [Fact]
        public void ShowTableScriptOnAnInformixConnectionPrintsItsIndexTriggerAndGrant()
        {
            // The script prints owner-qualified names in upper case, so the expected text uses the
            // owner upper-cased.
            string o = db.Owner.ToUpperInvariant();
            string shown = Run(Node("Tables", "Table", "emp"), 530);
            Assert.DoesNotContain("dialog:", shown);
            Assert.Contains("CREATE  INDEX " + o + ".EMP_NAME ON " + o + ".EMP (NAME DESC, EMPNO ASC)", shown);
            Assert.Contains("CREATE TRIGGER emp_ins BEFORE INSERT", shown);
            // The grant stands between lines that hold only "@".
            Assert.Contains("\n@\nGRANT SELECT ON " + o + ".EMP TO PUBLIC\n@\n", shown);
        }
    }
}
