using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynInput_Q12D
    {
        public byte usb_blue;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public float[] vols;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] mutes;
        public Struct_test.filter_data_7  EQ5_xianlu;
        public Struct_test.filter_data_7  EQ5_huatong1;
        public Struct_test.filter_data_7  EQ5_huatong2;
        public sbyte feedback;
        public byte feedback_bypass;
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
        public Struct_test.mute_data mute_out;
        public float load_data;
    }
 
}
