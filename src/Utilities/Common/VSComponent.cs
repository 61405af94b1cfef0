namespace IBM.Data.Tools.Utilities.Common
{
    /// <summary>
    /// The traced components: one TraceSwitch each; the names are also the trace config keys.
    /// </summary>
    public enum VSComponent
    {
        VSProviderCommon,
        SEIntegrationCommon,
        TaskCommon,
        TriggersView,
        VSCache,
        TableDesigner,
        AuthorizationView,
        DataWebSvceDesigner,
        ServerExplorer,
        IndexDesigner,
        DB2VSProvider
    }
}
