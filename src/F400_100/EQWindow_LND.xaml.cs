/*
 * Provides a draggable dialog for viewing, copying, pasting, saving and importing the output EQ of
 * one of four channels chosen by tab. When QuanJu.TestFalge is false, data moves over Udp: a
 * request is sent, and the reply is waited for by polling a sentinel inside QuanJu.outEQ_Copydata.
 * When TestFalge is true, DemoData and ReceiveDatas.RD_All are used instead. QuanJu.outEQ_Copydata
 * is the buffer shared by copy, paste and save, and QuanJu.This_TONGDAO tracks the selected tab.
 */
using System;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using static 上位机控制程序1.Struct_test;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.F400_100
{
    /// <summary>
    /// EQWindow_LND.xaml 的交互逻辑
    /// </summary>
    public partial class EQWindow_LND : Window
    {
        public EQWindow_LND()
        {
            InitializeComponent();
        }
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The close is cancelled and the window is only hidden, so the Button_Click close also
        /// just hides it. The same instance can then be shown again through ShowTongDao.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
            e.Cancel = true;
        }
        public void ShowTongDao(int td)
        {
            // Switching channels clears the copy state, but bt_past is not disabled here.
            this.Copy_Mode = -1;
            QuanJu.This_TONGDAO = (sbyte)td;
            tabcontrol.SelectedIndex = td;
            // Only td 0 to 3 re-run a channel control's Loaded handler to refresh it. Any other
            // value skips the refresh but is still used as the tab index.
            switch (td)
            {
                case 0:
                    input_tongdao1.UserControl_Loaded(null, null);
                    break;
                case 1:
                    input_tongdao2.UserControl_Loaded(null, null);
                    break;
                case 2:
                    input_tongdao3.UserControl_Loaded(null, null);
                    break;
                case 3:
                    input_tongdao4.UserControl_Loaded(null, null);
                    break;
            }
            T_name.Text = ((TabItem)tabcontrol.SelectedItem).Header.ToString();
            // This blocks until the window is hidden.
            this.ShowDialog();
        }
        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is -1 when no tab is selected, and casting it to sbyte would store -1 as
            // the channel.
            if (tabcontrol.SelectedIndex < 0) {
                return;
            }
            QuanJu.This_TONGDAO = (sbyte)tabcontrol.SelectedIndex;
            T_name.Text = ((TabItem)tabcontrol.SelectedItem).Header.ToString();
        }

        #region 复制、粘贴、保存、导入

        private int Copy_Mode = -1;
        /// <summary>
        /// 复制
        /// </summary>
        private void bt_copy_Click(object sender, RoutedEventArgs e)
        {
            if (QuanJu.TestFalge == false)
            {
                // Paste stays disabled while the request runs, and is re-enabled only if data
                // arrived.
                bt_past.IsEnabled = false;
                bool result = requestEQData();
                Udp.UDP_tool.showTip(0, result);
                bt_past.IsEnabled = result;
                if (result) {
                    Copy_Mode = Clipboard.getCHOutput(tabcontrol.SelectedIndex).CPCR;
                }
            }
            else
            {
                QuanJu.outEQ_Copydata=DemoData.getOutput_eq(tabcontrol.SelectedIndex);
                Udp.UDP_tool.showTip(0, true);
                bt_past.IsEnabled = true;
            }
        }
        /// <summary>
        /// 粘贴
        /// </summary>
        private void bt_past_Click(object sender, RoutedEventArgs e)
        {
            if (QuanJu.TestFalge == false)
            {
                bool result = sendEQData(QuanJu.outEQ_Copydata);
                Udp.UDP_tool.showTip(1, result);
            }
            else
            {
                ReceiveDatas.RD_All.Output_eq(QuanJu.outEQ_Copydata, (byte)tabcontrol.SelectedIndex);
                Udp.UDP_tool.showTip(1, true);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void bt_save_Click(object sender, RoutedEventArgs e)
        {
            // The paste button is disabled because saving overwrites the shared copy buffer with
            // freshly requested data.
            this.bt_past.IsEnabled = false;
            this.Copy_Mode = -1;
            bool result = false;
            if (QuanJu.TestFalge == false) {
                result = requestEQData();
            }
            else {
                QuanJu.outEQ_Copydata = DemoData.getOutput_eq(tabcontrol.SelectedIndex);
                result = true;
            }
            if (result)
            {
                byte[] bytes = Udp.UDP_tool.StructToBytes(QuanJu.outEQ_Copydata);
                result = Clipboard.Savedata_Stream(bytes, "eq5","(*.eq5)|*.eq5");
                // A tip is shown only on success. A failed or cancelled save shows nothing.
                if (result)
                    Udp.UDP_tool.showTip(4, result);
            }
            else 
            {
                Udp.UDP_tool.showTip(4, false);
            }
        }
        /// <summary>
        /// 导入数据
        /// </summary>
        private void bt_import_Click(object sender, RoutedEventArgs e)
        {
            byte[] by = Clipboard.Opendata_Stream("(*.eq5)|*.eq5");
            if(by==null)
            {
                return;
            }
            // The file is accepted only when its byte count equals the marshalled size of
            // out_filter_data. Any other size reports failure.
            if(by.Length==Marshal.SizeOf(typeof(out_filter_data)))
            {
                out_filter_data obj = (out_filter_data)Udp.UDP_tool.BytesToStuct(by, typeof(out_filter_data));

                // In test mode the result stays true, because the data is applied locally.
                bool result = true;
                if (QuanJu.TestFalge == false)
                {
                    result = sendEQData(obj);
                }
                else
                {
                    ReceiveDatas.RD_All.Output_eq(obj, (byte)tabcontrol.SelectedIndex);
                }
                Udp.UDP_tool.showTip(4, result);
            }
            else
                Udp.UDP_tool.showTip(4, false);
        }
         /// <summary>
        /// 请求获得单路EQ数据
        /// </summary>
        private bool requestEQData()
        {
            //首次查询
            Udp.UDP.send(new structHeader()
            {
                chx = (byte)tabcontrol.SelectedIndex,
                Function_code = (byte)52,
                Status_code = (byte)2,
                in_out_flag = 1
            }, null);
            // The window is disabled so the user cannot act while the reply is awaited.
            this.IsEnabled = false;
            // 110 is written as a sentinel. The request succeeds only if something replaces it
            // during the wait.
            QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas = 110;
            int i = 0;
            //轮询查询
            do
            {
                // This polls up to 100 times at 20 ms each, so it gives up after about 2 seconds.
                MainWindow.Sleep(20);
                i++;
            }
            while (QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas == 110 && i < 100);
            this.IsEnabled = true;
            // The method returns true when the sentinel was overwritten. If it timed out, the
            // buffer still holds 110 in that field.
            return QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas != 110;
        }
        /// <summary>
        /// 发送EQ数据
        /// </summary>
        /// <param name="data"></param>
        private bool sendEQData(Object data)
        {
            //发送粘贴数据
            Udp.UDP.send(new structHeader()
            {
                chx = (byte)tabcontrol.SelectedIndex,
                Status_code = 0,
                Function_code = (byte)52,
                Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ,tabcontrol.SelectedIndex),
                in_out_flag = 1
            },data);
            // This waits on the send before reading the Udp.UDP.isSendSuccess flag, which gives
            // the result.
            Udp.UDP_tool.waitSendSuccess(2);
            return Udp.UDP.isSendSuccess;
        }
        #endregion 复制、粘贴、保存、导入
    }
}
