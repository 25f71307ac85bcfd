using Jalrovik.Driver.DeviceSettingsApp.Discovery;
using System;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.Model
{
  /// <summary>
  /// Serializable covers every field, so the SNMP community name, user name and password go into
  /// any serialized copy of a Device.
  /// </summary>
  [Serializable]
  internal class Device : ICloneable
  {
    /// <summary>
    ///  プロトコルバージョン
    /// </summary>
    public SnmpSharpNet.SnmpVersion SnmpVersion;

    /// <summary>
    ///  ReadCommunityName
    /// </summary>
    public string ReadCommunityName;

    /// <summary>
    ///  UserName（v3)
    /// </summary>
    public string ReadOnlyUserName;

    /// <summary>
    /// ReadOnlyPassword
    /// </summary>
    public string ReadOnlyPassword;

    /// <summary>
    /// AuthenticateionDigest(v3)
    /// </summary>
    public SnmpSharpNet.AuthenticationDigests AuthenticationDigest;

    /// <summary>
    /// PrivacyProtocol(v3)
    /// </summary>
    public SnmpSharpNet.PrivacyProtocols PrivacyProtocol;

    /// <summary>
    /// Clone copies Key unchanged, so a clone carries the same Guid as its source and still matches
    /// it by key.
    /// </summary>
    public Guid Key { get; set; }

    /// <summary>
    /// ModelName
    /// </summary>
    public string ModelName { get; set; }

    /// <summary>
    /// HostName
    /// </summary>
    public string HostName { get; set; }

    /// <summary>
    /// デバイスのIPアドレス
    /// </summary>
    public string IPAddress { get; set; }

    /// <summary>
    /// デバイスのIPアドレス（IPV4）
    /// </summary>
    public string IPv4Address { get; set; }

    /// <summary>
    /// デバイスのIPアドレス（IPV6）
    /// </summary>
    public string IPv6Address { get; set; }

    /// <summary>
    /// カラー機判定
    /// </summary>
    public bool IsColorModel { get; set; }

    /// <summary>
    /// IPv6
    /// </summary>
    public bool IsIPv6 { get; set; }

    /// <summary>
    /// Ppm
    /// </summary>
    public int Ppm { get; set; }

    /// <summary>
    /// Serial Number
    /// </summary>
    public string SerialNumber { get; set; }

    /// <summary>
    /// Contact
    /// </summary>
    public string Contact { get; set; }

    /// <summary>
    /// Location
    /// </summary>
    public string Location { get; set; }

    /// <summary>
    /// Printer Information
    /// </summary>
    public string PrinterInfo { get; set; }

    /// <summary>
    /// デバイスの操作パネルの状態を 0(準備) or 1(初期化中) or 2(動作中) or 3(ビジー） で表す
    /// EMCMN_SNMP_DEVICE_MODEL_TYPE の 24～26bit
    /// </summary>
    public int Status { get; set; }

    /// <summary>
    /// "Simplex" : 片面のみ印刷 / "Duplex" : 両面印刷
    /// </summary>
    public string SimplexDuplex { get; set; }

    /// <summary>
    /// ICloneInterface
    /// </summary>
    /// <returns>Copied object</returns>
    public object Clone()
    {
      // This copies each member one by one. A member added to Device but not listed here keeps its
      // default value in the copy. Strings and enums are immutable, so sharing them with the
      // source is harmless.
      return new Device
      {
        Key = Key,
        ModelName = ModelName,
        HostName = HostName,
        IPAddress = IPAddress,
        IPv4Address = IPv4Address,
        IPv6Address = IPv6Address,
        IsColorModel = IsColorModel,
        IsIPv6 = IsIPv6,
        Ppm = Ppm,
        SerialNumber = SerialNumber,
        Contact= Contact,
        Location = Location,
        PrinterInfo = PrinterInfo,
        Status = Status,
        SimplexDuplex = SimplexDuplex,
        SnmpVersion = SnmpVersion,
        ReadCommunityName = ReadCommunityName,
        ReadOnlyUserName = ReadOnlyUserName,
        ReadOnlyPassword = ReadOnlyPassword,
        AuthenticationDigest = AuthenticationDigest,
        PrivacyProtocol = PrivacyProtocol
      };
    }
  }
}
