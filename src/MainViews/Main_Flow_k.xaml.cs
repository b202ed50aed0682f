/*
 * Wires a page of controls to one QuanJu instance: four output views, five main volume views and
 * two input views, and lets the user rename the inputs and outputs. On Loaded it builds every
 * binding in code. Limit, threshold, mute and volume bindings are two-way, while clip state, input
 * level and state, custom names and enable flags are one-way. A rename opens a text dialog and
 * cuts the name to at most 16 bytes in the default encoding. It sends the name over UDP with the
 * channel index, padded to 16 bytes, then writes it to the local name store.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MainViews
{
    /// <summary>
    /// Main_Flow_k.xaml 的交互逻辑
    /// </summary>
    public partial class Main_Flow_k : UserControl
    {
        /// <summary>
        /// This same instance is the DataContext and the source, or the owner of the source, for
        /// each binding built below, so it must not be swapped for another object.
        /// </summary>
        private QuanJu quan = new QuanJu();

        //构造函数
        public Main_Flow_k()
        {
     
            InitializeComponent();

            this.DataContext = quan;

        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //基本数据绑定
            this.Binding_BasicData();

            //通道信号源状态值绑定
            this.Binding_Input();

            //自定义名称绑定
            this.Binding_CustomName();
        }

        //基本数据绑定
        private void Binding_BasicData()
        {
            //绑定限幅信息
            this.Binding_OutSignalView(this.OSV_1, quan.ch_out1);
            // Each output view binds to its own channel object, quan.ch_out1 to ch_out4.
            this.Binding_OutSignalView(this.OSV_2, quan.ch_out2);
            this.Binding_OutSignalView(this.OSV_3, quan.ch_out3);
            this.Binding_OutSignalView(this.OSV_4, quan.ch_out4);

            // The strings "ch1" to "ch5" become binding paths on quan, such as "ch3.VolumeInput".
            this.Binding_MainVolView(this.MVV_1, "ch1");
            this.Binding_MainVolView(this.MVV_2, "ch2");
            this.Binding_MainVolView(this.MVV_3, "ch3");
            this.Binding_MainVolView(this.MVV_4, "ch4");
            this.Binding_MainVolView(this.MVV_5, "ch5");
        }

        //通道信号源状态值绑定
        private void Binding_Input()
        {
            //绑定信号值
            Binding Binding_sgIn_ch1_V = new Binding("ch1.SignalValue") { Source = this.quan };
            // One-way: the input level and the state only flow from quan to the views.
            Binding_sgIn_ch1_V.Mode = BindingMode.OneWay;
            Binding_sgIn_ch1_V.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV1.SetBinding(InSignalView.VProperty, Binding_sgIn_ch1_V);

            Binding Binding_sgIn_ch2_V = new Binding("ch2.SignalValue") { Source = this.quan };
            Binding_sgIn_ch2_V.Mode = BindingMode.OneWay;
            Binding_sgIn_ch2_V.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV2.SetBinding(InSignalView.VProperty, Binding_sgIn_ch2_V);


            //绑定信息状态
            Binding Binding_sgIn_ch1_State = new Binding("ch1.SignalState") { Source = this.quan };
            Binding_sgIn_ch1_State.Mode = BindingMode.OneWay;
            Binding_sgIn_ch1_State.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV1.SetBinding(InSignalView.StateProperty, Binding_sgIn_ch1_State);

            Binding Binding_sgIn_ch2_State = new Binding("ch2.SignalState") { Source = this.quan };
            Binding_sgIn_ch2_State.Mode = BindingMode.OneWay;
            Binding_sgIn_ch2_State.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV2.SetBinding(InSignalView.StateProperty, Binding_sgIn_ch2_State);
        }

        //输出信号源绑定
        private void Binding_OutSignalView(OutSignalView OSV, Channels_out ch_out)
        {
            //绑定限幅值
            Binding Binding_out_CHV = new Binding("CHV") { Source = ch_out };
            // TwoWay with PropertyChanged writes each change made in the view straight into the
            // channel's CHV, and changes on the channel update the view.
            Binding_out_CHV.Mode = BindingMode.TwoWay;
            Binding_out_CHV.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.VProperty, Binding_out_CHV);

            //绑定阈值
            Binding Binding_out_CHA = new Binding("CHA") { Source = ch_out };
            Binding_out_CHA.Mode = BindingMode.TwoWay;
            Binding_out_CHA.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.AProperty, Binding_out_CHA);

            //绑定Clip状态
            Binding Binding_out_CHClip = new Binding("Clip") { Source = ch_out };
            // Clip state is display-only, so it uses one-way.
            Binding_out_CHClip.Mode = BindingMode.OneWay;
            Binding_out_CHClip.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.StateProperty, Binding_out_CHClip);

            //绑定静音
            Binding Binding_out_isMute = new Binding("muteOut") { Source = ch_out };
            Binding_out_isMute.Mode = BindingMode.TwoWay;
            Binding_out_isMute.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.isMuteProperty, Binding_out_isMute);

            //绑定静音是否可用
            Binding Binding_out_MuteEnabled = new Binding("myRankS.out_mute") { Source = quan };
            // Mute availability comes from quan.myRankS, not from the channel, so all four outputs
            // follow one flag; after this the method clears the state light and gives every output
            // the maximum from ch_out3.RMS_max.
            Binding_out_MuteEnabled.Mode = BindingMode.OneWay;
            Binding_out_MuteEnabled.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView.MuteEnabledProperty, Binding_out_MuteEnabled);


            //清除限幅状态灯
            OSV.setNoneT();
            //设置最大值
            OSV.setMaxV(quan.ch_out3.RMS_max);
        }

        //主音量绑定
        private void Binding_MainVolView(MainVolView MVV, string ch)
        {
            // The default is type -1 with the gain hidden; only when quan.ch1.SignalType is 0 does
            // the view switch to type 0 and get a computed SEN. Each of the five views checks ch1.
            MVV.SignalType = -1;
            MVV.setHideGain();
            // The volume binding is set further down, so this is still the view's own value, not
            // the bound channel's.
            double vol = MVV.Value;
            if (quan.ch1.SignalType == 0)
            {
                MVV.SignalType = 0;
                if (vol < 0)
                {
                    vol = 0;
                }
                // SEN = 10^((6 - vol)/20), rounded to two places, with negative volume clamped to
                // 0; vol 0 gives 2.00, vol 6 gives 1.00 and vol 12 gives 0.50.
                MVV.SEN = Math.Round(Math.Pow(10, (6 - vol) / 20), 2);

            }


            //事件绑定
            MVV.GainSEN_Set += (object obj, RoutedEventArgs e) =>
              {
                  // Each GainSEN_Set event recomputes SEN from the current value with the same
                  // clamp and formula, but only while the view is type 0; it reuses the captured
                  // vol variable.
                  if (MVV.SignalType == 0)
                  {
                      vol = MVV.Value;
                      if (vol < 0)
                      {
                          vol = 0;
                      }
                      MVV.SEN = Math.Round(Math.Pow(10, (6 - vol) / 20), 2);
                  }



              };

            //数据绑定
            //绑定音量
            Binding Binding_V = new Binding(ch + ".VolumeInput") { Source =this.quan };
            //绑定方向  是双向
            Binding_V.Mode = BindingMode.TwoWay;
            //设置值发生变化时，立即将源值更新
            Binding_V.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Delay of 50 ms waits until the view's value has been still for 50 ms before writing
            // to the source, which limits writes while dragging.
            Binding_V.Delay = 50;
            MVV.SetBinding(MainVolView.ValueProperty, Binding_V);

            //绑定音量可用
            Binding Binding_VolEnabled= new Binding("myRankS.input_Vol") { Source = this.quan };
            // Volume availability comes from myRankS.input_Vol, so all five views share one flag.
            Binding_VolEnabled.Mode = BindingMode.OneWay;
            Binding_VolEnabled.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV.SetBinding(MainVolView.VolEnabledProperty, Binding_VolEnabled);


        }

        //自定义名称绑定
        private void Binding_CustomName()
        {
            //自定义源端名称绑定
            Binding Binding_SN_1 = new Binding("sourceNames.Name1") { Source = this.quan };
            // Names are one-way here; the rename handlers below write the new name into
            // quan.sourceNames and quan.outNames, not into the views.
            Binding_SN_1.Mode = BindingMode.OneWay;
            Binding_SN_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV1.SetBinding(InSignalView.CustomNameProperty, Binding_SN_1);

            Binding Binding_SN_2 = new Binding("sourceNames.Name2") { Source = this.quan };
            Binding_SN_2.Mode = BindingMode.OneWay;
            Binding_SN_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISV2.SetBinding(InSignalView.CustomNameProperty, Binding_SN_2);

            //自定义输出端名称绑定
            Binding Binding_ON_1 = new Binding("outNames.Name1") { Source = this.quan };
            Binding_ON_1.Mode = BindingMode.OneWay;
            Binding_ON_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.OSV_1.SetBinding(OutSignalView.CustomNameProperty, Binding_ON_1);

            Binding Binding_ON_2 = new Binding("outNames.Name2") { Source = this.quan };
            Binding_ON_2.Mode = BindingMode.OneWay;
            Binding_ON_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.OSV_2.SetBinding(OutSignalView.CustomNameProperty, Binding_ON_2);

            Binding Binding_ON_3 = new Binding("outNames.Name3") { Source = this.quan };
            Binding_ON_3.Mode = BindingMode.OneWay;
            Binding_ON_3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.OSV_3.SetBinding(OutSignalView.CustomNameProperty, Binding_ON_3);

            Binding Binding_ON_4 = new Binding("outNames.Name4") { Source = this.quan };
            Binding_ON_4.Mode = BindingMode.OneWay;
            Binding_ON_4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.OSV_4.SetBinding(OutSignalView.CustomNameProperty, Binding_ON_4);
        }



        //修改音源端自定义名称
        private void ISV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            // The view that raised the event supplies the dialog label, the current name and the
            // channel index.
            InSignalView ISV = sender as InSignalView;


            MyWindows.Window_inputText win_inputT = new MyWindows.Window_inputText();
           
            // The dialog opens with the current name filled in; a null result or an unchanged name
            // returns before anything is sent or stored.
            string changed = win_inputT.showTextMessage_null((String)this.FindResource("Source") + ISV.InName, (String)this.FindResource("Enter_a_name"), ISV.CustomName);
            if (changed == null || changed == ISV.CustomName)
            {
                return;
            }

            //获取输入端序号
            int inputSN = 0;
            // The view's x:Name picks the index; any name other than these two leaves index 0.
            switch (ISV.Name)
            {
                case "ISV1":
                    inputSN = 0;
                    break;
                case "ISV2":
                    inputSN = 1;
                    break;
                default:
                    break;
            }

          

            //添加边界限制
            byte[] bytes = Encoding.Default.GetBytes(changed);
            // Drops one character at a time from the end until the default-encoding bytes fit in
            // 16; if every character took 2 bytes, a 10-character name (20 bytes) is cut to 8
            // characters.
            if (bytes.Length > 16)
            {
                while(bytes.Length > 16)
                {
                    changed = changed.Remove(changed.Length - 1);
                    bytes = Encoding.Default.GetBytes(changed);
                }
              
            }

            // The new byte[16 - bytes.Length] is zero-filled, so together with the name it makes
            // 16 bytes; a 5-byte name gets 11 zeros.
            Udp.UDP.SendStruct(Struct_test.Gongneng.customNameSet, (byte)inputSN, Udp.UDP_tool.byteMerger(bytes, new byte[16-bytes.Length]));

            // The local store changes only after the send call returns.
            this.quan.sourceNames.setSourceName(inputSN, changed);
        }

        //修改输出端自定义名称
        private void OSV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            OutSignalView OSV = sender as OutSignalView;


            MyWindows.Window_inputText win_inputT = new MyWindows.Window_inputText();
           

            string changed = win_inputT.showTextMessage_null((String)this.FindResource("output") + OSV.OutName, (String)this.FindResource("Enter_a_name"), OSV.CustomName);//输出端：
            if (changed == null||changed==OSV.CustomName)
            {
                return;
            }

            //获取输出端序号
            int outSN = 0;

            // Same mapping as the input handler: OSV_1 to OSV_4 give indexes 0 to 3, and any other
            // name leaves 0.
            switch (OSV.Name)
            {
                case "OSV_1":
                    outSN = 0;
                    break;
                case "OSV_2":
                    outSN = 1;
                    break;
                case "OSV_3":
                    outSN = 2;
                    break;
                case "OSV_4":
                    outSN = 3;
                    break;
                default:
                    break;
            }


            //添加边界限制
            byte[] bytes = Encoding.Default.GetBytes(changed);
            if (bytes.Length > 16)
            {
                while(bytes.Length > 16)
                {
                    changed = changed.Remove(changed.Length - 1);
                    bytes = Encoding.Default.GetBytes(changed);
                }
               
            }

            // Unlike the input rename, this call also passes in_out_flag.out_name_represent.
            Udp.UDP.SendStruct(Struct_test.Gongneng.customNameSet, (byte)outSN, Struct_test.in_out_flag.out_name_represent, Udp.UDP_tool.byteMerger(bytes, new byte[16 - bytes.Length]));

          

            this.quan.outNames.setOutName(outSN, changed);
            // Only the output rename calls SaveDeviceFNames; the input rename stops after updating
            // the store.
            FileTools.FalseSpeaker.SaveDeviceFNames();
        }


      

    }
}
