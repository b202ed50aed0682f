/*
 * Drives a four-channel output panel: it shows or hides channel rows to match the configured
 * output count, opens the FIR, EQ, limiter, link and copy windows, and keeps each control's
 * enabled and checked state bound to the shared QuanJu instance `quan`. UserControl_Loaded sets
 * things up in a fixed order: read the channel count, bind the delay values, bind the enable
 * flags, then trim the layout. The delay, gain and CPCR checkboxes toggle small panels, and
 * ClosePup clears them before most actions. The bridge checkboxes and CPCR radio buttons take
 * local values that replace their bindings, so each handler that writes such a value rebinds
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// CH4To4_output.xaml 的交互逻辑
    /// </summary>
    public partial class CH4To4_output : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// One object serves as both the DataContext and the explicit Source of every binding built
        /// in code, so XAML and code bindings resolve against the same data.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// Replaced by a new LinkWindows on the first click, because the window created here is
        /// never shown, so IsLoaded stays false.
        /// </summary>
        private LinkWindows link = new LinkWindows();
        /// <summary>
        /// Defaults to four and is overwritten from quan.Basic.OutTDNum in UserControl_Loaded
        /// before TongDaoShow reads it.
        /// </summary>
        private int TNums = 4;
        /// <summary>
        /// AH and AW cache the control's actual size for the edge test in UserControl_MouseLeave.
        /// Both stay 0 until the first SizeChanged event.
        /// </summary>
        private double AH;
        private double AW;
        public CH4To4_output()
        {
            InitializeComponent();
            // XAML bindings without an explicit Source resolve against this same `quan` instance.
            this.DataContext = quan;
        }
        /// <summary>
        /// Same behaviour as linking_Click: only one link window exists at a time.
        /// </summary>
        void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // A WPF window cannot be shown again after it has closed, so an unloaded window is
            // replaced with a new one. A live one is only brought to the front.
            if (!link.IsLoaded)
            {
                link = new LinkWindows();
                link.Show();
            }
            else
                link.Activate();
        }

        /// <summary>
        /// Unchecks the twelve panel toggles: delay, gain and CPCR for each of the four outputs.
        /// Mute, phase and bridge checkboxes are left alone.
        /// </summary>
        public void ClosePup()
        {
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;
            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;
            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
            out4_delay.IsChecked = false;
            out4_Gain.IsChecked = false;
            out1_CPCR.IsChecked = false;
            out2_CPCR.IsChecked = false;
            out3_CPCR.IsChecked = false;
            out4_CPCR.IsChecked = false;
        }
        /// <summary>
        /// Dispatches on the clicked button's Name. FIR windows and EQ tabs use 0-based channel
        /// numbers (TD, tab index, This_TONGDAO), while the limiter window's openIndex is 1-based.
        /// A name that matches no case opens nothing beyond closing the panels.
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bt = sender as Button;
            // Created on every click, but shown only for the peak and RMS cases.
            LimiterWindow44 win = new LimiterWindow44();
            switch (bt.Name)
            {
                // Each FIR button opens a new modal Window_FIR, with TD set to the channel (0 for
                // input1 up to 3 for input4).
                case "input1_FIR"://输入FIR
                    Window_FIR wFIR = new Window_FIR();
                    wFIR.TD = 0;
                    wFIR.ShowDialog();
                    break;
                // The EQ cases reuse the single static QuanJu.outputWindow. Each sets the title
                // through a resource reference, so the text follows dictionary changes, and
                // selects the tab for that channel before showing the window modally.
                case "out1_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 0;
                    // The tab's Loaded handler is called directly with null arguments to refresh
                    // it, since the tab may already be loaded from an earlier opening.
                    QuanJu.outputWindow.out_tongdao1.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;
                // Peak and RMS of the same channel open the same limiter window with the same
                // openIndex.
                case "out1_peak":
                    win.openIndex = 1;
                    win.ShowDialog();
                    break;
                case "out1_RMS":
                    win.openIndex = 1;
                    win.ShowDialog();
                    break;
                case "input2_FIR":
                    Window_FIR wFIR1 = new Window_FIR();
                    wFIR1.TD = 1;
                    wFIR1.ShowDialog();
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
                    win.openIndex = 2;
                    win.ShowDialog();
                    break;
                case "out2_RMS":
                    win.openIndex = 2;
                    win.ShowDialog();
                    break;
                case "input3_FIR":
                    Window_FIR wFIR2 = new Window_FIR();
                    wFIR2.TD = 2;
                    wFIR2.ShowDialog();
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
                    win.openIndex = 3;
                    win.ShowDialog();
                    break;
                case "out3_RMS":
                    win.openIndex = 3;
                    win.ShowDialog();
                    break;
                case "input4_FIR":
                    Window_FIR wFIR3 = new Window_FIR();
                    wFIR3.TD = 3;
                    wFIR3.ShowDialog();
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
                    win.openIndex = 4;
                    win.ShowDialog();
                    break;
                case "out4_RMS":
                    win.openIndex = 4;
                    win.ShowDialog();
                    break;

            }
        }

        /// <summary>
        /// Moves the slider one unit per wheel notch and clamps the result to the slider's range.
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sli = sender as Slider;
            // e.Delta / 120 is integer division: one notch (120) gives 1 and -240 gives -2, but a
            // partial delta such as 60 gives 0, so the value does not move.
            double value = sli.Value + e.Delta / 120;
            if (value < sli.Minimum)
                value = sli.Minimum;
            if (value > sli.Maximum)
                value = sli.Maximum;
            sli.Value = value;
        }

        /// <summary>
        /// Wheel stepping with a finer step near the top of the range: 0.1 per notch above -20 and
        /// 1 per notch at or below it.
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sli = sender as Slider;
            double fr = 1;
            // Example: at -10, one notch up (Delta 120) gives -9.9. At exactly -20 the step is 1,
            // so the same notch gives -19.
            if (sli.Value > -20)
                fr = 0.1;
            else
                fr = 1;
            double value = sli.Value + (e.Delta / 120)*fr;
            if (value < sli.Minimum)
                value = sli.Minimum;
            if (value > sli.Maximum)
                value = sli.Maximum;
            sli.Value = value;
        }

        /// <summary>
        /// Matches TickFrequency to the wheel step and trims the value to one decimal place.
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sli = sender as Slider;
            if (sli.Value > -20)
            {
                sli.TickFrequency = 0.1;
                sli.TickFrequency = 0.1;
            }
            else
            {
                sli.TickFrequency = 1;
                sli.TickFrequency = 1;
            }
            // abs(value)·100 % 10 is non-zero when a second decimal digit is present. Example:
            // -3.25 gives 325 % 10 = 5, so it rounds to -3.2 (Math.Round's default rounds
            // midpoints to even).
            double value = sli.Value;
            value = Math.Abs(value);
            value = value * 100 % 10;
            if (value > 0)
            {
                // Assigning Value raises ValueChanged again. Once the value is already rounded,
                // rounding returns the same number, the property does not change, and the chain
                // stops.
                sli.Value = Math.Round(sli.Value, 1);
            }
        }

        /// <summary>
        /// Pressing Enter in a delay field closes the open panels.
        /// </summary>
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        /// <summary>
        /// Shrinks the layout to TNums channels, then limits the CPCR options by the device's
        /// maximum gain. Calling it again has no further effect on the layout: the row loop finds
        /// nothing to remove, and the child-count guards skip the removals.
        /// </summary>
        public void TongDaoShow()
        {
            int tnum = TNums;

            // Each pass removes the first row of five grids, so (rows - TNums) rows go. Example: 4
            // rows and TNums = 2 gives passes for i = 3 and i = 2, which removes two rows per
            // grid. If TNums is at least the row count, nothing is removed.
            int j = out1_Ani.RowDefinitions.Count - 1;
            for (int i = j; i >= tnum; i--)
            {
                out_c.RowDefinitions.RemoveAt(0);
                input_c.RowDefinitions.RemoveAt(0);
                out1_Ani.RowDefinitions.RemoveAt(0);
                grid_arrow.RowDefinitions.RemoveAt(0);
                grid_arrow1.RowDefinitions.RemoveAt(0);
            }
            // The three blocks cascade: TNums = 1 passes all three and removes channel 4, then 3,
            // then 2. The RemoveAt indexes assume the higher channel's arrow has already been
            // removed.
            if (tnum <= 3)
            {
                // Checking the arrow count keeps a repeated call from removing further children.
                if (grid_arrow.Children.Count > 3)
                {
                    input_c.Children.Remove(border_in4);
                    out_c.Children.Remove(bt_out4);
                    out1_Ani.Children.Remove(out4_grid);
                    grid_arrow1.Children.RemoveAt(3);
                    grid_arrow.Children.RemoveAt(3);
                }
            }
            if (tnum <= 2)
            {
                if (grid_arrow.Children.Count > 2)
                {
                    input_c.Children.Remove(border_in3);
                    out_c.Children.Remove(bt_out3);
                    out1_Ani.Children.Remove(out3_grid);
                    grid_arrow.Children.RemoveAt(2);
                    grid_arrow1.Children.RemoveAt(2);
                    // With two or fewer channels, the second output pair is gone, so its bridge
                    // checkbox and the row that holds it are removed too.
                    outM_grid.RowDefinitions.RemoveAt(0);
                    outM_grid.Children.Remove(bridge34);
                }
            }
            // With a single channel there is nothing to link or copy between, so those buttons are
            // hidden and tongdao1 collapses the middle column.
            if (tnum <= 1)
            {
                if (grid_arrow.Children.Count > 1)
                {
                    grid_arrow1.Children.RemoveAt(1);
                    input_c.Children.Remove(border_in2);
                    out_c.Children.Remove(bt_out2);
                    out1_Ani.Children.Remove(out2_grid);
                    grid_arrow.Children.RemoveAt(1);
                    linking.Visibility = Visibility.Hidden;
                    ch_copy.Visibility = Visibility.Hidden;
                    tongdao1();
                }
            }

            // TestFalge forces 40, which leaves every CPCR option enabled.
            double value = quan.Basic.MaxGain;
            if (QuanJu.TestFalge)
                value = 40;
            // Example: MaxGain 38 disables only the third option; 36 disables both the second and
            // third; 40 disables neither. These lines only disable options and never re-enable
            // them.
            if (value <= 39)
            {
                cpcr1_RB3.IsEnabled = false;
                cpcr2_RB3.IsEnabled = false;
                cpcr3_RB3.IsEnabled = false;
                cpcr4_RB3.IsEnabled = false;
            }
            if (value < 37)
            {
                cpcr1_RB2.IsEnabled = false;
                cpcr2_RB2.IsEnabled = false;
                cpcr3_RB2.IsEnabled = false;
                cpcr4_RB2.IsEnabled = false;
            }
        }



        /// <summary>
        /// Collapses the layout for a single channel by zeroing column 2 of grid_out and column 8
        /// of out1_grid, and removing outM_grid.
        /// </summary>
        public void tongdao1()
        {
            grid_out.ColumnDefinitions[2].Width = new GridLength(0);
            grid_out.Children.Remove(outM_grid);
            out1_grid.ColumnDefinitions[8].Width = new GridLength(0);
        }

        /// <summary>
        /// Binds each output's delay control two-way to ch_outN.DelayOut on `quan`.
        /// </summary>
        private void Bindings()
        {
            System.Windows.Data.Binding binding13 = new System.Windows.Data.Binding("ch_out1.DelayOut");
            binding13.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding13.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            // With Delay = 50, the source is updated 50 ms after the last change on the control,
            // so rapid edits reach the model as one update.
            binding13.Delay = 50;
            binding13.Source = quan;
            this.out1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding13);

            System.Windows.Data.Binding binding14 = new System.Windows.Data.Binding("ch_out2.DelayOut");
            binding14.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding14.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding14.Delay = 50;
            binding14.Source = quan;
            this.out2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding14);

            System.Windows.Data.Binding binding15 = new System.Windows.Data.Binding("ch_out3.DelayOut");
            binding15.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding15.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding15.Delay = 50;
            binding15.Source = quan;
            this.out3_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding15);

            System.Windows.Data.Binding binding16 = new System.Windows.Data.Binding("ch_out4.DelayOut");
            binding16.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding16.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding16.Delay = 50;
            binding16.Source = quan;
            this.out4_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding16);
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Closes the panels only when the pointer leaves across the control's margin.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point pt = e.GetPosition(this);

            // Margins are 10 px on the left, 40 px on the top and 20 px on the right and bottom.
            // Example: with AW = 800, leaving at X = 790 closes them (790 ≥ 780). Before the first
            // SizeChanged, AW is 0, so the X test always holds.
            if (pt.X < 10 || pt.X >= AW - 20 || pt.Y < 40 || pt.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        /// <summary>
        /// TNums must be set before TongDaoShow uses it. The bindings are attached even to controls
        /// that TongDaoShow then removes from the tree.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TNums = quan.Basic.OutTDNum;
            Bindings();
            Binding_IsEnabled();
            TongDaoShow();
        }

        /// <summary>
        /// Closes the panels and the link window along with the control.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            if (link.IsLoaded)
            {
                link.Close();
            }
        }

        /// <summary>
        /// Opens the clicked panel exclusively: its state is saved, ClosePup unchecks every panel
        /// toggle, and the saved state is restored. Example: with out1_delay open, checking
        /// out2_Gain leaves only out2_Gain checked.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox CK = sender as CheckBox;
            bool value = CK.IsChecked.Value;
            ClosePup();
            CK.IsChecked = value;
        }

        /// <summary>
        /// Switches on Name (for example "cpcr1_RB1"), while out_CPCR_Unchecked switches on Tag.
        /// </summary>
        private void out_CPCR_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton CK = sender as RadioButton;
            switch (CK.Name)
            {
                case "cpcr1_RB1":
                    // Assigning IsEnabled directly replaces the OneWay binding from
                    // Binding_IsEnabled, so Binding_IsEnabled1 rebinds it below and
                    // myRankS.out_limiter governs the buttons again.
                    out1_peak.IsEnabled = true;
                    out1_RMS.IsEnabled = true;
                    // A pair's bridge is enabled only when both channels of the pair have the
                    // first CPCR option selected.
                    if (cpcr2_RB1.IsChecked.Value)
                        bridge12.IsEnabled = true;
                    Binding_IsEnabled1(0);//关联使能                    
                    break;
                case "cpcr2_RB1":
                    out2_peak.IsEnabled = true;
                    out2_RMS.IsEnabled = true;
                    if (cpcr1_RB1.IsChecked.Value)
                        bridge12.IsEnabled = true;
                    Binding_IsEnabled1(1);//关联使能
                    break;
                case "cpcr3_RB1":
                    out3_peak.IsEnabled = true;
                    out3_RMS.IsEnabled = true;
                    if (cpcr4_RB1.IsChecked.Value)
                        bridge34.IsEnabled = true;
                    Binding_IsEnabled1(2);//关联使能                    
                    break;
                case "cpcr4_RB1":
                    out4_peak.IsEnabled = true;
                    out4_RMS.IsEnabled = true;
                    if (cpcr3_RB1.IsChecked.Value)
                        bridge34.IsEnabled = true;
                    Binding_IsEnabled1(3);//关联使能                    
                    break;
            }
            // Udp.UDP.sendSync is called after MainWindow.Sleep(100), and only while MainWindow.cw
            // is active.
            if (MainWindow.cw.IsActive)
            {
                MainWindow.Sleep(100);
                Udp.UDP.sendSync();
            }
        }

        /// <summary>
        /// Switches on Tag, so the radio buttons wired to this handler need Tags "cpcr1" to
        /// "cpcr4". Any other Tag still runs the sync and the bridge rebinding.
        /// </summary>
        private void out_CPCR_Unchecked(object sender, RoutedEventArgs e)
        {
            RadioButton CK = sender as RadioButton;
            switch (CK.Tag.ToString())
            {
                case "cpcr1":
                    out1_peak.IsEnabled = false;
                    out1_RMS.IsEnabled = false;
                    // Leaving the first option turns the pair's bridge off and disables it,
                    // because the bridge requires that option on both channels.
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
                Udp.UDP.sendSync();
            }
            // In test mode the cleared states are copied into the model. Otherwise set_Bridge
            // below makes the checkboxes show the model's bridgeOut again.
            if (QuanJu.TestFalge)
            {

                quan.ch_out1.bridgeOut = bridge12.IsChecked.Value;
                quan.ch_out3.bridgeOut = bridge34.IsChecked.Value;
            }
            // The IsChecked assignments above replaced the IsChecked bindings, so both bridges are
            // rebound to the model.
            set_Bridge(bridge12);
            set_Bridge(bridge34);
        }

        /// <summary>
        /// Restores the enable bindings for one channel (0 to 3) after its handler has written
        /// local IsEnabled values. Other values of num bind nothing.
        /// </summary>
        private void Binding_IsEnabled1(int num)
        {
            System.Windows.Data.Binding binding66 = new System.Windows.Data.Binding("myRankS.out_limiter");
            binding66.Mode = System.Windows.Data.BindingMode.OneWay;
            binding66.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding66.Source = quan;
            System.Windows.Data.Binding binding67 = new System.Windows.Data.Binding("myRankS.out_bridge");
            binding67.Mode = System.Windows.Data.BindingMode.OneWay;
            binding67.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding67.Source = quan;
            // As in out_CPCR_Checked, the bridge binding is restored only when the partner
            // channel's first option is also checked.
            switch (num)
            {
                case 0:
                    out1_peak.SetBinding(Button.IsEnabledProperty, binding66);
                    out1_RMS.SetBinding(Button.IsEnabledProperty, binding66);
                    if (cpcr2_RB1.IsChecked.Value)
                        bridge12.SetBinding(CheckBox.IsEnabledProperty, binding67);
                    break;
                case 1:
                    out2_peak.SetBinding(Button.IsEnabledProperty, binding66);
                    out2_RMS.SetBinding(Button.IsEnabledProperty, binding66);
                    if (cpcr1_RB1.IsChecked.Value)
                        bridge12.SetBinding(CheckBox.IsEnabledProperty, binding67);
                    break;
                case 2:
                    out3_peak.SetBinding(Button.IsEnabledProperty, binding66);
                    out3_RMS.SetBinding(Button.IsEnabledProperty, binding66);
                    if (cpcr4_RB1.IsChecked.Value)
                        bridge34.SetBinding(CheckBox.IsEnabledProperty, binding67);
                    break;
                case 3:
                    out4_peak.SetBinding(Button.IsEnabledProperty, binding66);
                    out4_RMS.SetBinding(Button.IsEnabledProperty, binding66);
                    if (cpcr3_RB1.IsChecked.Value)
                        bridge34.SetBinding(CheckBox.IsEnabledProperty, binding67);
                    break;
            }

        }
        /// <summary>
        /// Ties each group of controls to one flag under quan.myRankS, so all four channels enable
        /// and disable together.
        /// </summary>
        private void Binding_IsEnabled()//关联使能
        {

            // One Binding object is applied to several targets, and each SetBinding makes its own
            // binding expression.
            System.Windows.Data.Binding binding19 = new System.Windows.Data.Binding("myRankS.out_FIR");
            binding19.Mode = System.Windows.Data.BindingMode.OneWay;
            binding19.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding19.Source = quan;
            input1_FIR.SetBinding(Button.IsEnabledProperty, binding19);
            input2_FIR.SetBinding(Button.IsEnabledProperty, binding19);
            input3_FIR.SetBinding(Button.IsEnabledProperty, binding19);
            input4_FIR.SetBinding(Button.IsEnabledProperty, binding19);

            System.Windows.Data.Binding binding20 = new System.Windows.Data.Binding("myRankS.out_OEQ");
            binding20.Mode = System.Windows.Data.BindingMode.OneWay;
            binding20.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding20.Source = quan;
            out1_EQ.SetBinding(Button.IsEnabledProperty, binding20);
            out2_EQ.SetBinding(Button.IsEnabledProperty, binding20);
            out3_EQ.SetBinding(Button.IsEnabledProperty, binding20);
            out4_EQ.SetBinding(Button.IsEnabledProperty, binding20);

            System.Windows.Data.Binding binding21 = new System.Windows.Data.Binding("myRankS.out_Vol");
            binding21.Mode = System.Windows.Data.BindingMode.OneWay;
            binding21.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding21.Source = quan;
            out1_Gain.SetBinding(CheckBox.IsEnabledProperty, binding21);
            out2_Gain.SetBinding(CheckBox.IsEnabledProperty, binding21);
            out3_Gain.SetBinding(CheckBox.IsEnabledProperty, binding21);
            out4_Gain.SetBinding(CheckBox.IsEnabledProperty, binding21);

            System.Windows.Data.Binding binding22 = new System.Windows.Data.Binding("myRankS.out_Delay");
            binding22.Mode = System.Windows.Data.BindingMode.OneWay;
            binding22.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding22.Source = quan;
            out1_delay.SetBinding(CheckBox.IsEnabledProperty, binding22);
            out2_delay.SetBinding(CheckBox.IsEnabledProperty, binding22);
            out3_delay.SetBinding(CheckBox.IsEnabledProperty, binding22);
            out4_delay.SetBinding(CheckBox.IsEnabledProperty, binding22);

            System.Windows.Data.Binding binding23 = new System.Windows.Data.Binding("myRankS.out_Phase");
            binding23.Mode = System.Windows.Data.BindingMode.OneWay;
            binding23.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding23.Source = quan;
            out1_Pr.SetBinding(CheckBox.IsEnabledProperty, binding23);
            out2_Pr.SetBinding(CheckBox.IsEnabledProperty, binding23);
            out3_Pr.SetBinding(CheckBox.IsEnabledProperty, binding23);
            out4_Pr.SetBinding(CheckBox.IsEnabledProperty, binding23);

            // The out_CPCR flag governs both the CPCR panel toggles and the CPCR1 buttons.
            System.Windows.Data.Binding binding24 = new System.Windows.Data.Binding("myRankS.out_CPCR");
            binding24.Mode = System.Windows.Data.BindingMode.OneWay;
            binding24.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding24.Source = quan;
            out1_CPCR.SetBinding(CheckBox.IsEnabledProperty, binding24);
            out2_CPCR.SetBinding(CheckBox.IsEnabledProperty, binding24);
            out3_CPCR.SetBinding(CheckBox.IsEnabledProperty, binding24);
            out4_CPCR.SetBinding(CheckBox.IsEnabledProperty, binding24);

            out1_CPCR1.SetBinding(Button.IsEnabledProperty, binding24);
            out2_CPCR1.SetBinding(Button.IsEnabledProperty, binding24);
            out3_CPCR1.SetBinding(Button.IsEnabledProperty, binding24);
            out4_CPCR1.SetBinding(Button.IsEnabledProperty, binding24);

            // The out_mute flag governs both sets of mute checkboxes.
            System.Windows.Data.Binding binding25 = new System.Windows.Data.Binding("myRankS.out_mute");
            binding25.Mode = System.Windows.Data.BindingMode.OneWay;
            binding25.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding25.Source = quan;
            out1_mute.SetBinding(CheckBox.IsEnabledProperty, binding25);
            out2_mute.SetBinding(CheckBox.IsEnabledProperty, binding25);
            out3_mute.SetBinding(CheckBox.IsEnabledProperty, binding25);
            out4_mute.SetBinding(CheckBox.IsEnabledProperty, binding25);
            out1_mute1.SetBinding(CheckBox.IsEnabledProperty, binding25);
            out2_mute1.SetBinding(CheckBox.IsEnabledProperty, binding25);
            out3_mute1.SetBinding(CheckBox.IsEnabledProperty, binding25);
            out4_mute1.SetBinding(CheckBox.IsEnabledProperty, binding25);

            // out_CPCR_Unchecked overrides these peak and RMS bindings, and Binding_IsEnabled1
            // restores them.
            System.Windows.Data.Binding binding26 = new System.Windows.Data.Binding("myRankS.out_limiter");
            binding26.Mode = System.Windows.Data.BindingMode.OneWay;
            binding26.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding26.Source = quan;
            out1_peak.SetBinding(Button.IsEnabledProperty, binding26);
            out2_peak.SetBinding(Button.IsEnabledProperty, binding26);
            out3_peak.SetBinding(Button.IsEnabledProperty, binding26);
            out4_peak.SetBinding(Button.IsEnabledProperty, binding26);
            out1_RMS.SetBinding(Button.IsEnabledProperty, binding26);
            out2_RMS.SetBinding(Button.IsEnabledProperty, binding26);
            out3_RMS.SetBinding(Button.IsEnabledProperty, binding26);
            out4_RMS.SetBinding(Button.IsEnabledProperty, binding26);

            System.Windows.Data.Binding binding27 = new System.Windows.Data.Binding("myRankS.out_bridge");
            binding27.Mode = System.Windows.Data.BindingMode.OneWay;
            binding27.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding27.Source = quan;
            bridge12.SetBinding(CheckBox.IsEnabledProperty, binding27);
            bridge34.SetBinding(CheckBox.IsEnabledProperty, binding27);
        }
        /// <summary>
        /// Caches the size used by the edge test in UserControl_MouseLeave.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        /// <summary>
        /// Turns a bridge on or off only after the user confirms. WPF has already toggled the box
        /// when Click runs, so its new state picks the prompt text, and the box is reverted until
        /// the answer arrives.
        /// </summary>
        private void bridge_Click(object sender, RoutedEventArgs e)
        {
            CheckBox CK = sender as CheckBox;

            // Prompt strings come from the first merged resource dictionary of the application.
            ResourceDictionary dict = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string str = "";
            if (CK.IsChecked == true)
                str = (string)dict["tip_switch_Bridge"];
            else
                str = (string)dict["tip_switch_Stereo"];
            // Example: an unchecked box is clicked and becomes checked, so the bridge prompt is
            // chosen; the box goes back to unchecked. If the user confirms, it becomes checked and
            // bridgeOut becomes true; otherwise it stays unchecked.
            CK.IsChecked = !CK.IsChecked;
            {
                bool fal = MainWindow.Show_isokWindow(str);

                // Only a confirmed answer writes the new state to ch_out1 (bridge12) or ch_out3
                // (bridge34).
                if (fal == true)
                {
                    CK.IsChecked = !CK.IsChecked;
                    switch (CK.Name)
                    {
                        case "bridge12":
                            quan.ch_out1.bridgeOut = CK.IsChecked.Value;
                            break;
                        case "bridge34":
                            quan.ch_out3.bridgeOut = CK.IsChecked.Value;
                            break;
                    }
                }
            }
            // The local IsChecked assignments replaced the binding, so it is rebuilt whether or
            // not the user confirmed.
            set_Bridge(CK);
        }

        /// <summary>
        /// Binds a bridge checkbox's IsChecked one-way to bridgeOut: bridge12 to ch_out1 and
        /// bridge34 to ch_out3. User clicks never write the model through the binding; only the
        /// confirmed path in bridge_Click does.
        /// </summary>
        public void set_Bridge(CheckBox ck)
        {
            System.Windows.Data.Binding binding92 = null;
            switch (ck.Name)
            {
                case "bridge12":
                    binding92 = new System.Windows.Data.Binding("ch_out1.bridgeOut");
                    break;
                case "bridge34":
                    binding92 = new System.Windows.Data.Binding("ch_out3.bridgeOut");
                    break;
            }
            // A checkbox with any other name keeps its current IsChecked value unchanged.
            if (binding92 != null)
            {
                binding92.Mode = System.Windows.Data.BindingMode.OneWay;
                binding92.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
                binding92.Source = quan;
                ck.SetBinding(CheckBox.IsCheckedProperty, binding92);
            }
        }

        /// <summary>
        /// Shares the single-instance behaviour of Button_Click.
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
                link.Activate();
        }

        /// <summary>
        /// Opens a new modal copy window each time, without closing the panels first.
        /// </summary>
        private void ch_copy_Click(object sender, RoutedEventArgs e)
        {
            CH_CopyWindow ch = new CH_CopyWindow();
            ch.ShowDialog();
        }

        /// <summary>
        /// Closes all panels.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Closes the panels, then shows the EQ_cpcr_tip text from the first merged dictionary
        /// through MainWindow.TipMessage.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ClosePup();
            ResourceDictionary dict = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1, (string)dict["EQ_cpcr_tip"]);
        }


    }
}
