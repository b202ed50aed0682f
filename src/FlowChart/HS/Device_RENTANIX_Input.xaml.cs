/*
 * Hosts the input page for two channels of a device. It binds its child controls to a QuanJu
 * instance held in quan, and those bindings are built on Loaded, not in the constructor. Signal
 * type, delay and volume for each channel sync both ways. Output button captions and control
 * enabling only follow the source. Pointer, keyboard and lifecycle events all go through ClosePup
 * to uncheck the two delay toggles. The EQ buttons open the window held in QuanJu.inputWindow for
 * the chosen channel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.FlowChart.HS
{
    public partial class Device_RENTANIX_Input : UserControl
    {
        /// <summary>
        /// Single source object for every binding here and the control's DataContext, so all bound
        /// controls read and write the same instance.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// Cached by UserControl_SizeChanged for the edge test in UserControl_MouseLeave; both stay
        /// 0 until the first size change.
        /// </summary>
        double AH;
        double AW;

        public Device_RENTANIX_Input()
        {
            this.InitializeComponent();
            this.DataContext = this.quan;
        }


        #region 绑定
        void Bindings()
        {
            Binding signalType1 = new Binding("ch1.SignalType");
            signalType1.Source = this.quan;
            signalType1.Mode = BindingMode.TwoWay;
            signalType1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Delay holds back the write to the source until 50 ms after the last change on the
            // control, so rapid edits produce one update instead of many.
            signalType1.Delay = 50;
            this.source1.SetBinding(MyControls1.SoundSoure_All.SignalTypeProperty, signalType1);

            Binding signalType2 = new Binding("ch2.SignalType");
            signalType2.Source = this.quan;
            signalType2.Mode = BindingMode.TwoWay;
            signalType2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            signalType2.Delay = 50;
            this.source2.SetBinding(MyControls1.SoundSoure_All.SignalTypeProperty, signalType2);

            Binding delay1 = new Binding("ch1.DelayInput");
            delay1.Source = this.quan;
            delay1.Mode = BindingMode.TwoWay;
            delay1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delay1.Delay = 50;
            this.in1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, delay1);

            Binding delay2 = new Binding("ch2.DelayInput");
            delay2.Source = this.quan;
            delay2.Mode = BindingMode.TwoWay;
            delay2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delay2.Delay = 50;
            this.in2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, delay2);


            Binding volume1 = new Binding("ch1.VolumeInput");
            volume1.Source = this.quan;
            volume1.Mode = BindingMode.TwoWay;
            volume1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            volume1.Delay = 50;
            this.XB_vol1.SetBinding(MyControls1.XDCP_Button.ValueProperty, volume1);

            Binding volume2 = new Binding("ch2.VolumeInput");
            volume2.Source = this.quan;
            volume2.Mode = BindingMode.TwoWay;
            volume2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            volume2.Delay = 50;
            this.XB_vol2.SetBinding(MyControls1.XDCP_Button.ValueProperty, volume2);

            Binding out1Name = new Binding("outNames.Name1");
            out1Name.Source = this.quan;
            out1Name.Mode = BindingMode.OneWay;
            this.bt_out1.SetBinding(Button.ContentProperty, out1Name);

            Binding out2Name = new Binding("outNames.Name2");
            out2Name.Source = this.quan;
            out2Name.Mode = BindingMode.OneWay;
            this.bt_out2.SetBinding(Button.ContentProperty, out2Name);


        }


        //禁用控件
        void Binding_IsEnabled()
        {
            // One Binding object is attached to both channels' controls, so a single flag enables
            // or disables them together.
            Binding input_source = new Binding("myRankS.input_source");
            input_source.Source = this.quan;
            input_source.Mode = BindingMode.OneWay;
            input_source.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.source1.SetBinding(UIElement.IsEnabledProperty, input_source);
            this.source2.SetBinding(UIElement.IsEnabledProperty, input_source);

            Binding input_EQ = new Binding("myRankS.input_EQ");
            input_EQ.Source = this.quan;
            input_EQ.Mode = BindingMode.OneWay;
            input_EQ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.input1_EQ.SetBinding(UIElement.IsEnabledProperty, input_EQ);
            this.input2_EQ.SetBinding(UIElement.IsEnabledProperty, input_EQ);

            Binding input_Mixing = new Binding("myRankS.input_Mixing");
            input_Mixing.Source = this.quan;
            input_Mixing.Mode = BindingMode.OneWay;
            input_Mixing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SMxing.SetBinding(UIElement.IsEnabledProperty, input_Mixing);

            Binding input_Delay = new Binding("myRankS.input_Delay");
            input_Delay.Source = this.quan;
            input_Delay.Mode = BindingMode.OneWay;
            input_Delay.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.input1_delay.SetBinding(UIElement.IsEnabledProperty, input_Delay);
            this.input2_delay.SetBinding(UIElement.IsEnabledProperty, input_Delay);

        }
        #endregion


        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            this.ClosePup();
            Button button = sender as Button;
            // Dispatches on the x:Name of the clicked button; any other name does nothing beyond
            // closing the delay toggles.
            switch (button.Name)
            {
                case "input1_EQ":
                    // The tab index and This_TONGDAO are set before setTongdao runs, and
                    // ShowDialog blocks until the window closes.
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input2_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;

            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        public void ClosePup()
        {
            this.input1_delay.IsChecked = false;
            this.input2_delay.IsChecked = false;

        }

        /// <summary>
        /// Pressing Return in a delay field unchecks both delay toggles, closing them as if the
        /// user clicked elsewhere.
        /// </summary>
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key).ToString() == "Return")
            {
                this.ClosePup();
            }
        }

        #region 滑动条
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {

            Slider s = sender as Slider;

            // Step is 0.1 above -20 and 1 at or below it, so a fine adjustment is used near the
            // top of the range.
            double s_tm = 1;
            if (s.Value > -20)
                s_tm = 0.1;
            else
                s_tm = 1;
            // e.Delta / 120 is integer division, so one notch (120) gives 1 step and a partial
            // delta such as 60 gives 0. For example, at -10 one notch up gives -9.9, and at -25
            // one notch down gives -26.
            double s_DataPCT = s.Value + (double)(e.Delta / 120) * s_tm;


            // The result is clamped to the slider range, and assigning Value then raises
            // volume_ValueChanged.
            if (s_DataPCT < s.Minimum)
                s_DataPCT = s.Minimum;
            if (s_DataPCT > s.Maximum)
                s_DataPCT = s.Maximum;
            s.Value = s_DataPCT;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            // Tick spacing matches the wheel step: 0.1 above -20, otherwise 1.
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

            double s_DataPCT = s.Value;
            s_DataPCT = System.Math.Abs(s_DataPCT);
            // Tests whether a second decimal digit is present. For -9.87, 987 % 10 = 7, which is
            // above 0, so the value is rounded to -9.9.
            s_DataPCT = s_DataPCT * 100 % 10;
            if (s_DataPCT > 0)
            {
                // Assigning Value here raises this handler again with the rounded value.
                s.Value = System.Math.Round(s.Value, 1);
            }
        }
        #endregion

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(this);
            // Closes the toggles only when the pointer leaves through a margin: left within 10,
            // top within 40, right or bottom within 20. With AW = 300, any leave at X ≥ 280 closes
            // them.
            if (p.X < 10 || p.X >=AW - 20 || p.Y < 40 || p.Y >= AH - 20)
                this.ClosePup();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Bindings();
            this.Binding_IsEnabled();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.ClosePup();
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox c = sender as CheckBox;
            // The clicked box's new state is saved first, because ClosePup may uncheck this same
            // box. Restoring it afterwards leaves only the clicked toggle in its chosen state.
            bool b = c.IsChecked.Value;
            this.ClosePup();
            c.IsChecked = b;


        }
    }
}
