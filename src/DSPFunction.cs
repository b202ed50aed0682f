namespace 上位机控制程序1
{
    /// <summary>
    /// 设备功能常量
    /// </summary>
    public static class DSPFunction
    {
        /// <summary>
        /// 线路输入模式（Basic.LineMode 的值，int 常量以便在 switch 中使用）
        /// 0~3 与 Sound_Source 的编号一致：0 模拟，1 模拟+数字嵌入，2 Dante，3 数字+数字嵌入
        /// </summary>
        public static class LineIOMode
        {
            /// <summary>
            /// These are used as switch labels, so they must stay const and distinct. 1 and 4 stay
            /// unused, as noted on LINE.
            /// </summary>
            public const int LOWLEVEL = 0;//低电平（模拟）
            public const int LINE = 8;    //线路（不占 1：1 / 4 为 AES3 机型，msgBox 显示 AES3，不能只留模拟）
            public const int DANTE = 2;   //Dante
            public const int MIC = 3;     //话筒
            public const int TONE = 9;    //音调（不占 4，同上）
            public const int MIX = 7;     //混合（line_mode.none，仅模拟）
        }
    }
}
