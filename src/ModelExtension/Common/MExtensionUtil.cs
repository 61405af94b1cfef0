using System;
using System.Data.Common;
using Microsoft.VisualStudio.Data ;
using Microsoft.VisualStudio.Data.AdoDotNet ;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;


namespace IBM.Data.Tools.ModelExtension.Common
{
	public class MExtensionUtil
	{
		#region Supportive members
		/// <summary>
		/// Public static method to return the current time stamp as a string
		/// </summary>
		/// <returns></returns>
		public static string GetCurrentTimeStamp()
		{
			// Formatted with the current culture, so the text varies by locale and is not meant
			// for parsing back.
			return DateTime.Now.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat);			
		}
		#endregion
	}
}
