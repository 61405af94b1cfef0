/*
 * Builds an in-memory XML cache document describing DB2 connections. open writes an XML
 * declaration and a root element carrying the cache file version, tool name, namespace text and
 * the opt-out message setting, and unlock applies open to the shared static domInstance. serialize
 * then appends one connection element under that root, with seven empty object folders and, for
 * z/OS servers only, a block of twelve build options. open (or unlock) must run on an empty
 * document before serialize, because serialize writes into domInstance.DocumentElement. The static
 * fields are shared by every CacheUtil instance, so all of them write into the same document.
 */
using System;
using System.Data.Common;
using System.Xml;
using Microsoft.VisualStudio;
using Microsoft.Win32;
using EnvDTE;
using IBM.Data.Tools;
using IBM.Data.Tools.db2vcxml;

namespace IBM.Data.Tools.VSCache
{
    #region Cache utility class for caching properties for  db2 connections.
    /// <summary>
    /// System.Object
    ///    CacheUtil
    /// 
    /// Description:
    /// -- Utility class for caching properties for  db2 connections.
    /// </summary>
    public partial class CacheUtil
    {
        private const string IGNORE_MODULE_ID = "IGNOR_MODULE_IMPLEMENTATION_4NOW_LID014504";
        private string connectionXPath;
        private string currentConnectionXPath;
        private string serverFilesPath;
        private string currentConnectionName;
        private string strCFGDir;
        private string cacheFilePath;
        private string strBackupFile;
        private string CFGCACHEFILENAME;
        /// <summary>
        /// Static, so one flag and one message setting serve every instance;
        /// cacheFileSizeMsgShowAgain is copied into the root element each time open runs.
        /// </summary>
        public static bool cacheFileSizeMsgShown;
        public static string cacheFileSizeMsgShowAgain;
        /// <summary>
        /// The document that serialize appends connections to; backup_domInstance is a second
        /// shared document slot.
        /// </summary>
        public static XmlDocument domInstance;
        public static XmlDocument backup_domInstance;

        public CacheUtil()
        {
            // Path from the document to each connection entry: the CACHECONNECTION children of the
            // root that BuildXML4UDBOptions appends, whatever the root's name.
            connectionXPath = "/*/" + IBM.Data.Tools.db2vcxml.CacheElem.CACHECONNECTION.ToString();
            strCFGDir = null;
            CFGCACHEFILENAME = null;
        }

        internal void unlock()
        {
            // domInstance must already be a non-null, empty document, since open only appends to
            // it; XmlDocument rejects a second document element.
            open(ref domInstance);
        }

        internal void open(ref XmlDocument xmlDocument)// writes the declaration and the root element of the cache document.
        {
            string encoding = null;
            // The declaration reads version 1.0 and UTF-16, and the empty standalone argument
            // leaves out the standalone attribute.
            encoding = "UTF-16";

            XmlDeclaration xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0", encoding, "");
            if (xmlDeclaration != null)
            {
                // The declaration goes in before the root element because XmlDocument only accepts
                // a declaration as the first node.
                xmlDocument.AppendChild(xmlDeclaration);
            };

            XmlNode node = default(XmlNode);
            XmlAttribute attribute = default(XmlAttribute);
            // The root element has no namespace URI; the xmlNamespace attribute added below is
            // plain attribute text, not a real namespace declaration.
            node = xmlDocument.CreateNode(System.Xml.XmlNodeType.Element, IBM.Data.Tools.db2vcxml.CacheElem.root.ToString(), "");
            attribute = xmlDocument.CreateAttribute(db2vcxml.CacheElem.cacheFileVersion.ToString());
            // The version is stored as the string "2".
            attribute.Value = "2";
            node.Attributes.Append(attribute);
            attribute = xmlDocument.CreateAttribute(db2vcxml.CacheElem.toolName.ToString());
            attribute.Value = "IBM DB2 Development Add-In";
            node.Attributes.Append(attribute);
            attribute = xmlDocument.CreateAttribute(IBM.Data.Tools.db2vcxml.CacheElem.xmlNamespace.ToString());
            attribute.Value = "IBM DB2 User Cache";
            node.Attributes.Append(attribute);
            attribute = xmlDocument.CreateAttribute(db2vcxml.CacheElem.OptOutCacheMsg.ToString());
            // The static value is read when open runs, so it must be set beforehand for the root
            // to record it.
            attribute.Value = CacheUtil.cacheFileSizeMsgShowAgain;
            node.Attributes.Append(attribute);
            xmlDocument.AppendChild(node);
        }

