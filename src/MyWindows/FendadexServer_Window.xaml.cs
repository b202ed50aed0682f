/*
 * Dialog for editing the server IP, port and interval, filled on load from the static values in
 * VALLALOR_TCPclient. Each keystroke is filtered by regular expressions. Leaving a box parses it
 * into the matching field and sets its tip button's Tag to "101" on success or "102" on failure;
 * the tag is "100" while the box has focus. The confirm handler moves focus first so the box being
 * edited gets validated. It stops if any tag is "102", otherwise it passes the three fields to
 * VALLALOR_TCPclient.setServer, calls Nwares.AddtoTcpclient and closes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// FendadexServer_Window.xaml 的交互逻辑
    /// </summary>
    public partial class FendadexServer_Window : Window
    {
        /// <summary>
        /// Written on load and overwritten by every TryParse in tbLostFocus, including failed ones
        /// that reset them to their default; the confirm handler sends whatever they hold.
        /// </summary>
        IPAddress server_ip;
        int server_port = 1632;
        float jump_time = 10;
        /// <summary>
        /// Filled by initFendadexIP_S on load; its NiS collection feeds the grid, and
        /// AddtoTcpclient is called on it at confirm.
        /// </summary>
        FendadexItem_S Nwares = new FendadexItem_S();
        public FendadexServer_Window()
        {
            InitializeComponent();
        }

        #region 取消操作

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region 初始化


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string ip = VALLALOR_TCPclient.Server_ip.ToString();
            server_port = VALLALOR_TCPclient.Server_port;
            jump_time = VALLALOR_TCPclient.intervalTime;
            IPAddress.TryParse(ip, out server_ip);
            tb_IP.Text = ip;
            tb_port.Text = "" + server_port;
            tb_time.Text = "" + jump_time;
            Nwares.initFendadexIP_S();
            dataGrid.ItemsSource = Nwares.NiS;

        }
        #endregion

        #region 文本检测

        //输入改变时检查文本格式，出错则删除最后一个字符；失去焦点时检查数值是否有效，并更新对应的提示状态
        private void tbTextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            string texts = tb.Text;


            // Text that does not start with a digit is cleared, but the checks below still test
            // the text read before clearing.
            Regex reg = new Regex(@"^\d");//不得以字符开头
            if (!reg.IsMatch(texts))
            {
                tb.Clear();
            }

            Regex reg1 = new Regex(@"[^\d\.]");//检测是否有非法字符
            // Defaults for the IP box: reg2 catches four dot-terminated groups, doubled dots or a
            // run of four digits, so typing "192.1688" drops the final 8.
            Regex reg2 = new Regex(@"(.+\.){4,}|\.{2,}|\d{4,}");//每段数字不能超过3位
            switch (tb.Name)
            {
                case "tb_port":
                    reg1 = new Regex(@"[^\d]");//检测是否有非法字符
                    reg2 = new Regex(@"\d{6,}");//数字不能超过5位
                    break;
                case "tb_time":
                    reg2 = new Regex(@"(.+\.){2,}|\.{2,}|.{6,}");//长度不能超过5
                    break;
            }
            // Only the last character is removed, on the assumption that it was just typed;
            // neither pattern matches an empty string, so Remove never sees a zero length.
            if (reg1.IsMatch(texts) || reg2.IsMatch(texts))
            {
                texts = texts.Remove(texts.Length - 1);
                tb.Text = texts;
                tb.SelectionStart = texts.Length;
            }

        }
        private void tbLostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            string texts = tb.Text;
            bool num_ok = false;
            int tip = 102;

            switch (tb.Name)
            {
                case "tb_IP":
                    num_ok = IPAddress.TryParse(texts, out server_ip);
                    break;
                case "tb_port":

                    // The port needs at least four digits and must be at most 60000: "80" fails,
                    // "1632" passes.
                    if (texts.Length >= 4 && int.TryParse(texts, out server_port))
                        num_ok = server_port <= 60000;

                    break;
                case "tb_time":
                    if (float.TryParse(texts, out jump_time))
                        if (jump_time >= 0.1 && jump_time <= 600)
                            num_ok = true;

                    break;
            }


            if (num_ok) tip = 101;
            switch (tb.Name)
            {
                case "tb_IP":
                    bt_tip1.Tag = "" + tip;
                    break;
                case "tb_port":
                    bt_tip2.Tag = "" + tip;
                    break;
                case "tb_time":
                    bt_tip3.Tag = "" + tip;
                    break;
            }
        }

        private void tbGotFocus(object sender, RoutedEventArgs e)
        {

            TextBox tb = sender as TextBox;
            switch (tb.Name)
            {
                case "tb_IP":
                    bt_tip1.Tag = "100";
                    break;
                case "tb_port":
                    bt_tip2.Tag = "100";
                    break;
                case "tb_time":
                    bt_tip3.Tag = "100";
                    break;
            }
        }

        private void tbKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter moves focus to the first tip button, which fires tbLostFocus and validates
                // the box.
                bt_tip1.Focus();
            }
        }

        #endregion
        //若状态位判断没有数据错误，则连接服务器
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Taking focus here runs tbLostFocus for a box still being edited, so its field and
            // tag are current before the check.
            bt_tip1.Focus();
            if (bt_tip1.Tag.Equals("102") || "102".Equals(bt_tip2.Tag) || "102".Equals(bt_tip3.Tag))
                return;
            VALLALOR_TCPclient.setServer(server_ip, server_port, jump_time);
            Nwares.AddtoTcpclient();
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
