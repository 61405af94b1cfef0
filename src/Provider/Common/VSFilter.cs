/*
 * Holds the filter settings for one Server Explorer folder and turns them into SQL fragments that
 * limit which objects are listed. The constructor that takes a db object copies the
 * connection-level filter values and looks up the folder's name filter in the folder options
 * table. The two-argument GetFilterString builds a clause starting with " where ". It combines the
 * name prefix, the schemas from SchemaFilter and the connection's schema list keyword, the AS400
 * "*ALL" case, system schema exclusion and a routine module condition. While it runs it rewrites
 * SchemaFilter and restores it before returning, and it may fill DbNameFilter as a side effect.
 * The three-argument overload builds a simpler clause starting with " and ", and both wrap
 * failures in VSFilterException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using IBM.Data.DB2;

namespace IBM.Data.Tools.Provider.Common
{
    /**
     * 
     * This class defines the filter that is used to determine what objects gets displayed in the IDE Server Explorer.
     * 
     */


    public class VSFilter
    {

        /**
         * 
         * Determines whether the objects are refreshed when the IDE loads.
         * 
         */
        private bool _refreshOnIdeLoad = true; 

        /**
         * 
         * Determines if the explorer should include system schemas in an objects schema filter.
         *  
         */
        private bool _excludeSystemSchemas = true;

        /**
         * 
         * Determines whether the explorer should retrieve the result sets from a stored procedure or function
         * 
         * 
         */
        private bool _discoverResultSets = true;
        /**
         * 
         * Property to get and set the schema filter
         * 
         */
        private string _schemaFilter;


        /**
         * 
         * Property to get and set the name filter.
         * 
         */
        private string _dbNameFilter;

        /**
         * 
         * Property to get and set the table types filter.
         * 
         */
        private string _tableTypesFilter;

        /**
         * 
         * Property to get and set the filter used to prefilter the explorer objects  
         * 
         */

        private string _filter;
        /**
         * 
         * Reflects the underlying db object.
         * 
         */

        private VSDbProviderObjectBase _dbObjectBase;



        /**
          * 
          * Default constructor
          * 
          */

        public VSFilter()
        {
        }

        /**
         * 
         * Constructor that takes the ref to the db object and initalizes the filter options
         * 
         * @param dbObjectBase {VSDbProviderObjectBase}- reflects the db obj
         * 
         */


        public VSFilter(VSDbProviderObjectBase dbObjectBase)
        {
            // Must be assigned before InitFilterOptions, which reads it right away. A null db
            // object therefore fails inside the constructor.
            _dbObjectBase = dbObjectBase;
            this.InitFilterOptions();
        }



  

       /**
        * 
        * Determines if system schemas should be excluded from the display 
        * 
        */

        public bool ExcludeSystemSchemas
        {
            // Defaults to true through the field initializer. Some helpers below read the field
            // directly instead of this property, with the same result.
            get { return (this._excludeSystemSchemas); }
            set { this._excludeSystemSchemas = value; }
        }
        /**
         * 
         * The filter for the schemas whose objects are displayed.
         * 
         */
        public String SchemaFilter
        {
            get { return (this._schemaFilter); }
            set { this._schemaFilter = value; }
        }

        /**
         * 
         * The filter for the database name on which to filter against.
         * 
         */
        public String DbNameFilter
        {
            get { return (this._dbNameFilter); }
            set { this._dbNameFilter = value; }
        }

        /**
         * 
         * The filter for the table types to display.
         * 
         */

        [XmlElement("TableTypesFilter")]
        public String TableTypesFilter
        {
            get { return (this._tableTypesFilter); }
            set { this._tableTypesFilter = value; }
        }

        /**
         * 
         * Property to get and set the filter used to prefilter the explorer objects  
         * 
         */

        public String Filter
        {
            get { return (this._filter); }
            set { this._filter = value; }
        }

        /**
         * 
         * Property to get and set whether the objects are refreshed when the IDE loads.
         * 
         */
        public bool RefreshOnIDELoad
        {
            // Defaults to true, so a filter built with the default constructor refreshes on load
            // unless the setter is called.
            get { return (this._refreshOnIdeLoad); }
            set { this._refreshOnIdeLoad = value; }
        }

        /**
         * 
         * Property to get and set the behavior on whether or not to discover result sets
         * 
         */
        public bool DiscoverResultSets
        {
            get { return (this._discoverResultSets); }
            set { this._discoverResultSets = value; }
        }

        /**
         * 
         * Property to get or set the reference to the db object
         * 
         */
        public VSDbProviderObjectBase DbObjectBase
        {
            get { return (this._dbObjectBase); }
            set { this._dbObjectBase = value; }
        }

        /**
         * 
         * Initializes the filter options
         * 
         */
        
        internal void InitFilterOptions()
        {
            // Without connection filter info the early return leaves every string filter null and
            // the booleans at their defaults. GetFilterString then falls back to the connection's
            // schema list or the default schema handling.
            if (null == _dbObjectBase.VsConnectionInst.ConnFilterInfo)
                return;

            // The folder name is required because the folder options lookup below matches rows on
            // it. An unnamed object keeps no connection-level filters at all.
            if (null == _dbObjectBase.FolderName || "" == _dbObjectBase.FolderName)
                return;

            // get filters from dataconn filter rows
            this.SchemaFilter = _dbObjectBase.VsConnectionInst.ConnFilterInfo.SchemaFilter;
            // These are plain copies, so a later change to the connection filter info is not seen
            // until InitFilterOptions runs again.
            this.DbNameFilter = _dbObjectBase.VsConnectionInst.ConnFilterInfo.DbNameFilter;
            this.TableTypesFilter = _dbObjectBase.VsConnectionInst.ConnFilterInfo.TableTypesFilter;
            this.ExcludeSystemSchemas = _dbObjectBase.VsConnectionInst.ConnFilterInfo.ExcludeSystemSchemas;

            // Only the first table is scanned. Column 1 holds the folder name and column 2 the
            // filter text. The first matching row wins, the comparison is case-sensitive, and with
            // no match Filter keeps its previous value.
            foreach (DataRow rw in _dbObjectBase.VsConnectionInst.ConnFilterInfo.FolderOptions.Tables[0].Rows)
            {
                if (string.Compare(rw[1].ToString(), _dbObjectBase.FolderName) == 0)
                { // found matching folder
                    Filter = rw[2].ToString();
                    break;
                }
            }
        } // InitFilterOptions

        /**
      * 
      * Constructs the correct string to filter against.
      * Note: this method only works for db2 and informix tables/columns.
      * 
      */
        public string GetFilterString(string schemaFilterColumnName, string nameFilterColumnName)
        {

            // filterStr stays null until some clause applies, so the method can return null, for
            // example when no filter, no schema list and no exclusion are in effect.
            string filterStr = null;
            bool useUserLibraryList = false;
            bool fRunStatsNonSchemaQuery = false;
            bool isAS400 = false;
            string dbSchema = null;
            string[] moduleNameParts = null;
            string[] ArrayDbSchemaNames = null;
            string[] ArraySchemaNames = null;
            string[] ArrayAllSchemaNames = null;
            IBM.Data.Tools.IBMObjects.DataConn datcon = null;


            // Argument checks sit outside the try block, so callers get an ArgumentException here
            // instead of a VSFilterException.
            if (schemaFilterColumnName == null || schemaFilterColumnName.Length == 0)
            {
                throw new ArgumentException("GetFilterString");
            }

            if (nameFilterColumnName == null || nameFilterColumnName.Length == 0)
            {
                throw new ArgumentException("GetFilterString");
            }

            if (null != Filter && Filter.Length != 0)
            {
                // Name prefix match, for example Filter "EMP" with column NAME gives " where
                // RTRIM(NAME) like 'EMP%'". A quote in the value is doubled by EscapeLiteral.
                filterStr = " where RTRIM(" + nameFilterColumnName + ") like '" + EscapeLiteral(Filter) + "%'";
            }

            try
            {
                // Everything from here on runs inside the try block, so any failure, including a
                // null dereference, is rethrown as VSFilterException.
                datcon = this._dbObjectBase.VsConnectionInst.DataConn;

                // Each link in the chain is null-checked before the platform name is read. The
                // platform name is upper-cased before it is compared with "AS400".
                if (null != datcon && null != datcon.VsConnInst && null != datcon.VsConnInst.DataConn
                    && datcon.VsConnInst.DataConn.DbPlatformName.ToUpper() == "AS400")
                {
                    isAS400 = true;
                }

                if (null != SchemaFilter && SchemaFilter.Length != 0)
                {
                    // The "*ALL" case replaces the whole clause built so far. GetAllSchemasFilter
                    // re-adds the name prefix itself.
                    if (isAS400 && SchemaFilter.Contains("*ALL"))
                    {
                        filterStr = GetAllSchemasFilter(schemaFilterColumnName, nameFilterColumnName);
                    } // select all schemas
                    else
                    {
                        dbSchema = null;
                        // The connection's schema list keyword is read only for DB2Connection and
                        // IfxConnection. Any other connection type leaves dbSchema null and takes
                        // the default path.
                        if (_dbObjectBase.DbConnection is DB2Connection)
                        {
                            dbSchema = ((DB2Connection)_dbObjectBase.DbConnection)._connSettings._kwSchemaList;
                        }
                        else if (_dbObjectBase.DbConnection is IBM.Data.Informix.IfxConnection)
                        {
                            dbSchema = ((IBM.Data.Informix.IfxConnection)_dbObjectBase.DbConnection)._connSettings._kwSchemaList;
                        }

                        // With no schema list on the connection, filtering relies only on
                        // SchemaFilter and the exclusion settings.
                        if (null == dbSchema || dbSchema.Trim().Length <= 0)
                        {
                            this.AddDefaultSchemaFilter(schemaFilterColumnName, nameFilterColumnName, ref filterStr, ref useUserLibraryList, ref fRunStatsNonSchemaQuery, isAS400, datcon);
                        }
                        else if (isAS400 && dbSchema.Contains("*ALL"))
                        {
                            filterStr = GetAllSchemasFilter(schemaFilterColumnName, nameFilterColumnName);
                        }
                        else
                        {
                            // Saved before the module split and the quote stripping below change
                            // the property, so the value can be restored at the end.
                            string schemaFilterWithModule = SchemaFilter;
                            if (null != datcon
                                && datcon.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported)
                                && null != SchemaFilter && SchemaFilter.Trim().Length > 0)
                            {
                                char[] moduleSeparator = { '.' };
                                moduleNameParts = SchemaFilter.Split(moduleSeparator);
                                // This overwrites the SchemaFilter property itself, not a local
                                // copy. With "MYSCHEMA.MYMOD", moduleNameParts becomes
                                // ["MYSCHEMA","MYMOD"] and SchemaFilter becomes "MYSCHEMA". The
                                // original value is restored once the filter is built, so later
                                // calls still see the module name.
                                SchemaFilter = moduleNameParts[0];
                            }

                            // Quotes are stripped from the connection's list so that names like
                            // "A","B" become plain A,B before splitting.
                            dbSchema = dbSchema.Replace("\"", "");
                            dbSchema = dbSchema.Replace("'", "");

                            char[] separator = { ',' };
                            // Split on commas without removing empty entries, so "A,,B" yields an
                            // empty middle name. The branch for an empty SchemaFilter below does
                            // remove them.
                            ArrayDbSchemaNames = dbSchema.Split(separator);

                            SchemaFilter = SchemaFilter.Replace("\"", "");
                            SchemaFilter = SchemaFilter.Replace("'", "");

                            ArraySchemaNames = SplitSchemaFilter();

                            // Connection names come first, then the filter's names, with no
                            // duplicate removal. Example: dbSchema "A,B" and SchemaFilter "C D"
                            // give [A,B,C,D].
                            ArrayAllSchemaNames = new string[ArrayDbSchemaNames.Length + ArraySchemaNames.Length];
                            ArrayDbSchemaNames.CopyTo(ArrayAllSchemaNames, 0);
                            ArraySchemaNames.CopyTo(ArrayAllSchemaNames, ArrayDbSchemaNames.Length);

                            // The existing filterStr is passed in so the name prefix built above
                            // can be combined with the schema conditions.
                            filterStr = VSProviderFactory.addMultipleSchFiltering(schemaFilterColumnName, filterStr, ArrayAllSchemaNames, isAS400, this._excludeSystemSchemas, _dbObjectBase.DbConnection);

                            // moduleNameParts is set only when the same module feature check
                            // passed at 305. Otherwise AddModuleFilter returns before it reads the
                            // array.
                            filterStr = AddModuleFilter(schemaFilterColumnName, nameFilterColumnName, filterStr, moduleNameParts, datcon);
                            // Restores both the module part and any quotes removed at 325, so the
                            // property reads the same after the call as before.
                            SchemaFilter = schemaFilterWithModule;
                        }
                    }
                }
                else // this is the case of ''
                {
                    // SchemaFilter is null or empty, so only the connection's schema list, if any,
                    // decides which schemas are shown.
                    dbSchema = null;
                    if (_dbObjectBase.DbConnection is DB2Connection)
                    {
                        dbSchema = ((DB2Connection)_dbObjectBase.DbConnection)._connSettings._kwSchemaList;
                    }
                    else if (_dbObjectBase.DbConnection is IBM.Data.Informix.IfxConnection)
                    {
                        dbSchema = ((IBM.Data.Informix.IfxConnection)_dbObjectBase.DbConnection)._connSettings._kwSchemaList;
                    }

                    if (null == dbSchema || dbSchema.Trim().Length <= 0)
                    {
                        this.AddDefaultSchemaFilter(schemaFilterColumnName, nameFilterColumnName, ref filterStr, ref useUserLibraryList, ref fRunStatsNonSchemaQuery, isAS400, datcon);
                    }
                    else if (isAS400 && dbSchema.Contains("*ALL"))
                    {
                        filterStr = GetAllSchemasFilter(schemaFilterColumnName, nameFilterColumnName);
                    }
                    else
                    {
                        dbSchema = dbSchema.Replace("\"", "");
                        dbSchema = dbSchema.Replace("'", "");

                        char[] separator = { ',' };
                        // Empty entries are dropped here, so a trailing comma in the keyword adds
                        // no blank schema name.
                        ArrayDbSchemaNames = dbSchema.Split(separator, StringSplitOptions.RemoveEmptyEntries);

                        filterStr = VSProviderFactory.addMultipleSchFiltering(schemaFilterColumnName, filterStr, ArrayDbSchemaNames, isAS400, this._excludeSystemSchemas, _dbObjectBase.DbConnection);
                    }
                }

                // This runs after filterStr is built, so it does not affect the returned clause.
                // It fills DbNameFilter from the connection's database name keyword for later
                // readers.
                if (string.IsNullOrEmpty(DbNameFilter))
                {
                    if (_dbObjectBase.DbConnection is DB2Connection)
                    {
                        this.DbNameFilter = ((DB2Connection)_dbObjectBase.DbConnection)._connSettings._kwDBName;
                    }
                    else if (_dbObjectBase.DbConnection is IBM.Data.Informix.IfxConnection)
                    {
                        this.DbNameFilter = ((IBM.Data.Informix.IfxConnection)_dbObjectBase.DbConnection)._connSettings._kwDBName;
                    }
                }
              
                return filterStr;
            }
            catch (Exception e)
            {
                // The original exception is kept as the inner exception.
                throw new VSFilterException("Could not create filter SQL", e);
            }
        }

        /**
         * 
         * Adds the filtering used when the connection defines no schema list.
         * 
         */
        private void AddDefaultSchemaFilter(string schemaFilterColumnName, string nameFilterColumnName, ref string filterStr, ref bool useUserLibraryList, ref bool fRunStatsNonSchemaQuery, bool isAS400, IBM.Data.Tools.IBMObjects.DataConn datcon)
        {
            // Used when the connection has no schema list. It applies SchemaFilter alone, or the
            // system schema exclusion when SchemaFilter is empty, then the module condition.
            string[] moduleNameParts = null;
            string[] ArraySchemaNames = null;
            // Saved so the module split and the quote stripping can be undone at the end of this
            // method.
            string schemaFilterWithModule = SchemaFilter;

            if (null != datcon
                && datcon.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported)
                && null != SchemaFilter && SchemaFilter.Trim().Length > 0)
            {
                char[] moduleSeparator = { '.' };
                moduleNameParts = SchemaFilter.Split(moduleSeparator);
                // This mutates SchemaFilter in the same way as the list path. "S.M" leaves
                // SchemaFilter as "S" and keeps "M" for AddModuleFilter, until it is restored at
                // the end.
                SchemaFilter = moduleNameParts[0];
            }

            if (null != SchemaFilter && SchemaFilter.Length != 0)
            {
                // Reports back through the ref argument whether the filter names the user library
                // list.
                useUserLibraryList = SchemaFilter.Contains("*USRLIBL");

                // As in GetFilterString, "*ALL" on AS400 replaces the clause, name prefix
                // included.
                if (isAS400 && SchemaFilter.Contains("*ALL"))
                {
                    filterStr = GetAllSchemasFilter(schemaFilterColumnName, nameFilterColumnName);
                }
                else
                {
                    SchemaFilter = SchemaFilter.Replace("\"", "");
                    SchemaFilter = SchemaFilter.Replace("'", "");

                    // The names are split on commas if any are present, otherwise on blanks.
                    ArraySchemaNames = SplitSchemaFilter();

                    filterStr = VSProviderFactory.addMultipleSchFiltering(schemaFilterColumnName, filterStr, ArraySchemaNames, isAS400, this._excludeSystemSchemas, _dbObjectBase.DbConnection);
                }
            }
            else if (ExcludeSystemSchemas)
            {
                // This path requires datcon to be non-null. For IDS the lowercase 'sys%' pattern
                // is used: on the schema column for the Procedures and Functions folders, and on
                // the name column for other folders. Other platforms use 'SYS%' on the schema
                // column.
                if (datcon.DbPlatformName.Trim().Equals("IDS"))
                {
                    if (_dbObjectBase.FolderName.Equals("Procedures") || _dbObjectBase.FolderName.Equals("Functions"))
                    {
                        if (null == filterStr || filterStr.Length == 0)
                        {
                            filterStr = " where " + schemaFilterColumnName + " not like 'sys%' ";
                        }
                        else
                        {
                            filterStr = filterStr + " and " + schemaFilterColumnName + " not like 'sys%'";
                        }
                    }
                    else
                    {
                        if (null == filterStr || filterStr.Length == 0)
                        {
                            filterStr = " where " + nameFilterColumnName + " not like 'sys%' ";
                        }
                        else
                        {
                            filterStr = filterStr + " and " + nameFilterColumnName + " not like 'sys%'";
                        }
                    }
                }
                else
                {
                    if (null == filterStr || filterStr.Length == 0)
                    {
                        filterStr = " where " + schemaFilterColumnName + " not like 'SYS%' ";
                    }
                    else
                    {
                        filterStr = filterStr + " and " + schemaFilterColumnName + " not like 'SYS%'";
                    }
                }
            }
            else if (datcon.DbPlatformName.Trim().Equals("IDS")
                && (_dbObjectBase.FolderName.Equals("Procedures") || _dbObjectBase.FolderName.Equals("Functions")))
            {
                if (null == filterStr || filterStr.Length == 0)
                {
                    filterStr = " where ((p.owner = 'sysproc') or (p.owner = 'sysibm') or (p.owner = 'informix'))";
                }
                else
                {
                    filterStr = filterStr + " and ((p.owner = 'sysproc') or (p.owner = 'sysibm') or (p.owner = 'informix'))";
                }
            }

            // The module condition is applied on every path here, including the "*ALL" one.
            filterStr = AddModuleFilter(schemaFilterColumnName, nameFilterColumnName, filterStr, moduleNameParts, datcon);
            SchemaFilter = schemaFilterWithModule;
        }

        /**
         * 
         * Builds the filter that selects all schemas.
         * 
         */
        private string GetAllSchemasFilter(string schemaFilterColumnName, string nameFilterColumnName)
        {
            // Both the "*ALL" literal and any value matching '%' are accepted. The exclusion and
            // name prefix conditions are then appended with AND.
            string filterStr = " where RTRIM(" + schemaFilterColumnName + ") like '*ALL' OR RTRIM(" + schemaFilterColumnName + ") like '%'";

            if (ExcludeSystemSchemas)
            {
                filterStr = filterStr + " AND " + schemaFilterColumnName + " not like 'SYS%' ";
            }

            if (null != Filter && Filter.Length != 0)
            {
                filterStr = filterStr + " AND RTRIM(" + nameFilterColumnName + ") like '" + EscapeLiteral(Filter) + "%'";
            }

            return filterStr;
        }

        /**
         * 
         * Splits the schema filter into the schema names.
         * 
         */
        private string[] SplitSchemaFilter()
        {
            // A comma takes precedence over blanks, so "A, B" gives ["A"," B"] with the leading
            // blank kept, while "A B" gives ["A","B"]. SchemaFilter must be non-null here.
            if (SchemaFilter.Contains(","))
            {
                char[] separator = { ',' };
                return SchemaFilter.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            }

            char[] blankSeparator = { ' ' };
            return SchemaFilter.Split(blankSeparator, StringSplitOptions.RemoveEmptyEntries);
        }

        /**
         * 
         * Adds the routine module filter for procedure and routine queries.
         * 
         */
        private string AddModuleFilter(string schemaFilterColumnName, string nameFilterColumnName, string filterStr, string[] moduleNameParts, IBM.Data.Tools.IBMObjects.DataConn datcon)
        {
            // Without module support the clause is returned unchanged, so a null moduleNameParts
            // is never read.
            if (null == datcon || !datcon.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ModuleSupported))
                return filterStr;

            // Only the column pairs PROCSCHEMA/PROCNAME and ROUTINESCHEMA/SPECIFICNAME get a
            // module condition. Other catalog queries pass through unchanged.
            bool isProcedureQuery = null != schemaFilterColumnName && schemaFilterColumnName.Trim().Equals("PROCSCHEMA")
                && null != nameFilterColumnName && nameFilterColumnName.Trim().Equals("PROCNAME");
            bool isRoutineQuery = null != schemaFilterColumnName && schemaFilterColumnName.Trim().Equals("ROUTINESCHEMA")
                && null != nameFilterColumnName && nameFilterColumnName.Trim().Equals("SPECIFICNAME");

            if ((!isProcedureQuery && !isRoutineQuery) || null == SchemaFilter || SchemaFilter.Trim().Length <= 0)
                return filterStr;

            // Example: "S" has one part and adds "ROUTINEMODULENAME IS NULL". "S.M" adds
            // "ROUTINEMODULENAME = 'M'". In "S.M.X" only M is used.
            if (moduleNameParts.Length <= 1)
            {
                filterStr = filterStr + " and ROUTINEMODULENAME IS NULL";
            }
            else if (!"IGNOR_MODULE_IMPLEMENTATION_4NOW_LID014504".Equals(moduleNameParts[1]))
            {
                filterStr = filterStr + " and ROUTINEMODULENAME = '" + EscapeLiteral(moduleNameParts[1]) + "'";
            }

            return filterStr;
        }

        /**
         * 
         * Doubles the single quotes of a value placed in an SQL string literal.
         * 
         */
        private static string EscapeLiteral(string value)
        {
            // A null value passes through as null. For example, "O'Brien" becomes "O''Brien", so
            // it stays one SQL string literal.
            return (null == value) ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds conditions that each begin with " and ", for appending to an existing WHERE
        /// clause. It has no "%" suffix, no connection schema list, no AS400 handling and no module
        /// condition.
        /// </summary>
        public string GetFilterString(string schemaFilterColumnName, string nameFilterColumnName, bool bjustandded)
        {

            string filterStr = null;


            if (schemaFilterColumnName == null || schemaFilterColumnName.Length == 0)
            {
                throw new ArgumentException("GetFilterString");
            }

            if (nameFilterColumnName == null || nameFilterColumnName.Length == 0)
            {
                throw new ArgumentException("GetFilterString");
            }

            try
            {

                if (null != Filter && Filter.Length != 0)
                {
                    // Filter is used as the whole LIKE pattern. "EMP" matches only EMP, while
                    // "EMP%" matches the prefix.
                    filterStr = " and RTRIM(" + nameFilterColumnName + ") like '" + EscapeLiteral(Filter) + "'";
                }

                if (null != SchemaFilter && SchemaFilter.Length != 0)
                {
                    // When Filter is unset, C# concatenates the null filterStr as empty, so the
                    // result still starts with " and".
                    filterStr = filterStr + " and RTRIM(" + schemaFilterColumnName + ") like '" + EscapeLiteral(SchemaFilter) + "'";
                }
                else if (ExcludeSystemSchemas)
                {
                    // Both branches add the same condition. The first also leaves a trailing
                    // blank.
                    if (null == filterStr || filterStr.Length == 0)
                    {
                        filterStr = " and " + schemaFilterColumnName + " not like 'SYS%' ";
                    }
                    else
                    {
                        filterStr = filterStr + " and " + schemaFilterColumnName + " not like 'SYS%'";
                    }
                }

                return filterStr;
            }
            catch (Exception e)
            {
                // Failures are wrapped the same way as in the two-argument overload.
                throw new VSFilterException("Could not create filter SQL", e);
            }
        }

    }
}
