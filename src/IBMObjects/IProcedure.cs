/*
 * Interfaces for stored procedures, functions and routine parameters; Procedure and Function
 * implement the first two.
 */
using System.Collections.Generic;

namespace IBM.Data.Tools.IBMObjects
{
	public interface IProcedure : IServerCore
	{
		string SpecificName { get; }
		string ModuleName { get; }
		int IntDebugMode { get; }
		List<IPrivilege> ListOfPrivileges { get; }
	}

	public interface IFunction : IServerCore
	{
	}

	public interface IParameter
	{
	}
}
