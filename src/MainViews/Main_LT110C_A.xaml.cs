/*
 * Builds the two-output panel. On load it binds two OutSignalView controls (OSV_1, OSV_2) and two
 * MainVolView controls (MVV_1, MVV_2) to a QuanJu instance owned by this control, then adjusts
 * their display. Every binding names quan as its Source, so none depends on DataContext. Values,
 * clip states, mute flags and volumes move through these bindings, while custom names flow one way
 * from quan to the controls. Clicking a name opens a text dialog; the accepted name is cut to 16
 * encoded bytes, sent over UDP and stored in quan, and output names are also saved to file.
 */
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Udp;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.MainViews
{
    public partial class Main_LT110C_A : UserControl
    {
        /// <summary>
        /// Each instance of this control creates its own QuanJu; all bindings and both name
        /// handlers read or write through this object.
        /// </summary>
        QuanJu quan = new QuanJu();

        public Main_LT110C_A()
        {
            InitializeComponent();
            DataContext = quan;
        }

        /// <summary>
        /// Bindings are attached in code at load time, and LoadFLow runs last so its display
        /// changes apply to views that are already bound. SetBinding replaces any earlier binding
        /// on the same property if Loaded fires again.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Binding_BasicData();
            Binding_VolMuteData();
            Binding_CustomName();
            Binding_IsEnabled();
            LoadFLow();
        }

        private void LoadFLow()
        {
            OSV_1.setNoneT();
            OSV_2.setNoneT();
        }

        #region 绑定
        /// <summary>
        /// 绑定基础信息
        /// </summary>
        private void Binding_BasicData()
        {
            // Each output view gets the CHV, CHA and Clip of its own channel: OSV_1 from ch_out1
            // and OSV_2 from ch_out2. CHV and CHA are TwoWay with the PropertyChanged trigger, so
            // a change in the control is written back to quan at once. Clip is OneWay, so the
            // control cannot write the state back.
            Binding myBinding_1_1 = new Binding("ch_out1.CHV");
            myBinding_1_1.Source = quan;
            myBinding_1_1.Mode = BindingMode.TwoWay;
            myBinding_1_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(MyControls1.OutSignalView.VProperty, myBinding_1_1);

            Binding myBinding_1_2 = new Binding("ch_out2.CHV");
            myBinding_1_2.Source = quan;
            myBinding_1_2.Mode = BindingMode.TwoWay;
            myBinding_1_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_2.SetBinding(MyControls1.OutSignalView.VProperty, myBinding_1_2);

            Binding myBinding_2_1 = new Binding("ch_out1.CHA");
            myBinding_2_1.Source = quan;
            myBinding_2_1.Mode = BindingMode.TwoWay;
            myBinding_2_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(MyControls1.OutSignalView.AProperty, myBinding_2_1);

            Binding myBinding_2_2 = new Binding("ch_out2.CHA");
            myBinding_2_2.Source = quan;
            myBinding_2_2.Mode = BindingMode.TwoWay;
            myBinding_2_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_2.SetBinding(MyControls1.OutSignalView.AProperty, myBinding_2_2);

            Binding myBinding_3_1 = new Binding("ch_out1.Clip");
            myBinding_3_1.Source = quan;
            myBinding_3_1.Mode = BindingMode.OneWay;
            myBinding_3_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(MyControls1.OutSignalView.StateProperty, myBinding_3_1);

            Binding myBinding_3_3 = new Binding("ch_out2.Clip");
            myBinding_3_3.Source = quan;
            myBinding_3_3.Mode = BindingMode.OneWay;
            myBinding_3_3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_2.SetBinding(MyControls1.OutSignalView.StateProperty, myBinding_3_3);

            // The maximum is read once from RMS_max here; a later change to RMS_max reaches the
            // views only if this method runs again.
            OSV_1.setMaxV(quan.ch_out1.RMS_max); OSV_2.setMaxV(quan.ch_out2.RMS_max);
        }

        /// <summary>
        /// 绑定音量
        /// </summary>
        private void Binding_VolMuteData()
        {
            //===    音量绑定
            MVV_1.Max = 0;  MVV_2.Max = 0;
            MVV_1.setHideGain(); MVV_2.setHideGain();

            #region Mute绑定
            // Mute is TwoWay, so toggling it in an output view writes muteOut back to ch_out1 or
            // ch_out2 in quan.
            Binding myBinding_out_1 = new Binding("ch_out1.muteOut");
            myBinding_out_1.Source = quan;
            myBinding_out_1.Mode = BindingMode.TwoWay;
            myBinding_out_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(MyControls1.OutSignalView.isMuteProperty, myBinding_out_1);

            Binding myBinding_out_2 = new Binding("ch_out2.muteOut");
            myBinding_out_2.Source = quan;
            myBinding_out_2.Mode = BindingMode.TwoWay;
            myBinding_out_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_2.SetBinding(MyControls1.OutSignalView.isMuteProperty, myBinding_out_2);
            #endregion

            #region 音量绑定
            Binding myBinding_ch1 = new Binding("ch1.VolumeInput");
            myBinding_ch1.Source = quan;
            myBinding_ch1.Mode = BindingMode.TwoWay;
            myBinding_ch1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // With a 50 ms Delay, WPF writes VolumeInput only after the knob has held still for 50
            // ms, so a drag does not push every intermediate value into quan. Updates from quan to
            // the control are not delayed.
            myBinding_ch1.Delay = 50;
            MVV_1.SetBinding(MyControls1.MainVolView.ValueProperty, myBinding_ch1);

            Binding myBinding_ch2 = new Binding("ch2.VolumeInput");
            myBinding_ch2.Source = quan;
            myBinding_ch2.Mode = BindingMode.TwoWay;
            myBinding_ch2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding_ch2.Delay = 50;
            MVV_2.SetBinding(MyControls1.MainVolView.ValueProperty, myBinding_ch2);

            #endregion

            //===    音量绑定结束
        }

        /// <summary>
        /// 绑定自定义名称
        /// </summary>
        private void Binding_CustomName()
        {
            // Names are OneWay; the click handlers below store new names in quan rather than on
            // the controls.
            Binding myBinding_ch1 = new Binding("sourceNames.Name1");
            myBinding_ch1.Source = quan;
            myBinding_ch1.Mode = BindingMode.OneWay;
            myBinding_ch1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV_1.SetBinding(MyControls1.MainVolView.CustomNameProperty, myBinding_ch1);

            Binding myBinding_ch2 = new Binding("sourceNames.Name2");
            myBinding_ch2.Source = quan;
            myBinding_ch2.Mode = BindingMode.OneWay;
            myBinding_ch2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV_2.SetBinding(MyControls1.MainVolView.CustomNameProperty, myBinding_ch2);


            Binding myBinding_ch1_n = new Binding("outNames.Name1");
            myBinding_ch1_n.Source = quan;
            myBinding_ch1_n.Mode = BindingMode.OneWay;
            myBinding_ch1_n.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(MyControls1.OutSignalView.CustomNameProperty, myBinding_ch1_n);

            Binding myBinding_ch2_n = new Binding("outNames.Name2");
            myBinding_ch2_n.Source = quan;
            myBinding_ch2_n.Mode = BindingMode.OneWay;
            myBinding_ch2_n.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_2.SetBinding(MyControls1.OutSignalView.CustomNameProperty, myBinding_ch2_n);
        }

        private void Binding_IsEnabled()
        {
            // One Binding object is applied to both views, so both mute-enable states follow
            // myRankS.out_mute together.
            Binding myBinding_IsEnabled = new Binding("myRankS.out_mute");
            myBinding_IsEnabled.Source = quan;
            myBinding_IsEnabled.Mode = BindingMode.OneWay;
            myBinding_IsEnabled.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(MyControls1.OutSignalView.MuteEnabledProperty, myBinding_IsEnabled);
            OSV_2.SetBinding(MyControls1.OutSignalView.MuteEnabledProperty, myBinding_IsEnabled);
        }
        #endregion

        /// <summary>
        /// Renames an input source from MVV_1 or MVV_2. A null dialog result, or text equal to the
        /// current name, returns before anything is sent.
        /// </summary>
        private void MVV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            MyControls1.MainVolView mvv = sender as MyControls1.MainVolView;

            Window_inputText wit = new Window_inputText();
            string customName = wit.showTextMessage_null((string)FindResource("Source") + mvv.InName, (string)FindResource("Enter_a_name"), mvv.CustomName);
            if (customName == null)
            {
                return;
            }
            if (customName == mvv.CustomName)
            {
                return;
            }
            int index = 0;

            // The sender's control Name selects the channel index; any other name keeps index 0.
            switch (mvv.Name)
            {
                case "MVV_1":
                    index = 0;
                    break;
                case "MVV_2":
                    index = 1;
                    break;
            }

            // The name must fit in 16 bytes of Encoding.Default, so characters are dropped from
            // the end until it does, and a multi-byte character is removed whole. Example: if the
            // text encodes to 19 bytes with 1 byte per character, three passes leave 16.
            byte[] bnames = System.Text.Encoding.Default.GetBytes(customName);
            if (bnames.Length > 16)
            {
                do
                {
                    customName = customName.Remove(customName.Length - 1);
                    bnames = System.Text.Encoding.Default.GetBytes(customName);
                } while (bnames.Length > 16);
            }

            // The zero array holds 16 - bnames.Length bytes, so name plus padding always total 16;
            // a 10-byte name gets 6 zero bytes. The send happens before the local update, and this
            // path does not call SaveDeviceFNames.
            Udp.UDP.SendStruct(Struct_test.Gongneng.修改自定义名称, (byte)index, UDP_tool.byteMerger(bnames, new byte[16 - bnames.Length]));
            quan.sourceNames.setSourceName(index, customName);
        }

        /// <summary>
        /// Follows the same flow as the source handler, with three differences: the message carries
        /// in_out_flag.输出, the name is stored in outNames, and SaveDeviceFNames runs after the
        /// local update.
        /// </summary>
        private void OSV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            MyControls1.OutSignalView mvv = sender as MyControls1.OutSignalView;

            Window_inputText wit = new Window_inputText();
            string customName = wit.showTextMessage_null((string)FindResource("output") + mvv.OutName, (string)FindResource("Enter_a_name"), mvv.CustomName);
            if (customName == null)
            {
                return;
            }
            if (customName == mvv.CustomName)
            {
                return;
            }
            int index = 0;

            // OSV_1 maps to 0 and OSV_2 to 1, matching their outNames.Name1 and Name2 bindings; an
            // unmatched name keeps index 0.
            switch (mvv.Name)
            {
                case "OSV_1":
                    index = 0;
                    break;
                case "OSV_2":
                    index = 1;
                    break;
                case "OSV_3":
                    index = 2;
                    break;
            }
            byte[] bnames = System.Text.Encoding.Default.GetBytes(customName);
            if (bnames.Length > 16)
            {
                do
                {
                    customName = customName.Remove(customName.Length - 1);
                    bnames = System.Text.Encoding.Default.GetBytes(customName);
                } while (bnames.Length > 16);
            }
            UDP.SendStruct(Struct_test.Gongneng.修改自定义名称, (byte)index, Struct_test.in_out_flag.输出, UDP_tool.byteMerger(bnames, new byte[16 - bnames.Length]));
            quan.outNames.setOutName(index, customName);
            FileTools.FalseSpeaker.SaveDeviceFNames();
        }
    }
}
