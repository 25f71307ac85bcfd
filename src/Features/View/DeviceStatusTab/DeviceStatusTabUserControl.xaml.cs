/*
 * Code-behind for the device status tab: it binds the tab to the shared DeviceStatusViewModel and
 * turns clicks, double-clicks, Space presses and F1 into view model calls or help pages. The same
 * pattern appears in three handlers: read the DeviceOptions item behind the event source, report
 * its selection to the view model, and, for a fixed set of finisher options, open
 * PunchUnitSettingsWindow on the same view model. On OK the handler calls InstallUninstallPunch,
 * otherwise ResetPunch. A window-level busy indicator follows the view model's auto-configure busy
 * flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Jalrovik.Driver.DeviceSettingsApp.Features.Model;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.DeviceStatusTab;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using Xceed.Wpf.Toolkit;
using Microsoft.Win32;


namespace Jalrovik.Driver.DeviceSettingsApp.Features.View.DeviceStatusTab
{
    /// <summary>
    /// Interaction logic for DeviceStatusTabUserControl.xaml
    /// </summary>
    public partial class DeviceStatusTabUserControl
    {
        /// <summary>
        /// Shared singleton view model; it stays null when the constructor exits early.
        /// </summary>
        private DeviceStatusViewModel dsvm;

        /// <summary>
        /// Looked up on every access, so it is null whenever the main window is not a
        /// DeviceSettingsWindow; it is the same BusyProcessingSaving indicator the discovery tab
        /// drives.
        /// </summary>
        private BusyIndicator BusyAutoConfiguring
        {
            get
            {
                var parent = System.Windows.Application.Current.MainWindow as DeviceSettingsWindow;
                return parent != null ? parent.BusyProcessingSaving : null;
            }
        }

        public DeviceStatusTabUserControl()
        {
            // When either flag is false the constructor returns before InitializeComponent, so the
            // control gets no content, no DataContext and no view model.
            if (GlobalSettings.IsUPD == false)
                return;
           
            if (GlobalSettings.IsUPDConfigured == false)
                return;

            dsvm = DeviceStatusViewModel.Instance;
            // Mirrors the view model's busy flag onto the window-level indicator, when there is
            // one. The property name is matched as a string, so renaming the property stops this
            // from firing.
            dsvm.PropertyChanged += (s, e) =>
                                    {
                                        if (e.PropertyName == "IsBusyAutoConfiguring" && BusyAutoConfiguring != null)
                                        {
                                            BusyAutoConfiguring.IsBusy = dsvm.IsBusyAutoConfiguring;
                                        }
                                    };
            InitializeComponent();
            // Set after InitializeComponent so the bindings declared in XAML resolve against the
            // view model.
            DataContext = dsvm;
        }

        /// <summary>
        /// Displays the Settings Window for Punch device options.
        /// </summary>
        /// <param name="sender">Sender's reference.</param>
        /// <param name="e">MouseButtonEventArgs.</param>
        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Elements inside a row inherit that row's DataContext, so the clicked element yields
            // its DeviceOptions item; double-clicks outside a row give null and are ignored.
            var item = (e.OriginalSource as FrameworkElement).DataContext as DeviceOptions;

            if (item == null)
                return;
            // For this vendor and group pair the punch dialog is never opened from a double-click.
            if (GlobalSettings.VendorID == 3 && GlobalSettings.ExtGroupID == 56)
            {
                return;
            }
            // Only these seven finisher option names, compared against localized resource strings,
            // lead to the punch dialog.
            if (item.OptionName == Properties.Resources.SheetFinisher4000 ||
                item.OptionName == Properties.Resources.SheetFinisher3000 ||
                item.OptionName == Properties.Resources.SheetFinisher4000DF7130 ||
                item.OptionName == Properties.Resources.SheetFinisher4000DF7150 ||
                item.OptionName == Properties.Resources.SheetFinisher1000 ||
                item.OptionName == Properties.Resources.SheetFinisher500 ||
                item.OptionName == Properties.Resources.InnerFinisher)
            {
                // Constrained or unselected options never open the dialog.
                if (item.IsSelected && !item.IsConstrained)
                {
                    // The dialog shares this control's DataContext, so it binds to the same view
                    // model instance.
                    var win = new PunchUnitSettingsWindow { DataContext = DataContext };
                    var res = win.ShowDialog();
                    // ShowDialog returns a nullable bool, so both a false result and a closed
                    // dialog with a null result fall through to ResetPunch.
                    if (res == true)
                    {
                        dsvm.InstallUninstallPunch();
                    }
                    else
                    {
                        dsvm.ResetPunch();
                    }
                }
            }
        }

        /// <summary>
        /// Updates the check device.
        /// </summary>
        /// <param name="sender">Sender's reference.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var item = (e.OriginalSource as FrameworkElement).DataContext as DeviceOptions;

            // A constrained option cannot be cleared: the click's toggle is undone by forcing it
            // back to selected, and the view model is not told.
            if (item == null || item.IsConstrained)
            {
                if (item != null)
                    item.IsSelected = true;
                return;
            }
                
            // The selection is reported before any dialog opens, so it is already recorded when a
            // cancelled dialog triggers ResetPunch.
            dsvm.UpdateCheckDevice(item.OptionName, item.IsSelected, item.IsConstrained);

            // For punch unit devices, show the settings dialog right away
            if (item.IsSelected && !item.IsConstrained)
            {
                if (item.OptionName == Properties.Resources.SheetFinisher4000 ||
                    item.OptionName == Properties.Resources.SheetFinisher4000DF7130 ||
                    item.OptionName == Properties.Resources.SheetFinisher4000DF7150 ||
                    item.OptionName == Properties.Resources.SheetFinisher3000 ||
                    item.OptionName == Properties.Resources.SheetFinisher1000 ||
                    item.OptionName == Properties.Resources.SheetFinisher500 ||
                    item.OptionName == Properties.Resources.InnerFinisher)
                {
                    // The vendor and group check comes after UpdateCheckDevice here, so for that
                    // pair the selection is still recorded but no dialog appears.
                    if (GlobalSettings.VendorID == 3 && GlobalSettings.ExtGroupID == 56)
                    {
                        return;
                    }
                    var win = new PunchUnitSettingsWindow{DataContext = DataContext};
                    var res = win.ShowDialog();
                    if (res == true)
                    {
                        dsvm.InstallUninstallPunch();
                    }
                    else
                    {
                        dsvm.ResetPunch();
                    }
                }
            }
        }

        /// <summary>
        /// Any busy display reaches the window indicator only through the IsBusyAutoConfiguring
        /// handler attached in the constructor.
        /// </summary>
        private void AutoConfiguration_Click(object sender, RoutedEventArgs e)
        {
            dsvm.CallAutoConfig();
        }

        /// <summary>
        /// Keys the down.
        /// </summary>
        /// <param name="sender">Sender's reference.</param>
        /// <param name="e">Key event</param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // With Alt held WPF reports Key.System and puts the real key in SystemKey, so Alt+F1
            // is matched as F1 too.
            var key = (e.SystemKey == Key.None) ? e.Key : e.SystemKey;

            if (key == Key.F1)
            {
                var currElement = Keyboard.FocusedElement;
                if (currElement != null)
                {
                    var currKFE = currElement as FrameworkElement;
                    // The help page is chosen by the Name of the focused element as set in XAML.
                    switch (currKFE.Name)
                    {
                        case "AutoConfiguration":
                            HelpProvider.DisplayHTML(HelpHTML.IDH_AutoConfiguration);
                            break;
                        case "DeviceOptionsListView":
                        case "DeviceOptionsCheckbox":
                            HelpProvider.DisplayHTML(HelpHTML.IDH_SettingDeviceOptions);
                            break;
                        case "MemorySize":
                            HelpProvider.DisplayHTML(HelpHTML.IDH_SettingMemory);
                            break;
                        // PART_ names are template parts of an up-down control, so focus on its
                        // buttons or inner text box maps to the RAM help page.
                        case "PART_IncreaseButton":
                        case "PART_DecreaseButton":
                        case "PART_TextBox":
                        case "RAMSizeText":
                            HelpProvider.DisplayHTML(HelpHTML.IDH_SettingRAM);
                            break;
                        default:
                            // Focus on any element inside the list that has none of the names
                            // above, such as a row, still gets device options help; anything else
                            // gets the general status page.
                            if (DeviceOptionsListView.IsKeyboardFocusWithin)
                                HelpProvider.DisplayHTML(HelpHTML.IDH_SettingDeviceOptions);
                            else
                                HelpProvider.DisplayHTML(HelpHTML.IDH_DeviceStatus);
                            break;
                    }
                    // Only set when something had focus; otherwise F1 keeps routing.
                    e.Handled = true;
                }
            }
        }


        private void RestrictedIntegerUpDown_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Updates the check device information.
        /// </summary>
        /// <param name="sender">Sender's reference.</param>
        /// <param name="e">KeyEventArgs.</param>
        private void ListView_OnGridKeyDown(object sender, KeyEventArgs e)
        {
            var item = (e.OriginalSource as FrameworkElement).DataContext as DeviceOptions;

            // The keyboard path also skips disabled items, and every key other than Space returns
            // here without being marked handled.
            if (item == null || item.IsConstrained || !item.IsEnabled || e.Key != Key.Space)
                return;
            // Keyboard input does not toggle the item itself here, so the handler flips IsSelected
            // before reporting it, mirroring what a checkbox click would do.
            item.IsSelected = !item.IsSelected;
            dsvm.UpdateCheckDevice(item.OptionName, item.IsSelected, item.IsConstrained);
            // For punch unit devices, show the settings dialog right away, except for the vendor
            // and group pair that never opens it
            if (item.IsSelected && !item.IsConstrained && !(GlobalSettings.VendorID == 3 && GlobalSettings.ExtGroupID == 56))
            {
                if (item.OptionName == Properties.Resources.SheetFinisher4000 ||
                    item.OptionName == Properties.Resources.SheetFinisher4000DF7130 ||
                    item.OptionName == Properties.Resources.SheetFinisher4000DF7150 ||
                    item.OptionName == Properties.Resources.SheetFinisher3000 ||
                    item.OptionName == Properties.Resources.SheetFinisher1000 ||
                    item.OptionName == Properties.Resources.SheetFinisher500 ||
                    item.OptionName == Properties.Resources.InnerFinisher)
                {
                    var win = new PunchUnitSettingsWindow { DataContext = DataContext };
                    var res = win.ShowDialog();
                    if (res == true)
                    {
                        dsvm.InstallUninstallPunch();
                    }
                    else
                    {
                        dsvm.ResetPunch();
                    }
                }
            }
            // Marks the Space press handled so handlers further along the route do not act on it
            // again.
            e.Handled = true;
        }
    }
}
