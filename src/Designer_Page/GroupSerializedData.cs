namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// 设计界面组件在以 XAML 保存（复制、存布局）之前清除不能保存的数据，保存之后恢复
    /// </summary>
    public interface GroupSerializedData
    {
        /// <summary>
        /// true:清除（暂存）不需要保存的数据 false:恢复
        /// </summary>
        void ClearUnwantedData(bool b);
    }
}
