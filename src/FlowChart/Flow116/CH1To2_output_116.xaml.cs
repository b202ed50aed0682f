/*
 * Code-behind for a flowchart block with output channels one and two. For each channel it binds
 * delay two-way and display names one-way to its own QuanJu, and ties enabled states to myRankS
 * flags. It opens FIR, output EQ or limiter windows chosen by button name. On Loaded it collapses
 * the second channel when only one output exists, hides the noise controls for one flow type, and
 * then builds the bindings. Four toggles (delay and gain per channel) act as popups: ClosePup
 * unchecks them all, and the click, mouse, key and unload handlers call it to close the rest.
 * Sliders take mouse-wheel steps and are rounded to one decimal.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.FlowChart.Flow116
{
    /// <summary>
    /// CH1To2_output_116.xaml 的交互逻辑
    /// </summary>
    public partial class CH1To2_output_116 : UserControl
    {
        /// <summary>
        /// Last ActualHeight/ActualWidth from UserControl_SizeChanged; 0 until the first size
        /// change.
        /// </summary>
        private double AH = 0;
        private double AW = 0;
        /// <summary>
        /// Same object as the DataContext; every code-built binding names it as Source.
        /// </summary>
        private QuanJu quan = new QuanJu();

        public CH1To2_output_116()
        {
            InitializeComponent();
            this.DataContext = quan;
        }

        public void ClosePup()
        {
            // Unchecking each toggle closes its popup; all four are reset, whichever was open.
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;
            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;
        }
        /// <summary>
        /// 通用的点击事件，可根据Button的Name属性判断具体功能
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            // Popups close before any dialog opens, so none stays open behind a modal window.
            ClosePup();
            Button bt = sender as Button;
            switch (bt.Name)
            {
                case "input1_FIR":
                    // FIR windows take a 0-based channel (TD 0 or 1), while the limiter calls
                    // below pass 1 or 2.
                    Window_FIR WF = new Window_FIR() { TD = 0 };
                    WF.ShowDialog();
                    break;
                case "out1_EQ":
                    // The shared output dialog is reconfigured on each open: title resource, tab,
                    // then a manual reload of that channel's page so it shows current values.
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.outputWindow.out_tongdao1.UserControl_Loaded(null, null);
                    // Channel index and setTongdao must be set before ShowDialog, which blocks
                    // until the dialog closes.
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;
                case "out1_limiter":
                    LimiterWindow limiter = new LimiterWindow();
                    // showLimiter takes the 1-based output number.
                    limiter.showLimiter(1);
                    break;
                case "input2_FIR":
                    Window_FIR WF2 = new Window_FIR() { TD = 1 };
                    WF2.ShowDialog();
                    break;
                case "out2_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.outputWindow.out_tongdao2.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;
                case "out2_limiter":
                    LimiterWindow limiter2 = new LimiterWindow();
                    limiter2.showLimiter(2);
                    break;
                default: break;
            }
        }
        /// <summary>
        /// 鼠标滚轮调节增益
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s1 = sender as Slider;
            double ran = 1.0;
            // Above -20 a notch moves 0.1; at -20 or below it moves 1.0, so fine steps apply only
            // at the top of the range.
            if (s1.Value > -20)
            {
                ran = 0.1;
            }
            else
            {
                ran = 1.0;
            }
            // e.Delta / 120 is integer division, done before the multiply. One notch up at -10
            // gives -10 + 1 × 0.1 = -9.9. One notch down at -30 gives -30 + (-1) × 1.0 = -31. A
            // delta below 120 in size yields 0 and no change.
            double temp = s1.Value + e.Delta / 120 * ran;
            // Clamped by hand because the sum can pass the slider's Minimum or Maximum.
            if (temp < s1.Minimum)
            { temp = s1.Minimum; }
            if (temp > s1.Maximum)
            {
                temp = s1.Maximum;
            }
            // This assignment raises ValueChanged, which then rounds the result.
            s1.Value = temp;
        }
        /// <summary>
        /// 数值发生变化时，保留一位小数
        /// </summary>
        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s1 = sender as Slider;
            // Writing the rounded value raises the event once more; that pass finds the value
            // already rounded and changes nothing.
            s1.Value = Math.Round(s1.Value, 1);
        }
        /// <summary>
        /// 敲击回车键，收起弹出窗体
        /// </summary>
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Compares the key's name text; only the key printing as Return closes the popups.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        /// <summary>
        /// 初始化数据绑定
        /// </summary>
        private void Bindings()
        {
            // TwoWay with Delay = 50: control edits reach ch_out1 after changes pause for 50 ms,
            // and source changes reach the control at once.
            Binding binding1 = new Binding("ch_out1.DelayOut") { Source = quan };
            binding1.Mode = BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding1.Delay = 50;
            out1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding1);

            Binding binding2 = new Binding("ch_out2.DelayOut") { Source = quan };
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Delay = 50;
            out2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding2);

            // Under this check the output buttons show the live channel names, tagged A and B.
            if (Uesr.ISVN(117))
            {
                Binding binding5 = new Binding("outNames.Name1") { Source = quan };
                binding5.Mode = BindingMode.OneWay;
                // Replaces the "output" resource reference that UserControl_Loaded may have set
                // just before, because this later setter on ContentProperty wins.
                bt_out1.SetBinding(ContentProperty, binding5);
                bt_out1.Tag = "A";

                Binding binding6 = new Binding("outNames.Name2") { Source = quan };
                binding6.Mode = BindingMode.OneWay;
                bt_out2.SetBinding(ContentProperty, binding6);
                bt_out2.Tag = "B";
            }
        }
        /// <summary>
        /// 刷新界面上控件可用性
        /// </summary>
        private void Binding_IsEnabled()
        {
            // Each permission flag is one OneWay binding shared by the matching control of both
            // channels, so the two outputs are always enabled alike.
            Binding binding1 = new Binding("myRankS.out_OEQ") { Source = quan };
            binding1.Mode = BindingMode.OneWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_EQ.SetBinding(IsEnabledProperty, binding1);
            out2_EQ.SetBinding(IsEnabledProperty, binding1);

            Binding binding2 = new Binding("myRankS.out_Vol") { Source = quan };
            binding2.Mode = BindingMode.OneWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_Gain.SetBinding(IsEnabledProperty, binding2);
            out2_Gain.SetBinding(IsEnabledProperty, binding2);

            Binding binding3 = new Binding("myRankS.out_Delay") { Source = quan };
            binding3.Mode = BindingMode.OneWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_delay.SetBinding(IsEnabledProperty, binding3);
            out2_delay.SetBinding(IsEnabledProperty, binding3);

            Binding binding4 = new Binding("myRankS.out_Phase") { Source = quan };
            binding4.Mode = BindingMode.OneWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_Pr.SetBinding(IsEnabledProperty, binding4);
            out2_Pr.SetBinding(IsEnabledProperty, binding4);

            Binding binding5 = new Binding("myRankS.out_Noise") { Source = quan };
            binding5.Mode = BindingMode.OneWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_noise.SetBinding(IsEnabledProperty, binding5);
            out2_noise.SetBinding(IsEnabledProperty, binding5);

            Binding binding6 = new Binding("myRankS.out_mute") { Source = quan };
            binding6.Mode = BindingMode.OneWay;
            binding6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_mute.SetBinding(IsEnabledProperty, binding6);
            out2_mute.SetBinding(IsEnabledProperty, binding6);
            // The mute flag drives four controls, two per channel.
            out1_mute1.SetBinding(IsEnabledProperty, binding6);
            out2_mute1.SetBinding(IsEnabledProperty, binding6);

            Binding binding7 = new Binding("myRankS.out_limiter") { Source = quan };
            binding7.Mode = BindingMode.OneWay;
            binding7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_limiter.SetBinding(IsEnabledProperty, binding7);
            out2_limiter.SetBinding(IsEnabledProperty, binding7);
        }
        /// <summary>
        /// 控件点展开事件(主要针对触屏)
        /// </summary>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }
        /// <summary>
        /// 鼠标离开控件的点击事件
        /// </summary>
        private void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Point p = e.GetPosition(this);
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }
        /// <summary>
        /// 控件初始化
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // With exactly one output channel, the second channel's panel and both borders are
            // collapsed, and output 1's arrow and caption are adjusted.
            if (quan.Basic.OutTDNum == 1)
            {
                SP_CH2.Visibility = Visibility.Collapsed;
                arrow1.Width = 50;
                // Generic caption from resources; Bindings may replace it with the live name.
                bt_out1.SetResourceReference(ContentProperty, "output");
                Border1.Visibility = Visibility.Collapsed;
                Border2.Visibility = Visibility.Collapsed;
            }

            // Noise controls are hidden for this flow only; their enabled state is still bound
            // below.
            if (Uesr.IsFlow("g"))
            {
                out1_noise.Visibility = Visibility.Collapsed;
                out2_noise.Visibility = Visibility.Collapsed;
            }

            // Runs after the layout changes so that the name binding overrides the caption set
            // above. Both calls repeat on every Loaded.
            Bindings();
            Binding_IsEnabled();
        }
        /// <summary>
        /// 卸载事件
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        /// <summary>
        /// 界面上通用的多选框的点击事件
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // State is saved before ClosePup and restored after, so the clicked toggle keeps its
            // new state while the others close. The cast needs IsChecked to be non-null.
            CheckBox cb = sender as CheckBox;
            bool flag = (bool)cb.IsChecked;
            ClosePup();
            cb.IsChecked = flag;
        }
        /// <summary>
        /// 控件大小发生变化的事件
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Cached for the edge test in UserControl_MouseLeave.
            AH = ActualHeight;
            AW = ActualWidth;
        }
        /// <summary>
        /// 点击输出按钮，收起弹出窗体
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            // Only closes the popups; no view switch happens here.
            ClosePup();
        }
        /// <summary>
        /// 输入跳转
        /// </summary>
        private void InputDown(object sender, MouseButtonEventArgs e)
        {
            // Popups close even when the check below fails and no jump follows.
            ClosePup();
            if (Uesr.ISVN(117))
            {
                FileTools.FlowChartTool.InputClick();
                // Marks the routed event handled so handlers on ancestors do not also react to
                // this press.
                e.Handled = true;
            }
        }
    }
}
