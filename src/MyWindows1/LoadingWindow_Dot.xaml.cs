/*
 * Shows a small centered tip window with a message and an optional progress value, and disables
 * its owner while it is open. A caller picks a message through one of the show methods, may feed
 * progress through setTipValue, and ends with closeLoadTip, which setTipValue also calls once
 * progress reaches 100.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// LoadingWindow_Dot.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingWindow_Dot : Window
    {
        public LoadingWindow_Dot()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 显示系统正在读取数据
        /// </summary>
        public void showLoadTip_loading()
        {
            showLoadTip((string)this.FindResource("Loading_tip"));
        }

        /// <summary>
        /// 显示系统正在发送数据
        /// </summary>
        public void showLoadTip_sending()
        {
            showLoadTip((string)this.FindResource("Sending_tip"));
        }

        public void showLoadTip(string tip)
        {
            Tip.Content = tip;
            // Owner is read only after setOwner runs; if it is still null, the window shows
            // without disabling anything.
            MainWindow.setOwner(this);
            if (Owner != null)
            {
                this.Owner.IsEnabled = false;
            }
            this.Show();
        }

        public void closeLoadTip()
        {
            if(Owner!=null)
            {
                this.Owner.IsEnabled = true;
            }
            this.Close();
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        //设置进度条
        public void setTipValue(double num)
        {
            //当控件为隐藏时则显示
            if(TipValue.Visibility==Visibility.Collapsed)
            {
                this.TipValue.Visibility = Visibility.Visible;
            }
            this.TipValue.Content = num;
            // A value of 100 or more closes the window at once. For example, setTipValue(100)
            // re-enables the owner and closes the window.
            if(num>=100)
            {
                closeLoadTip();
            }
        }
    }
}
