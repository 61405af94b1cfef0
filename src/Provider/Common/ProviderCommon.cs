/*
 * Keeps six process-wide values, five strings and one FilterInfo, in static fields that are
 * exposed through plain static get/set properties. Any code that reads one of these properties
 * sees whatever was last assigned to it anywhere in the program. No property checks its input or
 * takes a lock, and nothing here ever clears the values.
 */
namespace IBM.Data.Tools.Provider.Common
{
    // ProviderCommon class.
    public class ProviderCommon
    {
        #region Static Fields
        /// <summary>
        /// The five string fields start as null, so each getter returns null until some caller has
        /// assigned that property.
        /// </summary>
        private static string schemaNameHack = null;
        private static string spNameHack = null;
        private static string passwordHack = null;
        private static string schemaForRSHack = null;
        private static string spNameForRSHack = null;
        /// <summary>
        /// With no initializer, this field holds the default value of FilterInfo until
        /// AddConnfilterOptions is set.
        /// </summary>
        private static FilterInfo addConnfilterOptions;
        #endregion

        #region Static Properties
        public static string SchemaNameHack
        {
            get
            {
                return ProviderCommon.schemaNameHack;
            }
            // Each setter in this class replaces the single shared value for every caller, so the
            // last assignment wins.
            set
            {
                ProviderCommon.schemaNameHack = value;
            }
        }

        public static string SpNameHack
        {
            get
            {
                return ProviderCommon.spNameHack;
            }
            set
            {
                ProviderCommon.spNameHack = value;
            }
        }

        public static string PasswordHack
        {
            get
            {
                return ProviderCommon.passwordHack;
            }
            set
            {
                ProviderCommon.passwordHack = value;
            }
        }

        public static string SchemaForRSHack
        {
            get
            {
                return ProviderCommon.schemaForRSHack;
            }
            set
            {
                ProviderCommon.schemaForRSHack = value;
            }
        }

        public static string SpNameForRSHack
        {
            get
            {
                return ProviderCommon.spNameForRSHack;
            }
            set
            {
                ProviderCommon.spNameForRSHack = value;
            }
        }

        public static FilterInfo AddConnfilterOptions
        {
            get
            {
                return ProviderCommon.addConnfilterOptions;
            }
            set
            {
                ProviderCommon.addConnfilterOptions = value;
            }
        }
        #endregion
    }
}
