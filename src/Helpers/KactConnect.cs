using Jalrovik.Driver.DeviceSettingsApp.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Management.Automation;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{
    /// <summary>
    /// Helper class for kact(Jalrovik Advanced Configuration Tool)
    /// </summary>
    public class KactConnect
    {
        /// <summary>
        /// Values are combined as flags in DesiredAccess; PrinterAllAccess is the sum of
        /// StandardRightsRequired, PrinterAdmin and PrinterUse.
        /// </summary>
        private enum PrinterAccess
        {
            /// <summary>
            /// The ServerAdmin group access right.
            /// </summary>
            ServerAdmin = 1,

            ServerEnum = 2,

            /// <summary>
            /// The PrinterAdmin group access right.
            /// </summary>
            PrinterAdmin = 4,

            // The members of this group can print to the printer hosted by the print server.

            PrinterUse = 8,

            /// <summary>
            /// The JobAdmin group access right.
            /// </summary>
            JobAdmin = 16,

            /// <summary>
            /// The JobRead group access right.
            /// </summary>
            JobRead = 32,

            /// <summary>
            /// The standard rights required group access right.
            /// </summary>
            StandardRightsRequired = 983040,

            /// <summary>
            /// The PrinterAllAccess group access right.
            /// </summary>
            PrinterAllAccess = StandardRightsRequired + PrinterAdmin + PrinterUse,
        }

        /// <summary>
        /// The PrinterDefautls structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class PrinterDefaults
        {
            /// <summary>
            /// Field order and types must stay as they are, because the class is marshalled by
            /// sequential layout into the native defaults structure.
            /// </summary>
            public PrinterAccess DesiredAccess;
            public string pDatatype;
            public IntPtr pDevMode;
        }

        /// <summary>
        /// These sizes are character counts for the fixed-length string fields of PortData, so
        /// changing one shifts every later field in the native layout.
        /// </summary>
        private const int MaxPortnameLen = 64;

        private const int MaxNetworknameLen = 49;

        private const int MaxSnmpCommunityStrLen = 33;

        private const int MaxQueuenameLen = 33;

        private const int MaxIpaddrStrLen = 16;

        /// <summary>
        /// Keeps the offsets of dwPortNumber and the SNMP fields after it where the port monitor
        /// expects them.
        /// </summary>
        private const int ReservedByteArraySize = 540;

        /// <summary>
        /// The <c>PORT_DATA_1</c> structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct PortData
        {
            /// <summary>
            /// The field order and fixed sizes here define the byte layout passed to XcvData;
            /// unused private fields still take up their space in it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxPortnameLen)]
            public string sztPortName;

            public uint dwVersion;

            public uint dwProtocol;

            public uint cbSize;

            public uint dwReserved;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxNetworknameLen)]
            public string sztHostAddress;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxSnmpCommunityStrLen)]
            public string sztSNMPCommunity;

            private readonly uint dwDoubleSpool;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxQueuenameLen)]
            private readonly string sztQueue;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxIpaddrStrLen)]
            public string sztIPAddress;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ReservedByteArraySize)]
            private readonly byte[] Reserved;

            public uint dwPortNumber;

            public uint dwSNMPEnabled;

            public uint dwSNMPDevIndex;
        }

        /// <summary>
        /// The XcvData function directly sends a control code to an installed print processor, a language monitor, or a port monitor.
        /// </summary>
        /// <param name="hXcv">Specifies the printer, print processor, or monitor object.</param>
        /// <param name="pszDataName">Pointer to a <c>null</c>-terminated Unicode string that specifies the name of the object to receive the control code command.</param>
        /// <param name="pInputData">Pointer to the control code-specific input data.</param>
        /// <param name="cbInputData">Specifies the number of bytes of control code-specific input data.</param>
        /// <param name="pOutputData">Pointer to the buffer that receives any output data.</param>
        /// <param name="cbOutputData">Specifies the size, in bytes, of the buffer pointed to by <paramref name="pOutputData"/>.</param>
        /// <param name="pcbOutputNeeded">Pointer to a variable that receives the number of bytes that the function returns in the buffer pointed to by <paramref name="pOutputData"/>.</param>
        /// <param name="pwdStatus">Contains the control code-specific return value from the function, or <c>null</c> if the control code does not require one.</param>
        [DllImport("winspool.drv", EntryPoint = "XcvDataW", SetLastError = true)]
        private static extern bool XcvData(IntPtr hXcv,
          [MarshalAs(UnmanagedType.LPWStr)] string pszDataName,
          IntPtr pInputData, uint cbInputData,
          IntPtr pOutputData, uint cbOutputData,
          out uint pcbOutputNeeded,
          out uint pwdStatus);

        /// <summary>
        /// Retrieves a handle that identifies a specified printer, print server, <see cref="T:System.Printing.PrintQueue"/> object or print job, with optional access permissions.
        /// </summary>
        /// <param name="pPrinterName">Pointer to a <c>null</c>-terminate string that specifies the name of the printer, print server, <see cref="T:System.Printing.PrintQueue"/> object or print job about which to retrieve information.</param>
        /// <param name="phPrinter">Pointer to a variable to receive the handle identifying the specified printer, print server, <see cref="T:System.Printing.PrintQueue"/> object or print job.</param>
        /// <param name="pDefault">Pointer to a <see cref="PrinterDefaults"/> structure that specifies the default <c>datatype</c>, device mode, and access rights for a printer, print server, <see cref="T:System.Printing.PrintQueue"/> object or print job.</param>
        /// <returns>Nonzero indicating success or zero indicating failure.</returns>
        [DllImport("winspool.drv", EntryPoint = "OpenPrinterA", SetLastError = true)]
        private static extern int OpenPrinter(string pPrinterName, ref IntPtr phPrinter, PrinterDefaults pDefault);

        /// <summary>
        /// Closes the specified printer,, <see cref="T:System.Printing.PrintQueue"/> object or print job object.
        /// </summary>
        /// <param name="hPrinter">Identifies the printer, <see cref="T:System.Printing.PrintQueue"/> object or print job object to close.</param>
        [DllImport("winspool.drv")]
        private static extern int ClosePrinter(IntPtr hPrinter);

        /// <summary>
        /// Add a Standard TCP/IP port.
        /// </summary>
        /// <param name="portName">Port name.</param>
        /// <returns>The Win32 error when the port monitor cannot be opened or the AddPort call fails, otherwise the status of the AddPort call.</returns>
        public static int AddLocalPort(string portName)
        {
            // Init printer default parameters. These are then used to call the OpenPrinter function
            var defaults = new PrinterDefaults
            {
                pDatatype = null,
                pDevMode = IntPtr.Zero, // We are not interested in using these.
                DesiredAccess = PrinterAccess.ServerAdmin // We need admin access.
            };

            // Filled in by OpenPrinter and must be passed to ClosePrinter once it has been opened.
            var phPrinter = IntPtr.Zero;

            // Open printer server
            var result = OpenPrinter(@",XcvMonitor Standard TCP/IP Port", ref phPrinter, defaults);
            // A zero return means no handle was opened, so the Win32 error is returned instead of
            // a status and nothing is closed.
            if (result == 0)
            {
                return Marshal.GetLastWin32Error();
            }

            var portData = new PortData
            {
                dwVersion = 1,
                dwProtocol = 1, // RAW
                dwPortNumber = 9100,
                dwReserved = 0, // must be 0
                sztPortName = portName,
                sztHostAddress = portName,
                sztIPAddress = portName,
                sztSNMPCommunity = "public",
                dwSNMPEnabled = 1, // SNMP enable
                dwSNMPDevIndex = 1
            };
            // cbSize must hold the marshalled size of the whole structure, so it is set from
            // Marshal.SizeOf before the copy into unmanaged memory.
            var dwPortDataSize = (uint)Marshal.SizeOf(portData);
            portData.cbSize = dwPortDataSize;
            var portDataPointer = Marshal.AllocHGlobal((int)dwPortDataSize);
            Marshal.StructureToPtr(portData, portDataPointer, true);

            // A failed call gives its Win32 error in place of the control-code status; 0 reports
            // success.
            if (!XcvData(phPrinter, @"AddPort", portDataPointer, dwPortDataSize, IntPtr.Zero, 0, out _, out var status))
            {
                status = (uint)Marshal.GetLastWin32Error();
            }
            ClosePrinter(phPrinter);
            // The unmanaged buffer is freed only after XcvData has returned, because the native
            // call reads from it.
            Marshal.FreeHGlobal(portDataPointer);
            return (int)status;
        }

        /// <summary>
        /// Gets the selected printer's port name
        /// </summary>
        /// <returns>The host address of the selected printer's TCP/IP port.</returns>
        public static string GetPrinterPort()
        {
            // Left empty when no printer matches, and in that case no TCP/IP port name will be
            // equal to it.
            var portName = "";
            var ms = new ManagementScope(ManagementPath.DefaultPath);
            ms.Connect();

            // Backslashes and quotes are escaped so that a printer name such as a "\\server\queue"
            // share stays a valid WQL string literal.
            var query = new SelectQuery
            {
                QueryString = "SELECT * FROM Win32_Printer WHERE Name = '"
                              + GlobalSettings.PrinterName.Replace(@"\", @"\\").Replace("'", @"\'") + "'"
            };
            using (var searcher = new ManagementObjectSearcher(ms, query))
            {
                // If several printers match, the last one wins.
                foreach (ManagementObject printer in searcher.Get())
                {
                    portName = printer.Properties["PortName"].Value as string;
                }
            }
            var portIp = "";
            var opt = new ConnectionOptions { EnablePrivileges = true };
            var scope = new ManagementScope(@"root\CIMV2", opt);
            scope.Connect();
            var query2 = new SelectQuery { QueryString = "SELECT * FROM Win32_TCPIPPrinterPort" };
            using (var searcher = new ManagementObjectSearcher(scope, query2))
            {
                foreach (ManagementObject printer in searcher.Get())
                {
                    // Ports are compared by name, and the host address of the matching port is
                    // returned; the result is empty for non-TCP/IP ports.
                    if (portName.Equals(printer.Properties["Name"].Value as string))
                    {
                        portIp = printer.Properties["HostAddress"].Value as string;
                    }
                }
            }
            return portIp;
        }

        /// <summary>
        /// Creates or updates a Win32_TCPIPPrinterPort that has the same name and host address,
        /// using RAW on port 9100.
        /// </summary>
        public static void CreateNewPort(string portName, string readCommunityName = " ")
        {
            try
            {
                var connectOptions = new ConnectionOptions
                {
                    EnablePrivileges = true,
                    Impersonation = ImpersonationLevel.Impersonate
                };
                var managementScope = new ManagementScope(@"root\CIMV2", connectOptions);
                managementScope.Connect();
                var managementPath = new ManagementPath("Win32_TCPIPPrinterPort");
                var managementClass = new ManagementClass(managementScope, managementPath, null);
                var managementObject = managementClass.CreateInstance();
                // The default argument is a single space, which counts as blank here and is
                // replaced by "public".
                if (string.IsNullOrWhiteSpace(readCommunityName))
                {
                    readCommunityName = "public";
                }
                if (managementObject != null)
                {
                    managementObject["Name"] = portName;
                    managementObject["HostAddress"] = portName;
                    managementObject["PortNumber"] = 9100;
                    managementObject["Protocol"] = 1;
                    managementObject["SNMPCommunity"] = readCommunityName;
                    managementObject["SNMPEnabled"] = true;
                    managementObject["SNMPDevIndex"] = 1;
                    // UpdateOrCreate overwrites an existing port with the same name rather than
                    // failing.
                    managementObject.Put(new PutOptions { Type = PutType.UpdateOrCreate });
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Change the Port of the selected printer
        /// </summary>
        /// <param name="portName">Port name.</param>
        /// <param name="readCommunityName">Community name.</param>
        public static void SetPrinterPort(string portName, string readCommunityName = " ")
        {
            var opt = new ConnectionOptions
            {
                EnablePrivileges = true,
                Impersonation = ImpersonationLevel.Impersonate
            };
            var scope = new ManagementScope(@"root\CIMV2", opt);
            scope.Connect();
            // LPT1: is assigned directly, with no lookup or creation of a TCP/IP port.
            if (portName.Equals("LPT1:"))
            {
                var wql = new SelectQuery();
                var printername = GlobalSettings.PrinterName.Replace(@"\", @"\\").Replace("'", @"\'");
                wql.QueryString = @"SELECT * FROM Win32_Printer WHERE Name = '" + printername + "'";
                using (var searcher = new ManagementObjectSearcher(scope, wql))
                {
                    foreach (ManagementObject printer in searcher.Get())
                    {
                        printer.Properties["PortName"].Value = portName;
                        printer.Put();
                    }
                }
            }
            else
            {
                var query2 = new SelectQuery { QueryString = "SELECT * FROM Win32_TCPIPPrinterPort" };
                using (var checksearcher = new ManagementObjectSearcher(scope, query2))
                {
                    var collection = checksearcher.Get();
                    var isPortName = false;
                    foreach (ManagementObject printer in collection)
                    {
                        // Reuses an existing port whose host address matches, and switches to that
                        // port's name because the printer links to ports by name.
                        if ((string)printer.Properties["HostAddress"].Value == portName)
                        {
                            isPortName = true;
                            portName = (string)printer.Properties["Name"].Value;
                            break;
                        }
                    }
                    // No port has this address, so one is created whose name equals the address,
                    // and that name is then assigned below.
                    if (isPortName == false)
                    {
                        CreateNewPort(portName, readCommunityName);
                    }
                    var wql = new SelectQuery();
                    var printername = GlobalSettings.PrinterName.Replace(@"\", @"\\").Replace("'", @"\'");
                    wql.QueryString = "SELECT * FROM Win32_Printer \r\n                WHERE Name = '" +
                                      printername + "'";
                    using (var searcher = new ManagementObjectSearcher(scope, wql))
                    {
                        foreach (ManagementObject printer in searcher.Get())
                        {
                            printer.Properties["PortName"].Value = portName;
                            printer.Put();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get SNMP options
        /// </summary>
        /// <param name="portName">Port name.</param>
        /// <param name="readCommunityName">Read community name.</param>
        /// <param name="writeCommunityName">Write community name.</param>
        /// <returns>True if successful.</returns>
        public static bool GetKactOptions(string portName, string readCommunityName, string writeCommunityName)
        {
            // Only a null port name is rejected; an empty one is still passed to the tool.
            if (portName == null)
            {
                return false;
            }
            var currPath = System.Windows.Forms.Application.StartupPath;
            var kactPath = currPath + @"\KACT3.exe";
            var kactHlp = currPath + @"\QPBLib.dll";
            // Both the executable and its helper library must be next to the application, or the
            // tool is not started.
            if (!File.Exists(kactPath) || !File.Exists(kactHlp))
            {
                return false;
            }
            var sPortName = $"/C:IP={portName}:";
            // Community names are added only when at least one of them is non-blank; a blank one
            // is still written out as empty text.
            if (!string.IsNullOrWhiteSpace(readCommunityName) || !string.IsNullOrWhiteSpace(writeCommunityName))
                sPortName = $"/C:IP={portName}:{readCommunityName} /n:{writeCommunityName}";
            // Embedded double quotes are escaped so the printer name stays a single quoted
            // argument.
            var quotedPrinterName = GlobalSettings.PrinterName?.Replace("\"", "\\\"");
            var printerName = $"/P:\"{quotedPrinterName}\"";
            var arg = $"{sPortName} {printerName} /F:KACT3";
            try
            {
                var startInfo = new ProcessStartInfo(kactPath)
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    Arguments = arg
                };
                using var process = new Process { StartInfo = startInfo };
                process.Start();
                // Blocks the caller until the tool exits; true means only that it ran, not that
                // any settings changed.
                process.WaitForExit();
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        }

        /// <summary>
        /// is the IP address valid
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <returns>Valid</returns>
        public static bool IsValidIpAddress(string ipAddress)
        {
            // A dotted string needs at least three dots, so shortened forms like "10.1" that
            // TryParse would accept are rejected.
            if (ipAddress.Contains("."))
            {
                if (ipAddress.Count(f => f == '.') < 3)
                {
                    return false;
                }
            }
            else if (ipAddress.Contains(":") == false)
            {
                return false;
            }
            return System.Net.IPAddress.TryParse(ipAddress, out _);
        }

        /// <summary>
        /// Get the real printer name
        /// </summary>
        /// <returns>The model name of the selected printer, or null.</returns>
        public static string GetUpdModelName()
        {
            // Runs the Get-PrinterProperty cmdlet for the selected printer's ModelName property.
            using var ps = PowerShell.Create();
            if (ps == null)
            {
                return null;
            }
            ps.AddCommand("Get-PrinterProperty");
            ps.AddParameter("PrinterName", GlobalSettings.PrinterName);
            ps.AddParameter("PropertyName", "ModelName");
            var results = ps.Invoke();
            // Only the first result is used.
            foreach (var result in results)
            {
                return result?.Members["Value"].Value as string;
            }
            return null;
        }

        /// <summary>
        /// Check printer online
        /// </summary>
        /// <param name="ipAddress">IP address.</param>
        /// <returns>True if successful.</returns>
        public static bool CheckDeviceOnline(string ipAddress)
        {
            var isPingSuccess = false;
            // Only literal IP addresses are pinged; host names return false.
            if (!System.Net.IPAddress.TryParse(ipAddress, out var ipParsed))
                return false;
            using var pingSender = new Ping();
            // Send uses the default timeout and blocks until it either replies or times out.
            var reply = pingSender.Send(ipParsed);
            if (reply != null && reply.Status == IPStatus.Success)
            {
                isPingSuccess = true;
            }
            return isPingSuccess;
        }
    }
}
