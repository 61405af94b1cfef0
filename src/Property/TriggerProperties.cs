/*
 * Describes a database trigger to a property grid. Browsable properties are grouped into general
 * and reference categories and carry display attributes. Further properties marked
 * Browsable(false) hold UI state, such as whether the columns section is visible or whether the
 * SQL editor is read-only. This class keeps no state: its constructors ignore their arguments, its
 * getters return null, false, 0 or DateTime.MinValue, and its setters discard values. All real
 * values therefore come from derived overrides. Grid rows and list items are reached through
 * virtual methods that return null here.
 */
using System;
using System.Data.Sql;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace IBM.Data.Tools.Property
{
    /// <summary>
    /// Like the column class it derives from UIPropertyClass, but it declares no fields, so nothing
    /// passed to its constructors is retained.
    /// </summary>
    public class TriggerProperties : UIPropertyClass
    {

        #region Constructor
        /// <summary>
        /// Default Constructor for trigger properties
        /// </summary>
        public TriggerProperties()
        {
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="trigger">Trigger</param>
        public TriggerProperties(IBM.Data.Tools.IBMObjects.ITrigger trigger)
        {
        }

        #endregion

        #region Properties

        #region virtual properties

        /// <summary>
        /// A pointer to the containedObject (Trigger)
        /// </summary>
        [Browsable(false)]
        public virtual IBM.Data.Tools.IBMObjects.ITrigger ContainedObject
        {
            get
            {
                // Returns null because the trigger given to the constructor is not stored. An
                // object is returned only once a subclass overrides this.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Qualifier
        /// </summary>
        [Category("TRIG_VIEW_GENERAL")]
        [ReadOnly(true)]
        [DisplayName("TRIG_VIEW_TRIGGER_QUALIFIER")]
        [Description("TRIG_VIEW_TRIGGER_QUALIFIER_DESC")]
        [Editor(typeof(string), typeof(string))]
        public virtual string Qualifier
        {
            get
            {
                // ReadOnly(true) makes the grid show Qualifier without allowing edits. Definer and
                // CreationTime are marked the same way, while the other general properties stay
                // editable.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Definer
        /// </summary>
        [Category("TRIG_VIEW_GENERAL")]
        [ReadOnly(true)]
        [DisplayName("TRIG_VIEW_TRIGGER_DEFINER")]
        [Description("TRIG_VIEW_TRIGGER_DEFINER_DESC")]
        [Editor(typeof(string), typeof(string))]
        public virtual string Definer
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
        /// Name
        /// </summary>
        [Category("TRIG_VIEW_GENERAL")]
        [DisplayName("TRIG_VIEW_TRIGGER_NAME")]
        [Description("TRIG_VIEW_TRIGGER_NAME_DESC")]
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
        /// SchemaName
        /// </summary>
        [Category("TRIG_VIEW_GENERAL")]
        [DisplayName("TRIG_VIEW_SCHEMA_NAME")]
        [Description("TRIG_VIEW_SCHEMA_NAME_DESC")]
        [Editor(typeof(PropertyList), typeof(UITypeEditor))]
        public virtual string SchemaName
        {
            get
            {
                // Here PropertyList is named as a UI type editor. TriggerTime, TriggerEvent,
                // TriggerFrequency and TriggerMode instead name it as a type converter, so the
                // grid treats the two groups differently.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// TriggerTime
        /// </summary>
        [Category("TRIG_VIEW_GENERAL")]
        [DisplayName("TRIG_VIEW_TRIGGER_TIME")]
        [Description("TRIG_VIEW_TRIGGER_TIME_DESC")]
        [TypeConverter(typeof(PropertyList))]
        public virtual string TriggerTime
        {
            get
            {
                // TriggerTime, TriggerEvent and TriggerFrequency read null in the base, so without
                // an override the grid shows no choice selected.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// TriggerEvent
        /// </summary>
        [Category("TRIG_VIEW_GENERAL")]
        [DisplayName("TRIG_VIEW_TRIGGER_EVENT")]
        [Description("TRIG_VIEW_TRIGGER_EVENT_DESC")]
        [TypeConverter(typeof(PropertyList))]
        public virtual string TriggerEvent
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
        /// TriggerFrequency
        /// </summary>
        [Category("TRIG_VIEW_GENERAL")]
        [DisplayName("TRIG_VIEW_TRIGGER_FREQUENCY")]
        [Description("TRIG_VIEW_TRIGGER_FREQUENCY_DESC")]
        [TypeConverter(typeof(PropertyList))]
        public virtual string TriggerFrequency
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
        /// OldRowRef
        /// </summary>
        [Category("TRIG_VIEW_REFERENCE")]
        [DisplayName("TRIG_VIEW_TRIGGER_OLD_ROW")]
        [Description("TRIG_VIEW_TRIGGER_OLD_ROW_DESC")]
        [Editor(typeof(string), typeof(string))]
        public virtual string OldRowRef
        {
            get
            {
                // The four old and new row and table reference names sit in their own reference
                // category, apart from the general properties, and each reads null here.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// NewRowRef
        /// </summary>
        [Category("TRIG_VIEW_REFERENCE")]
        [DisplayName("TRIG_VIEW_TRIGGER_NEW_ROW")]
        [Description("TRIG_VIEW_TRIGGER_NEW_ROW_DESC")]
        [Editor(typeof(string), typeof(string))]
        public virtual string NewRowRef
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
        /// OldTableRef
        /// </summary>
        [Category("TRIG_VIEW_REFERENCE")]
        [DisplayName("TRIG_VIEW_TRIGGER_OLD_TABLE")]
        [Description("TRIG_VIEW_TRIGGER_OLD_TABLE_DESC")]
        [Editor(typeof(string), typeof(string))]
        public virtual string OldTableRef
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
        /// NewTableRef
        /// </summary>
        [Category("TRIG_VIEW_REFERENCE")]
        [DisplayName("TRIG_VIEW_TRIGGER_NEW_TABLE")]
        [Description("TRIG_VIEW_TRIGGER_NEW_TABLE_DESC")]
        [Editor(typeof(string), typeof(string))]
        public virtual string NewTableRef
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
        /// Comment
        /// </summary>
        [Category("TRIG_VIEW_GENERAL")]
        [DisplayName("TRIG_VIEW_TRIGGER_COMMENT")]
        [Description("TRIG_VIEW_TRIGGER_COMMENT_DESC")]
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
        /// TriggerMode
        /// </summary>
        [Category("TRIG_VIEW_GENERAL")]
        [DisplayName("TRIG_VIEW_TRIGGER_MODE")]
        [Description("TRIG_VIEW_TRIGGER_MODE_DESC")]
        [TypeConverter(typeof(PropertyList))]
        public virtual string TriggerMode
        {
            get
            {
                // TriggerMode also uses PropertyList as a converter and reads null in the base.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// CreationTime
        /// </summary>
        [Category("TRIG_VIEW_GENERAL")]
        [ReadOnly(true)]
        [DisplayName("TRIG_VIEW_TRIGGER_CREATE_TIME")]
        [Description("TRIG_VIEW_TRIGGER_CREATE_TIME_DESC")]
        [Editor(typeof(DateTime), typeof(DateTime))]
        public virtual DateTime CreationTime
        {
            get
            {
                // Convert.ToDateTime returns DateTime.MinValue for null, so the base creation time
                // is the minimum date rather than an exception.
                return Convert.ToDateTime(null);
            }
            set
            {
            }
        }

        #endregion

        #region Non-browsable properties

        /// <summary>
        /// Is the columns section visible in the trigger property pad
        /// </summary>
        [Browsable(false)]
        public virtual bool ColumnsSectionVisible
        {
            get
            {
                // Hidden from the grid. The setter keeps nothing, so after setting true a reader
                // still gets false unless a subclass overrides the property.
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Is the SQL editor read only
        /// </summary>
        [Browsable(false)]
        public virtual bool SQLEditorReadOnly
        {
            get
            {
                // Reads false in the base, so the editor is reported as editable unless
                // overridden.
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// This listbox holds the items for the schema
        /// </summary>
        [Browsable(false)]
        public virtual ListBox SchemaList
        {
            get
            {
                // No ListBox exists in the base. Callers that fill or read schema items get null
                // and need an override to get a real list.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Hidden from the grid; the base reports 0 regardless of any assigned sequence.
        /// </summary>
        [Browsable(false)]
        public virtual int TriggerSeq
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
        /// Hidden flag that reads false in the base whatever was set, so the name is reported as
        /// editable.
        /// </summary>
        [Browsable(false)]
        public virtual bool NameInGridReadOnly
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        

        #endregion

        #endregion

        #region public methods

        /// <summary>
        /// The list items for the given property; derived classes override this
        /// to supply them.
        /// </summary>
        /// <param name="whichProp"></param>
        /// <returns></returns>
        public virtual object QueryListBox(string whichProp)
        {
            // Unlike the column class, this method has no protected hook. Subclasses override it
            // directly, and the base returns null for every property name.
            return null;
        }

        /// <summary>
        /// The base ignores the designer string, so calling it on this class leaves every property
        /// at its base default.
        /// </summary>
        public virtual void SetDefaults(string designer)
        {
        }
        /// <summary>
        /// Gets the data for the datagrid - 
        /// NOTE : Since this is in a UI class file
        /// we cant put a list in the datagrid, because
        /// the datagrid binds the object to the list
        /// 
        /// UserControl which wants to bind a list, should
        /// have a collection for it, and bind it, irregardless of
        /// designtime list class
        /// </summary>
        /// <returns></returns>
        public virtual object[] GetDataForGridRow()
        {
            // Returns null rather than an empty array, so a caller building a grid row must check
            // for null before indexing.
            return null;
        }
        #endregion
    }
}
