namespace Jalrovik.Driver.DeviceSettingsApp
{
    /// <summary>
    /// Settings shared by the whole application: the print queue it was started for, the
    /// queue's driver, and the model capabilities read by DPBReader. Filled once by App at start.
    /// </summary>
    public static class GlobalSettings
    {
        #region Queue and driver

        /// <summary>Name of the print queue given on the command line.</summary>
        public static string PrinterName { get; set; }

        /// <summary>Host address of the queue's TCP/IP port.</summary>
        public static string PortName { get; set; }

        /// <summary>Parent name of the UI culture ("ar", "he", "en", ...).</summary>
        public static string CurrentUICultureParentName { get; set; }

        /// <summary>Version of the queue's driver.</summary>
        public static string DriverVersion { get; set; }

        /// <summary>"PCL6" or "XPS", from the driver name.</summary>
        public static string OutputType { get; set; }

        /// <summary>The driver name of a model driver (its ModelMap key).</summary>
        public static string PrinterModelName { get; set; }

        /// <summary>True for the universal driver.</summary>
        public static bool IsUPD { get; set; }

        /// <summary>True when a universal driver queue has been configured for a model.</summary>
        public static bool IsUPDConfigured { get; set; }

        /// <summary>True when the queue is managed through a KNM server.</summary>
        public static bool IsKNMOn { get; set; }

        /// <summary>True when the queue's port is the KNM server's port.</summary>
        public static bool IsKNMServerPort { get; set; }

        /// <summary>Name of the KNM server's port.</summary>
        public static string KNMServerPortName { get; set; }

        #endregion

        #region Model capabilities

        public static bool IsOEM { get; set; }
        public static int OEMResID { get; set; }
        public static bool IsColor { get; set; }
        public static bool IsColorType3D { get; set; }
        public static int Select3DColor { get; set; }
        public static bool IsKmTypeA { get; set; }
        public static int TrayAToMailbox { get; set; }
        public static int VendorID { get; set; }
        public static int ExtGroupID { get; set; }
        public static bool IsPrintCompletedEmailSupported { get; set; }
        public static bool IsPrintSuspendEmailSupported { get; set; }
        public static bool HardDiskSupport { get; set; }
        public static bool RamDiskSupport { get; set; }
        public static bool NewEMPS { get; set; }

        /// <summary>Comma list of the hard disk sizes offered.</summary>
        public static string MemSize { get; set; }

        public static int MaxRamSizeDeduct { get; set; }
        public static int RAMDefaultSize { get; set; }

        /// <summary>Comma list of the RAM sizes of the model.</summary>
        public static string RamSize { get; set; }

        #endregion
    }
}
