using System;
using System.Data;
using System.Data.Common;
using IBM.Data.DB2;
using IBM.Data.Informix;
using System.Collections.Generic;

namespace IBM.Data.Tools.Provider.Common
{
    /// <summary>
    /// Discovery client base class.
    /// </summary>
    public class VSDiscovery
    {

        private DB2DataSourceEnumerator dataSourceEnumerator = null;
        private VSProvider vspv;
        private DataTable tableDataSources;

        /// <summary>
        /// Gets or sets the DataSoureEnumerator instnace.
        /// </summary>
        public DB2DataSourceEnumerator DbDataSourceEnumeratorInst 
        {
            get { return this.dataSourceEnumerator; }
            set { this.dataSourceEnumerator = value; }
        }

        /// <summary>
        /// Gets or sets a reference to the parent VSProvider object.
        /// </summary>
        public VSProvider VsProviderInst
        {
            get { return vspv; }
            set { vspv = value; }
        }

        /// <summary>
        /// Gets or sets a reference to the DataSource Table, which is the result of the DataSource enumeration.
        /// </summary>
        public DataTable DbDataSourcesTable
        {
            get { return tableDataSources; }
            set { tableDataSources = value; }
        }
        
        /// <summary>
        /// Constructor. Requires an VSProvider reference to be passed in.
        /// </summary>
        public VSDiscovery( VSProvider vsProvider )
        {
            // A null provider is rejected up front with ArgumentException, so subclasses can rely
            // on it.
            if ( vsProvider == null )
                throw new ArgumentException( "VSDiscovery" );
            else
                vspv = vsProvider;

            // Create the datasource enumerator
            DbDataSourceEnumeratorInst = DB2DataSourceEnumerator.Instance;
            
            if ( DbDataSourceEnumeratorInst == null )
                throw new VSDiscoveryException( "VSDiscovery: DataSource enumerator is null" );
        }

        /// <summary>
        /// Returns a list of discovered objects in string format. To be overridden by subclasses to be object specific.
        /// </summary>
        public virtual List<string> GetDiscoveredObject() 
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns a data set of discovered objects. To be overridden by subclasses to be object specific.
        /// </summary>
        public virtual DataSet GetDiscoveredObjectDataSet()
        {
            throw new System.NotImplementedException();
        }


    }

    /// <summary>
    /// Discovery client that returns a list of available instances.
    /// </summary>
    public class VSDiscoveryServers : VSDiscovery
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public VSDiscoveryServers(VSProvider vsProvider) : base(vsProvider) { }

        /// <summary>
        /// Overridden from the base class. Returns a list of string names for the instances discovered.
        /// </summary>
        public override List<string> GetDiscoveredObject()
        {
            List<string> listServers = null;

            // The enumerated table is fetched once and reused on later calls. Setting
            // DbDataSourcesTable to null forces a new network enumeration.
            if (DbDataSourcesTable == null)
                DbDataSourcesTable = (DataTable)((DbDataSourceEnumerator)DbDataSourceEnumeratorInst).GetDataSources();

            if (DbDataSourcesTable != null)
            {
                try
                {   
                    listServers = new List<string>();

                    foreach (DataRow dataRow in DbDataSourcesTable.Rows)
                    {
                        // Each row must have a ServerName column. A missing column throws and is
                        // wrapped in VSDiscoveryException. Names are taken as they are, without a
                        // port.
                        listServers.Add(dataRow["ServerName"].ToString());
                    }
                }
                catch (Exception e)
                {
                    throw new VSDiscoveryException("GetServers failed", e);
                }
            }
            else
                throw new VSDiscoveryException("GetServers: DataTable for enumeration is null");
            
            if ( listServers == null )
                throw new VSDiscoveryException("GetServers returned null");

            return listServers;
        }

        /// <summary>
        /// Overridden from the base class. Returns a data set of instances discovered.
        /// </summary>
        public override DataSet GetDiscoveredObjectDataSet()
        {
            DataSet discoveryDataSet = new System.Data.DataSet();

            if (DbDataSourcesTable == null)
                DbDataSourcesTable = (DataTable)((DbDataSourceEnumerator)DbDataSourceEnumeratorInst).GetDataSources();

            if (DbDataSourcesTable != null)
            {
                // The name must be DISCOVERY because parseCacheObj selects the row elements by
                // this name in the XML.
                DbDataSourcesTable.TableName = "DISCOVERY";

                // A DataTable can belong to only one DataSet, so a table that already has one is
                // used through its own set instead of being added again.
                if (DbDataSourcesTable.DataSet == null)
                {
                    discoveryDataSet.Tables.Add(DbDataSourcesTable);
                }
                else
                    discoveryDataSet = DbDataSourcesTable.DataSet;
            }
            else
                throw new VSDiscoveryException("GetServers: DataTable for enumeration is null");

            // The raw discovery XML is stored under SERVERS before parsing, so the cached setting
            // keeps every enumerated column, not only server:port.
            VSCache.Model.setToolsSetting("SERVERS", discoveryDataSet.GetXml());
            discoveryDataSet = this.parseCacheObj(discoveryDataSet.GetXml());

            return discoveryDataSet;
        }

        /// <summary>
        /// Builds a single-column ServerName table from discovery XML. Rows with no ServerName
        /// element or with an empty name are skipped.
        /// </summary>
        internal DataSet parseCacheObj(String xmlStr)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(xmlStr);
            string xpath = "DISCOVERY";
            System.Xml.XmlNodeList nodes = doc.DocumentElement.SelectNodes(xpath);

            System.Data.DataTable dstable = new System.Data.DataTable("RootTable");
            System.Data.DataColumnCollection columns = dstable.Columns;
            
            columns.Add(new System.Data.DataColumn("ServerName", typeof(String))); 

                foreach(System.Xml.XmlNode node in nodes)
                {
                    string data = string.Empty;
                    System.Xml.XmlNode svrNode = node.SelectSingleNode("ServerName");
                    if (svrNode == null)
                        continue;
	                data = svrNode.InnerText;
                    string port = String.Empty;
	
                    if (data != null && data.Length > 0)
                    {
                        System.Xml.XmlNode svrPort = node.SelectSingleNode("ServiceName");

                        if (svrPort != null)
                        {
		                    port = svrPort.InnerText;
	                    }

                        // A missing or empty ServiceName falls back to 50000. For example, host1
                        // without a ServiceName becomes host1:50000.
                        if (port == null || port.Length == 0)
                        {
                            port = "50000";
                        }

       	                System.Data.DataRow nextrow = dstable.NewRow();
                        // ServiceName is joined as it is written, so a non-numeric service name
                        // also ends up after the colon.
                        nextrow["ServerName"] = data + ":" + port;
       
		                dstable.Rows.Add(nextrow);
                        // Marks the row unchanged, so the returned table shows no pending
                        // additions.
                        nextrow.AcceptChanges();
                    }
                }

            System.Data.DataSet tempDs = new System.Data.DataSet();
            tempDs.Tables.Add(dstable);
            return tempDs;
        }

    }

    /// <summary>
    /// The default discovery class.
    /// </summary>
    public class VSDiscoveryServersDefault : VSDiscoveryServers
    {
        public VSDiscoveryServersDefault(VSProvider vsProvider) : base(vsProvider) { }
    }
}
