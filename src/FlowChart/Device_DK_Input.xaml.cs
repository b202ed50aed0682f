/*
 * Code-behind for a two-input device panel: delay popups toggled by checkboxes, volume sliders
 * stepped by the mouse wheel, and EQ buttons that open a shared modal input window on channel 1 or
 * 2. On Loaded it binds delays and volumes two-way to this control's own QuanJu instance, and
 * binds the Enabled state of the EQ, mixing and delay controls one-way to myRankS flags. Popups
 * close together through ClosePup on Enter, mouse-down, leaving near the edges, unloading or
 * pressing an EQ button; ClearPClick keeps just the clicked one open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// Device_DK_Input.xaml 的交互逻辑
    /// </summary>
    public partial class Device_DK_Input : UserControl
    {
        /// <summary>
        /// Binding source and DataContext; AH and AW cache the control's size for the mouse-leave
        /// edge test.
        /// </summary>
        QuanJu quan = new QuanJu();
        private double AH;
        private double AW;


        public Device_DK_Input()
        {
            InitializeComponent();
            this.DataContext = quan;
        }


        /// <summary>
        /// For each input the order matters: the tab and the static QuanJu.This_TONGDAO are set
        /// before setTongdao, then ShowDialog blocks until the window closes.
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button btn = sender as Button;
            switch (btn.Name)
            {
                case "input1_EQ":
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
            AH = ActualHeight;
            AW = ActualWidth;
        }
        public  void ClosePup()
        {
            input1_delay.IsChecked = false;
            input2_delay.IsChecked = false;
        }
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }

        /// <summary>
        /// Integer division of Delta by 120 gives whole notches, scaled by 0.1 above -20 or by 1 at
        /// or below it, then clamped to the slider range; e.g. -10 plus one notch gives -9.9.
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
        /// Tick spacing follows the wheel step for the value's range.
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
            //保留小数点后一位
            double db = sl.Value;
            db = Math.Abs(db);
            // E.g. 4.56 gives 456 % 10 = 6, so it is rounded to 4.6; the assignment re-enters this
            // handler with the rounded value.
            db = ((db * 100) % 10);
            if (db > 0)
            {
                sl.Value = Math.Round(sl.Value, 1);


            }
        }

        /// <summary>
        /// Runs from Loaded; two-way with a 50 ms Delay, so the model gets the value once the
        /// control stops changing.
        /// </summary>
        private void Bindings()
        {
            //输入1延时
            Binding bd = new Binding("ch1.DelayInput");
            bd.Source = quan;
            bd.Mode = BindingMode.TwoWay;
            bd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd.Delay = 50;
            in1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bd);

            //输入2延时
            Binding bd2 = new Binding("ch2.DelayInput");
            bd2.Source = quan;
            bd2.Mode = BindingMode.TwoWay;
            bd2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd2.Delay = 50;
            in2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bd2);


            //输入1音量
            Binding bd3 = new Binding("ch1.VolumeInput");
            bd3.Source = quan;
            bd3.Mode = BindingMode.TwoWay;
            bd3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd3.Delay = 50;
            XB_vol1.SetBinding(MyControls1.XDCP_Button.ValueProperty, bd3);
            //输入2音量
            Binding bd4 = new Binding("ch2.VolumeInput");
            bd4.Source = quan;
            bd4.Mode = BindingMode.TwoWay;
            bd4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd4.Delay = 50;
            XB_vol2.SetBinding(MyControls1.XDCP_Button.ValueProperty, bd4);
        }
        /// <summary>
        /// One-way from the myRankS flags, so these controls can disable but never write back; each
        /// Binding object serves both inputs.
        /// </summary>
        private  void Binding_IsEnabled()
        {
            
            Binding bd = new Binding("myRankS.input_EQ");
            bd.Source = quan;
            bd.Mode = BindingMode.OneWay;
            bd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_EQ.SetBinding(UIElement.IsEnabledProperty, bd);
            input2_EQ.SetBinding(UIElement.IsEnabledProperty, bd);

            Binding bd2 = new Binding("myRankS.input_Mixing");
            bd2.Source = quan;
            bd2.Mode = BindingMode.OneWay;
            bd2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SMxing.SetBinding(UIElement.IsEnabledProperty, bd2);

            Binding bd3 = new Binding("myRankS.input_Delay");
            bd3.Source = quan;
            bd3.Mode = BindingMode.OneWay;
            bd3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_delay.SetBinding(UIElement.IsEnabledProperty, bd3);
       
            input2_delay.SetBinding(UIElement.IsEnabledProperty, bd3);
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point mp = e.GetPosition(this);
            // Closes only when the pointer exits through the margins (10 left, 40 top, 20 right
            // and bottom), not when it moves onto an open popup.
            if (mp.X < 10 || mp.X >= AW - 20 || mp.Y < 40 || mp.Y >= AH - 20)
                ClosePup();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Bindings();
            Binding_IsEnabled();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Keeps the clicked box's state across ClosePup, so opening one delay popup closes the
        /// other.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            bool ok = (bool)cb.IsChecked;
            ClosePup();
            cb.IsChecked = ok;
        }
    }
}
