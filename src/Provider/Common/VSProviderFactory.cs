/*
 * Creates Visual Studio provider and connection objects for data providers named by an invariant
 * name, and supplies static helpers that turn stored DB2 object filters into filter strings and
 * SQL conditions. LoadMetaData fills the ProviderManager and VSConnectionManager singletons from
 * an XML document, and CreateProvider (through InitializeExtensions) initializes that metadata and
 * the model extensions before it looks a provider up, falling back to VSProviderDefault. Every
 * connection-creating method goes through CreateProvider and then wraps a provider DbConnection or
 * DataConn, rethrowing failures as VSConnectionException. DeriveResultSets looks the provider up
 * without initializing extensions itself. The filter helpers read saved filter information from
 * the VSCache model master and, for iSeries *USRLIBL, query the server.
 */
using System;
using System.Xml;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Data.Common;

using IBM.Data.DB2;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;

using IBM.Data.Tools.VSCache;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.ModelExtension.Common;
using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.Provider.Common
{
  #region VSProviderFactory class
  ///<summary>Factory that loads the provider extension metadata and creates VS providers
  /// and VS connections through the extension manager.</summary>
  /// <see cref="VSProvider"/> 
  public class VSProviderFactory : ExtensionFactory
  {
    #region Constructors
    ///<summary>
    ///Default constructor for the VSProviderFactory class
    ///</summary>
    public VSProviderFactory()
    {
      // Every new factory sets the common provider trace component to Info, so the
      // EnterIf/TraceInfo calls in the methods below can write output.
      VSTrace.SetTraceLevel(VSComponent.VSProviderCommon, TraceLevel.Info);
    }
    #endregion

    #region Methods

    /// <summary>Loads the provider and connection extension definitions from the metadata document.</summary>
    /// <param name="xPathDoc">The extensions metadata document</param>
    /// <exception cref="InitMetaDataException">Thrown when the metadata can not be loaded.</exception>
    public override void LoadMetaData(XmlDocument xPathDoc)
    {
      // Any failure while reading the provider list, including the null-document case thrown just
      // below, is caught here and rethrown as an InitMetaDataException whose message names the
      // provider stage.
      try
      {
        if (xPathDoc == null)
        {
          VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_LoadMetaData, 1, "No IBM Extensions to load!");
          throw new InitMetaDataException("No IBM Extensions to load!");
        }

        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "Load meta data:xPathDoc.SelectSingleNode");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_LoadMetaData, 2, "Load meta data:xPathDoc.SelectSingleNode");
        // Provider definitions come from the VSProviders element directly under the IBMExtensions
        // root; XmlObjectUtil turns that element into a VSProviders object by type name.
        XmlNode providersNode = xPathDoc.SelectSingleNode("IBMExtensions/VSProviders");
        object obj = XmlObjectUtil.CreateObject(providersNode, "IBM.Data.Tools.Extension.Common.VSProviders");
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "Load meta data:XmlObjectUtil.CreateObject");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_LoadMetaData, 3, "Load meta data:XmlObjectUtil.CreateObject");
        VSProviders vsProviders = obj as VSProviders;
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "Load meta data:VSProviders vsProviders = obj as VSProviders");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_LoadMetaData, 4, "Load meta data:VSProviders vsProviders = obj as VSProviders");

        // When the node is missing or cannot be turned into VSProviders, the cast yields null and
        // the manager's current list is left as it was, with no error.
        if (vsProviders != null)
        {
          VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "vsProviders.IBMExtensionDefinition.Length : " + vsProviders.IBMExtensionDefinition.Length.ToString());
          VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_LoadMetaData, 5, "vsProviders.IBMExtensionDefinition.Length : " + vsProviders.IBMExtensionDefinition.Length.ToString());
          ProviderManager.GetManager().ListOfExtensionsAvailable = vsProviders.IBMExtensionDefinition;
        }
      }
      catch (Exception ex)
      {
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_LoadMetaData, 6, ex.Message);
        throw new InitMetaDataException("VSProvider MetaData Load:", ex);
      }

      try
      {
        // Connection definitions are read from a VSProviders element nested inside the first one
        // and go to VSConnectionManager, not ProviderManager; this second stage fails separately
        // with a "VSConnection" message so the two stages can be told apart.
        XmlNode connectionsNode = xPathDoc.SelectSingleNode("IBMExtensions/VSProviders/VSProviders");
        object obj = XmlObjectUtil.CreateObject(connectionsNode, "IBM.Data.Tools.Extension.Common.VSProviders");
        VSProviders vsConnections = obj as VSProviders;
        if (vsConnections != null)
        {
          VSConnectionManager.GetManager().ListOfExtensionsAvailable = vsConnections.IBMExtensionDefinition;
        }
      }
      catch (Exception ex)
      {
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_LoadMetaData, 7, ex.Message);
        throw new InitMetaDataException("VSConnection MetaData Load:", ex);
      }
    }

    /// <summary>Initializes the provider metadata once and warns when an extension assembly
    /// does not have a compatible version.</summary>
    public override void InitializeMetaData()
    {
      ProviderManager providerManager = ProviderManager.GetManager();
      // Metadata is loaded at most once per ProviderManager: a non-empty extension list means an
      // earlier call already filled it, so repeated CreateProvider calls return here cheaply.
      if (providerManager.ListOfExtensionsAvailable != null && providerManager.ListOfExtensionsAvailable.Length != 0)
      {
        return;
      }

      base.InitializeMetaData();
      ExtensionDefinition[] definitions = providerManager.ListOfExtensionsAvailable;
      // Each loaded definition is checked against its installed assembly; the first incompatible
      // one shows a single warning box and stops the loop, so later definitions are not checked
      // and no more than one warning appears per load.
      for (int i = 0; i < definitions.Length; i++)
      {
        ExtensionDefinition definition = definitions[i];
        if (!IsCompatibleVersion(definition.name, definition.version))
        {
          VSServiceProvider.ShowMessageBox(CNLS.loadString("INCOMPATIBLE_DB2_PROVIDER_VERSION"), CNLS.loadString("WARNING"),
                                           MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
          return;
        }
      }
    }

    /// <summary>
    /// Order matters: provider metadata is initialized first, then the model extension factory
    /// loads its metadata, and only then are model extensions registered with MExtensionManager.
    /// </summary>
    private void InitializeExtensions()
    {
      InitializeMetaData();
      MExtensionFactory modelExtensionFactory = new MExtensionFactory();
      modelExtensionFactory.InitializeMetaData();
      MExtensionManager.GetManager().RegisterExtensions();
    }

    /// <summary>Creates the VSProvider registered for the invariant name, or the default provider.</summary>
    /// <param name="invariantName">The invariant name of the provider</param>
    /// <returns>The VSProvider</returns>
    /// <exception cref="System.ArgumentException">Thrown when invariantName is null or empty.</exception>
    /// <exception cref="CreateProviderException">Thrown when the provider can not be created.</exception>
    public VSProvider CreateProvider(string invariantName)
    {
      VSProvider provider = null;
      // Null and empty names are rejected before any extension work is done; this
      // ArgumentException is thrown outside the try, so it reaches the caller unwrapped.
      if (invariantName == null || invariantName.Length == 0)
      {
        throw new ArgumentException("CreateProvider");
      }

      try
      {
        // Extensions are initialized on every call; provider metadata is skipped after the first
        // load by InitializeMetaData's early return.
        InitializeExtensions();
        ProviderManager providerManager = ProviderManager.GetManager();
        provider = providerManager.GetProvider(invariantName);
        // An invariant name with no registered extension still yields a usable provider:
        // VSProviderDefault is initialized with that name and a null second argument.
        if (provider == null)
        {
          provider = new VSProviderDefault();
          provider.Initialize(invariantName, null);
        }
        // The model master's dirty list is initialized after the provider exists; any exception
        // from here or earlier is wrapped in CreateProviderException with the invariant name in
        // the message.
        VSCache.Model.createMaster().initializeMEDirtyList();
      }
      catch (Exception ex)
      {
        throw new CreateProviderException("Could not create provider:" + invariantName + " Ensure you have entered a proper entry in IBMExtensions.xml", ex);
      }

      if (provider == null)
      {
        throw new CreateProviderException("Could not create provider:" + invariantName + " Ensure you have entered a proper entry in IBMExtensions.xml");
      }
      return provider;
    }

    /// <summary>
    /// Returns false only when a version test below fails; every missing piece of information (no
    /// registered version, no minimum version, no assembly name, no file-version attribute, or an
    /// assembly that cannot be loaded) leaves the result at true.
    /// </summary>
    private bool IsCompatibleVersion(string extensionName, string version)
    {
      bool compatible = true;
      ProviderManager providerManager = ProviderManager.GetManager();
      // The registered assembly version is looked up for the extension; with none registered there
      // is nothing to compare, so the extension counts as compatible.
      string registeredVersion = ExtensionManager<VSProvider>.GetAssemblyVersionForExtension(extensionName);
      if (registeredVersion == null || registeredVersion == "")
      {
        return compatible;
      }
      // The file-version checks run only when the metadata version is blank or equals the
      // registered version exactly (ordinal string comparison); any other metadata version returns
      // true here.
      if (version != null && version != "" && registeredVersion.CompareTo(version) != 0)
      {
        return compatible;
      }

      // The minimum file version comes from the provider metadata; without it, or without an
      // extension name, no lower bound is enforced.
      string minVersion = providerManager.GetMinAssemblyFileVersion(extensionName);
      if (extensionName == null || extensionName == "" || minVersion == null || minVersion == "")
      {
        return compatible;
      }

      // Assembly load failures of the three kinds caught below are swallowed, so an extension
      // whose assembly cannot be found, loaded or read as an image is treated as compatible.
      try
      {
        string qualifiedName = ExtensionManager<VSProvider>.GetAssemblyQualifiedNameForExtension(extensionName);
        if (qualifiedName != null && qualifiedName != "")
        {
          Assembly extensionAssembly = Assembly.Load(qualifiedName);
          object[] extensionAttributes = extensionAssembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
          if (extensionAttributes != null && extensionAttributes.Length > 0)
          {
            AssemblyFileVersionAttribute extensionFileVersion = extensionAttributes[0] as AssemblyFileVersionAttribute;
            if (extensionFileVersion != null)
            {
              Version installedVersion = new Version(extensionFileVersion.Version);
              Version requiredVersion = new Version(minVersion);
              if (installedVersion < requiredVersion)
              {
                compatible = false;
              }

              // The DB2 provider must come from the same release as this assembly
              if (extensionName.Equals("IBM.Data.DB2"))
              {
                // For the DB2 provider the version of the executing assembly is read as well, and
                // the two file versions are compared without their last part.
                object[] ownAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                if (ownAttributes != null && ownAttributes.Length > 0)
                {
                  AssemblyFileVersionAttribute ownFileVersion = ownAttributes[0] as AssemblyFileVersionAttribute;
                  if (ownFileVersion != null)
                  {
                    string providerRelease = extensionFileVersion.Version;
                    if (providerRelease != null)
                    {
                      providerRelease = providerRelease.Substring(0, providerRelease.LastIndexOf("."));
                    }
                    string ownRelease = ownFileVersion.Version;
                    if (ownRelease != null)
                    {
                      ownRelease = ownRelease.Substring(0, ownRelease.LastIndexOf("."));
                    }
                    if (!providerRelease.Equals(ownRelease))
                    {
                      compatible = false;
                    }
                  }
                }
              }
            }
          }
        }
      }
      catch (FileNotFoundException)
      {
      }
      catch (FileLoadException)
      {
      }
      catch (BadImageFormatException)
      {
      }
      return compatible;
    }

    /// <summary>Creates the VSProvider for the invariant name with the model in test mode.</summary>
    /// <param name="invariantName">The invariant name of the provider</param>
    /// <returns>The VSProvider</returns>
    public VSProvider CreateProviderTestMode(string invariantName)
    {
      // Unlike CreateProvider, this variant starts tracing itself, since it can run without the
      // usual host start-up.
      VSTrace.InitializeTrace();
      VSTrace.SetTraceLevel(VSComponent.VSProviderCommon, TraceLevel.Info);
      VSProvider provider = null;
      if (invariantName == null || invariantName.Length == 0)
      {
        throw new ArgumentException("CreateProvider");
      }

      try
      {
        InitializeExtensions();
        provider = ProviderManager.GetManager().GetProvider(invariantName);
        if (provider == null)
        {
          provider = new VSProviderDefault();
          provider.Initialize(invariantName, null);
        }
        // The model is switched into test mode after the provider is resolved and before the dirty
        // list is initialized, which is the only difference from CreateProvider apart from
        // tracing.
        VSCache.Model.InitializeModelTestMode();
        VSCache.Model.createMaster().initializeMEDirtyList();
      }
      catch (Exception ex)
      {
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_DeriveResultSets, 1, ex.Message);
        throw new CreateProviderException("Could not create provider:" + invariantName + " Ensure you have entered a proper entry in IBMExtensions.xml", ex);
      }

      if (provider == null)
      {
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_DeriveResultSets, 2, "Could not create provider:" + invariantName + " Ensure you have entered a proper entry in IBMExtensions.xml");
        throw new CreateProviderException("Could not create provider:" + invariantName + " Ensure you have entered a proper entry in IBMExtensions.xml");
      }
      return provider;
    }

    /// <summary>Gets the result set columns for dbCommand.CommandText as a DataSet holding one table
    /// with a string column for each result set column.</summary>
    /// <exception cref="VSProviderException">DeriveResultSets throws the  wrapped exception whenever
    /// there is an exception in provider, if there is an exception in provider, 
    /// then VSProviderException will be thrown </exception>
    /// <exception cref="System.ArgumentException">ArgumentException will be thrown whenever
    /// there is an issue with dbcommand specified.</exception>
    /// <param name="invariantName">Check additional details about invariantName in 
    ///   <seealso cref="CreateProvider(string)"/></param>
    /// <param name="dbCommand">DbCommand to get the result sets</param>
    /// <returns>The DataSet containing the result sets.</returns>
    public DataSet DeriveResultSets(string invariantName, DbCommand dbCommand)
    {
      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
      VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSProviderFactory_DeriveResultSets);
      // The command must carry text and a connection; a missing invariant name, command, text or
      // connection is rejected with an ArgumentException before the provider is looked up.
      if (null == invariantName || invariantName.Length == 0 || null == dbCommand ||
          null == dbCommand.CommandText || null == dbCommand.Connection)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: DeriveResultSets");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_DeriveResultSets, 1, "DeriveResultSets");
        throw new ArgumentException("DeriveResultSets");
      }

      VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, dbCommand.CommandText);
      DataSet ds = null;
      try
      {
        // The provider is taken straight from ProviderManager; no extension initialization or
        // default-provider fallback happens here, unlike CreateProvider.
        VSProvider provider = ProviderManager.GetManager().GetProvider(invariantName);
        if (provider != null)
        {
          ds = provider.DeriveResultSets(dbCommand);
        }
        // The provider's result is read as a schema table in which each row describes one result
        // column; a fresh table is built holding only columns, one string column per described
        // column, and no data rows.
        DataTable dt = new DataTable("");
        DataColumnCollection columns = dt.Columns;
        // Only the first table of the provider's DataSet is used; with no tables the returned
        // DataSet still holds one empty table.
        if (ds.Tables.Count > 0)
        {
          foreach (DataRow row in ds.Tables[0].Rows)
          {
            try
            {
              string columnName = row["ColumnName"].ToString();
              // Every column is typed as string whatever its database type; a column that cannot
              // be added, such as a second column with the same name, is logged and skipped so the
              // rest still appear.
              columns.Add(new DataColumn(columnName, typeof(string)));
            }
            catch (Exception columnEx)
            {
              VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.ServerExplorer).TraceInfo, "Could not DeriveResultSet" + columnEx.Message);
              VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_DeriveResultSets, 2, "Could not DeriveResultSet" + columnEx.Message);
            }
          }
        }
        // The provider's DataSet is replaced by a new one holding just the built table, so callers
        // never see the raw schema rows.
        ds = new DataSet();
        ds.Tables.Add(dt);
      }
      catch (Exception ex)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "DeriveResultSets failed:" + ex.Message);
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_DeriveResultSets, 3, ex.StackTrace);
        throw new VSProviderException("DeriveResultSets failed:", ex);
      }

      if (ds == null)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2VSProvider).TraceError, "DeriveResultSets returned null");
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_DeriveResultSets, 4, "DeriveResultSets returned null");
        throw new VSProviderException("DeriveResultSets returned null");
      }
      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
      return ds;
    }

    /// <summary>
    /// Creates a VSConnection.
    /// </summary>
    /// <exception cref="System.ArgumentException">ArgumentException will be thrown whenever
    /// there is an issue with invariantName specified.</exception>
    /// <exception cref="VSConnectionException">CreateConnection throws the wrapped exception whenever
    /// there is an exception while getting a VSConnection, if there is an exception 
    /// while getting a VSConnection, then VSConnectionException will be thrown</exception>
    /// <param name="dataConn">DataConn object to get a VSConnection from</param>
    /// <returns>A VSConnection object</returns>
    /// <see cref="VSConnection"/>
    /// <see cref="DataConn"/>
    public VSConnection CreateConnection(DataConn dataConn)
    {
      // The DataConn is passed whole to the provider, which builds the connection from it;
      // provider creation errors, including an empty invariant name, surface as
      // VSConnectionException.
      if (null == dataConn)
      {
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnection, 1, "CreateConnection(DataConn dataConn)");
        throw new ArgumentException("CreateConnection(DataConn dataConn)");
      }
      VSConnection vsConn = null;
      try
      {
        VSProvider vsProvider = CreateProvider(dataConn.InvariantName);
        vsConn = vsProvider.CreateConnection(dataConn);
      }
      catch (Exception ex)
      {
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnection, 2, ex.Message);

        throw new VSConnectionException("Could not get VSConnection from xml", ex);
      }
      if (vsConn == null)
      {
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnection, 3, "Could not get VSConnection from xml");
        throw new VSConnectionException("Could not get VSConnection from xml");
      }
      return vsConn;
    }

    /// <summary>
    /// 	Creates a VSConnection.
    /// </summary>
    /// <exception cref="System.ArgumentException">ArgumentException will be thrown whenever
    /// connXml is null or empty.</exception>
    /// <exception cref="VSConnectionException">CreateConnection throws the wrapped exception whenever
    /// there is an exception while getting a VSConnection, if there is an exception 
    /// while getting a VSConnection, then VSConnectionException will be thrown</exception>
    /// <param name="connXml">DataConn object to get a VSConnection from as an XML Fragment</param>
    /// <returns>A VSConnection object</returns>
    /// <see cref="VSConnection"/>
    /// <see cref="DataConn"/>
    public VSConnection CreateConnection(string connXml)
    {
      // The XML fragment must have a DATACONNECTION root element; it is deserialized into a
      // DataConn, and its connection string and invariant name are then passed to the two-string
      // overload.
      VSConnection vsConn = null;
      if (connXml != null && connXml.Length > 0)
      {
        try
        {
          XmlDocument doc = new XmlDocument();
          doc.LoadXml(connXml);
          XmlNode node = doc.SelectSingleNode("DATACONNECTION");
          //
          // find the IBMDataConn extension corresponding to the requested XmlNode element name.
          //
          object obj = XmlObjectUtil.CreateObject(node, "IBM.Data.Tools.IBMObjects.DataConn");
          DataConn dataConn = obj as DataConn;
          if (dataConn == null)
          {
            throw new VSConnectionException("Could not get VSConnection from xml");
          }

          // A DataConn without an invariant name is treated as a DB2 connection by defaulting to
          // DMVSCommon.InvariantName_DB2.
          if (dataConn.InvariantName == null || dataConn.InvariantName.Length == 0)
          {
            dataConn.InvariantName = DMVSCommon.InvariantName_DB2;
          }
          // Creating the provider here means an unusable invariant name fails before the
          // connection string is checked.
          VSProvider prov = CreateProvider(dataConn.InvariantName);
          if (dataConn.ConnString == null || dataConn.ConnString.Length == 0)
          {
            throw new VSConnectionException("ConnString is null");
          }
          // The connection is built by the two-string overload, so any fields of the DataConn
          // other than ConnString and InvariantName are not passed on.
          vsConn = CreateConnection(dataConn.ConnString, dataConn.InvariantName);
        }
        catch (Exception ex)
        {
          VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnection, 5, ex.Message);
          // Everything thrown in the try, including the VSConnectionException instances raised
          // above, is wrapped once more, so callers see an outer VSConnectionException with the
          // cause as inner exception.
          throw new VSConnectionException("Could not get VSConnection from xml", ex);
        }
        if (vsConn == null)
        {
          VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnection, 6, "Could not get VSConnection from connStr");
          throw new VSConnectionException("Could not get VSConnection from xml");
        }
        return vsConn;
      }
      else
      {
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnection, 4, "CreateConnection(string connXml)");
        throw new ArgumentException("CreateConnection(string connXml)");
      }
    }

    /// <summary>
    /// Builds a VSConnection from a raw connection string: the provider supplies an unopened
    /// DbConnection, the string is assigned to it, and the provider wraps it; both arguments must
    /// be non-empty or an ArgumentException is thrown.
    /// </summary>
    public VSConnection CreateConnection(string connStr, string invariantName)
    {
      VSConnection vsConn = null;

      if (connStr != null && connStr.Length > 0 && invariantName != null && invariantName.Length > 0)
      {
        try
        {
          VSProvider vsProvider = CreateProvider(invariantName);

          DbConnection providerDbConnection = vsProvider.CreateDbConnection();

          // A provider that returns no DbConnection leaves vsConn null, which is reported after
          // the try as a VSConnectionException rather than a null return.
          if (null != providerDbConnection)
          {
            providerDbConnection.ConnectionString = connStr;
            vsConn = vsProvider.CreateConnection(providerDbConnection);
          }
        }
        catch (Exception ex)
        {
          VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnection, 8, ex.Message);
          throw new VSConnectionException("Could not get VSConnection from connStr", ex);
        }
        if (vsConn == null)
        {
          VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnection, 9, "Could not get VSConnection from connStr");
          throw new VSConnectionException("Could not get VSConnection from connStr");
        }
        return vsConn;
      }
      else
      {
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnection, 7, "Could not get VSConnection from connStr");
        throw new ArgumentException("Could not get VSConnection from connStr");
      }
    }

    /// <summary>
    /// Obselete method - use CreateConnection(string, string)
    /// </summary>
    [Obsolete("Use CreateConnection(string, string)")]
    public VSConnection CreateConnectionFromConnStr(string connStr, string invariantName)
    {
      // Same steps as CreateConnection(string, string), differing only in the trace identifiers it
      // writes.
      VSConnection vsConn = null;

      if (connStr != null && connStr.Length > 0 && invariantName != null && invariantName.Length > 0)
      {
        try
        {
          VSProvider vsProvider = CreateProvider(invariantName);
          DbConnection providerDbConnection = vsProvider.CreateDbConnection();

          if (null != providerDbConnection)
          {
            providerDbConnection.ConnectionString = connStr;
            vsConn = vsProvider.CreateConnection(providerDbConnection);
          }
        }
        catch (Exception ex)
        {
          VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnectionFromConnStr, 2, ex.Message);
          throw new VSConnectionException("Could not get VSConnection from connStr", ex);
        }
        if (vsConn == null)
        {
          VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnectionFromConnStr, 3, "Could not get VSConnection from connStr");
          throw new VSConnectionException("Could not get VSConnection from connStr");
        }
        return vsConn;
      }
      else
      {
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnectionFromConnStr, 1, "CreateConnectionFromConnStr");
        throw new ArgumentException("CreateConnectionFromConnStr");

      }
    }


    /// <summary>
    /// Works like CreateConnection(string, string) except that the connection string is looked up
    /// by connection GUID in the VSCache model master.
    /// </summary>
    public VSConnection CreateConnectionFromConnGuid(string connGuid, string invariantName)
    {
      VSConnection vsConn = null;

      if (connGuid != null && connGuid.Length > 0 && invariantName != null && invariantName.Length > 0)
      {
        try
        {
          VSProvider vsProvider = CreateProvider(invariantName);
          DbConnection providerDbConnection = vsProvider.CreateDbConnection();
          if (null != providerDbConnection)
          {
            // The DbConnection is created before the lookup, so an unknown GUID still needs a
            // working provider; an empty lookup result raises VSConnectionException, which the
            // catch below wraps again.
            string connectionString = VSCache.Model.createMaster().GetVSConnStr(connGuid);
            if (connectionString == null || connectionString.Length == 0)
            {
              VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnectionFromConnGuid, 2, "Could not GetVSConnStr from connGuid");
              throw new VSConnectionException("Could not GetVSConnStr from connGuid");
            }
            providerDbConnection.ConnectionString = connectionString;
            vsConn = vsProvider.CreateConnection(providerDbConnection);
          }
        }
        catch (Exception ex)
        {
          VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnectionFromConnGuid, 3, ex.Message);
          throw new VSConnectionException("Could not get VSConnection from connStr", ex);
        }
        if (vsConn == null)
        {
          VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnectionFromConnGuid, 4, "Could not get VSConnection from connStr");
          throw new VSConnectionException("Could not get VSConnection from connStr");
        }
        return vsConn;
      }
      else
      {
        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderFactory_CreateConnectionFromConnGuid, 1, "CreateConnectionFromConnGuid");
        throw new ArgumentException("CreateConnectionFromConnGuid");

      }
    }

    /// <summary>
    /// Collects the saved object filters for a connection into an InternalStruct6 for the provider;
    /// failures are swallowed and whatever the struct holds so far is returned.
    /// </summary>
    public static InternalStruct6 InternalOperation26(string ConnectionString)
    {
      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
      VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSProviderFactory_InternalOperation26);
      // Initialized is set by this method only after every filter field is assigned, so a missing
      // filter, a failed parse or an exception part way leaves the struct without that flag set
      // here.
      InternalStruct6 extProps = InternalStruct6.GetNew();
      try
      {
        Model modelTracker = Model.createMaster();
        // The saved filter information is stored per connection string in the model master and
        // parsed by VSProviderUtil; no saved string means the fresh struct is returned unchanged.
        string filterInfoStr = modelTracker.GetVSFilterInfoStr(ConnectionString);
        if (filterInfoStr != null && filterInfoStr.Length > 0)
        {
          FilterInfo filterInfo = VSProviderUtil.GetVSFilterInfoFromStr(filterInfoStr);
          if (filterInfo != null)
          {
            extProps.SchemaFilter = getSchemaFilter(ConnectionString, filterInfo);
            extProps.DbNameFilter = QuoteFilter(filterInfo.DbNameFilter);
            extProps.ExcludeSystemSchemas = filterInfo.ExcludeSystemSchemas;
            extProps.TableTypesFilter = filterInfo.TableTypesFilter;
            // A blank table-types filter is replaced by a fixed default list so callers always get
            // a value to filter on.
            if (extProps.TableTypesFilter == null || extProps.TableTypesFilter.ToString().Trim().Length == 0)
            {
              extProps.TableTypesFilter = "T,H,S,U,N(LUW),T(iSeries),T,G,X,N(zOS)";
            }

            // Object filters get a trailing wildcard and are quoted
            extProps.TablesFilter = QuoteFilter(AppendWildcard(filterInfo.TablesFilter));
            // Each object filter gets a trailing % only if it has none, then single quotes: "EMP"
            // becomes "'EMP%'", "EMP%" becomes "'EMP%'", and null or empty stays as it is.
            extProps.ViewsFilter = QuoteFilter(AppendWildcard(filterInfo.ViewsFilter));
            extProps.ProceduresFilter = QuoteFilter(AppendWildcard(filterInfo.ProceduresFilter));
            extProps.FunctionsFilter = QuoteFilter(AppendWildcard(filterInfo.FunctionsFilter));
            // Initialized and Version are set together only after all filter fields are filled.
            extProps.Initialized = true;
            extProps.Version = "1.1";

            // The resulting filters are traced in two calls because the first call carries five
            // values and the second the remaining two.
            VsaiDB2Trace.pdFncData5(Convert.ToUInt32(863), Convert.ToUInt32(1), VsaiDB2Trace.PD_TYPE_STRING, 0, Convert.ToString("Schema filter " + extProps.SchemaFilter),
                                                                                                                VsaiDB2Trace.PD_TYPE_STRING, 0, "Exclude system schemas " + Convert.ToString(extProps.ExcludeSystemSchemas.ToString()),
                                                                                                                VsaiDB2Trace.PD_TYPE_STRING, 0, Convert.ToString("Table types filter " + extProps.TableTypesFilter),
                                                                                                                VsaiDB2Trace.PD_TYPE_STRING, 0, Convert.ToString("Tables filter " + extProps.TablesFilter),
                                                                                                                VsaiDB2Trace.PD_TYPE_STRING, 0, Convert.ToString("Views filter " + extProps.ViewsFilter));
            VsaiDB2Trace.pdFncData2(Convert.ToUInt32(863), Convert.ToUInt32(1), VsaiDB2Trace.PD_TYPE_STRING, 0, Convert.ToString("Procedures filter " + extProps.ProceduresFilter),
                                                                                                                VsaiDB2Trace.PD_TYPE_STRING, 0, Convert.ToString("Functions filter " + extProps.FunctionsFilter));
          }
        }
      }
      catch
      {
      }

      // Returned on every path, including after a swallowed exception.
      return extProps;
    }

    /// <summary>
    /// Builds a comma-separated schema list from the connection string's own schema list plus the
    /// saved schema filter; any exception is swallowed and the text built so far is returned
    /// trimmed.
    /// </summary>
    public static string getSchemaFilter(string ConnectionString, FilterInfo finfo)
    {
      string schemas = "";
      try
      {
        // The DB2Connection is used only to read the schema-list setting held for this connection
        // string; it is never opened here.
        DB2Connection conn = new DB2Connection(ConnectionString);
        string tmpSchema = conn._connSettings._kwSchemaList;
        // Schemas from the connection string have double quotes removed but are not single-quoted;
        // for example a list A,B becomes "A,B,".
        if (tmpSchema != null && tmpSchema.Trim().Length > 0)
        {
          tmpSchema = tmpSchema.Replace("\"", "");
          schemas = schemas + tmpSchema + ",";
        }

        // Filter entries have both quote kinds stripped and are then split on commas when the
        // filter contains any, otherwise on spaces; empty entries are dropped.
        if ((null != finfo.SchemaFilter) && finfo.SchemaFilter.Length > 0)
        {
          string tmpstr = finfo.SchemaFilter;
          tmpstr = tmpstr.Replace("\"", "");
          tmpstr = tmpstr.Replace("'", "");
          string[] schemaTokens;
          if (finfo.SchemaFilter.Contains(","))
          {
            schemaTokens = tmpstr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
          }
          else
          {
            schemaTokens = tmpstr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
          }

          // *USRLIBL and *ALL are passed on without quotes
          for (int i = 0; i < schemaTokens.Length; i++)
          {
            // The special names *USRLIBL and *ALL stay bare while every other schema is
            // single-quoted: with list A,B and filter "X Y" the result is "A,B,'X','Y'".
            if (schemaTokens[i].Trim().Equals("*USRLIBL") || schemaTokens[i].Trim().Equals("*ALL"))
            {
              schemas = schemas + schemaTokens[i].Trim() + ",";
            }
            else
            {
              schemas = schemas + "'" + schemaTokens[i].Trim() + "',";
            }
          }
        }

        // Each entry ends in a comma, so when anything was added the final character is always
        // that comma and is cut off; an empty result stays "".
        if (schemas.Trim().Length > 0)
        {
          schemas = schemas.Substring(0, schemas.Length - 1); // Remove Final Trailing comma
        }
      }
      catch (Exception)
      {
      }
      return schemas.Trim();
    }


    /// <summary>
    /// Returns the schema names in the iSeries user library list, separated by single spaces; any
    /// exception is swallowed and the names gathered so far, possibly "", are returned.
    /// </summary>
    public static string processUSERLIBLSchemaFilter(DB2Connection conn)
    {
      DB2Command cmd = null;
      DB2DataReader dbReader = null;
      string schemas = "";
      DataTable resultSet = new DataTable();

      try
      {
        if (conn != null)
        {
          // A closed connection is opened here and is not closed again by this method.
          if (conn.State == ConnectionState.Closed)
          {
            conn.Open();
          }

          cmd = conn.CreateCommand();
          // The catalog procedure is called with *USRLIBL as the schema pattern and GETSCHEMAS=1,
          // so each result row names one schema in TABLE_SCHEM.
          cmd.CommandText = "call sysibm.sqltables('','*USRLIBL','','','GETSCHEMAS=1;DATATYPE=''JDBC''')";
          cmd.CommandType = CommandType.Text;
          cmd.Connection = conn;
          dbReader = cmd.ExecuteReader();
          if (dbReader != null)
          {
            resultSet.Load(dbReader);
          }
          else
          {
            throw new VSCommandException("GetDataTable returned null DbReader");
          }
          // Rows with a null TABLE_SCHEM are skipped; a space goes before every name except the
          // one in the first row, so rows A and B give "A B".
          for (int i = 0; i < resultSet.Rows.Count; i++)
          {
            if (resultSet.Rows[i]["TABLE_SCHEM"] != DBNull.Value)
            {
              if (i != 0)
              {
                schemas = schemas + " " + resultSet.Rows[i]["TABLE_SCHEM"];
              }
              else
              {
                schemas = schemas + resultSet.Rows[i]["TABLE_SCHEM"];
              }
            }
          }
        }
      }
      catch (Exception)
      {
      }

      return schemas;
    }


    /// <summary>
    /// Appends to myFilter an SQL condition that matches the schema column by prefix against each
    /// schema, optionally also matching SYS schemas, and returns the combined text.
    /// </summary>
    public static string addMultipleSchFiltering(string schemaFilterColumnName, string myFilter, string[] schemas, bool iseriesConn,
                                                 bool excludeSystemSchemas, DbConnection conn)
    {
      // With no schemas the result is "", not myFilter, so callers must not rely on getting their
      // existing filter back in that case.
      if (schemas == null || schemas.Length == 0)
      {
        return "";
      }

      char[] spaceDelim = { ' ' };
      string prefix = " where (";
      // The condition opens with where when myFilter is empty and with and when it already holds a
      // condition, so the result can be appended to a query either way.
      if (myFilter != null && myFilter.Length > 0)
      {
        prefix = " and (";
      }

      // One schema takes its own branch; with more, the loop below joins one like test per schema
      // with or inside a single bracket.
      if (schemas.Length == 1)
      {
        // iSeries *USRLIBL requires special handling
        if (iseriesConn && schemas[0] == "*USRLIBL")
        {
          // On iSeries a schema given exactly as *USRLIBL is replaced by the schemas in the user
          // library list, which needs conn to be a DB2Connection; each listed schema becomes its
          // own like test.
          string usrLibl = processUSERLIBLSchemaFilter((DB2Connection)conn);
          string[] usrLiblSchemas = usrLibl.Split(spaceDelim);
          myFilter += prefix;
          for (int m = 0; m < usrLiblSchemas.Length; m++)
          {
            if (m != 0)
            {
              myFilter += " or ";
            }
            myFilter += " RTRIM(" + schemaFilterColumnName + ") like '" + EscapeLiteral(usrLiblSchemas[m]) + "%'";
          }
          // Include system schemas
          if (!excludeSystemSchemas)
          {
            myFilter += " or  RTRIM(" + schemaFilterColumnName + ") like 'SYS%'";
          }
          myFilter += ")";
        }
        else
        {
          myFilter += prefix;
          myFilter += " RTRIM(" + schemaFilterColumnName + ") like '" + EscapeLiteral(schemas[0].Trim()) + "%'";
          // Include system schemas
          if (!excludeSystemSchemas)
          {
            myFilter += " or RTRIM(" + schemaFilterColumnName + ") like 'SYS%'";
          }
          myFilter += ")";
        }
        return myFilter;
      }

      // Example: column TABSCHEMA, empty myFilter, schemas A and B, system schemas not excluded
      // gives " where ( RTRIM(TABSCHEMA) like 'A%' or  RTRIM(TABSCHEMA) like 'B%' or
      // RTRIM(TABSCHEMA) like 'SYS%')".
      myFilter += prefix;
      for (int i = 0; i < schemas.Length; i++)
      {
        if (i != 0)
        {
          myFilter += " or ";
        }

        // iSeries *USRLIBL requires special handling
        if (iseriesConn && schemas[i] == "*USRLIBL")
        {
          // *USRLIBL is matched without trimming, so an entry padded with spaces is treated as an
          // ordinary schema name.
          string usrLibl = processUSERLIBLSchemaFilter((DB2Connection)conn);
          string[] usrLiblSchemas = usrLibl.Split(spaceDelim);
          for (int m = 0; m < usrLiblSchemas.Length; m++)
          {
            if (m != 0)
            {
              myFilter += " or ";
            }
            myFilter += " RTRIM(" + schemaFilterColumnName + ") like '" + EscapeLiteral(usrLiblSchemas[m]) + "%'";
          }
        }
        else
        {
          myFilter += " RTRIM(" + schemaFilterColumnName + ") like '" + EscapeLiteral(schemas[i].Trim()) + "%'";
        }
      }
      // Include system schemas
      if (!excludeSystemSchemas)
      {
        // SYS schemas are added once, after all user schemas, and only when the caller does not
        // ask to exclude system schemas.
        myFilter += " or RTRIM(" + schemaFilterColumnName + ") like 'SYS%'";
      }
      myFilter += ")";

      return myFilter;
    }

    /// <summary>
    /// Doubles single quotes so a value can sit inside an SQL string literal: O'BRIEN becomes
    /// O''BRIEN; null stays null.
    /// </summary>
    private static string EscapeLiteral(string value)
    {
      return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// A filter that already has a % anywhere is taken as a pattern and left alone; otherwise % is
    /// appended so the filter matches by prefix.
    /// </summary>
    private static string AppendWildcard(string filter)
    {
      if (string.IsNullOrEmpty(filter) || filter.Contains("%"))
      {
        return filter;
      }
      filter += "%";
      return filter;
    }

    /// <summary>
    /// Checks whether a zOS server supports a feature.
    /// </summary>
    /// <param name="conn">a open connection to a zOS server</param>
    /// <param name="feature">a string identifying a zOS server feature</param>
    /// <returns>true if the server feature is supported</returns>
    public static bool isZOSFeatureSupported(DB2Connection conn, string feature)
    {
      DB2ServerFeatures serverFeature = VSProviderFactory.getServerFeature(feature);
      // With no connection the feature is assumed supported; a feature name not known to
      // getServerFeature is passed on as DB2ServerFeatures.None.
      return (null != conn) ? conn.ServerSupports(serverFeature) : true;
    }

    /// <summary>
    /// Maps a feature name to a DB2ServerFeatures value, ignoring case, so "decfloat" and
    /// "DECFLOAT" both give DecFloatDataType; unknown names give None.
    /// </summary>
    private static DB2ServerFeatures getServerFeature(string feature)
    {
      if (feature.ToUpper().Equals("TIMESTAMP_WITH_TIMEZONE"))
      {
        return DB2ServerFeatures.BigTimestampWithTimeZones;
      }
      if (feature.ToUpper().Equals("DECFLOAT"))
      {
        return DB2ServerFeatures.DecFloatDataType;
      }
      if (feature.ToUpper().Equals("BIGSERIAL_AND_BIGINT"))
      {
        return DB2ServerFeatures.BigIntAndBigSerialDataTypes;
      }
      if (feature.ToUpper().Equals("BINARY"))
      {
        return DB2ServerFeatures.BinaryDataType;
      }
      if (feature.ToUpper().Equals("XML"))
      {
        return DB2ServerFeatures.XMLDataType;
      }
      if (feature.ToUpper().Equals("DEBUGGER_SESSION_MGR"))
      {
        return DB2ServerFeatures.DebuggerSessionManager;
      }
      if (feature.ToUpper().Equals("PROC_DEBUGMODE_DISABLE"))
      {
        return DB2ServerFeatures.DebugDisable;
      }
      return DB2ServerFeatures.None;
    }

    /// <summary>
    /// Wraps a non-blank filter in single quotes without trimming it, so " A" becomes "' A'"; null
    /// or all-blank filters are returned unchanged.
    /// </summary>
    private static string QuoteFilter(string filter)
    {
      if (filter != null && filter.Trim().Length > 0)
      {
        filter = "'" + filter + "'";
      }
      return filter;
    }
    #endregion
  }
  #endregion
}
