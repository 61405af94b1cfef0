/*
 * Loads the user's connection cache XML and its stored passwords into domInstance, rebuilds the
 * user options file from the older tools settings when needed, and builds the empty per-connection
 * node that new cache entries start from. Read and BuildConfFileReader both call LoadUserOptions
 * first. They then load the cache file and merge in passwords read from a separate file through
 * ConnectionXml.restorePasswords. On success they publish domInstance and connectionXPath as
 * static state on DotBracketUtil. Read adds a once-per-instance guard, a fallback to backup copies
 * when the cache file will not parse, a large-file warning, and a backup refresh after a good
 * read.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools;
using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.VSCache
{ 
   public partial class CacheUtil
   { 
      /// <summary>
      /// Returns whether the cache is ready; every exception inside is caught and turned into false
      /// rather than propagating.
      /// </summary>
      internal bool Read()
      {
         bool init = false;
         try
         {
             // A non-empty cacheFilePath means an earlier call got as far as assigning it below,
             // so later calls return true without reloading, even if that earlier call then ended
             // in the catch.
             if (this.cacheFilePath != null && this.cacheFilePath.Length != 0)
             {
                 return true;
             }
             domInstance = new XmlDocument();

             // This value stays in init only when the cache file is absent and populateDirForCache
             // fails; both other branches overwrite it.
             init = LoadUserOptions();
             this.cacheFilePath = FileUtil.getDefaultCacheLocation(true);

             if (File.Exists(this.cacheFilePath))
             {
                 // With XmlResolver set to null the document does not fetch external DTDs or
                 // entities while loading.
                 domInstance.XmlResolver = null;
                 // The password file paired with the cache depends on whether the main file
                 // parses; the damaged path below switches to the backup copy, which also skips
                 // the backup refresh further down.
                 string passwordsFile = "\\passwords.txt";
                 try
                 {
                     domInstance.Load(this.cacheFilePath);
                 }
                 catch (Exception)
                 {
                     // A damaged cache file: the backup taken after the last good read, else a
                     // fresh cache, which the next save writes over the damaged file.
                     passwordsFile = "\\passwordsBackup.txt";
                     domInstance = new XmlDocument();
                     try
                     {
                         domInstance.Load(FileUtil.getDefaultCacheLocation(false) + "\\userCacheBackup.xml");
                     }
                     catch (Exception)
                     {
                         domInstance = new XmlDocument();
                         // When neither file parses, unlock is called here as on the fresh-cache
                         // branch, and an empty document goes on through the checks below.
                         unlock();
                     }
                 }
                 // Size is always taken from the main file at cacheFilePath, whichever document
                 // was loaded; with the limit of 60,000,000 bytes, a 60,000,001-byte file triggers
                 // the warning and one of exactly 60,000,000 does not.
                 FileInfo file = new FileInfo(this.cacheFilePath);

                 //Check file size and pop up the User Option Dlg with open file warning msg
                 if (file.Length > 60000000)
                 {
                     // The warning appears at most once per instance, and only when the stored preference allows
                     // it.
                     if (!cacheFileSizeMsgShown && getDataConnectionXMLMsgStatus())
                     {
                         CacheFileSizeMsgBox fileSizeMsgBox = new CacheFileSizeMsgBox();
                         string msg = IBM.Data.Tools.Utilities.Common.CNLS.loadString("CACHE_FILE_SIZE_MESSAGE");
                         // remove new line characters
                         msg = msg.Replace("\\n", "");
                         // The Replace pattern is the two-character sequence backslash and n as
                         // written in the loaded string, not an actual newline character.
                         fileSizeMsgBox.setMessage(msg);
                         DialogResult doNotShowThisMsgAgain = fileSizeMsgBox.ShowDialog();

                         // Only an OK result stores the checkbox choice and marks the warning as
                         // shown; any other result leaves both unchanged.
                         if (doNotShowThisMsgAgain == DialogResult.OK)
                         {
                             setDataConnectionXMLMsgStatus(fileSizeMsgBox.doNotShowMsgAgain());
                             cacheFileSizeMsgShown = true;
                         }
                     }
                 }

                 string vsCacheTemplateFilePath = FileUtil.getDefaultCacheLocation(false) + passwordsFile;
                 string passwords = null;
                 // The reader's result replaces whatever init held, so a failure here makes Read
                 // return false even though the XML itself loaded.
                 init = IBM.Data.Tools.db2vcxml.CacheFileReader.read(vsCacheTemplateFilePath, out passwords);
                 if (init && passwords != null && passwords.Length != 0)
                 {
                     // Passwords are written into the loaded document in place through ref; null
                     // or empty password text skips this step and leaves init true.
                     init = IBM.Data.Tools.db2vcxml.ConnectionXml.restorePasswords(passwords, ref domInstance);
                 }
                 // A good read of the cache file is backed up.
                 if (init && passwordsFile == "\\passwords.txt")
                 {
                     // Clone is a deep copy, so later edits to domInstance do not alter the copy
                     // kept as the backup.
                     backup_domInstance = (XmlDocument)domInstance.Clone();
                     backupPasswordCacheSync();
                 }
             }
             else if (populateDirForCache(false))
             {
                 // With no cache file yet, a successful populateDirForCache(false) makes the empty
                 // document count as a valid cache; if it fails, init keeps the LoadUserOptions
                 // result.
                 unlock();
                 init = true;
             }

             // Sets the static key at the start of the runtime
             if (init)
             {
                 // These are static, so every later DotBracketUtil user shares this instance's
                 // document and XPath until another successful read replaces them.
                 DotBracketUtil.AliasXPath = this.connectionXPath;
                 DotBracketUtil.MasterDom = domInstance;
             }
         }
         catch (Exception)
         {
             init = false;
         }
         return init;
      }

      /// <summary>
      /// Reloads the cache every time, unlike Read: there is no cacheFilePath guard, no backup
      /// fallback, no size warning and no backup refresh, and a cache file that fails to parse ends
      /// in the catch and returns false.
      /// </summary>
      internal bool BuildConfFileReader()
      {
          bool init = false;
          domInstance = new XmlDocument();
          try
          {
              init = LoadUserOptions();
              this.cacheFilePath = FileUtil.getDefaultCacheLocation(true);

              if (File.Exists(this.cacheFilePath))
              {
                  domInstance.XmlResolver = null;
                  domInstance.Load(this.cacheFilePath);

                  // Always the main password file, since this method has no backup path.
                  string vsCacheTemplateFilePath = FileUtil.getDefaultCacheLocation(false) + "\\passwords.txt";
                  string passwords = null;
                  init = IBM.Data.Tools.db2vcxml.CacheFileReader.read(vsCacheTemplateFilePath, out passwords);
                  if (init && passwords != null && passwords.Length != 0)
                  {
                      init = IBM.Data.Tools.db2vcxml.ConnectionXml.restorePasswords(passwords, ref domInstance);
                  }
              }
              else if (populateDirForCache(false))
              {
                  unlock();
                  init = true;
              }

              if (init)
              {
                  DotBracketUtil.AliasXPath = this.connectionXPath;
                  DotBracketUtil.MasterDom = domInstance;
              }
          }
          catch (Exception)
          {
              init = false;
          }
          return init;
      }

      /// <summary>
      /// Loads the current user options file, or rebuilds it from the older tools settings file.
      /// </summary>
      /// <returns></returns>
      internal static bool LoadUserOptions()
      {
          // Returns true only when options were rebuilt and set; loading an existing current file,
          // or any step that finds something missing, returns false.
          bool result = false;
          string oldFileLocation;
          string fileLocation;
          oldFileLocation = ExtensionUtil.ToolsRegFileLocation;
          // Without the older tools file location there is nothing to rebuild from, so nothing is
          // loaded, not even the current options file.
          if (oldFileLocation == null || oldFileLocation.Length == 0)
          {
              return false;
          }

          try
          {
              fileLocation = IBM.Data.Tools.db2vcxml.FileUtil.getDefaultCacheLocation(false) + "\\userOptions.xml";
              bool olderVersionFileExisted = false;
              // The out flag picks the branch: a current file not reported as older is loaded as
              // is, otherwise the options are rebuilt from the tools file.
              FileUtil.olderFileExists(fileLocation, UserSettings.SHOWMSG.ToString(), out olderVersionFileExisted);

              if (File.Exists(fileLocation) && !olderVersionFileExisted)
              {
                  IBM.Data.Tools.db2vcxml.UserOptions.getUserOptions().Load(fileLocation);
                  // result is still false here, so a successful load of the current file reports
                  // false to callers such as Read.
                  return result;
              }

              XmlDocument domOldInstance = null;
              if (File.Exists(fileLocation))
              {
                  // If Load throws, the error is dropped and domOldInstance stays the new, empty
                  // document, so the merge below still runs with it.
                  try
                  {
                      domOldInstance = new XmlDocument();
                      domOldInstance.XmlResolver = null;
                      domOldInstance.Load(fileLocation);
                  }
                  catch
                  {
                  }
              }

              XmlDocument oldXmlDoc = new XmlDocument();
              oldXmlDoc.XmlResolver = null;
              oldXmlDoc.Load(oldFileLocation);
              // For example, with PATH and SHOWMSG as the enum names this builds /PATH/SHOWMSG,
              // and SelectSingleNode takes the first match in the tools file.
              String xPath = "/" + UserSettings.PATH.ToString() + "/" + UserSettings.SHOWMSG.ToString();

              XmlNode oldXmlNode = oldXmlDoc.SelectSingleNode(xPath);
              if (oldXmlNode == null)
              {
                  return false;
              }

              XmlDocument templateDoc = new XmlDocument();
              XmlDocument newUserOptions = new XmlDocument();
              // ImportNode with deep set to true copies the node and its whole subtree into
              // templateDoc so it can be appended as that document's root.
              XmlNode newUserOption = templateDoc.ImportNode(oldXmlNode, true);
              if (newUserOption == null)
              {
                  return result;
              }
              templateDoc.AppendChild(newUserOption);

              // fixTemplateToInstance supplies the options document through its out parameter;
              // when it fails, the method returns false and nothing is set.
              if (!ExtensionUtil.fixTemplateToInstance(templateDoc, out newUserOptions))
              {
                  return result;
              }

              if (domOldInstance != null)
              {
                  // The existing options file's document is combined with the rebuilt one before
                  // the rebuilt one becomes the active options.
                  IBM.Data.Tools.db2vcxml.XmlHelper.mergeOptions(domOldInstance, newUserOptions);
              }

              IBM.Data.Tools.db2vcxml.UserOptions.setUserOptions(newUserOptions);
              result = true;
          }
          catch (Exception)
          {
              result = false;
          }
          return result;
      }

      /// <summary>
      /// Builds the skeleton of one cached connection: the serialized filter, empty containers for
      /// catalog, schema and object lists, and, for UDB390 profiles only, an OPTIONS390 block
      /// filled from the user options.
      /// </summary>
      private XmlNode BuildXML4UDBOptions(IBM.Data.Tools.Provider.Common.FilterInfo fltInfo, IBM.Data.Tools.db2vcxml.DB2ConnectionInfo profile)
      {
         // The node is attached to domInstance's root at once, so the caller receives a node
         // already in the cache; this needs DocumentElement to exist, or the call throws.
         XmlNode cacheconnNode = domInstance.CreateNode(XmlNodeType.Element, CacheElem.CACHECONNECTION.ToString(), "");
         domInstance.DocumentElement.AppendChild(cacheconnNode);

         XmlNode filterUDBNode = null;
         // The filter is serialized into its own document and its root imported with all
         // descendants, because a node owned by another document cannot be appended directly.
         XmlDocument fltInfoDoc = XmlObjectUtil.CreateXmlDocument(fltInfo);
         filterUDBNode = domInstance.ImportNode(fltInfoDoc.DocumentElement, true);
         cacheconnNode.AppendChild(filterUDBNode);

         XmlNode udboptionsNode = domInstance.CreateNode(XmlNodeType.Element, CacheElem.CATALOGNAME.ToString(), "");
         cacheconnNode.AppendChild(udboptionsNode);
         udboptionsNode = domInstance.CreateNode(XmlNodeType.Element, CacheElem.SCHEMANAME.ToString(), "");
         cacheconnNode.AppendChild(udboptionsNode);
         udboptionsNode = domInstance.CreateNode(XmlNodeType.Element, CacheElem.STOREDPROCSCHEMANAME.ToString(), "");
         cacheconnNode.AppendChild(udboptionsNode);
         udboptionsNode = domInstance.CreateNode(XmlNodeType.Element, CacheElem.WINDOWSUSERSANDGROUPS.ToString(), "");
         cacheconnNode.AppendChild(udboptionsNode);

         udboptionsNode = domInstance.CreateNode(XmlNodeType.Element, "SCHEMAS", "");
         cacheconnNode.AppendChild(udboptionsNode);

         udboptionsNode = domInstance.CreateNode(XmlNodeType.Element, "TABLESPACES", "");
         cacheconnNode.AppendChild(udboptionsNode);
         // These element names are the enum name plus S, so NODEGROUP becomes NODEGROUPS and
         // BUFFERPOOL becomes BUFFERPOOLS.
         udboptionsNode = domInstance.CreateNode(XmlNodeType.Element, IBM.Data.Tools.db2vcxml.ObjectType.NODEGROUP.ToString() + "S", "");
         cacheconnNode.AppendChild(udboptionsNode);
         udboptionsNode = domInstance.CreateNode(XmlNodeType.Element, IBM.Data.Tools.db2vcxml.ObjectType.BUFFERPOOL.ToString() + "S", "");
         cacheconnNode.AppendChild(udboptionsNode);

         if (profile.getPlatform() == IBM.Data.Tools.db2vcxml.DbPlatformName.UDB390)
         {
             XmlNode options390Node = domInstance.CreateNode(XmlNodeType.Element, Options390.OPTIONS390.ToString(), "");
             if (options390Node != null)
             {
                 cacheconnNode.AppendChild(options390Node);
             }

             string optionValue;
             XmlNode optionNode;

             // Each option follows one pattern: the getter's value when it reports success,
             // otherwise empty text, so each OPTIONS390 child element is present even when the
             // option is unset.
             if (!IBM.Data.Tools.db2vcxml.UserOptions.getHostName(out optionValue))
                 optionValue = "";
             optionNode = domInstance.CreateNode(XmlNodeType.Element, Options390.HOSTNAME.ToString(), "");
             optionNode.InnerText = optionValue;
             options390Node.AppendChild(optionNode);

             if (!IBM.Data.Tools.db2vcxml.UserOptions.getPackageOwner(out optionValue))
                 optionValue = "";
             optionNode = domInstance.CreateNode(XmlNodeType.Element, Options390.PACKAGEOWNER.ToString(), "");
             optionNode.InnerText = optionValue;
             options390Node.AppendChild(optionNode);

             if (!IBM.Data.Tools.db2vcxml.UserOptions.getLocationName(out optionValue))
                 optionValue = "";
             optionNode = domInstance.CreateNode(XmlNodeType.Element, Options390.LOCATIONNAME.ToString(), "");
             optionNode.InnerText = optionValue;
             options390Node.AppendChild(optionNode);

             if (!IBM.Data.Tools.db2vcxml.UserOptions.getLocalHostCcsid(out optionValue))
                 optionValue = "";
             optionNode = domInstance.CreateNode(XmlNodeType.Element, Options390.LOCALHOSTCCSID.ToString(), "");
             optionNode.InnerText = optionValue;
             options390Node.AppendChild(optionNode);

             bool sslv3Enabled = false;
             // SSLV3 stores the flag as text, True or False from bool.ToString, and is empty only
             // when the getter fails.
             if (IBM.Data.Tools.db2vcxml.UserOptions.getSslv3(out sslv3Enabled))
                 optionValue = sslv3Enabled.ToString();
             else
                 optionValue = "";
             optionNode = domInstance.CreateNode(XmlNodeType.Element, Options390.SSLV3.ToString(), "");
             optionNode.InnerText = optionValue;
             options390Node.AppendChild(optionNode);

             if (!IBM.Data.Tools.db2vcxml.UserOptions.getDb2HostCcsid(out optionValue))
                 optionValue = "";
             optionNode = domInstance.CreateNode(XmlNodeType.Element, Options390.DB2HOSTCCSID.ToString(), "");
             optionNode.InnerText = optionValue;
             options390Node.AppendChild(optionNode);

             if (!IBM.Data.Tools.db2vcxml.UserOptions.getSchemaGroup(out optionValue))
                 optionValue = "";
             optionNode = domInstance.CreateNode(XmlNodeType.Element, Options390.SCHEMAGROUP.ToString(), "");
             optionNode.InnerText = optionValue;
             options390Node.AppendChild(optionNode);

             if (!IBM.Data.Tools.db2vcxml.UserOptions.getCollectionId(out optionValue))
                 optionValue = "";
             optionNode = domInstance.CreateNode(XmlNodeType.Element, Options390.COLLECTIONID.ToString(), "");
             optionNode.InnerText = optionValue;
             options390Node.AppendChild(optionNode);

             if (!IBM.Data.Tools.db2vcxml.UserOptions.getWlmEnvironment(out optionValue))
                 optionValue = "";
             optionNode = domInstance.CreateNode(XmlNodeType.Element, Options390.WLMENVIRONMENT.ToString(), "");
             optionNode.InnerText = optionValue;
             options390Node.AppendChild(optionNode);

             if (!IBM.Data.Tools.db2vcxml.UserOptions.getBuildOwner(out optionValue))
                 optionValue = "";
             optionNode = domInstance.CreateNode(XmlNodeType.Element, Options390.BUILDOWNER.ToString(), "");
             optionNode.InnerText = optionValue;
             options390Node.AppendChild(optionNode);

             if (!IBM.Data.Tools.db2vcxml.UserOptions.getBuildUtility(out optionValue))
                 optionValue = "";
             optionNode = domInstance.CreateNode(XmlNodeType.Element, Options390.BUILDUTILITY.ToString(), "");
             optionNode.InnerText = optionValue;
             options390Node.AppendChild(optionNode);

             if (!IBM.Data.Tools.db2vcxml.UserOptions.getDb2Port(out optionValue))
                 optionValue = "";
             optionNode = domInstance.CreateNode(XmlNodeType.Element, Options390.DB2PORT.ToString(), "");
             optionNode.InnerText = optionValue;
             options390Node.AppendChild(optionNode);
         }

         try
         {
             string vsCacheUserGroups = null;
             // USERSGROUPS is filled once: only when the stored setting is null or empty is the
             // list fetched from VSProviderUtil and saved for later calls.
             Model.getToolsSetting("USERSGROUPS", out vsCacheUserGroups);
             if (vsCacheUserGroups == null || vsCacheUserGroups.Length == 0)
             {
                 VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSCache).TraceError, "System groups and users not in VSCache, getting from VSUtil");
                 VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_CacheUtil_vsCreateDataConnectionTemplate, 1,
                     "System groups and users not in VSCache, getting from VSUtil");
                 string windowsUserGroups = VSProviderUtil.GetListOfWindowsUsersAndGroups();
                 if (windowsUserGroups != null && windowsUserGroups.Length != 0)
                 {
                     VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSCache).TraceError, windowsUserGroups);
                     VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSCache).TraceError, "Adding system users and groups to vscache");
                     VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_CacheUtil_vsCreateDataConnectionTemplate, 3, windowsUserGroups);
                     Model.setToolsSetting("USERSGROUPS", windowsUserGroups);
                 }
                 else
                 {
                     VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSCache).TraceError,
                        "VSProviderUtil.GetListOfWindowsUsersAndGroups returned null");
                     VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_CacheUtil_vsCreateDataConnectionTemplate, 2, "VSProviderUtil.GetListOfWindowsUsersAndGroups returned null");
                 }
             }
         }
         catch (Exception ex1)
         {
             // Failures reading or saving the user and group list are only traced, so the
             // connection node is still returned.
             VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.VSCache).TraceError, "Error setting or getting system user and groups :" + ex1.Message);
             VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_CacheUtil_vsCreateDataConnectionTemplate, 4, ex1.StackTrace);
         }

         return cacheconnNode;
      }
   } // end class CacheUtil
}
