using System ;
using IBM.Data.Tools.Extension.Common ;

namespace IBM.Data.Tools.Provider.Package.Common
{
	public sealed partial class VSHelperFncs
	{
		/// The tools folder is the folder of the package's registered Codebase.
		private static String GetToolsLocationFromPackageLocation()
		{
			return ExtensionUtil.ToolsLocation ;
		}
	}
}
