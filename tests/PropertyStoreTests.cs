/*
 * Checks the shared property bag of PrinterPropertiesViewModel: typed reads, group reloads, group
 * saves, and the comma-list join in Utility. Each test writes one queue through QueueStore, which
 * loads every group into the bag, and then compares the bag with the JSON file.
 */
using System.IO;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using Xunit;

namespace Jalrovik.Driver.DeviceSettingsApp.Tests
{
    /// <summary>
    /// The queue property store the settings rest on.
    /// </summary>
    public class PropertyStoreTests
    {
        private static void UseQueue(string deviceOptions)
        {
            QueueStore.Use(("Office", new[]
            {
                ("DeviceOptions", "String", deviceOptions),
                ("Snmpv1v2ReadCommunityName", "String", "public"),
                ("LockPassword", "Boolean", "false"),
                ("LockPasswordString", "String", " "),
                ("RDiskSize", "Int32", "16")
            }));
        }

        [Fact]
        public void ValuesAreTypedAndAMissingPropertyIsNull()
        {
            UseQueue("HardDisk");

            // Values come back typed by the stored Type, so Int32 text gives 16 and Boolean text
            // gives false; an unknown name gives null.
            Assert.Equal(16, PrinterPropertiesViewModel.GetPropertyValue("RDiskSize"));
            Assert.Equal(false, PrinterPropertiesViewModel.GetPropertyValue("LockPassword"));
            Assert.Null(PrinterPropertiesViewModel.GetPropertyValue("NoSuchProperty"));
            Assert.Equal(16, Utility.LoadSpecificValue("RDiskSize"));
            Assert.Null(Utility.LoadSpecificValue("NoSuchProperty"));
        }

        [Fact]
        public void LoadingTheOptionsGroupRereadsOnlyThatGroup()
        {
            UseQueue("HardDisk");
            // An in-memory edit to a group other than options, used to show that the reload leaves
            // it alone.
            PrinterPropertiesViewModel.SetPropertyValue("Snmpv1v2ReadCommunityName", "edited");
            // The configuration tool writes the printer's options to the queue.
            string store = Path.Combine(Path.GetTempPath(), "tallelor-tests-store.json");
            // Rewrites the very file QueueStore wrote, so the option list changes only on disk.
            File.WriteAllText(store, File.ReadAllText(store).Replace("\"HardDisk\"", "\"HardDisk,RAMDisk\""));

            PrinterPropertiesViewModel.LoadPrinterProperties(PrinterPropertiesViewModel.LoadType.Options);

            Assert.Equal("HardDisk,RAMDisk", PrinterPropertiesViewModel.GetPropertyValue("DeviceOptions"));
            Assert.Equal("edited", PrinterPropertiesViewModel.GetPropertyValue("Snmpv1v2ReadCommunityName"));
        }

        [Fact]
        public void SavingTheLockPasswordWritesOnlyItsGroup()
        {
            UseQueue("HardDisk");
            PrinterPropertiesViewModel.SetPropertyValue("LockPasswordString", "secret");
            PrinterPropertiesViewModel.SetPropertyValue("LockPassword", true);
            PrinterPropertiesViewModel.SetPropertyValue("RDiskSize", 32);

            // Only the lock password group is written: both lock values reach the file, while
            // RDiskSize keeps 16 although the bag holds 32.
            PrinterPropertiesViewModel.SavePrinterProperties(PrinterPropertiesViewModel.SaveType.LockPassword, null);

            Assert.Equal("secret", QueueStore.Read("Office", "LockPasswordString"));
            Assert.Equal("True", QueueStore.Read("Office", "LockPassword"));
            Assert.Equal("16", QueueStore.Read("Office", "RDiskSize"));
        }

        /// <summary>
        /// An empty first list gives the second alone, a whitespace second gives the first alone,
        /// and two lists join with a comma.
        /// </summary>
        [Theory]
        [InlineData("", "RAMDisk", "RAMDisk")]
        [InlineData("HardDisk", " ", "HardDisk")]
        [InlineData("HardDisk", "RAMDisk", "HardDisk,RAMDisk")]
        public void ConcatStringJoinsCommaLists(string first, string second, string joined)
        {
            Assert.Equal(joined, Utility.ConcatString(first, second));
        }
    }
}
