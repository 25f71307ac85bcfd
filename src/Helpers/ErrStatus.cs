/*
 * Lists error and result codes as an enum whose members carry explicit integer values 0 through
 * 17, each value used once.
 */
namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{
  /// <summary>
  /// kmpmc.h の KMPMC_RESULT_XX に対応しているエラーステータス
  /// </summary>
  public enum ErrStatus
  {
    /// <summary>
    /// Zero is the enum's default, so an ErrStatus field or array element that is never assigned
    /// reads as STATUS_OK.
    /// </summary>
    STATUS_OK                                   = 0,
    STATUS_NG                                   = 1,   /*異常*/
    STATUS_NOT_AVAILABLE                        = 2,   /*使用不可能*/
    STATUS_NOT_NEEDED                           = 3,   /*処理不要*/
    STATUS_INVALID                              = 4,   /*無効項目*/
    STATUS_LIST_FULL                            = 5,
    STATUS_PROPERTY_CHANGED                     = 6,   /*プロパティが変わったよ*/
    STATUS_LIST_CHANGED                         = 7,   /*コンテンツリストが変わったよ*/
    NET_MANAGER_LOGIN_FAIL                      = 8,   /*netmanagerログイン失敗*/
    /// <summary>
    /// A second success value, separate from STATUS_OK, so a check against STATUS_OK alone does not
    /// count KMPMC_RESULT_OK as success.
    /// </summary>
    KMPMC_RESULT_OK                             = 9,
    KMPMC_RESULT_CONNECTION_ERROR               = 10,
    KMPMC_RESULT_AUTHENTICATION_ERROR           = 11,
    KMPMC_RESULT_ACCOUNT_LOCKED_ERROR           = 12,
    KMPMC_RESULT_SERVER_LICENSE_INVALID         = 13,
    KMPMC_RESULT_SERVER_LICENSE_TRIAL_EXPIRED   = 14,
    KMPMC_RESULT_SERVER_INTERNAL_ERROR          = 15,
    KMPMC_RESULT_ARGUMENT_ERROR                 = 16,
    KMPMC_RESULT_INTERNAL_ERROR                 = 17
  }
}
