using System;

using System.Data;

using IBM.Data.Tools;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.db2vcxml;

using IBM.Data.Tools.Provider.Package.Common;


using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.Utilities.Common;

using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;

namespace IBM.Data.Tools.Provider.Common
{
  /// <summary>
  /// <para><c>VSConstraints</c> -- <c>VSProviderObjectBase</c> wrapper object for <c>IConstraints</c>. This class contains
  /// overrides and for extending the default behaviour of <c>VSProviderObjectBase</c></para>
  /// <remarks>
  /// Remarks 
  /// 
  /// <para>See the <c>IBM.Data.Tools.ExtendedProviderNet251Update1.codetemplates.provider.VSProviderObjectBase</c>
  /// for details on the services provided by this class.</para>
  /// 
  /// </remarks>
  /// </summary>
  public class VSConstraint : VSProviderObjectBase<IConstraint>
  {
    /// <summary>
    /// Constructor for for VSConstraint
    /// </summary>
    /// <param name="vsConnection"></param>
    public VSConstraint(VSConnection vsConnection)
      : base(vsConnection)
    {
      // The fully qualified name of the object type is stored in objectTypeName, which the base
      // class reads by that name.
      this.objectTypeName = "IBM.Data.Tools.IBMObjects.Constraint";
      this.VSCacheElementColumnStr = ObjectType.CONSTRAINT.ToString();
      this.ObjectTypeVal = ObjectType.Constraint;
      // The cache element is the table while the column is the constraint, so constraints are
      // cached under their owning table.
      this.VSCacheElementStr = ObjectType.Table.ToString();
      // Constraints are filtered and looked up by the table's schema and name columns, not by a
      // schema and name of their own.
      this.SchemaColumnName = "TABSCHEMA";
      this.NameColumnName = "TABNAME";
      this.FolderName = CNLS.loadString("ConstraintsFolder");
    }

    #region Tasks

    /// <summary>
    /// Builds the task that fetches one constraint's details for the given schema and unique name.
    /// </summary>
    protected override IBM.Data.Tools.Task.Common.TaskGetObjectDetails getGetObjectDetailsTask(string schemaName, string uniqueName)
    {
      return taskServerDataAccess.createTaskGetConstraints( schemaName, uniqueName, VSServiceProvider.TaskManagerInst, VsConnectionInst );
    }
    
    /// <summary>
    /// Returns the constraint details as DataSet XML, from the cache if present, otherwise from the
    /// database. Returns null when no command can be built.
    /// </summary>
    public override string GetXmlDbObjectDetails(string schemaName, string uniqueName)
    {
      string dbObjectsXml = null;
      
      try
      {
        dbObjectsXml = GetStringDetailsFromVSCache(schemaName, uniqueName);

        if (dbObjectsXml == null)
        {
          // The three message arguments are the folder caption, the schema-qualified name and the
          // connection name, in that order.
          String[] str1 = new String [3]{FolderName, schemaName+"."+uniqueName, VsConnectionInst.DataConn.ConnectionName};
          // A failure to write to the output window is swallowed so that it cannot stop the fetch.
          try { VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString("GettingDetailsFromDatabase", str1)); }
          catch { }

          VSCommand cmd = GetDbObjectDetails (schemaName, uniqueName);
          if (cmd == null)
          {
            return null;
          }

          DataTable dt1 = cmd.GetDataTable();
          // The table name becomes the element name of each row in the XML, so it must match the
          // cache column string.
          dt1.TableName = VSCacheElementColumnStr;
          String[] str2 = {FolderName};
          try { VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString("TaskRetrievedFromDatabase", str2)); }
          catch { }

          // The details are cached before the XML is produced.
          SetDataTableDetailsToVSCache(schemaName, uniqueName, dt1);
          // A table that already belongs to a DataSet cannot be added to another one, so the
          // existing set is renamed and used instead.
          if (dt1.DataSet != null)
          {
            // The root element is the column string plus "S", for example "CONSTRAINTS".
            dt1.DataSet.DataSetName = VSCacheElementColumnStr +"S";//could alternatively just have the cahce data model work with a datatable wit hthe added context parameters 
            dbObjectsXml = dt1.DataSet.GetXml();
          }
          else
          {
            DataSet ds = new DataSet(VSCacheElementColumnStr + "S");
            ds.Tables.Add(dt1);
            dbObjectsXml = ds.GetXml();
          }
        }
      }
      catch(Exception ex)
      {
        VSTrace.WriteLineIf( VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ex.Message );
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConstranint_GetXmlDbObjectDetails, 1, ex.Message);
        // Any failure is traced and rethrown with the schema and name attached. The caller never
        // receives a partial result.
        throw new VSProviderException("GetDataReaderDbObjectDetails failed: "+schemaName+":"+uniqueName, ex);

      }

      // An empty result is traced but still returned, so callers must handle null or empty text.
      if ((dbObjectsXml == null)||(dbObjectsXml.Length == 0))
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetXmlDbObjectDetails returned null");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConstranint_GetXmlDbObjectDetails, 2, "GetXmlDbObjectDetails returned null");
      }

      VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConstranint_GetXmlDbObjectDetails, 3, dbObjectsXml);
      return dbObjectsXml;
    }
    #endregion
  }
}
