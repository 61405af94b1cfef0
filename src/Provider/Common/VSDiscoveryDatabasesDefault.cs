/*
 * Subclasses VSDiscoveryDatabases unchanged, only forwarding the provider to the base constructor.
 */
namespace IBM.Data.Tools.Provider.Common
{
	public class VSDiscoveryDatabasesDefault : VSDiscoveryDatabases
	{

		public VSDiscoveryDatabasesDefault(VSProvider vsProvider)
			: base(vsProvider)
		{
		}

	}
}
