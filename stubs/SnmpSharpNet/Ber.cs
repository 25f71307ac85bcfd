// Stand-in for SnmpSharpNet (not served here): BER encoding and decoding of the ASN.1 types that
// SNMP messages carry (X.690 definite lengths).
using System;
using System.Collections.Generic;
using System.IO;

namespace SnmpSharpNet
{
    /// <summary>
    /// Writes and reads BER type-length-value triples.
    /// </summary>
    internal static class Ber
    {
        public static byte[] Tlv(byte type, byte[] value)
        {
            var output = new MemoryStream();
            output.WriteByte(type);
            if (value.Length < 0x80)
            {
                output.WriteByte((byte)value.Length);
            }
            else
            {
                var length = new List<byte>();
                for (int n = value.Length; n > 0; n >>= 8)
                {
                    length.Insert(0, (byte)n);
                }
                output.WriteByte((byte)(0x80 | length.Count));
                output.Write(length.ToArray(), 0, length.Count);
            }
            output.Write(value, 0, value.Length);
            return output.ToArray();
        }

        public static byte[] Sequence(byte type, params byte[][] parts)
        {
            var content = new MemoryStream();
            foreach (byte[] part in parts)
            {
                content.Write(part, 0, part.Length);
            }
            return Tlv(type, content.ToArray());
        }

        /// <summary>Two's complement, shortest form.</summary>
        public static byte[] Integer(long value, byte type = SnmpConstants.SMI_INTEGER)
        {
            var bytes = new List<byte>();
            do
            {
                bytes.Insert(0, (byte)value);
                value >>= 8;
            }
            while (!((value == 0 && (bytes[0] & 0x80) == 0) || (value == -1 && (bytes[0] & 0x80) != 0)));
            return Tlv(type, bytes.ToArray());
        }

        /// <summary>An unsigned value (Counter32, Gauge32, TimeTicks, Counter64).</summary>
        public static byte[] Unsigned(ulong value, byte type)
        {
            var bytes = new List<byte>();
            do
            {
                bytes.Insert(0, (byte)value);
                value >>= 8;
            }
            while (value != 0);
            if ((bytes[0] & 0x80) != 0)
            {
                bytes.Insert(0, 0);
            }
            return Tlv(type, bytes.ToArray());
        }

        /// <summary>
        /// Reads one TLV at offset; returns its type and value, and moves offset past it.
        /// </summary>
        public static byte Read(byte[] data, ref int offset, out byte[] value)
        {
            if (offset + 2 > data.Length)
            {
                throw new SnmpException("Truncated BER data");
            }
            byte type = data[offset++];
            int length = data[offset++];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                if (count == 0 || count > 4 || offset + count > data.Length)
                {
                    throw new SnmpException("Unsupported BER length");
                }
                length = 0;
                for (int i = 0; i < count; i++)
                {
                    length = (length << 8) | data[offset++];
                }
            }
            if (length < 0 || offset + length > data.Length)
            {
                throw new SnmpException("Truncated BER data");
            }
            value = new byte[length];
            Array.Copy(data, offset, value, 0, length);
            offset += length;
            return type;
        }

        /// <summary>Reads a TLV that must be of the given type.</summary>
        public static byte[] Expect(byte[] data, ref int offset, byte type)
        {
            byte found = Read(data, ref offset, out byte[] value);
            if (found != type)
            {
                throw new SnmpException(string.Format("Expected BER type 0x{0:x2}, found 0x{1:x2}", type, found));
            }
            return value;
        }

        public static long ToInteger(byte[] value)
        {
            long result = value.Length > 0 && (value[0] & 0x80) != 0 ? -1 : 0;
            foreach (byte b in value)
            {
                result = (result << 8) | b;
            }
            return result;
        }

        public static ulong ToUnsigned(byte[] value)
        {
            ulong result = 0;
            foreach (byte b in value)
            {
                result = (result << 8) | b;
            }
            return result;
        }
    }

    /// <summary>
    /// An error in an SNMP message or exchange.
    /// </summary>
    public class SnmpException : Exception
    {
        /// <summary>
        /// Every error in this stub is this one class carrying only a message, whereas SnmpSharpNet
        /// also raises subclasses such as SnmpDecodingException and SnmpAuthenticationException, so
        /// a catch written for those never fires here.
        /// </summary>
        public SnmpException(string message) : base(message)
        {
        }
    }
}
