/*
 * Lists the machine's IP addresses from UDP_tool.getIPs as radio buttons in one group and
 * pre-checks the one UDP currently uses. Checking a different button moves the UDP client to that
 * address.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// NetworkWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NetworkWindow : Window
    {

        public NetworkWindow()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            refrash();
        }

        #region 确认退出

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region 刷新IP列表



        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // The list is cleared before rebuilding so that addresses are not added twice.
            IP_listbox.Items.Clear();
            refrash();
        }

        public void refrash()
        {


            string[] ips_array = UDP_tool.getIPs();
            if (ips_array == null)
            {
                // When no address list comes back, the tip label is shown and the list stays
                // empty.
                lable_ipTip.Visibility = Visibility.Visible;
                return;
            }

            foreach (string s in ips_array)
            {
                RadioButton rb = new RadioButton();
                rb.GroupName = "IP";
                rb.Content = s;
                rb.Checked += RadioButton_Checked;
                rb.SetResourceReference(RadioButton.StyleProperty, "RadioButton_IP");
                rb.Height = 40;
                rb.FontSize = 15;
                if (UDP.getUDPIp().Equals(s))
                {
                    // Checking the button here fires RadioButton_Checked, which does nothing
                    // because the address already matches.
                    rb.IsChecked = true;
                }
                IP_listbox.Items.Add(rb);
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb1 = sender as RadioButton;

            // setUDPClient runs only when the chosen address differs from the current one.
            if (!UDP.getUDPIp().Equals(rb1.Content.ToString()))
                UDP.setUDPClient(rb1.Content.ToString());
            e.Handled = true;
        }
        #endregion

        private void Button_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking while the right button is held down calls Uesr.setDebugNum(1).
            if (e.RightButton == MouseButtonState.Pressed)
            {
                Uesr.setDebugNum(1);
            }
        }


    }
}
