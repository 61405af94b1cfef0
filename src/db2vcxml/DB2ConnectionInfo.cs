/*
 * Plain holder of one cache connection's values, filled and read by ConnectionXml; the setters
 * store values as given, with no checks.
 */
namespace IBM.Data.Tools.db2vcxml
{
    /// <summary>
    /// One connection of the cache: its key name, connection string, alias, provider,
    /// credentials and server platform.
    /// </summary>
    public class DB2ConnectionInfo
    {
        /// <summary>
        /// All start null until set; ConnectionXml.writeConnection writes a null as an empty
        /// attribute.
        /// </summary>
        private string name, connString, alias, invariantName, password, userName;
        /// <summary>
        /// Stays Unknown, the enum's first member, unless setPlatform is called, as when the cache
        /// node has no parsable SERVER_TYPE.
        /// </summary>
        private DbPlatformName platform;

        public DbPlatformName getPlatform() { return platform; }
        public void setPlatform(DbPlatformName p) { platform = p; }
        public void setPassword(string pwd) { password = pwd; }
        public void setAlias(string dbAlias) { alias = dbAlias; }
        public void setConnString(string connStr) { connString = connStr; }
        public string getName() { return name; }
        public void setName(string connName) { name = connName; }
        public void setUserName(string user) { userName = user; }
        public void setInvariantName(string invariant) { invariantName = invariant; }
        public string getConnString() { return connString; }

        /// <summary>
        /// Alias, provider and credentials are readable only inside the assembly through these
        /// properties.
        /// </summary>
        internal string Alias { get { return alias; } }
        internal string InvariantName { get { return invariantName; } }
        internal string Password { get { return password; } }
        internal string UserName { get { return userName; } }
    }
}
