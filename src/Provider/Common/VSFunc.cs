/*
 * Supplies the function-specific behaviour of a database object provider: catalog column names,
 * XML detail assembly, run and drop statements, and execution of scalar and table functions.
 * Detail lookups narrow the shared Filter to one function and read its catalog row. A second query
 * chosen by that row's LANGUAGE value adds a COLUMNS block, and GetXmlDbObjectDetailsDeep then
 * merges options and privileges into the same XML tree. Run commands start as a text prefix that
 * fixRunRtnCmd completes with one CAST placeholder per parameter row before the closing text is
 * appended. The Execute methods wrap such a command with pre and post scripts in a task that runs
 * synchronously and return the first result as a DataSet.
 */
namespace IBM.Data.Tools.Provider.Common
{
  using System;
  using System.IO;
  using System.Xml;
  using System.Data;
  using System.Windows.Forms;
  using System.Collections;
  using System.ComponentModel.Design;
  using System.Collections.Generic;

  using IBM.Data.Tools;

  using IBM.Data.Tools.Provider.Package.Common;
  using IBM.Data.Tools.IBMObjects;
  using IBM.Data.Tools.Utilities.Common;
  using IBM.Data.Tools.DataType.Common;
  using IBM.Data.Tools.db2vcxml;
  using IBM.Data.Tools.VSCache;
  using IBM.Data.Tools.ModelExtension.Common;
  using IBM.Data.Tools.Task.Common;

