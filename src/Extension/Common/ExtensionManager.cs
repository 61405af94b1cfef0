/*
 * Loads extension instances of type T from assemblies described by ExtensionDefinition records,
 * creates them by reflection and caches them per extension name in extensionList. A lookup runs
 * GetExtensions, then GetAssemblyDefnFromName over listOfExtensionsAvailable, then GetExtension,
 * which checks the cache and otherwise goes through RegisterExtension, CreateExtension and
 * GetAssembly. Loaded assemblies are kept in the shared ExtensionManagerBase.AssemblyList, keyed
 * by friendly name, so later loads reuse them. ListOfExtensionsAvailable must be set before
 * name-based lookups can find anything, while RegisterExtensions takes definitions directly. The
 * class also offers a static publisher-key check, provider version lookup through
 * DbProviderFactories, and a feature list built from the registered names.
 */
namespace IBM.Data.Tools.Extension.Common
{
    using System;
    using System.Reflection;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    using IBM.Data.Tools.Utilities.Common;

    /// <summary>
    /// Generic base class that houses extension
    /// </summary>
    /// <typeparam name="T">Type of tools extension</typeparam>
    public partial class ExtensionManager<T> where T : ExtensionBase
    {
        /// <summary>
        /// Dictionary housing loaded data source extensions
        /// </summary>
        private Dictionary<string, List<T>> extensionList;

        /// <summary>
        /// Gets or sets the list of extensions
        /// </summary>
        public Dictionary<string, List<T>> ExtensionList
        {
            // Returns the live map itself, so entries a caller adds or removes change what
            // GetExtensions, GetExtensionFromList and GetFeatureListForKeys see.
            get { return this.extensionList; }
            // Replacing the map drops every registered instance from this manager's view; loaded
            // assemblies stay in the shared ExtensionManagerBase.AssemblyList.
            set { this.extensionList = value; }
        }

        /// <summary>
        /// Create a new extension manager
        /// </summary>
        protected ExtensionManager()
        {
            // Starts with no registered instances; RegisterExtensions registers its input only
            // while this map is empty.
            this.extensionList = new Dictionary<string, List<T>>();
            this.extensionList = new Dictionary<string, List<T>>();
            // trustedPublishers is static, so each construction of a manager of this closed
            // generic type replaces the shared list with a new one holding only the single entry
            // added next, and Validate then sees just that entry.
            trustedPublishers = new List<string>();
            trustedPublishers.Add("ibm");            
        }

        /// <summary>
        /// Clear all data source owned by extension
        /// </summary>
        public void ClearExtensionList()
        {
            // Only the registered instances are dropped; assemblies already loaded remain cached
            // in ExtensionManagerBase.AssemblyList, so registering again reuses them instead of
            // loading the files again.
            try
            {
                this.extensionList.Clear();
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as ExtensionException with the original as its inner
                // exception.
                throw new ExtensionException("Could not clear extension list", ex);
            }
        }

        /// <summary>
        /// Gets or sets the list of extensions
        /// </summary>
        private ExtensionDefinition[] listOfExtensionsAvailable;

        /// <summary>
        /// Gets or sets the list of extensions
        /// </summary>
        public ExtensionDefinition[] ListOfExtensionsAvailable
        {
            // Definitions searched by name in GetAssemblyDefnFromName and
            // RegisterExtension(string); while this is null or empty those lookups find nothing,
            // GetExtensions returns an empty list and RegisterExtension(string) returns false.
            get { return this.listOfExtensionsAvailable; }
            set { this.listOfExtensionsAvailable = value; }
        }
        
        /// <summary>
        /// List of trusted publishers
        /// </summary>
        static private List<string> trustedPublishers = new List<string>();

        /// <summary>
        /// Validate if the key belongs to a trusted publisher
        /// </summary>
        static public bool Validate(string key)
        {
            // A null key throws, while an empty key is simply not a match.
            if (key == null)
            {
                throw new ArgumentException("Validate extension error", key);
            }

            if (key.Length == 0)
            {
                return false;
            }

            // List.Contains uses default string equality, so matching is exact and case-sensitive:
            // a key that differs from a listed entry only in letter case returns false.
            if (trustedPublishers.Contains(key))
                return true;

            return false;
        }

