/*
 * Dialog for punch unit settings, owned by the main window and kept out of the taskbar. Its layout
 * direction follows the UI culture. Both buttons show the same notice before closing with a
 * result, and F1 opens the punch options help page.
 */
using System.Windows;
using System.Windows.Input;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using Jalrovik.Driver.DeviceSettingsApp.Properties;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.View.DeviceStatusTab
{
    /// <summary>
    /// Interaction logic for PunchUnitSettingsWindow.xaml
    /// </summary>
    public partial class PunchUnitSettingsWindow : Window
    {
        public PunchUnitSettingsWindow()
        {
            string uiCultureParentName = GlobalSettings.CurrentUICultureParentName;

            // Arabic and Hebrew parent cultures get right-to-left layout; every other culture gets
            // left-to-right.
            if (uiCultureParentName == "ar" || uiCultureParentName == "he")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
            }

            InitializeComponent();
            ShowInTaskbar = false;
            Owner = Application.Current.MainWindow;        
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(Jalrovik.Driver.DeviceSettingsApp.Properties.Resources.DeviceOptionsMsg, Jalrovik.Driver.DeviceSettingsApp.Properties.Resources.PunchUnitSettings);
            // Setting DialogResult closes a dialog shown with ShowDialog and hands true to the
            // caller; Cancel hands back false after the same notice.
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(Jalrovik.Driver.DeviceSettingsApp.Properties.Resources.DeviceOptionsMsg, Jalrovik.Driver.DeviceSettingsApp.Properties.Resources.PunchUnitSettings);
            this.DialogResult = false;
        }

        //enable F1 Help press Key event of title bar help button
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // For system keys such as Alt combinations, Key reads Key.System, so the real key
            // comes from SystemKey when that is set.
            Key key = (e.SystemKey == Key.None ? e.Key : e.SystemKey);
            if ((key == Key.F1) && (System.Windows.Input.Keyboard.FocusedElement != null))
            {
                HelpProvider.DisplayHTML(HelpHTML.IDH_SettingPunchOptions);
                e.Handled = true;
            }
        }
    }
}
