/*
 * Edits the output EQ of up to eight output channels, one tab per channel, and moves EQ data
 * between the device, a shared buffer and files. Changing tabs records the current channel in
 * QuanJu.This_TONGDAO, reloads that channel's control, re-checks whether paste is allowed and
 * rebinds the plugin controls. setTongdao is called from outside before showing the window: it
 * shows tabs and link columns to match the output count, clears copy mode, then calls
 * setLinkEnabled and setTitle. Copy and save fill the static QuanJu.inEQ_Copydata by sending a UDP
 * request and polling a sentinel value; paste and import send a struct back, or in test mode
 * (QuanJu.TestFalge) go through DemoData and ReceiveDatas instead. Closing only hides the window,
 * so the same instance and its Copy_Mode (-1 means nothing copied, otherwise the CPCR type of the
 * copied channel) are reused.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// OutEQ10Window.xaml 的交互逻辑
    /// </summary>
    public partial class OutEQ10Window : Window
    {
        /// <summary>
        /// Per-window instance used as the DataContext; it supplies the link1..link8 objects and
        /// the output names, while statics such as This_TONGDAO and Basic1 are reached through the
        /// type.
        /// </summary>
        QuanJu quanju = new QuanJu();
        /// <summary>
        /// 如果当前为复制模式，则保存复制的通道下标
        /// </summary>
        private int Copy_Mode = -1;
        public OutEQ10Window()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // XAML bindings in this window resolve against quanju, so it must be set before the
            // bindings are evaluated.
            this.DataContext = quanju;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Close is turned into Hide by Window_Closing, so this button only hides the window.
            this.Close();
        }

        //窗口关闭时
        private void Window_Closed(object sender, EventArgs e)
        {

        }

        //窗口可以拖动
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }


        //取消按钮，不关闭窗口，只隐藏窗口
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Hiding and cancelling keeps this instance alive for the next Show; any stale state
            // is cleared by setTongdao.
            this.Hide();
            e.Cancel = true;//不再关闭窗体，取消Closing事件处理
        }

        //全选能量连接
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The Tag of each "select all" checkbox is "1" to "8"; any other tag leaves linkUI at
            // its initial value, link1.
            CheckBox CBck = sender as CheckBox;
            Lingks linkUI = quanju.link1;
            switch (CBck.Tag.ToString())
            {
                case "1":
                    linkUI = quanju.link1;
                    break;
                case "2":
                    linkUI = quanju.link2;
                    break;
                case "3":
                    linkUI = quanju.link3;
                    break;
                case "4":
                    linkUI = quanju.link4;
                    break;
                case "5":
                    linkUI = quanju.link5;
                    break;
                case "6":
                    linkUI = quanju.link6;
                    break;
                case "7":
                    linkUI = quanju.link7;
                    break;
                case "8":
                    linkUI = quanju.link8;
                    break;
            }
            // out_All is cleared while isSend is false, and isSend is set back to true before
            // FchooseAll runs on the chosen link group.
            linkUI.isSend = false;
            linkUI.out_All = false;
            linkUI.isSend = true;
            LinkFunction.FchooseAll(linkUI);
            // Choosing a link group can change which channels are linked, so the hit-testability
            // of the link checkboxes is recomputed.
            setLinkEnabled();
        }
        /// <summary>
        /// tabControl 选项发生改变，更改标题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The global current channel follows the tab; SelectedIndex is -1 when no tab is
            // selected, and that value is stored as well.
            QuanJu.This_TONGDAO = (sbyte)tabcontrol.SelectedIndex;

            // Header may be a literal ("A".."D") or a resource reference set in setTitle; either
            // way its current value is shown as text.
            T_name.Text = ((TabItem)tabcontrol.SelectedItem).Header.ToString();
            T_name1.Text = quanju.outNames.getOutName(tabcontrol.SelectedIndex);
            //根据具体的选项设置数据
            switch (tabcontrol.SelectedIndex)
            {
                case 0:
                    // Calling the Loaded handler with null arguments makes the channel's control
                    // reload its data, so that handler must not use sender or e.
                    out_tongdao1.UserControl_Loaded(null, null);
                    break;
                case 1:
                    out_tongdao2.UserControl_Loaded(null, null);
                    break;
                case 2:
                    out_tongdao3.UserControl_Loaded(null, null);
                    break;
                case 3:
                    out_tongdao4.UserControl_Loaded(null, null);
                    break;
                case 4:
                    out_tongdao5.UserControl_Loaded(null, null);
                    break;
                case 5:
                    out_tongdao6.UserControl_Loaded(null, null);
                    break;
                case 6:
                    out_tongdao7.UserControl_Loaded(null, null);
                    break;
                case 7:
                    out_tongdao8.UserControl_Loaded(null, null);
                    break;
                default:
                    break;
            }
            //调整【粘贴】按钮的显示
            if (Copy_Mode != -1)
            {
                // Paste is allowed when the target's CPCR equals the copied type or both are
                // non-zero. For example, copied 1 to target 2 enables paste, copied 0 to target 2
                // disables it, and copied 0 to target 0 enables it.
                int CPCR = Clipboard.getCHOutput(tabcontrol.SelectedIndex).CPCR;
                bool dd = Copy_Mode == CPCR || ((Copy_Mode != 0)&&(CPCR!=0));
                bt_past.IsEnabled = dd;
            }
            // This returns at once unless plugin mode is active; see InitFentetroData.
            InitFentetroData(tabcontrol.SelectedIndex);
        }

        #region 外部方法
        /// <summary>
        /// 当选项发生变化时调用
        /// </summary>
        public void setTongdao()
        {
            // The count comes from the static QuanJu.Basic1, while setTitle reads quanju.Basic.
            int Tongdao = QuanJu.Basic1.OutTDNum;
            //显示最大的量
            gd_Links.Visibility = Visibility.Visible;
            SP_copy.Visibility = Visibility.Visible;
            //每当显示窗体时，置空复制模式
            Copy_Mode = -1;//默认为-1
            // Copy state is cleared on every call because the hidden window keeps its fields
            // between uses.
            bt_past.IsEnabled = false;

            // Grid column n of gd_Links holds the link checkbox for channel n (2..8), and a width
            // of 0 hides it. The if-blocks below run in order and each narrows what the previous
            // ones showed. For example, with Tongdao = 3 the blocks at 175/180/185 collapse 8..6,
            // the block at 190 collapses 5 and shows 1..4 with columns 2..4 at 30, and the block
            // at 208 collapses tab 4 and column 4.
            if (Tongdao >= 5)
            {
                ti_outputEQ8.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ7.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ6.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ5.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ4.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ3.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ2.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ1.Visibility = System.Windows.Visibility.Visible;
                gd_Links.ColumnDefinitions[8].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[7].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[6].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[5].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[4].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[3].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[2].Width = new GridLength(30);
            }
            if (Tongdao < 8)
            {
                ti_outputEQ8.Visibility = System.Windows.Visibility.Collapsed;
                gd_Links.ColumnDefinitions[8].Width = new GridLength(0);
            }
            if (Tongdao < 7)
            {
                ti_outputEQ7.Visibility = System.Windows.Visibility.Collapsed;
                gd_Links.ColumnDefinitions[7].Width = new GridLength(0);
            }
            if (Tongdao < 6)
            {
                ti_outputEQ6.Visibility = System.Windows.Visibility.Collapsed;
                gd_Links.ColumnDefinitions[6].Width = new GridLength(0);
            }
            if (Tongdao < 5)
            {
                ti_outputEQ8.Visibility = System.Windows.Visibility.Collapsed;
                ti_outputEQ7.Visibility = System.Windows.Visibility.Collapsed;
                ti_outputEQ6.Visibility = System.Windows.Visibility.Collapsed;
                ti_outputEQ5.Visibility = System.Windows.Visibility.Collapsed;
                gd_Links.ColumnDefinitions[8].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[7].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[6].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[5].Width = new GridLength(0);
                ti_outputEQ4.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ3.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ2.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ1.Visibility = System.Windows.Visibility.Visible;
                gd_Links.ColumnDefinitions[4].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[3].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[2].Width = new GridLength(30);
            }
            if (Tongdao < 4)
            {
                ti_outputEQ4.Visibility = System.Windows.Visibility.Collapsed;
                gd_Links.ColumnDefinitions[4].Width = new GridLength(0);
            }
            if (Tongdao < 3)
            {
                ti_outputEQ3.Visibility = System.Windows.Visibility.Collapsed;
                gd_Links.ColumnDefinitions[3].Width = new GridLength(0);
            }
            if (Tongdao < 2)
            {
                ti_outputEQ2.Visibility = System.Windows.Visibility.Collapsed;
                // Hidden, not Collapsed, keeps tab 1 in the layout; with a single output the link
                // grid is collapsed, and the copy panel is kept only for ISVN(117).
                ti_outputEQ1.Visibility = System.Windows.Visibility.Hidden;//只显示第一个通道，但能量连接需要
                gd_Links.Visibility = System.Windows.Visibility.Collapsed;
                if (Uesr.ISVN(117) == false)
                {
                    SP_copy.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            //根据条件使某些按钮不可用
            setLinkEnabled();
            setTitle();
        }
      
        #region 复制，粘贴，保存，导入
        //复制
        private void bt_copy_Click(object sender, RoutedEventArgs e)
        {
            if (QuanJu.TestFalge == false)
            {
                // Paste stays off until the device read succeeds.
                bt_past.IsEnabled = false;//dsp通信之前，默认不能粘贴
                //需要从固件中读取此通道的数据
                bool isSuccess = requestEQData(); 
               UDP_tool.showTip((int)Tip_index.复制_index, isSuccess);
                //调整【粘贴】按钮的显示
                bt_past.IsEnabled = isSuccess;
                if (isSuccess)//如果读取成功，则保存此时的通道类型
                {
                    // Only this device path records the type; the test-mode path below enables
                    // paste without changing Copy_Mode, so a tab change then leaves the paste
                    // button as it is.
                    Copy_Mode = Clipboard.getCHOutput(tabcontrol.SelectedIndex).CPCR;
                }
            }
            else
            {
                // In test mode the copy buffer is filled from demo data for the selected channel
                // instead of from the device.
                QuanJu.inEQ_Copydata = DemoData.getOutput10_eq(tabcontrol.SelectedIndex);
                UDP_tool.showTip((int)Tip_index.复制_index, true);
                bt_past.IsEnabled = true;
            }
        }
        //粘贴
        private void bt_past_Click(object sender, RoutedEventArgs e)
        {
            if (QuanJu.TestFalge == false)
            {
                // Sends whatever is currently in the shared buffer, which copy and save both
                // overwrite, to the selected channel.
                bool isSuccess = sendEQData(QuanJu.inEQ_Copydata);
                UDP_tool.showTip((int)Tip_index.粘贴_index, isSuccess);
            }
            else
            {
                // Test mode applies the data locally through the receive handler, as if the device
                // had returned it for this channel.
                ReceiveDatas.RD_All.Output10_eq(QuanJu.inEQ_Copydata, (byte)tabcontrol.SelectedIndex);
                UDP_tool.showTip((int)Tip_index.粘贴_index, true);
            }
        }
        //保存
        private void bt_save_Click(object sender, RoutedEventArgs e)
        {
            bt_past.IsEnabled = false;//调整粘贴按钮
            // Saving reloads QuanJu.inEQ_Copydata, which replaces any earlier copy, so paste and
            // copy mode are reset first.
            Copy_Mode = -1;
            bool isSuccess = false;
            if (QuanJu.TestFalge == false)
            {
                isSuccess = requestEQData();//读取EQ数据
            }
            else
            {
                QuanJu.inEQ_Copydata = DemoData.getOutput10_eq(tabcontrol.SelectedIndex);
                isSuccess = true;
            }
            if (isSuccess)
            {
                // The buffer is serialized as raw struct bytes; import checks the file length
                // against the size of Struct_test.input_filter_data.
                byte[] b = UDP_tool.StructToBytes(QuanJu.inEQ_Copydata);//将数据转成流
                isSuccess = Clipboard.Savedata_Stream(b, "eq8", "(*.eq8)|*.eq8");//保存文件
                if (isSuccess)
                {
                    // A success tip is shown only when the file was written; if Savedata_Stream
                    // returns false, no tip is shown.
                    UDP_tool.showTip((int)Tip_index.保存_index, isSuccess);
                }
            }else{
                UDP_tool.showTip((int)Tip_index.保存_index, false);
            }
           

        }
        //导入
        private void bt_import_Click(object sender, RoutedEventArgs e)
        {
            byte[] b = Clipboard.Opendata_Stream("(*.eq8)|*.eq8");//读取文件，并读取流数据
            // A null result (dialog cancelled or nothing read) ends the import silently.
            if (b == null)
            {
                return;
            }
            // An exact byte-length match is the only format check, so a file of any other size is
            // rejected with a failure tip.
            if (b.Length == System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.input_filter_data)))
            {
                Struct_test.input_filter_data eq_data = (Struct_test.input_filter_data)UDP_tool.BytesToStuct(b, typeof(Struct_test.input_filter_data));
                bool isSendSuccess = true;
                if (QuanJu.TestFalge == false)
                {
                    // Imported data goes straight to the selected channel and does not touch
                    // QuanJu.inEQ_Copydata.
                    isSendSuccess = sendEQData(eq_data);//发送数据
                }
                else
                {
                    ReceiveDatas.RD_All.Output10_eq(eq_data, (byte)tabcontrol.SelectedIndex);
                }
                UDP_tool.showTip((int)Tip_index.保存_index, isSendSuccess);
            }
            else
            {
                UDP_tool.showTip((int)Tip_index.保存_index, false);
            }

        }
        /// <summary>
        /// 请求10阶EQ数据
        /// </summary>
        /// <returns></returns>
        private bool requestEQData()
        {
            // Function code 52 with status 2 asks for the channel's EQ data; sendEQData uses the
            // same function code with status 0 to write it.
            Struct_test.structHeader header = new Struct_test.structHeader() { chx = (byte)tabcontrol.SelectedIndex, Function_code = 52, Status_code = 2, in_out_flag = 1 };
            UDP.send(header, null);
            // Disabling the window blocks other clicks during the wait below.
            this.IsEnabled = false;//一旦发命令，将自身设置为不可用，等待收到返回命令，在设置回可用
            //将此变量初始化不为期待得到的值，等待收到返回的值时赋值回来
            QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas = 0x6E;
            // Polls every 20 ms for up to 100 rounds, about two seconds, before giving up.
            int waitCount = 0;
            do
            {
                MainWindow.Sleep(20);
                waitCount++;
            } while ((QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == 0x6E) && waitCount < 100);
            // The window is re-enabled on both success and timeout.
            this.IsEnabled = true;//设置回可用
            if (QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == 0x6E)//通过命令码进行判断复制操作是否成功
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 发送EQ数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool sendEQData(object data)
        {
            // Besides the channel, the header carries the output-EQ link number of the selected
            // channel.
            Struct_test.structHeader header = new Struct_test.structHeader() { chx = ((byte)tabcontrol.SelectedIndex), Status_code = 0, Function_code = 52,
                Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, tabcontrol.SelectedIndex), in_out_flag = 1 };
            UDP.send(header, data);
            // Waits on the send (argument 2) and then reports the flag that UDP keeps for the last
            // send.
            UDP_tool.waitSendSuccess(2);
            return UDP.isSendSuccess;
        }
        #endregion
        /// <summary>
        /// 根据类型 设置连接按钮的状态
        /// </summary>
        private void setLinkEnabled()
        {
            bool isEnabled = true;
            // Passing -1 instead of a channel index returns the link number for the whole
            // output-EQ link set, and getLinkTD lists the channels in it.
            int linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, -1);//获取同一连接序号对应的类型
            int[] inTongdao = LinkFunction.getLinkTD(linkNum);//获取相同连接的所有通道号
            int chu = 0;//获取通道类型  0 所有   1 OPassive   2 OActive
            int length = inTongdao.Length;//相同连接的通道总数
            if (length > 0)
            {
                // The first linked channel sets the reference type for the rest of the group.
                chu = Clipboard.getCHOutput(inTongdao[0]).CPCR;
            }
            // With no linked channels, isEnabled stays true for all eight checkboxes. Otherwise a
            // channel can join only if its type matches the reference or both are non-zero: with
            // chu = 1, a type 2 channel is allowed and a type 0 channel is not; with chu = 0, only
            // type 0 channels are allowed.
            for (int i = 0; i < 8; i++)
            {
                int type=-1;
                if (length > 0)
                {
                    type = Clipboard.getCHOutput(i).CPCR;
                    isEnabled = ((chu == type) || (chu != 0 && type != 0));
                }
                switch (i)
                {
                    case 0:
                        // IsHitTestVisible blocks clicks but keeps the checkbox looking enabled.
                        ckl1.IsHitTestVisible = isEnabled;
                        break;
                    case 1:
                        ckl2.IsHitTestVisible = isEnabled;
                        break;
                    case 2:
                        ckl3.IsHitTestVisible = isEnabled;
                        break;
                    case 3:
                        ckl4.IsHitTestVisible = isEnabled;
                        break;
                    case 4:
                        ckl5.IsHitTestVisible = isEnabled;
                        break;
                    case 5:
                        ckl6.IsHitTestVisible = isEnabled;
                        break;
                    case 6:
                        ckl7.IsHitTestVisible = isEnabled;
                        break;
                    case 7:
                        ckl8.IsHitTestVisible = isEnabled;
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        //根据不同的项目 标题做相应的改变
        public void setTitle()
        {
            //增大或者减小窗口的尺寸
            if (quanju.Basic.OutTDNum == 1)
            {
                // A single output needs a shorter window; branches below may override this height.
                this.Height = 745;
            }
            else
            {
                this.Height = 785;
            }
            // Branch order matters: the first matching project check decides the headers and
            // whether the link grid and copy panel are shown.
            if (Uesr.IsYW2to3())
            {
                // SetResourceReference keeps the header tied to the resource key, so it follows
                // whichever dictionary supplies that key.
                ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "HF");
                ti_outputEQ2.SetResourceReference(TabItem.HeaderProperty, "MF");
                ti_outputEQ3.SetResourceReference(TabItem.HeaderProperty, "SUB");
            }
            else if (Uesr.IsHS1to3())
            {
                ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "HF");
                ti_outputEQ2.SetResourceReference(TabItem.HeaderProperty, "MF");
                ti_outputEQ3.SetResourceReference(TabItem.HeaderProperty, "SUB");
                //能量连接不可用
                gd_Links.Visibility = Visibility.Collapsed;
                SP_copy.Visibility = System.Windows.Visibility.Collapsed;
                this.Height = 745;
            }
            else if (Uesr.IsFlow("f"))
            {
                if (quanju.Basic.OutTDNum == 1)
                {
                    ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "output");
                }
                else
                {
                    ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "HF");
                    ti_outputEQ2.SetResourceReference(TabItem.HeaderProperty, "SUB");
                }
                //能量连接不可用
                gd_Links.Visibility = Visibility.Collapsed;
                this.Height = 745;
            }
            else
            {
                if (Uesr.ISVN(117))
                {
                    //修改标题字母
                    ti_outputEQ1.Header = "A";
                    // Literal headers are fixed strings and do not follow language resources.
                    ti_outputEQ2.Header = "B";
                    ti_outputEQ3.Header = "C";
                    ti_outputEQ4.Header = "D";
                }
                else
                {
                    ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "out1");
                    ti_outputEQ2.SetResourceReference(TabItem.HeaderProperty, "out2");
                    ti_outputEQ3.SetResourceReference(TabItem.HeaderProperty, "out3");
                }
                if (quanju.Basic.OutTDNum != 1)
                {
                    // In the default branch the link grid is re-shown for more than one output,
                    // unless the C or h flow collapses it again just below.
                    gd_Links.Visibility = Visibility.Visible;
                }
                if (Uesr.IsFlow("C") || Uesr.IsFlow("h"))
                {
                    //能量连接不可用
                    gd_Links.Visibility = Visibility.Collapsed;
                    this.Height = 745;
                }

            }
            T_name1.Visibility = Uesr.ISVN(117) ? Visibility.Visible : Visibility.Collapsed;
            if (!Uesr.IsWhole())
            {
                // The type label is shown only for IsWhole.
                la_Type.Visibility = Visibility.Collapsed;
            }


            // Headers may have just changed, so the title texts are refreshed from the selected
            // tab.
            this.T_name.Text = ((TabItem)tabcontrol.SelectedItem).Header.ToString();
            this.T_name1.Text = quanju.outNames.getOutName(tabcontrol.SelectedIndex);

            //初始化插件数据
            InitIsShowFentetroData();
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // MergedDictionaries[0] is taken as the language dictionary; a missing key gives a
            // null message.
            ResourceDictionary RD_language = Application.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1, (string)RD_language["EQ_cpcr_tip1"]);
        }
        /// <summary>
        /// 初始化插件相关的设置
        /// </summary>
        private void InitIsShowFentetroData()
        {
            if (Uesr.IsFentetro_Software() && Uesr.IsFlow("H"))
            {
                // Plugin mode widens the window by 100 px and moves the link grid and copy panel
                // margins from 650 to 750 to make room for SP_Fentetro.
                this.Width = 1271;
                SP_Fentetro.Visibility = System.Windows.Visibility.Visible;
                //调整名称旁边按钮的位置
                gd_Links.Margin = new Thickness(0, 10, 750, 0);
                SP_copy.Margin = new Thickness(750, 10, 0, 0);
                InitFentetroData(tabcontrol.SelectedIndex);
            }
            else
            {
                this.Width = 1171;
                SP_Fentetro.Visibility = System.Windows.Visibility.Collapsed;

                //调整名称旁边按钮的位置
                gd_Links.Margin = new Thickness(0, 10, 650, 0);
                SP_copy.Margin = new Thickness(650, 10, 0, 0);
            }
        }
        /// <summary>
        /// 初始化插件特定的数据
        /// </summary>
        /// <param name="td"></param>
        public void InitFentetroData(int td)
        {
            // Same condition as InitIsShowFentetroData, so calls from tab changes do nothing
            // outside plugin mode.
            if (!Uesr.IsFentetro_Software() || !Uesr.IsFlow("H"))
            {
                return;
            }
            // Each call rebinds the controls to the newly selected channel object; SetBinding
            // replaces the previous binding on each control.
            Channels_out channelOut = Clipboard.getCHOutput(td);
            Binding b_delay = new Binding("DelayOut") { Source = channelOut };
            b_delay.Mode = BindingMode.TwoWay;
            b_delay.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The delay waits 50 ms after the last change before writing to the source, which
            // reduces writes while the value is being dragged or typed.
            b_delay.Delay = 50;
            delay_numB.SetBinding(Page.NumericBox.numberProperty, b_delay);

            Binding b_volume = new Binding("VolumeOut") { Source = channelOut };
            b_volume.Mode = BindingMode.TwoWay;
            b_volume.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_volume.Delay = 50;
            //绑定滑动条
            slider_trim.SetBinding(Slider.ValueProperty, b_volume);

            //获取相位数据
            Binding b_phase = new Binding("Polarity") { Source = channelOut };
            b_phase.Mode = BindingMode.TwoWay;
            b_phase.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The polarity and mute checkboxes have no delay and write to the channel at once.
            cb_phase.SetBinding(CheckBox.IsCheckedProperty, b_phase);
            Binding b_mute = new Binding("muteOut") { Source = channelOut };
            b_mute.Mode = BindingMode.TwoWay;
            b_mute.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            cb_mute.SetBinding(CheckBox.IsCheckedProperty, b_mute);
        }

        private void slider_trim_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            // e.Delta / 120 is integer division: one notch (120) gives +0.1, -120 gives -0.1, and
            // a delta below 120 such as 40 gives 0, so nothing changes.
            double Value = slider.Value + e.Delta / 120 * 0.1;
            if (Value < slider.Minimum)
            {
                Value = slider.Minimum;
            }
            if (Value > slider.Maximum)
            {
                Value = slider.Maximum;
            }
            // Clamping comes before rounding, and rounding to one decimal removes floating-point
            // drift from the repeated 0.1 steps.
            Value = Math.Round(Value, 1);

            slider.Value = Value;
            // Marking the event handled stops the wheel event from bubbling to parent elements.
            e.Handled = true;
        }

    }
}
