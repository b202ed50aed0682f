/*
 * Hosts the three input EQ pages of the 400-100 model in one tab control and keeps a single window
 * instance alive between uses. A caller picks a channel with ShowTongDao and then shows the
 * window. ShowTongDao and the tab's SelectionChanged handler both write QuanJu.This_TONGDAO before
 * the chosen page redraws itself. Closing only hides the window, so the tab state survives to the
 * next show.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.F400_100;

namespace 上位机控制程序1.BackGroudns
{
    /// <summary>
    /// EQWindow_400_100.xaml 的交互逻辑
    /// 400-100 / Q12D 机型的输入EQ：线路、话筒1、话筒2 三路（QuanJu.inputWindow400_100）
    /// </summary>
    public partial class EQWindow_400_100 : Window
    {
        public EQWindow_400_100()
        {
            InitializeComponent();
            //第一路为线路输入，第二、三路为话筒输入
            input_tongdao1.tongdao = 0;
            input_tongdao2.tongdao = 1;
            input_tongdao3.tongdao = 2;
            input_tongdao1.isMIC = false;
            input_tongdao2.isMIC = true;
            input_tongdao3.isMIC = true;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //窗体只创建一次，关闭时隐藏
            this.Hide();
            // Cancelling the close keeps this instance, so the Close() from the button only hides
            // the window.
            e.Cancel = true;
        }

        /// <summary>
        /// 选中要显示的通道，由调用者随后ShowDialog
        /// </summary>
        /// <param name="td">0:线路 1:话筒1 2:话筒2</param>
        public void ShowTongDao(int td)
        {
            QuanJu.This_TONGDAO = (sbyte)td;
            // Setting SelectedIndex to the value it already has raises no SelectionChanged, so the
            // page is reloaded directly here; otherwise the handler below does the reload.
            if (tabcontrol.SelectedIndex == td)
            {
                reloadTongDao(td);
            }
            else
            {
                tabcontrol.SelectedIndex = td;
            }
            if (tabcontrol.SelectedItem is TabItem ti && ti.Header != null)
                T_name.Text = ti.Header.ToString();
        }

        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // OriginalSource is checked because SelectionChanged bubbles up from selectors inside
            // the pages. A null input_tongdao3 means the pages are not built yet.
            if (e.OriginalSource != tabcontrol || tabcontrol.SelectedIndex < 0 || input_tongdao3 == null)
            {
                return;
            }
            QuanJu.This_TONGDAO = (sbyte)tabcontrol.SelectedIndex;
            if (tabcontrol.SelectedItem is TabItem ti && ti.Header != null)
                T_name.Text = ti.Header.ToString();
            reloadTongDao(tabcontrol.SelectedIndex);
        }

        /// <summary>
        /// 刷新通道页面的曲线和点
        /// </summary>
        private void reloadTongDao(int td)
        {
            switch (td)
            {
                case 0:
                    // Calls the page's Loaded handler with null arguments so it redraws its curve
                    // and points for the current channel.
                    input_tongdao1.UserControl_Loaded(null, null);
                    break;
                case 1:
                    input_tongdao2.UserControl_Loaded(null, null);
                    break;
                case 2:
                    input_tongdao3.UserControl_Loaded(null, null);
                    break;
            }
        }
    }
}
