/*
 * Drives the input stage of a flow-chart view with up to four channels, each with toggles, sliders
 * and buttons for delay, gain, volume, equalizer, dynamic equalizer and FIR settings. On load it
 * reads the configured input channel count from the shared QuanJu object. It then binds delay
 * values and enabled states to that object and strips grid rows, columns and children so only that
 * many channels remain. ClosePup is the common reset that unchecks every channel toggle; most
 * click, key, mouse and unload handlers call it before acting, and ClearPClick puts back only the
 * clicked box afterwards. Editor windows open modally, except the link window, which is kept in a
 * field and reused while it is open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Xml.Linq;
using 上位机控制程序1.MyControls1;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// CH4To4_input.xaml 的交互逻辑
    /// </summary>
    public partial class CH4To4_input : UserControl
    {
        /// <summary>
        /// AH and AW hold the control's actual height and width, refreshed on SizeChanged;
        /// UserControl_MouseLeave compares the pointer against them, and they are zero until the
        /// first size change.
        /// </summary>
        double AH, AW;
        /// <summary>
        /// Shared state object: it is the DataContext, the explicit Source of every binding built
        /// in code, and supplies the channel count on load.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// This first instance is never shown; linking_Click replaces it with a fresh window
        /// whenever the current one is not loaded, and Unloaded closes it only if it is loaded.
        /// </summary>
        MyWindows.LinkWindows link = new MyWindows.LinkWindows();
        /// <summary>
        /// Number of input channels to display; starts at 4 and is replaced by
        /// quan.Basic.InputTDNum in UserControl_Loaded before TongDaoShow reads it.
        /// </summary>
        int TNums = 4;
        public CH4To4_input()
        {
            InitializeComponent();
            // XAML bindings therefore resolve against the same object that the code-built bindings
            // use as their Source.
            this.DataContext = quan;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Unchecks all sixteen toggles, four per channel (the channel toggle plus its delay, gain
        /// and volume toggles); mute, EQ, DEQ and FIR buttons are not touched.
        /// </summary>
        public void ClosePup()
        {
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
        }
        /// <summary>
        /// Dispatches on the clicked button's Name, so a name not listed falls through to default
        /// and does nothing; sender must be a Button. Channel numbering differs by editor: the EQ
        /// tab index and This_TONGDAO are zero-based (input3 gives 2), the dynamic-EQ TD is
        /// one-based (input3 gives 3), and the FIR TD is zero-based again (input3 gives 2).
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bu = sender as Button;
            switch (bu.Name)
            {
                case "input1_EQ":
                    //打开均衡器
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    // The same shared input window serves every channel, so the tab and the global
                    // channel index are set before setTongdao runs and before ShowDialog blocks
                    // until the window closes.
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input1_DEQ":
                    //打开动态均衡器
                    MyWindows.CH_DEQWindow deqw = new MyWindows.CH_DEQWindow();
                    // A new dynamic-EQ window is created on each click and takes a one-based
                    // channel number.
                    deqw.TD = 1;
                    deqw.ShowDialog();
                    break;
                case "input1_FIR":
                    // FIR windows take a zero-based channel number, unlike CH_DEQWindow.
                    MyWindows.Window_FIR firw = new MyWindows.Window_FIR();
                    firw.TD = 0;
                    firw.ShowDialog();
                    break;
                case "input2_EQ":
                    //打开均衡器
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input2_DEQ":
                    //打开动态均衡器
                    MyWindows.CH_DEQWindow deqw1 = new MyWindows.CH_DEQWindow();
                    deqw1.TD = 2;
                    deqw1.ShowDialog();
                    break;
                case "input2_FIR":
                    MyWindows.Window_FIR firw1 = new MyWindows.Window_FIR();
                    firw1.TD = 1;
                    firw1.ShowDialog();
                    break;
                case "input3_EQ":
                    //打开均衡器
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input3_DEQ":
                    //打开动态均衡器
                    MyWindows.CH_DEQWindow deqw2 = new MyWindows.CH_DEQWindow();
                    deqw2.TD = 3;
                    deqw2.ShowDialog();
                    break;
                case "input3_FIR":
                    MyWindows.Window_FIR firw2 = new MyWindows.Window_FIR();
                    firw2.TD = 2; firw2.ShowDialog();
                    break;
                case "input4_EQ":
                    //打开均衡器
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input4_DEQ":
                    //打开动态均衡器
                    MyWindows.CH_DEQWindow deqw3 = new MyWindows.CH_DEQWindow();
                    deqw3.TD = 4;
                    deqw3.ShowDialog();
                    break;
                case "input4_FIR":
                    MyWindows.Window_FIR firw3 = new MyWindows.Window_FIR();
                    firw3.TD = 3; firw3.ShowDialog();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// e.Delta / 120 is integer division, so each standard notch of 120 moves the slider one
        /// whole unit and a delta smaller than 120 moves it by nothing; the result is clamped to
        /// the slider's range. Example: value 5 with Delta -240 gives 3.
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slid = sender as Slider;
            double Mod = slid.Value + e.Delta / 120;
            if (Mod < slid.Minimum)
            {
                Mod = slid.Minimum;
            }
            if (Mod > slid.Maximum)
            {
                Mod = slid.Maximum;
            }
            slid.Value = Mod;
        }

        /// <summary>
        /// Steps by 0.1 while the value is above -20 and by a whole unit at or below it. The notch
        /// count is integer-divided before the multiply, so Delta 120 at -10 gives -9.9 and Delta
        /// 240 at -25 gives -23; the result is then clamped to Minimum and Maximum.
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slid = sender as Slider;
            double dohe = 1.0;
            if (slid.Value > -20)
            {
                dohe = 0.1;
            }
            else
                dohe = 1.0;
            double Mod = slid.Value + e.Delta / 120 * dohe;
            if (Mod < slid.Minimum)
            {
                Mod = slid.Minimum;
            }
            if (Mod > slid.Maximum)
            {
                Mod = slid.Maximum;
            }
            slid.Value = Mod;
        }

        /// <summary>
        /// Keeps tick spacing matched to the wheel step: 0.1 above -20, 1.0 at or below. It then
        /// snaps to one decimal: |value| times 100 mod 10 is nonzero whenever anything remains past
        /// the first decimal, so -12.34 gives 1234 % 10 = 4 and is rounded to -12.3. Setting Value
        /// here re-enters the handler, but a one-decimal value rounds to itself and WPF raises no
        /// event when the value is unchanged.
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slid = sender as Slider;
            if (slid.Value > -20)
            {
                slid.TickFrequency = 0.1;
                slid.TickFrequency = 0.1;
            }
            else
            {
                slid.TickFrequency = 1.0;
                slid.TickFrequency = 1.0;
            }
            double Dvalue = slid.Value;
            Dvalue = Math.Abs(Dvalue);
            Dvalue = (Dvalue * 100) % 10;
            if (Dvalue > 0)
                slid.Value = Math.Round(slid.Value, 1);
        }

        /// <summary>
        /// Matches the key by its enum name as text; a match clears every toggle, the same as a
        /// click elsewhere.
        /// </summary>
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            string sle = e.Key.ToString();
            if (sle == "Return")
            {
                ClosePup();
            }
        }
        /// <summary>
        /// Trims the layout from four channels down to TNums. The loop runs once per input_Ani row
        /// beyond TNums, each time dropping the first row of the three channel grids and calling
        /// tongdao3; with 4 rows and TNums 2 it makes two passes (i = 3, 2), and only the first
        /// changes the matrix grids because tongdao3 checks R_gridI's row count. The blocks below
        /// then remove channel 4, 3 and 2 elements in turn, each guarded by input_arrow's child
        /// count so a repeated Loaded does not remove them twice.
        /// </summary>
        public void TongDaoShow()
        {
            int TDs = TNums;
            for (int i = input_Ani.RowDefinitions.Count - 1; i >= TDs; i--)
            {
                out_c.RowDefinitions.RemoveAt(0);
                input_Ani.RowDefinitions.RemoveAt(0);
                input_arrow.RowDefinitions.RemoveAt(0);
                tongdao3();
            }
            // Removes the fourth channel's output button, input grid and arrow; the arrow is taken
            // by position, so index 3 is the last of four.
            if (TDs <= 3)
            {
                if (input_arrow.Children.Count > 3)
                {
                    out_c.Children.Remove(bt_out4);
                    input_Ani.Children.Remove(input4_grid);
                    input_arrow.Children.RemoveAt(3);
                }
            }
            // tongdao2 is called here, after the loop has run tongdao3, because its child indices
            // count on the trimming tongdao3 has already done.
            if (TDs <= 2)
            {
                if (input_arrow.Children.Count > 2)
                {
                    out_c.Children.Remove(bt_out3);
                    input_Ani.Children.Remove(input3_grid);
                    input_arrow.Children.RemoveAt(2);
                    tongdao2();
                }
            }
            // The link and copy buttons are hidden, and tongdao1, which has no guard of its own,
            // runs at most once because of this child-count check.
            if (TDs <= 1)
            {
                if (input_arrow.Children.Count > 1)
                {
                    out_c.Children.Remove(bt_out2);
                    input_Ani.Children.Remove(input2_grid);
                    input_arrow.Children.RemoveAt(1);
                    linking.Visibility = Visibility.Hidden;
                    ch_copy.Visibility = Visibility.Hidden;
                    //移除输入通道
                    tongdao1();
                }
            }
        }

        /// <summary>
        /// Shrinks the matrix grids from four channels to three: the R_gridI family and the
        /// inR_grid family are trimmed the same way, then sigTypeGrid loses a row and two children.
        /// It acts only while R_gridI has more than three rows, so calls after the first do
        /// nothing.
        /// </summary>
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
                // Removing at index 7 five times takes out the children originally at 7 through
                // 11, since each removal shifts later children down; index 3 goes last so the
                // earlier removals still refer to original positions.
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

                sigTypeGrid.RowDefinitions.RemoveAt(0);
                // Higher index first, so index 6 still names the original child at 6.
                sigTypeGrid.Children.RemoveAt(7);
                sigTypeGrid.Children.RemoveAt(6);
            }
        }
        /// <summary>
        /// Same trimming from three channels to two, narrowing the matrix column to 30; acts only
        /// while R_gridI has more than two rows.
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
                // Four removals at index 2 take out the children then at positions 2 through 5.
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

                sigTypeGrid.RowDefinitions.RemoveAt(0);
                // Again the higher index goes first so index 4 is not shifted.
                sigTypeGrid.Children.RemoveAt(5);
                sigTypeGrid.Children.RemoveAt(4);
            }

        }
        /// <summary>
        /// Collapses to a single channel: column 0 becomes 108 wide and columns 1, 3 and 4 zero,
        /// the mixing and BI grids are removed, and sigTypeGrid loses a row and two children. A
        /// second call would remove further sigTypeGrid rows and children, so it depends on its
        /// caller's guard.
        /// </summary>
        public void tongdao1()
        {
            grid_intput.ColumnDefinitions[0].Width = new GridLength(108);
            grid_intput.ColumnDefinitions[1].Width = new GridLength(0);
            grid_intput.ColumnDefinitions[3].Width = new GridLength(0);
            grid_intput.ColumnDefinitions[4].Width = new GridLength(0);
            grid_intput.Children.Remove(InM_grid);
            grid_intput.Children.Remove(BI_grid);
            sigTypeGrid.RowDefinitions.RemoveAt(0);
            sigTypeGrid.Children.RemoveAt(3);
            sigTypeGrid.Children.RemoveAt(2);
            border_sig1.Width = 27;
        }

        #region 绑定

        #region 参数绑定
        /// <summary>
        /// Binds each channel's delay control two-way to quan.chN.DelayInput. With PropertyChanged
        /// and Delay 50, edits on the control reach the source only after 50 ms without further
        /// change, so a drag sends its last value rather than every step; changes from the source
        /// reach the control at once.
        /// </summary>
        private void Bindings()
        {
            Binding b1 = new Binding();
            b1.Source = quan;
            b1.Path = new PropertyPath("ch1.DelayInput");
            b1.Mode = BindingMode.TwoWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b1.Delay = 50;
            in1_delayControl.SetBinding(DelayControl.delayProperty, b1);
            Binding b2 = new Binding();
            b2.Source = quan;
            b2.Path = new PropertyPath("ch2.DelayInput");
            b2.Mode = BindingMode.TwoWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b2.Delay = 50;
            in2_delayControl.SetBinding(DelayControl.delayProperty, b2);
            Binding b3 = new Binding();
            b3.Source = quan;
            b3.Path = new PropertyPath("ch3.DelayInput");
            b3.Mode = BindingMode.TwoWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b3.Delay = 50;
            in3_delayControl.SetBinding(DelayControl.delayProperty, b3);
            Binding b4 = new Binding();
            b4.Source = quan;
            b4.Path = new PropertyPath("ch4.DelayInput");
            b4.Mode = BindingMode.TwoWay;
            b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b4.Delay = 50;
            in4_delayControl.SetBinding(DelayControl.delayProperty, b4);
        }
        #endregion

        #region 是否可用绑定
        /// <summary>
        /// Enables groups of controls from flags under quan.myRankS, one-way. Each Binding object
        /// is shared by four controls; SetBinding creates a separate expression per target, so each
        /// control follows the flag on its own. The mute flag drives both the mute and mute1
        /// controls of every channel.
        /// </summary>
        private void Binding_IsEnabled()
        {
            Binding bin = new Binding();
            bin.Source = quan;
            bin.Path = new PropertyPath("myRankS.input_source");
            bin.Mode = BindingMode.OneWay;
            bin.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1.SetBinding(IsEnabledProperty, bin);
            input2.SetBinding(IsEnabledProperty, bin);
            input3.SetBinding(IsEnabledProperty, bin);
            input4.SetBinding(IsEnabledProperty, bin);
            Binding binEQ = new Binding();
            binEQ.Source = quan;
            binEQ.Path = new PropertyPath("myRankS.input_EQ");
            binEQ.Mode = BindingMode.OneWay;
            binEQ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_EQ.SetBinding(IsEnabledProperty, binEQ);
            input2_EQ.SetBinding(IsEnabledProperty, binEQ);
            input3_EQ.SetBinding(IsEnabledProperty, binEQ);
            input4_EQ.SetBinding(IsEnabledProperty, binEQ);
            Binding binDEQ = new Binding();
            binDEQ.Source = quan;
            binDEQ.Path = new PropertyPath("myRankS.input_DEQ");
            binDEQ.Mode = BindingMode.OneWay;
            binDEQ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            input1_DEQ.SetBinding(IsEnabledProperty, binDEQ);
            input2_DEQ.SetBinding(IsEnabledProperty, binDEQ);
            input3_DEQ.SetBinding(IsEnabledProperty, binDEQ);
            input4_DEQ.SetBinding(IsEnabledProperty, binDEQ);

            Binding binIn = new Binding();
            binIn.Source = quan;
            binIn.Path = new PropertyPath("myRankS.input_Mixing");
            binIn.Mode = BindingMode.OneWay;
            binIn.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            //输入混音
            inM_grid.SetBinding(IsEnabledProperty, binIn);

            Binding binMute = new Binding();
            binMute.Source = quan;
            binMute.Path = new PropertyPath("myRankS.input_Mute");
            binMute.Mode = BindingMode.OneWay;
            binMute.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_mute.SetBinding(IsEnabledProperty, binMute);
            input2_mute.SetBinding(IsEnabledProperty, binMute);
            input3_mute.SetBinding(IsEnabledProperty, binMute);
            input4_mute.SetBinding(IsEnabledProperty, binMute);
            input1_mute1.SetBinding(IsEnabledProperty, binMute);
            input2_mute1.SetBinding(IsEnabledProperty, binMute);
            input3_mute1.SetBinding(IsEnabledProperty, binMute);
            input4_mute1.SetBinding(IsEnabledProperty, binMute);


            Binding binDelay = new Binding();
            binDelay.Source = quan;
            binDelay.Path = new PropertyPath("myRankS.input_Delay");
            binDelay.Mode = BindingMode.OneWay;
            binDelay.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_delay.SetBinding(IsEnabledProperty, binDelay);
            input2_delay.SetBinding(IsEnabledProperty, binDelay);
            input3_delay.SetBinding(IsEnabledProperty, binDelay);
            input4_delay.SetBinding(IsEnabledProperty, binDelay);

            Binding binVol = new Binding();
            binVol.Source = quan;
            binVol.Path = new PropertyPath("myRankS.input_Vol");
            binVol.Mode = BindingMode.OneWay;
            binVol.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_vol.SetBinding(IsEnabledProperty, binVol);
            input2_vol.SetBinding(IsEnabledProperty, binVol);
            input3_vol.SetBinding(IsEnabledProperty, binVol);
            input4_vol.SetBinding(IsEnabledProperty, binVol);
        }
        #endregion

        #endregion
        /// <summary>
        /// Any mouse press that reaches the control clears all toggles.
        /// </summary>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Leaving through the outer band clears the toggles: X below 10, Y below 40, or within 20
        /// of the right or bottom edge. Example: with AW 800, leaving at X 785 clears them (785 ≥
        /// 780), while leaving at X 400, Y 300 in a 600-high control keeps them checked.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point p = new Point();
            p = e.GetPosition(this);
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)

                ClosePup();
        }

        /// <summary>
        /// Order matters: TNums must be read before TongDaoShow uses it, and the bindings are set
        /// for all four channels before TongDaoShow removes the unused ones from the layout.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TNums = quan.Basic.InputTDNum;
            Bindings();
            Binding_IsEnabled();
            TongDaoShow();
        }

        /// <summary>
        /// IsLoaded is false for a window never shown or already closed, so Close is called only on
        /// an open link window.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            if (link.IsLoaded) link.Close();
        }

        /// <summary>
        /// Makes the toggles exclusive: the clicked box's new state is saved, ClosePup unchecks
        /// everything including this box, and the saved state is put back. IsChecked must not be
        /// null here.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox dr = sender as CheckBox;
            bool cshua = dr.IsChecked.Value;
            ClosePup();
            dr.IsChecked = cshua;
        }

        /// <summary>
        /// Choosing a radio option clears every toggle.
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Cached for UserControl_MouseLeave, which has no other source for the size.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        /// <summary>
        /// A closed window cannot be shown again, so a new LinkWindows is created whenever the
        /// field's window is not loaded; an open one is brought to the front with Activate. It is
        /// shown modeless, so the control stays usable while it is open.
        /// </summary>
        private void linking_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            if (!link.IsLoaded)
            {
                link = new MyWindows.LinkWindows();
                link.Show();
            }
            else
            {
                link.Activate();
            }
        }

        /// <summary>
        /// Opens the channel copy window modally; unlike the other buttons it leaves the toggles as
        /// they are.
        /// </summary>
        private void ch_copy_Click(object sender, RoutedEventArgs e)
        {
            MyWindows.CH_CopyWindow cw = new MyWindows.CH_CopyWindow();
            cw.ShowDialog();
        }

        /// <summary>
        /// Opacity follows IsEnabled only when the grid loads; a later change of the input_Mixing
        /// flag does not update it here.
        /// </summary>
        private void inM_grid_Loaded(object sender, RoutedEventArgs e)
        {
            if (inM_grid.IsEnabled)
                inM_grid.Opacity = 1;
            else
                inM_grid.Opacity = 0.5;
        }
    }
}
