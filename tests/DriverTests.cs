using System.Data;
using System.Data.Common;
using System.Linq;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    // Through the project's code, over the driver stand-in (factory registered in App.config) and the database
    // server that stubs/db-server.sh starts (.ci/run starts it before the tests).
    public class DriverTests
    {
        public DriverTests()
        {
            // The trace is started for each test instance before any VSCommand is made.
            VSTrace.InitializeTrace();
        }

        static VSCommand Command(string sql, params object[] values)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory("IBM.Data.DB2");
            DbConnection conn = factory.CreateConnection();
            conn.ConnectionString = "Server=127.0.0.1:50000;Database=SAMPLE;UID=db2test;PWD=db2test";
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            foreach (object value in values)
            {
                DbParameter p = factory.CreateParameter();
                p.Value = value;
                cmd.Parameters.Add(p);
            }
            return new VSCommand(cmd);
        }

        [Fact]
        public void FailingStatementIsReportedAsCommandException()
        {
            // The provider's error for the missing table must come out as VSCommandException.
            Assert.Throws<VSCommandException>(() => Command("SELECT * FROM NOSUCH.NOTABLE").GetDataTable());
        }

        [Fact]
        public void DiscoveryListsTheDatabasesOfTheServer()
        {
            // Discovery by host, port, user and password gives a DataSet whose first table has a
            // DbName column.
            DataSet ds = new VSDiscoveryDatabases(new VSProviderDefault()).GetDiscoveredObjectDataSet("127.0.0.1", "50000", "db2test", "db2test");
            Assert.Contains("SAMPLE", ds.Tables[0].Rows.Cast<DataRow>().Select(r => r["DbName"]));
            VSDiscoveryDatabases discovery = new VSDiscoveryDatabases(new VSProviderDefault());
            Assert.Contains("SAMPLE", discovery.GetDiscoveredObject("127.0.0.1", "50000", "db2test", "db2test"));
            // Host alone finds SAMPLE too; an unknown host gives an empty result.
            Assert.Contains("SAMPLE", new VSDiscoveryDatabases(new VSProviderDefault()).GetDiscoveredObject("127.0.0.1"));
            Assert.Empty(new VSDiscoveryDatabases(new VSProviderDefault()).GetDiscoveredObject("otherhost"));
        }

        // Each call in a transaction ends it, so the same command runs in a new one the next time.
        [Fact]
        public void CommandRunsInATransactionAgainAfterOneHasEnded()
        {
            VSCommand cmd = Command("SELECT 1");
            Assert.Equal(1, cmd.GetDataTable(VSTransactionOption.Commit).Rows.Count);
            // A second Commit call on the same command must still succeed and return its one row.
            Assert.Equal(1, cmd.GetDataTable(VSTransactionOption.Commit).Rows.Count);
            // A schema read comes between, and the Rollback run after it must again return one
            // row.
            cmd.GetSchemaDataSet(CommandBehavior.Default);
            Assert.Equal(1, cmd.GetDataTable(VSTransactionOption.Rollback).Rows.Count);
        }
    }
}
