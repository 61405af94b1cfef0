using System;
using System.IO;
using System.Xml;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.db2vcxml;

namespace IBM.Data.Tools.VSCache
{
    /// <summary>
    /// Core class for the VSCache
    /// </summary>
    public partial class CacheUtil 
    { //Class Start

        #region Public Methods

        /// <summary>
        /// Method addConnection
        /// <br>addConnection adds a connection entry to the cache, or reuses the existing entry</br>
        /// <br>Returns the xml of the cached connection</br>
        /// <br>A VSCacheException is thrown if xml adding fails</br>
        /// </summary>
        /// <param name="conxml">
        /// <see cref="System.String">string</see>
        /// </param>
        /// <param name="fInfo">
        /// <see cref="IBM.Data.Tools.Provider.Common.FilterInfo">FilterInfo</see>
        /// </param>
        internal string addConnection(String conxml, DB2ConnectionInfo info, FilterInfo fInfo)
        { //func start
            String rtnValue = null;
            try
            {
                // An existing cache entry for this connection is looked up first; the branches
                // below decide whether to rebuild it or reuse it.
                XmlNode cachenode = findConnectionNode(conxml);
                if (cachenode == null)
                {
                    XmlNode tempCode = BuildXML4UDBOptions(fInfo, info);
                    db2vcxml.ConnectionXml.writeConnection(domInstance, info, ref tempCode);
                    // The node is imported without its children, so the returned XML holds only
                    // the connection element and its attributes.
                    XmlNode newNode = domInstance.ImportNode(tempCode, false);
                    rtnValue = newNode.OuterXml;
                }
                else if (ProviderCommon.AddConnfilterOptions != null)
                {
                    //Remove the old node and add the new node
                    cachenode.ParentNode.RemoveChild(cachenode);
                    XmlNode tempCode = BuildXML4UDBOptions(fInfo, info);
                    db2vcxml.ConnectionXml.writeConnection(domInstance, info, ref tempCode);
                    XmlNode newNode = domInstance.ImportNode(tempCode, false);
                    rtnValue = newNode.OuterXml;
                }
                else
                {
                    rtnValue = cachenode.OuterXml;
                }

                // Both a null and an empty XML string count as failure.
                if (rtnValue == null || rtnValue.Length == 0)
                    throw new Provider.Common.VSCacheException("Could not addConnection to VSCache");
                // clearAll runs only after a non-empty result has been produced.
                clearAll();
            }
            catch (Exception ex)
            {
                // Every failure, including the one thrown just above, reaches the caller wrapped
                // in a VSCacheException.
                throw new Provider.Common.VSCacheException("addConnection:", ex);
            }
            finally { }
            return rtnValue;
        } //func end

        /// <summary>
        /// Method RemoveConnection
        /// <br>RemoveConnection removes the XML element of a connection from the cache</br> 
        /// <br>The full connection name is to be passed to this method for removing a connection</br>
        /// <br>Afterwards the cache files are removed</br>
        /// </summary>
        /// <param name="dbconnname">
        /// <see cref="System.String">string</see>
        /// </param>
        internal void RemoveConnection(string dbconnname)
        { //func start
            // The quote character is seeded as a double quote, then set by
            // XmlHelper.getValidQuotationMarks from the connection name, so the XPath literal can
            // be delimited by a character the name itself does not contain.
            string node;
            {
                node = "\"";
                db2vcxml.XmlHelper.getValidQuotationMarks(dbconnname, out node);
                node = connectionXPath + "[@DBCONNNAME=" + node + dbconnname + node + "]";
                XmlNode messageNodebydate = domInstance.SelectSingleNode(node);
                if (messageNodebydate != null)
                    messageNodebydate.ParentNode.RemoveChild(messageNodebydate);
                serverFilesPath = getObjectCacheFileDir(dbconnname);
                RemoveCache();
            }

        } //func end

        /// <summary>
        /// Method clearCache
        /// <br>clearCache clears all the cache and all the content under the cache.</br>
        /// <br>Use it with high caution as all content will be removed</br>
        /// </summary>
        internal void clearCache()
        {//func start
            try
            {
                // The whole default cache directory is deleted recursively, and any error is
                // ignored, so a missing or locked directory does not throw.
                string xmldir = FileUtil.getDefaultCacheLocation(false);
                if (xmldir != null && xmldir.Length > 0)
                    Directory.Delete(xmldir, true);
            }
            catch { }
        }//func end

