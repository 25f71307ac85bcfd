/*
 * Implements IDevicePreview3D by forwarding each call, with the same arguments, to the native
 * exports declared in Unmanaged. Generate3DDevicePreview passes the native return value through.
 * Initialize, Get3DDevicePreviewMemory and Get3DDevicePreviewData return true whatever the native
 * call reports.
 */
using Jalrovik.Driver.Core.InterfaceLibrary;
using System;
using System.Runtime.InteropServices;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{

    class DevicePreviewDesktopImpl : IDevicePreview3D
    {
        /// <summary>
        /// With no further settings, DllImport uses the platform's default calling convention and
        /// marshals each bool as a 4-byte Win32 BOOL, so the native signatures have to match that.
        /// </summary>
        static class Unmanaged
        {
            [DllImport("3DModuleWrapper.dll")]
            public static extern bool Initialize();
            
            [DllImport("3DModuleWrapper.dll")]
            public static extern uint Generate3DDevicePreview(int nWidth, int nHeight, int nVendorID, int nGroupID, uint dwOption, UInt16 wColorSet, uint dwPrevSelected, uint dwSource, bool bFromSource, bool bIsKmTypeA, bool bIsStapleSaddle, int nTrayAToMailbox);
            [DllImport("3DModuleWrapper.dll")]
            public static extern bool Get3DDevicePreviewMemory(int nWidth, int nHeight, ref uint dw3DBmpSize);
            
            [DllImport("3DModuleWrapper.dll")]
            public static extern bool Get3DDevicePreviewData(int nWidth, int nHeight, IntPtr byStream, ref UInt32 dw3DBmpSize);
            [DllImport("3DModuleWrapper.dll")]
            public static extern void Destroy();
        }
        
        //Interface implementation
        public DevicePreviewDesktopImpl() { }

        public bool Initialize()
        {
            Unmanaged.Initialize();
            return true;
        }


        public UInt32 Generate3DDevicePreview(int nWidth, int nHeight, int nVendorID, int nGroupID, UInt32 dwOption, UInt16 wColorSet, UInt32 dwPrevSelected, UInt32 dwSource, bool bFromSource, bool bIsKmTypeA, bool bIsStapleSaddle, int nTrayAToMailbox)
        {
            return Unmanaged.Generate3DDevicePreview( nWidth,  nHeight,  nVendorID,  nGroupID,  dwOption,  wColorSet,  dwPrevSelected,  dwSource,  bFromSource,  bIsKmTypeA,  bIsStapleSaddle,  nTrayAToMailbox);
        }
        public bool Get3DDevicePreviewMemory(int nWidth, int nHeight, ref UInt32 dw3DBmpSize)
        {
            Unmanaged.Get3DDevicePreviewMemory(nWidth, nHeight, ref dw3DBmpSize);
            return true;
        }

        /// <summary>
        /// byStream is a raw pointer that the native code writes through, so the caller supplies
        /// memory that stays valid for the call. The size is passed by reference so the native side
        /// can update it.
        /// </summary>
        public bool Get3DDevicePreviewData(int nWidth, int nHeight, IntPtr byStream, ref UInt32 dw3DBmpSize)
        {
            
            Unmanaged.Get3DDevicePreviewData(nWidth, nHeight, byStream, ref dw3DBmpSize);
            return true;
        }

        public void Destroy()
        {
            Unmanaged.Destroy();
        }
    }
}
