/*
 * Window that centres itself, closes on its button and can be dragged. On load, when
 * Basic1.InputTDNum is 8 or more, it shows the Link_8 panel, hides Link_U and grows to a height of
 * 450; otherwise the XAML layout stays.
 */
using static 上位机控制程序1.QuanJu;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// LinkWindows.xaml 的交互逻辑
    /// </summary>
    public partial class LinkWindows : Window
    {

        public LinkWindows()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        #region 确定退出

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the state is checked first.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            if (Basic1.InputTDNum >= 8)
            {
                this.Height = 450;
                Link_8.Visibility = Visibility.Visible;
                Link_U.Visibility = Visibility.Collapsed;
            }
        }
    }
}
