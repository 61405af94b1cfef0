using System;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;

using SysEnvironment = System.Environment;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Extension.Common
{
	/// <summary>
	/// Summary description for ExtensionFactory.
	/// This class mus provide the right instances of IExtensionPointProviders based on the
	/// implementation provided using its abstract implementation
	/// This class refers to IBMExtensions.xml and loads it the DOM Model.
	/// </summary>
	public class ExtensionFactory
	{
		public ExtensionFactory()
		{
			//no code
		}

		public virtual void InitializeMetaData()
		{
			// Any exception here, from the file load or from LoadMetaData itself, falls through to
			// the embedded resource; a subclass failing to parse the installed file therefore
			// triggers a second attempt with the resource copy.
			try
			{
				VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_ExtensionFactory_InitializeMetaData);
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "Tools location is:" + Provider.Package.Common.VSHelperFncs.GetToolsInstallPath());
				VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionFactory_InitializeMetaData, 1, "Tools location is:" + Provider.Package.Common.VSHelperFncs.GetToolsInstallPath());

				// Try to get tools server installation path
				if (ExtensionManagerBase.ExtensionsDefinitionsXml == null)
				{
					XmlDocument IBMExtensionsXML = new XmlDocument();
					IBMExtensionsXML.Load(Provider.Package.Common.VSHelperFncs.GetToolsInstallPath()+"\\IBMExtensions.xml");
					ExtensionManagerBase.ExtensionsDefinitionsXml = IBMExtensionsXML;
				}
				LoadMetaData(ExtensionManagerBase.ExtensionsDefinitionsXml);
			}
			catch (Exception)
			{
				
				try
				{
					// Try to get it dynamically from resources
                    string extensionStr = ExtensionUtil.GetMetaDataAsStr(Assembly.GetExecutingAssembly(), "IBM.Data.Tools.Provider.Common.Extension", "IBMExtensions");
					XmlDocument IBMExtensionsXML = new XmlDocument();
					
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "listt of extension begin-----\r\n" + extensionStr);
					IBMExtensionsXML.LoadXml(extensionStr);
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "listt of extension end-----\r\n");
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionFactory_InitializeMetaData, 2, extensionStr);
					// The cached document is replaced before LoadMetaData runs, so a later call
					// reuses the resource copy even if parsing it throws.
					ExtensionManagerBase.ExtensionsDefinitionsXml = IBMExtensionsXML;
					LoadMetaData(ExtensionManagerBase.ExtensionsDefinitionsXml);
				}
				catch (Exception exp)
				{
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "Load extensions xml failed:" + exp.Message);
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionFactory_InitializeMetaData, 3, exp.Message);
					// Reached only when both the install-folder file and the embedded resource
					// fail; the resource failure is the inner exception, the first one is lost.
					throw new InitMetaDataException("Could not load IBMExtensions.xml from tools install location or resources:",exp);
				}

			}

			return;
		}
		public virtual void InitializeMetaData(XPathDocument xPathDoc)
		{
			// To Be Implemented by sub-classes
			throw new NotSupportedException();
		}
		public virtual void InitializeMetaData(Assembly assembly, string resourceName)
		{
			// To Be Implemented by sub-classes
			throw new NotSupportedException();
		}
		public virtual void LoadMetaData(XPathDocument xPathDoc)
		{
			// To Be Implemented by sub-classes
			throw new NotSupportedException();
		}
		/// <summary>
		/// The base class throws, so InitializeMetaData always ends in InitMetaDataException unless
		/// a subclass overrides this overload.
		/// </summary>
		public virtual void LoadMetaData(XmlDocument xPathDoc)
		{
			// To Be Implemented by sub-classes
			throw new NotSupportedException();
		}
	}
}
