// The indexes of a DB2 LUW table: one row per index (GetDbObject) or per index column (GetDbObjectDetails), from
// SYSCAT.INDEXES and SYSCAT.INDEXCOLUSE.
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class VSIndexDB2 : VSIndex
    {
        const string IndexSql = "SELECT I.INDSCHEMA, I.INDNAME, I.TABSCHEMA, I.TABNAME, I.COLNAMES, I.UNIQUERULE, I.INDEXTYPE";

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
    }
}
