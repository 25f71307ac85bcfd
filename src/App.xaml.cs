/*
 * Starts the settings app for one print queue: the queue name from the command line drives WMI and
 * registry lookups that fill GlobalSettings before the main window opens. Startup runs in a fixed
 * order: driver name, driver kind and output type, OEM flag, version, model data, port, queue
 * properties, then a second model-data read for a configured universal queue. Later steps read
 * values set by earlier ones, so reordering can leave them blank or wrong.
 */
using System;
using System.Globalization;
using System.Management;
using System.Windows;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using Microsoft.Win32;

namespace Jalrovik.Driver.DeviceSettingsApp
{
    /// <summary>
    /// The application. The driver starts it with the print queue's name as the first argument.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Fills GlobalSettings for the queue named on the command line, then opens the main window.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Without a queue name the app exits with code 1 and no window opens.
            if (e.Args.Length < 1)
            {
                Shutdown(1);
                return;
            }
            GlobalSettings.PrinterName = e.Args[0];
            GlobalSettings.CurrentUICultureParentName = CultureInfo.CurrentUICulture.Parent.Name;

            // GetDriverName reads GlobalSettings.PrinterName, so it must come after that is set.
            // An unknown queue gives "", which makes IsUPD false and OutputType "XPS".
            string driverName = GetDriverName();
            GlobalSettings.IsUPD = driverName.Contains("Universal Printing");
            GlobalSettings.OutputType = driverName.Contains("PCL6") ? "PCL6" : "XPS";
            if (!GlobalSettings.IsUPD)
            {
                GlobalSettings.PrinterModelName = driverName;
            }
            else
            {
                // DPBReader leaves IsOEM alone for the universal driver: the queue's maker, as the
                // spooler keeps it, tells an OEM queue ("CALSANIA/TA") from a Jalrovik one.
                GlobalSettings.IsOEM = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Print\Printers\"
                    + GlobalSettings.PrinterName + @"\PnPData", "Manufacturer", null) as string == "CALSANIA/TA";
            }
            GlobalSettings.DriverVersion = GetDriverVersion(driverName);
            DPBReader.Instance.GetDpbData(driverName);

            GlobalSettings.PortName = KactConnect.GetPrinterPort();
            // Filling the shared bag here means later GetPropertyValue calls use this load instead
            // of starting one.
            PrinterPropertiesViewModel.LoadPrinterProperties(PrinterPropertiesViewModel.LoadType.All);
            string modelName = KactConnect.GetUpdModelName();
            GlobalSettings.IsUPDConfigured = GlobalSettings.IsUPD && !string.IsNullOrWhiteSpace(modelName);
            if (GlobalSettings.IsUPDConfigured)
            {
                // With model "M" and XPS output this gives "M v4 KX (XPS)", with "Jalrovik " in
                // front unless the queue is OEM. That is the name the second GetDpbData call
                // reads.
                string updModelName = modelName + " v4 KX (" + GlobalSettings.OutputType + ")";
                DPBReader.Instance.GetDpbData(GlobalSettings.IsOEM ? updModelName : "Jalrovik " + updModelName);
            }
            GlobalSettings.IsKNMOn = Convert.ToBoolean(Utility.LoadSpecificValue(nameof(GlobalSettings.IsKNMOn)));
            GlobalSettings.IsKNMServerPort = Convert.ToBoolean(Utility.LoadSpecificValue(nameof(GlobalSettings.IsKNMServerPort)));
            GlobalSettings.KNMServerPortName = Convert.ToString(Utility.LoadSpecificValue(nameof(GlobalSettings.KNMServerPortName)));

            MainWindow = new DeviceSettingsWindow();
            MainWindow.Show();
        }

        /// <summary>
        /// The queue's driver name, from WMI.
        /// </summary>
        private static string GetDriverName()
        {
            string driverName = "";
            var query = new SelectQuery
            {
                QueryString = "SELECT * FROM Win32_Printer WHERE Name = '"
                              + GlobalSettings.PrinterName.Replace(@"\", @"\\").Replace("'", @"\'") + "'"
            };
            using (var searcher = new ManagementObjectSearcher(query))
            {
                // If several printers match, the last one's DriverName is kept; if none match, the
                // result stays "".
                foreach (ManagementObject printer in searcher.Get())
                {
                    driverName = printer.Properties["DriverName"].Value as string ?? "";
                }
            }
            return driverName;
        }

        /// <summary>
        /// The version the spooler keeps for a v4 driver, as "a.b.c.d".
        /// </summary>
        private static string GetDriverVersion(string driverName)
        {
            object version = Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Print\Environments\Windows x64\Drivers\Version-4\" + driverName,
                "DriverVersion", null);
            if (version is long packed)
            {
                return string.Format("{0}.{1}.{2}.{3}", (packed >> 48) & 0xFFFF, (packed >> 32) & 0xFFFF,
                    (packed >> 16) & 0xFFFF, packed & 0xFFFF);
            }
            // Any other value is returned as text, and a missing key or value gives "".
            return version?.ToString() ?? "";
        }
    }
}
