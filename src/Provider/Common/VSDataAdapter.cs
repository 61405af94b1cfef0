using System;
using System.Data.Common;

namespace IBM.Data.Tools.Provider.Common
{
    /// <summary>
    /// Summary description for VSDataAdapter.
    /// </summary>
    public class VSDataAdapter
    {
        /// <summary>
        /// The DataAdapter object
        /// </summary>
        protected DbDataAdapter DbDataAdapter;
        /// <summary>
        /// Get DataAdapter object
        /// </summary>
        public DbDataAdapter DbDataAdapterInst
        {
            get
            {
                return DbDataAdapter;
            }
        }

        /// <summary>
        /// Private variable VsProvider
        /// </summary>
        private VSProvider vsProvider;
        /// <summary>
        /// Indicates AIVsProvider 
        /// </summary>

        public VSProvider VsProviderInst
        {
            get
            {
                return this.vsProvider;
            }
            set
            {
                this.vsProvider = value;
            }
        }

        /// <summary>
        /// Public consructor for the VSDataAdapter object
        /// </summary>
        /// <param name="dbDataAdapter">AIDataAdapter object</param>
        /// <param name="vsProvider">VSProvider object</param>
        public VSDataAdapter(DbDataAdapter dbDataAdapter, VSProvider vsProvider)
        {
            // The adapter and provider are both required; the protected constructor lets derived
            // classes skip this check and set them later.
            if (dbDataAdapter == null || vsProvider == null)
            {
                throw new ArgumentException("VSDataAdapter");
            }

            // The protected field and the read-only DbDataAdapterInst property share this adapter,
            // which can only be replaced from a derived class.
            this.DbDataAdapter = dbDataAdapter;
            this.vsProvider = vsProvider;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        protected VSDataAdapter()
        {
        }
    }
}
