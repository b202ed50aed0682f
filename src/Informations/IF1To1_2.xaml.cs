/*
 * Code-behind for a WPF user control that holds a two-output control, CH12 (Taongdao102), and a
 * single-output control, CH1 (Tongdao101_U), in two columns of grid_row1. Both controls are bound
 * in code to a QuanJu instance that each control creates for itself. When the grid loads, one of
 * the two columns is collapsed according to quanju.Basic.OutTDNum. Next, volume, animation and
 * mute values are bound both ways and clip states one way, and RMS maximums are copied in once.
 * Last, gain limits, enable bindings and label resources are set, each depending on Uesr checks.
 */
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.Variable;
using System.Windows.Data;
using System.Dynamic;

namespace 上位机控制程序1.Informations
{
    /// <summary>
    ///IF1To1_2.xaml 的交互逻辑
    /// </summary>
    public partial class IF1To1_2 : UserControl
    {
        /// <summary>
        /// A new QuanJu per control instance; it is both the DataContext and the explicit Source of
        /// every binding below.
        /// </summary>
        QuanJu quanju = new QuanJu();
        public IF1To1_2()
        {
            InitializeComponent();
            this.DataContext = quanju;
        }
        #region 按钮
        #region 加载
        /// <summary>
        /// Runs on each Loaded event, so the bindings and settings below are reapplied whenever the
        /// grid is loaded again.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            /// 根据授权显示G输出  显示1路输出
                if( quanju.Basic.OutTDNum == 1)
                {
                    // Only an OutTDNum of exactly 1 collapses column 0; any other value, including
                    // 0 or 3, falls to the else branch and collapses column 1.
                    grid_row1.ColumnDefinitions[0].Width = new GridLength(0);
                }
                else //显示2路
                {
                    grid_row1.ColumnDefinitions[1].Width = new GridLength(0);
                    
                }

