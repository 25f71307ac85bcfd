using System;
using System.Collections.Generic;
using System.Management.Automation;
using Jalrovik.Driver.DeviceSettingsApp.Discovery.Snmp;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{
    /// <summary>
    /// Helpers shared by the settings view models.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Outcome of an auto configuration.
        /// </summary>
        public enum AutoConfigStatus
        {
            AutoConfigSuccess,
            AutoConfigPrinterOffSnmpMismatch,
            AutoConfigIpMismatch,
            OtherError
        }

        /// <summary>
        /// The OIDs a printer is asked for: every OID of OID.cs but the labels.
        /// </summary>
        public static List<OID> OidList
        {
            get
            {
                return new List<OID>
                {
                    OID.OID_IPv6Address, OID.OID_HostName, OID.OID_ModelName, OID.OID_Colorants,
                    OID.OID_PagesPerMinute, OID.OID_SerialNumber, OID.OID_MacAddress, OID.OID_Contact,
                    OID.OID_Location, OID.OID_PrinterInfo, OID.OID_Status, OID.OID_SimplexDuplex,
                    OID.OID_DuplexLongEdge, OID.OID_DuplexShortEdge
                };
            }
        }

        /// <summary>
        /// Reads one property of the queue now, typed by its type; null when the queue lacks it.
        /// </summary>
        public static object LoadSpecificValue(string propertyName)
        {
            foreach (PSObject result in PrinterPropertiesViewModel.InvokePrinterProperty("Get-PrinterProperty", GlobalSettings.PrinterName, propertyName, null))
            {
                return ToTypedValue(Convert.ToString(result.Members["Type"].Value), result.Members["Value"].Value as string);
            }
            return null;
        }

        /// <summary>
        /// Joins two comma lists; either may be empty.
        /// </summary>
        public static string ConcatString(string first, string second)
        {
            if (string.IsNullOrWhiteSpace(first))
            {
                return second;
            }
            if (string.IsNullOrWhiteSpace(second))
            {
                return first;
            }
            return first + "," + second;
        }

        /// <summary>
        /// A queue property's text as the value of its type: Boolean as bool, Int32 as int, String
        /// as string.
        /// </summary>
        internal static object ToTypedValue(string type, string value)
        {
            switch (type)
            {
                case "Boolean":
                    return bool.TryParse(value, out bool flag) ? flag : value == "1";
                case "Int32":
                    return int.TryParse(value, out int number) ? number : 0;
                default:
                    return value;
            }
        }
    }
}
