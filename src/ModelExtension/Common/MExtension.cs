/*
 * Enumerate returns a data reader of database objects for a designer node, chosen by the node's
 * hierarchy type name and by the object type name. When the active editor document is an .aspx
 * page, the hierarchy name is changed before the choice is made. A schema enumeration under a
 * "Schema__SE" hierarchy then has its rows pruned in place, dropping duplicates and schemas that
 * match no configured schema filter. Errors while fetching or filtering are swallowed, so callers
 * may receive null or an unfiltered reader. Validate reports the extension as valid.
 */
using System;
using System.Xml.Serialization;
using System.Data;
using System.Collections;
using Microsoft.VisualStudio.Data ;
using Microsoft.VisualStudio.Data.AdoDotNet ;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using EnvDTE ;

namespace IBM.Data.Tools.ModelExtension.Common
{
	/// <summary>
	/// MExtension class definition, it has to be derived from MExtensionBase class to be managed
	/// by the ADM runtime. All other extensibility members have to be implemented by
	/// the sub-class to have the actual set of extensibility methods applied for the specific
	/// ModelExtension implementation ,or user be given the opportunity to plug the custom extensibility
	/// methods in place of some of the actual methods in the sub-class
	/// </summary>
	
	public class MExtension : MExtensionBase
	{
		/// <summary>
		/// The result is null when no branch matches, when the matching folder provider is null, or
		/// when fetching throws; otherwise it is the provider's reader, which may be filtered
		/// afterwards.
		/// </summary>
		public virtual DataReader Enumerate(
			string typeNameFromHier,
			VSConnection vsConnection,
			string typeName,
			string sort)
		{
			AdoDotNetDataTableReader DataTableReaderInst = null;
			Hashtable primaryKeys = new Hashtable();
			string schemaFilterString = null;
			FilterInfo fi = null;
			string[] filters = null;

			DataReader dataReader = null;

			/* First try to get the data from the VS model */
			try
			{
				// An .aspx document means the request uses the "_WB" lookup cache methods and the
				// provider ignores quotes; any other document keeps quotes included.
				Document activeDocument = VSServiceProvider.DteInst.ActiveDocument;
				if (activeDocument != null && activeDocument.Name != null
					&& activeDocument.Name.Length > 0 && activeDocument.Name.Contains(".aspx")
					&& typeNameFromHier != null && !typeNameFromHier.Contains("__"))
				{
					// For example, "Table" becomes "Table_WB" and so takes the Table_WB branch
					// below, while "Table__SE" already contains "__" and keeps its name.
					typeNameFromHier += "_WB";
					vsConnection.VsProviderInst.SetQuoteIgnore();
				}
				else
				{
					vsConnection.VsProviderInst.SetQuoteInclude();
				}

				// The folder is created for this connection and type before any folder provider on
				// the connection is read below.
				VSDbFolderFactory.CreateDbFolder(vsConnection, typeName);

				// The branch order matters: the "__SE" and "_WB" hierarchy prefixes are tested
				// before the plain typeName prefixes. For example, "Table__SE" uses
				// GetDataReaderDbObject rather than the lookup cache. All prefix tests ignore
				// case.
				if (typeNameFromHier != null && typeNameFromHier.Length > 0
					&& typeNameFromHier.StartsWith("Table__SE", true, null))
				{
					if (vsConnection.TablesFolderProvider != null)
						dataReader = vsConnection.TablesFolderProvider.GetDataReaderDbObject();
				}
				else if (typeNameFromHier != null && typeNameFromHier.Length > 0
					&& typeNameFromHier.StartsWith("Table_WB", true, null))
				{
					if (vsConnection.TablesFolderProvider != null)
						dataReader = vsConnection.TablesFolderProvider.GetDataReaderDbObjectLookupCacheWB();
				}
				else if (typeName.StartsWith("Table", true, null))
				{
					if (vsConnection.TablesFolderProvider != null)
						dataReader = vsConnection.TablesFolderProvider.GetDataReaderDbObjectLookupCache();
				}
				else if (typeName.StartsWith("Column", true, null))
				{
					// Columns are read through the tables folder provider.
					if (vsConnection.TablesFolderProvider != null)
						dataReader = vsConnection.TablesFolderProvider.GetDataReaderDbObject();
				}
				else if (typeNameFromHier != null && typeNameFromHier.Length > 0
					&& typeNameFromHier.StartsWith("View__SE", true, null))
				{
					if (vsConnection.ViewsFolderProvider != null)
						dataReader = vsConnection.ViewsFolderProvider.GetDataReaderDbObject();
				}
				else if (typeNameFromHier != null && typeNameFromHier.Length > 0
					&& typeNameFromHier.StartsWith("View_WB", true, null))
				{
					if (vsConnection.ViewsFolderProvider != null)
						dataReader = vsConnection.ViewsFolderProvider.GetDataReaderDbObjectLookupCacheWB();
				}
				else if (typeName.StartsWith("View", true, null))
				{
					if (vsConnection.ViewsFolderProvider != null)
						dataReader = vsConnection.ViewsFolderProvider.GetDataReaderDbObjectLookupCache();
				}
				else if (typeNameFromHier != null && typeNameFromHier.Length > 0
					&& typeNameFromHier.StartsWith("Procedure__SE", true, null))
				{
					if (vsConnection.ProceduresFolderProvider != null)
						dataReader = vsConnection.ProceduresFolderProvider.GetDataReaderDbObject();
				}
				else if (typeNameFromHier != null && typeNameFromHier.Length > 0
					&& typeNameFromHier.StartsWith("Procedure_WB", true, null))
				{
					if (vsConnection.ProceduresFolderProvider != null)
						dataReader = vsConnection.ProceduresFolderProvider.GetDataReaderDbObjectLookupCacheWB();
				}
				else if (typeName.StartsWith("Proc", true, null))
				{
					if (vsConnection.ProceduresFolderProvider != null)
						dataReader = vsConnection.ProceduresFolderProvider.GetDataReaderDbObjectLookupCache();
				}
				else if (typeNameFromHier != null && typeNameFromHier.Length > 0
					&& typeNameFromHier.StartsWith("Function__SE", true, null))
				{
					if (vsConnection.FuncFolderProvider != null)
						dataReader = vsConnection.FuncFolderProvider.GetDataReaderDbObject();
				}
				else if (typeName.StartsWith("Func", true, null))
				{
					if (vsConnection.FuncFolderProvider != null)
						dataReader = vsConnection.FuncFolderProvider.GetDataReaderDbObjectLookupCache();
				}
				else if (typeName.StartsWith("PrimaryKey", true, null))
				{
					if (vsConnection.PrimaryKeysObjectProvider != null)
						dataReader = vsConnection.PrimaryKeysObjectProvider.GetDataReaderDbObject();
				}
			}		// End try for VS Model data part
			catch
			{
			}

			// Only readers requested under a "Schema__SE" hierarchy are post-processed; every
			// other reader is returned as fetched.
			if (typeNameFromHier == null || typeNameFromHier.Length == 0)
				return dataReader;

			if (!typeNameFromHier.StartsWith ("Schema__SE", true, null))
				return dataReader;

			DataTableReaderInst = dataReader as AdoDotNetDataTableReader;

			try
			{
				// The filter information is looked up from the cache by connection string. A
				// filter that is empty or only whitespace counts as no filter.
				fi = vsConnection.SetFilterInfoFromVSCache(vsConnection.DbConnectionInst.ConnectionString);
				if (fi != null)
				{
					schemaFilterString = fi.SchemaFilter;
					if (schemaFilterString != null && schemaFilterString.Trim().Length == 0)
						schemaFilterString = null;
				}

				if (schemaFilterString != null)
				{
					// The connection's own schema list is appended to the user filter after its
					// surrounding double quotes are trimmed.
					if (((DB2.DB2Connection)vsConnection.DbConnectionInst)._connSettings._kwSchemaList != null)
						schemaFilterString += " " + ((DB2.DB2Connection)vsConnection.DbConnectionInst)._connSettings._kwSchemaList.Trim('"');

					schemaFilterString = schemaFilterString.Replace("\"", "");
					schemaFilterString = schemaFilterString.Replace("'", "");

					if (schemaFilterString.Contains(","))
						schemaFilterString = schemaFilterString.Replace(",", " ");

					// For example, "\"ABC\",'XY'" becomes "ABC XY" and splits into {"ABC", "XY"}.
					filters = schemaFilterString.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				}
			}
			catch
			{
			}

			// Rows can only be pruned when the reader wraps a DataTable, so any other reader type
			// is returned unchanged.
			if (DataTableReaderInst == null)
				return dataReader;

			DataTable schemata = DataTableReaderInst.InnerDataTable;

			/* Rows that are duplicates or don't match the schema filter are removed,
			   the enumeration starts over after each removal */
			bool restart = true;
			// Removing a row invalidates the enumerator, so each removal restarts the scan from
			// the first row. The seen-names table is cleared at the same time, because the
			// remaining rows are counted again.
			while (restart)
			{
				restart = false;
				IEnumerator dataRowEnumerator = schemata.Rows.GetEnumerator();
				try
				{
					while (!restart && dataRowEnumerator.MoveNext())
					{
						DataRow schemaRow = (DataRow)dataRowEnumerator.Current;

						try
						{
							// The trimmed schema name is used as a Hashtable key. Adding a name a
							// second time throws, and the outer catch then treats that row as a
							// duplicate.
							primaryKeys.Add(schemaRow[0].ToString().Trim(), schemaRow[0].ToString().Trim());
							bool found = false;

							if (filters != null)
							{
								for (int filterNumber = 0; filterNumber < filters.Length; filterNumber++)
								{
									// Matching is by substring, not equality. For example, filter
									// "AB" keeps the row "XABC".
									if (schemaRow[0].ToString().Trim().IndexOf(filters[filterNumber]) != -1)
									{
										found = true;
										break;
									}
								}
							}

							if (schemaFilterString != null && !found)
							{
								try
								{
									// AcceptChanges commits the removal so the row is actually
									// gone from the table rather than only marked as deleted.
									schemata.Rows.Remove(schemaRow);
									schemata.AcceptChanges();
									primaryKeys = new Hashtable();
									restart = true;
								}
								catch
								{
								}
							}
						}
						catch
						{
							/* Duplicate row */
							schemata.Rows.Remove(schemaRow);
							schemata.AcceptChanges();
							primaryKeys = new Hashtable();
							restart = true;
						}
					}
				}
				finally
				{
					// The enumerator is disposed only if it implements IDisposable.
					IDisposable  disposable = dataRowEnumerator as IDisposable;
					if (disposable !=null)
					{
						disposable.Dispose();
					}
				}
			}

			return dataReader;
		}

		/// <summary>
		/// Validates the model extension; it is always valid
		/// </summary>		
		public override bool Validate()
		{
			// No state is checked.
			return true;
		}
	}
}
