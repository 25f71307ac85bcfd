/*
 * Pairs each SnmpSharpNet privacy protocol with a display name, with AES128 shown as "AES"; each
 * instance adds itself to a shared list, which ends up holding DES then AES128.
 */
using SnmpSharpNet;
using System.Collections.Generic;

namespace Jalrovik.Driver.DeviceSettingsApp.Discovery.Snmp
{
    public sealed class Snmp3PrivacyProtocol
    {
        public static readonly Snmp3PrivacyProtocol DES = new Snmp3PrivacyProtocol(PrivacyProtocols.DES, "DES");
        public static readonly Snmp3PrivacyProtocol AES128 = new Snmp3PrivacyProtocol(PrivacyProtocols.AES128, "AES");

        private Snmp3PrivacyProtocol(SnmpSharpNet.PrivacyProtocols value, string name)
        {
            Name = name;
            Value = value;
            PrivacyProtocolList.Add(this);
        }

        public string Name { get; private set; }
        public SnmpSharpNet.PrivacyProtocols Value { get; private set; }

        /// <summary>
        /// The getter creates the list lazily because the static instances above add themselves
        /// before any initializer here would run, and such an initializer would wipe them.
        /// </summary>
        private static List<Snmp3PrivacyProtocol> _PrivacyProtocolList;
        public static List<Snmp3PrivacyProtocol> PrivacyProtocolList
        {
            get
            {
                if (_PrivacyProtocolList == null)
                {
                    _PrivacyProtocolList = new List<Snmp3PrivacyProtocol>();
                }
                return _PrivacyProtocolList;
            }
        }
    }
}
