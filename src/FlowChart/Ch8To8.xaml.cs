/*
 * Drives an eight-input, eight-output routing panel with two views, an input strip (grid_intput)
 * and an output strip (grid_out), and swaps between them by animating their widths. The CK_out and
 * CK_in check boxes start a swap, the paired animations run at the same time, and the Completed
 * handler of the growing strip sets the final visibility and check states and then reselects the
 * main window's tab. All per-channel delay boxes are bound two-way to one shared QuanJu instance,
 * which is also the DataContext. Nearly every interaction first calls ClosePup, which unchecks the
 * 48 per-channel toggles before the handler does its own work.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Input;
using 上位机控制程序1.Page;
using 上位机控制程序1.MyWindows;
namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// Ch8To8.xaml 的交互逻辑
    /// </summary>
    public partial class Ch8To8 : UserControl
    {
        /// <summary>
        /// Link window handle; replaced by a fresh instance in linking_Click once the previous one
        /// is no longer loaded, and closed in UserControl_Unloaded.
        /// </summary>
        LinkWindows link = new LinkWindows();
        /// <summary>
        /// Width of the strip being hidden, captured in the click handlers before any animation
        /// starts; it is the From of the shrinking animation and the To of the growing one.
        /// </summary>
        private double width;
        /// <summary>
        /// Duration in seconds of every width animation; both strips animate for this same 0.25 s,
        /// so the swap looks like one motion.
        /// </summary>
        private double ms =0.25;
        /// <summary>
        /// Data model shared by the XAML bindings (through DataContext), the code bindings in
        /// Bindings, and the mute logic in ClearPClick.
        /// </summary>
        QuanJu quan = new QuanJu();

        public Ch8To8()
        {
            InitializeComponent();
            // Setting the DataContext here, before Loaded, lets XAML bindings with no explicit
            // source resolve against quan from the first layout pass.
            this.DataContext = quan;
        }

        private void CK_out1_Click(object sender, RoutedEventArgs e)
        {
            // Switch to the output view: out check boxes are disabled during the swap so they
            // can't start a second animation, and unchecked until OutAnimation_end checks them
            // once the swap is finished.
            ClosePup();
            // Read before grid_out is shown and before anything is animated, so the value is the
            // full width of the visible input strip.
            width = grid_intput.ActualWidth;
            CK_out1.IsEnabled = false;
            CK_out2.IsEnabled = false;
            CK_out3.IsEnabled = false;
            CK_out4.IsEnabled = false;
            CK_out5.IsEnabled = false;
            CK_out6.IsEnabled = false;
            CK_out7.IsEnabled = false;
            CK_out8.IsEnabled = false;
            CK_out1.IsChecked = false;
            CK_out2.IsChecked = false;
            CK_out3.IsChecked = false;
            CK_out4.IsChecked = false;
            CK_out5.IsChecked = false;
            CK_out6.IsChecked = false;
            CK_out7.IsChecked = false;
            CK_out8.IsChecked = false;
            // grid_out must be visible before OutAnimation2 grows it, and grid_arrow stays hidden
            // until OutAnimation_end shows it again.
            grid_out.Visibility = Visibility.Visible;
            grid_arrow.Visibility = Visibility.Collapsed;
            input_c.Visibility = Visibility.Visible;
            OutAnimation();
        }

        /// <summary>
        /// Switch back to the input view: input boxes are unchecked until InputAnimation_end checks
        /// them, and the out boxes are re-enabled here because CK_out1_Click disabled them.
        /// </summary>
        private void CK_in1_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // The output strip is the one currently visible, so its width sets the size of both
            // animations.
            width = grid_out.ActualWidth;
            CK_in1.IsChecked = false;
            CK_in2.IsChecked = false;
            CK_in3.IsChecked = false;
            CK_in4.IsChecked = false;
            CK_in5.IsChecked = false;
            CK_in6.IsChecked = false;
            CK_in7.IsChecked = false;
            CK_in8.IsChecked = false;
            CK_out1.IsEnabled = true;
            CK_out2.IsEnabled = true;
            CK_out3.IsEnabled = true;
            CK_out4.IsEnabled = true;
            CK_out5.IsEnabled = true;
            CK_out6.IsEnabled = true;
            CK_out7.IsEnabled = true;
            CK_out8.IsEnabled = true;
            InputAnimation();
        }

        #region 动画
        /// <summary>
        /// Starts both halves of the swap in the same call, so grid_intput shrinks and grid_out
        /// grows together over ms seconds.
        /// </summary>
        public void OutAnimation()
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromSeconds(ms));
            // With FillBehavior.Stop, Width goes back to its base value once the animation ends,
            // so OutAnimation_end has to collapse grid_intput or it would reappear at full size.
            animation.FillBehavior = FillBehavior.Stop;
            animation.From = width;
            animation.To = 0;
            grid_intput.BeginAnimation(FrameworkElement.WidthProperty, animation);
            // Only the second animation has a Completed handler; both have the same duration, so
            // its completion also marks the end of the shrink.
            OutAnimation2();
        }

        public void OutAnimation2()
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromSeconds(ms));
            // A new handler is attached to each new animation object, so each swap runs
            // OutAnimation_end once.
            animation.Completed += new EventHandler(OutAnimation_end);
            animation.FillBehavior = FillBehavior.Stop;
            animation.From = 0;
            animation.To = width;
            grid_out.BeginAnimation(FrameworkElement.WidthProperty, animation);
        }

        /// <summary>
        /// Completion step of the output swap: hides the shrunk input strip, shows the arrow grid,
        /// sets the final check states so only the out boxes read as selected, then refreshes the
        /// tab.
        /// </summary>
        public void OutAnimation_end(object s,EventArgs e)
        {
            grid_arrow.Visibility = Visibility.Visible;
            grid_intput.Visibility = Visibility.Collapsed;
            CK_in1.IsChecked = false;
            CK_in2.IsChecked = false;
            CK_in3.IsChecked = false;
            CK_in4.IsChecked = false;
            CK_in5.IsChecked = false;
            CK_in6.IsChecked = false;
            CK_in7.IsChecked = false;
            CK_in8.IsChecked = false;
            // The out boxes stay disabled after this point; only CK_in1_Click enables them again.
            CK_out1.IsChecked = true;
            CK_out2.IsChecked = true;
            CK_out3.IsChecked = true;
            CK_out4.IsChecked = true;
            CK_out5.IsChecked = true;
            CK_out6.IsChecked = true;
            CK_out7.IsChecked = true;
            CK_out8.IsChecked = true;
            End_animation();
        }

        /// <summary>
        /// Mirror of OutAnimation: grid_out shrinks from width to 0 while InputAnimation2 grows
        /// grid_intput from 0 to width.
        /// </summary>
        public void InputAnimation()
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromSeconds(ms));
            animation.FillBehavior = FillBehavior.Stop;
            animation.From = width;
            animation.To = 0;
            grid_out.BeginAnimation(FrameworkElement.WidthProperty, animation);
            InputAnimation2();
        }

        public void InputAnimation2()
        {
            // Unlike the output path, visibility is set here rather than in the click handler, so
            // grid_intput is visible before its growth animation starts.
            grid_intput.Visibility = Visibility.Visible;
            grid_arrow.Visibility = Visibility.Collapsed;
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromSeconds(ms));
            animation.Completed += new EventHandler(InputAnimation_end);
            animation.FillBehavior = FillBehavior.Stop;
            animation.From = 0;
            animation.To = width;
            grid_intput.BeginAnimation(FrameworkElement.WidthProperty, animation);
        }

        /// <summary>
        /// Completion step of the input swap: collapses the output strip and input_c, sets the
        /// final check states so only the input boxes read as selected, then refreshes the tab.
        /// </summary>
        public void InputAnimation_end(object s, EventArgs e)
        {
            grid_out.Visibility = Visibility.Collapsed;
            input_c.Visibility = Visibility.Collapsed;
            CK_out1.IsChecked = false;
            CK_out2.IsChecked = false;
            CK_out3.IsChecked = false;
            CK_out4.IsChecked = false;
            CK_out5.IsChecked = false;
            CK_out6.IsChecked = false;
            CK_out7.IsChecked = false;
            CK_out8.IsChecked = false;
            CK_in1.IsChecked = true;
            CK_in2.IsChecked = true;
            CK_in3.IsChecked = true;
            CK_in4.IsChecked = true;
            CK_in5.IsChecked = true;
            CK_in6.IsChecked = true;
            CK_in7.IsChecked = true;
            CK_in8.IsChecked = true;
            End_animation();
        }

        /// <summary>
        /// Sets the main window's tab index to 0 and then to 1, so the control always ends on tab
        /// 1; when the index was already 1, the two assignments produce two selection changes.
        /// </summary>
        public void End_animation()
        {
            MainWindow.cw.tabcontrol.SelectedIndex = 0;
            MainWindow.cw.tabcontrol.SelectedIndex = 1;
        }
        #endregion

        /// <summary>
        /// Links each delay NumericBox to its channel on quan: input boxes to chN.DelayInput and
        /// output boxes to ch_outN.DelayOut, for N from 1 to 8. Runs on every Loaded event.
        /// </summary>
        private void Bindings()
        {
            Binding binding1 = new Binding("ch1.DelayInput");
            binding1.Source = quan;
            binding1.Mode = BindingMode.TwoWay;
            // TwoWay with PropertyChanged writes each change of the box's number into the model at
            // once instead of waiting for focus to leave, and model changes flow back into the
            // box.
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_delay_num.SetBinding(NumericBox.numberProperty, binding1);

            Binding binding2 = new Binding("ch2.DelayInput");
            binding2.Source = quan;
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input2_delay_num.SetBinding(NumericBox.numberProperty, binding2);

            Binding binding3 = new Binding("ch3.DelayInput");
            binding3.Source = quan;
            binding3.Mode = BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input3_delay_num.SetBinding(NumericBox.numberProperty, binding3);

            Binding binding4 = new Binding("ch4.DelayInput");
            binding4.Source = quan;
            binding4.Mode = BindingMode.TwoWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input4_delay_num.SetBinding(NumericBox.numberProperty, binding4);

            Binding binding5 = new Binding("ch5.DelayInput");
            binding5.Source = quan;
            binding5.Mode = BindingMode.TwoWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input5_delay_num.SetBinding(NumericBox.numberProperty, binding5);

            Binding binding6 = new Binding("ch6.DelayInput");
            binding6.Source = quan;
            binding6.Mode = BindingMode.TwoWay;
            binding6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input6_delay_num.SetBinding(NumericBox.numberProperty, binding6);

            Binding binding7 = new Binding("ch7.DelayInput");
            binding7.Source = quan;
            binding7.Mode = BindingMode.TwoWay;
            binding7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input7_delay_num.SetBinding(NumericBox.numberProperty, binding7);

            Binding binding8 = new Binding("ch8.DelayInput");
            binding8.Source = quan;
            binding8.Mode = BindingMode.TwoWay;
            binding8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input8_delay_num.SetBinding(NumericBox.numberProperty, binding8);

            // Output bindings use the ch_out objects and the DelayOut property, not the ch objects
            // used for inputs.
            Binding binding11 = new Binding("ch_out1.DelayOut");
            binding11.Source = quan;
            binding11.Mode = BindingMode.TwoWay;
            binding11.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_delay_num.SetBinding(NumericBox.numberProperty, binding11);

            Binding binding12 = new Binding("ch_out2.DelayOut");
            binding12.Source = quan;
            binding12.Mode = BindingMode.TwoWay;
            binding12.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out2_delay_num.SetBinding(NumericBox.numberProperty, binding12);

            Binding binding13 = new Binding("ch_out3.DelayOut");
            binding13.Source = quan;
            binding13.Mode = BindingMode.TwoWay;
            binding13.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out3_delay_num.SetBinding(NumericBox.numberProperty, binding13);

            Binding binding14 = new Binding("ch_out4.DelayOut");
            binding14.Source = quan;
            binding14.Mode = BindingMode.TwoWay;
            binding14.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out4_delay_num.SetBinding(NumericBox.numberProperty, binding14);

            Binding binding15 = new Binding("ch_out5.DelayOut");
            binding15.Source = quan;
            binding15.Mode = BindingMode.TwoWay;
            binding15.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out5_delay_num.SetBinding(NumericBox.numberProperty, binding15);

            Binding binding16 = new Binding("ch_out6.DelayOut");
            binding16.Source = quan;
            binding16.Mode = BindingMode.TwoWay;
            binding16.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out6_delay_num.SetBinding(NumericBox.numberProperty, binding16);

            Binding binding17 = new Binding("ch_out7.DelayOut");
            binding17.Source = quan;
            binding17.Mode = BindingMode.TwoWay;
            binding17.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out7_delay_num.SetBinding(NumericBox.numberProperty, binding17);

            Binding binding18 = new Binding("ch_out8.DelayOut");
            binding18.Source = quan;
            binding18.Mode = BindingMode.TwoWay;
            binding18.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out8_delay_num.SetBinding(NumericBox.numberProperty, binding18);
        }
        /// <summary>
        /// Unchecks six toggles for each of the eight channels, 48 in all; handlers that want to
        /// keep one toggle's state must read it before this call (see ClearPClick).
        /// </summary>
        public void ClosePup()
        {
            input1.IsChecked = false;
            input1_delay.IsChecked = false;
            input1_gain.IsChecked = false;
            input1_vol.IsChecked = false;
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;
            input2.IsChecked = false;
            input2_delay.IsChecked = false;
            input2_gain.IsChecked = false;
            input2_vol.IsChecked = false;
            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;
            input3.IsChecked = false;
            input3_delay.IsChecked = false;
            input3_gain.IsChecked = false;
            input3_vol.IsChecked = false;
            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
            input4.IsChecked = false;
            input4_delay.IsChecked = false;
            input4_gain.IsChecked = false;
            input4_vol.IsChecked = false;
            out4_delay.IsChecked = false;
            out4_Gain.IsChecked = false;
            input5.IsChecked = false;
            input5_delay.IsChecked = false;
            input5_gain.IsChecked = false;
            input5_vol.IsChecked = false;
            out5_delay.IsChecked = false;
            out5_Gain.IsChecked = false;
            input6.IsChecked = false;
            input6_delay.IsChecked = false;
            input6_gain.IsChecked = false;
            input6_vol.IsChecked = false;
            out6_delay.IsChecked = false;
            out6_Gain.IsChecked = false;
            input7.IsChecked = false;
            input7_delay.IsChecked = false;
            input7_gain.IsChecked = false;
            input7_vol.IsChecked = false;
            out7_delay.IsChecked = false;
            out7_Gain.IsChecked = false;
            input8.IsChecked = false;
            input8_delay.IsChecked = false;
            input8_gain.IsChecked = false;
            input8_vol.IsChecked = false;
            out8_delay.IsChecked = false;
            out8_Gain.IsChecked = false;
        }

        /// <summary>
        /// Position is measured relative to this control; leaving through the outer 10-pixel band
        /// clears the toggles. Example: leaving at X = 5 or at Y = 550 calls ClosePup, while a
        /// leave reported at (600, 300) keeps the toggles as they are.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(this);
            if(p.X < 10 || p.X > 1140 || p.Y < 10 || p.Y > 545)
            {
                ClosePup();
            }

        }

        /// <summary>
        /// Any radio button wired to this handler only clears the toggles; the selection itself is
        /// handled by the radio button.
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Moves a gain slider by whole steps per wheel notch. e.Delta is an int, so Delta / 120
        /// uses integer division: 120 gives +1, -240 gives -2, and a partial 60 gives 0.
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double value = slider.Value + e.Delta / 120;
            // Clamps to the slider's own range, because the slider's Value is set directly and the
            // Minimum and Maximum can be passed by several notches at once.
            if (value < slider.Minimum)
            {
                value = slider.Minimum;
            }
            if (value > slider.Maximum)
            {
                value = slider.Maximum;
            }
            slider.Value = value;
        }

        /// <summary>
        /// Wheel handler for volume sliders that uses a finer step near the top of the range: 0.1
        /// per notch above -20, 1 per notch at or below it.
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double x = 1;
            if (slider.Value > -20)
            {
                x = 0.1;
            }
            else
            {
                x = 1;
            }

            // Division happens before multiplication, so whole notches are counted first. Example:
            // value -10 with Delta 120 gives -10 + 1 * 0.1 = -9.9; value -30 with Delta -120 gives
            // -31.
            double value = slider.Value + e.Delta / 120 * x;
            if (value < slider.Minimum)
            {
                value = slider.Minimum;
            }
            if (value > slider.Maximum)
            {
                value = slider.Maximum;
            }
            slider.Value = value;
        }

        /// <summary>
        /// Keeps volume values tidy after any change: it sets the tick spacing to the same 0.1 or 1
        /// step the wheel handler uses, and rounds values that carry more than one decimal.
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            if(slider.Value > -20)
            {
                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1;
                slider.TickFrequency = 1;
            }
            // Multiplying by 100 and taking the remainder by 10 isolates the hundredths digit and
            // anything below it. Example: -12.37 gives 1237 % 10 = 7, so the value is rounded to
            // -12.4.
            double i = slider.Value;
            i = Math.Abs(i) * 100 % 10;
            // The string-length test also catches long values that the remainder misses. Example:
            // -5.5 gives "-5.5" with length 4 and remainder 0, so it is left alone. When the
            // rounded value differs, the assignment below raises ValueChanged again with that
            // value.
            if (i > 0 || slider.Value.ToString().Length > 4)
            {
                slider.Value = Math.Round(slider.Value, 1);
            }
        }

        /// <summary>
        /// Pressing the key named Return in a delay box confirms the entry by clearing all toggles.
        /// </summary>
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }

        /// <summary>
        /// A closed WPF window can't be shown again, so once link is no longer loaded a new
        /// LinkWindows is created; while it is still open it is only brought to the front.
        /// </summary>
        private void linking_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            if (!link.IsLoaded)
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
        /// Closes the link window together with this control, so it doesn't stay open after the
        /// panel is unloaded.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            if (link.IsLoaded)
            {
                link.Close();
            }
        }

        /// <summary>
        /// Bindings are set up on Loaded, when the named NumericBox elements from the XAML exist.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Bindings();
        }

        /// <summary>
        /// Keeps the clicked check box's own state through ClosePup, which could otherwise uncheck
        /// it, then turns on input mute for every channel whose input volume is -80 or lower.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox ck = (CheckBox)sender;
            // The state is read before ClosePup and written back after it, so this click's toggle
            // survives while all the others are cleared.
            bool k = (bool)ck.IsChecked;
            ClosePup();
            ck.IsChecked = k;
            // The OR only ever sets muteInput and never clears it. Example: VolumeInput -80 with
            // muteInput false becomes true; VolumeInput -10 with muteInput true stays true.
            quan.ch1.muteInput = quan.ch1.VolumeInput <= -80 || quan.ch1.muteInput;
            quan.ch2.muteInput = quan.ch2.VolumeInput <= -80 || quan.ch2.muteInput;
            quan.ch3.muteInput = quan.ch3.VolumeInput <= -80 || quan.ch3.muteInput;
            quan.ch4.muteInput = quan.ch4.VolumeInput <= -80 || quan.ch4.muteInput;
            quan.ch5.muteInput = quan.ch5.VolumeInput <= -80 || quan.ch5.muteInput;
            quan.ch6.muteInput = quan.ch6.VolumeInput <= -80 || quan.ch6.muteInput;
            quan.ch7.muteInput = quan.ch7.VolumeInput <= -80 || quan.ch7.muteInput;
            quan.ch8.muteInput = quan.ch8.VolumeInput <= -80 || quan.ch8.muteInput;
        }

        /// <summary>
        /// Opens the per-channel dialog chosen by the clicked button's Name. EQ uses the shared
        /// QuanJu input or output window, set to channel tab N-1, DEQ sets CH_DEQWindow.TD to N,
        /// and peak and RMS both set LimiterWindow44.openIndex to N.
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button button = sender as Button;
            // Both dialogs are built on every click, even when the button opens neither of them or
            // another window; names not listed in the switch open nothing.
            LimiterWindow44 limiter = new LimiterWindow44();
            CH_DEQWindow chdeq = new CH_DEQWindow();
            switch (button.Name)
            {
                case "input1_EQ":
                    // The title is a resource reference keyed by the channel name, so it follows
                    // the current resource dictionary. The tab index is zero-based, one below the
                    // channel number.
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input1");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    // Calling the channel control's Loaded handler directly refreshes it before
                    // the shared window is shown again; null sender and args are passed because no
                    // event is being raised.
                    QuanJu.inputWindow.input_tongdao1.UserControl_Loaded(null, null);
                    // ShowDialog is modal, so this handler, and with it this panel, waits until
                    // the EQ window is closed.
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input1_DEQ":
                    chdeq.TD = 1;
                    chdeq.ShowDialog();
                    break;
                // Peak and RMS buttons do the same thing: both open the limiter at the same
                // channel index.
                case "out1_peak":
                    limiter.openIndex = 1;
                    limiter.ShowDialog();
                    break;
                case "out1_RMS":
                    limiter.openIndex = 1;
                    limiter.ShowDialog();
                    break;
                case "out1_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.outputWindow.out_tongdao1.UserControl_Loaded(null, null);
                    QuanJu.outputWindow.ShowDialog();
                    break;

                case "input2_EQ":
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input2");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.inputWindow.input_tongdao2.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input2_DEQ":
                    chdeq.TD = 2;
                    chdeq.ShowDialog();
                    break;
                case "out2_peak":
                    limiter.openIndex = 2;
                    limiter.ShowDialog();
                    break;
                case "out2_RMS":
                    limiter.openIndex = 2;
                    limiter.ShowDialog();
                    break;
                case "out2_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.outputWindow.out_tongdao2.UserControl_Loaded(null, null);
                    QuanJu.outputWindow.ShowDialog();
                    break;

                case "input3_EQ":
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input3");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.inputWindow.input_tongdao3.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input3_DEQ":
                    chdeq.TD = 3;
                    chdeq.ShowDialog();
                    break;
                case "out3_peak":
                    limiter.openIndex = 3;
                    limiter.ShowDialog();
                    break;
                case "out3_RMS":
                    limiter.openIndex = 3;
                    limiter.ShowDialog();
                    break;
                case "out3_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.outputWindow.out_tongdao3.UserControl_Loaded(null, null);
                    QuanJu.outputWindow.ShowDialog();
                    break;

                case "input4_EQ":
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input4");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.inputWindow.input_tongdao4.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input4_DEQ":
                    chdeq.TD = 4;
                    chdeq.ShowDialog();
                    break;
                case "out4_peak":
                    limiter.openIndex = 4;
                    limiter.ShowDialog();
                    break;
                case "out4_RMS":
                    limiter.openIndex = 4;
                    limiter.ShowDialog();
                    break;
                case "out4_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out4");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.outputWindow.out_tongdao4.UserControl_Loaded(null, null);
                    QuanJu.outputWindow.ShowDialog();
                    break;

                case "input5_EQ":
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input5");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 4;
                    QuanJu.inputWindow.input_tongdao5.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input5_DEQ":
                    chdeq.TD = 5;
                    chdeq.ShowDialog();
                    break;
                case "out5_peak":
                    limiter.openIndex = 5;
                    limiter.ShowDialog();
                    break;
                case "out5_RMS":
                    limiter.openIndex = 5;
                    limiter.ShowDialog();
                    break;
                case "out5_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out5");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 4;
                    QuanJu.outputWindow.out_tongdao5.UserControl_Loaded(null, null);
                    QuanJu.outputWindow.ShowDialog();
                    break;

                case "input6_EQ":
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input6");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 5;
                    QuanJu.inputWindow.input_tongdao6.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input6_DEQ":
                    chdeq.TD = 6;
                    chdeq.ShowDialog();
                    break;
                case "out6_peak":
                    limiter.openIndex = 6;
                    limiter.ShowDialog();
                    break;
                case "out6_RMS":
                    limiter.openIndex = 6;
                    limiter.ShowDialog();
                    break;
                case "out6_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out6");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 5;
                    QuanJu.outputWindow.out_tongdao6.UserControl_Loaded(null, null);
                    QuanJu.outputWindow.ShowDialog();
                    break;

                case "input7_EQ":
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input7");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 6;
                    QuanJu.inputWindow.input_tongdao7.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input7_DEQ":
                    chdeq.TD = 7;
                    chdeq.ShowDialog();
                    break;
                case "out7_peak":
                    limiter.openIndex = 7;
                    limiter.ShowDialog();
                    break;
                case "out7_RMS":
                    limiter.openIndex = 7;
                    limiter.ShowDialog();
                    break;
                case "out7_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out7");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 6;
                    QuanJu.outputWindow.out_tongdao7.UserControl_Loaded(null, null);
                    QuanJu.outputWindow.ShowDialog();
                    break;

                case "input8_EQ":
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input8");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 7;
                    QuanJu.inputWindow.input_tongdao8.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input8_DEQ":
                    chdeq.TD = 8;
                    chdeq.ShowDialog();
                    break;
                case "out8_peak":
                    limiter.openIndex = 8;
                    limiter.ShowDialog();
                    break;
                case "out8_RMS":
                    limiter.openIndex = 8;
                    limiter.ShowDialog();
                    break;
                case "out8_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out8");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 7;
                    QuanJu.outputWindow.out_tongdao8.UserControl_Loaded(null, null);
                    QuanJu.outputWindow.ShowDialog();
                    break;

            }
        }

        /// <summary>
        /// A mouse press anywhere on the control that reaches this handler clears all toggles.
        /// </summary>
        private void UserControl_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }
    }
}
