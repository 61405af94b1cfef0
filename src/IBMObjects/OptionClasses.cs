/*
 * Holds option strings for Z runtime builds, plus a Core-derived script object whose SQL text goes
 * through UIUtilities.CleanupSpecialChars both when stored and when read, as Core does for
 * Comment. zOptions is a plain bag of twelve string properties with no validation or defaults.
 */
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// zOptions class object encapsulates options information applicable in Z runtime.
	/// </summary>
	public class zOptions
	{
		public string RunTimeOptions { get {return runTimeOptions;} set{runTimeOptions=value;}}
		public string WLMEnv { get {return wlmEnv;} set{wlmEnv=value;}}
		public string ExternalUtility { get {return externalUtility;} set{externalUtility=value;}}
		public string StayResident { get {return stayResident;} set{this.stayResident=value;}}
		public string BuildOwner { get {return buildOwner;} set{buildOwner=value;}}
		public string PreCompileOptions { get {return preCompileOptions;} set{preCompileOptions=value;}}
		public string CompileOptions { get {return compileOptions;} set{compileOptions=value;}}
		public string PreLinkOptions { get {return preLinkOptions;} set{preLinkOptions=value;}}
		public string LinkOptions { get {return linkOptions;} set{linkOptions=value;}}
		public string BindOptions { get {return bindOptions;} set{bindOptions=value;}}
		public string BuildUtilityList { get {return buildUtilityList;} set{buildUtilityList=value;}}
		public string BuildUtility { get {return buildUtility;} set{buildUtility=value;}}

		/// <summary>
		/// All twelve fields start as null, so any getter returns null until its setter is called.
		/// </summary>
		string runTimeOptions, wlmEnv, externalUtility, stayResident,
			buildOwner, preCompileOptions, compileOptions, preLinkOptions,
			linkOptions, bindOptions, buildUtilityList, buildUtility;
	}

	/// <summary>
	/// ScriptObj class object encapsulates script information
	/// </summary>
	public class ScriptObj : Core
	{
		private string sqlText;

		/// <summary>
		/// Set/Get property returns sql script o be executed
		/// </summary>
		public string ScriptText 
		{ 
			get
			{ 
				// The field is passed by ref, so the cleanup may rewrite the stored text itself
				// during a get, not just the returned value.
				UIUtilities.CleanupSpecialChars(ref sqlText);
				return sqlText; 
			}
			set
			{ 
				sqlText=value; 
				// The raw value is stored first and then cleaned in place, so the cleaned text,
				// not the caller's argument, is what is kept.
				UIUtilities.CleanupSpecialChars(ref sqlText);
			}
		}
	}
}
