/*
 * Builds the job e-mail notification panel only when global settings allow it and binds it to a
 * JobEmailViewModel; the print-complete checkbox turns the specific-address label black when
 * checked and gray when not, and F1 opens the matching help page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.GeneralTab;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.View.GeneralTab
{
    /// <summary>
    /// Interaction logic for JobEmailUserControl.xaml
    /// </summary>
    public partial class JobEmailUserControl : UserControl
    {
        public JobEmailUserControl()
        {
            // Returning before InitializeComponent leaves the control without loaded content or a
            // data context.
            if (GlobalSettings.IsPrintCompletedEmailSupported == false) return;
            if (GlobalSettings.IsUPD && !GlobalSettings.IsUPDConfigured) return;

            InitializeComponent();
            if (GlobalSettings.IsPrintSuspendEmailSupported)
            {
                NotifyPrintSuspendedCheckbox.Visibility = Visibility.Visible;
            }
            DataContext = new JobEmailViewModel();
            // Sets the starting colour after the view model is attached, since the
            // Checked/Unchecked handlers only react to later changes.
            UseSpecificEmailLabel.Foreground = PrintCompleteCheckbox.IsChecked == true ? Brushes.Black : Brushes.Gray;
        }

        private void PrintCompleteCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            UseSpecificEmailLabel.Foreground = Brushes.Black;
        }

        private void PrintCompleteCheckbox_Unchecked(object sender, RoutedEventArgs e)
        {
            UseSpecificEmailLabel.Foreground = Brushes.Gray;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // With Alt held, WPF reports Key.System and puts the real key in SystemKey.
            var key = (e.SystemKey == Key.None) ? e.Key : e.SystemKey;
            if (key == Key.F1 && Keyboard.FocusedElement != null)
            {
                HelpProvider.DisplayHTML(Helpers.HelpHTML.IDH_JobEmailNotification);
                e.Handled = true;
            }
        }
    }
}
