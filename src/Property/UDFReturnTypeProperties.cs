/*
 * Mirrors the parameter property model for a function's return type: the same connection and
 * data-type state, the same default-returning virtual properties and the same null-returning
 * hooks, but without Mode, the Like_ group and DefaultValue. Only the VSConnection constructor
 * fills the connection and the data-type list. Every attributed property returns a fixed default
 * and keeps no written value, so real data must come from derived classes.
 */
using System.ComponentModel;
using System.Collections.Generic;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Common;
using IBM.Data.Tools.IBMObjects;


namespace IBM.Data.Tools.Property
{
    /// <summary>
    /// Holds the same two pieces of state as UDFParamProperties but does not derive from it, so a
    /// change to one class is not picked up by the other.
    /// </summary>
    public class UDFReturnTypeProperties : UIPropertyClass
    {        
        /// <summary>
        /// Protected so derived classes can use the connection directly; VsConnInst wraps this same
        /// field.
        /// </summary>
        protected VSConnection vsConnInst = null;

        /// <summary>
        /// Private by default and reachable from derived classes only through ListOfDataTypes; it
        /// stays null unless the VSConnection constructor or that setter assigns it.
        /// </summary>
        List<string> mListOfDataType;

        /// <summary>
        /// Leaves the connection and the data-type list null, so a caller using this form must set
        /// both properties itself.
        /// </summary>
        public UDFReturnTypeProperties()
        {
        }

        /// <summary>
        /// The param argument is ignored, so the result matches the parameterless constructor.
        /// </summary>
        public UDFReturnTypeProperties(IParameter param)
        {
        }

        
        public UDFReturnTypeProperties(VSConnection vsConn)
        {
            // A null connection is rejected with an ArgumentException carrying the class name,
            // because the steps below dereference vsConn.
            if (vsConn == null) throw new System.ArgumentException("UDFReturnTypeProperties");
            #region coding to get the VSConnection
            this.VsConnInst = vsConn;
            #endregion
            #region Coding to get the DataTypes (property combobox)
            // Runs after the connection is stored and reads the supported types from that same
            // connection.
            this.mListOfDataType = vsConn.GetSupportedDataTypes();
            #endregion 
        } 
        #region what type of object do we look at?, parameters do not carry a VSConnection so pass one in
        /// <summary>
        /// Browsable(false) keeps the connection out of the grid's list.
        /// </summary>
        [Browsable(false)]
        public VSConnection VsConnInst
        {
            get { return this.vsConnInst; }
            set { this.vsConnInst = value; }
        }
        #endregion

