namespace IBM.Data.Tools.Provider.Common
{
    /// <summary>
    /// Filter settings of a connection as handed to outside callers by VSProviderFactory.InternalOperation26.
    /// </summary>
    public struct InternalStruct6
    {
        public string SchemaFilter, DbNameFilter, TableTypesFilter, TablesFilter, ViewsFilter, ProceduresFilter, FunctionsFilter, Version;
        public bool ExcludeSystemSchemas, Initialized;

        public static InternalStruct6 GetNew()
        {
            return new InternalStruct6();
        }
    }
}
