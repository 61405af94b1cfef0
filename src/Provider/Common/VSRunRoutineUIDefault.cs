using System;
using System.Data ;
using System.Windows.Forms ;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// Summary description for VSRunRoutineUI.
	/// </summary>
	partial class VSRunRoutineUIDefault : VSRunRoutineUI
	{
		/// <summary>
		/// Creates an instance of VSRunRoutineUIDefault
		/// </summary>
		/// <param name="vsConn">VSConnection object</param>
		/// <param name="dt">DataTable object</param>
		
		public VSRunRoutineUIDefault(VSConnection vsConn, DataTable dt) : base(vsConn, dt)
		{
			// InitializeComponent must run first because it creates vsRunRoutineParamsUI1, which
			// the next line uses.
			InitializeComponent();
            // The connection and table were already checked for null by the base constructor
            // before they reach the grid.
            vsRunRoutineParamsUI1.InitializeParams(vsConn, dt);
		}

        /// <summary>
        /// Event handler method when the form loads
        /// </summary>
        private void VSRunRoutineUI_Load(object sender, EventArgs e)
        {
          
        }

        /// <summary>
        /// Returns the parameters XML - Implementation to be provided by specific provider
        /// </summary>
        /// <returns>string</returns>
        public override string GetParamsXml()
        {
            // Button1 closes the dialog with OK, and the caller reads the entered values through
            // this method after that.
            return vsRunRoutineParamsUI1.GetParamsXml();
        }

        /// <summary>
        /// Returns the parameters DataSet - Implementation to be provided by specific provider
        /// </summary>
        /// <returns>DataSet</returns>

        public override rtnParamDataSet GetParamsDataSet()
        {
            return vsRunRoutineParamsUI1.GetParamsDataSet();
        }
	}
}
