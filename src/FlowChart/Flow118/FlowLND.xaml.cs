/*
 * Code-behind for a WPF flow-chart panel with four outputs and five inputs, whose bindings all use
 * one QuanJu instance as their source. Per-output buttons open an EQ view or a limiter window, and
 * mouse-wheel handlers step the volume sliders. The delay controls, the bridge-dependent enabled
 * state and the output name labels are bound in code when the control loads. Nine delay and volume
 * toggles act as the panel's open/closed state; clicks, mouse-down, unloading and leaving near an
 * edge uncheck them through ClosePup. Bridge check boxes ask for confirmation before writing to
 * the model, then rebind to it.
 */
namespace 上位机控制程序1.FlowChart.Flow118
{
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using 上位机控制程序1;
    using 上位机控制程序1.FlowChart;
    using 上位机控制程序1.MyControls1;
    using 上位机控制程序1.MyWindows1;

    public partial class FlowLND : UserControl
    {
        /// <summary>
        /// Cached ActualHeight and ActualWidth, updated in SizeChanged and read by MouseLeave; both
        /// stay 0 until the first size change.
        /// </summary>
        private double AH;
        private double AW;
        /// <summary>
        /// Serves as the DataContext and as the explicit Source of every binding built in code; the
        /// EQ view is reached through the static QuanJu.EQW_LND instead.
        /// </summary>
        private QuanJu quan = new QuanJu();
        /// <summary>
        /// Starts at 4 and is overwritten with quan.Basic.OutTDNum on every Loaded.
        /// </summary>
        private int TNums = 4;

        public FlowLND()
        {
            this.InitializeComponent();
            // Lets XAML bindings without an explicit source resolve against the same quan
            // instance.
            base.DataContext = this.quan;
        }

        /// <summary>
        /// Unchecks all nine toggles (four output delays, five input volumes), so every caller
        /// returns the panel to a state where none of them is checked.
        /// </summary>
        public void ClosePup()
        {
            this.out1_delay.IsChecked = false;
            this.out2_delay.IsChecked = false;
            this.out3_delay.IsChecked = false;
            this.out4_delay.IsChecked = false;
            this.input1_vol.IsChecked = false;
            this.input2_vol.IsChecked = false;
            this.input3_vol.IsChecked = false;
            this.input4_vol.IsChecked = false;
            this.input5_vol.IsChecked = false;
        }

        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            // Closes any checked toggle before another window is opened.
            this.ClosePup();
            Button button = sender as Button;
            string name = button.Name;
            if (name != null)
            {
                // EQ buttons pass a zero-based channel (out1_EQ gives 0, out4_EQ gives 3), while
                // limiter buttons pass a one-based number (out1_limiter gives 1). Button names
                // outside these eight do nothing.
                if (!(name == "out1_EQ"))
                {
                    if (name == "out1_limiter")
                    {
                        // A new PeakLV_Window is created on each click.
                        PeakLV_Window window = new PeakLV_Window();
                        window.showLimiter(1);
                    }
                    else if (name == "out2_EQ")
                    {
                        QuanJu.EQW_LND.ShowTongDao(1);
                    }
                    else if (name == "out2_limiter")
                    {
                        PeakLV_Window window2 = new PeakLV_Window();
                        window2.showLimiter(2);
                    }
                    else if (name == "out3_EQ")
                    {
                        QuanJu.EQW_LND.ShowTongDao(2);
                    }
                    else if (name == "out3_limiter")
                    {
                        PeakLV_Window window3 = new PeakLV_Window();
                        window3.showLimiter(3);
                    }
                    else if (name == "out4_EQ")
                    {
                        QuanJu.EQW_LND.ShowTongDao(3);
                    }
                    else if (name == "out4_limiter")
                    {
                        PeakLV_Window window4 = new PeakLV_Window();
                        window4.showLimiter(4);
                    }
                }
                else
                {
                    QuanJu.EQW_LND.ShowTongDao(0);
                }
            }
        }

