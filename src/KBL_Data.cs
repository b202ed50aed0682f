namespace 上位机控制程序1
{
    //Q12D (400_100) 的 EQ 参数
    public static class KBL_Data
    {
        /// <summary>
        /// 每条 EQ 的段数: Struct_test.filter_data_7 / out_filter_data 均为 7 段 (高通, 5 段均衡, 低通)
        /// </summary>
        public const int AUDIO_FEEEQ_DATA_MAX = 7;
    }
}
