using System.Data;

namespace IBM.Data.Tools.Provider.SqlObject.UI
{
    /// <summary>
    /// Typed data set of the folder options of a connection: one row per Server Explorer folder,
    /// whether it is shown, its caption and its name filter.
    /// </summary>
    public class folderOptionDataSet : DataSet
    {
        public folderOptionDataSet()
        {
            DataSetName = "folderOptionDataSet";
            DataTable table = Tables.Add("folderOptionDataSet");
            table.Columns.Add("includeFolder", typeof(bool));
            table.Columns.Add("folderName", typeof(string));
            table.Columns.Add("filter", typeof(string));
        }
    }
}
