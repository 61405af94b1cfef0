/*
 * Holds one public string constant, DDLOUTPUT, whose value is the same text as its name.
 */
using Microsoft.VisualStudio.Data ;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;


namespace IBM.Data.Tools.VSCache
{
	public class DatasetConstants
	{
		#region Class variables
		public const string DDLOUTPUT = "DDLOUTPUT";
		#endregion
	}

}
