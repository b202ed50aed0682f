/*
 * Window that shows a LimiterPage in its frame once loaded, can be dragged by holding the left
 * mouse button anywhere on it, and closes from its button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Mypages;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// AllLimiterWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AllLimiterWindow : Window
    {
        public AllLimiterWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Frame_main.Content = new LimiterPage();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
