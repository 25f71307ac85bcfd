using System.Windows;
using System.Windows.Input;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.View.LockSettingsTab
{
    /// <summary>
    /// Asks for a new lock password, typed twice.
    /// </summary>
    public partial class PasswordSettingsWindow : Window
    {
        /// <summary>
        /// The password typed, once OK closed the dialog.
        /// </summary>
        public string LockPasswordString { get; private set; }

        public PasswordSettingsWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Both boxes must hold the same password, and it must not be blank.
            if (string.IsNullOrWhiteSpace(LockPassword.Password) || LockPassword.Password != ConfirmPassword.Password)
            {
                MessageBox.Show(this, Properties.Resources.PasswordMismatchMsg, Title);
                return;
            }
            LockPasswordString = LockPassword.Password;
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
