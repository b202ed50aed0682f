/*
 * Device information bar showing the device name and the current UDP client IP. Clicking the name
 * opens a text-input dialog and sends the new name, as a fixed 32-byte block, in a SETTING packet.
 * The IP can be edited only when IsModifyIP allows it. That same rule also decides, on each
 * visibility change, whether the IP border looks editable. The power label switches between fixed
 * "Remote OFF" text and the "Shut" resource as cb_power's hit-testing changes.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static 上位机控制程序1.Struct_test;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls1
{	/// <summary>
	/// Interaction logic for InfoBar.xaml
	/// </summary>
	public partial class InfoBar : UserControl
	{
        /// <summary>
        /// This instance is the DataContext for the bar's bindings. Its Basic.DeviceName is both
        /// the dialog's preset text and the value updated after a rename.
        /// </summary>
        QuanJu quanju = new QuanJu();
        public InfoBar()
		{
			this.InitializeComponent();
            this.DataContext = quanju;
		}

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            la_IP.Content = 上位机控制程序1.Udp.UDP.ClientIP;
        }

        private void bt_name_Click(object sender, RoutedEventArgs e)
        {
            上位机控制程序1.MyWindows.Window_inputText window = new 上位机控制程序1.MyWindows.Window_inputText();
            string All = window.showTextMessage((string)FindResource("rename"), (string)FindResource("Enter_a_name"), quanju.Basic.DeviceName);                 //传参数                             
            // An empty result, or one equal to the current name, sends nothing.
            if (All != "" && All!=quanju.Basic.DeviceName)
            {
                byte[] data = System.Text.Encoding.Default.GetBytes(All); 
                // The length is counted in Encoding.Default bytes, so multi-byte characters count
                // more than once. A 35-byte name loses trailing characters one at a time until it
                // is 32 bytes or fewer.
                if (data.Length > 32)
                { 
                    do
                    {
                        All = All.Remove(All.Length - 1); 
                        data = System.Text.Encoding.Default.GetBytes(All); 
                    }
                    while (data.Length > 32); 
                }
                // The name bytes are followed by a zero-filled array of 32 minus their length, so
                // the payload is always 32 bytes long.
                上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.SETTING, 0, 上位机控制程序1.Udp.UDP_tool.byteMerger(data, new byte[32 - data.Length])); //修改名称
                quanju.Basic.DeviceName = All;
            }
        }

        private void bt_IP_Click(object sender, RoutedEventArgs e)
        {
            if (IsModifyIP())
            {
                上位机控制程序1.MyWindows1.ChangeIP_Window window1 = new 上位机控制程序1.MyWindows1.ChangeIP_Window();              
                window1.showWindow(la_IP.Content.ToString());
                // The label is re-read from UDP.ClientIP after showWindow returns, instead of
                // keeping the text it had before the dialog.
                la_IP.Content = 上位机控制程序1.Udp.UDP.ClientIP;
            }          
        }
        /// <summary>
        /// Editing is refused in test mode, on a virtual device, or in LineMode 2 or 5. Otherwise
        /// it is allowed only when ISVN(117) holds and the link is neither remote nor over RS485.
        /// </summary>
        private bool IsModifyIP()
        {
            if (QuanJu.TestFalge)
            {
                return false;
            }
            if (Uesr.IsVirtualDevice())
            {
                return false;
            }
            if(quanju.Basic.LineMode==2 || quanju.Basic.LineMode == 5)
            {
                return false;
            }
            if (Uesr.ISVN(117) && (!上位机控制程序1.Udp.UDP.Is_Remote) && (!上位机控制程序1.Udp.UDP.Rs485.isUse))
            {
                return true;
            }
            return false;
        }

        private void Grid_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            la_IP.Content = 上位机控制程序1.Udp.UDP.ClientIP;
            if (IsModifyIP())
            {
                this.border_IP.BorderBrush = Brushes.Black;
                // The black border and translucent white fill mark the IP as editable. The else
                // branch hides both.
                this.border_IP.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5FFFFFFF"));
            }
            else
            {
                this.border_IP.BorderBrush = Brushes.Transparent;
                this.border_IP.Background = Brushes.Transparent;
            }
            // In test mode tb_T_test replaces tb_T, so only one of the two is ever visible.
            if (QuanJu.TestFalge)
            {
                tb_T_test.Visibility = Visibility.Visible;
                tb_T.Visibility = Visibility.Collapsed;
            }
            else
            {
                tb_T_test.Visibility = Visibility.Collapsed;
                tb_T.Visibility = Visibility.Visible;
            }
        }
        private void cb_power_IsHitTestVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!cb_power.IsHitTestVisible)
            {
                la_power.Content = "Remote OFF";
            }
            else
            {
                // A resource reference, unlike the fixed "Remote OFF" text, follows later changes
                // to the "Shut" resource.
                la_power.SetResourceReference(Label.ContentProperty, "Shut");
            }
        }
    }
}