  /// <summary>
  /// VSFunc methods
  /// </summary>
  public class VSFunc : VSProviderObject<IFunction>
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="vsConnection">VSConnection</param>
    public VSFunc(VSConnection vsConnection) : base(vsConnection)
    {
      // The constructor must set these type fields before the filter is initialised, because later
      // lookups read them: the details methods throw if VSCacheElementStr is empty, and GetPriv
      // and GetOptions copy the schema and name column names onto other providers.
      this.objectTypeName = "IBM.Data.Tools.IBMObjects.Function";

      // VSCacheElementStr also becomes the DataTable name and so the XML element name, which makes
      // every lookup path in this class take the form NewDataSet/FUNCTION.
      this.VSCacheElementStr = ObjectType.FUNCTION.ToString();

      SetModelFeatureType(ModelFeature.Functions);

      ObjectTypeVal = ObjectType.FUNCTION;
      // Rows are keyed by FUNCSCHEMA and SPECIFICNAME, so the uniqueName passed to the detail,
      // option and privilege methods is a specific name, not the friendly function name.
      SchemaColumnName = "FUNCSCHEMA";
      NameColumnName = "SPECIFICNAME";
      FolderName = CNLS.loadString("FUNCTIONS");
      Filter.InitFilterOptions();
      routineFileExtension = CacheElem.CacheElem_UDF.ToString();
    }
    /// <summary>
    /// The comparison is exact and case-sensitive, so only a platform name of exactly IDS gives
    /// false; any other value, including a different casing or an empty string, gives true.
    /// </summary>
    public virtual bool SupportsSpecificName()
    {
      bool ret;
      // IDS does not have specific names

      if (VsConnectionInst.DataConn.DbPlatformName.Equals("IDS"))
      {
        ret = false;
      }
      else
      {
        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// Builds on GetXmlDbObjectDetails and adds two subtrees. The options element goes under the
    /// document root, and the PRIVILEGEROUTINES element goes under the function element. Argument
    /// checks throw before the try block, and any failure inside the try block is rethrown as
    /// VSGetObjectDetailsException with the cause attached.
    /// </summary>
    public override string GetXmlDbObjectDetailsDeep(string schemaName, string uniqueName)
    {
      XmlDocument doc = null;
      XmlNode node = null;
      String fname = null;
      XmlNode node2 = null;
      String retVal = "";

      if (schemaName == null || schemaName.Length == 0 || uniqueName == null || uniqueName.Length == 0)
      {
        throw new ArgumentException("GetXmlDbObjectDetailsDeep");
      }

      if (VSCacheElementStr == null || VSCacheElementStr.Length == 0)
      {
        throw new VSGetObjectDetailsException("GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
      }

      try
      {

        doc = new XmlDocument();
        // fixIdentifiers may rewrite both names through ref, and every lookup below uses the
        // adjusted values rather than the caller's.
        fixIdentifiers(ref schemaName, ref uniqueName);
        String xmlStr = this.GetXmlDbObjectDetails(schemaName, uniqueName);
        doc.LoadXml(xmlStr);

        // now need to get the options
        String xmlStrOptions = this.GetOptions(schemaName, uniqueName);

        XmlDocument docOptions = new XmlDocument();

        // A null options string skips the merge. When options exist, their root element is
        // deep-imported and becomes a sibling of the function element under NewDataSet, not a
        // child of it.
        if (xmlStrOptions != null)
        {
          docOptions.LoadXml(xmlStrOptions);

          XmlNode importNodeOption =
              doc.ImportNode(docOptions.DocumentElement, true /* children/descendent are added */);

          doc.DocumentElement.AppendChild(importNodeOption);
        }

        // now need to add privileges to document tree
        node = doc.SelectSingleNode("NewDataSet/" + this.VSCacheElementStr);

        // With no function element the method returns an empty string, and any options already
        // merged into doc are discarded along with it.
        if (node == null)
        {
          return retVal;
        }

        // A null privilege string leaves any PRIVILEGEROUTINES element that came from the base
        // details untouched.
        fname = this.GetPriv(schemaName, uniqueName);

        if (fname != null)
        {
          XmlDocument doc1 = new XmlDocument();

          doc1.LoadXml(fname);
          // Only the first PRIVILEGEROUTINES child is found and removed before the fresh element
          // is appended, so the function normally ends up with exactly one privilege block.
          node2 = node.SelectSingleNode("PRIVILEGEROUTINES");

          // replace the existing privileges
          if (node2 != null)
          {
            node.RemoveChild(node2);
          }

          XmlNode importNode1 = doc.ImportNode(
              doc1.DocumentElement, true /* children/descendent are added */);
          node.AppendChild(importNode1);
        }
      }
      catch (Exception e)
      {
        throw new VSGetObjectDetailsException("Could not GetXmlDbObjectDetailsDeep", e);
      }

      return doc.OuterXml;

    }


    public virtual string GetPriv(string schemaName, string uniqueName)
    {
      // The privilege provider comes from the connection and is reconfigured in place. These
      // assignments must happen before getEmbeddedObjectsStr, so the lookup runs as a function
      // privilege keyed on FUNCSCHEMA and SPECIFICNAME.
      VSPrivilege p = this.VsConnectionInst.PrivilegeRoutineObjectProvider;

      p.VSCacheElementColumnStr = ObjectType.PRIVILEGEROUTINE.ToString();
      p.ObjectTypeVal = ObjectType.FUNCTIONPRIV;

      p.NameColumnName = this.NameColumnName;
      p.SchemaColumnName = this.SchemaColumnName;

      return getEmbeddedObjectsStr(p, schemaName, uniqueName);

    }

    /// <summary>
    /// Get the source code for a function
    /// </summary>
    /// <param name="obj">Object IFunction from Lite Cache.</param>
    /// <param name="schemaName">Name of function schema.</param>
    /// <param name="isIDS">Informix or not</param>
    /// <returns>String of source object.</returns>
    public override string GetSource(IFunction obj, string schemaName, bool isIDS)
    {
      // GetRoutineSource may give either a path to a file or the source text itself. The code
      // first tries to read it as a file, and any exception, including one caused by text that is
      // not a valid path, falls back to returning the string unchanged.
      string source, source1;
      if (obj == null)
      {
        throw new ArgumentException("GetSource");
      }

      source = GetRoutineSource(schemaName, obj.Name);
      source1 = null;
      try
      {
        source1 = File.ReadAllText(source);
      }
      catch
      {
        source1 = source;
      }
      return source1;
    }

    /// <summary>
    /// Get the drop statement
    /// </summary>
    /// <param name="dbObject">Function object.</param>
    /// <returns>String of drop statement.</returns>
    public override string GetDropSource(IFunction dbObject)
    {
      // Builds a commented-out drop. For example, schema S1, name F1 and no configured separator
      // give "-- DROP FUNCTION S1.F1", a line break, "@" and a line break, which is then passed to
      // GenerateDrop.
      string ss, schemaName = null, termChar = null, delim;      

      ss = "-- DROP ";

      // use the default terminator if none is set
      if (!UserOptions.getStatementSeparator(out termChar))
      {
        termChar = "@";
      }

      schemaName = dbObject.SchemaName;

      // A null schema gives no prefix because null concatenates as an empty string. A
      // whitespace-only schema is kept as-is without a dot, so it appears as spaces before the
      // name.
      if (schemaName != null && schemaName.Trim().Length != 0)
      {
        schemaName += ".";
      }

      delim = ss;
      ss = delim + "FUNCTION " + schemaName + dbObject.Name +  
        "\r\n" + termChar + "\r\n";

      return VSProviderUtil.GenerateDrop(ss);
    }

    public override int ExecuteCreateObject(IFunction dbObject, string sql)
    {
      // The result is 0 when ExecuteScript returns non-empty text, AddNodeToTree's item id when it
      // returns null or empty, and -1 when that tree update throws. Exceptions from the script
      // itself become VSExecuteDDLException.
      int i = 0;

      String gc;

      if (dbObject == null)
      {
        throw new ArgumentException("ExecuteCreateObject");
      }

      if (sql == null || sql.Length == 0)
        throw new ArgumentException("ExecuteCreateObject");

      try
      {
        gc = this.ExecuteScript(sql);

        if (gc == null || gc.Length == 0)
        {
          try
          {
            // The tree update runs only after a script with no returned text, and its failure is
            // reported through the -1 return code rather than an exception.
            i = this.AddNodeToTree();
          }
          catch
          {
            i = -1;
          }
        }
      }

      catch (Exception e)
      {
        throw new VSExecuteDDLException("Could not ExecuteCreateObject", e);
      }

      return i;
    }

    /// <summary>
    /// Gets the fully qualified specific name. Format is 'schemaName'.'specificName'
    /// </summary>
    public override string GetSpecificName(string schemaName, string friendlyName, int noOfParams)
    {
      // The master model resolves the name. The parameter count is forwarded unchanged, so the
      // result depends only on the model's lookup for this provider.
      Model mInst = Model.createMaster();



      return mInst.GetVSSpcName(this, schemaName, friendlyName, noOfParams);
    }

    public override string GetSpecificName(string schemaName, string friendlyName)
    {
      // Same model lookup as the overload above, but without a parameter count.
      Model mInst = Model.createMaster();

      return mInst.GetVSSpcName(this, schemaName, friendlyName);
    }

    protected internal override void customizeVSDataTable(ref DataTable dt)
    {
      // After this call, REMARKS, SIGNATURE and MODULENAME are guaranteed to exist as columns. The
      // table is passed by ref but never replaced, only extended.
      if (dt == null)
      {
        throw new ArgumentException("customizeVSDataTable");
      }

      addVSDataTableItem(dt, "REMARKS");
      addVSDataTableItem(dt, "SIGNATURE");
      addVSDataTableItem(dt, "MODULENAME");
    }

    /// <summary>
    /// Adds a column only when it is missing, and leaves an existing column and its values
    /// untouched. A new column is filled with a single space in every existing row instead of
    /// DBNull; for example, a three-row table without REMARKS gains REMARKS = " " in all three
    /// rows.
    /// </summary>
    protected static void addVSDataTableItem(DataTable dt, String name)
    {
      IEnumerator dtRowsEnum;
      DataRow dr;
      IDisposable dispRowEnum;

      if (dt.Columns[name] != null)
      {
        return;
      }

      if (dt.Columns[name] == null)
      {
        dt.Columns.Add(name);
        dtRowsEnum = dt.Rows.GetEnumerator();

        try
        {
          while (dtRowsEnum.MoveNext())
          {
            dr = (DataRow)dtRowsEnum.Current;
            dr[name] = " ";
          }
        }
        finally
        {
          // This dispose step mirrors what foreach does: the enumerator is released even when a
          // row assignment throws.
          if ((dispRowEnum = dtRowsEnum as IDisposable) != null)
          {
            dispRowEnum.Dispose();
          }
        }

      }
    }

    public override int AddNodeToTree()
    {
      int itemID;

      // With no recorded hierarchy nothing is touched and 0 is returned. Otherwise the
      // /Connection/Functions node's item id is looked up, the fixed command (GUID plus id 189) is
      // executed on that node, PreRefresh is called, and the item id is returned.
      if (MExtensionFactory.lastHierarchy != null)
      {
        itemID = MExtensionFactory.lastHierarchy.GetItemIdFromNodePath("/Connection/Functions");
        MExtensionFactory.lastHierarchy.ExecuteCommand(itemID, new Microsoft.VisualStudio.Data.OleCommand(new Guid("5EFC7975-14BC-11cf-9B2B-00AA00573819"), 189));

        PreRefresh();

        return itemID;
      }

      return 0;
    }


    /// <summary>
    /// Behaves exactly like the parameterless overload: the same node path and command, PreRefresh,
    /// and 0 when there is no hierarchy.
    /// </summary>
    public override int AddNodeToTree(string schemaname, string uniquename)
    {
      int itemID;

      if (MExtensionFactory.lastHierarchy != null)
      {        
        itemID = MExtensionFactory.lastHierarchy.GetItemIdFromNodePath("/Connection/Functions");
        MExtensionFactory.lastHierarchy.ExecuteCommand(itemID, new Microsoft.VisualStudio.Data.OleCommand(new Guid("5EFC7975-14BC-11cf-9B2B-00AA00573819"), 189));
        
        PreRefresh();                    
      }
      else
      {
        itemID = 0;
      }

      return itemID;
    }

    protected override TaskGetRoutineSource getRoutineSourceTask(string schemaName, string uniqueName)
    {
      // The source task is created for the given schema and specific name on the shared task
      // manager and this connection.
      return this.taskServerDataAccess.createTaskGetFuncSource(schemaName, uniqueName, VSServiceProvider.TaskManagerInst, VsConnectionInst);
    }

    protected override TaskGetObjects getGetObjectsTask()
    {
      // The filter is rebuilt from scratch when it, its owner's connection or that connection's
      // filter info is missing. Otherwise its options are re-read, so each object listing uses the
      // current filter settings before the task is created.
      if (Filter == null || this.Filter.DbObjectBase.VsConnectionInst == null ||
        this.Filter.DbObjectBase.VsConnectionInst.ConnFilterInfo == null)
      {
        Filter = new VSFilter(this);
      }
      else
      {
        this.Filter.InitFilterOptions();
      }

      return this.taskServerDataAccess.createTaskGetFuncs(VSServiceProvider.TaskManagerInst, VsConnectionInst);
    }

    protected override TaskGetObjectDetails getGetObjectDetailsTask(string schemaName, string uniqueName)
    {
      // The details task is created for one function, identified by schema and unique name.
      return this.taskServerDataAccess.createTaskGetFuncDetails(schemaName, uniqueName, VSServiceProvider.TaskManagerInst, VsConnectionInst);
    }

    /// <summary>
    /// Return an XML string that represents the DB object details. 
    /// </summary>
    /// <param name="schemaName">The schema name of the function.</param>
    /// <param name="uniqueName">The unique name of the function.</param>
    /// <returns>String representing the XML of the function details</returns>
    public override string GetXmlDbObjectDetails(string schemaName, string uniqueName)
    {
      // Produces NewDataSet/FUNCTION holding the function's catalog row, with a COLUMNS/COLUMN
      // block nested inside it from a second query. Returns only the row XML when the second query
      // yields no command or table. Returns an empty string when the function element cannot be
      // found after the second query.
      DataTable dt = null;
      String returnTypeSp = "";
      String returnTypeLang = "";

      if (schemaName == null || schemaName.Length == 0 || uniqueName == null || uniqueName.Length == 0)
      {
        throw new ArgumentException("GetXmlDbObjectDetails");
      }    

      if (VSCacheElementStr == null || VSCacheElementStr.Length == 0)
      {
        throw new VSGetObjectDetailsException("GetXmlDbObjectDetails: VSCacheElementStr is null");
      }

      String result = null;

      try
      {
        // restrict the filter to the requested function
        XmlDocument doc = new XmlDocument();
        // The current filter fields are copied into a new VSFilter before the filter is narrowed
        // to the exact schema and unique name with system schemas excluded. The filter-driven
        // GetDbObject query therefore returns just this function. The copy is assigned back after
        // the first query, which means Filter becomes a new object rather than the original
        // instance.
        VSFilter oldFilter = new VSFilter();
        oldFilter.ExcludeSystemSchemas = this.Filter.ExcludeSystemSchemas;
        oldFilter.SchemaFilter = this.Filter.SchemaFilter;
        oldFilter.Filter = this.Filter.Filter;
        oldFilter.DbObjectBase = this.Filter.DbObjectBase;

        this.Filter.ExcludeSystemSchemas = true;
        this.Filter.SchemaFilter = schemaName;
        this.Filter.Filter = uniqueName;

        VSCommand cmd = null;

        // Without ProviderFeature.Informix the first query is the filter-driven GetDbObject. With
        // it, the first query is a direct GetDbObjectDetails lookup by name.
        if (!VsConnectionInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.Informix))
        {
          cmd = GetDbObject();
        }
        else
        {
          cmd = GetDbObjectDetails(schemaName, uniqueName);
        }

        dt = cmd.GetDataTable();
        // The table is named after the cache element, so the DataSet's default name gives XML of
        // the form NewDataSet/FUNCTION/... that the SelectSingleNode paths below rely on.
        dt.TableName = this.VSCacheElementStr;
        returnTypeSp = "";
        returnTypeLang = "";

        if (dt != null)
        {
          DataSet dstemp = new DataSet();
          dstemp.Tables.Add(dt);
          result = dstemp.GetXml();
          doc.LoadXml(result);

          // SPECIFICNAME and LANGUAGE are read from the function's row; a LANGUAGE of OLEDB sends the
          // next query to the table-function columns by specific name.
          XmlNode node = doc.SelectSingleNode("NewDataSet/" + this.VSCacheElementStr);

          // Only the first FUNCTION row is read. Its SPECIFICNAME feeds the table-function column
          // query, and its LANGUAGE chooses which second query runs.
          returnTypeSp = IBM.Data.Tools.Utilities.Common.UIUtilities.GetChildNodeToString(node, "SPECIFICNAME");
          returnTypeLang = IBM.Data.Tools.Utilities.Common.UIUtilities.GetChildNodeToString(node, "LANGUAGE");
        }

        // restore the original filter
        this.Filter = oldFilter;

        // The progress message names the folder, schema.name and the connection, and output
        // failures are ignored so a missing output manager does not stop the lookup.
        String[] messageString = { FolderName, schemaName + "." + uniqueName, VsConnectionInst.DataConn.ConnectionName };

        try
        {
          VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString("GettingDetailsFromDatabase", messageString));
        }
        catch
        {
          //Do nothing. OutputManager may not have been instantiated. 
        }

        // A non-empty LANGUAGE other than OLEDB (compared after trimming, so " OLEDB " counts)
        // uses GetFunctionDetails. OLEDB uses GetTableFunctionColumns with the row's specific
        // name. An empty LANGUAGE without ProviderFeature.Informix uses GetDbObjectDetails, while
        // with that feature cmd still holds the first-query command, which then runs again.
        if (returnTypeLang != null && returnTypeLang.Length != 0)
        {
          if (!returnTypeLang.Trim().Equals("OLEDB"))
          {
            cmd = this.GetFunctionDetails(schemaName, uniqueName);
          }
          else
          {
            cmd = this.GetTableFunctionColumns(schemaName, returnTypeSp);
          }
        }
        else if (!VsConnectionInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.Informix))
        {
          cmd = GetDbObjectDetails(schemaName, uniqueName);
        }

        // Without a second command the caller still gets the function row XML built above.
        if (cmd == null)
        {
          return result;
        }

        dt = cmd.GetDataTable();

        if (dt == null)
        {
          return result;
        }

        // Naming the table COLUMN inside a DataSet named COLUMNS yields a COLUMNS root with one
        // COLUMN element per row, which is imported whole under the function element.
        dt.TableName = "COLUMN";

        String[] strMessage = { FolderName };
        try
        {
          VSServiceProvider.OutputManagerInst.AddMessage(
              CNLS.loadString("TaskRetrievedFromDatabase", strMessage));
        }
        catch
        {
          //Do nothing. OutputManager may not have been instantiated. 
        }

        DataSet dstemp2 = new DataSet("COLUMNS");
        dstemp2.Tables.Add(dt);
        result = dstemp2.GetXml();

        XmlNode node2 = doc.SelectSingleNode("NewDataSet/" + this.VSCacheElementStr);

        // This path returns an empty string, whereas a missing second command or table above
        // returns the row XML.
        if (node2 == null)
        {
          return "";
        }

        XmlDocument doc1 = new XmlDocument();

        doc1.LoadXml(result);

        XmlNode importNode1 = doc.ImportNode(
                      doc1.DocumentElement, true /* children/descendent are added */);

        node2.AppendChild(importNode1);

        result = doc.OuterXml;

      }
      catch (Exception e)
      {
        throw new VSGetObjectDetailsException("Could not GetXmlDbObject", e);
      }

      return result;
    }

