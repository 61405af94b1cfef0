/*
 * Describes a table column to a property grid. Each browsable property carries Category,
 * DisplayName and Description attributes. The base getters return null, 0 or false and the setters
 * discard the value, so what a grid shows comes from whatever a derived class overrides. The
 * constructor that takes a connection stores it and caches its list of supported data types once,
 * at construction. List and command lookups go through public virtual methods that forward to
 * protected hooks, so a subclass can replace the hook while callers keep using the public method.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections.Generic;

namespace IBM.Data.Tools.Property
{
    /// <summary>
    /// Derives from UIPropertyClass. The connection and the data type list are real state held
    /// here, while every column attribute shown in the grid is a virtual property whose base
    /// accessors hold nothing.
    /// </summary>
    public class TableColumnProperties : UIPropertyClass
    {
        #region Member Variables
        /// <summary>
        /// Protected, so derived classes can read or replace it without going through VsConnInst.
        /// It stays null when the parameterless constructor is used, so code reading it must allow
        /// for null.
        /// </summary>
        protected IBM.Data.Tools.Provider.Common.VSConnection vsConnInst = null;

        /// <summary>
        /// Holds the data type names the connection returned at construction. It is null after the
        /// parameterless constructor until ListOfDataTypes is set. Nothing here copies the list;
        /// the field keeps the reference it was given.
        /// </summary>
        private List<string> listOfDataTypes = null;

        #endregion Member Variables

        #region Constructor
        /// <summary>
        /// Default Constructor for column properties
        /// </summary>
        public TableColumnProperties() : base()
        {
        }

        /// <summary>
        /// Initialize the column using this constructor
        /// </summary>
        /// <param name="vsConn"></param>
        public TableColumnProperties(IBM.Data.Tools.Provider.Common.VSConnection vsConn) : base()
        {
            // A null connection is rejected before anything is stored, so this constructor never
            // leaves a null connection behind. The exception message is the class name rather than
            // the parameter name.
            if (vsConn == null)
                throw new ArgumentException("TableColumnProperties");

            // The VsConnInst setter only writes vsConnInst, so this has the same effect as
            // assigning the field directly.
            VsConnInst = vsConn;

            // Queried once and cached. Later changes in what the connection supports are not seen
            // unless ListOfDataTypes is reassigned.
            listOfDataTypes = vsConn.GetSupportedDataTypes();
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// Hidden from the property grid like the other non-column state. It passes straight
        /// through to the protected field, with none of the constructor's null check.
        /// </summary>
        [Browsable(false)]
        public IBM.Data.Tools.Provider.Common.VSConnection VsConnInst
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

        /// <summary>
        /// ListOfDataTypes supported 
        /// </summary>
        [Browsable(false)]
        public List<string> ListOfDataTypes
        {
            get
            {
                // Returns whatever was cached or last assigned, which can be null after the
                // parameterless constructor.
                return listOfDataTypes;
            }
            set
            {
                // Accepts null or any list without checking, so readers of ListOfDataTypes must
                // handle both.
                listOfDataTypes = value;
            }
        }

        /// <summary>
        /// A pointer to the containedObject (Column)
        /// </summary>
        [Browsable(false)]
        public virtual IBM.Data.Tools.IBMObjects.IColumn ContainedObject
        {
            get
            {
                // The base returns null and its setter ignores the value. The column handed to
                // nothing here is kept, so a real object only appears once a subclass overrides
                // both accessors.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        [Category("TABCOLS_WGT_GENERAL")]
        [DisplayName("TABCOLS_WGT_COLUMN_NAME")]
        [Description("TABCOLS_WGT_COLUMN_NAME_Desc")]
        [Editor(typeof(string), typeof(string))]
        public virtual string Name
        {
            get
            {
                // Name, Comment, DataTypeSchema, Units and DefaultValue all read null in the base,
                // so a grid over an unoverridden instance shows them empty.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// DataType
        /// </summary>
        [Category("TABCOLS_WGT_GENERAL")]
        [DisplayName("TABCOLS_WGT_DATA_TYPE")]
        [Description("TABCOLS_WGT_DATA_TYPE_Desc")]
        [Editor(typeof(PropertyCombo), typeof(UITypeEditor))]
        public virtual string DataType
        {
            get
            {
                // The Editor attribute names PropertyCombo as this property's UI type editor, so
                // the grid opens that editor even though the base getter still yields null.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Comment
        /// </summary>
        [Category("TABCOLS_WGT_GENERAL")]
        [DisplayName("TABCOLS_WGT_COMMENT")]
        [Description("TABCOLS_WGT_COMMENT_Desc")]
        [Editor(typeof(string), typeof(string))]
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

        /// <summary>
        /// Length
        /// </summary>
        [Category("TABCOLS_WGT_GENERAL")]
        [DisplayName("TABCOLS_WGT_LENGTH")]
        [Description("TABCOLS_WGT_LENGTH_Desc")]
        [Editor(typeof(int), typeof(int))]
        public virtual int Length
        {
            get
            {
                // Length, Precision and Scale all return 0 in the base, and their setters drop the
                // value. Setting Length to 10 and reading it back therefore gives 0 unless a
                // subclass overrides it.
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Precision
        /// </summary>
        [Category("TABCOLS_WGT_GENERAL")]
        [DisplayName("TABCOLS_WGT_PRECISION")]
        [Description("TABCOLS_WGT_PRECISION_Desc")]
        [Editor(typeof(int), typeof(int))]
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

        /// <summary>
        /// Scale
        /// </summary>
        [Category("TABCOLS_WGT_GENERAL")]
        [DisplayName("TABCOLS_WGT_SCALE")]
        [Description("TABCOLS_WGT_SCALE_Desc")]
        [Editor(typeof(int), typeof(int))]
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
        /// DataTypeSchema ( Schema from where datatype belongs )
        /// </summary>
        [Category("TABCOLS_WGT_GENERAL")]
        [DisplayName("TABCOLS_WGT_DATATYPE_SCHEMA")]
        [Description("TABCOLS_WGT_DATATYPE_SCHEMA_Desc")]
        [Editor(typeof(string), typeof(string))]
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
        /// Units
        /// </summary>
        [Category("TABCOLS_WGT_GENERAL")]
        [DisplayName("TABCOLS_WGT_UNITS")]
        [TypeConverter(typeof(PropertyList))]
        [Description("TABCOLS_WGT_UNITS_Desc")]
        public virtual string Units
        {
            get
            {
                // Units names PropertyList as a type converter instead of an editor, so the grid
                // converts its value through that class.
                return null;
            }
            set
            {
            }
        }


        /// <summary>
        /// IsPrimaryKey
        /// </summary>
        [Category("TABCOLS_WGT_GENERAL")]
        [DisplayName("TABCOLS_WGT_PKEY")]
        [Description("TABCOLS_WGT_PKEY_Desc")]
        [TypeConverter(typeof(Boolean))]
        public virtual Boolean IsPrimaryKey
        {
            get
            {
                // IsPrimaryKey, AllowNulls, IsIdentity, IsPersisted and IsBinaryData all read
                // false in the base, whatever was assigned.
                return false;

            }
            set
            {
            }
        }

        /// <summary>
        /// AllowNulls
        /// </summary>
        [Category("TABCOLS_WGT_GENERAL")]
        [DisplayName("TABCOLS_WGT_ALLOW_NULLS")]
        [Description("TABCOLS_WGT_ALLOW_NULLS_Desc")]
        [TypeConverter(typeof(Boolean))]
        public virtual Boolean AllowNulls
        {
            get
            {
                return false;

            }
            set
            {
            }
        }
        
        /// <summary>
        /// DefaultValue
        /// </summary>
        [Category("TABCOLS_WGT_COMPUTED_COL_SPEC")]
        [DisplayName("TABCOLS_WGT_DEFAULT_VALUE")]
        [Description("TABCOLS_WGT_DEFAULT_VALUE_Desc")]
        [Editor(typeof(string), typeof(string))]
        public virtual string DefaultValue
        {
            get
            {
                // DefaultValue is grouped under the computed-column category, together with
                // Formula, rather than the general category.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// IsIdentity - Is column is an identity
        /// </summary>
        [Category("TABCOLS_WGT_IDENTITY_SPEC")]
        [DisplayName("TABCOLS_WGT_IS_IDENTITY")]
        [Description("TABCOLS_WGT_IS_IDENTITY_Desc")]
        [TypeConverter(typeof(Boolean))]
        public virtual Boolean IsIdentity
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// IdentityIncrement - identity increment
        /// </summary>
        [Category("TABCOLS_WGT_IDENTITY_SPEC")]
        [DisplayName("TABCOLS_WGT_IDENTITY_INCREMENT")]
        [Description("TABCOLS_WGT_IDENTITY_INCREMENT_Desc")]
        [Editor(typeof(int),typeof(int))]
        public virtual int IdentityIncrement
        {
            get
            {
                // IdentityIncrement and IdentitySeed sit in the identity category and both read 0
                // here. A seed of 1 with an increment of 1 would only show if a subclass overrides
                // them.
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// IdentitySeed - Identity Seed
        /// </summary>
        [Category("TABCOLS_WGT_IDENTITY_SPEC")]
        [DisplayName("TABCOLS_WGT_IDENTITY_SEED")]
        [Description("TABCOLS_WGT_IDENTITY_SEED_Desc")]
        [Editor(typeof(int), typeof(int))]
        public virtual int IdentitySeed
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
        /// IsPersisted - column is persist(value will be persisted by th column's values.
        /// </summary>
        [Category("TABCOLS_WGT_IDENTITY_SPEC")]
        [DisplayName("TABCOLS_WGT_IS_PERSISTED")]
        [Description("TABCOLS_WGT_IS_PERSISTED_Desc")]
        [TypeConverter(typeof(Boolean))]
        public virtual Boolean IsPersisted
        {
            get
            {
                return false;
            }
            set
            {
            }
        }


        /// <summary>
        /// Formula 
        /// </summary>
        [Category("TABCOLS_WGT_COMPUTED_COL_SPEC")]
        [DisplayName("TABCOLS_WGT_FORMULA")]
        [Description("TABCOLS_WGT_FORMULA_Desc")]
        [Editor(typeof(PropertyButton), typeof(UITypeEditor))]
        public virtual string Formula
        {
            get
            {
                // Formula names PropertyButton as its UI type editor, so the grid opens that
                // editor for it. The base value is still null.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// IsBinaryData
        /// </summary>
        [Category("TABCOLS_WGT_GENERAL")]
        [DisplayName("TABCOLS_WGT_BINARY_DATA")]
        [Description("TABCOLS_WGT_BINARY_DATA_Desc")]
        [TypeConverter(typeof(Boolean))]
        public virtual Boolean IsBinaryData
        {
            get
            {
              return false;
            }
            set
            {
            }
        }

        
        /// <summary>
        /// Gives the num of records to be persisted
        /// </summary>
        [Category("TABCOLS_WGT_IDENTITY_SPEC")]
        [DisplayName("TABCOLS_WGT_NUM_TO_PERSIST")]
        [Description("TABCOLS_WGT_NUM_TO_PERSIST_Desc")]
        [Editor(typeof(int), typeof(int))]
        public virtual int NumRowsToPersist
        {
            get
            {
                // NumRowsToPersist is grouped with the identity settings and reads 0 in the base.
                return 0;
            }
            set
            {
            }
        }
        #endregion

        #region Public UI Methods

        /// <summary>
        /// The wrapper method - This method is added to support the reentrancy
        /// It calls the CheckWithTheSubClass, so that immediate children can override the
        /// functionality .
        /// </summary>
        /// <param name="whichProp"></param>
        /// <returns></returns>
        public virtual object QueryListBox(string whichProp)
        {
            // Returns the hook's result unchanged. A subclass that overrides CheckWithTheSubClass
            // keeps this forwarding, while one that overrides QueryListBox itself replaces it.
            return CheckWithTheSubClass(whichProp);
        }

        /// <summary>
        /// Override this method in the derived class to supply the list items
        /// </summary>
        /// <param name="whichProp"></param>
        /// <returns></returns>
        protected virtual object CheckWithTheSubClass(string whichProp)
        {
            // The base supplies no items and returns null for every property name, including null
            // or unknown names.
            return null;
        }

        /// <summary>
        /// The dialog for the given property; derived classes override this
        /// to return the Form to be shown
        /// </summary>
        /// <param name="whichProp"></param>
        /// <returns></returns>
        public virtual Form QueryDialog(string whichProp)
        {
            // The base offers no dialog for any property, so callers receive null.
            return null;
        }

        /// <summary>
        /// Wrapper to AddSubClassPropertyCommands, for overriden method to be re-entrant from the calling place 
        /// </summary>
        public virtual void AddPropertyCommands()
        {
            // Only forwards to the hook. Subclasses register their handlers there, and the base
            // hook does nothing, so on this class the call has no effect.
            AddSubClassPropertyCommands();
        }
        #endregion Public UI Methods

        #region Protected Methods

        /// <summary>
        /// Override this method to add new property click command handlers
        /// </summary>
        protected virtual void AddSubClassPropertyCommands()
        {

        }
        #endregion Protected Methods
    }
}
