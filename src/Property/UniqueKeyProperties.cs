/*
 * Property-grid wrapper for a unique key. At this level every property getter returns a default
 * (null or false) and every setter discards its value, so any real data comes from overriding
 * members in derived types. AddPropertyCommands is the public entry point and forwards to the
 * protected AddSubClassPropertyCommands hook, which is empty here.
 */
using System.ComponentModel;
using System.Collections;
using System.Drawing.Design;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.Property
{
    public class UniqueKeyProperties : TableKeyProperties
    {
        #region Constructors
        public UniqueKeyProperties()
            : base()
        {
        }

        public UniqueKeyProperties(IUniqueKey key)
        {
        }
        #endregion

        #region Access methods

        /// <summary>
        /// The object contained in the property manager
        /// </summary>
        [Browsable ( false)]
        public virtual IUniqueKey ContainedObject
        {
            // Returns null unless a derived type overrides it, so code reading the contained key
            // through this base type gets nothing.
            get { return null; }

            set {}
        }

        /// <summary>
        /// Unique Key Name.
        /// </summary>
        [DisplayName("KEYS_LIST_NAME"),
        Category("KEYS_LIST_GENERAL"),
        Description("KEYS_LIST_NAME_Desc"),
        Editor(typeof(string), typeof(string))]
        public virtual string Name
        {
            get { return null; }

            set {}

        }

        /// <summary>
        /// Property indicating whether this key does have unique constraint on the columns
        /// </summary>
        [TypeConverter(typeof(bool)),
        DisplayName("KEYS_LIST_IS_UNIQUE"),
        Category("KEYS_LIST_UKEY_SPECS"),
        Description("KEYS_LIST_IS_UNIQUE_Desc"),
        Browsable(false)]
        public virtual bool IsUnique
        {
            // Hidden from the grid by Browsable(false), and always false at this level.
            get { return false; }

            set {}

        }

        /// <summary>
        /// Property indicating all the columns present in this key
        /// </summary>
        [DisplayName("KEYS_LIST_COLUMNS"),
        Category("KEYS_LIST_GENERAL"),
        Description("KEYS_LIST_COLUMNS_Desc"),
        ReadOnly(true),
        Editor(typeof(string), typeof(string))]
        [Browsable(false)]
        public virtual SortedList Columns
        {
            get { return null; }

            set {}

        }
        #endregion

        #region Functionality

        /// <summary>
        /// Keeps one public entry point while derived types add their own commands by overriding
        /// the protected hook below.
        /// </summary>
        public virtual void AddPropertyCommands()
        {
            AddSubClassPropertyCommands();
        }

        protected virtual void AddSubClassPropertyCommands()
        {}
        #endregion
    }
}
