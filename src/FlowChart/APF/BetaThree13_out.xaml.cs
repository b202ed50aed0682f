/*
 * Drives a flowchart panel of output channels. Each button click first clears the delay and gain
 * popup checkboxes, then opens a modal dialog chosen by the button's Name: an FIR window, the
 * shared output EQ window set to one channel, or a limiter window. On Loaded, delay values for
 * channels 1–3 get two-way bindings, and buttons and checkboxes get enabled states from flags on
 * the QuanJu instance. The mouse wheel moves gain and volume sliders in steps of 0.1 above -20 and
 * 1 at or below it. Mouse, keyboard and unload events close the popups.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;

namespace 上位机控制程序1.FlowChart.APF
{
    public partial class BetaThree13_out : UserControl
    {
        /// <summary>
        /// Cached from SizeChanged and read by the mouse-leave edge test. Both stay 0 until the
        /// first SizeChanged.
        /// </summary>
        double AH;
        double AW;

        /// <summary>
        /// Serves as both the DataContext and the explicit Source of every binding built in code.
        /// The output window and the current channel index are read from QuanJu's static members
        /// instead.
        /// </summary>
        QuanJu quan = new QuanJu();
        public BetaThree13_out()
        {
            InitializeComponent();
            this.DataContext = quan; //将父窗口与QuanJu绑定
        }

        //当有弹窗打开时，重置为关闭。
        public void ClosePup()
        {
            // Only channels 1–3 have delay and gain popups here. Clearing all six makes sure no
            // popup stays open.
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;

            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;

            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
        }

        //架构按钮按钮函数
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();//按钮点击有弹窗打开时，重置为关闭。

            Button Buttons_s = sender as Button;

            // A new limiter window is built on every click. Peak and RMS buttons of a channel set
            // the same one-based openIndex (1–4). FIR TD values and EQ tab indices are zero-based
            // (0–3).
            LimiterWindow44 limiter = new LimiterWindow44();
            switch (Buttons_s.Name)
            {
                case "input1_FIR": new Window_FIR { TD = 0 }.ShowDialog(); break;
                // The EQ steps must run before ShowDialog, because the modal call blocks until the
                // dialog closes. SetResourceReference makes the title follow the resource
                // dictionary instead of copying the text once. The channel index goes into
                // QuanJu.This_TONGDAO before setTongdao is called.
                case "out1_EQ": QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out1"); QuanJu.outputWindow.tabcontrol.SelectedIndex = 0; QuanJu.outputWindow.out_tongdao1.UserControl_Loaded(null, null); QuanJu.This_TONGDAO = 0; QuanJu.outputWindow.setTongdao(); QuanJu.outputWindow.ShowDialog(); break;
                case "out1_peak": limiter.openIndex = 1; limiter.ShowDialog(); break;
                case "out1_RMS": limiter.openIndex = 1; limiter.ShowDialog(); break;
                case "input2_FIR": new Window_FIR { TD = 1 }.ShowDialog(); break;
                case "out2_EQ": QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out2"); QuanJu.outputWindow.tabcontrol.SelectedIndex = 1; QuanJu.outputWindow.out_tongdao2.UserControl_Loaded(null, null); QuanJu.This_TONGDAO = 1; QuanJu.outputWindow.setTongdao(); QuanJu.outputWindow.ShowDialog(); break;
                case "out2_peak": limiter.openIndex = 2; limiter.ShowDialog(); break;
                case "out2_RMS": limiter.openIndex = 2; limiter.ShowDialog(); break;
                case "input3_FIR": new Window_FIR { TD = 2 }.ShowDialog(); break;
                case "out3_EQ": QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out3"); QuanJu.outputWindow.tabcontrol.SelectedIndex = 2; QuanJu.outputWindow.out_tongdao3.UserControl_Loaded(null, null); QuanJu.This_TONGDAO = 2; QuanJu.outputWindow.setTongdao(); QuanJu.outputWindow.ShowDialog(); break;
                case "out3_peak": limiter.openIndex = 3; limiter.ShowDialog(); break;
                case "out3_RMS": limiter.openIndex = 3; limiter.ShowDialog(); break;
                case "input4_FIR": new Window_FIR { TD = 3 }.ShowDialog(); break;
                case "out4_EQ": QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out4"); QuanJu.outputWindow.tabcontrol.SelectedIndex = 3; QuanJu.outputWindow.out_tongdao4.UserControl_Loaded(null, null); QuanJu.This_TONGDAO = 3; QuanJu.outputWindow.setTongdao(); QuanJu.outputWindow.ShowDialog(); break;
                case "out4_peak": limiter.openIndex = 4; limiter.ShowDialog(); break;
                case "out4_RMS": limiter.openIndex = 4; limiter.ShowDialog(); break;
                // A button name with no case opens nothing, but the popups were still cleared
                // above.
                default: break;
            }
        }

        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sl = sender as Slider;
            double slValue = 1;
            // Finer 0.1 steps are used above -20, coarse 1 steps at or below it.
            if (sl.Value > -20)
            {
                slValue = 0.1;
            }
            else
            {
                slValue = 1;
            }

            // e.Delta / 120 is integer division, so one standard notch gives ±1. A delta of 60
            // gives 0 and no move, and 240 gives 2. For example, -10 scrolled up one notch becomes
            // -9.9, while -25 becomes -24. The result is then clamped to the slider's range.
            double c = sl.Value + (e.Delta / 120) * slValue;
            if (c < sl.Minimum)
                c = sl.Minimum;
            if (c > sl.Maximum)
                c = sl.Maximum;

            sl.Value = c;


        }

        /// <summary>
        /// Same stepping and clamping rules as gain_MouseWheel.
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sl = sender as Slider;
            double slValue = 1;
            if (sl.Value > -20)
            {
                slValue = 0.1;
            }
            else
            {
                slValue = 1;
            }

            double c = sl.Value + (e.Delta / 120) * slValue;

            if (c < sl.Minimum)
                c = sl.Minimum;
            if (c > sl.Maximum)
                c = sl.Maximum;

            sl.Value = c;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sl = sender as Slider;

            // The tick spacing uses the same -20 threshold as the wheel step, so snapping matches
            // the wheel's step size.
            if (sl.Value > -20)
            {
                sl.TickFrequency = 0.1;
                sl.TickFrequency = 0.1;
            }
            else
            {
                sl.TickFrequency = 1;
                sl.TickFrequency = 1;
            }

            // Checks the hundredths digit of the value. For -9.87: Abs gives 9.87, times 100 is
            // 987, and 987 % 10 = 7, which is above 0, so the value is rounded to -9.9. Setting
            // Value raises ValueChanged again. The nested call rounds to the same number, so no
            // further change follows.
            double value = sl.Value;
            value = Math.Abs(value);
            value = (value * 100) % 10;
            if (value > 0)
            {
                sl.Value = Math.Round(sl.Value, 1);
            }

        }

        //关闭 有关弹窗
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter closes every popup, including the one holding the delay editor being typed
            // into.
            if (e.Key.ToString() == "Return")//回车
            {
                ClosePup();
            }
        }

        //绑定数据
        void Bindings()
        {
            // Two-way with a 50 ms Delay: while the delay control keeps changing, the source is
            // written only once the value has stayed still for 50 ms. Only channels 1–3 are bound.
            Binding bind = new Binding("ch_out1.DelayOut");
            bind.Source = quan;
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Delay = 50;
            out1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bind);

            Binding bind2 = new Binding("ch_out2.DelayOut");
            bind2.Source = quan;
            bind2.Mode = BindingMode.TwoWay;
            bind2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind2.Delay = 50;
            out2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bind2);

            Binding bind3 = new Binding("ch_out3.DelayOut");
            bind3.Source = quan;
            bind3.Mode = BindingMode.TwoWay;
            bind3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind3.Delay = 50;
            out3_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bind3);

        }
        //控制显示与否
        void Binding_IsEnabled()
        {
            // These are one-way bindings from myRankS flags to IsEnabled. A single Binding object
            // can serve several targets, because each SetBinding makes its own expression.
            Binding bind2 = new Binding("myRankS.out_FIR");
            bind2.Source = quan;
            bind2.Mode = BindingMode.OneWay;
            bind2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_FIR.SetBinding(Button.IsEnabledProperty, bind2);
            input2_FIR.SetBinding(Button.IsEnabledProperty, bind2);
            input3_FIR.SetBinding(Button.IsEnabledProperty, bind2);

            Binding bind3 = new Binding("myRankS.out_OEQ");
            bind3.Source = quan;
            bind3.Mode = BindingMode.OneWay;
            bind3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_EQ.SetBinding(Button.IsEnabledProperty, bind3);
            out2_EQ.SetBinding(Button.IsEnabledProperty, bind3);
            out3_EQ.SetBinding(Button.IsEnabledProperty, bind3);

            Binding bind4 = new Binding("myRankS.out_Vol");
            bind4.Source = quan;
            bind4.Mode = BindingMode.OneWay;
            bind4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_Gain.SetBinding(UIElement.IsEnabledProperty, bind4);
            out2_Gain.SetBinding(UIElement.IsEnabledProperty, bind4);
            out3_Gain.SetBinding(UIElement.IsEnabledProperty, bind4);

            Binding bind5 = new Binding("myRankS.out_Delay");
            bind5.Source = quan;
            bind5.Mode = BindingMode.OneWay;
            bind5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_delay.SetBinding(UIElement.IsEnabledProperty, bind5);
            out2_delay.SetBinding(UIElement.IsEnabledProperty, bind5);
            out3_delay.SetBinding(UIElement.IsEnabledProperty, bind5);

            Binding bind6 = new Binding("myRankS.out_Phase");
            bind6.Source = quan;
            bind6.Mode = BindingMode.OneWay;
            bind6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_Pr.SetBinding(UIElement.IsEnabledProperty, bind6);
            out2_Pr.SetBinding(UIElement.IsEnabledProperty, bind6);
            out3_Pr.SetBinding(UIElement.IsEnabledProperty, bind6);

            // One flag enables both mute controls of each channel.
            Binding bind7 = new Binding("myRankS.out_mute");
            bind7.Source = quan;
            bind7.Mode = BindingMode.OneWay;
            bind7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_mute.SetBinding(UIElement.IsEnabledProperty, bind7);
            out2_mute.SetBinding(UIElement.IsEnabledProperty, bind7);
            out3_mute.SetBinding(UIElement.IsEnabledProperty, bind7);
            out1_mute1.SetBinding(UIElement.IsEnabledProperty, bind7);
            out2_mute1.SetBinding(UIElement.IsEnabledProperty, bind7);
            out3_mute1.SetBinding(UIElement.IsEnabledProperty, bind7);

            // Peak and RMS buttons share one limiter flag, matching their shared dialog in
            // Buttons_Click.
            Binding bind9 = new Binding("myRankS.out_limiter");
            bind9.Source = quan;
            bind9.Mode = BindingMode.OneWay;
            bind9.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_peak.SetBinding(UIElement.IsEnabledProperty, bind9);
            out2_peak.SetBinding(UIElement.IsEnabledProperty, bind9);
            out3_peak.SetBinding(UIElement.IsEnabledProperty, bind9);
            out1_RMS.SetBinding(UIElement.IsEnabledProperty, bind9);
            out2_RMS.SetBinding(UIElement.IsEnabledProperty, bind9);
            out3_RMS.SetBinding(UIElement.IsEnabledProperty, bind9);
        }

        //窗口鼠标按下时，有弹窗打开时，关闭
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }
        //鼠标离开时，有弹窗打开时，关闭
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // The position is relative to this control. Popups close when the pointer leaves
            // within 10 px of the left edge, 20 px of the right, 40 px of the top or 20 px of the
            // bottom. With AW = 800, any X at 780 or more counts. Before the first SizeChanged, AW
            // and AH are 0, so every exit closes them.
            Point point = e.GetPosition(this);
            if (point.X < 10 || point.X >= AW - 20 || point.Y < 40 || point.Y >= AH - 20)
            {
                ClosePup();
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings are built on Loaded, after the named XAML elements exist. If Loaded fires
            // again, SetBinding replaces the earlier bindings.
            Bindings();
            Binding_IsEnabled();
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Popups don't stay checked after the control leaves the visual tree.
            ClosePup();
        }

        //有弹窗时
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox CPC = sender as CheckBox;
            // Keeps only one popup open. Suppose out1_delay is open and the user checks out2_Gain:
            // the new state true is saved, all six boxes are cleared, and out2_Gain is set back to
            // true.
            bool ishasCP = CPC.IsChecked.Value;//保存值
            ClosePup();//点击另一个check前，先关闭。
            CPC.IsChecked = ishasCP;//恢复值
        }

        //大小更改时,获取窗口大小
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Actual sizes are read here because they are only reliable after layout.
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }
        #region  /////////////////////////各按钮事件===========

        /// <summary>
        /// These buttons only close the popups in this control.
        /// </summary>
        private void linking_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        #endregion

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // The tip text comes from the first merged application dictionary, so it changes with
            // whichever dictionary sits at index 0.
            ResourceDictionary dict = Application.Current.Resources.MergedDictionaries[0];//引入字典
            string EQ_CPCR_TIP = (string)dict["EQ_cpcr_tip"];
            MainWindow.TipMessage(1, EQ_CPCR_TIP);
        }
    }
}
