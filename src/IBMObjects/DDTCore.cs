using System;
using System.Collections;
using System.Xml;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// core functionality for Design Objects.
	/// </summary>
	/// 
	[System.Xml.Serialization.XmlRootAttribute("IBMObject", IsNullable= false)]
	public class Core : ICore
    {
        public Core(){}

        /// <summary>
        /// Reports whether this object differs from orig by Name or Comment. A null orig counts as
        /// unchanged, and a null Comment on one side matches an empty Comment on the other.
        /// </summary>
        public virtual bool IsDirty(Core orig)
        {
            if( orig == null)
                return false;
            // Name is compared case-sensitively, and this object's Name must not be null here.
            if( Name.Equals(orig.Name) == false )
                return true;
            // These three checks treat null and "" as equal, so a null Comment against "" is not
            // reported as a change.
            if( Comment == null && orig.Comment == null )
                return false;
            if( Comment == null && orig.Comment.Length == 0 )
                return false;
            if( orig.Comment == null && Comment.Length == 0 )
                return false;
            // Reached only when this Comment is non-null or orig.Comment is non-empty. For
            // example, "" against "x" returns true.
            if( String.Equals(Comment, orig.Comment) == false )
                return true;

            return false;
        }


		#region constructors

		/// <summary>
		/// class c'tor, initializes with parent object
		/// </summary>
		/// <param name="parent"></param>
		public Core(Core parent) { Parent = parent; }

		#endregion

		#region public methods

		/// <summary>
		/// Make a copy of the Core object
		/// </summary>
		/// <returns></returns>
        public virtual Core Clone()
        {
            // MemberwiseClone is shallow, so the clone shares string fields with the source and
            // gets its own Parent only through the recursive clone below.
            Core newCore = this.MemberwiseClone() as Core;
            if (Parent != null)
            {
                // Cloning walks up the whole parent chain, so each Clone call also copies every
                // ancestor.
                newCore.Parent = Parent.Clone();
            }
            return newCore;
        }

        /// <summary>
        /// Generates a chunk of XML representation of the object.
        /// </summary>
        /// <returns></returns>
        public virtual string GetXML()
        {
            throw new NotImplementedException("IBM.Data.Tools.IBMObjects.Core.GetXML not implemented");
        }

		/// <summary>
		/// Set the property of the object from incomming xml string.
		/// </summary>
		public virtual void SetXML(string xml)
		{
			throw new NotImplementedException("IBM.Data.Tools.IBMObjects.Core.SetXML not implemented");
		}

		#endregion

		#region public properties

		/// <summary>
		/// Get/Set property indicates the object's parent object.
		/// </summary>
		public Core Parent
		{
			get 
			{
				return parent;
			}
			set 
			{
				parent = value;
			}
		}
  
		/// <summary>
		/// Get/Set the Name property of the object.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="string")]
		public virtual string Name 
		{
			get 
			{
				return m_name;
			}
			set 
			{
				m_name = value;
			}
		}

		/// <summary>
		/// Get/Set the Comment of the object.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="string")]
		public virtual string Comment 
		{
			get 
			{ 
				// The getter cleans m_comment in place as well as returning it, so a read can
				// change the stored value.
				UIUtilities.CleanupSpecialChars(ref m_comment);
				return m_comment; 
			}
			set 
			{
				m_comment = value; 
				// Cleaning runs after the assignment, so the stored comment is always the cleaned
				// form.
				UIUtilities.CleanupSpecialChars(ref m_comment);
			}
		}

		#endregion
    
		#region public and protected members

		private Core parent;
		protected string m_name, m_comment;

		/// <summary>
		/// Checks if search object exists in sorted list
		/// </summary>
		/// <param name="list">Sorted list whose value indexed list will be validated for
		/// search text match</param>
		/// <param name="searchObj">Search object</param>
		/// <param name="matchKey">Found keyed list element</param>
		/// <returns>true/false</returns>
		public static bool ContainsMatch(SortedList list, object searchObj, out int matchKey)
		{
            Core searchName;
            string searchText;
            IEnumerator enumerator;
            Core coreObj;
            bool found = false;
            matchKey = -1;
            try
            {
                // A null search object gives false and leaves matchKey at -1.
                if (searchObj == null)
                    return false;
                searchName = searchObj as Core;
                searchText = "";
                if (searchName != null)
                    searchText = searchName.Name;
                else
                    searchText = searchObj.ToString();
                enumerator = list.Keys.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    coreObj = list[enumerator.Current] as Core;
                    if (coreObj == null)
                        continue;
                    if (String.Compare(searchText.ToUpper(), coreObj.Name.ToUpper(), false) == 0)
                    {
                        // The key must convert to an int; a key that does not makes Convert throw,
                        // which lands in the catch below.
                        matchKey = System.Convert.ToInt32(enumerator.Current);
                        found = true;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure shows a message box and returns false, so callers cannot tell a
                // failure from "not found".
                System.Windows.Forms.MessageBox.Show("In ContainsMatch: " + e.Message);
                return false;
            }

            return found;
            
		}

        /// <summary>
        /// Static property StatementSeparator returns the configured script statement
        /// separator, or "@" when none is configured
        /// </summary>
        public static string StatementSeparator
        {
            get
            {
                string sep;
                // Uses the configured separator when the call reports success; otherwise the
                // default is "@".
                if (IBM.Data.Tools.db2vcxml.UserOptions.getStatementSeparator(out sep))
                    return sep;

                return "@";
            }
        }

        /// <summary>
        /// Creates an element with no namespace and adds it under nodeToAppend, or under the
        /// document root when nodeToAppend is null. The second case needs a document that already
        /// has a root element.
        /// </summary>
        public XmlNode createAndAppendNode(XmlDocument doc, string nodeTagName, XmlNode nodeToAppend)
        {
            XmlNode newNode = doc.CreateNode(XmlNodeType.Element, nodeTagName, "");

            if (nodeToAppend != null)
            {
                nodeToAppend.AppendChild(newNode);
            }
            else
            {
                // Throws NullReferenceException if doc has no DocumentElement.
                doc.DocumentElement.AppendChild(newNode);
            }

            return newNode;
        }

       #endregion

    //Enums in core
        public enum DesignerOpenMode{
            ALTER = 0,
            CLONE = 1
        }
    }


	/// <summary>
	/// class DataConnections is a collection of DataConn objects, serializable to XML.
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute("DATACONNECTIONS", IsNullable=false)]
	public class DataConnections 
	{
		/// <summary>
		/// Collection of the DataConn(ection)s.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("DATACONNECTION")]
		public DataConn[] DataConnection;
	}

	/// <summary>
	/// class DataConn provides the DataConn - DataConnection (per server edition) object. 
	/// It is serializable to DataConnections.XML file
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute("DATACONNECTION", IsNullable=false)]
	public class DataConn : Core
	{

		private string connString, invariantName;
		private string connName, dbAliasName, etype, serverVersion;
		private string dbPlatformName, dbPlatformVersion;
		private Provider.Common.VSConnection vsConnInst;
		private string serverName, userName;
		private string passWord;
		private string serverTypeVersionStr;
		private bool refreshOnLoad;

		/// <summary>
		/// DataConn c'tor - takes VSConnection, serverPlatform and
		/// serverVersion as arguments.
		/// </summary>
		protected DataConn(Provider.Common.VSConnection vsConn, string serverPlatform,
			string serverVersion)
		{
			// Every argument must be present and non-empty; the connection string is read from
			// vsConn below.
			if(vsConn == null || serverPlatform == null ||
				serverVersion == null || serverPlatform.Length == 0 ||
				serverVersion.Length == 0 )
				throw new ArgumentException("DataConn(VSConnection vsConn, string serverPlatform,string serverVersion");
			this.vsConnInst = vsConn;

			// The setting order matters: userName starts as the provider default and is replaced
			// only by a non-empty user ID from the connection string.
			this.ConnString = vsConn.DbConnectionInst.ConnectionString;
			this.etype = serverPlatform;
			this.serverVersion = serverVersion;
			this.DbPlatformName = serverPlatform;
			this.DbPlatformVersion = serverVersion;
			this.invariantName = vsConn.VsProviderInst.ExtensionName;
			this.userName = vsConn.DefaultUserID;

			// The generic DbConnectionStringBuilder parses the keys, so the provider-specific
			// property names are looked up as plain keys.
			System.Data.Common.DbConnectionStringBuilder builder = new System.Data.Common.DbConnectionStringBuilder();
			builder.ConnectionString = vsConn.DbConnectionInst.ConnectionString;
			try
			{
				if( builder.ContainsKey( vsConn.VsProviderInst.DatabaseProperty ) )
				{
					if( builder[ vsConn.VsProviderInst.DatabaseProperty ] != null )
						this.dbAliasName = ( string )builder[ vsConn.VsProviderInst.DatabaseProperty ];
				}
				// Missing or unreadable password, server and user entries are ignored one at a
				// time, so one bad key does not stop the others.
				try
				{
					if( builder.ContainsKey( vsConn.VsProviderInst.PasswordProperty ) )
					{
						if( builder[ vsConn.VsProviderInst.PasswordProperty ] != null )
							this.passWord = ( string )builder[ vsConn.VsProviderInst.PasswordProperty ];
					}
				}
				catch{}
				try
				{
					if( builder.ContainsKey( "Server" ) )
					{
						if( builder[ "Server" ] != null )
							this.serverName = ( string )builder[ "Server" ];
					}
				}
				catch{}
				try
				{
					if( builder.ContainsKey( vsConn.VsProviderInst.UserIDProperty ) )
					{
						if( builder[ vsConn.VsProviderInst.UserIDProperty ] != null )
						{
							if( builder[ vsConn.VsProviderInst.UserIDProperty ].ToString().Length != 0 )
							this.userName = ( string )builder[ vsConn.VsProviderInst.UserIDProperty ];
						}
					}
				}
				catch{}
				// Builds a display name such as "USER@SAMPLE [zOS 9]" from the user, alias,
				// platform and version. Missing parts show as empty.
				this.connName = this.userName + "@" + this.dbAliasName + " [" + this.etype + " " + this.serverVersion + "]";
			}
			catch(Exception e) 
			{
				throw new Provider.Common.DataConnException("DatConn: Could not parse connection String", e);
			}
		}

		/// <summary>
		/// Parameterless constructor needed by XmlSerializer.
		/// </summary>
		public DataConn() {}

		public DataConn(string connName, string dbPlatformName, string dbPlatformVersion, 
			string connStr, string invariantName)
		{
			// Every argument must be a non-empty string. userName, dbAliasName and passWord stay
			// null on this path.
			if(connName == null || connName.Length == 0 ||
				dbPlatformName == null || dbPlatformName.Length == 0 ||
				dbPlatformVersion == null || dbPlatformVersion.Length == 0 ||
				connStr == null || connStr.Length == 0 ||
				invariantName == null || invariantName.Length == 0)
				throw new ArgumentException("DataConn");

			// etype and serverVersion are filled with the same values as DbPlatformName and
			// DbPlatformVersion, so ServerPlatform and ServerVersion match them until one of them
			// is changed.
			this.etype = dbPlatformName;
			this.serverVersion = dbPlatformVersion;
			this.dbPlatformName = dbPlatformName;
			this.dbPlatformVersion = dbPlatformVersion;
			this.invariantName = invariantName;
			this.connString = connStr;
			this.connName = connName;
		}

		/// <summary>
		/// Initializes the given connection with this object's connection string.
		/// </summary>
		/// <param name="dbConnection"></param>
		public virtual void InitializeDbConnection(ref System.Data.Common.DbConnection dbConnection)
		{
			dbConnection.ConnectionString = ConnString;
		}

		/// <summary>
		/// Initializes the given modeler connection from this object's
		/// connection properties.
		/// </summary>
		/// <param name="modelConn"></param>
		public virtual void InitializeModelConnection(ref IBM.Data.Tools.db2vcxml.DB2ConnectionInfo modelConn)
		{
			// modelConn must not be null; the fields are copied in the order shown.
			if(modelConn == null)
				throw new System.ArgumentException("InitializeModelConnection");
			modelConn.setName(ConnectionName);
			modelConn.setConnString(ConnString);
			modelConn.setAlias(DatabaseAliasName);
			modelConn.setInvariantName(InvariantName);
			modelConn.setPassword(Password);
			modelConn.setUserName(UserName);
		}

		/// <summary>
		/// Read-only object property that returns formatted String built 
		/// from the combination of ServerType (iSeries/zOS) and ServerVersion.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public virtual string ServerTypeVersionStr 
		{
			get
			{
				// The value is built once, on first read, and then cached. Later changes to
				// ServerPlatform or ServerVersion do not update it.
				if( serverTypeVersionStr == null || serverTypeVersionStr.Length == 0 )
					this.serverTypeVersionStr = etype + "_" + serverVersion;
				return this.serverTypeVersionStr;
			}
		}

		/// <summary>
		/// Get/Set this object's VSConnection instance
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public Provider.Common.VSConnection VsConnInst { get{return vsConnInst;} set{vsConnInst=value;} }

		/// <summary>
		/// Get/Set the right db Alias name
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("DBALIAS")]
		public string DatabaseAliasName {get{return dbAliasName;} set{ dbAliasName=value;} }

		/// <summary>
		/// Get/Set the server name
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string ServerName {get{return serverName;} set{ serverName=value;} }

		/// <summary>
		/// Get/Set connect db version the Application was designed against.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("DBPLATFORMVERSION")]
		public virtual string DbPlatformVersion
		{
			get{return dbPlatformVersion;}
			set{dbPlatformVersion=value;}
		}

		/// <summary>
		/// Get/Set the same property with database mgt platform name
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("DBPLATFORMNAME")]
		public virtual string DbPlatformName {get{return dbPlatformName;} set{ dbPlatformName=value;} }

		/// <summary>
		/// Get/Set the same property with server version 
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("ServerVersion")]
		public string ServerVersion {get{return serverVersion;} set{ serverVersion=value;} }

		/// <summary>
		/// Get/Set the same property with server platform information.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("ServerPlatform")]
		public string ServerPlatform {get{return etype;} set{ etype=value; } }

		/// <summary>
		/// Get/Set the same property with connection name information.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("DBCONNNAME")]
		public string ConnectionName {get{return connName;} set{ connName=value; } }

		/// <summary>
		/// Get/Set the same property with datasource type.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("DBTYPE")]
		public string InvariantName {get{return invariantName;} set{ invariantName=value; } }

		/// <summary>
		/// Get/Set the same property with refreshOnLoad flag.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(DataType="boolean")]
		public bool RefreshOnLoad {get{return refreshOnLoad;} set{ refreshOnLoad=value; } }

        /// <summary>
        /// The user name is written to XML as DBUSER, while Password has no attribute and is left
        /// out of the XML.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("DBUSER")]
        public string UserName { get { return userName; } set { userName = value; } }
        
        [System.Xml.Serialization.XmlIgnore]
		public string Password
		{
			get	{ return passWord;}
            set { passWord = value; }
		}

		/// <summary>
		/// Get/Set the same property with database connection string information.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("DBCONNSTRING")]
		public string ConnString {get{return connString;} set{ connString=value;} }
	}
}
