using System;
using System.Reflection;
using System.Data.Common;
using Microsoft.VisualStudio.Data;

namespace IBM.Data.Tools.Provider.Common.Provider.Common
{
    /// <summary>
    /// VS specific class that encapsulates managed data provider for a provider and is 
    /// identified with a unique Guid.
    /// </summary>
    internal class VSDataSourceSpecializer : DataSourceSpecializer
    {
        #region Overrides / Methods

        /// <summary>
        /// These overrides only forward to the base specializer.
        /// </summary>
        public override object CreateObject(Guid providerGuid, Type type)
        {
            return base.CreateObject(providerGuid, type);
        }

        public override Guid DeriveDataSource(string connectionString)
        {
            return base.DeriveDataSource(connectionString);
        }

        public override Assembly GetAssembly(Guid providerGuid, string targetFx)
        {
            return base.GetAssembly(providerGuid, targetFx);
        }
        #endregion

    }
}
