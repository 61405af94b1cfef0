using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using System.Windows.Forms;
using IBM.Data.Tools;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.Extension;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.ModelExtension.Common;
using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.VSCache
{
    //class
    public class Model
    {
        //class member vars
        private static Model mInstance = null;
        
        //instance member var         
        private CacheUtil CacheDom;

        //private constructor
        private Model()        
        {
            CacheDom = new CacheUtil();
        }

        //helper methods to have a singleton instance of this class
        public static Model createMaster()
        {
            //create Model instance if not already done
            //first check if the Dom is already created
            if (mInstance != null && mInstance.DomInstance.InnerXml.Length > 0)
            {
                return mInstance;
            }
            else
            {
                // A new Model replaces the old one. CacheUtil.domInstance is static, so
                // DomInstance reads the same document through every Model instance.
                mInstance = new Model();
                mInstance.Initialize();                
            }
            return mInstance;
        }

        //initializers
        public bool Initialize()
        {
            return CacheDom.Read();
        }

        public bool InitializeTestMode()
        {
            return CacheDom.BuildConfFileReader();
        }

        public static bool InitializeModel()
        {
            bool result = false;
            Model model = null;

            // If createMaster built a new instance, Initialize has already run on it, so this call
            // initializes it a second time. On a reused instance, this is the only Initialize
            // call.
            model = createMaster();
            result = model.Initialize();

            return result;
        }

        public static bool InitializeModelTestMode()
        {
            bool result = false;
            Model model = null;

            model = createMaster();
            // createMaster may have run the normal Initialize first, and test-mode initialization
            // then runs on top of that.
            result = model.InitializeTestMode();

            return result;
        }

        internal void initializeMEDirtyList()
        {
            // The dirty list is filled only when it is empty, so this overload runs at most once
            // per empty list. A list already holding entries for some connections is left
            // unchanged here.
            if (MExtensionFactory.MExtensionDirtyList.Count == 0)
            {
                //the scenario that we hit when the dirty list is still empty
                List<string> connNamesList = GetAllVSConnectionConnGuids();
                // Connection GUIDs are used as the keys. The variable name says "names", but the
                // values come from GetAllVSConnectionConnGuids.
                VSConnectionManager.GetManager().ListOfVSConnGuids = connNamesList;
                foreach (string VSConn in connNamesList)
                {
                    ExtensionDefinition[] extensionList =
                        MExtensionManager.GetManager().ListOfExtensionsAvailable;
                    FilterInfo filterInfo = GetVSFilterInfo(VSConn);
                    for (int count = 0; count < extensionList.Length; count++)
                    {
                        ExtensionDefinition ed = extensionList[count];
                        // Keys take the form "<connGuid>__<feature>", for example "abc__Schema".
                        // An entry starts with false, so the cache is read, unless the connection
                        // refreshes when the IDE opens.
                        MExtensionFactory.MExtensionDirtyList.Add(VSConn + "__" +
                            ed.name, filterInfo != null && filterInfo.RefreshOnIDELoad);
                    }
                    //now do the provider stuff
                    try
                    {
                        // If any Add throws, for instance on a duplicate key, the remaining
                        // provider entries for that connection are skipped. Extension entries
                        // added earlier are kept.
                        MExtensionFactory.MExtensionDirtyList.Add(VSConn + "__" +
                            IBM.Data.Tools.ModelExtension.Common.ModelFeature.Schema, false);
                        MExtensionFactory.MExtensionDirtyList.Add(VSConn + "__" +
                            IBM.Data.Tools.ModelExtension.Common.ModelFeature.Tablespaces, false);
                        MExtensionFactory.MExtensionDirtyList.Add(VSConn + "__" +
                            IBM.Data.Tools.ModelExtension.Common.ModelFeature.Priviledge_User, false);
                        MExtensionFactory.MExtensionDirtyList.Add(VSConn + "__" +
                            IBM.Data.Tools.ModelExtension.Common.ModelFeature.Priviledge_Group, false);
                    }
                    catch
                    {
                        //Do not care
                    }
                }
            }
        }

        /// <summary>
        /// This function adds the extension entries and the Schema, Tablespaces, Group and User Nodes 
        /// of a connection to the dirty list
        /// </summary>
        /// <param name="connName"></param>
        
        internal void initializeMEDirtyList( string connName)
        {
            // A null or empty connection name is rejected before any dirty-list entries are built
            // from it.
            if (connName == null || connName.Length == 0 )
            {
                throw new System.ArgumentException("initializeMEDirtyList");
            }
            try
            {
                ExtensionDefinition[] extensionList =
                    MExtensionManager.GetManager().ListOfExtensionsAvailable;
                for (int count = 0; count < extensionList.Length; count++)
                {
                    ExtensionDefinition ed = extensionList[count];
                    // Add fails on a key that already exists, so calling this twice for the same
                    // connection stops at the first duplicate. The outer catch hides that failure,
                    // and later entries are not added.
                    MExtensionFactory.MExtensionDirtyList.Add(connName + "__" +
                        ed.name, false);
                }

                MExtensionFactory.MExtensionDirtyList.Add(connName + "__" +
                IBM.Data.Tools.ModelExtension.Common.ModelFeature.Schema, false);
                MExtensionFactory.MExtensionDirtyList.Add(connName + "__" +
                    IBM.Data.Tools.ModelExtension.Common.ModelFeature.Tablespaces, false);
                MExtensionFactory.MExtensionDirtyList.Add(connName + "__" +
                    IBM.Data.Tools.ModelExtension.Common.ModelFeature.Priviledge_User, false);
                MExtensionFactory.MExtensionDirtyList.Add(connName + "__" +
                    IBM.Data.Tools.ModelExtension.Common.ModelFeature.Priviledge_Group, false);
            }
            catch
            {
                //Do not care
            }
        }

        //methods

        public bool SaveToFileSystem()
        {
            // This saves the cache asynchronously. The method returns before the file write has
            // necessarily finished; use SaveToFileSystemSync when the file must be complete on
            // return.
            return CacheDom.backupPasswordCacheAndOptionsToClose();
        }


        /// <summary>
        /// This function saves the Cache to a file sychronusly
        /// </summary>
        /// <returns></returns>

        public bool SaveToFileSystemSync()
        {
            return CacheDom.backupPasswordCacheToCloseSynch();
        }
        /////////////////////////////////////////////////////////////////////////////
        //class utils

        //get and set the properties
        public XmlDocument DomInstance
        {
            get
            {

                // This reads the static document shared by all Model instances, not a per-instance
                // copy.
                return CacheUtil.domInstance;
            }
        }


        //connection level methods
        public String GetVSConnectionInfoString(VSConnection vsConn)
        {
            string result = null;
            if (null == vsConn)
                throw new System.ArgumentException("GetVSConnectionInfoString");
            try
            {
                // The cache is keyed by connection GUID, not by display name.
                string connGuid = vsConn.GetConnGuid();
                result = CacheDom.getConnectionWithOptionsXml(connGuid);
            }
            catch (Exception e)
            {
                // Any lookup failure is wrapped in VSCacheException, and so is a null or empty
                // result. Callers always get a non-empty string or an exception, never null.
                throw new VSCacheException("Could not get Connnection info", e);
            }

            if ((result == null) || (result.Length == 0))
                throw new VSCacheException("Could not get Connnection info");
            return result;
        }

        /// Gets the connection information string for a given connection.
        /// </summary>
        /// <param name="connName">connection name</param>
        /// <returns>A string of connection information.</returns>
        public string GetConnectionInfoString(string connName)
        {
            string result = null;
            if (null == connName)
                throw new System.ArgumentException("GetConnectionInfoString");
            // An empty name skips the lookup and falls through to the "no result" exception below.
            if (connName.Length != 0)
            {
                try
                {
                    result = CacheDom.getConnectionWithOptionsXmlByName(connName);
                }
                catch (Exception e)
                {
                    throw new VSCacheException("Could not get Connnection info", e);
                }
            }
            if ((result == null) || (result.Length == 0))
                throw new VSCacheException("Could not get Connnection info");

            return result;
        }

        #region VS Cache new methods

        /// <summary>
        ///  Gets the server object details
        /// </summary>
        /// <param name="vsProviderFolder">the VSProviderFolder</param>
        /// <param name="owner">the object owner</param>
        /// <param name="uniqueName">the object name</param>
        /// <returns></returns>
        public String GetVSServerObjectDetails(
            VSDbProviderObjectBase vsProviderFolder,
            String owner,
            String uniqueName)
        {
            // Every folder column name, the cache element name, the connection name, the owner and
            // the unique name must be non-empty. A null VsConnectionInst or DataConn throws
            // NullReferenceException instead of ArgumentException.
            if (vsProviderFolder == null || vsProviderFolder.SchemaColumnName == null ||
                vsProviderFolder.NameColumnName == null || vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null || owner == null || uniqueName == null ||
                vsProviderFolder.SchemaColumnName.Length == 0 || vsProviderFolder.NameColumnName.Length == 0 ||
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0 ||
                owner.Length == 0 || uniqueName.Length == 0)
                throw new System.ArgumentException("GetVSServerObjectDetails");

            string connGuid = vsProviderFolder.VsConnectionInst.GetConnGuid();
            return CacheDom.getObjectFromCache(vsProviderFolder, owner, uniqueName, connGuid);
        }


        //SetVSRoutineSource

        /// <summary>
        /// 
        /// </summary>
        /// <param name="vsProviderFolder"></param>
        /// <param name="owner"></param>
        /// <param name="uniqueName"></param>
        /// <returns></returns>
        public String SetVSRoutineSource(
            VSDbProviderObjectBase vsProviderFolder,
            String owner,
            String uniqueName,
            String friendlyName,
            DataSet ds)
        {
            if (vsProviderFolder == null || vsProviderFolder.SchemaColumnName == null ||
                vsProviderFolder.NameColumnName == null || vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null || owner == null || uniqueName == null ||
                friendlyName == null || ds == null ||
                vsProviderFolder.SchemaColumnName.Length == 0 || vsProviderFolder.NameColumnName.Length == 0 ||
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0 ||
                owner.Length == 0 || uniqueName.Length == 0 || friendlyName.Length == 0)
                throw new System.ArgumentException("SetVSRoutineSource");
            String connGuid = vsProviderFolder.VsConnectionInst.GetConnGuid();
            return CacheDom.SetVSRoutineSource(ds, vsProviderFolder, owner, uniqueName, friendlyName, connGuid);
        }

        /// <summary>
        /// Gets a routine's source code for a given routine
        /// </summary>
        /// <param name="vsProviderFolder"></param>
        /// <returns></returns>
        public String GetVSRoutineSource(
            VSDbProviderObjectBase vsProviderFolder,
            String owner,
            String uniqueName,
            String friendlyName)
        {

            if (vsProviderFolder == null || vsProviderFolder.SchemaColumnName == null ||
                vsProviderFolder.NameColumnName == null || vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null || owner == null || uniqueName == null ||
                friendlyName == null ||
                vsProviderFolder.SchemaColumnName.Length == 0 || vsProviderFolder.NameColumnName.Length == 0 ||
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0 ||
                owner.Length == 0 || uniqueName.Length == 0 || friendlyName.Length == 0)
                throw new System.ArgumentException("GetVSRoutineSource");

            String connGuid = vsProviderFolder.VsConnectionInst.GetConnGuid();
            return CacheDom.GetVSRoutineSource(vsProviderFolder, owner, uniqueName, friendlyName, connGuid);
        }


        /// <summary>
        /// Gets a routine's specific name for a given routine
        /// </summary>
        /// <param name="vsProviderFolder"></param>
        /// <returns></returns>
        public String GetVSSpcName(
            VSDbProviderObjectBase vsProviderFolder,
            String owner,
            String friendlyName,
            int noOfParams)
        {
            // The exception message names GetVSRoutineSource, not this method.
            if (vsProviderFolder == null || vsProviderFolder.SchemaColumnName == null ||
                vsProviderFolder.NameColumnName == null || vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null || owner == null || friendlyName == null ||
                vsProviderFolder.SchemaColumnName.Length == 0 || vsProviderFolder.NameColumnName.Length == 0 ||
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0 ||
                owner.Length == 0 || friendlyName.Length == 0)
                throw new System.ArgumentException("GetVSRoutineSource");

            String connGuid = vsProviderFolder.VsConnectionInst.GetConnGuid();
            return CacheDom.getSpecificName(vsProviderFolder, owner, friendlyName, noOfParams, connGuid);

        }

        /// <summary>
        /// Gets a routine's specific name when its number of parameters is not known
        /// </summary>
        public String GetVSSpcName(VSDbProviderObjectBase vsProviderFolder, String owner, String friendlyName)
        {
            return CacheDom.getSpecificName(vsProviderFolder, owner, friendlyName, vsProviderFolder.VsConnectionInst.GetConnGuid());
        }

        /// <summary>
        /// Gets the cached connection of a connection name
        /// </summary>
        internal DB2ConnectionInfo getConnectionInfo(string connName)
        {
            DB2ConnectionInfo connInfo;
            CacheDom.getConnectionInfo(connName, out connInfo);
            return connInfo;
        }

        /// <summary>
        /// Gets a routines name for a given routine's unique name
        /// </summary>
        /// <param name="vsProviderFolder"></param>
        /// <returns></returns>
        public String GetVSFriendlyName(
            VSDbProviderObjectBase vsProviderFolder,
            String owner,
            String spcName)
        {
            if (vsProviderFolder == null || vsProviderFolder.SchemaColumnName == null ||
                vsProviderFolder.NameColumnName == null || vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null || owner == null || spcName == null ||
                vsProviderFolder.SchemaColumnName.Length == 0 || vsProviderFolder.NameColumnName.Length == 0 ||
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0 ||
                owner.Length == 0 || spcName.Length == 0)
                throw new System.ArgumentException("GetVSFriendlyName");

            String connGuid = vsProviderFolder.VsConnectionInst.GetConnGuid();
            return CacheDom.getProcNameBySpecificName(owner, spcName, 0, connGuid, vsProviderFolder.VsConnectionInst.GetFormatFlags());

        }


        internal String GetVSRoutinesFriendlyNames(
            VSDbProviderObjectBase vsProviderFolder,
            String owner,
            String friendlyName
            )
        {

            // The exception message names GetVSRoutineSource, not this method.
            if (vsProviderFolder == null || vsProviderFolder.SchemaColumnName == null ||
                vsProviderFolder.NameColumnName == null || vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null || owner == null || friendlyName == null ||
                vsProviderFolder.SchemaColumnName.Length == 0 || vsProviderFolder.NameColumnName.Length == 0 ||
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0 ||
                owner.Length == 0 || friendlyName.Length == 0)
                throw new System.ArgumentException("GetVSRoutineSource");

            String connGuid = vsProviderFolder.VsConnectionInst.GetConnGuid();
            return CacheDom.resolveProcName(vsProviderFolder, owner, friendlyName, connGuid);

        }
        //GetVSServerObjects

        /// <summary>
        ///  Gets an xml string of all the server objects list
        /// </summary>
        /// <param name="vsProviderFolder">the VSProviderFolder</param>
        /// <returns></returns>
        public String GetVSServerObjects(VSDbProviderObjectBase vsProviderFolder)
        {
            // Listing needs only the cache element and connection name; schema and name columns
            // are not checked. The message says "getServerObjects".
            if (vsProviderFolder == null || vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null ||
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0)
                throw new System.ArgumentException("getServerObjects");
            String connGuid = vsProviderFolder.VsConnectionInst.GetConnGuid();
            return GetServerObjectXmlStr(vsProviderFolder.VSCacheElementStr, connGuid);
        }

        //GetVSServerObject

        /// <summary>
        ///  Gets an xml string of a server object details
        /// </summary>
        /// <param name="vsProviderFolder">the VSProviderFolder</param>
        /// <param name="schemaName">the object schema</param>
        /// <param name="uniqueName">the object name</param>
        /// <returns></returns>
        public String GetVSServerObject(
            VSDbProviderObjectBase vsProviderFolder,
            String schemaName,
            String uniqueName)
        {
            if (vsProviderFolder == null || vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null || schemaName == null || uniqueName == null ||
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0 ||
                schemaName.Length == 0 || uniqueName.Length == 0)
                throw new System.ArgumentException("getServerObjects");

            String connGuid = vsProviderFolder.VsConnectionInst.GetConnGuid();
            return CacheDom.getObjectAsNodeFromCache(vsProviderFolder, schemaName, uniqueName, connGuid);

        }

        public String GetVSSpecialServerObject(
            VSDbProviderObjectBase vsProviderFolder,
            String objectName)
        {
            if (vsProviderFolder == null || vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null || objectName == null ||
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0 ||
                objectName.Length == 0 )
                throw new System.ArgumentException("GetVSSpecialServerObject");

            String connGuid = vsProviderFolder.VsConnectionInst.GetConnGuid();
            return CacheDom.getObjectByNameFromCache(vsProviderFolder, objectName, connGuid);

        }


          /// <summary>
        /// Wrapper function to query the VisualStudio cache element
        /// </summary>
        /// <param name="element">String value of the level of XML element to query</param>
        /// <param name="connGuid">a unique identifier for the xml connection string</param>
        /// <returns></returns>
        internal string GetServerObjectXmlStr(String element, String connGuid)
        {
            return CacheDom.getLastModifiedTimes(element, connGuid);

        }


        /// <summary>
        /// Returns the schema name for a given specific name.
        /// The short form of the specific name is used as it is more 
        /// efficient and performant.
        /// </summary>
        /// <param name="specificName"></param>
        /// <returns></returns>
        public String GetSchemaFromSpcName(
            String specificName, VSConnection vsConn)
        {
            if (specificName == null ||
                specificName.Length == 0  ||
                vsConn == null
                )
                throw new System.ArgumentException("GetSchemaFromSpcName");
            return CacheDom.getProcedureSchema(
                specificName, vsConn.GetConnGuid());

        }

        //RemoveVSObject

        /// <summary>
        ///  Removes a server object 
        /// </summary>
        /// <param name="vsProviderFolder">the VSProviderFolder</param>
        /// <param name="owner">the object owner</param>
        /// <param name="uniqueName">the object name</param>
        /// <returns></returns>
        public void RemoveVSObject(
            VSDbProviderObjectBase vsProviderFolder,
            String owner,
            String uniqueName)
        {
            if (vsProviderFolder == null || vsProviderFolder.SchemaColumnName == null ||
                vsProviderFolder.NameColumnName == null || vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null || owner == null || uniqueName == null ||
                vsProviderFolder.SchemaColumnName.Length == 0 || vsProviderFolder.NameColumnName.Length == 0 ||
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0 ||
                owner.Length == 0 || uniqueName.Length == 0)
                throw new System.ArgumentException("RemoveVSObject");

            // Removal works through the default connection, so this call makes the folder's
            // connection the default. The change to the default outlives the call.
            setVSDefaultConnection(vsProviderFolder.VsConnectionInst.DataConn.ConnectionName);
            // No connection GUID is passed. The removal depends on the default connection set on
            // the previous line.
            CacheDom.removeObject(owner, uniqueName, vsProviderFolder);
        }

        /// <summary>
        ///  Removes a special server object 
        /// </summary>
        /// <param name="vsProviderFolder">the VSProviderFolder</param>
        /// <param name="objectName">the object name</param>
        /// <returns></returns>
        public void RemoveVSSpecialObject(
            VSDbProviderObjectBase vsProviderFolder,
            String objectName)
        {
            // Special objects have no schema, so only the name column is required.
            if (vsProviderFolder == null || vsProviderFolder.NameColumnName == null ||
                vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null || objectName == null ||
                vsProviderFolder.NameColumnName.Length == 0 || 
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0 ||
                objectName.Length == 0 )
                throw new System.ArgumentException("RemoveVSObject");

            String connGuid = vsProviderFolder.VsConnectionInst.GetConnGuid();
            CacheDom.refreshObject(vsProviderFolder, objectName, connGuid);
        }
        #endregion

        /// <summary>
        ///  Sets an xml string of a server object details
        /// </summary>
        /// <param name="vsProviderFolder">the VSProviderFolder</param>
        /// <param name="owner">the object owner</param>
        /// <param name="uniqueName">the object name</param>
        /// <param name="xmlStr">the new xml</param>
        /// <returns></returns>
        public String SetServerObjectDetails(
            VSDbProviderObjectBase vsProviderFolder,
            String owner,
            String uniqueName,
            String xmlStr)
        {
            if (vsProviderFolder == null || vsProviderFolder.SchemaColumnName == null ||
                vsProviderFolder.NameColumnName == null || vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null || owner == null || uniqueName == null ||
                vsProviderFolder.SchemaColumnName.Length == 0 || vsProviderFolder.NameColumnName.Length == 0 ||
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0 ||
                owner.Length == 0 || uniqueName.Length == 0)
                throw new System.ArgumentException("SetServerObjectDetails");

            String connGuid = vsProviderFolder.VsConnectionInst.GetConnGuid();
            return CacheDom.updateTableColumn(vsProviderFolder, owner, uniqueName, xmlStr, connGuid);

        }

        /// Gets a match list
        /// </summary>
        /// <param name="schemaName">the schema name for the object</param>
        /// <param name="objectName">the object name</param>
        /// <param name="vsConn">the connection</param>
        /// <param name="objectTypes">an array of db object types</param>
        /// <param name="dbObjectList">the list of matching object names</param>
        /// <returns>true|false for success|failure respectively</returns>

        public bool GetVSMatchList(
                String schemaName,
                String objectName,
                VSConnection vsConn,
                DbObjectType[] objectTypes,
                out ArrayList dbObjectList)
        {
            // No argument checks are made here. A null vsConn throws NullReferenceException.
            string connGuid = vsConn.GetConnGuid();
            FormatFlags formatFlags = vsConn.GetFormatFlags();
            return CacheDom.getVSMatchList(
                connGuid,
                schemaName,
                objectName,
                objectTypes,
                formatFlags,
                out dbObjectList
                );
        }


        /// <summary>
        /// Gets a match list on a "dot" string
        /// </summary>
        /// <param name="contextStr">the current context string</param>
        /// <param name="vsConn">the connection</param>
        /// <param name="objectTypes">an array of db object types</param>
        /// <param name="dbObjectList">an out parameter to get the list of db objects</param>
        /// <returns>true|false for success|failure respectively</returns>
        public bool GetVSDotMatchList(
          String contextStr,
          VSConnection vsConn,
          DbObjectType[] objectTypes,
          out ArrayList dbObjectList)
        {
            string connGuid = vsConn.GetConnGuid();
            FormatFlags formatFlags = vsConn.GetFormatFlags();
            return CacheDom.getVSDotMatchList(
                contextStr,
                connGuid,
                objectTypes,                
                formatFlags,
                out dbObjectList
                );
        }

        /// <summary>
        /// Gets a match list on a "bracket" string
        /// </summary>
        /// <param name="contextStr">the current context string</param>
        /// <param name="connName">the connection name</param>
        /// <param name="objectTypes">an array of routine types</param>
        /// <param name="formatFlags">the format flags</param>
        /// <param name="dbObjectList">an out parameter to get the list of db objects</param>
        /// <returns>true|false for success|failure respectively</returns>

        public bool getBracketMatchList(
            String contextStr,
            String connName,
            RoutineType[] objectTypes,
            FormatFlags formatFlags,
            out ArrayList dbObjectList
            )
        {
            // Keyed by connection name, unlike the dot and match variants, which take a GUID from
            // a VSConnection.
            return CacheDom.getBracketMatchList(
                contextStr,
                connName,
                objectTypes,                
                formatFlags,
                out dbObjectList
                );
        }


        /// <summary>
        ///  Sets an xml string of a server object details
        /// </summary>
        /// <param name="vsProviderFolder">the VSProviderFolder</param>
        /// <param name="xmlStr">the new xml</param>
        /// <returns></returns>
        public void SetServerObjectDetails(
            VSDbProviderObjectBase vsProviderFolder,
            String xmlStr)
        {
            // This overload does not check xmlStr. A null or empty value is passed on unchanged.
            if (vsProviderFolder == null || vsProviderFolder.SchemaColumnName == null ||
                vsProviderFolder.NameColumnName == null || vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null ||
                vsProviderFolder.SchemaColumnName.Length == 0 || vsProviderFolder.NameColumnName.Length == 0 ||
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0)
                throw new System.ArgumentException("SetServerObjectDetails");

            String connGuid = vsProviderFolder.VsConnectionInst.GetConnGuid();
            CacheDom.updateServerObject(vsProviderFolder, xmlStr,connGuid);
        }

        /// <summary>
        /// Sets an xml string of all the server objects list
        /// </summary>
        /// <param name="vsProviderFolder"></param>
        /// <param name="xmlStr"></param>
        /// <returns></returns>
        public String SetServerObjects(
            VSDbProviderObjectBase vsProviderFolder,
            String xmlStr)
        {
            if (vsProviderFolder == null || vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null ||
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0)
                throw new System.ArgumentException("SetServerObjects");

            String connGuid = vsProviderFolder.VsConnectionInst.GetConnGuid();
            return SetServerObjectXmlStr(vsProviderFolder.VSCacheElementStr, xmlStr, connGuid);
        }

        public String SetVSSpecialServerObjects(
                   VSDbProviderObjectBase vsProviderFolder,
                   String xmlStr)
        {
            if (vsProviderFolder == null || vsProviderFolder.VSCacheElementStr == null ||
                vsProviderFolder.VsConnectionInst.DataConn.ConnectionName == null ||
                vsProviderFolder.VSCacheElementStr.Length == 0 || vsProviderFolder.VsConnectionInst.DataConn.ConnectionName.Length == 0)
                throw new System.ArgumentException("SetServerObjects");

            String connGuid = vsProviderFolder.VsConnectionInst.GetConnGuid();
            return CacheDom.setTableNameList(vsProviderFolder.VSCacheElementStr, xmlStr, connGuid);
        }

        /// <summary>
        /// Wrapper function to query the VisualStudio relevant xml string
        /// </summary>
        /// <param name="element"></param>
        /// <param name="newXmlStr"></param>
        /// <param name="connGuid"></param>
        /// <returns></returns>
        internal string SetServerObjectXmlStr(string element, string newXmlStr, string connGuid)
        {
            return CacheDom.setServerObjectXmlStr(element, newXmlStr, connGuid);
        }

        /// <summary>
        /// Sets the default connection.
        /// </summary>
        /// <param name="connName"></param>
        /// <returns></returns>
        public DB2ConnectionInfo setVSDefaultConnection( String connName)
        {
            if ((null == connName) || (connName.Length == 0))
                throw new System.ArgumentException("setDefaultConnection");
            DB2ConnectionInfo connInfo = null;
            // connInfo stays null unless CacheUtil fills it.
            CacheDom.getServerObjectsXMLDOM(connName, out connInfo);
            return connInfo;
        }

       //AddVSConnection

        /// <summary>
        /// Adds a connection.
        /// </summary>
        /// <param name="connGuid"></param>
        /// <param name="dataConn"></param>
        /// <param name="filterInfo"></param>
        /// <returns></returns>
        public String VSAddConnection( String connGuid, DataConn dataConn, FilterInfo filterInfo)
        {
            if (dataConn == null || (null == connGuid) || (connGuid.Length == 0) || filterInfo == null)
                throw new System.ArgumentException("AddConnection");
            // The model connection info is built from dataConn before it is stored under connGuid.
            // filterInfo must be non-null even when no filtering is wanted.
            DB2ConnectionInfo wsConnInfo = new DB2ConnectionInfo();
            dataConn.InitializeModelConnection(ref wsConnInfo);
            return CacheDom.VSAddConnection(connGuid, wsConnInfo, filterInfo);
        }

        public static bool InitializeUserOptions()
        {
            return CacheUtil.LoadUserOptions();
        }

        /// <summary>
        /// Gets a connection's filter information given a connection guid
        /// </summary>
        /// <param name="connGuid"></param>
        /// <returns></returns>

        public String GetVSFilterInfoStr( String connGuid)
        {
            if ((null == connGuid) || (connGuid.Length == 0))
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: SetVSFilterInfo");
                // The trace numbers 735, 734, 733 and 732 tell apart which getter rejected its
                // argument. The message text is the same in all four.
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_Model_GetVSFilterInfoStr, 1, "SetVSFilterInfo");
                throw new System.ArgumentException("GetVSFilterInfoStr");
            }

            return CacheDom.GetVSFilterInfo( connGuid);
        }

        public String GetVSConnXmlStr( String connGuid)
        {
            if ((null == connGuid) || (connGuid.Length == 0))
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: SetVSFilterInfo");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_Model_GetVSConnXmlStr, 1, "SetVSFilterInfo");
                throw new System.ArgumentException("SetVSFilterInfo");
            }

            return CacheDom.getConnectionWithOptionsXml(connGuid);
        }

        public String GetVSConnStr( String connGuid)
        {
            if ((null == connGuid) || (connGuid.Length == 0))
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: SetVSFilterInfo");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_Model_GetVSConnStr, 1, "SetVSFilterInfo");
                throw new System.ArgumentException("SetVSFilterInfo");
            }

            return CacheDom.GetVSConnString(connGuid);
        }

        public String GetVSConnStrFromConnName( String connName)
        {
            if ((null == connName) || (connName.Length == 0))
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: SetVSFilterInfo");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_Model_GetVSConnStrFromConnName, 1, "SetVSFilterInfo");
                throw new System.ArgumentException("SetVSFilterInfo");
            }

            return CacheDom.GetVSConnString(connName);

        }

        public void FixVSconnectionStringHack( String orgConnStr, String connGuid)
        {
            // The message reads RenameVSConnection.
            if (orgConnStr == null || connGuid == null || orgConnStr.Length == 0 || connGuid.Length == 0)
                 throw new System.ArgumentException("RenameVSConnection");

            // This overwrites the stored connection string for connGuid with orgConnStr.
            CacheDom.SetVSConnectionString(orgConnStr, connGuid);
        }

        /// <summary>
        /// Gets a connection's filter information given a connection guid
        /// </summary>
        /// <param name="connGuid"></param>
        /// <returns></returns>
        public FilterInfo GetVSFilterInfo( String connGuid)
        {
            FilterInfo filterInfo = null;
            // An empty GUID throws here. A connection with no stored filter yields null, not an
            // empty FilterInfo.
            String filterInfoStr = GetVSFilterInfoStr(connGuid);

            if (filterInfoStr != null && filterInfoStr.Length > 0)
            {
                filterInfo = VSProviderUtil.GetVSFilterInfoFromStr(filterInfoStr);
            }
            return filterInfo;
        }

        /// <summary>
        /// Removes the cache
        /// </summary>
        public void RemoveCache()
        {
            CacheDom.RemoveCache();
        }

        /// <summary>
        ///  Removes a connection String
        /// </summary>
        /// <param name="connGuid"></param>
        public void RemoveVSConnection(String connGuid)
        {
            if ((null == connGuid) || (connGuid.Length == 0))
                throw new System.ArgumentException("RemoveVSConnection");

            CacheDom.RemoveConnection(connGuid);
        }

        /// <summary>
        ///  Renames the connection String to the new connection String
        /// </summary>
        /// <param name="connGuid"></param>
        /// <param name="newConnName"></param>
        public void RenameVSConnection(String connGuid, String newConnName)
        {
            if (connGuid == null || newConnName == null || connGuid.Length == 0 
                            || newConnName.Length == 0)
                throw new System.ArgumentException("RenameVSConnection");

            CacheDom.RenameVSConnection(connGuid, newConnName);
        }

        public void RemoveVSConnectionUsingConnStr(string connStr)
        {
            if (connStr == null || connStr.Length == 0) throw new System.ArgumentException("RemoveVSConnection");
            // A connection string that yields no GUID is silently ignored, so nothing is removed.
            String connGuid = VSProviderUtil.GetConnGuidFromConnStr(connStr);
            if (connGuid != null && connGuid.Length > 0)
                CacheDom.RemoveConnection(connGuid);
        }

        public void RemoveVSConnectionGoneBad()
        {
            CacheDom.clearAll();
        }

        /// <summary>
        /// Sets the value of a specific tool setting
        /// </summary>
        /// <param name="settingTag">identifies the particular tool setting to tbe set</param>
        /// <param name="settingVal">the particular setting's value</param>
        /// <returns>true for success, false vice versa.</returns>
        public static bool setToolsSetting(
            String settingTag,
            String settingVal)
        {
            // The tool setting is written into the shared static DOM by reference and is not saved
            // to disk here.
            return ToolsSettingUtil.setToolsSetting(settingTag, settingVal, ref CacheUtil.domInstance);
        }

        /// <summary>
        /// Gets the value for a specified tool setting
        /// <remarks>This method is kind of special: The callers will use it in a loop for 
        /// enumerating various tool settings. So, it is important to note yet that the 
        /// settingVal is null, if the settingTag specified is either invalid or 
        /// not set.</remarks>
        /// </summary>
        /// <param name="settingTag">identifies the particular tool setting to tbe set</param>
        /// <param name="settingVal">the particular setting's value</param>
        /// <returns>true for success, false vice versa.</returns>
        public static bool getToolsSetting(String settingTag, out String settingVal)
        {
            // settingVal stays null when the tag is unknown or not set. Loop callers rely on this.
            settingVal = null;
            return ToolsSettingUtil.getToolsSetting(settingTag, CacheUtil.domInstance, out settingVal);
        }

        public void setFilterInfoObject(String connStr, FilterInfo fi)
        {
            // An unknown connection is ignored silently.
            XmlNode connNode = CacheDom.getConnectionNode(connStr);
            if (connNode == null)
                return;

            String filterTag = "Filter";
            // Any existing Filter child is removed first, so a connection never ends up with two
            // Filter nodes.
            XmlNode filterNode = connNode.SelectSingleNode(filterTag);
            if (filterNode != null)
                connNode.RemoveChild(filterNode);

            XmlDocument filterDoc = XmlObjectUtil.CreateXmlDocument(fi);
            // Import is required because a node from another XmlDocument cannot be appended
            // directly.
            filterNode = DomInstance.ImportNode(filterDoc.DocumentElement, true);
            connNode.AppendChild(filterNode);
        }

        /// <summary>
        /// Gets a collection of available connections
        /// </summary>
        /// <returns></returns>
        public List<String> GetAllVSConnectionNames()
        {
            // first remove any connections that do not exist any more from the cache            
            IBM.Data.Tools.Provider.Package.Common.VSServiceProvider.RemoveUnKnownConnectionsFromVSCache();
            // Connections unknown to Visual Studio are pruned from the cache first, so this call
            // changes the cache.
            return CacheDom.getAllVSConnectionNames();
        }

        public List<String> GetAllVSConnectionConnGuids()
        {
            // Unlike GetAllVSConnectionNames, this call does not prune unknown connections first.
            return CacheDom.getAllVSConnectionNames();
        }

        public List<String> GetAllVSConnectionStrings()
        {
            return CacheDom.GetAllVSConnectionStrings();
        }

        public IBM.Data.Tools.Utilities.Common.FormatFlags GetFormatFlagsForConnectionName(string connectionName)
        {
            // Any failure, such as an unknown connection or a connection that cannot be built,
            // quietly gives FormatFlags.Default.
            FormatFlags formatFlags = FormatFlags.Default;
            try
            {
                // get the connection Xml string
                String connectionXml = GetConnectionInfoString(connectionName);
                formatFlags = GetFormatFlagsForConnection(connectionXml);
            }
            catch
            {
            }
            return formatFlags;
        }
        
        public IBM.Data.Tools.Utilities.Common.FormatFlags GetFormatFlagsForConnection(string connXml)
        {
            FormatFlags formatFlags = FormatFlags.Default;
            try
            {
                VSProviderFactory vsProvFactory = new VSProviderFactory();
                VSConnection vsConn = vsProvFactory.CreateConnection(connXml);
                formatFlags = vsConn.GetFormatFlags();
            }
            catch
            {
            }
            return formatFlags;
        }

        public int GetKeywordListIdentifierForConnectionName(string connName)
        {
            // Any failure gives 0.
            int result = 0;
            try
            {
                // get the connection Xml string
                String connectionXml = GetConnectionInfoString(connName);
                // get the connection object
                VSProviderFactory vsProvFactory = new VSProviderFactory();
                VSConnection vsConn = vsProvFactory.CreateConnection(connectionXml);

                result = vsConn.GetKeywordListID();
            }
            catch
            {
            }
            return result;
        }


        /// <summary>
        /// Get the connection information from the cache if the server, 
        /// database and user value matches any connection in the list of valid 
        /// connections.
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="dbName"></param>
        /// <param name="userName"></param>
        /// <param name="conn"></param>
        /// <param name="xmlConnection"></param>
        /// <returns></returns>
        public bool getConnectionMatch(String serverName, String dbName,
                                       String userName, out DB2ConnectionInfo conn,
                                       out String xmlConnection)
        {
            string serverVal = null, dbNameVal = null, userNameVal=null;
            System.Data.Common.DbConnectionStringBuilder connBuilder;
            object dbObject, userObj, serverObj;
            XmlNode connNode;
            XmlDocument connStrDoc;

            conn = null;
            xmlConnection = null;
            bool bRet = false;
            try
            {
                // This walks every cached connection and parses each one's connection string with
                // DbConnectionStringBuilder. It looks only at the "server", "user id" (or the
                // driver's "uid") and "database" keys.
                ArrayList connList = CacheDom.getConnectionList();
                // walk the list of connection strings
                foreach (DB2ConnectionInfo dbConn in connList)
                {
                    dbNameVal = null;
                    userNameVal = null;
                    serverVal = null;                    

                    connBuilder = new System.Data.Common.DbConnectionStringBuilder();
                    connBuilder.ConnectionString = dbConn.getConnString();

                    if (connBuilder.TryGetValue("server", out serverObj))
                        serverVal = serverObj.ToString();

                    if (connBuilder.TryGetValue("user id", out userObj) || connBuilder.TryGetValue("uid", out userObj))
                        userNameVal = userObj.ToString();

                    if (connBuilder.TryGetValue("database", out dbObject))
                        dbNameVal = dbObject.ToString();

                    // the database has to be given on both sides and has to match
                    if (!StringUtil.hasValue(dbName) ||
                        !StringUtil.hasValue(dbNameVal) ||
                        string.Compare(dbName, dbNameVal, true) != 0)
                        continue;

                    // the server has to match or be missing on both sides
                    if (StringUtil.hasValue(serverName) && StringUtil.hasValue(serverVal))
                    {
                        if (string.Compare(serverName, serverVal, true) != 0)
                            continue;
                    }
                    else if (StringUtil.hasValue(serverName) || StringUtil.hasValue(serverVal))
                        continue;

                    // the user has to match or be missing on both sides
                    if (StringUtil.hasValue(userName) && StringUtil.hasValue(userNameVal))
                    {
                        if (string.Compare(userName, userNameVal, true) != 0)
                            continue;
                    }
                    else if (StringUtil.hasValue(userName) || StringUtil.hasValue(userNameVal))
                        continue;

                    // The cached node is cloned into a fresh document so that the returned
                    // OuterXml is a standalone connection element. The element name comes from
                    // CacheElem.Connnode.
                    connStrDoc = new XmlDocument();                        
                    connNode = connStrDoc.CreateElement(CacheElem.Connnode.ToString());
                    ConnectionXml.writeConnection(connStrDoc, dbConn, ref connNode);

                    // The first cached connection that matches and yields non-empty XML wins, and
                    // the loop stops. A match whose clone comes out empty is skipped, and the
                    // search goes on.
                    if (connNode != null && StringUtil.hasValue(connNode.OuterXml))
                    {
                        xmlConnection = connNode.OuterXml;
                        bRet = true;
                        conn = dbConn;
                        break;
                    }
                }
            }
            catch
            {
                // Any failure, such as a connection string that DbConnectionStringBuilder cannot
                // parse, ends the whole search with false. Later connections in the list are not
                // tried, and conn and xmlConnection stay null.
                bRet = false;
            }
            
            return bRet;
        }
    }
}
