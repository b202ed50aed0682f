/*
 * Implements a channel strip: a volume slider with an optional typed entry, two level meters
 * animated from V1 and V2, mute flags, and a gain and sensitivity pair derived from the volume.
 * Typed text is filtered as it changes and clamped to the range −80 to Max when the box loses
 * focus. Above −20 the slider and mouse wheel step by 0.1; at or below −20 they step by 1. Fixed
 * gain pins gain to Basic1.MaxGain and SEN to 1, and blocks the volume-to-gain update.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using static 上位机控制程序1.QuanJu;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Taongdao102.xaml 的交互逻辑
    /// </summary>
    public partial class Taongdao102 : UserControl
    {
        #region 父类控件属性
        /// <summary>
        /// Backing field for IsFixedGain; the gain handler reads it to decide whether to skip
        /// recalculation.
        /// </summary>
        private bool isFixedGain;

        public bool IsFixedGain
        {
            set
            {
                // Setting the same value again does nothing. Any real change, on or off, resets
                // gain to Basic1.MaxGain and SEN to 1, which is what the gain formula gives when
                // gain equals MaxGain.
                if (isFixedGain != value)
                {
                    //恢复默认
                    isFixedGain = value;
                    gain = Basic1.MaxGain;

                    SEN = 1;

                }
            }
            get
            {
                return isFixedGain;
            }
        }

        /// <summary>
        /// Max:
        ///     获取或设置可达到的最大音量
        /// </summary>
        //音量调节范围（默认是-80dB-18dB）
        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(double), typeof(Taongdao102),
                new UIPropertyMetadata((double)18));

        /// <summary>
        /// Upper bound for the first level meter, copied into sl_ani1.Maximum in the constructor
        /// and again on load.
        /// </summary>
        public static readonly DependencyProperty MaxV1Property =
            DependencyProperty.Register("MaxV1", typeof(double), typeof(Taongdao102),
                new UIPropertyMetadata((double)64));
        /// <summary>
        /// 效果器输入电平最大值
        /// </summary>
        public static readonly DependencyProperty MaxV2Property =
            DependencyProperty.Register("MaxV2", typeof(double), typeof(Taongdao102),
                new UIPropertyMetadata((double)64));
        /// <summary>
        /// 音量
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(Taongdao102),
                new UIPropertyMetadata((double)0));


        //静音
        public static readonly DependencyProperty isMuteProperty =
            DependencyProperty.Register("isMute", typeof(bool), typeof(Taongdao102),
                new UIPropertyMetadata((bool)false));
        //静音
        public static readonly DependencyProperty isMute1Property =
            DependencyProperty.Register("isMute1", typeof(bool), typeof(Taongdao102),
                new UIPropertyMetadata((bool)false));
        //静音
        public static readonly DependencyProperty isMute2Property =
            DependencyProperty.Register("isMute2", typeof(bool), typeof(Taongdao102),
                new UIPropertyMetadata((bool)false));




        /// <summary>
        /// ani1
        /// </summary>
        public static readonly DependencyProperty V1Property =
            DependencyProperty.Register("V1", typeof(double), typeof(Taongdao102),
                new UIPropertyMetadata((double)(double)0));

        /// <summary>
        /// Second value paired with the first meter; it is only declared and exposed here.
        /// </summary>
        public static readonly DependencyProperty A1Property =
            DependencyProperty.Register("A1", typeof(double), typeof(Taongdao102),
                new UIPropertyMetadata((double)(double)0));

        /// <summary>
        /// ani2
        /// </summary>
        public static readonly DependencyProperty V2Property =
            DependencyProperty.Register("V2", typeof(double), typeof(Taongdao102),
                new UIPropertyMetadata((double)(double)0));

        /// <summary>
        /// Second value paired with the second meter; it is only declared and exposed here.
        /// </summary>
        public static readonly DependencyProperty A2Property =
            DependencyProperty.Register("A2", typeof(double), typeof(Taongdao102),
                new UIPropertyMetadata((double)(double)0));




        /// <summary>
        /// State values for the two channels, stored as plain integers with no logic in this class.
        /// </summary>
        public static readonly DependencyProperty state1Property =
            DependencyProperty.Register("state1", typeof(int), typeof(Taongdao102),
                new UIPropertyMetadata((int)0));
        public static readonly DependencyProperty state2Property =
            DependencyProperty.Register("state2", typeof(int), typeof(Taongdao102),
                new UIPropertyMetadata((int)0));



        /// <summary>
        /// 增益
        /// </summary>
        public static readonly DependencyProperty gainProperty =
            DependencyProperty.Register("gain", typeof(double), typeof(Taongdao102),
                new UIPropertyMetadata((double)0));
        /// <summary>
        /// Sensitivity derived from gain; it is 1 when gain equals Basic1.MaxGain.
        /// </summary>
        public static readonly DependencyProperty SENProperty =
            DependencyProperty.Register("SEN", typeof(double), typeof(Taongdao102),
                new UIPropertyMetadata((double)1));


        /// <summary>
        /// label名字
        /// </summary>
        public static readonly DependencyProperty textProperty =
            DependencyProperty.Register("text", typeof(string), typeof(Taongdao102),
                new UIPropertyMetadata("OutA"));
        /// <summary>
        /// Labels for the two outputs, defaulting to "OutA" and "OutB".
        /// </summary>
        public static readonly DependencyProperty text1Property =
            DependencyProperty.Register("text1", typeof(string), typeof(Taongdao102),
                new UIPropertyMetadata("OutB"));
        /// <summary>
        /// Switches intended for binding in the XAML; this class only stores them.
        /// </summary>
        public static readonly DependencyProperty VolEnabledProperty =
            DependencyProperty.Register("VolEnabled", typeof(bool), typeof(Taongdao102),
                new UIPropertyMetadata(true));
        public static readonly DependencyProperty MuteEnabledProperty =
            DependencyProperty.Register("MuteEnabled", typeof(bool), typeof(Taongdao102),
                new UIPropertyMetadata(true));

        #endregion
        /// <summary>
        /// DataContext is set to the control itself so its XAML binds to these properties.
        /// </summary>
        public Taongdao102()
        {
            InitializeComponent();
            InitializeComponent();
            //设置绑定的数据源为自身,Class
            this.DataContext = this;

            // Property values set on the control in its parent's XAML are applied after the
            // constructor, so these maxima are the defaults of 64 here; UserControl_Loaded copies
            // them again once those values are applied.
            sl_ani1.Maximum = MaxV1;
            sl_ani2.Maximum = MaxV2;
        }

        #region 实现属性
        public double Max
        {
            set { SetValue(MaxProperty, value); }
            get { return (double)GetValue(MaxProperty); }
        }
        public double MaxV1
        {
            set { SetValue(MaxV1Property, value); }
            get { return (double)GetValue(MaxV1Property); }
        }
        public double MaxV2
        {
            set { SetValue(MaxV2Property, value); }
            get { return (double)GetValue(MaxV2Property); }
        }
        public double Value
        {
            set { SetValue(ValueProperty, value); }
            get { return (double)GetValue(ValueProperty); }
        }


        public bool isMute
        {
            set { SetValue(isMuteProperty, value); }
            get { return (bool)GetValue(isMuteProperty); }
        }
        public bool isMute1
        {
            set { SetValue(isMute1Property, value); }
            get { return (bool)GetValue(isMute1Property); }
        }
        public bool isMute2
        {
            set { SetValue(isMute2Property, value); }
            get { return (bool)GetValue(isMute2Property); }
        }

        public double V1
        {
            set { SetValue(V1Property, value); }
            get { return (double)GetValue(V1Property); }
        }
        public double A1
        {
            set { SetValue(A1Property, value); }
            get { return (double)GetValue(A1Property); }
        }
        public double V2
        {
            set { SetValue(V2Property, value); }
            get { return (double)GetValue(V2Property); }
        }
        public double A2
        {
            set { SetValue(A2Property, value); }
            get { return (double)GetValue(A2Property); }
        }



        public int state1
        {
            set { SetValue(state1Property, value); }
            get { return (int)GetValue(state1Property); }
        }
        public int state2
        {
            set { SetValue(state2Property, value); }
            get { return (int)GetValue(state2Property); }
        }
        public double gain
        {
            set { SetValue(gainProperty, value); }
            get { return (double)GetValue(gainProperty); }
        }
        public double SEN
        {
            set { SetValue(SENProperty, value); }
            get { return (double)GetValue(SENProperty); }
        }

        public string text
        {
            set { SetValue(textProperty, value); }
            get { return (string)GetValue(textProperty); }
        }
        public string text1
        {
            set { SetValue(text1Property, value); }
            get { return (string)GetValue(text1Property); }
        }
        public bool VolEnabled
        {
            set { SetValue(VolEnabledProperty, value); }
            get { return (bool)GetValue(VolEnabledProperty); }
        }
        public bool MuteEnabled
        {
            set { SetValue(MuteEnabledProperty, value); }
            get { return (bool)GetValue(MuteEnabledProperty); }
        }
        #endregion

        #region 滑块值改变
        //滑块值改变
        private void slider_value_ValueChanged(object sender,
            RoutedPropertyChangedEventArgs<double> e)
        {
            Slider roadSlider = sender as Slider;
            // Value is written only when the slider is above −20, rounded to one decimal place,
            // for example −12.34 becomes −12.3. At or below −20 only the tick spacing changes.
            if (roadSlider.Value > -20)
            {
                Value = Math.Round(roadSlider.Value, 1);
                roadSlider.TickFrequency = 0.1;
                roadSlider.TickFrequency = 0.1;
            }
            else
            {
                roadSlider.TickFrequency = 1;
                roadSlider.TickFrequency = 1;
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // This only turns mute on, when the slider sits at its minimum; it never clears the
            // flag.
            if (slider_value.Value == slider_value.Minimum)
            {
                isMute = true;
            }

        }
        #endregion

        #region 鼠标滑轮实现滑块移动

        private void Grid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Takes the slider from the event sender, which hides the field of the same name.
            Slider slider_value = sender as Slider;
            double T_vol = 1;
            if (slider_value.Value > -20)
            {
                T_vol = 0.1;
            }
            else
            {
                T_vol = 1;

            }
            // e.Delta / 120 is integer division, so a partial wheel step under 120 moves nothing.
            // Example: at −10 one notch up gives −10 + 1 × 0.1 = −9.9; at −30 two notches down
            // give −30 − 2 × 1 = −32.
            double value = slider_value.Value + e.Delta / 120 * T_vol;
            //值为小于最小值时，使其等于最小值
            if (value < slider_value.Minimum)
            {
                value = slider_value.Minimum;
            }
            if (value > slider_value.Maximum)
            {
                value = slider_value.Maximum;
            }

            slider_value.Value = value;


            // Marking the event handled keeps the wheel from also scrolling a parent.
            e.Handled = true;
        }
        #endregion

        #region 音量电平动画
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            // The box's Name chooses the meter; names other than tx_V1 and tx_V2 start no
            // animation.
            startAnimation(textBox.Name.ToString());
        }

        private void startAnimation(string tag)
        {
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            // A short 0.12 s glide to the new level, held at its end value.
            doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.12d));
            doubleAnimation.FillBehavior = FillBehavior.HoldEnd;

            switch (tag)
            {
                case "tx_V1":
                    doubleAnimation.To = V1;
                    // SnapshotAndReplace starts the new animation from the meter's current
                    // animated value, so rapid readings don't jump.
                    sl_ani1.BeginAnimation(Slider.ValueProperty, doubleAnimation, HandoffBehavior.SnapshotAndReplace);
                    break;
                case "tx_V2":
                    doubleAnimation.To = V2;
                    sl_ani2.BeginAnimation(Slider.ValueProperty, doubleAnimation, HandoffBehavior.SnapshotAndReplace);
                    break;
            }

        }
        #endregion

        #region 独立点动画
        //独立点动画
        private void IDWAnimation1(object s, EventArgs e)
        {
            Random random = new Random();
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            // Lowers the meter to 0 over 2 seconds and holds it there.
            doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(2));
            doubleAnimation.FillBehavior = FillBehavior.HoldEnd;

            doubleAnimation.To = 0;
            sl_ani1.BeginAnimation(Slider.ValueProperty, doubleAnimation);

        }
        private void IDWAnimation2(object s, EventArgs e)
        {
            Random random = new Random();
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(2));
            doubleAnimation.FillBehavior = FillBehavior.HoldEnd;

            doubleAnimation.To = 0;
            sl_ani2.BeginAnimation(Slider.ValueProperty, doubleAnimation);

        }
        #endregion

        #region 增益值改变,射频
        //增益值改变
        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            // With fixed gain, gain and SEN stay at the values set by IsFixedGain.
            if (isFixedGain == true)
            {
                return;
            }

            // Negative volume counts as 0, so gain never goes below Basic1.MinGain.
            double T_Value = Value;
            if (T_Value < 0)
            {
                T_Value = 0;
            }
            gain = Basic1.MinGain + T_Value;

            // SEN = 10^((MaxGain − gain) / 20), rounded to 2 places. Example: if MaxGain − gain is
            // 6, SEN = 10^0.3 ≈ 2.00.
            SEN = Math.Round(Math.Pow(10, (Basic1.MaxGain - gain) / 20), 2);

        }
        #endregion

        #region 文本框显示改变
        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            string T_Value = textBox.Text;
            // Commas are turned into dots, so both decimal separators are accepted by the
            // invariant-culture parse below.
            T_Value = T_Value.Replace(",", ".");//有些国家使用,代替了.
            int index = textBox.SelectionStart;
            double result = -80;
            // Empty, "NaN" and a lone "-" are left alone, so the user can start typing a negative
            // number.
            if (T_Value == "" || T_Value == null || T_Value == "NaN" || T_Value == "-") { }
            else
            {
                // On a failed parse the character just before the caret, usually the one just
                // typed, is removed. When the caret is at 0, the first character is removed
                // instead.
                if (!double.TryParse(T_Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                {
                    if (index >= 1)
                        index = index - 1;
                    T_Value = T_Value.Remove(index, 1);

                }
                else
                {
                    // If the parsed number has more than one digit after '.', it is cut to one
                    // decimal. Example: "1.234" gives length 5 − 1 − 1 = 3 > 1, so it becomes
                    // "1.2", while "1.2" gives 1 and is kept.
                    if ((result.ToString().Length - result.ToString().IndexOf('.') - 1 > 1) && result.ToString().IndexOf('.') != -1)
                    {
                        T_Value = result.ToString("f1");
                        result = double.Parse(T_Value);
                        T_Value = result.ToString();
                    }
                }
            }
            // Over-long text is replaced by result to one decimal; result is 0 after a failed
            // TryParse.
            if (T_Value.Length > 10)
            {
                T_Value = result.ToString("f1");

            }

            // Writing the text back and then restoring the caret keeps the cursor in place while
            // characters are filtered.
            textBox.Text = T_Value;
            textBox.SelectionStart = index;

        }

        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            Key key = e.Key;
            // Pressing Enter moves focus to the slider, which makes the text box lose focus and
            // commit the value in text_LostFocus.
            if (key.ToString() == "Return")
            {
                slider_value.Focus();
            }
        }

        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // An empty or placeholder entry commits the floor of −80.
            if (textBox.Text == "" || textBox.Text == null || textBox.Text == "NaN" || textBox.Text == "-")
            {
                Value = -80.0;

            }
            else
            {
                // This relies on text_TextChanged having left only parseable text. The result is
                // clamped to the range −80 to Max, for example 25 with the default Max of 18
                // becomes 18.
                double result = double.Parse(textBox.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture);
                if (result > Max)
                {
                    result = Max;
                }
                else if (result < -80.0)
                {
                    result = -80.0;
                }
                Value = result;
            }
            // Clearing the box and showing the volume button and label again ends the edit that
            // bt_vol_Click started.
            textBox.Text = "";
            bt_vol.Visibility = Visibility.Visible;
            tb_vol.Visibility = Visibility.Visible;

        }
        #endregion



        private void bt_vol_Click(object sender, RoutedEventArgs e)
        {
            // Seeds the edit box with the current volume and selects it all, so typing replaces
            // it. The button and label are hidden while editing.
            TB_value.Text = Value.ToString();
            TB_value.Focus();
            TB_value.SelectAll();

            bt_vol.Visibility = Visibility.Collapsed;
            tb_vol.Visibility = Visibility.Collapsed;
        }


        #region 其他
        /// <summary>
        /// 显示输出静音
        /// </summary>
        public void showOutMute()
        {
            // Shows the output mute panel in place of the input mute control.
            outMute_spanel.Visibility = Visibility.Visible;
            inputMute.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// 禁止调节音量
        /// </summary>
        public void banSetVol()
        {
            // Disables the slider and both ways into the text entry, so the volume can't be
            // changed by the mouse or by typing.
            slider_value.IsEnabled = false;
            bt_vol.IsEnabled = false;
            tb_vol.IsEnabled = false;

        }
        /// <summary>
        /// 隐藏音量控制
        /// </summary>
        public void hiddenA()
        {
            // Collapses row 6 of the grid, which needs at least seven row definitions.
            gd_All.RowDefinitions[6].Height = new GridLength(0);
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Re-applies the meter maxima now that values set in XAML are in place.
            sl_ani1.Maximum = MaxV1;
            sl_ani2.Maximum = MaxV2;
        }
    }

}
