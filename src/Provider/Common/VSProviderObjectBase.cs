/*
 * Builds, runs and displays SQL for one database object type, with the type parameter fixed to a
 * model object that has a schema and a name. The script generators are virtual and throw
 * NotImplementedException until a subclass overrides them, and the tree-node hooks return -1 by
 * default. The concrete methods are built on those generators. The execute methods either run SQL
 * the caller supplies through ExecuteScript, or ask a generator for DDL and run it through
 * ExecuteCommand. GetObjectModelDbObjectDetails turns fetched XML into a model object by
 * reflection. The GenerateShowScript overloads join a separator, the drop text, the wrapped create
 * text and sometimes the comments into one script.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.IBMObjects;
using Microsoft.VisualStudio;
using System.Collections.Generic;
using EnvDTE80;


namespace IBM.Data.Tools.Provider.Common {
    /// <summary>
    /// Subclasses override only the generators that their object type supports; calling any path
    /// that reaches a generator left as declared here throws NotImplementedException.
    /// </summary>
    public class VSProviderObjectBase<ObjectModelObject> : VSDbProviderObjectBase where ObjectModelObject : IServerCore	{
        /// <summary>
        /// The three deploy entry points have no base behaviour and throw unless a subclass
        /// overrides them.
        /// </summary>
        public virtual bool DeployMSWebService(string schemaName, string objectName) {
            throw new NotImplementedException();
        }

        public virtual bool DeployXSRWebService(string schemaName, string objectName, string xsrschema, string xsrname) {
            throw new NotImplementedException();
        }

        public virtual bool DeployIBMWebService(string schemaName, string objectName) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The connection passed here supplies VsConnectionInst, whose DataConn.UserName is used
        /// below as the fallback schema.
        /// </summary>
        public VSProviderObjectBase(VSConnection vsConnection)
            : base(vsConnection) { }

        /// <summary>
        /// Each generator from here down to GetSourceSQL throws NotImplementedException; the
        /// execute and show-script methods further down call GetCreateDDL, GetAlterDDL, GetDropDDL,
        /// GetSource, GetDropSource and GetComments, so an override must exist for each path a
        /// subclass uses.
        /// </summary>
        public virtual VSCommand GetDbObjectDrop(ObjectModelObject serverObject) {
            throw new NotImplementedException();
        }

        public virtual string GetDropDDL(ObjectModelObject dbObject) {
            throw new NotImplementedException();
        }

        public virtual string GetDropDDL(ObjectModelObject dbObject, string SchemaName) {
            throw new NotImplementedException();
        }

        public virtual string GetCreateDDL(ObjectModelObject dbObject) {
            throw new NotImplementedException();
        }

        public virtual string GetSource(ObjectModelObject dbObject) {
            throw new NotImplementedException();
        }

        public virtual string GetSource(ObjectModelObject dbObject, string schemaName, bool isIDS) {
            throw new NotImplementedException();
        }

        public virtual string GetSource(ObjectModelObject dbObject, string version) {         
            throw new NotImplementedException();   
        }

        public virtual string GetDropSource(ObjectModelObject dbObject) {
            throw new NotImplementedException();
        }

        public virtual string GetDropSource(ObjectModelObject dbObject, string version) {
            throw new NotImplementedException();   
        }

        /// <summary>
        /// ExecuteAlterObject(old, new) takes its SQL from this overload.
        /// </summary>
        public virtual string GetAlterDDL(ObjectModelObject oldDbObject, ObjectModelObject newDbObject) {
            throw new NotImplementedException();
        }

        public virtual string GetComments(ObjectModelObject oldDbObject, ObjectModelObject newDbObject) {
            throw new NotImplementedException();
        }

        public virtual string GetAlterDDL(ObjectModelObject dbObject) {
            throw new NotImplementedException();
        }

        public virtual string GetGrantRevokeStatement(ObjectModelObject obj)
        {
            throw new NotImplementedException();
        }

        public virtual string GetGrantRevokeStatement(List<ObjectModelObject> listOfDbObjects, IServerCore core)
        {
            throw new NotImplementedException();
        }

        public virtual string GetGrantRevokeStatement(List<ObjectModelObject> listOfOldDbObjects, List<ObjectModelObject> listOfNewDbObjects, IServerCore core)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Two of the GenerateShowScript overloads append this output after the create text.
        /// </summary>
        public virtual string GetComments(ObjectModelObject dbObject) {
            throw new NotImplementedException();
        }

        public virtual string GenerateCreateStatement(List<ObjectModelObject> listOfDbObjects) {
            throw new NotImplementedException();
        }

        public virtual string GenerateAlterStatement(List<ObjectModelObject> listOfDbObjects) {
            throw new NotImplementedException();
        }

        public virtual string GenerateAlterStatement(List<ObjectModelObject> listOfOldDbObjects, List<ObjectModelObject> listOfNewDbObjects)
        {
            throw new NotImplementedException();
        }

        public virtual string GenerateDropStatement(List<ObjectModelObject> listOfDbObjects) {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetSourceSQL(string owner, string uniqueName, string version) {
            throw new NotImplementedException();
        }

        public virtual VSCommand GetSourceSQL(string owner, string uniqueName) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The -1 default matters because the SQL-taking execute methods return the value of
        /// AddNodeToTree(owner, uniqueName) as their result. Without an override, a create whose
        /// script returns an empty result reports -1.
        /// </summary>
        public virtual int AddNodeToTree() {
            return -1;
        }

        public virtual int AddNodeToTreeAlter()
        {
            return -1;
        }

        public virtual int AddNodeToTree(string owner, string uniqueName) {
            return -1;
        }

        public virtual int AddNodeToTreeAlter(string owner, string uniqueName)
        {
            return -1;
        }

        /// <summary>
        /// Runs caller-supplied SQL for a create and returns 0, the AddNodeToTree result, or -1.
        /// </summary>
        public virtual int ExecuteCreateObject(ObjectModelObject dbObject, string sql) {
            int retCode;
            string commandResult;

            // The SQL is checked before dbObject, so an empty string throws ArgumentException even
            // when dbObject is also null.
            if ((sql == null) || (sql.Length == 0)) {
                throw new ArgumentException("ExecuteCreateObject");
            }
            if( dbObject != null ){
                try {
                    commandResult = ExecuteScript(sql);
                    // A non-empty result from ExecuteScript yields 0 with no tree update. Only a
                    // null or empty result leads on to the tree-node step.
                    if ((commandResult != null) && (commandResult.Length != 0)) {
                        retCode = 0;
                    }
                    else {    
                        try {
                            // Defaulting the schema writes to the caller's object, so it keeps the
                            // connection's user name as its SchemaName after the call.
                            if( dbObject.SchemaName == null || dbObject.SchemaName.Length == 0 ) {
                                dbObject.SchemaName = VsConnectionInst.DataConn.UserName;
                            }
                            retCode = AddNodeToTree(dbObject.SchemaName, dbObject.Name);
                        }
                        catch {
                            retCode = -1;
                        }
                    }
                }
                catch (System.Exception e) {
                    throw new VSExecuteDDLException("Could not ExecuteCreateObject", e);
                }

                return retCode;
            }
            else{
                throw new ArgumentException("ExecuteCreateObject");
            }
        }

        /// <summary>
        /// Mirrors the SQL-taking create overload, but sql is handed to ExecuteScript as given, and
        /// both objects must be non-null.
        /// </summary>
        public virtual int ExecuteAlterObject(ObjectModelObject oldDbObject, ObjectModelObject newDbObject, string sql) {
            int retCode;
            string commandResult;

            if ((oldDbObject != null) && (newDbObject != null)) {
                try {
                    commandResult = ExecuteScript(sql);
                    if ((commandResult != null) && (commandResult.Length != 0)) {
                        retCode = 0;
                    }
                    else {
                        try {
                            if (newDbObject.SchemaName == null || newDbObject.SchemaName.Length == 0) {
                                newDbObject.SchemaName = VsConnectionInst.DataConn.UserName;
                            }
                            // The node is added under the new object's schema and name, defaulted
                            // the same way as in create.
                            retCode = AddNodeToTree(newDbObject.SchemaName, newDbObject.Name);
                        }
                        catch {
                            retCode = -1;
                        }
                    }
                }
                catch (System.Exception e) {
                    throw new VSExecuteDDLException("Could not ExecuteAlterObject", e);
                }
                return retCode;
            }
            else {
                throw new ArgumentException("ExecuteAlterObject");
            }
        }

        /// <summary>
        /// Returns -1 whenever ExecuteScript completes. The script's return value is not read, and
        /// no tree node is added.
        /// </summary>
        public virtual int ExecuteDropObject(ObjectModelObject dbObject, string sql) {
            int retCode;

            if (sql == null || sql.Length == 0) {
                throw new ArgumentException("ExecuteDropObject");
            }

            if (dbObject != null) {
                retCode = -1;
                try {
                    ExecuteScript(sql);  // this function executes DDL - but it does not return any result
                }
                catch (System.Exception e) {
                    throw new VSExecuteDDLException("Could not ExecuteCreateObject", e);
                }
                return retCode;
            }
            else {
                throw new ArgumentException("ExecuteDropObject");
            }
        }

        /// <summary>
        /// DDL comes from GetCreateDDL and the ExecuteCommand return code is passed back unchanged.
        /// Because both calls sit in one try, a NotImplementedException from an unoverridden
        /// generator also reaches the caller wrapped in VSExecuteDDLException.
        /// </summary>
        public virtual int ExecuteCreateObject(ObjectModelObject dbObject) {
            int retCode;
            string sql;

            if (dbObject != null)
            {
                try {
                    sql = GetCreateDDL(dbObject);
                    retCode = ExecuteCommand(sql);
                }
                catch (System.Exception e) {
                    throw new VSExecuteDDLException("Could not ExecuteCreateObject",e);
                }
            }else {
                throw new ArgumentException("ExecuteCreateObject");
            }

            return retCode;
        }

        /// <summary>
        /// Same pattern as the create overload, with GetAlterDDL(old, new) producing the statement.
        /// </summary>
        public virtual int ExecuteAlterObject(ObjectModelObject oldDbObject, ObjectModelObject newDbObject) {
            int retCode;
            string sql;

            if ((oldDbObject != null) && (newDbObject != null))
            {
                try        
                {
                    sql = GetAlterDDL(oldDbObject, newDbObject);
                    retCode = ExecuteCommand(sql);
                }            
                catch (System.Exception e)
                {
                    throw new VSExecuteDDLException("Could not ExecuteAlterObject", e);
                }
            }
            else{
                throw new ArgumentException("ExecuteAlterObject");
            }

            return retCode;
        }

        /// <summary>
        /// Same pattern again, with GetDropDDL producing the statement.
        /// </summary>
        public virtual int ExecuteDropObject(ObjectModelObject dbObject) {
            int retCode;
            string sql;

            if( dbObject != null ){
                try{
                    sql = GetDropDDL(dbObject);
                    retCode = ExecuteCommand(sql);
                }
                catch (System.Exception e){
                    throw new VSExecuteDDLException("Could not ExecuteCreateObject", e);
                }
            }else{
                throw new ArgumentException("ExecuteDropObject");
            }

            return retCode;
        }

        /// <summary>
        /// Fetches an object's XML by schema and unique name and builds a model object from it.
        /// Both names must be non-empty, and objectTypeName must already be set, or
        /// ArgumentException is thrown.
        /// </summary>
        public virtual ObjectModelObject GetObjectModelDbObjectDetails( string schemaName, string uniqueName )
		{
			if (schemaName != null && schemaName.Length != 0 && 
				uniqueName != null && uniqueName.Length != 0)
			{
				string xmlString	= null;
				ObjectModelObject objectModelObjectType;
				if (objectTypeName == null || objectTypeName.Length == 0)
				{
					throw new ArgumentException("ObjectModelType is null");
				}
				try
				{
					// GET PRODUCT XML
					xmlString = GetXmlDbObjectDetails(schemaName, uniqueName);
				}
				catch (Exception e)
				{
					// Any failure while fetching the XML surfaces as VSGetObjectDetailsException,
					// keeping the original as the inner exception.
					throw new VSGetObjectDetailsException(e.Message, e);
				}
				objectModelObjectType = default(ObjectModelObject);
				if( xmlString != null && xmlString.Length != 0 )
				{
					try
					{
						// The reader refuses DTDs and has no resolver, so the XML is parsed
						// without fetching external entities or documents.
						XmlReaderSettings settings = new XmlReaderSettings();
						settings.ProhibitDtd = true;
						settings.XmlResolver = null;
						XPathDocument xmlDocument = new XPathDocument(XmlReader.Create(new System.IO.StringReader(xmlString), settings));
						XPathNavigator navigator = xmlDocument.CreateNavigator();
						// the object's row: under NewDataSet as read from the server, the document element as the cache keeps it
						XPathNavigator elementNode = navigator.SelectSingleNode("NewDataSet/" + VSCacheElementStr + " | " + VSCacheElementStr);
                        // The model type is resolved from objectTypeName and built through a
                        // constructor taking the matched node and the data connection. If no node
                        // matches, elementNode is null and is passed on as is. If the type name
                        // does not resolve, Type.GetType yields null, CreateInstance throws, and
                        // the catch below reports it.
                        objectModelObjectType = (ObjectModelObject)Activator.CreateInstance(Type.GetType(objectTypeName), elementNode, VsConnectionInst.DataConn);
					}
					catch (Exception e)
					{
						throw new IBM.Data.Tools.Extension.Common.VSXmlSerializationException("Could not convert xml to object" + objectTypeName + ", IBMObjects, Version=9.1.0.0, Culture=neutral, PublicKeyToken=7c307b91aa13d208", e);
					}
				}else{
					// This throw sits outside the parse try, so empty XML surfaces as
					// VSGetObjectDetailsException, not as a serialization error.
					throw new VSGetObjectDetailsException("GetXmlDbObjectDetails returned null");
				}
				// Final guard so the method returns a constructed object or throws, never returns
				// default(ObjectModelObject).
				if (objectModelObjectType == null)
				{
					throw new IBM.Data.Tools.Extension.Common.VSXmlSerializationException("Could not convert xml to object" + objectTypeName + ", IBMObjects, Version=9.1.0.0, Culture=neutral, PublicKeyToken=7c307b91aa13d208");
				}
				return objectModelObjectType;				
			}
			else
			{
				throw new ArgumentException("GetXmlDbObjectDetails");
			}
		}
    
        /// <summary>
        /// Overwrites serverCore.Name with signature before generating, so the caller's object
        /// keeps that name afterwards. The script is the separator, then the drop source, then the
        /// wrapped create source from the schema overload. No comments are appended.
        /// </summary>
        public string GenerateShowScript(ObjectModelObject serverCore, string schemaName, string signature)
        { 
            string source = null;

            if (null != serverCore)
            {
                serverCore.Name = signature; // should set the tablename to signature based on a unique name lookup

                // generate script here.
                try
                {
                    source = VSProviderUtil.GenerateSeparatorStatement();  // add this seperator statement to seperate out scripts
                    source += GetDropSource(serverCore);
                    // The third argument passes true for the isIDS parameter of GetSource.
                    source += VSProviderUtil.GenerateCreate(GetSource(serverCore, schemaName, true));
                }
                catch (VSCreateDDLException e)
                {
                    // Only VSCreateDDLException is handled. The method then returns whatever text
                    // was already joined, for example just the separator and drop text when
                    // GetSource throws. Other exception types propagate to the caller.
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, e.StackTrace);
                    IBM.Data.Tools.Provider.Package.Common.VSServiceProvider.OutputManagerInst.AddMessage(e.Message);
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObjectBase_GenerateShowScript, 2, e.Message);
                }
			}
			else
			{
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GenerateShowScript");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObjectBase_GenerateShowScript, 1, "ArgumentException: GenerateShowScript");
                throw new ArgumentException("GenerateShowScript");
            }


            // The trace calls in this method use probe values 1 for the null argument, 2 for a
            // caught error and 3 for the result; each overload uses its own set of three values.
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObjectBase_GenerateShowScript, 3, source);
            return source;
        }

        /// <summary>
        /// Same assembly as the signature overload without renaming the object, using the
        /// single-argument GetSource, and with GetComments appended after the create text.
        /// </summary>
        public string GenerateShowScript(ObjectModelObject serverCore)
        {
            string source = null;

            if (null != serverCore)
            {
                // generate script here.
                try
                {
                    source = VSProviderUtil.GenerateSeparatorStatement(); // add this seperator statement to seperate out scripts
                    source += GetDropSource(serverCore);
                    source += VSProviderUtil.GenerateCreate(GetSource(serverCore));
                    source += GetComments(serverCore);
                }
                catch (VSCreateDDLException e)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, e.StackTrace);
                    IBM.Data.Tools.Provider.Package.Common.VSServiceProvider.OutputManagerInst.AddMessage(e.Message);
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObjectBase_GenerateShowScript, 5, e.Message);
                }
            }
            else
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GenerateShowScript");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObjectBase_GenerateShowScript, 4, "ArgumentException: GenerateShowScript");
                throw new ArgumentException("GenerateShowScript");
            }


            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObjectBase_GenerateShowScript, 6, source);
            return source;
        }

        /// <summary>
        /// The create text always comes from the versioned GetSource. The drop text comes from the
        /// unversioned GetDropSource when active is true and from the versioned one otherwise. For
        /// example, active false with version "V2" uses GetDropSource(serverCore, "V2").
        /// </summary>
        public string GenerateShowScript(ObjectModelObject serverCore, string version, bool active)
        {
            string source = null;

            if (null != serverCore)
            {
                // generate script here.
                try
                {
                    source = VSProviderUtil.GenerateSeparatorStatement(); // add this seperator statement to seperate out scripts

                    if (active) {
                        source += GetDropSource(serverCore);
                    }
                    else {
                        source += GetDropSource(serverCore, version);
                    }

                    source += VSProviderUtil.GenerateCreate(GetSource(serverCore, version));
                    source += GetComments(serverCore);
                }
                catch (VSCreateDDLException e)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, e.StackTrace);
                    IBM.Data.Tools.Provider.Package.Common.VSServiceProvider.OutputManagerInst.AddMessage(e.Message);
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObjectBase_GenerateShowScript, 8, e.Message);
                }
            }
            else
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSProviderCommon).TraceError, "ArgumentException: GenerateShowScript");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObjectBase_GenerateShowScript, 7, "ArgumentException: GenerateShowScript");
                throw new ArgumentException("GenerateShowScript");
            }


            // Logs the final text, which may be partial if a VSCreateDDLException was caught
            // above.
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSProviderObjectBase_GenerateShowScript, 9, source);
            return source;
        }
    }
}
