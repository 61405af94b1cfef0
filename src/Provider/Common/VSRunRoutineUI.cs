using System;
using System.Data ;
using System.Windows.Forms ;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// Summary description for VSRunRoutineUI.
	/// </summary>
	public class VSRunRoutineUI : System.Windows.Forms.Form, IRunRoutineUI
	{
        /// <summary>
        /// VsConnection Private variable
        /// </summary>
        private VSConnection vsConnInstance;
        /// <summary>
        /// DataTable Private variable
        /// </summary>
        private DataTable dtInstance;

        /// <summary>
        /// Public default construction - to be implemented by provider specific class
        /// </summary>
        
        public VSRunRoutineUI()
        {
        }

        /// <summary>
        /// Get/Set for VSConnection object
        /// </summary>
        public VSConnection VsConnectionInst
        {
            get
            {
                return this.vsConnInstance;
            }
            set
            {
                this.vsConnInstance = value;
            }
        }

        /// <summary>
        /// Get/Set for DataTable object
        /// </summary>
        public DataTable DataTableInst
        {
            get
            {
                return dtInstance;
            }
            set
            {
                dtInstance = value;
            }
        }

        /// <summary>
        /// Public consructor for the VSRunRoutineUI object
        /// </summary>
        /// <param name="vsConn">AIVsConnection object</param>
        /// <param name="dt">DataTable object</param>
        
        public VSRunRoutineUI(VSConnection vsConn, DataTable dt)
        {
            // Both arguments are required because derived dialogs build their parameter grid from
            // them; failing fast here keeps a half-built dialog from being shown.
            if(vsConn == null || dt == null)
            {
                throw new ArgumentException("VSRunRoutineUIDefault");
            }

            // The connection goes through the property and the table goes straight to the field;
            // both give the same result because the setters only store the value.
            this.VsConnectionInst = vsConn;
            this.dtInstance = dt;
        }

        /// <summary>
        /// Returns the parameters XML - Implementation to be provided by specific provider
        /// </summary>
        /// <returns>string</returns>

        public virtual string GetParamsXml()
        {
            // The base form holds no grid, so a derived dialog must override this method; calling
            // it on the base type always throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the parameters DataSet - Implementation to be provided by specific provider
        /// </summary>
        /// <returns>DataSet</returns>

        public virtual rtnParamDataSet GetParamsDataSet()
        {
            // As with GetParamsXml, only an override can supply the dataset.
            throw new NotSupportedException();
        }
    }
}
