/*
 * Dialog that borrows the shared QuanJu.Output_tongdao element and shows it in EQ_grid, then
 * returns it when closed. It can be dragged anywhere by its body.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Mypages;
using 上位机控制程序1;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// OEQWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OEQWindow : Window
    {

        public OEQWindow()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.EQ_grid.Children.Add(QuanJu.Output_tongdao);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // A WPF element can have only one parent, so the shared element must be detached here
            // before another window can add it.
            this.EQ_grid.Children.Remove(QuanJu.Output_tongdao);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

    }
}
