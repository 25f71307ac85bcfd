using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Jalrovik.Driver.DeviceSettingsApp.Data;
using Jalrovik.Driver.DeviceSettingsApp.Discovery;
using Jalrovik.Driver.DeviceSettingsApp.Discovery.Snmp;
using Jalrovik.Driver.DeviceSettingsApp.Features.Model;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using Jalrovik.Driver.DeviceSettingsApp.Properties;
using SnmpSharpNet;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.DeviceDiscoveryTab
{
    /// <summary>
    /// View model for the Device Discovery tab: finds supported printers with SNMP, shows one
    /// printer's information and sets the queue up for the printer chosen.
    /// </summary>
    public class DeviceDiscoveryViewModel : PrinterPropertiesViewModel
    {
        #region Members

        private static DeviceDiscoveryViewModel _Instance;

        private bool _IsBusyChecking;
        protected const string IsBusyCheckingProperty = "IsBusyChecking";

        private List<DiscoveredPrinters> _DiscoveredPrinterList = new List<DiscoveredPrinters>();
        protected const string DiscoveredPrinterListProperty = "DiscoveredPrinterList";

        private DiscoveredPrinters _SelectedPrinter;
        protected const string SelectedPrinterProperty = "SelectedPrinter";

        private string _PrinterNameText;
        protected const string PrinterNameTextProperty = "PrinterNameText";

        private string _RecentPrintText;
        protected const string RecentPrintTextProperty = "RecentPrintText";

        private string _SortColumn;
        private bool _SortAscending;

        #endregion

        #region Properties

        /// <summary>
        /// Created on first access and then shared by the tab and the Device Status tab.
        /// </summary>
        public static DeviceDiscoveryViewModel Instance => _Instance ??= new DeviceDiscoveryViewModel();

        /// <summary>
        /// True while printers are being asked.
        /// </summary>
        public bool IsBusyChecking
        {
            get { return _IsBusyChecking; }
            set
            {
                if (_IsBusyChecking == value)
                {
                    return;
                }
                _IsBusyChecking = value;
                RaisePropertyChanged(IsBusyCheckingProperty);
            }
        }

        /// <summary>
        /// The supported printers found.
        /// </summary>
        public List<DiscoveredPrinters> DiscoveredPrinterList
        {
            get { return _DiscoveredPrinterList; }
            set
            {
                _DiscoveredPrinterList = value;
                RaisePropertyChanged(DiscoveredPrinterListProperty);
            }
        }

        /// <summary>
        /// The printer whose information is shown.
        /// </summary>
        public DiscoveredPrinters SelectedPrinter
        {
            get { return _SelectedPrinter; }
            set
            {
                _SelectedPrinter = value;
                RaisePropertyChanged(SelectedPrinterProperty);
            }
        }

        /// <summary>
        /// The model name of the printer shown.
        /// </summary>
        public string PrinterNameText
        {
            get { return _PrinterNameText; }
            set
            {
                _PrinterNameText = value;
                RaisePropertyChanged(PrinterNameTextProperty);
            }
        }

        /// <summary>
        /// The printer the queue is set up for.
        /// </summary>
        public string RecentPrintText
        {
            get { return _RecentPrintText; }
            set
            {
                _RecentPrintText = value;
                RaisePropertyChanged(RecentPrintTextProperty);
            }
        }

        #endregion

        public DeviceDiscoveryViewModel()
        {
            if (!GlobalSettings.IsUPD)
                return;
            InitializeFromQpBag();
        }

        protected override ErrStatus InitializeFromQpBag()
        {
            string modelName = Convert.ToString(GetPropertyValue(nameof(PrinterPropertyFeature.ModelName)));
            RecentPrintText = string.IsNullOrWhiteSpace(modelName) ? GlobalSettings.PortName : modelName + " (" + GlobalSettings.PortName + ")";
            return ErrStatus.STATUS_OK;
        }

        #region Public Methods

        /// <summary>
        /// Asks every printer on the network, IPv4 then IPv6, with the queue's SNMP settings, and
        /// lists the supported ones that answer.
        /// </summary>
        public async void BeginDiscovery()
        {
            if (IsBusyChecking)
                return;
            IsBusyChecking = true;
            Device device = GetSearchDevice();
            var found = new List<DiscoveredPrinters>();
            Action<Dictionary<string, string>> addAnswer = answer =>
            {
                DiscoveredPrinters printer = ToDiscoveredPrinter(answer);
                if (printer != null && !found.Any(x => x.IPAddress == printer.IPAddress))
                {
                    found.Add(printer);
                }
            };
            await Task.Run(() =>
            {
                foreach (bool ipV6Discovery in new[] { false, true })
                {
                    if (device.SnmpVersion == SnmpVersion.Ver3)
                    {
                        SnmpManager.Instance.SendBroadcastV3(device.ReadOnlyUserName, device.ReadOnlyPassword, device.AuthenticationDigest,
                            device.PrivacyProtocol, Utility.OidList, ipV6Discovery, addAnswer);
                    }
                    else
                    {
                        SnmpManager.Instance.SendBroadcast(device.ReadCommunityName, Utility.OidList, ipV6Discovery, addAnswer);
                    }
                }
            });
            _SortColumn = null;
            DiscoveredPrinterList = found;
            IsBusyChecking = false;
        }

        /// <summary>
        /// Asks the queue's current port again and refreshes the information shown.
        /// </summary>
        public void BeginIpDiscovery(string address, bool showMessage)
        {
            ShowPrinterAt(address, showMessage, false);
        }

        /// <summary>
        /// Asks the printer at the address the user typed; a supported printer is shown and becomes
        /// the queue's printer.
        /// </summary>
        public void CheckConnection(string address, bool showMessage)
        {
            ShowPrinterAt(address, showMessage, true);
        }

        /// <summary>
        /// Shows the printer's information and, when setUp is true, makes it the printer the queue
        /// is set up for: on save its model goes to the queue's ModelName and its address becomes
        /// the queue's port.
        /// </summary>
        public void UpdateInfoDisplay(DiscoveredPrinters printer, bool setUp)
        {
            SelectedPrinter = printer;
            PrinterNameText = printer.DeviceName;
            if (setUp)
            {
                SetPropertyValue(nameof(PrinterPropertyFeature.ModelName), printer.DeviceName);
                GlobalSettings.PortName = printer.IPAddress;
                RecentPrintText = printer.DeviceName + " (" + printer.IPAddress + ")";
            }
        }

        /// <summary>
        /// True when this driver serves the model (its driver name is a row of ModelMap) and the
        /// IEEE 1284 device ID names this build's maker.
        /// </summary>
        public bool IsSupportedModel(string modelName, string printerInfo)
        {
            if (string.IsNullOrWhiteSpace(modelName) || string.IsNullOrWhiteSpace(printerInfo))
                return false;
            string driverName = modelName + " v4 KX (" + GlobalSettings.OutputType + ")";
            if (!GlobalSettings.IsOEM)
            {
                driverName = "Jalrovik " + driverName;
            }
            if (!ModelMap.ModelDpbGpdMap.Any(row => row != null && row[0] == driverName))
                return false;
            string maker = printerInfo.Split(';').Select(field => field.Split(new[] { ':' }, 2))
                .Where(pair => pair.Length == 2 && (pair[0].Trim() == "MFG" || pair[0].Trim() == "MANUFACTURER"))
                .Select(pair => pair[1].Trim()).FirstOrDefault();
            string[] makers = GlobalSettings.IsOEM ? new[] { "CALSANIA", "TA" } : new[] { "Jalrovik" };
            return maker != null && makers.Contains(maker, StringComparer.OrdinalIgnoreCase);
        }

        public void SortByDevice()
        {
            SortBy(nameof(DiscoveredPrinters.DeviceName), x => x.DeviceName);
        }

        public void SortByPort()
        {
            SortBy(nameof(DiscoveredPrinters.IPAddress), x => x.IPAddress);
        }

        public void SortByColor()
        {
            SortBy(nameof(DiscoveredPrinters.Color), x => x.Color);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The row for a printer's answer, or null when the model is not supported. Values the
        /// agent did not have are left blank.
        /// </summary>
        internal DiscoveredPrinters ToDiscoveredPrinter(Dictionary<string, string> answer)
        {
            Func<OID, string> value = oid =>
            {
                answer.TryGetValue(oid.Identifier, out string text);
                return (text == null || text == OID.OID_NotSupported.Identifier) ? "" : text;
            };
            if (!IsSupportedModel(value(OID.OID_ModelName), value(OID.OID_PrinterInfo)))
                return null;
            string address = value(OID.OID_IPAddress);
            bool isIPv6 = DiscoveryUtility.IsIPv6(address);
            if (isIPv6)
            {
                string globalAddress = DiscoveryUtility.ConvertOIDtoIPv6Address(value(OID.OID_IPv6Address));
                address = string.IsNullOrEmpty(globalAddress) ? address : globalAddress;
            }
            bool isColor = int.TryParse(value(OID.OID_Colorants), out int colorants) && colorants > 1;
            return new DiscoveredPrinters(address, value(OID.OID_HostName), value(OID.OID_ModelName), value(OID.OID_Contact),
                value(OID.OID_Location), value(OID.OID_SerialNumber), isIPv6 ? "IPv6" : "IPv4", value(OID.OID_Status),
                isColor ? Resources.Color : Resources.Monochrome);
        }

        /// <summary>
        /// The SNMP parameters of a search, from the queue's SNMP settings.
        /// </summary>
        private Device GetSearchDevice()
        {
            var device = new Device
            {
                SnmpVersion = Convert.ToString(GetPropertyValue(nameof(PrinterPropertyFeature.SnmpSetting))) == "v1v2" ? SnmpVersion.Ver2 : SnmpVersion.Ver3,
                ReadCommunityName = Convert.ToString(GetPropertyValue("Snmpv1v2ReadCommunityName")).Trim(),
                ReadOnlyUserName = Convert.ToString(GetPropertyValue("Snmpv3UserName")).Trim(),
                ReadOnlyPassword = Convert.ToString(GetPropertyValue("Snmpv3Password")).Trim()
            };
            switch (Convert.ToString(GetPropertyValue("Snmpv3Authentication")))
            {
                case "md5":
                    device.AuthenticationDigest = AuthenticationDigests.MD5;
                    break;
                case "sha1":
                    device.AuthenticationDigest = AuthenticationDigests.SHA1;
                    break;
                default:
                    device.AuthenticationDigest = AuthenticationDigests.None;
                    break;
            }
            switch (Convert.ToString(GetPropertyValue("Snmpv3Privacy")))
            {
                case "des":
                    device.PrivacyProtocol = PrivacyProtocols.DES;
                    break;
                case "aes":
                    device.PrivacyProtocol = PrivacyProtocols.AES128;
                    break;
                default:
                    device.PrivacyProtocol = PrivacyProtocols.None;
                    break;
            }
            return device;
        }

        /// <summary>
        /// Asks one printer, by address or host name, off the UI thread; gives its row, or null.
        /// </summary>
        private async Task<DiscoveredPrinters> AskPrinter(string address)
        {
            string ipAddress = (address ?? "").Trim();
            if (!KactConnect.IsValidIpAddress(ipAddress))
            {
                ipAddress = DiscoveryUtility.ConvertToIPv4Address(ipAddress);
            }
            if (string.IsNullOrEmpty(ipAddress))
                return null;
            Device device = GetSearchDevice();
            DiscoveredPrinters printer = null;
            IsBusyChecking = true;
            await Task.Run(() =>
            {
                Action<Dictionary<string, string>> keep = answer => printer = ToDiscoveredPrinter(answer);
                if (device.SnmpVersion == SnmpVersion.Ver3)
                {
                    SnmpManager.Instance.GetRequestV3_v2(ipAddress, device.ReadOnlyUserName, device.ReadOnlyPassword, device.AuthenticationDigest,
                        device.PrivacyProtocol, Utility.OidList, keep);
                }
                else
                {
                    SnmpManager.Instance.GetRequest_v2(ipAddress, device.ReadCommunityName, Utility.OidList, keep);
                }
            });
            IsBusyChecking = false;
            return printer;
        }

        /// <summary>
        /// Asks the printer at the address and shows it when it is supported; otherwise says so
        /// where showMessage asks for it.
        /// </summary>
        private async void ShowPrinterAt(string address, bool showMessage, bool setUp)
        {
            DiscoveredPrinters printer = await AskPrinter(address);
            if (printer != null)
            {
                UpdateInfoDisplay(printer, setUp);
            }
            else if (showMessage)
            {
                MessageBox.Show(Resources.PrinterNotFoundMsg, Resources.DeviceDiscovery);
            }
        }

        /// <summary>
        /// Sorts the rows by a column; a repeated click on the same column turns the order round.
        /// </summary>
        private void SortBy(string column, Func<DiscoveredPrinters, string> key)
        {
            _SortAscending = column != _SortColumn || !_SortAscending;
            _SortColumn = column;
            DiscoveredPrinterList = (_SortAscending ? DiscoveredPrinterList.OrderBy(key) : DiscoveredPrinterList.OrderByDescending(key)).ToList();
        }

        #endregion
    }
}
