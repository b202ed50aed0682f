/*
 * Implements a WPF user control that edits a peak limiter and an RMS limiter for one output
 * channel, including voltage thresholds, their power equivalents at a load value, timing values
 * and bypass flags. The values live in dependency properties. Each is bound two-way to a channel
 * data object passed in through setCHdata and to the inner numeric boxes, so an edit in either
 * place reaches the other. A shared change callback keeps the peak threshold at least 1.414 times
 * the RMS threshold and keeps each power field equal to V² / LoadData. The host must call
 * setCHdata before Loaded. Loaded binds, initializes and only then sets isload, and the callback
 * ignores every change until isload is set. The isPowerChange flag stops power values written by
 * code from being converted back into voltages.
 */
namespace 上位机控制程序1.MyControls2
{
    /// <summary>
    /// 合并14个限制器使用
    /// </summary>
    public partial class UnifyLimiter : System.Windows.Controls.UserControl
    {
        #region 自定义属性

        /// <summary>
        /// Load value that VptoW divides by and WtoVp multiplies by, with a default of 8.0. A
        /// change after load recomputes both power fields from the voltages and leaves the voltages
        /// as they are.
        /// </summary>
        public static readonly System.Windows.DependencyProperty LoadDataProperty = System.Windows.DependencyProperty.Register("LoadData", typeof(double), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.PropertyMetadata(8.0, MyPropertyChanged));
        public double LoadData
        {
            get
            {
                return (double)GetValue(LoadDataProperty);
            }
            set
            {

                SetValue(LoadDataProperty, value);
            }
        }

        /// <summary>
        /// The defaults of 15 here and 10 for RMSValue already meet the ratio ThresholdChange
        /// enforces, because 15 ≥ 10 × 1.414 = 14.14.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PeakValueProperty = System.Windows.DependencyProperty.Register("PeakValue", typeof(double), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.PropertyMetadata(15.0, MyPropertyChanged));
        public double PeakValue
        {
            get
            {
                return (double)GetValue(PeakValueProperty);
            }
            set
            {
                SetValue(PeakValueProperty, value);
            }
        }

        /// <summary>
        /// The registered name "PeakPower" is not the same as this field's name. Bindings and the
        /// switch in MyPropertyChanged match on the registered string.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PeakPowereProperty = System.Windows.DependencyProperty.Register("PeakPower", typeof(double), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.PropertyMetadata(15.0, MyPropertyChanged));
        public double PeakPower
        {
            get
            {
                return (double)GetValue(PeakPowereProperty);
            }
            set
            {
                SetValue(PeakPowereProperty, value);
            }
        }

        /// <summary>
        /// The four timing properties register no callback, so their changes travel only through
        /// the bindings and never trigger conversions.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PeakKeeptimeProperty = System.Windows.DependencyProperty.Register("PeakKeeptime", typeof(double), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.PropertyMetadata(1.0));
        public double PeakKeeptime
        {
            get
            {
                return (double)GetValue(PeakKeeptimeProperty);
            }
            set
            {
                SetValue(PeakKeeptimeProperty, value);
            }
        }

        public static readonly System.Windows.DependencyProperty PeakEndtimeProperty = System.Windows.DependencyProperty.Register("PeakEndtime", typeof(double), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.PropertyMetadata(1.0));
        public double PeakEndtime
        {
            get
            {
                return (double)GetValue(PeakEndtimeProperty);
            }
            set
            {
                SetValue(PeakEndtimeProperty, value);
            }
        }

        public static readonly System.Windows.DependencyProperty RMSValueProperty = System.Windows.DependencyProperty.Register("RMSValue", typeof(double), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.PropertyMetadata(10.0, MyPropertyChanged));
        public double RMSValue
        {
            get
            {
                return (double)GetValue(RMSValueProperty);
            }
            set
            {
                SetValue(RMSValueProperty, value);
            }
        }

        public static readonly System.Windows.DependencyProperty RMSPowerProperty = System.Windows.DependencyProperty.Register("RMSPower", typeof(double), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.PropertyMetadata(15.0, MyPropertyChanged));
        public double RMSPower
        {
            get
            {
                return (double)GetValue(RMSPowerProperty);
            }
            set
            {
                SetValue(RMSPowerProperty, value);
            }
        }

