/*
 * Looks up cached database metadata (schema objects, their columns, procedures and functions) and
 * appends a CompletionEntry for each hit to a caller-supplied ArrayList. The entry points fan out
 * over connections and object types, and map each type to its schema and name child elements. They
 * then build an XPath that narrows candidates with starts-with, select the nodes and confirm each
 * with an exact, trailing-space-trimmed comparison in MatchChildValue before reading the entry. A
 * lookup is keyed either by connection name, through an attribute predicate on AliasXPath in
 * MasterDom (and on ServerTypeDom by server type), or by connection string, through FindAliasNode,
 * which compares connection strings with the password removed. Every method catches exceptions and
 * returns false, and entries added before the failure stay in the results list.
 */
using System;
using System.Collections;
using System.Data.Common;
using System.Xml;

using IBM.Data.Tools.db2vcxml;

namespace IBM.Data.Tools.VSCache
{
    //****************************************************************
    /// <summary>DotBracketUtil class</summary>
    //****************************************************************
    /// \SumEndNoDoc
    public class DotBracketUtil
    {
        internal static string AliasXPath;
        /// <summary>
        /// Shared master cache document. Most searches load it lazily from
        /// Model.createMaster().DomInstance when it is null, while FindAliasNode reloads it on
        /// every call, so later lookups see the refreshed document.
        /// </summary>
        internal static XmlDocument MasterDom;
        /// <summary>
        /// Cache document searched by server type for routines and schema objects. It is never
        /// assigned here; while it is null those second searches return false and add nothing.
        /// </summary>
        internal static XmlDocument ServerTypeDom;

        //****************************************************************
        /// The element that the cache holds the entries of an object type under (its list adds
        /// an S): the procedure and function folders write PROCEDURE and FUNCTION.
        //****************************************************************
        internal static string CacheElement(DbObjectType objectType)
        {
            // Procedure and function schema objects map to the routine element names, so object
            // searches and routine searches read the same cache elements.
            switch (objectType)
            {
                case DbObjectType.ProcSchemaObject:
                    return CacheElement(RoutineType.Procedure);
                case DbObjectType.FuncSchemaObject:
                    return CacheElement(RoutineType.Function);
            }
            // Any other type uses its enum member name, for example Table gives "Table", and the
            // callers build the path "TableS/Table" from it.
            return objectType.ToString();
        }

        internal static string CacheElement(RoutineType routineType)
        {
            // Any routine type other than Procedure maps to FUNCTION.
            return (routineType == RoutineType.Procedure ? ObjectType.PROCEDURE : ObjectType.FUNCTION).ToString();
        }

