using System;
using System.Collections;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.db2vcxml;
using Microsoft.Win32;

namespace IBM.Data.Tools.VSCache
{
	/// <summary>
	/// CacheUtil encloses methods to access the metadata cache.
	/// </summary>
	public partial class CacheUtil
	{
		// valid for all database types
		public bool getDotMatchList(string contextString, string connName, DbObjectType[] objectTypes,
			FormatFlags formatFlags, out ArrayList dbObjectList)
		{
			// Every exit leaves dbObjectList as a non-null list, so callers can read it even when
			// false is returned.
			bool rc = false;
			ArrayList ids;
			dbObjectList = new ArrayList();
			// complete list of all applicable query strings for each database type

			if (!IdentifierUtils.IsSQLIdentifier(contextString))
			{
				return rc;
			}

			// With no connections known there is nothing to search, so the result is false and the
			// list stays empty.
			ArrayList cs = getAllConnectionNames();
			if ((null == cs) || (cs.Count == 0))
			{
				return rc;
			}

			// restrict the search to the given connection if it is known
			if (IdentifierUtils.IsSQLIdentifier(connName) && cs.Contains(connName))
			{
				cs = new ArrayList();
				cs.Add(connName);
			}

			// Only one or two parsed parts are completed; any other count, or a null parse, gives
			// false.
			ids = SQLIdentifierFormatter.ParseUserIdentifiers(contextString, formatFlags);
			if (null != ids)
			{
				int myCount = ids.Count;
				switch (myCount)
				{
					case 1:
						// e.g. "a."
						if (IdentifierUtils.IsSQLIdentifier((string)ids[0]))
						{
							rc = DotBracketUtil.GetSchemaObjects((string)ids[0], objectTypes, cs, ref dbObjectList);
						}
						break;
					case 2:
						// e.g. "a.dummy"
						if (IdentifierUtils.IsSQLIdentifier((string)ids[0]) &&
							IdentifierUtils.IsSQLIdentifier((string)ids[1]))
						{
							rc = DotBracketUtil.GetObjectColumns((string)ids[0], (string)ids[1], objectTypes, cs, ref dbObjectList);
						}
						break;
					default:
						break;
				}
			}
			// Sorting by name happens only on success, so a failed search returns its list
			// unsorted.
			if (rc)
			{
				dbObjectList.Sort(new DbObjectSortComparer(new DbObjectNameComparer()));
			}
			return rc;
		}

		// valid only for DB2 V9.7 databases
		public bool getVSDotMatchList(string contextString, string connGuid, DbObjectType[] objectTypes,
			FormatFlags formatFlags, out ArrayList dbObjectList)
		{
			bool rc = false;
			ArrayList ids;
			dbObjectList = new ArrayList();
			// complete list of all applicable query strings for each database type			
			if ((!IdentifierUtils.IsSQLIdentifier(contextString)) ||
				(!IdentifierUtils.IsSQLIdentifier(connGuid)))
			{
				return rc;
			}
			// One part completes the first identifier and two parts complete the second, as in
			// getDotMatchList.
			ids = SQLIdentifierFormatter.ParseUserIdentifiers(contextString, formatFlags);
			if (null != ids)
			{
				int count = ids.Count;
				switch (count)
				{
					case 1:
						// e.g. "a."
						if (IdentifierUtils.IsSQLIdentifier((string)ids[0]))
						{
							rc = DotBracketUtil.GetSchemaObjects((string)ids[0], objectTypes, connGuid, ref dbObjectList);
						}
						break;
					case 2:
						// e.g. "a.dummy"
						if (IdentifierUtils.IsSQLIdentifier((string)ids[0]) &&
							IdentifierUtils.IsSQLIdentifier((string)ids[1]))
						{
							rc = DotBracketUtil.GetObjectColumns((string)ids[0], (string)ids[1], objectTypes, connGuid, ref dbObjectList);
						}
						break;
					default:
						break;
				}
			}
			if (rc)
			{
				dbObjectList.Sort(new DbObjectSortComparer(new DbObjectNameComparer()));
			}
			return rc;
		}

