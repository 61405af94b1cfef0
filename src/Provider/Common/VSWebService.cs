/*
 * Gives the web service object type of a Visual Studio data connection its create validation, tree
 * refresh and details XML. The base class is given the type's names and cache element in the
 * constructor. GetCreateDDL only validates and produces no SQL text. The details path reads the
 * service row, unpacks a binary-serialized DataSet held in its Svcinfo column, spreads its
 * operations over one row each, and returns the table as DataSet XML. GetXmlDbObjectDetailsDeep
 * builds on that XML, and ReadBinary limits deserialization through DataSetBinder.
 */
using System;
using System.Drawing.Design;
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Data;
using System.Xml;
using Microsoft.VisualStudio;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.IBMObjects;


namespace IBM.Data.Tools.Provider.Common
{
	public class VSWebService : VSProviderObjectBase<IWebSerivice>
	{
		/// <summary>
		/// Messages from the most recent constructCreateSQL call, each ended by CRLF; it is reset
		/// at the start of every call.
		/// </summary>
		public string validationErrors = "";

		public VSWebService( VSConnection vsConnection ):base(vsConnection)
		{
			objectTypeName = "IBM.Data.Tools.IBMObjects.WebService";
			// Also serves as the DataTable name in the details XML, so the deep lookup's XPath
			// element depends on it.
			VSCacheElementStr = "WEB_SERVICE";
			SetModelFeatureType(ModelExtension.Common.ModelFeature.WebService);
			ObjectTypeVal = db2vcxml.ObjectType.WebService;
			NameColumnName = "name";
			FolderName = IBM.Data.Tools.Utilities.Common.CNLS.loadString("WebService");
		}

		public override int AddNodeToTree()
		{
			// For refreshing the tree
			if( ModelExtension.Common.MExtensionFactory.lastHierarchy != null )
			{
				// Finds the item id of the node at this path and runs the standard Refresh command
				// on it; that id is returned, or 0 when no hierarchy has been recorded.
				int lIndex = ModelExtension.Common.MExtensionFactory.lastHierarchy.GetItemIdFromNodePath("/Connection/XmlSchemas");
				ModelExtension.Common.MExtensionFactory.lastHierarchy.ExecuteCommand(lIndex, new Microsoft.VisualStudio.Data.OleCommand(new Guid(VSConstants.GUID_VSStandardCommandSet97.ToString()), (int)VSConstants.VSStd97CmdID.Refresh));
				return lIndex;
			}
			else
				return 0;
		}

		public override int ExecuteCreateObject(IWebSerivice dbObject,  string sql) 
		{
			int wsItemId = 0;
			if( dbObject == null || sql == null || sql.Length == 0 )
				throw new ArgumentException( "ExecuteCreateObject" );

			try
			{
				try
				{
					// A failure while refreshing is reported as -1 instead of being thrown.
					wsItemId = AddNodeToTree();
				}
				catch
				{
					wsItemId = -1;
				}
			}
			catch( System.Exception e )
			{
				throw new VSExecuteDDLException("Could not ExecuteCreateObject",e);
			}
			return wsItemId;
		}
			
		public override string GetCreateDDL(IWebSerivice dbObject) 
		{
			return this.constructCreateSQL(dbObject);
		}

		/// <summary>
		/// Validation only: retsql is never filled, so a valid object yields an empty string and an
		/// invalid one throws VSCreateDDLException carrying all messages.
		/// </summary>
		public string constructCreateSQL(IWebSerivice dbObject)
		{
			string retsql = "";
			validationErrors = "";

			IWebSerivice webServiceObj = null;
			try
			{
				webServiceObj = (IWebSerivice)dbObject;
				// A null object returns the empty string with no validation or trace.
				if (webServiceObj != null)
				{
					object parent = webServiceObj.Parent;
					if (db2vcxml.StringUtil.hasValue(webServiceObj.Name) == false)
					{
						validationErrors += IBM.Data.Tools.Utilities.Common.CNLS.loadString("USER_ERROR_WEBSERVICE_NAME") + "\r\n";
					}
					if ((webServiceObj.namespaceURI == null) || (webServiceObj.namespaceURI.Length == 0))
					{
						validationErrors += IBM.Data.Tools.Utilities.Common.CNLS.loadString("USER_ERROR_WEBSERVICE_NAMESPACE_URI") + "\r\n" ;
					}
					// An absent or empty operation list both fail, while deploy servers fail only
					// when the list is null.
					if(webServiceObj.ListOfOperations == null ||  webServiceObj.ListOfOperations.Count == 0)
					{
						validationErrors += IBM.Data.Tools.Utilities.Common.CNLS.loadString("USER_ERROR_WEBSERVICE_MISSING_OPERATIONS") + "\r\n" ;
					}
					if(webServiceObj.ListOfDeployServers == null )
					{
						validationErrors += IBM.Data.Tools.Utilities.Common.CNLS.loadString("USER_ERROR_WEBSERVICE_MISSING_DEPLOYSERVER") + "\r\n" ;
					}
				}
				else
				{
					return retsql;
				}
			}
			catch(System.Exception e)
			{
				// An exception during the checks is traced and swallowed, and the messages
				// gathered so far still decide the result.
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(Utilities.Common.VSComponent.DataWebSvceDesigner).TraceError, e.Message);
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSWebService_constructCreateSQL,1,e.Message);
			}

