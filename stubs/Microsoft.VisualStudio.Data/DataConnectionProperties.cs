// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data): the properties of a
// connection as the Add Connection dialog edits them.
using Microsoft.Data.ConnectionUI;

namespace Microsoft.VisualStudio.Data
{
    public abstract class DataConnectionProperties : IDataConnectionProperties
    {
        public abstract object this[string propertyName] { get; set; }

        public virtual bool IsComplete
        {
            get
            {
                foreach (string propertyName in GetBasicProperties())
                {
                    object value = this[propertyName];
                    if (value == null || value.ToString().Length == 0)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public abstract string[] GetBasicProperties();

        public abstract bool EquivalentTo(DataConnectionProperties connectionProperties);

        public abstract string ToFullString();

        public abstract void Test();
    }
}
