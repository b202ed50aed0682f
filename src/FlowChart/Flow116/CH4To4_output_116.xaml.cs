/*
 * Draws a four-output channel flowchart panel and handles its buttons, sliders, checkboxes and
 * radio buttons against a shared QuanJu settings object. On load it reads the output channel
 * count, binds the delay, bridge and name elements to that object, and then removes the grid rows
 * and elements for channels beyond the count. It also disables CPCR levels that the maximum gain
 * cannot reach. Most handlers first call ClosePup so that at most one toggle stays open. EQ
 * buttons set up one shared output window before showing it modally, and bridge checkboxes ask for
 * confirmation before writing the bridge state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.MyWindows;

namespace 上位机控制程序1.FlowChart.Flow116
{
    /// <summary>
    /// CH4To4_output_116.xaml 的交互逻辑
    /// </summary>
    public partial class CH4To4_output_116 : UserControl
    {
        /// <summary>
        /// Instance used as the DataContext and as the Source of every binding made in code; the
        /// static QuanJu members (outputWindow, This_TONGDAO, TestFalge) are read through the type
        /// instead.
        /// </summary>
        private QuanJu quan = new QuanJu();

        /// <summary>
        /// AH and AW are cached by UserControl_SizeChanged for the MouseLeave bounds test and stay
        /// 0 until the first size change.
        /// </summary>
        private double AH { get; set; }
        private double AW { get; set; }
        /// <summary>
        /// Starts at 4 and is replaced by Basic.OutTDNum in UserControl_Loaded before TongDaoShow
        /// reads it.
        /// </summary>
        private int TNums = 4;

        public CH4To4_output_116()
        {
            InitializeComponent();

            this.DataContext = quan;

        }

        /// <summary>
        /// Unchecks all twelve delay, gain and CPCR toggle checkboxes of the four outputs; handlers
        /// call it first so that opening one clears the rest.
        /// </summary>
        public void ClosePup()
        {
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false; out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false; out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false; out4_delay.IsChecked = false;
            out4_Gain.IsChecked = false;
            out1_CPCR.IsChecked = false; out2_CPCR.IsChecked = false;
            out3_CPCR.IsChecked = false; out4_CPCR.IsChecked = false;
        }

        #region 对外接口和基本功能的实现
        /// <summary>
        /// Dispatches on the button's Name; a name with no case only clears the toggles. FIR
        /// windows take a zero-based channel (TD 0 to 3), while showLimiter takes a one-based one
        /// (1 to 4).
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bb = sender as Button;
            switch (bb.Name)
            {
                case "input1_FIR":
                    {
                        Window_FIR popw = new Window_FIR { TD = 0 };
                        popw.ShowDialog();
                    } break;
                case "out1_EQ":
                    {
                        // The output window is one shared static instance, so the title resource,
                        // tab, reloaded channel control, This_TONGDAO and setTongdao must all be
                        // set before ShowDialog, which blocks until the window closes.
                        QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                        QuanJu.outputWindow.tabcontrol.SelectedIndex = 0;
                        QuanJu.outputWindow.out_tongdao1.UserControl_Loaded(null, null);
                        QuanJu.This_TONGDAO = 0;
                        QuanJu.outputWindow.setTongdao();

                        QuanJu.outputWindow.ShowDialog();
                    } break;
                case "out1_limiter":
                    {
                        LimiterWindow lw = new LimiterWindow();
                        lw.showLimiter(1);
                    } break;
                case "input2_FIR":
                    {
                        Window_FIR popw = new Window_FIR { TD = 1 };
                        popw.ShowDialog();
                    } break;
                case "out2_EQ":
                    {
                        QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                        QuanJu.outputWindow.tabcontrol.SelectedIndex = 1;
                        QuanJu.outputWindow.out_tongdao2.UserControl_Loaded(null, null);
                        QuanJu.This_TONGDAO = 1;
                        QuanJu.outputWindow.setTongdao();

                        QuanJu.outputWindow.ShowDialog();
                    } break;
                case "out2_limiter":
                    {
                        LimiterWindow lw = new LimiterWindow();
                        lw.showLimiter(2);
                    } break;
                case "input3_FIR":
                    {
                        Window_FIR popw = new Window_FIR { TD = 2 };
                        popw.ShowDialog();
                    } break;
                case "out3_EQ":
                    {
                        QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                        QuanJu.outputWindow.tabcontrol.SelectedIndex = 2;
                        QuanJu.outputWindow.out_tongdao3.UserControl_Loaded(null, null);
                        QuanJu.This_TONGDAO = 2;
                        QuanJu.outputWindow.setTongdao();

                        QuanJu.outputWindow.ShowDialog();
                    } break;
                case "out3_limiter":
                    {
                        LimiterWindow lw = new LimiterWindow();
                        lw.showLimiter(3);
                    } break;
                case "input4_FIR":
                    {
                        Window_FIR popw = new Window_FIR { TD = 3 };
                        popw.ShowDialog();
                    } break;
                case "out4_EQ":
                    {
                        QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out4");
                        QuanJu.outputWindow.tabcontrol.SelectedIndex = 3;
                        QuanJu.outputWindow.out_tongdao4.UserControl_Loaded(null, null);
                        QuanJu.This_TONGDAO = 3;
                        QuanJu.outputWindow.setTongdao();

                        QuanJu.outputWindow.ShowDialog();
                    } break;
                case "out4_limiter":
                    {
                        LimiterWindow lw = new LimiterWindow();
                        lw.showLimiter(4);
                    } break;
            }
        }

        //滑块鼠标滚轮滚动事件
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double s = 1;
            // The step is 0.1 above -20 and 1 at or below it, so fine adjustment applies only near
            // the top of the range.
            if (slider.Value > -20)
            {
                s = 0.1;
            }
            else
            {
                s = 1;
            }

            // e.Delta / 120 is integer division: one notch (120) gives 1 step, two notches (240)
            // give 2, and a partial delta of 60 gives 0 and leaves the value unchanged. For
            // example, -10 plus one notch up gives -9.9, and -30 plus one notch up gives -29.
            double vl = slider.Value + (e.Delta / 120) * s;
            // The value is clamped by hand because the new value is computed from Value rather
            // than through the slider's own stepping.
            if (vl < slider.Minimum)
            {
                vl = slider.Minimum;
            }
            if (vl > slider.Maximum)
            {
                vl = slider.Maximum;
            }
            slider.Value = vl;
        }

        //滑块值改变事件
        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider p = sender as Slider;
            // Rounds to one decimal; if this changes Value the handler runs again, but the rounded
            // value rounds to itself, so the second pass changes nothing.
            p.Value = Math.Round(p.Value, 1);
        }

        //滑块鼠标滚轮滚动事件
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same stepping and clamping as gain_MouseWheel: 0.1 per notch above -20 and 1 per
            // notch at or below it.
            Slider slider = sender as Slider;
            double s = 1;
            if (slider.Value > -20)
            {
                s = 0.1;
            }
            else
            {
                s = 1;
            }

            double vl = slider.Value + (e.Delta / 120) * s;
            if (vl < slider.Minimum)
            {
                vl = slider.Minimum;
            }
            if (vl > slider.Maximum)
            {
                vl = slider.Maximum;
            }
            slider.Value = vl;
        }

        //滑块值改变事件
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider p = sender as Slider;
            // Tick spacing follows the same -20 threshold as the wheel step, so dragging snaps to
            // 0.1 near the top and to whole units below.
            if (p.Value > -20)
            {
                p.TickFrequency = 0.1;

                p.TickFrequency = 0.1;
            }
            else
            {
                p.TickFrequency = 1;

                p.TickFrequency = 1;
            }

            // (|value| * 100) % 10 is nonzero when the value has anything beyond its first
            // decimal. For example, -12.34 gives 1234 % 10 = 4 and is rounded to -12.3, while
            // -12.3 gives 0 and is left alone.
            double t = p.Value;
            t = Math.Abs(t);
            t = (t * 100) % 10;
            if (t > 0)
            {
                p.Value = Math.Round(p.Value, 1);
            }
        }

        //闭口后回车消除弹出框
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Compares the key's name string rather than the enum value.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }

        //通道回合数发生变化
        public void TongDaoShow()
        {
            // len is the index of the last row. The loop runs from len down to num, so it removes
            // len - num + 1 rows: 4 rows (len 3) with num 2 removes 2 and leaves 2. If there are
            // already num rows or fewer, it removes none.
            int num = TNums;
            int len = this.out_flow.RowDefinitions.Count - 1;//行数
            #region 对控件行数进行减法,行数大于num的则清除
            for (int i = len; i >= num; i--)
            {
                // Always removes index 0. The flow grid and the arrow grid are trimmed in step and
                // are expected to have the same row count.
                this.out_flow.RowDefinitions.RemoveAt(0);
                this.grid_arrow1.RowDefinitions.RemoveAt(0);//箭头
            }

            #region 把横线和竖线移除
            // The blocks cascade, so num 1 runs all three in the order channel 4, 3, 2. That order
            // keeps grid_arrow1's positional RemoveAt(3), (2) and (1) valid, and the
            // Children.Count guards stop a repeated Loaded from removing again.
            if (num <= 3 && out_flow.Children.Count > 3)
            {
                inLable_SP.Children.Remove(border_in4); outLable_SP.Children.Remove(bt_out4);
                out_flow.Children.Remove(flow_SP4);
                grid_arrow1.Children.RemoveAt(3);
            }
            if (num <= 2 && out_flow.Children.Count > 2)
            {
                inLable_SP.Children.Remove(border_in3); outLable_SP.Children.Remove(bt_out3);
                out_flow.Children.Remove(flow_SP3);
                grid_arrow1.Children.RemoveAt(2);
                bridge_SP.Children.Remove(bridge34);
            }
            if (num <= 1 && out_flow.Children.Count > 1)
            {
                grid_arrow1.Children.RemoveAt(1);
                inLable_SP.Children.Remove(border_in2); outLable_SP.Children.Remove(bt_out2);
                out_flow.Children.Remove(flow_SP2);
                // With a single channel no pair remains, so the bridge panel and outline are
                // collapsed rather than trimmed.
                bridge_SP.Visibility = Visibility.Collapsed; outline1.Visibility = Visibility.Collapsed;
            }

            #endregion

            #endregion
            #region 根据最大输出增益限制档位
            //根据最大输出增益限制档位
            double mg = this.quan.Basic.MaxGain;
            // Gain thresholds cascade: MaxGain 38 disables only the third CPCR level, and 36
            // disables both the second and third. Nothing here re-enables them.
            if (mg <= 39)
            {
                cpcr1_RB3.IsEnabled = false;
                cpcr2_RB3.IsEnabled = false; cpcr3_RB3.IsEnabled = false;
                cpcr4_RB3.IsEnabled = false;
            }
            if (mg < 37)
            {
                cpcr1_RB2.IsEnabled = false;
                cpcr2_RB2.IsEnabled = false; cpcr3_RB2.IsEnabled = false;
                cpcr4_RB2.IsEnabled = false;
            }
            #endregion
        }

        #endregion

        #region 绑定
        //绑定数据成员
        private void Bindings()
        {
            //---------delayvalue------------
            Binding db = new Binding("ch_out1.DelayOut") { Source = quan };
            // Two-way with a PropertyChanged trigger and a 50 ms Delay, so delay edits reach
            // ch_outN.DelayOut after a 50 ms pause in changes.
            db.Mode = BindingMode.TwoWay;
            db.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            db.Delay = 50;
            out1_delayControl.SetBinding(DelayControl.delayProperty, db);

            Binding db1 = new Binding("ch_out2.DelayOut") { Source = quan };
            db1.Mode = BindingMode.TwoWay;
            db1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            db1.Delay = 50;
            out2_delayControl.SetBinding(DelayControl.delayProperty, db1);

            Binding db2 = new Binding("ch_out3.DelayOut") { Source = quan };
            db2.Mode = BindingMode.TwoWay;
            db2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            db2.Delay = 50;
            out3_delayControl.SetBinding(DelayControl.delayProperty, db2);

            Binding db3 = new Binding("ch_out4.DelayOut") { Source = quan };
            db3.Mode = BindingMode.TwoWay;
            db3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            db3.Delay = 50;
            out4_delayControl.SetBinding(DelayControl.delayProperty, db3);

            //连接线和箭头
            Binding lk2 = new Binding("ch_out1.bridgeOut") { Source = quan };
            // flow_SP2's enabled state follows ch_out1.bridgeOut and flow_SP4's follows
            // ch_out3.bridgeOut, each passed through contrary_bool; only channels 2 and 4 get this
            // binding.
            lk2.Mode = BindingMode.OneWay;
            lk2.Converter = new contrary_bool();
            flow_SP2.SetBinding(Button.IsEnabledProperty, lk2);

            Binding lk4 = new Binding("ch_out3.bridgeOut") { Source = quan };
            lk4.Mode = BindingMode.OneWay;
            lk4.Converter = new contrary_bool();
            flow_SP4.SetBinding(Button.IsEnabledProperty, lk4);

            //通道名
            Binding b10 = new Binding("outNames.Name1") { Source = quan };
            // One-way, so the output name buttons only display outNames and never write back.
            b10.Mode = BindingMode.OneWay;
            bt_out1.SetBinding(Button.ContentProperty, b10);

            Binding b11 = new Binding("outNames.Name2") { Source = quan };
            b11.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(Button.ContentProperty, b11);

            Binding b12 = new Binding("outNames.Name3") { Source = quan };
            b12.Mode = BindingMode.OneWay;
            bt_out3.SetBinding(Button.ContentProperty, b12);

            Binding b13 = new Binding("outNames.Name4") { Source = quan };
            b13.Mode = BindingMode.OneWay;
            bt_out4.SetBinding(Button.ContentProperty, b13);
        }
        #endregion
        #region 功能实现
        #region 背景

        //鼠标按下,清除弹出框
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        //鼠标离开该通道面板,清除弹出框
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // The toggles stay open if the pointer leaves inside a margin of 10 on the left, 20 on
            // the right and bottom, and 40 on top. With AW 400, leaving at X 385 clears them, and
            // so does leaving at any Y below 40.
            Point point1 = e.GetPosition(this);
            if (point1.X < 10 || (point1.X) >= (AW - 20) || point1.Y < 40 || point1.Y >= (AH - 20))
            {
                ClosePup();
            }
        }

        #endregion

        #region 页面加载

        //页面加载
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // TNums must be set before TongDaoShow, which reads it to decide how many channels to
            // keep.
            this.TNums = quan.Basic.OutTDNum;
            Bindings();//绑定

            TongDaoShow();
        }

        #endregion

        //页面的卸载
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        //清除弹出框
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // Saves the sender's state before ClosePup unchecks it and then restores it, so only
            // the other toggles are cleared.
            CheckBox ch = sender as CheckBox;
            bool isCheck = ch.IsChecked.Value;
            ClosePup();
            ch.IsChecked = isCheck;
        }

        #region CR Checked
        //out限制器的通道limiter1
        private void out_CPCR_Checked(object sender, RoutedEventArgs e)
        {
            // Only the RB1 names have cases. They enable that channel's limiter and, if the paired
            // channel (1 with 2, 3 with 4) also has RB1 checked, the bridge checkbox.
            // Binding_IsEnabled1 then replaces those direct values with bindings.
            RadioButton rb = sender as RadioButton;
            switch (rb.Name)
            {
                case "cpcr1_RB1":
                    out1_limiter.IsEnabled = true;
                    if (cpcr2_RB1.IsChecked == true) { bridge12.IsEnabled = true; }
                    Binding_IsEnabled1(0);
                    break;
                case "cpcr2_RB1":
                    out2_limiter.IsEnabled = true;
                    if (cpcr1_RB1.IsChecked == true) { bridge12.IsEnabled = true; }
                    Binding_IsEnabled1(1);
                    break;
                case "cpcr3_RB1":
                    out3_limiter.IsEnabled = true;
                    if (cpcr4_RB1.IsChecked == true) { bridge34.IsEnabled = true; }
                    Binding_IsEnabled1(2);
                    break;
                case "cpcr4_RB1":
                    out4_limiter.IsEnabled = true;
                    if (cpcr3_RB1.IsChecked == true) { bridge34.IsEnabled = true; }
                    Binding_IsEnabled1(3);
                    break;
            }
        }
        #endregion
        #region CPCR Unchecked
        //out限制器的通道limiter1
        private void out_CPCR_Unchecked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Switches on Tag rather than Name, so every radio button tagged cpcrN reaches its
            // case. Any unchecked CPCR button disables that limiter and clears and disables the
            // shared bridge of its pair.
            switch (rb.Tag.ToString())
            {
                case "cpcr1":
                    out1_limiter.IsEnabled = false;
                    bridge12.IsChecked = false;
                    bridge12.IsEnabled = false;//连接器

                    break;
                case "cpcr2":
                    out2_limiter.IsEnabled = false;
                    bridge12.IsChecked = false;
                    bridge12.IsEnabled = false;//连接器

                    break;
                case "cpcr3":
                    out3_limiter.IsEnabled = false;
                    bridge34.IsChecked = false;
                    bridge34.IsEnabled = false;//连接器

                    break;
                case "cpcr4":
                    out4_limiter.IsEnabled = false;
                    bridge34.IsChecked = false;
                    bridge34.IsEnabled = false;//连接器

                    break;
            }

            // Under TestFalge, the cleared bridge checkbox states are written back to ch_out1 and
            // ch_out3 bridgeOut.
            if (QuanJu.TestFalge) { quan.ch_out1.bridgeOut = bridge12.IsChecked.Value; quan.ch_out3.bridgeOut = bridge34.IsChecked.Value; }
            // Assigning IsChecked directly replaces the one-way binding with a local value, so
            // both bridges are rebound to keep them following bridgeOut.
            set_Bridge(bridge12);
            set_Bridge(bridge34);
        }



        #endregion

        //绑定是否可选中
        private void Binding_IsEnabled1(int num)
        {
            //连接复选框
            Binding b1 = new Binding("myRankS.out_limiter") { Source = quan };
            // New binding objects are made on every call, so each target gets its own; SetBinding
            // overrides the IsEnabled value just set directly in out_CPCR_Checked.
            b1.Mode = BindingMode.OneWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            Binding b2 = new Binding("myRankS.out_bridge") { Source = quan };
            b2.Mode = BindingMode.OneWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // num is zero-based (0 to 3). The bridge IsEnabled binding is applied only when the
            // paired channel also has RB1 checked, which matches the pairing in out_CPCR_Checked.
            switch (num)
            {
                case 0:
                    out1_limiter.SetBinding(Button.IsEnabledProperty, b1);
                    if (cpcr2_RB1.IsChecked == true) { bridge12.SetBinding(CheckBox.IsEnabledProperty, b2); }

                    break;
                case 1:
                    out2_limiter.SetBinding(Button.IsEnabledProperty, b1);
                    if (cpcr1_RB1.IsChecked == true) { bridge12.SetBinding(CheckBox.IsEnabledProperty, b2); }

                    break;
                case 2:
                    out3_limiter.SetBinding(Button.IsEnabledProperty, b1);//out3限制器
                    if (cpcr4_RB1.IsChecked == true) { bridge34.SetBinding(CheckBox.IsEnabledProperty, b2); }

                    break;
                case 3:
                    out4_limiter.SetBinding(Button.IsEnabledProperty, b1);//out4限制器
                    if (cpcr3_RB1.IsChecked == true) { bridge34.SetBinding(CheckBox.IsEnabledProperty, b2); }

                    break;
            }
        }

        //通道面板大小
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // These values feed the MouseLeave bounds test.
            this.AH = this.ActualHeight;
            this.AW = this.ActualWidth;
        }

        //桥接切换：确认后切换桥接状态
        private void bridge_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;

            // Tip strings are read from the first merged resource dictionary.
            ResourceDictionary resourceDictionary = Application.Current.Resources.MergedDictionaries[0];
            string ss = "";
            // Click fires after WPF has already toggled the box, so the new state selects the
            // message: now checked asks about switching to bridge, now unchecked about switching
            // to stereo.
            if (cb.IsChecked == true)
            {
                ss = (string)resourceDictionary["tip_switch_Bridge"];
            }
            else
            {
                ss = (string)resourceDictionary["tip_switch_Stereo"];
            }
            // Reverting first leaves the box unchanged if the dialog is declined. For example,
            // unchecked to checked is reverted to unchecked; on confirm it is set back to checked
            // and bridgeOut becomes true.
            cb.IsChecked = (cb.IsChecked == null) ? null : (!cb.IsChecked.Value);//先切换为上次的状态
            bool bb = MainWindow.Show_isokWindow(ss); if (bb)
            {
                cb.IsChecked = (cb.IsChecked == null) ? null : (!cb.IsChecked.Value);//切换到原来的

                switch (cb.Name)
                {
                    case "bridge12":
                        // bridge12 writes to ch_out1 and bridge34 to ch_out3; the binding rebuilt
                        // below then reflects that value.
                        quan.ch_out1.bridgeOut = cb.IsChecked.Value;
                        break;
                    case "bridge34":
                        quan.ch_out3.bridgeOut = cb.IsChecked.Value;
                        break;
                }
            }

            // Rebinds whether or not the dialog was confirmed, because the direct IsChecked
            // assignments above replaced the binding.
            set_Bridge(cb);
        }

        /// <summary>
        /// Rebuilds a one-way IsChecked binding from bridgeOut for bridge12 or bridge34; any other
        /// checkbox name leaves b null and nothing is bound.
        /// </summary>
        public void set_Bridge(CheckBox ck)
        {
            Binding b = null;
            switch (ck.Name)
            {
                case "bridge12":
                    b = new Binding("ch_out1.bridgeOut") { Source = quan };
                    break;
                case "bridge34":
                    b = new Binding("ch_out3.bridgeOut") { Source = quan };
                    break;
            }
            if (b != null)
            {
                b.Mode = BindingMode.OneWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ck.SetBinding(CheckBox.IsCheckedProperty, b);
            }
        }

        //清除pop
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        //out的crcp面板提示信息
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Clears the toggles, then passes the OEQ_cpcr_tip text from the first merged
            // dictionary to MainWindow.TipMessage.
            ClosePup();
            ResourceDictionary resourceDictionary = Application.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1, (string)resourceDictionary["OEQ_cpcr_tip"]);
        }

        #endregion
    }
}
