/*
 * Reads and rewrites connection entries kept in the XML cache document domInstance, where each
 * entry is an element under connectionXPath identified by its DBCONNNAME attribute. Most methods
 * build an XPath from connectionXPath and the connection name, delimited by the quotation mark
 * that XmlHelper.getValidQuotationMarks returns for that name. They select the live node and
 * return OuterXml, usually of an ImportNode copy, so the live node is never serialized with
 * children the caller did not ask for. ConnectionXml.readConnection and writeConnection convert
 * between nodes and DB2ConnectionInfo. Two helpers map a platform string to DbPlatformName and
 * pick catalog column names for each platform and object type.
 */
using System;
using System.Collections;

using System.Runtime.CompilerServices;
using System.Xml;

using System.Windows.Forms;


using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.VSCache
{
	public partial class CacheUtil
	{
		public IBM.Data.Tools.db2vcxml.DbPlatformName getPlatformNameFromString(string platformNameStr)
		{
			// DB_NONE is the result for any string that matches none of the six names below,
			// including null, since string.Compare of null with a non-null name is never 0.
			IBM.Data.Tools.db2vcxml.DbPlatformName platformName = DbPlatformName.DB_NONE;
			
			// The comparison ignores case and uses the enum member names, so "udb_zos" yields
			// UDB_ZOS.
			if(string.Compare(platformNameStr, DbPlatformName.UDB_LUW.ToString(), true) == 0)
				platformName = DbPlatformName.UDB_LUW;
			else if(string.Compare(platformNameStr, DbPlatformName.UDB_ISERIES.ToString(), true) == 0)
				platformName = DbPlatformName.UDB_ISERIES;
			else if(string.Compare(platformNameStr, DbPlatformName.UDB_ZOS.ToString(), true) == 0)
				platformName = DbPlatformName.UDB_ZOS;
			else if(string.Compare(platformNameStr, DbPlatformName.UDB_REMOTE.ToString(), true) == 0)
				platformName = DbPlatformName.UDB_REMOTE;
			else if(string.Compare(platformNameStr, DbPlatformName.UDB_V7ZOS.ToString(), true) == 0)
				platformName = DbPlatformName.UDB_V7ZOS;
			else if(string.Compare(platformNameStr, DbPlatformName.MSSQL.ToString(), true) == 0)
				platformName = DbPlatformName.MSSQL;
			return platformName;
		}
	
		//Call this method to populate schemaCol and objectNameOrIdCol based on the the platformName
		public void getObjectColumnForPlatform(ObjectType objectType, DbPlatformName platformName, out string schemaColName, out string objectNameOrIdColName)
		{
			// Both outputs start as null and stay null when the platform is DB_NONE or any other
			// unlisted value, or when the object type has no branch, so callers must check for
			// null before using them.
			schemaColName = null;
			objectNameOrIdColName = null;
		
			switch(platformName)
			{
				// iSeries is the only platform here that names procedures by PROCNAME; every other
				// platform uses SPECIFICNAME for procedures. For example (UDB_ISERIES, PROCEDURE)
				// yields PROCSCHEMA and PROCNAME, while (UDB_LUW, PROCEDURE) yields PROCSCHEMA and
				// SPECIFICNAME.
				case DbPlatformName.UDB_ISERIES:
					if(objectType == ObjectType.TABLE || objectType == ObjectType.VIEW)
					{
						schemaColName = "TABSCHEMA";
						objectNameOrIdColName = "TABNAME";
					}
					else if(objectType == ObjectType.PROCEDURE)
					{
						schemaColName = "PROCSCHEMA";
						objectNameOrIdColName = "PROCNAME";
					}
					else if(objectType == ObjectType.FUNCTION)
					{
						schemaColName = "FUNCSCHEMA";
						objectNameOrIdColName = "SPECIFICNAME";
					}
					else if(objectType == ObjectType.TRIGGER)
					{
						schemaColName = "TRIGSCHEMA";
						objectNameOrIdColName = "TRIGNAME";
					}
					else if(objectType == ObjectType.INDEX)
					{
						schemaColName = "INDSCHEMA";
						objectNameOrIdColName = "INDNAME";
					}
					break;
				// UDB_V7ZOS and UDB_ZOS produce the same pairs; tables and views share TABSCHEMA
				// and TABNAME.
				case DbPlatformName.UDB_V7ZOS:
					if(objectType == ObjectType.FUNCTION)
					{
						schemaColName = "FUNCSCHEMA";
						objectNameOrIdColName = "SPECIFICNAME";
					}
					else if(objectType == ObjectType.PROCEDURE)
					{
						schemaColName = "PROCSCHEMA";
						objectNameOrIdColName = "SPECIFICNAME";
					}
					else if(objectType == ObjectType.TRIGGER)
					{
						schemaColName = "TRIGSCHEMA";
						objectNameOrIdColName = "TRIGNAME";
					}
					else if(objectType == ObjectType.INDEX)
					{
						schemaColName = "INDSCHEMA";
						objectNameOrIdColName = "INDNAME";
					}
					else if(objectType == ObjectType.TABLE || objectType == ObjectType.VIEW)
					{
						schemaColName = "TABSCHEMA";
						objectNameOrIdColName = "TABNAME";
					}					
					break;
				case DbPlatformName.UDB_ZOS:
					if(objectType == ObjectType.FUNCTION)
					{
						schemaColName = "FUNCSCHEMA";
						objectNameOrIdColName = "SPECIFICNAME";
					}
					else if(objectType == ObjectType.PROCEDURE)
					{
						schemaColName = "PROCSCHEMA";
						objectNameOrIdColName = "SPECIFICNAME";
					}
					else if(objectType == ObjectType.TRIGGER)
					{
						schemaColName = "TRIGSCHEMA";
						objectNameOrIdColName = "TRIGNAME";
					}
					else if(objectType == ObjectType.INDEX)
					{
						schemaColName = "INDSCHEMA";
						objectNameOrIdColName = "INDNAME";
					}
					else if(objectType == ObjectType.TABLE || objectType == ObjectType.VIEW)
					{
						schemaColName = "TABSCHEMA";
						objectNameOrIdColName = "TABNAME";
					}					
					break;
				// LUW and remote connections fall through to one shared mapping.
				case DbPlatformName.UDB_LUW:
				case DbPlatformName.UDB_REMOTE:
					if(objectType == ObjectType.PROCEDURE)
					{
						schemaColName = "PROCSCHEMA";
						objectNameOrIdColName = "SPECIFICNAME";
					}
					else if(objectType == ObjectType.FUNCTION)
					{
						schemaColName = "FUNCSCHEMA";
						objectNameOrIdColName = "SPECIFICNAME";
					}
					else if(objectType == ObjectType.TRIGGER)
					{
						schemaColName = "TRIGSCHEMA";
						objectNameOrIdColName = "TRIGNAME";
					}
					else if(objectType == ObjectType.INDEX)
					{
						schemaColName = "INDSCHEMA";
						objectNameOrIdColName = "INDNAME";
					}
					else if(objectType == ObjectType.TABLE || objectType == ObjectType.VIEW)
					{
						schemaColName = "TABSCHEMA";
						objectNameOrIdColName = "TABNAME";
					}
					break;
				// MSSQL maps to the same DB2-style column names as LUW.
				case DbPlatformName.MSSQL:
					if(objectType == ObjectType.TABLE || objectType == ObjectType.VIEW)
					{
						schemaColName = "TABSCHEMA";
						objectNameOrIdColName = "TABNAME";
					}
					else if(objectType == ObjectType.PROCEDURE)
					{
						schemaColName = "PROCSCHEMA";
						objectNameOrIdColName = "SPECIFICNAME";
					}
					else if(objectType == ObjectType.FUNCTION)
					{
						schemaColName = "FUNCSCHEMA";
						objectNameOrIdColName = "SPECIFICNAME";
					}
					else if(objectType == ObjectType.TRIGGER)
					{
						schemaColName = "TRIGSCHEMA";
						objectNameOrIdColName = "TRIGNAME";
					}
					else if(objectType == ObjectType.INDEX)
					{
						schemaColName = "INDSCHEMA";
						objectNameOrIdColName = "INDNAME";
					}
					break;
				default:
					break;
			}
		}

		// Cache utilities.. 
        // get the options node of the connection node based on the connectionName
		internal string getConnectionOptionsXml(string connectionName)
		{
			// Returns the live options node's OuterXml directly, with all its children, or null
			// when either the connection or its options child is missing.
			string outerXml = null;

            string sQuote = "\"";
            XmlHelper.getValidQuotationMarks(connectionName, out sQuote);
            // For a connection named DB1 this selects
            // connectionXPath[@DBCONNNAME="DB1"]/OptionalParams, the enum member name serving as
            // the element name.
            string xPath = connectionXPath + "[@DBCONNNAME=" + sQuote + connectionName + sQuote + "]/" + Options390.OptionalParams.ToString();
            XmlNode connNode = domInstance.SelectSingleNode(xPath);
            if (connNode != null)
            {
                outerXml = connNode.OuterXml;
            }

			return outerXml;
		}

        /// <summary>
        /// Replaces the options child of the connection keyed by key with the element parsed from
        /// unencodedText. Returns true only when the text parses, the options node exists and the
        /// replacement succeeds; any exception is caught and reported as false.
        /// </summary>
        internal bool setConnectionOptionsXml(string key, string unencodedText) 
        {
			bool retVal = false;

            try
            {
				XmlNode node = null;
				XmlNode newNode = null;	

				XmlDocument xmlBuffer = new XmlDocument();

				// The options node is looked up and imported only when XmlHelper.tryLoadXml accepts
				// the text; if it does not, node and newNode stay null and the cache is left
				// untouched.
				if ( XmlHelper.tryLoadXml(unencodedText, out xmlBuffer) )
				{
					string sQuote = "\"";
					XmlHelper.getValidQuotationMarks(key, out sQuote);
					string xPath = connectionXPath + 
						"[@DBCONNNAME=" + sQuote + key + sQuote + "]/" + Options390.OptionalParams.ToString();
					node = domInstance.SelectSingleNode(xPath);	    
					if ( node != null )
					{
						// The parsed element belongs to xmlBuffer, so it must be imported into
						// domInstance before ReplaceChild can place it in the live tree.
						newNode = domInstance.ImportNode(xmlBuffer.DocumentElement, true);
					}
				}
        		   
				if(node != null && newNode != null)
				{
					// ReplaceChild keeps the new options element in the old one's position under
					// the connection node.
					node.ParentNode.ReplaceChild(newNode, node);
					retVal = true;
				}
            }
            catch (Exception) 
            {
				retVal = false;
            }
			
			return retVal;
        }

        //Returns OUTER XML of the connection node after importing the XmlNode from LIVE domInstance..
        internal string getConnectionXml(string connectionName, bool deep)
        {
			// With deep false the result is only the connection element and its attributes; deep
			// true also carries every child such as the options node.
			string outerXml = null;

            string sQuote = "\"";
            XmlHelper.getValidQuotationMarks(connectionName, out sQuote);
            string xPath = connectionXPath + "[@DBCONNNAME=" + sQuote + connectionName + sQuote + "]";
            XmlNode node;
            node = domInstance.SelectSingleNode(xPath);

            if (node != null)
            {
                // ImportNode within the same document makes a detached copy, so serializing it
                // leaves the live node unchanged.
                XmlNode importedConnNode = domInstance.ImportNode(node, deep);
                outerXml = importedConnNode.OuterXml;
            }
            return outerXml;
        }

		internal void getConnectionInfo(string connectionName, out DB2ConnectionInfo connectionInfo)
        {
            string sQuote = "\"";
            XmlHelper.getValidQuotationMarks(connectionName, out sQuote);
            string xPath = connectionXPath + "[@DBCONNNAME=" + sQuote + connectionName + sQuote + "]";
            XmlNode node;
            // connectionInfo is null when no node has this name; otherwise it is whatever
            // readConnection returns for the node.
            connectionInfo = null;
            node = domInstance.SelectSingleNode(xPath);

            if (node == null)
            {
                return;
            }
            connectionInfo = ConnectionXml.readConnection(node);
        }

        //Returns OUTER XML of the connection node with its options node after importing the XmlNode from LIVE domInstance..
        internal string getConnectionWithOptionsXml(string connectionName)
        {
			string outerXml = null;

			// findConnectionNode supplies the live node here, while
			// getConnectionWithOptionsXmlByName locates it by XPath; both produce the same shape.
			XmlNode liveDbNode = findConnectionNode(connectionName);

			if (liveDbNode != null)
			{
				// The shallow copy drops all children, and only the options child is added back,
				// so any other child elements are left out of the result.
				XmlNode cNode = domInstance.ImportNode(liveDbNode, false);

				string objCoNode = Options390.OptionalParams.ToString();
				XmlNode objCoEntryNode = liveDbNode.SelectSingleNode(objCoNode);

				if (objCoEntryNode != null)
				{
					XmlNode childNode = domInstance.ImportNode(objCoEntryNode, true);
					// Appending to the detached copy does not alter the live connection node.
					cNode.AppendChild(childNode);
				}

				outerXml = cNode.OuterXml;
			}
            return outerXml;
        }

        //Returns OUTER XML of the connection node with its options node after importing the XmlNode from LIVE domInstance..
        internal string getConnectionWithOptionsXmlByName(string connectionName)
        {
			string outerXml = null;

            string sQuote = "\"";
            XmlHelper.getValidQuotationMarks(connectionName, out sQuote);
            string xPath = connectionXPath + "[@DBCONNNAME=" + sQuote + connectionName + sQuote + "]";
            XmlNode importedConnNode = domInstance.SelectSingleNode(xPath);

			if (importedConnNode != null)
			{
				// Same shape as getConnectionWithOptionsXml(): the connection attributes plus a deep
				// copy of the options node, found here by a full path from the document root.
				XmlNode cNode = domInstance.ImportNode(importedConnNode, false);

				// The options node is found with a full path from the document root rather than
				// relative to the node already selected, but it resolves to the same child.
				string objCoNode = connectionXPath + "[@DBCONNNAME=" + sQuote + connectionName + sQuote + "]/" + Options390.OptionalParams.ToString();
				XmlNode objCoEntryNode = domInstance.SelectSingleNode(objCoNode);

				if (objCoEntryNode != null)
				{
					XmlNode childNode = domInstance.ImportNode(objCoEntryNode, true);
					cNode.AppendChild(childNode);
				}

				outerXml = cNode.OuterXml;
			}			
            return outerXml;
        }

		//Get Connection Node as String given that DB2ConnectionInfo object
		internal string setConnectionInfo(DB2ConnectionInfo connectionInfo)
        {
			// Rewrites the attributes of an existing connection from connectionInfo and returns
			// its attribute-only XML. No node is created when the name is absent; null is returned
			// instead.
			string outerXml = null;

            string sQuote = "\"";
            XmlHelper.getValidQuotationMarks(connectionInfo.getName(), out sQuote);
            string xPath = connectionXPath + "[@DBCONNNAME=" + sQuote + connectionInfo.getName() + sQuote + "]";
            XmlNode connNode;
            connNode = domInstance.SelectSingleNode(xPath);

            if (connNode != null)
            {
                // Clearing every attribute first means attributes that writeConnection does not
                // write are removed rather than kept; child elements such as the options node stay
                // in place.
                connNode.Attributes.RemoveAll();
                ConnectionXml.writeConnection(domInstance, connectionInfo, ref connNode);
                XmlNode importedConnNode = domInstance.ImportNode(connNode, false);
                outerXml = importedConnNode.OuterXml;
            }
            return outerXml;
        }

		//Call this method to populate url Into Cache
		internal string setConnectionInfo(string key, DB2ConnectionInfo connectionInfo)
		{
            // The lookup uses key rather than connectionInfo.getName(), so a caller can rewrite
            // the entry found under key with the contents of connectionInfo.
            string sQuote = "\"";
            XmlHelper.getValidQuotationMarks(key, out sQuote);
            string xPath;
            XmlNode node;
			xPath = connectionXPath + "[@DBCONNNAME=" + sQuote + key + sQuote + "]";
            node = domInstance.SelectSingleNode(xPath);

			if (node != null)
			{
				node.Attributes.RemoveAll();
				ConnectionXml.writeConnection(domInstance, connectionInfo, ref node);
			
				XmlNode importedConnNode = domInstance.ImportNode(node, false);
				return importedConnNode.OuterXml;
			}
			else
			{
				return null;
			}
        }        

        //Call this method to get all connections from Cache
        internal string getAllConnectionsXml()
        {
            // Returns null when exportNodes yields null, which callers must tell apart from a
            // CACHE root with no connections.
            string xmlData = XmlHelper.exportNodes(domInstance, connectionXPath);
            if (xmlData != null)
            {
				XmlDocument tempXmlDataDomDocument = new XmlDocument();
				
				// LoadXml throws on malformed exported text; nothing here catches it.
				tempXmlDataDomDocument.LoadXml(xmlData);			

				XmlDocument xmlDataDomDocument = new XmlDocument();
				XmlNode rootNode = xmlDataDomDocument.CreateElement(CacheElem.CACHE.ToString());
				xmlDataDomDocument.AppendChild(rootNode);

				// IIP children are looked up directly under the exported document's root element,
				// so only connections at that level are copied.
				string connectionNodePath = CacheElem.IIP.ToString();
				XmlNodeList connectionNodeList = tempXmlDataDomDocument.DocumentElement.SelectNodes(connectionNodePath);

				if (connectionNodeList != null)
				{
					foreach (XmlNode connection in connectionNodeList)
					{
						XmlNode node;

						// Each connection is imported shallowly, so the result lists connection
						// attributes only, with no options or other children.
						node = xmlDataDomDocument.ImportNode(connection, false);
						rootNode.AppendChild(node);				
					}
				}
				xmlData = xmlDataDomDocument.OuterXml;             
			}
            else
            {
                // Returns null when XmlHelper.exportNodes yields nothing, which callers must tell
                // apart from a CACHE root that has no connections.
                return null;
            }
			return xmlData;
        }

		//Call this method to get the list of Connections
		internal ArrayList getConnectionList()
		{
			XmlNodeList connectionNodeList;
		
			ArrayList _connectionList;

			//get database connections
			connectionNodeList = XmlHelper.selectNodes(domInstance, connectionXPath);
            // Each node is converted independently; nodes for which readConnection returns null
            // are skipped rather than ending the loop.
            DB2ConnectionInfo connection = null;
		
			if(connectionNodeList != null)
			{
				_connectionList = new ArrayList();

				foreach(XmlNode dbNode in connectionNodeList)
				{
					connection = ConnectionXml.readConnection(dbNode);

					//add connection in the new windows collection
					if (connection != null) 
						_connectionList.Add(connection);
				}

				return _connectionList;
			}
			// Null, not an empty list, when XmlHelper.selectNodes returns no node list; a list is
			// still returned when every node fails to convert.
			return null;
		}        
		
		//Call this method to add a new connection in the Cache
		// param - DB2ConnectionInfo: Selcted/modified Information
		internal string addConnection (DB2ConnectionInfo connectionInfo, ConnectionOptions connectionOptions)
		{
			// Adds the connection, or replaces an existing one with the same name, and returns the
			// new node's attribute-only XML.
			DB2ConnectionInfo existingConnection;

			string xmlData = null;

            string sQuote = "\"";

			try
			{
				//get connection node from cache
				this.getConnectionInfo(connectionInfo.getName(), out existingConnection);
                // The quote for the XPath comes from the connection's own name, as in the other
                // lookups.
                XmlHelper.getValidQuotationMarks(connectionInfo.getName(), out sQuote);	
            
                string xPath = connectionXPath + "[@DBCONNNAME=" + sQuote + connectionInfo.getName() + sQuote + "]";
                XmlNode connNode = domInstance.SelectSingleNode(xPath);

                // A same-named entry is removed and RemoveCache runs before the new node is built,
                // so the cache never holds two entries with one DBCONNNAME.
                if (connNode != null)
				{
					//connection node already exists in cache, remove it..
					connNode.ParentNode.RemoveChild(connNode);

					RemoveCache();
				}

				//New connection added to the cache
				connNode = BuildXML4UDBOptions(connectionOptions, connectionInfo);

				// writeConnection fills the node from BuildXML4UDBOptions with the connection's
				// attributes, after the options have been built from connectionOptions.
				ConnectionXml.writeConnection(domInstance, connectionInfo, ref connNode);
				
				XmlNode importedConnNode = domInstance.ImportNode(connNode, false);
				xmlData = importedConnNode.OuterXml;

                // An empty export is treated as a failure, and clearAll() runs only after the new node
                // has been built and exported.
                if (xmlData == null || xmlData.Length == 0)
                {
                    throw new VSCacheException("Could not addConnection to VSCache");
                }

				clearAll();
			}
			catch(Exception _se)
			{
				// Every failure, including the VSCacheException thrown above, reaches the caller
				// wrapped in a new VSCacheException whose inner exception holds the cause.
				throw new VSCacheException("addConnection:", _se);
			}		

			return xmlData;
		}
	}
}