    public override string GetOptions(string schemaName, string uniqueName)
    {
      // As with privileges, the option provider is reconfigured in place with this class's schema
      // and name columns before the cached option XML is read. GetXmlDbObjectDetailsDeep accepts
      // null here and then skips the options merge.
      VSOption o = this.VsConnectionInst.OptionObjectProvider;

      o.NameColumnName = this.NameColumnName;
      o.SchemaColumnName = this.SchemaColumnName;

      return getEmbeddedObjectsVSCacheStr(o, schemaName, uniqueName);
    }

    public override void SetOptions(string schemaName, string uniqueName, string xmlStr)
    {
      // Writes the given option XML through the same reconfigured provider, keyed on FUNCSCHEMA
      // and SPECIFICNAME.
      VSOption o = this.VsConnectionInst.OptionObjectProvider;

      o.NameColumnName = this.NameColumnName;
      o.SchemaColumnName = this.SchemaColumnName;

      this.setEmbeddedObjectsVSCacheStr(o, schemaName, uniqueName, xmlStr);
    }

    /// <summary>
    /// Constructs the VSCommand required to run the function
    /// that represent this object
    /// </summary>
    /// <param name="schemaName">schema name of the function.</param>
    /// <param name="specificName">unique specific name of the function.</param>
    /// <returns>Run command in VSCommand form.</returns>
    public override VSCommand GetRunRoutineCmd(string schemaName, string specificName)
    {
      // Maps a specific name to the callable name. The catalog row's FUNCNAME from the first row
      // is taken and then passed, with both names, to the three-argument overload.
      if (schemaName == null || schemaName.Length == 0 || specificName == null || specificName.Length == 0)
        throw new ArgumentException("GetRunRoutineCmd");

      String spName = null;
      DataTable res = null;

      try
      {
        res = GetDbObject(schemaName, specificName).GetDataTable();

        if (res != null && res.Rows != null && res.Rows.Count > 0)
        {
          spName = res.Rows[0]["FUNCNAME"].ToString();
        }
        // A missing row or empty FUNCNAME raises VSGetObjectDetailsException, which the catch
        // below wraps in VSProviderException like any other failure.
        if (spName == null || spName.Length == 0)
        {
          throw new VSGetObjectDetailsException("GetRunRoutineCmd: Could not  get parameter name");
        }
      }
      catch (Exception e)
      {
        throw new VSProviderException("GetRunRoutineCmd failed:", e);
      }

      return GetRunRoutineCmd(schemaName, spName, specificName);
    }

