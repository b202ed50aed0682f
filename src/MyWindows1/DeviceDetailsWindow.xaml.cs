/*
 * Shows the identity, serial number and run time of one device in a draggable dialog, and saves
 * them as text. ShowWindow fills the name, MAC and type boxes, points UDP sends at the device's
 * IP, stores the device and opens the dialog modally. While the dialog opens, Window_Loaded gets a
 * serial-number record for that device and sends a Get_SerialNumber request. It then reads the
 * record back after a fixed wait, with the window disabled. The save button writes every label and
 * value pair to a text file.
 */
using System.Text;
using System.Windows.Controls;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// DeviceDetailsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceDetailsWindow : System.Windows.Window
    {
        /// <summary>
        /// Must be set before ShowDialog, because Window_Loaded runs inside ShowDialog and passes
        /// this to InitData.
        /// </summary>
        private Variable.Device_Info devi;
        Variable.SerialNumber_Info SeriaN_Info = null;
        public DeviceDetailsWindow()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The record returned here is only read after the request below and its 200 ms wait,
            // so its fields are expected to be filled during that wait.
            SeriaN_Info = QuanJu.SNumber_table.InitData(devi);
            //获取设备的唯一识别码
            refreshSN_Table();
        }

        private void refreshSN_Table()
        {
            // The window stays disabled for the fixed 200 ms wait, so the user cannot act on it
            // while the reply is pending.
            this.IsEnabled = false;
            Udp.UDP.SendStruct(Struct_test.Gongneng.Get_SerialNumber, Struct_test.Responsed.Direct_Answer, (byte)0,
                Struct_test.in_out_flag.IN_Page, 0, null);
            MainWindow.Sleep(200);
            if (SeriaN_Info != null)
            {
                TB_Identifier.Text = SeriaN_Info.Identifier;
                TB_Snumber.Text = SeriaN_Info.SerialNumber;
                uint time = SeriaN_Info.RunTime;
                // A run time of 0 leaves TB_time with whatever text it already had.
                if (time != 0)
                {
                    TB_time.Text = time + "min";
                }
            }
            this.IsEnabled = true;
        }

        public void ShowWindow(Variable.Device_Info devi)
        {
            this.TB_name.Text = devi.AutoName;
            this.TB_mac.Text = devi.MAC;
            // When Name is null, TB_type keeps its default text.
            if (devi.Name != null)
            {
                this.TB_type.Text = devi.Name;
            }
            // The send IP is switched before the dialog opens, so the Get_SerialNumber request
            // from Window_Loaded goes to this device.
            Udp.UDP.setSendIP(devi.IP);
            this.devi = devi;
            this.ShowDialog();

        }

        private void bt_save_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Each line reads "label:  value" and ends in CRLF, giving six lines in the same order
            // as the dialog.
            string strConpose = this.la_name.Text + ":  " + this.TB_name.Text + "\r\n";
            strConpose += this.la_MAC.Text + ":  " + this.TB_mac.Text + "\r\n";
            strConpose += this.la_type.Text + ":  " + this.TB_type.Text + "\r\n";
            strConpose += this.la_Identifier.Text + ":  " + this.TB_Identifier.Text + "\r\n";
            strConpose += this.la_Snumber.Text + ":  " + this.TB_Snumber.Text + "\r\n";
            strConpose += this.la_time.Text + ":  " + this.TB_time.Text + "\r\n";
            // The encoding is the platform default, so the saved file's byte content depends on
            // the machine's settings.
            byte[] bytes = System.Text.Encoding.Default.GetBytes(strConpose);
            Clipboard.Savedata_Stream(bytes, "txt", "(*.txt)|*.txt");
        }
    }
}
