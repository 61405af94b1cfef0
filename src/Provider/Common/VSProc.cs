/*
 * Models database stored procedures for the Visual Studio data tools. It builds the provider
 * commands that run a procedure or derive its result sets and versions, assembles the procedure's
 * details, options and privileges as XML, and produces create, alter, drop and source text. Most
 * read paths check the VSCache first through getEmbeddedObjectsVSCacheStr; on a miss they build a
 * command with GetDeriveResultSetRoutineCmd or GetVersionRoutineCmd, run it, and write the
 * resulting DataSet XML back with SetRoutineResultSets or SetVersions. Commands are built by
 * reading PROCNAME from the procedure's detail row, quoting identifiers, and adding one parameter
 * per catalog row through fixRunRtnCmd. A schema string of the form "schema.module" drives module
 * handling, and a second part equal to MODULE_IGNORE is treated as no module.
 */
using System;
using System.Xml;
using System.Data.Common;
using System.Collections;
using System.Data;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell;

using IBM.Data.Tools.db2vcxml;

using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Task.Common;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.ModelExtension.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Property;

namespace IBM.Data.Tools.Provider.Common
{
    /// <summary>
    /// Summary description for VSProc.
    /// </summary>
    public class VSProc : VSProviderObject<IProcedure>
    {
        //This is used to ignor module functionality of routines
     	const string MODULE_IGNORE = "IGNOR_MODULE_IMPLEMENTATION_4NOW_LID014504";
        /// <summary>
        /// Prefix for the default routine version name. The static constructor fills it from the
        /// localized resource string once, and GetDefaultVersion reads it. It is public and not
        /// readonly, so any code can replace it at run time.
        /// </summary>
        public static string DEFAULT_VERSION;

        /// <summary>
        /// Runs once before the first use of the class, so DEFAULT_VERSION is loaded before any
        /// instance method reads it.
        /// </summary>
        static VSProc()
        {
            DEFAULT_VERSION = CNLS.loadString("DEFAULT_VERSION");
        }

        /// <summary>
        /// Only a connection whose platform name is exactly "IDS" gets false; every other platform
        /// string, including unrecognised ones, gets true. Subclasses may override the answer.
        /// </summary>
        public virtual bool SupportsSpecificName()
        {
            // Not supported in Ids
            if (VsConnectionInst.DataConn.DbPlatformName.Equals("IDS"))
                return false;
            return true;

        }
        /// <summary>
        /// The base answer is false for every procedure; providers that support routine versions
        /// override it.
        /// </summary>
        public virtual bool SupportsVersion(IProcedure sp)
        {
            return false;
        }
        /// <summary>
        /// Wires the inherited settings to procedure metadata. Cached rows are keyed by the
        /// PROCSCHEMA and SPECIFICNAME columns, so later cache lookups and the embedded option,
        /// result-set, version and privilege objects all use the specific name, not the procedure
        /// name, as their key.
        /// </summary>
        public VSProc(VSConnection vsConnection) : base(vsConnection)
        {
            objectTypeName = "IBM.Data.Tools.IBMObjects.Procedure";
            VSCacheElementStr = ObjectType.PROCEDURE.ToString();
            SetModelFeatureType(ModelFeature.Procedures);
            ObjectTypeVal = ObjectType.PROCEDURE;
            SchemaColumnName = "PROCSCHEMA";
            NameColumnName = "SPECIFICNAME";
            FolderName = CNLS.loadString("SPS");
            // Filter options are initialised here and again in getGetObjectsTask, so filter
            // changes made after construction are picked up on each object fetch.
            Filter.InitFilterOptions();
            // Routine source is stored under the BODY cache element name.
            routineFileExtension = CacheElem.BODY.ToString();
            new SPParamProperties();
        }
        #region implementation of UpdateMonikerAdapter
        /// <summary>
        /// Refreshes the Procedures folder of the hierarchy held in MExtensionFactory.lastHierarchy
        /// and returns that folder's item id. When no hierarchy has been recorded, nothing is
        /// refreshed and 0 is returned.
        /// </summary>
        public override int AddNodeToTree()
        {
            if (MExtensionFactory.lastHierarchy != null)
            {
                int i = MExtensionFactory.lastHierarchy.GetItemIdFromNodePath("/Connection/Procedures");

                // A fixed command group and id are sent to the folder node before PreRefresh runs.
                // The id from GetItemIdFromNodePath is returned unchanged.
                MExtensionFactory.lastHierarchy.ExecuteCommand(i, new OleCommand(new Guid("{5EFC7975-14BC-11cf-9B2B-00AA00573819}"), (int)0xBD));
                PreRefresh();
                return i;
            }
            return 0;
        }
        /// <summary>
        /// Targets the whole Procedures folder path, exactly like the parameterless overload.
        /// ExecuteAlterObject and ExecuteCreateObject return this id as their own result.
        /// </summary>
        public override int AddNodeToTree(string schemaname, string uniquename)
        {
            if (MExtensionFactory.lastHierarchy != null)
            {
                int i = MExtensionFactory.lastHierarchy.GetItemIdFromNodePath("/Connection/Procedures");
                MExtensionFactory.lastHierarchy.ExecuteCommand(i,
                    new OleCommand(
                    new Guid("{5EFC7975-14BC-11cf-9B2B-00AA00573819}"), (int)0xBD));
                PreRefresh();
                return i;
            }
            return 0;
        }
        #endregion

        #region Model Manipulation
        /// <summary>
        /// Reads the option XML for one procedure from the cache through the connection's shared
        /// option provider. The provider's column names are overwritten first so the lookup matches
        /// rows by PROCSCHEMA and SPECIFICNAME. Because the provider is shared, these settings stay
        /// on it after the call returns.
        /// </summary>
        public override string GetOptions(string schemaName, string uniqueName)
        {
            VSOption o = VsConnectionInst.OptionObjectProvider;
            o.NameColumnName = NameColumnName;
            o.SchemaColumnName = SchemaColumnName;
            return getEmbeddedObjectsVSCacheStr(o, schemaName, uniqueName);
        }
        /// <summary>
        /// Writes option XML with the same shared-provider setup as GetOptions; the two must stay
        /// in step so a value written here is found there.
        /// </summary>
        public override void SetOptions(string schemaName, string uniqueName, string xmlStr)
        {
            VSOption o = VsConnectionInst.OptionObjectProvider;
            o.NameColumnName = NameColumnName;
            o.SchemaColumnName = SchemaColumnName;
            setEmbeddedObjectsVSCacheStr(o, schemaName, uniqueName, xmlStr);
        }

        /// <summary>
        /// Supplies the inherited source-loading code with the task that fetches a procedure's
        /// source; the next overload also passes a version.
        /// </summary>
        protected override TaskGetRoutineSource getRoutineSourceTask(string schemaName, string uniqueName)
        {
            return taskServerDataAccess.createTaskGetProcedureSource(schemaName, uniqueName, VSServiceProvider.TaskManagerInst, VsConnectionInst);
        }
        protected override TaskGetRoutineSource getRoutineSourceTask(string schemaName, string uniqueName, string version)
        {
            return taskServerDataAccess.createTaskGetProcedureSource(schemaName, uniqueName, version, VSServiceProvider.TaskManagerInst, VsConnectionInst);
        }

        /// <summary>
        /// Returns the task that lists procedures. If the filter is missing, or has lost its
        /// connection or its connection filter info, a fresh VSFilter bound to this object replaces
        /// it, and on that call its options are not re-initialised. Otherwise the existing filter's
        /// options are reloaded before the task is created.
        /// </summary>
        protected override TaskGetObjects getGetObjectsTask()
        {
            if ((Filter == null) || (Filter.DbObjectBase.VsConnectionInst == null) || (Filter.DbObjectBase.VsConnectionInst.ConnFilterInfo == null))
            {
                Filter = new VSFilter(this);
                return taskServerDataAccess.createTaskGetProcs(VSServiceProvider.TaskManagerInst, VsConnectionInst);
            }

            Filter.InitFilterOptions();

            return taskServerDataAccess.createTaskGetProcs(VSServiceProvider.TaskManagerInst, VsConnectionInst);
        }

        /// <summary>
        /// Returns the task that fetches the parameter details of one procedure.
        /// </summary>
        protected override TaskGetObjectDetails getGetObjectDetailsTask(string schemaName, string uniqueName)
        {
            return taskServerDataAccess.createTaskGetProcDetails(schemaName, uniqueName,VSServiceProvider.TaskManagerInst, VsConnectionInst);
        }

        /// <summary>
        /// Builds the command in two steps. The procedure's detail row is read through GetDbObject
        /// to get PROCNAME, and then the three-argument overload builds the command from the
        /// schema, that name and the specific name. Null or empty arguments throw ArgumentException
        /// before any database access.
        /// </summary>
        public override VSCommand GetDeriveResultSetRoutineCmd(string schemaName, string specificName)
        {
            if (schemaName == null)
                throw new System.ArgumentException("GetDeriveResultSetRoutineCmd");
            if (specificName == null)
                throw new System.ArgumentException("GetDeriveResultSetRoutineCmd");
            if (schemaName.Length == 0)
                throw new System.ArgumentException("GetDeriveResultSetRoutineCmd");
            if (specificName.Length == 0)
                throw new System.ArgumentException("GetDeriveResultSetRoutineCmd");
            // Stays null unless the first detail row yields a non-empty PROCNAME. Only that first
            // row is consulted when several come back.
            string routineName = null;
            try
            {
                DataTable dt = GetDbObject(schemaName, specificName).GetDataTable();
                if ((dt != null) && (dt.Rows != null) && (dt.Rows.Count != 0))
                    routineName = dt.Rows[0]["PROCNAME"].ToString();

                if ((routineName == null) || (routineName.Length == 0))
                    throw new VSGetObjectDetailsException("GetRunRoutineCmd: Could not  get parameter name");

            }
            catch (Exception e)
            {
                // Every failure, including an empty table or a blank PROCNAME, reaches the caller
                // as a VSProviderException that wraps the cause.
                throw new VSProviderException("GetRunRoutineCmd failed:", e);
            }
            return GetDeriveResultSetRoutineCmd(schemaName, routineName, specificName);
        }

        /// <summary>
        /// Mirrors the two-argument GetDeriveResultSetRoutineCmd. PROCNAME comes from the first
        /// detail row, and the three-argument GetVersionRoutineCmd builds the command.
        /// </summary>
        public override VSCommand GetVersionRoutineCmd(string schemaName, string specificName)
        {
            if (schemaName == null)
                throw new System.ArgumentException("GetVersionRoutineCmd");
            if (specificName == null)
                throw new System.ArgumentException("GetVersionRoutineCmd");
            if (schemaName.Length == 0)
                throw new System.ArgumentException("GetVersionRoutineCmd");
            if (specificName.Length == 0)
                throw new System.ArgumentException("GetVersionRoutineCmd");
            string routineName = null;

            try
            {
                DataTable dt = GetDbObject(schemaName, specificName).GetDataTable();
                if ((dt != null) && (dt.Rows != null) && (dt.Rows.Count != 0))
                    routineName = dt.Rows[0]["PROCNAME"].ToString();

                if ((routineName == null) || (routineName.Length == 0))
                    throw new VSGetObjectDetailsException("GetRunRoutineCmd: Could not  get parameter name");

            }
            catch (Exception e)
            {
                throw new VSProviderException("GetRunRoutineCmd failed:", e);
            }
            return GetVersionRoutineCmd(schemaName, routineName, specificName);
        }

