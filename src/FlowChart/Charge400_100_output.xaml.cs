/*
 * Code-behind for an output-channel panel whose controls are bound to its own QuanJu instance.
 * Clicks on output buttons open peak-limiter, FIR or EQ windows, and the EQ windows share the
 * static QuanJu.outputWindow and QuanJu.This_TONGDAO. A set of delay and gain toggles act as
 * pop-ups: nearly every click, Enter key, mouse-down, leave or unload first unchecks them all
 * through ClosePup. Bindings runs on Loaded, and it ties each output's delay control to the
 * matching ch_outN.DelayOut. The cached size fields AH and AW decide when leaving the panel should
 * close the pop-ups.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.MyControls1;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// Charge400_100_output.xaml 的交互逻辑
    /// </summary>
    public partial class Charge400_100_output : UserControl
    {
        public Charge400_100_output()
        {
            InitializeComponent();
            // Plain bindings declared in the XAML resolve against this per-control QuanJu
            // instance, which is also the explicit Source used in Bindings.
            this.DataContext = quan;
        }
        /// <summary>
        /// Cached ActualHeight and ActualWidth from UserControl_SizeChanged, used by
        /// UserControl_MouseLeave; both stay 0 until the first size change.
        /// </summary>
        Double AH;
        Double AW;
      
        QuanJu quan = new QuanJu();

     

        /// <summary>
        /// A Window cannot be shown again after it is closed, so IsLoaded is checked before use: a
        /// window that was never shown or has been closed reports false and is replaced by a new
        /// instance, while one that is still open is just brought to the front.
        /// </summary>
        private MyWindows.LinkWindows link = new MyWindows.LinkWindows();
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            if (!link.IsLoaded) 
            {
                link = new MyWindows.LinkWindows();
                link.Show();
            }
            else
            {
                link.Activate();
            }
        }
        #region pup 关闭弹出的控件
        /// <summary>
        /// Unchecks the delay and gain toggles of outputs 1 to 3, so any pop-up tied to their
        /// IsChecked state closes.
        /// </summary>
        public void ClosePup()
        {
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;

            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;

            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
           
            
        }
        #endregion
        #region Button
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // The handler expects a Button sender and branches on its x:Name from the XAML.
            Button B = sender as Button;
            switch (B.Name)
            {
                #region peak & EQ
                case "out1_peak":
                    {

                        
                       
                        // Peak windows take the output number counted from 1, so out1_peak passes
                        // 1 and out4_peak passes 4.
                        PeakLV_Window peaklv = new PeakLV_Window();
                        peaklv.showLimiter(1);
                        break;
                    }
                case "out1_EQ":
                    {

                        // The EQ cases reuse one shared output window and set it up before it is
                        // shown: title resource key, tab, a reload of that channel's control
                        // through its Loaded handler, and the channel index. Tab and This_TONGDAO
                        // count from 0, so out1 maps to 0 and out4 to 3. ShowDialog is modal and
                        // blocks this handler until the window closes.
                        QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                        QuanJu.outputWindow.tabcontrol.SelectedIndex = 0;
                        QuanJu.outputWindow.out_tongdao1.UserControl_Loaded(null, null);
                        QuanJu.This_TONGDAO = 0;
                        QuanJu.outputWindow.setTongdao();
                        QuanJu.outputWindow.ShowDialog();
                        break;
                    }
                case "out2_peak":
                    {
                        PeakLV_Window peaklv = new PeakLV_Window();
                        peaklv.showLimiter(2);
                       
                        break;
                    }
                case "input2_FIR":
                    {
                        // FIR windows are numbered from 0, so input2_FIR sets TD 1 and input4_FIR
                        // sets TD 3.
                        Window_FIR FIR = new Window_FIR();
                        FIR.TD = 1;
                        FIR.ShowDialog();
                        break;
                    }
                case "out2_EQ":
                    {

                        QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                        QuanJu.outputWindow.tabcontrol.SelectedIndex = 1;
                        QuanJu.outputWindow.out_tongdao2.UserControl_Loaded(null, null);
                        QuanJu.This_TONGDAO = 1;
                        QuanJu.outputWindow.setTongdao();
                        QuanJu.outputWindow.ShowDialog();
                        break;
                    }
                case "out3_peak":
                    {
                        PeakLV_Window peaklv = new PeakLV_Window();
                        peaklv.showLimiter(3);
                       
                        break;
                    }
                case "input3_FIR":
                    {
                        Window_FIR FIR = new Window_FIR();
                        FIR.TD = 2;
                        FIR.ShowDialog();
                        break;
                    }
                case "out3_EQ":
                    {

                        QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                        QuanJu.outputWindow.tabcontrol.SelectedIndex = 2;
                        QuanJu.outputWindow.out_tongdao3.UserControl_Loaded(null, null);
                        QuanJu.This_TONGDAO = 2;
                        QuanJu.outputWindow.setTongdao();
                        QuanJu.outputWindow.ShowDialog();
                        break;
                    }
                case "out4_peak":
                    {
                        PeakLV_Window peaklv = new PeakLV_Window();
                        peaklv.showLimiter(4);
                        break;
                    }
                case "input4_FIR":
                    {
                        Window_FIR FIR = new Window_FIR();
                        FIR.TD = 3;
                        FIR.ShowDialog();
                        break;
                    }
                case "out4_EQ":
                    {

                        QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out4");
                        QuanJu.outputWindow.tabcontrol.SelectedIndex = 3;
                        QuanJu.outputWindow.out_tongdao4.UserControl_Loaded(null, null);
                        QuanJu.This_TONGDAO = 3;
                        QuanJu.outputWindow.setTongdao();
                        QuanJu.outputWindow.ShowDialog();
                        break;
                    }
                  #endregion
                default:
                    break;
                       

                    
            }
        }
        #endregion
        #region Mouse Wheel Event
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            // Above -20 the wheel moves in steps of 0.1, and at -20 or below it moves in steps of
            // 1. A value of exactly -20 takes the coarse step.
            double step = 1;
            if (s.Value > -20) { step = 0.1; }
            else { step = 1; }
            // e.Delta / 120 is integer division, so one notch (120) counts as 1 and -240 counts as
            // -2, while a partial delta such as 60 gives 0 and leaves the value as it is. Example:
            // at -10 one notch up gives -9.9, and at -25 one notch down gives -26.
            double ShiftValue = s.Value + e.Delta / 120 * step;
            // The result is clamped to the slider's range before it is assigned, so the wheel
            // never pushes the value past Minimum or Maximum.
            if (ShiftValue < s.Minimum)
                ShiftValue = s.Minimum;
            if (ShiftValue > s.Maximum)
                ShiftValue = s.Maximum;
            s.Value = ShiftValue;

        }
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            double step = 1;
            if (s.Value > -20) { step = 0.1; }
            else { step = 1; }
            double ShiftValue = s.Value + e.Delta / 120 * step;
            if (ShiftValue < s.Minimum)
                ShiftValue = s.Minimum;
            if (ShiftValue > s.Maximum)
                ShiftValue = s.Maximum;
            s.Value = ShiftValue;

        }
        /// <summary>
        /// Matches the tick spacing to the same -20 threshold the wheel handler uses, then snaps
        /// the value to one decimal.
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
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
            double X = s.Value;
            X = Math.Abs(X);
            // X is nonzero when the value has a digit beyond the first decimal. Example: -12.34
            // gives 1234 % 10 = 4, so the value is rounded to -12.3. The assignment raises
            // ValueChanged again, but the second pass rounds to the same value, so the nesting
            // stops there.
            X = (X * 100) % 10.0;
            if (X > 0)
            {
                s.Value = Math.Round(s.Value, 1);
            }
        }
        #endregion
        #region 键盘事件
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Key.Enter and Key.Return have the same value and ToString gives "Return", so this
            // matches the Enter key.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }

        }
        #endregion
        #region 绑定
        /// <summary>
        /// Runs on every Loaded event. Calling SetBinding again replaces the earlier binding on the
        /// same property, so a reload does not stack bindings.
        /// </summary>
        private void Bindings()
        {
            #region delay

            Binding DelayBinding = new Binding("ch_out1.DelayOut");
            DelayBinding.Source = quan;
            DelayBinding.Mode = BindingMode.TwoWay;
            DelayBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // With Delay 50, a two-way binding pushes the control's value to the source only after
            // the value has stopped changing for 50 ms, so dragging does not write every step.
            DelayBinding.Delay = 50;
            out1_delayControl.SetBinding(DelayControl.delayProperty, DelayBinding);

            Binding DelayBindin1 = new Binding("ch_out2.DelayOut");
            DelayBindin1.Source = quan;
            DelayBindin1.Mode = BindingMode.TwoWay;
            DelayBindin1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DelayBindin1.Delay = 50;
            out2_delayControl.SetBinding(DelayControl.delayProperty, DelayBindin1);

            Binding DelayBindin2 = new Binding("ch_out3.DelayOut");
            DelayBindin2.Source = quan;
            DelayBindin2.Mode = BindingMode.TwoWay;
            DelayBindin2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DelayBindin2.Delay = 50;
            out3_delayControl.SetBinding(DelayControl.delayProperty, DelayBindin2);

            // When this check passes, the delay controls of outputs 1 to 3 are capped at a Max of
            // 10.
            if (Uesr.ISVN(116)) { out1_delayControl.Max = 10; out2_delayControl.Max = 10; out3_delayControl.Max = 10; }



            #endregion
            

        }
        /// <summary>
        /// Builds each binding path from the output number, so x = 2 gives "ch_out2.Peak_Value".
        /// Value, keep-time and end-time writes are delayed 50 ms, while the bypass flag has no
        /// Delay and updates the source at once.
        /// </summary>
        private void setBingding_peak(MyControls.Peaklimiter_only U_P, int x)
        {
            Binding Binding = new Binding("ch_out" + x + ".Peak_Value"); Binding.Source = quan;
            Binding.Mode = BindingMode.TwoWay; Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; Binding.Delay = 50;
            U_P.SetBinding(Peaklimiter_only.PeakValueProperty, Binding);
            Binding Binding_KT = new Binding("ch_out" + x + ".Peak_KeepTime"); Binding_KT.Source = quan;
            Binding_KT.Mode = BindingMode.TwoWay; Binding_KT.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; Binding_KT.Delay = 50;
            U_P.SetBinding(Peaklimiter_only.PeakKeeptimeProperty, Binding_KT);
            Binding Binding_ET = new Binding("ch_out" + x + ".Peak_endTime"); Binding_ET.Source = quan;
            Binding_ET.Mode = BindingMode.TwoWay; Binding_ET.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; Binding_ET.Delay = 50;
            U_P.SetBinding(Peaklimiter_only.PeakEndtimeProperty, Binding_ET);

            Binding Binding_Bypass = new Binding("ch_out" + x + ".Peak_Bypass"); Binding_Bypass.Source = quan;
            Binding_Bypass.Mode = BindingMode.TwoWay; Binding_Bypass.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            U_P.SetBinding(Peaklimiter_only.peak_BypassProperty, Binding_Bypass);
        }
        /// <summary>
        /// Same bindings as setBingding_peak, applied to the PeakLimiterView control's dependency
        /// properties.
        /// </summary>
        private void setBingding_peakView(MyControls1.PeakLimiterView U_P, int x)
        {
            Binding Binding = new Binding("ch_out" + x + ".Peak_Value"); Binding.Source = quan;
            Binding.Mode = BindingMode.TwoWay; Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; Binding.Delay = 50;
            U_P.SetBinding(PeakLimiterView.PeakValueProperty, Binding);
            Binding Binding_KT = new Binding("ch_out" + x + ".Peak_KeepTime"); Binding_KT.Source = quan;
            Binding_KT.Mode = BindingMode.TwoWay; Binding_KT.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; Binding_KT.Delay = 50;
            U_P.SetBinding(PeakLimiterView.PeakKeeptimeProperty, Binding_KT);
            Binding Binding_ET = new Binding("ch_out" + x + ".Peak_endTime"); Binding_ET.Source = quan;
            Binding_ET.Mode = BindingMode.TwoWay; Binding_ET.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; Binding_ET.Delay = 50;
            U_P.SetBinding(PeakLimiterView.PeakEndtimeProperty, Binding_ET);

            Binding Binding_Bypass = new Binding("ch_out" + x + ".Peak_Bypass"); Binding_Bypass.Source = quan;
            Binding_Bypass.Mode = BindingMode.TwoWay; Binding_Bypass.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            U_P.SetBinding(PeakLimiterView.peak_BypassProperty, Binding_Bypass);
        }
        #endregion
        #region UserControl相关Event
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Closes the pop-ups when the pointer leaves through a band near the edges: within 10
            // px of the left, 40 px of the top, or 20 px of the right or bottom. While AW and AH
            // are still 0, the right-edge test is always true, so any leave closes them.
            Point P = e.GetPosition(this);
            if (P.X < 10 || P.X >= AW - 20 || P.Y < 40 || P.Y >= AH - 20 ) { ClosePup(); }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Bindings();
            
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
           // Closes the pop-ups and the link window when the panel is unloaded, so neither is left
           // open after the panel goes away.
           ClosePup();
            if (link.IsLoaded)
            {
                link.Close();
            }
        }
        #endregion
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox c = sender as CheckBox;
            // Saves the clicked box's new state before ClosePup unchecks everything, then restores
            // it. The result is that only the clicked pop-up can stay open.
            Boolean B = (Boolean)c.IsChecked;
            ClosePup(); c.IsChecked = B;
        }
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }
        private void linking_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            if (!link.IsLoaded)
            {

                link = new LinkWindows();
                link.Show();
            }
            else
            {
                link.Activate();
            }
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {ClosePup();
        }

        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
           
            
                // Every gain change is snapped to one decimal. The assignment raises this handler
                // once more, but the second pass leaves the value unchanged.
                s.Value = Math.Round(s.Value, 1);
            
        }

    }
}
