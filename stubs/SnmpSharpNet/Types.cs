// Stand-in for SnmpSharpNet (not served here): the SNMP value types, variable bindings and PDUs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace SnmpSharpNet
{
    public enum SnmpVersion
    {
        Ver1 = 0,
        Ver2 = 1,
        Ver3 = 3
    }

    public enum AuthenticationDigests
    {
        None,
        MD5,
        SHA1
    }

    /// <summary>
    /// Only DES and AES128 exist in this stub, whereas SnmpSharpNet also offers AES192, AES256 and
    /// TripleDES.
    /// </summary>
    public enum PrivacyProtocols
    {
        None,
        DES,
        AES128
    }

    /// <summary>
    /// Only Get, Response and Report exist in this stub, whereas SnmpSharpNet's PduType also has
    /// GetNext, Set, GetBulk, Inform and the trap types.
    /// </summary>
    public enum PduType : byte
    {
        Get = 0xA0,
        Response = 0xA2,
        Report = 0xA8
    }

    /// <summary>
    /// Type tags and well-known OIDs.
    /// </summary>
    public static class SnmpConstants
    {
        public const byte SMI_INTEGER = 0x02;
        public const byte SMI_STRING = 0x04;
        public const byte SMI_NULL = 0x05;
        public const byte SMI_OBJECTID = 0x06;
        public const byte SMI_SEQUENCE = 0x30;
        public const byte SMI_IPADDRESS = 0x40;
        public const byte SMI_COUNTER32 = 0x41;
        public const byte SMI_GAUGE32 = 0x42;
        public const byte SMI_TIMETICKS = 0x43;
        public const byte SMI_OPAQUE = 0x44;
        public const byte SMI_COUNTER64 = 0x46;
        public const byte SMI_NOSUCHOBJECT = 0x80;
        public const byte SMI_NOSUCHINSTANCE = 0x81;
        public const byte SMI_ENDOFMIBVIEW = 0x82;

        public static readonly Oid usmStatsUnsupportedSecLevels = new Oid("1.3.6.1.6.3.15.1.1.1.0");
        public static readonly Oid usmStatsNotInTimeWindows = new Oid("1.3.6.1.6.3.15.1.1.2.0");
        public static readonly Oid usmStatsUnknownSecurityNames = new Oid("1.3.6.1.6.3.15.1.1.3.0");
        public static readonly Oid usmStatsUnknownEngineIDs = new Oid("1.3.6.1.6.3.15.1.1.4.0");
        public static readonly Oid usmStatsWrongDigests = new Oid("1.3.6.1.6.3.15.1.1.5.0");
        public static readonly Oid usmStatsDecryptionErrors = new Oid("1.3.6.1.6.3.15.1.1.6.0");

        public static string GetTypeName(byte type)
        {
            switch (type)
            {
                case SMI_INTEGER: return "Integer32";
                case SMI_STRING: return "OctetString";
                case SMI_NULL: return "Null";
                case SMI_OBJECTID: return "ObjectId";
                case SMI_IPADDRESS: return "IPAddress";
                case SMI_COUNTER32: return "Counter32";
                case SMI_GAUGE32: return "Gauge32";
                case SMI_TIMETICKS: return "TimeTicks";
                case SMI_OPAQUE: return "Opaque";
                case SMI_COUNTER64: return "Counter64";
                case SMI_NOSUCHOBJECT: return "NoSuchObject";
                case SMI_NOSUCHINSTANCE: return "NoSuchInstance";
                case SMI_ENDOFMIBVIEW: return "EndOfMibView";
                default: return "Unknown";
            }
        }
    }

    /// <summary>
    /// A value of a variable binding: its BER type and contents.
    /// </summary>
    public class AsnType
    {
        protected byte[] _Data;

        public AsnType(byte type, byte[] data)
        {
            Type = type;
            _Data = data ?? new byte[0];
        }

        /// <summary>The BER type tag.</summary>
        public byte Type { get; protected set; }

        internal virtual byte[] Encode()
        {
            return Ber.Tlv(Type, _Data);
        }

        /// <summary>
        /// Only OctetString and Oid get their own classes in this stub; every other tag stays a
        /// plain AsnType. SnmpSharpNet decodes Integer32, Counter32, Gauge32, TimeTicks, Counter64,
        /// IpAddress and Null into their own classes, so a type test for one of those never matches
        /// here.
        /// </summary>
        internal static AsnType Decode(byte type, byte[] data)
        {
            switch (type)
            {
                case SnmpConstants.SMI_STRING:
                    return new OctetString(data);
                case SnmpConstants.SMI_OBJECTID:
                    return new Oid(data);
                default:
                    return new AsnType(type, data);
            }
        }

        public override string ToString()
        {
            switch (Type)
            {
                case SnmpConstants.SMI_INTEGER:
                    return Ber.ToInteger(_Data).ToString();
                case SnmpConstants.SMI_COUNTER32:
                case SnmpConstants.SMI_GAUGE32:
                case SnmpConstants.SMI_TIMETICKS:
                case SnmpConstants.SMI_COUNTER64:
                    return Ber.ToUnsigned(_Data).ToString();
                case SnmpConstants.SMI_IPADDRESS:
                    return _Data.Length == 4 ? new IPAddress(_Data).ToString() : "";
                case SnmpConstants.SMI_NULL:
                    return "Null";
                case SnmpConstants.SMI_NOSUCHOBJECT:
                    return "SNMP No-Such-Object";
                case SnmpConstants.SMI_NOSUCHINSTANCE:
                    return "SNMP No-Such-Instance";
                case SnmpConstants.SMI_ENDOFMIBVIEW:
                    return "SNMP End-of-MIB-View";
                default:
                    return string.Join(" ", _Data.Select(b => b.ToString("x2")));
            }
        }
    }

    /// <summary>
    /// OCTET STRING.
    /// </summary>
    public class OctetString : AsnType
    {
        public OctetString() : base(SnmpConstants.SMI_STRING, null)
        {
        }

        public OctetString(string value) : this()
        {
            Set(value);
        }

        public OctetString(byte[] value) : base(SnmpConstants.SMI_STRING, value)
        {
        }

        public int Length => _Data.Length;

        public void Set(string value)
        {
            _Data = Encoding.UTF8.GetBytes(value ?? "");
        }

        public void Set(byte[] value)
        {
            _Data = value ?? new byte[0];
        }

        public static explicit operator byte[](OctetString value)
        {
            return value._Data;
        }

        /// <summary>
        /// The text when every byte is printable, else the bytes in hex separated by spaces.
        /// </summary>
        public override string ToString()
        {
            bool printable = _Data.All(b => (b >= 0x20 && b < 0x7F) || b == '\r' || b == '\n' || b == '\t')
                || (_Data.Length > 0 && _Data.Take(_Data.Length - 1).All(b => b >= 0x20 && b < 0x7F) && _Data[_Data.Length - 1] == 0);
            return printable ? Encoding.ASCII.GetString(_Data).TrimEnd('\0') : base.ToString();
        }
    }

    /// <summary>
    /// OBJECT IDENTIFIER. Equals the dotted text of the same identifier, with or without a
    /// leading dot.
    /// </summary>
    public class Oid : AsnType
    {
        private readonly uint[] _Parts;

        public Oid(string value) : base(SnmpConstants.SMI_OBJECTID, null)
        {
            _Parts = value.Trim().TrimStart('.').Split('.').Select(uint.Parse).ToArray();
            if (_Parts.Length < 2)
            {
                throw new ArgumentException("An OID needs at least two parts");
            }
            var bytes = new List<byte> { (byte)(_Parts[0] * 40 + _Parts[1]) };
            foreach (uint part in _Parts.Skip(2))
            {
                var encoded = new List<byte> { (byte)(part & 0x7F) };
                for (uint rest = part >> 7; rest > 0; rest >>= 7)
                {
                    encoded.Insert(0, (byte)(0x80 | (rest & 0x7F)));
                }
                bytes.AddRange(encoded);
            }
            _Data = bytes.ToArray();
        }

        internal Oid(byte[] data) : base(SnmpConstants.SMI_OBJECTID, data)
        {
            var parts = new List<uint>();
            uint current = 0;
            for (int i = 0; i < data.Length; i++)
            {
                current = (current << 7) | (uint)(data[i] & 0x7F);
                if ((data[i] & 0x80) == 0)
                {
                    if (parts.Count == 0)
                    {
                        parts.Add(Math.Min(current / 40, 2));
                        parts.Add(current - parts[0] * 40);
                    }
                    else
                    {
                        parts.Add(current);
                    }
                    current = 0;
                }
            }
            _Parts = parts.ToArray();
        }

        public override string ToString()
        {
            return string.Join(".", _Parts);
        }

        public override bool Equals(object obj)
        {
            if (obj is string text)
            {
                return ToString() == text.Trim().TrimStart('.');
            }
            return obj is Oid other && ToString() == other.ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }

    /// <summary>
    /// A variable binding: an OID and its value.
    /// </summary>
    public class Vb
    {
        public Vb(Oid oid, AsnType value)
        {
            Oid = oid;
            Value = value;
        }

        public Oid Oid { get; }

        public AsnType Value { get; }
    }

    /// <summary>
    /// The variable bindings of a PDU.
    /// </summary>
    public class VbList : IEnumerable<Vb>
    {
        private readonly List<Vb> _Items = new List<Vb>();

        /// <summary>Adds the OID with a Null value, as a request asks for it.</summary>
        public void Add(string oid)
        {
            _Items.Add(new Vb(new Oid(oid), new AsnType(SnmpConstants.SMI_NULL, null)));
        }

        internal void Add(Vb vb)
        {
            _Items.Add(vb);
        }

        internal void Clear()
        {
            _Items.Clear();
        }

        public int Count => _Items.Count;

        public Vb this[int index] => _Items[index];

        public IEnumerator<Vb> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A protocol data unit: request id, error status and index, variable bindings.
    /// </summary>
    public class Pdu
    {
        private static readonly Random _Random = new Random();

        public Pdu() : this(PduType.Get)
        {
        }

        public Pdu(PduType type)
        {
            Type = type;
            RequestId = _Random.Next(1, int.MaxValue);
        }

        public PduType Type { get; set; }

        public int RequestId { get; set; }

        public int ErrorStatus { get; set; }

        public int ErrorIndex { get; set; }

        public VbList VbList { get; } = new VbList();

        public int VbCount => VbList.Count;

        internal byte[] Encode()
        {
            var bindings = VbList.Select(vb => Ber.Sequence(SnmpConstants.SMI_SEQUENCE, vb.Oid.Encode(), vb.Value.Encode())).ToArray();
            return Ber.Sequence((byte)Type, Ber.Integer(RequestId), Ber.Integer(ErrorStatus), Ber.Integer(ErrorIndex),
                Ber.Sequence(SnmpConstants.SMI_SEQUENCE, bindings));
        }

        internal void Decode(byte[] data, ref int offset)
        {
            byte type = Ber.Read(data, ref offset, out byte[] content);
            Type = (PduType)type;
            int position = 0;
            RequestId = (int)Ber.ToInteger(Ber.Expect(content, ref position, SnmpConstants.SMI_INTEGER));
            ErrorStatus = (int)Ber.ToInteger(Ber.Expect(content, ref position, SnmpConstants.SMI_INTEGER));
            ErrorIndex = (int)Ber.ToInteger(Ber.Expect(content, ref position, SnmpConstants.SMI_INTEGER));
            byte[] bindings = Ber.Expect(content, ref position, SnmpConstants.SMI_SEQUENCE);
            VbList.Clear();
            for (int index = 0; index < bindings.Length;)
            {
                byte[] binding = Ber.Expect(bindings, ref index, SnmpConstants.SMI_SEQUENCE);
                int inner = 0;
                var oid = new Oid(Ber.Expect(binding, ref inner, SnmpConstants.SMI_OBJECTID));
                byte valueType = Ber.Read(binding, ref inner, out byte[] value);
                VbList.Add(new Vb(oid, AsnType.Decode(valueType, value)));
            }
        }
    }

    /// <summary>
    /// The scoped PDU of an SNMPv3 message: context engine ID and name around a PDU.
    /// </summary>
    public class ScopedPdu : Pdu
    {
        public OctetString ContextEngineId { get; } = new OctetString();

        public OctetString ContextName { get; } = new OctetString();

        internal byte[] EncodeScoped()
        {
            return Ber.Sequence(SnmpConstants.SMI_SEQUENCE, ContextEngineId.Encode(), ContextName.Encode(), Encode());
        }

        internal void DecodeScoped(byte[] data)
        {
            int offset = 0;
            byte[] content = Ber.Expect(data, ref offset, SnmpConstants.SMI_SEQUENCE);
            int position = 0;
            ContextEngineId.Set(Ber.Expect(content, ref position, SnmpConstants.SMI_STRING));
            ContextName.Set(Ber.Expect(content, ref position, SnmpConstants.SMI_STRING));
            Decode(content, ref position);
        }
    }
}
