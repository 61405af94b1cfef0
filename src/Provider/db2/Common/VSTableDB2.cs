// The tables folder of a DB2 LUW connection: the table list (the table types of the connection's filter, narrowed by
// its schema and name filters), one table's row and its columns, from SYSCAT.TABLES and SYSCAT.COLUMNS.
using System.Collections.Generic;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class VSTableDB2 : VSTable
    {
        internal const string ColumnsSql = "SELECT TABSCHEMA, TABNAME, COLNAME, COLNO, TYPENAME, LENGTH, SCALE, NULLS, C.DEFAULT, KEYSEQ, REMARKS"
            + " FROM SYSCAT.COLUMNS C WHERE TABSCHEMA = ? AND TABNAME = ? ORDER BY COLNO";

        public VSTableDB2(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObject()
        {
            // the filter's table types, "T,H,S,U,N(LUW),..." (a platform note in brackets), LUW's when none
            List<string> types = new List<string>();
            foreach (string t in (string.IsNullOrEmpty(Filter.TableTypesFilter) ? "T,H,S,U,N" : Filter.TableTypesFilter).Split(','))
            {
                string type = t.Split('(')[0].Trim().Trim('\'');
                if (type.Length > 0 && !types.Contains(type))
                    types.Add(type);
            }
            string markers = string.Join(",", types.ConvertAll(t => "?").ToArray());
            return DB2VSProvider.Bind(GetSQLCommand("SELECT * FROM (SELECT TABSCHEMA, TABNAME, TYPE, TBSPACE, REMARKS FROM SYSCAT.TABLES WHERE TYPE IN ("
                + markers + ")) AS T" + Filter.GetFilterString(SchemaColumnName, NameColumnName) + " ORDER BY TABSCHEMA, TABNAME"), types.ToArray());
        }

        public override VSCommand GetDbObject(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand("SELECT TABSCHEMA, TABNAME, TYPE, TBSPACE, REMARKS FROM SYSCAT.TABLES WHERE TABSCHEMA = ? AND TABNAME = ?"),
                schemaName, uniqueName);
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(ColumnsSql), schemaName, uniqueName);
        }
    }
}
