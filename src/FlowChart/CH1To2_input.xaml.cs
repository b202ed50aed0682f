/*
 * Code-behind for a WPF panel that edits one channel's input settings. The control's own QuanJu
 * instance is the DataContext and the source of every binding created in code, and handlers read
 * and write its CH1To2 values. Buttons open or re-activate EQ and DEQ windows, sliders get
 * value-dependent step sizes and rounding, and most interactions call ClosePup first so at most
 * the popup just requested stays open. Unloading closes any child windows still open; size changes
 * cache the dimensions that the mouse-leave check needs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// CH1To2_input.xaml 的交互逻辑
    /// </summary>
    public partial class CH1To2_input : System.Windows.Controls.UserControl
    {
        QuanJu quanju = new QuanJu();
        Page.ClipWidow cw = new Page.ClipWidow();
        /// <summary>
        /// Created up front so it is never null; Button_Click and UserControl_Unloaded test its
        /// IsLoaded directly, unlike eq and oeq, which are null-checked.
        /// </summary>
        CH_DEQWindow deq = new CH_DEQWindow();
        EQWindow eq;
        OEQWindow oeq;
        /// <summary>
        /// Cached by UserControl_SizeChanged; both stay 0 until the first size change, and then any
        /// mouse-leave position satisfies X &gt;= AW - 20 and closes the popups.
        /// </summary>
        double AH;
        double AW;
        public CH1To2_input()
        {
            InitializeComponent();
            this.DataContext = quanju;
        }
        /// <summary>
        /// Closes every popup and also unchecks signal_Input, which is why click handlers save a
        /// checkbox state before calling this.
        /// </summary>
        public void ClosePup()
        {
            sine_pup.IsOpen = false;
            signal_Input.IsChecked = false;
            vol_input_pup.IsOpen = false;
            gain_input_pup.IsOpen = false;
            delay_input_pup.IsOpen = false;
        }
        /// <summary>
        /// Dispatches on the button's Name. A closed window reports IsLoaded false, so a fresh
        /// window is created; a window still open is only brought to the front.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bt = sender as Button;
            switch (bt.Name)
            {
                case "EQ":
                    if (eq == null || !eq.IsLoaded)
                    {
                        eq = new EQWindow();
                        eq.Show();
                    }
                    else
                    {
                        eq.Activate();
                    }
                    break;
                case "DEQ":
                    if (!deq.IsLoaded)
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
            }
        }
        /// <summary>
        /// Above -20 the slider steps by 0.1, otherwise by 1. (n * 100) % 10 is non-zero when the
        /// value has digits past the first decimal; for example -12.34 gives 1234 % 10 = 4, so it
        /// is rounded to -12.3.
        /// </summary>
        private void volume_input_num_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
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
            double n = s.Value;
            n = Math.Abs(n);
            double t = (n * 100) % 10;
            if (t > 0)
            {
                // Setting Value re-enters this handler; rounding an already rounded value leaves
                // it unchanged, so the recursion stops.
                s.Value = Math.Round(s.Value, 1);
            }
        }

        /// <summary>
        /// TwoWay bindings with a 50 ms Delay push typed numbers back to quanju only after input
        /// pauses for 50 ms.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Binding bin1 = new System.Windows.Data.Binding("CH1To2.DelayInput")
            {
                Source = quanju
            };
            bin1.Mode = System.Windows.Data.BindingMode.TwoWay;
            bin1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bin1.Delay = 50;
            delay_input_num.SetBinding(Page.NumericBox.numberProperty, bin1);

            Binding bin4 = new System.Windows.Data.Binding("CH1To2.Signal_sine_Hz")
            {
                Source = quanju
            };
            bin4.Mode = System.Windows.Data.BindingMode.TwoWay;
            bin4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bin4.Delay = 50;
            sine_hz.SetBinding(Page.NumericBox.numberProperty, bin4);

            Binding_IsEnabled();
        }
        /// <summary>
        /// One-way bindings that enable or disable each control from the myRankS flags; bin3 drives
        /// both mute controls.
        /// </summary>
        void Binding_IsEnabled()
        {
            Binding bin1 = new System.Windows.Data.Binding("myRankS.input_EQ")
            {
                Source = quanju
            };
            bin1.Mode = System.Windows.Data.BindingMode.OneWay;
            bin1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            EQ.SetBinding(UIElement.IsEnabledProperty, bin1);

            Binding bin2 = new System.Windows.Data.Binding("myRankS.input_DEQ")
            {
                Source = quanju
            };
            bin2.Mode = System.Windows.Data.BindingMode.OneWay;
            bin2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ.SetBinding(UIElement.IsEnabledProperty, bin2);

            Binding bin3 = new System.Windows.Data.Binding("myRankS.input_Mute")
            {
                Source = quanju
            };
            bin3.Mode = System.Windows.Data.BindingMode.OneWay;
            bin3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            mute_input.SetBinding(UIElement.IsEnabledProperty, bin3);
            mute1_input.SetBinding(UIElement.IsEnabledProperty, bin3);

            Binding bin4 = new System.Windows.Data.Binding("myRankS.input_Delay")
            {
                Source = quanju
            };
            bin4.Mode = System.Windows.Data.BindingMode.OneWay;
            bin4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delay_input.SetBinding(UIElement.IsEnabledProperty, bin4);

            Binding bin5 = new System.Windows.Data.Binding("myRankS.input_Vol")
            {
                Source = quanju
            };
            bin5.Mode = System.Windows.Data.BindingMode.OneWay;
            bin5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            vol_input.SetBinding(UIElement.IsEnabledProperty, bin5);
        }

        /// <summary>
        /// Closes child windows still open so they do not outlive the panel, then any open popups.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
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

        /// <summary>
        /// The checked state is captured before ClosePup and restored afterwards. A volume at or
        /// below -80 forces muteInput on.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            bool temp = (bool)chk.IsChecked;
            ClosePup();
            chk.IsChecked = temp;
            if (quanju.CH1To2.VolumeInput <= -80)
            {
                quanju.CH1To2.muteInput = true;
            }
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Pressing Enter in the box dismisses the popups.
        /// </summary>
        private void delay_out2_num_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }

        /// <summary>
        /// Popups close only when the pointer leaves near an edge: within 10 px of the left, 40 px
        /// of the top, or 20 px of the right or bottom. With AW = 300, leaving at X = 285 closes
        /// them, since 285 &gt;= 280.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point mouseXY = e.GetPosition(this);

            if (mouseXY.X < 10 || mouseXY.X >= AW - 20 || mouseXY.Y < 40 || mouseXY.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        private void Slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var slider = sender as Slider;
            // e.Delta / 120 is integer division, so a full notch (120) moves the value by 1 and a
            // partial delta below 120 moves nothing; the result is then clamped to the slider's
            // range.
            double temp = slider.Value + (e.Delta / 120 * 1);
            if (temp < slider.Minimum)
            {
                temp = slider.Minimum;
            }
            if (temp > slider.Maximum)
            {
                temp = slider.Maximum;
            }
            slider.Value = temp;
        }

        private void volume_input_num_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var slider = sender as Slider;
            double change = 1;
            if (slider.Value > -20)
            {
                change = 0.1;
            }
            else
            {
                change = 1;
            }
            // Integer division runs before the multiply: one notch down gives -120 / 120 = -1,
            // times 0.1, so -0.1 above -20. At exactly -20 the step is 1.
            double temp = slider.Value + (e.Delta / 120 * change);
            if (temp < slider.Minimum)
            {
                temp = slider.Minimum;
            }
            if (temp > slider.Maximum)
            {
                temp = slider.Maximum;
            }
            slider.Value = temp;
        }

        /// <summary>
        /// ClosePup unchecks signal_Input, so the clicked state is saved and restored. The sine
        /// popup reopens only when SignalInput is 3 and the box is checked.
        /// </summary>
        private void signal_Input_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            bool temp = chk.IsChecked == true;

            ClosePup();
            chk.IsChecked = temp;

            if (quanju.CH1To2.SignalInput == 3)
            {
                if(temp==true)
                    sine_pup.IsOpen = true;
            }
        }

        private void radio_sine_Checked(object sender, RoutedEventArgs e)
        {
            sine_pup.IsOpen = true;
        }

        private void radio_sine_Unchecked(object sender, RoutedEventArgs e)
        {
            sine_pup.IsOpen = false;
        }

        /// <summary>
        /// Sets sine_hz's step from the current frequency: 50 Hz steps by 1, 500 by 10, 5000 by
        /// 100, 15000 by 1000. At 20000 or above no branch matches and the previous step is kept.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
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

        /// <summary>
        /// Keeps AH and AW current for UserControl_MouseLeave.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }
    }
}
