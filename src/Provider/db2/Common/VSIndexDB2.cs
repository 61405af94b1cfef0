// The indexes of a DB2 LUW table: one row per index (GetDbObject) or per index column (GetDbObjectDetails), from
// SYSCAT.INDEXES and SYSCAT.INDEXCOLUSE; their CREATE INDEX and DROP INDEX statements.
using System.Collections;
using System.Collections.Generic;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class VSIndexDB2 : VSIndex
    {
        const string IndexSql = "SELECT I.INDSCHEMA, I.INDNAME, I.TABSCHEMA, I.TABNAME, I.COLNAMES, I.UNIQUERULE, I.INDEXTYPE, I.SYSTEM_REQUIRED";

        public VSIndexDB2(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObject(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(IndexSql + " FROM SYSCAT.INDEXES I WHERE I.TABSCHEMA = ? AND I.TABNAME = ? ORDER BY I.INDSCHEMA, I.INDNAME"),
                schemaName, uniqueName);
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(IndexSql + ", U.COLNAME, U.COLSEQ, U.COLORDER FROM SYSCAT.INDEXES I JOIN SYSCAT.INDEXCOLUSE U"
                + " ON U.INDSCHEMA = I.INDSCHEMA AND U.INDNAME = I.INDNAME WHERE I.TABSCHEMA = ? AND I.TABNAME = ? ORDER BY I.INDSCHEMA, I.INDNAME, U.COLSEQ"),
                schemaName, uniqueName);
        }

        // what goes before a statement that follows another in a script
        internal static string Separator => "\r\n\r\n" + Core.StatementSeparator + "\r\n";

        // CREATE [UNIQUE] INDEX name ON table (column ASC|DESC, ...); a plain one reads "CREATE  INDEX"
        public override string GetCreateDDL(IIndex dbObject)
        {
            IServerCore table = (IServerCore)dbObject.Parent;
            string columns = "";
            foreach (DictionaryEntry column in dbObject.ListOfColumns.Values)
                columns += (columns.Length == 0 ? "" : ", ") + SQLIdentifierFormatter.FormatUserIdentifier((string)column.Key) + ((string)column.Value == "D" ? " DESC" : " ASC");
            return "CREATE " + (dbObject.IsUnique ? "UNIQUE" : "") + " INDEX " + SQLIdentifierFormatter.CombineTheNames(dbObject.SchemaName, dbObject.Name, null)
                + " ON " + SQLIdentifierFormatter.CombineTheNames(table.SchemaName, table.Name, null) + " (" + columns + ")";
        }

        // The indexes' statements (none when it lists none), each after a separator; a script that starts with
        // "CREATE  INDEX" gets the first one from the table's script.
        public override string GenerateCreateStatement(List<IIndex> listOfDbObjects)
        {
            string ddl = "";
            foreach (IIndex index in listOfDbObjects ?? new List<IIndex>())
            {
                string create = GetCreateDDL(index);
                ddl += (ddl.Length == 0 && create.StartsWith("CREATE  INDEX") ? "" : Separator) + create;
            }
            return ddl;
        }

        public override string GetDropSource(IIndex dbObject)
        {
            return "DROP INDEX " + SQLIdentifierFormatter.CombineTheNames(dbObject.SchemaName, dbObject.Name, null) + "\r\n" + Core.StatementSeparator + "\r\n";
        }
    }
}
