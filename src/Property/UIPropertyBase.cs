/*
 * Wraps an existing PropertyDescriptor so a property grid shows localized category, name and
 * description text and takes its read-only state from a per-property command. Values, type and
 * reset behaviour pass straight through to the wrapped descriptor. Localized text comes from
 * CNLS.loadString, keyed by the base text, and the base text is kept whenever the lookup fails or
 * returns nothing usable. PropertyCommand and CategoryCommand each hold a name plus flags and are
 * kept in name-searchable collections ordered by CommandComparer. Their converters let the
 * designer serialize each command as a constructor call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

using IBM.Data.Tools;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Property
{
    /// <summary>
    /// UIPropertyBase
    /// </summary>
    public class UIPropertyBase : PropertyDescriptor
    {

        /// <summary>
        /// Descriptor that nearly every member delegates to; its Category, DisplayName and
        /// Description also serve as the keys for the localized text lookups.
        /// </summary>
        private PropertyDescriptor basePropertyDescriptor;
        /// <summary>
        /// Owner whose PropertyCommands list IsReadOnly searches using this property's Name.
        /// </summary>
        private UIPropertyClass instance;
        /// <summary>
        /// Last resolved display name; it starts empty, so the first read always performs the
        /// lookup unless the base name is itself empty.
        /// </summary>
        private string displayName = "";
        /// <summary>
        /// Last resolved description, cached under the same scheme as displayName.
        /// </summary>
        private string description = "";

        public UIPropertyBase(UIPropertyClass instance, PropertyDescriptor basePropertyDescriptor)
            : base(basePropertyDescriptor)
        {

            // Both arguments are required: IsReadOnly dereferences instance, and every other
            // member dereferences the wrapped descriptor.
            if (instance == null || basePropertyDescriptor == null)
                throw new System.ArgumentException("UIPropertyBase");

            this.instance = instance;

            this.basePropertyDescriptor = basePropertyDescriptor;

        }//UIPropertyBase

        public override bool CanResetValue(object component)
        {
            return basePropertyDescriptor.CanResetValue(component);
        }// CanResetValue

        /// <summary>
        /// EnableDisableProperties
        /// </summary>
        /// <param name="obj"></param>
        public virtual void EnableDisableProperties(ICore obj)
        {
        }//EnableDisableProperties

        /// <summary>
        /// ComponentType
        /// </summary>
        public override Type ComponentType
        {
            get { return basePropertyDescriptor.ComponentType; }
        }// ComponentType

        /// <summary>
        /// Category
        /// </summary>
        public override string Category
        {
            // Unlike DisplayName and Description, nothing is cached here, so the lookup repeats on
            // every read.
            get
            {
                // The base category text is the resource key, e.g. a base category of "General" is
                // looked up as "General" and replaced by whatever string that key maps to.
                string key = basePropertyDescriptor.Category;
                string text = null;

                // A result of "UnknownID" or an empty string means no translation exists. A null
                // result throws on Equals and lands in the catch. All three cases therefore fall
                // back to the base category.
                try
                {
                    text = CNLS.loadString(key);

                    if (text.Equals("UnknownID"))
                        text = null;

                    if (text == "")
                        text = null;
                }
                catch (Exception)
                {
                    // the text could not be loaded, the base value is used
                }// try / catch

                return (text != null) ?
                        text :
                        basePropertyDescriptor.Category;
            }//get
        }// Category

        /// <summary>
        /// DisplayName
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // Short-circuits only when the previous read fell back to the base name. When a
                // translation was found, the cached text differs from the base, so the lookup
                // below runs again on each read.
                if (this.displayName.Equals(basePropertyDescriptor.DisplayName))
                {
                    return basePropertyDescriptor.DisplayName;
                }//if

                string key = basePropertyDescriptor.DisplayName;
                string text = null;

                try
                {
                    // Same fallback rules as Category: "UnknownID", empty, null or any exception
                    // leaves text null.
                    text = CNLS.loadString(key);

                    if (text.Equals("UnknownID"))
                        text = null;

                    if (text == "")
                        text = null;
                }
                catch (Exception)
                {
                    // the text could not be loaded, the base value is used
                }// try / catch

                // Caches the result; a fallback here makes the next read take the shortcut above.
                this.displayName = (text != null) ?
                        text :
                        basePropertyDescriptor.DisplayName;

                return this.displayName;
            }//get
        }// DisplayName

        /// <summary>
        /// Description
        /// </summary>
        public override string Description
        {
            get
            {
                // Same caching scheme as DisplayName, applied to the base description text.
                if (this.description.Equals(basePropertyDescriptor.Description))
                {
                    return basePropertyDescriptor.Description;
                }//if

                string key = basePropertyDescriptor.Description;
                string text = null;

                try
                {
                    text = CNLS.loadString(key);

                    if (text.Equals("UnknownID"))
                        text = null;

                    if (text == "")
                        text = null;
                }
                catch (Exception)
                {
                    // the text could not be loaded, the base value is used
                }// try / catch

                this.description = (text != null) ?
                        text :
                        basePropertyDescriptor.Description;

                return this.description;
            }//get
        }// Description

        /// <summary>
        /// GetValue
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public override object GetValue(object component)
        {
            return basePropertyDescriptor.GetValue(component);
        }// GetValue

        /// <summary>
        /// IsReadOnly
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                // A command found under this property's name overrides the wrapped descriptor's
                // read-only state; with no match the wrapped value is kept.
                PropertyCommand pc = instance.PropertyCommands[this.Name];

                return pc == null ? basePropertyDescriptor.IsReadOnly : pc.ReadOnly;
            }
        }//IsReadOnly

        /// <summary>
        /// Name
        /// </summary>
        public override string Name
        {
            get { return basePropertyDescriptor.Name; }
        }//Name

        /// <summary>
        /// PropertyType
        /// </summary>
        public override Type PropertyType
        {
            get { return basePropertyDescriptor.PropertyType; }
        }// PropertyType

        /// <summary>
        /// ResetValue
        /// </summary>
        /// <param name="component"></param>
        public override void ResetValue(object component)
        {
            basePropertyDescriptor.ResetValue(component);
        }// ResetValue

        /// <summary>
        /// ShouldSerializeValue
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public override bool ShouldSerializeValue(object component)
        {
            // Always reports the value as needing serialization, whatever the wrapped descriptor
            // would say, so designers persist it even when it equals its default.
            return true;
        }//ShouldSerializeValue


        /// <summary>
        /// SetValue
        /// </summary>
        /// <param name="component"></param>
        /// <param name="value"></param>
        public override void SetValue(object component, object value)
        {
            basePropertyDescriptor.SetValue(component, value);
        }//SetValue

    }//UIPropertyBase


    /// <summary>
    /// PropertyCommand
    /// </summary>
    [TypeConverter(typeof(PropertyCommandConverter))]
    public class PropertyCommand
    {

        /// <summary>
        /// Default name used by the parameterless constructor; Name has no setter, so only the
        /// constructors can set it.
        /// </summary>
        private string name = "Property Command";

        /// <summary>
        /// New commands are visible and editable unless the three-argument constructor says
        /// otherwise.
        /// </summary>
        private bool visible = true;

        private bool readOnly = false;

        public PropertyCommand()
        {
        }//PropertyCommand

        public PropertyCommand(string Name)
        {
            this.name = Name;
        }//PropertyCommand

        /// <summary>
        /// PropertyCommandConverter serializes to this overload, so its parameter list must keep
        /// matching the type array and argument order used there.
        /// </summary>
        public PropertyCommand(string Name, bool Visible, bool ReadOnly)
        {
            this.name = Name;
            this.visible = Visible;
            this.readOnly = ReadOnly;
        }//PropertyCommand

        [Category("Property Name")]
        public string Name
        {
            get
            {
                return name;
            }// get
        }//Name

        [Category("Visibility")]
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }// get
            set
            {
                readOnly = value;
            }//set
        }//ReadOnly

        [Category("Visibility")]
        public bool Visible
        {
            get
            {
                return visible;
            }// get
            set
            {
                visible = value;
            }//set
        }//Visible

        /// <summary>
        /// CommandComparer compares ToString results, so this value is the sort and search key in
        /// the collections.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }//ToString

    }// PropertyCommand

    /// <summary>
    /// CategoryCommand
    /// </summary>
    [TypeConverter(typeof(CategoryCommandConverter))]
    public class CategoryCommand
    {

        /// <summary>
        /// Default name for the parameterless constructor; as with PropertyCommand, Name is
        /// read-only after construction.
        /// </summary>
        private string name = "Category Command";

        private bool visible = true;

        public CategoryCommand()
        {
        }//CategoryCommand

        public CategoryCommand(string Name)
        {
            this.name = Name;
        }// CategoryCommand

        /// <summary>
        /// Target of CategoryCommandConverter's InstanceDescriptor, so the (string, bool) signature
        /// must stay in step with it.
        /// </summary>
        public CategoryCommand(string Name, bool Visible)
        {
            this.name = Name;
            this.visible = Visible;
        }//CategoryCommand

        [Category("Visibility")]
        public bool Visible
        {
            get
            {
                return visible;
            }//get
            set
            {
                visible = value;
            }//set
        }//Visible

        [Category("Category Name")]
        public string Name
        {
            get
            {
                return name;
            }//get
        }//Name

        /// <summary>
        /// Serves as the sort and search key, because CommandComparer compares ToString results.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }//ToString

    }//CategoryCommand


    /// <summary>
    /// PropertyCommands
    /// </summary>
    public class PropertyCommands : CollectionBase
    {

        /// <summary>
        /// Created on first use by ComComp and reused for every sort and search.
        /// </summary>
        private CommandComparer cc;

        public CommandComparer ComComp
        {
            get
            {
                if (cc == null)
                {
                    cc = new CommandComparer();
                }//if

                return cc;
            }//get
        }//ComComp

        /// <summary>
        /// No duplicate check: two commands with the same name, ignoring case, can coexist, and a
        /// name lookup then returns whichever one the binary search lands on.
        /// </summary>
        public int Add(PropertyCommand pc)
        {
            return InnerList.Add(pc);
        }//Add

        public void AddRange(PropertyCommand[] pcs)
        {
            InnerList.AddRange(pcs);
        }// AddRange

        public void Remove(PropertyCommand pc)
        {
            InnerList.Remove(pc);
        }//Remove

        public void RemoveAt(int index)
        {
            InnerList.RemoveAt(index);
        }//RemoveAt

        public void Sort()
        {
            InnerList.Sort(ComComp);

        }//Sort

        public bool Contains(PropertyCommand pc)
        {
            return InnerList.Contains(pc);
        }//Contains

        public bool Contains(string Name)
        {
            return this[Name] != null;
        }//Contains

        /// <summary>
        /// Sorts the list in place on every call, so integer positions read before a name lookup,
        /// Contains(string) or BinarySearch may refer to different items afterwards. A string key
        /// works because the comparer compares ToString values and a string returns itself, e.g.
        /// "Schema" matches a command named "SCHEMA".
        /// </summary>
        public PropertyCommand this[string Name]
        {
            get
            {
                InnerList.Sort(ComComp);
                int i = InnerList.BinarySearch(Name, ComComp);

                // When nothing is found, ArrayList.BinarySearch returns the bitwise complement of
                // the insertion point, which is negative, so any non-negative index is a hit.
                if (i > -1)
                {
                    return (PropertyCommand)(InnerList[i]);
                }
                else
                {
                    return null;
                }//if
            }//get
        }//this

        /// <summary>
        /// Sorts the collection and searches it for a property command with the
        /// same name as the value passed. If one is found, its index is returned;
        /// otherwise a negative number is returned.
        /// </summary>
        /// <param name="value">A PropertyCommand object with the name specified.</param>
        /// <returns></returns>
        public int BinarySearch(PropertyCommand value)
        {
            // Sorting first is required because BinarySearch assumes the list is ordered by the
            // same comparer; only the value's Name takes part in the match.
            InnerList.Sort(ComComp);
            return InnerList.BinarySearch(value, ComComp);
        }//BinarySearch

        /// <summary>
        /// Positional access does not sort, so indexes follow the order left by the last sort or by
        /// insertion.
        /// </summary>
        public PropertyCommand this[int index]
        {
            get
            {
                return (PropertyCommand)InnerList[index];
            }// get
            set
            {
                InnerList[index] = value;
            }//set
        }//this
    }// PropertyCommands

    /// <summary>
    /// CategoryCommands
    /// </summary>
    public class CategoryCommands : CollectionBase
    {

        /// <summary>
        /// Same lazily created comparer as in PropertyCommands.
        /// </summary>
        private CommandComparer cc;

        public CommandComparer ComComp
        {
            get
            {
                if (cc == null)
                {
                    cc = new CommandComparer();
                }//if

                return cc;
            }//get
        }//ComComp

        /// <summary>
        /// The parameter shadows the comparer field cc, so inside this method cc means the category
        /// being added.
        /// </summary>
        public int Add(CategoryCommand cc)
        {
            return InnerList.Add(cc);
        }//Add

        public void AddRange(CategoryCommand[] ccs)
        {
            InnerList.AddRange(ccs);
        }// AddRange

        public void Remove(CategoryCommand cc)
        {
            InnerList.Remove(cc);
        }//Remove

        public void RemoveAt(int index)
        {
            InnerList.RemoveAt(index);
        }//RemoveAt

        public bool Contains(CategoryCommand cc)
        {
            return InnerList.Contains(cc);
        }//Contains

        public bool Contains(string Name)
        {
            return this[Name] != null;
        }//Contains

        public void Sort()
        {
            InnerList.Sort(ComComp);

        }//Sort


        /// <summary>
        /// Sorts the collection and searches it for a category command with the
        /// same name as the value passed. If one is found, its index is returned;
        /// otherwise a negative number is returned.
        /// </summary>
        /// <param name="cc">A CategoryCommand object with the name specified.</param>
        /// <returns></returns>
        public int BinarySearch(CategoryCommand cc)
        {
            InnerList.Sort(ComComp);
            return InnerList.BinarySearch(cc, ComComp);
        }// BinarySearch

        public CategoryCommand this[string Name]
        {
            get
            {
                // Same sort-then-search lookup as PropertyCommands, with the same reordering of
                // positional indexes for callers.
                InnerList.Sort(ComComp);
                int i = InnerList.BinarySearch(Name, ComComp);

                if (i > -1)
                    return (CategoryCommand)(InnerList[i]);
                else
                    return null;
            }//get
        }//this

        public CategoryCommand this[int index]
        {
            get
            {
                return (CategoryCommand)InnerList[index];
            }//get
            set
            {
                InnerList[index] = value;
            }//set
        }//this
    }//CategoryCommands

    /// <summary>
    /// Lets a property grid expand a PropertyCommand into its Name, ReadOnly and Visible entries.
    /// It also lets designer serialization rebuild the command through its three-argument
    /// constructor.
    /// </summary>
    class PropertyCommandConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            // Reporting InstanceDescriptor support tells code serializers they may ask ConvertTo
            // for a constructor-based description.
            if (destType == typeof(InstanceDescriptor))
            {
                return true;
            }

            return base.CanConvertTo(context, destType);
        } //CanConvertTo

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo info, object value, Type destType)
        {
            if (destType == typeof(InstanceDescriptor))
            {
                ConstructorInfo ctor = typeof(PropertyCommand).GetConstructor(
                    new Type[]{
					typeof(string),
					typeof(bool),
					typeof(bool)
				});

                // Arguments follow the constructor's order: name, visible, read-only. The final
                // true marks the description as complete, so no extra property assignments are
                // needed to recreate the object.
                return new InstanceDescriptor(ctor, new object[]{
				    ((PropertyCommand)(value)).Name,
				    ((PropertyCommand)(value)).Visible,
				    ((PropertyCommand)(value)).ReadOnly
			    },
                true);
            }

            return base.ConvertTo(context, info, value, destType);
        }//ConvertTo

    }//PropertyCommandConverter

    /// <summary>
    /// Category counterpart of PropertyCommandConverter, built on the (string, bool) constructor.
    /// </summary>
    class CategoryCommandConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(InstanceDescriptor))
            {
                return true;
            }

            return base.CanConvertTo(context, destType);
        } //CanConvertTo

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo info, object value, Type destType)
        {
            if (destType == typeof(InstanceDescriptor))
            {
                ConstructorInfo ctor = typeof(CategoryCommand).GetConstructor(
                    new Type[]{
					typeof(string),
					typeof(bool)
				});

                // Name then Visible, matching the constructor's parameter order; true again marks
                // the description complete.
                return new InstanceDescriptor(ctor,
                    new object[]{
				        ((CategoryCommand)(value)).Name,
                        ((CategoryCommand)(value)).Visible
			        },
                    true);
            }

            return base.ConvertTo(context, info, value, destType);

        }//ConvertTo

    }//CategoryCommandConverter

    /// <summary>
    /// CommandComparer
    /// </summary>
    public class CommandComparer : IComparer
    {
        /// <summary>
        /// This is the only method needed from IComparer. It compares the names
        /// of the o1 and o2 case insensitively.
        /// </summary>
        /// <param name="o1"></param>
        /// <param name="o2"></param>
        ///  <returns></returns>
        int IComparer.Compare(object o1, object o2)
        {
            // The final true makes the comparison ignore case. Strings and commands can be mixed
            // because both sides go through ToString, e.g. comparing "owner" with a command named
            // "Owner" returns 0.
            return String.Compare(o1.ToString(), o2.ToString(), true);
        }
    }//CommandComparer


}//namespace
