using System.Collections.Generic;
using System.Xml.XPath;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A view as its details XML gives it (TABSCHEMA, TABNAME, REMARKS), under the connection's DataConn; the
	/// scripts of the view provider are built from it (the view text itself is read from the server).
	/// </summary>
	public class View : Core, IView
	{
		public View(XPathNavigator details, Core parent) : base(parent)
		{
			SchemaName = Table.Value(details, "TABSCHEMA");
			m_name = Table.Value(details, "TABNAME");
			m_comment = Table.Value(details, "REMARKS");
		}

		public string SchemaName { get; set; }
		public string SQL => null;
		public string Checkoption => null;
		public List<ITrigger> ListOfTriggers => null;
		public List<IPrivilege> ListOfPrivileges => null;
	}
}
