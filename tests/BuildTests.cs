using IBM.Data.Tools.Provider.Package.Common;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    public class PackageConstantsTests
    {
        [Fact]
        public void ToolsFactoryNameNamesTheProviderFactoryOfThisAssembly()
        {
            Assert.Equal("IBM.Data.Tools.Provider.Common.dll", DMVSCommon.ToolsCommonAssemblyName);
        }
    }
}
