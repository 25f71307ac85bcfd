/*
 * Code-behind for the About dialog. The constructor picks the text direction from the UI culture,
 * builds the XAML, then hides the dialog from the taskbar and makes the main window its owner. On
 * load it sets the title and picks a splash image from the UPD and OEM flags and the printer name.
 * Button handlers close the dialog or open legal notices modally, and F1 opens help chosen by the
 * name of the focused element.
 */
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Jalrovik.Driver.DeviceSettingsApp
{
    /// <summary>
    /// About Window
    /// </summary>
    public partial class AboutWindow : Window
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AboutWindow()
        {
            string parent = GlobalSettings.CurrentUICultureParentName;
            // The parent culture drops the region, so "ar-SA" gives "ar" and "he-IL" gives "he",
            // and both get right-to-left layout.
            if (parent == "ar" || parent == "he")
                FlowDirection = FlowDirection.RightToLeft;
            else
                FlowDirection = FlowDirection.LeftToRight;

            InitializeComponent();

            ShowInTaskbar = false; // Do not show the Show in Task Bar from System Menu.
            // An owned window stays above its owner and is minimized along with it.
            Owner = Application.Current.MainWindow;
        }

        #endregion Constructors

        #region Event Handlers

        private void CloseButton_Click_1(object sender, RoutedEventArgs e)
        {
            // Queues Close on the dispatcher so it runs after the current click has finished being
            // processed.
            Dispatcher.BeginInvoke(new System.Action(() => Close()));
        }

        private void LegalNotices_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is owned by this window, and ShowDialog blocks until the user closes it.
            var win = new LegalNoticesWindow(e);
            win.Owner = this;
            win.ShowDialog();
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            Title = Properties.Resources.About;

            //IMAGE.SOURCE FOR KOC
            string kocAboutSource = "/Resources/Images/About/about_plain.png";

            // The UPD and OEM flags pick the image. A non-OEM printer whose name contains "PCL6"
            // (case-sensitive) gets the PCL6 image and any other name gets the XPS one. For
            // example, a UPD printer named "Office PCL6" gives about_UPD_PCL6.png.
            if (GlobalSettings.IsUPD)
            {
                if (GlobalSettings.IsOEM)
                {
                    kocAboutSource = "/Resources/Images/About/AboutOem_TA_UPD.png";
                }
                else
                {
                    kocAboutSource = (GlobalSettings.PrinterName.Contains("PCL6")) ? "/Resources/Images/About/about_UPD_PCL6.png" : "/Resources/Images/About/about_UPD_XPS.png";
                }
            }
            else
            {
                if (GlobalSettings.IsOEM)
                {
                    kocAboutSource = "/Resources/Images/About/AboutOem.png";
                }
                else
                {
                    kocAboutSource = (GlobalSettings.PrinterName.Contains("PCL6")) ? "/Resources/Images/About/about_plain_PCL6.png" : "/Resources/Images/About/about_plain_XPS.png";
                }
            }

            BitmapImage bmp = new BitmapImage();
            // UriSource can only be set between BeginInit and EndInit, and EndInit starts the
            // load.
            bmp.BeginInit();
            // The relative path is resolved against the application's own resources.
            bmp.UriSource = new System.Uri(kocAboutSource, System.UriKind.Relative);
            bmp.EndInit();
            this.AboutImageSplash.Source = bmp;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // When Alt is held, WPF reports Key.System and puts the real key in SystemKey, so this
            // reads F1 either way.
            if ((e.SystemKey == Key.None ? e.Key : e.SystemKey) == Key.F1)
            {
                IInputElement elem = Keyboard.FocusedElement;
                if (elem != null)
                {
                    FrameworkElement focusedElement = elem as FrameworkElement;
                    if (focusedElement != null)
                    {
                        switch (focusedElement.Name)
                        {
                            case "LegalButton":
                                HelpProvider.DisplayHTML(HelpHTML.IDH_LegalNotices);
                                break;
                            case "TelemetryButton":
                                HelpProvider.DisplayHTML(HelpHTML.IDH_ImproveSoftware);
                                break;
                            default:
                                HelpProvider.DisplayHTML(HelpHTML.IDH_Logo);
                                break;
                        }
                    }
                    // F1 is marked handled whenever an element has focus. When nothing is focused,
                    // it passes on and no help opens.
                    e.Handled = true;
                }
            }
        }

        #endregion Event Handlers
    }
}
