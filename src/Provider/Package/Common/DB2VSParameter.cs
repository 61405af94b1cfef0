/*
 * Parameter type fixed to the "IBM.Data.DB2" invariant name, otherwise the base behaviour.
 */
using Microsoft.VisualStudio.Data.AdoDotNet;

namespace IBM.Data.Tools.Provider.Package.Common
{
  public sealed class DB2VSParameter : AdoDotNetParameter
	{
		public DB2VSParameter() : base( "IBM.Data.DB2")
		{
		}
	}
}
