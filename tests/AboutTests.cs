/*
 * Checks that the About window's driver name and version lines follow the static GlobalSettings
 * that each test sets beforehand.
 */
using Xunit;

namespace Jalrovik.Driver.DeviceSettingsApp.Tests
{
    /// <summary>
    /// What the About window shows.
    /// </summary>
    public class AboutTests
    {
        [Theory]
        [InlineData(true, "PCL6", "Printing System")]
        [InlineData(false, "PCL6", "KX (PCL6) DRIVER")]
        [InlineData(false, "XPS", "KX (XPS) DRIVER")]
        public void DriverNameFollowsTheBrandAndOutputType(bool isOem, string outputType, string driverName)
        {
            GlobalSettings.IsOEM = isOem;
            GlobalSettings.OutputType = outputType;

            Assert.Equal(driverName, new AboutViewModel().DriverName);
            // IsOEM is shared static state, so it is put back to false to keep the OEM name from
            // reaching later tests.
            GlobalSettings.IsOEM = false;
        }

        [Fact]
        public void VersionLinesShowTheDriverAndApplicationVersions()
        {
            GlobalSettings.OutputType = "XPS";
            GlobalSettings.DriverVersion = "6.1.1200.0";

            var viewModel = new AboutViewModel();

            Assert.Equal("Driver version: 6.1.1200.0", viewModel.DriverVersion);
            // The test sets no application version, so this value comes from what AboutViewModel
            // reads on its own.
            Assert.Equal("Application version: 6.2.2215.0", viewModel.ApplicationVersion);
        }
    }
}
