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
			// the keys, checks, indexes, triggers and privileges, where the details carry them (the deep details)
			SortedList primaryKeys = TablePart.Read(details, "PRIMARYKEYS/PRIMARYKEY", "CONSTNAME", row => new PrimaryKey(row, this));
			PrimaryKeyProp = primaryKeys.Count > 0 ? (IPrimaryKey)primaryKeys.GetByIndex(0) : null;
			UniqueKeyListProp = TablePart.Read(details, "UNIQUEKEYS/UNIQUEKEY", "CONSTNAME", row => new UniqueKey(row, this));
			ForeignKeyListProp = TablePart.Read(details, "FOREIGNKEYS/FOREIGNKEY", "CONSTNAME", row => new ForeignKey(row, this));
			foreach (XPathNavigator row in details.Select("CONSTRAINTS/CONSTRAINT"))
				CheckConstraintListProp.Add(Value(row, "CONSTNAME"), new Constraint(row, this));
			// the indexes made on their own: those that a primary or unique key requires come with the key
			foreach (Index index in TablePart.Read(details, "INDEXS/INDEX[not(SYSTEM_REQUIRED > 0)]", "INDNAME", row => new Index(row, this)).Values)
				ListOfIndexes.Add(index);
			foreach (XPathNavigator row in details.Select("TRIGGERS/TRIGGER"))
				ListOfTriggers.Add(new Trigger(row, this));
			foreach (XPathNavigator row in details.Select("PRIVILEGETABLES/PRIVILEGETABLE"))
				ListOfPrivileges.Add(new Privilege(row, this));
		}

		// The text of the named child element, null when there is none.
		internal static string Value(XPathNavigator node, string name)
		{
			return node.SelectSingleNode(name)?.Value;
		}

		public string SchemaName { get; set; }
		public string TableSpace { get; }
		public SortedList ListOfColumns { get; }
		public IPrimaryKey PrimaryKeyProp { get; }
		public SortedList UniqueKeyListProp { get; }
		public SortedList ForeignKeyListProp { get; }
		public SortedList CheckConstraintListProp { get; } = new SortedList();
		public List<ITrigger> ListOfTriggers { get; } = new List<ITrigger>();
		public List<IIndex> ListOfIndexes { get; } = new List<IIndex>();
		public List<IPrivilege> ListOfPrivileges { get; } = new List<IPrivilege>();
	}

	/// <summary>
	/// A column of a table, from its COLUMN row (COLNAME, TYPENAME, LENGTH, SCALE, NULLS, DEFAULT, REMARKS).
	/// </summary>
	public class TableColumn : Core, ITableColumn
	{
		// the types whose definition carries a length: (LENGTH), or (LENGTH, SCALE) for decimals
		static readonly string[] lengthTypes = { "CHARACTER", "CHAR", "VARCHAR", "GRAPHIC", "VARGRAPHIC", "BLOB", "CLOB", "DBCLOB", "BINARY", "VARBINARY", "DECIMAL" };
		readonly string type, length, scale, nulls, defaultValue;

		public TableColumn(XPathNavigator row)
		{
			m_name = Table.Value(row, "COLNAME");
			m_comment = Table.Value(row, "REMARKS");
			type = Table.Value(row, "TYPENAME");
			length = Table.Value(row, "LENGTH");
			scale = Table.Value(row, "SCALE");
			nulls = Table.Value(row, "NULLS");
			defaultValue = Table.Value(row, "DEFAULT");
		}

		public string ActionFlag => null;

		// The column's definition in a CREATE TABLE, e.g. SALARY DECIMAL(9, 2) NOT NULL DEFAULT 0.
		public string GetString(Provider.Common.VSConnection conn, out string error)
		{
			error = null;
			string def = Utilities.Common.SQLIdentifierFormatter.FormatUserIdentifier(Name) + " " + type;
			if (System.Array.IndexOf(lengthTypes, type) >= 0)
				def += "(" + length + (type == "DECIMAL" ? ", " + scale : "") + ")";
			if (nulls == "N")
				def += " NOT NULL";
			return defaultValue == null ? def : def + " DEFAULT " + defaultValue;
		}
	}
}
