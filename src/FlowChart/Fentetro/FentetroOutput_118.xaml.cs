/*
 * Code-behind for a WPF user control that draws a four-channel output flow chart and lets the user
 * open per-channel FIR, EQ and limiter dialogs, step gain and volume sliders with the mouse wheel,
 * switch channel pairs between bridge and stereo, and switch linked output mute. On load it reads
 * the output channel count from the QuanJu data object, creates bindings in code, then removes the
 * rows and elements of channels past that count. Most click, mouse and unload handlers call
 * ClosePup first, so no delay or gain pop-up toggle stays open. The bridge checkboxes are bound
 * one-way to bridgeOut and only write it back through bridge_Click or out_CPCR_Unchecked.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.FlowChart.Fentetro
{
    public partial class FentetroOutput_118 : UserControl
    {
        /// <summary>
        /// Instance used both as DataContext and as the Source of every binding built in Bindings
        /// and set_Bridge, so all of them read the same object.
        /// </summary>
        QuanJu quan = new QuanJu();//初始数据项
        /// <summary>
        /// Defaults to four channels; UserControl_Loaded replaces it with quan.Basic.OutTDNum
        /// before TongDaoShow reads it.
        /// </summary>
        int TNums = 4;
        public FentetroOutput_118()
        {
            InitializeComponent();
            DataContext = quan;
        }
        /// <summary>
        /// 关闭弹出泡
        /// </summary>
        public void ClosePup()
        {
            // Unchecks the delay and gain toggles of all four channels, closing whatever pop-ups
            // they open.
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;

            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;

            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;

            out4_delay.IsChecked = false;
            out4_Gain.IsChecked = false;

        }
        private void Buttons_Click(Object sender, RoutedEventArgs e)
        {
            // Pop-ups are closed before dispatching on the button's Name; a Name matching no case
            // does nothing beyond that.
            ClosePup();
            Button bt = sender as Button;
            switch (bt.Name)
            {
                case "input1_FIR":
                    // TD carries the zero-based input channel, so input1 to input4 map to 0 to 3.
                    new Window_FIR { TD = 0 }.ShowDialog();
                    break;
                case "out1_EQ":
                    {
                        // Each EQ case reuses the shared QuanJu.outputWindow10, setting title
                        // resource, tab index and This_TONGDAO before setTongdao and the modal
                        // ShowDialog; only this channel-1 case also calls
                        // out_tongdao1.UserControl_Loaded with null arguments first.
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 0;
                        QuanJu.outputWindow10.out_tongdao1.UserControl_Loaded(null, null);
                        QuanJu.This_TONGDAO = 0;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                        break;
                    }
                case "out1_limiter":
                    // All four limiter cases open the same AllLimiterWindow without passing a
                    // channel.
                    new AllLimiterWindow().ShowDialog();
                    break;
                case "input2_FIR":
                    new Window_FIR { TD = 1 }.ShowDialog();
                    break;
                case "out2_EQ":
                    {
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 1;
                        QuanJu.This_TONGDAO = 1;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                        break;
                    }
                case "out2_limiter":
                    new AllLimiterWindow().ShowDialog();
                    break;
                case "input3_FIR":
                    new Window_FIR { TD = 2 }.ShowDialog();
                    break;
                case "out3_EQ":
                    {
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 2;
                        QuanJu.This_TONGDAO = 2;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                        break;
                    }
                case "out3_limiter":
                    new AllLimiterWindow().ShowDialog();
                    break;
                case "input4_FIR":
                    new Window_FIR { TD = 3 }.ShowDialog();
                    break;
                case "out4_EQ":
                    {
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out4");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 3;
                        QuanJu.This_TONGDAO = 3;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                        break;
                    }
                case "out4_limiter":
                    new AllLimiterWindow().ShowDialog();
                    break;
            }

        }

        /// <summary>
        /// 增益滚轮滚过
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var control = sender as Slider;
            // Step per wheel notch is 0.1 above -20 and 1 at or below -20. Delta/120 is integer
            // division, so a Delta of 240 gives 2 notches and a Delta under 120 in size gives 0.
            // Example: value -10 with Delta 120 becomes -9.9; value -30 with Delta -120 becomes
            // -31, then clamped to Minimum if lower.
            double TF = 1;
            if (control.Value > -20)
            {
                TF = 0.1;
            }
            else
            {
                TF = 1;
            }
            double aa = control.Value + (e.Delta / 120) * TF; //要增加的值
            if (aa < control.Minimum)
            {
                aa = control.Minimum;
            }
            if (aa > control.Maximum)
            {
                aa = control.Maximum;
            }
            control.Value = aa;
        }

        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var control = sender as Slider;
            // Rounds to one decimal; the second ValueChanged raised by this assignment finds a
            // value that already rounds to itself, so it settles.
            control.Value = Math.Round(control.Value, 1);
        }

        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var control = sender as Slider;
            // Same stepping and clamping as gain_MouseWheel, applied to volume sliders.
            double TF = 1;
            if (control.Value > -20)
            {
                TF = 0.1;
            }
            else
            {
                TF = 1;
            }
            double aa = control.Value + (e.Delta / 120) * TF; //要增加的值
            if (aa < control.Minimum)
            {
                aa = control.Minimum;
            }
            if (aa > control.Maximum)
            {
                aa = control.Maximum;
            }
            control.Value = aa;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var control = sender as Slider;
            // Keeps TickFrequency in line with the wheel step: 0.1 above -20, 1 at or below.
            if (control.Value > -20)
            {
                control.TickFrequency = 0.1;
                control.TickFrequency = 0.1;
            }
            else
            {
                control.TickFrequency = 1;
                control.TickFrequency = 1;
            }
            double aa = control.Value;
            // (|value|*100) % 10 is nonzero when the value has a digit past the first decimal; for
            // -12.34 it gives 1234 % 10 = 4, so the value is rounded to -12.3, while -12.3 gives 0
            // and is left alone.
            aa = Math.Abs(aa);//取绝对值
            aa = (aa * 100) % 10;// 小数点后两位
            if (aa > 0)
            {
                control.Value = Math.Round(control.Value, 1);
            }
        }

        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
        }

        //显示通道数量
        public void TongDaoShow()
        {
            // Removes RowDefinitions from index 0 of both grids until out_flow has TNums rows;
            // with 4 rows and TNums 2 the loop runs for i = 3 and 2, removing two rows from each
            // grid.
            int tonghaoShow = TNums;//当前通道数量
            for (int i = out_flow.RowDefinitions.Count - 1; i >= tonghaoShow; i--)
            {
                out_flow.RowDefinitions.RemoveAt(0);
                grid_arrow1.RowDefinitions.RemoveAt(0);
            }
            // The cases cascade: at most 3 channels drops channel 4, at most 2 also drops channel
            // 3 and bridge34, at most 1 also drops channel 2 and hides the bridge panel, outline
            // and link checkbox. The Children.Count guards stop a second call from removing again,
            // and grid_arrow1 children go by index 3, then 2, then 1, so each earlier removal
            // leaves the next index valid.
            if (tonghaoShow <= 3 && out_flow.Children.Count > 3)
            {
                inLable_SP.Children.Remove(border_in4);
                outLable_SP.Children.Remove(bt_out4);
                out_flow.Children.Remove(flow_SP4);
                grid_arrow1.Children.RemoveAt(3);
            }
            if (tonghaoShow <= 2 && out_flow.Children.Count > 2)
            {
                inLable_SP.Children.Remove(border_in3);
                outLable_SP.Children.Remove(bt_out3);
                out_flow.Children.Remove(flow_SP3);
                grid_arrow1.Children.RemoveAt(2);
                bridge_SP.Children.Remove(bridge34);
            }
            if (tonghaoShow <= 1 && out_flow.Children.Count > 1)
            {
                grid_arrow1.Children.RemoveAt(1);
                inLable_SP.Children.Remove(border_in2);
                outLable_SP.Children.Remove(bt_out2);
                out_flow.Children.Remove(flow_SP2); 
                bridge_SP.Visibility = Visibility.Hidden;
                outline1.Visibility = Visibility.Hidden;
                CB_showLink.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// 动态绑定
        /// </summary>
        private void Bindings()
        {
             // Delay controls are bound two-way to ch_outN.DelayOut; with PropertyChanged and
             // Delay 50 the source is written 50 ms after the control's last change rather than on
             // every intermediate value.
             Binding li = new Binding("ch_out1.DelayOut")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50,
            };
            out1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, li);
            li = new Binding("ch_out2.DelayOut")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50,
            };
            out2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, li);
            li = new Binding("ch_out3.DelayOut")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50,
            };
            out3_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, li);
            li = new Binding("ch_out4.DelayOut")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50,
            };
            out4_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, li);

            //桥接1,2
            li = new Binding("ch_out1.bridgeOut")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                Converter = new contrary_bool()
            };
            // Channel 2's flow strip gets its IsEnabled from ch_out1.bridgeOut through
            // contrary_bool, so it follows the 1/2 bridge setting; channel 4's strip does the same
            // with ch_out3.
            flow_SP2.SetBinding(IsEnabledProperty, li);
            //桥接3,4
            li = new Binding("ch_out3.bridgeOut")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                Converter = new contrary_bool(),
            };
            flow_SP4.SetBinding(IsEnabledProperty, li);

            //输出通道名称绑定
            li = new Binding("outNames.Name1")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
            };
            // One-way bindings, so editing a button's content never writes back to outNames.
            bt_out1.SetBinding(ContentControl.ContentProperty, li);
            li = new Binding("outNames.Name2")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
            };
            bt_out2.SetBinding(ContentControl.ContentProperty, li);
            li = new Binding("outNames.Name3")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
            };
            bt_out3.SetBinding(ContentControl.ContentProperty, li);
            li = new Binding("outNames.Name4")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
            };
            bt_out4.SetBinding(ContentControl.ContentProperty, li);
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse press inside the control that reaches this handler closes the pop-ups.
            ClosePup();
        }

        /// <summary>
        /// Cached in UserControl_SizeChanged; both stay 0 until the first size change.
        /// </summary>
        double AW, AH;
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            var point = e.GetPosition(this);//获取鼠标指针当前位置
            // Pop-ups close only when the pointer leaves near an edge: within 10 px of the left,
            // 40 px of the top, or 20 px of the right or bottom. On an 800x600 control, leaving at
            // X=785 closes them; leaving at X=400, Y=200 keeps them open.
            if (point.X < 10 || point.X >= (AW - 20) || point.Y < 40 || point.Y >= (AH - 20))
            {
                ClosePup();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Link checkbox starts checked when the link_Outmute count for index 0 is above zero,
            // and is hidden when Uesr.ISVN(118) is false.
            CB_showLink.IsChecked = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outmute, 0) > 0;
            if (Uesr.ISVN(118) == false)
            {
                CB_showLink.Visibility = Visibility.Hidden;
            }
            // TNums must be set before TongDaoShow; Bindings runs first so channel elements are
            // bound before removal. If Loaded fires again, SetBinding replaces the bindings and
            // TongDaoShow's count guards prevent double removal.
            TNums = quan.Basic.OutTDNum;
            Bindings();//动态绑定
            TongDaoShow();//显示通道数量
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        /// <summary>
        /// 按钮点击
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // The clicked state is saved, ClosePup clears every toggle, then the state is
            // restored, so if this checkbox is one of those toggles it is the only one left open.
            CheckBox ck = sender as CheckBox;
            bool TF = ck.IsChecked.Value;
            ClosePup();
            ck.IsChecked = TF;
        }
        private void out_CPCR_Unchecked(object sender, RoutedEventArgs e)
        {
            // Dispatches on Tag: the channel's limiter button is disabled and the bridge checkbox
            // of its pair (1/2 or 3/4) is cleared and disabled.
            RadioButton rb = sender as RadioButton;
            switch (rb.Tag.ToString())
            {
                case "cpcr1":
                    out1_limiter.IsEnabled = false;
                    bridge12.IsChecked = false;
                    bridge12.IsEnabled = false;
                    break;
                case "cpcr2":
                    out2_limiter.IsEnabled = false;
                    bridge12.IsChecked = false;
                    bridge12.IsEnabled = false;
                    break;
                case "cpcr3":
                    out3_limiter.IsEnabled = false;
                    bridge34.IsChecked = false;
                    bridge34.IsEnabled = false;
                    break;
                case "cpcr4":
                    out4_limiter.IsEnabled = false;
                    bridge34.IsChecked = false;
                    bridge34.IsEnabled = false;
                    break;
            }
            // Only when QuanJu.TestFalge is set do the cleared checkbox states reach bridgeOut;
            // otherwise the data keeps its old value.
            if (QuanJu.TestFalge)
            {
                quan.ch_out1.bridgeOut = bridge12.IsChecked.Value;
                quan.ch_out3.bridgeOut = bridge34.IsChecked.Value;
            }
            // Assigning IsChecked locally replaces the one-way binding, so it is rebuilt for both
            // pairs; without TestFalge the checkbox then shows the unchanged bridgeOut value
            // again.
            set_Bridge(bridge12);
            set_Bridge(bridge34);
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        private void bridge_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            // Assumes the first merged dictionary holds the tip strings. The prompt follows the
            // state the click produced: checked asks to switch to bridge, unchecked to stereo.
            ResourceDictionary language = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string str1 = "";
            if (ck.IsChecked.Value)
            {
                str1 = (string)language["tip_switch_Bridge"];
            }
            else
            {
                str1 = (string)language["tip_switch_Stereo"];
            }
            // Reverted until the confirmation returns; on OK it is toggled back and written to
            // bridgeOut of the pair's first channel (ch_out1 or ch_out3).
            ck.IsChecked = !ck.IsChecked;//外面确认好再改
            bool isOK = (MainWindow.Show_isokWindow(str1));
            if (isOK)
            {
                ck.IsChecked = !ck.IsChecked;//改变
                switch (ck.Name)
                {
                    case "bridge12":
                        {
                            quan.ch_out1.bridgeOut = ck.IsChecked.Value;
                        }
                        break;
                    case "bridge34":
                        {
                            quan.ch_out3.bridgeOut = ck.IsChecked.Value;
                        }
                        break;
                }
            }
            // Runs whether or not the user confirmed, restoring the binding that the local
            // IsChecked assignments replaced; after a cancel the checkbox again shows bridgeOut.
            set_Bridge(ck);
        }
        /// <summary>
        /// 设计桥接选项的绑定
        /// </summary>
        /// <param name="ck"></param>
        public void set_Bridge(CheckBox ck)
        {
            // Picks the source by the checkbox Name; any name other than bridge12 or bridge34
            // leaves li null and no binding is set.
            Binding li = null;
            switch (ck.Name)
            {
                case "bridge12":
                    {
                        li = new Binding("ch_out1.bridgeOut")
                        {
                            Source = quan,
                            Mode = BindingMode.OneWay,
                        };
                        break;
                    }
                case "bridge34":
                    {
                        li = new Binding("ch_out3.bridgeOut")
                        {
                            Source = quan,
                            Mode = BindingMode.OneWay
                        };
                        break;
                    }
            }
            if (li != null)
            {
                li.Mode = BindingMode.OneWay;
                li.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ck.SetBinding(ToggleButton.IsCheckedProperty, li);
            }
        }
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        private void InputDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops it bubbling to ancestor MouseDown handlers after the
            // input click is passed to FlowChartTool.InputClick.
            ClosePup();
            FlowChartTool.InputClick();
            e.Handled = true;
        }
        /// <summary>
        /// 联调功能切换
        /// </summary>
        private void Link_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            bool TF = ck.IsChecked.Value;
            // Turning linked mute on needs confirmation; on cancel the checkbox is reverted and
            // setLinkAll_OutMute is not called. Turning it off goes through without a prompt.
            if (TF)
            {
                if (!MainWindow.Show_isokWindow((string)FindResource("tip_LinkAll_mute")))
                {
                    ck.IsChecked = !TF;
                    return;
                }
            }
            LinkFunction.setLinkAll_OutMute(TF);
        }
    }
}
