/*
 * Pairs each SnmpSharpNet authentication digest with a display name, and the private constructor
 * adds every instance it builds to a shared list, so the list holds MD5 then SHA1 in declaration
 * order.
 */
using System.Collections.Generic;
using SnmpSharpNet;

namespace Jalrovik.Driver.DeviceSettingsApp.Discovery.Snmp
{
    public sealed class Snmp3AuthenticationDigest
    {
        public static readonly Snmp3AuthenticationDigest MD5 = new Snmp3AuthenticationDigest(AuthenticationDigests.MD5, "MD5");
        public static readonly Snmp3AuthenticationDigest SHA1 = new Snmp3AuthenticationDigest(AuthenticationDigests.SHA1, "SHA1");

        private Snmp3AuthenticationDigest(SnmpSharpNet.AuthenticationDigests value, string name)
        {
            Name = name;
            Value = value;
            AuthenticationDigestList.Add(this);
        }

        public string Name { get; private set; }
        public SnmpSharpNet.AuthenticationDigests Value { get; private set; }

        /// <summary>
        /// Has no initializer because the static fields above run first and call the getter; an
        /// initializer here would run after them and replace the filled list with an empty one.
        /// </summary>
        private static List<Snmp3AuthenticationDigest> _AuthenticationDigestList;
        public static List<Snmp3AuthenticationDigest> AuthenticationDigestList
        {
            get
            {
                if (_AuthenticationDigestList == null)
                {
                    _AuthenticationDigestList = new List<Snmp3AuthenticationDigest>();
                }
                return _AuthenticationDigestList;
            }
        }
    }
}
