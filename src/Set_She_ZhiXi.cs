/*
 * Two byte-sized enums: one reuses the filter function codes from Struct_test.Gongneng so output
 * EQ codes equal them, and one holds the packet head flag.
 */
namespace 上位机控制程序1
{
    /// <summary>
    /// 输出 EQ 设置的功能码（Page_Output_Tongdao_one_10），与 Struct_test.Gongneng 的滤波器功能码相同
    /// </summary>
    public enum Set_She_ZhiXi : byte
    {
        type = (byte)Struct_test.Gongneng.filter_Type_code,
        boost = (byte)Struct_test.Gongneng.filter_boost_code,
        freq = (byte)Struct_test.Gongneng.filter_freq_code,
        Q = (byte)Struct_test.Gongneng.filter_Q_code,
        EQ_Reset = (byte)Struct_test.Gongneng.filter_CH_reset_code,
        EQ_bypass = (byte)Struct_test.Gongneng.filter_CH_bypass_code
    }

    /// <summary>
    /// 包头标志（structHeader.Head）
    /// </summary>
    public enum headFlag : byte
    {
        head_message = 0x55
    }
}
