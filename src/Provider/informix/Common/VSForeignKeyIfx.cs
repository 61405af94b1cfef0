// The foreign keys of an Informix table: one row per key column with the referenced table, key and column (the one
// at the same place in the referenced key), from informix.sysconstraints, informix.sysreferences and the key parts of
// their indexes, and the delete rule (C cascade, R restrict); their clauses in a CREATE TABLE are DB2's.
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.db2.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.informix.Common
{
    public class VSForeignKeyIfx : VSForeignKeyDB2
    {
        public VSForeignKeyIfx(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_ForeignKeyIfx_GetDbObjectDetails);
            return DB2VSProvider.Bind(GetSQLCommand("SELECT F.CONSTNAME, F.TABSCHEMA, F.TABNAME, F.COLNAME, F.COLSEQ, PT.OWNER AS REFTABSCHEMA, PT.TABNAME AS REFTABNAME,"
                + " PK.CONSTRNAME AS REFKEYNAME, PC.COLNAME AS REFCOLNAME, R.DELRULE AS DELETERULE FROM (" + VSPrimaryKeyIfx.KeySql + ") F"
                + " JOIN informix.sysreferences R ON R.CONSTRID = F.CONSTRID JOIN informix.systables PT ON PT.TABID = R.PTABID"
                + " JOIN informix.sysconstraints PK ON PK.CONSTRID = R.PRIMARY JOIN informix.sysindexes PI ON PI.TABID = PK.TABID AND PI.IDXNAME = PK.IDXNAME"
                + " LEFT JOIN informix.syscolumns PC ON PC.TABID = PI.TABID AND PC.COLNO = ABS(CASE F.COLSEQ" + VSTableIfx.Parts("PI", " WHEN {1} THEN {0}.PART{1}", "") + " END)"
                + " ORDER BY F.CONSTNAME, F.COLSEQ"), "R", schemaName, uniqueName);
        }
    }
}
