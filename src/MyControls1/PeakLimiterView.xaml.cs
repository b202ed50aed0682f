/*
 * A WPF user control for editing a peak limiter: peak voltage, peak power, load, hold and end
 * times, a bypass flag and a level meter. Its Loaded handler sets ranges from maxVp, binds numeric
 * boxes two-way to the control's dependency properties and binds the meter one-way, so setMAX must
 * come before the control loads. PeakValue, PeakPower and LoadData are kept consistent through P =
 * Vp²/R: a change on slider_peak_out1 recomputes power from voltage, and DataPropertyChanged turns
 * a power or load edit back into voltage. The isload and isPLoad_Change flags ignore changes made
 * before loading and changes the code itself causes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// PeakLimiterView.xaml 的交互逻辑
    /// </summary>
    public partial class PeakLimiterView : UserControl
    {
        QuanJu quanju = new QuanJu();
        /// <summary>
        /// Default 8; its callback recomputes PeakPower from PeakValue once the control has loaded.
        /// </summary>
        public static readonly DependencyProperty LoadDataProperty = DependencyProperty.Register("LoadData",
            typeof(double), typeof(上位机控制程序1.MyControls1.PeakLimiterView), new PropertyMetadata((double)8, new PropertyChangedCallback(DataPropertyChanged)));
        public double LoadData
        {
            set { this.SetValue(LoadDataProperty, value); }
            get { return (double)this.GetValue(LoadDataProperty); }
        }
        /// <summary>
        /// Default 15 with no callback; power follows it only through
        /// slider_peak_out1_ValueChanged.
        /// </summary>
        public static readonly DependencyProperty PeakValueProperty = DependencyProperty.Register("PeakValue",
            typeof(double), typeof(上位机控制程序1.MyControls1.PeakLimiterView), new PropertyMetadata(15.0));
        public double PeakValue
        {
            set { this.SetValue(PeakValueProperty, value); }
            get { return (double)this.GetValue(PeakValueProperty); }
        }

        /// <summary>
        /// Default 28; its callback clamps the power and converts it back into PeakValue.
        /// </summary>
        public static readonly DependencyProperty PeakPowerProperty = DependencyProperty.Register("PeakPower",
            typeof(double), typeof(上位机控制程序1.MyControls1.PeakLimiterView), new PropertyMetadata((double)28,new PropertyChangedCallback(DataPropertyChanged)));
       public double PeakPower
        {
            set { this.SetValue(PeakPowerProperty, value); }
            get { return (double)this.GetValue(PeakPowerProperty); }
        }

        public static readonly DependencyProperty PeakKeeptimeProperty = DependencyProperty.Register("PeakKeeptime",
            typeof(double), typeof(上位机控制程序1.MyControls1.PeakLimiterView), new PropertyMetadata(1.0));
        public double PeakKeeptime
        {
            set { this.SetValue(PeakKeeptimeProperty, value); }
            get { return (double)this.GetValue(PeakKeeptimeProperty); }
        }

        public static readonly DependencyProperty PeakEndtimeProperty = DependencyProperty.Register("PeakEndtime",
            typeof(double), typeof(上位机控制程序1.MyControls1.PeakLimiterView), new PropertyMetadata(1.0));
        public double PeakEndtime
        {
            set { this.SetValue(PeakEndtimeProperty, value); }
            get { return (double)this.GetValue(PeakEndtimeProperty); }
        }

        /// <summary>
        /// Forwarded one-way to the meter's bypass property by level_binding.
        /// </summary>
        public static readonly DependencyProperty peak_BypassProperty = DependencyProperty.Register("peak_Bypass",
            typeof(bool), typeof(上位机控制程序1.MyControls1.PeakLimiterView), new PropertyMetadata((bool)false));
        public bool peak_Bypass
        {
            set { this.SetValue(peak_BypassProperty, value); }
            get { return (bool)this.GetValue(peak_BypassProperty); }
        }
        public static readonly DependencyProperty VProperty
            = DependencyProperty.Register("V", typeof(double),
                typeof(MyControls1.PeakLimiterView), new UIPropertyMetadata((double)0));
        public double V
        {
            set { SetValue(VProperty, value); }
            get { return (double)this.GetValue(VProperty); }
        }
        

        /// <summary>
        /// Upper bound for the peak box, the slider and the meter, and through getMaxPower the cap
        /// on PeakPower.
        /// </summary>
        private double maxVp = 37;
        public PeakLimiterView()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// Ranges are set before the bindings push values, and isload is set last so
        /// DataPropertyChanged stays inert while the initial values arrive.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.InitControlValue();
            this.BD1_2();
            this.level_binding();
            isload = true;
        }

        /// <summary>
        /// Only stores the value; the controls pick it up in InitControlValue on the next Loaded.
        /// </summary>
        public void setMAX(double MVp) 
        {
            maxVp = MVp;
        }

        /// <summary>
        /// Peak range is 1.4 to maxVp. peak_limiter is disabled when QuanJu.Basic1.MaxGain exceeds
        /// 45 or Uesr.IsWhole() is false, unless Uesr.getDebugNum() returns 1; nothing here enables
        /// it again.
        /// </summary>
        public void InitControlValue() 
        {
            this.peakValue.max = this.maxVp;         
            this.slider_peak_out1.Maximum = this.maxVp;
            this.peakValue.min = 1.4;
            this.slider_peak_out1.Minimum = 1.4;
             if (((QuanJu.Basic1.MaxGain > 45) ||
                !Uesr.IsWhole()) && Uesr.getDebugNum()!=1)
             { 
                 this.peak_limiter.IsEnabled = false;
             }
        }

        /// <summary>
        /// PropertyChanged triggers write each box's number back to this control immediately, so
        /// the power and load callbacks react to every edit, not only on focus loss.
        /// </summary>
        public void BD1_2() 
        {
            Binding PB = new Binding("LoadData");
            PB.Source = this;
            PB.Mode = BindingMode.TwoWay;
            PB.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.NumB_Load.SetBinding(Page.NumericBox.numberProperty, PB);
            Binding DWP = new Binding("PeakValue");
            DWP.Source = this;
            DWP.Mode = BindingMode.TwoWay;
            DWP.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.peakValue.SetBinding(Page.NumericBox.numberProperty, DWP);
            Binding DWE = new Binding("PeakPower");
            DWE.Source = this;
            DWE.Mode = BindingMode.TwoWay;
            DWE.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.peakPower.SetBinding(Page.NumericBox.numberProperty, DWE);
            Binding DHE = new Binding("PeakKeeptime");
            DHE.Source = this;
            DHE.Mode = BindingMode.TwoWay;
            DHE.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.peak_keep_out1.SetBinding(Page.NumericBox.numberProperty, DHE);
            Binding DLE = new Binding("PeakEndtime");
            DLE.Source = this;
            DLE.Mode = BindingMode.TwoWay;
            DLE.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.peak_end_out1.SetBinding(Page.NumericBox.numberProperty, DLE);
        }

        /// <summary>
        /// The meter gets the slider minimum for both arguments of setMinNum and maxVp as its
        /// maximum; its bindings are one-way, so it only displays.
        /// </summary>
        public void level_binding() 
        {
            this.LLevel.setMinNum(this.slider_peak_out1.Minimum,this.slider_peak_out1.Minimum);
            this.LLevel.setOnlyPeakLimiterView();
            this.LLevel.MaxRMS = maxVp;
            Binding PT = new Binding("V");
            PT.Source = this;
            PT.Mode = BindingMode.OneWay;
            PT.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.LLevel.SetBinding(MyControls.LimiterLevel.VProperty, PT);
 
            Binding RMSPB = new Binding("peak_Bypass");
            RMSPB.Source = this;
            RMSPB.Mode = BindingMode.OneWay;
            RMSPB.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.LLevel.SetBinding(MyControls.LimiterLevel.RMS_BypassProperty, RMSPB);

            Binding RMSVB = new Binding("PeakValue");
            RMSVB.Source = this;
            RMSVB.Mode = BindingMode.OneWay;
            RMSVB.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.LLevel.SetBinding(MyControls.LimiterLevel.RMSValueProperty, RMSVB);
        }

        /// <summary>
        /// The flag makes DataPropertyChanged return at once, so the new power is not converted
        /// back into PeakValue. PeakValue 15 at load 8 gives 225 / 8 = 28.125, stored as 28.
        /// </summary>
        private void slider_peak_out1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            isPLoad_Change = true;
            this.PeakPower = this.getPower();
            isPLoad_Change = false;
        }
        /// <summary>
        /// 10^(dB/20) to one decimal: 20 dB gives 10.0.
        /// </summary>
        public double dBtoVp(double dB)
        {
            double Vp;
            Vp = Math.Round(Math.Pow(10, dB / 20),1);
            return Vp;

        }
        /// <summary>
        /// Lowers 20·log10(vp) by 3 dB, about half the power, before v²/r. vp = 10, r = 8: 17 dB, v
        /// ≈ 7.08, 50.1 / 8 ≈ 6.3.
        /// </summary>
        public double VrtoW(double vp,double r) 
        {
            double dB = Math.Round(Math.Log10(vp),3) * 20 -3;
            double v = Math.Pow(10, dB / 20);
            return Math.Round(Math.Pow(v, 2) / r,1);
        }
        /// <summary>
        /// Rounds to whole watts and never returns less than 1: v = 2 at load 8 gives 0.5, which
        /// rounds to even 0 and is raised to 1.
        /// </summary>
        public double VptoW(double v)
        {
            double p = Math.Round(Math.Pow(v, 2) / this.LoadData,0);
            if (p < 1) p = 1;
            return p;
        }
        /// <summary>
        /// maxVp 37 at load 8 gives 1369 / 8 = 171.125, so 171.
        /// </summary>
        public double getMaxPower() 
        {
            return this.VptoW(this.maxVp);
        }
        public double getPower() 
        {
            return this.VptoW(this.PeakValue);
        }
        /// <summary>
        /// Inverse of VptoW, floored at the slider minimum 1.4: 28 W at load 8 gives √224 ≈ 14.97,
        /// rounded to 15.0.
        /// </summary>
        public double getVp4Power() 
        {
            double vp = Math.Round(Math.Sqrt(this.PeakPower * this.LoadData), 1);
            if (vp < 1.4) vp = 1.4;
            return vp;
         }
        /// <summary>
        /// True only when a is strictly within 0.01 of PeakValue, which absorbs rounding in the
        /// voltage and power conversions.
        /// </summary>
        public bool EqualsVp(double a) 
        {
            bool e = false;
            if (a + 0.01 > this.PeakValue && a - 0.01 < this.PeakValue) { e = true; }
            return e;
        }
        /// <summary>
        /// Clearing isload keeps the callbacks inert while the control is detached; the next Loaded
        /// sets it again.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            isload = false;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // A resource reference rather than a value, so the Tag follows later changes to the
            // "Disable" resource.
            cb.SetResourceReference(Button.TagProperty, "Disable");
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            cb.SetResourceReference(Button.TagProperty, "Enable");
        }

        private void slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            double v = s.Value;
            // Delta / 120 is integer division, so a standard notch moves the value by exactly 1,
            // and a delta below 120 from a fine-grained wheel moves it by 0.
            v += e.Delta / 120;
            if (v > s.Maximum)
            {
                v = s.Maximum;
            }
            else if (v < s.Minimum)
            {
                v = s.Minimum;
            }
            s.Value = v;
        }
        private bool isload = false;
        private bool isPLoad_Change = false;
        
        /// <summary>
        /// The flag is set before any assignment, so the PeakPower and PeakValue writes below
        /// re-enter this callback only to return at once. A load change from 8 to 4 at PeakValue 15
        /// yields 225 / 4 = 56.25, stored as 56. A typed 100 W at load 8 stays under the 171 W cap,
        /// gives √800 ≈ 28.3 V, and power is then recomputed from that rounded voltage: 800.89 / 8
        /// ≈ 100.
        /// </summary>
        private static void DataPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) 
        {
            PeakLimiterView p = obj as PeakLimiterView;
            if (!p.isload || p.isPLoad_Change) return;
            p.isPLoad_Change = true;
            switch (e.Property.Name)
            {
                case "LoadData":
                    p.PeakPower = p.getPower();
                    break;
                case "PeakPower":
                    if (p.PeakPower > p.getMaxPower())
                    {
                           p.PeakPower = p.getMaxPower();
                    }
                    double vp = p.getVp4Power();
                    // PeakValue and the power are rewritten only when the voltage really moves, so
                    // a value within 0.01 keeps the user's number as typed.
                    if (!p.EqualsVp(vp))
                    {
                        p.PeakValue = vp;
                        p.PeakPower = p.getPower();
                    }
                    break;
            }
            p.isPLoad_Change = false;
        }
    }
}
