/*
 * Reads and writes cache entries for database objects held in the XML document domInstance, mostly
 * under the current connection path. Lookups build XPath queries from a plural container and
 * element, such as TABLES/TABLE, plus predicates on the parent and child names, choosing the quote
 * character for each name. The cacheDBObjectDetails overloads find such an entry, write the
 * object's TEXT from a DataSet into a new uniquely named file under serverFilesPath, and record
 * that path in the entry's filename attribute. getDBObjectFilename later returns that path while
 * the file still exists. The remaining methods list connection names and map type names to
 * ObjectType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using IBM.Data.Tools.db2vcxml;

namespace IBM.Data.Tools.VSCache
{
    //Utility class for cache related operations
    public partial class CacheUtil
    {
        /// <summary>
        /// Method to get the text of the CreateStmt for the specified element name
        /// </summary>
        internal string getCreateStmtText(string sElemname)
        {
            XmlNode pnode = null;
            string sStmt;
            sStmt = null;
            // sStmt stays null when findConnectionNode finds no node; otherwise the value of that
            // node's Filename attribute is returned as it is.
            pnode = this.findConnectionNode(sElemname);
            if (pnode != null)
                sStmt = pnode.Attributes[CacheElem.Filename.ToString()].Value;
            return sStmt;
        }
        /// <summary>
        /// Method to get the procedure schema for the specified specific name
        /// within the specified cached object
        /// </summary>
        internal string getProcedureSchema(string sSpecificName, string sObjectName)
        {
            XmlNode pnode = null, pspNode = null, pschemaNode = null;
            string sResult, sDummyChar;
            string[] sHelper;

            sResult = null;
            // An XPath 1.0 string literal cannot contain its own delimiter, so a specific name
            // that holds a double quote is wrapped in single quotes instead; for example SQL"1
            // becomes 'SQL"1'.
            sDummyChar = "\"";
            if (sSpecificName.IndexOf("\"") >= 0)
            {
                sDummyChar = "'";
            }
            pnode = this.findConnectionNode(sObjectName);
            if (pnode != null)
            {
                // Builds, for example, PROCEDURES/PROCEDURE[SPECIFICNAME="SQL123"] relative to the
                // connection node, where the procedure list is cached.
                sHelper = new string[] { ObjectType.PROCEDURE + "S/" + ObjectType.PROCEDURE + "[SPECIFICNAME=", sDummyChar, sSpecificName, sDummyChar, "]" };
                // SelectSingleNode returns the first matching PROCEDURE, so if specific names are
                // duplicated, the earliest one in document order wins.
                pspNode = pnode.SelectSingleNode(String.Concat(sHelper));
                if (pspNode != null)
                {
                    // The result is the text of the PROCSCHEMA child; it is null if the connection
                    // node, the procedure or that child is absent.
                    pschemaNode = pspNode.SelectSingleNode("PROCSCHEMA");
                    if (pschemaNode != null)
                        sResult = pschemaNode.InnerText;
                }
            }
            return sResult;
        }

        //A wrapper method for cache access methods
        internal string getDBObjectFilename(ObjectType objtype, string ParentName, string ChildName, PlatformAdaptor platformAdaptor)
        {
            XmlNode pnode;
            XmlAttribute pattr;
            string sResult, sState, sName, sCHar1, tbParentName, tbChildName;
            string[] sHelper;
            sResult = null;
            // For Informix, the adaptor's state is restored from the state serialized on the
            // current connection node before the column names are resolved; with no node or no
            // state, the adaptor is left unchanged.
            if (platformAdaptor.getDatabaseType() == DbPlatformName.Informix)
            {
                pnode = domInstance.SelectSingleNode(this.currentConnectionXPath);
                sState = null;
                if (pnode != null)
                    sState = XmlUtil.getSerializedState(pnode);
                if (sState != null)
                    platformAdaptor.setCurrentState(XmlUtil.unserialize(sState));
            }
            // Maps the object type and platform to the element names that hold the parent and
            // child names; these become the two predicate keys below.
            getObjectColumnForPlatform(objtype, platformAdaptor.getDatabaseType(), out tbParentName, out tbChildName);
            sName = "\""; sCHar1 = "\"";
            // Each name gets its own delimiter: single quotes if it contains a double quote,
            // otherwise double quotes.
            if (ParentName.IndexOf("\"") >= 0)
            {
                sName = "'";
            }
            if (ChildName.IndexOf("\"") >= 0)
            {
                sCHar1 = "'";
            }
            // For a TABLE with parent S1 and child T1 this yields
            // currentConnectionXPath/TABLES/TABLE[p="S1" and c="T1"], where p and c are the names
            // returned by getObjectColumnForPlatform.
            sHelper = new string[] { this.currentConnectionXPath, "/", objtype.ToString() 
                ,"S/",objtype.ToString(),"[", tbParentName, "=",sName, ParentName, sName," and ", tbChildName
                ,"=", sCHar1, ChildName, sCHar1 + "]"};
            pnode = domInstance.SelectSingleNode(String.Concat(sHelper));
            if (pnode != null)
            {
                pattr = pnode.Attributes[CacheElem.filename.ToString()];
                // A recorded path counts only if it is non-empty and the file still exists on
                // disk; a stale entry gives null, the same as having no entry.
                if (pattr != null && StringUtil.hasValue(pattr.Value) && File.Exists(pattr.Value))
                {
                    sResult = pattr.Value;
                }
            }
            return sResult;
        }
        /// <summary>
        /// Method to save a cache entry for information fetched for DB objects other 
        /// than package and procedure in the defined cache file
        /// </summary>
        internal string cacheDBObjectDetails(DataSet dsSrc, ObjectType objtype, string sParentName, string sChildname)
        {
            XmlNode pnode;
            XmlAttribute pattr;
            string sCHar, spathwithname;
            FileStream fs;
            string sResult;
            sResult = null;
            try
            {
                // A null DataSet, or one whose XML is empty, leaves the result null and writes
                // nothing.
                if (dsSrc != null)
                {
                    string sData = dsSrc.GetXml();
                    if (StringUtil.hasValue(sData))
                    {
                        DbPlatformName dbplat;
                        string tbParentName, tbChildName, sCHar1, sName;
                        tbParentName = tbChildName = null;
                        // The platform is fixed to UDB here, so the column names and the XPath for
                        // the text below are resolved for that platform.
                        dbplat = DbPlatformName.UDB;
                        getObjectColumnForPlatform(objtype, dbplat, out tbParentName, out tbChildName);
                        sName = sCHar1 = "\"";
                        if (sParentName.IndexOf("\"") >= 0)
                        {
                            sName = "'";
                        }
                        if (sChildname.IndexOf("\"") >= 0)
                        {
                            sCHar1 = "'";
                        }
                        string[] sCharHelper = new string[] { this.currentConnectionXPath, "/", objtype.ToString() 
                                    ,"S/",objtype.ToString(),"[", tbParentName,"=",sName,sParentName,sName," and ", tbChildName
                                    ,"=", sCHar1, sChildname, sCHar1 + "]" };
                        pnode = domInstance.SelectSingleNode(String.Concat(sCharHelper));
                        // Only an existing cache entry is updated; if the object has no entry
                        // under the current connection, nothing is written and null is returned.
                        if (pnode == null)
                            return null;
                        // The filename attribute is created the first time the object is cached;
                        // it is appended before isCacheED runs, so a false result there still
                        // leaves an empty attribute on the node.
                        pattr = pnode.Attributes[CacheElem.filename.ToString()];
                        if (pattr == null)
                        {
                            pattr = domInstance.CreateAttribute(CacheElem.filename.ToString());
                            pnode.Attributes.Append(pattr);
                        }
                        if (!isCacheED(true))
                            return null;

                        string sExtension, sPrefix;
                        sExtension = "";
                        // PROCEDURE and FUNCTION get their own extensions; every other type gets
                        // an empty extension.
                        switch (objtype)
                        {
                            case ObjectType.PROCEDURE:
                                sExtension = CacheElem.procextn.ToString();
                                break;
                            case ObjectType.FUNCTION:
                                sExtension = CacheElem.funcextn.ToString();
                                break;
                            default:
                                break;
                        }
                        // For a TABLE with parent S1 and child T1, the prefix is S1.T1 and the
                        // folder is serverFilesPath\TABLES.
                        sPrefix = sParentName + "." + sChildname;
                        fs = null;
                        spathwithname = this.serverFilesPath + "\\" + objtype.ToString() + "S";
                        if (!Directory.Exists(spathwithname))
                            Directory.CreateDirectory(spathwithname);
                        // createUniqueFile opens a new file in that folder and hands back its
                        // stream; a null stream ends the method with null before the attribute
                        // value is set.
                        FileUtil.createUniqueFile(spathwithname, sPrefix, sExtension, out fs);
                        if (fs == null)
                            return null;

                        // The entry points at the new file before any content is written; an
                        // exception after this point returns null but leaves the attribute set to
                        // the new path.
                        pattr.Value = fs.Name;
                        StreamWriter sw;
                        sw = new StreamWriter(fs);
                        XmlDocument doc1;
                        doc1 = new XmlDocument();
                        // The DataSet XML is parsed with no resolver, so no external resources are
                        // fetched during parsing.
                        doc1.XmlResolver = null;
                        doc1.LoadXml(sData);
                        string sXPath;
                        if (dbplat == DbPlatformName.Oracle)
                            sXPath = "/NewDataSet/" + objtype.ToString() + "/CREATESTMT";
                        else
                            sXPath = "/NewDataSet/" + objtype.ToString() + "/TEXT";
                        // Only the first matching node's inner text is written; if no such node
                        // exists, the file is left empty but is still recorded and returned.
                        pnode = doc1.SelectSingleNode(sXPath);
                        if (pnode != null)
                        {
                            sCHar = pnode.InnerText;
                            sw.Write(sCHar);
                        }
                        // Closing the writer flushes the text to the stream; fs.Name can still be
                        // read after closing and is the path returned.
                        sw.Close();
                        fs.Close();
                        sResult = fs.Name;
                    }
                }
            }
            catch
            {
            }
            // Any exception inside the try returns null, because sResult is assigned only as the
            // last step.
            return sResult;

        }
        /// <summary>
        /// Method to save a cache entry for a routine in the defined cache file,
        /// naming the file after the given routine name
        /// </summary>
        internal string cacheDBObjectDetails(DataSet dsSrc, ObjectType objtype, string sParentName, string sChildname, string sRoutineName)
        {
            XmlNode pnode;
            XmlAttribute pattr;
            string sCHar, spathwithname;
            FileStream fs;
            string sResult;
            sResult = null;
            try
            {
                if (dsSrc != null)
                {
                    string sData = dsSrc.GetXml();
                    if (StringUtil.hasValue(sData))
                    {
                        DbPlatformName dbplat;
                        string tbParentName, tbChildName, sCHar1, sName;
                        tbParentName = tbChildName = null;
                        dbplat = DbPlatformName.UDB;
                        getObjectColumnForPlatform(objtype, dbplat, out tbParentName, out tbChildName);
                        sName = sCHar1 = "\"";
                        if (sParentName.IndexOf("\"") >= 0)
                        {
                            sName = "'";
                        }
                        if (sChildname.IndexOf("\"") >= 0)
                        {
                            sCHar1 = "'";
                        }
                        string[] sCharHelper = new string[] { this.currentConnectionXPath, "/", objtype.ToString() 
                                    ,"S/",objtype.ToString(),"[", tbParentName,"=",sName,sParentName,sName," and ", tbChildName
                                    ,"=", sCHar1, sChildname, sCHar1 + "]" };
                        // Uses the same entry lookup, attribute creation and isCacheED check as
                        // the four-argument overload; the two differ only in how the file is
                        // named.
                        pnode = domInstance.SelectSingleNode(String.Concat(sCharHelper));
                        if (pnode == null)
                            return null;
                        pattr = pnode.Attributes[CacheElem.filename.ToString()];
                        if (pattr == null)
                        {
                            pattr = domInstance.CreateAttribute(CacheElem.filename.ToString());
                            pnode.Attributes.Append(pattr);
                        }
                        if (!isCacheED(true))
                            return null;

                        string sExtension;
                        sExtension = "";
                        switch (objtype)
                        {
                            case ObjectType.PROCEDURE:
                                sExtension = CacheElem.procextn.ToString();
                                break;
                            case ObjectType.FUNCTION:
                                sExtension = CacheElem.funcextn.ToString();
                                break;
                            default:
                                break;
                        }
                        fs = null;
                        spathwithname = this.serverFilesPath + "\\" + objtype.ToString() + "S";
                        if (!Directory.Exists(spathwithname))
                            Directory.CreateDirectory(spathwithname);
                        // createUniqueFileRoutine names the file from sRoutineName and sChildname
                        // instead of the Parent.Child prefix; a null stream again ends the method
                        // with null.
                        FileUtil.createUniqueFileRoutine(spathwithname, sRoutineName, sChildname, sExtension, out fs);
                        if (fs == null)
                            return null;

                        // As in the other overload, the path is recorded before writing, so a
                        // later exception leaves the attribute set while the method returns null.
                        pattr.Value = fs.Name;
                        StreamWriter sw;
                        sw = new StreamWriter(fs);
                        XmlDocument doc1;
                        doc1 = new XmlDocument();
                        doc1.XmlResolver = null;
                        doc1.LoadXml(sData);
                        string sXPath;
                        if (dbplat == DbPlatformName.Oracle)
                            sXPath = "/NewDataSet/" + objtype.ToString() + "/CREATESTMT";
                        else
                            sXPath = "/NewDataSet/" + objtype.ToString() + "/TEXT";
                        pnode = doc1.SelectSingleNode(sXPath);
                        if (pnode != null)
                        {
                            sCHar = pnode.InnerText;
                            sw.Write(sCHar);
                        }
                        sw.Close();
                        fs.Close();
                        sResult = fs.Name;
                    }
                }
            }
            catch
            {
            }
            // Returns the path of the written file, or null on any early exit or exception.
            return sResult;

        }
        //Method to access the cached procedure node for the input cache file name
        internal XmlNode getProcedureNodeFromFilename(string sFilename)
        {
            XmlNode pnode, presult;
            string sCharHelper;
            presult = null;
            try
            {
                // A null or empty filename, and any exception thrown by the query, both give null.
                if (StringUtil.hasValue(sFilename))
                {
                    // Unlike the other lookups, this path starts at the root and connection
                    // elements rather than currentConnectionXPath, so it matches a procedure with
                    // that filename under any connection; the first one in document order is
                    // returned.
                    sCharHelper = CacheElem.root.ToString() + "/" + CacheElem.connection.ToString() + "/"
                        + ObjectType.PROCEDURE.ToString() + "S/" + ObjectType.PROCEDURE.ToString()
                        + "[@" + CacheElem.filename.ToString() + "=\"" + sFilename + "\"]";
                    pnode = domInstance.SelectSingleNode(sCharHelper);
                    if (pnode != null)
                    {
                        presult = pnode;
                    }
                }
            }
            catch
            {
            }
            return presult;

        }

        public ArrayList getAllConnectionNames()
        {
            string sConnections;
            ArrayList alResult;
            sConnections = getSerializedConnectionNames();
            alResult = null;
            // Returns null, not an empty list, when no serialized names are stored.
            if (sConnections != null && sConnections.Length != 0)
                alResult = XmlUtil.unserializeList(sConnections);
            return alResult;
        }

        public List<string> getAllVSConnectionNames()
        {
            // Always returns a list, empty when nothing is stored, and copies each name from the
            // unserialized ArrayList in order.
            List<string> lstResult = new List<string>();
            string sConnections = getSerializedConnectionNames();
            ArrayList alNames = null;
            if (sConnections != null && sConnections.Length != 0)
                alNames = XmlUtil.unserializeList(sConnections);
            if (alNames != null)
            {
                foreach (string sName in alNames)
                {
                    lstResult.Add(sName);
                }
            }
            return lstResult;
        }

        public void getObjectTypeFromString(string objectName, out ObjectType objectType)
        {
            // Matching is case-sensitive against the enum names, so "table" or an unrecognised
            // name leaves UNKNOWN; string.Compare accepts a null name without throwing, which also
            // leaves UNKNOWN.
            objectType = ObjectType.UNKNOWN;
            if (string.Compare(objectName, ObjectType.TABLE.ToString()) == 0)
                objectType = ObjectType.TABLE;
            if (string.Compare(objectName, ObjectType.VIEW.ToString()) == 0)
                objectType = ObjectType.VIEW;
            if (string.Compare(objectName, ObjectType.PROCEDURE.ToString()) == 0)
                objectType = ObjectType.PROCEDURE;
            if (string.Compare(objectName, ObjectType.FUNCTION.ToString()) == 0)
                objectType = ObjectType.FUNCTION;
        }

    }
}
