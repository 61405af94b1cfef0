/*
 * Serves database object metadata to the Visual Studio data tooling through one VSConnection and
 * its DbConnection. Subclasses supply the per-type SQL commands and background tasks by overriding
 * the virtual methods that here throw NotImplementedException. Several reads look in the cache
 * model from Model.createMaster first and fall back to the server through a VSCommand or a
 * synchronously run task, and the XML paths write fresh results back as DataSet XML. Results leave
 * as XML strings or as DataReaders built from DataTables, after the customize hooks and, on the WB
 * paths, after index-row filtering and schema-qualification of TABNAME and SPECIFICNAME. Child
 * providers for indexes, keys and constraints are reached through the connection and take this
 * object's VSCacheElementStr before each lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;

using IBM.Data.Tools;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.VSCache;
using IBM.Data.Tools.ModelExtension.Common;

using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// Subclasses fill in the per-type parts by overriding GetDbObject, GetDbObjectDetails,
	/// GetDbObjectDrop and the get...Task factories, and may override customizeVSDataTable and
	/// customizeVSDataTableDetails to reshape tables before they become readers.
	/// </summary>
	public class VSDbProviderObjectBase
	{
        /// <summary>
        /// Used as the TableName of detail tables built in GetXmlDbObjectDetails, and with "S"
        /// appended ("COLUMNS") as the name of the wrapping DataSet, so it sets the row and root
        /// element names in the returned XML.
        /// </summary>
        public string VSCacheElementColumnStr = "COLUMN";
        internal string objectSource;
        internal string objectTypeName;
        internal string routineFileExtension;
		/// <summary>
		/// GetXmlDbObject uses it as the TableName of the object-list table; getEmbeddedObjectsStr
		/// and its siblings overwrite a child's value with the parent's before each lookup.
		/// </summary>
		public string VSCacheElementStr;
		/// <summary>
		/// SetFilterInfo does nothing while this is null or empty; otherwise it is matched against
		/// the second column of the connection's folder-options table to pick the name filter.
		/// </summary>
		public string FolderName;
        internal string sqlScript;

		public IBM.Data.Tools.Property.UIPropertyClass UIPropertiesInst;
		public IBM.Data.Tools.Property.UIPropertyClass UIParamPropertiesInst;

        #region  UI properties
        public virtual int UIMaxLength
        {
            get
            {
                return this.dbUIMaxLength;
            }
            set
            {
                this.dbUIMaxLength = value;
            }
        }
        public virtual int UIColumnMaxLength
        {
            get
            {
                return this.dbUIColumnMaxLength;
            }
            set
            {
                this.dbUIColumnMaxLength = value;
            }
        }
        #endregion    
        /// <summary>
        /// Replaces any existing UIParamPropertiesInst with a newly constructed UIPropertyClass; an
        /// override can build a different instance.
        /// </summary>
        public virtual void CreateUIParamPropertyInst()
		{
            UIParamPropertiesInst = new IBM.Data.Tools.Property.UIPropertyClass();
		}

		/// <summary>
		/// Does nothing in the base class, so UIParamPropertiesInst is left as it is whatever core
		/// is passed.
		/// </summary>
		public virtual void InitializeUIParamPropertyInst( IBM.Data.Tools.IBMObjects.IServerCore core )
		{
		}

        /// <summary>
        /// Starts as ObjectType.NULL; getEmbeddedObjects and the three-argument detail readers
        /// compare its enum name, trimmed and upper-cased, with "INDEX" to switch on the AS400
        /// constraint-merge path.
        /// </summary>
        private ObjectType dbObjectType = ObjectType.NULL;
        public ObjectType ObjectTypeVal
        {
            get
            {
                return dbObjectType;
            }
            set
            {
                dbObjectType = value;
            }
        }

        /// <summary>
        /// Created in the constructor with a back reference to this provider; SetFilterInfo fills
        /// it, and getGetObjectsDetailsTask may replace it with a new VSFilter.
        /// </summary>
        private VSFilter dbFilter;
        public VSFilter Filter
        {
            get
            {
                return dbFilter;
            }
            set
            {
                dbFilter = value;
            }
        }

        string dbNameColumnString;
        public string SchemaColumnName
        {
            get
            {
                return dbNameColumnString;
            }
            set
            {
                dbNameColumnString = value;
            }
        }
        string dbUniqueNameColumnString;
        public string NameColumnName
        {
            get
            {
                return dbUniqueNameColumnString;
            }
            set
            {
                dbUniqueNameColumnString = value;
            }
        }

        /// <summary>
        /// Both limits stay 32767 until assigned through UIMaxLength or UIColumnMaxLength, whose
        /// virtual accessors also let a subclass report another value without touching these
        /// fields.
        /// </summary>
        int dbUIMaxLength = 32767;
        int dbUIColumnMaxLength = 32767;

        /// <summary>
        /// Task factory shared by this instance; getGetObjectsDetailsTask builds its details task
        /// through it.
        /// </summary>
        internal TaskServerDataAccess taskServerDataAccess = new TaskServerDataAccess();

        /// <summary>
        /// Holds a ModelFeature enum name as text; GetDataReaderDbObject compares it with the
        /// suffix after "__" in dirty-list keys using exact string equality, so the spelling must
        /// match the one used in those keys.
        /// </summary>
        string modelFeatureFlag = ModelFeature.None.ToString();

		/// <summary>
		/// Rejects a null VSConnection, or one whose DbConnectionInst is null, with
		/// ArgumentException, so at construction the instance always has a DbConnection for
		/// GetCommand and ExecuteCommand.
		/// </summary>
		public VSDbProviderObjectBase(VSConnection vsConnection)
		{
            if (vsConnection == null || vsConnection.DbConnectionInst == null)
                throw new ArgumentException("VSDbProviderObjectBase");
            this.vsConnectionInst = vsConnection;
            this.dbConnection = vsConnection.DbConnectionInst;
            // The filter receives this object, the same back reference getGetObjectsDetailsTask
            // later reads as Filter.DbObjectBase.
            this.dbFilter = new VSFilter(this);
        }

        /// <summary>
        /// Evicts one object from the cache model, identified by this provider together with schema
        /// and unique name; ExecuteDropObject calls it once the drop command has run.
        /// </summary>
        public virtual void RemoveVSCacheObject(string schemaName, string uniqueName)
        {
            Model csharpdbmodel = Model.createMaster();
            csharpdbmodel.RemoveVSObject(this, schemaName, uniqueName);
        }

        public virtual ArrayList GetPrivileges()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Names are checked before the try block, so null or empty input surfaces as a plain
        /// ArgumentException rather than a VSCommandException. The command comes from the virtual
        /// GetDbObjectDrop; the base version throws NotImplementedException, which the catch wraps.
        /// </summary>
        public virtual int ExecuteDropObject(String schemaName, String uniqueName)
        {
            if (schemaName == null || uniqueName == null)
                throw new ArgumentException("ExecuteDropObject");
            if (schemaName.Length == 0 || uniqueName.Length == 0)
                throw new ArgumentException("ExecuteDropObject");
            int recordsAffected = -1;
            try
            {
                VSCommand vsCommand = GetDbObjectDrop(schemaName, uniqueName);
                recordsAffected = vsCommand.ExecuteCommand();
                // Eviction runs only after ExecuteCommand returns, so a failed drop leaves the
                // cache entry in place; if eviction itself throws, the object is already dropped
                // yet the caller still receives a VSCommandException.
                RemoveVSCacheObject(schemaName, uniqueName);
            }
            catch (Exception exc)
            {
                throw new VSCommandException("Could not GetDbObjectDrop", exc);
            }
            return recordsAffected;
        }

        /// <summary>
        /// Same flow as the two-argument overload; versionID reaches only GetDbObjectDrop, while
        /// eviction ignores it and removes by schema and unique name alone.
        /// </summary>
        public virtual int ExecuteDropObject(String schemaName, String uniqueName, String versionID)
        {
            if (schemaName == null || uniqueName == null)
                throw new ArgumentException("ExecuteDropObject");
            if (schemaName.Length == 0 || uniqueName.Length == 0)
                throw new ArgumentException("ExecuteDropObject");
            int recordsAffected = -1;
            try
            {
                VSCommand vsCommand = GetDbObjectDrop(schemaName, uniqueName, versionID);
                recordsAffected = vsCommand.ExecuteCommand();
                RemoveVSCacheObject(schemaName, uniqueName);
            }
            catch (Exception exc)
            {
                throw new VSCommandException("Could not GetDbObjectDrop", exc);
            }
            return recordsAffected;
        }

        /// <summary>
        /// Reads and writes the same text as SetModelFeatureType and GetModelFeatureType; assigning
        /// here stores the string unchanged, so a value that is not a ModelFeature name reaches
        /// StringToModelFeature as given.
        /// </summary>
        public String ModelFeatureType
        {
            get
            {
                return modelFeatureFlag;
            }
            set
            {
                modelFeatureFlag = value;
            }
        }

        public void SetModelFeatureType(ModelFeature feature)
        {
            this.modelFeatureFlag = feature.ToString();
        }

        /// <summary>
        /// Converts the stored name back to the enum through MExtensionCommon.StringToModelFeature;
        /// with no setter called it starts from ModelFeature.None's name.
        /// </summary>
        public ModelFeature GetModelFeatureType()
        {
            return MExtensionCommon.StringToModelFeature(this.modelFeatureFlag);
        }

        /// <summary>
        /// GetCommand and both ExecuteCommand overloads read this field at call time, so replacing
        /// it redirects later commands; VsConnectionInst is not changed along with it.
        /// </summary>
        public System.Data.Common.DbConnection DbConnection
        {
            get
            {
                return dbConnection;
            }
            set
            {
                dbConnection = value;
            }
        }

        System.Data.Common.DbConnection dbConnection;

        public VSConnection VsConnectionInst
        {
            get
            {
                return vsConnectionInst;
            }
            set
            {
                vsConnectionInst = value;
            }
        }

        VSConnection vsConnectionInst;

		public virtual VSCommand GetDbObject()
		{
            throw new NotImplementedException();
        }

        public virtual VSCommand GetDbObject(string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetAsConstrainDataTable(string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetAsConstrainIndexDataTable(string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetDbObjectDetails(string schemaName, string uniqueName, string procId)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }

        public virtual DataTable GetDbObjectbtsIndex(string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetDbObjectDetails()
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetTableFunctionColumns(string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetFunctionDetails(string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }

        public virtual object GetPropertyClassName()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Cache-first: a hit is returned as stored, otherwise the virtual GetDbObjectDetails runs
        /// on the server and its table is renamed, cached and serialized. Any exception in the
        /// body, including NotImplementedException from the base command method, is traced and
        /// rethrown as VSProviderException with the original as inner exception.
        /// </summary>
        public virtual String GetXmlDbObjectDetails(string schemaName, string uniqueName)
        {
			String vsCacheString = null;
			try
			{
				// Only null counts as a miss; an empty cached string skips the server query, is
				// reported by the trace check below, and is returned.
				vsCacheString = GetStringDetailsFromVSCache( schemaName, uniqueName );
				if( vsCacheString == null )
				{
                    VSCommand vsCommand = GetDbObjectDetails(schemaName, uniqueName);
                    // A subclass may return null to mean no details; that returns null at once,
                    // without the trace calls below.
                    if (vsCommand == null)
                        return null;
                    DataTable aDataTable = vsCommand.GetDataTable();
                    // The table is named before caching, so both the cached and the returned XML
                    // use COLUMN as the element for each row.
                    aDataTable.TableName = VSCacheElementColumnStr;
                    // The cached string is produced here, before the DataSet is renamed to COLUMNS
                    // below; a table without a DataSet is attached to a new one inside this call.
                    SetDataTableDetailsToVSCache(schemaName, uniqueName, aDataTable);
                    if (aDataTable.DataSet != null)
                    {
                        // Renaming makes "COLUMNS" the root element of the returned XML, with one
                        // COLUMN element per row.
                        aDataTable.DataSet.DataSetName = VSCacheElementColumnStr + "S";                        
                       vsCacheString = aDataTable.DataSet.GetXml();
                    }else{
                        DataSet d = new DataSet(VSCacheElementColumnStr + "S");
                        d.Tables.Add(aDataTable);
                        vsCacheString = d.GetXml();
                    }
				}
				// Reached for both cache hits and fresh reads; a null or empty result is only
				// traced, not treated as an error, and is still returned.
				if( vsCacheString == null || vsCacheString.Length == 0 )
				{
					VSTrace.WriteLineIf( VSTrace.GetTraceSwitch( VSComponent.VSProviderCommon ).TraceError, "GetXmlDbObjectDetails returned null" );
					VsaiDB2Trace.FncData( VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetXmlDbObjectDetails, 2, "GetXmlDbObjectDetails returned null" );
				}
                // Traces the complete XML text at level 3, whatever its length.
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetXmlDbObjectDetails, 3, vsCacheString);
				return vsCacheString;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ex.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetXmlDbObjectDetails, 1, ex.Message);
                throw new VSProviderException("GetDataReaderDbObjectDetails failed: " + schemaName + ":" + uniqueName, ex);
            }
        }

        /// <summary>
        /// List counterpart of GetXmlDbObjectDetails: cache lookup through GetStringFromVSCache,
        /// and on a miss the virtual GetDbObject result is named by VSCacheElementStr, stored with
        /// SetDataTableToVSCache and serialized. A null command from GetDbObject fails on the next
        /// line and surfaces as VSProviderException.
        /// </summary>
        public virtual String GetXmlDbObject()
		{
			String vsCacheString = null;
			try
			{
				vsCacheString = GetStringFromVSCache();
				if( vsCacheString == null )
				{
					VSCommand vsCommand = GetDbObject();
                    DataTable aDataTable = vsCommand.GetDataTable();
                    aDataTable.TableName = this.VSCacheElementStr;
                        SetDataTableToVSCache(aDataTable);
                        if (aDataTable.DataSet != null)
                        {
                            // Here the DataSet keeps whatever name it already has; the list path
                            // does not rename it the way the details path does.
                            vsCacheString = aDataTable.DataSet.GetXml();
                        }else{
                            DataSet d = new DataSet();
                            d.Tables.Add(aDataTable);
                            vsCacheString = d.GetXml();
                        } 
				}
				if( vsCacheString == null || vsCacheString.Length == 0 )
				{
					VSTrace.WriteLineIf( VSTrace.GetTraceSwitch( VSComponent.VSProviderCommon ).TraceError, "GetXmlDbObject returned null" );
					VsaiDB2Trace.FncData( VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetXmlDbObject, 2, "GetXmlDbObject returned null" );
				}
                return vsCacheString;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ex.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetXmlDbObject, 1, ex.Message);
                throw new VSProviderException("GetXmlDbObject failed: ", ex);
            }
        }

        public virtual String GetXmlDbObjectDetailsDeep(string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }
        
        public virtual String GetXmlIdsDbObjectDetailsDeep(string schemaName, string uniqueName, string procId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Normalizes both names in place through SQLIdentifierFormatter; because the parameters
        /// are ref, the caller's variables change too.
        /// </summary>
        protected void fixIdentifiers(ref string schemaName, ref string uniqueName)
        {
            SQLIdentifierFormatter.FormatSingleQuotedNameForObject(ref schemaName);
            SQLIdentifierFormatter.FormatSingleQuotedNameForObject(ref uniqueName);
        }

        /// <summary>
        /// Index, unique-key, foreign-key and constraint lookups follow this pattern: take the
        /// child provider from VsConnectionInst and return its XML details through
        /// getEmbeddedObjectsStr, which validates the names and the child.
        /// </summary>
        public virtual string GetIndexes(string schemaName, string uniqueName)
        {
            VSIndex indexObjectProvider = this.VsConnectionInst.IndexObjectProvider;
            return getEmbeddedObjectsStr(indexObjectProvider, schemaName, uniqueName);
        }

        public virtual string GetTriggers(string schemaName, string uniqueName)
        {
            VSTrigger triggerObjectProvider = this.VsConnectionInst.TriggerObjectProvider;
            return getEmbeddedObjectsStr(triggerObjectProvider, schemaName, uniqueName);
        }

        public virtual string GetXmlSchemaComponent(string schemaName, string uniqueName)
        {
            VSTrigger triggerObjectProvider = this.VsConnectionInst.TriggerObjectProvider;
            return getEmbeddedObjectsStr(triggerObjectProvider, schemaName, uniqueName);
        }
        public virtual string GetXmlSchema(string schemaName, string uniqueName)
        {
            VSTrigger triggerObjectProvider = this.VsConnectionInst.TriggerObjectProvider;
            return getEmbeddedObjectsStr(triggerObjectProvider, schemaName, uniqueName);
        }
        public virtual string GetUniqueKeys(string schemaName, string uniqueName)
        {
            VSUniqueKey uniqueKeyObjectProvider = this.VsConnectionInst.UniqueKeysObjectProvider;
            return getEmbeddedObjectsStr(uniqueKeyObjectProvider, schemaName, uniqueName);
        }
        public virtual string GetForeignKeys(string schemaName, string uniqueName)
        {
            VSForeignKey foreignKeyObjectProvider = this.VsConnectionInst.ForeignKeysObjectProvider;
            return getEmbeddedObjectsStr(foreignKeyObjectProvider, schemaName, uniqueName);
        }
        public virtual string GetConstraints(string schemaName, string uniqueName)
        {
            VSConstraint constraintsObjectProvider = this.VsConnectionInst.ConstraintsObjectProvider;
            return getEmbeddedObjectsStr(constraintsObjectProvider, schemaName, uniqueName);
        }

        /// <summary>
        /// Both names must be non-empty and the child non-null, or ArgumentException is thrown
        /// before anything is changed.
        /// </summary>
        protected string getEmbeddedObjectsStr(VSDbProviderObjectBase vsObj, string schemaName, string uniqueName)
        {
            if (schemaName == null || schemaName.Length == 0 || uniqueName == null || uniqueName.Length == 0)
                throw new ArgumentException("getEmbeddedObjectsStr");
            if (vsObj == null) throw new ArgumentException("getEmbeddedObjectsStr");
            // Copies this provider's VSCacheElementStr onto the child; the value is not restored
            // afterwards, so the child keeps it for later calls.
            vsObj.VSCacheElementStr = this.VSCacheElementStr;
            return vsObj.GetXmlDbObjectDetails(schemaName, uniqueName);
        }

        /// <summary>
        /// Reader counterpart of getEmbeddedObjectsStr. The active Visual Studio document picks the
        /// path: an .aspx page gets the child's qualified WB reader, anything else its task-based
        /// reader, and for AS400 index children constraint index rows are merged in on both paths.
        /// </summary>
        protected DataReader getEmbeddedObjects(VSDbProviderObjectBase vsObj, string schemaName, string uniqueName)
        {
            if (schemaName == null || schemaName.Length == 0 || uniqueName == null || uniqueName.Length == 0)
                throw new ArgumentException("getEmbeddedObjects");
            if (vsObj == null) throw new ArgumentException("getEmbeddedObjects");

            vsObj.VSCacheElementStr = this.VSCacheElementStr;
            EnvDTE.Document userDoc = Package.Common.VSServiceProvider.DteInst.ActiveDocument;

            // A null document or empty name falls through to the plain reader. The test is a
            // case-sensitive substring match: "Default.aspx" and "Page.aspx.cs" take the WB path,
            // "Form1.cs" does not.
            if (userDoc != null && userDoc.Name != null && userDoc.Name.Length > 0 && userDoc.Name.Contains(".aspx"))
            {
                DataReader wbDataReader = vsObj.GetDataReaderDbObjectDetailsWB(schemaName, uniqueName);
                // The platform name is trimmed and upper-cased, so " as400 " also matches; the WB
                // path passes true so merged rows get schema-qualified TABNAME values.
                if (VsConnectionInst.DataConn.DbPlatformName.Trim().ToUpper().Equals("AS400") &&
                    (vsObj.ObjectTypeVal).ToString().Trim().ToUpper().Equals("INDEX"))
                {
                    wbDataReader = GetAsConstrainIndexDataReader(vsObj, schemaName, uniqueName, wbDataReader, true);
                }
                return wbDataReader;
            }

            // Plain path: details come from the child's task-based reader, and merged AS400 rows
            // keep unqualified table names.
            DataReader odataReader =
            vsObj.GetDataReaderDbObjectDetails(schemaName,
                uniqueName);
            if (VsConnectionInst.DataConn.DbPlatformName.Trim().ToUpper().Equals("AS400"))
            {
                if ((vsObj.ObjectTypeVal).ToString().Trim().ToUpper().Equals("INDEX"))
                {
                    odataReader = GetAsConstrainIndexDataReader(vsObj, schemaName, uniqueName, odataReader, false);
                }
            }
            return odataReader;
        }
        /// <summary>
        /// Merges constraint-backed index rows into an existing reader. dr must be an
        /// AdoDotNetDataTableReader, since its InnerDataTable is read directly; the extra rows come
        /// from the child's GetAsConstrainIndexDataTable. A null constraint table returns dr
        /// untouched.
        /// </summary>
        private DataReader GetAsConstrainIndexDataReader(VSDbProviderObjectBase vsObj, string schemaName, string uniqueName, DataReader dr, bool qualifyTableNames)
        {
            DataTable schemaTableGlobal = ((AdoDotNetDataTableReader)dr).InnerDataTable;

            VSCommand constrainCommand = vsObj.GetAsConstrainIndexDataTable(schemaName, uniqueName);

            DataTable constrainTable = constrainCommand.GetDataTable();
            if (constrainTable != null)
            {
                // Chooses between appending and replacing: if the server table has rows or more
                // than 10 columns, constraint rows are appended to it; otherwise the constraint
                // table becomes the result. An empty 8-column table is replaced, an empty
                // 12-column table receives the rows.
                if (schemaTableGlobal.Rows.Count > 0 || schemaTableGlobal.Columns.Count > 10)
                {
                    constrainTable.TableName = "INDEX";
                    // Ten named columns are copied per row; if either table lacks one, the indexer
                    // throws and the exception propagates out through getEmbeddedObjects, since
                    // nothing here catches it.
                    foreach (DataRow constrainRow in constrainTable.Rows)
                    {
                        // add new row
                        DataRow newRow = schemaTableGlobal.NewRow();
                        newRow["INDSCHEMA"] = constrainRow["INDSCHEMA"];
                        newRow["INDNAME"] = constrainRow["INDNAME"];
                        newRow["TABSCHEMA"] = constrainRow["TABSCHEMA"];
                        newRow["TABNAME"] = constrainRow["TABNAME"];
                        if (qualifyTableNames)
                        {
                            // MaxLength is raised before the longer qualified value is written, so
                            // a column sized for a bare name does not reject it. TABSCHEMA S and
                            // TABNAME T become FormatModelIdentifier("S") + "." +
                            // FormatModelIdentifier("T").
                            schemaTableGlobal.Columns["TABNAME"].MaxLength = 255;
                            newRow["TABNAME"] = SQLIdentifierFormatter.FormatModelIdentifier(constrainRow["TABSCHEMA"].ToString()) + "." + SQLIdentifierFormatter.FormatModelIdentifier(constrainRow["TABNAME"].ToString());
                        }
                        newRow["COLNAME"] = constrainRow["COLNAME"];
                        newRow["UNIQUERULE"] = constrainRow["UNIQUERULE"];
                        newRow["INDEXTYPE"] = constrainRow["INDEXTYPE"];
                        newRow["COLSEQ"] = constrainRow["COLSEQ"];
                        newRow["COLORDER"] = constrainRow["COLORDER"];
                        newRow["TYPENAME"] = constrainRow["TYPENAME"];
                        schemaTableGlobal.Rows.Add(newRow);
                    }
                    DataSet ds = schemaTableGlobal.DataSet;
                    if (ds == null)
                    {
                        ds = new DataSet();
                        ds.Tables.Add(schemaTableGlobal);
                    }
                    ds.GetXml();
                    dr = VSProviderUtil.GetDataReader(schemaTableGlobal);
                }
                else
                {
                    // Replacement path: with qualification requested, each constraint row's
                    // TABNAME is rewritten in place; a row that fails, such as one in a table
                    // missing TABSCHEMA, keeps its value because the empty catch absorbs the
                    // error.
                    if (qualifyTableNames)
                    {
                        foreach (DataRow origRow in constrainTable.Rows)
                        {
                            try
                            {
                                constrainTable.Columns["TABNAME"].MaxLength = 255;
                                origRow["TABNAME"] =
                                    SQLIdentifierFormatter.FormatModelIdentifier(origRow["TABSCHEMA"].ToString()) + "." +
                                    SQLIdentifierFormatter.FormatModelIdentifier(origRow["TABNAME"].ToString());
                            }
                            catch
                            {
                            }
                        }
                    }
                    // The reader wraps the constraint table alone, so in this branch the server
                    // table's own structure is not part of the result.
                    dr = VSProviderUtil.GetDataReader(constrainTable);
                }
            }
            return dr;
        }

        /// <summary>
        /// Writes a ready-made XML string as the child's cached details after the same name checks
        /// and VSCacheElementStr copy as getEmbeddedObjectsStr; an empty string is rejected by
        /// SetStringDetailsToVSCache.
        /// </summary>
        protected void setEmbeddedObjectsVSCacheStr(VSDbProviderObjectBase vsObj, string schemaName, string uniqueName, string xmlStr)
        {
            if (schemaName == null || schemaName.Length == 0 || uniqueName == null || uniqueName.Length == 0)
                throw new ArgumentException("setEmbeddedObjectsVSCacheStr");
            if (vsObj == null) throw new ArgumentException("setEmbeddedObjectsVSCacheStr");
            vsObj.VSCacheElementStr = this.VSCacheElementStr;
            vsObj.SetStringDetailsToVSCache(schemaName, uniqueName, xmlStr);
        }

        /// <summary>
        /// Reads the child's cached details string only; null means not cached, and no server query
        /// is made.
        /// </summary>
        protected string getEmbeddedObjectsVSCacheStr(VSDbProviderObjectBase vsObj, string schemaName, string uniqueName)
        {
            if (schemaName == null || schemaName.Length == 0 || uniqueName == null || uniqueName.Length == 0)
                throw new ArgumentException("getEmbeddedObjectsVSCacheStr");
            if (vsObj == null) throw new ArgumentException("getEmbeddedObjectsVSCacheStr");
            vsObj.VSCacheElementStr = this.VSCacheElementStr;
            return vsObj.GetStringDetailsFromVSCache(schemaName, uniqueName);
        }

        public virtual string GetOptions(string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }

        public virtual void SetOptions(string schemaName, string uniqueName, String xmlStr)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Copies connection-level filter settings into dbFilter, returning without any change when
        /// the connection has no filter info or FolderName is null or empty.
        /// </summary>
        public virtual void SetFilterInfo()
        {
            if (VsConnectionInst.ConnFilterInfo == null) return;
            if (FolderName == null) return;
            if (FolderName.Length == 0) return;
            // The schema filter is normalized through FormatModelIdentifier before it is stored,
            // so it is held in the model's identifier form.
            dbFilter.SchemaFilter = SQLIdentifierFormatter.FormatModelIdentifier(this.VsConnectionInst.ConnFilterInfo.SchemaFilter);
            dbFilter.ExcludeSystemSchemas = this.VsConnectionInst.ConnFilterInfo.ExcludeSystemSchemas;
            // Only the first table of FolderOptions is scanned: column 1 holds the folder name and
            // column 2 the filter text. String.Compare here is culture-sensitive and
            // case-sensitive, so "Tables" does not match "TABLES"; the first match wins and a miss
            // leaves dbFilter.Filter as it was.
            foreach (System.Data.DataRow dr in this.VsConnectionInst.ConnFilterInfo.FolderOptions.Tables[0].Rows)
            {
                if (String.Compare(dr[1].ToString(), FolderName) == 0)
                {
                    dbFilter.Filter = SQLIdentifierFormatter.FormatModelIdentifier(dr[2].ToString());
                    break;
                }
            }
        }

        public virtual String GetRoutineOptions(string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }

        public virtual void SetRoutineOptions(string schemaName, string uniqueName, string options)
        {
            throw new NotImplementedException();
        }

        public virtual String GetSource(string catalogName, string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }

        public virtual String GetDropSource(String catalogName, string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetDbObjectDrop(string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetDbObjectDrop(string schemaName, string uniqueName, string versionID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds the row-limit clause text; for 10 the result is "fetch first 10 row only".
        /// Subclasses can override it to produce a different clause.
        /// </summary>
        public virtual string GetSQLForMaxRowsSQL(int maxNumberOfRows)
        {
            return String.Format("fetch first {0} row only", maxNumberOfRows);
        }

        /// <summary>
        /// Thin wrappers that choose CommandType.Text or CommandType.StoredProcedure for
        /// GetCommand.
        /// </summary>
        protected VSCommand GetSQLCommand(string sql)
        {
            return GetCommand(sql, CommandType.Text);
        }

        protected VSCommand GetProcCommand(string procName)
        {
            return GetCommand(procName, CommandType.StoredProcedure);
        }

        /// <summary>
        /// Builds a command on the current dbConnection field and wraps it in a VSCommand without
        /// executing it; any failure while building becomes a VSProviderException carrying the
        /// cause.
        /// </summary>
        protected VSCommand GetCommand(string commandText, CommandType commandType)
        {
            VSCommand vsCommand = null;
            try
            {
                System.Data.Common.DbCommand dbCommand = dbConnection.CreateCommand();
                dbCommand.CommandText = commandText;
                dbCommand.CommandType = commandType;
                dbCommand.Connection = dbConnection;
                vsCommand = new VSCommand(dbCommand);
            }
            catch (Exception ex)
            {
                throw new VSProviderException("GetCommand failed:", ex);
            }
            if (vsCommand == null)
            {
                throw new VSProviderException("GetCommand returned null");
            }
            return vsCommand;
        }

        public virtual IBM.Data.Tools.Properties.Common.IProperty GetPrivilegePropertyClass()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs commandText at once as CommandType.Text and returns the count from ExecuteNonQuery;
        /// a failure throws VSProviderException rather than returning the initial -1.
        /// </summary>
        public int ExecuteCommand(string commandText)
        {
            int recordsAffected = -1;
            try
            {
                System.Data.Common.DbCommand dbCommand = dbConnection.CreateCommand();
                dbCommand.CommandText = commandText;
                dbCommand.CommandType = CommandType.Text;
                dbCommand.Connection = dbConnection;
                recordsAffected = dbCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new VSProviderException("ExecuteCommand failure:", ex);
            }
            return recordsAffected;
        }
        /// <summary>
        /// Delegates to the VSConnection and returns its string result; no wrapping or tracing
        /// happens here.
        /// </summary>
        public string ExecuteScript(string commandText)
        {
            return this.VsConnectionInst.ExecuteScript(commandText);
        }

        /// <summary>
        /// Same as the text overload, with the command type supplied by the caller.
        /// </summary>
        public int ExecuteCommand(string commandText, CommandType commandType)
        {
            int recordsAffected = -1;
            try
            {
                System.Data.Common.DbCommand dbCommand = dbConnection.CreateCommand();
                dbCommand.CommandText = commandText;
                dbCommand.CommandType = commandType;
                dbCommand.Connection = dbConnection;
                recordsAffected = dbCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new VSProviderException("ExecuteCommand failure:", ex);
            }
            return recordsAffected;
        }

        /// <summary>
        /// Stores the object list as DataSet XML in the cache model. A table without a DataSet is
        /// added to a new one and stays attached; since a DataTable can belong to only one DataSet,
        /// the caller cannot add it to another afterwards.
        /// </summary>
        internal virtual void SetDataTableToVSCache(DataTable dt)
        {
            if (dt == null) throw new ArgumentException("SetDataTableToVSCache");
            DataSet ds = null;
            if (dt.DataSet == null)
            {
                ds = new DataSet();
                ds.Tables.Add(dt);
            }else{
                ds = dt.DataSet;
            }
            Model csharpdbmodel = Model.createMaster();
            csharpdbmodel.SetServerObjects(this, ds.GetXml());
        }
        /// <summary>
        /// Caches a prepared XML string for the object list; null or empty input throws
        /// ArgumentException before the cache model is touched.
        /// </summary>
        internal virtual void SetDataTableToVSCacheStr(string xmlStr)
        {
            if (xmlStr == null || xmlStr.Length == 0) throw new ArgumentException("SetDataTableToVSCacheStr");
            Model csharpdbmodel = Model.createMaster();
            csharpdbmodel.SetServerObjects(this, xmlStr);
        }
        /// <summary>
        /// Per-object variant of SetDataTableToVSCache keyed by schema and unique name, with the
        /// same DataSet attachment side effect.
        /// </summary>
        internal void SetDataTableDetailsToVSCache(string schemaName, string uniqueName, DataTable dt)
        {
            if (dt == null) throw new ArgumentException("SetDataTableDetailsToVSCache");
            DataSet ds;
            if (dt.DataSet == null)
            {
                ds = new DataSet();
                ds.Tables.Add(dt);
            }
            else
            {
                ds = dt.DataSet;
            }
            Model csharpdbmodel = Model.createMaster();
            csharpdbmodel.SetServerObjectDetails(this, schemaName, uniqueName, ds.GetXml());
        }
        /// <summary>
        /// Overload without schema and name; the cache model receives only this provider and the
        /// XML.
        /// </summary>
        internal void SetDataTableDetailsToVSCache(DataTable dt)
        {
            if (dt == null) throw new ArgumentException("SetDataTableDetailsToVSCache");
            DataSet ds;
            if (dt.DataSet == null)
            {
                ds = new DataSet();
                ds.Tables.Add(dt);
            }
            else
            {
                ds = dt.DataSet;
            }
            Model csharpdbmodel = Model.createMaster();
            csharpdbmodel.SetServerObjectDetails(this, ds.GetXml());
        }
        /// <summary>
        /// Stores prepared detail XML for one object; null or empty xmlStr throws ArgumentException
        /// before the cache model is touched.
        /// </summary>
        internal void SetStringDetailsToVSCache(string schemaName, string uniqueName, string xmlStr)
        {
            if (xmlStr == null || xmlStr.Length == 0) throw new ArgumentException("SetStringDetailsToVSCache");
            Model csharpdbmodel = Model.createMaster();
            csharpdbmodel.SetServerObjectDetails(this, schemaName, uniqueName, xmlStr);
        }

        /// <summary>
        /// Returns null when the cache has no list, holds an empty string, or the XML yields no
        /// table; otherwise the table passes through customizeVSDataTable before becoming a reader.
        /// Exceptions from the cache or parser are not caught here.
        /// </summary>
        internal DataReader GetDataReaderFromVSCache()
		{
            DataTable dt = null;
            DataReader dr = null;
            Model csharpdbmodel = Model.createMaster();
            string vsCacheString = csharpdbmodel.GetVSServerObjects( this );
            if( vsCacheString != null && vsCacheString.Length > 0 )
            {
                    dt = VSProviderUtil.GetVSDataTableFromXmlStr(vsCacheString);
                    if (dt != null)
                    {
                        // The hook runs before the reader is created, and since dt is passed by
                        // ref an override may substitute another table.
                        customizeVSDataTable(ref dt);
                        return VSProviderUtil.GetVSDataReaderFromDataTable(dt);
                    }
            }
            return dr;
        }

        /// <summary>
        /// Like GetDataReaderFromVSCache, then rewrites TABNAME and SPECIFICNAME on each row to
        /// qualified forms; each rewrite has its own try, so a table lacking those columns passes
        /// through unchanged.
        /// </summary>
        internal DataReader GetQualifiedDataReaderFromVSCache()
        {
            DataTable dt = null;
            DataReader dr = null;
            Model csharpdbmodel = Model.createMaster();
            string vsCacheString = csharpdbmodel.GetVSServerObjects(this);
            if (vsCacheString != null && vsCacheString.Length > 0)
            {
                dt = VSProviderUtil.GetVSDataTableFromXmlStr(vsCacheString);
                if (dt != null)
                {
                    customizeVSDataTable(ref dt);
                    foreach (DataRow origRow in dt.Rows)
                    {
                        try
                        {
                            dt.Columns["TABNAME"].MaxLength = 255;
                            origRow["TABNAME"] =
                                SQLIdentifierFormatter.FormatModelIdentifier(origRow["TABSCHEMA"].ToString()) + "." +
                                SQLIdentifierFormatter.FormatModelIdentifier(origRow["TABNAME"].ToString());
                        }
                        catch
                        {
                        }
                        try
                        {
                            // SPECIFICNAME is rebuilt from trimmed PROCSCHEMA and PROCNAME, with
                            // only the procedure part passed through FormatModelIdentifier:
                            // PROCSCHEMA "S  " and PROCNAME "P " give "S." followed by the
                            // formatted "P".
                            dt.Columns["SPECIFICNAME"].MaxLength = 255;
                            origRow["SPECIFICNAME"] = origRow["PROCSCHEMA"].ToString().Trim() + "." + SQLIdentifierFormatter.FormatModelIdentifier(origRow["PROCNAME"].ToString().Trim());
                        }
                        catch
                        {
                        }
                    }
                    return VSProviderUtil.GetVSDataReaderFromDataTable(dt);
                }
            }
            return dr;
        }

        /// <summary>
        /// Details counterpart of GetDataReaderFromVSCache, using customizeVSDataTableDetails and
        /// returning null on a miss. Any exception is traced with schema.name and replaced by a
        /// VSProviderException naming the object; the original message goes only to the trace.
        /// </summary>
        internal DataReader GetDataReaderDetailsFromVSCache(string schemaName, string uniqueName)
        {
            DataTable dt = null;
            DataReader dr = null;
            try
            {
                Model csharpdbmodel = Model.createMaster();

                string vsCacheString = csharpdbmodel.GetVSServerObjectDetails(this, schemaName, uniqueName);

                if (vsCacheString != null && vsCacheString.Length > 0)
                {
                    dt = VSProviderUtil.GetVSDataTableFromXmlStr(vsCacheString);
                    if (dt != null)
                    {
                        customizeVSDataTableDetails(ref dt);
                        return VSProviderUtil.GetVSDataReaderFromDataTable(dt);
                    }
                }
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, schemaName + "." + uniqueName);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDetailsFromVSCache, 1, ex.Message);
                throw new VSProviderException("GetDataReaderDetailsFromVSCache failed :" + schemaName + ":" + uniqueName);
            }
            return dr;
        }

        /// <summary>
        /// Qualified variant of the cached details reader: same lookup and hook, then TABNAME and
        /// SPECIFICNAME are rewritten per row as in GetQualifiedDataReaderFromVSCache.
        /// GetDataReaderDbObjectDetailsWB tries this before the server.
        /// </summary>
        internal DataReader GetQualifiedDataReaderDetailsFromVSCache(string schemaName, string uniqueName)
        {
            DataTable dt = null;
            DataReader dr = null;
            try
            {
                Model csharpdbmodel = Model.createMaster();

                string vsCacheString = csharpdbmodel.GetVSServerObjectDetails(this, schemaName, uniqueName);

                if (vsCacheString != null && vsCacheString.Length > 0)
                {
                    dt = VSProviderUtil.GetVSDataTableFromXmlStr(vsCacheString);
                    if (dt != null)
                    {
                        customizeVSDataTableDetails(ref dt);
                        foreach (DataRow origRow in dt.Rows)
                        {
                            try
                            {
                                dt.Columns["TABNAME"].MaxLength = 255;
                                origRow["TABNAME"] = SQLIdentifierFormatter.FormatModelIdentifier(origRow["TABSCHEMA"].ToString()) + "." + SQLIdentifierFormatter.FormatModelIdentifier(origRow["TABNAME"].ToString());
                            }
                            catch
                            {
                            }
                            try
                            {
                                dt.Columns["SPECIFICNAME"].MaxLength = 255;
                                origRow["SPECIFICNAME"] = origRow["PROCSCHEMA"].ToString().Trim() + "." + SQLIdentifierFormatter.FormatModelIdentifier(origRow["PROCNAME"].ToString().Trim());
                            }
                            catch
                            {
                            }
                        }
                        return VSProviderUtil.GetVSDataReaderFromDataTable(dt);
                    }
                }
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, schemaName + "." + uniqueName);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDetailsFromVSCacheWB, 1, ex.Message);
                throw new VSProviderException("GetDataReaderDetailsFromVSCache failed :" + schemaName + ":" + uniqueName);
            }
            return dr;
        }

        /// <summary>
        /// Raw cached detail XML for one object, or null when absent; cache errors are traced and
        /// wrapped with the inner exception kept.
        /// </summary>
        public String GetStringDetailsFromVSCache(string schemaName, string uniqueName)
        {
            string vsCacheString = null;
			try
			{
				Model csharpdbmodel = Model.createMaster();
				vsCacheString = csharpdbmodel.GetVSServerObjectDetails( this, schemaName, uniqueName );
			}
			catch (Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, schemaName + "." + uniqueName);
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetStringDetailsFromVSCache, 1, ex.Message);
				throw new VSProviderException("GetStringDetailsFromVSCache failed :" + schemaName + ":" + uniqueName, ex);
			}
            return vsCacheString;
        }

        /// <summary>
        /// Raw cached XML for this provider's whole object list; GetXmlDbObject treats a null
        /// result as a miss.
        /// </summary>
        public String GetStringFromVSCache()
        {
            string vsCacheString = null;
			try
			{
				Model csharpdbmodel = Model.createMaster();
				vsCacheString = csharpdbmodel.GetVSServerObjects( this );
			}
			catch (Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetStringFromVSCache failed");
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetStringFromVSCache, 1, ex.Message);
				throw new VSProviderException("GetStringFromVSCache failed :", ex);
			}
            return vsCacheString;
        }

        /// <summary>
        /// Looks up a single object's list entry through GetVSServerObject rather than its details;
        /// it shares a trace id with the list overload and is told apart by level 2.
        /// </summary>
        public String GetStringFromVSCache(string schemaName, string uniqueName)
        {
            string vsCacheString = null;
            try
            {
                Model csharpdbmodel = Model.createMaster();
                vsCacheString = csharpdbmodel.GetVSServerObject(this, schemaName, uniqueName);
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetStringFromVSCache failed");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetStringFromVSCache, 2, ex.Message);
                throw new VSProviderException("GetStringFromVSCache failed :", ex);
            }
            return vsCacheString;
        }

        /// <summary>
        /// Runs the virtual GetTableFunctionColumns command, builds the reader through the
        /// VSCommand from the fetched table, then passes that table to customizeVSDataTableDetails.
        /// Failures are traced and wrapped; a null reader is traced and still returned.
        /// </summary>
        public virtual DataReader GetDataReaderDbTableFunctionColumns(string schemaName, string uniqueName)
        {
            DataReader dr = null;
            try
            {
                VSCommand vsCommand = GetTableFunctionColumns(schemaName, uniqueName);
                DataTable vsDataTable = vsCommand.GetDataTable();
                dr = vsCommand.GetDataReader(vsDataTable);
                customizeVSDataTableDetails(ref vsDataTable);
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ex.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbTableFunctionColumns, 1, ex.Message);
                throw new VSProviderException("GetDataReaderDbObjectDetails failed: " + schemaName + ":" + uniqueName, ex);
            }
            if (dr == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetDataReaderDbObjectDetails returned null");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbTableFunctionColumns, 2, "GetDataReaderDbObjectDetails returned null");
            }
            return dr;
        }

        /// <summary>
        /// Server path for one object's details: builds the subclass task from
        /// getGetObjectDetailsTask, runs it with RunSync and reads the first table of the first
        /// returned DataSet. No cache is read or written here.
        /// </summary>
        public virtual DataReader GetDataReaderDbObjectDetails(string schemaName, string uniqueName)
        {
            DataReader dr = null;
            try
            {
                TaskGetObjectDetails taskGetObjectDetails = getGetObjectDetailsTask(schemaName, uniqueName);
                string genuinetaskID;
                ArrayList retDS = taskGetObjectDetails.RunSync(out genuinetaskID);
                // An empty result list or a first element that is not a DataSet throws here and
                // leaves through the catch as VSProviderException.
                DataTable vsDataTable = ((DataSet)retDS[0]).Tables[0];
                if (vsDataTable != null)
                {
                    // Only tables named INDEX, in any case, are filtered: rows whose upper-cased
                    // COLNAME contains the literal tested below are dropped; other tables pass
                    // unchanged.
                    if (vsDataTable.TableName.ToUpper() == "INDEX")
                    {
                        // remove hidden XML Columns
                        bool removed = true;
                        // Removing a row inside foreach would invalidate the enumerator, so each
                        // pass removes at most one row, breaks out, and the while loop rescans
                        // until a pass removes nothing. With three matching rows that takes four
                        // passes.
                        while (removed)
                        {
                            removed = false;
                            foreach (DataRow xmlcol in vsDataTable.Rows)
                            {
                                try
                                {
                                    if (xmlcol["COLNAME"].ToString().ToUpper().IndexOf("DB2_GENERATED_DOCID_FOR_XML") >= 0)
                                    {
                                        vsDataTable.Rows.Remove(xmlcol);
                                        vsDataTable.AcceptChanges();
                                        removed = true;
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    dr = VSProviderUtil.GetDataReader(vsDataTable); 
                }
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ex.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbObjectDetails, 8, ex.Message);
                throw new VSProviderException("GetDataReaderDbObjectDetails failed: " + schemaName + ":" + uniqueName, ex);
            }
            if (dr == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetDataReaderDbObjectDetails returned null");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbObjectDetails, 7, "GetDataReaderDbObjectDetails returned null");
            }
            return dr;
        }
        
        /// <summary>
        /// Cache-first WB reader: tries the qualified cached details, then falls back to the server
        /// task, filters index rows and qualifies TABNAME and SPECIFICNAME. The server result is
        /// not written back to the cache here.
        /// </summary>
        public virtual DataReader GetDataReaderDbObjectDetailsWB(string schemaName, string uniqueName)
        {
            DataReader dr = null;

            try
            {
                dr = GetQualifiedDataReaderDetailsFromVSCache(schemaName, uniqueName);

                {
                    AdoDotNetDataTableReader vsDataTableReader = dr as AdoDotNetDataTableReader;
                    // A cached table named INDEX is discarded, so index details always come from
                    // the server and pass the unique-rule filter below; other cached tables are
                    // returned as they are.
                    if (vsDataTableReader != null && vsDataTableReader.InnerDataTable.TableName.ToUpper() == "INDEX")
                    {
                            dr = null;
                    }
                }
                               
                if (dr == null)
                {
                    TaskGetObjectDetails taskGetObjectDetails = getGetObjectDetailsTask(schemaName, uniqueName);
                    string genuinetaskID;
                    ArrayList retDS = taskGetObjectDetails.RunSync(out genuinetaskID);
                    DataTable vsDataTable = ((DataSet)retDS[0]).Tables[0];
                    if (vsDataTable != null)
                    {
                        if (vsDataTable.TableName.ToUpper() == "INDEX")
                        {
                            bool removed = true;
                            while (removed)
                            {
                                removed = false;
                                foreach (DataRow origRow in vsDataTable.Rows)
                                {
                                    // A row that throws, for example because the table has no
                                    // UNIQUERULE column, is left in place and the scan moves on to
                                    // the next row.
                                    try
                                    {
                                        // A row survives only when UNIQUERULE is P or U and
                                        // neither rule below removes it. Traces: UNIQUERULE D is
                                        // removed; U with INDEXTYPE REG on platform UW is removed;
                                        // P on UW is kept; U on AS400 with empty INDEXTYPE is
                                        // kept.
                                        string uniqueRule = origRow["UNIQUERULE"].ToString().ToUpper();
                                        bool removeRow;
                                        if (uniqueRule != "P" && uniqueRule != "U")
                                        {
                                            removeRow = true;
                                        }
                                        else
                                        {
                                            string indexType = origRow["INDEXTYPE"].ToString().Trim();
                                            // When the connection supports the ProviderFeature
                                            // checked here, a non-empty INDEXTYPE other than REG
                                            // or U removes the row, whether its rule is P or U.
                                            if (indexType.Length > 0 &&
                                                indexType.ToUpper() != "REG" &&
                                                VsConnectionInst.DataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.Informix) &&
                                                indexType.ToUpper() != "U")
                                            {
                                                removeRow = true;
                                            }
                                            else
                                            {
                                                // On UW and OS390 only rows with UNIQUERULE P
                                                // survive; other platforms keep both P and U rows.
                                                string platformName = VsConnectionInst.DataConn.DbPlatformName.Trim().ToUpper();
                                                removeRow = (platformName.Equals("UW") || platformName.Equals("OS390")) && uniqueRule != "P";
                                            }
                                        }
                                        if (removeRow)
                                        {
                                            vsDataTable.Rows.Remove(origRow);
                                            vsDataTable.AcceptChanges();
                                            removed = true;
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }

                        // Qualification runs on all remaining rows, index or not; both rewrites
                        // match GetQualifiedDataReaderFromVSCache, so server and cached results
                        // take the same form.
                        foreach (DataRow origRow in vsDataTable.Rows)
                        {
                            try
                            {
                                vsDataTable.Columns["TABNAME"].MaxLength = 255;
                                origRow["TABNAME"] =
                                    SQLIdentifierFormatter.FormatModelIdentifier(origRow["TABSCHEMA"].ToString()) + "." +
                                    SQLIdentifierFormatter.FormatModelIdentifier(origRow["TABNAME"].ToString());
                            }
                            catch
                            {
                            }
                            try
                            {
                                vsDataTable.Columns["SPECIFICNAME"].MaxLength = 255;
                                origRow["SPECIFICNAME"] = origRow["PROCSCHEMA"].ToString().Trim() + "." + SQLIdentifierFormatter.FormatModelIdentifier(origRow["PROCNAME"].ToString().Trim());
                            }
                            catch
                            {
                            }
                        }

                        dr = VSProviderUtil.GetDataReader(vsDataTable);
                    }
                }
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ex.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbObjectDetailsWB, 5, ex.Message);
                throw new VSProviderException("GetDataReaderDbObjectDetails failed: " + schemaName + ":" + uniqueName, ex);
            }

            if (dr == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetDataReaderDbObjectDetails returned null");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbObjectDetailsWB, 6, "GetDataReaderDbObjectDetails returned null");
            }
            return dr;
        }

        /// <summary>
        /// Reads the object details from the server.
        /// </summary>
        /// <param name="schemaName">schema name for the object, if appropriate</param>
        /// <param name="uniqueName">unique name of the object</param>
        /// <param name="dummy">not used</param>
        /// <returns></returns>
        public virtual DataReader GetDataReaderDbObjectDetails(string schemaName, string uniqueName, String dummy)
        {
            // Unlike the two-argument overload, this builds the query from the virtual GetDbObject
            // after quoting both names, instead of running a task.
            DataReader dr = null;
            try
            {
                // Names are reformatted in place, so the exception message in the catch shows the
                // formatted forms rather than the caller's input.
                SQLIdentifierFormatter.FormatSingleQuotedNameForObject(ref schemaName);
                SQLIdentifierFormatter.FormatSingleQuotedNameForObject(ref uniqueName);
                VSCommand vsCommand = GetDbObject(schemaName, uniqueName);
                DataTable vsDataTable = vsCommand.GetDataTable();

                if (vsDataTable != null)
                {
                    // For AS400 index providers, rows from GetAsConstrainDataTable are appended to
                    // the server table; this copy includes COLNAMES and leaves out INDEXTYPE, so
                    // both tables need the ten columns listed.
                    if (VsConnectionInst.DataConn.DbPlatformName.Trim().ToUpper().Equals("AS400") &&
                        (ObjectTypeVal).ToString().Trim().ToUpper().Equals("INDEX"))
                    {
                        VSCommand constrainCommand = GetAsConstrainDataTable(schemaName, uniqueName);
                        DataTable constrainTable = constrainCommand.GetDataTable();

                        if (constrainTable != null)
                        {
                            foreach (DataRow schemaRow in constrainTable.Rows)
                            {
                                // add new row
                                DataRow newRow = vsDataTable.NewRow();
                                newRow["INDSCHEMA"] = schemaRow["INDSCHEMA"];
                                newRow["INDNAME"] = schemaRow["INDNAME"];
                                newRow["TABSCHEMA"] = schemaRow["TABSCHEMA"];
                                newRow["TABNAME"] = schemaRow["TABNAME"];

                                newRow["UNIQUERULE"] = schemaRow["UNIQUERULE"];
                                newRow["COLNAME"] = schemaRow["COLNAME"];
                                newRow["COLNAMES"] = schemaRow["COLNAMES"];
                                newRow["COLSEQ"] = schemaRow["COLSEQ"];
                                newRow["COLORDER"] = schemaRow["COLORDER"];
                                newRow["TYPENAME"] = schemaRow["TYPENAME"];

                                vsDataTable.Rows.Add(newRow);
                            }
                        }
                    }

                    // A table returned without a DataSet is attached to a new one before the
                    // reader is built.
                    DataSet vsDataSet = vsDataTable.DataSet;
                    if (vsDataSet == null)
                    {
                        vsDataSet = new DataSet();
                        vsDataSet.Tables.Add(vsDataTable);
                    }
                    vsDataSet.GetXml();
                    // The details hook runs after any AS400 rows have been appended, so an
                    // override sees the merged table.
                    customizeVSDataTableDetails(ref vsDataTable);
                    dr = VSProviderUtil.GetDataReader(vsDataTable);
                }
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ex.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbObjectDetails, 3, ex.Message);
                throw new VSProviderException("GetDataReaderDbObjectDetails failed: " + schemaName + ":" + uniqueName, ex);
            }
            if (dr == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetDataReaderDbObjectDetails returned null");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbObjectDetails, 4, "GetDataReaderDbObjectDetails returned null");
            }
            return dr;
        }

        /// <summary>
        /// Reads the object details from the server and drops index rows that are not shown.
        /// </summary>
        /// <param name="schemaName">schema name of the object, where appropriate</param>
        /// <param name="uniqueName">unique name of the object</param>
        /// <param name="dummy">not used</param>
        /// <returns></returns>
        public virtual DataReader GetDataReaderDbObjectDetailsWB(string schemaName, string uniqueName, String dummy)
        {
            // WB counterpart of the three-argument details reader: same quoting, query and AS400
            // merge, followed by a unique-rule filter and TABNAME and SPECIFICNAME qualification.
            DataReader dr = null;
            try
            {
                // When the parsed identifier has a non-empty second part, that part replaces
                // uniqueName; for parts [A, B] the query uses B, while a single part leaves
                // uniqueName as given.
                ArrayList uniqueNames = SQLIdentifierFormatter.ParseUserIdentifiers(uniqueName);

                if (uniqueNames.Count > 1 && uniqueNames[1] != null && !String.IsNullOrEmpty(uniqueNames[1].ToString()))
                {
                    uniqueName = uniqueNames[1].ToString();
                }
                SQLIdentifierFormatter.FormatSingleQuotedNameForObject(ref schemaName);
                SQLIdentifierFormatter.FormatSingleQuotedNameForObject(ref uniqueName);
                VSCommand vsCommand = GetDbObject(schemaName, uniqueName);
                DataTable vsDataTable = vsCommand.GetDataTable();

                if (vsDataTable != null)
                {
                    if (VsConnectionInst.DataConn.DbPlatformName.Trim().ToUpper().Equals("AS400") &&
                        (ObjectTypeVal).ToString().Trim().ToUpper().Equals("INDEX"))
                    {
                        VSCommand constrainCommand = GetAsConstrainDataTable(schemaName, uniqueName);
                        DataTable constrainTable = constrainCommand.GetDataTable();

                        if (constrainTable != null)
                        {
                            foreach (DataRow schemaRow in constrainTable.Rows)
                            {
                                // add new row
                                DataRow newRow = vsDataTable.NewRow();
                                newRow["INDSCHEMA"] = schemaRow["INDSCHEMA"];
                                newRow["INDNAME"] = schemaRow["INDNAME"];
                                newRow["TABSCHEMA"] = schemaRow["TABSCHEMA"];
                                newRow["TABNAME"] = schemaRow["TABNAME"];

                                newRow["UNIQUERULE"] = schemaRow["UNIQUERULE"];
                                newRow["COLNAME"] = schemaRow["COLNAME"];
                                newRow["COLNAMES"] = schemaRow["COLNAMES"];
                                newRow["COLSEQ"] = schemaRow["COLSEQ"];
                                newRow["COLORDER"] = schemaRow["COLORDER"];
                                newRow["TYPENAME"] = schemaRow["TYPENAME"];

                                vsDataTable.Rows.Add(newRow);
                            }
                        }
                    }

                    DataSet vsDataSet = vsDataTable.DataSet;
                    if (vsDataSet == null)
                    {
                        vsDataSet = new DataSet();
                        vsDataSet.Tables.Add(vsDataTable);
                    }
                    vsDataSet.GetXml();

                    // Same remove-one-then-rescan loop as the two-argument WB reader, but rows
                    // whose UNIQUERULE is neither P nor U are removed only on UW and OS390. A D
                    // row on AS400 survives here, though the task-based filter drops it.
                    bool removed = true;
                    while (removed)
                    {
                        removed = false;
                        foreach (DataRow origRow in vsDataTable.Rows)
                        {
                            try
                            {
                                if (origRow["INDSCHEMA"] == null)
                                    continue;
                                if (origRow["INDNAME"] == null)
                                    continue;

                                bool removeRow = false;
                                try
                                {
                                    // A failure reading UNIQUERULE or INDEXTYPE is absorbed and
                                    // leaves removeRow false, so the platform check still runs.
                                    string uniqueRule = origRow["UNIQUERULE"].ToString().ToUpper();
                                    if (uniqueRule == "P" || uniqueRule == "U")
                                    {
                                        string indexType = origRow["INDEXTYPE"].ToString().Trim();
                                        removeRow = indexType.Length > 0 &&
                                            indexType.ToUpper() != "REG" &&
                                            VsConnectionInst.DataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.Informix) &&
                                            indexType.ToUpper() != "U";
                                    }
                                }
                                catch
                                {
                                }

                                if (!removeRow)
                                {
                                    try
                                    {
                                        string platformName = VsConnectionInst.DataConn.DbPlatformName.Trim().ToUpper();
                                        // If this check throws, for example on a table without
                                        // UNIQUERULE, continue moves to the next row and this one
                                        // is kept.
                                        removeRow = (platformName.Equals("UW") || platformName.Equals("OS390")) &&
                                            origRow["UNIQUERULE"].ToString().ToUpper() != "P";
                                    }
                                    catch
                                    {
                                        continue;
                                    }
                                }

                                if (removeRow)
                                {
                                    vsDataTable.Rows.Remove(origRow);
                                    vsDataTable.AcceptChanges();
                                    removed = true;
                                    break;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    // Customization comes before qualification here, so an override sees the
                    // unqualified TABNAME values.
                    customizeVSDataTableDetails(ref vsDataTable);

                    foreach (DataRow origRow in vsDataTable.Rows)
                    {
                        try
                        {
                            vsDataTable.Columns["TABNAME"].MaxLength = 255;
                            origRow["TABNAME"] =
                                SQLIdentifierFormatter.FormatModelIdentifier(origRow["TABSCHEMA"].ToString()) + "." +
                                SQLIdentifierFormatter.FormatModelIdentifier(origRow["TABNAME"].ToString());
                        }
                        catch
                        {
                        }
                        try
                        {
                            vsDataTable.Columns["SPECIFICNAME"].MaxLength = 255;
                            origRow["SPECIFICNAME"] = origRow["PROCSCHEMA"].ToString().Trim() + "." + SQLIdentifierFormatter.FormatModelIdentifier(origRow["PROCNAME"].ToString().Trim());
                        }
                        catch
                        {
                        }
                    }

                    dr = VSProviderUtil.GetDataReader(vsDataTable);
                }
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ex.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbObjectDetailsWB, 1, ex.Message);
                throw new VSProviderException("GetDataReaderDbObjectDetails failed: " + schemaName + ":" + uniqueName, ex);
            }
            if (dr == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetDataReaderDbObjectDetails returned null");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbObjectDetailsWB, 2, "GetDataReaderDbObjectDetails returned null");
            }
            return dr;
        }

        /// <summary>
        /// Subclasses override this to supply the object-list task; the lookup readers,
        /// GetDataReaderDbObject and PreRefresh call it and fail with NotImplementedException
        /// otherwise.
        /// </summary>
        protected virtual IBM.Data.Tools.Task.Common.TaskGetObjects getGetObjectsTask()
        {
            throw new NotImplementedException();
        }
		/// <summary>
		/// Prepares the filter before building the details task: a missing Filter, or one whose
		/// provider has no connection or filter info, is replaced by a fresh VSFilter; otherwise
		/// its options are reinitialized. The || checks short-circuit, so a null Filter is never
		/// dereferenced.
		/// </summary>
		protected virtual IBM.Data.Tools.Task.Common.TaskGetObjectsDetails getGetObjectsDetailsTask()
		{
            if (Filter == null ||
                Filter.DbObjectBase.VsConnectionInst == null ||
                Filter.DbObjectBase.VsConnectionInst.ConnFilterInfo == null)
            {
                Filter = new VSFilter(this);
            }
            else
            {
                Filter.InitFilterOptions();
            }

            return taskServerDataAccess.createTaskGetObjectsDetails(this, Package.Common.VSServiceProvider.TaskManagerInst, VsConnectionInst);
        }

        /// <summary>
        /// Subclasses override this to build the single-object details task used by
        /// GetDataReaderDbObjectDetails and the WB fallback.
        /// </summary>
        protected virtual IBM.Data.Tools.Task.Common.TaskGetObjectDetails getGetObjectDetailsTask(string schemaName, string uniqueName)
        {
            throw new NotImplementedException();
        }

		/// <summary>
		/// Queries through the object-list task and never consults the cache; an empty result list
		/// or null first element leaves a null reader, which is traced and returned.
		/// </summary>
		public virtual DataReader GetDataReaderDbObjectLookupCache()
		{
			DataReader dr = null;
			try
			{
				ArrayList retDS;
				DataTable vsDataTable = null;

				TaskGetObjects taskGetObject = this.getGetObjectsTask();
				string genuinetaskID = null;
				retDS = taskGetObject.RunSync(out genuinetaskID);

				if (retDS != null && retDS.Count > 0 && retDS[0] != null)
				{
					vsDataTable = ((DataSet)retDS[0]).Tables[0];

					if (vsDataTable != null)
						dr = VSProviderUtil.GetDataReader(vsDataTable);
				}
			}
			catch (Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ex.Message);
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbObjectLookupCache, 1, ex.Message);
				throw new VSProviderException("GetDataReaderDbObject failed ", ex);
			}
			if (dr == null)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetDataReaderDbObject returned null");
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbObjectLookupCache, 2, "GetDataReaderDbObject returned null");
			}
			return dr;
		}

		/// <summary>
		/// WB list variant: returns the qualified cached list when present; otherwise runs the list
		/// task and qualifies TABNAME and SPECIFICNAME itself.
		/// </summary>
		public virtual DataReader GetDataReaderDbObjectLookupCacheWB()
        {
            DataReader dr = null;
            try
            {
                ArrayList retDS;
                DataTable vsDataTable = null;

                 dr = this.GetQualifiedDataReaderFromVSCache();
                
                if (dr != null) return dr;

                TaskGetObjects taskGetObject = this.getGetObjectsTask();
                string genuinetaskID = null;
                retDS = taskGetObject.RunSync(out genuinetaskID);

                if (retDS != null && retDS.Count > 0 && retDS[0] != null)
                {
                    vsDataTable = ((DataSet)retDS[0]).Tables[0];

                    if (vsDataTable != null)
                    {
                        foreach (DataRow origRow in vsDataTable.Rows)
                        {
                            try
                            {
                                vsDataTable.Columns["TABNAME"].MaxLength = 255;
                                // Here TABSCHEMA and TABNAME are joined with a dot as stored,
                                // without FormatModelIdentifier, unlike the cached path; S and T
                                // give "S.T".
                                origRow["TABNAME"] =
                                    String.Format("{0}.{1}", origRow["TABSCHEMA"],origRow["TABNAME"]);
                            }
                            catch{ }
                            try
                            {
                                vsDataTable.Columns["SPECIFICNAME"].MaxLength = 255;
                                origRow["SPECIFICNAME"] = origRow["PROCSCHEMA"].ToString().Trim() + "." + SQLIdentifierFormatter.FormatModelIdentifier(origRow["PROCNAME"].ToString().Trim());
                            }
                            catch
                            {
                            }
                        }
                        dr = VSProviderUtil.GetDataReader(vsDataTable);
                    }
                }
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ex.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbObjectLookupCacheWB, 1, ex.Message);
                throw new VSProviderException("GetDataReaderDbObject failed ", ex);
            }
            if (dr == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetDataReaderDbObject returned null");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbObjectLookupCacheWB, 2, "GetDataReaderDbObject returned null");
            }
            return dr;
        }

		/// <summary>
		/// The cache is used only when the model extension has flagged it: the dirty list is
		/// scanned for an entry matching this connection and feature. A matching entry whose value
		/// is false allows one cache read and is then set to true; otherwise, or when the cache
		/// yields nothing, the list task runs.
		/// </summary>
		public virtual DataReader GetDataReaderDbObject()
		{
			DataReader dr = null;
			try
			{
                // The value from GetConnGuid is loaded into a DbConnectionStringBuilder so that
                // dirty-list keys can be compared by content through EquivalentTo rather than as
                // raw text.
                String connStr = VsConnectionInst.GetConnGuid();
                Dictionary<String, Boolean>.Enumerator enumerator = ModelExtension.Common.MExtensionFactory.MExtensionDirtyList.GetEnumerator();
                System.Data.Common.DbConnectionStringBuilder currentConnStr = new System.Data.Common.DbConnectionStringBuilder();
                currentConnStr.ConnectionString = connStr;
                bool found = false;
                bool refresh = false;
                string objectFound = null;
                while (enumerator.MoveNext())
                {
                    KeyValuePair<String, Boolean> curVal = enumerator.Current;
                    string key = curVal.Key;
                    objectFound = key;
                    // Keys have the form connection-string__feature, split at the first "__". For
                    // "Database=d__F", dbmIndex is 10, dirtyObjectType is "F" and paramString is
                    // "Database=d". Keys without "__" are skipped.
                    int dbmIndex = key.IndexOf("__");
                    if (dbmIndex >= 0)
                    {
                        string dirtyObjectType = key.Substring(dbmIndex + 2, key.Length - (dbmIndex + 2));
                        string paramString = key.Substring(0, dbmIndex);
                        System.Data.Common.DbConnectionStringBuilder y = new System.Data.Common.DbConnectionStringBuilder();
                        y.ConnectionString = paramString;
                        // EquivalentTo compares the parsed key/value pairs regardless of their
                        // order; the feature suffix must equal modelFeatureFlag exactly.
                        bool x = currentConnStr.EquivalentTo(y);
                        if (x && dirtyObjectType.Equals(modelFeatureFlag))
                        {
                            refresh = true;
                            // A matching entry ends the scan either way, but found is set only
                            // when its value is false; a true entry sends the call to the server.
                            found = !curVal.Value;
                            break;        
                        }
                    }
                }
                // objectFound holds the matching key here, because the loop broke on it; without a
                // match found stays false and objectFound is not used.
                if (found == true)
                {
                    dr = this.GetDataReaderFromVSCache();
                    // Marked true even when the cache read returned null, so later calls for this
                    // connection and feature skip the cache while the entry stays true.
                    ModelExtension.Common.MExtensionFactory.MExtensionDirtyList[objectFound] = true;
                }
                // Fallback when the cache was not allowed or returned nothing; this result is not
                // written to the cache here.
                if (dr == null)
                {
                    TaskGetObjects task = getGetObjectsTask();
                    string genuinetaskID = null;
                    ArrayList retDS = task.RunSync(out genuinetaskID);
                    if (retDS != null && retDS.Count > 0 && retDS[0] != null)
                    {
                        DataTable vsDataTable = ((DataSet)retDS[0]).Tables[0];
                        if (vsDataTable != null)
                            dr = VSProviderUtil.GetDataReader(vsDataTable);
                    }
                }
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, ex.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbObject, 1, ex.StackTrace);
                throw new VSProviderException("GetDataReaderDbObject failed ", ex);
            }
            if (dr == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetDataReaderDbObject returned null");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDbProviderObjectBase_GetDataReaderDbObject, 2, "GetDataReaderDbObject returned null");
            }
            return dr;
        }

		/// <summary>
		/// Queues the list and details tasks as one batch and starts it with RunAsync. Building the
		/// details task also resets or reinitializes Filter, and a base getGetObjectsTask throws
		/// NotImplementedException out of this method since nothing here catches it.
		/// </summary>
		public void PreRefresh()
        {
			TaskServerDataAccess taskServerDataAccess = new TaskServerDataAccess();
			TaskGetObjects taskGetObject = this.getGetObjectsTask();
			TaskGetObjectsDetails taskGetObjectsDetails = this.getGetObjectsDetailsTask();

            List<IBM.Data.Tools.Task.Common.Task> listTasks = new List<IBM.Data.Tools.Task.Common.Task>();
			if (taskGetObject != null)
				listTasks.Add(taskGetObject);
			if (taskGetObjectsDetails != null)
				listTasks.Add(taskGetObjectsDetails);
			// Nothing is queued only when both factories return null.
			if (listTasks.Count == 0)
				return;
        	TaskBatchExec batchTasks = taskServerDataAccess.createTaskBatchExec(listTasks, VSServiceProvider.TaskManagerInst, VsConnectionInst);
        	batchTasks.RunAsync();
        }

        /// <summary>
        /// Base hook does nothing; the list readers from the cache call it, and the ref parameter
        /// lets an override replace the table outright.
        /// </summary>
        protected internal virtual void customizeVSDataTable(ref DataTable dt)
        {
            return;
        }

        /// <summary>
        /// Details hook, run by the cached details readers, the table-function reader and the
        /// three-argument server readers; the base version leaves the table unchanged.
        /// </summary>
        protected internal virtual void customizeVSDataTableDetails(ref DataTable dt)
        {
            return;
        }

        /// <summary>
        /// Unlike the reader methods, a null table is an error here: it throws VSProviderException
        /// instead of returning null, and no cache is involved.
        /// </summary>
        public virtual DataTable GetDataTableDbObject()
        {
            DataTable dt = null;
            try
            {
                VSCommand vsCommand = GetDbObject();
                dt = vsCommand.GetDataTable();
            }
            catch (Exception ex)
            {
                throw new VSProviderException("GetDataTableDbObject failed:", ex);
            }
            if (dt == null)
            {
                throw new VSProviderException("GetDataTableDbObject returned null");
            }
            return dt;
        }

        /// <summary>
        /// Details variant with the same null rule, built from the virtual GetDbObjectDetails
        /// without any cache lookup.
        /// </summary>
        public virtual DataTable GetDataTableDbObjectDetails(string schemaName, string uniqueName)
        {
            DataTable dt = null;
            try
            {
                VSCommand vsCommand = GetDbObjectDetails(schemaName, uniqueName);
                dt = vsCommand.GetDataTable();
            }
            catch (Exception ex)
            {
                throw new VSProviderException("GetDataTableDbObjectDetails failed:", ex);
            }
            if (dt == null)
            {
                throw new VSProviderException("GetDataTableDbObjectDetails returned null");
            }
            return dt;
        }
        #region Protected Method
		/// <summary>
		/// Not virtual, and returns null for every provider.
		/// </summary>
		protected string GetXPath()
		{
			return null;
		}
        #endregion
	}
}
