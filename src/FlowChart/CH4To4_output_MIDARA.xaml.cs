/*
 * Drives a four-output-channel flow-chart panel whose channel rows, bindings and pop-up toggles
 * are adjusted to the device's channel count and gain limit. Loaded reads the channel count, wires
 * the delay, bridge and channel-name bindings to the shared QuanJu instance, and then trims the
 * unused rows and elements. Button clicks open FIR, EQ and limiter dialogs for a channel chosen by
 * the button's name. CPCR radio buttons and the bridge check boxes enable and disable the limiter
 * buttons and bridge pairs, and set_Bridge restores their one-way bindings after any local change.
 * Most handlers first call ClosePup so that only one pop-up toggle stays open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyControls1;
using System.Windows.Threading;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// CH4To4_output_MIDARA.xaml 的交互逻辑
    /// </summary>
    public partial class CH4To4_output_MIDARA : UserControl
    {
        /// <summary>
        /// Field initializers run before this body, so quan already exists when it becomes the
        /// DataContext for the XAML bindings.
        /// </summary>
        public CH4To4_output_MIDARA()
        {
            InitializeComponent();
            DataContext = quan;
        }

        /// <summary>总属性类</summary>
        QuanJu quan = new QuanJu();

        /// <summary>
        /// Cached ActualHeight and ActualWidth, updated in UserControl_SizeChanged and read by
        /// UserControl_MouseLeave; both stay 0 until the first size change.
        /// </summary>
        private double AH;
        private double AW;

        /// <summary>
        /// 要显示通道数
        /// </summary>
        int TNums = 4;

        /// <summary>
        /// 关闭弹出菜单
        /// </summary>
        public void ClosePup()
        {

            // Unchecks every delay, gain and CPCR toggle of all four channels, including those of
            // channels that TongDaoShow has already removed from the tree.
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;
            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;
            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
            out4_delay.IsChecked = false;
            out4_Gain.IsChecked = false;
            out1_CPCR.IsChecked = false;
            out2_CPCR.IsChecked = false;
            out3_CPCR.IsChecked = false;
            out4_CPCR.IsChecked = false;
        }

        #region FIR EQ tongdao etc....Click event handle

        /// <summary>FIR EQ 通道 Limiter BarGraph 按钮事件</summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            // Pop-ups are closed before any dialog opens, so none stays checked behind a modal
            // window.
            ClosePup();
            Button b = sender as Button;
            LimiterWindow44 lp = new LimiterWindow44();



            // The clicked button's x:Name selects both the action and the channel; a name not
            // listed here does nothing.
            switch (b.Name)
            {
                case "input1_FIR":
                    // FIR windows take a zero-based channel index in TD, so input1 maps to 0 and
                    // input4 maps to 3.
                    new Window_FIR() { TD = 0 }.ShowDialog();
                    break;

                case "out1_EQ":
                    // The EQ cases share one output window held by QuanJu: set its title resource,
                    // select the channel's tab, reload that tab's control, then store the
                    // zero-based channel in This_TONGDAO before setTongdao and ShowDialog.
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.outputWindow.out_tongdao1.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;

                case "out1_peak":
                    // Limiter windows use a one-based openIndex (out1 gives 1), unlike the
                    // zero-based TD and This_TONGDAO used above.
                    lp.openIndex = 1;
                    lp.ShowDialog();
                    break;

                case "out1_RMS":
                    lp.openIndex = 1;
                    lp.ShowDialog();
                    break;

                case "input2_FIR":
                    new Window_FIR() { TD = 1 }.ShowDialog();
                    break;


                case "out2_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.outputWindow.out_tongdao2.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;

                case "out2_peak":
                    lp.openIndex = 2;
                    lp.ShowDialog();
                    break;

                case "out2_RMS":
                    lp.openIndex = 2;
                    lp.ShowDialog();
                    break;

                case "input3_FIR":
                    new Window_FIR() { TD = 2 }.ShowDialog();
                    break;
                case "out3_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.outputWindow.out_tongdao3.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;

                case "out3_peak":
                    lp.openIndex = 3;
                    lp.ShowDialog();
                    break;

                case "out3_RMS":
                    lp.openIndex = 3;
                    lp.ShowDialog();
                    break;

                case "input4_FIR":
                    new Window_FIR() { TD = 3 }.ShowDialog();
                    break;
                case "out4_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out4");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.outputWindow.out_tongdao4.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;

                case "out4_peak":
                    lp.openIndex = 4;
                    lp.ShowDialog();
                    break;

                case "out4_RMS":
                    lp.openIndex = 4;
                    lp.ShowDialog();
                    break;
                default:
                    break;
            }
        }

        /// <summary>Gain滑块鼠标滚轮</summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The wheel step depends on the current value: above -20 each 120-unit notch moves
            // 0.1, otherwise 1. For example, at -10 one notch up gives -9.9, and at -30 it gives
            // -29.
            Slider s = sender as Slider;
            double temp = 1;
            if (s.Value > -20)
            {
                temp = 0.1;
            }
            else
            {
                temp = 1;
            }
            double num = s.Value + e.Delta / 120 * temp;
            // The result is clamped to the slider's own Minimum and Maximum before it is assigned.
            if (num < s.Minimum)
            {
                num = s.Minimum;
            }
            if (num > s.Maximum)
            {
                num = s.Maximum;
            }
            s.Value = num;
        }

        /// <summary>Gain滑块数值更改</summary>
        private void gain_ValueChanged(object sender,
            RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            // Assigning the rounded value raises ValueChanged again, but rounding an already
            // one-decimal value gives the same number, so the re-entry ends there.
            s.Value = Math.Round(s.Value, 1);
           
        }

        /// <summary>volume滑块鼠标滚轮</summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same stepping and clamping as gain_MouseWheel: 0.1 per notch above -20 and 1 per
            // notch at or below it.
            Slider s = sender as Slider;
            double temp = 1;
            if (s.Value > -20)
            {
                temp = 0.1;
            }
            else
            {
                temp = 1;
            }
            double num = s.Value + e.Delta / 120 * temp;

            
            if (num < s.Minimum)
            {
                num = s.Minimum;
            }
            if (num > s.Maximum)
            {
                num = s.Maximum;
            }
            s.Value = num;
        }

        /// <summary>volume滑块数值更改</summary>
        private void volume_ValueChanged(object sender,
            RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            // The tick spacing follows the same -20 boundary as the wheel step, fine above it and
            // coarse below it.
            if (s.Value > -20)
            {
                s.TickFrequency = 0.1;
                s.TickFrequency = 0.1;
            }
            else
            {
                s.TickFrequency = 1;
                s.TickFrequency = 1;
            }
            // Checks the hundredths digit: for -3.27 the expression 327 % 10 is nonzero, so the
            // value is rounded to -3.3. Values whose remainder is zero are left as they are.
            double temp = s.Value;
            temp = Math.Abs(temp);
            temp = temp * 100 % 10;
            if (temp > 0)
            {
                s.Value = Math.Round(s.Value, 1);
            }
        }

        private void delay_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Pressing the key named Return in a delay field closes every pop-up toggle.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        #endregion

        #region 方法

        /// <summary>根据通道数显示通道</summary>
        public void TongDaoShow()
        {
            int n = TNums;
            // Counts i down from the last row index to n and removes the first row definition each
            // time, so Count minus n rows go. For example, 4 rows and n = 2 run i = 3 and 2,
            // leaving 2 rows in each of the five grids.
            for (int i = out1_Ani.RowDefinitions.Count - 1; i >= n; i--)
            {
                out_c.RowDefinitions.RemoveAt(0);
                input_c.RowDefinitions.RemoveAt(0);
                out1_Ani.RowDefinitions.RemoveAt(0);
                grid_arrow.RowDefinitions.RemoveAt(0);
                grid_arrow1.RowDefinitions.RemoveAt(0);
            }

            // The blocks cascade from the highest channel down, and the Count checks keep a second
            // call from removing elements again. Removing index 3 before index 2 matters because
            // RemoveAt shifts the later children.
            if (n <= 3 && grid_arrow.Children.Count > 3)
            {
                input_c.Children.Remove(border_in4);
                out_c.Children.Remove(bt_out4);
                out1_Ani.Children.Remove(out4_grid);
                grid_arrow1.Children.RemoveAt(3);
                grid_arrow.Children.RemoveAt(3);
            }
            // Dropping channel 3 also drops the 3/4 bridge and the first row of outM_grid.
            if (n <= 2 && grid_arrow.Children.Count > 2)
            {
                input_c.Children.Remove(border_in3);
                out_c.Children.Remove(bt_out3);
                out1_Ani.Children.Remove(out3_grid);
                grid_arrow.Children.RemoveAt(2);
                grid_arrow1.Children.RemoveAt(2);
                outM_grid.RowDefinitions.RemoveAt(0);
                outM_grid.Children.Remove(bridge34);
            }
            // With a single channel, tongdao1 also collapses the middle bridge column.
            if (n <= 1 && grid_arrow.Children.Count > 1)
            {
                grid_arrow1.Children.RemoveAt(1);
                input_c.Children.Remove(border_in2);
                out_c.Children.Remove(bt_out2);
                out1_Ani.Children.Remove(out2_grid);
                grid_arrow.Children.RemoveAt(1);
                tongdao1();
            }

            // MaxGain sets the highest CPCR choice allowed: a maximum of 39 or less disables RB3
            // on all channels, and below 37 RB2 as well. For example, 38 disables only RB3.
            double gmax = quan.Basic.MaxGain;
            if (gmax <= 39)
            {
                cpcr1_RB3.IsEnabled = false;
                cpcr2_RB3.IsEnabled = false;
                cpcr3_RB3.IsEnabled = false;
                cpcr4_RB3.IsEnabled = false;
            }
            if (gmax < 37)
            {
                cpcr1_RB2.IsEnabled = false;
                cpcr2_RB2.IsEnabled = false;
                cpcr3_RB2.IsEnabled = false;
                cpcr4_RB2.IsEnabled = false;
            }
        }

        /// <summary>只有1个输出通道</summary>
        public void tongdao1()
        {

            // Sets the middle column of grid_out and column 8 of out1_grid to zero width and
            // removes outM_grid, so the one-channel layout shows no bridge area.
            grid_out.ColumnDefinitions[2].Width = new GridLength(0);
            grid_out.Children.Remove(outM_grid);
            out1_grid.ColumnDefinitions[8].Width = new GridLength(0);
        }

        /// <summary>各通道属性绑定</summary>
        private void Bindings()
        {
            // Delay controls bind two-way to each channel's DelayOut and push changes as they
            // happen, but the binding waits 50 ms after the last change before writing to the
            // source.
            Binding outdelay1 = new Binding("ch_out1.DelayOut") { Source = quan };
            outdelay1.Mode = BindingMode.TwoWay;
            outdelay1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            outdelay1.Delay = 50;
            out1_delayControl.SetBinding(DelayControl.delayProperty, outdelay1);

            Binding outdelay2 = new Binding("ch_out2.DelayOut") { Source = quan };
            outdelay2.Mode = BindingMode.TwoWay;
            outdelay2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            outdelay2.Delay = 50;
            out2_delayControl.SetBinding(DelayControl.delayProperty, outdelay2);

            Binding outdelay3 = new Binding("ch_out3.DelayOut") { Source = quan };
            outdelay3.Mode = BindingMode.TwoWay;
            outdelay3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            outdelay3.Delay = 50;
            out3_delayControl.SetBinding(DelayControl.delayProperty, outdelay3);

            Binding outdelay4 = new Binding("ch_out4.DelayOut") { Source = quan };
            outdelay4.Mode = BindingMode.TwoWay;
            outdelay4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            outdelay4.Delay = 50;
            out4_delayControl.SetBinding(DelayControl.delayProperty, outdelay4);

            //--------------------------------------------------

            Binding bridge1 = new Binding("ch_out1.bridgeOut") { Source = quan };
            // Inverted through contrary_bool, so when channel 1 is bridged the channel 2 row is
            // disabled, and the same holds for channels 3 and 4.
            bridge1.Mode = BindingMode.OneWay;
            bridge1.Converter = new contrary_bool();//取反
            out2_grid.SetBinding(UIElement.IsEnabledProperty,
                bridge1);

            Binding bridge2 = new Binding("ch_out3.bridgeOut") { Source = quan };
            bridge2.Mode = BindingMode.OneWay;
            bridge2.Converter = new contrary_bool();//取反
            out4_grid.SetBinding(UIElement.IsEnabledProperty,
                bridge2);
            //----输出通道名---
            Binding name1 = new Binding("outNames.Name1") { Source = quan };
            // Channel buttons show the names from outNames and only read them.
            name1.Mode = BindingMode.OneWay;
            bt_out1.SetBinding(ContentControl.ContentProperty, name1);
            Binding name2 = new Binding("outNames.Name2") { Source = quan };
            name2.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(ContentControl.ContentProperty, name2);
            Binding name3 = new Binding("outNames.Name3") { Source = quan };
            name3.Mode = BindingMode.OneWay;
            bt_out3.SetBinding(ContentControl.ContentProperty, name3);
            Binding name4 = new Binding("outNames.Name4") { Source = quan };
            name4.Mode = BindingMode.OneWay;
            bt_out4.SetBinding(ContentControl.ContentProperty, name4);
            // The limiter-only layout is applied after the bindings are in place.
            setOnlyLimiterButton();
        }

        /// <summary>在输出通道中移除Bargraph模块</summary>
        private void setOnlyLimiterButton()
        {
            // Column 5 of every channel row is set to zero width, and the peak buttons are
            // relabelled with the Limiter resource.
            out1_grid.ColumnDefinitions[5].Width = new GridLength(0);
            out2_grid.ColumnDefinitions[5].Width = new GridLength(0);
            out3_grid.ColumnDefinitions[5].Width = new GridLength(0);
            out4_grid.ColumnDefinitions[5].Width = new GridLength(0);

            //修改名称
            out1_peak.SetResourceReference(Button.ContentProperty, "Limiter");
            out2_peak.SetResourceReference(Button.ContentProperty, "Limiter");
            out3_peak.SetResourceReference(Button.ContentProperty, "Limiter");
            out4_peak.SetResourceReference(Button.ContentProperty, "Limiter");
        }
        #endregion 方法

        #region Usercontrol事件

        // 点击UserControl 关闭弹出窗体
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking anywhere on the panel closes all pop-up toggles.
            ClosePup();
        }

        //鼠标离开窗体边缘 关闭弹出窗体
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Closes pop-ups only when the pointer leaves within 10 px of the left, 40 px of the
            // top or 20 px of the right or bottom edge. Before the first SizeChanged, AW and AH
            // are 0, so the right and bottom tests hold for any leave.
            System.Windows.Point p = e.GetPosition(this);
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }


        }

        /// <summary>加载</summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            #region 初始化设置参数
            // The channel count must be read before TongDaoShow runs. The bindings are set while
            // all four channel rows are still in the tree.
            TNums = quan.Basic.OutTDNum;
            Bindings();
            TongDaoShow();
            #endregion
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Leaving the visual tree also clears the pop-up toggles.
            ClosePup();
        }

        #endregion UserControl事件

        #region Popup

        /// <summary>输出通道复选按钮grid背景色（弹出窗口隐藏时，对应复选按钮清空
        /// 弹出窗口显示时，保持弹出窗口相应的复选按钮为选中状态）</summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // Saves the clicked box's state because ClosePup unchecks all toggles, then puts that
            // state back, so the clicked pop-up alone stays as the user set it.
            CheckBox c = sender as CheckBox;
            bool checkbox = c.IsChecked.Value;
            ClosePup();
            c.IsChecked = checkbox;

        }
        #endregion popup

        #region CPCR Click

        private void out_CPCR_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Dispatches on x:Name, while the Unchecked handler dispatches on Tag.
            switch (rb.Name)
            {
                case "cpcr1_RB1":

                    out1_peak.IsEnabled = true;
                    out1_RMS.IsEnabled = true;
                    // A bridge pair is enabled only when both of its channels are in RB1 mode.
                    if (cpcr2_RB1.IsChecked.Value)
                    {
                        bridge12.IsEnabled = true;
                    }
                    // Binding_IsEnabled1 then replaces the local IsEnabled values set above with
                    // bindings to myRankS.
                    Binding_IsEnabled1(0);
                    break;
                case "cpcr2_RB1":

                    out2_peak.IsEnabled = true;
                    out2_RMS.IsEnabled = true;
                    if (cpcr1_RB1.IsChecked.Value)
                    {
                        bridge12.IsEnabled = true;
                    }
                    Binding_IsEnabled1(1);
                    break;

                case "cpcr3_RB1":

                    out3_peak.IsEnabled = true;
                    out3_RMS.IsEnabled = true;
                    if (cpcr4_RB1.IsChecked.Value)
                    {
                        bridge34.IsEnabled = true;
                    }
                    Binding_IsEnabled1(2);
                    break;
                case "cpcr4_RB1":

                    out4_peak.IsEnabled = true;
                    out4_RMS.IsEnabled = true;
                    if (cpcr3_RB1.IsChecked.Value)
                    {
                        bridge34.IsEnabled = true;
                    }
                    Binding_IsEnabled1(3);
                    break;
                default:
                    break;
            }
        }

        private void out_CPCR_Unchecked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;

            // Each case disables the channel's limiter buttons and unchecks and disables its
            // bridge pair, because leaving RB1 ends that pair's bridge mode.
            switch (rb.Tag.ToString())
            {
                case "cpcr1":
                    out1_peak.IsEnabled = false;
                    out1_RMS.IsEnabled = false;
                    bridge12.IsChecked = false;
                    bridge12.IsEnabled = false;
                    break;
                case "cpcr2":
                    out2_peak.IsEnabled = false;
                    out2_RMS.IsEnabled = false;
                    bridge12.IsChecked = false;
                    bridge12.IsEnabled = false;
                    break;
                case "cpcr3":
                    out3_peak.IsEnabled = false;
                    out3_RMS.IsEnabled = false;
                    bridge34.IsChecked = false;
                    bridge34.IsEnabled = false;
                    break;
                case "cpcr4":
                    out4_peak.IsEnabled = false;
                    out4_RMS.IsEnabled = false;
                    bridge34.IsChecked = false;
                    bridge34.IsEnabled = false;
                    break;
                default:
                    break;
            }
            //CPCR Stereo\Bridge 属性绑定在代码里

            if (QuanJu.TestFalge)
            {
                // Only when QuanJu.TestFalge is set is the bridge state written back to channels 1
                // and 3.
                quan.ch_out1.bridgeOut = bridge12.IsChecked.Value;
                quan.ch_out3.bridgeOut = bridge34.IsChecked.Value;
            }

            // Setting IsChecked locally replaces the one-way bindings, so both bridge boxes are
            // bound to the model again.
            set_Bridge(bridge12);
            set_Bridge(bridge34);
        }

        /// <summary>先按设备绑定bridge属性</summary>
        private void Binding_IsEnabled1(int num)
        {
            // The peak and RMS buttons both follow myRankS.out_limiter, and the bridge box follows
            // out_bridge.
            Binding peak = new Binding("myRankS.out_limiter") { Source = quan };
            peak.Mode = BindingMode.OneWay;
            peak.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Binding rms = new Binding("myRankS.out_bridge") { Source = quan };
            rms.Mode = BindingMode.OneWay;
            rms.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // num is the zero-based channel. The bridge box is bound only when the partner channel
            // (1 with 2, 3 with 4) is also in RB1 mode.
            switch (num)
            {
                case 0:
                    out1_peak.SetBinding(UIElement.IsEnabledProperty, peak);
                    out1_RMS.SetBinding(UIElement.IsEnabledProperty, peak);
                    if (cpcr2_RB1.IsChecked.Value)
                    {
                        bridge12.SetBinding(UIElement.IsEnabledProperty, rms);
                    }
                    break;
                case 1:
                    out2_peak.SetBinding(UIElement.IsEnabledProperty, peak);
                    out2_RMS.SetBinding(UIElement.IsEnabledProperty, peak);
                    if (cpcr1_RB1.IsChecked.Value)
                    {
                        bridge12.SetBinding(UIElement.IsEnabledProperty, rms);
                    }
                    break;
                case 2:
                    out3_peak.SetBinding(UIElement.IsEnabledProperty, peak);
                    out3_RMS.SetBinding(UIElement.IsEnabledProperty, peak);
                    if (cpcr4_RB1.IsChecked.Value)
                    {
                        bridge34.SetBinding(UIElement.IsEnabledProperty, rms);
                    }
                    break;
                case 3:
                    out4_peak.SetBinding(UIElement.IsEnabledProperty, peak);
                    out4_RMS.SetBinding(UIElement.IsEnabledProperty, peak);
                    if (cpcr3_RB1.IsChecked.Value)
                    {
                        bridge34.SetBinding(UIElement.IsEnabledProperty, rms);
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion CPCR Click

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Stores the current size for the edge test in UserControl_MouseLeave.
            this.AH = this.ActualHeight;
            this.AW = this.ActualWidth;
        }

        #region Bridge

        //Bridge功能，在代码里实现
        //属性绑定在CPCR_Unchecked方法中实现

        private void bridge_Click(object sender, RoutedEventArgs e)
        {
            CheckBox c = sender as CheckBox;
            // Tip strings come from the first merged resource dictionary, so a missing key makes
            // the cast or lookup fail.
            ResourceDictionary dict = Application.Current.Resources.MergedDictionaries[0];

            string tipos = "";
            // The check box has already toggled when Click fires, so the new state picks the
            // message: checked asks about switching to Bridge, unchecked about switching to
            // Stereo.
            if (c.IsChecked == true)
            {
                tipos = (string)dict["tip_switch_Bridge"];
            }
            else
            {
                tipos = (string)dict["tip_switch_Stereo"];
            }

            bool os;
            // Reverts the toggle while the confirmation dialog is open and applies it again only
            // if the user confirms, then writes the result to channel 1 or channel 3.
            c.IsChecked = !c.IsChecked;
            os = MainWindow.Show_isokWindow(tipos);
            if (os)
            {
                c.IsChecked = !c.IsChecked;
                switch (c.Name)
                {
                    case "bridge12":
                        quan.ch_out1.bridgeOut = c.IsChecked.Value;
                        break;
                    case "bridge34":
                        quan.ch_out3.bridgeOut = c.IsChecked.Value;
                        break;
                    default:
                        break;
                }

            }

            // Whether or not the user confirmed, the box is bound to the model again, replacing
            // the local IsChecked values set above.
            set_Bridge(c);
        }

        /// <summary>Bridge按钮绑定</summary>
        /// <param name="ck"></param>
        public void set_Bridge(CheckBox ck)
        {
            // bridge12 follows ch_out1.bridgeOut and bridge34 follows ch_out3.bridgeOut. Any other
            // name leaves the box unbound and unchanged.
            Binding bridge = null;
            switch (ck.Name)
            {
                case "bridge12":
                    bridge = new Binding("ch_out1.bridgeOut") { Source = quan };
                    break;
                case "bridge34":
                    bridge = new Binding("ch_out3.bridgeOut") { Source = quan };
                    break;

                default:
                    break;
            }
            if (bridge != null)
            {
                bridge.Mode = BindingMode.OneWay;
                bridge.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ck.SetBinding(CheckBox.IsCheckedProperty, bridge);
            }
        }

        #endregion

        #region 输出通道背景色Button
        //分担事件

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            // Shared handler for the output-channel background buttons: it only closes the
            // pop-ups.
            ClosePup();
        }

        #endregion

        #region

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Closes the pop-ups, then shows the CPCR tip text from the first merged resource
            // dictionary.
            ClosePup();


            ResourceDictionary dict = Application.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1, (string)dict["OEQ_cpcr_tip"]);
        }

        #endregion

    }
}
