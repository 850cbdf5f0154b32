using System.IO;
using Cylavel.Common;
using Xunit;

namespace NumaView.Tests
{
    [Collection("Configuration")]
    public class ConfigurationTests
    {
        [Fact]
        public void InstanceWritesDefaultsThenLoadsThem()
        {
            Configuration.applicationType = Configuration.ApplicationType.DEMO;
            string path = Configuration.ConfigurationFilePath;
            if (File.Exists(path)) File.Delete(path);
            Configuration.Instance.Reset();
            Assert.Equal("HmiShellv2", Configuration.Instance.HmiShellClass);
            Assert.True(File.Exists(path));
            Assert.Equal(Path.Combine(Configuration.RootFolder, "Temp"), Configuration.TempFolder);
        }
    }
}
