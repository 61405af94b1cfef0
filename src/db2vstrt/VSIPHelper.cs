using System.Runtime.InteropServices;

namespace IBM.Data.Tools.db2vstrt
{
    /// <summary>
    /// Hands out the helper that reaches the running IDE from outside its package.
    /// </summary>
    public class VSIPHelperAccessorClass
    {
        public VSIPHelper GetGlobalVSIPHelper()
        {
            return new VSIPHelper();
        }
    }

    public class VSIPHelper
    {
        /// <summary>
        /// The automation object (DTE) of the running IDE, or null when none is registered.
        /// </summary>
        public object GetDTEInstance()
        {
            try
            {
                return Marshal.GetActiveObject("VisualStudio.DTE");
            }
            catch
            {
                return null;
            }
        }
    }
}