        /// <summary>
        /// Adds a connection element with its object folders to the cache document and,
        /// for z/OS servers, the cached build options.
        /// </summary>
        /// <param name="connectionBuilder"></param>
        /// <param name="connection"></param>
        /// <returns>The new connection element.</returns>
        private XmlNode serialize(IBM.Data.Tools.db2vcxml.InternalConnectionStringBuilder connectionBuilder, IBM.Data.Tools.db2vcxml.DB2Connection3 connection)
        {
            XmlNode connectionNode;
            XmlNode childNode;
            XmlNode optionsNode;
            XmlNode optionNode;
            String strValue;
            bool blValue;

            // The connection element goes straight under the document element; if open has not
            // run, DocumentElement is null and this line throws.
            connectionNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, IBM.Data.Tools.db2vcxml.CacheElem.CONNECTION.ToString(), "");
            domInstance.DocumentElement.AppendChild(connectionNode);
            // Seven empty folders are added in a fixed order: tables, views, procedures,
            // functions, web services, schemas and tablespaces. The last three take literal names
            // instead of CacheElem members.
            childNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, IBM.Data.Tools.db2vcxml.CacheElem.TABLES.ToString(), "");
            connectionNode.AppendChild(childNode);
            childNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, IBM.Data.Tools.db2vcxml.CacheElem.VIEWS.ToString(), "");
            connectionNode.AppendChild(childNode);
            childNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, IBM.Data.Tools.db2vcxml.CacheElem.PROCEDURES.ToString(), "");
            connectionNode.AppendChild(childNode);
            childNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, IBM.Data.Tools.db2vcxml.CacheElem.FUNCTIONS.ToString(), "");
            connectionNode.AppendChild(childNode);
            childNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, "WEB_SERVICES", "");
            connectionNode.AppendChild(childNode);
            childNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, "SCHEMAS", "");
            connectionNode.AppendChild(childNode);
            childNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, "TABLESPACES", "");
            connectionNode.AppendChild(childNode);

            // Any platform other than z/OS stops here, so its connection element holds only the
            // empty folders.
            if (connection.GetPlatformName() != DbPlatformName.ZOS)
            {
                return connectionNode;
            }

            // The ServerOptions element becomes the eighth child, after the seven folders.
            optionsNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, Options390.ServerOptions.ToString(), "");
            connectionNode.AppendChild(optionsNode);

            // Every option follows one pattern: the getter returns false when it has no value, and
            // the text then becomes "". Each of the twelve option elements is therefore always
            // written, even if it is empty. For example, a false result from CollectionID gives a
            // CollectionID element with empty text.
            strValue = "";
            if (!Options390Values.CollectionID(out strValue))
            {
                strValue = "";
            };
            optionNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, Options390.CollectionID.ToString(), "");
            optionNode.InnerText = strValue;
            optionsNode.AppendChild(optionNode);

            if (!Options390Values.BuildOwner(out strValue))
            {
                strValue = "";
            };
            optionNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, Options390.BuildOwner.ToString(), "");
            optionNode.InnerText = strValue;
            optionsNode.AppendChild(optionNode);

            if (!Options390Values.ExternalSecurity(out strValue))
            {
                strValue = "";
            };
            optionNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, Options390.ExternalSecurity.ToString(), "");
            optionNode.InnerText = strValue;
            optionsNode.AppendChild(optionNode);

            if (!Options390Values.WLMEnvironment(out strValue))
            {
                strValue = "";
            };
            optionNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, Options390.WLMEnvironment.ToString(), "");
            optionNode.InnerText = strValue;
            optionsNode.AppendChild(optionNode);

            blValue = false;
            // VerboseBuild is the only boolean option. A true value becomes the text "True" and
            // false becomes "False", the casing bool.ToString gives. A failed lookup gives "",
            // just as for the string options.
            if (Options390Values.VerboseBuild(out blValue))
            {
                strValue = blValue.ToString();
            }
            else
            {
                strValue = "";
            };
            optionNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, Options390.VerboseBuild.ToString(), "");
            optionNode.InnerText = strValue;
            optionsNode.AppendChild(optionNode);

            if (!Options390Values.BuildUtility(out strValue))
            {
                strValue = "";
            };
            optionNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, Options390.BuildUtility.ToString(), "");
            optionNode.InnerText = strValue;
            optionsNode.AppendChild(optionNode);

            if (!Options390Values.PrecompileOptions(out strValue))
            {
                strValue = "";
            };
            optionNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, Options390.PrecompileOptions.ToString(), "");
            optionNode.InnerText = strValue;
            optionsNode.AppendChild(optionNode);

            if (!Options390Values.CompileOptions(out strValue))
            {
                strValue = "";
            };
            optionNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, Options390.CompileOptions.ToString(), "");
            optionNode.InnerText = strValue;
            optionsNode.AppendChild(optionNode);

            if (!Options390Values.PrelinkOptions(out strValue))
            {
                strValue = "";
            };
            optionNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, Options390.PrelinkOptions.ToString(), "");
            optionNode.InnerText = strValue;
            optionsNode.AppendChild(optionNode);

            if (!Options390Values.LinkOptions(out strValue))
            {
                strValue = "";
            };
            optionNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, Options390.LinkOptions.ToString(), "");
            optionNode.InnerText = strValue;
            optionsNode.AppendChild(optionNode);

            if (!Options390Values.BindOptions(out strValue))
            {
                strValue = "";
            };
            optionNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, Options390.BindOptions.ToString(), "");
            optionNode.InnerText = strValue;
            optionsNode.AppendChild(optionNode);

            if (!Options390Values.RuntimeOptions(out strValue))
            {
                strValue = "";
            };
            optionNode = domInstance.CreateNode(System.Xml.XmlNodeType.Element, Options390.RuntimeOptions.ToString(), "");
            optionNode.InnerText = strValue;
            optionsNode.AppendChild(optionNode);

            // The returned element is already attached to domInstance, so a caller must not append
            // it again.
            return connectionNode;
        }
    }
    #endregion
}
