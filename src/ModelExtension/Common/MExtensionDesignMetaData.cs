using System.Xml.Serialization;
using System.ComponentModel;
using Microsoft.VisualStudio.Data ;
using Microsoft.VisualStudio.Data.AdoDotNet ;
using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.ModelExtension.Common
{
	/// <summary>
	/// MExtensionDesignMetaData class definition. Currently this class has no
	/// members.
	/// </summary>
	public class MExtensionDesignMetaData
	{
	}

	///<Summary>
	/// XML Serialization classes and methods
	///</Summary>
		[XmlRoot("ModelExtensionInformation", IsNullable=false)]
		public class ExtensionInformation
		{
			/// <summary>
			/// Both elements may be absent or nil in the XML and then deserialize to null.
			/// </summary>
			[XmlElement("IBMExtensionDefinition", IsNullable = true)]
			public IBM.Data.Tools.Extension.Common.ExtensionDefinition[] IBMExtensionDefinition;

			[XmlElement("TypeExtensions", IsNullable=true)]
			public TypeExtensions typeExtensionRoot;
		}

		/// <summary>
		/// Container class for the TypeExtension elements under the TypeExtensions tag
		/// </summary>
		public class TypeExtensions
		{
			/// <summary>
			/// Repeated TypeExtension elements sit directly under TypeExtensions with no extra
			/// wrapper element.
			/// </summary>
			[XmlElement("TypeExtension")]
			public TypeExtension[] typeExtensions;
		}
		
		/// <summary>
		/// Container class for CommandBindings under a TypeExtension tag
		/// </summary>
		public class TypeExtension
		{
			[XmlElement("CommandBindings")]
			public CommandBindings commandBindings;
		}

		/// <summary>
		/// CommandBindings container, which defines the contents under the CommandBindings
		/// tag
		/// </summary>
		public class CommandBindings
		{
			[XmlElement("CommandBinding")]
			public CommandBinding[] CommandBinding;
		}

		/// <summary>
		/// CommandBinding container, which defines the contents under a CommandBinding tag
		/// </summary>
		public class CommandBinding
		{
			/// <summary>
			/// Read from the name attribute of a CommandBinding element, not from a child element.
			/// </summary>
			[XmlAttribute]
			public string name;
		}
	

}
