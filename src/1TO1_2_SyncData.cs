/*
 * Declares three byte-packed structs that together lay out one record: Syncdata_1To1_2 holds two
 * 32-byte name buffers, a standby byte, one SynInput_1To1_2 and two SynOutput_1To1_2 entries, then
 * trailing padding. Every struct uses sequential layout with Pack = 1, so field order alone fixes
 * each byte offset, and reordering or resizing any field shifts everything after it.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynInput_1To1_2
    {
        public byte mute_in;
        /// <summary>
        /// With Pack = 1 this float starts at offset 1, right after the one-byte mute_in, instead
        /// of being aligned to offset 4.
        /// </summary>
        public float delay_in;
        public Struct_test.input_filter_data filter_in;
        public float vol_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynOutput_1To1_2
    {
        public float vol_out;
        public byte mute_out;
        public float delay_out;
        public byte Inverted;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public byte Noise_out;
        public Struct_test.out_filter_data filter_out;
        public float load_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_1To1_2
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        public byte Standby;
        public SynInput_1To1_2 Input;
        /// <summary>
        /// Outs is marshalled inline as two SynOutput_1To1_2 records, so the array should be
        /// allocated with two elements before marshalling.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SynOutput_1To1_2[] Outs;
        /// <summary>
        /// Padding_Data is the last field, so any size change in the fields above moves its offset.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 257)]
        public byte[] Padding_Data;
    }
}
