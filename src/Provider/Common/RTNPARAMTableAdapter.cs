using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using System.ComponentModel;
using IBM.Data.Tools.Utilities.Common;
using System.Windows.Forms;

namespace IBM.Data.Tools.Provider.Common 
{
	#region Table Adapters
	/// <summary>
	///Represents the connection and commands used to retrieve and save data.
	///</summary>
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.ComponentModel.ToolboxItem(true)]
	[global::System.ComponentModel.DataObjectAttribute(true)]
	public class RTNPARAMTableAdapter : global::System.ComponentModel.Component, IRTNPARAMTableAdapter
	{
		/// <summary>
		/// An empty component that exists so designers can instantiate it through the
		/// IRTNPARAMTableAdapter contract.
		/// </summary>
		public RTNPARAMTableAdapter() 
		{
		}
	}

	#endregion
}
