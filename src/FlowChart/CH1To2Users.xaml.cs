/*
 * Code-behind for a channel panel whose controls are bound to one shared QuanJu instance, both
 * through the DataContext and through two bindings built when the control loads. Buttons open or
 * refocus single instances of auxiliary windows, and unloading the control closes whichever of
 * them are still open. Nearly every interaction first calls ClosePup, so at most the popup just
 * requested stays open. Slider handlers snap and step values by range, and the size handler caches
 * the dimensions that the mouse-leave check uses.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// CH1To2Users.xaml 的交互逻辑
    /// </summary>
    public partial class CH1To2Users : UserControl
    {
        /// <summary>
        /// Starts as null, unlike cw and deq, which are created up front so their IsLoaded checks
        /// never meet null.
        /// </summary>
        MyWindows.EQWindow eq;
        QuanJu quan = new QuanJu();
        ClipWidow cw = new ClipWidow();
        CH_DEQWindow deq = new CH_DEQWindow();
        public CH1To2Users()
        {
            InitializeComponent();
            this.DataContext = quan;
        }


        //关闭所有的pupopu窗体
        public void ClosePup()
        {
            sine_pup.IsOpen = false;
            signal_Input.IsChecked = false;
            vol_input_pup.IsOpen = false;
            gain_input_pup.IsOpen = false;
            delay_input_pup.IsOpen = false;
        }

        /// <summary>
        /// A closed WPF window cannot be shown again, so each branch creates a fresh window when
        /// the stored one is not loaded, and only activates it otherwise.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button b_temp = sender as Button;
            switch (b_temp.Name)
            {
                case "EQ":
                    if (eq != null && eq.IsLoaded)
                    {
                        eq.Activate();
                    }
                    else
                    {
                        eq = new EQWindow();
                        eq.Show();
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
                // The four limiter buttons share the one cw window and set the same openIndex of
                // 12.
                case "peak_limiter1":
                    if (!cw.IsLoaded)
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
                    if (!cw.IsLoaded)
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
                    if (!cw.IsLoaded)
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
                case "powr_limiter2":
                    if (!cw.IsLoaded)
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
                    ClosePup();
                    break;
            }

        }


        /// <summary>
        /// The step is 0.1 above -20 and 1 at or below it. For -12.345, the absolute value is
        /// 12.345, times 100 gives 1234.5, and mod 10 gives 4.5, which is above zero. The value is
        /// then rounded to -12.3, and setting it raises this handler again.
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
            double res = s.Value;
            res = Math.Abs(res);
            res = (res * 100) % 10;
            if (res > 0)
            {
                s.Value = Math.Round(s.Value, 1);

            }
        }



        /// <summary>
        /// Both bindings update the source on each change, but only after a 50 ms pause, so rapid
        /// edits send one update rather than many.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Binding delayBinding = new Binding("CH1To2.DelayInput") { Source = quan };
            delayBinding.Mode = BindingMode.TwoWay;
            delayBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delayBinding.Delay = 50;
            delay_input_num.SetBinding(NumericBox.numberProperty, delayBinding);
            Binding hzBinding = new Binding("CH1To2.Signal_sine_Hz") { Source = quan };
            hzBinding.Mode = BindingMode.TwoWay;
            hzBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            hzBinding.Delay = 50;
            sine_hz.SetBinding(NumericBox.numberProperty, hzBinding);
        }
        /// <summary>
        /// Closes any still-open auxiliary windows so they do not outlive the panel.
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
            ClosePup();
        }

        /// <summary>
        /// ClosePup sets signal_Input.IsChecked to false, so the clicked state is saved first and
        /// restored afterwards. This keeps the click from being undone when the sender is that
        /// checkbox.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            bool res= (bool)ck.IsChecked;
            ClosePup();
            ck.IsChecked=res;
            // An input volume of -80 or below forces the input mute on.
            if (quan.CH1To2.VolumeInput <= -80)
            {
                quan.CH1To2.muteInput = true;
            }
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void delay_input_num_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }

        double AH, AW;

        /// <summary>
        /// Popups close only when the pointer leaves through an edge band. AW and AH are both 0
        /// until the first SizeChanged, so the right-edge test passes and any leave closes them.
        /// </summary>
        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {

            Point p;
            p = e.GetPosition(this);

            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }

        }

        /// <summary>
        /// e.Delta / 120 is integer division. One standard notch of 120 moves the value by 1, while
        /// a partial delta under 120 moves it by 0. The result is clamped to the slider's range.
        /// </summary>
        private void Slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            double _temp;
            _temp = s.Value + (e.Delta / 120);
            if (_temp < s.Minimum)
            {
                _temp = s.Minimum;
            }
            if (_temp > s.Maximum)
            {
                _temp = s.Maximum;
            }
            s.Value = _temp;

        }

        /// <summary>
        /// Uses the same 0.1 or 1 step as the value-change handler. A notch at -10 adds 0.1, and a
        /// notch at -30 adds 1.
        /// </summary>
        private void volume_input_num_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            double _t = 1;
            if (s.Value > (-20))
            {
                _t = 0.1;
            }
            else
            {
                _t = 1;
            }

            double _temp;
            _temp = s.Value + ((e.Delta / 120) * _t);
            if (_temp < s.Minimum)
            {
                _temp = s.Minimum;
            }
            if (_temp > s.Maximum)
            {
                _temp = s.Maximum;
            }
            s.Value = _temp;
        }

        /// <summary>
        /// Reopens the sine popup only when the signal input is option 3 and the checkbox ends up
        /// checked.
        /// </summary>
        private void signal_Input_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            bool res = (bool)ck.IsChecked;
            ClosePup();
            ck.IsChecked = res;
            if (quan.CH1To2.SignalInput == 3)
            {
                if (res)
                {
                    sine_pup.IsOpen = true;
                }
            }
        }

        /// <summary>
        /// Caches the size for Grid_MouseLeave.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = ActualHeight;
            AW = ActualWidth;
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
        /// The step follows the frequency's range. For example, 50 gives 1, 500 gives 10, 5000
        /// gives 100 and 15000 gives 1000. At 20000 or above, the previous step is kept.
        /// </summary>
        private void TextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (quan.CH1To2.Signal_sine_Hz < 100)
            {
                sine_hz.change = 1;
            }
            else if (quan.CH1To2.Signal_sine_Hz < 1000)
            {
                sine_hz.change = 10;
            }
            else if (quan.CH1To2.Signal_sine_Hz < 10000)
            {
                sine_hz.change = 100;
            }
            else if (quan.CH1To2.Signal_sine_Hz < 20000)
            {
                sine_hz.change = 1000;
            }

        }
    }
}
