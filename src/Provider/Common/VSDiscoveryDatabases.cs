/*
 * Lists the databases found by data-source discovery, either by server name alone or for a server
 * reached with a port and credentials. The list and DataSet methods all read rows from the base
 * class's shared DbDataSourcesTable. The single-argument overloads fill that table from the
 * enumerator once and then reuse it, while the port and credential overloads fetch it again on
 * every call. The DataSet methods rename the table DISCOVERY and store its XML in the tools
 * settings cache. They then pass that XML to PostProcessDataSet, which builds a one-column table
 * of database names for one server:port or, when no server is given, of local aliases.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Security;
using IBM.Data.Tools.VSCache;
using IBM.Data.Tools.db2vcxml;
using System.Xml;

namespace IBM.Data.Tools.Provider.Common
{
	public class VSDiscoveryDatabases : VSDiscovery
	{
		public VSDiscoveryDatabases(VSProvider vsProvider)
			: base(vsProvider)
		{
		}

		/// <summary>
		/// GetDatabases
		/// </summary>
		/// <param name="serverName">String</param>
		/// <returns>List of String</returns>
		public virtual List<String> GetDiscoveredObject(String serverName)
		{
			List<String> databases = null;

			// Null and empty server names are rejected with ArgumentException before any
			// enumeration takes place.
			if (serverName == null)
			{
				throw new ArgumentException("GetDatabases");
			}
			if (serverName.Length == 0)
			{
				throw new ArgumentException("GetDatabases");
			}
			// The enumerator is queried only while the shared table is still null, so later calls
			// reuse the rows from the first enumeration instead of refreshing them.
			if (DbDataSourcesTable == null)
			{
				DbDataSourcesTable = ((DbDataSourceEnumerator)DbDataSourceEnumeratorInst).GetDataSources();
			}
			if (DbDataSourcesTable == null)
			{
				throw new VSDiscoveryException("GetDatabases: DataTable for enumeration is null");
			}
			try
			{
				databases = new List<String>();
				foreach (DataRow row in DbDataSourcesTable.Rows)
				{
					// Only the databases of the given server are returned; the server name is
					// compared without regard to case.
					if (String.Compare(row["serverName"].ToString(), serverName, true) == 0)
						databases.Add(row["DatabaseName"].ToString());
				}
			}
			catch (Exception e)
			{
				// Any failure while reading rows, such as a missing serverName or DatabaseName
				// column, is wrapped in a VSDiscoveryException that carries the server name.
				throw new VSDiscoveryException("GetDatabases failed: serverName:" + serverName, e);
			}
			if (databases == null)
			{
				throw new VSDiscoveryException("GetDatabases failed: serverName:" + serverName);
			}
			return (databases);
		}


		/// <summary>
		/// GetDatabases
		/// </summary>
		/// <param name="serverName">String</param>
		/// <returns>DataSet</returns>
		public virtual DataSet GetDiscoveredObjectDataSet(String serverName)
		{
			DataSet dsDiscovery = null;

			if (DbDataSourcesTable == null)
			{
				DbDataSourcesTable = ((DbDataSourceEnumerator)DbDataSourceEnumeratorInst).GetDataSources();
			}
			if (DbDataSourcesTable != null)
			{
				dsDiscovery = new DataSet();
				// DISCOVERY becomes the element name of each row in GetXml, and PostProcessDataSet
				// selects rows by that name.
				DbDataSourcesTable.TableName = "DISCOVERY";
				// A DataTable can belong to only one DataSet, so a table that already has one is
				// used through its own set.
				if (DbDataSourcesTable.DataSet == null)
				{
					dsDiscovery.Tables.Add(DbDataSourcesTable);
				}
				else
					dsDiscovery = DbDataSourcesTable.DataSet;
			}
			else
			{
				throw new VSDiscoveryException("GetDatabases: DataTable for enumeration is null");
			}

			//  store  dataset 
			Model.setToolsSetting("SERVERS", dsDiscovery.GetXml());

			//process DataSet and return filtered out data.
			dsDiscovery = PostProcessDataSet(dsDiscovery.GetXml(), serverName);

			// The result holds only the filtered RootTable, not the enumerated rows; an empty
			// serverName yields the local alias list.
			return dsDiscovery;
		}


		/// <summary>
		/// GetDatabases
		/// </summary>
		/// <param name="serverName">String</param>
		/// <returns>List of String</returns>
		public virtual List<String> GetDiscoveredObject(String serverName, String port, String username, String password)
		{
			List<String> databases = null;

			if (serverName == null)
			{
				throw new ArgumentException("GetDatabases");
			}
			if (serverName.Length == 0)
			{
				throw new ArgumentException("GetDatabases");
			}
			// This overload fetches again with the given port and credentials, replacing the
			// shared table that the single-argument overloads reuse.
			DbDataSourcesTable = DbDataSourceEnumeratorInst.GetDataSources(serverName, port, username, password);
			if (DbDataSourcesTable == null)
			{
				throw new VSDiscoveryException("GetDatabases: DataTable for enumeration is null");
			}
			try
			{
				databases = new List<String>();
				foreach (DataRow row in DbDataSourcesTable.Rows)
				{
					// Every returned row is added; unlike the single-argument overload, no server
					// name comparison is made here.
					databases.Add(row["DatabaseName"].ToString());
				}
			}
			catch (Exception e)
			{
				throw new VSDiscoveryException("GetDatabases failed: serverName:" + serverName, e);
			}
			if (databases == null)
			{
				throw new VSDiscoveryException("GetDatabases failed: serverName:" + serverName);
			}
			return (databases);
		}

		/// <summary>
		/// GetDatabases
		/// </summary>
		/// <param name="serverName">String</param>
		/// <returns>DataSet</returns>
		public virtual DataSet GetDiscoveredObjectDataSet(String serverName, String port, String username, String password)
		{
			DataSet dsDiscovery = null;

			DbDataSourcesTable = DbDataSourceEnumeratorInst.GetDataSources(serverName, port, username, password);

			if (DbDataSourcesTable != null)
			{
				dsDiscovery = new DataSet();
				DbDataSourcesTable.TableName = "DISCOVERY";
				if (DbDataSourcesTable.DataSet == null)
				{
					dsDiscovery.Tables.Add(DbDataSourcesTable);
				}
				else
					dsDiscovery = DbDataSourcesTable.DataSet;
			}

			else
			{
				throw new VSDiscoveryException("GetDatabases: DataTable for enumeration is null");
			}

			// Cache errors are swallowed by the empty catch below, so the filtered result is still
			// returned if saving fails.
			try
			{

				//new cache settings
				XmlDocument xmlDoc;
				XmlDocument xmlDocDiscovery;
				XmlNode xmlNodeRoot;
				XmlNode xmlNodeServers;
				XmlNode xmlNodeToolsSettingsNode;


				//Get the node for  servers
				string xpath = CacheElem.PROVIDER.ToString() + "S/ToolsSettings/SERVERS";


				// The path is relative to the document node, so its first step is the root element
				// name built from CacheElem.PROVIDER plus "S".
				XmlNode xmlNode = CacheUtil.domInstance.SelectSingleNode(xpath);
				if (xmlNode == null)
				{
					// When SERVERS is absent, ToolsSettings is looked up and created under the
					// root element if it is missing, and then a new SERVERS element is added
					// beneath it.
					xmlNode = CacheUtil.domInstance.SelectSingleNode(CacheElem.PROVIDER.ToString() + "S/ToolsSettings");
					if (xmlNode == null)
					{
						xmlNodeToolsSettingsNode = CacheUtil.domInstance.CreateElement("ToolsSettings");
						CacheUtil.domInstance.DocumentElement.AppendChild(xmlNodeToolsSettingsNode);
						xmlNode = xmlNodeToolsSettingsNode;
					}

					if (xmlNode != null)
					{
						xmlNodeServers = CacheUtil.domInstance.CreateElement("SERVERS");
						xmlNode.AppendChild(xmlNodeServers);
						xmlNode = xmlNodeServers;

						// Setting InnerText afterwards replaces the NewDataSet child just
						// appended, so SERVERS ends up holding the DataSet XML as escaped text.
						xmlNodeRoot = CacheUtil.domInstance.CreateElement("NewDataSet");
						xmlNode.AppendChild(xmlNodeRoot);

						// store the discovered servers into cache
						xmlNode.InnerText = dsDiscovery.GetXml().ToString();
					}
				}
				else
				{
					//Load server data into the domain
					xmlDoc = new XmlDocument();
					// An existing SERVERS node holds earlier DataSet XML as text, so that text is
					// parsed into its own document before the new rows are merged in.
					xmlDoc.LoadXml(xmlNode.InnerText);

					//Look for servers node
					xmlNodeRoot = xmlDoc.SelectSingleNode("NewDataSet");

					if (xmlNodeRoot != null)
					{
						xmlDocDiscovery = new XmlDocument();
						xmlDocDiscovery.LoadXml(dsDiscovery.GetXml());
						// Each new DISCOVERY element is imported and appended to the stored
						// NewDataSet, so repeated discoveries accumulate, duplicates included, and
						// the cached text is rewritten after each append.
						foreach (XmlNode node in xmlDocDiscovery.DocumentElement.SelectNodes("DISCOVERY"))
						{
							xmlNodeRoot.AppendChild(xmlDoc.ImportNode(node, true));
							// store this servername element into cache
							xmlNode.InnerText = xmlNodeRoot.OuterXml.ToString();
						}
					}
				}
			}
			catch
			{
			}

			// The filter key joins server and port with a colon; for example, "host1" and "50001"
			// give "host1:50001", which is compared below with ServerName:ServiceName.
			dsDiscovery = PostProcessDataSet(dsDiscovery.GetXml(), serverName + ":" + port);

			return (dsDiscovery);
		}


		/// <summary>
		///  This method post processes the dataset retrieved from service level
		///  and filters out the databases of the given server (server:port).
		///  Without a server name only the local databases are returned.
		/// </summary>
		/// <param name="datasetXml"></param>
		/// <param name="serverName"></param>
		/// <returns></returns>
		internal DataSet PostProcessDataSet(String datasetXml, String serverName)
		{
			XmlDocument xmlDocument;
			XmlNodeList xmlNodeList;
			DataTable dataTable;
			DataSet dataSet;
			DataColumnCollection columns;
			bool localOnly;


			// Only DISCOVERY children of the root element are read, matching the table name set
			// before GetXml.
			String sXpath = "DISCOVERY";

			xmlDocument = new XmlDocument();

			xmlDocument.LoadXml(datasetXml);
			xmlNodeList = xmlDocument.DocumentElement.SelectNodes(sXpath);

			dataTable = new DataTable("RootTable");

			columns = dataTable.Columns;
			columns.Add(new DataColumn("DbName", typeof(string)));
			localOnly = false;

			// A null or empty serverName switches to local mode, where entries are kept by
			// location rather than by server:port.
			if ((serverName == null) || (serverName.Length == 0))
			{
				localOnly = true;
			}

			foreach (XmlNode discoveryNode in xmlNodeList)
			{
				XmlNode dbNameNode = null;
				XmlNode dbLocNode = null;
				XmlNode serverNameNode = null;
				XmlNode serviceNameNode = null;
				XmlNode dbAliasNode = null;
				String dbName = null;
				String serverNodeInnerText = null;
				String serviceNodeInnerText = null;

				dbNameNode = discoveryNode.SelectSingleNode("DatabaseName");
				// Entries without a nonempty DatabaseName are skipped in both modes.
				if (dbNameNode == null)
				{
					continue;
				}
				dbName = dbNameNode.InnerText;
				if ((dbName == null) || (dbName.Length == 0))
				{
					continue;
				}

				serverNameNode = discoveryNode.SelectSingleNode("ServerName");

				if (localOnly)
				{
					// Only local databases are listed when no server is given
					dbLocNode = discoveryNode.SelectSingleNode("DatabaseLocation");
					// In local mode an entry is kept when its location is LOCAL or its ServerName
					// is missing, empty, or exactly "LOCALHOST" (case-sensitive); any other server
					// name skips it.
					if ((dbLocNode != null) && (dbLocNode.InnerText == "LOCAL"))
					{
					}
					else if (serverNameNode == null)
					{
					}
					else if (serverNameNode.InnerText.Length <= 0)
					{
					}
					else if (!serverNameNode.InnerText.Equals("LOCALHOST"))
					{
						continue;
					}

					// Local entries are listed by DatabaseAlias instead of DatabaseName and are
					// skipped when the alias is missing or empty.
					dbAliasNode = discoveryNode.SelectSingleNode("DatabaseAlias");
					if ((dbAliasNode == null) || (dbAliasNode.InnerText == null) || (dbAliasNode.InnerText.Length == 0))
					{
						continue;
					}

					DataRow aliasRow = dataTable.NewRow();
					aliasRow["DbName"] = dbAliasNode.InnerText;
					dataTable.Rows.Add(aliasRow);
					// AcceptChanges marks the row Unchanged, so the returned table reports no
					// pending changes.
					aliasRow.AcceptChanges();
					continue;
				}

				if (serverNameNode == null)
				{
					continue;
				}
				serverNodeInnerText = serverNameNode.InnerText;
				if ((serverNodeInnerText == null) || (serverNodeInnerText.Length == 0))
				{
					continue;
				}

				serviceNameNode = discoveryNode.SelectSingleNode("ServiceName");
				// A missing or empty ServiceName defaults to 50000; for example, an entry with
				// ServerName "db1" and no service matches the key "db1:50000", compared without
				// regard to case.
				serviceNodeInnerText = "50000";

				if (serviceNameNode != null)
				{
					serviceNodeInnerText = serviceNameNode.InnerText;
					if ((serviceNodeInnerText == null) || (serviceNodeInnerText.Length == 0))
					{
						serviceNodeInnerText = "50000";
					}
				}

				if (String.Compare(serverNodeInnerText + ":" + serviceNodeInnerText, serverName, true) != 0)
				{
					continue;
				}

				DataRow dataRow = dataTable.NewRow();
				dataRow["DbName"] = dbName;
				dataTable.Rows.Add(dataRow);
				dataRow.AcceptChanges();
			}
			// The returned set holds a single RootTable with one DbName column, and duplicate
			// names are not removed.
			dataSet = new DataSet();
			dataSet.Tables.Add(dataTable);

			return dataSet;
		}
	}
}
