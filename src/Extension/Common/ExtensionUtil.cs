/*
 * Finds the extension's install folder from a Visual Studio package registry key and builds the
 * tools folder and add-in registration file paths from it. It also loads XML metadata from
 * assembly resources and turns a settings template into a localized instance document. The three
 * location properties call private registry helpers only when needed and keep the result in static
 * fields, so later reads skip the registry unless the stored value is null or empty. The resource
 * helpers create a ResourceManager on each call and report failures as ExtensionResourceException.
 * fixTemplateToInstance uses fixNLSId to replace "NLS:"-prefixed values with strings loaded
 * through CNLS, and InitializeTools starts tracing before the model.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Xml;
using System.Xml.XPath;
using Microsoft.Win32;
using EnvDTE;
using EnvDTE80;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.VSCache;
using IBM.Data.Tools.db2vstrt;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.Extension.Common
{
    /// <summary>
    /// Has only static members, and every caller in the process shares the cached paths in its
    /// static fields.
    /// </summary>
    public class ExtensionUtil
    {
        /// <summary>
        /// These fields cache the location properties. Null or empty means no path has been stored
        /// yet, so the getter runs its lookup again on the next read.
        /// </summary>
        private static string m_strToolsLocation = null;
        private static string m_strToolsVSNetLocation = null;
        private static string m_strToolsRegFileLocation = null;

        /// <summary>
        /// Property for getting the tools location 
        /// </summary>
        public static string ToolsLocation
        {
            get    
            {
                // GetIBMVSToolsInstallLocation throws instead of returning null. A failed lookup
                // therefore leaves this getter as an exception, and the next read tries the
                // registry again.
                if ((ExtensionUtil.m_strToolsLocation == null) || (ExtensionUtil.m_strToolsLocation.Length == 0))
                {    
                    ExtensionUtil.m_strToolsLocation = ExtensionUtil.GetIBMVSToolsInstallLocation();
                }

                return ExtensionUtil.m_strToolsLocation;
            }
        }

        /// <summary>
        /// Property for the IBM VS.NET tools folder location
        /// </summary>
        public static string ToolsVSNetLocation
        {
            get
            {
                if ((ExtensionUtil.m_strToolsVSNetLocation == null) || (ExtensionUtil.m_strToolsVSNetLocation.Length == 0))
                {
                    // Runs its own registry read through GetIBMVSToolsInstallLocation instead of
                    // reading ToolsLocation, so filling this cache does not fill
                    // m_strToolsLocation.
                    ExtensionUtil.m_strToolsVSNetLocation = ExtensionUtil.GetIBMVSToolsVSNetInstallLocation();
                }

                return ExtensionUtil.m_strToolsVSNetLocation;

            }
        }

        /// <summary>
        /// Property for the location of the add-ins registration file
        /// </summary>
        internal static string ToolsRegFileLocation
        {
            get
            {
                if ((ExtensionUtil.m_strToolsRegFileLocation == null) || (ExtensionUtil.m_strToolsRegFileLocation.Length == 0))
                {
                    // GetIBMVSToolsRegFileLocation returns null on failure instead of throwing.
                    // This property can therefore return null, and it repeats the registry lookup
                    // on every read until one succeeds.
                    ExtensionUtil.m_strToolsRegFileLocation = ExtensionUtil.GetIBMVSToolsRegFileLocation();
                }

                return ExtensionUtil.m_strToolsRegFileLocation;
                
            }
        }

        #region ResourceManager Reading Util Methods
        /// <summary>
        /// Loads the string resource whose key is the last dot-separated segment of resourceName
        /// and passes it to the XPathDocument constructor. Unlike the overloads below, it does not
        /// wrap exceptions from ResourceManager or XPathDocument, so they reach the caller as
        /// thrown.
        /// </summary>
        public static XPathDocument GetMetaData(Assembly assembly, string resourceName)
        {
            if (assembly == null || resourceName==null || resourceName.Length == 0)
                throw new System.ArgumentException("GetMetaData");
            ResourceManager rm = new ResourceManager(resourceName, assembly);
            // With no dot, LastIndexOf gives -1, the start becomes 0 and the whole name is the
            // key, e.g. "Metadata" gives "Metadata".
            string metaDataKey = resourceName.Substring(resourceName.LastIndexOf('.') + 1, resourceName.Length - (resourceName.LastIndexOf('.') + 1)); //ie Schema.Metadata.res -> Metadata
            string metaData = rm.GetString(metaDataKey);
            return new XPathDocument(metaData);
        }
        /// <summary>
        /// Reads the value with GetString, so a resource that is not a string raises an exception,
        /// and the catch below wraps it like any other failure.
        /// </summary>
        public static XPathDocument GetMetaDataStringResource(Assembly assembly, string resourceName, string key)
        {
            if (assembly == null || resourceName == null || resourceName.Length == 0 || key == null || key.Length == 0)
                throw new System.ArgumentException("GetMetaData");
            XPathDocument retVal = null;

            try
            {
                string metaData;

                ResourceManager rm = new ResourceManager(resourceName, assembly);
                metaData = rm.GetString(key);
                // This exception is thrown inside the try, so the catch below catches it and
                // rethrows it as the inner exception of a "No resource found"
                // ExtensionResourceException. Callers see only that outer message.
                if (metaData == null || metaData.Length == 0)
                    throw new ExtensionResourceException("Nothing found at resource: " + resourceName + ".res, string: " + key);
                retVal = new XPathDocument(metaData);
            }
            catch (Exception exc )
            {
                throw new ExtensionResourceException("No resource found:" + resourceName + ".res, string: " + key, exc);
            }
            if (retVal == null)
                throw new ExtensionResourceException("Invalid resource at: " + resourceName + ".res, string: " + key);

            return retVal;
        }

        /// <summary>
        /// Follows the same steps as GetMetaDataStringResource but reads with GetObject and a cast.
        /// A resource that is not a string therefore fails with InvalidCastException, which is
        /// wrapped the same way.
        /// </summary>
        public static XPathDocument GetMetaData(Assembly assembly, string resourceName, string key)
        {
            if (assembly == null || resourceName == null || resourceName.Length == 0 || key==null || key.Length==0)
                throw new System.ArgumentException("GetMetaData");
            XPathDocument retVal=null;

            try
            {
                string metaData;

                ResourceManager rm = new ResourceManager(resourceName, assembly);
                metaData = (string)rm.GetObject(key);

                if (metaData == null || metaData.Length == 0)
                    throw new ExtensionResourceException("Nothing found at resource: " + resourceName + ".res, string: " + key);
                retVal = new XPathDocument(metaData);
            }
            catch (Exception exc)
            {
                throw new ExtensionResourceException("No resource found:" + resourceName + ".res, string: " + key, exc);
            }
            if (retVal == null)
                throw new ExtensionResourceException("Invalid resource at: " + resourceName + ".res, string: " + key);


            return retVal;
        }

        /// <summary>
        /// Returns the raw resource string without parsing it. Only the ResourceManager lookup is
        /// inside the try, so a null or empty value is reported directly as "Nothing found", with
        /// no inner exception.
        /// </summary>
        public static string GetMetaDataAsStr(Assembly assembly, string resourceName, string key)
        {
            if (assembly == null || resourceName == null || resourceName.Length == 0 || key == null || key.Length == 0)
                throw new System.ArgumentException("GetMetaDataAsStr");
            string retVal = null;

            try
            {
                ResourceManager resManager = new ResourceManager(resourceName, assembly);
                retVal = (string)resManager.GetObject(key);
            }
            catch (Exception exc)
            {
                throw new ExtensionResourceException("No resource found:" + resourceName + ".res, string: " + key, exc);
            }
            if (retVal == null || retVal.Length == 0)
                throw new ExtensionResourceException("Nothing found at resource: " + resourceName + ".res, string: " + key);

            return retVal;
        }
        #endregion

        /// <summary>
        /// This method retrieves the location where IBM VS.NET Tools has
        /// been installed ( that is path of IBM VS.NET Tools folder)
        /// </summary>
        private static string GetIBMVSToolsInstallLocation()
        {
            string strToolsLocation = null;
            // Runs on every lookup, before any trace output below.
            VSTrace.InitializeTrace();
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_ExtensionUtil_GetIBMVSToolsInstallLocation);

            try
            {
                RegistryKey rk = null;
                
                // Uses the registry root stored in VSServiceProvider when it is set. Only when it
                // is null or empty does the code fall back to fixed paths: it tries the 8.0 key
                // first and the 9.0 key only if the 8.0 key cannot be opened.
                if (VSServiceProvider.RegistryRootProductInstall != null && VSServiceProvider.RegistryRootProductInstall.Length != 0) 
                {
                    rk = Registry.LocalMachine.OpenSubKey(VSServiceProvider.RegistryRootProductInstall + @"\Packages\{109809AA-6C79-4287-ACE1-F34A725EE0A9}");
                }
                else
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "For some reason VSServiceProvider.RegistryRootProductInstall was not set. Using hardcoded 8.0 hive");
                    rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\8.0\Packages\{109809AA-6C79-4287-ACE1-F34A725EE0A9}");
                    if (rk == null)
                    {
                        rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\9.0\Packages\{109809AA-6C79-4287-ACE1-F34A725EE0A9}");
                    }
                }

                // A key that cannot be opened leaves strToolsLocation null, which leads to the
                // exception below, the same as a failure inside the try.
                if (rk != null)
                {
                    string strCodeBase = (string) rk.GetValue("Codebase");
                    // Keeps the folder of the Codebase value, e.g. "C:\a\b\x.dll" -> "C:\a\b" (or "/a/b/x.dll" -> "/a/b"). A
                    // value with no separator makes LastIndexOfAny return -1, and a missing value
                    // makes strCodeBase null. Both throw here, are traced in the catch, and end in
                    // the ExtensionException below.
                    strToolsLocation = strCodeBase.Substring(0, strCodeBase.LastIndexOfAny(new char[] { '\\', '/' }));

                }
            }
            catch ( Exception e )
            {
                // Exceptions are only traced here and not rethrown. The null check that follows
                // turns every failure into one ExtensionException.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "GetIBMVSToolsInstallLocation failed" + e);
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_ExtensionUtil_GetIBMVSToolsInstallLocation, 1, e.StackTrace );    
            }

            if (strToolsLocation == null)        
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "Could not get tools install location from registry" );
                VsaiDB2Trace.FncData( VSAITraceID.SQLT_VSAI_ExtensionUtil_GetIBMVSToolsInstallLocation, 2, "Could not get tools install location from registry");
                // Callers, including the ToolsLocation getter, receive this exception, and the
                // exit trace below is skipped.
                throw new ExtensionException ( "Could not get tools install location from registry" );
            }
            else
            {
                VSTrace.WriteLineIf( VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "Tools location is:" + strToolsLocation );
                VsaiDB2Trace.FncData( VSAITraceID.SQLT_VSAI_ExtensionUtil_GetIBMVSToolsInstallLocation,3, "Tools location is:" + strToolsLocation );
            }

            VSTrace.ExitIf( VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo );

            return strToolsLocation;
        }

        /// <summary>
        /// This method retrieves the location of the IBM VS.NET tools folder
        /// </summary> 
        private static string GetIBMVSToolsVSNetInstallLocation()
        {
            // A failed lookup throws from this call, so on failure the path joining below is never
            // reached.
            string strVSNetLocation = ExtensionUtil.GetIBMVSToolsInstallLocation();

            // Cuts at the last separator, keeps it, and appends the fixed subfolder: "C:\a\b"
            // becomes "C:\a\" + "tools\vsnet\vs2005", giving "C:\a\tools\vsnet\vs2005". With no
            // separator, LastIndexOfAny gives -1, the cut length becomes 0 and only the subfolder
            // is left.
            if (strVSNetLocation != null && strVSNetLocation.Length != 0)
                strVSNetLocation = (strVSNetLocation.Substring(0, strVSNetLocation.LastIndexOfAny(new char[] { '\\', '/' }) + 1)) + @"tools\vsnet\vs2005";

            return strVSNetLocation;
        }

        /// <summary>
        /// This method retrieves the location of the AddinsReg.xml
        /// </summary>
        private static string GetIBMVSToolsRegFileLocation()
        {
            // Returns null instead of throwing when the key cannot be opened, when the root is
            // unset while DteInst is set, or when any exception is caught below.
            string strRegLocation = null;

            try
            {
                RegistryKey rk = null;

                // Uses the same stored root as GetIBMVSToolsInstallLocation. If the root is unset
                // and DteInst is null, the code asks the global VSIP helper for a DTE instance. If
                // the root is unset and DteInst is not null, no branch runs and rk stays null.
                if (VSServiceProvider.RegistryRootProductInstall != null && VSServiceProvider.RegistryRootProductInstall.Length != 0)
                {
                    rk = Registry.LocalMachine.OpenSubKey(VSServiceProvider.RegistryRootProductInstall + @"\Packages\{109809AA-6C79-4287-ACE1-F34A725EE0A9}");
                }
                else if (VSServiceProvider.DteInst == null)
                {
                    object dte = null;
                    VSIPHelperAccessorClass accessor = new VSIPHelperAccessorClass();
                    VSIPHelper helper = accessor.GetGlobalVSIPHelper();
                    dte = helper.GetDTEInstance();
                    if (dte != null)
                    {
                        string strRegistryRoot = ((DTE2)dte).RegistryRoot;
                        // Stores the DTE registry root in VSServiceProvider, so later calls here
                        // and in GetIBMVSToolsInstallLocation take the first branch.
                        VSServiceProvider.RegistryRootProductInstall = strRegistryRoot;

                        rk = Registry.LocalMachine.OpenSubKey(VSServiceProvider.RegistryRootProductInstall + @"\Packages\{109809AA-6C79-4287-ACE1-F34A725EE0A9}");
                    }
                    else
                    {
                        //default location
                        rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\8.0\Packages\{109809AA-6C79-4287-ACE1-F34A725EE0A9}");
                    }

                    // Tries the 9.0 key when either the DTE-based key or the 8.0 default cannot be
                    // opened, but only inside this branch.
                    if (rk == null)
                    {
                        rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\9.0\Packages\{109809AA-6C79-4287-ACE1-F34A725EE0A9}");
                    }
                }

                if (rk != null)
                {
                    string strCodeBase = (string)rk.GetValue("Codebase");
                    // Keeps the folder part of Codebase. A missing value, or one with no
                    // separator, throws here, and the empty catch leads to a null result.
                    strRegLocation = strCodeBase.Substring(0, strCodeBase.LastIndexOfAny(new char[] { '\\', '/' }));
                }

                if (strRegLocation != null && strRegLocation.Length != 0)
                {
                    // For example, "C:\a\b" becomes "C:\a\b\..\tools\vsnet\AddinsReg.xml". The
                    // ".." segment stays in the string and is not resolved here.
                    strRegLocation +="\\..\\tools\\vsnet\\AddinsReg.xml";
                }
            }
            catch
            {
            }

            return strRegLocation;
        }

        /// <summary>
        /// This method copies the root of a settings template into a new document and
        /// creates an element for each named entry (and its named sub entries), carrying
        /// over the localized attribute values.
        /// </summary>
        public static bool fixTemplateToInstance(XmlDocument inDoc, out XmlDocument fixedDoc)
        {
            bool rc = false;
            fixedDoc = new XmlDocument();
            // If the default encoding name is null or empty, the declaration uses ISO-8859-1. The
            // empty third argument leaves the standalone attribute out of the declaration.
            string encodingEquals = IBM.Data.Tools.db2vutlx.TextEncoding.getDefaultEncodingName();
            if (encodingEquals == null || encodingEquals.Length == 0)
                encodingEquals = "ISO-8859-1";

            XmlDeclaration dec = fixedDoc.CreateXmlDeclaration("1.0", encodingEquals, "");
            if (dec != null)
                fixedDoc.AppendChild(dec);
            // Imports only the root element itself, without its children, so the two-level tree
            // below is built new in fixedDoc.
            XmlNode secondStageDocRoot = fixedDoc.ImportNode((XmlNode)inDoc.DocumentElement, false);
            if (secondStageDocRoot != null)
                fixedDoc.AppendChild(secondStageDocRoot);

            if (fixedDoc == null || inDoc == null)
                return rc;

            // Walks two levels. Each child of the template root becomes an element under the new
            // root, and each of that child's children becomes an element under it. Deeper nodes
            // are not visited.
            XmlNode grandChild = inDoc.DocumentElement.FirstChild;
            XmlElement newChild = null;
            string NLSid = null;
            while (grandChild != null)
            {
                XmlAttributeCollection origAttrList = grandChild.Attributes;
                foreach (XmlAttribute attr in origAttrList)
                {
                    // The new element is named by the translated name attribute. For example,
                    // name="General" gives <General>, and name="NLS:key" gives an element named by
                    // the string CNLS loads for "key". A translated value that is not a valid XML
                    // name makes CreateElement throw, and nothing in this method catches it.
                    if (attr.Name.Equals(UserSettings.name.ToString()))
                    {
                        if (fixNLSId(attr.Value, out NLSid))
                        {
                            newChild = fixedDoc.CreateElement(NLSid);
                            if (newChild != null)
                                secondStageDocRoot.AppendChild(newChild);
                        }
                    }
                    // label and tooltip go onto the element made from the most recent name
                    // attribute. Each keeps its original attribute name and takes the translated
                    // value. Other attributes are not copied.
                    if (attr.Name.Equals(UserSettings.label.ToString()))
                    {
                        if (newChild != null && fixNLSId(attr.Value, out NLSid))
                        {
                            XmlAttribute copyNLSAttr = fixedDoc.CreateAttribute(attr.Name);
                            copyNLSAttr.Value = NLSid;
                            newChild.Attributes.Append(copyNLSAttr);
                        }
                    }
                    if (attr.Name.Equals(UserSettings.tooltip.ToString()))
                    {
                        if (newChild != null && fixNLSId(attr.Value, out NLSid))
                        {
                            XmlAttribute copyNLSAttr = fixedDoc.CreateAttribute(attr.Name);
                            copyNLSAttr.Value = NLSid;
                            newChild.Attributes.Append(copyNLSAttr);
                        }
                    }
                }

                // Child entries are handled the same way, with label, description, help and
                // tooltip copied. A new child element is appended only if a parent element exists.
                XmlNode grandChildNode = grandChild.FirstChild;
                XmlElement newGrandChild = null;
                while (grandChildNode != null)
                {
                    XmlAttributeCollection copyGrandChildAttrList = grandChildNode.Attributes;
                    foreach (XmlAttribute copyAttr in copyGrandChildAttrList)
                    {
                        if (copyAttr.Name.Equals(UserSettings.name.ToString()))
                        {
                            if (fixNLSId(copyAttr.Value, out NLSid))
                            {
                                newGrandChild = fixedDoc.CreateElement(NLSid);
                                if (newGrandChild != null && newChild != null)
                                    newChild.AppendChild(newGrandChild);
                            }
                        }
                        if (copyAttr.Name.Equals(UserSettings.label.ToString()))
                        {
                            if (newGrandChild != null && fixNLSId(copyAttr.Value, out NLSid))
                            {
                                XmlAttribute copyTranslatedAttr = fixedDoc.CreateAttribute(copyAttr.Name);
                                copyTranslatedAttr.Value = NLSid;
                                newGrandChild.Attributes.Append(copyTranslatedAttr);
                            }
                        }
                        if (copyAttr.Name.Equals(UserSettings.description.ToString()))
                        {
                            if (newGrandChild != null && fixNLSId(copyAttr.Value, out NLSid))
                            {
                                XmlAttribute copyTranslatedAttr = fixedDoc.CreateAttribute(copyAttr.Name);
                                copyTranslatedAttr.Value = NLSid;
                                newGrandChild.Attributes.Append(copyTranslatedAttr);
                            }
                        }
                        if (copyAttr.Name.Equals(UserSettings.help.ToString()))
                        {
                            if (newGrandChild != null && fixNLSId(copyAttr.Value, out NLSid))
                            {
                                XmlAttribute copyTranslatedAttr = fixedDoc.CreateAttribute(copyAttr.Name);
                                copyTranslatedAttr.Value = NLSid;
                                newGrandChild.Attributes.Append(copyTranslatedAttr);
                            }
                        }
                        if (copyAttr.Name.Equals(UserSettings.tooltip.ToString()))
                        {
                            if (newGrandChild != null && fixNLSId(copyAttr.Value, out NLSid))
                            {
                                XmlAttribute copyTranslatedAttr = fixedDoc.CreateAttribute(copyAttr.Name);
                                copyTranslatedAttr.Value = NLSid;
                                newGrandChild.Attributes.Append(copyTranslatedAttr);
                            }
                        }
                    }
                    grandChildNode = grandChildNode.NextSibling;
                }
                grandChild = grandChild.NextSibling;
            }

            // true here means the whole two-level walk finished. Exceptions raised in the loop
            // leave the method instead of producing false.
            rc = true;

            return rc;

        }

        #region NLS Utilities

        public static bool fixNLSIds(ref XmlDocument userSettingsInstance)
        {
            return true;
        }

        /// <summary>
        /// Returns false only for null input or for an exception from CNLS.loadString; in the
        /// exception case fixedStr still holds the untranslated input. A value without the
        /// case-sensitive "NLS:" prefix comes back unchanged with true. A bare "NLS:" with nothing
        /// after it is also returned unchanged.
        /// </summary>
        public static bool fixNLSId(string strToFix, out string fixedStr)
        {
            bool rc = false;
            fixedStr = null;
            string toReplace;
            try
            {
                if (strToFix != null)
                {
                    fixedStr = strToFix;
                    if (strToFix.StartsWith("NLS:"))
                    {
                        toReplace = strToFix.Substring("NLS:".Length);
                        if (toReplace != null && toReplace.Length != 0)
                            fixedStr = CNLS.loadString(toReplace);
                    }
                    rc = true;
                }
            }
            catch
            {
                rc = false;
            }
            return rc;
        }
        #endregion

        /// <summary>
        /// This method takes care of the initialization of model and tracing
        /// </summary>
        /// <returns></returns>
        public static bool InitializeTools()
        {
            // Any exception from tracing or model setup is swallowed, so false covers both a
            // thrown exception and InitializeModel returning false.
            bool bRetVal = false;
           
            try
            {
                // Initialize Tracing stuff
                // VSTrace.InitializeTrace sets VisualStudio service provider which
                // is need by Model initialization, so VSTrace.InitializeTrace() should 
                // be called before Model Initialization
                VSTrace.InitializeTrace();
                // Initialize the model 
                bRetVal = Model.InitializeModel();
            }
            catch { }

            return bRetVal;
        }

    }
}
