/*
 * Code-behind for the input stage of a one-in, three-out flow chart. Its buttons open the shared
 * input EQ window or a DEQ window for input 1. Two check boxes, delay and gain, act as popups: at
 * most one stays open, and they close on Enter, on clicks, on unload, or when the pointer leaves
 * near an edge. On load, the delay control is bound to ch1.DelayInput, and each control's enabled
 * state is bound to a myRankS flag. All of these bindings use the same QuanJu instance that serves
 * as the DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;

namespace 上位机控制程序1.FlowChart.APF
{
    /// <summary>
    /// BetaThree13_in.xaml 的交互逻辑
    /// 流程e（1进3出）的输入部分
    /// </summary>
    public partial class BetaThree13_in : UserControl
    {
        /// <summary>
        /// Actual height and width, refreshed on every size change and used by the edge test in
        /// UserControl_MouseLeave.
        /// </summary>
        double AH;
        double AW;

        QuanJu quan = new QuanJu();
        public BetaThree13_in()
        {
            InitializeComponent();
            this.DataContext = quan; //将父窗口与QuanJu绑定
        }

        //当有弹窗打开时，重置为关闭。
        public void ClosePup()
        {
            in1_delay.IsChecked = false;
            in1_Gain.IsChecked = false;
        }

        //架构按钮按钮函数
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();//按钮点击有弹窗打开时，重置为关闭。

            Button Buttons_s = sender as Button;
            switch (Buttons_s.Name)
            {
                case "in1_EQ":
                    // Prepares the shared input window for input 1 before showing it modally:
                    // title resource, first tab, reloaded channel control, and channel index 0
                    // passed through QuanJu.This_TONGDAO to setTongdao.
                    QuanJu.inputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "input1");
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.inputWindow.input_tongdao1.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "in1_DEQ":
                    CH_DEQWindow deq = new CH_DEQWindow();
                    deq.TD = 1;
                    deq.ShowDialog();
                    break;
                default: break;
            }
        }

        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sl = sender as Slider;
            // The wheel step is 0.1 above -20 and 1 at or below it.
            double slValue = 1;
            if (sl.Value > -20)
            {
                slValue = 0.1;
            }
            else
            {
                slValue = 1;
            }

            // e.Delta / 120 is integer division, so one notch of 120 moves one step (from -10, one
            // notch up gives -9.9) and a delta under 120 moves nothing.
            double c = sl.Value + (e.Delta / 120) * slValue;

            // Clamped to the slider's range, so a notch past either end stops at the limit.
            if (c < sl.Minimum)
                c = sl.Minimum;
            if (c > sl.Maximum)
                c = sl.Maximum;

            sl.Value = c;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sl = sender as Slider;

            // Tick spacing follows the same -20 threshold as the wheel step.
            if (sl.Value > -20)
            {
                sl.TickFrequency = 0.1;
            }
            else
            {
                sl.TickFrequency = 1;
            }

            // Detects a second decimal place: -3.17 gives 317 % 10 = 7, so the value is rounded to
            // -3.2. A value already at one decimal may pass the test through floating error, but
            // it rounds to itself.
            double value = sl.Value;
            value = Math.Abs(value);
            value = (value * 100) % 10;
            if (value > 0)
            {
                sl.Value = Math.Round(sl.Value, 1);
            }
        }

        //关闭 有关弹窗
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter is recognised by comparing the key's name.
            if (e.Key.ToString() == "Return")//回车
            {
                ClosePup();
            }
        }

        //绑定数据
        void Bindings()
        {
            // Two-way binding with a 50 ms delay, so the source is updated only after the
            // control's value has stayed unchanged for 50 ms.
            Binding bind = new Binding("ch1.DelayInput");
            bind.Source = quan;
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Delay = 50;
            in1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bind);
        }
        //控制显示与否
        void Binding_IsEnabled()
        {
            // Every binding here is one-way from myRankS, so the rank settings enable or disable
            // the controls and the controls never write back.
            Binding bind1 = new Binding("myRankS.input_EQ");
            bind1.Source = quan;
            bind1.Mode = BindingMode.OneWay;
            bind1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            in1_EQ.SetBinding(Button.IsEnabledProperty, bind1);

            Binding bind2 = new Binding("myRankS.input_DEQ");
            bind2.Source = quan;
            bind2.Mode = BindingMode.OneWay;
            bind2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            in1_DEQ.SetBinding(Button.IsEnabledProperty, bind2);

            Binding bind3 = new Binding("myRankS.input_Vol");
            bind3.Source = quan;
            bind3.Mode = BindingMode.OneWay;
            bind3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            in1_Gain.SetBinding(UIElement.IsEnabledProperty, bind3);

            Binding bind4 = new Binding("myRankS.input_Delay");
            bind4.Source = quan;
            bind4.Mode = BindingMode.OneWay;
            bind4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            in1_delay.SetBinding(UIElement.IsEnabledProperty, bind4);

            Binding bind5 = new Binding("myRankS.input_Mute");
            bind5.Source = quan;
            bind5.Mode = BindingMode.OneWay;
            bind5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            in1_mute.SetBinding(UIElement.IsEnabledProperty, bind5);
        }

        //窗口鼠标按下时，有弹窗打开时，关闭
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }
        //鼠标离开时，有弹窗打开时，关闭
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point point = e.GetPosition(this);
            // Closes popups only when the pointer leaves within 10 px of the left, 20 px of the
            // right or bottom, or through the top 40 px. For example, with a width of 300, any X
            // of 280 or more counts.
            if (point.X < 10 || point.X >= AW - 20 || point.Y < 40 || point.Y >= AH - 20)
            {
                ClosePup();
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings are created each time the control loads; SetBinding replaces any earlier
            // binding on the same property.
            Bindings();
            Binding_IsEnabled();
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        //有弹窗时
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // Keeps the clicked box's new state, closes all popups, then restores that state, so
            // at most one popup check box stays checked.
            CheckBox CPC = sender as CheckBox;
            bool ishasCP = CPC.IsChecked.Value;//保存值
            ClosePup();//点击另一个check前，先关闭。
            CPC.IsChecked = ishasCP;//恢复值
        }

        //大小更改时,获取窗口大小
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
    }
}
