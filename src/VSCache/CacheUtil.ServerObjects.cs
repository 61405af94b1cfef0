/*
 * Maintains the in-memory XML cache domInstance, where each connection block holds "<name>S" lists
 * of server objects, and writes server replies into it. Incoming XML strings are parsed into a
 * separate XmlDocument, and their nodes are imported into domInstance before being appended,
 * because a node can only be appended within its owner document. The setters and updaters find a
 * block with findConnectionNode, replace or extend a list, and stamp each changed list with a
 * LASTMODIFYTSTAMP attribute. The getServerObjectsXMLDOM overloads fill or search domInstance and
 * record the chosen connection in currentConnectionXPath, currentConnectionName and
 * serverFilesPath. The getters read lists and blocks back as outer XML.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.ModelExtension.Common;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.VSCache
{
    public partial class CacheUtil
    {
        /// <summary>
        /// Replaces the cached "&lt;serverObjectName&gt;S" list under xPath with the children of
        /// serverObject, keeping an existing FILTER child and the details of objects listed again,
        /// and stamps the list with the current time. Returns the list's outer XML; throws VSCacheException when xPath has no cached
        /// block or anything fails.
        /// </summary>
        internal string setServerObject(string serverObjectName, string serverObject, string xPath)
        {
            // Stays null when findConnectionNode finds no block for xPath, so the check after the
            // try turns that case into a VSCacheException with an empty message.
            string outerXml = null;
            try
            {
                string listXpath;
                XmlDocument serverObjectDOM = new XmlDocument();
                // LoadXml throws on malformed input; the catch below wraps that and any other
                // failure into a VSCacheException whose message carries the original exception
                // text.
                serverObjectDOM.LoadXml(serverObject);
                XmlNode cachedDataForPathNode = findConnectionNode(xPath);
                if (cachedDataForPathNode != null)
                {
                    listXpath = serverObjectName + "S";
                    XmlNode listForPathNode = cachedDataForPathNode.SelectSingleNode(listXpath);
                    if (listForPathNode == null)
                        throw new VSCacheException(
                            "setServerObject: XPath on " + listXpath + "returned no data"
                            );
                    XmlNode commonDataForPathNode = cachedDataForPathNode.
                                    SelectSingleNode(listXpath + "/FILTER");
                    XmlNode common4Merge = null;
                    if (commonDataForPathNode != null)
                        common4Merge = domInstance.ImportNode(commonDataForPathNode, true);
                    XmlNode serverProvideListForPath;
                    serverProvideListForPath = cachedDataForPathNode.SelectSingleNode(listXpath);
                    if (serverProvideListForPath == null)
                        throw new VSCacheException(
                            "SelectSingleNode at xPath:" + listXpath + " returned null"
                            );
                    // RemoveAll also removes attributes, so any earlier LASTMODIFYTSTAMP is gone
                    // and a fresh one is added below. The old list is kept aside for the details.
                    XmlNode oldList = serverProvideListForPath.CloneNode(true);
                    serverProvideListForPath.RemoveAll();
                    if (common4Merge != null)
                        serverProvideListForPath.AppendChild(common4Merge);

                    // Only the children of the incoming root are listed; the root element itself
                    // is dropped.
                    foreach (XmlNode xmlNode in serverObjectDOM.DocumentElement.ChildNodes)
                    {
                        if (xmlNode == null)
                            continue;
                        // The node is imported first because AppendChild accepts only nodes owned
                        // by domInstance.
                        XmlNode xmlObject2Append = domInstance.ImportNode(xmlNode, true);
                        // An object listed again with the same values keeps its cached details
                        // (the stamped lists under it, e.g. COLUMNS).
                        foreach (XmlNode oldObject in oldList.SelectNodes(xmlNode.Name))
                        {
                            // Matching compares the concatenated OuterXml of the unstamped
                            // children exactly, so a change in child order or attributes counts as
                            // a different object; the first equal old entry supplies the details
                            // and the break stops further copies.
                            if (listValues(oldObject) != listValues(xmlObject2Append))
                                continue;
                            // Details are the children that carry a LASTMODIFYTSTAMP attribute,
                            // such as the column lists stamped by updateTableColumn and
                            // updateServerObject.
                            foreach (XmlNode details in oldObject.SelectNodes("*[@" + CacheElem.LASTMODIFYTSTAMP + "]"))
                                xmlObject2Append.AppendChild(details.CloneNode(true));
                            break;
                        }
                        serverProvideListForPath.AppendChild(xmlObject2Append);
                    }
                    XmlAttribute lastModify = domInstance.CreateAttribute(CacheElem.LASTMODIFYTSTAMP.ToString());
                    lastModify.Value = MExtensionUtil.GetCurrentTimeStamp();
                    serverProvideListForPath.Attributes.Append(lastModify);
                    // The result is the whole rebuilt list, including the FILTER copy and the new
                    // stamp.
                    outerXml = serverProvideListForPath.OuterXml;
                }
            }
            catch (Exception anyExp)
            {
                throw new VSCacheException("setServerObjects failed:" + anyExp);
            }
            if (String.IsNullOrEmpty(outerXml))
                throw new VSCacheException("");
            return outerXml;
        }

        /// <summary>The values a list gives for an object: its children other than its details.</summary>
        private static string listValues(XmlNode listedObject)
        {
            string values = "";
            // Example: an object with children A, B and a stamped list C yields A's OuterXml
            // followed by B's; C is left out.
            foreach (XmlNode value in listedObject.SelectNodes("*[not(@" + CacheElem.LASTMODIFYTSTAMP + ")]"))
                values += value.OuterXml;
            return values;
        }

        /// <summary>
        /// Like setServerObject, but it creates the "&lt;serverObjectName&gt;S" list when it is
        /// missing and does not clear it. Existing children stay, a copy of FILTER is appended,
        /// then the incoming root, and the stamp attribute replaces any earlier one of the same
        /// name.
        /// </summary>
        internal string setTableNameList(string serverObjectName, string serverObject, string xPath)
        {
            string outerXml = null;
            try
            {
                XmlDocument serverObjectDOM = new XmlDocument();
                serverObjectDOM.LoadXml(serverObject);
                XmlNode cachedDataForPathNode = findConnectionNode(xPath);
                if (cachedDataForPathNode != null)
                {
                    XmlNode nameListForPathNode;
                    nameListForPathNode = cachedDataForPathNode.SelectSingleNode(serverObjectName + "S");
                    if (nameListForPathNode == null)
                    {
                        // CreateNode with an empty namespace gives an unqualified element, so the
                        // SelectSingleNode of the same name below finds it.
                        nameListForPathNode = domInstance.CreateNode(XmlNodeType.Element, serverObjectName + "S", "");
                        cachedDataForPathNode.AppendChild(nameListForPathNode);
                    }
                    XmlNode commonDataForPathNode = cachedDataForPathNode.SelectSingleNode(serverObjectName + "S" + "/FILTER");
                    XmlNode common4Merge = null;
                    if (commonDataForPathNode != null)
                        common4Merge = domInstance.ImportNode(commonDataForPathNode, true);
                    nameListForPathNode = cachedDataForPathNode.SelectSingleNode(serverObjectName + "S");
                    if (nameListForPathNode == null)
                        throw new VSCacheException(
                             "SelectSingleNode at xPath:" + serverObjectName + "S" + " returned null"
                            );
                    if (common4Merge != null)
                        nameListForPathNode.AppendChild(common4Merge);
                    // The root element is imported whole, so the list gains one child that wraps
                    // all the server objects, unlike setServerObject, which appends the root's
                    // children.
                    XmlNode domFrag = domInstance.ImportNode((XmlNode)serverObjectDOM.DocumentElement, true);
                    nameListForPathNode.AppendChild(domFrag);
                    XmlAttribute lastModify = domInstance.CreateAttribute(CacheElem.LASTMODIFYTSTAMP.ToString());
                    lastModify.Value = MExtensionUtil.GetCurrentTimeStamp();
                    nameListForPathNode.Attributes.Append(lastModify);
                    outerXml = nameListForPathNode.OuterXml;
                }
            }
            catch (Exception anyExp)
            {
                throw new VSCacheException("setServerObjects failed:" + anyExp);
            }
            // Null here means there was no cached block for xPath, and it is reported with an
            // empty message.
            if (String.IsNullOrEmpty(outerXml))
                throw new VSCacheException("");
            return outerXml;
        }

        /// <summary>
        /// Rebuilds the column list of one cached object. objectName gives the schema, plus a
        /// module after the first '.', and parentName gives the object's name. Returns the object's
        /// outer XML, or null when there is no block or no matching object.
        /// </summary>
        internal string updateTableColumn(IBM.Data.Tools.Provider.Common.VSDbProviderObjectBase doVal, string objectName,
                            string parentName, string serverObject, string xPath)
        {
            string outerXml = null;
            string quoteString1 = "\"";
            string quoteString2 = "\"";
            // XPath literals cannot escape quotes, so a value holding a double quote is delimited
            // with apostrophes instead.
            if (objectName.IndexOf("\"") >= 0)
                quoteString1 = "'";
            if (parentName.IndexOf("\"") >= 0)
                quoteString2 = "'";

            XmlDocument serverObjectDoc = new XmlDocument();
            serverObjectDoc.LoadXml(serverObject);
            XmlNode cachedData = findConnectionNode(xPath);
            if (cachedData == null)
                return outerXml;

            // Example: "S1.M1" splits into ["S1","M1"]; "S1" goes into the schema test and "M1"
            // may become the MODULENAME test below. Parts after a second '.' are ignored.
            string[] nameParts = objectName.Split(new char[] { '.' });
            objectName = nameParts[0];
            string tableXPath = doVal.VSCacheElementStr + "S/" + doVal.VSCacheElementStr.ToString() +
                                    "[" + doVal.SchemaColumnName + "=" + quoteString1 +
                                    objectName + quoteString1 + " and " + doVal.NameColumnName +
                                    "=" + quoteString2 + parentName + quoteString2;
            IBM.Data.Tools.IBMObjects.DataConn dataConn = doVal.VsConnectionInst.DataConn;
            // The module test is added only when the provider reports module support, a second
            // name part exists, and that part differs from the literal marker string.
            if (dataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported)
                && nameParts.Length > 1
                && !"IGNOR_MODULE_IMPLEMENTATION_4NOW_LID014504".Equals(nameParts[1]))
            {
                tableXPath = tableXPath + " and MODULENAME=" + quoteString2 + nameParts[1] + quoteString2;
            }
            tableXPath += "]";

            bool exceptionOccur = false;
            XmlNode tableNodeForPath = null;
            try
            {
                // An exception from evaluating the expression, for example a value holding both
                // quote kinds, is swallowed and treated like no match.
                tableNodeForPath = cachedData.SelectSingleNode(tableXPath);
            }
            catch
            {
                exceptionOccur = true;
            }
            if (tableNodeForPath == null || exceptionOccur)
                return outerXml;

            XmlElement tableElement = null;
            // The column list is looked up relative to cachedData by extending the object's XPath
            // with "/<column element>S".
            tableXPath = tableXPath + "/" + doVal.VSCacheElementColumnStr + "S";
            XmlNode columnListForPathNode = cachedData.SelectSingleNode(tableXPath);
            if (columnListForPathNode == null)
            {
                tableElement = domInstance.CreateElement(doVal.VSCacheElementColumnStr + "S");
                tableNodeForPath.AppendChild(tableElement);
                columnListForPathNode = tableElement;
            }
            else
            {
                // RemoveAll drops both the old columns and the old stamp attribute, so the stamp
                // appended below is the only one.
                columnListForPathNode.RemoveAll();
            }
            XmlAttribute lastModify = domInstance.CreateAttribute(CacheElem.LASTMODIFYTSTAMP.ToString());
            lastModify.Value = MExtensionUtil.GetCurrentTimeStamp();
            columnListForPathNode.Attributes.Append(lastModify);

            // Every child node of the incoming root is imported and becomes one entry of the
            // column list.
            foreach (XmlNode serverObjectElement in serverObjectDoc.DocumentElement.ChildNodes)
            {
                XmlNode serverObjectToAppend;
                serverObjectToAppend = domInstance.ImportNode(serverObjectElement, true);
                if (serverObjectToAppend != null)
                    columnListForPathNode.AppendChild(serverObjectToAppend);
            }
            // Returns the whole object node rather than only its column list, so the caller gets
            // the schema and name values together with the new columns.
            outerXml = tableNodeForPath.OuterXml;
            return outerXml;
        }

        /// <summary>
        /// Adds stamped column data for each incoming object that already has a cached counterpart.
        /// Existing children of its column list are kept and the incoming element is appended after
        /// them; nothing is returned.
        /// </summary>
        internal void updateServerObject(IBM.Data.Tools.Provider.Common.VSDbProviderObjectBase doVal,
                string serverObject, string xPath)
        {
            string key;
            string schemaValue;
            string nameValue;
            string quoteString;
            string quote;

            XmlNode cachedData = findConnectionNode(xPath);
            if (cachedData == null)
                return;

            XmlDocument serverObjectDoc = new XmlDocument();
            serverObjectDoc.LoadXml(serverObject);
            // Each incoming child needs both the schema and the name element; a child missing
            // either is skipped, as is one with no cached counterpart.
            foreach (XmlNode serverObjectElement in serverObjectDoc.DocumentElement.ChildNodes)
            {
                XmlNode serverObjectToAppend;

                key = doVal.SchemaColumnName;
                XmlNode xmlElement = serverObjectElement.SelectSingleNode(key);
                key = doVal.NameColumnName;
                XmlNode xmlElement2 = serverObjectElement.SelectSingleNode(key);
                if (xmlElement == null || xmlElement2 == null)
                    continue;
                schemaValue = xmlElement.InnerText;
                nameValue = xmlElement2.InnerText;

                quoteString = "\"";
                quote = "\"";
                if (schemaValue.IndexOf("\"") >= 0)
                    quoteString = "'";
                if (nameValue.IndexOf("\"") >= 0)
                    quote = "'";

                // Example: schema S1 and name T1 give "<E>S/<E>[<schema col>="S1" and <name
                // col>="T1"]", evaluated relative to the connection block.
                string xPathString = doVal.VSCacheElementStr + "S/" + doVal.VSCacheElementStr.ToString() +
                                        "[" + doVal.SchemaColumnName + "=" + quoteString +
                                        schemaValue + quoteString + " and " + doVal.NameColumnName +
                                        "=" + quote+ nameValue + quote + "]";

                bool exceptionOccur = false;
                XmlNode columnNodeForPath = null;
                try{
                    columnNodeForPath = cachedData.SelectSingleNode(xPathString);
                }
                catch{
                        exceptionOccur = true;
                }
                // A failure while evaluating the expression skips only this object; the loop goes
                // on with the rest.
                if (columnNodeForPath == null || exceptionOccur)
                    continue;

                XmlElement tableElement = null;
                XmlNode columnListForPathNode;
                columnListForPathNode = cachedData.SelectSingleNode(xPathString + "/" + doVal.VSCacheElementColumnStr + "S");
                if (columnListForPathNode == null)
                {
                    tableElement = domInstance.CreateElement(doVal.VSCacheElementColumnStr + "S");
                    columnNodeForPath.AppendChild(tableElement);
                    columnListForPathNode = tableElement;
                }
                //Update Attribute
                XmlAttribute lastModify = domInstance.CreateAttribute(CacheElem.LASTMODIFYTSTAMP.ToString());
                lastModify.Value = MExtensionUtil.GetCurrentTimeStamp();
                columnListForPathNode.Attributes.Append(lastModify);
                // The whole incoming element, with its own schema and name children, is appended
                // under the column list rather than split into columns as updateTableColumn does.
                serverObjectToAppend = domInstance.ImportNode(serverObjectElement, true);
                if (serverObjectToAppend != null)
                    columnListForPathNode.AppendChild(serverObjectToAppend);
            }

        }

        /// <summary>
        /// Looks up a connection already in domInstance by its DBCONNNAME and makes it current when
        /// readConnection accepts it. newMe stays null when nothing matches or readConnection
        /// returns null, and then the current-connection fields keep their earlier values.
        /// </summary>
        internal void getServerObjectsXMLDOM(string absolutePathofFile, out db2vcxml.DB2ConnectionInfo newMe)
        {
            string dir;
            newMe = null;

            XmlNode dbConnNode = null;
            string sqlStr;
            sqlStr = "\"";
            // sqlStr is replaced by the out argument, so the initial double quote only matters if
            // XmlHelper.getValidQuotationMarks leaves it unchanged.
            db2vcxml.XmlHelper.getValidQuotationMarks(absolutePathofFile, out sqlStr);
            string xPathString = connectionXPath + "[@DBCONNNAME=" + sqlStr +
                                            absolutePathofFile + sqlStr + "]";

            dbConnNode = domInstance.SelectSingleNode(xPathString);

            if (dbConnNode == null)
                return;
            newMe = db2vcxml.ConnectionXml.readConnection(dbConnNode);
            if (newMe == null)
                return;

            currentConnectionXPath = xPathString;
            currentConnectionName = absolutePathofFile;

            // Stops before setting serverFilesPath when cacheFilePath or the connection name fails
            // StringUtil.hasValue; currentConnectionXPath and currentConnectionName are already set
            // by then.
            if (db2vcxml.StringUtil.hasValue(cacheFilePath) == false)
                return;
            // dir is cacheFilePath without its last "\\" segment; for "C:\\a\\cache.xml" it is "C:\\a".
            dir = cacheFilePath.Substring(0, cacheFilePath.LastIndexOf("\\"));

            if (db2vcxml.StringUtil.hasValue(absolutePathofFile) == false)
                return;

            // The name is made file-friendly only for the path in serverFilesPath;
            // currentConnectionName keeps the name as given.
            db2vcxml.FileUtil.fixNameToFileFriendly(ref absolutePathofFile);
            // Example: dir "C:\\a" and a file-friendly name N give "C:\\a\\server_files\\N".
            serverFilesPath = dir + "\\server_files\\" + absolutePathofFile;
            return;
        }

        /// <summary>
        /// Replaces domInstance with a new document whose DBCONNS root holds only the connection in
        /// cacheDOM named absolutePathofFile. The replacement happens before the lookup, so when no
        /// connection matches, domInstance is left with an empty DBCONNS root and newMe is null.
        /// </summary>
        internal void getServerObjectsXMLDOM(XmlDocument cacheDOM , string absolutePathofFile, out db2vcxml.DB2ConnectionInfo newMe)
        {
            XmlNode xmlNode;

            newMe = null;
            domInstance = new XmlDocument();
            XmlNode cache;
            cache = domInstance.CreateNode(XmlNodeType.Element, CacheElem.DBCONNS.ToString(), "");
            domInstance.AppendChild(cache);

            string sqlStr;

            sqlStr = "\"";
            db2vcxml.XmlHelper.getValidQuotationMarks(absolutePathofFile, out sqlStr);
            string xPathString = connectionXPath + "[@DBCONNNAME=" + sqlStr +
                                            absolutePathofFile + sqlStr + "]";
            XmlNode dbConnNode=null;
            // The connection is searched in cacheDOM, because domInstance has only its empty root
            // at this point.
            dbConnNode = cacheDOM.SelectSingleNode(xPathString);
            if (dbConnNode == null)
                return;

            // The deep import copies the connection's cached lists as well, so later edits change
            // domInstance and leave cacheDOM as it was.
            xmlNode = domInstance.ImportNode(dbConnNode, true);
            if (xmlNode == null)
                return;
            domInstance.DocumentElement.AppendChild(xmlNode);

            newMe = db2vcxml.ConnectionXml.readConnection(xmlNode);
            if (newMe == null)
                return;

            currentConnectionXPath = xPathString;
            currentConnectionName = absolutePathofFile;
            db2vcxml.FileUtil.fixNameToFileFriendly(ref absolutePathofFile);
            // As in the one-argument overload, the directory is cacheFilePath without its last "\\" segment.
            serverFilesPath = cacheFilePath.Substring(0, cacheFilePath.LastIndexOf("\\")) + "\\server_files\\" + absolutePathofFile;
            return;
        }

        /// <summary>
        /// Rebuilds domInstance as a DBCONNS root holding deep copies of every top-level child of
        /// cacheDOM's root, whatever that root is named. The current-connection fields are left
        /// unchanged.
        /// </summary>
        internal void getServerObjectsXMLDOM(XmlDocument cacheDOM)
        {
            XmlNode xmlNode;

            domInstance = new XmlDocument();
            XmlNode cache;
            cache = domInstance.CreateNode(XmlNodeType.Element, CacheElem.DBCONNS.ToString(), "");
            domInstance.AppendChild(cache);
            foreach (XmlNode childNode in cacheDOM.DocumentElement.ChildNodes)
            {
                xmlNode = domInstance.ImportNode(childNode, true);
                domInstance.DocumentElement.AppendChild(xmlNode);
            }

            return;
        }
        /// <summary>
        /// Returns the outer XML of the "&lt;key&gt;S" list in the block for file only when that
        /// list has at least one &lt;key&gt; child. An empty or missing list, or no block, gives
        /// null.
        /// </summary>
        internal string getLastModifiedTimes(string key, string file)
        {
            string outerXml = null;
            string modifyStr;
            XmlNodeList xmlNodeList;
            XmlNode cachedData = findConnectionNode(file);
            if (cachedData == null)
                return outerXml;
            // Example: key "X" gives "XS/X", and the parent of the first match, the XS list with
            // its stamp, is returned.
            modifyStr = key + "S" + "/" + key;
            xmlNodeList = cachedData.SelectNodes(modifyStr);
            if (xmlNodeList.Count == 0)
                return outerXml;
            outerXml = xmlNodeList[0].ParentNode.OuterXml;
            return outerXml;
        }

        /// <summary>
        /// Evaluates xPath against the whole domInstance rather than a connection block. A null or
        /// empty xPath and a path with no match both give null, and only the first matching node is
        /// returned.
        /// </summary>
        internal string getXMLDataBlock(db2vcxml.ObjectType type, db2vcxml.ConnectionOptions obInstanceVal, string xPath)
        {
            if (String.IsNullOrEmpty(xPath))
                return null;
            
            XmlNode njmlNode=domInstance.SelectSingleNode(xPath);
            if (njmlNode != null)
                return njmlNode.OuterXml;
            else
                return null;
        }

    }
}
