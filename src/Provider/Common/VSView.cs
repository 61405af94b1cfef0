using System;
using System.Data;
using System.Xml;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.ModelExtension.Common;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// Provider object representing a view.
	/// </summary>
	public class VSView : VSProviderObject<IView>
	{		
		/// <summary>Store validation errors</summary>
		private string validationErrors;
	    public bool BgenNewLine = true;
	
		/// <summary>
		/// Initialize a new instance of <see cref="VSView"/>
		/// </summary>
		/// <param name="vsConnection">The <see cref="VSConnection"/> object that the view is tied to</param>
		public VSView( VSConnection vsConnection ) : base( vsConnection) 
		{
		   VSCacheElementStr = ObjectType.View.ToString();
		   objectTypeName = "IBM.Data.Tools.IBMObjects.View";
		   base.SetModelFeatureType(ModelFeature.Views);   
		   ObjectTypeVal = ObjectType.View;
		   SchemaColumnName = "TABSCHEMA";
		   NameColumnName = "TABNAME";
		   FolderName = CNLS.loadString("VIEWS");
		   Filter.InitFilterOptions();
		}

		/// <summary>
		/// Add view node to tree
		/// </summary>
		/// <returns>node id</returns>
		public override int AddNodeToTree()
		{
			if (MExtensionFactory.lastHierarchy != null)
			{
				int tableFolderNodeId = MExtensionFactory.lastHierarchy.CreateObjectNode();  
				MExtensionFactory.lastHierarchy.SetNodePath(tableFolderNodeId, "/Connection/Views/View");
				// PreRefresh to dynamically refresh
				PreRefresh();
				return tableFolderNodeId;
			} 
   
			return 0;
		}

		/// <summary>
		/// Inherit from base class. Add view node to vs explorer tree
		/// </summary>
		/// <param name="schemaname">schema name</param>
		/// <param name="uniquename">unique name</param>
		/// <returns>node id</returns>
		public override int AddNodeToTree( string schemaname, string uniquename)
		{
			if (MExtensionFactory.lastHierarchy != null)
			{
				int viewFolderNodeId = MExtensionFactory.lastHierarchy.GetItemIdFromNodePath("/Connection/Views/View");  
				// Sends a fixed command to the views folder node in the explorer. The node path
				// must match the one set in AddNodeToTree().
				MExtensionFactory.lastHierarchy.ExecuteCommand(viewFolderNodeId, new OleCommand(new Guid("5EFC7975-14BC-11cf-9B2B-00AA00573819"), 189));
				return viewFolderNodeId;
			} 
   
			return 0;
		}

		/// <summary>
		/// Execute view
		/// </summary>
		/// <param name="schemaName"></param>
		/// <param name="uniqueName"></param>
		/// <returns>System.Data.DataTable</returns>
		public virtual DataTable ExecuteView(string schemaName, string uniqueName)
        {
			DataTable dataTable = null;
			if (schemaName == null) {throw new ArgumentException("ExecuteTable");}

			if (uniqueName == null) {throw new ArgumentException("ExecuteTable");}

			if (uniqueName.Length == 0) {throw new ArgumentException("ExecuteTable");}

			if (schemaName.Length == 0) {throw new ArgumentException("ExecuteTable");}
				 
			try 
			{
				TaskServerDataAccess tsda = new TaskServerDataAccess();
				TaskExecuteView taskExecuteView = tsda.createTaskExecuteView(schemaName,uniqueName,VSServiceProvider.TaskManagerInst,null,VsConnectionInst);
				// If no task is created, the method returns null rather than throwing.
				if (taskExecuteView != null)
				{
					string runMessage = null;
					// The task result is a list whose first item is a DataSet. Only the first
					// table of that DataSet is returned.
					System.Collections.ArrayList retObj = taskExecuteView.RunSync(out runMessage);
     			    DataSet dsRet = (System.Data.DataSet)retObj[0];
					dataTable = dsRet.Tables[0];
				}
			} 
			catch (Exception e) {
				throw new VSProviderException("Error executing table",e);
			}
			return dataTable;
        } // ExecuteView

		/// <summary>
		/// Update the view having schemaName, uniqueName with the data in dsToUpdate
		/// </summary>
		/// <param name="schemaName"></param>
		/// <param name="uniqueName"></param>
		/// <param name="dsToUpdate">DataSet to be saved</param>
		public virtual void UpdateView(string schemaName, string uniqueName, DataSet dsToUpdate)
		{
			if (schemaName == null) {throw new ArgumentException("UpdateTable");}

			if (uniqueName == null) {throw new ArgumentException("UpdateTable");}

			if (uniqueName.Length == 0) {throw new ArgumentException("UpdateTable");}

			if (schemaName.Length == 0) {throw new ArgumentException("UpdateTable");}
				
			if (dsToUpdate == null) {throw new ArgumentException("UpdateTable");}
				 
			try 
			{
				TaskServerDataAccess tsda = new TaskServerDataAccess();
				TaskUpdateView taskSetStats = tsda.createTaskUpdateView(schemaName,uniqueName,dsToUpdate,VSServiceProvider.TaskManagerInst,VsConnectionInst);
				if (taskSetStats != null)
				{
					string runMessage = null;
					// The run message is discarded. Failures only reach the caller as exceptions,
					// wrapped below.
					taskSetStats.RunSync(out runMessage);
				}
			} 
 			catch (Exception e) 
			{
				throw new VSProviderException("Error updating view",e);  				
			}
		} // UpdateView

		/// <summary>
		/// Create and return a Task object that the provider can use to retrieve items using the Task Manager framework. Task objects are used to deliver results two different ways:  by blocking the thread that's making the call and by raising an event and delivering the results through a delegate. With the blocking approach, you simply call the Run method on the task object. Unfortunately, there's no way to terminate task objects that uses the blocking approach nicely, so we recommend using the second strategy, which we refer to as the asynchronous approach. An example of a task that uses the asynchronous approach is a <see cref="TaskGetObjects"/> task.  
		/// </summary>
		/// <returns></returns>
        protected override TaskGetObjects getGetObjectsTask()
		{
			// A new filter is built when the current one has no connection filter information
			// behind it. Otherwise only the view defaults are applied again.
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

			return taskServerDataAccess.createTaskGetViews(VSServiceProvider.TaskManagerInst,VsConnectionInst);
		}

		/// <summary>
		/// Create and return a Task object that the provider can use to get the details of a particular database item using the Task Manager framework. Task objects are used to deliver results two different ways:  by blocking the thread that's making the call and by raising an event and delivering the results through a delegate. With the blocking approach, you simply call the Run method on the task object. Unfortunately, there's no way to terminate task objects that uses the blocking approach nicely, so we recommend using the second strategy, which we refer to as the asynchronous approach. An example of a task that uses the asynchronous approach is a <see cref="TaskGetObjects"/> task.  
		/// </summary>
		protected override TaskGetObjectDetails getGetObjectDetailsTask(string schemaName,string uniqueName)
		{
			return taskServerDataAccess.createTaskGetViewDetails(schemaName, uniqueName, VSServiceProvider.TaskManagerInst, VsConnectionInst);
		}

		/// <summary>
		/// <see cref="VSProviderObject&lt;T&gt;.customizeVSDataTable" />
		/// </summary>
		protected internal override void customizeVSDataTable(ref DataTable dt)
		{
			//Workaround for DB2UDBNT-LUW-V8-190: Fixes the invalid REMARKS(null) problem
			if (dt == null)
				throw new ArgumentException("customizeVSDataTable");

			// If the source already has a REMARKS column it is left as it is. Otherwise the column
			// is added with one blank space in every row, so later readers of the table always
			// find the column present.
			if (dt.Columns["REMARKS"] != null)
				return;

			dt.Columns.Add("REMARKS");
				
			foreach(DataRow expRow in dt.Rows)
			{
				expRow["REMARKS"]=" ";
			}
		} // customizeVSDataTable

		/// <summary>
		/// <see cref="VSProviderObject&lt;T&gt;.customizeVSDataTableDetails" />
		/// </summary>
		protected internal override void customizeVSDataTableDetails(ref DataTable dt)
		{
			if (dt == null)
				throw new ArgumentException("customizeVSDataTable");

			// Views have no key, so every row gets KEYSEQ -1 when the column is absent.
			if(dt.Columns["KEYSEQ"] == null)
			{
				dt.Columns.Add("KEYSEQ");

				foreach(DataRow expRow in dt.Rows)
					expRow["KEYSEQ"] = -1;
			}

			// Unlike the object list, details get an empty REMARKS value, not a single space.
			if (dt.Columns["REMARKS"] != null)
				return;

			dt.Columns.Add("REMARKS");
				
			foreach(DataRow expRow in dt.Rows)
			{
				expRow["REMARKS"]="";
			}

			return;
		} // customizeVSDataTableDetails

		/// <summary>
		/// Return a string that represents the triggers XML of the specified view.
		/// </summary>
		/// <param name="schemaName"></param>
		/// <param name="uniqueName"></param>
		/// <returns>string</returns>
		public override string GetTriggers(string schemaName,string uniqueName)
		{
			// Verify that we have all the arguments
			if (schemaName == null) {throw new ArgumentException("GetTriggers");}

			if (uniqueName == null) {throw new ArgumentException("GetTriggers");}

			if (uniqueName.Length == 0) {throw new ArgumentException("GetTriggers");}

			if (schemaName.Length == 0) {throw new ArgumentException("GetTriggers");}
				 
			VSTrigger prov = VsConnectionInst.TriggerObjectProvider;
			// The trigger provider is shared, so it is pointed at this object's cache element
			// before each lookup.
			prov.VSCacheElementStr = VSCacheElementStr;
			return prov.GetXmlDbObjectDetails(schemaName,uniqueName);
		} // GetTriggers

		/// <summary>
		/// Returns XML String of privileges
		/// </summary>
		/// <param name="schemaName"></param>
		/// <param name="uniqueName"></param>
		/// <returns></returns>
		public virtual string GetPriv(string schemaName,string uniqueName)
		{
			VSPrivilege prov = VsConnectionInst.PrivilegeViewObjectProvider;
			// The shared privilege provider is set up for view privileges on each call, because
			// other callers may set it up differently.
			prov.VSCacheElementColumnStr = ObjectType.PRIVILEGEVIEW.ToString();
			prov.ObjectTypeVal = ObjectType.ViewPriv;
			prov.SchemaColumnName = "TABSCHEMA";
			prov.NameColumnName = "TABNAME";
			return getEmbeddedObjectsStr(prov,schemaName,uniqueName);
		} // GetPriv

		/// <summary>
		/// <see cref="VSProviderObject&lt;T&gt;.GetXmlDbObjectDetailsDeep" />
		/// </summary>
		public override string GetXmlDbObjectDetailsDeep(string schemaName,string uniqueName)
		{
			XmlDocument inDoc;
			string privilegeStr;
			XmlDocument privilegeDoc;
			string triggerStr;
			XmlDocument triggerDoc;
			XmlNode theNode; //use this variable for multiple nodes not at the same time
			XmlNode importedNode;
			
			// Verify that we have all the arguments
			if (schemaName == null) {throw new ArgumentException("GetXmlDbObjectDetailsDeep");}

			if (uniqueName == null) {throw new ArgumentException("GetXmlDbObjectDetailsDeep");}

			if (uniqueName.Length == 0) {throw new ArgumentException("GetXmlDbObjectDetailsDeep");}

			if (schemaName.Length == 0) {throw new ArgumentException("GetXmlDbObjectDetailsDeep");}
					
			if (VSCacheElementStr == null) {throw new VSGetObjectDetailsException("GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");}

			if (VSCacheElementStr.Length == 0) {throw new VSGetObjectDetailsException("GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");}
					
			try
			{				
				//get the xml of the view and its columns
				inDoc = new XmlDocument();
				// Names are fixed once here and the same values then feed details, triggers and
				// privileges, so all three look up the same object.
				fixIdentifiers(ref schemaName, ref uniqueName);
				string xmlSourceStr = GetXmlDbObjectDetails(schemaName,uniqueName);
				inDoc.LoadXml(xmlSourceStr);				
			
				//get the triggers xml with a trigger provider
				triggerDoc = new XmlDocument();
				triggerStr = GetTriggers(schemaName,uniqueName);
				triggerDoc = new XmlDocument();
				triggerDoc.LoadXml(triggerStr);
			
				//import and append node if any
				theNode = inDoc.DocumentElement.SelectSingleNode("TRIGGERS");
				if (theNode != null)
				{
					inDoc.DocumentElement.RemoveChild(theNode);
				}
				importedNode = inDoc.ImportNode(triggerDoc.DocumentElement,true);
				inDoc.DocumentElement.AppendChild(importedNode);

				//get the privileges xml and rewrite the node if present
				privilegeStr = GetPriv(schemaName,uniqueName);
				// Privileges are optional. A null string leaves any existing PRIVILEGEVIEWS node
				// untouched.
				if (privilegeStr != null)
				{
					privilegeDoc = new XmlDocument();
					privilegeDoc.LoadXml(privilegeStr);
					theNode = inDoc.DocumentElement.SelectSingleNode("PRIVILEGEVIEWS");
					if (theNode != null)
					{
						inDoc.DocumentElement.RemoveChild(theNode);
					}
					importedNode = inDoc.ImportNode(privilegeDoc.DocumentElement,true);
					inDoc.DocumentElement.AppendChild(importedNode);
				}

			}
			catch (Exception e) 
			{
				// The same trace code 810 is used for both failure and success, with the message
				// or the full XML as its data.
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetXmlDbObjectDetailsDeep, 1, e.Message);
				throw new VSGetObjectDetailsException("Could not GetXmlDbObjectDetailsDeep",e);
			}
				
			VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetXmlDbObjectDetailsDeep, 1, inDoc.OuterXml);
            return inDoc.OuterXml;
        } // GetXmlDbObjectDetailsDeep

		/// <summary>
		/// <see cref="VSProviderObject&lt;T&gt;.GetXmlDbObjectDetails" />
		/// </summary>
		public override string GetXmlDbObjectDetails(string schemaName,string uniqueName)
		{
			string        ret = null;
			XmlDocument   xmlDoc;
			VSCommand     cmd;
			DataTable     dataTable;

			// Verify that we have all the arguments
			if (schemaName == null || schemaName.Length == 0 || uniqueName == null || uniqueName.Length == 0)
			{
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetXmlDbObjectDetails, 1, "GetXmlDbObjectDetailsDeep");
				throw new ArgumentException("GetXmlDbObjectDetailsDeep");
			}

			if(VSCacheElementStr == null || VSCacheElementStr.Length == 0) 
			{
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetXmlDbObjectDetails, 2, "GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
				throw new VSGetObjectDetailsException("GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");
			}
			try
			{				
				xmlDoc = new XmlDocument();
				cmd = GetDbObject(schemaName, uniqueName);

                dataTable = cmd.GetDataTable();
				// The table is named after the cache element, so the XML root holds
				// NewDataSet/<VSCacheElementStr>. The lookup further down depends on that path.
				dataTable.TableName = VSCacheElementStr;

                // An empty result means the object was not found, so this throws instead of
                // returning empty XML.
                if(dataTable.Rows.Count != 0)
                {
                    DataSet dS =  new DataSet();
                    dS.Tables.Add(dataTable);
                    ret = dS.GetXml();	
                    xmlDoc.LoadXml(ret);
                    // Cached column details are preferred. The database is queried again only when
                    // the cache returns nothing.
                    ret = GetStringDetailsFromVSCache(schemaName, uniqueName);
                }
                else
                {
                    throw new VSGetObjectDetailsException("GetDbObject returned no info: schemaName:" + schemaName + " uniqueName:" + uniqueName);
                }

				if(ret == null || ret.Length == 0)
				{
					// get the xml for the columns
					// Add diagnostic information before the GetDbObjectDetails below
				    // Log a Message here describing what's going on....
					string[] messageArgs = new string[3] {FolderName,
															  schemaName + "." + uniqueName,
															  VsConnectionInst.DataConn.ConnectionName };
					// Output window messages are for information only, so failures to log them are
					// ignored.
					try 
					{
						VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString("GettingDetailsFromDatabase",messageArgs));
					} 
					catch
					{
					}

					cmd = GetDbObjectDetails(schemaName,uniqueName);

					dataTable = cmd.GetDataTable();
					// Each column row becomes a COLUMN element under a COLUMNS root. That XML is
					// then appended as a child of the view's node.
					dataTable.TableName = "COLUMN";

					if(dataTable == null)
					{
						throw new VSGetObjectDetailsException("GetDbObjectDetails returned no info: schemaName:" + schemaName + " uniqueName:" + uniqueName);
					}

					// add diagnostic information after the GetDbObjectDetails above
					try 
					{
						string[] argsGetDetails = new string[1]{ FolderName };
						VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString("TaskRetrievedFromDatabase", argsGetDetails));
					} 
					catch
					{
					}

					DataSet dS =  new DataSet("COLUMNS");
     			    dS.Tables.Add(dataTable);
					ret = dS.GetXml();
				}

				// find the node we want
				XmlNode theNode = xmlDoc.SelectSingleNode("NewDataSet/" + VSCacheElementStr);

				if(theNode == null)
				{
					throw new VSGetObjectDetailsException("GetXmlDbObjectDetails: Could not find node: NewDataSet/" + VSCacheElementStr);
				}

				XmlDocument columnDoc; 
				columnDoc = new XmlDocument();
				columnDoc.LoadXml(ret);
				XmlNode importedNode = xmlDoc.ImportNode(columnDoc.DocumentElement,true);
				if(importedNode != null)
				{
					theNode.AppendChild(importedNode);
					// The result is only the view's element with its columns, not the whole
					// NewDataSet document.
					ret = theNode.OuterXml;
				}
				else
				{
					throw new VSGetObjectDetailsException("GetXmlDbObjectDetails: Could not import node");
				}
			}
			catch (Exception e) 
			{
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetXmlDbObjectDetails, 3, e.Message);
				throw new VSGetObjectDetailsException("Could not GetXmlDbObjectDetails",e);
			}
			VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetXmlDbObjectDetails, 4, ret);
            return ret;
		} // GetXmlDbObjectDetails

		/// <summary>
		/// Return the comment for the specified object.
		/// </summary>
		/// <param name="dbObject">The <see cref="IView"/> instance of the view of interest</param>
		/// <returns>string</returns>
		public override string GetComments(IView dbObject)
		{
			string comment = "";
			string viewLocalComment =null;
			string viewLocalName = "";
			string viewLocalSchemaName = "";

			IView currentTable = (IView)dbObject;
			viewLocalComment = currentTable.Comment;
			viewLocalName = currentTable.Name;
			viewLocalSchemaName = currentTable.SchemaName;

			if(viewLocalComment != null)
			{
				// A comment made only of whitespace produces no statement, and the method returns
				// "".
				if(viewLocalComment.Trim().Length > 0 )
				{
					// Single quotes are doubled so the comment can sit inside an SQL string
					// literal, for example O'Neil becomes O''Neil.
					viewLocalComment = viewLocalComment.Replace("'","''");
					// TABLE is used in the COMMENT ON statement for this view as well.
					comment +=  "COMMENT ON TABLE " +
								IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.CombineTheNames(viewLocalSchemaName,viewLocalName,null) +
								" IS '" + viewLocalComment + "'";
				}
			}
			VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetComments, 1, comment);
            return comment;
		} // GetComments


		/// <summary>
		/// Return a string that represents the source for the specified view.
		/// </summary>
		/// <param name="obj">The <see cref="IView"/> instance of the view of interest</param>
		/// <returns>string</returns>
		public override string GetSource(IView obj)
		{
			if (obj == null) 
			{
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetSource, 1, "GetSource: obj is null");
				throw new ArgumentException("GetSource");
			}
			
			// The names are parsed from user form before the fix-up, the opposite order to
			// GetXmlDbObjectDetailsDeep.
			string pSchName = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.ParseUserIdentifier(obj.SchemaName);
			string pObjName = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.ParseUserIdentifier(obj.Name);
			// there is only one source for a view
			fixIdentifiers(ref pSchName, ref pObjName);
			VSCommand tmpCommand = GetSourceSQL(pSchName,pObjName);
			DataTable functions  = tmpCommand.GetDataTable();
			
			string returnValue = null;
			if (functions != null)
			{
				if(functions.Rows!=null)
				{
					if(functions.Rows.Count!=0)
					{
						// The source can come back split over several rows. Their first columns
						// are joined in order. If there are no rows, the text starts as null and
						// only the trigger or privilege SQL is appended.
						foreach(DataRow row in functions.Rows)
							returnValue += row[0];
					}
				}
			}
			// Triggers are not part of IMPORT DDL, so we need our own code for them
			if(VsConnectionInst.IsFeatureSupported(ProviderFeature.Trigger))
			{
				returnValue += generateCreateStatement_ForTriggers(obj);
			}
			if(VsConnectionInst.IsFeatureSupported(ProviderFeature.Authorization))
			{
				returnValue += generateGrantRevokeStatement_ForPrivileges(VsConnectionInst.DataConn, obj);
			}
			VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetSource, 1, returnValue);
            return returnValue;
		} // GetSource

		/// <summary>
		/// Returns a VSCommand object holding a sql command to perform the drop of the desired database item
		/// </summary>
		/// <param name="schemaName"></param>
		/// <param name="uniqueName"></param>
		/// <returns>IBM.Data.Tools.Provider.Common.VSCommand</returns>
		public override VSCommand GetDbObjectDrop(string schemaName,string uniqueName)
		{	
			// Verify that we have all the arguments
			if (schemaName == null) 
			{	
				VSTrace.WriteLineIf(
					VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError,
					"ArgumentException: GetDbObjectDrop");
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetDbObjectDrop, 1, "ArgumentException: GetDbObjectDrop");
				throw new ArgumentException("GetDbObjectDrop");
			}
			if (uniqueName == null)  
			{
				VSTrace.WriteLineIf(
					VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError,
					"ArgumentException: GetDbObjectDrop");
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetDbObjectDrop, 1, "ArgumentException: GetDbObjectDrop");
				throw new ArgumentException("GetDbObjectDrop");
			}
			if (uniqueName.Length == 0)   
			{
				VSTrace.WriteLineIf(
					VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError,
					"ArgumentException: GetDbObjectDrop");
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetDbObjectDrop, 1, "ArgumentException: GetDbObjectDrop");
				throw new ArgumentException("GetDbObjectDrop");
			}
			if (schemaName.Length == 0) 
			{	
				VSTrace.WriteLineIf(
					VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError,
					"ArgumentException: GetDbObjectDrop");
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetDbObjectDrop, 1, "ArgumentException: GetDbObjectDrop");
				throw new ArgumentException("GetDbObjectDrop");
			}
				
			// The names are put in model identifier form before being combined, unlike GetDropDDL,
			// which combines them as given.
			string command ="DROP VIEW ";
			String pSchName = SQLIdentifierFormatter.FormatModelIdentifier(schemaName);
			String pObjName = SQLIdentifierFormatter.FormatModelIdentifier(uniqueName);
			return GetSQLCommand(command + SQLIdentifierFormatter.CombineTheNames(pSchName,pObjName,null));
		} // GetDbObjectDrop

		/// <summary>
		/// Return a string that represents the options for the specified view.
		/// </summary>
		/// <param name="schemaName"></param>
		/// <param name="uniqueName"></param>
		/// <returns>string</returns>
		public override string GetOptions(string schemaName,string uniqueName)
		{
			VSOption provOption = VsConnectionInst.OptionObjectProvider;
			// The shared option provider takes the column names of this view type before each use,
			// both here and in SetOptions.
			provOption.NameColumnName = NameColumnName;
			provOption.SchemaColumnName = SchemaColumnName;
			return getEmbeddedObjectsVSCacheStr(provOption,schemaName,uniqueName);
		}

		/// <summary>
		/// Set the element options with provided values
		/// </summary>
		/// <param name="schemaName"></param>
		/// <param name="uniqueName"></param>
		/// <param name="xmlStr"></param>
		public override void SetOptions(string schemaName,string uniqueName,string xmlStr)
		{
			VSOption provOption = VsConnectionInst.OptionObjectProvider;
			provOption.NameColumnName = NameColumnName;
			provOption.SchemaColumnName = SchemaColumnName;
			setEmbeddedObjectsVSCacheStr(provOption,schemaName,uniqueName,xmlStr);
		}

		/// <summary>
		/// Return a string that represents the create DDL for the specified view.
		/// </summary>
		/// <param name="dbObject">The <see cref="IView"/> instance of the view of interest</param>
		/// <returns>string</returns>
		public override string GetCreateDDL(IView dbObject)
		{
			IView view = (IView)dbObject;
			// dc is used below without a null check, so this view must have a DataConn as its
			// parent.
			DataConn dc = view.Parent as DataConn;
			string name ="";
			string source="";
			string with="";
			string comment ="";
			string str ="";
			string SchemaName="";
			
			name = view.Name; 
			source = view.SQL; 
			comment = view.Comment;
			SchemaName = view.SchemaName; 
			string nameMessage = "";
			string sourceMessage = "";
			// Reset here because the trigger and privilege helpers called below append their own
			// errors to this field; GetCreateDDL throws once at the end if anything has been
			// collected by then.
			validationErrors = "";
		
			nameMessage = CNLS.loadString("SQLVIEW_VIEW_VALID_MISSING_NAME");
			sourceMessage = CNLS.loadString("SQLVIEW_VIEW_VALID_MISSING_SQL");

			// Name is trimmed without a null check, so a null name throws instead of being
			// reported as a validation error.
			if (name.Trim().Length <= 0)	{ validationErrors = validationErrors + nameMessage + "\r\n";}
			if (source == null || source.Trim().Length <= 0) { validationErrors = validationErrors + sourceMessage + "\r\n";}

			// The name and AS are emitted even when validation has failed, so the partial DDL can
			// travel with the exception thrown at the end of this method.
			str="CREATE VIEW "+ SQLIdentifierFormatter.CombineTheNames(SchemaName,name,null) +" AS ";
						
			//
			// Add the source and statement
			//
			if (source != null && source.Trim().Length > 0)
				str += source;

						
            // Any check option other than NONE is copied in upper case, so "cascaded" becomes "
            // WITH CASCADED  CHECK OPTION". Checkoption must not be null here.
            if (view.Checkoption.ToUpper() != "NONE")
			{
				with = " WITH " + view.Checkoption.ToUpper() + "  CHECK OPTION";
			}
			str += with;
			
			if (dc.VsConnInst.IsFeatureSupported(ProviderFeature.Trigger))
			{
  		      string triggers=generateCreateStatement_ForTriggers(view);
			  if (triggers != null && triggers.Trim() != "")
			    str += triggers;
			}
			if (dc.VsConnInst.IsFeatureSupported(ProviderFeature.Authorization))
			{
				string privileges = generateGrantRevokeStatement_ForPrivileges(dc, view);// Privileges
				if (StringUtil.IsNotEmpty(privileges))
					str += privileges;
			}

			// Missing name or SQL and errors from triggers or privileges are all reported
			// together. The exception carries both the messages and the DDL built so far.
			if (validationErrors != null && validationErrors.Trim().Length > 0)
			{ 
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_generateCreateStatement_ForTriggers, 1, validationErrors + str);
				throw new VSCreateDDLException(validationErrors,str);
			}
			VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_generateCreateStatement_ForTriggers, 2, str);
			return str;
		} // GetCreateDDL

		/// <summary>
		/// Generates the create statement(s) for all the triggers defined on the specified IView
		/// </summary>
		/// <param name="view"></param>
		/// <returns>the create statement(s) for all the triggers defined on the specified IView</returns>
		private string generateCreateStatement_ForTriggers(IView view)
		{
			string returnValue = null;
			DataConn dc = null;
			VSTrigger trProvider = null;
			
			//
			// Get the SQL for the triggers
			//
			try
			{
				dc = view.Parent as DataConn;
				if(dc !=null)
				{
					if (dc.VsConnInst != null)
					{
						trProvider = dc.VsConnInst.TriggerObjectProvider;
						if (trProvider != null)
						{
							if (view.ListOfTriggers != null)
							{
								if (view.ListOfTriggers.Count > 0)
								{
									returnValue =trProvider.GenerateCreateStatement(view.ListOfTriggers);
								}
							}
						}
					}
				}
		 	}
			catch(VSCreateDDLException vscrddle)
			{
				// A trigger DDL failure does not abort the view DDL. Its message is queued in
				// validationErrors and its partial DDL is used as the result, so GetCreateDDL
				// throws later with everything combined.
				if(vscrddle.Message !=null)
				{
					if (vscrddle.Message.Length !=0)
					{
						validationErrors+= vscrddle.Message;
						returnValue = vscrddle.DDL;
						VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_generateCreateStatement_ForTriggers, 1, validationErrors);
					}
				}
			}
			catch(Exception e)
			{
				VSTrace.WriteLineIf(
					VSTrace.GetTraceSwitch(VSComponent.TriggersView).TraceError,
					e.StackTrace);
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_generateCreateStatement_ForTriggers, 2, e.StackTrace);
			}
			VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_generateCreateStatement_ForTriggers, 3, returnValue);
			return returnValue;
		} // generateCreateStatement_ForTriggers

		/// <summary>
		/// Generates the grant/revoke statement(s) for all the privileges defined on the specified IView
		/// </summary>
		/// <param name="dc"></param>
		/// <param name="vw"></param>
		/// <returns>the grant/revoke statement(s) for all the privileges defined on the specified IView</returns>
		private string generateGrantRevokeStatement_ForPrivileges(DataConn dc, IView vw)
		{
			// Starts empty rather than null, so appending the provider's result and the partial
			// DDL never produces a null result.
			string returnValue ="";
			VSPrivilege privProvider = null;
			
			//
			// Get the SQL for the privileges
			//
			try
			{
				if(dc !=null)
				{
					if (dc.VsConnInst != null)
					{
						privProvider = dc.VsConnInst.PrivilegeViewObjectProvider;
						if (privProvider != null)
						{
							//pass IView.ListOfPrivileges and the IView to VSPrivilege to generate the DDL
							returnValue +=privProvider.GetGrantRevokeStatement(vw.ListOfPrivileges, vw);
						}
					}
				}
	 		}
			catch(VSCreateDDLException vscrddle)
			{
				if(vscrddle.Message !=null)
				{
					if (vscrddle.Message.Length !=0)
					{
						validationErrors = validationErrors + CNLS.loadString("USER_ERROR_PRIVILEGE_DEF") + "\r\n";
						validationErrors = validationErrors +vscrddle.Message + "\r\n";
						returnValue += vscrddle.DDL;
						VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_generateGrantRevokeStatement_ForPrivileges, 1, validationErrors);
					}
				}
			}
			VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_generateGrantRevokeStatement_ForPrivileges, 2, returnValue);
			return returnValue;
		} // generateGrantRevokeStatement_ForPrivileges
		
		/// <summary>
		/// Return a string that represents the drop for the specified view.
		/// </summary>
		/// <param name="obj">The <see cref="IView"/> instance of the view of interest</param>
		/// <returns>string</returns>
		public override string GetDropDDL(IView obj )
		{
		   IView tbl = (IView) obj;
		   string str ="";
		   
			//
			// Drop the triggers of the view first
			//
		    if(VsConnectionInst.IsFeatureSupported(ProviderFeature.Trigger))
			{
				// Triggers are dropped before the view, each batch ending with the statement
				// separator. An empty or blank result adds nothing, not even a separator.
				string triggers=generateDropStatement_ForTriggers(tbl);
				if(triggers != null && triggers.Trim()!= "")
				{
					str +=  triggers;
					str +=  "\r\n" + Core.StatementSeparator + "\r\n";
				}
			}

			str += "DROP VIEW " + SQLIdentifierFormatter.CombineTheNames(tbl.SchemaName,tbl.Name,null);

			VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetDropDDL, 1, str + "\r\n" + Core.StatementSeparator);
       		return str + "\r\n" + Core.StatementSeparator;
		}

		/// <summary>
		/// Return a string that represents the drop for the source of the specified view.
		/// </summary>
		/// <param name="obj">The <see cref="IView"/> instance of the view of interest</param>
		/// <returns>string</returns>
		public override string GetDropSource(IView obj )
		{
			if (obj == null) {throw new ArgumentException("GetDropSource");}
				
			IView tbl = (IView)obj;
			string str = "";
			DataConn dc = tbl.Parent as DataConn;
			//
			// Triggers are not part of drop DDL, so we need our own code for them
			//
			if (dc != null)
			{
				if (dc.VsConnInst != null)
				{
					if(dc.VsConnInst.IsFeatureSupported(ProviderFeature.Trigger))
					{
						VSTrigger trProvider = dc.VsConnInst.TriggerObjectProvider;

						if (trProvider != null && tbl.ListOfTriggers != null && tbl.ListOfTriggers.Count > 0)
						{
							foreach(ITrigger trigger in tbl.ListOfTriggers)
							{
								str +=trProvider.GetDropSource(trigger);
							}
							// A single separator follows all the trigger drops, not one per
							// trigger.
							str = str + "\r\n" + Core.StatementSeparator + "\r\n";
						}
					}
					// The view drop is emitted as an SQL comment here, unlike GetDropDDL. With no
					// parent connection, the string stays empty.
					str = str + "-- DROP VIEW " + SQLIdentifierFormatter.CombineTheNames(tbl.SchemaName,tbl.Name,null);
				}
			}
			VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_GetDropSource, 1, VSProviderUtil.GenerateDrop(str));
			return VSProviderUtil.GenerateDrop(str);
		} // GetDropSource

		/// <summary>
		/// Generates the drop statement(s) for all the triggers defined on the specified IView
		/// </summary>
		/// <param name="view"></param>
		/// <returns>the drop statement(s) for all the triggers defined on the specified IView</returns>
		private string generateDropStatement_ForTriggers(IView view)
		{
			string returnValue = null;
			DataConn dc = null;
			VSTrigger trProvider = null;
			
			//
			// Get the SQL for the triggers
			//
			try
			{
				dc = view.Parent as DataConn;
				if(dc !=null)
				{
					if (dc.VsConnInst != null)
					{
						trProvider = dc.VsConnInst.TriggerObjectProvider;
						if (trProvider != null)
						{
							if (view.ListOfTriggers != null)
							{
								if (view.ListOfTriggers.Count > 0)
								{
									returnValue =trProvider.GenerateDropStatement(view.ListOfTriggers);
								}
							}
						}
					}
				}
		 	}
			catch(Exception e)
			{
				VSTrace.WriteLineIf(
					VSTrace.GetTraceSwitch(VSComponent.TriggersView).TraceError, 
					e.StackTrace);
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_generateDropStatement_ForTriggers, 1, e.StackTrace);
			}
			VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSView_generateDropStatement_ForTriggers, 2, returnValue);
			return returnValue;
		}
	}
}
