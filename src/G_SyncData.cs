//g 系列实时信息 (温度, 输出电压/电流, 状态, 输入电平/状态, 32 字节) 与 M_One 的 Heart_Inf_M_One 是同一记录
global using T_V_information_g = 上位机控制程序1.Heart_Inf_M_One;
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// Syncdata_44_116 has the same field sequence as Syncdata_44_115 but uses Syncdata_ch_116
    /// channels, so the channel size is the only difference between the two layouts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_44_116
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Struct_test.Standby_data Standbys;
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.Bridge_data[] bridges;
        /// <summary>
        /// The four channels are marshalled back to back, so any change in Syncdata_ch_116's size
        /// shifts link_input, link_output and Scene_mode_name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Syncdata_ch_116[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    }
    //v116 通道同步数据: Struct_test.Syncdata_ch_MIDARA (v115) 加上 Noise_out 与 load_data
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_ch_116
    {
        public Struct_test.gain_matching_data Ana_gain_matching;
        public Struct_test.gain_matching_data Dig_gain_matching;
        public Struct_test.matrix_ch_data routing_mixing;
        public Struct_test.vol_data vol_out;
        public Struct_test.mute_data mute_out;
        public Struct_test.Source_data Source;
        public Struct_test.delay_data delay_out;
        public Struct_test.Inverted_data Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public Struct_test.input_filter_data filter_in;
        public Struct_test.out_filter_data filter_out;
        public Struct_test.DZ_DY dzdy;
        public Struct_test.FIR_Bypass fir_bypass;
        public Struct_test.vol_data vol_In;
        public Struct_test.CH_bypass_data Noise_out;
        /// <summary>
        /// load_data is a plain float, not a wrapper struct, so it adds exactly four bytes to the
        /// end of each channel.
        /// </summary>
        public float load_data;
    }
    //g 系列 (一进二出) 整机同步数据
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_g
    {
        /// <summary>
        /// In Syncdata_g, Scene_mode_name follows Machine_Dname directly and the standby state is a
        /// single byte, so its header layout differs from the four-channel records.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        /// <summary>
        /// Standby is a single byte here rather than Struct_test.Standby_data.
        /// </summary>
        public byte Standby;
        public SynInput_g Input;
        /// <summary>
        /// Outs should be allocated with two SynOutput_g records before marshalling, and the 256
        /// padding bytes follow them.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SynOutput_g[] Outs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Padding_Data;
    }
    /// <summary>
    /// SynInput_g gives the input its own RMS limiter and a Dynamics_Processors_filter_compressor
    /// block named DEQ, but no delay or filter.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynInput_g
    {
        public float vol_in;
        public byte mute_in;
        public byte Inverted;
        public Struct_test.RMS_Limiter_data RMS_Limiter_in;
        /// <summary>
        /// DEQ is the last input field, so its size fixes where Outs begins in Syncdata_g.
        /// </summary>
        public Struct_test.Dynamics_Processors_filter_compressor DEQ;
    }
    /// <summary>
    /// SynOutput_g shares its first four fields with SynOutput_1To1_2. After Inverted it puts
    /// filter_out before the limiters and has no Noise_out or speaker name, so its later offsets
    /// differ from that struct's.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynOutput_g
    {
        public float vol_out;
        public byte mute_out;
        /// <summary>
        /// delay_out starts at offset 5: four bytes for vol_out plus one byte for mute_out.
        /// </summary>
        public float delay_out;
        public byte Inverted;
        public Struct_test.out_filter_data filter_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public float load_data;
    }
}
