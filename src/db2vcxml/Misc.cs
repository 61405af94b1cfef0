using System;
using System.IO;

namespace IBM.Data.Tools.db2vcxml
{
    /// <summary>A connection whose server platform is known.</summary>
    public class DB2Connection3
    {
        private DbPlatformName platform;
        public DbPlatformName GetPlatformName() { return platform; }
    }

    public class InternalConnectionStringBuilder
    {
    }

    /// <summary>Names a routine of a connection: "type:connection:provider:schema.name:specific schema.specific name:version".</summary>
    public class Moniker
    {
        public static readonly string SPType = "SP";
        private string text;

        public Moniker(string type, string name, string schema, string specificName, string connectionGuid, string providerName, string specificSchema, string version)
        {
            text = type + ":" + connectionGuid + ":" + providerName + ":" + schema + "." + name + ":" + specificSchema + "." + specificName + ":" + version;
        }

        public override string ToString() { return text; }
    }

    /// <summary>Settings of the program's configuration file (appSettings).</summary>
    public class VSConfiguration
    {
        public static bool GetConfigValue(string key, out string value)
        {
            value = System.Configuration.ConfigurationManager.AppSettings[key];
            return value != null;
        }
    }

    public class LibraryMisc
    {
        /// <summary>True when cmdName is an executable file, given by path or found on the PATH.</summary>
        public static bool IsDB2CommandExecSupported(string cmdName)
        {
            if (!StringUtil.hasValue(cmdName))
                return false;
            if (File.Exists(cmdName))
                return true;
            foreach (string dir in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
            {
                if (dir.Length > 0 && (File.Exists(Path.Combine(dir, cmdName)) || File.Exists(Path.Combine(dir, cmdName + ".exe"))))
                    return true;
            }
            return false;
        }
    }
}
