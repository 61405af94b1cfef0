// The model extensions of the Server Explorer nodes, registered in the extension catalogue under the node id:
// the connection node (MExtension, a root folder) and the table, view, procedure and function nodes
// (MExtensionBase). MExtensionFactory.InvokeCommandHandler calls their Click_<menu> for the command named
// cmdIBM<menu> in ModelFeature when the extension signs it up; what they get back goes to the Output pane.
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.ModelExtension.Common
{
    /// <summary>
    /// Adds create and drop database to the features its base signs up. Each command asks for a
    /// name in a small modal form and calls the connection only when that form closes with OK.
    /// </summary>
    public class MExtensionConnection : MExtension
    {
        public override void SignUpFeatureList()
        {
            // The base call comes first so that its features stay on ListOfFeatures; the two
            // database commands are then marked Supported on the same list.
            base.SignUpFeatureList();
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMCreateDb, SupportEnum.Supported);
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMDropDb, SupportEnum.Supported);
        }

        public void Click_CreateDb(VSConnection conn, string name, string id, IVsUIHierarchy h, DataViewHierarchyAccessor hier, int itemId)
        {
            // The dialog title is the localized text for the command. A blank box confirmed with
            // OK trims to "", which is not null and so still reaches CreateDatabase.
            string dbName = AskDbName(CNLS.loadString("cmdIBMCreateDb"));
            if (dbName != null)
                conn.CreateDatabase(dbName);
        }

        public void Click_DropDb(VSConnection conn, string name, string id, IVsUIHierarchy h, DataViewHierarchyAccessor hier, int itemId)
        {
            // Same flow as CreateDb. Only a cancelled or closed dialog (null) stops the drop.
            string dbName = AskDbName(CNLS.loadString("cmdIBMDropDb"));
            if (dbName != null)
                conn.DropDatabase(dbName);
        }

        // The database name, or null when the dialog is cancelled.
        private static string AskDbName(string title)
        {
            // A form shown with ShowDialog is not disposed when it closes, so the using block
            // frees it and its controls once the answer has been read.
            using (Form form = new Form())
            {
                TextBox box = new TextBox();
                Button ok = new Button();
                ok.Text = "OK";
                // The text box keeps its default top-left position, and the button sits 30 pixels
                // lower so the two do not overlap.
                ok.Top = 30;
                ok.DialogResult = DialogResult.OK;
                form.Text = title;
                // The button's DialogResult closes the form with OK when clicked. As AcceptButton,
                // it also does so when Enter is pressed in the box.
                form.AcceptButton = ok;
                form.Controls.Add(box);
                form.Controls.Add(ok);
                // The text is read after the dialog has closed but before disposal. Closing the
                // window from its title bar gives Cancel and so null.
                return form.ShowDialog() == DialogResult.OK ? box.Text.Trim() : null;
            }
        }
    }

    /// <summary>
    /// Signs up show data, delete and show script for table nodes. It also holds the static Drop,
    /// AskParams and ShowData helpers that the view, procedure and function extensions reuse.
    /// </summary>
    public class MExtensionTable : MExtensionBase
    {
        public override void SignUpFeatureList()
        {
            base.SignUpFeatureList();
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMTableShowData, SupportEnum.Supported);
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMTableDelete, SupportEnum.Supported);
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMTableShowScript, SupportEnum.Supported);
        }

        public void Click_TableShowScript(VSConnection conn, string name, string id, IVsUIHierarchy h, string schema, DataViewHierarchyAccessor hier, int itemId)
        {
            VSTable table = conn.TablesFolderProvider;
            // The tables folder provider looks up the object details by schema and name and builds
            // the script from them. The script is then sent as one message to the output manager.
            VSServiceProvider.OutputManagerInst.AddMessage(table.GenerateShowScript(table.GetObjectModelDbObjectDetails(schema, name)));
        }

        public void Click_TableShowData(VSConnection conn, string name, string id, IVsUIHierarchy h, string schema, DataViewHierarchyAccessor hier, int itemId)
        {
            // Whatever ExecuteTable returns is written by ShowData, and a null result writes
            // nothing.
            ShowData(conn.TablesFolderProvider.ExecuteTable(schema, name));
        }

        public void Click_TableDelete(VSConnection conn, string name, string id, IVsUIHierarchy h, string schema, DataViewHierarchyAccessor hier, int itemId)
        {
            // The node path names the folder that Drop refreshes after the table is gone.
            Drop(conn.TablesFolderProvider, schema, name, hier, "/Connection/Tables");
        }

        // Drops the object, then refreshes its folder so that its node goes.
        internal static void Drop(VSDbProviderObjectBase provider, string schema, string name, DataViewHierarchyAccessor hier, string folder)
        {
            // The drop runs before the refresh, so the folder is re-read without the object. If
            // the drop throws, no refresh is sent.
            provider.ExecuteDropObject(schema, name);
            // The refresh is the standard Refresh command, sent to the item found at the folder's
            // node path.
            hier.ExecuteCommand(hier.GetItemIdFromNodePath(folder), new OleCommand(VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.Refresh));
        }

        // Asks the IN and INOUT parameter values through the provider's run-routine dialog; false when cancelled.
        internal static bool AskParams(VSConnection conn, VSCommand cmd)
        {
            // The dialog gets one row per IN or INOUT parameter, each with its name, DbType name
            // and direction as text.
            DataTable dt = new DataTable();
            dt.Columns.Add("PARMNAME");
            dt.Columns.Add("TYPE");
            dt.Columns.Add("DIRECTION");
            List<DbParameter> inParams = new List<DbParameter>();
            // OUT and return-value parameters are skipped. inParams and the table rows therefore
            // keep the same order, which the copy-back loop relies on.
            foreach (DbParameter p in cmd.DbCommandInst.Parameters)
            {
                if (p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput)
                {
                    inParams.Add(p);
                    dt.Rows.Add(p.ParameterName, p.DbType.ToString(), p.Direction.ToString());
                }
            }
            // When there are no IN parameters, no dialog opens and the caller runs the routine at
            // once.
            if (inParams.Count == 0)
                return true;
            // A run-routine UI of another type makes the cast throw InvalidCastException. The
            // using block disposes the dialog after the values have been copied out.
            using (VSRunRoutineUI ui = (VSRunRoutineUI)conn.VsProviderInst.GetRunRoutineUI(conn, dt))
            {
                // Returning false on cancel makes the callers skip execution entirely.
                if (ui.ShowDialog() != DialogResult.OK)
                    return false;
                for (int i = 0; i < inParams.Count; i++)
                    inParams[i].Value = ui.GetParamsDataSet().RTNPARAM.Rows[i]["VALUE"];
            }
            return true;
        }

        internal static void ShowData(DataSet ds)
        {
            // A null data set writes nothing; otherwise each table is written in turn.
            if (ds != null)
                foreach (DataTable table in ds.Tables)
                    ShowData(table);
        }

        internal static void ShowData(DataTable table)
        {
            if (table == null)
                return;
            // One array is reused for the header and for every row, since each has exactly one
            // cell per column.
            string[] cells = new string[table.Columns.Count];
            for (int i = 0; i < cells.Length; i++)
                cells[i] = table.Columns[i].ColumnName;
            // Cells are joined with " | ", and each line is its own message. For example, columns
            // ID and CODE with one row 1, x give "ID | CODE" and then "1 | x".
            VSServiceProvider.OutputManagerInst.AddMessage(string.Join(" | ", cells));
            foreach (DataRow row in table.Rows)
            {
                for (int i = 0; i < cells.Length; i++)
                    cells[i] = row[i].ToString();
                VSServiceProvider.OutputManagerInst.AddMessage(string.Join(" | ", cells));
            }
        }
    }

    /// <summary>
    /// Offers the same three commands as tables, routed to the views folder provider and the shared
    /// table helpers.
    /// </summary>
    public class MExtensionView : MExtensionBase
    {
        public override void SignUpFeatureList()
        {
            base.SignUpFeatureList();
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMShowViewData, SupportEnum.Supported);
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMViewDelete, SupportEnum.Supported);
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMShowViewScript, SupportEnum.Supported);
        }

        public void Click_ShowViewScript(VSConnection conn, string name, string id, IVsUIHierarchy h, string schema, DataViewHierarchyAccessor hier, int itemId)
        {
            VSView view = conn.ViewsFolderProvider;
            VSServiceProvider.OutputManagerInst.AddMessage(view.GenerateShowScript(view.GetObjectModelDbObjectDetails(schema, name)));
        }

        public void Click_ShowViewData(VSConnection conn, string name, string id, IVsUIHierarchy h, string schema, DataViewHierarchyAccessor hier, int itemId)
        {
            // Output is written in the same form as table data, header first.
            MExtensionTable.ShowData(conn.ViewsFolderProvider.ExecuteView(schema, name));
        }

        public void Click_ViewDelete(VSConnection conn, string name, string id, IVsUIHierarchy h, string schema, DataViewHierarchyAccessor hier, int itemId)
        {
            // Drop and refresh work as they do for tables, under the views folder's node path.
            MExtensionTable.Drop(conn.ViewsFolderProvider, schema, name, hier, "/Connection/Views");
        }
    }

    /// <summary>
    /// Adds the debug command. Its handlers take an extra specificName and use it instead of name
    /// for script, run and drop.
    /// </summary>
    public class MExtensionProc : MExtensionBase
    {
        public override void SignUpFeatureList()
        {
            base.SignUpFeatureList();
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMShowProcData, SupportEnum.Supported);
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMProcDelete, SupportEnum.Supported);
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMShowProcScript, SupportEnum.Supported);
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMProcStartDebug, SupportEnum.Supported);
        }

        // Step Into: a version 8 server's routines go to the DB2 debugger, later ones to the unified debugger.
        public void Click_ProcStartDebug(VSConnection conn, string name, string id, IVsUIHierarchy h, string schema, DataViewHierarchyAccessor hier, int itemId, string specificName)
        {
            int major, minor;
            // Only the major version from the data connection's ServerVersion decides which
            // debugger starts. The DB2 launcher gets the connection, while the unified one gets
            // the procedures folder provider.
            UIUtilities.getDBMajorMinorVersion(conn.DataConn.ServerVersion, out major, out minor);
            if (major == 8)
                DebugLaunch.LaunchDebugger(conn, name, schema, specificName);
            else
                DebugLaunch.LaunchUnifiedDebugger(conn.ProceduresFolderProvider, name, schema, specificName);
        }

        // The routine source is looked up by its specific name.
        public void Click_ShowProcScript(VSConnection conn, string name, string id, IVsUIHierarchy h, string schema, DataViewHierarchyAccessor hier, int itemId, string specificName)
        {
            VSProc proc = conn.ProceduresFolderProvider;
            VSServiceProvider.OutputManagerInst.AddMessage(proc.GenerateShowScript(proc.GetObjectModelDbObjectDetails(schema, specificName), schema, specificName));
        }

        // Runs the procedure with the values asked for its IN parameters and shows its result sets.
        public void Click_ShowProcData(VSConnection conn, string name, string id, IVsUIHierarchy h, string schema, DataViewHierarchyAccessor hier, int itemId, string specificName)
        {
            VSProc proc = conn.ProceduresFolderProvider;
            // AskParams fills the IN values on this same command object, which is then passed to
            // ExecuteRoutine, so the values entered are the ones the run uses.
            VSCommand cmd = proc.GetDeriveResultSetRoutineCmd(schema, specificName);
            if (MExtensionTable.AskParams(conn, cmd))
                MExtensionTable.ShowData(proc.ExecuteRoutine(null, schema, specificName, null, VSTransactionOption.None, cmd));
        }

        public void Click_ProcDelete(VSConnection conn, string name, string id, IVsUIHierarchy h, string schema, DataViewHierarchyAccessor hier, int itemId, string specificName)
        {
            // The drop uses specificName rather than name, the same key the script and run
            // commands use.
            MExtensionTable.Drop(conn.ProceduresFolderProvider, schema, specificName, hier, "/Connection/Procedures");
        }
    }

    /// <summary>
    /// Function nodes get show data, delete and show script, keyed by specificName just as
    /// procedures are.
    /// </summary>
    public class MExtensionFunc : MExtensionBase
    {
        public override void SignUpFeatureList()
        {
            base.SignUpFeatureList();
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMShowFuncData, SupportEnum.Supported);
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMFuncDelete, SupportEnum.Supported);
            ListOfFeatures.SetFeature(ModelFeature.cmdIBMShowFuncScript, SupportEnum.Supported);
        }

        public void Click_ShowFuncScript(VSConnection conn, string name, string id, IVsUIHierarchy h, string schema, DataViewHierarchyAccessor hier, int itemId, string specificName)
        {
            VSFunc func = conn.FuncFolderProvider;
            VSServiceProvider.OutputManagerInst.AddMessage(func.GenerateShowScript(func.GetObjectModelDbObjectDetails(schema, specificName), schema, specificName));
        }

        // A table function (TYPE "T") runs as one, any other as a scalar function; the SQL takes the names quoted.
        public void Click_ShowFuncData(VSConnection conn, string name, string id, IVsUIHierarchy h, string schema, DataViewHierarchyAccessor hier, int itemId, string specificName)
        {
            VSFunc func = conn.FuncFolderProvider;
            // TYPE is a property of the clicked node. Any value other than the string "T",
            // including null, takes the scalar path.
            bool tableUdf = "T".Equals(hier.GetObjectProperty(itemId, "TYPE"));
            string sqlSchema = SQLIdentifierFormatter.FormatModelIdentifier(schema);
            // Only the command text gets the formatted schema and name. The Execute calls below
            // get the raw schema together with specificName.
            string sqlName = SQLIdentifierFormatter.FormatModelIdentifier(name);
            VSCommand cmd = tableUdf ? func.GetRunRoutineCmdTableUDF(sqlSchema, specificName, sqlName) : func.GetRunRoutineCmdScalarUDF(sqlSchema, specificName, sqlName);
            if (MExtensionTable.AskParams(conn, cmd))
                MExtensionTable.ShowData(tableUdf ? func.ExecuteTableUDF(null, schema, specificName, null, VSTransactionOption.None, cmd)
                    : func.ExecuteScalarUDF(null, schema, specificName, null, VSTransactionOption.None, cmd));
        }

        public void Click_FuncDelete(VSConnection conn, string name, string id, IVsUIHierarchy h, string schema, DataViewHierarchyAccessor hier, int itemId, string specificName)
        {
            // Drop and refresh work as for procedures, under the functions folder's node path.
            MExtensionTable.Drop(conn.FuncFolderProvider, schema, specificName, hier, "/Connection/Functions");
        }
    }
}
