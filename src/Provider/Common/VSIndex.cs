/*
 * Builds the XML details for the indexes of a table, following the same cache-then-database path
 * as the key providers but merging in a second result set. On a cache miss it runs the index
 * details command, then appends one row for each row fetched through GetDbObjectbtsIndex, marking
 * those rows in the added bts and OpClass columns. The merged table goes through
 * customizeVSDataTableDetails before it is cached and serialized, so the cache and the returned
 * XML hold the same content. Failures in the bts lookup, the merge or the customization are
 * swallowed; failures elsewhere are traced and rethrown as a provider exception.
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
  public class VSIndex : VSProviderObjectBase<IIndex>
  {
    public VSIndex(VSConnection vsConnection): base ( vsConnection)
    {
      objectTypeName = "IBM.Data.Tools.IBMObjects.Index";
      VSCacheElementColumnStr = ObjectType.INDEX.ToString();
      ObjectTypeVal = ObjectType.Index;
      VSCacheElementStr = ObjectType.Project.ToString();
      SchemaColumnName = "TABSCHEMA";
      NameColumnName = "TABNAME";
      FolderName = CNLS.loadString("INDEXS");
    } //VSIndex

    protected override IBM.Data.Tools.Task.Common.TaskGetObjectDetails getGetObjectDetailsTask(string schemaName, string uniqueName){
      return ( taskServerDataAccess.createTaskGetIndexes(schemaName, uniqueName, VSServiceProvider.TaskManagerInst, VsConnectionInst) );
    }//getGetObjectDetailsTask

    public override string GetXmlDbObjectDetails(string schemaName, string uniqueName)
    {
      string xmlStr = null;
      string[]  xPath = null;
      VSCommand getCommand = null;
      DataTable dataTable = null;
      DataTable bts_dataTable = null;
      try
      {
        xmlStr = GetStringDetailsFromVSCache(schemaName, uniqueName);
        if ( xmlStr == null )
        {
          xPath = new string[ 3 ]{   FolderName
                                   , schemaName + "." + uniqueName
                                   , VsConnectionInst.DataConn.ConnectionName 
                                 } ;
          try
          {
            VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString(@"GettingDetailsFromDatabase", xPath));
          }
          catch {}
          getCommand = GetDbObjectDetails(schemaName, uniqueName);
          if ( getCommand == null )
          {
            return null;
          }
          // If this lookup throws, bts_dataTable stays null and the loop below fails at once
          // inside its catch. An index query that works therefore still yields its own rows.
          try
          {
            bts_dataTable = GetDbObjectbtsIndex(schemaName, uniqueName);
          }
          catch {}
          // Each bts index column is added as an extra row of the index details.
          dataTable = getCommand.GetDataTable();
          // Both columns must exist before the loop writes them by name, and query rows leave them
          // null. If the query table already has a column of either name, Add throws and the outer
          // handler turns that into a provider exception.
          dataTable.Columns.Add("bts");
          dataTable.Columns.Add("OpClass");
          dataTable.TableName = VSCacheElementColumnStr;
          try 
          {
            // Only the bts loop shares this catch, so a failure there leaves the index details
            // without bts rows.
            // Columns 1 and 2 of the bts table are read by position as index schema and name; the
            // rest by name, so the bts query must keep that column order.
            foreach ( DataRow row in bts_dataTable.Rows )
            {
                // Every bts row gets the fixed values R for uniquerule and b for indextype, and
                // its colorder fills both colseq and colorder. For example, a bts table with two
                // rows appends two rows after the query rows, in the bts table's order.
                DataRow newRow = dataTable.NewRow();
                newRow["indschema"] = row[1];
                newRow["indname"] = row[2];
                newRow["tabschema"] = schemaName;
                newRow["tabname"] = uniqueName;
                newRow["uniquerule"] = "R";
                newRow["indextype"] = "b";
                newRow["colname"] =   row["column"];
                newRow["colseq"] =    row["colorder"];
                newRow["colorder"] =  row["colorder"];
                newRow["bts"] = "bts";
                newRow["OpClass"] = row["OpClass"];
                dataTable.Rows.Add( newRow );
                // Committing after each add leaves every row of the table, query rows included, in
                // the Unchanged state.
                dataTable.AcceptChanges();
            }
          }
          catch {}
          string[] xPathTask = new string[ 1 ]{  FolderName } ;
          try
          {
              // The table is passed by ref so the customization can replace it. If the
              // customization throws, the table is cached and serialized in whatever state it was
              // left.
              customizeVSDataTableDetails( ref dataTable );
          }
          catch{}
          try
          {
            VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString(@"TaskRetrievedFromDatabase", xPathTask));
          }
          catch{}
          // A failure in processing or XML building is passed to the outer handler, which
          // raises a provider exception.
          SetDataTableDetailsToVSCache(schemaName, uniqueName, dataTable);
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
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSIndex_GetXmlDbObjectDetails, 1, ex.Message);
        throw new VSProviderException("GetDataReaderDbObjectDetails failed: " + schemaName + ":" + uniqueName, ex);
      }
      // As in the key providers, a null or empty result is traced but still returned.
      if ( ( xmlStr==null ) || (xmlStr.Length == 0) )
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetXmlDbObjectDetails returned null");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSIndex_GetXmlDbObjectDetails, 2, "GetXmlDbObjectDetails returned null");
      }
      VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSIndex_GetXmlDbObjectDetails, 
                                 1,
                                 xmlStr
                                 );
      return xmlStr;
    } //GetXMLDBObjectDetails
  } //VSIndex
} //IBM.Data.Tools.Provider.Common
