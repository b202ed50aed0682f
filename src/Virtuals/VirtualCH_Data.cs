namespace 上位机控制程序1.Virtuals
{
    /// <summary>
    /// 虚拟设备一个通道的基本数据(用于编组显示)
    /// </summary>
    public class VirtualCH_Data
    {
        /// <summary>
        /// EQ是否启用(非直通)
        /// </summary>
        public bool EQIsEnabled { get; set; } = true;
        /// <summary>
        /// 静音(true 为静音)
        /// </summary>
        public bool Mute { get; set; }
        /// <summary>
        /// 反相
        /// </summary>
        public bool Phase { get; set; }
        /// <summary>
        /// 输入音量 dB
        /// </summary>
        public float Vol { get; set; }
        /// <summary>
        /// 输入延时 ms
        /// </summary>
        public float Delay { get; set; }
    }
}
