using System.Collections;

namespace IBM.Data.Tools.IBMObjects
{
	public interface IConstraint : IServerCore
	{
		string ActionFlag { get; }
	}

	public interface IPrimaryKey : IServerCore
	{
		SortedList ListOfColumns { get; }
	}

	public interface IUniqueKey : IServerCore
	{
		string ActionFlag { get; }
	}

	public interface IForeignKey : IServerCore
	{
		string ActionFlag { get; }
	}
}
