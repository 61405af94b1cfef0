/*
 * Serves unique key details for a connection as XML, consulting the cache first. On a miss,
 * GetXmlDbObjectDetails runs the command from GetDbObjectDetails, reads it into a table named
 * UNIQUEKEY, stores that table in the cache and serializes it inside a UNIQUEKEYS DataSet. The
 * cache write happens before serialization, and nothing here undoes it if building the XML then
 * fails; that exception is traced and rethrown.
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
  public class VSUniqueKey : VSProviderObjectBase<IUniqueKey>
  {
        /// <summary>
        /// FolderName is the localized label that appears first in both progress messages.
        /// </summary>
        public VSUniqueKey(VSConnection vsConnection): base ( vsConnection)
        {
            objectTypeName = "IBM.Data.Tools.IBMObjects.UniqueKey";
            VSCacheElementColumnStr = ObjectType.UNIQUEKEY.ToString();
            ObjectTypeVal = ObjectType.UniqueKey;
            VSCacheElementStr = ObjectType.Project.ToString();
            SchemaColumnName = "TABSCHEMA";
            NameColumnName = "TABNAME";
            FolderName = CNLS.loadString("UniqueKeysFolder");
        } //VSUniqueKey

        protected override IBM.Data.Tools.Task.Common.TaskGetObjectDetails getGetObjectDetailsTask(string schemaName, string uniqueName){
            return ( taskServerDataAccess.createTaskGetUniqueKeys(schemaName, uniqueName, VSServiceProvider.TaskManagerInst, VsConnectionInst) );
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
                // A cache hit returns the stored string without touching the database or the
                // output manager.
                if ( xmlStr == null )
                {
                    xPath = new string[ 3 ]{   FolderName
                                   , schemaName + "." + uniqueName
                                   , VsConnectionInst.DataConn.ConnectionName 
                                 } ;
                    // The message call is wrapped so that any exception from it is dropped and the
                    // fetch goes on.
                    try
                    {
                        VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString(@"GettingDetailsFromDatabase", xPath));
                    }
                    catch {}
                    getCommand = GetDbObjectDetails(schemaName, uniqueName);
                    // Returning here bypasses the traces after the try, so a null command leaves
                    // no empty-result trace.
                    if ( getCommand == null )
                    {
                        return null;
                    }
                    dataTable = getCommand.GetDataTable();
                    dataTable.TableName = VSCacheElementColumnStr;
                    string[] xPathTask = new string[ 1 ]{  FolderName } ;
                    try
                    {
                        VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString(@"TaskRetrievedFromDatabase", xPathTask));
                    }
                    catch{}
                    SetDataTableDetailsToVSCache(schemaName, uniqueName, dataTable);
                    // A table already inside a DataSet cannot be added to a new one, so that set
                    // is renamed and serialized instead.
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
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSUniqueKey_GetXmlDbObjectDetails, 1, ex.Message);
                throw new VSProviderException("GetDataReaderDbObjectDetails failed: " + schemaName + ":" + uniqueName, ex);
            }
            // Null or empty XML is traced with code 2 and still returned; code 3 then records the
            // string being returned.
            if ( ( xmlStr==null ) || (xmlStr.Length == 0) )
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetXmlDbObjectDetails returned null");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSUniqueKey_GetXmlDbObjectDetails, 2, "GetXmlDbObjectDetails returned null");
            }
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSUniqueKey_GetXmlDbObjectDetails, 
                                 3,
                                 xmlStr
                                 );
            return xmlStr;
        } //GetXMLDBObjectDetails
  } //VSUniqueKey
} //IBM.Data.Tools.Provider.Common
