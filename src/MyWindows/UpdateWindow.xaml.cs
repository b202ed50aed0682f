/*
 * Lets the user load a .bin firmware image, edit the settings encoded in its file name, pick a
 * device address and push the image to it through the UDP class in packets of 2048 bytes. Opening
 * a file reads it into bs and parses the name into the combo boxes and labels. Later edits to
 * those controls, the mouse-wheel labels or the radio buttons rebuild the name through setVersion.
 * The update button sets the target address, sends the PC time and the optional bitmap, and then
 * calls sendUpdate. sendUpdate sends the name, a length packet and the data packets from a worker
 * thread. That thread is paced by the static UDP.isUpdateSend, UDP.retryStep and UDP.isRetry
 * values, and it reports progress and results through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using 上位机控制程序1.Udp;
using Microsoft.Win32;
using System.IO;

namespace 上位机控制程序1.MyWindows
{
    public partial class UpdateWindow : Window
    {

        /// <summary>
        /// Each index matches an item of cb_pow. getVersion selects the index whose value equals
        /// the first two digits of the name, and setVersion writes dBs[cb_pow.SelectedIndex] back.
        /// 36 appears at indexes 7 and 8, so a name starting with 36 always selects index 7.
        /// </summary>
        public int[] dBs = new int[] { 29, 30, 31, 32, 33, 34, 35, 36, 36, 37, 38, 39, 40, 41, 42, 43, 44 };
        /// <summary>
        /// Firmware image read by openFile. It is null when no file is loaded or reading or parsing
        /// failed, and then sendUpdate returns at once.
        /// </summary>
        public byte[] bs = null;
        /// <summary>
        /// Filled by openBMPFile from a text file. Bytes 0 to 1535 are what sendBMPData sends, and
        /// bytes 1536 and 1537 must equal 0xb1 and 0x8e for the file to be accepted.
        /// </summary>
        public byte[] bs_bmp = new byte[1538];
        /// <summary>
        /// Set once getVersion has parsed a file name; setVersion does nothing until it is true.
        /// </summary>
        private bool isUpdata = false;
        /// <summary>
        /// True while cb_BMP has index 0 selected. It decides whether a bitmap file is required and
        /// whether the bitmap or a single zero byte is sent.
        /// </summary>
        private bool isHasBMP = false;
        /// <summary>
        /// File name without its extension. setVersion rewrites it from the controls, and sendName
        /// sends whatever it holds when the update starts.
        /// </summary>
        public string name = "";
        /// <summary>
        /// Version segment of the name: 9 characters from index 6 when hasDevieVN is set, otherwise
        /// 7 characters from index 8. Its first two characters are edited as hex digits by the
        /// wheel labels.
        /// </summary>
        private string Version = "";
        /// <summary>
        /// Makes Flow_MouseWheel write lowercase letters when true and uppercase letters when
        /// false.
        /// </summary>
        private bool isAPF = true;
        /// <summary>
        /// True when character 5 of the name is a letter. This selects the single-digit field
        /// layout in getVersion and setVersion.
        /// </summary>
        private bool isNew = false;
        /// <summary>
        /// True when character 7 of the name is not '-', which moves the version segment to start
        /// at index 6.
        /// </summary>
        private bool hasDevieVN = false;


        public UpdateWindow()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            UDP.Sendrefrash();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Clears the previous file's state before the dialog, so a cancelled or failed open
            // leaves nothing to send. RB_dz is rechecked so the power value starts without the +30
            // that setVersion adds for RB_dy.
            bs = null;
            tx_flile_name.Text = "";
            la_flile_V.Content = "";
            SP_flow.Visibility = Visibility.Collapsed;
            isNew = false;
            hasDevieVN = false;
            RB_dz.IsChecked = true;
            openFile();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            refresh_IP();
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            // Queries only when a device is selected. The text shown is whatever UDP.Version holds
            // after a fixed 100 ms wait.
            if (setSendIP())
            {
                questVersion();
                MainWindow.Sleep(100);
                la_ET_V.Text = UDP.Version;
            }
        }

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            // Short-circuit order matters: the address is set first, the bitmap step must report
            // success, and only then does the firmware transfer start.
            if(setSendIP()&&sendBMPData())
            sendUpdate();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            refresh_IP();
            tx_IP.Text = UDP.getUDPIp();
        }

        public void refresh_IP()
        {
            // Both refresh requests go out first. The fixed 500 ms pause lets UDP.refresh_IP_List
            // fill before the combo box is rebuilt from it, and selecting the first entry gives
            // setSendIP a choice.
            UDP.Sendrefrash();
            UDP.Rs485.Sendrefrash_RS485();
            MainWindow.Sleep(500);
            cb_IPS.Items.Clear();
            if (UDP.refresh_IP_List.Count > 0)
            {
                foreach (string str_ip in UDP.refresh_IP_List)
                {
                    cb_IPS.Items.Add(str_ip);
                }
                cb_IPS.SelectedIndex = 0;
            }
        }

        public void openFile()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "(*.bin)|*.bin";
            if (ofd.ShowDialog() == true)
            {
                try
                {
                    using (StreamReader sr = new StreamReader(ofd.FileName, System.Text.Encoding.Default))// 打开文件，设置默认编码为gb2312，因为大多数txt都是这种编码格式，如果不设置的话txt的文字显示可能会有乱码
                    {
                        using (BinaryReader binarR = new BinaryReader(sr.BaseStream))
                        {
                            bs = binarR.ReadBytes((int)sr.BaseStream.Length);
                            binarR.Close();//清除缓存
                            sr.Close();
                            tx_flile_name.Text = ofd.FileName;
                            name = ofd.SafeFileName;
                            // Everything from the first '.' is dropped. A name without '.' makes
                            // IndexOf return -1 and Substring throw. That exception, like one from
                            // getVersion on a too-short name, lands in the catch and resets bs to
                            // null.
                            name = name.Substring(0, name.IndexOf("."));
                            getVersion(name);
                        }
                    }
                }
                catch
                {
                    bs = null;
                }
            }
        }

        public void questVersion()
        {
            // Header-only request with status 0x02 and function 0x1C. Button_Click_3 reads
            // UDP.Version afterwards.
            Struct_test.structHeader hd = new Struct_test.structHeader();
            hd.Status_code = 0x02;
            hd.Function_code = 0x1C;
            UDP.send(hd, null);
        }

        public void sendUpdate()
        {
            if (bs == null)
            {
                return;
            }
            // Example: a 5000-byte image gives LastPack_lenth 904 and 2 full packets, raised to 3.
            // An image of exactly 4096 bytes gives 0 and stays at 2 packets of 2048 bytes.
            int LastPack_lenth = bs.Length % 2048;//最后一笔数据长度
            int maxPack_Count = bs.Length / 2048;
            if (LastPack_lenth != 0)//后面的不够2048了
                maxPack_Count++;
            // Swaps grid rows to show the progress row and hide row 1, and disables the whole
            // window until the worker restores them.
            gd_update.RowDefinitions[6].Height = new GridLength(60);
            gd_update.RowDefinitions[1].Height = new GridLength(0);
            la_tip.Visibility = Visibility.Hidden;
            la_maxCount.Content = maxPack_Count;
            la_step.Content = 0;
            sl_Pr.Maximum = maxPack_Count;
            this.IsEnabled = false;
            // The name is sent on the UI thread before the worker starts. The worker then waits
            // for UDP.isUpdateSend before its first step.
            sendName();
            new Thread(() =>
               {
                   try
                   {
                       // Step 0 is the length packet, and steps 1 to maxPack_Count are data
                       // packets. A step is sent only when UDP.isUpdateSend is set and
                       // UDP.retryStep equals pack_step.
                       UDP.isUpdateSend = false;
                       UDP.retryStep = 0;
                       int pack_step = 0;
                       int lenth = 2048;
                       int waitCount = 0;
                       // waitCount counts idle 10 ms sleeps and is zeroed after every sent step,
                       // so about 5 seconds without a go-ahead ends the loop as a failure. A
                       // retryStep of -1 ends the loop at once.
                       while (waitCount <= 500 && UDP.retryStep != -1)
                       {
                           // When UDP.isRetry is set, the send position jumps to UDP.retryStep, so
                           // a step can be sent again.
                           if (UDP.isRetry)
                           {
                               pack_step = UDP.retryStep;
                               UDP.isRetry = false;
                           }
                           if (UDP.isUpdateSend && pack_step == UDP.retryStep)
                           {
                               waitCount = 0;
                               UDP.isUpdateSend = false;
                               // Step 0 is the only step where this thread advances UDP.retryStep
                               // itself. After a data packet it is left unchanged here, so the
                               // next packet waits until retryStep equals the new pack_step.
                               if (pack_step == 0)
                               {
                                   pack_step++;
                                   UDP.retryStep = pack_step;
                                   sendLenth(maxPack_Count, LastPack_lenth);
                                   Thread.Sleep(10);
                                   continue;
                               }

                               // Only the final packet is shortened. With 5000 bytes, step 3
                               // copies 904 bytes from offset 4096, while steps 1 and 2 copy 2048
                               // bytes from offsets 0 and 2048.
                               if (pack_step == maxPack_Count && LastPack_lenth != 0)
                               {
                                   lenth = LastPack_lenth;
                               }
                               byte[] addby = UDP_tool.byteCut(bs, (pack_step - 1) * 2048, lenth);
                               // Cleared before each packet so that a true left from the previous
                               // send is not read as this one's result.
                               UDP.isSendSuccess = false;
                               UDP.SendBinFile(addby, pack_step);
                               // Controls belong to the UI thread, so progress is written through
                               // the dispatcher.
                               System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                {
                                    la_step.Content = pack_step;
                                    sl_Pr.Value = pack_step;
                                });
                               pack_step++;
                               // After the last packet, pack_step equals maxPack_Count + 1, which
                               // the result check below reads as success.
                               if (pack_step > maxPack_Count)
                               {
                                   break;
                               }
                           }
                           else
                           {
                               waitCount++;
                               Thread.Sleep(10);
                           }
                       }

                       // Status texts are looked up by key in the first merged resource
                       // dictionary.
                       ResourceDictionary dic = System.Windows.Application.Current.Resources.MergedDictionaries[0];
                       System.Windows.Application.Current.Dispatcher.Invoke(() =>
                       {
                           la_tip.Visibility = Visibility.Visible;
                           string str = (string)dic["export_successful"];
                           if (UDP.retryStep == -1)//最后一笔数据的返回码如果是-1表示 后进来的文件为APF2020与原文件相同
                           {
                               str = (string)dic["Its_the_latest_version"];
                               la_tip.Content = str;
                               MainWindow.TipMessage(0, str);
                           }
                           else if (pack_step > maxPack_Count) //判断传完了没有
                           {
                               str = (string)dic["Update_successfully"];
                               la_tip.Content = str;
                               MainWindow.TipMessage(0, str);
                           }
                           else
                           {
                               // Reached when the loop timed out before pack_step passed
                               // maxPack_Count.
                               str = (string)dic["Update_failed"];
                               la_tip.Content = str;
                               MainWindow.TipMessage(1, str);
                           }
                           // Restores the swapped rows, clears the shown device version,
                           // re-enables the window and refreshes the device list.
                           la_ET_V.Text = "";
                           gd_update.RowDefinitions[6].Height = new GridLength(0);
                           gd_update.RowDefinitions[1].Height = new GridLength(60);
                           la_step.Content = 0;
                           sl_Pr.Value = 0;
                           this.IsEnabled = true;
                           refresh_IP();
                       });
                   }
                   catch (Exception e)
                   {
                       // On an exception, only the message is shown and the window re-enabled; the
                       // layout and progress values are left as they were.
                       System.Windows.Application.Current.Dispatcher.Invoke(() =>
                       {
                           MainWindow.TipMessage(1, e.Message);
                           this.IsEnabled = true;
                       });
                   }
               }).Start();

        }
        public void sendLenth(int maxPack_Count, int LastPack_lenth)
        {
            // Puts the packet count and last-packet length into a Receive_zhenma with status 0x01
            // and function 0x1D. For a 5000-byte image these are 3 and 904.
            Struct_test.structHeader hd = new Struct_test.structHeader();
            Struct_test.Receive_zhenma zhenma = new Struct_test.Receive_zhenma();
            hd.Status_code = 0x01;
            hd.Function_code = 0x1D;
            zhenma.re_zhenma_lastbyt_lenth = (short)LastPack_lenth;
            zhenma.re_zhenma_max_length = (short)maxPack_Count;
            UDP.send(hd, zhenma);
        }

        public void sendName()
        {
            // Sends the current name in the system default code page under status 0x01 and
            // function 0x1C. The local bs hides the firmware field of the same name and holds only
            // these name bytes.
            Struct_test.structHeader hd = new Struct_test.structHeader();
            hd.Status_code = 0x01;
            hd.Function_code = 0x1C;
            byte[] bs = Encoding.Default.GetBytes(name);
            UDP.send(hd, bs);
        }

        private bool setSendIP()//反回值如果为真证明选中了下拉框的东西
        {
            // Besides the check, it stores the selected address through UDP.setSendIP before
            // returning true.
            if (cb_IPS.Items.Count > 0 && cb_IPS.SelectedIndex != -1)
            {
                String sendIP = (string)cb_IPS.SelectedItem;
                UDP.setSendIP(sendIP);
                return true;
            }
            return false;
        }


        private void cb_IPS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The shown version belongs to the previously selected device, so it is cleared when
            // the selection changes.
            la_ET_V.Text = "";
        }

        /// <summary>
        /// Parses the name by position and loads the controls. Characters 0 and 1 pick cb_pow
        /// through dBs. In the new layout, indexes 2, 3 and 4 are single digits for input, link and
        /// output; otherwise input is at 2 and 3, link at 4 and output at 5 and 6. Input and output
        /// are stored as the number minus 1, and link as is.
        /// </summary>
        private void getVersion(string str)
        {
            int num;
            if (int.TryParse(str.Substring(0, 2), out num))
            {
                for (int i = 0; i < dBs.Length; i++)
                {
                    if (dBs[i] == num)
                    {
                        cb_pow.SelectedIndex = i;
                        break;
                    }
                }
            }
            // Character 5 decides the layout: codes 65 to 90 are 'A' to 'Z', and 97 to 122 are 'a'
            // to 'z'. flowNum maps both cases to 0 to 25; for example, 'C' (67) gives 2, and 'c'
            // (99) gives 34 % 32 = 2.
            num = char.ConvertToUtf32(str, 5);
            if (num > 57)
            {
                if (num >= 65 && num <= 90)
                {
                    isAPF = false;
                    isNew = true;
                }
                else if (num >= 97 && num <= 122)
                {
                    isAPF = true;
                    isNew = true;
                }
                if (isNew)
                {
                    la_flow.Content = (char)num;
                    flowNum = (num - 65) % 32;
                }
            }


            if (isNew)
            {
                SP_flow.Visibility = Visibility.Visible;
                if (int.TryParse(str.Substring(2, 1), out num))
                {
                    cb_input.SelectedIndex = num - 1;
                }

                if (int.TryParse(str.Substring(3, 1), out num))
                {
                    cb_link.SelectedIndex = num;
                }

                if (int.TryParse(str.Substring(4, 1), out num))
                {
                    cb_output.SelectedIndex = num - 1;
                }
            }
            else
            {
                if (int.TryParse(str.Substring(2, 2), out num))
                {
                    cb_input.SelectedIndex = num - 1;
                }

                if (int.TryParse(str.Substring(4, 1), out num))
                {
                    cb_link.SelectedIndex = num;
                }

                if (int.TryParse(str.Substring(5, 2), out num))
                {
                    cb_output.SelectedIndex = num - 1;
                }
            }
            // Either way the version segment ends at index 14: it starts at 6 with length 9 when
            // index 7 is not a dash, and at 8 with length 7 when it is.
            if (!str.Substring(7, 1).Equals("-"))
            {
                hasDevieVN = true;
            }
            if (hasDevieVN)
            {
                Version = str.Substring(6, 9);
            }
            else
            {
                Version = str.Substring(8, 7);
            }
            // The first two version characters go to the labels that Label_MouseWheel edits.
            la_differ1.Content = Version.Substring(0, 1);
            la_differ2.Content = Version.Substring(1, 1);
            if (hasDevieVN)
            {
                str = str.Replace(str.Substring(6, 9), Version);
            }
            else
            {
                str = str.Replace(str.Substring(8, 7), Version);
            }
            // Text from index 16 on is the mode text. With 16 characters or fewer, tx_mode keeps
            // its previous text.
            if (str.Length > 16)
            {
                tx_mode.Text = str.Substring(16, str.Length - 16);
            }
            la_flile_V.Content = str;
            isUpdata = true;
        }

        private void cb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            setVersion();
        }

        private void tx_TextChanged(object sender, TextChangedEventArgs e)
        {
            setUpdateIsEnabled();
            setVersion();
        }

        /// <summary>
        /// Rebuilds name from the controls in the same positions getVersion reads, and does nothing
        /// until a name longer than 15 characters has been parsed.
        /// </summary>
        private void setVersion()
        {
            string str = "";
            if (name.Length > 15 && isUpdata)
            {
                int num = dBs[cb_pow.SelectedIndex];
                // With RB_dy checked, 30 is added, so 31 becomes 61. Such a prefix matches no dBs
                // entry if the name is parsed again.
                if (RB_dy.IsChecked==true)
                {
                    num += 30;
                }

                // Example for power 31, input index 0, link 2, output index 2, flow 'a' and no
                // device version: this gives "31123a0". Then "-", the 7-character version and "-"
                // put the version at index 8 and the mode at 16, as getVersion expects.
                if (isNew)
                {
                    str = "" + num;
                    str += (cb_input.SelectedIndex + 1);
                    str += cb_link.SelectedIndex;
                    str += (cb_output.SelectedIndex + 1);
                    str += la_flow.Content.ToString();
                    if (!hasDevieVN)
                    {
                        str += "0";
                    }
                }
                else
                {
                    // The old layout pads with zeros. Power 31, input index 4, link 1 and output
                    // index 1 give "3105102". Input or output numbers of 10 or more take an extra
                    // character and shift the fields after them.
                    str = "" + num + "0";
                    str += (cb_input.SelectedIndex + 1);
                    str += cb_link.SelectedIndex + "0";
                    str += (cb_output.SelectedIndex + 1);
                }

                if (hasDevieVN)
                {
                    str += Version + "-";
                }
                else
                {
                    str += "-" + Version + "-";
                }
                // name is overwritten, so the next sendName sends the edited value.
                str += tx_mode.Text;
                name = str;
                la_flile_V.Content = name;
            }
        }

        private void Label_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Each wheel notch reports a Delta of 120, so one notch up raises the hex digit by 1,
            // for example from "A" to "B", clamped to 0 to F.
            Label la = sender as Label;
            try
            {
                int num = Convert.ToInt32(la.Content.ToString(), 16);
                num += (e.Delta / 120);
                if (num > 15)
                {
                    num = 15;
                }
                else if (num < 0)
                {
                    num = 0;
                }
                la.Content = num.ToString("X");
                // The label's name decides which of the first two version characters is replaced
                // before the name is rebuilt.
                if (Version != "")
                {
                    switch (la.Name)
                    {
                        case "la_differ1":
                            Version = num.ToString("X") + Version.Remove(0, 1);
                            break;
                        case "la_differ2":
                            Version = Version.Remove(1, 1).Insert(1, num.ToString("X"));
                            break;
                    }
                    setVersion();
                }
            }
            catch (Exception)
            {
                // Content that does not parse as hex is reset to "0".
                la.Content = "0";
            }
        }
        /// <summary>
        /// Letter offset 0 to 25 for la_flow. getVersion sets it from the file name, and
        /// Flow_MouseWheel moves it.
        /// </summary>
        int flowNum = 0;
        private void Flow_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Label la = sender as Label;
            flowNum += (e.Delta / 120);
            if (flowNum > 25)
            {
                flowNum = 25;
            }
            else if (flowNum < 0)
            {
                flowNum = 0;
            }

            // For example, flowNum 2 shows 'c' when isAPF is set and 'C' otherwise.
            if (isAPF)
            {
                la.Content = (char)(flowNum + 97);
            }
            else
            {
                la.Content = (char)(flowNum + 65);
            }
            setVersion();
        }

        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
            Window_Combox win = new Window_Combox();
            win.showPort("Set SerialPort");
        }
        private void Button_Click_6(object sender, RoutedEventArgs e)
        {
            NetworkWindow win = new NetworkWindow();
            win.ShowDialog();
        }

        private void Button_Click_BMP(object sender, RoutedEventArgs e)
        {
            // openBMPFile sets the name text before validation, so it is cleared again whenever
            // the file is rejected, and the update button state is then recomputed.
            la_bmpFlile.Text ="";
            if (!openBMPFile())
            {
                la_bmpFlile.Text = "";
            }
            setUpdateIsEnabled();
        }




        private bool openBMPFile()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "(*.text)|*.txt";
            if (ofd.ShowDialog() == true)
            {
                try
                {
                    using (StreamReader sr = new StreamReader(ofd.FileName, System.Text.Encoding.Default))// 打开文件，设置默认编码为gb2312，因为大多数txt都是这种编码格式，如果不设置的话txt的文字显示可能会有乱码
                    {
                        String input = sr.ReadToEnd();
                        String name = ofd.SafeFileName; ;
                        la_bmpFlile.Text = name.Substring(0, name.IndexOf("."));
                        // Line breaks are removed so that entries run together. Each byte then
                        // takes 5 characters: 4 hex characters parsed in base 16, where a "0x"
                        // prefix is accepted so "0x1F" gives 31, and one skipped separator.
                        input = input.Replace("\r\n", "");
                        input = input.Replace("\n", "");
                        // Fewer than 1538 * 5 characters cannot fill bs_bmp, so the file is
                        // rejected before parsing.
                        if (input.Length < 1538 * 5)
                        {
                            return false;
                        }
                        for (int i = 0; input.Length >= 5 && i < bs_bmp.Length; i++)
                        {
                            Byte tempByte = Convert.ToByte(input.Substring(0, 4), 16);
                            input = input.Substring(5, input.Length - 5);
                            bs_bmp[i] = tempByte;
                        }
                        sr.Close();
                    }
                }
                catch (Exception e)
                {
                    // A bad hex entry ends the load with false; bytes already parsed stay in
                    // bs_bmp.
                    return false;
                }
                // The file is accepted only if its last two bytes match these values.
                if (bs_bmp[1536] == 0xb1 && bs_bmp[1537] == 0x8e)
                {
                    return true;
                }
            }
            return false;
        }


        private void cbBMP_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while the XAML is still loading, before SP_BMP exists.
            if (SP_BMP != null)
            {
                isHasBMP = cb_BMP.SelectedIndex == 0;
                SP_BMP.IsEnabled = isHasBMP;
                setUpdateIsEnabled();
            }
        }

        public void setUpdateIsEnabled()
        {
            // Update needs mode text, and when a bitmap is chosen it also needs a loaded bitmap
            // file name.
            bool enabled = false;
            if (tx_mode.Text != "")
            {
                enabled = true;
            }

            if (isHasBMP && la_bmpFlile.Text == "")
            {
                enabled = false;
            }
            bt_update.IsEnabled = enabled;
        }

        public void sendCurrentTime()
        {
            //发送本机时间
            UDP.SendStruct(Struct_test.Gongneng.Send_Current_Time, 0x00, UDP_tool.getTicks_S());
            // Waits through UDP_tool.waitSendSuccess(2) before returning, so the time goes out
            // before the bitmap.
            UDP_tool.waitSendSuccess(2);
        }

        public bool sendBMPData()
        {
            sendCurrentTime();//发送更新前的电脑时间
            Struct_test.Customer_bmps bmps = new Struct_test.Customer_bmps();
            // Only the first 1536 bytes are sent; the two check bytes are not.
            bmps.Customer_bmp = UDP_tool.byteCut(bs_bmp, 0,1536);
            UDP.isSendSuccess = false;

            if (isHasBMP)//有背景图时
            {
                UDP.SendStruct(Struct_test.Gongneng.Receive_Logo, 0x00, bmps);
            }
            else//无背景图时
            {
                // Without a bitmap, a single zero byte is sent under the same function, and the
                // success flag is still read below.
                UDP.SendStruct(Struct_test.Gongneng.Receive_Logo, 0x00, (byte)0);
            }
            UDP_tool.waitSendSuccess(2);
            bool issuccess = UDP.isSendSuccess;
            // A failure shows tip 4 and returns false, which stops Button_Click_4 before
            // sendUpdate.
            if (!issuccess)
            {
                UDP_tool.showTip(4, false);
            }
            return issuccess;
        }

        private void RB_dzdy_Checked(object sender, RoutedEventArgs e)
        {
            // Radio changes rebuild the name only once a firmware file is loaded.
            if (bs != null)
            {
                setVersion();
            }
        }

    }
}
