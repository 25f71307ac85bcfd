/*
 * A closed set of SNMP object identifiers used as named constants. Because the constructor is
 * private, the static readonly fields are the only instances. OID does not override Equals, so two
 * references compare equal only when they point to the same constant.
 */
namespace Jalrovik.Driver.DeviceSettingsApp.Discovery.Snmp
{
    /// <summary>
    /// Object Identifiers, identifies a branch in a MIBs definition.
    /// 
    /// </summary>
    public sealed class OID
    {
        /// <summary>
        /// Only the field initializers below call this, so callers cannot create new identifiers at
        /// run time.
        /// </summary>
        private OID(string identifier)
        {
            // Identifier has a public setter, so assigning to it changes the shared static
            // instance for every user of that constant.
            Identifier = identifier;
        }

        /// <summary>
        /// Readable name
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// OID_IPAddress and OID_NotSupported hold text labels rather than dotted numbers, so code
        /// that parses Identifier as an identifier path must skip them.
        /// </summary>
        public static readonly OID OID_IPAddress = new OID("IP-Address");
        public static readonly OID OID_IPv6Address = new OID("1.3.6.1.4.1.1347.40.10.2.4.1.2.1.1");
        public static readonly OID OID_NotSupported = new OID("SNMP No-Such-Object");

        public static readonly OID OID_HostName = new OID("1.3.6.1.4.1.1347.40.10.1.1.5.1");
        public static readonly OID OID_ModelName = new OID("1.3.6.1.4.1.1347.43.5.1.1.1.1");
        public static readonly OID OID_Colorants = new OID("1.3.6.1.2.1.43.10.2.1.6.1.1");
        public static readonly OID OID_PagesPerMinute = new OID("1.3.6.1.2.1.43.13.4.1.4.1.1");

        public static readonly OID OID_SerialNumber = new OID("1.3.6.1.2.1.43.5.1.1.17.1");
        public static readonly OID OID_MacAddress = new OID("1.3.6.1.2.1.2.2.1.6.1");

        /// <summary>
        /// Both end in .0, the instance suffix SNMP uses for scalar objects.
        /// </summary>
        public static readonly OID OID_Contact = new OID("1.3.6.1.2.1.1.4.0");
        public static readonly OID OID_Location = new OID("1.3.6.1.2.1.1.6.0");

        public static readonly OID OID_PrinterInfo = new OID("1.3.6.1.4.1.2699.1.2.1.2.1.1.3.1");

        public static readonly OID OID_Status = new OID("1.3.6.1.2.1.25.3.5.1.1.1");

        public static readonly OID OID_SimplexDuplex = new OID("1.3.6.1.2.1.43.13.4.1.10.1.1");
        public static readonly OID OID_DuplexLongEdge = new OID("1.3.6.1.2.1.43.13.4.1.9.1.2");
        public static readonly OID OID_DuplexShortEdge = new OID(".1.3.6.1.2.1.43.13.4.1.9.1.3");
    }
}
