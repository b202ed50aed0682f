/*
 * Code-behind for an input-channel panel that uses a QuanJu instance as its DataContext and
 * binding source. On load it wires a two-way delay binding and one-way IsEnabled bindings to
 * myRankS flags. Two popup toggles, delay_input and vol_input, are closed through ClosePup on
 * clicks, mouse-down, Enter, unload and leaving near an edge. Volume sliders step finer above -20
 * and keep at most one decimal. The EQ button opens the shared QuanJu.inputWindow as a modal
 * dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.IO;
using 上位机控制程序1.MyControls1;
using System.Data.SqlClient;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// CH1To3_input.xaml 的交互逻辑
    /// </summary>
    public partial class CH1To3_input : UserControl
    {
        /// <summary>
        /// Cached by UserControl_SizeChanged for the edge test in UserControl_MouseLeave; both stay
        /// 0 until the first size change.
        /// </summary>
        double AH = 0;
        double AW = 0;
        QuanJu quanju = new QuanJu();
        public CH1To3_input()
        {
            InitializeComponent();
            this.DataContext = quanju;
        }
        /// <summary>
        /// Unchecks both popup toggles so that neither popup remains open.
        /// </summary>
        public void ClosePup()
        {
            delay_input.IsChecked = false;
            vol_input.IsChecked = false;
        }
        /// <summary>
        /// ClosePup runs for every button, but only the one named "EQ" opens the window; tab and
        /// channel are set before setTongdao, and ShowDialog blocks until the dialog closes.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button SEN = sender as Button;
            if (SEN.Name.Equals("EQ"))
            {
                QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                QuanJu.This_TONGDAO = 0;
                QuanJu.inputWindow.setTongdao();
                QuanJu.inputWindow.ShowDialog();
            }
        }
        /// <summary>
        /// Above -20 the tick step is 0.1, otherwise 1. A nonzero |value|*100 % 10 means a
        /// hundredths digit, e.g. -3.25 gives 325 % 10 = 5, so the value is rounded to one decimal;
        /// the reassignment raises ValueChanged again, but the rounded value rounds to itself.
        /// </summary>
        private void volume_input_num_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider a = sender as Slider;
            if (a.Value > -20)
            {
                a.TickFrequency = 0.1;
                a.TickFrequency = 0.1;
            }
            else
            {
                a.TickFrequency = 1;
                a.TickFrequency = 1;
            }
            double value1 = a.Value;
            value1 = Math.Abs(value1);
            value1 = value1 * 100 % 10;
            if (value1 > 0)
            {
                a.Value = Math.Round(a.Value, 1);
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // When Uesr.IsFlow("b") is true, the volume slider cannot go above 0.
            if (Uesr.IsFlow("b"))
            {
                sl_vol.Maximum = 0;
            }
            Binding binding2 = new Binding("ch1.DelayInput");
            binding2.Source = quanju;
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Delay postpones pushing control edits to ch1.DelayInput until 50 ms after the last
            // change.
            binding2.Delay = 50;
            this.in1_delayControl.SetBinding(DelayControl.delayProperty, binding2);
            Binding_IsEnabled();
        }
        /// <summary>
        /// Each control's IsEnabled follows a myRankS flag; both mute buttons share the one mute
        /// binding.
        /// </summary>
        private void Binding_IsEnabled()
        {
            Binding bd111 = new Binding();
            bd111.Source = quanju;
            bd111.Path = new PropertyPath("myRankS.input_EQ");
            bd111.Mode = BindingMode.OneWay;
            bd111.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            EQ.SetBinding(Button.IsEnabledProperty, bd111);

            Binding bd333 = new Binding();
            bd333.Source = quanju;
            bd333.Path = new PropertyPath("myRankS.input_Mute");
            bd333.Mode = BindingMode.OneWay;
            bd333.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_mute.SetBinding(Button.IsEnabledProperty, bd333);
            input1_mute1.SetBinding(Button.IsEnabledProperty, bd333);

            Binding bd555 = new Binding();
            bd555.Source = quanju;
            bd555.Path = new PropertyPath("myRankS.input_Delay");
            bd555.Mode = BindingMode.OneWay;
            bd555.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delay_input.SetBinding(Button.IsEnabledProperty, bd555);

            Binding bd777 = new Binding();
            bd777.Source = quanju;
            bd777.Path = new PropertyPath("myRankS.input_Vol");
            bd777.Mode = BindingMode.OneWay;
            bd777.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            vol_input.SetBinding(Button.IsEnabledProperty, bd777);
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The new checked state is read before ClosePup clears every toggle and is then
            // restored, so the clicked box keeps its state while the other popup closes.
            CheckBox box = sender as CheckBox;
            var b = box.IsChecked.Value;
            ClosePup();
            box.IsChecked = b; ;
        }
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }
        private void delay_out2_num_KeyDown(object sender, KeyEventArgs e)
        {
            // Compares the key's enum name as text; Return is the Enter key.
            if (e.Key + "" == "Return")
            {
                ClosePup();
            }
        }
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point v = e.GetPosition(this);
            // Closes the popups only when the pointer exits within the margins: 10 from the left,
            // 40 from the top, 20 from the right or bottom; e.g. with AW = 300, any X of 280 or
            // more counts.
            if (v.X < 10 || v.X >= AW - 20 || v.Y < 40 || v.Y >= AH - 20)
            {
                ClosePup();
            }
        }
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider1 = sender as Slider;
            double v = 1;
            if (slider1.Value > -20)
            {
                v = 0.1;
            }
            else
            {
                v = 1;
            }
            // Delta and 120 are both integers, so the division truncates: one notch of 120 moves
            // one step (0.1 above -20, else 1), and a delta below 120 moves nothing; the result is
            // then clamped to the slider range.
            double zhi = slider1.Value + e.Delta / 120 * v;

            if (zhi < slider1.Minimum)
            {
                zhi = slider1.Minimum;
            }
            if (zhi > slider1.Maximum)
            {
                zhi = slider1.Maximum;
            }
            slider1.Value = zhi;
        }

        /// <summary>
        /// Same step and one-decimal rounding rule as volume_input_num_ValueChanged.
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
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
            double value = slider.Value;
            value = Math.Abs(value);
            value = value * 100 % 10;
            if (value > 0)
            {
                slider.Value = Math.Round(slider.Value, 1);
            }
        }
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = ActualHeight;
            AW = ActualWidth;
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
    }
}
