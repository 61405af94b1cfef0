using System.Data.Common;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.WebService.Common
{
	// This class exposes interfaces to operate on web services via the SOAP stored procedure
    public class IBMWebService
    {
        private VSConnection vsConn;
        public VSConnection VsConnInst
        {
            get { return vsConn; }
            set { vsConn = value; }
        }

        /// <summary>
        /// The private parameterless constructor forces every instance to be built with a
        /// connection, which may still be null.
        /// </summary>
        public IBMWebService(VSConnection vsConn)
        {
            VsConnInst = vsConn;
        }

        private IBMWebService()
        {

        }
    }
}
