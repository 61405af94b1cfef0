using System;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;
using Microsoft.Win32;

namespace IBM.Data.Tools.Tests
{
    static class PackageSetup
    {
        // The package's location under a registry root, registered as the IDE's registration does: the
        // assembly as built (the test runner loads a shadow copy, without the data files beside it).
        public static void Register(string root)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(root + @"\Packages\{109809AA-6C79-4287-ACE1-F34A725EE0A9}"))
                key.SetValue("Codebase", new Uri(typeof(VSServiceProvider).Assembly.CodeBase).LocalPath);
        }

        // The tools without a site: the registry root the site would give, the package registered there, the trace.
        public static void Tools()
        {
            if (string.IsNullOrEmpty(VSServiceProvider.RegistryRootProductInstall))
                VSServiceProvider.RegistryRootProductInstall = @"SOFTWARE\IBMDataToolsTests";
            Register(VSServiceProvider.RegistryRootProductInstall);
            VSTrace.InitializeTrace();
        }
    }
}
