/*
 * A settings window for the Peaklimiter controls of up to eight output channels, with link and
 * copy/paste panels. Each control's peak and RMS values, times, bypass and auto flags are two-way
 * bound to matching members of the window's own QuanJu instance. On load, the max values are set
 * first, then the bindings are made and the tab given by openIndex is selected; tabs and link
 * columns beyond the output channel count are then hidden, and headers are relabelled per Uesr
 * mode. The copy buttons send a UDP request and poll the shared QuanJu.RMS_Copydata or
 * QuanJu.Peak_Copydata until a reply changes them. The paste buttons send that buffer to the
 * selected channel, and when QuanJu.TestFalge is set, demo data replaces the network traffic.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Udp;
using 上位机控制程序1.ReceiveDatas;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// LimiterWindow44.xaml 的交互逻辑
    /// </summary>
    public partial class LimiterWindow44 : Window
    {
        /// <summary>
        /// One-based tab number: Window_Loaded selects tab openIndex-1, so the caller must set it
        /// before the window loads. Left at 0, it gives SelectedIndex -1, which selects no tab.
        /// </summary>
        public int openIndex;
        /// <summary>
        /// This one instance is both the DataContext and the explicit Source of every binding made
        /// in code, so XAML bindings and code bindings share the same data.
        /// </summary>
        QuanJu quanju=new  QuanJu();

        public LimiterWindow44()
        {
            InitializeComponent();
            this.DataContext = quanju;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;


        }
        /** * @brief 完成Peaklimiter 与Quanju 的 绑定
   * * @param plt
   */
        public void bindingLimiter(MyControls.Peaklimiter plt, string name)
        {
            // Paths are built from name: for "ch_out2" this gives "ch_out2.Peak_Value", resolved
            // on quanju. With Delay 50, a value edited in the control reaches the source only
            // after 50 ms without a further change, so a burst of edits pushes just the last
            // value.
            Binding bandPeak_Value = new Binding(name + ".Peak_Value");
            bandPeak_Value.Source = quanju;
            bandPeak_Value.Mode = BindingMode.TwoWay;
            bandPeak_Value.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bandPeak_Value.Delay = 50;
            plt.SetBinding(MyControls.Peaklimiter.PeakValueProperty, bandPeak_Value);

            Binding bandPeak_keeptime = new Binding(name + ".Peak_KeepTime");
            bandPeak_keeptime.Source = quanju;
            bandPeak_keeptime.Mode = BindingMode.TwoWay;
            bandPeak_keeptime.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bandPeak_keeptime.Delay = 50;
            plt.SetBinding(MyControls.Peaklimiter.PeakKeeptimeProperty, bandPeak_keeptime);

            Binding bandPeak_endtime = new Binding(name + ".Peak_endTime");
            bandPeak_endtime.Source = quanju;
            bandPeak_endtime.Mode = BindingMode.TwoWay;
            bandPeak_endtime.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bandPeak_endtime.Delay = 50;
            plt.SetBinding(MyControls.Peaklimiter.PeakEndtimeProperty, bandPeak_endtime);

            Binding bandRMS_Value = new Binding(name + ".RMS_Value");
            bandRMS_Value.Source = quanju;
            bandRMS_Value.Mode = BindingMode.TwoWay;
            bandRMS_Value.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bandRMS_Value.Delay = 50;
            plt.SetBinding(MyControls.Peaklimiter.RMSValueProperty, bandRMS_Value);

            Binding bandRMS_StartTime = new Binding(name + ".RMS_StartTime");
            bandRMS_StartTime.Source = quanju;
            bandRMS_StartTime.Mode = BindingMode.TwoWay;
            bandRMS_StartTime.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bandRMS_StartTime.Delay = 50;
            plt.SetBinding(MyControls.Peaklimiter.RMSStarttimeProperty, bandRMS_StartTime);

            Binding bandRMS_endTime = new Binding(name + ".RMS_endTime");
            bandRMS_endTime.Source = quanju;
            bandRMS_endTime.Mode = BindingMode.TwoWay;
            bandRMS_endTime.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bandRMS_endTime.Delay = 50;
            plt.SetBinding(MyControls.Peaklimiter.RMSEndtimeProperty, bandRMS_endTime);

            // The bypass and auto flags have no Delay, so a toggle reaches quanju at once.
            Binding bandpeak_Bypass = new Binding(name + ".Peak_Bypass");
            bandpeak_Bypass.Source = quanju;
            bandpeak_Bypass.Mode = BindingMode.TwoWay;
            bandpeak_Bypass.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            plt.SetBinding(MyControls.Peaklimiter.peak_BypassProperty, bandpeak_Bypass);

            Binding bandRMS_Bypass = new Binding(name + ".RMS_Bypass");
            bandRMS_Bypass.Source = quanju;
            bandRMS_Bypass.Mode = BindingMode.TwoWay;
            bandRMS_Bypass.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            plt.SetBinding(MyControls.Peaklimiter.RMS_BypassProperty, bandRMS_Bypass);

            Binding bandRMSisAuto = new Binding(name + ".RMS_Auto");
            bandRMSisAuto.Source = quanju;
            bandRMSisAuto.Mode = BindingMode.TwoWay;
            bandRMSisAuto.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            plt.SetBinding(MyControls.Peaklimiter.RMS_isAutoProperty, bandRMSisAuto);

            // OneWay: CHV only flows from quanju into the control and is never written back.
            Binding bandV = new Binding(name + ".CHV");
            bandV.Source = quanju;
            bandV.Mode = BindingMode.OneWay;
            bandV.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            plt.SetBinding(MyControls.Peaklimiter.VProperty, bandV);
        }
        public void bindingRMSAuto_Enable(MyControls.Peaklimiter limiter, string name)
        {
            // Binds the link object's out_RMS, not a channel member, and runs it through
            // contrary_bool in both directions, since the binding is TwoWay.
            Binding bandRMS_isAuto_Enableer = new Binding(name + ".out_RMS");
            bandRMS_isAuto_Enableer.Source = quanju;
            bandRMS_isAuto_Enableer.Mode = BindingMode.TwoWay;
            bandRMS_isAuto_Enableer.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bandRMS_isAuto_Enableer.Converter = new contrary_bool();
            limiter.SetBinding(MyControls.Peaklimiter.RMSAuto_EnableProperty, bandRMS_isAuto_Enableer);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs before bingding so each control already has its max values when the first bound
            // values arrive.
            setLimiterMax();
            bingding();  
            // For example, openIndex 3 selects the third tab, index 2.
            TC_Limiter.SelectedIndex=this.openIndex-1;
            setTongdao();

            // SetResourceReference keeps headers and tags tied to resource keys, so they follow
            // later changes to those resources. The first matching branch returns; if none
            // matches, the headers from XAML stay as they are.
            if (Uesr.IsYW2to3()||Uesr.IsHS1to3())
            {
                ti_Limiter1.SetResourceReference(TabItem.HeaderProperty, "HF");
                ti_Limiter2.SetResourceReference(TabItem.HeaderProperty, "MF");
                ti_Limiter3.SetResourceReference(TabItem.HeaderProperty, "SUB");

                ch1Limiter.SetResourceReference(MyControls.Peaklimiter.TagProperty, "HF");
                ch2Limiter.SetResourceReference(MyControls.Peaklimiter.TagProperty, "MF");
                ch3Limiter.SetResourceReference(MyControls.Peaklimiter.TagProperty, "SUB");
                return;
            }
            else if (Uesr.IsFlow("b")&& quanju.Basic.OutTDNum ==2)
            {
                ti_Limiter1.SetResourceReference(TabItem.HeaderProperty, "HF");
                ti_Limiter2.SetResourceReference(TabItem.HeaderProperty, "SUB");
                ch1Limiter.SetResourceReference(MyControls.Peaklimiter.TagProperty, "HF");
                ch2Limiter.SetResourceReference(MyControls.Peaklimiter.TagProperty, "SUB");
                return;
            }
            else if (Uesr.IsFlow("f"))
            {
                // With one output, only the first tab is relabelled; setTongdao has already
                // collapsed it.
                if (quanju.Basic.OutTDNum == 1)
                {
                    ti_Limiter1.SetResourceReference(TabItem.HeaderProperty, "output");
                    ch1Limiter.SetResourceReference(MyControls.Peaklimiter.TagProperty, "output");
                }
                else
                {
                    ti_Limiter1.SetResourceReference(TabItem.HeaderProperty, "HF");
                    ti_Limiter2.SetResourceReference(TabItem.HeaderProperty, "SUB");

                    ch1Limiter.SetResourceReference(MyControls.Peaklimiter.TagProperty, "HF");
                    ch2Limiter.SetResourceReference(MyControls.Peaklimiter.TagProperty, "SUB");
                }
            
                return;
            }
          
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this handler guarantees; with a
            // plain mouse-down, the whole window drags.
            this.DragMove();
        }

        private void bingding()
        {
            // The count decides which controls get bindings; controls above it keep only their max
            // values from setLimiterMax.
            int num = QuanJu.Basic1.OutTDNum;

                // Channel 1 is always bound, even for a count of 0 or 1.
                bindingLimiter(ch1Limiter, "ch_out1");
                bindingRMSAuto_Enable(ch1Limiter, "link1");
            if (num >= 2)
            {
                bindingLimiter(ch2Limiter, "ch_out2");
                bindingRMSAuto_Enable(ch2Limiter, "link2");
            }
            if (num >= 3)
            {
                bindingLimiter(ch3Limiter, "ch_out3");
                bindingRMSAuto_Enable(ch3Limiter, "link3");
            }
            if (num >= 4)
            {
                bindingLimiter(ch4Limiter, "ch_out4");
                bindingRMSAuto_Enable(ch4Limiter, "link4");

            }
            // Any count from 5 up binds all four of channels 5 to 8 together, so a count of 6
            // still binds ch7 and ch8.
            if (num >= 5)
            {


                bindingLimiter(ch5Limiter, "ch_out5");
                bindingLimiter(ch6Limiter, "ch_out6");
                bindingLimiter(ch7Limiter, "ch_out7");
                bindingLimiter(ch8Limiter, "ch_out8");

                bindingRMSAuto_Enable(ch5Limiter, "link5");
                bindingRMSAuto_Enable(ch6Limiter, "link6");
                bindingRMSAuto_Enable(ch7Limiter, "link7");
                bindingRMSAuto_Enable(ch8Limiter, "link8");
            }
        }
        /// <summary>
        /// 由于在MAX值中的数据与显示的数据不一致，会出现颜色突然变化的情况
        /// 所以先在此类中设置max值
        /// </summary>
        private void setLimiterMax()
        {
           
            // Sets all eight controls whatever the channel count, so hidden ones also get their
            // max values.
            ch1Limiter.setMAX(quanju.ch_out1.peak_max,quanju.ch_out1.RMS_max);
            ch2Limiter.setMAX(quanju.ch_out2.peak_max, quanju.ch_out2.RMS_max);
            ch3Limiter.setMAX(quanju.ch_out3.peak_max, quanju.ch_out3.RMS_max);
            ch4Limiter.setMAX(quanju.ch_out4.peak_max, quanju.ch_out4.RMS_max);
            ch5Limiter.setMAX(quanju.ch_out5.peak_max, quanju.ch_out5.RMS_max);
            ch6Limiter.setMAX(quanju.ch_out6.peak_max, quanju.ch_out6.RMS_max);
            ch7Limiter.setMAX(quanju.ch_out7.peak_max, quanju.ch_out7.RMS_max);
            ch8Limiter.setMAX(quanju.ch_out8.peak_max, quanju.ch_out8.RMS_max);

        }

        private void setTongdao()        
        {
            // The count is held as a double but is only compared with whole thresholds, so a count
            // of 3 passes the < 4 and < 5 tests.
            double td = QuanJu.Basic1.OutTDNum;

            // Without the Uesr whole mode, the link and copy panels are hidden first and the
            // height becomes 500; the channel tests below still run.
            if (!Uesr.IsWhole())
            {
                hidden_Link_copy();
            }
            // Starting left margin for la_link; each collapsed group of link columns adds to it.
            // For example, with 2 channels: 60, then +60 for < 5, +15 for < 4 and +15 for < 3,
            // giving 150. With 8 channels, it stays 60.
            int width = 60;
            if (td < 5)
            {
                ti_Limiter5.Visibility = Visibility.Collapsed;
                ti_Limiter6.Visibility = Visibility.Collapsed;
                ti_Limiter7.Visibility = Visibility.Collapsed;
                ti_Limiter8.Visibility = Visibility.Collapsed;
                // Columns 6 to 9 hold the links for channels 5 to 8; width 0 hides them without
                // changing the grid's other column indexes.
                gd_Links.ColumnDefinitions[9].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[8].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[7].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[6].Width = new GridLength(0);
                width += 60;
            }
            if (td < 4)
            {
                ti_Limiter4.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[5].Width = new GridLength(0);
                width += 15;
            }
            if (td < 3)
            {
                ti_Limiter3.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[4].Width = new GridLength(0);
                width += 15;
            }
            // With a single channel, even the first two tabs are collapsed, both panels are
            // hidden, and the window shrinks to 355 by 500.
            if (td < 2)
            {
                ti_Limiter2.Visibility = Visibility.Collapsed;
                ti_Limiter1.Visibility = Visibility.Collapsed;
                gd_Links.Visibility = Visibility.Collapsed;
                gd_copy.Visibility = Visibility.Collapsed;
                this.Height = 500;
                this.Width = 355;
                width += 15;
            }
            la_link.Margin = new Thickness(width, 0, 0, 0);
        }
        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            // The Tag text "1" to "8" picks the link object. Any other tag keeps the link1 preset
            // on the next line.
            CheckBox ckb = sender as CheckBox;

            Variable.Lingks link = quanju.link1;;
            switch (ckb.Tag.ToString())
            {
                case "1":
                    link = quanju.link1;
                    break;
                case "2":
                    link = quanju.link2;
                    break;
                case "3":
                    link = quanju.link3;
                    break;
                case "4":
                    link = quanju.link4;
                    break;
                case "5":
                    link = quanju.link5;
                    break;
                case "6":
                    link = quanju.link6;
                    break;
                case "7":
                    link = quanju.link7;
                    break;
                case "8":
                    link = quanju.link8;
                    break;
                default:
                    break;
            } 
            // The order matters: out_All is cleared while isSend is false, and isSend is true
            // again before LinkFunction.FchooseAll(link) runs.
            link.isSend = false;
            link.out_All = false;
            link.isSend =true;
          
            LinkFunction.FchooseAll(link);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Dispatches on the button's Name: RMS_C and Peak_C copy, and RMS_P and Peak_P paste.
            // A paste button is enabled only by a successful copy of the same kind.
            Button bt = sender as Button;

            switch (bt.Name)
            {
                case "RMS_C":
                    {
                        if (!QuanJu.TestFalge)
                        {

                            // Argument 0 selects RMS; in send_Copy_request any other value selects
                            // peak. The tip code 0 is used for copy results, and 1 for paste
                            // results.
                            bool isSucc = send_Copy_request(0);
                            UDP_tool.showTip(0, isSucc);
                            this.RMS_P.IsEnabled = isSucc;
                        }
                        else
                        {
                            // In test mode, the copy buffer is filled from DemoData for the
                            // selected tab, with no network traffic, and always counts as a
                            // success.
                            QuanJu.RMS_Copydata = DemoData.getRMS_Struct(this.TC_Limiter.SelectedIndex);
                            UDP_tool.showTip(0, true);
                            this.RMS_P.IsEnabled = true;
                        }
                        break;
                    }
                case "RMS_P":
                    {
                        if (!QuanJu.TestFalge)
                        {
                            send_PastData(0);
                        }
                        else
                        {
                            // The stored copy is applied locally to the channel whose number is
                            // the selected tab index, cast to byte.
                            RD_All.setRMS(QuanJu.RMS_Copydata, (byte)this.TC_Limiter.SelectedIndex);
                            UDP_tool.showTip(1, true);
                        }
                        break;
                    }
                case"Peak_C":
                    {
                        if (!QuanJu.TestFalge)
                        {

                            bool isSucc = send_Copy_request(1);
                            UDP_tool.showTip(0, isSucc);
                            this.Peak_P.IsEnabled = isSucc;
                        }
                        else
                        {
                            QuanJu.Peak_Copydata = DemoData.getPeak_Struct(this.TC_Limiter.SelectedIndex);
                            UDP_tool.showTip(0, true);
                            this.Peak_P.IsEnabled = true;
                        }
                        break;
                    }
                case "Peak_P":
                    {
                        if (!QuanJu.TestFalge)
                        {
                            send_PastData(1);
                        }
                        else
                        {
                            RD_All.setPeak(QuanJu.Peak_Copydata, (byte)this.TC_Limiter.SelectedIndex);
                            UDP_tool.showTip(1, true);
                        }
                        break;
                    }
                default:
                    break;

            }

        }

        /// <summary>
        /// Copies one channel's RMS (index 0) or peak (any other index) settings from the device
        /// into a shared QuanJu buffer. It writes a marker into the buffer's threshold, sends a
        /// request header with status code 2, and polls until something replaces the marker.
        /// Returns true only if the marker has been replaced when polling ends.
        /// </summary>
        private bool send_Copy_request(int index)
        {
            Struct_test.structHeader head = new Struct_test.structHeader();
            // The selected tab index is used as the channel number in the header.
            head.chx =(byte) this.TC_Limiter.SelectedIndex;
            switch (index)
            {
                case 0:
                    head.Function_code = (byte)DEVICE_WATCH_FUNCTION.DEVICE_RECEIVE_SOFT_THRESHOLD;
                    // The marker is written before UDP.send, so a reply that arrives right after
                    // the send cannot be overwritten by it.
                    QuanJu.RMS_Copydata.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds =12345;
                    break;
                default:
                    head.Function_code = (byte)DEVICE_WATCH_FUNCTION.DEVICE_RECEIVE_Peak_Limiter_Thresholds;
                    QuanJu.Peak_Copydata.f_peak_Limiter_Threshold.peak_Limiter_Thresholds = 12345;
                    break;
            }
            head.Status_code = 2;

            // The window stays disabled for the whole polling loop, so no other copy or paste can
            // start meanwhile.
            this.IsEnabled = false;
            UDP.send(head, null);
            int i = 0;
            // Waits 20 ms per pass, for at most 100 passes, about 2 seconds. It stops early once
            // the buffer's threshold no longer holds the marker.
            do
            {
                MainWindow.Sleep(20);
                i++;
                if ((index == 0 && QuanJu.RMS_Copydata.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds != 12345)
                    || (index != 0 && QuanJu.Peak_Copydata.f_peak_Limiter_Threshold.peak_Limiter_Thresholds != 12345))
                {
                    break;
                }
            } while (i < 100);

            this.IsEnabled = true;

            // The test is repeated because the loop ends the same way on success and on timeout.
            if (index == 0 && QuanJu.RMS_Copydata.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds != 12345)
            {
                return true;
            }
            else if (index != 0 && QuanJu.Peak_Copydata.f_peak_Limiter_Threshold.peak_Limiter_Thresholds != 12345)
            {
                return true;
            }
            return false;
        }

        private bool Test_Copy(int index)
        {
            
            return false;
        }
        /// <summary>
        /// Sends the stored copy buffer to the selected channel. The header has in_out_flag 1,
        /// status code 0, the function code of the chosen kind, and the link number that
        /// LinkFunction.getLinkNum gives for that channel. It then waits through
        /// UDP_tool.waitSendSuccess(2) and shows the paste tip from UDP.isSendSuccess.
        /// </summary>
        private void send_PastData(int index)
        {

            Struct_test.structHeader head = new Struct_test.structHeader();
            head.chx = (byte) this.TC_Limiter.SelectedIndex;
            head.in_out_flag = 1;
           
           head.Status_code = 0;
            switch (index)
            {
                case 0:
                    {
                        head.Function_code = (byte)DEVICE_WATCH_FUNCTION.DEVICE_RECEIVE_SOFT_THRESHOLD;
                        // The link number comes from the output RMS link group for this channel;
                        // the peak branch uses the output peak link group instead.
                        head.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutRMS, head.chx);
                        UDP.send(head, QuanJu.RMS_Copydata);
                        break;
                    }
                default:
                    {
                        head.Function_code = (byte)DEVICE_WATCH_FUNCTION.DEVICE_RECEIVE_Peak_Limiter_Thresholds;
                        head.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outpeak, head.chx);
                        UDP.send(head, QuanJu.Peak_Copydata);
                        break;
                    }
            }

            UDP_tool.waitSendSuccess(2);
            UDP_tool.showTip(1, UDP.isSendSuccess);
        }

        /// <summary>
        /// Hides the link grid, the copy grid and the link label, and sets the height to 500.
        /// setTongdao calls it outside Uesr whole mode.
        /// </summary>
        public void hidden_Link_copy()
        {
            this.gd_Links.Visibility = Visibility.Collapsed;
            this.gd_copy.Visibility = Visibility.Collapsed;
            this.la_link.Visibility = Visibility.Collapsed;
            this.Height = 500;
        }
        /// <summary>
        /// Unlike hidden_Link_copy, keeps the copy panel visible, moves it 35 up from the top, and
        /// sets the height to 555.
        /// </summary>
        public void hidden_Link()
        {
            this.gd_Links.Visibility = Visibility.Collapsed;
            this.la_link.Visibility = Visibility.Collapsed;
            this.gd_copy.Margin = new Thickness(0, 35, 0, 0);
            this.Height = 555;
        }
    }
}
