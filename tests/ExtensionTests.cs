/*
 * Tests extension registration and look-up through ExtensionManager, feature lists, command-ID
 * names, the string table, SQL identifier formatting, WSDL parameter typing and the XML round trip
 * of the extension catalogue. Definition and Assembly describe an extension by the test assembly's
 * own file name and folder, so the manager loads SampleExtension, or fails on a missing class,
 * from this assembly. Each extension test sets ListOfExtensionsAvailable on a new SampleManager
 * before its first Find.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.ModelExtension.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.WebService.Common;
using Microsoft.Win32;
using Xunit;

// The product keeps process-wide state (trace switches, string table, registry location) that test
// classes running side by side would set up at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IBM.Data.Tools.Tests
{
    /// <summary>
    /// An empty subclass gives the manager a concrete class in this assembly to create by its full
    /// name.
    /// </summary>
    public class SampleExtension : MExtensionBase
    {
    }

    class SampleManager : ExtensionManager<MExtensionBase>
    {
        /// <summary>
        /// Forwards to GetExtensions, so the tests get the extensions registered under the name.
        /// </summary>
        public List<MExtensionBase> Find(string name)
        {
            return GetExtensions(name);
        }
    }

    public class ExtensionTests
    {
        public ExtensionTests()
        {
            // The package's location (the product in the test folder, not a shadow copy),
            // registered as the IDE's registration does.
            PackageSetup.Tools();
        }

        static AssemblyDefinition Assembly(string friendlyName, string className)
        {
            string location = typeof(SampleExtension).Assembly.Location;
            // name is the file name and codebase the folder of the test assembly; friendlyName is
            // what the created extension reports as AssemblyName.
            return new AssemblyDefinition { friendlyName = friendlyName, name = Path.GetFileName(location), codebase = Path.GetDirectoryName(location), className = className };
        }

        static ExtensionDefinition Definition(string name, string version, string friendlyName, string className)
        {
            // Each definition lists exactly one assembly; version may be null.
            return new ExtensionDefinition { name = name, version = version, IBMAssemblyDefinition = new[] { Assembly(friendlyName, className) } };
        }

        [Fact]
        public void RegisteredExtensionIsFoundByNameAndKept()
        {
            SampleManager manager = new SampleManager();
            manager.ListOfExtensionsAvailable = new[] { Definition("Tables", null, "sampleTables", typeof(SampleExtension).FullName) };

            Assert.True(manager.RegisterExtensions(manager.ListOfExtensionsAvailable));
            List<MExtensionBase> found = manager.Find("Tables");

            MExtensionBase ext = Assert.Single(found);
            Assert.IsType<SampleExtension>(ext);
            Assert.Equal("Tables", ext.ExtensionName);
            Assert.Equal("sampleTables", ext.AssemblyName);
            // A second Find returns the same instance, not a new one.
            Assert.Same(ext, Assert.Single(manager.Find("Tables")));
            // A name with no definition gives an empty list, not an exception.
            Assert.Empty(manager.Find("Views"));
        }

        [Fact]
        public void InformixExtensionIsPickedByItsVersion()
        {
            SampleManager manager = new SampleManager();
            manager.ListOfExtensionsAvailable = new[]
            {
                Definition("IBM.Data.Informix", "1.0.0.0", "ifxOld", typeof(SampleExtension).FullName),
                Definition("IBM.Data.Informix", "9.0.0.2", "ifxNew", typeof(SampleExtension).FullName)
            };

            Assert.Equal("ifxNew", Assert.Single(manager.Find("IBM.Data.Informix")).AssemblyName);
        }

        [Fact]
        public void ExtensionClassMissingFromItsAssemblyFailsRegistration()
        {
            SampleManager manager = new SampleManager();
            manager.ListOfExtensionsAvailable = new[] { Definition("Views", null, "sampleBad", "IBM.Data.Tools.Tests.NoSuchExtension") };

            // RegisterExtensions was not called beforehand, so registration happens inside Find,
            // which throws because the class is not in the assembly.
            Assert.Throws<RegisterExtensionException>(() => manager.Find("Views"));
        }

        [Fact]
        public void FeatureSetSupportedIsReportedSupported()
        {
            SampleManager manager = new SampleManager();
            manager.ListOfExtensionsAvailable = new[] { Definition("Procedures", null, "sampleProcs", typeof(SampleExtension).FullName) };
            MExtensionBase ext = Assert.Single(manager.Find("Procedures"));

            // SignUpFeatureList sets Filter to Supported; the other provider features stay NA.
            Assert.True(ext.ListOfProviderFeatures.IsFeatureSupported(ProviderFeature.Filter));
            Assert.False(ext.ListOfProviderFeatures.IsFeatureSupported(ProviderFeature.Trigger));

            FeatureList<ModelFeature> list = new FeatureList<ModelFeature>();
            // SetFeature fails for a feature the list does not hold yet.
            Assert.False(list.SetFeature(ModelFeature.Views, SupportEnum.Supported));
            list.Add(ModelFeature.Views.ToString(), SupportEnum.NA);
            // Once added as NA, the feature can be set to Supported and is then found by its name
            // string.
            Assert.True(list.SetFeature(ModelFeature.Views, SupportEnum.Supported));
            Assert.True(list.IsFeatureSupported("Views"));
        }

        [Fact]
        public void ModelCommandIdsAreNamedThroughModelFeature()
        {
            // cmdIBMTableNewXaml is named without its cmdIBM prefix, while a plain name converts
            // back to its ModelFeature value.
            Assert.Equal("TableNewXaml", MExtensionCommon.CommandIDToString((int)ModelFeature.cmdIBMTableNewXaml));
            Assert.Equal(ModelFeature.Schema, MExtensionCommon.StringToModelFeature("Schema"));
        }

        [Fact]
        public void StringTableSubstitutesTokensAndFallsBackToEnUs()
        {
            string root = Path.Combine(Path.GetTempPath(), "nls" + Path.GetRandomFileName());
            // The folder holds only msg/en_US/strings.xml, so the look-up for fr-FR falls back to
            // en_US.
            Directory.CreateDirectory(Path.Combine(root, "msg", "en_US"));
            File.WriteAllText(Path.Combine(root, "msg", "en_US", "strings.xml"),
                "<NLS_STRINGS><!-- ids --><TBL_IN_SCHEMA>Table %1 in %2</TBL_IN_SCHEMA></NLS_STRINGS>");

            DB2Resource res = new DB2Resource(new CultureInfo("fr-FR"), "strings.xml", root);

            // %1 and %2 are replaced in order by the given values: T1 and S give "Table T1 in S";
            // the XML comment in the file is not read as an entry.
            Assert.Equal("Table T1 in S", res.GetString("TBL_IN_SCHEMA", new[] { "T1", "S" }));
            // Without values the tokens stay as written.
            Assert.Equal("Table %1 in %2", res.GetString("TBL_IN_SCHEMA"));
            // An unknown id throws instead of giving an empty string.
            Assert.Throws<System.Exception>(() => res.GetString("NO_SUCH_ID"));
            Directory.Delete(root, true);
        }

        [Fact]
        public void IdentifiersFoldUnquotedAndKeepQuoted()
        {
            // Unquoted myschema is folded to upper case, the quoted name keeps its case and
            // quotes, and the two are joined with a dot.
            Assert.Equal("MYSCHEMA.\"MixedTab\"", SQLIdentifierFormatter.CombineTheNames("myschema", "\"MixedTab\"", null));
            // The outer quotes are removed and the doubled quote inside becomes one.
            Assert.Equal("A\"B", SQLIdentifierFormatter.ParseUserIdentifier("\"A\"\"B\""));
            // Unquoted input is trimmed and folded to upper case by default, or to lower case with
            // DefaultLowerCase.
            Assert.Equal("ABC", SQLIdentifierFormatter.ParseUserIdentifier(" abc "));
            Assert.Equal("abc", SQLIdentifierFormatter.ParseUserIdentifier("ABC", FormatFlags.DefaultLowerCase));
            // The comment is trimmed and its apostrophe doubled, as an SQL string literal needs.
            Assert.Equal("it''s", SQLIdentifierFormatter.FormatUserComment(" it's "));
        }

        [Fact]
        public void WsdlOperationParametersGetDb2Types()
        {
            string wsdl = Path.Combine(Path.GetTempPath(), "quote" + Path.GetRandomFileName() + ".wsdl");
            // One document-literal operation whose wrapper element has string, int and dateTime
            // children and an xsd:any.
            File.WriteAllText(wsdl, @"<definitions xmlns='http://schemas.xmlsoap.org/wsdl/' xmlns:soap='http://schemas.xmlsoap.org/wsdl/soap/'
  xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:tns='urn:q' targetNamespace='urn:q'>
 <types><xsd:schema targetNamespace='urn:q' elementFormDefault='qualified'>
  <xsd:element name='GetQuote'><xsd:complexType><xsd:sequence>
   <xsd:element name='symbol' type='xsd:string'/><xsd:element name='count' type='xsd:int'/><xsd:element name='asOf' type='xsd:dateTime'/>
   <xsd:any minOccurs='0'/>
  </xsd:sequence></xsd:complexType></xsd:element>
 </xsd:schema></types>
 <message name='GetQuoteIn'><part name='parameters' element='tns:GetQuote'/></message>
 <portType name='QuotePort'><operation name='GetQuote'><input message='tns:GetQuoteIn'/></operation></portType>
 <binding name='QuoteSoap' type='tns:QuotePort'><soap:binding transport='http://schemas.xmlsoap.org/soap/http' style='document'/>
  <operation name='GetQuote'><soap:operation soapAction='urn:q#GetQuote'/><input><soap:body use='literal'/></input></operation>
 </binding>
 <service name='Quote'><port name='QuoteSoap' binding='tns:QuoteSoap'><soap:address location='http://127.0.0.1/quote'/></port></service>
</definitions>");
            IBMWebServiceConsumer consumer = new IBMWebServiceConsumer(null);
            consumer.Initialize(wsdl);
            // Initialize has read the file by now, so it can be deleted before the checks.
            File.Delete(wsdl);

            Assert.Equal(new[] { "GetQuote" }, consumer.Operations);
            consumer.InitializeParamInfo("GetQuote");
            // Only the three named elements become parameters; xsd:any adds none.
            Assert.Equal(new[] { "symbol", "count", "asOf" }, consumer.ParamNames);
            // xsd:string maps to VARCHAR(254), xsd:int to INTEGER and xsd:dateTime to TIMESTAMP.
            Assert.Equal("VARCHAR(254)", consumer.ParamNameDbTypeList["symbol"]);
            Assert.Equal("INTEGER", consumer.ParamNameDbTypeList["count"]);
            Assert.Equal("TIMESTAMP", consumer.ParamNameDbTypeList["asOf"]);
        }

        [Fact]
        public void ExtensionCatalogueRoundTripsThroughXml()
        {
            VSProviders providers = new VSProviders { IBMExtensionDefinition = new[] { Definition("IBM.Data.DB2", "9.7", "db2", "Ns.Provider") } };

            System.Xml.XmlDocument doc = XmlObjectUtil.CreateXmlDocument(providers);
            // Read back by the type's full name, the definition and its one assembly must keep
            // name, version and class name.
            VSProviders back = (VSProviders)XmlObjectUtil.CreateObject(doc.DocumentElement, "IBM.Data.Tools.Extension.Common.VSProviders");

            ExtensionDefinition def = Assert.Single(back.IBMExtensionDefinition);
            Assert.Equal("IBM.Data.DB2", def.name);
            Assert.Equal("9.7", def.version);
            Assert.Equal("Ns.Provider", Assert.Single(def.IBMAssemblyDefinition).className);
        }
    }
}
