// The triggers of a DB2 LUW table, from SYSCAT.TRIGGERS.
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class VSTriggerDB2 : VSTrigger
    {
        public VSTriggerDB2(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand("SELECT TRIGSCHEMA, TRIGNAME, TABSCHEMA, TABNAME, TEXT, REMARKS FROM SYSCAT.TRIGGERS"
                + " WHERE TABSCHEMA = ? AND TABNAME = ? ORDER BY TRIGSCHEMA, TRIGNAME"), schemaName, uniqueName);
        }
    }
}
