// Stand-in for the maker's driver core library, which ships only with the driver: the members the
// device preview names, and nothing else.
using System;

namespace Jalrovik.Driver.Core.InterfaceLibrary
{
    /// <summary>
    /// The 3D device preview renderer (3DModuleWrapper.dll on Windows).
    /// </summary>
    public interface IDevicePreview3D
    {
        bool Initialize();

        uint Generate3DDevicePreview(int nWidth, int nHeight, int nVendorID, int nGroupID, uint dwOption, ushort wColorSet,
            uint dwPrevSelected, uint dwSource, bool bFromSource, bool bIsKmTypeA, bool bIsStapleSaddle, int nTrayAToMailbox);

        bool Get3DDevicePreviewMemory(int nWidth, int nHeight, ref uint dw3DBmpSize);

        bool Get3DDevicePreviewData(int nWidth, int nHeight, IntPtr byStream, ref uint dw3DBmpSize);

        void Destroy();
    }
}

namespace Jalrovik.Driver.Core.Features.ViewModel.BasicTab
{
    /// <summary>
    /// The paper source of the driver's Basic tab.
    /// </summary>
    public class SourceViewModel
    {
        public enum SourceValue
        {
            Auto,
            MpTray,
            Tray1,
            Tray2,
            LcfTray,
            Tray1Fold,
            Tray1Hole,
            Tray1ZFold,
            Tray2Fold,
            Tray2Hole,
            Tray1BtCap,
            Tray1BtFold,
            Tray1BtHole,
            Tray1BtZFold,
            Tray2BtCap,
            Tray2BtFold,
            Tray2BtHole,
            Tray1Cap,
            Tray2Cap,
            FrontTray,
            Tray1Duplex,
            Tray2Duplex
        }
    }

    /// <summary>
    /// The output destination of the driver's Basic tab.
    /// </summary>
    public class DestinationViewModel
    {
        public enum DestinationValue
        {
            Face_down
        }
    }
}

namespace Jalrovik.Driver.Core.Modules.ModelSpecificOptions.MediaSource
{
    /// <summary>
    /// Media source IDs of the preview renderer.
    /// </summary>
    public enum MediaSourceValueId : uint
    {
        AUTO,
        MULTIPURPOSE,
        TRAY1,
        TRAY2,
        LARGE1,
        TRAY1_FOLD_HOLE,
        TRAY1_HOLE,
        TRAY1_ZFOLD,
        TRAY2_FOLD_HOLE,
        TRAY2_HOLE,
        TRAY1_BT_COVER,
        TRAY1_BT_FOLD_HOLE,
        TRAY1_BT_HOLE,
        TRAY1_BT_ZFOLD,
        TRAY2_BT_COVER,
        TRAY2_BT_FOLD_HOLE,
        TRAY2_BT_HOLE,
        TRAY1_COVER,
        TRAY2_COVER,
        FRONT_TRAY,
        TRAY_AND_TRAY1,
        TRAY_AND_TRAY2,
        SELECT_BY_USER
    }
}
