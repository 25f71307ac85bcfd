/*
 * Drives the Device Status tab's view model the way the tab does, over state shared through static
 * settings, the DPBReader singleton and the QueueStore queue. Each test calls OpenTab to reset
 * that state and to write the queue before a new view model reads it. Clicks go through Click,
 * which toggles a row and then passes it to UpdateCheckDevice. The results are then read back from
 * the rows, from the view model's properties, or from the queue after the static
 * SavePrinterProperties.
 */
using System.Linq;
using Jalrovik.Driver.DeviceSettingsApp.Data;
using Jalrovik.Driver.DeviceSettingsApp.Features.Model;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.DeviceStatusTab;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using Jalrovik.Driver.DeviceSettingsApp.Properties;
using Xunit;

namespace Jalrovik.Driver.DeviceSettingsApp.Tests
{
    /// <summary>
    /// The Device Status tab's view model on a universal driver queue configured for a model, as
    /// the tab drives it. Its brushes come from the test-only PresentationCore stand-in.
    /// </summary>
    public class DeviceStatusTests
    {
        /// <summary>
        /// Opens the tab for a queue of the model; a null deviceOptions stores none at all.
        /// </summary>
        private static DeviceStatusViewModel OpenTab(string model, string deviceOptions)
        {
            // These are statics, so every field that an earlier test may have changed is set again
            // here.
            GlobalSettings.IsUPD = true;
            GlobalSettings.IsUPDConfigured = true;
            GlobalSettings.IsOEM = false;
            GlobalSettings.OutputType = "XPS";
            // Clearing the model name and RAM size keeps values from a previous OpenTab, such as
            // the FS-2020D call, from carrying into the next tab.
            GlobalSettings.PrinterModelName = null;
            GlobalSettings.RamSize = null;
            // The DPB data for the model's driver name must be loaded before the view model is
            // built, because the view model reads it when it is created.
            DPBReader.Instance.GetDpbData("Jalrovik " + model + " v4 KX (XPS)");
            // The Where below drops any entry whose value is null, so a null deviceOptions leaves
            // no DeviceOptions property on the queue at all.
            QueueStore.Use(("Office", new[]
            {
                ("ModelName", "String", model),
                ("DeviceOptions", "String", deviceOptions),
                ("HDDSize", "Int32", "40"),
                ("RAMSize", "Int32", "64"),
                ("RDiskSize", "Int32", "16")
            }.Where(x => x.Item3 != null).ToArray()));
            return new DeviceStatusViewModel();
        }

        private static DeviceOptions Row(DeviceStatusViewModel viewModel, string name)
        {
            return viewModel.AvailableOptions.Single(x => x.OptionName == name);
        }

        /// <summary>
        /// A click on a row's check box, as the tab hands it on.
        /// </summary>
        private static void Click(DeviceStatusViewModel viewModel, string name)
        {
            DeviceOptions row = Row(viewModel, name);
            // A disabled row can't be clicked on the tab, so the click fails here instead. The row
            // name passed as the message shows which click broke.
            Assert.True(row.IsEnabled, name);
            row.IsSelected = !row.IsSelected;
            viewModel.UpdateCheckDevice(row.OptionName, row.IsSelected, row.IsConstrained);
        }

        [Fact]
        public void ChosenOptionsPunchAndDiskSizeAreSavedToTheQueue()
        {
            // Starts with Cassette2 stored and adds the finisher and a punch unit. The saved list
            // keeps this order: the stored option first, then the new one, then the punch.
            var viewModel = OpenTab("TASKalfa 250ci", "Cassette2");

            Click(viewModel, Resources.SheetFinisher4000);
            viewModel.PunchCount = DeviceOptionsData.PunchOptions.Punch23Unit;
            viewModel.InstallUninstallPunch();
            viewModel.HDDSize = 160;
            // SavePrinterProperties is static and takes no view model, so it saves the state that
            // the view model has already handed on.
            DeviceStatusViewModel.SavePrinterProperties(DeviceStatusViewModel.SaveType.All, null);

            Assert.Equal("Cassette2,4000SheetFinisher,Punch23Unit", QueueStore.Read("Office", "DeviceOptions"));
            Assert.Equal("160", QueueStore.Read("Office", "HDDSize"));
            // Ticking the 4000 sheet finisher enables the Mailbox row.
            Assert.True(Row(viewModel, Resources.Mailbox).IsEnabled);
        }

