/*
 * Builds, in code at load time, the data bindings of a WPF user control with up to four input
 * views (ISV1–ISV4), volume views (MVV_1–MVV_4) and output views (OutV_1–OutV_4), all fed from one
 * QuanJu instance. On load it first collapses the views beyond the configured input and output
 * counts, then binds values, states, enabled flags and custom names. Most bindings are OneWay,
 * from quan to the views; the VolumeInput and muteOut bindings are TwoWay, so user edits are
 * written back into quan. Clicking a channel name opens a text prompt, and the new name is cut to
 * 16 bytes, zero-padded, sent with UDP.SendStruct and stored in quan. The bridge bindings read the
 * static QuanJu.CH_out1 and QuanJu.CH_out3 rather than the quan instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.Udp;
using 上位机控制程序1.MyControls1;
using System.Text;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.FileTools;
using static 上位机控制程序1.Struct_test;

namespace 上位机控制程序1.MainViews
{
    /// <summary>
    /// 天样功能界面布局view
    /// </summary>
    public partial class Main_Whole_TY : UserControl
    {
        /// <summary>
        /// Created once for each control and used as the Source of every binding in this class
        /// except those in Binding_bridge.
        /// </summary>
        private QuanJu quan = new QuanJu();
        public Main_Whole_TY()
        {
            InitializeComponent();
            // Bindings written without an explicit Source resolve against this same instance.
            this.DataContext = quan;
        }

        /// <summary>
        /// WPF can raise Loaded more than once, for example when the control is re-added to the
        /// visual tree; each time, BindingData runs again and SetBinding replaces the earlier
        /// bindings.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            BindingData();
        }

        void BindingData()
        {
            // Collapsing runs first, but bindings are still set on the collapsed views, so their
            // values stay in sync if they are shown later.
            LoadFLow();
            Binding_VolData();
            Binding_Input();

            setRF_lable();//ttt射频样机信号名称

            Binding_OutData(OutV_1, 1);
            Binding_OutData(OutV_2, 2);
            Binding_OutData(OutV_3, 3);
            Binding_OutData(OutV_4, 4);
            // RMS_max is read once here rather than bound, so a later change to it does not reach
            // the views until BindingData runs again.
            this.OutV_1.setMaxV(quan.ch_out1.RMS_max);
            this.OutV_2.setMaxV(quan.ch_out2.RMS_max);
            this.OutV_3.setMaxV(quan.ch_out3.RMS_max);
            this.OutV_4.setMaxV(quan.ch_out4.RMS_max);
            this.Binding_bridge();

            Binding_IsEnabled();
            Binding_CustomName();
        }
        /// <summary>
        /// ttt射频样机信号名称
        /// </summary>
        public void setRF_lable()
        {
            // Returns early unless Uesr.IsRF_Software() returns true; otherwise the label keeps
            // its existing content.
            if (!Uesr.IsRF_Software()) return;
            // A resource reference rather than a fixed string, so the label follows the "input"
            // resource if that resource is replaced.
            la_soureName.SetResourceReference(ContentProperty, "input");
        }
        void LoadFLow()
        {
            // The checks cascade from 4 down to 2, so each count hides every view above it: with
            // in_num = 2, the "< 4" and "< 3" branches collapse ISV3, ISV4, MVV_3 and MVV_4.
            // Channel 1 is never collapsed, even when a count is 0 or negative.
            int in_num = quan.Basic.InputTDNum;//输入TD数量
            int out_num = quan.Basic.OutTDNum;//输出TD数量
            if (in_num < 4)
            {
                this.ISV4.Visibility= Visibility.Collapsed;
                this.MVV_4.Visibility = Visibility.Collapsed;
            }
            if (in_num < 3)
            {
                this.ISV3.Visibility = Visibility.Collapsed;
                this.MVV_3.Visibility = Visibility.Collapsed;
            }
            if (in_num < 2)
            {
                this.ISV2.Visibility = Visibility.Collapsed;
                this.MVV_2.Visibility = Visibility.Collapsed;
            }
            // Output views are collapsed the same way, but only OutV_ views; the matching MVV_
            // views depend on in_num alone.
            if (out_num < 4)
            {
                this.OutV_4.Visibility = Visibility.Collapsed;
            }
            if (out_num < 3)
            {
                this.OutV_3.Visibility = Visibility.Collapsed;
            }
            if (out_num < 2)
            {
                this.OutV_2.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 绑定输入信号绑定
        /// </summary>
        void Binding_Input()
        {
            // Each input view shows the SignalValue of its channel, and the display updates when
            // quan's chN object raises a change notification.
            var bindingVal= new Binding("ch1.SignalValue") { Source = quan };
            bindingVal.Mode= BindingMode.OneWay;
            bindingVal.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV1.SetBinding(InSignal_TY.VProperty, bindingVal);
            var bindingVal1 = new Binding("ch2.SignalValue") { Source = quan };
            bindingVal1.Mode = BindingMode.OneWay;
            bindingVal1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV2.SetBinding(InSignal_TY.VProperty, bindingVal1);
            var bindingVal2 = new Binding("ch3.SignalValue") { Source = quan };
            bindingVal2.Mode = BindingMode.OneWay;
            bindingVal2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV3.SetBinding(InSignal_TY.VProperty, bindingVal2);

            var bindingVal3 = new Binding("ch4.SignalValue") { Source = quan };
            bindingVal3.Mode = BindingMode.OneWay;
            bindingVal3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV4.SetBinding(InSignal_TY.VProperty, bindingVal3);

            // SignalState drives the state display of each input view, with the same channel
            // mapping as the values above.
            var bSt = new Binding("ch1.SignalState") { Source = quan };
            bSt.Mode = BindingMode.OneWay;
            bSt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV1.SetBinding(InSignal_TY.StateProperty, bSt);
            
            
            var bSt1 = new Binding("ch2.SignalState") { Source = quan };
            bSt1.Mode = BindingMode.OneWay;
            bSt1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV2.SetBinding(InSignal_TY.StateProperty, bSt1);
            
            
            var bSt2 = new Binding("ch3.SignalState") { Source = quan };
            bSt2.Mode = BindingMode.OneWay;
            bSt2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV3.SetBinding(InSignal_TY.StateProperty, bSt2);
            
            var bSt3 = new Binding("ch4.SignalState") { Source = quan };
            bSt3.Mode = BindingMode.OneWay;
            bSt3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV4.SetBinding(InSignal_TY.StateProperty, bSt3);
            
            
        }
        /// <summary>
        /// 绑定输出的数据
        /// </summary>
        /// <param name="OutV"></param>
        /// <param name="CH"></param>
        void Binding_OutData(OutSignalView_TY OutV, int CH)
        {
            // Paths are built from the channel number: CH = 3 gives "ch3.VolumeInput" and
            // "ch_out3.CPCR".
            string ch = "ch" + CH;
            string ch_o = "ch_out" + CH;
            // Binds to the input channel's VolumeInput, the same path Binding_VolData gives MVV_N,
            // so the output view and the volume view edit one shared value.
            var b_v = new Binding(ch + ".VolumeInput") { Source = quan };
            b_v.Mode = BindingMode.TwoWay;
            b_v.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // With Delay = 50, the source is written only after the view has stopped changing for
            // 50 ms, so a drag produces a few writes instead of one per step.
            b_v.Delay = 50;
            OutV.SetBinding(OutSignalView_TY.ValueProperty, b_v);
            //out
            var b_CPCR= new Binding(ch_o + ".CPCR") { Source = quan };
            b_CPCR.Mode = BindingMode.OneWay;
            b_CPCR.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_TY.CPCRProperty, b_CPCR);
            var b_CHV= new Binding(ch_o + ".CHV") { Source = quan };
            b_CHV.Mode = BindingMode.OneWay;
            b_CHV.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_TY.VProperty, b_CHV);
            var b_CHA = new Binding(ch_o + ".CHA") { Source = quan };
            b_CHA.Mode = BindingMode.OneWay;
            b_CHA.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_TY.AProperty, b_CHA);
            var b_CHT = new Binding(ch_o + ".CHT") { Source = quan };
            b_CHT.Mode = BindingMode.OneWay;
            b_CHT.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_TY.TProperty, b_CHT);
            
            // The output's Clip value drives the view's StateProperty.
            var b_Clip = new Binding(ch_o + ".Clip") { Source = quan };
            b_Clip.Mode = BindingMode.OneWay;
            b_Clip.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_TY.StateProperty, b_Clip);
            
            // TwoWay, so toggling mute in the view writes muteOut on ch_outN, and changes from
            // quan show in the view.
            var b_mute= new Binding(ch_o + ".muteOut") { Source = quan };
            b_mute.Mode = BindingMode.TwoWay;
            b_mute.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_TY.isMuteProperty, b_mute);
        }
        /// <summary>
        /// 绑定桥接状态信号
        /// </summary>
        void Binding_bridge()
        {
            // OutV_2 shows the bridge state of output 1, and OutV_4 that of output 3; OutV_1 and
            // OutV_3 get no bridge binding.
            var b_CH2 = new Binding("bridgeOut") { Source = QuanJu.CH_out1 };
            b_CH2.Mode = BindingMode.OneWay;
            b_CH2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.OutV_2.SetBinding(OutSignalView_TY.BridgeProperty, b_CH2);
            var b_CH4= new Binding("bridgeOut") { Source = QuanJu.CH_out3 };
            b_CH4.Mode = BindingMode.OneWay;
            b_CH4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.OutV_4.SetBinding(OutSignalView_TY.BridgeProperty, b_CH4);
        }
        /// <summary>
        /// 绑定输入端可用性
        /// </summary>
        void Binding_IsEnabled()
        {
            // A single Binding object is applied to all four views; each SetBinding creates its
            // own expression, so sharing is allowed, but WPF seals the Binding after first use and
            // it cannot be edited afterwards.
            var bind = new Binding("myRankS.out_mute") { Source = quan };
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.OutV_1.SetBinding(OutSignalView_TY.MuteEnabledProperty, bind);
            this.OutV_2.SetBinding(OutSignalView_TY.MuteEnabledProperty, bind);
            this.OutV_3.SetBinding(OutSignalView_TY.MuteEnabledProperty, bind);
            this.OutV_4.SetBinding(OutSignalView_TY.MuteEnabledProperty, bind);
            // Same pattern for the volume-enabled flag, taken from myRankS.input_Vol.
            var bindV = new Binding("myRankS.input_Vol") { Source = quan };
            bindV.Mode = BindingMode.OneWay;
            bindV.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.OutV_1.SetBinding(OutSignalView_TY.VolEnabledProperty, bindV);
            this.OutV_2.SetBinding(OutSignalView_TY.VolEnabledProperty, bindV);
            this.OutV_3.SetBinding(OutSignalView_TY.VolEnabledProperty, bindV);
            this.OutV_4.SetBinding(OutSignalView_TY.VolEnabledProperty, bindV);
        }
        /// <summary>
        /// 绑定信号通道自定义名称
        /// </summary>
        void Binding_CustomName()
        {
            // Input custom names come from sourceNames.Name1–Name4, updated locally by
            // ISV_CustomNameMouseLeftDown through setSourceName.
            var bS1 = new Binding("sourceNames.Name1") { Source = quan };
            bS1.Mode = BindingMode.OneWay;
            bS1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV1.SetBinding(InSignal_TY.CustomNameProperty, bS1);

            var bS2 = new Binding("sourceNames.Name2") { Source = quan };
            bS2.Mode = BindingMode.OneWay;
            bS2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV2.SetBinding(InSignal_TY.CustomNameProperty, bS2);

            var bS3 = new Binding("sourceNames.Name3") { Source = quan };
            bS3.Mode = BindingMode.OneWay;
            bS3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV3.SetBinding(InSignal_TY.CustomNameProperty, bS3);

            var bS4 = new Binding("sourceNames.Name4") { Source = quan };
            bS4.Mode = BindingMode.OneWay;
            bS4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV4.SetBinding(InSignal_TY.CustomNameProperty, bS4);
            // out
            var bO1 = new Binding("outNames.Name1") { Source = quan };
            bO1.Mode = BindingMode.OneWay;
            bO1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.OutV_1.SetBinding(OutSignalView_TY.CustomNameProperty, bO1);

            var bO2 = new Binding("outNames.Name2") { Source = quan };
            bO2.Mode = BindingMode.OneWay;
            bO2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.OutV_2.SetBinding(OutSignalView_TY.CustomNameProperty, bO2);

            var bO3 = new Binding("outNames.Name3") { Source = quan };
            bO3.Mode = BindingMode.OneWay;
            bO3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.OutV_3.SetBinding(OutSignalView_TY.CustomNameProperty, bO3);

            var bO4 = new Binding("outNames.Name4") { Source = quan };
            bO4.Mode = BindingMode.OneWay;
            bO4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.OutV_4.SetBinding(OutSignalView_TY.CustomNameProperty, bO4);
        }
        /// <summary>
        /// 绑定音量控制
        /// </summary>
        void Binding_VolData()
        {
            // Binds one MainVolTY for each input channel, 1 to 4, whether or not LoadFLow
            // collapsed it.
            Binding_VolData(MVV_1, 1);
            Binding_VolData(MVV_2, 2);
            Binding_VolData(MVV_3, 3);
            Binding_VolData(MVV_4, 4);
        }
        void Binding_VolData(MainVolTY MVV,int CH)
        {
            string ch = "ch" + CH;
            string ch_o = "ch_out" + CH;
            // TwoWay with a 50 ms delay, matching the output view's binding to the same
            // VolumeInput path.
            var b_v = new Binding( ch + ".VolumeInput") { Source = quan };
            b_v.Mode= BindingMode.TwoWay;
            b_v.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_v.Delay = 50;
            MVV.SetBinding(MainVolTY.ValueProperty, b_v);
            var b_type = new Binding( ch + ".SignalType") { Source = quan };
            b_type.Mode = BindingMode.OneWay;
            b_type.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV.SetBinding(MainVolTY.SignalTypeProperty, b_type);

            // Each volume view also shows the CPCR of the output with the same number.
            var b_cpcr = new Binding(ch_o + ".CPCR") { Source = quan };
            b_cpcr.Mode = BindingMode.OneWay;
            b_cpcr.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV.SetBinding(MainVolTY.CPCRProperty, b_cpcr);
        }
        #region 上传自定义信号通道名称
        /// <summary>
        /// Prompts for a new input name; cancelling (null) or entering the current name returns
        /// without sending anything.
        /// </summary>
        private void ISV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            // Assumes the event is raised by an InSignal_TY; the element Name then selects the
            // channel index.
            InSignal_TY ISView = sender as InSignal_TY;
            Window_inputText win = new Window_inputText();
            string s = win.showTextMessage_null(FindResource("Source") + ISView.InName, FindResource("Enter_a_name").ToString(), ISView.CustomName);
            if (s == null || s == ISView.CustomName) return;//由于不小心出发进入配置用户界面,修改之前一样的情况下不上传
            int inChanel = 0;
            // ISV1–ISV4 map to 0–3; any other Name leaves inChanel at 0.
            switch (ISView.Name)
            {
                case "ISV1":
                    inChanel = 0;
                    break;
                case "ISV2":
                    inChanel = 1;
                    break;
                case "ISV3":
                    inChanel = 2;
                    break;
                case "ISV4":
                    inChanel = 3;
                    break;
                default:
                    break;
            }
            // The limit is 16 bytes in Encoding.Default, not 16 characters. Characters are removed
            // from the end one at a time until the bytes fit: ten characters of 2 bytes each (20
            // bytes) lose two and end at 16 bytes.
            var bo = Encoding.Default.GetBytes(s);
            if(bo.Length > 16)
            {
                do
                {
                    s=s.Remove(s.Length - 1);
                    bo = Encoding.Default.GetBytes(s);
                }
                while (bo.Length > 16);
            }
            // new byte[16 - bo.Length] is zero-filled and sized so that it and bo total 16 bytes:
            // a 5-byte name gets 11 zero bytes, and an empty name becomes 16 zero bytes.
            UDP.SendStruct(Gongneng.自定义通道命名, (byte)inChanel, UDP_tool.byteMerger(bo, new byte[16- bo.Length]));
            // Stores the trimmed string after sending, so the bound label shows the name as it was
            // sent.
            quan.sourceNames.setSourceName(inChanel, s);
        }

        /// <summary>
        /// Output version of the handler: it passes in_out_flag.GUIOut to SendStruct and calls
        /// FalseSpeaker.SaveDeviceFNames, and the input handler does neither.
        /// </summary>
        private void CHV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            OutSignalView_TY ISView = sender as OutSignalView_TY;
            Window_inputText win = new Window_inputText();
            string s = win.showTextMessage_null( FindResource("output") + ISView.OutName, FindResource("Enter_a_name").ToString(), ISView.CustomName);
            if (s == null || s == ISView.CustomName) return;//由于不小心出发进入配置用户界面,修改之前一样的情况下不上传
            int inChanel = 0;
            // OutV_1–OutV_4 map to 0–3; any other Name leaves inChanel at 0.
            switch (ISView.Name)
            {
                case "OutV_1":
                    inChanel = 0;
                    break;
                case "OutV_2":
                    inChanel = 1;
                    break;
                case "OutV_3":
                    inChanel = 2;
                    break;
                case "OutV_4":
                    inChanel = 3;
                    break;
                default:
                    break;
            }
            // Same 16-byte trimming as for input names.
            var bo = Encoding.Default.GetBytes(s);
            if (bo.Length > 16)
            {
                do
                {
                    s = s.Remove(s.Length - 1);
                    bo = Encoding.Default.GetBytes(s);
                }
                while (bo.Length > 16);
            }
            UDP.SendStruct( Gongneng.自定义通道命名,(byte)inChanel, in_out_flag.GUIOut, UDP_tool.byteMerger(bo, new byte[16 - bo.Length]));
            quan.outNames.setOutName(inChanel, s);
            // Called after outNames has been updated with the trimmed name.
            FalseSpeaker.SaveDeviceFNames();
        }
        #endregion
        /// <summary>
        /// 矩阵桥接状态改变调用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CH_bridgeChange(object sender, RoutedEventArgs e)
        {
            // Assumes the sender is a MainVolView, whose Name picks the output view to update.
            var view = sender as MainVolView;
            // Collapsed views are skipped, so bridge changes on channels hidden by LoadFLow do
            // nothing.
            if (view.Visibility == Visibility.Collapsed) return;//不可见的信道
            bool isb = view.Bridge;
            // Only MVV_2 and MVV_4 react: while Bridge is true, mute on OutV_2 or OutV_4 is
            // disabled, and it is enabled again when Bridge becomes false.
            switch (view.Name)
            {
                case "MVV_2":
                    this.OutV_2.MuteEnabled = !isb;
                    break;
                case "MVV_4":
                    this.OutV_4.MuteEnabled = !isb;
                    break;
                default:
                    break;
            }
        }
    }
}
