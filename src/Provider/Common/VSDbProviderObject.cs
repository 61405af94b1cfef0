/*
 * Provider object bound to a connection. GetSourceSQL throws NotImplementedException unless a
 * subclass overrides it.
 */
using System;

namespace IBM.Data.Tools.Provider.Common
{
    public class VSDbProviderObject: VSDbProviderObjectBase
    {
        public VSDbProviderObject(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public virtual VSCommand GetSourceSQL(String catalogName, String owner, String uniqueName)
        {
            throw new NotImplementedException();
        }
    }
}