        /// <summary>
        /// Cache-first lookup of result-set descriptions as XML. A cache hit is returned as stored.
        /// On a miss, a derive command is built and DeriveResultSets(schema, name, cmd) runs it and
        /// stores the XML, so the next call is served from the cache. Both the cache read and the
        /// command build key on uniqueName, which is the specific name.
        /// </summary>
        public virtual string DeriveResultSets(string schemaName, string uniqueName)
        {
            if (schemaName == null)
                throw new System.ArgumentException("DeriveResultSets");
            if (uniqueName == null)
                throw new System.ArgumentException("DeriveResultSets");
            if (schemaName.Length == 0)
                throw new System.ArgumentException("DeriveResultSets");
            if (uniqueName.Length == 0)
                throw new System.ArgumentException("DeriveResultSets");

            // A null or an empty string both count as a miss, so an empty cached value always
            // triggers a fresh derive.
            string rsRtnXml = GetRoutineResultSets(schemaName, uniqueName);
            if ((rsRtnXml == null) || (rsRtnXml.Length == 0))
            {
                //Derive Informational result sets
                VSCommand deriveRsCmd = GetDeriveResultSetRoutineCmd(schemaName, uniqueName);
                if (deriveRsCmd == null)
                {
                    throw new VSProviderException("GetDeriveResultSetRoutineCmd failed");
                }
                else
                {
                    rsRtnXml = DeriveResultSets(schemaName, uniqueName, deriveRsCmd);
                }
            }
            return rsRtnXml;
        }

        /// <summary>
        /// Same cache-first flow for versions. Even after a miss the result can be null:
        /// deriveVersions turns any failure into null, and DeriveVersions(schema, name, cmd) then
        /// skips caching, so a later call tries the database again.
        /// </summary>
        public virtual string DeriveVersions(string schemaName, string uniqueName)
        {
            if (schemaName == null)
                throw new System.ArgumentException("DeriveVersions");
            if (uniqueName == null)
                throw new System.ArgumentException("DeriveVersions");
            if (schemaName.Length == 0)
                throw new System.ArgumentException("DeriveVersions");
            if (uniqueName.Length == 0)
                throw new System.ArgumentException("DeriveVersions");

            // Versions are cached separately from result sets, under a VSVersion embedded object
            // rather than VSRoutineRS.
            string rsRtnXml = GetVersions(schemaName, uniqueName);
            if ((rsRtnXml == null) || (rsRtnXml.Length == 0))
            {
                //Get versions 
                VSCommand deriveRsCmd = GetVersionRoutineCmd(schemaName, uniqueName);
                if (deriveRsCmd == null)
                {
                    throw new VSProviderException("GetDeriveResultSetRoutineCmd failed");
                }
                else
                {
                    rsRtnXml = DeriveVersions(schemaName, uniqueName, deriveRsCmd);
                }
            }
            return rsRtnXml;
        }

        /// <summary>
        /// Always runs the given command, bypassing the cache read, and overwrites the cached
        /// result-set XML with the new output. deriveRs throws rather than return an empty DataSet,
        /// so GetXml always has tables to serialise here.
        /// </summary>
        public virtual string DeriveResultSets(string schemaName, string uniqueName, VSCommand vsCmd)
        {
            DataSet rsRtnDs = deriveRs(schemaName, uniqueName, vsCmd);
            String rsRtnXml = rsRtnDs.GetXml();
            SetRoutineResultSets(schemaName, uniqueName, rsRtnXml);
            return rsRtnXml;
        }

        /// <summary>
        /// Version counterpart of the three-argument DeriveResultSets. A null DataSet from
        /// deriveVersions leaves the cache untouched and returns null.
        /// </summary>
        public virtual string DeriveVersions(string schemaName, string uniqueName, VSCommand vsCmd)
        {
            string rsRtnXml = null;
            DataSet rsRtnDs = deriveVersions(schemaName, uniqueName, vsCmd);
            if (rsRtnDs != null)
            {
                rsRtnXml = rsRtnDs.GetXml();
                SetVersions(schemaName, uniqueName, rsRtnXml);
            }
            return rsRtnXml;
        }

        /// <summary>
        /// Runs the derive command and tags every row of every result table with the procedure's
        /// schema, its specific name and the table's own name, in new PROCSCHEMA, SPECIFICNAME and
        /// RSName columns. For example, a table named Table1 with two rows gets RSName "Table1" on
        /// both, which later lets SetRoutineResultSets and GetDataReaderRSDetails tell the result
        /// sets apart.
        /// </summary>
        private DataSet deriveRs(string schemaName, string uniqueName, VSCommand vsCmd)
        {
            if (schemaName == null)
                throw new System.ArgumentException("DeriveVersions");
            if (uniqueName == null)
                throw new System.ArgumentException("DeriveVersions");
            if (schemaName.Length == 0)
                throw new System.ArgumentException("DeriveVersions");
            if (uniqueName.Length == 0)
                throw new System.ArgumentException("DeriveVersions");
            if (vsCmd == null)
                throw new System.ArgumentException("DeriveVersions");

            // The command does the actual derivation; this method only validates its output and
            // decorates it.
            DataSet rsRtnDs = vsCmd.DeriveResultSets();

            // An empty result is an error here, whereas deriveVersions returns null in the same
            // situation.
            if ((rsRtnDs == null) || (rsRtnDs.Tables == null) || (rsRtnDs.Tables.Count == 0))
            {
                // an exception will be thrown
                throw new VSProviderException("DeriveResultSets returned no info");
            }

            foreach (DataTable dt in rsRtnDs.Tables)
            {
                // This is the same logic in EnumerateProvider.BeforeExecute
                dt.Columns.Add(new DataColumn("PROCSCHEMA", typeof(System.String)));
                dt.Columns.Add(new DataColumn("SPECIFICNAME", typeof(System.String)));
                dt.Columns.Add(new DataColumn("RSName", typeof(System.String)));

                // Every existing row receives the same three values. The table name is copied from
                // dt.TableName at this point, before any later renaming.
                foreach (DataRow row in dt.Rows)
                {
                    // CLR needs schemaName
                    row["PROCSCHEMA"] = schemaName;
                    row["SPECIFICNAME"] = uniqueName;
                    row["RSName"] = dt.TableName;
                }
            }
            // Type-valued cells are replaced by type names before callers turn the DataSet into
            // XML.
            cleanUpDatasetForMsBug(ref rsRtnDs);
            return rsRtnDs;
        }

        /// <summary>
        /// Runs the version-derive command. Any exception from the command is swallowed and null is
        /// returned, so callers must read null as "no versions available", not as an error. The
        /// argument checks still throw.
        /// </summary>
        private DataSet deriveVersions(string schemaName, string uniqueName, VSCommand vsCmd)
        {
            if (schemaName == null)
                throw new System.ArgumentException("deriveVersions");
            if (uniqueName == null)
                throw new System.ArgumentException("deriveVersions");
            if (schemaName.Length == 0)
                throw new System.ArgumentException("deriveVersions");
            if (uniqueName.Length == 0)
                throw new System.ArgumentException("deriveVersions");
            if (vsCmd == null)
                throw new System.ArgumentException("deriveVersions");

            DataSet rsRtnDs = null;
            try
            {
                rsRtnDs = vsCmd.DeriveVersions();
            }
            catch
            {
            }
            return rsRtnDs;
        }


        /// <summary>
        /// DataSet form of DeriveResultSets. A cached XML string is parsed back into a DataTable;
        /// if that table is not already part of a DataSet it is wrapped in a new one, so a non-null
        /// result is always a DataSet. On a miss, the command is built and run through deriveRs,
        /// and the XML is written back to the cache before the live DataSet is returned.
        /// </summary>
        public virtual DataSet DeriveResultSetsDS(string schemaName, string uniqueName)
        {
            if (schemaName == null)
                throw new System.ArgumentException("DeriveResultSets");
            if (uniqueName == null)
                throw new System.ArgumentException("DeriveResultSets");
            if (schemaName.Length == 0)
                throw new System.ArgumentException("DeriveResultSets");
            if (uniqueName.Length == 0)
                throw new System.ArgumentException("DeriveResultSets");

            DataSet ds = null;

            // Same cache read as GetRoutineResultSets; a non-empty string is treated as
            // authoritative and no database call is made.
            string rsRtnXml = GetRoutineResultSets(schemaName, uniqueName);
            if ((rsRtnXml != null) && (rsRtnXml.Length != 0))
            {
                // dt.DataSet is checked first because Tables.Add throws when a table already
                // belongs to another DataSet.
                DataTable dt = VSProviderUtil.GetVSDataTableFromXmlStr(rsRtnXml);
                ds = dt.DataSet;
                if (ds == null)
                {
                    ds = new DataSet();
                    ds.Tables.Add(dt);
                }
            }


            // Reached only on a cache miss; the derive result is cached as XML and returned as the
            // DataSet that was just built.
            if (ds == null)
            {
                //Derive Informational result sets
                VSCommand deriveRsCmd = GetDeriveResultSetRoutineCmd(schemaName, uniqueName);
                if (deriveRsCmd == null)
                {
                    throw new VSProviderException("GetDeriveResultSetRoutineCmd failed");
                }
                else
                {
                    ds = deriveRs(schemaName, uniqueName, deriveRsCmd);
                    rsRtnXml = ds.GetXml();
                    SetRoutineResultSets(schemaName, uniqueName, rsRtnXml);
                }
            }
            return ds;
        }

        /// <summary>
        /// Always derives with the caller's command and refreshes the cache, then returns the live
        /// DataSet rather than its XML.
        /// </summary>
        public virtual DataSet DeriveResultSetsDS(string schemaName, string uniqueName, VSCommand vsCmd)
        {
            DataSet rsRtnDs = deriveRs(schemaName, uniqueName, vsCmd);
            String rsRtnXml = rsRtnDs.GetXml();
            SetRoutineResultSets(schemaName, uniqueName, rsRtnXml);
            return rsRtnDs;
        }

        /// <summary>
        /// Cache-first DataSet form of DeriveVersions. The result can be null when nothing is
        /// cached and the version command fails, because deriveVersions suppresses errors.
        /// </summary>
        public virtual DataSet DeriveVersionsDS(string schemaName, string uniqueName)
        {
            if (schemaName == null)
                throw new System.ArgumentException("DeriveVersionsDS");
            if (uniqueName == null)
                throw new System.ArgumentException("DeriveVersionsDS");
            if (schemaName.Length == 0)
                throw new System.ArgumentException("DeriveVersionsDS");
            if (uniqueName.Length == 0)
                throw new System.ArgumentException("DeriveVersionsDS");

            DataSet ds = null;

            // See if we have version informaton stored in the VSCache
            string rsRtnXml = GetVersions(schemaName, uniqueName);
            if ((rsRtnXml != null) && (rsRtnXml.Length != 0))
            {
                DataTable dt = VSProviderUtil.GetVSDataTableFromXmlStr(rsRtnXml);
                ds = dt.DataSet;
                if (ds == null)
                {
                    ds = new DataSet();
                    ds.Tables.Add(dt);
                }
            }

            if (ds == null)
            {
                //Get version infornation information
                VSCommand deriveVersionsCmd = GetVersionRoutineCmd(schemaName, uniqueName);
                if (deriveVersionsCmd == null)
                {
                    throw new VSProviderException("GetVersionRoutineCmd failed");
                }
                else
                {
                    // A null here means the version query failed or returned nothing; the cache is
                    // left unchanged and null is returned.
                    ds = deriveVersions(schemaName, uniqueName, deriveVersionsCmd);
                    if (ds != null)
                    {
                        rsRtnXml = ds.GetXml();
                        SetVersions(schemaName, uniqueName, rsRtnXml);
                    }
                }
            }

            return ds;
        }

