/*
 * A WPF user control for the peak (clip) and RMS (power-limit) limiter settings of two channels.
 * Channel 1 uses the High* properties of quanju.CH1To2 and channel 2 uses the Bass* properties. On
 * Loaded it sets value ranges, binds numeric boxes two-way, binds the level displays one-way, and
 * only then sets isload, which the slider and text handlers check before writing anything.
 * Sliders, wattage text boxes and load radio buttons convert between volts and watts using the
 * selected load resistance. Each path keeps the RMS limit at or below the clip level divided by
 * 1.414, and writes its result back into the same QuanJu instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Ch1To2Limiters.xaml 的交互逻辑
    /// </summary>
    public partial class Ch1To2Limiters : UserControl
    {
        /// <summary>
        /// Every binding and handler here reads and writes through this one instance, which the
        /// constructor also sets as DataContext.
        /// </summary>
        QuanJu quanju = new QuanJu();
        /// <summary>
        /// These hold the upper voltage limits per channel. They stay zero until InitControlValue
        /// copies them from quanju on Loaded.
        /// </summary>
        private double maxVp1 , maxVr1 , maxVp2 , maxVr2 ;
        /// <summary>
        /// These are the lower limits for peak and RMS voltage. 14.1 is the RMS minimum 10 times
        /// 1.414, rounded to one decimal, so the two floors keep the same ratio the slider handler
        /// enforces.
        /// </summary>
        private double minVp = 14.1, minVr = 10;
        /// <summary>
        /// These are the load resistances in ohms used for the watt conversions. The default of 8
        /// matches the "8R" fallback in RadioButtonValue.
        /// </summary>
        int peak1_RadioValue = 8 , peak2_RadioValue = 8;
        /// <summary>
        /// This stays false until every binding is in place and is cleared again on Unload.
        /// Handlers that fire in between do nothing.
        /// </summary>
        bool isload; //是否已经完成加载
        public Ch1To2Limiters()
        {
            // XAML bindings that name no Source resolve against the QuanJu instance assigned right
            // after this call.
            InitializeComponent();         
            //初始化对象化默认值
            this.DataContext = quanju;
        }

        #region 初始化函数

        /// <summary>
        /// The order matters. InitControlValue changes slider Minimum and Maximum, which coerces
        /// their values and raises ValueChanged. Those events arrive while isload is still false,
        /// so they cannot overwrite quanju before the real bindings exist.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            InitControlValue();
            BD1_2();
            level_binding();
            isload = true;
        }

        //初始化控件大小
        public void InitControlValue()
        {
            // demoGain is read here but is not used later in the method.
            double demoGain = quanju.Basic.MaxGain;
            maxVp1 = quanju.CH1To2.peak1_max;
            maxVp2 = quanju.CH1To2.peak2_max;
            maxVr1 = quanju.CH1To2.RMS1_max;
            maxVr2 = quanju.CH1To2.RMS2_max;

            // The numeric boxes and sliders get the same range, so typed and dragged values share
            // one set of bounds.
            peak_out1.max = maxVp1;
            peak_out2.max = maxVp2;
            RMS_out1.max = maxVr1;
            RMS_out2.max = maxVr2;

            slider_peak_out1.Maximum = maxVp1;
            slider_peak_out2.Maximum = maxVp2;
            slider_RMS_out1.Maximum = maxVr1;
            slider_RMS_out2.Maximum = maxVr2;

            peak_out1.min = minVp;
            peak_out2.min = minVp;
            RMS_out1.min = minVr;
            RMS_out2.min = minVr;
            
            slider_peak_out1.Minimum = minVp;
            slider_peak_out2.Minimum = minVp;
            slider_RMS_out1.Minimum = minVr;
            slider_RMS_out2.Minimum = minVr;

            RMS_out1.text.FontSize = 13;
            RMS_out2.text.FontSize = 13;
            peak_out1.text.FontSize = 13;
            peak_out2.text.FontSize = 13;

            // This seeds the wattage boxes from the current thresholds at the default 8 ohm load.
            // For example, a HighClip of 20 V gives 20²/8 = 50 W.
            peak_powr_out1.Text = (VptoW(quanju.CH1To2.HighClip, peak1_RadioValue)).ToString();
            RMS_powr_out1.Text = (VptoW(quanju.CH1To2.HighPowerlimit, peak1_RadioValue)).ToString();
            peak_powr_out2.Text = (VptoW(quanju.CH1To2.BassClip, peak2_RadioValue)).ToString();
            RMS_powr_out2.Text = (VptoW(quanju.CH1To2.BassPowerlimit, peak2_RadioValue)).ToString();
        }

        //数据绑定
        public void BD1_2()
        {

            // There are twelve bindings, all of the same form. Each is two-way, updates on every
            // change, and uses a 50 ms Delay. The Delay holds back target-to-source writes until
            // the value has been still for 50 ms, so quanju is not flooded while a number is being
            // changed. The source is set explicitly even though it equals the DataContext.
            Binding bd_peak2 = new Binding("CH1To2.BassClip");
            bd_peak2.Source = quanju;
            bd_peak2.Mode = BindingMode.TwoWay;
            bd_peak2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_peak2.Delay = 50;
            peak_out2.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, bd_peak2);

            Binding bd_peak1 = new Binding("CH1To2.HighClip");
            bd_peak1.Source = quanju;
            bd_peak1.Mode = BindingMode.TwoWay;
            bd_peak1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_peak1.Delay = 50;
            peak_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, bd_peak1);

            Binding bd_RMS2 = new Binding("CH1To2.BassPowerlimit");
            bd_RMS2.Source = quanju;
            bd_RMS2.Mode = BindingMode.TwoWay;
            bd_RMS2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_RMS2.Delay = 50;
            RMS_out2.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, bd_RMS2);

            Binding bd_RMS1 = new Binding("CH1To2.HighPowerlimit");
            bd_RMS1.Source = quanju;
            bd_RMS1.Mode = BindingMode.TwoWay;
            bd_RMS1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_RMS1.Delay = 50;
            RMS_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, bd_RMS1);

            Binding bd_attack_RMS2 = new Binding("CH1To2.BassPowerlimit_StartTime");
            bd_attack_RMS2.Source = quanju;
            bd_attack_RMS2.Mode = BindingMode.TwoWay;
            bd_attack_RMS2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_attack_RMS2.Delay = 50;
            RMS_Attack_out2.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, bd_attack_RMS2);

            Binding bd_attack_RMS1 = new Binding("CH1To2.HighPowerlimit_StartTime");
            bd_attack_RMS1.Source = quanju;
            bd_attack_RMS1.Mode = BindingMode.TwoWay;
            bd_attack_RMS1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_attack_RMS1.Delay = 50;
            RMS_Attack_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, bd_attack_RMS1);

            // Despite the bd_keep_RMS names, these two bind the clip keep times of each channel to
            // the peak_keep boxes.
            Binding bd_keep_RMS2 = new Binding("CH1To2.BassClip_KeepTime");
            bd_keep_RMS2.Source = quanju;
            bd_keep_RMS2.Mode = BindingMode.TwoWay;
            bd_keep_RMS2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_keep_RMS2.Delay = 50;
            peak_keep_out2.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, bd_keep_RMS2);

            Binding bd_keep_RMS1 = new Binding("CH1To2.HighClip_KeepTime");
            bd_keep_RMS1.Source = quanju;
            bd_keep_RMS1.Mode = BindingMode.TwoWay;
            bd_keep_RMS1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_keep_RMS1.Delay = 50;
            peak_keep_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, bd_keep_RMS1);

            Binding bd_end_peak2 = new Binding("CH1To2.BassClip_endTime");
            bd_end_peak2.Source = quanju;
            bd_end_peak2.Mode = BindingMode.TwoWay;
            bd_end_peak2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_end_peak2.Delay = 50;
            peak_end_out2.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, bd_end_peak2);

            Binding bd_end_peak1 = new Binding("CH1To2.HighClip_endTime");
            bd_end_peak1.Source = quanju;
            bd_end_peak1.Mode = BindingMode.TwoWay;
            bd_end_peak1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_end_peak1.Delay = 50;
            peak_end_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, bd_end_peak1);

            Binding bd_end_RMS2 = new Binding("CH1To2.BassPowerlimit_endTime");
            bd_end_RMS2.Source = quanju;
            bd_end_RMS2.Mode = BindingMode.TwoWay;
            bd_end_RMS2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_end_RMS2.Delay = 50;
            RMS_end_out2.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, bd_end_RMS2);

            Binding bd_end_RMS1 = new Binding("CH1To2.HighPowerlimit_endTime");
            bd_end_RMS1.Source = quanju;
            bd_end_RMS1.Mode = BindingMode.TwoWay;
            bd_end_RMS1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_end_RMS1.Delay = 50;
            RMS_end_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, bd_end_RMS1);


        }

        #endregion

        #region 事件函数

        //滑动输入同步输出窗口
        private void slider_peak_out1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Slider values that change during initialisation or teardown are ignored here.
            if (isload)
            {
                Slider slider = sender as Slider;
                double d = slider.Value;
                // The slider's Name selects the branch, so it must match these strings exactly.
                // Any other slider only goes through the rounding at the end.
                switch (slider.Name)
                {
                    case "slider_peak_out1":
                        // Lowering the peak slider also pulls the RMS limit down when needed,
                        // keeping RMS at or below peak divided by 1.414. For example, a peak of 20
                        // V and an RMS of 15 V gives 20/1.414 = 14.14, so HighPowerlimit becomes
                        // 14.1.
                        if ((d / 1.414) < quanju.CH1To2.HighPowerlimit)
                        {
                            quanju.CH1To2.HighPowerlimit = Math.Round(d / 1.414, 1);
                        }
                        peak_powr_out1.Text = VptoW(d, peak1_RadioValue).ToString();
                        break;
                    case "slider_RMS_out1":
                        // Raising the RMS slider pushes the clip level up so it stays at least RMS
                        // times 1.414. For example, an RMS of 15 V and a clip of 20 V gives 21.21,
                        // so HighClip becomes 21.2.
                        if ((d * 1.414) > quanju.CH1To2.HighClip)
                        {
                            quanju.CH1To2.HighClip = Math.Round(d * 1.414, 1);
                        }
                        // The RMS wattage uses the same V²/R formula as the peak. The slider
                        // voltage is not converted from RMS first.
                        RMS_powr_out1.Text = VptoW(d, peak1_RadioValue).ToString();
                        break;
                    case "slider_peak_out2":
                        if ((d / 1.414) < quanju.CH1To2.BassPowerlimit)
                        {
                            quanju.CH1To2.BassPowerlimit = Math.Round(d / 1.414, 1);
                        }
                        peak_powr_out2.Text = VptoW(d, peak2_RadioValue).ToString();
                        break;
                    case "slider_RMS_out2":
                        if ((d * 1.414) > quanju.CH1To2.BassClip)
                        {
                            quanju.CH1To2.BassClip = Math.Round(d * 1.414, 1);
                        }
                        RMS_powr_out2.Text = VptoW(d, peak2_RadioValue).ToString();
                        break;
                }
                // Any value whose text is longer than three characters is trimmed to one decimal.
                // Setting Value raises ValueChanged again, but the second pass rounds an already
                // rounded number and leaves it unchanged.
                if (slider.Value.ToString().Length > 3)
                {
                    slider.Value = Math.Round(slider.Value, 1);
                }
            }
        }

        //单选框事件
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;

            // Radio buttons without Content are skipped, because RadioButtonValue reads Content as
            // text.
            if (radioButton.Content != null)
            {
                // GroupName picks the channel. Both wattage boxes of that channel are recomputed
                // at the new load. For example, a 20 V clip shows 50 W at 8R and 100 W at 4R.
                switch (radioButton.GroupName)
                {
                    case "peak_out1":
                        peak1_RadioValue = RadioButtonValue(radioButton);

                        peak_powr_out1.Text = VptoW(quanju.CH1To2.HighClip, peak1_RadioValue).ToString();
                        RMS_powr_out1.Text = VptoW(quanju.CH1To2.HighPowerlimit, peak1_RadioValue).ToString();
                        break;
                    case "peak_out2":
                        peak2_RadioValue = RadioButtonValue(radioButton);

                        peak_powr_out2.Text = VptoW(quanju.CH1To2.BassClip, peak2_RadioValue).ToString();
                        RMS_powr_out2.Text = VptoW(quanju.CH1To2.BassPowerlimit, peak2_RadioValue).ToString();
                        break;
                        
                }

            }
        }

        public int RadioButtonValue(RadioButton ra)
        {
            // Only the labels "2R", "4R" and "8R" are recognised. Any other label falls back to 8
            // ohms.
            switch (ra.Content.ToString())
            {
                case "2R":
                    return 2;
                case "4R":
                    return 4;
                case "8R":
                    return 8;
            }
            return 8;
        }

        public double dBtoVp(double dB)
        {
            // This converts decibels to a linear voltage ratio, rounded to three decimals. For
            // example, 6 dB gives 10^0.3, which is 1.995.
            return Math.Round(Math.Pow(10, (dB / 20)) ,3);
        }
        public double VrtoW(double vp , double r) 
        {
            // This treats vp as a peak voltage, converts it to decibels and subtracts 3 dB to
            // estimate RMS. For example, vp = 20 gives 1.301 × 20 − 3 = 23.02 dB, then 14.158 V
            // RMS, then 200.45 / 8 = 25.06 W. A vp of 0 gives −infinity dB and therefore 0 W.
            double db = Math.Round(Math.Log10(vp),3) *20 - 3;
            double vrms = Math.Pow(10, db / 20);
            double W = Math.Round(Math.Pow(vrms, 2) / r, 2);

            return W;
        }
        //Vp转功率W
        public double VptoW(double v, double r)
        {
            // Power is v² / r rounded to one decimal. For example, 14.1 V at 8 ohms gives 198.81 /
            // 8 = 24.85, which displays as 24.9 W.
            double power = Math.Round(Math.Pow(v,2)/r , 1);
            return power;
        }
        //功率转Vp
        public double WtoVp(double w ,double r)
        {
            // This is the inverse of VptoW, rounded to one decimal. For example, 24.9 W at 8 ohms
            // gives √199.2 = 14.1 V. Any result below 1 V is raised to 1, so 0.1 W at 2 ohms gives
            // 1 V instead of 0.4.
            double volt = Math.Round(Math.Sqrt(w * r),1);
            if (volt<1)
            {
                volt = 1;
            }
            return volt;
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion
        //清除绑定
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // isload is cleared first, so handlers raised while the content is torn down do not
            // write into quanju.
            this.isload = false;
            // This clears the bindings set on this control object itself. The next line then
            // detaches the whole visual tree from the control.
            BindingOperations.ClearAllBindings(this);
            this.Content = null;
        }

        private void slider_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double num = slider.Value;
            // Integer division means one standard wheel notch of 120 moves the slider by exactly
            // ±1. Deltas smaller than 120 in magnitude add nothing.
            num += e.Delta / 120;
            // The result is clamped to the slider's range. Setting Value raises ValueChanged, so
            // the wheel goes through the same coupling logic as dragging.
            if (num > slider.Maximum)
            {
                num = slider.Maximum;
            }
            else if (num < slider.Minimum)
            {
                num = slider.Minimum;
            }
            slider.Value = num;
        }
        //取消输入框焦点操作
        private void peak_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the box commits its value by running the text handler directly. Because the
            // handler skips boxes that still have keyboard focus, typed values are validated only
            // at this point.
            peak_TextChanged(sender, null);
        }

        //输入框数值改变函数
        private void peak_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isload)
            {
                //计算输入框内的数值等于VP的数值
                TextBox textBox = sender as TextBox;
                // While the user is typing, nothing is clamped or written, so partial numbers such
                // as "1." are not rejected mid-entry.
                if (textBox.IsKeyboardFocused)
                {
                    return;
                }
                double num, vp;
                // An empty box, or one showing "NaN", is reset to the minimum wattage for its
                // channel and current load. For example, RMS_powr_out1 at 8R becomes 10²/8 = 12.5.
                // Assigning Text here raises TextChanged again before parsing continues.
                if (Object.Equals(textBox.Text, "") || Object.Equals(textBox.Text, null) || Object.Equals(textBox.Text, "NaN"))
                {
                    switch (textBox.Name)
                    {
                        case "peak_powr_out1":
                            textBox.Text = VptoW(minVp, peak1_RadioValue).ToString();
                            break;
                        case "RMS_powr_out1":
                            textBox.Text = VptoW(minVr, peak1_RadioValue).ToString();
                            break;
                        case "peak_powr_out2":
                            textBox.Text = VptoW(minVp, peak2_RadioValue).ToString();
                            break;
                        case "RMS_powr_out2":
                            textBox.Text = VptoW(minVr, peak2_RadioValue).ToString();
                            break;
                    }
                }
                // Text that still does not parse is left as it is, and quanju is not changed.
                if (!double.TryParse(textBox.Text, out num))
                {
                    return;
                }
                vp = 0;

                // Each case clamps the watts to the range implied by the voltage limits at the
                // current load, writes the clamped number back, and converts it to volts. For
                // example, entering 5 W in RMS_powr_out1 at 8R is raised to 12.5 W, which converts
                // back to 10 V.
                switch (textBox.Name)
                {
                    case "peak_powr_out1":
                        if (num > VptoW(maxVp1, peak1_RadioValue))
                        {
                            num = VptoW(maxVp1, peak1_RadioValue);
                        }
                        else if (num < VptoW(minVp, peak1_RadioValue))
                        {
                            num = VptoW(minVp, peak1_RadioValue);
                        }
                        // Writing the clamped text back raises TextChanged again. The nested pass
                        // sees an in-range value and writes the same text, so the recursion ends
                        // there.
                        textBox.Text = num.ToString();

                        vp = WtoVp(num, peak1_RadioValue);
                        
                        // The threshold is replaced only when the converted voltage differs by 0.2
                        // V or more. This stops the rounding in the W-to-V round trip from
                        // overwriting a finer value. For example, a HighClip of 14.14 and 25 W at
                        // 8 ohms gives 14.1, so 14.14 is kept.
                        if (!equalsVp(vp, quanju.CH1To2.HighClip))
                        {
                            quanju.CH1To2.HighClip = vp;
                        }
                        break;
                    case "RMS_powr_out1":
                        if (num > VptoW(maxVr1, peak1_RadioValue))
                        {
                            num = VptoW(maxVr1, peak1_RadioValue);
                        }
                        else if (num < VptoW(minVr, peak1_RadioValue))
                        {
                            num = VptoW(minVr, peak1_RadioValue);
                        }
                        textBox.Text = num.ToString();

                        vp = WtoVp(num, peak1_RadioValue);

                        if (!equalsVp(vp, quanju.CH1To2.HighPowerlimit))
                        {
                            quanju.CH1To2.HighPowerlimit = vp;
                        }
                        break;
                    case "peak_powr_out2":
                        if (num > VptoW(maxVp2, peak2_RadioValue))
                        {
                            num = VptoW(maxVp2, peak2_RadioValue);
                        }
                        else if (num < VptoW(minVp, peak2_RadioValue))
                        {
                            num = VptoW(minVp, peak2_RadioValue);
                        }
                        textBox.Text = num.ToString();

                        vp = WtoVp(num, peak2_RadioValue);

                        if (!equalsVp(vp, quanju.CH1To2.BassClip))
                        {
                            quanju.CH1To2.BassClip = vp;
                        }
                        break;
                    case "RMS_powr_out2":
                        if (num > VptoW(maxVr2, peak2_RadioValue))
                        {
                            num = VptoW(maxVr2, peak2_RadioValue);
                        }
                        else if (num < VptoW(minVr, peak2_RadioValue))
                        {
                            num = VptoW(minVr, peak2_RadioValue);
                        }
                        textBox.Text = num.ToString();

                        vp = WtoVp(num, peak2_RadioValue);

                        if (!equalsVp(vp, quanju.CH1To2.BassPowerlimit))
                        {
                            quanju.CH1To2.BassPowerlimit = vp;
                        }
                        break;
                }
            }
        }

        //按下回车键
        private void peak_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter moves focus to slider_peak_out1 whichever box was being edited. The box loses
            // keyboard focus, so LostFocus commits the typed value.
            if (e.Key == System.Windows.Input.Key.Return)  //回车 取消焦点
            {
                //输入焦点按下回车键 焦点发生改变
                slider_peak_out1.Focus();
            }
        }

        //选中checkbox 修改tag
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // The Tag is set as a dynamic resource reference to the "Disable" key, so it follows
            // later changes to that resource. Unchecking switches it to "Enable".
            cb.SetResourceReference(TagProperty, "Disable");
        }

        //取消checkbox 修改tag
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            cb.SetResourceReference(TagProperty, "Enable");
        }

        private void RMS_Auto1_Click(object sender, RoutedEventArgs e)
        {
            // This delegates entirely to the static getRMS_Auto of the Clipboard class. No state
            // of this control changes here.
            Clipboard.getRMS_Auto();
        }

        //带绝对值判断相等
        public bool equalsVp(double a , double b )
        {
            bool vp = false;
            // The values count as equal when they are strictly less than 0.2 apart. For example,
            // 14.1 and 14.25 are equal, but 14.1 and 14.4 are not.
            if (a + 0.2 > b && a - 0.2 < b)
            {
                vp = true;
            }
            return vp;
        }
        //通道1 和 2 动态数值界面

        #region limiterLevels双向绑定
        public void level_binding()
        {
            //level 绑定
            //limiterLevel1

            this.ll_out1.MaxRMS = quanju.CH1To2.RMS1_max;
            // The display maxima are copied once here and are not bound. A later change in quanju
            // does not reach the level displays until this method runs again.
            this.ll_out1.MaxPeak = quanju.CH1To2.peak1_max;

            this.ll_out2.MaxRMS = quanju.CH1To2.RMS2_max;
            this.ll_out2.MaxPeak = quanju.CH1To2.peak2_max;

            // All of these bindings are one-way. The level displays follow the live channel
            // voltage, the bypass flags and the two thresholds, but never write back. Unlike BD1_2
            // they have no Delay, so the displays update immediately.
            Binding bd_CHV1 = new Binding("CH1To2.CHV1");
            bd_CHV1.Source = quanju;
            bd_CHV1.Mode = BindingMode.OneWay;
            bd_CHV1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out1.SetBinding(LimiterLevel.VProperty, bd_CHV1);

            Binding bd_RMSPass = new Binding("CH1To2.High_RMSPass");
            bd_RMSPass.Source = quanju;
            bd_RMSPass.Mode = BindingMode.OneWay;
            bd_RMSPass.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out1.SetBinding(LimiterLevel.RMS_BypassProperty, bd_RMSPass);

            Binding bd_peakPass = new Binding("CH1To2.High_peakPass");
            bd_peakPass.Source = quanju;
            bd_peakPass.Mode = BindingMode.OneWay;
            bd_peakPass.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out1.SetBinding(LimiterLevel.peak_BypassProperty, bd_peakPass);

            // On each display, the power-limit value drives RMSValue and the clip value drives
            // PeakValue. Channel 2 mirrors this with the Bass* properties.
            Binding bd_Powerlimit = new Binding("CH1To2.HighPowerlimit");
            bd_Powerlimit.Source = quanju;
            bd_Powerlimit.Mode = BindingMode.OneWay;
            bd_Powerlimit.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out1.SetBinding(LimiterLevel.RMSValueProperty, bd_Powerlimit);

            Binding bd_clip = new Binding("CH1To2.HighClip");
            bd_clip.Source = quanju;
            bd_clip.Mode = BindingMode.OneWay;
            bd_clip.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out1.SetBinding(LimiterLevel.PeakValueProperty, bd_clip);


            //limiterLevel2
            Binding bd2_CHV2 = new Binding("CH1To2.CHV2");
            bd2_CHV2.Source = quanju;
            bd2_CHV2.Mode = BindingMode.OneWay;
            bd2_CHV2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out2.SetBinding(LimiterLevel.VProperty, bd2_CHV2);

            Binding bd2_RMSPass = new Binding("CH1To2.Bass_RMSPass");
            bd2_RMSPass.Source = quanju;
            bd2_RMSPass.Mode = BindingMode.OneWay;
            bd2_RMSPass.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out2.SetBinding(LimiterLevel.RMS_BypassProperty, bd2_RMSPass);

            Binding bd2_peakPass = new Binding("CH1To2.Bass_peakPass");
            bd2_peakPass.Source = quanju;
            bd2_peakPass.Mode = BindingMode.OneWay;
            bd2_peakPass.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out2.SetBinding(LimiterLevel.peak_BypassProperty, bd2_peakPass);


            Binding bd2_Powerlimit = new Binding("CH1To2.BassPowerlimit");
            bd2_Powerlimit.Source = quanju;
            bd2_Powerlimit.Mode = BindingMode.OneWay;
            bd2_Powerlimit.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out2.SetBinding(LimiterLevel.RMSValueProperty, bd2_Powerlimit);

            Binding bd2_clip = new Binding("CH1To2.BassClip");
            bd2_clip.Source = quanju;
            bd2_clip.Mode = BindingMode.OneWay;
            bd2_clip.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out2.SetBinding(LimiterLevel.PeakValueProperty, bd2_clip);


        }
        #endregion

    }
}
