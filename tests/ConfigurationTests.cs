/*
 * Checks that Configuration.Instance writes a default settings file when none exists, and that
 * Save stores a changed scale without losing the resolution.
 */
using System.IO;
using System.Windows;
using Xunit;

namespace Soltemex.CHomeVisualEditor.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void TheFirstStartWritesTheDefaultSettings()
        {
            string path = Path.Combine(Util.ApplicationDirectory, "Configuration.xml");
            // File.Delete does not throw for a missing file, so the test starts the same way in a
            // clean folder.
            File.Delete(path);

            Configuration config = Configuration.Instance;

            Assert.True(File.Exists(path));
            Assert.Equal(1, config.DefaultScale);
            Assert.Equal(new Size(240, 320), config.DefaultResolution);
            Assert.False(config.EnableEffect);
            Assert.Null(config.Language);

            config.DefaultScale = 2;
            config.Save();
            Assert.Equal(2, Util.LoadXml<Configuration>(path).DefaultScale);
            Assert.Equal(new Size(240, 320), Util.LoadXml<Configuration>(path).DefaultResolution);
        }
    }
}
