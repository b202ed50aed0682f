/*
 * Draws and runs the output part of a flow chart with up to four output channels, each with
 * toggle-driven popups for delay, gain and CPCR, plus buttons that open EQ and limiter windows. On
 * Loaded it reads the channel count from a QuanJu instance, binds delay controls, bridge
 * checkboxes and button captions to that instance, and then removes the rows and panels of unused
 * channels. Toggle controls hold the popup state, and ClosePup clears them; most click,
 * mouse-down, leave and unload paths call it first. The bridge checkboxes pair outputs 1-2 and
 * 3-4, and a change to one needs the user's confirmation. After any local change, set_Bridge binds
 * the checkbox one-way back to the bridgeOut flag of ch_out1 or ch_out3. EQ editing goes through
 * the static window QuanJu.outputWindow10, with This_TONGDAO set before setTongdao and ShowDialog
 * are called.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Effects;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.FileTools;

namespace 上位机控制程序1.FlowChart.Flow117
{
    /// <summary>
    /// Whole1701_Output_117.xaml 的交互逻辑
    /// </summary>
    public partial class Whole1701_Output_117 : UserControl
    {
        #region  属性:  TNums:每流程通道总数 AH , AW:本控件尺寸

        //默认四个通道;可以修改成别的通道。。。
        private int TNums = 4;
        /// <summary>
        /// Set by UserControl_SizeChanged and read by UserControl_MouseLeave to locate the
        /// control's edges; both stay 0 until the first size change.
        /// </summary>
        private double AH, AW;

        #endregion

        #region  构造函数 :  初始化组件 、 获取全局变量, 捆绑界面

        public Whole1701_Output_117()
        {
            InitializeComponent();
            // quan is created by its field initializer before this body runs, so the DataContext
            // and every binding built later share that one QuanJu instance.
            this.DataContext = quan;
        }

        #endregion

        #region --------------------------控件、控件属性---------------------------------

        /// <summary>
        /// This per-control instance is the DataContext and the Source of every binding in this
        /// control, while outputWindow10, This_TONGDAO and TestFalge are reached through QuanJu's
        /// static members instead.
        /// </summary>
        QuanJu quan = new QuanJu();

        //关闭所有pupop
        public void ClosePup()
        {
            //关闭所有pupop
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;
            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;
            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
            out4_delay.IsChecked = false;
            out4_Gain.IsChecked = false;
            // The four CPCR toggles are cleared along with the eight delay and gain toggles, so
            // after this call no output popup is left open.
            out1_CPCR.IsChecked = false;
            out2_CPCR.IsChecked = false;
            out3_CPCR.IsChecked = false;
            out4_CPCR.IsChecked = false;
        }

        #endregion

        #region 流程中的 按钮事件

        //流程中的 按钮事件
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            // Popups are closed first, so none remains open behind the window that a case below
            // opens.
            ClosePup();
            Button bt1 = sender as Button;
            switch (bt1.Name)
            {
                #region 按钮 EQ
                case "out1_EQ":
                    {
                        // Each EQ case points the shared output window at one channel using a
                        // zero-based index (out1 → 0, out4 → 3) for the title key's channel, the
                        // tab and This_TONGDAO; This_TONGDAO is set before setTongdao runs.
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 0;
                        // Only the out1 case calls the first channel view's Loaded handler
                        // directly, with null arguments, before the window is shown.
                        QuanJu.outputWindow10.out_tongdao1.UserControl_Loaded(null, null);
                        QuanJu.This_TONGDAO = 0;
                        QuanJu.outputWindow10.setTongdao();
                        // ShowDialog is modal, so this handler does not return until the EQ window
                        // is closed.
                        QuanJu.outputWindow10.ShowDialog();
                    } break;
                case "out2_EQ":
                    {
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 1;
                        QuanJu.This_TONGDAO = 1;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                    } break;
                case "out3_EQ":
                    {
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 2;
                        QuanJu.This_TONGDAO = 2;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                    } break;
                case "out4_EQ":
                    {
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out4");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 3;
                        QuanJu.This_TONGDAO = 3;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                    } break;
                #endregion
                #region 按钮  limiter
                case "out1_limiter":
                    {
                        // A new limiter window is created on every click, and unlike the EQ cases
                        // showLimiter takes a one-based channel number (out1_limiter → 1).
                        PeakLV_Window pp1 = new PeakLV_Window();
                        pp1.showLimiter(1);
                    }
                    break;
                case "out2_limiter":
                    {
                        PeakLV_Window pp1 = new PeakLV_Window();
                        pp1.showLimiter(2);
                    }
                    break;
                case "out3_limiter":
                    {
                        PeakLV_Window pp1 = new PeakLV_Window();
                        pp1.showLimiter(3);
                    }
                    break;
                case "out4_limiter":
                    {
                        PeakLV_Window pp1 = new PeakLV_Window();
                        pp1.showLimiter(4);
                    }
                    break;
                #endregion
            }
        }

        #endregion

        #region 范围控件滑块使用鼠标滚轮控制事件

        //范围控件滑块使用鼠标滚轮控制事件
        /// <summary>
        /// 鼠标滚轮控制的事件
        /// </summary>

        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s1 = sender as Slider;
            double step1 = 1f;
            // The step depends on the current value: tenths above -20, whole units at or below it.
            if (s1.Value > -20f)
            {
                step1 = 0.1;
            }
            else
            {
                step1 = 1;
            }
            // Delta is an int, so e.Delta / 120 counts whole notches. One notch up (120) at -10
            // gives -9.9, and at -30 gives -29. A partial delta under 120 gives 0 and leaves the
            // value where it is.
            double nValue = s1.Value + e.Delta / 120 * step1;
            // The new value is clamped to the slider's own Minimum and Maximum before it is
            // written.
            if (nValue < s1.Minimum) nValue = s1.Minimum;
            if (nValue > s1.Maximum) nValue = s1.Maximum;
            s1.Value = nValue;
        }

        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s1 = sender as Slider;
            // Assigning the rounded value raises ValueChanged again, but rounding an already
            // rounded value leaves Value unchanged, which ends the chain.
            s1.Value = Math.Round(s1.Value, 1);
        }
        #endregion

        #region 音量通道单数值控制   事件

        //音量通道单数值控制   事件
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same stepping and clamping as gain_MouseWheel: tenths above -20, whole units at or
            // below it.
            Slider s1 = sender as Slider;
            double step1 = 1f;
            if (s1.Value > -20f)
            {
                step1 = 0.1;
            }
            else
            {
                step1 = 1;
            }
            double nValue = s1.Value + e.Delta / 120 * step1;
            if (nValue < s1.Minimum) nValue = s1.Minimum;
            if (nValue > s1.Maximum) nValue = s1.Maximum;
            s1.Value = nValue;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s1 = sender as Slider;
            // Tick spacing follows the same -20 threshold as the wheel handlers, so in each range
            // the ticks match the wheel step.
            if (s1.Value > -20f)
            {
                s1.TickFrequency = 0.1;
                s1.TickFrequency = 0.1;
            }
            else
            {
                s1.TickFrequency = 1;
                s1.TickFrequency = 1;
            }
            double temp1 = s1.Value;
            temp1 = Math.Abs(temp1);
            // The remainder of |value| × 100 over 10 is driven by the second decimal digit. For
            // -3.27 it is nonzero, so the value is rounded to -3.3; rounding a value that already
            // has one decimal does not change it.
            temp1 = (temp1 * 100f) % 10;
            if (temp1 > 0)
            {
                s1.Value = Math.Round(s1.Value, 1);
            }
        }

        #endregion

        #region ------------------延时通道控件-------------------

        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
        }
        #endregion

        #region -----------------流程图显示设置------------------

        /// <summary>
        /// 设置界面流程通道数
        /// </summary>
        public void TongDaoShow()
        {
            // TNums here holds Basic.OutTDNum, copied in UserControl_Loaded just before this call.
            int n = TNums;
            int num = this.out_flow.RowDefinitions.Count - 1;

            // This removes RowDefinitions.Count - n rows from the front and leaves n rows. With 4
            // rows and n = 2, i runs 3 then 2, so two rows go. If the grid already has n rows or
            // fewer, the loop never runs, so a repeated call removes nothing.
            for (int i = num; i >= n; i--)
            {
                this.out_flow.RowDefinitions.RemoveAt(0);
            }
            // The three blocks cascade: n = 1 passes every test and drops channels 4, 3 and 2 in
            // turn. The Children.Count tests stop a block from running once out_flow has fewer
            // children than that.
            if (n <= 3 && out_flow.Children.Count > 3)
            {
                this.inLable_SP.Children.Remove(border_in4);
                this.outLable_SP.Children.Remove(bt_out4);
                this.out_flow.Children.Remove(flow_SP4);
                SP_ch4_2.Visibility = Visibility.Collapsed;
            }
            if (n <= 2 && out_flow.Children.Count > 2)
            {
                this.inLable_SP.Children.Remove(border_in3);
                this.outLable_SP.Children.Remove(bt_out3);
                this.out_flow.Children.Remove(flow_SP3);
                SP_ch3_2.Visibility = Visibility.Collapsed;
                // With n at 2 or less, channel 4 has already gone in the block above, so the 3-4
                // bridge is removed together with channel 3.
                bridge_SP.Children.Remove(bridge34);
            }
            if (n <= 1 && out_flow.Children.Count > 1)
            {
                SP_ch2_2.Visibility = Visibility.Collapsed;
                this.inLable_SP.Children.Remove(border_in2);
                this.outLable_SP.Children.Remove(bt_out2);
                this.out_flow.Children.Remove(flow_SP2);
                // With a single channel left, the whole bridge area and outline1 are hidden.
                bridge_SP.Visibility = Visibility.Collapsed;
                outline1.Visibility = Visibility.Collapsed;
            }

            // MaxGain decides which CPCR options stay usable: 38 disables only each channel's
            // third option, and 36 disables the second and third. Nothing in this control enables
            // them again.
            double max1 = quan.Basic.MaxGain;
            if (max1 <= 39)
            {
                cpcr1_RB3.IsEnabled = false;
                cpcr2_RB3.IsEnabled = false;
                cpcr3_RB3.IsEnabled = false;
                cpcr4_RB3.IsEnabled = false;
            }
            if (max1 < 37)
            {
                cpcr1_RB2.IsEnabled = false;
                cpcr2_RB2.IsEnabled = false;
                cpcr3_RB2.IsEnabled = false;
                cpcr4_RB2.IsEnabled = false;
            }
        }

        /// <summary>
        /// 流程捆绑事件
        /// </summary>
        /// 
        private void Bindings()
        {
            #region outline1控件显示捆绑
            // Each delay binding is two-way with Delay = 50, so a change in the delay control
            // reaches quan only after the value has been left alone for 50 ms, rather than on
            // every small step.
            Binding bin_out1 = new Binding()
            {
                Source = quan,
                Path = new PropertyPath("ch_out1.DelayOut"),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50,
            };
            out1_delayControl.SetBinding(上位机控制程序1.MyControls1.DelayControl.delayProperty, bin_out1);
            Binding bin_out2 = new Binding()
            {
                Source = quan,
                Path = new PropertyPath("ch_out2.DelayOut"),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50,
            };
            out2_delayControl.SetBinding(上位机控制程序1.MyControls1.DelayControl.delayProperty, bin_out2);
            Binding bin_out3 = new Binding()
            {
                Source = quan,
                Path = new PropertyPath("ch_out3.DelayOut"),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50,
            };
            out3_delayControl.SetBinding(上位机控制程序1.MyControls1.DelayControl.delayProperty, bin_out3);
            Binding bin_out4 = new Binding()
            {
                Source = quan,
                Path = new PropertyPath("ch_out4.DelayOut"),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50,
            };
            out4_delayControl.SetBinding(上位机控制程序1.MyControls1.DelayControl.delayProperty, bin_out4);

            #endregion

            #region  不作
            // Channel 2's and channel 4's flow panels take IsEnabled from the bridgeOut flag of
            // channel 1 and channel 3, passed through contrary_bool; no other channel's panel gets
            // this binding.
            Binding bind_out1_bridge = new Binding()
            {
                Source = quan,
                Path = new PropertyPath("ch_out1.bridgeOut"),
                Mode = BindingMode.OneWay,
                Converter = new contrary_bool(),
            };
            this.flow_SP2.SetBinding(StackPanel.IsEnabledProperty, bind_out1_bridge);
            Binding bind_out3_bridge = new Binding()
            {
                Source = quan,
                Path = new PropertyPath("ch_out3.bridgeOut"),
                Mode = BindingMode.OneWay,
                Converter = new contrary_bool(),
            };
            this.flow_SP4.SetBinding(StackPanel.IsEnabledProperty, bind_out3_bridge);
            #endregion

            #region 捆绑bt_out按钮名称等

            // Button captions come one-way from outNames, so a rename in quan shows on the
            // buttons, but the buttons never write back.
            Binding b_name_bt1 = new Binding()
            {
                Source = quan,
                Path = new PropertyPath("outNames.Name1"),
                Mode = BindingMode.OneWay,
            };
            bt_out1.SetBinding(ContentControl.ContentProperty, b_name_bt1);
            Binding b_name_bt2 = new Binding()
            {
                Source = quan,
                Path = new PropertyPath("outNames.Name2"),
                Mode = BindingMode.OneWay,
            };
            bt_out2.SetBinding(ContentControl.ContentProperty, b_name_bt2);

            Binding b_name_bt3 = new Binding()
            {
                Source = quan,
                Path = new PropertyPath("outNames.Name3"),
                Mode = BindingMode.OneWay,
            };
            bt_out3.SetBinding(ContentControl.ContentProperty, b_name_bt3);
            Binding b_name_bt4 = new Binding()
            {
                Source = quan,
                Path = new PropertyPath("outNames.Name4"),
                Mode = BindingMode.OneWay,
            };
            bt_out4.SetBinding(ContentControl.ContentProperty, b_name_bt4);
            #endregion
        }



        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A mouse-down that reaches this handler closes every popup; InputDown marks its own
            // event handled.
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // The position is relative to this control. Popups close only when the pointer leaves
            // within 10 px of the left edge, 20 px of the right or bottom edge, or 40 px of the
            // top, or beyond them. With AW = 800, leaving at X = 785 closes them, while leaving at
            // X = 400, Y = 100 does not.
            Point pt1 = e.GetPosition(this);
            if (pt1.X < 10 || pt1.X >= AW - 20 || pt1.Y < 40 || pt1.Y >= AH - 20)
            { ClosePup();}
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // TNums has to be read before TongDaoShow trims the layout from it. When Loaded fires
            // again, the bindings are rebuilt and TongDaoShow finds nothing left to remove.
            TNums = quan.Basic.OutTDNum;
            Bindings();
            TongDaoShow();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }


        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox c1 = sender as CheckBox;
            // The clicked checkbox's new state is saved, every popup is closed, and the state is
            // then restored, so at most this one popup stays open.
            bool check1 = (bool)c1.IsChecked;
            ClosePup();
            c1.IsChecked = check1;
        }


        //CPCR
        private void out_CPCR_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb1 = sender as RadioButton;
            // The switch goes by Name, so only the four RB1 buttons do anything here.
            switch (rb1.Name)
            {
                case "cpcr1_RB1":
                    {
                        out1_limiter.IsEnabled = true;
                        // A pair's bridge is enabled only if the partner channel's RB1 is also
                        // checked. Binding_IsEnabled1 then replaces these directly set IsEnabled
                        // values with bindings to myRankS.
                        if ((bool)cpcr2_RB1.IsChecked) bridge12.IsEnabled = true;
                        Binding_IsEnabled1(0);
                    }
                    break;
                case "cpcr2_RB1":
                    {
                        out2_limiter.IsEnabled = true;
                        if ((bool)cpcr1_RB1.IsChecked) bridge12.IsEnabled = true;
                        Binding_IsEnabled1(1);
                    }
                    break;
                case "cpcr3_RB1":
                    {
                        out3_limiter.IsEnabled = true;
                        if ((bool)cpcr4_RB1.IsChecked) bridge34.IsEnabled = true;
                        Binding_IsEnabled1(2);
                    }
                    break;
                case "cpcr4_RB1":
                    {
                        out4_limiter.IsEnabled = true;
                        if ((bool)cpcr3_RB1.IsChecked) bridge34.IsEnabled = true;
                        Binding_IsEnabled1(3);
                    }
                    break;
            }

        }

        private void out_CPCR_Unchecked(object sender, RoutedEventArgs e)
        {
            RadioButton rb1 = sender as RadioButton;
            // The switch goes by Tag. Each case disables the channel's limiter and clears and
            // disables its pair's bridge. Setting these local values replaces any IsEnabled or
            // IsChecked bindings set earlier by Binding_IsEnabled1 or set_Bridge.
            switch (rb1.Tag.ToString())
            {
                case "cpcr1":
                    {
                        out1_limiter.IsEnabled = false;
                        bridge12.IsChecked = false;
                        bridge12.IsEnabled = false;
                    }
                    break;
                case "cpcr2":
                    {
                        out2_limiter.IsEnabled = false;
                        bridge12.IsChecked = false;
                        bridge12.IsEnabled = false;
                    }
                    break;
                case "cpcr3":
                    {
                        out3_limiter.IsEnabled = false;
                        bridge34.IsChecked = false;
                        bridge34.IsEnabled = false;
                    }
                    break;
                case "cpcr4":
                    {
                        out4_limiter.IsEnabled = false;
                        bridge34.IsChecked = false;
                        bridge34.IsEnabled = false;
                    }
                    break;
            }
            // When TestFalge is set, the cleared checkbox states are first copied into bridgeOut.
            // Otherwise the set_Bridge calls below rebind IsChecked to quan, and the checkbox
            // shows the model's value again.
            if (QuanJu.TestFalge)
            {
                quan.ch_out1.bridgeOut = (bool)this.bridge12.IsChecked;
                quan.ch_out3.bridgeOut = (bool)this.bridge34.IsChecked;
            }
            set_Bridge(bridge12);
            set_Bridge(bridge34);
        }

        //捆绑CanEnable
        private void Binding_IsEnabled1(int num)
        {
            // New binding objects are made on every call. The limiter follows myRankS.out_limiter,
            // and the bridge follows myRankS.out_bridge only when the partner channel's RB1 is
            // checked. num is the zero-based channel (0 → out1); any other value binds nothing.
            Binding bind_out1_limiter = new Binding()
            {
                Source = quan,
                Path = new PropertyPath("myRankS.out_limiter"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            Binding bind_out2_bridge = new Binding()
            {
                Source = quan,
                Path = new PropertyPath("myRankS.out_bridge"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            switch (num)
            {
                case 0:
                    {
                        out1_limiter.SetBinding(IsEnabledProperty, bind_out1_limiter);
                        if ((bool)cpcr2_RB1.IsChecked) bridge12.SetBinding(IsEnabledProperty, bind_out2_bridge);
                    }
                    break;
                case 1:
                    {
                        out2_limiter.SetBinding(IsEnabledProperty, bind_out1_limiter);
                        if ((bool)cpcr1_RB1.IsChecked) bridge12.SetBinding(IsEnabledProperty, bind_out2_bridge);
                    }
                    break;
                case 2:
                    {
                        out3_limiter.SetBinding(IsEnabledProperty, bind_out1_limiter);
                        if ((bool)cpcr4_RB1.IsChecked) bridge34.SetBinding(IsEnabledProperty, bind_out2_bridge);
                    }
                    break;
                case 3:
                    {
                        out4_limiter.SetBinding(IsEnabledProperty, bind_out1_limiter);
                        if ((bool)cpcr3_RB1.IsChecked) bridge34.SetBinding(IsEnabledProperty, bind_out2_bridge);
                    }
                    break;

            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        #endregion

        #region -------------- -bridge ------Checked,Unchecked,set_Bridge---

        private void bridge_Click(object sender, RoutedEventArgs e)
        {
            CheckBox c1 = sender as CheckBox;
            ResourceDictionary rd1 = Application.Current.Resources.MergedDictionaries[0];
            string str1 = "";
            // Click fires after the checkbox has already toggled, so IsChecked holds the requested
            // state and selects the prompt: tip_switch_Bridge when switching bridging on,
            // tip_switch_Stereo when switching it off.
            if((bool)c1.IsChecked)
            {
                str1 = (string)rd1["tip_switch_Bridge"];
            }
            else
            {
                str1 = (string)rd1["tip_switch_Stereo"];
            }
            // The toggle is undone while the confirmation shows, and it is applied again and
            // written to ch_out1 or ch_out3 only if the user confirms. Example: bridge12 unchecked
            // and clicked becomes true, goes back to false, and on confirm becomes true with
            // ch_out1.bridgeOut = true; on cancel it stays false.
            c1.IsChecked = !c1.IsChecked;
            bool isok = MainWindow.Show_isokWindow(str1);
            if (isok)
            {
                c1.IsChecked = !c1.IsChecked;
                switch (c1.Name)
                {
                    case "bridge12":
                        quan.ch_out1.bridgeOut = (bool)c1.IsChecked;
                        break;
                    case "bridge34":
                        quan.ch_out3.bridgeOut = (bool)c1.IsChecked;
                        break;
                }
            }
            // This runs on both paths, because the local IsChecked assignments above replace the
            // checkbox's binding and it has to be bound to the model again.
            set_Bridge(c1);
        }

        //设置绑定的流控件
        public void set_Bridge(CheckBox ck)
        {
            // Only bridge12 and bridge34 get a binding; for any other name b1 stays null and the
            // checkbox is left as it is.
            Binding b1 = null;
            switch (ck.Name)
            {
                case "bridge12":
                    b1 = new Binding() { Source = quan, Path = new PropertyPath("ch_out1.bridgeOut") };
                    break;
                case "bridge34":
                    b1 = new Binding() { Source = quan, Path = new PropertyPath("ch_out3.bridgeOut") };
                    break;
            }
            if (b1 != null)
            {
                // The checkbox shows bridgeOut but never writes it; bridge_Click does that write
                // after confirmation.
                b1.Mode = BindingMode.OneWay;
                b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ck.SetBinding(CheckBox.IsCheckedProperty, b1);
            }
        }

        #endregion

        #region ---------------------其他方法--------------------

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // The tip text is looked up by key in the first merged dictionary of the application
            // resources, as in bridge_Click.
            ResourceDictionary rd1 = Application.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1, (string)rd1["OEQ_cpcr_tip"]);
        }
        #endregion

        #region--处理输入  事件

        private void InputDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
            FlowChartTool.InputClick();
            // Marking the event handled stops it from bubbling further, so UserControl_MouseDown
            // does not run ClosePup a second time for this click.
            e.Handled = true;
        }

        #endregion

    }
}
