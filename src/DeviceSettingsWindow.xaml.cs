using System.Windows;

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

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
