using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Xml.XPath;
using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	///		An utility class used to serialize/deserialize xml contents
	/// </summary>
	public class XmlObjectUtil
	{
		#region Constructor
		public XmlObjectUtil ()
		{
		}
		#endregion
		#region Public Static Methods
		/// <summary>
		/// Reads the target type name from the node's own type attribute, then deserializes the
		/// node as that type.
		/// </summary>
		public static Object CreateObject(System.Xml.XmlNode section)
		{
			Object returnObject = null;		//return object
			
			if (section == null)
				throw new ArgumentException("CreateObject");

			try
			{
                XPathNavigator nav = section.CreateNavigator();
                // If the attribute is missing, string() gives an empty result. The overload below
                // then rejects it, and that rejection is rethrown here wrapped as
                // VSXmlSerializationException.
                string typeString = (string)nav.Evaluate("string(@type)");
				returnObject = XmlObjectUtil.CreateObject(section, typeString);
			}	
			catch (Exception e)
			{
				throw new VSXmlSerializationException("CreateObject", e);
			}
			return returnObject;
		}
		
		/// <summary>
		/// Deserializes the node as the type named by typeName. Only the Deserialize call is
		/// wrapped in VSXmlSerializationException.
		/// </summary>
		public static Object CreateObject(XmlNode section, string typeName)
		{
            Object returnObject = null;		//return object
			
			if (section == null)
				throw new ArgumentException("CreateObject");

			if (typeName == null || typeName.Length == 0)
				throw new ArgumentException("CreateObject");

			XmlSerializer serializer = null;

			//
			// Get the type we are expecting from the serialized string type
			//
			Type type = System.Type.GetType(typeName);
			// Type.GetType needs an assembly-qualified name unless the type lives in the calling
			// assembly or mscorlib. Type lookup and serializer creation run outside the try, so
			// their exceptions reach the caller unwrapped.
			serializer = new XmlSerializer(type);
			// get the xml node reader 
			XmlNodeReader reader = new XmlNodeReader(section);
			 
			try
			{
				returnObject = serializer.Deserialize(reader);
			}	
			catch (Exception e)
			{
				throw new VSXmlSerializationException("CreateObject(XmlNode section, string typeName)", e);
			}
			finally
			{
				serializer = null;
			}
			return returnObject;
		}

		/// <summary>
		/// Round-trips the object through XmlSerializer into a memory stream so the caller gets an
		/// editable XmlDocument.
		/// </summary>
		public static XmlDocument CreateXmlDocument(Object obj)
		{
			XmlDocument returnXmlDocument = null;	//return object
			
			if (obj == null)
				throw new ArgumentException("CreateXmlDocument");
			
			try
			{
				//
				// Serialize the object and load it to an xml document
				//
				XmlSerializer serializer = new XmlSerializer(obj.GetType());
				MemoryStream memStream = new MemoryStream();
				serializer.Serialize(memStream, obj);
				// Rewinds the stream after writing; without this, Load would start reading at the
				// end of the stream.
				memStream.Position = 0;

				returnXmlDocument = new XmlDocument();
				returnXmlDocument.Load(memStream);
			}	
			catch (Exception e)
			{
				throw new VSXmlSerializationException("CreateXmlDocument(object obj)", e);
			}
			
			return returnXmlDocument;
		}

		/// <summary>
		/// The serializer type comes from T itself rather than from the node's type
		/// attribute.
		/// </summary>
		public static T CreateObject<T>(System.Xml.XmlNode section) where T : System.Type
		{
			if (section == null)
				throw new ArgumentException("CreateObject");

			T returnObject = default(T);		//return object
			XPathNavigator nav = section.CreateNavigator();

			//
			// Get the type we are expecting from the serialized string type
			//
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			// get the xml node reader 
			XmlNodeReader reader = new XmlNodeReader(section);

			try
			{
				returnObject = (T)serializer.Deserialize(reader);
			}
			catch (Exception e)
			{
				throw new VSXmlSerializationException("CreateXmlDocument(object obj)", e);
			}
			finally
			{
				serializer = null;
			}
			return returnObject;
		}
		#endregion
	}
}
