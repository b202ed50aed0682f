/*
 * Lists discovered devices in a grid and acts on the selected one. It shows details and
 * serial-number data, opens the control window, renames a device over UDP, runs a firmware update,
 * deletes rows and exports details to a text file. Selecting a row stores it in deviceInfo, and
 * every action reads that field, so clearing the selection turns them into no-ops. setMainTable
 * must run before deleting rows, because deletion goes through main_Table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Variable;
using 上位机控制程序1.MyWindows;
using System.Net;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// MainPage1.xaml 的交互逻辑
    /// </summary>
    public partial class MainPage1 : System.Windows.Controls.Page
    {
         Main_Table main_Table = null;
        Device_Info deviceInfo = null;
        bool first = false;

        public MainPage1()
        {
            InitializeComponent();

        }

        /// <summary>
        /// ItemsSource is cleared before being reassigned so the grid rebinds even when the same
        /// collection instance is passed again.
        /// </summary>
        public void setMainTable(Main_Table main_Table)
        {
            this.main_Table = main_Table;
            dg_main.ItemsSource = null;
            dg_main.ItemsSource = main_Table.Main_DeivesData;
        }

        private void dg_main_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton .Equals(MouseButtonState.Pressed))
            {
                openControl();
            }
        }

        /// <summary>
        /// A cleared selection sets deviceInfo to null and hides the detail panel.
        /// </summary>
        private void dg_main_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Device_Info info = dg_main.SelectedItem as Device_Info;
            deviceInfo = info;
            if (info == null)
            {
                sp_details.Visibility = Visibility.Collapsed;
                return;
            }
            sp_details.Visibility = Visibility.Visible;
            first = true;

            tb_tds.Text = info.TDString;
            tb_mac.Text = info.MAC;
            tb_IP.Text = info.IP;
            tb_type.Text = info.Name;
            setSNumberInfo();

        }

        /// <summary>
        /// One handler serves several buttons and dispatches on the button's x:Name; names not
        /// listed do nothing.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button bt  = sender as Button ;
            switch (bt.Name)
            {
                case "bt_refresh":
                    refreshRuntime();  break;
                case "bt_open": 
                    openControl(); break;
                case "bt_rename": 
                    renameDevice();  break;
                case "bt_Update": 
                    updateProgram(); break;
            }
        }

        /// <summary>
        /// The lookup uses the whole Device_Info; when no serial-number entry exists, all three
        /// fields show "---" instead of stale values from the previous device.
        /// </summary>
        private void setSNumberInfo()
        {
            SerialNumber_Info  info = QuanJu.SNumber_table.getItemData(deviceInfo);
            if (info == null)
            {
                tb_time.Text = "---";
                tb_Identifier.Text = "---";
                tb_SNumber.Text = "---";
                return;
            }
             
            tb_time.Text = info.RunTimeString;
            tb_Identifier.Text = info.Identifier;
            tb_SNumber.Text = info.SerialNumber;

        }
        /// <summary>
        /// The lookup here is by MAC. The button is disabled while a new request is sent. After
        /// MainWindow.Sleep(100) the table is read again, so the display shows whatever the entry
        /// holds by then.
        /// </summary>
        private void refreshRuntime()
        {
            if (deviceInfo == null)
                return;
            SerialNumber_Info info = QuanJu.SNumber_table.getItemData(deviceInfo.MAC);
            if (info == null) return;
            bt_refresh.IsEnabled = false;
            info.RequestData(); 
            MainWindow.Sleep(100);
            setSNumberInfo();
            bt_refresh.IsEnabled = true;
        }
        /// <summary>
        /// The global channel count and basic device are set before the channel check. A device
        /// with zero inputs or outputs therefore still becomes the global device but opens nothing.
        /// When TestFalge is set, the connection is forced to a "Demo" state. Devices with V_num
        /// above 118, such as 119, are refused.
        /// </summary>
        public void openControl()
        {
            if (deviceInfo == null)
                return;
            QuanJu.TongDaoNum = deviceInfo.InputTD;
            QuanJu.setBasicDevice(deviceInfo);
            if (deviceInfo.InputTD < 1 || deviceInfo.OutputTD < 1)
                return;
            if (QuanJu.TestFalge)
            {
                QuanJu.Basic1.ConnectionState = true;
                QuanJu.Basic1.ScenarioModeName = "Demo";
                DemoData.setDemo();
            }
            if (deviceInfo == null)
                return;
            Virtuals.VirtualTool.InitVirtualDevice(deviceInfo);
            if (QuanJu.Basic1.ConnectionState)
            {
                if (deviceInfo.V_num > 118)
                {
                    MainWindow.TipMessage(1, (string)this.FindResource("Not_compatible"));
                    return;
                }
                this.IsEnabled = false;


                // intoCW(true) runs before the modal control window opens. After ShowDialog
                // returns, the main window is restored and intoCW(false) follows.
                Udp.UDP.intoCW(true, deviceInfo.IP);
                MainWindow.cw.setCH();
                Window.GetWindow(this).Hide();
                MainWindow.cw.ShowDialog();
                this.IsEnabled = true;
                Window.GetWindow(this).Show();
                Udp.UDP.intoCW(false, null);
            }
            else
            {
                string text = (string)this.FindResource("No_connection");
                MainWindow.TipMessage(1, text);
            }
        }
        /// <summary>
        /// Only online devices can be renamed. An empty result or the unchanged name sends nothing.
        /// The name is packed into a 32-byte buffer and sent directly to the device's IP on
        /// SEND_PORT. AutoName is updated locally right after sending, without waiting for a reply.
        /// </summary>
        public void renameDevice()
        {
            if (deviceInfo == null)
                return;
            if (deviceInfo.Online)
            {
                Window_inputText inputTextWindow = new Window_inputText();
                string newName = inputTextWindow.showTextMessage((string)this.FindResource("rename"),
                    (string)this.FindResource("Enter_a_name"), deviceInfo.AutoName);
                if (newName == ""||newName== deviceInfo.AutoName)
                    return;
                  byte[] ss = Clipboard.getBytes4Str(newName, 32);

               
                Udp.UDP.sendSpecifyIP(Struct_test.Gongneng.setDeviceName, Struct_test.Responsed.response, 0, Struct_test.in_out_flag.set, ss, new IPEndPoint(IPAddress.Parse(deviceInfo.IP), Udp.UDP.SEND_PORT));

                deviceInfo.AutoName = newName;
            }
            else
            {
                string text = (string)this.FindResource("No_connection");
                MainWindow.TipMessage(1, text);
            }
        }
        public void updateProgram()
        {
            if (deviceInfo == null)
                return;
            if (deviceInfo.Online)
            {
                // Broadcasting is turned off for the whole modal update dialog, then turned back
                // on and followed by a refresh once the dialog closes.
                Udp.UDP.setIsBroadcast(false);
                UpdateWindow_User updateWindow = new UpdateWindow_User();
                MainWindow.setOwner(updateWindow);
                updateWindow.init(deviceInfo.IP,deviceInfo.AutoName);
                updateWindow.ShowDialog();
                Udp.UDP.setIsBroadcast(true);
                Udp.UDP.refrash();
            }
            else
            {
                string text = (string)this.FindResource("No_connection");
                MainWindow.TipMessage(1, text);
            }
        }
        /// <summary>
        /// All selected rows are copied, not just the focused one. The same array is removed from
        /// the main table and from the virtual-device table.
        /// </summary>
        private void deleteDevice()
        {
            int count = dg_main.SelectedItems.Count;
            Device_Info[] infos = new Device_Info[count];
            dg_main.SelectedItems.CopyTo(infos, 0);
            main_Table.deleteDeives(infos);
            MainWindow.VDevicesTable.DeleteVDInfo(infos);
        }

        private void dg_main_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                deleteDevice();
                // Marking the key handled stops the grid from processing Delete any further.
                e.Handled = true;
            }
        }

        private void bt_save_Click(object sender, RoutedEventArgs e)
        {
            if (deviceInfo == null)
                return;
            // Field labels come from the on-screen label texts, so the exported file uses the
            // current UI language. Each line ends with CRLF.
            string s = "Name:  " + deviceInfo.AutoName+"\r\n";
            s += "MAC:  " + deviceInfo.MAC + "\r\n";
            s += la_type.Text + ":  " + deviceInfo.Name + "\r\n";
            s += la_Identifier.Text + ":  " + tb_Identifier.Text + "\r\n";
            s += la_SNumber.Text + ":  " + tb_SNumber.Text + "\r\n";
            s += la_time.Text + ":  " + tb_time.Text + "\r\n";
           // The text is encoded with Encoding.Default and offered for saving with a *.txt filter.
           byte[] sss= System.Text.Encoding.Default.GetBytes(s);

            Clipboard.Savedata_Stream(sss, "txt", "(*.txt)|*.txt");

        }
    }
}