        public static readonly System.Windows.DependencyProperty RMSStarttimeProperty = System.Windows.DependencyProperty.Register("RMSStarttime", typeof(double), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.PropertyMetadata(1.0));
        public double RMSStarttime
        {
            get
            {
                return (double)GetValue(RMSStarttimeProperty);
            }
            set
            {
                SetValue(RMSStarttimeProperty, value);
            }
        }

        public static readonly System.Windows.DependencyProperty RMSEndtimeProperty = System.Windows.DependencyProperty.Register("RMSEndtime", typeof(double), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.PropertyMetadata(1.0));
        public double RMSEndtime
        {
            get
            {
                return (double)GetValue(RMSEndtimeProperty);
            }
            set
            {
                SetValue(RMSEndtimeProperty, value);
            }
        }

        /// <summary>
        /// The bypass and auto flags register no callback. They are relayed to CHdata, and the two
        /// bypass flags are also relayed to ll_out1.
        /// </summary>
        public static readonly System.Windows.DependencyProperty peak_BypassProperty = System.Windows.DependencyProperty.Register("peak_Bypass", typeof(bool), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.PropertyMetadata(false));
        public bool peak_Bypass
        {
            get
            {
                return (bool)GetValue(peak_BypassProperty);
            }
            set
            {
                SetValue(peak_BypassProperty, value);
            }
        }

        public static readonly System.Windows.DependencyProperty RMS_BypassProperty = System.Windows.DependencyProperty.Register("RMS_Bypass", typeof(bool), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.PropertyMetadata(false));
        public bool RMS_Bypass
        {
            get
            {
                return (bool)GetValue(RMS_BypassProperty);
            }
            set
            {
                SetValue(RMS_BypassProperty, value);
            }
        }

        public static readonly System.Windows.DependencyProperty RMS_isAutoProperty = System.Windows.DependencyProperty.Register("RMS_isAuto", typeof(bool), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.PropertyMetadata(false));
        public bool RMS_isAuto
        {
            get
            {
                return (bool)GetValue(RMS_isAutoProperty);
            }
            set
            {
                SetValue(RMS_isAutoProperty, value);
            }
        }

        public static readonly System.Windows.DependencyProperty RMSAuto_EnableProperty = System.Windows.DependencyProperty.Register("RMSAuto_Enable", typeof(bool), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.PropertyMetadata(true));
        public bool RMSAuto_Enable
        {
            get
            {
                return (bool)GetValue(RMSAuto_EnableProperty);
            }
            set
            {
                SetValue(RMSAuto_EnableProperty, value);
            }
        }

        /// <summary>
        /// Receives the channel's "CHV" one-way from CHdata and passes it on to ll_out1 for
        /// display.
        /// </summary>
        public static readonly System.Windows.DependencyProperty VProperty = System.Windows.DependencyProperty.Register("V", typeof(double), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.UIPropertyMetadata(0.0));
        public double V
        {
            get
            {
                return (double)GetValue(VProperty);
            }
            set
            {
                SetValue(VProperty, value);
            }
        }

        /// <summary>
        /// Receives "LimitdB" one-way from CHdata. Every change animates sl_Limit instead of
        /// setting it directly.
        /// </summary>
        public static readonly System.Windows.DependencyProperty LimitdBProperty = System.Windows.DependencyProperty.Register("LimitdB", typeof(double), typeof(上位机控制程序1.MyControls2.UnifyLimiter), new System.Windows.UIPropertyMetadata(0.0, LimitdBPropertyChanged));
        public double LimitdB
        {
            get
            {
                return (double)GetValue(LimitdBProperty);
            }
            set
            {
                SetValue(LimitdBProperty, value);
            }
        }

