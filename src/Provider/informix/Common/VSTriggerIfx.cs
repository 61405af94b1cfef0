// The triggers of an Informix table, from informix.systriggers and the header of their body (informix.systrigbody);
// their create and drop statements are DB2's.
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.db2.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.informix.Common
{
    public class VSTriggerIfx : VSTriggerDB2
    {
        public VSTriggerIfx(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_TriggerIfx_GetDbObjectDetails);
            return DB2VSProvider.Bind(GetSQLCommand("SELECT G.OWNER AS TRIGSCHEMA, G.TRIGNAME, T.OWNER AS TABSCHEMA, T.TABNAME, G.EVENT, B.DATA AS TEXT"
                + " FROM informix.systriggers G JOIN informix.systables T ON T.TABID = G.TABID LEFT JOIN informix.systrigbody B ON B.TRIGID = G.TRIGID AND B.DATAKEY = 'D'"
                + " WHERE T.OWNER = ? AND T.TABNAME = ? ORDER BY TRIGSCHEMA, TRIGNAME"), schemaName, uniqueName);
        }
    }
}
