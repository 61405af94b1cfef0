using System;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.Win32;
using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// CNLS:   this class will load all strings specified in a resource file.
	/// Currently, the supported languages are: English (US and Brazilian),
	///	Chinese (Simplified and Traditional), French, German, Italian, Japanese, Korean and
	/// Spanish.
	/// </summary>
	public class CNLS 
	{
		/// <summary>
		/// Once this is set, Initialize does nothing. SetLocale, SetLocaleFileName and
		/// SetLocaleFileLocation must therefore run before the first Initialize or loadString call.
		/// </summary>
		public static DB2Resource m_resource; 
		private static string culture  = null;
		private static string fileName = null;
		private static string location = null;

		/// <summary>
		/// Sets the locale to be used for the call to load the strings
		/// </summary>
        /// <param name="locale">A string containing the culture info.</param>
		public static void SetLocale( string locale )
		{
			culture = locale;
		}
	
		/// <summary>
		/// Sets the file name to use for this load
		/// </summary>
        /// <param name="fileName">A string containing the name of the db2vsnls.xml file.</param>
		public static void SetLocaleFileName( string fileName )
		{
			CNLS.fileName = fileName;
		}
						
		/// <summary>
		/// Sets the file location to use for this load
		/// </summary>
        /// <param name="location">A string containing the path of the resource location.</param>
        public static void SetLocaleFileLocation(string location)
		{
			CNLS.location = location;
		}

		/// <summary>
		/// Initializes the CNLS Object and loads the resource.  If necessary, initialize to en-US.
		/// </summary>
		public static void Initialize()
		{
			if (m_resource == null)
			{
				if (culture != null)
				{
					// An unknown culture name throws here. Initialize runs outside the try in
					// loadString, so that exception reaches the caller.
					m_resource = new DB2Resource(new CultureInfo(culture), fileName, location); 
				}
				else 
				{
					//No culture set, so the current culture is used
					m_resource = new DB2Resource( fileName, location);
				}
			}
		}

        /// <summary>
		/// This method returns the string that corresponds to the passed in message ID.
		/// </summary>
        /// <param name="stringID">A string containing the ID of the string to be retrieved.</param>
        /// <returns>A string containing the nationalized version of the string specified by stringID.</returns>
		public static string loadString(string stringID)
		{
			//Just in case client errors out by not initializing the CNLS class.
			if (m_resource == null) 
			{
				Initialize();
			}

			try
			{
				return m_resource.GetString( stringID );
			}
			catch
			{
				// Every lookup failure returns this literal instead of throwing.
				return "UnknownID";
			}
		}

		/// <summary>
		/// This method returns the string that corresponds to the passed message ID, 
		/// with the appropriate tokens replaced with the passed values.
		/// </summary>
        /// <param name="stringID">A string containing the ID of the string to be retrieved.</param>
        /// <param name="subStrings">An array of replacement strings to replace tokens used in the string table for retrieving particular items from a database connetion.</param>
        /// <returns>A string containing the nationalized version of the string specified by stringID.</returns>
		public static string loadString(string stringID, string[] subStrings)
		{
			//Just in case client errors out by not initializing the CNLS class.
			if (m_resource == null)
			{
				Initialize();
			}

			try
			{
				return m_resource.GetString(stringID, subStrings);
			}
			catch
			{
				return "UnknownID";
			}
		}

		/// <summary>
		/// This method sets a text control string to the string that corresponds to the passed in message ID.
		/// </summary>
		/// <param name="stringID">A string containing the ID of the string to be retrieved.</param>
		/// <param name="control">Any control that is to have its text nationalized.</param>
		/// <returns>A string containing it's text value.</returns>
		public static string loadStringControlText( string stringID, Control control )
		{
			//Just in case client errors out by not initializing the CNLS class.
			if ( m_resource == null )
			{
				Initialize();
			}

			//sets the control text
			try
			{
				// With a null control this throws, and the assignment in the catch throws again,
				// so the exception escapes.
				control.Text = m_resource.GetString( stringID );
			}
			catch
			{
				control.Text = "UnknownID";
			}

			return control.Text;
		}
    }
}
