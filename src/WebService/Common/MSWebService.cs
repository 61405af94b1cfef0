using System.Data.Common;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.WebService.Common
{
	// This class encapsulates low level interfaces for consumption of Microsoft web services
    public class MSWebService
    {
        /// <summary>
        /// Connection held for this object's use; it may be null when the parameterless constructor
        /// was used.
        /// </summary>
        private VSConnection vsConn;
        public VSConnection VsConnInst
        {
            get { return vsConn; }
            set { vsConn = value; }
        }

        /// <summary>
        /// Stores the connection as given, without validation.
        /// </summary>
        public MSWebService(VSConnection vsConn)
        {
            VsConnInst = vsConn;
        }

        public MSWebService()
        {

        }
    }
}
