// The foreign keys of a DB2 LUW table: one row per key column with the referenced table, key and column, from
// SYSCAT.REFERENCES and SYSCAT.KEYCOLUSE.
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class VSForeignKeyDB2 : VSForeignKey
    {
        public VSForeignKeyDB2(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand("SELECT R.CONSTNAME, R.TABSCHEMA, R.TABNAME, K.COLNAME, K.COLSEQ, R.REFTABSCHEMA, R.REFTABNAME, R.REFKEYNAME,"
                + " P.COLNAME AS REFCOLNAME FROM SYSCAT.REFERENCES R"
                + " JOIN SYSCAT.KEYCOLUSE K ON K.CONSTNAME = R.CONSTNAME AND K.TABSCHEMA = R.TABSCHEMA AND K.TABNAME = R.TABNAME"
                + " LEFT JOIN SYSCAT.KEYCOLUSE P ON P.CONSTNAME = R.REFKEYNAME AND P.TABSCHEMA = R.REFTABSCHEMA AND P.TABNAME = R.REFTABNAME AND P.COLSEQ = K.COLSEQ"
                + " WHERE R.TABSCHEMA = ? AND R.TABNAME = ? ORDER BY R.CONSTNAME, K.COLSEQ"), schemaName, uniqueName);
        }
    }
}
