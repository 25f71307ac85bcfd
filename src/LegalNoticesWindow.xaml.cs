using System.Windows;

namespace Jalrovik.Driver.DeviceSettingsApp
{
    /// <summary>
    /// Shows the legal notices; opened from the About window.
    /// </summary>
    public partial class LegalNoticesWindow : Window
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="e">The click that opened the window.</param>
        public LegalNoticesWindow(RoutedEventArgs e)
        {
            string parent = GlobalSettings.CurrentUICultureParentName;
            FlowDirection = (parent == "ar" || parent == "he") ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            InitializeComponent();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
