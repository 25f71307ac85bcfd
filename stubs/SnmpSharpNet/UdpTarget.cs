// Stand-in for SnmpSharpNet (not served here): an SNMP agent reached over UDP, with the request
// parameters of v1/v2c (community) and of v3 (USM user and engine).
using System;
using System.Net;
using System.Net.Sockets;

namespace SnmpSharpNet
{
    /// <summary>
    /// Parameters of a v1/v2c request.
    /// </summary>
    public class AgentParameters
    {
        public AgentParameters(OctetString community)
        {
            Community = community;
        }

        public OctetString Community { get; }

        public SnmpVersion Version { get; set; } = SnmpVersion.Ver1;
    }

    /// <summary>
    /// Parameters of a v3 request: the user and its secrets, and the agent's engine, which
    /// UdpTarget.Discovery fills in.
    /// </summary>
    public class SecureAgentParameters
    {
        public OctetString SecurityName { get; } = new OctetString();

        public AuthenticationDigests Authentication { get; set; }

        public OctetString AuthenticationSecret { get; } = new OctetString();

        public PrivacyProtocols Privacy { get; set; }

        public OctetString PrivacySecret { get; } = new OctetString();

        public bool Reportable { get; set; } = true;

        public OctetString EngineId { get; } = new OctetString();

        public int EngineBoots { get; set; }

        public int EngineTime { get; set; }
    }

    /// <summary>
    /// An agent at an address and port, asked with the target's timeout and retries.
    /// </summary>
    public class UdpTarget
    {
        private readonly IPEndPoint _Peer;
        private readonly int _Timeout;
        private readonly int _Retry;
        private Socket _Socket;

        public UdpTarget(IPAddress peer) : this(peer, 161, 2000, 2)
        {
        }

        public UdpTarget(IPAddress peer, int port, int timeout, int retry)
        {
            _Peer = new IPEndPoint(peer, port);
            _Timeout = timeout;
            _Retry = retry;
        }

        /// <summary>
        /// Sends a v1/v2c request and gives the agent's answer.
        /// </summary>
        public SnmpPacket Request(Pdu pdu, AgentParameters param)
        {
            var packet = new SnmpV2Packet(param.Community.ToString()) { Version = param.Version };
            CopyPdu(pdu, packet.Pdu);
            byte[] answer = Exchange(packet.encode(), out int length);
            var response = new SnmpV2Packet(param.Community.ToString());
            response.decode(answer, length);
            return response;
        }

        /// <summary>
        /// Sends a v3 request with the user of the parameters and gives the agent's answer.
        /// </summary>
        public SnmpPacket Request(Pdu pdu, SecureAgentParameters param)
        {
            SnmpV3Packet packet = Secure(param);
            CopyPdu(pdu, packet.ScopedPdu);
            byte[] answer = Exchange(packet.encode(), out int length);
            SnmpV3Packet response = Secure(param);
            response.decode(answer, length);
            return response;
        }

        /// <summary>
        /// Asks the agent for its engine ID, boots and time and keeps them in the parameters.
        /// </summary>
        public bool Discovery(SecureAgentParameters param)
        {
            SnmpV3Packet packet = SnmpV3Packet.DiscoveryRequest();
            byte[] answer = Exchange(packet.encode(), out int length);
            packet.decode(answer, length);
            if (packet.USM.EngineId.Length == 0)
            {
                return false;
            }
            param.EngineId.Set((byte[])packet.USM.EngineId);
            param.EngineBoots = packet.USM.EngineBoots;
            param.EngineTime = packet.USM.EngineTime;
            return true;
        }

        public void Close()
        {
            _Socket?.Close();
            _Socket = null;
        }

        private static SnmpV3Packet Secure(SecureAgentParameters param)
        {
            var packet = new SnmpV3Packet { IsReportable = param.Reportable };
            byte[] user = (byte[])param.SecurityName;
            if (param.Authentication == AuthenticationDigests.None)
            {
                packet.NoAuthNoPriv(user);
            }
            else if (param.Privacy == PrivacyProtocols.None)
            {
                packet.authNoPriv(user, (byte[])param.AuthenticationSecret, param.Authentication);
            }
            else
            {
                packet.authPriv(user, (byte[])param.AuthenticationSecret, param.Authentication, (byte[])param.PrivacySecret, param.Privacy);
            }
            packet.SetEngineId((byte[])param.EngineId);
            packet.SetEngineTime(param.EngineBoots, param.EngineTime);
            return packet;
        }

        private static void CopyPdu(Pdu source, Pdu target)
        {
            target.Type = source.Type;
            target.RequestId = source.RequestId;
            target.VbList.Clear();
            foreach (Vb vb in source.VbList)
            {
                target.VbList.Add(vb);
            }
        }

        /// <summary>
        /// Sends the request, waiting the timeout for an answer, as many times as the retries
        /// allow after the first.
        /// </summary>
        private byte[] Exchange(byte[] request, out int length)
        {
            if (_Socket == null)
            {
                _Socket = new Socket(_Peer.AddressFamily, SocketType.Dgram, ProtocolType.Udp) { ReceiveTimeout = _Timeout };
            }
            var buffer = new byte[65535];
            for (int attempt = 0; attempt <= _Retry; attempt++)
            {
                _Socket.SendTo(request, _Peer);
                try
                {
                    EndPoint from = new IPEndPoint(_Peer.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0);
                    length = _Socket.ReceiveFrom(buffer, ref from);
                    return buffer;
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut)
                {
                }
            }
            throw new SnmpException("Request has reached maximum retries.");
        }
    }
}
