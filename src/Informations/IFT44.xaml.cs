/*
 * Builds a WPF panel of up to four output channel strips (CH1 to CH4, each a TongDaos control) and
 * wires them to shared channel objects. The constructor sets the DataContext. Grid_Loaded then
 * binds each strip in code to the static QuanJu.CHn and QuanJu.CH_outn objects and calls its
 * helpers in a fixed order: trim unused strips, bind enable flags and names, set up bridged pairs,
 * and apply the device-specific limits chosen by the Uesr checks. After loading, CH_bridgeChange
 * keeps the bridge layout in step with each pair, and CH_OutNameClick lets the user rename an
 * output and then saves the names.
 */
using 上位机控制程序1.MyWindows;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.Informations
{
    /// <summary>
    /// IFT44.xaml 的交互逻辑
    /// </summary>
    public partial class IFT44 : UserControl
    {

        /// <summary>
        /// Instance used as the DataContext and as the Source for the myRankS and outNames paths,
        /// while the channel bindings use static members of QuanJu instead.
        /// </summary>
        QuanJu quanju = new QuanJu();

        public IFT44()
        {
            InitializeComponent();
            // Set after InitializeComponent, so bindings that have no explicit source resolve
            // against quanju from here on.
            this.DataContext = quanju;
        }

        // 输出通道显示

        public void TongDaoShow()
        {

            // OutTDNum drives both the column trimming below and the bridge guards in
            // InitChBridge, so they stay consistent only while it does not change after loading.
            int num = quanju.Basic.OutTDNum;
            // Removes Count minus num column definitions, always at index 0, so the grid ends with
            // num columns. For example, 4 columns and num 2 give i = 3 and 2, which is two
            // removals. With num or fewer columns already present, nothing is removed.
            for (int i = grid_row1.ColumnDefinitions.Count - 1; i >= num; i--)
            {
                grid_row1.ColumnDefinitions.RemoveAt(0);
            }
            // These checks cascade rather than exclude each other. With num 1 all three run, so
            // CH2 to CH4 and all three borders go and MinWidth ends at 200. With num 0 only the
            // first two run, leaving CH2 and a MinWidth of 400.
            if (num <= 3)
            {
                grid_row1.Children.Remove(CH4);
                grid_row1.Children.Remove(boder_CH3);
                grid_row1.Children.Remove(sp_brigde3);

                grid_row1.MinWidth = 550;
            }
            if (num <= 2)
            {
                grid_row1.Children.Remove(CH3);
                grid_row1.Children.Remove(boder_CH2);
               
                grid_row1.MinWidth = 400;
            }
            if (num == 1)
            {
                grid_row1.Children.Remove(CH2);
                grid_row1.Children.Remove(boder_CH1);
                grid_row1.MinWidth = 200;
                CH1.text = "";
            }
        }
          
        /// <summary>
        /// Every strip gets the same set of bindings. SignalType and VolumeInput come from the
        /// input-side QuanJu.CHn. CHV, CHA, CHT, Clip and CPCR come from the output-side
        /// QuanJu.CH_outn. Mute comes from either side. The bindings are attached before
        /// TongDaoShow removes strips from the grid, so removed strips still carry them.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // signalType binding
            Binding b_CH1 = new Binding("SignalType") { Source = QuanJu.CH1 };
            // OneWay, so the strip only shows the signal type and never writes it back.
            b_CH1.Mode = BindingMode.OneWay;
            b_CH1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH1.SetBinding(上位机控制程序1.Page.TongDaos.SignalTypeProperty, b_CH1);

            // vol binding
            Binding b_CH2 = new Binding("VolumeInput") { Source = QuanJu.CH1 };
            // TwoWay, so moving the strip's volume writes VolumeInput. Delay 50 makes WPF wait 50
            // ms after a change on the strip before updating the source.
            b_CH2.Mode = BindingMode.TwoWay;
            b_CH2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_CH2.Delay = 50;
            CH1.SetBinding(上位机控制程序1.Page.TongDaos.ValueProperty, b_CH2);
           

            // mute binding
            Binding b_CH3 = new Binding("muteInput") { Source = QuanJu.CH1 };
            // When Uesr.ISVN(112) is true, the mute toggle binds to muteOut of CH_out1 instead of
            // muteInput of CH1. Binding_IsEnabled makes the same switch for the mute enable flag,
            // so a change to one condition should be matched in the other.
            if (Uesr.ISVN(112))
            {
                b_CH3 = new Binding("muteOut") { Source = QuanJu.CH_out1 };
            }
            // TwoWay, so toggling mute on the strip writes whichever source property was chosen
            // above.
            b_CH3.Mode = BindingMode.TwoWay;
            b_CH3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH1.SetBinding(上位机控制程序1.Page.TongDaos.isMuteProperty, b_CH3);
            

            // CHV binding
            Binding B_V1 = new Binding("CHV") { Source = QuanJu.CH_out1 };
            // Meter readings are OneWay and only displayed.
            B_V1.Mode = BindingMode.OneWay;
            B_V1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH1.SetBinding(上位机控制程序1.Page.TongDaos.VProperty, B_V1);
            

            // CHA binding
            Binding B_A1 = new Binding("CHA") { Source = QuanJu.CH_out1 };
            B_A1.Mode = BindingMode.OneWay;
            B_A1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH1.SetBinding(上位机控制程序1.Page.TongDaos.AProperty, B_A1);
         

            // CHT binding
            Binding B_T1 = new Binding("CHT") { Source = QuanJu.CH_out1 };
            B_T1.Mode = BindingMode.OneWay;
            B_T1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH1.SetBinding(上位机控制程序1.Page.TongDaos.TProperty, B_T1);
         

            // clip/CPCR binding
            Binding B_CH4 = new Binding("Clip") { Source = QuanJu.CH_out1 };
            B_CH4.Mode = BindingMode.OneWay;
            B_CH4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Clip and CPCR both come from CH_out1 but feed two separate strip properties,
            // StateProperty and CPCRProperty.
            CH1.SetBinding(上位机控制程序1.Page.TongDaos.StateProperty, B_CH4);
         
            Binding B_CH4_CP = new Binding("CPCR") { Source = QuanJu.CH_out1 };
            B_CH4_CP.Mode = BindingMode.OneWay;
            B_CH4_CP.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH1.SetBinding(上位机控制程序1.Page.TongDaos.CPCRProperty, B_CH4_CP);
        

         // CH2  


            // signalType binding
            Binding b_CH22 = new Binding("SignalType") { Source = QuanJu.CH2 };
            // CH2 repeats the CH1 pattern with CH2 and CH_out2 as sources, including the ISVN(112)
            // mute switch.
            b_CH22.Mode = BindingMode.OneWay;
            b_CH22.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH2.SetBinding(上位机控制程序1.Page.TongDaos.SignalTypeProperty, b_CH22);
            

            // vol binding
            Binding b_CH12 = new Binding("VolumeInput") { Source = QuanJu.CH2 };
            b_CH12.Mode = BindingMode.TwoWay;
            b_CH12.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_CH12.Delay = 50;
            CH2.SetBinding(上位机控制程序1.Page.TongDaos.ValueProperty, b_CH12);
            

            // mute binding
            Binding b_CH13 = new Binding("muteInput") { Source = QuanJu.CH2 };
            if (Uesr.ISVN(112))
            {
                b_CH13 = new Binding("muteOut") { Source = QuanJu.CH_out2 };
            }
            b_CH13.Mode = BindingMode.TwoWay;
            b_CH13.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH2.SetBinding(上位机控制程序1.Page.TongDaos.isMuteProperty, b_CH13);
           

            // CHV binding
            Binding B_V2 = new Binding("CHV") { Source = QuanJu.CH_out2 };
            B_V2.Mode = BindingMode.OneWay;
            B_V2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH2.SetBinding(上位机控制程序1.Page.TongDaos.VProperty, B_V2);
           

            // CHA binding
            Binding B_A2 = new Binding("CHA") { Source = QuanJu.CH_out2 };
            B_A2.Mode = BindingMode.OneWay;
            B_A2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH2.SetBinding(上位机控制程序1.Page.TongDaos.AProperty, B_A2);
            

            // CHT binding
            Binding B_T2 = new Binding("CHT") { Source = QuanJu.CH_out2 };
            B_T2.Mode = BindingMode.OneWay;
            B_T2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH2.SetBinding(上位机控制程序1.Page.TongDaos.TProperty, B_T2);
          

            // clip binding
            Binding B_CH5 = new Binding("Clip") { Source = QuanJu.CH_out2 };
            B_CH5.Mode = BindingMode.OneWay;
            B_CH5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH2.SetBinding(上位机控制程序1.Page.TongDaos.StateProperty, B_CH5);
           

            // CPCR binding
            Binding B_CH5_CP = new Binding("CPCR") { Source = QuanJu.CH_out2 };
            B_CH5_CP.Mode = BindingMode.OneWay;
            B_CH5_CP.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH2.SetBinding(上位机控制程序1.Page.TongDaos.CPCRProperty, B_CH5_CP);
            

         // CH3

            // signalType binding
            Binding b_CH32 = new Binding("SignalType") { Source = QuanJu.CH3 };
            // CH3 repeats the pattern with CH3 and CH_out3.
            b_CH32.Mode = BindingMode.OneWay;
            b_CH32.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH3.SetBinding(上位机控制程序1.Page.TongDaos.SignalTypeProperty, b_CH32);
          

            // vol binding
            Binding b_CH23 = new Binding("VolumeInput") { Source = QuanJu.CH3 };
            b_CH23.Mode = BindingMode.TwoWay;
            b_CH23.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_CH23.Delay = 50;
            CH3.SetBinding(上位机控制程序1.Page.TongDaos.ValueProperty, b_CH23);
            

            // mute binding
            Binding b_CH14 = new Binding("muteInput") { Source = QuanJu.CH3 };
            if (Uesr.ISVN(112))
            {
                b_CH14 = new Binding("muteOut") { Source = QuanJu.CH_out3 };
            }
            b_CH14.Mode = BindingMode.TwoWay;
            b_CH14.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH3.SetBinding(上位机控制程序1.Page.TongDaos.isMuteProperty, b_CH14);
          

            // CHV binding
            Binding B_V3 = new Binding("CHV") { Source = QuanJu.CH_out3 };
            B_V3.Mode = BindingMode.OneWay;
            B_V3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH3.SetBinding(上位机控制程序1.Page.TongDaos.VProperty, B_V3);
            

            // CHA binding
            Binding B_A3 = new Binding("CHA") { Source = QuanJu.CH_out3 };
            B_A3.Mode = BindingMode.OneWay;
            B_A3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH3.SetBinding(上位机控制程序1.Page.TongDaos.AProperty, B_A3);
            

            // CHT binding
            Binding B_T3 = new Binding("CHT") { Source = QuanJu.CH_out3 };
            B_T3.Mode = BindingMode.OneWay;
            B_T3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH3.SetBinding(上位机控制程序1.Page.TongDaos.TProperty, B_T3);
            

            // clip binding
            Binding B_CH6 = new Binding("Clip") { Source = QuanJu.CH_out3 };
            B_CH6.Mode = BindingMode.OneWay;
            B_CH6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH3.SetBinding(上位机控制程序1.Page.TongDaos.StateProperty, B_CH6);
           

            // CPCR binding
            Binding B_CH6_CP = new Binding("CPCR") { Source = QuanJu.CH_out3 };
            B_CH6_CP.Mode = BindingMode.OneWay;
            B_CH6_CP.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH3.SetBinding(上位机控制程序1.Page.TongDaos.CPCRProperty, B_CH6_CP);
            

      // CH4

            // signalType binding
            Binding b_CH42 = new Binding("SignalType") { Source = QuanJu.CH4 };
            // CH4 repeats the pattern with CH4 and CH_out4.
            b_CH42.Mode = BindingMode.OneWay;
            b_CH42.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH4.SetBinding(上位机控制程序1.Page.TongDaos.SignalTypeProperty, b_CH42);
            

            // vol binding
            Binding b_CH7 = new Binding("VolumeInput") { Source = QuanJu.CH4 };
            b_CH7.Mode = BindingMode.TwoWay;
            b_CH7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_CH7.Delay = 50;
            CH4.SetBinding(上位机控制程序1.Page.TongDaos.ValueProperty, b_CH7);
            

            // mute binding
            Binding b_CH8 = new Binding("muteInput") { Source = QuanJu.CH4 };
            if (Uesr.ISVN(112))
            {
                b_CH8 = new Binding("muteOut") { Source = QuanJu.CH_out4 };
            }
            b_CH8.Mode = BindingMode.TwoWay;
            b_CH8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH4.SetBinding(上位机控制程序1.Page.TongDaos.isMuteProperty, b_CH8);
            

            // CHV binding
            Binding B_V4 = new Binding("CHV") { Source = QuanJu.CH_out4 };
            B_V4.Mode = BindingMode.OneWay;
            B_V4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH4.SetBinding(上位机控制程序1.Page.TongDaos.VProperty, B_V4);
           

            // CHA binding
            Binding B_A4 = new Binding("CHA") { Source = QuanJu.CH_out4 };
            B_A4.Mode = BindingMode.OneWay;
            B_A4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH4.SetBinding(上位机控制程序1.Page.TongDaos.AProperty, B_A4);
            

            // CHT binding
            Binding B_T4 = new Binding("CHT") { Source = QuanJu.CH_out4 };
            B_T4.Mode = BindingMode.OneWay;
            B_T4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH4.SetBinding(上位机控制程序1.Page.TongDaos.TProperty, B_T4);
         

            // clip binding
            Binding B_CH7 = new Binding("Clip") { Source = QuanJu.CH_out4 };
            B_CH7.Mode = BindingMode.OneWay;
            B_CH7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH4.SetBinding(上位机控制程序1.Page.TongDaos.StateProperty, B_CH7);
          
            // CPCR binding
            Binding B_CH7_CP = new Binding("CPCR") { Source = QuanJu.CH_out4 };
            B_CH7_CP.Mode = BindingMode.OneWay;
            B_CH7_CP.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH4.SetBinding(上位机控制程序1.Page.TongDaos.CPCRProperty, B_CH7_CP);
         

            // Runs after all bindings exist, because it only takes strips out of the grid and
            // leaves their bindings in place.
            TongDaoShow();

            Binding_IsEnabled();

            // Must run before setDeviceDK, which collapses the text2 labels that this call makes
            // visible.
            bindOutNames();

            Binding_bridge();

            // Runs after Binding_bridge so the layout starts from the current bridgeOut values
            // instead of waiting for a change event.
            InitChBridge();

            // The device-specific setups run last, so their fixed-gain and volume limits act on
            // strips that are already fully bound.
            setDeviceRENTANIX();

            setDeviceDK();
        }

        //outName 
        private void bindOutNames()
        {
            // The fixed letters CHA to CHD go on text. The editable output names appear in text2,
            // bound OneWay to Name1 to Name4 of QuanJu.OutNames, so the shown names follow
            // OutNames.
            CH1.text = "CHA";
            CH2.text = "CHB";
            CH3.text = "CHC";
            CH4.text = "CHD";
            CH1.text2.Visibility = Visibility.Visible;
            CH2.text2.Visibility = Visibility.Visible;
            CH3.text2.Visibility = Visibility.Visible;
            CH4.text2.Visibility = Visibility.Visible;
            Binding Bline1 = new Binding("Name1") { Source = QuanJu.OutNames };
            Bline1.Mode = BindingMode.OneWay;
            CH1.text2.SetBinding(TextBlock.TextProperty, Bline1);

            Binding Bline2 = new Binding("Name2") { Source = QuanJu.OutNames };
            Bline2.Mode = BindingMode.OneWay;
            CH2.text2.SetBinding(TextBlock.TextProperty, Bline2);

            Binding Bline3 = new Binding("Name3") { Source = QuanJu.OutNames };
            Bline3.Mode = BindingMode.OneWay;
            CH3.text2.SetBinding(TextBlock.TextProperty, Bline3);

            Binding Bline4 = new Binding("Name4") { Source = QuanJu.OutNames };
            Bline4.Mode = BindingMode.OneWay;
            CH4.text2.SetBinding(TextBlock.TextProperty, Bline4);
            // bor_txt2 is shown only under IsRF_Software, the same condition CH_OutNameClick
            // checks before allowing a rename.
            if (Uesr.IsRF_Software())
            {
                CH1.bor_txt2.Visibility = Visibility.Visible;
                CH2.bor_txt2.Visibility = Visibility.Visible;
                CH3.bor_txt2.Visibility = Visibility.Visible;
                CH4.bor_txt2.Visibility = Visibility.Visible;
            }

        }
        /// <summary>
        /// One Binding object per flag is attached to all four strips. WPF allows a Binding to be
        /// reused across targets, and each SetBinding creates its own expression. All strips
        /// therefore share one mute enable state and one volume enable state read through
        /// quanju.myRankS.
        /// </summary>
        private void Binding_IsEnabled()
        {
            // mute
            Binding b1 = new Binding("myRankS.input_Mute") { Source = this.quanju };
            // Mirrors the ISVN(112) switch in Grid_Loaded so the enable flag comes from the same
            // side as the mute value.
            if (Uesr.ISVN(112))
            {
                b1 = new Binding("myRankS.out_mute") { Source = quanju };
            }
            b1.Mode = BindingMode.OneWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH1.SetBinding(上位机控制程序1.Page.TongDaos.MuteEnabledProperty, b1);
            CH2.SetBinding(上位机控制程序1.Page.TongDaos.MuteEnabledProperty, b1);
            CH3.SetBinding(上位机控制程序1.Page.TongDaos.MuteEnabledProperty, b1);
            CH4.SetBinding(上位机控制程序1.Page.TongDaos.MuteEnabledProperty, b1);
            // vol
            Binding b2 = new Binding("myRankS.input_Vol") { Source = this.quanju };
            b2.Mode = BindingMode.OneWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH1.SetBinding(上位机控制程序1.Page.TongDaos.VolEnabledProperty, b2);
            CH2.SetBinding(上位机控制程序1.Page.TongDaos.VolEnabledProperty, b2);
            CH3.SetBinding(上位机控制程序1.Page.TongDaos.VolEnabledProperty, b2);
            CH4.SetBinding(上位机控制程序1.Page.TongDaos.VolEnabledProperty, b2);
        }

        private void Binding_bridge()
        {
            // Bridging is stored on the first channel of each pair (CH_out1, CH_out3) but bound to
            // the second strip (CH2, CH4). CH_bridgeChange and InitChBridge depend on this pairing
            // of 1 with 2 and 3 with 4.
            Binding b1 = new Binding("bridgeOut") { Source = QuanJu.CH_out1 };
            b1.Mode = BindingMode.OneWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH2.SetBinding(上位机控制程序1.Page.TongDaos.BridgeProperty, b1);

            Binding b2 = new Binding("bridgeOut") { Source = QuanJu.CH_out3 };
            b2.Mode = BindingMode.OneWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH4.SetBinding(上位机控制程序1.Page.TongDaos.BridgeProperty, b2);
            
        }

        private void InitChBridge()
        {
            // Applies the current bridge state once at load, using the same margin and visibility
            // that CH_bridgeChange sets on later changes. The guards match TongDaoShow: pair 1
            // needs CH2 (OutTDNum > 1) and pair 3 needs CH4 (OutTDNum > 3). For example, OutTDNum
            // 3 updates pair 1 only, because boder_CH3 and sp_brigde3 were already removed.
            if (quanju.Basic.OutTDNum > 1)
            {
                if (QuanJu.CH_out1.bridgeOut)
                {
                    // A bridged pair pushes boder_CH1 down by 50 while sp_brigde1 is visible. The
                    // unbridged branch restores a zero margin and collapses the span.
                    boder_CH1.Margin = new Thickness(0, 50, 0, 0);
                    sp_brigde1.Visibility = Visibility.Visible;
                }
                else
                {
                    boder_CH1.Margin = new Thickness(0, 0, 0, 0);
                    sp_brigde1.Visibility = Visibility.Collapsed;
                }
            }
            if (quanju.Basic.OutTDNum > 3)
            {
                if (QuanJu.CH_out3.bridgeOut)
                {
                    boder_CH3.Margin = new Thickness(0, 50, 0, 0);
                    sp_brigde3.Visibility = Visibility.Visible;
                }
                else
                {
                    boder_CH3.Margin = new Thickness(0, 0, 0, 0);
                    sp_brigde3.Visibility = Visibility.Collapsed;
                }
            }

        }

        private void CH_bridgeChange(object sender, RoutedEventArgs e)
        {
            // Reads the new Bridge value from the strip that raised the event and updates its
            // pair's layout according to the strip's Name. Only CH2 and CH4 have a Bridge binding,
            // so any other name falls through both switches and changes nothing.
            上位机控制程序1.Page.TongDaos CH = sender as 上位机控制程序1.Page.TongDaos;
            bool a = CH.Bridge;
            if (a)
            {
                switch (CH.Name)
                {
                    case "CH2":
                        boder_CH1.Margin = new Thickness(0, 50, 0, 0);
                        sp_brigde1.Visibility = Visibility.Visible;
                        break;
                    case "CH4":
                        boder_CH3.Margin = new Thickness(0, 50, 0, 0);
                        sp_brigde3.Visibility = Visibility.Visible;
                        break;
                }
            }
            else
            {
                switch (CH.Name)
                {
                    case "CH2":
                        boder_CH1.Margin = new Thickness(0, 0, 0, 0);
                        sp_brigde1.Visibility = Visibility.Collapsed;
                        break;
                    case "CH4":
                        boder_CH3.Margin = new Thickness(0, 0, 0, 0);
                        sp_brigde3.Visibility = Visibility.Collapsed;
                        break;
                }
            }
        }

        // RENTANIX 定制
        private void setDeviceRENTANIX()
        {
            // Runs only when Uesr.IsFlow("E") is true, and changes CH1 and CH2 only. CH3 and CH4
            // keep the state Grid_Loaded gave them.
            if (!Uesr.IsFlow("E"))
                return;

            CH1.Max = 0;
            CH2.Max = 0;
            CH1.banSetVol();
            CH2.banSetVol();
            CH1.IsFixedGain = true;
            CH2.IsFixedGain = true;
            // All four bindings here read CH1.GainInput, so CH2 shows channel 1's gain and SEN
            // values instead of its own. tb_bridge1 gets that gain through gain2BridgeGain.
            Binding b1 = new Binding("GainInput") { Source = QuanJu.CH1 };
            b1.Mode = BindingMode.OneWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b1.Converter = new gain2BridgeGain();
            tb_bridge1.SetBinding(TextBox.TextProperty, b1);

            Binding b2 = new Binding("GainInput") { Source = QuanJu.CH1 };
            b2.Mode = BindingMode.OneWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CH1.SetBinding(上位机控制程序1.Page.TongDaos.gainProperty, b2);
            CH2.SetBinding(上位机控制程序1.Page.TongDaos.gainProperty, b2);

            Binding b3 = new Binding("GainInput") { Source = QuanJu.CH1 };
            b3.Mode = BindingMode.OneWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b3.Converter = new fixedGain2SEN();
            CH1.SetBinding(上位机控制程序1.Page.TongDaos.SENProperty, b3);
            CH2.SetBinding(上位机控制程序1.Page.TongDaos.SENProperty, b3);

            Binding b4 = new Binding("GainInput") { Source = QuanJu.CH1 };
            b4.Mode = BindingMode.OneWay;
            b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b4.Converter = new fixedGain2SEN();
            // The only difference from b3 is ConverterParameter 1. fixedGain2SEN receives the
            // boxed int 1 for SEN1, and receives null (the default) for SEN.
            b4.ConverterParameter = 1;
            CH1.SetBinding(上位机控制程序1.Page.TongDaos.SEN1Property, b4);
            CH2.SetBinding(上位机控制程序1.Page.TongDaos.SEN1Property, b4);
        }

        // DK 定制
        private void setDeviceDK()
        {
            // Runs only when Uesr.IsFlow("C") is true and, like setDeviceRENTANIX, changes only
            // CH1 and CH2.
            if (!Uesr.IsFlow("C"))
                return;

            CH1.Max = 0;
            CH2.Max = 0;
            CH1.banSetVol();
            CH2.banSetVol();
            CH1.IsFixedGain = true;
            CH2.IsFixedGain = true;
            // Indexes row 8 directly, so gds needs at least nine row definitions or this throws
            // ArgumentOutOfRangeException. A height of 0 hides the row without removing it.
            CH1.gds.RowDefinitions[8].Height = new GridLength(0);
            CH2.gds.RowDefinitions[8].Height = new GridLength(0);
            // Grid_Loaded calls this after bindOutNames, so this collapse overrides the Visible
            // value set there.
            CH1.text2.Visibility = Visibility.Collapsed;
            CH2.text2.Visibility = Visibility.Collapsed;
            // Assigned after the OneWay SignalType binding in Grid_Loaded, so 0 is the last value
            // written at load.
            CH1.SignalType = 0;
            CH2.SignalType = 0;
            // The parentheses make the addition numeric before the string is joined. MaxGain 26
            // gives "32dB", while without them the result would be "266dB".
            tb_bridge1.Text = (QuanJu.Basic1.MaxGain + 6) + "dB";
        }

        // 116 定制
        private void setMIDARA116()
        {
            if (!Uesr.IsMIDARA_Software() || !Uesr.IsFlow("B"))
                return;
            int v = quanju.Basic.BasicDevice.V_Tag;
        }


        private void CH_OutNameClick(object sender, RoutedEventArgs e)
        {
            // Renaming is available only under IsRF_Software; otherwise the click has no effect.
            if (!Uesr.IsRF_Software())
                return;
            上位机控制程序1.Page.TongDaos tongdao = sender as 上位机控制程序1.Page.TongDaos;
            Window_inputText ww = new Window_inputText();
            // The dialog receives the strip's fixed letter (such as "CHA") first, then the prompt
            // text, then the current name as its preset. FindResource throws if the key
            // Enter_a_new_output_name cannot be found from this control.
            string showText = ww.showTextMessage(tongdao.text, (string)this.FindResource("Enter_a_new_output_name"), tongdao.text2.Text);
            // An empty answer, or one equal to the current name, ends here, so nothing is written
            // or saved.
            if (showText == "" || showText == tongdao.text2.Text)
                return;
            // Strip names CH1 to CH4 map to zero-based indices 0 to 3 for setOutName. Any other
            // name writes nothing, but the save below still runs.
            switch (tongdao.Name)
            {
                case "CH1":
                    quanju.outNames.setOutName(0, showText);
                    break;
                case "CH2":
                    quanju.outNames.setOutName(1, showText);
                    break;
                case "CH3":
                    quanju.outNames.setOutName(2, showText);
                    break;
                case "CH4":
                    quanju.outNames.setOutName(3, showText);
                    break;
            }
            // Called once per accepted answer, after setOutName, with null as its argument.
            上位机控制程序1.FileTools.FalseSpeaker.SaveDeviceFNames(null);
        }

     
    }
}
