/*
 * Carries event data: an arbitrary object fixed at construction, plus an index, a string and an
 * object array that the raiser fills through settable properties after creating the instance. None
 * of the values is checked, so handlers see whatever references the raiser stored.
 */
using System;
using System.Drawing.Design;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.Common.EventArgs
{
    public class IBMVSNetEventArgs : System.EventArgs
    {
        #region Members
        private object m_eventDataObject;
        private int m_index;
        private string m_stringData;
        private object[] m_dataArgs;        
        #endregion

        #region Class Ctor/Dtor
        /// <summary>
        /// Only the main payload is set here; Index stays 0, and StringData and EventDataArguments
        /// stay null until assigned.
        /// </summary>
        public IBMVSNetEventArgs(object o)
        {
            m_eventDataObject = o;
        }
        #endregion

        #region Properties
        public object[] EventDataArguments
        {
            get
            {
                return m_dataArgs;
            }
            set
            {
                m_dataArgs = value;
            }
        }

        public object EventDataObject
        {
            get
            {
                return m_eventDataObject;
            }
            set
            {
                m_eventDataObject = value;
            }
        }

        public int Index
        {
            get
            {
                return m_index;
            }
            set
            {
                m_index = value;
            }
        }

        public string StringData
        {
            get
            {
                return m_stringData;
            }
            set
            {
                m_stringData = value;
            }
        }
        #endregion
    }
}
