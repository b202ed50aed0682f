/*
 * Declares Sync_ch_Ixratra, a channel record built from Struct_test wrapper types plus a final
 * float. Syncdata_Ixratra embeds four of these channels between the bridge entries and the link
 * tables. The top record has the same field sequence as Syncdata_44_116, so only the channel
 * layouts differ.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Sync_ch_Ixratra
    {
        public Struct_test.gain_matching_data Ana_gain_matching;
        public Struct_test.gain_matching_data Dig_gain_matching;
        public Struct_test.matrix_ch_data routing_mixing;
        public Struct_test.vol_data vol_out;
        public Struct_test.mute_data mute_out;
        public Struct_test.Source_data Source;
        /// <summary>
        /// Unlike Syncdata_ch_116, this record has a delay_in before delay_out, and its filter_out
        /// uses input_filter_data.
        /// </summary>
        public Struct_test.delay_data delay_in;
        public Struct_test.delay_data delay_out;
        public Struct_test.Inverted_data Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public Struct_test.input_filter_data filter_in;
        public Struct_test.input_filter_data filter_out;
        public Struct_test.DZ_DY dzdy;
        public Struct_test.FIR_Bypass fir_bypass;
        public Struct_test.vol_data vol_In;
        public Struct_test.CH_bypass_data Noise_out;
        /// <summary>
        /// load_data is a plain float closing each channel, so each record ends four bytes after
        /// Noise_out ends.
        /// </summary>
        public float load_data;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_Ixratra
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Struct_test.Standby_data Standbys;
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Sync_ch_Ixratra[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    }
}
