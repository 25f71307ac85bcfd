/*
 * Queries network devices over SNMP on UDP port 161, either one host at a time or by a broadcast
 * or multicast discovery, in v2c with a community string or in v3 with a user name and password.
 * Each method builds a Get for the identifiers in the caller's list. It sends the Get through
 * SnmpSharpNet's UdpTarget or through a raw UDP socket whose packets it encodes and decodes
 * itself. Every accepted reply becomes a dictionary from identifier text to value text, with the
 * responder's address under the OID_IPAddress key, and that dictionary goes to the caller's
 * delegate through the WPF application dispatcher. The v3 paths first get the agent's engine ID,
 * boots and time from a discovery exchange, and only then send the authenticated Get. Calls share
 * only the static timeout fields; caught failures go to the console, and apart from the decode
 * fallbacks the delegate then gets nothing for that reply.
 */
using SnmpSharpNet;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows;

namespace Jalrovik.Driver.DeviceSettingsApp.Discovery.Snmp
{
    /// <summary>
    /// Holds no instance fields; every call builds its own sockets, packets and dictionaries, so
    /// separate calls are tied together only through the static timeouts.
    /// </summary>
    internal class SnmpManager
    {
        /// <summary>
        /// Backing field for Instance, created on first access and reused after that.
        /// </summary>
        private static SnmpManager _instance;

        /// <summary>
        /// Length in milliseconds of the listening window of both broadcast methods. It starts at
        /// 4000, and an IPv6 SendBroadcast sets it to 5000. Nothing sets it back, so every later
        /// broadcast in the process, v2c or v3, then listens for 5000.
        /// </summary>
        private static int _discoveryTimeOut = 4000;
        /// <summary>
        /// Per-receive wait in milliseconds, used both as each socket's ReceiveTimeout and as the
        /// UdpTarget timeout. A receive that waits longer throws, and each method treats that as no
        /// reply.
        /// </summary>
        public static readonly int ReceiveTimeOut = 2000;

        /// <summary>
        /// Lazily created shared instance; the ??= assignment builds it on the first read only.
        /// </summary>
        public static SnmpManager Instance => _instance ??= new SnmpManager();

        /// <summary>
        /// SNMP v2c
        /// </summary>
        /// <param name="ip_address"></param>
        /// <param name="oidList"></param>
        public void GetRequest(string ip_address, string readCommunity, List<OID> oidList, Action<Dictionary<string, string>> delegateMethod)
        {
            Dictionary<string, string> responseDict;
            // Community string and protocol version travel with every request through these
            // parameters; Ver2 makes the target build a v2c packet, which is why the reply is cast
            // to SnmpV2Packet below.
            AgentParameters param = new(new OctetString(readCommunity));
            param.Version = SnmpVersion.Ver2;

            // Agent port 161, a 2000 ms timeout and 1 retry. IPAddress.Parse runs before any try,
            // so a blank or malformed address throws FormatException, or ArgumentNullException for
            // null, straight to the caller.
            UdpTarget target = new(IPAddress.Parse(ip_address), 161, ReceiveTimeOut, 1);
            Pdu pdu = new(PduType.Get);
            // An empty list sends nothing and never calls the delegate. The target is closed here
            // because this path returns before the Close at the end.
            if (oidList.Count < 1)
            {
                target.Close();
                return;
            }
            foreach (OID oid in oidList)
            {
                // Each varbind carries only its identifier; the agent fills in the values in its
                // reply.
                pdu.VbList.Add(oid.Identifier);
            }

            try
            {
                // Request sends the Get and waits for the reply according to the timeout and retry
                // given above. Anything that Request or the cast throws is logged by the catch
                // below.
                SnmpV2Packet response = (SnmpV2Packet)target.Request(pdu, param);
                if (response != null)
                {
                    // A non-zero error status means the agent rejected the request. It is logged
                    // together with the index of the failing varbind, and the delegate is not
                    // called.
                    if (response.Pdu.ErrorStatus != 0)
                        Console.WriteLine("GetRequest: Error in SNMP reply. Error {0} index {1}", response.Pdu.ErrorStatus, response.Pdu.ErrorIndex);
                    else
                    {
                        // Logs only the first returned varbind as a trace of the exchange.
                        Console.WriteLine("Get-Request OID : {0}  Response : {1}", response.Pdu.VbList[0].Oid, response.Pdu.VbList[0].Value);
                        // The dictionary starts with the queried address under the OID_IPAddress
                        // identifier, so the delegate can tell which host answered.
                        responseDict = new Dictionary<string, string> { { OID.OID_IPAddress.Identifier, ip_address } };
                        // One entry per requested identifier, in request order; varbinds are
                        // matched by identifier, not by position. Example: a request for A and B
                        // answered with only A gives OID_IPAddress mapped to the address, A mapped
                        // to A's value text, and B mapped to null.
                        foreach (OID oid in oidList)
                        {
                            Vb? vb = response.Pdu.VbList.FirstOrDefault(o => o.Oid.Equals(oid.Identifier));
                            if (vb == null)
                            {
                                // A requested identifier that the agent did not return maps to
                                // null, so the delegate can tell a missing value from an empty
                                // one.
                                responseDict.Add(oid.Identifier, null);
                            }
                            else
                            {
                                // When the key is already present, for instance for an identifier
                                // equal to OID_IPAddress's or one listed twice, the earlier value
                                // stays.
                                if (!responseDict.ContainsKey(oid.Identifier))
                                {
                                    responseDict.Add(oid.Identifier, vb.Value.ToString());
                                }
                            }
                        }

                        // Dispatcher.Invoke runs the delegate on the UI thread and blocks this
                        // thread until it returns, so handlers may update UI-bound state directly.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            delegateMethod.Invoke(responseDict);
                        });
                    }
                }
                else
                {
                    // A null reply is only logged; the delegate is not called.
                    Console.WriteLine("No response received from SNMP agent.");
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged. The exception does not reach the caller, and the
                // delegate is not called.
                Console.WriteLine("GetRequest: Request failed with exception: {0}", ex.Message);
            }
            // Reached on every path past the list check, success or failure, because the catch
            // swallows the exception.
            target.Close();
        }

