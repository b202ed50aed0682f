/*
 * Drives a WPF panel for two input channels: toggles open per-channel delay and volume popups,
 * sliders step with the mouse wheel, and EQ buttons open the shared input dialog. Every click,
 * key, unload or margin exit funnels into ClosePup, so at most the one just-clicked toggle stays
 * checked. On load the control binds delay and volume controls two-way to the per-channel data in
 * a QuanJu instance. It also ties the enabled state of buttons to permission flags one-way.
 * SizeChanged caches the actual size that MouseLeave needs for its edge test.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// CH2To3_input.xaml 的交互逻辑
    /// </summary>
    public partial class CH2To3_input : UserControl
    {
        /// <summary>
        /// 用于全局绑定
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// Last actual height and width, set by UserControl_SizeChanged; both stay 0 until the
        /// first size change.
        /// </summary>
        double AH;
        double AW;
        public CH2To3_input()
        {
            InitializeComponent();
            // The same QuanJu instance is the explicit Source of every binding made in Bindings
            // and Binding_IsEnabled.
            this.DataContext = quan;
        }

        //关闭按下的按钮样式
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup(); 
        }
        /// <summary>
        /// Unchecks all six toggles, which are the show and delay and volume toggles of both
        /// channels.
        /// </summary>
        public void ClosePup()
        {
            this.input1.IsChecked = false;
            this.input1_delay.IsChecked = false;
            this.input1_vol.IsChecked = false;

            input2.IsChecked = false;
            input2_delay.IsChecked = false;
            input2_vol.IsChecked = false;
        }
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();

            Button bt = sender as Button;
            // Only the buttons named input1_EQ and input2_EQ open the dialog; any other name
            // returns without further action.
            switch (bt.Name)
            {
                case "input1_EQ":
                    //跳到菜单对应参数
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    //设置tem tag；
                    QuanJu.This_TONGDAO = 0;//在设置tag之前设置区道
                    QuanJu.inputWindow.setTongdao();//设置TAG
                    // ShowDialog is modal, so this handler blocks until the input window closes.
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input2_EQ":
                    //跳到菜单对应参数
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    //设置tem tag；
                    QuanJu.This_TONGDAO = 1;//在设置tag之前设置区道
                    QuanJu.inputWindow.setTongdao();//设置TAG
                    QuanJu.inputWindow.ShowDialog();
                    break;
                default:
                    return;
            }

        }

        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider tem = sender as Slider;
            // Both Delta and 120 are int, so the division truncates: a Delta of 120 adds 1, but a
            // Delta of 60 adds 0. The result is then clamped to the slider range.
            double value = tem.Value + e.Delta / 120;

            if (value < tem.Minimum)
            {
                value = tem.Minimum;
            }
            if (value > tem.Maximum)
            {
                value = tem.Maximum;
            } 
            tem.Value = value;
        }

        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider tem = sender as Slider;
            double tem1 = 1;
            // Above -20 the wheel steps by 0.1, at or below it by 1.
            if (tem.Value > -20)
            {
                tem1 = 0.1;
            }
            else
            {
                tem1 = 1;
            }
            // The integer division happens before the multiplication. For example, Delta -240 at
            // -10 gives -2 * 0.1 = -0.2, reaching -10.2. At -30 the same Delta gives -32.
            double value = tem.Value + e.Delta / 120 * tem1;

            if (value < tem.Minimum)
            {
                value = tem.Minimum;
            }
            if (value > tem.Maximum)
            {
                value = tem.Maximum;
            }
            tem.Value = value;
        }

        //防止slider中输入的值非单位
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider tem = sender as Slider;
            // The tick spacing follows the same -20 boundary as volume_MouseWheel.
            if(tem.Value>-20)
            {
                tem.TickFrequency = 0.1;
                tem.TickFrequency = 0.1;
            }
            else
            {
                tem.TickFrequency = 1;
                tem.TickFrequency = 1;
            }
            double value = tem.Value;
            value = Math.Abs(value);
            // The magnitude times 100, mod 10, is non-zero when a second decimal digit is present.
            // For -12.35 this gives 1235 % 10 = 5, so the value is rounded to one decimal. Setting
            // Value here raises ValueChanged again.
            double yu = value * 100 % 10;
            if (yu > 0)
            {
                tem.Value = Math.Round(tem.Value, 1);
            } 
        }

        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Key.Return and Key.Enter share one value, so pressing Enter in a delay field matches
            // and closes the popups.
            if(e.Key.ToString()== "Return")
            {
                ClosePup();
            }
        }


        private void Bindings()
        {

            //输入延时
            Binding myBinding_vol = new Binding("ch1.DelayInput");
            myBinding_vol.Source = quan;
            myBinding_vol.Mode = BindingMode.TwoWay;
            myBinding_vol.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Delay = 50 makes the binding write back to the source 50 ms after the target stops
            // changing, rather than on every step.
            myBinding_vol.Delay = 50;
            in1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, myBinding_vol);

            Binding myBinding_vol1 = new Binding("ch2.DelayInput");
            myBinding_vol1.Source = quan;
            myBinding_vol1.Mode = BindingMode.TwoWay;
            myBinding_vol1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding_vol1.Delay = 50;
            in2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, myBinding_vol1);;

            Binding myBinding_vol2 = new Binding("ch1.VolumeKnob");
            myBinding_vol2.Source = quan;
            myBinding_vol2.Mode = BindingMode.TwoWay;
            myBinding_vol2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding_vol2.Delay = 50;
            XB_vol1.SetBinding(MyControls1.XDCP_Button.ValueProperty, myBinding_vol2);

            Binding myBinding_vol3 = new Binding("ch2.VolumeKnob");
            myBinding_vol3.Source = quan;
            myBinding_vol3.Mode = BindingMode.TwoWay;
            myBinding_vol3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding_vol3.Delay = 50;
            XB_vol2.SetBinding(MyControls1.XDCP_Button.ValueProperty, myBinding_vol3);
        }

        private void Binding_IsEnabled()
        {
            // One Binding object is applied to the EQ buttons of both channels, so one flag
            // enables or disables both.
            Binding myBinding_input_EQ = new Binding("myRankS.input_EQ");
            myBinding_input_EQ.Source = quan;
            myBinding_input_EQ.Mode = BindingMode.OneWay;
            myBinding_input_EQ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_EQ.SetBinding(Button.IsEnabledProperty, myBinding_input_EQ);
            input2_EQ.SetBinding(Button.IsEnabledProperty, myBinding_input_EQ);

            Binding myBinding_inputMixing = new Binding("myRankS.input_Mixing");
            myBinding_inputMixing.Source = quan;
            myBinding_inputMixing.Mode = BindingMode.OneWay;
            myBinding_inputMixing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The whole SMxing control follows the mixing flag, not just its buttons.
            SMxing.SetBinding(UserControl.IsEnabledProperty, myBinding_inputMixing);
             
            Binding myBinding_mute = new Binding("myRankS.input_Mute");
            myBinding_mute.Source = quan;
            myBinding_mute.Mode = BindingMode.OneWay;
            myBinding_mute.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_mute.SetBinding(Button.IsEnabledProperty, myBinding_mute);
            input2_mute.SetBinding(Button.IsEnabledProperty, myBinding_mute);
            input1_mute1.SetBinding(Button.IsEnabledProperty, myBinding_mute);
            input2_mute1.SetBinding(Button.IsEnabledProperty, myBinding_mute);
          

            Binding myBinding_input_Delay = new Binding("myRankS.input_Delay");
            myBinding_input_Delay.Source = quan;
            myBinding_input_Delay.Mode = BindingMode.OneWay;
            myBinding_input_Delay.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_delay.SetBinding(Button.IsEnabledProperty, myBinding_input_Delay);
            input2_delay.SetBinding(Button.IsEnabledProperty, myBinding_input_Delay);

            Binding myBinding_input_Vol = new Binding("myRankS.input_Vol");
            myBinding_input_Vol.Source = quan;
            myBinding_input_Vol.Mode = BindingMode.OneWay;
            myBinding_input_Vol.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_vol.SetBinding(Button.IsEnabledProperty, myBinding_input_Vol);
            input2_vol.SetBinding(Button.IsEnabledProperty, myBinding_input_Vol);


        }
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point myPoint = e.GetPosition(((IInputElement)this)); ;
            // The popups close only if the pointer leaves through a margin band: left 10, top 40,
            // right and bottom 20. With AW=300, leaving at X=285 closes them because 285 >= 280.
            // Leaving at X=150, Y=100 with AH=200 keeps them. While AW and AH are still 0, almost
            // every exit point satisfies the test.
            if(myPoint.X<10||myPoint.X>=AW-20||myPoint.Y<40||myPoint.Y>=AH-20)
            {
                ClosePup();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Uesr.IsYW2to3())
            {
                // SetResourceReference looks up the keys FULL and SUB as dynamic resources, so the
                // text tracks later resource changes.
                bt_out1.SetResourceReference(Button.ContentProperty, "FULL");
                bt_out3.SetResourceReference(Button.ContentProperty, "SUB");
            }

            // Bindings are created here rather than in the constructor. Loaded may fire again
            // after an unload, and SetBinding then replaces the earlier binding on each target.
            Bindings();
            Binding_IsEnabled();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // Remembers the clicked toggle's new state, clears every toggle, then restores it, so
            // the clicked popup is the only one left open.
            bool restore = cb.IsChecked.Value;
            ClosePup();
            cb.IsChecked = restore;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
    }
}
