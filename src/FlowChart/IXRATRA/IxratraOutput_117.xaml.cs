/*
 * Shows up to four output channels in a flow chart and binds their delay, name and bridge state to
 * one shared QuanJu instance, which is also the DataContext. On load it reads the channel count
 * and builds the bindings. It then removes the rows and children of unused channels and disables
 * CPCR options that the device's maximum gain cannot reach. Buttons open FIR, EQ or limiter
 * dialogs for one channel, and sliders step by 0.1 above -20 and by 1 at or below it. ClosePup
 * unchecks every toggle and runs on most clicks, on mouse-down, on edge leaves and on unload. The
 * CPCR radio buttons enable the limiters and the bridge checkboxes for pairs 1-2 and 3-4, and a
 * bridge change is confirmed by a dialog before bridgeOut is written.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.MyControls1;
using System.Collections.Generic;

namespace 上位机控制程序1.FlowChart.IXRATRA
{
    /// <summary>
    ///通道显示示例
    /// </summary>
    public partial class IxratraOutput_117 : UserControl
    {
        /// <summary>
        /// Shared model: it is the DataContext and also the Source of every binding built in code,
        /// so the XAML and code bindings read and write the same object.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// AH and AW are cached by UserControl_SizeChanged and read by the edge test in
        /// UserControl_MouseLeave; both stay 0 until the first size change.
        /// </summary>
        double AH;
        double AW;

        #region 初始化
        /// <summary>
        /// 基本
        /// </summary>
        int TNums = 4;//通道数量

        public IxratraOutput_117()
        {
            InitializeComponent();
            this.DataContext = quan;
        }
        /// <summary>
        /// Unchecks the delay, gain and CPCR toggles of all four outputs; ClearPClick relies on
        /// this to keep at most one toggle checked.
        /// </summary>
        public void ClosePup()
        {
            out1_delay.IsChecked=false;
            out1_Gain.IsChecked=false;
            out2_delay.IsChecked=false;
            out2_Gain.IsChecked=false;
            out3_delay.IsChecked=false;
            out3_Gain.IsChecked=false;
            out4_delay.IsChecked=false;
            out4_Gain.IsChecked=false;

            out1_CPCR.IsChecked=false;
            out2_CPCR.IsChecked=false;
            out3_CPCR.IsChecked=false;
            out4_CPCR.IsChecked=false;
        }
        /// <summary>
        /// Dispatches on the button's Name. FIR windows get a 0-based channel TD (0-3), and the
        /// shared EQ window gets a 0-based tab and This_TONGDAO. Limiter windows get a 1-based
        /// number (1-4).
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button np = sender as Button;
            switch (np.Name)
            {
                case "input1_FIR"://输入1FIR
                    Window_FIR Win_FIR = new Window_FIR() { TD = 0 };
                    Win_FIR.ShowDialog();
                    break;
                case "out1_EQ"://输出1EQ
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 0;
                    QuanJu.outputWindow10.out_tongdao1.UserControl_Loaded(null, null);
                    // The channel index is stored before setTongdao and ShowDialog, so the modal
                    // EQ window opens with the selected channel already recorded.
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out1_limiter"://输出1 限幅器
                    LimiterWindow limiter1 = new LimiterWindow();
                    limiter1.showLimiter(1);
                    break;
                case "input2_FIR"://输入2 FIR
                    Window_FIR Win_FIR2 = new Window_FIR() { TD = 1 };
                    Win_FIR2.ShowDialog();
                    break;
                case "out2_EQ":
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out2_limiter":
                    LimiterWindow limiter2 = new LimiterWindow();
                    limiter2.showLimiter(2);
                    break;
                case "input3_FIR":
                    Window_FIR Win_FIR3 = new Window_FIR() { TD = 2 };
                    Win_FIR3.ShowDialog();
                    break;
                case "out3_EQ":
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 2;
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out3_limiter":
                    LimiterWindow limiter3 = new LimiterWindow();
                    limiter3.showLimiter(3);
                    break;
                case "input4_FIR":
                    Window_FIR Win_FIR4 = new Window_FIR() { TD = 3 };
                    Win_FIR4.ShowDialog();
                    break;
                case "out4_EQ":
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out4");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 3;
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out4_limiter":
                    LimiterWindow limiter4 = new LimiterWindow();
                    limiter4.showLimiter(4);
                    break;
            }
        }

        #region Gain控件事件
        //0~-20：0.1dB步进|-20以下：1dB 步进
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider mySlider = sender as Slider;
            double Offset = 1;
            if (mySlider.Value > -20)
                Offset = 0.1;
            else
                Offset = 1;
            // e.Delta / 120 is integer division, so a partial notch such as Delta 60 moves nothing
            // and Delta -240 moves two steps down.
            double Newvalue = mySlider.Value+(e.Delta/120)*Offset;
            if (Newvalue < mySlider.Minimum)
                Newvalue = mySlider.Minimum;
            if (Newvalue > mySlider.Maximum)
                Newvalue = mySlider.Maximum;
            mySlider.Value=Newvalue;
        }
        /// <summary>
        /// Rounds to one decimal. The assignment raises ValueChanged again, but rounding an already
        /// rounded value changes nothing, so it settles after one pass.
        /// </summary>
        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider mySlider = sender as Slider;
            mySlider.Value= Math.Round(mySlider.Value, 1);
        }
        #endregion
        #region Volume控件事件
        /// <summary>
        /// Same stepping and clamping as gain_MouseWheel, applied to the volume sliders.
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider mySlider = sender as Slider;
            double Offset = 1;
            if (mySlider.Value > -20)
                Offset = 0.1;
            else
                Offset = 1;
            double Newvalue = mySlider.Value + (e.Delta / 120) * Offset;
            if (Newvalue < mySlider.Minimum)
                Newvalue = mySlider.Minimum;
            if (Newvalue> mySlider.Maximum)
                Newvalue = mySlider.Maximum;
            mySlider.Value = Newvalue;
        }
        /// <summary>
        /// Adjusts TickFrequency to match the wheel step size, then snaps the value to one decimal
        /// when a hundredths digit is present.
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider mySlider = sender as Slider;
            if (mySlider.Value > -20)
            {
                mySlider.TickFrequency= 0.1;
                mySlider.TickFrequency = 0.1;
            }
            else
            {
                mySlider.TickFrequency=1;
                mySlider.TickFrequency = 1;
            }
            double temp = mySlider.Value;
            temp = Math.Abs(temp);
            // Isolates the hundredths digit: -3.47 gives 347 % 10 = 7 > 0, so the value is rounded
            // to -3.5. A value already at one decimal normally gives 0 and is left alone.
            temp = (temp * 100) % 10;
            if(temp>0)
            {
                mySlider.Value = Math.Round(mySlider.Value, 1);
            }
        }

        #endregion

        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
        }
        /// <summary>
        /// Trims the layout to TNums channels. The ifs are not chained with else, so TNums = 1 runs
        /// all three blocks and removes channels 4, 3 and 2 in that order.
        /// </summary>
        public void TongDaoShow()
        {
            int n = TNums-1;
            // Removes rows from the front of both grids until out_flow has TNums rows. For
            // example, 4 rows with TNums = 2 runs i = 3 and i = 2, removing two rows from each. On
            // a repeated load the loop runs zero times.
            for (int i = out_flow.RowDefinitions.Count-1; i >=n+1; i--)
            {
                out_flow.RowDefinitions.RemoveAt(0);
                grid_arrow1.RowDefinitions.RemoveAt(0);
            }
            if (n+1 <= 3)
            {
                // The Children.Count guards stop a second Loaded event from removing again.
                // Because index-based removal in grid_arrow1 goes from 3 down to 1, earlier
                // indices stay valid.
                if (out_flow.Children.Count > 3)
                {

                    inLable_SP.Children.Remove(border_in4);
                    outLable_SP.Children.Remove(bt_out4);
                    out_flow.Children.Remove(flow_SP4);
                    grid_arrow1.Children.RemoveAt(3);
                }
            }
            if (n+1 <= 2)
            {
                if (out_flow.Children.Count > 2)
                {

                    inLable_SP.Children.Remove(border_in3);
                    outLable_SP.Children.Remove(bt_out3);
                    out_flow.Children.Remove(flow_SP3);
                    grid_arrow1.Children.RemoveAt(2);
                    bridge_SP.Children.Remove(bridge34);
                }
            }
            if (n+1 <= 1)
            {
                if (out_flow.Children.Count > 1)
                {
                    grid_arrow1.Children.RemoveAt(1);

                    inLable_SP.Children.Remove(border_in2);
                    outLable_SP.Children.Remove(bt_out2);
                    out_flow.Children.Remove(flow_SP2);
                    // With a single channel there is nothing to bridge or link, so the bridge
                    // panel, outline and link checkbox are hidden.
                    bridge_SP.Visibility=Visibility.Collapsed;
                    outline1.Visibility = Visibility.Collapsed;
                    CB_showLink.Visibility = Visibility.Collapsed;
                }
            }

            // Gain thresholds: MaxGain <= 39 disables the third CPCR option on all outputs, and
            // MaxGain < 37 also disables the second. For example, 38 disables only RB3, while 36
            // disables both. Nothing here re-enables them.
            double maxg = quan.Basic.MaxGain;
            if (maxg<=39)
            {
                cpcr1_RB3.IsEnabled=false;
                cpcr2_RB3.IsEnabled=false;
                cpcr3_RB3.IsEnabled=false;
                cpcr4_RB3.IsEnabled=false;
            }
            if(maxg<37)
            {
                cpcr1_RB2.IsEnabled=false;
                cpcr2_RB2.IsEnabled=false;
                cpcr3_RB2.IsEnabled=false;
                cpcr4_RB2.IsEnabled=false;
            }
        }

        #endregion

        #region 绑定
        /// <summary>
        /// Builds code-side bindings against quan; it runs on every Loaded event, and each
        /// SetBinding replaces the earlier binding on that property.
        /// </summary>
        private void Bindings()
        {
            Binding delay1 = new Binding("ch_out1.DelayOut");
            delay1.Source=quan;
            delay1.Mode=BindingMode.TwoWay;
            delay1.UpdateSourceTrigger=UpdateSourceTrigger.PropertyChanged;
            // Delay = 50 makes a two-way delay edit reach the source only once the control has
            // stopped changing for 50 ms, so a fast drag is not pushed on every step.
            delay1.Delay=50;
            out1_delayControl.SetBinding(DelayControl.delayProperty, delay1);
            Binding delay2 = new Binding("ch_out2.DelayOut");
            delay2.Source=quan;
            delay2.Mode=BindingMode.TwoWay;
            delay2.UpdateSourceTrigger=UpdateSourceTrigger.PropertyChanged;
            delay2.Delay=50;
            out2_delayControl.SetBinding(DelayControl.delayProperty, delay2);
            Binding delay3 = new Binding("ch_out3.DelayOut");
            delay3.Source=quan;
            delay3.Mode=BindingMode.TwoWay;
            delay3.UpdateSourceTrigger=UpdateSourceTrigger.PropertyChanged;
            delay3.Delay=50;
            out3_delayControl.SetBinding(DelayControl.delayProperty, delay3);
            Binding delay4 = new Binding("ch_out4.DelayOut");
            delay4.Source=quan;
            delay4.Mode=BindingMode.TwoWay;
            delay4.UpdateSourceTrigger=UpdateSourceTrigger.PropertyChanged;
            delay4.Delay=50;
            out4_delayControl.SetBinding(DelayControl.delayProperty, delay4);
            Binding bridge1 = new Binding("ch_out1.bridgeOut");
            bridge1.Source=quan;
            bridge1.Mode=BindingMode.OneWay;
            bridge1.Converter=new contrary_bool();
            // Output 2's panel IsEnabled follows ch_out1.bridgeOut through the contrary_bool
            // converter; output 4's panel follows ch_out3 the same way.
            flow_SP2.SetBinding(IsEnabledProperty, bridge1);
            Binding bridge2 = new Binding("ch_out3.bridgeOut");
            bridge2.Source=quan;
            bridge2.Mode=BindingMode.OneWay;
            bridge2.Converter=new contrary_bool();
            flow_SP4.SetBinding(IsEnabledProperty, bridge2);


            Binding out1Names = new Binding("outNames.Name1");
            out1Names.Source=quan;
            out1Names.Mode=BindingMode.OneWay;
            bt_out1.SetBinding(ContentProperty, out1Names);
            Binding out2Names = new Binding("outNames.Name2");
            out2Names.Source=quan;
            out2Names.Mode=BindingMode.OneWay;
            bt_out2.SetBinding(ContentProperty, out2Names);
            Binding out3Names = new Binding("outNames.Name3");
            out3Names.Source=quan;
            out3Names.Mode=BindingMode.OneWay;
            bt_out3.SetBinding(ContentProperty, out3Names);
            Binding out4Names = new Binding("outNames.Name4");
            out4Names.Source=quan;
            out4Names.Mode=BindingMode.OneWay;
            bt_out4.SetBinding(ContentProperty, out4Names);
        }

        #endregion

        /// <summary>
        /// Any mouse-down on the control clears the toggles.
        /// </summary>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point point = e.GetPosition(this as UIElement);
            // Toggles are cleared only when the pointer exits through an edge band: X < 10, within
            // 20 of the right edge, Y < 40, or within 20 of the bottom. With AW = 800, X >= 780
            // counts. Before any SizeChanged, AW and AH are 0, so almost every leave clears.
            if (point.X < 10 || point.X >= AW-20 || point.Y < 40 || point.Y >=AH-20)
            {
                ClosePup();
            }
        }

        /// <summary>
        /// Order matters: TNums must be read before TongDaoShow trims the layout, and LoadDevice_G
        /// runs after Bindings and the trimming.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The link checkbox starts checked when any output-mute link exists. It is hidden
            // unless Uesr.ISVN(118) holds, and TongDaoShow also hides it for one channel.
            CB_showLink.IsChecked= LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outmute, 0)>0;
            if(!Uesr.ISVN(118))
            {
                CB_showLink.Visibility=Visibility.Collapsed;
            }
            TNums = quan.Basic.OutTDNum;
            Bindings();
            TongDaoShow();
            LoadDevice_G();
            LoadSoftwareSet();
        }

        /// <summary>
        /// For the "G" flow, raises all four delay limits to 2000; otherwise each control keeps its
        /// own Max.
        /// </summary>
        private void LoadDevice_G()
        {
            if (!Uesr.IsFlow("G"))
                return;
            out1_delayControl.Max = 2000;
            out2_delayControl.Max = 2000;
            out3_delayControl.Max = 2000;
            out4_delayControl.Max = 2000;
        }

        private void LoadSoftwareSet()
        {
        }
        #region

        #region
        /// <summary>
        /// Clears the toggles when the control leaves the visual tree.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        /// <summary>
        /// Records the clicked checkbox's new state, clears every toggle, then restores that one,
        /// which makes the toggles mutually exclusive.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            bool isClick = cb.IsChecked.Value;
            ClosePup();
            cb.IsChecked= isClick;
        }
        #endregion

        #region CPCR
        /// <summary>
        /// Dispatches on Name, so only the RB1 buttons act here; any other radio button just clears
        /// the toggles. RB1 enables its limiter and enables the pair's bridge only when the partner
        /// output's RB1 is also checked.
        /// </summary>
        private void out_CPCR_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            switch (rb.Name)
            {
                case "cpcr1_RB1":
                    out1_limiter.IsEnabled=true;
                    if ((bool)cpcr2_RB1.IsChecked)
                        bridge12.IsEnabled=true;
                    // Binding_IsEnabled1 then replaces the local IsEnabled = true with a binding
                    // to myRankS, so the final state follows the model.
                    Binding_IsEnabled1(0);
                    break;
                case "cpcr2_RB1":
                    out2_limiter.IsEnabled=true;
                    if ((bool)cpcr1_RB1.IsChecked)
                        bridge12.IsEnabled=true;
                    Binding_IsEnabled1(1);
                    break;
                case "cpcr3_RB1":
                    out3_limiter.IsEnabled=true;
                    if ((bool)cpcr4_RB1.IsChecked)
                        bridge34.IsEnabled=true;
                    Binding_IsEnabled1(2);
                    break;
                case "cpcr4_RB1":
                    out4_limiter.IsEnabled=true;
                    if ((bool)cpcr3_RB1.IsChecked)
                        bridge34.IsEnabled=true;
                    Binding_IsEnabled1(3);
                    break;
            }
            ClosePup();
        }
        /// <summary>
        /// Dispatches on Tag rather than Name, so every radio button tagged cpcr1 to cpcr4 lands
        /// here. It disables that limiter and unchecks and disables the pair's bridge. These local
        /// values replace any bindings set earlier.
        /// </summary>
        private void out_CPCR_Unchecked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            switch (rb.Tag.ToString())
            {
                case "cpcr1":
                    out1_limiter.IsEnabled=false;
                    bridge12.IsChecked=false;
                    bridge12.IsEnabled=false;
                    break;
                case "cpcr2":
                    out2_limiter.IsEnabled=false;
                    bridge12.IsChecked=false;
                    bridge12.IsEnabled=false;
                    break;
                case "cpcr3":
                    out3_limiter.IsEnabled=false;
                    bridge34.IsChecked=false;
                    bridge34.IsEnabled=false;
                    break;
                case "cpcr4":
                    out4_limiter.IsEnabled=false;
                    bridge34.IsChecked=false;
                    bridge34.IsEnabled=false;
                    break;
            }
            // Under TestFalge the unchecked bridge state is written to the model for both pairs.
            // Without it the model keeps its value, and the rebinding below can show the bridge as
            // checked again.
            if (QuanJu.TestFalge)
            {
                quan.ch_out1.bridgeOut= (bool)bridge12.IsChecked;
                quan.ch_out3.bridgeOut= (bool)bridge34.IsChecked;
            }
            // Restores the one-way checkbox bindings that the local IsChecked assignments above
            // removed.
            set_Bridge(bridge12);
            set_Bridge(bridge34);
            ClosePup();
        }

        /// <summary>
        /// Creates fresh one-way bindings for channel num (0-3): the limiter always follows
        /// myRankS.out_limiter, and the pair's bridge follows myRankS.out_bridge only when the
        /// partner's RB1 is checked.
        /// </summary>
        private void Binding_IsEnabled1(int num)
        {
            Binding Binding1 = new Binding("myRankS.out_limiter");
            Binding1.Source=quan;
            Binding1.Mode=BindingMode.OneWay;
            Binding1.UpdateSourceTrigger=UpdateSourceTrigger.PropertyChanged;
            Binding Binding2 = new Binding("myRankS.out_bridge");
            Binding2.Source=quan;
            Binding2.Mode=BindingMode.OneWay;
            Binding2.UpdateSourceTrigger=UpdateSourceTrigger.PropertyChanged;
            switch (num)
            {
                case 0:
                    out1_limiter.SetBinding(IsEnabledProperty, Binding1);
                    if ((bool)cpcr2_RB1.IsChecked)
                        bridge12.SetBinding(IsEnabledProperty, Binding2);
                    break;
                case 1:
                    out2_limiter.SetBinding(IsEnabledProperty, Binding1);
                    if ((bool)cpcr1_RB1.IsChecked)
                        bridge12.SetBinding(IsEnabledProperty, Binding2);
                    break;
                case 2:
                    out3_limiter.SetBinding(IsEnabledProperty, Binding1);
                    if ((bool)cpcr4_RB1.IsChecked)
                        bridge34.SetBinding(IsEnabledProperty, Binding2);
                    break;
                case 3:
                    out4_limiter.SetBinding(IsEnabledProperty, Binding1);
                    if ((bool)cpcr3_RB1.IsChecked)
                        bridge34.SetBinding(IsEnabledProperty, Binding2);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Caches the actual size for the edge test in UserControl_MouseLeave.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = ActualHeight;
            AW = ActualWidth;
        }

        /// <summary>
        /// By this point the click has already toggled the box, and the tip is chosen from the new
        /// state. For example, an unchecked box is clicked: the state becomes checked and the
        /// bridge tip is chosen. It is reverted to unchecked while the dialog shows, then set to
        /// checked again and written to ch_out1.bridgeOut only on confirm. On cancel it stays
        /// unchecked.
        /// </summary>
        private void bridge_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // Assumes the first merged resource dictionary holds the tip strings.
            ResourceDictionary MLF = Application.Current.Resources.MergedDictionaries[0];
            string message = "";
            if ((bool)cb.IsChecked)
                message = (string)MLF["tip_switch_Bridge"];
            else
                message = (string)MLF["tip_switch_Stereo"];
            cb.IsChecked=!cb.IsChecked;
            bool bt = MainWindow.Show_isokWindow(message);
            if (bt)
            {
                cb.IsChecked=!cb.IsChecked;
                switch (cb.Name)
                {
                    case "bridge12":
                        quan.ch_out1.bridgeOut=(bool)cb.IsChecked;
                        break;
                    case "bridge34":
                        quan.ch_out3.bridgeOut=(bool)cb.IsChecked;
                        break;
                }
            }
            // The local IsChecked assignments removed the one-way binding, so it is rebuilt here
            // whether or not the change was confirmed, and the box then mirrors the model.
            set_Bridge(cb);
        }
        /// <summary>
        /// Binds bridge12 to ch_out1.bridgeOut and bridge34 to ch_out3.bridgeOut, one-way. Any
        /// other checkbox name is ignored, and SetBinding replaces local IsChecked values.
        /// </summary>
        public void set_Bridge(CheckBox ck)
        {
            Binding bd = null;
            switch (ck.Name)
            {
                case "bridge12":
                    bd = new Binding("ch_out1.bridgeOut");
                    bd.Source=quan;
                    break;
                case "bridge34":
                    bd = new Binding("ch_out3.bridgeOut");
                    bd.Source=quan;
                    break;
            }
            if (bd != null)
            {
                bd.Mode=BindingMode.OneWay;
                bd.UpdateSourceTrigger=UpdateSourceTrigger.PropertyChanged;
                ck.SetBinding(CheckBox.IsCheckedProperty, bd);
            }
        }






        /// <summary>
        /// Only clears the toggles.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        /// <summary>
        /// Clears the toggles, then shows the CPCR help text taken from the first merged resource
        /// dictionary.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ClosePup();
            ResourceDictionary MLF = Application.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1, (string)MLF["OEQ_cpcr_tip"]);
        }
        private void InputDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
            FlowChartTool.InputClick();
            // Marking the event handled stops it bubbling to outer handlers after the input click
            // is handled.
            e.Handled= true;
        }
        /// <summary>
        /// Asks for confirmation only when linking is being turned on. On cancel the checkbox is
        /// reverted and setLinkAll_OutMute is not called. Turning linking off is applied
        /// immediately.
        /// </summary>
        private void Link_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            bool isClick = (bool)cb.IsChecked;
            if (isClick&&!MainWindow.Show_isokWindow((string)FindResource("tip_LinkAll_mute")))
            {
                cb.IsChecked=!isClick;
                return;
            }
            LinkFunction.setLinkAll_OutMute(isClick);
        }
        #endregion
    }
}