        /// <summary>
        /// Register the set of data source extensions with the manager
        /// </summary>
        /// <param name="extensions">extensions to register</param>
        public virtual bool RegisterExtensions(ExtensionDefinition[] extensions)
        {
            // Null or empty input throws instead of returning false.
            if (extensions == null || extensions.Length == 0)
            {
                throw new ArgumentException("RegisterExtensions error");
            }

            //Extensions are already registered
            if (this.extensionList != null)
            {
                // Any non-empty map counts as already registered, so a second call returns true
                // without looking at its argument; ClearExtensionList empties the map so
                // definitions can be registered again.
                if (this.extensionList.Count > 0)
                {
                    return true;
                }
            }
            
            // Definitions are registered in array order. If the second of three fails, the first
            // stays registered, the third is never tried and false is returned; the map is then
            // non-empty, so the next call returns true at once.
            foreach (ExtensionDefinition extensionDefinition in extensions)
            {
                //If one fails, we want to stop, but return false.                    
                if (this.RegisterExtension(extensionDefinition) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Register a single extension with the database tools manager.
        /// This extension will be loaded by the manager so it can be used by the db2 tools.
        /// </summary>
        /// <param name="extensionDefn">the provider definition</param>
        public virtual bool RegisterExtension(ExtensionDefinition extensionDefn)
        {
            if (extensionDefn == null)
            {
                throw new ArgumentException("RegisterExtension error");
            }

            // Each assembly in the definition is registered under the definition's name, so one
            // name can collect several instances, one per assembly.
            AssemblyDefinition[] assemblies = extensionDefn.IBMAssemblyDefinition;

            // Stops at the first assembly whose registration returns false; instances registered
            // before it remain in the map.
            foreach (AssemblyDefinition assemblyDefn in assemblies)
            {
                //If one fails, we want to stop, but return false.
                if (this.RegisterExtension(extensionDefn.name, assemblyDefn) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the extensions
        /// </summary>
        protected virtual List<T> GetExtensions(string extensionName)
        {

            AssemblyDefinition[] assemblies;
            List<T> extensionInstances = null;
            T extensionInstance;

            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "extensionList.Count :" + this.extensionList.Count.ToString());
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetExtensions, 1, "extensionList.Count :" + this.extensionList.Count.ToString());

            // TryGetValue leaves extensionInstances null when the name is absent; a null name
            // makes the dictionary throw ArgumentNullException.
            this.extensionList.TryGetValue(extensionName, out extensionInstances);

            // The definitions are consulted only when no instance is cached. The list built here
            // is new; instances reach the map through the registration inside GetExtension, not
            // through this list.
            if (extensionInstances == null || extensionInstances.Count == 0)
            {
                extensionInstances = new List<T>();

                assemblies = null;

                // For this one name the lookup also requires a definition whose version field
                // equals the version string passed, so a definition with the right name but
                // another version is not used and an empty list results.
                if (extensionName.Equals("IBM.Data.Informix"))
                {
                    string assemblyVersion = null;
                    assemblyVersion = ExtensionManager<T>.GetAssemblyVersionForExtension(extensionName);
                    assemblyVersion = "9.0.0.2";
                    assemblies = this.GetAssemblyDefnFromName(extensionName, assemblyVersion);
                }
                else 
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetAssemblyDefnFromName");
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetExtensions, 2, "GetAssemblyDefnFromName");
                    // Every other name takes the first definition whose name matches, regardless
                    // of version.
                    assemblies = this.GetAssemblyDefnFromName(extensionName);                    
                }

                // No matching definition yields an empty list, never null.
                if (assemblies == null)
                {
                    return extensionInstances;
                }

                foreach (AssemblyDefinition assemblyDefn in assemblies)
                {
                    // GetExtension returns the cached instance for this assembly or creates and
                    // registers one; a null result, which comes from a registration that returned
                    // false, is left out, so the list can be shorter than the assembly array.
                    extensionInstance = this.GetExtension(extensionName, assemblyDefn);
                    if (extensionInstance != null)
                    {
                        extensionInstances.Add(extensionInstance);
                    }
                }
            }

            // A cached, non-empty list is returned as the map's own List instance, so callers that
            // modify it change the cache.
            return extensionInstances;
        }

        /// <summary>
        /// Gets the assembly version for extension
        /// </summary>
        /// <param name="extensionName">name of the extension</param>
        /// <returns>assembly version</returns>
        public static string GetAssemblyVersionForExtension(string extensionName)
        {
            // "Version=9.0.0.1, Culture=neutral, PublicKeyToken=..., processorArchitecture=MSIL"
            string assemblyVersion = ExtensionManager<T>.GetAssemblyQualifiedNameForExtension(extensionName);

            // The empty string that GetAssemblyQualifiedNameForExtension returns for an
            // unregistered provider comes back unchanged, since the length check skips the
            // parsing.
            if(assemblyVersion != null)
            {
                if (assemblyVersion.Trim().Length > 0)
                {
                    assemblyVersion = assemblyVersion.ToUpper();
                    // The text must contain VERSION with a comma somewhere after it; otherwise
                    // IndexOf returns -1 and the Substring calls throw
                    // ArgumentOutOfRangeException.
                    int index = assemblyVersion.IndexOf("VERSION");
                    assemblyVersion = assemblyVersion.Substring(index);
                    
                    index = assemblyVersion.IndexOf(",");
                    assemblyVersion = assemblyVersion.Substring(0, index);

                    index = assemblyVersion.IndexOf("=");

                    assemblyVersion = assemblyVersion.Substring(index + 1);

                    assemblyVersion = assemblyVersion.Trim();
                }
            }

            return assemblyVersion;
        }

        /// <summary>
        /// Gets the assembly qualified name for extension
        /// </summary>
        /// <param name="extensionName">name of extension</param>
        /// <returns>assembly qualified name</returns>
        public static string GetAssemblyQualifiedNameForExtension(string extensionName)
        {
            DataTable dotNetProviders;
            DataRow extension;
            string assemblyQualifiedName;

            dotNetProviders = null;
            // Set to the empty string, so every not-found path returns empty rather than null.
            assemblyQualifiedName = "";
            
            // GetFactoryClasses returns a table of the ADO.NET providers registered with the
            // framework, one row per provider.
            dotNetProviders = DbProviderFactories.GetFactoryClasses();
           
            if (dotNetProviders != null)
            {
                // Rows.Find looks the name up by the table's primary key; a provider that is not
                // registered gives null, and the method then returns the empty string.
                extension = dotNetProviders.Rows.Find(extensionName);

                if (extension != null)
                {
                    object assemblyQualifiedNameStr = extension["AssemblyQualifiedName"];

                    if (assemblyQualifiedNameStr != null)
                    {
                        string[] parts = assemblyQualifiedNameStr.ToString().Split(new char[] { ',' }, 2);

                        // A value without a comma leaves the result empty.
                        if (parts.Length > 1)
                        {
                            assemblyQualifiedName = parts[1].Trim();
                        }
                    }
                }
            }

            return assemblyQualifiedName;
        }

        /// <summary>
        /// Gets the assembly definition from name
        /// </summary>
        /// <param name="extensionName"> Extension Name</param>
        /// <returns> assembly Defintion object</returns>
        protected AssemblyDefinition[] GetAssemblyDefnFromName(string extensionName)
        {
            // Searches in array order and returns the first definition whose name matches; later
            // definitions with the same name are never reached.
            if (this.listOfExtensionsAvailable != null)
            {
                if (this.listOfExtensionsAvailable.Length > 0)
                {
                    foreach (ExtensionDefinition extensionDefinition in this.listOfExtensionsAvailable)
                    {
                        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "current extension:" + extensionName + " <extensionDefinition.name>:" + extensionDefinition.name);
                        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetAssemblyDefnFromName, 1, "current extension:" + extensionName + " <extensionDefinition.name>:" + extensionDefinition.name);

                        // string.Compare with two arguments is case-sensitive and
                        // culture-sensitive, so names must match exactly, letter case included.
                        if (string.Compare(extensionDefinition.name, extensionName) == 0)
                        {
                            //Only want assemblies
                            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "current extension: found one");
                            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetAssemblyDefnFromName, 2, "current extension: found one");
                            // Returns the definition's own array, not a copy.
                            return extensionDefinition.IBMAssemblyDefinition;
                        }
                    }
                }
            }

