/*
 * Keeps the model and provider feature lists for an extension, loads design metadata through
 * MExtensionDesignFactory, and returns schema detail readers for database objects. Initialize
 * records the assembly and extension names, runs the InitializeDesignMetaData hook, and then hands
 * off to the base class. A subclass overrides the hook and calls one of the overloads that take an
 * XML document or a resource name. Enumerate turns a type name into a call on the matching folder
 * provider of a VSConnection. It returns null when it has no result, and it checks the provider's
 * feature list to decide how to format the schema argument.
 */
namespace IBM.Data.Tools.ModelExtension.Common
{
    using IBM.Data.Tools.Extension.Common;
    using IBM.Data.Tools.IBMObjects;
    using IBM.Data.Tools.Provider.Common;
    using IBM.Data.Tools.Provider.Package.Common;
    using IBM.Data.Tools.Utilities.Common;
    using Microsoft.VisualStudio.Data;
    using System;
    using System.Collections;
    using System.Xml;
    using System.Xml.XPath;

    public class MExtensionBase : ExtensionBase
    {
        /// <summary>
        /// Model feature list that IsFeatureSupported reads; InitializeFeatureList replaces it and
        /// then passes it by reference so the design manager can change or swap it.
        /// </summary>
        private FeatureList<ModelFeature> _ListOfModelFeatures = new FeatureList<ModelFeature>();
        /// <summary>
        /// Provider feature list; InitializeFeatureList replaces it and SignUpFeatureList marks
        /// Filter as supported on it.
        /// </summary>
        private FeatureList<ProviderFeature> _ListOfProviderFeatures = new FeatureList<ProviderFeature>();

        public MExtensionBase()
        {
        }

        /// <summary>
        /// The setter swaps the whole backing list, so later IsFeatureSupported calls see the new
        /// instance.
        /// </summary>
        public FeatureList<ModelFeature> ListOfFeatures
        {
            get
            {
                return this._ListOfModelFeatures;
            }
            set
            {
                this._ListOfModelFeatures = value;
            }
        }

        public FeatureList<ProviderFeature> ListOfProviderFeatures
        {
            get
            {
                return this._ListOfProviderFeatures;
            }
            set
            {
                this._ListOfProviderFeatures = value;
            }
        }

        /// <summary>
        /// Checks the model feature list through the base class's generic lookup.
        /// </summary>
        public bool IsFeatureSupported(ModelFeature feature)
        {
            return base.IsFeatureSupported<ModelFeature>(this._ListOfModelFeatures, feature);
        }

        /// <summary>
        /// Order matters: the extension manager's list is assigned first, then the design manager
        /// adjusts that same field by reference, and only then is the provider list taken from the
        /// provider manager.
        /// </summary>
        protected override void InitializeFeatureList() 
        {
            ListOfFeatures = MExtensionManager.GetManager().GetSupportedFeatures();
            MExtensionDesignManager.GetManager().GetFeatureList(ref _ListOfModelFeatures);
            ListOfProviderFeatures = ProviderManager.GetManager().getFeatures();
        }

        /// <summary>
        /// Filter is set after the base sign-up, so it applies to the provider list as it stands
        /// once the base call has run.
        /// </summary>
        public override void SignUpFeatureList()
        {
            base.SignUpFeatureList();
            ListOfProviderFeatures.SetFeature(ProviderFeature.Filter, SupportEnum.Supported);
        }

        /// <summary>
        /// The names are stored before the metadata hook runs, because the resource and menu
        /// overloads read AssemblyName to find the assembly and the command IDs. The result is
        /// whatever the base Initialize returns.
        /// </summary>
        public override bool Initialize(string extensionName, string assemblyName)
        {
            AssemblyName = assemblyName;
            ExtensionName = extensionName;
            InitializeDesignMetaData();
            bool Return = base.Initialize(extensionName, assemblyName);
            return Return; 
        }

