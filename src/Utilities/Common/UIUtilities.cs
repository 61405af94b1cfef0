using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// Summary description for UIUtilities.
	/// </summary>
	public class UIUtilities
	{
		public UIUtilities()
		{
		}

		public static void CleanupSpecialChars(ref string value)
		{
			if (value == null || value.Length <= 0)
				return;
			
			value = value.Replace("&gt;", ">");
			value = value.Replace("&lt;", "<");
			// &amp; is decoded last so an escaped entity is unescaped only once. For example,
			// "&amp;gt;" becomes "&gt;", not ">".
			value = value.Replace("&amp;", "&");
		}

		/// <summary>
		/// This function will convert a server version 
		/// </summary>
		/// <param name="serverVersion"></param>
		/// <returns></returns>
		public static void getDBMajorMinorVersion(string serverVersion, out int serverVersionNumber, out int serverMinorVersionNumber)
		{
			string[] ServerVersionArr;
			serverMinorVersionNumber = 0;
			serverVersionNumber = 0;
			//split the string based on the delimitor '.'
			ServerVersionArr = serverVersion.Split(new char[] { '.' });
			// The split above runs outside this try, so a null serverVersion throws to the caller.
			// A part that is not a number leaves its output at 0. For example, "08.01.0000" gives
			// 8 and 1, and "SQL08010" gives 0 and 0.
			try
			{
				//Version number
				if (ServerVersionArr.Length > 0)
					int.TryParse(ServerVersionArr[0], out serverVersionNumber);

				//Minor Version Number
				if (ServerVersionArr.Length > 1)
					int.TryParse(ServerVersionArr[1], out serverMinorVersionNumber);
			}
			catch
			{
				//for some databases from LUWXML file, the server version is 08.01.0000, so strip off the extra 0.
				try
				{
					// When there is no "_", IndexOf returns -1, so the whole string is used.
					string str = serverVersion.Substring(serverVersion.IndexOf("_") + 1);

					//split the string based on the delimitor '.'
					ServerVersionArr = str.Split(new char[] { '.' });
					if (ServerVersionArr.Length > 0)
						int.TryParse(ServerVersionArr[0], out serverVersionNumber);
					//Minor Version Number
					if (ServerVersionArr.Length > 1)
						int.TryParse(ServerVersionArr[1], out serverMinorVersionNumber);
				}
				catch { }
			}
		}

		/// <summary>
		/// This function will convert a server version 
		/// </summary>
		/// <param name="serverVersion"></param>
		/// <returns></returns>
		public static void getDBMajorMinorVersionAndFixPack(string serverVersion, out int serverVersionNumber, out int serverMinorVersionNumber, out int fixPackLevel)
		{
			string[] ServerVersionArr;
			serverMinorVersionNumber = 0;
			serverVersionNumber = 0;
			fixPackLevel = 0;
			//split the string based on the delimitor '.'
			ServerVersionArr = serverVersion.Split(new char[] { '.' });
			// As in getDBMajorMinorVersion, null input throws before this try. A missing or
			// non-numeric part leaves 0. For example, "9.7.4" gives 9, 7 and 4, and "9.7" leaves
			// the fix pack at 0.
			try
			{
				//Version number
				if (ServerVersionArr.Length > 0)
					int.TryParse(ServerVersionArr[0], out serverVersionNumber);

				//Minor Version Number
				if (ServerVersionArr.Length > 1)
					int.TryParse(ServerVersionArr[1], out serverMinorVersionNumber);

				//fixpack level number
				if (ServerVersionArr.Length > 2)
					int.TryParse(ServerVersionArr[2], out fixPackLevel);
			}
			catch
			{
				//for some databases from LUWXML file, the server version is 08.01.0000, so strip off the extra 0.
				try
				{
					// When there is no "_", IndexOf returns -1, so the whole string is used.
					string str = serverVersion.Substring(serverVersion.IndexOf("_") + 1);

					//split the string based on the delimitor '.'
					ServerVersionArr = str.Split(new char[] { '.' });
					if (ServerVersionArr.Length > 0)
						int.TryParse(ServerVersionArr[0], out serverVersionNumber);
					//Minor Version Number
					if (ServerVersionArr.Length > 1)
						int.TryParse(ServerVersionArr[1], out serverMinorVersionNumber);
					//fixpack level number
					if (ServerVersionArr.Length > 2)
						int.TryParse(ServerVersionArr[2], out fixPackLevel);
				}
				catch { }
			}
		}

		/// <summary>
		/// Maps server type codes to platform families.
		/// </summary>
		public static string getServerPlatformType(string serverType)
		{
			string serverPlatformType = "";

			// Matching is case-insensitive because the code is upper-cased first. A null
			// serverType throws.
			switch (serverType.ToUpper())
			{
				case "QSE":
				case "DB2/ZOS":
					serverPlatformType = "DB2/ZOS";
					break;
				case "IDS/NT":
				case "IDS/NT32":
				case "IDS_NT":
				case "IDS_NT32":
				case "SPL":
				case "IDS/NT64":
				case "IDS_NT64":
				case "SPM":
				case "IDS/UNIX32":
				case "IDS_UNIX32":
				case "IDS/UNIX64":
				case "IDS_UNIX64":
				case "IDS":
					//Informix IDS server
					serverPlatformType = "IDS";
					break;
				case "INFORMIX":
				case "SQLT":
					//Informix servers
					serverPlatformType = "INFORMIX";
					break;
				case "DB2/NT":
				case "SP2":
				case "DB2/LINUX":
				case "SP3":
				case "DB2/LINUX8664":
				case "SP4":
				case "DB2/LINUXX8664":
				case "SP5":
				case "DB2/LINUX390":
				case "SP6":
				case "DB2/HPUX":
				case "SP7":
				case "DB2/HP64":
				case "SP8":
				case "DB2/6000":
				case "SPA":
				case "DB2/AIX64":
				case "SPB":
				case "DB2/SUN":
				case "SPD":
				case "DB2/SUN64":
				case "SPE":
				case "LUW":
				case "DB2/LUW":
				case "SPK":
				case "DB2/NTIA64":
				case "SPN":
				case "DB2/LINUX8664-IA64":
				case "SPO":
				case "DB2LUW":
					//to be treated as DB2 for LUW servers
					serverPlatformType = "DB2/LUW";
					break;
				case "XS400":
				case "DB2AS400":
				case "DB2/I":
					//db2i server
					serverPlatformType = "DB2/I";
					break;
				// An unknown code is returned unchanged in its original case, not upper-cased.
				default:
					//unknown outputs
					serverPlatformType = serverType;
					break;
			}

			return serverPlatformType;
		}

		/// <summary>
		/// Replaces DBNull cells with defaults by column type: 2000-01-01 for DateTime, "" for
		/// String and 0 for Int32 and Decimal. Columns of any other type keep DBNull.
		/// </summary>
		public static void setNullToDefVals(ref DataSet dsXML)
		{
			// Every exception is swallowed, so a failure part way leaves earlier cells already
			// filled and later ones still DBNull.
			try
			{
				for (int i = 0; i < dsXML.Tables.Count; i++)
				{
					if (dsXML.Tables[i].Rows.Count <= 0)
						continue;
					for (int j = 0; j < dsXML.Tables[i].Rows.Count; j++)
					{
						for (int k = 0; k < dsXML.Tables[i].Columns.Count; k++)
						{
							if (dsXML.Tables[i].Rows[j][k] == System.DBNull.Value)
							{
								if (dsXML.Tables[i].Columns[k].DataType == System.Type.GetType("System.DateTime"))
								{
									DateTime defDate = new DateTime(2000, 01, 01);
									dsXML.Tables[i].Rows[j][k] = defDate;
								}
								else if (dsXML.Tables[i].Columns[k].DataType == System.Type.GetType("System.String"))
								{
									dsXML.Tables[i].Rows[j][k] = "";
								}
								else if (dsXML.Tables[i].Columns[k].DataType == System.Type.GetType("System.Int32"))
								{
									dsXML.Tables[i].Rows[j][k] = 0;
								}
								else if (dsXML.Tables[i].Columns[k].DataType == System.Type.GetType("System.Decimal"))
								{
									dsXML.Tables[i].Rows[j][k] = 0.0;
								}
							}
						}
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// This function returns a list of schema names.
		/// </summary>
		/// <param name="dataConn">IBM.Data.Tools.IBMObjects.DataConn object containing db2 connection info.</param>
		/// <returns>ArrayList of strings.</returns>
		public static void GetListOfSchemas(IBM.Data.Tools.IBMObjects.DataConn dataConn, out ArrayList m_schemaList)
		{			
			// The list stays null when loading fails or neither root node is found. It is empty
			// when the root has no SCHEMA children.
			m_schemaList = null;
			try
			{
				// Get qualifier data
				string strQualifiers = dataConn.VsConnInst.SchemaObjectProvider.GetXmlDbObject();

				// Create an XML document containing a root NewDataSet node
				XmlDocument xmlDoc = new XmlDocument();
				// With no resolver, DTDs and external entities are not fetched while loading.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(strQualifiers);

				XmlNode nodeQualifierData = null;
				// Two root element names are accepted, NewDataSet and SCHEMAS.
				nodeQualifierData = xmlDoc.SelectSingleNode("/NewDataSet");
				if (nodeQualifierData == null)
				{
					nodeQualifierData = xmlDoc.SelectSingleNode("/SCHEMAS");
					if (nodeQualifierData == null)
						return;
				}

				// Get a list of qualifier nodes
				XmlNodeList listQualifierNodes = nodeQualifierData.SelectNodes("SCHEMA");

				// Create an ArrayList to return the results
				ArrayList arrayString = new ArrayList();

				// Add the qualifiers to our list
				foreach (XmlNode nodeCursorQualifier in listQualifierNodes)
				{
					// Any exception from formatting or filtering a name lands in the outer catch,
					// so the list stays null.
					string strSchemaname = GetChildNodeToString(nodeCursorQualifier, "SCHEMANAME");
					if (!UIUtilities.IsSystemSchema(strSchemaname))
						arrayString.Add(SQLIdentifierFormatter.FormatModelIdentifier(strSchemaname));
				}

				m_schemaList = arrayString;
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TriggersView).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_UIUtilities_GetListOfSchemas, 1, e.StackTrace);
			}
		}

		/// <summary>
		/// This function returns a list of tablespace names.
		/// </summary>
		/// <param name="dataConn">IBM.Data.Tools.IBMObjects.DataConn object containing db2 connection info.</param>
		/// <returns>ArrayList of strings.</returns>
		public static void GetListOfTablespaces(IBM.Data.Tools.IBMObjects.DataConn dataConn, out ArrayList m_tablespaceList)
		{
			// The list stays null on failure or when neither root is found, and is empty when no
			// TABLESPACE children exist.
			m_tablespaceList = null;
			try
			{
				// Get tablespace data
				string strTablespaces = dataConn.VsConnInst.TablespaceObjectProvider.GetXmlDbObject();

				// Create an XML document containing a root NewDataSet node
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(strTablespaces);

				XmlNode nodeTablespaceData = xmlDoc.SelectSingleNode("/NewDataSet");
				if (nodeTablespaceData == null)
				{
					nodeTablespaceData = xmlDoc.SelectSingleNode("/TABLESPACES");
					if (nodeTablespaceData == null)
						return;
				}

				// Get a list of tablespace nodes
				XmlNodeList listTablespaceNodes = nodeTablespaceData.SelectNodes("TABLESPACE");

				// Create an ArrayList to return the results
				ArrayList arrayString = new ArrayList();

				// Add the tablespaces to our list
				foreach (XmlNode nodeCursorTablespace in listTablespaceNodes)
				{
					string strTbSpace = GetChildNodeToString(nodeCursorTablespace, "TBSPACE");
					// Tablespace names are filtered against the same fixed name list used for
					// schemas.
					if (!UIUtilities.IsSystemSchema(strTbSpace))
						arrayString.Add(SQLIdentifierFormatter.FormatModelIdentifier(strTbSpace));
				}

				m_tablespaceList = arrayString;
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TableDesigner).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_UIUtilities_GetListOfTablespaces, 1, e.StackTrace);
			}
		}

		/// <summary>
		/// Returns null when the child node is missing, its text is empty, or the lookup throws.
		/// </summary>
		public static string GetChildNodeToString(XmlNode node, string childNodeName)
		{
			string strRet = null;
			try
			{
				XmlNode childNode = node.SelectSingleNode(childNodeName);
				if (childNode != null)
				{
					strRet = childNode.InnerText;
					if (strRet == null || strRet.Length == 0)
						strRet = null;
				}
				else
					strRet = null;
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TriggersView).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_UIUtilities_GetChildNodeToString, 1, e.StackTrace);
			}

			return strRet;
		}

		/// <summary>
		/// Matching is exact and case-sensitive. A null schemaName throws NullReferenceException.
		/// </summary>
		public static bool IsSystemSchema(string schemaName)
		{
			return (schemaName.Equals("NULLID") ||
				schemaName.Equals("SYSIBM") ||
				schemaName.Equals("SYSPROC") ||
				schemaName.Equals("SYSROUTINE") ||
				schemaName.Equals("SYSCAT") ||
				schemaName.Equals("SYSFUN") ||
				schemaName.Equals("SYSSTAT") ||
				schemaName.Equals("SQLJ") ||
				schemaName.Equals("XUDFS") ||
				schemaName.Equals("SYSXML") ||
				schemaName.Equals("SYSTOOLS") ||
				schemaName.Equals("SYSPROC"));
		}

		/// <summary>
		/// Checks to see if added property differs than original value.
		/// </summary>
		/// <param name="orgValue">Original property value.</param>
		/// <param name="newValue">New property value.</param>
		/// <returns>Returns true if the 2 values differ, otherwise false.</returns>
		public static bool IsPropertyChanged(string orgValue, string newValue)
		{
			bool bPropertyChanged = false;
			try
			{
				if (orgValue == null)
				{
					if (newValue == null)
						return false;
					else
						if (newValue.Trim() != "")
						return true;
					else
						return false;
				}
				else
				{
					if (newValue == null)
					{
						if (orgValue.Trim() != "")
							return true;
						else
							return false;
					}
				}
				if (orgValue == null)
				{
					if (newValue == null)
						return false;
					else
						bPropertyChanged = true;
				}
				else
				{
					// Both values are non-null by here.
					if (newValue == null)
						bPropertyChanged = true;
					else
					    if (!orgValue.Trim().Equals(newValue.Trim()))
						bPropertyChanged = true;
				}
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TriggersView).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_UIUtilities_IsPropertyChanged, 1, e.StackTrace);
			}

			return bPropertyChanged;
		}

		/// <summary>
		/// This utility function will generate a new override name based on the current date and time
		/// </summary>
		/// <returns>new name override</returns>
		public static string GetANewName(string prefix)
		{
			string newName = "";
			try
			{
				DateTime dateTime = DateTime.Now;
				if (prefix != null && prefix.Length > 0)
					newName += prefix;

				// This appends 14 digits. hh is the 12-hour clock with no AM/PM marker, and ff is
				// hundredths of a second. Calls within the same hundredth, or exactly twelve hours
				// apart, produce the same name.
				newName += dateTime.ToString("MMddyyhhmmssff");
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TriggersView).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_UIUtilities_GetANewName, 1, e.StackTrace);
			}

			return newName;
		}

		/// <summary>
		/// This utility function will generate a new override name based on the current date and time
		/// </summary>
		/// <returns>new name override</returns>
		public static string GetANewName_ShortVersion(string prefix)
		{
			string newName = "";
			try
			{
				DateTime dateTime = DateTime.Now;
				if (prefix != null && prefix.Length > 0)
					newName += prefix;

				// Only minutes, seconds and hundredths are used, so the 6-digit suffix repeats
				// every hour.
				newName += dateTime.ToString("mmssff");
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TriggersView).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_UIUtilities_GetANewName_ShortVersion, 1, e.StackTrace);
			}

			return newName;
		}

		/// <summary>
		/// Gets the first available number for use as a suffix to differenciate the occurance of a name among other
		/// reference of same name in the list. e.g., If there are names Age, Age1, Age2 exists, then this method should 
		/// return 3 (as in Age3).
		/// </summary>
		/// <param name="listOfNames">List of names within the scope</param>
		/// <param name="searchName">Name to search for</param>
		/// <returns>Returns the next available number for use as a suffix</returns>
		public static string GetNextNameForAlikeNames(ArrayList listOfNames, string searchName)
		{
			string newName = searchName;
			int nextNumber = GetNextNumberForAlikeNames(listOfNames, searchName);

			// Now that we found our alike names and figured out the next number to assign to form our name,
			// add the prefix and the suffix number to form the new name.
			SQLIdentifierFormatter.QuoteIdentifier(true, searchName + nextNumber, out newName);
			return newName;
		}

		/// <summary>
		/// Gets the first available number for use as a suffix to differenciate the occurance of a name among other
		/// reference of same name in the list. e.g., If there are names Age, Age1, Age2 exists, then this method should 
		/// return 3 (as in Age3).
		/// </summary>
		/// <param name="listOfNames">List of names within the scope</param>
		/// <param name="searchName">Name to search for</param>
		/// <returns>Returns the next available number for use as a suffix</returns>
		public static int GetNextNumberForAlikeNames(ArrayList listOfNames, string searchName)
		{
			int intMaxSuffix = 0;
			int nextNumber = 0;
			// The search name and every list entry are upper-cased, so the matching ignores case.
			searchName = searchName.ToUpper();
			SortedList alikeNames = new SortedList();
			// Let's find all the names with the same beginning name in the list (e.g., Age, Age1, Age2)
			for (int i = 0; i < listOfNames.Count; i++)
			{
				string s = listOfNames[i].ToString().ToUpper();
				s = SQLIdentifierFormatter.ParseUserIdentifier(s, FormatFlags.Default);
                if (s.StartsWith(searchName))
                {
					// Entries that are identical after upper-casing and parsing are kept once.
					alikeNames[s] = s;
					string sNum = s.Substring(searchName.Length);
					int intSuffix;
					try
					{
						// An empty or non-numeric suffix, or one that overflows int, counts as 0.
						// For example, "AGENT" searched as "AGE" gives 0.
						intSuffix = int.Parse(sNum);
					}
					catch (Exception)
					{
						intSuffix = 0;
					}

					if (intSuffix > intMaxSuffix)
						intMaxSuffix = intSuffix;
                }
            }

			// Given the max suffix number, we can come up with a new number to use. This new
			// number could itself be used for appending the unique suffix. e.g., Age3 from Age, Age1, Age2
			nextNumber = intMaxSuffix + 1;

			// Next let's see if a lower number is still available in any name in the list. If so, use it,
			// else return with the next number from above.
			for (int i2 = 1; i2 < nextNumber; i2++)
			{
				if (!alikeNames.Contains(searchName + i2.ToString()))
					return i2;
			}

			// Finally, return the number to use
			return nextNumber;
		}
	}
}
