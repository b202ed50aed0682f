/*
 * Declares SynData_Fentetro118 and its channel record Synch_Fentetro118. The top record embeds
 * four channel records, followed by link tables and the scene name. Three four-element arrays come
 * next (input mutes, AnalogMatrix and StruPriority source priorities), then 16 bytes of padding.
 * Inside each channel, plain byte and float fields take the place of Struct_test wrapper types
 * such as vol_data and mute_data that Syncdata_ch_116 uses. Pack = 1 makes declaration order the
 * exact byte order.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_Fentetro118
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Struct_test.Standby_data Standbys;
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_Fentetro118[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Mutes_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] AnalogMatrix;
        /// <summary>
        /// The four StruPriority entries are stored inline after AnalogMatrix, so StruPriority's
        /// size decides where Padding_Data starts.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public StruPriority[] SourcePrioritys;
        /// <summary>
        /// Padding here is 16 bytes, against 248 bytes in SynData_Ixratra117.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Padding_Data;
    }
    //Fentetro118 通道同步数据: Synch_Ixratra117 加上输出 DEQ
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_Fentetro118
    {
        public Struct_test.gain_matching_data Ana_gain_matching;
        public Struct_test.gain_matching_data Dante_gain_matching;
        public Struct_test.gain_matching_data AES_gain_matching;
        public Struct_test.matrix_ch_data routing_mixing;
        public float vol_out;
        public byte mute_out;
        public byte Source;
        public float delay_in;
        public float delay_out;
        public byte Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public Struct_test.input_filter_data filter_in;
        /// <summary>
        /// filter_out is declared with input_filter_data, the same type as filter_in.
        /// </summary>
        public Struct_test.input_filter_data filter_out;
        public byte dzdy;
        public byte fir_bypass;
        public float vol_In;
        public byte Noise_out;
        public float load_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;
        public SynDEQ_Data deqData;
    }

}
