/*
 * Maps between namespace URIs and prefixes in an XmlSerializerNamespaces set, returning an empty
 * string when nothing matches.
 */
using System;
using System.Xml.Serialization;
using System.Xml;

namespace IBM.Data.Tools.WebService.Common
{
	class NamespaceHelper
	{
		internal static string GetPrefix(XmlSerializerNamespaces A_0, string A_1)
		{
			if (A_1 == string.Empty)
			{
				return string.Empty;
			}
			// The first entry whose namespace matches wins, and its Name is the prefix.
			foreach (XmlQualifiedName _1 in A_0.ToArray())
			{
				if (!_1.IsEmpty && _1.Namespace.Equals(A_1))
				{
					return _1.Name;
				}
			}
			return string.Empty;
		}

		internal static string GetDefaultNamespace(XmlSerializerNamespaces A_0, string A_1)
		{
			// Only an empty prefix is looked up, so this returns the namespace bound to the empty
			// prefix.
			if (A_1 != string.Empty)
			{
				return string.Empty;
			}
			foreach (XmlQualifiedName _1 in A_0.ToArray())
			{
				if (!_1.IsEmpty && _1.Name.Equals(A_1))
				{
					return _1.Namespace;
				}
			}
			return string.Empty;
		}
	}
}
