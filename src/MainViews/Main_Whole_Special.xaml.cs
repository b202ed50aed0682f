/*
 * Wires four input views (ISV1–ISV4), four volume views (MVV_1–MVV_4) and four output views
 * (OSV_1–OSV_4) to one shared quan object through bindings built in code when the control loads.
 * Loaded creates the bindings first, hides views above the channel counts in quan.Basic, sets up
 * bridge panels and mute state from QuanJu.CH_out1 and CH_out3 bridgeOut, then applies the myRankS
 * permission bindings. Bridge changes from MVV_2 or MVV_4 show or hide a bridge panel and turn
 * mute on or off for OSV_2 or OSV_4. Clicking a custom name opens a prompt, cuts the name to 16
 * bytes, sends it over UDP and stores it in quan.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.Udp;
using 上位机控制程序1.MyTool;

namespace 上位机控制程序1.MainViews
{
    public partial class Main_Whole_Special : UserControl
    {
        /// <summary>
        /// The single instance used as DataContext and as the Source of every binding here, except
        /// the two bridge bindings, which read the static QuanJu.CH_out1 and CH_out3 objects.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// Read once when the control is created; each volume view uses it as its fixed minimum,
        /// and the two bridge gain labels show it plus 6.
        /// </summary>
        double minGain = SoftwareTool.getMinGain();

        public Main_Whole_Special()
        {
            InitializeComponent();
            // Set before Loaded runs, so XAML bindings without an explicit Source already resolve
            // against quan.
            this.DataContext = quan;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Order matters: InitChBridge sets OSV_2 and OSV_4 mute state directly, and
            // Binding_IsEnabled runs after it and applies the final mute binding for those two
            // views.
            Binding_OutData();
            Binding_VolData();
            Binding_Input();
            Binding_bridge();
            LoadFLow();
            InitChBridge();
            Binding_CustomName();
            Binding_IsEnabled();


            // Runs last so the label change is applied after all bindings exist.
            setRF_lable();
            


        }
        /// <summary>
        /// Hides channels above the configured counts. The checks cascade, so ch_in = 2 hides ISV3,
        /// ISV4, MVV_3 and MVV_4, and ch_in of 0 or 1 leaves only channel 1. A count of 4 or more
        /// hides nothing, and channel 1 views are never hidden here.
        /// </summary>
        private void LoadFLow()
        {
            int ch_in = quan.Basic.InputTDNum;
            int ch_out = quan.Basic.OutTDNum;
            if (ch_in < 4)
            {
                ISV4.Visibility = Visibility.Collapsed;
                MVV_4.Visibility = Visibility.Collapsed;
            }
            if (ch_in < 3)
            {

                ISV3.Visibility = Visibility.Collapsed;
                MVV_3.Visibility = Visibility.Collapsed;
            }
            if (ch_in < 2)
            {

                ISV2.Visibility = Visibility.Collapsed;
                MVV_2.Visibility = Visibility.Collapsed;
            }

            // Outputs follow the same cascade, e.g. ch_out = 3 hides only OSV_4.
            if (ch_out < 4)
            {
                OSV_4.Visibility = Visibility.Collapsed;
            }
            if (ch_out < 3)
            {
                OSV_3.Visibility = Visibility.Collapsed;
            }
            if (ch_out < 2)
            {
                OSV_2.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// All four output views are bound even when LoadFLow later hides some of them, because
        /// hiding only changes Visibility.
        /// </summary>
        private void Binding_OutData()
        {
            Binding_OutData(OSV_1, 1);
            Binding_OutData(OSV_2, 2);
            Binding_OutData(OSV_3, 3);
            Binding_OutData(OSV_4, 4);

            // The maximum is passed once through a method call, not through a binding, so it
            // reflects RMS_max as it is when the control loads.
            OSV_1.setMaxV(quan.ch_out1.RMS_max);
            OSV_2.setMaxV(quan.ch_out2.RMS_max);
            OSV_3.setMaxV(quan.ch_out3.RMS_max);
            OSV_4.setMaxV(quan.ch_out4.RMS_max);

        }
        /// <summary>
        /// Builds binding paths from the channel number, e.g. CH = 3 gives "ch_out3.CHV". Paths are
        /// resolved at runtime, so a misspelled property produces no compile error and the view
        /// simply gets no value. The four readouts are OneWay from quan to the view.
        /// </summary>
        private void Binding_OutData(OutSignalView OSV,int CH)
        {
            string ch_out = "ch_out" + CH;
            //v
            Binding binding = new Binding();
            binding.Source = quan;
            string strBinding_V = ch_out + ".CHV";
            binding.Path = new PropertyPath(strBinding_V);
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.VProperty, binding);
            //RMS
            Binding binding2 = new Binding();
            binding2.Source = quan;
            string strBinding_A = ch_out + ".CHA";
            binding2.Path = new PropertyPath(strBinding_A);
            binding2.Mode = BindingMode.OneWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.AProperty, binding2);
            //Temperature
            Binding binding3 = new Binding();
            binding3.Source = quan;
            string strBinding_T = ch_out + ".CHT";
            binding3.Path = new PropertyPath(strBinding_T);
            binding3.Mode = BindingMode.OneWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.TProperty, binding3);
            //Clip
            Binding binding4 = new Binding();
            binding4.Source = quan;
            string strBinding_C = ch_out + ".Clip";
            binding4.Path = new PropertyPath(strBinding_C);
            binding4.Mode = BindingMode.OneWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.StateProperty, binding4);
            //输出静音
            Binding binding5 = new Binding();
            binding5.Source = quan;
            string strBinding_M = ch_out + ".muteOut";
            binding5.Path = new PropertyPath(strBinding_M);
            // TwoWay, so toggling mute in the view writes back to ch_outN.muteOut; it is the only
            // output binding here that changes the data.
            binding5.Mode = BindingMode.TwoWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; 
            OSV.SetBinding(OutSignalView.isMuteProperty, binding5); 
        }
        //输入
        private void Binding_Input()
        {
            Binding binding = new Binding();
            binding.Source = quan;
            string strBinding_ch1_v = "ch1.SignalValue";
            binding.Path = new PropertyPath(strBinding_ch1_v);
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(InSignalView.VProperty, binding);

            Binding binding2 = new Binding();
            binding2.Source = quan;
            string strBinding_ch2_v = "ch2.SignalValue";
            binding2.Path = new PropertyPath(strBinding_ch2_v);
            binding2.Mode = BindingMode.OneWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(InSignalView.VProperty, binding2);

            Binding binding3 = new Binding();
            binding3.Source = quan;
            string strBinding_ch3_v = "ch3.SignalValue";
            binding3.Path = new PropertyPath(strBinding_ch3_v);
            binding3.Mode = BindingMode.OneWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV3.SetBinding(InSignalView.VProperty, binding3);

            Binding binding4 = new Binding();
            binding4.Source = quan;
            string strBinding_ch4_v = "ch4.SignalValue";
            binding4.Path = new PropertyPath(strBinding_ch4_v);
            binding4.Mode = BindingMode.OneWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV4.SetBinding(InSignalView.VProperty, binding4);

            //input state
            Binding binding5 = new Binding();
            binding5.Source = quan;
            string strBinding_ch1_state = "ch1.SignalState";
            binding5.Path = new PropertyPath(strBinding_ch1_state);
            binding5.Mode = BindingMode.OneWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(InSignalView.StateProperty, binding5);

            Binding binding6 = new Binding();
            binding6.Source = quan;
            string strBinding_ch2_state = "ch2.SignalState";
            binding6.Path = new PropertyPath(strBinding_ch2_state);
            binding6.Mode = BindingMode.OneWay;
            binding6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(InSignalView.StateProperty, binding6);

            Binding binding7 = new Binding();
            binding7.Source = quan;
            string strBinding_ch3_state = "ch3.SignalState";
            binding7.Path = new PropertyPath(strBinding_ch3_state);
            binding7.Mode = BindingMode.OneWay;
            binding7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV3.SetBinding(InSignalView.StateProperty, binding7);

            Binding binding8 = new Binding();
            binding8.Source = quan;
            string strBinding_ch4_state = "ch4.SignalState";
            binding8.Path = new PropertyPath(strBinding_ch4_state);
            binding8.Mode = BindingMode.OneWay;
            binding8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV4.SetBinding(InSignalView.StateProperty, binding8);
        }

        /// <summary>
        /// Channel numbers pair each volume view with the input and output of the same index.
        /// </summary>
        private void Binding_VolData()
        {
            Binding_VolData(MVV_1,1);
            Binding_VolData(MVV_2,2);
            Binding_VolData(MVV_3,3);
            Binding_VolData(MVV_4,4);
        }
        /// <summary>
        /// For CH = 2 this binds "ch2.VolumeInput" and "ch2.SignalType" from the input side and
        /// "ch_out2.CPCR" from the output side, so each volume view mixes data from input N and
        /// output N.
        /// </summary>
        private void Binding_VolData(MainVolView MVV,int CH)
        {
            // The fixed minimum is set before the value binding is attached.
            MVV.setFixedMinGain(minGain);
            string ch_in = "ch" + CH;
            string ch_out = "ch_out" + CH;
            //Vol_Ch_in
            Binding binding = new Binding();
            binding.Source = quan;
            string strBinding_in_v = ch_in + ".VolumeInput";
            binding.Path = new PropertyPath(strBinding_in_v);
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // With Delay = 50, a quick series of changes in the view, such as a drag, reaches
            // VolumeInput only once no new change has come for 50 ms, so the source does not get
            // every intermediate value.
            binding.Delay = 50;
            MVV.SetBinding(MainVolView.ValueProperty, binding);
            //Sigalyype
            Binding binding2 = new Binding();
            binding2.Source = quan;
            string strBinding_in_state = ch_in + ".SignalType";
            binding2.Path = new PropertyPath(strBinding_in_state);
            binding2.Mode = BindingMode.OneWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV.SetBinding(MainVolView.SignalTypeProperty, binding2);
            //outdata
            Binding binding3 = new Binding();
            binding3.Source = quan;
            string strBinding_out = ch_out + ".CPCR";
            binding3.Path = new PropertyPath(strBinding_out);
            binding3.Mode = BindingMode.OneWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV.SetBinding(MainVolView.CPCRProperty, binding3);
        }

        /// <summary>
        /// The bridge gain labels show minGain + 6; if minGain were -60 both would read -54.
        /// Outputs are bridged in pairs: MVV_2 follows CH_out1.bridgeOut (pair 1–2) and MVV_4
        /// follows CH_out3.bridgeOut (pair 3–4).
        /// </summary>
        private void Binding_bridge()
        {
            //TrackBar
            la_brigde1gain.Content = minGain + 6;
            la_brigde3gain.Content = minGain + 6;

            //bridge
            Binding binding2 = new Binding();
            // Source is the static channel object, not quan, so the path is only "bridgeOut".
            binding2.Source = QuanJu.CH_out1;
            string strBinding2 = "bridgeOut";
            binding2.Path = new PropertyPath(strBinding2);
            binding2.Mode = BindingMode.OneWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV_2.SetBinding(MainVolView.BridgeProperty, binding2);

            Binding binding3 = new Binding();
            binding3.Source = QuanJu.CH_out3;
            string strBinding3 = "bridgeOut";
            binding3.Path = new PropertyPath(strBinding3);
            binding3.Mode = BindingMode.OneWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV_4.SetBinding(MainVolView.BridgeProperty, binding3);

            
        }

        /// <summary>
        /// Sets the starting bridge state from the output count: with 1 output or fewer nothing
        /// changes, 2 or 3 outputs set up only pair 1–2, and 4 or more set up both pairs. Where a
        /// pair is skipped, its panel keeps the visibility set in XAML.
        /// </summary>
        private void InitChBridge()
        {
            int out_num = quan.Basic.OutTDNum;

            if (out_num > 1)
            {

                // Mute on the second output of a bridged pair is disabled; Binding_IsEnabled later
                // applies the same rule through SetMuteEnabled.
                OSV_2.MuteEnabled = QuanJu.CH_out1.bridgeOut ? false : true;

                if (QuanJu.CH_out1.bridgeOut)
                {
                    sp_brigde1.Visibility = Visibility.Visible;
                }
                else
                {
                    sp_brigde1.Visibility = Visibility.Collapsed;
                }
            }
            if (out_num > 3)
            {

                OSV_4.MuteEnabled = QuanJu.CH_out3.bridgeOut ? false : true;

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

        /// <summary>
        /// 桥接控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CH_bridgeChange(object sender, RoutedEventArgs e)
        {
            
            // The sender is expected to be a volume view; only its Bridge value and Name are used.
            MainVolView MVV_selected = (sender as MainVolView);
            // Ignores views that LoadFLow collapsed, so a hidden channel cannot show a bridge
            // panel or change mute state.
            if (MVV_selected.Visibility==Visibility.Collapsed)
            {
                return;
            }
            bool bl = MVV_selected.Bridge;

            Visibility Vis = bl ? Visibility.Visible : Visibility.Collapsed ;
            // Only MVV_2 and MVV_4 carry a bridge binding; any other name matches no case and
            // nothing changes.
            switch (MVV_selected.Name)
            {

                case "MVV_2":
                    sp_brigde1.Visibility = Vis;
                    // Calling SetMuteEnabled instead of setting MuteEnabled directly means
                    // unbridging restores the permission binding rather than leaving mute enabled
                    // for everyone.
                    SetMuteEnabled(OSV_2, bl);
                    break;
                case "MVV_4":
                    sp_brigde3.Visibility = Vis;
                    SetMuteEnabled(OSV_4, bl);
                    break;
            }
            

        }

        /// <summary>
        /// OneWay name bindings: ISVn shows sourceNames.NameN and OSV_n shows outNames.NameN. The
        /// click handlers below update these objects, which refreshes the labels.
        /// </summary>
        private void Binding_CustomName()
        {
            //input
            Binding binding = new Binding();
            binding.Source = quan;
            string strBinding_in_1 = "sourceNames.Name1";
            binding.Path = new PropertyPath(strBinding_in_1);
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(InSignalView.CustomNameProperty, binding);

            Binding binding2 = new Binding();
            binding2.Source = quan;
            string strBinding_in_2 = "sourceNames.Name2";
            binding2.Path = new PropertyPath(strBinding_in_2);
            binding2.Mode = BindingMode.OneWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(InSignalView.CustomNameProperty, binding2);

            Binding binding3 = new Binding();
            binding3.Source = quan;
            string strBinding_in_3 = "sourceNames.Name3";
            binding3.Path = new PropertyPath(strBinding_in_3);
            binding3.Mode = BindingMode.OneWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV3.SetBinding(InSignalView.CustomNameProperty, binding3);

            Binding binding4 = new Binding();
            binding4.Source = quan;
            string strBinding_in_4 = "sourceNames.Name4";
            binding4.Path = new PropertyPath(strBinding_in_4);
            binding4.Mode = BindingMode.OneWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV4.SetBinding(InSignalView.CustomNameProperty, binding4);

            //output
            Binding binding5 = new Binding();
            binding5.Source = quan;
            string strBinding_out_1 = "outNames.Name1";
            binding5.Path = new PropertyPath(strBinding_out_1);
            binding5.Mode = BindingMode.OneWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(OutSignalView.CustomNameProperty, binding5);

            Binding binding6 = new Binding();
            binding6.Source = quan;
            string strBinding_out_2 = "outNames.Name2";
            binding6.Path = new PropertyPath(strBinding_out_2);
            binding6.Mode = BindingMode.OneWay;
            binding6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_2.SetBinding(OutSignalView.CustomNameProperty, binding6);

            Binding binding7 = new Binding();
            binding7.Source = quan;
            string strBinding_out_3 = "outNames.Name3";
            binding7.Path = new PropertyPath(strBinding_out_3);
            binding7.Mode = BindingMode.OneWay;
            binding7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_3.SetBinding(OutSignalView.CustomNameProperty, binding7);

            Binding binding8 = new Binding();
            binding8.Source = quan;
            string strBinding_out_4 = "outNames.Name4";
            binding8.Path = new PropertyPath(strBinding_out_4);
            binding8.Mode = BindingMode.OneWay;
            binding8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_4.SetBinding(OutSignalView.CustomNameProperty, binding8);


        }
        //桥接时禁用MUTE，否则按权限绑定
        private void SetMuteEnabled(OutSignalView OSV, bool bridge)
        {
            // When bridged the value is fixed at false. Otherwise a new OneWay binding to
            // myRankS.out_mute is attached, so mute again depends on the user's permission.
            if (bridge)
            {
                OSV.MuteEnabled = false;
                return;
            }
            Binding binding = new Binding("myRankS.out_mute");
            binding.Source = quan;
            binding.Mode = BindingMode.OneWay;
            OSV.SetBinding(OutSignalView.MuteEnabledProperty, binding);
        }
        //优先级控制
        private void Binding_IsEnabled()
        {
            // One Binding object is applied to both OSV_1 and OSV_3; OSV_2 and OSV_4 go through
            // SetMuteEnabled with the bridge state of their pair as it is at load.
            Binding binding = new Binding();
            binding.Source = quan;
            string strBinding_mute = "myRankS.out_mute";
            binding.Path = new PropertyPath(strBinding_mute);
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(OutSignalView.MuteEnabledProperty, binding);
            SetMuteEnabled(OSV_2, QuanJu.CH_out1.bridgeOut);
            OSV_3.SetBinding(OutSignalView.MuteEnabledProperty, binding);
            SetMuteEnabled(OSV_4, QuanJu.CH_out3.bridgeOut);


            Binding binding2 = new Binding();
            binding2.Source = quan;
            string strBinding_vol = "myRankS.input_Vol";
            binding2.Path = new PropertyPath(strBinding_vol);
            binding2.Mode = BindingMode.OneWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The input_Vol permission flag enables or disables all four volume views together,
            // whatever their bridge state.
            MVV_1.SetBinding(MainVolView.VolEnabledProperty, binding2);
            MVV_2.SetBinding(MainVolView.VolEnabledProperty, binding2);
            MVV_3.SetBinding(MainVolView.VolEnabledProperty, binding2);
            MVV_4.SetBinding(MainVolView.VolEnabledProperty, binding2);
        }
        public void setRF_lable()
        {
            // Only when Uesr.IsRF_Software() is true does the label switch to the "input"
            // resource; as a resource reference it follows later changes to that resource.
            if (!Uesr.IsRF_Software()) return;
            la_soureName.SetResourceReference(ContentControl.ContentProperty, "input");  
        }
        /// <summary>
        /// Renames an input channel. Nothing is sent unless the prompt returns a non-null name that
        /// differs from the current one.
        /// </summary>
        private void ISV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            InSignalView ISV_selected = sender as InSignalView;
            MyWindows.Window_inputText wit = new MyWindows.Window_inputText();
            // The prompt title joins the "Source" resource with the view's InName, and the current
            // custom name is the starting text.
            string strCusName = wit.showTextMessage_null((string)FindResource("Source") + ISV_selected.InName, (string)FindResource("Enter_a_name"), ISV_selected.CustomName);
            if (strCusName == null) return;
            if (strCusName == ISV_selected.CustomName) return;
            int ch = 0;
            // Maps the view name to a zero-based channel index; an unmatched name leaves the index
            // at 0.
            switch (ISV_selected.Name)
            {
                case "ISV1":
                    ch = 0;
                    break;
                case "ISV2":
                    ch = 1;
                    break;
                case "ISV3":
                    ch = 2;
                    break;
                case "ISV4":
                    ch = 3;
                    break;
            }
            // The limit is in bytes of Encoding.Default, not in characters, so characters that
            // encode to several bytes use up the limit faster.
            byte[] byt = Encoding.Default.GetBytes(strCusName);
            if (byt.Length >16)
            {
                // Removes the last character until the bytes fit, e.g. ten characters of 2 bytes
                // each (20 bytes) lose two characters and end at 16 bytes. The shortened string is
                // the one stored below, so the label matches what was sent.
                do
                {
                    strCusName = strCusName.Remove(strCusName.Length - 1);
                    byt = Encoding.Default.GetBytes(strCusName);
                } while (byt.Length > 16);
            }
            // The payload is always 16 bytes: the name bytes followed by 16 - length zero bytes,
            // e.g. 12 name bytes plus 4 zeros; a 16-byte name adds an empty array.
            UDP.SendStruct(Struct_test.Gongneng.名字, (byte)ch, UDP_tool.byteMerger(byt, new byte[16 - byt.Length]));
            // Updating quan after sending refreshes ISVn through its CustomName binding.
            quan.sourceNames.setSourceName(ch, strCusName);
        }
        /// <summary>
        /// Same flow as the input rename, with the output resource in the title and the output name
        /// store.
        /// </summary>
        private void OSV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            OutSignalView OSV_selected = sender as OutSignalView;
            MyWindows.Window_inputText wit = new MyWindows.Window_inputText();
            string strCusName = wit.showTextMessage_null((string)FindResource("output") + OSV_selected.OutName, (string)FindResource("Enter_a_name"), OSV_selected.CustomName);
            if (strCusName == null) return;
            if (strCusName == OSV_selected.CustomName) return;
            int ch = 0;
            switch (OSV_selected.Name)
            {
                case "OSV_1":
                    ch = 0;
                    break;
                case "OSV_2":
                    ch = 1;
                    break;
                case "OSV_3":
                    ch = 2;
                    break;
                case "OSV_4":
                    ch = 3;
                    break;
            }
            byte[] byt = Encoding.Default.GetBytes(strCusName);
            if (byt.Length > 16)
            {
                do
                {
                    strCusName = strCusName.Remove(strCusName.Length - 1);
                    byt = Encoding.Default.GetBytes(strCusName);
                } while (byt.Length > 16);
            }
            // Unlike the input call, this passes the in_out_flag.输出 argument to the send call as
            // well.
            UDP.SendStruct(Struct_test.Gongneng.名字, (byte)ch, Struct_test.in_out_flag.输出, UDP_tool.byteMerger(byt, new byte[16 - byt.Length]));
            quan.outNames.setOutName(ch, strCusName);
            // Only output names are saved here through FileTools.FalseSpeaker.SaveDeviceFNames;
            // the input handler does not save.
            FileTools.FalseSpeaker.SaveDeviceFNames();
        }
    }
}
