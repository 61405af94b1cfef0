// The unique keys of an Informix table: one row per key column, as the primary key's; their clauses in a CREATE TABLE are DB2's.
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.db2.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.informix.Common
{
    public class VSUniqueKeyIfx : VSUniqueKeyDB2
    {
        public VSUniqueKeyIfx(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_UniqueKeyIfx_GetDbObjectDetails);
            return DB2VSProvider.Bind(GetSQLCommand(VSPrimaryKeyIfx.KeySql + " ORDER BY CONSTNAME, COLSEQ"), "U", schemaName, uniqueName);
        }
    }
}
