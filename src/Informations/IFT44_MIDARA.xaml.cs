/*
 * Shows up to four output channels as channel controls in a grid and connects each one to shared
 * channel state through WPF bindings built in code. The control makes its own QuanJu and uses it
 * as DataContext, but the per-channel data comes from static QuanJu members (CH1–CH4 for signal
 * type, CH_out1–CH_out4 for volume, mute and readouts, OutNames for labels), so every instance of
 * this control binds to the same channel objects. Nothing is bound until Grid_Loaded runs. It
 * binds all four channels, trims the layout to the configured output count, ties the mute and
 * volume enable flags to myRankS on the instance, and finally sets the channel labels.
 */
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.Informations
{
    /// <summary>
    /// IFT44_MIDARA.xaml 的交互逻辑
    /// </summary>
    public partial class IFT44_MIDARA : UserControl
    {
        /// <summary>
        /// Instance that is both the DataContext and the Source for the myRankS enable bindings.
        /// The static QuanJu members used for channel data are not reached through it.
        /// </summary>
        QuanJu quanju = new QuanJu();
        public IFT44_MIDARA()
        {
            InitializeComponent();
            // Only bindings without an explicit Source resolve against this object. Every binding
            // made in code below sets its Source directly.
            DataContext = quanju;
        }
        /// <summary>
        /// Trims the grid to quanju.Basic.OutTDNum output channels. It removes column definitions
        /// first and then drops the unused channel controls and their borders, shrinking MinWidth
        /// to match.
        /// </summary>
        public void TongDaoShow()
        { 
            int num = quanju.Basic.OutTDNum;
            // Removes Count − num column definitions, always taking index 0, so the leading
            // columns go rather than the trailing ones. With 4 columns and num = 2, i runs 3 then
            // 2, so two columns are removed. If Count is already num or less, nothing is removed.
            // If num is 0 or negative, every column is removed.
            for (int i = grid_row1.ColumnDefinitions.Count - 1; i >= num; i--)
            {
                this.grid_row1.ColumnDefinitions.RemoveAt(0);
            }
            // The three checks cascade, so a smaller count also runs every block above it. For num
            // = 2, the first two blocks run: CH4, boder_CH3, CH3 and boder_CH2 are removed, and
            // MinWidth ends at 400. When num is 4 or more, no child is removed and MinWidth is
            // left as it is.
            if (num <= 3)
            {
                grid_row1.Children.Remove(CH4);
                grid_row1.Children.Remove(boder_CH3);
                grid_row1.MinWidth = 550;
            }
            // Also reached for num 0 or below, which therefore leaves CH1 and CH2 in place with
            // MinWidth 400.
            if (num <= 2)
            {
                grid_row1.Children.Remove(CH3);
                grid_row1.Children.Remove(boder_CH2);
                grid_row1.MinWidth = 400;
            }
            // Only an exact count of 1 removes CH2 and the last border.
            if (num == 1)
            {
                grid_row1.Children.Remove(CH2);
                grid_row1.Children.Remove(boder_CH1);
                grid_row1.MinWidth = 200;
                // When this method is called from Grid_Loaded, bindOutNames runs afterwards and
                // sets CH1.text to "CHA" again.
                CH1.text = "";
            }
        }
        /// <summary>
        /// Binds all four channel controls, including any that TongDaoShow is about to remove, so
        /// removed controls keep their bindings. The per-channel pattern is the same each time:
        /// signal type from QuanJu.CHn, and everything else from QuanJu.CH_outn.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Source is the object held in QuanJu.CH1 at this moment. If that static member later
            // points at a new object, this binding stays on the old one.
            Binding b_SignalType = new Binding("SignalType")
            {
                Source = QuanJu.CH1,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH1.SetBinding(Page.TongDaos.SignalTypeProperty, b_SignalType);

            // Two-way, so moving the control's value writes VolumeOut back to the shared channel.
            // Delay = 50 makes WPF wait 50 ms after the last change on the control before updating
            // the source, which limits how many writes a drag produces.
            Binding b = new Binding("VolumeOut")
            {
                Source = QuanJu.CH_out1,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay=50
            };
            this.CH1.SetBinding(Page.TongDaos.ValueProperty, b);
            // The mute state is two-way with no delay, so toggling writes through immediately.
            Binding b0 = new Binding("muteOut")
            {
                Source = QuanJu.CH_out1,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH1.SetBinding(Page.TongDaos.isMuteProperty, b0);
            // CHV, CHA and CHT are one-way readouts: the control shows them but never writes them
            // back.
            Binding b1 = new Binding("CHV")
            {
                Source = QuanJu.CH_out1,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH1.SetBinding(Page.TongDaos.VProperty, b1);
            Binding b2 = new Binding("CHA")
            {
                Source = QuanJu.CH_out1,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH1.SetBinding(Page.TongDaos.AProperty, b2);
            Binding b3 = new Binding("CHT")
            {
                Source = QuanJu.CH_out1,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH1.SetBinding(Page.TongDaos.TProperty, b3);
            // The source property Clip feeds the control's StateProperty, not a property of the
            // same name.
            Binding b4 = new Binding("Clip")
            {
                Source = QuanJu.CH_out1,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH1.SetBinding(Page.TongDaos.StateProperty, b4);
            Binding b5 = new Binding("CPCR")
            {
                Source = QuanJu.CH_out1,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH1.SetBinding(Page.TongDaos.CPCRProperty, b5);

            //CH2
            Binding c_SignalType = new Binding("SignalType")
            {
                Source = QuanJu.CH2,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH2.SetBinding(Page.TongDaos.SignalTypeProperty, c_SignalType);


            // CH2 repeats the CH1 wiring against QuanJu.CH_out2.
            Binding c1 = new Binding("VolumeOut")
            {
                Source = QuanJu.CH_out2,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            this.CH2.SetBinding(Page.TongDaos.ValueProperty, c1);
            Binding c2 = new Binding("muteOut")
            {
                Source = QuanJu.CH_out2,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH2.SetBinding(Page.TongDaos.isMuteProperty, c2);
            Binding c3 = new Binding("CHV")
            {
                Source = QuanJu.CH_out2,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH2.SetBinding(Page.TongDaos.VProperty, c3);
            Binding c4 = new Binding("CHA")
            {
                Source = QuanJu.CH_out2,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH2.SetBinding(Page.TongDaos.AProperty, c4);
            Binding c5 = new Binding("CHT")
            {
                Source = QuanJu.CH_out2,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH2.SetBinding(Page.TongDaos.TProperty, c5);
            Binding c6 = new Binding("Clip")
            {
                Source = QuanJu.CH_out2,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH2.SetBinding(Page.TongDaos.StateProperty, c6);
            Binding c7 = new Binding("CPCR")
            {
                Source = QuanJu.CH_out2,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH2.SetBinding(Page.TongDaos.CPCRProperty, c7);

            //CH3
            Binding d_SignalType = new Binding("SignalType")
            {
                Source = QuanJu.CH3,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH3.SetBinding(Page.TongDaos.SignalTypeProperty, d_SignalType);


            // CH3 repeats the same wiring against QuanJu.CH_out3.
            Binding d1 = new Binding("VolumeOut")
            {
                Source = QuanJu.CH_out3,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            this.CH3.SetBinding(Page.TongDaos.ValueProperty, d1);
            Binding d0 = new Binding("muteOut")
            {
                Source = QuanJu.CH_out3,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            this.CH3.SetBinding(Page.TongDaos.isMuteProperty, d0);
            Binding d2 = new Binding("CHV")
            {
                Source = QuanJu.CH_out3,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH3.SetBinding(Page.TongDaos.VProperty, d2);
            Binding d3 = new Binding("CHA")
            {
                Source = QuanJu.CH_out3,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH3.SetBinding(Page.TongDaos.AProperty, d3);
            Binding d4 = new Binding("CHT")
            {
                Source = QuanJu.CH_out3,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH3.SetBinding(Page.TongDaos.TProperty, d4);
            Binding d5 = new Binding("Clip")
            {
                Source = QuanJu.CH_out3,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH3.SetBinding(Page.TongDaos.StateProperty, d5);
            Binding d6 = new Binding("CPCR")
            {
                Source = QuanJu.CH_out3,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH3.SetBinding(Page.TongDaos.CPCRProperty, d6);

            //CH4
            Binding e_SignalType = new Binding("SignalType")
            {
                Source = QuanJu.CH4,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH4.SetBinding(Page.TongDaos.SignalTypeProperty, e_SignalType);

            // CH4 repeats the same wiring against QuanJu.CH_out4.
            Binding e1 = new Binding("VolumeOut")
            {
                Source = QuanJu.CH_out4,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            this.CH4.SetBinding(Page.TongDaos.ValueProperty, e1);
            Binding e0 = new Binding("muteOut")
            {
                Source = QuanJu.CH_out4,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH4.SetBinding(Page.TongDaos.isMuteProperty, e0);
            Binding e2 = new Binding("CHV")
            {
                Source = QuanJu.CH_out4,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH4.SetBinding(Page.TongDaos.VProperty, e2);
            Binding e3 = new Binding("CHA")
            {
                Source = QuanJu.CH_out4,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH4.SetBinding(Page.TongDaos.AProperty, e3);
            Binding e4 = new Binding("CHT")
            {
                Source = QuanJu.CH_out4,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH4.SetBinding(Page.TongDaos.TProperty, e4);
            Binding e5 = new Binding("Clip")
            {
                Source = QuanJu.CH_out4,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH4.SetBinding(Page.TongDaos.StateProperty, e5);
            Binding e6 = new Binding("CPCR")
            {
                Source = QuanJu.CH_out4,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.CH4.SetBinding(Page.TongDaos.CPCRProperty, e6);
            // The order matters. TongDaoShow needs the controls it removes to exist, and
            // bindOutNames must come after it or the labels it sets could be changed again; as it
            // stands, it restores CH1.text after TongDaoShow clears it.
            TongDaoShow();
            Binding_IsEnabled();
            bindOutNames();
        }
        /// <summary>
        /// Gives each channel a fixed heading in text and shows text2, which carries the
        /// user-facing output name from QuanJu.OutNames.
        /// </summary>
        private void bindOutNames()
        {
            this.CH1.text = "CHA";
            this.CH2.text = "CHB";
            this.CH3.text = "CHC";
            this.CH4.text = "CHD";
            this.CH1.text2.Visibility = Visibility.Visible;
            this.CH2.text2.Visibility = Visibility.Visible;
            this.CH3.text2.Visibility = Visibility.Visible;
            this.CH4.text2.Visibility = Visibility.Visible;

            // The binding is one-way with no UpdateSourceTrigger, which only matters for source
            // updates. Name changes flow from OutNames to the label, and edits are never written
            // back.
            Binding a2 = new Binding("Name1")
            {
                Source = QuanJu.OutNames,
                Mode = BindingMode.OneWay
            };
            this.CH1.text2.SetBinding(TextBlock.TextProperty, a2);
            Binding b2 = new Binding("Name2")
            {
                Source = QuanJu.OutNames,
                Mode = BindingMode.OneWay
            };
            this.CH2.text2.SetBinding(TextBlock.TextProperty, b2);
            Binding c2 = new Binding("Name3")
            {
                Source = QuanJu.OutNames,
                Mode = BindingMode.OneWay
            };
            this.CH3.text2.SetBinding(TextBlock.TextProperty, c2);
            Binding d2 = new Binding("Name4")
            {
                Source = QuanJu.OutNames,
                Mode = BindingMode.OneWay
            };
            this.CH4.text2.SetBinding(TextBlock.TextProperty, d2);

        }
        /// <summary>
        /// Puts the mute and volume enable flags of all four channels under the same two myRankS
        /// values. Disabling one disables it on every channel together.
        /// </summary>
        private void Binding_IsEnabled()
        {
            // The dotted path is resolved on this instance's quanju. A change to out_mute reaches
            // the controls only if QuanJu and myRankS raise change notifications.
            Binding a1 = new Binding("myRankS.out_mute")
            {
                Source = this.quanju,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            // One Binding object serves all four targets. Each SetBinding call creates its own
            // binding expression, so the channels update independently from the shared
            // description.
            CH1.SetBinding(Page.TongDaos.MuteEnabledProperty, a1);
            CH2.SetBinding(Page.TongDaos.MuteEnabledProperty, a1);
            CH3.SetBinding(Page.TongDaos.MuteEnabledProperty, a1);
            CH4.SetBinding(Page.TongDaos.MuteEnabledProperty, a1);

            // Same shared pattern as a1, this time driving VolEnabledProperty from
            // myRankS.out_Vol.
            Binding a = new Binding("myRankS.out_Vol")
            {
                Source = quanju,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            CH1.SetBinding(Page.TongDaos.VolEnabledProperty, a);
            CH2.SetBinding(Page.TongDaos.VolEnabledProperty, a);
            CH3.SetBinding(Page.TongDaos.VolEnabledProperty, a);
            CH4.SetBinding(Page.TongDaos.VolEnabledProperty, a);
        }
    }
}
