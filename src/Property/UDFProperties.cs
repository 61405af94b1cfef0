/*
 * Declares UDFProperties, a UIPropertyClass subclass that adds no members of its own.
 */
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Common;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.Property
{
    public class UDFProperties : UIPropertyClass
    {
        public UDFProperties()
        {
        }
    }
}
