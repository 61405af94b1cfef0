/*
 * Picks and builds a connection extension for a database server. GetConnection turns the server
 * platform and version into a signature string and looks up registered extensions under it through
 * the base ExtensionManager. If nothing matches, it steps the minor version down, then tries one
 * fixed signature for the platform. It then creates a fresh instance of the first match, binds it
 * to the provider and DbConnection, and attaches filter info. GetManager hands out one stored
 * manager, which also keeps a GUID list and a connection pool that ClearPool empties.
 */
using System;
using System.Data;
using System.Data.Common;
using IBM.Data.Tools.Extension.Common;
using System.Collections.Generic;

using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
    public class VSConnectionManager : ExtensionManager<VSConnection>
    {

        /// <summary>
        /// Stays null until the first GetManager call, and every later call returns the object
        /// stored here.
        /// </summary>
        protected static VSConnectionManager manager = null;

        private List<string> allVSConnectionsGuids = new List<string>();
        public List<string> ListOfVSConnGuids
        {
            // The setter replaces the list object itself rather than copying into it, so holders
            // of the old list stop seeing this manager's changes.
            set { allVSConnectionsGuids = value; }
            get { return allVSConnectionsGuids; }
        }

        private List<VSConnection> vsConnPool = new List<VSConnection>();
        public List<VSConnection> VsConnPool
        {
            // Like the GUID list, the setter swaps the list reference; ClearPool then empties
            // whichever list is current.
            set { vsConnPool = value; }
            get { return vsConnPool; }
        }

        /// <summary>
        /// Constructor for the VSConnectionManager class
        /// </summary>
        protected VSConnectionManager()
        {
        }

        /// <summary>
        /// Gets the manager.
        /// </summary>
        /// <returns></returns>
        public static VSConnectionManager GetManager()
        {
            // The instance is created on the first call, and later calls return the same object
            // for as long as the field is not reassigned.
            if (manager == null)
            {
                manager = new VSConnectionManager();
            }
            return manager;
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <param name="serverPlatformStr">The server platform STR.</param>
        /// <param name="serverVersionStr">The server version STR.</param>
        /// <param name="vsProvider">The vs provider.</param>
        /// <param name="dbConnection">The db connection.</param>
        /// <returns>A new VS connection if a compatible connection was successfully created.</returns>
        public VSConnection GetConnection(string serverPlatformStr, string serverVersionStr, VSProvider vsProvider, DbConnection dbConnection)
        {
            // This runs before validation, so a null platform or version shows as empty text in
            // the trace, because string concatenation treats null as empty.
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "server signature string before format " + serverPlatformStr + "_" + serverVersionStr );
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSConnectionManager_GetConnection);
            // The raw signature is assigned here so that the catch block's message still has a
            // value if parsing fails before the signature is rebuilt.
            string serverConStr = serverPlatformStr + "_" + serverVersionStr;

            // Validation sits outside the try, so this ArgumentException reaches the caller
            // directly instead of being wrapped in CreateConnectionException.
            if (string.IsNullOrEmpty(serverVersionStr) || string.IsNullOrEmpty(serverPlatformStr) || dbConnection == null || vsProvider == null || string.IsNullOrEmpty(dbConnection.ConnectionString))
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnectionManager_GetConnection, 1, "GetConnection");
                throw new ArgumentException("GetConnection");
            }

            VSConnection vsConnectionToReturn = null;

            try
            {
                //used to format the server string for VS compatibility
                int serverMajorVersion = 0;
                int serverMinorVersion = 0;
                int serverFixPack = 0;

                //methods we use to map the server signature string
                UIUtilities.getDBMajorMinorVersionAndFixPack(serverVersionStr, out serverMajorVersion, out serverMinorVersion, out serverFixPack);

                string serverPlatform = UIUtilities.getServerPlatformType(serverPlatformStr);

                //check for a specific connection extension
                if (serverVersionStr.LastIndexOf(".") != -1)
                {
                    // Only the last dotted part is dropped, so "09.07.0005" becomes "09.07", while
                    // a version with no dot is kept whole.
                    serverVersionStr = serverVersionStr.Substring(0, serverVersionStr.LastIndexOf("."));
                }
                serverConStr = serverPlatform + "_" + serverVersionStr;

                // The checks run in order, so a later match overrides an earlier one. Major 10
                // with fix pack 3 maps to "_09.00", and major 9 with fix pack 7 maps to "_09.00"
                // by the fourth check. Major 10 with fix pack 0 or 1, and major 8 with fix pack 4
                // or less, keep the truncated version.
                if (serverConStr.ToUpper().StartsWith("DB2/ZOS"))
                {
                    if (serverMajorVersion == 9 && serverFixPack < 5)
                        serverConStr = serverPlatform + "_08.00";
                    if (serverMajorVersion == 10 && (serverFixPack == 2 || serverFixPack == 3 || serverFixPack == 4))
                        serverConStr = serverPlatform + "_09.00";
                    if (serverMajorVersion == 8 && serverFixPack > 4)
                        serverConStr = serverPlatform + "_08.00";
                    if (serverMajorVersion == 9 && serverFixPack > 4)
                        serverConStr = serverPlatform + "_09.00";
                    if (serverMajorVersion == 10 && serverFixPack > 4)
                        serverConStr = serverPlatform + "_10.00";
                }

                // Substring(4) drops the "IDS_" prefix, so "IDS_11.70" becomes "INFORMIX_11.70",
                // but only when the provider is the Informix one.
                if (serverConStr.StartsWith("IDS") && vsProvider.ExtensionName.Equals("IBM.Data.Informix"))
                {
                    serverConStr = "INFORMIX_" + serverConStr.Substring(4, serverConStr.Length - 4);
                }

                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "server signature string after format " + serverConStr);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnectionManager_GetConnection, 2, "server signature string after format " + serverConStr);
                List<VSConnection> availableExtensions = base.GetExtensions(serverConStr);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Extension count: " + availableExtensions.Count.ToString());
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnectionManager_GetConnection, 3, "Extension count: " + availableExtensions.Count.ToString());

                //If we didnt find a specific one then try the lower minor versions
                while (serverMinorVersion != 0 && (availableExtensions == null || availableExtensions.Count == 0 || availableExtensions[0] == null))
                {
                    // Informix signatures step the minor version by 10 and others by 1. A minor of
                    // 70 tries 60, 50 and so on down to 00; a DB2 minor of 7 tries 6, 5 and so on.
                    // The major version never changes.
                    if (serverConStr.StartsWith("IDS") || serverConStr.StartsWith("INFORMIX"))
                        serverMinorVersion -= 10;
                    else
                        serverMinorVersion--;
                    // The clamp keeps minor 0 reachable, so minor 75 goes 65, 55 and down to 5,
                    // then -5 becomes 0 and "00" is tried once before the loop ends.
                    if (serverMinorVersion < 0)
                        serverMinorVersion = 0;

                    // The signature is rebuilt from the parsed numbers rather than the z/OS-mapped
                    // string. Major 10 with minor 1, first mapped to "_09.00", next tries
                    // "_10.00". Only strings already prefixed "INFORMIX_" keep that prefix;
                    // everything else uses serverPlatform.
                    serverConStr = (serverConStr.StartsWith("INFORMIX_") ? "INFORMIX" : serverPlatform) + "_" + string.Format("{0:00}", serverMajorVersion) + "." + string.Format("{0:00}", serverMinorVersion);
                    availableExtensions = base.GetExtensions(serverConStr);
                }

                //still nothing found, fall back to the default extension of the platform
                if (availableExtensions == null || availableExtensions.Count == 0 || availableExtensions[0] == null)
                {
                    // Exactly one default signature is tried per platform family. The z/OS test
                    // comes before the broader "DB2/I" prefix, and anything unrecognized falls to
                    // the LUW default.
                    if (serverConStr.ToUpper().StartsWith("IDS") || serverConStr.ToUpper().StartsWith("INFORMIX"))
                        serverConStr = "IDS_11.70";
                    else if (serverConStr.ToUpper().StartsWith("DB2/ZOS"))
                        serverConStr = "DB2/ZOS_10.01";
                    else if (serverConStr.ToUpper().StartsWith("DB2/I"))
                        serverConStr = "DB2/I_06.01";
                    else
                        serverConStr = "DB2/LUW_09.07";

                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "list is empty" + serverConStr);
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnectionManager_GetConnection, 4, "list is empty " + serverConStr);
                    availableExtensions = base.GetExtensions(serverConStr);

                    if (availableExtensions == null || availableExtensions.Count == 0 || availableExtensions[0] == null)
                    {
                        //throw connection not created 
                        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnectionManager_GetConnection, 5, "No extensions available for connections ");
                        // This exception is caught below and wrapped again, so callers see it as
                        // the inner exception of another CreateConnectionException.
                        throw new CreateConnectionException("No extensions available for connections ");
                    }
                }

                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Before assign value to vsConnectionToReturn :" + availableExtensions[0].ToString());
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnectionManager_GetConnection, 6, "Before assign value to vsConnectionToReturn :" + availableExtensions[0].ToString());
                // Each connection gets its own instance of the registered extension's class, so two
                // open connections of one server signature do not share state.
                vsConnectionToReturn = (VSConnection)Activator.CreateInstance(availableExtensions[0].GetType());
                // CreateInstance uses only the parameterless constructor, so the registered
                // entry's extension name and assembly name are copied onto the new instance here.
                vsConnectionToReturn.Initialize(availableExtensions[0].ExtensionName, availableExtensions[0].AssemblyName);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "vsConnectionToReturn :" + vsConnectionToReturn.ToString());
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnectionManager_GetConnection, 7, "vsConnectionToReturn :" + vsConnectionToReturn.ToString());
                vsConnectionToReturn.InitializeConnection(vsProvider, dbConnection);

                // The string is read after InitializeConnection, and FixConnectionStringHack may
                // rewrite it through ref. The cache lookup then uses the rewritten form.
                String strConn = vsConnectionToReturn.DbConnectionInst.ConnectionString;
                if (ProviderCommon.PasswordHack != null && ProviderCommon.PasswordHack.Length != 0)
                {
                    //removing passWord part from connection String
                    vsConnectionToReturn.FixConnectionStringHack(ProviderCommon.PasswordHack, ref strConn);
                }
                vsConnectionToReturn.SetFilterInfoFromVSCache(strConn);
                // When the cache holds no filter for this connection, an empty FilterInfo is
                // attached, so the returned connection never carries a null filter.
                if (vsConnectionToReturn.ConnFilterInfo == null)
                {
                    vsConnectionToReturn.ConnFilterInfo = new FilterInfo();
                }
                if (ProviderCommon.PasswordHack != null && ProviderCommon.PasswordHack.Length != 0)
                {
                    //filling the connection filter to create specialized filter for server explorer  
                    vsConnectionToReturn.ConnFilterInfo.PasswordHack = ProviderCommon.PasswordHack;
                }

                // The stripped copy is used only for the trace lines below; the connection itself
                // keeps its original string.
                string safeConnectionString = RemovePasswordFromConnectionString(dbConnection.ConnectionString);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "InitializeConnection -> vsProvider:" + vsProvider.AssemblyName);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnectionManager_GetConnection, 8, "InitializeConnection -> vsProvider: " + vsProvider.AssemblyName );
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "InitializeConnection -> dbConnection :" + safeConnectionString);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnectionManager_GetConnection, 9, "InitializeConnection -> dbConnection :" + safeConnectionString);
               
            }
            catch (Exception ex)
            {
                // Only one level of InnerException is unwrapped for the trace message.
                string innerMessage = ex.Message;
                if (ex.InnerException != null)
                    innerMessage = ex.InnerException.Message;
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Trying to connect to : " + 
                    serverConStr + "Consider checking the ibmextensions.xml to ensure this extension exists :" + innerMessage);
                  VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSConnectionManager_GetConnection,10, "Trying to connect to: " + 
                    serverConStr + " Consider checking the ibmextensions.xml to ensure this extension exists: " + innerMessage);

                // Every failure inside the try is wrapped here, including the
                // CreateConnectionException thrown above, with the original kept as the inner
                // exception.
                throw new CreateConnectionException("GetConnection", ex);
            }

            if (vsConnectionToReturn == null)
            {
                throw new CreateConnectionException("Could not GetConnection");
            }
           
            return vsConnectionToReturn;
        }

        /// <summary>
        /// Both common password keys are removed. A string the builder cannot parse raises
        /// ArgumentException, and the method then returns an empty string, so the trace shows
        /// nothing instead of the raw string.
        /// </summary>
        private static string RemovePasswordFromConnectionString(string connectionString)
        {
            try
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
                builder.ConnectionString = connectionString;
                builder.Remove("Password");
                builder.Remove("PWD");
                return builder.ConnectionString;
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }

        internal FeatureList<ProviderFeature> ListOfFeatureList
        {
            get
            {
                // The base manager collects the features registered for its keys and returns them
                // as a ProviderFeature list.
                return base.GetFeatureListForKeys<ProviderFeature>();
            }
        }

        protected virtual FeatureList<System.Data.DbType> GetAvailableDbTypeFeatureList()
        {
            // This base version always throws, so a caller gets NotImplementedException unless a
            // derived manager overrides the method.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Clears the pool.
        /// </summary>
        public void ClearPool()
        {
            try
            {
                // Any failure while clearing is rethrown as VSConnectionException, with the cause
                // kept as the inner exception.
                vsConnPool.Clear();
            }
            catch (Exception ex)
            {
                throw new VSConnectionException("Could not clear pool", ex);
            }
        }
    }
}
