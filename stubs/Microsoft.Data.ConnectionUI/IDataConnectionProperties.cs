// Stands in for the IDE's data-designer API (Microsoft.Data.ConnectionUI): the connection-dialog
// interfaces the provider's connection properties and Add Connection control implement (the members the
// Add Connection dialog stand-in calls).
namespace Microsoft.Data.ConnectionUI
{
    public interface IDataConnectionProperties
    {
        bool IsComplete { get; }

        void Test();

        string ToFullString();
    }

    public interface IDataConnectionUIControl
    {
        void Initialize(IDataConnectionProperties connectionProperties);

        void LoadProperties();
    }
}
