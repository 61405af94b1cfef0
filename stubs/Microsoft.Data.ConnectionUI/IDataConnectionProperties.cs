// Stands in for the IDE's data-designer API (Microsoft.Data.ConnectionUI): the connection-dialog
// interfaces the provider's connection properties and Add Connection control implement.
namespace Microsoft.Data.ConnectionUI
{
    public interface IDataConnectionProperties
    {
    }

    public interface IDataConnectionUIControl
    {
    }
}
