/*
 * Keeps the connection used for web service work as a tools setting, and splits a service URL into
 * its group and file name. setEnableInfo stores a connection string under the WSEnabledConn key,
 * and getEnableInfo reads that key back and builds a connection object through the provider
 * factory. Every method catches all exceptions and returns false for them.
 */
using System;
using IBM.Data.Tools.VSCache;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Utilities.Common
{
    public class IBMWSUtils
    {

        /// <summary>
        /// Returns true only when the setting is found, is non-empty and the factory gives a
        /// non-null connection. On every false return enabledConn is null, including when the
        /// factory throws.
        /// </summary>
        public static bool getEnableInfo(out VSConnection enabledConn)
        {
            bool success = false;
            enabledConn = null;
            try
            {

                string strEnabledConn = null;
                if (Model.getToolsSetting("WSEnabledConn", out strEnabledConn))
                {

                    if (!string.IsNullOrEmpty(strEnabledConn))
                    {

                        VSProviderFactory pfactory = new VSProviderFactory();
                        enabledConn = pfactory.CreateConnection(strEnabledConn, "IBM.Data.DB2");
                        if (enabledConn != null)
                        {
                            success = true;
                        }

                    }
                }

            }
            catch
            {
                success = false;
            }

            return success;
        }

        public static bool setEnableInfo(string connStr)
        {
            bool rc = false;
            try
            {

                // Writes the same key that getEnableInfo reads, so later getEnableInfo calls build
                // their connection from this string.
                rc = Model.setToolsSetting("WSEnabledConn", connStr);


            }
            catch
            {
                rc = false;
            }
            return rc;




        }

        public static bool getGroupFromUrl(string url, out string dadxFileName, out string group ){
            dadxFileName = null;
            group = null;
            bool rc = false;
            try
            {
                
                // A null url throws here, and the catch returns false. For example, "a//c/d/g/f"
                // splits into a, empty, c, d, g, f, so group becomes g and the file name becomes
                // f. Segments after the sixth are ignored.
                string[] urlTokens = url.Split('/');


                if (urlTokens != null)
                {
                    if (urlTokens.Length >= 6)
                    {
                        if (!string.IsNullOrEmpty(urlTokens[4]))
                        {
                            if (!string.IsNullOrEmpty(urlTokens[5]))
                            {
                                group = urlTokens[4];
                                dadxFileName = urlTokens[5];
                                rc = true;
                            }
                        }
                    }
                }
          

            }
            catch
            {
                rc = false;
            }
            return rc;
        }

      
    }
}
