/*
 * A WPF user control for a four-channel input module. Each channel's signal-type source, delay
 * control and output-name button is bound to one shared QuanJu instance. Buttons open the
 * per-channel input window, a matrix window, a channel-copy window or a single linking window. The
 * eight volume and delay toggles are unchecked whenever the user clicks elsewhere, leaves near an
 * edge, resizes, presses Enter in a delay box or unloads. Loaded must run first: it reads the
 * channel count, creates the bindings and then hides channels 3 and 4 for a two-channel setup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace 上位机控制程序1.FlowChart.IXRATRA
{
    /// <summary>
    /// 4-4-1输入模块
    /// </summary>
    public partial class Ixratra44Input : UserControl
    {
        /// <summary>
        /// Serves as both the DataContext and the explicit binding Source, so every binding in this
        /// control reads and writes this one instance. inputWindow and This_TONGDAO are reached
        /// through the type name instead.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// This window is never shown, so it is not loaded, and the first linking click replaces it
        /// with a fresh one.
        /// </summary>
        private 上位机控制程序1.MyWindows.LinkWindows link = new 上位机控制程序1.MyWindows.LinkWindows();
        /// <summary>
        /// Keeps 4 only until Loaded overwrites it from quan.Basic.InputTDNum.
        /// </summary>
        int TNums = 4;
        public Ixratra44Input()
        {
            InitializeComponent();
            //绑定全局变量
            this.DataContext = quan;
        }

        #region Button Click
        //关闭所有弹出窗口
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        //打开输入信号设置窗口
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            // Toggles are reset before a modal dialog opens, because ShowDialog blocks until the
            // dialog closes.
            ClosePup();
            Button btn = sender as Button;
            switch (btn.Name)
            {
                case "input1_EQ":
                    // The tab index and This_TONGDAO get the same zero-based channel number before
                    // setTongdao and ShowDialog run. For example, input3_EQ selects tab 2 and
                    // channel 2.
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input2_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input3_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input4_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "Matrix":
                    // A new matrix window is built on each click and shown modally once an owner
                    // is set.
                    MyWindows.Matrix_Window mtw = new MyWindows.Matrix_Window();
                    MainWindow.setOwner(mtw);
                    mtw.ShowDialog();
                    break;
            }
        }
        #endregion
        #region 设定模块显示通道数量
        /// <summary>
        /// 显示通道数量
        /// </summary>
        public void TongDaoShow()
        {
            // Only a count of 2 changes anything, by collapsing the third and fourth rows. Any
            // other value, including 4, leaves visibility as it is, so rows collapsed earlier are
            // not shown again here.
            switch (TNums)
            {
                case 2:
                    Sp1TD3.Visibility = Visibility.Collapsed;
                    Sp1TD4.Visibility = Visibility.Collapsed;
                    Sp2TD3.Visibility = Visibility.Collapsed;
                    Sp2TD4.Visibility = Visibility.Collapsed;
                    break;
            }
        }
        #endregion
        
        #region 延时文本框回车
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // The key is matched by its name string, so only a key whose name prints as "Return"
            // resets the toggles.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        #endregion

        #region 控制弹出窗口位置
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point pPoint = e.GetPosition(this);
            // Toggles are reset only when the pointer exits within 10 px of the left edge, 40 px
            // of the top, or 20 px of the right or bottom. With AW=300, leaving at X=285 resets
            // them (285 ≥ 280), while X=150, Y=100 keeps them. Before the first SizeChanged, AW
            // and AH are 0, so X ≥ -20 holds for any point inside the control and the toggles are
            // always reset.
            if (pPoint.X < 10 || pPoint.X >= AW - 20 || pPoint.Y < 40 || pPoint.Y >= AH - 20)
            {
                ClosePup();
            }
        }
        #endregion

        #region Load/Unload/SizeChange事件
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The channel count must be read before TongDaoShow runs, because that method decides
            // visibility from TNums.
            TNums = quan.Basic.InputTDNum;
            BindingSource();
            //输入选择通道变化时
            SMxing.TD_Input = TNums;
            SMxing.TD_Output = TNums;
            TongDaoShow();
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // Only a link window that is currently loaded is closed.
            if (link.IsLoaded)
            {
                link.Close();
            }
        }
        /// <summary>
        /// Cached by SizeChanged so that MouseLeave can test the pointer against the current edges.
        /// </summary>
        double AH = 0, AW = 0;
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ClosePup();
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }
        #endregion

        #region 打开连线面板
        private void linking_Click(object sender, RoutedEventArgs e)
        {
            // A link window that was closed is no longer loaded, so a new one is created.
            // Otherwise the open window is brought forward, which keeps this control to at most
            // one link window.
            if (link.IsLoaded == false)
            {
                link = new MyWindows.LinkWindows();
                link.Show();
            }
            else
            {
                link.Activate();
            }
        }
        #endregion


        #region 通道复制按钮
        private void ch_copy_Click(object sender, RoutedEventArgs e)
        {
            // A new copy window is built for each click and blocks until closed.
            上位机控制程序1.MyWindows.CH_CopyWindow copy = new MyWindows.CH_CopyWindow();
            copy.ShowDialog();
        }
        #endregion


        // 绑定输入输出通道信号
        public void BindingSource()
        {
            // With TwoWay, PropertyChanged and Delay 50, the source ch1.SignalType is updated 50
            // ms after the last change in the control instead of on every change.
            Binding bind3 = new Binding("ch1.SignalType");
            bind3.Source = quan;
            bind3.Mode = BindingMode.TwoWay;
            bind3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind3.Delay = 50;
            //绑定
            source1.SetBinding(MyControls.Sound_Source1.SignalTypeProperty, bind3);

            Binding bind1 = new Binding("ch2.SignalType");
            bind1.Source = quan;
            bind1.Mode = BindingMode.TwoWay;
            bind1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind1.Delay = 50;
            //绑定
            source2.SetBinding(MyControls.Sound_Source1.SignalTypeProperty, bind1);

            Binding bind4 = new Binding("ch3.SignalType");
            bind4.Source = quan;
            bind4.Mode = BindingMode.TwoWay;
            bind4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind4.Delay = 50;
            //绑定
            source3.SetBinding(MyControls.Sound_Source1.SignalTypeProperty, bind4);

            Binding bind5 = new Binding("ch4.SignalType");
            bind5.Source = quan;
            bind5.Mode = BindingMode.TwoWay;
            bind5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind5.Delay = 50;
            //绑定
            source4.SetBinding(MyControls.Sound_Source1.SignalTypeProperty, bind5);


            // OneWay, so the button text follows outNames.Name1 but editing the button never
            // writes back.
            Binding bind1out1 = new Binding("outNames.Name1");
            bind1out1.Source = quan;
            bind1out1.Mode = BindingMode.OneWay;
            //绑定
            bt_out1.SetBinding(Button.ContentProperty, bind1out1);

            Binding bind2out1 = new Binding("outNames.Name2");
            bind2out1.Source = quan;
            bind2out1.Mode = BindingMode.OneWay;
            //绑定
            bt_out2.SetBinding(Button.ContentProperty, bind2out1);

            Binding bind3out1 = new Binding("outNames.Name3");
            bind3out1.Source = quan;
            bind3out1.Mode = BindingMode.OneWay;
            //绑定
            bt_out3.SetBinding(Button.ContentProperty, bind3out1);

            Binding bind4out1 = new Binding("outNames.Name4");
            bind4out1.Source = quan;
            bind4out1.Mode = BindingMode.OneWay;
            //绑定
            bt_out4.SetBinding(Button.ContentProperty, bind4out1);


            // Same pattern as the signal types: each delay control writes its chN.DelayInput back
            // through a 50 ms delayed two-way binding.
            Binding bind0 = new Binding("ch1.DelayInput");
            bind0.Source = quan;
            bind0.Mode = BindingMode.TwoWay;
            bind0.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind0.Delay = 50;
            //绑定
            in1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bind0);

            Binding bind01 = new Binding("ch2.DelayInput");
            bind01.Source = quan;
            bind01.Mode = BindingMode.TwoWay;
            bind01.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind01.Delay = 50;
            //绑定
            in2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bind01);


            Binding bind04 = new Binding("ch3.DelayInput");
            bind04.Source = quan;
            bind04.Mode = BindingMode.TwoWay;
            bind04.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind04.Delay = 50;
            //绑定
            in3_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bind04);


            Binding bind05 = new Binding("ch4.DelayInput");
            bind05.Source = quan;
            bind05.Mode = BindingMode.TwoWay;
            bind05.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind05.Delay = 50;
            //绑定
            in4_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bind05);

            // The enable bindings are set last, after every value binding is in place.
            BindingSource_IsEnabled();
        }

        //根据矩阵开关状态激活输入通道
        void BindingSource_IsEnabled()
        {
            // One Binding object drives all four sources, so myRankS.input_source enables or
            // disables every input channel together.
            Binding bind1 = new Binding("myRankS.input_source");
            bind1.Source = quan;
            bind1.Mode = BindingMode.OneWay;
            bind1.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;

            //绑定
            source1.SetBinding(UIElement.IsEnabledProperty, bind1);
            source2.SetBinding(UIElement.IsEnabledProperty, bind1);
            source3.SetBinding(UIElement.IsEnabledProperty, bind1);
            source4.SetBinding(UIElement.IsEnabledProperty, bind1);
        }
        //点空白处时，弹窗关闭
        void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            // The new checked state is saved because ClosePup unchecks every toggle, including the
            // one just clicked. Restoring it afterwards leaves only the clicked toggle in its new
            // state.
            bool setck = (bool)ck.IsChecked;
            //弹窗关闭
            ClosePup();
            ck.IsChecked = setck;
        }
        #region 滑动条
        #region 鼠标滚轮
        //鼠标滚轮
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double step = 1;//默认增量

            // The step is 0.1 above -20 and 1 at or below -20. Delta/120 counts wheel notches: one
            // notch up from -10 gives -9.9, and one notch down from -25 gives -26.
            if (slider.Value > -20)//0.1增量判断条件值
            {
                step = 0.1;
            }
            else
            {
                step = 1;
            }
            double value = slider.Value + (double)e.Delta / 120 * step;
            // The result is clamped to the slider's range, so scrolling past either end stops at
            // Minimum or Maximum.
            if (value < slider.Minimum)
            {
                value = slider.Minimum;
            }
            if (value > slider.Maximum)
            {
                value = slider.Maximum;
            }
            slider.Value = value;
        }

        //数值变化时
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // The tick spacing follows the same -20 threshold the wheel handler uses.
            if (slider.Value > -20)//0.1增量判断条件值
            {
                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1;
                slider.TickFrequency = 1;
            }
            // Multiplying the absolute value by 100 and taking mod 10 exposes the second decimal
            // digit. For -3.25 this gives 325 % 10 = 5, so the value is rounded to one decimal,
            // giving -3.2 with the default to-even rounding. Assigning the rounded value can raise
            // this handler again, but rounding an already rounded value leaves it unchanged.
            double value = slider.Value;
            value = Math.Abs(value);
            value = (value * 100) % 10;
            if (value > 0)
            {
                slider.Value = Math.Round(slider.Value, 1);
            }
        }
        #endregion
        #endregion
        //关闭弹出窗口
        public void ClosePup()
        {
            // All eight volume and delay toggles are unchecked whether or not they were checked.
            this.input1_vol.IsChecked = false;
            this.input2_vol.IsChecked = false;
            this.input3_vol.IsChecked = false;
            this.input4_vol.IsChecked = false;
            this.input1_delay.IsChecked = false;
            this.input2_delay.IsChecked = false;
            this.input3_delay.IsChecked = false;
            this.input4_delay.IsChecked = false;
        }
    }
}
