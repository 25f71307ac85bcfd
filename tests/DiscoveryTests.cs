/*
 * Checks the address helpers in DiscoveryUtility, how DeviceDiscoveryViewModel turns SNMP answers
 * into rows and sorts them, and how SnmpManager handles replies from a one-shot UDP agent on
 * loopback. The view-model tests first reset the static GlobalSettings and load a queue through
 * QueueStore. The SNMP tests pass a callback that collects each answer in a list, then count what
 * arrived after the agent's using block has closed its socket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Jalrovik.Driver.DeviceSettingsApp.Discovery;
using Jalrovik.Driver.DeviceSettingsApp.Discovery.Snmp;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.DeviceDiscoveryTab;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using SnmpSharpNet;
using Xunit;

namespace Jalrovik.Driver.DeviceSettingsApp.Tests
{
    /// <summary>
    /// The address rules discovery rests on.
    /// </summary>
    public class DiscoveryTests
    {
        /// <summary>
        /// The long IPv6 form is expected back in compressed text and IPv4 unchanged, while a host
        /// name or an empty string gives null rather than text.
        /// </summary>
        [Theory]
        [InlineData("2001:0db8:0000:0000:0000:0000:0000:0001", "2001:db8::1")]
        [InlineData("192.0.2.7", "192.0.2.7")]
        [InlineData("printer01", null)]
        [InlineData("", null)]
        public void NormalizeIpAddressGivesTheCanonicalTextOrNull(string address, string normalized)
        {
            Assert.Equal(normalized, DiscoveryUtility.NormalizeIpAddress(address));
        }

        /// <summary>
        /// Input is space-separated hex bytes; sixteen of them make an address, while three bytes
        /// or none give an empty string, not null.
        /// </summary>
        [Theory]
        [InlineData("fe 80 00 00 00 00 00 00 02 00 5e ff fe 00 53 00", "fe80::200:5eff:fe00:5300")]
        [InlineData("fe 80 00", "")]
        [InlineData("", "")]
        public void ConvertOidToIPv6AddressReadsTheHexBytes(string octets, string address)
        {
            Assert.Equal(address, DiscoveryUtility.ConvertOIDtoIPv6Address(octets));
        }

        /// <summary>
        /// Only a literal IPv6 address counts; the IPv4 loopback and a host name both give false.
        /// </summary>
        [Theory]
        [InlineData("::1", true)]
        [InlineData("127.0.0.1", false)]
        [InlineData("printer01", false)]
        public void IsIPv6OnlyForLiteralV6Addresses(string address, bool isIPv6)
        {
            Assert.Equal(isIPv6, DiscoveryUtility.IsIPv6(address));
        }

        /// <summary>
        /// Device ID in IEEE 1284 key-value form; its MFG and MDL fields are what IsSupportedModel
        /// is checked against below.
        /// </summary>
        private const string DeviceId = "MFG:Jalrovik;CMD:PCLXL,PostScript;MDL:TASKalfa 250ci;CLS:PRINTER;";

        /// <summary>
        /// GlobalSettings is static and shared by all test classes, so every view-model test resets
        /// these values and reloads a one-property queue before it constructs.
        /// </summary>
        private static DeviceDiscoveryViewModel NewViewModel()
        {
            GlobalSettings.IsUPD = true;
            GlobalSettings.IsOEM = false;
            GlobalSettings.OutputType = "XPS";
            GlobalSettings.PortName = "192.0.2.1";
            QueueStore.Use(("Office", new[] { ("ModelName", "String", "") }));
            return new DeviceDiscoveryViewModel();
        }

        /// <summary>
        /// Builds one answer in the shape the SNMP callback delivers, keyed by OID identifier;
        /// location is null so a row must cope with a missing value.
        /// </summary>
        private static Dictionary<string, string> Answer(string address, string model, string colorants, string serial)
        {
            return new Dictionary<string, string>
            {
                { OID.OID_IPAddress.Identifier, address },
                { OID.OID_ModelName.Identifier, model },
                { OID.OID_PrinterInfo.Identifier, DeviceId },
                { OID.OID_HostName.Identifier, "printer-one" },
                { OID.OID_Colorants.Identifier, colorants },
                { OID.OID_SerialNumber.Identifier, serial },
                { OID.OID_Location.Identifier, null }
            };
        }

        [Fact]
        public void SupportedModelsAreThisMakersModelsOfModelMap()
        {
            DeviceDiscoveryViewModel viewModel = NewViewModel();

            // A model counts as supported only when the maker in the device ID also matches: a
            // different MFG or an unknown model each give false.
            Assert.True(viewModel.IsSupportedModel("TASKalfa 250ci", DeviceId));
            Assert.False(viewModel.IsSupportedModel("TASKalfa 250ci", "MFG:Other;MDL:TASKalfa 250ci;"));
            Assert.False(viewModel.IsSupportedModel("TASKalfa 9999ci", DeviceId));
        }

        [Fact]
        public void AnAnswerBecomesARowWithMissingValuesBlank()
        {
            DeviceDiscoveryViewModel viewModel = NewViewModel();

            // Colorants of 4 are expected to read as Color, and a serial equal to the
            // not-supported marker becomes blank, like the null location.
            var row = viewModel.ToDiscoveredPrinter(Answer("192.0.2.20", "TASKalfa 250ci", "4", OID.OID_NotSupported.Identifier));

            Assert.Equal("192.0.2.20", row.IPAddress);
            Assert.Equal("printer-one", row.HostName);
            Assert.Equal("TASKalfa 250ci", row.DeviceName);
            Assert.Equal("Color", row.Color);
            Assert.Equal("", row.SerialNo);
            Assert.Equal("", row.Location);
            // A model equal to the not-supported marker yields no row at all.
            Assert.Null(viewModel.ToDiscoveredPrinter(Answer("192.0.2.21", OID.OID_NotSupported.Identifier, "4", "")));
        }

        [Fact]
        public void SortingByAColumnTurnsRoundOnTheSecondClick()
        {
            DeviceDiscoveryViewModel viewModel = NewViewModel();
            viewModel.DiscoveredPrinterList = new[]
            {
                viewModel.ToDiscoveredPrinter(Answer("192.0.2.30", "TASKalfa 250ci", "1", "B")),
                viewModel.ToDiscoveredPrinter(Answer("192.0.2.10", "FS-2020D", "1", "A")),
                viewModel.ToDiscoveredPrinter(Answer("192.0.2.20", "TASKalfa 300ci", "4", "C"))
            }.ToList();

            // The port column sorts by IPAddress, and a first click sorts ascending.
            viewModel.SortByPort();
            Assert.Equal(new[] { "192.0.2.10", "192.0.2.20", "192.0.2.30" }, viewModel.DiscoveredPrinterList.Select(x => x.IPAddress));

            viewModel.SortByPort();
            Assert.Equal(new[] { "192.0.2.30", "192.0.2.20", "192.0.2.10" }, viewModel.DiscoveredPrinterList.Select(x => x.IPAddress));

            // Moving to another column starts ascending again, by device name, even though the
            // previous sort was descending.
            viewModel.SortByDevice();
            Assert.Equal(new[] { "FS-2020D", "TASKalfa 250ci", "TASKalfa 300ci" }, viewModel.DiscoveredPrinterList.Select(x => x.DeviceName));
        }

        /// <summary>
        /// An agent on this machine's SNMP port (161, so the tests run as root, as CI does) that
        /// answers the next request with what reply makes of it.
        /// </summary>
        private static UdpClient Agent(Func<byte[], byte[]> reply)
        {
            // Disposing the client at the end of a using block closes the socket and frees port
            // 161 for the next agent.
            var agent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 161));
            // The task answers a single datagram and ends, so any retry the manager sends meets no
            // reply.
            Task.Run(async () =>
            {
                UdpReceiveResult request = await agent.ReceiveAsync();
                byte[] answer = reply(request.Buffer);
                await agent.SendAsync(answer, answer.Length, request.RemoteEndPoint);
            });
            return agent;
        }

        /// <summary>
        /// The v2c request sent back as the response, its varbinds still without values.
        /// </summary>
        private static byte[] Response(byte[] request)
        {
            var packet = new SnmpV2Packet();
            packet.decode(request, request.Length);
            // Only the PDU type changes; the community and varbinds come back as decoded, so the
            // answer carries the requested OIDs with empty values.
            packet.Pdu.Type = PduType.Response;
            return packet.encode();
        }

        [Fact]
        public void CheckingAnAddressReportsTheAnswerOfItsAgentOnly()
        {
            var answers = new List<Dictionary<string, string>>();

            using (Agent(Response))
            {
                // The call is expected to finish, callback included, before the using block
                // disposes the agent.
                SnmpManager.Instance.GetRequest_v2("127.0.0.1", "public", Utility.OidList, answers.Add);
            }
            Assert.Equal("127.0.0.1", answers.Single()[OID.OID_IPAddress.Identifier]);
            // One key beyond the requested OIDs, and the address key holds the queried address.
            Assert.Equal(Utility.OidList.Count + 1, answers.Single().Count);

            // A reply that does not decode is no answer: the request's own varbinds are not one.
            using (Agent(request => Response(request).Take(20).ToArray()))
            {
                SnmpManager.Instance.GetRequest_v2("127.0.0.1", "public", Utility.OidList, answers.Add);
            }
            Assert.Single(answers);
        }

        [Fact]
        public void AV3RequestThatCannotBeBuiltEndsQuietly()
        {
            var answers = new List<Dictionary<string, string>>();
            var report = new SnmpV3Packet();
            // The agent replies with this Report PDU, carrying an engine ID, boots and time,
            // whatever the request holds.
            report.SetEngineId(new byte[] { 0x80, 0x00, 0x1f, 0x88, 0x04, 0x74, 0x61 });
            report.SetEngineTime(1, 100);
            report.ScopedPdu.Type = PduType.Report;

            // MD5 with a blank password: the key cannot be made, neither the first time nor when
            // the request is tried again.
            using (Agent(request => report.encode()))
            {
                // Record.Exception returns null when the call throws nothing, so the assertion
                // holds only if the failure stays inside the manager.
                Assert.Null(Record.Exception(() => SnmpManager.Instance.GetRequestV3_v2("127.0.0.1", "printer", "",
                    AuthenticationDigests.MD5, PrivacyProtocols.None, Utility.OidList, answers.Add)));
            }
            Assert.Empty(answers);
        }
    }
}
