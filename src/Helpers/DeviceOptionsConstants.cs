using System.Collections.Generic;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{
  /// <summary>
  /// DevModeDevice.h にある DeviceOptions と比較して、対応しているオプションのみ抽出
  /// MFPユーティリティ側の DeviceOptions、 KCDD3_OPTION_DEFINED と比べて KCDD3_OPTION_DEFINED の DEVICE_OPTION_INSPECTION_REPORT(1) は採用しない。
  /// </summary>
  public static class DeviceOptionsConstants
  {
    /// <summary>
    /// Vendor values are plain numbers compared by equality, not bit flags.
    /// </summary>
    public const uint KCMV3D_VENDER_JALROVIK = 0x01;
    public const uint KCMV3D_VENDER_CYDALIO = 0x02;

    public const uint UNIVERSAL_FEEDER = 260u; /*PF-PQ Universalフィーダー*/
    public const uint KM_BULK_FEEDER = 262u; /* BF-P1 BulkFeeder*/
  }

  public static class DrawingItems
  {
    /// <summary>
    /// The cassette flags are single bits and are combined with OR. For example, cassettes 1 and 3
    /// give 1 | 4 = 0x5.
    /// </summary>
    public const uint DRAW_CASSETTE_1 = 1; // FO_CASSET1_INSTALLED	= 0x00000001
    public const uint DRAW_CASSETTE_2 = 2; // FO_CASSET2_INSTALLED	= 0x00000002
    public const uint DRAW_CASSETTE_3 = 4; // FO_CASSET3_INSTALLED	= 0x00000004
    public const uint DRAW_CASSETTE_4 = 8; // FO_CASSET4_INSTALLED	= 0x00000008
    public const uint DRAW_CASSETTE_5 = 0x10; // FO_CASSET5_INSTALLED	= 0x00000010
    public const uint DRAW_CASSETTE_6 = 0x20; // FO_CASSET6_INSTALLED	= 0x00000020
    /// <summary>
    /// This has the same value, 0x800, as DRAW_SCANNER. Which one is meant depends on the field
    /// being tested, not on the bit.
    /// </summary>
    public const uint DRAW_MULTYPURPOSE_TRAY = 0x800; // DEVMODE1_REVERSE = 0x00002000 //SIDECAMER PAPERTRAY，リバース搬送ユニットマーク拡張
    public const uint DRAW_ENVELOP_FEEDER = 0x1000; // DEVMODE1_ENVELOP = 0x00001000
    public const uint DRAW_LARGECAPACITY = 0x100; // FO_LARGECAPACITY		= 0x00000100
    public const uint DRAW_SIDEDECK = 0x200; //FO_SIDEDECK				= 0x00000200
    public const uint DRAW_INSERTER = 0x40; //FO_INSERTER				= 0x00000040 /* インサータユニットマーク左図の描画有無*/

    /// <summary>
    /// 56 is 0x38, which is 8 | 0x10 | 0x20. It is a three-bit mask over the same bits as cassettes
    /// 4 to 6, so test it with (value &amp; 56) == 56 rather than against a single bit.
    /// </summary>
    public const uint DRAW_PF645 = 56u; /* PF-65X Paper tray unit_Medium Capacity Feeder *//*	PPA (4.2B) DEVMODE2* DRAW_PF645 or DEVMODE3* DRAW_PF65(別項に纏められたため再定義)*//* 対象：ＰＦ６４５ ( DEVMODE2 RECT 描画) */
    /// <summary>
    /// 832 is 0x340, which is 0x200 | 0x100 | 0x40. These are the same bits as DRAW_SIDEDECK,
    /// DRAW_LARGECAPACITY and DRAW_INSERTER.
    /// </summary>
    public const uint DRAW_PF647 = 832u; /* PF-630 Paper tray unit_LargeCapacityFeeder *//*	PPA (4.2B) DEVMODE3* DRAW_PF47(別項に纏められたため再定義)*/ /* 対象：ＰＦ６４７ */
    /// <summary>
    /// 64 is 0x40, the same bit as DRAW_INSERTER.
    /// </summary>
    public const uint DRAW_FIRSTTRAY_PF647 = 64u; /* PF-630 Paper tray unit_LargeCapacityFeeder *//*	PPA (4.2B)上２段まで描画するか否か*/ /* 対象：ＰＦ６４７ */
    public const uint DRAW_SCANNER = 0x800; // DEVMODE1_SCANNER   = 0x00000800			/*KMPPA_KM Stack Flash Add E*/
    public const uint DRAW_STACKER = 0x100000u; /* Inner Stack Tray Model*/
    public const uint DRAW_DOC_FINISHER = 0x200000u; /* Document Finisher Model*/
    public const uint DRAW_SORTER_30 = 0x400000u; /* KM_Sorter_30 20160625 MSB800028 */

    //	PPA (4.2B) ここから DEVMODE3 追加定義 ビット位置の衝突考慮
    public const uint DRAW_KM_FINISHER = 0x100000u; /* (DEVMODE3*)->dwPaperFeed2_[5] = DRAW_KM_FINISHER_DF12 or DRAW_KM_FINISHER_SR12*/
    public const uint DRAW_KM_JOB_SEPARATOR = 0x400000u; /* (DEVMODE3*)->dwPaperFeed2_[5] = DRAW_KM_JOB_SEPARATOR*/
    public const uint DRAW_KM_BOOKLETSTITCHER = 0x200000u; /* (DEVMODE3*)->dwPaperFeed2_[2] = DRAW_KM_BOOKLETSTITCHER*/

    public const uint DRAW_KM_FINISHER_MULTI = 0x100000u; /* (DEVMODE3*)->dwPaperFeed2_[3] = DRAW_KM_FINISHER_MULTI*/
    public const uint DRAW_KM_FINISHER_SUBTRAY = 0x200000u; /* (DEVMODE3*)->dwPaperFeed2_[3] = DRAW_KM_FINISHER_SUBTRAY*/
    public const uint DRAW_KM_BOOKLETFOLDER = 0x400000u; /* (DEVMODE3*)->dwPaperFeed2_[3] = DRAW_KM_BOOKLETFOLDER*/
    public const uint DRAW_KM_MULTITRAY = 0x800000u; /* (DEVMODE3*)->dwPaperFeed2_[3] = DRAW_KM_MULTITRAY*/
    public const uint DRAW_KM_MAILBOX = 0x800000u; /* (DEVMODE3*)->dwPaperFeed2_[4] = DRAW_KM_MAILBOX*/
    public const uint DRAW_KM_INNER_FINISHER = 0x1000000u; /* (DEVMODE3*)->dwPaperFeed2_[6] = DRAW_KM_INNER_FINISHER*/
    //	PPA ここまで
    /*	PPA (4.2B) 移動　ここから DEVMODE2 へ ビット位置の衝突考慮*/
    public const uint DRAW_KM_SIDEDECK = 0x200u; /* (DEVMODE2*)->dwPaperFeed2_[2] = DRAW_KM_SIDEDECK		シド	ブックフォルダでは S に流用???*/
    public const uint DRAW_KM_LARGE_SIDE_DECK = 0x400u; /* ラージシドデッキ*/

    public const uint DRAW_KM_BYPASSTRAY = 0x1000u; /* CLC1100 BYPASSTRAY*/

    //	PPA (4.2B) 移動　ここから DEVMODE 移動 ここから DEVMODE へ ビット位置の衝突考慮
    public const uint DRAW_DUPLEXER = 0x10000u; /*両面ユニット左図を表示*/
    public const uint DRAW_DUPLEXER2 = 0x20000u; /* DEVMODE2* DRAW_DUPLEXER2 最終排出が逆になるサーバーユニット1(SU1/SU-CZ1/H-DCU) SU-C1はDEVMODE3* DRAW_DUPLEXER2 */
    public const uint DRAW_FACEDOWNTRAY = 0x40000u; /*第１排出・フェイスダウン左図を表示*/
    public const uint DRAW_FACEUPTRAY = 0x80000u; /*第２排出・フェイスアップ左図を表示*/
    //	PPA ここまで

    public const uint DRAW_MAILBOX_0 = 0x10000001u; /* KCMV3D_VENDER_CYDALIO の範囲で表記可能 N-1108M/ OFP-MD1002*/
    /// <summary>
    /// This has the same value as DRAW_MAILBOX_0. 0x10000001 sets bit 28 and bit 0, so a match
    /// needs both bits set.
    /// </summary>
    public const uint DRAW_BULK_TRAY_0 = 0x10000001u; /* バルク 1 : DRAW_KM_ENVELOP_FEEDER B15 もしくは B15+ [134217728] と DRAW_KM_KEYSET [268435456]  が共に OFF ならば DRAW_BULK_TRAY_0 :   768*/
    public const uint DRAW_SPACER = 0x1000000u; /* ファンスペーサー左図を描画するか否か*/

    public const uint DRAW_KM_FINISHER_DF73 = 0x8000000u; /*(DEVMODE3*)->dwPaperFeed2_[4] = DRAW_KM_MAILBOX*/
    public const uint DRAW_KM_DOCUMENT_FEEDER = 0x4000000u; /*原稿送り装置（拡張）左図を描画するか否か*/
    public const uint DRAW_002 = 0x200000u; /*PF_DF 対応モデルでは DF50 扱い*/
    public const uint DRAW_ATLANTIS_COVER = 0x2000000u; /*アトランティスカバー左図を描画するか否か*/
    public const uint DRAW_PF470 = 0x100u; /*PF-47L 対応否否*/
    /// <summary>
    /// 0x1020000 is DRAW_SPACER | DRAW_DUPLEXER2, a two-bit combination rather than a single flag.
    /// </summary>
    public const uint DRAW_500sheet_FINISHER = 0x1020000u; /*08_17 500枚フィニッシャー左図を描画するか否か*/

    public const uint DRAW_AK730 = 0x20000u; /*DEVMODE3*.dwPaperFeed1_[2] AK-730 1000枚ステープルフィニッシャ*/
    public const uint DRAW_MAILBOX_TOP = 0x8000u; /*DEVMODE3*.dwPaperFeed1_[2] 上段メールボックス左図を描画するか否か*/
    public const uint DRAW_KM_BOOKLET_FOLDER_Z = 0x0080u; /* DEVMODE2*.dwPaperFeed1_[5] KM-BOOKLET_FOLDER_Z 保留*/
  }
}
