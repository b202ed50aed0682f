/*
 * Code-behind for a WPF control that draws a signal-flow chart for up to four input and output
 * channels. It switches between an input view and an output view by animating panel widths. On
 * load it trims the layout to the configured channel count, binds the delay boxes, and applies
 * rank limits. Popup toggles, per-channel editor dialogs, wheel-driven sliders and the CPCR and
 * bridge options are handled here; CPCR changes end with a UDP sync. Most handlers first call
 * ClosePup, so at most one popup stays open. A view switch runs CheckBox_Click, then CK_out1_Click
 * or CK_in1_Click, then the paired animations, then the matching end handler and End_animation,
 * which re-enables the switch.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.FlowChart
{
    public partial class CH4To4 : UserControl
    {
        /// <summary>
        /// Width read from the panel being hidden just before a switch; both animations use it, so
        /// the incoming panel grows to exactly the size the outgoing one had.
        /// </summary>
        double width;//宽度
        /// <summary>
        /// Duration in seconds of each width animation; the shrink and the grow start together, so
        /// a whole switch takes this long.
        /// </summary>
        double ms = 0.25;
        /// <summary>
        /// Shared data object: DataContext for XAML bindings, source of the code-built delay and
        /// bridge bindings, and where the channel count and MaxGain are read.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// Single link window instance; the two link buttons reuse it while it is loaded and
        /// replace it once closed, and Unloaded closes it.
        /// </summary>
        LinkWindows link = new LinkWindows();
        /// <summary>
        /// Last actual height and width of the control, refreshed in SizeChanged and used by
        /// MouseLeave to detect an exit near the edges.
        /// </summary>
        double AH, AW;
        /// <summary>
        /// Number of channels shown; starts at 4 and is replaced on Loaded. The TNums guards below
        /// keep Children[1..3] lookups within the checkboxes TongDaoShow leaves in place.
        /// </summary>
        int TNums = 4;

        public CH4To4()
        {
            // DataContext is set to the same quan instance used by the code bindings, so XAML and
            // code edit one set of values.
            InitializeComponent();
            this.DataContext = quan;
        }
        #region//动态显示通道
        /// <summary>
        /// Shrinks the input panel from the saved width to 0 and, in the same call, starts the
        /// output panel growing. FillBehavior.Stop returns Width to its local value when the
        /// animation ends, so the input panel is hidden by collapsing it in OutAnimation_end.
        /// </summary>
        public void OutAnimation()
        {
            //输出条进入
            DoubleAnimation Dwidth1 = new DoubleAnimation();
            Dwidth1.Duration = new Duration(TimeSpan.FromSeconds(ms));
            Dwidth1.FillBehavior = FillBehavior.Stop;
            Dwidth1.From = width;
            Dwidth1.To = 0;
            grid_intput.BeginAnimation(Grid.WidthProperty, Dwidth1);
            // Called right away, not from Completed, so the shrink and the grow run in parallel.
            OutAnimation2();
        }
        public void OutAnimation2()
        {
            DoubleAnimation Dwidth = new DoubleAnimation();
            Dwidth.Duration = new Duration(TimeSpan.FromSeconds(ms));
            // Only the growing half has a Completed handler, so the end logic runs once per
            // switch.
            Dwidth.Completed += OutAnimation_end;
            Dwidth.FillBehavior = FillBehavior.Stop;
            Dwidth.From = 0;
            Dwidth.To = width;
            grid_out.BeginAnimation(Grid.WidthProperty, Dwidth);
        }
        /// <summary>
        /// Runs after the output panel has grown. It collapses the input panel, then marks channel
        /// 1 and each channel present at child positions 1 to TNums-1 as output-selected (input
        /// unchecked, output checked). With TNums = 2 only position 1 is touched; with 4, positions
        /// 3, 2 and 1.
        /// </summary>
        public void OutAnimation_end(object s, EventArgs e)
        {
            grid_intput.Visibility = Visibility.Collapsed;
            CK_in1.IsChecked = false;
            CK_out1.IsChecked = true;
            if (TNums >= 4) 
            {
                CheckBox cbi= (CheckBox)input_c.Children[3];
                CheckBox cbo = (CheckBox)out_c.Children[3];
                cbi.IsChecked = false;
                cbo.IsChecked = true;
            }
            if (TNums >= 3)
            {
                CheckBox cbi = (CheckBox)input_c.Children[2];
                CheckBox cbo = (CheckBox)out_c.Children[2];
                cbi.IsChecked = false;
                cbo.IsChecked = true;
            }
            if (TNums >= 2)
            {
                CheckBox cbi = (CheckBox)input_c.Children[1];
                CheckBox cbo = (CheckBox)out_c.Children[1];
                cbi.IsChecked = false;
                cbo.IsChecked = true;
            }
            // Called last so cb_change is re-enabled only after every toggle state is final.
            End_animation();
        }
        /// <summary>
        /// Mirror of OutAnimation: shrinks the output panel to 0 and grows the input panel at the
        /// same time.
        /// </summary>
        public void InputAnimation()
        {
            //输出条移出
            DoubleAnimation Dwidth = new DoubleAnimation();
            Dwidth.Duration = new Duration(TimeSpan.FromSeconds(ms));
            Dwidth.FillBehavior = FillBehavior.Stop;
            Dwidth.From = width;
            Dwidth.To = 0;
            grid_out.BeginAnimation(Grid.WidthProperty, Dwidth);
            InputAnimation2();
        }
        public void InputAnimation2()
        {
            // The input panel was collapsed by OutAnimation_end, so it must be made visible before
            // its width grows, or the animation would not be seen.
            grid_intput.Visibility = Visibility.Visible;
            DoubleAnimation Dwidth = new DoubleAnimation();
            Dwidth.Duration = new Duration(TimeSpan.FromSeconds(ms));
            // As in OutAnimation2, only the growing half reports completion.
            Dwidth.Completed += InputAnimation_end;
            Dwidth.FillBehavior = FillBehavior.Stop;
            Dwidth.From = 0;
            Dwidth.To = width;
            grid_intput.BeginAnimation(Grid.WidthProperty, Dwidth);
        }
        /// <summary>
        /// Finishes the switch to the input view. It collapses the output panel and input_c, which
        /// CK_out1_Click makes visible again, and flips channel 1 and positions 1 to TNums-1 to
        /// input checked, output unchecked.
        /// </summary>
        public void InputAnimation_end(object s, EventArgs e)
        {
            grid_out.Visibility = Visibility.Collapsed;
            input_c.Visibility = Visibility.Collapsed;
            CK_out1.IsChecked = false;
            CK_in1.IsChecked = true;
            if (TNums >= 4)
            {
                CheckBox cbi = (CheckBox)input_c.Children[3];
                CheckBox cbo = (CheckBox)out_c.Children[3];
                cbi.IsChecked = true;
                cbo.IsChecked = false;
            }
            if (TNums >= 3)
            {
                CheckBox cbi = (CheckBox)input_c.Children[2];
                CheckBox cbo = (CheckBox)out_c.Children[2];
                cbi.IsChecked = true;
                cbo.IsChecked = false;
            }
            if (TNums >= 2)
            {
                CheckBox cbi = (CheckBox)input_c.Children[1];
                CheckBox cbo = (CheckBox)out_c.Children[1];
                cbi.IsChecked = true;
                cbo.IsChecked = false;
            }
            End_animation();
        }
        //动画结束
        public void End_animation() {
            MainWindow.cw.tabcontrol.SelectedIndex = 0;
            MainWindow.cw.tabcontrol.SelectedIndex = 1;
            cb_change.IsEnabled = true;
        }
        //中间切换按钮
        private void CK_out1_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // Read before any panel changes, because OutAnimation animates the input panel down
            // from this value and the output panel up to it.
            width = grid_intput.ActualWidth;
            // A fixed pixel width keeps the column from resizing while both panels animate.
            grids.ColumnDefinitions[1].Width = new GridLength(grid_out.ActualWidth);
            CK_out1.IsEnabled = false;
            CK_out2.IsEnabled = false;
            CK_out3.IsEnabled = false;
            CK_out4.IsEnabled = false;
            CK_out1.IsChecked = false;
            CK_out2.IsChecked = false;
            CK_out3.IsChecked = false;
            CK_out4.IsChecked = false;
            CK_out1.IsChecked = false; CK_out1.IsEnabled = false;
            // Only positions that still exist for the current channel count are touched; the same
            // pattern repeats in every TNums block.
            if (TNums >= 4)
            {
                CheckBox cbo = (CheckBox)out_c.Children[3];
                cbo.IsChecked = false; cbo.IsEnabled = false;
            }
            if (TNums >= 3)
            {
                CheckBox cbo = (CheckBox)out_c.Children[2];
                cbo.IsChecked = false; cbo.IsEnabled = false;
            }
            if (TNums >= 2)
            {
                CheckBox cbo = (CheckBox)out_c.Children[1];
                cbo.IsChecked = false; cbo.IsEnabled = false;
            }
            
            // Output, arrow and input toggle grids must be visible before the animations start.
            grid_out.Visibility = Visibility.Visible;
            grid_arrow.Visibility = Visibility.Visible;
            input_c.Visibility = Visibility.Visible;
            OutAnimation();
        }
        /// <summary>
        /// Starts the switch back to the input view. It re-enables the output toggles that
        /// CK_out1_Click disabled and clears the input toggles, which InputAnimation_end checks
        /// again.
        /// </summary>
        private void CK_in1_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // Here the output panel is the one being hidden, so its width becomes the animation
            // target.
            width = grid_out.ActualWidth;
            grids.ColumnDefinitions[1].Width = new GridLength(grid_intput.ActualWidth);
            CK_in1.IsChecked = false;
            CK_in2.IsChecked = false;
            CK_in3.IsChecked = false;
            CK_in4.IsChecked = false;
            CK_out1.IsEnabled = true;
            CK_out2.IsEnabled = true;
            CK_out3.IsEnabled = true;
            CK_out4.IsEnabled = true;
            CK_out1.IsEnabled = true;
            CK_in1.IsChecked = false;
            if (TNums >= 4)
            {
                CheckBox cbi = (CheckBox)input_c.Children[3];
                CheckBox cbo = (CheckBox)out_c.Children[3];
                cbi.IsChecked = false; 
                cbo.IsEnabled = true;
            }
            if (TNums >= 3)
            {
                CheckBox cbi = (CheckBox)input_c.Children[2];
                CheckBox cbo = (CheckBox)out_c.Children[2];
                cbi.IsChecked = false;
                cbo.IsEnabled = true;
            }
            if (TNums >= 2)
            {
                CheckBox cbi = (CheckBox)input_c.Children[1];
                CheckBox cbo = (CheckBox)out_c.Children[1];
                cbi.IsChecked = false;
                cbo.IsEnabled = true;
            }
            
            InputAnimation();
        }
        #endregion
        #region //各种打开窗体按钮
        /// <summary>
        /// Opens the link window, or brings it forward if already open. A closed WPF window cannot
        /// be shown again, so a new instance is created whenever the current one is not loaded.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //链接类
            ClosePup();
            if (!link.IsLoaded)
            {
                link = new LinkWindows();
                link.Show();
            }
            else
            {
                link.Activate();
            }
        }
        /// <summary>
        /// Unchecks every popup toggle for all four channels: input, delay, gain, volume, output
        /// delay, output gain and CPCR. Almost every handler calls it first, so popups never stack.
        /// </summary>
        public void ClosePup()
        {
            input1.IsChecked = false;
            input1_delay.IsChecked = false;
            input1_gain.IsChecked = false;
            input1_vol.IsChecked = false;
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;
            input2.IsChecked = false;
            input2_delay.IsChecked = false;
            input2_gain.IsChecked = false;
            input2_vol.IsChecked = false;
            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;
            input3.IsChecked = false;
            input3_delay.IsChecked = false;
            input3_gain.IsChecked = false;
            input3_vol.IsChecked = false;
            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
            input4.IsChecked = false;
            input4_delay.IsChecked = false;
            input4_gain.IsChecked = false;
            input4_vol.IsChecked = false;
            out4_delay.IsChecked = false;
            out4_Gain.IsChecked = false;
            out1_CPCR.IsChecked = false;
            out2_CPCR.IsChecked = false;
            out3_CPCR.IsChecked = false;
            out4_CPCR.IsChecked = false;
        }
        /// <summary>
        /// Opens an editor dialog chosen by the clicked button's Name; a name not listed does
        /// nothing. The LimiterWindow44 built up front is only used by the peak and RMS cases. EQ
        /// cases reuse the shared QuanJu input or output window, and each Show is modal. Channel
        /// numbering differs by dialog: QuanJu.This_TONGDAO and FIR TD are 0 to 3, while DEQ TD and
        /// limiter openIndex are 1 to 4.
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button b = sender as Button;
            LimiterWindow44 window = new LimiterWindow44();
            switch (b.Name)
            {
                #region//按钮
                case "input1_EQ":
                    // SetResourceReference keeps the title tied to the resource key, so it follows
                    // the active resource dictionary.
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input1");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    // The channel page's load handler is rerun with null arguments before the
                    // dialog is shown.
                    QuanJu.inputWindow.input_tongdao1.UserControl_Loaded(null, null);
                    // Zero-based channel index, the same value as the tab index selected above.
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input1_DEQ":
                    // The DEQ window takes a one-based channel number.
                    CH_DEQWindow win1 = new CH_DEQWindow();
                    win1.TD = 1;
                    win1.ShowDialog();
                    break;
                case "out1_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.outputWindow.out_tongdao1.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.outputWindow.ShowDialog();
                    break;
                // Peak and RMS open the same limiter window with the same one-based channel index.
                case "out1_peak":
                    window.openIndex = 1;
                    window.ShowDialog();
                    break;
                case "out1_RMS":
                    window.openIndex = 1;
                    window.ShowDialog();
                    break;
                case "input1_FIR":
                    // The FIR window takes a zero-based channel number.
                    Window_FIR win_f_1 = new Window_FIR();
                    win_f_1.TD = 0;
                    win_f_1.ShowDialog();
                    break;

                case "input2_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input2");
                    QuanJu.inputWindow.input_tongdao2.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input2_DEQ":
                    CH_DEQWindow win2  = new CH_DEQWindow();
                    win2.TD = 2;
                    win2.ShowDialog();
                    break;
                case "out2_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.outputWindow.out_tongdao2.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.outputWindow.ShowDialog();
                    break;
                
                case "out2_peak":
                    window.openIndex = 2;
                    window.ShowDialog();
                    break;
                case "out2_RMS":
                    window.openIndex = 2;
                    window.ShowDialog();
                    break;
                case "input2_FIR":
                    Window_FIR win_f_2 = new Window_FIR();
                    win_f_2.TD = 1;
                    win_f_2.ShowDialog();
                    break;

                case "input3_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input3");
                    QuanJu.inputWindow.input_tongdao3.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input3_DEQ":
                    CH_DEQWindow win3 = new CH_DEQWindow();
                    win3.TD = 3;
                    win3.ShowDialog();
                    break;
                case "out3_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.outputWindow.out_tongdao3.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.outputWindow.ShowDialog();
                    break;
                case "out3_peak":
                    window.openIndex = 3;
                    window.ShowDialog();
                    break;
                case "out3_RMS":
                    window.openIndex = 3;
                    window.ShowDialog();
                    break;
                case "input3_FIR":
                    Window_FIR win_f_3 = new Window_FIR();
                    win_f_3.TD = 2;
                    win_f_3.ShowDialog();
                    break;

                case "input4_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input4");
                    QuanJu.inputWindow.input_tongdao4.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input4_DEQ":
                    CH_DEQWindow win4 = new CH_DEQWindow();
                    win4.TD = 4;
                    win4.ShowDialog();
                    break;
                case "out4_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out4");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.outputWindow.out_tongdao4.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.outputWindow.ShowDialog();
                    break;
                case "out4_peak":
                    window.openIndex = 4;
                    window.ShowDialog();
                    break;
                case "out4_RMS":
                    window.openIndex = 4;
                    window.ShowDialog();
                    break;
                case "input4_FIR":
                    Window_FIR win_f_4 = new Window_FIR();
                    win_f_4.TD = 3;
                    win_f_4.ShowDialog();
                    break;
                    #endregion
            }

        }
        #endregion
        #region//鼠标滚动调节限制
        /// <summary>
        /// Moves a gain slider one unit per wheel notch and clamps the result to the slider range.
        /// e.Delta / 120 is integer division, so 120 gives +1, -240 gives -2, and a delta under 120
        /// in size gives 0. Example: value 11.5, max 12, delta 240 gives 13.5, clamped to 12.
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sl = sender as Slider;
            double d = sl.Value + e.Delta / 120;
            if (d < sl.Minimum)
            {
                d = sl.Minimum;
            }
            if (d > sl.Maximum)
            {
                d = sl.Maximum;

            }
            sl.Value = d;
        }


        /// <summary>
        /// Wheel step for volume sliders: 0.1 above -20 and 1 at or below it. Integer division
        /// happens before multiplying by p. Example: -10 with delta 120 gives -9.9; -25 with delta
        /// -120 gives -26; exactly -20 with one notch up uses step 1 and gives -19.
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s3 = sender as Slider;
            double p = 1;
            if (s3.Value > (-20))
            {
                p = 0.1;
            }
            else
            {
                p = 1;
            }
            double d = s3.Value + e.Delta / 120 * p;
            if (d < s3.Minimum)
            {
                d = s3.Minimum;
            }
            if (d > s3.Maximum)
            {
                d = s3.Maximum;

            }
            s3.Value = d;
        }
        /// <summary>
        /// Keeps the tick spacing matching the wheel step on each side of -20, then rounds to one
        /// decimal. Example: -12.34 gives 1234 % 10 = 4, which is above 0, so the value becomes
        /// -12.3. Setting Value raises this handler again with the rounded value.
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s3 = sender as Slider;
            if (s3.Value > (-20))
            {
                s3.TickFrequency = 0.1;
                s3.TickFrequency = 0.1;
            }
            else
            {
                s3.TickFrequency = 1;
                s3.TickFrequency = 1;
            }
            double d = s3.Value;
            d = Math.Abs(d);
            // Anything finer than one decimal shows up as a nonzero remainder.
            d = d * 100 % 10;
            if (d > 0)
            {
                s3.Value = Math.Round(s3.Value, 1);
            }
        }

        /// <summary>
        /// Enter in a delay box closes the popups; the value itself reaches quan through the
        /// delayed binding set up in Bindings.
        /// </summary>
        private void delay_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        #endregion
        /// <summary>
        /// Trims the layout to TNums channels and limits the CPCR options. The loop runs once per
        /// surplus row in out1_Ani: with 4 rows and TNums 2 it runs for i = 3 and 2, each time
        /// removing the first row of seven grids and calling tongdao3. The channel blocks check
        /// grid_arrow's child count, so a channel's elements are removed only while they are still
        /// there.
        /// </summary>
        public void TongDaoShow()
        {
            int num = TNums;
            int i;
            for (i = out1_Ani.RowDefinitions.Count - 1; i >= num; i--)
            {

                out_c.RowDefinitions.RemoveAt(0);
                input_c.RowDefinitions.RemoveAt(0);
                out1_Ani.RowDefinitions.RemoveAt(0);
                grid_arrow.RowDefinitions.RemoveAt(0);
                grid_arrow1.RowDefinitions.RemoveAt(0);
                input_Ani.RowDefinitions.RemoveAt(0);
                input_arrow.RowDefinitions.RemoveAt(0);
                tongdao3();
            }

            #region
            //通道4不显示
            if (num <= 3)
            {
                if (grid_arrow.Children.Count > 3)
                {
                    // Checkboxes and channel grids are removed by reference; arrow grids are
                    // removed by index, since the channel being dropped is the last one still
                    // present.
                    input_c.Children.Remove(CK_in4);
                    out_c.Children.Remove(CK_out4);
                    out1_Ani.Children.Remove(out4_grid);
                    grid_arrow1.Children.RemoveAt(3);
                    grid_arrow.Children.RemoveAt(3);
                    input_Ani.Children.Remove(input4_grid);
                    input_arrow.Children.RemoveAt(3);
                }
            }
            //通道3不显示
            if (num <= 2)
            {
                if (grid_arrow.Children.Count > 2)
                {
                    input_c.Children.Remove(CK_in3);
                    out_c.Children.Remove(CK_out3);
                    out1_Ani.Children.Remove(out3_grid);
                    grid_arrow.Children.RemoveAt(2);
                    grid_arrow1.Children.RemoveAt(2);
                    input_Ani.Children.Remove(input3_grid);
                    input_arrow.Children.RemoveAt(2);
                    // Called after the fourth-channel layout has already been trimmed by the
                    // loop's tongdao3 calls.
                    tongdao2();
                }
            }
            //单通道
            if (num <= 1)
            {
                if (grid_arrow.Children.Count > 1)
                {
                    //箭头
                    grid_arrow1.Children.RemoveAt(1);
                    input_c.Children.Remove(CK_in2);
                    out_c.Children.Remove(CK_out2);
                    out1_Ani.Children.Remove(out2_grid);
                    grid_arrow.Children.RemoveAt(1);
                    input_Ani.Children.Remove(input2_grid);
                    input_arrow.Children.RemoveAt(1);
                    // With a single channel there is nothing to link, so the link button is
                    // hidden.
                    linking.Visibility = Visibility.Collapsed;

                    tongdao1();
                }
            }
            #endregion
            //CPCR
            double MG = quan.Basic.MaxGain;
            if (QuanJu.TestFalge) 
            {
                // In test mode MaxGain is treated as 40, which leaves every CPCR option enabled.
                MG = 40;
            }
            // Thresholds: MG at or below 39 disables option 3 on all four channels, and below 37
            // option 2 too. Example: 38 disables only option 3; 36 disables both.
            if (MG <= 39)
            {
                cpcr1_RB3.IsEnabled = false;
                cpcr2_RB3.IsEnabled = false;
                cpcr3_RB3.IsEnabled = false;
                cpcr4_RB3.IsEnabled = false;
            }
            if (MG < 37)
            {
                cpcr1_RB2.IsEnabled = false;
                cpcr2_RB2.IsEnabled = false;
                cpcr3_RB2.IsEnabled = false;
                cpcr4_RB2.IsEnabled = false;
            }
        }
        #region//1显示UI布局
        public void tongdao3()
        {

            if (R_gridI.RowDefinitions.Count > 3)
            {
                matrix_gridI.ColumnDefinitions[1].Width = new GridLength(45);
                R_gridI.RowDefinitions.RemoveAt(0);
                R_gridI.Children.Remove(R4_gridI);
                R1_gridI.ColumnDefinitions.RemoveAt(0);
                R1_gridI.Children.RemoveAt(3);
                R2_gridI.ColumnDefinitions.RemoveAt(0);
                R2_gridI.Children.RemoveAt(3);
                R3_gridI.ColumnDefinitions.RemoveAt(0);
                R3_gridI.Children.RemoveAt(3);
                B_gridI.RowDefinitions.RemoveAt(0);
                B_gridI.Children.RemoveAt(7);
                B_gridI.Children.RemoveAt(7);
                B_gridI.Children.RemoveAt(7);
                B_gridI.Children.RemoveAt(7);
                B_gridI.Children.RemoveAt(7);
                B_gridI.Children.RemoveAt(3);
                B_gridI.ColumnDefinitions.RemoveAt(0);
                BL_gridI.RowDefinitions.RemoveAt(0);
                BR_gridI.RowDefinitions.RemoveAt(0);
                BI_grid.RowDefinitions.RemoveAt(0);

                inmatrix_grid.ColumnDefinitions[1].Width = new GridLength(45);
                inR_grid.RowDefinitions.RemoveAt(0);
                inR_grid.Children.Remove(inR4_grid);
                inR1_grid.ColumnDefinitions.RemoveAt(0);
                inR1_grid.Children.RemoveAt(3);
                inR2_grid.ColumnDefinitions.RemoveAt(0);
                inR2_grid.Children.RemoveAt(3);
                inR3_grid.ColumnDefinitions.RemoveAt(0);
                inR3_grid.Children.RemoveAt(3);
                inB_grid.RowDefinitions.RemoveAt(0);
                inB_grid.Children.RemoveAt(7);
                inB_grid.Children.RemoveAt(7);
                inB_grid.Children.RemoveAt(7);
                inB_grid.Children.RemoveAt(7);
                inB_grid.Children.RemoveAt(7);
                inB_grid.Children.RemoveAt(3);
                inB_grid.ColumnDefinitions.RemoveAt(0);
                inBL_grid.RowDefinitions.RemoveAt(0);
                inBR_grid.RowDefinitions.RemoveAt(0);
                //切换输入信号布局
                sigTypeGrid.RowDefinitions.RemoveAt(0);
                // The higher index is removed first, so the lower one has not shifted.
                sigTypeGrid.Children.RemoveAt(7);
                sigTypeGrid.Children.RemoveAt(6);
            }
        }
        /// <summary>
        /// Removes the third channel from both matrix layouts and narrows their column to 30; its
        /// guard sees 3 rows only after tongdao3 has run. Four RemoveAt(2) calls remove original
        /// children 2 to 5. It also drops the row holding the channel 3-4 bridge option.
        /// </summary>
        public void tongdao2()
        {
            if (R_gridI.RowDefinitions.Count > 2)
            {
                matrix_gridI.ColumnDefinitions[1].Width = new GridLength(30);
                R_gridI.RowDefinitions.RemoveAt(0);
                R_gridI.Children.Remove(R3_gridI);
                R1_gridI.ColumnDefinitions.RemoveAt(0);
                R1_gridI.Children.RemoveAt(2);
                R2_gridI.ColumnDefinitions.RemoveAt(0);
                R2_gridI.Children.RemoveAt(2);
                R3_gridI.ColumnDefinitions.RemoveAt(0);
                R3_gridI.Children.RemoveAt(2);
                B_gridI.RowDefinitions.RemoveAt(0);
                B_gridI.Children.RemoveAt(2);
                B_gridI.Children.RemoveAt(2);
                B_gridI.Children.RemoveAt(2);
                B_gridI.Children.RemoveAt(2);
                B_gridI.ColumnDefinitions.RemoveAt(0);
                BL_gridI.RowDefinitions.RemoveAt(0);
                BR_gridI.RowDefinitions.RemoveAt(0);
                BI_grid.RowDefinitions.RemoveAt(0);

                inmatrix_grid.ColumnDefinitions[1].Width = new GridLength(30);
                inR_grid.RowDefinitions.RemoveAt(0);
                inR_grid.Children.Remove(inR3_grid);
                inR1_grid.ColumnDefinitions.RemoveAt(0);
                inR1_grid.Children.RemoveAt(2);
                inR2_grid.ColumnDefinitions.RemoveAt(0);
                inR2_grid.Children.RemoveAt(2);
                inB_grid.RowDefinitions.RemoveAt(0);
                inB_grid.Children.RemoveAt(2);
                inB_grid.Children.RemoveAt(2);
                inB_grid.Children.RemoveAt(2);
                inB_grid.Children.RemoveAt(2);
                inB_grid.ColumnDefinitions.RemoveAt(0);
                inBL_grid.RowDefinitions.RemoveAt(0);
                inBR_grid.RowDefinitions.RemoveAt(0);

                //切换输入信号布局
                sigTypeGrid.RowDefinitions.RemoveAt(0);
                sigTypeGrid.Children.RemoveAt(5);
                sigTypeGrid.Children.RemoveAt(4);
                outM_grid.RowDefinitions.RemoveAt(0);
                outM_grid.Children.Remove(bridge34);
            }
        }
        /// <summary>
        /// Single-channel layout. It has no guard of its own and runs once, from the guarded block
        /// in TongDaoShow. It sets fixed pixel widths, zeroes the unused columns, removes the
        /// matrix and bridge grids, trims the signal-type grid (child 3, then 2) and hides column 8
        /// of the first output row.
        /// </summary>
        public void tongdao1()
        {
            grids.ColumnDefinitions[1].Width = new GridLength(726);
            //输出
            grid_out.ColumnDefinitions[1].Width = new GridLength(689);
            grid_out.ColumnDefinitions[2].Width = new GridLength(0);
            //输入
            grid_intput.ColumnDefinitions[0].Width = new GridLength(108);
            grid_intput.ColumnDefinitions[1].Width = new GridLength(0);
            grid_intput.ColumnDefinitions[3].Width = new GridLength(0);
            grid_intput.ColumnDefinitions[4].Width = new GridLength(0);
            grid_intput.Children.Remove(InM_grid);
            grid_intput.Children.Remove(BI_grid);
            //输出
            grid_out.Children.Remove(outM_grid);
            //输出信号切换布局
            sigTypeGrid.RowDefinitions.RemoveAt(0);
            sigTypeGrid.Children.RemoveAt(3);
            sigTypeGrid.Children.RemoveAt(2);
            out1_grid.ColumnDefinitions[8].Width = new GridLength(0);
            border_sig1.Width = 27;
        }
        #endregion
        /// <summary>
        /// Builds two-way bindings from each input and output delay box to the matching channel
        /// property on quan. The source updates on every change but only 50 ms after the last one,
        /// so a quick run of edits reaches the model once. Calling it again on each Loaded replaces
        /// the earlier bindings.
        /// </summary>
        private void Bindings()
        {
            //delay
            #region//绑定
            #region//输入延时
            Binding dnum1 = new Binding("ch1.DelayInput");
            dnum1.Source = quan;
            dnum1.Mode = BindingMode.TwoWay;
            dnum1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            dnum1.Delay = 50;
            input1_delay_num.SetBinding(NumericBox.numberProperty, dnum1);
            Binding dnum2 = new Binding("ch2.DelayInput");
            dnum2.Source = quan;
            dnum2.Mode = BindingMode.TwoWay;
            dnum2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            dnum2.Delay = 50;
            input2_delay_num.SetBinding(NumericBox.numberProperty, dnum2);
            Binding dnum3 = new Binding("ch3.DelayInput");
            dnum3.Source = quan;
            dnum3.Mode = BindingMode.TwoWay;
            dnum3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            dnum3.Delay = 50;
            input3_delay_num.SetBinding(NumericBox.numberProperty, dnum3);
            Binding dnum4 = new Binding("ch4.DelayInput");
            dnum4.Source = quan;
            dnum4.Mode = BindingMode.TwoWay;
            dnum4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            dnum4.Delay = 50;
            input4_delay_num.SetBinding(NumericBox.numberProperty, dnum4);
            #endregion
            #region//输出延时
            Binding dnumo1 = new Binding("ch_out1.DelayOut");
            dnumo1.Source = quan;
            dnumo1.Mode = BindingMode.TwoWay;
            dnumo1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            dnumo1.Delay = 50;
            out1_delay_num.SetBinding(NumericBox.numberProperty, dnumo1);
            Binding dnumo2 = new Binding("ch_out2.DelayOut");
            dnumo2.Source = quan;
            dnumo2.Mode = BindingMode.TwoWay;
            dnumo2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            dnumo2.Delay = 50;
            out2_delay_num.SetBinding(NumericBox.numberProperty, dnumo2);
            Binding dnumo3 = new Binding("ch_out3.DelayOut");
            dnumo3.Source = quan;
            dnumo3.Mode = BindingMode.TwoWay;
            dnumo3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            dnumo3.Delay = 50;
            out3_delay_num.SetBinding(NumericBox.numberProperty, dnumo3);
            Binding dnumo4 = new Binding("ch_out4.DelayOut");
            dnumo4.Source = quan;
            dnumo4.Mode = BindingMode.TwoWay;
            dnumo4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            dnumo4.Delay = 50;
            out4_delay_num.SetBinding(NumericBox.numberProperty, dnumo4);
            #endregion
            #endregion
        }

        #region //页面加载和卸载
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Closes the popups only when the pointer leaves near an edge: within 10 px of the left,
        /// 40 px of the top, or 20 px of the right or bottom. Example: with AW 800, an exit at X =
        /// 795 is at or past 780, so popups close; an exit at X 400, Y 300 leaves them open.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            var p = e.GetPosition(this);
            if (p.X < 10 | p.X >= AW - 20 | p.Y < 40 | p.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        /// <summary>
        /// Order matters: TNums must be read before TongDaoShow trims the layout, and Rank_set runs
        /// last so its disabled and checked states are not overwritten.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TNums = (int)quan.Basic.TongDaoNums;
            Bindings();
            TongDaoShow();
            Rank_set();
        }

        /// <summary>
        /// Clears the popups and closes the link window so neither outlives the control.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            if (link.IsLoaded)
            {
                link.Close();
            }
        }
        #endregion
        #region//弹框的点击
        //点击弹窗其他按钮关闭弹窗
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            bool flage = ck.IsChecked.Value;
            ClosePup();
            ck.IsChecked = flage;
        }
        //切换CPCR状态
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        /// <summary>
        /// Only the first CPCR option of each channel acts here. It enables that output's peak and
        /// RMS editors, and enables the pair's bridge (1-2 or 3-4) only if the partner channel also
        /// has its first option checked. The UDP sync is sent only while the main window is active,
        /// after MainWindow.Sleep(100).
        /// </summary>
        private void out_CPCR_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rd = sender as RadioButton;
            switch (rd.Name)
            {
                case "cpcr1_RB1":
                    out1_peak.IsEnabled = true;
                    out1_RMS.IsEnabled = true;
                    if (cpcr2_RB1.IsChecked.Value)
                    {
                        bridge12.IsEnabled = true;
                    }
                    break;
                case "cpcr2_RB1":
                    out2_peak.IsEnabled = true;
                    out2_RMS.IsEnabled = true;
                    if (cpcr1_RB1.IsChecked.Value)
                    {
                        bridge12.IsEnabled = true;
                    }
                    break;
                case "cpcr3_RB1":
                    out3_peak.IsEnabled = true;
                    out3_RMS.IsEnabled = true;
                    if (cpcr4_RB1.IsChecked.Value)
                    {
                        bridge34.IsEnabled = true;
                    }
                    break;
                case "cpcr4_RB1":
                    out4_peak.IsEnabled = true;
                    out4_RMS.IsEnabled = true;
                    if (cpcr3_RB1.IsChecked.Value)
                    {
                        bridge34.IsEnabled = true;
                    }
                    break;
            }
            if (MainWindow.cw.IsActive)
            {
                MainWindow.Sleep(100);
                UDP.sendSync();//添加触发同步
            }
        }
        /// <summary>
        /// Keyed on Tag rather than Name, so any radio button tagged cpcrN acts when it is
        /// unchecked. It disables that output's peak and RMS editors and clears and disables the
        /// pair's bridge, which the Checked handler only re-enables when both partners are back on
        /// the first option.
        /// </summary>
        private void out_CPCR_Unchecked(object sender, RoutedEventArgs e)
        {
            RadioButton rd = sender as RadioButton;
            switch (rd.Tag.ToString())
            {
                case "cpcr1":
                    out1_peak.IsEnabled = false;
                    out1_RMS.IsEnabled = false;
                    bridge12.IsChecked = false;
                    bridge12.IsEnabled = false;
                    break;
                case "cpcr2":
                    out2_peak.IsEnabled = false;
                    out2_RMS.IsEnabled = false;
                    bridge12.IsChecked = false;
                    bridge12.IsEnabled = false;
                    break;
                case "cpcr3":
                    out3_peak.IsEnabled = false;
                    out3_RMS.IsEnabled = false;
                    bridge34.IsChecked = false;
                    bridge34.IsEnabled = false;
                    break;
                case "cpcr4":
                    out4_peak.IsEnabled = false;
                    out4_RMS.IsEnabled = false;
                    bridge34.IsChecked = false;
                    bridge34.IsEnabled = false;
                    break;
            }
            if (MainWindow.cw.IsActive)
            {
                MainWindow.Sleep(100);
                UDP.sendSync();//添加触发同步
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        /// <summary>
        /// Asks for confirmation before changing the bridge mode. Click has already toggled the
        /// box, so the new state selects the prompt text (bridge or stereo), and the box is flipped
        /// back while the prompt is shown. On confirmation it is flipped forward again and the
        /// value is written to the odd channel of the pair (out1 or out3). Setting IsChecked
        /// locally removes a OneWay binding, so set_Bridge always rebinds afterwards.
        /// </summary>
        private void bridge_Click(object sender, RoutedEventArgs e)
        {

            CheckBox ck = sender as CheckBox;
            ResourceDictionary rd = Application.Current.Resources.MergedDictionaries[0];
            string str="";
            if (ck.IsChecked == true)
            {
                str = (string)rd["tip_switch_Bridge"];
            }
            else
            {
                str = (string)rd["tip_switch_Stereo"];
            }
            ck.IsChecked = !ck.IsChecked;
            bool show = MainWindow.Show_isokWindow(str);
            if (show == true)
            {
                ck.IsChecked = !ck.IsChecked;
                switch ((string)ck.Name)
                {
                    case "bridge12":
                        quan.ch_out1.bridgeOut = ck .IsChecked.Value;
                        break;
                    case "bridge34":
                        quan.ch_out3.bridgeOut = ck.IsChecked.Value;
                        break;
                }

            }
            set_Bridge(ck);
        }

        /// <summary>
        /// Rebinds the bridge checkbox one-way to bridgeOut of the pair's first output, so it shows
        /// the stored value. Names other than the two bridges leave the checkbox unbound.
        /// </summary>
        public void set_Bridge(CheckBox ck)
        {
            Binding b = null;
            switch ((string)ck.Name)
            {
                case "bridge12":
                    b = new Binding("ch_out1.bridgeOut");
                    b.Source = quan;
                    break;
                case "bridge34":
                    b = new Binding("ch_out3.bridgeOut");
                    b.Source = quan;
                    break;
            }
            if (b != null)
            {
                b.Mode = BindingMode.OneWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ck.SetBinding(CheckBox.IsCheckedProperty, b);
            }

        }

        /// <summary>
        /// Same open-or-activate logic as Button_Click, sharing the single link field.
        /// </summary>
        private void linking_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            if (!link.IsLoaded)
            {
                link = new LinkWindows();
                link.Show();
            }
            else
            {
                link.Activate();
            }
        }

        private void ch_copy_Click(object sender, RoutedEventArgs e)
        {
            CH_CopyWindow win = new CH_CopyWindow();
            win.ShowDialog();
        }

        /// <summary>
        /// Entry point for a view switch. cb_change stays disabled until End_animation, so a second
        /// switch cannot start mid-animation. RaiseEvent runs the Click handler of CK_out1 or
        /// CK_in1 directly; a checked box leads to the output view.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            cb_change.IsEnabled = false;
            if (ck.IsChecked.Value == true)
            {
                CK_out1.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            else
            {
                CK_in1.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }
        #endregion

        #region//设置权限
        /// <summary>
        /// Below rank 2 the output toggles are locked checked and disabled, and the view-switch
        /// checkbox is hidden.
        /// </summary>
        private void Rank_set() 
        {
            if (Uesr.Rank < 2) 
            {
                CK_out1.IsEnabled = false;
                CK_out2.IsEnabled = false;
                CK_out3.IsEnabled = false;
                CK_out4.IsEnabled = false;
                CK_out1.IsChecked = true;
                CK_out2.IsChecked = true;
                CK_out3.IsChecked = true;
                CK_out4.IsChecked = true;
                cb_change.Visibility = Visibility.Hidden;
            }
        }
        #endregion
    }
}
