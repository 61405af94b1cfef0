using System;
using System.Globalization;
using System.Collections;

namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// Class to allow retrieval of localized nls values. Caches collection of DB2Resource objects
	/// that represents different local. 
	/// </summary>
	public class DB2Resources : System.Collections.IEnumerator
	{
		/// <summary>
		/// This default differs from the db2vsnls.xml default used by DB2Resource.
		/// </summary>
		private const string RESOURCE_FILE_NAME      = "db2nmp.xml";
		private string resFileName                   = RESOURCE_FILE_NAME;
		private Hashtable resourceTable              = new Hashtable();
		/// <summary>
		/// The culture is captured once at construction. Later changes to the thread culture do not
		/// affect the no-culture overloads.
		/// </summary>
		private CultureInfo current                  = CultureInfo.CurrentCulture;

		/// <summary>
		/// Default constructor
		/// </summary>
		public DB2Resources() {}

		/// <summary>
		/// Constructor to allow specification of non-default culture.
		/// </summary>
		/// <param name="cultureInfo">Culture</param>
		public DB2Resources(CultureInfo cultureInfo) 
		{
			current = cultureInfo;
		}

		/// <summary>
		/// Constructor to allow specification of a resource file to override default one.
		/// </summary>
		/// <param name="resFileName">Xml resource file name</param>
		public DB2Resources(String resFileName)
		{
			this.resFileName = resFileName;
		}

		/// <summary>
		/// A method to get the string for the current culture
		/// corresponding to the passed ID.
		/// </summary>
		/// <param name="stringID">A string containing the ID of the string to be retrieved.</param>
		/// <returns>The string corresponding to the passed ID.</returns>
		public String GetString(String stringID) 
		{
			return GetResource(current).GetString(stringID, null);
		}

		/// <summary>
		/// A method to get the string for the current culture
		/// corresponding to the passed ID, replacing tokens given an array
		/// of replacement strings.
		/// </summary>
		/// <param name="stringID">A string containing the ID of the string to be retrieved.</param>
		/// <param name="tokens">An array of replacement strings to replace tokens used in the string table for retrieving particular items from a database connection.</param>
		/// <returns>The string corresponding to the passed ID.</returns>
		public String GetString( String stringID, String[] tokens )
		{
			return GetResource(current).GetString(stringID, tokens);
		}

		/// <summary>
		/// A method to get the string corresponding to the passed ID,
		/// given a CultureInfo.
		/// </summary>
		/// <param name="cultureInfo">Culture specified</param>
		/// <param name="stringID">A string containing the ID of the string to be retrieved.</param>
		/// <returns>The string corresponding to the passed ID.</returns>
		public String GetString( CultureInfo cultureInfo, String stringID ) 
		{
			return GetResource( cultureInfo ).GetString(stringID, null);
		}
		
		/// <summary>
		/// A method to get the string corresponding to the passed ID,
		/// given a CultureInfo.
		/// </summary>
		/// <param name="cultureInfo">Culture specified</param>
		/// <param name="stringID">A string containing the ID of the string to be retrieved.</param>
		/// <param name="tokens">An array of replacement strings to replace tokens used in the string table for retrieving particular items from a database connection.</param>
		/// <returns>The string corresponding to the passed ID.</returns>
		public String GetString( CultureInfo cultureInfo, String stringID, String[] tokens )
		{
			return GetResource( cultureInfo ).GetString(stringID, tokens);
		}

		/// <summary>
		/// Resources are cached per culture. CultureInfo equality goes by culture, so two instances
		/// of "fr-FR" share one entry.
		/// </summary>
		private DB2Resource GetResource( CultureInfo cultureInfo )
		{
			DB2Resource resource;
			// Hashtable supports many readers with one writer, so lookups skip the lock. The
			// recheck inside the lock keeps two threads from both adding a culture, since Add
			// throws on a duplicate key.
			if(resourceTable.Contains(cultureInfo))
			{
				resource = (DB2Resource)resourceTable[cultureInfo];
			}
			else
			{
				lock(this)
				{
					if(resourceTable.Contains(cultureInfo))
					{
						resource = (DB2Resource)resourceTable[cultureInfo];
					}
					else
					{
						// The file loads while the lock is held, so first loads of other cultures
						// wait. If the load throws, nothing is cached and the next call retries.
						resource = new DB2Resource(cultureInfo, resFileName);
						resourceTable.Add(cultureInfo, resource);
					}
				}
			}
			return resource;
		}

		/// <summary>
		/// Enumeration runs over the cached resource of the construction culture. Its cursor is
		/// shared by all users of this instance, while other cultures keep separate cursors.
		/// </summary>
		public object Current
        {
			get
            {
				return GetResource(current).Current;
			}
		}

		public bool MoveNext() 
		{
			return GetResource(current).MoveNext();
		}

		public void Reset()
		{
			GetResource(current).Reset();
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return this;
		}
    }
}
