/*
 * Drives one input channel's panel: two popup toggles, a DEQ dialog button, mute controls, volume
 * sliders and an RMS limiter control. Everything is bound to a private QuanJu instance that is
 * also the DataContext, and the bindings are built in code on Loaded. Only one popup toggle stays
 * checked at a time, because clicks, mouse-downs, Enter in the delay box, unloading and edge exits
 * all go through ClosePup. Volume sliders step by 0.1 above -20 and by 1.0 at or below it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;

namespace 上位机控制程序1.FlowChart.HS
{
    /// <summary>
    /// Device_g_Input.xaml 的交互逻辑
    /// </summary>
    public partial class Device_g_Input : UserControl
    {
        /// <summary>
        /// Cached size for the MouseLeave edge test; both values stay 0 until the first
        /// SizeChanged.
        /// </summary>
        double AH, AW;
        QuanJu quan = new QuanJu();

        public Device_g_Input()
        {
            InitializeComponent();
            DataContext = quan;
        }

        /// <summary>
        /// Unchecks both popup toggles; CheckBox_Click relies on this clearing every toggle before
        /// it re-checks one.
        /// </summary>
        public void ClosePup()
        {
            input_vol.IsChecked = false;
            input_limiter.IsChecked = false;
        }

        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            // Popups are closed first, so the modal dialog never opens over an open popup.
            ClosePup();

            Button bt = sender as Button;

            switch (bt.Name)
            {
                case "input_DEQ":
                    // TD = 1 is handed to the dialog, and ShowDialog blocks until the dialog
                    // closes.
                    CH_DEQWindow cDeq = new CH_DEQWindow() { TD = 1 };
                    cDeq.ShowDialog();
                    break;

                case "input_limiter":

                    break;
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setBingding_RMS();
            Binding_IsEnabled();
        }

        private void Binding_IsEnabled()
        {

            // OneWay: the myRankS flags only enable or disable controls and are never written
            // back.
            Binding binding = new Binding("myRankS.input_DEQ") { Source = quan };
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input_DEQ.SetBinding(IsEnabledProperty, binding);

            Binding binding1 = new Binding("myRankS.input_Mute") { Source = quan };
            binding1.Mode = BindingMode.OneWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input_mute.SetBinding(IsEnabledProperty, binding1);
            // One Binding object serves both mute controls, because each SetBinding makes its own
            // expression.
            input_mute1.SetBinding(IsEnabledProperty, binding1);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            // The new state is read before ClosePup clears it, then restored, so the clicked
            // toggle is left as the only checked one.
            bool b = (bool)ck.IsChecked;
            ClosePup();
            ck.IsChecked = b;
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.ToString() == "Return")
                ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(this);
            // Popups close only when the pointer exits through a margin: 10 px at the left, 40 px
            // at the top, 20 px at the right or bottom. For a 300x200 control, leaving at (150,
            // 190) closes them, since 190 >= 180.
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = ActualHeight;
            AW = ActualWidth;
        }

        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider control = (Slider)sender;
            double changeVol = 1.0;
            if (control.Value > -20.0)
            {
                changeVol = 0.1;
            }
            else changeVol = 1.0;

            // e.Delta/120 is integer division, so only whole notches count: +120 moves -10.0 to
            // -9.9, -240 moves -25 to -27, and deltas from -119 to 119 change nothing.
            double volPL = (double)(control.Value + (e.Delta / 120) * changeVol);
            if (volPL < control.Minimum)
            {
                volPL = control.Minimum;
            }
            if (volPL > control.Maximum)
            {
                volPL = control.Maximum;
            }

            control.Value = volPL;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider control = sender as Slider;
            if (control.Value > -20.0)
            {
                control.TickFrequency = 0.1;
                control.TickFrequency = 0.1;
            }
            else
            {
                control.TickFrequency = 1.0;
                control.TickFrequency = 1.0;
            }
            double temp = control.Value;
            temp = Math.Abs(temp);
            // A nonzero remainder means a hundredths digit or finer residue. For example, -3.27
            // gives 7 and is rounded to -3.3, and that assignment raises ValueChanged again.
            temp = temp * 100 % 10;
            if (temp > 0)
            {
                double temp2 = Math.Round(control.Value, 1);
                control.Value = temp2;
            }
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        private void setBingding_RMS()
        {
            // TwoWay bindings on the Limiter object read from quan.ch1 at load time. The 50 ms
            // Delay holds back control-to-source writes while the value is still changing.
            Binding binding = new Binding("RMS_Value") { Source = quan.ch1.Limiter };
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Delay = 50;
            U_RMS.SetBinding(MyControls1.RMSlimiter_only.RMS_ValueProperty, binding);

            Binding binding1 = new Binding("RMS_StartTime") { Source = quan.ch1.Limiter };
            binding1.Mode = BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding1.Delay = 50;
            U_RMS.SetBinding(MyControls1.RMSlimiter_only.RMS_StartTimeProperty, binding1);

            Binding binding2 = new Binding("RMS_endTime") { Source = quan.ch1.Limiter };
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Delay = 50;
            U_RMS.SetBinding(MyControls1.RMSlimiter_only.RMS_EndtimeProperty, binding2);

            // Bypass has no Delay, so each toggle reaches the source at once.
            Binding binding3 = new Binding("RMS_Bypass") { Source = quan.ch1.Limiter };
            binding3.Mode = BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            U_RMS.SetBinding(MyControls1.RMSlimiter_only.RMS_BypassProperty, binding3);
        }
    }
}
