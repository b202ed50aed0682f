/*
 * Runs a four-channel input page as a WPF user control. On load it reads the channel count and
 * feature flags from Uesr and QuanJu.Basic1, then binds each channel's source box, signal meter,
 * delay control and output button to paths under one QuanJu instance. It then hides, relabels or
 * disables parts according to those flags. The volume and delay toggles are unchecked through
 * ClosePup whenever another button is clicked, Return is pressed, the control is clicked, resized
 * or unloaded, or the pointer leaves near its edge. EQ buttons point the shared QuanJu.inputWindow
 * at one channel and show it modally, while DEQ buttons open a new FrameWindow.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.FlowChart.IXRATRA
{
    /// <summary>
    /// IxratraInput_117.xaml 的交互逻辑
    /// </summary>
    public partial class IxratraInput_117 : UserControl
    {
        /// <summary>
        /// Serves as the DataContext and as the Source of every binding built in code, so XAML
        /// bindings and code bindings read and write the same instance.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// AH and AW are cached in SizeChanged and used only by the MouseLeave edge test; while
        /// both are still 0, the test p.X &gt;= AW - 20 holds for any X of -20 or more, so any
        /// leave unchecks the toggles.
        /// </summary>
        double AH;
        double AW;
        /// <summary>
        /// Defaults to 4 and is replaced on load by quan.Basic.InputTDNum before SMxing and
        /// TongDaoShow read it.
        /// </summary>
        int TNums = 4;
        /// <summary>
        /// Unloaded closes this window if it is loaded at that time.
        /// </summary>
        LinkWindows link = new LinkWindows();
        public IxratraInput_117()
        {
            InitializeComponent();
            // Must be set before the XAML bindings resolve, so that they share the instance used
            // by BindingSource and the other code bindings.
            DataContext = quan;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Unchecks the toggles before handing the click to FlowChartTool.OutputClick.
            ClosePup();
            FileTools.FlowChartTool.OutputClick();
        }

        /// <summary>
        /// Shared handler for the four EQ buttons. The button Name picks an index from 0 to 3,
        /// which is used both as the tab index and as QuanJu.This_TONGDAO. An unrecognised name
        /// returns before the dialog is touched.
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bt = sender as Button;
            switch (bt.Name)
            {
                case "input1_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.This_TONGDAO = 0;
                    break;
                case "input2_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    break;
                case "input3_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.This_TONGDAO = 2;
                    break;
                case "input4_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.This_TONGDAO = 3;
                    break;
                default:
                    return;
            }
            // The tab and channel are set first so that setTongdao and the modal ShowDialog work
            // on the chosen channel; ShowDialog blocks this handler until the window closes.
            QuanJu.inputWindow.setTongdao();
            QuanJu.inputWindow.ShowDialog();
        }

        /// <summary>
        /// Only a count of 2 changes anything, collapsing the third and fourth channel panels in
        /// both Sp1 and Sp2; any other count, including 4, leaves visibility as it already was.
        /// </summary>
        public void TongDaoShow()
        {
            switch (TNums)
            {
                case 2:
                    Sp1TD3.Visibility = Visibility.Collapsed;
                    Sp1TD4.Visibility = Visibility.Collapsed;
                    Sp2TD3.Visibility = Visibility.Collapsed;
                    Sp2TD4.Visibility = Visibility.Collapsed;
                    break;

            }
        }


        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Matches the key by its enum name, so pressing Return in the delay field unchecks the
            // toggles as if the entry were confirmed.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(this);
            // Unchecks only when the leave point lies in the border band. With AW = 800 and AH =
            // 600, leaving at X = 790 (>= 780) or Y = 30 (< 40) unchecks, while a leave reported
            // at an interior point such as (400, 300) keeps the toggles as they are.
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
                // The link check box starts checked when getLinkNum reports more than zero links
                // for link_Involume at index 0.
                CB_showLink.IsChecked = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Involume,0)>0;//获取单个界面联动情况

            // The channel count must be read before SMxing and TongDaoShow use it below.
            TNums = quan.Basic.InputTDNum;
            BindingSource();
            
            Binding_InSignal();
            // The same count is used for both the input and the output side of SMxing.
            SMxing.TD_Input = TNums;
            SMxing.TD_Output = TNums;
            TongDaoShow();

            // When ISVN(118) is false, the mute part of all four source boxes and the link check
            // box are hidden. When it is true, each box shows "Backup" as its auto text;
            // BindingSource makes the same check to decide whether the analog and mute bindings
            // exist.
            if (Uesr.ISVN(118) == false)
            {
                source1.CollapsedSoureMute();
                source2.CollapsedSoureMute();
                source3.CollapsedSoureMute();
                source4.CollapsedSoureMute();
                CB_showLink.Visibility = Visibility.Collapsed;
            }
            else if(Uesr.ISVN(118)==true)
            {
                source1.Str_Auto = "Backup";
                source2.Str_Auto = "Backup";
                source3.Str_Auto = "Backup";
                source4.Str_Auto = "Backup";
            }
            // With LineMode 6, sources 3 and 4 get the AES3 labels "3" and "4"; other modes leave
            // those labels unchanged.
            if (QuanJu.Basic1.LineMode == 6)
            {
                source3.Str_AES3 = "3";
                source4.Str_AES3 = "4";
            }
            // These run last; LoadMIDARA_Software may disable controls and make the DEQ buttons
            // visible after the rest of the setup.
            LoadDevice_G();
            LoadMIDARA_Software();
        }

        /// <summary>
        /// When the "G" flow is active, the maximum of all four delay controls is raised to 4000;
        /// otherwise the maxima stay at whatever they were set to before.
        /// </summary>
        private void LoadDevice_G()
        {
            if (!Uesr.IsFlow("G"))
            {
                return;
            }
            in1_delayControl.Max = 4000;
            in2_delayControl.Max = 4000;
            in3_delayControl.Max = 4000;
            in4_delayControl.Max = 4000;
        }

        /// <summary>
        /// Runs only for MIDARA software. It shows the four DEQ buttons when ISVN(118) is true,
        /// then disables the delay toggle and EQ button of each grouped channel. Nothing here
        /// re-enables a control, so a channel that is no longer grouped keeps whatever state it
        /// already had.
        /// </summary>
        private void LoadMIDARA_Software()
        {
            if (!Uesr.IsMIDARA_Software())
            {
                return;
            }
            if (Uesr.ISVN(118))
            {
                input1_DEQ.Visibility = Visibility.Visible;
                input2_DEQ.Visibility = Visibility.Visible;
                input3_DEQ.Visibility = Visibility.Visible;
                input4_DEQ.Visibility = Visibility.Visible;
            }
            // Group index g corresponds to channel g + 1, so group 0 controls input1_delay and
            // input1_EQ.
            for (int group = 0; group < 4; group++)
            {
                bool isG = MyTool.GroupTool.IsGrouped(group);
                switch (group)
                {
                    case 0:
                        if (isG)
                        {
                            input1_delay.IsEnabled = false;
                            input1_EQ.IsEnabled = false;
                        }
                        break;
                    case 1:
                        if (isG)
                        {
                            input2_delay.IsEnabled = false;
                            input2_EQ.IsEnabled = false;
                        }
                        break;
                    case 2:
                        if (isG)
                        {
                            input3_delay.IsEnabled = false;
                            input3_EQ.IsEnabled = false;
                        }
                        break;
                    case 3:
                        if (isG)
                        {
                            input4_delay.IsEnabled = false;
                            input4_EQ.IsEnabled = false;
                        }
                        break;
                }
            }
            
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // Closes the link window only when it is loaded.
            if (link.IsLoaded)
            {
                link.Close();
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ClosePup();
            // Caches the new size for the MouseLeave edge test.
            AH = ActualHeight;
            AW = ActualWidth;
        }
        /// <summary>
        /// Builds the code bindings for channels 1 to 4 against quan. Signal type and delay are
        /// two-way with a 50 ms Delay, and output button text is one-way. Analog type and mute are
        /// bound only when ISVN(118) is true, so otherwise those properties of the source boxes
        /// stay unbound. It finishes with the IsEnabled and custom name bindings.
        /// </summary>
        public void BindingSource()
        {
            Binding b1_TYPE = new Binding();
            b1_TYPE.Path = new PropertyPath("ch1.SignalType");
            b1_TYPE.Source = quan;
            b1_TYPE.Mode = BindingMode.TwoWay;
            b1_TYPE.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // With a Delay of 50, WPF writes a change made in the control back to ch1.SignalType
            // only after 50 ms without a further change, so a burst of changes reaches the source
            // once.
            b1_TYPE.Delay = 50;
            source1.SetBinding(SoundSoureBox.SignalTypeProperty, b1_TYPE);

            Binding b2_TYPE = new Binding();
            b2_TYPE.Path = new PropertyPath("ch2.SignalType");
            b2_TYPE.Source = quan;
            b2_TYPE.Mode = BindingMode.TwoWay;
            b2_TYPE.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b2_TYPE.Delay = 50;
            source2.SetBinding(SoundSoureBox.SignalTypeProperty, b2_TYPE);

            Binding b3_TYPE = new Binding();
            b3_TYPE.Path = new PropertyPath("ch3.SignalType");
            b3_TYPE.Source = quan;
            b3_TYPE.Mode = BindingMode.TwoWay;
            b3_TYPE.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b3_TYPE.Delay = 50;
            source3.SetBinding(SoundSoureBox.SignalTypeProperty, b3_TYPE);

            Binding b4_TYPE = new Binding();
            b4_TYPE.Path = new PropertyPath("ch4.SignalType");
            b4_TYPE.Source = quan;
            b4_TYPE.Mode = BindingMode.TwoWay;
            b4_TYPE.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b4_TYPE.Delay = 50;
            source4.SetBinding(SoundSoureBox.SignalTypeProperty, b4_TYPE);


            // Without ISVN(118), neither the analog type nor the mute state of any source box is
            // connected to quan.
            if (Uesr.ISVN(118))
            {//模拟电平
                Binding b_av1 = new Binding();
                b_av1.Path = new PropertyPath("ch1.AnalogType");
                b_av1.Source = quan;
                b_av1.Mode = BindingMode.TwoWay;
                b_av1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source1.SetBinding(SoundSoureBox.AnalogTypeProperty, b_av1);

                Binding b_av2 = new Binding();
                b_av2.Path = new PropertyPath("ch2.AnalogType");
                b_av2.Source = quan;
                b_av2.Mode = BindingMode.TwoWay;
                b_av2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source2.SetBinding(SoundSoureBox.AnalogTypeProperty, b_av2);

                Binding b_av3 = new Binding();
                b_av3.Path = new PropertyPath("ch3.AnalogType");
                b_av3.Source = quan;
                b_av3.Mode = BindingMode.TwoWay;
                b_av3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source3.SetBinding(SoundSoureBox.AnalogTypeProperty, b_av3);

                Binding b_av4 = new Binding();
                b_av4.Path = new PropertyPath("ch4.AnalogType");
                b_av4.Source = quan;
                b_av4.Mode = BindingMode.TwoWay;
                b_av4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source4.SetBinding(SoundSoureBox.AnalogTypeProperty, b_av4);

                //数据改变
                Binding m1 = new Binding();
                m1.Path = new PropertyPath("ch1.muteInput");
                m1.Source = quan;
                m1.Mode = BindingMode.TwoWay;
                m1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source1.SetBinding(SoundSoureBox.MuteProperty, m1);

                Binding m2 = new Binding();
                m2.Path = new PropertyPath("ch2.muteInput");
                m2.Source = quan;
                m2.Mode = BindingMode.TwoWay;
                m2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source2.SetBinding(SoundSoureBox.MuteProperty, m2);

                Binding m3 = new Binding();
                m3.Path = new PropertyPath("ch3.muteInput");
                m3.Source = quan;
                m3.Mode = BindingMode.TwoWay;
                m3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source3.SetBinding(SoundSoureBox.MuteProperty, m3);

                Binding m4 = new Binding();
                m4.Path = new PropertyPath("ch4.muteInput");
                m4.Source = quan;
                m4.Mode = BindingMode.TwoWay;
                m4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source4.SetBinding(SoundSoureBox.MuteProperty, m4);
            }

            Binding b_custom1 = new Binding();
            b_custom1.Path = new PropertyPath("outNames.Name1");
            b_custom1.Source = quan;
            // One-way, so the button text follows outNames but nothing on the button can change
            // the name.
            b_custom1.Mode = BindingMode.OneWay;
            bt_out1.SetBinding(Button.ContentProperty, b_custom1);

            Binding b_custom2 = new Binding();
            b_custom2.Path = new PropertyPath("outNames.Name2");
            b_custom2.Source = quan;
            b_custom2.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(Button.ContentProperty, b_custom2);

            Binding b_custom3 = new Binding();
            b_custom3.Path = new PropertyPath("outNames.Name3");
            b_custom3.Source = quan;
            b_custom3.Mode = BindingMode.OneWay;
            bt_out3.SetBinding(Button.ContentProperty, b_custom3);

            Binding b_custom4 = new Binding();
            b_custom4.Path = new PropertyPath("outNames.Name4");
            b_custom4.Source = quan;
            b_custom4.Mode = BindingMode.OneWay;
            bt_out4.SetBinding(Button.ContentProperty, b_custom4);


            Binding b_delay1 = new Binding();
            b_delay1.Path = new PropertyPath("ch1.DelayInput");
            b_delay1.Source = quan;
            b_delay1.Mode = BindingMode.TwoWay;
            b_delay1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_delay1.Delay = 50;
            // Two-way with the same 50 ms Delay as the signal type, so dragging the delay control
            // pushes only the settled value into ch1.DelayInput.
            in1_delayControl.SetBinding(DelayControl.delayProperty, b_delay1);

            Binding b_delay2 = new Binding();
            b_delay2.Path = new PropertyPath("ch2.DelayInput");
            b_delay2.Source = quan;
            b_delay2.Mode = BindingMode.TwoWay;
            b_delay2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_delay2.Delay = 50;
            in2_delayControl.SetBinding(DelayControl.delayProperty, b_delay2);

            Binding b_delay3 = new Binding();
            b_delay3.Path = new PropertyPath("ch3.DelayInput");
            b_delay3.Source = quan;
            b_delay3.Mode = BindingMode.TwoWay;
            b_delay3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_delay3.Delay = 50;
            in3_delayControl.SetBinding(DelayControl.delayProperty, b_delay3);

            Binding b_delay4 = new Binding();
            b_delay4.Path = new PropertyPath("ch4.DelayInput");
            b_delay4.Source = quan;
            b_delay4.Mode = BindingMode.TwoWay;
            b_delay4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_delay4.Delay = 50;
            in4_delayControl.SetBinding(DelayControl.delayProperty, b_delay4);

            BindingSource_IsEnabled();
            Binding_CustomName();
        }
        /// <summary>
        /// One Binding object is applied to all four source boxes, so a single myRankS.input_source
        /// value enables or disables every source together; it is one-way, so the boxes never write
        /// back.
        /// </summary>
        private void BindingSource_IsEnabled()
        {
            Binding b_e = new Binding();
            b_e.Path = new PropertyPath("myRankS.input_source");
            b_e.Source = quan;
            b_e.Mode = BindingMode.OneWay;
            b_e.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            source1.SetBinding(SoundSoureBox.IsEnabledProperty, b_e);
            source2.SetBinding(SoundSoureBox.IsEnabledProperty, b_e);
            source3.SetBinding(SoundSoureBox.IsEnabledProperty, b_e);
            source4.SetBinding(SoundSoureBox.IsEnabledProperty, b_e);
        }


        /// <summary>
        /// Binds the display names of the four source boxes one-way to sourceNames.Name1 to Name4.
        /// </summary>
        private void Binding_CustomName()
        {
            //名称
            Binding b1 = new Binding();
            b1.Path = new PropertyPath("sourceNames.Name1");
            b1.Source = quan;
            b1.Mode = BindingMode.OneWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source1.SetBinding(SoundSoureBox.CustomNameProperty, b1);

            Binding b2 = new Binding();
            b2.Path = new PropertyPath("sourceNames.Name2");
            b2.Source = quan;
            b2.Mode = BindingMode.OneWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source2.SetBinding(SoundSoureBox.CustomNameProperty, b2);

            Binding b3 = new Binding();
            b3.Path = new PropertyPath("sourceNames.Name3");
            b3.Source = quan;
            b3.Mode = BindingMode.OneWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source3.SetBinding(SoundSoureBox.CustomNameProperty, b3);

            Binding b4 = new Binding();
            b4.Path = new PropertyPath("sourceNames.Name4");
            b4.Source = quan;
            b4.Mode = BindingMode.OneWay;
            b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source4.SetBinding(SoundSoureBox.CustomNameProperty, b4);

        }

        /// <summary>
        /// 信号表绑定到后台
        /// </summary>
        private void Binding_InSignal()
        {
            // Binds each input meter's V two-way to its channel's SignalValue, so meter readings
            // follow the channel values in quan.
            Binding b1 = new Binding();
            b1.Path = new PropertyPath("ch1.SignalValue");
            b1.Source = quan;
            b1.Mode = BindingMode.TwoWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM1.SetBinding(InSignalMeter.VProperty, b1);

            Binding b2 = new Binding();
            b2.Path = new PropertyPath("ch2.SignalValue");
            b2.Source = quan;
            b2.Mode = BindingMode.TwoWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM2.SetBinding(InSignalMeter.VProperty, b2);

            Binding b3 = new Binding();
            b3.Path = new PropertyPath("ch3.SignalValue");
            b3.Source = quan;
            b3.Mode = BindingMode.TwoWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM3.SetBinding(InSignalMeter.VProperty, b3);

            Binding b4 = new Binding();
            b4.Path = new PropertyPath("ch4.SignalValue");
            b4.Source = quan;
            b4.Mode = BindingMode.TwoWay;
            b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM4.SetBinding(InSignalMeter.VProperty, b4);
        }


        /// <summary>
        /// Saves the sender's state before ClosePup unchecks every toggle, then restores it. As a
        /// result, clicking one toggle unchecks all the others while it keeps the state the click
        /// gave it.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox cp = sender as CheckBox;
            bool temp = (bool)cp.IsChecked;
            ClosePup();
            cp.IsChecked = temp;
        }

        /// <summary>
        /// Each wheel notch moves 0.1 above -20 and 1 at or below -20, then the result is clamped
        /// to the slider range. For example, -10 with Delta 120 becomes -9.9, and -30 with Delta
        /// -120 becomes -31.
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            double t_tick = 1;
            if (s.Value > -20)
            {
                t_tick = 0.1;
            }
            else
            {
                t_tick = 1;
            }
            double v = s.Value + e.Delta / 120 * t_tick;
            if (v < s.Minimum) v = s.Minimum;
            if (v > s.Maximum) v = s.Maximum;
            s.Value = v;
        }

        /// <summary>
        /// The tick step follows the same -20 threshold as the wheel. Any value with a nonzero
        /// hundredths digit is rounded to one decimal: -12.34 gives 1234 % 10 = 4, so it becomes
        /// -12.3. Setting Value here raises this handler again with the rounded value.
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
            double v = s.Value;
            v = Math.Abs(v);
            v = (v * 100) % 10;
            if (v > 0)
            {
                s.Value = Math.Round(s.Value, 1);
            }
        }

        /// <summary>
        /// Unchecks the volume and delay toggles of all four channels.
        /// </summary>
        public void ClosePup()
        {
            input1_vol.IsChecked = false;
            input2_vol.IsChecked = false;
            input3_vol.IsChecked = false;
            input4_vol.IsChecked = false;

            input1_delay.IsChecked = false;
            input2_delay.IsChecked = false;
            input3_delay.IsChecked = false;
            input4_delay.IsChecked = false;
        }

        /// <summary>
        /// Turning the link on first asks for confirmation with the tip_LinkAll_vol text. If the
        /// user declines, the check box reverts and the method returns without calling
        /// setLinkAll_InVol. Turning it off applies immediately without asking.
        /// </summary>
        private void Link_Click(object sender, RoutedEventArgs e)
        {
            CheckBox myC = sender as CheckBox;
            bool IsC = (bool)myC.IsChecked;
            if(IsC)
            {
                if (MainWindow.Show_isokWindow((string)FindResource("tip_LinkAll_vol")))
                {

                }
                else
                {
                    myC.IsChecked = !IsC;return;
                }
            }
            LinkFunction.setLinkAll_InVol(IsC);
        }

        /// <summary>
        /// Uses a 1-based channel index, unlike the 0-based index in Buttons_Click, and falls back
        /// to 1 for an unrecognised name. Each click opens a new FrameWindow.
        /// </summary>
        private void Buttons_DEQClick(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button btn = sender as Button;
            int index = 1;
            switch (btn.Name)
            { case "input1_DEQ": index  = 1; break;
                case "input2_DEQ": index = 2; break;
                case "input3_DEQ": index = 3; break;
                case "input4_DEQ": index = 4; break;
            }
            FrameWindow k = new FrameWindow();
            k.ShowDEQ_MIDARA(index);
        }
    }
}
