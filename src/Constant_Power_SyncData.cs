/*
 * Declares SynData_DK, a packed record built from a two-element SynData_DK_CHIn array and a
 * two-element SynData_DK_CHOut array. It also carries a single Bridge_data, unlike the
 * four-channel records, which carry two. Each input holds two routing matrices plus delay, filter
 * and volume. Each output holds volume, mute, delay, Inverted_data, both limiters, Noise_out and
 * filter. Field order defines the byte layout, with no gaps because Pack = 1.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_DK
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        public Struct_test.Standby_data Standbys;
        /// <summary>
        /// bridge is a single embedded struct, not an array, so it needs no MarshalAs attribute.
        /// </summary>
        public Struct_test.Bridge_data bridge;
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;
        /// <summary>
        /// Syn_in and Syn_out should each be allocated with two elements before marshalling, and
        /// all input records are stored ahead of all output records.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SynData_DK_CHIn[] Syn_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SynData_DK_CHOut[] Syn_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_DK_CHIn
    {
        public Struct_test.routing_matrix matrix1;
        public Struct_test.routing_matrix matrix2;
        public Struct_test.delay_data delay_in;
        public Struct_test.input_filter_data filter_in;
        public Struct_test.vol_data vol_in;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_DK_CHOut
    {
        public Struct_test.vol_data vol_out;
        public Struct_test.mute_data mute_out;
        public Struct_test.delay_data delay_out;
        public Struct_test.Inverted_data Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public Struct_test.CH_bypass_data Noise_out;
        public Struct_test.out_filter_data filter_out;
    }
}
