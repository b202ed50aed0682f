/*
 * Drives a WPF window for output-channel EQ: one tab per output channel, plus link checkboxes,
 * copy/paste, save-to-file and import of one channel's EQ block. Changing tabs stores the selected
 * channel in QuanJu.This_TONGDAO and reloads that tab's control. Copy and save ask the device over
 * UDP for the selected channel's EQ and poll the shared QuanJu.outEQ_Copydata buffer until a reply
 * overwrites a marker value; paste then sends that same buffer. When QuanJu.TestFalge is set, demo
 * data and direct local updates replace device traffic. setTongdao lays out tabs and link columns
 * for the channel count, then calls setLinkEnabled and setTitle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// CH_OEQWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CH_OEQWindow : Window
    {

        /// <summary>
        /// Instance used as the DataContext; it also supplies link1..link8, outNames and Basic to
        /// the handlers below.
        /// </summary>
        QuanJu quanju = new QuanJu();

        /// <summary>
        /// CPCR value of the channel last copied from the device, or -1 when nothing is copied.
        /// Test-mode copies leave it at -1, so tab changes then never touch the paste button.
        /// </summary>
        int Copy_Mode = -1;
        public CH_OEQWindow()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.DataContext = quanju;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        private void Window_Closed(object sender, EventArgs e)
        {
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Cancelling the close and hiding instead keeps this instance alive so it can be shown
        /// again with its state.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            this.Hide();
            e.Cancel = true;
        }

        //链接选中
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Tag "1".."8" selects the matching link object; any other Tag leaves the default
            // link1.
            CheckBox c = sender as CheckBox;
            Variable.Lingks l = quanju.link1;
            switch (c.Tag.ToString())
            {
                case "1":
                    l = quanju.link1;
                    break;
                case "2":
                    l = quanju.link2;
                    break;
                case "3":
                    l = quanju.link3;
                    break;
                case "4":
                    l = quanju.link4;
                    break;
                case "5":
                    l = quanju.link5;
                    break;
                case "6":
                    l = quanju.link6;
                    break;
                case "7":
                    l = quanju.link7;
                    break;
                case "8":
                    l = quanju.link8;
                    break;
            }
            //设置Output是否链接
            l.isSend = false;
            // out_All is cleared while isSend is off, then isSend is set again before FchooseAll
            // applies the link; afterwards setLinkEnabled recomputes which boxes may be clicked.
            l.out_All = false;
            l.isSend = true;
            LinkFunction.FchooseAll(l);

            setLinkEnabled();
        }

        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The tab index is stored globally as an sbyte so other code can see which output
            // channel is current.
            QuanJu.This_TONGDAO = (sbyte)tabcontrol.SelectedIndex;
            T_name.Text = ((TabItem)tabcontrol.SelectedItem).Header.ToString();
            T_name1.Text = quanju.outNames.getOutName(tabcontrol.SelectedIndex);

            // The newly selected channel control is refreshed by calling its Loaded handler
            // directly with null arguments.
            switch (tabcontrol.SelectedIndex)
            {
                case 0:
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
            }

            // After a device copy, paste is allowed only when CPCR matches or both values are
            // non-zero. Copying from CPCR 2 onto 3 enables paste; copying 0 onto 2 disables it; 0
            // onto 0 enables it.
            if (Copy_Mode != -1)
            {
                int t = Clipboard.getCHOutput(tabcontrol.SelectedIndex).CPCR;
                bool flag = Copy_Mode == t ||(Copy_Mode != 0 && t != 0);
                bt_past.IsEnabled = flag;
            }


        }
        //可视化相关
        public void setTongdao()
        {
            // Channel count comes from the static QuanJu.Basic1, while setTitle reads the
            // instance's quanju.Basic.
            int n = QuanJu.Basic1.OutTDNum;


            // Everything is first reset to visible and the copy state cleared; the checks below
            // then hide whatever the count does not allow.
            gd_Links.Visibility = System.Windows.Visibility.Visible;
            SP_copy.Visibility = System.Windows.Visibility.Visible;
            Copy_Mode = -1;
            bt_past.IsEnabled = false;     
            // Five or more channels: all eight tabs shown and link columns 2..8 set to 30 wide.
            // Tab k pairs with column k; columns 0 and 1 are never resized here.
            if (n >= 5)
            {
                ti_outputEQ8.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ7.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ6.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ5.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ4.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ3.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ2.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ1.Visibility = System.Windows.Visibility.Visible;

                gd_Links.ColumnDefinitions[8].Width = new System.Windows.GridLength(30);
                gd_Links.ColumnDefinitions[7].Width = new System.Windows.GridLength(30);
                gd_Links.ColumnDefinitions[6].Width = new System.Windows.GridLength(30);
                gd_Links.ColumnDefinitions[5].Width = new System.Windows.GridLength(30);
                gd_Links.ColumnDefinitions[4].Width = new System.Windows.GridLength(30);
                gd_Links.ColumnDefinitions[3].Width = new System.Windows.GridLength(30);
                gd_Links.ColumnDefinitions[2].Width = new System.Windows.GridLength(30);
            }
            // Each check hides one tab and its column, so they cascade. For n = 6, n < 8 hides 8,
            // n < 7 hides 7, and tabs 1..6 remain.
            if (n < 8)
            {
                ti_outputEQ8.Visibility = System.Windows.Visibility.Collapsed;
                gd_Links.ColumnDefinitions[8].Width = new System.Windows.GridLength(0);
            }
            if (n < 7)
            {
                ti_outputEQ7.Visibility = System.Windows.Visibility.Collapsed;
                gd_Links.ColumnDefinitions[7].Width = new System.Windows.GridLength(0);
            }
            if (n < 6)
            {
                ti_outputEQ6.Visibility = System.Windows.Visibility.Collapsed;
                gd_Links.ColumnDefinitions[6].Width = new System.Windows.GridLength(0);
            }
            // Below five, tabs 5..8 are hidden and 1..4 re-shown before the later checks trim
            // further. For n = 3, this shows 1..4 and then n < 4 hides tab 4.
            if (n < 5)
            {
                ti_outputEQ8.Visibility = System.Windows.Visibility.Collapsed;
                ti_outputEQ7.Visibility = System.Windows.Visibility.Collapsed;
                ti_outputEQ6.Visibility = System.Windows.Visibility.Collapsed;
                ti_outputEQ5.Visibility = System.Windows.Visibility.Collapsed;
                gd_Links.ColumnDefinitions[8].Width = new System.Windows.GridLength(0);
                gd_Links.ColumnDefinitions[7].Width = new System.Windows.GridLength(0);
                gd_Links.ColumnDefinitions[6].Width = new System.Windows.GridLength(0);
                gd_Links.ColumnDefinitions[5].Width = new System.Windows.GridLength(0);


                ti_outputEQ4.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ3.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ2.Visibility = System.Windows.Visibility.Visible;
                ti_outputEQ1.Visibility = System.Windows.Visibility.Visible;
                gd_Links.ColumnDefinitions[4].Width = new System.Windows.GridLength(30);
                gd_Links.ColumnDefinitions[3].Width = new System.Windows.GridLength(30);
                gd_Links.ColumnDefinitions[2].Width = new System.Windows.GridLength(30);
            }
            if (n < 4)
            {
                ti_outputEQ4.Visibility = System.Windows.Visibility.Collapsed;
                gd_Links.ColumnDefinitions[4].Width = new System.Windows.GridLength(0);
            }
            if (n < 3)
            {
                ti_outputEQ3.Visibility = System.Windows.Visibility.Collapsed;
                gd_Links.ColumnDefinitions[3].Width = new System.Windows.GridLength(0);
            }
            // A single channel (or zero) hides tab 2. Tab 1 is Hidden, not Collapsed, so it still
            // takes layout space. The link grid and copy panel go away.
            if (n < 2)
            {
                ti_outputEQ2.Visibility = System.Windows.Visibility.Collapsed;
                ti_outputEQ1.Visibility = System.Windows.Visibility.Hidden;   
                gd_Links.Visibility = System.Windows.Visibility.Collapsed;
                SP_copy.Visibility = System.Windows.Visibility.Collapsed;

            }
            // setTitle runs last so its per-model header, visibility and height overrides win over
            // the count-based layout.
            setLinkEnabled();
            setTitle();
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_copy_Click(object sender, RoutedEventArgs e)
        {
            if (!QuanJu.TestFalge)
            {


                // Paste stays disabled while the request is in flight. It is re-enabled only on
                // success, which also records the source channel's CPCR in Copy_Mode.
                bt_past.IsEnabled = false;
                bool flag = requestEQData();
                UDP_tool.showTip(0, flag);
                bt_past.IsEnabled = flag;
                if (flag)
                {
                    Copy_Mode = Clipboard.getCHOutput(tabcontrol.SelectedIndex).CPCR;
                }
            }
            else
            {
                // Test mode fills the shared buffer with demo EQ for the selected channel and
                // leaves Copy_Mode unchanged.
                QuanJu.outEQ_Copydata = DemoData.getOutput_eq(tabcontrol.SelectedIndex);
                UDP_tool.showTip(0, true);
                bt_past.IsEnabled = true;

            }
        }

        /// <summary>
        /// 粘贴
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_past_Click(object sender, RoutedEventArgs e)
        {
            if (!QuanJu.TestFalge)
            {
                // Sends the shared copy buffer to the currently selected channel. Tip code 0 is
                // used for copy, 1 for paste and 4 for save/import.
                bool flag = sendEQData(QuanJu.outEQ_Copydata);
                UDP_tool.showTip(1, flag);
            }
            else
            {
                ReceiveDatas.RD_All. Output_eq(QuanJu.outEQ_Copydata, (byte)tabcontrol.SelectedIndex);
                UDP_tool.showTip(1, true);

            }
        }


        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_save_Click(object sender, RoutedEventArgs e)
        {
            // Saving refetches the selected channel into the shared buffer, so any pending copy is
            // discarded and paste is disabled first.
            bt_past.IsEnabled = false;
            Copy_Mode = -1;
            bool flag = false;
            if (!QuanJu.TestFalge)
            {
                flag = requestEQData();
            }
            else
            {
                QuanJu.outEQ_Copydata = DemoData.getOutput_eq(tabcontrol.SelectedIndex);
                flag = true;
            }
            if (flag)
            {
                // The struct is marshalled to raw bytes and written as an .eq5 file. If the save
                // call returns false, no tip is shown at all.
                byte[] data = UDP_tool.StructToBytes(QuanJu.outEQ_Copydata);
                //保存文件
                flag = Clipboard.Savedata_Stream(data, "eq5", "(*.eq5)|*.eq5");
                if (flag)
                {
                    UDP_tool.showTip(4, flag);
                }
            }
            else
            {
                UDP_tool.showTip(4, false);
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_import_Click(object sender, RoutedEventArgs e)
        {
            // A null result, such as a cancelled dialog, returns without any tip.
            byte[] data = Clipboard.Opendata_Stream("(*.eq5)|*.eq5");
            if (data == null)
            {
                return;
            }
            // Only files whose length equals the marshalled size of out_filter_data are accepted.
            // The data goes straight to the selected channel and does not touch the copy buffer or
            // the paste state.
            if (data.Length == Marshal.SizeOf(typeof(Struct_test.out_filter_data)))
            {
                Struct_test.out_filter_data copydata = (Struct_test.out_filter_data)UDP_tool.BytesToStuct(data, typeof(Struct_test.out_filter_data));
                bool flag = true;
                if (!QuanJu.TestFalge)
                {
                    flag = sendEQData(copydata);
                }
                else
                {
                    ReceiveDatas.RD_All.Output_eq(copydata, (byte)tabcontrol.SelectedIndex);
                }
                UDP_tool.showTip(4, flag);
            }else
            {
                UDP_tool.showTip(4, false);
            }

        }

        /// <summary>
        /// Sends a request (function 0x34, status 0x2, in_out_flag 1) for the selected channel,
        /// then polls the shared buffer every 20 ms up to 100 times, about 2 seconds, with the
        /// window disabled. It succeeds only if bypass_datas no longer holds 110 when polling ends.
        /// </summary>
        bool requestEQData()
        {
            //获取output_eq等信息
            Struct_test.structHeader sh = new Struct_test.structHeader();
            sh.chx = (byte)tabcontrol.SelectedIndex;
            sh.Function_code = 0x34;
            sh.Status_code = 0x2;
            sh.in_out_flag = 0x1;
            UDP.send(sh, null);
            this.IsEnabled = false;
            // 110 serves as the "no reply yet" marker checked by the loop and the return value.
            QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas = 110;
            int i = 0;
            do
            {
                MainWindow.Sleep(20);
                i++;
            } while (QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas == 110 && i < 100);
            this.IsEnabled =true;

            return QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas != 110;
        }


        /// <summary>
        /// Writes the EQ for the selected channel (status 0) with its OutEQ link number in the
        /// header, waits via waitSendSuccess(2), then reports UDP.isSendSuccess.
        /// </summary>
        bool sendEQData(object data)
        {
            Struct_test.structHeader sh = new Struct_test.structHeader();
            sh.chx = (byte)tabcontrol.SelectedIndex;
            sh.Status_code = 0x0;
            sh.Function_code = 0x34;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, tabcontrol.SelectedIndex);
            sh.in_out_flag = 0x1;
            //发送
            UDP.send(sh, data);
            UDP_tool.waitSendSuccess(2);
            return UDP.isSendSuccess;

        }


        /// <summary>
        /// 设置相关的链接CheckBox是否可用
        /// </summary>
        void setLinkEnabled()
        {
            // Reads the channels in the OutEQ link group; with -1 as the channel argument, the
            // group comes from LinkFunction's own state. The first linked channel's CPCR is the
            // reference.
            int link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, -1);
            int[] tds = LinkFunction.getLinkTD(link);
            int ch = 0;
            int cpcr = 0;
            int len = tds.Length;
            bool flag = true;
            if (len > 0)
            {
                ch = tds[0];
                cpcr = Clipboard.getCHOutput(ch).CPCR;
            }
            // Each checkbox ckl1..ckl8 stays clickable only if its channel is CPCR-compatible with
            // the reference, using the same rule as paste. With no linked channels, flag stays
            // true and all remain clickable. IsHitTestVisible keeps a box displayed but ignores
            // clicks on it.
            for (int i = 0; i < 8; i++)
            {
                if (len > 0)
                {
                    int t = Clipboard.getCHOutput(i).CPCR;
                    flag = (cpcr == t) || (cpcr != 0 && t != 0);
                }

                switch (i)
                {
                    case 0:
                        ckl1.IsHitTestVisible = flag;
                        break;
                    case 1:
                        ckl2.IsHitTestVisible = flag;
                        break;
                    case 2:
                        ckl3.IsHitTestVisible = flag;
                        break;
                    case 3:
                        ckl4.IsHitTestVisible = flag;
                        break;
                    case 4:
                        ckl5.IsHitTestVisible = flag;
                        break;
                    case 5:
                        ckl6.IsHitTestVisible = flag;
                        break;
                    case 6:
                        ckl7.IsHitTestVisible = flag;
                        break;
                    case 7:
                        ckl8.IsHitTestVisible = flag;
                        break;
                }
            }
            

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// 标题栏相关
        /// </summary>
        public void setTitle()
        {
            // Default height is 785. Model branches below rename tabs and drop to 745 when they
            // hide the link grid.
            this.Height = 785;
            if (Uesr.IsYW2to3())
            {
                // SetResourceReference ties each header to a resource key, so the header updates
                // when that resource changes.
                ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "HF");
                ti_outputEQ2.SetResourceReference(TabItem.HeaderProperty, "MF");
                ti_outputEQ3.SetResourceReference(TabItem.HeaderProperty, "SUB");
            }
            else if (Uesr.IsHS1to3())
            {
                ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "HF");
                ti_outputEQ2.SetResourceReference(TabItem.HeaderProperty, "MF");
                ti_outputEQ3.SetResourceReference(TabItem.HeaderProperty, "SUB");
                gd_Links.Visibility = System.Windows.Visibility.Collapsed;
                SP_copy.Visibility = System.Windows.Visibility.Collapsed;
                this.Height = 745;
            }
            else if (Uesr.IsFlow("b") && quanju.Basic.OutTDNum == 2)
            {
                ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "HF");
                ti_outputEQ2.SetResourceReference(TabItem.HeaderProperty, "SUB");
                gd_Links.Visibility = System.Windows.Visibility.Collapsed;
                this.Height = 745;
            }
            else if (Uesr.IsFlow("f") || Uesr.IsFlow("g") || Uesr.IsFlow("j"))
            {
                if (quanju.Basic.OutTDNum == 1)
                {
                    ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "output");
                    SP_copy.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "SUB");
                    ti_outputEQ2.SetResourceReference(TabItem.HeaderProperty, "HF");
                }

                gd_Links.Visibility = System.Windows.Visibility.Collapsed;
                this.Height = 745;
            }
            else
            {
                ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "out1");
                ti_outputEQ2.SetResourceReference(TabItem.HeaderProperty, "out2");
                ti_outputEQ3.SetResourceReference(TabItem.HeaderProperty, "out3");
                if (Uesr.IsFlow("C") || Uesr.IsFlow("h") || Uesr.IsFlow("i") || Uesr.IsFlow("l"))
                {
                    this.gd_Links.Visibility = System.Windows.Visibility.Collapsed;
                    this.Height = 745;
                    if (Uesr.IsFlow("h"))
                    {
                        this.SP_copy.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
            if (Uesr.ISVN(117))
            {
                // Literal letters replace the resource-bound headers for this model, and T_name1
                // is shown only in this case.
                ti_outputEQ1.Header = "A";
                ti_outputEQ2.Header = "B";
                ti_outputEQ3.Header = "C";
                ti_outputEQ4.Header = "D";
            }
            else if (quanju.Basic.OutTDNum == 1)
            {
                this.Height = 730;
                ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "output");
            }
            // T_name is refreshed here because the tab-change handler only updates it when the
            // selection changes, not when headers are renamed.
            T_name.Text = ((TabItem)tabcontrol.SelectedItem).Header.ToString();
            T_name1.Text = quanju.outNames.getOutName(tabcontrol.SelectedIndex);

            T_name1.Visibility = Uesr.ISVN(117) ? Visibility.Visible : Visibility.Collapsed;
            if (!Uesr.IsWhole())
            {
                la_Type.Visibility = Visibility.Collapsed;
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // The tip text is read from the first merged dictionary, so this depends on that
            // dictionary holding the "EQ_cpcr_tip1" key.
            ResourceDictionary source = Application.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1, (string)source["EQ_cpcr_tip1"]);
        }
    }
}
