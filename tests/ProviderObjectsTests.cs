using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using IBM.Data.DB2;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;
using Microsoft.VisualStudio.Data;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    // Design objects as the (absent) designers would hand them to the providers.
    class DesignColumn : ITableColumn
    {
        public string Name { get; set; }
        public string Type;
        public string Comment { get; set; }
        public string ActionFlag { get; set; }
        public string GetString(VSConnection conn, out string error) { error = null; return Name + " " + Type; }
    }

    class DesignTable : Core, ITable
    {
        public string SchemaName { get; set; }
        public string TableSpace { get; set; }
        public SortedList ListOfColumns { get; } = new SortedList();
        public IPrimaryKey PrimaryKeyProp => null;
        public SortedList UniqueKeyListProp => null;
        public SortedList ForeignKeyListProp => null;
        public SortedList CheckConstraintListProp { get; set; }
        public List<ITrigger> ListOfTriggers => null;
        public List<IIndex> ListOfIndexes => null;
        public List<IPrivilege> ListOfPrivileges => null;
    }

    class DesignView : Core, IView
    {
        public string SchemaName { get; set; }
        public string SQL { get; set; }
        public string Checkoption { get; set; }
        public List<ITrigger> ListOfTriggers => null;
        public List<IPrivilege> ListOfPrivileges => null;
    }

    public class ProviderObjectsTests
    {
        // The string table ships beside the product's folder (msg/en_US), where the package's registration points.
        static ProviderObjectsTests()
        {
            VSTrace.InitializeTrace();
            if (CNLS.m_resource == null)
                CNLS.SetLocaleFileLocation(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..")));
        }

        // A provider connection over an unopened driver connection: enough for the rules that need no server.
        static VSConnection Conn(string platform = "UW")
        {
            var c = new VSConnection();
            c.DbConnectionInst = new DB2Connection();
            c.DataConn = new DataConn("test", platform, "09.07", "Server=127.0.0.1:50000;Database=TESTDB", "IBM.Data.DB2") { VsConnInst = c };
            return c;
        }

        static DesignTable Table(VSConnection c, params string[] cols)
        {
            var t = new DesignTable { Name = "T1", SchemaName = "APP", Parent = c.DataConn };
            for (int i = 0; i < cols.Length; i++)
                t.ListOfColumns.Add(i, new DesignColumn { Name = cols[i], Type = "INTEGER" });
            return t;
        }

        [Fact]
        public void CreateTableListsTheColumnsOfTheDesignObject()
        {
            var c = Conn();
            Assert.Equal("CREATE TABLE APP.T1 (\r\n\tA INTEGER, \r\n\tB INTEGER)", new VSTable(c).GetCreateDDL(Table(c, "A", "B")));
        }

        [Fact]
        public void CreateTableWithoutColumnsFailsWithThePartialStatement()
        {
            var c = Conn();
            var e = Assert.Throws<VSCreateDDLException>(() => new VSTable(c).GetCreateDDL(Table(c)));
            Assert.Equal("CREATE TABLE APP.T1 ()", e.DDL);
        }

        [Fact]
        public void TableCommentsGiveOneCommentOnPerTableAndColumns()
        {
            var c = Conn();
            var t = Table(c, "A", "B");
            t.Comment = "it's";
            ((DesignColumn)t.ListOfColumns[0]).Comment = "first";
            t.CheckConstraintListProp = new SortedList();
            Assert.Equal("COMMENT ON TABLE APP.T1 IS 'it''s'\r\n@\r\n\r\n@\r\nCOMMENT ON  APP.T1 (A IS 'first')\r\n@\r\n",
                new VSTable(c).GetComments(t));
        }

        [Fact]
        public void TableShowScriptDropsCommentedOutThenCreates()
        {
            var c = Conn();
            var t = Table(c, "A");
            Assert.Equal("DROP TABLE APP.T1", new VSTable(c).GetDropDDL(t));
            Assert.Equal("-- <ScriptOptions statementSeparator=\"@\"/>\r\n"
                + "-- <ScriptOptions errors=\"off\"/>\r\n@\r\n-- DROP TABLE APP.T1\r\n@\r\n-- <ScriptOptions errors=\"on\"/>\r\n"
                + "\r\n@\r\nCREATE TABLE APP.T1 (\r\n\tA INTEGER)\r\n@\r\n", new VSTable(c).GenerateShowScript(t));
        }

        [Fact]
        public void CreateViewAddsTheCheckOption()
        {
            var c = Conn();
            var v = new DesignView { Name = "V1", SchemaName = "APP", SQL = "SELECT * FROM APP.T1", Checkoption = "cascaded", Parent = c.DataConn };
            Assert.Equal("CREATE VIEW APP.V1 AS SELECT * FROM APP.T1 WITH CASCADED  CHECK OPTION", new VSView(c).GetCreateDDL(v));
            v.Checkoption = "NONE";
            Assert.Equal("CREATE VIEW APP.V1 AS SELECT * FROM APP.T1", new VSView(c).GetCreateDDL(v));
        }

        [Fact]
        public void DropViewEndsWithTheSeparatorAndItsShowScriptDropIsCommentedOut()
        {
            var c = Conn();
            var v = new DesignView { Name = "V1", SchemaName = "APP", Parent = c.DataConn };
            Assert.Equal("DROP VIEW APP.V1\r\n@", new VSView(c).GetDropDDL(v));
            Assert.Equal("-- <ScriptOptions errors=\"off\"/>\r\n@\r\n-- DROP VIEW APP.V1\r\n@\r\n-- <ScriptOptions errors=\"on\"/>\r\n",
                new VSView(c).GetDropSource(v));
        }

        [Fact]
        public void ShowScriptWrappersUseTheSeparatorAndTurnErrorsBackOn()
        {
            Assert.Equal("-- <ScriptOptions statementSeparator=\"@\"/>\r\n", VSProviderUtil.GenerateSeparatorStatement());
            Assert.Equal("\r\n@\r\nCREATE VIEW V AS X\r\n@\r\n", VSProviderUtil.GenerateCreate("CREATE VIEW V AS X"));
            Assert.EndsWith("-- <ScriptOptions errors=\"on\"/>\r\n", VSProviderUtil.GenerateDrop("DROP VIEW V"));
        }

        static VSFilter Filter(string platform = "UW")
        {
            return new VSFilter(new VSTable(Conn(platform)));
        }

        [Fact]
        public void FilterPrefixesTheNameAndExcludesSystemSchemas()
        {
            var f = Filter();
            f.Filter = "O'N";
            Assert.Equal(" where RTRIM(TABNAME) like 'O''N%' and TABSCHEMA not like 'SYS%'", f.GetFilterString("TABSCHEMA", "TABNAME"));
            f.Filter = null;
            Assert.Equal(" where TABSCHEMA not like 'SYS%' ", f.GetFilterString("TABSCHEMA", "TABNAME"));
        }

        [Fact]
        public void FilterOnInformixExcludesLowerCaseSystemNames()
        {
            Assert.Equal(" where TABNAME not like 'sys%' ", Filter("IDS").GetFilterString("TABSCHEMA", "TABNAME"));
        }

        [Fact]
        public void FilterTurnsASchemaListIntoAlternatives()
        {
            var f = Filter();
            f.Filter = "EMP";
            f.SchemaFilter = "APP";
            Assert.Equal(" where RTRIM(TABNAME) like 'EMP%' and ( RTRIM(TABSCHEMA) like 'APP%')", f.GetFilterString("TABSCHEMA", "TABNAME"));
        }

        [Fact]
        public void ExactFilterMatchesWholeNamesWithAnd()
        {
            var f = Filter();
            f.Filter = "T1";
            f.SchemaFilter = "APP";
            Assert.Equal(" and RTRIM(TABNAME) like 'T1' and RTRIM(TABSCHEMA) like 'APP'", f.GetFilterString("TABSCHEMA", "TABNAME", true));
            f.Filter = f.SchemaFilter = null;
            f.ExcludeSystemSchemas = false;
            Assert.Null(f.GetFilterString("TABSCHEMA", "TABNAME", true));
        }

        static DataObjectIdentifierResolver Resolver(VSConnection c)
        {
            return (DataObjectIdentifierResolver)Activator.CreateInstance(
                typeof(VSTable).Assembly.GetType("IBM.Data.Tools.Provider.Common.VSSqlIdentifierResolver"), c);
        }

        [Fact]
        public void ExpandKeepsAGivenSchemaAndPadsByType()
        {
            var r = Resolver(Conn());
            Assert.Equal(new object[] { "S", "T", "C" }, r.ExpandIdentifier("Column", new object[] { "S", "T", "C" }, false));
            Assert.Equal(new object[] { "S", "T", "I", "C" }, r.ExpandIdentifier("IndexColumn", new object[] { "S", "T", "I", "C" }, false));
        }

        [Fact]
        public void ExpandFillsAMissingSchemaFromTheConnection()
        {
            typeof(DB2ObjectIdentifierConverter).GetField("gu", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)?.SetValue(null, null);
            var c = Conn();
            c.CurrentSchema = "CUR";
            Assert.Equal(new object[] { "CUR", "ZZT", "C" }, Resolver(c).ExpandIdentifier("Column", new object[] { "ZZT", "C" }, false));
            c.CurrentSchema = null;
            c.DefaultUserID = "USR";
            Assert.Equal(new object[] { "USR", "ZZU" }, Resolver(c).ExpandIdentifier("View", new object[] { null, "ZZU" }, false));
        }
    }
}
