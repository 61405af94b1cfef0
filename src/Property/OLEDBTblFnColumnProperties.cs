namespace IBM.Data.Tools.Property
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using IBM.Data.Tools.IBMObjects;
    using IBM.Data.Tools.Provider.Common;

    /// <summary>
    /// Property class to represent the column of OLEDB table types/ called parameters by .Net DSPP API
    /// </summary>
    public class OLEDBTblFnColumnProperties : UIPropertyClass
    {

        #region Constructors

        /// <summary>
        /// Default empty constructor for col properties
        /// </summary>
        public OLEDBTblFnColumnProperties() : base()
        {
        }

        /// <summary>
        /// Object specific property class constructor
        /// </summary>
        /// <param name="param">OLEDB table type column</param> 
        public OLEDBTblFnColumnProperties(IParameter param)
        {
        }

        /// <summary>
        /// Constructor that initializes the data source specific connection and data types
        /// </summary>
        /// <param name="vsConn"></param>
        public OLEDBTblFnColumnProperties(VSConnection vsConn)
        {
            // A null connection is rejected before any state is set, so an instance built this way
            // always holds a connection and its data type list.
            if ( vsConn == null )
                throw new System.ArgumentException("OLEDBTblFnColumnProperties");
            else
            {
            this.VsConnInst = vsConn;

            // The supported type list is taken once here; later changes on the connection are not
            // seen unless ListOfDataTypes is set again.
            listTypes = vsConn.GetSupportedDataTypes();
            }
        }
        #endregion

        #region Access methods
        /// <summary>
        /// Data Source specific connection for which this property class has been created.
        /// </summary>
        [ Browsable(false)]
        public VSConnection VsConnInst
        {
            get { return vsConnInst; }

            set { vsConnInst = value; }
        }
        protected VSConnection vsConnInst;

        /// <summary>
        /// List of supported data types for the current datasource from which this property 
        /// class was constructed.
        /// </summary>
        [Browsable(false)]
        public List<string> ListOfDataTypes
        {
            get { return listTypes; }

            set { listTypes = value; }
        }
        private List<string> listTypes;

        /// <summary>
        /// Sets/Gets IParameter object that is owned and encapsulates all the underlying operations.
        /// Property Managers are just the wrappers around this intance to expose column 
        /// properties and related operations under dialog judgement.
        /// </summary>
        [Browsable(false)]
        public virtual IParameter ContainedObject
        {
            // Returns null here; subclasses wrapping an IParameter are expected to override it.
            get { return null; }
            set { }
        }

        /// <summary>
        /// Column data type
        /// </summary>
        [DisplayName("SPPARAM_WGT_DATA_TYPE"),
        Editor(typeof(PropertyCombo), typeof(UITypeEditor)),
        Category("SPPARAM_WGT_GENERAL"),
        Description("OLEDBCOL_WGT_COL_TYPE_DESC")]
        public virtual string DataType
        {
            get { return null; }
            set {  }
        }

        /// <summary>
        /// Property to set/get the length of the column
        /// </summary>
        [DisplayName("SPPARAM_WGT_LENGTH"),
        Category("SPPARAM_WGT_GENERAL"),
        Editor(typeof(int), typeof(int)),
        Description("OLEDBCOL_WGT_COL_LENGTH_DESC")]
        public virtual int Length
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// The number of digits that can be stored in this column
        /// </summary>
        [DisplayName("SPPARAM_WGT_PRECISION"),
        Category("SPPARAM_WGT_GENERAL"),
        Editor(typeof(int), typeof(int)),
        Description("OLEDBCOL_WGT_COL_PRECISION_DESC")]
        public virtual int Precision
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// Column scale
        /// </summary>
        [DisplayName("SPPARAM_WGT_SCALE"),
        Category("SPPARAM_WGT_GENERAL"),
        Editor(typeof(int), typeof(int)),
        Description("OLEDBCOL_WGT_COL_SCALE_DESC")]
        public virtual int Scale
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// Column precision units property 
        /// </summary>
        [DisplayName("SPPARAM_WGT_UNITS"),
        Category("SPPARAM_WGT_GENERAL"),
        TypeConverter(typeof(PropertyList)),
        Description("OLEDBCOL_WGT_COL_UNIT_DESC")]
        public virtual string Units
        {
            get { return null; }
            set { }
        }

        #endregion

        #region Functionality
        /// <summary>
        /// This method returns the column sub property list editors
        /// </summary>
        /// <param name="whichProp">Column property whose sub propertylist is being queried</param>
        /// <returns></returns>
        public virtual object QueryListBox(string whichProp)
        {
            // The same QueryListBox serves both PropertyCombo and PropertyList, so what a subclass
            // returns must fit the editor on that property.
            return CheckWithTheSubClass(whichProp);
        }

        /// <summary>
        /// Data Source specific sub list properties are queried here
        /// </summary>
        /// <param name="whichProp">Property name</param>
        /// <returns>ListBox/ComboBox etc</returns>
        protected virtual object CheckWithTheSubClass(string whichProp)
        {
            // Null makes PropertyCombo show nothing and return the value unchanged, but makes
            // PropertyList fail its ICollection cast.
            return null;
        }

        /// <summary>
        /// Category wide, generic property addition that gets called once at the time of 
        /// property manager construction.
        /// </summary>
        public virtual void AddPropertyCommands()
        {
            AddSubClassPropertyCommands();
        }

        /// <summary>
        /// Data Source specific commands addition happens here
        /// </summary>
        protected virtual void AddSubClassPropertyCommands()
        {
        }

        /// <summary>
        /// Property Manager queries for the contained Forms so that user is provided with more options 
        /// to edit the property directly, without the help of PropertyGrid.
        /// </summary>
        /// <param name="whichProp">Property name for which this manager is queried about the UI Form</param>
        /// <returns></returns>
        public virtual Form QueryDialog(string whichProp)
        {
            // Null tells PropertyButton there is no dialog, which then leaves the property
            // unchanged.
            Form form = null;
            return form;
        }
        #endregion

    }
}