        //****************************************************************
        /// Collects the objects of a schema for each of the given connections.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetSchemaObjects(string schemaName, DbObjectType[] objectTypes, ArrayList connNames, ref ArrayList results)
        {
            bool _retValue = false;

            try
            {
                // A null connNames throws here and the catch returns false; each entry is used as
                // a connection name for the DBCONNNAME predicate.
                foreach (string connName in connNames)
                {
                    // A null or empty objectTypes means tables, views, procedures and functions,
                    // searched in that order for each connection.
                    if ((objectTypes == null) || (objectTypes.Length == 0))
                    {
                        DotBracketUtil.GetSchemaObjectsByConnName(schemaName, DbObjectType.Table, connName, ref results);
                        DotBracketUtil.GetSchemaObjectsByConnName(schemaName, DbObjectType.View, connName, ref results);
                        DotBracketUtil.GetSchemaObjectsByConnName(schemaName, DbObjectType.ProcSchemaObject, connName, ref results);
                        DotBracketUtil.GetSchemaObjectsByConnName(schemaName, DbObjectType.FuncSchemaObject, connName, ref results);
                    }
                    else
                    {
                        foreach (DbObjectType _dboType in objectTypes)
                        {
                            DotBracketUtil.GetSchemaObjectsByConnName(schemaName, _dboType, connName, ref results);
                        }
                    }
                }

                // After the objects, the columns of every matching object are appended to the same
                // results list, with objectName null and the same objectTypes, so the same default
                // of four types applies there.
                DotBracketUtil.GetObjectColumns(schemaName, null, objectTypes, connNames, ref results);
                // True means only that nothing threw; the false results of the individual lookups
                // are not checked.
                _retValue = true;
            }
            catch
            {
                // An exception stops the remaining connections and types, but the entries already
                // added to results are kept.
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the objects of a schema for the given connection string.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetSchemaObjects(string schemaName, DbObjectType[] objectTypes, string connString, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                if ((objectTypes == null) || (objectTypes.Length == 0))
                {
                    // Each call locates the alias node again through FindAliasNode, which reloads
                    // the master document each time.
                    DotBracketUtil.GetSchemaObjectsByConnString(schemaName, DbObjectType.Table, connString, ref results);
                    DotBracketUtil.GetSchemaObjectsByConnString(schemaName, DbObjectType.View, connString, ref results);
                    DotBracketUtil.GetSchemaObjectsByConnString(schemaName, DbObjectType.ProcSchemaObject, connString, ref results);
                    DotBracketUtil.GetSchemaObjectsByConnString(schemaName, DbObjectType.FuncSchemaObject, connString, ref results);
                }
                else
                {
                    foreach (DbObjectType _dboType in objectTypes)
                    {
                        DotBracketUtil.GetSchemaObjectsByConnString(schemaName, _dboType, connString, ref results);
                    }
                }

                // Columns are appended after the objects, into the same results list, as in the
                // connection-name overload.
                DotBracketUtil.GetObjectColumns(schemaName, null, objectTypes, connString, ref results);
                _retValue = true;
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the columns of tables, views, procedures and functions.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetAllObjectColumnsByConnName(string schemaName, string objectName, string connName, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                // Each per-type call has its own try/catch, so a failure for one type does not
                // stop the following types.
                DotBracketUtil.GetObjectColumnsByConnName(schemaName, objectName, DbObjectType.Table, connName, ref results);
                DotBracketUtil.GetObjectColumnsByConnName(schemaName, objectName, DbObjectType.View, connName, ref results);
                DotBracketUtil.GetObjectColumnsByConnName(schemaName, objectName, DbObjectType.ProcSchemaObject, connName, ref results);
                DotBracketUtil.GetObjectColumnsByConnName(schemaName, objectName, DbObjectType.FuncSchemaObject, connName, ref results);
                _retValue = false;
            }
            catch
            {
                _retValue = false;
            }

            // The callers in this file discard the value returned here.
            return _retValue;
        }

        //****************************************************************
        /// Collects the columns of tables, views, procedures and functions.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetAllObjectColumns(string schemaName, string objectName, string connection, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                // Each per-type call looks up the alias node for the connection string again and
                // catches its own failures.
                DotBracketUtil.GetObjectColumnsByConnString(schemaName, objectName, DbObjectType.Table, connection, ref results);
                DotBracketUtil.GetObjectColumnsByConnString(schemaName, objectName, DbObjectType.View, connection, ref results);
                DotBracketUtil.GetObjectColumnsByConnString(schemaName, objectName, DbObjectType.ProcSchemaObject, connection, ref results);
                DotBracketUtil.GetObjectColumnsByConnString(schemaName, objectName, DbObjectType.FuncSchemaObject, connection, ref results);
                _retValue = false;
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the columns of an object for each of the given connections.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetObjectColumns(string schemaName, string objectName, DbObjectType[] objectTypes, ArrayList connNames, ref ArrayList results)
        {
            bool _retValue = false;

            try
            {
                // The result turns true once a connection has been processed, so an empty
                // connNames list returns false.
                foreach (string connName in connNames)
                {
                    if ((objectTypes == null) || (objectTypes.Length == 0))
                    {
                        // With no types given, all four object types are searched for this
                        // connection.
                        DotBracketUtil.GetAllObjectColumnsByConnName(schemaName, objectName, connName, ref results);
                    }
                    else
                    {
                        foreach (DbObjectType _dboType in objectTypes)
                        {
                            // A type that is not one of the four mapped types leaves the column
                            // names null, and that lookup returns false without stopping the loop.
                            DotBracketUtil.GetObjectColumnsByConnName(schemaName, objectName, _dboType, connName, ref results);
                        }
                    }

                    _retValue = true;
                }
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the columns of an object for the given connection string.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetObjectColumns(string schemaName, string objectName, DbObjectType[] objectTypes, string connString, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                if ((objectTypes == null) || (objectTypes.Length == 0))
                {
                    // With no types given, the columns of all four object types are searched
                    // through the connection string.
                    DotBracketUtil.GetAllObjectColumns(schemaName, objectName, connString, ref results);
                }
                else
                {
                    foreach (DbObjectType _dboType in objectTypes)
                    {
                        DotBracketUtil.GetObjectColumnsByConnString(schemaName, objectName, _dboType, connString, ref results);
                    }
                }

                // True only means no exception escaped; the per-type results are not combined.
                _retValue = true;
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the routines for each of the given connections.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetRoutines(string schemaName, string routineName, RoutineType[] routineTypes, ArrayList connNames, ref ArrayList results)
        {
            bool _retValue = false;

            try
            {
                // As with objects, an empty connNames list leaves the result false and a null list
                // throws into the catch.
                foreach (string connName in connNames)
                {
                    if ((routineTypes == null) || (routineTypes.Length == 0))
                    {
                        // With no routine types given, procedures and then functions are searched.
                        DotBracketUtil.GetAllRoutinesByConnName(schemaName, routineName, connName, ref results);
                    }
                    else
                    {
                        foreach (RoutineType _routineType in routineTypes)
                        {
                            // Each listed routine type is searched separately for this connection.
                            DotBracketUtil.GetRoutinesByConnName(schemaName, routineName, _routineType, connName, ref results);
                        }
                    }

                    _retValue = true;
                }
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the routines of a connection, including those of its server type.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetRoutinesByConnName(string schemaName, string routineName, RoutineType routineType, string connName, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                string schemaColumn, objectColumn;
                // The connection name is inserted raw between double quotes, for example connName
                // C gives AliasXPath + [@DBCONNNAME="C"].
                string whereClause = AliasXPath + "[@DBCONNNAME=\"" + connName + "\"]";
                schemaColumn = null;
                objectColumn = null;
                // Only Procedure and Function set the column names; both stay null for any other
                // routine type.
                switch (routineType)
                {
                    case RoutineType.Procedure:
                        schemaColumn = "PROCSCHEMA";
                        objectColumn = "PROCNAME";
                        break;

                    case RoutineType.Function:
                        schemaColumn = "FUNCSCHEMA";
                        objectColumn = "FUNCNAME";
                        break;
                }

                // First search: the master cache entry for this connection, with hits appended to
                // results.
                _retValue = DotBracketUtil.FindRoutines(schemaName, routineName, routineType, schemaColumn, objectColumn, whereClause, ref results);

                // The connection's platform selects a second, server-type cache to search as well.
                Model _model = Model.createMaster();
                DB2ConnectionInfo _aliasInfo = _model.getConnectionInfo(connName);

                if (_aliasInfo != null)
                {
                    DbPlatformName _dbPlatformName = _aliasInfo.getPlatform();

                    // An Unknown platform skips the second search, so the result stays that of the
                    // master search.
                    if (_dbPlatformName != DbPlatformName.Unknown)
                    {
                        // Example: a platform value P gives AliasXPath + [@SERVER_TYPE="P"],
                        // assuming CacheElem.SERVER_TYPE prints as its member name.
                        whereClause = AliasXPath + "[@" + CacheElem.SERVER_TYPE + "=\"" + _dbPlatformName.ToString() + "\"]";
                        // This overwrites the first result, so the return reflects the server-type
                        // search; hits from both searches end up in results.
                        _retValue = DotBracketUtil.FindRoutines(ServerTypeDom, schemaName, routineName, routineType, schemaColumn, objectColumn, whereClause, ref results);
                    }
                }
            }
            catch
            {
                _retValue = false;
            }
            return _retValue;
        }

        //****************************************************************
        /// Chooses the XPath string delimiter for a value.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetDelimiter(string value, ref string delimiter)
        {
            bool _retValue = false;
            try
            {
                // An empty or null value returns false and leaves delimiter as the caller set it,
                // which in this file is always a double quote.
                if (!StringUtil.hasValue(value))
                {
                    return _retValue;
                }

                // A value containing a double quote is wrapped in apostrophes instead, for example
                // a schema named MY"S gives starts-with(TABSCHEMA,'MY"S').
                if (value.IndexOf("\"") >= 0)
                {
                    delimiter = "'";
                }

                _retValue = true;
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Searches the master cache for routines.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool FindRoutines(string schemaName, string routineName, RoutineType routineType, string schemaColumn, string objectColumn, string xpath, ref ArrayList results)
        {
            // Lazily loads the shared master document the first time any routine search needs it.
            if (MasterDom == null)
            {
                Model _model = Model.createMaster();
                MasterDom = _model.DomInstance;
            }

            return DotBracketUtil.FindRoutines(MasterDom, schemaName, routineName, routineType, schemaColumn, objectColumn, xpath, ref results);
        }

        //****************************************************************
        /// Searches a cache document for routines.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool FindRoutines(XmlDocument document, string schemaName, string routineName, RoutineType routineType, string schemaColumn, string objectColumn, string xpath, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                // A null document, such as ServerTypeDom when unset, returns false without
                // touching results.
                if (document == null)
                {
                    return _retValue;
                }

                // _delimiter1 quotes the routine name and _delimiter2 the schema name.
                string _delimiter1 = "\"";
                string _delimiter2 = "\"";

                DotBracketUtil.GetDelimiter(schemaName, ref _delimiter2);
                DotBracketUtil.GetDelimiter(routineName, ref _delimiter1);

                // starts-with only narrows the candidates; FindMatchingNodes then requires exact
                // values, so a routine P with schema S selects PROC and P alike but keeps only P.
                if (StringUtil.hasValue(schemaName))
                {
                    // The element path is the cache element with an S appended, followed by the
                    // element again. For example, Procedure gives PROCEDURES/PROCEDURE.
                    xpath = xpath + "/" + CacheElement(routineType) + "S/" + CacheElement(routineType) +
                            "[starts-with(" + objectColumn + "," +
                            _delimiter1 + routineName + _delimiter1 + ") and starts-with(" +
                            schemaColumn + "," + _delimiter2 + schemaName + _delimiter2 + ")]";
                }
                else
                {
                    // Without a schema only the routine name is tested, so routines of every
                    // schema with that name are returned.
                    xpath = xpath + "/" + CacheElement(routineType) + "S/" + CacheElement(routineType) +
                            "[starts-with(" + objectColumn + "," +
                            _delimiter1 + routineName + _delimiter1 + ")]";
                }

                // An empty routineName makes starts-with match every entry, but MatchChildValue
                // rejects an empty value, so nothing is added.
                _retValue = DotBracketUtil.FindMatchingNodes(document, xpath, schemaName, routineName, schemaColumn, objectColumn, ref results);
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the entries of the nodes that match the given names.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool FindMatchingNodes(XmlDocument document, string xpath, string schemaName, string objectName, string schemaColumn, string objectColumn, ref ArrayList results)
        {
            bool _retValue = false;

            try
            {
                if (document == null)
                {
                    return _retValue;
                }

                // xpath is an absolute path built from AliasXPath, so it is evaluated from the
                // document root.
                XmlNodeList _xmlNodeList = document.SelectNodes(xpath);

                // A null results list skips collection but the method still returns true.
                if ((_xmlNodeList != null) && (results != null))
                {
                    foreach (XmlNode _node in _xmlNodeList)
                    {
                        if (_node == null)
                        {
                            continue;
                        }

                        XmlNode _match = null;

                        // MatchChildValue sets _match only on success. With a schema given, the
                        // node is kept only when both the schema and the object value match.
                        if (StringUtil.hasValue(schemaName))
                        {
                            XmlNode _schemaMatch = null;
                            if (DotBracketUtil.MatchChildValue(_node, schemaColumn, schemaName, ref _schemaMatch))
                                DotBracketUtil.MatchChildValue(_node, objectColumn, objectName, ref _match);
                        }
                        else
                        {
                            DotBracketUtil.MatchChildValue(_node, objectColumn, objectName, ref _match);
                        }

                        if (_match == null)
                        {
                            continue;
                        }

                        // The entry is read from the matched element using the object-name column,
                        // for example PROCNAME for procedures.
                        CompletionEntry _column = ConnectionXml.readCompletionEntry(_match, objectColumn);

                        if (_column != null)
                        {
                            results.Add(_column);
                        }
                    }
                }

                _retValue = true;
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the procedures and functions of a connection.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetAllRoutinesByConnName(string schemaName, string routineName, string connName, ref ArrayList results)
        {
            bool retValue = false;

            try
            {
                // Each routine type has its own try/catch in GetRoutinesByConnName, so a failed
                // procedure search does not stop the function search.
                DotBracketUtil.GetRoutinesByConnName(schemaName, routineName, RoutineType.Procedure, connName, ref results);
                DotBracketUtil.GetRoutinesByConnName(schemaName, routineName, RoutineType.Function, connName, ref results);
                retValue = false;
            }
            catch
            {
                retValue = false;
            }

            return retValue;
        }

        //****************************************************************
        /// Collects the columns of an object from the master cache of a connection.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetObjectColumnsByConnName(string schemaName, string objectName, DbObjectType objectType, string connName, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                string schemaColumn = null;
                string objectColumn = null;
                // Same connection-name predicate as the other searches; the column path is
                // appended below.
                string whereClause = AliasXPath + "[@DBCONNNAME=\"" + connName + "\"]";
                // Child element that holds each column's name; it is what the column entries are
                // read from.
                string colName = "COLNAME";

                // Tables and views share the TABSCHEMA and TABNAME children; procedures and
                // functions use their own pair, and any other type leaves both null.
                switch (objectType)
                {
                    case DbObjectType.Table:
                        schemaColumn = "TABSCHEMA";
                        objectColumn = "TABNAME";
                        break;

                    case DbObjectType.View:
                        schemaColumn = "TABSCHEMA";
                        objectColumn = "TABNAME";
                        break;

                    case DbObjectType.ProcSchemaObject:
                        schemaColumn = "PROCSCHEMA";
                        objectColumn = "PROCNAME";
                        break;

                    case DbObjectType.FuncSchemaObject:
                        schemaColumn = "FUNCSCHEMA";
                        objectColumn = "FUNCNAME";
                        break;
                }

                string _schemaDelimiter = "\"";
                string _objectDelimiter = "\"";

                // Each name gets its own delimiter, so only a name that contains a double quote
                // switches to apostrophes.
                DotBracketUtil.GetDelimiter(objectName, ref _objectDelimiter);
                DotBracketUtil.GetDelimiter(schemaName, ref _schemaDelimiter);

                // Example for a table EMP in schema S:
                // AliasXPath[@DBCONNNAME="C"]/TableS/Table[starts-with(TABNAME,"EMP") and
                // starts-with(TABSCHEMA,"S")]/COLUMNS/COLUMN.
                if (StringUtil.hasValue(objectName))
                {
                    whereClause = whereClause + "/" + CacheElement(objectType) + "S/" + CacheElement(objectType) +
                                  "[starts-with(" + objectColumn + "," + _objectDelimiter + objectName + _objectDelimiter +
                                  ") and starts-with(" + schemaColumn + "," + _schemaDelimiter + schemaName + _schemaDelimiter +
                                  ")]/" + CacheElem.COLUMN.ToString() + "S/" + CacheElem.COLUMN.ToString();
                }
                else
                {
                    whereClause = whereClause + "/" + CacheElement(objectType) + "S/" + CacheElement(objectType) +
                                  "[starts-with(" + objectColumn + "," + _schemaDelimiter + schemaName + _schemaDelimiter +
                                  ")]/" + CacheElem.COLUMN.ToString() + "S/" + CacheElem.COLUMN.ToString();
                }

                if (MasterDom == null)
                {
                    Model _model = Model.createMaster();
                    MasterDom = _model.DomInstance;
                }

                // The selected nodes are COLUMN elements, so the matching below looks for the
                // schema and name children on each column element itself.
                XmlNodeList _xmlNodeList = MasterDom.SelectNodes(whereClause);

                // A null results list skips collection but still returns true.
                if ((_xmlNodeList != null) && (results != null))
                {
                    foreach (XmlNode _node in _xmlNodeList)
                    {
                        if (_node == null)
                        {
                            continue;
                        }

                        XmlNode _match = null;

                        if (StringUtil.hasValue(objectName))
                        {
                            DotBracketUtil.MatchChildValue(_node, schemaColumn, schemaName, ref _match);
                            DotBracketUtil.MatchChildValue(_node, objectColumn, objectName, ref _match);
                        }
                        else
                        {
                            DotBracketUtil.MatchChildValue(_node, objectColumn, schemaName, ref _match);
                        }

                        if (_match == null)
                        {
                            continue;
                        }

                        // Each column entry is read using the COLNAME child of the matched column
                        // element.
                        CompletionEntry _column = ConnectionXml.readCompletionEntry(_match, colName);

                        if (_column != null)
                        {
                            results.Add(_column);
                        }
                    }
                }

                _retValue = true;
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the columns of an object from the alias node of a connection string.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetObjectColumnsByConnString(string schemaName, string objectName, DbObjectType objectType, string connString, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                // The alias node is located before the path is built; if none matches, SelectNodes
                // below is called on null and the catch returns false.
                XmlNode _aliasNode = DotBracketUtil.FindAliasNode(connString);
                string schemaColumn = null;
                string objectColumn = null;
                string colName = "COLNAME";

                switch (objectType)
                {
                    case DbObjectType.Table:
                        schemaColumn = "TABSCHEMA";
                        objectColumn = "TABNAME";
                        break;

                    case DbObjectType.View:
                        schemaColumn = "TABSCHEMA";
                        objectColumn = "TABNAME";
                        break;

                    case DbObjectType.ProcSchemaObject:
                        schemaColumn = "PROCSCHEMA";
                        objectColumn = "PROCNAME";
                        break;

                    case DbObjectType.FuncSchemaObject:
                        schemaColumn = "FUNCSCHEMA";
                        objectColumn = "FUNCNAME";
                        break;
                }

                string _schemaDelimiter = "\"";
                string _objectDelimiter = "\"";

                DotBracketUtil.GetDelimiter(objectName, ref _objectDelimiter);
                DotBracketUtil.GetDelimiter(schemaName, ref _schemaDelimiter);

                string _xpathExpr = null;

                if (StringUtil.hasValue(objectName))
                {
                    // The path is relative to the alias node, so it has no AliasXPath prefix or
                    // connection predicate.
                    _xpathExpr = CacheElement(objectType) + "S/" + CacheElement(objectType) +
                                 "[starts-with(" + objectColumn + "," + _objectDelimiter + objectName + _objectDelimiter +
                                 ") and starts-with(" + schemaColumn + "," + _schemaDelimiter + schemaName + _schemaDelimiter +
                                 ")]/" + CacheElem.COLUMN.ToString() + "S/" + CacheElem.COLUMN.ToString();
                }
                else
                {
                    _xpathExpr = CacheElement(objectType) + "S/" + CacheElement(objectType) +
                                 "[starts-with(" + objectColumn + "," + _schemaDelimiter + schemaName + _schemaDelimiter +
                                 ")]/" + CacheElem.COLUMN.ToString() + "S/" + CacheElem.COLUMN.ToString();
                }

                // The master document is loaded here although the query runs on the alias node,
                // which FindAliasNode has already taken from a freshly reloaded master document.
                if (MasterDom == null)
                {
                    Model _model = Model.createMaster();
                    MasterDom = _model.DomInstance;
                }

                // Only the descendants of the matched connection entry are searched.
                XmlNodeList _xmlNodeList = _aliasNode.SelectNodes(_xpathExpr);

                if ((_xmlNodeList != null) && (results != null))
                {
                    foreach (XmlNode _node in _xmlNodeList)
                    {
                        if (_node == null)
                        {
                            continue;
                        }

                        XmlNode _match = null;

                        if (StringUtil.hasValue(objectName))
                        {
                            DotBracketUtil.MatchChildValue(_node, schemaColumn, schemaName, ref _match);
                            DotBracketUtil.MatchChildValue(_node, objectColumn, objectName, ref _match);
                        }
                        else
                        {
                            DotBracketUtil.MatchChildValue(_node, objectColumn, schemaName, ref _match);
                        }

                        if (_match == null)
                        {
                            continue;
                        }

                        // Column entries are read using the COLNAME child, as in the
                        // connection-name overload.
                        CompletionEntry _column = ConnectionXml.readCompletionEntry(_match, colName);

                        if (_column != null)
                        {
                            results.Add(_column);
                        }
                    }
                }

                _retValue = true;
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the objects of a schema for a connection, including those of its server type.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetSchemaObjectsByConnName(string schemaName, DbObjectType objectType, string connName, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                string schemaColumn, objectColumn;
                schemaColumn = null;
                objectColumn = null;
                // The connection name goes in raw between double quotes, as in the other
                // connection-name searches.
                string whereClause = AliasXPath + "[@DBCONNNAME=\"" + connName + "\"]";

                // Tables and views read TABSCHEMA and TABNAME, routines their own schema and name
                // children; other types leave both null.
                switch (objectType)
                {
                    case DbObjectType.Table:
                        schemaColumn = "TABSCHEMA";
                        objectColumn = "TABNAME";
                        break;
                    case DbObjectType.FuncSchemaObject:
                        schemaColumn = "FUNCSCHEMA";
                        objectColumn = "FUNCNAME";
                        break;
                    case DbObjectType.View:
                        schemaColumn = "TABSCHEMA";
                        objectColumn = "TABNAME";
                        break;
                    case DbObjectType.ProcSchemaObject:
                        schemaColumn = "PROCSCHEMA";
                        objectColumn = "PROCNAME";
                        break;
                }

                // First search: the master cache entry for this connection.
                _retValue = DotBracketUtil.FindSchemaObjects(schemaName, objectType, schemaColumn, objectColumn, whereClause, ref results);

                // The connection's platform decides whether the server-type cache is searched too.
                Model _model = Model.createMaster();
                DB2ConnectionInfo _aliasInfo = _model.getConnectionInfo(connName);

                if (_aliasInfo != null)
                {
                    DbPlatformName _dbPlatformName = _aliasInfo.getPlatform();

                    if (_dbPlatformName != DbPlatformName.Unknown)
                    {
                        // The same object path is applied under the server-type predicate instead
                        // of the connection-name predicate.
                        whereClause = AliasXPath + "[@" + CacheElem.SERVER_TYPE + "=\"" + _dbPlatformName.ToString() + "\"]";
                        // This second result replaces the first; hits from both searches stay in
                        // results.
                        _retValue = DotBracketUtil.FindSchemaObjects(ServerTypeDom, schemaName, objectType, schemaColumn, objectColumn, whereClause, ref results);
                    }
                }

            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the objects of a schema from the alias node of a connection string.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetSchemaObjectsByConnString(string schemaName, DbObjectType objectType, string connString, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                // The alias node is looked up once for this type; a null node makes the search
                // below throw, and the caller returns false.
                XmlNode _xmlNode = DotBracketUtil.FindAliasNode(connString);
                string _schemaColumn = null;
                string _objectColumn = null;

                switch (objectType)
                {
                    case DbObjectType.Table:
                        _schemaColumn = "TABSCHEMA";
                        _objectColumn = "TABNAME";
                        break;
                    case DbObjectType.FuncSchemaObject:
                        _schemaColumn = "FUNCSCHEMA";
                        _objectColumn = "FUNCNAME";
                        break;
                    case DbObjectType.View:
                        _schemaColumn = "TABSCHEMA";
                        _objectColumn = "TABNAME";
                        break;
                    case DbObjectType.ProcSchemaObject:
                        _schemaColumn = "PROCSCHEMA";
                        _objectColumn = "PROCNAME";
                        break;
                }

                // Delegates to the alias-node overload, which searches only the matched connection
                // entry.
                _retValue = DotBracketUtil.FindSchemaObjects(schemaName, objectType, _schemaColumn, _objectColumn, _xmlNode, ref results);
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Searches the master cache for the objects of a schema.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool FindSchemaObjects(string schemaName, DbObjectType objectType, string schemaColumn, string objectColumn, string xpath, ref ArrayList results)
        {
            // Lazily loads the shared master document on first use.
            if (MasterDom == null)
            {
                Model _model = Model.createMaster();
                MasterDom = _model.DomInstance;
            }

            return DotBracketUtil.FindSchemaObjects(MasterDom, schemaName, objectType, schemaColumn, objectColumn, xpath, ref results);
        }

        //****************************************************************
        /// Searches an alias node for the objects of a schema.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool FindSchemaObjects(string schemaName, DbObjectType objectType, string schemaColumn, string objectColumn, XmlNode aliasNode, ref ArrayList results)
        {
            // The document is loaded here only so that the document argument passes the null check
            // in the overload; the search itself runs on aliasNode.
            if (MasterDom == null)
            {
                Model _model = Model.createMaster();
                MasterDom = _model.DomInstance;
            }

            return DotBracketUtil.FindSchemaObjects(MasterDom, schemaName, objectType, schemaColumn, objectColumn, aliasNode, ref results);
        }

        //****************************************************************
        /// Searches a cache document for the objects of a schema.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool FindSchemaObjects(XmlDocument document, string schemaName, DbObjectType objectType, string schemaColumn, string objectColumn, string xpath, ref ArrayList results)
        {
            bool _retValue = false;

            try
            {
                if (document == null)
                {
                    return _retValue;
                }

                // Only the schema name needs a delimiter because only the schema is filtered.
                string _delimiter = "\"";
                DotBracketUtil.GetDelimiter(schemaName, ref _delimiter);

                // Example for tables in schema S:
                // AliasXPath[@DBCONNNAME="C"]/TableS/Table[starts-with(TABSCHEMA,"S")], which also
                // selects schema SALES until the exact check below.
                xpath = xpath + "/" + CacheElement(objectType) + "S/" + CacheElement(objectType) +
                        "[starts-with(" + schemaColumn + "," + _delimiter + schemaName + _delimiter + ")]";

                XmlNodeList _xmlNodeList = document.SelectNodes(xpath);

                if ((_xmlNodeList != null) && (results != null))
                {
                    foreach (XmlNode _node in _xmlNodeList)
                    {
                        XmlNode _xmlNode = null;

                        // Keeps only elements whose schema child equals schemaName after trimming
                        // trailing spaces.
                        DotBracketUtil.MatchChildValue(_node, schemaColumn, schemaName, ref _xmlNode);

                        if (_xmlNode == null)
                        {
                            continue;
                        }

                        // The entry is read from the object-name column, so one entry is produced
                        // per table, view or routine.
                        CompletionEntry _column = ConnectionXml.readCompletionEntry(_xmlNode, objectColumn);

                        if (_column != null)
                        {
                            results.Add(_column);
                        }
                    }
                }

                _retValue = true;
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Searches an alias node for the objects of a schema.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool FindSchemaObjects(XmlDocument document, string schemaName, DbObjectType objectType, string schemaColumn, string objectColumn, XmlNode aliasNode, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                if (document == null)
                {
                    return _retValue;
                }

                string _delimiter = "\"";
                DotBracketUtil.GetDelimiter(schemaName, ref _delimiter);

                // Relative path evaluated under the alias node, for example
                // TableS/Table[starts-with(TABSCHEMA,"S")].
                string _searchInfo = CacheElement(objectType) + "S/" + CacheElement(objectType) +
                                     "[starts-with(" + schemaColumn + "," + _delimiter + schemaName + _delimiter + ")]";

                // Lowercase tabschema and tabname tags are rewritten in uppercase so that the
                // uppercase names used in the path match; other tags and mixed case are left as
                // they are.
                string _innerXml = aliasNode.InnerXml;
                _innerXml = _innerXml.Replace("<tabschema>", "<TABSCHEMA>");
                _innerXml = _innerXml.Replace("</tabschema>", "</TABSCHEMA>");
                _innerXml = _innerXml.Replace("<tabname>", "<TABNAME>");
                _innerXml = _innerXml.Replace("</tabname>", "</TABNAME>");
                // Setting InnerXml replaces the alias node's children in the shared master
                // document, so the rewrite persists for later searches.
                aliasNode.InnerXml = _innerXml;

                // The first attempt uses schemaName exactly as given.
                XmlNodeList _nodeList = aliasNode.SelectNodes(_searchInfo);

                if (_nodeList.Count == 0)
                {
                    // DB2 conneted ds are having input only in lower case
                    // hence explicitly converting the string to Upper case
                    schemaName = schemaName.ToUpper();
                    _searchInfo = CacheElement(objectType) + "S/" + CacheElement(objectType) +
                                  "[starts-with(" + schemaColumn + "," + _delimiter + schemaName + _delimiter + ")]";

                    _nodeList = aliasNode.SelectNodes(_searchInfo);
                }

                // The null check on _nodeList covers results only; a null results list skips
                // collection and still returns true.
                if ((_nodeList != null) && (results != null))
                {
                    foreach (XmlNode _node in _nodeList)
                    {
                        XmlNode _xmlNode = null;

                        // After the retry schemaName is uppercased, so the exact comparison also
                        // uses the uppercased form.
                        DotBracketUtil.MatchChildValue(_node, schemaColumn, schemaName, ref _xmlNode);

                        if (_xmlNode == null)
                        {
                            continue;
                        }

                        // One entry per matched object, read from its name column.
                        CompletionEntry _column = ConnectionXml.readCompletionEntry(_xmlNode, objectColumn);

                        if (_column != null)
                        {
                            results.Add(_column);
                        }
                    }
                }

                _retValue = true;
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Hands back the node when its child holds the given value.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool MatchChildValue(XmlNode node, string childName, string value, ref XmlNode match)
        {
            bool _retValue = false;

            // A null node, an empty child name or an empty value returns false and leaves match
            // untouched, so callers that pre-set match to null see a miss.
            if (!StringUtil.hasValue(childName) || !StringUtil.hasValue(value) || (node == null))
            {
                return _retValue;
            }

            try
            {
                // childName is used as a relative XPath, so only the first child with that name is
                // compared.
                XmlNode _child = node.SelectSingleNode(childName);

                if ((_child != null) && StringUtil.hasValue(_child.InnerText))
                {
                    // Only trailing spaces are removed, for example a stored "EMP   " matches
                    // "EMP", but " EMP" does not.
                    string _childValue = _child.InnerText.TrimEnd(new char[] { ' ' });

                    // string.Compare with no options is case-sensitive, so "emp" does not match
                    // "EMP".
                    if (string.Compare(_childValue, value) == 0)
                    {
                        match = node;
                        _retValue = true;
                    }
                }
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the named objects of a schema for each of the given connections.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetObjects(string schemaName, string objectName, DbObjectType[] objectTypes, ArrayList connNames, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                // An empty connNames list leaves the result false; a null list throws into the
                // catch.
                foreach (string connName in connNames)
                {
                    if ((objectTypes == null) || (objectTypes.Length == 0))
                    {
                        // With no types given, the named tables, views, procedures and functions
                        // are searched for this connection.
                        DotBracketUtil.GetAllObjectsByConnName(schemaName, objectName, connName, ref results);
                    }
                    else
                    {
                        foreach (DbObjectType _dboType in objectTypes)
                        {
                            // Schema entries are skipped because the search needs an object
                            // element with name and schema children.
                            if (_dboType == DbObjectType.Schema)
                            {
                                continue;
                            }

                            DotBracketUtil.GetObjectsByConnName(schemaName, objectName, _dboType, connName, ref results);
                        }
                    }

                    // The result is set once per processed connection, so it turns true after the
                    // first connection without an exception.
                    _retValue = true;
                }
            }
            catch
            {
                _retValue = false;
            }
            return _retValue;
        }

        //****************************************************************
        /// Collects the named objects of a schema for the given connection string.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetObjects(string schemaName, string objectName, DbObjectType[] objectTypes, string connString, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                // As in the connection-name overload, a null or empty objectTypes searches the
                // tables, views, procedures and functions.
                if ((objectTypes == null) || (objectTypes.Length == 0))
                {
                    // The default list is assigned to the parameter, so the loop below runs over
                    // the four types.
                    objectTypes = new DbObjectType[] { DbObjectType.Table, DbObjectType.View, DbObjectType.ProcSchemaObject, DbObjectType.FuncSchemaObject };
                }
                if ((objectTypes != null) && (objectTypes.Length != 0))
                {
                    foreach (DbObjectType _dboType in objectTypes)
                    {
                        // Schema is skipped here as in the connection-name overload.
                        if (_dboType == DbObjectType.Schema)
                        {
                            continue;
                        }

                        // Each type triggers a fresh alias-node lookup inside
                        // GetObjectsByConnString.
                        DotBracketUtil.GetObjectsByConnString(schemaName, objectName, _dboType, connString, ref results);
                    }
                }

                _retValue = true;
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the named tables, views, procedures and functions of a connection.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetAllObjectsByConnName(string schemaName, string objectName, string connName, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                // Each per-type call catches its own failures, so all four types are tried even if
                // one fails.
                DotBracketUtil.GetObjectsByConnName(schemaName, objectName, DbObjectType.Table, connName, ref results);
                DotBracketUtil.GetObjectsByConnName(schemaName, objectName, DbObjectType.View, connName, ref results);
                DotBracketUtil.GetObjectsByConnName(schemaName, objectName, DbObjectType.ProcSchemaObject, connName, ref results);
                DotBracketUtil.GetObjectsByConnName(schemaName, objectName, DbObjectType.FuncSchemaObject, connName, ref results);
                _retValue = false;
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the named objects from the master cache of a connection.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetObjectsByConnName(string schemaName, string objectName, DbObjectType objectType, string connName, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                string _schemaColumn = null;
                string _objectColumn = null;
                // Connection-name predicate that FindObjects extends with the object path.
                string _xpathExpr = AliasXPath + "[@DBCONNNAME=\"" + connName + "\"]";
                // Tables and views share TABSCHEMA and TABNAME; procedures and functions use their
                // own pair, and other types leave both null.
                switch (objectType)
                {
                    case DbObjectType.Table:
                        _schemaColumn = "TABSCHEMA";
                        _objectColumn = "TABNAME";
                        break;
                    case DbObjectType.FuncSchemaObject:
                        _schemaColumn = "FUNCSCHEMA";
                        _objectColumn = "FUNCNAME";
                        break;
                    case DbObjectType.View:
                        _schemaColumn = "TABSCHEMA";
                        _objectColumn = "TABNAME";
                        break;
                    case DbObjectType.ProcSchemaObject:
                        _schemaColumn = "PROCSCHEMA";
                        _objectColumn = "PROCNAME";
                        break;

                }

                // The search runs on the master document through the string-path overload of
                // FindObjects.
                _retValue = DotBracketUtil.FindObjects(schemaName, objectName, objectType, _schemaColumn, _objectColumn, _xpathExpr, ref results);
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Finds the cached connection node whose key matches, ignoring the password.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        private static XmlNode FindAliasNode(string connString)
        {
            XmlNode _retValue = null;

            // The master document is reloaded on every call, replacing the shared MasterDom for
            // all later searches.
            Model _model = Model.createMaster();
            MasterDom = _model.DomInstance;

            // Only CACHECONNECTION elements directly under the root are compared.
            XmlNodeList _xmlNodeList = MasterDom.DocumentElement.SelectNodes(CacheElem.CACHECONNECTION.ToString());

            if (_xmlNodeList == null || _xmlNodeList.Count == 0)
            {
                return _retValue;
            }

            foreach (XmlNode _node in _xmlNodeList)
            {
                // The DBCONNNAME attribute holds the stored connection string compared against
                // connString.
                XmlAttribute _attr = _node.Attributes[ConnectionXml.DBCONNNAME];

                if (_attr == null)
                {
                    continue;
                }

                DbConnectionStringBuilder _connStrBuilder = new DbConnectionStringBuilder();
                string _connStr = _attr.Value;
                // Only ";Password" and ";password" are searched; other spellings of the key stay
                // in the string.
                int _pwdPos1 = _connStr.IndexOf(";Password");

                if (_pwdPos1 < 0)
                {
                    _pwdPos1 = _connStr.IndexOf(";password");
                }

                // A key found at position 0 is not stripped, since there is no preceding ";"
                // before it.
                if (_pwdPos1 > 0)
                {
                    int _pwdPos2 = _connStr.IndexOf(";", _pwdPos1 + 1);
                    string _leftString = _connStr.Substring(0, _pwdPos1);
                    string _rightString = null;

                    // Example: "Database=S;Password=x;User ID=u" finds the key at 10 and the next
                    // ";" at 21, leaving "Database=S" + ";User ID=u"; a password at the end leaves
                    // only the left part.
                    if (_pwdPos2 > 0)
                    {
                        _rightString = _connStr.Substring(_pwdPos2, _connStr.Length - _pwdPos2);
                    }

                    _connStr = _leftString + _rightString;
                }

                // Parsing a malformed connection string throws here; FindAliasNode has no catch,
                // so the exception reaches the caller's catch.
                _connStrBuilder.ConnectionString = _connStr;

                DbConnectionStringBuilder _connStrBuilderActual = new DbConnectionStringBuilder();
                // The requested connection string gets the same password removal, so the two sides
                // are compared on equal terms.
                string _pwdStr = connString;
                _pwdPos1 = _pwdStr.IndexOf(";Password");

                if (_pwdPos1 < 0)
                {
                    _pwdPos1 = _pwdStr.IndexOf(";password");
                }

                if (_pwdPos1 > 0)
                {
                    int _pwdPos2 = _pwdStr.IndexOf(";", _pwdPos1 + 1);
                    string _leftString = _pwdStr.Substring(0, _pwdPos1);
                    string _rightString = null;

                    if (_pwdPos2 > 0)
                    {
                        _rightString = _pwdStr.Substring(_pwdPos2, _pwdStr.Length - _pwdPos2);
                    }

                    _pwdStr = _leftString + _rightString;
                }

                _connStrBuilderActual.ConnectionString = _pwdStr;

                // Equivalent also matches connections having the same parameters in a different order.
                if (_connStrBuilder.EquivalentTo(_connStrBuilderActual))
                {
                    // The first equivalent connection wins; when none matches, null is returned.
                    _retValue = _node;
                    break;
                }
            }

            return _retValue;
        }

        //****************************************************************
        /// Collects the named objects from the alias node of a connection string.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetObjectsByConnString(string schemaName, string objectName, DbObjectType objectType, string connString, ref ArrayList results)
        {
            bool _retValue = false;
            try
            {
                // The alias node is looked up before the columns are chosen; a null node makes
                // FindObjects throw into its catch and return false.
                XmlNode _xmlNode = DotBracketUtil.FindAliasNode(connString);
                string _schemaColumn = null;
                string _objectColumn = null;

                switch (objectType)
                {
                    case DbObjectType.Table:
                        _schemaColumn = "TABSCHEMA";
                        _objectColumn = "TABNAME";
                        break;
                    case DbObjectType.FuncSchemaObject:
                        _schemaColumn = "FUNCSCHEMA";
                        _objectColumn = "FUNCNAME";
                        break;
                    case DbObjectType.View:
                        _schemaColumn = "TABSCHEMA";
                        _objectColumn = "TABNAME";
                        break;
                    case DbObjectType.ProcSchemaObject:
                        _schemaColumn = "PROCSCHEMA";
                        _objectColumn = "PROCNAME";
                        break;
                }

                // Delegates to the alias-node overload, which searches only under the matched
                // connection entry.
                _retValue = DotBracketUtil.FindObjects(schemaName, objectName, objectType, _schemaColumn, _objectColumn, _xmlNode, ref results);
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Searches the master cache for named objects.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool FindObjects(string schemaName, string objectName, DbObjectType objectType, string schemaColumn, string objectColumn, string xpath, ref ArrayList results)
        {
            bool _retValue = false;

            try
            {
                // _delimiter1 quotes the object name and _delimiter2 the schema name.
                string _delimiter1 = "\"";
                string _delimiter2 = "\"";

                DotBracketUtil.GetDelimiter(schemaName, ref _delimiter2);
                DotBracketUtil.GetDelimiter(objectName, ref _delimiter1);

                // Example for table EMP in schema S: xpath +
                // /TableS/Table[starts-with(TABNAME,"EMP") and starts-with(TABSCHEMA,"S")],
                // narrowed to exact matches below.
                if (StringUtil.hasValue(schemaName))
                {
                    xpath = xpath + "/" + CacheElement(objectType) + "S/" + CacheElement(objectType) +
                            "[starts-with(" + objectColumn + "," +
                            _delimiter1 + objectName + _delimiter1 + ") and starts-with(" + schemaColumn + "," +
                            _delimiter2 + schemaName + _delimiter2 + ")]";
                }
                else
                {
                    xpath = xpath + "/" + CacheElement(objectType) + "S/" + CacheElement(objectType) +
                            "[starts-with(" + objectColumn + "," +
                            _delimiter1 + objectName + _delimiter1 + ")]";
                }

                // Lazily loads the shared master document on first use.
                if (MasterDom == null)
                {
                    Model _model = Model.createMaster();
                    MasterDom = _model.DomInstance;
                }

                // xpath starts from AliasXPath, so it is evaluated from the document root of the
                // master cache.
                XmlNodeList _xmlNodeList = MasterDom.SelectNodes(xpath);

                if ((_xmlNodeList != null) && (results != null))
                {
                    foreach (XmlNode _node in _xmlNodeList)
                    {
                        if (_node == null)
                        {
                            continue;
                        }

                        XmlNode _match = null;

                        // With a schema, the node must match both the schema and the object name;
                        // otherwise the name alone decides.
                        if (StringUtil.hasValue(schemaName))
                        {
                            XmlNode _schemaMatch = null;
                            if (DotBracketUtil.MatchChildValue(_node, schemaColumn, schemaName, ref _schemaMatch))
                                DotBracketUtil.MatchChildValue(_node, objectColumn, objectName, ref _match);
                        }
                        else
                        {
                            DotBracketUtil.MatchChildValue(_node, objectColumn, objectName, ref _match);
                        }

                        if (_match == null)
                        {
                            continue;
                        }

                        // One entry per exactly matching object, read from its name column.
                        CompletionEntry _column = ConnectionXml.readCompletionEntry(_match, objectColumn);

                        if (_column != null)
                        {
                            results.Add(_column);
                        }
                    }
                }

                _retValue = true;
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Searches an alias node for named objects.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool FindObjects(string schemaName, string objectName, DbObjectType objectType, string schemaColumn, string objectColumn, XmlNode aliasNode, ref ArrayList results)
        {
            bool _retValue = false;
            string _delimiter1, _delimiter2;
            string _searchInfo;

            try
            {
                _delimiter1 = "\"";
                _delimiter2 = "\"";

                DotBracketUtil.GetDelimiter(schemaName, ref _delimiter2);
                DotBracketUtil.GetDelimiter(objectName, ref _delimiter1);

                _searchInfo = null;

                if (StringUtil.hasValue(schemaName))
                {
                    // With a schema, the path is relative to aliasNode, so only that connection
                    // entry is searched.
                    _searchInfo = CacheElement(objectType) + "S/" + CacheElement(objectType) +
                                  "[starts-with(" + objectColumn + "," + _delimiter1 + objectName + _delimiter1 + ")" +
                                  " and starts-with(" + schemaColumn + "," + _delimiter2 + schemaName + _delimiter2 + ")]";
                }
                else
                {
                    // The leading slash makes this path start at the document root rather than at
                    // aliasNode.
                    _searchInfo = "/" + CacheElement(objectType) + "S/" + CacheElement(objectType) +
                                  "[starts-with(" + objectColumn + "," + _delimiter1 + objectName + _delimiter1 + ")]";
                }

                // A null aliasNode throws here and the catch returns false.
                XmlNodeList _xmlNodeList = aliasNode.SelectNodes(_searchInfo);

                if ((_xmlNodeList != null) && (results != null))
                {
                    foreach (XmlNode _node in _xmlNodeList)
                    {
                        if (_node == null)
                        {
                            continue;
                        }

                        XmlNode _match = null;

                        // The same exact schema-then-name check as in the string-path overload.
                        if (StringUtil.hasValue(schemaName))
                        {
                            XmlNode _schemaMatch = null;
                            if (DotBracketUtil.MatchChildValue(_node, schemaColumn, schemaName, ref _schemaMatch))
                                DotBracketUtil.MatchChildValue(_node, objectColumn, objectName, ref _match);
                        }
                        else
                        {
                            DotBracketUtil.MatchChildValue(_node, objectColumn, objectName, ref _match);
                        }

                        if (_match == null)
                        {
                            continue;
                        }

                        // Entries are read from the object-name column of the matched element.
                        CompletionEntry _column = ConnectionXml.readCompletionEntry(_match, objectColumn);

                        if (_column != null)
                        {
                            results.Add(_column);
                        }
                    }
                }

                _retValue = true;
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }

        //****************************************************************
        /// Gets the cached information of a single column.
        //****************************************************************
        /// \NewPage
        /// \SumEnd
        internal static bool GetColumn(string schemaName, string objectName, string columnName, DbObjectType objectType, string connName, ref ArrayList results)
        {
            bool _retValue = false;

            try
            {
                // Connection-name predicate; the object and column path is appended below.
                string _xpath = AliasXPath + "[@DBCONNNAME=\"" + connName + "\"]";
                string _schemaColumn = null;
                string _objectColumn = null;
                string _colName = "COLNAME";

                // Tables and views read TABSCHEMA and TABNAME; procedures and functions use their
                // own pair.
                switch (objectType)
                {
                    case DbObjectType.Table:
                        _schemaColumn = "TABSCHEMA";
                        _objectColumn = "TABNAME";
                        break;

                    case DbObjectType.FuncSchemaObject:
                        _schemaColumn = "FUNCSCHEMA";
                        _objectColumn = "FUNCNAME";
                        break;

                    case DbObjectType.View:
                        _schemaColumn = "TABSCHEMA";
                        _objectColumn = "TABNAME";
                        break;

                    case DbObjectType.ProcSchemaObject:
                        _schemaColumn = "PROCSCHEMA";
                        _objectColumn = "PROCNAME";
                        break;
                }

                string _objectDelimiter = "\"";
                string _schemaDelimiter = "\"";
                string _columnDelimiter = "\"";

                DotBracketUtil.GetDelimiter(schemaName, ref _schemaDelimiter);
                DotBracketUtil.GetDelimiter(objectName, ref _objectDelimiter);
                DotBracketUtil.GetDelimiter(columnName, ref _columnDelimiter);

                // Uses XPath = instead of starts-with, so only exact names match and no
                // trailing-space trimming is applied.
                if (StringUtil.hasValue(schemaName) && StringUtil.hasValue(objectName) && StringUtil.hasValue(columnName))
                {
                    // Example: EMP in schema S, column ID gives
                    // AliasXPath[@DBCONNNAME="C"]/TableS/Table[TABNAME="EMP" and
                    // TABSCHEMA="S"]/COLUMNS/COLUMN[COLNAME="ID"].
                    _xpath = _xpath + "/" + CacheElement(objectType) + "S/" + CacheElement(objectType) +
                    "[" + _objectColumn + "=" + _objectDelimiter + objectName + _objectDelimiter + " and " +
                    _schemaColumn + "=" + _schemaDelimiter + schemaName + _schemaDelimiter + "]/" +
                    CacheElem.COLUMN.ToString() + "S/" + CacheElem.COLUMN.ToString() +
                    "[" + _colName + "=\"" + columnName + "\"]";
                }
                else if (!StringUtil.hasValue(schemaName) && StringUtil.hasValue(objectName) && StringUtil.hasValue(columnName))
                {
                    // Without a schema, a column of that name is returned from every schema's
                    // object named objectName.
                    _xpath = _xpath + "/" + CacheElement(objectType) + "S/" + CacheElement(objectType) +
                    "[" + _objectColumn + "=" + _objectDelimiter + objectName + _objectDelimiter + "]/" +
                    CacheElem.COLUMN.ToString() + "S/" + CacheElem.COLUMN.ToString() +
                    "[" + _colName + "=" + _columnDelimiter + columnName + _columnDelimiter + "]";
                }

                // Lazily loads the shared master document on first use.
                if (MasterDom == null)
                {
                    Model _model = Model.createMaster();
                    MasterDom = _model.DomInstance;
                }

                // If objectName or columnName is empty, neither branch applies and the path stays
                // the connection predicate alone, so the connection entries themselves are read
                // below.
                XmlNodeList _xmlNodeList = MasterDom.SelectNodes(_xpath);

                if ((_xmlNodeList != null) && (results != null))
                {
                    foreach (XmlNode _node in _xmlNodeList)
                    {
                        if (_node == null)
                        {
                            continue;
                        }

                        // No MatchChildValue step follows, because the path already compares exact
                        // values; each selected node is read using its COLNAME child.
                        CompletionEntry _column = ConnectionXml.readCompletionEntry(_node, _colName);

                        if (_column != null)
                        {
                            results.Add(_column);
                        }
                    }
                }

                _retValue = true;
            }
            catch
            {
                _retValue = false;
            }

            return _retValue;
        }
    }
}
