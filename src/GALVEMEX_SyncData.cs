/*
 * Declares SynData_GALVEMEX and its four-entry Synch_GALVEMEX channel array, packed with no
 * alignment gaps. Each channel record carries input volume and mute, routing, an output filter,
 * output volume, mute and delay, an RMS limiter, Noise_out, the Allot fields, and source and
 * speaker names. The four peak limiter records sit in the top record after the scene name, and 204
 * bytes of padding close it.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_GALVEMEX
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Struct_test.Standby_data Standbys;
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_GALVEMEX[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Struct_test.peak_Limiter_data[] peak_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 204)]
        public byte[] Padding_Data;
    }
    //GALVEMEX 通道同步数据 (峰值限幅在整机数据 peak_datas 中)
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_GALVEMEX
    {
        public float vol_In;
        public byte mute_In;
        public Struct_test.matrix_ch_data routing_mixing;
        /// <summary>
        /// filter_out comes right after routing and before vol_out, which is not the order used in
        /// the other channel records, so its offset cannot be taken from them.
        /// </summary>
        public Struct_test.out_filter_data filter_out;
        public float vol_out;
        public byte mute_out;
        public float delay_out;
        public byte Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public byte Noise_out;
        /// <summary>
        /// With Pack = 1, Noise_out, AllotDZDY and AllotAuto take one byte each, so AllotLoad
        /// begins three bytes after Noise_out's offset.
        /// </summary>
        public byte AllotDZDY;
        public byte AllotAuto;
        public float AllotLoad;
        public float AllotPower;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;
    }
}
