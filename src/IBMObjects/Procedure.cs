using System.Collections.Generic;
using System.Xml.XPath;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A procedure as its details XML gives it (PROCSCHEMA, PROCNAME, SPECIFICNAME, ROUTINEMODULENAME), under the
	/// connection's DataConn; the scripts of the procedure provider are built from it.
	/// </summary>
	public class Procedure : Core, IProcedure
	{
		public Procedure(XPathNavigator details, Core parent) : base(parent)
		{
			SchemaName = Table.Value(details, "PROCSCHEMA");
			m_name = Table.Value(details, "PROCNAME");
			SpecificName = Table.Value(details, "SPECIFICNAME");
			ModuleName = Table.Value(details, "ROUTINEMODULENAME");
		}

		public string SchemaName { get; set; }
		public string SpecificName { get; }
		public string ModuleName { get; }
		public int IntDebugMode => 0;
		public List<IPrivilege> ListOfPrivileges => null;
	}

	/// <summary>
	/// A function as its details XML gives it (FUNCSCHEMA, FUNCNAME), under the connection's DataConn.
	/// </summary>
	public class Function : Core, IFunction
	{
		public Function(XPathNavigator details, Core parent) : base(parent)
		{
			SchemaName = Table.Value(details, "FUNCSCHEMA");
			m_name = Table.Value(details, "FUNCNAME");
		}

		public string SchemaName { get; set; }
	}
}
