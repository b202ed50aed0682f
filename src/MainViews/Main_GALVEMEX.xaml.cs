/*
 * Drives a four-channel output page. On load it binds each output signal view and each input
 * volume view to channel data in a QuanJu instance, then hides channels 3 and 4 when the device
 * reports two outputs. Each volume view computes a sensitivity figure and a gain label from its
 * slider value, both at bind time and whenever it raises GainSEN_Set. Under the "J" flow that
 * figure is scaled by the output's configured mode; otherwise a fixed formula is used. Clicking a
 * name opens a text dialog, and the new name is trimmed to 16 encoded bytes, zero-padded, sent
 * over UDP and then stored locally.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.Variable;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.Udp;
using 上位机控制程序1.MyWindows;

namespace 上位机控制程序1.MainViews
{
    /// <summary>
    /// Main_GALVEMEX.xaml 的交互逻辑
    /// </summary>
    public partial class Main_GALVEMEX : UserControl
    {
        /// <summary>
        /// Shared binding source for the whole page. It is set as DataContext in the constructor
        /// and used as Source by most bindings below.
        /// </summary>
        private QuanJu quan = new QuanJu();
        /// <summary>
        /// Reference gain in dB that getSEN subtracts each output's gain from. When an output's
        /// gain equals it, the offset is zero.
        /// </summary>
        private double maxdB = 40;
        public Main_GALVEMEX()
        {
            InitializeComponent();
            this.DataContext = quan;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The binding steps run before loadTD, so the channel 3 and 4 views are bound even
            // when they end up collapsed.
            Binding_BasicData();
            Binding_CustomName();
            loadTD();
        }

        private void loadTD()
        {
            // Under the "J" flow this returns early and all four channels stay visible. Otherwise
            // only an OutTDNum of exactly 2 changes the layout; any other value leaves the
            // designed layout.
            if(Uesr.IsFlow("J"))
            {
                return;
            }
            int num = quan.Basic.OutTDNum;
            if (num==2)
            {
                MVV_3.Visibility = Visibility.Collapsed;
                MVV_4.Visibility = Visibility.Collapsed;
                OSV_3.Visibility = Visibility.Collapsed;
                OSV_4.Visibility = Visibility.Collapsed;
                // Shrinks the source and input-limit panels to match the two remaining channels.
                sp_soure.Height = 80;
                sp_inLimit.Height = 80;
            }
        }
        /// <summary>
        /// 绑定基本类型信息
        /// </summary>
        private void Binding_BasicData()
        {
            Binding_OutSignalView(OSV_1,quan.ch_out1);
            Binding_OutSignalView(OSV_2, quan.ch_out2);
            Binding_OutSignalView(OSV_3, quan.ch_out3);
            Binding_OutSignalView(OSV_4, quan.ch_out4);

            Binding_bridge();

            Binding_MainVolView(MVV_1, "ch1", 0);
            Binding_MainVolView(MVV_2, "ch2", 1);
            Binding_MainVolView(MVV_3, "ch3", 2);
            Binding_MainVolView(MVV_4, "ch4", 3);
        }
        /// <summary>
        /// 绑定输出类型信息
        /// </summary>
        private void Binding_OutSignalView(OutSignalView_TY OSV,Channels_out ch_out)
        {
            // Mode (CPCR) and clip state flow one way from the channel. Voltage, current and mute
            // are two-way, so edits on the view reach the channel object.
            Binding binding = new Binding("CPCR");
            binding.Source = ch_out;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//属性值发生改变则立即更新源
            OSV.SetBinding(OutSignalView_TY.CPCRProperty, binding);

            binding = new Binding("CHV");
            binding.Source = ch_out;
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//属性值发生改变则立即更新源
            OSV.SetBinding(OutSignalView_TY.VProperty, binding);

            binding = new Binding("CHA");
            binding.Source = ch_out;
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//属性值发生改变则立即更新源
            OSV.SetBinding(OutSignalView_TY.AProperty, binding);

            binding = new Binding("Clip");
            binding.Source = ch_out;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//属性值发生改变则立即更新源
            OSV.SetBinding(OutSignalView_TY.StateProperty, binding);

           
            binding = new Binding("muteOut");
            binding.Source = ch_out;
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//属性值发生改变则立即更新源
            OSV.SetBinding(OutSignalView_TY.isMuteProperty, binding);

            // Whether mute can be toggled comes from the page-wide rank settings, not from the
            // channel.
            binding = new Binding("myRankS.out_mute");
            binding.Source = quan;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//属性值发生改变则立即更新源
            OSV.SetBinding(OutSignalView_TY.MuteEnabledProperty, binding);

            OSV.setNoneT();
            // RMS_max is read once here, so later changes to it do not reach the view.
            OSV.setMaxV(ch_out.RMS_max);
        }
        /// <summary>
        /// 绑定输入主音量
        /// </summary>
        private void Binding_MainVolView(MainVolView MVV,string ch, int index)
        {
            MVV.SignalType = 3;
            MVV.setHideGain();


            // The control's current Value drives the first calculation, because the Value binding
            // below is attached only afterwards. From then on, GainSEN_Set refreshes the figures.
            double vol = MVV.Value;
            // Negative values are clamped to 0, so the readouts never go above their vol 0
            // figures.
            if(vol<0)
            {
                vol = 0;
            }
            if(Uesr.IsFlow("J"))
            {
                getSEN(MVV, vol, index);
            }
            else
            {
                // Sensitivity is 10^((6 - vol)/20), rounded to 2 places, and SEN1 is the same
                // value in dB. For example, vol 0 gives SEN 2 and SEN1 6, vol 6 gives 1 and 0, and
                // vol 10 gives 0.63 and -4.
                MVV.SEN = Math.Round(Math.Pow(10, (6 - vol) / 20.0d), 2);
                MVV.SEN1 = Math.Round(6 - vol, 1);
            }

            // The gain label is MaxGain offset by vol - 6; for example, MaxGain 32 and vol 0 show
            // 26.
            MVV.la_gain.Content = (quan.Basic.MaxGain + vol - 6).ToString();
            // The handler captures and reassigns the same vol and index variables, repeating the
            // initial calculation with the control's latest Value.
            MVV.GainSEN_Set += (obj, e) =>
            {
                vol = MVV.Value;
                if (vol < 0)
                {
                    vol = 0;
                }
                if (Uesr.IsFlow("J"))
                {
                    getSEN(MVV, vol, index);
                }
                else
                {
                    MVV.SEN = Math.Round(Math.Pow(10, (6 - vol) / 20.0d), 2);
                    MVV.SEN1 = Math.Round(6 - vol, 1);
                }

                MVV.la_gain.Content = (quan.Basic.MaxGain + vol - 6).ToString();
            };
            Binding binding = new Binding(ch + ".VolumeInput");
            binding.Source = quan;
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//属性值发生改变则立即更新源
            // Slider changes reach VolumeInput 50 ms late, so a drag produces fewer updates.
            binding.Delay = 50;
            MVV.SetBinding(MainVolView.ValueProperty, binding);


            binding = new Binding("myRankS.input_Vol");
            binding.Source = quan;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//属性值发生改变则立即更新源
            MVV.SetBinding(MainVolView.VolEnabledProperty, binding);

        }

        /// <summary>
        /// Here ch is the zero-based channel index, not a name. The result differs from the plain
        /// formula only by gdB, the gap between maxdB and the output's gain.
        /// </summary>
        private void getSEN(MainVolView MVV, double vol, int ch)
        {
            Channels_out ch_out = Clipboard.getCHOutput(ch);
            double OUT_gain=maxdB;
             double OUT_W;
            // Mode 0 derives the gain from AllotVoltage and AllotLoad. With 20 and 8, OUT_W is 50,
            // sqrt(50*8) is 20 and 20*log10(20) is about 26.02, so gdB is about 13.98 and vol 0
            // yields SEN 0.4 and SEN1 -8. Modes 1 and 2 use 37 and 40, giving gdB 3 and 0; any
            // other mode keeps maxdB, so gdB is 0.
            switch (ch_out.CPCR)
            {
                case 0:
                    OUT_W = Math.Pow(ch_out.AllotVoltage, 2) / ch_out.AllotLoad;
                    OUT_gain = Math.Log10(Math.Sqrt(OUT_W * 8))*20;
                    break;
                case 1:
                    OUT_gain = 37;
                    break;
                case 2:
                    OUT_gain = 40;
                    break;
            }
            double gdB = maxdB - OUT_gain;
              //增益
            double SEN = Math.Round(Math.Pow(10, (6-vol - gdB) / 20.0d), 2);
            MVV.SEN = SEN;

            //SEN (dB)
            MVV.SEN1 = Math.Round(6 - vol - gdB, 1);
        }

        /// <summary>
        /// 绑定自定义名称
        /// </summary>
        private void Binding_CustomName()
        {
            // Each output view's label follows one fixed slot of quan.outNames, which
            // OSV_CustomNameMouseLeftDown updates after sending a new name.
            Binding binding = new Binding("outNames.Name1");
            binding.Source = quan;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//属性值发生改变则立即更新源
            OSV_1.SetBinding(OutSignalView_TY.CustomNameProperty, binding);

            binding = new Binding("outNames.Name2");
            binding.Source = quan;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//属性值发生改变则立即更新源
            OSV_2.SetBinding(OutSignalView_TY.CustomNameProperty, binding);

            binding = new Binding("outNames.Name3");
            binding.Source = quan;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//属性值发生改变则立即更新源
            OSV_3.SetBinding(OutSignalView_TY.CustomNameProperty, binding);

            binding = new Binding("outNames.Name4");
            binding.Source = quan;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//属性值发生改变则立即更新源
            OSV_4.SetBinding(OutSignalView_TY.CustomNameProperty, binding);

        }
        /// <summary>
        /// 绑定桥接参数
        /// </summary>
        private void Binding_bridge()
        {
            // One binding object feeds OSV_1, OSV_2 and MVV_2, so all three follow channel 1's
            // bridgeOut; OSV_3, OSV_4 and MVV_4 follow channel 3's. These read QuanJu's static
            // channels rather than the quan instance's.
            Binding binding = new Binding("bridgeOut");
            binding.Source = QuanJu.CH_out1;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//属性值发生改变则立即更新源
            OSV_1.SetBinding(OutSignalView_TY.BridgeProperty, binding);
            OSV_2.SetBinding(OutSignalView_TY.BridgeProperty, binding);
            MVV_2.SetBinding(MainVolView.BridgeProperty, binding);

            binding = new Binding("bridgeOut");
            binding.Source = QuanJu.CH_out3;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//属性值发生改变则立即更新源
            OSV_3.SetBinding(OutSignalView_TY.BridgeProperty, binding);
            OSV_4.SetBinding(OutSignalView_TY.BridgeProperty, binding);
            MVV_4.SetBinding(MainVolView.BridgeProperty, binding);

        }

        #region 发送自定义名称
        /// <summary>
        /// 设置输出自定义名称
        /// </summary>
        private void OSV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            // Handles clicks from any of the four output views.
            OutSignalView_TY OSV = sender as OutSignalView_TY;

            Window_inputText wit = new Window_inputText();
            string name = wit.showTextMessage_null(FindResource("output") + OSV.OutName, FindResource("Enter_a_name") as string, OSV.CustomName);
            // If the dialog is cancelled (null) or the name is unchanged, the method returns
            // before anything is sent or saved.
            if (name == null)
            {
                return;
            }
           else if(name == OSV.CustomName)
            {
                return;
            }
            int Index = 0;
            // The view's Name selects the zero-based output index; an unmatched name falls back to
            // 0.
            switch (OSV.Name)
            {
                case "OSV_1": Index = 0; break;
                case "OSV_2": Index = 1; break;
                case "OSV_3": Index = 2; break;
                case "OSV_4": Index = 3; break;
            }
            //每次判断字符串长度一定要在处理过程中重新根据新值计算长度
            byte[] buf = Encoding.Default.GetBytes(name);
            // The loop removes one character at a time and re-encodes, because multi-byte
            // characters make the byte length differ from the character count. A 20-character
            // ASCII name ends at 16 characters.
            if (buf.Length> 16)
            {
                while (buf.Length > 16)
                {
                    name = name.Remove(name.Length - 1);
                    buf = Encoding.Default.GetBytes(name);
                }
            }
            // The payload is always exactly 16 bytes: the encoded name plus zero padding, so an
            // empty name sends 16 zero bytes.
            UDP.SendStruct(Struct_test.Gongneng.设置自定义名称, (byte)Index, Struct_test.in_out_flag.输出, UDP_tool.byteMerger(buf, new byte[16 - buf.Length]));
            // The local name and the saved file are updated only after the send call, in that
            // order.
            quan.outNames.setOutName(Index, name);
            FileTools.FalseSpeaker.SaveDeviceFNames();
        }
        /// <summary>
        /// 设置输入自定义名称
        /// </summary>
        private void CustomName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock tb = sender as TextBlock;
            int i = 0;
            // Same pattern as the output handler, keyed on the TextBlock's Name; the Tag supplies
            // the label shown in the dialog.
            switch (tb.Name)
            {
                case "TB_InName1": i = 0; break;
                case "TB_InName2": i = 1; break;
                case "TB_InName3": i = 2; break;
                case "TB_InName4": i = 3; break;
            }
            Window_inputText wit = new Window_inputText();
            string name = wit.showTextMessage_null((FindResource("Source") as string) + tb.Tag, FindResource("Enter_a_name") as string, tb.Text);
            if (name == null)
            {
                return;
            }
            else if (name == tb.Text)
            {
                return;
            }
            //每次判断字符串长度一定要在处理过程中重新根据新值计算长度
            byte[] buf = Encoding.Default.GetBytes(name);
            if (buf.Length > 16)
            {
                while (buf.Length > 16)
                {
                    name = name.Remove(name.Length - 1);
                    buf = Encoding.Default.GetBytes(name);
                }
            }
            // Unlike the output path, no in/out flag is passed here, and the name is stored in
            // quan.sourceNames with no save call.
            UDP.SendStruct(Struct_test.Gongneng.设置自定义名称, (byte)i, UDP_tool.byteMerger(buf, new byte[16 - buf.Length]));
            quan.sourceNames.setSourceName(i, name);
        }

        #endregion
    }
}
