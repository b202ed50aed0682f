/*
 * Drives the panel for two output channels, with all state held in one QuanJu instance that is
 * both the DataContext and the Source of every binding built in code. Button clicks open either a
 * new peak limiter window or the shared output EQ dialog on the right tab. The delay and gain
 * toggles are unchecked together by ClosePup on clicks, Enter, unloading and leaving near an edge.
 * On Loaded, the delay controls get two-way bindings and many controls get IsEnabled bound to
 * myRankS flags. The bridge checkbox asks for confirmation before writing bridgeOut, then rebinds
 * itself to that value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// Device_DK_Output.xaml 的交互逻辑
    /// </summary>
    public partial class Device_DK_Output : UserControl
    {
        /// <summary>
        /// Instance state for this panel. Static members such as outputWindow and This_TONGDAO are
        /// reached through the type, so they are shared with other code.
        /// </summary>
        QuanJu quan = new QuanJu();
        public Device_DK_Output()
        {
            InitializeComponent();

            this.DataContext = quan;
        }

        /// <summary>
        /// Unchecks the delay and gain toggles of both outputs; ClearPClick uses this so that
        /// opening one toggle closes the others.
        /// </summary>
        public void ClosePup()
        {
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;
            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;
        }

        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            // Clears the toggles first so none stays checked while a limiter or EQ window is
            // shown.
            ClosePup();

            Button si = sender as Button;
            switch (si.Name)
            {
                case "out1_peak":
                    // A new limiter window is made on each click; the argument is the output
                    // number, 1 here and 2 for out2_peak.
                    new PeakLV_Window().showLimiter(1);
                    break;
                case "out1_EQ":
                    // The title uses a resource reference, so it follows a later swap of the
                    // language dictionary. The tab index, the refresh of the channel control
                    // through its Loaded handler and This_TONGDAO are all set before setTongdao
                    // and the blocking ShowDialog.
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.outputWindow.out_tongdao1.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;
                case "out2_peak":
                    new PeakLV_Window().showLimiter(2);
                    break;
                // Same sequence as out1_EQ, with tab index 1, out_tongdao2 and channel index 1.
                case "out2_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.outputWindow.out_tongdao2.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;
            }
        }

        /// <summary>
        /// e.Delta / 120 is integer division, so each full wheel notch counts as ±1 and a partial
        /// delta below 120 moves nothing. The step is 0.1 above -20 and 1 at or below it. For
        /// example, -10 with one notch up gives -9.9, and -30 with Delta -240 gives -32 before
        /// clamping to the slider's range.
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sl = sender as Slider;
            double s = 1;
            if (sl.Value > -20)
                s = 0.1;
            else                
                s = 1;

            double jj = sl.Value + e.Delta / 120 * s;
            if (jj < sl.Minimum) jj = sl.Minimum;
            if (jj > sl.Maximum) jj = sl.Maximum;

            sl.Value = jj;
        }

        /// <summary>
        /// Rounds to one decimal. Setting Value here raises ValueChanged once more, but the rounded
        /// value rounds to itself, so no further change happens.
        /// </summary>
        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sl = sender as Slider;
            sl.Value = Math.Round(sl.Value, 1);
        }

        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter in a delay field closes the toggles, which ends the edit.
            if (e.Key.ToString() == "Return")
                ClosePup();
        }

        #region 绑定
        /// <summary>
        /// Two-way delay bindings with Delay 50: control-to-source updates wait until 50 ms after
        /// the last change, so rapid edits reach ch_outN.DelayOut as a single write.
        /// </summary>
        private void Bindings()
        {
            Binding b = new Binding();
            b = new Binding("ch_out1.DelayOut");
            b.Source = quan;
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Delay = 50;
            out1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, b);

            b = new Binding("ch_out2.DelayOut");
            b.Source = quan;
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Delay = 50;
            out2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, b);
        }

        /// <summary>
        /// The property path is built from x; for example, x = 2 binds to "ch_out2.Peak_Value". The
        /// bypass binding has no Delay, so a toggle is written to the source at once.
        /// </summary>
        private void setBingding_peak(Peaklimiter_only U_P, int x)
        {
            Binding b = new Binding();
            b = new Binding("ch_out" + x + ".Peak_Value");
            b.Source = quan;
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Delay = 50;
            U_P.SetBinding(Peaklimiter_only.PeakValueProperty, b);

            b = new Binding("ch_out" + x + ".Peak_KeepTime");
            b.Source = quan;
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Delay = 50;
            U_P.SetBinding(Peaklimiter_only.PeakKeeptimeProperty, b);

            b = new Binding("ch_out" + x + ".Peak_endTime");
            b.Source = quan;
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Delay = 50;
            U_P.SetBinding(Peaklimiter_only.PeakEndtimeProperty, b);

            b = new Binding("ch_out" + x + ".Peak_Bypass");
            b.Source = quan;
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            U_P.SetBinding(Peaklimiter_only.peak_BypassProperty, b);
        }
        
        /// <summary>
        /// One-way bindings from the myRankS flags to IsEnabled. Each Binding object is shared by
        /// the matching controls of both outputs, the mute flag covers four controls, and the
        /// bridge flag covers only bridge12.
        /// </summary>
        private void Binding_IsEnabled()
        {
            Binding b = new Binding("myRankS.out_OEQ");
            b.Source = quan;
            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_EQ.SetBinding(IsEnabledProperty, b);
            out2_EQ.SetBinding(IsEnabledProperty, b);

            b = new Binding("myRankS.out_Vol");
            b.Source = quan;
            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_Gain.SetBinding(IsEnabledProperty, b);
            out2_Gain.SetBinding(IsEnabledProperty, b);

            b = new Binding("myRankS.out_Delay");
            b.Source = quan;
            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_delay.SetBinding(IsEnabledProperty, b);
            out2_delay.SetBinding(IsEnabledProperty, b);

            b = new Binding("myRankS.out_Phase");
            b.Source = quan;
            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_Pr.SetBinding(IsEnabledProperty, b);
            out2_Pr.SetBinding(IsEnabledProperty, b);

            b = new Binding("myRankS.out_mute");
            b.Source = quan;
            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_mute.SetBinding(IsEnabledProperty, b);
            out2_mute.SetBinding(IsEnabledProperty, b);
            out1_mute1.SetBinding(IsEnabledProperty, b);
            out2_mute1.SetBinding(IsEnabledProperty, b);

            b = new Binding("myRankS.out_limiter");
            b.Source = quan;
            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_peak.SetBinding(IsEnabledProperty, b);
            out2_peak.SetBinding(IsEnabledProperty, b);

            b = new Binding("myRankS.out_Noise");
            b.Source = quan;
            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            out1_noise.SetBinding(IsEnabledProperty, b);
            out2_noise.SetBinding(IsEnabledProperty, b);

            b = new Binding("myRankS.out_bridge");
            b.Source = quan;
            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bridge12.SetBinding(IsEnabledProperty, b);
        }
        #endregion

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Closes the toggles only when the pointer leaves across an edge band: 10 on the left, 40
        /// at the top and 20 on the right and bottom. AW and AH come from SizeChanged and stay 0
        /// until it first fires.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(this);
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
                ClosePup();
        }

        /// <summary>
        /// Bindings are made on each Loaded rather than in the constructor, so they are rebuilt if
        /// the control is loaded again.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Bindings();
            Binding_IsEnabled();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Keeps the clicked toggle's new state across ClosePup, so only the other toggles are
        /// closed.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            bool jj = (bool)ck.IsChecked;

            ClosePup();

            ck.IsChecked = jj;
        }

        /// <summary>
        /// Cached actual size, used by the edge test in UserControl_MouseLeave.
        /// </summary>
        double AH, AW;
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        /// <summary>
        /// The prompt text comes from the first merged resource dictionary and depends on the state
        /// after the click: checked shows the bridge tip. The box is flipped back to its old state
        /// while the dialog is open and flipped again only if the user confirms, and only then is
        /// bridgeOut written. Setting IsChecked locally removes its one-way binding, which is why
        /// set_Bridge runs at the end whatever the answer.
        /// </summary>
        private void bridge_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;

            ResourceDictionary rs = Application.Current.Resources.MergedDictionaries[0];
            String aa = "";
            bool bb = false;
            if ((bool)ck.IsChecked) aa = (string)rs["tip_switch_Bridge"];
            else aa = (string)rs["tip_switch_Stereo"];

            ck.IsChecked = !ck.IsChecked;
            bb = MainWindow.Show_isokWindow(aa);

            if (bb)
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

            set_Bridge(ck);
        }

        /// <summary>
        /// Restores IsChecked as a one-way view of ch_out1 or ch_out3 bridgeOut. A checkbox with
        /// any other name is left unbound.
        /// </summary>
        public void set_Bridge(CheckBox ck)
        {
            Binding b = null;
            switch (ck.Name)
            {
                case "bridge12":
                    b = new Binding("ch_out1.bridgeOut");
                    break;
                case "bridge34":
                    b = new Binding("ch_out3.bridgeOut");
                    break;
            }

            if (b != null)
            {
                b.Source = quan;
                b.Mode = BindingMode.OneWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ck.SetBinding(CheckBox.IsCheckedProperty, b);
            }
        }

        /// <summary>
        /// Clear only closes the toggles; the unchecking itself is done by ClosePup.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
    }
}