        public virtual DataSet DeriveVersionsDS(string schemaName, string uniqueName, VSCommand vsCmd)
        {
            DataSet rsRtnDs = deriveVersions(schemaName, uniqueName, vsCmd);
            if (rsRtnDs != null)
            {
                String rsRtnXml = rsRtnDs.GetXml();
                SetVersions(schemaName, uniqueName, rsRtnXml);
            }
            return rsRtnDs;
        }


        /// <summary>
        /// Reads the cache only and never touches the database. Returns null when no result-set XML
        /// is cached for the procedure.
        /// </summary>
        public virtual DataSet DeriveResultSetsFromVSCache(string schemaName, string uniqueName)
        {
            if (schemaName == null)
                throw new System.ArgumentException("DeriveResultSets");
            if (uniqueName == null)
                throw new System.ArgumentException("DeriveResultSets");
            if (schemaName.Length == 0)
                throw new System.ArgumentException("DeriveResultSets");
            if (uniqueName.Length == 0)
                throw new System.ArgumentException("DeriveResultSets");

            DataSet ds = null;

            string rsRtnXml = GetRoutineResultSets(schemaName, uniqueName);
            if ((rsRtnXml != null) && (rsRtnXml.Length != 0))
            {
                DataTable dt = VSProviderUtil.GetVSDataTableFromXmlStr(rsRtnXml);
                ds = dt.DataSet;
                if (ds == null)
                {
                    ds = new DataSet();
                    ds.Tables.Add(dt);
                }
            }
            return ds;
        }

        #endregion

        #region Get/Set VSCache Info

        /// <summary>
        /// Get the XML for the database object with details from the database.
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="uniqueName"></param>
        /// <returns></returns>
        public override string GetXmlDbObjectDetails(string schemaName, string uniqueName)
        {
            if (schemaName == null)
                throw new System.ArgumentException("GetXmlDbObjectDetails");
            if (schemaName.Length == 0)
                throw new System.ArgumentException("GetXmlDbObjectDetails");
            if (uniqueName == null)
                throw new System.ArgumentException("GetXmlDbObjectDetails");
            if (uniqueName.Length == 0)
                throw new System.ArgumentException("GetXmlDbObjectDetails");
            if (VSCacheElementStr == null)
                throw new VSGetObjectDetailsException("GetXmlDbObjectDetails: VSCacheElementStr is null");
            if (VSCacheElementStr.Length == 0)
                throw new VSGetObjectDetailsException("GetXmlDbObjectDetails: VSCacheElementStr is null");

            string str = null;
            
            try
            {
                // Builds one XML document from two queries. The detail-row table is renamed to
                // VSCacheElementStr and serialised in a default DataSet, whose root is NewDataSet.
                // The parameter table is renamed COLUMN inside a DataSet named COLUMNS, and that
                // COLUMNS element is imported under the NewDataSet/VSCacheElementStr node. The
                // result has the shape
                // <NewDataSet><PROCEDURE>…<COLUMNS><COLUMN>…</COLUMN></COLUMNS></PROCEDURE></NewDataSet>,
                // with one COLUMN element per parameter row.
                XmlDocument xmlDoc = new XmlDocument();

                // The detail row comes from GetDbObject and the parameters from
                // GetDbObjectDetails, both keyed by schema and specific name.
                VSCommand cmdGetSpDetails = GetDbObject(schemaName, uniqueName);
                DataTable dt = cmdGetSpDetails.GetDataTable();
                dt.TableName = VSCacheElementStr;
                if ((dt == null) || (dt.Rows.Count == 0))
                {
                    throw new VSGetObjectDetailsException("GetDbObject returned no info: schemaName:" + schemaName + " uniqueName:" + uniqueName);
                }

                DataSet newDs = new DataSet();
                newDs.Tables.Add(dt);
                str = newDs.GetXml();
                xmlDoc.LoadXml(str);

                // Send the progress message
                string[] ary = { FolderName, schemaName + "." + uniqueName, VsConnectionInst.DataConn.ConnectionName };
                DataConn conn = VsConnectionInst.DataConn;
                // With module support, a schema of the form "S.<MODULE_IGNORE>" is shown as
                // "S.name" in the progress message. Any other schema, dotted or not, is shown
                // unchanged.
                if (conn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported))
                {
                    string[] schem = schemaName.Split('.');
                    if ((schem.Length > 1) && (MODULE_IGNORE.Equals(schem[1])))
                        ary = new string[] { FolderName, schem[0] + "." + uniqueName, VsConnectionInst.DataConn.ConnectionName };
                }
                try
                {
                    VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString("GettingDetailsFromDatabase", ary));
                }
                catch
                {
                    // Ignore any errors so we don't create a message loop
                }

                // The parameter query runs after the progress message, so the message appears even
                // if this query then fails.
                VSCommand cmdGetCol = GetDbObjectDetails(schemaName, uniqueName);
                DataTable colDt = cmdGetCol.GetDataTable();
                colDt.TableName = "COLUMN";
                if (colDt == null)
                {
                    // Database is in an inconsistent state.
                    throw new VSGetObjectDetailsException("GetDbObjectDetails returned no info: schemaName:" + schemaName + " uniqueName:" + uniqueName);
                }

                try
                {
                    string[] ary2 = { FolderName };
                    VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString("TaskRetrievedFromDatabase", ary2));
                }
                catch{
                    // Ignore any errors so we don't create a message loop
                }

                // The DataSet name COLUMNS becomes the root element of the serialised parameter
                // XML, which is then moved as one subtree.
                DataSet colDs = new DataSet("COLUMNS");
                colDs.Tables.Add(colDt);
                str = colDs.GetXml();
                // SelectSingleNode returns the first matching element, so when the detail query
                // returns several rows only the first row receives the COLUMNS subtree.
                XmlNode newNode = xmlDoc.SelectSingleNode("NewDataSet/" + VSCacheElementStr);

                if (newNode == null)
                {
                    // Database is in an inconsistent state.
                    throw new VSGetObjectDetailsException("GetXmlDbObjectDetails: Could not find node: NewDataSet/" + VSCacheElementStr);
                }

                XmlDocument colDoc = new XmlDocument();
                colDoc.LoadXml(str);
                // ImportNode with deep set to true copies the whole COLUMNS tree into xmlDoc.
                // AppendChild needs this, because a node cannot be appended to a different
                // document directly.
                XmlNode copiedNode = xmlDoc.ImportNode(colDoc.DocumentElement, true);

