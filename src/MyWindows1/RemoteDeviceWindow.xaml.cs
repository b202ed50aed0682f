/*
 * Connects to a device through the remote server. The device is looked up in a SQL Server "IP表"
 * table by MAC address and by either its IP or its 唯一识别码, and a successful reply opens the shared
 * control window. The constructor opens the connection and loads the table. If that fails, isSql
 * is cleared and Window_Loaded closes the window. A connect click reloads the table and finds the
 * matching row. It sends a wake packet carrying the row's ID to the server on port 12345, then
 * tries the device directly and falls back to relaying through the server. Send_WaitBasicData
 * polls MainWindow.Remote_device, and as soon as it is set, IntoControl opens the control window
 * modally. Several shared UDP flags are set for a connection attempt and reset afterwards.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Data;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// RemoteDeviceWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RemoteDeviceWindow : System.Windows.Window
    {      
        private System.Data.SqlClient.SqlConnection sqlcnt = new System.Data.SqlClient.SqlConnection();
        private DataTable myTable;
        /// <summary>
        /// Stays true unless the constructor's database setup throws; Window_Loaded reads it to
        /// close the window at once.
        /// </summary>
        private bool isSql = true;
        private byte[] Send_Standy = { 0x03, 0xD9, 0x94, 0x01, 0x01, 0x0E, 0x00, 0x01, 0x00, 0x00, 0x55, 0x0F, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x01, 0x00, 0x0E, 0x73 };
        public RemoteDeviceWindow()
        {
            InitializeComponent();
            //连接数据库
            try
            {
                this.sqlcnt.ConnectionString = ("Data Source=" + Udp.UDP.RemoteServer_IP() + ";database=" + "test_data" + ";uid=sa;pwd=<password>");
                this.sqlcnt.Open();
                if (this.sqlcnt.State == ConnectionState.Open)
                {
                    Console.WriteLine("数据库连接成功！");
                }
                System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
                myCommand.CommandType = System.Data.CommandType.Text;
                myCommand.CommandText = "select * from 故障类信息表";
                myCommand.Connection = sqlcnt;
                // The table is loaded here so myTable exists as soon as the window is built;
                // Button_Click reloads it on every click.
                System.Data.SqlClient.SqlDataAdapter myDA = new System.Data.SqlClient.SqlDataAdapter("select * from IP表", sqlcnt);
                DataSet myDS = new DataSet();
                myDA.Fill(myDS, "IP表");
                this.myTable = myDS.Tables["IP表"];
            }
            catch (Exception)
            {
                // Any exception (connection, query or fill) lands here; the window is still
                // constructed but closes itself on load.
                isSql = false;
                MainWindow.TipMessage(1, (string)FindResource("Server_connection_failure"));
            }
        }
        /// <summary>
        /// A null dgInfo does nothing. The caller must have set Owner, because this method hides
        /// and reshows it.
        /// </summary>
        public void IntoControl(Variable.Device_Info dgInfo)
        {
            if (dgInfo != null)
            {
                QuanJu.TongDaoNum = dgInfo.InputTD;//从获取通道个数
                QuanJu.setBasicDevice(dgInfo);
                // In test mode the device is marked connected and demo data is loaded, so the
                // control window opens without a real device.
                if (QuanJu.TestFalge)
                {
                    QuanJu.Basic1.ConnectionState = true;
                    DemoData.setDemo();
                }

                if (QuanJu.Basic1.ConnectionState)
                {
                    Udp.UDP.intoCW(true, dgInfo.IP);//切换至控制界面，关闭其他界面对参数的自动刷新
                    //查看和设置界面对象注入
                    MainWindow.cw.setCH();
                    // isRefresh is saved before Close and Hide and written back afterwards, so
                    // those two steps cannot leave it changed when the control window opens.
                    bool temp = Udp.UDP.isRefresh;
                    //窗口跳转
                    this.Close();
                    this.Owner.Hide();
                    Udp.UDP.isRefresh = temp;
                    // ShowDialog blocks until the control window closes, so the owner is reshown
                    // and intoCW(false) runs only after the control session ends.
                    MainWindow.cw.ShowDialog();//进入控制界面
                    this.Owner.Show();//显示

                    Udp.UDP.intoCW(false, dgInfo.IP);//恢复其他窗口对参数自动刷新
                }
                else
                {
                    string tip = (string)FindResource("No_connection");

                    MainWindow.TipMessage(1, tip);
                }
            }
        }

        private void Button_Colose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }
        //连接
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                //找出记录
                System.Data.SqlClient.SqlDataAdapter myDA = new System.Data.SqlClient.SqlDataAdapter("select * from IP表", sqlcnt);
                DataSet myDS = new DataSet();
                myDA.Fill(myDS, "IP表");
                this.myTable = myDS.Tables["IP表"];
                bool isFind = false;
                // Rows are scanned in table order and the first one that matches both MAC and
                // address or identifier wins, because the loop breaks on it.
                for (int i = 0; i < myTable.Rows.Count; i++)
                {
                    if (myTable.Rows[i]["MAC"].ToString().Equals(MAC_text.Text))
                    {
                        // IP_text may hold either the device IP or its unique identifier; both
                        // columns are compared as strings.
                        if (myTable.Rows[i]["IP"].ToString().Equals(IP_text.Text) || myTable.Rows[i]["唯一识别码"].ToString().Equals(IP_text.Text))
                        {
                            isFind = true;//找到
                            //  根据MAC地址查找，并找到IP和端口号 发送唤醒包、连接结构体
                            //发送唤醒包
                            System.Net.IPEndPoint ipep = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(Udp.UDP.RemoteServer_IP()), 12345);
                            // The row's int ID goes into bytes 3–6 of the wake packet in
                            // BitConverter's byte order, e.g. ID 258 gives 02 01 00 00 on a
                            // little-endian machine.
                            byte[] sendLintConut = BitConverter.GetBytes((int)myTable.Rows[i]["ID"]);
                            byte[] wake_bytes = { 0x03, 0xD9, 0x66, 0x00, 0x00, 0x00, 0x00 };
                            wake_bytes[3] = sendLintConut[0];
                            wake_bytes[4] = sendLintConut[1];
                            wake_bytes[5] = sendLintConut[2];
                            wake_bytes[6] = sendLintConut[3];
                            Udp.UDP.UDP_Receive.Send(wake_bytes, wake_bytes.Length, ipep);

                            string address = myTable.Rows[i]["IP"].ToString();
                            // A non-numeric port throws, and the outer catch reports it as a
                            // server connection failure.
                            int port = Convert.ToInt32(myTable.Rows[i]["外部端口号"].ToString());
                            Udp.UDP.setIsRemote(true);
                            Udp.UDP.setRemodePort(port);
                            Udp.UDP.setSendIP(address);
                            Udp.UDP.SendStruct(Struct_test.Gongneng.IP_Device, Struct_test.Responsed.Direct_Answer, 0,
                                Struct_test.in_out_flag.IN_Page, 0, null);
                            this.IsEnabled = false;
                            MainWindow.Sleep(100);
                            // This returns only after IntoControl has finished, because
                            // IntoControl shows the control window modally from inside the polling
                            // loop.
                            bool isConnect = Send_WaitBasicData();

                            // The fallback sends to the server on port 12345 and passes the
                            // device's address and port to setRemoteServeIP, so the server
                            // forwards the traffic.
                            if (!isConnect)
                            {
                                Udp.UDP.Is_RemoteServe = true;
                                Udp.UDP.setRemodePort(12345);
                                Udp.UDP.setSendIP(Udp.UDP.RemoteServer_IP());
                                Udp.UDP.setRemoteServeIP(address, port);
                                isConnect = Send_WaitBasicData();
                            }
                            if (!isConnect)
                            {
                                //弹出失败提示
                                MainWindow.TipMessage(1, (string)FindResource("Device_connection_failure"));
                            }
                            // Both remote flags are cleared whether the attempt succeeded or
                            // failed, returning UDP sending to its normal mode.
                            Udp.UDP.setIsRemote(false);
                            Udp.UDP.Is_RemoteServe = false;
                            this.IsEnabled = true;
                            break;
                        }
                    }
                    // The match branch breaks before reaching this reset, so isFind ends true only
                    // when some row matched.
                    isFind = false;
                }
                if (!isFind)
                {
                    //弹出提示
                    MainWindow.TipMessage(1, (string)FindResource("No_Find_DeviceTip"));
                }
            }
            catch (Exception)
            {
                MainWindow.TipMessage(1, (string)FindResource("Server_connection_failure"));
            }
        }

        /// <summary>
        /// Clears Remote_device, sends the IP_Device request and checks every 50 ms for up to 30
        /// tries, about 1.5 s. Returns true only if Remote_device becomes non-null within that
        /// time.
        /// </summary>
        private bool Send_WaitBasicData()
        {
            MainWindow.Remote_device = null;
            Udp.UDP.SendStruct(Struct_test.Gongneng.IP_Device, Struct_test.Responsed.Direct_Answer, 0,
                Struct_test.in_out_flag.IN_Page, 0, null);
            for (int i = 0; i < 30; i++)
            {
                MainWindow.Sleep(50);
                if (MainWindow.Remote_device != null)
                {
                    IntoControl(MainWindow.Remote_device);
                    return true;
                }
            }
            return false;
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!isSql)
            {
                // Closing on Loaded rather than in the constructor lets the failure tip show first
                // while the window still exists.
                Close();
            }
        }
    }
}
