/*
 * Edits one output channel's limiter, which has a peak stage and an RMS stage, each with a
 * voltage, a power, two time values and a bypass flag, plus a load value, an auto flag and live
 * level readings. The control's dependency properties sit between two binding layers: ViewBinding
 * ties the sliders, check boxes, numeric boxes and level meter to them, and CHDataBinding ties
 * them to the Variable.Channels_out object passed to setCHOutData. When a voltage, a power or the
 * load changes, MyPropertyChanged keeps the peak voltage at least 1.414 times the RMS voltage and
 * recomputes both powers from the voltages and the load. setCHOutData or setMAX has to run before
 * the Loaded event, because the limits and the channel bindings are read only then.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// Interaction logic for LimiterView.xaml
    /// </summary>
    public partial class LimiterView : UserControl
    {
        /// <summary>
        /// Only LoadData, the two voltages and the two powers register MyPropertyChanged, so only
        /// they drive the cross-updates. The time, bypass and auto properties just pass values
        /// between the view and the channel.
        /// </summary>
        public static readonly DependencyProperty LoadDataProperty =
            DependencyProperty.Register("LoadData", typeof(double), typeof(LimiterView), new PropertyMetadata((double)8, MyPropertyChanged));
        public static readonly DependencyProperty PeakValueProperty =
            DependencyProperty.Register("PeakValue", typeof(double), typeof(LimiterView), new PropertyMetadata((double)15, MyPropertyChanged));
        public static readonly DependencyProperty PeakPowerProperty =
            DependencyProperty.Register("PeakPower", typeof(double), typeof(LimiterView), new PropertyMetadata((double)15, MyPropertyChanged));
        public static readonly DependencyProperty PeakKeeptimeProperty =
            DependencyProperty.Register("PeakKeeptime", typeof(double), typeof(LimiterView), new PropertyMetadata((double)1, null));
        public static readonly DependencyProperty PeakEndtimeProperty =
            DependencyProperty.Register("PeakEndtime", typeof(double), typeof(LimiterView), new PropertyMetadata((double)1, null));
        public static readonly DependencyProperty RMSValueProperty =
            DependencyProperty.Register("RMSValue", typeof(double), typeof(LimiterView), new PropertyMetadata((double)10, MyPropertyChanged));
        public static readonly DependencyProperty RMSPowerProperty =
            DependencyProperty.Register("RMSPower", typeof(double), typeof(LimiterView), new PropertyMetadata((double)10, MyPropertyChanged));
        public static readonly DependencyProperty RMSStarttimeProperty =
            DependencyProperty.Register("RMSStarttime", typeof(double), typeof(LimiterView), new PropertyMetadata((double)1, null));
        public static readonly DependencyProperty RMSEndtimeProperty =
            DependencyProperty.Register("RMSEndtime", typeof(double), typeof(LimiterView), new PropertyMetadata((double)1, null));
        public static readonly DependencyProperty peak_BypassProperty =
            DependencyProperty.Register("peak_Bypass", typeof(bool), typeof(LimiterView), new PropertyMetadata(false, null));
        public static readonly DependencyProperty RMS_BypassProperty =
            DependencyProperty.Register("RMS_Bypass", typeof(bool), typeof(LimiterView), new PropertyMetadata(false, null));
        public static readonly DependencyProperty RMS_isAutoProperty =
           DependencyProperty.Register("RMS_isAuto", typeof(bool), typeof(LimiterView), new PropertyMetadata(false, null));
        public static readonly DependencyProperty RMSAuto_EnableProperty =
            DependencyProperty.Register("RMSAuto_Enable", typeof(bool), typeof(LimiterView), new PropertyMetadata(true, null));
        /// <summary>
        /// V has no callback. It only carries the channel's live level through to the level meter.
        /// </summary>
        public static readonly DependencyProperty VProperty =
            DependencyProperty.Register("V", typeof(double), typeof(LimiterView), new UIPropertyMetadata(0.0));
        /// <summary>
        /// LimitdB changes start a short slider animation in LimitdBPropertyChanged instead of
        /// setting the slider directly.
        /// </summary>
        public static readonly DependencyProperty LimitdBProperty =
            DependencyProperty.Register("LimitdB", typeof(double), typeof(LimiterView), new UIPropertyMetadata(0.0, LimitdBPropertyChanged));
        
        /// <summary>
        /// Set while MyPropertyChanged is running. The setters it calls change other registered
        /// properties, and those nested callbacks return at once, so one user edit causes one round
        /// of adjustments instead of recursing.
        /// </summary>
        bool IsWaitChange;
        /// <summary>
        /// Upper limits for the peak and RMS voltages, used by the controls and by the clamps in
        /// setRMSValue, setPeakValue, setRMSPower and setPeakPower. These defaults hold until
        /// setMAX or setCHOutData replaces them.
        /// </summary>
        private double maxVp = 70.8;
        private double maxVr = 50.1;
        /// <summary>
        /// Stays null until setCHOutData is called. While it is null, CHDataBinding binds nothing
        /// and the control works only on its own defaults.
        /// </summary>
        Variable.Channels_out choutData = null;
        public LimiterView()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Order matters: InitControlValue sets the slider minimum and maximum values that
            // level_binding (called from ViewBinding) copies into the level meter. The channel
            // bindings come last, so their first values go through controls that already have
            // their ranges.
            InitControlValue();
            ViewBinding();
            CHDataBinding();
            // Disables both bypass check boxes when MaxGain is above 45 or IsWhole returns false.
            // Either case is overridden when getDebugNum returns 1.
            if((QuanJu.Basic1.MaxGain>45||!Uesr.IsWhole())&&Uesr.getDebugNum()!=1)
            {
                cb_RMS.IsEnabled = false;
                cb_Peak.IsEnabled = false;
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }
        private void slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slder = sender as Slider;
            double wheel = slder.Value;
            // One standard wheel notch reports a Delta of 120, so each notch moves the value by
            // 0.1. For example, 10.0 goes to 10.1 on one notch up and to 9.9 on one notch down,
            // and the result is then clamped to the slider's range.
            wheel += (double)e.Delta / 120 * 0.1;
            if (wheel > slder.Maximum)
                wheel = slder.Maximum;
            else if (wheel < slder.Minimum)
                wheel = slder.Minimum;
            slder.Value = wheel;
        }
        public void setMAX(double MVp, double MVr)
        {
            // Rounded to one decimal, so 70.84 is stored as 70.8. The new limits reach the
            // controls only when InitControlValue and level_binding run on Loaded.
            maxVp = Math.Round(MVp, 1);
            maxVr = Math.Round(MVr, 1);
        }
        /// <summary>
        /// Gives the numeric boxes and sliders of each stage the same range. The peak voltage runs
        /// from 1.4 to maxVp and the RMS voltage from 1 to maxVr.
        /// </summary>
        public void InitControlValue()
        {
            nb_Peak_Value.max = maxVp;
            nb_RMS_Value.max = maxVr;
            slider_Peak.Maximum = maxVp;
            slider_RMS.Maximum = maxVr;
            nb_Peak_Value.min = 1.4;
            nb_RMS_Value.min = 1;
            slider_Peak.Minimum = 1.4;
            slider_RMS.Minimum = 1;
        }
        #region 控件绑定
        public void ViewBinding()
        {
            Binding bind;
            // Two-way with PropertyChanged, so every slider movement writes RMSValue at once and
            // fires MyPropertyChanged. The adjusted value then flows back to the slider and
            // numeric box.
            bind = new Binding("RMSValue") { Source = this };
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.slider_RMS.SetBinding(Slider.ValueProperty, bind);

            bind = new Binding("PeakValue") { Source = this };
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.slider_Peak.SetBinding(Slider.ValueProperty, bind);

            bind = new Binding("RMS_Bypass") { Source = this };
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The check box state passes through contrary_bool in both directions before it
            // reaches RMS_Bypass. The peak check box below works the same way.
            bind.Converter = new contrary_bool();
            this.cb_RMS.SetBinding(CheckBox.IsCheckedProperty, bind);


            bind = new Binding("peak_Bypass") { Source = this };
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Converter = new contrary_bool();
            this.cb_Peak.SetBinding(CheckBox.IsCheckedProperty, bind);

            // Two-way on IsEnabled, so RMSAuto_Enable decides whether the auto check box can be
            // clicked at all. Its default is true.
            bind = new Binding("RMSAuto_Enable") { Source = this };
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ck_RMS_Auto.SetBinding(CheckBox.IsEnabledProperty, bind);

            bind = new Binding("RMS_isAuto") { Source = this };
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ck_RMS_Auto.SetBinding(CheckBox.IsCheckedProperty, bind);

            setNumericBoxBinding(nb_Load, "LoadData");
            setNumericBoxBinding(nb_RMS_Value, "RMSValue");
            setNumericBoxBinding(nb_RMS_power, "RMSPower");
            setNumericBoxBinding(nb_RMS_Attack, "RMSStarttime");
            setNumericBoxBinding(nb_RMS_end, "RMSEndtime");
            setNumericBoxBinding(nb_Peak_Value, "PeakValue");
            setNumericBoxBinding(nb_Peak_powr, "PeakPower");
            setNumericBoxBinding(nb_Peak_keep, "PeakKeeptime");
            setNumericBoxBinding(nb_Peak_end, "PeakEndtime");

            level_binding();
        }
        /// <summary>
        /// Binds a numeric box's number to the named property of this control, two-way, updating on
        /// every change, just as the sliders do.
        /// </summary>
        public void setNumericBoxBinding(Page.NumericBox nbox, string name)
        {
            Binding bind;
            bind = new Binding(name) { Source = this };
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nbox.SetBinding(Page.NumericBox.numberProperty, bind);
        }
        public void level_binding()
        {
            // The minimum and maximum values are copied into the meter once, here, so later
            // changes to maxVp or maxVr do not reach it until this runs again.
            ll_out.IsDisplaydB = true;
            ll_out.setMinNum(slider_RMS.Minimum, slider_Peak.Minimum);
            ll_out.MaxRMS = this.maxVr;
            ll_out.MaxPeak = this.maxVp;

            Binding bind;

            // These meter bindings are one-way: the meter only displays the level, the bypass
            // states and the two thresholds, and never writes them back.
            bind = new Binding("V") { Source = this };
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out.SetBinding(MyControls.LimiterLevel.VProperty, bind);

            bind = new Binding("RMS_Bypass") { Source = this };
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out.SetBinding(MyControls.LimiterLevel.RMS_BypassProperty, bind);

            bind = new Binding("peak_Bypass") { Source = this };
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out.SetBinding(MyControls.LimiterLevel.peak_BypassProperty, bind);

            bind = new Binding("RMSValue") { Source = this };
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out.SetBinding(MyControls.LimiterLevel.RMSValueProperty, bind);

            bind = new Binding("PeakValue") { Source = this };
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out.SetBinding(MyControls.LimiterLevel.PeakValueProperty, bind);

            // la_limit shows the raw LimitdB value as text, while sl_Limit gets the animated value
            // from LimitdBPropertyChanged.
            bind = new Binding("LimitdB") { Source = this };
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            la_limit.SetBinding(ContentProperty, bind);
        }
        public void CHDataBinding()
        {
            // Without a channel there is nothing to bind to, so the control keeps its own values
            // and the level and limit readings stay at 0.
            if (choutData == null)
                return;
            // Here this control is the binding target and choutData is the source. Together with
            // ViewBinding this makes a chain: the slider or box updates the control's property,
            // which updates the channel's property.
            Binding bing = new Binding("LoadData") { Source = choutData };
            bing.Mode = BindingMode.TwoWay;
            bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Delay holds the write back to the channel until the value has stayed the same for 50
            // ms. A slider drag therefore updates the channel once it pauses, not on every step,
            // while the control itself still updates right away.
            bing.Delay = 50;
            this.SetBinding(LoadDataProperty, bing);

            bing = new Binding("Peak_Value") { Source = choutData };
            bing.Mode = BindingMode.TwoWay;
            bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bing.Delay = 50;
            this.SetBinding(PeakValueProperty, bing);

            bing = new Binding("Peak_KeepTime") { Source = choutData };
            bing.Mode = BindingMode.TwoWay;
            bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bing.Delay = 50;
            this.SetBinding(PeakKeeptimeProperty, bing);

            bing = new Binding("Peak_endTime") { Source = choutData };
            bing.Mode = BindingMode.TwoWay;
            bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bing.Delay = 50;
            this.SetBinding(PeakEndtimeProperty, bing);

            bing = new Binding("RMS_Value") { Source = choutData };
            bing.Mode = BindingMode.TwoWay;
            bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bing.Delay = 50;
            this.SetBinding(RMSValueProperty, bing);

            bing = new Binding("RMS_StartTime") { Source = choutData };
            bing.Mode = BindingMode.TwoWay;
            bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bing.Delay = 50;
            this.SetBinding(RMSStarttimeProperty, bing);

            bing = new Binding("RMS_endTime") { Source = choutData };
            bing.Mode = BindingMode.TwoWay;
            bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bing.Delay = 50;
            this.SetBinding(RMSEndtimeProperty, bing);

            // The bypass and auto flags have no delay, so a click reaches the channel at once.
            bing = new Binding("Peak_Bypass") { Source = choutData };
            bing.Mode = BindingMode.TwoWay;
            bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(peak_BypassProperty, bing);

            bing = new Binding("RMS_Bypass") { Source = choutData };
            bing.Mode = BindingMode.TwoWay;
            bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(RMS_BypassProperty, bing);

            bing = new Binding("RMS_Auto") { Source = choutData };
            bing.Mode = BindingMode.TwoWay;
            bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(RMS_isAutoProperty, bing);

            // The live level and limit readings flow only from the channel into this control.
            bing = new Binding("CHV") { Source = choutData };
            bing.Mode = BindingMode.OneWay;
            bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(VProperty, bing);

            bing = new Binding("LimitdB") { Source = choutData };
            bing.Mode = BindingMode.OneWay;
            bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(LimitdBProperty, bing);

        }

        public void setCHOutData(Variable.Channels_out choutData,string name)
        {
            // The channel's own maximum values replace any earlier setMAX values. They are stored
            // without rounding, and the bindings themselves are made later by CHDataBinding on
            // Loaded.
            this.choutData = choutData;
            maxVr = choutData.RMS_max;
            maxVp = choutData.peak_max;
            title_lable.Content = " "+name;
        }
        #endregion

        public double dBtoVp(double dB)
        {
            // Converts decibels to a voltage ratio, 10^(dB/20), rounded to one decimal. For
            // example, 20 dB gives 10.0 and 6 dB gives 1.995, which rounds to 2.0.
            return Math.Round(Math.Pow(10, (dB) / 20.0),1);
        }
        private double VtoW(double v)
        {
            // Voltages below 1 are not computed and give 1 W.
            if (v < 1.0)
                return 1;
            // Power is V squared divided by the load, rounded to whole watts with Math.Round's
            // default banker's rounding. For example, 10 V at a load of 8 gives 100 / 8 = 12.5,
            // which rounds to 12, and 15 V gives 225 / 8 = 28.125, which rounds to 28. A result
            // below 1 is raised to 1.
            double w = Math.Round(Math.Pow(v, 2) / LoadData, 0);
            if (w < 1)
                w = 1;
            return w;
        }
        public double WtoV(double w)
        {
            // The inverse of VtoW, rounded to two decimals and at least 1. For example, 12 W at a
            // load of 8 gives the square root of 96, which is 9.80 V. So a round trip from 10 V to
            // 12 W and back lands on 9.80 V, not 10 V.
            double v = Math.Round(Math.Sqrt(w * LoadData), 2);
            if (v < 1)
                v = 1; ;
            return v;
        }
        private void getAuto()
        {
            // Finds the channel through whatever source the RMSEndtime binding resolved to, then
            // sets its RMS_Auto to the opposite of the auto check box state. A missing binding or
            // a null IsChecked throws inside the try block.
            BindingExpression bindEx = BindingOperations.GetBindingExpression(this, RMSEndtimeProperty);
            try
            {
                ((Variable.Channels_out)bindEx.ResolvedSource).RMS_Auto = (bool)ck_RMS_Auto.IsChecked == true ? false : true;
            }catch(Exception ex)
            {
                // Any failure is caught and only written to the console, so RMS_Auto is simply
                // left unchanged.
                Console.WriteLine(ex.Data);
            }
        }
        public void setRMSValue()
        {
            // Keeps the peak at least 1.414 times the RMS voltage by raising the peak. For
            // example, with RMS at 12 and peak at 15, 15 / 1.414 is 10.61, which is below 12, so
            // the peak becomes 16.97, or maxVp if that is lower.
            if (RMSValue > PeakValue / 1.414)
            {
                double v = Math.Round(RMSValue * 1.414, 2);
                if (v > maxVp)
                    v = maxVp;
                this.PeakValue = v;
            }
            // Runs even when no voltage moved, so the shown powers always follow the current
            // voltages and load.
            refreshPower();
        }
        public void setPeakValue()
        {
            // The mirror rule: a peak that drops below 1.414 times the RMS voltage pulls the RMS
            // voltage down. For example, with RMS at 10, setting the peak to 12 is below 14.14, so
            // the RMS voltage becomes 12 / 1.414 = 8.49.
            if (PeakValue < RMSValue * 1.414)
            {
                double v1 = Math.Round(PeakValue / 1.414, 2);
                // The result is clamped to the RMS range of 1 to maxVr. At the 1 V floor, a peak
                // below 1.414 can leave the two slightly out of ratio.
                if (v1 < 1)
                    v1 = 1;
                else if (v1 > maxVr)
                    v1 = maxVr;
                this.RMSValue = v1;
            }
            refreshPower();
        }
        public void setRMSPower()
        {
            // Turns the typed power into a voltage, capped at maxVr. MyPropertyChanged then calls
            // setRMSValue, which fixes the peak and rewrites RMSPower from the new voltage, so the
            // typed power may be replaced by its rounded equivalent.
            double v2 = WtoV(RMSPower);
            if (v2 > maxVr)
                v2 = maxVr;
            this.RMSValue = v2;
        }
        public void setPeakPower()
        {
            double v3 = WtoV(PeakPower);
            if (v3 > maxVp)
                v3 = maxVp;
            this.PeakValue = v3;
        }
        public void refreshPower()
        {
            // Both powers are recomputed from the voltages. The voltages are the primary values,
            // and the powers follow them.
            this.RMSPower = VtoW(RMSValue);
            this.PeakPower = VtoW(PeakValue);
        }

        /// <summary>
        /// WPF bindings call SetValue directly and skip these wrappers, so any logic added to a
        /// setter would not run for bound changes. Put such logic in the property-changed callbacks
        /// instead.
        /// </summary>
        public double LoadData
        {
            get { return (double)GetValue(LoadDataProperty); }
            set { SetValue(LoadDataProperty, value); }
        }
        public double PeakValue
        {
            get { return (double)GetValue(PeakValueProperty); }
            set { SetValue(PeakValueProperty, value); }
        }
        public double PeakPower
        {
            get { return (double)GetValue(PeakPowerProperty); }
            set { SetValue(PeakPowerProperty, value); }
        }
        public double PeakKeeptime
        {
            get { return (double)GetValue(PeakKeeptimeProperty); }
            set { SetValue(PeakKeeptimeProperty, value); }
        }
        public double PeakEndtime
        {
            get { return (double)GetValue(PeakEndtimeProperty); }
            set { SetValue(PeakEndtimeProperty, value); }
        }
        public double RMSValue
        {
            get { return (double)GetValue(RMSValueProperty); }
            set { SetValue(RMSValueProperty, value); }
        }
        public double RMSPower
        {
            get { return (double)GetValue(RMSPowerProperty); }
            set { SetValue(RMSPowerProperty, value); }
        }
        public double RMSStarttime
        {
            get { return (double)GetValue(RMSStarttimeProperty); }
            set { SetValue(RMSStarttimeProperty, value); }
        }
        public double RMSEndtime
        {
            get { return (double)GetValue(RMSEndtimeProperty); }
            set { SetValue(RMSEndtimeProperty, value); }
        }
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
        public bool RMS_isAuto
        {
            get { return (bool)GetValue(RMS_isAutoProperty); }
            set { SetValue(RMS_isAutoProperty, value); }
        }
        public bool RMSAuto_Enable
        {
            get { return (bool)GetValue(RMSAuto_EnableProperty); }
            set { SetValue(RMSAuto_EnableProperty, value); }
        }
        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }
        public double LimitdB
        {
            get { return (double)GetValue(LimitdBProperty); }
            set { SetValue(LimitdBProperty, value); }
        }

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LimiterView el = obj as LimiterView;
            // Nested callbacks caused by the setters below return here, so only the outermost
            // change is handled.
            if (el.IsWaitChange)
                return;
            el.IsWaitChange = true;
            switch (e.Property.Name)
            {
                case "PeakValue": el.setPeakValue();break;
                // The power is first converted and stored as a voltage. The matching voltage rule
                // then runs on that voltage and also refreshes both powers.
                case "PeakPower": { el.setPeakPower(); el.setPeakValue(); }break;
                case "RMSValue": el.setRMSValue(); break;
                case "RMSPower": { el.setRMSPower(); el.setRMSValue(); } break;
                // A new load keeps both voltages and only recomputes the powers.
                case "LoadData":el.refreshPower();break;
                default:break;
            }
            el.IsWaitChange = false; 
        }
        private static void LimitdBPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LimiterView lv = (obj as LimiterView);
            // Moves sl_Limit to the new LimitdB over 0.12 s. HoldEnd keeps the final value after
            // the animation ends, so the animation, not any local value, controls the slider from
            // then on.
            System.Windows.Media.Animation.DoubleAnimation up = new System.Windows.Media.Animation.DoubleAnimation();
            up.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            up.FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd;
            up.To = lv.LimitdB;
            // SnapshotAndReplace starts from the value currently on screen and stops any animation
            // still running, so rapid LimitdB updates glide from one reading to the next without
            // jumping.
            lv.sl_Limit.BeginAnimation(Slider.ValueProperty, up, 
                System.Windows.Media.Animation.HandoffBehavior.SnapshotAndReplace);
        }
    }
}