        /// <summary>
        /// Hidden from the grid; the setter lets callers built with another constructor supply the
        /// list later.
        /// </summary>
        [Browsable(false)]
        public List<string> ListOfDataTypes
        {
            get { return this.mListOfDataType; }
            set { this.mListOfDataType = value; }
        }
        /// <summary>
        /// Typed as IParameter as in the parameter class; the base getter returns null and the
        /// setter drops the value.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual IParameter ContainedObject
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Only the UDFRTNTYPE_ keys are specific to the return type; the SPPARAM_, IDS_PARAM_ and
        /// TABCOLS_ values are the same strings as in UDFParamProperties, so both grids show
        /// matching text for the shared properties.
        /// </summary>
        private const string SPPARAM_WGT_GENERAL="SPPARAM_WGT_GENERAL";
		private const string UDFRTNTYPE_WGT_GENERAL="UDFRTNTYPE_WGT_GENERAL";
		private const string IDS_PARAM_SPECIFY_DTYPE="IDS_PARAM_SPECIFY_DTYPE";
		private const string IDS_PARAM_SPECIFY_DTYPE_DESC="IDS_PARAM_SPECIFY_DTYPE_DESC";
		private const string IDS_PARAM_REF_TYPE="IDS_PARAM_REF_TYPE";
		private const string IDS_PARAM_REF_TYPE_DESC="IDS_PARAM_REF_TYPE_DESC";
		private const string IDS_PARAM_REF_DEFAULT_TO_NULL="IDS_PARAM_REF_DEFAULT_TO_NULL";
		private const string IDS_PARAM_REF_DEFAULT_TO_NULL_DESC="IDS_PARAM_REF_DEFAULT_TO_NULL_DESC";
		private const string IDS_PARAM_REF="IDS_PARAM_REF";
		private const string UDFRTNTYPE_WGT_COLUMN_NAME="UDFRTNTYPE_WGT_COLUMN_NAME";
		private const string UDFRTNTYPE_WGT_COLUMN_NAME_Desc="UDFRTNTYPE_WGT_COLUMN_NAME_Desc";
		private const string UDFRTNTYPE_WGT_DATA_TYPE="UDFRTNTYPE_WGT_DATA_TYPE";
		private const string UDFRTNTYPE_WGT_DATA_TYPE_Desc="UDFRTNTYPE_WGT_DATA_TYPE_Desc";
		private const string TABCOLS_WGT_GENERAL="TABCOLS_WGT_GENERAL";
		private const string TABCOLS_WGT_DATATYPE_SCHEMA="TABCOLS_WGT_DATATYPE_SCHEMA";
		private const string TABCOLS_WGT_DATATYPE_SCHEMA_Desc="TABCOLS_WGT_DATATYPE_SCHEMA_Desc";
		private const string UDFRTNTYPE_WGT_LENGTH="UDFRTNTYPE_WGT_LENGTH";
		private const string UDFRTNTYPE_WGT_LENGTH_Desc="UDFRTNTYPE_WGT_LENGTH_Desc";
		private const string UDFRTNTYPE_WGT_PRECISION="UDFRTNTYPE_WGT_PRECISION";
		private const string UDFRTNTYPE_WGT_PRECISION_Desc="UDFRTNTYPE_WGT_PRECISION_Desc";
		private const string UDFRTNTYPE_WGT_SCALE="UDFRTNTYPE_WGT_SCALE";
		private const string UDFRTNTYPE_WGT_SCALE_Desc="UDFRTNTYPE_WGT_SCALE_Desc";
		private const string UDFRTNTYPE_WGT_BINARY_DATA="UDFRTNTYPE_WGT_BINARY_DATA";
		private const string UDFRTNTYPE_WGT_BINARY_DATA_Desc="UDFRTNTYPE_WGT_BINARY_DATA_Desc";
		private const string UDFRTNTYPE_WGT_UNITS="UDFRTNTYPE_WGT_UNITS";
		private const string UDFRTNTYPE_WGT_UNITS_Desc="UDFRTNTYPE_WGT_UNITS_Desc";
		private const string UDFRTNTYPE_WGT_COMMENT="UDFRTNTYPE_WGT_COMMENT";
		private const string UDFRTNTYPE_WGT_COMMENT_Desc="UDFRTNTYPE_WGT_COMMENT_Desc";
		private const string TABCOLS_WGT_START_INDEX="TABCOLS_WGT_START_INDEX";
		private const string TABCOLS_WGT_START_INDEX_Desc="TABCOLS_WGT_START_INDEX_Desc";
		private const string TABCOLS_WGT_TIME_QUALIFIER="TABCOLS_WGT_TIME_QUALIFIER";
		private const string TABCOLS_WGT_TIME_QUALIFIER_Desc="TABCOLS_WGT_TIME_QUALIFIER_Desc";
		private const string TABCOLS_WGT_Storage="TABCOLS_WGT_Storage";
		private const string TABCOLS_WGT_Storage_Desc="TABCOLS_WGT_Storage_Desc";
		private const string TABCOLS_WGT_Reserve="TABCOLS_WGT_Reserve";
		private const string TABCOLS_WGT_Reserve_Desc="TABCOLS_WGT_Reserve_Desc";

        /// <summary>
        /// The string properties below return null from their base getters and discard writes, so a
        /// read after a write gives null unless a derived class overrides both accessors.
        /// </summary>
        [Category(UDFRTNTYPE_WGT_GENERAL)]
        [DisplayName(UDFRTNTYPE_WGT_COLUMN_NAME)]
        [Description(UDFRTNTYPE_WGT_COLUMN_NAME_Desc)]
        [System.ComponentModel.Editor(typeof(string), typeof(string))]
        public virtual string Name
		{
            get { return null; }
			set {}
		}

