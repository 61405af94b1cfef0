/*
 * Fetches and caches primary key details for a connection as XML. The constructor fills the
 * inherited settings that drive caching and messages, and getGetObjectDetailsTask names the
 * primary key retrieval task. GetXmlDbObjectDetails returns the cached string when there is one;
 * otherwise it runs the details command, caches its table and serializes it. Errors during
 * retrieval are traced under this class's trace ID and rethrown as a provider exception that
 * carries the schema and name.
 */
using System;
using System.Data;
using System.ComponentModel.Design;
using System.Xml.Xsl;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
    public class VSPrimaryKey : VSProviderObjectBase<IPrimaryKey>
    {
        /// <summary>
        /// VSCacheElementColumnStr becomes "PRIMARYKEY", so the XML holds PRIMARYKEY row elements
        /// inside a PRIMARYKEYS DataSet element. TABSCHEMA and TABNAME are the column names the
        /// base class is given for schema and name.
        /// </summary>
        public VSPrimaryKey(VSConnection vsConnection): base ( vsConnection)
        {
            objectTypeName = "IBM.Data.Tools.IBMObjects.PrimaryKey";
            VSCacheElementColumnStr = ObjectType.PRIMARYKEY.ToString();
            ObjectTypeVal = ObjectType.PrimaryKey;
            VSCacheElementStr = ObjectType.Project.ToString();
            SchemaColumnName = "TABSCHEMA";
            NameColumnName = "TABNAME";
            FolderName = CNLS.loadString("PrimaryKeysFolder");
        } //VSPrimaryKey

        protected override IBM.Data.Tools.Task.Common.TaskGetObjectDetails getGetObjectDetailsTask(string schemaName, string uniqueName){
            return ( taskServerDataAccess.createTaskGetPrimaryKeys(schemaName, uniqueName, VSServiceProvider.TaskManagerInst, VsConnectionInst) );
        }//getGetObjectDetailsTask

        public override string GetXmlDbObjectDetails(string schemaName, string uniqueName)
        {
            string xmlStr = null;
            string[]  xPath = null;
            VSCommand getCommand = null;
            DataTable dataTable = null;
            try
            {
                xmlStr = GetStringDetailsFromVSCache(schemaName, uniqueName);
                // Only a null from the cache counts as a miss. A cached empty string is returned
                // as it is and is only traced below.
                if ( xmlStr == null )
                {
                    xPath = new string[ 3 ]{   FolderName
                                   , schemaName + "." + uniqueName
                                   , VsConnectionInst.DataConn.ConnectionName 
                                 } ;
                    // Reporting progress cannot abort the lookup, because any exception from the
                    // message call is swallowed.
                    try
                    {
                        VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString(@"GettingDetailsFromDatabase", xPath));
                    }
                    catch {}
                    getCommand = GetDbObjectDetails(schemaName, uniqueName);
                    // A null command returns null straight from inside the try, so the traces
                    // after it are skipped.
                    if ( getCommand == null )
                    {
                        return null;
                    }
                    dataTable = getCommand.GetDataTable();
                    // The table is named before it is cached, so the cached table carries the same
                    // name as the XML row elements.
                    dataTable.TableName = VSCacheElementColumnStr;
                    string[] xPathTask = new string[ 1 ]{  FolderName } ;
                    try
                    {
                        VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString(@"TaskRetrievedFromDatabase", xPathTask));
                    }
                    catch{}
                    SetDataTableDetailsToVSCache(schemaName, uniqueName, dataTable);
                    // Reusing the owning DataSet avoids the exception Tables.Add raises for a
                    // table that already belongs to another set.
                    if ( dataTable.DataSet != null )
                    {
                        dataTable.DataSet.DataSetName = VSCacheElementColumnStr + "S";
                        xmlStr = dataTable.DataSet.GetXml();
                    }
                    else
                    {
                        DataSet dataSet = new DataSet(VSCacheElementColumnStr + "S");
                        dataSet.Tables.Add(dataTable);
                        xmlStr = dataSet.GetXml();
                    }
                } // end if ( xmlStr == null )
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ex.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSPrimareKey_GetXmlDbObjectDetails, 1, ex.Message);
                // The original exception is kept as the inner exception, and the message adds the
                // schema and name separated by a colon.
                throw new VSProviderException("GetDataReaderDbObjectDetails failed: " + schemaName + ":" + uniqueName, ex);
            }
            if ( ( xmlStr==null ) || (xmlStr.Length == 0) )
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetXmlDbObjectDetails returned null");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSPrimareKey_GetXmlDbObjectDetails, 2, "GetXmlDbObjectDetails returned null");
            }
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSPrimareKey_GetXmlDbObjectDetails, 
                                 3,
                                 xmlStr
                                 );
            return xmlStr;
        } //GetXMLDBObjectDetails
    } //VSPrimaryKey
} //IBM.Data.Tools.Provider.Common
