/*
 * Lets the user pick a .bin firmware image and push it to the device over UDP in 2048-byte
 * packets. init must run before the window loads; it sets the UDP target IP and the device name
 * that Window_Loaded displays. openFile loads the bytes into bs and enables the update button.
 * sendUpdate asks the device for its version (setVersion), rewrites that version from the chosen
 * file name (VN_change), then starts a worker thread. The thread sends the name, a length frame
 * and then each packet, stepping forward on the shared UDP flags isUpdateSend, retryStep and
 * isRetry. SendTip reports the outcome, restores the layout and closes the window.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.IO;
using System.Threading;
using static 上位机控制程序1.Struct_test;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// UpdateWindow_User.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateWindow_User : Window
    {
        /// <summary>
        /// Holds the whole firmware image. Null means no usable file is loaded, and sendUpdate then
        /// returns at once.
        /// </summary>
        private byte[] bs;
        /// <summary>
        /// Version string reported by the device. VN_change rewrites it and sendName sends it as a
        /// payload.
        /// </summary>
        string name = "";
        string Device_names = "";
        public UpdateWindow_User()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Resets the previous selection first, so a cancelled or failed dialog leaves the
            // update button disabled and the label at "Null".
            bs = null;
            file_name.Content = "Null";
            Bt_update.IsEnabled = false;
            openFile();
        }

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            sendUpdate();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            device_name.Content = Device_names;
        }
        /// <summary>
        /// 浏览文件
        /// </summary>
        public void openFile()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "(*.bin)|*.bin";
            if (ofd.ShowDialog() == true)
            {
                try
                {
                    // Reads the entire file into bs in one ReadBytes call. The label and button
                    // are updated only after a successful read.
                    using (StreamReader sreader = new StreamReader(ofd.FileName, System.Text.Encoding.Default))
                    {
                        BinaryReader breader = new BinaryReader(sreader.BaseStream);
                        bs = breader.ReadBytes((int)sreader.BaseStream.Length);
                        breader.Close();
                        sreader.Close();
                        file_name.Content = ofd.SafeFileName;
                        Bt_update.IsEnabled = true;
                    }
                }
                catch
                {
                    // On a read error bs stays null, and the label and button keep the reset state
                    // set by Button_Click_1.
                    bs = null;
                }
            }
        }
        /// <summary>
        /// 查询固件
        /// </summary>
        void questVersion()
        {
            structHeader head = new structHeader();
            head.Status_code = 2;
            head.Function_code = 0X1C;
            // Clears UDP.Version before sending the query, so setVersion and ResendName can poll
            // for a non-empty value as the sign that a reply arrived.
            UDP.Version = "";
            UDP.send(head, null);
        }
        /// <summary>
        /// 开始发送
        /// </summary>
        public void sendUpdate()
        {
            if (bs == null) return;
            // Packet count rounds up. For example, 5000 bytes gives 2 full packets plus 904, so 3
            // packets; 4096 bytes gives exactly 2 and a last length of 0.
            int maxPack_Count = bs.Length / 2048;
            int LastPack_lenth = bs.Length % 2048;
            if (LastPack_lenth != 0) maxPack_Count++;

            la_tip.Visibility = Visibility.Hidden;
            la_maxCount.Content = maxPack_Count;
            la_step.Content = 0;
            sl_Pr.Maximum = maxPack_Count;
            // Collapses rows 0 and 1 and gives row 2 the space for the progress view. SendTip
            // reverses this.
            gd_update.RowDefinitions[2].Height = new GridLength(2, GridUnitType.Star);
            gd_update.RowDefinitions[1].Height = new GridLength(0);
            gd_update.RowDefinitions[0].Height = new GridLength(0);

            // The window stays disabled for the whole transfer. Every path that ends it goes
            // through SendTip, which re-enables and closes it.
            this.IsEnabled = false;
            // setVersion runs on the UI thread and polls for up to about 100 × 10 ms. If no
            // version arrives or the names don't fit, SendTip(0, …) reports failure.
            if (!setVersion())
            {
                SendTip(0, maxPack_Count);
                return;
            }
            new Thread(() =>
            {
                try
                {
                    sendName();
                    ResendName();
                    int pack_step = 0;
                    int count = 2048;
                    UDP.isUpdateSend = false;
                    UDP.retryStep = 0;
                    pack_step = 0;
                    int i = 0;
                    // Handshake loop. It waits in 10 ms steps until UDP sets isUpdateSend for the
                    // current step. After more than 500 idle waits (about 5 s) it gives up, and
                    // retryStep == -1 makes it stop early.
                    while (true)
                    {
                        if (i > 500 || UDP.retryStep == -1)
                        {
                            break;
                        }
                        // A retry request from UDP moves the sender back to the packet number held
                        // in retryStep.
                        if (UDP.isRetry)
                        {
                            pack_step = UDP.retryStep;
                            UDP.isRetry = false;
                        }
                        if (UDP.isUpdateSend == false || pack_step != UDP.retryStep)
                        {
                            i++;
                            System.Threading.Thread.Sleep(10);
                            continue;
                        }
                        else
                        {
                            // Any ready signal resets the idle counter, so the 5 s limit applies
                            // per packet, not to the whole transfer.
                            i = 0;
                        }
                        // Consumes the ready flag so the next packet waits for a fresh signal.
                        UDP.isUpdateSend = false;
                        // Step 0 sends the length frame and sets retryStep to 1, so the next ready
                        // signal sends packet 1.
                        if (pack_step == 0)
                        {
                            pack_step++;
                            UDP.retryStep = pack_step;
                            sendLenth(maxPack_Count, LastPack_lenth);
                            Thread.Sleep(10);
                            continue;
                        }

                        // Only the final packet is short. For 5000 bytes, packet 3 copies 904
                        // bytes starting at offset 4096.
                        if (pack_step == maxPack_Count && LastPack_lenth != 0)
                        {
                            count = LastPack_lenth;
                        }
                        // Packet numbers start at 1, hence the offset (pack_step - 1) * 2048.
                        byte[] maxbyt = UDP_tool.byteCut(this.bs, (pack_step - 1) * 2048, count);
                        UDP.isSendSuccess = false;
                        UDP.SendBinFile(maxbyt, pack_step);
                        // UI controls are updated through the dispatcher because this runs on the
                        // worker thread. For example, packet 2 of 3 shows 66 percent.
                        App.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            la_step.Content = pack_step;
                            sl_Pr.Value = pack_step;
                            la_percent.Content = (int)(sl_Pr.Value / sl_Pr.Maximum * 100);
                        }));
                        pack_step++;

                        // After the last packet, pack_step equals maxPack_Count + 1, which SendTip
                        // treats as success. A timeout leaves it at or below maxPack_Count, which
                        // means failure.
                        if (pack_step > maxPack_Count)
                        {
                            break;
                        }
                    }
                    App.Current.Dispatcher.Invoke(new Action(() => SendTip(pack_step, maxPack_Count)));
                }
                catch (Exception ex)
                {
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MainWindow.TipMessage(1, ex.Message);
                        SendTip(0, maxPack_Count);
                    }));
                }
            }).Start();
        }
        /// <summary>
        /// 发送包长度
        /// </summary>
        /// <param name="maxPack_Count"></param>
        /// <param name="LastPack_lenth"></param>
        public void sendLenth(int maxPack_Count, int LastPack_lenth)
        {
            // Length frame with status 1 and function 0x1D. It carries the packet count and the
            // last packet's length, each cast to Int16.
            Receive_zhenma zhenma = new Receive_zhenma();
            zhenma.re_zhenma_lastbyt_lenth = (Int16)LastPack_lenth;
            zhenma.re_zhenma_max_length = (Int16)maxPack_Count;
            structHeader head = new structHeader();
            head.Status_code = 1;
            head.Function_code = 0X1D;
            UDP.send(head, zhenma);
        }

        private void sendName()
        {
            structHeader head = new structHeader();
            head.Status_code = 1;
            head.Function_code = 0X1C;

            // The name is encoded with the system default code page and sent under status 1,
            // function 0x1C.
            byte[] buff = Encoding.Default.GetBytes(name);
            UDP.send(head, buff);
        }

        private void ResendName()
        {
            // Runs only for names longer than 15 characters. If characters 12–14 don't parse as a
            // number, code stays 0 and only the character at index 5 decides.
            if (name.Length > 15)
            {
                string name5 = name.Substring(5, 1);
                string Dversion = name.Substring(12, 3);
                int code = 0;
                int.TryParse(Dversion, out code);
                // In this case the window shows the "Restarting" text and queries the version once
                // a second, up to 15 times, before sending the name again.
                if (code > 116 || name5.Equals("D") || name5.Equals("h"))
                {
                    int i = 0;
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        la_tip.Content = this.FindResource("Restarting");
                        la_tip.Visibility = Visibility.Visible;
                    }));
                    do
                    {
                        i++;
                        questVersion();
                        Thread.Sleep(1000);
                    }
                    while (UDP.Version == "" && i < 15);
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        la_tip.Content = "";
                        la_tip.Visibility = Visibility.Collapsed;
                    }));
                    // The name is resent only if the loop ended with i below 15. A reply that
                    // arrives on the 15th query also leaves i at 15, so the name is not resent.
                    if (i < 15)
                    {
                        sendName();
                    }
                }
            }
        }
        /// <summary>
        /// 设置版本文件
        /// </summary>
        bool setVersion()
        {
            // Clears name so a missing reply leaves it empty, and the length check below then
            // returns false.
            name = "";
            questVersion();
            for (int i = 0; i < 100; i++)
            {
                MainWindow.Sleep(10);
                if (UDP.Version != "")
                {
                    name = UDP.Version;
                    break;
                }
            }
            // Returns false unless the device reply is longer than 15 characters. Otherwise the
            // result comes from VN_change, using the file name shown in the label.
            if (name.Length > 15)
            {
                string fileVN = file_name.Content.ToString();
                return VN_change(fileVN);
            }
            return false;
        }
        bool VN_change(string fileVN)
        {
            // The file name must be at least 16 characters long with '-' at index 8. The six
            // characters after the dash are copied into name.
            if (fileVN.Length < 16 || !fileVN.Substring(8, 1).Equals("-"))
            {
                return false;
            }
            // Takes the code point at index 5. Comparing it with '9' separates digits and lower
            // characters from letters.
            int vn5Value = char.ConvertToUtf32(name, 5);
            bool hasDline = name.Substring(8, 1).Equals("-");
            if (hasDline)
            {
                // string.Replace swaps every occurrence of the six-character text, not only the
                // one at index 9.
                name = name.Replace(name.Substring(9, 6), fileVN.Substring(9, 6));
            }
            else
            {
                if (vn5Value <= '9')
                {
                    // For a digit or lower character at index 5, this removes indexes 5 and 2 and
                    // inserts "B0" at 5. The steps below then cut two characters at 6 and insert
                    // "-0" at 8. This gives name a dash at index 8 before the version is copied.
                    name = name.Remove(5, 1);
                    name = name.Remove(2, 1);
                    name = name.Insert(5, "B0");
                }
                name = name.Remove(6, 2);
                name = name.Insert(8, "-0");
                name = name.Replace(name.Substring(9, 6), fileVN.Substring(9, 6));
            }
            return true;
        }
        void SendTip(int pack_step, int maxPack_Count)
        {
            ResourceDictionary res = Application.Current.Resources.MergedDictionaries[0];
            la_tip.Visibility = Visibility.Visible;
            string str = res["export_successful"] as string;
            // Chooses the message: retryStep == -1 means the device is already on the latest
            // version, pack_step past the count means success, and anything else means failure.
            if (UDP.retryStep == -1)
            {
                str = res["Its_the_latest_version"] as string;
                la_tip.Content = str;
                MainWindow.TipMessage(0, str);
            }
            else
            {
                if (pack_step > maxPack_Count)
                {
                    str = res["Update_successfully"] as string;
                    la_tip.Content = str;
                    MainWindow.TipMessage(0, str);
                }
                else
                {
                    str = res["Update_failed"] as string;
                    la_tip.Content = str;
                    MainWindow.TipMessage(1, str);
                }
            }
            gd_update.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
            gd_update.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
            gd_update.RowDefinitions[2].Height = new GridLength(0);
            this.IsEnabled = true;

            this.Close();
        }
        //IP的设置
        public void init(string ip, string Name)
        {
            // Sets the target used by every later UDP send, not just this window's.
            UDP.setSendIP(ip);
            
            Device_names = Name;
        }
    }
}
