using EnvDTE;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Reflection;

namespace IBM.Data.Tools.Property
{
    /// <summary>
    /// Fixed-choice list whose entries come from the owning object's public QueryListBox(string),
    /// called by reflection with the property's display name.
    /// </summary>
    public class PropertyList : StringConverter
    {
        /// <summary>
        /// <para>Specifies a standard set of values that can be determined by providing a context.</para>
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            object oType = context.Instance;
            object oList = oType.GetType().InvokeMember(
            "QueryListBox",
            BindingFlags.InvokeMethod,
            null,
            oType,
            new object[] { context.PropertyDescriptor.DisplayName});
            // The result must implement ICollection; a ListBox or other non-collection return
            // fails this cast.
            return new TypeConverter.StandardValuesCollection((System.Collections.ICollection)oList);
        }

        /// <summary>
        /// <para>Whether GetStandardValues should be supported.</para>
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        ///<para>Determines if the collection of standard values returned by GetStandardValues is an exclusive
        /// list.</para>
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive, so the grid shows a read-only drop-down and only listed values can be
            // picked.
            return true;
        }
    }
}