		// complete list of all applicable query strings for each database type
		// valid for all database types
		// context string is in sql context e.g. [T|W]schema.[W]object.[W]routine(x,y,z) where W stands for wildcard; x,y,z are not identifier strings	
		// e.g. "[W]pladm.[W]echo_sql_error.[W]function(a,b,c)"
		public bool getBracketMatchList(string contextString, string connName, RoutineType[] objectTypes,
			FormatFlags formatFlags, out ArrayList dbObjectList)
		{
			bool rc = false;
			ArrayList ids;
			ArrayList cs;
			dbObjectList = new ArrayList();

			// Same preconditions as getDotMatchList: a valid context and at least one known
			// connection.
			if (!IdentifierUtils.IsSQLIdentifier(contextString))
			{
				return rc;
			}

			cs = getAllConnectionNames();
			if ((null == cs) || (cs.Count == 0))
			{
				return rc;
			}

			// restrict the search to the given connection if it is known
			if (IdentifierUtils.IsSQLIdentifier(connName) && cs.Contains(connName))
			{
				cs = new ArrayList();
				cs.Add(connName);
			}

			ids = SQLIdentifierFormatter.ParseUserIdentifiers(contextString, formatFlags);
			if (null != ids)
			{
				int count = ids.Count;
				switch (count)
				{
					// A lone identifier is matched with a null schema, so the routine name is
					// looked up without a schema.
					case 1:
						// e.g. "routine"
						if (IdentifierUtils.IsSQLIdentifier((string)ids[0]))
						{
							rc = DotBracketUtil.GetRoutines(null, (string)ids[0], objectTypes, cs, ref dbObjectList);
						}
						break;
					case 2:
						// e.g. "a.routine"
						if (IdentifierUtils.IsSQLIdentifier((string)ids[0]) &&
							IdentifierUtils.IsSQLIdentifier((string)ids[1]))
						{
							// With two parts the first is the schema and the second the routine
							// name.
							rc = DotBracketUtil.GetRoutines((string)ids[0], (string)ids[1], objectTypes, cs, ref dbObjectList);
						}
						break;
					default:
						break;
				}
			}
			if (rc)
			{
				dbObjectList.Sort(new DbObjectSortComparer(new DbObjectNameComparer()));
			}
			return rc;
		}

		// For completion of tables or views.
		// complete list of all applicable query strings for each database type
		// valid for: all databases
		//    valid objectTypes: DbObjectType.Table, DbObjectType.View
		// Use this API for completing tables or views.
		//
		// context string is SQL specific e.g. [W]schema.[W]object where W stands for wildcard	
		// e.g. "[W]pladm.[W]echo_sql_error"
		public bool getMatchList(string contextString, string connName, DbObjectType[] objectTypes,
			FormatFlags formatFlags, out ArrayList dbObjectList)
		{
			bool rc = false;
			ArrayList ids;
			dbObjectList = new ArrayList();
			if (!IdentifierUtils.IsSQLIdentifier(contextString))
			{
				return rc;
			}

			ArrayList cs = getAllConnectionNames();
			if ((null == cs) || (cs.Count == 0))
			{
				return rc;
			}

			// restrict the search to the given connection if it is known
			if (IdentifierUtils.IsSQLIdentifier(connName) && cs.Contains(connName))
			{
				cs = new ArrayList();
				cs.Add(connName);
			}

			// Fewer than two parts give false, so a bare object name is not completed here.
			ids = SQLIdentifierFormatter.ParseUserIdentifiers(contextString, formatFlags);
			if (null != ids)
			{
				int myCount = ids.Count;
				switch (myCount)
				{
					case 2:
						// e.g. "a.dummy"
						if (IdentifierUtils.IsSQLIdentifier((string)ids[0]) &&
								IdentifierUtils.IsSQLIdentifier((string)ids[1]))
						{
							rc = DotBracketUtil.GetObjects((string)ids[0], (string)ids[1], objectTypes, cs, ref dbObjectList);
						}
						break;
					// All three parts must be valid identifiers, but only the first two, schema
					// and object, take part in the search.
					case 3:
						if (IdentifierUtils.IsSQLIdentifier((string)ids[0]) &&
								IdentifierUtils.IsSQLIdentifier((string)ids[1]) &&
								IdentifierUtils.IsSQLIdentifier((string)ids[2]))
						{
							rc = DotBracketUtil.GetObjects((string)ids[0], (string)ids[1], objectTypes, cs, ref dbObjectList);
						}
						break;
					default:
						break;
				}
			}
			if (rc)
			{
				dbObjectList.Sort(new DbObjectSortComparer(new DbObjectNameComparer()));
			}
			return rc;
		}

