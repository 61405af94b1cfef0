using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;


namespace IBM.Data.Tools.ModelExtension.Common
{
	/// <summary>
	/// Defines the Model Extensions manager, which is responsible for managing
	/// Model Extensions
	/// </summary>

	public class MExtensionManager: ExtensionManager<MExtension>
	{	

		/// <summary>
		/// Created lazily on first call and shared afterwards; the null check has no lock, so two
		/// threads racing on the first call can each create an instance.
		/// </summary>
		static MExtensionManager mextensionManager = null;
		/// <summary>
		/// Returns the singleton instance of MExtensionManager
		/// </summary>
		/// <returns></returns>
		public static MExtensionManager GetManager()
		{
			if (mextensionManager == null)
				mextensionManager = new MExtensionManager();
			return mextensionManager;
		}

		/// <summary>
		/// Get a list of extensions. The function defines a filter parameter to specify which extensions
		/// to get from the repository 
		/// </summary>
		/// <param name="mExtensionName"></param>
		/// <returns></returns>
		public List<MExtension> GetMExtensions(string mExtensionName)
		{
			return GetExtensions(mExtensionName);
		}
		
		/// <summary>
		/// Function to query the product features supported by ModelExtension 
		/// </summary>
		/// <returns></returns>
		internal FeatureList<ModelFeature> GetSupportedFeatures()
		{
			FeatureList<ModelFeature> mFeatureList = GetFeatureListForKeys<ModelFeature>();

			// Looks up the enum by its full name; Type.GetType returns null if the name no longer
			// matches, and Enum.GetNames then throws rather than returning null.
			string[] modelFeatureNames = Enum.GetNames(Type.GetType("IBM.Data.Tools.ModelExtension.Common.ModelFeature"));

			if (modelFeatureNames == null)
				return mFeatureList;

			// Add new features to the FeatureList object
			foreach(string corefeature in modelFeatureNames)
			{
				try
				{
					// Features the extensions do not report are added as SupportEnum.NA, so the
					// list holds every ModelFeature name; existing entries keep their values.
					if (!mFeatureList.ContainsKey(corefeature))
						mFeatureList.Add(corefeature, SupportEnum.NA);
				}					
				catch
				{
					//Just ignore..
					continue;
				}	
			}

			// Return the featurelist
			return mFeatureList;
		}
		
		
		/// <summary>
		/// Functoon to check if a product feature is supported by the given extension
		/// </summary>
		/// <param name="mExtensionName"></param>
		/// <param name="feature"></param>
		/// <returns></returns>
		public bool IsFeatureSupported(string mExtensionName, ProviderFeature feature)
		{
			// True when at least one extension with this name supports the feature; false for no
			// matches or a null list.
			bool featureStatus= false;

			List<MExtension> mExtensionList = GetMExtensions(mExtensionName);

			if (mExtensionList == null)
				return featureStatus;
			
			foreach (MExtension mExtensionInst in mExtensionList)
			{
				featureStatus =  mExtensionInst.ListOfProviderFeatures.IsFeatureSupported(feature);
				if (featureStatus)
					break;
			}
			
			return featureStatus;
		}

		/// <summary>
		/// Function to register all the available extensions
		/// </summary>
		/// <returns></returns>
		public bool RegisterExtensions()
		{
			bool ret = false; 

			//Register Extensions
			MExtensionFactory mextFactory = new MExtensionFactory();
				
			// Add all the meta data
			mextFactory.InitializeMetaData();

			// Now register all the extensions
			
			ret = RegisterExtensions(ListOfExtensionsAvailable);			
			
			return ret; 
			
		}

	}

}
