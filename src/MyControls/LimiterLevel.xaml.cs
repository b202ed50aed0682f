/*
 * Drives a WPF level meter: a slider animates to the current value V, and two bordered markers sit
 * at heights set by their bottom margins to show the RMS and peak thresholds. Marker heights are
 * mapped linearly between the min and max values, or, when IsDisplaydB is set, onto a 40 dB span
 * below MaxRMS or MaxPeak. The Loaded handler records the slider height and places everything, and
 * the TextChanged handlers later re-place a marker or animate the slider. setMinNum,
 * setOnlyPeakLimiterView and IsDisplaydB are read by the Loaded handler, so they take effect on
 * first layout only if set before it runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// LimiterLevel.xaml 的交互逻辑
    /// </summary>
    public partial class LimiterLevel : UserControl
    {
        #region 声明依赖属性PeakValue和RMSValue
        /// <summary>
        /// Both value properties share ValuePropertyChanged, which turns a NaN assignment back into
        /// the previous value.
        /// </summary>
        public readonly static DependencyProperty PeakValueProperty = DependencyProperty.Register("PeakValue", typeof(double), typeof(LimiterLevel),
            new PropertyMetadata((double)15, new PropertyChangedCallback(ValuePropertyChanged)));

        public readonly static DependencyProperty RMSValueProperty = DependencyProperty.Register("RMSValue", typeof(double), typeof(LimiterLevel),
            new PropertyMetadata((double)10, new PropertyChangedCallback(ValuePropertyChanged)));

        public double PeakValue
        {
            get { return (double)this.GetValue(PeakValueProperty); }
            set { this.SetValue(PeakValueProperty, value);}
        }

        public double RMSValue
        {
            get { return (double)this.GetValue(RMSValueProperty); }
            set { this.SetValue(RMSValueProperty, value); }
        }
        #endregion

        #region 声明依赖属性MaxRMS和MaxPeak
        /// <summary>
        /// MaxRMS is the top of the linear RMS scale and the 0 dB reference in dB mode; MaxPeak
        /// plays the same role for the peak marker.
        /// </summary>
        public readonly static DependencyProperty MaxRMSProperty = DependencyProperty.Register("MaxRMS", typeof(double), typeof(LimiterLevel),
            new UIPropertyMetadata((double)71));

        public readonly static DependencyProperty MaxPeakProperty = DependencyProperty.Register("MaxPeak", typeof(double), typeof(LimiterLevel),
            new UIPropertyMetadata((double)89));

        public double MaxRMS
        {
            get { return (double)this.GetValue(MaxRMSProperty); }
            set { this.SetValue(MaxRMSProperty, value); }
        }

        public double MaxPeak
        {
            get { return (double)this.GetValue(MaxPeakProperty); }
            set { this.SetValue(MaxPeakProperty, value); }
        }
        #endregion

        #region 声明依赖属性peak_Bypass和RMS_Bypass
        public readonly static DependencyProperty peak_BypassProperty = DependencyProperty.Register("peak_Bypass", typeof(bool), typeof(LimiterLevel),
            new PropertyMetadata(false));

        public readonly static DependencyProperty RMS_BypassProperty = DependencyProperty.Register("RMS_Bypass", typeof(bool), typeof(LimiterLevel),
            new PropertyMetadata(false));

        public bool peak_Bypass
        {
            get { return (bool)this.GetValue(peak_BypassProperty); }
            set { this.SetValue(peak_BypassProperty, value); }
        }

        public bool RMS_Bypass
        {
            get { return (bool)this.GetValue(RMS_BypassProperty); }
            set { this.SetValue(RMS_BypassProperty, value); }
        }
        #endregion

        #region 声明依赖属性VProperty
        /// <summary>
        /// The default of -1 is not positive, so in dB mode the readout starts at the -40 floor.
        /// </summary>
        public readonly static DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(LimiterLevel),
            new UIPropertyMetadata((double)-1));

        public double V
        {
            get { return (double)this.GetValue(VProperty); }
            set { this.SetValue(VProperty, value); }
        }
        #endregion

        //新值无效时恢复为旧值
        static void ValuePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Only NaN is rejected. Writing back the old value fires this callback again, but with
            // a non-NaN value, so the write-back does not loop.
            double NewV = double.Parse(e.NewValue.ToString());
            if (double.IsNaN(NewV))
            {
                double OldV = double.Parse(e.OldValue.ToString());
                switch (e.Property.Name)
                {
                    case "RMSValue":
                        obj.SetValue(RMSValueProperty, OldV);
                        break;

                    case "PeakValue":
                        obj.SetValue(PeakValueProperty, OldV);
                        break;
                }
            }
        }

        /// <summary>
        /// This stays 0 until the Loaded handler runs, and TextBox_TextChanged skips animating
        /// while it is 0.
        /// </summary>
        private double height = 0;

        /// <summary>
        /// These are the bottoms of the linear scales; a value equal to its minimum puts the marker
        /// at margin 0, and setMinNum replaces them.
        /// </summary>
        private double minPeak = 14.1;
        private double minRMS = 10;
        /// <summary>
        /// LoadDisplaydB overwrites this with 20*log10(MaxRMS), so with MaxRMS 71 it becomes about
        /// 37.0.
        /// </summary>
        private double maxdB = 38;

        private bool isOnlyPeak = false;

        public bool IsDisplaydB = false; //是否显示dB值
        public LimiterLevel()
        {
            InitializeComponent();
            // Makes bindings that have no explicit source resolve against this control's own
            // properties.
            this.DataContext = this;
        }

        public void setMinNum(double min_Peak, double min_RMS)
        {
            this.minRMS = min_RMS;
            this.minPeak = min_Peak;
        }

        /// <summary>
        /// Hides the peak marker and RMS box, shrinks the layout and binds tb_value to V through
        /// fromat_VtoVpString. It also sets isOnlyPeak, which UserControl_Loaded reads to pick the
        /// slider maximum.
        /// </summary>
        public void setOnlyPeakLimiterView()
        {
            this.border_peak.Visibility = System.Windows.Visibility.Collapsed;
            this.tb_RMS.Visibility = System.Windows.Visibility.Collapsed;

            border_RMS.Width = 20;
            gds.Width = 60;

            tb_value.FontSize = 12;
            tb_value.Height = 19;

            Binding binding_tb_value = new Binding("V") { Source = this };
            binding_tb_value.Mode = BindingMode.OneWay;
            binding_tb_value.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding_tb_value.Converter = new fromat_VtoVpString();
            tb_value.SetBinding(TextBox.TextProperty, binding_tb_value);

            this.isOnlyPeak = true;
        }

        #region 格式转换
        public class fromat_VtoVpString : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                double d_value = (double)value;
                // Scales V by 1.414 and rounds to one decimal, so V = 10 shows as "14.1Vp".
                // ConvertBack returns DoNothing because the binding is OneWay.
                d_value = Math.Round(d_value * 1.414, 1);
                return d_value + "Vp";
            }
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return Binding.DoNothing;
            }
        }
        #endregion

        #region 加载完成状态初始化
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            height = sl_ani.ActualHeight;

            if (isOnlyPeak)
            {
                // With the default MaxRMS of 71, the slider tops out at about 50.2.
                sl_ani.Maximum = MaxRMS / 1.414;//只显示Peak值时,设计图上刻度显示位RMS 
            }
            else
            {
                sl_ani.Maximum = MaxRMS;
            }

            // Linear mapping: with minRMS 10 and MaxRMS 71, RMSValue 10 gives margin 0 and 71
            // gives the full height. Values outside that range are not clamped.
            double y = (RMSValue - minRMS) / (MaxRMS - minRMS) * height;
            border_RMS.Margin = new Thickness(0, 0, 0, y);

            y = (PeakValue - minPeak) / (MaxPeak - minPeak) * height;
            border_peak.Margin = new Thickness(0, 0, 0, y);

            LoadDisplaydB();
        }

        private void LoadDisplaydB()
        {
            if (!IsDisplaydB)
                return;
            // dB mode re-ranges the slider to -40..0 and swaps the numeric box for the dB label.
            maxdB = Math.Log10(MaxRMS) * 20;

            tb_value.Visibility = System.Windows.Visibility.Hidden;
            la_dB.Visibility = System.Windows.Visibility.Visible;

            sl_ani.Minimum = -40;
            sl_ani.Maximum = 0;

            if (V > 0)
                la_dB.Content = Math.Round(Math.Log10(V) * 20 - maxdB, 1);
            else
                la_dB.Content = -40;

            double n;
            // The level ratio in dB is divided by 40 and clamped to -1..0. For example, RMSValue
            // 7.1 with MaxRMS 71 gives -20 dB, so n is -0.5 and the margin is half the height. A
            // ratio of 0 gives negative infinity, which is clamped to -1, giving margin 0.
            n = Math.Log10(RMSValue / MaxRMS) * 20 / 40.0;
            if (n > 0)
                n = 0;
            else if (n < -1)
                n = -1;
            this.border_RMS.Margin = new Thickness(0, 0, 0, (n + 1) * height);

            n = Math.Log10(PeakValue / MaxPeak) * 20 / 40.0;
            if (n > 0)
                n = 0;
            else if (n < -1)
                n = -1;
            this.border_peak.Margin = new Thickness(0, 0, 0, (n + 1) * height);
        }
        #endregion

        #region 当前音量变化
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Nothing is animated before the Loaded handler has measured the slider.
            if (height == 0) return;

            // The animation takes 0.12 s and holds its end value. SnapshotAndReplace starts each
            // new animation from the slider's current animated position, so quick successive
            // changes glide rather than jump.
            DoubleAnimation dbAnimation = new DoubleAnimation();
            dbAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.12)); //动画时间
            dbAnimation.FillBehavior = FillBehavior.HoldEnd;//保持动画结束状态
            if (!IsDisplaydB)
            {
                dbAnimation.To = V;
            }
            else
            {
                double value = -40;
                if (V > 0)
                    value = Math.Round(Math.Log10(V) * 20 - maxdB, 1);
                // Only the top is clamped here. Readings below -40 dB are shown as they are in the
                // label, but the slider's Minimum of -40 keeps the thumb at the bottom.
                if (value > 0)
                    value = 0;
                la_dB.Content = value;
                dbAnimation.To = value;
            }
            //更新滑块动画
            sl_ani.BeginAnimation(Slider.ValueProperty, dbAnimation, HandoffBehavior.SnapshotAndReplace);
        }
        #endregion

        #region rms变化
        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            // Before the control loads, height is still 0 and the Loaded handler will place the
            // marker anyway.
            if (!this.IsLoaded) return;
            double y = (RMSValue - minRMS) / (MaxRMS - minRMS) * height;
            // In dB mode the linear result is discarded and recomputed with the same 40 dB clamp
            // used in LoadDisplaydB.
            if (IsDisplaydB)
            {
                y = Math.Log10(RMSValue / MaxRMS) * 20 / 40.0;
                if (y > 0)
                    y = 0;
                else if (y < -1)
                    y = -1;
                y = (y + 1) * height;
            }
            border_RMS.Margin = new Thickness(0, 0, 0, y);
        }
        #endregion

        #region peak变化
        /// <summary>
        /// Mirrors the RMS handler but uses PeakValue, minPeak and MaxPeak, and moves border_peak.
        /// </summary>
        private void TextBox_TextChanged_2(object sender, TextChangedEventArgs e)
        {
            if (!this.IsLoaded) return;
            double y = (PeakValue - minPeak) / (MaxPeak - minPeak) * height;
            if (IsDisplaydB)
            {
                y = Math.Log10(PeakValue / MaxPeak) * 20 / 40.0;
                if (y > 0)
                    y = 0;
                else if (y < -1)
                    y = -1;
                y = (y + 1) * height;
            }
            border_peak.Margin = new Thickness(0, 0, 0, y);
        }
        #endregion
    }
}