        internal void RemoveCache()
        {
            try
            {
                if (serverFilesPath != null && Directory.Exists(serverFilesPath))
                {
                    // Files at the top level and one level down are deleted before the recursive
                    // directory delete; errors are swallowed, so a partly removed cache is
                    // possible.
                    string[] items = Directory.GetFiles(serverFilesPath);

                    // Run through any files in the top level
                    for (int i = 0; i < items.Length; i++)
                    {
                        File.Delete(items[i]);
                    }

                    // Run through sub-directories
                    string[] dirs = Directory.GetDirectories(serverFilesPath);
                    for (int j = 0; j < dirs.Length; j++)
                    {
                        String dirName = dirs[j];
                        string[] fullDirItems = Directory.GetFiles(dirName);
                        for (int k = 0; k < fullDirItems.Length; k++)
                        {
                            File.Delete(fullDirItems[k]);
                        }
                    }

                    Directory.Delete(serverFilesPath, true);
                }
            }
            catch (Exception exp)
            {
            }
        }

        internal void updateCacheConnection(String dbconnname, String dbconxml)
        {
            String node;
            node = "\"";
            db2vcxml.XmlHelper.getValidQuotationMarks(dbconnname, out node);
            String[] str = new String[6] { connectionXPath, "[@DBCONNNAME=", node, dbconnname, node, "]" };
            node = string.Concat(str);
            XmlNode messageNodebydate = domInstance.SelectSingleNode(node);
            if (messageNodebydate == null)
                return;
            // Only the DBCONXML attribute is overwritten; an unknown connection name leaves the
            // cache unchanged.
            messageNodebydate.Attributes[CacheElem.DBCONXML.ToString()].Value = dbconxml;
        }

        internal void updateConnectionXml(string dbconnname, string newconxml)
        {
            XmlNode cononode = findConnectionNode(dbconnname);
            if (cononode != null)
            {
                XmlAttribute attr = cononode.Attributes[CacheElem.DBCONXML.ToString()];
                // The DBCONXML attribute is assumed present on every cached connection node; the
                // code does not check it for null.
                attr.Value = newconxml;
            }
        }

        internal void findConnectionAndUpdateFilterInfo(String dbconnname, String newFilterInfo)
        {
            XmlNode cononode = findConnectionNode(dbconnname);
            if (cononode != null)
            {
                XmlAttribute attr = cononode.Attributes[CacheElem.FILTERINFO.ToString()];
                // The filter info is only replaced when the connection already holds a non-empty
                // one, so a connection without a filter never gains one here.
                if (attr != null && attr.Value != null && attr.Value.Length > 0)
                    attr.Value = newFilterInfo;
            }
        }

        /// <summary> Method Name : addObject </summary>	
        /// <summary> Method Description : Removes the cached entry of an object so that it is read again from the database.
        /// For a schema, all cached object lists are reset. </summary>	
        /// <param name="sname"> The schema name for the object</param>
        /// <param name="oname"> The name of the object</param>
        /// <param name="VSCacheElementInt"> The section of the cache we want to work with and search</param>
        /// <param name="conxml"> The connection xml holding the filter information</param>
        internal void addObject(String sname, String oname, ObjectType VSCacheElementInt, String conxml)
        {
            DB2ConnectionInfo fInfo = null;
            getConnectionInfo(conxml, out fInfo);

            // Passing SCHEMA resets every object-list section, not one object; oname is not used
            // on this path.
            if (VSCacheElementInt == ObjectType.SCHEMA)
            {
                ObjectType[] sections = new ObjectType[] { ObjectType.TABLE, ObjectType.VIEW, ObjectType.PROCEDURE,
                                                           ObjectType.FUNCTION, ObjectType.TRIGGER, ObjectType.SEQUENCE };
                foreach (ObjectType section in sections)
                {
                    String sectionPath = currentConnectionXPath + "/" + section + "S";
                    XmlNode sectionNode = domInstance.SelectSingleNode(sectionPath);
                    if (sectionNode == null)
                        continue;
                    // The FILTER child is copied first because RemoveAll clears attributes and all
                    // children, and it is then appended again so the section keeps its filter.
                    XmlNode keepNode = domInstance.SelectSingleNode(sectionPath + "/" + CacheElem.FILTER.ToString());
                    XmlNode importedNode = null;
                    if (keepNode != null)
                        importedNode = domInstance.ImportNode(keepNode, true);
                    sectionNode.RemoveAll();
                    if (importedNode != null)
                        sectionNode.AppendChild(importedNode);
                }
                // The on-disk cache is cleared as well, so the lists are rebuilt from the
                // database.
                RemoveCache();
                return;
            }

            String pschemaColumnName;//this value will tell us which column to match the 'schemaname' to depending on the database 
            String pnameColumnName;//this value will tell us which column to match the 'objectname' to depending on the database 
            pschemaColumnName = null;
            pnameColumnName = null;
            // When the filter info names no platform, the platform is read from the root node,
            // because the column names used to match objects depend on it.
            if (fInfo.getPlatform() == default(DbPlatformName))
            {
                XmlNode rootNode = domInstance.SelectSingleNode(currentConnectionXPath);
                String platformStr = null;
                if (rootNode != null)
                    platformStr = XMLHandler.getPlatformName(rootNode);
                if (platformStr != null && platformStr.Length > 0)
                    fInfo.setPlatform(getPlatformNameFromString(platformStr));
            }
            getObjectColumnForPlatform(VSCacheElementInt, fInfo.getPlatform(), out pschemaColumnName, out pnameColumnName);
            String closequotesp = "\"";
            String closequote = "\"";
            // A name that contains a double quote is delimited with single quotes in the XPath. A
            // name containing both kinds of quote still yields an invalid expression.
            if (sname.IndexOf("\"") >= 0)
                closequotesp = "'";
            if (oname.IndexOf("\"") >= 0)
                closequote = "'";

            // Example: a TABLE in schema S named T builds currentConnectionXPath/TABLES/TABLE[schemaCol="S" and
            // nameCol="T" ].
            String node = currentConnectionXPath + "/" + VSCacheElementInt.ToString() + "S/" + VSCacheElementInt.ToString() + "["
                + pschemaColumnName + "=" + closequotesp + sname + closequotesp + " and " 
                + pnameColumnName + "=" + closequote + oname + closequote + " ]";
            XmlNode cacheNode = domInstance.SelectSingleNode(node);
            if (cacheNode == null)
                return;
            // A missing entry is not an error; the object is simply not cached.
            cacheNode.ParentNode.RemoveChild(cacheNode);
        }

