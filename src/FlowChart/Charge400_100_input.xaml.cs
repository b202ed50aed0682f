/*
 * Code-behind for a user control with several checkbox-toggled popups (six volume boxes, an output
 * volume box, feedback and reverb), sliders stepped by the mouse wheel, and buttons that open a
 * shared modal EQ window on a chosen channel. Popups close together through ClosePup on Enter,
 * mouse-down, leaving the control near its edges, unloading, or opening the EQ window. ClearPClick
 * keeps only the clicked popup open. Bindings take their source from this control's own QuanJu
 * instance, which also serves as DataContext, and push edits back with a 50 ms delay.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// Charge400_100_input.xaml 的交互逻辑
    /// </summary>
    public partial class Charge400_100_input : UserControl
    {
        /// <summary>
        /// Binding source and DataContext for this control; each control builds its own instance.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// Cached ActualHeight and ActualWidth, refreshed on SizeChanged and used by the
        /// mouse-leave edge test.
        /// </summary>
        private double AH;
        private double AW;


        public Charge400_100_input()
        {
            InitializeComponent();
            this.DataContext = quan;
        }
        /// <summary>
        /// e.Delta / 120 is integer division, so one notch (120) gives 1 and a partial delta such
        /// as 60 gives 0, which is then scaled by the step: 0.1 above -20, 1 at or below it, so -25
        /// plus one notch becomes -24.
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sl = sender as Slider;
            double advance = 1;
            if (sl.Value > -20)
            {
                advance = 0.1;
            }
            else
            {
                advance = 1;
            }
            double x = sl.Value + (e.Delta / 120 * advance);
            // Clamp to the slider's range so a wheel turn at either end leaves the value at the
            // limit.
            if (x < sl.Minimum)
            {
                x = sl.Minimum;
            }
            if (x > sl.Maximum)
            {
                x = sl.Maximum;
            }

            sl.Value = x;
        }
        /// <summary>
        /// Moves the slider one whole unit per wheel notch, clamped to its range.
        /// </summary>
        private void Slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sl = sender as Slider;
            double db = sl.Value + (e.Delta / 120);
            if (db < sl.Minimum)
            {
                db = sl.Minimum;
            }
            if (db > sl.Maximum)
            {
                db = sl.Maximum;
            }
            sl.Value = db;
        }
        /// <summary>
        /// Finer ticks above -20 match the 0.1 wheel step; coarser ticks below match the step of 1.
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sl = sender as Slider;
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
            // |value| * 100 % 10 is non-zero when a second decimal is present, e.g. -3.27 gives
            // 327 % 10 = 7, so the value is rounded to -3.3; setting Value raises this handler
            // again, now on the rounded value.
            double db = sl.Value;
            db = Math.Abs(db);
            db = ((db * 100) % 10);
            if (db > 0)
            {
                sl.Value = Math.Round(sl.Value, 1);
            }
        }
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        /// <summary>
        /// Unchecks every popup toggle; the popups follow these checkboxes, so this hides them all
        /// at once.
        /// </summary>
        public void ClosePup()
        {
            cb_vol1.IsChecked = false;
            cb_vol2.IsChecked = false;
            cb_vol3.IsChecked = false;
            cb_vol4.IsChecked = false;
            cb_vol5.IsChecked = false;
            cb_vol6.IsChecked = false;
            cb_volOut.IsChecked = false;
            cb_feedback.IsChecked = false;
            cb_Reverb.IsChecked = false;
        }

        /// <summary>
        /// Saves the clicked box's new state before clearing all boxes and restores it afterwards,
        /// so at most one popup stays open.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            bool ok = (bool)cb.IsChecked;
            ClosePup();
            cb.IsChecked = ok;
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point mp = e.GetPosition(this);
            // Closes only when the pointer leaves through the margins (10 left, 40 top, 20 right
            // and bottom); before the first SizeChanged AW and AH are 0, so any exit closes.
            if (mp.X < 10 || mp.X >= AW - 20 || mp.Y < 40 || mp.Y >= AH - 20)
                ClosePup();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = ActualHeight;
            AW = ActualWidth;
        }

        private void ClearPupClick(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }


        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("获取到焦点");
        }

        /// <summary>
        /// Popups close before the modal dialog opens; EQ buttons pick channel 0 to 2 first, and
        /// any other button opens the dialog with its current channel.
        /// </summary>
        private void buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button btn = sender as Button;
            switch (btn.Name)
            {
                case "bt_EQ1":
                    QuanJu.inputWindow400_100.ShowTongDao(0);
                    break;
                case "bt_EQ2":
                    QuanJu.inputWindow400_100.ShowTongDao(1);
                    break;
                case "bt_EQ3":
                    QuanJu.inputWindow400_100.ShowTongDao(2);
                    break;
            }
            QuanJu.inputWindow400_100.ShowDialog();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Two-way binding of the reverb delay box to the model; the 50 ms Delay holds back
            // source updates while the value is still changing.
            Binding bd = new Binding("CH400_100.Reverb_delay1");
            bd.Source = quan;
            bd.Mode = BindingMode.TwoWay;
            bd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd.Delay = 50;
            user_reverb.SetBinding(Page.NumericBox.numberProperty, bd);
        }
        /// <summary>
        /// Binds one peak limiter control to the model properties for peak x, with paths built by
        /// concatenation, e.g. x = 2 gives "CH400_100.Peak2_Value".
        /// </summary>
        private void setBingding(上位机控制程序1.MyControls.Peaklimiter_only U_P,int x)
        {
            Binding bd = new Binding("CH400_100.Peak"+x+"_Value");
            bd.Source = quan;
            bd.Mode = BindingMode.TwoWay;
            bd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd.Delay = 50;
            U_P.SetBinding(上位机控制程序1.MyControls.Peaklimiter_only.PeakValueProperty, bd);

            Binding bd1 = new Binding("CH400_100.Peak" + x + "_KeepTime");
            bd1.Source = quan;
            bd1.Mode = BindingMode.TwoWay;
            bd1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd1.Delay = 50;
            U_P.SetBinding(上位机控制程序1.MyControls.Peaklimiter_only.PeakKeeptimeProperty, bd1);

            Binding bd2 = new Binding("CH400_100.Peak" + x + "_endTime");
            bd2.Source = quan;
            bd2.Mode = BindingMode.TwoWay;
            bd2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd2.Delay = 50;
            U_P.SetBinding(上位机控制程序1.MyControls.Peaklimiter_only.PeakEndtimeProperty, bd2);

            // Bypass has no Delay, so toggling it reaches the model at once.
            Binding bd3 = new Binding("CH400_100.Peak" + x + "_Bypass");
            bd3.Source = quan;
            bd3.Mode = BindingMode.TwoWay;
            bd3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            U_P.SetBinding(上位机控制程序1.MyControls.Peaklimiter_only.peak_BypassProperty, bd3);
        }

        private void feed_back_bypass_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox _Rb = sender as CheckBox;
            // A resource reference, so Tag follows the "Disable" resource if that resource is
            // replaced at runtime.
            _Rb.SetResourceReference(FrameworkElement.TagProperty, "Disable");
        }

        private void feed_back_bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox _Rb = sender as CheckBox;
            _Rb.SetResourceReference(FrameworkElement.TagProperty, "Enable");
        }
    }
}
