using Jalrovik.Driver.DeviceSettingsApp.Helpers;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel
{
    /// <summary>
    /// The ViewModel used in the PrinterPropertiesTab.xaml for binding the UI controls
    /// </summary>
    public class PrinterPropertiesTabViewModel : PrinterPropertiesViewModel
    {
        /// <summary>
        /// This Method initializes PrinterPropertiesTabViewModel constructor
        /// </summary>
        public PrinterPropertiesTabViewModel()
        {
        }

        /// <summary>
        /// InitializeFromQpBag - Method to initialize ViewModel properties from
        /// the QPBag information
        /// </summary>
        protected override ErrStatus InitializeFromQpBag()
        {
            // Nothing to load from the QPBag for this tab, so initialization always reports
            // success.
            return ErrStatus.STATUS_OK;
        }
    }
}
