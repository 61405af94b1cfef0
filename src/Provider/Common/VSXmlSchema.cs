using System;
using System.Data;

using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.ModelExtension.Common;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// Provides service functions for IBM Data connection
	/// </summary>
	public class VSXmlSchema : VSProviderObject<IXmlSchema>
	{
        #region Constructor
        /// <summary>
		/// Constructor for VSXmlSchema objects
		/// </summary>
		public VSXmlSchema(VSConnection vsConnection) : base(vsConnection)
		{
			// The type name is kept as a string so the base class can refer to the object type
			// without a compile-time dependency on it.
			base.objectTypeName = "IBM.Data.Tools.IBMObjects.XmlSchema";

			this.VSCacheElementStr = ObjectType.XMLSCHEMA.ToString();
			this.SetModelFeatureType(ModelFeature.XmlSchemas);

			this.ObjectTypeVal = ObjectType.XMLSCHEMA;
			this.SchemaColumnName = "OBJECTSCHEMA";
			this.NameColumnName = "OBJECTNAME";
			this.FolderName = CNLS.loadString("Xml Schema Repositrory");

			this.Filter.InitFilterOptions();
		}
        #endregion Constructor

        #region Service Functions
        // --------------------------------------------------------------
        // Service Functions
        // --------------------------------------------------------------

        /// <summary>
		/// Adds an xmlschema node to dbexplorer with the current services connection string in the 
		/// connection node
		/// </summary>
        /// 		
		/// <returns>the node ID of the xml schema folder node or 0</returns>
		public override int AddNodeToTree() 
		{
			if (MExtensionFactory.lastHierarchy != null)
			{
				// The node path must match the path registered for the xml schema folder,
				// otherwise the returned item ID will not refer to it.
				int itemID = MExtensionFactory.lastHierarchy.GetItemIdFromNodePath("/Connection/XmlSchemas");
				// Sends command 189 of that command group to the folder node before its ID is
				// returned; when no explorer is available, nothing is sent and 0 is returned.
				MExtensionFactory.lastHierarchy.ExecuteCommand(itemID, new Microsoft.VisualStudio.Data.OleCommand(new Guid("5EFC7975-14BC-11cf-9B2B-00AA00573819"), 189));

				return itemID;
			}

			return 0;
		}

		// ----------------------------------------------------------
		// EXECUTE
		// ----------------------------------------------------------
		/// <summary>
		/// Executes the view task and returns the first resultset in a
		/// dataTable.
		/// </summary>
		/// <returns>DataTable</returns>
		public virtual  DataTable ExecuteView(string schemaName, string uniqueName)
		{
			DataTable retVal = null;

 			// An empty schema or name is rejected before any task is created, so no round trip
 			// reaches the server with a partial key.
 			if (schemaName   == null
				|| schemaName.Length == 0
				|| uniqueName == null
				|| uniqueName.Length == 0)
				throw new ArgumentException("ExecuteTable");

			try
			{
				TaskServerDataAccess of = new TaskServerDataAccess();
				TaskExecuteView tev = of.createTaskExecuteView(schemaName, uniqueName, VSServiceProvider.TaskManagerInst, null, VsConnectionInst);
				if (tev != null)
				{
					string err;
					// Only the first result set of the first returned item is used; extra result
					// sets are dropped and the error text is ignored.
					DataSet ds = (DataSet) tev.RunSync(out err)[0];
					retVal = ds.Tables[0];
				}

			}
			catch (Exception x)
			{
				// Every failure, including a missing table in the data set, is rethrown wrapped so
				// callers only need to catch VSProviderException.
				throw new VSProviderException("Error executing XmlSchema", x);
			}

			// Stays null when the data access layer builds no task.
			return retVal;

		}

		// ----------------------------------------------------------
		// UPDATE
		// ----------------------------------------------------------
		/// <summary>
		/// Using the SCHEMA, the UNIQUENAME and the DataSet containing the data
		/// it will reuqest the database provider to update the physical XmlSchema, so
		/// that later it can be reextracted from the database.
		/// </summary>
		public virtual void UpdateView(
							   string schemaName, 
							   string uniqueName, 
							   DataSet dsToUpdate)
		{
 			if (schemaName   == null || schemaName.Length == 0)
				throw new ArgumentException("UpdateTable");

 			if (uniqueName == null || uniqueName.Length == 0)
				throw new ArgumentException("UpdateTable");
			
			if (dsToUpdate == null)
				throw new ArgumentException("UpdateTable");

			try
			{
				TaskServerDataAccess of = new TaskServerDataAccess();
				TaskUpdateView tuv = of.createTaskUpdateView(schemaName, uniqueName, dsToUpdate, VSServiceProvider.TaskManagerInst, VsConnectionInst);

				if (tuv != null)
				{
					string err;
					// The error text is ignored; only an exception reports a failed update.
					tuv.RunSync(out err);
				}
			}
			catch (Exception x)
			{
				throw new VSProviderException("Error updating XmlSchema", x);
			}
		}

		/// <summary>
		/// Get the task for getting objects
		/// </summary>
		/// <returns></returns>
		protected override TaskGetObjects getGetObjectsTask()
		{
			// A filter tied to no connection or to no connection filter info is rebuilt from
			// scratch; otherwise the existing one is reset so old criteria do not carry over into
			// the next listing.
			if (Filter == null
				|| Filter.DbObjectBase.VsConnectionInst == null
				|| Filter.DbObjectBase.VsConnectionInst.ConnFilterInfo == null)
			{
				Filter = new VSFilter(this);
			}
			else
			{
				Filter.InitFilterOptions();
			}

			// Objects are listed through the view listing task, so xml schema listings share the
			// view query path.
			return taskServerDataAccess.createTaskGetViews(VSServiceProvider.TaskManagerInst, this.VsConnectionInst);
		}

		/// <summary>
		/// Get the task for getting object details
		/// </summary>
		/// <param name="schemaName"></param>
		/// <param name="uniqueName"></param>
		/// <returns></returns>
		protected override TaskGetObjectDetails getGetObjectDetailsTask(string schemaName, string uniqueName)
		{
			return taskServerDataAccess.createTaskGetViewDetails
				(schemaName, uniqueName, VSServiceProvider.TaskManagerInst, VsConnectionInst);
		}


		/// <summary>
		/// Customizes object view datatable for MS-SQL syntax
		/// </summary>
		/// <param name="dt">datatable</param>
		protected internal override void customizeVSDataTable(ref DataTable dt)
		{
			if (dt == null)
				throw new ArgumentException("customizeVSDataTable");

			// Returns early when the column is present so existing remarks are never overwritten.
			if (dt.Columns["REMARKS"] != null)
				return;

			dt.Columns.Add("REMARKS");

			if (dt.Columns["REMARKS"] == null)
				return;

			// A single space rather than an empty string is written to every row's remarks.
			foreach(DataRow r in dt.Rows)
				r["REMARKS"] = " ";
		}

		/// <summary>
		/// Customizes object details datatable 
		/// </summary>
		/// <param name="dt">datatable</param>
		protected internal override void customizeVSDataTableDetails(ref DataTable dt)
		{
			if (dt == null)
				throw new ArgumentException("customizeVSDataTable");

			// Each column is added only when absent; rows then get defaults of -1 for key sequence
			// and an empty string for remarks so consumers that read both columns find a value.
			if (dt.Columns["KEYSEQ"] == null)
			{
				dt.Columns.Add("KEYSEQ");

				foreach(DataRow r in dt.Rows)
					r["KEYSEQ"] = -1;
			}

			if (dt.Columns["REMARKS"] == null)
			{
				dt.Columns.Add("REMARKS");

				foreach(DataRow r in dt.Rows)
					r["REMARKS"] = "";
			}

		}
        #endregion Service Functions

        #region Overrides
        // --------------------------------------------------------------
        // Overrides
        // --------------------------------------------------------------
        /// <summary>
		/// Gets a specific provider object's definitiion
		/// </summary>
		/// <param name="schemaName">the schema name of the view</param>
		/// <param name="uniqueName">the name of the view</param>
		/// <returns>writeup of function</returns>
		public override string GetXmlSchemaComponent(
							 string schemaName, 
							 string uniqueName)
		{
			if (schemaName == null 
				|| schemaName.Length == 0
				|| uniqueName == null
				|| uniqueName.Length == 0)
				throw new ArgumentException("GetTriggers");

			// The trigger provider does the detail lookup; it is first pointed at this cache
			// element so the result is stored and looked up as an xml schema entry, and that
			// setting stays on the shared provider afterwards.
			VSTrigger otpo = VsConnectionInst.TriggerObjectProvider;
			otpo.VSCacheElementStr = this.VSCacheElementStr;
			return otpo.GetXmlDbObjectDetails(schemaName, uniqueName);
		}

        #endregion Overrides

    }
}
