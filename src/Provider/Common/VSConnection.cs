/*
 * Wraps an open ADO.NET DbConnection and its DataConn description, and keeps per-connection
 * feature lists and data-type tables copied from the VSProvider that created it.
 * InitializeConnection opens the connection if needed, builds the object providers that receive
 * this connection, and then calls mergeFeaturesFromProvider, which clears the lists, refills them
 * from the provider and calls SignUpFeatureList. Type lookups read those tables or the provider's
 * mappings, and cache methods add, read and remove the connection in VSCache under a GUID or
 * connection-string key. Scripts run through TaskServerDataAccess task requests, while
 * ExecuteCommand and ExecuteQuery run a VSCommand directly or, in VALIDATE_SQL mode, collect
 * validation text in SQLValidateResult. Most members need InitializeConnection to have run and
 * DataConn to have been assigned first.
 */
using System;
using System.Data;
using System.Data.Common;
using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.ModelExtension.Common;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.VSCache;
using IBM.Data.Tools.WebService.Common;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.Provider.Common
{
    /// <summary>
    /// Per-connection state and services on top of ExtensionBase; it overrides SignUpFeatureList,
    /// InitializeFeatureList and Validate, and many members are virtual so platform-specific
    /// connections can replace them.
    /// </summary>
    public class VSConnection : ExtensionBase
    {
        #region Constructor

        /// <summary>
        /// Leaves every provider, connection and DataConn field null; DataConn is assigned only
        /// through its setter, and the rest through InitializeConnection.
        /// </summary>
        public VSConnection()
            : base()
        {
        }
        #endregion

        #region DataServices

        /// <summary>
        /// Backing flag for XMLEnabled; IsXMLFeatureSupported writes the flag and the property
        /// together on every path, so the two stay equal there.
        /// </summary>
        bool m_xmlEnabled = false;
        public bool XMLEnabled
        {
            get
            {
                return this.m_xmlEnabled;
            }
            set
            {
                this.m_xmlEnabled = value;
            }
        }

        protected bool bTestForBuildUtility = true;

        /// <summary>
        /// Compares the connection with the given connection data.
        /// </summary>
        /// <param name="connStr">INput connection string.</param>
        /// <param name="invariantName">INput Invarient Name.</param>
        /// <param name="serverVersionStr">INput Server versionf string.</param>
        /// <returns></returns>
        public bool Equals(string connStr, string invariantName, string serverVersionStr)
        {
            // Any null or empty argument throws before dataConn is read, so the stored connection
            // is only compared against complete input; dataConn itself must already be assigned or
            // the comparison throws.
            bool eq = false;
            if(null == serverVersionStr || null == invariantName || null == connStr || serverVersionStr.Length == 0 || invariantName.Length == 0 || connStr.Length == 0  )
                throw new ArgumentException("Equals");

            // Invariant name and server version are compared with ==, exact and case-sensitive;
            // the connection strings are parsed only when both of these match.
            eq = (dataConn.InvariantName == invariantName && dataConn.ServerTypeVersionStr == serverVersionStr);
           
            if (eq)
            {
                // Both strings are loaded into plain DbConnectionStringBuilders so they are
                // compared as keyword/value sets, not as text: "Database=A;UID=u" and
                // "UID=u;Database=A" are equivalent although the strings differ.
                System.Data.Common.DbConnectionStringBuilder storedConnStrBuilder = new System.Data.Common.DbConnectionStringBuilder();
                storedConnStrBuilder.ConnectionString = this.dataConn.ConnString;

                System.Data.Common.DbConnectionStringBuilder newConnStrBuilder = new System.Data.Common.DbConnectionStringBuilder();
                newConnStrBuilder.ConnectionString = connStr;

                eq = storedConnStrBuilder.EquivalentTo(newConnStrBuilder);
            }
            return eq;
        }
        /// <summary>
        /// Enbale or disable XML Data Type support based on the server version and XML assistance enablement
        /// </summary>
        /// <returns>boolean value for the XML status</returns>
        public bool IsXMLFeatureSupported()
        {
            // Support is assumed first: the flag is set and XmlDataType is marked Supported before
            // any check, and each branch that finds no support must undo all three.
            m_xmlEnabled = true;
            XMLEnabled = m_xmlEnabled;
            this.ListOfFeatures.SetFeature(ProviderFeature.XmlDataType, SupportEnum.Supported);
            try
            {
                // The first two characters of ServerVersion are read as a number, e.g.
                // "07.01.0000" gives "07" and so 7; a shorter or non-numeric version throws and
                // ends in the catch, which marks XML as not supported.
                float connSrcPlatform = float.Parse(this.DataConn.ServerVersion.Substring(0, 2));
                // The platform name is upper-cased, so the match ignores case; for "OS390" the
                // answer comes only from isZOSFeatureSupported on the connection cast to
                // DB2Connection, and a connection of another type fails the cast and lands in the
                // catch.
                if (this.DataConn.DbPlatformName.ToUpper() == "OS390")
                {
                    if (VSProviderFactory.isZOSFeatureSupported((IBM.Data.DB2.DB2Connection)this.dbConnection, ProviderFeature.XML.ToString().ToUpper()))
                    {
                        m_xmlEnabled = true;
                        XMLEnabled = m_xmlEnabled; //update ADO.NET connection if XML is support at this level.
                        return true;
                    }
                    else
                    {
                        // The flag, the property and the feature list are all reset here, matching
                        // the state the catch below produces.
                        XMLEnabled = false;
                        m_xmlEnabled = false;
                        this.ListOfFeatures.SetFeature(ProviderFeature.XmlDataType, SupportEnum.NotSupported);
                        return false;

                    }

                }
                // "AS400" at version 7 or later is enabled without a round trip; "AS400" below 7
                // and every other platform take the query branch instead.
                if (this.DataConn.DbPlatformName.ToUpper() == "AS400" && connSrcPlatform >= 7)
                {
                    m_xmlEnabled = true;
                    XMLEnabled = m_xmlEnabled; //update ADO.NET connection if XML is support at this level.
                }
                else
                {
                    VSCommand cmd;
                    System.Data.DataTable dt = null;
                    // Support is probed by running "XQUERY 1"; a server that rejects it throws,
                    // and the catch marks XML unsupported, while any returned row confirms
                    // support.
                    cmd = CreateCommand("XQUERY 1");
                    dt = cmd.GetDataTable();
                    if (dt.Rows.Count > 0)
                    {
                        m_xmlEnabled = true;
                        XMLEnabled = m_xmlEnabled; //update ADO.NET connection if XML is support at this level.
                    }                    
                }
                // Reached by the AS400 and query branches; the OS390 branch has already returned.
                return m_xmlEnabled;
            }
            catch
            {
                // Every failure above, from parsing, casting or running the query, ends here with
                // XML off and XmlDataType set to NotSupported.
                XMLEnabled = false;                
                m_xmlEnabled = false;
                this.ListOfFeatures.SetFeature(ProviderFeature.XmlDataType, SupportEnum.NotSupported);
            }
            return m_xmlEnabled;
        }

        /// <summary>
        /// Determines if the connection supports the use of Web Services
        /// </summary>
        /// <returns>true if Web Services are available</returns>
        public bool IsWSSupported()
        {
            // Both version parts start at 0, so when no DataConn is set, or the platform is not
            // matched, the method returns false without parsing anything.
            int major = 0, minor = 0;

            if (this.DataConn != null)
            {               
                // Only the exact, case-sensitive platform name "UW" can qualify; other platforms
                // always get false.
                if (this.DataConn.DbPlatformName.Equals("UW"))
                {
                    // Major and minor come from UIUtilities.getDBMajorMinorVersion; the check
                    // accepts 9.7 and later, so 9.5 gives false while 9.7 and 10.1 give true.
                    UIUtilities.getDBMajorMinorVersion(this.DataConn.ServerVersion, out major, out minor);

                    if (major > 9 || (major == 9 && minor >= 7))
                        return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Provider-level feature support, keyed by feature name; InitializeFeatureList and
        /// mergeFeaturesFromProvider fill it, and IsFeatureSupported, GetConnGuid and AddConnection
        /// read it. The setter replaces the whole list.
        /// </summary>
        private FeatureList<ProviderFeature> listOfFeatures = new FeatureList<ProviderFeature>();
        public FeatureList<ProviderFeature> ListOfFeatures
        {
            get
            {
                return this.listOfFeatures;
            }
            set
            {
                this.listOfFeatures = value;
            }
        }

        /// <summary>
        /// Model feature support, copied from the provider by mergeFeaturesFromProvider and then
        /// set to Supported for each ModelFeature name by SignUpFeatureList.
        /// </summary>
        private FeatureList<ModelFeature> listOfModelFeatures = new FeatureList<ModelFeature>();
        public FeatureList<ModelFeature> ListOfModelFeatures
        {
            get
            {
                return this.listOfModelFeatures;
            }
            set
            {
                this.listOfModelFeatures = value;
            }
        }

        /// <summary>
        /// Data-type support per type name; mergeFeaturesFromProvider upper-cases the keys, so
        /// GetSupportedDataTypes returns upper-case names.
        /// </summary>
        private FeatureList<DbType> listOfDataTypeFeatures = new FeatureList<DbType>();
        public FeatureList<DbType> ListOfDataTypeFeatures
        {
            get
            {
                return this.listOfDataTypeFeatures;
            }
            set
            {
                this.listOfDataTypeFeatures = value;
            }
        }

        /// <summary>
        /// Data-type descriptions keyed exactly as the provider keys them, with no case change, so
        /// GetDataTypeInfo and GetLengthForDataType need the same spelling and case.
        /// </summary>
        private Dictionary<string, VSDataTypeInfo> listOfDataTypeInfo = new Dictionary<string, VSDataTypeInfo>();
        public Dictionary<string, VSDataTypeInfo> ListOfDataTypeInfo
        {
            get
            {
                return this.listOfDataTypeInfo;
            }
            set
            {
                this.listOfDataTypeInfo = value;
            }
        }

        /// <summary>
        /// Read by GetEquivalentTypes; nothing in this class adds to it, so it starts empty and
        /// GetEquivalentTypes returns null until entries are supplied through the setter or the
        /// dictionary.
        /// </summary>
        private Dictionary<string, List<string>> listOfEquivalentTypes = new Dictionary<string, List<string>>();
        public Dictionary<string, List<string>> ListOfEquivalentTypes
        {
            get
            {
                return this.listOfEquivalentTypes;
            }
            set
            {
                this.listOfEquivalentTypes = value;
            }
        }

        private List<string> dataTypesWithPredefinedSize = new List<string>();
        public List<string> DataTypesWithPredefinedSize
        {
            get
            {
                return this.dataTypesWithPredefinedSize;
            }
            set
            {
                this.dataTypesWithPredefinedSize = value;
            }
        }

        private List<string> dataTypesForIdentity = new List<string>();
        public List<string> DataTypesForIdentity
        {
            get
            {
                return this.dataTypesForIdentity;
            }
            set
            {
                this.dataTypesForIdentity = value;
            }
        }

        private List<string> dataTypesForFormula = new List<string>();  
        public List<string> DataTypesForFormula
        {
            get
            {
                return this.dataTypesForFormula;
            }
            set
            {
                this.dataTypesForFormula = value;
            }
        }
        
        private List<string> dataTypesThatCannotBeSetAsPKey = new List<string>();
        public List<string> DataTypesThatCannotBeSetAsPKey
        {
            get
            {
                return this.dataTypesThatCannotBeSetAsPKey;
            }
            set
            {
                this.dataTypesThatCannotBeSetAsPKey = value;
            }
        }

        /// <summary>
        /// Returned by GetDefaultLangService until SetDefaultLangService stores another GUID.
        /// </summary>
        private Guid defaultLanguageService = new Guid("bacf2a93-67c3-4102-bbd2-f4e1472abff2");
        #endregion

        #region DataServices public interfaces

        public void ClearDataTypes()
        {
            try
            {
                // Clears four of the collections; the equivalent-type list and the string lists
                // for predefined size, identity, formula and primary-key types are left as they
                // are.
                this.listOfDataTypeFeatures.Clear();
                this.listOfDataTypeInfo.Clear();
                // Because listOfFeatures is cleared too, anything InitializeFeatureList put there
                // before mergeFeaturesFromProvider runs is dropped and replaced by the provider's
                // list.
                this.listOfFeatures.Clear();
                this.listOfModelFeatures.Clear();                
            }
            catch (System.Exception e)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnection_ClearDataTypes, 1, "Clear datatype lists failed " + e.Message);
                // Any failure is traced and then wrapped in VSConnectionException with the
                // original as inner exception.
                throw new VSConnectionException("Clear datatype lists failed ", e);
            }
        }

        private string modelFeatureType = ModelFeature.None.ToString();

        public bool IsFeatureSupported(ProviderFeature feature)
        {
            // Checks the connection-level list only, not model or data-type features.
            return this.IsFeatureSupported<ProviderFeature>(this.listOfFeatures, feature);
        }

        private void mergeFeaturesFromProvider(VSProvider vsProvider)
        {
            // These STEP traces are written under the TraceError switch, so they appear only when
            // error tracing is on for VSProviderCommon.
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP19 ");
            // The lists are cleared before the null check, so a null provider still leaves them
            // empty before the ArgumentException is thrown.
            ClearDataTypes();
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP20 ");

            if (vsProvider == null)
                throw new System.ArgumentException("mergeDataTypeFeaturesFromProvider");

            Dictionary<string, SupportEnum>.Enumerator listSupportedFeaturesEnumerator;
            listSupportedFeaturesEnumerator = vsProvider.ListOfDataTypeFeatures.GetEnumerator();
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP21 ");

            while (listSupportedFeaturesEnumerator.MoveNext())
            {
                KeyValuePair<string, SupportEnum> item = listSupportedFeaturesEnumerator.Current;

                // Keys are upper-cased on the way in, so provider keys such as "Blob" and "BLOB"
                // map to the same entry here.
                listOfDataTypeFeatures.Add(item.Key.ToUpper(), item.Value);
            }

            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP22 ");
            Dictionary<string, VSDataTypeInfo>.Enumerator dtypeEnumerator;
            dtypeEnumerator = vsProvider.ListOfDataTypeInfoInst.GetEnumerator();
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP23 ");
            while (dtypeEnumerator.MoveNext())
            {
                KeyValuePair<string, VSDataTypeInfo> item = dtypeEnumerator.Current;
                // Copied with the provider's own key; Add on a Dictionary throws on a duplicate
                // key, and the Clear above is what keeps a second merge from failing here.
                this.ListOfDataTypeInfo.Add(item.Key, item.Value);
            }

            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP24 ");
            Dictionary<string, SupportEnum>.Enumerator listSupportedFeaturesEnumerator2;
            listSupportedFeaturesEnumerator2 = vsProvider.ListOfFeatures.GetEnumerator();
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP25 ");
            while (listSupportedFeaturesEnumerator2.MoveNext())
            {
                KeyValuePair<string, SupportEnum> item = listSupportedFeaturesEnumerator2.Current;
                this.ListOfFeatures.Add(item.Key, item.Value);
            }

            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP26 ");
            Dictionary<string, SupportEnum>.Enumerator eModelFeatures;
            eModelFeatures = vsProvider.ListOfModelFeatures.GetEnumerator();
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP27 ");
            while (eModelFeatures.MoveNext())
            {
                KeyValuePair<string, SupportEnum> item = eModelFeatures.Current;
                this.ListOfModelFeatures.Add(item.Key, item.Value);
            }

            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP28 ");
            // Runs last so that every ModelFeature name ends up Supported, whatever the provider's
            // list said for it.
            SignUpFeatureList();
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP29 ");
        }

        public override void SignUpFeatureList()
        {
            // Base registration runs first; the model feature names are then set on top of it.
            base.SignUpFeatureList();
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP30 ");
            try
            {
                // Type.GetType with a namespace-qualified name resolves only in the executing
                // assembly and mscorlib; a null result makes Enum.GetNames throw, and the empty
                // outer catch leaves the model features as merged.
                string[] modelFeatureNames = Enum.GetNames(Type.GetType("IBM.Data.Tools.ModelExtension.Common.ModelFeature"));
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP31 ");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnection_SignUpFeatureList, 1, "Inside InitializeConnection -> STEP31 ");
                if (modelFeatureNames != null)
                {
                    foreach (string featureName in modelFeatureNames)
                    {
                        // Each name has its own try, so one failing SetFeature is traced and the
                        // loop goes on with the next name.
                        try
                        {
                            ListOfModelFeatures.SetFeature(featureName, SupportEnum.Supported);
                        }
                        catch (System.Exception e)
                        {
                            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "VSConnection.Feature.cs.SignUpFeatureList:" + e.Message);
                            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnection_SignUpFeatureList, 2, "VSConnection.Feature.cs.SignUpFeatureList:" + e.Message);
                        }
                        // The "done" trace is written once per feature name, inside the loop, not
                        // once at the end.
                        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "VSConnection.Feature.cs.SignUpFeatureList: done");
                        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnection_SignUpFeatureList, 3, "VSConnection.Feature.cs.SignUpFeatureList: done");
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get supported DataTypes by the Provider.
        /// </summary>
        /// <returns></returns>
        ///
        public virtual List<string> GetSupportedDataTypes()
        {
            // Builds a new list on each call from the keys marked exactly Supported; keys with any
            // other SupportEnum value are left out, and an unmerged connection gives an empty
            // list.
            Dictionary<string, SupportEnum>.Enumerator featuresEnumerator;
            List<string> listDbTypes = new List<string>();
            featuresEnumerator = ListOfDataTypeFeatures.GetEnumerator();
            while (featuresEnumerator.MoveNext())
            {
                KeyValuePair<string, SupportEnum> pair = featuresEnumerator.Current;
                if (pair.Value == SupportEnum.Supported)
                {
                    listDbTypes.Add(pair.Key);
                }
            }
            return listDbTypes;
        }

        public virtual object GetDbTypeAsObjectFromDatabaseType(string databaseTypeStr)
        {
            // Boxes the result of GetDbTypeFromDatabaseType, so the same empty-argument exception
            // and AnsiString fallback apply.
            return (object)GetDbTypeFromDatabaseType(databaseTypeStr);            
        }

        public virtual void SetParameterTypeFromDatabaseType(string databaseTypeStr, ref VSParameter vsParam)
        {
            // Only the parameter's existing DbParameterInst is changed; the ref parameter itself
            // is never reassigned.
            if (vsParam == null || vsParam.DbParameterInst == null)
                throw new ArgumentException("SetParameterTypeFromDatabaseType");
            System.Data.DbType dbType = GetDbTypeFromDatabaseType(databaseTypeStr);
            vsParam.DbParameterInst.DbType = dbType;
        }

        public virtual int GetLengthForDataType(string dbTypeStr)
        {
            // A linear scan with String.Compare, which is case-sensitive, so "VARCHAR" does not
            // match a key "varchar".
            Dictionary<string, VSDataTypeInfo>.Enumerator dtypeEnumerator;
            int returnedLength = 0;
            dtypeEnumerator = this.ListOfDataTypeInfo.GetEnumerator();
            while (dtypeEnumerator.MoveNext())
            {
                KeyValuePair<string, VSDataTypeInfo> item = dtypeEnumerator.Current;
                if (0 == String.Compare(item.Key, dbTypeStr))
                {
                    returnedLength = item.Value.Length;
                    break;
                }
            }
            // 0 means either that no entry matched or that the entry's length is 0; the caller
            // cannot tell these apart.
            return returnedLength;
        }

        public virtual string[] GetEquivalentTypes(string dbTypeStr)
        {
            // Every miss returns null: no dictionary, an empty dictionary, an unknown key, or a
            // null or empty list.
            string[] strArray = null;

            try
            {
                if (ListOfEquivalentTypes == null)
                    return null;
                if (ListOfEquivalentTypes.Count == 0)
                    return null;
                List<string> strList = null;
                if (!ListOfEquivalentTypes.TryGetValue(dbTypeStr, out strList))
                    return null;
                if (strList == null)
                    return null;
                if (strList.Count == 0)
                    return null;
                // ToArray gives the caller a new array, so changing it leaves the stored list
                // untouched.
                strArray = strList.ToArray();
            }
            catch
            {
                return null;
            }
            
            return strArray;
        }

        public virtual VSDataTypeInfo GetDataTypeInfo(string dataTypeStr)
        {
            if (dataTypeStr == null || dataTypeStr.Length == 0)
                throw new ArgumentException("GetDataTypeInfo");
            VSDataTypeInfo dtinfo = null;
            // TryGetValue leaves dtinfo null when the exact key is absent, so an unknown type
            // returns null rather than throwing.
            this.listOfDataTypeInfo.TryGetValue(dataTypeStr, out dtinfo);
            return dtinfo;
        }


        public virtual DbType GetDbTypeFromDatabaseType(string databaseTypeStr)
        {
            DbType dbType;
            if (databaseTypeStr == null || databaseTypeStr.Length == 0)
                throw new ArgumentException("GetDbTypeFromDatabaseType");
            // DbType.AnsiString is also the enum's zero value, and TryGetValue writes
            // default(DbType) on a miss, so unknown names such as "FOO" come back as AnsiString
            // either way.
            dbType = DbType.AnsiString;
            try
            {
                // Seeds BIGINT and INT8 as Int64 in the provider's shared map on each call; once
                // an entry exists, Add throws and the empty catch ignores it, so only the first
                // call changes the map.
                vsProviderInst.ListOfDatabaseTypeToDbTypeInst.Add("BIGINT", DbType.Int64);
            }
            catch { }

            try
            {
                vsProviderInst.ListOfDatabaseTypeToDbTypeInst.Add("INT8", DbType.Int64);
            }
            catch { }

            // The input is upper-cased before lookup, so "bigint" finds "BIGINT"; keys in the map
            // must be stored in upper case to be found.
            vsProviderInst.ListOfDatabaseTypeToDbTypeInst.TryGetValue(databaseTypeStr.ToUpper(), out dbType);
            return dbType;
        }

        public virtual Type GetFrameworkTypeFromDatabaseType(string databaseTypeStr)
        {
            string frameTypeStr = null;
            if (databaseTypeStr == null || databaseTypeStr.Length == 0)
                throw new ArgumentException("GetFrameworkTypeFromDatabaseType");
            // On a miss frameTypeStr stays null, and Type.GetType(null) throws
            // ArgumentNullException; a name that Type.GetType cannot resolve returns null instead.
            vsProviderInst.ListOfDatabaseTypeToFWTypeInst.TryGetValue(databaseTypeStr.ToUpper(), out frameTypeStr);
            return Type.GetType(frameTypeStr);
        }

        //Initialize Feature lists - Connection Level
        protected override void InitializeFeatureList()
        {
            Dictionary<string, SupportEnum>.Enumerator listSupportedFeaturesEnumerator;
            // Copies the connection manager's feature list into listOfFeatures without clearing it
            // first; mergeFeaturesFromProvider later clears and replaces these entries.
            listSupportedFeaturesEnumerator = VSConnectionManager.GetManager().ListOfFeatureList.GetEnumerator();
            while (listSupportedFeaturesEnumerator.MoveNext())
            {
                KeyValuePair<string, SupportEnum> item = listSupportedFeaturesEnumerator.Current;
                listOfFeatures.Add(item.Key, item.Value);
            }
        }
        #endregion

        /// <summary>
        /// Not set by InitializeConnection; it must be assigned through DataConn before Equals,
        /// IsXMLFeatureSupported, GetConnGuid, AddConnection or the password-replacing methods are
        /// used.
        /// </summary>
        IBM.Data.Tools.IBMObjects.DataConn dataConn;
        public IBM.Data.Tools.IBMObjects.DataConn DataConn
        {
            get
            {
                return this.dataConn;
            }
            set
            {
                this.dataConn = value;
            }
        }

        /// <summary>
        /// The live ADO.NET connection set by InitializeConnection; script transactions, cache
        /// lookups by connection string and the XML probe all use it.
        /// </summary>
        System.Data.Common.DbConnection dbConnection;
        public System.Data.Common.DbConnection DbConnectionInst
        {
            get
            {
                return this.dbConnection;
            }
            set
            {
                this.dbConnection = value;
            }
        }

        /// <summary>
        /// Set by AddConnection and SetFilterInfoFromVSCache; PreRefresh reads its FolderOptions,
        /// and the single-argument password method reads its PasswordHack.
        /// </summary>
        FilterInfo connFilterInfo;
        public FilterInfo ConnFilterInfo
        {
            get
            {
                return this.connFilterInfo;
            }
            set
            {
                this.connFilterInfo = value;
            }
        }

        /// <summary>
        /// Always the name of ModelFeature.Connection; no field is read.
        /// </summary>
        public String ModelFeatureType
        {
            get
            {
                return ModelFeature.Connection.ToString();
            }
        }

        //Instance of the VSProvider that instantiated this VSConnection
        VSProvider vsProviderInst;
        public VSProvider VsProviderInst
        {
            get
            {
                return this.vsProviderInst;
            }
            set
            {
                this.vsProviderInst = value;
            }
        }

        /// <summary>
        /// When set to VALIDATE_SQL, ExecuteCommand and ExecuteQuery collect validation text
        /// instead of only executing.
        /// </summary>
        VSDbCommandInstOption dbCommandInstOption;
        public VSDbCommandInstOption vsDbCommandInstOption
        {
            get
            {
                return this.dbCommandInstOption;
            }
            set
            {
                this.dbCommandInstOption = value;
            }
        }

        /// <summary>
        /// Created on first use in VALIDATE_SQL mode and appended to by each later call, so results
        /// pile up until a caller replaces or clears it.
        /// </summary>
        System.Text.StringBuilder sqlValidateResult = null;
        public System.Text.StringBuilder SQLValidateResult
        {
            get
            {
                return this.sqlValidateResult;
            }
            set
            {
                this.sqlValidateResult = value;
            }
        }

        string defaultUserID = null;
        public string DefaultUserID
        {
            get
            {
                return this.defaultUserID;
            }
            set
            {
                this.defaultUserID = value;
            }
        }

        /// <summary>
        /// Created by InitializeConnection with this connection.
        /// </summary>
        VSDataType vsDataTypeInst;
        public VSDataType VsDataTypeInst
        {
            get
            {
                return this.vsDataTypeInst;
            }
            set
            {
                this.vsDataTypeInst = value;
            }
        }

        /// <summary>
        /// The trailing space lets a caller append the schema name directly, e.g. "SET CURRENT
        /// SCHEMA " + "SALES".
        /// </summary>
        public virtual string SetCurrentSchemaSQL
        {
            get
            {
                return "SET CURRENT SCHEMA ";
            }
        }

        public virtual string GetCurrentSchemaSQL
        {
            get
            {
                return "values CURRENT SCHEMA ";
            }
        }

        /// <summary>
        /// A write-only setter paired with the read-only GetDefaultLangService; only the setter is
        /// virtual.
        /// </summary>
        public virtual Guid SetDefaultLangService
        {
            set
            {
                defaultLanguageService = value;
            }
        }

        public Guid GetDefaultLangService
        {
            get
            {
                return defaultLanguageService;
            }
        }


        string currentSchema;
        public virtual string CurrentSchema
        {
            get
            {
                return currentSchema;
            }
            set
            {
                currentSchema = value;
            }
        }

        /// <summary>
        /// Create a VSConnectionStringBuilder.
        /// </summary>
        /// <returns></returns>
        public virtual VSConnectionStringBuilder CreateVSConnectionStringBuilder()
        {
            // The builder is bound to this connection, as in RemovePasswords.
            return new VSConnectionStringBuilder(this);
        }

        /// <summary>
        /// Returns the debug status.
        /// </summary>
        public virtual bool DebugOn
        {
            // Always false here; the setter discards the value.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns the key under which this connection is stored in VSCache. When the ToolsOption
        /// feature is on (as the providers set it), this is the GUID taken from the connection
        /// string, or when there is none, the connection string without its password; otherwise
        /// it is the full connection string.
        /// </summary>
        public string GetConnGuid()
        {
            string vsConnGuid;
            try
            {
                // The full connection string is the starting key and the fallback on every path.
                string connStr = DataConn.ConnString;
                if (ListOfFeatures.IsFeatureSupported(ProviderFeature.ToolsOption))
                {
                    // Any exception from extracting the GUID ends in the catch, which also returns
                    // the full connection string.
                    connStr = VSProviderUtil.GetConnGuidFromConnStr(DataConn.ConnString);
                    // A string without a GUID gives null or empty here, and the full string is
                    // kept.
                    if (connStr == null || connStr.Length == 0)
                        connStr = DataConn.ConnString;
                }
                vsConnGuid = connStr;
            }
            catch
            {
                // DataConn is read again here, so a null DataConn still throws out of this method.
                vsConnGuid = DataConn.ConnString;
            }
            return vsConnGuid;
        }

        /// <summary>
        /// Populate the structure containing the data from the VS Connection filter table. 
        /// </summary>
        /// <param name="connStr"></param>
        /// <returns></returns>
        public virtual FilterInfo SetFilterInfoFromVSCache(string connStr)
        {
            if (connStr == null || connStr.Length == 0)
            {
                // With no argument, the live connection's current string is used instead of
                // DataConn's.
                connStr = DbConnectionInst.ConnectionString;
            }
            string vsConnGuid = VSProviderUtil.GetConnGuidFromConnStr(connStr);
            // Only a string that yields a GUID triggers a cache lookup; otherwise the
            // ConnFilterInfo already held, which may be null, is returned unchanged.
            if ((vsConnGuid != null) && (vsConnGuid.Length > 0))
            {
                VSCache.Model vsModel = VSCache.Model.createMaster();
                // The cache result replaces ConnFilterInfo, even when it is null.
                ConnFilterInfo = vsModel.GetVSFilterInfo(vsConnGuid);
            }
            return ConnFilterInfo;
        }

        /// <summary>
        /// Pre-Refresh for the object folders.
        /// </summary>
        public virtual void PreRefresh()
        {
            try
            {
                if (this.connFilterInfo != null && this.connFilterInfo.FolderOptions != null)
                {
                    // Each row of the first FolderOptions table holds an enabled flag in column 0
                    // and a folder name in column 1; a folder provider is pre-refreshed only when
                    // its name matches exactly, case included, and the flag is true.
                    foreach (DataRow dr in this.connFilterInfo.FolderOptions.Tables[0].Rows)
                    {
                        // These folder providers are not created by InitializeConnection; if one
                        // is null, reading its FolderName throws and the catch below wraps the
                        // error.
                        if (string.Compare(dr[1].ToString(), this.tablesFolderProvider.FolderName) == 0)
                        {
                            // Convert.ToBoolean throws on a DBNull or on text that is not a
                            // boolean, which also ends in the catch.
                            if (Convert.ToBoolean(dr[0]))
                            {
                                this.tablesFolderProvider.PreRefresh();
                            }
                        }
                        if (string.Compare(dr[1].ToString(), this.viewsFolderProvider.FolderName) == 0)
                        {
                            if (Convert.ToBoolean(dr[0]))
                            {
                                this.viewsFolderProvider.PreRefresh();
                            }
                        }
                        if (string.Compare(dr[1].ToString(), this.ProceduresFolderProvider.FolderName) == 0)
                        {
                            if (Convert.ToBoolean(dr[0]))
                            {
                                this.ProceduresFolderProvider.PreRefresh();
                            }
                        }
                        if (string.Compare(dr[1].ToString(), this.FuncFolderProvider.FolderName) == 0)
                        {
                            if (Convert.ToBoolean(dr[0]))
                            {
                                this.FuncFolderProvider.PreRefresh();
                            }
                        }

                    }
                }
                else
                {
                    // just pre-refresh all
                    viewsFolderProvider.PreRefresh();
                    // This branch covers views, procedures and functions; tables are pre-refreshed
                    // only through the filtered branch.
                    procFolderProvider.PreRefresh();
                    funcFolderProvider.PreRefresh();
                }
            }
            catch (System.Exception e)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnection_PreRefresh, 1, e.StackTrace);
                // Any failure is traced with its stack and rethrown as VSProviderException with
                // the original as inner exception.
                throw new VSProviderException("Error executing table", e);
            }

        }

        /// <summary>
        /// Rmove connection from VSCache.
        /// </summary>
        public virtual void RemoveConnection()
        {
            string connStr = DbConnectionInst.ConnectionString;
            // The entry is found only when GetConnGuid gives the same key AddConnection stored
            // under: the GUID when ToolsOption is supported or the string has none, otherwise the
            // full string.
            string vsConnGuid = GetConnGuid();
            VSCache.Model vsCacheModel = VSCache.Model.createMaster();
            vsCacheModel.RemoveVSConnection(vsConnGuid);
        }

        /// <summary>
        /// Retrieve the connection's xml string.
        /// </summary>
        /// <returns></returns>
        public virtual string SetConnXmlFromVSCache()
        {
            string connStr = DbConnectionInst.ConnectionString;

            VSCache.Model vsCacheModel = VSCache.Model.createMaster();
            // The lookup uses the full live connection string, not GetConnGuid, and nothing on
            // this object is changed.
            string vsConnXmlStr = vsCacheModel.GetVSConnXmlStr(connStr);
            return vsConnXmlStr;
        }

        /// <summary>
        /// Remove password from the connection string. This method is used only to write data to VSCache. Actual data connections will have the pwsswords.
        /// </summary>
        /// <param name="connectionString"></param>

        public virtual void RemovePasswords(ref string connectionString)
        {
            if (connectionString == null || connectionString.Length == 0)
                throw new ArgumentException("RemovePasswords");
            // The caller's string is changed in place through ref by a builder bound to this
            // connection.
            VSConnectionStringBuilder vsCSB = new VSConnectionStringBuilder(this);
            vsCSB.RemovePasswords(ref connectionString);
        }

        #region DataServices public virtual interfaces

        /// <summary>
        /// Validate that the connection is valid.
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // No check is made; every connection counts as valid here.
            return true;
        }

        /// <summary>
        /// Initialize the connection.
        /// </summary>
        /// <param name="vsProvider"></param>
        /// <param name="dbConnection"></param>
        public virtual void InitializeConnection(VSProvider vsProvider, System.Data.Common.DbConnection dbConnection)
        {
            if ((vsProvider == null) || (dbConnection == null))
                throw new System.ArgumentException("InitializeConnection");

            // Any state other than Open, Closed included, leads to Open; ServerVersion, traced
            // below, needs an open connection.
            if (dbConnection.State != ConnectionState.Open)
            {
                dbConnection.Open();
            }

            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> vsProvider:" + vsProvider.AssemblyName);
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> vsProvider.ListOfModelFeatures:" + vsProvider.ListOfModelFeatures.Count.ToString());
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> vsProvider.ListOfDataTypeInfoInst:" + vsProvider.ListOfDataTypeInfoInst.Count.ToString());
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> dbConnection.ServerVersion : " + dbConnection.ServerVersion.ToString());

            // Both are stored before any object provider is built, because each constructor
            // receives this connection and can reach them.
            this.vsProviderInst = vsProvider;
            this.dbConnection = dbConnection;
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP1 ");

            try
            {
                // An exception from the constructors below, or from mergeFeaturesFromProvider, is
                // passed on to the caller, which reports that the connection was not created.
                schemaObjectProvider = new VSSchema(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP2 ");
                tablespaceObjectProvider = new VSTablespace(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP3 ");
                uniqueKeysObjectProvider = new VSUniqueKey(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP4 ");
                primaryKeysObjectProvider = new VSPrimaryKey(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP5 ");
                foreignKeysObjectProvider = new VSForeignKey(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP6 ");
                constraintsObjectProvider = new VSConstraint(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP7 ");

                privilegeTableObjectProvider = new VSPrivilegeTable(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP8 ");
                privilegeViewObjectProvider = new VSPrivilegeView(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP9 ");
                privilegeRoutineObjectProvider = new VSPrivilegeRoutine(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP10 ");
                privilegeUserObjectProvider = new PrivilegeUser(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP11 ");
                privilegeGroupObjectProvider = new PrivilegeGroup(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP12 ");

                optionObjectProvider = new VSOption(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP13 ");

                vsDataTypeInst = new VSDataType(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP14 ");

                MSWebServiceProvider = new MSWebService(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP15 ");
                IBMWebServiceProvider = new IBMWebService(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP16 ");
                IBMWebServiceConsumer = new IBMWebServiceConsumer(this);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP17 ");

                // Runs last, after all object providers exist; it clears and refills every feature
                // list.
                mergeFeaturesFromProvider(vsProvider);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Inside InitializeConnection -> STEP40 ");
            }
            catch
            {
                // A bare throw keeps the original exception and stack for the caller.
                throw;
            }
        }
        #endregion

        #region Objects

        #region Privates
        #endregion

        #region AbstractMethodImplementations
        public virtual string ExecuteScript(string script, string config)
        {
            // Returns the task's error message; null can mean success, a task that was not
            // created, or an exception swallowed before RunSync set the message.
            string errorMessage = null;
            if (script == null || script.Length == 0)
                throw new ArgumentException("ExecuteScript");
            try
            {
                TaskServerDataAccess taskServer = new TaskServerDataAccess();
                // config goes to the task; this overload passes no transaction or requestor.
                TaskExecuteScript taskRequest = taskServer.createTaskExecuteScript(script, config, VSServiceProvider.TaskManagerInst, this);
                if (taskRequest != null)
                    taskRequest.RunSync(out errorMessage);
            }
            catch { }
            return errorMessage;
        }

        public virtual ArrayList ExecuteScript(string script, string config, out string errorMessage)
        {
            // Returns RunSync's results, or null when no task was created; exceptions reach the
            // caller.
            ArrayList ar = null;

            if (script == null || script.Length == 0)
                throw new ArgumentException("ExecuteScript");

            errorMessage = null;
            try
            {
                TaskServerDataAccess taskServer = new TaskServerDataAccess();
                TaskExecuteScript taskRequest = taskServer.createTaskExecuteScript(script, config, VSServiceProvider.TaskManagerInst, this);
                if (taskRequest != null)
                    ar = taskRequest.RunSync(out errorMessage);
            }
            catch (Exception e)
            {
                throw e;
            }
            return ar;
        }

        public virtual string ExecuteScriptNative(string script)
        {
            string errorMessage = null;
            if (script == null || script.Length == 0)
                throw new ArgumentException("ExecuteScript");
            try
            {
                TaskServerDataAccess taskServer = new TaskServerDataAccess();
                // Same as the config overload with config null; any exception returns the message
                // gathered so far.
                TaskExecuteScript taskRequest = taskServer.createTaskExecuteScript(script, null, VSServiceProvider.TaskManagerInst, this);
                if (taskRequest != null)
                    taskRequest.RunSync(out errorMessage);
            }
            catch { return errorMessage; }

            return errorMessage;

        }
        public virtual ArrayList ExecuteScript(string script, VSTransactionOption transactionOption, out string errorMessage)
        {
            ArrayList ar =null;
            System.Data.Common.DbTransaction tran = null;
            if (script == null || script.Length == 0)
                throw new ArgumentException("ExecuteScript");
            errorMessage = null;
            try
            {
                // With any option other than None, a closed connection is opened and a transaction
                // begun on it; no commit or rollback happens here, since tran is handed to the
                // task together with transactionOption.
                if (transactionOption != VSTransactionOption.None)
                {
                    if (DbConnectionInst.State == System.Data.ConnectionState.Closed)
                        DbConnectionInst.Open();
                    tran = DbConnectionInst.BeginTransaction();
                }
                TaskServerDataAccess taskServer = new TaskServerDataAccess();
                // tran stays null when the option is None, so the task runs without a transaction.
                TaskExecuteScript taskRequest = taskServer.createTaskExecuteScript(script, null, tran, transactionOption, VSServiceProvider.TaskManagerInst, this);
                if (taskRequest != null)
                    ar = taskRequest.RunSync(out errorMessage);
            }
            catch (Exception e)
            {
                throw e;
            }
            return ar;
        }

        public virtual ArrayList ExecuteScript(string script, VSTransactionOption transactionOption, TaskRequestor requestor, out string errorMessage)
        {
            ArrayList ar = null;
            System.Data.Common.DbTransaction tran = null;
            // A requestor is required here, unlike the overloads without one.
            if (script == null || script.Length == 0 || requestor == null)
                throw new ArgumentException("ExecuteScript");
            errorMessage = null;
            try
            {
                if (transactionOption != VSTransactionOption.None)
                {
                    if (DbConnectionInst.State == System.Data.ConnectionState.Closed)
                        DbConnectionInst.Open();
                    tran = DbConnectionInst.BeginTransaction();
                }
                TaskServerDataAccess taskServer = new TaskServerDataAccess();
                // The requestor is cast to TaskRequestorBase, so another TaskRequestor
                // implementation throws InvalidCastException.
                TaskExecuteScript taskRequest = taskServer.createTaskExecuteScript(script, null, tran, transactionOption, (TaskRequestorBase)requestor, VSServiceProvider.TaskManagerInst, this);
                if (taskRequest != null)
                    ar = taskRequest.RunSync(out errorMessage);
            }
            catch (Exception e)
            {
                throw e;
            }
            return ar;
        }

        public virtual void ExecuteScript(string script, VSTransactionOption transactionOption, TaskRequestor requestor)
        {
            System.Data.Common.DbTransaction tran = null;
            if (script == null || script.Length == 0 || requestor == null)
                throw new ArgumentException("ExecuteScript");
            try
            {
                if (transactionOption != VSTransactionOption.None)
                {
                    if (DbConnectionInst.State == System.Data.ConnectionState.Closed)
                        DbConnectionInst.Open();
                    tran = DbConnectionInst.BeginTransaction();
                }
                TaskServerDataAccess taskServer = new TaskServerDataAccess();
                TaskExecuteScript taskRequest = taskServer.createTaskExecuteScript(script, null, tran, transactionOption, (TaskRequestorBase)requestor, VSServiceProvider.TaskManagerInst, this);
                // RunAsync returns before the script finishes, so this overload gives back no
                // results and no error message.
                if (taskRequest != null)
                    taskRequest.RunAsync();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public virtual string ExecuteScript(string script)
        {
            // The cast makes the call select the overload taking a string config.
            return ExecuteScript(script, (string)null);
        }

        protected internal virtual int ExecuteCommand(VSCommand vsCmd)
        {
            // A null vsCmd is rejected, but a command whose DbCommandInst is null throws
            // NullReferenceException when its text is read.
            if (vsCmd == null || vsCmd.DbCommandInst.CommandText == null || vsCmd.DbCommandInst.CommandText.Length == 0)
                throw new ArgumentException("ExecuteCommand");

            // In VALIDATE_SQL mode the command is not executed: its validation text is appended
            // and 0 is returned as the row count.
            if (vsDbCommandInstOption == VSDbCommandInstOption.VALIDATE_SQL)
            {
                if (SQLValidateResult == null)
                    SQLValidateResult = new System.Text.StringBuilder();
                SQLValidateResult.Append(vsCmd.ValidateSQL());
                return 0;
            }
            return vsCmd.ExecuteCommand();
        }

        protected internal virtual DataSet ExecuteQuery(VSCommand vsCmd)
        {
            DataSet ds = null;
            VSDataReader vsDataReader;
            if (vsCmd == null || vsCmd.DbCommandInst.CommandText == null || vsCmd.DbCommandInst.CommandText.Length == 0)
                throw new ArgumentException("ExecuteQuery");
            // Outside VALIDATE_SQL the query runs directly, and any exception reaches the caller.
            if (vsDbCommandInstOption != VSDbCommandInstOption.VALIDATE_SQL)
            {
                vsDataReader = vsCmd.ExecuteReader();
                return vsDataReader.GetDataSet();
            }
            if (SQLValidateResult == null)
                SQLValidateResult = new System.Text.StringBuilder();
            try
            {
                // In VALIDATE_SQL mode the query is still executed, and the validation text is
                // appended after the data has been read.
                vsDataReader = vsCmd.ExecuteReader();
                ds = vsDataReader.GetDataSet();
                SQLValidateResult.Append(vsCmd.ValidateSQL());
            }
            catch (System.Exception e)
            {
                // A failure is recorded instead of thrown: a blank line, the localized title with
                // the command text, the localized failure text, the exception message and a
                // separator line are appended.
                System.Text.StringBuilder exceptionString = new System.Text.StringBuilder();
                exceptionString.Append("\r\n");
                exceptionString.Append(CNLS.loadString("SQL_VALIDATION_SUCCESS_TITLE") + ":\r\n" + vsCmd.DbCommandInst.CommandText + "\r\n");
                exceptionString.Append(CNLS.loadString("SQL_VAILDATION_FAILED"));
                exceptionString.Append("\r\n");
                exceptionString.Append(e.Message);
                exceptionString.Append("\r\n\r\n");
                exceptionString.Append("______________________________________________________________________________\r\n");
                SQLValidateResult.Append(exceptionString);
            }
            // Null when ExecuteReader or GetDataSet failed; when only ValidateSQL failed, the data
            // already read is still returned along with the failure text.
            return ds;
        }

        protected internal virtual int ExecuteCommand(VSCommand vsCmd, string config)
        {
            if ((vsCmd == null) || (vsCmd.DbCommandInst.CommandText == null) || (vsCmd.DbCommandInst.CommandText.Length == 0))
                throw new ArgumentException("ExecuteCommand");
            // Unlike the one-argument overload, vsDbCommandInstOption is not checked, so the
            // command executes even in VALIDATE_SQL mode.
            return vsCmd.ExecuteCommand();
        }

        public virtual void CreateDatabase(string dbName)
        {
            if ((dbName == null) || (dbName.Length == 0))
                throw new ArgumentException("CreateDatabase");
            try
            {
                TaskServerDataAccess taskServer = new TaskServerDataAccess();
                // The task gets the provider instance, not this connection, and runs
                // asynchronously; any error while it is created or started is swallowed, so the
                // caller gets no sign of failure.
                TaskCreateDb taskRequest = taskServer.createTaskCreateDb(dbName, VsProviderInst, VSServiceProvider.TaskManagerInst);
                if (taskRequest != null)
                    taskRequest.RunAsync();
            }
            catch { return; }
        }

        public virtual void DropDatabase(string dbName)
        {
            if ((dbName == null) || (dbName.Length == 0))
                throw new ArgumentException("DropDatabase");
            try
            {
                TaskServerDataAccess taskServer = new TaskServerDataAccess();
                // Same pattern as CreateDatabase: asynchronous, built from the provider, and
                // errors while starting are swallowed.
                TaskDropDb taskRequest = taskServer.createTaskDropDb(dbName, VsProviderInst, VSServiceProvider.TaskManagerInst);
                if (taskRequest != null)
                    taskRequest.RunAsync();
            }
            catch { return; }
        }

        public VSCommand CreateCommand(string commandText)
        {
            if ((commandText == null) || (commandText.Length == 0))
                throw new ArgumentException("CreateCommand");

            // Always a text command; use the two-argument overload for stored procedures.
            return new VSCommand(commandText, System.Data.CommandType.Text, this);
        }

        public VSCommand CreateCommand(string commandText, System.Data.CommandType commandType)
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSConnection_CreateCommand);
            if ((commandText == null) || (commandText.Length == 0))
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: CreateCommand");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnection_CreateCommand, 1, "ArgumentException: CreateCommand");
                throw new ArgumentException("CreateCommand");
            }

            VSCommand vsCommand = new VSCommand(commandText, commandType, this);
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);

            return vsCommand;
        }

        /// <summary>
        /// Create a DataAdapter
        /// </summary>
        /// <param name="vsSelectCommand"></param>
        /// <returns></returns>
        public virtual VSDataAdapter CreateDataAdapter(VSCommand vsSelectCommand)
        {
            // The argument is checked before the provider, so a null command always gives
            // ArgumentException.
            if (vsSelectCommand == null)
            {
                throw new ArgumentException("CreateDataAdapter");
            }
            else if (VsProviderInst == null)
            {
                throw new VSConnectionException("VSProvider instance is null");
            }
            // The adapter is built by the provider; this connection adds only the null checks.
            return VsProviderInst.CreateDataAdapter(vsSelectCommand);
        }

        public virtual VSDataAdapter CreateDASetAllCommands(VSCommand vsSelectCommand)
        {
            if (vsSelectCommand == null)
            {
                throw new ArgumentException("CreateDASetAllCommands");
            }
            else if (VsProviderInst == null)
            {
                throw new VSConnectionException("VSProvider instance is null");
            }

            // Delegates to the provider after the same checks as CreateDataAdapter.
            return VsProviderInst.CreateDASetAllCommands(vsSelectCommand);
        }

        public virtual VSDataAdapter CreateDASetInsertCommand(VSCommand vsSelectCommand)
        {
            if (vsSelectCommand == null)
            {
                throw new ArgumentException("CreateDASetAllCommands");
            }
            else if (VsProviderInst == null)
            {
                throw new VSConnectionException("VSProvider instance is null");
            }

            return VsProviderInst.CreateDASetInsertCommand(vsSelectCommand);
        }

        public virtual VSDataAdapter CreateDASetDeleteCommand(VSCommand vsSelectCommand)
        {
            if (vsSelectCommand == null)
            {
                throw new ArgumentException("CreateDASetAllCommands");
            }
            else if (VsProviderInst == null)
            {
                throw new VSConnectionException("VSProvider instance is null");
            }

            return VsProviderInst.CreateDASetDeleteCommand(vsSelectCommand);
        }

        public virtual VSDataAdapter CreateDASetUpdateCommand(VSCommand vsSelectCommand)
        {
            if (vsSelectCommand == null)
            {
                throw new ArgumentException("CreateDASetAllCommands");
            }
            else if (VsProviderInst == null)
            {
                throw new VSConnectionException("VSProvider instance is null");
            }

            return VsProviderInst.CreateDASetUpdateCommand(vsSelectCommand);
        }

        public virtual DataSet DeriveProcResultSets(string schemaName, string uniqueName)
        {
            // Both names must be non-empty; the failure is traced under the DeriveResultSets name
            // before throwing.
            if ((schemaName == null) || (schemaName.Length == 0) || (uniqueName == null) || (uniqueName.Length == 0))
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: DeriveResultSets");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnection_DeriveProcResultSets, 1, "ArgumentException: DeriveResultSets");
                throw new System.ArgumentException("GetDbObjectDetails");
            }
            DataSet rsetsDataTableArray = null;
            try
            {
                // The procedure name is joined as schema.name, e.g. "SALES" and "GETORDERS" give
                // "SALES.GETORDERS", with no quoting, so the names must already be in the form the
                // server expects.
                VSCommand cmd = CreateCommand(schemaName + "." + uniqueName, System.Data.CommandType.StoredProcedure);
                rsetsDataTableArray = cmd.DeriveResultSets();
            }
            catch (System.Exception ex)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnection_DeriveProcResultSets, 2, ex.Message);
                // Any failure in creating or deriving is wrapped in VSCommandException with the
                // original as inner exception.
                throw new VSCommandException("Could not DeriveResultSets", ex);
            }
            return rsetsDataTableArray;
        }

        /// <summary>
        /// Replaces the password with the password hack, which is a special string that contains a mixed up value of the password.
        /// This is the only mechanism we can use to preserve the password in the ConnectionUI library, as the provider cannot hook into
        /// the obfuscation.
        /// </summary>
        /// <param name="connStr"></param>
        internal bool FixConnectionStringHack(ref string connStr)
        {
            bool isModified = false;
            try
            {
                // The string is parsed with the provider factory's own builder, so the keyword
                // named by VsProviderInst.PasswordProperty is recognised.
                DbConnectionStringBuilder theBuilder = VsProviderInst.DbFactory.CreateConnectionStringBuilder();
                theBuilder.ConnectionString = connStr;

                // ConnFilterInfo must be set; the value stored is its PasswordHack, whatever that
                // holds.
                theBuilder[VsProviderInst.PasswordProperty] = this.ConnFilterInfo.PasswordHack;

                // connStr is assigned before dataConn is written, so a null dataConn leaves the
                // caller's string changed while the method still returns false.
                connStr = theBuilder.ConnectionString;
                dataConn.ConnString = connStr;
                isModified = true;
            }
            catch { }

            return isModified;
        }

        /// <summary>
        /// Same steps as the overload above, but with the password value given by the caller
        /// instead of ConnFilterInfo.
        /// </summary>
        internal bool FixConnectionStringHack(string passwordHack, ref string connStr)
        {
            bool isModified = false;
            try
            {
                DbConnectionStringBuilder theBuilder = VsProviderInst.DbFactory.CreateConnectionStringBuilder();
                theBuilder.ConnectionString = connStr;

                theBuilder[VsProviderInst.PasswordProperty] = passwordHack;

                connStr = theBuilder.ConnectionString;
                dataConn.ConnString = connStr;
                isModified = true;
            }
            catch { }

            return isModified;
        }
        public virtual string AddConnection(FilterInfo filterInfo)
        {
            if (filterInfo == null)
                throw new System.ArgumentException("AddConnection");

            string vsConnInfo = null;
            try
            {
                // Stored before any other step, so the filter info is replaced even when adding to
                // the cache then fails.
                ConnFilterInfo = filterInfo;
                IBM.Data.Tools.VSCache.Model.createMaster();
                string connStr = DataConn.ConnString;

                // Only a non-empty PasswordHack rewrites the string; the rewrite also updates
                // DataConn.ConnString itself.
                if (!String.IsNullOrEmpty(ConnFilterInfo.PasswordHack) && FixConnectionStringHack(ref connStr)) //apply filter for the PASSWORD
                    DataConn.ConnString = connStr;

                // The cache key is the GUID of the possibly rewritten string when it has one,
                // otherwise the whole string.
                string vsConnGuid = VSProviderUtil.GetConnGuidFromConnStr(connStr);
                if ((vsConnGuid != null) && (vsConnGuid.Length > 0))
                {
                    VSCache.Model vsCacheModel = VSCache.Model.createMaster();
                    vsConnInfo = vsCacheModel.VSAddConnection(vsConnGuid, DataConn, filterInfo);
                }
                else
                {
                    vsConnInfo = IBM.Data.Tools.VSCache.Model.createMaster().VSAddConnection(connStr, DataConn, filterInfo);
                }

                // With Privilgetype_Group supported, the user privilege provider is queried once;
                // its reader is not kept, and its errors are wrapped with the cache errors below.
                if (IsFeatureSupported(ProviderFeature.Privilgetype_Group))
                {
                    PrivilegeUserObjectProvider.GetDataReaderDbObject();
                }
            }
            catch (Exception e)
            {
                throw new VSConnectionException("Could not add connection to VSCache", e);
            }

            // A null or empty cache result is treated as failure, so a caller that gets a value
            // always gets a non-empty string.
            if ((vsConnInfo == null) || (vsConnInfo.Length == 0))
                throw new VSConnectionException("Could not add connection to VSCache");
            return vsConnInfo;
        }

        public string GetXml()
        {
            // DataConn is checked first; the cache builds the string from this whole connection
            // object.
            if (DataConn == null)
                throw new VSConnectionException("DataConn is null");
            string vsConnectionInfo = null;
            try
            {
                IBM.Data.Tools.VSCache.Model vsModel = IBM.Data.Tools.VSCache.Model.createMaster();
                vsConnectionInfo = vsModel.GetVSConnectionInfoString(this);
            }
            catch (Exception e)
            {
                throw new VSConnectionException("Could not get VSConnection xml", e);
            }
            // An empty result also throws, so a non-empty string is the only normal return.
            if ((vsConnectionInfo != null) && (vsConnectionInfo.Length != 0))
                return vsConnectionInfo;
            throw new VSConnectionException("Could not get VSConnection xml");
        }

        /// <summary>
        /// Built by InitializeConnection and exposed read-only, like the other object providers
        /// below.
        /// </summary>
        VSOption optionObjectProvider;
        public VSOption OptionObjectProvider
        {
            get
            {
                return this.optionObjectProvider;
            }
        }

        /// <summary>
        /// Protected fields let derived connections replace a provider, while the public properties
        /// stay read-only.
        /// </summary>
        protected VSPrivilege privilegeTableObjectProvider;
        public VSPrivilege PrivilegeTableObjectProvider
        {
            get
            {
                return this.privilegeTableObjectProvider;
            }
        }

        protected VSPrivilege privilegeViewObjectProvider;
        public VSPrivilege PrivilegeViewObjectProvider
        {
            get
            {
                return this.privilegeViewObjectProvider;
            }
        }

        protected VSPrivilege privilegeRoutineObjectProvider;
        public VSPrivilege PrivilegeRoutineObjectProvider
        {
            get
            {
                return this.privilegeRoutineObjectProvider;
            }
        }

        protected PrivilegeUser privilegeUserObjectProvider;
        public PrivilegeUser PrivilegeUserObjectProvider
        {
            get
            {
                return this.privilegeUserObjectProvider;
            }
        }

        protected PrivilegeGroup privilegeGroupObjectProvider;
        public PrivilegeGroup PrivilegeGroupObjectProvider
        {
            get
            {
                return this.privilegeGroupObjectProvider;
            }
        }

        public virtual string GetBuiltInDataTypeSchema()
        {
            // Empty in this class; platform connections can supply a schema name.
            return "";
        }


        protected VSTable tablesFolderProvider;
        public VSTable TablesFolderProvider
        {
            get
            {
                return this.tablesFolderProvider;
            }
        }

        /// <summary>
        /// Returns the same object as TablesFolderProvider.
        /// </summary>
        public VSTable SchemasFolderProvider
        {
            get
            {
                return this.tablesFolderProvider;
            }
        }

        protected VSView viewsFolderProvider;
        public VSView ViewsFolderProvider
        {
            get
            {
                return this.viewsFolderProvider;
            }
        }

        public VSXmlSchema XmlSchemaFolderProvider
        { get; } 

        protected VSProc procFolderProvider;
        public VSProc ProceduresFolderProvider
        {
            get
            {
                return this.procFolderProvider;
            }
        }

        protected VSFunc funcFolderProvider;
        public VSFunc FuncFolderProvider
        {
            get
            {
                return this.funcFolderProvider;
            }
        }

        protected VSWebService webServiceFolderProvider;
        public VSWebService WebServiceFolderProvider 
        { 
            get 
            {
                return this.webServiceFolderProvider; 
            } 
        }

        protected VSIndex indexObjectProvider;
        public VSIndex IndexObjectProvider
        {
            get
            {
                return this.indexObjectProvider;
            }
        }

        protected VSTrigger triggerObjectProvider;
        public VSTrigger TriggerObjectProvider
        {
            get
            {
                return this.triggerObjectProvider;
            }
        }

        protected VSUniqueKey uniqueKeysObjectProvider;
        public VSUniqueKey UniqueKeysObjectProvider
        {
            get
            {
                return this.uniqueKeysObjectProvider;
            }
        }

        protected VSPrimaryKey primaryKeysObjectProvider;
        public VSPrimaryKey PrimaryKeysObjectProvider
        {
            get
            {
                return this.primaryKeysObjectProvider;
            }
        }

        protected VSForeignKey foreignKeysObjectProvider;
        public VSForeignKey ForeignKeysObjectProvider
        {
            get
            {
                return this.foreignKeysObjectProvider;
            }
        }

        protected VSConstraint constraintsObjectProvider;
        public VSConstraint ConstraintsObjectProvider
        {
            get
            {
                return this.constraintsObjectProvider;
            }
        }

        protected VSSchema schemaObjectProvider;
        public VSSchema SchemaObjectProvider
        {
            get
            {
                return this.schemaObjectProvider;
            }
        }

        protected VSTablespace tablespaceObjectProvider;
        public VSTablespace TablespaceObjectProvider
        {
            get
            {
                return this.tablespaceObjectProvider;
            }
        }

        /// <summary>
        /// Created by InitializeConnection; unlike the object providers, the web-service members
        /// have public setters, so callers can replace them.
        /// </summary>
        private MSWebService msWebServiceProvider;
        public MSWebService MSWebServiceProvider
        {
            get
            {
                return this.msWebServiceProvider;
            }
            set
            {
                this.msWebServiceProvider = value;
            }
        }

        private IBMWebService ibmWebServiceProvider;
        public IBMWebService IBMWebServiceProvider
        {
            get
            {
                return this.ibmWebServiceProvider;
            }
            set
            {
                this.ibmWebServiceProvider = value;
            }
        }

        private IBMWebServiceConsumer ibmWebServiceConsumer;
        public IBMWebServiceConsumer IBMWebServiceConsumer
        {
            get
            {
                return this.ibmWebServiceConsumer;
            }
            set
            {
                this.ibmWebServiceConsumer = value;
            }
        }

        public virtual object GetFrameworkType(object outObj, string strTypeName)
        {
            // Null here; a caller must handle null unless a platform connection overrides it.
            return null;
        }

        public virtual object GetProviderDBType(object outObj, string strTypeName)
        {
            return null;
        }

        public virtual AdoDotNetObjectIdentifierConverter GetObjectIdentifierConvertor(DataConnection connection)
        {
            // Null here, so callers receive no identifier converter from this class.
            return null;
        }

        public virtual bool SupportsScriptType(string scriptType)
        {
            // Matching is exact and case-sensitive against eight upper-case names: "NEWVIEW" gives
            // true, while "newview" and null fall through to false.
            switch (scriptType)
            {
                case "NEWTABLE":
                case "NEWUDF":
                case "NEWINDEX":
                case "NEWPROCEDURE":
                case "NEWSCRIPT":
                case "NEWQUERY":
                case "NEWTRIGGER":
                case "NEWVIEW":
                    return true;
            }
            return false;
        }

        public virtual string GenerateScript(string scriptType)
        {
            // Empty for every type, including those SupportsScriptType accepts.
            return "";
        }

        public virtual IBM.Data.Tools.Utilities.Common.FormatFlags GetFormatFlags()
        {
            // Default formatting flags unless overridden.
            return IBM.Data.Tools.Utilities.Common.FormatFlags.Default;
        }

        public virtual int GetKeywordListID()
        {
            // 0 unless a platform connection overrides it.
            return 0;
        }

        /// <summary>
        /// One row describing the open connection (server, database, server version), for the
        /// connection node of the object enumeration.
        /// </summary>
        public virtual DataReader GetDataReaderDbObject()
        {
            DataTable dt = new DataTable("Connection");
            // Columns added without a type are string columns, so all three values are stored as
            // text.
            dt.Columns.Add("Server");
            dt.Columns.Add("Database");
            dt.Columns.Add("ServerVersion");
            // The values are read from the live DbConnectionInst at call time, not from DataConn.
            dt.Rows.Add(DbConnectionInst.DataSource, DbConnectionInst.Database, DbConnectionInst.ServerVersion);
            return VSProviderUtil.GetDataReader(dt);
        }

        /// <summary>
        /// SQL type text that a routine parameter is cast to in a call; the platform connections
        /// give it.
        /// </summary>
        public virtual string GetCastAsStringForType(VSParameter param)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Refreshes the WLM application environment a script option names (z/OS) through
        /// SYSPROC.WLM_REFRESH, on the connection and transaction of the script's command.
        /// Returns the procedure's return code; its message comes back in warnings.
        /// </summary>
        public virtual int handleWLMRefresh(VSCommand command, string wlmRefreshOption, out string warnings)
        {
            DbCommand cmd = command.DbCommandInst.Connection.CreateCommand();
            // Runs on the script command's own connection and transaction, so the refresh takes
            // part in the same unit of work.
            cmd.Transaction = command.DbCommandInst.Transaction;
            cmd.CommandText = "CALL SYSPROC.WLM_REFRESH(?, ?, ?, ?)";
            // Values in call order: the option, a DBNull input, then the message and return-code
            // slots; parameters are unnamed and bound by position to the ? markers.
            object[] values = { wlmRefreshOption, DBNull.Value, "", 0 };
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter p = cmd.CreateParameter();
                p.Value = values[i];
                // Indices 2 and 3 are the two outputs; both are given the same size.
                if (i > 1)
                {
                    p.Direction = ParameterDirection.Output;
                    p.Size = 1331;
                }
                cmd.Parameters.Add(p);
            }
            cmd.ExecuteNonQuery();
            // The message is the third parameter; ToString turns a DBNull message into an empty
            // string.
            warnings = cmd.Parameters[2].Value.ToString();
            // The fourth parameter is the return code; Convert.ToInt32 throws InvalidCastException
            // if it comes back as DBNull.
            return Convert.ToInt32(cmd.Parameters[3].Value);
        }

        public virtual DebuggerCommandBuilder GetDebuggerCommandBuilder()
        {
            // No debugger support here; callers get null unless a platform connection overrides
            // this.
            return null;
        }

        public virtual void CheckDebuggerSupport()
        {
            // Does nothing here, so no check is made unless a platform connection overrides it.
            return;
        }
        #endregion
        #endregion
    }
}
