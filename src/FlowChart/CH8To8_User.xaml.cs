/*
 * Hosts an eight-channel input panel whose per-channel delay, gain and volume popups are
 * checkboxes, and which opens EQ, DEQ, limiter and linking windows from its buttons. A single
 * QuanJu instance serves as DataContext and as the source of the delay bindings, which are built
 * on Loaded. Almost every handler first calls ClosePup so that at most one popup stays open;
 * CheckBox_Click then re-checks the clicked box. Wheel and value-change handlers keep gain and
 * volume sliders within their range and step, and Unloaded closes any linking window this control
 * opened.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// CH8To8_User.xaml 的交互逻辑
    /// </summary>
    public partial class CH8To8_User : UserControl
    {
        public CH8To8_User()
        {
            InitializeComponent();
            // Field initializers run before the constructor body, so quan already exists here; the
            // XAML bindings that rely on DataContext and the explicit bindings in Bindings share
            // this one object.
            this.DataContext = quan;
        }

        /// <summary>
        /// This initial instance is never shown, so IsLoaded stays false until linking_Click
        /// replaces it with a new window and shows that one.
        /// </summary>
        LinkWindows link = new LinkWindows(); //音频选路界面
        QuanJu quan = new QuanJu(); //全局类

        /// <summary>
        /// 绑定
        /// </summary>
        private void Bindings()
        {
            // Each binding is two-way and updates on PropertyChanged, so every change in a
            // NumericBox is written to chN.DelayInput at once, not only when focus leaves.
            // Bindings runs on every Loaded; SetBinding replaces any earlier binding on the same
            // property, so reloading does not stack bindings.
            Binding b1 = new Binding("ch1.DelayInput"); b1.Source = quan; b1.Mode = BindingMode.TwoWay; b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.input1_delay_num.SetBinding(NumericBox.numberProperty, b1);

            Binding b2 = new Binding("ch2.DelayInput"); b2.Source = quan; b2.Mode = BindingMode.TwoWay; b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.input2_delay_num.SetBinding(NumericBox.numberProperty, b2);

            Binding b3 = new Binding("ch3.DelayInput"); b3.Source = quan; b3.Mode = BindingMode.TwoWay; b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.input3_delay_num.SetBinding(NumericBox.numberProperty, b3);

            Binding b4 = new Binding("ch4.DelayInput"); b4.Source = quan; b4.Mode = BindingMode.TwoWay; b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.input4_delay_num.SetBinding(NumericBox.numberProperty, b4);

            Binding b5 = new Binding("ch5.DelayInput"); b5.Source = quan; b5.Mode = BindingMode.TwoWay; b5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.input5_delay_num.SetBinding(NumericBox.numberProperty, b5);

            Binding b6 = new Binding("ch6.DelayInput"); b6.Source = quan; b6.Mode = BindingMode.TwoWay; b6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.input6_delay_num.SetBinding(NumericBox.numberProperty, b6);

            Binding b7 = new Binding("ch7.DelayInput"); b7.Source = quan; b7.Mode = BindingMode.TwoWay; b7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.input7_delay_num.SetBinding(NumericBox.numberProperty, b7);
            
            Binding b8 = new Binding("ch8.DelayInput"); b8.Source = quan; b8.Mode = BindingMode.TwoWay; b8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.input8_delay_num.SetBinding(NumericBox.numberProperty, b8);

        }
        /// <summary>
        /// 关闭弹窗
        /// </summary>
        public void ClosePup()
        {
            // Unchecks the main toggle of all eight channels and its delay, gain and volume
            // popups; popup visibility is driven by these IsChecked values, so clearing them hides
            // every popup.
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
            
            input5.IsChecked = false;
            input5_delay.IsChecked = false;
            input5_gain.IsChecked = false;
            input5_vol.IsChecked = false;
            
            input6.IsChecked = false;
            input6_delay.IsChecked = false;
            input6_gain.IsChecked = false;
            input6_vol.IsChecked = false;
            
            input7.IsChecked = false;
            input7_delay.IsChecked = false;
            input7_gain.IsChecked = false;
            input7_vol.IsChecked = false;
            
            input8.IsChecked = false;
            input8_delay.IsChecked = false;
            input8_gain.IsChecked = false;
            input8_vol.IsChecked = false;
        
        }

        /// <summary>
        /// 点击弹窗外关闭弹窗
        /// </summary>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();//关闭弹窗
        }

        /// <summary>
        /// 鼠标离开界面关闭弹窗
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
         
            // The position is relative to this control's top-left corner; leaving near any edge,
            // outside the inner rectangle, counts as leaving for blank space, while leaving from
            // inside that rectangle keeps the popups open.
            Point p = e.GetPosition(this);
            if (p.X < 10 || p.X > 1140 || p.Y < 10 || p.Y > 545)//如果鼠标位置在空白处，就关闭弹窗（空白处算法未经过精确计算）
            {
                ClosePup();//关闭弹窗
            }

        }


        /// <summary>
        /// 取消弹窗样式回弹
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The clicked state is read before ClosePup, because ClosePup also unchecks the
            // clicked box; restoring it afterwards leaves only this popup open, e.g. opening
            // input3_gain closes input1_delay yet keeps input3_gain checked.
            CheckBox cb = sender as CheckBox;
            bool boo = cb.IsChecked.Value;
            ClosePup();
            cb.IsChecked = boo;

            // For each channel, a volume at or below -80 forces mute on, while any higher volume
            // leaves the current mute state as it is, so this never unmutes a channel.
            quan.ch1.muteInput = quan.ch1.VolumeInput <= -80 ? true : quan.ch1.muteInput;
            quan.ch2.muteInput = quan.ch2.VolumeInput <= -80 ? true : quan.ch2.muteInput;
            quan.ch3.muteInput = quan.ch3.VolumeInput <= -80 ? true : quan.ch3.muteInput;
            quan.ch4.muteInput = quan.ch4.VolumeInput <= -80 ? true : quan.ch4.muteInput;
            quan.ch5.muteInput = quan.ch5.VolumeInput <= -80 ? true : quan.ch5.muteInput;
            quan.ch6.muteInput = quan.ch6.VolumeInput <= -80 ? true : quan.ch6.muteInput;
            quan.ch7.muteInput = quan.ch7.VolumeInput <= -80 ? true : quan.ch7.muteInput;
            quan.ch8.muteInput = quan.ch8.VolumeInput <= -80 ? true : quan.ch8.muteInput;
            
        }


        /// <summary>
        /// 按钮点击
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The switch runs on the button's x:Name; a name matching no case closes the popups
            // and does nothing else. The limiter and DEQ windows are created fresh on every click,
            // so each dialog starts from a new instance.
            ClosePup();
            Button btn=sender as Button;
            LimiterWindow44 l = new LimiterWindow44();
            CH_DEQWindow deq = new CH_DEQWindow();
            switch (btn.Name)
            {
                case "input1_EQ":
                    // QuanJu.inputWindow is one static window reused for every channel, so its
                    // title, selected tab and channel view have to be reset before each
                    // ShowDialog. The tab index is the channel number minus one, here 0 for
                    // input1.
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input1");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    // The channel view's Loaded handler is invoked directly with null arguments to
                    // refresh its contents, then setTongdao runs before the dialog opens modally.
                    QuanJu.inputWindow.input_tongdao1.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input1_DEQ":
                    // TD carries the channel number, 1 to 8, into the DEQ window.
                    deq.TD = 1;
                    deq.ShowDialog();
                    break;
                case "out1_peak":
                    // The peak and RMS buttons of a channel open the same limiter window with the
                    // same openIndex, so both lead to an identical dialog.
                    l.openIndex =1;
                    l.ShowDialog();
                    break;
                case "out1_RMS":
                    l.openIndex =1;
                    l.ShowDialog();
                    break;
                case "input2_EQ":
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input2");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.inputWindow.input_tongdao2.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input2_DEQ":
                    deq.TD = 2;
                    deq.ShowDialog();
                    break;
                case "out2_peak":
                    l.openIndex =2;
                    l.ShowDialog();
                    break;
                case "out2_RMS":
                    l.openIndex =2;
                    l.ShowDialog();
                    break;
                case "input3_EQ":
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input3");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.inputWindow.input_tongdao3.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input3_DEQ":
                    deq.TD = 3;
                    deq.ShowDialog();
                    break;
                case "out3_peak":
                    l.openIndex =3;
                    l.ShowDialog();
                    break;
                case "out3_RMS":
                    l.openIndex =3;
                    l.ShowDialog();
                    break;
                case "input4_EQ":
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input4");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.inputWindow.input_tongdao4.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input4_DEQ":
                    deq.TD = 4;
                    deq.ShowDialog();
                    break;
                case "out4_peak":
                    l.openIndex =4;
                    l.ShowDialog();
                    break;
                case "out4_RMS":
                    l.openIndex =4;
                    l.ShowDialog();
                    break;
                case "input5_EQ":
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input5");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 4;
                    QuanJu.inputWindow.input_tongdao5.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input5_DEQ":
                    deq.TD = 5;
                    deq.ShowDialog();
                    break;
                case "out5_peak":
                    l.openIndex =5;
                    l.ShowDialog();
                    break;
                case "out5_RMS":
                    l.openIndex =5;
                    l.ShowDialog();
                    break;
                case "input6_EQ":
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input6");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 5;
                    QuanJu.inputWindow.input_tongdao6.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input6_DEQ":
                    deq.TD = 6;
                    deq.ShowDialog();
                    break;
                case "out6_peak":
                    l.openIndex =6;
                    l.ShowDialog();
                    break;
                case "out6_RMS":
                    l.openIndex =6;
                    l.ShowDialog();
                    break;
                case "input7_EQ":
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input7");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 6;
                    QuanJu.inputWindow.input_tongdao7.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input7_DEQ":
                    deq.TD = 7;
                    deq.ShowDialog();
                    break;
                case "out7_peak":
                    l.openIndex =7;
                    l.ShowDialog();
                    break;
                case "out7_RMS":
                    l.openIndex = 7;
                    l.ShowDialog();
                    break;
                case "input8_EQ":
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input8");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 7;
                    QuanJu.inputWindow.input_tongdao8.UserControl_Loaded(null, null);
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input8_DEQ":
                    deq.TD = 8;
                    deq.ShowDialog();
                    break;
                case "out8_peak":
                    l.openIndex =8;
                    l.ShowDialog();
                    break;
                case "out8_RMS":
                    l.openIndex = 8;
                    l.ShowDialog();
                    break;
            }

        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            // Clicking any radio button closes every open popup.
            ClosePup();
        }



        /// <summary>
        /// 增益滚轮
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            // e.Delta and 120 are both int, so the division is integer: a standard notch of +120
            // adds exactly 1, and -240 subtracts 2. The result is clamped to the slider's Minimum
            // and Maximum before it is assigned.
            double value = slider.Value + e.Delta / 120;
            if (value < slider.Minimum) { value = slider.Minimum; }
            if (value > slider.Maximum) { value = slider.Maximum; }
            slider.Value = value;
        }
        /// <summary>
        /// 音量滚轮
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            // Above -20 the wheel moves in steps of 0.1, otherwise in steps of 1. For example, at
            // -10 one notch up gives 1 * 0.1, so -9.9, and at -30 it gives -29.
            double t = 1;
            if (slider.Value > -20)
            {
                t = 0.1;
            }
            else
            {
                t = 1;
            }
            // The integer division happens before the multiplication by t, so the step is always a
            // whole number of notches times t. The value is then clamped to the slider range.
            double value = slider.Value + e.Delta / 120 * t;
            if (value < slider.Minimum) { value = slider.Minimum; }
            if (value > slider.Maximum) { value = slider.Maximum; }
            slider.Value = value;

        }
        /// <summary>
        /// 音量值改变
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // Tick spacing follows the same -20 boundary as the wheel step, 0.1 above it and 1 at
            // or below it, so snapping and the wheel use matching increments.
            if (slider.Value > -20)
            {
                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1;
                slider.TickFrequency = 1;
            }
            // The absolute value times 100, modulo 10, gives the second decimal digit plus any
            // finer remainder; for -12.34 that is about 4, which is more than 0, so the value is
            // rounded to -12.3.
            double temp = slider.Value;
            temp = Math.Abs(temp);
            temp = temp * 100 % 10;
            // The string-length test also catches values whose text is longer than four
            // characters, e.g. "-12.3", which rounding leaves unchanged. Assigning Value raises
            // this handler again only when the value really changes, so it does not loop.
            if (temp > 0 || slider.Value.ToString().Length > 4)
            {
                slider.Value = Math.Round(slider.Value, 1);
            }
        }
        /// <summary>
        /// 监听按键
        /// </summary>
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Key.Return and Key.Enter share one enum value, whose name is "Return", so pressing
            // Enter in a delay box closes the popups.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }


        /// <summary>
        /// 音频选路(Linking)按钮
        /// </summary>
        private void linking_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // A closed WPF window cannot be shown again, so when no linking window is loaded a new
            // one is created and shown without blocking. Otherwise the open window is brought to
            // the front, and only one linking window exists at a time.
            if (!link.IsLoaded)
            {
                link = new LinkWindows();
                link.Show();
            }
            else
            {
                link.Activate();//防止打开多个音频选路窗口
            }
        }

        /// <summary>
        /// UserControl卸载事件
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();//关闭弹窗
            // Only a linking window that is still loaded is closed, so an already closed window is
            // left untouched when this control unloads.
            if (link.IsLoaded) //如果音频选路窗口存在，就关闭
            {
                link.Close();
            }
        }
        /// <summary>
        ///     界面加载开始绑定数据
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The delay bindings are built on Loaded rather than in the constructor, so they are
            // attached each time the control enters the visual tree.
            Bindings();//绑定数值
        }

    }
}
