/*
 * Copies one source channel's settings to chosen target channels, and imports or exports a
 * channel's settings as a .sh file. A radio button sets the source channel TD and check boxes fill
 * bls with targets; checkSelect enables Enter only when both exist. Copy and export first request
 * the channel's sync data, then its FIR data, polling the shared QuanJu fields until each becomes
 * non-null. Copy then sends both to a target bitmask, while export writes the model bytes, sync
 * data and FIR data to a file. When QuanJu.TestFalge is set, DemoData performs each operation
 * instead of UDP.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// CH_DataWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CH_DataWindow : Window
    {
        /// <summary>
        /// bls[i] is true when channel i is a copy target. The index comes from the check box Tag.
        /// </summary>
        private Boolean[] bls = new Boolean[8];
        /// <summary>
        /// The source channel index stays -1 until a radio button is checked, and checkSelect keeps
        /// Enter disabled while it is -1.
        /// </summary>
        private int TD = -1;
        private String model = "";
        /// <summary>
        /// The model string in Encoding.Default, truncated to 16 bytes and zero-padded. It forms
        /// the 16-byte header of exported files.
        /// </summary>
        private byte[] model_bs = new byte[16];
        public CH_DataWindow()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int tongda = QuanJu.Basic1.ModeNumber;
            // Mode numbers 202, 404 and 808 select 2, 4 or 8 visible channels. Any other value
            // hides both grids unless test mode is on.
            switch (tongda)
            {
                case 202:
                    setTongda(2);
                    break;
                case 404:
                    setTongda(4);
                    break;
                case 808:
                    setTongda(8);
                    break;
                default:
                    if (!QuanJu.TestFalge)
                    {
                        grid_souce.Visibility = Visibility.Collapsed;
                        grid_target.Visibility = Visibility.Collapsed;
                    }
                    break;
            }
            model = QuanJu.Basic1.Model;
            byte[] bs = System.Text.Encoding.Default.GetBytes(model);
            if (bs != null)
            {
                // Bytes past the 16th are dropped, so a 20-byte model keeps only its first 16.
                for (int i = 0; i < bs.Length; i++)
                {
                    if (i < 16)
                    {
                        model_bs[i] = bs[i];
                    }
                }
            }
        }
        private void setTongda(int td)
        {
            // Zeroes row heights from row 8 downward. For td = 4 the loop runs i = 0..3 and hides
            // rows 8, 7, 6 and 5 in both grids, while td = 8 hides none.
            for (int i = 0; i < (8 - td); i++)
            {
                this.grid_souce.RowDefinitions[8 - i].Height = new GridLength(0);
                this.grid_target.RowDefinitions[8 - i].Height = new GridLength(0);
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Checked events raised before the window has loaded are ignored, so no source is set
            // before the controls are ready.
            if (!this.IsLoaded)
            {
                return;
            }
            RadioButton rb = sender as RadioButton;
            // The Tag holds a zero-based channel index, and the tooltips show it one-based, so Tag
            // 2 becomes "CH3".
            int index = int.Parse(rb.Tag.ToString());
            TD = index;
            bt_import.IsEnabled = true;
            bt_export.IsEnabled = true;
            bt_import.ToolTip = "CH" + (TD + 1);
            bt_export.ToolTip = "CH" + (TD + 1);
            // The source channel cannot also be a target.
            not_self(index);
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            int index = int.Parse(cb.Tag.ToString());
            bls[index] = cb.IsChecked.Value;
            checkSelect();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // 根据选中的通道，拼接出传输数据的链路
            int link = 0;
            // Cleared before the request so waitCopydata only sees a fresh reply.
            QuanJu.synch_Copydata_bs = null;
            for (int i = 0; i < bls.Length; i++)
            {
                if (bls[i])
                {
                    link += (int)Math.Pow(2, i);
                }
            }
            if (link == 0)
            {
                return;
            }
            ResourceDictionary dic = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            if (QuanJu.TestFalge)
            {
                DemoData.CopyCHData(TD, link);
                MainWindow.TipMessage(2, dic["successfully"] as string);
            }
            else
            {
                // The window stays disabled during the blocking sends, and every exit path below
                // re-enables it.
                this.IsEnabled = false;
                this.send_Copy_request();
                // The copy goes ahead only if sync data arrives within waitCopydata's 100 polls
                // and FIR data within send_Fir_request's 150 polls.
                if (waitCopydata(2) && send_Fir_request())
                {
                    UDP.isSendSuccess = false;
                    // The sync data read from the source channel is sent with chx = TD and the
                    // target bitmask as Link.
                    send_synData(link, QuanJu.synch_Copydata_bs);
                    UDP_tool.waitSendSuccess(2);
                    if (UDP.isSendSuccess)
                    {
                        UDP.isSendSuccess = false;
                        // Sends the source channel's FIR data to the same target bitmask, and it
                        // counts as success only if it is acknowledged within the wait.
                        UDP.SendStruct(Struct_test.Gongneng.fir_handle, (byte)this.TD, Struct_test.in_out_flag.output, link, QuanJu.Copy_FIR_bs);
                        UDP_tool.waitSendSuccess(3);
                        if (UDP.isSendSuccess)
                        {
                            MainWindow.TipMessage(2, dic["successfully"] as string);
                            this.IsEnabled = true;
                            MainWindow.Sleep(200);
                            UDP.sendSync();
                            return;
                        }
                    }
                }
                this.IsEnabled = true;
                MainWindow.TipMessage(1, dic["failure"] as string);
            }
        }

        private void Botton_import_Click(object sender, RoutedEventArgs e)
        {
            // A valid file holds 16 model bytes, then the sync struct (Marshal.SizeOf of
            // Syncdata_ch_MIDARA), then 2048 FIR bytes. With a 100-byte struct, the total must be
            // exactly 2164.
            byte[] bs = Clipboard.Opendata_Stream("(*.sh)|*.sh");
            if (bs == null || bs.Length < 16)
            {
                return;
            }
            this.IsEnabled = false;
            int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Syncdata_ch_MIDARA));
            byte[] model_bs = UDP_tool.byteCut(bs, 0, 16);
            String model = Clipboard.BytestoString(model_bs);
            // The file is rejected unless its model text equals this window's model and its length
            // matches exactly.
            if (this.model.Equals(model) && bs.Length == (size + 16 + 2048))
            {
                if (QuanJu.TestFalge)
                {
                    ReceiveDatas.RD_44_MIDARA.setSync_116(DemoData.SetCHData(bs, TD, size));
                    UDP_tool.showTip(2, true);
                    this.IsEnabled = true;
                    return;
                }
                byte[] sync_bs = UDP_tool.byteCut(bs, 16, size);
                UDP.isSendSuccess = false;
                // Imported data goes only to the selected channel, whose bit is 2^TD, so TD = 3
                // gives 8.
                send_synData((int)Math.Pow(2, TD), sync_bs);
                UDP_tool.waitSendSuccess(3);
                if (UDP.isSendSuccess)
                {
                    // The FIR block starts right after the 16 header bytes and the sync struct.
                    byte[] fir_bs = UDP_tool.byteCut(bs, size + 16, 2048);
                    UDP.isSendSuccess = false;
                    UDP.SendStruct(Struct_test.Gongneng.fir_handle, (byte)this.TD, Struct_test.in_out_flag.output, 0, fir_bs);
                    UDP_tool.waitSendSuccess(3);
                    UDP_tool.showTip(2, UDP.isSendSuccess);
                    MainWindow.Sleep(200);
                    UDP.sendSync();
                    this.IsEnabled = true;
                    return;
                }
            }
            // A model or size mismatch, or an unacknowledged sync send, ends here with a failure
            // tip.
            UDP_tool.showTip(2, false);
            this.IsEnabled = true;
        }

        private void Botton_Export_Click(object sender, RoutedEventArgs e)
        {
            if (QuanJu.TestFalge)
            {
                DemoData.ExportCHData(TD, model_bs);
            }
            else
            {
                this.IsEnabled = false;
                QuanJu.synch_Copydata_bs = null;
                this.send_Copy_request();
                ResourceDictionary dic = System.Windows.Application.Current.Resources.MergedDictionaries[0];
                if (waitCopydata(2) && send_Fir_request())
                {
                    // Writes the same layout that Botton_import_Click reads: model bytes, then
                    // sync data, then FIR data.
                    byte[] bs = UDP_tool.byteMerger(this.model_bs, QuanJu.synch_Copydata_bs);
                    bs = UDP_tool.byteMerger(bs, QuanJu.Copy_FIR_bs);
                    if (Clipboard.Savedata_Stream(bs, "sh", "(*.sh)|*.sh"))
                    {
                        UDP_tool.showTip(3, true);
                    }
                    // If Savedata_Stream returns false, no tip is shown, but the window is still
                    // re-enabled.
                    this.IsEnabled = true;
                    return;
                }
                UDP_tool.showTip(3, false);
                this.IsEnabled = true;
            }
        }
        //  判断是否可以进行传输，checkbox选中，并且单选框选中
        private void checkSelect()
        {
            // Enter is enabled only when a source is chosen and at least one target is checked.
            for (int i = 0; i < bls.Length; i++)
            {
                if (bls[i] && TD > -1)
                {
                    this.bt_enter.IsEnabled = true;
                    return;
                }
            }
            this.bt_enter.IsEnabled = false;
        }
        private void not_self(int index)
        {
            cb_1.IsEnabled = true;
            cb_2.IsEnabled = true;
            cb_3.IsEnabled = true;
            cb_4.IsEnabled = true;
            cb_5.IsEnabled = true;
            cb_6.IsEnabled = true;
            cb_7.IsEnabled = true;
            cb_8.IsEnabled = true;
            // Clears the source's target flag here because setting IsChecked in code does not
            // raise Click, so CheckBox_Click would not update bls.
            this.bls[index] = false;
            switch (index)
            {
                case 0:
                    cb_1.IsChecked = false;
                    cb_1.IsEnabled = false;
                    break;
                case 1:
                    cb_2.IsChecked = false;
                    cb_2.IsEnabled = false;
                    break;
                case 2:
                    cb_3.IsChecked = false;
                    cb_3.IsEnabled = false;
                    break;
                case 3:
                    cb_4.IsChecked = false;
                    cb_4.IsEnabled = false;
                    break;
                case 4:
                    cb_5.IsChecked = false;
                    cb_5.IsEnabled = false;
                    break;
                case 5:
                    cb_6.IsChecked = false;
                    cb_6.IsEnabled = false;
                    break;
                case 6:
                    cb_7.IsChecked = false;
                    cb_7.IsEnabled = false;
                    break;
                case 7:
                    cb_8.IsChecked = false;
                    cb_8.IsEnabled = false;
                    break;

            }
            checkSelect();
        }

        /// <summary>
        /// 发送请求copy的命令
        /// </summary>
        private void send_Copy_request()
        {
            // Function code 0x33 with status 2 asks the source channel for its sync data.
            // send_synData uses status 1 to carry the data.
            UDP.send(new Struct_test.structHeader() { chx = (byte)TD, Function_code = 0x33, Status_code = 2}, null);
        }
        /// <summary>
        /// 发送请求FIR的命令，需要判断是否已经接收到FIR文件
        /// </summary>
        /// <returns></returns>
        private bool send_Fir_request()
        {
            // Cleared so the loop waits for a new FIR reply rather than an earlier one.
            QuanJu.Copy_FIR_bs = null;
            UDP.SendStruct(Struct_test.Gongneng.fir_handle, Struct_test.Responsed.get, (byte)TD, Struct_test.in_out_flag.output, 0, null);
            int time = 150;
            int count = 0;
            do
            {
                MainWindow.Sleep(20);
                count++;
            } while (count < time && QuanJu.Copy_FIR_bs == null);
            if (QuanJu.Copy_FIR_bs != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 发送synch_data
        /// </summary>
        private void send_synData(int link, byte[] bs)
        {
            UDP.send(new Struct_test.structHeader() { chx = (byte)TD, Function_code = 0x33, Status_code = 1, Link= link }, bs);
        }
        /// <summary>
        /// 判断是否收到请求copy命令的回复消息
        /// </summary>
        private bool waitCopydata(int ms)
        {
            // The argument is turned into a count of 20-unit sleeps, so 2 gives 2 × 1000 / 20 =
            // 100 polls.
            ms = ms * 1000 / 20;
            int count = 0;
            do
            {
                MainWindow.Sleep(20);
                count++;
            } while (count < ms && QuanJu.synch_Copydata_bs == null);
            if (QuanJu.synch_Copydata_bs != null)
            {
                return true;
            }
            return false;
        }
    }
}
