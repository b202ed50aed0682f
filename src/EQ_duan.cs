namespace 上位机控制程序1
{
    /// <summary>
    /// EQ 每一段的参数（EQ_Math.EQ_duan_list 的元素）
    /// EQduan_Hz / EQduan_Boost 为画布坐标（X / Y），由 EQ_Math.XForHZ / YFordb 换算成频率和增益
    /// </summary>
    public class EQ_duan
    {
        /// <summary>
        /// A negative value marks a bypassed segment, stored as -type-1, so type 2 becomes -3.
        /// </summary>
        public int EQduan_type;//滤波器类型 Constant.EQ_Type / Constant.EQ_Type_EQ7
        public double EQduan_Hz;//频率点 X 坐标
        public double EQduan_Boost;//增益 Y 坐标
        public double EQduan_Q;//Q 值
    }
}