                if (copiedNode == null)
                {
                    // Database is in an inconsistent state.
                    throw new VSGetObjectDetailsException("GetXmlDbObjectDetails: Could not import node");
                }
                else
                {
                    newNode.AppendChild(copiedNode);
                    str = xmlDoc.OuterXml;
                }
            }
            catch (Exception e)
            {
                // Every failure inside the try, including the specific exceptions thrown above,
                // reaches the caller as a VSGetObjectDetailsException, with the original as its
                // inner exception.
                throw new VSGetObjectDetailsException("Could not GetXmlDbObject", e);
            }

            return str;
        }


        /// <summary>
        /// Get the XML for the database object with details from the database,
        /// using the procedure id.
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="uniqueName"></param>
        /// <param name="procId"></param>
        /// <returns></returns>
        public string GetXmlIdsDbObjectDetails(string schemaName, string uniqueName, string procId)
        {
            // Same assembly as GetXmlDbObjectDetails, except that both queries also receive
            // procId, so the detail row and its parameters are picked by that id as well as by
            // schema and name.
            if (schemaName == null)
                throw new System.ArgumentException("GetXmlDbObjectDetails");
            if (schemaName.Length == 0)
                throw new System.ArgumentException("GetXmlDbObjectDetails");
            if (uniqueName == null)
                throw new System.ArgumentException("GetXmlDbObjectDetails");
            if (uniqueName.Length == 0)
                throw new System.ArgumentException("GetXmlDbObjectDetails");
            if (VSCacheElementStr == null)
                throw new VSGetObjectDetailsException("GetXmlDbObjectDetails: VSCacheElementStr is null");
            if (VSCacheElementStr.Length == 0)
                throw new VSGetObjectDetailsException("GetXmlDbObjectDetails: VSCacheElementStr is null");

            string str = null;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();

                // procId is forwarded unchanged to both GetDbObject and GetDbObjectDetails,
                // including when it is null.
                VSCommand cmdGetSpDetails = GetDbObject(schemaName, uniqueName, procId);
                DataTable dt = cmdGetSpDetails.GetDataTable();
                dt.TableName = VSCacheElementStr;
                if ((dt == null) || (dt.Rows.Count == 0))
                {
                    throw new VSGetObjectDetailsException("GetDbObject returned no info: schemaName:" + schemaName + " uniqueName:" + uniqueName);
                }

                DataSet newDs = new DataSet();
                newDs.Tables.Add(dt);
                str = newDs.GetXml();
                xmlDoc.LoadXml(str);

                // Send the progress message
                string[] ary = { FolderName, schemaName + "." + uniqueName, VsConnectionInst.DataConn.ConnectionName };
                DataConn conn = VsConnectionInst.DataConn;
                if (conn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported))
                {
                    string[] schem = schemaName.Split('.');
                    if ((schem.Length > 1) && (MODULE_IGNORE.Equals(schem[1])))
                        ary = new string[] { FolderName, schem[0] + "." + uniqueName, VsConnectionInst.DataConn.ConnectionName };
                }
                try
                {
                    VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString("GettingDetailsFromDatabase", ary));
                }
                catch
                {
                    // Ignore any errors so we don't create a message loop
                }

                VSCommand cmdGetCol = GetDbObjectDetails(schemaName, uniqueName, procId);
                DataTable colDt = cmdGetCol.GetDataTable();
                colDt.TableName = "COLUMN";
                if (colDt == null)
                {
                    // Database is in an inconsistent state.
                    throw new VSGetObjectDetailsException("GetDbObjectDetails returned no info: schemaName:" + schemaName + " uniqueName:" + uniqueName);
                }

                try
                {
                    string[] ary2 = { FolderName };
                    VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString("TaskRetrievedFromDatabase", ary2));
                }
                catch
                {
                    // Ignore any errors so we don't create a message loop
                }

                DataSet colDs = new DataSet("COLUMNS");
                colDs.Tables.Add(colDt);
                str = colDs.GetXml();
                XmlNode newNode = xmlDoc.SelectSingleNode("NewDataSet/" + VSCacheElementStr);

                if (newNode == null)
                {
                    // Database is in an inconsistent state.
                    throw new VSGetObjectDetailsException("GetXmlDbObjectDetails: Could not find node: NewDataSet/" + VSCacheElementStr);
                }

                XmlDocument colDoc = new XmlDocument();
                colDoc.LoadXml(str);
                XmlNode copiedNode = xmlDoc.ImportNode(colDoc.DocumentElement, true);

                if (copiedNode == null)
                {
                    // Database is in an inconsistent state.
                    throw new VSGetObjectDetailsException("GetXmlDbObjectDetails: Could not import node");
                }
                else
                {
                    newNode.AppendChild(copiedNode);
                    str = xmlDoc.OuterXml;
                }
            }
            catch (Exception e)
            {
                throw new VSGetObjectDetailsException("Could not GetXmlDbObject", e);
            }

            return str;
        }
        /// <summary>
        /// Reads cached result-set XML through a fresh VSRoutineRS keyed by the procedure's schema
        /// and specific-name columns. Whatever the cache holds is returned, and DeriveResultSets
        /// treats null or empty as a miss.
        /// </summary>
        public virtual string GetRoutineResultSets(string schemaName, string uniqueName)
        {
            VSRoutineRS spRs = new VSRoutineRS(VsConnectionInst);
            spRs.NameColumnName = NameColumnName;
            spRs.SchemaColumnName = SchemaColumnName;
            return getEmbeddedObjectsVSCacheStr(spRs, schemaName, uniqueName);
        }

        /// <summary>
        /// Same as GetRoutineResultSets but through a fresh VSVersion, so versions live in their
        /// own cache slot.
        /// </summary>
        public virtual string GetVersions(string schemaName, string uniqueName)
        {
            VSVersion spVersion = new VSVersion(VsConnectionInst);
            spVersion.NameColumnName = NameColumnName;
            spVersion.SchemaColumnName = SchemaColumnName;
            return getEmbeddedObjectsVSCacheStr(spVersion, schemaName, uniqueName);
        }

        /// <summary>
        /// Builds the default version name as DEFAULT_VERSION followed by the digit 1, in upper
        /// case. If DEFAULT_VERSION were null, the concatenation would give just "1".
        /// </summary>
        public virtual string GetDefaultVersion(IBM.Data.Tools.IBMObjects.IProcedure obj)
        {
            String prefix = DEFAULT_VERSION;
            string ret = prefix + "1";
            return ret.ToUpper(); // Return all routine versions in uppercase
        }

        /// <summary>
        /// Normalises result-set XML before caching. Each direct child of the root, which is one
        /// result-set row, gets an RSName child holding its own element name when it has none. For
        /// example,
        /// &lt;NewDataSet&gt;&lt;Table1&gt;&lt;X&gt;1&lt;/X&gt;&lt;/Table1&gt;&lt;/NewDataSet&gt;
        /// becomes
        /// &lt;NewDataSet&gt;&lt;Table1&gt;&lt;X&gt;1&lt;/X&gt;&lt;RSName&gt;Table1&lt;/RSName&gt;&lt;/Table1&gt;&lt;/NewDataSet&gt;.
        /// Rows from deriveRs already carry RSName, so their values are kept. Null or empty input
        /// throws ArgumentException.
        /// </summary>
        public virtual void SetRoutineResultSets(string schemaName, string uniqueName, string rsAsXml)
        {
            if (rsAsXml == null)
                throw new System.ArgumentException("SetRoutineResultSets");
            if (rsAsXml.Length == 0)
                throw new System.ArgumentException("SetRoutineResultSets");

            XmlDocument rsXmlDoc = new XmlDocument();
            rsXmlDoc.XmlResolver = null;
            rsXmlDoc.LoadXml(rsAsXml);

            XmlNodeList rsLnList = rsXmlDoc.DocumentElement.ChildNodes;
            foreach (XmlNode rsNode in rsLnList)
            {
                // Need to add the name of the result set in a separate element for the VSCACHE
                XmlNode rsNameXmlNode = rsNode.SelectSingleNode("RSName");

                // The element is re-selected after it is appended, so the loop ends as soon as
                // RSName can be found under the node.
                while (rsNameXmlNode == null)
                {
                    rsNameXmlNode = rsXmlDoc.CreateElement("RSName");
                    rsNameXmlNode.InnerText = rsNode.Name;
                    rsNode.AppendChild(rsNameXmlNode);
                    // Recheck
                    rsNameXmlNode = rsNode.SelectSingleNode("RSName");
                }
            }

            // The cache stores the modified document, not the caller's original string.
            rsAsXml = rsXmlDoc.OuterXml;

            VSRoutineRS spRs = new VSRoutineRS(VsConnectionInst);
            spRs.NameColumnName = NameColumnName;
            spRs.SchemaColumnName = SchemaColumnName;
            setEmbeddedObjectsVSCacheStr(spRs, schemaName, uniqueName, rsAsXml);
        }

        /// <summary>
        /// Version counterpart of SetRoutineResultSets. Every row element without a VERSION child
        /// gets one holding the row's element name, and the XML is then stored through a fresh
        /// VSVersion. A row that already has VERSION keeps its value.
        /// </summary>
        public virtual void SetVersions(string schemaName, string uniqueName, string rsAsXml)
        {
            if (rsAsXml == null)
                throw new System.ArgumentException("SetVersions");
            if (rsAsXml.Length == 0)
                throw new System.ArgumentException("SetVersions");

            XmlDocument rsXmlDoc = new XmlDocument();
            rsXmlDoc.XmlResolver = null;
            rsXmlDoc.LoadXml(rsAsXml);

            XmlNodeList rsLnList = rsXmlDoc.DocumentElement.ChildNodes;
            foreach (XmlNode rsNode in rsLnList)
            {
                // Need to add the name of the version in a separate element for the VSCACHE
                XmlNode rsNameXmlNode = rsNode.SelectSingleNode("VERSION");

                while (rsNameXmlNode == null)
                {
                    rsNameXmlNode = rsXmlDoc.CreateElement("VERSION");
                    rsNameXmlNode.InnerText = rsNode.Name;
                    rsNode.AppendChild(rsNameXmlNode);
                    // Recheck
                    rsNameXmlNode = rsNode.SelectSingleNode("VERSION");
                }

            }

            rsAsXml = rsXmlDoc.OuterXml;

            VSVersion spVersion = new VSVersion(VsConnectionInst);
            spVersion.NameColumnName = NameColumnName;
            spVersion.SchemaColumnName = SchemaColumnName;
            setEmbeddedObjectsVSCacheStr(spVersion, schemaName, uniqueName, rsAsXml);
        }


        #endregion

        #region Get Commands

        /// <summary>
        /// Get the specific name for the specified procedure.
        /// </summary>
        /// <param name="schemaName">the procedure schema name</param>
        /// <param name="friendlyName">the friendly name of the procedure</param>
        /// <param name="noOfParams">the number of parameters of the procedure</param>
        /// <returns>the specific name of the procedure</returns>
        public override string GetSpecificName(string schemaName, string friendlyName, int noOfParams)
        {
            // A master cache model is created on each call and asked to resolve the specific name
            // from the schema, friendly name and parameter count. The next overload resolves it
            // without a count.
            VSCache.Model vsCache = VSCache.Model.createMaster();
            return vsCache.GetVSSpcName(this, schemaName, friendlyName, noOfParams);
        }
        /// <summary>
        /// Get the specific name for the specified procedure.
        /// </summary>
        /// <param name="schemaName">the procedure schema name</param>
        /// <param name="friendlyName">the friendly name of the procedure</param>
        /// <returns>the specific name of the procedure</returns>
        public override string GetSpecificName(string schemaName, string friendlyName)
        {
            VSCache.Model vsCache = VSCache.Model.createMaster();
            return vsCache.GetVSSpcName(this, schemaName, friendlyName);
        }



        /// <summary>
        /// Same lookup as the two-argument GetDeriveResultSetRoutineCmd: PROCNAME comes from the
        /// first detail row, and the three-argument GetRunRoutineCmd builds the command. Any
        /// failure is wrapped in VSProviderException.
        /// </summary>
        public override VSCommand GetRunRoutineCmd(string schemaName, string specificName)
        {

            if (schemaName == null)
                throw new System.ArgumentException("GetRunRoutineCmd");
            if (specificName == null)
                throw new System.ArgumentException("GetRunRoutineCmd");
            if (schemaName.Length == 0)
                throw new System.ArgumentException("GetRunRoutineCmd");
            if (specificName.Length == 0)
                throw new System.ArgumentException("GetRunRoutineCmd");
            string routineName = null;
            try
            {
                DataTable dt = GetDbObject(schemaName, specificName).GetDataTable();
                if ((dt != null) && (dt.Rows != null) && (dt.Rows.Count != 0))
                    routineName = dt.Rows[0]["PROCNAME"].ToString();

                if ((routineName == null) || (routineName.Length == 0))
                    throw new VSGetObjectDetailsException("GetRunRoutineCmd: Could not  get parameter name");

            }
            catch (Exception e)
            {
                throw new VSProviderException("GetRunRoutineCmd failed:", e);
            }
            
            return GetRunRoutineCmd(schemaName, routineName, specificName);
        }


        /// <summary>
        /// Call this when trying to run a routine that has default paramters. The VSCmd
        /// has params that don't match the original routine
        /// </summary>
        /// <param name="vsCmd"></param>
        internal void fixCmdRunRoutineWithDefaultParams(ref VSCommand vsCmd)
        {
            // The current command text is split into identifiers, and the first two are taken as
            // schema and specific name, so the text must name at least two parts, such as S.P.
            // With fewer parts, the ArrayList indexer throws ArgumentOutOfRangeException. The
            // caller's reference is then replaced by a newly built command whose parameters come
            // from the catalog.
            ArrayList ids = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.ParseUserIdentifiers(vsCmd.DbCommandInst.CommandText);
            string schemaName = ids[0].ToString();
            string uniqueName = ids[1].ToString();

            vsCmd = GetDeriveResultSetRoutineCmd(schemaName, uniqueName);
        }

        /// <summary>
        /// Decides per platform whether a character parameter holds binary data, from its
        /// ISBINARYDATA value. It returns true on UW for a value of 0, on OS390 for the character
        /// 'B', and on AS400 for a negative number. Any other platform, a missing column or a value
        /// that does not convert gives false. For example, 'B' on OS390 gives true, while the same
        /// value on UW either fails Convert.ToInt32 or converts to a non-zero code, and gives
        /// false.
        /// </summary>
        private bool checkBinaryData(DataRow row)
        {
            int fp = 0;
            int fl = 0;
            char bdtype = '\0';
            bool isBinaryData = false;
            object val = null;

            try
            {
                val = row["ISBINARYDATA"];
                if (VsConnectionInst.DataConn.DbPlatformName.Equals("UW"))
                {
                    fl = Convert.ToInt32(val);
                    if (fl == 0)
                        isBinaryData = true;
                }
                else if (VsConnectionInst.DataConn.DbPlatformName.Equals("OS390"))
                {
                    bdtype = Convert.ToChar(val);
                    if (bdtype == 'B')
                        isBinaryData = true;
                }
                else if (VsConnectionInst.DataConn.DbPlatformName.Equals("AS400"))
                {
                    fp = Convert.ToInt32(val);
                    if (fp < 0)
                        isBinaryData = true;
                }
            }
            catch
            {
                // Just leave the value at false
            }
            return isBinaryData;
        }

        /// <summary>
        /// Call this when you have missing/incorrect parameters in the runcommand
        /// </summary>
        /// <param name="vsCmd"></param>
        /// <param name="schemaName"></param>
        /// <param name="specificName"></param>
        private void fixRunRtnCmd(ref VSCommand vsCmd, string schemaName, string specificName)
        {
            VSParameter vsDbParameter;
            string paramType;
            bool isBinaryData = false;
            int imajor, iminor;
            string pm = null;
            #region null checks
            // Parameter rows come from GetDataTableDbObjectDetails. With no table or no rows the
            // command is left as created, with no parameters added.
            DataTable dt = GetDataTableDbObjectDetails(schemaName, specificName);
            if (dt == null)
                return;
            if (dt.Rows == null)
                return;
            if (dt.Rows.Count == 0)
                return;
            #endregion null checks

            // One provider parameter is created per detail row and appended in row order, so the
            // command's parameter order follows the order of the catalog rows.
            foreach (DataRow row in dt.Rows)
            {
                vsDbParameter = VsConnectionInst.VsProviderInst.CreateParameter();
                vsDbParameter.DbParameterInst.ParameterName = row["PARMNAME"].ToString();
                paramType = row["TYPENAME"].ToString();

                // Character parameters that hold binary data are passed as binary types
                string upperType = paramType.ToUpper();
                // Only character types are checked for binary data. A binary CHAR or CHARACTER
                // becomes BINARY, VARCHAR or CHARACTER VARYING becomes VARBINARY, and LONG VARCHAR
                // becomes LONGVARBINARY, each written as the upper-cased DB2Type enum name.
                if (upperType.Equals("CHARACTER") || upperType.Equals("CHAR") || upperType.Equals("VARCHAR") ||
                    upperType.Equals("CHARACTER VARYING") || upperType.Equals("LONG VARCHAR"))
                {
                    isBinaryData = checkBinaryData(row);
                    if (isBinaryData)
                    {
                        if (upperType.Equals("CHARACTER") || upperType.Equals("CHAR"))
                            paramType = DB2.DB2Type.Binary.ToString().ToUpper();
                        else if (upperType.Equals("VARCHAR") || upperType.Equals("CHARACTER VARYING"))
                            paramType = DB2.DB2Type.VarBinary.ToString().ToUpper();
                        else if (upperType.Equals("LONG VARCHAR") || upperType.Equals("LONG CHARACTER VARYING"))
                            paramType = DB2.DB2Type.LongVarBinary.ToString().ToUpper();
                    }
                }

                // Array handling applies only to UW servers whose major and minor version from
                // getDBMajorMinorVersion is at least 9.7. For example, 9 and 5 are skipped, while
                // 9 and 7, or 10 and 1, qualify.
                if (VsConnectionInst.DataConn.DbPlatformName.Equals("UW"))
                {
                    imajor = 0;
                    iminor = 0;
                    IBM.Data.Tools.Utilities.Common.UIUtilities.getDBMajorMinorVersion(VsConnectionInst.DataConn.ServerVersion, out imajor, out iminor);
                    if ((imajor > 9) || ((imajor == 9) && (iminor >= 7)))
                    {
                        // Array parameters carry their source type, length, precision and scale.
                        // Unsupported types are just ignored.
                        try
                        {
                            // A non-blank SOURCETYPE marks an array parameter: its element type
                            // replaces TYPENAME, and ARRAY_LENGTH is copied onto the DB2Parameter.
                            // The cast requires the provider parameter to be a DB2.DB2Parameter.
                            // Any failure in this block is swallowed, and whatever type and
                            // settings were set before the failure stay on the parameter.
                            if (row["SOURCETYPE"].ToString().Trim().Length > 0)
                            {
                                paramType = row["SOURCETYPE"].ToString();
                                ((DB2.DB2Parameter)vsDbParameter.DbParameterInst).ArrayLength =
                                    Convert.ToInt32(row["ARRAY_LENGTH"].ToString());

                                // Decimal arrays read precision and scale from ItemArray indices
                                // 16 and 17, that is by position, so the detail query must keep
                                // those columns at those places. Timestamp arrays read precision
                                // from index 17 and use a scale of 0. Both apply only when
                                // ArrayLength is positive.
                                if (paramType.Equals(DB2.DB2Type.Decimal.ToString().ToUpper()))
                                {
                                    if (((DB2.DB2Parameter)vsDbParameter.DbParameterInst).ArrayLength > 0)
                                    {
                                        object[] oarr = row.ItemArray;
                                        ((DB2.DB2Parameter)vsDbParameter.DbParameterInst).Precision =
                                            (byte)Convert.ToInt32(oarr[16].ToString());
                                        ((DB2.DB2Parameter)vsDbParameter.DbParameterInst).Scale =
                                            (byte)Convert.ToInt32(oarr[17].ToString());
                                    }
                                }
                                else if (paramType.Equals(DB2.DB2Type.Timestamp.ToString().ToUpper()))
                                {
                                    if (((DB2.DB2Parameter)vsDbParameter.DbParameterInst).ArrayLength > 0)
                                    {
                                        object[] oarrTs = row.ItemArray;
                                        ((DB2.DB2Parameter)vsDbParameter.DbParameterInst).Precision =
                                            (byte)Convert.ToInt32(oarrTs[17].ToString());
                                        ((DB2.DB2Parameter)vsDbParameter.DbParameterInst).Scale = (byte)0;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // The type name, possibly remapped above, is trimmed and turned into the provider
                // type by the connection.
                VsConnectionInst.SetParameterTypeFromDatabaseType(paramType.Trim(), ref vsDbParameter);

                // Finally determine the parameter mode.  The mode is used to figure out when we need to present
                // the parameter for filling.
                pm = row["PARM_MODE"].ToString();
                // On UW 9.7 and later, the single-letter modes P, O and B are expanded to IN, OUT
                // and INOUT before GetParamDirectionFromDatabaseStr reads them. Other values, and
                // all other platforms, pass through as read from PARM_MODE.
                if (VsConnectionInst.DataConn.DbPlatformName.Equals("UW"))
                {
                    imajor = 0;
                    iminor = 0;
                    IBM.Data.Tools.Utilities.Common.UIUtilities.getDBMajorMinorVersion(VsConnectionInst.DataConn.ServerVersion, out imajor, out iminor);
                    if ((imajor > 9) || ((imajor == 9) && (iminor >= 7)))
                    {
                        if (pm.Equals("P")) pm = "IN";
                        else if (pm.Equals("O")) pm = "OUT";
                        else if (pm.Equals("B")) pm = "INOUT";
                    }
                }
                vsDbParameter.DbParameterInst.Direction = VsConnectionInst.VsProviderInst.GetParamDirectionFromDatabaseStr(pm);
                // Input and input/output parameters are given default(object) as their value,
                // which is null.
                if ((vsDbParameter.DbParameterInst.Direction == ParameterDirection.Input) ||
                    (vsDbParameter.DbParameterInst.Direction == ParameterDirection.InputOutput))
                    SetInputParameterValue<object>(vsDbParameter.DbParameterInst); // Just initializes the parameter to make some providers happy

                try
                {
                    // For a fixed-length string parameter whose type name is exactly "boolean",
                    // the type name is stored in SourceColumn when that is blank. Any error here
                    // is ignored and the parameter is still added.
                    if ((vsDbParameter.DbParameterInst.DbType == DbType.StringFixedLength) && paramType.Equals("boolean"))
                    {
                        if ((vsDbParameter.DbParameterInst.SourceColumn == null) ||
                            (vsDbParameter.DbParameterInst.SourceColumn.Trim().Length == 0))
                            vsDbParameter.DbParameterInst.SourceColumn = paramType;
                    }
                }
                catch
                {
                }

                vsCmd.DbCommandInst.Parameters.Add(vsDbParameter.DbParameterInst);
            }
        }

        /// <summary>
        /// Builds a stored-procedure command named schema.routine and fills its parameters from the
        /// catalog. Each bad argument is written to both trace channels before the
        /// ArgumentException. Null checks come before length checks, so Length is never read on a
        /// null string.
        /// </summary>
        public override VSCommand GetDeriveResultSetRoutineCmd(string schemaName, string routineName, string specificName)
        {
            VSCommand vsCmd = default(VSCommand);

            // Trace
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSProc_GetDeriveResultSetRoutineCmd);
            
            if (schemaName == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetDeriveResultSetRoutineCmd");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetDeriveResultSetRoutineCmd, 1, "ArgumentException: GetDeriveResultSetRoutineCmd");
                throw new System.ArgumentException("GetDeriveResultSetRoutineCmd");
            }
            if (routineName == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetDeriveResultSetRoutineCmd");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetDeriveResultSetRoutineCmd, 1, "ArgumentException: GetDeriveResultSetRoutineCmd");
                throw new System.ArgumentException("GetDeriveResultSetRoutineCmd");
            }
            if (specificName == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetDeriveResultSetRoutineCmd");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetDeriveResultSetRoutineCmd, 1, "ArgumentException: GetDeriveResultSetRoutineCmd");
                throw new System.ArgumentException("GetDeriveResultSetRoutineCmd");
            }
            if (schemaName.Length == 0) 
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetDeriveResultSetRoutineCmd");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetDeriveResultSetRoutineCmd, 1, "ArgumentException: GetDeriveResultSetRoutineCmd");
                throw new System.ArgumentException("GetDeriveResultSetRoutineCmd");
            }
            if (routineName.Length == 0) 
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetDeriveResultSetRoutineCmd");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetDeriveResultSetRoutineCmd, 1, "ArgumentException: GetDeriveResultSetRoutineCmd");
                throw new System.ArgumentException("GetDeriveResultSetRoutineCmd");
            }
            if (specificName.Length == 0)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetDeriveResultSetRoutineCmd");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetDeriveResultSetRoutineCmd, 1, "ArgumentException: GetDeriveResultSetRoutineCmd");
                throw new System.ArgumentException("GetDeriveResultSetRoutineCmd");
            }

            // An identifier with no double quote is passed through FormatModelIdentifier. One that
            // already contains a quote is used as given, so callers may pass pre-quoted names.
            try
            {
                // Identifiers that do not contain double quote chars yet are converted into "\"id\""
                if (schemaName.IndexOf("\"", 0) == -1)
                    schemaName = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(schemaName);
                if (specificName.IndexOf("\"", 0) == -1)
                    specificName = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(specificName);
                if (routineName.IndexOf("\"", 0) == -1)
                    routineName = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(routineName);

                DataConn conn = VsConnectionInst.DataConn;
                // With module support, a schema whose second dot-separated part equals
                // MODULE_IGNORE contributes only its first part to the command name. Any other
                // schema is used whole in front of the routine name.
                if (conn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported))
                {
                    string[] schem = schemaName.Split('.');
                    if ((schem.Length > 1) && (MODULE_IGNORE.Equals(schem[1])))
                        vsCmd = VsConnectionInst.CreateCommand(schem[0] + "." + routineName, CommandType.StoredProcedure);
                    else
                        vsCmd = VsConnectionInst.CreateCommand(schemaName + "." + routineName, CommandType.StoredProcedure);
                }
                else
                    vsCmd = VsConnectionInst.CreateCommand(schemaName + "." + routineName, CommandType.StoredProcedure);

                // Remove all double quote chars before proceeding to set (schemaName, specificName, routineName) params
                // The function call to fixRunRtnCmd will convert the 3 params back into "\"id\"" as it sees fit
                schemaName = schemaName.Replace("\"", " ").Trim();
                specificName = specificName.Replace("\"", " ").Trim();
                routineName = routineName.Replace("\"", " ").Trim();

                // First, fix up any default missing parameters
                fixRunRtnCmd(ref vsCmd, schemaName, specificName);
            }
            catch (Exception e) 
            { 
                // Any failure while building, whether in the catalog lookup or in command
                // creation, is traced and rethrown as VSProviderException, so callers see a single
                // exception type.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetRunRoutineCmd failed:" + e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetDeriveResultSetRoutineCmd, 2, e.StackTrace);
                throw new VSProviderException("GetRunRoutineCmd failed:", e); 
            }

            // Trace
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
                        
            // We are done
            return vsCmd;
        }

        #endregion

        #region RUN SP

        /// <summary>
        /// Called with object, so the value is empty (null).
        /// </summary>
        private void SetInputParameterValue<T>(DbParameter dbInputParameter)
        {
            // With T as object the value becomes null; the type argument only decides which
            // default is used.
            dbInputParameter.Value = default(T);
        }


        #region Sync

        /// <summary>
        /// This entry point should be used when the caller provides the deriveRs command.
        /// This is used when more processing will be done by the caller after this call
        /// and the deriveRs is retained for later use
        /// </summary>
        /// <param name="preScript"></param>
        /// <param name="schemaName"></param>
        /// <param name="uniqueName"></param>
        /// <param name="postScript"></param>
        /// <param name="transactionOption"></param>
        /// <param name="runRtnCmd"></param>
        /// <returns></returns>
        public virtual DataSet ExecuteRoutine(string preScript, string schemaName, string uniqueName, string postScript, VSTransactionOption transactionOption, VSCommand runRtnCmd)
        {
            // Runs a command the caller built, synchronously through a task. The pre- and
            // post-scripts and the transaction option travel with the command in a
            // RuntimeSettingsRoutine. The first element of RunSync's result is cast to DataSet, so
            // the task must put a DataSet there.
            if (schemaName == null) 
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteRoutine, 1, "ExecuteRoutine: schemaName or uniqueName or runRtnCmd is null");
                throw new System.ArgumentException("ExecuteRoutine");
            }
            if (uniqueName == null) 
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteRoutine, 1, "ExecuteRoutine: schemaName or uniqueName or runRtnCmd is null");
                throw new System.ArgumentException("ExecuteRoutine");
            }
            // runRtnCmd is checked only for null.
            if (runRtnCmd == null)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteRoutine, 1, "ExecuteRoutine: schemaName or uniqueName or runRtnCmd is null");
                throw new System.ArgumentException("ExecuteRoutine");
            }
            if (schemaName.Length == 0)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteRoutine, 1, "ExecuteRoutine: schemaName or uniqueName or runRtnCmd is null");
                throw new System.ArgumentException("ExecuteRoutine");
            }
            if (uniqueName.Length == 0)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteRoutine, 1, "ExecuteRoutine: schemaName or uniqueName or runRtnCmd is null");
                throw new System.ArgumentException("ExecuteRoutine");
            }

            DataSet rsRtnDs = null;
            try
            {
                // A new TaskServerDataAccess is created for each call, separate from the inherited
                // taskServerDataAccess used by the task factories above.
                TaskServerDataAccess taskServerDataAccess = new TaskServerDataAccess();
                TaskExecuteRoutine taskRoutine =
                    taskServerDataAccess.createTaskExecuteProcedure(new RuntimeSettingsRoutine(preScript, postScript, runRtnCmd, transactionOption),
                                                                   VSServiceProvider.TaskManagerInst, VsConnectionInst);

                // When no task is created, null is returned instead of an error.
                if (taskRoutine != null)
                {
                    string outMsg = null;
                    rsRtnDs = (DataSet)taskRoutine.RunSync(out outMsg)[0];
                }

            }
            catch (Exception e) 
            {
                // Errors from task creation or execution, including a failed cast of the first
                // result, are traced and wrapped in VSProviderException.
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteRoutine, 2, e.StackTrace);
                throw new VSProviderException("Error executing routine", e); 
            }
            return rsRtnDs;
        }


        /// <summary>
        /// Convenience form that builds the command itself with GetDeriveResultSetRoutineCmd, so
        /// every call repeats the catalog lookups before running.
        /// </summary>
        public virtual DataSet ExecuteRoutine(string preScript, string schemaName, string uniqueName, string postScript, VSTransactionOption transactionOption)
        {
            if (schemaName == null)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteRoutine, 3, "ExecuteRoutine: schemaName or uniqueName is null");
                throw new System.ArgumentException("ExecuteRoutine");
            }
            if (uniqueName == null)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteRoutine, 3, "ExecuteRoutine: schemaName or uniqueName is null");
                throw new System.ArgumentException("ExecuteRoutine");
            }
            if (schemaName.Length == 0)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteRoutine, 3, "ExecuteRoutine: schemaName or uniqueName is null");
                throw new System.ArgumentException("ExecuteRoutine");
            }
            if (uniqueName.Length == 0)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteRoutine, 3, "ExecuteRoutine: schemaName or uniqueName is null");
                throw new System.ArgumentException("ExecuteRoutine");
            }

            DataSet rsRtnDs = null;

            try
            {
                // A null command is turned into a VSProviderException, which the catch below wraps
                // again.
                VSCommand runRtnCmd = GetDeriveResultSetRoutineCmd(schemaName, uniqueName);
                if (runRtnCmd == null)
                    throw new VSProviderException("GetRunRoutineCmd returned null:" + schemaName + "." + uniqueName);

                RuntimeSettingsRoutine sqlRuntimeSettings = new RuntimeSettingsRoutine(preScript, postScript, runRtnCmd, transactionOption);
                TaskServerDataAccess taskServerDataAccess = new TaskServerDataAccess();
                TaskExecuteRoutine taskRoutine = taskServerDataAccess.createTaskExecuteProcedure(sqlRuntimeSettings, VSServiceProvider.TaskManagerInst, VsConnectionInst);
                string outMsg = null;
                if (taskRoutine != null)
                { 
                    rsRtnDs = (DataSet)taskRoutine.RunSync(out outMsg)[0];
                }

            }
            catch (Exception e) 
            { 
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteRoutine, 4, e.StackTrace);
                throw new VSProviderException("Error executing routine", e); 
            }
            return rsRtnDs;
        }

        #endregion
        #endregion RUN SP

        #region DDL

        /// <summary>
        /// Runs the DDL and, when the script returns no message text, refreshes the tree and
        /// returns its node id. A nonzero IntDebugMode runs the script plainly; otherwise it runs
        /// with an XML request that asks for a result. A refresh failure is returned as -1 but
        /// traced as 0. Any other failure becomes VSExecuteDDLException. A script that returns
        /// messages leaves the result at 0.
        /// </summary>
        public override int ExecuteAlterObject(IProcedure oldDbObject, IProcedure newDbObject, string sql)
        {
            int retVal = 0;

            if ((oldDbObject == null) || (newDbObject == null))
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteAlterObject, 1, "ExecuteAlterObject: oldDbObject or newDbObject is null");
                throw new System.ArgumentException("ExecuteAlterObject");
            }
            
            try
            {
                string result = null;
                if (newDbObject.IntDebugMode != 0)
                    result = VsConnectionInst.ExecuteScript(sql);
                else
                {
                    // The request string has the shape <CMDRES><RSLN>True</RSLN></CMDRES>, with
                    // the element names taken from the CacheElem enum names.
                    string sqlXmlCommand = "<" + CacheElem.CMDRES.ToString() + "><" + CacheElem.RSLN.ToString() + ">" + bool.TrueString + "</" + CacheElem.RSLN.ToString() + "></" + CacheElem.CMDRES.ToString() + ">";
                    result = VsConnectionInst.ExecuteScript(sql, sqlXmlCommand);
                }

                // Only refresh the tree when the script returned no messages
                if ((result == null) || (result.Length == 0))
                {
                    try
                    {
                        // A blank schema on the new object is filled with the connection's user
                        // name before the refresh, and stays set on the object afterwards.
                        if ((newDbObject.SchemaName == null) || (newDbObject.SchemaName.Length == 0))
                            newDbObject.SchemaName = VsConnectionInst.DataConn.UserName;

                        // The node id comes from AddNodeToTree, which is 0 when no hierarchy is
                        // available.
                        retVal = AddNodeToTree(newDbObject.SchemaName, newDbObject.Name);
                    }
                    catch
                    {
                        retVal = -1;
                    }
                }
            }
            catch (Exception e) 
            { 
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteAlterObject, 2, e.StackTrace);
                throw new VSExecuteDDLException("Could not ExecuteAlterObject", e);
            }

            // Only the traced value hides -1; the caller still receives -1 from the return below.
            if (retVal != -1)
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteAlterObject, 3, retVal);
            else
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteAlterObject, 3, 0);

            return retVal;
        }

        /// <summary>
        /// Same flow as ExecuteAlterObject, but null or empty sql is also rejected, and a blank
        /// schema is filled from the connection's current schema instead of the user name.
        /// </summary>
        public override int ExecuteCreateObject(IProcedure dbObject, string sql)
        {
            int retVal = 0;

            if ((dbObject == null) || (sql == null) || (sql.Length == 0))
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteCreateObject, 1, "ExecuteCreateObject dbObject or sql is null");
                throw new System.ArgumentException("ExecuteCreateObject");
            }

            try
            {
                string result = null;
                if (dbObject.IntDebugMode != 0)
                    result = VsConnectionInst.ExecuteScript(sql);
                else
                {
                    string sqlXmlCommand = "<" + CacheElem.CMDRES.ToString() + "><" + CacheElem.RSLN.ToString() + ">" + bool.TrueString + "</" + CacheElem.RSLN.ToString() + "></" + CacheElem.CMDRES.ToString() + ">";
                    result = VsConnectionInst.ExecuteScript(sql, sqlXmlCommand);
                }

                // Only refresh the tree when the script returned no messages
                if ((result == null) || (result.Length == 0))
                {
                    try
                    {
                        if ((dbObject.SchemaName == null) || (dbObject.SchemaName.Length == 0))
                            dbObject.SchemaName = VsConnectionInst.CurrentSchema;

                        retVal = AddNodeToTree(dbObject.SchemaName, dbObject.Name);
                    }
                    catch
                    {
                        retVal = -1;
                    }
                }
            }
            catch (Exception e) 
            { 
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteCreateObject, 2, e.StackTrace);
                throw new VSExecuteDDLException("Could not ExecuteCreateObject", e);
            }

            if (retVal != -1)
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteCreateObject, 3, retVal);
            else
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_ExecuteCreateObject, 3, 0);

            return retVal;
        }

        #endregion


        /// <summary>
        /// The base form builds no command and returns null for every version.
        /// </summary>
        public virtual VSCommand GetSetCurrentRoutineVersion(string version) 
        {
            // Default implementation.  Providers supporting routine versions should override this function
            return null; 
        }

        /// <summary>
        /// Makes sure the procedure list table has each of these columns. Every missing column is
        /// added, with a single space in the existing rows, so code that reads these columns by
        /// name finds them whatever the catalog query returned.
        /// </summary>
        protected internal override void customizeVSDataTable(ref System.Data.DataTable dt)
        {
            if (dt == null)
            {
                throw new System.ArgumentException("customizeVSDataTable");
            }

            addVSDataTableItem(dt, "PACKAGENAME");
            addVSDataTableItem(dt, "REMARKS");
            addVSDataTableItem(dt, "ORIGIN");
            addVSDataTableItem(dt, "VERSION");
            addVSDataTableItem(dt, "ACTIVE");
            addVSDataTableItem(dt, "DEBUG_MODE");
            addVSDataTableItem(dt, "CREATEDTS");
            addVSDataTableItem(dt, "CREATEDBY");
            addVSDataTableItem(dt, "SIGNATURE");
            addVSDataTableItem(dt, "MODULENAME");
            addVSDataTableItem(dt, "PROCID");
        }
        /// <summary>
        /// Idempotent: an existing column keeps its values untouched. A new column is string-typed
        /// by default and gets a single space, not null or empty, in every existing row; rows added
        /// later get the column default, DBNull.
        /// </summary>
        protected static void addVSDataTableItem(System.Data.DataTable dt, String name)
        {
            if (dt.Columns[name] != null)
            {
                return;
            }

            dt.Columns.Add(name);
            if (dt.Columns[name] == null)
                return;

            foreach (DataRow row in dt.Rows)
            {
                row[name] = " ";
            }

        }
        /// <summary>
        /// Parameter-detail tables get ARRAY_LENGTH and MODULENAME in the same way; a null table
        /// throws ArgumentException.
        /// </summary>
        protected internal override void customizeVSDataTableDetails(ref System.Data.DataTable dt)
        {
            if (dt == null)
                throw new System.ArgumentException("customizeVSDataTable");
            addVSDataTableItem(dt, "ARRAY_LENGTH");
            addVSDataTableItem(dt, "MODULENAME");
        }


        #region XMLDumpFunctions
        /// <summary>
        /// Retrieves the procedure details together with its options and privileges.
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="uniqueName"></param>
        /// <returns></returns>
        public override string GetXmlDbObjectDetailsDeep(String schemaName, String uniqueName)
        {
            if (schemaName == null)
                throw new System.ArgumentException("GetXmlDbObjectDetailsDeep");
            if (schemaName.Length == 0)
                throw new System.ArgumentException("GetXmlDbObjectDetailsDeep");
            if (uniqueName == null)
                throw new System.ArgumentException("GetXmlDbObjectDetailsDeep");
            if (uniqueName.Length == 0)
                throw new System.ArgumentException("GetXmlDbObjectDetailsDeep");
            if (VSCacheElementStr == null)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetXmlDbObjectDetailsDeep, 1, "GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
                throw new VSGetObjectDetailsException("GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
            }

            if (VSCacheElementStr.Length == 0)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetXmlDbObjectDetailsDeep, 1, "GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
                throw new VSGetObjectDetailsException("GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
            }
            string xmlStr = null;

            // Combines three parts into one document: the details from GetXmlDbObjectDetails, the
            // option XML appended as the last child of the NewDataSet root, and the privilege XML
            // appended under the procedure node. The privilege XML replaces any existing
            // PRIVILEGEROUTINES child there. If the procedure node is missing, an empty string is
            // returned.
            XmlDocument doc_details = new XmlDocument();
            doc_details.XmlResolver = null;
            try
            {
                XmlNode spNode = null;
                string spStr;

                XmlDocument optionDoc = null;
                string optionStr;

                XmlDocument privilegeDoc = null;
                string privilegeStr;
                XmlNode privilegeNode = null;

                // Identifiers are adjusted in place by fixIdentifiers, and the adjusted names are
                // used for all three lookups below.
                fixIdentifiers(ref schemaName, ref uniqueName);
                spStr = GetXmlDbObjectDetails(schemaName, uniqueName);
                doc_details.LoadXml(spStr);

                optionStr = GetOptions(schemaName, uniqueName);
                optionDoc = new XmlDocument();
                optionDoc.XmlResolver = null;
                // A null option string skips the merge, but an empty string reaches LoadXml,
                // throws XmlException and ends in the wrapped exception.
                if (optionStr != null)
                {
                    optionDoc.LoadXml(optionStr);
                    XmlNode optionNode = doc_details.ImportNode(optionDoc.DocumentElement, true);
                    doc_details.DocumentElement.AppendChild(optionNode);
                }

                // The node is looked up after the options are appended to the root, so options sit
                // beside the procedure element, not inside it.
                spNode = doc_details.SelectSingleNode("NewDataSet/" + VSCacheElementStr);
                if (spNode == null)
                {
                    xmlStr = "";
                    return xmlStr;
                }

                // Privileges go inside the procedure element, unlike options.
                privilegeStr = GetPriv(schemaName, uniqueName);
                if (privilegeStr != null)
                {
                    privilegeDoc = new XmlDocument();
                    privilegeDoc.XmlResolver = null;
                    privilegeDoc.LoadXml(privilegeStr);

                    privilegeNode = spNode.SelectSingleNode("PRIVILEGEROUTINES");
                    // Only the first existing PRIVILEGEROUTINES child is removed before the fresh
                    // one is added.
                    if (privilegeNode != null)
                        spNode.RemoveChild(privilegeNode);

                    XmlNode node = doc_details.ImportNode(privilegeDoc.DocumentElement, true);
                    spNode.AppendChild(node);
                }
            }
            catch (Exception e)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetXmlDbObjectDetailsDeep, 2, e.StackTrace);
                throw new VSGetObjectDetailsException("Could not GetXmlDbObjectDetailsDeep", e);
            }

            // Traced only on the normal path; the empty-string return above leaves through the try
            // block before reaching this line.
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetXmlDbObjectDetailsDeep, 3, doc_details.OuterXml);

            return doc_details.OuterXml;
        }



        /// <summary>
        /// Deep form that is also keyed by procId. Details come from GetXmlIdsDbObjectDetails,
        /// while options and privileges are still looked up by schema and name only. The merge
        /// rules are the same as in GetXmlDbObjectDetailsDeep.
        /// </summary>
        public override string GetXmlIdsDbObjectDetailsDeep(String schemaName, String uniqueName, String procId)
        {

            if (schemaName == null)
                throw new System.ArgumentException("GetXmlDbObjectDetailsDeep");
            if (schemaName.Length == 0)
                throw new System.ArgumentException("GetXmlDbObjectDetailsDeep");
            if (uniqueName == null)
                throw new System.ArgumentException("GetXmlDbObjectDetailsDeep");
            if (uniqueName.Length == 0)
                throw new System.ArgumentException("GetXmlDbObjectDetailsDeep");
            if (VSCacheElementStr == null)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetXmlDbObjectDetailsDeep, 1, "GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
                throw new VSGetObjectDetailsException("GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
            }

            if (VSCacheElementStr.Length == 0)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetXmlDbObjectDetailsDeep, 1, "GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
                throw new VSGetObjectDetailsException("GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
            }
            string xmlStr = null;

            XmlDocument doc_details = new XmlDocument();
            doc_details.XmlResolver = null;
            try
            {
                XmlNode spNode = null;
                string spStr;

                XmlDocument optionDoc = null;
                string optionStr;

                XmlDocument privilegeDoc = null;
                string privilegeStr;
                XmlNode privilegeNode = null;

                fixIdentifiers(ref schemaName, ref uniqueName);
                spStr = GetXmlIdsDbObjectDetails(schemaName, uniqueName, procId);
                doc_details.LoadXml(spStr);

                optionStr = GetOptions(schemaName, uniqueName);
                optionDoc = new XmlDocument();
                optionDoc.XmlResolver = null;
                if (optionStr != null)
                {
                    optionDoc.LoadXml(optionStr);
                    XmlNode optionNode = doc_details.ImportNode(optionDoc.DocumentElement, true);
                    doc_details.DocumentElement.AppendChild(optionNode);
                }

                spNode = doc_details.SelectSingleNode("NewDataSet/" + VSCacheElementStr);
                if (spNode == null)
                {
                    xmlStr = "";
                    return xmlStr;
                }

                privilegeStr = GetPriv(schemaName, uniqueName);
                if (privilegeStr != null)
                {
                    privilegeDoc = new XmlDocument();
                    privilegeDoc.XmlResolver = null;
                    privilegeDoc.LoadXml(privilegeStr);

                    privilegeNode = spNode.SelectSingleNode("PRIVILEGEROUTINES");
                    if (privilegeNode != null)
                        spNode.RemoveChild(privilegeNode);

                    XmlNode node = doc_details.ImportNode(privilegeDoc.DocumentElement, true);
                    spNode.AppendChild(node);
                }
            }
            catch (Exception e)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetXmlDbObjectDetailsDeep, 2, e.StackTrace);
                throw new VSGetObjectDetailsException("Could not GetXmlDbObjectDetailsDeep", e);
            }

            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetXmlDbObjectDetailsDeep, 3, doc_details.OuterXml);

            return doc_details.OuterXml;
        }
        

        /// <summary>
        /// Reconfigures the connection's shared privilege provider for routine privileges and the
        /// procedure key columns on every call, then reads the embedded privilege XML. These
        /// settings stay on the provider after the call returns, so other users of it must set
        /// their own again.
        /// </summary>
        public virtual string GetPriv(string schemaName, String uniqueName)
        {
            // The provider instance is shared through the connection, not created here.
            VSPrivilege privilege = VsConnectionInst.PrivilegeRoutineObjectProvider;
            privilege.VSCacheElementColumnStr = ObjectType.PRIVILEGEROUTINE.ToString();
            privilege.ObjectTypeVal = ObjectType.PRIVILEGEROUTINE;
            privilege.NameColumnName = NameColumnName;
            privilege.SchemaColumnName = SchemaColumnName;
            return getEmbeddedObjectsStr(privilege, schemaName, uniqueName);
        }
        #endregion
        #region DropString
        public override VSCommand GetDbObjectDrop(string schemaName, String uniqueName)
        {
            // Each invalid argument is written to both trace channels before ArgumentException is
            // thrown.
            if (schemaName == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetDbObjectDrop");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetDbObjectDrop, 1, "ArgumentException: GetDbObjectDrop");
                throw new System.ArgumentException("GetDbObjectDrop");
            }

            if (uniqueName == null) 
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetDbObjectDrop");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetDbObjectDrop, 1, "ArgumentException: GetDbObjectDrop");
                throw new System.ArgumentException("GetDbObjectDrop");
            }
            
            if (schemaName.Length == 0)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetDbObjectDrop");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetDbObjectDrop, 1, "ArgumentException: GetDbObjectDrop");
                throw new System.ArgumentException("GetDbObjectDrop");
            }

            if (uniqueName.Length == 0) 
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GetDbObjectDrop");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetDbObjectDrop, 1, "ArgumentException: GetDbObjectDrop");
                throw new System.ArgumentException("GetDbObjectDrop");
            }

            string sqlStr;

            // Builds one of two SQL shapes. With module support and a schema such as "S.M", whose
            // second part is not MODULE_IGNORE, the text is ALTER MODULE S.M followed by DROP
            // PROCEDURE and the unique name, both used as given. Otherwise the text is "drop
            // specific procedure " followed by the formatted schema and unique name joined by a
            // dot.
            sqlStr = "drop specific procedure ";
            DataConn conn = VsConnectionInst.DataConn;
            if (conn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported))
            {
                string[] schem = schemaName.Split('.');
                if ((schem.Length > 1) && (!MODULE_IGNORE.Equals(schem[1])))
                {
                    // The module form breaks the line with CR LF and does not pass the names
                    // through FormatModelIdentifier.
                    sqlStr = "ALTER MODULE " + schemaName + "\r\n";
                    sqlStr = sqlStr + "   DROP PROCEDURE " + uniqueName;
                    return GetSQLCommand(sqlStr);
                }
            }

            // Only this path formats identifiers, and only this path writes the statement to the
            // trace.
            string schemaNameFinal = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(schemaName);
            string uniqueNameFinal = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(uniqueName);

            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetDbObjectDrop, 2, sqlStr + schemaNameFinal + "." + uniqueNameFinal);
            return GetSQLCommand(sqlStr + schemaNameFinal + "." + uniqueNameFinal);
        }
        #endregion DropString

        #region VS_RESULTSET_SYNCHRONOUS_CONVERSION
        /// <summary>
        /// Call this entry point to get a data reader for the result set
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="uniqueName"></param>
        /// <param name="resultSetName"></param>
        /// <returns></returns>
        public virtual Microsoft.VisualStudio.Data.DataReader GetDataReaderRSDetails(string schemaName, string uniqueName, string resultSetName)
        {
            // Reads the cached result-set XML and copies every root child whose element name
            // equals resultSetName under a new RESULTSETS root. That document is turned into a
            // DataTable and then a data reader. resultSetName is used as an XPath step relative to
            // the root, so a name that is not a valid step makes SelectNodes throw. Returns null
            // when no table comes back.
            DataTable dt = null;
            Microsoft.VisualStudio.Data.DataReader dr = null;

            // Get the details from the XML representation in the VS Cache.
            VSRoutineRS spRs = new VSRoutineRS(VsConnectionInst);
            spRs.NameColumnName = NameColumnName;
            spRs.SchemaColumnName = SchemaColumnName;
            String resultXmlStr = getEmbeddedObjectsVSCacheStr(spRs, schemaName, uniqueName);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // Precondition: the result sets must already be cached, for example by
            // DeriveResultSets, because this method only reads the cache.
            xmlDoc.LoadXml(resultXmlStr);

            XmlNodeList spNode = xmlDoc.DocumentElement.SelectNodes(resultSetName);
            XmlDocument newXmlDoc = new XmlDocument();
            // A fresh document is used so that only the chosen result set's rows are converted
            // into the table.
            XmlNode newTbl = newXmlDoc.CreateElement("RESULTSETS");
            newXmlDoc.AppendChild(newTbl);

            foreach (XmlNode node in spNode)
            {
                XmlNode nd = newXmlDoc.ImportNode(node, true);
                newTbl.AppendChild(nd);
            }

            dt = VSProviderUtil.GetVSDataTableFromXmlStr(newXmlDoc.OuterXml);
            if (dt != null)
            {
                // MODULENAME is added only when the provider supports modules, filled with a
                // single space by addVSDataTableItem.
                if (VsConnectionInst.DataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported))
                    addVSDataTableItem(dt, "MODULENAME");

                dr = VSProviderUtil.GetVSDataReaderFromDataTable(dt);
            }
            return dr;
        }

        #endregion VS_RESULTSET_SYNCHRONOUS_CONVERSION

        #region IAsyncDataAccess

        public override string GetSource(IProcedure obj)
        {
            string schema;
            string procPiece;
            if (obj == null)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetSource, 1, "GetSource: obj is null");
                throw new System.ArgumentException("GetSource");
            }

            // With a non-blank module name, the source is fetched under "schema.module", with any
            // double quotes in the schema replaced by spaces and the ends trimmed. For example,
            // schema "\"S\"" and module M give S.M. A null or blank module name uses the schema as
            // is.
            if (obj.ModuleName != null)
            {
                if (obj.ModuleName.Trim().Length > 0)
                {
                    schema = obj.SchemaName.Replace("\"", " ").Trim() + "." + obj.ModuleName;
                }
                else
                    schema = obj.SchemaName;
            }
            else
                schema = obj.SchemaName;

            // GetRoutineSource may return either a file path or the source text itself.
            procPiece = GetRoutineSource(schema, obj.SpecificName, obj.Name);

            string contents;
            try
            {
                // The file is read when possible. On any read error, including text that is not a
                // path, the returned string itself is used as the source.
                contents = System.IO.File.ReadAllText(procPiece);
            }
            catch
            {
                contents = procPiece;
            }

            // When authorization is supported, GRANT/REVOKE text for the procedure's privileges is
            // appended. That helper returns an empty string on failure, so the source is still
            // returned.
            if (VsConnectionInst.IsFeatureSupported(ProviderFeature.Authorization))
            {
                contents = contents + generateGrantRevokeStatement_ForPrivileges(VsConnectionInst.DataConn, obj);
            }

            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetSource, 2, contents);
            return contents;
        }

        /// <summary>
        /// Versioned form with no module handling: the schema and specific name come from the
        /// object, and the version selects the source.
        /// </summary>
        public override string GetSource(IProcedure obj, string version)
        {
            string procPiece, contents = null;
            if (obj == null)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetSource, 3, "GetSource: obj is null");
                throw new System.ArgumentException("GetSource");
            }

            procPiece = GetRoutineSource(obj.SchemaName, obj.SpecificName, obj.Name, version);

            try
            {
                contents = System.IO.File.ReadAllText(procPiece);
            }
            catch
            {
                contents = procPiece;
            }

            if (VsConnectionInst.IsFeatureSupported(ProviderFeature.Authorization))
            {
                contents = contents + generateGrantRevokeStatement_ForPrivileges(VsConnectionInst.DataConn, obj);
            }

            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetSource, 4, contents);
            return contents;
        }

        /// <summary>
        /// Uses the schema the caller supplies, together with the object's name, instead of the
        /// object's schema and specific name. File-or-text handling and privilege text work as in
        /// the other overloads.
        /// </summary>
        public override string GetSource(IProcedure obj, string schemaName, bool isIDS)
        {
            string procPiece, contents = null;
            if (obj == null)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetSource, 5, "GetSource: obj is null");
                throw new System.ArgumentException("GetSource");
            }

            // Because we are loading an edit document with a schema name of
            // database.schema, we cannot tease out the database and schema names properly
            // in base provider classes.  At the SP and UDF modeling level, we know about these
            // things.
            procPiece = GetRoutineSource(schemaName, obj.Name);

            try
            {
                contents = System.IO.File.ReadAllText(procPiece);
            }
            catch
            {
                contents = procPiece;
            }

            if (VsConnectionInst.IsFeatureSupported(ProviderFeature.Authorization))
            {
                contents = contents + generateGrantRevokeStatement_ForPrivileges(VsConnectionInst.DataConn, obj);
            }

            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_GetSource, 6, contents);
            return contents;
        }

        /// <summary>
        /// Produces commented-out drop text using the user's statement separator. With schema S,
        /// name P and the default separator, the text passed to GenerateDrop is "-- DROP PROCEDURE
        /// S.P" followed by "@", "COMMIT" and "@", each on its own CRLF-terminated line. A null or
        /// empty schema gives just the name.
        /// </summary>
        public override string GetDropSource(IProcedure dbObject)
        {
            string comment = "-- DROP ";

            String atStr;
            string src;

            // Falls back to "@" when no separator is configured.
            if (!UserOptions.getStatementSeparator(out atStr))
            {
                atStr = "@";
            }

            src = dbObject.SchemaName;
            if ((src != null) && (src.Trim().Length != 0))
                src += ".";

            return VSProviderUtil.GenerateDrop(comment + "PROCEDURE " + src + dbObject.Name + "\r\n"+atStr+"\r\nCOMMIT\r\n"+atStr+"\r\n");
        }

        #endregion IAsyncDataAccess

        #region Moniker

        /// <summary>
        /// Wraps all seven values, in the same order, in a procedure-type Moniker (SPType) and
        /// returns its string form.
        /// </summary>
        public virtual string GenerateMoniker(string name, string schema, string specificName, string connectionGuid, string providerName, string specificSchema, string version)
        {
            IBM.Data.Tools.db2vcxml.Moniker moniker = new IBM.Data.Tools.db2vcxml.Moniker(IBM.Data.Tools.db2vcxml.Moniker.SPType, name, schema, specificName, connectionGuid, providerName, specificSchema, version);
            return moniker.ToString();
        }
        #endregion Moniker

        #region UI_INTERACTIONS_GENERATE_GRANT_REVOKE
        /// <summary>
        /// Builds GRANT/REVOKE text from the procedure's ListOfPrivileges through the connection's
        /// routine privilege provider. A null connection, a missing connection instance or a
        /// missing provider gives an empty string, and any exception is traced and also gives an
        /// empty string.
        /// </summary>
        private string generateGrantRevokeStatement_ForPrivileges(DataConn dc, IProcedure sp)
        {
            string result = "";
            VSPrivilege vspp = null;

            try
            {
                if (dc == null)
                {
                    return result;
                }
                if (dc.VsConnInst == null)
                {
                    return result;
                }
                vspp = dc.VsConnInst.PrivilegeRoutineObjectProvider;
                if (vspp != null)
                {
                    result += vspp.GetGrantRevokeStatement(sp.ListOfPrivileges, sp);
                }

            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.AuthorizationView).TraceError, e.StackTrace);
                 VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_generateGrantRevokeStatement_ForPrivileges, 1, e.StackTrace);
            }

            return result;
        }

        #endregion UI_INTERACTIONS_GENERATE_GRANT_REVOKE

        #region VS_DATA_TOOLS_4.1_REGRESSION_REMOVE_METHODS

        /// <summary>
        /// Derives result-set definitions through the connection's ProceduresFolderProvider rather
        /// than through this instance, and only the first result table gets PROCSCHEMA,
        /// SPECIFICNAME and MODULENAME. procName is used both for the lookup and as SPECIFICNAME,
        /// so it must be the specific name. An empty derive result throws EnumerateException.
        /// </summary>
        public System.Data.DataSet getResultSetDefDataset(VSConnection vsConnection, string schemaName, string procName)
        {
            string modName = null;
            string schName = null;

            VSCommand cmd = vsConnection.ProceduresFolderProvider.GetDeriveResultSetRoutineCmd(schemaName, procName);
            // A null command from the provider would fail here with NullReferenceException, before
            // the empty-result check.
            DataSet dataSet = cmd.DeriveResultSets();

            if ((dataSet == null) || (dataSet.Tables == null) || (dataSet.Tables.Count == 0))
            {
                // an exception will be thrown
                throw new EnumerateException("DeriveProcResultSets returned no info");
            }

            // This is the same logic in EnumerateProvider.BeforeExecute
            dataSet.Tables[0].Columns.Add(new DataColumn("PROCSCHEMA", typeof(System.String)));
            dataSet.Tables[0].Columns.Add(new DataColumn("SPECIFICNAME", typeof(System.String)));
            dataSet.Tables[0].Columns.Add(new DataColumn("MODULENAME", typeof(System.String)));

            // The schema is split on dots: "S.M" gives PROCSCHEMA S and MODULENAME M, while "S" or
            // "S.<MODULE_IGNORE>" gives S and an empty module name.
            string[] spl = schemaName.Split('.');
            schName = spl[0];
            modName = "";
            if ((spl.Length > 1) && (!MODULE_IGNORE.Equals(spl[1])))
            {
                modName = spl[1];
            }

            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                // CLR needs schemaName
                row["PROCSCHEMA"] = schName;
                row["SPECIFICNAME"] = procName;
                row["MODULENAME"] = modName;
            }
            return dataSet;
        }
        #endregion VS_DATA_TOOLS_4.1_REGRESSION_REMOVE_METHODS

        /// <summary>
        /// Walks every cell of every table and replaces values whose runtime type is named
        /// RuntimeType, meaning System.Type objects, with the type's short name; for example,
        /// typeof(System.Int32) becomes "Int32". A value that reports that type name but is not a
        /// Type becomes DBNull. The first error stops the walk and is traced but not rethrown, so
        /// the DataSet may be only partly converted. Null input throws ArgumentException.
        /// </summary>
        public void cleanUpDatasetForMsBug(ref System.Data.DataSet ds)
        {
            if (ds == null)
                throw new System.ArgumentException("cleanUpDatasetForMsBug");
            try
            {
                // Process each table
                for (int i = 0; i < ds.Tables.Count; i++)
                {
                    // Process each column
                    for (int j = 0; j < ds.Tables[i].Columns.Count; j++)
                    {
                        // Clean up each row
                        foreach (DataRow row in ds.Tables[i].Rows)
                        {
                            // Type is still locked in remoteness...
                            if (row[j].GetType().Name.ToUpper().Equals("RUNTIMETYPE"))
                            {
                                // The as-cast yields null rather than throwing when the value is
                                // not a Type.
                                Type t = row[j] as Type;
                                if (t != null)
                                    row[j] = t.Name;
                                else
                                    row[j] = System.DBNull.Value;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Could not cleanUpDatasetForMsBug:" + e.Message);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProc_cleanUpDatasetForMsBug, 1, "Could not cleanUpDatasetForMsBug:" + e.Message);
            }
        }

        #region lob fetching feature support
        /// <summary>
        /// This function should return true if the dbtype is large (like a decimal or {b|c|nc}lob
        /// </summary>
        /// <returns></returns>
        public virtual bool IsLarge(System.Data.Common.DbParameter par)
        {
            return false;
        }
        /// <summary>
        /// True only when the parameter's DbType is Xml; a null parameter throws
        /// NullReferenceException.
        /// </summary>
        public virtual bool IsXml(System.Data.Common.DbParameter par)
        {
            if (par.DbType == System.Data.DbType.Xml)
                return true;

            return false;
        }
        #endregion


        /// <summary>
        /// The base form hides and disables debugging for every procedure; overriding providers set
        /// both flags.
        /// </summary>
        public virtual void QueryStatusDebug(string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled)
        {
            visible = enabled = false;
        }
        /// <summary>
        /// The base debugger offset into the procedure body is 0 for every procedure.
        /// </summary>
        public virtual int GetProcedureBodyOffsetForDebugger()
        {
            return 0;
        }

   }
}
