/*
 * Unit tests for the tools package's connection-string parsing, identifier conversion, service
 * lookup, type mapping and object comparison. Each test builds its objects directly after the
 * constructor has run the package setup. ParseWithSaved is the only helper that touches shared
 * state: it registers a connection in the Model made by createMaster and removes it again
 * afterwards. The assertions fix the exact strings, values and signs that the public members
 * return.
 */
using System;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.VSCache;
using Microsoft.VisualStudio.Data;
using Microsoft.Win32;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    public class PackageTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this setup runs before every test in the
        /// class.
        /// </summary>
        public PackageTests()
        {
            // The package's location, registered as the IDE's registration does.
            PackageSetup.Tools();
        }

        // The tools provider registered for the Informix driver is the default one.
        const string Provider = "IBM.Data.Informix";

        /// <summary>
        /// Builds properties for the fixed Provider and parses connStr into them, so tests can read
        /// the parsed keys back through the indexer.
        /// </summary>
        static VSConnectionProperties Props(string connStr)
        {
            var p = new VSConnectionProperties(Provider);
            p.Parse(connStr);
            return p;
        }

        [Fact]
        public void DisplayStringDropsPasswords()
        {
            var p = Props("Database=SAMPLE;UID=u;PWD=secret;Server=localhost:50000");
            // The display form must leave out the PWD value while keeping other keys such as UID.
            // The full form checked below must still carry it, so the two forms differ in the
            // password.
            string display = p.ToDisplayString();
            Assert.DoesNotContain("secret", display);
            Assert.Contains("UID=u", display, StringComparison.OrdinalIgnoreCase);
            Assert.Contains("secret", p.ToFullString());
        }

        [Fact]
        public void NewPasswordReplacesThePasswordWhenParsed()
        {
            // After parsing, NewPWD's value replaces Password ("old" becomes "new"), and the
            // NewPWD key itself reads back as null; UID is left as it was.
            var p = Props("Database=SAMPLE;Password=old;UID=u;NewPWD=new");
            Assert.Equal("new", p["Password"]);
            Assert.Null(p["NewPWD"]);
            Assert.Equal("u", p["UID"]);

            // without a password field, the new one is added and the other fields stay
            p = Props("Database=SAMPLE;UID=u;NewPWD=new");
            Assert.Equal("new", p["Password"]);
            Assert.Equal("SAMPLE", p["Database"]);
        }

        // Parses the current string while the cache holds the saved one.
        static VSConnectionProperties ParseWithSaved(string saved, string current)
        {
            // The saved string is registered with a DataConn named PKGTEST and an empty
            // FilterInfo, so the parse of current can find it.
            Model model = Model.createMaster();
            model.VSAddConnection(saved, new DataConn("PKGTEST", "UW", "09.07", saved, Provider), new FilterInfo());
            // The finally block removes the entry even if Props throws, so a failed parse leaves
            // no saved connection behind for later tests.
            try
            {
                return Props(current);
            }
            finally
            {
                model.RemoveVSConnectionUsingConnStr(saved);
            }
        }

        [Fact]
        public void PasswordOfTheSavedConnectionIsReused()
        {
            // The current string has no password, so Password must come from the saved entry with
            // the same Database and UID. Each test uses its own database name (PKGA, PKGB) so
            // their entries cannot match each other.
            Assert.Equal("kept", ParseWithSaved("Database=PKGA;Password=kept;UID=u", "Database=PKGA;UID=u")["Password"]);
        }

        [Fact]
        public void SavedConnectionWithANewPasswordGivesTheNewOne()
        {
            // The saved string carries NewPWD as well as Password, and the reused password is the
            // new one, "new", not "old".
            Assert.Equal("new", ParseWithSaved("Database=PKGB;Password=old;UID=u;NewPWD=new", "Database=PKGB;UID=u")["Password"]);
        }

        [Fact]
        public void ToolsOptionsIsSensitive()
        {
            var p = new VSConnectionProperties(Provider);
            // "toolsoptions" is treated as sensitive in the same way as a password key, while an
            // ordinary key such as Database is not.
            Assert.True(p.IsSensitive("toolsoptions"));
            Assert.False(p.IsSensitive("Database"));
        }

        [Fact]
        public void CompleteNeedsTheDatabase()
        {
            // Credentials alone do not make the properties complete; adding Database (with Server)
            // does.
            Assert.False(Props("UID=u;PWD=p").IsComplete);
            Assert.True(Props("Database=SAMPLE;UID=u;PWD=p;Server=localhost:50000").IsComplete);
        }

        [Fact]
        public void ProcedureNamesAreBuiltFromSchemaAndName()
        {
            // The converter is built with null, so these procedure rules need no connection.
            var c = new DB2ObjectIdentifierConverter(null);
            // With three parts (schema, name, "1"), the result is schema.name and the third part
            // does not appear.
            Assert.Equal("S1.P1", c.ConvertToString("Procedure", new object[] { "S1", "P1", "1" }, DataObjectIdentifierFormat.None));
            // Two parts naming the last procedure again give its schema-qualified name.
            Assert.Equal("S1.P1", c.ConvertToString("Procedure", new object[] { "P1", "X" }, DataObjectIdentifierFormat.None));
            // A new schema and name pair gives its own qualified name and replaces the one that
            // was remembered.
            Assert.Equal("S2.P2", c.ConvertToString("Procedure", new object[] { "S2", "P2" }, DataObjectIdentifierFormat.None));
            // ForDisplay drops the schema and leaves only the procedure name.
            Assert.Equal("P2", c.ConvertToString("Procedure", new object[] { "S2", "P2" }, DataObjectIdentifierFormat.ForDisplay));
            // getfinalStr is static and returns the last display string. That state is shared by
            // all converter instances, which is why ProviderObjectsTests clears the finalStr field
            // before resolving identifiers.
            Assert.Equal("P2", DB2ObjectIdentifierConverter.getfinalStr());
        }

        [Fact]
        public void OtherTypesAreJoinedAndQuotedPartByPart()
        {
            var c = new DB2ObjectIdentifierConverter(null);
            // For types other than Procedure, None joins the parts with a dot and adds no quoting.
            Assert.Equal("S.T", c.ConvertToString("Table", new object[] { "S", "T" }, DataObjectIdentifierFormat.None));
            // WithQuotes formats each part separately with FormatModelIdentifier and then joins
            // them with a dot; "my t" contains a space.
            Assert.Equal(SQLIdentifierFormatter.FormatModelIdentifier("S") + "." + SQLIdentifierFormatter.FormatModelIdentifier("my t"),
                c.ConvertToString("Table", new object[] { "S", "my t" }, DataObjectIdentifierFormat.WithQuotes));
        }

        [Fact]
        public void PackageAnswersNoInterfaceForAnUnknownService()
        {
            // A fresh random Guid names a service that nothing has registered; the interface asked
            // for is IUnknown.
            Guid service = Guid.NewGuid(), iid = Microsoft.VisualStudio.VSConstants.IID_IUnknown;
            IntPtr unknown;
            // An unknown service must return E_NOINTERFACE and set the out pointer to zero.
            Assert.Equal(Microsoft.VisualStudio.VSConstants.E_NOINTERFACE, new VSServiceProvider().QueryService(ref service, ref iid, out unknown));
            Assert.Equal(IntPtr.Zero, unknown);
        }

        [Fact]
        public void TypeNamesMapToDbTypesAndFrameworkTypeNames()
        {
            var m = new VSDataObjectConceptMapper();
            // "serial " with a trailing space still maps to Int32, and case does not matter in the
            // pairs below ("INT8"/"int8", "TIMESTAMP"/"timestamp").
            Assert.Equal(System.Data.DbType.Int32, m.MapValuesToConcept("TableColumn", "ProviderDbType", new object[] { "serial " }));
            Assert.Equal("System.Int32", m.MapValuesToConcept("TableColumn", "FrameworkDataType", new object[] { "serial " }));
            Assert.Equal("System.Byte[]", m.MapValuesToConcept("TableColumn", "FrameworkDataType", new object[] { "BLOB" }));
            Assert.Equal(System.Data.DbType.Int64, m.MapValuesToConcept("TableColumn", "ProviderDbType", new object[] { "INT8" }));
            Assert.Equal("System.Int64", m.MapValuesToConcept("TableColumn", "FrameworkDataType", new object[] { "int8" }));
            Assert.Equal(System.Data.DbType.DateTime, m.MapValuesToConcept("TableColumn", "ProviderDbType", new object[] { "TIMESTAMP" }));
            Assert.Equal("System.DateTime", m.MapValuesToConcept("TableColumn", "FrameworkDataType", new object[] { "timestamp" }));
            // TIME maps to TimeSpan, not DateTime.
            Assert.Equal("System.TimeSpan", m.MapValuesToConcept("TableColumn", "FrameworkDataType", new object[] { "TIME" }));
            // A concept other than ProviderDbType or FrameworkDataType gives null, even for a
            // known type name.
            Assert.Null(m.MapValuesToConcept("TableColumn", "Other", new object[] { "BLOB" }));
        }

        [Fact]
        public void TablesAndViewsAlwaysCompareEqual()
        {
            var c = new DB2ObjectItemComparer(null);
            // Tables and views compare as 0 even when the names differ ("A" and "B"), while
            // procedures compare those names as different.
            Assert.Equal(0, c.Compare("Table", "Name", "A", "B"));
            Assert.Equal(0, c.Compare("View", "Name", "A", "B"));
            Assert.NotEqual(0, c.Compare("Procedure", "Name", "A", "B"));
        }

        [Fact]
        public void ColumnOrdinalsHeldAsStringsCompareAsNumbers()
        {
            var c = new DB2ObjectItemComparer(null);
            // For Ordinal the strings are compared as numbers, so "10" is greater than "9". For
            // Name they are compared as text, so "10" sorts before "9" because '1' comes before
            // '9'. A non-numeric ordinal throws FormatException.
            Assert.True(c.Compare("TableColumn", "Ordinal", "10", "9") > 0);
            Assert.True(c.Compare("TableColumn", "Name", "10", "9") < 0);
            Assert.Throws<FormatException>(() => c.Compare("TableColumn", "Ordinal", "x", "9"));
        }
    }
}
