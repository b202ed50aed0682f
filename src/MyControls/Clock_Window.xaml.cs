/*
 * Runs a one-shot timer that, once armed, fires either after a countdown or when the wall clock
 * reaches a chosen time, and then carries out the actions picked by the OFF, Mute and Exit check
 * boxes. The user sets two-digit values by turning the mouse wheel over button faces. Button_Click
 * turns the chosen fields into a second count in sum and arms the timer through SetClockState.
 * getTime is then called repeatedly to count down or compare the clock. When the target is
 * reached, getTime raises ClockState, calls sendEvent and clears both flags, so the actions run
 * once; any wheel change or the cancel button disarms the timer first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using 上位机控制程序1.Variable_Receive;

namespace  上位机控制程序1.MyControls
{
    /// <summary>
    /// Clock_Window.xaml 的交互逻辑
    /// </summary>
    public partial class Clock_Window : Window
    {
        /// <summary>
        /// Backs ClockState, the fired flag. getTime sets it when the countdown reaches zero or the
        /// clock matches, and resets it to false in the same call after acting, so it is true only
        /// inside that call.
        /// </summary>
        public static readonly DependencyProperty ClockStateProperty = DependencyProperty.Register(
            "ClockState", typeof (bool), typeof (Clock_Window), new PropertyMetadata(default(bool)));

        /// <summary>
        /// Backs SetClockState, the armed flag. Button_Click sets it when the entered time is above
        /// zero, and getTime does nothing while it is false. The wheel handlers, Button_Click_1 and
        /// a fired timer all clear it.
        /// </summary>
        public static readonly DependencyProperty SetClockStateProperty = DependencyProperty.Register(
            "SetClockState", typeof (bool), typeof (Clock_Window), new PropertyMetadata(default(bool)));
        public DispatcherTimer Timer;
        /// <summary>
        /// Remaining seconds for countdown mode. Button_Click fills it from the entered hours,
        /// minutes and seconds, and getTime lowers it by one on each armed call.
        /// </summary>
        private int sum=0;
        /// <summary>
        /// sendEvent writes the run and mute flags into this QuanJu instance.
        /// </summary>
        private QuanJu quan = new QuanJu();

        public Clock_Window()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen; //窗体居中对齐
        }

        public bool ClockState
        {
            get { return (bool) GetValue(ClockStateProperty); }
            set { SetValue(ClockStateProperty, value); }
        }

        public bool SetClockState
        {
            get { return (bool) GetValue(SetClockStateProperty); }
            set { SetValue(SetClockStateProperty, value); }
        }
        /// <summary>
        /// 鼠标左键拖动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();//使用鼠标移动窗口
        }
        /// <summary>
        /// 定时界面关闭时清除定时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Timer = new DispatcherTimer();
            Timer.Stop();
        }
        /// <summary>
        /// 关机，静音，退出操作
        /// </summary>
        private void sendEvent()
        {
            VRS vrs = new VRS();
            // Each check box is tested on its own, so any combination of the three actions can
            // run. IsChecked is a nullable bool, hence the comparison with true.
            if (OFF.IsChecked==true)
            {
                quan.Basic.RunState = true;
            }
            if (Mute.IsChecked==true)
            {
                quan.CH1To2.muteInput = true;
                quan.CH1To3.muteInput = true;
            }
            // Exit is handled last because mainClose ends the process, and nothing after it would
            // run.
            if (Exit.IsChecked==true)
            {
                mainClose();
            }
        }

        /// <summary>
        /// 关闭主界面，存储当前设置的主题颜色
        /// </summary>
        public void mainClose()
        {
            Configs configs = new Configs();
            Clipboard clipboard = new Clipboard();
            // The brush text is in #AARRGGBB form. A black foreground is stored as the White
            // theme, and any other colour as Balck.
            if (tipClose.Foreground.ToString() == "#FF000000")//当当前颜色为白色时
            {
                configs.UpdateConfig("Theme", "White");
            }
            else
            {
                configs.UpdateConfig("Theme", "Balck");
            }
            // The caption decides the saved language: the Chinese caption stores Chinese, and any
            // other caption stores English.
            if (tipClose.Content.ToString()=="定时")
            {
                configs.UpdateConfig("Language", "Chinese");
            }
            else
            {
                configs.UpdateConfig("Language", "English");
            }
            // Environment.Exit ends the process at once with exit code 0, after both settings have
            // been written.
            Environment.Exit(0);
        }
        /// <summary>
        /// 判断是否到了定时时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void getTime(object sender, EventArgs e)
        {
            // While the timer is disarmed, calls leave the display, sum and both flags unchanged.
            if (SetClockState)
            {
                if (R_Countdown.IsChecked==true)
                {
                    // Each call counts one second, so the display follows real time only when
                    // getTime runs once per second.
                    sum = sum - 1;
                    // Splits the remaining seconds into parts. For example, sum 3724 gives h 1, m
                    // 62 % 60 = 2 and s 4, shown as 01, 02, 04.
                    int h = sum / 60 / 60;
                    int m = (sum / 60) % 60;
                    int s = sum % 60;
                    // Values under 10 get a leading zero, so the labels keep two digits and stay
                    // parseable by Button_Click.
                    TbH.Content = (h<10) ? ("0" + h) : (h+"");
                    TbM.Content = (m<10) ? ("0" + m) : (m+"");
                    TbS.Content = (s<10) ? ("0" + s) : (s+"");
                    if (sum==0)
                    {
                        ClockState = true;
                    }
                }
                else
                {
                    // In clock mode the target comes from the TbH1, TbM1 and TbS1 labels as
                    // two-digit strings. These match the zero-padded HH, mm and ss formats of
                    // DateTime.Now, so plain string equality is enough.
                    string time_h = TbH1.Content.ToString();
                    string time_m = TbM1.Content.ToString();
                    string time_s = TbS1.Content.ToString();
                    // Hour, minute and second must all match in the same call, so a call has to
                    // fall within the target second for the timer to fire.
                    if (time_h == DateTime.Now.ToString("HH")) //如果和当前小时相同
                    {
                        if (time_m == DateTime.Now.ToString("mm"))
                        {
                            if (time_s==DateTime.Now.ToString("ss"))
                            {
                                ClockState = true;
                            }
                        }
                    }
                }
                // ClockState is checked after either branch, so both modes share one firing path.
                if (ClockState == true)
                {
                    sendEvent();
                    // Clearing both flags after sendEvent makes the timer one-shot; it must be
                    // armed again through Button_Click.
                    SetClockState = false;
                    ClockState = false;
                }
            }
            
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Prefilling the clock target with the current time gives the labels valid two-digit
            // numbers for the wheel handlers and Button_Click to parse.
            TbH1.Content = DateTime.Now.ToString("HH");
            TbM1.Content = DateTime.Now.ToString("mm");
            TbS1.Content = DateTime.Now.ToString("ss");
        }

        /// <summary>
        /// 监控文本框秒变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TbS_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Button temp_B = sender as Button;
            int temp_Text = Int32.Parse(temp_B.Content.ToString());
            // A standard wheel notch reports a Delta of 120, so each notch moves the value by one,
            // up for forward and down for backward. Integer division turns a Delta under 120 into
            // no change.
            temp_Text = temp_Text + e.Delta / 120;
            // Wraps the 0 to 59 range: below zero jumps to 59 and above 59 jumps to 0. For
            // example, 58 plus two notches (Delta 240) gives 60, which shows as 00.
            temp_Text = (temp_Text < 0) ? 59 : temp_Text;
            temp_Text = (temp_Text > 59) ? 0 : temp_Text;
            temp_B.Content = (temp_Text < 10) ? ("0" + temp_Text) : (temp_Text+"");
            // Any change disarms the timer, so a new value takes effect only after confirming with
            // Button_Click.
            SetClockState = false;
        }
        /// <summary>
        /// 监控文本框小时变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TbH1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Button temp_B = sender as Button;
            int temp_Text = Int32.Parse(temp_B.Content.ToString());
            temp_Text = temp_Text + e.Delta / 120;
            // Same wheel logic as TbS_MouseWheel, but the clock-mode hour wraps within 0 to 23.
            temp_Text = (temp_Text < 0) ? 23 : temp_Text;
            temp_Text = (temp_Text > 23) ? 0 : temp_Text;
            temp_B.Content = (temp_Text < 10) ? ("0" + temp_Text) : (temp_Text+"");
            SetClockState = false;
        }

        private void TbH_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Button temp_B = sender as Button;
            int temp_Text = Int32.Parse(temp_B.Content.ToString());
            temp_Text = temp_Text + e.Delta / 120;
            // Countdown hours wrap within 0 to 99, the most two digits can show; 99:59:59 gives a
            // sum of 359999 seconds.
            temp_Text = (temp_Text < 0) ? 99 : temp_Text;
            temp_Text = (temp_Text > 99) ? 0 : temp_Text;
            temp_B.Content =(temp_Text < 10) ? ("0" + temp_Text) : (temp_Text+"");
            SetClockState = false;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            int h, m, s; 
            // The mode radio button decides whether the countdown fields or the clock-target
            // fields are read.
            if (R_Countdown.IsChecked == true)
            {
                h = Int32.Parse(TbH.Content.ToString());
                m = Int32.Parse(TbM.Content.ToString());
                s = Int32.Parse(TbS.Content.ToString());
            }
            else
            {
                h = Int32.Parse(TbH1.Content.ToString());
                m = Int32.Parse(TbM1.Content.ToString());
                s = Int32.Parse(TbS1.Content.ToString());
            }

            // Converts to total seconds; for example, 01:30:00 gives 5400. In countdown mode this
            // is the value getTime counts down from.
            sum=h*(60*60)+m*60+s;
            // A total of zero arms nothing, so 00:00:00 in either mode leaves the timer disarmed.
            if (sum>0)
            {
                SetClockState = true;
            }
            
            // Hide keeps the window object alive, so sum, the flags and the entered values survive
            // while it is out of sight.
            Hide();//点击确认定时器默认隐藏
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Disarms the timer without touching the entered values or sum.
            SetClockState = false;
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Only hides the window, so an armed timer stays armed.
            Hide();
        }
    }
}
