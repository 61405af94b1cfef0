/*
 * Tests the provider rules that need no server: the table-type filter form, how VSCommand turns
 * result sets into tables, database and server discovery from an enumerated data-source table, and
 * which connection extension the manager picks for a platform and version. TableConnection and
 * TableCommand feed VSCommand from a DataSet. TestConnectionManager lists extension definitions
 * that all load RecordingConnection from this assembly, so a test reads the chosen signature
 * without opening anything. The static constructor prepares the registry, the trace and the locale
 * strings first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    // A driver connection and command that answer from a DataSet, for the rules that need no server.
    class TableConnection : DbConnection
    {
        public override string ConnectionString { get; set; } = "Server=host1:50000;Database=SAMPLE;Password=pw";
        public override string Database => "SAMPLE";
        public override string DataSource => "host1";
        public override string ServerVersion => "09.07.0000";
        public override ConnectionState State => ConnectionState.Open;
        public override void ChangeDatabase(string databaseName) { }
        public override void Close() { }
        public override void Open() { }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new NotSupportedException(); }
        protected override DbCommand CreateDbCommand() { throw new NotSupportedException(); }
    }

    class TableCommand : DbCommand
    {
        readonly DataSet results;
        /// <summary>
        /// DbParameterCollection is abstract, so the collection is borrowed from a SqlCommand.
        /// CreateDbParameter hands out SqlParameter to match it, since that collection takes only
        /// SqlParameter.
        /// </summary>
        readonly DbParameterCollection parameters = new SqlCommand().Parameters;
        /// <summary>
        /// Every command gets a TableConnection, so code that reads the command's connection finds
        /// one.
        /// </summary>
        public TableCommand(string text, DataSet results) { CommandText = text; this.results = results; DbConnection = new TableConnection(); }
        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection => parameters;
        protected override DbTransaction DbTransaction { get; set; }
        public override void Cancel() { }
        public override int ExecuteNonQuery() { return 0; }
        public override object ExecuteScalar() { return null; }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new SqlParameter(); }
        /// <summary>
        /// Each DataTable of the set comes back as one result set, in order. ExecuteScalar and
        /// ExecuteNonQuery answer null and 0.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return results.CreateDataReader(); }
    }

    // A connection extension that records what it was initialised with instead of opening a server.
    public class RecordingConnection : VSConnection
    {
        /// <summary>
        /// Keeps the provider and driver connection without opening anything, so tests can check
        /// which ones the manager passed in.
        /// </summary>
        public override void InitializeConnection(VSProvider vsProvider, DbConnection dbConnection)
        {
            VsProviderInst = vsProvider;
            DbConnectionInst = dbConnection;
        }

        public override FilterInfo SetFilterInfoFromVSCache(string connStr)
        {
            return null;
        }
    }

    // A connection manager of the tests' own, so the process-wide one keeps the product's extensions.
    class TestConnectionManager : VSConnectionManager
    {
        public TestConnectionManager(params string[] signatures)
        {
            // Each signature becomes a definition that loads RecordingConnection, so whatever the
            // manager picks is recorded instead of opened.
            ListOfExtensionsAvailable = signatures.Select(ProviderCoreTests.Definition).ToArray();
        }

        // Makes this the manager that providers use until the returned action puts the old one back.
        public Action Install()
        {
            // Swaps the shared manager field. Callers must run the returned action, in a finally,
            // or later tests keep this manager.
            VSConnectionManager old = manager;
            manager = this;
            return () => manager = old;
        }
    }

    public class ProviderCoreTests
    {
        static ProviderCoreTests()
        {
            PackageSetup.Tools();
            // The locale strings load once per process, from the directory above the test
            // binaries.
            if (CNLS.m_resource == null)
                CNLS.SetLocaleFileLocation(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..")));
        }

        /// <summary>
        /// Builds a table with columns A (int) and B (string); each row array must follow that
        /// order.
        /// </summary>
        static DataTable Table(string name, params object[][] rows)
        {
            DataTable t = new DataTable(name);
            t.Columns.Add("A", typeof(int));
            t.Columns.Add("B", typeof(string));
            foreach (object[] row in rows)
                t.Rows.Add(row);
            return t;
        }

        static DataSet Results(params DataTable[] tables)
        {
            DataSet ds = new DataSet();
            foreach (DataTable t in tables)
                ds.Tables.Add(t);
            return ds;
        }

        // ---- table-type filter dialog

        [Fact]
        public void EmptyTableTypeFilterTicksTheDefaultsAndWritesThemBack()
        {
            using (TableTypeForm form = new TableTypeForm())
            {
                form.setFilter("");
                // Each section's list ends with its platform in parentheses: T,H,S,U,N for LUW, T
                // for iSeries, and T,G,X,N for zOS.
                Assert.Equal("T,H,S,U,N(LUW),T(iSeries),T,G,X,N(zOS)", form.getFilterString());
            }
        }

        [Fact]
        public void TableTypeSectionsWithoutTLeaveNoEmptyEntries()
        {
            using (TableTypeForm form = new TableTypeForm())
            {
                form.setFilter("H,S(LUW),L,P(iSeries),G(zOS)");
                // The string is read into ticks and written back unchanged, so each section suffix
                // stays on the last entry of its section.
                Assert.Equal("H,S(LUW),L,P(iSeries),G(zOS)", form.getFilterString());
            }
        }

        [Fact]
        public void TableTypeSectionWithNothingTickedFallsBackToT()
        {
            using (TableTypeForm form = new TableTypeForm())
            {
                form.setFilter("U(LUW)");
                // Only the LUW section is given. iSeries and zOS have nothing ticked, so each is
                // written as T.
                Assert.Equal("U(LUW),T(iSeries),T(zOS)", form.getFilterString());
            }
        }

        // ---- command results

        [Fact]
        public void QueryResultSetsBecomeNumberedTables()
        {
            VSCommand cmd = new VSCommand(new TableCommand("SELECT A, B FROM T",
                Results(Table("x", new object[] { 1, "one" }), Table("y", new object[] { 2, "two" }, new object[] { 3, "three" }))));
            DataSet ds = cmd.GetDataSet();
            Assert.Equal(2, ds.Tables.Count);
            // Result sets x and y are renamed by position: the localised DATA_VIEW_RESULT text
            // followed by 0 and then 1.
            Assert.Equal(CNLS.loadString("DATA_VIEW_RESULT") + "0", ds.Tables[0].TableName);
            Assert.Equal(CNLS.loadString("DATA_VIEW_RESULT") + "1", ds.Tables[1].TableName);
            Assert.Equal(2, ds.Tables[1].Rows.Count);
            Assert.Equal("three", ds.Tables[1].Rows[1]["B"]);
        }

        [Fact]
        public void CallPutsEveryReturnedFieldIntoTheReturnValueTable()
        {
            VSCommand cmd = new VSCommand(new TableCommand("CALL APP.P1()", Results(Table("x", new object[] { 7, "seven" }))));
            DataSet ds = cmd.GetDataSet();
            DataTable ret = ds.Tables[CNLS.loadString("DATA_VIEW_RET_VAL")];
            Assert.NotNull(ret);
            // The CALL's single row (7, "seven") becomes one row per field in the
            // DATA_VIEW_RET_VAL table, each value as a string, so 7 turns into "7".
            Assert.Equal(new object[] { "7", "seven" }, ret.Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
        }

        [Fact]
        public void GetDataTableLoadsTheFirstResult()
        {
            DataTable dt = new VSCommand(new TableCommand("SELECT A, B FROM T", Results(Table("x", new object[] { 4, "four" })))).GetDataTable();
            Assert.Single(dt.Rows);
            // Here A stays an int, unlike the values in the CALL table.
            Assert.Equal(4, dt.Rows[0]["A"]);
        }

        // ---- discovery

        static DataTable Sources()
        {
            DataTable t = new DataTable();
            foreach (string c in new[] { "ServerName", "ServiceName", "DatabaseName", "DatabaseAlias", "DatabaseLocation" })
                t.Columns.Add(c);
            // HOST1's TOOLSDB has no service name; lookups and server names treat it as port
            // 50000.
            t.Rows.Add("HOST1", "50000", "SAMPLE", "SAMPLE", "REMOTE");
            t.Rows.Add("HOST1", "", "TOOLSDB", "TOOLSDB", "REMOTE");
            t.Rows.Add("HOST2", "50001", "OTHER", "OTHER", "REMOTE");
            // The LOCAL row has no server, and it is listed by its alias, LALIAS, not by its
            // database name.
            t.Rows.Add("", "", "LOCALDB", "LALIAS", "LOCAL");
            return t;
        }

        static string[] Names(DataSet ds)
        {
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => (string)r[0]).ToArray();
        }

        [Fact]
        public void DiscoveredDatabasesAreThoseOfTheServerAndPort()
        {
            VSDiscoveryDatabases disc = new VSDiscoveryDatabasesDefault(new VSProviderDefault());
            disc.DbDataSourcesTable = Sources();
            // host1:50000 matches HOST1 regardless of case. It takes SAMPLE, whose service is
            // 50000, and TOOLSDB, whose empty service counts as 50000; HOST2 is left out.
            Assert.Equal(new[] { "SAMPLE", "TOOLSDB" }, Names(disc.GetDiscoveredObjectDataSet("host1:50000")));
            // The second lookup reuses the enumerated table, which now belongs to a data set.
            Assert.Equal(new[] { "OTHER" }, Names(disc.GetDiscoveredObjectDataSet("HOST2:50001")));
        }

        [Fact]
        public void WithoutAServerOnlyLocalAliasesAreListed()
        {
            VSDiscoveryDatabases disc = new VSDiscoveryDatabasesDefault(new VSProviderDefault());
            disc.DbDataSourcesTable = Sources();
            Assert.Equal(new[] { "LALIAS" }, Names(disc.GetDiscoveredObjectDataSet("")));
        }

        [Fact]
        public void DiscoveredServersGetTheDefaultPort()
        {
            VSDiscoveryServers disc = new VSDiscoveryServersDefault(new VSProviderDefault());
            disc.DbDataSourcesTable = Sources();
            // There is one entry per row with a server: HOST1 appears twice, TOOLSDB's row gets
            // the default port, and the LOCAL row is dropped.
            Assert.Equal(new[] { "HOST1:50000", "HOST1:50000", "HOST2:50001" }, Names(disc.GetDiscoveredObjectDataSet()));
        }

        // ---- connection extension chosen by server signature

        internal static ExtensionDefinition Definition(string name)
        {
            // Every definition points at this test assembly and RecordingConnection, whatever
            // signature name it carries, so the name alone shows which one was chosen.
            string location = typeof(RecordingConnection).Assembly.Location;
            return new ExtensionDefinition
            {
                name = name,
                IBMAssemblyDefinition = new[] { new AssemblyDefinition { friendlyName = "coreTestConnections", name = Path.GetFileName(location), codebase = Path.GetDirectoryName(location), className = typeof(RecordingConnection).FullName } }
            };
        }

        static string Signature(string platform, string version, string invariantName = "IBM.Data.DB2")
        {
            // The manager knows six signatures, four DB2 and two Informix-family. A test passes in
            // the platform and version that a server reports.
            VSConnectionManager manager = new TestConnectionManager("DB2/LUW_09.05", "DB2/LUW_09.07", "DB2/ZOS_09.00", "DB2/ZOS_10.01", "INFORMIX_11.50", "IDS_11.70");
            VSProvider provider = new VSProviderDefault();
            provider.ExtensionName = invariantName;
            VSConnection conn = manager.GetConnection(platform, version, provider, new TableConnection());
            Assert.IsType<RecordingConnection>(conn);
            Assert.Same(provider, conn.VsProviderInst);
            Assert.NotNull(conn.ConnFilterInfo);
            // The chosen signature is the extension name of the connection that was made.
            return conn.ExtensionName;
        }

        [Fact]
        public void ExactServerSignatureIsUsed()
        {
            // 09.07.0003 matches DB2/LUW_09.07 by major and minor version; the fix-pack digits do
            // not count.
            Assert.Equal("DB2/LUW_09.07", Signature("DB2/LINUXX8664", "09.07.0003"));
        }

        [Fact]
        public void MinorVersionStepsDownToTheNearestSignature()
        {
            // DB2/NT 09.06 has no signature of its own, so it steps down to 09.05, not up to
            // 09.07.
            Assert.Equal("DB2/LUW_09.05", Signature("DB2/NT", "09.06.0000"));
        }

        [Fact]
        public void UnknownVersionFallsBackToThePlatformDefault()
        {
            // 08.02 is below every LUW signature, so the platform default, DB2/LUW_09.07, is used.
            Assert.Equal("DB2/LUW_09.07", Signature("DB2/LINUX", "08.02.0000"));
            // With the DB2 provider, IDS 11.50 gets IDS_11.70 even though INFORMIX_11.50 names
            // that version, so the provider's name picks the family first.
            Assert.Equal("IDS_11.70", Signature("IDS/UNIX64", "11.50.0000"));
        }

        [Fact]
        public void InformixProviderUsesTheInformixSignature()
        {
            Assert.Equal("INFORMIX_11.50", Signature("IDS/UNIX64", "11.50.0000", "IBM.Data.Informix"));
            // With the Informix provider, 11.70 also gets INFORMIX_11.50, the only signature
            // listed under that name.
            Assert.Equal("INFORMIX_11.50", Signature("IDS/UNIX64", "11.70.0000", "IBM.Data.Informix"));
        }

        [Fact]
        public void ZosFixPackMapsToAnEarlierRelease()
        {
            // z/OS 09.01.0004 maps down to DB2/ZOS_09.00.
            Assert.Equal("DB2/ZOS_09.00", Signature("DB2/ZOS", "09.01.0004"));
        }

        [Fact]
        public void EveryConnectionGetsItsOwnExtensionInstance()
        {
            VSConnectionManager manager = new TestConnectionManager("DB2/LUW_09.07");
            VSProvider provider = new VSProviderDefault();
            provider.ExtensionName = "IBM.Data.DB2";
            TableConnection a = new TableConnection(), b = new TableConnection();
            VSConnection first = manager.GetConnection("DB2/NT", "09.07.0000", provider, a);
            VSConnection second = manager.GetConnection("DB2/NT", "09.07.0000", provider, b);
            // Two connections with the same signature get separate extension objects, each holding
            // its own driver connection.
            Assert.NotSame(first, second);
            Assert.Same(a, first.DbConnectionInst);
        }

        [Fact]
        public void ConnectionMadeFromADataConnKeepsIt()
        {
            // CreateConnection goes through the shared manager. The test manager is therefore
            // installed here and restored in finally, even when an assertion fails.
            Action restore = new TestConnectionManager("DB2/LUW_09.07").Install();
            try
            {
                VSProvider provider = new VSProviderDefault();
                provider.ExtensionName = "IBM.Data.DB2";
                DataConn dataConn = new DataConn("test", "DB2/NT", "09.07.0000", "Server=127.0.0.1:50000;Database=SAMPLE", "IBM.Data.DB2");
                VSConnection conn = provider.CreateConnection(dataConn);
                Assert.Same(dataConn, conn.DataConn);
                Assert.Equal("DB2/LUW_09.07", conn.ExtensionName);
                // The driver connection is built from the DataConn's connection string.
                Assert.Contains("SAMPLE", conn.DbConnectionInst.ConnectionString);
            }
            finally
            {
                restore();
            }
        }

        [Fact]
        public void UnknownProviderNameGivesNoProvider()
        {
            // An invariant name that no provider registers gives null, not an exception.
            Assert.Null(ProviderManager.GetManager().GetProvider("No.Such.Provider"));
        }
    }
}
