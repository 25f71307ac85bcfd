using System.Windows;
using System.Windows.Input;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.View.LockSettingsTab
{
    /// <summary>
    /// Asks for the lock password before the locks are removed.
    /// </summary>
    public partial class UnlockPasswordWindow : Window
    {
        /// <summary>
        /// The password typed, once OK closed the dialog.
        /// </summary>
        public string UnlockPasswordString { get; private set; }

        public UnlockPasswordWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            UnlockPasswordString = UnlockPassword.Password;
            DialogResult = true;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            var key = (e.SystemKey == Key.None) ? e.Key : e.SystemKey;
            if (key == Key.F1)
            {
                HelpProvider.DisplayHTML(HelpHTML.IDH_LockSettings);
                e.Handled = true;
            }
        }
    }
}
