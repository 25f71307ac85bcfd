/*
 * Code-behind for the lock settings tab. The constructor creates a LockViewModel as DataContext
 * and shows or hides two checkboxes. The password button opens the lock or unlock dialog depending
 * on whether a password is set, and F1 opens the matching help page.
 */
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.LockSettingsTab;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using System.Windows.Controls;
using System.Windows.Input;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.View.LockSettingsTab
{
    public partial class LockSettingsUserControl : UserControl
    {
        public LockSettingsUserControl()
        {
            // When IsUPD is set but IsUPDConfigured is not, the constructor returns before
            // InitializeComponent, so no content loads and DataContext stays unassigned.
            if (GlobalSettings.IsUPD && !GlobalSettings.IsUPDConfigured)
                return;
            InitializeComponent();
            var viewModel = new LockViewModel();
            DataContext = viewModel;
            LockBWModeCheckbox.Visibility = GlobalSettings.IsColor ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            LockJobTabCheckbox.Visibility = viewModel.IsJobAvailable() ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Sets the lock password, or removes it when one is set.
        /// </summary>
        private void LockPasswordButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = (LockViewModel)DataContext;
            if (viewModel.LockPassword)
                viewModel.ShowUnlockPasswordDialog(null);
            else
                viewModel.ShowLockPasswordDialog();
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // When Alt is held, WPF reports Key as System and puts the real key in SystemKey, so
            // SystemKey wins unless it is None.
            var key = e.SystemKey == Key.None ? e.Key : e.SystemKey;
            if (key == Key.F1 && System.Windows.Input.Keyboard.FocusedElement != null)
            {
                HelpProvider.DisplayHTML(HelpHTML.IDH_LockSettings);
                // Marking the event handled stops it from bubbling further.
                e.Handled = true;
            }
        }
    }
}
