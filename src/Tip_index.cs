using 上位机控制程序1.Udp;

namespace 上位机控制程序1
{
    /// <summary>
    /// 提示类型，即 UDP_tool.showTip 的 TipIndex
    /// </summary>
    public enum Tip_index
    {
        /// <summary>
        /// These values are tied to TipIndex, so renumbering TipIndex changes them too.
        /// </summary>
        复制_index = TipIndex.copy,
        粘贴_index = TipIndex.paste,
        保存_index = TipIndex.tip //保存到文件、导入后发送都只提示成功 / 失败
    }
}
