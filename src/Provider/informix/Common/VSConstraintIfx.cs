// The check constraints of an Informix table, from informix.sysconstraints and informix.syschecks (the rows of the
// text, type T, in order); their clauses in a CREATE TABLE are DB2's.
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.db2.Common;

namespace IBM.Data.Tools.Provider.informix.Common
{
    public class VSConstraintIfx : VSConstraintDB2
    {
        public VSConstraintIfx(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand("SELECT K.CONSTRNAME AS CONSTNAME, T.OWNER AS TABSCHEMA, T.TABNAME, H.CHECKTEXT AS TEXT"
                + " FROM informix.sysconstraints K JOIN informix.systables T ON T.TABID = K.TABID JOIN informix.syschecks H ON H.CONSTRID = K.CONSTRID AND H.TYPE = 'T'"
                + " WHERE K.CONSTRTYPE = 'C' AND T.OWNER = ? AND T.TABNAME = ? ORDER BY K.CONSTRNAME, H.SEQNO"), schemaName, uniqueName);
        }
    }
}
