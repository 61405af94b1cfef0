using System.Configuration;
using System.Data.Common;
using System.Threading;


namespace vsprovider.Project {
    /// <summary>
    /// Lazily created singleton of application settings.
    /// </summary>
    public class ProjectSettings : ApplicationSettingsBase {
        // This class allows you to handle specific events on the settings class:
        //  The SettingChanging event is raised before a setting's value is changed.
        //  The PropertyChanged event is raised after a setting's value is changed.
        //  The SettingsLoaded event is raised after the setting values are loaded.
        //  The SettingsSaving event is raised before the setting values are saved.

        private static ProjectSettings defaultInstance = null;
        private static object s_lock = new object();

        public static ProjectSettings Value
        {
            get
            {

                // Double-checked creation: the second test inside the lock stops two threads that
                // both passed the first check from each creating an instance.
                if (defaultInstance == null)
                {
                    Monitor.Enter(s_lock);
                    try
                    {
                        if (defaultInstance == null)
                        {
                            defaultInstance = new ProjectSettings();
                        }
                    }
                    finally
                    {
                        Monitor.Exit(s_lock);
                    }
                }

                return defaultInstance;
            }
        }

        /// <summary>
        /// Application-scoped, so the property has no setter and the value comes from configuration
        /// or from this default.
        /// </summary>
        [ApplicationScopedSetting(), SpecialSetting(SpecialSetting.ConnectionString), DefaultSettingValue("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=D:\\download\\microsoft\\Nwind.mdb;Persist Security Info=False")]
        public virtual string Connection
        {
            get
            {
                return ((string)(this["Connection"]));
            }
        }


    }

}
