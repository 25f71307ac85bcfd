// Stand-in for SnmpSharpNet (not served here): SNMP v1/v2c messages, and SNMPv3 messages with the
// User-based Security Model (RFC 3414: password to key, key localisation, HMAC-MD5-96 and
// HMAC-SHA-96, DES-CBC privacy; RFC 3826: AES-128-CFB privacy).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SnmpSharpNet
{
    /// <summary>
    /// An SNMP message.
    /// </summary>
    public abstract class SnmpPacket
    {
        public abstract Pdu Pdu { get; }

        public abstract byte[] encode();

        public abstract void decode(byte[] buffer, int length);

        protected static byte[] Take(byte[] buffer, int length)
        {
            var data = new byte[length];
            Array.Copy(buffer, data, length);
            return data;
        }
    }

    /// <summary>
    /// An SNMP v1 or v2c message: version, community and PDU.
    /// </summary>
    public class SnmpV2Packet : SnmpPacket
    {
        private readonly Pdu _Pdu = new Pdu(PduType.Get);

        public SnmpV2Packet() : this("public")
        {
        }

        public SnmpV2Packet(string community)
        {
            Community = new OctetString(community);
        }

        public SnmpVersion Version { get; set; } = SnmpVersion.Ver2;

        public OctetString Community { get; }

        public override Pdu Pdu => _Pdu;

        public override byte[] encode()
        {
            return Ber.Sequence(SnmpConstants.SMI_SEQUENCE, Ber.Integer((int)Version), Community.Encode(), _Pdu.Encode());
        }

        public override void decode(byte[] buffer, int length)
        {
            int offset = 0;
            byte[] content = Ber.Expect(Take(buffer, length), ref offset, SnmpConstants.SMI_SEQUENCE);
            int position = 0;
            long version = Ber.ToInteger(Ber.Expect(content, ref position, SnmpConstants.SMI_INTEGER));
            if (version != (int)SnmpVersion.Ver1 && version != (int)SnmpVersion.Ver2)
            {
                throw new SnmpException("Not an SNMP v1/v2c message");
            }
            Version = (SnmpVersion)version;
            Community.Set(Ber.Expect(content, ref position, SnmpConstants.SMI_STRING));
            _Pdu.Decode(content, ref position);
        }
    }

    /// <summary>
    /// The USM security parameters of an SNMPv3 message, and the user's secrets.
    /// </summary>
    public class UserSecurityModel
    {
        public OctetString EngineId { get; } = new OctetString();

        public int EngineBoots { get; set; }

        public int EngineTime { get; set; }

        public OctetString SecurityName { get; } = new OctetString();

        public AuthenticationDigests Authentication { get; set; }

        public PrivacyProtocols Privacy { get; set; }

        internal byte[] AuthenticationSecret { get; set; } = new byte[0];

        internal byte[] PrivacySecret { get; set; } = new byte[0];

        internal byte[] AuthenticationParameters { get; set; } = new byte[0];

        internal byte[] PrivacyParameters { get; set; } = new byte[0];

        private static readonly Dictionary<string, byte[]> _KeyCache = new Dictionary<string, byte[]>();
        private static long _Salt = RandomNumberGenerator.GetInt32(int.MaxValue);

        internal byte[] Encode()
        {
            return Ber.Sequence(SnmpConstants.SMI_SEQUENCE, EngineId.Encode(), Ber.Integer(EngineBoots), Ber.Integer(EngineTime),
                SecurityName.Encode(), Ber.Tlv(SnmpConstants.SMI_STRING, AuthenticationParameters),
                Ber.Tlv(SnmpConstants.SMI_STRING, PrivacyParameters));
        }

        internal void Decode(byte[] data)
        {
            int offset = 0;
            byte[] content = Ber.Expect(data, ref offset, SnmpConstants.SMI_SEQUENCE);
            int position = 0;
            EngineId.Set(Ber.Expect(content, ref position, SnmpConstants.SMI_STRING));
            EngineBoots = (int)Ber.ToInteger(Ber.Expect(content, ref position, SnmpConstants.SMI_INTEGER));
            EngineTime = (int)Ber.ToInteger(Ber.Expect(content, ref position, SnmpConstants.SMI_INTEGER));
            SecurityName.Set(Ber.Expect(content, ref position, SnmpConstants.SMI_STRING));
            AuthenticationParameters = Ber.Expect(content, ref position, SnmpConstants.SMI_STRING);
            PrivacyParameters = Ber.Expect(content, ref position, SnmpConstants.SMI_STRING);
        }

        /// <summary>
        /// The key localised to the engine (RFC 3414 A.2): the password hashed over a megabyte of
        /// its repetitions, then hashed again between the engine ID.
        /// </summary>
        internal byte[] LocalizedKey(byte[] password)
        {
            string cacheKey = Authentication + ":" + Convert.ToBase64String(password);
            if (!_KeyCache.TryGetValue(cacheKey, out byte[] userKey))
            {
                if (password.Length == 0)
                {
                    throw new SnmpException("A USM secret may not be empty");
                }
                var expanded = new byte[1048576];
                for (int i = 0; i < expanded.Length; i++)
                {
                    expanded[i] = password[i % password.Length];
                }
                userKey = Hash(expanded);
                _KeyCache[cacheKey] = userKey;
            }
            return Hash(userKey.Concat((byte[])EngineId).Concat(userKey).ToArray());
        }

        private byte[] Hash(byte[] data)
        {
            return Authentication == AuthenticationDigests.SHA1 ? SHA1.HashData(data) : MD5.HashData(data);
        }

        /// <summary>The first 12 bytes of the message's HMAC (HMAC-MD5-96 or HMAC-SHA-96).</summary>
        internal byte[] Digest(byte[] message)
        {
            byte[] key = LocalizedKey(AuthenticationSecret);
            byte[] mac = Authentication == AuthenticationDigests.SHA1 ? HMACSHA1.HashData(key, message) : HMACMD5.HashData(key, message);
            return mac.Take(12).ToArray();
        }

        /// <summary>Encrypts a scoped PDU and sets the privacy parameters (the salt).</summary>
        internal byte[] Encrypt(byte[] plain)
        {
            byte[] key = LocalizedKey(PrivacySecret);
            byte[] salt = new byte[8];
            long counter = System.Threading.Interlocked.Increment(ref _Salt);
            if (Privacy == PrivacyProtocols.DES)
            {
                BigEndian(EngineBoots, salt, 0);
                BigEndian((int)counter, salt, 4);
                PrivacyParameters = salt;
                byte[] padded = new byte[(plain.Length + 7) / 8 * 8];
                Array.Copy(plain, padded, plain.Length);
                using (DES des = DES.Create())
                {
                    des.Key = key.Take(8).ToArray();
                    return des.EncryptCbc(padded, DesIv(key, salt), PaddingMode.None);
                }
            }
            RandomNumberGenerator.Fill(salt);
            PrivacyParameters = salt;
            return AesCfb(key, salt, plain, true);
        }

        /// <summary>Decrypts an encrypted scoped PDU with the message's salt and engine clock.</summary>
        internal byte[] Decrypt(byte[] cipher)
        {
            byte[] key = LocalizedKey(PrivacySecret);
            if (PrivacyParameters.Length != 8)
            {
                throw new SnmpException("Invalid privacy parameters");
            }
            if (Privacy == PrivacyProtocols.DES)
            {
                if (cipher.Length % 8 != 0)
                {
                    throw new SnmpException("Invalid DES encrypted data length");
                }
                using (DES des = DES.Create())
                {
                    des.Key = key.Take(8).ToArray();
                    return des.DecryptCbc(cipher, DesIv(key, PrivacyParameters), PaddingMode.None);
                }
            }
            return AesCfb(key, PrivacyParameters, cipher, false);
        }

        private static byte[] DesIv(byte[] key, byte[] salt)
        {
            return key.Skip(8).Take(8).Select((b, i) => (byte)(b ^ salt[i])).ToArray();
        }

        /// <summary>
        /// AES-128 in 128-bit CFB mode; the IV is the engine boots, the engine time and the salt.
        /// CFB is a stream mode, so the data is padded to whole blocks and cut back after.
        /// </summary>
        private byte[] AesCfb(byte[] key, byte[] salt, byte[] data, bool encrypt)
        {
            byte[] iv = new byte[16];
            BigEndian(EngineBoots, iv, 0);
            BigEndian(EngineTime, iv, 4);
            Array.Copy(salt, 0, iv, 8, 8);
            byte[] padded = new byte[(data.Length + 15) / 16 * 16];
            Array.Copy(data, padded, data.Length);
            using (Aes aes = Aes.Create())
            {
                aes.Key = key.Take(16).ToArray();
                byte[] result = encrypt ? aes.EncryptCfb(padded, iv, PaddingMode.None, 128) : aes.DecryptCfb(padded, iv, PaddingMode.None, 128);
                return result.Take(data.Length).ToArray();
            }
        }

        private static void BigEndian(int value, byte[] target, int offset)
        {
            target[offset] = (byte)(value >> 24);
            target[offset + 1] = (byte)(value >> 16);
            target[offset + 2] = (byte)(value >> 8);
            target[offset + 3] = (byte)value;
        }
    }

    /// <summary>
    /// An SNMPv3 message with the User-based Security Model.
    /// </summary>
    public class SnmpV3Packet : SnmpPacket
    {
        private const byte FlagAuthentication = 0x01;
        private const byte FlagPrivacy = 0x02;
        private const byte FlagReportable = 0x04;

        public SnmpV3Packet()
        {
            MessageId = RandomNumberGenerator.GetInt32(1, int.MaxValue);
        }

        public int MessageId { get; set; }

        public int MaxMessageSize { get; set; } = 65507;

        public bool IsReportable { get; set; }

        public UserSecurityModel USM { get; } = new UserSecurityModel();

        public ScopedPdu ScopedPdu { get; } = new ScopedPdu();

        public override Pdu Pdu => ScopedPdu;

        /// <summary>
        /// A request that asks an agent for its engine ID, boots and time: no user, no security,
        /// reportable, an empty Get.
        /// </summary>
        public static SnmpV3Packet DiscoveryRequest()
        {
            var packet = new SnmpV3Packet { IsReportable = true };
            packet.NoAuthNoPriv(new byte[0]);
            return packet;
        }

        public void NoAuthNoPriv(byte[] userName)
        {
            USM.SecurityName.Set(userName);
            USM.Authentication = AuthenticationDigests.None;
            USM.Privacy = PrivacyProtocols.None;
        }

        public void authNoPriv(byte[] userName, byte[] authenticationPassword, AuthenticationDigests authenticationProtocol)
        {
            NoAuthNoPriv(userName);
            USM.Authentication = authenticationProtocol;
            USM.AuthenticationSecret = authenticationPassword;
        }

        public void authPriv(byte[] userName, byte[] authenticationPassword, AuthenticationDigests authenticationProtocol,
            byte[] privacyPassword, PrivacyProtocols privacyProtocol)
        {
            authNoPriv(userName, authenticationPassword, authenticationProtocol);
            USM.Privacy = privacyProtocol;
            USM.PrivacySecret = privacyPassword;
        }

        public void SetEngineId(byte[] engineId)
        {
            USM.EngineId.Set(engineId);
            ScopedPdu.ContextEngineId.Set(engineId);
        }

        public void SetEngineTime(int engineBoots, int engineTime)
        {
            USM.EngineBoots = engineBoots;
            USM.EngineTime = engineTime;
        }

        public override byte[] encode()
        {
            bool authentication = USM.Authentication != AuthenticationDigests.None;
            bool privacy = authentication && USM.Privacy != PrivacyProtocols.None;
            byte flags = (byte)((authentication ? FlagAuthentication : 0) | (privacy ? FlagPrivacy : 0) | (IsReportable ? FlagReportable : 0));

            byte[] scoped = ScopedPdu.EncodeScoped();
            USM.PrivacyParameters = new byte[0];
            byte[] messageData = privacy ? Ber.Tlv(SnmpConstants.SMI_STRING, USM.Encrypt(scoped)) : scoped;
            USM.AuthenticationParameters = new byte[authentication ? 12 : 0];
            byte[] security = Ber.Tlv(SnmpConstants.SMI_STRING, USM.Encode());
            byte[] header = Ber.Sequence(SnmpConstants.SMI_SEQUENCE, Ber.Integer(MessageId), Ber.Integer(MaxMessageSize),
                Ber.Tlv(SnmpConstants.SMI_STRING, new[] { flags }), Ber.Integer(3));
            byte[] message = Ber.Sequence(SnmpConstants.SMI_SEQUENCE, Ber.Integer(3), header, security, messageData);
            if (authentication)
            {
                // The authentication parameters sit just before the privacy parameters at the end
                // of the security parameters.
                int position = message.Length - messageData.Length - Ber.Tlv(SnmpConstants.SMI_STRING, USM.PrivacyParameters).Length - 12;
                USM.AuthenticationParameters = USM.Digest(message);
                Array.Copy(USM.AuthenticationParameters, 0, message, position, 12);
            }
            return message;
        }

        public override void decode(byte[] buffer, int length)
        {
            byte[] message = Take(buffer, length);
            int offset = 0;
            byte[] content = Ber.Expect(message, ref offset, SnmpConstants.SMI_SEQUENCE);
            int position = 0;
            if (Ber.ToInteger(Ber.Expect(content, ref position, SnmpConstants.SMI_INTEGER)) != 3)
            {
                throw new SnmpException("Not an SNMPv3 message");
            }
            byte[] header = Ber.Expect(content, ref position, SnmpConstants.SMI_SEQUENCE);
            int inner = 0;
            MessageId = (int)Ber.ToInteger(Ber.Expect(header, ref inner, SnmpConstants.SMI_INTEGER));
            MaxMessageSize = (int)Ber.ToInteger(Ber.Expect(header, ref inner, SnmpConstants.SMI_INTEGER));
            byte[] flags = Ber.Expect(header, ref inner, SnmpConstants.SMI_STRING);
            byte flag = flags.Length > 0 ? flags[0] : (byte)0;
            IsReportable = (flag & FlagReportable) != 0;
            USM.Decode(Ber.Expect(content, ref position, SnmpConstants.SMI_STRING));

            if ((flag & FlagAuthentication) != 0)
            {
                if (USM.Authentication == AuthenticationDigests.None || USM.AuthenticationParameters.Length != 12)
                {
                    throw new SnmpException("Authenticated message without authentication parameters");
                }
                byte[] received = USM.AuthenticationParameters;
                int at = IndexOf(message, received);
                Array.Clear(message, at, 12);
                bool valid = USM.Digest(message).SequenceEqual(received);
                Array.Copy(received, 0, message, at, 12);
                if (!valid)
                {
                    throw new SnmpException("Authentication of the message failed");
                }
            }

            byte[] scoped;
            if ((flag & FlagPrivacy) != 0)
            {
                scoped = USM.Decrypt(Ber.Expect(content, ref position, SnmpConstants.SMI_STRING));
            }
            else
            {
                int start = position;
                Ber.Expect(content, ref position, SnmpConstants.SMI_SEQUENCE);
                scoped = content.Skip(start).Take(position - start).ToArray();
            }
            ScopedPdu.DecodeScoped(scoped);
        }

        private static int IndexOf(byte[] data, byte[] part)
        {
            for (int i = 0; i + part.Length <= data.Length; i++)
            {
                if (data.Skip(i).Take(part.Length).SequenceEqual(part))
                {
                    return i;
                }
            }
            throw new SnmpException("Authentication parameters not found");
        }
    }
}
