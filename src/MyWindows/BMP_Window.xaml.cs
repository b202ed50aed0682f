/*
 * Loads 1536 bytes of image data from a text file of hex entries and sends them to the device with
 * a five-byte type tag. openfile fills bs_bmp and name, and Button_open_Click enables the send
 * button only when that load passes its checks. Button_enter_Click packs the tag and the data into
 * a Struct_test.Customer_bmps and sends it with UDP.SendStruct. It then waits and reports success
 * or failure from UDP.isSendSuccess.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Text;
using System.Windows;
using 上位机控制程序1;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// BMP_Window.xaml 的交互逻辑
    /// </summary>
    public partial class BMP_Window : Window
    {
        /// <summary>
        /// Holds 1536 data bytes followed by two check bytes at indexes 1536 and 1537; only the
        /// first 1536 are sent.
        /// </summary>
        byte[] bs_bmp = new byte[1538];
        /// <summary>
        /// Set by openfile from the chosen file's name, and shown in tb_text only after a
        /// successful read.
        /// </summary>
        string name = "";

        public BMP_Window()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen; //窗体居中对齐
        }
        /// <summary>
        /// 打开文本文档读取BMP数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_open_Click(object sender, RoutedEventArgs e)
        {
            // The send button and shown name are cleared before reading, so only a read that
            // passes every check enables sending again.
            bt_ok.IsEnabled = false;
            tb_text.Content = "";
            ResourceDictionary temp_res = Application.Current.Resources.MergedDictionaries[0];
            if (openfile())
            {
                // Message texts are looked up by key in the first merged resource dictionary.
                MainWindow.TipMessage(2, (string)temp_res["Read_success"]);
                bt_ok.IsEnabled = true;
                tb_text.Content = name;
            }
            else
            {
                MainWindow.TipMessage(1, (string)temp_res["Read_failure"]);
            }
        }
        /// <summary>
        /// 打包头标和BMP数据发送给设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_enter_Click(object sender, RoutedEventArgs e)
        {
            string temp_type = tb_type.Text;
            // An empty type box falls back to the tag TY.
            if (temp_type == "")
            {
                temp_type = "TY";
            }
            Struct_test.Customer_bmps temp_bmps = new Struct_test.Customer_bmps();
            byte[] temp_t = Encoding.Default.GetBytes(temp_type);
            // The tag is cut to at most five bytes, then joined with a zero array of 5 minus its
            // length so the pieces add up to five. For example, AB gives two bytes plus three zero
            // bytes.
            if (temp_t.Length > 5)
            {
                Array.Resize(ref temp_t, 5);
            }
            temp_bmps.Customer_type = UDP_tool.byteMerger(temp_t, new byte[5 - temp_t.Length]);
            // Only the 1536 data bytes are packed; the two check bytes are left out.
            temp_bmps.Customer_bmp = UDP_tool.byteCut(bs_bmp, 0, 1536);
            // The flag is cleared before sending, so a true left over from an earlier send cannot
            // be taken as this send's result.
            UDP.isSendSuccess = false;
            bt_ok.IsEnabled = false;    //等待发送的时候不让快捷发送
            UDP.SendStruct(Struct_test.Gongneng.Customer_card2, 0, temp_bmps);
            // The flag is read only after this wait, giving the reply time to set it.
            UDP_tool.waitSendSuccess(2);//2S
            ResourceDictionary temp_res = Application.Current.Resources.MergedDictionaries[0];
            if (UDP.isSendSuccess)
            {
                MainWindow.TipMessage(2, (string)temp_res["successfully"]);
            }
            else
            {
                MainWindow.TipMessage(1, (string)temp_res["failure"]);
            }
            // Sending is enabled again whatever the outcome.
            bt_ok.IsEnabled = true;
        }

        private void Button_Colose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// 读取BMP数据
        /// </summary>
        /// <returns></returns>
        private bool openfile()
        {
            OpenFileDialog fileDialog = new OpenFileDialog();     //创建对话框窗口
            fileDialog.Filter = "(*.text)|*.txt";                //文本文件
            if (fileDialog.ShowDialog() == true)
            {
                try
                {
                    using (StreamReader sr = new StreamReader(fileDialog.FileName, Encoding.Default))
                    {
                        //第一步读取文本文档里面的信息，按16位系统返回信息到temp里面
                        string temp = sr.ReadToEnd();
                        name = fileDialog.SafeFileName;
                        // Keeps the part before the first dot, so report.v2.txt becomes report.
                        name = name.Substring(0, name.IndexOf("."));
                        // Line breaks are removed first, so the entries run together and can be
                        // cut at fixed five-character steps.
                        temp = temp.Replace("\r\n", "");    //去除换行符
                        temp = temp.Replace("\n", "");      //去除换行符
                        // 1538 entries of five characters each need at least 7690 characters;
                        // shorter text is rejected before parsing.
                        if (temp.Length < (1536 + 2) * 5)   //查看数据有效性
                        {
                            return false;           //错误
                        }
                        for (int i = 0; (temp.Length >= 5) && i < bs_bmp.Length; i++)
                        {
                            // Each entry takes five characters: the first four are parsed as a hex
                            // byte, which may carry a 0x prefix, and the fifth is skipped as a
                            // separator. For example, 0x3F, yields 0x3F. A non-hex entry or a
                            // value over 0xFF throws, and the catch returns false.
                            byte temp_b = Convert.ToByte(temp.Substring(0, 4), 16);
                            temp = temp.Substring(5, temp.Length - 5);
                            bs_bmp[i] = temp_b;
                        }
                        sr.Close();
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                // The read counts as good only when the last two bytes equal this marker pair; a
                // cancelled dialog also ends in false.
                if (bs_bmp[1536] == 0xB1 && bs_bmp[1537] == 0x8E)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
