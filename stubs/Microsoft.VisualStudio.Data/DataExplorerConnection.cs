// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data): the connections listed
// in the IDE's data explorer and the manager that keeps them.
using System;
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Data
{
    public class DataExplorerConnection
    {
        public DataExplorerConnection(string displayName, DataConnection connection)
        {
            DisplayName = displayName;
            Connection = connection;
        }

        public string DisplayName { get; set; }

        public DataConnection Connection { get; }

        public Guid Provider
        {
            get { return Connection.Provider; }
        }
    }

    public class DataExplorerConnectionManager
    {
        private readonly List<DataExplorerConnection> connections;

        public DataExplorerConnectionManager(params DataExplorerConnection[] connections)
        {
            this.connections = new List<DataExplorerConnection>(connections);
        }

        public int Count
        {
            get { return connections.Count; }
        }

        public DataExplorerConnection FindConnection(string name)
        {
            return connections.Find(c => c.DisplayName == name);
        }

        /// <summary>
        /// The stub ignores encryptedString and compares the given string as it is; in the IDE that
        /// flag says whether connectionString is encrypted.
        /// </summary>
        public DataExplorerConnection FindConnection(Guid provider, string connectionString, bool encryptedString)
        {
            return connections.Find(c => c.Provider == provider
                && c.Connection.ConnectionSupport.ConnectionString == connectionString);
        }

        public DataExplorerConnection[] GetConnections()
        {
            return connections.ToArray();
        }

        public void RemoveConnection(DataExplorerConnection connection)
        {
            connections.Remove(connection);
        }
    }
}
