/*
 * Defines a property-grid model for a function parameter. Each visible property carries category,
 * label and description attributes, but its base getter returns a fixed default (null, 0, true or
 * false) and its setter keeps nothing, so a derived class must override a property to give it real
 * data. Only the VSConnection constructor fills the connection and the list of supported data
 * types; the other two constructors leave both null. QueryListBox and AddPropertyCommands forward
 * to protected virtual hooks whose base versions return null or do nothing, and QueryDialog
 * returns null.
 */
using System.ComponentModel;
using System.Collections.Generic;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Common;

namespace IBM.Data.Tools.Property
{
    /// <summary>
    /// The connection and the data-type list are the only state this class holds, and none of the
    /// attributed properties below reads either of them.
    /// </summary>
    public class UDFParamProperties : UIPropertyClass
    {
        /// <summary>
        /// Protected so derived classes can use the connection directly; the VsConnInst property
        /// reads and writes this same field, so both routes see one value.
        /// </summary>
        protected VSConnection vsConnInst = null;

        /// <summary>
        /// Has no access modifier, so it is private and derived classes reach it only through
        /// ListOfDataTypes; it stays null unless the VSConnection constructor or that property's
        /// setter assigns it.
        /// </summary>
        List<string> mListOfDataType;

        /// <summary>
        /// Leaves the connection and the data-type list null, so a caller using this form must set
        /// VsConnInst and ListOfDataTypes itself.
        /// </summary>
        public UDFParamProperties()
        {
        }

        /// <summary>
        /// The param argument is neither stored nor read, so this leaves the object in the same
        /// state as the parameterless constructor.
        /// </summary>
        public UDFParamProperties(IParameter param)
        {
        }

        
        public UDFParamProperties(VSConnection vsConn)
        {
            // A null connection is rejected with an ArgumentException whose message is the class
            // name, because the steps below dereference vsConn.
            if (vsConn == null) throw new System.ArgumentException("UDFParamProperties");
            #region coding to get the VSConnection
            this.VsConnInst = vsConn;
            #endregion
            #region Coding to get the DataTypes (property combobox)
            // Runs after the connection is stored and asks that same connection for its data
            // types; ListOfDataTypes then returns this result.
            this.mListOfDataType = vsConn.GetSupportedDataTypes();
            #endregion 
        } 
        #region what type of object do we look at?, parameters do not carry a VSConnection so pass one in
        /// <summary>
        /// Browsable(false) keeps the connection out of the property grid's list.
        /// </summary>
        [Browsable(false)]
        public VSConnection VsConnInst
        {
            get { return this.vsConnInst; }
            set { this.vsConnInst = value; }
        }
        #endregion

        /// <summary>
        /// Also hidden from the grid; the setter lets a caller built with another constructor
        /// supply the list afterwards.
        /// </summary>
        [Browsable(false)]
        public List<string> ListOfDataTypes
        {
            get { return this.mListOfDataType; }
            set { this.mListOfDataType = value; }
        }
        /// <summary>
        /// The base getter returns null and the setter drops the value, so this yields an object
        /// only where a derived class overrides it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual IParameter ContainedObject
        {
			get {return null;}
			set {}
		}