        /// <summary>
        /// Hook that does nothing by default; an override is expected to call one of the overloads
        /// below during Initialize.
        /// </summary>
        public virtual void InitializeDesignMetaData()
        {
        }

        /// <summary>
        /// Loads metadata from an XPathDocument with LoadMetaData and passes the argument through
        /// as given.
        /// </summary>
        public void InitializeDesignMetaData(XPathDocument xPathDoc)
        {
            new MExtensionDesignFactory().LoadMetaData(xPathDoc);
        }

        /// <summary>
        /// Loads metadata from an XmlDocument; a null document raises ArgumentException instead.
        /// </summary>
        public void InitializeDesignMetaData(XmlDocument xPathDoc)
        {
            if (xPathDoc != null)
            {
                MExtensionDesignFactory _MExtensionDesignFactory = new MExtensionDesignFactory();
                _MExtensionDesignFactory.LoadMetaData(xPathDoc);
                return;
            }
            throw new ArgumentException("InitializeDesignMetaData invalid arguments");
        }

        /// <summary>
        /// The command ID list for the named enum type is loaded from this extension's assembly
        /// before the metadata is initialized. A null document or a null or empty enum type name
        /// raises ArgumentException.
        /// </summary>
        public void InitializeDesignMetaData(XPathDocument xPathDoc, string menuEnumType)
        {
            if ((xPathDoc != null) && (menuEnumType != null) && (menuEnumType.Length > 0))
            {
                MExtensionDesignFactory _MExtensionDesignFactory = new MExtensionDesignFactory();
                _MExtensionDesignFactory.LoadCommandIDList(menuEnumType, this.AssemblyName);
                _MExtensionDesignFactory.InitializeMetaData(xPathDoc);
                return;
            }
            throw new ArgumentException("InitializeDesignMetaData invalid arguments");
        }

        /// <summary>
        /// Same sequence as the XPathDocument variant, but for an XmlDocument, with the same
        /// argument checks.
        /// </summary>
        public void InitializeDesignMetaData(XmlDocument xPathDoc, string menuEnumType)
        {
            if ((xPathDoc != null) && (menuEnumType != null) && (menuEnumType.Length > 0))
            {
                MExtensionDesignFactory _MExtensionDesignFactory = new MExtensionDesignFactory();
                _MExtensionDesignFactory.LoadCommandIDList(menuEnumType, this.AssemblyName);
                _MExtensionDesignFactory.InitializeMetaData(xPathDoc);
                return;
            }
            throw new ArgumentException("InitializeDesignMetaData invalid arguments");
        }

        /// <summary>
        /// Reads metadata from a named resource in the assembly that
        /// ExtensionManagerBase.AssemblyList holds under this.AssemblyName. A null or empty
        /// resource name raises ArgumentException.
        /// </summary>
        public void InitializeDesignMetaData(string resourceName)
        {
            if ((resourceName != null) && (resourceName.Length > 0))
            {
                MExtensionDesignFactory _MExtensionDesignFactory = new MExtensionDesignFactory();
                _MExtensionDesignFactory.InitializeMetaData(ExtensionManagerBase.AssemblyList[this.AssemblyName], resourceName);
                return;
            }
            throw new ArgumentException("InitializeDesignMetaData invalid arguments");
        }

        /// <summary>
        /// Loads the command IDs first and then the resource metadata; both strings must be
        /// non-empty.
        /// </summary>
        public void InitializeDesignMetaData(string resourceName, string menuEnumType)
        {
            if ((resourceName != null) && (resourceName.Length > 0) && (menuEnumType != null) && (menuEnumType.Length > 0))
            {
                MExtensionDesignFactory _MExtensionDesignFactory = new MExtensionDesignFactory();
                _MExtensionDesignFactory.LoadCommandIDList(menuEnumType, this.AssemblyName);
                _MExtensionDesignFactory.InitializeMetaData(ExtensionManagerBase.AssemblyList[this.AssemblyName], resourceName);
                return;
            }
            throw new ArgumentException("InitializeDesignMetaData invalid arguments");
        }

