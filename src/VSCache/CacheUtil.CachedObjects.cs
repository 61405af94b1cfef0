/*
 * Looks up database objects in the in-memory XML cache document `domInstance` and builds the disk
 * folder where cached server files are kept. Each lookup scopes its search to one connection,
 * through `currentConnectionXPath` or `findConnectionNode(InstKey)`. It then builds an XPath from
 * the object's cache element name and its schema and name columns, and reads from the first match.
 * A missing connection node, match or value gives null, except in `resolveProcName`, which hands
 * back its normalized input name. `getCacheFolderPath` creates each level of its folder tree when
 * that level does not yet exist.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Xml;
using IBM.Data.Tools.Provider;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.VSCache
{
   public partial class CacheUtil
   {
        #region table

        /// <summary>
        /// Returns the whole cached object element as XML text, reached by going from its first
        /// `COLUMN` node up through `COLUMNS` to the object. An object that is cached without any
        /// column children returns null just like one that is absent. Unlike the other lookups, the
        /// name is used as given, with no `ParseUserIdentifier` step.
        /// </summary>
        internal string getCachedObjectWithColumns(VSDbProviderObjectBase ObjToFind, string SchemaToFind, string NameToFind, IBM.Data.Tools.db2vcxml.DB2ConnectionInfo cacheInfo)
    {
        // When the connection info has no platform yet, it is filled in from the platform name
        // stored on the current connection node. If that node or its platform text is missing, the
        // platform is left as Unknown.
        if (cacheInfo.getPlatform() == DbPlatformName.Unknown)
        {
            XmlNode instanceNode = domInstance.SelectSingleNode(currentConnectionXPath);
            string platformText = null;
            if (instanceNode != null)
            {
                platformText = XMLHandler.getPlatformName(instanceNode);
            }
            if (platformText != null)
            {
                cacheInfo.setPlatform(getPlatformNameFromString(platformText));
            }
        }

        // XPath 1.0 string literals have no escape character, so a value that contains a double
        // quote is wrapped in apostrophes instead. For example, a schema of `A"B` becomes `'A"B'`.
        string schemaQuote = "\"";
        string nameQuote = "\"";
        if (SchemaToFind.IndexOf("\"") >= 0)
        {
            schemaQuote = "'";
        }
        if (NameToFind.IndexOf("\"") >= 0)
        {
            nameQuote = "'";
        }

        // The list element is the object's element name plus `S`. For example, an element name
        // `TABLE` gives `TABLES/TABLE[...]/COLUMNS/COLUMN` under the current connection.
        string strXPath = currentConnectionXPath + "/" + ObjToFind.VSCacheElementStr + "S/" + ObjToFind.VSCacheElementStr + "[" + ObjToFind.SchemaColumnName + "=" + schemaQuote + SchemaToFind + schemaQuote + " and " + ObjToFind.NameColumnName + "=" + nameQuote + NameToFind + nameQuote + "]/COLUMNS/COLUMN";
        XmlNodeList columnNodes = domInstance.SelectNodes(strXPath);

        if (columnNodes.Count == 0)
        {
            return null;
        }
        return columnNodes[0].ParentNode.ParentNode.OuterXml;
    }

        /// <summary>
        /// Returns the path held in the matched object's caching-file attribute, but only when that
        /// file exists on disk. Otherwise it returns null.
        /// </summary>
        internal string getCachedObjectFilePath(VSDbProviderObjectBase ObjToFind, string SchemaToFind, string NameToFind, string reserved, string InstKey)
    {
        string filePath = null;
        string schemaQuote = "\"";
        string nameQuote = "\"";
        // The name is normalized by `ParseUserIdentifier` before the quote choice, so the quote
        // test sees the same text that goes into the XPath.
        NameToFind = SQLIdentifierFormatter.ParseUserIdentifier(NameToFind);

        if (SchemaToFind.IndexOf("\"") >= 0)
        {
            schemaQuote = "'";
        }
        if (NameToFind.IndexOf("\"") >= 0)
        {
            nameQuote = "'";
        }

        XmlNode schemaNode = findConnectionNode(InstKey);
        if (schemaNode == null)
        {
            return filePath;
        }

        // A dotted schema carries a module as its second part. For example, `S1.M1` searches
        // schema `S1`, and `M1` becomes a `MODULENAME` condition below. Any parts after the second
        // are not used.
        string[] schemaParts = SchemaToFind.Split(new char[] { '.' });
        SchemaToFind = schemaParts[0];
        string strXPath = ObjToFind.VSCacheElementStr + "S/" + ObjToFind.VSCacheElementStr + "[" + ObjToFind.SchemaColumnName + "=" + schemaQuote + SchemaToFind + schemaQuote + " and " + ObjToFind.NameColumnName + "=" + nameQuote + NameToFind + nameQuote;

        DataConn dc = ObjToFind.VsConnectionInst.DataConn;
        // The module condition is added only when the provider reports module support, a second
        // part exists, and that part is not the fixed marker string.
        if (dc.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported)
            && schemaParts.Length > 1
            && !"IGNOR_MODULE_IMPLEMENTATION_4NOW_LID014504".Equals(schemaParts[1]))
        {
            strXPath = strXPath + " and MODULENAME=" + nameQuote + schemaParts[1] + nameQuote;
        }
        // The predicate bracket is closed only here because the optional module condition above
        // has to sit inside it.
        strXPath += "]";

        XmlNode nodeFound = schemaNode.SelectSingleNode(strXPath);
        if (nodeFound == null)
        {
            return filePath;
        }

        XmlAttribute fileAttribute = nodeFound.Attributes[CacheElem.VSDB_DBOBJECT_CACHING_FILE.ToString()];
        if (fileAttribute == null)
        {
            return filePath;
        }
        // Both a non-empty value and an existing file are required, so a cached entry whose file
        // was removed reads as not cached.
        if (IBM.Data.Tools.db2vcxml.StringUtil.hasValue(fileAttribute.Value) && File.Exists(fileAttribute.Value))
        {
            filePath = fileAttribute.Value;
        }
        return filePath;
    }

        #endregion table

        #region proc

   /// <summary>
   /// Functions are matched on `FUNCNAME` and every other object type on `PROCNAME`. The parameter
   /// count is compared as an exact number, so overloads with different counts are told apart. For
   /// example, a count of 2 adds `PARM_COUNT=2` to the predicate.
   /// </summary>
   internal string getSpecificName(VSDbProviderObjectBase ObjToFind, string SchemaToFind, string ProcNameToFind, int parmCountToFind, string InstKey)
    {
        string specificName = null;
        string schemaQuote = "\"";
        string nameQuote = "\"";
        ProcNameToFind = SQLIdentifierFormatter.ParseUserIdentifier(ProcNameToFind);

        if (SchemaToFind.IndexOf("\"") >= 0)
        {
            schemaQuote = "'";
        }
        if (ProcNameToFind.IndexOf("\"") >= 0)
        {
            nameQuote = "'";
        }

        XmlNode schemaNode = findConnectionNode(InstKey);
        if (schemaNode == null)
        {
            return specificName;
        }

        string strXPath = null;
        if (ObjToFind.VSCacheElementStr.Equals(ObjectType.FUNCTION.ToString()))
        {
            strXPath = ObjToFind.VSCacheElementStr + "S/" + ObjToFind.VSCacheElementStr + "[" + ObjToFind.SchemaColumnName + "=" + schemaQuote + SchemaToFind + schemaQuote + " and FUNCNAME=" + nameQuote + ProcNameToFind + nameQuote + " and PARM_COUNT=" + parmCountToFind.ToString() + "]";
        }
        else
        {
            strXPath = ObjToFind.VSCacheElementStr + "S/" + ObjToFind.VSCacheElementStr + "[" + ObjToFind.SchemaColumnName + "=" + schemaQuote + SchemaToFind + schemaQuote + " and PROCNAME=" + nameQuote + ProcNameToFind + nameQuote + " and PARM_COUNT=" + parmCountToFind.ToString() + "]";
        }

        XmlNode nodeFound = schemaNode.SelectSingleNode(strXPath);
        if (nodeFound == null)
        {
            return specificName;
        }

        // An empty `SPECIFICNAME` element is treated the same as a missing one, and both return
        // null.
        XmlNode specificNameNode = nodeFound.SelectSingleNode("SPECIFICNAME");
        if (specificNameNode != null && IBM.Data.Tools.db2vcxml.StringUtil.hasValue(specificNameNode.InnerText))
        {
            specificName = specificNameNode.InnerText;
        }
        return specificName;
    }

   /// <summary>
   /// On every path the returned value is the name as normalized by `ParseUserIdentifier`,
   /// including when no connection node exists.
   /// </summary>
   internal string resolveProcName(VSDbProviderObjectBase ObjToFind, string SchemaToFind, string ProcNameToFind, string InstKey)
    {
        string schemaQuote = "\"";
        string nameQuote = "\"";
        ProcNameToFind = SQLIdentifierFormatter.ParseUserIdentifier(ProcNameToFind);

        if (SchemaToFind.IndexOf("\"") >= 0)
        {
            schemaQuote = "'";
        }
        if (ProcNameToFind.IndexOf("\"") >= 0)
        {
            nameQuote = "'";
        }

        XmlNode schemaNode = findConnectionNode(InstKey);
        if (schemaNode == null)
        {
            return ProcNameToFind;
        }

        string strXPath = ObjToFind.VSCacheElementStr + "S/" + ObjToFind.VSCacheElementStr + "[" + ObjToFind.SchemaColumnName + "=" + schemaQuote + SchemaToFind + schemaQuote + " and PROCNAME=" + nameQuote + ProcNameToFind + nameQuote + "]";
        XmlNode nodeFound = schemaNode.SelectSingleNode(strXPath);
        if (nodeFound != null)
        {
            nodeFound.SelectSingleNode("PROCNAME");
        }
        return ProcNameToFind;
    }

   /// <summary>
   /// This overload has no parameter-count condition. When several overloads share a schema and
   /// name, `SelectSingleNode` yields the first one in document order.
   /// </summary>
   internal string getSpecificName(VSDbProviderObjectBase ObjToFind, string SchemaToFind, string ProcNameToFind, string InstKey)
    {
        string specificName = null;
        string schemaQuote = "\"";
        string nameQuote = "\"";
        ProcNameToFind = SQLIdentifierFormatter.ParseUserIdentifier(ProcNameToFind);

        if (SchemaToFind.IndexOf("\"") >= 0)
        {
            schemaQuote = "'";
        }
        if (ProcNameToFind.IndexOf("\"") >= 0)
        {
            nameQuote = "'";
        }

        XmlNode schemaNode = findConnectionNode(InstKey);
        if (schemaNode == null)
        {
            return specificName;
        }

        string strXPath = ObjToFind.VSCacheElementStr + "S/" + ObjToFind.VSCacheElementStr + "[" + ObjToFind.SchemaColumnName + "=" + schemaQuote + SchemaToFind + schemaQuote + " and PROCNAME=" + nameQuote + ProcNameToFind + nameQuote + "]";
        XmlNode nodeFound = schemaNode.SelectSingleNode(strXPath);
        if (nodeFound == null)
        {
            return specificName;
        }

        XmlNode specificNameNode = nodeFound.SelectSingleNode("SPECIFICNAME");
        if (specificNameNode != null && IBM.Data.Tools.db2vcxml.StringUtil.hasValue(specificNameNode.InnerText))
        {
            specificName = specificNameNode.InnerText;
        }
        return specificName;
    }

   /// <summary>
   /// Works in reverse from the specific name to the procedure name. The `formatFlags` argument
   /// controls how the specific name is normalized before matching.
   /// </summary>
   internal string getProcNameBySpecificName(string SchemaToFind, string SpecificNameToFind, int parmCountToFind, string InstKey, FormatFlags formatFlags)
    {
        string procName = null;
        string schemaQuote = "\"";
        string nameQuote = "\"";
        SpecificNameToFind = SQLIdentifierFormatter.ParseUserIdentifier(SpecificNameToFind, formatFlags);

        if (SchemaToFind.IndexOf("\"") >= 0)
        {
            schemaQuote = "'";
        }
        if (SpecificNameToFind.IndexOf("\"") >= 0)
        {
            nameQuote = "'";
        }

        XmlNode schemaNode = findConnectionNode(InstKey);
        if (schemaNode == null)
        {
            return procName;
        }

        // The path is fixed to the procedure list and PROCSCHEMA, so this only searches procedure
        // entries, whatever object type the caller deals with.
        string strXPath = ObjectType.PROCEDURE + "S/" + ObjectType.PROCEDURE + "[PROCSCHEMA=" + schemaQuote + SchemaToFind + schemaQuote + " and SPECIFICNAME=" + nameQuote + SpecificNameToFind + nameQuote + "]";
        XmlNode nodeFound = schemaNode.SelectSingleNode(strXPath);
        if (nodeFound == null)
        {
            return procName;
        }

        XmlNode procNameNode = nodeFound.SelectSingleNode("PROCNAME");
        if (procNameNode != null && IBM.Data.Tools.db2vcxml.StringUtil.hasValue(procNameNode.InnerText))
        {
            procName = procNameNode.InnerText;
        }
        return procName;
    }

    #endregion proc

        #region folder

    /// <summary>
    /// Without a connection string the result is the shared base folder. With one, the result is a
    /// subfolder of `server_files` named after that connection string. Returns null when the
    /// application data location is empty or unavailable.
    /// </summary>
    internal string getCacheFolderPath(string connectionString)
    {
        string folderPath = FileUtil.getAppDataLocation();
        if (folderPath == null || folderPath.Length == 0)
        {
            return null;
        }

        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
        folderPath += "\\IBM";
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
        folderPath += "\\vsnet2005";
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }

        if (connectionString == null || connectionString.Length == 0)
        {
            return folderPath;
        }

        folderPath += "\\server_files";
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }

        // Password values are blanked before the string is used as a folder name. As a result, no
        // password text ends up in the path, and the same connection with different passwords maps
        // to one folder.
        DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
        builder.ConnectionString = connectionString;
        try
        {
            // If the builder rejects the lowercase key, the capitalized form is tried. A failure
            // of both is ignored, so the name is still built.
            builder["password"] = "";
        }
        catch
        {
            try
            {
                builder["Password"] = "";
            }
            catch
            {
            }
        }
        // `pwd` is only blanked when already present, so no empty `pwd` key is added to the folder
        // name.
        if (builder.ContainsKey("pwd"))
        {
            builder["pwd"] = "";
        }
        connectionString = builder.ConnectionString;
        string folderName = connectionString;
        // The name is rewritten in place so it can serve as a single folder name inside
        // `server_files`.
        FileUtil.fixNameToFileFriendly(ref folderName);
        folderPath = folderPath + "\\" + folderName;

        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
        return folderPath;
    }

        #endregion folder
}
}
