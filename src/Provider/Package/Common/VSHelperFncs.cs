using System ;
using System.IO ;
using System.Text;
using IBM.Data.Tools.Utilities.Common ;

namespace IBM.Data.Tools.Provider.Package.Common
{
	//-------------------------------------------------------------------------------
	public sealed partial class VSHelperFncs
	//-------------------------------------------------------------------------------
	{
		public const String DB2_VS80_SV_PKGGUID	= "{109809AA-6C79-4287-ACE1-F34A725EE0A9}";

		public static String GetToolsInstallPath()
		{
			String toolsLocation = GetToolsLocationFromPackageLocation() ;
			VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_VSHelperFncs_GetToolsInstallPath, 1, toolsLocation ) ;
			return toolsLocation ;
		}
		//-------------------------------------------------------------------------------
		public static String GetDataViewXMLFile()
		//-------------------------------------------------------------------------------
		{
			String fullPath = GetXMLPath()+Path.DirectorySeparatorChar+ "db2vsdvs.xml";
			return fullPath;
		}
		
		//-------------------------------------------------------------------------------
		public static String GetDataObjectXMLFile()
		//-------------------------------------------------------------------------------
		{
			String fullPath = GetXMLPath()+Path.DirectorySeparatorChar+ "db2vsdos.xml";
			return fullPath;
		}

		//-------------------------------------------------------------------------------
		public static String GetXMLPath()
		//-------------------------------------------------------------------------------
		{
			return GetToolsInstallPath();
		}
		//-------------------------------------------------------------------------------
		/// Get a registry value from the local machine hive.
		/// @param subKey The first subkey for the registry location.  For example, "\Software\IBM"
		/// @param keyName The value key.  For example, "DB2Path"
		/// @returns The value of the key, or null if the subkey does not exist.
		//-------------------------------------------------------------------------------
		public static string GetRegistryValue(string subKey, string keyName)
		{
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
			Microsoft.Win32.RegistryKey subRegKey = null ;
			string value = null ;
			
			subRegKey = key.OpenSubKey(subKey);
			if ( subRegKey !=null)
			{
				value = (String) subRegKey.GetValue(keyName);
				subRegKey.Close();
			}
			return value;

		}
        //-------------------------------------------------------------------------------
        public static string GetObjectsAsString(object[] objArray)
		//-------------------------------------------------------------------------------
		{
			StringBuilder 	stringBuilder 	= new StringBuilder() ;
			stringBuilder.Append( "{" )	;

			if ( objArray != null )
			{
				for ( int parmNo = 0 ; parmNo < objArray.Length ; parmNo++ )
				{
					object obj = objArray[parmNo] ;
				
					stringBuilder.Append( "'" + ( obj == null ? "NULL" : obj.ToString() ) + "' " )	;
				}
			}
			stringBuilder.Append( "}" ) ;
			return stringBuilder.ToString() ;
		}
    }

}
