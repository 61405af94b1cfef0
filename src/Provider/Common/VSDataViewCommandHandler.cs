/*
 * Decides, for each context-menu command on the data view tree, whether it is visible, supported
 * and enabled, and which label it shows; it also passes executed commands on to the extension
 * factory and clears a connection's cache entry when the site changes. GetCommandStatus reads the
 * connection support (provider invariant name, assembly name, platform name and version, server
 * type), the server version of the locked provider connection, whether a DTE instance exists, and
 * node properties such as LANGUAGE, ORIGIN, Module, TYPE and DEBUGMODE. It combines these through
 * the private predicate helpers. The DataViewHierarchyAccessor inherited from the base class is
 * the state every member works through. The provider connection is locked for the length of one
 * status query and unlocked in its finally block.
 */
using System;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.OLE.Interop;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.ModelExtension.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// Sealed handler: the base class calls GetCommandStatus to build menus and calls
	/// ExecuteCommand when a command is chosen.
	/// </summary>
	public sealed class VSDataViewCommandHandler : DataViewCommandHandler{
		public VSDataViewCommandHandler():base(){
		}

		/// <summary>
		/// Runs its cache cleanup only when Site is null at entry; with a site already set it
		/// returns without calling the base method.
		/// </summary>
		protected override void OnSiteChanged(EventArgs e)
		{
			if ( base.Site != null )
				return;

			base.OnSiteChanged(e);
			DataViewHierarchyAccessor hier = this.DataViewHierarchyAccessor;
			if(hier == null )
				throw new VSProviderException("DataViewHierarchyAccessor is null");

			string aString = string.Empty;

			// The raw connection string is the cache key, so it is passed unchanged to the cache;
			// only the copy written to traces is masked.
			VSConnectionSupport cs = hier.Connection.ConnectionSupport as VSConnectionSupport;

			aString = cs.ConnectionString;
			string traceString = MaskConnectionString(aString);
			try{
				// The second argument of FncData (1, 2 or 3) tells which outcome was traced:
				// removed, skipped because isSEDataToolOnly is true, or failed.
				if ( !VSServiceProvider.isSEDataToolOnly() ){
					IBM.Data.Tools.VSCache.Model.createMaster().RemoveVSConnectionUsingConnStr(aString);
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, traceString + " REMOVED from cache");
					VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDataViewCommandHandler_OnSiteChanged, 1, traceString + " removed from cache");
				}else{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, traceString + " not removed from cache");
					VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDataViewCommandHandler_OnSiteChanged, 2, traceString + " not removed from cache");
				}
			}
			catch(Exception ex)
			{
				// A failure while removing from the cache is traced with its message and
				// swallowed, so it never escapes the site change.
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, traceString + " not removed from cache");
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSDataViewCommandHandler_OnSiteChanged, 3, traceString + " not removed from cache: " + ex.Message);
			}
		}

		/// <summary>
		/// Parses the string with DbConnectionStringBuilder, whose key lookup ignores case, and
		/// overwrites the value of any "password" or "pwd" key with asterisks. For example,
		/// "Database=D;Pwd=abc" comes back with its pwd value replaced. A string the builder cannot
		/// parse raises ArgumentException, and the result is then empty rather than the raw text.
		/// </summary>
		private static string MaskConnectionString(string connectionString){
			try{
				DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
				builder.ConnectionString = connectionString;
				foreach ( string key in new string[] { "password", "pwd" } ){
					if ( builder.ContainsKey(key) )
						builder[key] = "*****";
				}
				return builder.ConnectionString;
			}catch ( ArgumentException ){
				return string.Empty;
			}
		}

		/// <summary>
		/// Always returns null. Any exception, including the one for a null hierarchy accessor, is
		/// rethrown as InvokeExtensionCommandException, with the command id in the message and the
		/// original as the inner exception.
		/// </summary>
		public override object ExecuteCommand(int itemId, OleCommand command, OleCommandExecutionOption executionOption, object arguments){
			object retObj = null;
			Guid groupGuid = command.GroupGuid;
			int id = command.CommandId;
			DataViewHierarchyAccessor hier;

			try
			{
				hier = this.DataViewHierarchyAccessor;
				if(hier == null )
					throw new InvokeExtensionCommandException("DataViewHierarchyAccessor is null");

				// The hierarchy is stored on the factory before the command reaches the extension
				// handlers, which add nodes to the tree through it.
				ModelExtension.Common.MExtensionFactory.lastHierarchy = hier;

				// Only the numeric command id is passed on, not the group GUID, so dispatch
				// depends on the id alone.
				ModelExtension.Common.MExtensionFactory.InvokeCommandHandler(hier, itemId, id);
			}
			catch(Exception exc)
			{
				throw new InvokeExtensionCommandException("Could not invoke command:" + id.ToString(), exc);
			}
			return retObj;
		}
        /// <summary>
        /// Wraps the plain DbConnection in the VSConnection built by the provider for the
        /// connection's invariant name, then lets DebugLaunch fill both flags. GetCommandStatus
        /// calls it only for routines on servers reporting major version 8.
        /// </summary>
        public void QueryStatusDebug(VSConnectionSupport connSupport, System.Data.Common.DbConnection connection, string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled)
        {
            visible = enabled = false;
			VSProviderFactory factory = new VSProviderFactory();
			VSConnection vsConn = factory.CreateProvider(connSupport.InvariantName).CreateConnection(connection);
			DebugLaunch.QueryStatusDebug(vsConn,procedureName,procedureSchema,specificName, out visible, out enabled);
        }

        /// <summary>
        /// Same wrapping as QueryStatusDebug, but DebugLaunch receives the connection's
        /// ProceduresFolderProvider and uses the unified debugger check.
        /// </summary>
        public void QueryStatusLaunchUnifiedDebugger(VSConnectionSupport connSupport, System.Data.Common.DbConnection connection, string procedureName, string procedureSchema, string specificName, out bool visible, out bool enabled)
        {
            visible = enabled = false;
            VSProviderFactory factory = new VSProviderFactory();
            VSConnection vsConn = factory.CreateProvider(connSupport.InvariantName).CreateConnection(connection);
            DebugLaunch.QueryStatusLaunchUnifiedDebugger(vsConn.ProceduresFolderProvider, procedureName, procedureSchema, specificName, out visible, out enabled);
        }
        #region overrides

		/// <summary>
		/// Fills status in three passes: a reset, a per-id switch that sets Visible and Enabled,
		/// and a second switch that sets Text. Between the two switches, one provider and assembly
		/// combination hides the command completely. Any exception after the group check is
		/// swallowed, so the caller gets whatever was set up to that point.
		/// </summary>
		public override OleCommandStatus GetCommandStatus(int[] itemIds, OleCommand command, OleCommandTextType textType, OleCommandStatus status){
			System.Guid groupGuid = command.GroupGuid;
			int id = command.CommandId;
			DataViewHierarchyAccessor hier = this.DataViewHierarchyAccessor;
			DbConnection conn = null;
			VSConnectionSupport cs;
			String provider, // the ADO.NET Data Provider invariant name, 
			  assemblyName, // the ADO.NET Data Provider assembly name,
				dbPlatformName, // 'DB2/AIX64, DB2/LINUXX8664', 'DB2/LINUXZ64', DB2/6000, DB2/LINUX, DB2/HPUX, DB2/SUN, DB2/WINNT,  
				dbPlatformVersion, // '06.01.0000'
				serverType; //  (from the connectionsupport)

			// Only the package command set and the one literal GUID are accepted. This check runs
			// before the try block, so the exception it throws reaches the caller.
			if ( !groupGuid.Equals(DMVSCommon.guidDB2VSPackageCmdSet)
				&& !groupGuid.Equals(new Guid("{501822e5-b5af-11d0-b4dc-00a0c91506ef}")) ){
				throw new SetStatusException("cmdGroup unsupported? - " + groupGuid.ToString());
			}

			try{
				try{
					if ( hier == null ){
						throw new SetStatusException("DataViewHierarchyAccessor is null");
					}

					cs = hier.Connection.ConnectionSupport as VSConnectionSupport;
					provider = cs.InvariantName;
					// GetLockedProviderObject(-1) locks the provider connection; the finally block
					// releases it only when a DbConnection came back. Read ServerVersion on conn
					// only while the lock is held.
					conn = hier.Connection.GetLockedProviderObject(-1) as DbConnection;
					assemblyName = cs.AssemblyName;
					dbPlatformName = cs.DbPlatformName;
					dbPlatformVersion = cs.DbPlatformVersion;
					serverType = cs.ServerType;

					// Reset defaults: a case that sets only one flag leaves the other at false.
					// For example, case 1408 with DEBUGMODE "1" stays invisible and disabled, and
					// case 2320 stays hidden.
					status.Visible = false;
					status.Supported = true;
					status.Enabled = false;

					int major = 0, minor = 0;

					switch ( id ){
						case 517:
						case 544:
						case 549:
						case 773:
						case 800:
						case 1029:
						case 1120:
						case 1541:
							// Shown and enabled unless IsNotInformixServer rules out the platform,
							// provider or assembly.
							if ( IsNotInformixServer(dbPlatformName, provider, assemblyName) ){
								status.Visible = true;
								status.Enabled = true;
							}else{
								status.Visible = false;
								status.Enabled = false;
							}
							break;

						case 530:
						case 560:
						case 576:
						case 592:
						case 640:
						case 896:
						case 1175:
							// Only the first selected item decides visibility; a node whose TYPE
							// is "N" hides the command.
							status.Visible = IsNotNickname(hier, itemIds[0]);
							status.Enabled = true;
							break;

						case 608:
						case 864:
						case 1152:
						case 1632:
							status.Visible = true;
							status.Enabled = true;
							break;

						case 624:
						case 880:
						case 1168:
						case 1648:
							// With no connection, Visible stays false from the reset but Enabled
							// becomes true. The DbConnectionStringBuilder indexer throws when the
							// "server" key is missing, and the catch then hides the command.
							if ( conn != null ){
								DbConnectionStringBuilder cb = new DbConnectionStringBuilder();
								cb.ConnectionString = conn.ConnectionString;
								string aserver = null;
								try{
									aserver = cb["server"].ToString();
									if ( aserver != null && aserver.Length != 0
										&& IsNotInformixServer(dbPlatformName, provider, assemblyName) ){
										status.Visible = IsLuwV91OrEarlier(conn, dbPlatformName);
									}else{
										status.Visible = false;
									}
								}catch{
									status.Visible = false;
								}
							}
							status.Enabled = true;
							break;

						case 609:
						case 865:
							// Without a DTE instance these commands are hidden. With one, both
							// flags follow IsLuwAtLeastV95; for example, version 9.5 on a platform
							// containing "DB2/" shows them and 9.1 hides them.
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = false;
								status.Enabled = false;
							}else{
								status.Visible = IsLuwAtLeastV95(conn, dbPlatformName);
								status.Enabled = IsLuwAtLeastV95(conn, dbPlatformName);
							}
							break;

						case 1153:
							status.Visible = IsLuwAtLeastV95(conn, dbPlatformName);
							status.Enabled = IsLuwAtLeastV95(conn, dbPlatformName);
							break;

						case 1633:
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = true;
								status.Enabled = true;
							}else{
								status.Visible = IsLuwAtLeastV95(conn, dbPlatformName);
								status.Enabled = IsLuwAtLeastV95(conn, dbPlatformName);
							}
							break;

						case 1031:
						case 1542:
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = false;
								status.Enabled = false;
							}else{
								// Shown only for major versions 8 and 9 on a "UW" or "DB2/"
								// platform; version 10 hides them. Case 1543 below accepts any
								// major version from 8 up.
								UIUtilities.getDBMajorMinorVersion(conn.ServerVersion, out major, out minor);
								if ( (string.Compare(dbPlatformName, "UW", true) == 0 || dbPlatformName.IndexOf("DB2/") > -1)
									&& (major == 8 || major == 9) ){
									status.Visible = true;
									status.Enabled = true;
								}else{
									status.Visible = false;
									status.Enabled = false;
								}
							}
							break;

						case 1543:
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = false;
								status.Enabled = false;
							}else{
								UIUtilities.getDBMajorMinorVersion(conn.ServerVersion, out major, out minor);
								if ( (string.Compare(dbPlatformName, "UW", true) == 0 || dbPlatformName.IndexOf("DB2/") > -1)
									&& major >= 8 ){
									status.Visible = true;
									status.Enabled = true;
								}else{
									status.Visible = false;
									status.Enabled = false;
								}
							}
							break;

						// The reverse of the 9.5 check: shown when no DTE exists or the server is
						// below 9.5. For example, 9.1 shows them and 9.7 hides them.
						case 1280:
						case 1317:
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = true;
								status.Enabled = true;
							}else if ( IsLuwAtLeastV95(conn, dbPlatformName) ){
								status.Visible = false;
								status.Enabled = false;
							}else{
								status.Visible = true;
								status.Enabled = true;
							}
							break;

						case 1318:
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = false;
								status.Enabled = false;
							}else if ( string.Compare(dbPlatformName, "UW", true) == 0 || dbPlatformName.IndexOf("DB2/") > -1 ){
								status.Visible = IsLuwAtLeastV95(conn, dbPlatformName);
								status.Enabled = IsLuwAtLeastV95(conn, dbPlatformName);
							}else{
								status.Visible = false;
								status.Enabled = false;
							}
							break;

						case 1344:
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = true;
								status.Enabled = true;
							}else if ( IsLuwAtLeastV95(conn, dbPlatformName) ){
								status.Visible = false;
								status.Enabled = false;
							}else if ( ((string)hier.GetObjectProperty(itemIds[0], "Id")).Equals("") ){
								status.Visible = true;
								status.Enabled = true;
							}else{
								status.Visible = false;
								status.Enabled = false;
							}
							break;

						case 1377:
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = false;
								status.Enabled = false;
							}else if ( (string.Compare(dbPlatformName, "UW", true) == 0 || dbPlatformName.IndexOf("DB2/") > -1)
								&& !((string)hier.GetObjectProperty(itemIds[0], "Id")).Equals("") ){
								status.Visible = true;
								status.Enabled = true;
							}else{
								status.Visible = false;
								status.Enabled = false;
							}
							break;

						case 1408:
							// DEBUGMODE "0" shows this command and "1" shows case 1410, so at most
							// one of the pair is visible on a node.
							if ( GetStringProperty(hier, itemIds[0], "DEBUGMODE").Equals("0") ){
								status.Visible = true;
								status.Enabled = true;
							}else{
								status.Visible = false;
							}
							break;

						case 1410:
							if ( GetStringProperty(hier, itemIds[0], "DEBUGMODE").Equals("1") ){
								status.Visible = true;
								status.Enabled = true;
							}else{
								status.Visible = false;
							}
							break;

						case 1040: {
							// Enabled only when a DTE exists and its debugger is in design mode,
							// that is, not running or broken into a debug session. The command is
							// always visible.
							bool debuggerIdle = false;
							if ( VSServiceProvider.DteInst != null
								&& VSServiceProvider.DteInst.Debugger.CurrentMode == EnvDTE.dbgDebugMode.dbgDesignMode ){
								debuggerIdle = true;
							}
							status.Enabled = debuggerIdle;
							status.Visible = true;
							break;
						}

						case 1042:
						case 1088:
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = false;
							}else{
								status.Visible = IsSqlOrSplRoutine(hier, itemIds[0]);
							}
							status.Enabled = true;
							break;

						case 1136:
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = false;
							}else{
								status.Visible = IsSqlOrSplRoutine(hier, itemIds[0]);
							}
							status.Enabled = IsNotModuleRoutine(hier, itemIds[0]);
							break;

						case 1169:
						case 1174:
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = false;
							}else{
								status.Visible = IsSqlOrSplRoutine(hier, itemIds[0]);
							}
							// The ORIGIN check runs only after the language check passed, so a
							// node must be an SQL or SPL routine and have ORIGIN "N".
							if ( status.Visible ){
								status.Visible = !IsOriginOtherThanN(hier, itemIds[0]);
							}
							status.Enabled = true;
							break;

						case 1105:
						case 1106:
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = false;
							}else{
								status.Visible = IsSqlOrSplRoutine(hier, itemIds[0]);
							}
							if ( status.Visible ){
								status.Visible = !IsOriginOtherThanN(hier, itemIds[0]);
							}
							if ( status.Visible ){
								// One case body serves both ids: 1105 needs DEBUGMODE "0" and 1106
								// needs "1".
								status.Visible = GetStringProperty(hier, itemIds[0], "DEBUGMODE").Equals(id == 1105 ? "0" : "1");
							}
							status.Enabled = true;
							break;

						case 1104:
							// Any failure, such as a null conn or a non-string property, is
							// swallowed here; the flags keep the values set before the failure.
							try{
								if ( VSServiceProvider.DteInst == null ){
									status.Visible = false;
								}else{
									status.Visible = IsSqlOrSplRoutine(hier, itemIds[0]);
								}
								if ( status.Visible ){
									bool processTypeSupported = false, processVersionSupported = false;
									string QuerySchema = (string)hier.GetObjectProperty(itemIds[0], "Schema");
									string QuerySpecificName = (string)hier.GetObjectProperty(itemIds[0], "SpecificName");
									UIUtilities.getDBMajorMinorVersion(conn.ServerVersion, out major, out minor);
									// The branches are tried in order: a server type containing
									// "DB2" is routed by major version alone. Version 8 uses
									// QueryStatusDebug, and 9 or later uses the unified debugger
									// with the schema extended by the module name. The other
									// servers need 11.70 or later (11.50 fails, 12.1 passes), or
									// for "AS" 5.4 or any major from 6 up (5.3 fails).
									if ( serverType.IndexOf("DB2") > -1 ){
										if ( major == 8 ){
											QueryStatusDebug( cs, conn, hier.GetNodeName(itemIds[0]), QuerySchema, QuerySpecificName, out processTypeSupported, out processVersionSupported);
										}else if ( major >= 9 ){
											QuerySchema = FncQuerySchemaModuleAppend(QuerySchema, hier, itemIds[0]);
											QueryStatusLaunchUnifiedDebugger(cs, conn, hier.GetNodeName(itemIds[0]), QuerySchema, QuerySpecificName, out processTypeSupported, out processVersionSupported);
										}
									}else if ( serverType.IndexOf("IDS") > -1
										&& (major > 11 || (major == 11 && minor >= 70)) ){
										QueryStatusLaunchUnifiedDebugger(cs, conn, (string)hier.GetObjectProperty(itemIds[0], "SIGNATURE"), QuerySchema, QuerySpecificName, out processTypeSupported, out processVersionSupported);
									}else if ( serverType.Trim().Length == 0
										&& provider.Equals("IBM.Data.Informix")
										&& (major > 11 || (major == 11 && minor >= 70)) ){
										QueryStatusLaunchUnifiedDebugger(cs, conn, (string)hier.GetObjectProperty(itemIds[0], "SIGNATURE"), QuerySchema, QuerySpecificName, out processTypeSupported, out processVersionSupported);
									}else if ( serverType.IndexOf("AS") > -1
										&& ((major == 5 && minor == 4) || major >= 6) ){
										QueryStatusLaunchUnifiedDebugger(cs, conn, hier.GetNodeName(itemIds[0]), QuerySchema, QuerySpecificName, out processTypeSupported, out processVersionSupported);
									}else{
										processTypeSupported = false;
										processVersionSupported = false;
									}
									// Visible follows the type result. Enabled is set only when
									// the version result is true, and otherwise stays false from
									// the reset.
									status.Visible = processTypeSupported;
									if ( processVersionSupported ){
										status.Enabled = IsNotModuleRoutine(hier, itemIds[0]);
									}
								}
							}catch{
							}
							break;

						case 1170:
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = false;
							}else if ( (dbPlatformName == "OS390" || dbPlatformName == "DB2")
								&& !dbPlatformVersion.Equals("DB_VERSION_6")
								&& !dbPlatformVersion.StartsWith("06") ){
								// Shown only on "OS390" or "DB2" platforms whose version is
								// neither "DB_VERSION_6" nor starts with "06", and then only for
								// SQL or SPL routines.
								status.Visible = true;
							}else{
								status.Visible = false;
							}
							if ( status.Visible ){
								status.Visible = IsSqlOrSplRoutine(hier, itemIds[0]);
							}
							status.Enabled = true;
							break;

						case 1554:
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = false;
							}else{
								status.Visible = IsSqlSplOrOledbRoutine(hier, itemIds[0]);
							}
							status.Enabled = true;
							break;

						case 1600:
						case 1616:
							if ( VSServiceProvider.DteInst == null ){
								status.Visible = false;
							}else{
								status.Visible = IsSqlOrSplRoutine(hier, itemIds[0]) && ContainsSqlIsNotC(hier, itemIds[0]);
							}
							if ( id == 1600 ){
								status.Enabled = true;
							}else{
								status.Enabled = IsNotModuleRoutine(hier, itemIds[0]);
							}
							break;

						case 2048:
						case 2304:
							try{
								// If the provider cannot be created or queried, the catch shows
								// and enables the command instead of hiding it.
								VSProvider vsProvider = new VSProviderFactory().CreateProvider(provider);
								if ( vsProvider.DbCreateDropDbSupport() ){
									status.Visible = true;
									status.Supported = true;
									status.Enabled = true;
								}else{
									status.Visible = false;
								}
							}catch{
								status.Visible = true;
								status.Supported = true;
								status.Enabled = true;
							}
							break;

						case 2320:
							status.Enabled = false;
							break;

						// Ids not listed above get visible, supported and enabled.
						default:
							status.Visible = true;
							status.Supported = true;
							status.Enabled = true;
							break;
					}

					// This check runs after the first switch, so for this provider and assembly
					// pair it overrides every case, including the default.
					if ( provider == "IBM.Data.Informix" && assemblyName.Trim().Equals("IfxProvider") ){
						HideCommand(id, command, textType, status, conn);
					}

					// Labels are loaded only for the listed ids; other ids keep the text they
					// arrived with.
					switch ( id ){
						case 6: status.Text = CNLS.loadString("Versions"); break;
						case 256: status.Text = CNLS.loadString("cmdIBMzOSOptions"); break;
						case 512: status.Text = CNLS.loadString("cmdIBMNewTable"); break;
						case 517: status.Text = CNLS.loadString("cmdIBMNewTableWiz"); break;
						case 528: status.Text = CNLS.loadString("cmdIBMTableShowData"); break;
						case 530: status.Text = CNLS.loadString("cmdIBMTableShowScript"); break;
						case 544: status.Text = CNLS.loadString("cmdIBMTableNewTrigger"); break;
						case 549: status.Text = CNLS.loadString("cmdIBMTableNewIdx"); break;
						case 560: status.Text = CNLS.loadString("cmdIBMTableDelete"); break;
						case 576: status.Text = CNLS.loadString("cmdIBMTableOpenDefn"); break;
						case 592: status.Text = CNLS.loadString("cmdIBMTableClone"); break;
						case 608: status.Text = CNLS.loadString("cmdIBMTableMSWS"); break;
						case 609: status.Text = CNLS.loadString("cmdIBMTableDWS"); break;
						case 624: status.Text = CNLS.loadString("cmdIBMTableIBMWS"); break;
						case 640: status.Text = CNLS.loadString("cmdIBMTableNewXaml"); break;
						case 768: status.Text = CNLS.loadString("cmdIBMNewView"); break;
						case 773: status.Text = CNLS.loadString("cmdIBMNewViewWiz"); break;
						case 784: status.Text = CNLS.loadString("cmdIBMShowViewData"); break;
						case 786: status.Text = CNLS.loadString("cmdIBMShowViewScript"); break;
						case 800: status.Text = CNLS.loadString("cmdIBMViewNewTrigger"); break;
						case 816: status.Text = CNLS.loadString("cmdIBMViewDelete"); break;
						case 832: status.Text = CNLS.loadString("cmdIBMViewOpenDefn"); break;
						case 848: status.Text = CNLS.loadString("cmdIBMViewClone"); break;
						case 864: status.Text = CNLS.loadString("cmdIBMTableMSWS"); break;
						case 865: status.Text = CNLS.loadString("cmdIBMViewDWS"); break;
						case 880: status.Text = CNLS.loadString("cmdIBMTableIBMWS"); break;
						case 896: status.Text = CNLS.loadString("cmdIBMTableNewXaml"); break;
						case 1024: status.Text = CNLS.loadString("cmdIBMNewProc"); break;
						case 1029: status.Text = CNLS.loadString("cmdIBMNewProcWiz"); break;
						case 1031: status.Text = CNLS.loadString("cmdIBMNewProcCLRWiz"); break;
						case 1040: status.Text = CNLS.loadString("cmdIBMShowProcData"); break;
						case 1042: status.Text = CNLS.loadString("cmdIBMShowProcScript"); break;
						case 1072: status.Text = CNLS.loadString("cmdIBMProcDelete"); break;
						case 1088: status.Text = CNLS.loadString("cmdIBMProcOpenDefn"); break;
						case 1104: status.Text = CNLS.loadString("cmdIBMProcStartDebug"); break;
						case 1105: status.Text = CNLS.loadString("cmdIBMNativeProcEnableDebugging"); break;
						case 1106: status.Text = CNLS.loadString("cmdIBMNativeProcDisableDebugging"); break;
						case 1120: status.Text = CNLS.loadString("cmdIBMOpenRSDefn"); break;
						case 1136: status.Text = CNLS.loadString("cmdIBMProcClone"); break;
						case 1152: status.Text = CNLS.loadString("cmdIBMTableMSWS"); break;
						case 1153: status.Text = CNLS.loadString("cmdIBMProcDWS"); break;
						case 1168: status.Text = CNLS.loadString("cmdIBMTableIBMWS"); break;
						case 1169: status.Text = CNLS.loadString("cmdIBMNativeProcDeploy"); break;
						case 1170: status.Text = CNLS.loadString("cmdIBMNativeProcDefinePackages"); break;
						case 1174: status.Text = CNLS.loadString("cmdIBMNativeProcAddVersion"); break;
						case 1175: status.Text = CNLS.loadString("cmdIBMTableNewXaml"); break;
						case 1280: status.Text = CNLS.loadString("cmdIBMTableIBMWS"); break;
						case 1296: status.Text = CNLS.loadString("cmdIBMNewCLRWS"); break;
						case 1312: status.Text = CNLS.loadString("cmdIBMDeleteAll"); break;
						case 1317: status.Text = CNLS.loadString("EnableDbMenu"); break;
						case 1318: status.Text = CNLS.loadString("cmdIBMCreateDeployDWS"); break;
						case 1377: status.Text = CNLS.loadString("cmdIBMWSOpenDefn"); break;
						case 1392: status.Text = CNLS.loadString("cmdIBMProcVerActivateVersion"); break;
						case 1394: status.Text = CNLS.loadString("cmdIBMProcVerOpenDef"); break;
						case 1396: status.Text = CNLS.loadString("cmdIBMProcVerShowScript"); break;
						case 1398: status.Text = CNLS.loadString("cmdIBMProcVerRun"); break;
						case 1400: status.Text = CNLS.loadString("cmdIBMProcVerStepInto"); break;
						case 1408: status.Text = CNLS.loadString("cmdIBMProcVerEnableDebugging"); break;
						case 1410: status.Text = CNLS.loadString("cmdIBMProcVerDisableDebugging"); break;
						case 1412: status.Text = CNLS.loadString("cmdIBMProcVerDelete"); break;
						case 1414: status.Text = CNLS.loadString("cmdIBMProcVerDeploy"); break;
						case 1416: status.Text = CNLS.loadString("cmdIBMProcVerDefinePackages"); break;
						case 1536: status.Text = CNLS.loadString("cmdIBMNewFuncDgnr"); break;
						case 1541: status.Text = CNLS.loadString("cmdIBMNewFuncWiz"); break;
						case 1542: status.Text = CNLS.loadString("cmdIBMNewOLEDBTBLFN"); break;
						case 1543: status.Text = CNLS.loadString("cmdIBMNewWSFunc"); break;
						case 1552: status.Text = CNLS.loadString("cmdIBMShowFuncData"); break;
						case 1554: status.Text = CNLS.loadString("cmdIBMShowFuncScript"); break;
						case 1584: status.Text = CNLS.loadString("cmdIBMFuncDelete"); break;
						case 1600: status.Text = CNLS.loadString("cmdIBMFunctionOpenDefn"); break;
						case 1616: status.Text = CNLS.loadString("cmdIBMFunctionClone"); break;
						case 1632: status.Text = CNLS.loadString("cmdIBMTableMSWS"); break;
						case 1633: status.Text = CNLS.loadString("cmdIBMFuncDWS"); break;
						case 1648: status.Text = CNLS.loadString("cmdIBMTableIBMWS"); break;
						case 1792: status.Text = CNLS.loadString("cmdIBMRegisterXSR"); break;
						case 1793: status.Text = CNLS.loadString("AXMS_MNU_SE"); break;
						case 1796: status.Text = CNLS.loadString("cmdGenerateXMLHelperCode"); break;
						case 1808: status.Text = CNLS.loadString("cmdIBMUnRegisterXSR"); break;
						case 1824: status.Text = CNLS.loadString("cmdIBMOpenXSRDefn"); break;
						case 1840: status.Text = CNLS.loadString("cmdIBMViewXMLSchema"); break;
						case 1845: status.Text = CNLS.loadString("cmdIBMGenSample"); break;
						case 1846: status.Text = CNLS.loadString("cmdIBMCompareXMLSchemas"); break;
						case 1847: status.Text = CNLS.loadString("cmdIBMGenerateWebMethod"); break;
						case 1856: status.Text = CNLS.loadString("cmdIBMXSRClone"); break;
						case 2048: status.Text = CNLS.loadString("cmdIBMCreateDb"); break;
						case 2304: status.Text = CNLS.loadString("cmdIBMDropDb"); break;
						// 2320 gets no label and is hidden here a second time, after case 2320
						// above already disabled it.
						case 2320: status.Visible = false; break;
						case 2336: status.Text = CNLS.loadString("cmdIBMNewXQuery"); break;
						case 2352: status.Text = CNLS.loadString("cmdIBMCmdConsole"); break;
					}
				}catch {
				}
			}finally{
				// Releases the lock taken by GetLockedProviderObject. This runs even when the
				// outer catch swallowed an exception.
				if(conn != null)
				hier.Connection.UnlockProviderObject();
			}	

			return status ;
		}

		#endregion

		/// <summary>
		/// Appends the trimmed Module property to the schema with a dot; for example, "S1" with
		/// module " M1 " gives "S1.M1". A failed or blank Module read leaves the schema unchanged
		/// apart from the final trim.
		/// </summary>
		private string FncQuerySchemaModuleAppend(string querySchema, DataViewHierarchyAccessor hier, int itemId){
			string module = null;
			try{
				module = (string)hier.GetObjectProperty(itemId, "Module");
			}catch{
			}
			if ( module != null && module.Trim().Length > 0 ){
				querySchema = querySchema + "." + module.Trim();
			}
			return querySchema.Trim();
		}

		/// <summary>
		/// Returns false only when all of these hold: the platform name contains "DB2/", the
		/// platform version is at least 9.7, and Module is a non-blank string. For example, 9.7
		/// with Module "M" gives false, while 9.5 gives true whatever the module. Unlike the other
		/// version checks, it reads the version from the connection support, not from the server
		/// connection.
		/// </summary>
		private bool IsNotModuleRoutine(DataViewHierarchyAccessor hier, int itemId){
			VSConnectionSupport cs = hier.Connection.ConnectionSupport as VSConnectionSupport;
			string platformName = cs.DbPlatformName;
			string platformVersion = cs.DbPlatformVersion;
			int major = 0, minor = 0;
			UIUtilities.getDBMajorMinorVersion(platformVersion, out major, out minor);
			if ( platformName.IndexOf("DB2/") <= -1 ){
				return true;
			}
			if ( major < 9 || (major == 9 && minor < 7) ){
				return true;
			}
			object module = hier.GetObjectProperty(itemId, "Module");
			if ( !(module is string) ){
				return true;
			}
			string moduleName = (string)module;
			if ( moduleName == null || moduleName.Trim().Length <= 0 ){
				return true;
			}
			return false;
		}

		/// <summary>
		/// Non-LUW platforms give false. 9.5, 9.7 and 10.1 pass, 9.1 does not.
		/// </summary>
		private bool IsLuwAtLeastV95(DbConnection connection, string platformName){
			int major = 0, minor = 0;
			UIUtilities.getDBMajorMinorVersion(connection.ServerVersion, out major, out minor);
			if ( string.Compare(platformName, "UW", true) != 0 && platformName.IndexOf("DB2/") <= -1 ){
				return false;
			}
			return major > 9 || (major == 9 && minor >= 5);
		}

		/// <summary>
		/// Applies to "UW" or "DB2/" platforms only. Any major below 9 passes, and within 9 only
		/// minor 1 passes. For example, 8.2 and 9.1 give true, while 9.5 and 10.1 give false.
		/// </summary>
		private bool IsLuwV91OrEarlier(DbConnection connection, string platformName){
			int major = 0, minor = 0;
			UIUtilities.getDBMajorMinorVersion(connection.ServerVersion, out major, out minor);
			if ( string.Compare(platformName, "UW", true) != 0 && platformName.IndexOf("DB2/") <= -1 ){
				return false;
			}
			if ( major < 9 ){
				return true;
			}
			return major == 9 && minor == 1;
		}

		/// <summary>
		/// Turns off all three flags; the id, command, text type and connection arguments play no
		/// part.
		/// </summary>
		private void HideCommand(int commandId, OleCommand command, OleCommandTextType textType, OleCommandStatus status, DbConnection connection){
			status.Visible = false;
			status.Supported = false;
			status.Enabled = false;
		}

		/// <summary>
		/// Only a TYPE of "N", compared after trimming and ignoring case, gives false; a null or
		/// empty TYPE counts as not a nickname.
		/// </summary>
		private bool IsNotNickname(DataViewHierarchyAccessor hier, int itemId){
			bool notNickname = true;
			object type = hier.GetObjectProperty(itemId, "TYPE");
			if ( type == null ){
				return notNickname;
			}
			string typeStr = (string)type;
			if ( typeStr != null && typeStr.Length != 0 && string.Compare(typeStr.Trim(), "N", true) == 0 ){
				notNickname = false;
			}
			return notNickname;
		}

		/// <summary>
		/// True unless ORIGIN, trimmed and compared ignoring case, equals "N"; a null or empty
		/// ORIGIN gives true.
		/// </summary>
		private bool IsOriginOtherThanN(DataViewHierarchyAccessor hier, int itemId){
			bool otherOrigin = true;
			object origin = hier.GetObjectProperty(itemId, "ORIGIN");
			if ( origin == null ){
				return otherOrigin;
			}
			string originStr = (string)origin;
			if ( originStr != null && originStr.Length != 0 && string.Compare(originStr.Trim(), "N", true) == 0 ){
				otherOrigin = false;
			}
			return otherOrigin;
		}

		/// <summary>
		/// The five listed platform names always give false. Otherwise any other provider gives
		/// true, and that provider gives false only when the trimmed assembly name is
		/// "IfxCommonProvider".
		/// </summary>
		private bool IsNotInformixServer(string platformName, string providerName, string assemblyName){
			if ( string.Compare(platformName, "IDS/UNIX64", true) == 0
				|| string.Compare(platformName, "Informix", true) == 0
				|| string.Compare(platformName, "IDS", true) == 0
				|| string.Compare(platformName, "IDS/NT", true) == 0
				|| string.Compare(platformName, "IDS/NT32", true) == 0 ){
				return false;
			}
			if ( string.Compare(providerName, "IBM.Data.Informix", true) != 0 ){
				return true;
			}
			return !assemblyName.Trim().Equals("IfxCommonProvider");
		}

		public bool nativez9Supported(DataViewHierarchyAccessor hier, int itemId){
			bool supported = true;
			object origin = hier.GetObjectProperty(itemId, "ORIGIN");
			if ( origin == null ){
				return false;
			}
			string originStr = (string)origin;
			if ( originStr != null && originStr.Length != 0 && string.Compare(originStr.Trim(), "N", true) == 0 ){
				supported = true;
			}
			return supported;
		}

		/// <summary>
		/// The cast throws InvalidCastException when the property is not a string. GetCommandStatus
		/// calls Equals on the result, so a null DEBUGMODE raises NullReferenceException there; the
		/// outer catch swallows either exception.
		/// </summary>
		private string GetStringProperty(DataViewHierarchyAccessor hier, int itemId, string propertyName){
			string value = null;
			object property = hier.GetObjectProperty(itemId, propertyName);
			value = (string)property;
			return value;
		}

		private string GetProviderInvariantName(){
			Guid providerGuid = this.DataViewHierarchyAccessor.Connection.Provider;
			DataProviderManager manager = (DataProviderManager)VSServiceProvider.GetService(typeof(DataProviderManager).GUID);
			DataProvider dataProvider = manager.GetDataProvider(providerGuid);
			return (string)dataProvider.GetProperty("InvariantName");
		}

		/// <summary>
		/// A null or blank LANGUAGE counts as SQL. Otherwise the trimmed value must equal "SQL" or
		/// "SPL", ignoring case; for example, "sql " gives true and "JAVA" gives false.
		/// </summary>
		private bool IsSqlOrSplRoutine(DataViewHierarchyAccessor hier, int itemId){
			bool sqlRoutine = true;
			object language = hier.GetObjectProperty(itemId, "LANGUAGE");
			if ( language == null || language.ToString().Trim().Length == 0 ){
				return sqlRoutine;
			}
			string languageStr = language.ToString().Trim();
			if ( languageStr != null && languageStr.Length != 0
				&& string.Compare(languageStr.Trim(), "SQL", true) != 0
				&& string.Compare(languageStr.Trim(), "SPL", true) != 0 ){
				sqlRoutine = false;
			}
			return sqlRoutine;
		}

		/// <summary>
		/// Same rule as IsSqlOrSplRoutine, with "OLEDB" also accepted.
		/// </summary>
		private bool IsSqlSplOrOledbRoutine(DataViewHierarchyAccessor hier, int itemId){
			bool sqlRoutine = true;
			object language = hier.GetObjectProperty(itemId, "LANGUAGE");
			if ( language == null || language.ToString().Trim().Length == 0 ){
				return sqlRoutine;
			}
			string languageStr = language.ToString().Trim();
			if ( languageStr != null && languageStr.Length != 0
				&& string.Compare(languageStr.Trim(), "SQL", true) != 0
				&& string.Compare(languageStr.Trim(), "SPL", true) != 0
				&& string.Compare(languageStr.Trim(), "OLEDB", true) != 0 ){
				sqlRoutine = false;
			}
			return sqlRoutine;
		}

		/// <summary>
		/// Returns false only when the "Contains SQL" property, trimmed and compared ignoring case,
		/// is "C"; a missing or blank value gives true.
		/// </summary>
		private bool ContainsSqlIsNotC(DataViewHierarchyAccessor hier, int itemId){
			bool notC = true;
			object containsSql = hier.GetObjectProperty(itemId, "Contains SQL");
			if ( containsSql == null || containsSql.ToString().Trim().Length == 0 ){
				return notC;
			}
			string containsSqlStr = containsSql.ToString().Trim();
			if ( containsSqlStr != null && containsSqlStr.Length != 0 && string.Compare(containsSqlStr.Trim(), "C", true) == 0 ){
				notC = false;
			}
			return notC;
		}
	}
}