        /// <summary>
        /// The wheel step is 0.1 above -20 and 1.0 at or below it. e.Delta / 120 is integer
        /// division, so a delta smaller than one notch gives 0 and no move. For example, at -10
        /// with Delta 240 the result is -10 + 2 × 0.1 = -9.8, and at -25 with Delta -120 it is -26.
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double num = 1.0;
            if (slider.Value > -20.0)
            {
                num = 0.1;
            }
            else
            {
                num = 1.0;
            }
            double num2 = slider.Value + (e.Delta / 120) * num;
            // Clamps the result to the slider range before assigning it, so a large delta stops at
            // Minimum or Maximum.
            if (num2 < slider.Minimum)
            {
                num2 = slider.Minimum;
            }
            if (num2 > slider.Maximum)
            {
                num2 = slider.Maximum;
            }
            slider.Value = num2;
        }

        /// <summary>
        /// Uses the same -20 threshold as the wheel handler to pick the tick frequency. It then
        /// rounds the value to one decimal when the hundredths digit is non-zero. For example,
        /// -3.47 gives 347 % 10 ≈ 7 and is rounded to -3.5.
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            if (slider.Value > -20.0)
            {
                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1.0;
                slider.TickFrequency = 1.0;
            }
            double num = slider.Value;
            num = Math.Abs(num);
            double num2 = (num * 100.0) % 10.0;
            if (num2 > 0.0)
            {
                // Assigning Value here enters this handler again with the rounded value.
                slider.Value = Math.Round(slider.Value, 1);
            }
        }

        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Called from Loaded. Each delay control is bound TwoWay to ch_outN.DelayOut with a 50 ms
        /// Delay, so edits reach the model only after input pauses for that long. The other
        /// bindings are OneWay and only read from the model.
        /// </summary>
        private void Bindings()
        {
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("ch_out1.DelayOut");
            binding.Source = quan;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Delay = 50;
            this.out1_delayControl.SetBinding(上位机控制程序1.MyControls1.DelayControl.delayProperty, binding);
            System.Windows.Data.Binding binding2 = new System.Windows.Data.Binding("ch_out2.DelayOut");
            binding2.Source = quan;
            binding2.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Delay = 50;
            this.out2_delayControl.SetBinding(上位机控制程序1.MyControls1.DelayControl.delayProperty, binding2);
            System.Windows.Data.Binding binding3 = new System.Windows.Data.Binding("ch_out3.DelayOut");
            binding3.Source = quan;
            binding3.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding3.Delay = 50;
            this.out3_delayControl.SetBinding(上位机控制程序1.MyControls1.DelayControl.delayProperty, binding3);
            System.Windows.Data.Binding binding4 = new System.Windows.Data.Binding("ch_out4.DelayOut");
            binding4.Source = quan;
            binding4.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding4.Delay = 50;
            this.out4_delayControl.SetBinding(上位机控制程序1.MyControls1.DelayControl.delayProperty, binding4);
            // flow_SP2 follows the bridge flag of output 1 and flow_SP4 follows that of output 3,
            // both through the contrary_bool converter, which pairs outputs 1-2 and 3-4.
            System.Windows.Data.Binding binding5 = new System.Windows.Data.Binding("ch_out1.bridgeOut");
            binding5.Source = quan;
            binding5.Mode = System.Windows.Data.BindingMode.OneWay;
            binding5.Converter = new contrary_bool();
            this.flow_SP2.SetBinding(UIElement.IsEnabledProperty, binding5);
            System.Windows.Data.Binding binding6 = new System.Windows.Data.Binding("ch_out3.bridgeOut");
            binding6.Source = quan;
            binding6.Mode = System.Windows.Data.BindingMode.OneWay;
            binding6.Converter = new contrary_bool();
            this.flow_SP4.SetBinding(UIElement.IsEnabledProperty, binding6);
            // Output button captions follow outNames.Name1 to Name4.
            System.Windows.Data.Binding binding7 = new System.Windows.Data.Binding("outNames.Name1");
            binding7.Source = quan;
            binding7.Mode = System.Windows.Data.BindingMode.OneWay;
            this.bt_out1.SetBinding(ContentControl.ContentProperty, binding7);
            System.Windows.Data.Binding binding8 = new System.Windows.Data.Binding("outNames.Name2");
            binding8.Source = quan;
            binding8.Mode = System.Windows.Data.BindingMode.OneWay;
            this.bt_out2.SetBinding(ContentControl.ContentProperty, binding8);
            System.Windows.Data.Binding binding9 = new System.Windows.Data.Binding("outNames.Name3");
            binding9.Source = quan;
            binding9.Mode = System.Windows.Data.BindingMode.OneWay;
            this.bt_out3.SetBinding(ContentControl.ContentProperty, binding9);
            System.Windows.Data.Binding binding10 = new System.Windows.Data.Binding("outNames.Name4");
            binding10.Source = quan;
            binding10.Mode = System.Windows.Data.BindingMode.OneWay;
            this.bt_out4.SetBinding(ContentControl.ContentProperty, binding10);
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Closes the toggles only when the pointer leaves within an edge margin of 10 on the
            // left, 40 on top, or 20 on the right or bottom. With AW = 400, leaving at X = 385
            // closes them (385 ≥ 380), while leaving at X = 200, Y = 100 keeps them checked.
            Point position = e.GetPosition(this);
            if(((position.X < 10.0) || (position.X >= (this.AW - 20.0))) || ((position.Y < 40.0) || (position.Y >= (this.AH - 20.0))))
            {
                this.ClosePup();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads the output count from the model before the code bindings are built; this runs
            // again each time the control is loaded.
            this.TNums = this.quan.Basic.OutTDNum;
            this.Bindings();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.ClosePup();
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox box = sender as CheckBox;
            // Saves this box's state, clears all nine toggles, then restores only this one, so at
            // most this toggle stays checked. The cast throws if IsChecked is null.
            bool isChecked = (bool) box.IsChecked;
            this.ClosePup();
            box.IsChecked = new bool?(isChecked);
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.AH = base.ActualHeight;
            this.AW = base.ActualWidth;
        }

        private void bridge_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            // The prompt text comes from the first merged resource dictionary: the bridge text
            // when the box is now checked, otherwise the stereo text.
            ResourceDictionary dictionary = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string text = "";
            if(((bool) ck.IsChecked))
            {
                text = (string) dictionary["tip_switch_Bridge"];
            }
            else
            {
                text = (string) dictionary["tip_switch_Stereo"];
            }
            // The click has already flipped IsChecked; this flips it back, so the box shows the
            // previous state while the dialog is open and keeps it if the user declines.
            ck.IsChecked = ck.IsChecked == null ? null : new bool?(!ck.IsChecked.GetValueOrDefault());
            bool flag = MainWindow.Show_isokWindow(text);
            if(flag)
            {
                // On confirmation the flip is applied again and written to the model flag for the
                // matching pair; names other than bridge12 and bridge34 change nothing.
                ck.IsChecked = ck.IsChecked == null ? null : new bool?(!ck.IsChecked.GetValueOrDefault());
                string name = ck.Name;
                if(name != null)
                {
                    if(!(name == "bridge12"))
                    {
                        if(name == "bridge34")
                        {
                            this.quan.ch_out3.bridgeOut = (bool) ck.IsChecked;
                        }
                    }
                    else
                    {
                        this.quan.ch_out1.bridgeOut = (bool) ck.IsChecked;
                    }
                }
            }
            // Assigning IsChecked directly replaces a OneWay binding with a local value, so the
            // box is rebound to the model flag whether or not the change was confirmed.
            this.set_Bridge(ck);
        }

        /// <summary>
        /// Binds bridge12 to ch_out1.bridgeOut and bridge34 to ch_out3.bridgeOut, OneWay; for any
        /// other name no binding is set.
        /// </summary>
        public void set_Bridge(CheckBox ck)
        {
            System.Windows.Data.Binding binding = null;
            string name = ck.Name;
            if(name != null)
            {
                if(!(name == "bridge12"))
                {
                    if(name == "bridge34")
                    {
                        binding = new System.Windows.Data.Binding("ch_out3.bridgeOut");
                        binding.Source = quan;
                    }
                }
                else
                {
                    binding = new System.Windows.Data.Binding("ch_out1.bridgeOut");
                    binding.Source = quan;
                }
            }
            if(binding != null)
            {
                binding.Mode = System.Windows.Data.BindingMode.OneWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ck.SetBinding(ToggleButton.IsCheckedProperty, binding);
            }
        }

        /// <summary>
        /// Only clears the toggle states.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            this.ClosePup();
        }
    }
}
