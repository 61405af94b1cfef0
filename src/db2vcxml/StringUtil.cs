namespace IBM.Data.Tools.db2vcxml
{
    public class StringUtil
    {
        /// <summary>True when s holds at least one character.</summary>
        public static bool hasValue(string s) { return s != null && s.Length > 0; }
        public static bool HasValue(string s) { return hasValue(s); }
        public static bool IsNotEmpty(string s) { return hasValue(s); }
    }

    public class StringUtils
    {
        public static bool HasText(string s) { return StringUtil.hasValue(s); }
    }

    public class IdentifierUtils
    {
        /// <summary>True when s can name something to complete: it holds more than white space.</summary>
        public static bool IsSQLIdentifier(string s) { return s != null && s.Trim().Length > 0; }
    }
}
