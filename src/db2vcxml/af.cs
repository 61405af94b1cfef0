namespace IBM.Data.Tools.db2vcxml
{
    /// <summary>
    /// One connection of the cache (the model's DB2ConnectionInfo): its key name, connection
    /// string, alias, provider, credentials and server platform.
    /// </summary>
    public class af
    {
        private string name, connString, alias, invariantName, password, userName;
        private DbPlatformName platform;

        public DbPlatformName a() { return platform; }
        public void a(DbPlatformName p) { platform = p; }
        public void a(string pwd) { password = pwd; }
        public void b(string dbAlias) { alias = dbAlias; }
        public void c(string connStr) { connString = connStr; }
        public string e() { return name; }
        public void f(string connName) { name = connName; }
        public void g(string user) { userName = user; }
        public void h(string invariant) { invariantName = invariant; }
        public string getConnString() { return connString; }

        internal string Alias { get { return alias; } }
        internal string InvariantName { get { return invariantName; } }
        internal string Password { get { return password; } }
        internal string UserName { get { return userName; } }
    }
}
