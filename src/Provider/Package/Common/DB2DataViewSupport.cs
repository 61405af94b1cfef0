/*
 * Builds the Data Explorer hierarchy XML for one connection. GetDataViews looks up a provider by
 * the connection's invariant name and falls back to the base views if there is none. Otherwise it
 * registers the connection with filter information. That information comes either from the
 * one-shot ProviderCommon.AddConnfilterOptions or from VSCache data keyed by the connection
 * string, and the connection may be pre-refreshed. It then edits the cached DefaultHierarchy text:
 * folders are hidden by flipping hideWhen attributes, and localized names go in through
 * ReplaceDisplayName. The edited text is parsed and returned as a rewound stream. Any failure
 * shows a message box, is traced, and yields null.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.Windows.Forms;
using System.IO;

using Microsoft.VisualStudio.Data;

using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.Provider.Package.Common
{
    /// <summary>
    /// This class is extended from Microsoft.VisualStudio.Data.DataViewSupport which provides a default set
    /// of mechanics for creating a data explorer tree view that includes the base control user interface, filter user interface, user interface hierarchy object, "Reset" object, and "Refresh" object.
    /// This class Configure FilterInfo and reads the XML file and populates the DataExplorer
    /// </summary>
    public sealed class DB2DataViewSupport : DataViewSupport
    {
        private string _xmlFile;
        private string _directory;
        private VSConnectionSupport _VSConnectionSupport;

        public DB2DataViewSupport(VSConnectionSupport connSupp, string xmlFile, string dir)
            : base(xmlFile, dir)
        {
            _VSConnectionSupport = connSupp;
            _xmlFile = xmlFile;
            _directory = dir;
        }

        /// <summary>
        /// Registers the connection with its filter information and builds the data view hierarchy.
        /// </summary>
        /// <returns>This method returns the stream which has the DataHierarchy for the respective database</returns>
        public override Stream GetDataViews()
        {
            // Assigned only in the provider branch, which is the only place it is used.
            IBM.Data.Tools.Provider.Common.VSConnection vsConn;
            // Filled from the user options; a pre-refresh also needs the connection to support
            // ProviderFeature.PreRefresh.
            bool afterConnection = false;
            IBM.Data.Tools.Provider.Common.FilterInfo fi = null;

            string connectionstring = null;
            string str = null;
            Stream dataViewStream = null;
            try
            {
                VSProvider vs;
                // A null provider means this invariant name has no provider here, so the base
                // implementation supplies the views.
                vs = (new VSProviderFactory()).CreateProvider(_VSConnectionSupport.InvariantName);

                if (vs == null)
                {
                    dataViewStream = base.GetDataViews();
                }
                else
                {
                    vsConn = vs.CreateConnection((DbConnection)_VSConnectionSupport.Connection);
                    IBM.Data.Tools.db2vcxml.UserOptions.getRefreshAfterConnection(out afterConnection);
                    // This is shared static state. A non-null value is registered for this
                    // connection and then cleared below, so a later call does not register it
                    // again.
                    fi = ProviderCommon.AddConnfilterOptions;

                    if (fi != null)
                    {
                        vsConn.AddConnection(fi);
                        IBM.Data.Tools.VSCache.Model.createMaster().initializeMEDirtyList(vsConn.GetConnGuid());
                        if (vsConn.IsFeatureSupported(ProviderFeature.PreRefresh) && afterConnection)
                        {
                            vsConn.PreRefresh();
                        }
                        ProviderCommon.AddConnfilterOptions = null;
                    }
                    else
                    {
                        // Copied into a local because it is passed by ref and may be changed
                        // before the cached filter lookup uses it.
                        connectionstring = vsConn.DbConnectionInst.ConnectionString;
                        if (ProviderCommon.PasswordHack != null && ProviderCommon.PasswordHack.Length != 0)
                        {
                            vsConn.FixConnectionStringHack(ProviderCommon.PasswordHack, ref connectionstring);
                        }
                        vsConn.SetFilterInfoFromVSCache(connectionstring);
                        // The cache lookup may leave ConnFilterInfo null. A default FilterInfo
                        // keeps AddConnection and the folder filtering below working.
                        if (vsConn.ConnFilterInfo == null)
                        {
                            vsConn.ConnFilterInfo = new IBM.Data.Tools.Provider.Common.FilterInfo();
                        }
                        if (ProviderCommon.PasswordHack != null && ProviderCommon.PasswordHack.Length != 0)
                        {
                            vsConn.ConnFilterInfo.PasswordHack = ProviderCommon.PasswordHack;
                        }
                        vsConn.AddConnection(vsConn.ConnFilterInfo);
                        // PasswordHack is cleared once it has been used, so it applies to this one
                        // connection only.
                        if (ProviderCommon.PasswordHack != null && ProviderCommon.PasswordHack.Length != 0)
                        {
                            ProviderCommon.PasswordHack = null;
                        }
                        fi = vsConn.ConnFilterInfo;
                        // Unlike the branch above, a cached connection is pre-refreshed only when
                        // its filter also asks for RefreshOnIDELoad.
                        if (vsConn.ConnFilterInfo.RefreshOnIDELoad
                            && vsConn.IsFeatureSupported(ProviderFeature.PreRefresh) && afterConnection)
                        {
                            vsConn.PreRefresh();
                        }
                    }

                    // The hierarchy is cached as raw text, and both null and empty count as not
                    // loaded, so each call edits its own copy of the string.
                    if (ExtensionManagerBase.DefaultHierarchyXml == null || ExtensionManagerBase.DefaultHierarchyXml.Length == 0)
                    {
                        str = ExtensionUtil.GetMetaDataAsStr(System.Reflection.Assembly.GetExecutingAssembly(), "IBM.Data.Tools.Provider.Common.Extension", "DefaultHierarchy");
                        ExtensionManagerBase.DefaultHierarchyXml = str;
                    }
                    else
                    {
                        str = ExtensionManagerBase.DefaultHierarchyXml;
                    }

                    // Hide the folders the user has switched off in the filter options
                    if (fi != null && fi.FolderOptions != null)
                    {
                        // Only the first table is read. Column 0 is a visibility flag, and rows
                        // where it is true are skipped. Column 1 is a folder name whose spaces are
                        // removed to form the node id: "XML Schema Repository" becomes
                        // "XMLSchemaRepository", which is then mapped to "XmlSchemas".
                        foreach (DataRow row in fi.FolderOptions.Tables[0].Rows)
                        {
                            if (Convert.ToBoolean(row[0]))
                            {
                                continue;
                            }
                            string nodeId = null;
                            foreach (string part in row[1].ToString().Split(new char[] { ' ' }))
                            {
                                nodeId += part;
                            }
                            if (string.Compare(nodeId, "XMLSchemaRepository") == 0)
                            {
                                nodeId = "XmlSchemas";
                            }
                            // The replacement is plain text. It only matches nodes written with
                            // exactly this attribute order and spacing whose hideWhen is still
                            // false, so any other node is left unchanged.
                            str = str.Replace("StaticNode nid=\"" + nodeId + "\" hideWhen=\"false\"",
                                              "StaticNode nid=\"" + nodeId + "\" hideWhen=\"true\"");
                        }
                    }

                    // XML schemas are hidden whenever the connection lacks the XML feature,
                    // whatever the filter says.
                    if (!vsConn.IsXMLFeatureSupported())
                    {
                        str = str.Replace("StaticNode nid=\"XmlSchemas\" hideWhen=\"false\"",
                                          "StaticNode nid=\"XmlSchemas\" hideWhen=\"true\"");
                    }

                    str = ReplaceDisplayName(str, "Tables", "TABLES");
                    str = ReplaceDisplayName(str, "Views", "VIEWS");
                    str = ReplaceDisplayName(str, "Procedures", "PROCEDURES");
                    str = ReplaceDisplayName(str, "Functions", "FUNCTIONS");
                    str = ReplaceDisplayName(str, "WebServices", "WEBSERVICES");

                    if (!vsConn.IsWSSupported())
                    {
                        str = str.Replace("StaticNode nid=\"WebServices\" hideWhen=\"false\"",
                                          "StaticNode nid=\"WebServices\" hideWhen=\"true\"");
                    }

                    str = ReplaceDisplayName(str, "XmlSchemas", "XMLSCHEMAS");
                    // Here the resource name and the string key differ: "Result Sets" is looked up
                    // under "ResultsetsStr".
                    str = ReplaceDisplayName(str, "Result Sets", "ResultsetsStr");
                    str = ReplaceDisplayName(str, "Versions", "Versions");

                    XmlDocument doc = new XmlDocument();
                    // Parsing the edited text means malformed XML throws here and is handled by
                    // the catch, instead of a bad stream being returned.
                    doc.LoadXml(str);
                    MemoryStream ms = new MemoryStream();
                    doc.Save(ms);
                    // Rewound so the caller reads from the start, not from the end where Save left
                    // it.
                    ms.Position = 0;
                    dataViewStream = ms;
                }

            }
            catch (Exception e)
            {
                // A CreateConnectionException gets its own message resource, and every other
                // exception gets the general add-connection message.
                if (!(e is CreateConnectionException))
                {
                    MessageBox.Show(CNLS.loadString("AddConnError"), CNLS.loadString("GeneralError"));
                }
                else
                {
                    MessageBox.Show(CNLS.loadString("AddConnErrorDbStop"), CNLS.loadString("GeneralError"));
                }
                // The exception is not rethrown. dataViewStream is set only as the last step of
                // each branch, so the caller receives null.
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_DB2DataViewSupport_GetDataViews, 1, e.StackTrace);
            }
            return dataViewStream;
        }

        /// <summary>
        /// Replaces every exact occurrence of DisplayName resource="resource" with the string CNLS
        /// loads for key. For example, resource "Tables" with key "TABLES" puts the localized
        /// TABLES text inside the same attribute.
        /// </summary>
        private static string ReplaceDisplayName(string xml, string resource, string key)
        {
            return xml.Replace("DisplayName resource=\"" + resource + "\"",
                               "DisplayName resource=\"" + CNLS.loadString(key) + "\"");
        }
    } // class
} // namespace
