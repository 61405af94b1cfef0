using System.Collections;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// Design object; Core implements it.
	/// </summary>
	public interface ICore
	{
	}

	/// <summary>
	/// Design object that lives in a schema on the server.
	/// </summary>
	public interface IServerCore : ICore
	{
		string Name { get; set; }
		string SchemaName { get; set; }
		string Comment { get; }
		Core Parent { get; set; }
	}

	public interface ISchema : IServerCore
	{
	}

	public interface ITablespace : IServerCore
	{
	}

	public interface IPrivilege : IServerCore
	{
		string Grantee { get; }
		string GranteeType { get; }
		SortedList ListOfAuthorities { get; }
	}
}
