/*
 * Fetches the source text of stored routines for a provider object. Each GetRoutineSource overload
 * gets a task from the virtual getRoutineSourceTask factory, runs it synchronously, treats the
 * first element of the result list as a DataSet, and reads the text from the DataSet's XML. Two
 * overloads consult the shared cache model before or around the task; the other two skip it.
 * Exceptions are traced and rethrown as VSProviderException, while an empty result is only traced
 * and returned. On connections whose platform name is AS400, the versioned overload prepends a
 * CREATE PROCEDURE header built from the object's deep XML details.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;
using Microsoft.VisualStudio.Data;

using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.VSCache;

namespace IBM.Data.Tools.Provider.Common
{
    public partial class VSProviderObject<ObjectModelObject> : VSProviderObjectBase<ObjectModelObject> 
        where ObjectModelObject : IBM.Data.Tools.IBMObjects.IServerCore
    {
        public VSProviderObject(VSConnection vsConnection) :
            base(vsConnection)
        {
        }

        /// <summary>
        /// Every GetRoutineSource overload calls a factory like this one inside its try block.
        /// Without an override, the NotImplementedException here reaches callers wrapped in
        /// VSProviderException.
        /// </summary>
        protected virtual TaskGetRoutineSource getRoutineSourceTask(string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Used only by the versioned GetRoutineSource overload.
        /// </summary>
        protected virtual TaskGetRoutineSource getRoutineSourceTask(string schemaName, string uniqueName, string version)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This member and the ones below up to the region throw NotImplementedException in this
        /// class, so callers get a result only from an override.
        /// </summary>
        public virtual string GetSpecificName(string schemaName, string friendlyName, int noOfParams)
        {
            throw new NotImplementedException();
        }

        public virtual string GetSpecificName(string schemaName, string friendlyName)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetRunRoutineCmd(string schemaName, string specificName)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetRunRoutineCmd(string schemaName, string routineName, string specificName)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetDeriveResultSetRoutineCmd(string schemaName, string specificName)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetDeriveResultSetRoutineCmd(string schemaName, string routineName, string specificName)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetVersionRoutineCmd(string schemaName, string specificName)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetVersionRoutineCmd(string schemaName, string routineName, string specificName)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetDbObject(string schemaName, string uniqueName, string procId)
        {
            throw new NotImplementedException();
        }

        #region Stored Procedures
        /// <summary>
        /// Cache-first lookup: the task runs only when the cached text is null or empty. A fetched
        /// DataSet is passed to SetVSRoutineSource, whose return value becomes the result. If that
        /// is still empty, the text is read directly from the DataSet XML.
        /// </summary>
        public virtual string GetRoutineSource(string schemaName, string uniqueName, string friendlyName)
        {
            DataSet xmlDataset = null;
            string xmlRoutineSource;
            xmlRoutineSource = null;
            try
            {
                xmlRoutineSource = IBM.Data.Tools.VSCache.Model.createMaster().GetVSRoutineSource(this, schemaName, uniqueName, friendlyName);
                if (string.IsNullOrEmpty(xmlRoutineSource))
                {
                    TaskGetRoutineSource getRoutineSource = getRoutineSourceTask(schemaName, uniqueName);
                    String errmsg = null;
                    System.Collections.ArrayList a = getRoutineSource.RunSync(out errmsg); // Get the RRA
                    // The cast throws InvalidCastException if the first element is not a DataSet,
                    // and the catch below turns that into VSProviderException. A null element
                    // passes through the cast.
                    xmlDataset = (DataSet)a[0];
                    if (xmlDataset != null)
                    {
                        xmlRoutineSource = IBM.Data.Tools.VSCache.Model.createMaster().SetVSRoutineSource(this, schemaName, uniqueName, friendlyName, xmlDataset);
                    }
                    if (string.IsNullOrEmpty(xmlRoutineSource))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xmlDataset.GetXml());
                        // DataSet.GetXml nests one element per row, each holding column elements,
                        // so FirstChild.FirstChild is the first column of the first row. For
                        // example, a dataset element wrapping a row that holds a TEXT column
                        // element yields that TEXT content.
                        xmlRoutineSource = doc.DocumentElement.FirstChild.FirstChild.InnerText;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure along the way is written to both trace outputs and rethrown with the
                // schema and name in the message. This includes a missing task, a bad cast or an
                // absent XML node.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObject_GetRoutineSource, 7, e.Message);
                throw new VSProviderException("GetDataReaderDbObjectDetails failed: " + schemaName + ":" + uniqueName, e);
            }
            // An empty result is not treated as an error: it is traced and returned to the caller
            // as null or empty.
            if (string.IsNullOrEmpty(xmlRoutineSource))
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetRoutineSource returned null");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObject_GetRoutineSource, 8, "GetRoutineSource returned null");
            }
            return xmlRoutineSource;
        }

        /// <summary>
        /// Unlike the three-argument overload, this one always runs the task after the cache
        /// lookup. The cached text survives only when the task returns a null DataSet.
        /// </summary>
        public virtual string GetRoutineSource(string schemaName, string uniqueName, string friendlyName, bool is390conn)
        {
            DataSet xmlDataset = null;
            XmlDocument doc;
            string xmlRoutineSource;
            xmlRoutineSource = null;
            try
            {
                // The name is rewritten in place through ref, so the cache lookup, the task, the
                // cache store and the error message all see the formatted name.
                IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatSingleQuotedNameForObject(ref uniqueName);
                xmlRoutineSource = IBM.Data.Tools.VSCache.Model.createMaster().GetVSRoutineSource(this, schemaName, uniqueName, friendlyName);

                TaskGetRoutineSource getRoutineSource = getRoutineSourceTask(schemaName, uniqueName);
                string errmsg = null;
                ArrayList a = getRoutineSource.RunSync(out errmsg); // Get the RRA

                xmlDataset = (DataSet)a[0];

                if (xmlDataset != null)
                {
                    xmlRoutineSource = IBM.Data.Tools.VSCache.Model.createMaster().SetVSRoutineSource(this, schemaName, uniqueName, friendlyName, xmlDataset);
                }

                if (string.IsNullOrEmpty(xmlRoutineSource))
                {
                    doc = new XmlDocument();
                    doc.LoadXml(xmlDataset.GetXml());

                    // Each level is checked, so a document without rows or columns leaves the
                    // result empty instead of throwing.
                    if ((doc.DocumentElement != null) && (doc.DocumentElement.FirstChild != null) && (doc.DocumentElement.FirstChild.FirstChild != null))
                    {
                        xmlRoutineSource = doc.DocumentElement.FirstChild.FirstChild.InnerText;
                    }
                }
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObject_GetRoutineSource, 5, e.Message);
                throw new VSProviderException("GetDataReaderDbObjectDetails failed: " + schemaName + ":" + uniqueName, e);
            }
            if (string.IsNullOrEmpty(xmlRoutineSource))
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetRoutineSource returned null");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObject_GetRoutineSource, 6, "GetRoutineSource returned null");
            }
            return xmlRoutineSource;
        }

        /// <summary>
        /// Bypasses the cache entirely. The signature is given to the task where the other
        /// overloads pass the unique name, and the text is read straight from the first column of
        /// the first row.
        /// </summary>
        public virtual string GetRoutineSource(string schemaName, string signature)
        {
            DataSet xmlDataset = null;
            string xmlRoutineSource;
            try
            {
                TaskGetRoutineSource getRoutineSource = getRoutineSourceTask(schemaName, signature);
                string errmsg = null;
                ArrayList a = getRoutineSource.RunSync(out errmsg); // Get the RRA

                xmlDataset = (DataSet)a[0];

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlDataset.GetXml());
                xmlRoutineSource = doc.DocumentElement.FirstChild.FirstChild.InnerText;
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObject_GetRoutineSource, 3, e.Message);
                throw new VSProviderException("GetDataReaderDbObjectDetails failed: " + schemaName + ":" + signature, e);
            }
            if (string.IsNullOrEmpty(xmlRoutineSource))
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetRoutineSource returned null");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObject_GetRoutineSource, 4, "GetRoutineSource returned null");
            }
            return xmlRoutineSource;
        }

        /// <summary>
        /// Versioned fetch with no cache. A null or whitespace-only unique name falls back to the
        /// friendly name: uniqueName "  " with friendlyName "PROC1" sends PROC1 to the task.
        /// </summary>
        public virtual string GetRoutineSource(string schemaName, string uniqueName, string friendlyName, string version)
        {
            DataSet xmlDataset = null;
            string xmlRoutineSource;
            try
            {
                if (uniqueName == null || uniqueName.Trim().Length == 0)
                {
                    uniqueName = friendlyName;
                }

                TaskGetRoutineSource getRoutineSource = getRoutineSourceTask(schemaName, uniqueName, version);
                string errmsg = null;
                ArrayList a = getRoutineSource.RunSync(out errmsg); // Get the RRA

                xmlDataset = (DataSet)a[0];

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlDataset.GetXml());
                xmlRoutineSource = doc.DocumentElement.FirstChild.FirstChild.InnerText;

                // Quotes are stripped from both names first because GetSPAsCreateSQL adds its own
                // double quotes. Without stripping, a name like "S" would be emitted with doubled
                // quotes.
                if (VsConnectionInst.DataConn.DbPlatformName.Equals("AS400"))
                {
                    string createSQL = GetSPAsCreateSQL(schemaName.Replace("\"", "").Trim(), uniqueName.Replace("\"", "").Trim());
                    xmlRoutineSource = createSQL + xmlRoutineSource;
                }
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObject_GetRoutineSource, 1, e.Message);
                throw new VSProviderException("GetDataReaderDbObjectDetails failed: " + schemaName + ":" + uniqueName, e);
            }
            if (string.IsNullOrEmpty(xmlRoutineSource))
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetRoutineSource returned null");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObject_GetRoutineSource, 2, "GetRoutineSource returned null");
            }
            return xmlRoutineSource;
        }



        /// <summary>
        /// Builds a header such as CREATE PROCEDURE "S"."P"(IN "A" INTEGER, OUT "B" VARCHAR) ending
        /// in CRLF. Parameters come from NewDataSet/SP/COLUMNS/COLUMN in document order. If the SP
        /// node is missing, the list is empty, giving CREATE PROCEDURE "S"."P"().
        /// </summary>
        private string GetSPAsCreateSQL(string owner, string specificname)
        {
            string xmldet;
            string spcreatesql;
            string TYPENAME;
            String PARMNAME;
            String PARM_MODE;
            int i;
            XmlNodeList nl;

            xmldet = GetXmlDbObjectDetailsDeep(owner, specificname);
            spcreatesql = "CREATE PROCEDURE \"" + owner + "\".\"" + specificname + "\"(";
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmldet);
            XmlNode xmlSpNode = doc.SelectSingleNode("NewDataSet/SP");
            if (xmlSpNode != null)
            {
                #region Loop thorough each column
                // Get a node list of the column nodes
                nl = xmlSpNode.SelectNodes("COLUMNS/COLUMN");
                // i counts emitted parameters, so the comma separator is written only before the
                // second and later ones.
                i = 0;
                foreach (XmlNode node in nl)
                {
                    PARMNAME = GetChildNodeToString(node, "PARMNAME");

                    TYPENAME = this.ConvertFromDB2ToVSUDTMapping(GetChildNodeToString(node, "TYPENAME"));

                    PARM_MODE = GetChildNodeToString(node, "PARM_MODE");

                    // Append to buffer
                    if (i > 0)
                    {
                        spcreatesql = spcreatesql + ", ";
                    }
                    // GetChildNodeToString returns null for a missing child, and string
                    // concatenation turns null into empty text. A parameter without PARM_MODE
                    // therefore starts with a bare space.
                    spcreatesql = spcreatesql + PARM_MODE + " \"" + PARMNAME + "\" " + TYPENAME;
                    i++;
                }

                #endregion
            }
            // The line break separates the header from the routine text that the caller appends
            // after it.
            return spcreatesql + ")\r\n";

        }
        #endregion
        /// <summary>
        /// The child name is an XPath expression evaluated relative to node, and only the first
        /// match is used. A missing child and an empty InnerText both give null, so callers cannot
        /// tell the two apart.
        /// </summary>
        public static string GetChildNodeToString(XmlNode node, string childNodeName)
        {
            string returnstr;
            XmlNode childnode;
            returnstr = null;
            childnode = node.SelectSingleNode(childNodeName);
            if (childnode != null)
            {
                returnstr = childnode.InnerText;
                if (returnstr == null || returnstr.Length == 0)
                    returnstr = null;
            }
            return returnstr;
        }

        /// <summary>
        /// Maps long SQL type spellings to their short keywords, ignoring case and surrounding
        /// whitespace; for example, " character varying " becomes VARCHAR. Null and unmatched names
        /// are returned unchanged, including any surrounding whitespace.
        /// </summary>
        private string ConvertFromDB2ToVSUDTMapping(string UDT)
        {
            if (UDT != null)
            {
                if (string.Compare(UDT.Trim(), "CHARACTER LARGE OBJECT", true) == 0)
                {
                    UDT = "CLOB";
                }
                else if (string.Compare(UDT.Trim(), "BINARY LARGE OBJECT", true) == 0)
                {
                    UDT = "BLOB";
                }
                else if (string.Compare(UDT.Trim(), "DOUBLE-BYTE CHARACTER LARGE OBJECT", true) == 0)
                {
                    UDT = "DBCLOB";
                }
                else if (string.Compare(UDT.Trim(), "CHARACTER VARYING", true) == 0)
                {
                    UDT = "VARCHAR";
                }
                else if (string.Compare(UDT.Trim(), "GRAPHIC VARYING", true) == 0)
                {
                    UDT = "VARGRAPHIC";
                }
            }
            return UDT;

        }
    }
}