            // Null means no definitions are set or none matches; GetExtensions turns that into an
            // empty list.
            return null;
        }

        /// <summary>
        /// Gets the assembly definition from name
        /// </summary>
        /// <param name="extensionName"> Extension Name</param>
        /// <param name="version"> Extension Version</param>
        /// <returns> assembly Defintion object</returns>
        protected AssemblyDefinition[] GetAssemblyDefnFromName(string extensionName, string version)
        {
            // Same search as the one-argument overload, but a definition counts only when both
            // name and version match; the first such definition in array order wins.
            if (this.listOfExtensionsAvailable != null)
            {
                if (this.listOfExtensionsAvailable.Length > 0)
                {
                    foreach (ExtensionDefinition extensionDefinition in this.listOfExtensionsAvailable)
                    {
                        if (string.Compare(extensionDefinition.name, extensionName) == 0)
                        {
                            // Both comparisons are case-sensitive; a definition whose version is
                            // null matches only a null version.
                            if (string.Compare(extensionDefinition.version, version) == 0)
                            {
                                //Only want assemblies
                                return extensionDefinition.IBMAssemblyDefinition;
                            }
                        }
                    }
                }
            }

            // Null when no definition matches both name and version.
            return null;
        }

        /// <summary>
        /// Register the data source extension with the manager
        /// </summary>
        /// <param name="extensionName">name of the extension</param>
        public virtual bool RegisterExtension(string extensionName)
        {
            bool retVal = false;
            // Null and empty names both throw ArgumentException.
            if (extensionName == null)
            {
                throw new ArgumentException("RegisterExtension error", extensionName);
            }

            if (extensionName.Length == 0)
            {
                throw new ArgumentException("RegisterExtension error", extensionName);
            }

            AssemblyDefinition[] assemblies;

            if (this.listOfExtensionsAvailable != null)
            {
                if (this.listOfExtensionsAvailable.Length > 0)
                {
                    // Unlike the first-match lookups, every definition with this name is visited,
                    // and each of its assemblies is registered without stopping on a failure.
                    foreach (ExtensionDefinition extensionDefinition in this.listOfExtensionsAvailable)
                    {
                        if (string.Compare(extensionDefinition.name, extensionName) == 0)
                        {
                            assemblies = extensionDefinition.IBMAssemblyDefinition;

                            foreach (AssemblyDefinition assemblyDefn in assemblies)
                            {
                                // retVal is overwritten on each call, so the result is that of the
                                // last assembly registered: if the first fails and the last
                                // succeeds this returns true, and it returns false when no
                                // definition matches. Nothing checks the map first, so calling
                                // twice for one name adds a second instance per assembly.
                                retVal = this.RegisterExtension(extensionName, assemblyDefn);
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Creates the extension of one assembly, initializes it under the extension name and
        /// adds it to the extensions of that name.
        /// </summary>
        /// <param name="extensionName">name of the extension</param>
        /// <param name="assemblyDefn">assembly definition</param>
        public virtual bool RegisterExtension(string extensionName, AssemblyDefinition assemblyDefn)
        {
            // CreateExtension throws instead of returning null when the assembly or class cannot
            // be found or instantiated, so extension is non-null past this line; its exceptions
            // pass to the caller.
            T extension = this.CreateExtension(extensionName, assemblyDefn);
            // Initialize receives the extension name and the assembly's friendly name; when it
            // returns false the new instance is dropped and nothing is added to the map.
            if (!extension.Initialize(extensionName, assemblyDefn.friendlyName))
            {
                return false;
            }

            List<T> extensions;
            // The per-name list is created on first use; later instances for the same name are
            // appended to it.
            if (!this.extensionList.TryGetValue(extensionName, out extensions))
            {
                this.extensionList[extensionName] = extensions = new List<T>();
            }
            // No duplicate check: registering the same assembly twice adds a second instance with
            // the same friendly name, and GetExtensionFromList returns only the first.
            extensions.Add(extension);
            return true;
        }

        /// <summary>
        /// Get the assembly from list of loaded assemblies
        /// </summary>
        /// <param name="assemblyName">name of the assembly</param>
        /// <returns>assembly if found</returns>
        protected Assembly GetAssemblyFromList(string assemblyName)
        {
            Assembly assembly = null;
            // Lookup in the shared cache that GetAssembly fills, keyed by friendly name; null when
            // that assembly has not been loaded yet.
            ExtensionManagerBase.AssemblyList.TryGetValue(assemblyName, out assembly);
            return assembly;
        }

        /// <summary>
        /// load assembly
        /// </summary>
        /// <param name="assemblyDefn">an assembly definition</param>
        /// <returns>an assembly if succeed</returns>
        protected Assembly GetAssembly(AssemblyDefinition assemblyDefn)
        {
            // This check sits outside the try block, so a missing friendly name surfaces as
            // ArgumentException, while every later failure is wrapped in
            // RegisterExtensionException.
            if (assemblyDefn == null || assemblyDefn.friendlyName == null || assemblyDefn.friendlyName.Length == 0)
            {
                throw new ArgumentException("Assembly info invalid: At least friendly name should be provided for lookup.");
            }

            Assembly assembly = null;

            try
            {
                //Keep a list of all loaded assemblies so we don't have to reload each time
                ExtensionManagerBase.AssemblyList.TryGetValue(assemblyDefn.friendlyName, out assembly);
                
                // The cache key is the friendly name, so any definition that shares a friendly
                // name reuses the assembly loaded first, whatever its name or codebase.
                if (assembly == null)
                {
                    string assemblyFullName = null;

                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "assembly is null");
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetAssembly, 1, "assembly is null");

                    // This ArgumentException is raised inside the try and reaches the caller
                    // wrapped in RegisterExtensionException.
                    if (assemblyDefn.name == null || assemblyDefn.name.Length == 0)
                    {
                        throw new ArgumentException("Assembly name not available");
                    }

                    assemblyFullName = null;

                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "assembly code base :" + ExtensionUtil.ToolsLocation + "\\" + assemblyDefn.name);
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetAssembly, 2, "assembly code base :" + ExtensionUtil.ToolsLocation + "\\" + assemblyDefn.name);

                    // Without a codebase the file is looked for in ExtensionUtil.ToolsLocation.
                    // With codebase dir and name a.dll, both dir and dir\ give dir\a.dll, since a
                    // separator is added only when missing.
                    if (assemblyDefn.codebase == null || assemblyDefn.codebase.Length == 0)
                    {
                        assemblyFullName = ExtensionUtil.ToolsLocation + "\\" + assemblyDefn.name;
                    }
                    else
                    {
                        if (assemblyDefn.codebase.EndsWith("\\"))
                        {
                            assemblyFullName = assemblyDefn.codebase + assemblyDefn.name;
                        }
                        else
                        {
                            assemblyFullName = assemblyDefn.codebase + "\\" + assemblyDefn.name;
                        }

                        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "assembly  full name : " + assemblyFullName);
                        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetAssembly, 3, "assembly  full name : " + assemblyFullName);
                    }

                    // Assembly.LoadFrom loads from a file path and throws when the file is missing
                    // or is not an assembly; such exceptions are caught below.
                    assembly = Assembly.LoadFrom(assemblyFullName);

                    // The assembly is cached only after a successful load, so a failed load is
                    // tried again on the next call.
                    if (assembly != null)
                    {
                        //Add to list
                        ExtensionManagerBase.AssemblyList.Add(assemblyDefn.friendlyName, assembly);
                        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ExtensionManagerBase.AssemblyList.Add");
                        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetAssembly, 5, "ExtensionManagerBase.AssemblyList.Add");
                    }
                    else
                    {
                        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "load assembly is null");
                        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetAssembly, 4, "load assembly is null");
                        throw new RegisterExtensionException("Could not load extension  assemblyFullName");
                    }
                }
                return assembly;
            }
            catch (Exception ex)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetAssembly, 6, ex.StackTrace);
                // The stack trace is written to the trace, then callers receive
                // RegisterExtensionException with the original error inside.
                throw new RegisterExtensionException("Could not load assembly", ex);
            }
        }

        /// <summary>
        /// Gets the data source from the given list
        /// </summary>
        /// <param name="extensionName">name of the extension</param>
        /// <param name="assemblyDefinition">assembly definition</param>
        /// <returns>data source</returns>
        protected T GetExtensionFromList(string extensionName, AssemblyDefinition assemblyDefn)
        {

            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Get extension from list assm def :" + assemblyDefn.friendlyName);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetExtensionFromList, 1, "Get extension from list assm def :" + assemblyDefn.friendlyName);
            if (assemblyDefn == null)
            {
                throw new ArgumentException("Assembly info invalid");
            }

            if (assemblyDefn.friendlyName == null || assemblyDefn.friendlyName.Length == 0)
            {
                throw new ArgumentException("Assembly info invalid");
            }

            // Null or empty names throw before the map is read, as Dictionary.TryGetValue would
            // throw ArgumentNullException on a null key.
            if (extensionName == null)
            {
                throw new ArgumentException("Extension name null", extensionName);
            }

            if (extensionName.Length == 0)
            {
                throw new ArgumentException("Extension name null", extensionName);
            }

            List<T> extensions = null;
            T retVal = null;

            try
            {
                //Try to find the extension we want
                if (this.extensionList.TryGetValue(extensionName, out extensions))
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "extensionList.TryGetValue(extensionName, out extensionInstances:" + extensions.Count.ToString());
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetExtensionFromList, 2, "extensionList.TryGetValue(extensionName, out extensionInstances:" + extensions.Count.ToString());

                    foreach (T e in extensions)
                    {

                        // Each instance's AssemblyName is compared, case-sensitively, with the
                        // friendly name that RegisterExtension passes to Initialize; the first
                        // match wins.
                        if (string.Compare(assemblyDefn.friendlyName, e.AssemblyName) == 0)
                        {
                            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "extensionList.TryGetValue(extensionName, out extensionInstances: found one");
                            retVal = e;
                            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetExtensionFromList, 3, "extensionList.TryGetValue(extensionName, out extensionInstances: found one");
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetExtensionFromList, 4, ex.StackTrace);
                // Wrapped as RegisterExtensionException with the original as inner exception.
                throw new RegisterExtensionException("Could not get extension from list", ex);
            }


            return retVal;
        }

        /// <summary>
        /// Gets the data source
        /// </summary>
        /// <param name="extensionName">name of the extension</param>
        /// <param name="assemblyDefn">assembly definition</param>
        /// <returns>data source if found</returns>
        protected T GetExtension(string extensionName, AssemblyDefinition assemblyDefn)
        {
            T retVal = null;

            if (assemblyDefn == null)
            {
                throw new ArgumentException("Assembly info invalid");
            }

            if (assemblyDefn.friendlyName == null || assemblyDefn.friendlyName.Length == 0)
            {
                throw new ArgumentException("Assembly info invalid");
            }

            if (extensionName == null)
            {
                throw new ArgumentException("Extension name null", extensionName);
            }

            if (extensionName.Length == 0)
            {
                throw new ArgumentException("Extension name null", extensionName);
            }

            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Get extension from list : " + assemblyDefn);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetExtension, 1, "Get extension from list : " + assemblyDefn);

            // Get-or-create: returns a cached instance when one exists for this name and friendly
            // name, otherwise registers one and looks it up again.
            retVal = this.GetExtensionFromList(extensionName, assemblyDefn);

            if (retVal == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Instance is null register");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetExtension, 2, "Instance is null register");

                // When registration returns false, retVal stays null and the caller receives null;
                // exceptions from loading or creating pass through unchanged.
                if (this.RegisterExtension(extensionName, assemblyDefn))
                {
                    retVal = this.GetExtensionFromList(extensionName, assemblyDefn);
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "Instance was not null:" + retVal.ExtensionName);
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_GetExtension, 3, "Instance was not null:" + retVal.ExtensionName);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Creates a data source extension
        /// </summary>
        /// <param name="extensionName">name of the extension</param>
        /// <param name="assemblyDefn">assembly definition</param>
        /// <returns>extension</returns>
        protected T CreateExtension(string extensionName, AssemblyDefinition assemblyDefn)
        {
            // Only className is required here; the assembly's friendly name and file name are
            // checked later in GetAssembly.
            if (assemblyDefn == null || assemblyDefn.className == null || assemblyDefn.className.Length == 0)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_CreateExtension, 1, "Assembly info invalid. Make sure className is provided." + extensionName);
                throw new ArgumentException("Assembly info invalid. Make sure className is provided.", extensionName);
            }

            if (extensionName == null || extensionName.Length == 0)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_CreateExtension, 2, "Extension name is null");
                throw new ArgumentException("Extension name null", extensionName);
            }

            T retVal = null;
            Assembly assembly;

            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "create extension get assembly");
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_CreateExtension, 3, "Create extension get assembly");
            // Reuses the cached assembly for this friendly name or loads the file; load failures
            // arrive as RegisterExtensionException.
            assembly = this.GetAssembly(assemblyDefn);
            
            if (assembly == null)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_CreateExtension, 4, "Could not get/load assembly:");
                throw new RegisterExtensionException("Could not get/load assembly:" + assemblyDefn.ToString());
            }

            try
            {
                //Get the data source type
                Type extensionType = assembly.GetType(assemblyDefn.className);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "assembly.GetType(assemblyDefn.className:" + assemblyDefn.className);

                // Assembly.GetType needs the namespace-qualified class name and returns null when
                // the class is not found, which leaves retVal null and leads to the exception
                // below.
                if (extensionType != null)
                {
                    // Activator.CreateInstance needs a public parameterless constructor, and a
                    // type that is not a T makes the cast throw InvalidCastException; both
                    // failures are wrapped as RegisterExtensionException below.
                    retVal = (T)Activator.CreateInstance(extensionType);
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "created instance");
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_CreateExtension, 5, "Type is null");
                }
            }
            catch (Exception ex)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_CreateExtension, 6, ex.Message);
                throw new RegisterExtensionException("Could not instantiate extension instance. Make sureyour extension is either derived fom MExtension(root folder) or MExtensionBase  (subfolder or menu)", ex);
            }

            // Reached with null only when the class name was not found in the assembly.
            if (retVal == null)
            {
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionManager_CreateExtension, 7, "Could not instantiate extension instance");
                throw new RegisterExtensionException("Could not instantiate extension instance");
            }

            return retVal;
        }

        #region Feature Management

        #region Extension-Level Feature Management
        /// <summary>
        /// Returns true if the passed in feature is supported by the provider
        /// </summary>
        /// <param name="listOfFeatures">list of features</param>
        /// <param name="feature">feature</param>
        /// <returns>true, if supported; false, otherwise</returns>
        public bool IsFeatureSupported<U>(FeatureList<U> listOfFeatures, U feature)
        {
            // Delegates entirely to the given list; the manager's own state is not consulted.
            return listOfFeatures.IsFeatureSupported(feature);
        }

        #endregion

        #region Extension-Type Level Feature Management
        /// <summary>
        /// Helper method to build the featurelist
        /// </summary>
        /// <returns>FeatureList instance holding information about the features that this extension supports</returns>
        internal FeatureList<U> GetFeatureListForKeys<U>()
        {
            // Each registered extension name becomes a key marked Supported; only names registered
            // so far appear, and an empty or null map gives an empty list.
            FeatureList<U> retList = new FeatureList<U>();

            /*
             * Each registered extension key is marked as supported.
             */
            if(this.ExtensionList!= null)
            {
                if (this.ExtensionList.Count> 0)
                {
                    string[] keys = new string[this.ExtensionList.Count];
                    // Keys are copied to an array first, a snapshot of the names at this moment;
                    // their order follows the dictionary's enumeration, which is not defined.
                    this.ExtensionList.Keys.CopyTo(keys,0);

                    foreach (string key in keys)
                    {
                        retList.Add(key, SupportEnum.Supported);
                    }
                }
            }
            return retList;
        }

        #endregion

        #endregion

    }
}
