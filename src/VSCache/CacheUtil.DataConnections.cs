/*
 * Looks up, reads and edits the data-connection entries of the cached XML document held in
 * domInstance. Each entry is a direct child of the document element with the data-connection node
 * name, and most lookups pick one by its connection-string attribute.
 * getConnectionNodeFromConnectionString does that matching in two passes: first on whole strings
 * with their password removed, then on only the database, server and user id parts. The filter,
 * removal and node-export methods all go through it. Other methods read or set the
 * large-data-connections message attribute on a root DATACONNECTIONS element, list the stored
 * connection strings, or prune entries that have no attributes, all in the in-memory document.
 */
namespace IBM.Data.Tools.VSCache
{
    using System.Collections.Generic;
    using System.Xml;
	using System;
	using System.IO;
	using System.Data.Common;
    using System.IO.Compression;

    using IBM.Data.Tools.Provider.Common;

    /// <summary>
    /// Class used to get Cache File Entries
    /// </summary>
    public partial class CacheUtil
    {
        #region Private Methods
        /// <summary>
        /// Finds the first data-connection node whose stored connection string matches sConnStr, or
        /// returns null when nothing matches or there are no such nodes. A match with the password
        /// removed wins over the looser database/server/user id match, because the second pass runs
        /// only when the first finds nothing.
        /// </summary>
        private XmlNode getConnectionNodeFromConnectionString(string sConnStr)
        {
            XmlNode connectionNode = null;

            // SelectNodes with a bare name returns only direct children of the document element
            // with that name, not deeper descendants.
            XmlNodeList nodes_DATACONNECTIONS = domInstance.DocumentElement.SelectNodes(db2vcxml.CacheElem.DataConnectionsNode.ToString());

            if (nodes_DATACONNECTIONS != null && nodes_DATACONNECTIONS.Count > 0)
            {
                // First compare both connection strings with their password portion removed
                foreach (XmlNode node in nodes_DATACONNECTIONS)
                {
                    XmlAttribute atbConn = node.Attributes[db2vcxml.CacheElem.ConStringAtb.ToString()];

                    if (atbConn == null)
                        continue;

                    DbConnectionStringBuilder CstrBuilder = new DbConnectionStringBuilder();
                    string sTmpConnStr = atbConn.Value;

                    // Cuts the password segment, from its leading semicolon up to but not
                    // including the next semicolon, so stored and given strings compare equal
                    // whatever password each holds. For "Database=SAMPLE;Password=x;User ID=u",
                    // iPwd is 15, the next semicolon is at 26, and the result is
                    // "Database=SAMPLE;User ID=u". Only the exact spellings ";Password" and
                    // ";password" are found, and a password key at the very start has no leading
                    // semicolon, so it is kept.
                    int iPwd = sTmpConnStr.IndexOf(";Password");
                    if (iPwd < 0)
                        iPwd = sTmpConnStr.IndexOf(";password");
                    if (iPwd > 0)
                    {
                        int iPwdEnd = sTmpConnStr.IndexOf(";", iPwd + 1);
                        string sRest = null;
                        // With no semicolon after the password, sRest stays null and the
                        // concatenation yields just the prefix, so a trailing password is dropped
                        // entirely.
                        if (iPwdEnd > 0)
                            sRest = sTmpConnStr.Substring(iPwdEnd, sTmpConnStr.Length - iPwdEnd);
                        sTmpConnStr = sTmpConnStr.Substring(0, iPwd) + sRest;
                    }
                    // Setting ConnectionString parses the text into key/value pairs; text that is
                    // not valid connection-string syntax makes the setter throw an
                    // ArgumentException, which this method does not catch.
                    CstrBuilder.ConnectionString = sTmpConnStr;

                    DbConnectionStringBuilder CstrBuilder2 = new DbConnectionStringBuilder();
                    // The given string is stripped the same way, so both sides lose their password
                    // before they are compared.
                    string sConnStr2 = sConnStr;

                    int iPwd2 = sConnStr2.IndexOf(";Password");
                    if (iPwd2 < 0)
                        iPwd2 = sConnStr2.IndexOf(";password");
                    if (iPwd2 > 0)
                    {
                        int iPwdEnd2 = sConnStr2.IndexOf(";", iPwd2 + 1);
                        string sRest2 = null;
                        if (iPwdEnd2 > 0)
                            sRest2 = sConnStr2.Substring(iPwdEnd2, sConnStr2.Length - iPwdEnd2);
                        sConnStr2 = sConnStr2.Substring(0, iPwd2) + sRest2;
                    }
                    CstrBuilder2.ConnectionString = sConnStr2;

                    // EquivalentTo compares the parsed key/value sets rather than the raw text, so
                    // the order in which keys appear does not matter.
                    if (CstrBuilder.EquivalentTo(CstrBuilder2))
                    {
                        connectionNode = node;
                        break;
                    }
                }

                if (connectionNode != null)
                    return connectionNode;

                // Otherwise compare the database, server and user id portions only
                bool bDatabaseFound = false;
                bool bHostFound = false;
                bool bUserIdFound = false;
                string sConnStrUsrId = string.Empty;
                // Fallback key: the lower-cased, trimmed segments for database, server and user
                // id, joined in that fixed order with no separator. For "Database=SAMPLE;
                // Server=host:50000; User ID=me; Password=x" the key becomes
                // "database=sampleserver=host:50000user id=me". Each part uses the first segment
                // that contains it, and the password never enters the key.
                string[] csChars = sConnStr.ToLower().Split(new char[] { ';' });

                for (int icsChars = 0; icsChars < csChars.Length; icsChars++)
                {
                    if (csChars[icsChars].Trim().Contains("database="))
                    {
                        sConnStrUsrId = sConnStrUsrId + csChars[icsChars].Trim();
                        bDatabaseFound = true;
                        break;
                    }
                }

                for (int icsChars = 0; icsChars < csChars.Length; icsChars++)
                {
                    if (csChars[icsChars].Trim().Contains("server="))
                    {
                        sConnStrUsrId = sConnStrUsrId + csChars[icsChars].Trim();
                        bHostFound = true;
                        break;
                    }
                }

                for (int icsChars = 0; icsChars < csChars.Length; icsChars++)
                {
                    if (csChars[icsChars].Trim().Contains("user id="))
                    {
                        sConnStrUsrId = sConnStrUsrId + csChars[icsChars].Trim();
                        bUserIdFound = true;
                        break;
                    }
                }

                foreach (XmlNode node in nodes_DATACONNECTIONS)
                {
                    XmlAttribute atbConn = node.Attributes[db2vcxml.CacheElem.ConStringAtb.ToString()];

                    if (atbConn == null)
                        continue;

                    string sTmpConnStrUsrId = string.Empty;
                    string[] csTmpChars = atbConn.Value.ToLower().Split(new char[] { ';' });

                    // Only the parts found in the given string are pulled from the stored one, so
                    // both keys are built from the same set of parts; a stored string lacking one
                    // of those parts yields a shorter key and cannot match.
                    if (bDatabaseFound)
                    {
                        for (int icsTmpChars = 0; icsTmpChars < csTmpChars.Length; icsTmpChars++)
                        {
                            // The stored segment is not trimmed before Contains, but the test is a
                            // substring search, so leading spaces do not stop a hit; the trim
                            // before appending keeps both keys in the same form.
                            if (csTmpChars[icsTmpChars].Contains("database="))
                            {
                                sTmpConnStrUsrId = sTmpConnStrUsrId + csTmpChars[icsTmpChars].Trim();
                                break;
                            }
                        }
                    }

                    if (bHostFound)
                    {
                        for (int icsTmpChars = 0; icsTmpChars < csTmpChars.Length; icsTmpChars++)
                        {
                            if (csTmpChars[icsTmpChars].Contains("server="))
                            {
                                sTmpConnStrUsrId = sTmpConnStrUsrId + csTmpChars[icsTmpChars].Trim();
                                break;
                            }
                        }
                    }

                    if (bUserIdFound)
                    {
                        for (int icsTmpChars = 0; icsTmpChars < csTmpChars.Length; icsTmpChars++)
                        {
                            if (csTmpChars[icsTmpChars].Contains("user id="))
                            {
                                sTmpConnStrUsrId = sTmpConnStrUsrId + csTmpChars[icsTmpChars].Trim();
                                break;
                            }
                        }
                    }

                    // Ordinal comparison of the two keys; since both were lower-cased, differences
                    // in case alone do not prevent a match, while any other difference in the
                    // three parts does.
                    if (string.Equals(sConnStrUsrId,sTmpConnStrUsrId))
                    {
                        connectionNode = node;
                        break;
                    }
                }
            }
            return connectionNode;
        }

