/*
 * Drives a channel panel that shows either an input section or an output section, slides between
 * them, and opens the EQ, output EQ, DEQ and limiter windows from its buttons. A switch click
 * fixes column 1 of grids to the visible section's width and stores that width in a shared field.
 * It then runs two simultaneous width animations; their completion handler resets the checkboxes
 * and calls End_animation, which re-enables cb_switch. Child windows are kept in fields, reused
 * while loaded and closed when the control unloads. Most handlers first call ClosePup so that only
 * the popup a click asks for stays open.
 */
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Page;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// CH1To2s.xaml 的交互逻辑
    /// </summary>
    public partial class CH1To2s : UserControl
    {
        /// <summary>
        /// Shared data object; it is also the DataContext and the Source of every binding created
        /// in UserControl_Loaded.
        /// </summary>
        QuanJu quanju = new QuanJu();
        /// <summary>
        /// eq and oeq start null and are created on first use, whereas cw and deq are constructed
        /// up front, so only the first two need null checks.
        /// </summary>
        EQWindow eq;
        OEQWindow oeq;
        ClipWidow cw = new ClipWidow();
        CH_DEQWindow deq = new CH_DEQWindow();
        /// <summary>
        /// Length in seconds of each width animation; both grids animate at the same time, so a
        /// whole switch takes this long.
        /// </summary>
        double ms = 0.25;
        /// <summary>
        /// Width of the section being slid out, captured in CK_out1_Click and used as the From or
        /// To value by both animation pairs.
        /// </summary>
        double width;
        /// <summary>
        /// AH and AW cache the control's actual size from UserControl_SizeChanged for the edge test
        /// in UserControl_MouseLeave.
        /// </summary>
        double AH;
        double AW;
        public CH1To2s()
        {
            InitializeComponent();
            this.DataContext = quanju;
        }

        //输入输出切换
        private void CK_out1_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();

            CheckBox btn = sender as CheckBox;
            // cb_switch stays disabled until End_animation runs after the animation finishes, so a
            // second switch cannot start while one is in progress.
            cb_switch.IsEnabled = false;
            // A click on CK_in means switch to input, and a click on any other box means switch to
            // output. The sender's name, not its previous check state, chooses the branch.
            if (btn.Name.ToString() == "CK_in")
            {
                CK_in.IsChecked = true;
            }
            else
            {
                CK_in.IsChecked = false;
            }

            if (CK_in.IsChecked.Value)//输出换输入
            {
                // Pinning column 1 to the current pixel width keeps the layout steady while the
                // two grids' widths are animated.
                width = grid_out.ActualWidth;
                grids.ColumnDefinitions[1].Width = new GridLength(grid_intput.ActualWidth);
                CK_in.IsChecked = false;
                // All three checkboxes are disabled during the slide; InputAnimation_end
                // re-enables all of them.
                CK_in.IsEnabled = false;
                CK_out1.IsEnabled = false;
                CK_out2.IsEnabled = false;
                
                InputAnimation();
            }
            else//输入切换到输出
            {
                width = grid_intput.ActualWidth;
                grids.ColumnDefinitions[1].Width = new GridLength(grid_out.ActualWidth);
                CK_out1.IsChecked = false;
                CK_out2.IsChecked = false;

                // OutAnimation_end re-enables only CK_in, so the two output checkboxes stay
                // disabled after this branch.
                CK_in.IsEnabled = false;
                CK_out1.IsEnabled = false;
                CK_out2.IsEnabled = false;

                // grid_out must be visible before it starts growing from zero width; grid_intput
                // is hidden later, in OutAnimation_end.
                grid_out.Visibility = Visibility.Visible;
                grid_arrow.Visibility = Visibility.Hidden;
                CK_in.Visibility = Visibility.Visible;
                CK_in.IsChecked = true;
                OutAnimation();
            }
        }

        //输入-》输出
        public void OutAnimation()
        {
            // BeginAnimation returns at once, so this shrink of grid_intput and the growth of
            // grid_out started by OutAnimation2 run together for ms seconds. With
            // FillBehavior.Stop the Width returns to its base value when the animation ends, which
            // is why the end handler hides the collapsed grid.
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromSeconds(ms));
            animation.FillBehavior = FillBehavior.Stop;
            animation.From = width;
            animation.To = 0;
            grid_intput.BeginAnimation(Grid.WidthProperty, animation);

            OutAnimation2();
        }
        public void OutAnimation2()
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromSeconds(ms));
            // Only the growing animation raises Completed, so OutAnimation_end runs once per
            // switch.
            animation.Completed += new EventHandler(OutAnimation_end);
            animation.FillBehavior = FillBehavior.Stop;
            animation.From = 0;
            animation.To = width;
            grid_out.BeginAnimation(Grid.WidthProperty, animation);
        }
        /// <summary>
        /// Final state for the output view: arrow shown, input grid hidden, both output boxes
        /// checked and CK_in unchecked.
        /// </summary>
        public void OutAnimation_end(object s, EventArgs e)
        {
            grid_arrow.Visibility = Visibility.Visible;
            grid_intput.Visibility = Visibility.Hidden;
            CK_in.IsEnabled = true;
            CK_in.IsChecked = false;
            CK_out1.IsChecked = true;
            CK_out2.IsChecked = true;

            End_animation();//结束动画触发内部操作
        }

        //输出-》输入
        public void InputAnimation()
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromSeconds(ms));
            animation.FillBehavior = FillBehavior.Stop;
            animation.From = width;
            animation.To = 0;
            grid_out.BeginAnimation(Grid.WidthProperty, animation);

            InputAnimation2();
        }
        public void InputAnimation2()
        {
            // grid_intput is made visible before its width grows from zero; grid_out is hidden
            // only in InputAnimation_end.
            grid_intput.Visibility = Visibility.Visible;
            grid_arrow.Visibility = Visibility.Hidden;

            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromSeconds(ms));
            animation.Completed += new EventHandler(InputAnimation_end);
            animation.FillBehavior = FillBehavior.Stop;
            animation.From = 0;
            animation.To = width;
            grid_intput.BeginAnimation(Grid.WidthProperty, animation);
        }
        public void InputAnimation_end(object s, EventArgs e)
        {
            // Final state for the input view: output grid and CK_in hidden, output boxes unchecked
            // and all three checkboxes enabled again.
            grid_out.Visibility = Visibility.Hidden;
            CK_out1.IsChecked = false;
            CK_out2.IsChecked = false;
            CK_in.IsEnabled = true;
            CK_out1.IsEnabled = true;
            CK_out2.IsEnabled = true;
            CK_in.Visibility = Visibility.Hidden;

            End_animation();
        }

        //结束刷新
        public void End_animation()
        {
            //刷新动画
            MainWindow.cw.tabcontrol.SelectedIndex = 0;
            // Selecting index 0 just before this line and then index 1 makes the tab at index 1 be
            // selected afresh, so its content is shown again after the switch.
            MainWindow.cw.tabcontrol.SelectedIndex = 1;

            // Re-enables the switch that CK_out1_Click disabled, ending the lock for one switch.
            cb_switch.IsEnabled = true;
        }
        public void ClosePup()
        {
            // Closes every popup of the panel and unchecks signal_Input; callers that must keep a
            // checkbox's state save it before calling this.
            sine_pup.IsOpen = false;
            signal_Input.IsChecked = false;
            vol_input_pup.IsOpen = false;
            gain_input_pup.IsOpen = false;
            delay_input_pup.IsOpen = false;
            gain_out1_pup.IsOpen = false;
            delay_out1_pup.IsOpen = false;
            gain_out2_pup.IsOpen = false;
            delay_out2_pup.IsOpen = false;
        }
        //EQ功能区按键
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button btn = sender as Button;
            // Buttons are told apart by their name; an unmatched name does nothing.
            switch (btn.Name)
            {
                case "EQ":
                        // IsLoaded is false once a window has been closed, so a closed window is
                        // replaced by a new one, while an open one is brought to the front.
                        if (eq == null || eq.IsLoaded == false)
                        {
                            eq = new EQWindow();
                            eq.Show();
                        }
                        else
                        {
                            eq.Activate();
                        }
                        break;
                case "OEQ1":
                        if (oeq == null || oeq.IsLoaded == false)
                        {
                            oeq = new OEQWindow();
                            // HLbutton_falge 1 goes with btn_H here, and 0 goes with btn_L in
                            // OEQ2. The click on Output_tongdao's button is raised only when
                            // onlyone_flag2 is 1.
                            QuanJu.HLbutton_falge = 1;
                            if (QuanJu.onlyone_flag2 == 1)
                            {
                                QuanJu.Output_tongdao.btn_H.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            }
                            oeq.Show();
                        }
                        else
                        {
                            if (QuanJu.onlyone_flag2 == 1)
                            {
                                QuanJu.Output_tongdao.btn_H.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            }
                            QuanJu.HLbutton_falge = 1;
                            oeq.Activate();
                        }
                        break;
                case "OEQ2":
                        if (oeq == null || oeq.IsLoaded == false)
                        {
                            oeq = new OEQWindow();
                            QuanJu.HLbutton_falge = 0;
                            if (QuanJu.onlyone_flag2 == 1)
                            {
                                QuanJu.Output_tongdao.btn_L.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            }
                            oeq.Show();
                        }
                        else
                        {
                            QuanJu.HLbutton_falge = 0;
                            if (QuanJu.onlyone_flag2 == 1)
                            {
                                QuanJu.Output_tongdao.btn_L.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            }
                            oeq.Activate();
                        }
                        break;
                case "DEQ":
                        // deq is built with the field, so only IsLoaded is tested; each new window
                        // gets TD set to 1 before Show.
                        if (deq.IsLoaded == false)
                        {
                            deq = new CH_DEQWindow();
                            deq.TD = 1;
                            deq.Show();
                        }
                        else
                        {
                            deq.Activate();
                        }
                        break;
                // All four limiter buttons share the single cw field and open ClipWidow with
                // openIndex 12, so pressing a second one while the window is open only activates
                // it.
                case "powr_limiter2":
                        if (cw.IsLoaded == false)
                        {
                            cw = new ClipWidow();
                            cw.openIndex = 12;
                            cw.Show();
                        }
                        else
                        {
                            cw.Activate();
                        }
                        break;
                case "powr_limiter1":
                        if (cw.IsLoaded == false)
                        {
                            cw = new ClipWidow();
                            cw.openIndex = 12;
                            cw.Show();
                        }
                        else
                        {
                            cw.Activate();
                        }
                        break;
                case "peak_limiter2":
                        if (cw.IsLoaded == false)
                        {
                            cw = new ClipWidow();
                            cw.openIndex = 12;
                            cw.Show();
                        }
                        else
                        {
                            cw.Activate();
                        }
                        break;
                case "peak_limiter1":
                        if (cw.IsLoaded == false)
                        {
                            cw = new ClipWidow();
                            cw.openIndex = 12;
                            cw.Show();
                        }
                        else
                        {
                            cw.Activate();
                        }
                        break;
                default:
                        break;
            }
        }

        private void volume_input_num_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // Above -20 the slider uses 0.1 steps; at or below -20 it uses whole steps.
            if (slider.Value > -20)
            {
                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1;
                slider.TickFrequency = 1;
            }
            // Takes the hundredths digit of the value. For -3.25, the absolute value 3.25 times
            // 100 gives 325, and 325 % 10 is 5, which is greater than 0, so the value is rounded
            // to one decimal place.
            double d = slider.Value;
            d = Math.Abs(d);
            d *= 100;
            d = d % 10;
            if (d > 0)
            {
                slider.Value = Math.Round(slider.Value, 1);
            }
        }


        //加载
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each binding is TwoWay with PropertyChanged updates and a 50 ms Delay, so the CH1To2
            // source receives a value only after edits pause for 50 ms. Paths are resolved against
            // quanju.
            Binding b7 = new Binding("CH1To2.DelayInput") { Source = quanju };
            b7.Mode = BindingMode.TwoWay;
            b7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b7.Delay = 50;
            delay_input_num.SetBinding(NumericBox.numberProperty, b7);


            Binding b13 = new Binding("CH1To2.HighDelay") { Source = quanju };
            b13.Mode = BindingMode.TwoWay;
            b13.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b13.Delay = 50;
            delay_out1_num.SetBinding(NumericBox.numberProperty, b13);

            Binding b19 = new Binding("CH1To2.BassDelay") { Source = quanju };
            b19.Mode = BindingMode.TwoWay;
            b19.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b19.Delay = 50;
            delay_out2_num.SetBinding(NumericBox.numberProperty, b19);

            Binding b20 = new Binding("CH1To2.Signal_sine_Hz") { Source = quanju };
            b20.Mode = BindingMode.TwoWay;
            b20.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b20.Delay = 50;
            sine_hz.SetBinding(NumericBox.numberProperty, b20);


            // Runs on every load, after the bindings are set.
            Rank_set();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Closes child windows that are still open so none outlives the panel; eq and oeq get
            // null checks because they may never have been created.
            if (cw.IsLoaded)
            {
                cw.Close();
            }
            if (deq.IsLoaded)
            {
                deq.Close();
            }
            if (eq != null && eq.IsLoaded)
            {
                eq.Close();
            }
            if (oeq != null && oeq.IsLoaded)
            {
                oeq.Close();
            }
            ClosePup();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox btn = sender as CheckBox;
            // The check state is saved before ClosePup, which may uncheck this box, and restored
            // after it.
            bool flag = btn.IsChecked.Value;
            ClosePup();
            btn.IsChecked = flag;
            // At -80 or lower the input is also muted; for example, a volume of -80 sets
            // muteInput, while higher values leave mute as it is.
            if (quanju.CH1To2.VolumeInput <= -80)
            {
                quanju.CH1To2.muteInput = true;
            }
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void delay_out2_num_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter closes the popups; Key.Enter and Key.Return share one value, whose
            // name string is "Return".
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point point = e.GetPosition(this);
            // Popups close only when the pointer leaves within 10 px of the left edge, 40 px of
            // the top, or 20 px of the right or bottom edge, using the size cached by
            // UserControl_SizeChanged.
            if (point.X < 10 || point.X >= AW - 20 || point.Y < 40 || point.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        private void Slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            // e.Delta / 120 is integer division: a standard notch of 120 moves the value by 1 and
            // two notches (240) move it by 2. The result is clamped to the slider's range.
            double i = slider.Value + e.Delta / 120;
            if (i < slider.Minimum)
            {
                i = slider.Minimum;
            }
            else if (i > slider.Maximum)
            {
                i = slider.Maximum;
            }
            slider.Value = i;
        }

        private void volume_input_num_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double i;
            // Matches the step size of volume_input_num_ValueChanged: above -20 one notch moves
            // 0.1, otherwise 1. Because e.Delta / 120 is computed as an integer first, a delta of
            // -120 at -10 gives -10 + (-1 × 0.1) = -10.1.
            double multiple = 1;
            if (slider.Value > -20)
            {
                multiple = 0.1;
            }
            else
            {
                multiple = 1;
            }
            i = slider.Value + e.Delta / 120 * multiple;

            if (i < slider.Minimum)
            {
                i = slider.Minimum;
            }
            else if (i > slider.Maximum)
            {
                i = slider.Maximum;
            }
            slider.Value = i;
        }

        private void signal_Input_Click(object sender, RoutedEventArgs e)
        {
            CheckBox btn = sender as CheckBox;
            // Same save-and-restore as CheckBox_Click; the sine popup opens only when the box is
            // checked and SignalInput equals 3.
            bool flag = btn.IsChecked.Value;
            ClosePup();
            btn.IsChecked = flag;
            if (quanju.CH1To2.SignalInput == 3)
            {
                if (flag)
                {
                    sine_pup.IsOpen = true;
                }
            }
        }

        private void radio_sine_Checked(object sender, RoutedEventArgs e)
        {
            // sine_pup follows radio_sine's check state, opening on check and closing on uncheck.
            sine_pup.IsOpen = true;
        }

        private void radio_sine_Unchecked(object sender, RoutedEventArgs e)
        {
            sine_pup.IsOpen = false;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Sets sine_hz's step from the current frequency band: below 100 it steps by 1, below
            // 1000 by 10, below 10000 by 100 and below 20000 by 1000. For example, 2500 gives 100.
            // At 20000 or more the step is left unchanged.
            if (quanju.CH1To2.Signal_sine_Hz < 100)
            {
                sine_hz.change = 1;
            }
            else if (quanju.CH1To2.Signal_sine_Hz < 1000)
            {
                sine_hz.change = 10;
            }
            else if (quanju.CH1To2.Signal_sine_Hz < 10000)
            {
                sine_hz.change = 100;
            }
            else if (quanju.CH1To2.Signal_sine_Hz < 20000)
            {
                sine_hz.change = 1000;
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = ActualHeight;
            AW = ActualWidth;
        }

        private void CheckBox_switch_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // Raising Click on CK_out1 or CK_in runs the same handling as a user click on that
            // box, so checking the switch goes to the output view and unchecking it goes back to
            // input.
            if (cb.IsChecked.Value)//输入切换到输出
            {
                CK_out1.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            else//输出换输入
            {
                CK_in.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        private void Rank_set()
        {
            // Below rank 2 both output checkboxes are forced checked and disabled, and the switch
            // is collapsed, so the view cannot be toggled from this panel.
            if (Uesr.Rank < 2)
            {
                CK_out1.IsEnabled = false;
                CK_out2.IsEnabled = false;
                CK_out1.IsChecked = true;
                CK_out2.IsChecked = true;
                cb_switch.Visibility = Visibility.Collapsed;
            }
        }

    }
}
