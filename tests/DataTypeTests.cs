using System.ComponentModel;
using System.Data;
using IBM.Data.DB2;
using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.Provider.Common;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    // The data types of a connection opened through the provider the catalogue names for the DB2 driver (needs the
    // database stand-in), and the property sheets that read them.
    public class DataTypeTests
    {
        readonly VSConnection conn;

        public DataTypeTests()
        {
            PackageSetup.Tools();
            conn = new VSProviderFactory().CreateProvider("IBM.Data.DB2").CreateConnection(new DB2Connection(BrowseDatabase.ConnStr));
        }

        [Fact]
        public void OpenConnectionSupportsTheDB2TypesWithTheirInfo()
        {
            // The connection reports the whole DBTYPE_LIST. The VARCHAR length and the DECIMAL
            // precision and scale are the maxima VSDataType declares.
            Assert.Equal(VSDataType.DBTYPE_LIST, conn.GetSupportedDataTypes());
            VSDataTypeInfo varchar = conn.GetDataTypeInfo("VARCHAR");
            Assert.Equal(DbType.String, varchar.DbTypeInst);
            Assert.Equal(typeof(string), varchar.FrameworkType);
            Assert.Equal(VSDataType.MAX_VARCHAR_LENGTH, conn.GetLengthForDataType("VARCHAR"));
            VSDataTypeInfo dec = conn.GetDataTypeInfo("DECIMAL");
            Assert.Equal(new[] { VSDataType.MAX_DECIMAL_PRECISION, VSDataType.MAX_DECIMAL_SCALE }, new[] { dec.Precision, dec.Scale });
        }

        [Fact]
        public void PropertySheetsListTheTypesAndDescribeEveryProperty()
        {
            SPParamProperties param = new SPParamProperties(conn);
            Assert.Equal(VSDataType.DBTYPE_LIST, param.ListOfDataTypes);
            foreach (object sheet in new object[] { param, new OLEDBTblFnColumnProperties(conn) })
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(sheet))
                    if (pd.IsBrowsable)
                        Assert.DoesNotMatch("^[A-Z_]+_(Desc|DESC)$", pd.Description);
        }
    }
}
