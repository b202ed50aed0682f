/*
 * Packed file header made of five byte arrays of 40, 40, 40, 50 and 80 bytes plus a 4-byte int,
 * which is 254 bytes. Each array is marshaled as exactly SizeConst bytes.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    //扬声器文件头 (254 字节), 其后为 TDNum 个通道的扬声器数据 (SpeakerData_116/117/...)
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Speaker_data
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public byte[] Brand;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public byte[] Family;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public byte[] Model;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public byte[] Ways;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 80)]
        public byte[] Notes;
        public int TDNum;
    }
}
