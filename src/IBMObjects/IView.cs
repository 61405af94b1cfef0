/*
 * Interface of a view: its query text, check option, triggers and privileges.
 */
using System.Collections.Generic;

namespace IBM.Data.Tools.IBMObjects
{
	public interface IView : IServerCore
	{
		string SQL { get; }
		string Checkoption { get; }
		List<ITrigger> ListOfTriggers { get; }
		List<IPrivilege> ListOfPrivileges { get; }
	}
}
