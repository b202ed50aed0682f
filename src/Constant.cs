namespace 上位机控制程序1
{
    /// <summary>
    /// EQ 滤波器类型编号：与 EQ 窗口 EQ_Type 下拉框的序号一致（SelectedIndex 即为类型，设备同步数据 f_Type 同此编号，负数为直通）
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// 多段模式：首段（高通）/末段（低通）用前 11 种，中间各段用后 11 种（两组下拉框各自从 0 开始）
        /// </summary>
        public enum EQ_Type
        {
            //首段 / 末段
            Butterworth = 0,    //12dB_Bworth
            Bessel = 1,         //12dB_Bessel
            Linkwitz_Riley = 2, //12dB_L-R
            Butterworth_3 = 3,  //18dB_Bworth
            Butterworth_4 = 4,  //24dB_Bworth
            bessel_4 = 5,       //24dB_Bessel
            Linkwitz_Riley_4 = 6,//24dB_L-R
            Butterworth_6 = 7,  //36dB_Bworth
            Butterworth_8 = 8,  //48dB_Bworth
            bessel_8 = 9,       //48dB_Bessel
            /// <summary>
            /// 10 is the last index of the first/last group: 11 entries, indices 0 to 10.
            /// </summary>
            Linkwitz_Riley_8 = 10,//48dB_L-R
            //中间各段
            Peaking = 0,
            Tone_Low = 1,       //Low_Shelf
            Tone_High = 2,      //High_Shelf
            AP1 = 3,            //All_Pass-1st
            AP2 = 4,            //All_Pass-2nd
            General_Low = 5,
            General_High = 6,
            Butterworth_Low = 7,
            Butterworth_High = 8,
            bessel_low = 9,
            bessel_high = 10
        }
        /// <summary>
        /// 7 段 EQ（无高低通段，Uesr.IsEQ7_NoHL）：每段都用中间段的下拉框
        /// </summary>
        public enum EQ_Type_EQ7
        {
            /// <summary>
            /// Each member is cast from EQ_Type so the 7-band list keeps the middle-section
            /// numbering. Renumbering EQ_Type renumbers these too.
            /// </summary>
            Peaking = (int)EQ_Type.Peaking,
            Tone_Low = (int)EQ_Type.Tone_Low,
            Tone_High = (int)EQ_Type.Tone_High,
            AP1 = (int)EQ_Type.AP1,
            AP2 = (int)EQ_Type.AP2,
            General_Low = (int)EQ_Type.General_Low,
            General_High = (int)EQ_Type.General_High,
            Butterworth_Low = (int)EQ_Type.Butterworth_Low,
            Butterworth_High = (int)EQ_Type.Butterworth_High,
            bessel_low = (int)EQ_Type.bessel_low,
            bessel_high = (int)EQ_Type.bessel_high
        }
    }
}
