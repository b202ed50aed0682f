/*
 * Declares SynData_AT1800D, a packed record with one input (volume, mute and filter) followed by
 * the output settings. Each output setting is stored as its own three-element array, not as a
 * per-output struct. Three speaker names, a sixteen-int Links table, the scene name and 256 bytes
 * of padding follow those arrays. Every array must be allocated with its declared length before
 * marshalling, because the fields are laid out inline in declaration order.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_AT1800D
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Struct_test.Standby_data Standbys;
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;
        public float volIn;
        public byte muteIn;
        public Struct_test.input_filter_data filter_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Struct_test.out_filter_data[] Filters;
        /// <summary>
        /// Three floats give 12 inline bytes, and the three-byte arrays such as mutes_Out give 3
        /// bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] vols_Out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] mutes_Out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] delays;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Phases;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Struct_test.peak_Limiter_data[] peak_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Struct_test.RMS_Limiter_data[] RMS_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Noises;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] load_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker1_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker2_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker3_name;
        /// <summary>
        /// Links holds sixteen ints, 64 bytes inline, twice the length of the eight-int link tables
        /// in the four-channel records.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public int[] Links;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Padding_Data;
    }
}
