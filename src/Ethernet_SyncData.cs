/*
 * Declares SynData_LND118, a packed record that stores its settings as fixed arrays rather than as
 * channel structs. vols, mutes and Phases have five entries each. delays, limiters, Noises, load
 * data and filters have four entries each. Two bridge entries, two source names, four speaker
 * names, the scene name and trailing padding follow. Each array needs its declared length when
 * marshalled, because the arrays are laid out inline in declaration order.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_LND118
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Struct_test.Standby_data Standbys;

        /// <summary>
        /// Source is one byte with no encoder-lock block before it, so it follows Standbys
        /// directly.
        /// </summary>
        public byte Source;
        /// <summary>
        /// vols, mutes and Phases have five entries while the delay, limiter, noise, load and
        /// filter arrays have four, so indexes 0 to 3 exist in all of them but index 4 exists only
        /// in the first three.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] vols;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] mutes;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] Phases;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] delays;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Struct_test.peak_Limiter_data[] peak_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Noises;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] load_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Struct_test.filter_data_7[] Filters;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source1_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source2_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker1_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker2_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker3_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker4_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Padding_Data;
    }
}
