using System;
using System.Windows.Forms;

namespace IBM.Data.Tools.Utilities.Common
{

    // Wrapper class to pass an IntPtr to a function which accepts an IWin32Window
    [System.Runtime.InteropServices.ComVisible(false)]
    public struct WindowWrapper : IWin32Window
    {
        /// <summary>
        /// The handle is stored as given; nothing checks that it names a live window.
        /// </summary>
        private IntPtr _hwnd;
        public WindowWrapper(IntPtr hwnd) { _hwnd = hwnd; }
        public IntPtr Handle { get { return _hwnd; } }
    }

}