        /// <summary>
        /// Names PropertyCombo as its UITypeEditor, unlike the other string properties in this
        /// group.
        /// </summary>
        [Category(UDFRTNTYPE_WGT_GENERAL)]
        [DisplayName(UDFRTNTYPE_WGT_DATA_TYPE)]
        [Description(UDFRTNTYPE_WGT_DATA_TYPE_Desc)]
        [System.ComponentModel.Editor(typeof(PropertyCombo), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string DataType
		{
			get {return null;}
			set {}
		}

        /// <summary>
        /// Sits in TABCOLS_WGT_GENERAL, apart from the UDFRTNTYPE_WGT_GENERAL group.
        /// </summary>
        [Category(TABCOLS_WGT_GENERAL)]
        [DisplayName(TABCOLS_WGT_DATATYPE_SCHEMA)]
        [Description(TABCOLS_WGT_DATATYPE_SCHEMA_Desc)]
        [System.ComponentModel.Editor(typeof(string), typeof(string))]
        public virtual string DataTypeSchema
		{
            get { return null; }
			set {}
		}

        /// <summary>
        /// Length, Precision, Scale, StartIndex and Reserve all read back 0 from their base getters
        /// and ignore writes.
        /// </summary>
        [Category(UDFRTNTYPE_WGT_GENERAL)]
        [DisplayName(UDFRTNTYPE_WGT_LENGTH)]
        [Description(UDFRTNTYPE_WGT_LENGTH_Desc)]
        [System.ComponentModel.Editor(typeof(int), typeof(int))]
        public virtual int Length
		{
			get {return 0;}
			set {}
		}

        [Category(UDFRTNTYPE_WGT_GENERAL)]
        [DisplayName(UDFRTNTYPE_WGT_PRECISION)]
        [Description(UDFRTNTYPE_WGT_PRECISION_Desc)]
        [System.ComponentModel.Editor(typeof(int), typeof(int))]
        public virtual int Precision
		{
			get {return 0;}
			set {}
		}

        [Category(UDFRTNTYPE_WGT_GENERAL)]
        [DisplayName(UDFRTNTYPE_WGT_SCALE)]
        [Description(UDFRTNTYPE_WGT_SCALE_Desc)]
        [System.ComponentModel.Editor(typeof(int), typeof(int))]
        public virtual int Scale
		{
			get {return 0;}
			set {}
		}

        /// <summary>
        /// The base getter returns true whatever was assigned.
        /// </summary>
        [Category(UDFRTNTYPE_WGT_GENERAL)]
        [DisplayName(UDFRTNTYPE_WGT_BINARY_DATA)]
        [Description(UDFRTNTYPE_WGT_BINARY_DATA_Desc)]
        [System.ComponentModel.TypeConverter(typeof(bool))]
        public virtual bool IsBinaryData
		{
			get {return true;}
			set {}
		}

        [Category(UDFRTNTYPE_WGT_GENERAL)]
        [DisplayName(UDFRTNTYPE_WGT_UNITS)]
        [Description(UDFRTNTYPE_WGT_UNITS_Desc)]
        [System.ComponentModel.TypeConverter(typeof(PropertyList))]
        public virtual string Units
		{
			get {return null;}
			set {}
		}

        [Category(UDFRTNTYPE_WGT_GENERAL)]
        [DisplayName(UDFRTNTYPE_WGT_COMMENT)]
        [Description(UDFRTNTYPE_WGT_COMMENT_Desc)]
        [System.ComponentModel.Editor(typeof(string), typeof(string))]
        public virtual string Comment
		{
			get {return null;}
			set {}
		}

        /// <summary>
        /// Grouped under SPPARAM_WGT_GENERAL with StartIndex, TimeQualifier, Storage and Reserve.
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

        #region Property StartIndex
        /// <summary>
        /// These four properties take their label keys from the TABCOLS_WGT_ constants but sit in
        /// SPPARAM_WGT_GENERAL, as in the parameter class.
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
		/// Returns whatever CheckWithTheSubClass gives for the property name, which is null unless
		/// a derived class overrides that hook.
		/// </summary>
		public virtual object QueryListBox(string whichProp )
		{
			return CheckWithTheSubClass(  whichProp );
		}

		protected virtual object CheckWithTheSubClass( string whichProp )
		{
			return null;
		}

		/// <summary>
		/// Forwards to AddSubClassPropertyCommands, which is empty here, so the call has no effect
		/// on a plain instance.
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
		/// dialog.
		/// </summary>
		public virtual System.Windows.Forms.Form QueryDialog(string whichProp)
		{	
			System.Windows.Forms.Form dlg=null;		
			return dlg;
		}
    }
}