        internal void removeObject(String sname, String oname, VSDbProviderObjectBase obj)
        {
            String closequotesp = "\"";
            String closequote = "\"";
            if (sname.IndexOf("\"") >= 0)
                closequotesp = "'";
            if (oname.IndexOf("\"") >= 0)
                closequote = "'";

            // The search is scoped to the cached connection, so objects of the same name under
            // other connections are left alone.
            XmlNode element = findConnectionNode(obj.VsConnectionInst.GetConnGuid());
            if (element == null)
                return;

            // A schema name of the form "SCHEMA.MODULE" is split; only the first part is matched
            // against the schema column.
            String[] nameParts = sname.Split(new char[] { '.' });
            sname = nameParts[0];
            String[] strFilterInfo = new String[15] { obj.VSCacheElementStr.ToString(), "S/", obj.VSCacheElementStr.ToString(), "[", obj.SchemaColumnName, "=", closequotesp, sname, closequotesp, " and ", obj.NameColumnName, "=", closequote, oname, closequote };
            String filterinfo = string.Concat(strFilterInfo);
            IBM.Data.Tools.IBMObjects.DataConn dataConn = obj.VsConnectionInst.DataConn;
            // The module part is added to the match only when the connection supports modules and
            // the second part is not the reserved marker string.
            if (dataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported)
                && nameParts.Length > 1
                && !"IGNOR_MODULE_IMPLEMENTATION_4NOW_LID014504".Equals(nameParts[1]))
            {
                filterinfo = filterinfo + " and MODULENAME=" + closequote + nameParts[1] + closequote;
            }
            filterinfo += "]";
            XmlNode existingObject = element.SelectSingleNode(filterinfo);
            if (existingObject == null)
                return;
            existingObject.ParentNode.RemoveChild(existingObject);
        }

        internal void refreshObject(VSDbProviderObjectBase obj, String oname, String xmlstring)
        {
            String closequote = "\"";
            if (oname.IndexOf("\"") >= 0)
                closequote = "'";

            XmlNode element = findConnectionNode(obj.VsConnectionInst.GetConnGuid());
            if (element == null)
                return;
            // Only the name attribute is matched here, with no schema, so the first object of that
            // name in the section is the one removed.
            String[] strFilterInfo = new String[10] { obj.VSCacheElementStr.ToString(), "S/", obj.VSCacheElementStr.ToString(), "[@", obj.NameColumnName, "=", closequote, oname, closequote, " ]" };
            String filterinfo = string.Concat(strFilterInfo);
            XmlNode existingObject = element.SelectSingleNode(filterinfo);
            if (existingObject == null)
                return;
            existingObject.ParentNode.RemoveChild(existingObject);
        }

        /// <summary>
        /// The cached connection node of a key: the connection GUID, or a connection string, whose
        /// ToolsOptions segment is then the GUID. Null when the connection is not cached.
        /// </summary>
        internal XmlNode findConnectionNode(string key)
        {
            string quote;
            db2vcxml.XmlHelper.getValidQuotationMarks(key, out quote);
            XmlNode node = domInstance.SelectSingleNode(connectionXPath + "[@DBCONNNAME=" + quote + key + quote + "]");
            if (node == null && StringUtil.hasValue(key))
            {
                string connGuid = VSProviderUtil.GetConnGuidFromConnStr(key);
                if (connGuid != key)
                    node = findConnectionNode(connGuid);
            }
            return node;
        }

