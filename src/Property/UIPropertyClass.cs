/*
 * Gives property classes a custom type descriptor whose properties are each wrapped in
 * UIPropertyBase, plus a lazily created list of property commands. Most ICustomTypeDescriptor
 * members forward to TypeDescriptor with noCustomTypeDesc set to true, which reads the class by
 * reflection instead of calling back into this descriptor. The wrapped property collection is
 * built once and cached in pdc. EndInit fills the command list from the reflected properties while
 * that list is still empty.
 */
using System;
using System.ComponentModel;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.Property
{
  public class UIPropertyClass : ICustomTypeDescriptor 
  {
    /// <summary>
    /// Cache shared by both GetProperties overloads; once set it is never rebuilt.
    /// </summary>
    PropertyDescriptorCollection pdc = null;
    PropertyCommands m_propCommColl;
    
    [Browsable(false)]
    public PropertyCommands PropertyCommands 
    {
      // Created on first access, so callers never get null.
      get 
      {
        if(m_propCommColl == null) 
        {
          m_propCommColl = new PropertyCommands();
        }
        return m_propCommColl;
      }
    }

    public string GetClassName() 
    {
      return TypeDescriptor.GetClassName(this, true);
    }
    
    /// <summary>
    /// Builds one command per reflected property, hidden ones included, from the reflected
    /// descriptors rather than the cached UIPropertyBase wrappers; each call returns a new array.
    /// </summary>
    public PropertyCommand[] GetPropertyCommands() 
    {
      PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this, true);
      PropertyCommand[] propCommList = new PropertyCommand[pdc.Count];
      int idx = 0;
      foreach (PropertyDescriptor pd in pdc) 
      {
          propCommList[idx++] = new PropertyCommand(pd.Name, pd.IsBrowsable, pd.IsReadOnly);
      }
      return propCommList;
    }
    
    /// <summary>
    /// Keeps only browsable, non-design-time properties whose category is exactly "Property
    /// Control", appends them to the shared list and then sorts it; a second call adds each command
    /// again.
    /// </summary>
    protected void FillPropCommColl() 
    {
      PropertyDescriptorCollection PropDesCollection = TypeDescriptor.GetProperties(this, true);

      foreach (PropertyDescriptor pd in PropDesCollection) 
      {
        if (!pd.IsBrowsable ||
            pd.DesignTimeOnly ||
            (pd.Category != "Property Control")) 
        {
          continue;
        }

        PropertyCommand pc = new PropertyCommand(pd.Name, pd.IsBrowsable, pd.IsReadOnly);
        PropertyCommands.Add(pc);
      }

      PropertyCommands.Sort();
    }

    #region ICustomTypeDescriptor superclass implementation

    virtual public void BeginInit()
    {
    }
    
    virtual public void EndInit() 
    {
      // The count check stops a second EndInit from adding every command again.
      if(this.PropertyCommands.Count == 0) 
      {
        FillPropCommColl();
      }
    }

    /// <summary>
    /// Empty virtual hooks that subclasses may override.
    /// </summary>
    virtual public void EnableDisableProperties()
    {
    }
    
    virtual public void EnableDisableProperties_Initialize()
    {
    }
    
    virtual public void EnableDisableProperties_Create()
    {
    }
    
    virtual public void EnableDisableProperties_Alter()
    {
    }
	  public AttributeCollection GetAttributes() 
    {
		  // Passing true skips this object's own descriptor, so these forwards do not recurse back
		  // into ICustomTypeDescriptor.
		  return TypeDescriptor.GetAttributes(this, true);
	  }

	  public string GetComponentName() 
    {
		  return TypeDescriptor.GetComponentName(this, true);
	  }

	  public TypeConverter GetConverter() 
    {
		  return TypeDescriptor.GetConverter(this, true);
	  }

	  public EventDescriptor GetDefaultEvent() 
    {
		  return TypeDescriptor.GetDefaultEvent(this, true);
	  }

	  public PropertyDescriptor GetDefaultProperty() 
    {
      return TypeDescriptor.GetDefaultProperty(this, true);
	  }

	  public object GetEditor(Type editorBaseType) 
    {
	    return TypeDescriptor.GetEditor(this, editorBaseType, true);
	  }

	  public EventDescriptorCollection GetEvents(Attribute[] attributes) 
    {
		  return TypeDescriptor.GetEvents(this, attributes, true);
	  }

	  public EventDescriptorCollection GetEvents() 
    {
		  return TypeDescriptor.GetEvents(this, true);
	  }

	  /// <summary>
	  /// The attribute filter applies only on the first call to either overload; afterwards the
	  /// cached set is returned whatever attributes are passed, so a filtered call made after an
	  /// unfiltered one gets every property.
	  /// </summary>
	  public PropertyDescriptorCollection GetProperties(Attribute[] attributes) 
    {
      #region Remove properties
      if(this.pdc == null)
      {
        PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this, attributes, true);
	      // Each reflected descriptor is wrapped in a UIPropertyBase that also receives this
	      // object.
	      this.pdc = new PropertyDescriptorCollection(null);
	      foreach (PropertyDescriptor pd in pdc) 
        {
          this.pdc.Add(new UIPropertyBase(this, pd));
	      }
      }
      #endregion
      return this.pdc;
	  }

	  public PropertyDescriptorCollection GetProperties() 
    {
      #region Remove properties
      if(this.pdc == null)
      {
        PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this, true);
        this.pdc = new PropertyDescriptorCollection(null);
        foreach (PropertyDescriptor pd in pdc) 
        {
          this.pdc.Add(new UIPropertyBase(this, pd));
        }
      }
      #endregion
      return this.pdc;
	  }

	  /// <summary>
	  /// Always returns this, so the grid reads and writes every property value on this object.
	  /// </summary>
	  public object GetPropertyOwner(PropertyDescriptor pd) 
    {
		  return this;
	  }

    #endregion
  }
}
