/*
 * Interfaces of web services, XML schemas and their components, each a named server object in a
 * schema.
 */
using System.Collections;

namespace IBM.Data.Tools.IBMObjects
{
	public interface IWebSerivice : IServerCore
	{
		string namespaceURI { get; }
		ICollection ListOfOperations { get; }
		ICollection ListOfDeployServers { get; }
	}

	public interface IXmlSchema : IServerCore
	{
	}

	public interface IXmlSchemaComponent : IServerCore
	{
	}
}
