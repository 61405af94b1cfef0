/*
 * A dialog of checkboxes for picking table-type letters separately for the LUW, iSeries and zOS
 * platforms, kept as one filter string in the form "letters(LUW),letters(iSeries),letters(zOS)".
 * The caller passes the current string to setFilter, which ticks the matching boxes, and after OK
 * (DialogResult.OK) reads getFilterString, which builds a new string from the boxes. Captions are
 * replaced with localized text right after the controls are built. Help comes from the Help button
 * or the form's HelpRequested event, and both open the same help keyword.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
    public class TableTypeForm : Form
    {
        #region Constants
        /// <summary>
        /// Default filter, used when setFilter gets an empty string: every LUW and zOS box and
        /// iSeries T end up checked.
        /// </summary>
        private const string FilterSeries = "T,H,S,U,N(LUW),T(iSeries),T,G,X,N(zOS)";
        /// <summary>
        /// getFilterString appends these suffixes after each platform's letters, while setFilter
        /// searches for the platform names without the parentheses.
        /// </summary>
        private const string SERIES_LUW = "(LUW)";
        private const string SERIES_ISERIES = "(iSeries)";
        private const string SERIES_ZOS = "(zOS)";
        #endregion

        #region Components
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel;
        private Label lblLUWTblTypes;
        private Label lblzOSTblTypes;
        private Label lbliSeriesTblTypes;
        private Label lblSelect;
        private CheckBox chbxLUWTblTypeT;
        private CheckBox chbxLUWTblTypeH;
        private CheckBox chbxLUWTblTypeS;
        private CheckBox chbxLUWTblTypeU;
        private CheckBox chbxiSeriesTblTypeT;
        private CheckBox chbxiSeriesTblTypeL;
        private CheckBox chbxiSeriesTblTypeP;
        private CheckBox chbxzOSTblTypeT;
        private CheckBox chbxzOSTblTypeG;
        private CheckBox chbxzOSTblTypeX;
        private CheckBox chbxzOSTblTypeN;
        private CheckBox chbxLUWTblTypeN;
        private Button btnHelp;
        private Button btnCancel;
        private Button btnOk;
        #endregion

        #region Constructor
        public TableTypeForm()
        {
            InitializeComponent();
            // Rows 0–3 hold the prompt and the three platform rows; making them and the label
            // column AutoSize lets them grow to fit the localized captions that NLSize sets next.
            tableLayoutPanel.ColumnStyles[0].SizeType = SizeType.AutoSize;
            tableLayoutPanel.RowStyles[0].SizeType = SizeType.AutoSize;
            tableLayoutPanel.RowStyles[1].SizeType = SizeType.AutoSize;
            tableLayoutPanel.RowStyles[2].SizeType = SizeType.AutoSize;
            tableLayoutPanel.RowStyles[3].SizeType = SizeType.AutoSize;
            NLSize();
        }

        /// <summary>
        /// Replaces the design-time English captions with strings looked up by key through
        /// CNLS.loadString.
        /// </summary>
        public void NLSize()
        {
            lblLUWTblTypes.Text = CNLS.loadString("LUW_TBL_TYPE_FLTR");
            lbliSeriesTblTypes.Text = CNLS.loadString("iSeries_TBL_TYPE_FLTR");
            lblzOSTblTypes.Text = CNLS.loadString("ZOS_TBL_TYPE_FLTR");
            lblSelect.Text = CNLS.loadString("TBL_TYPE_FLTR_LBL");
            btnCancel.Text = CNLS.loadString("DB2CMD_DLG_CNCL_BTN_LABEL");
            btnHelp.Text = CNLS.loadString("DB2CMD_DLG_HELP_BTN_LABEL");
            btnOk.Text = CNLS.loadString("DB2CMD_DLG_OK_BTN_LABEL");
            this.Text = CNLS.loadString("TBL_TYPE_FLTR_FORM_TITLE");
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only ticks boxes and never clears one, so it expects the boxes to start unchecked;
        /// filter must not be null. Each platform's letters are found only by Contains, so order
        /// and commas inside a segment do not matter.
        /// </summary>
        public void setFilter(string filter)
        {
            if (filter.Length == 0)
            {
                // if there is no filter then add the default filter
                filter = FilterSeries;
            }

            string LUWStr = "";
            string iSeriesStr = "";
            string zFilterStr = "";

            // With the default filter, "LUW" is at 10, "iSeries" at 17 and "zOS" at 34.
            int strat = filter.IndexOf("LUW");
            int iSeriesStart = filter.IndexOf("iSeries"), zStart = filter.IndexOf("zOS");
            if (strat > -1)
            {
                // Takes the letters before the "(" that precedes "LUW", e.g. "T,H,S,U,N" from 0 to
                // 9.
                LUWStr = filter.Substring(0, strat - 1);
                // Skips "LUW)," (5 characters) so strat points at the first iSeries letter, e.g.
                // 10 + 5 = 15.
                strat = strat + 5;
                if (LUWStr.Contains("T"))
                    chbxLUWTblTypeT.Checked = true;
                if (LUWStr.Contains("H"))
                    chbxLUWTblTypeH.Checked = true;
                if (LUWStr.Contains("S"))
                    chbxLUWTblTypeS.Checked = true;
                if (LUWStr.Contains("U"))
                    chbxLUWTblTypeU.Checked = true;
                if (LUWStr.Contains("N"))
                    chbxLUWTblTypeN.Checked = true;
            }
            else
            {
                // With no LUW segment, the iSeries letters are taken from the start of the string.
                strat = 0;
            }
            if (iSeriesStart > -1)
            {
                // Letters from strat up to the "(" before "iSeries", e.g. Substring(15, 1) = "T".
                iSeriesStr = filter.Substring(strat, iSeriesStart - strat - 1);
                // Skips "iSeries)," (9 characters), e.g. 17 + 9 = 26, the first zOS letter.
                iSeriesStart = iSeriesStart + 9;
                if (iSeriesStr.Contains("T"))
                    chbxiSeriesTblTypeT.Checked = true;
                if (iSeriesStr.Contains("L"))
                    chbxiSeriesTblTypeL.Checked = true;
                if (iSeriesStr.Contains("P"))
                    chbxiSeriesTblTypeP.Checked = true;
            }
            else
            {
                // With no iSeries segment, the zOS letters start where the iSeries ones would
                // have.
                iSeriesStart = strat;
            }
            if (zStart > -1)
            {
                // E.g. Substring(26, 34 - 26 - 1) = "T,G,X,N".
                zFilterStr = filter.Substring(iSeriesStart, zStart - iSeriesStart - 1);
                if (zFilterStr.Contains("T"))
                    chbxzOSTblTypeT.Checked = true;
                if (zFilterStr.Contains("G"))
                    chbxzOSTblTypeG.Checked = true;
                if (zFilterStr.Contains("X"))
                    chbxzOSTblTypeX.Checked = true;
                if (zFilterStr.Contains("N"))
                    chbxzOSTblTypeN.Checked = true;
            }
        }

        /// <summary>
        /// Always emits all three platform segments; a platform with no box checked gets "T". Each
        /// letter after T is added with a leading comma, so an unchecked T leaves a stray comma.
        /// Example: LUW H and iSeries L only gives "H(LUW),,L(iSeries),T(zOS)", which the final
        /// loop turns into "H(LUW),L(iSeries),T(zOS)".
        /// </summary>
        public string getFilterString()
        {
            string retval = "";
            if (chbxLUWTblTypeT.Checked)
            {
                retval = retval + 'T';
            }
            if (chbxLUWTblTypeH.Checked)
            {
                retval = retval + ",H";
            }
            if (chbxLUWTblTypeS.Checked)
            {
                retval = retval + ",S";
            }
            if (chbxLUWTblTypeU.Checked)
            {
                retval = retval + ",U";
            }
            if (chbxLUWTblTypeN.Checked)
            {
                retval = retval + ",N";
            }
            // Here retval holds only the LUW letters, so a leading comma means T was unchecked and
            // is stripped.
            if (retval.Length > 0)
            {
                char first = retval[0];
                if (first.Equals(','))
                {
                    retval = retval.Remove(0, 1);
                }
                retval = retval + SERIES_LUW;
            }
            else
            {
                retval = retval + 'T' + SERIES_LUW;
            }
            // Always true at this point, so the platform separator is always added.
            if (retval.Length > 0)
            {
                retval = retval + ',';
            }
            if (chbxiSeriesTblTypeT.Checked)
            {
                retval = retval + 'T';
            }
            if (chbxiSeriesTblTypeL.Checked)
            {
                retval = retval + ",L";
            }
            if (chbxiSeriesTblTypeP.Checked)
            {
                retval = retval + ",P";
            }
            // retval already starts with the LUW segment, so this first-character test sees an LUW
            // letter; a comma after the separator is merged by the ",," loop at the end instead.
            if (retval.Length > 0)
            {
                char first = retval[0];
                if (first.Equals(','))
                {
                    retval = retval.Remove(0, 1);
                }
                // The checkboxes, not retval, decide whether any iSeries letter was written, since
                // retval is never empty here.
                if (chbxiSeriesTblTypeT.Checked || chbxiSeriesTblTypeL.Checked || chbxiSeriesTblTypeP.Checked)
                {
                    retval = retval + SERIES_ISERIES;
                }
                else
                {
                    retval = retval + 'T' + SERIES_ISERIES;
                }
            }
            if (retval.Length > 0)
            {
                retval = retval + ',';
            }
            if (chbxzOSTblTypeT.Checked)
            {
                retval = retval + 'T';
            }
            if (chbxzOSTblTypeG.Checked)
            {
                retval = retval + ",G";
            }
            if (chbxzOSTblTypeX.Checked)
            {
                retval = retval + ",X";
            }
            if (chbxzOSTblTypeN.Checked)
            {
                retval = retval + ",N";
            }
            if (retval.Length > 0)
            {
                char first = retval[0];
                if (first.Equals(','))
                {
                    retval = retval.Remove(0, 1);
                }
                if (chbxzOSTblTypeT.Checked || chbxzOSTblTypeG.Checked || chbxzOSTblTypeX.Checked || chbxzOSTblTypeN.Checked)
                {
                    retval = retval + SERIES_ZOS;
                }
                else
                {
                    retval = retval + 'T' + SERIES_ZOS;
                }
            }
            // Removes one comma from each ",," pair left where a platform separator meets a
            // leading comma, searching again just past the removal point.
            int pos1 = 0;
            int pos = 0;
            pos1 = retval.IndexOf(",,", pos);
            while (pos1 > -1)
            {
                retval = retval.Remove(pos1, 1);
                pos = pos1 + 1;
                pos1 = retval.IndexOf(",,", pos);
            }
            return retval;
        }

        /// <summary>
        /// Seven row styles are added for a four-row panel; the constructor later sets rows 0–3 to
        /// AutoSize.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lblSelect = new System.Windows.Forms.Label();
            this.lblzOSTblTypes = new System.Windows.Forms.Label();
            this.lbliSeriesTblTypes = new System.Windows.Forms.Label();
            this.lblLUWTblTypes = new System.Windows.Forms.Label();
            this.chbxLUWTblTypeT = new System.Windows.Forms.CheckBox();
            this.chbxLUWTblTypeH = new System.Windows.Forms.CheckBox();
            this.chbxLUWTblTypeS = new System.Windows.Forms.CheckBox();
            this.chbxLUWTblTypeU = new System.Windows.Forms.CheckBox();
            this.chbxLUWTblTypeN = new System.Windows.Forms.CheckBox();
            this.chbxiSeriesTblTypeT = new System.Windows.Forms.CheckBox();
            this.chbxiSeriesTblTypeL = new System.Windows.Forms.CheckBox();
            this.chbxiSeriesTblTypeP = new System.Windows.Forms.CheckBox();
            this.chbxzOSTblTypeT = new System.Windows.Forms.CheckBox();
            this.chbxzOSTblTypeG = new System.Windows.Forms.CheckBox();
            this.chbxzOSTblTypeX = new System.Windows.Forms.CheckBox();
            this.chbxzOSTblTypeN = new System.Windows.Forms.CheckBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
            | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel.AutoSize = true;
            this.tableLayoutPanel.ColumnCount = 7;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 47F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel.Controls.Add(this.lblSelect, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.lblzOSTblTypes, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.lbliSeriesTblTypes, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.lblLUWTblTypes, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.chbxLUWTblTypeT, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.chbxLUWTblTypeH, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.chbxLUWTblTypeS, 3, 1);
            this.tableLayoutPanel.Controls.Add(this.chbxLUWTblTypeU, 4, 1);
            this.tableLayoutPanel.Controls.Add(this.chbxLUWTblTypeN, 5, 1);
            this.tableLayoutPanel.Controls.Add(this.chbxiSeriesTblTypeT, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.chbxiSeriesTblTypeL, 2, 2);
            this.tableLayoutPanel.Controls.Add(this.chbxiSeriesTblTypeP, 3, 2);
            this.tableLayoutPanel.Controls.Add(this.chbxzOSTblTypeT, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.chbxzOSTblTypeG, 2, 3);
            this.tableLayoutPanel.Controls.Add(this.chbxzOSTblTypeX, 3, 3);
            this.tableLayoutPanel.Controls.Add(this.chbxzOSTblTypeN, 4, 3);
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel1";
            this.tableLayoutPanel.RowCount = 4;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(296, 152);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // lblSelect
            // 
            this.lblSelect.AutoSize = true;
            this.lblSelect.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblSelect.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSelect.Location = new System.Drawing.Point(3, 0);
            this.lblSelect.Name = "lblSelect";
            this.lblSelect.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lblSelect.Size = new System.Drawing.Size(54, 21);
            this.lblSelect.TabIndex = 0;
            this.lblSelect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblzOSTblTypes
            // 
            this.lblzOSTblTypes.AutoSize = true;
            this.lblzOSTblTypes.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblzOSTblTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblzOSTblTypes.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblzOSTblTypes.Location = new System.Drawing.Point(3, 81);
            this.lblzOSTblTypes.Name = "lblzOSTblTypes";
            this.lblzOSTblTypes.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lblzOSTblTypes.Size = new System.Drawing.Size(54, 21);
            this.lblzOSTblTypes.TabIndex = 0;
            this.lblzOSTblTypes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbliSeriesTblTypes
            // 
            this.lbliSeriesTblTypes.AutoSize = true;
            this.lbliSeriesTblTypes.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbliSeriesTblTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lbliSeriesTblTypes.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbliSeriesTblTypes.Location = new System.Drawing.Point(3, 51);
            this.lbliSeriesTblTypes.Name = "lbliSeriesTblTypes";
            this.lbliSeriesTblTypes.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lbliSeriesTblTypes.Size = new System.Drawing.Size(54, 21);
            this.lbliSeriesTblTypes.TabIndex = 0;
            this.lbliSeriesTblTypes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLUWTblTypes
            // 
            this.lblLUWTblTypes.AutoSize = true;
            this.lblLUWTblTypes.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLUWTblTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblLUWTblTypes.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLUWTblTypes.Location = new System.Drawing.Point(3, 21);
            this.lblLUWTblTypes.Name = "lblLUWTblTypes";
            this.lblLUWTblTypes.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lblLUWTblTypes.Size = new System.Drawing.Size(54, 21);
            this.lblLUWTblTypes.TabIndex = 0;
            this.lblLUWTblTypes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chbxLUWTblTypeT
            // 
            this.chbxLUWTblTypeT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbxLUWTblTypeT.Location = new System.Drawing.Point(63, 24);
            this.chbxLUWTblTypeT.Name = "chbxLUWTblTypeT";
            this.chbxLUWTblTypeT.Size = new System.Drawing.Size(37, 24);
            this.chbxLUWTblTypeT.TabIndex = 1;
            this.chbxLUWTblTypeT.Text = "T";
            // 
            // chbxLUWTblTypeH
            // 
            this.chbxLUWTblTypeH.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbxLUWTblTypeH.Location = new System.Drawing.Point(106, 24);
            this.chbxLUWTblTypeH.Name = "chbxLUWTblTypeH";
            this.chbxLUWTblTypeH.Size = new System.Drawing.Size(43, 24);
            this.chbxLUWTblTypeH.TabIndex = 2;
            this.chbxLUWTblTypeH.Text = "H";
            // 
            // chbxLUWTblTypeS
            // 
            this.chbxLUWTblTypeS.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbxLUWTblTypeS.Location = new System.Drawing.Point(155, 24);
            this.chbxLUWTblTypeS.Name = "chbxLUWTblTypeS";
            this.chbxLUWTblTypeS.Size = new System.Drawing.Size(43, 24);
            this.chbxLUWTblTypeS.TabIndex = 3;
            this.chbxLUWTblTypeS.Text = "S";
            // 
            // chbxLUWTblTypeU
            // 
            this.chbxLUWTblTypeU.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbxLUWTblTypeU.Location = new System.Drawing.Point(204, 24);
            this.chbxLUWTblTypeU.Name = "chbxLUWTblTypeU";
            this.chbxLUWTblTypeU.Size = new System.Drawing.Size(38, 24);
            this.chbxLUWTblTypeU.TabIndex = 4;
            this.chbxLUWTblTypeU.Text = "U";
            // 
            // chbxLUWTblTypeN
            // 
            this.chbxLUWTblTypeN.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbxLUWTblTypeN.Location = new System.Drawing.Point(251, 24);
            this.chbxLUWTblTypeN.Name = "chbxLUWTblTypeN";
            this.chbxLUWTblTypeN.Size = new System.Drawing.Size(34, 24);
            this.chbxLUWTblTypeN.TabIndex = 5;
            this.chbxLUWTblTypeN.Text = "N";
            // 
            // chbxiSeriesTblTypeT
            // 
            this.chbxiSeriesTblTypeT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbxiSeriesTblTypeT.Location = new System.Drawing.Point(63, 54);
            this.chbxiSeriesTblTypeT.Name = "chbxiSeriesTblTypeT";
            this.chbxiSeriesTblTypeT.Size = new System.Drawing.Size(37, 24);
            this.chbxiSeriesTblTypeT.TabIndex = 6;
            this.chbxiSeriesTblTypeT.Text = "T";
            // 
            // chbxiSeriesTblTypeL
            // 
            this.chbxiSeriesTblTypeL.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbxiSeriesTblTypeL.Location = new System.Drawing.Point(106, 54);
            this.chbxiSeriesTblTypeL.Name = "chbxiSeriesTblTypeL";
            this.chbxiSeriesTblTypeL.Size = new System.Drawing.Size(43, 24);
            this.chbxiSeriesTblTypeL.TabIndex = 7;
            this.chbxiSeriesTblTypeL.Text = "L";
            // 
            // chbxiSeriesTblTypeP
            // 
            this.chbxiSeriesTblTypeP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbxiSeriesTblTypeP.Location = new System.Drawing.Point(155, 54);
            this.chbxiSeriesTblTypeP.Name = "chbxiSeriesTblTypeP";
            this.chbxiSeriesTblTypeP.Size = new System.Drawing.Size(43, 24);
            this.chbxiSeriesTblTypeP.TabIndex = 8;
            this.chbxiSeriesTblTypeP.Text = "P";
            // 
            // chbxzOSTblTypeT
            // 
            this.chbxzOSTblTypeT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbxzOSTblTypeT.Location = new System.Drawing.Point(63, 84);
            this.chbxzOSTblTypeT.Name = "chbxzOSTblTypeT";
            this.chbxzOSTblTypeT.Size = new System.Drawing.Size(37, 24);
            this.chbxzOSTblTypeT.TabIndex = 9;
            this.chbxzOSTblTypeT.Text = "T";
            // 
            // chbxzOSTblTypeG
            // 
            this.chbxzOSTblTypeG.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbxzOSTblTypeG.Location = new System.Drawing.Point(106, 84);
            this.chbxzOSTblTypeG.Name = "chbxzOSTblTypeG";
            this.chbxzOSTblTypeG.Size = new System.Drawing.Size(43, 24);
            this.chbxzOSTblTypeG.TabIndex = 10;
            this.chbxzOSTblTypeG.Text = "G";
            // 
            // chbxzOSTblTypeX
            // 
            this.chbxzOSTblTypeX.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbxzOSTblTypeX.Location = new System.Drawing.Point(155, 84);
            this.chbxzOSTblTypeX.Name = "chbxzOSTblTypeX";
            this.chbxzOSTblTypeX.Size = new System.Drawing.Size(43, 24);
            this.chbxzOSTblTypeX.TabIndex = 11;
            this.chbxzOSTblTypeX.Text = "X";
            // 
            // chbxzOSTblTypeN
            // 
            this.chbxzOSTblTypeN.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbxzOSTblTypeN.Location = new System.Drawing.Point(204, 84);
            this.chbxzOSTblTypeN.Name = "chbxzOSTblTypeN";
            this.chbxzOSTblTypeN.Size = new System.Drawing.Size(38, 24);
            this.chbxzOSTblTypeN.TabIndex = 12;
            this.chbxzOSTblTypeN.Text = "N";
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnHelp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnHelp.Location = new System.Drawing.Point(210, 116);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(70, 23);
            this.btnHelp.TabIndex = 15;
            this.btnHelp.Text = "Help";
            this.btnHelp.Click += new System.EventHandler(this.HelpBtnClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnCancel.Location = new System.Drawing.Point(136, 116);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 23);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.CancelBtnClick);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOk.Location = new System.Drawing.Point(62, 116);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(70, 23);
            this.btnOk.TabIndex = 13;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.OkBtnClick);
            // 
            // TableTypeForm
            // 
            this.AutoScroll = true;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(302, 143);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TableTypeForm";
            this.Text = "Specify Table Type Filters";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HelpBtnClick);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Closes without setting DialogResult, so a caller using ShowDialog sees Cancel.
        /// </summary>
        private void CancelBtnClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Setting OK is how the caller tells an accepted dialog from a cancelled one before
        /// reading getFilterString.
        /// </summary>
        private void OkBtnClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void HelpBtnClick(object sender, EventArgs e)
        {
            Package.Common.VSServiceProvider.HelpDisplayHelpFromKeyword("vs.ibmdb.selecttbltypfilter");
        }

        /// <summary>
        /// Lets the caller replace the localized prompt text set by NLSize.
        /// </summary>
        public string lblSelect_Label
        {
            get { return lblSelect.Text; }
            set { lblSelect.Text = value; }
        }

        /// <summary>
        /// Handles F1 on the form via HelpRequested and opens the same topic as the Help button;
        /// the button uses the EventArgs overload.
        /// </summary>
        private void HelpBtnClick(object sender, HelpEventArgs hlpevent)
        {
            Package.Common.VSServiceProvider.HelpDisplayHelpFromKeyword("vs.ibmdb.selecttbltypfilter");
        }
    }
}
