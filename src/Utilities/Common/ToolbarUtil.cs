using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.CommandBars;
using System.Resources;
using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// Hosting for IBM DB2 Development toolbar on the VS Shell.
	/// </summary>
    public class ToolbarUtil
    {
		/// <summary>
		/// Create a new toolbar button
		/// </summary>
		/// <param name="commandBar">A CommandBar object that represents either a toolbar or a menu that is the parent of the new toolbar button.</param>
        /// <param name="caption">A string indicating a text caption to be displayed on the labeling control.</param>
		/// <param name="img">The image of the button</param>
        /// <param name="clickHandler">A delegate that is a method reference to a callback method that processes the toolbar button's Click event.</param>
		/// <returns>The new button, or null if it could not be created.</returns>
		public static CommandBarButton MakeANewButton(	CommandBar commandBar,
														string caption,
														Image img,
														_CommandBarButtonEvents_ClickEventHandler clickHandler)
		{
			// Missing.Value leaves the optional COM arguments of Add at their defaults.
			object objMissing = System.Reflection.Missing.Value;

			try
			{
				CommandBarButton commandBtn =
					(CommandBarButton) commandBar.Controls.Add (MsoControlType.msoControlButton, objMissing, objMissing, objMissing, objMissing);
				commandBtn.Caption = caption;
				// PasteFace takes the button image from the clipboard, so the image is placed
				// there first. This replaces whatever the clipboard held.
				Clipboard.SetDataObject(img, true);
				commandBtn.PasteFace();

				// If Add succeeds but a later step fails, the button stays on the bar with no
				// handler, and null is returned.
				commandBtn.Click += clickHandler;

				return commandBtn;
			}
			catch (Exception)
			{
				// Errors are reported to the output pane, not rethrown.
				VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString("ErrorCreatingDB2DevelopmentToolbar"));
			}
			return null;
		}
	}
}
