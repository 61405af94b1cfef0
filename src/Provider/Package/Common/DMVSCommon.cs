using System;

namespace IBM.Data.Tools.Provider.Package.Common
{
    /// <summary>
    /// Convenience class to collect common constants and variables
    /// </summary>
    public sealed class DMVSCommon
    {
        #region CONSTANTS

        /// <summary>
        /// Invariant name of the DB2 data provider
        /// </summary>
        public static readonly string InvariantName_DB2;

        /// <summary>
        /// Invariant name of the DB2e data provider
        /// </summary>
        public static readonly string InvariantName_DB2e;     

        /// <summary>
        /// Static name for the Tools common assembly
        /// </summary>
        public static readonly string ToolsCommonAssemblyName = "IBM.Data.Tools.Provider.Common.dll";
        /// <summary>
        /// Static name for the VS provider factory class name
        /// </summary>
        public static readonly string ToolsProviderFactoryName = "IBM.Data.Tools.Provider.Common.VSProviderFactory";

        #endregion

        /// <summary>
        /// private constructor to make sure the 
        /// object cannot be created outside this instance
        /// </summary>
        private DMVSCommon() { }

        /// <summary>
        /// The invariant names are set in the static constructor, so they are ready before any
        /// first use of the class.
        /// </summary>
        static DMVSCommon()
        {
            InvariantName_DB2 = "IBM.Data.DB2";
            InvariantName_DB2e = "IBM.Data.DB2e";
        }


        /// <summary>
        /// Guid for our command set 
        /// </summary>
        public static readonly Guid guidDB2VSPackageCmdSet
            = new Guid("1A44F6EB-4368-4D38-A05B-2C328420EDE2");
    }
}
