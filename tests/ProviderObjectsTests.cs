/*
 * Tests of the code that turns database objects into DDL, comments, show scripts, catalog filters,
 * resolved identifiers and web-service parameter data, all without a database server. Conn wraps
 * an unopened DB2Connection in a VSConnection whose DataConn points back at it. Details builds an
 * object of the requested type from one XML row, the same way one is built from server results.
 * The VS* classes then produce SQL text from these objects. Expected strings fix the exact CRLF
 * line ends, tabs and "@" separator lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;
using IBM.Data.DB2;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;
using Microsoft.VisualStudio.Data;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    public class ProviderObjectsTests
    {
        // The string table ships beside the product's folder (msg/en_US), where the package's registration points.
        static ProviderObjectsTests()
        {
            // Trace is initialized first. The locale location is set only while CNLS.m_resource is
            // still null, so a message table that is already loaded is kept. The location is the
            // parent of the test binary's folder.
            VSTrace.InitializeTrace();
            if (CNLS.m_resource == null)
                CNLS.SetLocaleFileLocation(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..")));
        }

        // A provider connection over an unopened driver connection: enough for the rules that need no server.
        static VSConnection Conn(string platform = "UW")
        {
            var c = new VSConnection();
            // The DB2Connection has no connection string and is never opened.
            c.DbConnectionInst = new DB2Connection();
            // VsConnInst points the DataConn back at c, so each of the two objects can reach the
            // other. The platform argument is passed through here; the filter tests use it to pick
            // the "IDS" rules.
            c.DataConn = new DataConn("test", platform, "09.07", "Server=127.0.0.1:50000;Database=TESTDB", "IBM.Data.DB2") { VsConnInst = c };
            return c;
        }

        // An object as the providers make it: from its row in the details XML (under NewDataSet, as read from the
        // server), under the connection's DataConn.
        static T Details<T>(VSConnection c, string row)
        {
            // The row element is named after the type's simple name (<Table>, <View>). The
            // TABSCHEMA of APP is always added first, so every object built here is in schema APP.
            string type = typeof(T).Name;
            XPathNavigator details = new XPathDocument(new StringReader("<NewDataSet><" + type + "><TABSCHEMA>APP</TABSCHEMA>" + row + "</" + type + "></NewDataSet>")).CreateNavigator();
            // Activator picks the type's constructor that takes the row node and the DataConn; the
            // node passed is the row element under NewDataSet.
            return (T)Activator.CreateInstance(typeof(T), details.SelectSingleNode("NewDataSet/" + type), c.DataConn);
        }

        [Fact]
        public void CreateTableListsTheColumnsOfTheDetailsInColumnOrder()
        {
            var c = Conn();
            // The columns are given out of order (COLNO 1 before 0), but the DDL lists A first, so
            // columns are ordered by COLNO. DECIMAL with LENGTH 9 and SCALE 2 gives DECIMAL(9, 2);
            // NULLS N adds NOT NULL and Y adds nothing.
            var t = Details<Table>(c, "<TABNAME>T1</TABNAME><COLUMNS>"
                + "<COLUMN><COLNO>1</COLNO><COLNAME>B</COLNAME><TYPENAME>DECIMAL</TYPENAME><LENGTH>9</LENGTH><SCALE>2</SCALE><NULLS>N</NULLS></COLUMN>"
                + "<COLUMN><COLNO>0</COLNO><COLNAME>A</COLNAME><TYPENAME>INTEGER</TYPENAME><NULLS>Y</NULLS></COLUMN></COLUMNS>");
            Assert.Equal("CREATE TABLE APP.T1 (\r\n\tA INTEGER, \r\n\tB DECIMAL(9, 2) NOT NULL)", new VSTable(c).GetCreateDDL(t));
        }

        [Fact]
        public void CreateTableWithoutColumnsFailsWithThePartialStatement()
        {
            var c = Conn();
            // With no COLUMNS element, GetCreateDDL throws VSCreateDDLException, and its DDL
            // property carries the statement built so far with an empty column list.
            var e = Assert.Throws<VSCreateDDLException>(() => new VSTable(c).GetCreateDDL(Details<Table>(c, "<TABNAME>T1</TABNAME>")));
            Assert.Equal("CREATE TABLE APP.T1 ()", e.DDL);
        }

        [Fact]
        public void TableCommentsGiveOneCommentOnPerTableAndColumns()
        {
            var c = Conn();
            var t = Details<Table>(c, "<TABNAME>T1</TABNAME><REMARKS>it's</REMARKS><COLUMNS>"
                + "<COLUMN><COLNO>0</COLNO><COLNAME>A</COLNAME><TYPENAME>INTEGER</TYPENAME><REMARKS>first</REMARKS></COLUMN>"
                + "<COLUMN><COLNO>1</COLNO><COLNAME>B</COLNAME><TYPENAME>INTEGER</TYPENAME></COLUMN></COLUMNS>");
            // The table remark "it's" has its quote doubled to 'it''s'. Only column A has REMARKS,
            // so it is the only column in the column comment statement; B adds nothing.
            Assert.Equal("COMMENT ON TABLE APP.T1 IS 'it''s'\r\n@\r\n\r\n@\r\nCOMMENT ON  APP.T1 (A IS 'first')\r\n@\r\n",
                new VSTable(c).GetComments(t));
        }

        [Fact]
        public void TableShowScriptDropsCommentedOutThenCreates()
        {
            var c = Conn();
            var t = Details<Table>(c, "<TABNAME>T1</TABNAME><COLUMNS><COLUMN><COLNO>0</COLNO><COLNAME>A</COLNAME><TYPENAME>INTEGER</TYPENAME></COLUMN></COLUMNS>");
            Assert.Equal("DROP TABLE APP.T1", new VSTable(c).GetDropDDL(t));
            // The show script opens with the separator statement, turns errors off, and runs the
            // drop only as a comment, so it does not run. It then turns errors back on and ends
            // with the CREATE between separator lines.
            Assert.Equal("-- <ScriptOptions statementSeparator=\"@\"/>\r\n"
                + "-- <ScriptOptions errors=\"off\"/>\r\n@\r\n-- DROP TABLE APP.T1\r\n@\r\n-- <ScriptOptions errors=\"on\"/>\r\n"
                + "\r\n@\r\nCREATE TABLE APP.T1 (\r\n\tA INTEGER)\r\n@\r\n", new VSTable(c).GenerateShowScript(t));
        }

        [Fact]
        public void DropViewEndsWithTheSeparatorAndItsShowScriptDropIsCommentedOut()
        {
            var c = Conn();
            var v = Details<View>(c, "<TABNAME>V1</TABNAME>");
            Assert.Equal("DROP VIEW APP.V1\r\n@", new VSView(c).GetDropDDL(v));
            // GetDropSource wraps the drop in the same errors off/on lines as the table script,
            // but without the separator statement.
            Assert.Equal("-- <ScriptOptions errors=\"off\"/>\r\n@\r\n-- DROP VIEW APP.V1\r\n@\r\n-- <ScriptOptions errors=\"on\"/>\r\n",
                new VSView(c).GetDropSource(v));
        }

        [Fact]
        public void ShowScriptWrappersUseTheSeparatorAndTurnErrorsBackOn()
        {
            // These three helpers build the pieces that the table and view show scripts are made
            // from.
            Assert.Equal("-- <ScriptOptions statementSeparator=\"@\"/>\r\n", VSProviderUtil.GenerateSeparatorStatement());
            Assert.Equal("\r\n@\r\nCREATE VIEW V AS X\r\n@\r\n", VSProviderUtil.GenerateCreate("CREATE VIEW V AS X"));
            Assert.EndsWith("-- <ScriptOptions errors=\"on\"/>\r\n", VSProviderUtil.GenerateDrop("DROP VIEW V"));
        }

        static VSFilter Filter(string platform = "UW")
        {
            // Builds a filter over a VSTable whose connection uses the given platform.
            return new VSFilter(new VSTable(Conn(platform)));
        }

        [Fact]
        public void FilterPrefixesTheNameAndExcludesSystemSchemas()
        {
            var f = Filter();
            // The name filter becomes a prefix match on RTRIM(TABNAME): "O'N" has its quote
            // doubled and '%' appended. By default the filter also excludes schemas starting with
            // SYS.
            f.Filter = "O'N";
            Assert.Equal(" where RTRIM(TABNAME) like 'O''N%' and TABSCHEMA not like 'SYS%'", f.GetFilterString("TABSCHEMA", "TABNAME"));
            f.Filter = null;
            // With no name filter, only the system-schema exclusion is left, and it ends with a
            // trailing space.
            Assert.Equal(" where TABSCHEMA not like 'SYS%' ", f.GetFilterString("TABSCHEMA", "TABNAME"));
        }

        [Fact]
        public void FilterOnInformixExcludesLowerCaseSystemNames()
        {
            // On "IDS" the exclusion applies to the name column with lower-case 'sys%', not to the
            // schema column.
            Assert.Equal(" where TABNAME not like 'sys%' ", Filter("IDS").GetFilterString("TABSCHEMA", "TABNAME"));
        }

        [Fact]
        public void FilterTurnsASchemaListIntoAlternatives()
        {
            var f = Filter();
            f.Filter = "EMP";
            f.SchemaFilter = "APP";
            // The schema filter is added as a parenthesized prefix match after the name match; a
            // single schema gives one alternative.
            Assert.Equal(" where RTRIM(TABNAME) like 'EMP%' and ( RTRIM(TABSCHEMA) like 'APP%')", f.GetFilterString("TABSCHEMA", "TABNAME"));
        }

        [Fact]
        public void ExactFilterMatchesWholeNamesWithAnd()
        {
            var f = Filter();
            f.Filter = "T1";
            f.SchemaFilter = "APP";
            // With exact set to true, the clause starts with " and", uses no '%' or parentheses,
            // and adds no system-schema exclusion.
            Assert.Equal(" and RTRIM(TABNAME) like 'T1' and RTRIM(TABSCHEMA) like 'APP'", f.GetFilterString("TABSCHEMA", "TABNAME", true));
            f.Filter = f.SchemaFilter = null;
            f.ExcludeSystemSchemas = false;
            // When no filters are set and exclusion is off, there is nothing to add, and the exact
            // form is null rather than an empty string.
            Assert.Null(f.GetFilterString("TABSCHEMA", "TABNAME", true));
        }

        static DataObjectIdentifierResolver Resolver(VSConnection c)
        {
            // The resolver type is looked up by its full name in the VSTable assembly and built
            // through reflection with the connection.
            return (DataObjectIdentifierResolver)Activator.CreateInstance(
                typeof(VSTable).Assembly.GetType("IBM.Data.Tools.Provider.Common.VSSqlIdentifierResolver"), c);
        }

        [Fact]
        public void ExpandKeepsAGivenSchemaAndPadsByType()
        {
            var r = Resolver(Conn());
            // Identifiers that already have every part come back unchanged: three parts for Column
            // and four for IndexColumn.
            Assert.Equal(new object[] { "S", "T", "C" }, r.ExpandIdentifier("Column", new object[] { "S", "T", "C" }, false));
            Assert.Equal(new object[] { "S", "T", "I", "C" }, r.ExpandIdentifier("IndexColumn", new object[] { "S", "T", "I", "C" }, false));
        }

        [Fact]
        public void ExpandFillsAMissingSchemaFromTheConnection()
        {
            // Clears the static finalStr of DB2ObjectIdentifierConverter so that a name left there
            // by the converter tests does not carry into this expansion. The ?. makes this do
            // nothing if the field is not found.
            typeof(DB2ObjectIdentifierConverter).GetField("finalStr", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)?.SetValue(null, null);
            var c = Conn();
            c.CurrentSchema = "CUR";
            // The Column identifier has no schema part, so CurrentSchema "CUR" is put in front,
            // giving three parts.
            Assert.Equal(new object[] { "CUR", "ZZT", "C" }, Resolver(c).ExpandIdentifier("Column", new object[] { "ZZT", "C" }, false));
            c.CurrentSchema = null;
            c.DefaultUserID = "USR";
            // With CurrentSchema null, a null schema slot is filled from DefaultUserID. The names
            // ZZT and ZZU appear in no other test.
            Assert.Equal(new object[] { "USR", "ZZU" }, Resolver(c).ExpandIdentifier("View", new object[] { null, "ZZU" }, false));
        }

        // A WSDL of two operations whose bindings name different body namespaces.
        [Fact]
        public void WebServiceOperationIsReadWithItsOwnBinding()
        {
            // Builds a binding operation whose soap:body namespace is "urn:" plus the operation
            // name, so each operation has a different namespace.
            string op(string name) =>
                "<wsdl:operation name='" + name + "'><soap:operation soapAction='" + name + "'/>" +
                "<wsdl:input><soap:body use='literal' namespace='urn:" + name + "'/></wsdl:input>" +
                "<wsdl:output><soap:body use='literal' namespace='urn:" + name + "'/></wsdl:output></wsdl:operation>";
            // The WSDL is written to a random temp file because Initialize reads it from a path.
            string wsdl = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".wsdl");
            // Both portType operations share the In and Out messages, so only the binding tells
            // them apart; "first" comes before "second" in the binding.
            File.WriteAllText(wsdl,
                "<wsdl:definitions xmlns:wsdl='http://schemas.xmlsoap.org/wsdl/' xmlns:soap='http://schemas.xmlsoap.org/wsdl/soap/' " +
                "xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:tns='urn:svc' targetNamespace='urn:svc'>" +
                "<wsdl:message name='In'><wsdl:part name='n' type='xsd:int'/></wsdl:message><wsdl:message name='Out'><wsdl:part name='r' type='xsd:int'/></wsdl:message>" +
                "<wsdl:portType name='PT'>" + "<wsdl:operation name='first'><wsdl:input message='tns:In'/><wsdl:output message='tns:Out'/></wsdl:operation>" +
                "<wsdl:operation name='second'><wsdl:input message='tns:In'/><wsdl:output message='tns:Out'/></wsdl:operation></wsdl:portType>" +
                "<wsdl:binding name='B' type='tns:PT'><soap:binding style='rpc' transport='http://schemas.xmlsoap.org/soap/http'/>" + op("first") + op("second") + "</wsdl:binding>" +
                "<wsdl:service name='S'><wsdl:port name='P' binding='tns:B'><soap:address location='http://localhost/s'/></wsdl:port></wsdl:service></wsdl:definitions>");
            var consumer = new IBM.Data.Tools.WebService.Common.IBMWebServiceConsumer(Conn());
            consumer.Initialize(wsdl);
            // Asking for "second" must give its own namespace for both input and output, not the
            // one of "first", which comes earlier in the document.
            consumer.InitializeParamInfo("second");
            Assert.Equal("urn:second", consumer.InpNamspace);
            Assert.Equal("urn:second", consumer.OutNamspace);
            File.Delete(wsdl);
        }
    }
}
