/*
 * Drives a two-input panel with delay and volume popups, EQ and DEQ window launchers, mute
 * controls, a volume knob and volume sliders. Everything is bound to a private QuanJu instance
 * that is also the DataContext, and the bindings are created on Loaded. Clicks, mouse-downs, Enter
 * in the delay box, resizing, unloading and edge exits all call ClosePup, and CheckBox_Click
 * re-checks only the clicked toggle. EQ drives a static window held on QuanJu, while DEQ reuses
 * its own modeless window as long as that window is still loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.FlowChart.HS
{
    /// <summary>
    /// HSM_One_Input.xaml 的交互逻辑
    /// </summary>
    public partial class HSM_One_Input : UserControl
    {
        double AH, AW;
        QuanJu quanju = new QuanJu();
        /// <summary>
        /// Kept so that a later DEQ click can reuse this window instead of opening another.
        /// </summary>
        DEQWindow1701 deq1701Window;

        public HSM_One_Input()
        {
            InitializeComponent();
            DataContext = quanju;
        }

        public void ClosePup()
        {
            delay_input.IsChecked = false;
            input1_vol.IsChecked = false;
            input2_vol.IsChecked = false;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();

            Button bt = sender as Button;

            switch (bt.Name)
            {
                case "EQ":
                    // The shared EQ window gets its first tab selected, and the static channel
                    // index is set to 0 before setTongdao runs. The modal ShowDialog comes last.
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;

                case "DEQ":
                    // A window that has been closed reports IsLoaded false and is replaced with a
                    // new one; an open window is only brought to the front.
                    if (deq1701Window == null || !deq1701Window.IsLoaded)
                    {
                        deq1701Window = new DEQWindow1701();
                        deq1701Window.Show();
                    }
                    else
                    {
                        deq1701Window.Activate();
                    }
                    break;

            }



        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //delay 绑定
            Binding binding = new Binding("ch1.DelayInput") { Source = quanju };
            // The path ch1.DelayInput is resolved from quanju. The 50 ms Delay defers
            // control-to-source writes while the delay value is still changing.
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Delay = 50;
            in1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding);

            Binding binding1 = new Binding("ch1.VolumeKnob") { Source = quanju };
            binding1.Mode = BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding1.Delay = 50;
            // The knob and ch1.VolumeKnob update each other, with the same 50 ms write delay.
            XB_vol1.SetBinding(MyControls1.XDCP_Button.ValueProperty, binding1);
            Binding_IsEnabled();
        }

        private void Binding_IsEnabled()
        {
            Binding binding = new Binding("myRankS.input_EQ") { Source = quanju };
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            EQ.SetBinding(IsEnabledProperty, binding);

            // One OneWay binding on myRankS.input_Mute enables or disables all four mute controls
            // together.
            Binding binding1 = new Binding("myRankS.input_Mute") { Source = quanju };
            binding1.Mode = BindingMode.OneWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_mute.SetBinding(IsEnabledProperty, binding1);
            input1_mute1.SetBinding(IsEnabledProperty, binding1);
            input2_mute.SetBinding(IsEnabledProperty, binding1);
            input2_mute1.SetBinding(IsEnabledProperty, binding1);

            Binding binding2 = new Binding("myRankS.input_Delay") { Source = quanju };
            binding2.Mode = BindingMode.OneWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delay_input.SetBinding(IsEnabledProperty, binding2);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            // The clicked state is saved across ClosePup and then restored, which leaves it as the
            // only checked toggle.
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
            // Edge margins are 10 px left, 40 px top and 20 px right and bottom. Before the first
            // SizeChanged, AW and AH are 0, which makes the right and bottom tests true for any
            // non-negative position.
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = ActualHeight;
            AW = ActualWidth;
            // Resizing also dismisses any open popup.
            ClosePup();
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // Only bt_out goes on to FlowChartTool.OutputClick; other senders just close popups.
            if (sender.Equals(bt_out))
            {
                FlowChartTool.OutputClick();
            }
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

            // Whole notches only: at -5.0 a -120 delta gives -5.1, at -30 a +360 delta gives -27,
            // and a partial notch changes nothing. The result is then clamped to the slider's
            // range.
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
            // Tick spacing follows the same -20 threshold as the wheel step.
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
            // For example, -12.34 leaves a remainder of about 4 and is rounded to -12.3; that
            // assignment raises ValueChanged again.
            temp = temp * 100 % 10;
            if (temp > 0)
            {
                double temp2 = Math.Round(control.Value, 1);
                control.Value = temp2;
            }
        }
    }
}
