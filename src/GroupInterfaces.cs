using System;
using System.Collections.ObjectModel;
using 上位机控制程序1.Designer;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1
{
    /// <summary>
    /// 设计界面上可显示成组状态的组件（设备、基本组、EQ组）
    /// </summary>
    public interface IsDisplayable
    {
        /// <summary>
        /// 是否正在显示成组状态
        /// </summary>
        bool isDisplayGroup { get; set; }

        /// <summary>
        /// 组件的 guid（等于所在 DesignerItem 的 ID）
        /// </summary>
        Guid group_Guid { get; set; }
    }

    /// <summary>
    /// 设计界面上的组组件（BasicGroupItem = 0, EQGroupItem = 1）
    /// </summary>
    public interface GroupItem_Page
    {
        /// <summary>
        /// 组类别 0:基本组 1:EQ组
        /// </summary>
        int groupType { get; }

        /// <summary>
        /// 组对应的页
        /// </summary>
        PageItem pageItem { get; set; }

        /// <summary>
        /// 用读取到的页替换当前的页
        /// </summary>
        void LoadData(PageItem pi);
    }

    /// <summary>
    /// 设计界面上的设备组件：显示/选择加入当前组的通道
    /// </summary>
    public interface DeviceItem_Group
    {
        /// <summary>
        /// 是否显示背面
        /// </summary>
        bool isDisplayBack { get; set; }

        /// <summary>
        /// 当前显示的基本组
        /// </summary>
        ObservableCollection<BasicGroup_Info> Vol_Groups { get; set; }

        /// <summary>
        /// 当前显示的EQ组
        /// </summary>
        ObservableCollection<EQGroup_Info> EQ_Groups { get; set; }
    }
}
