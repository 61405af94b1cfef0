/*
 * Defines property-grid models for check constraints, table keys and foreign keys, each built on
 * UIPropertyClass so a grid reads their attribute-tagged properties. The attributes give each
 * member a display name, a category and a description key, and mark some members hidden or
 * read-only. TableKeyProperties holds the only stored state, the key type, and answers list
 * queries for it. ForeignKeyProperties extends it and hides that list lookup with its own. Each
 * class exposes AddPropertyCommands, which runs a protected hook that subclasses override to
 * register their own commands.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.Win32;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Utilities;

namespace IBM.Data.Tools.Property
{
  /// <summary>
  /// Collection of properties for a check constraint. Presents these
  /// checkable properties.
  /// </summary>
  public class CheckConstraintProperties: UIPropertyClass 
  {
    public CheckConstraintProperties() 
    {
    }


    public CheckConstraintProperties(IConstraint cc) 
    {
    }


    /// <summary>
    /// Hidden from the grid by Browsable(false); the getter returns null and the setter discards
    /// the value.
    /// </summary>
    [Browsable(false)]
    virtual public IConstraint ContainedObject{
      get{return null;}
      set{return;}
    }

    /// <summary>
    /// Name, Comment and Expression share the CHK_CONST_GENERAL category, so a grid groups them
    /// together; Expression is also hidden and read-only.
    /// </summary>
    [Editor(typeof(string), typeof(string))]
    [DisplayName("CHK_CONST_NAME")]
    [Category("CHK_CONST_GENERAL")]
    [Description("CHK_CONST_NAME_Desc")]
    virtual public string Name {
      get {return null;}
      set {return;}
    }


    /// <summary>
    /// Hidden from the grid; the getter always reports false whatever was assigned.
    /// </summary>
    [Category("CHK_CONST_GENERAL")]
    [TypeConverter(typeof(bool))]
    [DisplayName("CHK_CONST_ENFORCE")]
    [Description("CHK_CONST_ENFORCE_Desc")]
    [Browsable(false)]
    virtual public bool EnforceForInsertsAndUpdates{
      get {return false;}
      set {return;}
    }


    [Category("CHK_CONST_GENERAL")]
    [DisplayName("CHK_CONST_COMMENT")]
    [Editor(typeof(string), typeof(string))]
    [Description("CHK_CONST_COMMENT_Desc")]
    virtual public string Comment {
      get {return null;}
      set {return;}
    }


      [Browsable(false)]
      [Description("CHK_CONST_EXPRESSION_Desc")]
      [Editor(typeof(string), typeof(string))]
      [Category("CHK_CONST_GENERAL")]
      [ReadOnly(true)]
      [DisplayName("CHK_CONST_EXPRESSION")]
      virtual public string Expression 
      {
        get {return null;}
        set {return;}
      }


    /// <summary>
    /// Public entry that only forwards to the protected hook, so subclasses add their commands by
    /// overriding AddSubClassPropertyCommands rather than this method.
    /// </summary>
    public virtual void AddPropertyCommands() 
    {
      AddSubClassPropertyCommands();
    }

    /// <summary>
    /// Empty in this class; it is the point subclasses override.
    /// </summary>
    protected virtual void AddSubClassPropertyCommands() 
    {
    }
  }

  /// <summary>
  /// A collection of properties for a Table Key. Provides a list of
  /// choices for the key type.
  /// </summary>
  public class TableKeyProperties : UIPropertyClass
  {
    /// <summary>
    /// Backing field for KeyType; it holds either null or a value already passed through
    /// SQLIdentifierFormatter.FormatUserIdentifier.
    /// </summary>
    protected string m_KeyType;
    
    public TableKeyProperties() 
    {
    }

    /// <summary>
    /// Sets the default to the localized primary-key label; because it assigns through the
    /// property, the label also goes through the setter's formatting.
    /// </summary>
    private void _Initialize () 
    {
      this.KeyType = CNLS.loadString("KEYS_LIST_PKEY");
    }

    /// <summary>
    /// The only property in this file with stored state; the choices offered for it come from
    /// CheckWithTheSubClass.
    /// </summary>
    [DisplayName("KEYS_LIST_TYPE")]
    [Category("KEYS_LIST_GENERAL")]
    [Description("KEYS_LIST_TYPE_Desc")]
    [TypeConverter(typeof(PropertyList))]
    virtual public string KeyType {
      get {
        return m_KeyType;
      }
      // Normalizes the value: null is kept as null, blank or whitespace-only text such as "  "
      // becomes null, and any other text is stored as returned by
      // SQLIdentifierFormatter.FormatUserIdentifier.
      set {
       if( value == null) 
          m_KeyType = value; 
        else if (value.Trim().Length == 0) 
        {
          m_KeyType = null;
        }
        else {
          m_KeyType = SQLIdentifierFormatter.FormatUserIdentifier(value);
        }
      }
    }
    
    /// <summary>
    /// Asks for the list of choices for a property and returns null when the property has none.
    /// </summary>
    virtual public object QueryListBox(string whichProp) 
    {
      return CheckWithTheSubClass(whichProp);
    }

    /// <summary>
    /// whichProp is compared with the localized KEYS_LIST_TYPE string, so callers must pass that
    /// display text rather than the member name KeyType; a null whichProp throws
    /// NullReferenceException at Equals.
    /// </summary>
    virtual protected object CheckWithTheSubClass(string whichProp) {
      if( whichProp.Equals(CNLS.loadString("KEYS_LIST_TYPE"))) {
        // Choices come back in a fixed order, primary, unique and then foreign key, each as
        // localized text, in a new array built on every call.
        object[] list  = new object[3];
        list[0] = CNLS.loadString("KEYS_LIST_PKEY");
        list[1] = CNLS.loadString("KEYS_LIST_UKEY");
        list[2] = CNLS.loadString("KEYS_LIST_FKEY");
        return list;
      }
      return null;
    }
    
  } 



  /// <summary>
  /// Foreign-key view of a table key; the KEYS_LIST_FKEY_SPECS properties group the referenced
  /// table, its schema and the update and delete actions.
  /// </summary>
  public class ForeignKeyProperties: TableKeyProperties
  {
    public ForeignKeyProperties()
    {
    }

    public ForeignKeyProperties(IForeignKey key) 
    {
    }

    [Browsable(false)]
      virtual public IForeignKey ContainedObject{
      get{return null;}
      set{return;}
    }

    /// <summary>
    /// Get or Set the Text of the Name Property of the component
    /// </summary>
    [Editor(typeof(string), typeof(string))]
    [DisplayName("KEYS_LIST_NAME")]
    [Category("KEYS_LIST_GENERAL")]
    [Description("KEYS_LIST_NAME_Desc")]
    virtual public string Name 
    {
      get {return null;}
      set {return;}
    }


    /// <summary>
    /// Columns and ExternalPrimaryKeys are both hidden and read-only, so the grid neither shows nor
    /// edits them.
    /// </summary>
    [DisplayName("KEYS_LIST_FKEY_COLUMNS")]
    [Category("KEYS_LIST_GENERAL")]
    [Browsable(false)]
    [ReadOnly(true)]
    [Editor(typeof(string), typeof(string))]
    [Description("KEYS_LIST_FKEY_COLUMNS_Desc")]
    virtual public SortedList Columns {
      get {return null;}
      set {return;}
    }


    [Category("KEYS_LIST_GENERAL")]
    [Browsable(false)]
    [ReadOnly(true)]
    [Editor(typeof(string), typeof(string))]
    [DisplayName("KEYS_LIST_FKEY_EXTERNAL_PKEYS")]
    [Description("KEYS_LIST_FKEY_EXTERNAL_PKEYS_Desc")]
    virtual public SortedList ExternalPrimaryKeys {
      get {return null;}
      set {return;}
    }


    [ReadOnly(true)]
    [Category("KEYS_LIST_FKEY_SPECS")]
    [Editor(typeof(string), typeof(string))]
    [DisplayName("KEYS_LIST_FKEY_BASE_TABLE")]
    [Description("KEYS_LIST_FKEY_BASE_TABLE_Desc")]
    virtual public string ForeignKeyTableName 
    {
      get {return null;}
      set {return;}
    }


    [Category("KEYS_LIST_FKEY_SPECS")]
    [Editor(typeof(string), typeof(string))]
    [ReadOnly(true)]
    [DisplayName("KEYS_LIST_FKEY_BASE_TABLE_SCHEMA")]
    [Description("KEYS_LIST_FKEY_BASE_TABLE_SCHEMA_Desc")]
    virtual public string ForeignKeyTableSchema {
      get {return null;}
      set {return;}
    }


    /// <summary>
    /// Both action properties name PropertyCombo as their UITypeEditor but are marked read-only.
    /// </summary>
    [Editor(typeof(PropertyCombo), typeof(UITypeEditor))]
    [Category("KEYS_LIST_FKEY_SPECS")]
    [DisplayName("KEYS_LIST_ACTION_ON_UPDATE")]
    [Description("KEYS_LIST_ACTION_ON_UPDATE_Desc")]
    [ReadOnly(true)]
    virtual public string ActionOnUpdate {
      get {return null;}
      set {return;}
    }
    
    [Editor(typeof(PropertyCombo), typeof(UITypeEditor))]
    [Category("KEYS_LIST_FKEY_SPECS")]
    [DisplayName("KEYS_LIST_ACTION_ON_DELETE")]
    [Description("KEYS_LIST_ACTION_ON_DELETE_Desc")]
    [ReadOnly(true)]
    virtual public string ActionOnDelete {
      get {return null;}
      set { 
      
      }
    }
    /// <summary>
    /// Declared with new, so it hides rather than overrides the base method: a call through a
    /// TableKeyProperties reference still returns the key-type list, while a call through a
    /// ForeignKeyProperties reference reaches this version.
    /// </summary>
    new virtual public object QueryListBox(string whichProp) 
    {
      return CheckWithTheSubClass(whichProp);
    }
    
    /// <summary>
    /// Also hides the base lookup with new, so the base QueryListBox never dispatches here; this
    /// version returns null for every property.
    /// </summary>
    new virtual protected object CheckWithTheSubClass(string whichProp) {
      return null;
    }
    
    
    /// <summary>
    /// Returns null for every property name.
    /// </summary>
    virtual public System.Windows.Forms.Form QueryDialog(string whichProp) 
    {
      System.Windows.Forms.Form parent = null;
      return parent;
    }
    
    /// <summary>
    /// Same hook pattern as CheckConstraintProperties: subclasses extend
    /// AddSubClassPropertyCommands.
    /// </summary>
    public virtual void AddPropertyCommands() 
    {
      AddSubClassPropertyCommands();
    }
    
    protected virtual void AddSubClassPropertyCommands() 
    {
    }
  }
}
