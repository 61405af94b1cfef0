// The primary key of a DB2 LUW table: one row per key column, from SYSCAT.TABCONST and SYSCAT.KEYCOLUSE; its clause in
// a CREATE TABLE.
using System.Collections;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using Microsoft.VisualStudio.Data;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class VSPrimaryKeyDB2 : VSPrimaryKey
    {
        // the key columns of the constraints of one type (P primary, U unique); KeySql: those of one table
        const string KeyColumnsSql = "SELECT K.CONSTNAME, K.TABSCHEMA, K.TABNAME, K.COLNAME, K.COLSEQ FROM SYSCAT.TABCONST C JOIN SYSCAT.KEYCOLUSE K"
            + " ON K.CONSTNAME = C.CONSTNAME AND K.TABSCHEMA = C.TABSCHEMA AND K.TABNAME = C.TABNAME WHERE C.TYPE = ?";
        internal const string KeySql = KeyColumnsSql + " AND C.TABSCHEMA = ? AND C.TABNAME = ? ORDER BY K.CONSTNAME, K.COLSEQ";

        public VSPrimaryKeyDB2(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(KeySql), "P", schemaName, uniqueName);
        }

        // the primary key columns of all tables, narrowed by the connection's schema and name filters (the model
        // extension's PrimaryKey list)
        public override DataReader GetDataReaderDbObject()
        {
            Filter = new VSFilter(this);
            return VSProviderUtil.GetDataReader(DB2VSProvider.Bind(GetSQLCommand("SELECT * FROM (" + KeyColumnsSql + ") AS K"
                + Filter.GetFilterString(SchemaColumnName, NameColumnName) + " ORDER BY TABSCHEMA, TABNAME, COLSEQ"), "P").GetDataTable());
        }

        // the key's clause in a CREATE TABLE, on a line of its own as the columns are
        public override string GetCreateDDL(IPrimaryKey dbObject)
        {
            return KeyClause(dbObject.Name, "PRIMARY KEY", dbObject.ListOfColumns);
        }

        // CONSTRAINT name kind (columns)
        internal static string KeyClause(string name, string kind, SortedList columns)
        {
            return "\r\n\tCONSTRAINT " + SQLIdentifierFormatter.FormatUserIdentifier(name) + " " + kind + " (" + Columns(columns) + ")";
        }

        // the names of the columns in their order, separated by commas
        internal static string Columns(SortedList columns)
        {
            string names = "";
            foreach (string column in columns.Values)
                names += (names.Length == 0 ? "" : ", ") + SQLIdentifierFormatter.FormatUserIdentifier(column);
            return names;
        }
    }
}
