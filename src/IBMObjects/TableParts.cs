using System;
using System.Collections;
using System.Xml.XPath;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A part of a table that spans columns (a key or an index), from its rows in the table's details: one row a
	/// column, the first one naming the part.
	/// </summary>
	public abstract class TablePart : Core
	{
		protected TablePart(XPathNavigator row, string schemaColumn, string nameColumn, Core parent) : base(parent)
		{
			SchemaName = Table.Value(row, schemaColumn);
			m_name = Table.Value(row, nameColumn);
		}

		public string SchemaName { get; set; }
		// the part is as the server has it: nothing to create, alter or drop
		public string ActionFlag => "NONE";
		// the columns in their order (COLSEQ)
		public SortedList ListOfColumns { get; } = new SortedList();

		// adds the column of one of the part's rows
		protected abstract void Add(XPathNavigator row);

		// The parts of the rows at path, one a name (nameColumn), by name.
		internal static SortedList Read(XPathNavigator details, string path, string nameColumn, Func<XPathNavigator, TablePart> make)
		{
			SortedList parts = new SortedList();
			foreach (XPathNavigator row in details.Select(path))
			{
				string name = Table.Value(row, nameColumn);
				if (!parts.Contains(name))
					parts.Add(name, make(row));
				((TablePart)parts[name]).Add(row);
			}
			return parts;
		}
	}

	/// <summary>
	/// The primary key of a table, from its PRIMARYKEY rows (CONSTNAME, TABSCHEMA, COLNAME, COLSEQ).
	/// </summary>
	public class PrimaryKey : TablePart, IPrimaryKey
	{
		public PrimaryKey(XPathNavigator row, Core parent) : base(row, "TABSCHEMA", "CONSTNAME", parent)
		{
		}

		protected override void Add(XPathNavigator row)
		{
			ListOfColumns.Add(int.Parse(Table.Value(row, "COLSEQ")), Table.Value(row, "COLNAME"));
		}
	}

	/// <summary>
	/// A unique key of a table, from its UNIQUEKEY rows (as a primary key's).
	/// </summary>
	public class UniqueKey : PrimaryKey, IUniqueKey
	{
		public UniqueKey(XPathNavigator row, Core parent) : base(row, parent)
		{
		}
	}

	/// <summary>
	/// A foreign key of a table, from its FOREIGNKEY rows: a key column each (COLNAME, COLSEQ) with the column it
	/// references (REFCOLNAME), and the referenced table (REFTABSCHEMA, REFTABNAME) and rules (DELETERULE,
	/// UPDATERULE) of the key.
	/// </summary>
	public class ForeignKey : TablePart, IForeignKey
	{
		public ForeignKey(XPathNavigator row, Core parent) : base(row, "TABSCHEMA", "CONSTNAME", parent)
		{
			RefSchemaName = Table.Value(row, "REFTABSCHEMA");
			RefTableName = Table.Value(row, "REFTABNAME");
			DeleteRule = Table.Value(row, "DELETERULE");
			UpdateRule = Table.Value(row, "UPDATERULE");
		}

		public string RefSchemaName { get; }
		public string RefTableName { get; }
		public SortedList ListOfRefColumns { get; } = new SortedList();
		public string DeleteRule { get; }
		public string UpdateRule { get; }

		protected override void Add(XPathNavigator row)
		{
			int seq = int.Parse(Table.Value(row, "COLSEQ"));
			ListOfColumns.Add(seq, Table.Value(row, "COLNAME"));
			ListOfRefColumns.Add(seq, Table.Value(row, "REFCOLNAME"));
		}
	}

	/// <summary>
	/// An index of a table, from its INDEX rows (INDSCHEMA, INDNAME, UNIQUERULE, and a column each: COLNAME, COLSEQ,
	/// COLORDER A or D). Each column is the entry of its name and order.
	/// </summary>
	public class Index : TablePart, IIndex
	{
		public Index(XPathNavigator row, Core parent) : base(row, "INDSCHEMA", "INDNAME", parent)
		{
			IsUnique = Table.Value(row, "UNIQUERULE") != "D";
		}

		public bool IsUnique { get; }

		protected override void Add(XPathNavigator row)
		{
			ListOfColumns.Add(int.Parse(Table.Value(row, "COLSEQ")), new DictionaryEntry(Table.Value(row, "COLNAME"), Table.Value(row, "COLORDER")));
		}
	}

	/// <summary>
	/// A check constraint of a table, from its CONSTRAINT row (CONSTNAME, TABSCHEMA, TEXT: the condition).
	/// </summary>
	public class Constraint : Core, IConstraint
	{
		public Constraint(XPathNavigator row, Core parent) : base(parent)
		{
			SchemaName = Table.Value(row, "TABSCHEMA");
			m_name = Table.Value(row, "CONSTNAME");
			Text = Table.Value(row, "TEXT");
		}

		public string SchemaName { get; set; }
		public string ActionFlag => "NONE";
		public string Text { get; }
	}

	/// <summary>
	/// A trigger of a table, from its TRIGGER row (TRIGSCHEMA, TRIGNAME, TEXT: the CREATE TRIGGER statement, REMARKS).
	/// </summary>
	public class Trigger : Core, ITrigger
	{
		public Trigger(XPathNavigator row, Core parent) : base(parent)
		{
			SchemaName = Table.Value(row, "TRIGSCHEMA");
			m_name = Table.Value(row, "TRIGNAME");
			m_comment = Table.Value(row, "REMARKS");
			Text = Table.Value(row, "TEXT");
		}

		public string SchemaName { get; set; }
		public string Text { get; }
	}

	/// <summary>
	/// The privileges that a grantor gave a grantee on a table, from a PRIVILEGETABLE row (GRANTEE, GRANTEETYPE, and
	/// an ...AUTH column a privilege: Y held, G held with the grant option, N not held). Each privilege held is the
	/// entry of its name (the column's, less AUTH) and Y or G.
	/// </summary>
	public class Privilege : Core, IPrivilege
	{
		public Privilege(XPathNavigator row, Core parent) : base(parent)
		{
			SchemaName = Table.Value(row, "TABSCHEMA");
			m_name = Grantee = Table.Value(row, "GRANTEE");
			GranteeType = Table.Value(row, "GRANTEETYPE");
			foreach (XPathNavigator column in row.SelectChildren(XPathNodeType.Element))
				if (column.Name.EndsWith("AUTH") && column.Value != "N")
					ListOfAuthorities.Add(column.Name.Substring(0, column.Name.Length - 4), column.Value);
		}

		public string SchemaName { get; set; }
		public string Grantee { get; }
		public string GranteeType { get; }
		public SortedList ListOfAuthorities { get; } = new SortedList();
	}
}
