/*
 * Wires two channel controls to a QuanJu instance when the grid loads. CH12 shows the readings of
 * outputs ch_out1 and ch_out2 under one volume and mute taken from ch1. CH3 takes its volume and
 * mute from ch2 and its readings from ch_out3. When Uesr.IsYW2to3() is true, both controls get
 * resource-based labels, fixed gain and per-output mutes. The enable flags then come from out_mute
 * instead of input_Mute.
 */
using System.Windows.Controls;
using System.Windows;
using 上位机控制程序1.MyControls;

namespace 上位机控制程序1.Informations
{
    /// <summary>
    /// IFT2To3.xaml 的交互逻辑
    /// </summary>
    public partial class IFT2To3 : UserControl
    {
        /// <summary>
        /// The control builds its own QuanJu, and every binding names it explicitly as Source.
        /// </summary>
        QuanJu quanju = new QuanJu();
        public IFT2To3()
        {
            InitializeComponent();
            this.DataContext = quanju;
        }

        /// <summary>
        /// Binding() must run before outMuteBinding(), because outMuteBinding() overwrites CH3's
        /// isMute binding. If the order were swapped, CH3 would stay on ch2.muteInput in YW2to3
        /// mode.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            Binding();
            if (Uesr.IsYW2to3())
            {
                // These labels follow the HF, MF and SUB resource keys dynamically, so they update
                // if the resource behind a key changes.
                CH12.SetResourceReference(Taongdao102.textProperty, @"HF");
                CH12.SetResourceReference(Taongdao102.text1Property, @"MF");
                // Max and IsFixedGain are changed only in this mode. Otherwise both controls keep
                // their own defaults.
                CH12.Max = 0;
                CH12.IsFixedGain = true;

                CH3.SetResourceReference(Tongdao101_U.textProperty, @"SUB");
                CH3.Max = 0;
                CH3.IsFixedGain = true;
                outMuteBinding();
            }
            Binding_IsEnabled();

        }

        private void Binding()
        {


            // CH12's voltage and current readings for both outputs are TwoWay, while its volume
            // and mute come from ch1 below.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("ch_out1.CHV");
            binding.Source = quanju;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.V1Property, binding);

