/*
 * Checks the data types a VSConnection reports and the property sheets built over them. The
 * constructor runs PackageSetup.Tools and makes the connection through the provider the factory
 * returns for IBM.Data.DB2; xUnit creates a new instance per test, so every test gets its own
 * connection. GridEdit plays the property grid's side, so PropertyButton.EditValue can be called
 * directly.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.Design;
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
            // The whole supported list must be the DBTYPE_LIST constant itself.
            Assert.Equal(VSDataType.DBTYPE_LIST, conn.GetSupportedDataTypes());
            VSDataTypeInfo varchar = conn.GetDataTypeInfo("VARCHAR");
            Assert.Equal(DbType.String, varchar.DbTypeInst);
            Assert.Equal(typeof(string), varchar.FrameworkType);
            Assert.Equal(VSDataType.MAX_VARCHAR_LENGTH, conn.GetLengthForDataType("VARCHAR"));
            VSDataTypeInfo dec = conn.GetDataTypeInfo("DECIMAL");
            // Precision and scale are compared as one pair against their maximum constants.
            Assert.Equal(new[] { VSDataType.MAX_DECIMAL_PRECISION, VSDataType.MAX_DECIMAL_SCALE }, new[] { dec.Precision, dec.Scale });
        }

        [Fact]
        public void PropertySheetsListTheTypesAndDescribeEveryProperty()
        {
            SPParamProperties param = new SPParamProperties(conn);
            Assert.Equal(VSDataType.DBTYPE_LIST, param.ListOfDataTypes);
            // Every browsable property of both sheets must have a description other than a bare
            // upper-case, underscore-joined identifier ending in _Desc or _DESC, such as
            // PARAM_TYPE_Desc.
            foreach (object sheet in new object[] { param, new OLEDBTblFnColumnProperties(conn) })
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(sheet))
                    if (pd.IsBrowsable)
                        Assert.DoesNotMatch("^[A-Z_]+_(Desc|DESC)$", pd.Description);
        }

        // The property grid's side of an edit: the edited sheet and property, and the dialog service.
        class GridEdit : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public IContainer Container => null;
            public bool OnComponentChanging() => true;
            public void OnComponentChanged() { }
            /// <summary>
            /// Only the editor service is served, by this same object, and its ShowDialog always
            /// answers OK.
            /// </summary>
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog) => DialogResult.OK;
        }

        [Fact]
        public void ButtonEditOfAPropertyWithoutADialogKeepsItsValue()
        {
            OLEDBTblFnColumnProperties sheet = new OLEDBTblFnColumnProperties(conn);
            GridEdit edit = new GridEdit { Instance = sheet, PropertyDescriptor = TypeDescriptor.GetProperties(sheet)[0] };
            // The first property of this sheet opens no dialog, so the value passed in must come
            // back unchanged.
            Assert.Equal("A + 1", new PropertyButton().EditValue(edit, edit, "A + 1"));
        }
    }
}
