/*
 * Declares SynData_LT110C_A with two Synch_LT110C_A channel records. Each channel carries input
 * volume, mute and filter, then the output chain and two names. Before the channels, the top
 * record holds a signed feedback byte and reverb volume, mute and delay. Link tables, the scene
 * name and 256 padding bytes follow the channels. The record carries no bridge data.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_LT110C_A
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Struct_test.Standby_data Standbys;
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;
        /// <summary>
        /// feedback is an sbyte, so it holds -128 to 127, unlike the unsigned mute bytes.
        /// </summary>
        public sbyte feedback;
        public float reverb_vol;
        public byte reverb_mute;
        public float reverb_delay;
        /// <summary>
        /// Syncs should be allocated with two elements before marshalling, not the four used by the
        /// four-channel records.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Synch_LT110C_A[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Padding_Data;
    }
    //LT110C_A 通道同步数据 (一进一出, 输出 EQ 为 7 段)
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_LT110C_A
    {
        public float vol_In;
        public byte mute_in;
        public Struct_test.input_filter_data filter_in;
        public float vol_out;
        public byte mute_out;
        public float delay_out;
        public byte Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public byte Noise_out;
        public Struct_test.out_filter_data filter_out;
        public float load_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;
    }
}
