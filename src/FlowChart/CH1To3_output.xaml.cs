/*
 * A WPF control that lays out one output stage as a flow chart and opens the matching editor when
 * a block is clicked. Input FIR buttons open a new Window_FIR, EQ buttons reuse the shared
 * QuanJu.outputWindow, and peak or RMS buttons open a LimiterWindow44. A QuanJu instance is both
 * the DataContext and the source of every binding built in code. The constructor sets that source
 * and trims the layout, then each Loaded event builds the delay and IsEnabled bindings. The delay
 * and gain toggles are unchecked together by ClosePup, which every click, leave and unload handler
 * calls before doing its own work.
 */
using 上位机控制程序1.MyWindows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// CH1To3_output.xaml 的交互逻辑
    /// </summary>
    public partial class CH1To3_output : UserControl
    {
        /// <summary>
        /// Cached by UserControl_SizeChanged for the leave test; both stay 0 until the first size
        /// change, so until then any leave position counts as outside the band.
        /// </summary>
        double AH;
        double AW;
        /// <summary>
        /// The single data instance behind DataContext and all code bindings; InitQ12E also reads
        /// Basic.OutTDNum from it.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// A window that has never been shown reports IsLoaded false, so the first connect click
        /// replaces this starting instance with a new window that is then shown.
        /// </summary>
        LinkWindows link = new LinkWindows();
        public CH1To3_output()
        {
            // Must run before InitQ12E, which changes the row heights of named grids created here.
            InitializeComponent();
            //初始化数据源
            this.DataContext = quan;
            //初始化界面
            InitQ12E();
        }
        //连线
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // Only one connection window is kept: a new one is built and shown when the current
            // one is not loaded, otherwise the open one is brought to the front.
            if (link.IsLoaded == false)
            {
                link = new LinkWindows();
                link.Show();
            }
            else
            {
                link.Activate();
            }
        }
        //关闭弹窗
        public void ClosePup()
        {
            // Unchecks the delay and gain toggles of outputs 1 to 3.
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;

            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;

            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
        }
        //input滤波器
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            // The dispatch depends on sender being a Button, since its Name is read unchecked; a
            // name not listed falls to default and does nothing.
            ClosePup();
            Button _button = sender as Button;
            LimiterWindow44 limitewin = new LimiterWindow44();
            switch (_button.Name)
            {
                // FIR windows take a zero-based channel in TD (input1 gives 0, input4 gives 3) and
                // a fresh window is opened modally for each click.
                case "input1_FIR":
                    Window_FIR window_FIR = new Window_FIR();
                    window_FIR.TD = 0;
                    window_FIR.ShowDialog();          
                    break;
                // EQ clicks reuse the one shared output window: its title is tied by resource
                // reference to key "out1", tab 0 is selected, that tab's Loaded handler is called
                // directly with null arguments, and This_TONGDAO gets the same zero-based index
                // before setTongdao and the modal ShowDialog.
                case "out1_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.outputWindow.out_tongdao1.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;
                // Peak and RMS open the same limiter window with the same openIndex; this index is
                // one-based (out1 gives 1), unlike TD and the tab index.
                case "out1_peak":
                    limitewin.openIndex = 1;
                    limitewin.ShowDialog();
                    break;
                case "out1_RMS":
                    limitewin.openIndex = 1;
                    limitewin.ShowDialog();
                    break;
                case "input2_FIR":
                    Window_FIR window_FIR2 = new Window_FIR();
                    window_FIR2.TD = 1;
                    window_FIR2.ShowDialog();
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
                    limitewin.openIndex = 2;
                    limitewin.ShowDialog();
                    break;
                case "out2_RMS":
                    limitewin.openIndex = 2;
                    limitewin.ShowDialog();
                    break;
                case "input3_FIR":
                    Window_FIR window_FIR3 = new Window_FIR();
                    window_FIR3.TD = 2;
                    window_FIR3.ShowDialog();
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
                    limitewin.openIndex = 3;
                    limitewin.ShowDialog();
                    break;
                case "out3_RMS":
                    limitewin.openIndex = 3;
                    limitewin.ShowDialog();
                    break;
                // The fourth channel follows the same mapping: TD 3, tab 3 with This_TONGDAO 3,
                // and openIndex 4.
                case "input4_FIR":
                    Window_FIR window_FIR4 = new Window_FIR();
                    window_FIR4.TD = 3;
                    window_FIR4.ShowDialog();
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
                    limitewin.openIndex = 4;
                    limitewin.ShowDialog();
                    break;
                case "out4_RMS":
                    limitewin.openIndex = 4;
                    limitewin.ShowDialog();
                    break;
                default:
                    break;
            }
        }

        //滚轮增益控制      
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider gain = sender as Slider;
            double f = 1;
            // The wheel step is 0.1 above -20 and 1 at -20 or below, so fine steps apply near the
            // top of the range.
            if (gain.Value > -20)
            {
                f = 0.1;
            }
            else
            {
                f = 1;
            }
            // Delta and MouseWheelDeltaForOneLine are both int, so the division is integral before
            // scaling: at -5 one notch up (Delta 120) gives 1 × 0.1, so -4.9; at -30 one notch
            // down gives -1 × 1, so -31; a Delta under 120 in size adds nothing.
            double value = gain.Value + e.Delta / Mouse.MouseWheelDeltaForOneLine * f;
            // The result is clamped to the slider's own Minimum and Maximum.
            if (value < gain.Minimum)
            {
                value = gain.Minimum;
            }
            if (value > gain.Maximum)
            {
                value = gain.Maximum;
            }
            // Assigning Value raises gain_ValueChanged, which rounds the result to one decimal.
            gain.Value = value;
        }

        //滚轮音量控制
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider volume = sender as Slider;
            double f = 1;
            // Same stepping as gain_MouseWheel: 0.1 above -20, 1 at or below it, with integer
            // notch counting and clamping.
            if (volume.Value > -20)
            {
                f = 0.1;
            }
            else
            {
                f = 1;
            }
            double value = volume.Value + e.Delta / Mouse.MouseWheelDeltaForOneLine * f;
            if (value < volume.Minimum)
            {
                value = volume.Minimum;
            }
            if (value > volume.Maximum)
            {
                value = volume.Maximum;
            }
            volume.Value = value;
        }
        //音量在-20dB以下时，和详细弹窗同步
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider volume = sender as Slider;
            // Tick spacing follows the wheel step, 0.1 above -20 and 1 at or below it.
            if (volume.Value > -20)
            {
                volume.TickFrequency = 0.1;
                volume.TickFrequency = 0.1;
            }
            else
            {
                volume.TickFrequency = 1;
                volume.TickFrequency = 1;
            }

            // The hundredths digit of the absolute value is taken; any nonzero remainder, such as
            // -3.25 giving 325 % 10 = 5, causes a round to one decimal (-3.2 under Math.Round's
            // default to-even rule).
            double VoludeV = volume.Value;
            VoludeV = Math.Abs(VoludeV);
            VoludeV = (VoludeV * 100) % 10;
            if (VoludeV > 0)
            {
                // Setting Value raises this handler again with the rounded value; if that value is
                // unchanged the dependency property raises no further event, so the repeat stops.
                volume.Value = Math.Round(volume.Value, 1);
            }
        }

        //delay绑定
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Return in the delay entry closes the popups.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        //双向绑定延时参数
        private void Bindings()
        {
            //delay1
            Binding myBinding = new Binding("ch_out1.DelayOut");
            // Each output's delay control is bound two-way to quan.ch_outN.DelayOut; edits are
            // pushed on every change but, with Delay 50, only after 50 ms without further changes.
            myBinding.Source = quan;
            myBinding.Mode = BindingMode.TwoWay;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding.Delay = 50;
            // SetBinding replaces any earlier binding, so rebuilding these on each Loaded event
            // leaves one binding per control.
            out1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, myBinding);
            //delay2
            Binding myBinding2 = new Binding("ch_out2.DelayOut");
            myBinding2.Source = quan;
            myBinding2.Mode = BindingMode.TwoWay;
            myBinding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding2.Delay = 50;
            out2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, myBinding2);
            //delay3
            Binding myBinding3 = new Binding("ch_out3.DelayOut");
            myBinding3.Source = quan;
            myBinding3.Mode = BindingMode.TwoWay;
            myBinding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding3.Delay = 50;
            out3_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, myBinding3);
        }
        //绑定IsEnabled属性
        private void Binding_IsEnabled()
        {
            //输入FIR
            Binding myBing_input = new Binding("myRankS.out_FIR");
            // One Binding object serves three targets, and each SetBinding makes its own
            // expression; OneWay means the myRankS flags turn controls on or off and are never
            // written back.
            myBing_input.Source = quan;
            myBing_input.Mode = BindingMode.OneWay;
            myBing_input.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_FIR.SetBinding(IsEnabledProperty, myBing_input);
            input2_FIR.SetBinding(IsEnabledProperty, myBing_input);
            input3_FIR.SetBinding(IsEnabledProperty, myBing_input);

            //输出均衡
            Binding myBing_OEQ = new Binding("myRankS.out_OEQ");
            myBing_OEQ.Source = quan;
            myBing_OEQ.Mode = BindingMode.OneWay;
            myBing_OEQ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_EQ.SetBinding(IsEnabledProperty, myBing_OEQ);
            out2_EQ.SetBinding(IsEnabledProperty, myBing_OEQ);
            out3_EQ.SetBinding(IsEnabledProperty, myBing_OEQ);

            //增益
            Binding myBing_out_Vol = new Binding("myRankS.out_Vol");
            myBing_out_Vol.Source = quan;
            myBing_out_Vol.Mode = BindingMode.OneWay;
            myBing_out_Vol.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_Gain.SetBinding(IsEnabledProperty, myBing_out_Vol);
            out2_Gain.SetBinding(IsEnabledProperty, myBing_out_Vol);
            out3_Gain.SetBinding(IsEnabledProperty, myBing_out_Vol);

            //延时
            Binding myBing_out_Delay = new Binding("myRankS.out_Delay");
            myBing_out_Delay.Source = quan;
            myBing_out_Delay.Mode = BindingMode.OneWay;
            myBing_out_Delay.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_delay.SetBinding(IsEnabledProperty, myBing_out_Delay);
            out2_delay.SetBinding(IsEnabledProperty, myBing_out_Delay);
            out3_delay.SetBinding(IsEnabledProperty, myBing_out_Delay);

            //相位
            Binding myBing_out_Phase = new Binding("myRankS.out_Phase");
            myBing_out_Phase.Source = quan;
            myBing_out_Phase.Mode = BindingMode.OneWay;
            myBing_out_Phase.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_Pr.SetBinding(IsEnabledProperty, myBing_out_Phase);
            out2_Pr.SetBinding(IsEnabledProperty, myBing_out_Phase);
            out3_Pr.SetBinding(IsEnabledProperty, myBing_out_Phase);

            //噪音
            Binding myBing_out_Noise = new Binding("myRankS.out_Noise");
            myBing_out_Noise.Source = quan;
            myBing_out_Noise.Mode = BindingMode.OneWay;
            myBing_out_Noise.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_noise.SetBinding(IsEnabledProperty, myBing_out_Noise);
            out2_noise.SetBinding(IsEnabledProperty, myBing_out_Noise);
            out3_noise.SetBinding(IsEnabledProperty, myBing_out_Noise);

            //静音
            Binding myBing_mute = new Binding("myRankS.out_mute");
            myBing_mute.Source = quan;
            myBing_mute.Mode = BindingMode.OneWay;
            myBing_mute.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_mute.SetBinding(IsEnabledProperty, myBing_mute);
            out2_mute.SetBinding(IsEnabledProperty, myBing_mute);
            out3_mute.SetBinding(IsEnabledProperty, myBing_mute);

            //静音
            Binding myBing_mute1 = new Binding("myRankS.out_mute");
            myBing_mute1.Source = quan;
            myBing_mute1.Mode = BindingMode.OneWay;
            myBing_mute1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_mute1.SetBinding(IsEnabledProperty, myBing_mute1);
            out2_mute1.SetBinding(IsEnabledProperty, myBing_mute1);
            out3_mute1.SetBinding(IsEnabledProperty, myBing_mute1);

            //limiter
            Binding myBing_limiter = new Binding("myRankS.out_limiter");
            myBing_limiter.Source = quan;
            myBing_limiter.Mode = BindingMode.OneWay;
            myBing_limiter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Peak and RMS controls of all three outputs share the single out_limiter flag.
            out1_peak.SetBinding(IsEnabledProperty, myBing_limiter);
            out2_peak.SetBinding(IsEnabledProperty, myBing_limiter);
            out3_peak.SetBinding(IsEnabledProperty, myBing_limiter);
            out1_RMS.SetBinding(IsEnabledProperty, myBing_limiter);
            out2_RMS.SetBinding(IsEnabledProperty, myBing_limiter);
            out3_RMS.SetBinding(IsEnabledProperty, myBing_limiter);
        }

        //关弹窗
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }
        //鼠标移走，小窗口消失
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // The position is relative to this control. Popups close only when the pointer leaves
            // through a margin band: left 10, top 40, right and bottom 20. With AW 800, leaving at
            // X 790 closes them (790 >= 780), while leaving at (400, 300) with AH 600 keeps them
            // open.
            Point pt = e.GetPosition(this);

            if (pt.X < 10 || pt.X >= AW - 20 || pt.Y < 40 || pt.Y >= AH - 20)
            {
                ClosePup();
            }
        }
        //加载
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded event; delay bindings are created before the IsEnabled
            // bindings.
            Bindings();
            Binding_IsEnabled();
        }

        //解载
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // The connection window is closed only when it is loaded, so it does not outlive this
            // control.
            if (link.IsLoaded == true)
            {
                link.Close();
            }
        }
        //点击弹窗按钮
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // The checkbox has already toggled when this runs; its new state is saved, all popups
            // are closed, then the state is restored, so at most one toggle stays checked. The
            // bool cast needs a two-state checkbox, because a null IsChecked throws.
            CheckBox ch = sender as CheckBox;
            bool isc = (bool)ch.IsChecked;
            ClosePup();
            ch.IsChecked = isc;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Feeds the margin test in UserControl_MouseLeave.
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        //初始化显示
        public void InitQ12E()
        {
            // Only an output count of 2 changes the layout: the third-output rows of several grids
            // are set to zero height and the input arrow grid is fixed at 200. Any other count
            // keeps the XAML layout. The constructor calls this once, so a later count change
            // needs another call.
            if (quan.Basic.OutTDNum == 2)
            {
                out1_Ani.RowDefinitions[2].Height = new GridLength(0);
                out_c.RowDefinitions[1].Height = new GridLength(0);
                grid_arrow1.RowDefinitions[2].Height = new GridLength(0);

                gd_inArrow.Height = 200;
                gd_inArrow.RowDefinitions[1].Height = new GridLength(0);
            }
        }

        //连线
        private void linking_Click(object sender, RoutedEventArgs e)
        {
            // Same open-or-activate logic as Button_Click for the shared connection window.
            ClosePup();
            if (link.IsLoaded == false)
            {
                link = new LinkWindows();
                link.Show();
            }
            else
            {
                link.Activate();
            }
        }

        /// <summary>
        /// Closes all delay and gain toggles.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }       

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // The tip text is looked up in the first merged dictionary of the application; this
            // throws when no merged dictionary exists, and a missing key yields a null string.
            ResourceDictionary rd = Application.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1, (string)rd["EQ_cpcr_tip"]);
        }
        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider gain = sender as Slider;
            // Rounds to one decimal on every change; setting the same value raises no new event,
            // so this does not loop.
            gain.Value = Math.Round(gain.Value, 1);
        }
    }
}
