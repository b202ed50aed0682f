/*
 * Lets the user load a text file of hex byte values into a 1538-byte buffer, then sends the first
 * 1536 bytes to the device as a bmp_get struct over UDP. If the combo box is on any entry other
 * than index 0, a single zero byte is sent instead. openfile fills bs_bmp and name, and
 * Button_open_Click enables OK only when the load succeeds. Button_enter_Click clears
 * UDP.isSendSuccess, sends, waits, and then shows a success or failure tip. cbBMP_SelectionChanged
 * keeps isHasBMP and both buttons' states in step with the combo box.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using 上位机控制程序1.Udp;
using Microsoft.Win32;
namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// BMP_Window.xaml 的交互逻辑
    /// </summary>
    public partial class BMP_Window : Window
    {
        /// <summary>
        /// Holds 1536 data bytes followed by two marker bytes that openfile checks. It is never
        /// cleared between loads.
        /// </summary>
        private byte[] bs_bmp = new byte[1538];
        /// <summary>
        /// Starts false and is set only in cbBMP_SelectionChanged. Until the combo box changes, OK
        /// therefore sends the zero-byte form.
        /// </summary>
        private bool isHasBMP;
        private string name = "";
        private ResourceDictionary dic = System.Windows.Application.Current.Resources.MergedDictionaries[0];
        public BMP_Window()
        {
            this.InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            
        }
        private void Button_open_Click(object sender, RoutedEventArgs e)
        {
            // OK is disabled before the dialog opens, so a failed or cancelled load leaves it
            // disabled in bitmap mode.
            if (isHasBMP)
            {
                this.bt_ok.IsEnabled = false;
            }
            tb_text.Content = "";
            if (openfile())
            {
                this.bt_ok.IsEnabled = true;
                tb_text.Content = name;
            }
        }
        private void Button_enter_Click(object sender, RoutedEventArgs e)
        {
            Struct_test.Customer_bmps customer_bmp = new Struct_test.Customer_bmps();
            // Copies only the 1536 data bytes and leaves out the two trailing marker bytes.
            customer_bmp.Customer_bmp = UDP_tool.byteCut(this.bs_bmp, 0, 1536);
            // Cleared before sending, so the check after the wait reflects only this send.
            UDP.isSendSuccess = false;
            this.bt_ok.IsEnabled = false;
            if (isHasBMP)
            {
                UDP.SendStruct(Struct_test.Gongneng.bmp_get, 0, customer_bmp);
            }
            else
            {
                UDP.SendStruct(Struct_test.Gongneng.bmp_get, 0, (byte)0);
            }
            UDP_tool.waitSendSuccess(2);
            ResourceDictionary dic = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            if (UDP.isSendSuccess)
            {
                MainWindow.TipMessage(2, dic["successfully"] as string);
            }
            else
                MainWindow.TipMessage(1, dic["failure"] as string);
            this.bt_ok.IsEnabled = true;
        }
        private void Button_Colose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private bool openfile()
        {
            OpenFileDialog opf = new OpenFileDialog();
            opf.Filter = "(*.text)|*.txt";
            if (opf.ShowDialog() == true)
            {
                try
                {
                    using (StreamReader sr = new StreamReader(opf.FileName, Encoding.Default))
                    {
                        string str = sr.ReadToEnd();
                        this.name = opf.SafeFileName;
                        // Keeps the file name up to its first dot, so "logo.v2.txt" becomes
                        // "logo". A name without a dot makes Substring throw, the catch below
                        // returns false, and the load fails.
                        this.name = name.Substring(0, name.IndexOf("."));

                        str = str.Replace("\r\n", "");
                        str = str.Replace("\n", "");
                        // Each byte takes five characters: a four-character hex field and one
                        // separator. 1538 × 5 = 7690, so anything shorter cannot fill the buffer.
                        if (str.Length < 7690)
                            return false;
                        for (int i = 0; str.Length >= 5 && i < this.bs_bmp.Length; i++)
                        {
                            // Convert.ToByte in base 16 also accepts a "0x" prefix, so a field
                            // such as "0x1F" parses to 31.
                            byte b = Convert.ToByte(str.Substring(0, 4), 16);
                            // Drops the field and its separator. When exactly five characters
                            // remain, the result is empty and the loop ends.
                            str = str.Substring(5, str.Length - 5);
                            this.bs_bmp[i] = b;
                        }
                        sr.Close();
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                // The file is accepted only when the last two bytes are 0xb1 and 0x8e. A rejected
                // file has still overwritten bs_bmp.
                if (this.bs_bmp[1536] == 0xb1 && this.bs_bmp[1537] == 0x8e)
                {
                    return true;
                }
            }
            return false;
        }
        private void cbBMP_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //如果(窗体已加载)
            if (this.IsLoaded)
            {
                // Index 0 means a bitmap will be sent, so the open button is usable only there.
                isHasBMP = cb_BMP.SelectedIndex == 0;
                bt_open.IsEnabled = isHasBMP;
                // In bitmap mode, OK stays disabled until a file name is shown in tb_text, which
                // happens only after a successful load.
                if (isHasBMP && tb_text.Content.ToString().Equals(""))
                {
                    bt_ok.IsEnabled = false;
                    return;
                }
                bt_ok.IsEnabled = true;
            }
        }
    }
}
