/*
 * Draws a picture of the device with its installed options for the device status tab. When the
 * DeviceSource or DeviceDestination property changes, its change callback records in a shared
 * static flag which one changed and calls UpdateDevicePreview. That method reads vendor and group
 * ids from GlobalSettings and turns the view model's selected options into an installed-unit bit
 * mask through GetDeviceInstalledByDeviceOption. It then fits the drawing size to the control and
 * asks a DevicePreviewDesktopImpl to render. The rendered bytes are fetched in two calls, size
 * first and data second, and decoded into the image control, while the highlight value returned by
 * one render is kept and passed back as the previous selection on the next.
 */
using Jalrovik.Driver.Core.Features.ViewModel.BasicTab;
using Jalrovik.Driver.Core.Modules.ModelSpecificOptions.MediaSource;
using Jalrovik.Driver.DeviceSettingsApp.Features.Model;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.DeviceStatusTab;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.View.DeviceStatusTab
{
    /// <summary>
    /// Interaction logic for DevicePreview.xaml
    /// </summary>
    public partial class DevicePreview : UserControl
    {
        /// <summary>
        /// Result of the last Generate3DDevicePreview call. It is static, so every DevicePreview
        /// instance shares it, and each render passes it back as the previous highlight.
        /// </summary>
        private static uint dwHighlight = 0;
        /// <summary>
        /// Installed-unit bit mask, rebuilt from zero by GetDeviceInstalledByDeviceOption before
        /// each render and passed straight to Generate3DDevicePreview.
        /// </summary>
        private uint dwDeviceInstalled;
        /// <summary>
        /// Copied from GlobalSettings at the start of each render; GetDeviceInstalledByDeviceOption
        /// tests this pair to pick model-specific bits.
        /// </summary>
        private int iVendor;
        private int iGroup;
        /// <summary>
        /// Colour selector for the render. It keeps its value from the previous render when neither
        /// the OEM check nor a nonzero GlobalSettings.Select3DColor sets it.
        /// </summary>
        private ushort nSelect3DColor;
        /// <summary>
        /// Copy of dwHighlight taken just before a render replaces it.
        /// </summary>
        private uint dwPrevSelected;
        /// <summary>
        /// True when the last property change came from DeviceSource, false when it came from
        /// DeviceDestination. Being static, a change on any instance steers the next render of all
        /// instances; it starts true, so a render before any change uses the source path.
        /// </summary>
        private static bool bFromSource = true;

        public DevicePreview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Redraws the preview. sender and e are not read, and the property callbacks pass null for
        /// both. Any exception in the steps below, including ones from the preview interface, is
        /// caught and shown in a message box, so a failed render leaves the previous image in
        /// place.
        /// </summary>
        public void UpdateDevicePreview(
          object sender,
          EventArgs e)
        {
            try
            {
                // A new preview interface is created, initialized and destroyed within each call,
                // so only dwHighlight carries over between renders.
                DevicePreviewDesktopImpl previewInterface = new DevicePreviewDesktopImpl();
                if (previewInterface != null)
                {
                    // Initialize runs before any other call on the interface. Destroy at the end
                    // is reached whether or not a view model was found.
                    previewInterface.Initialize();

                    // Read before GetDeviceInstalledByDeviceOption runs, because that method tests
                    // these two fields for its per-model bits.
                    this.iVendor = GlobalSettings.VendorID;
                    this.iGroup = GlobalSettings.ExtGroupID;

                    // Without a DeviceStatusViewModel as DataContext nothing is drawn, so a
                    // property change that arrives before such a DataContext is set only creates
                    // and destroys the interface.
                    var vm = this.DataContext as DeviceStatusViewModel;

                    if (vm != null)
                    {
                        // Only selected options go into the mask. Their order from
                        // AvailableOptions is kept, which matters because
                        // GetDeviceInstalledByDeviceOption walks them in reverse and some options
                        // clear bits that others set.
                        List<DeviceOptions> deviceOptionsList = new List<DeviceOptions>();
                        foreach (DeviceOptions option in vm.AvailableOptions)
                        {
                            if (option.IsSelected)
                            {
                                deviceOptionsList.Add(option);
                            }
                        }
                        GetDeviceInstalledByDeviceOption(deviceOptionsList);

                        // OEM builds with resource id 3, 7 or 8, or a 3D colour type, start from
                        // colour 0. The nonzero Select3DColor check after this wins because it
                        // runs second. Example: IsOEM with OEMResID 7 and Select3DColor 2 gives 2;
                        // with Select3DColor 0 it gives 0.
                        if (GlobalSettings.IsOEM && ((GlobalSettings.OEMResID == 3) || (GlobalSettings.OEMResID == 7) ||
                                                     (GlobalSettings.OEMResID == 8) || (GlobalSettings.IsColorType3D)))
                        {
                            this.nSelect3DColor = 0;
                        }

                        if (GlobalSettings.Select3DColor != 0)
                        {
                            this.nSelect3DColor = (ushort)GlobalSettings.Select3DColor;
                        }

                        // Fits the drawing into the border at a 19:20 width-to-height ratio using
                        // integer math. Example: 300 by 400 gives dst 380; since 300 < 380 and
                        // 300*20/19 = 315 <= 400, height becomes 315. Example: 500 by 400 gives
                        // width 380. When width equals dst neither branch runs.
                        int width = (int)this.DeviceBorder.Width;
                        int height = (int)this.DeviceBorder.Height;
                        int dst = height * 19 / 20;
                        if (width < dst)
                        {
                            if (width * 20 / 19 <= height)
                            {
                                height = width * 20 / 19;
                            }
                        }
                        else if ((width > dst) && (width > height * 19 / 20))
                        {
                            width = height * 19 / 20;
                        }

                        // Saved before this render overwrites dwHighlight.
                        this.dwPrevSelected = dwHighlight;
                        // Colour mode is always passed as true from here.
                        bool bColorMode = true;
                        // The flag set by the last property callback decides what fills the same
                        // argument slot: either the source mapped to the library's media source
                        // id, or the destination cast directly to uint.
                        if (bFromSource)
                        {
                            MediaSourceValueId srcSource = UpdateUISourceToLibSource(DeviceSource);
                            dwHighlight = previewInterface.Generate3DDevicePreview(width, height,
                                this.iVendor, this.iGroup, this.dwDeviceInstalled, this.nSelect3DColor,
                                this.dwPrevSelected, (uint)srcSource, bFromSource, GlobalSettings.IsKmTypeA, bColorMode, GlobalSettings.TrayAToMailbox);
                        }
                        else
                        {
                            dwHighlight = previewInterface.Generate3DDevicePreview(width, height,
                                this.iVendor, this.iGroup, this.dwDeviceInstalled, this.nSelect3DColor,
                                this.dwPrevSelected, (uint)DeviceDestination, bFromSource, GlobalSettings.IsKmTypeA, bColorMode, GlobalSettings.TrayAToMailbox);
                        }
                        // Two-step fetch. The first call reports the byte count for this width and
                        // height in dwSize, and zero means there is nothing to show, so the
                        // current image stays.
                        uint dwSize = 0;
                        previewInterface.Get3DDevicePreviewMemory(width, height, ref dwSize);
                        if (dwSize != 0)
                        {
                            // The array length fixes both the size of the unmanaged block and how
                            // many bytes are copied back after the data call. The block is freed
                            // right after that copy.
                            byte[] pData = new byte[dwSize];
                            System.IntPtr dstPtr = Marshal.AllocHGlobal(pData.Length);
                            Marshal.Copy(pData, 0, dstPtr, pData.Length);
                            // Fills the unmanaged block. dwSize is passed by ref again, but the
                            // copy back still uses the array length from the first call.
                            previewInterface.Get3DDevicePreviewData(width, height, dstPtr, ref dwSize);
                            Marshal.Copy(dstPtr, pData, 0, pData.Length);
                            Marshal.FreeHGlobal(dstPtr);
                            if (pData != null)
                            {
                                // ImageSourceConverter decodes the byte array as an encoded image
                                // stream, so the data must be in a format WPF can decode; a
                                // decoding error lands in the catch below.
                                this.deviceBitmapImage.Source = (BitmapSource)new ImageSourceConverter().ConvertFrom(pData);
                            }
                        }
                    }
                    previewInterface.Destroy();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds the installed-unit bit mask handed to Generate3DDevicePreview. It starts empty on
        /// every redraw, so a deselected option leaves no bit behind; vendor and group presets come
        /// first, then one pass over the selected options.
        /// </summary>
        private void GetDeviceInstalledByDeviceOption(List<DeviceOptions> installedOptionsList)
        {
            this.dwDeviceInstalled = 0;
            // Model presets: these vendor and group pairs add the bit in the trailing comment
            // before any option is read. Options handled in the loop can clear these bits again,
            // as Internal finisher, Multi finisher, Simple finisher and 1000-sheet finisher do for
            // some pairs.
            if ((this.iVendor == 1 && this.iGroup == 18) || (this.iVendor == 2 && this.iGroup == 16))
            {
                this.dwDeviceInstalled |= 0x80000;     //D_ID_OPT_DF                0x00080000 /* Large capacity feeder (256) */
            }

            if ((this.iVendor == 2 && this.iGroup == 39) || (this.iVendor == 2 && this.iGroup == 44))
            {
                this.dwDeviceInstalled |= 0x80000;     //D_ID_OPT_DF                0x00080000 /* Large capacity feeder (256) */
            }

            if ((this.iVendor == 1 && this.iGroup == 46))
            {
                this.dwDeviceInstalled |= 0x400000;    //D_ID_OPT_SHF               0x00400000 /* Side feeder (512) */
            }

            if ((this.iVendor == 2 && this.iGroup == 53) || (this.iVendor == 2 && this.iGroup == 55))
            {
                this.dwDeviceInstalled |= 0x80000;     //D_ID_OPT_DF                0x00080000 /* Large capacity feeder (256) */
            }

            if ((this.iVendor == 2 && this.iGroup == 92) || (this.iVendor == 2 && this.iGroup ==93))
            {
                this.dwDeviceInstalled |= 0x80000;     //D_ID_OPT_DF                0x00080000 /* Large capacity feeder (256) */
            }

            if ((this.iVendor == 3 && this.iGroup == 58) || (this.iVendor == 3 && this.iGroup == 59))
            {
                this.dwDeviceInstalled |= 0x80000;     //D_ID_OPT_DF                0x00080000 /* Large capacity feeder (256) */
            }

            if ((this.iVendor == 2 && this.iGroup == 91))
            {
                this.dwDeviceInstalled |= 0x400000;    //D_ID_OPT_SHF               0x00400000 /* Side feeder (512) */
            }

            if ((this.iVendor == 2 && this.iGroup == 59) || (this.iVendor == 2 && this.iGroup == 60))
            {
                this.dwDeviceInstalled |= 0x400000;    //D_ID_OPT_SHF               0x00400000 /* Side feeder (512) */
            }

            // Walks the selected options from last to first, so when one option clears a bit that
            // another sets, the result depends on list order. Example with no preset bits: for
            // [Booklet stitcher, Multipurpose feeder], Multipurpose feeder runs first and clears
            // 0x200000, then Booklet stitcher sets it, giving 0xA00000. In the reverse order the
            // mask ends at 0x800000.
            for (int i = installedOptionsList.Count - 1; i >= 0; i--)
            {
                // Each test is an ordinal, case-sensitive substring match on OptionName. The tests
                // are independent ifs, so one name can set several bits.
                if (installedOptionsList[i].OptionName.Contains("OUTPUT_PATH") || installedOptionsList[i].OptionName.Contains("DOCUMENT_FINISHER"))
                {
                    this.dwDeviceInstalled |= 0x200000;    //* Bridge unit (2097152) */
                }
                if (installedOptionsList[i].OptionName.Contains("OFFSET_STACKER"))
                {
                    this.dwDeviceInstalled |= 0x100000;    //D_ID_OPT_OFFSET_STK        0x00100000 /* Stacker Finisher (1048576) */
                }
                if (installedOptionsList[i].OptionName.Contains("SORTER_STACKER"))
                {
                    this.dwDeviceInstalled |= 0x400000;    //D_ID_OPT_SORTER_STK         0x00400000 /* Mailbox Finisher - Sort tray (4194304) */
                }
                if (installedOptionsList[i].OptionName.Contains("Internal finisher"))
                {
                    // For the listed vendor and group pairs, an internal finisher adds two bits
                    // and clears 0x80000 and 0x400000, including bits set by presets or by options
                    // handled earlier in the loop. Example: vendor 2, group 39 starts at 0x80000
                    // from its preset and ends at 0x120000 with only this option.
                    if (((this.iVendor == 2 && this.iGroup == 39) ||
                         (this.iVendor == 2 && this.iGroup == 42) ||
                         (this.iVendor == 2 && this.iGroup == 43) ||
                         (this.iVendor == 1 && this.iGroup == 46) ||
                         (this.iVendor == 2 && this.iGroup == 53) ||
                         (this.iVendor == 2 && this.iGroup == 54) ||
                         (this.iVendor == 2 && this.iGroup == 56) ||
                         (this.iVendor == 2 && this.iGroup == 55) ||
                         (this.iVendor == 2 && this.iGroup == 59) ||
                         (this.iVendor == 2 && this.iGroup == 60) ||
                         (this.iVendor == 2 && this.iGroup == 79) ||
                         (this.iVendor == 2 && this.iGroup == 80) ||
                         (this.iVendor == 2 && this.iGroup == 91) ||
                         (this.iVendor == 2 && this.iGroup == 92) ||
                         (this.iVendor == 2 && this.iGroup == 93) ||
                         (this.iVendor == 2 && this.iGroup == 94) ||
                         (this.iVendor == 2 && this.iGroup == 95) ||
                         (this.iVendor == 3 && this.iGroup == 34) ||
                         (this.iVendor == 3 && this.iGroup == 51) ||
                         (this.iVendor == 3 && this.iGroup == 52) ||
                         (this.iVendor == 3 && this.iGroup == 58) ||
                         (this.iVendor == 3 && this.iGroup == 59) ||
                         (this.iVendor == 2 && this.iGroup == 44)))
                    {
                        this.dwDeviceInstalled |= 0x20000;     //D_ID_OPT_PUNCH_XLIDD      0x00020000 /* Mailbox - Post finishing(131072) */
                        this.dwDeviceInstalled |= 0x100000;    //D_ID_OPT_OFFSET_STK        0x00100000 /* Stacker Finisher (1048576) */
                        // ~0x80000 is a negative int constant, so unchecked is needed to cast it
                        // to uint. The result 0xFFF7FFFF keeps every bit except 0x80000.
                        this.dwDeviceInstalled &= unchecked((uint)~0x80000);
                        this.dwDeviceInstalled &= unchecked((uint)~0x400000);
                    }
                    else
                    {
                        this.dwDeviceInstalled |= 0x100000;    //D_ID_OPT_OFFSET_STK        0x00100000 /* Stacker Finisher (1048576) */
                    }
                }
                if (installedOptionsList[i].OptionName.Contains("Job separator"))
                {
                    this.dwDeviceInstalled |= 0x400000;    //D_ID_OPT_SORTER_STK         0x00400000 /* Mailbox Finisher - Sort tray (4194304) */
                }
                if (installedOptionsList[i].OptionName.Contains("Punch unit"))
                {
                    this.dwDeviceInstalled |= 0x100000;    //D_ID_OPT_OFFSET_STK        0x00100000 /* Stacker Finisher (1048576) */
                }
                if (installedOptionsList[i].OptionName.Contains("Booklet stitcher"))
                {
                    this.dwDeviceInstalled |= 0x200000;    //* Bridge unit (2097152) */
                }
                // Also matches names such as Mailbox finisher, which then set bits both here and
                // in the next test.
                if (installedOptionsList[i].OptionName.Contains("Mailbox"))
                {
                    // Vendor 2 groups 79 and 80 also get 0x20000; every other model gets only
                    // 0x800000.
                    if (((this.iVendor == 2 && this.iGroup == 79) || (this.iVendor == 2 && this.iGroup == 80)))
                    {
                        this.dwDeviceInstalled |= 0x20000;     //* Mailbox - Post processing (131072) */
                        this.dwDeviceInstalled |= 0x800000;    //Sixth Output Tray (8388608)
                    }
                    else
                    {
                        this.dwDeviceInstalled |= 0x800000;    //Sixth Output Tray (8388608)
                    }
                }
                if (installedOptionsList[i].OptionName.Contains("Mailbox finisher"))
                {
                    this.dwDeviceInstalled |= 0x8000;    //Exit tray (32768)
                }
                // The match is case-sensitive, so Large capacity side feeder does not hit this
                // test and sets only 0x400 below.
                if (installedOptionsList[i].OptionName.Contains("Side feeder"))
                {
                    this.dwDeviceInstalled |= 0x200;    //Stacker Finisher - Sort tray (512)
                }
                if (installedOptionsList[i].OptionName.Contains("Large capacity side feeder"))
                {
                    this.dwDeviceInstalled |= 0x400;    //Stacker Finisher - Proof tray (1024)
                }
                if (installedOptionsList[i].OptionName.Contains("Large capacity feeder"))
                {
                    this.dwDeviceInstalled |= 0x100;    // DF3 Destination Tray (256)
                }
                if (installedOptionsList[i].OptionName.Contains("Inner finisher"))
                {
                    if ((this.iVendor == 2 && this.iGroup == 19) || (this.iVendor == 2 && this.iGroup == 30))
                    {
                        this.dwDeviceInstalled |= 0x100000;    //D_ID_OPT_OFFSET_STK        0x00100000 /* Stacker Finisher (1048576) */
                    }
                    else
                    {
                        this.dwDeviceInstalled |= 0x1000000;    //Inner Finisher (16777216)
                    }
                }
                if (installedOptionsList[i].OptionName.Contains("Multi finisher"))
                {
                    // 0x300000 is 0x100000 and 0x200000 together. For vendor 1 group 18 and vendor
                    // 2 group 16 the preset 0x80000 is then cleared.
                    this.dwDeviceInstalled |= 0x300000;    //Stacker Finisher - Proof + Sort tray (3145728)
                    if ((this.iVendor == 1 && this.iGroup == 18) || (this.iVendor == 2 && this.iGroup == 16))
                    {
                        this.dwDeviceInstalled &= unchecked((uint)~0x80000);
                    }
                }
                if (installedOptionsList[i].OptionName.Contains("Simple finisher"))
                {
                    this.dwDeviceInstalled |= 0x100000;    //D_ID_OPT_OFFSET_STK        0x00100000 /* Stacker Finisher (1048576) */
                    if ((this.iVendor == 1 && this.iGroup == 18) || (this.iVendor == 2 && this.iGroup == 16))
                    {
                        this.dwDeviceInstalled &= unchecked((uint)~0x80000);
                    }
                }
                if (installedOptionsList[i].OptionName.Contains("Multipurpose feeder"))
                {
                    this.dwDeviceInstalled |= 0x800000;    //Multipurpose feeder (8388608)
                    // Clears 0x200000 even when it was set by OUTPUT_PATH, DOCUMENT_FINISHER,
                    // Booklet stitcher, Multi finisher or Folding unit options handled earlier.
                    // Options handled after this one can set it again.
                    this.dwDeviceInstalled &= unchecked((uint)~0x200000); //*  symbols collide between each other, it's a work around to avoid problem
                }
                if (installedOptionsList[i].OptionName.Contains("Folding unit"))
                {
                    // The listed pairs take 0x200000, and every other model takes 0x400000.
                    if ((this.iVendor == 2 && this.iGroup == 22) ||
                        (this.iVendor == 1 && this.iGroup == 28) ||
                        (this.iVendor == 1 && this.iGroup == 29) ||
                        (this.iVendor == 2 && this.iGroup == 28) ||
                        (this.iVendor == 2 && this.iGroup == 32) ||
                        (this.iVendor == 2 && this.iGroup == 34) ||
                        (this.iVendor == 1 && this.iGroup == 41) ||
                        (this.iVendor == 2 && this.iGroup == 39) ||
                        (this.iVendor == 2 && this.iGroup == 42) ||
                        (this.iVendor == 2 && this.iGroup == 43) ||
                        (this.iVendor == 2 && this.iGroup == 44) ||
                        (this.iVendor == 1 && this.iGroup == 46) ||
                        (this.iVendor == 2 && this.iGroup == 53) ||
                        (this.iVendor == 2 && this.iGroup == 54) ||
                        (this.iVendor == 2 && this.iGroup == 56) ||
                        (this.iVendor == 2 && this.iGroup == 55) ||
                        (this.iVendor == 2 && this.iGroup == 92) ||
                        (this.iVendor == 2 && this.iGroup == 93) ||
                        (this.iVendor == 2 && this.iGroup == 94) ||
                        (this.iVendor == 2 && this.iGroup == 95) ||
                        (this.iVendor == 3 && this.iGroup == 34) ||
                        (this.iVendor == 3 && this.iGroup == 51) ||
                        (this.iVendor == 3 && this.iGroup == 52) ||
                        (this.iVendor == 3 && this.iGroup == 58) ||
                        (this.iVendor == 3 && this.iGroup == 59) ||
                        (this.iVendor == 2 && this.iGroup == 25))
                    {
                        this.dwDeviceInstalled |= 0x200000;    //* Bridge unit (2097152) */
                    }
                    else
                    {
                        this.dwDeviceInstalled |= 0x400000;    //D_ID_OPT_SORTER_STK         0x00400000 /* Stacker Finisher - Sort tray (4194304) */
                    }
                }
                if (installedOptionsList[i].OptionName.Contains("Z-Fold Unit"))
                {
                    this.dwDeviceInstalled |= 0x80;    //Finisher - Fold tray (128)
                }
                if (installedOptionsList[i].OptionName.Contains("1000-sheet finisher"))
                {
                    // Three cases. The first list ORs 0x1020000, which is 0x1000000 plus 0x20000.
                    // The second list adds 0x20000 and 0x8000000 and clears 0x400000. Any other
                    // model adds only 0x8000000.
                    if ((this.iVendor == 2 && this.iGroup == 37) ||
                       (this.iVendor == 2 && this.iGroup == 38) ||
                       (this.iVendor == 3 && this.iGroup == 32) ||
                       (this.iVendor == 3 && this.iGroup == 33) ||
                       (this.iVendor == 2 && this.iGroup == 97) ||
                       (this.iVendor == 2 && this.iGroup == 99) ||
                       (this.iVendor == 3 && this.iGroup == 48) ||
                       (this.iVendor == 3 && this.iGroup == 49) ||
                       (this.iVendor == 2 && this.iGroup == 51))
                    {

                        this.dwDeviceInstalled |= 0x1020000;  //InnerFinshser 1000
                    }
                    else if ((this.iVendor == 2 && this.iGroup == 39) ||
                             (this.iVendor == 2 && this.iGroup == 42) ||
                             (this.iVendor == 2 && this.iGroup == 43) ||
                             (this.iVendor == 1 && this.iGroup == 46) ||
                             (this.iVendor == 2 && this.iGroup == 53) ||
                             (this.iVendor == 2 && this.iGroup == 54) ||
                             (this.iVendor == 2 && this.iGroup == 56) ||
                             (this.iVendor == 2 && this.iGroup == 55) ||
                             (this.iVendor == 2 && this.iGroup == 59) ||
                             (this.iVendor == 2 && this.iGroup == 60) ||
                             (this.iVendor == 2 && this.iGroup == 79) ||
                             (this.iVendor == 2 && this.iGroup == 80) ||
                             (this.iVendor == 2 && this.iGroup == 91) ||
                             (this.iVendor == 2 && this.iGroup == 92) ||
                             (this.iVendor == 2 && this.iGroup == 93) ||
                             (this.iVendor == 2 && this.iGroup == 94) ||
                             (this.iVendor == 2 && this.iGroup == 95) ||
                             (this.iVendor == 3 && this.iGroup == 34) ||
                             (this.iVendor == 3 && this.iGroup == 51) ||
                             (this.iVendor == 3 && this.iGroup == 52) ||
                             (this.iVendor == 3 && this.iGroup == 58) ||
                             (this.iVendor == 3 && this.iGroup == 59) ||
                             (this.iVendor == 2 && this.iGroup == 44))
                    {
                        this.dwDeviceInstalled |= 0x20000;   //D_ID_OPT_PUNCH_XLIDD      0x00020000 /* Mailbox - Post finishing(131072) */
                        this.dwDeviceInstalled |= 0x8000000;//D_ID_OPT_INNER_FINI_STK2000x08000000  /* Third output tray (134217728) */
                        this.dwDeviceInstalled &= unchecked((uint)~0x400000);
                    }
                    else
                    {
                        this.dwDeviceInstalled |= 0x8000000;//D_ID_OPT_INNER_FINI_STK2000x08000000  /* Third output tray (134217728) */
                    }
                }
                // Because the match is case-sensitive, this name does not also match the Job
                // separator test above.
                if (installedOptionsList[i].OptionName.Contains("Right job separator"))
                {
                    this.dwDeviceInstalled |= 0x10000;
                }
            }
        }

        /// <summary>
        /// Maps the UI source choice to the library's media source id, which UpdateDevicePreview
        /// casts to uint for Generate3DDevicePreview. Any value without a case falls to
        /// SELECT_BY_USER.
        /// </summary>
        private static MediaSourceValueId UpdateUISourceToLibSource(SourceViewModel.SourceValue sourceValue)
        {
            switch(sourceValue)
            {
                case SourceViewModel.SourceValue.Auto:
                    return MediaSourceValueId.AUTO;
                case SourceViewModel.SourceValue.MpTray:
                    return MediaSourceValueId.MULTIPURPOSE;
                case SourceViewModel.SourceValue.Tray1:
                    return MediaSourceValueId.TRAY1;
                case SourceViewModel.SourceValue.Tray2:
                    return MediaSourceValueId.TRAY2;
                case SourceViewModel.SourceValue.LcfTray:
                    return MediaSourceValueId.LARGE1;
                case SourceViewModel.SourceValue.Tray1Fold:
                    return MediaSourceValueId.TRAY1_FOLD_HOLE;
                case SourceViewModel.SourceValue.Tray1Hole:
                    return MediaSourceValueId.TRAY1_HOLE;
                case SourceViewModel.SourceValue.Tray1ZFold:
                    return MediaSourceValueId.TRAY1_ZFOLD;
                case SourceViewModel.SourceValue.Tray2Fold:
                    return MediaSourceValueId.TRAY2_FOLD_HOLE;
                case SourceViewModel.SourceValue.Tray2Hole:
                    return MediaSourceValueId.TRAY2_HOLE;
                case SourceViewModel.SourceValue.Tray1BtCap:
                    return MediaSourceValueId.TRAY1_BT_COVER;
                case SourceViewModel.SourceValue.Tray1BtFold:
                    return MediaSourceValueId.TRAY1_BT_FOLD_HOLE;
                case SourceViewModel.SourceValue.Tray1BtHole:
                    return MediaSourceValueId.TRAY1_BT_HOLE;
                case SourceViewModel.SourceValue.Tray1BtZFold:
                    return MediaSourceValueId.TRAY1_BT_ZFOLD;
                case SourceViewModel.SourceValue.Tray2BtCap:
                    return MediaSourceValueId.TRAY2_BT_COVER;
                case SourceViewModel.SourceValue.Tray2BtFold:
                    return MediaSourceValueId.TRAY2_BT_FOLD_HOLE;
                case SourceViewModel.SourceValue.Tray2BtHole:
                    return MediaSourceValueId.TRAY2_BT_HOLE;
                case SourceViewModel.SourceValue.Tray1Cap:
                    return MediaSourceValueId.TRAY1_COVER;
                case SourceViewModel.SourceValue.Tray2Cap:
                    return MediaSourceValueId.TRAY2_COVER;
                case SourceViewModel.SourceValue.FrontTray:
                    return MediaSourceValueId.FRONT_TRAY;
                case SourceViewModel.SourceValue.Tray1Duplex:
                    return MediaSourceValueId.TRAY_AND_TRAY1;
                case SourceViewModel.SourceValue.Tray2Duplex:
                    return MediaSourceValueId.TRAY_AND_TRAY2;
                default:
                    return MediaSourceValueId.SELECT_BY_USER;
            }
        }

        #region DPs
        /// <summary>
        /// Setting a different value runs OnDeviceSourceChanged and a redraw. WPF skips the
        /// callback when the new value equals the old one.
        /// </summary>
        public SourceViewModel.SourceValue DeviceSource
        {
            get => (SourceViewModel.SourceValue)GetValue(DeviceSourceProperty);
            set => SetValue(DeviceSourceProperty, value);
        }

        /// <summary>
        /// The default is Auto, and the coerce and validate callbacks let every value through
        /// unchanged. The default value alone does not run the changed callback.
        /// </summary>
        public static readonly DependencyProperty DeviceSourceProperty =
            DependencyProperty.Register("DeviceSource",
                typeof(SourceViewModel.SourceValue),
                typeof(DevicePreview),
                new FrameworkPropertyMetadata(SourceViewModel.SourceValue.Auto,
                    FrameworkPropertyMetadataOptions.None, OnDeviceSourceChanged,
                    CoerceDeviceSource),
                IsValidDeviceSource);

        private static void OnDeviceSourceChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            DevicePreview devicePreview = d as DevicePreview;
            if (devicePreview != null)
            {
                // Set before the redraw so that UpdateDevicePreview sends the source rather than
                // the destination.
                bFromSource = true;
                devicePreview.UpdateDevicePreview(null, null);
            }
        }

        private static object CoerceDeviceSource(DependencyObject d, object value)
        {
            return value;
        }

        private static bool IsValidDeviceSource(object value)
        {
            return true;
        }

        public DestinationViewModel.DestinationValue DeviceDestination
        {
            get => (DestinationViewModel.DestinationValue)GetValue(DeviceDestinationProperty);
            set => SetValue(DeviceDestinationProperty, value);
        }

        /// <summary>
        /// Registered the same way as DeviceSourceProperty, with Face_down as the default. No
        /// render happens from this property until a different value is set.
        /// </summary>
        public static readonly DependencyProperty DeviceDestinationProperty =
            DependencyProperty.Register("DeviceDestination",
                typeof(DestinationViewModel.DestinationValue),
                typeof(DevicePreview),
                new FrameworkPropertyMetadata(DestinationViewModel.DestinationValue.Face_down,
                    FrameworkPropertyMetadataOptions.None, OnDeviceDestinationChanged,
                    CoerceDeviceDestination),
                IsValidDeviceDestination);

        private static void OnDeviceDestinationChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            DevicePreview devicePreview = d as DevicePreview;
            if (devicePreview != null)
            {
                // False switches UpdateDevicePreview to passing DeviceDestination. It stays false
                // for every instance until a DeviceSource change sets it back.
                bFromSource = false;
                devicePreview.UpdateDevicePreview(null, null);
            }
        }

        private static object CoerceDeviceDestination(DependencyObject d, object value)
        {
            return value;
        }

        private static bool IsValidDeviceDestination(object value)
        {
            return true;
        }
        #endregion

    }
}
