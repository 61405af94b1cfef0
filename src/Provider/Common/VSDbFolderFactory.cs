using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// VSDbFolderFactory.
	/// </summary>
	public class VSDbFolderFactory
	{
		/// <summary>
		/// Create a DbFolder using the name.
		/// </summary>
		/// <param name="vsConnection"></param>
		/// <param name="identifier"></param>
		/// <returns></returns>
		public static VSDbProviderObjectBase CreateDbFolder(VSConnection vsConnection, string identifier)
		{
			// the name of VSCache Element is in following apecific order.
			if(identifier.StartsWith("Table", true, null))
				return vsConnection.TablesFolderProvider;
			else if(identifier.StartsWith("View", true, null))
				return vsConnection.ViewsFolderProvider;
			else if(identifier.StartsWith("Column", true, null))
				return vsConnection.TablesFolderProvider;
			else if(identifier.StartsWith("Proc", true, null))
				return vsConnection.ProceduresFolderProvider;
			else if(identifier.StartsWith("Func", true, null))
				return vsConnection.FuncFolderProvider;

			// A name matching none of the prefixes yields null, which callers must handle.
			return null;
		}
	}
}
