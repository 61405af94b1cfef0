/*
 * A concrete VSProvider subclass that adds nothing to its base class and only calls the base
 * constructor.
 */
namespace IBM.Data.Tools.Provider.Common
{
    public class VSProviderDefault : VSProvider
    {
        public VSProviderDefault() : base() { }
    }
}
