using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System;
using System.Reflection;

namespace IBM.Data.Tools.Property
{
    /// <summary>
    /// Drop-down editor that shows whatever control the owning object's QueryListBox(string)
    /// returns; only a ListBox gets selection handling and writes a value back.
    /// </summary>
    public class PropertyCombo : UITypeEditor
    {
        #region Properties

        // IWindowsFormsEditorService an advanced version of the UITypeEditor class
        // used to display drop-down controls on Windows Forms
        // This displays the Windows Forms control, in this case a listbox that
        // must be passed to it
        private IWindowsFormsEditorService edSvc;

        // The control returned by the owning object, shown in the drop-down
        Control theControl;


        #endregion

        public PropertyCombo()
            : base()
        {
        }

        /// <summary>
        /// Edits the value of the specified object
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // This is our returned Windows Forms control, in our case, 
            // a listbox
            object result;

            // the listbox which will be passed, and miminuplated, to the service 
            // object.
            ListBox lbox = null;

            if ((context != null) && (provider != null))
            {
                // Expecting a ListBox return, not always a bool value.
                if ((context != null) && (context.Instance != null))
                {
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                    // The property for which the editor is being requested
                    string sProperty = context.PropertyDescriptor.DisplayName;

                    // Instance of object which owns the property
                    object oType = context.Instance;
                    // The display name, not the property name, is the key passed to QueryListBox.
                    result = oType.GetType().InvokeMember(
                                           "QueryListBox",
                                           BindingFlags.InvokeMethod,
                                           null,
                                           oType,
                                           new object[] { sProperty });
                    // need to check to see if result is still a ListBox first...
                    if (result != null && result.GetType().Name.Equals("ListBox"))
                    {
                        theControl = (ListBox)result;
                    }
                    else // theControl has been set to some control other than a listbox
                    {

                        // A result that is not a Control throws here; a null result leaves
                        // theControl null.
                        theControl = (Control)result;

                    }

                    // Returned control shown in a drop-down window
                    if (theControl != null && theControl.GetType().Name.Equals("ListBox"))
                    {
                        lbox = (ListBox)theControl;
                        // Make the border of the ListBox flat
                        lbox.BorderStyle = BorderStyle.None;
                        // A new handler is added on each edit; if the owner returns the same
                        // ListBox every time, handlers pile up and each fires on a selection
                        // change.
                        lbox.SelectedIndexChanged += new EventHandler(this.lbox_SelectedIndexChanged);
                    }

                    // Blocks until the drop-down closes, either from the selection handler or from
                    // the user clicking away.
                    edSvc.DropDownControl(theControl);

                    // With no selection, or a non-ListBox control, the original value is returned
                    // unchanged.
                    if (lbox != null && lbox.SelectedItem != null)
                    {
                        value = lbox.SelectedItem.ToString();
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Closing on the first selection change makes a single click both pick the item and end
        /// the edit.
        /// </summary>
        protected void lbox_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Close the drop down in response to change in selection.
            if (edSvc != null)
                edSvc.CloseDropDown();
        }

        /// <summary>
        /// To indicate how the user can interact with the value of a Control-based type editor.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Get rid of the Trouble[TM] where context is not null, but instance is.
            if (context != null && context.Instance != null)
            {
                // This will tell the PropertyGrid that this is a drop-down,
                // in this case a listbox, would be associated with this property.
                return UITypeEditorEditStyle.DropDown;
            }

            // Everything failed, call the base method
            return base.GetEditStyle(context);
        }

    }
}
