/*
 * Packed, sequential structure that holds one channel's synchronized settings, laid out byte for
 * byte for marshaling. The order and types of the fields set the layout, so reordering or retyping
 * a field moves every later offset.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    //RENTANIX 通道同步数据 (SynData_RENTANIX.Synchs, 二进二出, 输入混音为 matrix1/matrix2, 输出 EQ 为 7 段)
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_RENTANIX
    {
        public Struct_test.gain_matching_data Ana_gain_matching;
        public Struct_test.gain_matching_data Dante_gain_matching;
        public Struct_test.gain_matching_data AES_gain_matching;
        public Struct_test.routing_matrix matrix1;
        public Struct_test.routing_matrix matrix2;
        public float vol_out;
        /// <summary>
        /// Pack = 1 puts each single-byte field directly before the next field, with no padding.
        /// </summary>
        public byte mute_out;
        public byte Source;
        public float delay_in;
        public float delay_out;
        public byte Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public Struct_test.input_filter_data filter_in;
        public Struct_test.out_filter_data filter_out;
        public byte dzdy;
        public byte fir_bypass;
        public float vol_In;
        public byte Noise_out;
        public float load_data;
        public Back_SW_Filter swFilter;
    }
}
