/*
 * A centered window that can be dragged by any point and closes from its button. Its title text
 * depends on openIndex: 1 shows the out1 resource, 2 shows out2, and any other value shows out1_2.
 * openIndex must be set before the window loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// ClipWidow.xaml 的交互逻辑
    /// 1进2出机型的峰值/功率限幅器（高音、低音两路输出）
    /// </summary>
    public partial class ClipWidow : Window
    {
        /// <summary>
        /// 打开的输出：1=输出1，2=输出2，12=输出1和输出2
        /// </summary>
        public int openIndex = 12;

        public ClipWidow()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // openIndex is read only here, on Loaded, so changing it later does not update the
            // title.
            switch (openIndex)
            {
                case 1:
                    T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    break;
                case 2:
                    T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                    break;
                default:
                    T_name.SetResourceReference(TextBlock.TextProperty, "out1_2");
                    break;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
