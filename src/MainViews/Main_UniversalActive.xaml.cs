/*
 * Builds the main device page: it binds the shared QuanJu model to the input meters (ISV), volume
 * controls (MVV) and output meters (OSV), then shows, hides and labels them to fit the device's
 * input and output channel counts. Work starts in UserControl_Loaded, which creates every binding
 * before LoadFLow sets the layout. Later layout then only changes MVV_1's maximum and labels. The
 * UI handlers rename an input or output, send the name over UDP as a fixed 16-byte field, and
 * store it in the model.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.Udp;


namespace 上位机控制程序1.MainViews
{
    /// <summary>
    /// Main_UniversalActive.xaml 的交互逻辑
    /// </summary>
    public partial class Main_UniversalActive : UserControl
    {
        public Main_UniversalActive()
        {
            InitializeComponent();
            // The code-built bindings below set Source = quan themselves, so they work without
            // this DataContext; it serves bindings declared in XAML.
            this.DataContext = quan;
        }

        #region 声明区

        /// <summary>
        /// The only model this view reads and writes, created once with the control and shared by
        /// every binding and handler here.
        /// </summary>
        QuanJu quan = new QuanJu();

        #endregion
        #region 窗口加载
        /// <summary>
        /// Bindings must exist before LoadFLow runs, because the layout step reads MVV_1.Value, and
        /// that value only comes from the source once the binding is in place.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Binding_BasicData();
            Binding_VolMuteData();
            Binding_Input();
            Binding_CustomName();
            Binding_IsEnabled();

            LoadFLow();
        }
        /// <summary>
        /// Chooses the layout from the channel counts. The 2-in/3-out case leaves early, so the USB
        /// flow tweaks and the 12 dB gain setup never run for it.
        /// </summary>
        private void LoadFLow()
        {
            OSV_1.setNoneT();
            OSV_2.setNoneT();
            OSV_3.setNoneT();

            // Packs the counts into two decimal digits, e.g. 1 input and 3 outputs gives 13, and 2
            // and 3 gives 23. This works only while each count is a single digit.
            int flag = (quan.Basic.InputTDNum * 10 + quan.Basic.OutTDNum);

            if (flag == 23)
            {
                Load2In3Out();
                return;
            }

            // Outside the 2-in/3-out case the third volume control is always hidden.
            MVV_3.Visibility = Visibility.Collapsed;
            if (quan.Basic.InputTDNum == 1)
            {
                ISV2.Visibility = Visibility.Collapsed;
                MVV_2.Visibility = Visibility.Collapsed;
                // A flag of 11 matches neither case, so MVV_1 keeps its default input name.
                switch (flag)
                {
                    case 13:
                        MVV_1.InName = "A+B+C";
                        break;
                    case 12:
                        MVV_1.InName = "A+B";
                        break;
                }
            }

            // With 1 output, both checks pass and OSV_2 and OSV_3 are hidden. With 2 outputs, only
            // OSV_3 is hidden.
            if (quan.Basic.OutTDNum < 3)
            {
                OSV_3.Visibility = Visibility.Collapsed;
            }
            if (quan.Basic.OutTDNum < 2)
            {
                OSV_2.Visibility = Visibility.Collapsed;
            }

            loadFlow_USB_f();
            loadFlow_USB_j();

            // Runs after the USB flow tweaks, so for "l" or "h" flows it has the last word on
            // MVV_1.Max.
            load_maxVol_12();
        }
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Reapplies the mixing labels when the text changes. The guard in Load2In3Out makes
            // this do nothing unless the device is 2-in/3-out.
            Load2In3Out();
        }
        private void Load2In3Out()
        {
            if (quan.Basic.InputTDNum != 2 || quan.Basic.OutTDNum != 3)
            {
                return;
            }

            // Resets to the default state first (A, B, third control hidden), so each MonoMode
            // case only changes what differs from it. Any value outside 0–3 keeps this default.
            MVV_3.Visibility = Visibility.Collapsed;
            MVV_2.Visibility = Visibility.Visible;
            MVV_1.InName = "A";
            MVV_2.InName = "B";
            // Mode 0 shows three separate controls. Mode 1 shows "A+B" and "C". Mode 2 shows "A"
            // and "B+C". Mode 3 merges all into "A+B+C" on one control.
            switch (quan.Basic.MonoMode)
            {
                case 0:
                    MVV_3.Visibility = Visibility.Visible;
                    break;
                case 1:
                    MVV_1.InName = "A+B";
                    MVV_2.InName = "C";
                    break;
                case 2:
                    MVV_2.InName = "B+C";
                    break;
                case 3:
                    MVV_1.InName = "A+B+C";
                    MVV_2.Visibility = Visibility.Collapsed;
                    break;
            }
        }
        #endregion

        #region 变量绑定
        private void Binding_BasicData()
        {
            // Level (CHV) and CHA are TwoWay, so changes made on the meter controls write straight
            // back into the output channel objects.
            Binding b1 = new Binding("ch_out1.CHV") { Source = quan }; b1.Mode = BindingMode.TwoWay; b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(MyControls1.OutSignalView.VProperty, b1);

            Binding b2 = new Binding("ch_out2.CHV") { Source = quan }; b2.Mode = BindingMode.TwoWay; b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_2.SetBinding(MyControls1.OutSignalView.VProperty, b2);

            Binding b3 = new Binding("ch_out3.CHV") { Source = quan }; b3.Mode = BindingMode.TwoWay; b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_3.SetBinding(MyControls1.OutSignalView.VProperty, b3);

            Binding b4 = new Binding("ch_out1.CHA") { Source = quan }; b4.Mode = BindingMode.TwoWay; b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(MyControls1.OutSignalView.AProperty, b4);

            Binding b5 = new Binding("ch_out2.CHA") { Source = quan }; b5.Mode = BindingMode.TwoWay; b5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_2.SetBinding(MyControls1.OutSignalView.AProperty, b5);

            Binding b6 = new Binding("ch_out3.CHA") { Source = quan }; b6.Mode = BindingMode.TwoWay; b6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_3.SetBinding(MyControls1.OutSignalView.AProperty, b6);

            // Clip state is OneWay: the meters only display it and never write it back.
            Binding b7 = new Binding("ch_out1.Clip") { Source = quan }; b7.Mode = BindingMode.OneWay; b7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(MyControls1.OutSignalView.StateProperty, b7);

            Binding b8 = new Binding("ch_out2.Clip") { Source = quan }; b8.Mode = BindingMode.OneWay; b8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_2.SetBinding(MyControls1.OutSignalView.StateProperty, b8);

            Binding b9 = new Binding("ch_out3.Clip") { Source = quan }; b9.Mode = BindingMode.OneWay; b9.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_3.SetBinding(MyControls1.OutSignalView.StateProperty, b9);

            // The maximum is read once here, so a later change to RMS_max does not reach the
            // meters.
            OSV_1.setMaxV(quan.ch_out1.RMS_max);
            OSV_2.setMaxV(quan.ch_out2.RMS_max);
            OSV_3.setMaxV(quan.ch_out3.RMS_max);
        }
        private void Binding_Input()
        {
            Binding b10 = new Binding("ch1.SignalValue") { Source = quan }; b10.Mode = BindingMode.OneWay; b10.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(MyControls1.InSignalView.VProperty, b10);

            Binding b11 = new Binding("ch2.SignalValue") { Source = quan }; b11.Mode = BindingMode.OneWay; b11.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(MyControls1.InSignalView.VProperty, b11);

            Binding b12 = new Binding("ch1.SignalState") { Source = quan }; b12.Mode = BindingMode.OneWay; b12.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(MyControls1.InSignalView.StateProperty, b12);

            Binding b13 = new Binding("ch2.SignalState") { Source = quan }; b13.Mode = BindingMode.OneWay; b13.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(MyControls1.InSignalView.StateProperty, b13);
        }
        private void Binding_VolMuteData()
        {
            // The "l" and "h" flows allow a 12 range on every volume control, and the others allow
            // 6. load_maxVol_12 sets MVV_1 to 12 again later for the same flows.
            if (Uesr.IsFlow("l") || Uesr.IsFlow("h"))
            {
                MVV_1.Max = 12; MVV_2.Max = 12; MVV_3.Max = 12;
            }
            else
            {
                MVV_1.Max = 6; MVV_2.Max = 6; MVV_3.Max = 6;
            }
            MVV_1.setHideGain();
            MVV_2.setHideGain();
            MVV_3.setHideGain();

            Binding b12 = new Binding("ch_out1.muteOut") { Source = quan }; b12.Mode = BindingMode.TwoWay; b12.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(MyControls1.OutSignalView.isMuteProperty, b12);

            Binding b21 = new Binding("ch_out2.muteOut") { Source = quan }; b21.Mode = BindingMode.TwoWay; b21.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_2.SetBinding(MyControls1.OutSignalView.isMuteProperty, b21);

            Binding b22 = new Binding("ch_out3.muteOut") { Source = quan }; b22.Mode = BindingMode.TwoWay; b22.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_3.SetBinding(MyControls1.OutSignalView.isMuteProperty, b22);

            // The 50 ms Delay holds back the write to the source until the value has been still
            // for 50 ms, so a slider drag does not push every step into the model.
            Binding b10 = new Binding("ch1.VolumeInput") { Source = quan }; b10.Mode = BindingMode.TwoWay; b10.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; b10.Delay = 50;
            MVV_1.SetBinding(MyControls1.MainVolView.ValueProperty, b10);

            Binding b11 = new Binding("ch2.VolumeInput") { Source = quan }; b11.Mode = BindingMode.TwoWay; b11.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; b11.Delay = 50;
            MVV_2.SetBinding(MyControls1.MainVolView.ValueProperty, b11);

            Binding b20 = new Binding("ch3.VolumeInput") { Source = quan }; b20.Mode = BindingMode.TwoWay; b20.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; b20.Delay = 50;
            MVV_3.SetBinding(MyControls1.MainVolView.ValueProperty, b20);
        }
        private void Binding_CustomName()
        {
            Binding b1 = new Binding("sourceNames.Name1") { Source = quan }; b1.Mode = BindingMode.OneWay; b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(MyControls1.InSignalView.CustomNameProperty, b1);

            Binding b2 = new Binding("sourceNames.Name2") { Source = quan }; b2.Mode = BindingMode.OneWay; b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(MyControls1.InSignalView.CustomNameProperty, b2);

            Binding b3 = new Binding("outNames.Name1") { Source = quan }; b3.Mode = BindingMode.OneWay; b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(MyControls1.OutSignalView.CustomNameProperty, b3);

            Binding b4 = new Binding("outNames.Name2") { Source = quan }; b4.Mode = BindingMode.OneWay; b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_2.SetBinding(MyControls1.OutSignalView.CustomNameProperty, b4);

            Binding b5 = new Binding("outNames.Name3") { Source = quan }; b5.Mode = BindingMode.OneWay; b5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_3.SetBinding(MyControls1.OutSignalView.CustomNameProperty, b5);
        }
        private void Binding_IsEnabled()
        {
            // One Binding object may serve several targets, since each SetBinding makes its own
            // expression. All three outputs therefore share the out_mute permission, and all three
            // volume controls share input_Vol.
            Binding b1 = new Binding("myRankS.out_mute") { Source = quan }; b1.Mode = BindingMode.OneWay; b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(MyControls1.OutSignalView.MuteEnabledProperty, b1);
            OSV_2.SetBinding(MyControls1.OutSignalView.MuteEnabledProperty, b1);
            OSV_3.SetBinding(MyControls1.OutSignalView.MuteEnabledProperty, b1);

            Binding b2 = new Binding("myRankS.input_Vol") { Source = quan }; b2.Mode = BindingMode.OneWay; b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV_1.SetBinding(MyControls1.MainVolView.VolEnabledProperty, b2);
            MVV_2.SetBinding(MyControls1.MainVolView.VolEnabledProperty, b2);
            MVV_3.SetBinding(MyControls1.MainVolView.VolEnabledProperty, b2);
        }
        /// <summary>
        /// For the "f" flow, calls setNoneA on the first two outputs and locks the first volume
        /// control at maximum 0.
        /// </summary>
        private void loadFlow_USB_f()
        {
            if (!Uesr.IsFlow("f"))
            {
                return;
            }
            OSV_1.setNoneA();
            OSV_2.setNoneA();
            MVV_1.VolEnabled = false;
            MVV_1.Max = 0;
        }
        /// <summary>
        /// The "j" flow does what "f" does, and also hides the B track label and OSV_2's sl_ani. It
        /// merges the inputs into a single "A+B" control by hiding MVV_2.
        /// </summary>
        private void loadFlow_USB_j()
        {
            if (!Uesr.IsFlow("j"))
            {
                return;
            }
            la_TrackBar_B.Visibility = Visibility.Hidden;
            OSV_2.sl_ani.Visibility = Visibility.Collapsed;
            OSV_2.setNoneA();
            MVV_1.VolEnabled = false;
            MVV_1.Max = 0;
            MVV_1.InName = "A+B";
            MVV_2.Visibility = Visibility.Collapsed;
        }
        private void load_h_gain40()
        {
            if (!Uesr.IsFlow("h") ||
                (quan.Basic.MaxGain != 40 && quan.Basic.MaxGain != 39))
            {
                return;
            }
            MVV_1.Max = 12;
            double vol = MVV_1.Value;
            if (vol < 0)
            {
                vol = 0;
            }
            MVV_1.SEN = Math.Round(Math.Pow(10.0, ((6.0 - vol) / 20.0)), 2);

            MVV_1.GainSEN_Set += (obj, e) =>
            {
                vol = MVV_1.Value;
                if (vol < 0)
                {
                    vol = 0;
                }
                MVV_1.SEN = Math.Round(Math.Pow(10.0, ((6.0 - vol) / 20.0)), 2);

            };
        }
        /// <summary>
        /// For "l" or "h" flows, derives MVV_1's SEN and gain label from its volume. It does this
        /// now and again each time GainSEN_Set fires.
        /// </summary>
        private void load_maxVol_12()
        {
            if (!Uesr.IsFlow("l") &&
                !Uesr.IsFlow("h"))
            {
                return;
            }

            MVV_1.Max = 12;
            // Negative volume is clamped to 0 before both formulas, so SEN never goes above
            // 10^(6/20).
            double vol = MVV_1.Value;
            if (vol < 0)
            {
                vol = 0;
            }
            // SEN is 10^((6 − vol)/20) rounded to 2 places. Examples: vol 0 gives 2.0, vol 6 gives
            // 1.0, vol 12 gives 0.5.
            MVV_1.SEN = Math.Round(Math.Pow(10.0, ((6.0 - vol) / 20.0)), 2);
            // Gain label is MaxGain + vol − 6. With MaxGain 40 and vol 0 it shows "34"; with vol
            // 12 it shows "46".
            MVV_1.la_gain.Content = (quan.Basic.MaxGain + vol - 6).ToString();

            // The lambda reads MVV_1.Value again rather than using the captured start value, so
            // each event uses the current volume.
            MVV_1.GainSEN_Set += (obj, e) =>
            {
                vol = MVV_1.Value;
                if (vol < 0)
                {
                    vol = 0;
                }
                MVV_1.SEN = Math.Round(Math.Pow(10.0, ((6.0 - vol) / 20.0)), 2);
                MVV_1.la_gain.Content = (quan.Basic.MaxGain + vol - 6).ToString();
            };
        }
        #endregion

        #region ui
        private void ISV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            // Assumes the sender is an InSignalView. The dialog's prompt is built from the
            // localized "Source" resource plus the input name.
            MyControls1.InSignalView ISV = sender as MyControls1.InSignalView;
            MyWindows.Window_inputText w = new MyWindows.Window_inputText();
            string str =
                w.showTextMessage_null((string)FindResource("Source") + ISV.InName, (string)FindResource("Enter_a_name"), ISV.CustomName);

            // Cancel (null) or an unchanged name sends nothing.
            if (str == null || str == ISV.CustomName)
            {
                return;
            }

            int index = 0;
            // The control's Name picks the device channel. An unmatched name falls back to index
            // 0.
            switch (ISV.Name)
            {
                case "ISV1": index = 0; break;
                case "ISV2": index = 1; break;
            }

            // The limit counts bytes in Encoding.Default, not characters, so one multi-byte
            // character can use several of the 16 bytes.
            byte[] bt = System.Text.Encoding.Default.GetBytes(str);
            if (bt.Length > 16)
            {
                do
                {
                    // Drops one trailing character at a time until the encoded form fits, e.g. 17
                    // single-byte characters lose one and end at 16.
                    str = str.Remove(str.Length - 1);
                    bt = System.Text.Encoding.Default.GetBytes(str);
                }
                while (bt.Length > 16);
            }

            // Zero bytes pad the name to exactly 16 bytes. An empty name therefore goes out as 16
            // zero bytes.
            UDP.SendStruct(Struct_test.Gongneng.名字, (byte)index,
                UDP_tool.byteMerger(bt, new byte[16 - bt.Length]));

            // The model is updated only after the send call, using the trimmed string, so the
            // shown name matches what was sent.
            quan.sourceNames.setSourceName(index, str);
        }
        private void OSV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            // Mirrors the input rename, but covers three outputs and adds out_flag to the packet
            // so the name lands on the output side.
            MyControls1.OutSignalView OSV = sender as MyControls1.OutSignalView;
            MyWindows.Window_inputText w = new MyWindows.Window_inputText();
            string str =
                w.showTextMessage_null((string)FindResource("output") + OSV.OutName, (string)FindResource("Enter_a_name"), OSV.CustomName);

            if (str == null || str == OSV.CustomName)
            {
                return;
            }

            int index = 0;
            switch (OSV.Name)
            {
                case "OSV_1": index = 0; break;
                case "OSV_2": index = 1; break;
                case "OSV_3": index = 2; break;
            }

            byte[] bt = System.Text.Encoding.Default.GetBytes(str);
            if (bt.Length > 16)
            {
                do
                {
                    str = str.Remove(str.Length - 1);
                    bt = System.Text.Encoding.Default.GetBytes(str);
                }
                while (bt.Length > 16);
            }

            // Same 16-byte padded name field as the input rename, with out_flag as the extra
            // argument.
            UDP.SendStruct(Struct_test.Gongneng.名字, (byte)index, Struct_test.in_out_flag.out_flag,
                UDP_tool.byteMerger(bt, new byte[16 - bt.Length]));

            quan.outNames.setOutName(index, str);
            // Output names are also saved through FileTools after the model update; the input
            // rename does not do this.
            FileTools.FalseSpeaker.SaveDeviceFNames();
        }
        #endregion
    }
}
