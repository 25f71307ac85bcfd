using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management.Automation;
using Jalrovik.Driver.DeviceSettingsApp.Features.Model;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel
{
    /// <summary>
    /// Base of the settings view models: holds the print queue's properties (the QP bag), one bag
    /// for the whole application, read from the queue on first use and written back by group.
    /// </summary>
    public abstract class PrinterPropertiesViewModel : ViewModelBase
    {
        #region Enumerations

        /// <summary>
        /// Groups of queue properties that are read again from the queue.
        /// </summary>
        public enum LoadType
        {
            /// <summary>Every property of the queue.</summary>
            All,
            /// <summary>The SNMP settings.</summary>
            SNMP,
            /// <summary>The device options the configuration tool writes.</summary>
            Options
        }

        /// <summary>
        /// Groups of queue properties that are written back to the queue.
        /// </summary>
        public enum SaveType
        {
            /// <summary>Every changed property.</summary>
            All,
            /// <summary>The SNMP settings.</summary>
            SNMP,
            /// <summary>The lock password.</summary>
            LockPassword
        }

        #endregion

        #region Members

        private static readonly Dictionary<Enum, string[]> _PropertyGroups = new Dictionary<Enum, string[]>
        {
            { LoadType.SNMP, SnmpPropertyNames() },
            { SaveType.SNMP, SnmpPropertyNames() },
            { LoadType.Options, new[] { "Options", "DeviceOptions", "ExternalStorage", "PunchCount", "MemorySize", "HDDSize", "RAMSize", "RDiskSize", nameof(PrinterPropertyFeature.ModelName) } },
            { SaveType.LockPassword, new[] { "LockPassword", "LockPasswordString" } }
        };

        private static List<PrinterProperties> _QpBag;

        /// <summary>
        /// The queue's properties, read on first use.
        /// </summary>
        private static List<PrinterProperties> QpBag
        {
            get
            {
                if (_QpBag == null)
                {
                    LoadPrinterProperties(LoadType.All);
                }
                return _QpBag;
            }
        }

        #endregion

        /// <summary>
        /// Initialize the view model's properties from the QP bag.
        /// </summary>
        protected abstract ErrStatus InitializeFromQpBag();

        #region Public Methods

        /// <summary>
        /// The property's value typed by its type (bool, int or string), or null when the queue
        /// has no such property.
        /// </summary>
        public static object GetPropertyValue(string propertyName)
        {
            PrinterProperties property = QpBag.Find(x => x.PrinterPropertyName == propertyName);
            if (property == null)
            {
                return null;
            }
            switch (property.PrinterPropertyType)
            {
                case "Boolean":
                    return property.PrinterPropertyBoolValue;
                case "Int32":
                    return property.PrinterPropertyIntValue;
                default:
                    return property.PrinterPropertyStrValue;
            }
        }

        /// <summary>
        /// Changes the property's value in the bag; the queue gets it when the bag is saved.
        /// </summary>
        public static void SetPropertyValue(string propertyName, object value)
        {
            PrinterProperties property = QpBag.Find(x => x.PrinterPropertyName == propertyName);
            if (property != null)
            {
                SetValue(property, value);
            }
        }

        /// <summary>
        /// Reads a group of properties from the queue into the bag.
        /// </summary>
        public static void LoadPrinterProperties(LoadType loadType)
        {
            List<PrinterProperties> bag = (loadType == LoadType.All || _QpBag == null) ? new List<PrinterProperties>() : _QpBag;
            foreach (PSObject result in InvokePrinterProperty("Get-PrinterProperty", GlobalSettings.PrinterName, null, null))
            {
                string name = result.Members["PropertyName"].Value as string;
                if (loadType != LoadType.All && !_PropertyGroups[loadType].Contains(name))
                {
                    continue;
                }
                string type = Convert.ToString(result.Members["Type"].Value);
                PrinterProperties property = bag.Find(x => x.PrinterPropertyName == name);
                if (property == null)
                {
                    property = new PrinterProperties(name, type, false, null, 0);
                    bag.Add(property);
                }
                property.PrinterPropertyType = type;
                SetValue(property, Utility.ToTypedValue(type, result.Members["Value"].Value as string));
                property.PrinterPropertyBoolValueOrig = property.PrinterPropertyBoolValue;
                property.PrinterPropertyIntValueOrig = property.PrinterPropertyIntValue;
                property.PrinterPropertyStrValueOrig = property.PrinterPropertyStrValue;
            }
            _QpBag = bag;
        }

        /// <summary>
        /// Writes a group's changed properties to the queue. The SNMP settings go to each selected
        /// printer of the list (or to this queue without a list).
        /// </summary>
        public static void SavePrinterProperties(SaveType saveType, List<SnmpPrinters> printers)
        {
            List<string> targets = (saveType == SaveType.SNMP && printers != null)
                ? printers.Where(x => x.IsSelected).Select(x => x.DeviceName).ToList()
                : new List<string> { GlobalSettings.PrinterName };
            foreach (PrinterProperties property in QpBag)
            {
                if (saveType != SaveType.All && !_PropertyGroups[saveType].Contains(property.PrinterPropertyName))
                {
                    continue;
                }
                bool changed = property.PrinterPropertyBoolValue != property.PrinterPropertyBoolValueOrig
                    || property.PrinterPropertyIntValue != property.PrinterPropertyIntValueOrig
                    || property.PrinterPropertyStrValue != property.PrinterPropertyStrValueOrig;
                // Other printers get the whole group; this queue gets what changed.
                foreach (string printer in targets)
                {
                    if (changed || printer != GlobalSettings.PrinterName)
                    {
                        string text = GetPropertyValue(property.PrinterPropertyName)?.ToString();
                        InvokePrinterProperty("Set-PrinterProperty", printer, property.PrinterPropertyName, text);
                    }
                }
                if (targets.Contains(GlobalSettings.PrinterName))
                {
                    property.PrinterPropertyBoolValueOrig = property.PrinterPropertyBoolValue;
                    property.PrinterPropertyIntValueOrig = property.PrinterPropertyIntValue;
                    property.PrinterPropertyStrValueOrig = property.PrinterPropertyStrValue;
                }
            }
        }

        #endregion

        #region Private Methods

        private static string[] SnmpPropertyNames()
        {
            return new[] { nameof(PrinterPropertyFeature.SnmpSetting), "Snmpv1v2ReadCommunityName", "Snmpv1v2WriteCommunityName",
                "Snmpv3UserName", "Snmpv3Password", "Snmpv3Authentication", "Snmpv3Privacy" };
        }

        private static void SetValue(PrinterProperties property, object value)
        {
            switch (property.PrinterPropertyType)
            {
                case "Boolean":
                    property.PrinterPropertyBoolValue = Convert.ToBoolean(value);
                    break;
                case "Int32":
                    property.PrinterPropertyIntValue = Convert.ToInt32(value);
                    break;
                default:
                    property.PrinterPropertyStrValue = Convert.ToString(value);
                    break;
            }
        }

        /// <summary>
        /// Runs a PrintManagement cmdlet for one printer; null arguments are left out.
        /// </summary>
        internal static Collection<PSObject> InvokePrinterProperty(string command, string printerName, string propertyName, string value)
        {
            using (PowerShell ps = PowerShell.Create())
            {
                ps.AddCommand(command);
                ps.AddParameter("PrinterName", printerName);
                if (propertyName != null)
                {
                    ps.AddParameter("PropertyName", propertyName);
                }
                if (value != null)
                {
                    ps.AddParameter("Value", value);
                }
                return ps.Invoke();
            }
        }

        #endregion
    }

    /// <summary>
    /// Names of queue properties that the code names through this enum.
    /// </summary>
    public enum PrinterPropertyFeature
    {
        ModelName,
        SnmpSetting
    }
}
