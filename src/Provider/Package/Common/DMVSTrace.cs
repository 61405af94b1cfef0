using System.Windows.Forms;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Package.Common
{
    /// <summary>
    /// Collection of trace functions for the Data Management Extension
    /// </summary>
    public sealed class DMVSTrace
    {
        /// <summary>
        /// private constructor to make sure this object is not instantiated
        /// </summary>
        private DMVSTrace() { }

        #region DM ExtensionIfic


        /// <summary>
        /// The trace hooks are empty, so calls to them have no effect.
        /// </summary>
        public static void Init()
        {
        }

        public static void FncEntry(string fnc)
        {
        }

        public static void FncExit(string fnc)
        {
        }


        /// <summary>
        /// Output method used when only one argument should be passed 
        /// for tracing.
        /// </summary>
        /// <param name="data">OBject to be traced</param>
        public static void FncData1(object data)
        {
        }

        #endregion
    }

}
