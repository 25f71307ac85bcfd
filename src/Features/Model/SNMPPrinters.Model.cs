/*
 * Holds one printer entry for a bindable list: a device, driver and port name plus an IsSelected
 * flag. Only IsSelected raises PropertyChanged, and only when its value actually changes; the
 * three name properties are plain auto-properties, so later edits to them are not announced to
 * bound views.
 */
using System.ComponentModel;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.Model
{
    public class SNMPPrinters : INotifyPropertyChanged
    {
        protected bool _IsSelected;
        public bool IsSelected
        {
            set
            {
                // Setting the same value again raises no event, so re-applying the current
                // selection does not notify listeners.
                if (this._IsSelected != value)
                {
                    this._IsSelected = value;
                    this.RaisePropertyChanged(IsSelectedProperty);
                }
            }
            get { return _IsSelected; }
        }
        public string DeviceName { get; set; }
        public string DriverName { get; set; }
        public string PortName { get; set; }
        /// <summary>
        /// The event carries this literal as its property name, so it has to match the IsSelected
        /// property name exactly for bindings to refresh.
        /// </summary>
        protected const string IsSelectedProperty = "IsSelected";
        public SNMPPrinters(bool isSelected, string deviceName, string driverName, string portName)
        {
            // This goes through the setter, but nothing can have subscribed yet, so construction
            // raises no event.
            this.IsSelected = isSelected;
            this.DeviceName = deviceName;
            this.DriverName = driverName;
            this.PortName = portName;
        }

        /// <summary>
        /// If PropertyChanged has no subscribers it is null, and the call is skipped.
        /// </summary>
        private void RaisePropertyChanged(string prop)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
