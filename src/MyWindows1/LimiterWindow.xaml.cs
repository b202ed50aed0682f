/*
 * Provides a modal window for editing the limiter settings of each output channel, with one
 * LimiterContol per tab bound to the matching ch_outN object of a QuanJu instance. On load, the
 * window sets each control's peak and RMS maximums and binds as many channels as
 * QuanJu.Basic1.OutTDNum reports. It then selects the tab requested through showLimiter and
 * adjusts tab headers, visibility and ranges for the product variant and for bridged output pairs.
 * The copy buttons fetch the selected channel's RMS or peak data, over UDP or from DemoData in
 * test mode, into QuanJu's copy fields. The paste buttons send that data to the selected channel,
 * and paste is only re-enabled on tabs whose bridge mode matches the mode at copy time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.Variable;
using 上位机控制程序1.ReceiveDatas;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// LimiterWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LimiterWindow : Window
    {
        /// <summary>
        /// One-based number of the tab to open; showLimiter sets it before the window is shown, and
        /// Window_Loaded selects tab openIndex - 1.
        /// </summary>
        public int openIndex;
        /// <summary>
        /// Serves both as the window's DataContext and as the explicit Source of every binding made
        /// in code, so the XAML and the code-behind bindings read the same object.
        /// </summary>
        private QuanJu quanju = new QuanJu();
        /// <summary>
        /// Both fields hold -1 until a copy succeeds; after that they hold the getBridgeMode value
        /// (0 or 1, or -1 on tabs past the fourth) captured when the copy was made.
        /// </summary>
        private int copyMode_RMS=-1,copyMode_peak=-1;//记录当前复制数据的模式，单声道，还是桥式 

        public LimiterWindow()
        {
            InitializeComponent();

            // Setting this before Window_Loaded lets the XAML bindings resolve against quanju as
            // soon as the window loads.
            this.DataContext = quanju;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// Binds every limiter property of LC to the member path name plus a property, for example
        /// "ch_out2.Peak_Value"; name must be a property path on QuanJu or the bindings fail to
        /// resolve.
        /// </summary>
        public void bindingLimiter(LimiterContol LC, string name)
        {

            // The numeric values are two-way with a 50 ms Delay, so WPF pushes a control change
            // back to the source only after the value has been still for 50 ms, rather than on
            // every intermediate step.
            Binding binding1 = new Binding(name + ".LoadData");
            binding1.Source = quanju;
            binding1.Mode = BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding1.Delay = 50;
            LC.SetBinding(LimiterContol.LoadDataProperty, binding1);

            Binding binding2 = new Binding(name + ".Peak_Value");
            binding2.Source = quanju;
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Delay = 50;
            LC.SetBinding(LimiterContol.PeakValueProperty, binding2);

            Binding binding3 = new Binding(name + ".Peak_KeepTime");
            binding3.Source = quanju;
            binding3.Mode = BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding3.Delay = 50;
            LC.SetBinding(LimiterContol.PeakKeeptimeProperty, binding3);

            Binding binding4 = new Binding(name + ".Peak_endTime");
            binding4.Source = quanju;
            binding4.Mode = BindingMode.TwoWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding4.Delay = 50;
          
            LC.SetBinding(LimiterContol.PeakEndtimeProperty, binding4);

            Binding binding5 = new Binding(name + ".RMS_Value");
            binding5.Source = quanju;
            binding5.Mode = BindingMode.TwoWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding5.Delay = 50;
            LC.SetBinding(LimiterContol.RMSValueProperty, binding5);

            Binding binding6 = new Binding(name + ".RMS_StartTime");
            binding6.Source = quanju;
            binding6.Mode = BindingMode.TwoWay;
            binding6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding6.Delay = 50;
            LC.SetBinding(LimiterContol.RMSStarttimeProperty, binding6);

            Binding binding7 = new Binding(name + ".RMS_endTime");
            binding7.Source = quanju;
            binding7.Mode = BindingMode.TwoWay;
            binding7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding7.Delay = 50;
            LC.SetBinding(LimiterContol.RMSEndtimeProperty, binding7);

            // The bypass and auto flags are two-way without a delay, so a toggle reaches the
            // source at once.
            Binding binding8 = new Binding(name + ".Peak_Bypass");
            binding8.Source = quanju;
            binding8.Mode = BindingMode.TwoWay;
            binding8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LC.SetBinding(LimiterContol.peak_BypassProperty, binding8);

            Binding binding9= new Binding(name + ".RMS_Bypass");
            binding9.Source = quanju;
            binding9.Mode = BindingMode.TwoWay;
            binding9.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LC.SetBinding(LimiterContol.RMS_BypassProperty, binding9);

            Binding binding9_1 = new Binding(name + ".RMS_Auto");
            binding9_1.Source = quanju;
            binding9_1.Mode = BindingMode.TwoWay;
            binding9_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LC.SetBinding(LimiterContol.RMS_isAutoProperty, binding9_1);

            // CHV and LimitdB are one-way: the control shows them but never writes them back.
            Binding binding10 = new Binding(name + ".CHV");
            binding10.Source = quanju;
            binding10.Mode = BindingMode.OneWay;
            binding10.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LC.SetBinding(LimiterContol.VProperty, binding10);

            Binding binding11 = new Binding(name + ".LimitdB");
            binding11.Source = quanju;
            binding11.Mode = BindingMode.OneWay;
            binding11.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LC.SetBinding(LimiterContol.LimitdBProperty, binding11);
           
        }

        /// <summary>
        /// Binds the control's RMSAuto_Enable to linkN.out_RMS through a contrary_bool converter,
        /// two-way, so the control and the link object follow each other.
        /// </summary>
        public void bindingRMSAuto_Enable(LimiterContol limiter, string name)
        {
            Binding binding = new Binding(name + ".out_RMS");
            binding.Source = quanju;
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Converter = new contrary_bool();
            limiter.SetBinding(LimiterContol.RMSAuto_EnableProperty, binding);
        }

      
      
        /// <summary>
        /// The order matters: maximums are set before binding, bindings come before the variant
        /// branches, and the bridge branch rebinds and re-ranges controls that bingding has already
        /// bound.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            setLimiterMax();
            
            bingding();
            
            // For example, showLimiter(3) selects index 2, the third tab.
            TC_Limiter.SelectedIndex = openIndex - 1;

            // set117WindowTitle assigns plain headers first; the variant branches below run later
            // and can replace them with resource references.
            set117WindowTitle();
            
            // For these variants, the first three tabs and controls take their text from the "HF",
            // "MF" and "SUB" resources.
            if (Uesr.IsYW2to3() || Uesr.IsHS1to3())
            {
                this.ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "HF");
                this.ti_Limiter2.SetResourceReference(HeaderedContentControl.HeaderProperty, "MF");
                this.ti_Limiter3.SetResourceReference(HeaderedContentControl.HeaderProperty, "SUB");
                this.ch1Limiter.SetResourceReference(FrameworkElement.TagProperty, "HF");
                this.ch2Limiter.SetResourceReference(FrameworkElement.TagProperty, "MF");
                this.ch3Limiter.SetResourceReference(FrameworkElement.TagProperty, "SUB");

            }
            else if(Uesr.IsFlow("g"))
            {
                // In flow "g", RMS auto is forced on for the first two channels and its checkbox
                // is hidden, so the user cannot turn it off.
                ch1Limiter.RMS_isAuto = true;
                ch2Limiter.RMS_isAuto = true;
                this.ch1Limiter.ck_RMS_Auto.Visibility = Visibility.Hidden;
                this.ch2Limiter.ck_RMS_Auto.Visibility = Visibility.Hidden;

                if (quanju.Basic.OutTDNum == 1)
                {
                    this.ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "SUB");
                    this.ti_Limiter2.SetResourceReference(HeaderedContentControl.HeaderProperty, "HF");
                    this.ch1Limiter.SetResourceReference(FrameworkElement.TagProperty, "SUB");
                    this.ch2Limiter.SetResourceReference(FrameworkElement.TagProperty, "HF");
                }



                // When OutTDNum is 1, this second check runs after the block above, so tab 1 ends
                // up referencing "output" rather than "SUB"; with any other count, tabs 1 and 2
                // get "SUB" and "HF".
                if (quanju.Basic.OutTDNum == 1)
                {
                    this.ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "output");
                    this.ch1Limiter.SetResourceReference(FrameworkElement.TagProperty, "output");
                }
                else
                {
                    this.ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "SUB");
                    this.ti_Limiter2.SetResourceReference(HeaderedContentControl.HeaderProperty, "HF");
                    this.ch1Limiter.SetResourceReference(FrameworkElement.TagProperty, "SUB");
                    this.ch2Limiter.SetResourceReference(FrameworkElement.TagProperty, "HF");
                }
                

            }
            else if (Uesr.IsFlow("h"))
            {
                if (quanju.Basic.OutTDNum == 1)
                {
                    this.ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "output");
                    this.ch1Limiter.SetResourceReference(FrameworkElement.TagProperty, "output");
                }
            } 
            else if (Uesr.IsFlow("j"))
            {
                ch1Limiter.SP_signal.Visibility = Visibility.Hidden;
                ch2Limiter.SP_signal.Visibility = Visibility.Hidden;
            }
            else if (Uesr.IsFlow("B")||Uesr.IsFlow("D")||Uesr.IsFlow("E"))
            {
                // For a bridged pair, the first channel's tab covers both outputs: its title
                // changes, its range doubles, its values are rebound through convert_Expand2, and
                // the partner tab (2 or 4) is hidden.
                if (quanju.ch_out1.bridgeOut)
                {
                    setBridgeTitle(1);
                    // The maximums are doubled from the per-channel values; for example, a
                    // peak_max of 100 becomes 200 on the bridged control.
                    ch1Limiter.setMAX(quanju.ch_out1.peak_max * 2, quanju.ch_out1.RMS_max * 2);
                    bridge_Binding(ch1Limiter, "ch_out1");
                    ti_Limiter2.Visibility = Visibility.Hidden;
                }
                if (quanju.ch_out3.bridgeOut)
                {
                    setBridgeTitle(3);
                    ch3Limiter.setMAX(quanju.ch_out3.peak_max * 2, quanju.ch_out3.RMS_max * 2);
                    bridge_Binding(ch3Limiter, "ch_out3");
                    ti_Limiter4.Visibility = Visibility.Hidden;
                }
            }
            

            // These run last so that channel-count hiding and the 118 limit display apply on top
            // of every variant branch.
            setTongdao();
            showOutputLimit();
            
        }

        /// <summary>
        /// For version 117, tabs and controls are labelled A to D with plain strings instead of
        /// resource references.
        /// </summary>
        private void set117WindowTitle() {
            if (Uesr.ISVN(117))
            {
                this.ti_Limiter1.Header = "A";
                this.ti_Limiter2.Header = "B";
                this.ti_Limiter3.Header = "C";
                this.ti_Limiter4.Header = "D";
                this.ch1Limiter.Tag = "A";
                this.ch2Limiter.Tag = "B";
                this.ch3Limiter.Tag = "C";
                this.ch4Limiter.Tag = "D";
            }
        }


        /// <summary>
        /// Retitles the first tab of a bridged pair; td is 1 for outputs 1 and 2 or 3 for outputs 3
        /// and 4, and any other value leaves the titles unchanged.
        /// </summary>
        private void setBridgeTitle(int td) {
            if (Uesr.ISVN(117))
            {
                switch (td) {
                    case 1:
                        this.ti_Limiter1.Header = "A+B";this.ch1Limiter.Tag = "A+B";
                        break;
                    case 3:
                        this.ti_Limiter3.Header = "C+D";this.ch3Limiter.Tag = "C+D";
                        break;
                }
                // The early return keeps version 117 on its literal "A+B" or "C+D" labels instead
                // of the resource-based ones below.
                return;
            }
            //以下不是117版本
            switch (td)
            {
                case 1:
                    this.ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "out1_2");
                    this.ch1Limiter.SetResourceReference(FrameworkElement.TagProperty, "out1_2");
                    break;
                case 3:
                    this.ti_Limiter3.SetResourceReference(HeaderedContentControl.HeaderProperty, "out3_4");
                    this.ch3Limiter.SetResourceReference(FrameworkElement.TagProperty, "out3_4");
                    break;
            }
        }

        /// <summary>
        /// Only the combination of flow "B" and version 118 shows the limit panel and switches all
        /// four controls to dB display.
        /// </summary>
        private void showOutputLimit() {
            if (Uesr.IsFlow("B")&&Uesr.ISVN(118)) {
                ch1Limiter.sp_limit.Visibility = Visibility.Visible;
                ch2Limiter.sp_limit.Visibility = Visibility.Visible;
                ch3Limiter.sp_limit.Visibility = Visibility.Visible;
                ch4Limiter.sp_limit.Visibility = Visibility.Visible;
                ch1Limiter.IsDispalydB(true);
                ch2Limiter.IsDispalydB(true);
                ch3Limiter.IsDispalydB(true);
                ch4Limiter.IsDispalydB(true);
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void bingding()
        {
            // Reads the count from the static QuanJu.Basic1 and binds channels 1 to 4 one by one
            // as the count allows; channels 5 to 8 are bound together. For example, a count of 3
            // binds ch1 to ch3 with link1 to link3, leaving ch4 to ch8 unbound.
            int chNum = QuanJu.Basic1.OutTDNum;
            this.bindingLimiter(this.ch1Limiter, "ch_out1");
            bindingRMSAuto_Enable(this.ch1Limiter,"link1");
            if (chNum >= 2)
            {
                this.bindingLimiter(this.ch2Limiter, "ch_out2");
                bindingRMSAuto_Enable(this.ch2Limiter, "link2");
            }
            if (chNum >= 3)
            {
                this.bindingLimiter(this.ch3Limiter, "ch_out3");
                bindingRMSAuto_Enable(this.ch3Limiter, "link3");
            }
            if (chNum >= 4)
            {
                this.bindingLimiter(this.ch4Limiter, "ch_out4");
                bindingRMSAuto_Enable(this.ch4Limiter, "link4");
            }
            // A count of 5, 6 or 7 still binds all eight channels, because there is no per-channel
            // check past four.
            if (chNum >= 5)
            {
                this.bindingLimiter(this.ch5Limiter, "ch_out5");
                this.bindingLimiter(this.ch6Limiter, "ch_out6");
                this.bindingLimiter(this.ch7Limiter, "ch_out7");
                this.bindingLimiter(this.ch8Limiter, "ch_out8");
                bindingRMSAuto_Enable(this.ch5Limiter,"link5");
                bindingRMSAuto_Enable(this.ch6Limiter, "link6");
                bindingRMSAuto_Enable(this.ch7Limiter, "link7");
                bindingRMSAuto_Enable(this.ch8Limiter, "link8");
            }

           

        }
        //设置峰值和均方值的最大值
        private void setLimiterMax()
        {
            // Sets the range of all eight controls regardless of channel count, so the controls
            // already have their limits before any binding pushes values into them.
            ch1Limiter.setMAX(quanju.ch_out1.peak_max, quanju.ch_out1.RMS_max);
            ch2Limiter.setMAX(quanju.ch_out2.peak_max, quanju.ch_out2.RMS_max);
            ch3Limiter.setMAX(quanju.ch_out3.peak_max, quanju.ch_out3.RMS_max);
            ch4Limiter.setMAX(quanju.ch_out4.peak_max, quanju.ch_out4.RMS_max);
            ch5Limiter.setMAX(quanju.ch_out5.peak_max, quanju.ch_out5.RMS_max);
            ch6Limiter.setMAX(quanju.ch_out6.peak_max, quanju.ch_out6.RMS_max);
            ch7Limiter.setMAX(quanju.ch_out7.peak_max, quanju.ch_out7.RMS_max);
            ch8Limiter.setMAX(quanju.ch_out8.peak_max, quanju.ch_out8.RMS_max);
        }

        /// <summary>
        /// 根据通道的多少，判断是否需要把某些limiter隐藏
        /// 隐藏Link栏
        /// </summary>
        private void setTongdao()
        {
            // hidden_Link runs first and sets the height to 555; when IsWhole is false,
            // hidden_Link_copy then lowers it to 500 and hides the copy grid too.
            double chNum = QuanJu.Basic1.OutTDNum;
            hidden_Link();
            if (Uesr.IsWhole() == false)
            {
                hidden_Link_copy();
            }

            // The label starts at 60 and grows as link columns collapse. For example, 2 channels
            // give 60 + 60 + 15 + 15 = 150, 1 channel gives 165, 4 channels give 120, and 8
            // channels stay at 60.
            int labelMargin = 60;
            if (chNum > 4)
            {
                this.ti_Limiter5.Visibility = Visibility.Visible;
                this.ti_Limiter6.Visibility = Visibility.Visible;
                this.ti_Limiter7.Visibility = Visibility.Visible;
                this.ti_Limiter8.Visibility = Visibility.Visible;

            }
            // gd_Links must have at least ten column definitions, because columns 6 to 9 are
            // indexed directly; with fewer than five channels, those four collapse to zero width.
            if (chNum < 5)
            {
                gd_Links.ColumnDefinitions[9].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[8].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[7].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[6].Width = new GridLength(0);
                labelMargin += 60;
            }
            if (chNum < 4)
            {
                this.ti_Limiter4.Visibility = Visibility.Hidden;
                gd_Links.ColumnDefinitions[5].Width = new GridLength(0);
                labelMargin += 15;
            }
            if (chNum < 3)
            {
                this.ti_Limiter3.Visibility = Visibility.Hidden;
                gd_Links.ColumnDefinitions[4].Width = new GridLength(0);
                labelMargin += 15;
            }
            // With one channel, even the first tab header is hidden and the window shrinks to 355
            // by 500, overriding the heights set above.
            if (chNum < 2)
            {
                this.ti_Limiter2.Visibility = Visibility.Hidden;
                this.ti_Limiter1.Visibility = Visibility.Hidden;
                gd_Links.Visibility = Visibility.Hidden;

                gd_copy.Visibility = Visibility.Hidden;

                this.Height = 500;
                this.Width = 355;
                labelMargin += 15;
            }
            this.la_link.Margin = new Thickness(labelMargin, 0, 0, 0);

        }
        
        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            // ck.Tag selects which link object to change, so every link checkbox in the XAML needs
            // a Tag from "1" to "8".
            CheckBox ck = sender as CheckBox;
            // An unmatched tag falls back to link1, because this initial value is kept when no
            // case applies.
            Lingks ling = quanju.link1;
            switch (ck.Tag.ToString()) 
            {
                case "1":
                    ling = quanju.link1;
                    break;
                case "2":
                    ling = quanju.link2;
                    break;
                case "3":
                    ling = quanju.link3;
                    break;
                case "4":
                    ling = quanju.link4;
                    break;
                case "5":
                    ling = quanju.link5;
                    break;
                case "6":
                    ling = quanju.link6;
                    break;
                case "7":
                    ling = quanju.link7;
                    break;
                case "8":
                    ling = quanju.link8;
                    break;
            }
            // out_All is cleared while isSend is false, and isSend is set back to true before
            // LinkFunction.FchooseAll is called with that link.
            ling.isSend = false;
            ling.out_All = false;
            ling.isSend = true;
            LinkFunction.FchooseAll(ling);
        }

        //峰值复制、增益复制
        private void Button_Click_1(object sender, RoutedEventArgs e) {
            // One handler serves all four buttons, dispatching on the button Name: "RMS_C" and
            // "Peak_C" copy, "RMS_P" and "Peak_P" paste.
            Button btn = sender as Button;
            switch (btn.Name) {
                case "RMS_C":
                    // When QuanJu.TestFalge is true, no UDP traffic happens: copy reads DemoData
                    // for the tab, and paste writes through RD_All. The first showTip argument is
                    // 0 after a copy and 1 after a paste.
                    if (QuanJu.TestFalge == false)
                    {
                        bool isSendSuccess=send_Copy_request(0);//先发送复制请求
                        UDP_tool.showTip(0, isSendSuccess);
                        RMS_P.IsEnabled = isSendSuccess;
                    }
                    else
                    {
                        QuanJu.RMS_Copydata = DemoData.getRMS_Struct(TC_Limiter.SelectedIndex);
                        UDP_tool.showTip(0, true);
                        RMS_P.IsEnabled = true;

                    }

                    // The mode is recorded only when paste became enabled, so a failed copy leaves
                    // the previous mode in place.
                    if(RMS_P.IsEnabled){

                        copyMode_RMS = getBridgeMode();
                    }
                    
                    
                    break;
                case "RMS_P":
                    if (QuanJu.TestFalge == false)
                    {//TestFalge不为true时，发送udp添加复制的数据
                        send_PastData(0);
                    }
                    else
                    {
                        // The selected index is cast to byte as the channel number, matching the
                        // chx value used in the UDP path.
                        RD_All.setRMS(QuanJu.RMS_Copydata, (byte)TC_Limiter.SelectedIndex);
                        UDP_tool.showTip(1, true);
                    }
                    
                    break;
                case "Peak_C":
                     if (QuanJu.TestFalge == false)
                     {
                         bool isSendSuccess = send_Copy_request(1);//发送复制的请求
                         UDP_tool.showTip(0,isSendSuccess);
                         Peak_P.IsEnabled = isSendSuccess;
                     }
                     else 
                     {
                         QuanJu.Peak_Copydata = DemoData.getPeak_Struct(TC_Limiter.SelectedIndex);
                         UDP_tool.showTip(0, true);
                         Peak_P.IsEnabled = true;
                     }

                     if (Peak_P.IsEnabled) {
                         copyMode_peak = getBridgeMode();
                     }
                     
                    break;
                case "Peak_P":

                    if (QuanJu.TestFalge == false)
                    {
                        send_PastData(1);
                    }
                    else
                    {
                        RD_All.setPeak(QuanJu.Peak_Copydata, (byte)TC_Limiter.SelectedIndex);
                        UDP_tool.showTip(1, true);
                    }
                    break;
            }
        }
        
        /// <summary>
        /// 增益或峰值-》 发送复制请求
        /// </summary>
        /// <param name="index">0：均方值 1：峰值</param>
        private bool send_Copy_request(int index) {
            // Asks the device for the selected channel's RMS data (function code 55) or peak data
            // (function code 54) and blocks until it arrives or about 2 seconds pass.
            Struct_test.structHeader DH = new Struct_test.structHeader();
            DH.chx = (byte)TC_Limiter.SelectedIndex;
            DH.Status_code = 2;
            this.IsEnabled = false;
            switch (index) { 
                case 0:
                    DH.Function_code = 55;
                    // The threshold field of the copy buffer is set to 12345 before sending; the
                    // loop below treats any change of this field as proof that a reply was stored.
                    QuanJu.RMS_Copydata.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds = 12345;
                    break;
                case 1:
                    DH.Function_code = 54;
                    QuanJu.Peak_Copydata.f_peak_Limiter_Threshold.peak_Limiter_Thresholds= 12345;
                    break;
            }
            // The request carries only the header; the payload argument is null.
            Udp.UDP.send(DH, null);

            // The loop polls every 20 ms for at most 100 rounds, about 2 seconds. If the reply's
            // threshold happens to equal 12345, it reads as a timeout.
            int sendSumTim = 0;
            do
            {
                MainWindow.Sleep(20);

                sendSumTim++;
                if (index == 0 && QuanJu.RMS_Copydata.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds != 12345)
                {
                    break;

                }
                else if (index != 0 && QuanJu.Peak_Copydata.f_peak_Limiter_Threshold.peak_Limiter_Thresholds != 12345)
                {
                    break;
                }

            } while (sendSumTim < 100);
            // The window is disabled for the whole wait so no second request or tab change can
            // start; the result is true only if the marker changed.
            this.IsEnabled = true;
            if (index == 0 && QuanJu.RMS_Copydata.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds != 12345) return true;
            if (index != 0 && QuanJu.Peak_Copydata.f_peak_Limiter_Threshold.peak_Limiter_Thresholds != 12345) return true;
            return false;
           
        }

        private bool Test_Copy(int index) {
            return false;
        }

        /// <summary>
        /// 复制数据并且发送
        /// </summary>
        /// <param name="index"></param>
        private void send_PastData(int index)
        {
            // Sends the stored RMS or peak copy to the selected channel as an output write
            // (in_out_flag 1), then shows the paste tip from UDP.isSendSuccess.
            Struct_test.structHeader DH = new Struct_test.structHeader();
            DH.chx = (byte)TC_Limiter.SelectedIndex;
            DH.in_out_flag = 1;
            switch (index)
            {
                case 0:
                    
                    DH.Function_code = 55;
                    DH.Status_code = 0;
                    // The Link value comes from LinkFunction for the target channel, so the paste
                    // carries that channel's current RMS or peak link setting.
                    DH.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutRMS, DH.chx);
                    Udp.UDP.send(DH, QuanJu.RMS_Copydata);
                    break;
                case 1:
                    DH.Function_code = 54;
                    DH.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outpeak, DH.chx);
                    Udp.UDP.send(DH,  QuanJu.Peak_Copydata);
                    break;
            }

            // waitSendSuccess(2) runs before the tip is shown, so isSendSuccess has had time to
            // reflect this send.
            Udp.UDP_tool.waitSendSuccess(2);
            Udp.UDP_tool.showTip(1,Udp.UDP.isSendSuccess);
        }

        /// <summary>
        /// Hides the link grid, the copy grid and the link label, and shortens the window to 500.
        /// </summary>
        public void hidden_Link_copy() {

            gd_Links.Visibility = Visibility.Hidden;

            gd_copy.Visibility = Visibility.Hidden;
            la_link.Visibility = Visibility.Hidden;
            this.Height = 500;
        }

        /// <summary>
        /// Hides the link grid and label but keeps the copy grid, moving it up to a top margin of
        /// 35 and setting the height to 555.
        /// </summary>
        public void hidden_Link() {

            gd_Links.Visibility = Visibility.Hidden;

            la_link.Visibility = Visibility.Hidden;

            gd_copy.Margin = new Thickness(0, 35, 0, 0);
            this.Height = 555;
        }

        /// <summary>
        /// Calling SetBinding again on the same dependency property replaces the binding made by
        /// bindingLimiter, so only Peak_Value, RMS_Value and CHV change; the other seven bindings
        /// stay as they were.
        /// </summary>
        public void bridge_Binding(LimiterContol LC, string name)
        {

            Binding binding2 = new Binding(name + ".Peak_Value");
            binding2.Source = quanju;
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Delay = 50;
            binding2.Converter = new convert_Expand2();
            LC.SetBinding(LimiterContol.PeakValueProperty, binding2);

           
            Binding binding5 = new Binding(name + ".RMS_Value");
            binding5.Source = quanju;
            binding5.Mode = BindingMode.TwoWay;
          
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding5.Delay = 50;
            binding5.Converter = new convert_Expand2();
            LC.SetBinding(LimiterContol.RMSValueProperty, binding5);
           

            Binding binding10 = new Binding(name + ".CHV");
            binding10.Source = quanju;
            binding10.Mode = BindingMode.OneWay;
            binding10.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding10.Converter = new convert_Expand2();
            LC.SetBinding(LimiterContol.VProperty, binding10);

        }


        /// <summary>
        /// td is the one-based tab to open. For the MIDARA software in flow "h", the DEQ button is
        /// shown before the window opens.
        /// </summary>
        public void showLimiter(int td) {
            openIndex = td;
            if (Uesr.IsMIDARA_Software() && Uesr.IsFlow("h")) { 
                this.bt_DEQ.Visibility = Visibility.Visible;
            }
            // ShowDialog blocks until the window closes, and openIndex must already be set here
            // because Window_Loaded reads it.
            this.ShowDialog();
        }

        private void TC_Limiter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Outside IsWhole, the copy grid is hidden, so the paste buttons are left untouched.
            if (!Uesr.IsWhole()) {
                return;
            }
           
            // Paste stays enabled only when the new tab has the same bridge mode as the copied
            // data. For example, copying on tab 0 with ch_out1 bridged records 1, and moving to
            // tab 2 with ch_out3 unbridged gives 0, which disables paste.
            if (copyMode_RMS != -1)
            {
                RMS_P.IsEnabled = copyMode_RMS == getBridgeMode();
            }
            if (copyMode_peak != -1) {
                Peak_P.IsEnabled = copyMode_peak == getBridgeMode();
            }
        }

        /// <summary>
        /// 获得当前所在的通道是桥式还是单声道模式
        /// </summary>
        private int getBridgeMode() {
            // Tabs 0 and 1 follow ch_out1.bridgeOut and tabs 2 and 3 follow ch_out3.bridgeOut,
            // returning 1 when bridged and 0 otherwise; any other tab gives -1.
            switch (TC_Limiter.SelectedIndex) { 
                case 0:
                case 1:
                    if(quanju.ch_out1.bridgeOut) return 1;
                    return 0;

                case 2:
                case 3:
                    if (quanju.ch_out3.bridgeOut) return 1;
                    return 0;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// This window closes first, and the frame window then opens the DEQ view for the same
        /// channel.
        /// </summary>
        private void bt_DEQ_Click(object sender, RoutedEventArgs e) {
            FrameWindow frame = new FrameWindow();
            this.Close();
           
            // SelectedIndex is zero-based, so 1 is added to pass the channel number; for example,
            // tab 0 opens channel 1.
            frame.ShowDEQ_MIDARA(TC_Limiter.SelectedIndex+1);
        }
    }
}
