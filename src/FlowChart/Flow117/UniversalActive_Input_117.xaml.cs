/*
 * A WPF user control for an input panel with one or two input channels, whose controls are bound
 * to a shared QuanJu instance. On load it sets row visibility by the input and output channel
 * counts, binds delays and output button captions, ties each control's enabled state to the
 * myRankS flags, and then applies the two-in/three-out mono layout. Popups are toggle controls
 * that ClosePup unchecks from clicks, Enter, leaving near the edges and unloading. The EQ buttons
 * pick a channel on QuanJu.inputWindow and open it as a modal dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Threading;
using 上位机控制程序1;


namespace 上位机控制程序1.FlowChart.Flow117
{
    /// <summary>
    /// UniversalActive_Input_117.xaml 的交互逻辑
    /// </summary>
    public partial class UniversalActive_Input_117 : UserControl
    {
        /// <summary>
        /// Used both as the DataContext and as the explicit Source of every binding built in code,
        /// so XAML and code-behind bindings read the same object.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// Cached ActualHeight and ActualWidth, refreshed in UserControl_SizeChanged and read by
        /// the mouse-leave edge test.
        /// </summary>
        double AH, AW;
        public UniversalActive_Input_117()
        {
            InitializeComponent();
            this.DataContext = quan;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // Popups are closed before OutputClick runs.
            FileTools.FlowChartTool.OutputClick();
        }
        public void ClosePup()
        {
            input1.IsChecked = false;
            input1_delay.IsChecked = false;
            input1_vol.IsChecked = false;
            input2.IsChecked = false;
            input2_delay.IsChecked = false;
            input2_vol.IsChecked = false;
            input3_vol.IsChecked = false;
        }
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bt = sender as Button;
            // Only input1_EQ and input2_EQ open the dialog. Any other button falls through after
            // its popups are closed.
            switch (bt.Name)
            {
                case "input1_EQ":
                    // The tab index and This_TONGDAO get the same channel number, 0 for input 1
                    // and 1 for input 2. ShowDialog blocks until the window closes.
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
                default:
                    break;
            }
        }
        /// <summary>
        /// 增益滚轮
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sr = sender as Slider;
            // e.Delta / 120 is integer division, so one notch (Delta 120) moves the gain by
            // exactly 1. A Delta under 120 in size adds 0. The result is clamped to the slider's
            // range.
            double gain = sr.Value + e.Delta / 120;
            if (gain < sr.Minimum)
                gain = sr.Minimum;
            if (gain > sr.Maximum)
                gain = sr.Maximum;
            sr.Value = gain;
        }
        /// <summary>
        /// 音量滚轮
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sr = sender as Slider;
            double rate = 1;
            // The step is fine above -20 and coarse at or below it. One notch up from -10 gives
            // -9.9, and from -30 gives -29.
            if (sr.Value > -20)
            {
                rate = 0.1;
            }
            else
            {
                rate = 1;
            }
            // The integer division runs before the multiply, so Delta 240 above -20 adds 2 * 0.1 =
            // 0.2.
            double vol = sr.Value + e.Delta / 120 *rate;
            if (vol < sr.Minimum)
                vol = sr.Minimum;
            if (vol > sr.Maximum)
                vol = sr.Maximum;
            sr.Value = vol;
        }
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sr = sender as Slider;
            // The tick spacing follows the same -20 threshold as the wheel step.
            if (sr.Value > -20)
            {
                sr.TickFrequency = 0.1;
                sr.TickFrequency = 0.1;
            }
            else
            {
                sr.TickFrequency = 1;
                sr.TickFrequency = 1;
            }
            // This checks whether the value has a second decimal place. For -5.37, |v| * 100 =
            // 537, and 537 % 10 = 7 > 0, so the value is rounded to -5.4. Setting an unchanged
            // value raises no further ValueChanged.
            double vol = sr.Value;
            vol =Math.Abs(vol);
            vol = (vol * 100) % 10;
            if (vol > 0)
            {
                sr.Value = Math.Round(sr.Value, 1);
            }
        }
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // The Enter key reports its name as "Return", so pressing Enter in a delay box closes
            // the popups.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        /// <summary>
        /// //给序列通道绑定
        /// </summary>
        private void Bindings()
        {
            // The two delays are two-way. Delay = 50 makes the binding write to the source 50 ms
            // after the last change, so fast edits send fewer updates.
            Binding b = new Binding("ch1.DelayInput");
            b.Source = quan;
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Delay = 50;
            in1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, b);
            Binding b1 = new Binding("ch2.DelayInput");
            b1.Source = quan;
            b1.Mode = BindingMode.TwoWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b1.Delay = 50;
            in2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, b1);
            // When there is one input and the output count is not 1, bt_out1 keeps the "output"
            // resource caption set in LoadTD. Otherwise it shows Name1.
            if (quan.Basic.InputTDNum > 1 || quan.Basic.OutTDNum  == 1)
            {
                Binding bout1 = new Binding("outNames.Name1");
                bout1.Source = quan;
                bout1.Mode = BindingMode.OneWay;
                bt_out1.SetBinding(ContentProperty, bout1);
            }
            Binding bout2 = new Binding("outNames.Name2");
            bout2.Source = quan;
            bout2.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(ContentProperty, bout2);
            Binding bout3 = new Binding("outNames.Name3");
            bout3.Source = quan;
            bout3.Mode = BindingMode.OneWay;
            bt_out3.SetBinding(ContentProperty, bout3);
        }
        /// <summary>
        /// 一阶优先只读
        /// </summary>
        private void Binding_IsEnabled()
        {
            // A single Binding object can be set on several targets, and each target gets its own
            // expression. Both EQ buttons follow input_EQ.
            Binding b = new Binding("myRankS.input_EQ");
            b.Source = quan;
            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_EQ.SetBinding(Button.IsEnabledProperty, b);
            input2_EQ.SetBinding(Button.IsEnabledProperty, b);
            Binding b1 = new Binding("myRankS.input_Mixing");
            b1.Source = quan;
            b1.Mode = BindingMode.OneWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SMxing.SetBinding(MyControls.Sound_Mixing.IsEnabledProperty, b1);
            Binding b2 = new Binding("myRankS.input_Mute");
            b2.Source = quan;
            b2.Mode = BindingMode.OneWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Both mute buttons and both mute checkboxes follow the input_Mute flag.
            input1_mute.SetBinding(Button.IsEnabledProperty, b2);
            input2_mute.SetBinding(Button.IsEnabledProperty, b2);
            input1_mute1.SetBinding(CheckBox.IsEnabledProperty, b2);
            input2_mute1.SetBinding(CheckBox.IsEnabledProperty, b2);
            Binding b3 = new Binding("myRankS.input_Delay");
            b3.Source = quan;
            b3.Mode = BindingMode.OneWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_delay.SetBinding(Button.IsEnabledProperty, b3);
            input2_delay.SetBinding(Button.IsEnabledProperty, b3);
            Binding b4 = new Binding("myRankS.input_Vol");
            b4.Source = quan;
            b4.Mode = BindingMode.OneWay;
            b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_vol.SetBinding(Button.IsEnabledProperty, b4);
            input2_vol.SetBinding(Button.IsEnabledProperty, b4);
        }
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // AW and AH are 0 until the first SizeChanged. In that case AW - 20 is negative, so
            // any exit point closes the popups.
            Point p = e.GetPosition(this);
            // Popups close only when the pointer leaves within 10 px of the left edge, 40 px of
            // the top, or 20 px of the right or bottom edge.
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Load2In3Out runs last, so its captions and visibility override those set by LoadTD
            // and Bindings.
            LoadTD();
            Bindings();
            Binding_IsEnabled();
            Load2In3Out();
        }

        public void LoadTD()
        {
            int num = quan.Basic.InputTDNum;
            // With one input, the second-channel rows and the mixer are hidden. input1 and bt_out1
            // take resource captions, and the empty Tag drops the output's letter.
            if (num == 1)
            {
                border1_2.Visibility = System.Windows.Visibility.Collapsed;
                border1_3.Visibility = System.Windows.Visibility.Collapsed;
                SP2_1.Visibility = System.Windows.Visibility.Collapsed;
                SP2_2.Visibility = System.Windows.Visibility.Collapsed;
                SP2_3.Visibility = System.Windows.Visibility.Collapsed;
                SMxing.Visibility = System.Windows.Visibility.Collapsed;
                input1.SetResourceReference(ContentProperty, "input");
                bt_out1.SetResourceReference(ContentProperty, "output");
                bt_out1.Tag = "";
            }
            else
            {
                // With two inputs and two outputs, the third output row is hidden, the mixer gets
                // 2 outputs, and all four mute controls are hidden.
                if (quan.Basic.OutTDNum == 2)
                {
                    SP2_3.Visibility = System.Windows.Visibility.Collapsed;
                    SMxing.TD_Output = 2;
                    input1_mute.Visibility = System.Windows.Visibility.Collapsed;
                    input1_mute1.Visibility = System.Windows.Visibility.Collapsed;
                    input2_mute.Visibility = System.Windows.Visibility.Collapsed;
                    input2_mute1.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }
        void Load2In3Out()
        {
            // Only the two-input, three-output configuration is handled here.
            if (quan.Basic.InputTDNum != 2 || quan.Basic.OutTDNum != 3)
                return;
            // sp_mono is only ever made visible here. This method never hides it again.
            if (Uesr.getRank() > 1)
            {
                sp_mono.Visibility = Visibility.Visible;
            }
            // The visibility and output count are reset to the two-output baseline first. Because
            // ra_mono_Checked re-runs this method, each mode starts from the same state.
            SP2_3.Visibility = System.Windows.Visibility.Collapsed;
            SP2_2.Visibility = System.Windows.Visibility.Visible;
            SMxing.TD_Output = 2;
            switch (quan.Basic.MonoMode)
            {
                case 0:
                    // Mode 0 restores the third row and three mixer outputs. Mode 2 and any
                    // unlisted mode keep the two-output baseline.
                    SP2_3.Visibility = System.Windows.Visibility.Visible;
                    SMxing.TD_Output = 3;
                    break;
                case 1:
                    bt_out1.SetResourceReference(ContentProperty, "output");
                    Binding b1 = new Binding("outNames.Name3");
                    b1.Source = quan;
                    b1.Mode = BindingMode.OneWay;
                    bt_out2.SetBinding(ContentProperty, b1);
                    break;
                case 3:
                    // Hidden, unlike Collapsed, keeps the row's layout space.
                    SP2_2.Visibility = Visibility.Hidden;
                    break;
                default:
                    break;
            }
            Load2In3Out_title();
        }
        void Load2In3Out_title()
        {
            // Captions and tags by mode: 0 gives Name1 "A" and Name2 "B", 1 gives "output" "" and
            // Name3 "C", 2 gives Name1 "A" and "output" "", and 3 gives "output" "" and Name2 "B".
            // Other values get both "output" captions with tags "A" and "B".
            if (quan.Basic.MonoMode == 0 || quan.Basic.MonoMode == 2)
            {
                Binding b1 = new Binding("outNames.Name1");
                b1.Source = quan;
                b1.Mode = BindingMode.OneWay;
                bt_out1.SetBinding(ContentProperty, b1);
            }
            else
            {
                bt_out1.SetResourceReference(ContentProperty, "output");
            }
            if (quan.Basic.MonoMode == 0 || quan.Basic.MonoMode == 3)
            {
                Binding b2 = new Binding("outNames.Name2");
                b2.Source = quan;
                b2.Mode = BindingMode.OneWay;
                bt_out2.SetBinding(ContentProperty, b2);
            }
            else if (quan.Basic.MonoMode == 1)
            {
                Binding b1 = new Binding("outNames.Name3");
                b1.Source = quan;
                b1.Mode = BindingMode.OneWay;
                bt_out2.SetBinding(ContentProperty, b1);
            }
            else 
            {
                bt_out2.SetResourceReference(ContentProperty, "output");
            }

            // The tags start at "A" and "B", and the switch below then overrides them per mode.
            bt_out1.Tag = "A";
            bt_out2.Tag = "B";
            switch (quan.Basic.MonoMode)
            {
                case 1:
                    bt_out1.Tag = "";
                    bt_out2.Tag = "C";
                    break;
                case 2:
                    bt_out2.Tag = "";
                    break;
                case 3:
                    bt_out1.Tag = "";
                    break;
                default:
                    break;
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// 序列，三输入通道互相点击关闭，避开修改重叠
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            // The checkbox's new state is saved, every popup is cleared, and the state is
            // restored. This leaves at most one of the listed popups open.
            bool ck1 = ck.IsChecked.Value;
            ClosePup();
            ck.IsChecked = ck1;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // These are the bounds that UserControl_MouseLeave uses.
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        private void ra_mono_Checked(object sender, RoutedEventArgs e)
        {
            // Rebuilds the mono layout and captions when the mode radio is checked. This depends
            // on quan.Basic.MonoMode already holding the new mode.
            Load2In3Out();
        }
    }
}