        /// <summary>
        /// Shared callback for the five double properties, dispatched on the registered name. The
        /// cast of NewValue to double works because only double properties register this callback.
        /// </summary>
        private static void MyPropertyChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var limiter = obj as UnifyLimiter;
            var newValue = (double)e.NewValue;
            // isload is false before Loaded and after Unloaded. Values pushed in by bindings or
            // InitControlValue during setup are stored without any conversion.
            if (!limiter.isload)
            {
                return;
            }
            switch (e.Property.Name)
            {
                // Threshold edits go through ThresholdChange and power edits through PowerChange.
                // The argument 0 selects RMS and 1 selects peak.
                case "RMSValue":
                    limiter.ThresholdChange(0);
                    return;
                case "PeakValue":
                    limiter.ThresholdChange(1);
                    return;
                case "RMSPower":
                    limiter.PowerChange(0);
                    return;
                case "PeakPower":
                    limiter.PowerChange(1);
                    return;
                case "LoadData":
                    // The flag makes the two power writes below reach PowerChange and return at
                    // once. Without it they would convert back into voltages. Example: LoadData
                    // goes from 8 to 4 with PeakValue 15, so PeakPower becomes Round(225 / 4 =
                    // 56.25) = 56 and PeakValue stays 15.
                    limiter.isPowerChange = true;
                    limiter.PeakPower = limiter.VptoW(limiter.PeakValue);
                    limiter.RMSPower = limiter.VptoW(limiter.RMSValue);
                    limiter.isPowerChange = false;
                    return;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Stays null until setCHdata is called. bindingCHdata does nothing while it is null.
        /// </summary>
        private 上位机控制程序1.Variable.Channels_out CHdata;
        /// <summary>
        /// The two maxima are used only when CHdata is null. Otherwise bindingCHdata overwrites
        /// them before InitControlValue and level_binding read them.
        /// </summary>
        private double maxVp = 112.32;
        private double maxVr = 79.43;
        private bool isload;

        /// <summary>
        /// 扩展属性事件中置该bool true不执行运算
        /// </summary>
        private bool isPowerChange;
        public UnifyLimiter()
        {
            InitializeComponent();
            DataContext = this;/*该句将xmal中的所有绑定源设置为该类的属性*/
        }

        /// <summary>
        /// Moves the slider to the new level over 0.12 s. HoldEnd keeps the final value applied
        /// once the animation ends.
        /// </summary>
        private static void LimitdBPropertyChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var limber = obj as UnifyLimiter;
            var doubleAnimation = new System.Windows.Media.Animation.DoubleAnimation();
            doubleAnimation.Duration = new System.Windows.Duration(System.TimeSpan.FromSeconds(0.12));
            doubleAnimation.FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd;
            doubleAnimation.To = limber.LimitdB;
            // SnapshotAndReplace starts the new animation from the slider's current animated
            // value. Rapid level updates therefore glide on without jumping back.
            limber.sl_Limit.BeginAnimation(System.Windows.Controls.Primitives.RangeBase.ValueProperty, doubleAnimation, System.Windows.Media.Animation.HandoffBehavior.SnapshotAndReplace);
        }

        /// <summary>
        /// The order matters. bindingCHdata sets maxVp and maxVr, InitControlValue and
        /// level_binding then read them, and isload is set last so none of these setup writes
        /// trigger cross-updates.
        /// </summary>
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ll_out1.IsDisplaydB = true;
            bindingCHdata();
            InitControlValue();
            BD1_2();
            level_binding();
            isload = true;
            // Both limiter panels are disabled when MaxGain exceeds 45 or Uesr.IsWhole() is false.
            // When getDebugNum() returns 1 they stay enabled.
            if (QuanJu.Basic1.MaxGain > 45 || !Uesr.IsWhole())
            {
                if (Uesr.getDebugNum() != 1)
                {
                    this.RMS_limiter.IsEnabled = false;
                    this.peak_limiter.IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// 初始化控件默认值
        /// </summary>
        public void InitControlValue()
        {
            // Sets the numeric box and slider ranges from the current maxima.
            peak_out1.max = maxVp;
            RMS_out1.max = maxVr;
            slider_peak_out1.Maximum = maxVp;
            slider_RMS_out1.Maximum = maxVr;
            // These writes happen while isload is false, so the powers are derived here directly
            // rather than through the callback. With the defaults at load 8, PeakPower = Round(225
            // / 8 = 28.125) = 28 and RMSPower = Round(12.5) = 12, because Math.Round rounds
            // midpoints to even by default.
            PeakPower = VptoW(PeakValue);
            RMSPower = VptoW(RMSValue);
        }

        /// <summary>
        /// 将属性绑定至控件
        /// </summary>
        public void BD1_2()
        {
            //负载
            System.Windows.Data.Binding NumB_Load_bind = new System.Windows.Data.Binding("LoadData");
            // The source is set to this explicitly. TwoWay with the PropertyChanged trigger writes
            // each box edit straight back, and that write fires MyPropertyChanged.
            NumB_Load_bind.Source = this;
            NumB_Load_bind.Mode = System.Windows.Data.BindingMode.TwoWay;
            NumB_Load_bind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            NumB_Load.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, NumB_Load_bind);

            //峰值阈值
            System.Windows.Data.Binding peak_out1_bind = new System.Windows.Data.Binding("PeakValue");
            peak_out1_bind.Source = this;
            peak_out1_bind.Mode = System.Windows.Data.BindingMode.TwoWay;
            peak_out1_bind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            peak_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, peak_out1_bind);

            //均值阈值
            System.Windows.Data.Binding RMS_out1_bind = new System.Windows.Data.Binding("RMSValue");
            RMS_out1_bind.Source = this;
            RMS_out1_bind.Mode = System.Windows.Data.BindingMode.TwoWay;
            RMS_out1_bind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            RMS_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, RMS_out1_bind);

