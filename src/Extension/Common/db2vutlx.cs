namespace IBM.Data.Tools.db2vutlx
{
    internal static class a
    {
        /// <summary>
        /// Name of the system's default text encoding, for XML declarations.
        /// </summary>
        internal static string b()
        {
            return System.Text.Encoding.Default.WebName;
        }
    }
}
