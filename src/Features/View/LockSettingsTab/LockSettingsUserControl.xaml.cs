using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.LockSettingsTab;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using System.Windows.Controls;
using System.Windows.Input;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.View.LockSettingsTab
{
    public partial class LockSettingsUserControl : UserControl
    {
        /// <summary>
        /// Shows nothing until the universal driver is configured: when IsUPD is set and
        /// IsUPDConfigured is not, the control skips InitializeComponent and DataContext, so it
        /// stays empty.
        /// </summary>
        public LockSettingsUserControl()
        {
            if (GlobalSettings.IsUPD && !GlobalSettings.IsUPDConfigured)
                return;
            InitializeComponent();
            DataContext = new LockViewModel();
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // With Alt held, WPF reports the key in SystemKey and sets Key to System, so SystemKey
            // is checked first.
            var key = e.SystemKey == Key.None ? e.Key : e.SystemKey;
            string lang = HelpProvider.lang;
            // F1 opens help only when some element has keyboard focus; marking the event handled
            // stops parent handlers from also reacting.
            if (key == Key.F1 && System.Windows.Input.Keyboard.FocusedElement != null)
            {
                HelpProvider.DisplayHTML(HelpHTML.IDH_LockSettings);
                e.Handled = true;
            }
        }
    }
}
