/*
 * Dialog for adding an RS485 device address. Typed input is limited to digits, and on confirm the
 * address must be from 1 to 254 and not already a value in UDP.Rs485.RS485_Pdata. It then calls
 * Sendrefrash, waits 500 ms and checks whether the address now appears in the map. Each outcome is
 * shown in la_tip through a resource key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Window_AddRS485.xaml 的交互逻辑
    /// </summary>
    public partial class Window_AddRS485 : Window
    {
        /// <summary>
        /// Mirrors the text box content so Button_Click reads the latest value.
        /// </summary>
        string rs_adr = "";
        public Window_AddRS485()
        {
            InitializeComponent();
        }

        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string results = e.Text;
            int result = -1;
            // Rejects any typed chunk that doesn't parse as an int, such as "-" or "a". Digits
            // pass.
            if (!int.TryParse(results, out result))
            {//如果输入的是否是数字
                e.Handled = true;//如果不是则Handle掉该输入
            }

        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox t = sender as TextBox;
            rs_adr = t.Text;
        }

        private void Button_Colose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            int result = 0;
            if (int.TryParse(rs_adr, out result))
            {
                // Accepts 1–254. For example, 0 and 255 both lead to "Out_Of_Range".
                if (result < 255 && result != 0)
                {
                    byte addr = (byte)result;
                    if (!UDP.Rs485.RS485_Pdata.ContainsValue(addr))
                    {
                        UDP.Rs485.Sendrefrash(addr);
                        // Waits through MainWindow.Sleep(500) and then reads the map again. The
                        // address counts as added only if it is present now.
                        MainWindow.Sleep(500);
                        if (UDP.Rs485.RS485_Pdata.ContainsValue(addr))
                        {
                            la_tip.SetResourceReference(ContentProperty, "Add_Successfully");
                        }
                        else
                        {
                            la_tip.SetResourceReference(ContentProperty, "Add_Failed");
                        }
                    }
                    else
                    {
                        la_tip.SetResourceReference(ContentProperty, "Occupied");
                    }
                }
                else
                {
                    la_tip.SetResourceReference(ContentProperty, "Out_Of_Range");
                }
            }
            else
            {
                la_tip.SetResourceReference(ContentProperty, "Invalid_Inputs");
            }
        }

        private void tb_text_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focusing the box replaces any previous result with the range hint.
            la_tip.SetResourceReference(ContentProperty, "RS485_Range");
        }
    }
}