        /// <summary>
        /// Returns the first data-connection node whose connection-object attribute equals sConnStr
        /// ignoring case, or null. Unlike getConnectionNodeFromConnectionString, nothing is
        /// stripped or parsed: the whole text must match.
        /// </summary>
        private XmlNode getConnectionNodeFromConnString(string sConnStr)
        {
            XmlNode connectionNode = null;

            XmlNodeList nodes_DataConnections = domInstance.DocumentElement.SelectNodes(db2vcxml.CacheElem.DataConnectionsNode.ToString());

            if (nodes_DataConnections != null && nodes_DataConnections.Count > 0)
            {
                foreach (XmlNode node in nodes_DataConnections)
                {
                    XmlAttribute atbConn = node.Attributes[db2vcxml.CacheElem.ConnectionObject.ToString()];

                    if (atbConn == null)
                        continue;

                    // With ignoreCase set to true, val is 0 only when the two strings differ at
                    // most in letter case.
                    int val = String.Compare(atbConn.Value, sConnStr, true);
                    if (val != 0)
                        continue;

                    connectionNode = node;
                    break;
                }
            }
            return connectionNode;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Method gets Cache message pref
        /// </summary>
        /// <returns></returns>
        internal bool getDataConnectionXMLMsgStatus()
        {
            XmlAttribute atbCacheMsg;

            // The XPath is evaluated from the document node, so it finds the root element only
            // when that element is named DATACONNECTIONS.
            XmlNode dataConnectionsNode = domInstance.SelectSingleNode("DATACONNECTIONS");

            if (dataConnectionsNode != null)
            {
                atbCacheMsg = dataConnectionsNode.Attributes[db2vcxml.CacheElem.ShowLargeDataConnectionsMsg.ToString()];

                if (atbCacheMsg != null)
                {
                    // The raw attribute text is kept in cacheFileSizeMsgShowAgain whatever it
                    // holds, so the field mirrors the document even when the method returns true.
                    cacheFileSizeMsgShowAgain = atbCacheMsg.Value;

                    // Only a case-insensitive "false" returns false; a missing root, a missing
                    // attribute or any other text falls through to true.
                    if (atbCacheMsg.Value.ToUpper().Equals("FALSE"))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Method sets Cache message pref
        /// </summary>
        /// <returns></returns>
        internal void setDataConnectionXMLMsgStatus(Boolean showMsgAgain)
        {
            XmlAttribute atbCacheMsg;

            XmlNode dataConnectionsNode = domInstance.SelectSingleNode("DATACONNECTIONS");

            if (dataConnectionsNode != null)
            {
                // The attribute is created on demand so the assignments below always have an
                // attribute to index; when the root DATACONNECTIONS element is missing, neither
                // the document nor the field changes.
                if (dataConnectionsNode.Attributes[db2vcxml.CacheElem.ShowLargeDataConnectionsMsg.ToString()] == null)
                {
                    atbCacheMsg = domInstance.CreateAttribute(db2vcxml.CacheElem.ShowLargeDataConnectionsMsg.ToString());
                    dataConnectionsNode.Attributes.Append(atbCacheMsg);
                }

                if (showMsgAgain)
                    dataConnectionsNode.Attributes[db2vcxml.CacheElem.ShowLargeDataConnectionsMsg.ToString()].Value = "false";
                else
                    dataConnectionsNode.Attributes[db2vcxml.CacheElem.ShowLargeDataConnectionsMsg.ToString()].Value = "true";

                // Keeps cacheFileSizeMsgShowAgain in step with the document, in the same way
                // getDataConnectionXMLMsgStatus fills it when reading.
                cacheFileSizeMsgShowAgain = dataConnectionsNode.Attributes[db2vcxml.CacheElem.ShowLargeDataConnectionsMsg.ToString()].Value;
            }
        }

        /// <summary>
        /// Method gets filter string from xml cache, given the
        /// connection string used to connect to the database.
        /// </summary>
        /// <returns></returns>
        internal string getCacheFilterStatement(string sConnectionString)
        {
            string filter = null;

            XmlNode connectionNode = this.getConnectionNodeFromConnectionString(sConnectionString);

            if (connectionNode != null)
            {
                // Only the first direct child element named Filter is used, and OuterXml returns
                // its markup including its own tag; null means either no matching connection or no
                // Filter child.
                XmlNode node_Filter = connectionNode.SelectSingleNode("Filter");
                if (node_Filter != null)
                {
                    filter = node_Filter.OuterXml;
                }
            }
            return filter;
        }

        /// <summary>
        /// Method removes the data connection Xml sub-tree, given the
        /// connection string used to connect to the database.
        /// </summary>
        /// <returns></returns>
        internal void removeCacheFilterStatement(string sConnectionString)
        {
            XmlNode connectionNode = this.getConnectionNodeFromConnectionString(sConnectionString);

            if (connectionNode != null)
            {
                // Removes the whole entry, with its filter and any other children, not just the
                // Filter element; with no match the document is left unchanged.
                connectionNode.ParentNode.RemoveChild(connectionNode);
            }
        }


        /// <summary>
        /// Method clears Xml sub-tree
        /// </summary>
        internal void clearAll()
        {
            // go through and remove the data connection nodes without attributes

            XmlNodeList nodes_DataConnections = domInstance.DocumentElement.SelectNodes(db2vcxml.CacheElem.DataConnectionsNode.ToString());

            if (nodes_DataConnections != null && nodes_DataConnections.Count > 0)
            {
                foreach (XmlNode node in nodes_DataConnections)
                {
                    // Entries carrying any attribute, such as a connection string, are kept; only
                    // bare elements are removed.
                    if (node.Attributes.Count != 0)
                        continue;

                    node.ParentNode.RemoveChild(node);

                }
            }
        }

        /// <summary>
        /// Method gets collected connection strings
        /// </summary>
        internal List<string> getConnStrings()
        {
            string connString;
            List<string> connStringList = new List<string>();

            XmlNodeList nodes_DataConnections = domInstance.DocumentElement.SelectNodes(db2vcxml.CacheElem.DataConnectionsNode.ToString());

            if (nodes_DataConnections != null && nodes_DataConnections.Count > 0)
            {
                foreach (XmlNode node in nodes_DataConnections)
                {
                    XmlAttribute atbConnString = node.Attributes[db2vcxml.CacheElem.ConStringAtb.ToString()];

                    // Nodes without the connection-string attribute add nothing, so the list holds
                    // one item per node that has it, in document order.
                    if (atbConnString != null)
                    {
                        // if GUID exists and not empty, then use it to get new connection string
                        connString = VSProviderUtil.GetConnGuidFromConnStr(atbConnString.Value);
                        // The helper's result replaces the stored value only when it is non-null
                        // and non-empty; otherwise the stored text is added as written.
                        if (connString != null && connString.Length > 0)
                        {
                            // use new connection string
                            connStringList.Add(connString);
                        }
                        else
                        {
                            // add original connection string
                            connStringList.Add(atbConnString.Value);
                        }
                    }
                }
            }
            return connStringList;
        }

        /// <summary>
        /// Method gets collected connection strings and GUIDs
        /// </summary>
        /// <returns></returns>
        internal List<string> getConnStringsAndGUIDs()
        {
            List<string> connStringList = new List<string>();

            XmlNodeList nodes_DataConnections = domInstance.DocumentElement.SelectNodes(db2vcxml.CacheElem.DataConnectionsNode.ToString());

            if (nodes_DataConnections != null && nodes_DataConnections.Count > 0)
            {
                foreach (XmlNode node in nodes_DataConnections)
                {
                    XmlAttribute atbConnString = node.Attributes[db2vcxml.CacheElem.ConStringAtb.ToString()];

                    // Returns the stored values as written, skipping empty ones, with no
                    // substitution through VSProviderUtil.
                    if (atbConnString != null && atbConnString.Value != null && atbConnString.Value.Length > 0)
                    {
                        connStringList.Add(atbConnString.Value);
                    }
                }
            }
            return connStringList;
        }

        /// <summary>
        /// Gets the dataconnection Xml node that corresponds to the specified
        /// connection string and returns it as a string.
        /// </summary>
        /// <param name="sConnectionString">Connection string</param>
        /// <returns>Xml containing entries related to a specified connection string</returns>
        internal string getDataConnectionNodeAsString(string sConnectionString)
        {
            XmlNode connectionNode = this.getConnectionNodeFromConnectionString(sConnectionString);

            if (connectionNode != null)
            {
                // ImportNode with deep set to false copies the element and its attributes but none
                // of its children, so the returned markup lacks the Filter and other child
                // content, and the cached node itself is left untouched.
                return domInstance.ImportNode(connectionNode, false).OuterXml;
            }

            return null;
        }
        /// <summary>
        /// Given a connection string, returns the connection string stored on
        /// the matching data connection node.
        /// </summary>
        /// <param name="sConnectionString"></param>
        /// <returns></returns>
        internal string getDataConnectionNodeAsStringForConnection(string sConnectionString)
        {
            XmlNode connectionNode = this.getConnectionNodeFromConnectionString(sConnectionString);

            if (connectionNode != null)
            {
                // The matched node always has the connection-string attribute, because both
                // matching passes skip nodes without it, so this index does not yield null. The
                // stored value is returned as written, password segment included, and may differ
                // from the string passed in.
                return connectionNode.Attributes[db2vcxml.CacheElem.ConStringAtb.ToString()].Value;
            }

            return null;
        }
        #endregion
    }
}
