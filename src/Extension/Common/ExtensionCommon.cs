/*
 * Provides the shared base pieces for extensions: feature lists mapping feature names to a support
 * value, a feature-support base whose Initialize runs a virtual hook to fill those lists, an
 * extension base recording its name and assembly, static caches shared by all extension managers,
 * and an exception family rooted at ExtensionException. Initialization flows from
 * ExtensionBase.Initialize through FeatureSupportBase.Initialize and SignUpFeatureList to
 * InitializeFeatureList, so a derived class fills its lists by overriding that last step.
 */
using System;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common;
using System.Collections.Generic;

namespace IBM.Data.Tools.Extension.Common
{
    public class ExtensionCommon
    {
        public ExtensionCommon() 
        {
                
        } 
    }

    /// <summary>
    /// Keys are the ToString() text of a feature, so the typed and string overloads hit the same
    /// entry; for an enum value Foo the key is "Foo".
    /// </summary>
    public class FeatureList<T> : Dictionary<string, SupportEnum>
    {
        public bool IsFeatureSupported(T feature)
        {
            bool retValue = false;
            SupportEnum supportValue = SupportEnum.NA;
            // Returns true only when the key exists and holds YES: with {"Foo": NA} or with no
            // "Foo" entry the result is false, so an unregistered feature counts as unsupported.
            if (TryGetValue(feature.ToString(), out supportValue))
            {
                if (supportValue == SupportEnum.YES)
                {
                    retValue = true;
                }
            }
            return retValue;
        }

        public bool SetFeature(T feature, SupportEnum support)
        {
            bool retValue = false;
            SupportEnum supportValue = SupportEnum.NA;
            // Only overwrites an existing key and reports whether it found one; calling SetFeature
            // for a name never added returns false and leaves the list unchanged, so entries must
            // be added first, for example by Dictionary.Add.
            if (TryGetValue(feature.ToString(), out supportValue))
            {
                this[feature.ToString()] = support;
                retValue = true;
            }
            return retValue;
        }

        // Overiding methods that take both T and string for 
        // better maintainaibility and readbility
        public bool SetFeature(string feature, SupportEnum support)
        {
            bool retValue = false;
            SupportEnum supportValue = SupportEnum.NA;
            if (TryGetValue(feature, out supportValue))
            {
                this[feature] = support;
                retValue = true;
            }
            return retValue;
        }
        /// <summary>
        /// Same lookup as the typed overload but with the key given directly, so the caller must
        /// match the ToString() text exactly, including case under the default string comparer.
        /// </summary>
        public bool IsFeatureSupported(string feature)
        {
            bool retValue = false;
            SupportEnum supportValue = SupportEnum.NA;
            if (TryGetValue(feature, out supportValue))
            {
                if (supportValue == SupportEnum.YES)
                {
                    retValue = true;
                }
            }
            return retValue;
        }
    }
    /// <summary>
    /// Static members are shared by every instance and subclass, so the XML caches and the assembly
    /// list hold one copy for all extension managers; the XML fields stay null until some code
    /// assigns them.
    /// </summary>
    public class ExtensionManagerBase 
    {
        // Cache the loaded assemblies at the top extension level, do not re-load assemblies over again
        //   subsequents extensions
        public static System.Xml.XmlDocument ExtensionsDefinitionsXml = null;
        public static System.Xml.XmlDocument DefaultTypesXml = null;
        public static string DefaultHierarchyXml = null;
        public ExtensionManagerBase() { }
        private static System.Collections.Generic.Dictionary<string, System.Reflection.Assembly> assemblyList;
        internal static System.Collections.Generic.Dictionary<string, System.Reflection.Assembly> AssemblyList
        {
            get
            {
                return assemblyList;
            }
            set
            {
                assemblyList = value;
            }
        }

        /// <summary>
        /// The static constructor creates the assembly dictionary before any member is used, so
        /// AssemblyList is non-null unless a caller sets it to null.
        /// </summary>
        static ExtensionManagerBase()
        {
            assemblyList = new System.Collections.Generic.Dictionary<string, System.Reflection.Assembly>();
        } 
    }

