namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 公共枚举数据
    /// </summary>
    public static class MyEnumData
    {
        /// <summary>
        /// 专用客户编号(Uesr.UesrID),255 为通用版本
        /// </summary>
        public enum 专用型号 : byte
        {
            //值与 SoftwareTool 的软件标记 (xx_DFlag) 相同: UesrID 同时用于两者
            YW = 4,
            /// <summary>
            /// UesrID is compared with these numeric values, not with the declaration order, so the
            /// values must not change.
            /// </summary>
            ORR = 0,
            RF = 5,
            SR = 6,
            LF = 1,
            MIDARA = 3,
            Fentetro = 2,
            Elephant = 7,
            TY = 0xFF
        }
    }
}
