/*
 * Builds data readers for Server Explorer enumeration requests. EnumerateObjects takes the site's
 * connection under a lock and wraps it in a VSConnection from the provider registered under the
 * connection's invariant name. It asks MExtensionFactory first. If that yields null, it tries a
 * specialized object provider chosen by name prefix, then the base enumerator. Any exception is
 * shown in a message box instead of propagating.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;

using IBM.Data.DB2;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.ModelExtension.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// VSEnumerator.
	/// </summary>
	public sealed class VSEnumerator: AdoDotNetObjectEnumerator 
	{       
		/// <summary>
		/// Constructor for VSEnumerator .
		/// </summary>
		public VSEnumerator():base()
		{
		}

		/// <summary>
		/// EnumerateObjects.
		/// </summary>
		/// <param name="typeName"></param>
		/// <param name="items"></param>
		/// <param name="restrictions"></param>
		/// <param name="sort"></param>
		/// <param name="parameters"></param>
		/// <returns></returns>
		public override DataReader EnumerateObjects( 
									string typeName, 
									object[] items, 
									object[] restrictions,
									string sort, 
									object[] parameters)
		{
			// Remains null if there is no connection, no branch produces a reader, or an exception
			// occurs, and the method then returns null.
			DataReader retVal           = null;
			VSConnection vsConnectionInst = null;
			DbConnection vsmssql        = null;
			
			// special parameters
			if (parameters == null
				|| parameters.Length == 0
				|| parameters[0] == null
				|| parameters[0].ToString() == null
				|| parameters[0].ToString().Length == 0)
				throw new ArgumentException("Invalid arguments to Enumerate");

			try
			{
				// Without a site connection the method skips all work and returns null.
				if (base.Connection != null)
				{
					// The lock taken here is released in the finally block, so it is held only
					// during this enumeration.
					vsmssql = base.Connection.GetLockedProviderObject(-1) as DbConnection;

					VSConnectionSupport vscs = base.Connection.ConnectionSupport as VSConnectionSupport;
					string providerInvariant = vscs.InvariantName;
					VSProvider vsProviderInst = ProviderManager.GetManager().GetProvider(providerInvariant);
					vsConnectionInst = vsProviderInst.CreateConnection(vsmssql);

					try 
					{
						// For StoredProcedureColumnVal with exactly three restrictions, a null
						// third entry becomes RESULTSET in the caller's own array. Any exception
						// here, such as from a null restrictions array, is swallowed so
						// enumeration still proceeds.
						if (typeName.Equals("StoredProcedureColumnVal")) 
						{
							if (restrictions.Length == 3) 
							{
								if (restrictions[2] == null) 
								{
									restrictions[2] = "RESULTSET";
								}
							}
						}
					}
					catch (Exception) 
					{
					}

					retVal = MExtensionFactory.Enumerate(
						typeName, vsConnectionInst, restrictions, sort, parameters);

					// The prefix tests are chained with else and matched case-insensitively, so
					// only the first match is tried. Example: parameters[0] "PrimaryKeys" takes
					// the primary key branch even when typeName starts with TabIndexS. TabIndexS
					// tests typeName; the rest test parameters[0].
					if (retVal == null)
					{
						#region TABPRIMARYKEYCOLUMN
						if (parameters[0].ToString().StartsWith("PrimaryKey", true, null))
						{
							if (vsConnectionInst.PrimaryKeysObjectProvider != null) 
							{
								// Reads restrictions[0] and restrictions[1]; a missing entry
								// throws and is reported by the catch below.
								retVal = vsConnectionInst.PrimaryKeysObjectProvider.
									GetDataReaderDbObjectDetails(restrictions[0].ToString(), 
									restrictions[1].ToString());
							}
						}
						else 
						#endregion TABPRIMARYKEYCOLUMN 

						#region TABFOREIGNKEYCOLUMN
						if (parameters[0].ToString().StartsWith("TabForeignKeyCol", true, null))
						{
							if (vsConnectionInst.ForeignKeysObjectProvider != null) 
							{
								retVal = vsConnectionInst.ForeignKeysObjectProvider.
									GetDataReaderDbObjectDetails(restrictions[0].ToString(), 
									restrictions[1].ToString());
							}
						}
						else 
						#endregion TABFOREIGNKEYSCOLUMN

						#region CONNECTION
						if (parameters[0].ToString().StartsWith("Connection", true, null))
						{
							retVal = vsConnectionInst.GetDataReaderDbObject();
						} 
						else 
						#endregion CONNECTION

						#region TABINDEX
						if (typeName.StartsWith("TabIndexS", true, null))
						{
							if (vsConnectionInst.TablesFolderProvider != null)
							{
								retVal = vsConnectionInst.TablesFolderProvider.GetDataReaderIndexes(
									restrictions[0].ToString(), 
									restrictions[1].ToString(), 
									"I"
									);
							}
						}
						else 
						#endregion TABINDEX 

						#region DATABASE
						if (parameters[0].ToString().StartsWith("Database", true, null))
						{
							if (vsConnectionInst.SchemaObjectProvider != null)
								retVal = vsConnectionInst.SchemaObjectProvider.
									GetDataReaderDbObject();
						}
						#endregion DATABASE

						// Also reached when a matched branch found its provider null or got null
						// from it.
						if (retVal == null)
						{
							retVal = base.EnumerateObjects(
								typeName, items, restrictions, sort, parameters);
						}
					}
				}
			}
			catch (System.Exception x)
			{
				// A CreateConnectionException gets its own message; every other exception gets the
				// generic one.
				if (x is CreateConnectionException){
					MessageBox.Show(CNLS.loadString("ErrorEnumDbStop"), 
						CNLS.loadString("GeneralError"));
				} 
				else 
				{
					MessageBox.Show(CNLS.loadString("ErrorEnum"), 
						CNLS.loadString("GeneralError"));
				}
			}
			finally
			{
				// Unlocks only when a connection object was obtained above.
				if (vsmssql != null)
					base.Connection.UnlockProviderObject();
			}

			return retVal;
		}
	}

}
