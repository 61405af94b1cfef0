namespace IBM.Data.Tools.db2vutlx
{
    internal static class TextEncoding
    {
        /// <summary>
        /// Name of the system's default text encoding, for XML declarations.
        /// </summary>
        internal static string getDefaultEncodingName()
        {
            return System.Text.Encoding.Default.WebName;
        }
    }
}
