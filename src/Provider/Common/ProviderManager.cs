/*
 * Keeps one shared registry of database provider extensions on top of the generic extension
 * manager. GetManager creates the instance on first use. RegisterExtensions initializes the
 * provider factory's metadata and then registers the available extension definitions. Provider,
 * version and feature lookups all match on the provider invariant name, and return null, an empty
 * string or false when no name matches.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace IBM.Data.Tools.Provider.Common
{
    public enum ProviderFeature
    {
        ProviderLocks,
        DatabaseSpecificSQL,
        Discovery, CurrentSchema, Index, Trigger, Schema, Filter, UniqueKey, ForeignKey, PrimaryKey, CheckConstraint,
        XmlSchemas, Tablespaces, Authorization, Execute_SP, XmlDataType, XML, ToolsOption, Privilgetype_Group, PreRefresh,
        ModuleSupported, Informix, DefaultCatalog, CatalogSupported, CatalogSupportedInDml, CatalogIsSuffixed
    }
    public class ProviderManager : IBM.Data.Tools.Extension.Common.ExtensionManager<VSProvider>
    {
        /// <summary>
        /// Shared instance, left null until the first GetManager call creates it.
        /// </summary>
        static ProviderManager oProviderManager;

        /// <summary>
        /// Private, so callers obtain the instance only through GetManager.
        /// </summary>
        private ProviderManager()
            : base()
        {

        }

        public static ProviderManager GetManager()
        {
            if (oProviderManager == null)
            {
                oProviderManager = new ProviderManager();
            }
            return oProviderManager;
        }

        public Boolean RegisterExtensions()
        {
            VSProviderFactory oFactory = new VSProviderFactory();
            // Factory metadata is initialized before the available definitions are registered with
            // the base manager.
            oFactory.InitializeMetaData();
            return base.RegisterExtensions(this.ListOfExtensionsAvailable);
        }

        public VSProvider GetProvider(String providerInvariantName)
        {
            List<VSProvider> olistOfProviders = base.GetExtensions(providerInvariantName);
            // Null when no extension matches the name: the callers fall back or skip.
            return olistOfProviders.Count > 0 ? olistOfProviders[0] : null;
        }

        /// <summary>
        /// Returns the minimum assembly file version from the first definition, in list order,
        /// whose name matches and whose version is empty or equals the installed assembly's
        /// version. It returns an empty string when no definition qualifies.
        /// </summary>
        public String GetMinAssemblyFileVersion(String providerInvariantName)
        {
            String sMinAssemblyFileVersion = "";
            String sAssemblyFileVersion = GetAssemblyVersionForExtension(providerInvariantName);

            foreach (IBM.Data.Tools.Extension.Common.ExtensionDefinition ExtDef in this.ListOfExtensionsAvailable)
            {
                if (ExtDef.name.CompareTo(providerInvariantName) == 0)
                {
                    // An unversioned definition matches any installed version. For example, with
                    // definitions ("", "A") and ("9.7", "B") in that order and "9.7" installed,
                    // "A" is returned.
                    if (ExtDef.version == null || ExtDef.version == "" || ExtDef.version.CompareTo(sAssemblyFileVersion) == 0)
                    {
                        sMinAssemblyFileVersion = ExtDef.minAssemblyFileVersion;
                        break;
                    }
                }
            }
            return sMinAssemblyFileVersion;
        }


        /// <summary>
        /// Builds a feature list holding every ProviderFeature name, each marked NA; a name whose
        /// Add throws is silently left out.
        /// </summary>
        internal IBM.Data.Tools.Extension.Common.FeatureList<ProviderFeature> getFeatures()
        {
            IBM.Data.Tools.Extension.Common.FeatureList<ProviderFeature> oFeatures;
            String[] arrayOfFeatures;

            oFeatures = new IBM.Data.Tools.Extension.Common.FeatureList<ProviderFeature>();
            arrayOfFeatures = System.Enum.GetNames(typeof(ProviderFeature));


            foreach (String feature in arrayOfFeatures)
            {
                try
                {
                    oFeatures.Add(feature, IBM.Data.Tools.Extension.Common.SupportEnum.NA);
                }
                catch { }

            }
            return oFeatures;
        }

        public Boolean IsFeatureSupported(String providerInvariantName, ProviderFeature feature)
        {
            Boolean bIsSupported = false;
            VSProvider oProvider;

            oProvider = GetProvider(providerInvariantName);
            // An unknown provider name yields false rather than an error.
            if (oProvider != null)
            {
                bIsSupported = oProvider.IsFeatureSupported<ProviderFeature>(oProvider.ListOfFeatures, feature);
            }
            return bIsSupported;

        }





    }
}
