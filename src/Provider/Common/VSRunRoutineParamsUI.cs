/*
 * A Windows Forms control that shows a routine's parameters in a grid so their values can be
 * entered. InitializeParams copies name, type and direction from each row of the caller's table
 * into the RTNPARAM table of a dataset the control owns, then binds the grid to that table.
 * GetParamsXml and GetParamsDataSet both read that same bound dataset, so they reflect edits made
 * in the grid. The constructor must run InitializeComponent before InitializeParams, which uses
 * the grid and dataset it creates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data ;
using System.Data.SqlClient ;
using System.Data.OleDb ;
using System.Windows.Forms ;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
    /// <summary>
    /// Summary description for VSRunRoutineParams.
    /// </summary>
    public class VSRunRoutineParamsUI : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView dataGridView1;
        private rtnParamDataSet rtnParamDataSet1;
        private RTNPARAMTableAdapter rTNPARAMTableAdapter1;
        private System.Windows.Forms.DataGridViewTextBoxColumn PARMNAME;
        private System.Windows.Forms.DataGridViewTextBoxColumn TYPE;
        private System.Windows.Forms.DataGridViewTextBoxColumn DIRECTION;
        private System.Windows.Forms.DataGridViewTextBoxColumn VALUE;

        /// <summary>
        /// Initializes the VSRunRoutineParams control
        /// </summary>
        public VSRunRoutineParamsUI()
        {
            // Creates the grid, its four columns and the dataset that InitializeParams fills.
            InitializeComponent();
        }

        /// <summary>
        /// Public method for initializing variables in VSRunRoutineUI object
        /// </summary>
        /// <param name="vsConnection">VsConnection object</param>
        /// <param name="dt">Datatable Object</param>
        public void InitializeParams(VSConnection vsConnection, System.Data.DataTable dt)
        {
            // Each source row needs PARMNAME, TYPE and DIRECTION columns or the indexer throws;
            // rows are appended, so a second call duplicates them.
            foreach (DataRow row in dt.Rows)
                rtnParamDataSet1.RTNPARAM.Rows.Add(row["PARMNAME"], row["TYPE"], row["DIRECTION"]);
            // AutoGenerateColumns is false, so only the four declared columns appear, matched to
            // table columns by DataPropertyName.
            dataGridView1.DataSource = rtnParamDataSet1;
            dataGridView1.DataMember = "RTNPARAM";
        }

        /// <summary>
        /// Event handler method when the form loads
        /// </summary>
        private void VSRunRoutineParamsUI_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Returns the parameters XML - Implementation to be provided by specific provider
        /// </summary>
        /// <returns>string</returns>
        public string GetParamsXml()
        {
            // The grid edits this same dataset, so the XML includes values typed into it.
            return rtnParamDataSet1.GetXml();
        }

        /// <summary>
        /// Returns the parameters DataSet - Implementation to be provided by specific provider
        /// </summary>
        /// <returns>DataSet</returns>
        public rtnParamDataSet GetParamsDataSet()
        {
            // Returns the live instance, so caller changes also show in the grid.
            return rtnParamDataSet1;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Skipped when called from finalization, where other managed objects must not be
            // touched.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.rtnParamDataSet1 = new rtnParamDataSet();
            this.rTNPARAMTableAdapter1 = new RTNPARAMTableAdapter();
            this.PARMNAME = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TYPE = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DIRECTION = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VALUE = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rtnParamDataSet1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.Columns.Add(this.PARMNAME);
            this.dataGridView1.Columns.Add(this.TYPE);
            this.dataGridView1.Columns.Add(this.DIRECTION);
            this.dataGridView1.Columns.Add(this.VALUE);
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(150, 150);
            this.dataGridView1.TabIndex = 0;
            // 
            // rtnParamDataSet1
            // 
            this.rtnParamDataSet1.DataSetName = "rtnParamDataSet";
            this.rtnParamDataSet1.Locale = new System.Globalization.CultureInfo("en-US");
            this.rtnParamDataSet1.RemotingFormat = System.Data.SerializationFormat.Xml;
            // 
            // PARMNAME
            // 
            this.PARMNAME.DataPropertyName = "PARMNAME";
            this.PARMNAME.HeaderText = "PARMNAME";
            this.PARMNAME.Name = "PARMNAME";
            this.PARMNAME.ValueType = typeof(string);
            // 
            // TYPE
            // 
            this.TYPE.DataPropertyName = "TYPE";
            this.TYPE.HeaderText = "TYPE";
            this.TYPE.Name = "TYPE";
            this.TYPE.ValueType = typeof(string);
            // 
            // DIRECTION
            // 
            this.DIRECTION.DataPropertyName = "DIRECTION";
            this.DIRECTION.HeaderText = "DIRECTION";
            this.DIRECTION.Name = "DIRECTION";
            this.DIRECTION.ValueType = typeof(string);
            // 
            // VALUE
            // 
            this.VALUE.DataPropertyName = "VALUE";
            this.VALUE.HeaderText = "VALUE";
            this.VALUE.Name = "VALUE";
            this.VALUE.ValueType = typeof(string);
            // 
            // VSRunRoutineParamsUI
            // 
            this.Controls.Add(this.dataGridView1);
            this.Name = "VSRunRoutineParamsUI";
            this.Load += new System.EventHandler(this.VSRunRoutineParamsUI_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rtnParamDataSet1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
