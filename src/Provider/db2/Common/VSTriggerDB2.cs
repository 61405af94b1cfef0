// The triggers of a DB2 LUW table, from SYSCAT.TRIGGERS (TEXT: the CREATE TRIGGER statement); their DROP TRIGGER.
using System.Collections.Generic;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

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

        public override string GetCreateDDL(ITrigger dbObject)
        {
            return dbObject.Text;
        }

        // the triggers' statements (none when it lists none), each after a separator
        public override string GenerateCreateStatement(List<ITrigger> listOfDbObjects)
        {
            string ddl = "";
            foreach (ITrigger trigger in listOfDbObjects ?? new List<ITrigger>())
                ddl += VSIndexDB2.Separator + GetCreateDDL(trigger);
            return ddl;
        }

        public override string GetDropSource(ITrigger dbObject)
        {
            return "DROP TRIGGER " + SQLIdentifierFormatter.CombineTheNames(dbObject.SchemaName, dbObject.Name, null) + "\r\n" + Core.StatementSeparator + "\r\n";
        }
    }
}
