/*
 * Builds the bindings between the two-channel CH12 control and a QuanJu instance once the layout
 * grid loads. Level readings, volume, mute and clip flags come from QuanJu's CH1To2 object, and
 * the mute and volume enable flags come from myRankS. Two passes run in order: Binding() wires the
 * channel values, then Binding_IsEnabled() wires the enable flags. Every binding names the same
 * QuanJu instance as its Source, so it does not depend on the DataContext.
 */
using System.Windows.Controls;
using System.Windows;
using 上位机控制程序1.MyControls;

namespace 上位机控制程序1.Informations
{
    /// <summary>
    /// IFT1to2.xaml 的交互逻辑
    /// </summary>
    public partial class IFT1To2 : UserControl
    {
        /// <summary>
        /// Each control builds its own QuanJu, and the bindings below all target this instance.
        /// </summary>
        QuanJu quanju = new QuanJu();
        public IFT1To2()
        {
            InitializeComponent();
            // This points bindings that carry no explicit source at the same instance.
            this.DataContext = quanju;
        }

        /// <summary>
        /// Loaded can fire more than once if the control is taken out of the visual tree and added
        /// back. SetBinding replaces any binding already on the same property, so a repeat run
        /// rebinds rather than stacking bindings.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            Binding();
            Binding_IsEnabled();
        }

        private void Binding()
        {
            // V1, V2, A1 and A2 are TwoWay with a PropertyChanged trigger, so a change on either
            // side reaches the other at once.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("CH1To2.CHV1");
            binding.Source = quanju;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.V1Property, binding);

            System.Windows.Data.Binding binding1 = new System.Windows.Data.Binding("CH1To2.CHV2");
            binding1.Source = quanju;
            binding1.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.V2Property, binding1);

            System.Windows.Data.Binding binding2 = new System.Windows.Data.Binding("CH1To2.CHA1");
            binding2.Source = quanju;
            binding2.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.A1Property, binding2);

            System.Windows.Data.Binding binding3 = new System.Windows.Data.Binding("CH1To2.CHA2");
            binding3.Source = quanju;
            binding3.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.A2Property, binding3);

            System.Windows.Data.Binding binding4 = new System.Windows.Data.Binding("CH1To2.VolumeInput");
            binding4.Source = quanju;
            binding4.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding4.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            // With Delay 50, the source is written only after the volume has been still for 50 ms.
            // For example, changes at 0, 20 and 40 ms produce one write at about 90 ms rather than
            // three.
            binding4.Delay = 50;
            CH12.SetBinding(Taongdao102.ValueProperty, binding4);

            System.Windows.Data.Binding binding5 = new System.Windows.Data.Binding("CH1To2.muteInput");
            binding5.Source = quanju;
            binding5.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding5.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.isMuteProperty, binding5);

            // The clip flags are OneWay, so the control only shows them and never writes them
            // back.
            System.Windows.Data.Binding binding6 = new System.Windows.Data.Binding("CH1To2.Clip1");
            binding6.Source = quanju;
            binding6.Mode = System.Windows.Data.BindingMode.OneWay;
            binding6.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.state1Property, binding6);

            System.Windows.Data.Binding binding7 = new System.Windows.Data.Binding("CH1To2.Clip2");
            binding7.Source = quanju;
            binding7.Mode = System.Windows.Data.BindingMode.OneWay;
            binding7.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.state2Property, binding7);

            // The maximum values are copied once, not bound. A later change to RMS1_max or
            // RMS2_max does not reach CH12 until Binding() runs again.
            CH12.MaxV1 = quanju.CH1To2.RMS1_max;
            CH12.MaxV2 = quanju.CH1To2.RMS2_max;
        }

        private void Binding_IsEnabled()
        {

            // The enable flags flow only from myRankS to the control, so the control can read
            // whether mute and volume may be operated but cannot change that.
            System.Windows.Data.Binding binding2 = new System.Windows.Data.Binding("myRankS.input_Mute");
            binding2.Source = quanju;
            binding2.Mode = System.Windows.Data.BindingMode.OneWay;
            binding2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.MuteEnabledProperty, binding2);

            System.Windows.Data.Binding binding3 = new System.Windows.Data.Binding("myRankS.input_Vol");
            binding3.Source = quanju;
            binding3.Mode = System.Windows.Data.BindingMode.OneWay;
            binding3.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            CH12.SetBinding(Taongdao102.VolEnabledProperty, binding3);
        }
    }
}
