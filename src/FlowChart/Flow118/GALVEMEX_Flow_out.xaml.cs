/*
 * Drives a four-channel output flow chart whose controls read and write the shared settings held
 * by a QuanJu instance. On Loaded, the channel count is read from quan.Basic.OutTDNum.
 * Device-specific controls are then adjusted, delay, bridge and name bindings are built in code,
 * and the rows and elements for unused channels are removed. The delay and gain check boxes act as
 * popups, and nearly every mouse or click event first closes them all through ClosePup. Buttons
 * open EQ, limiter and peak windows per channel, and the bridge check boxes switch a channel pair
 * only after the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyWindows1;
using Button = System.Windows.Controls.Button;
using DataGrid = System.Windows.Controls.DataGrid;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace 上位机控制程序1.FlowChart.Flow118
{
    /// <summary>
    /// GALVEMEX_Flow_out.xaml 的交互逻辑
    /// </summary>
    public partial class GALVEMEX_Flow_out : System.Windows.Controls.UserControl
    {
        
        /// <summary>
        /// AH and AW cache the control's actual height and width from UserControl_SizeChanged, so
        /// they stay 0 until the first size change and UserControl_MouseLeave tests the pointer
        /// against them.
        /// </summary>
        double AH;
        double AW;
        /// <summary>
        /// The one settings object used as DataContext and as the Source of every binding built
        /// below, so all channels of this control share it.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// The number of output channels to show. It is 4 until UserControl_Loaded overwrites it,
        /// and TongDaoShow relies on it being set first.
        /// </summary>
        private int TNums = 4;
        public GALVEMEX_Flow_out()
        {
            InitializeComponent();
            // The XAML bindings that have no explicit Source resolve against quan through this
            // DataContext.
            DataContext = quan;
        }

        /// <summary>
        /// Unchecks the eight delay and gain check boxes, which closes every popup. Other handlers
        /// call it before their own work so that at most the popup they reopen stays open.
        /// </summary>
        public void ClosePup() //关闭所有弹窗
        {
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;
            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;
            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
            out4_delay.IsChecked = false;
            out4_Gain.IsChecked = false;
        }

        /// <summary>
        /// Dispatches on the clicked button's Name. EQ buttons pass a zero-based channel index
        /// (out3_EQ gives 2), while peak buttons pass a one-based number (out3_peak gives 3). Every
        /// limiter button opens the same modal SmartPowerWindow without a channel argument. A name
        /// not listed does nothing beyond closing popups.
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button ck = sender as Button;
            switch (ck.Name)
            {
                case "out1_EQ":
                    QuanJu.EQW_LND.ShowTongDao(0);
                    break;
                case "out2_EQ":
                    QuanJu.EQW_LND.ShowTongDao(1);
                    break;
                case "out3_EQ":
                    QuanJu.EQW_LND.ShowTongDao(2);
                    break;
                case "out4_EQ":
                    QuanJu.EQW_LND.ShowTongDao(3);
                    break;
                case "out1_limiter":
                    SmartPowerWindow SPWindow1 = new SmartPowerWindow();
                    SPWindow1.ShowDialog();
                    break;
                case "out2_limiter":
                    SmartPowerWindow SPWindow2 = new SmartPowerWindow();
                    SPWindow2.ShowDialog();
                    break;
                case "out3_limiter":
                    SmartPowerWindow SPWindow3 = new SmartPowerWindow();
                    SPWindow3.ShowDialog();
                    break;
                case "out4_limiter":
                    SmartPowerWindow SPWindow4 = new SmartPowerWindow();
                    SPWindow4.ShowDialog();
                    break;
                case "out1_peak":
                    PeakLV_Window Lv_Window1 = new PeakLV_Window();
                    Lv_Window1.showLimiter(1);
                    break;
                case "out2_peak":
                    PeakLV_Window Lv_Window2 = new PeakLV_Window();
                    Lv_Window2.showLimiter(2);
                    break;
                case "out3_peak":
                    PeakLV_Window Lv_Window3 = new PeakLV_Window();
                    Lv_Window3.showLimiter(3);
                    break;
                case "out4_peak":
                    PeakLV_Window Lv_Window4 = new PeakLV_Window();
                    Lv_Window4.showLimiter(4);
                    break;
            }
           
        }

        /// <summary>
        /// Steps the slider by 0.1 per wheel notch above -20 and by 1 at or below -20, then clamps
        /// the result to the slider's range.
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e) 
        {
            Slider GainConLis = sender as Slider;
            double remain = 1;
            if (GainConLis.Value > -20)
            {
                remain = 0.1;
            }
            else
            {
                remain = 1;
            }
                    // e.Delta / 120 is integer division, so one notch of +120 gives +1 step and a
                    // delta under 120 in magnitude gives 0. For example, Value -10 with one notch
                    // up becomes -9.9, and Value -25 with one notch down becomes -26.
                    double a1 = GainConLis.Value + e.Delta / 120 * remain;
                    if (a1 < GainConLis.Minimum) a1 = GainConLis.Minimum;
                    if (a1 > GainConLis.Maximum) a1 = GainConLis.Maximum;
                    GainConLis.Value = a1;
        }
        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) 
        {
            Slider GainConLis = sender as Slider;
            // Rounding to one decimal sets Value again, which re-raises ValueChanged. The rounded
            // value rounds to itself, so the second pass changes nothing and the recursion stops.
            GainConLis.Value = Math.Round(GainConLis.Value, 1);
        }
        /// <summary>
        /// Applies the same wheel stepping as gain_MouseWheel: 0.1 above -20 and 1 otherwise,
        /// clamped to Minimum and Maximum.
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider GainConLis = sender as Slider;
            double remain = 1;
            if (GainConLis.Value > -20)
            {
                remain = 0.1;
            }
            else
            {
                remain = 1;
            }
            double a1 = GainConLis.Value + e.Delta / 120 * remain;
            if (a1 < GainConLis.Minimum) a1 = GainConLis.Minimum;
            if (a1 > GainConLis.Maximum) a1 = GainConLis.Maximum;
            GainConLis.Value = a1;
        }
        /// <summary>
        /// Keeps the tick spacing in step with the wheel step size, then rounds the value to one
        /// decimal when it carries finer digits.
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider GainConLis = sender as Slider;
            if (GainConLis.Value > -20)
            {
                GainConLis.TickFrequency = 0.1;
                GainConLis.TickFrequency = 0.1;
            }
            else
            {
                GainConLis.TickFrequency = 1;
                GainConLis.TickFrequency = 1; 
            }
            double result = GainConLis.Value;
            result = Math.Abs(result);
            // Any digit in the hundredths place or beyond leaves a nonzero remainder. For example,
            // -12.34 gives 1234 % 10 = 4, so the value becomes -12.3. A value that already has one
            // decimal is left as it is, or is rounded to itself.
            result = result * 100 % 10;
            if (result > 0)
            {
                GainConLis.Value = Math.Round(GainConLis.Value, 1);
            }
        }
        private void delay_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        /// <summary>
        /// 按通道数显示FLOWchart
        /// </summary>
        public void TongDaoShow()
        {
            // Each loop pass removes row 0 from both grids, so Count - N1 rows go in total. With 4
            // rows and N1 = 2, i takes the values 3 and 2, and two rows are removed from each
            // grid.
            int N1 = TNums;
            for (int i = out_flow.RowDefinitions.Count - 1; i >= N1; i--)
            {
                out_flow.RowDefinitions.RemoveAt(0);
                grid_arrow1.RowDefinitions.RemoveAt(0);
            }
            // Each block runs only while out_flow still has more children than the kept channel
            // count. The blocks cascade, so N1 = 1 runs all three and removes channels 4, 3 and 2
            // in that order.
            if (N1 <= 3 && out_flow.Children.Count > 3)
            {
                inLable_SP.Children.Remove(border_in4);
                outLable_SP.Children.Remove(bt_out4);
                out_flow.Children.Remove(flow_SP4);
                // grid_arrow1 children are removed by index from the highest down (3, then 2, then
                // 1), so an earlier removal never shifts the index that a later block uses.
                grid_arrow1.Children.RemoveAt(3);
            }
            if (N1 <= 2 && out_flow.Children.Count > 2)
            {
                inLable_SP.Children.Remove(border_in3);
                outLable_SP.Children.Remove(bt_out3);
                out_flow.Children.Remove(flow_SP3);
                grid_arrow1.Children.RemoveAt(2);
                // With two or fewer channels, the channel 3/4 bridge switch goes away together
                // with those channels.
                bridge_SP.Children.Remove(bridge34);
            }
            if (N1 <= 1 && out_flow.Children.Count > 1)
            {
                grid_arrow1.Children.RemoveAt(1);
                inLable_SP.Children.Remove(border_in2);
                outLable_SP.Children.Remove(bt_out2);
                out_flow.Children.Remove(flow_SP2);
                // With one channel no pair is left to bridge, so the bridge panel and outline are
                // hidden instead of removed.
                bridge_SP.Visibility = Visibility.Hidden;
                outline1.Visibility = Visibility.Hidden;
            }
        }

        //绑定
        private void Bindings()
        {
            // Delay bindings are two-way and update on every change. The 50 ms Delay writes a new
            // value back to quan only after the control has been still for 50 ms, so a burst of
            // edits produces one source update.
            Binding BD_deley_out1 = new Binding("ch_out1.DelayOut") { Source = quan };
            BD_deley_out1.Mode = BindingMode.TwoWay;
            BD_deley_out1.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            BD_deley_out1.Delay = 50;
            out1_delayControl.SetBinding(DelayControl.delayProperty, BD_deley_out1);
            Binding BD_deley_out2 = new Binding("ch_out2.DelayOut") { Source = quan };
            BD_deley_out2.Mode = BindingMode.TwoWay;
            BD_deley_out2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            BD_deley_out2.Delay = 50;
            out2_delayControl.SetBinding(DelayControl.delayProperty, BD_deley_out2);
            Binding BD_deley_out3 = new Binding("ch_out3.DelayOut") { Source = quan };
            BD_deley_out3.Mode = BindingMode.TwoWay;
            BD_deley_out3.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            BD_deley_out3.Delay = 50;
            out3_delayControl.SetBinding(DelayControl.delayProperty, BD_deley_out3);
            Binding BD_deley_out4 = new Binding("ch_out4.DelayOut") { Source = quan };
            BD_deley_out4.Mode = BindingMode.TwoWay;
            BD_deley_out4.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            BD_deley_out4.Delay = 50;
            out4_delayControl.SetBinding(DelayControl.delayProperty, BD_deley_out4);

            // Channel 2's flow panel is enabled from channel 1's bridgeOut through the
            // contrary_bool converter, and channel 4's panel from channel 3's. The bindings are
            // one-way, so the panels never write back.
            Binding BD_flow_SP2_IsEnable = new Binding("ch_out1.bridgeOut") { Source = quan };
            BD_flow_SP2_IsEnable.Mode = BindingMode.OneWay;
            BD_flow_SP2_IsEnable.Converter = new contrary_bool();
            flow_SP2.SetBinding(IsEnabledProperty, BD_flow_SP2_IsEnable);
            Binding BD_flow_SP4_IsEnable = new Binding("ch_out3.bridgeOut") { Source = quan };
            BD_flow_SP4_IsEnable.Mode = BindingMode.OneWay;
            BD_flow_SP4_IsEnable.Converter = new contrary_bool();
            flow_SP4.SetBinding(IsEnabledProperty, BD_flow_SP4_IsEnable);
            //输出通道命名显示绑定
            Binding BD_outname1 = new Binding("outNames.Name1") { Source = quan };
            BD_outname1.Mode = BindingMode.OneWay;
            bt_out1.SetBinding(Button.ContentProperty, BD_outname1);
            Binding BD_outname2 = new Binding("outNames.Name2") { Source = quan };
            BD_outname2.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(Button.ContentProperty, BD_outname2);
            Binding BD_outname3 = new Binding("outNames.Name3") { Source = quan };
            BD_outname3.Mode = BindingMode.OneWay;
            bt_out3.SetBinding(Button.ContentProperty, BD_outname3);
            Binding BD_outname4 = new Binding("outNames.Name4") { Source = quan };
            BD_outname4.Mode = BindingMode.OneWay;
            bt_out4.SetBinding(Button.ContentProperty, BD_outname4);
        }
        
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Point p = e.GetPosition(this);
            // Popups close only when the pointer leaves near an edge: within 10 px of the left, 40
            // px of the top, or 20 px of the right or bottom. Leaving elsewhere keeps them open.
            if (p.X< 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20 )
            {
                ClosePup();
            }
        }

        /// <summary>
        /// The order matters. TNums and the device tweaks must be in place before TongDaoShow trims
        /// the layout, and the bindings are set while all four channels' elements still exist.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        { 
            TNums = quan.Basic.OutTDNum;
            LoadDevice();
            Bindings();
            BindingBridgeEnable();
            TongDaoShow();
        }

        private void LoadDevice()
        {
            // A "J" match hides the peak buttons and returns, so the "I" adjustments never run for
            // it. When neither matches, nothing changes.
            if (Uesr.IsFlow("J"))
            {
                out1_peak.Visibility = Visibility.Hidden;
                out2_peak.Visibility = Visibility.Hidden;
                out3_peak.Visibility = Visibility.Hidden;
                out4_peak.Visibility = Visibility.Hidden;
                return;
            }
            if (Uesr.IsFlow("I"))
            {
                // The "I" branch limits channels 1 and 2 to a delay of 160 and channels 3 and 4 to
                // 10, and hides all four limiter buttons.
                out1_delayControl.Max = 160;
                out2_delayControl.Max = 160;
                out3_delayControl.Max = 10;
                out4_delayControl.Max = 10;

                out1_limiter.Visibility = Visibility.Hidden;
                out2_limiter.Visibility = Visibility.Hidden;
                out3_limiter.Visibility = Visibility.Hidden;
                out4_limiter.Visibility = Visibility.Hidden;
            }
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // The clicked box's new state is saved, ClosePup unchecks all eight boxes, and the
            // saved state is restored, so only the clicked popup can stay open. The cast needs
            // IsChecked to be non-null.
            CheckBox ck = sender as CheckBox;
            bool Isok = (bool)ck.IsChecked;
            ClosePup();
            ck.IsChecked = Isok;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        private void bridge_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            // Tip strings come from the first merged resource dictionary, so the keys used below
            // must exist there.
            ResourceDictionary tiplibary = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string Tip = "";
            // Click runs after the box has already toggled, so the tip describes the state the
            // user is switching to: checked asks about bridging, unchecked about stereo.
            if ((bool)ck.IsChecked)
            {
                Tip = (string)tiplibary["tip_switch_Bridge"];
            }
            else
            {
                Tip = (string)tiplibary["tip_switch_Stereo"];
            }

            // The box is reverted so it shows the old state while the confirmation is open. Only
            // when Show_isokWindow returns true is it toggled forward again and written to the
            // pair's first channel (ch_out1 or ch_out3).
            ck.IsChecked = !ck.IsChecked;
            bool Isok = MainWindow.Show_isokWindow(Tip);
            if (Isok)
            {
                ck.IsChecked = !ck.IsChecked;
                switch (ck.Name)
                {
                    case "bridge12":
                        quan.ch_out1.bridgeOut = (bool)ck.IsChecked;
                        break;
                    case "bridge34":
                        quan.ch_out3.bridgeOut = (bool)ck.IsChecked;
                        break;
                }

            }
            // Setting IsChecked locally above replaces any one-way binding on the box. Rebinding
            // here, on both the confirm and cancel paths, makes the box follow bridgeOut again.
            set_Bridge(ck);
        }

        /// <summary>
        /// Binds the box's IsChecked one-way to bridgeOut of channel 1 or 3, chosen by its Name.
        /// Any other name leaves the binding null, and the box is not touched.
        /// </summary>
        public void set_Bridge(CheckBox ck)
        {
                Binding BD_bridge12 = null;
                switch (ck.Name)
                {
                    case "bridge12":
                        BD_bridge12 = new Binding("ch_out1.bridgeOut") { Source = quan };
                        break;
                    case "bridge34":
                        BD_bridge12 = new Binding("ch_out3.bridgeOut") { Source = quan };
                        break;
                }
                if (BD_bridge12 !=null)
                {
                    BD_bridge12.Mode = BindingMode.OneWay;
                    BD_bridge12.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    ck.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, BD_bridge12);
                }
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Marking the event handled stops the bubbling MouseDown here, so handlers on ancestor
        /// elements do not also run for this click.
        /// </summary>
        private void InputDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
            FlowChartTool.InputClick();
            e.Handled = true;
        }
        //绑定桥接开关的有效性
        public void BindingBridgeEnable()
        {
            MultiBinding BD_enable_12 = new MultiBinding();
            BD_enable_12.Bindings.Add(new Binding("CPCR") { Source = quan.ch_out1 });
            BD_enable_12.Bindings.Add(new Binding("CPCR") { Source = quan.ch_out2 });
            BD_enable_12.Converter = new BridgeEnableConverter();
            BD_enable_12.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            BD_enable_12.Mode = BindingMode.OneWay;
            bridge12.SetBinding(IsEnabledProperty, BD_enable_12);
            MultiBinding BD_enable_34 = new MultiBinding();
            BD_enable_34.Bindings.Add(new Binding("CPCR") { Source = quan.ch_out3 });
            BD_enable_34.Bindings.Add(new Binding("CPCR") { Source = quan.ch_out4 });
            BD_enable_34.Converter = new BridgeEnableConverter();
            BD_enable_34.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            BD_enable_34.Mode = BindingMode.OneWay;
            bridge34.SetBinding(IsEnabledProperty, BD_enable_34);
        }
        
        //桥接有效转换：系统允许桥接，且两个通道的CPCR均为0时有效
        public class BridgeEnableConverter : IMultiValueConverter
        {
            /// <summary>
            /// Returns true only when exactly two values arrive, QuanJu.MyRankS.out_bridge is true,
            /// and both values are boxed bytes equal to 0. For example, (byte)0 and (byte)0 give
            /// true, while (byte)0 and (byte)1 give false. A boxed int 0 does not equal a boxed
            /// byte 0, so it also gives false. out_bridge is read only when a CPCR change triggers
            /// conversion.
            /// </summary>
            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (values == null || values.Length != 2) return false;
                if (!QuanJu.MyRankS.out_bridge)
                    return false;
                return values[0].Equals(((byte) 0)) && values[1].Equals((((byte) 0))); 
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                // The bindings that use this converter are one-way, so no conversion back to the
                // sources is supported.
                throw new NotSupportedException();
            }
        }

    }
}
