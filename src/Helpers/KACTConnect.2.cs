using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Management.Automation;
using System.Net.NetworkInformation;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Linq;
using System.Security;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{

    /// <summary>
    /// Static helpers that configure the spooler port of the printer named in
    /// GlobalSettings.PrinterName, using WMI, the spooler API and an external tool.
    /// </summary>
    public class KACTConnect
    {
        #region Constants
        /// <summary>
        /// String lengths are in characters and the reserved length is in bytes. These values fix
        /// the layout of PortData.
        /// </summary>
        private const int MAX_PORTNAME_LEN = 64;
        private const int MAX_NETWORKNAME_LEN = 49;
        private const int MAX_SNMP_COMMUNITY_STR_LEN = 33;
        private const int MAX_QUEUENAME_LEN = 33;
        private const int MAX_IPADDR_STR_LEN = 16;
        private const int RESERVED_BYTE_ARRAY_SIZE = 540;
        #endregion    

        #region Structures

        [StructLayout(LayoutKind.Sequential)]
        private class PRINTER_DEFAULTS
        {
            public string pDatatype;
            public IntPtr pDevMode;
            public PrinterAccess DesiredAccess;
        }

        /// <summary>
        /// Field order, sizes and Unicode strings must match the record that XcvDataW passes to the
        /// monitor. Changing any SizeConst shifts every later field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct PortData
        {
            // Fixed fields (same for all ports)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PORTNAME_LEN)]
            public string sztPortName;  // Port Name the name that shows up in the printer properties Ports Tab

            public uint dwVersion;      // version of the structure (initialized to 1)
            public uint dwProtocol;     // RAW PROTOCOL1 or LPR PROTOCOL_LPR_TYPE (initialized to 1 RAW)
            public uint cbSize;			// Size of additional fields (2X MAX) (Initialized to sizeof(AddPortData))
            public uint dwReserved;     // (initialized to 0)
            // Adjustable fields per port
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_NETWORKNAME_LEN)]
            public string sztHostAddress; // Host Name or IP
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_SNMP_COMMUNITY_STR_LEN)]
            public string sztSNMPCommunity; // (initialize this with "public"

            public uint dwDoubleSpool;  // (initalized to 0)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_QUEUENAME_LEN)]
            public string sztQueue;     // Queue Name (Not applicable when Protocol is RAW)

            //Parts of (Print_Exec_Data)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_IPADDR_STR_LEN)]
            public string sztIPAddress; // IP Address if you want to add port with IP address (in other words, initialize this to the IP field entered.

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = RESERVED_BYTE_ARRAY_SIZE)]
            public byte[] Reserved;

            public uint dwPortNumber;   // (initialize this to 9100)
            public uint dwSNMPEnabled;  // (initialize this to 1)
            public uint dwSNMPDevIndex; // (initialize this to 1)
        }

        private enum PrinterAccess
        {
            ServerAdmin = 0x00000001,
            ServerEnum = 0x00000002,
            PrinterAdmin = 0x00000004,
            PrinterUse = 0x00000008,
            JobAdmin = 0x00000010,
            JobRead = 0x00000020,
            /// <summary>
            /// The STANDARD_RIGHTS_REQIURED
            /// </summary>
            StandardRightsRequired = 0x000F0000,
            /// <summary>
            /// PRINTER_ALL_ACCESS combines : StandardRightsRequired | PrinterAdmin | PrinterUse
            /// </summary>
            PrinterAllAccess = StandardRightsRequired | PrinterAdmin | PrinterUse,
        }

        #endregion


        #region Dll Imports

        [DllImport("winspool.drv", EntryPoint = "XcvDataW", SetLastError = true)]
        private static extern bool XcvData(
                IntPtr hXcv,
                [MarshalAs(UnmanagedType.LPWStr)] string pszDataName,
                IntPtr pInputData,
                uint cbInputData,
                IntPtr pOutputData,
                uint cbOutputData,
                out uint pcbOutputNeeded,
                out uint pwdStatus
                );

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterA", SetLastError = true)]
        private static extern int
        OpenPrinter(string pPrinterName, ref IntPtr phPrinter, PRINTER_DEFAULTS pDefault);

        [DllImport("winspool.drv", EntryPoint = "ClosePrinter")]
        private static extern int
        ClosePrinter(IntPtr hPrinter);

        #endregion

        /// <summary>
        /// Adds a raw TCP/IP port on 9100 through the port monitor, with both its name and its
        /// address set to portName. Returns 0 on success, otherwise a Win32 error code.
        /// </summary>
        public static int AddLocalPort(string portName)
        {
            //---------- Open a handle to the Port Monitor ------
            PRINTER_DEFAULTS prnDef = new PRINTER_DEFAULTS
                {
                    pDatatype = null,
                    pDevMode = IntPtr.Zero,
                    DesiredAccess = PrinterAccess.ServerAdmin
                };
                
            IntPtr handle = IntPtr.Zero;

            // The leading comma and monitor name open the Standard TCP/IP port monitor, not a
            // printer. A zero return means failure, and the Win32 error code is returned in place
            // of an XcvData status.
            if (OpenPrinter(",XcvMonitor Standard TCP/IP Port", ref handle, prnDef) == 0)
            {
                return Marshal.GetLastWin32Error();
            }

            //---------- Define the Port structure then Send in data --------------
            PortData port = new PortData();
            port.dwVersion = 1;
            port.dwProtocol = 1;
            port.dwPortNumber = 9100;  // it defaults on 9100 because that is the default raw port protocol used by jalrovik
            port.dwReserved = 0;
            port.sztPortName = portName;  //specify Port Name                            
            port.sztHostAddress = portName;  // specify Host Address
            // The port name doubles as the IP address. Strings longer than a field's SizeConst
            // minus one are cut to fit, so an address must be at most 15 characters.
            port.sztIPAddress = portName;  // specify IP Address
            port.sztSNMPCommunity = "public";  // Specify Community Name    
            port.dwSNMPEnabled = 1;    //  SNMP Status Enabled  (automatically starts bidrectional)
            port.dwSNMPDevIndex = 1;   // And on Device_index 1

            // cbSize must equal the marshaled size so the monitor reads the whole record. With
            // Unicode strings the fields add up to 128+16+98+66+4+66+32+540, padded to 952, plus
            // 12, giving 964 bytes.
            uint pcbNeeded = (uint)Marshal.SizeOf(port);
            port.cbSize = pcbNeeded;
            IntPtr parameters = Marshal.AllocHGlobal((int)pcbNeeded);
            Marshal.StructureToPtr(port, parameters, true);

            uint pcbOutputNeeded;
            uint pwdStatus;

            // A failed call gives its Win32 error in place of the monitor's status.
            if (!XcvData(
                handle,
                "AddPort",
                parameters,
                pcbNeeded,
                IntPtr.Zero,
                0U,
                out pcbOutputNeeded,
                out pwdStatus
            ))
            {
                pwdStatus = (uint)Marshal.GetLastWin32Error();
            }

            // The handle is closed and the buffer freed only after XcvData returns, because the
            // monitor reads from the buffer during the call.
            ClosePrinter(handle);
            Marshal.FreeHGlobal(parameters);

            // This is the monitor's own status for AddPort, where 0 means success, or the
            // XcvData error. Callers get either this or the OpenPrinter error, and both use 0 for
            // success.
            return (int)pwdStatus;
        }


        /// <summary>
        /// Returns the HostAddress of the TCP/IP port used by the current printer. If the printer
        /// or its port is not found, portName stays empty, nothing matches, and the result is an
        /// empty string.
        /// </summary>
        public static string GetPrinterPort()
        {
            try
            {
                string portName = "";

                ManagementScope ms = new ManagementScope(ManagementPath.DefaultPath);
                ms.Connect();

                SelectQuery query = new SelectQuery();

                // Backslashes are doubled and quotes escaped because backslash is the escape
                // character in WQL string literals. Without this a name like \\server\queue would
                // not match.
                query.QueryString = "SELECT * FROM Win32_Printer WHERE Name = '" + GlobalSettings.PrinterName.Replace("\\", "\\\\").Replace("'", "\\'") + "'";

                ManagementObjectSearcher searcher = new ManagementObjectSearcher(ms, query);

                // Execute the query and obtain a collection of printers
                foreach (ManagementObject printer in searcher.Get())
                {
                    //Gets the name of the port that the printer is using
                    portName = (string)printer.Properties["PortName"].Value;
                }

                string ipAddr = "";
                ConnectionOptions options = new ConnectionOptions();
                options.EnablePrivileges = true;

                ManagementScope ms2 = new ManagementScope(@"root\CIMV2", options);
                ms2.Connect();

                SelectQuery query2 = new SelectQuery();
                query2.QueryString = "SELECT * FROM Win32_TCPIPPrinterPort";

                ManagementObjectSearcher searcher2 = new ManagementObjectSearcher(ms2, query2);

                // Execute the query again and get a collection of Printer ports
                foreach (ManagementObject printerPort in searcher2.Get())
                {
                    //If the previously found port name matches one of the ports in the Wmi collection, get the IP Address
                    if (portName.Equals((string)printerPort.Properties["Name"].Value))
                    {
                        ipAddr = (string)printerPort.Properties["HostAddress"].Value;
                    }
                }

                return ipAddr;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Creates or overwrites a raw TCP/IP port named after its host address, on 9100 with SNMP
        /// device index 1.
        /// </summary>
        public static void CreateNewPort(string portName, string readCommunityName = " ")
        {
            try
            {
                //Variable to hold the WmiClassPath pointing to Win32_TCPIPPrinterPort
                ManagementPath classPath = new ManagementPath("Win32_TCPIPPrinterPort");

                //Define options that will allow the new objet to be committed for success
                ConnectionOptions conOpts = new ConnectionOptions();
                conOpts.EnablePrivileges = true;
                conOpts.Impersonation = ImpersonationLevel.Impersonate;

                //Define the scope of the Management connection using the options defined above
                ManagementScope scope = new ManagementScope(@"root\CIMV2", conOpts);
                scope.Connect();

                //Create an actual class instance
                ManagementClass newPort = new ManagementClass(scope, classPath, null);

                //Create a new instance of the object/record using the connection options set above
                ManagementObject newPortObj = newPort.CreateInstance();

                // The default " " and any other blank value fall back to the "public" community.
                if (string.IsNullOrWhiteSpace(readCommunityName))
                    readCommunityName = "public";

                //Set the user defined port name on the new object
                newPortObj["Name"] = portName;

                //Define the Host Address property to be the same as the port name.
                newPortObj["HostAddress"] = portName;
                newPortObj["PortNumber"] = 9100;
                newPortObj["Protocol"] = 1;
                newPortObj["SNMPCommunity"] = readCommunityName;
                newPortObj["SNMPEnabled"] = true;
                newPortObj["SNMPDevIndex"] = 1;

                PutOptions options = new PutOptions();
                // UpdateOrCreate replaces an existing port with the same name instead of failing.
                options.Type = PutType.UpdateOrCreate;

                newPortObj.Put(options);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// "LPT1:" is assigned directly. Any other value is treated as a host address: a TCP/IP
        /// port already pointing at it is reused, otherwise a new port named after the address is
        /// created.
        /// </summary>
        public static void SetPrinterPort(string portName, string readCommunityName = " ")
        {
            //Define Connection options to allow the Printer object to be updated
            ConnectionOptions options = new ConnectionOptions();
            options.EnablePrivileges = true;
            options.Impersonation = ImpersonationLevel.Impersonate;

            //Define the scope of the Management connection using the options defined above
            ManagementScope scope = new ManagementScope(@"root\CIMV2", options);
            scope.Connect();

            if (portName.Equals("LPT1:"))
            {
                SelectQuery query = new SelectQuery();

                string printString = GlobalSettings.PrinterName.Replace("\\", "\\\\").Replace("'", "\\'");

                query.QueryString = "SELECT * FROM Win32_Printer WHERE Name = '" + printString + "'";

                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);

                // Execute the query and obtain a collection of printers
                foreach (ManagementObject printer in searcher.Get())
                {
                    //Set the Port name property of the printer
                    printer.Properties["PortName"].Value = portName;
                    // Save the Printer object with its new information
                    printer.Put();
                }
            }
            else
            {
                bool isPortExist = false;

                SelectQuery query2 = new SelectQuery();
                query2.QueryString = "SELECT * FROM Win32_TCPIPPrinterPort";
                ManagementObjectSearcher searcher2 = new ManagementObjectSearcher(scope, query2);
                ManagementObjectCollection collection = searcher2.Get();

                foreach (ManagementObject col in collection)
                {
                    if ((string)col.Properties["HostAddress"].Value == portName)
                    {
                        isPortExist = true;
                        // The printer must reference the port's Name, which can differ from its
                        // HostAddress.
                        portName = (string)col.Properties["Name"].Value;
                        break;
                    }

                }

                // The port is created before PortName is set, so the printer always refers to an
                // existing port.
                if (!isPortExist)
                    CreateNewPort(portName, readCommunityName);

                //Select all Printers on the system
                SelectQuery query = new SelectQuery();

                string printString = GlobalSettings.PrinterName.Replace("\\", "\\\\").Replace("'", "\\'");

                // The embedded newline and spaces are WQL whitespace, so this matches the same
                // printer as the LPT1 branch.
                query.QueryString = "SELECT * FROM Win32_Printer \r\n" +
                    "                WHERE Name = '" + printString + "'";

                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);

                // Execute the query and obtain a collection of printers
                foreach (ManagementObject printer in searcher.Get())
                {
                    //Set the Port name property of the printer
                    printer.Properties["PortName"].Value = portName;

                    // Save the Printer object with its new information
                    printer.Put();
                }
            }
        }

        /// <summary>
        /// KACT_CONNECT
        /// </summary>
        public static bool GetKACTOptions(string portName, string readCommunityName, string writeCommunityName)
        {
            // Returns false if portName is null, if KACT3.exe or QPBLib.dll is missing next to the
            // application, or if starting the process throws. The tool's exit code is not checked.
            if (portName == null)
                return false;

            string currentPath = Application.StartupPath;
            string pathExp = currentPath + @"\KACT3.exe"; //Actual executable
            string pathAux = currentPath + @"\QPBLib.dll"; //Auxiliary file

            if (!File.Exists(pathExp) || !File.Exists(pathAux))
                return false;

            string KClient = "/C:IP=" + portName + ":";
            // If either community is given, both are inserted, and a blank one leaves its slot
            // empty.
            if (!string.IsNullOrWhiteSpace(readCommunityName) || !string.IsNullOrWhiteSpace(writeCommunityName))
                KClient = "/C:IP=" + portName + ":" + readCommunityName + " /n:" + writeCommunityName;

            // The printer name is quoted so that spaces stay inside one argument.
            string KProvider = "/P:\"" + GlobalSettings.PrinterName + "\"";
            string sCommand2Execute = (KClient + " " + KProvider + " " + "/F:KACT3");
            try
            {
                ProcessStartInfo pInfo = new ProcessStartInfo(pathExp);
                if (pInfo == null)
                    return false;
                pInfo.UseShellExecute = false;
                pInfo.CreateNoWindow = true;
                pInfo.Arguments = sCommand2Execute;

                using Process process = new Process();
                if (process == null)
                    return false;
                process.StartInfo = pInfo;
                process.Start();
                // This blocks the calling thread until the tool exits.
                process.WaitForExit();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// TryParse alone accepts shorthand such as "10.1" as IPv4, so dotted input must have at
        /// least three dots. Input without dots must contain a colon to pass as IPv6. A null
        /// argument throws.
        /// </summary>
        public static bool IsValidIPAddress(string ipAddress)
        {
            //Checks
            if (!ipAddress.Contains("."))
            {
                if (!ipAddress.Contains(":"))
                    return false;
            }
            else if (ipAddress.Where(f => f == '.').Count() < 3)
                return false;

            IPAddress ipBase;
            return IPAddress.TryParse(ipAddress, out ipBase);
        }

        /// <summary>
        /// Returns the first ModelName value from Get-PrinterProperty for the current printer, or
        /// null if there is no output or the first item is null.
        /// </summary>
        public static string GetUPDModelName()
        {
            using var PowerShellInstance = PowerShell.Create();
            if (PowerShellInstance == null)
                return null;

            PowerShellInstance.AddCommand("Get-PrinterProperty");
            PowerShellInstance.AddParameter("PrinterName", GlobalSettings.PrinterName);
            PowerShellInstance.AddParameter("PropertyName", "ModelName");

            foreach (PSObject PSOutput in PowerShellInstance.Invoke())
            {
                if (PSOutput == null)
                    return null;

                return (string)PSOutput.Members["Value"].Value;
            }
            return null;
        }


        /// <summary>
        /// An unparsable address returns false without pinging. Otherwise one echo request is sent,
        /// so a device that drops ICMP reports offline.
        /// </summary>
        public static bool CheckDeviceOnline(string ipAddress)
        {
            bool result = false;

            IPAddress ipBase;
            if (!IPAddress.TryParse(ipAddress, out ipBase))
                return result;

            Ping pingSender = new Ping();
            if (pingSender.Send(ipBase).Status == IPStatus.Success)
                result = true;
            return result;
        }
    }
}
