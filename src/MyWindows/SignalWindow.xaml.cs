/*
 * Shows up to eight Sound_Source controls, one per input channel, each bound two-way to the
 * matching chN properties of a QuanJu instance that is also the window's data context. On load,
 * rows for channels beyond QuanJu.Basic1.InputTDNum are collapsed and the window shrinks to fit.
 * All eight controls are then bound. The title label switches to another resource when
 * Uesr.IsRF_Software() holds.
 */
using System.Windows;
using static 上位机控制程序1.Struct_test;
using System.Windows.Controls;
using 上位机控制程序1.Udp;
using System.Windows.Input;
using System.Windows.Data;
using System.Timers;
using 上位机控制程序1.MyControls;
using System.Windows.Media.Effects;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// SignalWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SignalWindow : Window
    {
        QuanJu quan = new QuanJu();
        public SignalWindow()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.DataContext = quan;
        }
        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Binds five properties of ss (signal type, analog and digital delay, analog and digital
        /// gain) to paths built from chNum; for example, chNum 3 gives "ch3.SignalType",
        /// "ch3.Delay_Ana" and so on. Each binding is TwoWay with the PropertyChanged trigger and
        /// Delay 50, so quan is updated 50 ms after the control stops changing rather than on every
        /// intermediate value.
        /// </summary>
        public void BindingUser(Sound_Source ss,int chNum)
        {
            Binding bingding_SignalType = new Binding(("ch" + chNum + ".SignalType"));
            bingding_SignalType.Source = quan;
            bingding_SignalType.Mode = BindingMode.TwoWay;
            bingding_SignalType.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            bingding_SignalType.Delay = 50;
            ss.SetBinding(Sound_Source.SignalTypeProperty, bingding_SignalType);

            Binding bingding_Delay_Ana = new Binding(("ch" + chNum + ".Delay_Ana"));
            bingding_Delay_Ana.Source = quan;
            bingding_Delay_Ana.Mode = BindingMode.TwoWay;
            bingding_Delay_Ana.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            bingding_Delay_Ana.Delay = 50;
            ss.SetBinding(Sound_Source.Delay_AnaProperty, bingding_Delay_Ana);

            Binding bingding_Delay_Dig = new Binding(("ch" + chNum + ".Delay_Dig"));
            bingding_Delay_Dig.Source = quan;
            bingding_Delay_Dig.Mode = BindingMode.TwoWay;
            bingding_Delay_Dig.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            bingding_Delay_Dig.Delay = 50;
            ss.SetBinding(Sound_Source.Delay_DigProperty, bingding_Delay_Dig);

            Binding bingding_Gain_Ana = new Binding(("ch" + chNum + ".Gain_Ana"));
            bingding_Gain_Ana.Source = quan;
            bingding_Gain_Ana.Mode = BindingMode.TwoWay;
            bingding_Gain_Ana.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            bingding_Gain_Ana.Delay = 50;
            ss.SetBinding(Sound_Source.Gain_AnaProperty, bingding_Gain_Ana);

            Binding bingding_Gain_Dig = new Binding(("ch" + chNum + ".Gain_Dig"));
            bingding_Gain_Dig.Source = quan;
            bingding_Gain_Dig.Mode = BindingMode.TwoWay;
            bingding_Gain_Dig.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            bingding_Gain_Dig.Delay = 50;
            ss.SetBinding(Sound_Source.Gain_DigProperty, bingding_Gain_Dig);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The checks cascade, so several can apply and the last one sets Height. For example,
            // chmax 3 collapses rows 3 to 7 and sets Height to 430, while chmax 1 collapses rows 1
            // to 7 and ends at Height 190 with svs at 140. With 4, only rows 4 to 7 hide and the
            // XAML heights stay; with 5 or more, nothing changes.
            int chmax =QuanJu.Basic1. InputTDNum;
            if(chmax<5)
            {
                gds.RowDefinitions[4].Height = new GridLength(0);
                gds.RowDefinitions[5].Height = new GridLength(0);
                gds.RowDefinitions[6].Height = new GridLength(0);
                gds.RowDefinitions[7].Height = new GridLength(0);
            }
            if (chmax < 4)
            {
                gds.RowDefinitions[3].Height = new GridLength(0);
                Height = 430;
                svs.Height = 380;
            }
            if (chmax < 3)
            {
                gds.RowDefinitions[2].Height = new GridLength(0);
                Height = 310;
                svs.Height = 260;
            }
            if (chmax < 2)
            {
                gds.RowDefinitions[1].Height = new GridLength(0);
                Height = 190;
                svs.Height = 140;
            }
            // All eight controls are bound regardless of the channel count, including those in
            // collapsed rows.
            BindingUser(user_soure1, 1);
            BindingUser(user_soure2, 2);
            BindingUser(user_soure3, 3);
            BindingUser(user_soure4, 4);
            BindingUser(user_soure5, 5);
            BindingUser(user_soure6, 6);
            BindingUser(user_soure7, 7);
            BindingUser(user_soure8, 8);
            setRF_lable();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        public void setRF_lable()
        {
            if(Uesr.IsRF_Software())
            {
                // SetResourceReference ties the title to the "input" resource dynamically, so it
                // follows later changes to that resource.
                la_title.SetResourceReference(Label.ContentProperty, "input");               
            }
        }

    }
}