		/// <summary>
		/// Each constant's value equals its own name, so these exact identifiers are the category,
		/// label and description text given to the attributes; they are const because attribute
		/// arguments must be compile-time constants.
		/// </summary>
		private const string SPPARAM_WGT_GENERAL="SPPARAM_WGT_GENERAL";
		private const string UDFPARAM_WGT_GENERAL="UDFPARAM_WGT_GENERAL";
		private const string SPPARAM_WGT_MODE="SPPARAM_WGT_MODE";
		private const string SPPARAM_WGT_MODE_Desc="SPPARAM_WGT_MODE_Desc";
		private const string UDFPARAM_WGT_COLUMN_NAME="UDFPARAM_WGT_COLUMN_NAME";
		private const string UDFPARAM_WGT_COLUMN_NAME_Desc="UDFPARAM_WGT_COLUMN_NAME_Desc";
		private const string UDFPARAM_WGT_DATA_TYPE="UDFPARAM_WGT_DATA_TYPE";
		private const string UDFPARAM_WGT_DATA_TYPE_Desc="UDFPARAM_WGT_DATA_TYPE_Desc";
		private const string TABCOLS_WGT_GENERAL="TABCOLS_WGT_GENERAL";
		private const string TABCOLS_WGT_DATATYPE_SCHEMA="TABCOLS_WGT_DATATYPE_SCHEMA";
		private const string TABCOLS_WGT_DATATYPE_SCHEMA_Desc="TABCOLS_WGT_DATATYPE_SCHEMA_Desc";
		private const string UDFPARAM_WGT_LENGTH="UDFPARAM_WGT_LENGTH";
		private const string UDFPARAM_WGT_LENGTH_Desc="UDFPARAM_WGT_LENGTH_Desc";
		private const string UDFPARAM_WGT_PRECISION="UDFPARAM_WGT_PRECISION";
		private const string UDFPARAM_WGT_PRECISION_Desc="UDFPARAM_WGT_PRECISION_Desc";
		private const string UDFPARAM_WGT_SCALE="UDFPARAM_WGT_SCALE";
		private const string UDFPARAM_WGT_SCALE_Desc="UDFPARAM_WGT_SCALE_Desc";
		private const string UDFPARAM_WGT_BINARY_DATA="UDFPARAM_WGT_BINARY_DATA";
		private const string UDFPARAM_WGT_BINARY_DATA_Desc="UDFPARAM_WGT_BINARY_DATA_Desc";
		private const string UDFPARAM_WGT_UNITS="UDFPARAM_WGT_UNITS";
		private const string UDFPARAM_WGT_UNITS_Desc="UDFPARAM_WGT_UNITS_Desc";
		private const string UDFPARAM_WGT_COMMENT="UDFPARAM_WGT_COMMENT";
		private const string UDFPARAM_WGT_COMMENT_Desc="UDFPARAM_WGT_COMMENT_Desc";
		private const string IDS_PARAM_SPECIFY_DTYPE="IDS_PARAM_SPECIFY_DTYPE";
		private const string IDS_PARAM_SPECIFY_DTYPE_DESC="IDS_PARAM_SPECIFY_DTYPE_DESC";
		private const string IDS_PARAM_LIKE="IDS_PARAM_LIKE";
		private const string IDS_PARAM_LIKE_OWNER="IDS_PARAM_LIKE_OWNER";
		private const string IDS_PARAM_LIKE_OWNER_DESC="IDS_PARAM_LIKE_OWNER_DESC";
		private const string IDS_PARAM_LIKE_TABLE="IDS_PARAM_LIKE_TABLE";
		private const string IDS_PARAM_LIKE_TABLE_DESC="IDS_PARAM_LIKE_TABLE_DESC";
		private const string IDS_PARAM_LIKE_COL="IDS_PARAM_LIKE_COL";
		private const string IDS_PARAM_LIKE_COL_DESC="IDS_PARAM_LIKE_COL_DESC";
		private const string IDS_PARAM_REF="IDS_PARAM_REF";
		private const string IDS_PARAM_REF_TYPE="IDS_PARAM_REF_TYPE";
		private const string IDS_PARAM_REF_TYPE_DESC="IDS_PARAM_REF_TYPE_DESC";
		private const string IDS_PARAM_REF_DEFAULT_TO_NULL="IDS_PARAM_REF_DEFAULT_TO_NULL";
		private const string IDS_PARAM_REF_DEFAULT_TO_NULL_DESC="IDS_PARAM_REF_DEFAULT_TO_NULL_DESC";
		private const string SP_IDS_DEFAULT_VALUE="SP_IDS_DEFAULT_VALUE";
		private const string SP_IDS_DEFAULT_VALUE_DESC="SP_IDS_DEFAULT_VALUE_DESC";
		private const string TABCOLS_WGT_START_INDEX="TABCOLS_WGT_START_INDEX";
		private const string TABCOLS_WGT_START_INDEX_Desc="TABCOLS_WGT_START_INDEX_Desc";
		private const string TABCOLS_WGT_TIME_QUALIFIER="TABCOLS_WGT_TIME_QUALIFIER";
		private const string TABCOLS_WGT_TIME_QUALIFIER_Desc="TABCOLS_WGT_TIME_QUALIFIER_Desc";
		private const string TABCOLS_WGT_Storage="TABCOLS_WGT_Storage";
		private const string TABCOLS_WGT_Storage_Desc="TABCOLS_WGT_Storage_Desc";
		private const string TABCOLS_WGT_Reserve="TABCOLS_WGT_Reserve";
		private const string TABCOLS_WGT_Reserve_Desc="TABCOLS_WGT_Reserve_Desc";

