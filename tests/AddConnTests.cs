/*
 * Drives the provider's Add Connection control inside a DataConnectionDialog as a user would,
 * setting its private controls through reflection and clicking its buttons. Show builds the dialog
 * on a set of connection properties, runs the test's steps from the dialog's Shown event and
 * returns how the dialog closed. Answer arms a one-shot Application.Idle handler that fills in a
 * modal form that a later click opens. The tests then check what the dialog leaves behind: the
 * connection properties, and the filter in the static ProviderCommon.AddConnfilterOptions, which a
 * test that sets it must clear again.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.VSCache;
using Microsoft.Data.ConnectionUI;
using Microsoft.Win32;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    // The Add Connection control in the dialog stand-in, used as a user does (needs a display: xvfb-run, and the
    // database stand-in for the connection test on OK).
    public class AddConnTests
    {
        const string Provider = "IBM.Data.DB2";

        public AddConnTests()
        {
            // xUnit builds a new instance of the class for each test, so this setup runs before
            // every test here.
            PackageSetup.Tools();
        }

        static T Field<T>(object o, string name)
        {
            // Reads a private instance field by name. A wrong name makes GetField return null, so
            // GetValue throws NullReferenceException; a field of another type fails the cast.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        // Shows the dialog on the properties, runs the user's steps once it is shown and gives how it closed.
        static DialogResult Show(VSConnectionProperties props, Action<Control, Form> steps)
        {
            // The same control object is handed to the steps, so they can reach its private
            // fields.
            Control ui = new VSProviderFactory().CreateProvider(Provider).GetAddConnectionUI(null);
            using (DataConnectionDialog dialog = new DataConnectionDialog((IDataConnectionUIControl)ui, props))
            {
                // The steps run once the dialog is on screen. A click on OK or Cancel inside them
                // ends ShowDialog, and that result is what Show returns.
                dialog.Shown += (s, e) => steps(ui, dialog);
                return dialog.ShowDialog();
            }
        }

        // Answers the next modal form of type T with the given steps, from the idle loop of its ShowDialog.
        static void Answer<T>(Action<T> steps) where T : Form
        {
            // The handler is declared before it is assigned so that the lambda can remove itself.
            EventHandler idle = null;
            idle = (s, e) =>
            {
                // Idle is raised by the modal loop of whatever form is open. Until a visible T
                // appears the handler does nothing and waits for the next Idle.
                foreach (Form f in Application.OpenForms)
                    if (f is T && f.Visible)
                    {
                        // The handler is removed before the steps run, so it fires only once;
                        // otherwise it would run the steps again on every later Idle.
                        Application.Idle -= idle;
                        steps((T)f);
                        return;
                    }
            };
            Application.Idle += idle;
        }

        [Fact]
        public void OkKeepsTheFilterWithTheTableTypesChosenAndTheFullConnectionString()
        {
            var props = new VSConnectionProperties(Provider);
            DialogResult result = Show(props, (ui, dialog) =>
            {
                // The spaces around the address are deliberate: the Server property is expected to
                // come back trimmed.
                Field<ComboBox>(ui, "serverCombo").Text = " 127.0.0.1:50000 ";
                Field<TextBox>(ui, "userIDTxtbox").Text = "db2test";
                Field<TextBox>(ui, "passwordTxtbox").Text = "db2test";
                Field<ComboBox>(ui, "dbCombo").Text = "SAMPLE";
                Field<TextBox>(ui, "schemaFilterTxt").Text = "DB2TEST";
                // Answer is armed before the click, because PerformClick blocks inside the table
                // type form's ShowDialog until that form is answered.
                Answer<TableTypeForm>(form =>
                {
                    Field<CheckBox>(form, "chbxLUWTblTypeS").Checked = false;
                    Field<CheckBox>(form, "chbxLUWTblTypeU").Checked = false;
                    Field<CheckBox>(form, "chbxLUWTblTypeN").Checked = false;
                    Field<Button>(form, "btnOk").PerformClick();
                });
                Field<Button>(ui, "tableFilterBtn").PerformClick();
                // OK tests the connection, so the database server must be up for this step.
                Field<Button>(dialog, "okButton").PerformClick();
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("127.0.0.1:50000", props["Server"]);
            // The filter is static, so it is read and then cleared at once; tests that expect no
            // filter start from null.
            FilterInfo fi = ProviderCommon.AddConnfilterOptions;
            ProviderCommon.AddConnfilterOptions = null;
            Assert.Equal("DB2TEST", fi.SchemaFilter);
            // With three of the check boxes cleared, the table types that remain give this list.
            Assert.Equal("T,H(LUW),T(iSeries),T,G,X,N(zOS)", fi.TableTypesFilter);
            Assert.Equal(props.ToFullString(), fi.ConnStr);
            Assert.Contains("Password=db2test", fi.ConnStr, StringComparison.OrdinalIgnoreCase);
            Assert.Equal("db2test", fi.PasswordHack);
            Assert.Equal(5, fi.FolderOptions.Tables[0].Rows.Count);
        }

        [Fact]
        public void WithoutADatabaseOkStaysAndCancelDropsTheFilter()
        {
            var props = new VSConnectionProperties(Provider);
            // Both flags start true, so steps that never ran would fail the asserts.
            bool completeWithoutDb = true, okEnabled = true;
            DialogResult result = Show(props, (ui, dialog) =>
            {
                Field<ComboBox>(ui, "serverCombo").Text = "127.0.0.1:50000";
                Field<ComboBox>(ui, "dbCombo").Text = "";
                Field<TextBox>(ui, "schemaFilterTxt").Text = "DB2TEST";
                // The controls get an idle pass before the completeness and the state of OK are
                // read.
                Application.RaiseIdle(EventArgs.Empty);
                completeWithoutDb = props.IsComplete;
                okEnabled = Field<Button>(dialog, "okButton").Enabled;
                // OK is clicked while disabled; the dialog must stay open, and only Cancel closes
                // it.
                Field<Button>(dialog, "okButton").PerformClick();
                Assert.True(dialog.Visible);
                Field<Button>(dialog, "cancelButton").PerformClick();
            });
            Assert.Equal(DialogResult.Cancel, result);
            Assert.False(completeWithoutDb);
            Assert.False(okEnabled);
            // Cancel must leave no filter behind.
            Assert.Null(ProviderCommon.AddConnfilterOptions);
        }

        [Fact]
        public void ModifyShowsTheStoredFilterOfTheConnection()
        {
            var props = new VSConnectionProperties(Provider);
            // The full string is the key of the model's entry, so the same string is used for
            // adding and for removing it.
            props.Parse("Password=db2test;UID=db2test;Server=127.0.0.1:50000;Database=SAMPLE");
            string connStr = props.ToFullString();
            var stored = new FilterInfo { SchemaFilter = "DB2TEST", TableTypesFilter = "T(LUW),T(iSeries),T(zOS)" };
            Model model = Model.createMaster();
            // Any entry with this string is removed first, so the add starts from a clean model.
            model.RemoveVSConnectionUsingConnStr(connStr);
            model.VSAddConnection(connStr, new DataConn("ADDCONNTEST", "UW", "09.07", connStr, Provider), stored);
            string schema = null, tableTypes = null;
            try
            {
                Show(props, (ui, dialog) =>
                {
                    schema = Field<TextBox>(ui, "schemaFilterTxt").Text;
                    tableTypes = Field<TextBox>(ui, "tableFilterTxt").Text;
                    Field<Button>(dialog, "cancelButton").PerformClick();
                });
            }
            finally
            {
                // The entry is removed even if Show throws.
                model.RemoveVSConnectionUsingConnStr(connStr);
            }
            Assert.Equal("DB2TEST", schema);
            Assert.Equal("T(LUW),T(iSeries),T(zOS)", tableTypes);
        }

        [Fact]
        public void AStringWithoutAPasswordPromptsForItUnderTheProvidersKey()
        {
            var props = new VSConnectionProperties(Provider);
            // The string has no Password, which is what makes the dialog prompt for one.
            props.Parse("Database=SAMPLE;Server=127.0.0.1:50000;UID=db2test;Persist Security Info=True");
            string user = null;
            bool savePassword = false;
            // Armed before Show, so the prompt is answered whenever the dialog opens it.
            Answer<CodegenPromptDlg>(prompt =>
            {
                user = Field<TextBox>(prompt, "userIDTxt").Text;
                Field<TextBox>(prompt, "passwordTxt").Text = "db2test";
                ((Button)prompt.AcceptButton).PerformClick();
            });
            Show(props, (ui, dialog) =>
            {
                savePassword = Field<CheckBox>(ui, "savePwdChkbox").Checked;
                Field<Button>(dialog, "cancelButton").PerformClick();
            });
            // The prompt comes prefilled with the UID from the string.
            Assert.Equal("db2test", user);
            Assert.Equal("db2test", props["Password"]);
            Assert.True(savePassword);
        }
    }
}
