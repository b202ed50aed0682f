/*
 * Code-behind for the three-output panel of the flow chart, working through its own QuanJu
 * instance and the static windows and channel index on QuanJu. On Loaded it builds bindings in
 * code: two-way delay values, output button names, and the IsEnabled state of each control group,
 * read from the myRankS flags. Button clicks open the limiter window or the shared EQ dialog for
 * output 1, 2 or 3. Gain and volume sliders are held to one decimal, with volume stepping by 0.1
 * above -20 and by whole units at or below it. Six delay and gain toggles act as popups that
 * ClosePup clears on clicks, Enter, mouse down, unload and pointer exit through the edge margins.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using System.IO;
using System.Xml.Serialization;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.FileTools;

namespace 上位机控制程序1.FlowChart.HS
{
    /// <summary>
    /// AT1800D_Output.xaml 的交互逻辑
    /// </summary>
    public partial class AT1800D_Output : UserControl
    {
        /// <summary>
        /// Serves as the DataContext and as the explicit Source of every binding built in Bindings
        /// and Binding_IsEnabled.
        /// </summary>
        QuanJu quan = new QuanJu();

        public AT1800D_Output()
        {
            InitializeComponent();
            this.DataContext = quan; //设置绑定
        }

        /// <summary>
        /// Unchecking the delay and gain toggles of all three outputs is what hides their popups,
        /// so any new popup toggle must be added here to close with the rest.
        /// </summary>
        public void ClosePup()
        {
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;
            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;
            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
        }

        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            // Popups are closed first so none stays open behind the limiter window or the modal EQ
            // dialog.
            ClosePup();
            Button button = sender as Button;
            switch (button.Name)
            {
                case "out1_limiter":
                    // The limiter window takes a 1-based output number, while the EQ cases below
                    // use 0-based tab and channel indexes for the same outputs.
                    new PeakLV_Window().showLimiter(1);
                    break;
                case "out2_limiter":
                    new PeakLV_Window().showLimiter(2);
                    break;
                case "out3_limiter":
                    new PeakLV_Window().showLimiter(3);
                    break;
                case "out1_EQ":
                    // SetResourceReference looks up the title by resource key as a dynamic
                    // resource, so the text follows whichever dictionary holds "out1".
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 0;
                    // This call passes null for both arguments, so the called method must not read
                    // them.
                    QuanJu.outputWindow.out_tongdao1.UserControl_Loaded(null, null);
                    // As on the input panel, the static channel index is set before setTongdao and
                    // before ShowDialog blocks until the dialog closes.
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;
                case "out2_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;
                case "out3_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;
                default:
                    break;
            }
        }

        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            // Gain always steps by 0.1 per full 120-unit notch; integer division drops partial
            // deltas, and the result is clamped to the slider range.
            double i = slider.Value + (e.Delta / 120) * 0.1;
            if (i < slider.Minimum)
            {
                i = slider.Minimum;
            }
            if (i > slider.Maximum)
            {
                i = slider.Maximum;
            }
            slider.Value = i;
        }

        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // Rounding on every change keeps gain to one decimal. The assignment re-raises this
            // handler, but the rounded value then rounds to itself.
            slider.Value = Math.Round(slider.Value, 1);
        }

        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double t = 1;
            if (slider.Value > -20)
            {
                t = 0.1;
            }
            else
            {
                t = 1;
            }
            double i = slider.Value + (e.Delta / 120) * t;
            if (i < slider.Minimum)
            {
                i = slider.Minimum;
            }
            if (i > slider.Maximum)
            {
                i = slider.Maximum;
            }
            slider.Value = i;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            if (slider.Value > -20)
            {
                slider.SmallChange = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.SmallChange = 1;
                slider.TickFrequency = 1;
            }
            double t = slider.Value;
            t = Math.Abs(t);
            // Nonzero for any value with a hundredths digit (for example 5.67 gives 7) or with
            // floating error, and rounding then trims it to one decimal.
            t = (t * 100) % 10;
            if (t > 0)
            {
                slider.Value = Math.Round(slider.Value, 1);
            }
        }

        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // The key is compared by its name, so a Return press commits the delay entry by
            // closing the popups.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }

        private void Bindings()
        {
            //时延绑定
            Binding bind = new Binding();
            // The path goes through ch_out1, so the delay control tracks whatever object that
            // property holds on quan.
            bind.Path = new PropertyPath("ch_out1.DelayOut");
            bind.Source = quan;
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // With PropertyChanged as the trigger, the 50 ms delay holds back source updates until
            // the control has been still for 50 ms, so fast edits push only the last value.
            bind.Delay = 50;
            out1_delayControl.SetBinding(DelayControl.delayProperty, bind);
            Binding bind2 = new Binding();
            bind2.Path = new PropertyPath("ch_out2.DelayOut");
            bind2.Source = quan;
            bind2.Mode = BindingMode.TwoWay;
            bind2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind2.Delay = 50;
            out2_delayControl.SetBinding(DelayControl.delayProperty, bind2);
            Binding bind3 = new Binding();
            bind3.Path = new PropertyPath("ch_out3.DelayOut");
            bind3.Source = quan;
            bind3.Mode = BindingMode.TwoWay;
            bind3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind3.Delay = 50;
            out3_delayControl.SetBinding(DelayControl.delayProperty, bind3);

            //输出线名字的绑定
            Binding bindingOut1 = new Binding();
            // One-way bindings only display the output names on the buttons; text typed elsewhere
            // never writes back through them.
            bindingOut1.Path = new PropertyPath("outNames.Name1");
            bindingOut1.Source = quan;
            bindingOut1.Mode = BindingMode.OneWay;
            bt_out1.SetBinding(ContentProperty, bindingOut1);
            Binding bindingOut2 = new Binding();
            bindingOut2.Path = new PropertyPath("outNames.Name2");
            bindingOut2.Source = quan;
            bindingOut2.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(ContentProperty, bindingOut2);
            Binding bindingOut3 = new Binding();
            bindingOut3.Path = new PropertyPath("outNames.Name3");
            bindingOut3.Source = quan;
            bindingOut3.Mode = BindingMode.OneWay;
            bt_out3.SetBinding(ContentProperty, bindingOut3);
        }

        private void Binding_IsEnabled()
        {
            //绑定按钮是否可用;

            //由于xaml不能直接绑定窗口的数据列表;因此通过绑定全局数据列表的方式进行;
            //绑定EQ是否可用
            Binding bindingEQ = new Binding();
            // One Binding object is reused for three targets; each SetBinding call creates its own
            // binding expression, so the three buttons follow the flag separately.
            bindingEQ.Path = new PropertyPath("myRankS.out_OEQ");
            bindingEQ.Source = quan;
            bindingEQ.Mode = BindingMode.OneWay;
            bindingEQ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_EQ.SetBinding(IsEnabledProperty, bindingEQ);
            out2_EQ.SetBinding(IsEnabledProperty, bindingEQ);
            out3_EQ.SetBinding(IsEnabledProperty, bindingEQ);

            //绑定增益是否可用
            Binding bindingGain = new Binding();
            bindingGain.Path = new PropertyPath("myRankS.out_Vol");
            bindingGain.Source = quan;
            bindingGain.Mode = BindingMode.OneWay;
            bindingGain.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_Gain.SetBinding(IsEnabledProperty, bindingGain);
            out2_Gain.SetBinding(IsEnabledProperty, bindingGain);
            out3_Gain.SetBinding(IsEnabledProperty, bindingGain);

            //绑定时延是否可用
            Binding bindingDelay = new Binding();
            bindingDelay.Path = new PropertyPath("myRankS.out_Delay");
            bindingDelay.Source = quan;
            bindingDelay.Mode = BindingMode.OneWay;
            bindingDelay.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_delay.SetBinding(IsEnabledProperty, bindingDelay);
            out2_delay.SetBinding(IsEnabledProperty, bindingDelay);
            out3_delay.SetBinding(IsEnabledProperty, bindingDelay);

            //绑定相位是否可用
            Binding bindingPhase = new Binding();
            bindingPhase.Path = new PropertyPath("myRankS.out_Phase");
            bindingPhase.Source = quan;
            bindingPhase.Mode = BindingMode.OneWay;
            bindingPhase.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_Pr.SetBinding(IsEnabledProperty, bindingPhase);
            out2_Pr.SetBinding(IsEnabledProperty, bindingPhase);
            out3_Pr.SetBinding(IsEnabledProperty, bindingPhase);

            //绑定噪声是否可用
            Binding bindingNoise = new Binding();
            bindingNoise.Path = new PropertyPath("myRankS.out_Noise");
            bindingNoise.Source = quan;
            bindingNoise.Mode = BindingMode.OneWay;
            bindingNoise.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_noise.SetBinding(IsEnabledProperty, bindingNoise);
            out2_noise.SetBinding(IsEnabledProperty, bindingNoise);
            out3_noise.SetBinding(IsEnabledProperty, bindingNoise);

            //绑定输出静音和噪声静音是否可用
            Binding bindingMute = new Binding();
            bindingMute.Path = new PropertyPath("myRankS.out_mute");
            bindingMute.Source = quan;
            bindingMute.Mode = BindingMode.OneWay;
            bindingMute.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_mute.SetBinding(IsEnabledProperty, bindingMute);
            out2_mute.SetBinding(IsEnabledProperty, bindingMute);
            out3_mute.SetBinding(IsEnabledProperty, bindingMute);
            // The mute flag enables two control sets per output, the mute and mute1 controls, six
            // targets in all.
            out1_mute1.SetBinding(IsEnabledProperty, bindingMute);
            out2_mute1.SetBinding(IsEnabledProperty, bindingMute);
            out3_mute1.SetBinding(IsEnabledProperty, bindingMute);

            //绑定限幅器是否可用
            Binding bindingLimiter = new Binding();
            bindingLimiter.Path = new PropertyPath("myRankS.out_limiter");
            bindingLimiter.Source = quan;
            bindingLimiter.Mode = BindingMode.OneWay;
            bindingLimiter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_limiter.SetBinding(IsEnabledProperty, bindingLimiter);
            out2_limiter.SetBinding(IsEnabledProperty, bindingLimiter);
            out3_limiter.SetBinding(IsEnabledProperty, bindingLimiter);
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point position = e.GetPosition(this);
            // The same edge margins as the input panel apply: 10 left, 40 top, 20 right and
            // bottom, against the size cached in AW and AH.
            if (position.X < 10 || position.X >= AW - 20 || position.Y < 40 || position.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the visual tree, and each
            // SetBinding then replaces the earlier binding on that property.
            Bindings();
            Binding_IsEnabled();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox button = sender as CheckBox;
            // The clicked toggle's state is restored after ClosePup clears all six, so at most one
            // delay or gain popup stays open.
            bool tmp = (bool)button.IsChecked;
            ClosePup();
            button.IsChecked = tmp;
        }
        /// <summary>
        /// Cached by UserControl_SizeChanged for the exit test in UserControl_MouseLeave; both are
        /// 0 until the first size change.
        /// </summary>
        private double AH = 0, AW = 0;
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        private void InputDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
            FlowChartTool.InputClick();
            // Marking the event handled stops the bubbling mouse-down from reaching ancestor
            // handlers after the input panel has been opened.
            e.Handled = true;
        }

    }
}
