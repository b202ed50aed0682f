/*
 * Names the RMS and peak limiter function codes as byte values taken from Struct_test.Gongneng.
 */
namespace 上位机控制程序1
{
    /// <summary>
    /// 限幅器复制时向设备请求整组数据的功能码（LimiterWindow44；同 LimiterWindow 的 55 / 54）
    /// </summary>
    public enum DEVICE_WATCH_FUNCTION : byte
    {
        DEVICE_RECEIVE_SOFT_THRESHOLD = (byte)Struct_test.Gongneng.RMS_Limiter_CH_data_code,
        DEVICE_RECEIVE_Peak_Limiter_Thresholds = (byte)Struct_test.Gongneng.peak_Limiter_CH_data_code
    }
}
