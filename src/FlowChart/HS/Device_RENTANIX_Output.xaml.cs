/*
 * Code-behind for a WPF panel that controls two output channels. Buttons open FIR, EQ and limiter
 * dialogs, and sliders, delay and filter fields are bound in code to a QuanJu instance, which is
 * also the data context. ClosePup is the shared reset that unchecks the delay, gain and filter
 * check boxes; pointer events, Enter in a delay field, unloading and every dialog button call it.
 * Bridge check boxes ask for confirmation before they change the model, and are then rebound
 * one-way to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.FlowChart.HS
{
    /// <summary>
    /// Device_RENTANIX_Output.xaml 的交互逻辑
    /// </summary>
    public partial class Device_RENTANIX_Output : UserControl
    {
        /// <summary>
        /// Cached ActualHeight and ActualWidth, set in UserControl_SizeChanged and read by the edge
        /// test in UserControl_MouseLeave; both stay 0 until the first size change.
        /// </summary>
        private double AH, AW;
        /// <summary>
        /// Per-control model; it is the DataContext and the Source of every binding made in
        /// Bindings and set_Bridge, and bridge_Click writes to it directly.
        /// </summary>
        private QuanJu quan = new QuanJu();
        public Device_RENTANIX_Output()
        {
            InitializeComponent();
            this.DataContext = quan;
        }
        /// <summary>
        /// Unchecks the delay, gain and filter check boxes of both outputs; ClearPClick relies on
        /// this clearing the clicked box too, then restores it.
        /// </summary>
        public void ClosePup()
        {
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;
            out1_filter.IsChecked = false;

            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;
            out2_filter.IsChecked = false;
            
        }
        /// <summary>
        /// Dispatches on the clicked Button's Name after ClosePup, so no check box stays checked
        /// behind a modal dialog; unknown names do nothing.
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bt = sender as Button;
            switch (bt.Name)
            {
                
                case "input1_FIR":
                    // TD picks the channel, 0 for the first output and 1 for the second.
                    new Window_FIR() { TD = 0 }.ShowDialog();
                    break;
                
                case "out1_EQ":
                    {
                        // Prepares the shared QuanJu.outputWindow for output 1: title from
                        // resource key "out1", tab 0, and the channel control reloaded by calling
                        // its Loaded handler directly with null arguments.
                        QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                        QuanJu.outputWindow.tabcontrol.SelectedIndex = 0;
                        QuanJu.outputWindow.out_tongdao1.UserControl_Loaded(null, null);
                    } QuanJu.This_TONGDAO = 0;QuanJu.outputWindow.setTongdao();
                    ;
                    QuanJu.outputWindow.ShowDialog();
                    break;
                case "out1_limiter":
                    LimiterWindow limiter1 = new LimiterWindow();
                    // showLimiter takes the 1-based output number, while TD and This_TONGDAO are
                    // 0-based.
                    limiter1.showLimiter(1);
                    break;
                
                case "input2_FIR":
                    new Window_FIR() { TD = 1 }.ShowDialog();
                    break;
                
                case "out2_EQ":
                    {
                        QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                        QuanJu.outputWindow.tabcontrol.SelectedIndex = 1;
                        QuanJu.outputWindow.out_tongdao2.UserControl_Loaded(null, null);
                    } QuanJu.This_TONGDAO = 1;QuanJu.outputWindow.setTongdao();
                    ;
                    QuanJu.outputWindow.ShowDialog();
                    break;
                case "out2_limiter":
                    LimiterWindow limiter2 = new LimiterWindow();
                    limiter2.showLimiter(2);
                    break;
                
                default:
                    break;
            }
        }
        /// <summary>
        /// 滚轮滚动时更改滑块
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // One wheel notch (Delta 120) moves 0.1 above -20 and 1 at or below it. e.Delta / 120
            // is integer division, so Delta 240 gives 2 * 0.1 = 0.2 and Delta 60 gives 0. The
            // result is clamped to Minimum..Maximum.
            Slider slider = sender as Slider;
            double tickF;
            if (slider.Value > -20)
            {
                tickF = 0.1;
            }
            else
            {
                tickF = 1;
            }
            double newValue = slider.Value + e.Delta / 120 * tickF;
            if (newValue < slider.Minimum) newValue = slider.Minimum;
            if (newValue > slider.Maximum) newValue = slider.Maximum;
            slider.Value = newValue;
        }
        /// <summary>
        /// 控制刻度
        /// </summary>
        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // Snaps every change to one decimal; reassigning an already rounded value leaves it
            // unchanged, so no further ValueChanged follows.
            slider.Value = Math.Round(slider.Value, 1);
        }


        /// <summary>
        /// 滚轮滚动时更改滑块
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same step rule as gain_MouseWheel: -5 with Delta -120 becomes -5.1, and -25 with
            // Delta 120 becomes -24.
            Slider slider = sender as Slider;
            double tickF ;
            if (slider.Value > -20)
            {
                tickF = 0.1;
            }
            else
            {
                tickF = 1;
            }
            double newValue = slider.Value + e.Delta / 120 * tickF;
            if (newValue < slider.Minimum) newValue = slider.Minimum;
            if (newValue > slider.Maximum) newValue = slider.Maximum;
            slider.Value = newValue;
        }
        /// <summary>
        /// 控制刻度
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // Tick spacing uses the same -20 threshold as the wheel step.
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
            // Checks for a second decimal digit via |value| * 100 mod 10: -3.27 gives 327 % 10 =
            // 7, so the value is rounded to -3.3.
            double a = slider.Value;
            a = Math.Abs(a);
            a = (a * 100) % 10;
            if (a > 0)
            {
                slider.Value = Math.Round(slider.Value, 1);
            }
        }
        
        // 延时
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in a delay field clears the check boxes, as a click elsewhere does.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        public void TongDaoShow()
        {

        }
        /// <summary>
        /// 绑定数据源
        /// </summary>
        private void Bindings()
        {
            // Runs on every Loaded; SetBinding replaces any earlier binding on the same property,
            // so repeated loads do not stack bindings.
            Binding bind;

            #region
            // Two-way with Delay 50: edits reach ch_out1.DelayOut only after 50 ms without further
            // change, which limits writes while typing or dragging.
            bind = new Binding("ch_out1.DelayOut")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            out1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bind);

            bind = new Binding("ch_out2.DelayOut")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            out2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bind);

            bind = new Binding("ch_out1.FilterHZ")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            out1_filterHz.SetBinding(Page.NumericBox.numberProperty, bind);
            
            bind = new Binding("ch_out2.FilterHZ")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            out2_filterHz.SetBinding(Page.NumericBox.numberProperty, bind);

            // One-way from ch_out1.bridgeOut through the contrary_bool converter into
            // flow_SP2.IsEnabled.
            bind = new Binding("ch_out1.bridgeOut")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                Converter=new contrary_bool()
            };
            flow_SP2.SetBinding(Button.IsEnabledProperty, bind);

            // Button captions follow outNames one-way.
            bind = new Binding("outNames.Name1")
            {
                Source = quan,
                Mode = BindingMode.OneWay
            };
            bt_out1.SetBinding(Button.ContentProperty, bind);

            bind = new Binding("outNames.Name2")
            {
                Source = quan,
                Mode = BindingMode.OneWay
            };
            bt_out2.SetBinding(Button.ContentProperty, bind);
            #endregion
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Clears the check boxes when the pointer leaves within 10 px of the left, 40 px of
            // the top, or 20 px of the right or bottom edge. With width 300, exiting at X 285 (>=
            // 280) clears them. While AW and AH are still 0, any exit clears them.
            Point mouse = e.GetPosition(this);
            if (mouse.X < 10 || mouse.X >= AW - 20
                || mouse.Y < 40 || mouse.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Bindings();
            TongDaoShow();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // Reads the clicked box's state, lets ClosePup clear everything, then restores it, so
            // only this box can remain checked.
            CheckBox ck = sender as CheckBox;
            bool b = (bool)ck.IsChecked;
            ClosePup();
            ck.IsChecked = b;
        }
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        /// <summary>
        /// The click has already toggled the box, so the prompt is chosen from the new state. The
        /// toggle is undone before the dialog and reapplied only on confirmation. On confirmation
        /// the result is written to ch_out1.bridgeOut for bridge12 or ch_out3.bridgeOut for
        /// bridge34.
        /// </summary>
        private void bridge_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            ResourceDictionary DictionaryList =
                    Application.Current.Resources.MergedDictionaries[0];
            string tipstr = "";
            if ((bool)ck.IsChecked)
            {
                tipstr = (string)DictionaryList["tip_switch_Bridge"];
            }
            else
            {
                tipstr = (string)DictionaryList["tip_switch_Stereo"];
            }
            ck.IsChecked = !ck.IsChecked;
            bool sss = MainWindow.Show_isokWindow(tipstr);
            if (sss == true)
            {
                ck.IsChecked = !ck.IsChecked;
                switch (ck.Name)
                {
                    case "bridge12":
                        quan.ch_out1.bridgeOut = (bool)ck.IsChecked;
                        break;
                    case "bridge34":
                        quan.ch_out3.bridgeOut = (bool)ck.IsChecked;
                        break;
                    default:
                        break;
                }
            }
            // Setting IsChecked locally replaces a one-way binding, so the binding is reattached
            // after every click. After a cancel, the box therefore shows the unchanged model value
            // again.
            set_Bridge(ck);
        }
        public void set_Bridge(CheckBox ck)
        {
            // Only bridge12 and bridge34 get a binding; boxes with other names are left as they
            // are.
            Binding switch_bind = null;
            switch (ck.Name)
            {
                case "bridge12":
                    switch_bind = new Binding("ch_out1.bridgeOut")
                    {
                        Source = quan,
                    };
                    break;
                case "bridge34":
                    switch_bind = new Binding("ch_out3.bridgeOut")
                    {
                        Source = quan,
                    };
                    break;
                default:
                    break;
            }
            if (switch_bind != null)
            {
                switch_bind.Mode = BindingMode.OneWay;
                switch_bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ck.SetBinding(CheckBox.IsCheckedProperty, switch_bind);
            }
        }
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
    }
}
