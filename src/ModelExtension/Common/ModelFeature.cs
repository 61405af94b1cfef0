namespace IBM.Data.Tools.ModelExtension.Common
{
    /// <summary>
    /// Model features (Server Explorer folders) and the model commands, whose values are the
    /// command ids of the data-view menus. Looked up by name with Type.GetType.
    /// </summary>
    public enum ModelFeature
    {
        None,
        Tables,
        Views,
        Procedures,
        Functions,
        Connection,
        Schema,
        Tablespaces,
        XmlSchemas,
        Priviledge_User,
        Priviledge_Group,
        WebService,
        cmdIBMTableNewXaml = 640,
        cmdIBMViewNewXaml = 896,
        cmdIBMProcNewXaml = 1175,
        cmdIBMTableShowData = 528,
        cmdIBMTableDelete = 560,
        cmdIBMShowViewData = 784,
        cmdIBMViewDelete = 816,
        cmdIBMShowProcData = 1040,
        cmdIBMProcDelete = 1072,
        cmdIBMShowFuncData = 1552,
        cmdIBMFuncDelete = 1584,
        cmdIBMCreateDb = 2048,
        cmdIBMDropDb = 2304,
        cmdIBMTableShowScript = 530,
        cmdIBMShowViewScript = 786,
        cmdIBMShowProcScript = 1042,
        cmdIBMShowFuncScript = 1554,
        cmdIBMProcStartDebug = 1104
    }
}
