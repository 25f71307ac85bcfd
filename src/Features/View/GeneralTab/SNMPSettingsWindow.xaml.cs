/*
 * Hosts the SNMP settings dialog over the given NetworkViewModel, owned by the application's main
 * window. Once loaded, it asks the view model to fill in the other models. OK sets DialogResult to
 * true, which closes the dialog and makes ShowDialog return true. F1 opens the SNMP help page.
 */
using System.Windows;
using System.Windows.Input;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.GeneralTab;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.View.GeneralTab
{
    /// <summary>
    /// The SNMP settings of the queue, and the other printers they may be copied to.
    /// </summary>
    public partial class SNMPSettingsWindow : Window
    {
        private readonly NetworkViewModel _NetworkViewModel;

        public SNMPSettingsWindow(NetworkViewModel networkViewModel)
        {
            _NetworkViewModel = networkViewModel;
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _NetworkViewModel.LoadOtherModels();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // With Alt held, Key reads System and the real key sits in SystemKey, so F1 is found
            // either way.
            var key = (e.SystemKey == Key.None) ? e.Key : e.SystemKey;
            if (key == Key.F1)
            {
                HelpProvider.DisplayHTML(HelpHTML.IDH_SnmpSettings);
                // Marking the event handled stops the key from routing any further.
                e.Handled = true;
            }
        }
    }
}
