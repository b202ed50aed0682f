using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_44_116
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Struct_test.Standby_data Standbys;
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Syncdata_ch_116[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynInput_g
    {
        public float vol_in;
        public byte mute_in;
        public byte Inverted;
        public Struct_test.RMS_Limiter_data RMS_Limiter_in;
        public Struct_test.Dynamics_Processors_filter_compressor DEQ;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynOutput_g
    {
        public float vol_out;
        public byte mute_out;
        public float delay_out;
        public byte Inverted;
        public Struct_test.out_filter_data filter_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public float load_data;
    }
}
