/*
 * Checks that option names reported by the configuration tool, and the storage and punch values
 * stored on a queue, become the model's installable option names, and checks the address checks
 * and ping in KactConnect.
 */
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using Xunit;

namespace Jalrovik.Driver.DeviceSettingsApp.Tests
{
    /// <summary>
    /// Mapping what the configuration tool reports to the model's installable options.
    /// </summary>
    public class DeviceOptionTests
    {
        private static void UseQueue(string externalStorage, string punchCount)
        {
            GlobalSettings.IsOEM = false;
            GlobalSettings.OutputType = "XPS";
            QueueStore.Use(("Office", new[]
            {
                ("ModelName", "String", "TASKalfa 250ci"),
                ("ExternalStorage", "String", externalStorage),
                ("PunchCount", "Int32", punchCount)
            }));
        }

        [Fact]
        public void ReportedOptionsBecomeTheModelsInstallableOptions()
        {
            // UseQueue sets the model to TASKalfa 250ci with no storage and a punch count of 0, so
            // only the reported string varies here.
            UseQueue("", "0");

            // Two leading cassettes, PF-780 followed by PF-730, a finisher, and a right job
            // separator that the model's GPD lacks.
            string options = DeviceOptionMap.GetDeviceOptions("PF-470,PF-470,PF-780,PF-730,DF-790,JS-731");

            // The two PF-470s give Cassette2 and Cassette3, PF-780 gives Cassette34, PF-730 right
            // after it adds SideFeeder567 and LargeCapacitySideFeeder567, DF-790 gives
            // 4000SheetFinisher, and JS-731 is dropped.
            Assert.Equal("Cassette2,Cassette3,Cassette34,SideFeeder567,LargeCapacitySideFeeder567,4000SheetFinisher", options);
            // A string of only white space gives null rather than an empty list.
            Assert.Null(DeviceOptionMap.GetDeviceOptions(" "));
        }

        [Fact]
        public void SideFeederNeedsPf730RightAfterPf780()
        {
            UseQueue("", "0");

            string options = DeviceOptionMap.GetDeviceOptions("PF-470,PF-780,DF-790,PF-730");

            // With DF-790 between PF-780 and PF-730, SideFeeder567 is left out and
            // LargeCapacitySideFeeder567 stays.
            Assert.Equal("Cassette2,Cassette34,LargeCapacitySideFeeder567,4000SheetFinisher", options);
        }

        [Fact]
        public void ExternalStorageAndPunchNamesFromTheQueue()
        {
            // HDD is renamed HardDisk while RAMDisk is kept as it is, and a punch count of 3 gives
            // Punch23Unit.
            UseQueue("HDD,RAMDisk", "3");

            Assert.Equal("HardDisk,RAMDisk", DeviceOptionMap.GetExternalStorage());
            Assert.Equal("Punch23Unit", DeviceOptionMap.GetPunchOptions());

            // One unknown storage name empties the whole list, not just its own entry, and a punch
            // count of 0 gives "".
            UseQueue("HDD,Floppy", "0");

            Assert.Equal("", DeviceOptionMap.GetExternalStorage());
            Assert.Equal("", DeviceOptionMap.GetPunchOptions());

            // A count with no punch unit, such as 5, also gives "".
            UseQueue("", "5");

            Assert.Equal("", DeviceOptionMap.GetPunchOptions());
        }

        [Fact]
        public void IpAddressesNeedFourDottedPartsOrAColon()
        {
            Assert.True(KactConnect.IsValidIpAddress("192.0.2.10"));
            Assert.True(KactConnect.IsValidIpAddress("2001:db8::1"));
            Assert.False(KactConnect.IsValidIpAddress("10.1"));
            Assert.False(KactConnect.IsValidIpAddress("printer01"));
        }

        [Fact]
        public void OnlyALiteralAddressIsPinged()
        {
            // The name "localhost" is refused before any ping, since only a literal address
            // counts.
            Assert.True(KactConnect.CheckDeviceOnline("127.0.0.1"));
            Assert.False(KactConnect.CheckDeviceOnline("localhost"));
        }
    }
}
