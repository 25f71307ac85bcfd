/*
 * Builds the main settings window: it picks the layout direction from the UI culture and titles
 * itself with the queue name. OK writes every changed queue property back to this queue and then
 * closes the window. For the universal driver, OK also makes GlobalSettings.PortName the queue's
 * port when it differs from the current one, passing the SNMP v1/v2 read community along.
 */
using System;
using System.Windows;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;

namespace Jalrovik.Driver.DeviceSettingsApp
{
    /// <summary>
    /// The main window: a tab for each group of device settings of the queue.
    /// </summary>
    public partial class DeviceSettingsWindow : Window
    {
        public DeviceSettingsWindow()
        {
            string parent = GlobalSettings.CurrentUICultureParentName;
            // Arabic or Hebrew parent cultures get right-to-left layout; for example, "he" gives
            // RightToLeft and "en" gives LeftToRight.
            FlowDirection = (parent == "ar" || parent == "he") ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            InitializeComponent();
            Title = Properties.Resources.DeviceSettings + " - " + GlobalSettings.PrinterName;
        }

        private void AboutButton_Click(object sender, RoutedEventArgs e)
        {
            new AboutWindow().ShowDialog();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // With a null printer list, the changed properties go to this queue only.
            PrinterPropertiesViewModel.SavePrinterProperties(PrinterPropertiesViewModel.SaveType.All, null);
            // A printer chosen on the Device Discovery tab becomes the queue's port.
            if (GlobalSettings.IsUPD && GlobalSettings.PortName != KactConnect.GetPrinterPort())
            {
                KactConnect.SetPrinterPort(GlobalSettings.PortName, Convert.ToString(PrinterPropertiesViewModel.GetPropertyValue("Snmpv1v2ReadCommunityName")));
            }
            Close();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
