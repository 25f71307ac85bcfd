/*
 * Holds the descriptive fields of one printer found on the network as plain auto-properties filled
 * by the constructor. None of these properties raise PropertyChanged, so a bound view is not told
 * of later assignments.
 */
using System;
using System.ComponentModel;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.Model
{
    public class DiscoveredPrinters : INotifyPropertyChanged
    {
        public string IPAddress { get; set; }
        /// <summary>
        /// The constructor neither takes nor sets this value, so it stays null until it is assigned
        /// directly.
        /// </summary>
        public string IPv4Address { get; set; }
        public string HostName { get; set; }
        public string DeviceName { get; set; }
        public string Contact { get; set; }
        public string Location { get; set; }
        public string SerialNo { get; set; }
        public string Type { get; set; }
        public string DeviceStatus { get; set; }
        public string Color { get; set; }
        

        public DiscoveredPrinters(string ipAddress, string hostName, string deviceName, string contact, string location, string serialNo, string type, string deviceStatus, string color)
        {
            IPAddress = ipAddress;
            HostName = hostName;
            DeviceName = deviceName;
            Contact = contact;
            Location = location;
            SerialNo = serialNo;
            Type = type;
            DeviceStatus = deviceStatus;
            Color = color;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Checks for subscribers first, because invoking a null event delegate would throw.
        /// </summary>
        private void RaisePropertyChanged(String prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
    }
}