            //峰值功率
            System.Windows.Data.Binding NB_peak_powr_bind = new System.Windows.Data.Binding("PeakPower");
            NB_peak_powr_bind.Source = this;
            NB_peak_powr_bind.Mode = System.Windows.Data.BindingMode.TwoWay;
            NB_peak_powr_bind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            NB_peak_powr.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, NB_peak_powr_bind);

            //均值功率
            System.Windows.Data.Binding NB_RMS_powr_bind = new System.Windows.Data.Binding("RMSPower");
            NB_RMS_powr_bind.Source = this;
            NB_RMS_powr_bind.Mode = System.Windows.Data.BindingMode.TwoWay;
            NB_RMS_powr_bind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            NB_RMS_powr.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, NB_RMS_powr_bind);

            //RMS开始时间
            System.Windows.Data.Binding RMS_Attack_out1_bind = new System.Windows.Data.Binding("RMSStarttime");
            RMS_Attack_out1_bind.Source = this;
            RMS_Attack_out1_bind.Mode = System.Windows.Data.BindingMode.TwoWay;
            RMS_Attack_out1_bind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            RMS_Attack_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, RMS_Attack_out1_bind);
            //峰值保持时间
            System.Windows.Data.Binding peak_keep_out1_bind = new System.Windows.Data.Binding("PeakKeeptime");
            peak_keep_out1_bind.Source = this;
            peak_keep_out1_bind.Mode = System.Windows.Data.BindingMode.TwoWay;
            peak_keep_out1_bind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            peak_keep_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, peak_keep_out1_bind);
            //峰值结束时间
            System.Windows.Data.Binding peak_end_out1_bind = new System.Windows.Data.Binding("PeakEndtime");
            peak_end_out1_bind.Source = this;
            peak_end_out1_bind.Mode = System.Windows.Data.BindingMode.TwoWay;
            peak_end_out1_bind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            peak_end_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, peak_end_out1_bind);
            //RMS结束时间
            System.Windows.Data.Binding RMS_end_out1_bind = new System.Windows.Data.Binding("RMSEndtime");
            RMS_end_out1_bind.Source = this;
            RMS_end_out1_bind.Mode = System.Windows.Data.BindingMode.TwoWay;
            RMS_end_out1_bind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            RMS_end_out1.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, RMS_end_out1_bind);

        }

        /// <summary>
        /// 数值变换导致的属性变化
        /// </summary>
        /// <param name="type">
        /// 类型type=0，RMS
        /// 类型type=1，峰值
        /// </param>
        private void ThresholdChange(int type)
        {
            // Raised so that the power writes below return early in PowerChange.
            isPowerChange = true;
            switch (type)
            {
                case 0:
                    // Example: RMSValue 12 with PeakValue 15 gives 15 / 1.414 = 10.61 < 12.
                    // PeakValue is raised to Round(16.968, 2) = 16.97, capped at maxVp.
                    if (RMSValue > PeakValue / 1.414)
                    {
                        var temp = System.Math.Round(RMSValue * 1.414, 2);
                        if (temp > maxVp)
                        {
                            temp = maxVp;
                        }
                        // Setting PeakValue re-enters MyPropertyChanged and runs
                        // ThresholdChange(1). That call finds 16.97 ≥ 16.968, sets PeakPower to 36
                        // and clears isPowerChange on exit.
                        PeakValue = temp;
                        // The nested call cleared the flag, so it is raised again before RMSPower
                        // is written.
                        isPowerChange = true;
                    }
                    // Example at load 8: VptoW(12) = 144 / 8 = 18.
                    RMSPower = VptoW(RMSValue);
                    break;
                case 1:
                    // Example: PeakValue 12 with RMSValue 10 gives 12 < 14.14, so RMSValue becomes
                    // Round(8.486, 2) = 8.49. The nested ThresholdChange(0) computes Round(8.49 ×
                    // 1.414, 2) = 12.0, which equals the current PeakValue, so no further change
                    // fires.
                    if (PeakValue < RMSValue * 1.414)
                    {
                        var temp = System.Math.Round(PeakValue / 1.414, 2);
                        // The new RMS value is kept within 1 to maxVr.
                        if (temp < 1)
                        {
                            temp = 1;
                        }
                        else if (temp > maxVr)
                        {
                            temp = maxVr;
                        }
                        RMSValue = temp;
                        isPowerChange = true;
                    }
                    PeakPower = VptoW(PeakValue);
                    break;
                default:
                    break;
            }
            // Cleared so that later user edits of the power boxes are converted again.
            isPowerChange = false;
        }

        /// <summary>
        /// 峰值功率事件
        /// </summary>
        /// <param name="type">
        /// 类型type=0，RMS
        /// 类型type=1，峰值
        /// </param>
        private void PowerChange(int type)
        {
            // The flag is set only while code writes a power value. In that case the change is not
            // turned back into a voltage.
            if (isPowerChange)
            {
                return;
            }
            double tempV = 0;
            switch (type)
            {
                case 0:
                    // Keeps the RMS power between VptoW(1) = 1 and VptoW(maxVr). With 79.43 at
                    // load 8 that is Round(788.64) = 789. Assigning the clamped value re-enters
                    // this method through MyPropertyChanged.
                    if (RMSPower > VptoW(maxVr))
                    {
                        RMSPower = VptoW(maxVr);
                    }
                    else if (RMSPower < VptoW(1))
                    {
                        RMSPower = VptoW(1);
                    }
                    // Rounding in VptoW can push the voltage past the maximum. WtoVp(789) at load
                    // 8 is Round(√6312, 2) = 79.45, so it is capped back to 79.43.
                    tempV = WtoVp(RMSPower);
                    if (tempV > maxVr)
                    {
                        tempV = maxVr;
                    }
                    // Setting RMSValue runs ThresholdChange(0). That call rewrites RMSPower from
                    // the rounded voltage with the flag set, and may raise PeakValue.
                    RMSValue = tempV;
                    break;
                case 1:
                    if (PeakPower > VptoW(maxVp))
                    {
                        PeakPower = VptoW(maxVp);
                    }
                    else if (PeakPower < VptoW(1.414))
                    {
                        PeakPower = VptoW(1.414);
                    }
                    tempV = WtoVp(PeakPower);
                    if (tempV > maxVp)
                    {
                        tempV = maxVp;
                    }
                    PeakValue = tempV;
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// dB转换坎普垂出电压值
        /// </summary>
        /// <param name="dB">
        /// dB
        /// </param>
        /// <returns></returns>
        public double dBtoVp(double dB)
        {
            // Gives 10^(dB / 20) rounded to one decimal. For example 6 dB gives 10^0.3 ≈ 1.995,
            // which becomes 2.0, and 0 dB gives 1.0.
            return System.Math.Round(System.Math.Pow(10, dB / 20), 1);
        }

        /// <summary>
        /// 坎普垂出电压值转功率值
        /// </summary>
        /// <param name="v">
        /// 坎普垂出电压值
        /// </param>
        /// <returns></returns>
        private double VptoW(double v)
        {
            // Voltages below 1 map straight to 1 W.
            if (v < 1)
            {
                return 1;
            }
            // The result is rounded to whole watts. Example: 20 V at load 8 gives 400 / 8 = 50.
            var temp = System.Math.Round(System.Math.Pow(v, 2) / LoadData);
            if (temp < 1)
            {
                temp = 1;
            }
            return temp;
        }

        /// <summary>
        /// 坎普垂出功率值转电压值
        /// </summary>
        /// <param name="w">
        /// 坎普垂出功率值
        /// </param>
        /// <returns></returns>
        public double WtoVp(double w)
        {
            // Inverse of VptoW, rounded to two decimals and floored at 1. Example: 50 W at load 8
            // gives √400 = 20.0.
            var temp = System.Math.Round(System.Math.Sqrt(w * LoadData), 2);
            if (temp < 1)
            {
                temp = 1;
            }
            return temp;
        }
        private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Later binding updates are stored without conversion until the next Loaded, which
            // binds and initializes everything again.
            isload = false;
        }
        /// <summary>
        /// 滚轮滚动时按滚动格数调整滑块数值
        /// </summary>
        private void slider_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            var slider = sender as System.Windows.Controls.Slider;
            var value = slider.Value;
            // Delta is an int, so this is integer division. One 120-unit notch moves the value by
            // 1, 240 moves it by 2, and a partial delta of 60 moves it by 0.
            value += e.Delta / 120;
            if (value > slider.Maximum)
            {
                value = slider.Maximum;
            }
            else if (value < slider.Minimum)
            {
                value = slider.Minimum;
            }
            slider.Value = value;
        }

        /// <summary>
        /// Must be called before Loaded, because bindingCHdata reads CHdata only during Loaded.
        /// </summary>
        public void setCHdata(上位机控制程序1.Variable.Channels_out data)
        {
            CHdata = data;
        }
        /// <summary>
        /// 绑定参数
        /// </summary>
        public void bindingCHdata()
        {
            if (CHdata == null)
            {
                return;
            }
            // Channel limits, rounded to one decimal. They feed the slider, numeric box and level
            // display maxima.
            maxVp = System.Math.Round((double)CHdata.peak_max, 1);
            maxVr = System.Math.Round((double)CHdata.RMS_max, 1);

            var loadBind = new System.Windows.Data.Binding("LoadData");
            loadBind.Source = CHdata;
            loadBind.Mode = System.Windows.Data.BindingMode.TwoWay;
            loadBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            // Binding.Delay holds back writes from this control to CHdata until 50 ms pass with no
            // further change. Updates from CHdata to the control are not delayed.
            loadBind.Delay = 50;
            SetBinding(LoadDataProperty, loadBind);

            var peakValueBind = new System.Windows.Data.Binding("Peak_Value");
            peakValueBind.Source = CHdata;
            peakValueBind.Mode = System.Windows.Data.BindingMode.TwoWay;
            peakValueBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            peakValueBind.Delay = 50;
            SetBinding(PeakValueProperty, peakValueBind);

            var peakKeeptimeBind = new System.Windows.Data.Binding("Peak_KeepTime");
            peakKeeptimeBind.Source = CHdata;
            peakKeeptimeBind.Mode = System.Windows.Data.BindingMode.TwoWay;
            peakKeeptimeBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            peakKeeptimeBind.Delay = 50;
            SetBinding(PeakKeeptimeProperty, peakKeeptimeBind);

            var peakEndtimeBind = new System.Windows.Data.Binding("Peak_endTime");
            peakEndtimeBind.Source = CHdata;
            peakEndtimeBind.Mode = System.Windows.Data.BindingMode.TwoWay;
            peakEndtimeBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            peakEndtimeBind.Delay = 50;
            SetBinding(PeakEndtimeProperty, peakEndtimeBind);

            var RMSValueBind = new System.Windows.Data.Binding("RMS_Value");
            RMSValueBind.Source = CHdata;
            RMSValueBind.Mode = System.Windows.Data.BindingMode.TwoWay;
            RMSValueBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            RMSValueBind.Delay = 50;
            SetBinding(RMSValueProperty, RMSValueBind);

            var RMSStarttimeBind = new System.Windows.Data.Binding("RMS_StartTime");
            RMSStarttimeBind.Source = CHdata;
            RMSStarttimeBind.Mode = System.Windows.Data.BindingMode.TwoWay;
            RMSStarttimeBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            RMSStarttimeBind.Delay = 50;
            SetBinding(RMSStarttimeProperty, RMSStarttimeBind);

            var RMSEndtimeBind = new System.Windows.Data.Binding("RMS_endTime");
            RMSEndtimeBind.Source = CHdata;
            RMSEndtimeBind.Mode = System.Windows.Data.BindingMode.TwoWay;
            RMSEndtimeBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            RMSEndtimeBind.Delay = 50;
            SetBinding(RMSEndtimeProperty, RMSEndtimeBind);

            // The flag bindings have no delay, so a toggle reaches CHdata immediately.
            var peak_BypassBind = new System.Windows.Data.Binding("Peak_Bypass");
            peak_BypassBind.Source = CHdata;
            peak_BypassBind.Mode = System.Windows.Data.BindingMode.TwoWay;
            peak_BypassBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            SetBinding(peak_BypassProperty, peak_BypassBind);

            var RMS_BypassBind = new System.Windows.Data.Binding("RMS_Bypass");
            RMS_BypassBind.Source = CHdata;
            RMS_BypassBind.Mode = System.Windows.Data.BindingMode.TwoWay;
            RMS_BypassBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            SetBinding(RMS_BypassProperty, RMS_BypassBind);

            var RMS_isAutoBind = new System.Windows.Data.Binding("RMS_Auto");
            RMS_isAutoBind.Source = CHdata;
            RMS_isAutoBind.Mode = System.Windows.Data.BindingMode.TwoWay;
            RMS_isAutoBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            SetBinding(RMS_isAutoProperty, RMS_isAutoBind);

            // V and LimitdB are only read from CHdata and never written back.
            var VBind = new System.Windows.Data.Binding("CHV");
            VBind.Source = CHdata;
            VBind.Mode = System.Windows.Data.BindingMode.OneWay;
            VBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            SetBinding(VProperty, VBind);

            var LimitdBBind = new System.Windows.Data.Binding("LimitdB");
            LimitdBBind.Source = CHdata;
            LimitdBBind.Mode = System.Windows.Data.BindingMode.OneWay;
            LimitdBBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            SetBinding(LimitdBProperty, LimitdBBind);
        }

        /// <summary>
        /// 设置Level的参数
        /// </summary>
        public void level_binding()
        {
            // Gives the level display the slider minimums and the current maxima before its
            // bindings are set.
            ll_out1.setMinNum(slider_RMS_out1.Minimum,slider_peak_out1.Minimum);
            ll_out1.MaxRMS = maxVr;
            ll_out1.MaxPeak = maxVp;

            //绑定合并的控制器X
            var VBind = new System.Windows.Data.Binding("V");
            VBind.Source = this;
            VBind.Mode = System.Windows.Data.BindingMode.OneWay;
            VBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            // All bindings to ll_out1 are one-way, so the level display reflects this control's
            // values and never changes them.
            ll_out1.SetBinding(上位机控制程序1.MyControls.LimiterLevel.VProperty, VBind);

            //绑定合并的控制器X
            var RMS_BypassBind = new System.Windows.Data.Binding("RMS_Bypass");
            RMS_BypassBind.Source = this;
            RMS_BypassBind.Mode = System.Windows.Data.BindingMode.OneWay;
            RMS_BypassBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            ll_out1.SetBinding(上位机控制程序1.MyControls.LimiterLevel.RMS_BypassProperty, RMS_BypassBind);
            //绑定合并的控制器
            var peak_BypassBind = new System.Windows.Data.Binding("peak_Bypass");
            peak_BypassBind.Source = this;
            peak_BypassBind.Mode = System.Windows.Data.BindingMode.OneWay;
            peak_BypassBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            ll_out1.SetBinding(上位机控制程序1.MyControls.LimiterLevel.peak_BypassProperty, peak_BypassBind);

            //绑定合并的控制器
            var RMSValueBind = new System.Windows.Data.Binding("RMSValue");
            RMSValueBind.Source = this;
            RMSValueBind.Mode = System.Windows.Data.BindingMode.OneWay;
            RMSValueBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            ll_out1.SetBinding(上位机控制程序1.MyControls.LimiterLevel.RMSValueProperty, RMSValueBind);
            //绑定合并的控制器
            var PeakValueBind = new System.Windows.Data.Binding("PeakValue");
            PeakValueBind.Source = this;
            PeakValueBind.Mode = System.Windows.Data.BindingMode.OneWay;
            PeakValueBind.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            ll_out1.SetBinding(上位机控制程序1.MyControls.LimiterLevel.PeakValueProperty, PeakValueBind);
            
            
        }
    }
}