        /// <summary>
        /// Performs the same v2c Get as GetRequest, but over a raw UDP socket: the packet is
        /// encoded here, sent with SendTo, and the single datagram that comes back is decoded by
        /// hand. A blank or unparsable address returns silently without sending anything.
        /// </summary>
        public void GetRequest_v2(string ip_address, string readCommunity, List<OID> oidList, Action<Dictionary<string, string>> delegateMethod)
        {
            if (string.IsNullOrWhiteSpace(ip_address))
            {
                return;
            }

            if (!IPAddress.TryParse(ip_address, out IPAddress? ipaddr))
            {
                return;
            }

            using Socket sendsocket = new(ipaddr.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            // Applies to the single ReceiveFrom below. If no datagram arrives within 2000 ms,
            // ReceiveFrom throws SocketException, which is logged as a failed response.
            sendsocket.ReceiveTimeout = ReceiveTimeOut;

            // Agent port 161. It is also the seed endpoint that ReceiveFrom later overwrites with
            // the sender's endpoint.
            IPEndPoint iPEndPoint = new(ipaddr, 161);
            // Encoded for the request; the reply is decoded into a packet of its own.
            SnmpV2Packet packet = new(readCommunity);
            // An empty list returns before anything is encoded or sent; the using declaration
            // would dispose the socket even without the explicit Close.
            if (oidList.Count < 1)
            {
                sendsocket.Close();
                return;
            }
            foreach (OID oid in oidList)
            {
                packet.Pdu.VbList.Add(oid.Identifier);
            }

            // BER-encodes the community, the version and the Get PDU into one datagram.
            byte[] bytedata = packet.encode();

            try
            {
                // The socket is unbound until this SendTo, which binds it to an ephemeral local
                // port; that is the port where the reply arrives.
                sendsocket.SendTo(bytedata, iPEndPoint);
            }
            catch (SocketException e)
            {
                Console.WriteLine("Send GET-Request: Request failed with exception: {0}", e.Message);
                sendsocket.Close();
                return;
            }

            // Reply buffer of 32768 bytes; recv tells decode how many of these bytes hold the
            // datagram.
            byte[] receivedata = new byte[32768];

            int recv = 0;
            EndPoint ep = iPEndPoint;
            try
            {
                // Accepts a datagram from any sender on the bound port. ep comes back as that
                // sender's endpoint, which is used below only in the log line.
                recv = sendsocket.ReceiveFrom(receivedata, ref ep);
                iPEndPoint = ep as IPEndPoint;
            }
            catch (SocketException e)
            {
                Console.WriteLine("GET-Request Response: Response failed with exception: {0}", e.Message);
                sendsocket.Close();
                return;
            }

            // A zero-length datagram is skipped silently, with no decode and no delegate call.
            if (recv > 0)
            {
                try
                {
                    // A fresh packet, so that the request's placeholder varbinds are never read as
                    // the reply's.
                    packet = new SnmpV2Packet(readCommunity);
                    // decode parses only the first recv bytes of the buffer and fills the packet's
                    // PDU from them.
                    packet.decode(receivedata, recv);

                    // The logged address is the datagram's sender; the dictionary below uses the
                    // queried address instead.
                    Console.WriteLine("Get-Request OID : {0}  Response : {1}  IP Address : {2}", packet.Pdu.VbList[0].Oid, packet.Pdu.VbList[0].Value, iPEndPoint.Address);

                    Dictionary<string, string> responseDict = new();
                    responseDict.Add(OID.OID_IPAddress.Identifier, ipaddr.ToString());
                    // Unlike GetRequest, the error status is not checked here, so an error reply
                    // is still passed on, with values taken from whatever varbinds it carries.
                    foreach (OID oid in oidList)
                    {
                        Vb? vb = packet.Pdu.VbList.FirstOrDefault(o => o.Oid.Equals(oid.Identifier));
                        if (vb == null)
                        {
                            responseDict.Add(oid.Identifier, null);
                        }
                        else
                        {
                            if (!responseDict.ContainsKey(oid.Identifier))
                            {
                                responseDict.Add(oid.Identifier, vb.Value.ToString());
                            }
                        }
                    }

                    // Synchronous hand-off to the UI thread, once for this single reply.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        delegateMethod.Invoke(responseDict);
                    });
                }
                catch (Exception e)
                {
                    Console.WriteLine("Received Packet Parsing: Packet decode failed with exception: {0}", e.Message);
                    // If decoding throws, the callback still receives whatever varbinds of the
                    // reply the packet holds at that point. This happens only when it holds any
                    // and the first value's text is non-blank.
                    if (packet.Pdu.VbCount > 0 && !string.IsNullOrWhiteSpace(packet.Pdu.VbList[0].Value.ToString()))
                    {
                        // Same per-identifier mapping as above, run over the partly filled packet;
                        // identifiers the decode had not reached yet map to null.
                        Dictionary<string, string> responseDict = new();
                        responseDict.Add(OID.OID_IPAddress.Identifier, ipaddr.ToString());
                        foreach (OID oid in oidList)
                        {
                            Vb? vb = packet.Pdu.VbList.FirstOrDefault(o => o.Oid.Equals(oid.Identifier));
                            if (vb == null)
                            {
                                responseDict.Add(oid.Identifier, null);
                            }
                            else
                            {
                                if (!responseDict.ContainsKey(oid.Identifier))
                                {
                                    responseDict.Add(oid.Identifier, vb.Value.ToString());
                                }
                            }
                        }

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            delegateMethod.Invoke(responseDict);
                        });
                    }
                }
            }
            // Explicit close on the paths that get this far; the using declaration disposes the
            // socket again at scope end, which has no further effect.
            sendsocket.Close();
        }

        /// <summary>
        /// SNMP v3
        /// </summary>
        /// <param name="ip_address"></param>
        /// <param name="readonlyUsername"></param>
        /// <param name="readonlyPassword"></param>
        /// <param name="authenticationDigest"></param>
        /// <param name="privacyProtocol"></param>
        /// <param name="oidList"></param>
        public void GetRequestV3(string ip_address, string readonlyUsername, string readonlyPassword, AuthenticationDigests authenticationDigest, PrivacyProtocols privacyProtocol, List<OID> oidList, Action<Dictionary<string, string>> delegateMethod)
        {
            Dictionary<string, string> responseDict;
            // Create Target
            UdpTarget target = new(IPAddress.Parse(ip_address));
            // Starts empty. Discovery below fills in the agent's engine ID, boots and time, which
            // the authenticated request on this target needs.
            SecureAgentParameters param = new();

            // Discover the engine ID and set the USM parameters
            try
            {
                // Discovery sends an unauthenticated probe and reads the agent's report. A false
                // result or an exception ends the call before any credentials are applied or the
                // Get is built.
                if (target.Discovery(param) == false)
                {
                    Console.WriteLine("Discovery failed. Unable to continue...");
                    target.Close();
                    return;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetRequestV3: Discovery failed with exception: {0}", ex.Message);
                target.Close();
                return;
            }

            // Credentials are applied only after discovery. The password serves as the
            // authentication secret and, when privacy is on, as the privacy secret as well.
            param.Authentication = authenticationDigest;
            // With None, no authentication secret is set. Privacy is still assigned from
            // privacyProtocol below, whatever the authentication setting is.
            if (param.Authentication != AuthenticationDigests.None)
            {
                param.AuthenticationSecret.Set(readonlyPassword);
            }
            param.Privacy = privacyProtocol;
            if (param.Privacy != PrivacyProtocols.None)
            {
                param.PrivacySecret.Set(readonlyPassword);
            }

            // Reportable false asks the agent not to answer failures with a report PDU; the report
            // branch below still logs a report if one comes back.
            param.SecurityName.Set(readonlyUsername);
            param.Reportable = false;

            //Request
            Pdu pdu = new(PduType.Get);
            // Checked only now, after the discovery exchange has already taken place; an empty
            // list returns without calling the delegate.
            if (oidList.Count < 1)
            {
                target.Close();
                return;
            }
            foreach (OID oid in oidList)
            {
                pdu.VbList.Add(oid.Identifier);
            }

            SnmpV3Packet? response;

            try
            {
                // The cast expects an SNMPv3 reply. The SecureAgentParameters make Request encode
                // the Get with the engine values and secrets set above.
                response = (SnmpV3Packet)target.Request(pdu, param);
                if (response == null)
                {
                    Console.WriteLine("No response received from SNMPV3 agent.");
                }
                else if (response.ScopedPdu.Type == PduType.Report)
                {
                    // Check for out of sync engine ID errors
                    Console.WriteLine("SNMPv3 report:");
                    // A report in place of a response carries USM statistics counters, such as
                    // unknown engine ID or unknown user name. Each varbind is logged with its type
                    // name, and the delegate is not called.
                    foreach (Vb v in response.ScopedPdu.VbList)
                    {
                        Console.WriteLine("{0} -> ({1}) {2}", v.Oid, SnmpConstants.GetTypeName(v.Value.Type), v.Value);
                    }
                }
                else
                {
                    // Same status check and identifier mapping as GetRequest, with the queried
                    // address under OID_IPAddress.
                    if (response.Pdu.ErrorStatus != 0)
                        Console.WriteLine("GetRequestV3: Error in SNMP reply. Error {0} index {1}", response.Pdu.ErrorStatus, response.Pdu.ErrorIndex);
                    else
                    {
                        responseDict = new Dictionary<string, string> { { OID.OID_IPAddress.Identifier, ip_address } };
                        foreach (OID oid in oidList)
                        {
                            Vb? vb = response.Pdu.VbList.FirstOrDefault(o => o.Oid.Equals(oid.Identifier));
                            if (vb == null)
                            {
                                responseDict.Add(oid.Identifier, null);
                            }
                            else
                            {
                                if (!responseDict.ContainsKey(oid.Identifier))
                                {
                                    responseDict.Add(oid.Identifier, vb.Value.ToString());
                                }
                            }
                        }

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            delegateMethod.Invoke(responseDict);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetRequestV3: Request failed with exception: {0}", ex.Message);
                // The exception goes no further than this log line.
                response = null;
            }

            // Closed on every path that gets past discovery, including after a report reply or an
            // error reply.
            target.Close();
        }

        /// <summary>
        /// v3 Get to one host over raw sockets. A discovery request gets the agent's engine values,
        /// then an authenticated Get goes out on a second socket. If anything in the main path
        /// throws outside the inner receive handler, the catch below rebuilds the packet and sends
        /// the Get again, when discovery gave an engine ID.
        /// </summary>
        public void GetRequestV3_v2(string ip_address, string readonlyUsername, string readonlyPassword, AuthenticationDigests authenticationDigest, PrivacyProtocols privacyProtocol, List<OID> oidList, Action<Dictionary<string, string>> delegateMethod)
        {
            // An unparsable address returns before any socket exists; TryParse also rejects null
            // and blank text, so no separate blank check is needed.
            if (!IPAddress.TryParse(ip_address, out IPAddress? ipaddr))
            {
                return;
            }
            using Socket sendsocket = new(ipaddr.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            // Limits the wait for the discovery reply; the Get later waits on a separate socket
            // with its own timeout of the same length.
            sendsocket.ReceiveTimeout = ReceiveTimeOut;

            // Destination of the discovery probe, at agent port 161.
            IPEndPoint iPEndPt = new(ipaddr, 161);

            //Discover the Engine ID

            // construct a blank version 3 packet
            SnmpV3Packet discover_packet = SnmpV3Packet.DiscoveryRequest();   // Build a discovery packet to request the engine ID

            // ensure we receive a report request
            discover_packet.IsReportable = true;
            // convert packet to a bytearray for sending
            byte[] bytedata = discover_packet.encode();
            // This send is outside any try, so a socket error here propagates to the caller.
            sendsocket.SendTo(bytedata, iPEndPt);
            // A separate endpoint seeds ReceiveFrom and is replaced with the sender's endpoint;
            // nothing reads it after that.
            IPEndPoint iPEndPoint = new(ipaddr, 161);
            // create byte array for the return response
            byte[] receivedata = new byte[32768];

            int recv = 0;
            EndPoint ep = iPEndPoint;
            try
            {
                // Any failure, including a timeout, is folded into recv = -1, and the method then
                // returns silently below.
                recv = sendsocket.ReceiveFrom(receivedata, ref ep);
                iPEndPoint = ep as IPEndPoint;
            }
            catch
            {
                recv = -1;
            }

            // Without a discovery reply there is no engine ID to authenticate with, so the method
            // returns without calling the delegate.
            if (recv <= 0)
            {
                // No response received of SNMP report
                return;
            }
            // Parse response packet
            SnmpV3Packet reply_packet;
            try
            {
                // Decoding the report into discover_packet itself leaves the agent's engine ID,
                // boots, time and maximum message size in its fields, and the code below copies
                // them into the Get.
                discover_packet.decode(receivedata, recv);

                // create an empty SNMP V3 packet to contain the report
                reply_packet = new SnmpV3Packet();
                // create a USM authentication object to validate
                if (authenticationDigest == AuthenticationDigests.None)
                {
                    // With no authentication there is no privacy either, whatever privacyProtocol
                    // says: the security level is chosen by authenticationDigest first.
                    reply_packet.NoAuthNoPriv(Encoding.UTF8.GetBytes(readonlyUsername));
                }
                else
                {
                    if (privacyProtocol == PrivacyProtocols.None)
                    {
                        // Authentication only, with the password as key material and the user name
                        // and password passed as UTF-8 bytes.
                        reply_packet.authNoPriv(Encoding.UTF8.GetBytes(readonlyUsername), Encoding.UTF8.GetBytes(readonlyPassword), authenticationDigest);
                    }
                    else
                    {
                        // Authentication and privacy are both keyed from the same password.
                        reply_packet.authPriv(Encoding.UTF8.GetBytes(readonlyUsername), Encoding.UTF8.GetBytes(readonlyPassword), authenticationDigest, Encoding.UTF8.GetBytes(readonlyPassword), privacyProtocol);
                    }
                }
                // set the authoritative (remote) engine ID, engine boots and engine time
                reply_packet.SetEngineId((byte[])discover_packet.USM.EngineId);
                // Boots and time place the Get inside the agent's time window; they come straight
                // from the report that was just decoded.
                reply_packet.SetEngineTime(discover_packet.USM.EngineBoots, discover_packet.USM.EngineTime);

                // copy the max message size
                reply_packet.MaxMessageSize = discover_packet.MaxMessageSize;

                // Request OID data

                reply_packet.ScopedPdu.Type = PduType.Get;
                // An empty list returns here, after discovery and before the Get is encoded; the
                // using declaration still disposes the discovery socket.
                if (oidList.Count < 1)
                {
                    return;
                }
                foreach (OID oid in oidList)
                {
                    reply_packet.ScopedPdu.VbList.Add(oid.Identifier);
                }

                // Encoding applies the authentication digest and, when privacy is set, encryption,
                // using the credentials and engine values stored on the packet.
                bytedata = reply_packet.encode();

                // A second socket, so the Get goes out from a new ephemeral port; nothing more is
                // read from the discovery socket.
                using (Socket socket = new(ipaddr.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
                {
                    socket.ReceiveTimeout = ReceiveTimeOut;
                    IPEndPoint sendpoint = new(ipaddr, 161);
                    socket.SendTo(bytedata, sendpoint);

                    try
                    {
                        EndPoint epv = sendpoint;
                        // The same 32768-byte buffer is reused; the discovery datagram has already
                        // been decoded, so overwriting the buffer loses nothing.
                        recv = socket.ReceiveFrom(receivedata, ref epv);
                        sendpoint = epv as IPEndPoint;

                        if (recv > 0)
                        {
                            // Decoding into reply_packet uses the credentials set above. If it
                            // throws, the inner catch logs the failure and the outer retry is not
                            // entered.
                            reply_packet.decode(receivedata, recv);

                            // An unknownEngineIDs counter in the reply means the agent did not
                            // accept the engine values that were sent. Here it is only logged, and
                            // the checks below still run.
                            Vb? vb = reply_packet.ScopedPdu.VbList.FirstOrDefault(o => o.Oid.Equals(SnmpConstants.usmStatsUnknownEngineIDs));

                            if (vb != null)
                            {
                                Console.WriteLine("SNMP agent {0}: SNMPv3 Get-Request failed OID {1},  Response : {2}", sendpoint.Address, vb.Oid, vb.Value);
                            }

                            // Only an error-free reply with at least one varbind goes further; any
                            // other reply ends the call with nothing logged and no delegate call.
                            if (reply_packet.ScopedPdu.ErrorStatus == 0 && reply_packet.ScopedPdu.VbCount > 0)
                            {
                                // An unknownSecurityNames counter means the agent does not know
                                // readonlyUsername; this is logged in place of a result.
                                vb = reply_packet.ScopedPdu.VbList.FirstOrDefault(o => o.Oid.Equals(SnmpConstants.usmStatsUnknownSecurityNames));

                                if (vb != null)
                                {
                                    Console.WriteLine("SNMP agent {0}: SNMPv3 Get-Request failed OID {1},  Response : {2}", sendpoint.Address, vb.Oid, vb.Value);
                                }
                                else
                                {
                                    // The mapping reads reply_packet.Pdu and puts the queried
                                    // address, not the reply's sender, under OID_IPAddress.
                                    Dictionary<string, string> responseDict = new() { { OID.OID_IPAddress.Identifier, ipaddr.ToString() } };
                                    foreach (OID oid in oidList)
                                    {
                                        vb = reply_packet.Pdu.VbList.FirstOrDefault(o => o.Oid.Equals(oid.Identifier));
                                        if (vb == null)
                                        {
                                            responseDict.Add(oid.Identifier, null);
                                        }
                                        else
                                        {
                                            if (!responseDict.ContainsKey(oid.Identifier))
                                            {
                                                responseDict.Add(oid.Identifier, vb.Value.ToString());
                                            }
                                        }
                                    }

                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        delegateMethod.Invoke(responseDict);
                                    });
                                }
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        // Covers receive timeouts and decode failures of the Get; either one ends
                        // the call here.
                        Console.WriteLine("GetRequestV3: Request failed with exception: {0}", e.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Entered when anything in the try above throws outside its inner handler,
                // including a failed discovery decode or a failed send. Without an engine ID from
                // discovery nothing is sent again; otherwise the request is repeated with the
                // engine values discover_packet holds, and a second failure is only logged.
                Console.WriteLine("GetRequestV3: Request failed with exception: {0}", ex.Message);
                if (discover_packet.USM.EngineId.Length == 0)
                {
                    return;
                }
                try
                {
                    // A fresh packet, so no varbinds or security settings from the failed attempt
                    // carry over into the retry.
                    reply_packet = new SnmpV3Packet();
                    // create a USM authentication object to validate
                    if (authenticationDigest == AuthenticationDigests.None)
                    {
                        reply_packet.NoAuthNoPriv(Encoding.UTF8.GetBytes(readonlyUsername));
                    }
                    else
                    {
                        if (privacyProtocol == PrivacyProtocols.None)
                        {
                            reply_packet.authNoPriv(Encoding.UTF8.GetBytes(readonlyUsername), Encoding.UTF8.GetBytes(readonlyPassword), authenticationDigest);
                        }
                        else
                        {
                            reply_packet.authPriv(Encoding.UTF8.GetBytes(readonlyUsername), Encoding.UTF8.GetBytes(readonlyPassword), authenticationDigest, Encoding.UTF8.GetBytes(readonlyPassword), privacyProtocol);
                        }
                    }
                    // set the authoritative (remote) engine ID, engine boots and engine time
                    reply_packet.SetEngineId((byte[])discover_packet.USM.EngineId);
                    reply_packet.SetEngineTime(discover_packet.USM.EngineBoots, discover_packet.USM.EngineTime);

                    // copy the max message size
                    reply_packet.MaxMessageSize = discover_packet.MaxMessageSize;

                    // Request OID data

                    reply_packet.ScopedPdu.Type = PduType.Get;
                    // An empty list can still reach this point when the first attempt threw before
                    // its own list check; the retry then ends without sending.
                    if (oidList.Count < 1)
                    {
                        return;
                    }
                    foreach (OID oid in oidList)
                    {
                        reply_packet.ScopedPdu.VbList.Add(oid.Identifier);
                    }

                    bytedata = reply_packet.encode();

                    using (Socket socket = new(ipaddr.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
                    {
                        socket.ReceiveTimeout = ReceiveTimeOut;
                        IPEndPoint sendpoint = new(ipaddr, 161);
                        // This send is inside the retry's outer try, so a socket error here ends
                        // up in the last catch.
                        socket.SendTo(bytedata, sendpoint);

                        try
                        {
                            EndPoint epv = sendpoint;
                            recv = socket.ReceiveFrom(receivedata, ref epv);
                            sendpoint = epv as IPEndPoint;

                            if (recv > 0)
                            {
                                reply_packet.decode(receivedata, recv);

                                // The reply checks repeat those of the first attempt; an
                                // unknownEngineIDs counter is logged and evaluation goes on.
                                Vb? vb = reply_packet.ScopedPdu.VbList.FirstOrDefault(o => o.Oid.Equals(SnmpConstants.usmStatsUnknownEngineIDs));

                                if (vb != null)
                                {
                                    Console.WriteLine("SNMP agent {0}: SNMPv3 Get-Request failed OID {1},  Response : {2}", sendpoint.Address, vb.Oid, vb.Value);
                                }

                                if (reply_packet.ScopedPdu.ErrorStatus == 0 && reply_packet.ScopedPdu.VbCount > 0)
                                {
                                    vb = reply_packet.ScopedPdu.VbList.FirstOrDefault(o => o.Oid.Equals(SnmpConstants.usmStatsUnknownSecurityNames));

                                    if (vb != null)
                                    {
                                        Console.WriteLine("SNMP agent {0}: SNMPv3 Get-Request failed OID {1},  Response : {2}", sendpoint.Address, vb.Oid, vb.Value);
                                    }
                                    else
                                    {
                                        Dictionary<string, string> responseDict = new();
                                        responseDict.Add(OID.OID_IPAddress.Identifier, ipaddr.ToString());
                                        foreach (OID oid in oidList)
                                        {
                                            vb = reply_packet.Pdu.VbList.FirstOrDefault(o => o.Oid.Equals(oid.Identifier));
                                            if (vb == null)
                                            {
                                                responseDict.Add(oid.Identifier, null);
                                            }
                                            else
                                            {
                                                if (!responseDict.ContainsKey(oid.Identifier))
                                                {
                                                    responseDict.Add(oid.Identifier, vb.Value.ToString());
                                                }
                                            }
                                        }

                                        Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            delegateMethod.Invoke(responseDict);
                                        });
                                    }
                                }
                            }

                        }
                        catch (Exception e)
                        {
                            // A timeout or decode failure of the retried Get is logged; there is
                            // no further attempt.
                            Console.WriteLine("GetRequestV3: Request failed with exception: {0}", e.Message);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Failures while rebuilding or sending the retry are logged as well, and the
                    // method then ends.
                    Console.WriteLine("GetRequestV3: Request failed with exception: {0}", e.Message);
                }
            }

            return;
        }

        /// <summary>
        /// v2c discovery. One Get is sent to the IPv4 limited broadcast address, or for IPv6 to the
        /// all-nodes multicast group, and every reply that arrives within the listening window goes
        /// to the delegate, one dictionary per reply.
        /// </summary>
        public void SendBroadcast(string readCommunity, List<OID> oidList, bool ipV6Discovery, Action<Dictionary<string, string>> delegateMethod)
        {
            AddressFamily addressFamily = AddressFamily.InterNetwork;
            IPAddress destination = IPAddress.Broadcast;
            IPAddress receiveAddr = IPAddress.Any;
            if (ipV6Discovery)
            {
                // Widens the shared static window for this call and for every later broadcast, as
                // described on the field.
                _discoveryTimeOut = 5000;
                addressFamily = AddressFamily.InterNetworkV6;
                destination = IPAddress.Parse("ff02::1");
                receiveAddr = IPAddress.IPv6Any;
            }

            using Socket sendsocket = new(addressFamily, SocketType.Dgram, ProtocolType.Udp);

            // Sending to the IPv4 broadcast address requires EnableBroadcast; otherwise SendTo
            // throws a SocketException, which the catch below logs.
            sendsocket.EnableBroadcast = true;
            // Each receive waits at most 2000 ms; the first gap of that length between replies
            // ends the loop below.
            sendsocket.ReceiveTimeout = ReceiveTimeOut;
            if (ipV6Discovery)
            {
                // Clears IPv6Only, which makes the socket dual-mode so it also handles IPv4
                // traffic.
                sendsocket.SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.IPv6Only, false);
            }

            IPEndPoint iPEndPoint = new(destination, 161);

            SnmpV2Packet packet = new(readCommunity);
            // An empty list returns before anything is sent; the using declaration disposes the
            // socket.
            if (oidList.Count < 1)
            {
                return;
            }
            foreach (OID oid in oidList)
            {
                packet.Pdu.VbList.Add(oid.Identifier);
            }

            byte[] bytedata = packet.encode();

            try
            {
                // SendTo binds the socket to an ephemeral port. Every reply arrives there, and
                // this same socket is read until listening ends.
                sendsocket.SendTo(bytedata, iPEndPoint);
            }
            catch (SocketException e)
            {
                Console.WriteLine("SendBroadcast: Request failed with exception: {0}", e.Message);
                sendsocket.Close();
                return;
            }

            // Wildcard seed endpoint for ReceiveFrom; each receive replaces it with the actual
            // sender's endpoint.
            iPEndPoint = new(receiveAddr, 0);
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            // Elapsed time is checked only before each receive, so a receive started near the end
            // can run up to ReceiveTimeOut past the window. Example: with a 4000 ms window and
            // replies at 300 and 1100 ms, the third receive times out near 3100 ms and listening
            // stops; with a steady stream of replies, the last receive can start at 3999 ms and
            // wait until about 5999 ms.
            while (stopWatch.ElapsedMilliseconds < _discoveryTimeOut)
            {
                // A fresh 32768-byte buffer for every datagram.
                byte[] receivedata = new byte[32768];

                int recv = 0;
                try
                {
                    EndPoint ept = iPEndPoint;
                    recv = sendsocket.ReceiveFrom(receivedata, ref ept);
                    iPEndPoint = ept as IPEndPoint;
                }
                catch (SocketException e)
                {
                    // A timeout, or any other socket error, stops listening altogether instead of
                    // skipping a single datagram.
                    Console.WriteLine("ReceiveBroadcast: Request failed with exception: {0}", e.Message);
                    break;
                }

                // Zero-length datagrams are skipped without a decode.
                if (recv > 0)
                {
                    // A datagram whose source is the broadcast or multicast destination itself is
                    // skipped.
                    if (iPEndPoint == null || !iPEndPoint.Address.Equals(destination))
                    {

                        try
                        {
                            // Each reply is decoded into a fresh packet, so the fallback in the
                            // catch reads only what this reply gave.
                            packet = new SnmpV2Packet(readCommunity);
                            packet.decode(receivedata, recv);
                            // The responder's address comes from the datagram's source, not from
                            // the packet contents.
                            string responseIp = iPEndPoint.Address.ToString();
                            if (string.IsNullOrWhiteSpace(responseIp))
                            {
                                continue;
                            }

                            Console.WriteLine("Get-Request OID : {0}  Response : {1}  IP Address : {2}", packet.Pdu.VbList[0].Oid, packet.Pdu.VbList[0].Value, responseIp);

                            // Each reply gets its own dictionary keyed by its sender's address and
                            // built the same way as in GetRequest; the error status is not checked
                            // here.
                            Dictionary<string, string> responseDict = new() { { OID.OID_IPAddress.Identifier, responseIp } };
                            foreach (OID oid in oidList)
                            {
                                Vb? vb = packet.Pdu.VbList.FirstOrDefault(o => o.Oid.Equals(oid.Identifier));

                                if (vb == null)
                                {
                                    responseDict.Add(oid.Identifier, null);
                                }
                                else
                                {
                                    if (!responseDict.ContainsKey(oid.Identifier))
                                    {
                                        responseDict.Add(oid.Identifier, vb.Value.ToString());
                                    }
                                }
                            }

                            // Called once per accepted datagram; nothing removes repeats, so a
                            // device that answers twice is reported twice.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                delegateMethod.Invoke(responseDict);
                            });

                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("ReceiveBroadcast: Packet decode failed with exception: {0}", e.Message);
                            // After a failed decode, the varbinds this reply gave are still
                            // reported under this sender's address. This happens only when there
                            // are any and the first value's text is non-blank.
                            if (packet.Pdu.VbCount > 0 && !string.IsNullOrWhiteSpace(packet.Pdu.VbList[0].Value.ToString()))
                            {
                                // In the fallback the responder is again identified by the
                                // datagram's source.
                                string responseIp = iPEndPoint.Address.ToString();
                                if (string.IsNullOrWhiteSpace(responseIp))
                                {
                                    continue;
                                }

                                Console.WriteLine("Get-Request OID : {0}  Response : {1}  IP Address : {2}", packet.Pdu.VbList[0].Oid, packet.Pdu.VbList[0].Value, responseIp);

                                Dictionary<string, string> responseDict = new() { { OID.OID_IPAddress.Identifier, responseIp } };
                                foreach (OID oid in oidList)
                                {
                                    Vb? vb = packet.Pdu.VbList.FirstOrDefault(o => o.Oid.Equals(oid.Identifier));

                                    if (vb == null)
                                    {
                                        responseDict.Add(oid.Identifier, null);
                                    }
                                    else
                                    {
                                        if (!responseDict.ContainsKey(oid.Identifier))
                                        {
                                            responseDict.Add(oid.Identifier, vb.Value.ToString());
                                        }
                                    }
                                }

                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    delegateMethod.Invoke(responseDict);
                                });
                            }
                        }
                    }
                }
            }
            // Explicit close after listening ends; the using declaration disposes the socket
            // again, which has no further effect.
            sendsocket.Close();
        }

        /// <summary>
        /// v3 discovery. A single engine-discovery probe goes to the broadcast or multicast
        /// address. For every report heard within the window, an authenticated Get is built from
        /// that responder's engine values and sent straight to it, and listening pauses until that
        /// Get is answered or times out.
        /// </summary>
        public void SendBroadcastV3(string readonlyUsername, string readonlyPassword, AuthenticationDigests authenticationDigest, PrivacyProtocols privacyProtocol, List<OID> oidList, bool ipV6Discovery, Action<Dictionary<string, string>> delegateMethod)
        {
            // Both credentials are required even when authenticationDigest is None, although in
            // that case the password is never used.
            if (string.IsNullOrWhiteSpace(readonlyUsername) || string.IsNullOrWhiteSpace(readonlyPassword))
            {
                return;
            }

            AddressFamily addressFamily = AddressFamily.InterNetwork;
            IPAddress destination = IPAddress.Broadcast;
            IPAddress receiveAddr = IPAddress.Any;
            // Unlike SendBroadcast, IPv6 does not change the window here; the method uses whatever
            // the static field holds, 4000 ms unless an IPv6 SendBroadcast ran earlier.
            if (ipV6Discovery)
            {
                addressFamily = AddressFamily.InterNetworkV6;
                destination = IPAddress.Parse("ff02::1");
                receiveAddr = IPAddress.IPv6Any;
            }

            using Socket sendsocket = new(addressFamily, SocketType.Dgram, ProtocolType.Udp);

            sendsocket.EnableBroadcast = true;
            sendsocket.ReceiveTimeout = ReceiveTimeOut;
            if (ipV6Discovery)
            {
                sendsocket.SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.IPv6Only, false);
            }

            IPEndPoint iPEndPoint = new(destination, 161);

            SnmpV3Packet discover_packet = SnmpV3Packet.DiscoveryRequest();

            discover_packet.IsReportable = true;    // ensure we receive a report request
            byte[] bytedata = discover_packet.encode();

            // The probe is sent once and outside any try, so a socket error here propagates to the
            // caller; the Gets that follow each use their own socket.
            sendsocket.SendTo(bytedata, iPEndPoint);

            // Seed for ReceiveFrom. After each receive it holds the sender of that report, and
            // that is where the responder's Get is sent.
            IPEndPoint ep = new(receiveAddr, 0);

            // One buffer serves discovery reports and Get replies alike; each report is decoded
            // before a Get reply overwrites the buffer.
            byte[] receivedata = new byte[32768];

            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            // The window also covers the per-responder Gets, each of which can block for up to
            // ReceiveTimeOut. Example: with 4000 ms and two responders whose Gets go unanswered,
            // the two waits use up the window, and reports still queued on this socket are dropped
            // when it is disposed.
            while (stopWatch.ElapsedMilliseconds < _discoveryTimeOut)
            {
                int recv = 0;
                try
                {
                    EndPoint ept = ep;
                    recv = sendsocket.ReceiveFrom(receivedata, ref ept);
                    ep = ept as IPEndPoint;
                }
                catch
                {
                    // Timeouts and other receive errors only mark the pass as empty. Unlike in
                    // SendBroadcast, listening goes on; with no responders, receives time out at
                    // about 2000 and 4000 ms and then the loop ends.
                    recv = -1;
                }

                if (recv > 0)
                {
                    // A report whose source is the destination address itself is ignored, and the
                    // next pass listens again.
                    if (ep.Address.Equals(destination))
                    {
                        Console.WriteLine("** Discovery response from broadcast address - ignored **");
                        continue;
                    }

                    // Parse response packet
                    SnmpV3Packet reply_packet;

                    try
                    {
                        // Decoding overwrites the engine values held in discover_packet with this
                        // responder's, so the Get below carries the values from the report just
                        // read.
                        discover_packet.decode(receivedata, recv);
                        // create an empty SNMP V3 packet to contain the report
                        reply_packet = new SnmpV3Packet();
                        // create a USM authentication object to validate
                        if (authenticationDigest == AuthenticationDigests.None)
                        {
                            // As in GetRequestV3_v2, no authentication means no privacy, whatever
                            // privacyProtocol says.
                            reply_packet.NoAuthNoPriv(Encoding.UTF8.GetBytes(readonlyUsername));
                        }
                        else
                        {
                            if (privacyProtocol == PrivacyProtocols.None)
                            {
                                reply_packet.authNoPriv(Encoding.UTF8.GetBytes(readonlyUsername), Encoding.UTF8.GetBytes(readonlyPassword), authenticationDigest);
                            }
                            else
                            {
                                reply_packet.authPriv(Encoding.UTF8.GetBytes(readonlyUsername), Encoding.UTF8.GetBytes(readonlyPassword), authenticationDigest, Encoding.UTF8.GetBytes(readonlyPassword), privacyProtocol);
                            }
                        }

                        // set the authoritative (remote) engine ID, engine boots and engine time
                        reply_packet.SetEngineId((byte[])discover_packet.USM.EngineId);
                        // Boots and time come from this responder's report, so each device gets a
                        // Get within its own time window.
                        reply_packet.SetEngineTime(discover_packet.USM.EngineBoots, discover_packet.USM.EngineTime);

                        // copy the max message size
                        reply_packet.MaxMessageSize = discover_packet.MaxMessageSize;

                        // Request data

                        reply_packet.ScopedPdu.Type = PduType.Get;
                        if (oidList.Count < 1)
                        {
                            // An empty list ends the whole method at the first decoded report, not
                            // just this pass.
                            return;
                        }
                        foreach (OID oid in oidList)
                        {
                            reply_packet.ScopedPdu.VbList.Add(oid.Identifier);
                        }

                        bytedata = reply_packet.encode();

                        using Socket socket = new(addressFamily, SocketType.Dgram, ProtocolType.Udp);
                        // The socket lives until the end of the enclosing try, and is disposed
                        // whether continue, an exception or normal flow leaves that block.
                        socket.ReceiveTimeout = ReceiveTimeOut;
                        // The Get goes to the responder's address at port 161, whatever source
                        // port its report came from.
                        IPEndPoint sendpoint = new(ep.Address, 161);
                        // A send failure here is outside the inner try, so it enters the outer
                        // catch, which rebuilds the Get and sends it once more.
                        socket.SendTo(bytedata, sendpoint);
                        try
                        {
                            EndPoint epv = sendpoint;
                            // Waits up to ReceiveTimeOut for this one responder; other reports
                            // wait on the discovery socket in the meantime.
                            recv = socket.ReceiveFrom(receivedata, ref epv);
                            sendpoint = epv as IPEndPoint;

                            if (recv > 0)
                            {
                                reply_packet.decode(receivedata, recv);

                                // Unlike GetRequestV3_v2, an unknownEngineIDs counter here moves
                                // on to the next pass, skipping the remaining checks.
                                Vb? vb = reply_packet.ScopedPdu.VbList.FirstOrDefault(o => o.Oid.Equals(SnmpConstants.usmStatsUnknownEngineIDs));

                                if (vb != null)
                                {
                                    Console.WriteLine("SNMP agent {0}: SNMPv3 Get-Request failed OID {1},  Response : {2}", sendpoint.Address, vb.Oid, vb.Value);
                                    continue;
                                }
                                else
                                {
                                    if (reply_packet.ScopedPdu.ErrorStatus == 0 && reply_packet.ScopedPdu.VbCount > 0)
                                    {
                                        vb = reply_packet.ScopedPdu.VbList.FirstOrDefault(o => o.Oid.Equals(SnmpConstants.usmStatsUnknownSecurityNames));

                                        if (vb != null)
                                        {
                                            Console.WriteLine("SNMP agent {0}: SNMPv3 Get-Request failed OID {1},  Response : {2}", sendpoint.Address, vb.Oid, vb.Value);
                                        }
                                        else
                                        {
                                            // Keyed by the address that the Get reply came from,
                                            // so each responder's values are reported under its
                                            // own address.
                                            Dictionary<string, string> responseDict = new() { { OID.OID_IPAddress.Identifier, sendpoint.Address.ToString() } };
                                            foreach (OID oid in oidList)
                                            {
                                                vb = reply_packet.Pdu.VbList.FirstOrDefault(o => o.Oid.Equals(oid.Identifier));
                                                if (vb == null)
                                                {
                                                    responseDict.Add(oid.Identifier, null);
                                                }
                                                else
                                                {
                                                    if (!responseDict.ContainsKey(oid.Identifier))
                                                    {
                                                        responseDict.Add(oid.Identifier, vb.Value.ToString());
                                                    }
                                                }
                                            }

                                            // Called once per responder whose Get succeeds; a
                                            // responder that reports twice is queried and reported
                                            // twice.
                                            Application.Current.Dispatcher.Invoke(() =>
                                            {
                                                delegateMethod.Invoke(responseDict);
                                            });
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception e)
                        {
                            // Timeout and decode failures of one responder's Get are logged, and
                            // the loop moves on to the next report.
                            Console.WriteLine("GetRequestV3: Request failed with exception: {0}", e.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Entered when anything in the try above throws outside its inner handler.
                        // The request is rebuilt with whatever engine values discover_packet holds
                        // at this point and sent to the same responder; a second failure is only
                        // logged, and listening goes on.
                        Console.WriteLine("SendBroadcastV3: Request failed with exception: {0}", ex.Message);
                        try
                        {
                            // A fresh packet. If this report's decode threw before storing its
                            // engine values, discover_packet still holds those of the previous
                            // report decoded, if any.
                            reply_packet = new SnmpV3Packet();
                            // create a USM authentication object to validate
                            if (authenticationDigest == AuthenticationDigests.None)
                            {
                                reply_packet.NoAuthNoPriv(Encoding.UTF8.GetBytes(readonlyUsername));
                            }
                            else
                            {
                                if (privacyProtocol == PrivacyProtocols.None)
                                {
                                    reply_packet.authNoPriv(Encoding.UTF8.GetBytes(readonlyUsername), Encoding.UTF8.GetBytes(readonlyPassword), authenticationDigest);
                                }
                                else
                                {
                                    reply_packet.authPriv(Encoding.UTF8.GetBytes(readonlyUsername), Encoding.UTF8.GetBytes(readonlyPassword), authenticationDigest, Encoding.UTF8.GetBytes(readonlyPassword), privacyProtocol);
                                }
                            }

                            // set the authoritative (remote) engine ID, engine boots and engine time
                            reply_packet.SetEngineId((byte[])discover_packet.USM.EngineId);
                            reply_packet.SetEngineTime(discover_packet.USM.EngineBoots, discover_packet.USM.EngineTime);

                            // copy the max message size
                            reply_packet.MaxMessageSize = discover_packet.MaxMessageSize;

                            // Request data

                            reply_packet.ScopedPdu.Type = PduType.Get;
                            if (oidList.Count < 1)
                            {
                                // An empty list ends the whole method here as well.
                                return;
                            }
                            foreach (OID oid in oidList)
                            {
                                reply_packet.ScopedPdu.VbList.Add(oid.Identifier);
                            }

                            bytedata = reply_packet.encode();

                            using Socket socket = new(addressFamily, SocketType.Dgram, ProtocolType.Udp);
                            socket.ReceiveTimeout = ReceiveTimeOut;
                            // The retried Get goes to the same responder as the failed attempt.
                            IPEndPoint sendpoint = new(ep.Address, 161);
                            socket.SendTo(bytedata, sendpoint);
                            try
                            {
                                EndPoint epv = sendpoint;
                                recv = socket.ReceiveFrom(receivedata, ref epv);
                                sendpoint = epv as IPEndPoint;

                                if (recv > 0)
                                {
                                    reply_packet.decode(receivedata, recv);

                                    Vb? vb = reply_packet.ScopedPdu.VbList.FirstOrDefault(o => o.Oid.Equals(SnmpConstants.usmStatsUnknownEngineIDs));

                                    if (vb != null)
                                    {
                                        Console.WriteLine("SNMP agent {0}: SNMPv3 Get-Request failed OID {1},  Response : {2}", sendpoint.Address, vb.Oid, vb.Value);
                                        // This continue, nested inside the catch, still moves to
                                        // the next pass of the listening loop; the using
                                        // declaration disposes this socket on the way out.
                                        continue;
                                    }
                                    else
                                    {
                                        if (reply_packet.ScopedPdu.ErrorStatus == 0 && reply_packet.ScopedPdu.VbCount > 0)
                                        {
                                            vb = reply_packet.ScopedPdu.VbList.FirstOrDefault(o => o.Oid.Equals(SnmpConstants.usmStatsUnknownSecurityNames));

                                            if (vb != null)
                                            {
                                                Console.WriteLine("SNMP agent {0}: SNMPv3 Get-Request failed OID {1},  Response : {2}", sendpoint.Address, vb.Oid, vb.Value);
                                            }
                                            else
                                            {
                                                Dictionary<string, string> responseDict = new() { { OID.OID_IPAddress.Identifier, sendpoint.Address.ToString() } };
                                                foreach (OID oid in oidList)
                                                {
                                                    vb = reply_packet.Pdu.VbList.FirstOrDefault(o => o.Oid.Equals(oid.Identifier));
                                                    if (vb == null)
                                                    {
                                                        responseDict.Add(oid.Identifier, null);
                                                    }
                                                    else
                                                    {
                                                        if (!responseDict.ContainsKey(oid.Identifier))
                                                        {
                                                            responseDict.Add(oid.Identifier, vb.Value.ToString());
                                                        }
                                                    }
                                                }

                                                Application.Current.Dispatcher.Invoke(() =>
                                                {
                                                    delegateMethod.Invoke(responseDict);
                                                });
                                            }
                                        }
                                    }
                                }

                            }
                            catch (Exception e)
                            {
                                // A timeout or decode failure of the retried Get is logged, and
                                // listening resumes with the next pass.
                                Console.WriteLine("GetRequestV3: Request failed with exception: {0}", e.Message);
                            }
                        }
                        catch (Exception e)
                        {
                            // Failures while rebuilding or sending the retry are logged only; the
                            // loop keeps listening until the window runs out.
                            Console.WriteLine("GetRequestV3: Request failed with exception: {0}", e.Message);
                        }
                    }

                }

            }
        }
    }
}
