/*
 * Stored-procedure parameter attributes are exposed as a set of property-grid entries on a
 * UIPropertyClass base. Each entry is tagged with Category, DisplayName and Description keys and
 * an editor or converter type, and returns a fixed default that subclasses override. The
 * connection constructor caches the connection and the data-type names it reports, for later use
 * by list and combo editors. QueryListBox and AddPropertyCommands forward to protected virtual
 * hooks, so subclasses can override either the public entry or the hook. SPProperties is a
 * separate, empty UIPropertyClass subclass.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.DB2;
using IBM.Data.Informix;

namespace IBM.Data.Tools.Property
{
	/// <summary>
	/// Every grid-visible property here is virtual, so the getter and setter bodies below only
	/// define what a subclass inherits if it does not override them.
	/// </summary>
	public class SPParamProperties : UIPropertyClass
	{
		/// <summary>
		/// Protected so subclasses can reach the connection directly, without the VsConnInst
		/// property; it is null unless the connection constructor or the setter assigned it.
		/// </summary>
		protected Provider.Common.VSConnection vsConnInst = null;
		/// <summary>
		/// Holds the list returned by GetSupportedDataTypes; stays null under the parameterless and
		/// IParameter constructors.
		/// </summary>
		private List<string> _dataType;
		
		/// <summary>
		/// Leaves the connection and the data-type list null.
		/// </summary>
		public SPParamProperties()
		{
		}

        /// <summary>
        /// Nothing is kept from param, so both fields stay null exactly as with the parameterless
        /// constructor.
        /// </summary>
        public SPParamProperties(IParameter param)
        {
        }

		public SPParamProperties(Provider.Common.VSConnection vsConn)
		{
            // The check runs before any field is assigned, so a null connection throws
            // ArgumentException and no object is built.
            if (vsConn == null)
				throw new System.ArgumentException("SPParamProperties");
            VsConnInst = vsConn;
			// Must follow the null check, since it dereferences vsConn; the list is fetched once
			// here and not refreshed later.
			_dataType = vsConn.GetSupportedDataTypes();
			return;
		}

		/// <summary>
		/// Browsable(false) keeps this and the next two plumbing properties out of the property
		/// grid, while code can still read and set them.
		/// </summary>
		[Browsable(false)]
		public Provider.Common.VSConnection VsConnInst
		{
			get
			{
				return vsConnInst;
			}
			set
			{
				vsConnInst = value;
			}
		}

		[Browsable(false)]
		public List<string> ListOfDataTypes
		{
			get
			{
				return _dataType;
			}
			set
			{
				_dataType = value;
			}
		}

		/// <summary>
		/// The base getter returns null and the setter discards its value, so callers reading it
		/// get null unless a subclass overrides both.
		/// </summary>
		[Browsable(false)]
		public virtual IParameter ContainedObject
		{
			get
			{
				return null;
			}
			set
			{	
			}
		}

		/// <summary>
		/// Name and the other string properties in this group return null in the base class, and
		/// their setters drop the assigned value.
		/// </summary>
		[Category("SPPARAM_WGT_GENERAL")]
		[Editor(typeof(string), typeof(string))]
        [DescriptionAttribute("SPPARAM_WGT_COLUMN_NAME_Desc")]
        [DisplayName("SPPARAM_WGT_COLUMN_NAME")]
		public virtual string Name
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

        /// <summary>
        /// Unlike the plain text fields, DataType edits through PropertyCombo registered as a
        /// UITypeEditor, which gives the grid a drop-down rather than free text.
        /// </summary>
        [Category("SPPARAM_WGT_GENERAL")]
        [DisplayName("SPPARAM_WGT_DATA_TYPE")]
		[Editor(typeof(PropertyCombo), typeof(System.Drawing.Design.UITypeEditor))]
        [DescriptionAttribute("SPPARAM_WGT_DATA_TYPE_Desc")]
        public virtual string DataType
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

        [Category("TABCOLS_WGT_GENERAL")]
        [Description("TABCOLS_WGT_DATATYPE_SCHEMA_Desc")]
        [Editor(typeof(string), typeof(string)), DisplayName("TABCOLS_WGT_DATATYPE_SCHEMA")]
        public virtual string DataTypeSchema
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        /// <summary>
        /// Length, Precision and Scale all return 0 in the base, so a grid bound to an unoverridden
        /// instance shows zeros for every numeric size.
        /// </summary>
        [DisplayName("SPPARAM_WGT_LENGTH")]
        [Editor(typeof(int), typeof(int))]
        [Category("SPPARAM_WGT_GENERAL")]
        [Description("SPPARAM_WGT_LENGTH_Desc")]
		public virtual int Length
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}
        [DisplayName("SPPARAM_WGT_PRECISION")]
        [Category("SPPARAM_WGT_GENERAL")]
        [Editor(typeof(int), typeof(int))]
        [Description("SPPARAM_WGT_PRECISION_Desc")]
        public virtual int Precision
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }
        [Category("SPPARAM_WGT_GENERAL")]
        [Description("SPPARAM_WGT_SCALE_Desc")]
        [Editor(typeof(int), typeof(int))]
        [DisplayName("SPPARAM_WGT_SCALE")]
        public virtual int Scale
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// This is the only boolean here whose base default is true; References_DefaultNull
        /// defaults to false.
        /// </summary>
        [Category("SPPARAM_WGT_GENERAL")]
        [DisplayName("SPPARAM_WGT_BINARY_DATA")]
        [TypeConverter(typeof(bool))]
        [Description("SPPARAM_WGT_BINARY_DATA_Desc")]
        public virtual bool IsBinaryData
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
        /// <summary>
        /// PropertyList is attached as a TypeConverter, the hook the grid uses to offer a fixed
        /// list of values, as with Mode, DataTypeStyle and References_Type.
        /// </summary>
        [DisplayName("SPPARAM_WGT_UNITS")]
        [TypeConverter(typeof(PropertyList))]
        [Description("SPPARAM_WGT_UNITS_Desc")]
        [Category("SPPARAM_WGT_GENERAL")]
        public virtual string Units
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        [Category("SPPARAM_WGT_GENERAL")]
        [Editor(typeof(string), typeof(string))]
        [DescriptionAttribute("SPPARAM_WGT_COMMENT_Desc")]
        [DisplayName("SPPARAM_WGT_COMMENT")]
        public virtual string Comment
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        [Category("SPPARAM_WGT_GENERAL")]
        [TypeConverter(typeof(PropertyList))]
        [DisplayName("SPPARAM_WGT_MODE")]
        [DescriptionAttribute("SPPARAM_WGT_MODE_Desc")]
        public virtual string Mode
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// The type style chosen here sits beside the LIKE owner, table and column entries below,
        /// which share their own category in the grid.
        /// </summary>
        [Category("SPPARAM_WGT_GENERAL")]
        [Description("IDS_PARAM_SPECIFY_DTYPE_DESC")]
        [TypeConverter(typeof(PropertyList))]
        [DisplayName("IDS_PARAM_SPECIFY_DTYPE")]
        public virtual string DataTypeStyle
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// The three Like_ properties share the IDS_PARAM_LIKE category and the PropertyCombo
        /// editor, so they appear together as drop-downs.
        /// </summary>
        [Category("IDS_PARAM_LIKE")]
        [Description("IDS_PARAM_LIKE_OWNER_DESC")]
        [DisplayName("IDS_PARAM_LIKE_OWNER")]
        [Editor(typeof(PropertyCombo), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string Like_OwnerName
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        [DisplayName("IDS_PARAM_LIKE_TABLE")]
        [Description("IDS_PARAM_LIKE_TABLE_DESC")]
        [Editor(typeof(PropertyCombo), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("IDS_PARAM_LIKE")]
        public virtual string Like_TableName
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        [Category("IDS_PARAM_LIKE")]
        [DisplayName("IDS_PARAM_LIKE_COL")]
        [Description("IDS_PARAM_LIKE_COL_DESC")]
        [Editor(typeof(PropertyCombo), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string Like_ColumnName
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// References_Type and References_DefaultNull form the IDS_PARAM_REF category.
        /// </summary>
        [Category("IDS_PARAM_REF")]
        [DisplayName("IDS_PARAM_REF_TYPE")]
        [Description("IDS_PARAM_REF_TYPE_DESC")]
        [TypeConverter(typeof(PropertyList))]
        public virtual string References_Type
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        [DescriptionAttribute("IDS_PARAM_REF_DEFAULT_TO_NULL_DESC")]
        [Category("IDS_PARAM_REF")]
        [TypeConverter(typeof(bool))]
        [DisplayName("IDS_PARAM_REF_DEFAULT_TO_NULL")]
        public virtual bool References_DefaultNull
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [Description("SP_IDS_DEFAULT_VALUE_DESC")]
        [DisplayName("SP_IDS_DEFAULT_VALUE")]
        [Category("SPPARAM_WGT_GENERAL")]
        [Editor(typeof(string), typeof(string))]
        public virtual string DefaultValue
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// StartIndex, TimeQualifier, Storage and Reserve reuse the TABCOLS_WGT keys while sitting
        /// in the SPPARAM_WGT_GENERAL category.
        /// </summary>
        [Category("SPPARAM_WGT_GENERAL")]
        [DisplayName("TABCOLS_WGT_START_INDEX")]
        [Editor(typeof(int), typeof(int))]
        [DescriptionAttribute("TABCOLS_WGT_START_INDEX_Desc")]
        public virtual int StartIndex
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        [DisplayName("TABCOLS_WGT_TIME_QUALIFIER")]
        [Editor(typeof(string), typeof(string))]
        [Category("SPPARAM_WGT_GENERAL")]
        [Description("TABCOLS_WGT_TIME_QUALIFIER_Desc")]
        public virtual string TimeQualifier
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        [DisplayName("TABCOLS_WGT_Storage")]
        [Editor(typeof(string), typeof(string))]
        [Category("SPPARAM_WGT_GENERAL")]
        [Description("TABCOLS_WGT_Storage_Desc")]
        public virtual string Storage
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        [Category("SPPARAM_WGT_GENERAL")]
        [Description("TABCOLS_WGT_Reserve_Desc")]
        [Editor(typeof(int), typeof(int))]
        [DisplayName("TABCOLS_WGT_Reserve")]
        public virtual int Reserve
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }
		#region Add property commands - Overrides

		/// <summary>
		/// Callers pass a property name; the base forwards it unchanged to CheckWithTheSubClass and
		/// returns its result, which is null unless a subclass overrides one of the two.
		/// </summary>
		public virtual object QueryListBox(string whichProp)
		{
            return CheckWithTheSubClass(whichProp);
		}

		/// <summary>
		/// With no override, every property name, known or not, yields null.
		/// </summary>
		protected virtual object CheckWithTheSubClass(string whichProp)
		{
			return null;
		}
        
        /// <summary>
        /// Same shape as QueryListBox: the public method only calls the protected hook, which does
        /// nothing in the base.
        /// </summary>
        public virtual void AddPropertyCommands()
        {
            AddSubClassPropertyCommands();
        }

        protected virtual void AddSubClassPropertyCommands()
        {
        }

		/// <summary>
		/// No dialog is offered for any property name in the base; callers receive null.
		/// </summary>
		public virtual Form QueryDialog(string whichProp)
		{
			return null;
		}
		#endregion
	}
	/// <summary>
	/// Carries no members of its own, so it behaves exactly as UIPropertyClass does.
	/// </summary>
	public class SPProperties : UIPropertyClass
	{
		public SPProperties()
		{
		}	
	}
}
