/*
 * Edits a four-octet IPv4 address and sends it to the device as an interface_set struct.
 * showWindow fills the four boxes from the current address and opens the window modally.
 * tb_IP_LostFocus clamps each octet as the user leaves it. The OK button and the command binding
 * both join the octets, close without sending if the address is unchanged, and otherwise send it.
 * With isLocal true, the input-flag form is sent and the program's own UDP target then switches to
 * the new address.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Net;
using 上位机控制程序1.Udp;
namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// ChangeIP_Window.xaml 的交互逻辑
    /// </summary>
    public partial class ChangeIP_Window : Window
    {
        String rs_adr = "";
        private Boolean isLocal = true;
        public ChangeIP_Window()
        {
            InitializeComponent();
        }

       
        /// <summary>
        /// Rejects typed text that does not parse as an integer, so letters and dots cannot be
        /// entered.
        /// </summary>
        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string str = e.Text;
            int I = -1;
            if (!int.TryParse(str, out I))
            {
                e.Handled = true;
            }
        }

        private void Button_Colose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            String IP = this.tb_IP1.Text + "." + this.tb_IP2.Text + "." + this.tb_IP3.Text + "." + this.tb_IP4.Text;
            // la_oldIP holds the address passed to showWindow.
            if (IP.Equals(la_oldIP.Content.ToString()))
            {
                this.Close();
                return;
            }
            byte[] IPbs=IPAddress.Parse(IP).GetAddressBytes();
            if (isLocal)
            {
                 UDP.SendStruct(Struct_test.Gongneng.interface_set, 0, Struct_test.in_out_flag.input, IPbs);

                 // The command goes out before the send address changes, so it reaches the device
                 // at its old address.
                 MainWindow.Sleep(500);
                 UDP.ClientIP = IP;
                 UDP.setSendIP(IP);
                 UDP_tool.showTip(4, true);
            }
            else
            {
                 UDP.SendStruct(Struct_test.Gongneng.interface_set,0, Struct_test.in_out_flag.output, IPbs);
            }
            
            this.Close();

        }

       

        /// <summary>
        /// 当TextBox失去焦点，判断输入的值是否符合，不符合会弹出提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_IP_LostFocus(object sender, RoutedEventArgs e)
        {

            TextBox tb = sender as TextBox;
            // Octets must be 0–255, and the first must be 1–223. For example, 300 becomes 255,
            // non-numeric text becomes 0, and a first octet of 0 becomes 1.
            int Low = 0, Height = 255;
            int Value = -1;
            if (!int.TryParse(tb.Text, out Value))
            {
                Value = -1;
            }
            if (tb.Name.Equals("tb_IP1"))
            {
                Low = 1;
                Height = 223;
            }
            if (Value < Low || Value > Height)
            {
                if (Value > Height)
                {
                    Value = Height;
                }
                else
                {
                    Value = Low;
                }
                // The tip quotes the text as typed, before it is replaced with the clamped value.
                MainWindow.TipMessage(1, tb.Text + " " + (string)this.FindResource("Invalid_tip") + " " + Low + "~" + Height);
            }
            tb.Text = Value + "";
        }

        public void showWindow(String IP)
        {
            la_oldIP.Content = IP;
            byte[] bs = IPAddress.Parse(IP).GetAddressBytes();
            tb_IP1.Text = bs[0] + "";
            tb_IP2.Text = bs[1] + "";
            tb_IP3.Text = bs[2] + "";
            tb_IP4.Text = bs[3] + "";
            // Blocks until the window closes.
            this.ShowDialog();
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Moving focus to OK first makes the focused box run tb_IP_LostFocus, so its value is
            // clamped before the address is read.
            bt_ok.Focus();
            String IP = this.tb_IP1.Text + "." + this.tb_IP2.Text + "." + this.tb_IP3.Text + "." + this.tb_IP4.Text;
            if (IP.Equals(la_oldIP.Content.ToString()))
            {
                this.Close();
                return;
            }
            byte[] IPbs = IPAddress.Parse(IP).GetAddressBytes();
            if (isLocal)
            {
                UDP.SendStruct(Struct_test.Gongneng.interface_set, 0, Struct_test.in_out_flag.input, IPbs);

                MainWindow.Sleep(500);
                UDP.ClientIP = IP;
                UDP.setSendIP(IP);
                UDP_tool.showTip(4, true);
            }
            else
            {
                UDP.SendStruct(Struct_test.Gongneng.interface_set, 0, Struct_test.in_out_flag.output, IPbs);
            }

            this.Close();
        }
    }
}