    public class ExtensionException : System.Exception
    {
        public ExtensionException()
        { }
        public ExtensionException(string message, System.Exception innerException):base(message, innerException) 
        { }

        public ExtensionException(string message):base(message) 
        { }
    }
    public class ExtensionResourceException : ExtensionException
    {
        public ExtensionResourceException(string message, System.Exception innerException):base(message, innerException)
        { }

        public ExtensionResourceException(string message):base(message) 
        { }
    }
    public class InitMetaDataException : ExtensionException
    {
        public InitMetaDataException(string message, System.Exception innerException)
            : base(message, innerException)
        { }
        public InitMetaDataException(string message)
            : base(message)
        { }
    }
    public class RegisterExtensionException : ExtensionException
    {
        public RegisterExtensionException(string message, System.Exception innerException)
            : base(message, innerException)
        { }
        public RegisterExtensionException(string message)
            : base(message)
        { }
    }
    public class InvokeExtensionCommandException : ExtensionException
    {
        public InvokeExtensionCommandException(string message, System.Exception innerException)
            : base(message, innerException)
        { }
        public InvokeExtensionCommandException(string message)
            : base(message)
        { }
    }
    public class EqualsException : ExtensionException
    {
        public EqualsException(string message, System.Exception innerException)
            : base(message, innerException)
        { }
        public EqualsException(string message)
            : base(message)
        { }
    }
    public class VSXmlSerializationException : ExtensionException
    {
        public VSXmlSerializationException(string message, System.Exception innerException)
            : base(message, innerException)
        { }
        public VSXmlSerializationException(string message)
            : base(message)
        { }
    }

    /// <summary>
    /// The message is looked up by resource key at construction, so this type has no constructor
    /// taking a message or inner exception.
    /// </summary>
    public class IncompatibleProviderVersionException : ExtensionException
    {
        public IncompatibleProviderVersionException()
            : base(CNLS.loadString("INCOMPATIBLE_DB2_PROVIDER_VERSION"))
        { }
    }

    public partial class FeatureSupportBase
    {
        public FeatureSupportBase()
        {
        }
        public virtual void SignUpFeatureList()
        {
            InitializeFeatureList();
        }

        /// <summary>
        /// Fills the feature lists; the base has none.
        /// </summary>
        protected virtual void InitializeFeatureList()
        {
        }

        /// <summary>
        /// Returns true whenever the hook completes; an exception thrown by an override propagates
        /// to the caller instead.
        /// </summary>
        internal virtual bool Initialize()
        {
            SignUpFeatureList();
            return true;
        }

        /// <summary>
        /// Both overloads only forward to the list, so the type argument must match the list's
        /// feature type; the string form lets callers test a name without a typed value.
        /// </summary>
        public bool IsFeatureSupported<T>(FeatureList<T> listOfFeatures, string feature)
        {
            return listOfFeatures.IsFeatureSupported(feature);
        }

        public bool IsFeatureSupported<T>(FeatureList<T> listOfFeatures, T feature)
        {
            return listOfFeatures.IsFeatureSupported(feature);
        }
    }

    public class ExtensionBase : FeatureSupportBase
    {
        private string m_extensionName;
        public string ExtensionName
        {
            get
            {
                return m_extensionName;
            }
            set
            {
                m_extensionName = value;
            }
        }
        private string m_assemblyName;
        public string AssemblyName
        {
            get
            {
                return m_assemblyName;
            }
            set
            {
                m_assemblyName = value;
            }
        }
        /// <summary>
        /// The constructor is internal, so code outside this assembly cannot call it directly.
        /// </summary>
        internal ExtensionBase() 
        {}
        public virtual bool Initialize(string extensionName, string assemblyName)
        {
            // Names are stored before base.Initialize so an InitializeFeatureList override can
            // already read ExtensionName and AssemblyName; the base result is ignored and this
            // method always returns true.
            m_extensionName = extensionName;
            m_assemblyName = assemblyName;
            base.Initialize();

            return true;
        }
        public virtual bool Validate()
        {
            return true;
        }
    }

}
