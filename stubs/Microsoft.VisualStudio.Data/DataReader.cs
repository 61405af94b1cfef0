// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data): the forward-only reader
// the data designers get results through, and a command parameter.
namespace Microsoft.VisualStudio.Data
{
    public abstract class DataReader
    {
    }

    public abstract class DataParameter
    {
    }
}