    /// <summary>
    /// Constructs the VSCommand required to run the scalar function
    /// that represent this object
    /// </summary>
    /// <param name="schemaName">Function schema name.</param>
    /// <param name="specificName">Function specific name.</param>
    /// <param name="spName">Name.</param>
    /// <returns>VSCommand for running the function.</returns>
    public virtual VSCommand GetRunRoutineCmdScalarUDF(string schemaName, string specificName, string spName)
    {
      // Builds "VALUES schema.name(" with the raw, possibly quoted schema, lets fixRunRtnCmd
      // append the parameter CASTs, and closes with ")". For example, one INTEGER input gives
      // VALUES S1.F(CAST(? AS INTEGER)).
      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
      VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdScalarUDF);

      if (schemaName == null || schemaName.Length == 0 || specificName == null || specificName.Length == 0 ||
        spName == null || spName.Length == 0)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetRunRoutineCmd");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdScalarUDF, 1, "ArgumentException: GetRunRoutineCmdScalarUDF");
        throw new ArgumentException("GetDeriveResultSetRoutineCmd");
      }

      VSCommand command = null;

      try
      {
        //***** build command ********
        command = VsConnectionInst.CreateCommand("VALUES " + schemaName + "." + spName + "(", CommandType.Text);

        // Quotes are stripped only after the command text is built, so the text keeps the
        // delimited schema while the catalog lookup gets plain names; for example, "S1" in quotes
        // becomes " S1 " and then S1.
        schemaName = schemaName.Replace("\"", " ").Trim();
        specificName = specificName.Replace("\"", " ").Trim();

        this.fixRunRtnCmd(ref command, schemaName, specificName);
        command.DbCommandInst.CommandText += ")";
      }
      catch (Exception e)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetRunRoutineCmd failed:" + e.Message);
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdScalarUDF, 2, "GetRunRoutineCmdScalarUDF failed: " + e.Message);
        throw new VSProviderException("GetRunRoutineCmd failed:", e);
      }

      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
      return command;

    }

    /// <summary>
    /// Unlike the three-argument form, the specific name itself is used as the routine name in the
    /// text, and both names reach the parameter lookup with any quotes intact.
    /// </summary>
    public virtual VSCommand GetRunRoutineCmdScalarUDF(String schemaName, String specificName)
    {
      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
      VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdScalarUDF);

      if (schemaName == null || schemaName.Length == 0 || specificName == null || specificName.Length == 0)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetRunRoutineCmd");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdScalarUDF, 3, "ArgumentException: GetRunRoutineCmdScalarUDF");
        throw new ArgumentException("GetDeriveResultSetRoutineCmd");
      }

      VSCommand command = null;

      try
      {
        //***** build command ********
        command = VsConnectionInst.CreateCommand("VALUES " + schemaName + "." + specificName + "(", CommandType.Text);

        this.fixRunRtnCmd(ref command, schemaName, specificName);
        command.DbCommandInst.CommandText += ")";
      }
      catch (Exception e)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetRunRoutineCmd failed:" + e.Message);
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdScalarUDF, 4, "GetRunRoutineCmdScalarUDF failed: " + e.Message);
        throw new VSProviderException("GetRunRoutineCmd failed:", e);
      }

      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
      return command;
    }

    /// <summary>
    /// Wraps the call as "select * from table ( schema.name(" ... ")) as z", so the function's rows
    /// come back as an ordinary result set; for example, select * from table ( S1.T(CAST(? AS
    /// VARCHAR(10)))) as z.
    /// </summary>
    public virtual VSCommand GetRunRoutineCmdTableUDF(String schemaName, String specificName, String spName)
    {
      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
      VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdTableUDF);

      if (schemaName == null || schemaName.Length == 0 || spName == null || spName.Length == 0 ||
        specificName == null || specificName.Length == 0)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetRunRoutineCmd");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdTableUDF, 1, "ArgumentException: GetRunRoutineCmdTableUDF");
        throw new ArgumentException("GetDeriveResultSetRoutineCmd");
      }

      VSCommand command = null;

      try
      {
        //***** build command ********
        command = VsConnectionInst.CreateCommand(
          "select * from table ( " + schemaName + "." + spName + "(", CommandType.Text);

        schemaName = schemaName.Replace("\"", " ").Trim();
        specificName = specificName.Replace("\"", " ").Trim();
        // Quote stripping happens here for the same reason as in the scalar form: the text keeps
        // the delimited schema and the catalog lookup gets bare names.
        this.fixRunRtnCmd(ref command, schemaName, specificName);
        command.DbCommandInst.CommandText += ")) as z";
      }
      catch (Exception e)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetRunRoutineCmd failed: " + e.Message);
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdTableUDF, 2, "GetRunRoutineCmd failed: " + e.Message);
        throw new VSProviderException("GetRunRoutineCmd failed:", e);
      }

      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
      return command;
    }

    /// <summary>
    /// Uses the specific name as the routine name in the table wrapper and passes the names
    /// unchanged to the parameter lookup.
    /// </summary>
    public virtual VSCommand GetRunRoutineCmdTableUDF(String schemaName, String specificName)
    {
      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
      VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdTableUDF);

      if (schemaName == null || schemaName.Length == 0 || specificName == null || specificName.Length == 0)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetRunRoutineCmdTableUDF");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdTableUDF, 3, "ArgumentException: GetRunRoutineCmdTableUDF");
        throw new ArgumentException("GetDeriveResultSetRoutineCmd");
      }

      VSCommand command = null;

      try
      {
        //***** build command ********
        command = VsConnectionInst.CreateCommand(
          "select * from table ( " + schemaName + "." + specificName + "(", CommandType.Text);

        this.fixRunRtnCmd(ref command, schemaName, specificName);
        command.DbCommandInst.CommandText += ")) as z";
      }
      catch (Exception e)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetRunRoutineCmd failed: " + e.Message);
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdTableUDF, 4, "GetRunRoutineCmd failed: " + e.Message);
        throw new VSProviderException("GetRunRoutineCmd failed:", e);
      }

      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
      return command;
    }

    /// <summary>
    /// Builds CALL with the schema always wrapped in double quotes and fnName as given. The
    /// specific name is used only to look up the parameter rows.
    /// </summary>
    public virtual VSCommand GetRunRoutineCmdIDSSPLFunc(String schemaName, String specificName, String fnName)
    {
      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
      VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdIDSSPLFunc);

      if (schemaName == null || schemaName.Length == 0 || specificName == null || specificName.Length == 0 ||
        fnName == null || fnName.Length == 0)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetRunRoutineCmd");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdIDSSPLFunc, 1, "ArgumentException: GetRunRoutineCmd");
        throw new ArgumentException("GetDeriveResultSetRoutineCmd");
      }

      VSCommand command = null;

      try
      {
        command = this.VsConnectionInst.CreateCommand("CALL \"" + schemaName + "\"." + fnName + "(", CommandType.Text);

        this.fixRunRtnCmd(ref command, schemaName, specificName);
        command.DbCommandInst.CommandText += ")";
      }
      catch (Exception e)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetRunRoutineCmd failed: " + e.Message);
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSFunc_GetRunRoutineCmdIDSSPLFunc, 2, "GetRunRoutineCmd failed: " + e.Message);
        throw new VSProviderException("GetRunRoutineCmd failed:", e);
      }

      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
      return command;
    }

    /// <summary>
    /// Fix the RunRtnCmd
    /// </summary>
    /// <param name="vsCmd">Target vscommand object to run.</param>
    /// <param name="schemaName">Schema name of target function.</param>
    /// <param name="specificName">Specific name of target function.</param>
    protected void fixRunRtnCmd(ref VSCommand vsCmd, String schemaName, String specificName)
    {
      // Appends one CAST placeholder per catalog parameter row to the command text and adds a
      // parameter object for every row that is not skipped. Null, missing or empty detail tables
      // leave the command untouched, so callers end up with an empty argument list such as name().
      DataTable dt = this.GetDataTableDbObjectDetails(schemaName, specificName);

      DataRow dr;
      VSParameter param;
      IEnumerator enumerator;
      IDisposable dispEnum;

      string ss;
      object objVal;
      string castToBeAsString;
      bool first;

      string deriveType;
      System.Data.ParameterDirection parmDirection;

      int i = 0;

      if (dt == null)
        return;
      if (dt.Rows == null)
        return;
      if (dt.Rows.Count == 0)
        return;

      first = true;
      enumerator = dt.Rows.GetEnumerator();

      try
      {
        while (enumerator.MoveNext())
        {
          dr = (DataRow)enumerator.Current;

          // ROWTYPE is converted to a ParameterDirection by the provider, and that direction
          // decides both whether the row is skipped and whether a placeholder is written.
          parmDirection = VsConnectionInst.VsProviderInst.GetParamDirectionFromDatabaseStr(dr["ROWTYPE"].ToString());

          // the return value is not part of the call on OS390
          if (parmDirection == System.Data.ParameterDirection.ReturnValue &&
            String.Compare(VsConnectionInst.DataConn.DbPlatformName, "OS390", true) == 0)
          {
            continue;
          }

          param = VsConnectionInst.VsProviderInst.CreateParameter();
          param.DbParameterInst.ParameterName = dr["PARMNAME"].ToString();

          // unnamed parameters get a unique name
          if (param.DbParameterInst.ParameterName.Equals("<expression>"))
          {
            param.DbParameterInst.ParameterName = param.DbParameterInst.ParameterName + i;
            i++;
          }

          deriveType = dr["TYPENAME"].ToString();
          VsConnectionInst.SetParameterTypeFromDatabaseType(deriveType, ref param);
          param.DbParameterInst.Direction = parmDirection;
          objVal = dr["LENGTH"];

          // A DataRow never yields null for a missing value, only DBNull, so DBNull also enters
          // this block. The unboxing below then throws and the catch handles it.
          if (objVal != null)
          {
            try
            {
              // Unboxing to int succeeds only for a boxed Int32. Other numeric types throw and
              // fall to the catch, where Convert.ToInt32 converts them.
              param.DbParameterInst.Size = (int)objVal;

              if (deriveType.Equals(VSDataType.SQL_TYPE_TIMESTAMP_WITH_TIMEZONE))
              {
                try
                {
                  // For timestamp with time zone the size is taken from SCALE instead. This needs
                  // a boxed Int16, and any failure silently keeps the LENGTH value.
                  param.DbParameterInst.Size = (int)(short)dr["SCALE"];
                }
                catch
                { }
              }
            }
            catch
            {
              if (!objVal.GetType().ToString().Equals("System.DBNull"))
              {
                param.DbParameterInst.Size = System.Convert.ToInt32(objVal);
              }
              else
              {
                try
                {
                  // When LENGTH is DBNull, only the AS400 platform name falls back to PRECISION.
                  // Every other platform, or a failed unboxing, leaves the size unset.
                  if (VsConnectionInst.DataConn.DbPlatformName.Equals("AS400"))
                  {
                    objVal = dr["PRECISION"];
                    param.DbParameterInst.Size = (int)objVal;
                  }
                }
                catch
                { }
              }
            }
          }

          // With ProviderFeature.Informix, Input, InputOutput and Output rows all get named
          // placeholders of the form CAST(@name AS type). Without it, only Input and InputOutput
          // rows get positional CAST(? AS type) placeholders.
          if (VsConnectionInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.Informix))
          {
            if (param.DbParameterInst.Direction == System.Data.ParameterDirection.Input ||
              param.DbParameterInst.Direction == System.Data.ParameterDirection.InputOutput ||
              param.DbParameterInst.Direction == System.Data.ParameterDirection.Output)
            {
              // TEXT, BYTE and DOUBLE PRECISION keep the catalog type name as the cast target, and
              // a computed DOUBLE is widened to DOUBLE PRECISION below.
              if (deriveType.Equals("TEXT") || deriveType.Equals("BYTE") || deriveType.Equals("DOUBLE PRECISION"))
              {
                castToBeAsString = deriveType;
              }
              else
              {
                castToBeAsString = VsConnectionInst.GetCastAsStringForType(param);
              }

              if (castToBeAsString.Equals("DOUBLE"))
              {
                castToBeAsString = "DOUBLE PRECISION";
              }

              ss = vsCmd.DbCommandInst.CommandText;

              // The first flag decides whether a comma precedes the placeholder; for example, two
              // inputs give CAST(@a AS INTEGER),CAST(@b AS CHAR(5)).
              if (first)
              {
                first = false;
                vsCmd.DbCommandInst.CommandText = ss
                                + "CAST(@"
                                + param.DbParameterInst.ParameterName + " AS "
                                + castToBeAsString + ")";
              }
              else
              {
                vsCmd.DbCommandInst.CommandText = ss
                                + ",CAST(@"
                                + param.DbParameterInst.ParameterName + " AS "
                                + castToBeAsString + ")";
              }
            }
          }
          else if (param.DbParameterInst.Direction == System.Data.ParameterDirection.Input ||
            param.DbParameterInst.Direction == System.Data.ParameterDirection.InputOutput)
          {
            castToBeAsString = VsConnectionInst.GetCastAsStringForType(param);

            ss = vsCmd.DbCommandInst.CommandText;

            // The same comma rule applies to positional placeholders, which the driver binds in
            // the order the parameters are added.
            if (first)
            {
              first = false;
              vsCmd.DbCommandInst.CommandText = ss
                   + "CAST(? AS " + castToBeAsString + ")";
            }
            else
            {
              vsCmd.DbCommandInst.CommandText = ss
                   + ",CAST(? AS " + castToBeAsString + ")";
            }
          }

          // Every row that is not skipped is added to the Parameters collection, including
          // directions for which no placeholder was written, so the collection can hold more
          // entries than the text has placeholders.
          vsCmd.DbCommandInst.Parameters.Add(param.DbParameterInst);
        }
      }
      finally
      {
        if ((dispEnum = enumerator as IDisposable) != null)
        {
          dispEnum.Dispose();
        }
      }

    }

    public virtual DataSet ExecuteScalarUDF(
          String preScript, String schemaName, String specificName, String postScript,
                              VSTransactionOption transactionOption)
    {
      // Builds the call with the two-argument scalar builder (specific name as routine name),
      // wraps it with the pre and post scripts and transaction option in a task, runs the task
      // synchronously, and returns the first result cast to DataSet.
      if (schemaName == null || schemaName.Length == 0 || specificName == null || specificName.Length == 0)
        throw new ArgumentException("ExecuteRoutine");

      DataSet dt = null;

      try
      {
        VSCommand vsCmd = this.GetRunRoutineCmdScalarUDF(schemaName, specificName);

        if (vsCmd != null)
        {
          // create taskExecuteRoutine
          RuntimeSettingsRoutine dataThread1 = new RuntimeSettingsRoutine(preScript,
                                      postScript, vsCmd, transactionOption);
          TaskServerDataAccess taskExecuteRoutine1 = new TaskServerDataAccess();
          TaskExecuteRoutine task2 = taskExecuteRoutine1.createTaskExecuteScalarUDF(dataThread1, VSServiceProvider.TaskManagerInst, VsConnectionInst);

          // start the task
          if (task2 != null)
          {
            string sTaskKey;
            ArrayList arResults = task2.RunSync(out sTaskKey);
            dt = (DataSet)arResults[0];
          }
        }
        else
          throw new VSProviderException("GetRunRoutineCmd returned null:" + schemaName + "." + specificName);

      }
      catch (Exception e)
      {
        throw new VSCommandException("Could not  execute Scalar UDF", e);
      }
      return dt;
    }

    public virtual DataSet ExecuteScalarUDF(
          String preScript, String schemaName, String specificName, String postScript,
          VSTransactionOption transactionOption, VSCommand runRtnCmd)
    {
      // Runs the caller's prebuilt command as-is through the same synchronous scalar task, so the
      // command must already contain its argument list.
      if (schemaName == null || schemaName.Length == 0 || specificName == null || specificName.Length == 0 ||
        runRtnCmd == null)
        throw new ArgumentException("ExecuteRoutine");

      DataSet dt = null;

      try
      {
        // create taskExecuteRoutine
        RuntimeSettingsRoutine dataThread1 = new RuntimeSettingsRoutine(preScript,
          postScript, runRtnCmd, transactionOption);

        TaskServerDataAccess taskExecuteRoutine1 = new TaskServerDataAccess();
        TaskExecuteRoutine task2 = taskExecuteRoutine1.createTaskExecuteScalarUDF(dataThread1, VSServiceProvider.TaskManagerInst, VsConnectionInst);

        // start the task
        if (task2 != null)
        {
          string sTaskKey;
          ArrayList arResults = task2.RunSync(out sTaskKey);
          dt = (DataSet)arResults[0];
        }
      }
      catch (Exception e)
      {
        throw new VSCommandException("Could not  execute Scalar UDF", e);
      }
      return dt;
    }

    public virtual DataSet ExecuteTableUDF(String preScript, String schemaName, String specificName, String postScript, VSTransactionOption transactionOption)
    {
      // Same flow as ExecuteScalarUDF, but the call is built with the two-argument table wrapper
      // and run through the table-function task.
      if (schemaName == null || schemaName.Length == 0 || specificName == null || specificName.Length == 0)
        throw new ArgumentException("ExecuteRoutine");

      DataSet dt = null;

      try
      {
        VSCommand syscat = this.GetRunRoutineCmdTableUDF(schemaName, specificName);

        if (syscat != null)
        {
          // create taskExecuteRoutine
          RuntimeSettingsRoutine dataThread1 = new RuntimeSettingsRoutine(preScript,
                                      postScript, syscat, transactionOption);
          TaskServerDataAccess taskExecuteRoutine = new TaskServerDataAccess();
          TaskExecuteRoutine task = taskExecuteRoutine.createTaskExecuteTableUDF(dataThread1, VSServiceProvider.TaskManagerInst, VsConnectionInst);

          // start the task
          if (task != null)
          {
            string sTaskKey;
            ArrayList arResults = task.RunSync(out sTaskKey);
            dt = (DataSet)arResults[0];
          }
        }
        else
          throw new VSProviderException("GetRunRoutineCmd returned null:" + schemaName + "." + specificName);

      }
      catch (Exception e)
      {
        throw new VSCommandException("Could not  execute Table UDF", e);
      }
      return dt;
    }

    public virtual DataSet ExecuteTableUDF(String preScript, String schemaName, String specificName,
          String postScript, VSTransactionOption transactionOption, VSCommand runRtnCmd)
    {
      // Runs a caller-supplied table-function command unchanged through the synchronous
      // table-function task.
      if (schemaName == null || schemaName.Length == 0 || specificName == null || specificName.Length == 0 ||
        runRtnCmd == null)
        throw new ArgumentException("ExecuteTableUDF");

      DataSet dt = null;

      try
      {
        // create taskExecuteRoutine
        RuntimeSettingsRoutine dataThread1 = new RuntimeSettingsRoutine(preScript,
                                    postScript, runRtnCmd, transactionOption);
        TaskServerDataAccess taskExecuteRoutine1 = new TaskServerDataAccess();
        TaskExecuteRoutine task2 = taskExecuteRoutine1.createTaskExecuteTableUDF(dataThread1, VSServiceProvider.TaskManagerInst, VsConnectionInst);

        // start the task
        if (task2 != null)
        {
          string sTaskKey;
          ArrayList arResults = task2.RunSync(out sTaskKey);
          dt = (DataSet)arResults[0];
        }
      }
      catch (Exception e)
      {
        throw new VSCommandException("Could not  execute Table UDF", e);
      }
      return dt;
    }

    #region IBM.Data.Tools.Provider.Common.IVSProviderObject Members

    /// <summary>
    /// This method provides the  basic "Drop" statement for the current object
    /// </summary>
    /// <returns>VSCommand</returns>
    public override VSCommand GetDbObjectDrop(string schemaName, string uniqueName)
    {
      // Returns a drop command for one function, or for one function inside a module when module
      // support is on.
      if (schemaName == null || schemaName.Length == 0 || uniqueName == null || uniqueName.Length == 0)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetDbObjectDrop");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSFunc_GetDbObjectDrop, 1, "ArgumentException: GetDbObjectDrop");
        throw new ArgumentException("GetDbObjectDrop");
      }

      string command;

      command = "drop specific function ";

      DataConn d = VsConnectionInst.DataConn;

      // When modules are supported and the schema contains a dot, for example S1.M1, the result is
      // "ALTER MODULE S1.M1", a line break, and "   DROP FUNCTION F1", with both names used
      // unformatted.
      if ((d.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported)) == true)
      {
        String[] folder = schemaName.Split(new char[] { '.' });
        if (folder.Length > 1)
        {
          command = "ALTER MODULE " + schemaName + "\r\n";
          command = command + "   DROP FUNCTION " + uniqueName;
          return GetSQLCommand(command);
        }
        else
        {
          //doing this last in case we have any special identifiers that require delimiters     
          String schemaNameRMD = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(schemaName);
          String uniqueNameRMD = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(uniqueName);

          return GetSQLCommand(command + schemaNameRMD + "." + uniqueNameRMD);
        }
      }
      else
      {
        //doing this last in case we have any special identifiers that require delimiters
        String schemaNameRMD = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(schemaName);
        String uniqueNameRMD = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(uniqueName);

        return GetSQLCommand(command + schemaNameRMD + "." + uniqueNameRMD);
      }

    }
    #endregion
  }
  // End VSFunc Class
}