        /// <summary>
        /// Adds a connection under its GUID (a connection string gives the key form of
        /// GetConnGuidFromConnStr) and keeps its display name in the CONNNAME attribute.
        /// </summary>
        internal string VSAddConnection(string connGuid, DB2ConnectionInfo info, FilterInfo fInfo)
        {
            connGuid = VSProviderUtil.GetConnGuidFromConnStr(connGuid);
            string connName = info.getName();
            info.setName(connGuid);
            string connXml = addConnection(connGuid, info, fInfo);
            RenameVSConnection(connGuid, connName);
            return connXml;
        }

        internal void RenameVSConnection(string connGuid, string newConnName)
        {
            XmlElement connNode = (XmlElement)findConnectionNode(connGuid);
            if (connNode != null && newConnName != null)
                connNode.SetAttribute(CacheElem.CONNNAME.ToString(), newConnName);
        }

        internal void SetVSConnectionString(string connStr, string connGuid)
        {
            XmlElement connNode = (XmlElement)findConnectionNode(connGuid);
            if (connNode != null)
                connNode.SetAttribute(CacheElem.CONNSTRING.ToString(), connStr);
        }

        internal string GetVSConnString(string key)
        {
            XmlElement connNode = (XmlElement)findConnectionNode(key);
            return connNode == null ? null : connNode.GetAttribute(CacheElem.CONNSTRING.ToString());
        }

        internal System.Collections.Generic.List<string> GetAllVSConnectionStrings()
        {
            System.Collections.Generic.List<string> connStrings = new System.Collections.Generic.List<string>();
            foreach (XmlElement connNode in domInstance.SelectNodes(connectionXPath))
            {
                if (StringUtil.hasValue(connNode.GetAttribute(CacheElem.CONNSTRING.ToString())))
                    connStrings.Add(connNode.GetAttribute(CacheElem.CONNSTRING.ToString()));
            }
            return connStrings;
        }

        /// <summary>The connection's Filter element as XML, or null.</summary>
        internal string GetVSFilterInfo(string key)
        {
            XmlNode connNode = findConnectionNode(key);
            XmlNode filterNode = connNode == null ? null : connNode.SelectSingleNode("Filter");
            return filterNode == null ? null : filterNode.OuterXml;
        }

        /// <summary>Caches an object list of a connection, making its list element when it has none.</summary>
        internal string setServerObjectXmlStr(string element, string xml, string connGuid)
        {
            XmlNode connNode = findConnectionNode(connGuid);
            if (connNode != null && connNode.SelectSingleNode(element + "S") == null)
                connNode.AppendChild(domInstance.CreateElement(element + "S"));
            return setServerObject(element, xml, connGuid);
        }

        /// <summary>Caches a routine's source in its file; returns the source, or null.</summary>
        internal string SetVSRoutineSource(System.Data.DataSet ds, VSDbProviderObjectBase ob, string owner, string uniqueName, string friendlyName, string connGuid)
        {
            string file = putObjectToCache(ds, ob, owner, uniqueName, friendlyName, connGuid);
            return file == null ? null : File.ReadAllText(file);
        }

        internal string GetVSRoutineSource(VSDbProviderObjectBase ob, string owner, string uniqueName, string friendlyName, string connGuid)
        {
            string file = getCachedObjectFilePath(ob, owner, uniqueName, friendlyName, connGuid);
            return file == null ? null : File.ReadAllText(file);
        }

        /// <summary>The keys (DBCONNNAME) of the cached connections as a serialized list.</summary>
        internal string getSerializedConnectionNames()
        {
            System.Collections.ArrayList names = new System.Collections.ArrayList();
            foreach (XmlElement connNode in domInstance.SelectNodes(connectionXPath))
                names.Add(connNode.GetAttribute("DBCONNNAME"));
            return names.Count == 0 ? null : XmlUtil.serializeList(names);
        }

        /// <summary>Whether object source is cached in files: the CACHING user option, else defaultValue.</summary>
        internal bool isCacheED(bool defaultValue)
        {
            string option;
            bool enabled;
            return UserOptions.getValue("CACHING", out option) && bool.TryParse(option, out enabled) ? enabled : defaultValue;
        }

        /// <summary>The folder of a connection's object files: server_files\&lt;key&gt; in the cache folder.</summary>
        internal string getObjectCacheFileDir(string connGuid)
        {
            string folderName = connGuid;
            FileUtil.fixNameToFileFriendly(ref folderName);
            return FileUtil.getDefaultCacheLocation(false) + "\\server_files\\" + folderName;
        }

        #endregion Public Methods

    } //Class End

}
