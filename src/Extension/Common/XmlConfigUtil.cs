using System.Configuration;
using System.Xml;
using System.Xml.Serialization;

using IBM.Data.Tools.Utilities.Common;
namespace IBM.Data.Tools.Extension.Common
{
    /// <summary>
    /// VSProviders is the in memory representation of the VSProviers node
    /// Currently it has the entire list of IBM providers in it.
    /// </summary>   
    [XmlRoot("VSProviders", IsNullable=false)]
    public class VSProviders
    {       
        /// <summary>
        /// Each IBMExtensionDefinition child element becomes one entry; with XmlElement on an array
        /// the elements appear directly under VSProviders, with no wrapping list element. With no
        /// such children the array stays null rather than empty.
        /// </summary>
        [XmlElement("IBMExtensionDefinition")]
        public ExtensionDefinition [] IBMExtensionDefinition;       
    }

    /// <summary>
    /// ModelExtensions is the in memory representation of the ModelExtensions node
    /// Currently it has the entire list of IBM model extesions in it.
    /// </summary>
    [XmlRoot("ModelExtensions", IsNullable = false)]
    public class ModelExtensions
    {
        /// <summary>
        /// Same element name as in VSProviders, so both roots share ExtensionDefinition; with no
        /// children the array is left null.
        /// </summary>
        [XmlElement("IBMExtensionDefinition")]
        public ExtensionDefinition[] IBMExtensionDefinition;      
    }

    /// <summary>
    /// ExtensionDefinition is the in memory reference to the IBMExtensionDefinition node
    /// in the App.config for the package.
    /// </summary>
    public class ExtensionDefinition
    {
        // IBMAssemblyDefinition holds the Assembly nodes of the definition.
        [XmlElement("Assembly", IsNullable = false)]
        public AssemblyDefinition [] IBMAssemblyDefinition; 

        /// <summary>
        /// name is the name of the extension being defined
        /// </summary>
        string _name ;
        /// <summary>
        /// Bound to an XML attribute, so a missing attribute leaves the value null rather than
        /// empty.
        /// </summary>
        [XmlAttribute("name")]
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// version is the actual version of the assembly being defined.
        /// </summary>
        string _version;
        [XmlAttribute("version")]
        public string version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        /// <summary>
        /// Kept as a string; nothing here parses or compares it as a version, so a malformed value
        /// is only found by whoever reads it.
        /// </summary>
        string _minAssemblyFileVersion;
        [XmlAttribute("minAssemblyFileVersion")]
        public string minAssemblyFileVersion
        {
            get
            {
                return _minAssemblyFileVersion;
            }
            set
            {
                _minAssemblyFileVersion = value;
            }
        }
    }

    /// <summary>
    /// AssemblyDefintion is the in memory representation of each assembly node inside
    /// of the IBMExtensionDefinition node in the config file for the package.
    /// </summary>    
    [XmlType]
    public class AssemblyDefinition
    {
        /// <summary>
        /// All AssemblyDefinition members are attributes of the Assembly element; any attribute
        /// left out is null after deserialization.
        /// </summary>
        string _friendlyName;     
        /// <summary>
        /// friendlyName is the name of the assembly being defined
        /// </summary>
        [XmlAttribute("friendlyName")]
        public string friendlyName
        {
            get
            {
                return _friendlyName;
            }
            set
            {
                _friendlyName = value;
            }
        }

        string _name;
        /// <summary>
        /// name is the name of the assembly being defined
        /// </summary>
        [XmlAttribute("name")]
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Stored as written in the config file; no path or URI check happens here.
        /// </summary>
        string _codebase;
        /// <summary>
        /// codebase is the location of the assembly being 
        /// defined
        /// </summary>
        [XmlAttribute("codebase")]
        public string codebase
        {
            get
            {
                return _codebase;
            }
            set
            {
                _codebase = value;
            }
        }

        /// <summary>
        /// Stored as text only; nothing here checks that the class exists in the named assembly.
        /// </summary>
        private string _className;
        /// <summary>
        /// className is the fully qualified name of the class to instantiate
        /// within the assembly.
        /// </summary>
        [XmlAttribute("className")]
        public string className
        {
            get { return this._className; }
            set { this._className = value; }
        }
    }
    


    /// <summary>
    /// XmlConfigUtil class provides interpret custom config sections.
    /// This particular implementation is configured such that it can be 
    /// used as the parent section for an entire tree of XML rooted at the 
    /// location that this implemenation is specified.
    /// </summary>
    public sealed class XmlConfigUtil : IConfigurationSectionHandler      
    {       
        /// <summary>
        /// XmlConfigUtil Constructor
        /// </summary>
        public XmlConfigUtil()
        {            
        }

        #region IConfigurationSectionHandler Members
        /// <summary>
        /// This method is called by the .Net configuration system when an element is encountered in the appropriate
        /// config file.
        /// </summary>
        /// <param name="parent">Any parent class which is generated by the context</param>
        /// <param name="configContext">Host section context. This is set to NULL always by the .Net framework</param>
        /// <param name="configSection">The Xml element that contains the configuration data used by this 
        /// method to pull out the configuration settings.</param>      
        public object Create(object parent, object configContext, XmlNode configSection)
        {
            // The node comes from the configuration system, which calls this with the section
            // element; the type built from it is decided by XmlObjectUtil, not by this handler, so
            // one handler can serve the whole tree below it.
            return XmlObjectUtil.CreateObject(configSection);            
        }
        #endregion
    }
}
