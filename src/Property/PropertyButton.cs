using System;
using EnvDTE;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;

namespace IBM.Data.Tools.Property
{
    /// <summary>
    /// Modal editor that asks the owning object for a dialog by reflection, so any class using it
    /// must expose a public QueryDialog(string) returning a Form and the Form a public QueryValue
    /// property with getter and setter.
    /// </summary>
    public class PropertyButton : UITypeEditor
    {
        #region Data members/Properties

        // IWindowsFormsEditorService an advanced version of the UITypeEditor class
        // used to display drop-down controls on Windows Forms
        // This displays the Windows Forms control, in this case a form that
        // must be passed to it
        IWindowsFormsEditorService edSvc;

        #endregion

        /// <summary>
        /// <para>Indicates the editing style used by this editor.</para>
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                // Modal, we need to return a Form.
                return UITypeEditorEditStyle.Modal;
            }

            // Everything failed, call the base method
            return base.GetEditStyle(context);
        }

        /// <summary>
        /// <para>Edits the specified object's value using the dialog or visual tools.</para>
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // This is our returned Windows Forms control, in our case, 
            // a form
            object result;
            Form form = null;

            // provider is dereferenced without a null check, so a null provider throws here before
            // any dialog is shown.
            edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (edSvc != null)
            {
                // The property for which the editor is being requested
                string sProperty = context.PropertyDescriptor.DisplayName;

                // Instance of object which owns the property
                object oType = context.Instance;
                result = oType.GetType().InvokeMember(
                                       "QueryDialog",
                                       BindingFlags.InvokeMethod,
                                       null,
                                       oType,
                                       new object[] { sProperty });

                // A null from QueryDialog means the property has no dialog; the edit then leaves
                // the old value as it was.
                if (result == null)
                {
                    return value;
                }

                // Returned control shown in a modal dialog window
                form = (Form)result;
                // The current value is pushed into the form before showing it so the dialog opens
                // on what the grid already holds.
                form.GetType().InvokeMember("QueryValue", BindingFlags.SetProperty, null, form, new object[] { value});
                edSvc.ShowDialog(form);
            }

            if (form != null)
            {
                // QueryValue is read back whatever way the dialog closed, so the form itself
                // decides what a cancel returns.
                result = form.GetType().InvokeMember("QueryValue", BindingFlags.GetProperty, null, form, new object[] { });
                value = result;
            }
            // The base editor returns value unchanged, so this hands back whatever QueryValue
            // gave.
            return base.EditValue(context, provider, value);
        }
    }
}
