/*
 * Checks which lock settings LockViewModel keeps when it loads a queue, and whether job control is
 * offered for a given disk support. Each test sets GlobalSettings and stores one queue, then
 * constructs the view model, which may change the queue as it loads.
 */
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.LockSettingsTab;
using Xunit;

namespace Jalrovik.Driver.DeviceSettingsApp.Tests
{
    /// <summary>
    /// LockViewModel as it loads a queue's lock settings.
    /// </summary>
    public class LockTests
    {
        /// <summary>
        /// Duplex, multiple pages and watermark locks are always off here; the rest vary.
        /// </summary>
        private static void UseLocks(bool isColor, string bwMode, string ecoPrint, string jobTab, string password, string passwordString)
        {
            GlobalSettings.IsUPD = false;
            GlobalSettings.IsColor = isColor;
            QueueStore.Use(("Office", new[]
            {
                ("LockBWMode", "Boolean", bwMode),
                ("LockEcoPrint", "Boolean", ecoPrint),
                ("LockDuplex", "Boolean", "false"),
                ("LockMultiplePagesPerSheet", "Boolean", "false"),
                ("LockWatermark", "Boolean", "false"),
                ("LockJobTab", "Boolean", jobTab),
                ("LockPassword", "Boolean", password),
                ("LockPasswordString", "String", passwordString)
            }));
        }

        [Fact]
        public void JobTabLockWithoutPasswordIsDropped()
        {
            // The job tab lock is on without a password, so it is expected to be dropped, while
            // the eco print lock stays and keeps the password option enabled.
            UseLocks(true, "false", "true", "true", "false", "");

            var viewModel = new LockViewModel();

            Assert.True(viewModel.LockEcoPrint);
            Assert.False(viewModel.LockJobTab);
            Assert.True(viewModel.LockPasswordIsEnabled);
        }

        [Fact]
        public void NoLockClearsAndSavesThePassword()
        {
            // With no lock on, construction itself clears the password and writes that back, False
            // and a single space, before any save call.
            UseLocks(true, "false", "false", "false", "true", "secret");

            var viewModel = new LockViewModel();

            Assert.False(viewModel.LockPassword);
            Assert.Equal("False", QueueStore.Read("Office", "LockPassword"));
            Assert.Equal(" ", QueueStore.Read("Office", "LockPasswordString"));
        }

        [Fact]
        public void JobTabLockWithPasswordStays()
        {
            UseLocks(true, "false", "false", "true", "true", "secret");

            var viewModel = new LockViewModel();

            Assert.True(viewModel.LockJobTab);
            Assert.True(viewModel.LockPassword);
            Assert.Equal("secret", viewModel.LockPasswordString);
        }

        [Fact]
        public void BlackAndWhiteLockIsOffOnAMonochromePrinter()
        {
            // The stored black-and-white lock is true, but on a monochrome printer it loads as
            // false.
            UseLocks(false, "true", "true", "false", "true", "secret");

            Assert.False(new LockViewModel().LockBWMode);
        }

        /// <summary>
        /// Rows: a hard disk alone suffices; a RAM disk counts only with new EMPS.
        /// </summary>
        [Theory]
        [InlineData(true, false, false, true)]
        [InlineData(false, true, true, true)]
        [InlineData(false, true, false, false)]
        public void JobControlNeedsAHardDiskOrANewEmpsRamDisk(bool hardDisk, bool ramDisk, bool newEmps, bool available)
        {
            GlobalSettings.IsUPD = false;
            GlobalSettings.HardDiskSupport = hardDisk;
            GlobalSettings.RamDiskSupport = ramDisk;
            GlobalSettings.NewEMPS = newEmps;
            QueueStore.Use(("Office", new (string, string, string)[0]));

            Assert.Equal(available, new LockViewModel().IsJobAvailable());
        }
    }
}