            System.Windows.Data.Binding binding1 = new System.Windows.Data.Binding("ch_out2.CHV");
            binding1.Source = quanju;
            binding1.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.V2Property, binding1);

            System.Windows.Data.Binding binding2 = new System.Windows.Data.Binding("ch_out1.CHA");
            binding2.Source = quanju;
            binding2.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.A1Property, binding2);

            System.Windows.Data.Binding binding3 = new System.Windows.Data.Binding("ch_out2.CHA");
            binding3.Source = quanju;
            binding3.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.A2Property, binding3);

            //主音量
            System.Windows.Data.Binding binding4 = new System.Windows.Data.Binding("ch1.VolumeInput");
            binding4.Source = quanju;
            binding4.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding4.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            // The source write waits until the volume has been still for 50 ms, so a drag writes
            // once per pause rather than once per step.
            binding4.Delay = 50;
            CH12.SetBinding(Taongdao102.ValueProperty, binding4);

            System.Windows.Data.Binding binding5 = new System.Windows.Data.Binding("ch1.muteInput");
            binding5.Source = quanju;
            binding5.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding5.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.isMuteProperty, binding5);

            System.Windows.Data.Binding binding6 = new System.Windows.Data.Binding("ch_out1.Clip");
            binding6.Source = quanju;
            binding6.Mode = System.Windows.Data.BindingMode.OneWay;
            binding6.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.state1Property, binding6);

            System.Windows.Data.Binding binding7 = new System.Windows.Data.Binding("ch_out2.Clip");
            binding7.Source = quanju;
            binding7.Mode = System.Windows.Data.BindingMode.OneWay;
            binding7.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.state2Property, binding7);
            // These maximums are plain copies taken at load, not bindings.
            CH12.MaxV1 = quanju.ch_out1.RMS_max;
            CH12.MaxV2 = quanju.ch_out2.RMS_max;

            //副音量
            System.Windows.Data.Binding binding8 = new System.Windows.Data.Binding("ch2.VolumeInput");
            binding8.Source = quanju;
            binding8.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding8.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding8.Delay = 50;
            CH3.SetBinding(Tongdao101_U.ValueProperty, binding8);

            System.Windows.Data.Binding binding9 = new System.Windows.Data.Binding("ch2.muteInput");
            binding9.Source = quanju;
            binding9.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding9.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            // In YW2to3 mode this binding is replaced by ch_out3.muteOut, so CH3's mute then acts
            // on the output instead of ch2's input.
            CH3.SetBinding(Tongdao101_U.isMuteProperty, binding9);

            System.Windows.Data.Binding binding10 = new System.Windows.Data.Binding("ch_out3.CHV");
            binding10.Source = quanju;
            binding10.Mode = System.Windows.Data.BindingMode.OneWay;
            binding10.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH3.SetBinding(Tongdao101_U.VProperty, binding10);

            System.Windows.Data.Binding binding11 = new System.Windows.Data.Binding("ch_out3.CHA");
            binding11.Source = quanju;
            binding11.Mode = System.Windows.Data.BindingMode.OneWay;
            binding11.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH3.SetBinding(Tongdao101_U.AProperty, binding11);

            System.Windows.Data.Binding binding12 = new System.Windows.Data.Binding("ch_out3.Clip");
            binding12.Source = quanju;
            binding12.Mode = System.Windows.Data.BindingMode.OneWay;
            binding12.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH3.SetBinding(Tongdao101_U.StateProperty, binding12);
            CH3.MaxV = quanju.ch_out3.RMS_max;
        }
        /// <summary>
        /// Runs only in YW2to3 mode, after Binding(). It calls showOutMute() on CH12 and then binds
        /// CH12's two per-output mutes TwoWay to ch_out1 and ch_out2. It also rebinds CH3's single
        /// mute to ch_out3.muteOut.
        /// </summary>
        private void outMuteBinding()
        {
            CH12.showOutMute();
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("ch_out1.muteOut");
            binding.Source = quanju;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.isMute1Property, binding);

            System.Windows.Data.Binding binding1 = new System.Windows.Data.Binding("ch_out2.muteOut");
            binding1.Source = quanju;
            binding1.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.isMute2Property, binding1);

            System.Windows.Data.Binding binding2 = new System.Windows.Data.Binding("ch_out3.muteOut");
            binding2.Source = quanju;
            binding2.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH3.SetBinding(Tongdao101_U.isMuteProperty, binding2);
        }

        private void Binding_IsEnabled()
        {
            // The mute-enable path follows the same check: out_mute in YW2to3 mode, input_Mute
            // otherwise. One Binding object serves both CH12 and CH3, so every property must be
            // set before the first SetBinding, because WPF refuses changes to a Binding once it is
            // in use.
            System.Windows.Data.Binding binding2 = new System.Windows.Data.Binding("myRankS.input_Mute");
            if (Uesr.IsYW2to3())
            {
                binding2 = new System.Windows.Data.Binding("myRankS.out_mute");
            }
            binding2.Source = quanju;
            binding2.Mode = System.Windows.Data.BindingMode.OneWay;
            binding2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.MuteEnabledProperty, binding2);
            CH3.SetBinding(Tongdao101_U.MuteEnabledProperty, binding2);

            // Volume enable comes from input_Vol in both modes and is shared by both controls.
            System.Windows.Data.Binding binding3 = new System.Windows.Data.Binding("myRankS.input_Vol");
            binding3.Source = quanju;
            binding3.Mode = System.Windows.Data.BindingMode.OneWay;
            binding3.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.VolEnabledProperty, binding3);
            CH3.SetBinding(Tongdao101_U.VolEnabledProperty, binding3);
        }
    }
}
