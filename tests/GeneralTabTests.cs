/*
 * Drives the General tab's view models (job e-mail, SNMP network and print workflow) through
 * properties that QueueStore writes to its JSON file and loads into the shared bag. Each test
 * builds its queues first, then constructs a view model that reads from that bag, and where it
 * saves, reads the file back to see what was written. The save calls are static and work on the
 * current printer, the first queue given to QueueStore.Use; the SNMP save also reaches other
 * queues chosen in OtherModels.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using Jalrovik.Driver.DeviceSettingsApp.Features.Model;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.GeneralTab;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using Xunit;

namespace Jalrovik.Driver.DeviceSettingsApp.Tests
{
    /// <summary>
    /// The General tab's view models through the queue property store.
    /// </summary>
    public class GeneralTabTests
    {
        /// <summary>
        /// Only whether completion notices are on and the address vary; suspended notices and the
        /// address prompt are always stored as true.
        /// </summary>
        private static void UseEmailQueue(string completed, string address)
        {
            GlobalSettings.IsPrintCompletedEmailSupported = true;
            GlobalSettings.IsUPD = false;
            QueueStore.Use(("Office", new[]
            {
                ("NotifyPrintCompleted", "Boolean", completed),
                ("NotifyPrintSuspended", "Boolean", "true"),
                ("EmailAddress", "String", address),
                ("PromptForEmailAd", "Boolean", "true")
            }));
        }

        [Fact]
        public void JobEmailLoadsTheQueuesNoticeSettings()
        {
            UseEmailQueue("true", "ops@example.com");

            var viewModel = new JobEmailViewModel();

            Assert.True(viewModel.NotifyPrintCompleted);
            Assert.True(viewModel.NotifyPrintSuspended);
            // EnableOtherOptions is expected to follow NotifyPrintCompleted, here true.
            Assert.True(viewModel.EnableOtherOptions);
            Assert.True(viewModel.PromptForEmailAddress);
            Assert.Equal("ops@example.com", viewModel.EmailAddress);
        }

        [Fact]
        public void JobEmailOffClearsTheDependentSettingsAndSavesThem()
        {
            UseEmailQueue("true", "ops@example.com");
            var viewModel = new JobEmailViewModel();

            // Turning completion off is expected to switch off the dependent options, which the
            // static save then writes for the current printer.
            viewModel.NotifyPrintCompleted = false;
            JobEmailViewModel.SavePrinterProperties(JobEmailViewModel.SaveType.All, null);

            Assert.False(viewModel.EnableOtherOptions);
            // Booleans come back in the file as the capitalised text of bool.ToString.
            Assert.Equal("False", QueueStore.Read("Office", "NotifyPrintCompleted"));
            Assert.Equal("False", QueueStore.Read("Office", "NotifyPrintSuspended"));
            // The cleared address is stored as an empty string, not the single space other cleared
            // fields get.
            Assert.Equal("", QueueStore.Read("Office", "EmailAddress"));
            Assert.Equal("False", QueueStore.Read("Office", "PromptForEmailAd"));
        }

        [Fact]
        public void JobEmailWithABlankAddressTurnsNoticesOff()
        {
            // An address of only whitespace counts as none, so the constructor turns both notices
            // off although the file has them on.
            UseEmailQueue("true", " ");

            var viewModel = new JobEmailViewModel();

            Assert.False(viewModel.NotifyPrintCompleted);
            Assert.False(viewModel.NotifyPrintSuspended);
        }

        /// <summary>
        /// Seven SNMP properties per queue; the community names and password are fixed, the rest
        /// vary by test.
        /// </summary>
        private static (string, string, string)[] SnmpProperties(string setting, string user, string authentication, string privacy)
        {
            return new[]
            {
                ("SnmpSetting", "String", setting),
                ("Snmpv1v2ReadCommunityName", "String", "private"),
                ("Snmpv1v2WriteCommunityName", "String", "private"),
                ("Snmpv3UserName", "String", user),
                ("Snmpv3Password", "String", "secret12"),
                ("Snmpv3Authentication", "String", authentication),
                ("Snmpv3Privacy", "String", privacy)
            };
        }

        [Fact]
        public void NetworkReadsTheV3Settings()
        {
            GlobalSettings.IsUPD = false;
            QueueStore.Use(("Office", SnmpProperties("v3", "admin", "sha1", "aes")));

            var viewModel = new NetworkViewModel();

            Assert.Equal(NetworkViewModel.SNMPSettingsEnum.v3, viewModel.SnmpSetting);
            Assert.True(viewModel.SNMPv3Enabled);
            Assert.Equal("admin", viewModel.Snmpv3UserName);
            // With sha1 and aes stored, both flags and PrivacyEnabled are expected true.
            Assert.True(viewModel.Snmpv3AuthenticationBool);
            Assert.Equal(NetworkViewModel.SNMPv3AuthenticationEnum.sha1, viewModel.Snmpv3Authentication);
            Assert.True(viewModel.Snmpv3PrivacyBool);
            Assert.Equal(NetworkViewModel.SNMPv3PrivacyEnum.aes, viewModel.Snmpv3Privacy);
            Assert.True(viewModel.PrivacyEnabled);
        }

        [Fact]
        public void NetworkEditsCancelledInTheDialogAreNotSaved()
        {
            GlobalSettings.IsUPD = false;
            QueueStore.Use(("Office", SnmpProperties("v3", "admin", "sha1", "aes")));
            var viewModel = new NetworkViewModel();

            viewModel.Snmpv1v2ReadCommunityName = "typed";
            viewModel.Snmpv3UserName = "guest";
            viewModel.SnmpSetting = NetworkViewModel.SNMPSettingsEnum.v1v2;
            // InitializeSNMP(true) acts as the dialog's cancel: it is expected to put back the
            // loaded values, so the save after it writes the file's own.
            viewModel.InitializeSNMP(true);
            NetworkViewModel.SavePrinterProperties(NetworkViewModel.SaveType.All, null);

            Assert.Equal("private", QueueStore.Read("Office", "Snmpv1v2ReadCommunityName"));
            Assert.Equal("admin", QueueStore.Read("Office", "Snmpv3UserName"));
            Assert.Equal("v3", QueueStore.Read("Office", "SnmpSetting"));
            Assert.Equal("private", viewModel.Snmpv1v2ReadCommunityName);
        }

        [Fact]
        public void SnmpRadioButtonsWriteOnlyTheCheckedChoice()
        {
            // ConvertBack with true returns the enum value named by the parameter; with false it
            // returns Binding.DoNothing, so a radio button being unchecked writes nothing.
            var converter = new EnumMatchToBooleanConverter();

            Assert.Equal(NetworkViewModel.SNMPSettingsEnum.v3,
                converter.ConvertBack(true, typeof(NetworkViewModel.SNMPSettingsEnum), "v3", CultureInfo.InvariantCulture));
            Assert.Same(Binding.DoNothing,
                converter.ConvertBack(false, typeof(NetworkViewModel.SNMPSettingsEnum), "v1v2", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void NetworkSavesV1V2ToThisAndTheSelectedPrinters()
        {
            GlobalSettings.IsUPD = false;
            // Three queues; the first, Office, becomes the current printer.
            QueueStore.Use(("Office", SnmpProperties("v3", "admin", "md5", "des")),
                           ("Annex", SnmpProperties("v3", "annex", "md5", "none")),
                           ("Lobby", SnmpProperties("v3", "lobby", "md5", "none")));
            var viewModel = new NetworkViewModel();
            // The first argument marks a printer as selected: Annex is, Lobby is not.
            viewModel.OtherModels = new List<SnmpPrinters>
            {
                new SnmpPrinters(true, "Annex", null, null),
                new SnmpPrinters(false, "Lobby", null, null)
            };

            viewModel.SnmpSetting = NetworkViewModel.SNMPSettingsEnum.v1v2;
            viewModel.SaveSNMPSettings();

            foreach (string printer in new[] { "Office", "Annex" })
            {
                Assert.Equal("v1v2", QueueStore.Read(printer, "SnmpSetting"));
                Assert.Equal("private", QueueStore.Read(printer, "Snmpv1v2ReadCommunityName"));
                // Switching to v1v2 clears the v3 fields: user and password to a single space,
                // both protocols to none.
                Assert.Equal(" ", QueueStore.Read(printer, "Snmpv3UserName"));
                Assert.Equal(" ", QueueStore.Read(printer, "Snmpv3Password"));
                Assert.Equal("none", QueueStore.Read(printer, "Snmpv3Authentication"));
                Assert.Equal("none", QueueStore.Read(printer, "Snmpv3Privacy"));
            }
            // The unselected queue keeps its v3 settings.
            Assert.Equal("v3", QueueStore.Read("Lobby", "SnmpSetting"));
            Assert.Equal("lobby", QueueStore.Read("Lobby", "Snmpv3UserName"));
        }

        [Fact]
        public void WorkflowPolicyEnabledOnTheQueueShowsEnabled()
        {
            // An Int32 value of 2 for WorkflowPolicy is expected to read as enabled.
            QueueStore.Use(("Office", new[] { ("WorkflowPolicy", "Int32", "2") }));

            Assert.True(new PrintWorkflowViewModel().IsPrintWorkflowPolicyEnabled);
        }
    }
}
