/*
 * Checks how a DB2 data connection opens with prompting on. A new password in the connection
 * string changes the login's password, a refused password brings up the prompt whose answer is
 * then used, and cancelling or an unreachable server leaves it unopened. Run creates and drops
 * each test's login as superuser. Connection builds the data connection from the shell's factory
 * service, Takes tries a password with a plain driver connection, and Answer with Field drive the
 * prompt from the Idle event while ShowDialog runs.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IBM.Data.DB2;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using VisualStudio;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    // A login of its own in the database stand-in (stubs/db-server.sh must be running), made by the server's superuser
    // over its socket; the package sited in the IDE stand-in, whose connection opens with prompting on as Server
    // Explorer does (the prompt needs a display: xvfb-run).
    public class PasswordTests : IDisposable
    {
        /// <summary>
        /// The superuser reaches the server through a directory taken from DB2STANDIN_DATA or a
        /// fixed default, not through the TCP address that ConnStr uses.
        /// </summary>
        static readonly string Superuser = "Server=" + (Environment.GetEnvironmentVariable("DB2STANDIN_DATA") ?? "/var/tmp/db2standin")
            + ":50000;Database=SAMPLE;UID=postgres";
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets a fresh login whose
        /// password starts as old18.
        /// </summary>
        readonly string login = "u18_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly IVsPackage package = new VSServiceProvider();
        readonly Shell shell;

        public PasswordTests()
        {
            Run("CREATE ROLE " + login + " LOGIN PASSWORD 'old18'", "GRANT USAGE ON SCHEMA syscat TO " + login);
            const string root = @"SOFTWARE\Microsoft\VisualStudio\9.0";
            PackageSetup.Register(root);
            package.SetSite(shell = new Shell(root));
        }

        public void Dispose()
        {
            package.Close();
            // DROP OWNED BY first removes the login's grant, so that grant does not hold up DROP
            // ROLE.
            Run("DROP OWNED BY " + login, "DROP ROLE " + login);
        }

        /// <summary>
        /// All statements share one connection and run in order. One that fails throws, and the
        /// statements after it are not run.
        /// </summary>
        static void Run(params string[] statements)
        {
            using (DB2Connection conn = new DB2Connection(Superuser))
            {
                conn.Open();
                foreach (string sql in statements)
                    using (DB2Command cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        cmd.ExecuteNonQuery();
                    }
            }
        }

        string ConnStr(string password)
        {
            return "Server=127.0.0.1:50000;Database=SAMPLE;UID=" + login + ";Password=" + password;
        }

        // The connection as the IDE makes it, its support from the provider object factory that the package proffers.
        DataConnection Connection()
        {
            Guid service = new Guid("{8E1E490F-8E14-4C78-A207-994344B7C84D}"), unknown = new Guid("00000000-0000-0000-C000-000000000046");
            IntPtr pointer;
            Marshal.ThrowExceptionForHR(shell.QueryService(ref service, ref unknown, out pointer));
            DataProviderObjectFactory factory = (DataProviderObjectFactory)Marshal.GetObjectForIUnknown(pointer);
            // FactoryService carries the same service GUID that was queried above.
            DataProvider provider = new DataProvider(new Guid("{39B21764-295F-4DA0-88AF-41EF43E72AFB}"),
                new Hashtable { { "InvariantName", "IBM.Data.DB2" }, { "FactoryService", service } });
            factory.DataProvider = provider;
            return new DataConnection(provider, (DataConnectionSupport)factory.CreateObject(typeof(DataConnectionSupport)), shell);
        }

        // Whether the server takes the login's password; a refused one is the driver's SQL30082N.
        bool Takes(string password)
        {
            // Any other driver error, such as an unreachable server, is not caught and fails the
            // test.
            try
            {
                using (DB2Connection conn = new DB2Connection(ConnStr(password)))
                    conn.Open();
                return true;
            }
            catch (DB2Exception e) when (e.Errors[0].NativeError == -30082)
            {
                return false;
            }
        }

        // Answers the prompt with the given steps from the idle loop of its ShowDialog; the handler is given back.
        static EventHandler Answer(Action<ConnPromptDlg> steps)
        {
            // The handler is declared before it is assigned so that the lambda can unhook itself.
            // It unhooks before running the steps, so they run once even though the dialog's loop
            // keeps going idle. Idle fires only while a message loop runs, so Answer must be
            // called before Open shows the prompt.
            EventHandler idle = null;
            idle = (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f is ConnPromptDlg && f.Visible)
                    {
                        Application.Idle -= idle;
                        steps((ConnPromptDlg)f);
                        return;
                    }
            };
            Application.Idle += idle;
            return idle;
        }

        static TextBox Field(ConnPromptDlg prompt, string name)
        {
            // Reads a private field of the prompt by name. Renaming userIDTxt or passwordTxt in
            // the dialog makes GetField return null, and the test fails at run time.
            return (TextBox)typeof(ConnPromptDlg).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(prompt);
        }

        [Fact]
        public void OpenWithANewPasswordChangesTheLoginsPassword()
        {
            DataConnection connection = Connection();
            // NewPWD asks the open to change the password from old18 to new18. Afterwards the
            // server must accept only new18.
            Assert.True(connection.Open(ConnStr("old18") + ";NewPWD=new18", true));
            Assert.Equal(ConnectionState.Open, ((DbConnection)connection.ConnectionSupport.ProviderObject).State);
            Assert.True(Takes("new18"));
            Assert.False(Takes("old18"));
        }

        [Fact]
        public void AWrongPasswordBringsUpThePromptWhoseAnswerOpens()
        {
            string shown = null;
            Answer(prompt =>
            {
                // The user ID field must show the login from the connection string; this is
                // checked after Open returns.
                shown = Field(prompt, "userIDTxt").Text;
                Field(prompt, "passwordTxt").Text = "old18";
                ((Button)prompt.AcceptButton).PerformClick();
            });
            DataConnection connection = Connection();
            Assert.True(connection.Open(ConnStr("wrong"), true));
            Assert.Equal(login, shown);
            Assert.Equal(ConnectionState.Open, ((DbConnection)connection.ConnectionSupport.ProviderObject).State);
        }

        [Fact]
        public void CancelAtThePromptOrAnUnreachableServerLeavesItClosed()
        {
            // The prompt is cancelled, so Open returns false instead of throwing.
            Answer(prompt => ((Button)prompt.CancelButton).PerformClick());
            Assert.False(Connection().Open(ConnStr("wrong"), true));

            bool prompted = false;
            EventHandler answer = Answer(prompt =>
            {
                prompted = true;
                ((Button)prompt.CancelButton).PerformClick();
            });
            // No server listens on port 50001, so the driver fails with SQL30081N (-30081), which
            // Open throws without prompting.
            DB2Exception error = Assert.Throws<DB2Exception>(() => Connection().Open(ConnStr("old18").Replace(":50000", ":50001"), true));
            // The handler never fired, so it is unhooked here; otherwise it would answer a prompt
            // in a later test.
            Application.Idle -= answer;
            Assert.Equal(-30081, error.Errors[0].NativeError);
            Assert.False(prompted);
        }
    }
}
