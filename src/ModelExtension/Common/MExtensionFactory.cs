/*
 * Routes context-menu commands, menu status queries and object enumeration for a selected
 * data-view node to registered model extensions. LoadMetaData fills two registries from XML:
 * MExtensionManager holds package extensions and MExtensionBaseManager holds class-object
 * extensions. Both are looked up by node id or invariant name, and package extensions are always
 * tried before class-object extensions. For menus, an argument array is built from the node and
 * its locked provider connection. Click_, Enable_ and Visible_ methods are then resolved on the
 * extension by reflection and cached in static dictionaries. Static per-designer counters are kept
 * separately.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.Data.Common;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data; 

using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;

using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.VSHelp80;
using Microsoft.VisualStudio.Shell;
using System.IO;

namespace IBM.Data.Tools.ModelExtension.Common
{
    /// <summary>
    /// Class to store common attributes for MExtension framework
    /// </summary>
    public class MExtensionFactory : ExtensionFactory
    {
        /// <summary>
        /// Data hierarchy accessor to invoke context menu commands
        /// </summary>
        internal static DataViewHierarchyAccessor lastHierarchy = null;

        /// <summary>
        /// Caches Click_ methods resolved by reflection, keyed by extension type and menu name.
        /// </summary>
        private static Dictionary<string, MethodInfo> _menuCallbacks = new Dictionary<string, MethodInfo>();
        /// <summary>
        /// The setter replaces the whole static cache, so every Click_ method is resolved again by
        /// reflection on next use. Keys are the extension's Type.ToString() joined to the menu name
        /// with no separator; for example, type A.B.Ext and menu Foo give the key "A.B.ExtFoo".
        /// </summary>
        public static Dictionary<string, MethodInfo> MenuCallbacks
        {
            get { return _menuCallbacks; }
            set { _menuCallbacks = value; }
        }

        /// <summary>
        /// Caches Enable_ methods resolved by reflection, keyed by extension type and menu name.
        /// </summary>
        private static Dictionary<string, MethodInfo> _menuEnableCallbacks = new Dictionary<string, MethodInfo>();
        /// <summary>
        /// Uses the same key form as MenuCallbacks. Only Enable_ methods that were found are stored
        /// here; a missing Enable_ method leaves no entry.
        /// </summary>
        public static Dictionary<string, MethodInfo> MenuEnableCallbacks
        {
            get { return _menuEnableCallbacks; }
            set { _menuEnableCallbacks = value; }
        }

        /// <summary>
        /// Caches Visible_ methods resolved by reflection, keyed by extension type and menu name.
        /// </summary>
        private static Dictionary<string, MethodInfo> _menuVisibleCallbacks = new Dictionary<string, MethodInfo>();
        /// <summary>
        /// Uses the same key form as MenuCallbacks. Only Visible_ methods that were found are
        /// stored here.
        /// </summary>
        public static Dictionary<string, MethodInfo> MenuVisibleCallbacks
        {
            get { return _menuVisibleCallbacks; }
            set { _menuVisibleCallbacks = value; }
        }

        private static Dictionary<string, bool> _mExtensionDirtyList = new Dictionary<string, bool>();
        public static Dictionary<string, bool> MExtensionDirtyList
        {
            get { return _mExtensionDirtyList; }
            set { _mExtensionDirtyList = value; }
        }


        /// <summary>
        /// Maps a designer guid string to its counter. AddCounter seeds each entry at -1, so the
        /// first IncrementCounter returns 0.
        /// </summary>
        private static Dictionary<string, int> _designerCounters = new Dictionary<string, int>();
        public static Dictionary<string, int> DesignerCounters
        {
            get { return _designerCounters; }
            set { _designerCounters = value; }
        }

        /// <summary>
        /// Add counter for Designer DocData 
        /// </summary>
        /// <param name="designer">Designer Guid as string</param>
        public static void AddCounter(string designer)
        {
            // Dictionary.Add throws on a duplicate or null key, and the empty catch swallows it. A
            // second AddCounter for the same designer therefore keeps the current value instead of
            // resetting it to -1.
            try
            {
                // counter starting.. starts at -1
                DesignerCounters.Add(designer, -1);
            }
            catch 
            { 
            }
        }


        /// <summary>
        /// Change the counter for DocData by 1
        /// </summary>
        /// <param name="designer">DocData editor guid as string</param>
        /// <returns>new value of the counter</returns>
        public static int IncrementCounter(string designer)
        {
            // An unknown or null designer makes the indexer throw. The exception is swallowed and
            // the method returns 0, which cannot be told apart from the first increment after
            // AddCounter (-1 + 1 = 0).
            try
            {
                DesignerCounters[designer] = DesignerCounters[designer] + 1;

                return DesignerCounters[designer];
            }
            catch 
            { 
            }

            return 0;
        }

        /// <summary>
        /// Get counter for given DocData
        /// </summary>
        /// <param name="designer">DocData editor guid as sting</param>
        /// <returns>value of the counter, or 0 if there is none</returns>
        public static int GetDesignerCounter(string designer)
        {
            // TryGetValue already yields 0 on a miss, and a null key throws into the empty catch,
            // so callers see 0 for any unregistered designer.
            int count = 0;

            try
            {
                if (!DesignerCounters.TryGetValue(designer, out count))
                    count = 0;
            }
            catch 
            { 
            }
            return count;
        }

        /// <summary>
        /// Initialize model extensions metadata
        /// </summary>
        public override void InitializeMetaData()
        {
            // Only the package-extension list is checked. Once it is non-empty, later calls skip
            // the base load, so metadata is loaded at most once per process unless that list is
            // cleared.
            if (MExtensionManager.GetManager().ListOfExtensionsAvailable != null && MExtensionManager.GetManager().ListOfExtensionsAvailable.Length != 0)
                return;

            // both extension concepts are initialized in this call
            base.InitializeMetaData();
        }

        /// <summary>
        /// Update common mExtensions metadata from xml document
        /// </summary>
        /// <param name="xPathDoc">XML document with new metadata</param>
        public override void LoadMetaData(XmlDocument xPathDoc)
        {
            // LoadMetaData runs in two phases. Any failure in the first phase, including a null
            // document, is rethrown wrapped in InitMetaDataException. This means the second phase
            // never runs on a null document.
            ModelExtensions me = null;
            try
            {
                if (xPathDoc == null)
                    throw new InitMetaDataException("No IBM Extensions to load!");

                XmlNode node = xPathDoc.SelectSingleNode("IBMExtensions/ModelExtensions");
                object obj = XmlObjectUtil.CreateObject(node, "IBM.Data.Tools.Extension.Common.ModelExtensions");
                me = obj as ModelExtensions;

                // If the node does not deserialize to ModelExtensions, the package registry is
                // left as it was rather than cleared.
                if (me != null)
                    MExtensionManager.GetManager().ListOfExtensionsAvailable = me.IBMExtensionDefinition;
            }
            catch (Exception ex)
            {
                throw new InitMetaDataException("VSProvider MetaData Load:", ex);
            }

            // The second phase reads a ModelExtensions element nested inside the first one to fill
            // the class-object registry. Every failure here is swallowed, so a document without
            // that section still loads its package extensions.
            try
            {
                XmlNode node = xPathDoc.SelectSingleNode("IBMExtensions/ModelExtensions/ModelExtensions");
                object obj = XmlObjectUtil.CreateObject(node, "IBM.Data.Tools.Extension.Common.ModelExtensions");
                ModelExtensions mebase = obj as ModelExtensions;
                if (mebase != null)
                    MExtensionBaseManager.GetManager().ListOfExtensionsAvailable = mebase.IBMExtensionDefinition;

            }
            catch { }
           
            
        }

        /// <summary>
        /// get arguments
        /// </summary>
        /// <param name="hier">Selected node</param>
        /// <param name="itemId">Object ID in explore connections</param>
        /// <param name="args">Arguments to fill</param>
        private static void GetArgumentsCommon(DataViewHierarchyAccessor hier, int itemId, ref object[] args)
        {
            // Fills args[0..3] with the VSConnection, node name, node id and UI hierarchy; this is
            // the prefix shared by both argument layouts. The guard checks below run outside the
            // try, so they surface as InvokeExtensionCommandException, all with the same message.
            // Failures inside the try surface as CreateConnectionException.
            VSConnection conn = null;
            DbConnection dbC = null;
            
            if (hier == null)
                throw new InvokeExtensionCommandException("DataViewHierarchyAccessor is null");

            if (args == null)
                throw new InvokeExtensionCommandException("DataViewHierarchyAccessor is null");

            if (args.Length < 4)
                throw new InvokeExtensionCommandException("DataViewHierarchyAccessor is null");

            if (hier.GetNodeName(itemId) == null)
                throw new InvokeExtensionCommandException("DataViewHierarchyAccessor is null");

            if (hier.GetNodeName(itemId).Length == 0)
                throw new InvokeExtensionCommandException("DataViewHierarchyAccessor is null");

            if (hier.GetNodeId(itemId) == null)
                throw new InvokeExtensionCommandException("DataViewHierarchyAccessor is null");

            if (hier.GetNodeId(itemId).Length == 0)
                throw new InvokeExtensionCommandException("DataViewHierarchyAccessor is null");

            if (hier.Connection == null)
                throw new InvokeExtensionCommandException("DataViewHierarchyAccessor is null");


            // Every exception in this block is wrapped in CreateConnectionException. This includes
            // a null ConnectionSupport cast, a null provider and the null-hierarchy
            // InvokeExtensionCommandException below. Callers rely on that type to recognise
            // connection failures.
            try
            {
                #region VSCONNECTION (args[0])
              
                    // Create a VSConnection
                    VSConnectionSupport conn_supp = hier.Connection.ConnectionSupport as VSConnectionSupport;
                    
                    // When calling GetLockProviderObject, we should not pass the guid you pass to VisualStudio's GetLockObject!
                    dbC = hier.Connection.GetLockedProviderObject(-1) as DbConnection;
                

                    // The provider is looked up by the connection's invariant name. It then turns
                    // the locked ADO.NET connection into the VSConnection that extension callbacks
                    // receive.
                    string invariantName = conn_supp.InvariantName;
                    VSProvider   vProv     = ProviderManager.GetManager().GetProvider(invariantName);
                    conn = vProv.CreateConnection(dbC);
                
                    if (conn == null)
                        throw new CreateConnectionException("Could not create VSConnection from DataViewHierarchyAccessor");
                
                #endregion
                #region UidHierarchy (args[3])
                  
                    IVsUIHierarchy h = hier.Hierarchy;
                    if (h == null)
                        throw new InvokeExtensionCommandException("UIHierarchy is null");
                #endregion

                    // The slots are written only after every step has succeeded, so a failure
                    // leaves args[0..3] untouched.
                    args[0] = conn;
                    args[1] = hier.GetNodeName(itemId);
                    args[2] = hier.GetNodeId(itemId);
                    args[3] = h;
            }
            catch (Exception ex)
            {
                throw new CreateConnectionException("Could not create VSConnection from DataViewHierarchyAccessor", ex);
            }
            finally
            {
                // The unlock pairs with GetLockedProviderObject above and runs on success or
                // failure. It is skipped when the locked object did not cast to DbConnection.
                if (dbC != null) 
                {
                    hier.Connection.UnlockProviderObject();
                }
            }
        }

        /// <summary>
        /// Get arguments
        /// </summary>
        /// <param name="hier">Selected node</param>
        /// <param name="itemId">Object ID in explore connections</param>
        /// <param name="args">Created arguments</param>
        private static void GetArgsInvokeHandler(DataViewHierarchyAccessor hier, int itemId, out object[] args)
        {
            // The layout for package extensions is [connection, name, id, UI hierarchy, accessor,
            // itemId], so their Click_/Enable_/Visible_ methods must take six parameters. A
            // CreateConnectionException from GetArgumentsCommon ends up as the InnerException of
            // the InvokeExtensionCommandException thrown here.
            args = new object[6];

            try
            {
                
                    GetArgumentsCommon(hier, itemId, ref args);

                    args[4] = hier;
                    args[5] = itemId;

            }
            catch (Exception ex)
            {
                throw new InvokeExtensionCommandException("Could not getArguments from DataViewHierarchyAccessor", ex);
            }
        }


        /// <summary>
        /// Get arguments
        /// </summary>
        /// <param name="hier">Selected node</param>
        /// <param name="itemId">Object ID in explore connections</param>
        /// <param name="args">Created arguments</param>
        private static void GetArgumentsObjectDetails(DataViewHierarchyAccessor hier, int itemId, out object[] args)
        {
            // The layout for class-object extensions is [connection, name, id, UI hierarchy,
            // schema, accessor, itemId], plus specificName at index 7 when the node has a
            // SpecificName property. MethodInfo.Invoke needs the array length to match the
            // callback's parameter count, so callbacks for such nodes must take eight parameters.
            args = new object[7];

            try
            {
                
                object no = hier.GetObjectProperty(itemId, "SpecificName");

                if (no != null)
                {
                    // The array is resized before GetArgumentsCommon runs, so the common slots are
                    // written into the same array that already holds specificName. A non-string
                    // SpecificName fails the cast and is rethrown wrapped.
                    args = new object[8];

                    string specificName = (string)no;
                    args[7] = specificName;
                }

                GetArgumentsCommon(hier, itemId, ref args);

                // A null Schema property yields a null string at index 4; only a non-string value
                // throws.
                string schema = (string)hier.GetObjectProperty(itemId, "Schema");
                
                args[4] = schema;
                args[5] = hier;
                args[6] = itemId;
            }
            catch (Exception ex)
            {
                throw new InvokeExtensionCommandException("Could not getArgumentsObjectDetails from DataViewHierarchyAccessor", ex);
            }
            return;

        }
	    
        /// <summary>
        /// Invoke command hander
        /// </summary>
        /// <param name="hier">DataViewHierarchyAccessor being invoked</param>
        /// <param name="itemId">Object ID in explore connections</param>
        /// <param name="cmdID">Id for the menu clicked</param>
        /// <returns>True is menu handled, otherwise an exception is thrown</returns>
        public static bool InvokeCommandHandler(DataViewHierarchyAccessor hier, int itemId, int cmdID)
        {
            // Every exception is turned into a message box and a true result. The method throws
            // only when no extension handled the command without error.
            bool invoked = false; 
            object[]  args = null;

            try
            {
                // The null check short-circuits before GetNodeId is called, and the node id is
                // then used as the key into both extension registries.
                if (hier == null || hier.GetNodeId(itemId) == null || hier.GetNodeId(itemId).Length == 0)
                    throw new InvokeExtensionCommandException("DataViewHierarchyAccessor is null or GetNodeID returned  null");

                string exId = hier.GetNodeId(itemId).ToString();

  
                List<MExtensionBase> invokeList = new List<MExtensionBase>();
                
                List<MExtension> packExtList = MExtensionManager.GetManager().GetMExtensions(exId);

                // extensions derived from mextension
                if (packExtList != null && packExtList.Count != 0)
                {
                    GetArgsInvokeHandler(hier, itemId, out args);
                    // The package extensions are cast to the base type so that one InvokeHandler
                    // serves both registries. They are still invoked with the six-slot argument
                    // layout.
                    invokeList = packExtList.ConvertAll<MExtensionBase>(m => (MExtensionBase)m);

                    if (invokeList.Count != 0)
                    {
                        GetArgsInvokeHandler(hier, itemId, out args);
                        if (InvokeHandler(invokeList, cmdID, args))
                            invoked = true;
                    }
                }

                // new class object extensions
                if (!invoked)
                {
                    // Class-object extensions are consulted only when no package extension ran a
                    // Click_ method. They receive the seven- or eight-slot object-details
                    // arguments.
                    invokeList = MExtensionBaseManager.GetManager().GetMExtensionBases(exId);
                    if (invokeList != null && invokeList.Count != 0)
                    {
                        GetArgumentsObjectDetails(hier, itemId, out args);
                        if (InvokeHandler(invokeList, cmdID, args))
                            invoked = true;
                    }
                }
            }
            catch (CreateConnectionException ccon)
            {
                // Shows the exception text and reports the command as handled, so no further error
                // is raised to the caller.
                MessageBox.Show(ccon.Message);
                invoked = true;
            }
            catch (Exception e)
            {
                // Exceptions arrive wrapped. A Click_ callback failure comes as
                // InvokeExtensionCommandException wrapping a TargetInvocationException, whose
                // inner exception is what the callback threw. A null VSConnection comes as
                // InvokeExtensionCommandException wrapping a CreateConnectionException that wraps
                // another. In both cases the exception two levels down is the one tested.
                if (e.InnerException != null)
                {
                    if (e.InnerException.InnerException != null)
                    {
                        // A CreateConnectionException two levels down gets the localized database
                        // error message instead of the generic menu error.
                        CreateConnectionException cce = e.InnerException.InnerException as CreateConnectionException;
                        if (cce != null)
                        {
                            MessageBox.Show(IBM.Data.Tools.Utilities.Common.CNLS.loadString("ErrorDbStop"),
                                IBM.Data.Tools.Utilities.Common.CNLS.loadString("GeneralError"));
                            invoked = true;
                            return invoked;
                        }
                        else
                        {
                            // A FileNotFoundException for the exact assembly display name compared
                            // below gets a localized prerequisite message with help text. Any
                            // other file name falls through to the generic message.
                            FileNotFoundException fnfe = e.InnerException.InnerException as FileNotFoundException;
                            if (fnfe != null && fnfe.FileName != null && fnfe.FileName.Equals("vjslib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"))
                            {
                                string errMsg = IBM.Data.Tools.Utilities.Common.CNLS.loadString("XAML_PREREQ_NEEDED") + "\n\n" + IBM.Data.Tools.Utilities.Common.CNLS.loadString("XAML_PREREQ_NEEDED_HELP");
                                MessageBox.Show(errMsg, IBM.Data.Tools.Utilities.Common.CNLS.loadString("GeneralError"));
                                invoked = true;
                                return invoked;
                            }
                        }
                    }
                    MessageBox.Show(IBM.Data.Tools.Utilities.Common.CNLS.loadString("ErrorInvokeMenu"),
                        IBM.Data.Tools.Utilities.Common.CNLS.loadString("GeneralError"));
                }
                else
                {
                    MessageBox.Show(IBM.Data.Tools.Utilities.Common.CNLS.loadString("ErrorInvokeMenu"),
                        IBM.Data.Tools.Utilities.Common.CNLS.loadString("GeneralError"));
                }
                invoked = true;
            }

            // The catches above all set invoked, so reaching the throw means no registered
            // extension both supported the feature and had a Click_ method.
            if (!invoked)
                throw new InvokeExtensionCommandException("No action handler found for cmdID:" + cmdID.ToString());
            return invoked;
        }

        /// <summary>
        /// Set command status
        /// </summary>
        /// <param name="hier">Selected node</param>
        /// <param name="itemId">ItemId</param>
        /// <param name="cmdID">SelectionCommand menu id</param>
        /// <param name="status">Status of the menu command</param>
        /// <returns>success or not</returns>
        public static bool SetCommandStatus(DataViewHierarchyAccessor hier, int itemId, int cmdID, OleCommandStatus status)
        {
            // Status depends first on the connection: the feature must be listed in the
            // VSConnection's model features before any extension is asked. The throw at the end
            // sits outside the try, so it is not rewrapped.
            bool set = false;
            object[] args = null;
            DbConnection conn = null;
            VSConnectionSupport connSupp = null;
            String invariantName = null;
            VSProvider vProv = null;

            try
            {
                if (hier == null || hier.GetNodeId(itemId) == null || hier.GetNodeId(itemId).Length == 0)
                    throw new SetStatusException("DataViewHierarchyAccessor is null or GetNodeID returned  null");

                
                // Create VS Connection
                connSupp = hier.Connection.ConnectionSupport as VSConnectionSupport;
                // A null ConnectionSupport throws NullReferenceException at the next line. The
                // generic catch wraps it, and the finally block skips unlocking because conn is
                // still null.
                conn = hier.Connection.GetLockedProviderObject(-1) as DbConnection;
                invariantName = connSupp.InvariantName;
                vProv = ProviderManager.GetManager().GetProvider(invariantName);
                VSConnection vConn = null;
                bool isFeatureSupported = false;

                // With no provider or no VSConnection, isFeatureSupported stays false. The method
                // then ends in the SetStatusException below, leaving status unchanged.
                if (vProv != null)
                {
                    // Create the VSConnection
                    vConn = vProv.CreateConnection(conn);
                    if (vConn != null)
                    {
                        // Command ids are resolved in two steps. If the int overload names the
                        // command, it is a ModelFeature enum value. Otherwise the string overload
                        // gives a name X, the feature checked is "cmdIBMX" and the callbacks are
                        // Enable_X and Visible_X.
                        string menuString = MExtensionCommon.CommandIDToString(cmdID);
                        if (menuString != null)
                            isFeatureSupported = vConn.ListOfModelFeatures.IsFeatureSupported((ModelFeature)cmdID);
                        else
                        {
                            menuString = MExtensionCommon.CommandIDToString(cmdID.ToString());
                            if (menuString != null)
                                isFeatureSupported = vConn.ListOfModelFeatures.IsFeatureSupported("cmdIBM" + menuString);
                        }
                    }
                }

                // An unsupported feature leaves set false. The method therefore throws rather than
                // hiding the menu.
                if (isFeatureSupported)
                {
                    string exId = hier.GetNodeId(itemId).ToString();

                    List<MExtensionBase> invokeList = new List<MExtensionBase>();

                    List<MExtension> packExtList = MExtensionManager.GetManager().GetMExtensions(exId);

                    // extensions derived from mextension
                    if (packExtList != null && packExtList.Count != 0)
                    {
                        GetArgsInvokeHandler(hier, itemId, out args);
                        invokeList = packExtList.ConvertAll<MExtensionBase>(m => (MExtensionBase)m);
                        GetArgsInvokeHandler(hier, itemId, out args);

                        // SetStatus returns true whenever it does not throw. Class-object
                        // extensions are therefore asked only when no package extension is
                        // registered for the node id.
                        if (SetStatus(invokeList, cmdID, status, args))
                            set = true;
                    }

                    // new class object extensions
                    if (!set)
                    {
                        invokeList = MExtensionBaseManager.GetManager().GetMExtensionBases(exId);
                        if (invokeList != null && invokeList.Count != 0)
                        {
                            GetArgumentsObjectDetails(hier, itemId, out args);

                            if (SetStatus(invokeList, cmdID, status, args))
                                set = true;
                        }
                    }
                }
            }
            // Provider does not create VSConnection object, so just enable menu; 
            // This menu command will ultimately be invalid.             
            catch (CreateConnectionException)
            {
                // A CreateConnectionException that reaches this method directly leaves the menu
                // enabled, visible and supported and counts as handled.
                status.Enabled = true;
                status.Visible = true;
                status.Supported = true;
                set = true;

            }

            catch (Exception e)
            {
                // Argument-building failures arrive here wrapped in
                // InvokeExtensionCommandException, not as CreateConnectionException, so they are
                // rethrown as SetStatusException.
                throw new SetStatusException("Error in menu SetStatus:", e);
            }

            finally
            {
                if (conn != null)
                {
                    hier.Connection.UnlockProviderObject();
                }
            }

            if (!set)
                throw new SetStatusException("Some error in SetStaus: Make sure Click_<commandName>  is available in your extension for cmdIBM<CommandName>:" + cmdID.ToString());
            
            return set;
        }
        

        /// <summary>
        /// Enumerate restrictions for given type from extension
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="vsConnection"></param>
        /// <param name="restrictions"></param>
        /// <param name="sort"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static DataReader Enumerate(
            string typeName,
            VSConnection vsConnection,
            object[] restrictions,
            string sort,
            object[] parameters)
        {
            // parameters[0] carries the provider invariant name, which is the key into both
            // registries. Package extensions are tried first and the first non-null reader wins.
            // When no extension is registered or none returns a reader, the result is null, not an
            // exception.
            DataReader reader = null;
            try
            {
                string invariantName;
                List<MExtension> packageModelExtensions;
                List<MExtensionBase> modelExtensions;

                if (parameters == null)
                    throw new ArgumentException("Invalid arguments to Enumerate");
                if (parameters.Length == 0)
                    throw new ArgumentException("Invalid arguments to Enumerate");
                if (parameters[0] == null)
                    throw new ArgumentException("Invalid arguments to Enumerate");
                if (parameters[0].ToString() == null)
                    throw new ArgumentException("Invalid arguments to Enumerate");
                if (parameters[0].ToString().Length == 0)
                    throw new ArgumentException("Invalid arguments to Enumerate");
                if (vsConnection == null)
                    throw new ArgumentException("Invalid arguments to Enumerate");

                // Every validation failure above throws ArgumentException, and the outer catch
                // rewraps it as EnumerateException.
                invariantName = parameters[0].ToString();
                packageModelExtensions = MExtensionManager.GetManager().GetMExtensions(invariantName);

                // try packages - these extensions use model extensions, but are implemented differently
                if (packageModelExtensions != null && packageModelExtensions.Count > 0)
                {
                    // A null typeName throws here, but only when package extensions exist. The
                    // exception is rewrapped as EnumerateException.
                    string           connTypeName =  typeName.Trim().ToUpper();

                    foreach (MExtension me in packageModelExtensions)
                    {
                        // For these four upper-cased type names, a non-null first restriction
                        // becomes the schema filter on the shared VSConnection. Package extensions
                        // receive no restrictions array, so this is how they see the schema. The
                        // filter is reset before every extension call and persists on the
                        // connection afterwards.
                        if (connTypeName == "TABLE__SE" ||
                            connTypeName == "VIEW__SE" ||
                            connTypeName == "PROCEDURE__SE" ||
                            connTypeName == "FUNCTION__SE")
                        {
                            if (restrictions != null)
                            {
                                if (restrictions.Length > 0)
                                {
                                    if (restrictions[0] != null)
                                    {
                                        vsConnection.ConnFilterInfo.SchemaFilter = "";
                                        vsConnection.ConnFilterInfo.SchemaFilter = restrictions[0].ToString();
                                    }
                                }
                            }
                        }

                        // Each package extension gets the same arguments. The loop stops at the
                        // first extension that returns a reader.
                        reader = me.Enumerate(typeName, vsConnection, parameters[0].ToString(), sort);
                        if (reader != null)
                            break;
                    }
                }

                if (reader != null)
                    return reader;

                // new class object extensions
                modelExtensions = MExtensionBaseManager.GetManager().GetMExtensionBases(invariantName);
                // Class-object extensions receive the restrictions array directly instead of
                // through the connection filter.
                if (modelExtensions != null)
                {
                    foreach (MExtensionBase mebase in modelExtensions)
                    {
                        reader = mebase.Enumerate(typeName, vsConnection, parameters[0].ToString(), restrictions, sort);
                        if (reader != null)
                            break;
                        // else if no reader, just continue
                    }
                }

                return reader;

            }
            catch (Exception e)
            {
                throw new EnumerateException("Enumerate error:", e);
            }

      
        }


        /// <summary>
        /// SetStatus Handler
        /// </summary>
        /// <param name="invokeList">Extensions to ask</param>
        /// <param name="cmdID">SelectionCommand menu id</param>
        /// <param name="status">Status of the menu command</param>
        /// <param name="args">Arguments for the callbacks</param>
        /// <returns></returns>
        private static bool SetStatus(List<MExtensionBase> invokeList, int cmdID, OleCommandStatus status, object[] args)
        {
            // Supported is set to true before any work, so it stays true even when an extension
            // callback throws. Only the first extension whose feature list includes the command
            // sets Enabled and Visible. If none does, the menu is hidden and true is still
            // returned.
            bool set = false;

            status.Supported = true;
            
            try
            {
                
                    foreach (MExtensionBase ext in invokeList)
                    {
                        bool isFeatureSupported = false;

                        // Feature matching uses the same two-step mapping as SetCommandStatus.
                        // Enum-mapped commands use the extension's IsFeatureSupported, and
                        // string-mapped ones look up "cmdIBM" + name in ListOfFeatures.
                        string menuName = MExtensionCommon.CommandIDToString(cmdID);

                        #region support both old and new MExtension classes
                        if (menuName != null)
                        {
                            // extensions based on mextension
                            isFeatureSupported = ext.IsFeatureSupported((ModelFeature)cmdID);
                        }
                        else
                        {
                            // extensions converted to base class derived
                            menuName = MExtensionCommon.CommandIDToString(cmdID.ToString());
                            if (menuName != null)
                                isFeatureSupported = ext.ListOfFeatures.IsFeatureSupported("cmdIBM" + menuName);
                        }
                        #endregion

                        if (isFeatureSupported)
                        {
                            // if set status callback not implemented, assume the menu is enabled and visible
                            bool result;
                            MethodInfo m;
                            // A cached method is invoked directly. Otherwise reflection looks up
                            // Enable_ + menuName; for type A.B.Ext and menu Foo, it looks for
                            // Enable_Foo and caches it under "A.B.ExtFoo". When no such method
                            // exists, the menu is treated as enabled and nothing is cached, so the
                            // lookup repeats on each query.
                            if (MenuEnableCallbacks.TryGetValue(ext.GetType() + menuName, out m) && m != null)
                                result = (bool)m.Invoke(ext, args);
                            else
                            {
                                m = ext.GetType().GetMethod("Enable_" + menuName);
                                if (m != null)
                                {
                                    result = (bool)m.Invoke(ext, args);
                                    // The method is added to the cache only after its call
                                    // returns. A throwing callback is therefore resolved again
                                    // next time.
                                    MenuEnableCallbacks.Add(ext.GetType() + menuName, m);
                                }
                                else
                                    result = true;
                            }

                            if (result)
                                status.Enabled = true;
                            else
                                status.Enabled = false;

                            status.Visible = false;

                            // Visibility is resolved the same way through Visible_ + menuName and
                            // defaults to true when the method is absent. GetMethod throws
                            // AmbiguousMatchException for overloaded callbacks, which is rethrown
                            // wrapped in SetStatusException.
                            if (MenuVisibleCallbacks.TryGetValue(ext.GetType() + menuName, out m) && m != null)
                                result = (bool)m.Invoke(ext, args);
                            else
                            {
                                m = ext.GetType().GetMethod("Visible_" + menuName);
                                if (m != null)
                                {
                                    result = (bool)m.Invoke(ext, args);
                                    MenuVisibleCallbacks.Add(ext.GetType() + menuName, m);
                                }
                                else
                                    result = true;
                            }

                            if (result)
                                status.Visible = true;
                            else
                                status.Visible = false;

                            set = true;
                            break;
                        }


                    }

            }
            catch (Exception e)
            {
                throw new SetStatusException("SetStatus error:" + cmdID.ToString(), e);
            }

            // no extension handles the command, so hide the menu
            if (!set)
            {
                // No extension in the list supports the command, so the menu is hidden. Enabled
                // keeps its incoming value.
                status.Visible = false;
                set = true;
            }

            return set;
        }

        /// <summary>
        /// Invoke Handler
        /// </summary>
        /// <param name="invokeList">Extensions to ask</param>
        /// <param name="cmdID">SelectionCommand menu id</param>
        /// <param name="args">Arguments for the callback</param>
        /// <returns>true if a handler was invoked</returns>
        private static bool InvokeHandler(List<MExtensionBase> invokeList, int cmdID, object[] args)
        {

            // Only the first extension that both supports the feature and has a Click_ method is
            // run. An extension that supports the feature but lacks Click_ is skipped and the next
            // one is tried.
            bool status = false;
 
            try
            {

                foreach (MExtensionBase ext in invokeList)
                {
                    bool isFeatureSupported = false;

                    string menuName = MExtensionCommon.CommandIDToString(cmdID);

                      #region support both old and new MExtension classes
                      // For enum-mapped commands, the three named XAML menus count as supported on
                      // every extension without consulting its feature list.
                      if (menuName != null)
                       {
                            // extensions based on mextension
                            if (menuName == "TableNewXaml" || menuName == "ViewNewXaml" || menuName == "ProcNewXaml")
                                isFeatureSupported = true;
                            else
                                isFeatureSupported = ext.IsFeatureSupported((ModelFeature)cmdID);
                        }
                        else
                        {
                            // extensions converted to base class derived
                            menuName = MExtensionCommon.CommandIDToString(cmdID.ToString());
                            if (menuName != null)
                                isFeatureSupported = ext.ListOfFeatures.IsFeatureSupported("cmdIBM" + menuName);
                        }
                        #endregion

                        if (isFeatureSupported)
                        {

                            // look up the cached menu callback, otherwise resolve the Click_ method of the extension
                            MethodInfo m = null;
                            // When the cache is empty, no lookup is made and m stays null, so
                            // resolution falls through to reflection.
                            if (MenuCallbacks != null && MenuCallbacks.Count != 0)
                                MenuCallbacks.TryGetValue(ext.GetType() + menuName, out m);

                            if (m == null)
                            {
                                // Only methods that were found are cached under the same
                                // type-plus-menu key as the status caches. A missing Click_ is
                                // looked up again on every invocation.
                                m = ext.GetType().GetMethod("Click_" + menuName);
                                if (m != null)
                                    MenuCallbacks.Add(ext.GetType() + menuName, m);
                            }

                            if (m != null)
                            {
                                // The callback's return value is ignored; running it counts as
                                // handling. Exceptions come back as TargetInvocationException,
                                // which the catch below wraps. InvokeCommandHandler unwraps these
                                // two levels to choose its message.
                                m.Invoke(ext, args);
                                status = true;
                                break;
                            }
                        }


                    }

            }
            catch (Exception e)
            {
                throw new InvokeExtensionCommandException("Error invoking action handler:" + cmdID.ToString(), e);
            }


            
            return status;

        }


        /// <summary>
        /// Get extensions from the list of extensions based on the invariantname.
        /// </summary>
        /// <param name="extensionName">Extension name as [assembly+namespace]</param>
        /// <param name="mExtensionList"> To be returned mextension object </param>
        /// <returns>true if a registered extension for the provider is found</returns>
        public static bool GetExtensionFromList(string extensionName, out List<MExtension> mExtensionList)
        {
            // Returns true only when the name is registered with a non-empty list. On a registered
            // but empty entry the out list is that empty list; on a miss it is null.
            mExtensionList = null;

            if (MExtensionManager.GetManager().ExtensionList.TryGetValue(extensionName, out mExtensionList))
                if (mExtensionList == null || mExtensionList.Count == 0)
                {  
                    return false;
                }
                else
                   return true;

            return false;
        }

       

    }
}