			if (validationErrors.Length == 0)
			{
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSWebService_constructCreateSQL,3,retsql);
				return retsql;
			}
			VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(Utilities.Common.VSComponent.DataWebSvceDesigner).TraceError, validationErrors);
			VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSWebService_constructCreateSQL,2,validationErrors);
			// With a missing name and no operations, the exception text is both messages, each
			// followed by CRLF.
			throw new VSCreateDDLException(validationErrors,retsql);
        }

		public override string GetXmlDbObjectDetailsDeep(string schemaName, string uniqueName) 
		{
			if ((schemaName == null) || (schemaName.Length == 0) || (uniqueName == null) || (uniqueName.Length == 0))
				throw new System.ArgumentException("GetXmlDbObjectDetailsDeep");
			if ((VSCacheElementStr == null) || (VSCacheElementStr.Length == 0))
				throw new VSGetObjectDetailsException("GetXmlDbObjectDetailsDeep: VSCacheElementStr is null");

			XmlDocument xDbElementsSchemaDoc = new XmlDocument();
			try
			{
				string newWebServiceXmlDocStr = GetXmlDbObjectDetails(schemaName, uniqueName);
				xDbElementsSchemaDoc.LoadXml(newWebServiceXmlDocStr);
				// DataSet.GetXml uses the default set name NewDataSet and the table name as row
				// element, so a table with no rows gives no match and "" is returned.
				XmlNode wsNode = xDbElementsSchemaDoc.SelectSingleNode("NewDataSet/" + VSCacheElementStr);
				if (wsNode == null)
					return "";
				return xDbElementsSchemaDoc.OuterXml;
			}
			catch( System.Exception e )
			{
				throw new VSGetObjectDetailsException("Could not GetXmlDbObjectDetailsDeep",e);
			}
        }
			
		public override string GetXmlDbObjectDetails(string schemaName, string uniqueName) 
		{
			string xDbElementsSchemaDocStr = null;
			if ((schemaName == null) || (schemaName.Length == 0) || (uniqueName == null) || (uniqueName.Length == 0))
				throw new System.ArgumentException("GetXmlDbObjectDetails");
			if ((VSCacheElementStr == null) || (VSCacheElementStr.Length == 0))
				throw new VSGetObjectDetailsException("GetXmlDbObjectDetails: VSCacheElementStr is null");

			try
			{
				XmlDocument xDbElementsSchemaDoc = null;
				DataTable wsDataTable = null;
				VSCommand wsCommand;
				xDbElementsSchemaDoc = new XmlDocument();
				wsCommand = GetDbObjectDetails(schemaName,uniqueName);
				wsDataTable = wsCommand.GetDataTable();
				wsDataTable.TableName = this.VSCacheElementStr;
				byte[] b = null;
				if( wsDataTable != null )
				{
					if( wsDataTable.Rows.Count > 0 )
					{
						// The blob written here is the binary-serialized DataSet that ReadBinary
						// reads back from the file.
						b = wsDataTable.Rows[0]["Svcinfo"] as byte[];
						string tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
						// CreateNew throws if a file already exists at the random name rather than
						// overwriting it.
						System.IO.FileStream fs = new System.IO.FileStream(tempPath, System.IO.FileMode.CreateNew);
						System.IO.BinaryWriter bw = new System.IO.BinaryWriter( fs);
						bw.Write(b);
						bw.Close();
						fs.Close();
						DataSet wdataSet = new DataSet();
						wdataSet = ReadBinary(tempPath);
						try
						{
							// Failing to delete the temp file is ignored, as the DataSet is
							// already in memory.
							System.IO.File.Delete(tempPath);
						}
						catch
						{
						}
						try
						{
							// Table 1 row 0 of the unpacked set holds the namespace URI in column
							// 0 and the deploy server in column 3; column lookups by name fall
							// back to case-insensitive matching.
							wsDataTable.Rows[0]["NAMESPACEURI"] = (wdataSet.Tables[1].Rows[0].ItemArray[0]);
							wsDataTable.Rows[0]["DEPLOYEDSRVR"] = (wdataSet.Tables[1].Rows[0].ItemArray[3]);
							int i =0;
							// Adds rows until there is one per operation in table 0, copying the
							// identity columns from row 0, so three operations give rows 0 to 2,
							// each with its own Opername.
							while(i< wdataSet.Tables[0].Rows.Count)
							{
								if (wsDataTable.Rows.Count <= i)
								{
									DataRow row = wsDataTable.NewRow();

									row["Id"] = wsDataTable.Rows[0]["Id"];
									row["Svcname"] = wsDataTable.Rows[0]["Svcname"];
									row["Namespaceuri"] = wsDataTable.Rows[0]["Namespaceuri"];
									row["Deployedsrvr"] = wsDataTable.Rows[0]["Deployedsrvr"];
									row["Opername"] = wsDataTable.Rows[0]["SVCNAME"];
									row["Operation"] = wsDataTable.Rows[0]["SVCNAME"];

									wsDataTable.Rows.Add(row);
								}
								wsDataTable.Rows[i]["Opername"] = (wdataSet.Tables[0].Rows[i].ItemArray[0]);
								i++;
							}
							wsDataTable.AcceptChanges();
							// Raises the sixth column's limit to 32000 characters before the
							// operation text is written into it.
							wsDataTable.Columns[5].MaxLength = 32000;
							int k =0;
							while(k< wsDataTable.Rows.Count)
							{
								// Column 1 of each operation row holds the operation text, written
								// to the matching table row.
								wsDataTable.Rows[k]["Operation"] = (wdataSet.Tables[0].Rows[k].ItemArray[1]);
								k++;
							}
							wsDataTable.AcceptChanges();
							// Clears the raw blob so it is left out of the returned XML.
							wsDataTable.Rows[0]["Svcinfo"] = (object)null;
							wsDataTable.AcceptChanges();
						}
						catch
						{
						}
					}											
				}
				if (wsDataTable != null)
				{
					DataSet dataSet = new DataSet();
					dataSet.Tables.Add(wsDataTable);
					xDbElementsSchemaDocStr = dataSet.GetXml();
					// Parsing the string here makes malformed XML throw and be wrapped, though the
					// document is not used further.
					xDbElementsSchemaDoc.LoadXml(xDbElementsSchemaDocStr);
				}
				return xDbElementsSchemaDocStr;
			}
			catch( System.Exception e )
			{
				throw new VSGetObjectDetailsException("Could not GetXmlDbObject",e);
			}
        }
		
		public static DataSet ReadBinary(string FileName)
		{

			DataSet dataSetBack = new DataSet();
			dataSetBack.RemotingFormat = SerializationFormat.Binary;
			
			System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// The stored bytes come from the server, so only the types of a serialized DataSet are read.
			formatter.Binder = new DataSetBinder();

			Stream s = new FileStream(FileName, FileMode.Open);

			// The binder is consulted for each type named in the stream before any instance is
			// created.
			dataSetBack = (DataSet)formatter.Deserialize(s);
			s.Close();

			return dataSetBack;

		}

		/// <summary>
		/// Binds the types a DataSet is serialized with (its System.Data types, Version and the
		/// collections of its properties and relations) and refuses every other type.
		/// </summary>
		private sealed class DataSetBinder : System.Runtime.Serialization.SerializationBinder
		{
			private static readonly string[] coreTypes = { "System.Version", "System.Collections.ArrayList", "System.Collections.BitArray", "System.Collections.Hashtable" };

			public override Type BindToType(string assemblyName, string typeName)
			{
				// Reduces the full assembly name, with version and key, to its simple name for the
				// comparison.
				string assembly = new System.Reflection.AssemblyName(assemblyName).Name;
				if ((assembly == "System.Data" && typeName.StartsWith("System.Data.")) || (assembly == "mscorlib" && Array.IndexOf(coreTypes, typeName) >= 0))
					return null;
				// Throwing stops Deserialize, and the caller wraps the error in
				// VSGetObjectDetailsException.
				throw new System.Runtime.Serialization.SerializationException("ReadBinary: type not allowed: " + typeName);
			}
		}
		
		

	}
}
