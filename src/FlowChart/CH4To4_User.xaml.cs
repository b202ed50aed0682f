/*
 * Draws a four-input, four-output channel flow chart and opens per-channel editors from it. On
 * load it binds the four input delay boxes, reads the input channel count from
 * quan.Basic.InputTDNum, trims the grids down to 3, 2 or 1 channels, and disables CPCR options the
 * maximum gain does not allow. Per-channel popups are toggled by CheckBoxes and closed together
 * through ClosePup on mouse down, mouse leave near the edges, unload, and most clicks. CPCR radio
 * buttons and bridge CheckBoxes keep the peak/RMS buttons, the bridge boxes and the quan bridgeOut
 * flags in step, then call UDP.sendSync when MainWindow.cw is active.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.Page;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// CH4To4_User.xaml 的交互逻辑
    /// </summary>
    public partial class CH4To4_User : UserControl
    {
        #region 参数
        /// <summary>
        /// 全局变量类
        /// </summary>
        private QuanJu quan = new QuanJu();

        /// <summary>
        /// Actual height and width, cached by UserControl_SizeChanged and read by
        /// UserControl_MouseLeave; both stay 0 until the first SizeChanged.
        /// </summary>
        private double AH;
        private double AW;
        /// <summary>
        /// 通道数目
        /// </summary>
        int TNums = 4;

        /// <summary>
        /// 跳线窗口
        /// </summary>
        LinkWindows link = new LinkWindows();
        #endregion

        public CH4To4_User() {
            InitializeComponent();

            // XAML bindings without an explicit Source resolve against this control's own quan
            // instance.
            this.DataContext = quan;
        }
        /// <summary>
        /// 关闭各通道弹窗
        /// </summary>
        public void ClosePup()
        {
            // Clearing IsChecked on every toggle is how all popups are closed here: input 1 to 4
            // with their delay, gain and volume toggles, then the four output CPCR toggles.
            input1.IsChecked = false;
            input1_delay.IsChecked = false;
            input1_gain.IsChecked = false;
            input1_vol.IsChecked = false;

            input2.IsChecked = false;
            input2_delay.IsChecked = false;
            input2_gain.IsChecked = false;
            input2_vol.IsChecked = false;

            input3.IsChecked = false;
            input3_delay.IsChecked = false;
            input3_gain.IsChecked = false;
            input3_vol.IsChecked = false;

            input4.IsChecked = false;
            input4_delay.IsChecked = false;
            input4_gain.IsChecked = false;
            input4_vol.IsChecked = false;

            out1_CPCR.IsChecked = false;
            out2_CPCR.IsChecked = false;
            out3_CPCR.IsChecked = false;
            out4_CPCR.IsChecked = false;
        }

        /// <summary>
        /// 勾选通道数目
        /// </summary>
        public void TongDaoShow()
        {
            int TongDaoCK = TNums;

            // These are three separate ifs, not else-ifs, so the reductions stack in order: TNums
            // = 2 runs tongdao3 then tongdao2, and TNums of 1 or less runs all three. Each later
            // step's child indexes assume the earlier steps have already run.
            if (TongDaoCK <= 3)
            {
                tongdao3();
            }
            if (TongDaoCK <= 2)
            {
                tongdao2();
            }
            if (TongDaoCK <= 1)
            {
                tongdao1();
            }

            // QuanJu.TestFalge forces 40, which is above both thresholds below, so every CPCR
            // option stays enabled.
            double MG = quan.Basic.MaxGain;
            if(QuanJu.TestFalge) { 
                MG = 40;
            }
            // Example: MG = 38 disables only the RB3 options, and MG = 36 also disables RB2.
            // Nothing here enables them again if the gain later rises.
            if(MG <= 39)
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
        #region 勾选通道数目
        /// <summary>
        /// 设置为3通道
        /// </summary>
        public void tongdao3()
        {
            // Going from four rows to three makes this run only once, so repeated Loaded events do
            // not remove rows twice. The index-based removals depend on the child order declared
            // in the XAML.
            if (this.R_grid.RowDefinitions.Count > 3)
            {
                this.intput_grid.RowDefinitions.RemoveAt(0);
                this.intput_grid.Children.Remove(this.input4_grid);
                this.matrix_grid.ColumnDefinitions[1].Width = new GridLength(45);

                this.R_grid.RowDefinitions.RemoveAt(0);
                this.R_grid.Children.Remove(this.R4_grid);

                this.R1_grid.ColumnDefinitions.RemoveAt(0);
                // Index 3 is the fourth child, the column of the fourth channel in each remaining
                // row.
                this.R1_grid.Children.RemoveAt(3);
                this.R2_grid.ColumnDefinitions.RemoveAt(0);
                this.R2_grid.Children.RemoveAt(3);
                this.R3_grid.ColumnDefinitions.RemoveAt(0);
                this.R3_grid.Children.RemoveAt(3);
                
                this.B_grid.RowDefinitions.RemoveAt(0);
                // Each RemoveAt shifts later children down, so five removals at 7 take out the
                // children that started at indexes 7 to 11. Index 3 is removed last because
                // removing it first would shift those five down by one.
                this.B_grid.Children.RemoveAt(7);
                this.B_grid.Children.RemoveAt(7);
                this.B_grid.Children.RemoveAt(7);
                this.B_grid.Children.RemoveAt(7);
                this.B_grid.Children.RemoveAt(7);
                this.B_grid.Children.RemoveAt(3);
                this.B_grid.ColumnDefinitions.RemoveAt(0);
                this.BL_grid.RowDefinitions.RemoveAt(0);
                this.BR_grid.RowDefinitions.RemoveAt(0);

                // Mirrors the output matrix steps above on the input-side matrix grids, using the
                // same indexes.
                this.inmatrix_grid.ColumnDefinitions[1].Width = new GridLength(45);

                this.inR_grid.RowDefinitions.RemoveAt(0);
                this.inR_grid.Children.Remove(this.inR4_grid);

                this.inR1_grid.ColumnDefinitions.RemoveAt(0);
                this.inR1_grid.Children.RemoveAt(3);
                this.inR2_grid.ColumnDefinitions.RemoveAt(0);
                this.inR2_grid.Children.RemoveAt(3);
                this.inR3_grid.ColumnDefinitions.RemoveAt(0);
                this.inR3_grid.Children.RemoveAt(3);

                this.inB_grid.RowDefinitions.RemoveAt(0);
                this.inB_grid.Children.RemoveAt(7);
                this.inB_grid.Children.RemoveAt(7);
                this.inB_grid.Children.RemoveAt(7);
                this.inB_grid.Children.RemoveAt(7);
                this.inB_grid.Children.RemoveAt(7);
                this.inB_grid.Children.RemoveAt(3);
                this.inB_grid.ColumnDefinitions.RemoveAt(0);
                this.inBL_grid.RowDefinitions.RemoveAt(0);
                this.inBR_grid.RowDefinitions.RemoveAt(0);
            }
        }
        /// <summary>
        /// 设置为2通道
        /// </summary>
        public void tongdao2()
        {
            // Works from the three-channel layout left by tongdao3, where R_grid has three rows.
            // Called on a full four-row layout, the guard would pass and the index-based removals
            // would hit the wrong children.
            if (this.R_grid.RowDefinitions.Count > 2)
            {
                this.intput_grid.RowDefinitions.RemoveAt(0);
                this.intput_grid.Children.Remove(this.input3_grid);
                this.matrix_grid.ColumnDefinitions[1].Width = new GridLength(30);

                this.R_grid.RowDefinitions.RemoveAt(0);
                this.R_grid.Children.Remove(this.R3_grid);

                this.R1_grid.ColumnDefinitions.RemoveAt(0);
                this.R1_grid.Children.RemoveAt(2);
                this.R2_grid.ColumnDefinitions.RemoveAt(0);
                this.R2_grid.Children.RemoveAt(2);

                this.B_grid.RowDefinitions.RemoveAt(0);
                // Four removals at index 2 take out the children that started at indexes 2 to 5.
                this.B_grid.Children.RemoveAt(2);
                this.B_grid.Children.RemoveAt(2);
                this.B_grid.Children.RemoveAt(2);
                this.B_grid.Children.RemoveAt(2);
                this.B_grid.ColumnDefinitions.RemoveAt(0);
                this.BL_grid.RowDefinitions.RemoveAt(0);
                this.BR_grid.RowDefinitions.RemoveAt(0);

                this.inmatrix_grid.ColumnDefinitions[1].Width = new GridLength(30);

                this.inR_grid.RowDefinitions.RemoveAt(0);
                this.inR_grid.Children.Remove(this.inR3_grid);

                this.inR1_grid.ColumnDefinitions.RemoveAt(0);
                this.inR1_grid.Children.RemoveAt(2);
                this.inR2_grid.ColumnDefinitions.RemoveAt(0);
                this.inR2_grid.Children.RemoveAt(2);

                this.inB_grid.RowDefinitions.RemoveAt(0);
                this.inB_grid.Children.RemoveAt(2);
                this.inB_grid.Children.RemoveAt(2);
                this.inB_grid.Children.RemoveAt(2);
                this.inB_grid.Children.RemoveAt(2);
                this.inB_grid.ColumnDefinitions.RemoveAt(0);
                this.inBL_grid.RowDefinitions.RemoveAt(0);
                this.inBR_grid.RowDefinitions.RemoveAt(0);

                // With channels 3 and 4 gone, the row holding the bridge34 box is removed too.
                this.bridge_grid.RowDefinitions.RemoveAt(0);
                this.bridge_grid.Children.Remove(this.bridge34);
            }
        }
        /// <summary>
        /// 设置为1通道
        /// </summary>
        public void tongdao1()
        {
            // Uses intput_grid's child count as its guard because by this point the rows removed
            // earlier no longer distinguish the layouts.
            if (this.intput_grid.Children.Count > 1)
            {
                this.intput_grid.RowDefinitions.RemoveAt(0);
                this.intput_grid.Children.Remove(this.outM_grid);
                this.intput_grid.Children.Remove(this.input2_grid);
                // Zeroing column 14 and hiding the linking button remove the routing controls that
                // only make sense with more than one channel.
                this.input1_grid.ColumnDefinitions[14].Width = new GridLength(0);
                this.intput_grid.Children.Remove(this.bridge_grid);
                this.linking.Visibility = Visibility.Hidden;
                this.intput_grid.Children.Remove(this.inM_grid);
                this.input1_grid.ColumnDefinitions[1].Width = new GridLength(16);
            }

        }
        #endregion

        #region 鼠标点击空白处关闭弹窗
        /// <summary>
        /// 鼠标按下关闭弹窗
        /// </summary>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ClosePup();
        }
        /// <summary>
        /// 鼠标离开当前窗体关闭弹窗
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // The position is relative to this control. Popups close only when the pointer leaves
            // through a band near an edge: 10 px on the left, 40 px at the top, 20 px on the right
            // and bottom. Example: with AW = 800, X ≥ 780 closes them. A leave elsewhere keeps
            // them open.
            Point p = e.GetPosition(this);
            if (p.X < 10|| p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                this.ClosePup();
            }
        }

        /// <summary>
        /// 界面卸载时关闭弹窗
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // The jumper window is modeless, so it is closed here or it would outlive this view.
            if (link.IsLoaded) {
                link.Close();
            }
        }
        #endregion

        /// <summary>
        /// 自己的Loaded事件
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings runs before the layout is trimmed, and TNums must be updated before
            // TongDaoShow reads it.
            Bindings();
            TNums = quan.Basic.InputTDNum;
            TongDaoShow();
        }

        #region 检测 开关 单击
        /// <summary>
        /// 关闭所有弹窗，并保留当前CheckBox的勾选状态
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            // Click fires after the toggle, so this is the state the user just chose. ClosePup
            // would clear it along with the others, so it is restored afterwards, leaving at most
            // this one popup open.
            bool flag2 = ck.IsChecked.Value;
            ClosePup();
            ck.IsChecked = flag2;
        }
        #endregion

        #region Button Click事件
        /// <summary>
        /// Button点击事件
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bt = sender as Button;
            // Created on every click, though only the peak and RMS cases show it.
            LimiterWindow44 windowLimiter = new LimiterWindow44();
            // Dispatches on the button's XAML Name; unknown names do nothing. Index bases differ
            // by editor: the EQ tab and This_TONGDAO are 0-based, DEQ TD is 1-based, FIR TD is
            // 0-based, and the limiter openIndex is 1-based.
            switch (bt.Name)
            {
                case "input1_EQ":
                    // The shared QuanJu.inputWindow is reused for every input. Its title, tab,
                    // channel Loaded refresh and This_TONGDAO are all set before ShowDialog, which
                    // blocks until the dialog closes.
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input1");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.inputWindow.input_tongdao1.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input1_DEQ":
                    CH_DEQWindow InputDEQ = new CH_DEQWindow();
                    InputDEQ.TD = 1;
                    InputDEQ.ShowDialog();
                    break;
                // Peak and RMS open the same limiter window with the same index.
                case "out1_peak":
                    windowLimiter.openIndex = 1;
                    windowLimiter.ShowDialog();
                    break;
                case "out1_RMS":
                    windowLimiter.openIndex = 1;
                    windowLimiter.ShowDialog();
                    break;
                case "input1_FIR":
                    Window_FIR FIRwindow = new Window_FIR();
                    FIRwindow.TD = 0;
                    FIRwindow.ShowDialog();
                    break;
                case "input2_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input2");
                    QuanJu.inputWindow.input_tongdao2.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input2_DEQ":
                    CH_DEQWindow InputDEQ2 = new CH_DEQWindow();
                    InputDEQ2.TD = 2;
                    InputDEQ2.ShowDialog();
                    break;
                case "out2_peak":
                    windowLimiter.openIndex = 2;
                    windowLimiter.ShowDialog();
                    break;
                case "out2_RMS":
                    windowLimiter.openIndex = 2;
                    windowLimiter.ShowDialog();
                    break;
                case "input2_FIR":
                    Window_FIR FIRwindow2 = new Window_FIR();
                    FIRwindow2.TD = 1;
                    FIRwindow2.ShowDialog();
                    break;
                case "input3_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input3");
                    QuanJu.inputWindow.input_tongdao3.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input3_DEQ":
                    CH_DEQWindow InputDEQ3 = new CH_DEQWindow();
                    InputDEQ3.TD = 3;
                    InputDEQ3.ShowDialog();
                    break;
                case "out3_peak":
                    windowLimiter.openIndex = 3;
                    windowLimiter.ShowDialog();
                    break;
                case "out3_RMS":
                    windowLimiter.openIndex = 3;
                    windowLimiter.ShowDialog();
                    break;
                case "input3_FIR":
                    Window_FIR FIRwindow3 = new Window_FIR();
                    FIRwindow3.TD = 2;
                    FIRwindow3.ShowDialog();
                    break;
                case "input4_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input4");
                    QuanJu.inputWindow.input_tongdao4.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input4_DEQ":
                    CH_DEQWindow InputDEQ4 = new CH_DEQWindow();
                    InputDEQ4.TD = 4;
                    InputDEQ4.ShowDialog();
                    break;
                case "out4_peak":
                    windowLimiter.openIndex = 4;
                    windowLimiter.ShowDialog();
                    break;
                case "out4_RMS":
                    windowLimiter.openIndex = 4;
                    windowLimiter.ShowDialog();
                    break;
                case "input4_FIR":
                    Window_FIR FIRwindow4 = new Window_FIR();
                    FIRwindow4.TD = 3;
                    FIRwindow4.ShowDialog();
                    break;
            }
        }
        #endregion

        /// <summary>
        /// 关闭当前RadioButton所在的Popup
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        #region Gain滚轮调整
        /// <summary>
        /// Gain的弹出框的Slider鼠标滚轮滚动，改变大小
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            System.Windows.Controls.Slider s = sender as System.Windows.Controls.Slider;
            double v = s.Value;
            // Delta / 120 is integer division: one standard notch of ±120 moves the value by ±1,
            // and any smaller delta moves it by 0. The result is clamped to the slider range.
            v = v + e.Delta / 120;
            if (v < s.Minimum) v = s.Minimum;
            if (v > s.Maximum) v = s.Maximum;
            s.Value = v;
        }
        #endregion

        #region Volume滚轮调整
        /// <summary>
        /// Volume的弹出框的Slider鼠标滚轮滚动，改变大小
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            System.Windows.Controls.Slider s = sender as System.Windows.Controls.Slider;
            double t = 1; double v = s.Value;
            // The step is 0.1 above -20 and 1 at or below it. Example: -5 moved one notch up
            // becomes -4.9, and -25 moved one notch down becomes -26.
            if (v > -20)
            {
                t = 0.1;
            }
            else
            {
                t = 1;
            }
            v = v + (e.Delta / 120) * t;
            if (v < s.Minimum) v = s.Minimum;
            if (v > s.Maximum) v = s.Maximum;
            s.Value = v;
        }
        /// <summary>
        /// volume值改变时调整刻度并保留一位小数
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            // Tick frequency follows the same -20 threshold as the wheel step in
            // volume_MouseWheel.
            if (s.Value > -20)
            {
                s.TickFrequency = 0.1;
                s.TickFrequency = 0.1;
            }
            else
            {
                s.TickFrequency = 1;
                s.TickFrequency = 1;
            }
            double v = s.Value;
            v = Math.Abs(v);
            // A nonzero result means there is a hundredths digit. Example: |-3.27| × 100 gives
            // about 327, and % 10 gives about 7, so the value is rounded to -3.3. A string longer
            // than four characters also triggers rounding.
            v = (v * 100) % 10;
            if (v > 0 || s.Value.ToString().Length > 4)
            {
                // Assigning Value re-enters this handler. Once the value already has one decimal,
                // the assignment leaves it unchanged, so no further change event fires and the
                // recursion stops.
                s.Value = Math.Round(s.Value, 1);
            }
        }
        #endregion

        #region 键盘按下Delay编辑完成
        /// <summary>
        /// 键盘按下
        /// </summary>
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Key.Enter and Key.Return share one value, whose name prints as Return, so this
            // matches the Enter key.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        #endregion

        #region 数据绑定
        /// <summary>
        /// 数据绑定
        /// </summary>
        private void Bindings()
        {
            Binding b0 = new Binding("ch1.DelayInput");
            // TwoWay with the PropertyChanged trigger writes every edit back to quan, and the 50
            // ms Delay pushes only after typing pauses that long.
            b0.Source = quan; b0.Mode = BindingMode.TwoWay; b0.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b0.Delay = 50;
            this.input1_delay_num.SetBinding(NumericBox.numberProperty, b0);

            Binding b1 = new Binding("ch2.DelayInput");
            b1.Source = quan; b1.Mode = BindingMode.TwoWay; b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b1.Delay = 50;
            this.input2_delay_num.SetBinding(NumericBox.numberProperty, b1);

            Binding b2 = new Binding("ch3.DelayInput");
            b2.Source = quan; b2.Mode = BindingMode.TwoWay; b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b2.Delay = 50;
            this.input3_delay_num.SetBinding(NumericBox.numberProperty, b2);

            Binding b3 = new Binding("ch4.DelayInput");
            b3.Source = quan; b3.Mode = BindingMode.TwoWay; b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b3.Delay = 50;
            this.input4_delay_num.SetBinding(NumericBox.numberProperty, b3);
        }
        #endregion

        /// <summary>
        /// 跳线
        /// </summary>
        private void linking_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // IsLoaded is false both before the first Show and after the window has closed; in
            // either case a new window is created. Otherwise the open window is brought to the
            // front.
            if (!link.IsLoaded) {
                link = new LinkWindows();
                link.Show();
            } else {
                link.Activate();
            }
        }

        /// <summary>
        /// 输出CPCR开关被选中
        /// </summary>
        private void out_CPCR_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Only the RB1 options are handled by Name; the other radio buttons fall through to
            // the sync. A pair's bridge box is enabled only when both of its channels are set to
            // RB1, so 1 with 2 and 3 with 4.
            switch (rb.Name)
            {
                case "cpcr1_RB1":
                    this.out1_peak.IsEnabled = true;
                    this.out1_RMS.IsEnabled = true;
                    if (this.cpcr2_RB1.IsChecked == true)
                    {
                        bridge12.IsEnabled = true;
                    }
                    break;
                case "cpcr2_RB1":
                    this.out2_peak.IsEnabled = true;
                    this.out2_RMS.IsEnabled = true;
                    if (this.cpcr1_RB1.IsChecked == true)
                    {
                        bridge12.IsEnabled = true;
                    }
                    break;
                case "cpcr3_RB1":
                    this.out3_peak.IsEnabled = true;
                    this.out3_RMS.IsEnabled = true;
                    if (this.cpcr4_RB1.IsChecked == true)
                    {
                        bridge34.IsEnabled = true;
                    }
                    break;
                case "cpcr4_RB1":
                    this.out4_peak.IsEnabled = true;
                    this.out4_RMS.IsEnabled = true;
                    if (this.cpcr3_RB1.IsChecked == true)
                    {
                        bridge34.IsEnabled = true;
                    }
                    break;

            }
            // The sync is sent only while MainWindow.cw is active, after a 100 ms
            // MainWindow.Sleep.
            if (MainWindow.cw.IsActive)
            {
                MainWindow.Sleep(100);
                UDP.sendSync();
            }
        }
        /// <summary>
        /// 输出CPCR开关取消选中
        /// </summary>
        private void out_CPCR_Unchecked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Matches on Tag rather than Name, so every option of a channel shares one Tag.
            // Leaving a channel's checked option disables its peak and RMS buttons and clears the
            // shared bridge flag: ch_out1 for channels 1 and 2, ch_out3 for channels 3 and 4.
            switch (rb.Tag.ToString())
            {
                case "cpcr1":
                    this.out1_peak.IsEnabled = false;
                    this.out1_RMS.IsEnabled = false;
                    quan.ch_out1.bridgeOut = false;
                    bridge12.IsEnabled = false;
                    break;
                case "cpcr2":
                    this.out2_peak.IsEnabled = false;
                    this.out2_RMS.IsEnabled = false;
                    quan.ch_out1.bridgeOut = false;
                    bridge12.IsEnabled = false;
                    break;
                case "cpcr3":
                    this.out3_peak.IsEnabled = false;
                    this.out3_RMS.IsEnabled = false;
                    quan.ch_out3.bridgeOut = false;
                    bridge34.IsEnabled = false;
                    break;
                case "cpcr4":
                    this.out4_peak.IsEnabled = false;
                    this.out4_RMS.IsEnabled = false;
                    quan.ch_out3.bridgeOut = false;
                    bridge34.IsEnabled = false;
                    break;

            }
            if (MainWindow.cw.IsActive)
            {
                MainWindow.Sleep(100);
                UDP.sendSync();
            }
        }

        /// <summary>
        /// Keeps the size cached for the edge test in UserControl_MouseLeave.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e) {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        /// <summary>
        /// Click fires after the toggle, so IsChecked is the requested state and selects the bridge
        /// or stereo prompt. The prompt text comes from the first merged resource dictionary.
        /// </summary>
        private void bridge_Click(object sender, RoutedEventArgs e) {
            CheckBox flag = sender as CheckBox;
            ResourceDictionary rd = System.Windows.Application.Current.Resources.MergedDictionaries[0];//指定资源包
            String strTip = "";
            if (flag.IsChecked == true)
            {
                strTip = (string)rd["tip_switch_Bridge"];
            }
            else
            {
                strTip = (string)rd["tip_switch_Stereo"];
            }
            // The box is reverted while the prompt shows. Only a confirmation toggles it back and
            // writes the requested state into the pair's bridgeOut flag; a refusal leaves the
            // reverted state.
            flag.IsChecked = !flag.IsChecked;
            bool flagok = MainWindow.Show_isokWindow(strTip);
            if (flagok)
            {
                flag.IsChecked = !flag.IsChecked;
                switch (flag.Name)
                {
                    case "bridge12":
                        quan.ch_out1.bridgeOut = flag.IsChecked.Value;
                        break;
                    case "bridge34":
                        quan.ch_out3.bridgeOut = flag.IsChecked.Value;
                        break;
                }
            }
            // Runs whether or not the prompt was confirmed.
            set_Bridge(flag);
        }

        /// <summary>
        /// 设置为Bridge
        /// </summary>
        public void set_Bridge(CheckBox ck)
        {
            // The binding is OneWay, so the box follows bridgeOut without writing to it;
            // bridge_Click writes the flag explicitly. Its direct IsChecked assignments replace a
            // OneWay binding, which is why the binding is set again after each click. Names other
            // than bridge12 and bridge34 get no binding.
            Binding bd1 = null;
            switch (ck.Name)
            {
                case "bridge12":
                    bd1 = new Binding("ch_out1.bridgeOut"); bd1.Source = quan; break;
                case "bridge34":
                    bd1 = new Binding("ch_out3.bridgeOut"); bd1.Source = quan; break;
                default:
                    bd1 = null;
                    break;
            }
            if (bd1 != null) {
                bd1.Mode = BindingMode.OneWay; bd1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ck.SetBinding(CheckBox.IsCheckedProperty, bd1);
            }
        }

        /// <summary>
        /// Opens the channel copy dialog modally. Unlike the other buttons, it does not call
        /// ClosePup first.
        /// </summary>
        private void ch_copy_Click(object sender, RoutedEventArgs e) {
            CH_CopyWindow ChCopy = new CH_CopyWindow();
            ChCopy.ShowDialog();
        }
    }
}
