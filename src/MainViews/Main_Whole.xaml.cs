/*
 * Code-behind for a WPF control that shows up to four input and four output channels, wiring level
 * meters, volume views, signal states, custom names and permission-driven enabled flags to one
 * QuanJu instance. It builds every binding in code when the control loads, in a fixed order, then
 * collapses channel views beyond the device's channel counts and sets the bridge panels. The
 * bridge handler reacts to the second and fourth volume views by showing a bridge panel and
 * locking or rebinding the paired output mute. Renaming a channel opens an input dialog, trims the
 * name to 16 encoded bytes, sends it over UDP padded to 16 bytes and stores it in QuanJu.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Udp;
using static 上位机控制程序1.Struct_test;

namespace 上位机控制程序1.MainViews
{
    /// <summary>
    /// Main_Whole.xaml 的交互逻辑
    /// </summary>
    public partial class Main_Whole : UserControl
    {
        /// <summary>
        /// The single source object for almost every binding below. Bridge state is the exception:
        /// it is read from the static QuanJu.CH_out1 and QuanJu.CH_out3 instead.
        /// </summary>
        QuanJu quan = new QuanJu();
        public Main_Whole()
        {
            InitializeComponent();

            // XAML bindings without an explicit source resolve against this same object, which the
            // code-behind bindings also name as their Source.
            this.DataContext = quan;

        }

        /// <summary>
        /// The order matters for the mute buttons on outputs 2 and 4. InitChBridge sets their
        /// MuteEnabled directly, then Binding_IsEnabled runs later and replaces that value. It
        /// keeps false when bridged and otherwise binds to the permission flag, so the final state
        /// comes from Binding_IsEnabled.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Binding_OutData();//绑定输出值，软件的电平表
            Binding_VolData();//绑定音量和源信号指示
            Binding_Input();//绑定输入的音量
            Binding_bridge();//绑定桥接的值
            LoadFLow();//设置单元的值
            InitChBridge();//初始化工作页面
            Binding_CustomName();//绑定设备名
            Binding_IsEnabled();//绑定只读权限

            setRF_lable();//更改语言环境
        }

        /// <summary>
        /// 设置单元的值
        /// </summary>
        void LoadFLow()
        {
            // The checks cascade, so each channel above the count is hidden and channel 1 is never
            // hidden. For example, InputTDNum = 2 collapses ISV3/MVV_3 and ISV4/MVV_4 and keeps
            // ISV2/MVV_2; a count of 0 or 1 leaves only channel 1.
            int InputTDNum= quan.Basic.InputTDNum;//输入通道数
            int OutTDNum= quan.Basic.OutTDNum;//输出通道数
            if (InputTDNum < 4)//如果输入通道小于4
            {
                ISV4.Visibility = Visibility.Collapsed;//隐藏通道4指示
                MVV_4.Visibility = Visibility.Collapsed;
            }
            if (InputTDNum < 3)
            {
                ISV3.Visibility = Visibility.Collapsed;
                MVV_3.Visibility = Visibility.Collapsed;
            }
            if (InputTDNum < 2)
            {
                ISV2.Visibility = Visibility.Collapsed;
                MVV_2.Visibility = Visibility.Collapsed;
            }

            // Outputs only hide the meter. The matching MainVolView is controlled by the input
            // count above, not by OutTDNum.
            if (OutTDNum < 4)
            {
                OSV_4.Visibility = Visibility.Collapsed;
            }
            if (OutTDNum < 3)
            {
                OSV_3.Visibility = Visibility.Collapsed;
            }
            if (OutTDNum < 2)
            {
                OSV_2.Visibility = Visibility.Collapsed;
            }

        }


        //绑定输出值，软件的电平表
        void Binding_OutData()
        {
            Binding_OutData(OSV_1, 1);
            Binding_OutData(OSV_2, 2);
            Binding_OutData(OSV_3, 3);
            Binding_OutData(OSV_4, 4);

            // The maximum is read once at load from each channel's RMS_max, so a later change to
            // RMS_max is not passed on by this call.
            OSV_1.setMaxV(quan.ch_out1.RMS_max);
            OSV_2.setMaxV(quan.ch_out2.RMS_max);
            OSV_3.setMaxV(quan.ch_out3.RMS_max);
            OSV_4.setMaxV(quan.ch_out4.RMS_max);
        }
        //绑定输出值，软件的电平表
        void Binding_OutData(OutSignalView OSV, int CH)
        {
            // Builds the property path from the channel number, e.g. CH = 3 gives "ch_out3.CHV". A
            // path that does not match a property on QuanJu makes WPF drop the binding silently
            // instead of throwing.
            string CHs = "ch_out" + CH;

            Binding bind_Volum = new Binding(CHs + ".CHV");
            bind_Volum.Source = quan;
            bind_Volum.Mode = BindingMode.OneWay;//单向
            bind_Volum.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.VProperty, bind_Volum);

            Binding bind_Audio = new Binding(CHs + ".CHA");
            bind_Audio.Source = quan;
            bind_Audio.Mode = BindingMode.OneWay;//单向
            bind_Audio.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.AProperty, bind_Audio);

            Binding bind_Time = new Binding(CHs + ".CHT");
            bind_Time.Source = quan;
            bind_Time.Mode = BindingMode.OneWay;//单向
            bind_Time.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.TProperty, bind_Time);

            Binding bind_Clip = new Binding(CHs + ".Clip");
            bind_Clip.Source = quan;
            bind_Clip.Mode = BindingMode.OneWay;//单向
            bind_Clip.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.StateProperty, bind_Clip);

            // Mute is the only two-way binding on the meter, so toggling mute on the view writes
            // back to muteOut, while level, audio, time and clip only flow from the source.
            Binding bind_mute = new Binding(CHs + ".muteOut");
            bind_mute.Source = quan;
            bind_mute.Mode = BindingMode.TwoWay;//双向
            bind_mute.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.isMuteProperty, bind_mute);
        }

        /// <summary>
        /// 绑定输入的音量
        /// </summary>
        void Binding_Input()
        {
            // Input channels use the "ch1".."ch4" properties, unlike outputs, which use
            // "ch_out1".."ch_out4".
            Binding bind_Volum_1 = new Binding("ch1" + ".SignalValue");
            bind_Volum_1.Source = quan;
            bind_Volum_1.Mode = BindingMode.OneWay;//单向
            bind_Volum_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(InSignalView.VProperty, bind_Volum_1);

            Binding bind_Volum_2 = new Binding("ch2" + ".SignalValue");
            bind_Volum_2.Source = quan;
            bind_Volum_2.Mode = BindingMode.OneWay;//单向
            bind_Volum_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(InSignalView.VProperty, bind_Volum_2);

            Binding bind_Volum_3 = new Binding("ch3" + ".SignalValue");
            bind_Volum_3.Source = quan;
            bind_Volum_3.Mode = BindingMode.OneWay;//单向
            bind_Volum_3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV3.SetBinding(InSignalView.VProperty, bind_Volum_3);

            Binding bind_Volum_4 = new Binding("ch4" + ".SignalValue");
            bind_Volum_4.Source = quan;
            bind_Volum_4.Mode = BindingMode.OneWay;//单向
            bind_Volum_4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV4.SetBinding(InSignalView.VProperty, bind_Volum_4);


            Binding state_1 = new Binding("ch1" + ".SignalState");
            state_1.Source = quan;
            state_1.Mode = BindingMode.OneWay;//单向
            state_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(InSignalView.StateProperty, state_1);

            Binding state_2 = new Binding("ch2" + ".SignalState");
            state_2.Source = quan;
            state_2.Mode = BindingMode.OneWay;//单向
            state_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(InSignalView.StateProperty, state_2);

            Binding state_3 = new Binding("ch3" + ".SignalState");
            state_3.Source = quan;
            state_3.Mode = BindingMode.OneWay;//单向
            state_3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV3.SetBinding(InSignalView.StateProperty, state_3);

            Binding state_4 = new Binding("ch4" + ".SignalState");
            state_4.Source = quan;
            state_4.Mode = BindingMode.OneWay;//单向
            state_4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV4.SetBinding(InSignalView.StateProperty, state_4);
        }

        /// <summary>
        /// 绑定音量和源信号指示
        /// </summary>
        void Binding_VolData()
        {
            Binding_VolData(MVV_1, 1);
            Binding_VolData(MVV_2, 2);
            Binding_VolData(MVV_3, 3);
            Binding_VolData(MVV_4, 4);
        }
        void Binding_VolData(MainVolView MVV, int CH)
        {
            string CHs = "ch" + CH;
            string CH_Out = "ch_out" + CH;


            // Two-way with a 50 ms Delay: the source is updated only after the slider value has
            // stayed unchanged for 50 ms, which cuts the number of writes while the user drags.
            Binding bind_Volum = new Binding(CHs + ".VolumeInput");
            bind_Volum.Source = quan;
            bind_Volum.Mode = BindingMode.TwoWay;//双向
            bind_Volum.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_Volum.Delay = 50;//设置延时
            MVV.SetBinding(MainVolView.ValueProperty, bind_Volum);

            Binding bind_SourceType = new Binding(CHs + ".SignalType");
            bind_SourceType.Source = quan;
            bind_SourceType.Mode = BindingMode.OneWay;//单向
            bind_SourceType.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV.SetBinding(MainVolView.SignalTypeProperty, bind_SourceType);

            // Each volume view shows CPCR from the output channel with the same number, so MVV_1
            // reads ch_out1.CPCR even though its volume comes from input ch1.
            Binding bind_hot = new Binding(CH_Out + ".CPCR");
            bind_hot.Source = quan;
            bind_hot.Mode = BindingMode.OneWay;//单向
            bind_hot.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV.SetBinding(MainVolView.CPCRProperty, bind_hot);
        }

        //绑定桥接的值
        void Binding_bridge()
        {
            //绑定按键的状态
            Binding bingd = new Binding("bridgeOut");
            // Bridging pairs outputs 1–2 and 3–4. Only MVV_2 and MVV_4 get a Bridge value, taken
            // from outputs 1 and 3 respectively.
            bingd.Source = QuanJu.CH_out1;
            bingd.Mode = BindingMode.OneWay;//单向
            bingd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV_2.SetBinding(MainVolView.BridgeProperty, bingd);

            Binding bingd1 = new Binding("bridgeOut");
            bingd1.Source = QuanJu.CH_out3;
            bingd1.Mode = BindingMode.OneWay;//单向
            bingd1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV_4.SetBinding(MainVolView.BridgeProperty, bingd1);

        }
        //初始化工作页面
        void InitChBridge()
        {
            //如果输出通道大于1
            if (quan.Basic.OutTDNum > 1)
            {
                // This runs only when output 2 exists. The mute is disabled while output 1 is
                // bridged, and Binding_IsEnabled later overwrites this value.
                OSV_2.MuteEnabled = !QuanJu.CH_out1.bridgeOut;
                if (QuanJu.CH_out1.bridgeOut)
                {
                    sp_brigde1.Visibility = Visibility.Visible;
                }
                else
                {
                    sp_brigde1.Visibility = Visibility.Collapsed;
                }

            }
            //如果输出通道大于3
            if (quan.Basic.OutTDNum > 3)
            {
                OSV_4.MuteEnabled = !QuanJu.CH_out3.bridgeOut;
                if (QuanJu.CH_out3.bridgeOut)
                {
                    sp_brigde3.Visibility = Visibility.Visible;
                }
                else
                {
                    sp_brigde3.Visibility = Visibility.Collapsed;
                }
            }

        }


        //绑定通道
        private void CH_bridgeChange(object sender, RoutedEventArgs e)
        {
            // Views collapsed by LoadFLow return early, so a bridge change on a hidden channel
            // leaves its panel and mute untouched.
            MainVolView Vol= sender as MainVolView;
            if (Vol.Visibility == Visibility.Collapsed)
            {
                return;
            }
            bool bridge = Vol.Bridge;
           Visibility visible= bridge? Visibility.Visible : Visibility.Collapsed;

            // The view is matched by its element name. Any other name, such as MVV_1 or MVV_3,
            // changes nothing.
            switch (Vol.Name)
            {
                case "MVV_2":
                    sp_brigde1.Visibility = visible;
                    SetMuteEnabled(OSV_2, bridge);
                    break;
                case "MVV_4":
                    sp_brigde3.Visibility = visible;
                    SetMuteEnabled(OSV_4, bridge);
                    break;
            }
        }

        //桥接时禁用MUTE，否则按权限绑定
        private void SetMuteEnabled(OutSignalView OSV, bool bridge)
        {
            // Setting a local value replaces any one-way binding on MuteEnabled. Because of that,
            // leaving the bridge must create a fresh binding below instead of just setting true.
            if (bridge)
            {
                OSV.MuteEnabled = false;
                return;
            }
            // A new binding is built on each call, so the unbridged mute again follows the
            // out_mute permission and updates when it changes.
            Binding MuteEnabled_bind = new Binding("myRankS.out_mute");
            MuteEnabled_bind.Source = quan;
            MuteEnabled_bind.Mode = BindingMode.OneWay;//单向
            MuteEnabled_bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.MuteEnabledProperty, MuteEnabled_bind);
        }


        /// <summary>
        /// 绑定输入输出通道的自定义名称
        /// </summary>
        void Binding_CustomName()
        {
            // The names are one-way. The rename handlers at the end update them by calling
            // setSourceName and setOutName on the source, not through these bindings.
            Binding bind_name_1 = new Binding("sourceNames.Name1");
            bind_name_1.Source = quan;
            bind_name_1.Mode = BindingMode.OneWay;//单向
            bind_name_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(InSignalView.CustomNameProperty, bind_name_1);

            Binding bind_name_2 = new Binding("sourceNames.Name2");
            bind_name_2.Source = quan;
            bind_name_2.Mode = BindingMode.OneWay;//单向
            bind_name_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(InSignalView.CustomNameProperty, bind_name_2);

            Binding bind_name_3 = new Binding("sourceNames.Name3");
            bind_name_3.Source = quan;
            bind_name_3.Mode = BindingMode.OneWay;//单向
            bind_name_3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV3.SetBinding(InSignalView.CustomNameProperty, bind_name_3);

            Binding bind_name_4 = new Binding("sourceNames.Name4");
            bind_name_4.Source = quan;
            bind_name_4.Mode = BindingMode.OneWay;//单向
            bind_name_4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV4.SetBinding(InSignalView.CustomNameProperty, bind_name_4);


            Binding bind_Out_name_1 = new Binding("outNames.Name1");
            bind_Out_name_1.Source = quan;
            bind_Out_name_1.Mode = BindingMode.OneWay;//单向
            bind_Out_name_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(OutSignalView.CustomNameProperty, bind_Out_name_1);

            Binding bind_Out_name_2 = new Binding("outNames.Name2");
            bind_Out_name_2.Source = quan;
            bind_Out_name_2.Mode = BindingMode.OneWay;//单向
            bind_Out_name_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_2.SetBinding(OutSignalView.CustomNameProperty, bind_Out_name_2);

            Binding bind_Out_name_3 = new Binding("outNames.Name3");
            bind_Out_name_3.Source = quan;
            bind_Out_name_3.Mode = BindingMode.OneWay;//单向
            bind_Out_name_3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_3.SetBinding(OutSignalView.CustomNameProperty, bind_Out_name_3);

            Binding bind_Out_name_4 = new Binding("outNames.Name4");
            bind_Out_name_4.Source = quan;
            bind_Out_name_4.Mode = BindingMode.OneWay;//单向
            bind_Out_name_4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_4.SetBinding(OutSignalView.CustomNameProperty, bind_Out_name_4);

        }

        //绑定只读权限
        void Binding_IsEnabled()
        {
            //绑定MUTE
            Binding MuteEnabled_bind = new Binding("myRankS.out_mute");
            // One Binding object serves both OSV_1 and OSV_3. Outputs 2 and 4 go through
            // SetMuteEnabled instead, because their mute also depends on bridging.
            MuteEnabled_bind.Source = quan;
            MuteEnabled_bind.Mode = BindingMode.OneWay;//单向
            MuteEnabled_bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            OSV_1.SetBinding(OutSignalView.MuteEnabledProperty, MuteEnabled_bind);
            // OSV_2 and OSV_4 use the bridge state of outputs 1 and 3 as it is at load time. Later
            // changes arrive through CH_bridgeChange.
            SetMuteEnabled(OSV_2, QuanJu.CH_out1.bridgeOut);
            OSV_3.SetBinding(OutSignalView.MuteEnabledProperty, MuteEnabled_bind);
            SetMuteEnabled(OSV_4, QuanJu.CH_out3.bridgeOut);


            // All four volume views share the input_Vol permission, including views that LoadFLow
            // has collapsed.
            Binding VolEnabled_bind = new Binding("myRankS.input_Vol");
            VolEnabled_bind.Source = quan;
            VolEnabled_bind.Mode = BindingMode.OneWay;//单向
            VolEnabled_bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;


            MVV_1.SetBinding(MainVolView.VolEnabledProperty, VolEnabled_bind);
            MVV_2.SetBinding(MainVolView.VolEnabledProperty, VolEnabled_bind);
            MVV_3.SetBinding(MainVolView.VolEnabledProperty, VolEnabled_bind);
            MVV_4.SetBinding(MainVolView.VolEnabledProperty, VolEnabled_bind);
        }


        //根据环境，更改源信号标签的文字
        public void setRF_lable()
        {
            // When this check returns false, the label keeps its content from XAML.
            if (!Uesr.IsRF_Software())//如果不是RF软件
            {
                return;
            }
            // A resource reference, unlike a one-time lookup, makes the label follow changes to
            // the "input" resource, such as a language switch.
            la_soureName.SetResourceReference(ContentProperty, "input");
        }
        //输入通道名称改动
        private void ISV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            InSignalView InSig = sender as InSignalView;

            //弹出输入框
            Window_inputText inputText = new Window_inputText();//接受输入弹出框
            // The dialog is prefilled with the current custom name, and its title joins the
            // "Source" resource with the channel's InName. FindResource throws if either resource
            // key is missing.
            string newSourceName = inputText.showTextMessage_null((string)FindResource("Source")+ InSig.InName, (string)FindResource("Enter_a_name"), InSig.CustomName);

            //如果没有输入内容
            if (newSourceName == null || newSourceName == InSig.CustomName)
            {
                // A null result, or a name equal to the current one, ends the handler without
                // sending or saving anything.
                return;
            }

            //查看指哪个通道
            int CH = 0;//要设置的通道
            // Maps the element name to a zero-based channel index. An unmatched name keeps 0 and
            // would rename channel 1.
            switch (InSig.Name)
            {
                case "ISV1":
                    CH = 0;
                    break;
                case "ISV2":
                    CH = 1;
                    break;
                case "ISV3":
                    CH = 2;
                    break;
                case "ISV4":
                    CH = 3;
                    break;
                default:
                    break;
            }

            //超过16个字节就截取
            byte[] sourceNameBytes = Encoding.Default.GetBytes(newSourceName);
            if (sourceNameBytes.Length > 16)
            {
                do
                {
                    // Removes one character per pass until the bytes fit. For example, ten
                    // characters that encode to two bytes each (20 bytes) lose two characters and
                    // end at 16 bytes.
                    newSourceName = newSourceName.Remove(newSourceName.Length - 1);//截取前面16个字节
                    sourceNameBytes = Encoding.Default.GetBytes(newSourceName);
                }
                while (sourceNameBytes.Length > 16);
            }

            // Pads the name with zero bytes to exactly 16, e.g. a 10-byte name plus 6 zeros. The
            // input rename sends no in/out flag, unlike the output rename below.
            UDP.SendStruct(Gongneng.source_name, (byte)CH, UDP_tool.byteMerger(sourceNameBytes, new byte[16 - sourceNameBytes.Length]));//发送修改内容

            //保存按键结果
            quan.sourceNames.setSourceName(CH, newSourceName);
        }
        //更改输出通道名称
        private void OSV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            // Same flow as the input rename, but the title uses the "output" resource with OutName
            // and the result goes to outNames.
            OutSignalView OutSig = sender as OutSignalView;

            //弹出输入框
            Window_inputText inputText = new Window_inputText();//接受输入弹出框
            string newSourceName = inputText.showTextMessage_null((string)FindResource("output") + OutSig.OutName, (string)FindResource("Enter_a_name"), OutSig.CustomName);

            //如果没有输入内容
            if (newSourceName == null || newSourceName == OutSig.CustomName)
            {
                return;
            }

            //查看指哪个通道
            int CH = 0;//要设置的通道
            // Same zero-based mapping for outputs. An unmatched name keeps 0.
            switch (OutSig.Name)
            {
                case "OSV_1":
                    CH = 0;
                    break;
                case "OSV_2":
                    CH = 1;
                    break;
                case "OSV_3":
                    CH = 2;
                    break;
                case "OSV_4":
                    CH = 3;
                    break;
                default:
                    break;
            }

            //超过16个字节就截取
            byte[] sourceNameBytes = Encoding.Default.GetBytes(newSourceName);
            if (sourceNameBytes.Length > 16)
            {
                do
                {
                    // Same trimming as for inputs: drop the last character until the
                    // Encoding.Default bytes are at most 16.
                    newSourceName = newSourceName.Remove(newSourceName.Length - 1);//截取前面16个字节
                    sourceNameBytes = Encoding.Default.GetBytes(newSourceName);
                }
                while (sourceNameBytes.Length > 16);
            }
            //修改内容
            UDP.SendStruct(Gongneng.source_name, (byte)CH, in_out_flag.输出, UDP_tool.byteMerger(sourceNameBytes, new byte[16 - sourceNameBytes.Length]));//发送修改内容
            //保存按键结果
            quan.outNames.setOutName(CH, newSourceName);
            // In this file only the output rename calls this save. The input rename stores its
            // name in quan alone.
            FalseSpeaker.SaveDeviceFNames();//保存输入输出定义的名称
        }
    }
}
