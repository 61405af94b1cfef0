/*
 * Base class for a provider in the Visual Studio data tools: it hands out default UI and discovery
 * objects, builds connections, parameters and data adapters through the ADO.NET factory registered
 * under ExtensionName, and merges hierarchy templates into one data view XML document.
 * DeriveResultSets turns a command's text into a schema and routine name and asks the connection's
 * procedures folder for the result set shapes. Shared state is the feature lists and the SQL type
 * name maps; InitializeFeatureList fills them and SignUpFeatureList sets the feature flags. Many
 * virtual members throw NotImplementedException, so a derived provider must override them before
 * callers use them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;
using Microsoft.VisualStudio.Data;
using IBM.Data.Tools;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.ModelExtension.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common {
		public abstract class VSProvider : ExtensionBase 
		{
			#region public properties
			private DbProviderFactory dbFact;
			public DbProviderFactory DbFactory
			{
				get 
				{
					// Each read resolves the factory through DbProviderFactories.GetFactory using
					// ExtensionName as the invariant name, which throws when no provider is
					// registered under that name.
					return DbProviderFactories.GetFactory(ExtensionName);
				}
				set 
				{
					this.dbFact=value;
				}
			}
			#endregion
			#region local properties
			/// <summary>
			/// Derived providers can replace these connection property names; this class itself
			/// never reads them.
			/// </summary>
			private string databaseProp = "database";
			public string DatabaseProperty
			{
				get {return databaseProp;}
				set { this.databaseProp = value;}
			}
			private string userIDProp = "userID";
			public string UserIDProperty
			{
				get {return userIDProp;}
				set 
				{
					this.userIDProp = value;
				}
			}
			private string passwordProp = "Password";
			public string PasswordProperty
			{
				get {return passwordProp;}
				set 
				{
					this.passwordProp = value;
				}
			}
			/// <summary>
			/// These lists start empty. InitializeFeatureList swaps the two feature lists for the
			/// managers' lists and fills the type name maps.
			/// </summary>
			private IBM.Data.Tools.Extension.Common.FeatureList<ProviderFeature> listOfDbFeatures = new IBM.Data.Tools.Extension.Common.FeatureList<ProviderFeature>();
			private IBM.Data.Tools.Extension.Common.FeatureList<ModelFeature>
				listOfModelFeatures = new IBM.Data.Tools.Extension.Common.FeatureList<ModelFeature>();
			private FeatureList<DbType> listOfDataTypeFeatures = new FeatureList<DbType>();
			private ListOfDataTypeInfo listOfDataTypeInfo = new ListOfDataTypeInfo();
			private ListOfDatabaseTypeToDbType listOfDatabaseTypeToDbType = new ListOfDatabaseTypeToDbType();
			private ListOfDatabaseTypeToDbTypeAsObject listOfDatabaseTypeToDbTypeAsObject = new ListOfDatabaseTypeToDbTypeAsObject();
			private ListOfDatabaseTypeToFrameworkType listOfDatabaseTypeToFWType = new ListOfDatabaseTypeToFrameworkType();
			#endregion local properties
			#region ctrs
			protected VSProvider():base(){

			}
			#endregion
			#region Exposed Methods

			//connection time methods
			public virtual Dictionary<string, string> GetListOfLocalDbs()
			{
				// Derived providers that list local databases must override this.
				throw new NotImplementedException();
			}

			//Design time methods
			public virtual DataConnectionUIControl GetAddConnectionUI(VSConnection vsConn)
			{
				// Default add-connection UI, bound to this provider and the given connection.
				return new VSAddConnUIDefault(this, vsConn);
			}
			public virtual DataConnectionPromptDialog GetConnectionPromptDialog( VSConnection vsConn)
			{
				// The default prompt dialog ignores vsConn.
				return new ConnPromptDlg();
			}
			public virtual IRunRoutineUI GetRunRoutineUI(VSConnection vsConn, DataTable dt)
			{
				return new VSRunRoutineUIDefault(vsConn, dt);
			}
			public virtual void CreateProviderToolbars()
			{
				//The base class does nothing
			}
			public virtual VSDiscoveryServers GetDiscoveryServers()
			{
				return new VSDiscoveryServersDefault(this);
			}
			public virtual VSDiscoveryDatabases GetDiscoveryDatabases()
			{
				return new VSDiscoveryDatabasesDefault(this);
			}
			public void CustomizeDataViewXML(out System.Xml.XmlDocument dataViewXml, string toolsOptions)
			{
				// The template document is edited in place: nodes from every temporary hierarchy
				// document are imported into it and returned.
				XmlDocument dataViewXmlOut = MExtensionDesignManager.GetManager().MeHierTemplate;
				XmlNode hiers = dataViewXmlOut.DocumentElement.FirstChild;
				XmlNode children;

				// move to hiers collection in dataviewXmlOut
				while (string.Compare(hiers.Name, "Hierarchies") != 0)
				{
					hiers = hiers.NextSibling;
				}
				XmlNode hiersCollectionNode = hiers;

				// then move to the Children collection of the 1st Hierarchy item
				XmlNode childrenNode = hiers.FirstChild.FirstChild.FirstChild;
				while (string.Compare(childrenNode.Name, "Children") != 0)
				{
					childrenNode = childrenNode.NextSibling;
				}
				if (childrenNode != null)
				{
					foreach(XmlDocument tempHier in MExtensionDesignManager.GetManager().TempHiers)
					{
						children = tempHier.DocumentElement.SelectSingleNode("Children");
						// Starts at the first child of the temp document's Children node and walks
						// its siblings, so every table item is copied, not only the first.
						children = children.FirstChild; /* table item*/
						while (children != null)
						{
							// ImportNode with deep true copies the node and its subtree into the
							// template's owner document; AppendChild would reject a node owned by
							// the temporary document.
							XmlNode importChild = dataViewXmlOut.ImportNode(children, true);
							if (importChild != null)
							{
								childrenNode.AppendChild(importChild);
							}
							children = children.NextSibling;
						}
					}
				}

				// move to the SubHierarchies collection
				XmlNode subHiers = hiersCollectionNode.NextSibling;
				// The search for SubHierarchies starts after the Hierarchies node, so
				// SubHierarchies must come later among the same siblings.
				while ( string.Compare(subHiers.Name, "SubHierarchies") != 0)
				{
					subHiers = subHiers.NextSibling;
				}
				if (subHiers != null)
				{
					foreach(XmlDocument tempHier in MExtensionDesignManager.GetManager().TempHiers)
					{
						XmlNode subHierroot;
						XmlNode importsubHier;
						// the temp hier file may hold more than one sub hier
						subHierroot =  tempHier.DocumentElement.SelectSingleNode("SubHierarchies");
						subHierroot = subHierroot.FirstChild;
						while ( subHierroot != null)
						{
							importsubHier = dataViewXmlOut.ImportNode(subHierroot, true);
							if (importsubHier != null)
							{
								subHiers.AppendChild(importsubHier);
							}
							// move forward
							subHierroot = subHierroot.NextSibling;
						}
					}
				}
				dataViewXml = new XmlDocument();
				// The caller receives the document the template property returned, now carrying
				// the appended nodes; toolsOptions is not used.
				dataViewXml = dataViewXmlOut;

			}
			#endregion Exposed Methods
			#region Hierarchical custmization methods and processmethod
			/// <summary>
			/// Always yields null, so callers get no data object XML from this provider.
			/// </summary>
			public void CustomizeDataObjectXML(out System.Xml.XmlDocument dataViewXml, string toolsOptions)
			{
				// the Navigation/Drill to method is deprecated
				dataViewXml = null;
			}
			#endregion 
			#region ADO.NET / OLEDB methods
			//=====================================================
			// Virtual methods for creation and cloning operations =
			//=====================================================
			public virtual VSConnection CreateConnection(DbConnection dbConnection)
			{
				// DeriveResultSets calls this overload, so a provider that supports result set
				// derivation must override it.
				throw new NotImplementedException();
			}
			public virtual VSConnection CreateConnection(DbConnection dbConnection, FilterInfo filterInfo)
			{
				throw new NotImplementedException();
			}
			public virtual VSConnection CreateConnection(DataConn dataConn)
			{
				VSConnection vsConnRet = null;
				// A null DataConn or a null or empty connection string skips all work and ends in
				// the ArgumentException below.
				if ( dataConn != null && dataConn.ConnString != null  && dataConn.ConnString.Length > 0)
				{
					try
					{
						VSTrace.WriteLineIf (VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "connection info : " + dataConn.ServerPlatform + "_" + dataConn.ServerVersion);
						VsaiDB2Trace.FncData (831,2, "connection info : " + dataConn.ServerPlatform + "_" + dataConn.ServerVersion);
						// The connection comes from the factory, then DataConn sets it up, and the
						// connection manager wraps it for the given server platform and version.
						DbConnection dbConn = DbFactory.CreateConnection();
						if (dbConn != null)
						{
							// Passed by ref, so InitializeDbConnection may replace the factory's
							// connection before the manager sees it.
							dataConn.InitializeDbConnection(ref dbConn);
							vsConnRet = VSConnectionManager.GetManager().GetConnection(dataConn.ServerPlatform, dataConn.ServerVersion, this, dbConn);
							// If the manager returns null, this line throws; the catch below wraps
							// that too.
							vsConnRet.DataConn = dataConn;
						}
						else
						{
							// This is thrown inside the try, so the catch wraps it in a second
							// CreateConnectionException.
							throw new CreateConnectionException("Could not  create DbConnection from ProviderFactory");

						}
					}
					catch (System.Exception CreateConnExcep )
					{
						// The trace prefers the inner exception's message, which usually names the
						// underlying provider error, while the rethrow keeps the whole exception
						// as its inner exception.
						string strMessage = CreateConnExcep.Message;
						if ( CreateConnExcep.InnerException != null)
						{
							strMessage = CreateConnExcep.InnerException.Message;
						}
						VSTrace.WriteLineIf (VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Could not create DbConnection " + strMessage);
						VsaiDB2Trace.FncData (831,3, CreateConnExcep.Message);
						throw new CreateConnectionException("Could not CreateConnection(DataConn)", CreateConnExcep);
					}
				}
				else
				{		
					VsaiDB2Trace.FncData (831,1, "CreateConnection");
					throw new System.ArgumentException("CreateConnection");
				}
				return vsConnRet;
			}
			public virtual DataConn CreateDataConn(DbConnection dbConnection)
			{
				throw new NotImplementedException();
			}
			public virtual VSParameter CreateParameter()
			{
				// The factory parameter is wrapped unconfigured; callers set name, type and value
				// on the wrapper.
				DbParameter dbParameter = DbFactory.CreateParameter();	
				return new VSParameter( dbParameter);
			}
			public virtual void CreateDatabase(string dbName)
			{
				throw new NotImplementedException();
			}
			public virtual void DropDatabase(string dbName)
			{
				throw new NotImplementedException();
			}

			//Execution time methods
			public DataSet DeriveResultSets(DbCommand dbCommand)
			{
				VSTrace.EnterIf (VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
				VsaiDB2Trace.FncEntry (830);
				DataSet dsRes ;
				string spSchema = null;
				string spName = null;
				string spSpecificName = null;
				IBM.Data.Tools.VSCache.Model modelInst = null;
				// The command needs a connection and command text; otherwise an ArgumentException
				// is thrown.
				if (dbCommand != null && dbCommand.Connection != null && dbCommand.CommandText != null)
				{
					dsRes = null;
					VSConnection currVSConn = null;
					try
					{
						// Uses the DbConnection overload, which throws NotImplementedException
						// here; that error is caught below and comes out as a VSProviderException.
						currVSConn = CreateConnection(dbCommand.Connection);
						if (currVSConn != null)
						{
							// The command text is split into identifiers. Two non-empty parts are
							// read as schema and routine name; otherwise a non-empty first part is
							// read as a specific name.
							ArrayList sqlIdentifiers = SQLIdentifierFormatter.ParseUserIdentifiers(dbCommand.CommandText);
							if (sqlIdentifiers != null && sqlIdentifiers.Count > 0)
							{
								if (sqlIdentifiers.Count == 2
									&& sqlIdentifiers[0] != null && sqlIdentifiers[0].ToString().Length > 0
									&& sqlIdentifiers[1] != null && sqlIdentifiers[1].ToString().Length > 0)
								{//schema and routine name
									spSchema = sqlIdentifiers[0].ToString();
									spName = sqlIdentifiers[1].ToString();
									// The specific name is looked up by schema, routine name and
									// the command's parameter count, so overloads are told apart.
									// Example: schema SALES, name GET_ORDERS and 2 parameters
									// return the specific name of the two-parameter overload, or
									// null, in which case GET_ORDERS itself is used.
									spSpecificName = currVSConn.ProceduresFolderProvider.GetSpecificName(spSchema, spName, dbCommand.Parameters.Count);
									if (spSpecificName == null)
									{
										spSpecificName = spName;
									}
								}
								else if (sqlIdentifiers[0] != null && sqlIdentifiers[0].ToString().Length > 0)
								{//specific name only
									spSpecificName = sqlIdentifiers[0].ToString();
									modelInst = IBM.Data.Tools.VSCache.Model.createMaster();
									// A bare specific name carries no schema, so the cache model
									// is asked for the schema that owns it.
									spSchema = modelInst.GetSchemaFromSpcName(spSpecificName, currVSConn);// model spesific lookup of spcname.
									if (spSchema == null)
									{
										// When the model cannot find it, the schema falls back to
										// the connection's user name in upper case, e.g. user
										// db2admin gives schema DB2ADMIN.
										spSchema = currVSConn.DataConn.UserName.ToUpper();
									}
								}
								// If neither branch matched, such as three identifiers or an empty
								// first one, both schema and specific name are still null when
								// passed here.
								dsRes = currVSConn.ProceduresFolderProvider.DeriveResultSetsDS(spSchema, spSpecificName);
							}
						}
					}
					catch (System.Exception ex)
					{
						VSTrace.WriteLineIf (VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "DeriveResultSets failed:" + ex);
						VsaiDB2Trace.FncData (830,2, ex.StackTrace);
						throw new VSProviderException("DeriveResultSets failed:", ex);
					}
					// This check is outside the try, so a null result gives its own
					// VSProviderException, not a wrapped one. A null or empty identifier list, or
					// a null connection, also ends here.
					if (dsRes != null)
					{
						VSTrace.WriteLineIf (VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo, dsRes.Tables.Count.ToString());
						VSTrace.ExitIf (VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
						VsaiDB2Trace.FncData (830,4, dsRes.Tables.Count.ToString());
						return dsRes;
					}
					else
					{		
						VSTrace.WriteLineIf (VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "DeriveResultSets returned null");
						VsaiDB2Trace.FncData (830,3, "DeriveResultSets returned null");
						throw new VSProviderException("DeriveResultSets returned null");
					}
				}
				else
				{
					VSTrace.WriteLineIf (VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: VSProvider.DeriveResultSets");
					VsaiDB2Trace.FncData (830,1, "DeriveResultSets");
					throw new System.ArgumentException("DeriveResultSets");
				}

			}
			/// <summary>
			/// Default leaves vsCmd unchanged; ref lets an override fill or replace the command's
			/// parameters.
			/// </summary>
			public virtual void DeriveParameters(ref VSCommand vsCmd)
			{
				//base class ViSIM no work to do
			}

			//Exception handling methods
			public virtual bool IsPasswordError(System.Exception dbExp)
			{
				//by default the provider does not handler the password exception
				return false;
			}
			/// <summary>
			/// Default reports that the exception is not a database error and gives no message.
			/// </summary>
			public virtual bool IsDbException(System.Exception dbExp, out string dbMessage)
			{
				//by default the provider does not handle the db exception
				dbMessage = null;
				return false;
			}
			//Naming handling methods
			public virtual void SetQuoteIgnore()
			{
				//base class ViSIM no work to do
			}
			public virtual void SetQuoteInclude()
			{
				//base class ViSIM no work to do
			}
			/// <summary>
			/// The four CreateDASet methods must be overridden by providers that build adapters
			/// with generated commands.
			/// </summary>
			public virtual VSDataAdapter CreateDASetAllCommands(VSCommand vsSelectCommand)
			{
				throw new NotImplementedException();
			}
			public virtual VSDataAdapter CreateDASetInsertCommand(VSCommand vsSelectCommand)
			{
				throw new NotImplementedException();
			}
			public virtual VSDataAdapter CreateDASetDeleteCommand(VSCommand vsSelectCommand)
			{
				throw new NotImplementedException();
			}
			public virtual VSDataAdapter CreateDASetUpdateCommand(VSCommand vsSelectCommand)
			{
				throw new NotImplementedException();
			}
			/// <summary>
			/// vsSelectCommand must not be null; its underlying DbCommand becomes the adapter's
			/// select command, and the adapter is wrapped together with this provider.
			/// </summary>
			public virtual VSDataAdapter CreateDataAdapter(VSCommand vsSelectCommand)
			{
				DbDataAdapter dbDataAdapt = DbFactory.CreateDataAdapter();
				dbDataAdapt.SelectCommand = vsSelectCommand.DbCommandInst;
				return new VSDataAdapter(dbDataAdapt, this);
			}

			public virtual DbConnection CreateDbConnection()
			{
				return DbFactory.CreateConnection();
			}

			public virtual DbType ConvertToDbType(string dbType)
			{
				throw new NotImplementedException();
			}

			/// <summary>
			/// Maps a catalog direction string to an ADO.NET direction, ignoring case. Besides
			/// RETURN, IN, OUT and INOUT, the single letters C and R give ReturnValue and P gives
			/// Input; for example "inout" gives InputOutput.
			/// </summary>
			public virtual System.Data.ParameterDirection GetParamDirectionFromDatabaseStr(string databaseDirection)
			{
				// This starting value is never returned as-is: each branch below assigns a
				// direction or throws.
				System.Data.ParameterDirection parmDirection = ParameterDirection.ReturnValue;
				if(databaseDirection != null && databaseDirection.Length > 0)
				{
					if(string.Compare("RETURN", databaseDirection, true) == 0)
					{
						parmDirection = System.Data.ParameterDirection.ReturnValue;
					}
					else if(string.Compare("IN", databaseDirection, true) == 0)
					{
						parmDirection = System.Data.ParameterDirection.Input;
					}
					else if(string.Compare("OUT", databaseDirection, true) == 0)
					{
						parmDirection = System.Data.ParameterDirection.Output;
					}
					else if(string.Compare("INOUT", databaseDirection, true) == 0)
					{
						parmDirection = System.Data.ParameterDirection.InputOutput;
					}
					else if(string.Compare("C", databaseDirection, true) == 0)
					{
						parmDirection = System.Data.ParameterDirection.ReturnValue;
					}
					else if(string.Compare("R", databaseDirection, true) == 0)
					{
						parmDirection = System.Data.ParameterDirection.ReturnValue;
					}
					else if(string.Compare("P", databaseDirection, true) == 0)
					{
						parmDirection = System.Data.ParameterDirection.Input;
					}
					else
					{
						// An unknown code throws VSConnectionException, while a null or empty
						// string throws ArgumentException.
						throw new VSConnectionException("Parameter Direction not recognized");
					}
				}
				else
				{
					throw new ArgumentException("GetParamDirectionFromDatabaseStr");
				}			
				return parmDirection;
			}

			#endregion ADO.NET methods
			#region properties

			public bool IsFeatureSupported(ProviderFeature feature)
			{
				// Checks only the provider feature list; model features are kept in
				// ListOfModelFeatures and not consulted here.
				return IsFeatureSupported(listOfDbFeatures, feature);
			}
			#endregion
			#region lists 
			public FeatureList<ProviderFeature> ListOfFeatures
			{
				get{return this.listOfDbFeatures;}
				set{this.listOfDbFeatures =value;}
			}
			public FeatureList<ModelFeature> ListOfModelFeatures
			{
				get{return this.listOfModelFeatures;}
				set{this.listOfModelFeatures =value;}
			}
			public FeatureList<DbType> ListOfDataTypeFeatures
			{
				get{return this.listOfDataTypeFeatures;}
				set{this.listOfDataTypeFeatures =value;}
			}
			public ListOfDataTypeInfo ListOfDataTypeInfoInst
			{
				get{return this.listOfDataTypeInfo;}
				set{this.listOfDataTypeInfo =value;}
			}
			public ListOfDatabaseTypeToDbType ListOfDatabaseTypeToDbTypeInst
			{
				get{return this.listOfDatabaseTypeToDbType;}
				set{this.listOfDatabaseTypeToDbType =value;}
			}
			public ListOfDatabaseTypeToDbTypeAsObject ListOfDatabaseTypeToDbTypeAsObjectInst
			{
				get{return this.listOfDatabaseTypeToDbTypeAsObject;}
				set{this.listOfDatabaseTypeToDbTypeAsObject =value;}
			}
			public ListOfDatabaseTypeToFrameworkType ListOfDatabaseTypeToFWTypeInst
			{
				get{return this.listOfDatabaseTypeToFWType;}
				set{this.listOfDatabaseTypeToFWType =value;}
			}

			#endregion
			#region other method overrides 
			/// <summary>
			/// The two feature lists assigned here replace the empty defaults created in the field
			/// initializers.
			/// </summary>
			protected override void InitializeFeatureList ()
			{
				ListOfModelFeatures= MExtensionManager.GetManager().GetSupportedFeatures();
				ListOfFeatures = ProviderManager.GetManager().getFeatures();

				//Initialize the DB data type (the sql type mapping)

				// The list has both type name and type name synonims. I.E
				//-->   for type   "CHARACTER"        Return  "System.String"
				//                        "CHAR"    Return  "System.String" same as the above
				//-->   for type   "TIME"             Return  "DateTime"
				//                           "TIMESTAMP"  Return  "DateTime" same as the above
				//
				// As a result we will have two types for each SQL type an we can lookup  
				// for given SQL type using either the type name of the synonims.
				listOfDatabaseTypeToDbType.Add ( "CHAR" ,  DbType.String);
				listOfDatabaseTypeToDbType.Add ( "CHARACTER" ,  DbType.String);
				listOfDatabaseTypeToDbType.Add ( "CHARACTER VARYING" , DbType.String );
				listOfDatabaseTypeToDbType.Add ( "VARCHAR" , DbType.String );
				listOfDatabaseTypeToDbType.Add ( "CLOB" , DbType.String ); 
				listOfDatabaseTypeToDbType.Add ( "DATE" , DbType.Date);
				listOfDatabaseTypeToDbType.Add ( "TIME" , DbType.DateTime);
				listOfDatabaseTypeToDbType.Add ( "TIMESTAMP" , DbType.DateTime);
				// Timestamp with time zone is keyed by a shared constant, not a literal, and maps
				// to DateTimeOffset in both maps.
				listOfDatabaseTypeToDbType.Add ( VSDataType.SQL_TYPE_TIMESTAMP_WITH_TIMEZONE , DbType.DateTimeOffset);
				listOfDatabaseTypeToDbType.Add ( "INTEGER" , DbType.Int32); 
				listOfDatabaseTypeToDbType.Add ( "SMALLINT" , DbType.Int16);
				listOfDatabaseTypeToDbType.Add ( "DECIMAL" , DbType.Decimal); 
				listOfDatabaseTypeToDbType.Add ( "DOUBLE" , DbType.Double);
				listOfDatabaseTypeToDbType.Add ( "DOUBLE PRECISION" ,  DbType.Double);
				listOfDatabaseTypeToDbType.Add ( "GRAPHIC" , DbType.Binary);
				listOfDatabaseTypeToDbType.Add ( "GRAPHIC VARYING" , DbType.Binary);
				listOfDatabaseTypeToDbType.Add ( "REAL" , DbType.Single);
				listOfDatabaseTypeToDbType.Add ( "BLOB" ,  DbType.Binary);

				// This framework type map has fewer keys than the DbType map: CHAR, CHARACTER
				// VARYING, DOUBLE PRECISION and the GRAPHIC types are absent, and SINGLE is
				// present only here.
				listOfDatabaseTypeToFWType.Add ( "CHARACTER" , "System.String");
				listOfDatabaseTypeToFWType.Add ( "VARCHAR" , "System.String"); 
				listOfDatabaseTypeToFWType.Add ( "CLOB" , "System.String"); 
				listOfDatabaseTypeToFWType.Add ( "DATE" , "System.DateTime");
				listOfDatabaseTypeToFWType.Add ( "TIMESTAMP" , "System.DateTime");
				listOfDatabaseTypeToFWType.Add ( VSDataType.SQL_TYPE_TIMESTAMP_WITH_TIMEZONE , "System.DateTimeOffset");
				// Unlike the DbType map, where TIME becomes DbType.DateTime, the framework type
				// for TIME is System.TimeSpan.
				listOfDatabaseTypeToFWType.Add ( "TIME" , "System.TimeSpan");   
				listOfDatabaseTypeToFWType.Add ( "INTEGER" , "System.Int32");
				listOfDatabaseTypeToFWType.Add ( "SMALLINT" , "System.Int16");
				listOfDatabaseTypeToFWType.Add ( "DECIMAL" ,"System.Decimal");
				listOfDatabaseTypeToFWType.Add ( "DOUBLE" , "System.Double");
				listOfDatabaseTypeToFWType.Add ( "REAL" , "System.Single");
				listOfDatabaseTypeToFWType.Add ( "SINGLE" , "System.Single");
				listOfDatabaseTypeToFWType.Add ( "BLOB" ,  "System.Byte[]");
			}
			#endregion
			#region Feature (supported or not) related code
			/// <summary>
			/// The base sign-up runs first; the calls below then mark which model and provider
			/// features this provider declares Supported or NotSupported.
			/// </summary>
			public override void  SignUpFeatureList()
			{
				base.SignUpFeatureList ();
				
				// Tables, views, procedures, functions and XML schemas are marked supported at the
				// model level; connection, schema, tablespace and privilege nodes are not.
				ListOfModelFeatures.SetFeature(ModelFeature.Tables, SupportEnum.Supported);
                ListOfModelFeatures.SetFeature(ModelFeature.Views, SupportEnum.Supported);
                ListOfModelFeatures.SetFeature(ModelFeature.Procedures, SupportEnum.Supported);
                ListOfModelFeatures.SetFeature(ModelFeature.Functions, SupportEnum.Supported);
                ListOfModelFeatures.SetFeature(ModelFeature.Connection, SupportEnum.NotSupported);
                ListOfModelFeatures.SetFeature(ModelFeature.Schema, SupportEnum.NotSupported);
                ListOfModelFeatures.SetFeature(ModelFeature.Tablespaces, SupportEnum.NotSupported);
                ListOfModelFeatures.SetFeature(ModelFeature.XmlSchemas, SupportEnum.Supported);
                ListOfModelFeatures.SetFeature(ModelFeature.Priviledge_User, SupportEnum.NotSupported);
                ListOfModelFeatures.SetFeature(ModelFeature.Priviledge_Group, SupportEnum.NotSupported);

				// Provider-level features such as discovery, keys, constraints, routine execution
				// and tools options are all marked supported.
				ListOfFeatures.SetFeature(ProviderFeature.Discovery, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.CurrentSchema, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.Index, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.Trigger, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.Schema, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.Filter, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.UniqueKey, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.ForeignKey, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.PrimaryKey, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.CheckConstraint, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.PrimaryKey, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.XmlSchemas, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.Tablespaces, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.Authorization, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.Execute_SP, SupportEnum.Supported);
				ListOfFeatures.SetFeature(ProviderFeature.ToolsOption, SupportEnum.Supported);
			}
			#endregion

			#region Methods added to support deploy of web services for iseries.
			/// <summary>
			/// The web service deploy helpers are no-ops here; a provider that supports deployment
			/// overrides them to put the DADX name, content, group or password into vsCmd's
			/// parameters.
			/// </summary>
			public virtual void SetupParams_IBMWSDeploy(string dadxFileName, string dadxContent, VSConnection vsConn,  ref VSCommand vsCmd)
			{
				//base class ViSIM no work to do
			}
			public virtual void SetupParams_IBMWSDelete(string group, string fileName, VSConnection vsConn, ref VSCommand vsCmd)
			{
				//base class ViSIM no work to do
			}
			
			public virtual void SetupParams_IBMWSRedeploy(string dadxFileName, string dadxContent, string group, VSConnection vsConn,  ref VSCommand vsCmd)
			{
				//base class ViSIM no work to do
			}
			public virtual void SetupParams_IBMWSUpdatePwd(string group, string pwd, VSConnection vsConn, ref VSCommand vsCmd)
			{
				//base class ViSIM no work to do
			}
			public virtual void SetupParams_IBMWSStopApp(ref VSCommand vsCmd)
			{
				//base class ViSIM no work to do
			}
			public virtual void SetupParams_IBMWSStartApp(ref VSCommand vsCmd)
			{
				//base class ViSIM no work to do
			}
			#endregion

            /// <summary>
            /// The four capability queries below throw until a derived provider overrides them, so
            /// callers must not rely on them for this base class.
            /// </summary>
            public virtual bool DbEnumerationSupport()
            {
                throw new NotImplementedException();
            }

            public virtual bool DbDirectConnectSupport()
            {
                throw new NotImplementedException();
            }

            public virtual bool DbDiscoverySupport()
            {
                throw new NotImplementedException();
            }

            public virtual bool DbCreateDropDbSupport()
            {
                throw new NotImplementedException();
            }

			/// <summary>
			/// Derived providers override this to test a connection string and report the error
			/// text through errString.
			/// </summary>
			public virtual bool TestConn(string connStr, out string errString)
			{
				throw new NotImplementedException();
			}
		}
}
