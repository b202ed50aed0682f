/*
 * Declares the packed layout of Syncdata_M_One: two 32-byte name buffers, a standby byte, one
 * SynInput_M_One and two SynOutput_M_One records, then 238 bytes of trailing padding.
 * SynOutput_M_One has the same field sequence as SynOutput_1To1_2. The input instead has separate
 * Analog and HS mute and volume fields, a knob volume, a second source name and a nested
 * SynDEQ_Data1701. Pack = 1 removes alignment gaps, so offsets follow field order only.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynInput_M_One
    {
        public byte mute_Analog;
        public float delay_Analog;
        public Struct_test.input_filter_data filter_in;
        public float vol_knob;
        public byte mute_HS;
        public float vol_Analog;
        public float vol_HS;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source1_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source2_name;
        /// <summary>
        /// DEQ is embedded by value as the last input field, so its size decides where Outs begins
        /// in Syncdata_M_One.
        /// </summary>
        public SynDEQ_Data1701 DEQ;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynOutput_M_One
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
    public struct Syncdata_M_One
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        public byte Standby;
        public SynInput_M_One Input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SynOutput_M_One[] Outs;
        /// <summary>
        /// Padding_Data starts right after the second output record, so any size change above it
        /// moves its offset.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 238)]
        public byte[] Padding_Data;
    }
}
