using System;
using System.Data.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
    /// <summary>
    /// Summary description for VSConnectionStringBuilder.
    /// </summary>
    public class VSConnectionStringBuilder
    {
        private DbConnectionStringBuilder m_cstr;
        private VSConnection m_vsConnection;

        public DbConnectionStringBuilder DbConnectionStringBuilderInst
        {
            get
            {
                return m_cstr;
            }
            set
            {
                m_cstr = value;
            }
        }

        public VSConnection VsConnectionInst
        {
            get
            {
                return m_vsConnection;
            }
            set
            {
                m_vsConnection = value;
            }
        }

        /// <summary>
        /// The builder type comes from the connection's provider factory, so keys follow that
        /// provider's syntax.
        /// </summary>
        public VSConnectionStringBuilder(VSConnection vsConn)
        {
            if (vsConn == null)
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: vsConn");

            // A null vsConn is only traced, so this dereference then throws NullReferenceException
            // rather than ArgumentException.
            DbConnectionStringBuilder cstr = vsConn.VsProviderInst.DbFactory.CreateConnectionStringBuilder();
            m_cstr = cstr;
            VsConnectionInst = vsConn;
        }



        /// <summary>
        /// Sets the value of the Password property to an empty string.  This method
        /// is used when storing connection string values, we want to make sure
        /// we never write the password in the connection string.
        /// </summary>
        /// <param name="connectionString">Connection string</param>
        public virtual void RemovePasswords (ref string connectionString)
        {
            // This reuses the shared builder, so its ConnectionString is overwritten on every
            // call.
            DbConnectionStringBuilder cstr = m_cstr;
            cstr.ConnectionString = connectionString;

            // Replaces the password with an empty value but leaves the key in place. Other keys
            // keep their values, and the builder may normalize them as it rebuilds the string.
            cstr[VsConnectionInst.VsProviderInst.PasswordProperty] = "";
            connectionString = cstr.ConnectionString;
        }



    }

}
