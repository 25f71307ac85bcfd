namespace Jalrovik.Driver.DeviceSettingsApp.Discovery
{
  /// <summary>
  /// 探索・機器情報取得のプロトコル
  /// </summary>
  public enum DiscoveryMethod
  {
    /// <summary>
    ///  WSD プロトコル
    /// </summary>
    WSD = 0,

    /// <summary>
    ///  SNMP プロトコル
    /// </summary>
    SNMP = 1
  }
}
