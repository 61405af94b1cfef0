using System;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.DB2;
using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// Class to resolve VS DB2 Object Identifiers into strings and to "contract" strings into identifiers.
	/// </summary>
	internal class VSSqlIdentifierResolver : DataObjectIdentifierResolver, IObjectWithSite
	{
		/// <summary>
        /// VsConnection private variable
        /// </summary>
        private VSConnection vsConn;
        /// <summary>
        /// Schema and name of the last identifier whose schema was resolved
        /// </summary>
        private object[] lastIdentifier = new object[4];
        /// <summary>
        /// Private variable to hold default schema
        /// </summary>	    
        private string defaultSchema = ""; 
		/// <summary>
		/// Creates an instance of the VSSqlIdentifierResolver class.
		/// </summary>
		/// <param name="vsConn">VSConnection object</param>
		
		public VSSqlIdentifierResolver(VSConnection vsConn)
		{
			this.vsConn = vsConn;
		}	

		/// <summary>
		/// Given a type name and an array of subobjects, this method returns an array of subobjects
		/// that have valid identifiers.
		/// </summary>
		/// <param name="typeName">A System.String containing a type name</param>
		/// <param name="subObjects">An array of System.Objects, representing subobjects</param>
		/// <returns>An array of System.Objects, representing subobjects with valid identifiers</returns>
		
		protected override object[] ExpandIdentifier(string typeName, object[] subObjects)
		{
            if( typeName == null )
            {
                throw new ArgumentNullException("typeName");
            }

            object[] returnArray = null;

            if( subObjects != null ) // defect CCSD00112632
            {
                // Missing leading parts are padded on the left. For a Column (length 3) given two
                // parts, the copy starts at index 1, so index 0, the schema, stays null.
                int lenSubObjects = GetIdentifierLength(typeName);
                // When more parts are supplied than the type expects, the array grows to hold all
                // of them rather than cutting any off.
                if( subObjects.Length > lenSubObjects )
                    lenSubObjects = subObjects.Length;
            
                if( lenSubObjects > 0 )
                {
                    returnArray = new Object[lenSubObjects];
                    try
                    {                  
                        subObjects.CopyTo(returnArray, lenSubObjects - subObjects.Length);                    
                    }
                    catch
                    {
                        // A copy failure, such as an element that cannot be stored, is reported as
                        // InvalidOperationException instead of the underlying array exception.
                        throw new InvalidOperationException();
                    }

                    // Only a non-null, non-string schema is replaced with the user ID; a null
                    // schema stays null here.
                    if( !(returnArray[0] is string) && (returnArray[0] != null) )
                    {
                        defaultSchema = vsConn.DefaultUserID;
                        returnArray[0] = defaultSchema;
                    }
                }
            }            

            return returnArray;
		}

        /// <summary>
        /// This method is called from FormatIdentifierParts && CloneDataObject methods of Server Explorer.
        /// Fills in the schema of an identifier that has none.
        /// </summary>
        /// <param name="serverExplorerCall">A System.String containing a type name</param>
        /// <param name="subObjects">An array of System.Objects, representing subobjects</param>
        /// <param name="uNameDelim">Used for Unicode-Mixed programs</param>
        /// <returns>An array of System.Objects, representing subobjects with valid identifiers</returns>
        public override object[] ExpandIdentifier(string serverExplorerCall, object[] subObjects, bool uNameDelim)
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_IBMDataObjectIdentifierResolver_ExpandIdentifier);

            if (serverExplorerCall == null)
            {
                throw new ArgumentNullException("typeName");
            }

            object[] returnArray = null;

            if (subObjects != null) // CCSD00112632
            {
                // The schema is reset on each call so a value from an earlier call cannot leak in
                // when this identifier already has a string schema.
                defaultSchema = null;
                int lenSubObjects = GetIdentifierLength(serverExplorerCall);
                if (subObjects.Length > lenSubObjects)
                    lenSubObjects = subObjects.Length;

                if (lenSubObjects > 0)
                {
                    returnArray = new Object[lenSubObjects];
                    try
                    {
                        subObjects.CopyTo(returnArray, lenSubObjects - subObjects.Length);
                    }
                    catch
                    {
                        throw new InvalidOperationException();
                    }

                    // Index 0 is the schema, and any non-string value there, null included, starts
                    // the lookup chain below.
                    if (!(returnArray[0] is string))
                    {
                        // The order of lookups is: converter string, then last resolved
                        // identifier, then catalog query, then connection schema, then user ID.
                        defaultSchema = DB2ObjectIdentifierConverter.getfinalStr();

                        if (defaultSchema != null && defaultSchema.Trim().Length != 0)
                        {
                            // The converter string is taken as schema.name. For "S1.T1" with name
                            // part T1, the schema becomes S1; if the name part does not match, the
                            // whole string stays as the schema.
                            string[] parts = defaultSchema.Split(new char[] { '.' });
                            if ((parts.Length > 1) && (parts[1] != null) && (returnArray[1] != null)
                                && SQLIdentifierFormatter.ParseUserIdentifier(parts[1]).Equals(returnArray[1].ToString()))
                            {
                                defaultSchema = parts[0];
                                defaultSchema = SQLIdentifierFormatter.ParseUserIdentifier(defaultSchema);
                            }
                        }
                        else if ((lastIdentifier[1] != null) && (lastIdentifier[1].ToString().Trim().Length > 0)
                            && (returnArray[1] != null) && lastIdentifier[1].ToString().Equals(returnArray[1].ToString()))
                        {
                            defaultSchema = lastIdentifier[0].ToString();
                        }
                        else if (returnArray[1] != null)
                        {
                            defaultSchema = this.FindSchemaForObject(vsConn, serverExplorerCall, returnArray[1].ToString());
                        }

                        // Every lookup may give null, and the connection's current schema, then
                        // the user ID, act as the last fallbacks.
                        if (defaultSchema == null)
                        {
                            if (vsConn.CurrentSchema == null)
                                defaultSchema = vsConn.DefaultUserID;
                            else
                                defaultSchema = vsConn.CurrentSchema;
                        }

                        // The result is cached for the next call's name match, so lastIdentifier
                        // always holds the most recent lookup made here.
                        lastIdentifier[0] = defaultSchema;
                        lastIdentifier[1] = returnArray[1];
                    }

                    // When returnArray[0] already held a string, defaultSchema is still null from
                    // the reset and the caller's schema is kept.
                    if (defaultSchema != null)
                        returnArray[0] = defaultSchema;
                }
            }

            if (returnArray != null)
            {
                for (int i = 0; i < returnArray.Length; i++)
                {
                    VsaiDB2Trace.pdFncData1(Convert.ToUInt32(864), Convert.ToUInt32(1), VsaiDB2Trace.PD_TYPE_STRING, 0, "identifier " + i + " " + returnArray[i]);
                }
            }

            return returnArray;
        }
        
        /// <summary>
        /// Finds the default schema for an object in the informix.systables table.This method
        /// is required when the "run" command is initiated from the unqualified objects
        /// in SE.
        /// </summary>
        /// <param name="vsConn">VSConnection object</param>
        /// <param name="objectType">Type of DB2 object</param>
        /// <param name="objectName">Name of the DB2 object</param>
        /// <returns>Default schema</returns>
        private string FindSchemaForObject(VSConnection vsConn, string objectType, string objectName)
        {
            string defaultSchema = null;
            string query = "";
            // A null or blank name gives null, so the caller moves on to its connection fallbacks.
            if (objectName == null || objectName.Trim().Length == 0)
                return defaultSchema;
            try { 

            // The comparison ignores case, so "Table" and "TABLE" both query; any other type skips
            // the query and returns null.
            if(objectType!=null && objectType.ToUpper().Equals("TABLE"))
            {
                    query = "SELECT owner "
                           + "  FROM informix.systables "
                           + "  WHERE tabname = ?";

                    IBM.Data.DB2.DB2Connection dbConn = (DB2Connection)vsConn.DbConnectionInst;
                    IBM.Data.DB2.DB2Command dbCmd = dbConn.CreateCommand();
                    dbCmd.CommandText = query;
                    System.Data.Common.DbParameter tabName = dbCmd.CreateParameter();
                    tabName.Value = objectName;
                    dbCmd.Parameters.Add(tabName);
                    IBM.Data.DB2.DB2DataReader dbReader = dbCmd.ExecuteReader();
                    try
                    {
                        // With several owners sharing a table name, only the first row read is used.
                        dbReader.Read();
                        defaultSchema = dbReader.GetString(0);
                    }
                    finally
                    {
                        dbReader.Close();
                        dbCmd.Dispose();
                    }
            }
            }
            catch
            {
                // Any failure, including no matching row, gives the null or partial result instead
                // of throwing, so the caller can still fall back to the connection schema.
                return defaultSchema;
            }

            return defaultSchema;
        }

        /// <summary>
        /// Returns the number of parts an identifier of the given type has.
        /// </summary>
        /// <param name="typeName">A System.String containing a type name</param>
        /// <returns>Number of identifier parts</returns>
        internal static int GetIdentifierLength(string typeName)
        {
            // This is the expected part count, schema first. Unknown type names count as two
            // parts, schema and name.
            switch (typeName)
            {
                case "":
                    return 0;
                case "User":
                    return 1;
                case "Table":
                case "View":
                case "Table__SE":
                case "View__SE":
                case "Procedure__SE":
                case "Function__SE":
                case "StoredProcedure":
                case "Function":
                    return 2;
                case "Column":
                case "Index":
                case "ForeignKey":
                case "ViewColumn":
                case "StoredProcedureParameter":
                case "StoredProcedureColumn":
                case "FunctionParameter":
                case "FunctionColumn":
                    return 3;
                case "IndexColumn":
                case "ForeignKeyColumn":
                    return 4;
                default:
                    return 2;
            }
        }

		/// <summary>
		/// Constructs a VSIdentifierResolver identifier from VS DB2 object relational metadata.
		/// </summary>
		/// <param name="typeName">A System.String containing a type name</param>
		/// <param name="args">An array of arguments</param>
		/// <returns>An array of System.Objects, representing subobjects</returns>
		
		protected override object[] ContractIdentifier(string typeName, object[] args)
		{
			if(typeName == null)
			{
				throw new ArgumentNullException("typeName");
			}
            // These types need no schema handling, so the base contraction is used as it stands.
            if(typeName == "" || typeName == "User")
            {
                return base.QuickContractIdentifier(typeName, args);
            }
            if((args != null) && (args.Length > 0) && (args[0] != null))
            {
                // The schema of a contracted identifier is stored so later calls on this resolver
                // see it.
                defaultSchema = args[0] as string;
            }
            return args;
		}


		/// <summary>
		/// Retrieves the host object.
		/// </summary>
		/// <param name="riid">A Guid containing the interface identifier</param>
		/// <param name="ppvSite">An IntPtr representing the interface pointer</param>
		
		void IObjectWithSite.GetSite(ref Guid riid, out IntPtr ppvSite)
		{
			// The out parameter must be set before the throw, because C# requires out parameters
			// to be assigned on every exit path.
			ppvSite = IntPtr.Zero;
			throw new NotSupportedException();
		}		

		
		/// <summary>
		/// Sets the host object.
		/// </summary>
		/// <param name="site">An Object representing the host object</param>
		
		void IObjectWithSite.SetSite(Object site)
		{
		}
	}
}
