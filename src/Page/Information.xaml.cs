/*
 * Builds the channel overview panel. It binds eight channel strips and four paired gain controls
 * to channel objects reached through the QuanJu type, then hides the columns and controls beyond
 * the configured output channel count. The constructor makes a new QuanJu instance the
 * DataContext, and that instance's Basic.OutTDNum supplies the channel count. Grid_Loaded creates
 * every binding first and only then calls TongDaoShow, so all eight strips are bound even if some
 * are removed afterwards. TongDaoShow trims grid_row1 in cascading steps, with each smaller count
 * also taking every removal made for the larger counts.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;


namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Information.xaml 的交互逻辑
    /// </summary>
    public partial class Information : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the XAML tree before the DataContext is assigned, and quanju
        /// already exists here because field initializers run before the constructor body.
        /// </summary>
        public Information()
        {
            InitializeComponent();
            this.DataContext = this.quanju;
        }
        /// <summary>
        /// This instance supplies the channel count read by TongDaoShow, while the per-channel
        /// binding sources in Grid_Loaded are reached through the QuanJu type itself, not through
        /// this instance.
        /// </summary>
        QuanJu quanju = new QuanJu();

        /************************************************************************
         *                                   通道显示
         * *********************************************************************/
        public void TongDaoShow()
        {
            // Num is the configured number of output channels; with Num of eight or more none of
            // the threshold blocks below run.
            int Num = this.quanju.Basic.OutTDNum;
            // Removes column definitions until only Num remain, always taking index 0, so the last
            // Num definitions are the ones kept. Example: eight columns and Num 5 gives i = 7, 6,
            // 5, which is three removals and leaves five columns. If the grid already has Num or
            // fewer columns the loop does nothing, and Num 0 removes them all.
            for (int i = this.grid_row1.ColumnDefinitions.Count - 1; i >= Num; i--)
            {
                this.grid_row1.ColumnDefinitions.RemoveAt(0);
            }
            // The checks are separate ifs, not else-if, so each block also runs for every smaller
            // Num. Later blocks add their removals on top of the earlier ones, and the last
            // MinWidth assigned wins. For Num 7 only this block runs: CH8 goes and gain78 is
            // narrowed to one column because its second channel is gone.
            if (Num <= 7)
            {
                this.grid_row1.Children.Remove(this.CH8);
                this.grid_row1.MinWidth = 750;
                Grid.SetColumnSpan(this.gain78, 1);
            }
            // With six or fewer channels the whole seventh and eighth pair goes: the shared gain
            // control, both strips and CH7's border. MinWidth stays at 750.
            if (Num <= 6)
            {
                this.grid_row1.Children.Remove(this.gain78);
                this.grid_row1.Children.Remove(this.CH8);

                this.grid_row1.Children.Remove(this.CH7);
                this.grid_row1.Children.Remove(this.boder_CH7);
                this.grid_row1.MinWidth = 750;
            }

            // Num 5 mirrors the seven-channel case for the fifth and sixth pair: CH6 goes and
            // gain56 shrinks to a single column, while MinWidth keeps the 750 set above.
            if (Num <= 5)
            {
                this.grid_row1.Children.Remove(this.CH6);
                Grid.SetColumnSpan(this.gain56, 1);
            }
            // Num 4 or fewer drops the fifth and sixth pair completely, together with CH5's
            // border, and lowers MinWidth to 600.
            if (Num <= 4)
            {
                this.grid_row1.Children.Remove(this.gain56);
                this.grid_row1.Children.Remove(this.CH6);

                this.grid_row1.Children.Remove(this.CH5);
                this.grid_row1.Children.Remove(this.boder_CH5);
                this.grid_row1.MinWidth = 600;
            }
            // For Num 3, CH4 is removed, gain34 covers one column and MinWidth becomes 550. For
            // Num 2 and 1 the following blocks lower it again to 400.
            if (Num <= 3)
            {
                this.grid_row1.Children.Remove(this.CH4);
                Grid.SetColumnSpan(this.gain34, 1);
                this.grid_row1.MinWidth = 550;
            }
            // Num 2 or fewer removes the third and fourth pair with CH3's border, leaving CH1, CH2
            // and gain12 as the named controls still in the grid.
            if (Num <= 2)
            {
                this.grid_row1.Children.Remove(this.gain34);
                this.grid_row1.Children.Remove(this.CH3);
                this.grid_row1.Children.Remove(this.boder_CH3);
                this.grid_row1.MinWidth = 400;
            }
            // This block uses equality, not <=, so a Num of 0 or below skips it and keeps CH2 on
            // screen while every other pair has been removed. For Num 1, CH2 goes, gain12 spans
            // one column and CH1's text property is cleared.
            if (Num == 1)
            {
                this.grid_row1.Children.Remove(this.CH2);
                Grid.SetColumnSpan(this.gain12, 1);
                this.grid_row1.MinWidth = 400;
                this.CH1.text = "";
            }

        }

        /// <summary>
        /// Creates every binding in code. Each binding is TwoWay with the PropertyChanged trigger,
        /// so a change in a control is written to its source object as soon as the control's
        /// property changes.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            //绑定通道增益界面
            Binding b10 = new Binding("GainInput") { Source = QuanJu.CH1 };
            b10.Mode = BindingMode.TwoWay;
            b10.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Only the first channel of each pair feeds a gain control: gain12 reads and writes
            // CH1's GainInput, and no binding here touches the GainInput of CH2, CH4, CH6 or CH8.
            this.gain12.SetBinding(上位机控制程序1.Page.Page_Gian.GaIn_ValueProperty, b10);

            Binding b30 = new Binding("GainInput") { Source = QuanJu.CH3 };
            b30.Mode = BindingMode.TwoWay;
            b30.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.gain34.SetBinding(上位机控制程序1.Page.Page_Gian.GaIn_ValueProperty, b30);

            Binding b50 = new Binding("GainInput") { Source = QuanJu.CH5 };
            b50.Mode = BindingMode.TwoWay;
            b50.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.gain56.SetBinding(上位机控制程序1.Page.Page_Gian.GaIn_ValueProperty, b50);

            Binding b70 = new Binding("GainInput") { Source = QuanJu.CH7 };
            b70.Mode = BindingMode.TwoWay;
            b70.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.gain78.SetBinding(上位机控制程序1.Page.Page_Gian.GaIn_ValueProperty, b70);

            //绑定CH1
            Binding bCH1V = new Binding("VolumeInput") { Source = QuanJu.CH1 };
            bCH1V.Mode = BindingMode.TwoWay;
            bCH1V.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Each strip gets five bindings. VolumeInput and muteInput come from the channel
            // object QuanJu.CHn, while CHV, CHA and CHT come from the separate output object
            // QuanJu.CH_outn.
            this.CH1.SetBinding(TongDaos.ValueProperty, bCH1V);

            Binding bCH1m = new Binding("muteInput") { Source = QuanJu.CH1 };
            bCH1m.Mode = BindingMode.TwoWay;
            bCH1m.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH1.SetBinding(TongDaos.isMuteProperty, bCH1m);

            // The meter values CHV, CHA and CHT are bound TwoWay as well, so the strip can also
            // write them back to CH_out1.
            Binding bCH1vumeter = new Binding("CHV") { Source = QuanJu.CH_out1 };
            bCH1vumeter.Mode = BindingMode.TwoWay;
            bCH1vumeter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH1.SetBinding(TongDaos.VProperty, bCH1vumeter);

            Binding bCH1Amplitude = new Binding("CHA") { Source = QuanJu.CH_out1 };
            bCH1Amplitude.Mode = BindingMode.TwoWay;
            bCH1Amplitude.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH1.SetBinding(TongDaos.AProperty, bCH1Amplitude);

            Binding bCH1vumeterNum = new Binding("CHT") { Source = QuanJu.CH_out1 };
            bCH1vumeterNum.Mode = BindingMode.TwoWay;
            bCH1vumeterNum.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH1.SetBinding(TongDaos.TProperty, bCH1vumeterNum);


            //绑定CH2
            Binding bCH2V = new Binding("VolumeInput") { Source = QuanJu.CH2 };
            bCH2V.Mode = BindingMode.TwoWay;
            bCH2V.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // CH2 repeats the CH1 pattern with QuanJu.CH2 and QuanJu.CH_out2, and its strip stays
            // visible for any Num other than 1.
            this.CH2.SetBinding(TongDaos.ValueProperty, bCH2V);

            Binding bCH2m = new Binding("muteInput") { Source = QuanJu.CH2 };
            bCH2m.Mode = BindingMode.TwoWay;
            bCH2m.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH2.SetBinding(TongDaos.isMuteProperty, bCH2m);

            Binding bCH2vumeter = new Binding("CHV") { Source = QuanJu.CH_out2 };
            bCH2vumeter.Mode = BindingMode.TwoWay;
            bCH2vumeter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH2.SetBinding(TongDaos.VProperty, bCH2vumeter);

            Binding bCH2Amplitude = new Binding("CHA") { Source = QuanJu.CH_out2 };
            bCH2Amplitude.Mode = BindingMode.TwoWay;
            bCH2Amplitude.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH2.SetBinding(TongDaos.AProperty, bCH2Amplitude);

            Binding bCH2vumeterNum = new Binding("CHT") { Source = QuanJu.CH_out2 };
            bCH2vumeterNum.Mode = BindingMode.TwoWay;
            bCH2vumeterNum.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH2.SetBinding(TongDaos.TProperty, bCH2vumeterNum);

            //绑定CH3
            Binding bCH3V = new Binding("VolumeInput") { Source = QuanJu.CH3 };
            bCH3V.Mode = BindingMode.TwoWay;
            bCH3V.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // CH3 binds to QuanJu.CH3 and CH_out3, and TongDaoShow removes this strip when Num is
            // 2 or less.
            this.CH3.SetBinding(TongDaos.ValueProperty, bCH3V);

            Binding bCH3m = new Binding("muteInput") { Source = QuanJu.CH3 };
            bCH3m.Mode = BindingMode.TwoWay;
            bCH3m.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH3.SetBinding(TongDaos.isMuteProperty, bCH3m);

            Binding bCH3vumeter = new Binding("CHV") { Source = QuanJu.CH_out3 };
            bCH3vumeter.Mode = BindingMode.TwoWay;
            bCH3vumeter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH3.SetBinding(TongDaos.VProperty, bCH3vumeter);

            Binding bCH3Amplitude = new Binding("CHA") { Source = QuanJu.CH_out3 };
            bCH3Amplitude.Mode = BindingMode.TwoWay;
            bCH3Amplitude.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH3.SetBinding(TongDaos.AProperty, bCH3Amplitude);

            Binding bCH3vumeterNum = new Binding("CHT") { Source = QuanJu.CH_out3 };
            bCH3vumeterNum.Mode = BindingMode.TwoWay;
            bCH3vumeterNum.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH3.SetBinding(TongDaos.TProperty, bCH3vumeterNum);

            //绑定CH4
            Binding bCH4V = new Binding("VolumeInput") { Source = QuanJu.CH4 };
            bCH4V.Mode = BindingMode.TwoWay;
            bCH4V.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // CH4 uses QuanJu.CH4 and CH_out4 and is removed when Num is 3 or less.
            this.CH4.SetBinding(TongDaos.ValueProperty, bCH4V);

            Binding bCH4m = new Binding("muteInput") { Source = QuanJu.CH4 };
            bCH4m.Mode = BindingMode.TwoWay;
            bCH4m.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH4.SetBinding(TongDaos.isMuteProperty, bCH4m);

            Binding bCH4vumeter = new Binding("CHV") { Source = QuanJu.CH_out4 };
            bCH4vumeter.Mode = BindingMode.TwoWay;
            bCH4vumeter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH4.SetBinding(TongDaos.VProperty, bCH4vumeter);

            Binding bCH4Amplitude = new Binding("CHA") { Source = QuanJu.CH_out4 };
            bCH4Amplitude.Mode = BindingMode.TwoWay;
            bCH4Amplitude.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH4.SetBinding(TongDaos.AProperty, bCH4Amplitude);

            Binding bCH4vumeterNum = new Binding("CHT") { Source = QuanJu.CH_out4 };
            bCH4vumeterNum.Mode = BindingMode.TwoWay;
            bCH4vumeterNum.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH4.SetBinding(TongDaos.TProperty, bCH4vumeterNum);

            //绑定CH5
            Binding bCH5V = new Binding("VolumeInput") { Source = QuanJu.CH5 };
            bCH5V.Mode = BindingMode.TwoWay;
            bCH5V.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // CH5 uses QuanJu.CH5 and CH_out5 and is removed when Num is 4 or less.
            this.CH5.SetBinding(TongDaos.ValueProperty, bCH5V);

            Binding bCH5m = new Binding("muteInput") { Source = QuanJu.CH5 };
            bCH5m.Mode = BindingMode.TwoWay;
            bCH5m.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH5.SetBinding(TongDaos.isMuteProperty, bCH5m);

            Binding bCH5vumeter = new Binding("CHV") { Source = QuanJu.CH_out5 };
            bCH5vumeter.Mode = BindingMode.TwoWay;
            bCH5vumeter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH5.SetBinding(TongDaos.VProperty, bCH5vumeter);

            Binding bCH5Amplitude = new Binding("CHA") { Source = QuanJu.CH_out5 };
            bCH5Amplitude.Mode = BindingMode.TwoWay;
            bCH5Amplitude.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH5.SetBinding(TongDaos.AProperty, bCH5Amplitude);

            Binding bCH5vumeterNum = new Binding("CHT") { Source = QuanJu.CH_out5 };
            bCH5vumeterNum.Mode = BindingMode.TwoWay;
            bCH5vumeterNum.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH5.SetBinding(TongDaos.TProperty, bCH5vumeterNum);

            //绑定CH6
            Binding bCH6V = new Binding("VolumeInput") { Source = QuanJu.CH6 };
            bCH6V.Mode = BindingMode.TwoWay;
            bCH6V.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // CH6 uses QuanJu.CH6 and CH_out6 and is removed when Num is 5 or less.
            this.CH6.SetBinding(TongDaos.ValueProperty, bCH6V);

            Binding bCH6m = new Binding("muteInput") { Source = QuanJu.CH6 };
            bCH6m.Mode = BindingMode.TwoWay;
            bCH6m.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH6.SetBinding(TongDaos.isMuteProperty, bCH6m);

            Binding bCH6vumeter = new Binding("CHV") { Source = QuanJu.CH_out6 };
            bCH6vumeter.Mode = BindingMode.TwoWay;
            bCH6vumeter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH6.SetBinding(TongDaos.VProperty, bCH6vumeter);

            Binding bCH6Amplitude = new Binding("CHA") { Source = QuanJu.CH_out6 };
            bCH6Amplitude.Mode = BindingMode.TwoWay;
            bCH6Amplitude.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH6.SetBinding(TongDaos.AProperty, bCH6Amplitude);

            Binding bCH6vumeterNum = new Binding("CHT") { Source = QuanJu.CH_out6 };
            bCH6vumeterNum.Mode = BindingMode.TwoWay;
            bCH6vumeterNum.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH6.SetBinding(TongDaos.TProperty, bCH6vumeterNum);

            //绑定CH7
            Binding bCH7V = new Binding("VolumeInput") { Source = QuanJu.CH7 };
            bCH7V.Mode = BindingMode.TwoWay;
            bCH7V.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // CH7 uses QuanJu.CH7 and CH_out7 and is removed when Num is 6 or less.
            this.CH7.SetBinding(TongDaos.ValueProperty, bCH7V);

            Binding bCH7m = new Binding("muteInput") { Source = QuanJu.CH7 };
            bCH7m.Mode = BindingMode.TwoWay;
            bCH7m.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH7.SetBinding(TongDaos.isMuteProperty, bCH7m);

            Binding bCH7vumeter = new Binding("CHV") { Source = QuanJu.CH_out7 };
            bCH7vumeter.Mode = BindingMode.TwoWay;
            bCH7vumeter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH7.SetBinding(TongDaos.VProperty, bCH7vumeter);

            Binding bCH7Amplitude = new Binding("CHA") { Source = QuanJu.CH_out7 };
            bCH7Amplitude.Mode = BindingMode.TwoWay;
            bCH7Amplitude.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH7.SetBinding(TongDaos.AProperty, bCH7Amplitude);

            Binding bCH7vumeterNum = new Binding("CHT") { Source = QuanJu.CH_out7 };
            bCH7vumeterNum.Mode = BindingMode.TwoWay;
            bCH7vumeterNum.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH7.SetBinding(TongDaos.TProperty, bCH7vumeterNum);

            //绑定CH8
            Binding bCH8V = new Binding("VolumeInput") { Source = QuanJu.CH8 };
            bCH8V.Mode = BindingMode.TwoWay;
            bCH8V.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // CH8 uses QuanJu.CH8 and CH_out8 and is removed when Num is 7 or less.
            this.CH8.SetBinding(TongDaos.ValueProperty, bCH8V);

            Binding bCH8m = new Binding("muteInput") { Source = QuanJu.CH8 };
            bCH8m.Mode = BindingMode.TwoWay;
            bCH8m.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH8.SetBinding(TongDaos.isMuteProperty, bCH8m);

            Binding bCH8vumeter = new Binding("CHV") { Source = QuanJu.CH_out8 };
            bCH8vumeter.Mode = BindingMode.TwoWay;
            bCH8vumeter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH8.SetBinding(TongDaos.VProperty, bCH8vumeter);

            Binding bCH8Amplitude = new Binding("CHA") { Source = QuanJu.CH_out8 };
            bCH8Amplitude.Mode = BindingMode.TwoWay;
            bCH8Amplitude.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH8.SetBinding(TongDaos.AProperty, bCH8Amplitude);

            Binding bCH8vumeterNum = new Binding("CHT") { Source = QuanJu.CH_out8 };
            bCH8vumeterNum.Mode = BindingMode.TwoWay;
            bCH8vumeterNum.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH8.SetBinding(TongDaos.TProperty, bCH8vumeterNum);

            // TongDaoShow runs only after all bindings exist, so strips it takes out of grid_row1
            // are already bound. Loaded can fire again when the control re-enters the visual tree,
            // which would rebuild these bindings and run TongDaoShow a second time.
            this.TongDaoShow();
        }



    }
}
