using Jalrovik.Driver.DeviceSettingsApp.Discovery;
using Xunit;

namespace Jalrovik.Driver.DeviceSettingsApp.Tests
{
    /// <summary>
    /// The address rules discovery rests on.
    /// </summary>
    public class DiscoveryTests
    {
        [Theory]
        [InlineData("2001:0db8:0000:0000:0000:0000:0000:0001", "2001:db8::1")]
        [InlineData("192.0.2.7", "192.0.2.7")]
        [InlineData("printer01", null)]
        [InlineData("", null)]
        public void NormalizeIpAddressGivesTheCanonicalTextOrNull(string address, string normalized)
        {
            Assert.Equal(normalized, DiscoveryUtility.NormalizeIpAddress(address));
        }

        [Theory]
        [InlineData("fe 80 00 00 00 00 00 00 02 00 5e ff fe 00 53 00", "fe80::200:5eff:fe00:5300")]
        [InlineData("fe 80 00", "")]
        [InlineData("", "")]
        public void ConvertOidToIPv6AddressReadsTheHexBytes(string octets, string address)
        {
            Assert.Equal(address, DiscoveryUtility.ConvertOIDtoIPv6Address(octets));
        }

        [Theory]
        [InlineData("::1", true)]
        [InlineData("127.0.0.1", false)]
        [InlineData("printer01", false)]
        public void IsIPv6OnlyForLiteralV6Addresses(string address, bool isIPv6)
        {
            Assert.Equal(isIPv6, DiscoveryUtility.IsIPv6(address));
        }
    }
}
