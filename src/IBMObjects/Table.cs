using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A table as its details XML gives it (the table row with its COLUMNS/COLUMN rows), under the connection's
	/// DataConn; the scripts of the table provider are built from it.
	/// </summary>
	public class Table : Core, ITable
	{
		public Table(XPathNavigator details, Core parent) : base(parent)
		{
			SchemaName = Value(details, "TABSCHEMA");
			m_name = Value(details, "TABNAME");
			m_comment = Value(details, "REMARKS");
			TableSpace = Value(details, "TBSPACE");
			ListOfColumns = new SortedList();
			foreach (XPathNavigator column in details.Select("COLUMNS/COLUMN"))
				ListOfColumns.Add(int.Parse(Value(column, "COLNO")), new TableColumn(column));
		}

		// The text of the named child element, null when there is none.
		internal static string Value(XPathNavigator node, string name)
		{
			return node.SelectSingleNode(name)?.Value;
		}

		public string SchemaName { get; set; }
		public string TableSpace { get; }
		public SortedList ListOfColumns { get; }
		public IPrimaryKey PrimaryKeyProp => null;
		public SortedList UniqueKeyListProp => null;
		public SortedList ForeignKeyListProp => null;
		public SortedList CheckConstraintListProp { get; } = new SortedList();
		public List<ITrigger> ListOfTriggers => null;
		public List<IIndex> ListOfIndexes => null;
		public List<IPrivilege> ListOfPrivileges => null;
	}

	/// <summary>
	/// A column of a table, from its COLUMN row (COLNAME, TYPENAME, LENGTH, SCALE, NULLS, REMARKS).
	/// </summary>
	public class TableColumn : Core, ITableColumn
	{
		// the types whose definition carries a length: (LENGTH), or (LENGTH, SCALE) for decimals
		static readonly string[] lengthTypes = { "CHARACTER", "CHAR", "VARCHAR", "GRAPHIC", "VARGRAPHIC", "BLOB", "CLOB", "DBCLOB", "BINARY", "VARBINARY", "DECIMAL" };
		readonly string type, length, scale, nulls;

		public TableColumn(XPathNavigator row)
		{
			m_name = Table.Value(row, "COLNAME");
			m_comment = Table.Value(row, "REMARKS");
			type = Table.Value(row, "TYPENAME");
			length = Table.Value(row, "LENGTH");
			scale = Table.Value(row, "SCALE");
			nulls = Table.Value(row, "NULLS");
		}

		public string ActionFlag => null;

		// The column's definition in a CREATE TABLE, e.g. SALARY DECIMAL(9, 2) NOT NULL.
		public string GetString(Provider.Common.VSConnection conn, out string error)
		{
			error = null;
			string def = Utilities.Common.SQLIdentifierFormatter.FormatUserIdentifier(Name) + " " + type;
			if (System.Array.IndexOf(lengthTypes, type) >= 0)
				def += "(" + length + (type == "DECIMAL" ? ", " + scale : "") + ")";
			return nulls == "N" ? def + " NOT NULL" : def;
		}
	}
}
