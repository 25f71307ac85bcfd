/*
 * Models one printer listed for selection. Its device, driver and port names are plain properties,
 * and an IsSelected flag notifies bindings when toggled.
 */
using System.ComponentModel;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.Model
{
    public class SnmpPrinters : INotifyPropertyChanged
    {
        protected bool _IsSelected;
        protected const string IsSelectedProperty = "IsSelected";

        

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                // Returning on an unchanged value keeps a re-select of an already selected row
                // from raising a duplicate event.
                if (_IsSelected == value)
                {
                    return;
                }

                _IsSelected = value;
                this.RaisePropertyChanged(IsSelectedProperty);
            }
        }

        public string DeviceName { get; set; }

        public string DriverName { get; set; }
        public string PortName { get; set; }
        

        public SnmpPrinters(bool isSelected, string deviceName, string driverName, string portName)
        {
            // No handler can be attached yet, so this assignment only stores the flag.
            IsSelected = isSelected;
            DeviceName = deviceName;
            DriverName = driverName;
            PortName = portName;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string prop)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
    }
}
