/*
 * Sends a chosen .bin file to a device either over UDP in numbered 4096-byte packets or in one
 * piece over TCP on port 45456. The UDP path uses the same handshake flags as the firmware update
 * window. Button_Click_2 loads the bytes into bs and takes the file name before its first dot as
 * name. Button_Click_1 and Button_Click_3 both need a loaded file and an address that
 * IPAddress.TryParse accepts; otherwise they return silently.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using 上位机控制程序1.Udp;
using static 上位机控制程序1.Struct_test;
using Microsoft.Win32;
using System.IO;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Wifi_Window.xaml 的交互逻辑
    /// </summary>
    public partial class Wifi_Window : Window
    {
        public byte[] bs;
        /// <summary>
        /// File name up to its first dot, for example "fw.v2.bin" gives "fw". sendName sends it
        /// before the packets.
        /// </summary>
        public string name;
        public Wifi_Window()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (bs == null) return;
            string ip = tx_IP.Text;
            if (!IPAddress.TryParse(ip, out _)) return;
            UDP.setSendIP(ip);
            this.IsEnabled = false;
            sl_Pr.Visibility = Visibility.Visible;
            // The name frame is sent on the UI thread before the worker starts the handshake loop.
            sendName();
            new Thread(() =>
            {
                int pack_step = 0;
                int count = 4096;
                UDP.isUpdateSend = false;
                UDP.retryStep = 0;

                pack_step = 0;
                // The count always adds one. For example, 5000 bytes gives 2 packets with a last
                // length of 904, and 8192 bytes gives 3 packets whose last length is 0.
                int maxPack_Count = bs.Length / 4096 + 1;
                int LastPack_lenth = bs.Length % 4096;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    sl_Pr.Maximum = maxPack_Count;
                }));
                int i = 0;
                bool done = false;
                while (true)
                {
                    // Gives up after more than 500 idle 10 ms waits (about 5 s), or at once when
                    // retryStep is -1.
                    if (i > 500 || UDP.retryStep == -1)
                    {
                        break;
                    }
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
                        i = 0;
                    }
                    UDP.isUpdateSend = false;
                    if (pack_step == 0)
                    {
                        pack_step++;
                        UDP.retryStep = pack_step;
                        sendLenth(maxPack_Count, LastPack_lenth);
                        Thread.Sleep(10);
                        continue;
                    }

                    // The last packet copies LastPack_lenth bytes from offset (maxPack_Count - 1)
                    // * 4096, which may be zero bytes.
                    if (pack_step == maxPack_Count)
                    {
                        count = LastPack_lenth;
                    }
                    byte[] maxbyt = UDP_tool.byteCut(this.bs, (pack_step - 1) * 4096, count);
                    UDP.isSendSuccess = false;
                    UDP.SendWifiBinFile(maxbyt, pack_step);
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        sl_Pr.Value = pack_step;

                    }));
                    pack_step++;

                    // done becomes true only after the final packet. A timeout or retryStep == -1
                    // leaves it false, and the result then reports "发送失败".
                    if (pack_step > maxPack_Count)
                    {
                        done = true;
                        break;
                    }

                }
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.TipMessage(done ? 0 : 1, done ? "发送完成" : "发送失败");
                    this.IsEnabled = true;
                    sl_Pr.Visibility = Visibility.Hidden;

                }));
            }).Start();
        }
        /// <summary>
        /// 选择文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "(*.bin)|*.bin";
            if (ofd.ShowDialog() == true)
            {
                try
                {
                    using (StreamReader sreader = new StreamReader(ofd.FileName, System.Text.Encoding.Default))
                    {
                        BinaryReader breader = new BinaryReader(sreader.BaseStream);
                        bs = breader.ReadBytes((int)sreader.BaseStream.Length);
                        breader.Close();
                        sreader.Close();
                        // Takes the text before the first dot of the chosen file name.
                        name = ofd.SafeFileName.Substring(0, ofd.SafeFileName.IndexOf("."));
                        la_name.Content = name;
                    }
                }
                catch
                {
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            sl_Pr.Visibility = Visibility.Hidden;
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            if (bs == null) return;
            string ip = tx_IP.Text;
            IPEndPoint server;
            if (IPAddress.TryParse(ip, out _))
            {
                server = new IPEndPoint(IPAddress.Parse(ip), 45456);
            }
            else
            {
                return;
            }
            try
            {
                // Binds the local end to the address from UDP.getUDPIp() on port 45456, the same
                // port number as the server endpoint.
                using (TcpClient tcpClient = new TcpClient(new IPEndPoint(IPAddress.Parse(UDP.getUDPIp()), 45456)))
                {
                    tcpClient.Connect(server);
                    using (NetworkStream n = tcpClient.GetStream())
                    {
                        // Writes the whole buffer in one call. Socket and IO errors are reported
                        // as "发送失败"; other exceptions are not caught here.
                        n.Write(bs, 0, bs.Length);
                    }
                }
            }
            catch (SocketException)
            {
                MainWindow.TipMessage(1, "发送失败");
            }
            catch (IOException)
            {
                MainWindow.TipMessage(1, "发送失败");
            }
        }
        /// <summary>
        /// Same length frame as the firmware update window (status 1, function 0x1D), with the
        /// count and last length cast to Int16.
        /// </summary>
        public void sendLenth(int maxPack_Count, int LastPack_lenth)
        {
            Receive_zhenma zhenma = new Receive_zhenma();
            zhenma.re_zhenma_lastbyt_lenth = (Int16)LastPack_lenth;
            zhenma.re_zhenma_max_length = (Int16)maxPack_Count;
            structHeader head = new structHeader();
            head.Status_code = 1;
            head.Function_code = 0X1D;
            UDP.send(head, zhenma);
        }
        public void sendName()
        {

            structHeader head = new structHeader();
            head.Status_code = 1;
            head.Function_code = 0X1C;

            // The name is encoded with the system default code page and sent under status 1,
            // function 0x1C.
            byte[] buff = Encoding.Default.GetBytes(name);
            UDP.send(head, buff);
        }
    }
}
