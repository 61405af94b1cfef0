/*
 * Builds and runs the Windows Forms panel that collects a database connection's server, login,
 * database, advanced and filter settings, either for a new connection or for one being modified.
 * The Load event creates the task listener and then runs InitializeUI, which sets the localized
 * labels, reads any existing connection string back into the controls, swaps the combos for plain
 * text boxes when the provider has no discovery, starts background database discovery for new
 * connections and fills the folder grid. Most control handlers copy their text straight into
 * ConnectionProperties, while filter edits rebuild the FilterInfo held in
 * ProviderCommon.AddConnfilterOptions. When the parent form closes with OK, that FilterInfo is
 * saved and the connection is opened as a test; on success it is stored in the cache and Server
 * Explorer is refreshed. The discoveryRunning flag stops a second discovery task from starting
 * while one is running.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.SqlObject.UI;
using PackageConnectionProperties = IBM.Data.Tools.Provider.Package.Common.VSConnectionProperties;

namespace IBM.Data.Tools.Provider.Common
{
  /// <summary>
  /// The panel's properties, connection and discovery objects (ConnectionProperties,
  /// VsProviderInst, VsConn, DiscoveryServers, DiscoveryDatabases) are used here but are not
  /// declared in this class.
  /// </summary>
  public class VSAddConnUIDefault : AddConnUI
  {
    /// <summary>
    /// Created only by InitForProvider when the provider has no discovery, so it stays null
    /// otherwise; LoadConnectionProperties checks it for null before writing to it.
    /// </summary>
    private TextBox serverTextBox;
    /// <summary>
    /// Like serverTextBox, this box exists only when the provider has no discovery, and it then
    /// stands in for dbCombo.
    /// </summary>
    private TextBox databaseTextBox;
    /// <summary>
    /// Set once in InitializeUI by casting ConnectionProperties. If the cast throws, that step's
    /// catch logs it and the later steps still run.
    /// </summary>
    private Microsoft.VisualStudio.Data.AdoDotNet.AdoDotNetConnectionProperties adoConnectionProperties;
    /// <summary>
    /// Created in the Load handler before InitializeUI runs, because every discovery task that
    /// InitializeUI can start is given this listener.
    /// </summary>
    private AddConnTaskListener taskListener = null;
    /// <summary>
    /// Each method that starts discovery returns early while this is true, and sets it once its
    /// task is running. Being internal, other types in the assembly can read or clear it.
    /// </summary>
    internal bool discoveryRunning = false;
    /// <summary>
    /// Kept by OnParentChanged so that the FormClosing handler can still be detached from the form
    /// after ParentForm has become null.
    /// </summary>
    private Form thisForm = null;
    /// <summary>
    /// True when LoadConnectionProperties read a non-empty connection string. It skips the first
    /// database discovery and marks the saved FilterInfo as a modification.
    /// </summary>
    private bool isModify = false;
    /// <summary>
    /// Ensures that the two collapsible sections are given their labels and content panels only
    /// once, even if InitializeUI runs again.
    /// </summary>
    private bool sectionsInitialized = false;
    /// <summary>
    /// Set when a database picked from the local list fills in the server. After that,
    /// ServerCombo_TextChanged still clears the database list but no longer refills it from the
    /// cached server list.
    /// </summary>
    private bool localDbSelected = false;
    /// <summary>
    /// Set by PopulateDatabases whenever it fills the database list. LoadProperties then skips
    /// reading the connection string again.
    /// </summary>
    private bool propertiesLoaded;
    /// <summary>
    /// Set when focus leaves the main layout. From then on LoadConnectionProperties no longer
    /// replaces VsConn or the filter controls with cached values, so the user's edits stay.
    /// </summary>
    private bool layoutLeft = false;
    /// <summary>
    /// Set by any click on a folder grid cell. On an OK close it shows the "refresh on next open"
    /// message once and is then cleared.
    /// </summary>
    private bool folderGridChanged;
    private System.ComponentModel.IContainer components;
    private TableLayoutPanel AddConnLayout;
    private Label AddConnSpecifyLabel;
    private TableLayoutPanel serverSelectionLayout;
    private Label selectServerLabel;
    private ComboBox serverCombo;
    private Button serverRefreshButton;
    private Label loginLabel;
    private TableLayoutPanel loginLayout;
    private Label userIDLabel;
    private TextBox userIDTxtbox;
    private Label passwordLabel;
    private TextBox passwordTxtbox;
    private Label placeHolderLabel;
    private CheckBox savePwdChkbox;
    private Label selectDbLabel;
    private TableLayoutPanel dbSelectionLayout;
    private ComboBox dbCombo;
    private TableLayoutPanel advOptionsLayout;
    private CheckBox refreshOnLoadChkbox;
    private folderOptionDataSet folderOptionDataSet;
    private RenlaTec.IBMVSSectionCtrl addConnSecnCtrl;
    private CheckBox runRoutineForRS;
    private TableLayoutPanel filterLayout;
    private TableLayoutPanel schemaFilterLayout;
    private TableLayoutPanel tableFilterLayout;
    private RenlaTec.IBMVSSectionCtrl filterSecnCtrl;
    private DataGridView folderOptionsGrid;
    private BindingSource folderOptionDataSetBindingSource;
    private DataGridViewCheckBoxColumn includeFolderDataGridViewCheckBoxColumn;
    private DataGridViewTextBoxColumn folderNameDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn filterDataGridViewTextBoxColumn;
    private CheckBox excludeSchemasChkbox;
    private TextBox schemaFilterTxt;
    private Label schemaFilterLabel;
    private TextBox tableFilterTxt;
    private Label tableFilterLabel;
    private Button tableFilterBtn;
    private CheckBox chktrustedcontext;
    private TableLayoutPanel tableLayoutPanel1;
    private Label label1;
    private TextBox txtxuid;
    private TableLayoutPanel tableLayoutPanel2;
    private Label label2;
    private TextBox txtxpwd;
    private Label label3;
    private ComboBox cbCommit;
    private Label dbNameFilterLabel;
    private TextBox dbNameFilterTxt;
    public Form ThisForm
    {
      get
      {
        return thisForm;
      }
      set
      {
        thisForm = value;
      }
    }
    /// <summary>
    /// Kept as a field because the schema filter box's mouse handlers set its text again.
    /// </summary>
    private ToolTip schemaFilterToolTip = new ToolTip();
    /// <summary>
    /// Maps a local database name to its server. It starts empty and is replaced in InitializeUI
    /// only when the provider supports discovery. It feeds the database list fallback in
    /// PopulateDatabases and the server lookup in DbCombo_SelectedIndexChanged.
    /// </summary>
    private Dictionary<string, string> localDatabases = new System.Collections.Generic.Dictionary<string, string>();
    /// <summary>
    /// Lets other code set the refresh button's caption. The methods that start discovery set it to
    /// the "Refreshing" text.
    /// </summary>
    public void setRefreshButtonLabel(String label)
    {
      serverRefreshButton.Text = label;
    }
		#region VSAddConnUIDefault
		/// <summary>
		/// Builds no controls, because InitializeComponent is not called. Any member that touches a
		/// control needs the other constructor.
		/// </summary>
		public VSAddConnUIDefault()
		{
		}
        #endregion VSAddConnUIDefault

		#region VSAddConnUIDefault(VSProvider)
        /// <summary>
        /// Only creates the controls and wires their designer handlers. Connection data is read
        /// later, when the Load event runs InitializeUI.
        /// </summary>
        public VSAddConnUIDefault(VSProvider provider, VSConnection vsConn)
            : base(provider, vsConn)
        {
          InitializeComponent();

        }
        #endregion VSAddConnUIDefault

        private void AddConnLayout_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Fired when a server is picked from the list. It resets the database choice, stores the
        /// trimmed server name and refills the database list from the cached server list only; no
        /// discovery starts here.
        /// </summary>
        private void ServerCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
          // Emptying the text as well drops a database that belonged to the previous server. If
          // the combo held text, DbCombo_TextChanged also clears the database property.
          dbCombo.Items.Clear();
          dbCombo.Text = null;
          ConnectionProperties["Server"] = serverCombo.Text.Trim();
          String servers = null;
          // When the SERVERS setting is missing or blank, the method returns and the database list
          // stays empty until the next drop-down.
          if (!IBM.Data.Tools.VSCache.Model.getToolsSetting("SERVERS", out servers))
          {
            return;
          }
          if (servers == null)
          {
            return;
          }
          if (servers.Trim().Length == 0)
          {
            return;
          }
          String server = serverCombo.Text;
          // PostProcessDataSet receives the untrimmed combo text, while the Server property above
          // holds the trimmed text.
          PopulateDatabases(DiscoveryDatabases.PostProcessDataSet(servers, server));
        }

        /// <summary>
        /// Each login handler writes on every keystroke, so ConnectionProperties always mirrors the
        /// boxes. This includes the values that LoadConnectionProperties and PromptForPassword put
        /// into the boxes.
        /// </summary>
        private void UserIDTxtbox_TextChanged(object sender, EventArgs e)
        {
          ConnectionProperties[VsProviderInst.UserIDProperty] = userIDTxtbox.Text;
        }
        //****p-handlers for wizard fields

        private void PasswordTxtbox_TextChanged(object sender, EventArgs e)
        {
          ConnectionProperties[VsProviderInst.PasswordProperty] = passwordTxtbox.Text;
        }

        private void DatabaseTextBox_TextChanged(object sender, EventArgs e)
        {
          ConnectionProperties[VsProviderInst.DatabaseProperty] = databaseTextBox.Text;
        }

        private void ServerTextBox_TextChanged(object sender, EventArgs e)
        {
          ConnectionProperties["server"] = serverTextBox.Text.Trim();
        }

        /// <summary>
        /// Runs when a database is picked. A name found in the local database map first fills in
        /// its server. An empty name clears the optimized flag; any other name sets the flag and
        /// becomes the database property.
        /// </summary>
        private void DbCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
          string value = null;
          if (localDatabases.TryGetValue(dbCombo.Text, out value))
          {
            // The flag is set before the server text changes, so the ServerCombo_TextChanged call
            // that this triggers returns before it refills the database list from the cache.
            localDbSelected = true;
            serverCombo.Text = value;
          }
          if (dbCombo.Text == null || dbCombo.Text.Length == 0)
          {
            ((PackageConnectionProperties)ConnectionProperties).optimized = false;
            return;
          }
          ((PackageConnectionProperties)ConnectionProperties).optimized = true;
          ConnectionProperties[VsProviderInst.DatabaseProperty] = dbCombo.Text;
        }

        /// <summary>
        /// Does nothing when DiscoveryServers was never set (InitForProvider sets it only when the
        /// provider supports discovery) or while a discovery task is running.
        /// </summary>
        private void ServerRefreshButton_Click(object sender, EventArgs e)
        {
          if (DiscoveryServers == null)
          {
            return;
          }
          if (discoveryRunning)
          {
            return;
          }
          RefreshServers();
          discoveryRunning = true;
          serverRefreshButton.Text = CNLS.loadString("Refreshing");
        }

        /// <summary>
        /// Written on every toggle, including when LoadConnectionProperties sets the box from the
        /// stored connection string.
        /// </summary>
        private void SavePwdChkbox_CheckedChanged(object sender, EventArgs e)
        {
          ConnectionProperties["Persist Security Info"] = savePwdChkbox.Checked.ToString();
        }

        /// <summary>
        /// Runs on every change to the server text, whether typed or set by code. Unlike the
        /// selection handler, it keeps the database text, and it also returns when
        /// DiscoveryDatabases is null, which happens before InitForProvider has run or when the
        /// provider has no discovery.
        /// </summary>
        private void ServerCombo_TextChanged(object sender, EventArgs e)
        {
          dbCombo.Items.Clear();
          ConnectionProperties["Server"] = serverCombo.Text.Trim();
          if (localDbSelected)
          {
            return;
          }
          String servers = null;
          if (!IBM.Data.Tools.VSCache.Model.getToolsSetting("SERVERS", out servers))
          {
            return;
          }
          if (servers == null)
          {
            return;
          }
          if (servers.Trim().Length == 0)
          {
            return;
          }
          if (DiscoveryDatabases == null)
          {
            return;
          }
          String server = serverCombo.Text;
          PopulateDatabases(DiscoveryDatabases.PostProcessDataSet(servers, server));
        }

        /// <summary>
        /// Stores whatever is typed as the database, but leaves the optimized flag as it is; only
        /// DbCombo_SelectedIndexChanged changes that flag.
        /// </summary>
        private void DbCombo_TextChanged(object sender, EventArgs e)
        {
          ConnectionProperties[VsProviderInst.DatabaseProperty] = dbCombo.Text;
        }
        /*******************************************************************/

        /*******************************************************************/
        //****refresh occurs when the provider is loaded/vs starts up
        public override void LoadProperties()
        {
          // Skipped once PopulateDatabases has filled the list. The success value from
          // LoadConnectionProperties is not used here, unlike in InitializeUI.
          if (propertiesLoaded)
          {
            return;
          }
          LoadConnectionProperties();
        }
        /*******************************************************************/
        //concurrent access conversion
        private String ToConcurrentAccessValue(int index)
        {
          // Maps a position in cbCommit to the property value. The positions follow the order in
          // which InitNLSValues adds the items: 0 is the blank entry, and then come COMMIT2,
          // COMMIT3 and COMMIT4. For example, picking the third item (index 2) writes
          // "Waitforoutcome", while index 0 or -1 writes an empty string.
          switch (index)
          {
            case 1:
              return "Currentlycommitted";
            case 2:
              return "Waitforoutcome";
            case 3:
              return "Skiplockeddata";
          }
          return "";
        }

        /// <summary>
        /// The reverse of ToConcurrentAccessValue. It matches the lower-cased value, so
        /// "CurrentlyCommitted" also gives the COMMIT2 text. That text equals a cbCommit item, so
        /// setting it as the combo's text selects that item. An unknown value gives an empty
        /// string, and a null value throws, which the caller catches.
        /// </summary>
        private String ToConcurrentAccessText(String value)
        {
          if (value.ToLower() == "waitforoutcome")
          {
            return CNLS.loadString("COMMIT3");
          }
          if (value.ToLower() == "currentlycommitted")
          {
            return CNLS.loadString("COMMIT2");
          }
          if (value.ToLower() == "skiplockeddata")
          {
            return CNLS.loadString("COMMIT4");
          }
          return "";
        }

        /// <summary>
        /// Sets the localized text, tooltips and accessible names. The server and database captions
        /// depend on whether the provider supports discovery. It appends the four commit entries,
        /// so running it twice would duplicate them and move the indexes that
        /// ToConcurrentAccessValue relies on.
        /// </summary>
        private void InitNLSValues()
        {
          AddConnSpecifyLabel.Text = CNLS.loadString("AddConnLabel");
          if (VsProviderInst.IsFeatureSupported(ProviderFeature.Discovery) && VsProviderInst.DbDiscoverySupport())
          {
            selectServerLabel.Text = CNLS.loadString("ServerLabel");
          }
          else
          {
            selectServerLabel.Text = CNLS.loadString("ServerLabelNoDisc");
          }
          loginLabel.Text = CNLS.loadString("LoginLabel");
          userIDLabel.Text = CNLS.loadString("UserIDLabel");
          passwordLabel.Text = CNLS.loadString("PasswordLabel");
          savePwdChkbox.Text = CNLS.loadString("SavePasswordLabel");
          // A blank first entry keeps index 0 free to mean "no concurrent access setting".
          cbCommit.Items.Add(" ");
          cbCommit.Items.Add(CNLS.loadString("COMMIT2"));
          cbCommit.Items.Add(CNLS.loadString("COMMIT3"));
          cbCommit.Items.Add(CNLS.loadString("COMMIT4"));
          label3.Text = CNLS.loadString("COMMIT1");
          chktrustedcontext.Text = CNLS.loadString("TRUSTEDCONTXT");
          label1.Text = CNLS.loadString("UserIDLabel");
          label2.Text = CNLS.loadString("PasswordLabel");
          // The '&' mnemonic markers are removed from the accessible names, so screen readers do
          // not read them out.
          label1.AccessibleName           = CNLS.loadString("UserIDLabel").Replace("&", "");
          label1.AccessibleDescription    = CNLS.loadString("UserIDLabel").Replace("&", "");
          txtxuid.AccessibleName          = CNLS.loadString("UserIDLabel").Replace("&", "");
          txtxuid.AccessibleDescription   = CNLS.loadString("UserIDLabel").Replace("&", "");
          label2.AccessibleName           = CNLS.loadString("PasswordLabel").Replace("&", "");
          label2.AccessibleDescription    = CNLS.loadString("PasswordLabel").Replace("&", "");
          txtxpwd.AccessibleName          = CNLS.loadString("PasswordLabel").Replace("&", "");
          txtxpwd.AccessibleDescription   = CNLS.loadString("PasswordLabel").Replace("&", "");
          if (VsProviderInst.IsFeatureSupported(ProviderFeature.Discovery) &&
            (VsProviderInst.DbDiscoverySupport() || VsProviderInst.DbEnumerationSupport()))
          {
            selectDbLabel.Text = CNLS.loadString("DatabaseLabel");
          }
          else
          {
            selectDbLabel.Text = CNLS.loadString("DatabaseLabelNoDisc");
          }
          refreshOnLoadChkbox.Text = CNLS.loadString("AutoRefreshIDELoad");
          var tooltip = new ToolTip();
          tooltip.SetToolTip(refreshOnLoadChkbox, CNLS.loadString("refreshOnLoadChkboxTip"));
          // These handlers are attached here rather than in InitializeComponent, once each time
          // this method runs.
          schemaFilterTxt.MouseEnter   += new EventHandler(SchemaFilterTxt_MouseEnter);
          schemaFilterTxt.MouseHover   += new EventHandler(SchemaFilterTxt_MouseHover);
          schemaFilterToolTip.SetToolTip(schemaFilterTxt, CNLS.loadString("schemaFilterTextTooltip"));
          var tooltip1 = new ToolTip();
          tooltip1.SetToolTip(schemaFilterLabel, CNLS.loadString("schemaFilterLabelTooltip"));
          schemaFilterLabel.Text      = CNLS.loadString("SchemaFilterLabel");
          excludeSchemasChkbox.Text   = CNLS.loadString("ExcludeSystemSchemas");
          serverRefreshButton.Text    = CNLS.loadString("RefreshButtonAddConn");
          runRoutineForRS.Text        = CNLS.loadString("AutoRSDiscovery");
          var tooltip2    = new ToolTip();
          tooltip2.SetToolTip(serverCombo, CNLS.loadString("serverTooltip"));
          var tooltip3    = new ToolTip();
          tooltip3.SetToolTip(selectServerLabel, CNLS.loadString("serverLabelTooltip"));
          serverCombo.AccessibleName              = CNLS.loadString("ServerLabel").Replace("&","");
          userIDTxtbox.AccessibleName             = CNLS.loadString("UserIDLabel").Replace("&","");
          userIDTxtbox.AccessibleDescription      = CNLS.loadString("UserIDLabel").Replace("&", "");
          passwordTxtbox.AccessibleName           = CNLS.loadString("PasswordLabel").Replace("&", "");
          passwordTxtbox.AccessibleDescription    = CNLS.loadString("PasswordLabel").Replace("&", "");
          dbCombo.AccessibleName                  = CNLS.loadString("DatabaseLabel").Replace("&", "");
          schemaFilterTxt.AccessibleName          = CNLS.loadString("SchemaFilterLabel").Replace("&", "");
          serverRefreshButton.AccessibleName      = CNLS.loadString("RefreshButtonAddConn").Replace("&", "");
          // The headers are set by column index, in the designer's order: include checkbox, folder
          // name, filter.
          folderOptionsGrid.Columns[0].HeaderText = CNLS.loadString("IncludeFolder");
          folderOptionsGrid.Columns[1].HeaderText = CNLS.loadString("FolderName");
          folderOptionsGrid.Columns[2].HeaderText = CNLS.loadString("FilterLabel");
          tableFilterLabel.Text                   = CNLS.loadString("TableTypeFilterConnLabel");
        }


        /// <summary>
        /// Returns false for an empty connection string, which InitializeUI treats as a new
        /// connection, and true once the fields have been read. Most fields sit in their own try
        /// block, so a key missing from the builder leaves only that control unchanged. Every value
        /// written to a box comes back through its TextChanged handler into ConnectionProperties.
        /// </summary>
        private bool LoadConnectionProperties()
        {
          bool loaded = false;
          try
          {
            var connectionString = ((PackageConnectionProperties)ConnectionProperties).ConnectionStringBuilder.ConnectionString;
            if (connectionString == null || connectionString.Length == 0)
            {
              return loaded;
            }
            if (dbCombo != null)
            {
              // This read is outside the inner try blocks. If it throws, the outer catch returns
              // false and none of the later fields are read.
              dbCombo.Text = (String)((PackageConnectionProperties)ConnectionProperties).ConnectionStringBuilder[VsProviderInst.DatabaseProperty];
            }
            if (databaseTextBox != null)
            {
              // Copies the value from dbCombo, which the line above has just set, so both controls
              // show the same database.
              databaseTextBox.Text = dbCombo.Text;
            }
            try
            {
              if (serverCombo != null)
              {
                serverCombo.Text = (String)((PackageConnectionProperties)ConnectionProperties).ConnectionStringBuilder["Server"];
              }
              if (serverTextBox != null)
              {
                serverTextBox.Text = serverCombo.Text.Trim();
              }
            }
            catch
            { }
            try
            {
              var trustedUserID = "";
              trustedUserID = (String)((PackageConnectionProperties)ConnectionProperties).ConnectionStringBuilder["TrustedContextSystemUserID"];
              // A null value throws on Trim, which skips the rest of this block. Checking the box
              // enables both trusted-context text boxes through Chktrustedcontext_CheckedChanged
              // before they are filled.
              if (trustedUserID.Trim().Length > 0)
              {
                chktrustedcontext.Checked = true;
                txtxuid.Text = trustedUserID;
              }
              var trustedPassword = "";
              trustedPassword = (String)((PackageConnectionProperties)ConnectionProperties).ConnectionStringBuilder["TrustedContextSystemPassword"];
              if (trustedPassword.Trim().Length > 0)
              {
                txtxpwd.Text = trustedPassword;
              }
            }
            catch
            {
            }
            try
            {
              var csr = "";
              csr = (String)((PackageConnectionProperties)ConnectionProperties).ConnectionStringBuilder["ConcurrentAccessResolution"];
              // The stored value is shown as the matching localized item. Setting the text from
              // code does not raise SelectionChangeCommitted, so the property is not written back
              // here.
              if (csr.Trim().Length > 0)
              {
                cbCommit.Text = ToConcurrentAccessText(csr);
              }
            }
            catch
            {
            }
            try
            {
              userIDTxtbox.Text = (String)((PackageConnectionProperties)ConnectionProperties).ConnectionStringBuilder[VsProviderInst.UserIDProperty];
            }
            catch
            {
            }
            try
            {
              passwordTxtbox.Text = (String)((PackageConnectionProperties)ConnectionProperties).ConnectionStringBuilder[VsProviderInst.PasswordProperty];
            }
            catch
            {
            }
            try
            {
              // The value is written as "True"/"False" text; a missing key is caught and the box
              // is left as it is.
              savePwdChkbox.Checked = System.Convert.ToBoolean(((PackageConnectionProperties)ConnectionProperties).ConnectionStringBuilder["Persist Security Info"]);
            }
            catch
            {
            }
            try
            {
              // This is a plain substring search anywhere in the string. When the password key is
              // absent, the user is asked for one, and only when the string has a user ID.
              if (connectionString.IndexOf(VsProviderInst.PasswordProperty, StringComparison.InvariantCultureIgnoreCase) == -1)
              {
                connectionString = PromptForPassword(connectionString);
              }
              // An existing VsConn is reused; a new connection is built from the string only when
              // there is none.
              VSConnection cachecon = VsConn;
              if (cachecon == null)
              {
                cachecon = new VSProviderFactory().CreateConnectionFromConnStr(connectionString, VsProviderInst.ExtensionName);
              }
              // After focus has left the layout, the cached filter is not applied again. The grid
              // shows a new folderOptionDataSet only once InitForModelExtensions binds it.
              if (cachecon != null && !layoutLeft)
              {
                VsConn = cachecon;
                var filterInfo = cachecon.SetFilterInfoFromVSCache(connectionString);
                folderOptionDataSet = filterInfo.FolderOptions;
                excludeSchemasChkbox.Checked = System.Convert.ToBoolean(filterInfo.ExcludeSystemSchemas);
                schemaFilterTxt.Text = filterInfo.SchemaFilter;
                refreshOnLoadChkbox.Checked = filterInfo.RefreshOnIDELoad;
                runRoutineForRS.Checked = filterInfo.DiscoverResultSets;
                tableFilterTxt.Text = filterInfo.TableTypesFilter;
                dbNameFilterTxt.Text = filterInfo.DbNameFilter;
              }
            }
            catch
            {
            }
            // Reached even when inner blocks failed, because their catches swallow the errors, so
            // true means only that the connection string was non-empty and the database read did
            // not throw.
            loaded = true;
          }
          catch
          {
            loaded = false;
          }
          return loaded;
        }
        //***private functions
        private String PromptForPassword(String connectionString)
        {
          // Without a user ID key the string is returned unchanged and no dialog appears.
          var p = connectionString.IndexOf(VsProviderInst.UserIDProperty, StringComparison.InvariantCultureIgnoreCase);
          if (p <= -1)
          {
            return connectionString;
          }
          CodegenPromptDlg codegenDlg = new CodegenPromptDlg();
          codegenDlg.ModifyConn = true;
          // The search starts at the key, so the ';' it finds ends the user ID pair rather than an
          // earlier pair.
          var p2 = connectionString.IndexOf(";", p);
          // This skips the key and its '=', which assumes the '=' comes straight after the key. For
          // example, in "Server=h;UID=bob;PWD=x" the user ID is "bob". With no ';' after it, the
          // value runs to the end of the string.
          p += VsProviderInst.UserIDProperty.Length + 1;
          if (p2 != -1)
          {
            codegenDlg.UserID = connectionString.Substring(p, p2 - p);
          }
          else
          {
            codegenDlg.UserID = connectionString.Substring(p);
          }
          // On OK, a password pair is appended and the password box is filled, which also updates
          // the password property. On cancel, the string comes back unchanged.
          if (System.Windows.Forms.DialogResult.OK == codegenDlg.ShowDialog())
          {
            connectionString = connectionString + ";" + VsProviderInst.PasswordProperty + "=" + codegenDlg.Password;
            passwordTxtbox.Text = codegenDlg.Password;
          }
          codegenDlg.ModifyConn = false;
          return connectionString;
        }

        /// <summary>
        /// Runs a fixed sequence of steps, each in its own try block that traces its failure with
        /// step numbers 1 to 7, so one failure does not stop the later steps. The order matters:
        /// the commit items exist before the stored value is matched to them, and InitForProvider
        /// sets DiscoveryDatabases before the discovery step uses it.
        /// </summary>
        public void InitializeUI()
        {
          try
          {
            if (VsProviderInst.IsFeatureSupported(ProviderFeature.Discovery))
            {
              // When the provider has no discovery, the map stays the empty dictionary from its
              // field initializer.
              localDatabases = VsProviderInst.GetListOfLocalDbs();
            }
          }
          catch (Exception ex)
          {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "GetListOfLocalDbs failed: " + ex.StackTrace);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_AddConnTaskListener_InitializeUI, 1, ex.StackTrace);
          }
          try
          {
            adoConnectionProperties = (Microsoft.VisualStudio.Data.AdoDotNet.AdoDotNetConnectionProperties)ConnectionProperties;
            ((PackageConnectionProperties)ConnectionProperties).optimized = false;
            if (base.ParentForm != null)
            {
              base.ParentForm.AutoSize = true;
              base.ParentForm.AutoScale = true;
            }
            if (!sectionsInitialized)
            {
              // Each section control is given its label and the layout that it shows or hides.
              addConnSecnCtrl.InitializeSection(CNLS.loadString("AdvancedSectionLabel"), advOptionsLayout);
              filterSecnCtrl.InitializeSection(CNLS.loadString("FilterSectionLabel"), filterLayout);
              sectionsInitialized = true;
            }
          }
          catch (Exception ex)
          {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "some init failed: " + ex.StackTrace);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_AddConnTaskListener_InitializeUI, 2, ex.StackTrace);
          }
          try
          {
            InitNLSValues();
          }
          catch (Exception ex)
          {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "initNLSValues failed: " + ex.StackTrace);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_AddConnTaskListener_InitializeUI, 3, ex.StackTrace);
          }
          // The designer checks this box; it is cleared here, so a new connection starts with it
          // off, and a cached filter loaded next can check it again.
          refreshOnLoadChkbox.Checked = false;
          AutoScroll = true;
          try
          {
            // Also decides whether the discovery step below runs, since that step only runs for
            // new connections.
            isModify = LoadConnectionProperties();
          }
          catch (Exception ex)
          {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "modifyEtc failed: " + ex.StackTrace);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_AddConnTaskListener_InitializeUI, 4, ex.StackTrace);
          }
          try
          {
            // The connection's own filter info overrides the folder data, the schema settings and
            // the database name filter that were just loaded from the cache, but not the table
            // types or the two refresh options.
            if (VsConn != null && VsConn.ConnFilterInfo != null)
            {
              folderOptionDataSet = VsConn.ConnFilterInfo.FolderOptions;
              excludeSchemasChkbox.Checked = VsConn.ConnFilterInfo.ExcludeSystemSchemas;
              schemaFilterTxt.Text = VsConn.ConnFilterInfo.SchemaFilter;
              dbNameFilterTxt.Text = VsConn.ConnFilterInfo.DbNameFilter;
            }
            InitForProvider();
          }
          catch (Exception ex)
          {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "initForProvider failed: " + ex.StackTrace);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_AddConnTaskListener_InitializeUI, 5, ex.StackTrace);
          }
          try
          {
            // For a new connection only. With a cached server list, discovery starts and the list
            // is also filled from the cache at once; without one, only discovery starts.
            // DiscoverDatabases returns early if a task is already running.
            if (!isModify && VsProviderInst.IsFeatureSupported(ProviderFeature.Discovery))
            {
              string servers = null;
              if (IBM.Data.Tools.VSCache.Model.getToolsSetting("SERVERS", out servers) && servers != null && servers.Trim().Length != 0)
              {
                DiscoverDatabases(serverCombo.Text);
                PopulateDatabases(DiscoveryDatabases.PostProcessDataSet(servers, serverCombo.Text.Trim()));
              }
              else
              {
                DiscoverDatabases(serverCombo.Text);
              }
            }
          }
          catch (Exception ex)
          {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "disc Population failed: " + ex.StackTrace);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_AddConnTaskListener_InitializeUI, 6, ex.StackTrace);
          }
          try
          {
            InitForModelExtensions();
          }
          catch (Exception ex)
          {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "InitForModelExtensions failed: " + ex.StackTrace);
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_AddConnTaskListener_InitializeUI, 7, ex.StackTrace);
          }
          String tableTypes;
          // The user's saved table types come first; the built-in list is used only when that
          // setting is empty.
          IBM.Data.Tools.db2vcxml.UserOptions.getTableTypes(out tableTypes);
          if (tableTypes == null || tableTypes.Trim().Length == 0)
          {
            tableTypes = "T,H,S,U,N(LUW),T(iSeries),T,G,X,N(zOS)";
          }
          // The connection's own table types, loaded from its stored filter, are kept.
          if (tableFilterTxt.Text.Length == 0)
            tableFilterTxt.Text = tableTypes;
          // These fixed sizes replace the designer sizes once loading is done. The parent form is
          // then resized to 680 by 850 and redrawn.
          tableFilterLayout.Size = new System.Drawing.Size(580, 32);
          tableFilterTxt.Size = new System.Drawing.Size(320, 22);
          tableFilterBtn.Location = new System.Drawing.Point(500, 7);
          schemaFilterTxt.Size = new System.Drawing.Size(170, 22);
          excludeSchemasChkbox.Location = new System.Drawing.Point(320, 4);
          folderOptionsGrid.RowHeadersWidth = 50;
          folderOptionsGrid.RowTemplate.Height = 35;
          folderOptionsGrid.Update();
          base.ParentForm.Size = new System.Drawing.Size(680, 850);
          base.ParentForm.Refresh();
          base.ParentForm.Update();
        }

        /// <summary>
        /// The listener must exist before InitializeUI, because the discovery tasks it starts are
        /// given it. Any exception that escapes is shown in a message box instead of being thrown
        /// on.
        /// </summary>
        private void VSAddConnUIDefault_Load(object sender, EventArgs e)
        {
          try
          {
            taskListener = new AddConnTaskListener(this);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            InitializeUI();
          }
          catch (Exception ex)
          {
            MessageBox.Show(ex.Message);
          }
        }

        /// <summary>
        /// With discovery, it only fetches the provider's discovery objects and keeps the combos.
        /// Without discovery, it removes the server combo, the refresh button and the database
        /// combo, and puts plain text boxes in their place. The boxes are created only once, but
        /// their TextChanged handlers are attached on every call.
        /// </summary>
        internal void InitForProvider()
        {
          if (VsProviderInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.Discovery))
          {
            DiscoveryServers = VsProviderInst.GetDiscoveryServers();
            DiscoveryDatabases = VsProviderInst.GetDiscoveryDatabases();
            return;
          }
          // In this branch DiscoveryServers and DiscoveryDatabases are not set here, so the
          // refresh and drop-down paths that need them are unreachable or return early.
          serverSelectionLayout.Controls.Remove(serverRefreshButton);
          serverSelectionLayout.Controls.Remove(serverCombo);
          if (serverTextBox == null)
          {
            serverTextBox = new TextBox();
            serverSelectionLayout.Controls.Add(serverTextBox);
          }
          serverTextBox.Width = 349;
          serverTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
          serverTextBox.TextChanged += new System.EventHandler(ServerTextBox_TextChanged);
          dbSelectionLayout.Controls.Remove(dbCombo);
          if (databaseTextBox == null)
          {
            databaseTextBox = new TextBox();
            dbSelectionLayout.Controls.Add(databaseTextBox);
          }
          databaseTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
          databaseTextBox.TextChanged += new System.EventHandler(DatabaseTextBox_TextChanged);
        }
        //****
        public void InitForModelExtensions()
        {
          // With no model features, the grid keeps whatever data set its binding already holds.
          if (VsProviderInst.ListOfModelFeatures.Count == 0)
          {
            return;
          }

          // This is the BindingSource that InitializeComponent set as the grid's DataSource.
          BindingSource binding = (BindingSource)folderOptionsGrid.DataSource;
          // Folder options that were loaded and hold rows are bound as they are, and no default
          // rows are built.
          if (folderOptionDataSet != null && folderOptionDataSet.Tables.Count != 0 && folderOptionDataSet.Tables[0].Rows.Count != 0)
          {
            binding.DataSource = folderOptionDataSet;
            return;
          }
          // Otherwise the default rows are appended to the first table of the data set currently
          // behind the binding.
          folderOptionDataSet ds = (folderOptionDataSet)binding.DataSource;
          DataTable dtable = ds.Tables[0];

          foreach (KeyValuePair<string, SupportEnum> fc in VsProviderInst.ListOfModelFeatures)
          {
            // One row per supported folder; the list also holds the model extensions' own names,
            // which are no folders.
            if (fc.Value != SupportEnum.Supported || !Enum.IsDefined(typeof(IBM.Data.Tools.ModelExtension.Common.ModelFeature), fc.Key))
            {
              continue;
            }
            // The row's values follow the grid's bound columns includeFolder, folderName and
            // filter. The name comes from the upper-cased key, so "WebService" is looked up as
            // "WEBSERVICE".
            object[] arr = new object[3];
            arr[0] = true; //ck
            // WebService is listed but left unticked by default.
            if (fc.Key == "WebService")
            {
              arr[0] = false;
            }
            arr[1] = CNLS.loadString(fc.Key.ToUpper());   //fName
            arr[2] = ""; //fltr
            // A folder that the provider itself marks NotSupported is left out; a key that the
            // provider does not list still gets its row.
            var fs = SupportEnum.NA;
            if (VsProviderInst.ListOfFeatures.TryGetValue(fc.Key, out fs) && fs == SupportEnum.NotSupported)
            {
              continue;
            }
            dtable.Rows.Add(arr);
          }
        }

        /// <summary>
        /// Accepts only a data set with exactly one table that has rows, and ignores anything else.
        /// The first column's distinct values replace the combo's items, in row order.
        /// </summary>
        internal void PopulateServers(DataSet servers)
        {
          if (servers == null)
          {
            return;
          }
          if (servers.Tables.Count == 0)
          {
            return;
          }
          if (servers.Tables[0].Rows.Count == 0)
          {
            return;
          }
          if (servers.Tables.Count != 1)
          {
            return;
          }
          List<String> serverNames = new List<String>();
          // Duplicates are dropped by value: rows "A", "B", "A" give the items A and B.
          foreach (DataRow dr in servers.Tables[0].Rows)
          {
            if (serverNames.Contains(dr[0].ToString()) == false)
            {
              serverNames.Add(dr[0].ToString());
            }
          }
          serverCombo.Items.Clear();
          // Unless StringUtil.hasValue accepts the current text, the text is cleared before the new
          // list goes in.
          if (IBM.Data.Tools.db2vcxml.StringUtil.hasValue(serverCombo.Text.Trim()) == false)
          {
            serverCombo.Text = "";
          }
          if (serverNames != null && serverNames.Count != 0)
          {
            serverNames.ForEach(new System.Action<string>(AddServerItem));
          }
          // Text the user has already entered is kept. Otherwise the first item is selected, which
          // always exists here and which raises ServerCombo_SelectedIndexChanged to fill the
          // database list.
          if (IBM.Data.Tools.db2vcxml.StringUtil.hasValue(serverCombo.Text))
          {
            return;
          }
          serverCombo.SelectedIndex = 0;
        }
        private void AddServerItem(string server)
        {
          serverCombo.Items.Add(server);
        }

        /// <summary>
        /// Fills the database list in stages: first the first column of the given data set without
        /// duplicates, then, if that leaves the list empty, the local databases, and otherwise
        /// nothing. propertiesLoaded is set whenever either source adds items.
        /// </summary>
        internal void PopulateDatabases(DataSet databases)
        {
          if (databases != null && databases.Tables.Count != 0 && databases.Tables[0].Rows.Count != 0)
          {
            List<String> dblist = new List<String>();
            foreach (DataRow dr in databases.Tables[0].Rows)
            {
              if (dblist.Contains(dr[0].ToString()) == false)
              {
                dblist.Add(dr[0].ToString());
              }
            }
            dbCombo.Items.Clear();
            if (IBM.Data.Tools.db2vcxml.StringUtil.hasValue(dbCombo.Text) == false)
            {
              dbCombo.Text = "";
            }
            if (dblist != null && dblist.Count != 0)
            {
              int i = 0;
              while (i < dblist.Count)
              {
                dbCombo.Items.Add(dblist[i].ToString());
                i += 1;
              }
            }
            if (IBM.Data.Tools.db2vcxml.StringUtil.hasValue(dbCombo.Text) == false)
            {
              // Selecting the first entry raises DbCombo_SelectedIndexChanged, which stores the
              // database and sets the optimized flag.
              dbCombo.SelectedIndex = 0;
            }
            propertiesLoaded = true;
          }
          else
          {
            dbCombo.Items.Clear();
            if (IBM.Data.Tools.db2vcxml.StringUtil.hasValue(dbCombo.Text) == false)
            {
              dbCombo.Text = "";
            }
          }
          // The local databases are only a fallback for when the data set gave no items.
          if (dbCombo.Items.Count != 0)
          {
            return;
          }
          try
          {
            if (localDatabases.Count != 0)
            {
              foreach (KeyValuePair<string, string> localDb in localDatabases)
              {
                dbCombo.Items.Add(localDb.Key);
              }
              if (IBM.Data.Tools.db2vcxml.StringUtil.hasValue(dbCombo.Text) == false)
              {
                dbCombo.SelectedIndex = 0;
              }
              propertiesLoaded = true;
              string server = null;
              // The server of the selected local database is copied into the server combo.
              if (localDatabases.TryGetValue(dbCombo.Text, out server))
              {
                serverCombo.Text = server;
              }
            }
            else
            {
              dbCombo.Items.Clear();
              if (IBM.Data.Tools.db2vcxml.StringUtil.hasValue(dbCombo.Text) == false)
              {
                dbCombo.Text = "";
              }
            }
          }
          catch
          {
            dbCombo.Items.Clear();
            if (IBM.Data.Tools.db2vcxml.StringUtil.hasValue(dbCombo.Text) == false)
            {
              dbCombo.Text = "";
            }
          }
        }

        /// <summary>
        /// Same as DiscoverServers, except that it first clears the discovery instance's data
        /// source table before running. It returns without starting anything if no task could be
        /// created.
        /// </summary>
        private void RefreshServers()
        {
          if (discoveryRunning)
          {
            return;
          }
          var dataAccess = new TaskServerDataAccess();
          var tds = dataAccess.createTaskDiscoverServers(DiscoveryServers, taskListener, IBM.Data.Tools.Provider.Package.Common.VSServiceProvider.TaskManagerInst);
          if (tds == null)
          {
            return;
          }
          tds.VsDiscoveryInst.DbDataSourcesTable = null;
          tds.RunAsync();
          discoveryRunning = true;
          serverRefreshButton.Text = CNLS.loadString("Refreshing");
        }

        /// <summary>
        /// Starts server discovery in the background and keeps the discovery instance's existing
        /// table.
        /// </summary>
        private void DiscoverServers()
        {
          if (discoveryRunning)
          {
            return;
          }
          var dataAccess = new TaskServerDataAccess();
          var tds = dataAccess.createTaskDiscoverServers(DiscoveryServers, taskListener, IBM.Data.Tools.Provider.Package.Common.VSServiceProvider.TaskManagerInst);
          if (tds == null)
          {
            return;
          }
          tds.RunAsync();
          discoveryRunning = true;
          serverRefreshButton.Text = CNLS.loadString("Refreshing");
        }

        /// <summary>
        /// The host is taken from serverCombo, not from the server argument, and a "host:port" text
        /// is split on ':'. For example, "dbhost:50000" gives host "dbhost" and port "50000",
        /// "dbhost" leaves the port null, and "a:1:2" gives host "a" and port "1". The credentials
        /// come from the login boxes.
        /// </summary>
        private void DiscoverDatabases(string server)
        {
          if (discoveryRunning)
          {
            return;
          }
          var dataAccess = new TaskServerDataAccess();
          string port = null;
          string host = serverCombo.Text.Trim();
          if (host != null && host.Trim().Length != 0)
          {
            string[] parts = host.Split(new char[] { ':' });
            if (parts.Length > 1)
            {
              host = parts[0];
              port = parts[1];
            }
          }
          var tdd = dataAccess.createTaskDiscoverDatabases(DiscoveryDatabases, host, port, userIDTxtbox.Text, passwordTxtbox.Text, taskListener, IBM.Data.Tools.Provider.Package.Common.VSServiceProvider.TaskManagerInst);
          if (tdd == null)
          {
            return;
          }
          tdd.RunAsync();
          discoveryRunning = true;
          serverRefreshButton.Text = CNLS.loadString("Refreshing");
        }

        /// <summary>
        /// Marks that focus has left the form's main layout; LoadConnectionProperties checks this
        /// flag.
        /// </summary>
        private void AddConnLayout_Leave(object sender, EventArgs e)
        {
          layoutLeft = true;
        }

        /// <summary>
        /// On opening the list, a cached server list fills it at once; when there is none,
        /// background server discovery starts instead.
        /// </summary>
        private void ServerCombo_DropDown(object sender, EventArgs e)
        {
          String servers = null;
          if (!IBM.Data.Tools.VSCache.Model.getToolsSetting("SERVERS", out servers))
          {
            DiscoverServers();
            return;
          }

          if (servers == null || servers.Trim().Length == 0)
          {
            DiscoverServers();
            return;
          }
          PopulateServers(DiscoveryServers.parseCacheObj(servers));
        }

        /*************************************************************/
        //Add Connection Panel Event Handlers

        private void DbCombo_DropDown(object sender, EventArgs e)
        {
          // The list is cleared first. It is refilled from the cache only when the cached server
          // list parses as XML and its root has children; if the list is still empty after that,
          // discovery starts for the trimmed server text.
          dbCombo.Items.Clear();
          String servers = null;
          XmlDocument serversDoc;

          if (IBM.Data.Tools.VSCache.Model.getToolsSetting("SERVERS", out servers)
            && servers != null
            && servers.Trim().Length != 0
            && IBM.Data.Tools.db2vcxml.XmlHelper.tryLoadXml(servers, out serversDoc)
            && serversDoc.DocumentElement != null
            && serversDoc.DocumentElement.ChildNodes != null
            && serversDoc.DocumentElement.ChildNodes.Count != 0)
          {
            PopulateDatabases(DiscoveryDatabases.PostProcessDataSet(servers, serverCombo.Text));
          }
          if (dbCombo.Items.Count != 0)
          {
            return;
          }
          DiscoverDatabases(serverCombo.Text.Trim());
        }

        /// <summary>
        /// Without connection properties, the host form is closed and nothing is wired. When the
        /// panel gets a parent form, that form is remembered and its FormClosing handler attached;
        /// when the parent goes away, the handler is removed from the remembered form.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
          if (ConnectionProperties == null)
          {
            if (base.ParentForm != null)
            {
              base.ParentForm.Close();
            }
            return;
          }
          if (e == null)
          {
            return;
          }

          Form parent = base.ParentForm;
          if (parent != null)
          {
            ThisForm = parent;
            parent.FormClosing += new FormClosingEventHandler(this.ParentForm_FormClosing);
            return;
          }

          if (ThisForm == null)
          {
            return;
          }
          // Removing a new delegate works because delegates with the same target and method
          // compare equal.
          ThisForm.FormClosing -= new FormClosingEventHandler(this.ParentForm_FormClosing);
        }

        /// <summary>
        /// Any close other than OK discards the shared filter options. On OK, the options are
        /// rebuilt first, so ApplyFilterOptions reads the current connection string and filters.
        /// </summary>
        private void ParentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
          if (ThisForm == null || ThisForm.DialogResult != DialogResult.OK)
          {
            ProviderCommon.AddConnfilterOptions = null;
            return;
          }
          SaveFilterOptions();
          ApplyFilterOptions();
          if (!folderGridChanged)
          {
            return;
          }
          folderGridChanged = false;
          MessageBox.Show(CNLS.loadString("IncludeFolderGridRefreshOnNextVSOpen"));
        }

        private void AddConnSecnCtrl_Load(object sender, EventArgs e)
        {
        }

        private void SchemaFilterTxt_MouseEnter(object sender, EventArgs e)
        {
          schemaFilterToolTip.SetToolTip(schemaFilterTxt, CNLS.loadString("schemaFilterTextTooltip"));
        }

        private void SchemaFilterTxt_MouseHover(object sender, EventArgs e)
        {
          schemaFilterToolTip.SetToolTip(schemaFilterTxt, CNLS.loadString("schemaFilterTextTooltip"));
        }

        /// <summary>
        /// F1 opens the help topic for this dialog by keyword.
        /// </summary>
        private void VSAddConnUIDefault_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
          IBM.Data.Tools.Provider.Package.Common.VSServiceProvider.HelpDisplayHelpFromKeyword("vs.ibmdb.addmodifyconnectiondb2");
        }

        /// <summary>
        /// tableFilterTxt is read-only, so this dialog is the only way to edit it. The dialog
        /// starts from the current text, which is replaced only on OK, and that change rebuilds the
        /// filter options through TableFilterTxt_TextChanged.
        /// </summary>
        private void TableFilterBtn_Click(object sender, EventArgs e)
        {
          TableTypeForm form = new TableTypeForm();
          form.lblSelect_Label = CNLS.loadString("TBL_TYPE_FLTR_LBL_CONN");
          form.setFilter(tableFilterTxt.Text);
          form.ShowDialog();
          if (form.DialogResult != DialogResult.OK) return;

          tableFilterTxt.Text = form.getFilterString();
        }

        /// <summary>
        /// Unchecking empties both boxes, which through their TextChanged handlers clears the
        /// trusted-context properties, and then disables them.
        /// </summary>
        private void Chktrustedcontext_CheckedChanged(object sender, EventArgs e)
        {
          if (chktrustedcontext.Checked)
          {
            txtxuid.Enabled = true;
            txtxpwd.Enabled = true;
            txtxuid.BackColor = SystemColors.Window;
            txtxpwd.BackColor = SystemColors.Window;
            return;
          }

          txtxuid.Text = "";
          txtxpwd.Text = "";
          txtxuid.Enabled = false;
          txtxpwd.Enabled = false;
          txtxuid.BackColor = SystemColors.Control;
          txtxpwd.BackColor = SystemColors.Control;
        }

        private void Txtxuid_TextChanged(object sender, EventArgs e)
        {
          ConnectionProperties["TrustedContextSystemUserID"] = txtxuid.Text;
        }

        private void Txtxpwd_TextChanged(object sender, EventArgs e)
        {
          ConnectionProperties["TrustedContextSystemPassword"] = txtxpwd.Text;
        }

        /// <summary>
        /// With no shared FilterInfo yet, a complete one is built. Otherwise only the schema filter
        /// is updated, and it is marked as a modification.
        /// </summary>
        private void SchemaFilterTxt_TextChanged(object sender, EventArgs e)
        {
          if (ProviderCommon.AddConnfilterOptions == null)
          {
            SaveFilterOptions();
            return;
          }
          ProviderCommon.AddConnfilterOptions.SchemaFilter = schemaFilterTxt.Text.Trim();
          ProviderCommon.AddConnfilterOptions.BIsModify = true;
        }

        private void ExcludeSchemasChkbox_CheckedChanged(object sender, EventArgs e)
        {
          SaveFilterOptions();
        }

        private void TableFilterTxt_TextChanged(object sender, EventArgs e)
        {
          SaveFilterOptions();
        }

        /// <summary>
        /// Any click on cell content, not only on the checkbox, marks the grid changed and rebuilds
        /// the filter options.
        /// </summary>
        private void FolderOptionsGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
          folderGridChanged = true;
          SaveFilterOptions();
        }

        /// <summary>
        /// Replaces the shared ProviderCommon.AddConnfilterOptions with a new FilterInfo built from
        /// every filter control and the folder data set. The password is attached only when one was
        /// typed, and the full connection string is stored for ApplyFilterOptions and
        /// TestConnection.
        /// </summary>
        private void SaveFilterOptions()
        {
          BindingSource bn = (BindingSource)folderOptionsGrid.DataSource;
          folderOptionDataSet foptb1 = (folderOptionDataSet)bn.DataSource;
          // The folder filters are read from the row indexes 0 to 4; a row that the provider's
          // folders leave out gives an empty filter. A row's filter cell must not be null. Every
          // filter edit, including the grid click, goes through here.
          Func<int, string> rowFilter = i => i < folderOptionsGrid.Rows.Count ? folderOptionsGrid.Rows[i].Cells[2].Value.ToString() : "";
          ProviderCommon.AddConnfilterOptions = new FilterInfo(foptb1, excludeSchemasChkbox.Checked, schemaFilterTxt.Text.Trim(), dbNameFilterTxt.Text.Trim(), refreshOnLoadChkbox.Checked, runRoutineForRS.Checked, tableFilterTxt.Text, rowFilter(0), rowFilter(1), rowFilter(2), rowFilter(3), rowFilter(4));

          if (isModify)
          {
            ProviderCommon.AddConnfilterOptions.BIsModify = true;
          }
          if (passwordTxtbox.Text != null && passwordTxtbox.Text.Length != 0)
          {
            ProviderCommon.AddConnfilterOptions.PasswordHack = passwordTxtbox.Text;
          }
          ProviderCommon.AddConnfilterOptions.ConnStr = ((PackageConnectionProperties)ConnectionProperties).ToFullString();
        }

        /// <summary>
        /// Does nothing without a connection or when a test open fails. Otherwise the filter info
        /// is stored in the cache under its connection string, set on the connection, and Server
        /// Explorer is shown and refreshed.
        /// </summary>
        private void ApplyFilterOptions()
        {
          if (VsConn == null)
          {
            return;
          }
          if (!TestConnection())
          {
            return;
          }
          FilterInfo fi = ProviderCommon.AddConnfilterOptions;
          IBM.Data.Tools.VSCache.Model master = IBM.Data.Tools.VSCache.Model.createMaster();
          master.setFilterInfoObject(ProviderCommon.AddConnfilterOptions.ConnStr, fi);
          VsConn.ConnFilterInfo = fi;
          EnvDTE._DTE dte2 = IBM.Data.Tools.Provider.Package.Common.VSServiceProvider.DteInst;
          dte2.ExecuteCommand("View.ServerExplorer", "");
          dte2.ExecuteCommand("View.Refresh", "");
        }

        /// <summary>
        /// Picks the connection class by the provider's invariant name: DB2Connection for
        /// "IBM.Data.DB2", and IfxConnection for every other case, including when DataConn is null.
        /// Any exception from open counts as a failure, and the opened connection is disposed right
        /// away.
        /// </summary>
        private bool TestConnection()
        {
          if (VsConn.DataConn != null && VsConn.DataConn.InvariantName.Equals("IBM.Data.DB2"))
          {
            try
            {
              using (IBM.Data.DB2.DB2Connection conn = new IBM.Data.DB2.DB2Connection(ProviderCommon.AddConnfilterOptions.ConnStr))
              {
                conn.Open();
              }
              return true;
            }
            catch (Exception)
            {
              return false;
            }
          }
          try
          {
            using (IBM.Data.Informix.IfxConnection conn = new IBM.Data.Informix.IfxConnection(ProviderCommon.AddConnfilterOptions.ConnStr))
            {
              conn.Open();
            }
            return true;
          }
          catch (Exception)
          {
            return false;
          }
        }

        /// <summary>
        /// Raised only when the user picks an item, so values set from code are not written back.
        /// </summary>
        private void CbCommit_SelectionChangeCommitted(object sender, EventArgs e)
        {
          ConnectionProperties["ConcurrentAccessResolution"] = ToConcurrentAccessValue(cbCommit.SelectedIndex);
        }

        /// <summary>
        /// Same pattern as the schema filter handler, and in every case the trimmed text is also
        /// written to the DBName property.
        /// </summary>
        private void DbNameFilterTxt_TextChanged(object sender, EventArgs e)
        {
          if (ProviderCommon.AddConnfilterOptions == null)
          {
            SaveFilterOptions();
          }
          else
          {
            ProviderCommon.AddConnfilterOptions.DbNameFilter = dbNameFilterTxt.Text.Trim();
            ProviderCommon.AddConnfilterOptions.BIsModify = true;
          }
          ConnectionProperties["DBName"] = dbNameFilterTxt.Text.Trim();
        }

        /*********************************************************/

        protected override void Dispose(bool disposing)
        {
          // Disposes the designer's components container, which holds the folder grid's
          // BindingSource.
          if (disposing && components != null)
          {
            components.Dispose();
          }
          base.Dispose(disposing);
        }

			/// <summary>
			/// Designer layout: one column whose rows hold, in order, the heading, the server
			/// caption and combo with refresh button, the login caption and boxes, the database
			/// caption and combo, the advanced section and its panel, then the filter section and
			/// its panel. Layout is suspended while controls are added and resumed at the end, and
			/// all event handlers except the schema filter mouse handlers and the text box handlers
			/// that InitForProvider adds are wired here.
			/// </summary>
			private void InitializeComponent()
			{
					components = new System.ComponentModel.Container();
					AddConnLayout = new System.Windows.Forms.TableLayoutPanel();
					filterLayout = new System.Windows.Forms.TableLayoutPanel();
					schemaFilterLayout = new System.Windows.Forms.TableLayoutPanel();
					dbNameFilterTxt = new System.Windows.Forms.TextBox();
					dbNameFilterLabel = new System.Windows.Forms.Label();
					excludeSchemasChkbox = new System.Windows.Forms.CheckBox();
					schemaFilterTxt = new System.Windows.Forms.TextBox();
					schemaFilterLabel = new System.Windows.Forms.Label();
					tableFilterLayout = new System.Windows.Forms.TableLayoutPanel();
					tableFilterTxt = new System.Windows.Forms.TextBox();
					tableFilterLabel = new System.Windows.Forms.Label();
					tableFilterBtn = new System.Windows.Forms.Button();
					folderOptionsGrid = new System.Windows.Forms.DataGridView();
					includeFolderDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
					folderNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
					filterDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
					folderOptionDataSetBindingSource = new System.Windows.Forms.BindingSource(components);
					folderOptionDataSet = new folderOptionDataSet();
					addConnSecnCtrl = new RenlaTec.IBMVSSectionCtrl();
					advOptionsLayout = new System.Windows.Forms.TableLayoutPanel();
					tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
					label2 = new System.Windows.Forms.Label();
					txtxpwd = new System.Windows.Forms.TextBox();
					label3 = new System.Windows.Forms.Label();
					cbCommit = new System.Windows.Forms.ComboBox();
					chktrustedcontext = new System.Windows.Forms.CheckBox();
					refreshOnLoadChkbox = new System.Windows.Forms.CheckBox();
					runRoutineForRS = new System.Windows.Forms.CheckBox();
					tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
					label1 = new System.Windows.Forms.Label();
					txtxuid = new System.Windows.Forms.TextBox();
					selectDbLabel = new System.Windows.Forms.Label();
					loginLabel = new System.Windows.Forms.Label();
					selectServerLabel = new System.Windows.Forms.Label();
					AddConnSpecifyLabel = new System.Windows.Forms.Label();
					serverSelectionLayout = new System.Windows.Forms.TableLayoutPanel();
					serverRefreshButton = new System.Windows.Forms.Button();
					serverCombo = new System.Windows.Forms.ComboBox();
					loginLayout = new System.Windows.Forms.TableLayoutPanel();
					savePwdChkbox = new System.Windows.Forms.CheckBox();
					passwordTxtbox = new System.Windows.Forms.TextBox();
					passwordLabel = new System.Windows.Forms.Label();
					userIDTxtbox = new System.Windows.Forms.TextBox();
					userIDLabel = new System.Windows.Forms.Label();
					placeHolderLabel = new System.Windows.Forms.Label();
					dbSelectionLayout = new System.Windows.Forms.TableLayoutPanel();
					dbCombo = new System.Windows.Forms.ComboBox();
					filterSecnCtrl = new RenlaTec.IBMVSSectionCtrl();
					AddConnLayout.SuspendLayout();
					filterLayout.SuspendLayout();
					schemaFilterLayout.SuspendLayout();
					tableFilterLayout.SuspendLayout();
					((System.ComponentModel.ISupportInitialize)(this.folderOptionsGrid)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(this.folderOptionDataSetBindingSource)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(this.folderOptionDataSet)).BeginInit();
					advOptionsLayout.SuspendLayout();
					tableLayoutPanel2.SuspendLayout();
					tableLayoutPanel1.SuspendLayout();
					serverSelectionLayout.SuspendLayout();
					loginLayout.SuspendLayout();
					dbSelectionLayout.SuspendLayout();
					this.SuspendLayout();
					//
					// AddConnLayout
					//
					this.AddConnLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
								| System.Windows.Forms.AnchorStyles.Right)));
					this.AddConnLayout.AutoScroll = true;
					this.AddConnLayout.AutoSize = true;
					this.AddConnLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
					this.AddConnLayout.ColumnCount = 1;
					this.AddConnLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.AddConnLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.AddConnLayout.Controls.Add(this.filterLayout, 0, 10);
					this.AddConnLayout.Controls.Add(this.addConnSecnCtrl, 0, 7);
					this.AddConnLayout.Controls.Add(this.advOptionsLayout, 0, 8);
					this.AddConnLayout.Controls.Add(this.selectDbLabel, 0, 5);
					this.AddConnLayout.Controls.Add(this.loginLabel, 0, 3);
					this.AddConnLayout.Controls.Add(this.selectServerLabel, 0, 1);
					this.AddConnLayout.Controls.Add(this.AddConnSpecifyLabel, 0, 0);
					this.AddConnLayout.Controls.Add(this.serverSelectionLayout, 0, 2);
					this.AddConnLayout.Controls.Add(this.loginLayout, 0, 4);
					this.AddConnLayout.Controls.Add(this.dbSelectionLayout, 0, 6);
					this.AddConnLayout.Controls.Add(this.filterSecnCtrl, 0, 9);
					this.AddConnLayout.Location = new System.Drawing.Point(4, 4);
					this.AddConnLayout.Name = "AddConnLayout";
					this.AddConnLayout.RowCount = 12;
					this.AddConnLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.AddConnLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.AddConnLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.AddConnLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.AddConnLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.AddConnLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.AddConnLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.AddConnLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.AddConnLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.AddConnLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.AddConnLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.AddConnLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
					this.AddConnLayout.Size = new System.Drawing.Size(506, 658);
					this.AddConnLayout.TabIndex = 0;
					this.AddConnLayout.Paint += new System.Windows.Forms.PaintEventHandler(this.AddConnLayout_Paint);
					this.AddConnLayout.Leave += new System.EventHandler(this.AddConnLayout_Leave);
					//
					// filterLayout
					//
					this.filterLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
								| System.Windows.Forms.AnchorStyles.Right)));
					this.filterLayout.AutoScroll = true;
					this.filterLayout.ColumnCount = 1;
					this.filterLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.filterLayout.Controls.Add(this.schemaFilterLayout, 0, 0);
					this.filterLayout.Controls.Add(this.tableFilterLayout, 0, 1);
					this.filterLayout.Controls.Add(this.folderOptionsGrid, 0, 2);
					this.filterLayout.Location = new System.Drawing.Point(3, 479);
					this.filterLayout.Name = "filterLayout";
					this.filterLayout.RowCount = 3;
					this.filterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.filterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.filterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.filterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
					this.filterLayout.Size = new System.Drawing.Size(500, 156);
					this.filterLayout.TabIndex = 10;
					//
					// schemaFilterLayout
					//
					this.schemaFilterLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
					this.schemaFilterLayout.AutoSize = true;
					this.schemaFilterLayout.ColumnCount = 3;
					this.schemaFilterLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.schemaFilterLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.schemaFilterLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.schemaFilterLayout.Controls.Add(this.dbNameFilterTxt, 1, 1);
					this.schemaFilterLayout.Controls.Add(this.dbNameFilterLabel, 0, 1);
					this.schemaFilterLayout.Controls.Add(this.excludeSchemasChkbox, 0, 0);
					this.schemaFilterLayout.Controls.Add(this.schemaFilterTxt, 0, 0);
					this.schemaFilterLayout.Controls.Add(this.schemaFilterLabel, 0, 0);
					this.schemaFilterLayout.Location = new System.Drawing.Point(3, 3);
					this.schemaFilterLayout.MinimumSize = new System.Drawing.Size(0, 25);
					this.schemaFilterLayout.Name = "schemaFilterLayout";
					this.schemaFilterLayout.RowCount = 2;
					this.schemaFilterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.schemaFilterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
					this.schemaFilterLayout.Size = new System.Drawing.Size(494, 46);
					this.schemaFilterLayout.TabIndex = 0;
					//
					// dbNameFilterTxt
					//
					this.dbNameFilterTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
								| System.Windows.Forms.AnchorStyles.Right)));
					this.dbNameFilterTxt.Location = new System.Drawing.Point(88, 29);
					this.dbNameFilterTxt.Name = "dbNameFilterTxt";
					this.dbNameFilterTxt.Size = new System.Drawing.Size(104, 20);
					this.dbNameFilterTxt.TabIndex = 7;
					this.dbNameFilterTxt.TextChanged += new System.EventHandler(this.DbNameFilterTxt_TextChanged);
					//
					// dbNameFilterLabel
					//
					this.dbNameFilterLabel.AutoSize = true;
					this.dbNameFilterLabel.Location = new System.Drawing.Point(3, 26);
					this.dbNameFilterLabel.Name = "dbNameFilterLabel";
					this.dbNameFilterLabel.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
					this.dbNameFilterLabel.Size = new System.Drawing.Size(79, 18);
					this.dbNameFilterLabel.TabIndex = 6;
					this.dbNameFilterLabel.Text = "DbName filter:";
					this.dbNameFilterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
					//
					// excludeSchemasChkbox
					//
					this.excludeSchemasChkbox.AutoSize = true;
					this.excludeSchemasChkbox.Checked = true;
					this.excludeSchemasChkbox.CheckState = System.Windows.Forms.CheckState.Checked;
					this.excludeSchemasChkbox.Location = new System.Drawing.Point(198, 3);
					this.excludeSchemasChkbox.Name = "excludeSchemasChkbox";
					this.excludeSchemasChkbox.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
					this.excludeSchemasChkbox.Size = new System.Drawing.Size(144, 19);
					this.excludeSchemasChkbox.TabIndex = 5;
					this.excludeSchemasChkbox.Text = "Exclude system schemas";
					this.excludeSchemasChkbox.CheckedChanged += new System.EventHandler(this.ExcludeSchemasChkbox_CheckedChanged);
					//
					// schemaFilterTxt
					//
					this.schemaFilterTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
								| System.Windows.Forms.AnchorStyles.Right)));
					this.schemaFilterTxt.Location = new System.Drawing.Point(88, 3);
					this.schemaFilterTxt.Name = "schemaFilterTxt";
					this.schemaFilterTxt.Size = new System.Drawing.Size(104, 20);
					this.schemaFilterTxt.TabIndex = 4;
					this.schemaFilterTxt.TextChanged += new System.EventHandler(this.SchemaFilterTxt_TextChanged);
					//
					// schemaFilterLabel
					//
					this.schemaFilterLabel.AutoSize = true;
					this.schemaFilterLabel.Location = new System.Drawing.Point(3, 0);
					this.schemaFilterLabel.Name = "schemaFilterLabel";
					this.schemaFilterLabel.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
					this.schemaFilterLabel.Size = new System.Drawing.Size(79, 18);
					this.schemaFilterLabel.TabIndex = 3;
					this.schemaFilterLabel.Text = "Schema filter :";
					this.schemaFilterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
					//
					// tableFilterLayout
					//
					this.tableFilterLayout.Anchor = System.Windows.Forms.AnchorStyles.Left;
					this.tableFilterLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
					this.tableFilterLayout.ColumnCount = 3;
					this.tableFilterLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.tableFilterLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.tableFilterLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.tableFilterLayout.Controls.Add(this.tableFilterTxt, 0, 0);
					this.tableFilterLayout.Controls.Add(this.tableFilterLabel, 0, 0);
					this.tableFilterLayout.Controls.Add(this.tableFilterBtn, 2, 0);
					this.tableFilterLayout.Location = new System.Drawing.Point(3, 55);
					this.tableFilterLayout.MinimumSize = new System.Drawing.Size(0, 25);
					this.tableFilterLayout.Name = "tableFilterLayout";
					this.tableFilterLayout.RowCount = 1;
					this.tableFilterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.tableFilterLayout.Size = new System.Drawing.Size(376, 26);
					this.tableFilterLayout.TabIndex = 0;
					//
					// tableFilterTxt
					//
					this.tableFilterTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
								| System.Windows.Forms.AnchorStyles.Right)));
					this.tableFilterTxt.Location = new System.Drawing.Point(156, 3);
					this.tableFilterTxt.Name = "tableFilterTxt";
					this.tableFilterTxt.ReadOnly = true;
					this.tableFilterTxt.Size = new System.Drawing.Size(202, 20);
					this.tableFilterTxt.TabIndex = 9;
					this.tableFilterTxt.TextChanged += new System.EventHandler(this.TableFilterTxt_TextChanged);
					//
					// tableFilterLabel
					//
					this.tableFilterLabel.AutoSize = true;
					this.tableFilterLabel.Location = new System.Drawing.Point(3, 0);
					this.tableFilterLabel.Name = "tableFilterLabel";
					this.tableFilterLabel.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
					this.tableFilterLabel.Size = new System.Drawing.Size(147, 18);
					this.tableFilterLabel.TabIndex = 8;
					this.tableFilterLabel.Text = "Filtre de t&amp;ype des table :";
					this.tableFilterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
					//
					// tableFilterBtn
					//
					this.tableFilterBtn.Anchor = System.Windows.Forms.AnchorStyles.Left;
					this.tableFilterBtn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
					this.tableFilterBtn.Location = new System.Drawing.Point(364, 5);
					this.tableFilterBtn.Name = "tableFilterBtn";
					this.tableFilterBtn.Size = new System.Drawing.Size(15, 15);
					this.tableFilterBtn.TabIndex = 10;
					this.tableFilterBtn.Click += new System.EventHandler(this.TableFilterBtn_Click);
					//
					// folderOptionsGrid
					//
					this.folderOptionsGrid.AllowUserToAddRows = false;
					this.folderOptionsGrid.AllowUserToDeleteRows = false;
					this.folderOptionsGrid.AutoGenerateColumns = false;
					this.folderOptionsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
					this.folderOptionsGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
					this.folderOptionsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
					this.folderOptionsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
					this.includeFolderDataGridViewCheckBoxColumn, this.folderNameDataGridViewTextBoxColumn, this.filterDataGridViewTextBoxColumn
				});
					this.folderOptionsGrid.DataSource = this.folderOptionDataSetBindingSource;
					this.folderOptionsGrid.Location = new System.Drawing.Point(3, 87);
					this.folderOptionsGrid.Name = "folderOptionsGrid";
					this.folderOptionsGrid.RowHeadersWidth = 24;
					this.folderOptionsGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
					this.folderOptionsGrid.Size = new System.Drawing.Size(366, 54);
					this.folderOptionsGrid.TabIndex = 11;
					this.folderOptionsGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.FolderOptionsGrid_CellContentClick);
					//
					// includeFolderDataGridViewCheckBoxColumn
					//
					this.includeFolderDataGridViewCheckBoxColumn.DataPropertyName = "includeFolder";
					this.includeFolderDataGridViewCheckBoxColumn.HeaderText = "includeFolder";
					this.includeFolderDataGridViewCheckBoxColumn.Name = "includeFolderDataGridViewCheckBoxColumn";
					this.includeFolderDataGridViewCheckBoxColumn.Width = 76;
					//
					// folderNameDataGridViewTextBoxColumn
					//
					this.folderNameDataGridViewTextBoxColumn.DataPropertyName = "folderName";
					this.folderNameDataGridViewTextBoxColumn.HeaderText = "folderName";
					this.folderNameDataGridViewTextBoxColumn.Name = "folderNameDataGridViewTextBoxColumn";
					this.folderNameDataGridViewTextBoxColumn.ReadOnly = true;
					this.folderNameDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
					this.folderNameDataGridViewTextBoxColumn.Width = 67;
					//
					// filterDataGridViewTextBoxColumn
					//
					this.filterDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
					this.filterDataGridViewTextBoxColumn.DataPropertyName = "filter";
					this.filterDataGridViewTextBoxColumn.HeaderText = "filter";
					this.filterDataGridViewTextBoxColumn.Name = "filterDataGridViewTextBoxColumn";
					this.filterDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
					//
					// folderOptionDataSetBindingSource
					//
					this.folderOptionDataSetBindingSource.DataMember = "folderOptionDataSet";
					this.folderOptionDataSetBindingSource.DataSource = this.folderOptionDataSet;
					//
					// folderOptionDataSet
					//
					this.folderOptionDataSet.DataSetName = "folderOptionDataSet";
					this.folderOptionDataSet.Locale = new System.Globalization.CultureInfo("en-US");
					//
					// addConnSecnCtrl
					//
					this.addConnSecnCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
					this.addConnSecnCtrl.Location = new System.Drawing.Point(3, 208);
					this.addConnSecnCtrl.Name = "addConnSecnCtrl";
					this.addConnSecnCtrl.SectionLabelProperty = "Section";
					this.addConnSecnCtrl.Size = new System.Drawing.Size(500, 27);
					this.addConnSecnCtrl.TabIndex = 7;
					this.addConnSecnCtrl.Load += new System.EventHandler(this.AddConnSecnCtrl_Load);
					//
					// advOptionsLayout
					//
					this.advOptionsLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
					this.advOptionsLayout.AutoScroll = true;
					this.advOptionsLayout.ColumnCount = 1;
					this.advOptionsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.advOptionsLayout.Controls.Add(this.tableLayoutPanel2, 0, 4);
					this.advOptionsLayout.Controls.Add(this.chktrustedcontext, 0, 2);
					this.advOptionsLayout.Controls.Add(this.refreshOnLoadChkbox, 0, 0);
					this.advOptionsLayout.Controls.Add(this.runRoutineForRS, 0, 1);
					this.advOptionsLayout.Controls.Add(this.tableLayoutPanel1, 0, 3);
					this.advOptionsLayout.Location = new System.Drawing.Point(3, 241);
					this.advOptionsLayout.Name = "advOptionsLayout";
					this.advOptionsLayout.RowCount = 5;
					this.advOptionsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.advOptionsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.advOptionsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
					this.advOptionsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
					this.advOptionsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 13F));
					this.advOptionsLayout.Size = new System.Drawing.Size(500, 199);
					this.advOptionsLayout.TabIndex = 8;
					//
					// tableLayoutPanel2
					//
					this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
								| System.Windows.Forms.AnchorStyles.Left)
								| System.Windows.Forms.AnchorStyles.Right)));
					this.tableLayoutPanel2.ColumnCount = 3;
					this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 22F));
					this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 85F));
					this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 387F));
					this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
					this.tableLayoutPanel2.Controls.Add(this.label2, 1, 0);
					this.tableLayoutPanel2.Controls.Add(this.txtxpwd, 2, 0);
					this.tableLayoutPanel2.Controls.Add(this.label3, 0, 1);
					this.tableLayoutPanel2.Controls.Add(this.cbCommit, 0, 2);
					this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 105);
					this.tableLayoutPanel2.Name = "tableLayoutPanel2";
					this.tableLayoutPanel2.RowCount = 2;
					this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
					this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
					this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
					this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
					this.tableLayoutPanel2.Size = new System.Drawing.Size(494, 91);
					this.tableLayoutPanel2.TabIndex = 4;
					//
					// label2
					//
					this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
					this.label2.AutoSize = true;
					this.label2.Location = new System.Drawing.Point(25, 4);
					this.label2.Name = "label2";
					this.label2.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
					this.label2.Size = new System.Drawing.Size(56, 18);
					this.label2.TabIndex = 0;
					this.label2.Text = "Password:";
					this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
					//
					// txtxpwd
					//
					this.txtxpwd.Anchor = System.Windows.Forms.AnchorStyles.Left;
					this.txtxpwd.BackColor = System.Drawing.SystemColors.Control;
					this.txtxpwd.Enabled = false;
					this.txtxpwd.Location = new System.Drawing.Point(110, 3);
					this.txtxpwd.Name = "txtxpwd";
					this.txtxpwd.PasswordChar = '*';
					this.txtxpwd.Size = new System.Drawing.Size(256, 20);
					this.txtxpwd.TabIndex = 1;
					this.txtxpwd.TextChanged += new System.EventHandler(this.Txtxpwd_TextChanged);
					//
					// label3
					//
					this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
					this.label3.AutoSize = true;
					this.tableLayoutPanel2.SetColumnSpan(this.label3, 3);
					this.label3.Location = new System.Drawing.Point(3, 39);
					this.label3.Name = "label3";
					this.label3.Size = new System.Drawing.Size(150, 13);
					this.label3.TabIndex = 3;
					this.label3.Text = "Concurrent Access Resolution";
					//
					// cbCommit
					//
					this.tableLayoutPanel2.SetColumnSpan(this.cbCommit, 3);
					this.cbCommit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
					this.cbCommit.FormattingEnabled = true;
					this.cbCommit.Location = new System.Drawing.Point(3, 59);
					this.cbCommit.Name = "cbCommit";
					this.cbCommit.Size = new System.Drawing.Size(363, 21);
					this.cbCommit.TabIndex = 4;
					this.cbCommit.SelectionChangeCommitted += new System.EventHandler(this.CbCommit_SelectionChangeCommitted);
					//
					// chktrustedcontext
					//
					this.chktrustedcontext.AutoSize = true;
					this.chktrustedcontext.Location = new System.Drawing.Point(3, 49);
					this.chktrustedcontext.Name = "chktrustedcontext";
					this.chktrustedcontext.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
					this.chktrustedcontext.Size = new System.Drawing.Size(105, 17);
					this.chktrustedcontext.TabIndex = 2;
					this.chktrustedcontext.Text = "Trusted context";
					this.chktrustedcontext.CheckedChanged += new System.EventHandler(this.Chktrustedcontext_CheckedChanged);
					//
					// refreshOnLoadChkbox
					//
					this.refreshOnLoadChkbox.AutoSize = true;
					this.refreshOnLoadChkbox.Checked = true;
					this.refreshOnLoadChkbox.CheckState = System.Windows.Forms.CheckState.Checked;
					this.refreshOnLoadChkbox.Location = new System.Drawing.Point(3, 3);
					this.refreshOnLoadChkbox.Name = "refreshOnLoadChkbox";
					this.refreshOnLoadChkbox.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
					this.refreshOnLoadChkbox.Size = new System.Drawing.Size(259, 17);
					this.refreshOnLoadChkbox.TabIndex = 0;
					this.refreshOnLoadChkbox.Text = "Automatic refresh of connection when IDE loads";
					//
					// runRoutineForRS
					//
					this.runRoutineForRS.AutoSize = true;
					this.runRoutineForRS.Checked = true;
					this.runRoutineForRS.CheckState = System.Windows.Forms.CheckState.Checked;
					this.runRoutineForRS.Location = new System.Drawing.Point(3, 26);
					this.runRoutineForRS.Name = "runRoutineForRS";
					this.runRoutineForRS.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
					this.runRoutineForRS.Size = new System.Drawing.Size(321, 17);
					this.runRoutineForRS.TabIndex = 1;
					this.runRoutineForRS.Text = "Run procedures with default parameters to discover resultsets";
					//
					// tableLayoutPanel1
					//
					this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
								| System.Windows.Forms.AnchorStyles.Left)
								| System.Windows.Forms.AnchorStyles.Right)));
					this.tableLayoutPanel1.ColumnCount = 3;
					this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 21F));
					this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 86F));
					this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 387F));
					this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
					this.tableLayoutPanel1.Controls.Add(this.label1, 1, 0);
					this.tableLayoutPanel1.Controls.Add(this.txtxuid, 2, 0);
					this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 75);
					this.tableLayoutPanel1.Name = "tableLayoutPanel1";
					this.tableLayoutPanel1.RowCount = 1;
					this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
					this.tableLayoutPanel1.Size = new System.Drawing.Size(494, 24);
					this.tableLayoutPanel1.TabIndex = 3;
					//
					// label1
					//
					this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
					this.label1.AutoSize = true;
					this.label1.Location = new System.Drawing.Point(24, 5);
					this.label1.Name = "label1";
					this.label1.Size = new System.Drawing.Size(46, 13);
					this.label1.TabIndex = 0;
					this.label1.Text = "User ID:";
					this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
					//
					// txtxuid
					//
					this.txtxuid.Anchor = System.Windows.Forms.AnchorStyles.Left;
					this.txtxuid.BackColor = System.Drawing.SystemColors.Control;
					this.txtxuid.Enabled = false;
					this.txtxuid.Location = new System.Drawing.Point(110, 3);
					this.txtxuid.Name = "txtxuid";
					this.txtxuid.Size = new System.Drawing.Size(256, 20);
					this.txtxuid.TabIndex = 1;
					this.txtxuid.TextChanged += new System.EventHandler(this.Txtxuid_TextChanged);
					//
					// selectDbLabel
					//
					this.selectDbLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
					this.selectDbLabel.AutoSize = true;
					this.selectDbLabel.Location = new System.Drawing.Point(3, 159);
					this.selectDbLabel.Name = "selectDbLabel";
					this.selectDbLabel.Size = new System.Drawing.Size(500, 13);
					this.selectDbLabel.TabIndex = 5;
					this.selectDbLabel.Text = "3. Select or enter a database name";
					//
					// loginLabel
					//
					this.loginLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
					this.loginLabel.AutoSize = true;
					this.loginLabel.Location = new System.Drawing.Point(3, 65);
					this.loginLabel.Name = "loginLabel";
					this.loginLabel.Size = new System.Drawing.Size(210, 13);
					this.loginLabel.TabIndex = 3;
					this.loginLabel.Text = "2. Enter information to log on to the server :";
					//
					// selectServerLabel
					//
					this.selectServerLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
					this.selectServerLabel.AutoSize = true;
					this.selectServerLabel.Location = new System.Drawing.Point(3, 13);
					this.selectServerLabel.Name = "selectServerLabel";
					this.selectServerLabel.Size = new System.Drawing.Size(155, 13);
					this.selectServerLabel.TabIndex = 1;
					this.selectServerLabel.Text = "1. Select or enter server name :";
					//
					// AddConnSpecifyLabel
					//
					this.AddConnSpecifyLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
					this.AddConnSpecifyLabel.AutoSize = true;
					this.AddConnSpecifyLabel.Location = new System.Drawing.Point(3, 0);
					this.AddConnSpecifyLabel.Name = "AddConnSpecifyLabel";
					this.AddConnSpecifyLabel.Size = new System.Drawing.Size(268, 13);
					this.AddConnSpecifyLabel.TabIndex = 0;
					this.AddConnSpecifyLabel.Text = "Specifiy the following to connect to My<Sample Server> data :";
					//
					// serverSelectionLayout
					//
					this.serverSelectionLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
					this.serverSelectionLayout.AutoSize = true;
					this.serverSelectionLayout.ColumnCount = 2;
					this.serverSelectionLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.serverSelectionLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.serverSelectionLayout.Controls.Add(this.serverRefreshButton, 1, 0);
					this.serverSelectionLayout.Controls.Add(this.serverCombo, 0, 0);
					this.serverSelectionLayout.Location = new System.Drawing.Point(3, 29);
					this.serverSelectionLayout.Name = "serverSelectionLayout";
					this.serverSelectionLayout.RowCount = 1;
					this.serverSelectionLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.serverSelectionLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.serverSelectionLayout.Size = new System.Drawing.Size(500, 33);
					this.serverSelectionLayout.TabIndex = 2;
					//
					// serverRefreshButton
					//
					this.serverRefreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
					this.serverRefreshButton.AutoSize = true;
					this.serverRefreshButton.Location = new System.Drawing.Point(244, 3);
					this.serverRefreshButton.Name = "serverRefreshButton";
					this.serverRefreshButton.Size = new System.Drawing.Size(253, 27);
					this.serverRefreshButton.TabIndex = 1;
					this.serverRefreshButton.Text = "Refresh";
					this.serverRefreshButton.Click += new System.EventHandler(this.ServerRefreshButton_Click);
					//
					// serverCombo
					//
					this.serverCombo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
					this.serverCombo.FormattingEnabled = true;
					this.serverCombo.Location = new System.Drawing.Point(3, 6);
					this.serverCombo.Name = "serverCombo";
					this.serverCombo.Size = new System.Drawing.Size(235, 21);
					this.serverCombo.TabIndex = 0;
					this.serverCombo.DropDown += new System.EventHandler(this.ServerCombo_DropDown);
					this.serverCombo.SelectedIndexChanged += new System.EventHandler(this.ServerCombo_SelectedIndexChanged);
					this.serverCombo.TextChanged += new System.EventHandler(this.ServerCombo_TextChanged);
					//
					// loginLayout
					//
					this.loginLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
					this.loginLayout.AutoSize = true;
					this.loginLayout.ColumnCount = 2;
					this.loginLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.loginLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.loginLayout.Controls.Add(this.savePwdChkbox, 1, 2);
					this.loginLayout.Controls.Add(this.passwordTxtbox, 1, 1);
					this.loginLayout.Controls.Add(this.passwordLabel, 0, 1);
					this.loginLayout.Controls.Add(this.userIDTxtbox, 1, 0);
					this.loginLayout.Controls.Add(this.userIDLabel, 0, 0);
					this.loginLayout.Controls.Add(this.placeHolderLabel, 0, 2);
					this.loginLayout.Location = new System.Drawing.Point(3, 81);
					this.loginLayout.Name = "loginLayout";
					this.loginLayout.RowCount = 3;
					this.loginLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.loginLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.loginLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.loginLayout.Size = new System.Drawing.Size(500, 75);
					this.loginLayout.TabIndex = 4;
					//
					// savePwdChkbox
					//
					this.savePwdChkbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
					this.savePwdChkbox.AutoSize = true;
					this.savePwdChkbox.Location = new System.Drawing.Point(66, 55);
					this.savePwdChkbox.Name = "savePwdChkbox";
					this.savePwdChkbox.Size = new System.Drawing.Size(431, 17);
					this.savePwdChkbox.TabIndex = 4;
					this.savePwdChkbox.Text = "Save my password";
					this.savePwdChkbox.CheckedChanged += new System.EventHandler(this.SavePwdChkbox_CheckedChanged);
					//
					// passwordTxtbox
					//
					this.passwordTxtbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
					this.passwordTxtbox.Location = new System.Drawing.Point(63, 29);
					this.passwordTxtbox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
					this.passwordTxtbox.Name = "passwordTxtbox";
					this.passwordTxtbox.PasswordChar = '*';
					this.passwordTxtbox.Size = new System.Drawing.Size(434, 20);
					this.passwordTxtbox.TabIndex = 3;
					this.passwordTxtbox.TextChanged += new System.EventHandler(this.PasswordTxtbox_TextChanged);
					//
					// passwordLabel
					//
					this.passwordLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
					this.passwordLabel.AutoSize = true;
					this.passwordLabel.Location = new System.Drawing.Point(3, 32);
					this.passwordLabel.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
					this.passwordLabel.Name = "passwordLabel";
					this.passwordLabel.Size = new System.Drawing.Size(59, 13);
					this.passwordLabel.TabIndex = 2;
					this.passwordLabel.Text = "Password :";
					//
					// userIDTxtbox
					//
					this.userIDTxtbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
					this.userIDTxtbox.Location = new System.Drawing.Point(63, 3);
					this.userIDTxtbox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
					this.userIDTxtbox.Name = "userIDTxtbox";
					this.userIDTxtbox.Size = new System.Drawing.Size(434, 20);
					this.userIDTxtbox.TabIndex = 1;
					this.userIDTxtbox.TextChanged += new System.EventHandler(this.UserIDTxtbox_TextChanged);
					//
					// userIDLabel
					//
					this.userIDLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
					this.userIDLabel.AutoSize = true;
					this.userIDLabel.Location = new System.Drawing.Point(3, 6);
					this.userIDLabel.Name = "userIDLabel";
					this.userIDLabel.Size = new System.Drawing.Size(49, 13);
					this.userIDLabel.TabIndex = 0;
					this.userIDLabel.Text = "User ID :";
					//
					// placeHolderLabel
					//
					this.placeHolderLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
					this.placeHolderLabel.AutoSize = true;
					this.placeHolderLabel.Location = new System.Drawing.Point(31, 57);
					this.placeHolderLabel.Name = "placeHolderLabel";
					this.placeHolderLabel.Size = new System.Drawing.Size(0, 13);
					this.placeHolderLabel.TabIndex = 5;
					//
					// dbSelectionLayout
					//
					this.dbSelectionLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
					this.dbSelectionLayout.AutoSize = true;
					this.dbSelectionLayout.ColumnCount = 1;
					this.dbSelectionLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.dbSelectionLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.dbSelectionLayout.Controls.Add(this.dbCombo, 0, 0);
					this.dbSelectionLayout.Location = new System.Drawing.Point(3, 175);
					this.dbSelectionLayout.Name = "dbSelectionLayout";
					this.dbSelectionLayout.RowCount = 1;
					this.dbSelectionLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.dbSelectionLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
					this.dbSelectionLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
					this.dbSelectionLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
					this.dbSelectionLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
					this.dbSelectionLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
					this.dbSelectionLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
					this.dbSelectionLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
					this.dbSelectionLayout.Size = new System.Drawing.Size(500, 27);
					this.dbSelectionLayout.TabIndex = 6;
					//
					// dbCombo
					//
					this.dbCombo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
					this.dbCombo.FormattingEnabled = true;
					this.dbCombo.Location = new System.Drawing.Point(3, 3);
					this.dbCombo.Name = "dbCombo";
					this.dbCombo.Size = new System.Drawing.Size(494, 21);
					this.dbCombo.TabIndex = 0;
					this.dbCombo.DropDown += new System.EventHandler(this.DbCombo_DropDown);
					this.dbCombo.SelectedIndexChanged += new System.EventHandler(this.DbCombo_SelectedIndexChanged);
					this.dbCombo.TextChanged += new System.EventHandler(this.DbCombo_TextChanged);
					//
					// filterSecnCtrl
					//
					this.filterSecnCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
					this.filterSecnCtrl.Location = new System.Drawing.Point(3, 446);
					this.filterSecnCtrl.Name = "filterSecnCtrl";
					this.filterSecnCtrl.SectionLabelProperty = "Section";
					this.filterSecnCtrl.Size = new System.Drawing.Size(500, 27);
					this.filterSecnCtrl.TabIndex = 9;
					//
					// VSAddConnUIDefault
					//
					this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
					this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
					this.AutoSize = true;
					this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
					this.Controls.Add(this.AddConnLayout);
					this.Margin = new System.Windows.Forms.Padding(0);
					this.MinimumSize = new System.Drawing.Size(364, 300);
					this.Name = "VSAddConnUIDefault";
					this.Size = new System.Drawing.Size(813, 665);
					this.Load += new System.EventHandler(this.VSAddConnUIDefault_Load);
					this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.VSAddConnUIDefault_HelpRequested);
					this.AddConnLayout.ResumeLayout(false);
					this.AddConnLayout.PerformLayout();
					this.filterLayout.ResumeLayout(false);
					this.filterLayout.PerformLayout();
					this.schemaFilterLayout.ResumeLayout(false);
					this.schemaFilterLayout.PerformLayout();
					this.tableFilterLayout.ResumeLayout(false);
					this.tableFilterLayout.PerformLayout();
					((System.ComponentModel.ISupportInitialize)(this.folderOptionsGrid)).EndInit();
					((System.ComponentModel.ISupportInitialize)(this.folderOptionDataSetBindingSource)).EndInit();
					((System.ComponentModel.ISupportInitialize)(this.folderOptionDataSet)).EndInit();
					this.advOptionsLayout.ResumeLayout(false);
					this.advOptionsLayout.PerformLayout();
					this.tableLayoutPanel2.ResumeLayout(false);
					this.tableLayoutPanel2.PerformLayout();
					this.tableLayoutPanel1.ResumeLayout(false);
					this.tableLayoutPanel1.PerformLayout();
					this.serverSelectionLayout.ResumeLayout(false);
					this.serverSelectionLayout.PerformLayout();
					this.loginLayout.ResumeLayout(false);
					this.loginLayout.PerformLayout();
					this.dbSelectionLayout.ResumeLayout(false);
					this.ResumeLayout(false);
					this.PerformLayout();

				}
    }
}
