/*
 * A WPF panel for up to four output channels, where each channel has delay, gain, control-mode,
 * EQ, FIR and limiter options. All of its state lives in one QuanJu instance. On load, code-made
 * bindings are built and the rows and elements of channels beyond quan.Basic.OutTDNum are removed.
 * Buttons open modal dialogs for one channel each. The delay, gain and control toggles share
 * ClosePup, which is called before dialogs, on mouse down, leave and unload, and inside
 * ClearPClick, so a clicked toggle is left alone. Bridge checkboxes ask for confirmation, write
 * ch_out1 or ch_out3.bridgeOut, and are then re-bound one-way to those properties.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;






namespace 上位机控制程序1.FlowChart.IXRATRA
{
    /// <summary>
    /// Ixratra44Output.xaml 的交互逻辑
    /// </summary>
    public partial class Ixratra44Output : UserControl
    {
        /// <summary>
        /// 操作类
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// XAML bindings without an explicit source resolve against this same QuanJu instance that
        /// the code-made bindings in Bindings use as Source.
        /// </summary>
        public Ixratra44Output()
        {
            InitializeComponent();
            this.DataContext = quan;
            
        }
        /// <summary>
        /// 关闭所有弹出窗口
        /// </summary>
        //TNums 通道数量
        int TNums = 4;
        /// <summary>
        /// Unchecks the delay, gain and control toggles of all four channels, which closes their
        /// pop-ups. It also touches channels that TongDaoShow removed from the visual tree, because
        /// the named fields still refer to those elements.
        /// </summary>
        public void ClosePup()
        {
            out1_delay.IsChecked = false; out1_Gain.IsChecked = false;
            out2_delay.IsChecked = false; out2_Gain.IsChecked = false;
            out3_delay.IsChecked = false; out3_Gain.IsChecked = false;
            out4_delay.IsChecked = false; out4_Gain.IsChecked = false;
            
            out1_CPCR.IsChecked = false;
            out2_CPCR.IsChecked = false;
            out3_CPCR.IsChecked = false;
            out4_CPCR.IsChecked = false;
            

        }

        /// <summary>
        /// 按钮点击事件
        /// 1、打开EQ界面
        /// 2、打开FIR界面
        /// 3、打开Limiter界面
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            // Pop-ups are closed first so none stays open behind a modal dialog.
            ClosePup();
            var winter = sender as Button;
            switch (winter.Name)
            {
                // FIR dialogs get a zero-based channel index in TD: 0 for input1 up to 3 for
                // input4. ShowDialog blocks until the window closes.
                case "input1_FIR":
                    //FIR窗口
                    Window_FIR window_FIR = new Window_FIR();
                    window_FIR.TD = 0;
                    window_FIR.ShowDialog();
                    break;
                // Every EQ case reuses the single shared QuanJu.outputWindow10. It retargets the
                // title resource key, selects the tab for the channel, sets QuanJu.This_TONGDAO to
                // the zero-based channel and calls setTongdao before showing the window modally.
                case "out1_EQ":
                    //EQ窗口
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 0;
                    // Of the four EQ cases, only channel 1 calls out_tongdao1.UserControl_Loaded
                    // directly, passing null arguments.
                    QuanJu.outputWindow10.out_tongdao1.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                // Limiter windows take a one-based channel number (1 to 4), unlike the zero-based
                // TD used for FIR.
                case "out1_limiter":
                    //Limiter窗口
                    LimiterWindow limiterWindow = new LimiterWindow();
                    limiterWindow.showLimiter(1);
                    break;


                case "input2_FIR":
                    //FIR窗口
                    Window_FIR window_FIR1 = new Window_FIR();
                    window_FIR1.TD = 1;
                    window_FIR1.ShowDialog();
                    break;
                // Same sequence as out1_EQ with tab index and channel 1, but without the
                // out_tongdao reload call.
                case "out2_EQ":
                    //EQ窗口
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out2_limiter":
                    //Limiter窗口
                    LimiterWindow limiterWindow1 = new LimiterWindow();
                    limiterWindow1.showLimiter(2);
                    break;


                case "input3_FIR":
                    //FIR窗口
                    Window_FIR window_FIR2 = new Window_FIR();
                    window_FIR2.TD = 2;
                    window_FIR2.ShowDialog();
                    break;
                case "out3_EQ":
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 2;
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out3_limiter":
                    //Limiter窗口
                    LimiterWindow limiterWindow2 = new LimiterWindow();
                    limiterWindow2.showLimiter(3);
                    break;


                case "input4_FIR":
                    //FIR窗口
                    Window_FIR window_FIR3 = new Window_FIR();
                    window_FIR3.TD = 3;
                    window_FIR3.ShowDialog();
                    break;
                case "out4_EQ":
                    //EQ窗口
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out4");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 3;
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out4_limiter":
                    //Limiter窗口
                    LimiterWindow limiterWindow3 = new LimiterWindow();
                    limiterWindow3.showLimiter(4);
                    break;
            }
        }

        /// <summary>
        /// Mouse-wheel stepping for a gain slider: steps are 0.1 above -20 and 1 at or below -20,
        /// and the result is clamped to the slider's range.
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider winter = sender as Slider;
            double tick = 1;
            if (winter.Value > -20)
            {
                tick = 0.1;
            }
            else
            {
                tick = 1;
            }

            // e.Delta / 120 is integer division, so one standard notch (±120) moves one step, and
            // a delta smaller than 120 in size moves nothing. For example, -10 with one notch up
            // gives -9.9, and -25 with one notch down gives -26.
            double tempH = winter.Value + (e.Delta / 120) * tick;
            // Clamping keeps the assigned Value within Minimum and Maximum, e.g. a step below a
            // -60 minimum stays at -60.
            if (tempH < winter.Minimum)
            {
                tempH = winter.Minimum;
            }
            if (tempH > winter.Maximum)
            {
                tempH = winter.Maximum;
            }
            winter.Value = tempH;
        }

        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var winter = sender as Slider;
            // Rounds to one decimal. Setting Value raises ValueChanged again, but the second pass
            // finds the value already rounded, so nothing changes further.
            winter.Value = Math.Round(winter.Value, 1);

        }


        /// <summary>
        /// Identical stepping rule to gain_MouseWheel, used for volume sliders.
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {

            Slider winter = sender as Slider;
            double tick = 1;
            if (winter.Value > -20)
            {
                tick = 0.1;
            }
            else
            {
                tick = 1;
            }

            double tempH = winter.Value + (e.Delta / 120) * tick;
            if (tempH < winter.Minimum)
            {
                tempH = winter.Minimum;
            }
            if (tempH > winter.Maximum)
            {
                tempH = winter.Maximum;
            }
            winter.Value = tempH;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var winter = sender as Slider;
            // Keeps the slider's tick frequency in line with the wheel step size: 0.1 above -20
            // and 1 otherwise.
            if (winter.Value > -20)
            {
                winter.TickFrequency = 0.1;
                winter.TickFrequency = 0.1;
            }
            else
            {
                winter.TickFrequency = 1;
                winter.TickFrequency = 1;
            }
            double xiaoshu = winter.Value;
            xiaoshu = Math.Abs(xiaoshu);
            // Takes the digit after the first decimal, plus any smaller remainder. For example,
            // -12.34 gives 1234 % 10 = 4, which is greater than zero, so the value is rounded to
            // -12.3.
            xiaoshu = (xiaoshu * 100) % 10;
            if (xiaoshu > 0)
            {
                winter.Value = Math.Round(winter.Value, 1);
            }
        }


        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            
        }

        /// <summary>
        /// 显示窗口的通道数量
        /// </summary>
        public void TongDaoShow()
        {
            int i = TNums;
            // Removes Count - TNums rows from the top of both grids, and grid_arrow1 needs at
            // least as many rows as out_flow. For example, with 4 rows and TNums 2, j runs 3 then
            // 2, giving two removals. On a later call Count already equals TNums, so nothing is
            // removed.
            for (int j = out_flow.RowDefinitions.Count - 1; j >= i; j--)
            {
                out_flow.RowDefinitions.RemoveAt(0);
                grid_arrow1.RowDefinitions.RemoveAt(0);
            }
            // The blocks cascade, so with TNums 2 both the channel-4 and channel-3 blocks run.
            // grid_arrow1 is cleared by index from the end downward (3, then 2, then 1), so each
            // index still exists when it is removed. The child-count guards stop a block from
            // repeating if this runs again.
            if (i<=3 && out_flow.Children.Count > 3)
            {
                inLable_SP.Children.Remove(border_in4);
                outLable_SP.Children.Remove(bt_out4);
                out_flow.Children.Remove(flow_SP4);
                grid_arrow1.Children.RemoveAt(3);
            }
            if (i <= 2 && out_flow.Children.Count > 2)
            {
                inLable_SP.Children.Remove(border_in3);
                outLable_SP.Children.Remove(bt_out3);
                out_flow.Children.Remove(flow_SP3);
                grid_arrow1.Children.RemoveAt(2);
                bridge_SP.Children.Remove(bridge34);
            }
            // With a single channel, the bridge panel and outline are hidden rather than removed.
            if (i <= 1 && out_flow.Children.Count > 1)
            {

                grid_arrow1.Children.RemoveAt(1);
                inLable_SP.Children.Remove(border_in2);
                outLable_SP.Children.Remove(bt_out2);
                out_flow.Children.Remove(flow_SP2);
                bridge_SP.Visibility = Visibility.Hidden;
                outline1.Visibility = Visibility.Hidden;
            }

            // MaxGain decides which control-mode options stay available. At 38, only RB3 is
            // disabled on every channel; at 36, both RB3 and RB2 are disabled.
            double tempG = quan.Basic.MaxGain;
            if (tempG <= 39) { cpcr1_RB3.IsEnabled = false; cpcr2_RB3.IsEnabled = false; cpcr3_RB3.IsEnabled = false; cpcr4_RB3.IsEnabled = false; }
            if (tempG < 37) { cpcr1_RB2.IsEnabled = false; cpcr2_RB2.IsEnabled = false; cpcr3_RB2.IsEnabled = false; cpcr4_RB2.IsEnabled = false; }
        }

        /// <summary>
        /// 绑定操作
        /// </summary>
        private void Bindings()
        {
            //控制延时大小
            Binding bd = new Binding("ch_out1.DelayOut");
            // Two-way delay bindings. Binding.Delay of 50 ms holds back control-to-model updates
            // until input pauses for that long.
            bd.Source = quan;
            bd.Mode = BindingMode.TwoWay;
            bd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd.Delay = 50;
            out1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bd);

            Binding bd2 = new Binding("ch_out2.DelayOut");
            bd2.Source = quan;
            bd2.Mode = BindingMode.TwoWay;
            bd2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd2.Delay = 50;
            out2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bd2);

            Binding bd3 = new Binding("ch_out3.DelayOut");
            bd3.Source = quan;
            bd3.Mode = BindingMode.TwoWay;
            bd3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd3.Delay = 50;
            out3_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bd3);

            Binding bd4 = new Binding("ch_out4.DelayOut");
            bd4.Source = quan;
            bd4.Mode = BindingMode.TwoWay;
            bd4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd4.Delay = 50;
            out4_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bd4);


            //声道bridge
            Binding bd6 = new Binding("ch_out1.bridgeOut");
            // Slider.IsEnabledProperty is the shared UIElement property, so this drives flow_SP2
            // whatever its element type. Channel 2's panel follows the 1/2 pair's bridge flag
            // through contrary_bool, and channel 4's panel follows the 3/4 pair.
            bd6.Source = quan;
            bd6.Mode = BindingMode.OneWay;
            bd6.Converter = new contrary_bool();
            this.flow_SP2.SetBinding(Slider.IsEnabledProperty, bd6);

            Binding bd7 = new Binding("ch_out3.bridgeOut");
            bd7.Source = quan;
            bd7.Mode = BindingMode.OneWay;
            bd7.Converter = new contrary_bool();
            this.flow_SP4.SetBinding(Slider.IsEnabledProperty, bd7);

            //输出通道名字
            Binding bd8 = new Binding("outNames.Name1");
            // Output button captions follow the model's channel names one-way.
            bd8.Source = quan;
            bd8.Mode = BindingMode.OneWay;
            bt_out1.SetBinding(Button.ContentProperty, bd8);

            Binding bd9 = new Binding("outNames.Name2");
            bd9.Source = quan;
            bd9.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(Button.ContentProperty, bd9);

            Binding bd10 = new Binding("outNames.Name3");
            bd10.Source = quan;
            bd10.Mode = BindingMode.OneWay;
            bt_out3.SetBinding(Button.ContentProperty, bd10);

            Binding bd11 = new Binding("outNames.Name4");
            bd11.Source = quan;
            bd11.Mode = BindingMode.OneWay;
            bt_out4.SetBinding(Button.ContentProperty, bd11);

        }



        /// <summary>
        /// 控制延时和Gain选项
        /// </summary>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse press on the panel closes open pop-ups.
            ClosePup();
        }
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point en = e.GetPosition(this);
            // Pop-ups close only when the pointer leaves through an edge band: under 10 px on the
            // left, under 40 px at the top, or within 20 px of the right or bottom. With AW 800,
            // leaving at X 790 closes them, while leaving at X 400, Y 100 keeps them open. AW and
            // AH come from UserControl_SizeChanged and stay 0 until it fires, which makes every
            // position match.
            if (en.X < 10 || en.X >= AW - 20 || en.Y < 40 || en.Y >= AH - 20)
            {
                ClosePup();

            }
        }
        
        /// <summary>
        /// 初始化
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //与芯片通道数量相关
            TNums = quan.Basic.OutTDNum;
            // TNums must be set before TongDaoShow reads it. Loaded can fire again when the
            // control re-enters the tree; in that case Bindings rebuilds the bindings and
            // TongDaoShow's guards skip the repeated removals.
            Bindings();
            TongDaoShow();

        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Leaving the tree closes every pop-up.
            ClosePup();
        }

        /// <summary>
        /// delay、gain选项单选并且不能取消
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // Captures the clicked box's new state, clears all toggles, then restores that state,
            // so the clicked toggle is the only one that can remain checked.
            CheckBox winter=sender as CheckBox;
            Boolean cc= winter.IsChecked.Value;
            ClosePup();
            winter.IsChecked = cc;
        }
        /// <summary>
        /// 控制选项选中
        /// </summary>
        double AH, AW;
        /// <summary>
        /// Only the RB1 options are handled. Each one enables its channel's limiter, and enables
        /// the pair's bridge box only if the partner channel's RB1 is also checked.
        /// Binding_IsEnabled1 then replaces those local values with bindings.
        /// </summary>
        private void out_CPCR_Checked(object sender, RoutedEventArgs e)
        {
            var v = (sender as RadioButton);
            switch (v.Name)
            {
                case "cpcr1_RB1":
                    out1_limiter.IsEnabled = true;
                    if (cpcr2_RB1.IsChecked.Value) bridge12.IsEnabled = true;
                    Binding_IsEnabled1(0);
                    break;
                case "cpcr2_RB1":
                    out2_limiter.IsEnabled = true;
                    if (cpcr1_RB1.IsChecked.Value) bridge12.IsEnabled = true;
                    Binding_IsEnabled1(1);
                    break;
                case "cpcr3_RB1":
                    out3_limiter.IsEnabled = true;
                    if (cpcr4_RB1.IsChecked.Value) bridge34.IsEnabled = true;
                    Binding_IsEnabled1(2);
                    break;
                case "cpcr4_RB1":
                    out4_limiter.IsEnabled = true;
                    if (cpcr3_RB1.IsChecked.Value) bridge34.IsEnabled = true;
                    Binding_IsEnabled1(3);
                    break;

            }

        }
        /// <summary>
        /// 控制选项取消
        /// </summary>
        private void out_CPCR_Unchecked(object sender, RoutedEventArgs e)
        {
            // Dispatches on Tag rather than Name, so any control button tagged cpcr1 to cpcr4
            // disables that channel's limiter and clears and disables the pair's bridge.
            var v = (sender as RadioButton);
            switch (v.Tag.ToString())
            {
                case "cpcr1":
                    out1_limiter.IsEnabled = false; bridge12.IsChecked = false; bridge12.IsEnabled = false;
                    break;
                case "cpcr2":
                    out2_limiter.IsEnabled = false; bridge12.IsChecked = false; bridge12.IsEnabled = false;
                    break;
                case "cpcr3":
                    out3_limiter.IsEnabled = false; bridge34.IsChecked = false; bridge34.IsEnabled = false;
                    break;
                case "cpcr4":
                    out4_limiter.IsEnabled = false; bridge34.IsChecked = false; bridge34.IsEnabled = false;
                    break;

            }
            // Only when QuanJu.TestFalge is set are the cleared bridge states written back into
            // ch_out1 and ch_out3.
            if (QuanJu.TestFalge)
            {
                quan.ch_out1.bridgeOut = bridge12.IsChecked.Value;
                quan.ch_out3.bridgeOut = bridge34.IsChecked.Value;
            }
            // Assigning IsChecked directly replaces an earlier one-way binding, so both bridge
            // boxes are re-bound afterwards.
            set_Bridge(bridge12);
            set_Bridge(bridge34);
        }
        /// <summary>
        /// num is the zero-based channel. Limiter IsEnabled is bound to myRankS.out_limiter, and
        /// the pair's bridge box is bound to myRankS.out_bridge only when the partner channel's RB1
        /// is checked.
        /// </summary>
        private void Binding_IsEnabled1(int num)
        {
            Binding bd8 = new Binding("myRankS.out_limiter");
            bd8.Source = quan;
            bd8.Mode = BindingMode.OneWay;
            bd8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            Binding bd9 = new Binding("myRankS.out_bridge");
            bd9.Source = quan;
            bd9.Mode = BindingMode.OneWay;
            bd9.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            switch (num)
            {
                case 0:
                    out1_limiter.SetBinding(MyControls1.DelayControl.IsEnabledProperty, bd8);
                    if (cpcr2_RB1.IsChecked.Value) bridge12.SetBinding(CheckBox.IsEnabledProperty, bd9);
                    break;
                case 1:
                    out2_limiter.SetBinding(MyControls1.DelayControl.IsEnabledProperty, bd8);
                    if (cpcr1_RB1.IsChecked.Value) bridge12.SetBinding(CheckBox.IsEnabledProperty, bd9);
                    break;
                case 2:
                    out3_limiter.SetBinding(MyControls1.DelayControl.IsEnabledProperty, bd8);
                    if (cpcr4_RB1.IsChecked.Value) bridge34.SetBinding(CheckBox.IsEnabledProperty, bd9);
                    break;
                case 3:
                    out4_limiter.SetBinding(MyControls1.DelayControl.IsEnabledProperty, bd8);
                    if (cpcr3_RB1.IsChecked.Value) bridge34.SetBinding(CheckBox.IsEnabledProperty, bd9);
                    break;
            }
        }
        /// <summary>
        /// 获取窗口大小
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Stores the size that UserControl_MouseLeave tests against.
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        /// <summary>
        /// 声道设置
        /// </summary>
        private void bridge_Click(object sender, RoutedEventArgs e)
        {
            // By the time Click fires, WPF has already toggled the box. The new state picks the
            // prompt, the toggle is undone, and it is redone only on confirmation. For example,
            // clicking an unchecked box shows tip_switch_Bridge and reverts it to false; if
            // confirmed, it becomes true and bridgeOut becomes true.
            CheckBox winter = sender as CheckBox;
            // Prompt texts are read from the first merged resource dictionary and cast to string.
            ResourceDictionary app = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string str="";
            if (winter.IsChecked == true)
            {
                str = (string)app["tip_switch_Bridge"];
            }
            else 
            {
                str = (string)app["tip_switch_Stereo"];
            }
            winter.IsChecked = !winter.IsChecked;
            bool ss= MainWindow.Show_isokWindow(str);
            if (ss)
            {
                winter.IsChecked= !winter.IsChecked;
                switch (winter.Name)
                {
                    case "bridge12":
                        quan.ch_out1.bridgeOut = winter.IsChecked.Value;

                        break;
                    case "bridge34":
                        quan.ch_out3.bridgeOut = winter.IsChecked.Value;
                        break;
                }
            }
            // Re-binding runs whether or not the change was confirmed, so the box ends up
            // mirroring the model flag.
            set_Bridge(winter);
        }
        /// <summary>
        /// 根据规则 重新设置 声道 的显示和数据
        /// </summary>
        public void set_Bridge(CheckBox ck)
        {
            Binding bd1 = null;
            // Names other than bridge12 or bridge34 leave bd1 null, and nothing is bound.
            switch (ck.Name)
            {
                case "bridge12":
                    bd1 = new Binding("ch_out1.bridgeOut");
                    bd1.Source = quan;
                    break;
                case "bridge34":
                    bd1 = new Binding("ch_out3.bridgeOut");
                    bd1.Source = quan;
                    break;
            }
            if (bd1 != null)
            {
                bd1.Mode = BindingMode.OneWay;
                bd1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ck.SetBinding(CheckBox.IsCheckedProperty, bd1);
            }
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            // Closes every pop-up.
            ClosePup();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // Closes pop-ups, then shows message type 1 with the OEQ_cpcr_tip text from the first
            // merged dictionary.
            ResourceDictionary app = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1, (string)app[ "OEQ_cpcr_tip"]);
        }
    }
}
