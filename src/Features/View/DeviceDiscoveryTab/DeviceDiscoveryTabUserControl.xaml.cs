using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Jalrovik.Driver.DeviceSettingsApp.Features.Model;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.DeviceDiscoveryTab;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using Xceed.Wpf.Toolkit;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.View.DeviceDiscoveryTab
{
    /// <summary>
    /// Interaction logic for DeviceDiscoveryTabUserControl.xaml
    /// </summary>
    public partial class DeviceDiscoveryTabUserControl
    {
        private DeviceDiscoveryViewModel ddvm;

        /// <summary>
        /// Same window-level indicator as the device status tab. It is null when the main window is
        /// not a DeviceSettingsWindow.
        /// </summary>
        private BusyIndicator BusyChecking
        {
            get
            {
                var parent = System.Windows.Application.Current.MainWindow as DeviceSettingsWindow;
                return parent != null ? parent.BusyProcessingSaving : null;
            }
        }

        public DeviceDiscoveryTabUserControl()
        {
            // Returning before InitializeComponent leaves the control empty and ddvm null, and no
            // XAML handler is wired. Unlike the status tab, this tab does not require
            // IsUPDConfigured.
            if (GlobalSettings.IsUPD == false)
                return;
            ddvm = DeviceDiscoveryViewModel.Instance;
            // Mirrors the busy flag onto the window-level indicator, when there is one. The
            // property name is matched as a string.
            ddvm.PropertyChanged += (s, e) =>
                                    {
                                        if (e.PropertyName == "IsBusyChecking" && BusyChecking != null)
                                        {
                                            BusyChecking.IsBusy = ddvm.IsBusyChecking;
                                        }
                                    };
            InitializeComponent();
            DataContext = ddvm;
            // This is the parent culture name, so "ar-SA" gives "ar". Arabic and Hebrew UIs
            // right-align the recent printer text.
            var lang = GlobalSettings.CurrentUICultureParentName;
            if (lang == "ar" || lang == "he")
            {
                RecentPrintText.HorizontalContentAlignment = HorizontalAlignment.Right;
            }
            else
            {
                RecentPrintText.HorizontalContentAlignment = HorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// Handles the begin discovery click event.
        /// </summary>
        /// <param name="sender">Sender's reference.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the list view from its current source before a new discovery starts.
            SearchNetworkPrintersList.Items.Refresh();
            ddvm.BeginDiscovery();
        }

        /// <summary>
        /// Refreshes the IP discovery.
        /// </summary>
        /// <param name="sender">Sender's reference.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void RefreshInfo_Click(object sender, RoutedEventArgs e)
        {
            // Uses the current port name, not the list selection.
            ddvm.BeginIpDiscovery(GlobalSettings.PortName, true);
        }

        /// <summary>
        /// Checks the connection.
        /// </summary>
        /// <param name="sender">Sender's reference.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void CheckConnection_Click(object sender, RoutedEventArgs e)
        {
            ddvm.CheckConnection(EnterPrinterAddress.Text, true);
        }

        /// <summary>
        /// Handles the Checked event of the SearchPrinters control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void SearchPrinters_Click(object sender, RoutedEventArgs e)
        {
            // Wired to Checked, which can fire while InitializeComponent is still building the
            // tree, before SearchNetworkPrintersList is assigned. Discovery starts only when the
            // list is empty, so reselecting this option keeps earlier results.
            if (SearchNetworkPrintersList != null && SearchNetworkPrintersList.Items.Count == 0)
            {
                ddvm.BeginDiscovery();
            }
        }

        /// <summary>
        /// Called when the text of the EnterPrinterAddress field changes.
        /// </summary>
        /// <param name="sender">Sender's reference.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void EnterPrinterAddress_Changed(object sender, RoutedEventArgs e)
        {
            // Empty or whitespace-only input keeps CheckConn disabled.
            CheckConn.IsEnabled = !String.IsNullOrWhiteSpace(EnterPrinterAddress.Text);
        }

        /// <summary>
        /// Handles the Loaded event of the window control.
        /// </summary>
        /// <param name="sender">Sender's reference.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again whenever the control re-enters the visual tree, for example when
            // its tab is selected again. An empty list is only refreshed here, never searched.
            if (SearchNetworkPrintersList != null && (SearchNetworkPrintersList.Items.Count == 0))
            {
                SearchNetworkPrintersList.Items.Refresh();
            }
        }

        /// <summary>
        /// Keys the down.
        /// </summary>
        /// <param name="sender">Sender's reference.</param>
        /// <param name="e">KeyEvenetArgs</param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            var key = (e.SystemKey == Key.None) ? e.Key : e.SystemKey;

            if (key == Key.F1)
            {
                // The whole tab uses one help topic. The event is marked handled only when
                // something has focus.
                if (Keyboard.FocusedElement != null)
                {
                      HelpProvider.DisplayHTML(HelpHTML.IDH_DeviceDiscovery);
                      e.Handled = true;
                }
               
            }
        }

        /// <summary>
        /// Handles the KeyDown event of the EnterPrinterAddressTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs" /> instance containing the event data.</param>
        private void EnterPrinterAddressTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            var key = (e.SystemKey == Key.None) ? e.Key : e.SystemKey;
            // Calls the handler directly, so Enter checks the entered address whether or not
            // CheckConn is enabled.
            if (key == Key.Enter)
                CheckConnection_Click(this, new RoutedEventArgs());
        }

        /// <summary>
        /// Handles the Click event of the DiscoveryColumnDevice control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DiscoveryColumnDevice_Click(object sender, RoutedEventArgs e)
        {
            ddvm.SortByDevice();
        }

        /// <summary>
        /// Handles the Click event of the DiscoveryColumnPort control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DiscoveryColumnPort_Click(object sender, RoutedEventArgs e)
        {
            ddvm.SortByPort();
        }

        /// <summary>
        /// Handles the Click event of the DiscoveryColumnColor control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DiscoveryColumnColor_Click(object sender, RoutedEventArgs e)
        {
            ddvm.SortByColor();
        }

        /// <summary>
        /// Handles the SelectionChanged event of the SearchNetworkPrintersList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void SearchNetworkPrintersList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a single newly selected item updates the details. A deselection, with no added
            // items, leaves the display as it is.
            if (e.AddedItems.Count == 1)
            {
                var printer = e.AddedItems[0] as DiscoveredPrinters;
                if (printer != null)
                {
                    ddvm.UpdateInfoDisplay(printer, true);
                }
            }
        }

        /// <summary>
        /// Selects all text on a TextBox when it gains focus.
        /// </summary>
        /// <param name="sender">Sender's reference.</param>
        /// <param name="e">RoutedEventArgs</param>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting all on focus lets typing replace the previous address.
            var senderTextBox = sender as TextBox;
            if (senderTextBox != null)
            {
                senderTextBox.SelectAll();
            }
        }
 
    }
}
