/*
 * Code-behind for a WPF user control that shows three outputs in one Tongdao103 control, CH13,
 * bound in code to the control's own QuanJu instance. On load it binds the volume, animation and
 * clip values of output channels 1 to 3 and copies their RMS maximums once. It then binds the
 * control's main value and mute to one of three source pairs, chosen by Uesr.IsQ12D() and
 * Uesr.ISVN(116). It may also fix the gain at 0, and it binds mute and volume enabling to myRankS.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.Variable;
namespace 上位机控制程序1.Informations
{
    public partial class IF1To3 : UserControl
    {
        /// <summary>
        /// Each control instance builds its own QuanJu, used both as DataContext and as the Source
        /// of every binding here.
        /// </summary>
        QuanJu quanju = new QuanJu();
        public IF1To3()
        {
            InitializeComponent();
            this.DataContext = quanju;
        }
        #region 按钮
        #region 加载
        /// <summary>
        /// The order matters: setTitle, then the value bindings, then the enable bindings, all
        /// repeated on every Loaded event.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            setTitle();
            Binding();
            Binding_IsEnabled();
        }
        private void setTitle()
        {
        }
        /// <summary>
        /// The per-channel V/A values are bound TwoWay and Clip states OneWay. The main
        /// Value/isMute binding source depends on the device checks further down.
        /// </summary>
        private void Binding()
        {
            //绑定输出音量
            Binding V1_Binding = new Binding("ch_out1.CHV");
            V1_Binding.Source = quanju;
            V1_Binding.Mode = BindingMode.TwoWay;
            V1_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH13.SetBinding(Tongdao103.V1Property, V1_Binding);

            Binding V2_Binding = new Binding("ch_out2.CHV");
            V2_Binding.Source = quanju;
            V2_Binding.Mode = BindingMode.TwoWay;
            V2_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH13.SetBinding(Tongdao103.V2Property, V2_Binding);

            Binding V3_Binding = new Binding("ch_out3.CHV");
            V3_Binding.Source = quanju;
            V3_Binding.Mode = BindingMode.TwoWay;
            V3_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH13.SetBinding(Tongdao103.V3Property, V3_Binding);
            //绑定输出动画
            Binding A1_Binding = new Binding("ch_out1.CHA");
            A1_Binding.Source = quanju;
            A1_Binding.Mode = BindingMode.TwoWay;
            A1_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH13.SetBinding(Tongdao103.A1Property, A1_Binding);

            Binding A2_Binding = new Binding("ch_out2.CHA");
            A2_Binding.Source = quanju;
            A2_Binding.Mode = BindingMode.TwoWay;
            A2_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH13.SetBinding(Tongdao103.A2Property, A2_Binding);

            Binding A3_Binding = new Binding("ch_out3.CHA");
            A3_Binding.Source = quanju;
            A3_Binding.Mode = BindingMode.TwoWay;
            A3_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH13.SetBinding(Tongdao103.A3Property, A3_Binding);

            // Clip states are display-only, so they use OneWay bindings.
            Binding state1_Variable_Binding = new Binding("ch_out1.Clip");
            state1_Variable_Binding.Source = quanju;
            state1_Variable_Binding.Mode = BindingMode.OneWay;
            state1_Variable_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH13.SetBinding(Tongdao103.state1Property, state1_Variable_Binding);
            Binding state2_Variable_Binding = new Binding("ch_out2.Clip");
            state2_Variable_Binding.Source = quanju;
            state2_Variable_Binding.Mode = BindingMode.OneWay;
            state2_Variable_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH13.SetBinding(Tongdao103.state2Property, state2_Variable_Binding);
            Binding state3_Variable_Binding = new Binding("ch_out3.Clip");
            state3_Variable_Binding.Source = quanju;
            state3_Variable_Binding.Mode = BindingMode.OneWay;
            state3_Variable_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH13.SetBinding(Tongdao103.state3Property, state3_Variable_Binding);

            // These are snapshots, not bindings. Changes to RMS_max after load are not shown.
            CH13.MaxV1 = quanju.ch_out1.RMS_max;
            CH13.MaxV2 = quanju.ch_out2.RMS_max;
            CH13.MaxV3 = quanju.ch_out3.RMS_max;
            //绑定输出音量
            if (Uesr.IsQ12D())
            {
                // The source is chosen in three cases. With IsQ12D and ISVN(116), it is
                // CH400_100.Volume2/mute2 and banSetVol is also called. With IsQ12D only, it is
                // CH400_100.VolumeOut/muteOut. Otherwise it is ch1.VolumeInput/muteInput.
                if (Uesr.ISVN(116))
                {
                    Binding V1_Binding_G = new Binding("CH400_100.Volume2");
                    V1_Binding_G.Source = quanju;
                    V1_Binding_G.Mode = BindingMode.TwoWay;
                    V1_Binding_G.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    // A 50 ms Delay holds back the write to the source until the value has stopped
                    // changing for that long.
                    V1_Binding_G.Delay = 50;
                    this.CH13.SetBinding(Tongdao103.ValueProperty, V1_Binding_G);
                    // banSetVol is called only in this branch; the other two branches leave volume
                    // setting as the control has it.
                    this.CH13.banSetVol();
                    Binding isMute_G_Bingding = new Binding("CH400_100.mute2");
                    isMute_G_Bingding.Source = quanju;
                    isMute_G_Bingding.Mode = BindingMode.TwoWay;
                    isMute_G_Bingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    this.CH13.SetBinding(Tongdao103.isMuteProperty, isMute_G_Bingding);
                }
                else
                {
                    Binding V1_Binding_G = new Binding("CH400_100.VolumeOut");
                    V1_Binding_G.Source = quanju;
                    V1_Binding_G.Mode = BindingMode.TwoWay;
                    V1_Binding_G.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    V1_Binding_G.Delay = 50;
                    this.CH13.SetBinding(Tongdao103.ValueProperty, V1_Binding_G);

                    Binding isMute_G_Bingding = new Binding("CH400_100.muteOut");
                    isMute_G_Bingding.Source = quanju;
                    isMute_G_Bingding.Mode = BindingMode.TwoWay;
                    isMute_G_Bingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    this.CH13.SetBinding(Tongdao103.isMuteProperty, isMute_G_Bingding);
                }
            }
            else{
                Binding V1_Binding_G1 = new Binding("ch1.VolumeInput");
                V1_Binding_G1.Source = quanju;
                V1_Binding_G1.Mode = BindingMode.TwoWay;
                V1_Binding_G1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                V1_Binding_G1.Delay = 50;
                this.CH13.SetBinding(Tongdao103.ValueProperty, V1_Binding_G1);

                Binding isMute_G_Bingding1 = new Binding("ch1.muteInput");
                isMute_G_Bingding1.Source = quanju;
                isMute_G_Bingding1.Mode = BindingMode.TwoWay;
                isMute_G_Bingding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.CH13.SetBinding(Tongdao103.isMuteProperty, isMute_G_Bingding1);
            }

            // For example, with IsFlow("a") true and ISVN(116) false, Max and IsFixedGain are left
            // untouched. ISVN(116) being true forces Max 0 and fixed gain even when IsFlow("a")
            // holds.
            if (!Uesr.IsFlow("a") || Uesr.ISVN(116))
            {
                this.CH13.Max = 0;
                this.CH13.IsFixedGain = true;
            }
        }
        /// <summary>
        /// Both enable bindings are OneWay from myRankS. Mute enabling here always uses input_Mute,
        /// with no alternative source.
        /// </summary>
        private void Binding_IsEnabled()
        {
            // 开关是否ture
            Binding Mute_Isenabled_Binding = new Binding("myRankS.input_Mute");
            Mute_Isenabled_Binding.Source = quanju;
            Mute_Isenabled_Binding.Mode = BindingMode.OneWay;
            Mute_Isenabled_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH13.SetBinding(Tongdao103.MuteEnabledProperty, Mute_Isenabled_Binding);
            Binding Vol_Isenabled_Binding = new Binding("myRankS.input_Vol");
            Vol_Isenabled_Binding.Source = quanju;
            Vol_Isenabled_Binding.Mode = BindingMode.OneWay;
            Vol_Isenabled_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH13.SetBinding(Tongdao103.VolEnabledProperty, Vol_Isenabled_Binding);
        }
        #endregion
        #endregion
    }
}