		// Use this API for completing tables or views.
		// complete list of all applicable query strings for each database type
		// valid for all databases
		//	valid objectTypes: DbObjectType.Table, DbObjectType.View		
		// schemaName    = "*" --> all schemaNames are being taken
		// connName      = null --> all active connection objects are being taken
		public bool getMatchList(string schemaName, string objectName, string connName, DbObjectType[] objectTypes,
			FormatFlags formatFlags, out ArrayList dbObjectList)
		{
			bool rc = false;
			dbObjectList = new ArrayList();

			// Both names are checked before and after parsing, because parsing the raw input may
			// not leave a valid identifier.
			if ((!IdentifierUtils.IsSQLIdentifier(schemaName)) ||
				(!IdentifierUtils.IsSQLIdentifier(objectName)))
			{
				return rc;
			}

			schemaName = SQLIdentifierFormatter.ParseUserIdentifier(schemaName, formatFlags);
			objectName = SQLIdentifierFormatter.ParseUserIdentifier(objectName, formatFlags);
			if ((!IdentifierUtils.IsSQLIdentifier(schemaName)) ||
				(!IdentifierUtils.IsSQLIdentifier(objectName)))
			{
				return rc;
			}

			// build connection name list
			ArrayList connNames = getAllConnectionNames();
			if ((null == connNames) || (connNames.Count == 0))
			{
				return rc;
			}
			if (IdentifierUtils.IsSQLIdentifier(connName) && connNames.Contains(connName))
			{
				connNames = new ArrayList();
				connNames.Add(connName);
			}

			dbObjectList = new ArrayList();
			rc = DotBracketUtil.GetObjects(schemaName, objectName, objectTypes, connNames, ref dbObjectList);
			if (rc)
			{
				dbObjectList.Sort(new DbObjectSortComparer(new DbObjectNameComparer()));
			}
			return rc;
		}

		// Use this API to complete tables/views within a specific connection
		// complete list of all applicable query strings for each database type
		// valid only for DB2 V9.7 databases
		//	valid objectTypes: DbObjectType.VSTable, DbObjectType.VSView				
		// schemaName    = "*" --> all schemaNames are being taken
		// connGuid      = null --> no connGuid available is an error and returns an empty list
		public bool getVSMatchList(string connGuid, string schemaName, string objectName, DbObjectType[] objectTypes,
			FormatFlags formatFlags, out ArrayList dbObjectList)
		{

			bool rc = false;
			dbObjectList = new ArrayList();
			// connGuid is required; a missing or invalid one returns false with an empty list and
			// no connection lookup.
			if ((!IdentifierUtils.IsSQLIdentifier(schemaName)) ||
				(!IdentifierUtils.IsSQLIdentifier(objectName)) ||
				(!IdentifierUtils.IsSQLIdentifier(connGuid)))
			{
				return rc;
			}

			// Names are parsed with the same format flags as in getMatchList and then checked
			// again.
			schemaName = SQLIdentifierFormatter.ParseUserIdentifier(schemaName, formatFlags);
			objectName = SQLIdentifierFormatter.ParseUserIdentifier(objectName, formatFlags);
			if ((!IdentifierUtils.IsSQLIdentifier(schemaName)) ||
				(!IdentifierUtils.IsSQLIdentifier(objectName)))
			{
				return rc;
			}

			dbObjectList = new ArrayList();
			rc = DotBracketUtil.GetObjects(schemaName, objectName, objectTypes, connGuid, ref dbObjectList);
			if (rc)
			{
				dbObjectList.Sort(new DbObjectSortComparer(new DbObjectNameComparer()));
			}
			return rc;
		}
	}
}
