/*
 * Maintains the XML metadata cache held in domInstance for the current connection: it builds XPath
 * strings to connections and cached objects, removes override nodes, reads and replaces
 * server-file lists, stamps refresh times, and creates the cache folders on disk. The backup and
 * close methods copy a cache document, move its passwords out into a separate text file, and save
 * the XML through TaskSaveToFile tasks, either queued or waited on. Most methods address nodes
 * under currentConnectionXPath, so that connection must be set before they are called.
 */
namespace IBM.Data.Tools.VSCache
{
	using System;
	using System.Xml;
	using Microsoft.VisualStudio.Shell.Interop;
	using System.Xml.Serialization;
	using IBM.Data.Tools.db2vcxml;
	using System.Windows.Forms;
	using System.IO;
	using IBM.Data.Tools.Task.Common;
	using IBM.Data.Tools.Provider.Package.Common;
	using IBM.Data.Tools.ModelExtension.Common;

	public partial class CacheUtil{

		/// <summary>
		/// Deletes a nested override node under the current connection if one exists, and does
		/// nothing if no node matches. The path has the shape
		/// currentConnectionXPath/&lt;L&gt;S/&lt;L&gt;[a=x and b=y]/&lt;D&gt;S/&lt;D&gt;[c=z and
		/// d=w], with column names taken from getObjectColumnForPlatform for each level.
		/// </summary>
		internal void addObjectOverride(string vSrcQualifier, string vSrcObject, ObjectType sDestLevel, ObjectType sSrcLevel, DB2ConnectionInfo fInfo, string vDestQualifier, string vDestObject)
		{
			XmlNode nSchemaNodes;
			string sPlatform;

			string sDestNameColumn = null;
			string sDestQualColumn = null;
			string sSrcNameColumn = null;
			string sSrcQualColumn = null;

			string sSrcQualifierQuote;
			string sSrcObjectQuote;
			string sDestQualifierQuote;
			string sDestObjectQuote;

			XmlNode xmlElem;

			// take the platform from the root node when the filter does not know it
			if (fInfo.getPlatform() == DbPlatformName.Unknown)
			{
				nSchemaNodes = domInstance.SelectSingleNode(currentConnectionXPath);
				sPlatform = null;

				if (nSchemaNodes != null)
					sPlatform = XMLHandler.getPlatformName(nSchemaNodes);

				if (sPlatform != null && sPlatform.Length != 0)
					fInfo.setPlatform(getPlatformNameFromString(sPlatform));
			}

			getObjectColumnForPlatform (sSrcLevel, fInfo.getPlatform(), out sSrcNameColumn, out sSrcQualColumn);
			getObjectColumnForPlatform (sDestLevel, fInfo.getPlatform(), out sDestNameColumn, out sDestQualColumn);

			sSrcQualifierQuote = @""""; // one quote
			sSrcObjectQuote = @"""";
			sDestQualifierQuote = @"""";
			sDestObjectQuote = @"""";

			// XPath has no escape inside a literal, so a value that contains a double quote is
			// wrapped in single quotes instead. For example, MY"SCH becomes 'MY"SCH'.
			if (vSrcQualifier.IndexOf(@"""")>=0)
				sSrcQualifierQuote = @"'";

			if (vSrcObject.IndexOf(@"""")>=0)
				sSrcObjectQuote = @"'";

			if (vDestQualifier.IndexOf(@"""")>=0)
				sDestQualifierQuote = @"'";

			if (vDestObject.IndexOf(@"""")>=0)
				sDestObjectQuote = @"'";

			string sDestInfo; 
			sDestInfo = currentConnectionXPath + "/" + sSrcLevel + "S/" + sSrcLevel + "[" + sSrcNameColumn + "=" + sDestQualifierQuote + vDestQualifier + sDestQualifierQuote + " and " + sSrcQualColumn + "=" + sDestObjectQuote + vDestObject + sDestObjectQuote + "]/"
				+ sDestLevel + "S/" + sDestLevel + "[" + sDestNameColumn + "=" + sSrcQualifierQuote + vSrcQualifier + sSrcQualifierQuote + " and " + sDestQualColumn + "=" + sSrcObjectQuote + vSrcObject + sSrcObjectQuote + " ]";
			xmlElem = domInstance.SelectSingleNode(sDestInfo);

			if (xmlElem == null)
				return;

			// remove the override node
			xmlElem.ParentNode.RemoveChild(xmlElem);

		}

		/// <summary>
		/// Returns an empty ServerFileMemory, not null, when the cache has no server_files node at
		/// the computed path.
		/// </summary>
		internal ServerFileMemory getServerFileMemory( string sDBType)
		{
			ServerFileMemory returnMemory = new ServerFileMemory();
			string sDBInfo;

			// DB and SERVER both read the server_files node directly under the connection. Any
			// other type name reads the node under its plural element, for example
			// <conn>/XS/server_files for type X.
			if (string.Compare(sDBType, ObjectType.DB.ToString())== 0)
			{
				sDBInfo = currentConnectionXPath + "/" + CacheElem.server_filesS;
			}
			else if (string.Compare(sDBType, ObjectType.SERVER.ToString()) == 0)
			{
				sDBInfo = currentConnectionXPath + "/" + CacheElem.server_filesS;
			}

			else
			{
				sDBInfo = currentConnectionXPath + "/" + sDBType + "S/" + CacheElem.server_filesS;
			}


			XmlNode sDBNode = domInstance.SelectSingleNode(sDBInfo);
			returnMemory =new ServerFileMemory();

			if (sDBNode == null)
				return returnMemory;

			returnMemory = XMLHandler.readServerFileMemory(sDBNode);

			return returnMemory;
		}

		/// <summary>
		/// Only replaces an existing server_files node and never creates one, so the call has no
		/// effect when the node is missing.
		/// </summary>
		internal void setCacheMemory(ObjectType sDBType, ServerFileMemory vCache)
		{
			string sDBInfo;
			

			if (sDBType == ObjectType.DB || sDBType == ObjectType.SERVER)
			{
				sDBInfo = currentConnectionXPath + "/" + CacheElem.server_filesS;
			}
			else
			{
				sDBInfo = currentConnectionXPath + "/" + sDBType + "S/" + CacheElem.server_filesS;
			}


			XmlNode sDBNode = domInstance.SelectSingleNode(sDBInfo);

			if (sDBNode == null)
				return;
			
			// The memory holds the list node as read by getServerFileMemory; an empty memory
			// removes the node, which getServerFileMemory reads back as empty.
			XmlDocumentFragment newNode = domInstance.CreateDocumentFragment();
			// Setting InnerXml parses vCache.Xml in the context of domInstance; malformed XML
			// throws here before anything is replaced.
			newNode.InnerXml = vCache.Xml;
			sDBNode.ParentNode.ReplaceChild(newNode, sDBNode);

		}

		/// <summary>
		/// Builds the XPath of a connection node by its DBCONNNAME attribute and does not query the
		/// document. XmlHelper chooses the quote character for the name literal.
		/// </summary>
		internal string getServerString( string sDBName)
		{
			
			string sDBInfo;
			string sQualifier = @"""";

			XmlHelper.getValidQuotationMarks(sDBName,out sQualifier);
			sDBInfo = connectionXPath +  "[@DBCONNNAME=" + sQualifier + sDBName + sQualifier + "]";

			return sDBInfo;
		}

		/// <summary>
		/// vServer is an XPath such as the one getServerString returns. The platform and version
		/// enum names are written onto that node, and the call does nothing if no node matches.
		/// </summary>
		internal void addData(string vServer, DbPlatformName sDBType, DbPlatformVersion v)
		{
			XmlNode dbNode = domInstance.SelectSingleNode(vServer);

			if (dbNode == null)
				return;

			XMLHandler.fillDBAttr(domInstance, sDBType.ToString(), v.ToString(), ref dbNode);
		}

		/// <summary>
		/// Produces the same connection XPath string as getServerString.
		/// </summary>
		internal string getdbconString(string sDBName)
		{
			string sQualifier = @"""";

			XmlHelper.getValidQuotationMarks(sDBName, out sQualifier);
			return connectionXPath + "[@DBCONNNAME=" + sQualifier + sDBName + sQualifier + "]";
		}

		/// <summary>
		/// Returns the element it was given, so the call can be chained.
		/// XmlAttributeCollection.Append replaces any existing attribute of the same name, so
		/// repeated calls keep one timestamp, the latest.
		/// </summary>
		public XmlElement createRefreshTSAttribute(XmlElement elem)
		{ 
			XmlAttribute lastRefresh = domInstance.CreateAttribute(CacheElem.TIMEOFLASTREFRESH.ToString());
			lastRefresh.Value = MExtensionUtil.GetCurrentTimeStamp();
			elem.Attributes.Append(lastRefresh);
			return elem;
		}

		/// <summary>
		/// Despite the name, it only deep-copies the top-level children of inputDoc's root into a
		/// new document from open; the backup methods strip passwords from that copy afterwards. If
		/// inputDoc has no root, the document from open is returned without the copied children.
		/// </summary>
		internal void extractPasswords(XmlDocument inputDoc, out XmlDocument outputDoc)
		{
			outputDoc = new XmlDocument();
			open(ref outputDoc);

			if(inputDoc.DocumentElement == null)
				return;
			
			// ImportNode is required because nodes cannot be appended to a document other than
			// their owner.
			foreach(System.Xml.XmlNode xn1 in inputDoc.DocumentElement.ChildNodes)
			{
				System.Xml.XmlNode xAns1 = outputDoc.ImportNode(xn1, true);
				outputDoc.DocumentElement.AppendChild(xAns1);
			}	
		}

		/// <summary>
		/// Creates each missing level of &lt;app data&gt;\IBM\vsnet2005, plus \server_files and
		/// \&lt;connection name&gt; when asked. It returns false only when the app-data location is
		/// empty. Directory creation errors are not caught here.
		/// </summary>
		internal bool populateDirForCache(bool bAddServerFolder)
		{
			string sDefaultCacheFile = FileUtil.getAppDataLocation();

			if (sDefaultCacheFile == null || sDefaultCacheFile.Length == 0)
				return false;

			if (Directory.Exists(sDefaultCacheFile))
			{
			}
			else
			{
				Directory.CreateDirectory(sDefaultCacheFile);
			}

			sDefaultCacheFile += "\\IBM";   

			if (Directory.Exists(sDefaultCacheFile))
			{
			}
			else
			{
				Directory.CreateDirectory(sDefaultCacheFile);
			}

			sDefaultCacheFile += "\\vsnet2005";   

			if (Directory.Exists(sDefaultCacheFile))
			{
			}
			else
			{
				Directory.CreateDirectory(sDefaultCacheFile);
			}

			// Without the server folder, the path stops at vsnet2005 and the method returns true.
			if (!bAddServerFolder)
				return true;

			sDefaultCacheFile += "\\server_files";

			if (Directory.Exists(sDefaultCacheFile))
			{
			}
			else
			{
				Directory.CreateDirectory(sDefaultCacheFile);
			}

			if (!StringUtil.hasValue(currentConnectionName))
				return true;

			//now set up for generic servernames
			string serverForDirectory = currentConnectionName;
			// The connection name is made file-friendly because it becomes a folder name.
			FileUtil.fixNameToFileFriendly(ref serverForDirectory);
			sDefaultCacheFile = sDefaultCacheFile + "\\" + serverForDirectory;

    		if (Directory.Exists(sDefaultCacheFile))
			{
			}
			else
			{
				Directory.CreateDirectory(sDefaultCacheFile);
			}

			return true;
		}

		/// <summary>
		/// Writes backup_domInstance, with passwords removed, to userCacheBackup.xml through a
		/// queued task, then writes the removed passwords to passwordsBackup.txt. The result is the
		/// outcome of the password write alone: when there are no passwords, it is false even
		/// though the XML save was queued. Any exception also gives false.
		/// </summary>
		internal bool backupPasswordCache()
		{
			bool ret = false;

			try
			{
				string xmlPath = FileUtil.getDefaultCacheLocation(false);

				if (StringUtil.hasValue(xmlPath))
					xmlPath += "\\userCacheBackup.xml";

				// An empty cache location skips the whole backup and returns false.
				if (StringUtil.hasValue(xmlPath) && backup_domInstance != null && backup_domInstance.OuterXml != null)
				{
					string password = null;
					XmlDocument tempDoc = null;
					extractPasswords(backup_domInstance, out tempDoc);
					XMLHandler.removePasswordsFromXml(ref tempDoc, out password);

					// make task
					TaskServerDataAccess TSDA_inst = new TaskServerDataAccess();
					TaskSaveToFile TSTF_Inst = TSDA_inst.createTaskSaveToFile(tempDoc, xmlPath, VSServiceProvider.TaskManagerInst);
					if (TSTF_Inst != null)
						TSTF_Inst.RunAsync();

					if (password != null && password.Length > 0)
					{
						string passwordPath = FileUtil.getDefaultCacheLocation(false) + "\\passwordsBackup.txt";
						ret = FileManager.write(passwordPath, password);
					}
				}
			}
			catch
			{
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Same steps as backupPasswordCache, but it waits for the XML save to finish before
		/// writing the password file.
		/// </summary>
		internal bool backupPasswordCacheSync()
		{
			bool ret = false;

			try
			{
				string xmlPath = FileUtil.getDefaultCacheLocation(false);

				if (StringUtil.hasValue(xmlPath))
					xmlPath += "\\userCacheBackup.xml";

				if (StringUtil.hasValue(xmlPath) && backup_domInstance != null && backup_domInstance.OuterXml != null)
				{
					string password = null;
					XmlDocument tempDoc = null;
					extractPasswords(backup_domInstance, out tempDoc);
					XMLHandler.removePasswordsFromXml(ref tempDoc, out password);
					// make task
					TaskServerDataAccess TSDA_inst = new TaskServerDataAccess();
					TaskSaveToFile TSTF_Inst = TSDA_inst.createTaskSaveToFile(tempDoc, xmlPath, VSServiceProvider.TaskManagerInst);
					if (TSTF_Inst != null)
					{
						string dontCare = null;
						TSTF_Inst.RunSync(out dontCare);
					}

					if (password != null && password.Length > 0)
					{
						string passwordPath = FileUtil.getDefaultCacheLocation(false) + "\\passwordsBackup.txt";
						ret = FileManager.write(passwordPath, password);
					}
				}
			}
			catch
			{
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Saves the live cache (domInstance) to cacheFilePath with passwords moved to
		/// passwords.txt, then queues a save of the user options to userOptions.xml. The result
		/// reflects only the password write, not either XML save.
		/// </summary>
		internal bool backupPasswordCacheAndOptionsToClose()
		{
			bool ret = false;

			try
			{
				TaskServerDataAccess TSDA_inst = new TaskServerDataAccess();

				// populateDirForCache(false) ensures the vsnet2005 folder exists before the cache
				// file is written.
				if (populateDirForCache(false) && cacheFilePath != null && cacheFilePath.Length > 0
					&& domInstance != null && domInstance.OuterXml != null && domInstance.OuterXml.Length > 0)
				{
					string password = null;
					XmlDocument tempDoc = null;
					extractPasswords(domInstance, out tempDoc);
					XMLHandler.removePasswordsFromXml(ref tempDoc, out password);
					// make task
					TaskSaveToFile TSTF_Inst = TSDA_inst.createTaskSaveToFile(tempDoc, cacheFilePath, VSServiceProvider.TaskManagerInst);
					if (TSTF_Inst != null)
						TSTF_Inst.RunAsync();

					if (password != null && password.Length > 0)
					{
						string passwordPath = FileUtil.getDefaultCacheLocation(false) + "\\passwords.txt";
						ret = FileManager.write(passwordPath, password);
					}
				}

				// The options are saved even when the cache part was skipped.
				if (UserOptions.getUserOptions().DocumentElement != null)
				{
					string optionsPath = FileUtil.getDefaultCacheLocation(false) + "\\userOptions.xml";
					TaskSaveToFile TSTF_options = TSDA_inst.createTaskSaveToFile(UserOptions.getUserOptions(), optionsPath, VSServiceProvider.TaskManagerInst);
					if (TSTF_options != null)
						TSTF_options.RunAsync();
				}
			}
			catch (Exception)
			{
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Same as backupPasswordCacheAndOptionsToClose, but it waits for both file saves to
		/// finish.
		/// </summary>
		internal bool backupPasswordCacheToCloseSynch()
		{
			bool ret = false;

			try
			{
				TaskServerDataAccess TSDA_inst = new TaskServerDataAccess();

				if (populateDirForCache(false) && cacheFilePath != null && cacheFilePath.Length > 0
					&& domInstance != null && domInstance.OuterXml != null && domInstance.OuterXml.Length > 0)
				{
					string password = null;
					XmlDocument tempDoc = null;
					extractPasswords(domInstance, out tempDoc);
					XMLHandler.removePasswordsFromXml(ref tempDoc, out password);
					// make task
					TaskSaveToFile TSTF_Inst = TSDA_inst.createTaskSaveToFile(tempDoc, cacheFilePath, VSServiceProvider.TaskManagerInst);
					if (TSTF_Inst != null)
					{
						string dontCare = null;
						TSTF_Inst.RunSync(out dontCare);
					}

					if (password != null && password.Length > 0)
					{
						string passwordPath = FileUtil.getDefaultCacheLocation(false) + "\\passwords.txt";
						ret = FileManager.write(passwordPath, password);
					}
				}

				if (UserOptions.getUserOptions().DocumentElement != null)
				{
					string optionsPath = FileUtil.getDefaultCacheLocation(false) + "\\userOptions.xml";
					TaskSaveToFile TSTF_options = TSDA_inst.createTaskSaveToFile(UserOptions.getUserOptions(), optionsPath, VSServiceProvider.TaskManagerInst);
					if (TSTF_options != null)
					{
						string dontCare = null;
						TSTF_options.RunSync(out dontCare);
					}
				}
			}
			catch (Exception)
			{
				ret = false;
			}

			return ret;
		}
	}


}
