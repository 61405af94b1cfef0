namespace IBM.Data.Tools.db2vcxml
{
    /// <summary>The connection options given when a connection is added: its filter.</summary>
    public class ConnectionOptions : IBM.Data.Tools.Provider.Common.FilterInfo
    {
    }
}
