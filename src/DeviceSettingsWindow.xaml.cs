using System.Windows;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel;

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
            PrinterPropertiesViewModel.SavePrinterProperties(PrinterPropertiesViewModel.SaveType.All, null);
            Close();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
