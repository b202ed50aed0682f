/*
 * Switches the tab control of the window held in MainWindow.cw to a fixed page when a flow chart
 * input or output element is clicked. Each handler does nothing while that window is null or not
 * visible.
 */
using System.Windows.Forms;
using System.Speech.Synthesis;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Mypages;
using System.Windows;

namespace 上位机控制程序1.FileTools
{
    /// <summary>
    /// 该类为流程图界面调用，与MainWindow.cw相关操作
    /// </summary>
    public class FlowChartTool
    {
        /// <summary>
        /// 跳转的Tab
        /// </summary>
        public static void InputClick()
        {
            if (MainWindow.cw != null && MainWindow.cw.IsVisible)
            {
                MainWindow.cw.tabcontrol.SelectedIndex = 1;
            }
        }
        public static void OutputClick()
        {
            if (MainWindow.cw != null && MainWindow.cw.IsVisible)
            {
                MainWindow.cw.tabcontrol.SelectedIndex = 2;
            }

        }
    }
}
