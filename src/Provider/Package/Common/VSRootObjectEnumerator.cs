/*
 * Object enumerator that adds nothing to its base class; its constructor is empty.
 */
using Microsoft.VisualStudio.Data.AdoDotNet;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Provider.Package.Common
{
  public sealed class VSRootObjectEnumerator : AdoDotNetObjectEnumerator
	{
		public VSRootObjectEnumerator()
		{

    }
  }
} 
