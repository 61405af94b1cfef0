/*
 * Interfaces for a table's check constraints and its primary, unique and foreign keys, all named
 * server objects under a schema.
 */
using System.Collections;

namespace IBM.Data.Tools.IBMObjects
{
	public interface IConstraint : IServerCore
	{
		string ActionFlag { get; }
		string Text { get; }
	}

	public interface IPrimaryKey : IServerCore
	{
		SortedList ListOfColumns { get; }
	}

	public interface IUniqueKey : IServerCore
	{
		string ActionFlag { get; }
		SortedList ListOfColumns { get; }
	}

	public interface IForeignKey : IServerCore
	{
		string ActionFlag { get; }
		SortedList ListOfColumns { get; }
		string RefSchemaName { get; }
		string RefTableName { get; }
		/// <summary>
		/// Keyed by the same COLSEQ as ListOfColumns, so equal keys pair a column with the one it
		/// references.
		/// </summary>
		SortedList ListOfRefColumns { get; }
		string DeleteRule { get; }
		string UpdateRule { get; }
	}
}
