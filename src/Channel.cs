/*
 * Names the chx header byte. Input and output names share the values 0–7, so ch4 and ch_out4 are
 * the same value.
 */
namespace 上位机控制程序1
{
    /// <summary>
    /// 通道编号（包头 chx），输入 / 输出由 in_out_flag 区分，两组各自从 0 开始
    /// </summary>
    public enum Channel : byte
    {
        ch1 = 0,
        ch2 = 1,
        ch3 = 2,
        ch4 = 3,
        ch5 = 4,
        ch6 = 5,
        ch7 = 6,
        ch8 = 7,
        ch_out1 = 0,
        ch_out2 = 1,
        ch_out3 = 2,
        ch_out4 = 3,
        ch_out5 = 4,
        ch_out6 = 5,
        ch_out7 = 6,
        ch_out8 = 7
    }
}
