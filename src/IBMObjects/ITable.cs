/*
 * Interfaces of a table and its columns, indexes and triggers; Table, TableColumn, Index and
 * Trigger build them from details XML.
 */
using System.Collections;
using System.Collections.Generic;

namespace IBM.Data.Tools.IBMObjects
{
	public interface ITable : IServerCore
	{
		string TableSpace { get; }
		SortedList ListOfColumns { get; }
		IPrimaryKey PrimaryKeyProp { get; }
		SortedList UniqueKeyListProp { get; }
		SortedList ForeignKeyListProp { get; }
		SortedList CheckConstraintListProp { get; }
		List<ITrigger> ListOfTriggers { get; }
		List<IIndex> ListOfIndexes { get; }
		List<IPrivilege> ListOfPrivileges { get; }
	}

	public interface IColumn
	{
	}

	public interface ITableColumn : IColumn
	{
		string Name { get; }
		string Comment { get; }
		string ActionFlag { get; }
		/// <summary>
		/// Returns the column's CREATE TABLE definition; error reports a problem and is null in
		/// TableColumn.
		/// </summary>
		string GetString(Provider.Common.VSConnection conn, out string error);
	}

	public interface IIndex : IServerCore
	{
		bool IsUnique { get; }
		/// <summary>
		/// Index keys it by COLSEQ, with name-and-order entries.
		/// </summary>
		SortedList ListOfColumns { get; }
	}

	public interface ITrigger : IServerCore
	{
		string Text { get; }
	}
}
