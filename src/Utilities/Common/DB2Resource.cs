using System;
using System.Globalization;
using System.Xml;
using System.IO;
using IBM.Data.Tools.Provider.Package.Common;
using Microsoft.Win32;

namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// Class to allow retrieval of nationalized strings from an XML resource file.
	/// </summary>
	public class DB2Resource : System.Collections.IEnumerator
	{
		private const string DB2_RESOURCE_NAME = "db2vsnls.xml";
		private XmlNode rootNode;
		private XmlNode currentNode;
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public DB2Resource() : this( CultureInfo.CurrentCulture, null, null ) { }

		/// <summary>
		/// DB2Resource constructor
		/// </summary>
		/// <param name="szResFileName">The name of the CLI resource file to retrieve strings from.</param>
		public DB2Resource( string szResFileName ) : this( CultureInfo.CurrentCulture, szResFileName, null ) { }
		
		/// <summary>
		/// DB2Resource constructor
		/// </summary>
		/// <param name="szResFileName">The name of the CLI resource file to retrieve strings from.</param>
		/// <param name="szMsgPath">The name of the msg directory</param>
		public DB2Resource( string szResFileName, string szMsgPath ) : this( CultureInfo.CurrentCulture, szResFileName, szMsgPath ) { }		
		
		/// <summary>
		/// DB2Resource constructor
		/// </summary>
		/// <param name="cultureInfo">the current culture info</param>
		/// <param name="szResFileName">The name of the CLI resource file to retrieve strings from.</param>
		public DB2Resource( CultureInfo cultureInfo, string szResFileName ) : this( cultureInfo, szResFileName, null ) { }

		/// <summary>
		/// DB2Resource constructor
		/// </summary>
		/// <param name="cultureInfo">the current culture info</param>
		/// <param name="szResFileName">The name of the CLI resource file to retrieve strings from.</param>
		/// <param name="szMsgPathRoot">The name of the msg directory</param>
		public DB2Resource( CultureInfo cultureInfo, string szResFileName, string szMsgPathRoot ) 
		{
			// A null name selects the default file db2vsnls.xml; any other name, empty included,
			// is used as given.
			if (szResFileName == null )
			{
				szResFileName = DB2_RESOURCE_NAME;
			}
			
			// An explicit root is used as is. Without one, the parent directory of the tools
			// install path is the root, so resources live in a sibling "msg" folder.
			if (szMsgPathRoot == null)
			{
                // get the msg directory from the tools install path
                szMsgPathRoot = VSHelperFncs.GetToolsInstallPath();
                if ( szMsgPathRoot != null )
                {
                    szMsgPathRoot = Path.GetDirectoryName(szMsgPathRoot);
                }
			}

			// A null root gives an empty folder here, so the file name alone is opened, relative
			// to the process working directory.
			string szMsgPath = GetNLSSubDir(szMsgPathRoot, cultureInfo, szResFileName);
			string szPath = Path.Combine( szMsgPath, szResFileName );
			FileStream XMLFile = null;
			try
			{
				// FileShare.Read lets other readers open the same file at the same time.
				XMLFile = new FileStream(szPath, FileMode.Open, FileAccess.Read, FileShare.Read);
			} 
			catch (IOException) 
			{
				// Only IOException is rewrapped, and that includes file- and directory-not-found.
				// Other failures, such as access denied, propagate unchanged.
				throw new IOException("SQL0035N  The file \"" + szPath +"\" cannot be opened.");  
			}
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(XMLFile);
			XMLFile.Close();
            string stringXPath = "/NLS_STRINGS";
			// With no NLS_STRINGS root element this is null. GetString then always throws
			// SQL10007N and MoveNext always returns false.
			rootNode = xmlDoc.SelectSingleNode(stringXPath);
			currentNode = rootNode;
		}
		
		/// <summary>
		/// Reads a string value from a key under the local machine registry hive
		/// </summary>
		/// <param name="szSubKey">the registry sub key path</param>
		/// <param name="szValueName">the name of the value</param>
		/// <returns>the value, or null if the key does not exist</returns>
		private string GetRegistryValue(string szSubKey, string szValueName )
		{
			RegistryKey localMachine = Registry.LocalMachine;
			RegistryKey key = null;
			string szValue = null;
			key = localMachine.OpenSubKey(szSubKey);
			if (key != null)
			{
				szValue = (string)key.GetValue(szValueName);
				key.Close();
			}
			return szValue;
		}

		/// <summary>
		/// Retrieves the localized nls sub directory
		/// </summary>
		/// <param name="szMsgPathRoot">the root directory path</param>
		/// <param name="cultureInfo">the culture info</param>
		/// <param name="szResFileName">the resource file name</param>
		/// <returns>a string of the new path</returns>
		private string GetNLSSubDir(string szMsgPathRoot, CultureInfo cultureInfo, string szResFileName )
		{
			string szMsgPath;
			string[] szSubDirs;

			if (szMsgPathRoot != null)
			{
				// The culture name maps to a folder name, e.g. "pt-BR" gives msg\pt_BR.
				string szLocaleDirName = cultureInfo.ToString().Replace("-", "_");
				szMsgPath = Path.Combine(Path.Combine(szMsgPathRoot, "msg"), szLocaleDirName);
				if (!File.Exists(Path.Combine(szMsgPath, szResFileName)))
				{
					string twoLetterLangCode = cultureInfo.TwoLetterISOLanguageName;
					// This falls back to any region of the same language, e.g. pt-BR can use
					// pt_PT. If several match, the first returned is taken. A missing msg folder
					// makes this call throw, outside the try around the open.
					szSubDirs = Directory.GetDirectories(Path.Combine(szMsgPathRoot, "msg"), twoLetterLangCode +"_??", SearchOption.TopDirectoryOnly);
					if (szSubDirs != null && szSubDirs.Length > 0)
					{
						szMsgPath = Path.Combine(Path.Combine(szMsgPathRoot, "msg"), szSubDirs[0]);
					}
					else
					{
						// Nothing here checks that en_US holds the file. A miss surfaces as
						// SQL0035N when it is opened.
						szMsgPath = Path.Combine(Path.Combine(szMsgPathRoot, "msg"), "en_US");
					}
				}
			}
			else
			{
				szMsgPath = "";
			}
			return szMsgPath;
		}

		/// <summary>
		/// A method to get the string for the current culture
		/// corresponding to the passed ID.
		/// </summary>
		/// <param name="stringID">A string containing the ID of the string to be retrieved.</param>
		/// <returns>The string corresponding to the passed ID.</returns>
		public string GetString(string stringID)
		{
			return GetString(stringID, null);
		}

		/// <summary>
		/// A method to get the string for the current culture
		/// corresponding to the passed ID, replacing tokens given an array
		/// of replacement strings.
		/// </summary>
		/// <param name="stringID">A string containing the ID of the string to be retrieved.</param>
        /// <param name="subStrings">An array of replacement strings to replace tokens used in the string table for retrieving particular items from a database connetion.</param>
		/// <returns>The string corresponding to the passed ID.</returns>
		public string GetString(string stringID, string[] subStrings)
		{
			try
			{
				// stringID is an XPath relative to NLS_STRINGS, so a plain ID selects the child
				// element of that name. A missing node, a bad XPath or any other failure below
				// becomes the SQL10007N exception.
				string resultStr = this.rootNode.SelectSingleNode(stringID).InnerText.Trim();
				if (subStrings != null)
				{
					// Tokens are 1-based, e.g. "Table %1 in %2" with {"T1","S"} gives "Table T1 in
					// S". A null entry removes its token.
					for (int i = 0; i < subStrings.Length; i++)
					{
						string subStr = subStrings[i];
						int tmpNum = i + 1;
						resultStr = resultStr.Replace("%" + tmpNum, subStr);
					}
				}
				return resultStr;
			} 
			catch (Exception) 
			{
                throw new Exception("SQL10007N Message \"" + stringID + "\" could not be retrieved.  Reason code: \"4\".");
			}
		}

		/// <summary>
		/// Overridden method from IEnumerator
		/// </summary>
        public object Current
        {
            get
            {
                // Throws before the first MoveNext and after the last element, as IEnumerator
                // requires.
                if (currentNode == rootNode || currentNode == null)
                {
                    throw new System.InvalidOperationException();
                }

                return currentNode.Name + ": " + currentNode.InnerText.Trim();
            }
        }

		/// <summary>
		/// Overridden method from IEnumerator
		/// </summary>
		public bool MoveNext()
		{
			if (currentNode == null)
			{
				return false;
			}
			else
			{
				if (currentNode == rootNode)
				{
					currentNode = rootNode.FirstChild;
				}
				else
				{
					currentNode = currentNode.NextSibling;
				}
				// Comment nodes are skipped, so only elements and other node kinds are enumerated.
				while ( currentNode != null && currentNode.Name == "#comment" )
				{
					currentNode=currentNode.NextSibling;
				}
				return currentNode != null;
			}
		}

		/// <summary>
		/// Overridden method from IEnumerator
		/// </summary>
		public void Reset()
		{
			currentNode = rootNode;
		}

		/// <summary>
		/// Returns this object as the enumerator
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			// Every enumeration shares this one cursor. A second foreach continues from where the
			// first stopped unless Reset is called.
			return this;
		}
    }
}
