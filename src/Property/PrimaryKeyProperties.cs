using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace IBM.Data.Tools.Property
{
    /// <summary>
    /// Base property set for a primary key shown in the property grid. Every member returns null,
    /// false or an empty body here, so a derived class must override each property it wants to show
    /// with real data; the key passed to the constructor is not kept.
    /// </summary>
    public class PrimaryKeyProperties : TableKeyProperties
    {
        #region Constructor
        /// <summary>
        /// Default Constructor for primary key properties
        /// </summary>
        public PrimaryKeyProperties()
        {
        }

        /// <summary>
        /// Constructor for primary key
        /// </summary>
        /// <param name="key">Primary key</param>
        public PrimaryKeyProperties(IBM.Data.Tools.IBMObjects.IPrimaryKey key)
        {
        }
        #endregion

        #region Properties

        #region virtual properties
        /// <summary>
        /// A pointer to the containedObject (Primary key)
        /// </summary>
        [Browsable(false)]
        public virtual IBM.Data.Tools.IBMObjects.IPrimaryKey ContainedObject
        {
            get
            {
                // Returning null means the base class never holds a key; code reading
                // ContainedObject on a base instance must handle null.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// The name of the key
        /// </summary>
        [Category("KEYS_LIST_GENERAL")]
        [DisplayName("KEYS_LIST_NAME")]
        [Description("KEYS_LIST_NAME_Desc")]
        [Editor(typeof(string), typeof(string))]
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
        /// IsUnique
        /// </summary>
        [Category("KEYS_LIST_PKEY_SPECS")]
        [DisplayName("KEYS_LIST_IS_UNIQUE")]
        [Description("KEYS_LIST_IS_UNIQUE_Desc")]
        [TypeConverter(typeof(Boolean))]
        [Browsable(false)]
        public virtual Boolean IsUnique
        {
            get
            {
                // Hidden from the grid by Browsable(false), so this value is only seen by code,
                // not by the user.
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Columns
        /// </summary>
        [Category("KEYS_LIST_GENERAL")]
        [DisplayName("KEYS_LIST_COLUMNS")]
        [Description("KEYS_LIST_COLUMNS_Desc")]
        [Editor(typeof(string), typeof(string))]
        [ReadOnly(true)]
        [Browsable(false)]
        public virtual SortedList Columns
        {
            get
            {
                // Columns is both read-only and hidden in the grid; callers reading it on the base
                // class get null, not an empty list.
                return null;
            }
            set
            {
            }
        }
        #endregion virtual properties

        #endregion Properties

        #region public methods

        /// <summary>
        /// Wrapper to AddSubClassPropertyCommands, for overriden method to be re-entrant from the calling place 
        /// </summary>
        public virtual void AddPropertyCommands()
        {
            // Public entry point kept separate from the protected hook so callers always go
            // through one method while derived classes override only AddSubClassPropertyCommands.
            AddSubClassPropertyCommands();
        }


        #endregion

        #region protected methods

        /// <summary>
        /// Override this method to add new property click command handlers
        /// </summary>
        protected virtual void AddSubClassPropertyCommands()
        {
        }
        #endregion
    }
}
