/*
 * Checks that DPBReader copies a model's capabilities into the static GlobalSettings and that
 * GpdReader returns a model's option data, both found by driver name. These tests and the others
 * share static settings, so the assembly attribute below runs every test in sequence.
 */
using System.Linq;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Jalrovik.Driver.DeviceSettingsApp.Tests
{
    /// <summary>
    /// The model tables the start reads: DPB capabilities and GPD options.
    /// </summary>
    public class ModelDataTests
    {
        [Fact]
        public void DpbReaderLoadsTheModelsCapabilities()
        {
            // The flags start false, so the later true values can only come from the model's data.
            GlobalSettings.IsUPD = false;
            GlobalSettings.IsColor = false;
            GlobalSettings.HardDiskSupport = false;

            DPBReader.Instance.GetDpbData("Jalrovik TASKalfa 250ci v4 KX (PCL6)");

            Assert.True(GlobalSettings.IsColor);
            Assert.True(GlobalSettings.HardDiskSupport);
            Assert.True(GlobalSettings.IsPrintCompletedEmailSupported);
            Assert.Equal(41, GlobalSettings.ExtGroupID);
            Assert.Equal("40,80,160", GlobalSettings.MemSize);

            // A second model overwrites the same settings, so values left by the first do not
            // carry over.
            DPBReader.Instance.GetDpbData("Jalrovik FS-2020D v4 KX (XPS)");

            Assert.False(GlobalSettings.IsColor);
            Assert.False(GlobalSettings.HardDiskSupport);
            Assert.True(GlobalSettings.NewEMPS);
        }

        [Fact]
        public void DpbReaderLeavesSettingsOfAModelMapLacks()
        {
            // Preset values must survive a model the data lacks.
            GlobalSettings.IsColor = true;
            GlobalSettings.ExtGroupID = 7;

            DPBReader.Instance.GetDpbData("Jalrovik Unknown 1 v4 KX (XPS)");

            Assert.True(GlobalSettings.IsColor);
            Assert.Equal(7, GlobalSettings.ExtGroupID);
        }

        [Fact]
        public void DpbReaderKeepsOemOfAUniversalDriver()
        {
            GlobalSettings.IsUPD = true;
            GlobalSettings.IsOEM = true;

            DPBReader.Instance.GetDpbData("Jalrovik TASKalfa 250ci v4 KX (XPS)");

            Assert.True(GlobalSettings.IsOEM);
            // Reset afterwards, since these statics would leak into later tests.
            GlobalSettings.IsUPD = false;
            GlobalSettings.IsOEM = false;
        }

        [Fact]
        public void GpdReaderGivesTheModelsOptions()
        {
            var data = new GpdReader("Jalrovik TASKalfa 250ci v4 KX (XPS)").GetGpdData();

            Assert.NotNull(data);
            var mailbox = data.PrinterProperties.Single(p => p.Property == "Mailbox");
            // The mailbox option carries one constraint, naming another option and its value.
            Assert.Equal(new[] { "4000SheetFinisher.False" }, mailbox.Constraints);
            Assert.Single(data.PrinterProperties.Single(p => p.Property == "PrinterSDCard").Options);
            Assert.NotEmpty(data.DeviceConstraintCombinations);
        }

        [Fact]
        public void GpdReaderGivesNullWithoutGpdData()
        {
            // A model with no GPD data and an unknown model both give null.
            Assert.Null(new GpdReader("Jalrovik FS-C5100DN v4 KX (XPS)").GetGpdData());
            Assert.Null(new GpdReader("Jalrovik Unknown 1 v4 KX (XPS)").GetGpdData());
        }
    }
}
