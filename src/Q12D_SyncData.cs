/*
 * Declares Syncdata_Q12D: two 32-byte names, standby data, one SynInput_Q12D and three
 * SynOutput_Q12D records, then 256 bytes of padding. The input holds six volumes and six mutes,
 * three filter_data_7 blocks, a signed feedback value and two reverb settings, each stored as an
 * array. Each output mixes plain floats with Struct_test wrappers. All offsets follow declaration
 * order because Pack = 1.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynInput_Q12D
    {
        public byte usb_blue;
        /// <summary>
        /// Six floats take 24 bytes inline, and the six mutes that follow take six bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public float[] vols;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] mutes;
        public Struct_test.filter_data_7  EQ5_xianlu;
        public Struct_test.filter_data_7  EQ5_huatong1;
        public Struct_test.filter_data_7  EQ5_huatong2;
        public sbyte feedback;
        public byte feedback_bypass;
        /// <summary>
        /// reverb_vols, reverb_mutes and reverb_delays each have two entries, so 0 and 1 are the
        /// only valid indexes in all three.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] reverb_vols;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] reverb_mutes;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] reverb_delays;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynOutput_Q12D
    {
        public Struct_test.out_filter_data EQ5_out;
        public float vol_out;
        public Struct_test.Inverted_data Inverted_data_out;
        public Struct_test.delay_data delay_out;
        public float maxV;
        public Struct_test.peak_Limiter_data peak_data_out;
        /// <summary>
        /// mute_out sits near the end of the output record, after the limiter, rather than next to
        /// vol_out.
        /// </summary>
        public Struct_test.mute_data mute_out;
        public float load_data;
    }
    //Q12D 整机同步数据 (Struct_test.Syncdata_400_100 的新格式)
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_Q12D
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        public Struct_test.Standby_data Standbys;
        public SynInput_Q12D Input;
        /// <summary>
        /// Outs should be allocated with three SynOutput_Q12D elements before marshalling.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public SynOutput_Q12D[] Outs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Padding_Data;
    }
 
}