        /// <summary>
        /// Browsable(false) keeps Mode out of the grid even though it carries a category, label and
        /// description.
        /// </summary>
        [Category(SPPARAM_WGT_GENERAL)]
        [DisplayName(SPPARAM_WGT_MODE)]
        [System.ComponentModel.TypeConverter(typeof(PropertyList))]
        [Description(SPPARAM_WGT_MODE_Desc)]
        [System.ComponentModel.Browsable(false)]
		public virtual string Mode
		{
			get {return null;}
			set {}
		}

        /// <summary>
        /// The string properties from here on share one base behaviour: the getter returns null and
        /// the setter discards the value, so a write followed by a read gives null unless a derived
        /// class overrides both accessors.
        /// </summary>
        [Category(UDFPARAM_WGT_GENERAL)]
        [DisplayName(UDFPARAM_WGT_COLUMN_NAME)]
        [Description(UDFPARAM_WGT_COLUMN_NAME_Desc)]
        [System.ComponentModel.Editor(typeof(string), typeof(string))]
        public virtual string Name 
		{
			get {return null;}
			set {}
		}

        /// <summary>
        /// Names PropertyCombo as its UITypeEditor, whereas Name's editor attribute names string
        /// for both types.
        /// </summary>
        [Category(UDFPARAM_WGT_GENERAL)]
        [DisplayName(UDFPARAM_WGT_DATA_TYPE)]
        [Description(UDFPARAM_WGT_DATA_TYPE_Desc)]
        [System.ComponentModel.Editor(typeof(PropertyCombo), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string DataType
		{
			get {return null;}
			set {}
		}

        /// <summary>
        /// Filed under TABCOLS_WGT_GENERAL rather than UDFPARAM_WGT_GENERAL, so the grid groups it
        /// apart from the other general fields.
        /// </summary>
        [Category(TABCOLS_WGT_GENERAL)]
        [DisplayName(TABCOLS_WGT_DATATYPE_SCHEMA)]
        [Description(TABCOLS_WGT_DATATYPE_SCHEMA_Desc)]
        [System.ComponentModel.Editor(typeof(string), typeof(string))]
        public virtual string DataTypeSchema
		{
			get {return null;}
			set {}
		}

        /// <summary>
        /// Length, Precision, Scale, StartIndex and Reserve all read back 0 from their base getters
        /// and ignore writes.
        /// </summary>
        [Category(UDFPARAM_WGT_GENERAL)]
        [DisplayName(UDFPARAM_WGT_LENGTH)]
        [Description(UDFPARAM_WGT_LENGTH_Desc)]
        [System.ComponentModel.Editor(typeof(int), typeof(int))]
        public virtual int Length
		{
			get {return 0;}
			set {}
		}

        [Category(UDFPARAM_WGT_GENERAL)]
        [DisplayName(UDFPARAM_WGT_PRECISION)]
        [Description(UDFPARAM_WGT_PRECISION_Desc)]
		[System.ComponentModel.Editor(typeof(int), typeof(int))]
		public virtual int Precision
		{
			get {return 0;}
			set {}
		}

        [Category(UDFPARAM_WGT_GENERAL)]
        [DisplayName(UDFPARAM_WGT_SCALE)]
        [Description(UDFPARAM_WGT_SCALE_Desc)]
        [System.ComponentModel.Editor(typeof(int), typeof(int))]
        public virtual int Scale
		{
			get {return 0;}
			set {}
		}

        /// <summary>
        /// The base getter returns true whatever was assigned, so an instance with no override
        /// always reads true here.
        /// </summary>
        [Category(UDFPARAM_WGT_GENERAL)]
        [DisplayName(UDFPARAM_WGT_BINARY_DATA)]
        [Description(UDFPARAM_WGT_BINARY_DATA_Desc)]
        [System.ComponentModel.TypeConverter(typeof(bool))]
        public virtual bool IsBinaryData
		{
			get {return true;}
			set {}
		}

        [Category(UDFPARAM_WGT_GENERAL)]
        [DisplayName(UDFPARAM_WGT_UNITS)]
        [Description(UDFPARAM_WGT_UNITS_Desc)]
        [System.ComponentModel.TypeConverter(typeof(PropertyList))]
        public virtual string Units
		{
			get {return null;}
			set {}
		}

        [Category(UDFPARAM_WGT_GENERAL)]
        [DisplayName(UDFPARAM_WGT_COMMENT)]
        [Description(UDFPARAM_WGT_COMMENT_Desc)]
        [System.ComponentModel.Editor(typeof(string), typeof(string))]
        public virtual string Comment
		{
			get {return null;}
			set {}
		}

        /// <summary>
        /// Grouped under SPPARAM_WGT_GENERAL with Mode, DefaultValue, StartIndex, TimeQualifier,
        /// Storage and Reserve, not under UDFPARAM_WGT_GENERAL.
        /// </summary>
        [Category(SPPARAM_WGT_GENERAL)]
        [DisplayName(IDS_PARAM_SPECIFY_DTYPE)]
        [Description(IDS_PARAM_SPECIFY_DTYPE_DESC)]
        [System.ComponentModel.TypeConverter(typeof(PropertyList))]
        public virtual string DataTypeStyle
		{
			get {return null;}
			set {}
		}

        /// <summary>
        /// The three Like_ properties share the IDS_PARAM_LIKE category and each names
        /// PropertyCombo as its editor.
        /// </summary>
        [Category(IDS_PARAM_LIKE)]
        [DisplayName(IDS_PARAM_LIKE_OWNER)]
        [Description(IDS_PARAM_LIKE_OWNER_DESC)]
        [System.ComponentModel.Editor(typeof(PropertyCombo), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string Like_OwnerName
		{
			get {return null;}
			set {}
		}

        [Category(IDS_PARAM_LIKE)]
        [DisplayName(IDS_PARAM_LIKE_TABLE)]
        [Description(IDS_PARAM_LIKE_TABLE_DESC)]
        [System.ComponentModel.Editor(typeof(PropertyCombo), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string Like_TableName
		{
			get {return null;}
			set {}
		}

        [Category(IDS_PARAM_LIKE)]
        [DisplayName(IDS_PARAM_LIKE_COL)]
        [Description(IDS_PARAM_LIKE_COL_DESC)]
        [System.ComponentModel.Editor(typeof(PropertyCombo), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string Like_ColumnName
		{
			get {return null;}
			set {}
		}

        /// <summary>
        /// References_Type and References_DefaultNull form the IDS_PARAM_REF group; the flag's base
        /// getter returns false.
        /// </summary>
        [Category(IDS_PARAM_REF)]
        [DisplayName(IDS_PARAM_REF_TYPE)]
        [Description(IDS_PARAM_REF_TYPE_DESC)]
        [System.ComponentModel.TypeConverter(typeof(PropertyList))]
        public virtual string References_Type
		{
			get {return null;}
			set {}
		}

        [Category(IDS_PARAM_REF)]
        [DisplayName(IDS_PARAM_REF_DEFAULT_TO_NULL)]
        [Description(IDS_PARAM_REF_DEFAULT_TO_NULL_DESC)]
        [System.ComponentModel.TypeConverter(typeof(bool))]
        public virtual bool References_DefaultNull
		{
			get {return false;}
			set {}
		}

        [Category(SPPARAM_WGT_GENERAL)]
        [DisplayName(SP_IDS_DEFAULT_VALUE)]
        [Description(SP_IDS_DEFAULT_VALUE_DESC)]
        [System.ComponentModel.Editor(typeof(string), typeof(string))]
        public virtual string DefaultValue
		{
			get {return null;}
			set {}
		}

        #region Property StartIndex
        /// <summary>
        /// StartIndex, TimeQualifier, Storage and Reserve take their label keys from the
        /// TABCOLS_WGT_ constants but sit in the SPPARAM_WGT_GENERAL category.
        /// </summary>
        [Category(SPPARAM_WGT_GENERAL)]
        [DisplayName(TABCOLS_WGT_START_INDEX)]
        [Description(TABCOLS_WGT_START_INDEX_Desc)]
        [System.ComponentModel.Editor(typeof(int), typeof(int))]
        public virtual int StartIndex
        {
            get { return 0; }
            set { }
        }
        #endregion

        #region Property TimeQualifier
        [Category(SPPARAM_WGT_GENERAL)]
        [DisplayName(TABCOLS_WGT_TIME_QUALIFIER)]
        [Description(TABCOLS_WGT_TIME_QUALIFIER_Desc)]
        [System.ComponentModel.Editor(typeof(string), typeof(string))]
        public virtual string TimeQualifier
        {
            get { return null; }
            set { }
        }
        #endregion

        #region Property Storage
        [Category(SPPARAM_WGT_GENERAL)]
        [DisplayName(TABCOLS_WGT_Storage)]
        [Description(TABCOLS_WGT_Storage_Desc)]
        [System.ComponentModel.Editor(typeof(string), typeof(string))]
        public virtual string Storage
        {
            get { return null; }
            set { }
        }
        #endregion

        #region Property Reserve
        [Category(SPPARAM_WGT_GENERAL)]
        [DisplayName(TABCOLS_WGT_Reserve)]
        [Description(TABCOLS_WGT_Reserve_Desc)]
        [System.ComponentModel.Editor(typeof(int), typeof(int))]
        public virtual int Reserve
        {
            get { return 0; }
            set { }
        }
        #endregion

		/// <summary>
		/// Passes the property name to CheckWithTheSubClass and returns its answer unchanged;
		/// without an override that answer is null, so callers must handle null.
		/// </summary>
		public virtual object QueryListBox(string whichProp )
		{
			return CheckWithTheSubClass(  whichProp );
		}

		/// <summary>
		/// Override point where a derived class returns list content for whichProp; the base
		/// ignores the name.
		/// </summary>
		protected virtual object CheckWithTheSubClass( string whichProp )
		{
			return null;
		}

		/// <summary>
		/// Forwards to AddSubClassPropertyCommands, which is empty here, so calling this on a plain
		/// instance has no effect.
		/// </summary>
		public virtual void AddPropertyCommands()
		{
			AddSubClassPropertyCommands();
		}
        protected virtual void AddSubClassPropertyCommands()
        {
        }
        
		/// <summary>
		/// Returns null for every whichProp, so callers must treat null as meaning there is no
		/// dialog for that property.
		/// </summary>
		public virtual System.Windows.Forms.Form QueryDialog(string whichProp)
		{	
			System.Windows.Forms.Form dlg=null;		
			return dlg;
		}
	}
}