        /// <summary>
        /// restrictions[0] is the schema and restrictions[1] is the object name. The result comes
        /// from one provider call, chosen by the prefix of typeName. The method returns null when
        /// the needed folder provider is missing, when no prefix matches, or when any step throws.
        /// </summary>
        public virtual DataReader Enumerate(string typeNameFromHier, VSConnection vsConnection, string typeName, Object[] restrictions, string sort)
        {
            DataReader Return;
            // In the FunctionRSet and Proc branches this value follows a dot after the trimmed
            // schema when the connection reports ModuleSupported.
            string IGNOR_MODULE_IMPLEMENTATION_4NOW_LID014504 = "IGNOR_MODULE_IMPLEMENTATION_4NOW_LID014504";

            // Both restrictions must be non-null with non-empty text. The check runs before the
            // try block, so a failure reaches the caller as ArgumentException rather than a null
            // result.
            if (restrictions == null || restrictions.Length == 0
                || restrictions[0] == null || restrictions[0].ToString() == null || restrictions[0].ToString().Length == 0
                || restrictions[1] == null || restrictions[1].ToString() == null || restrictions[1].ToString().Length == 0)
                throw new ArgumentException("MExtensionBase Enumerate");

            // Stays null unless a provider call succeeds, so every early return and every
            // swallowed exception yields null.
            Return = null;
            try
            {
                // When the active document is an .aspx page and typeNameFromHier has no "__", a
                // name that parses into more than one identifier with a non-empty second part adds
                // "_WB" to typeName. For example, Table becomes Table_WB, which routes the call to
                // the _WB branch below.
                EnvDTE.Document activeDocument = VSServiceProvider.DteInst.ActiveDocument;
                if (activeDocument != null && activeDocument.Name != null && activeDocument.Name.Length > 0)
                {
                    if (activeDocument.Name.Contains(".aspx") && !typeNameFromHier.Contains("__"))
                    {
                        ArrayList List = SQLIdentifierFormatter.ParseUserIdentifiers(restrictions[1].ToString());
                        if (List.Count > 1 && List[1] != null && List[1].ToString() != null && List[1].ToString().Length > 0)
                            typeName = typeName + "_WB";
                    }
                }

                // Prefixes are matched case-insensitively from top to bottom, so longer prefixes
                // must come before shorter ones that share their start. FunctionRSet comes before
                // Function, Table_WB before Table, View_WB before View, Procedure_WB before Proc,
                // and TabForeignKeyCol before TabForeign. A plain "Procedure" falls through to the
                // Proc branch.
                if (typeName.StartsWith("FunctionRSet", true, null))
                {
                    // A connection without this folder provider gives a null result instead of an
                    // error.
                    if (vsConnection.FuncFolderProvider == null)
                        return Return;

                    DataConn DataConnInst = vsConnection.DataConn;
                    // With ModuleSupported, the schema becomes the trimmed schema, a dot, and the
                    // marker above; otherwise both restrictions pass through unchanged.
                    if (DataConnInst.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported))
                    {
                        // The cast needs restrictions[0] to be a string; any other type throws,
                        // which is caught and gives null.
                        string t = (string)(restrictions[0]);
                        t = t.Trim() + "." + IGNOR_MODULE_IMPLEMENTATION_4NOW_LID014504;
                        Return = vsConnection.FuncFolderProvider.GetDataReaderDbTableFunctionColumns(t, restrictions[1].ToString());
                    }
                    else
                    {
                        Return = vsConnection.FuncFolderProvider.GetDataReaderDbTableFunctionColumns(restrictions[0].ToString(), restrictions[1].ToString());
                    }
                }
                else if (typeName.StartsWith("Function", true, null))
                {
                    if (vsConnection.FuncFolderProvider == null)
                        return Return;

                    DataConn DataConnInst = vsConnection.DataConn;
                    if (DataConnInst.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported))
                    {
                        string t = (string)(restrictions[0]);
                        // This branch only trims the schema and appends no marker, unlike the
                        // FunctionRSet and Proc branches.
                        Return = vsConnection.FuncFolderProvider.GetDataReaderDbObjectDetails(t.Trim(), restrictions[1].ToString());
                    }
                    else
                    {
                        Return = vsConnection.FuncFolderProvider.GetDataReaderDbObjectDetails(restrictions[0].ToString(), restrictions[1].ToString());
                    }
                }
                else if (typeName.StartsWith("Table_WB", true, null))
                {
                    if (vsConnection.TablesFolderProvider == null)
                        return Return;

                    string tableName = restrictions[1].ToString();
                    // If the WB parse finds a non-empty second identifier, that part is used as
                    // the table name; otherwise the full restriction text is used.
                    ArrayList List = SQLIdentifierFormatter.ParseUserIdentifiersWB(restrictions[1].ToString());
                    if (List.Count > 1 && List[1] != null && List[1].ToString() != null && List[1].ToString().Length > 0)
                        tableName = List[1].ToString();
                    Return = vsConnection.TablesFolderProvider.GetDataReaderDbObjectDetailsWB(restrictions[0].ToString(), tableName);
                }
                else if (typeName.StartsWith("Table", true, null))
                {
                    if (vsConnection.TablesFolderProvider == null)
                        return Return;

                    Return = vsConnection.TablesFolderProvider.GetDataReaderDbObjectDetails(restrictions[0].ToString(), restrictions[1].ToString());
                }
                else if (typeName.StartsWith("Column", true, null))
                {
                    if (vsConnection.TablesFolderProvider == null)
                        return Return;

                    // Columns use the same detail reader as tables.
                    Return = vsConnection.TablesFolderProvider.GetDataReaderDbObjectDetails(restrictions[0].ToString(), restrictions[1].ToString());
                }
                else if (typeName.StartsWith("View_WB", true, null))
                {
                    if (vsConnection.ViewsFolderProvider == null)
                        return Return;

                    string viewName = restrictions[1].ToString();
                    // The view name comes from the same second-identifier rule as the Table_WB
                    // branch.
                    ArrayList List = SQLIdentifierFormatter.ParseUserIdentifiersWB(restrictions[1].ToString());
                    if (List.Count > 1 && List[1] != null && List[1].ToString() != null && List[1].ToString().Length > 0)
                        viewName = List[1].ToString();
                    Return = vsConnection.ViewsFolderProvider.GetDataReaderDbObjectDetailsWB(restrictions[0].ToString(), viewName);
                }
                else if (typeName.StartsWith("View", true, null))
                {
                    if (vsConnection.ViewsFolderProvider == null)
                        return Return;

                    Return = vsConnection.ViewsFolderProvider.GetDataReaderDbObjectDetails(restrictions[0].ToString(), restrictions[1].ToString());
                }
                else if (typeName.StartsWith("Procedure_WB", true, null))
                {
                    if (vsConnection.ProceduresFolderProvider == null)
                        return Return;

                    string db2ProcName = restrictions[1].ToString();
                    ArrayList list = SQLIdentifierFormatter.ParseUserIdentifiersWB(restrictions[1].ToString());
                    if (list.Count > 1 && list[1] != null && list[1].ToString() != null && list[1].ToString().Length > 0)
                        db2ProcName = list[1].ToString();
                    // The parsed procedure name is resolved to a specific name. If the lookup
                    // returns null or empty, the parsed name is used for the detail query.
                    string specificName = vsConnection.ProceduresFolderProvider.GetSpecificName(restrictions[0].ToString(), db2ProcName);
                    if (specificName == null || specificName.Length == 0)
                        specificName = db2ProcName;
                    Return = vsConnection.ProceduresFolderProvider.GetDataReaderDbObjectDetailsWB(restrictions[0].ToString(), specificName);
                }
                else if (typeName.StartsWith("Proc", true, null))
                {
                    if (vsConnection.ProceduresFolderProvider == null)
                        return Return;

                    DataConn DataConnInst = vsConnection.DataConn;
                    if (DataConnInst.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported))
                    {
                        string t = (string)(restrictions[0]);
                        // Same schema rule as the FunctionRSet branch, applied to the procedures
                        // provider.
                        t = t.Trim() + "." + IGNOR_MODULE_IMPLEMENTATION_4NOW_LID014504;
                        Return = vsConnection.ProceduresFolderProvider.GetDataReaderDbObjectDetails(t, restrictions[1].ToString());
                    }
                    else
                    {
                        Return = vsConnection.ProceduresFolderProvider.GetDataReaderDbObjectDetails(restrictions[0].ToString(), restrictions[1].ToString());
                    }
                }
                else if (typeName.StartsWith("TabPrimary", true, null))
                {
                    if (vsConnection.TablesFolderProvider == null)
                        return Return;

                    Return = vsConnection.TablesFolderProvider.GetDataReaderPrimaryKeys(restrictions[0].ToString(), restrictions[1].ToString());
                }
                else if (typeName.StartsWith("TabForeignKeyCol", true, null))
                {
                    if (vsConnection.TablesFolderProvider == null)
                        return Return;

                    // TabForeignKeyCol and TabForeign both call GetDataReaderForeignKeys with the
                    // same arguments; they differ only in which prefix matched.
                    Return = vsConnection.TablesFolderProvider.GetDataReaderForeignKeys(restrictions[0].ToString(), restrictions[1].ToString());
                }
                else if (typeName.StartsWith("TabForeign", true, null))
                {
                    if (vsConnection.TablesFolderProvider == null)
                        return Return;

                    Return = vsConnection.TablesFolderProvider.GetDataReaderForeignKeys(restrictions[0].ToString(), restrictions[1].ToString());
                }
                else if (typeName.StartsWith("TabUnique", true, null))
                {
                    if (vsConnection.TablesFolderProvider == null)
                        return Return;

                    Return = vsConnection.TablesFolderProvider.GetDataReaderUniqueKeys(restrictions[0].ToString(), restrictions[1].ToString());
                }
                else if (typeName.StartsWith("TabConstraint", true, null))
                {
                    if (vsConnection.TablesFolderProvider == null)
                        return Return;

                    Return = vsConnection.TablesFolderProvider.GetDataReaderConstraints(restrictions[0].ToString(), restrictions[1].ToString());
                }
                else if (typeName.StartsWith("TabIndex", true, null))
                {
                    if (vsConnection.TablesFolderProvider == null)
                        return Return;

                    string indexName = restrictions[1].ToString();
                    // The index name follows the second-identifier rule; other Tab branches pass
                    // restrictions[1] unchanged.
                    ArrayList List = SQLIdentifierFormatter.ParseUserIdentifiersWB(restrictions[1].ToString());
                    if (List.Count > 1 && List[1] != null && List[1].ToString() != null && List[1].ToString().Length > 0)
                        indexName = List[1].ToString();
                    Return = vsConnection.TablesFolderProvider.GetDataReaderIndexes(restrictions[0].ToString(), indexName);
                }
                else if (typeName.StartsWith("TabTrigger", true, null))
                {
                    if (vsConnection.TablesFolderProvider == null)
                        return Return;

                    Return = vsConnection.TablesFolderProvider.GetDataReaderTriggers(restrictions[0].ToString(), restrictions[1].ToString());
                }
            }
            catch
            {
            }

            // Each provider call is the last step of its branch, so an exception anywhere in the
            // try block leaves this null.
            return Return;
        }

        /// <summary>
        /// Always reports the extension as valid.
        /// </summary>
        public override bool Validate()
        {
            return true;
        }
    }
}