           //绑定输出音量
            Binding();
           // maxg stays 0 unless Uesr.IsFlow("g") holds, so both controls get Max 0 or 12.0, and
           // IsFixedGain is set to true in either case.
           double maxg=0;
            if (Uesr.IsFlow("g"))
            {
                maxg = 12.0;
            }
            CH12.Max = maxg;
            CH12.IsFixedGain = true;
            CH1.Max =maxg;
            CH1.IsFixedGain = true;
            // Runs after Binding(), so the enable bindings and the banSetVol/hiddenA calls apply
            // to controls whose values are already bound.
            Binding_IsEnabled();
            InitQ12E();
        }
        /// <summary>
        /// Binds CH12 to output channels 1 and 2 and CH1 to output channel 1. Both controls' Value
        /// and isMute share ch1.VolumeInput and ch1.muteInput, so a change made on one reaches the
        /// other through the source.
        /// </summary>
        private void Binding()
        {
            //绑定输出音量
            Binding V1_Binding = new Binding("ch_out1.CHV");
            V1_Binding.Source = quanju;
            V1_Binding.Mode = BindingMode.TwoWay;
            V1_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH12.SetBinding(Taongdao102.V1Property, V1_Binding);

            Binding V2_Binding = new Binding("ch_out2.CHV");
            V2_Binding.Source = quanju;
            V2_Binding.Mode = BindingMode.TwoWay;
            V2_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH12.SetBinding(Taongdao102.V2Property, V2_Binding);
            //绑定输出动画
            Binding A1_Binding = new Binding("ch_out1.CHA");
            A1_Binding.Source = quanju;
            A1_Binding.Mode = BindingMode.TwoWay;
            A1_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH12.SetBinding(Taongdao102.A1Property, A1_Binding);

            Binding A2_Binding = new Binding("ch_out2.CHA");
            A2_Binding.Source = quanju;
            A2_Binding.Mode = BindingMode.TwoWay;
            A2_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH12.SetBinding(Taongdao102.A2Property, A2_Binding);

            Binding value_F_Bingding = new Binding("ch1.VolumeInput");
            value_F_Bingding.Source = quanju;
            value_F_Bingding.Mode = BindingMode.TwoWay;
            value_F_Bingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // With Delay 50, a value changed on the control is written to ch1.VolumeInput only
            // after 50 ms without a further change. Dragging therefore writes far fewer
            // intermediate values.
            value_F_Bingding.Delay = 50;
            this.CH12.SetBinding(Taongdao102.ValueProperty, value_F_Bingding);

            Binding isMute_F_Bingding = new Binding("ch1.muteInput");
            isMute_F_Bingding.Source = quanju;
            isMute_F_Bingding.Mode = BindingMode.TwoWay;
            isMute_F_Bingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH12.SetBinding(Taongdao102.isMuteProperty, isMute_F_Bingding);

            // Clip is bound OneWay, so the control only displays it and never writes it back.
            Binding state1_Variable_Binding = new Binding("ch_out1.Clip");
            state1_Variable_Binding.Source = quanju;
            state1_Variable_Binding.Mode = BindingMode.OneWay;
            state1_Variable_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH12.SetBinding(Taongdao102.state1Property, state1_Variable_Binding);
            Binding state2_Variable_Binding = new Binding("ch_out2.Clip");
            state2_Variable_Binding.Source = quanju;
            state2_Variable_Binding.Mode = BindingMode.OneWay;
            state2_Variable_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH12.SetBinding(Taongdao102.state2Property, state2_Variable_Binding);
            
            // These are plain assignments and not bindings. A later change to RMS_max is not
            // picked up until Binding() runs again.
            CH12.MaxV1 = quanju.ch_out1.RMS_max;
            CH12.MaxV2 = quanju.ch_out2.RMS_max;
            //绑定输出音量
            Binding V1_Binding_G = new Binding("ch1.VolumeInput");
            V1_Binding_G.Source = quanju;
            V1_Binding_G.Mode = BindingMode.TwoWay;
           V1_Binding_G.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            V1_Binding_G.Delay = 50;
            this.CH1.SetBinding(Tongdao101_U.ValueProperty, V1_Binding_G);

            Binding isMute_G_Bingding = new Binding("ch1.muteInput");
            isMute_G_Bingding.Source = quanju;
            isMute_G_Bingding.Mode = BindingMode.TwoWay;
            isMute_G_Bingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH1.SetBinding(Tongdao101_U.isMuteProperty, isMute_G_Bingding);
            //绑定动画
            Binding A1_Binding_G = new Binding("ch_out1.CHV");
            A1_Binding_G.Source = quanju;
            A1_Binding_G.Mode = BindingMode.OneWay;
            A1_Binding_G.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH1.SetBinding(Tongdao101_U.VProperty, A1_Binding_G);

            Binding A1_Binding_G1 = new Binding("ch_out1.CHA");
            A1_Binding_G1.Source = quanju;
            A1_Binding_G1.Mode = BindingMode.OneWay;
            A1_Binding_G1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH1.SetBinding(Tongdao101_U.AProperty, A1_Binding_G1);

            Binding state_Variable_Binding = new Binding("ch_out1.Clip");
            state_Variable_Binding.Source = quanju;
            state_Variable_Binding.Mode = BindingMode.OneWay;
            state_Variable_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH1.SetBinding(Tongdao101_U.StateProperty, state_Variable_Binding);
            CH1.MaxV = quanju.ch_out3.RMS_max;
        }
        /// <summary>
        /// Sets CH12 and CH1 to be enabled from myRankS properties, and reuses the same Binding
        /// object for both controls. When Uesr.IsFlow("f") holds, it also calls banSetVol and
        /// hiddenA on both.
        /// </summary>
        private void Binding_IsEnabled()
        {
            // 开关是否ture
            Binding Mute_Isenabled_Binding = new Binding("myRankS.input_Mute");
            // When Uesr.IsYW2to3() is true, the mute-enable source changes from myRankS.input_Mute
            // to myRankS.out_mute. Volume enabling always follows input_Vol.
            if (Uesr.IsYW2to3())
                Mute_Isenabled_Binding = new Binding("myRankS.out_mute");
            Mute_Isenabled_Binding.Source = quanju;
            Mute_Isenabled_Binding.Mode = BindingMode.OneWay;
            Mute_Isenabled_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH12.SetBinding(Taongdao102.MuteEnabledProperty, Mute_Isenabled_Binding);
            this.CH1.SetBinding(Tongdao101_U.MuteEnabledProperty, Mute_Isenabled_Binding);
            Binding Vol_Isenabled_Binding = new Binding("myRankS.input_Vol");
            Vol_Isenabled_Binding.Source = quanju;
            Vol_Isenabled_Binding.Mode = BindingMode.OneWay;
            Vol_Isenabled_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH12.SetBinding(Taongdao102.VolEnabledProperty, Vol_Isenabled_Binding);
            this.CH1.SetBinding(Tongdao101_U.VolEnabledProperty, Vol_Isenabled_Binding);
            
            if (Uesr.IsFlow("f"))
            {
                this.CH1.banSetVol();
                this.CH1.hiddenA();
                this.CH12.banSetVol();
                this.CH12.hiddenA();
            }
        }
        /// <summary>
        /// 根据芯片修改界面
        /// </summary>
        private void InitQ12E()
        {
            // When Uesr.IsFlow("b") holds, SetResourceReference binds CH12's two labels to the
            // "HF" and "SUB" resources dynamically. They then follow any later replacement of
            // those resources. Otherwise the labels keep their values.
            if(Uesr.IsFlow("b"))
            {
                this.CH12.SetResourceReference(Taongdao102.textProperty, "HF");
                this.CH12.SetResourceReference(Taongdao102.text1Property, "SUB");
            }
        }
        #endregion
        #endregion
    }
}
