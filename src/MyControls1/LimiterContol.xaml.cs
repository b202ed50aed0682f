/*
 * Drives a WPF limiter panel that keeps a peak voltage and an RMS voltage in step across sliders,
 * numeric boxes and watt text boxes, converting between volts and watts through the LoadData load
 * value. On Loaded, the range limits are applied, the numeric boxes are bound two-way and the
 * level meter ll_out1 one-way to this control's dependency properties, and only then does isload
 * let the change handlers act. Slider moves keep the RMS value at or below peak divided by 1.414
 * unless Uesr.IsLF_Software() is true, and they refresh the watt text. Typed watts are clamped,
 * turned back into volts and written to PeakValue or RMSValue. A load change rewrites both watt
 * texts while isPLoad_Change blocks the text handler, and LimitdB changes animate the sl_Limit
 * bar.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// LimiterContol.xaml 的交互逻辑
    /// </summary>
    public partial class LimiterContol : UserControl
    {
        /// <summary>
        /// Stays false until UserControl_Loaded has finished its setup and drops back to false on
        /// Unloaded; the slider and text handlers return at once while it is false, so values
        /// written during setup cause no cross-updates.
        /// </summary>
        bool isload = false;
        /// <summary>
        /// Set only while LoadDataPropertyChanged rewrites the watt boxes, so peak_TextChanged does
        /// not turn those new watt figures back into voltages under the new load.
        /// </summary>
        bool isPLoad_Change = false;
        QuanJu quanju = new QuanJu();

        /// <summary>
        /// Upper voltage limits for peak and RMS, read only in InitControlValue and level_binding;
        /// setMAX has to be called before Loaded for new limits to reach the sliders and the meter.
        /// </summary>
        double maxVp = 37, maxVr = 34;
        public LimiterContol()
        {
            InitializeComponent();
            // With the control as its own DataContext, XAML bindings that name no source resolve
            // against the properties declared below.
            this.DataContext = this;
            

        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)//加载控件
        {
            // Order matters: InitControlValue sets the slider minimums that level_binding passes
            // to ll_out1, and isload is raised last so that events fired by setting ranges and
            // texts are ignored.
            InitControlValue();
            BD1_2();
            level_binding();
            isload = true;//加载完成

            // Both limiters stay enabled when the max gain is 45 or lower, when Uesr.IsWhole() is
            // true, or when Uesr.getDebugNum() returns 1; in every other case they are disabled.
            if(quanju.Basic.MaxGain <= 45|| Uesr.IsWhole() == true)
            {}
            else
            {
                if (Uesr.getDebugNum() == 1)
                {

                }
                else
                {
                    RMS_limiter.IsEnabled = false;
                    peak_limiter.IsEnabled = false;
                }

            }
        }

        public void setMAX(double MVp,double MVr)
        {
            // Values are rounded to one decimal, e.g. 37.46 becomes 37.5.
            this.maxVp = Math.Round(MVp, 1);
            this.maxVr = Math.Round(MVr, 1);
        }

        public void InitControlValue()//控件初始化
        {

            double dB = quanju.Basic.MaxGain;
            // Peak range is 1.4 to maxVp and RMS range is 1.0 to maxVr, applied the same way to
            // each numeric box and its slider.
            this.peak_out1.max = this.maxVp;
            this.RMS_out1.max = this.maxVr;

            this.slider_peak_out1.Maximum = this.maxVp;
            this.slider_RMS_out1.Maximum = this.maxVr;

            this.peak_out1.min = 1.4;
            this.RMS_out1.min = 1.0;

            this.slider_peak_out1.Minimum = 1.4;
            this.slider_RMS_out1.Minimum = 1.0;

            this.RMS_out1.text.FontSize = 13;
            this.peak_out1.text.FontSize = 13;


            // Watt texts start from the current voltages: with the defaults of 15 V peak, 10 V RMS
            // and load 8, they read 225/8 = 28.125 → 28 and 100/8 = 12.5 → 12, because Math.Round
            // rounds a midpoint to the even number.
            this.peak_powr_out1.Text = VptoW(this.PeakValue).ToString();
            this.RMS_powr_out1.Text = VptoW(this.RMSValue).ToString();

        }


        public void BD1_2()//绑定控件值
        {
            // Each numeric box is bound two-way, with PropertyChanged as its trigger, to one
            // property of this control, so typing in a box updates the property at once; editing
            // NumB_Load changes LoadData and so calls LoadDataPropertyChanged.
            Binding BD1 = new Binding("LoadData") { Source = this };
            BD1.Mode = BindingMode.TwoWay;
            BD1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.NumB_Load.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, BD1);

            Binding BD2 = new Binding("PeakValue") { Source = this };
            BD2.Mode = BindingMode.TwoWay;
            BD2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//自动更新
            this.peak_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, BD2);

            Binding BD3 = new Binding("RMSValue") { Source = this };
            BD3.Mode = BindingMode.TwoWay;
            BD3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//自动更新
            this.RMS_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, BD3);

            Binding BD4 = new Binding("RMSStarttime") { Source = this };
            BD4.Mode = BindingMode.TwoWay;
            BD4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//自动更新
            this.RMS_Attack_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, BD4);

            Binding BD5 = new Binding("PeakKeeptime") { Source = this };
            BD5.Mode = BindingMode.TwoWay;
            BD5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//自动更新
            this.peak_keep_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, BD5);

            Binding BD6 = new Binding("PeakEndtime") { Source = this };
            BD6.Mode = BindingMode.TwoWay;
            BD6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//自动更新
            this.peak_end_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, BD6);

            Binding BD7 = new Binding("RMSEndtime") { Source = this };
            BD7.Mode = BindingMode.TwoWay;
            BD7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//自动更新
            this.RMS_end_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, BD7);
        }

        public void level_binding()
        {
            // The meter receives the RMS minimum first and the peak minimum second, both taken
            // from the sliders as set in InitControlValue, along with the same maximums.
            this.ll_out1.setMinNum(this.slider_RMS_out1.Minimum,this.slider_peak_out1.Minimum);
            this.ll_out1.MaxRMS = this.maxVr;
            this.ll_out1.MaxPeak = this.maxVp;
            Binding BD1 = new Binding("V") { Source = this };
            // The meter bindings are one-way, so ll_out1 only shows V, the bypass flags and the
            // two voltages and never writes them back.
            BD1.Mode = BindingMode.OneWay;
            BD1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//自动更新
            this.ll_out1.SetBinding(上位机控制程序1.MyControls.LimiterLevel.VProperty, BD1);

            Binding BD2 = new Binding("RMS_Bypass") { Source = this };
            BD2.Mode = BindingMode.OneWay;
            BD2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//自动更新
            this.ll_out1.SetBinding(上位机控制程序1.MyControls.LimiterLevel.RMS_BypassProperty, BD2);

            Binding BD3 = new Binding("peak_Bypass") { Source = this };
            BD3.Mode = BindingMode.OneWay;
            BD3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//自动更新
            this.ll_out1.SetBinding(上位机控制程序1.MyControls.LimiterLevel.peak_BypassProperty, BD3);

            Binding BD4 = new Binding("RMSValue") { Source = this };
            BD4.Mode = BindingMode.OneWay;
            BD4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//自动更新
            this.ll_out1.SetBinding(上位机控制程序1.MyControls.LimiterLevel.RMSValueProperty, BD4);

            Binding BD5 = new Binding("PeakValue") { Source = this };
            BD5.Mode = BindingMode.OneWay;
            BD5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//自动更新
            this.ll_out1.SetBinding(上位机控制程序1.MyControls.LimiterLevel.PeakValueProperty, BD5);

           

        }


        private void slider_peak_out1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)//控件值发生改变
        {
            if (!isload)
                return;

            Slider sl = sender as Slider;
            double value = sl.Value;
            // One handler serves both sliders and picks its branch by the sender's Name; any other
            // name changes nothing.
            switch (sl.Name)
            {
                case "slider_peak_out1":

                    // An exact compare: a peak of exactly 1 leaves RMS and the watt text
                    // unchanged.
                    if (PeakValue == 1)//bypass to onclick
                        break;
                 
                    if (!Uesr.IsLF_Software())
                    {
                        // Keeps RMS at or below peak/1.414, where 1.414 approximates √2, the ratio
                        // of peak to RMS for a sine wave. E.g. with RMS 10 and the slider moved to
                        // 12, 12 < 14.14, so RMS becomes round(12/1.414, 2) = 8.49, kept within 1
                        // to maxVr.
                        if (value < this.RMSValue * 1.414)//小于RMS*1.414，RMS跟着动
                        {
                            double RMS_value = Math.Round(value / 1.414, 2);
                            if (RMS_value < 1)
                                RMS_value = 1;
                            else if (RMS_value > maxVr)
                                RMS_value = maxVr;
                            this.RMSValue = RMS_value;
                        }
                    }


                    
                    this.peak_powr_out1.Text = VptoW(value).ToString();
                    break;
                case "slider_RMS_out1":

                    // An exact compare: an RMS of exactly 0.7 leaves the peak and the watt text
                    // unchanged.
                    if (RMSValue == 0.7)//bypass to onclick
                        break;


                    if (!Uesr.IsLF_Software())
                    {
                        // Tests the RMSValue property, not the slider's value, against the peak.
                        // E.g. with peak 15, an RMS of 11 exceeds 15/1.414 = 10.61, so the peak
                        // becomes round(11 × 1.414, 2) = 15.55, capped at maxVp but with no lower
                        // bound.
                        if (this.RMSValue > this.PeakValue / 1.414)//大于PV／1.414，PV跟着动
                        {
                            double PV_value = Math.Round(this.RMSValue * 1.414, 2);
                            if (PV_value > maxVp)
                                PV_value = maxVp;
                            this.PeakValue = PV_value;
                        }
                    }
                      
                    this.RMS_powr_out1.Text = VptoW(value).ToString();
                    break;

                default:
                    break;

            }


        }



        public double dBtoVp(double dB)//dB转电压值
        {
            // Computes 10^(dB/20) rounded to one decimal, e.g. 20 dB gives 10.0 and 6 dB gives
            // 1.995, so 2.0.
            return Math.Round(Math.Pow(10, dB / 20), 1);
        }



        private double VptoW(double v)//电压值转功率
        {
            // Watts are P = V²/load rounded to whole numbers and never below 1. E.g. 37 V at load
            // 8 gives 1369/8 = 171.125 → 171, and any voltage under 1 returns 1 without reading
            // the load. With a load of 0, the division yields positive infinity, which passes
            // through unchanged.
            if (v < 1)
                return 1;
            double w = Math.Round((Math.Pow(v, 2) / this.LoadData), 0);
            if (w < 1)
                w = 1;
            return w;
        }

        public double WtoVp(double w)//功率转电压值
        {
            // Inverse of VptoW: V = √(P·load), rounded to two decimals, with a floor of 1. The
            // round trip is not exact: 15 V → 28 W → √224 = 14.97 V.
            double result = Math.Round(Math.Sqrt(w * this.LoadData), 2);
            if (result < 1)
                result = 1;
            return result;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)//退出加载时
        {
            isload = false;
        }

        private void peak_TextChanged(object sender, TextChangedEventArgs e)//功率改变
        {
           
            // Returns during setup, after Unloaded, and while a load change rewrites these boxes.
            if (!isload || this.isPLoad_Change == true)//加载过程中或载荷设置改变时，不改变
                return;

            TextBox tb = sender as TextBox;
            
            if (tb.Text == "" || tb.Text == null||tb.Text=="NaN")
            {

                // An empty or "NaN" text is replaced with VptoW(1), which is 1; that assignment
                // raises this handler again with a text that parses.
                tb.Text = VptoW(1).ToString();
                return;
            }

            double V;//获取输入值
            if (!double.TryParse(tb.Text, out V))
                return;
            double setValue = 0;
           
            switch (tb.Name)
            {
                case "peak_powr_out1":


                        #region 输出
                    // Clamps typed watts to what the peak range allows. At load 8 the upper bound
                    // is VptoW(37) = 171 and the lower is VptoW(1.414) = 1, because 2/8 rounds to
                    // 0 and the floor of 1 applies.
                    if (V > VptoW(maxVp))
                        V = VptoW(maxVp);
                    else if (V < VptoW(1.414))
                        V = VptoW(1.414);

                    // Writing the clamped figure back can raise this handler again; on that pass
                    // the text is already in range.
                    tb.Text = V.ToString();

                    setValue = WtoVp(V);
                    if (setValue > maxVp) { setValue = maxVp; }
					// Skips values within 0.01 of the current peak, so the watts→volts rounding
					// does not nudge PeakValue each time the text is rewritten.
					if (equalsVp(setValue,PeakValue)) {break;}
                        this.PeakValue = setValue;
                    #endregion

                    break;
                case "RMS_powr_out1":


                    // RMS watts are clamped between VptoW(1) and VptoW(maxVr), e.g. 1 to 1156/8 =
                    // 144.5 → 144 at load 8.
                    if (V > VptoW(maxVr))
                        V = VptoW(maxVr);
                    else if (V < VptoW(1))
                        V = VptoW(1);

                    tb.Text = V.ToString();

                    setValue = WtoVp(V);
                    if (setValue > maxVr) { setValue = maxVr; }
					if (!equalsVp(setValue,RMSValue))
                        this.RMSValue = setValue;

                    break;

                default:
                    break;
            }

        }

        private void peak_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter moves focus to the peak slider whichever box sent the key, taking focus
                // off the text box.
                this.slider_peak_out1.Focus();
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            // Tag follows the "Disable" resource while checked and "Enable" while unchecked; as
            // resource references, they keep tracking the resource if it is replaced.
            checkbox.SetResourceReference(TagProperty, "Disable");
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            checkbox.SetResourceReference(TagProperty, "Enable");
        }

        public void IsDispalydB(bool IsdB)
        {
            // Only passes the dB display choice on to the level meter.
            ll_out1.IsDisplaydB = IsdB;
        }

        //载荷
        public double LoadData
        {
            // Default load is 8; every volt/watt conversion divides or multiplies by this value.
            get { return (double)GetValue(LoadDataProperty); }
            set { SetValue(LoadDataProperty, value); }
        }

        //峰值
        public double PeakValue
        {
            // Default peak is 15 V and default RMS is 10 V, which is below 15/1.414 = 10.61.
            get { return (double)GetValue(PeakValueProperty); }
            set { SetValue(PeakValueProperty, value); }
        }

        //驻留时间
        public double PeakKeeptime
        {
            get { return (double)GetValue(PeakKeeptimeProperty); }
            set { SetValue(PeakKeeptimeProperty, value); }
        }

        // 释放时间
        public double PeakEndtime
        {
            get { return (double)GetValue(PeakEndtimeProperty); }
            set { SetValue(PeakEndtimeProperty, value); }
        }


        //均方根值
        public double RMSValue
        {
            get { return (double)GetValue(RMSValueProperty); }
            set { SetValue(RMSValueProperty, value); }
        }

        //起爆时间
        public double RMSStarttime
        {
            get { return (double)GetValue(RMSStarttimeProperty); }
            set { SetValue(RMSStarttimeProperty, value); }
        }

        // 释放时间
        public double RMSEndtime
        {
            get { return (double)GetValue(RMSEndtimeProperty); }
            set { SetValue(RMSEndtimeProperty, value); }
        }

        //峰值Bypass
        public bool peak_Bypass
        {
            get { return (bool)GetValue(peak_BypassProperty); }
            set { SetValue(peak_BypassProperty, value); }
        }

        public bool RMS_Bypass
        {
            get { return (bool)GetValue(RMS_BypassProperty); }
            set { SetValue(RMS_BypassProperty, value); }
        }

        //自动选择有效值释放时间
        public bool RMS_isAuto
        {
            get { return (bool)GetValue(RMS_isAutoProperty); }
            set { SetValue(RMS_isAutoProperty, value); }
        }

        //自动选择有效值释放时间使能
        public bool RMSAuto_Enable
        {
            get { return (bool)GetValue(RMSAuto_EnableProperty); }
            set { SetValue(RMSAuto_EnableProperty, value); }
        }


        //电压值
        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }

        //电平dB值
        public double LimitdB
        {
            get { return (double)GetValue(LimitdBProperty); }
            set { SetValue(LimitdBProperty, value); }
        }

        // 载荷改变了
        public static readonly DependencyProperty LoadDataProperty =
            DependencyProperty.Register("LoadData", typeof(double),
            typeof(LimiterContol), new PropertyMetadata((double)(8), LoadDataPropertyChanged));


        // 峰值键值
        public static readonly DependencyProperty PeakValueProperty =
            DependencyProperty.Register("PeakValue", typeof(double),
            typeof(LimiterContol), new PropertyMetadata((double)15));

        // 驻留时间
        public static readonly DependencyProperty PeakKeeptimeProperty =
            DependencyProperty.Register("PeakKeeptime", typeof(double),
            typeof(LimiterContol), new PropertyMetadata((double)(1)));

        // 释放时间
        public static readonly DependencyProperty PeakEndtimeProperty =
            DependencyProperty.Register("PeakEndtime", typeof(double),
            typeof(LimiterContol), new PropertyMetadata((double)(1)));


        // 均方根值
        public static readonly DependencyProperty RMSValueProperty =
            DependencyProperty.Register("RMSValue", typeof(double),
            typeof(LimiterContol), new PropertyMetadata((double)(10)));

        // 起爆时间
        public static readonly DependencyProperty RMSStarttimeProperty =
            DependencyProperty.Register("RMSStarttime", typeof(double),
            typeof(LimiterContol), new PropertyMetadata((double)(1)));

        // 释放时间
        public static readonly DependencyProperty RMSEndtimeProperty =
            DependencyProperty.Register("RMSEndtime", typeof(double),
            typeof(LimiterContol), new PropertyMetadata((double)(1)));

        //峰值Bypass
        public static readonly DependencyProperty peak_BypassProperty =
            DependencyProperty.Register("peak_Bypass", typeof(bool),
            typeof(LimiterContol), new PropertyMetadata((bool)false));

        public static readonly DependencyProperty RMS_BypassProperty =
            DependencyProperty.Register("RMS_Bypass", typeof(bool),
            typeof(LimiterContol), new PropertyMetadata((bool)false));

        //自动选择有效值释放时间
        public static readonly DependencyProperty RMS_isAutoProperty =
            DependencyProperty.Register("RMS_isAuto", typeof(bool),
            typeof(LimiterContol), new PropertyMetadata((bool)false));


        //自动选择有效值释放时间使能
        public static readonly DependencyProperty RMSAuto_EnableProperty =
            DependencyProperty.Register("RMSAuto_Enable", typeof(bool),
            typeof(LimiterContol), new PropertyMetadata((bool)true));


        //显示电压值
        public static readonly DependencyProperty VProperty =
            DependencyProperty.Register("V", typeof(double),
            typeof(LimiterContol), new UIPropertyMetadata(0.0));

        //显示LimitdB值
        public static readonly DependencyProperty LimitdBProperty =
            DependencyProperty.Register("LimitdB", typeof(double),
            typeof(LimiterContol), new UIPropertyMetadata(0.0, LimitdBPropertyChanged));



        /// <summary>
        /// Recomputes both watt texts from the unchanged voltages when the load changes after
        /// loading, e.g. going from load 8 to 4 turns 15 V into 225/4 = 56.25 → 56 W. The flag
        /// around the writes keeps peak_TextChanged from converting those watts back into volts.
        /// </summary>
        private static void LoadDataPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)//载荷改变了
        {
            LimiterContol limit = (LimiterContol)obj;

            double key = double.Parse(e.NewValue.ToString());
            if (limit.isload)
            {
                limit.isPLoad_Change = true;
                limit.peak_powr_out1.Text = limit.VptoW(limit.PeakValue).ToString();
                limit.RMS_powr_out1.Text = limit.VptoW(limit.RMSValue).ToString();
                limit.isPLoad_Change = false;
                
            }

        }

        private static void LimitdBPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)//电平dB值
        {
            LimiterContol limit = (LimiterContol)obj;

            // Animates the sl_Limit bar to the new LimitdB over 0.12 s. HoldEnd keeps the bar at
            // the target after the animation ends, and SnapshotAndReplace starts a new animation
            // from the bar's current animated value instead of jumping.
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.12));//duration设置动画的持续时间
            doubleAnimation.FillBehavior = FillBehavior.HoldEnd;
            doubleAnimation.To = limit.LimitdB;
            limit.sl_Limit.BeginAnimation(ProgressBar.ValueProperty, doubleAnimation, HandoffBehavior.SnapshotAndReplace);

        }

        private void slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sd = sender as Slider;
            double dvalue = sd.Value;

            // Delta and 120 are both integers, so the division truncates: one notch of ±120 moves
            // the slider by ±1, and any delta below 120 in size moves it by 0.
            dvalue += e.Delta / 120;
            if (dvalue > sd.Maximum)
            {
                dvalue = sd.Maximum;
            }
            else if (dvalue < sd.Minimum)
            {
                dvalue = sd.Minimum;
            }

            // Setting Value raises the slider's ValueChanged, so wheel moves go through the same
            // peak/RMS coupling as dragging.
            sd.Value = dvalue;
        }

        private void getAuto()//获取均方根值自动选择有效值文件
        {
            // Finds the object bound to RMSEndtime on this control and sets its RMS_Auto to the
            // inverse of ck_RMS_Auto's current state. A missing binding, a source of another type
            // or an undetermined checkbox state throws; the catch writes the exception's Data to
            // the console, and RMS_Auto is left as it was.
            BindingExpression bindingExpression = BindingOperations.GetBindingExpression(this, LimiterContol.RMSEndtimeProperty);
            try
            {
                Variable.Channels_out channel_out = (Variable.Channels_out)(bindingExpression.ResolvedSource);
                channel_out.RMS_Auto = (!ck_RMS_Auto.IsChecked).Value;
            }
            catch (Exception ee)
            {
                Console.WriteLine(ee.Data);
            }



        }

		public bool equalsVp(double a, double b) {
			 bool result = false;
			 // True only when the two values differ by strictly less than 0.01, e.g. 14.97 and
			 // 14.975 match but 14.97 and 15 do not.
			 if (a +0.01 > b && a -0.01<b){
			 			 	result = true;
			 }
			 return result;
		}

    }
}
