/*
 * Shows three output channels. Button clicks open modal editor windows chosen by the button's
 * name. Sliders get their own mouse-wheel steps and one-decimal rounding. Many handlers call
 * ClosePup to reset a shared set of delay and gain toggles. On Loaded it may relabel the outputs
 * and inputs from resources, then binds the delay controls two-way and the enabled state of
 * control groups one-way to a QuanJu instance that is also the DataContext. SizeChanged records
 * the size that MouseLeave uses to tell whether the pointer left through an edge band.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using 上位机控制程序1.MyWindows;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// CH2To3_output.xaml 的交互逻辑
    /// </summary>
    public partial class CH2To3_output : UserControl
    {
        /// <summary>
        /// The field initializer for quan runs before this body, so the DataContext set here is the
        /// same QuanJu instance that the later bindings name as their explicit Source.
        /// </summary>
        public CH2To3_output()
        {
            InitializeComponent();

            this.DataContext = quan;
        }

        /// <summary>
        /// Per-control QuanJu instance; the EQ window, channel index and isInput flag are reached
        /// through QuanJu's static members instead.
        /// </summary>
        QuanJu quan = new QuanJu();
        //关闭所有弹出
        public void ClosePup() 
        {
            // Only the delay and gain toggles of outputs 1 to 3 are reset; the phase, noise and
            // mute check boxes keep their state.
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;

            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;

            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
        }

        private void Buttons_Click(object sender, RoutedEventArgs e)
        { 
            // Resetting first means no delay or gain toggle stays checked while one of the modal
            // windows below is open.
            ClosePup();
            
            // Dispatch is by the sender's Name, tested in turn with no else; a name that matches
            // no branch opens nothing.
            Button a = sender as Button;

            // Created on every click, but shown only by the peak and RMS branches.
            LimiterWindow44 c = new LimiterWindow44();

            // Set on the shared static output window before any branch, so it is false whenever an
            // EQ branch opens that window.
            QuanJu.outputWindow_YW.isInput = false;

            if (a.Name == "input1_FIR")
            {
                Window_FIR window_FIR = new Window_FIR();
                // FIR channel indices are zero-based: input1 gives TD 0, input2 gives 1 and input3
                // gives 2.
                window_FIR.TD = 0;
                window_FIR.ShowDialog();
            }

            if (a.Name == "out1_EQ")
            {
                // The EQ steps run in this order: title resource, tab, static channel index,
                // setTongdao, then the modal ShowDialog. For example, out1_EQ selects tab 0 and
                // sets This_TONGDAO to 0.
                QuanJu.outputWindow_YW.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                QuanJu.outputWindow_YW.tabcontrol.SelectedIndex = 0;
                QuanJu.This_TONGDAO = 0;
                QuanJu.outputWindow_YW.setTongdao();

                QuanJu.outputWindow_YW.ShowDialog();
            }

            if (a.Name == "out1_peak")
            {
                // Peak and RMS open the same limiter window with the same one-based openIndex, so
                // out1 passes 1 while its EQ index is 0.
                c.openIndex = 1;
                c.ShowDialog();
            }
            if (a.Name == "out1_RMS")
            {
                c.openIndex = 1;
                c.ShowDialog();
            }

            if (a.Name == "input2_FIR")
            {
                Window_FIR window_FIR = new Window_FIR();
                window_FIR.TD = 1;
                window_FIR.ShowDialog();
            }


            if (a.Name == "out2_EQ")
            {
                QuanJu.outputWindow_YW.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                // out2 uses tab 1 and channel index 1, one less than the limiter openIndex of 2
                // below.
                QuanJu.outputWindow_YW.tabcontrol.SelectedIndex = 1;
                QuanJu.This_TONGDAO = 1;
                QuanJu.outputWindow_YW.setTongdao();
                QuanJu.outputWindow_YW.ShowDialog();
            }

            if (a.Name == "out2_peak")
            {
                c.openIndex = 2;
                c.ShowDialog();
            }
            if (a.Name == "out2_RMS")
            {
                c.openIndex = 2;
                c.ShowDialog();
            }

            if (a.Name == "input3_FIR")
            {
                Window_FIR window_FIR = new Window_FIR();
                window_FIR.TD = 2;
                window_FIR.ShowDialog();
            }

            if (a.Name == "out3_EQ")
            {
                // out3 follows the same order with index 2.
                QuanJu.outputWindow_YW.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                QuanJu.outputWindow_YW.tabcontrol.SelectedIndex = 2;
                QuanJu.This_TONGDAO = 2;
                QuanJu.outputWindow_YW.setTongdao();
                QuanJu.outputWindow_YW.ShowDialog();
            }

            if (a.Name == "out3_peak")
            {
                c.openIndex = 3;
                c.ShowDialog();
            }
            if (a.Name == "out3_RMS")
            {
                c.openIndex = 3;
                c.ShowDialog();
            }
        }

        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sli = sender as Slider;
            // e.Delta / 120 is integer division done before the multiply. A Delta of 120 gives 1 *
            // 0.1 = +0.1, and -240 gives -0.2. A Delta smaller than 120 in size, such as 60, gives
            // 0 and leaves the value unchanged.
            double aa = sli.Value + e.Delta / 120 * 0.1;//滚轮的每刻度是0.1。
            // Clamped to the slider's own range, so a step cannot push the value past Minimum or
            // Maximum.
            if (aa < sli.Minimum)
            {
                aa = sli.Minimum;
            }
            if (aa > sli.Maximum)
            {
                aa = sli.Maximum;
            }
            sli.Value = aa;
        }

        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sl = sender as Slider;

            //强制保留一位小数
            sl.Value = Math.Round(sl.Value, 1);
        }

        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sli = sender as Slider;

            double TF = 1;

            // The step depends on the value before the move: 0.1 above -20 and 1 at -20 or below.
            // For example, -20 scrolled up one notch becomes -19, while -19 scrolled down one
            // notch becomes -19.1.
            if (sli.Value > -20)
            {
                TF = 0.1;
            }
            else
            {
                TF = 1;
            }

            // Uses the same integer division of Delta as gain_MouseWheel, so partial notches under
            // 120 do nothing.
            double aa = sli.Value + e.Delta / 120 * TF;//滚轮的每刻度在-20以上为0.1,否则为1。
            if (aa < sli.Minimum)
            {
                aa = sli.Minimum;
            }
            if (aa > sli.Maximum)
            {
                aa = sli.Maximum;
            }
            
     
            sli.Value = aa;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sl = sender as Slider;

            // Tick spacing follows the same -20 threshold as the wheel step.
            if (sl.Value > -20)
            {
                sl.TickFrequency = 0.1;
                sl.TickFrequency = 0.1;
            }
            else
            {
                sl.TickFrequency = 1;
                sl.TickFrequency = 1;
            }
            


            //强制保留一位小数
            double mod = sl.Value;
            // mod is the absolute value times 100, modulo 10. For example, -12.34 gives 1234 % 10
            // = 4, so the value is rounded to -12.3. A value already at one decimal gives 0 or a
            // tiny remainder, and rounding then leaves it as it is.
            mod = Math.Abs(mod);
            mod = (mod * 100) % 10;

            if(mod>0)
                sl.Value = Math.Round(sl.Value, 1);
        }

        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            string keyName = e.Key.ToString();

            // Only the key whose name reads Return resets the toggles; other keys are left
            // unhandled.
            if (keyName == "Return")
            {
                ClosePup();
            }
        }

        #region 绑定--------------------------------------------------------------
        /// <summary>
        /// 绑定
        /// </summary>
        private void Bindings()
        {
            #region 绑定delay
            // With Delay 50, edits in the delay control reach quan.ch_out1.DelayOut 50 ms after
            // the last change, while changes from the source reach the control without that wait.
            Binding b1 = new Binding("ch_out1.DelayOut") { Source = quan };
            b1.Mode = BindingMode.TwoWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b1.Delay = 50;
            this.out1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, b1);

            Binding b2 = new Binding("ch_out2.DelayOut") { Source = quan };
            b2.Mode = BindingMode.TwoWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b2.Delay = 50;
            this.out2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, b2);

            Binding b3 = new Binding("ch_out3.DelayOut") { Source = quan };
            b3.Mode = BindingMode.TwoWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b3.Delay = 50;
            this.out3_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, b3);
            #endregion
        }

        /// <summary>
        /// 启用绑定
        /// </summary>
        private void Binding_IsEnabled()
        {
            #region 绑定IsEnble

            //input1_FIR,input2_FIR,input3_FIR
            Binding b0 = new Binding("myRankS.out_FIR") { Source = quan };
            // One Binding object serves three buttons; each SetBinding call creates its own
            // expression, so all three follow quan.myRankS.out_FIR together.
            b0.Mode = BindingMode.OneWay;
            b0.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.input1_FIR.SetBinding(Button.IsEnabledProperty, b0);
            this.input2_FIR.SetBinding(Button.IsEnabledProperty, b0);
            this.input3_FIR.SetBinding(Button.IsEnabledProperty, b0);


            //out1_EQ,out2_EQ,out3_EQ
            Binding b01 = new Binding("myRankS.out_OEQ") { Source = quan };
            b01.Mode = BindingMode.OneWay;
            b01.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.out1_EQ.SetBinding(Button.IsEnabledProperty, b01);
            this.out2_EQ.SetBinding(Button.IsEnabledProperty, b01);
            this.out3_EQ.SetBinding(Button.IsEnabledProperty, b01);


            //out1_Gain,out2_Gain,out3_Gain
            Binding b02 = new Binding("myRankS.out_Vol") { Source = quan };
            b02.Mode = BindingMode.OneWay;
            b02.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.out1_Gain.SetBinding(CheckBox.IsEnabledProperty, b02);
            this.out2_Gain.SetBinding(CheckBox.IsEnabledProperty, b02);
            this.out3_Gain.SetBinding(CheckBox.IsEnabledProperty, b02);


            //out1_delay,out2_delay,out3_delay
            Binding b1 = new Binding("myRankS.out_Delay") { Source = quan };
            b1.Mode = BindingMode.OneWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.out1_delay.SetBinding(CheckBox.IsEnabledProperty, b1);
            this.out2_delay.SetBinding(CheckBox.IsEnabledProperty, b1);
            this.out3_delay.SetBinding(CheckBox.IsEnabledProperty, b1);

            //out1_Pr,out2_Pr,out3_Pr
            Binding b12 = new Binding("myRankS.out_Phase") { Source = quan };
            b12.Mode = BindingMode.OneWay;
            b12.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.out1_Pr.SetBinding(CheckBox.IsEnabledProperty, b12);
            this.out2_Pr.SetBinding(CheckBox.IsEnabledProperty, b12);
            this.out3_Pr.SetBinding(CheckBox.IsEnabledProperty, b12);

            //out1_noise,out2_noise,out3_noise
            Binding b13 = new Binding("myRankS.out_Noise") { Source = quan };
            b13.Mode = BindingMode.OneWay;
            b13.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.out1_noise.SetBinding(CheckBox.IsEnabledProperty, b13);
            this.out2_noise.SetBinding(CheckBox.IsEnabledProperty, b13);
            this.out3_noise.SetBinding(CheckBox.IsEnabledProperty, b13);


            //out1_mute,out2_mute,out3_mute
            //out1_mute1,out2_mute1,out3_mute1
            Binding b14 = new Binding("myRankS.out_mute") { Source = quan };
            // out_mute enables both the mute and mute1 check boxes on every output.
            b14.Mode = BindingMode.OneWay;
            b14.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.out1_mute.SetBinding(CheckBox.IsEnabledProperty, b14);
            this.out2_mute.SetBinding(CheckBox.IsEnabledProperty, b14);
            this.out3_mute.SetBinding(CheckBox.IsEnabledProperty, b14);

            this.out1_mute1.SetBinding(CheckBox.IsEnabledProperty, b14);
            this.out2_mute1.SetBinding(CheckBox.IsEnabledProperty, b14);
            this.out3_mute1.SetBinding(CheckBox.IsEnabledProperty, b14);


            //out1_peak,out2_peak,out3_peak
            //out1_RMS,out2_RMS,out3_RMS
            Binding b15 = new Binding("myRankS.out_limiter") { Source = quan };
            // The peak and RMS buttons share out_limiter, just as they share one limiter window in
            // Buttons_Click.
            b15.Mode = BindingMode.OneWay;
            b15.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.out1_peak.SetBinding(Button.IsEnabledProperty, b15);
            this.out2_peak.SetBinding(Button.IsEnabledProperty, b15);
            this.out3_peak.SetBinding(Button.IsEnabledProperty, b15);

            this.out1_RMS.SetBinding(Button.IsEnabledProperty, b15);
            this.out2_RMS.SetBinding(Button.IsEnabledProperty, b15);
            this.out3_RMS.SetBinding(Button.IsEnabledProperty, b15);
            #endregion
        }
        #endregion
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse down that reaches the control resets the toggles.
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point aa = e.GetPosition(this);
            // Closes only when the pointer exits through the edge band: within 10 px of the left,
            // 40 px of the top, or 20 px of the right or bottom. With AW 400, leaving at X 385
            // closes, while leaving at X 200, Y 100 does not. Before the first SizeChanged, AW and
            // AH are 0, so every exit matches.
            if (aa.X < 10 || aa.X >= AW - 20 || aa.Y < 40 || aa.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        /// <summary>
        /// 窗口加载
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Uesr.IsYW2to3())
            {
                // SetResourceReference keeps these labels tied to the named resources, so they
                // change if those resources are replaced.
                this.bt_out1.SetResourceReference(ContentProperty, "HF");//out1
                this.bt_out2.SetResourceReference(ContentProperty, "MF");//out2
                this.bt_out3.SetResourceReference(ContentProperty, "SUB");//out3

                this.la_input1.SetResourceReference(ContentProperty, "FULL");//in1
                this.la_input2.SetResourceReference(ContentProperty, "SUB");//in2
            }

            // The bindings are made here rather than in the constructor; if Loaded fires again,
            // each SetBinding replaces the earlier binding on that property.
            Bindings();
            Binding_IsEnabled();
        }

        /// <summary>
        /// 窗口卸载
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Leaves no toggle checked once the control is removed from the tree.
            ClosePup();
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox c = sender as CheckBox;

            // IsChecked must hold a value here, since .Value is read. The state is saved because
            // ClosePup may uncheck this same box.
            bool a = c.IsChecked.Value;

            ClosePup();

            // Restoring the saved state keeps the clicked box as the user set it, while the other
            // toggles stay cleared.
            c.IsChecked = a;
        }
  
        /// <summary>
        /// Both are written only by UserControl_SizeChanged and read only by
        /// UserControl_MouseLeave.
        /// </summary>
        double AH;//当前控件完全展开后的高度
        double AW;//当前控件完全展开后的宽度
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

     

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            // Resets the delay and gain toggles on this click.
            ClosePup();
        }
    }
}
