using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.GeneralTab;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.View.GeneralTab
{
    /// <summary>
    /// Interaction logic for NetworkSettingsUserControl.xaml
    /// </summary>
    public partial class NetworkSettingsUserControl : UserControl
    {
        public NetworkViewModel networkViewModel;

        public NetworkSettingsUserControl()
        {
            // Outside UPD the control is left uninitialized and networkViewModel stays null.
            if (!GlobalSettings.IsUPD) return;
            
            InitializeComponent();
            networkViewModel = new NetworkViewModel();
            DataContext = networkViewModel;
        }

        private void SNMPSettings_Click(object sender, RoutedEventArgs e)
        {         
            // SNMP values are reloaded before each dialog opens, so edits cancelled in an earlier
            // dialog do not carry over.
            networkViewModel.InitializeSNMP(true);                

            SNMPSettingsWindow snmp = new SNMPSettingsWindow(networkViewModel)
            {
                DataContext = this.DataContext,
            };            
            // ShowDialog returns null or false on cancel; settings are saved only on an explicit
            // true. Otherwise the bag takes the queue's values again, so that the main window's OK
            // does not save the cancelled edits.
            if (snmp.ShowDialog() == true)
            {
                networkViewModel.SaveSNMPSettings();
            }   
            else
            {
                networkViewModel.InitializeSNMP(true);
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt combinations report the key in SystemKey rather than Key.
            var key = (e.SystemKey == Key.None) ? e.Key : e.SystemKey;
            if (key == Key.F1 && Keyboard.FocusedElement != null)
            {
                HelpProvider.DisplayHTML(Helpers.HelpHTML.IDH_SnmpSettings);
                e.Handled = true;
            }
        }
    }
}
