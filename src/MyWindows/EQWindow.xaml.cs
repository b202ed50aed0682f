/*
 * Hosts the single shared input EQ control, QuanJu.allInput_tongdao. It detaches that control from
 * any previous Panel parent, adds it to EQ_grid, and removes it again when the window closes.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// EQWindow.xaml 的交互逻辑
    /// 1进2出机型的输入EQ（QuanJu.allInput_tongdao）
    /// </summary>
    public partial class EQWindow : Window
    {
        public EQWindow()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            QuanJu.This_TONGDAO = 0;
            //输入通道EQ页面只有一个，先从上一个窗体中移出
            if (QuanJu.allInput_tongdao.Parent is System.Windows.Controls.Panel old)
            {
                old.Children.Remove(QuanJu.allInput_tongdao);
            }
            this.EQ_grid.Children.Add(QuanJu.allInput_tongdao);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Detaching on close frees the control for the next window that hosts it.
            this.EQ_grid.Children.Remove(QuanJu.allInput_tongdao);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
