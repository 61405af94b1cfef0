using System;
using System.Data;
using System.IO;
using System.Xml;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.VSCache
{
	/// <summary>
	/// Reads and writes database objects in the connection cache.
	/// </summary>
	public partial class CacheUtil
	{
		/// <summary>
		/// Common method of caching a database object: the text of the object is written
		/// to a unique cache file and the file name is stored on the object's cache element.
		/// </summary>
		/// <param name="cachedDs"></param>
		/// <param name="ob"></param>
		/// <param name="schemaName"></param>
		/// <param name="dbObjectName"></param>
		/// <param name="cacheFileName"></param>
		/// <param name="guidConn"></param>
		/// <returns>the name of the cache file, or null</returns>
		internal string putObjectToCache(DataSet cachedDs, VSDbProviderObjectBase ob, string schemaName, string dbObjectName, string cacheFileName, string guidConn)
		{
			// Any failure while building the path, creating the file or writing it yields null
			// rather than an exception.
			try
			{
				XmlNode root = getConnectionNode(guidConn);
				if (null == root)
					return null;

				if (null == cachedDs)
					return null;

				string newXml = cachedDs.GetXml();
				if (!XmlUtil.isValidXml(newXml))
					return null;

				dbObjectName = SQLIdentifierFormatter.ParseUserIdentifier(dbObjectName);
				string qa = "\"";
				string qt = "\"";

				// XPath 1.0 string literals have no escape, so a value that contains a double
				// quote is wrapped in single quotes instead. A value holding both kinds of quote
				// still yields an invalid expression, which the catch below turns into null.
				if (schemaName.IndexOf("\"") >= 0)
				{
					qa = "'";
				}

				if (dbObjectName.IndexOf("\"") >= 0)
				{
					qt = "'";
				}

				// The schema argument may arrive as "schema.module". Only the first part is
				// matched against the schema column; the second part, if present, is the module.
				String[] schemaDNRSplit = schemaName.Split('.');
				schemaName = schemaDNRSplit[0];
				schemaName = SQLIdentifierFormatter.ParseUserIdentifier(schemaName);

				string [] qName = {ob.VSCacheElementStr,"S/",ob.VSCacheElementStr,"[",
				                   ob.SchemaColumnName,"=",qa,
								   schemaName,qa," and ",
								   ob.NameColumnName,"=",qt,
								   dbObjectName,qt};
				string xpath = string.Concat(qName);

				DataConn DataConnInst = ob.VsConnectionInst.DataConn;
				if (DataConnInst.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported))
				{
					// The second part of the schema name is used as a module filter only when the
					// provider supports modules and it is not the listed placeholder value.
					// Otherwise any object with matching schema and name may be selected.
					if (schemaDNRSplit.Length > 1 && !("IGNOR_MODULE_IMPLEMENTATION_4NOW_LID014504").Equals(schemaDNRSplit[1]))
					{
						string [] strXPath = {xpath," and MODULENAME=",qt,schemaDNRSplit[1],qt};
						xpath = string.Concat(strXPath);
					}
				}
				xpath = xpath + "]";
				XmlNode obElement = root.SelectSingleNode(xpath);
				if (null == obElement)
					return null;

				XmlAttribute fileAttribute = obElement.Attributes[CacheElem.VSDB_DBOBJECT_CACHING_FILE.ToString()];
				if (null == fileAttribute)
				{
					// The attribute is added to the cache element before the caching check below,
					// so the element may keep an empty file attribute when caching is disabled.
					fileAttribute = domInstance.CreateAttribute(CacheElem.VSDB_DBOBJECT_CACHING_FILE.ToString());
					obElement.Attributes.Append(fileAttribute);
				}

				if (!isCacheED(true))
					return null;

				if (schemaDNRSplit.Length > 1)
				{
					// The module is prefixed to the object name for the file name, so objects with
					// the same name in different modules of one schema get distinct cache files,
					// e.g. "M1" + "PROC" gives "M1PROC".
					dbObjectName = schemaDNRSplit[1] + dbObjectName;
				}

				FileStream fsDestObjectCachingFile = null;
				serverFilesPath = getObjectCacheFileDir(guidConn);
				String attribFile = serverFilesPath + "\\" +
					ob.VSCacheElementStr + "S";
				// Files for each object kind go in their own subfolder, e.g. "<cache
				// dir>\PROCEDURES" when the element string is "PROCEDURE".
				if(Directory.Exists(attribFile) == false)
				{
					Directory.CreateDirectory(attribFile);
				}

				FileUtil.createUniqueFileRoutine(attribFile, cacheFileName, dbObjectName, ob.routineFileExtension, out fsDestObjectCachingFile);
				if (null == fsDestObjectCachingFile)
					return null;

				fileAttribute.Value = fsDestObjectCachingFile.Name;
				StreamWriter fsw = new StreamWriter(fsDestObjectCachingFile);
				XmlDocument newXmlDoc = new XmlDocument();
				newXmlDoc.LoadXml(newXml);
				xpath = "/NewDataSet/" + ob.VSCacheElementStr + "/TEXT";
				XmlNodeList ns = newXmlDoc.SelectNodes(xpath);
				string textToWrite = null;
				// All TEXT nodes are joined in document order, so text split over several rows is
				// written as one body. With no TEXT nodes the file stays empty, but its name is
				// still stored and returned.
				if (null != ns && ns.Count > 0)
				{
					foreach (XmlNode v in ns)
					{
						textToWrite += v.InnerText;
					}
					fsw.Write(textToWrite);
				}

				fsw.Close();
				fsDestObjectCachingFile.Close();
				return fsDestObjectCachingFile.Name;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Common method of get object XML string
		/// 
		/// returns the parent node of the object's column elements, or the
		/// column element list itself when it has no columns
		/// </summary>
		/// <param name="ob"></param>
		/// <param name="schemaName"></param>
		/// <param name="dbObjectName"></param>
		/// <param name="guidConn"></param>
		/// <returns></returns>
		internal string getObjectFromCache(VSDbProviderObjectBase ob, string schemaName, string dbObjectName, string guidConn)
		{
			string txtR = null;
			XmlNode root = getConnectionNode(guidConn);
			if (null == root)
				return null;

			string qa = "\"";
			string qt = "\"";

			if (schemaName.IndexOf("\"") >= 0)
			{
				qa = "'";
			}

			if (dbObjectName.IndexOf("\"") >= 0)
			{
				qt = "'";
			}

			String[] schemaDNRSplit = schemaName.Split('.');
			schemaName = schemaDNRSplit[0];
			string xpath = ob.VSCacheElementStr + "S/" +
				ob.VSCacheElementStr.ToString() + "[" +
				ob.SchemaColumnName + "=" + qa +
				schemaName + qa + " and " +
				ob.NameColumnName + "=" + qt +
				dbObjectName + qt;

            if (ob.VsConnectionInst.DataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported))
            {
                // This is the same module rule as when writing, so a lookup finds the element
                // written for that module.
                if (schemaDNRSplit.Length > 1 && !("IGNOR_MODULE_IMPLEMENTATION_4NOW_LID014504").Equals(schemaDNRSplit[1]))
                {
                    xpath = xpath + " and MODULENAME=" + qt + schemaDNRSplit[1] + qt;
                }
            }

			xpath = xpath + "]/" + ob.VSCacheElementColumnStr + "S";
			XmlNode obElement = root.SelectSingleNode(xpath);
			if (null == obElement)
				return null;

			xpath = ob.VSCacheElementColumnStr;
			XmlNodeList ns = obElement.SelectNodes(xpath);

			// When column elements exist their parent is returned, which has the same content as
			// obElement; otherwise the empty column container is returned.
			if (ns.Count > 0)
				txtR = ns[0].ParentNode.OuterXml;
			else
				txtR = obElement.OuterXml;
			return txtR;
		}

		/// <summary>
		/// Common method of get one node from cache
		/// 
		/// return the XML of the node
		/// </summary>
		/// <param name="ob"></param>
		/// <param name="schemaName"></param>
		/// <param name="dbChildName"></param>
		/// <param name="guidConn"></param>
		/// <returns></returns>
		internal String getObjectAsNodeFromCache(VSDbProviderObjectBase ob, string schemaName, string dbChildName, string guidConn)
		{
			string txtR = null;
			XmlNode root = getConnectionNode(guidConn);
			if (null == root)
				return null;

			string qa = "\"";
			string qt = "\"";

			if (schemaName.IndexOf("\"") >= 0)
			{
				qa = "'";
			}

			if (dbChildName.IndexOf("\"") >= 0)
			{
				qt = "'";
			}

			String[] schemaDNRSplit = schemaName.Split('.');
			string [] qName = {ob.VSCacheElementStr,"S/",ob.VSCacheElementStr.ToString(),"[",
			                   ob.SchemaColumnName,"=",qa,
							   schemaDNRSplit[0],qa," and ",
							   ob.NameColumnName,"=",qt,
							   dbChildName,qt,"]"};
			string xpath = string.Concat(qName);

			// The full "schema.module" string is passed on so the overload can pick among objects
			// that share schema and name.
			XmlNode node = getObjectAsNodeFromCache(ob, root, xpath, schemaName);
			if (null == node)
				return null;

			txtR = node.OuterXml;
			return txtR;
		}

		/// <summary>
		/// Common method of get one node from cache
		/// 
		/// when modules are supported and several objects match, the one in the
		/// requested module is returned
		/// </summary>
		/// <param name="ob"></param>
		/// <param name="root"></param>
		/// <param name="xpath"></param>
		/// <param name="objectName"></param>
		/// <returns></returns>
		private XmlNode getObjectAsNodeFromCache(VSDbProviderObjectBase ob, XmlNode root, string xpath, string objectName)
		{
            string[] objectDNRSplit = objectName.Split('.');
			string moduleName = null;
			XmlNode xNode = root.SelectSingleNode(xpath);

			DataConn DataConnInst = ob.VsConnectionInst.DataConn;
			if (!DataConnInst.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported))
			{
				return xNode;
			}

			if (objectDNRSplit.Length > 1)
			{
				moduleName = objectDNRSplit[1];
			}

			// A single match or none needs no module check; the first match is returned as is.
			XmlNodeList ns = root.SelectNodes(xpath);
			if (ns.Count <= 1)
			{
				return xNode;
			}

			// With no module requested, the first match that has no MODULENAME child wins. With a
			// module, the first match whose MODULENAME equals it exactly wins. If nothing fits,
			// the first match is returned.
			foreach (XmlNode tn in ns)
			{
				XmlNode moduleNode = tn.SelectSingleNode("MODULENAME");
				if (null == moduleName)
				{
					if (null == moduleNode)
					{
						return tn;
					}
				}
				else if (null != moduleNode && moduleNode.InnerXml.Equals(moduleName))
				{
					return tn;
				}
			}
			return xNode;
		}

		/// <summary>
		/// Get an object from cache by its name attribute
		/// </summary>
		/// <param name="ob"></param>
		/// <param name="dbObjectName"></param>
		/// <param name="guidConn"></param>
		/// <returns></returns>
		internal string getObjectByNameFromCache(VSDbProviderObjectBase ob, string dbObjectName, string guidConn)
		{
			string txtR = null;
			XmlNode root = getConnectionNode(guidConn);
			if (null == root)
				return null;

			string qt = "\"";
			if (dbObjectName.IndexOf("\"") >= 0)
			{
				qt = "'";
			}

			// Here the name is matched as an attribute, not as a child element, and no schema is
			// part of the match.
			string xpath = ob.VSCacheElementStr + "S/" +
				ob.VSCacheElementStr.ToString() + "[@" +
				ob.NameColumnName + "=" + qt +
				dbObjectName + qt + "]";
			XmlNode obElement = root.SelectSingleNode(xpath);
			if (null == obElement)
				return null;

			txtR = obElement.OuterXml;
			return txtR;
		}

        public XmlNode getConnectionNode(string connGuid)
        {
            return findConnectionNode(connGuid);
        }
	}
}