        [Fact]
        public void AStoredSetTheRulesAllowSurvivesOpeningAndOk()
        {
            const string stored = "Cassette2,Cassette3,4000SheetFinisher,Punch23Unit,HardDisk";
            var viewModel = OpenTab("TASKalfa 250ci", stored);

            DeviceStatusViewModel.SavePrinterProperties(DeviceStatusViewModel.SaveType.All, null);

            // Opening and saving a set the rules allow must write it back unchanged, punch and
            // hard disk included.
            Assert.Equal(stored, QueueStore.Read("Office", "DeviceOptions"));
            Assert.Equal(DeviceOptionsData.PunchOptions.Punch23Unit, viewModel.PunchCount);
            Assert.True(Row(viewModel, Resources.PaperFeeder3).IsSelected);
        }

        [Fact]
        public void AQueueWithoutStoredOptionsOpensWithNoneTicked()
        {
            var viewModel = OpenTab("TASKalfa 250ci", null);

            Assert.DoesNotContain(viewModel.AvailableOptions, x => x.IsOptional && x.IsSelected);
        }

        [Fact]
        public void EveryOptionalRowCanBeTickedInSomeOrder()
        {
            // Each click requires the row to be enabled, so the order of the keys matters: for
            // example Cassette2 comes before Cassette3.
            var viewModel = OpenTab("TASKalfa 250ci", "");

            foreach (string key in new[] { "Cassette2", "Cassette3", "Cassette4", "Cassette5", "Cassette34", "SideFeeder5",
                "LargeCapacityFeeder34", "SideFeeder567", "LargeCapacitySideFeeder567", "4000SheetFinisher", "Mailbox",
                "FoldingUnit", "InnerFinisher", "HardDisk", "RAMDisk" })
            {
                Click(viewModel, DeviceOptionsData.DeviceOptionValuesMap[key]);
            }
            // The multipurpose feeders are ticked on a fresh tab, and the first tab's check at the
            // end leaves them out.
            var otherViewModel = OpenTab("TASKalfa 250ci", "");
            foreach (string key in new[] { "MultipurposeFeeder2", "MultipurposeFeeder3", "MultipurposeFeeder4", "MultipurposeFeeder5" })
            {
                Click(otherViewModel, DeviceOptionsData.DeviceOptionValuesMap[key]);
            }

            Assert.All(viewModel.AvailableOptions.Where(x => x.IsOptional && !x.OptionName.Contains("Multipurpose")), x => Assert.True(x.IsSelected, x.OptionName));
            Assert.All(otherViewModel.AvailableOptions.Where(x => x.OptionName.Contains("Multipurpose")), x => Assert.True(x.IsSelected, x.OptionName));
        }

        [Fact]
        public void UntickingALevelOrAFinisherClearsWhatDependsOnIt()
        {
            // Cassette4 and Mailbox are both stored, and each depends on a row that is unticked
            // below.
            var viewModel = OpenTab("TASKalfa 250ci", "Cassette2,Cassette3,Cassette4,4000SheetFinisher,Mailbox,Punch2Unit");

            Click(viewModel, Resources.PaperFeeder3);
            Click(viewModel, Resources.SheetFinisher4000);

            Assert.False(Row(viewModel, Resources.PaperFeeder4).IsEnabled);
            Assert.False(Row(viewModel, Resources.Mailbox).IsSelected);
            Assert.False(Row(viewModel, Resources.Mailbox).IsEnabled);
            Assert.Equal(DeviceOptionsData.PunchOptions.PunchNone, viewModel.PunchCount);
            // Only Cassette2 remains. Unticking Cassette3 also dropped Cassette4, and unticking
            // the finisher dropped Mailbox and Punch2Unit.
            Assert.Equal("Cassette2", (string)DeviceStatusViewModel.GetPropertyValue("DeviceOptions"));
        }

        [Fact]
        public void RamDiskRangeFollowsTheModelsDeduction()
        {
            var viewModel = OpenTab("TASKalfa 250ci", "RAMDisk");

            Assert.True(viewModel.IsRamEnabled);
            // With 64 stored as RAMSize, the 250ci allows a RAM disk of at most 55, so 9 is
            // deducted for this model.
            Assert.Equal(55, viewModel.RamMaxValue);

            viewModel = OpenTab("FS-2020D", "");

            Assert.True(viewModel.RamMemorySizeVisibility);
            Assert.False(viewModel.IsRamEnabled);
            // FS-2020D shows the size box but keeps it disabled, since no RAMDisk is stored, and
            // its maximum is the full 64, with nothing deducted.
            Assert.Equal(64, viewModel.RamMaxValue);
        }
    }
}
