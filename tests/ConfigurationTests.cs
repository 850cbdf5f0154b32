using System.IO;
using Cylavel.Common;
using Xunit;

// the tests share the program's statics (Configuration, Localizer) and its sockets: run them one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
            // With no file on disk, the assertions check both the default values and the file that
            // Instance writes for them.
            if (File.Exists(path)) File.Delete(path);
            Configuration.Instance.Reset();
            Assert.Equal("HmiShellv2", Configuration.Instance.HmiShellClass);
            Assert.True(File.Exists(path));
            Assert.Equal(Path.Combine(Configuration.RootFolder, "Temp"), Configuration.TempFolder);
        }
    }
}
