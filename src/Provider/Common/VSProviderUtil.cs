/*
 * Static helpers that turn cached XML strings into DataTables, Visual Studio data readers and
 * FilterInfo objects, strip passwords and user ids from connection elements of a cache document,
 * build localized privilege choice lists, list this machine's Windows users and groups as XML, and
 * wrap DDL text in script option comments with the user's statement separator. Null or empty input
 * throws ArgumentException, while parse and conversion failures are wrapped in VSCacheException or
 * VSProviderException. GetDataReaderFromXmlStr builds its reader on top of
 * GetVSDataTableFromXmlStr, and the three DDL helpers each read the separator option themselves
 * and fall back to "@". The class holds no state of its own.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Data;
using System.ComponentModel.Design.Serialization;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.db2vcxml;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using System.DirectoryServices;
using System.Xml;

namespace IBM.Data.Tools.Provider.Common
{
    public class VSProviderUtil
    {
        /// <summary>
        /// The class has only static members, so an instance carries nothing.
        /// </summary>
        public VSProviderUtil() { }

        ///<summary>Returns the VSDataTable from xmlStr.</summary>
        public static DataTable GetVSDataTableFromXmlStr(string xmlStr)
        {
            DataTable dt;
            XmlNode savedNode;


            ///<remark>Return dt if not empty</remark>
            if (xmlStr == null || xmlStr.Length == 0)
            {
                // Null and empty input both stop here, before any XML parsing happens.
                throw new System.ArgumentException("GetDataTableFromXmlStr");
            }
            else
            {
                dt = null;
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // With no resolver, LoadXml does not fetch external DTDs or entities named in
                    // the input.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(xmlStr);

                    ///<remark>remove any xmlns attributes</remark>
                    xmlDoc.DocumentElement.Attributes.RemoveAll();

                    /// <remark>Remove the ROW child node of xmlDoc </remark>
                    XmlNode xmlNode = xmlDoc.DocumentElement.FirstChild;

                    // For each child of the root element, the first direct child element named by
                    // CacheElem.ROW is emptied; RemoveAll drops its attributes and children but
                    // leaves the element in place. For example, <T><ROW a="1"><X/></ROW></T>
                    // becomes <T><ROW/></T>, and any later ROW siblings under the same parent are
                    // left as they were.
                    while (xmlNode != null)
                    {
                        string rowStr = CacheElem.ROW.ToString();
                        // A bare name as the XPath matches only direct child elements, and
                        // SelectSingleNode returns only the first match.
                        savedNode = xmlNode.SelectSingleNode(rowStr);
                        if (savedNode != null)
                        {
                            savedNode.RemoveAll();
                        }
                        xmlNode = xmlNode.NextSibling;
                    }
                    // The edited tree is written back out as UTF-8 text so that DataSet.ReadXml
                    // can infer a schema and load rows from it, since no schema is supplied.
                    byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(xmlDoc.DocumentElement.OuterXml);
                    MemoryStream memStream = new MemoryStream(byteArray);
                    DataSet ds = new DataSet();
                    ds.ReadXml(memStream);
                    memStream.Close();

                    // Only the first inferred table is returned and any others are dropped. When
                    // inference yields no tables, an empty DataTable with no columns comes back
                    // instead of null.
                    if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                    {
                        dt = ds.Tables[0];
                    }
                    else
                    {
                        dt = new DataTable();
                    }
                }
                catch (Exception ex)
                {
                    // Any load, XPath or ReadXml failure ends here, and the full input string is
                    // placed in the message.
                    throw new VSCacheException("GetDataSetFromXmlStr failed:" + xmlStr, ex);
                }

                if (dt == null)
                {
                    throw new VSCacheException("GetDataTableFromXmlStr failed:" + xmlStr);
                }
            }

            return dt;
        }


        /// <summary>Returns VSDataReader from xmlStr.</summary>
        public static Microsoft.VisualStudio.Data.DataReader GetDataReaderFromXmlStr(string xmlStr)
        {
            Microsoft.VisualStudio.Data.AdoDotNet.AdoDotNetDataTableReader dr;

            ///<remark>Return dr if not empty</remark>
            if (xmlStr == null || xmlStr.Length == 0)
            {
                throw new System.ArgumentException("GetDataReaderFromXmlStr");
            }
            else
            {
                try
                {
                    // A VSCacheException from the table builder is caught below and wrapped again,
                    // so callers of this method see only VSProviderException.
                    DataTable dt = GetVSDataTableFromXmlStr(xmlStr);
                    dr = new AdoDotNetDataTableReader(dt);
                }
                catch (Exception ex)
                {
                    throw new VSProviderException("GetDataReaderFromXmlStr failed:" + xmlStr, ex);
                }

            }
            return dr;
        }


        /// <summary>
        /// Matches GetDataReader, except that this method keeps the caught exception as the inner
        /// exception, whereas GetDataReader folds its text into the message.
        /// </summary>
        public static Microsoft.VisualStudio.Data.DataReader GetVSDataReaderFromDataTable(DataTable dt)
        {
            Microsoft.VisualStudio.Data.AdoDotNet.AdoDotNetDataTableReader dr;

            if (dt == null)
            {
                throw new System.ArgumentException("GetVSDataReaderFromDataTable");
            }
            else
            {
                try
                {
                    dr = new Microsoft.VisualStudio.Data.AdoDotNet.AdoDotNetDataTableReader(dt);
                }
                catch (Exception ex)
                {
                    throw new VSProviderException("GetVSDataReaderFromDataTable failed:", ex);
                }
            }
            return dr;
        }


        ///<summary>Returns the FilterInfo from filterInfoStr.</summary>
        public static FilterInfo GetVSFilterInfoFromStr(string filterInfoStr)
        {
            FilterInfo filterInfo;

            ///<remark>Return filterInfo if not empty</remark>
            if (filterInfoStr == null || filterInfoStr.Length == 0)
            {
                throw new System.ArgumentException("GetVSFilterInfoFromStr");
            }
            else
            {
                // The entry trace is written only when a trace switch exists for this component.
                if (VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon) != null)
                {
                    VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
                }

                filterInfo = null;
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(filterInfoStr);
                    // This path matches only a root element named Filter; any other root gives a
                    // null node, and the outcome then depends on XmlObjectUtil.CreateObject,
                    // ending in either the catch block or the null check below.
                    XmlNode xmlNode = xmlDoc.SelectSingleNode("Filter");
                    // The object is created from a type name string. The "as" cast yields null
                    // when the result is some other type, and the null check below turns that into
                    // a VSCacheException.
                    Object o = XmlObjectUtil.CreateObject(xmlNode, "IBM.Data.Tools.Provider.Common.FilterInfo");
                    filterInfo = o as FilterInfo;
                }
                catch (Exception ex)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Could not convert from filterStr to FilterInfo");
                    // Probe 1 marks a conversion exception, while probe 2 below marks a conversion
                    // that returned no FilterInfo.
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderUtil_GetVSFilterInfoFromStr, 1, ex.StackTrace);

                    throw new VSCacheException("Could not convert from filterStr to FilterInfo", ex);

                }

                if (filterInfo == null)
                {
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderUtil_GetVSFilterInfoFromStr, 2, "FilterInfo is null");

                    throw new VSCacheException("FilterInfo is null");
                }

            }

            return filterInfo;
        }

        public static Microsoft.VisualStudio.Data.DataReader GetDataReader(DataTable dt)
        {
            Microsoft.VisualStudio.Data.AdoDotNet.AdoDotNetDataTableReader dr;

            if (dt == null)
            {
                throw new System.ArgumentException("GetDataReader");
            }
            else
            {
                try
                {
                    dr = new Microsoft.VisualStudio.Data.AdoDotNet.AdoDotNetDataTableReader(dt);
                }
                catch (Exception ex)
                {
                    throw new VSProviderException("GetDataReader failed:" + ex);
                }
            }
            return dr;
        }

        /// <summary>
        /// Returns the text from "ToolsOptions" up to the next semicolon, or to the end of the
        /// string. If the string has no such key, the whole input comes back without its password.
        /// For example, "A=1;ToolsOptions=x;B=2" gives "ToolsOptions=x".
        /// </summary>
        public static string GetConnGuidFromConnStr(string connStr)
        {
            string retVal = null;
            if (connStr == null || connStr.Length == 0)
            {
                throw new System.ArgumentException("GetConnGuidFromConnStr");
            }
            else
            {
                // This password-stripped copy is returned only when the key is absent. When the
                // key is found, the substring is cut from the unmodified input instead.
                retVal = XMLHandler.setPassword(connStr, null);
                int pos = connStr.IndexOf("ToolsOptions", StringComparison.OrdinalIgnoreCase);
                if (pos >= 0)
                {
                    int endPos = connStr.Length;
                    // The semicolon search starts after the key, and the match is
                    // case-insensitive. For example, "Db=X;toolsoptions=abc" has no later
                    // semicolon, so the text runs to the end and "toolsoptions=abc" comes back as
                    // written.
                    int pos2 = connStr.IndexOf(";", pos + 1);
                    if (pos2 > 0)
                    {
                        endPos = pos2;
                    }
                    retVal = connStr.Substring(pos, endPos - pos);
                }
            }
            return retVal;
        }


        /// <summary>
        /// Returns true only when xmlDoc is non-null and every connection node is processed, and
        /// false for a null document or any exception. After a mid-loop exception, edits already
        /// made to the document stay in place. The passwords output always begins with the line
        /// "dummypassword", then one line per connection that has both an alias and a password.
        /// </summary>
        internal static bool removePasswords(VSConnection conn, ref XmlDocument xmlDoc, out string passwords)
        {
            bool retVal = false;

            if (conn == null)
            {
                throw new System.ArgumentException("removePasswords");
            }
            else
            {
                retVal = false;
                passwords = "dummypassword" + "\n";

                // Builds the relative XPath "CONNS/CONN" from the enum name, which selects CONN
                // elements under a root element named CONNS.
                string xmlConn = CacheElem.CONN.ToString()+"S/"+CacheElem.CONN.ToString();

                string connectionStr;
                bool isToRemove = true;
                // The out call overwrites the initial true. When it reports true, each alias is
                // written with its password as "alias;password". When it reports false, only
                // "alias;" is written, and user ids are blanked as well.
                QueryStmt.isRemoveAllPassword(out isToRemove);

                try
                {
                    if (xmlDoc != null)
                    {
                        XmlNodeList xmlNodeList = xmlDoc.SelectNodes(xmlConn);

                        foreach (XmlNode xmlNode in xmlNodeList)
                        {
                            if (xmlNode == null)
                            {
                                continue;
                            }

                            XmlAttribute pwdAtt = xmlNode.Attributes[CacheElem.PASSWORD.ToString()];
                            XmlAttribute connAliasAtt = xmlNode.Attributes[CacheElem.CONNNAME.ToString()];
                            XmlAttribute connAtt = xmlNode.Attributes[CacheElem.CONNSTR.ToString()];
                            // Only connection elements carrying both PASSWORD and CONNNAME
                            // attributes are changed here. The password attribute is emptied, and
                            // the connection string is handed to conn.RemovePasswords, which may
                            // rewrite it through the ref parameter before it is stored back.
                            if (pwdAtt != null && connAliasAtt != null)
                            {
                                if (isToRemove == true)
                                {
                                    passwords += connAliasAtt.Value + ";" + pwdAtt.Value + "\n";
                                }
                                else
                                {
                                    passwords += connAliasAtt.Value + ";\n";
                                }

                                pwdAtt.Value = "";
                                connectionStr = connAtt.Value;
                                conn.RemovePasswords(ref connectionStr);
                                connAtt.Value = connectionStr;
                            }

                            // In this mode the USERID attribute is emptied, and CONNSTR is cut at
                            // the first case-sensitive ";user" found after index 0. For example,
                            // "db=X;user=u;pwd=p" becomes "db=X", while a string starting with
                            // ";user" is left whole.
                            if (isToRemove == false)
                            {
                                XmlAttribute userAtt = xmlNode.Attributes[CacheElem.USERID.ToString()];
                                connAtt = xmlNode.Attributes[CacheElem.CONNSTR.ToString()];
                                if (userAtt != null && connAtt != null)
                                {
                                    userAtt.Value = "";

                                    string connStr = connAtt.Value;
                                    int index = connStr.IndexOf(";user");
                                    if ((index > 0))
                                    {
                                        connStr = connStr.Substring(0, index);
                                        connAtt.Value = connStr;
                                    }
                                }
                            }
                        }
                        retVal = true;
                    }
                }
                catch (Exception)
                {
                    retVal = false;
                }
            }
            return retVal;
        }


        /// <summary>
        /// Strings are loaded in a fixed order, so Yes is at index 0 and No at index 1.
        /// </summary>
        public static System.Collections.ArrayList GetYesNoPrivilegeList()
        {
            ArrayList retVal = new ArrayList();
            retVal.Add(CNLS.loadString("PRIVILEGE_YES"));
            retVal.Add(CNLS.loadString("PRIVILEGE_NO"));

            return retVal;
        }

        /// <summary>
        /// The order is Yes, No, then Grant, at indexes 0, 1 and 2.
        /// </summary>
        public static System.Collections.ArrayList GetYesNoGrantPrivilegeList()
        {
            ArrayList retVal = new ArrayList();
            retVal.Add(CNLS.loadString("PRIVILEGE_YES"));
            
            retVal.Add(CNLS.loadString("PRIVILEGE_NO"));
            retVal.Add(CNLS.loadString("PRIVILEGE_GRANT"));
            return retVal;
        }
        /// <summary>
        /// The order is Yes, then Grant, with no No entry.
        /// </summary>
        public static System.Collections.ArrayList GetYesGrantPrivilegeList()
        {
            ArrayList retVal = new ArrayList();
            retVal.Add(CNLS.loadString("PRIVILEGE_YES"));
            retVal.Add(CNLS.loadString("PRIVILEGE_GRANT")); 
            return retVal;
        }
        
        /// <summary>
        /// Return a list of Windows users and groups in an xml file.
        /// The structure is <WINDOWSUSERSANDGROUPS>
        ///                 <USERS>
        ///                 <USER>....</USER>
        ///                 </USERS>
        ///                 <GROUPS>
        ///                 <GROUP>....</GROUP>
        ///                 </GROUPS>
        ///                 </WINDOWSUSERSANDGROUPS>
        /// </summary>
        /// <returns></returns>
        public static string GetListOfWindowsUsersAndGroups()
        {
            string s = null;

            System.IO.StringWriter sw = new System.IO.StringWriter();
            System.Xml.XmlTextWriter tx = new System.Xml.XmlTextWriter(sw);
            ArrayList users = new ArrayList();
            ArrayList groups = new ArrayList();

            // The root element is opened before the try block, so a directory failure returns null
            // rather than partial XML.
            tx.WriteStartElement("WINDOWSUSERSANDGROUPS");

            // The WinNT path names the user's domain and this machine, so the enumeration lists
            // the accounts held on this machine.
            DirectoryEntry mdt = new DirectoryEntry();
            mdt.Path = "WinNT://" + Environment.UserDomainName
                     + "/" + Environment.MachineName;

            try
            {
                // Only children whose schema class is exactly "User" or "Group" (a case-sensitive
                // match) are kept, and all other entries are skipped.
                foreach (DirectoryEntry entry in mdt.Children)
                {
                    if (entry.SchemaClassName.Equals("User"))
                    {
                        users.Add(entry.Name);
                    }
                    else if (entry.SchemaClassName.Equals("Group"))
                    {
                        groups.Add(entry.Name);
                    }
                }
                tx.WriteStartElement("USERS");
                for (int index = 0; index < users.Count; index++)
                {
                    tx.WriteElementString("USER", users[index].ToString());
                }
                tx.WriteEndElement();
                tx.WriteStartElement("GROUPS");
                for (int index = 0; index < groups.Count; index++)
                {
                    tx.WriteElementString("GROUP", groups[index].ToString());
                }
                tx.WriteEndElement();
                tx.WriteEndElement();
                // The string is taken only after the USERS, GROUPS and root elements are all
                // closed, so it is a complete document.
                s = sw.ToString();
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.AuthorizationView).TraceError, "Error in retrieving Windows Users and Groups");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderUtil_GetListOfWindowsUsersAndGroups, 1, ex.StackTrace);

                // On failure the error is traced, and null is returned rather than an empty list.
                s = null;
            }
            return s;
        }



        /// <summary>
        /// With the default separator, the result is -- &lt;ScriptOptions
        /// statementSeparator="@"/&gt; followed by CRLF.
        /// </summary>
        public static string GenerateSeparatorStatement()
        {
            string statementSeparator;
            // The fallback "@" is used whenever the option cannot be read.
            if (UserOptions.getStatementSeparator(out statementSeparator) == false)
            {
                statementSeparator = "@";
            }
            string SeparatorStatement = "-- <ScriptOptions statementSeparator=\"" + statementSeparator + "\"/>";
                SeparatorStatement += "\r\n";
            return SeparatorStatement;
        }

        /// <summary>
        /// With separator "@" and "DROP TABLE T", the result is five lines: the errors-off comment,
        /// "@", "DROP TABLE T", "@" and the errors-on comment, each ending in CRLF. Script errors
        /// from the DROP are thus switched off and then back on.
        /// </summary>
        public static string GenerateDrop(string dropDDL)
        {
            string statementSeparator;
            if (UserOptions.getStatementSeparator(out statementSeparator) == false)
            {
                statementSeparator = "@";
            }
            string retVal = "-- <ScriptOptions errors=\"off\"/>";
            retVal = retVal + "\r\n" + statementSeparator + "\r\n";
                retVal += dropDDL;
                retVal = retVal + "\r\n" + statementSeparator + "\r\n";
                retVal += "-- <ScriptOptions errors=\"on\"/>";
                retVal += "\r\n";

            return retVal;
        }

        /// <summary>
        /// The result begins with CRLF and the separator, then CRLF, the DDL, CRLF, the separator
        /// and CRLF. The separator therefore stands on its own line both before and after the
        /// statement.
        /// </summary>
        public static string GenerateCreate(string createDDL)
        {
            string statementSeparator;
            if (UserOptions.getStatementSeparator(out statementSeparator) == false)
            {
                statementSeparator="@";
            }
            string retVal = null;
            retVal = "\r\n" + statementSeparator + "\r\n";
                retVal += createDDL;
                retVal = retVal + "\r\n" + statementSeparator + "\r\n";

            return retVal;
        }

    }
}
