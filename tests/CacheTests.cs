/*
 * Tests the XML cache that keeps database connections, their filters, object lists, object details
 * and routine sources. CacheXmlTests works on its own XmlDocuments and temporary files and calls
 * the helpers directly: connection records, splitting and merging passwords, tools settings, XPath
 * quoting, option merging and unique file names. CacheModelTests drives Model, whose document is
 * the static CacheUtil.domInstance. Each of those tests resets it through Fresh, usually adds a
 * connection, then stores and reads through Model. Files saved under the folder the static
 * constructor sets up outlive Fresh, so a later Fresh in a test checks what is loaded back from
 * disk.
 */
using System.IO;
using System.Xml;
using System;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.VSCache;
using IBM.Data.Tools.db2vcxml;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    /// <summary>
    /// Each test here builds its own document or folder, so none of them shares state with the
    /// Model tests.
    /// </summary>
    public class CacheXmlTests
    {
        /// <summary>
        /// Appends one CACHECONNECTION element under the document's root and fills it through
        /// ConnectionXml.writeConnection, from a DB2ConnectionInfo named by the key with a fixed
        /// connection string and platform. Called twice on one document it leaves two sibling
        /// records, which the password test needs. The node is passed by ref, so the node returned
        /// is whatever writeConnection leaves in the variable.
        /// </summary>
        static XmlNode Connection(XmlDocument doc, string key, string password)
        {
            // An XmlDocument takes at most one document element and AppendChild throws on a
            // second, so only the first call creates the root and later calls reuse it.
            if (doc.DocumentElement == null)
                doc.AppendChild(doc.CreateElement("root"));
            XmlNode node = doc.DocumentElement.AppendChild(doc.CreateElement("CACHECONNECTION"));
            DB2ConnectionInfo info = new DB2ConnectionInfo();
            info.setName(key);
            info.setConnString("Server=localhost:50000;Database=SAMPLE;UID=u");
            info.setPassword(password);
            info.setPlatform(DbPlatformName.UDB_LUW);
            ConnectionXml.writeConnection(doc, info, ref node);
            return node;
        }

        [Fact]
        public void ConnectionRecordReadsBackFromItsNode()
        {
            XmlDocument doc = new XmlDocument();
            // The record is read back from the node Connection returned; name, connection string
            // and platform must match what was written.
            DB2ConnectionInfo back = ConnectionXml.readConnection(Connection(doc, "ToolsOptions=abc", "pw"));
            Assert.Equal("ToolsOptions=abc", back.getName());
            Assert.Equal("Server=localhost:50000;Database=SAMPLE;UID=u", back.getConnString());
            Assert.Equal(DbPlatformName.UDB_LUW, back.getPlatform());
            // The root element is not a connection record, so readConnection is expected to give
            // null for it.
            Assert.Null(ConnectionXml.readConnection(doc.DocumentElement));
        }

        [Fact]
        public void PasswordsAreKeptApartFromTheXmlAndMergedBack()
        {
            XmlDocument doc = new XmlDocument();
            // One record with a password and one with an empty password, under the same root.
            Connection(doc, "Database=A;Server=h", "secret");
            Connection(doc, "ToolsOptions=b", "");
            string passwords;
            XMLHandler.removePasswordsFromXml(ref doc, out passwords);
            Assert.DoesNotContain("secret", doc.OuterXml);
            // The string starts with the line dummypassword, then holds one line per record that
            // had a password, written as key, semicolon, password: key "Database=A;Server=h" and
            // password "secret" give "Database=A;Server=h;secret". The record whose password was
            // empty adds no line.
            Assert.Equal("dummypassword\nDatabase=A;Server=h;secret\n", passwords);

            // The same string is parsed back into the document passed by ref; the first record,
            // the one that had the password, must get it back in its PASSWORD attribute.
            Assert.True(ConnectionXml.restorePasswords(passwords, ref doc));
            Assert.Equal("secret", ((XmlElement)doc.DocumentElement.FirstChild).GetAttribute("PASSWORD"));
        }

        [Fact]
        public void ToolsSettingIsStoredInTheCacheDocument()
        {
            XmlDocument doc = new XmlDocument();
            // The settings are kept inside this document, so it needs a root element before the
            // first set.
            doc.AppendChild(doc.CreateElement("root"));
            string val;
            // Nothing is stored yet, so the get reports false; the out value is not looked at.
            Assert.False(ToolsSettingUtil.getToolsSetting("SERVERS", doc, out val));
            Assert.True(ToolsSettingUtil.setToolsSetting("SERVERS", "one", ref doc));
            // Setting the same name a second time must succeed too, and the get below must return
            // the later value.
            Assert.True(ToolsSettingUtil.setToolsSetting("SERVERS", "two", ref doc));
            Assert.True(ToolsSettingUtil.getToolsSetting("SERVERS", doc, out val));
            Assert.Equal("two", val);
        }

        [Fact]
        public void QuoteIsChosenSoTheXPathLiteralStaysClosed()
        {
            string quote;
            // The mark delimits an XPath 1.0 string literal, which has no escape: a value without
            // a double quote gets the double quote, and a value containing one gets the
            // apostrophe, since a double quote inside would end the literal early.
            XmlHelper.getValidQuotationMarks("plain", out quote);
            Assert.Equal("\"", quote);
            XmlHelper.getValidQuotationMarks("say \"hi\"", out quote);
            Assert.Equal("'", quote);
        }

        [Fact]
        public void RebuiltUserOptionsKeepTheEarlierValues()
        {
            XmlDocument oldOptions = new XmlDocument(), newOptions = new XmlDocument();
            // The old options carry values; the new layout has the same elements plus an attribute
            // on A, an extra D under B and an extra E.
            oldOptions.LoadXml("<SHOWMSG><A>5</A><B><C>x</C></B></SHOWMSG>");
            newOptions.LoadXml("<SHOWMSG><A label='a'/><B><C/><D/></B><E/></SHOWMSG>");
            // Values go from oldOptions into newOptions, the document checked afterwards: A keeps
            // 5 although its element gained an attribute, and B/C keeps x at its nested path.
            XmlHelper.mergeOptions(oldOptions, newOptions);
            Assert.Equal("5", newOptions.SelectSingleNode("/SHOWMSG/A").InnerText);
            Assert.Equal("x", newOptions.SelectSingleNode("/SHOWMSG/B/C").InnerText);
            // E exists only in the new layout, so it has no earlier value and stays empty.
            Assert.Equal("", newOptions.SelectSingleNode("/SHOWMSG/E").InnerText);
        }

        [Fact]
        public void CacheFilesGetUniqueNames()
        {
            // A GUID-named folder keeps runs apart and is empty when the test ends, so it can be
            // deleted without recursion.
            string dir = Path.Combine(Path.GetTempPath(), "cachetest" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            FileStream first, second;
            // The same folder, name parts and extension are used twice while the first stream is
            // still open, so the second call must choose another name.
            FileUtil.createUniqueFileRoutine(dir, "S", "P:1", "procextn", out first);
            FileUtil.createUniqueFileRoutine(dir, "S", "P:1", "procextn", out second);
            first.Close();
            second.Close();
            Assert.NotEqual(first.Name, second.Name);
            // The extension is appended after a dot.
            Assert.EndsWith(".procextn", second.Name);
            File.Delete(first.Name);
            File.Delete(second.Name);
            // Directory.Delete without the recursive flag fails on a folder that still holds
            // files, so both files are deleted first.
            Directory.Delete(dir);
        }
    }

    // The cache lives under the user's application data: point it at a fresh folder first, and
    // start the trace as the package does.
    // Model's cache is one static document: these tests run alone.
    [CollectionDefinition("VSCache", DisableParallelization = true)]
    public class VSCacheCollection
    {
    }

    /// <summary>
    /// Every test here replaces the one static document that Model works on, which is why the class
    /// belongs to the non-parallel VSCache collection.
    /// </summary>
    [Collection("VSCache")]
    public class CacheModelTests
    {
        /// <summary>
        /// Initialized once when the class is first used, so all tests here share this folder and
        /// the cache files written in it; nothing removes it afterwards.
        /// </summary>
        static readonly string AppData = Path.Combine(Path.GetTempPath(), "cacheappdata" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Add stores the connection under this key, and ConnStr ends with the same pair, so the
        /// entry can be looked up both by key and by the whole connection string.
        /// </summary>
        const string Guid1 = "ToolsOptions=g1";
        const string ConnStr = "Server=127.0.0.1:50000;Database=SAMPLE;UID=u;ToolsOptions=g1";

        /// <summary>
        /// The folder exists and the variable is set before PackageSetup.Tools runs, so nothing
        /// that reads the variable during that setup sees an earlier value.
        /// </summary>
        static CacheModelTests()
        {
            Directory.CreateDirectory(AppData);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
            PackageSetup.Tools();
        }

        /// <summary>
        /// Replacing the static document drops whatever an earlier test left in memory;
        /// createMaster then builds a Model over it. The save and damaged-file tests expect a Model
        /// made this way to hold connections saved earlier, so the files on disk, not the previous
        /// document, decide its content.
        /// </summary>
        static Model Fresh()
        {
            CacheUtil.domInstance = new XmlDocument();
            return Model.createMaster();
        }

        /// <summary>
        /// Adds one connection under key Guid1, with user u, password secret and a default
        /// FilterInfo.
        /// </summary>
        static void Add(Model model)
        {
            DataConn dc = new DataConn();
            dc.ConnectionName = "Sample";
            dc.ConnString = ConnStr;
            dc.UserName = "u";
            dc.Password = "secret";
            model.VSAddConnection(Guid1, dc, new FilterInfo());
        }

        [Fact]
        public void ConnectionIsFoundByGuidAndConnectionStringRenamedAndRemoved()
        {
            Model model = Fresh();
            Add(model);
            Assert.Equal(ConnStr, model.GetVSConnStr(Guid1));
            // The look-up by the full connection string finds the same entry as the look-up by
            // key.
            Assert.Equal(ConnStr, model.GetVSConnStr(ConnStr));
            Assert.Contains(Guid1, model.GetAllVSConnectionConnGuids());
            Assert.Contains(ConnStr, model.GetAllVSConnectionStrings());
            // The filter info comes back as serialized XML whose root is a Filter element.
            Assert.StartsWith("<Filter", model.GetVSFilterInfoStr(Guid1));

            model.RenameVSConnection(Guid1, "Renamed");
            // Renaming changes the CONNNAME attribute of the entry in the document itself.
            Assert.Contains("CONNNAME=\"Renamed\"", model.DomInstance.OuterXml);

            model.RemoveVSConnection(Guid1);
            Assert.Null(model.GetVSConnStr(Guid1));
            // The list is empty, not just missing Guid1, because Fresh started from an empty
            // document and Add put in only this connection.
            Assert.Empty(model.GetAllVSConnectionConnGuids());
        }

        /// <summary>
        /// Builds a VSConnection that is never opened: its DataConn holds the name and ConnStr and
        /// points back through VsConnInst, and an unused ODBC connection object fills
        /// DbConnectionInst.
        /// </summary>
        static VSConnection Conn()
        {
            VSConnection conn = new VSConnection();
            conn.DataConn = new DataConn();
            conn.DataConn.ConnectionName = "Sample";
            conn.DataConn.ConnString = ConnStr;
            conn.DataConn.VsConnInst = conn;
            conn.DbConnectionInst = new System.Data.Odbc.OdbcConnection();
            return conn;
        }

        // A provider folder as VSTable and VSProc set it up.
        static VSDbProviderObjectBase Folder(string element, string schemaColumn, string nameColumn)
        {
            // The element name must match the row elements of the lists stored through this
            // folder, and the two column names must match their schema and name elements, so one
            // set of Model calls serves tables, procedures and functions.
            VSDbProviderObjectBase folder = new VSDbProviderObjectBase(Conn());
            folder.VSCacheElementStr = element;
            folder.SchemaColumnName = schemaColumn;
            folder.NameColumnName = nameColumn;
            return folder;
        }

        [Fact]
        public void ObjectListsAndDetailsAreStoredReadAndRemoved()
        {
            Model model = Fresh();
            Add(model);
            VSDbProviderObjectBase tables = Folder("Table", "TABSCHEMA", "TABNAME");
            // No list has been stored for this folder yet, so the read gives null.
            Assert.Null(model.GetVSServerObjects(tables));

            // The list is the XML of a DataSet: one Table element per object, with the schema and
            // name columns named in Folder.
            model.SetServerObjects(tables, "<NewDataSet><Table><TABSCHEMA>S</TABSCHEMA><TABNAME>T</TABNAME></Table><Table><TABSCHEMA>S</TABSCHEMA><TABNAME>U</TABNAME></Table></NewDataSet>");
            string list = model.GetVSServerObjects(tables);
            Assert.Contains("<TABNAME>U</TABNAME>", list);
            // The list read back is more than the stored text: it also carries a LASTMODIFYTSTAMP.
            Assert.Contains("LASTMODIFYTSTAMP", list);

            // Details are kept per object, by schema and name; U has none, so its read below gives
            // null.
            model.SetServerObjectDetails(tables, "S", "T", "<NewDataSet><COLUMN><COLNAME>C1</COLNAME></COLUMN></NewDataSet>");
            Assert.Contains("<COLNAME>C1</COLNAME>", model.GetVSServerObjectDetails(tables, "S", "T"));
            Assert.Null(model.GetVSServerObjectDetails(tables, "S", "U"));

            // Removing T must leave its sibling U in the same list.
            model.RemoveVSObject(tables, "S", "T");
            Assert.Null(model.GetVSServerObject(tables, "S", "T"));
            Assert.NotNull(model.GetVSServerObject(tables, "S", "U"));
        }

        [Fact]
        public void RoutineSourceIsCachedInAFileAndReadBack()
        {
            Model model = Fresh();
            Add(model);
            // The name column here is SPECIFICNAME, so routines are keyed by specific name, while
            // PROCNAME and PARM_COUNT stay row data.
            VSDbProviderObjectBase procs = Folder("PROCEDURE", "PROCSCHEMA", "SPECIFICNAME");
            model.SetServerObjects(procs, "<NewDataSet><PROCEDURE><PROCSCHEMA>S</PROCSCHEMA><PROCNAME>P</PROCNAME><SPECIFICNAME>SQL1</SPECIFICNAME><PARM_COUNT>2</PARM_COUNT></PROCEDURE></NewDataSet>");
            // The look-up takes schema, routine name and parameter count: S, P and 2 match the
            // stored row and give SQL1; a count of 3 matches nothing and gives null.
            Assert.Equal("SQL1", model.GetVSSpcName(procs, "S", "P", 2));
            Assert.Null(model.GetVSSpcName(procs, "S", "P", 3));
            // No source has been cached for the routine yet.
            Assert.Null(model.GetVSRoutineSource(procs, "S", "SQL1", "P"));

            System.Data.DataSet ds = new System.Data.DataSet();
            ds.Tables.Add("PROCEDURE").Columns.Add("TEXT");
            ds.Tables[0].Rows.Add("CREATE PROCEDURE S.P() BEGIN END");
            // The source is the TEXT column of the first row in a table named PROCEDURE; the set
            // returns that text and keeps it, so the read below gives the same string.
            Assert.Equal("CREATE PROCEDURE S.P() BEGIN END", model.SetVSRoutineSource(procs, "S", "SQL1", "P", ds));
            Assert.Equal("CREATE PROCEDURE S.P() BEGIN END", model.GetVSRoutineSource(procs, "S", "SQL1", "P"));
        }

        // The lists and details as the folders store them, and the completion look-ups that read
        // them back.
        [Fact]
        public void CompletionListsAreReadFromTheCachedListsAndDetails()
        {
            Model model = Fresh();
            // This string is both the cache key and, below, each folder connection's string;
            // unlike ConnStr it has no ToolsOptions part.
            const string key = "Server=127.0.0.1:50000;Database=S19DB;UID=u";
            DataConn dc = new DataConn();
            dc.ConnString = key;
            model.VSAddConnection(key, dc, new FilterInfo());
            VSDbProviderObjectBase tables = Folder("Table", "TABSCHEMA", "TABNAME");
            VSDbProviderObjectBase procs = Folder("PROCEDURE", "PROCSCHEMA", "PROCNAME");
            VSDbProviderObjectBase funcs = Folder("FUNCTION", "FUNCSCHEMA", "FUNCNAME");
            // Each Folder call made its own connection through Conn, whose string holds
            // ToolsOptions=g1; setting all three to the key ties every folder to the connection
            // added here.
            foreach (VSDbProviderObjectBase folder in new[] { tables, procs, funcs })
                folder.VsConnectionInst.DataConn.ConnString = key;
            VSConnection conn = tables.VsConnectionInst;
            model.SetServerObjects(tables, "<NewDataSet><Table><TABSCHEMA>S19</TABSCHEMA><TABNAME>T19A</TABNAME></Table><Table><TABSCHEMA>S19</TABSCHEMA><TABNAME>T19AB</TABNAME></Table></NewDataSet>");
            model.SetServerObjectDetails(tables, "S19", "T19A", "<NewDataSet><COLUMN><TABSCHEMA>S19</TABSCHEMA><TABNAME>T19A</TABNAME><COLNAME>C19</COLNAME></COLUMN></NewDataSet>");
            model.SetServerObjects(procs, "<NewDataSet><PROCEDURE><PROCSCHEMA>S19</PROCSCHEMA><PROCNAME>P19A</PROCNAME><SPECIFICNAME>SQL19</SPECIFICNAME></PROCEDURE><PROCEDURE><PROCSCHEMA>S19</PROCSCHEMA><PROCNAME>P19AB</PROCNAME><SPECIFICNAME>SQL20</SPECIFICNAME></PROCEDURE></NewDataSet>");
            model.SetServerObjects(funcs, "<NewDataSet><FUNCTION><FUNCSCHEMA>S19</FUNCSCHEMA><FUNCNAME>F19A</FUNCNAME></FUNCTION><FUNCTION><FUNCSCHEMA>S19</FUNCSCHEMA><FUNCNAME>F19AB</FUNCNAME></FUNCTION></NewDataSet>");

            System.Collections.ArrayList list;
            // With schema S19, text T19A and only the table type, the list holds T19A alone, not
            // T19AB.
            Assert.True(model.GetVSMatchList("S19", "T19A", conn, new[] { DbObjectType.Table }, out list));
            Assert.Equal("T19A", string.Join(",", list.ToArray()));
            // A schema followed by a dot with null types lists every object stored for S19 in all
            // three folders; the expected order here is functions, procedures, then tables, each
            // by name.
            Assert.True(model.GetVSDotMatchList("S19.", conn, null, out list));
            Assert.Equal("F19A,F19AB,P19A,P19AB,T19A,T19AB", string.Join(",", list.ToArray()));
            // After schema.table the list is that table's columns, taken from the stored details.
            Assert.True(model.GetVSDotMatchList("S19.T19A", conn, new[] { DbObjectType.Table }, out list));
            Assert.Equal("C19", string.Join(",", list.ToArray()));
            // This look-up takes the cache key itself instead of a VSConnection.
            Assert.True(model.getBracketMatchList("S19.P19A", key, null, IBM.Data.Tools.Utilities.Common.FormatFlags.Default, out list));
            Assert.Equal("P19A", string.Join(",", list.ToArray()));
            // A new CacheUtil reads the same static document the Model wrote: by key with the
            // function type it finds F19A, and with null types the text P19A finds the procedure.
            Assert.True(new CacheUtil().getVSMatchList(key, "S19", "F19A", new[] { DbObjectType.FuncSchemaObject }, IBM.Data.Tools.Utilities.Common.FormatFlags.Default, out list));
            Assert.Equal("F19A", string.Join(",", list.ToArray()));
            Assert.True(new CacheUtil().getVSMatchList(key, "S19", "P19A", null, IBM.Data.Tools.Utilities.Common.FormatFlags.Default, out list));
            Assert.Equal("P19A", string.Join(",", list.ToArray()));
            // getMatchList is given a null key and the table type and still finds T19A.
            Assert.True(new CacheUtil().getMatchList("S19", "T19A", null, new[] { DbObjectType.Table }, IBM.Data.Tools.Utilities.Common.FormatFlags.Default, out list));
            Assert.Equal("T19A", string.Join(",", list.ToArray()));
            // The friendly name of specific name SQL19 is its PROCNAME, P19A.
            Assert.Equal("P19A", model.GetVSFriendlyName(procs, "S19", "SQL19"));
        }

        // At the next start the folders' lists come from the cache (its dirty list is built from the
        // catalogue's model extensions); a refresh reads the server, and the details stay.
        [Fact]
        public void NextStartListsFromTheCacheAndARefreshFromTheServer()
        {
            // Only the static document is reset; each Model below comes from createMaster and
            // works on that same document.
            Fresh();
            VSConnection conn = new VSProviderFactory().CreateProvider("IBM.Data.DB2").CreateConnection(
                new IBM.Data.DB2.DB2Connection("Server=127.0.0.1:50000;Database=SAMPLE;UID=db2test;PWD=db2test"));
            // The filter is set before AddConnection, which receives it with the connection.
            conn.ConnFilterInfo.SchemaFilter = "S19NONE";
            conn.AddConnection(conn.ConnFilterInfo);
            try
            {
                VSTable tables = conn.TablesFolderProvider;
                // The list is stored, then the details of T19C, then the same list again; the
                // details must survive the second store.
                Model.createMaster().SetServerObjects(tables, "<NewDataSet><Table><TABSCHEMA>S19NONE</TABSCHEMA><TABNAME>T19C</TABNAME></Table></NewDataSet>");
                Model.createMaster().SetServerObjectDetails(tables, "S19NONE", "T19C", "<NewDataSet><COLUMN><COLNAME>C19</COLNAME></COLUMN></NewDataSet>");
                Model.createMaster().SetServerObjects(tables, "<NewDataSet><Table><TABSCHEMA>S19NONE</TABSCHEMA><TABNAME>T19C</TABNAME></Table></NewDataSet>");
                Assert.Contains("<COLNAME>C19</COLNAME>", Model.createMaster().GetVSServerObjectDetails(tables, "S19NONE", "T19C"));

                // Clearing the dirty list and creating the provider again is what this test treats
                // as the next start.
                IBM.Data.Tools.ModelExtension.Common.MExtensionFactory.MExtensionDirtyList.Clear();
                new VSProviderFactory().CreateProvider("IBM.Data.DB2");
                // The first read after that start returns the one cached row, T19C.
                Assert.Equal(1, ((Microsoft.VisualStudio.Data.AdoDotNet.AdoDotNetDataTableReader)tables.GetDataReaderDbObject()).InnerDataTable.Rows.Count);
                // The second read no longer takes the cached list and is expected to yield no
                // rows.
                Assert.Equal(0, ((Microsoft.VisualStudio.Data.AdoDotNet.AdoDotNetDataTableReader)tables.GetDataReaderDbObject()).InnerDataTable.Rows.Count);

                // with "Refresh when the IDE opens" on, the next start reads the server
                Model.createMaster().SetServerObjects(tables, "<NewDataSet><Table><TABSCHEMA>S19NONE</TABSCHEMA><TABNAME>T19C</TABNAME></Table></NewDataSet>");
                // The flag is set on the connection's filter and written under the connection's
                // key, so the next start finds it in the cache.
                conn.ConnFilterInfo.RefreshOnIDELoad = true;
                Model.createMaster().setFilterInfoObject(conn.GetConnGuid(), conn.ConnFilterInfo);
                IBM.Data.Tools.ModelExtension.Common.MExtensionFactory.MExtensionDirtyList.Clear();
                new VSProviderFactory().CreateProvider("IBM.Data.DB2");
                // With the flag on, even the first read after the start yields no rows.
                Assert.Equal(0, ((Microsoft.VisualStudio.Data.AdoDotNet.AdoDotNetDataTableReader)tables.GetDataReaderDbObject()).InnerDataTable.Rows.Count);
            }
            finally
            {
                // Removes the connection from the cache even when an assertion above fails.
                conn.RemoveConnection();
            }
        }

        // The connection's key is its ToolsOptions part wherever the package takes it: removing the
        // connection removes its cache entry and the folder of its routine sources.
        [Fact]
        public void RemovedConnectionLeavesNeitherEntryNorSourceFiles()
        {
            Model model = Fresh();
            VSConnection conn = new VSProviderFactory().CreateProvider("IBM.Data.DB2").CreateConnection(
                new IBM.Data.DB2.DB2Connection("Server=127.0.0.1:50000;Database=SAMPLE;UID=db2test;PWD=db2test"));
            // Appending ToolsOptions=T19KEY makes that pair the connection's key.
            conn.DataConn.ConnString += ";ToolsOptions=T19KEY";
            conn.AddConnection(conn.ConnFilterInfo);
            VSProc procs = conn.ProceduresFolderProvider;
            model.SetServerObjects(procs, "<NewDataSet><PROCEDURE><PROCSCHEMA>S19</PROCSCHEMA><PROCNAME>P19</PROCNAME><SPECIFICNAME>SQL19</SPECIFICNAME></PROCEDURE></NewDataSet>");
            System.Data.DataSet ds = new System.Data.DataSet();
            ds.Tables.Add("PROCEDURE").Columns.Add("TEXT");
            ds.Tables[0].Rows.Add("CREATE PROCEDURE S19.P19() BEGIN END");
            Assert.NotNull(model.SetVSRoutineSource(procs, "S19", "SQL19", "P19", ds));
            // The key's '=' becomes '_' in the folder name: key ToolsOptions=T19KEY gives
            // server_files\ToolsOptions_T19KEY under the cache location.
            string folder = IBM.Data.Tools.db2vcxml.FileUtil.getDefaultCacheLocation(false) + "\\server_files\\ToolsOptions_T19KEY";
            Assert.True(Directory.Exists(folder));

            // Removal must clear both the cache entry and the routine-source folder.
            conn.RemoveConnection();
            Assert.Null(model.GetVSConnStr("ToolsOptions=T19KEY"));
            Assert.False(Directory.Exists(folder));
        }

        // The password is kept in passwords.txt only: not in the cache file, the key or the folder
        // of the routine sources; it comes back into the connection string at the next start.
        [Fact]
        public void PasswordStaysOutOfTheCacheFileKeyAndFolders()
        {
            Model model = Fresh();
            VSConnection conn = new VSProviderFactory().CreateProvider("IBM.Data.DB2").CreateConnection(
                new IBM.Data.DB2.DB2Connection("Server=127.0.0.1:50000;Database=SAMPLE;UID=db2test;PWD=db2test"));
            // The password is both in the connection string as PWD and in DataConn.Password.
            conn.DataConn.ConnString = "Server=127.0.0.1:50000;Database=S19DB;UID=db2test;PWD=s19secret";
            conn.DataConn.Password = "s19secret";
            conn.AddConnection(conn.ConnFilterInfo);
            try
            {
                Assert.Equal("server=127.0.0.1:50000;database=S19DB;uid=db2test", conn.GetConnGuid());
                VSProc procs = conn.ProceduresFolderProvider;
                model.SetServerObjects(procs, "<NewDataSet><PROCEDURE><PROCSCHEMA>S19</PROCSCHEMA><PROCNAME>P19</PROCNAME><SPECIFICNAME>SQL19</SPECIFICNAME></PROCEDURE></NewDataSet>");
                System.Data.DataSet ds = new System.Data.DataSet();
                ds.Tables.Add("PROCEDURE").Columns.Add("TEXT");
                ds.Tables[0].Rows.Add("CREATE PROCEDURE S19.P19() BEGIN END");
                Assert.NotNull(model.SetVSRoutineSource(procs, "S19", "SQL19", "P19", ds));
                // The save finishes writing before it returns, so the files can be read at once.
                Assert.True(model.SaveToFileSystemSync());
                string dir = IBM.Data.Tools.db2vcxml.FileUtil.getDefaultCacheLocation(false);
                Assert.DoesNotContain("s19secret", File.ReadAllText(dir + "\\userCache.xml"));
                // The routine-source folders are named from the key, so no folder name may hold
                // the password either.
                Assert.DoesNotContain("s19secret", string.Join(",", Directory.GetDirectories(dir + "\\server_files")));

                // A fresh Model loads the saved files, and the connection string it returns has
                // PWD=s19secret again.
                model = Fresh();
                Assert.Equal("Server=127.0.0.1:50000;Database=S19DB;UID=db2test;PWD=s19secret", model.GetVSConnStr(conn.GetConnGuid()));
            }
            finally
            {
                conn.RemoveConnection();
            }
        }

        [Fact]
        public void ConnectionMatchesOnServerDatabaseAndTheUserOfTheString()
        {
            Model model = Fresh();
            Add(model);
            IBM.Data.Tools.db2vcxml.DB2ConnectionInfo info;
            string xml;
            // User U matches the stored u, so the user is compared without regard to case; the
            // match hands back the record, named by key Guid1.
            Assert.True(model.getConnectionMatch("127.0.0.1:50000", "SAMPLE", "U", out info, out xml));
            Assert.Equal(Guid1, info.getName());
            // The same server and database with another user give no match.
            Assert.False(model.getConnectionMatch("127.0.0.1:50000", "SAMPLE", "v19", out info, out xml));
        }

        // A good read is backed up; a damaged cache file is read from that backup, else the cache
        // starts afresh.
        [Fact]
        public void DamagedCacheFileIsReadFromTheBackupElseStartsAfresh()
        {
            Model model = Fresh();
            Add(model);
            // A good cache file must be on disk before it is damaged below.
            Assert.True(model.SaveToFileSystemSync());
            // This Fresh reads the good file, which is the read that makes the backup used below.
            Fresh();
            string dir = IBM.Data.Tools.db2vcxml.FileUtil.getDefaultCacheLocation(false);
            // The cache file is cut off inside an attribute, so it no longer parses.
            File.WriteAllText(dir + "\\userCache.xml", "<root><CACHECONNECTION DBCONNNAME=");

            model = Fresh();
            // The entry comes from the backup, with its password merged back into the document.
            Assert.Equal(ConnStr, model.GetVSConnStr(Guid1));
            Assert.Contains("PASSWORD=\"secret\"", model.DomInstance.OuterXml);

            // With the backup damaged as well, nothing can be read and the Model starts from an
            // empty document.
            File.WriteAllText(dir + "\\userCacheBackup.xml", "<root");
            model = Fresh();
            Assert.Null(model.GetVSConnStr(Guid1));
            // An emptied cache still takes new connections.
            Add(model);
            Assert.Equal(ConnStr, model.GetVSConnStr(Guid1));
        }

        [Fact]
        public void SavedCacheReadsBackWithPasswordsKeptApart()
        {
            Model model = Fresh();
            Add(model);
            Assert.True(model.SaveToFileSystemSync());

            string dir = IBM.Data.Tools.db2vcxml.FileUtil.getDefaultCacheLocation(false);
            // getDefaultCacheLocation(true) gives the cache file itself; false gives the folder
            // that holds it and passwords.txt.
            Assert.DoesNotContain("secret", File.ReadAllText(IBM.Data.Tools.db2vcxml.FileUtil.getDefaultCacheLocation(true)));
            Assert.Contains("secret", File.ReadAllText(dir + "\\passwords.txt"));

            model = Fresh();
            Assert.Equal(ConnStr, model.GetVSConnStr(Guid1));
            // After reloading, the password is back in the document's PASSWORD attribute.
            Assert.Contains("PASSWORD=\"secret\"", model.DomInstance.OuterXml);
        }
    }
}
