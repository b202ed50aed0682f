/*
 * Lays out a WPF flow-chart view of up to two input and three output channel strips, and routes
 * clicks on each strip's buttons to the FIR, limiter and output EQ dialogs. On load it hides
 * panels and sets heights from the configured input and output channel counts, then sets up code
 * bindings to one QuanJu instance, and finally applies the two-in/three-out mono-mode layout.
 * Panels hidden by LoadTD can be shown again only by Load2In3Out, which is why it runs last. The
 * delay and gain toggles of all outputs are shared state: nearly every mouse, key, click and
 * unload handler resets them through ClosePup. The control's last measured size feeds the
 * mouse-leave test.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.FlowChart.Flow117
{
    /// <summary>
    /// UniversalActive_Output117.xaml 的交互逻辑
    /// </summary>
    public partial class UniversalActive_Output117 : UserControl
    {
        #region LCL

        /// <summary>
        /// Instance used as DataContext and as the Source of every binding built in Bindings and
        /// Binding_IsEnabled; the EQ cases in Buttons_Click instead use QuanJu's static members.
        /// </summary>
        QuanJu quan = new QuanJu();

        /// <summary>
        /// Last ActualHeight and ActualWidth, set only in UserControl_SizeChanged; both stay 0
        /// until the first size change.
        /// </summary>
        private double AH;
        private double AW;


        #endregion
        public UniversalActive_Output117()
        {
            InitializeComponent();
            // Setting the DataContext to quan lets XAML bindings and the code bindings read the
            // same object.
            this.DataContext = quan;
        }
        /// <summary>
        /// Unchecks the delay and gain toggles of all three outputs; handlers call it before doing
        /// their own work, and ClearPClick restores the one toggle that was clicked.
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

        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button b = sender as Button;
            // Dispatches on the clicked button's Name, so this handler must only be wired to
            // Buttons whose names match these cases; any other name falls to the empty default.
            switch (b.Name)
            {
                case "input1_FIR":
                    // FIR windows take a 0-based channel in TD, while the limiter takes a 1-based
                    // output number: input2_FIR gives TD = 1, and out2_limiter gives
                    // showLimiter(2).
                    new Window_FIR() { TD = 0 }.ShowDialog(); break;
                case "out1_limiter":
                    // When Uesr.IsFentetro_Software() is true, the same AllLimiterWindow opens no
                    // matter which output's limiter was pressed; otherwise LimiterWindow is told
                    // which output to show.
                    if (Uesr.IsFentetro_Software())
                    {
                        new AllLimiterWindow().ShowDialog();
                    }
                    else
                    {
                        new LimiterWindow().showLimiter(1);
                    }
                    break;
                case "input2_FIR":
                    new Window_FIR() { TD = 1 }.ShowDialog(); break;
                case "out2_limiter":
                    if (Uesr.IsFentetro_Software())
                    {
                        new AllLimiterWindow().ShowDialog();
                    }
                    else
                    {
                        new LimiterWindow().showLimiter(2);
                    }
                    break;
                case "input3_FIR":
                    new Window_FIR() { TD = 2 }.ShowDialog(); break;
                case "out3_limiter":
                    if (Uesr.IsFentetro_Software())
                    {
                        new AllLimiterWindow().ShowDialog();
                    }
                    else
                    {
                        new LimiterWindow().showLimiter(3);
                    }
                    break;
                case "out1_EQ":
                    // All three EQ cases reuse the single static outputWindow10: they set its
                    // title resource, select the tab whose index equals the channel (0 to 2),
                    // store that index in This_TONGDAO, call setTongdao() and then open it
                    // modally.
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 0;
                    // Only the out1 case reloads its tab's content directly, calling that
                    // control's Loaded handler with null sender and args.
                    QuanJu.outputWindow10.out_tongdao1.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out2_EQ":
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out3_EQ":
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 2;
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                default:
                    break;
            }
        }

        #region 增益控制

        /// <summary>
        /// Integer division makes one wheel notch (Delta 120) a 0.1 step: Delta -240 gives -2 * 0.1
        /// = -0.2, and a partial Delta of 60 gives 0, so it moves nothing. The result is clamped to
        /// the slider's Minimum and Maximum.
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            double v = s.Value + e.Delta / 120 * 0.1;
            if (v < s.Minimum)
            {
                v = s.Minimum;
            }
            if (v > s.Maximum)
            {
                v = s.Maximum;
            }
            s.Value = v;
        }

        /// <summary>
        /// Rounds to one decimal. The write re-raises ValueChanged only if the value changed, and
        /// the second pass finds it already rounded, so the recursion stops.
        /// </summary>
        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            s.Value = Math.Round(s.Value, 1);
        }

        /// <summary>
        /// The wheel step depends on the current value: 0.1 above -20 and 1 at or below it. For
        /// example, -19.5 with Delta 120 becomes -19.4, and -25 with Delta -120 becomes -26. The
        /// result is clamped like the gain slider.
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            double fre = 1;
            if (s.Value > -20)
            {
                fre = 0.1;
            }
            else
            {
                fre = 1;
            }
            double v = s.Value + e.Delta / 120 * fre;
            if (v < s.Minimum)
            {
                v = s.Minimum;
            }
            if (v > s.Maximum)
            {
                v = s.Maximum;
            }
            s.Value = v;
        }

        /// <summary>
        /// Keeps TickFrequency on the same -20 threshold as the wheel step, so the fine 0.1 grid
        /// applies only above -20.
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


            // Multiplying the magnitude by 100 and taking it modulo 10 isolates the hundredths
            // digit: -12.34 gives 1234 % 10 = 4, so the value is rounded to -12.3. When the digit
            // is 0, no rounding write is made.
            double a = s.Value;
            a = Math.Abs(a);
            a = (a * 100) % 10;
            if (a > 0)
            {
                s.Value = Math.Round(s.Value, 1);
            }
        }

        #endregion

        /// <summary>
        /// Key.Enter and Key.Return share one enum value whose name is "Return", so pressing Enter
        /// in a delay field dismisses the delay and gain toggles.
        /// </summary>
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }

        /// <summary>
        /// Binds the three output delay controls and the three output name buttons to quan. These
        /// are built in code, so they exist only after UserControl_Loaded has run.
        /// </summary>
        private void Bindings()
        {
            // TwoWay with a PropertyChanged trigger and Delay = 50: edits in the delay control are
            // written to ch_out1.DelayOut only after 50 ms with no further change, while changes
            // on the source side reach the control straight away.
            Binding binding0 = new System.Windows.Data.Binding("ch_out1.DelayOut")
            {
                Source = quan,
                Mode = System.Windows.Data.BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50,
            };
            out1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding0);

            Binding binding1 = new System.Windows.Data.Binding("ch_out2.DelayOut")
            {
                Source = quan,
                Mode = System.Windows.Data.BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50,
            };
            out2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding1);

            Binding binding2 = new System.Windows.Data.Binding("ch_out3.DelayOut")
            {
                Source = quan,
                Mode = System.Windows.Data.BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50,
            };
            out3_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding2);

            // OneWay, so the button text follows outNames.Name1 and clicking or editing the button
            // never writes back.
            Binding BC = new Binding("outNames.Name1") { Source = quan, Mode = BindingMode.OneWay };
            this.bt_out1.SetBinding(Button.ContentProperty, BC);

            Binding BC1 = new Binding("outNames.Name2") { Source = quan, Mode = BindingMode.OneWay };
            this.bt_out2.SetBinding(Button.ContentProperty, BC1);

            Binding BC2 = new Binding("outNames.Name3") { Source = quan, Mode = BindingMode.OneWay };
            this.bt_out3.SetBinding(Button.ContentProperty, BC2);

        }

        /// <summary>
        /// Each myRankS flag enables or disables the matching control on all three outputs at once.
        /// A single Binding object can serve several targets because each SetBinding call creates
        /// its own expression.
        /// </summary>
        private void Binding_IsEnabled()
        {
            Binding binding = new System.Windows.Data.Binding("myRankS.out_FIR")
            {
                Source = quan,
                Mode = System.Windows.Data.BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            input1_FIR.SetBinding(Button.IsEnabledProperty, binding);
            input2_FIR.SetBinding(Button.IsEnabledProperty, binding);
            input3_FIR.SetBinding(Button.IsEnabledProperty, binding);

            Binding binding1 = new System.Windows.Data.Binding("myRankS.out_OEQ")
            {
                Source = quan,
                Mode = System.Windows.Data.BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            out1_EQ.SetBinding(Button.IsEnabledProperty, binding1);
            out2_EQ.SetBinding(Button.IsEnabledProperty, binding1);
            out3_EQ.SetBinding(Button.IsEnabledProperty, binding1);

            Binding binding2 = new System.Windows.Data.Binding("myRankS.out_Vol")
            {
                Source = quan,
                Mode = System.Windows.Data.BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            out1_Gain.SetBinding(Button.IsEnabledProperty, binding2);
            out2_Gain.SetBinding(Button.IsEnabledProperty, binding2);
            out3_Gain.SetBinding(Button.IsEnabledProperty, binding2);

            Binding binding3 = new System.Windows.Data.Binding("myRankS.out_Delay")
            {
                Source = quan,
                Mode = System.Windows.Data.BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            out1_delay.SetBinding(Button.IsEnabledProperty, binding3);
            out2_delay.SetBinding(Button.IsEnabledProperty, binding3);
            out3_delay.SetBinding(Button.IsEnabledProperty, binding3);

            Binding binding4 = new System.Windows.Data.Binding("myRankS.out_Phase")
            {
                Source = quan,
                Mode = System.Windows.Data.BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            out1_Pr.SetBinding(Button.IsEnabledProperty, binding4);
            out2_Pr.SetBinding(Button.IsEnabledProperty, binding4);
            out3_Pr.SetBinding(Button.IsEnabledProperty, binding4);

            Binding binding5 = new System.Windows.Data.Binding("myRankS.out_Noise")
            {
                Source = quan,
                Mode = System.Windows.Data.BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            out1_noise.SetBinding(Button.IsEnabledProperty, binding5);
            out2_noise.SetBinding(Button.IsEnabledProperty, binding5);
            out3_noise.SetBinding(Button.IsEnabledProperty, binding5);

            Binding binding6 = new System.Windows.Data.Binding("myRankS.out_mute")
            {
                Source = quan,
                Mode = System.Windows.Data.BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            // The mute flag governs six controls, the mute and mute1 pair on each output.
            out1_mute.SetBinding(Button.IsEnabledProperty, binding6);
            out2_mute.SetBinding(Button.IsEnabledProperty, binding6);
            out3_mute.SetBinding(Button.IsEnabledProperty, binding6);
            out1_mute1.SetBinding(Button.IsEnabledProperty, binding6);
            out2_mute1.SetBinding(Button.IsEnabledProperty, binding6);
            out3_mute1.SetBinding(Button.IsEnabledProperty, binding6);

            Binding binding7 = new System.Windows.Data.Binding("myRankS.out_limiter")
            {
                Source = quan,
                Mode = System.Windows.Data.BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            out1_limiter.SetBinding(Button.IsEnabledProperty, binding7);
            out2_limiter.SetBinding(Button.IsEnabledProperty, binding7);
            out3_limiter.SetBinding(Button.IsEnabledProperty, binding7);
        }

        /// <summary>
        /// Any mouse press on the control that reaches this handler closes the toggles; InputDown
        /// marks its press handled, so that press never gets here.
        /// </summary>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Closes the toggles only when the pointer leaves near an edge: within 10 px of the left,
        /// 40 px of the top, or 20 px of the right or bottom. With AW = 800, leaving at X = 785
        /// closes them, but leaving at X = 400, Y = 200 does not. Before the first size change, AW
        /// and AH are 0, so every exit counts as an edge.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(this);
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Order matters: LoadTD hides panels first, the optional relabel and the code bindings
            // follow, and Load2In3Out runs last so it can re-show panels for the two-in/three-out
            // case.
            LoadTD();
            // Under Uesr.IsYW2to3(), the output buttons and input labels take the HF/MF/SUB and
            // FULL/SUB resource texts instead of the defaults.
            if (Uesr.IsYW2to3())
            {
                bt_out1.SetResourceReference(ContentProperty, "HF");
                bt_out2.SetResourceReference(ContentProperty, "MF");
                bt_out3.SetResourceReference(ContentProperty, "SUB");
                la_input1.SetResourceReference(ContentControl.ContentProperty, "FULL");
                la_input2.SetResourceReference(ContentControl.ContentProperty, "SUB");
            }
            Bindings();
            Binding_IsEnabled();
            this.Load2In3Out();
        }

        public void LoadTD()
        {
            // Packs the channel counts into one code, inputs * 10 + outputs: 1 in/2 out gives 12
            // and 2 in/2 out gives 22. 2 in/3 out gives 23, which hits the default and is left to
            // Load2In3Out. This code only hides panels and sets heights; nothing here makes a
            // panel visible again.
            int bl = (quan.Basic.InputTDNum * 10) + quan.Basic.OutTDNum;
            switch (bl)
            {
                case 11:
                    SP12_1.Height = 100;
                    SP2_1.Visibility = Visibility.Hidden;
                    SP2_2.Visibility = Visibility.Hidden;
                    border1_1.Visibility = Visibility.Hidden;
                    SP3_1.Visibility = Visibility.Hidden;
                    SP3_2.Visibility = Visibility.Hidden;
                    bt_out1.SetResourceReference(ContentProperty, "output");
                    break;
                case 12:
                    SP12_1.Height = 200;
                    SP2_1.Visibility = Visibility.Hidden;
                    SP3_1.Visibility = Visibility.Hidden;
                    SP3_2.Visibility = Visibility.Hidden;
                    break;
                case 13:
                    SP2_1.Visibility = Visibility.Hidden;
                    SP3_1.Visibility = Visibility.Hidden;
                    SP12_1.Height = 300;
                    break;
                case 22:
                    SP12_1.Height = 100;
                    border1_1.Visibility = Visibility.Hidden;
                    SP3_1.Visibility = Visibility.Hidden;
                    SP3_2.Visibility = Visibility.Hidden;
                    break;
                default:
                    break;
            }


            // A code below 20 means a single input, so the first input label shows the generic
            // "input" text.
            if (bl < 20)
            {
                la_input1.SetResourceReference(ContentControl.ContentProperty, "input");
            }
        }

        #region 2 in 3 out

        private void Load2In3Out()
        {
            // Applies only to exactly two inputs and three outputs; any other configuration
            // returns, leaving LoadTD's layout as it is.
            if (quan.Basic.InputTDNum != 2 || quan.Basic.OutTDNum != 3)
            {
                return;
            }
            // MonoMode picks how the 300 units of height are shared: 0 gives SP12_1 and SP2_1 100
            // each with SP3_1 shown, 1 gives 200/100, 2 gives 100/200, and 3 gives SP12_1 all 300
            // with SP2_1 hidden and the single "input" label. Values outside 0 to 3 change
            // nothing.
            switch (quan.Basic.MonoMode)
            {
                case 0:
                    SP3_1.Visibility = Visibility.Visible;
                    SP2_1.Visibility = Visibility.Visible;
                    SP12_1.Height = 100;
                    SP2_1.Height = 100;
                    la_input1.SetResourceReference(ContentProperty, "input1");
                    break;
                case 1:
                    SP12_1.Height = 200;
                    SP2_1.Height = 100;
                    SP2_1.Visibility = Visibility.Visible;
                    SP3_1.Visibility = Visibility.Hidden;
                    la_input1.SetResourceReference(ContentProperty, "input1");
                    break;
                case 2:
                    SP12_1.Height = 100;
                    SP2_1.Height = 200;
                    SP2_1.Visibility = Visibility.Visible;
                    SP3_1.Visibility = Visibility.Hidden;
                    la_input1.SetResourceReference(ContentProperty, "input1");
                    break;
                case 3:
                    SP3_1.Visibility = Visibility.Hidden;
                    SP2_1.Visibility = Visibility.Hidden;
                    SP12_1.Height = 300;
                    SP2_1.Height = 100;
                    la_input1.SetResourceReference(ContentProperty, "input");
                    break;
            }
        }


        #endregion

        /// <summary>
        /// Closing on unload means no toggle stays checked when the control is removed from the
        /// visual tree.
        /// </summary>
        private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Remembers the clicked checkbox's new state, clears every toggle, then puts that state
        /// back, so at most this one stays checked. The cast assumes IsChecked is never null.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox s = sender as CheckBox;
            bool a = (bool)s.IsChecked;
            ClosePup();
            s.IsChecked = a;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Caches the rendered size for the edge test in UserControl_MouseLeave.
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Re-applies the two-in/three-out layout whenever the watched text changes; it is a no-op
        /// for other channel configurations.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Load2In3Out();
        }

        private void InputDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
            // The press is marked handled after the flow-chart input action, so it stops bubbling
            // and UserControl_MouseDown does not run for it.
            FileTools.FlowChartTool.InputClick();
            e.Handled = true;
        }
    }
}
