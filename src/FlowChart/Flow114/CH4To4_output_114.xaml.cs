/*
 * Code-behind for a four-channel output flowchart panel. It shows per-channel FIR, EQ, gain,
 * delay, polarity, mute, CPCR and bridge controls, with the channel count taken from
 * quan.Basic.OutTDNum. On load it binds the delay editors and every button's IsEnabled to the
 * shared QuanJu instance, then removes the rows and elements of unused channels. Check boxes act
 * as popups that ClosePup clears; mouse, keyboard and unload events close them. Buttons open modal
 * dialogs per channel, while the CPCR radio buttons and the bridge12/bridge34 check boxes switch
 * limiter access and the bridgeOut flags of ch_out1 and ch_out3.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.FlowChart.Flow114
{
    /// <summary>
    /// CH4To4_output_114.xaml 的交互逻辑
    /// </summary>
    public partial class CH4To4_output_114 : UserControl
    {

        /// <summary>
        /// Control height, stored by UserControl_SizeChanged and read by UserControl_MouseLeave; it
        /// stays 0 until the first size change.
        /// </summary>
        private double AH;
        /// <summary>
        /// Shared data object: it is both the DataContext and the explicit Source of every binding
        /// built in code, so all channel values and enable flags come from it.
        /// </summary>
        QuanJu quan = new QuanJu();
        private double AW;
        /// <summary>
        /// Output channel count. It starts at 4 and is replaced with quan.Basic.OutTDNum in
        /// UserControl_Loaded before TongDaoShow reads it.
        /// </summary>
        private int TNums = 4;
        /// <summary>
        /// 构造函数
        /// </summary>
        public CH4To4_output_114()
        {
            InitializeComponent();

            // Set after InitializeComponent, so any XAML binding without its own source resolves
            // against quan.
            this.DataContext = quan;
        }
        /// <summary>
        /// 隐藏弹出框
        /// </summary>
        public void ClosePup()
        {
            // Unchecking these check boxes hides their popups. Only the delay, gain and CPCR boxes
            // are reset; the polarity and mute boxes keep their state.
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;

            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;

            out3_delay.IsChecked = false; 
            out3_Gain.IsChecked = false;

            out4_delay.IsChecked = false; 
            out4_Gain.IsChecked = false;

            out1_CPCR.IsChecked= false;
            out2_CPCR.IsChecked= false;
            out3_CPCR.IsChecked= false;
            out4_CPCR.IsChecked= false;
        }
        /// <summary>
        /// 按钮点击事件，
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Buttons_Click(object sender, RoutedEventArgs e)
        {
            // Popups are closed first so none stays open behind the modal dialog opened below.
            ClosePup();//隐藏弹出款
            Button bt = sender as Button;
            // The limiter window's openIndex is 1-based (1 to 4), while the FIR TD value, the EQ
            // tab index and This_TONGDAO are 0-based (0 to 3).
            MyWindows.LimiterWindow44 LW = new MyWindows.LimiterWindow44();
            // The handler must only be attached to Buttons, because bt is dereferenced without a
            // check. A name that matches no case does nothing beyond closing the popups.
            switch (bt.Name)
            {
                case "input1_FIR":
                    MyWindows.Window_FIR WF = new MyWindows.Window_FIR();
                    WF.TD = 0;
                    WF.ShowDialog();
                    break;
                case "out1_EQ":

                    // The shared outputWindow is reused for every channel. SetResourceReference
                    // keeps the title tied to the resource key, so it follows a change of the
                    // resource dictionary. The tab is selected and the channel control reloaded
                    // before ShowDialog, which blocks until the window closes.
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.outputWindow.out_tongdao1.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;
                // Peak and RMS open the same limiter window with the same index, so both buttons
                // lead to one per-channel dialog.
                case "out1_peak":
                    LW.openIndex = 1;
                    LW.ShowDialog();
                    break;
                case "out1_RMS":
                    LW.openIndex = 1;
                    LW.ShowDialog();
                    break;
                case "input2_FIR":
                    MyWindows.Window_FIR WF1 = new MyWindows.Window_FIR();
                    WF1.TD = 1;
                    WF1.ShowDialog();
                    break;
                case "out2_EQ":

                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.outputWindow.out_tongdao2.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;
                case "out2_peak":
                    LW.openIndex = 2;
                    LW.ShowDialog();
                    break;
                case "out2_RMS":
                    LW.openIndex = 2;
                    LW.ShowDialog();
                    break;

                case "input3_FIR":
                    MyWindows.Window_FIR WF2 = new MyWindows.Window_FIR();
                    WF2.TD = 2;
                    WF2.ShowDialog();
                    break;
                case "out3_EQ":

                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.outputWindow.out_tongdao3.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;
                case "out3_peak":
                    LW.openIndex = 3;
                    LW.ShowDialog();
                    break;
                case "out3_RMS":
                    LW.openIndex = 3;
                    LW.ShowDialog();
                    break;
                case "input4_FIR":
                    MyWindows.Window_FIR WF3 = new MyWindows.Window_FIR();
                    WF3.TD = 3;
                    WF3.ShowDialog();
                    break;
                case "out4_EQ":

                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out4");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.outputWindow.out_tongdao4.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;
                case "out4_peak":
                    LW.openIndex = 4;
                    LW.ShowDialog();
                    break;
                case "out4_RMS":
                    LW.openIndex = 4;
                    LW.ShowDialog();
                    break;
            }
        }
        /// <summary>
        /// gain鼠标滚轮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            double T = 1;
            // Values above -20 move in steps of 0.1; values at or below -20 move in whole steps.
            if (s.Value > -20)
            {
                T = 0.1;
            }
            else
            {
                T = 1;
            }

            // e.Delta / 120 is integer division. One notch of 120 gives 1 and 240 gives 2, but a
            // delta under 120 in size (for example 60) gives 0 and leaves the value unchanged.
            // Example: at -10, a delta of 120 gives -10 + 1 × 0.1 = -9.9; at -25, a delta of -120
            // gives -26.
            double vals = s.Value + (e.Delta / 120 * T);
            // The result is clamped so the wheel can never push the value outside the slider's own
            // range.
            if (vals < s.Minimum) vals = s.Minimum;
            if (vals > s.Maximum) vals = s.Maximum;
            s.Value = vals;
        }
        /// <summary>
        /// volume鼠标滚轮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            double T = 1;
            if (s.Value > -20)
            {
                T = 0.1;
            }
            else 
            {
                T = 1;
            }
            // Same rule as gain_MouseWheel: 0.1 per notch above -20 and 1 per notch at or below
            // it, then clamped to the slider range.
            double vals = s.Value + (e.Delta/120 *T);
            if (vals < s.Minimum) vals = s.Minimum;
            if (vals > s.Maximum) vals = s.Maximum;
            s.Value = vals;
        }
        /// <summary>
        ///滑动条数值改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            // The tick spacing follows the same -20 threshold that the wheel handlers use for
            // their step size.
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

            double val = s.Value;
            val = Math.Abs(val);
            // This is the second decimal digit of the magnitude. Example: -3.27 gives 327 % 10 =
            // 7, so the value is rounded to -3.3. A floating residue can also make it slightly
            // above 0, which only re-rounds an already one-decimal value.
            val = ((val * 100) % 10);
            // Setting Value here raises ValueChanged again. That second pass ends, because a value
            // already at one decimal rounds to itself, and setting an unchanged dependency
            // property value raises no further change.
            if (val > 0) s.Value = Math.Round(s.Value, 1);

        }
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // The key is matched by its enum name "Return", so pressing Enter in a delay field
            // closes the popups.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        /// <summary>
        /// 调整流程图界面
        /// </summary>
        public void TongDaoShow()
        {
      
            // Rows are removed at index 0 while i counts down from out1_Ani's row count to num.
            // Example: 4 rows and num = 2 gives i = 3 and 2, so two rows go from each of the five
            // grids. Each of the other four grids must have at least that many rows. On a second
            // call out1_Ani already has num rows, so the loop does nothing.
            int num = TNums;
            for (int i = out1_Ani.RowDefinitions.Count - 1; i >= num; i--)
            {
                this.out_c.RowDefinitions.RemoveAt(0);
                this.input_c.RowDefinitions.RemoveAt(0);
                this.out1_Ani.RowDefinitions.RemoveAt(0);
                this.grid_arrow.RowDefinitions.RemoveAt(0);
                this.grid_arrow1.RowDefinitions.RemoveAt(0);
            }

            // The three blocks cascade: num 3 removes channel 4, num 2 also removes channel 3, and
            // num 1 also removes channel 2. The grid_arrow child count guard keeps a repeated call
            // from removing again. The arrow children are removed by index, so the arrows must sit
            // in channel order.
            if (num <= 3 && grid_arrow.Children.Count > 3)
            {

                this.input_c.Children.Remove(border_in4);

                this.out_c.Children.Remove(this.bt_out4);

                this.out1_Ani.Children.Remove(out4_grid);

                this.grid_arrow1.Children.RemoveAt(3);
                this.grid_arrow.Children.RemoveAt(3);
                
                               
            }

            // Once channel 3 is gone the 3/4 pair cannot exist, so a row of outM_grid and the
            // bridge34 check box are removed as well.
            if (num <= 2 && grid_arrow.Children.Count > 2)
            {

                this.input_c.Children.Remove(border_in3);

                this.out_c.Children.Remove(this.bt_out3);

                this.out1_Ani.Children.Remove(out3_grid);

                this.grid_arrow.Children.RemoveAt(2);
                this.grid_arrow1.Children.RemoveAt(2);

                this.outM_grid.RowDefinitions.RemoveAt(0);
                this.outM_grid.Children.Remove(this.bridge34);
            }

            // With only one channel left, tongdao1 also collapses the middle column that holds the
            // bridge area.
            if (num <= 1 && grid_arrow.Children.Count > 1)
            {
                this.grid_arrow1.Children.RemoveAt(1);

                this.input_c.Children.Remove(border_in2);

                this.out_c.Children.Remove(this.bt_out2);

                this.out1_Ani.Children.Remove(out2_grid);

                this.grid_arrow.Children.RemoveAt(1);

                tongdao1();
            }
            // Thresholds on the device's maximum gain: at 39 or below the third CPCR option is
            // disabled on all four channels, and below 37 the second is disabled too. Example: 38
            // disables only RB3, 36 disables both, and 40 leaves both enabled. Nothing here
            // enables them again.
            double Max = quan.Basic.MaxGain;
            if (Max <= 39)
            {
                this.cpcr1_RB3.IsEnabled = false;
                this.cpcr2_RB3.IsEnabled = false;
                this.cpcr3_RB3.IsEnabled = false;
                this.cpcr4_RB3.IsEnabled = false;
            }
            if (Max < 37)
            {
                this.cpcr1_RB2.IsEnabled = false;
                this.cpcr2_RB2.IsEnabled = false;
                this.cpcr3_RB2.IsEnabled = false;
                this.cpcr4_RB2.IsEnabled = false;
            }
        }
        /// <summary>
        /// 一输入1输出
        /// </summary>
        public void tongdao1()
        {
            // Collapsing column 2 to zero width and removing outM_grid hides the pairing area.
            // Column 8 of out1_grid is also set to zero width, so both grids must have at least
            // that many columns.
            grid_out.ColumnDefinitions[2].Width = new GridLength(0);
            grid_out.Children.Remove(outM_grid);
            out1_grid.ColumnDefinitions[8].Width = new GridLength(0);
                  
           
            
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        private void Bindings()
        {
           
            // TwoWay binding with PropertyChanged and a 50 ms Delay: an edit in the delay control
            // is written to ch_out1.DelayOut only after 50 ms without a further change. Updates
            // from the source to the control are not delayed. The other three channels repeat this
            // with their own ch_outN.
            Binding bd_delayControl1 = new Binding("ch_out1.DelayOut");
            bd_delayControl1.Source = quan;
            bd_delayControl1.Mode = BindingMode.TwoWay;
            bd_delayControl1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_delayControl1.Delay = 50;//数据延迟刷新
            out1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bd_delayControl1);

            Binding bd_delayControl2 = new Binding("ch_out2.DelayOut");
            bd_delayControl2.Source = quan;
            bd_delayControl2.Mode = BindingMode.TwoWay;
            bd_delayControl2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_delayControl2.Delay = 50;
            out2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bd_delayControl2);

            Binding bd_delayControl3 = new Binding("ch_out3.DelayOut");
            bd_delayControl3.Source = quan;
            bd_delayControl3.Mode = BindingMode.TwoWay;
            bd_delayControl3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_delayControl3.Delay = 50;
            out3_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bd_delayControl3);

            Binding bd_delayControl4 = new Binding("ch_out4.DelayOut");
            bd_delayControl4.Source = quan;
            bd_delayControl4.Mode = BindingMode.TwoWay;
            bd_delayControl4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_delayControl4.Delay = 50;
            out4_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bd_delayControl4);
        }
        /// <summary>
        /// 点击大面积隐藏弹出框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse press on the panel that reaches this handler closes every popup.
            ClosePup();
        }
        /// <summary>
        /// 鼠标离开隐藏弹出框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point mouse = e.GetPosition(this);
            // Popups close only when the pointer leaves near an edge: X below 10, Y below 40, or
            // within 20 of the right or bottom edge. Leaving into an inner element keeps them
            // open. Example: with AW = 800, leaving at X = 785 closes them. Before the first
            // SizeChanged, AW and AH are 0, so every leave closes them.
            if (mouse.X < 10 || mouse.X >= AW-20 || mouse.Y < 40 || mouse.Y >= AH-20)
            {
                ClosePup();
            }
        }
        /// <summary>
        /// 界面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // TNums must be set before TongDaoShow. The bindings are created first, so controls
            // that TongDaoShow later removes already have theirs.
            TNums = quan.Basic.OutTDNum;
            Bindings();//数据绑定
            Binding_IsEnabled();//绑定IsEnable
            TongDaoShow();//调元素个数     
        }
        /// <summary>
        /// 界面卸载隐藏弹出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        /// <summary>
        /// 点击gain,delay,极性，弹出框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // The clicked box's new state is saved because ClosePup unchecks it along with the
            // others. Restoring it keeps this popup open while all the rest close. The cast
            // requires IsChecked to be non-null, so the box must not be three-state.
            CheckBox ck = sender as CheckBox;
            Boolean A = (Boolean)ck.IsChecked;
            ClosePup();
            ck.IsChecked = A;
        }




        #region CPCR界面按钮事件
        /// <summary>
        /// 点击CPCR更改某个radiobult时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void out_CPCR_Checked(object sender, RoutedEventArgs e)
        {

            // Selects by the radio button's Name; only the four RB1 buttons have cases. The direct
            // IsEnabled = true is immediately replaced by Binding_IsEnabled1. That call is needed
            // because out_CPCR_Unchecked assigned local values, which removed the earlier OneWay
            // bindings. A bridge is enabled only when both radio buttons of its pair have RB1
            // checked.
            RadioButton rb = sender as RadioButton;
            switch (rb.Name)
            {
                case "cpcr1_RB1": 
                    this.out1_peak.IsEnabled = true;
                    this.out1_RMS.IsEnabled = true;
                    if ((Boolean)this.cpcr2_RB1.IsChecked) { this.bridge12.IsEnabled = true; }
                    Binding_IsEnabled1(0);
                    break;
                case "cpcr2_RB1":
                    this.out2_peak.IsEnabled = true;
                    this.out2_RMS.IsEnabled = true;
                    if ((Boolean)this.cpcr1_RB1.IsChecked) { this.bridge12.IsEnabled = true; }
                    Binding_IsEnabled1(1);
                    break;
                case "cpcr3_RB1":
                    this.out3_peak.IsEnabled = true;
                    this.out3_RMS.IsEnabled = true;
                    if ((Boolean)this.cpcr4_RB1.IsChecked) { this.bridge34.IsEnabled = true; }
                    Binding_IsEnabled1(2);
                    break;
                case "cpcr4_RB1":
                    this.out4_peak.IsEnabled = true;
                    this.out4_RMS.IsEnabled = true;
                    if ((Boolean)this.cpcr3_RB1.IsChecked) { this.bridge34.IsEnabled = true; }
                    Binding_IsEnabled1(3);
                    break;
            }
        }
        /// <summary>
        /// 点击CPCR更改radiobult UnCheck时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void out_CPCR_Unchecked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Selects by Tag rather than Name, so any radio button tagged cpcr1 to cpcr4 disables
            // its channel's peak/RMS buttons. A null Tag would throw here. Unchecking either
            // channel of a pair also unchecks and disables that pair's bridge.
            switch (rb.Tag.ToString())
            {
                case "cpcr1":
                    this.out1_peak.IsEnabled = false;
                    this.out1_RMS.IsEnabled = false;
                    this.bridge12.IsChecked = false;
                    this.bridge12.IsEnabled = false;
                    break;
                case "cpcr2":
                    this.out2_peak.IsEnabled = false;
                    this.out2_RMS.IsEnabled = false;
                    this.bridge12.IsChecked = false;
                    this.bridge12.IsEnabled = false;
                    break;
                case "cpcr3":
                    this.out3_peak.IsEnabled = false;
                    this.out3_RMS.IsEnabled = false;
                    this.bridge34.IsChecked = false;
                    this.bridge34.IsEnabled = false;
                    break;
                case "cpcr4":
                    this.out4_peak.IsEnabled = false;
                    this.out4_RMS.IsEnabled = false;
                    this.bridge34.IsChecked = false;
                    this.bridge34.IsEnabled = false;
                    break;
            }
            // Only when QuanJu.TestFalge is set is the cleared bridge state written to ch_out1 and
            // ch_out3. Otherwise the model keeps its value, and set_Bridge below makes the check
            // boxes show that value again.
            if(QuanJu.TestFalge)
            {
                quan.ch_out1.bridgeOut=this.bridge12.IsChecked.Value;
                quan.ch_out3.bridgeOut=this.bridge34.IsChecked.Value;
            }

            // The local IsChecked assignments above removed the OneWay IsChecked bindings, so both
            // bridge check boxes are rebound to the model.
            set_Bridge(bridge12);set_Bridge(bridge34);
        }
        /// <summary>
        /// 按照num绑定某一路CPCR按钮的 peak RMS 和 bridgeIsEnable
        /// </summary>
        /// <param name="num"></param>
        private void Binding_IsEnabled1(int num)
        {
            // Fresh Binding objects are built on each call. A num outside 0 to 3 creates them but
            // applies none.
            Binding bd_out_limiter = new Binding("myRankS.out_limiter");
            bd_out_limiter.Source = quan;
            bd_out_limiter.Mode = BindingMode.OneWay;
            bd_out_limiter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            Binding bd_out_bridge = new Binding("myRankS.out_bridge");
            bd_out_bridge.Source = quan;
            bd_out_bridge.Mode = BindingMode.OneWay;
            bd_out_bridge.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;


            switch (num)
            {
                case 0:
                    out1_peak.SetBinding(Button.IsEnabledProperty, bd_out_limiter);
                    out1_RMS.SetBinding(Button.IsEnabledProperty, bd_out_limiter);
                    // The bridge enable binding is restored only if the partner channel is also on
                    // RB1, matching the direct check in out_CPCR_Checked.
                    if ((Boolean)this.cpcr2_RB1.IsChecked) { this.bridge12.SetBinding(Button.IsEnabledProperty, bd_out_bridge); }//out1,2combine的ch2
                    break;
                case 1:
                    out2_peak.SetBinding(Button.IsEnabledProperty, bd_out_limiter);
                    out2_RMS.SetBinding(Button.IsEnabledProperty, bd_out_limiter);
                    if ((Boolean)this.cpcr1_RB1.IsChecked) { this.bridge12.SetBinding(Button.IsEnabledProperty, bd_out_bridge); }//out1,2 combine的ch1
                    break;
                case 2:
                    out3_peak.SetBinding(Button.IsEnabledProperty, bd_out_limiter);
                    out3_RMS.SetBinding(Button.IsEnabledProperty, bd_out_limiter);
                    if ((Boolean)this.cpcr4_RB1.IsChecked) { this.bridge34.SetBinding(Button.IsEnabledProperty, bd_out_bridge); }//out3,4Combine的ch3
                    break;
                case 3:
                    out4_peak.SetBinding(Button.IsEnabledProperty, bd_out_limiter);
                    out4_RMS.SetBinding(Button.IsEnabledProperty, bd_out_limiter);
                    if ((Boolean)this.cpcr3_RB1.IsChecked) { this.bridge34.SetBinding(Button.IsEnabledProperty, bd_out_bridge); }//out3,4Combine的ch4
                    break;
            }
        }
        /// <summary>
        /// 绑定各按钮的IsEnabled属性
        /// </summary>
        private void Binding_IsEnabled()
        {
            // One OneWay binding per myRankS flag is shared by all four channel controls of a
            // group, so a single flag enables or disables that feature on every channel at once.
            Binding Isout_FIR = new Binding("myRankS.out_FIR");
            Isout_FIR.Source = quan;
            Isout_FIR.Mode = BindingMode.OneWay;
            Isout_FIR.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_FIR.SetBinding(Button.IsEnabledProperty, Isout_FIR);
            input2_FIR.SetBinding(Button.IsEnabledProperty, Isout_FIR);
            input3_FIR.SetBinding(Button.IsEnabledProperty, Isout_FIR);
            input4_FIR.SetBinding(Button.IsEnabledProperty, Isout_FIR);

            Binding Isout_OEQ = new Binding("myRankS.out_OEQ");
            Isout_OEQ.Source = quan;
            Isout_OEQ.Mode = BindingMode.OneWay;
            Isout_OEQ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_EQ.SetBinding(Button.IsEnabledProperty, Isout_OEQ);
            out2_EQ.SetBinding(Button.IsEnabledProperty, Isout_OEQ);
            out3_EQ.SetBinding(Button.IsEnabledProperty, Isout_OEQ);
            out4_EQ.SetBinding(Button.IsEnabledProperty, Isout_OEQ);

            Binding Isout_Vol = new Binding("myRankS.out_Vol");
            Isout_Vol.Source = quan;
            Isout_Vol.Mode = BindingMode.OneWay;
            Isout_Vol.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_Gain.SetBinding(CheckBox.IsEnabledProperty, Isout_Vol);
            out2_Gain.SetBinding(CheckBox.IsEnabledProperty, Isout_Vol);
            out3_Gain.SetBinding(CheckBox.IsEnabledProperty, Isout_Vol);
            out4_Gain.SetBinding(CheckBox.IsEnabledProperty, Isout_Vol);

            Binding Isout_Delay = new Binding("myRankS.out_Delay");
            Isout_Delay.Source = quan;
            Isout_Delay.Mode = BindingMode.OneWay;
            Isout_Delay.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_delay.SetBinding(CheckBox.IsEnabledProperty, Isout_Delay);
            out2_delay.SetBinding(CheckBox.IsEnabledProperty, Isout_Delay);
            out3_delay.SetBinding(CheckBox.IsEnabledProperty, Isout_Delay);
            out4_delay.SetBinding(CheckBox.IsEnabledProperty, Isout_Delay);

            Binding Isout_Phase = new Binding("myRankS.out_Phase");
            Isout_Phase.Source = quan;
            Isout_Phase.Mode = BindingMode.OneWay;
            Isout_Phase.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_Pr.SetBinding(CheckBox.IsEnabledProperty, Isout_Phase);
            out2_Pr.SetBinding(CheckBox.IsEnabledProperty, Isout_Phase);
            out3_Pr.SetBinding(CheckBox.IsEnabledProperty, Isout_Phase);
            out4_Pr.SetBinding(CheckBox.IsEnabledProperty, Isout_Phase);

            Binding Isout_CPCR = new Binding("myRankS.out_CPCR");
            Isout_CPCR.Source = quan;
            Isout_CPCR.Mode = BindingMode.OneWay;
            Isout_CPCR.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_CPCR.SetBinding(CheckBox.IsEnabledProperty, Isout_CPCR);
            out2_CPCR.SetBinding(CheckBox.IsEnabledProperty, Isout_CPCR);
            out3_CPCR.SetBinding(CheckBox.IsEnabledProperty, Isout_CPCR);
            out4_CPCR.SetBinding(CheckBox.IsEnabledProperty, Isout_CPCR);
            // The CPCR check boxes and the CPCR1 buttons follow the same out_CPCR flag.
            out1_CPCR1.SetBinding(Button.IsEnabledProperty, Isout_CPCR);
            out2_CPCR1.SetBinding(Button.IsEnabledProperty, Isout_CPCR);
            out3_CPCR1.SetBinding(Button.IsEnabledProperty, Isout_CPCR);
            out4_CPCR1.SetBinding(Button.IsEnabledProperty, Isout_CPCR);

            Binding Isout_mute = new Binding("myRankS.out_mute");
            Isout_mute.Source = quan;
            Isout_mute.Mode = BindingMode.OneWay;
            Isout_mute.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_mute.SetBinding(CheckBox.IsEnabledProperty, Isout_mute);
            out2_mute.SetBinding(CheckBox.IsEnabledProperty, Isout_mute);
            out3_mute.SetBinding(CheckBox.IsEnabledProperty, Isout_mute);
            out4_mute.SetBinding(CheckBox.IsEnabledProperty, Isout_mute);
            out1_mute1.SetBinding(CheckBox.IsEnabledProperty, Isout_mute);
            out2_mute1.SetBinding(CheckBox.IsEnabledProperty, Isout_mute);
            out3_mute1.SetBinding(CheckBox.IsEnabledProperty, Isout_mute);
            out4_mute1.SetBinding(CheckBox.IsEnabledProperty, Isout_mute);

            // Peak and RMS on all four channels follow out_limiter; out_CPCR_Checked restores
            // these same bindings after local values have replaced them.
            Binding Isout_CPCR1 = new Binding("myRankS.out_limiter");
            Isout_CPCR1.Source = quan;
            Isout_CPCR1.Mode = BindingMode.OneWay;
            Isout_CPCR1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_peak.SetBinding(Button.IsEnabledProperty, Isout_CPCR1);
            out2_peak.SetBinding(Button.IsEnabledProperty, Isout_CPCR1);
            out3_peak.SetBinding(Button.IsEnabledProperty, Isout_CPCR1);
            out4_peak.SetBinding(Button.IsEnabledProperty, Isout_CPCR1);
            out1_RMS.SetBinding(Button.IsEnabledProperty, Isout_CPCR1);
            out2_RMS.SetBinding(Button.IsEnabledProperty, Isout_CPCR1);
            out3_RMS.SetBinding(Button.IsEnabledProperty, Isout_CPCR1);
            out4_RMS.SetBinding(Button.IsEnabledProperty, Isout_CPCR1);

            Binding Isout_CPCR_bridge = new Binding("myRankS.out_bridge");
            Isout_CPCR_bridge.Source = quan;
            Isout_CPCR_bridge.Mode = BindingMode.OneWay;
            Isout_CPCR_bridge.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Both bridge check boxes follow out_bridge for IsEnabled, while their IsChecked is
            // bound separately in set_Bridge.
            this.bridge12.SetBinding(CheckBox.IsEnabledProperty, Isout_CPCR_bridge);
            this.bridge34.SetBinding(CheckBox.IsEnabledProperty, Isout_CPCR_bridge);
        }
        /// <summary>
        /// size改变记录大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Kept for the edge test in UserControl_MouseLeave, which needs the current size.
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        #endregion


        #region Bridge设置区
        /// <summary>
        /// 拟态框点击两个bridge检测框的时候
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bridge_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            // The first merged dictionary must exist and hold the two prompt keys as strings.
            ResourceDictionary res = Application.Current.Resources.MergedDictionaries[0];
            String tip="";
            // When Click fires, the check box has already toggled, so IsChecked is the state the
            // user asked for. Checked selects the bridge prompt, unchecked the stereo prompt.
            if((Boolean)ck.IsChecked)
            {
                tip = (String)res["tip_switch_Bridge"];
                
            }
            else
            {
                tip = (String)res["tip_switch_Stereo"];
            }
            // The toggle is reverted so the box shows the old state while the confirmation is
            // open. Example: clicking an unchecked box makes it true, the bridge prompt is chosen,
            // and the box goes back to false.
            ck.IsChecked = !ck.IsChecked;
            Boolean isok = MainWindow.Show_isokWindow(tip);
            if (isok)
            {
                // After confirmation it is toggled again and the result is written to the model:
                // bridge12 drives ch_out1.bridgeOut and bridge34 drives ch_out3.bridgeOut. If
                // cancelled, the box stays at its old state.
                ck.IsChecked = !ck.IsChecked;//toggle_bridge
                switch(ck.Name)
                {
                    case "bridge12":
                        quan.ch_out1.bridgeOut = (Boolean)ck.IsChecked;//1路
                        break;
                    case "bridge34":
                        quan.ch_out3.bridgeOut = (Boolean)ck.IsChecked;//3路
                        break;
                }
            
            }
            // Rebinding to the model replaces the local values set above, so the box ends up
            // showing bridgeOut in both the confirmed and the cancelled path.
            set_Bridge(ck);
        }

        /// <summary>
        /// Only bridge12 and bridge34 get a binding; any other check box is left unchanged. The
        /// binding is OneWay, so the box displays the model value, and writes happen only in
        /// bridge_Click or out_CPCR_Unchecked.
        /// </summary>
        public void set_Bridge(CheckBox ck)
        {
            Binding bd_bridgeOut = null;
            switch (ck.Name)
            {
                    
                case "bridge12":
                     bd_bridgeOut = new Binding("ch_out1.bridgeOut");
                     bd_bridgeOut.Source = quan;
                     break;
                case "bridge34":
                     bd_bridgeOut = new Binding("ch_out3.bridgeOut");
                     bd_bridgeOut.Source = quan;
                     break;
            }
            if (bd_bridgeOut != null)
            {
                bd_bridgeOut.Mode = BindingMode.OneWay;
                bd_bridgeOut.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ck.SetBinding(CheckBox.IsCheckedProperty, bd_bridgeOut);
            }

        }
        #endregion


        /// <summary>
        /// 清除CPCR弹出框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            // Closes every popup, the CPCR one included.
            ClosePup();
        }
        /// <summary>
        /// 显示CPCR提示信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Closes the popups before showing the CPCR tip text from the first merged resource
            // dictionary through MainWindow.TipMessage.
            ClosePup();
            ResourceDictionary res = Application.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1, (String)res["EQ_cpcr_tip"]);
        }


    }
}
