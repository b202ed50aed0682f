/*
 * Edits a peak limiter and an RMS limiter on one channel: each has a threshold voltage, timing
 * values and a bypass flag, all held as dependency properties on the control itself. On Loaded it
 * disables some load options depending on Uesr checks, sets slider and numeric-box ranges from
 * maxVp and maxVr, binds the numeric boxes two-way and the level display one-way to those
 * properties, and only then sets isload so the change handlers start reacting. Moving either
 * slider keeps RMS at or below peak/1.414 by pushing the other value, and refreshes a watts text
 * computed from volts and the selected load value (2, 4 or 8). Typing watts into those texts
 * converts back to volts and writes the property. setMAX must be called before Loaded to change
 * the ranges, because InitControlValue and level_binding read maxVp and maxVr when Loaded runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Peaklimiter.xaml 的交互逻辑
    /// </summary>
    public partial class Peaklimiter : UserControl
    {

        #region startdemo
        /// <summary>
        /// Read for Basic.MaxGain in the Loaded check that can disable both limiter panels.
        /// </summary>
        QuanJu quanju = new QuanJu();
        #endregion

        /// <summary>
        /// False until UserControl_Loaded finishes and again after Unloaded; the slider and text
        /// handlers return early while it is false, so values pushed in while bindings are being
        /// set up do not cascade into the other limiter.
        /// </summary>
        private bool isload;
        /// <summary>
        /// Upper bound for the peak voltage: it becomes the slider Maximum, the numeric box max and
        /// the level display's MaxPeak, and caps values in the handlers; setMAX replaces it.
        /// </summary>
        private double maxVp = 37;
        /// <summary>
        /// Upper bound for the RMS voltage, used like maxVp on the RMS side.
        /// </summary>
        private double maxVr = 34;
        #region property
        /// <summary>
        /// The defaults already satisfy the slider rule: RMS 10 times 1.414 is 14.14, below the
        /// peak default of 15.
        /// </summary>
        public static readonly DependencyProperty PeakValueProperty =
                DependencyProperty.Register("PeakValue", typeof(double), typeof(Peaklimiter), new PropertyMetadata(15.0));
        public double PeakValue
        {
            get { return (double)GetValue(PeakValueProperty); }
            set { SetValue(PeakValueProperty, value); }
        }
        public static readonly DependencyProperty PeakKeeptimeProperty =
                DependencyProperty.Register("PeakKeeptime", typeof(double), typeof(Peaklimiter), new PropertyMetadata(1.0));
        public double PeakKeeptime
        {
            get { return (double)GetValue(PeakKeeptimeProperty); }
            set { SetValue(PeakKeeptimeProperty, value); }
        }
        public static readonly DependencyProperty PeakEndtimeProperty =
                DependencyProperty.Register("PeakEndtime", typeof(double), typeof(Peaklimiter), new PropertyMetadata(1.0));
        public double PeakEndtime
        {
            get { return (double)GetValue(PeakEndtimeProperty); }
            set { SetValue(PeakEndtimeProperty, value); }
        }

        public static readonly DependencyProperty RMSValueProperty =
        DependencyProperty.Register("RMSValue", typeof(double), typeof(Peaklimiter), new PropertyMetadata(10.0));
        public double RMSValue
        {
            get { return (double)GetValue(RMSValueProperty); }
            set { SetValue(RMSValueProperty, value); }
        }
        public static readonly DependencyProperty RMSStarttimeProperty =
                DependencyProperty.Register("RMSStarttime", typeof(double), typeof(Peaklimiter), new PropertyMetadata(1.0));
        public double RMSStarttime
        {
            get { return (double)GetValue(RMSStarttimeProperty); }
            set { SetValue(RMSStarttimeProperty, value); }
        }
        public static readonly DependencyProperty RMSEndtimeProperty =
                DependencyProperty.Register("RMSEndtime", typeof(double), typeof(Peaklimiter), new PropertyMetadata(1.0));
        public double RMSEndtime
        {
            get { return (double)GetValue(RMSEndtimeProperty); }
            set { SetValue(RMSEndtimeProperty, value); }
        }
        /// <summary>
        /// Forwarded one-way to the level display in level_binding, as is RMS_Bypass.
        /// </summary>
        public static readonly DependencyProperty peak_BypassProperty =
                DependencyProperty.Register("peak_Bypass", typeof(bool), typeof(Peaklimiter), new PropertyMetadata(false));
        public bool peak_Bypass
        {
            get { return (bool)GetValue(peak_BypassProperty); }
            set { SetValue(peak_BypassProperty, value); }
        }
        public static readonly DependencyProperty RMS_BypassProperty =
               DependencyProperty.Register("RMS_Bypass", typeof(bool), typeof(Peaklimiter), new PropertyMetadata(false));
        public bool RMS_Bypass
        {
            get { return (bool)GetValue(RMS_BypassProperty); }
            set { SetValue(RMS_BypassProperty, value); }
        }
        public static readonly DependencyProperty RMS_isAutoProperty =
                DependencyProperty.Register("RMS_isAuto", typeof(bool), typeof(Peaklimiter), new PropertyMetadata(false));
        public bool RMS_isAuto
        {
            get { return (bool)GetValue(RMS_isAutoProperty); }
            set { SetValue(RMS_isAutoProperty, value); }
        }

        public static readonly DependencyProperty RMSAuto_EnableProperty =
        DependencyProperty.Register("RMSAuto_Enable", typeof(bool), typeof(Peaklimiter), new PropertyMetadata(true));
        public bool RMSAuto_Enable
        {
            get { return (bool)GetValue(RMSAuto_EnableProperty); }
            set { SetValue(RMSAuto_EnableProperty, value); }
        }

        public static readonly DependencyProperty VProperty =
                      DependencyProperty.Register("V", typeof(double), typeof(Peaklimiter),
                      new UIPropertyMetadata(0.0));
        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }
        #endregion


        /// <summary>
        /// Load value used as the divisor in VptoW and WtoVp; the default 8 matches Radio18, and
        /// RadioButton_Checked replaces it.
        /// </summary>
        private int peak1_RadioValue = 8;


        public Peaklimiter()
        {
            InitializeComponent();
            // Lets XAML bindings that name no source resolve against this control's own
            // properties.
            this.DataContext = this;



        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // With IsYW2to3 the 2 option is disabled, and for the instance named ch3Limiter the 4
            // option too; with IsHS1to3 both are disabled, leaving only Radio18.
            if (Uesr.IsYW2to3())
            {
                Radio12.IsEnabled = false;
                if(this.Name.Equals("ch3Limiter"))
                {
                    Radio14.IsEnabled = false;
                }
                
            }
            else if (Uesr.IsHS1to3())
            {
                Radio12.IsEnabled = false;
                Radio14.IsEnabled = false;
            }


            // Order matters: ranges first, so level_binding can copy the slider minima; bindings
            // next; isload last, so ValueChanged raised by the initial bound values is ignored.
            InitControlValue();
            BD1_2();
            level_binding();
            isload = true;
            #region//test
            // Both limiter panels are disabled when MaxGain exceeds 45 or IsWhole is false, unless
            // getDebugNum returns 1.
            if (quanju.Basic.MaxGain > 45 || !Uesr.IsWhole())
            {
                if (Uesr.getDebugNum() != 1)
                {
                    RMS_limiter.IsEnabled =false ;
                    peak_limiter.IsEnabled = false;
                }
            }
            #endregion
        }

        /// <summary>
        /// Rounds to one decimal, so 37.26 becomes 37.3; an already loaded control keeps its old
        /// ranges until InitControlValue and level_binding run again.
        /// </summary>
        public void setMAX(double MVp, double MVr)
        {
            maxVp = Math.Round(MVp, 1);
            maxVr = Math.Round(MVr, 1);
        }
        public void InitControlValue()
        {

            double MaxGain = quanju.Basic.MaxGain;
            peak_out1.max = maxVp;
            RMS_out1.max = maxVr;

            slider_peak_out1.Maximum = maxVp;
            slider_RMS_out1.Maximum = maxVr;

     
            // The peak floor 1.4 is the RMS floor 1 times 1.414, rounded to one decimal.
            peak_out1.min = 1.4;
            RMS_out1.min = 1;

            slider_peak_out1.Minimum = 1.4;
            slider_RMS_out1.Minimum = 1;
            RMS_out1.text.FontSize = 13;
            peak_out1.text.FontSize = 13;
         
        
            // Math.Round rounds halves to even, so with the defaults and load 8 peak gives 225/8 =
            // 28.125 → 28 and RMS gives 100/8 = 12.5 → 12.
            peak_powr_out1.Text = VptoW(PeakValue, peak1_RadioValue).ToString();
            RMS_powr_out1.Text = VptoW(RMSValue, peak1_RadioValue).ToString();

        }



        /// <summary>
        /// Binds six numeric boxes two-way with a PropertyChanged trigger, so each edit in a box is
        /// written to the matching property at once and code changes to the property show in the
        /// box.
        /// </summary>
        public void BD1_2()
        {

            Binding peakima = new Binding("PeakValue")
            {
                Source = this
            };
            peakima.Mode = BindingMode.TwoWay;
            peakima.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            peak_out1.SetBinding(Page.NumericBox.numberProperty, peakima);

            Binding RMSima = new Binding("RMSValue")
            {
                Source = this
            };
            RMSima.Mode = BindingMode.TwoWay;
            RMSima.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            RMS_out1.SetBinding(Page.NumericBox.numberProperty, RMSima);

            Binding RMSAttackima = new Binding("RMSStarttime")
            {
                Source = this
            };
            RMSAttackima.Mode = BindingMode.TwoWay;
            RMSAttackima.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            RMS_Attack_out1.SetBinding(Page.NumericBox.numberProperty, RMSAttackima);

            Binding peakKeepima = new Binding("PeakKeeptime")
            {
                Source = this
            };
            peakKeepima.Mode = BindingMode.TwoWay;
            peakKeepima.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            peak_keep_out1.SetBinding(Page.NumericBox.numberProperty, peakKeepima);

            Binding peakendima = new Binding("PeakEndtime")
            {
                Source = this
            };
            peakendima.Mode = BindingMode.TwoWay;
            peakendima.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            peak_end_out1.SetBinding(Page.NumericBox.numberProperty, peakendima);
 
            Binding RMSima_EndTime = new Binding("RMSEndtime")
            {
                Source = this
            };
            RMSima_EndTime.Mode = BindingMode.TwoWay;
            RMSima_EndTime.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            RMS_end_out1.SetBinding(Page.NumericBox.numberProperty, RMSima_EndTime);

        }





        /// <summary>
        /// Must run after InitControlValue, because the level display's minimums (RMS first, then
        /// peak) are taken from the slider minima set there.
        /// </summary>
        public void level_binding()
        {
           
            ll_out1.setMinNum(slider_RMS_out1.Minimum, slider_peak_out1.Minimum);

            ll_out1.MaxRMS = maxVr;
            ll_out1.MaxPeak = maxVp;



            // All five bindings here are one-way: the level display only shows these values and
            // never writes them back.
            Binding out1limiter = new Binding("V")
            {
                Source = this
            };
            out1limiter.Mode = BindingMode.OneWay;
            out1limiter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out1.SetBinding(LimiterLevel.VProperty, out1limiter);

            Binding RMSBPout1limiter = new Binding("RMS_Bypass")
            {
                Source = this
            };
            RMSBPout1limiter.Mode = BindingMode.OneWay;
            RMSBPout1limiter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out1.SetBinding(LimiterLevel.RMS_BypassProperty, RMSBPout1limiter);

            Binding peakBPout1limiter = new Binding("peak_Bypass")
            {
                Source = this
            };
            peakBPout1limiter.Mode = BindingMode.OneWay;
            peakBPout1limiter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out1.SetBinding(LimiterLevel.peak_BypassProperty, peakBPout1limiter);

            Binding RMSout1limiter = new Binding("RMSValue")
            {
                Source = this
            };
            RMSout1limiter.Mode = BindingMode.OneWay;
            RMSout1limiter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out1.SetBinding(LimiterLevel.RMSValueProperty, RMSout1limiter);

            Binding peakout1limiter = new Binding("PeakValue")
            {
                Source = this
            };
            peakout1limiter.Mode = BindingMode.OneWay;
            peakout1limiter.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ll_out1.SetBinding(LimiterLevel.PeakValueProperty, peakout1limiter);
        }



        /// <summary>
        /// Shared by both sliders and dispatched on the sender's Name; it keeps RMS at or below
        /// peak/1.414 by moving the other limiter's value.
        /// </summary>
        private void slider_peak_out1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!isload)
            {
                return;
            }
            System.Windows.Controls.Slider s = sender as System.Windows.Controls.Slider;
            double Num = s.Value;

            switch (s.Name)
            {
                case "slider_peak_out1":
                    #region slider_peak_out1
                    // An exact peak of 1 skips both the RMS adjustment and the watts refresh.
                    if (PeakValue == 1)
                    {
                        break;
                    }
                    else
                    {
                        // Example: RMS 10 and peak slider moved to 12, 12 < 14.14, so RMS becomes
                        // round(12/1.414, 2) = 8.49, then clamped into 1..maxVr.
                        if (Num < RMSValue * 1.414)
                        {
                            double Reult = Math.Round(Num / 1.414, 2);
                            if (Reult < 1)
                            {
                                Reult = 1;
                            }
                            else if (Reult > maxVr)
                            {
                                Reult = maxVr;
                            }
                            RMSValue = Reult;
                        }
                    }
                    peak_powr_out1.Text = VptoW(Num, peak1_RadioValue).ToString();
                    break;

                #endregion
                case "slider_RMS_out1":
                    // An RMS of exactly 0.7 skips both the peak adjustment and the watts refresh.
                    if (RMSValue == 0.7000)
                    {
                        break;
                    }
                    #region slider_RMS_out1
                    // Compares the RMSValue property, not Num; example: peak 15 and RMS raised to
                    // 11, 15/1.414 ≈ 10.61 < 11, so peak becomes 15.55, capped at maxVp.
                    if (RMSValue > PeakValue / 1.414)
                    {
                        double Reult = Math.Round(RMSValue * 1.414, 2);
                        if (Reult > maxVp)
                        {
                            Reult = maxVp;
                        }
                        PeakValue = Reult;
                    }
                    RMS_powr_out1.Text = VptoW(Num, peak1_RadioValue).ToString();


                    break;
                    #endregion



            }
        }

        /// <summary>
        /// Buttons with null Content are ignored; otherwise both watts texts are recomputed for the
        /// new load, e.g. 15 V on Radio14 gives 225/4 = 56.25 → 56.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {

            System.Windows.Controls.RadioButton ra = sender as System.Windows.Controls.RadioButton;
            if (ra.Content != null)
            {
                peak1_RadioValue = RadioButtonValue(ra);

                peak_powr_out1.Text = VptoW(PeakValue, peak1_RadioValue).ToString();
                RMS_powr_out1.Text = VptoW(RMSValue, peak1_RadioValue).ToString();

            }

        }

        /// <summary>
        /// Maps the button name to a load divisor; any other name falls back to 8.
        /// </summary>
        public int RadioButtonValue(System.Windows.Controls.RadioButton ra)
        {

            switch (ra.Name)
            {
                case "Radio12":
                    return 2;
                case "Radio14":
                    return 4;
                case "Radio18":
                    return 8;

            }
            return 8;
        }

        /// <summary>
        /// 10^(dB/20) rounded to one decimal: 20 dB gives 10.0, 6 dB gives 1.995 → 2.0.
        /// </summary>
        public double dBtoVp(double dB)
        {
            return Math.Round(Math.Pow(10, dB / 20), 1);
        }

        /// <summary>
        /// Takes 20·log10(vp) with the log rounded to three places, subtracts 3 dB, converts back
        /// and squares over r; vp 20 and r 8 give 26.02 − 3 = 23.02 dB, about 14.16 V, 200.5/8 →
        /// 25.1.
        /// </summary>
        public double VrtoW(double vp, double r)
        {

            double AFvp = Math.Round(Math.Log10(vp), 3) * 20 - 3;
            double vrms = Math.Pow(10, AFvp / 20);
            double black = Math.Round(Math.Pow(vrms, 2) / r, 1);
            return black;
        }

        /// <summary>
        /// v²/r rounded to a whole number, never below 1; inputs under 1 return 1 at once. Example:
        /// 37 V at 8 gives 1369/8 = 171.125 → 171.
        /// </summary>
        public double VptoW(double v, double r)
        {
            if (v < 1)
            {
                return 1;
            }
            double black = Math.Round(Math.Pow(v, 2) / r, 0);
            if (black < 1)
            {
                black = 1;
            }
            return black;
        }

        /// <summary>
        /// √(w·r) to two decimals, floored at 1. Because watts are whole numbers the round trip is
        /// not exact: 15 V → 28 W → √224 = 14.97 V.
        /// </summary>
        public double WtoVp(double w, double r)
        {
            double v = Math.Round(Math.Sqrt(w * r), 2);
            if (v < 1)
            {
                v = 1;
            }
            return v;
        }

        /// <summary>
        /// Handlers stay inert until the next Loaded, which also re-runs the range setup and the
        /// bindings.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            isload = false;
        }

        /// <summary>
        /// Returns while the box has keyboard focus, so typed text is applied only once focus
        /// leaves (peak_LostFocus calls this with null arguments, and e is never read); text set by
        /// code while the box lacks focus, such as from the slider handler, also runs the
        /// conversion below.
        /// </summary>
        private void peak_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!isload)
            {
                return;
            }
            TextBox tx = sender as TextBox;
            if (tx.IsKeyboardFocused)
            {
                return;
            }

            // Empty or "NaN" text is reset to VptoW(1, load), which is 1; text that does not parse
            // is left as it is.
            if (tx.Text == "" || tx.Text == null || tx.Text == "NaN")
            {

                tx.Text = VptoW(1, peak1_RadioValue).ToString();
                return;
            }
            double bit;
            if (!double.TryParse(tx.Text, out bit))
            {
                return;
            }
            double Showbit = 0;
            switch (tx.Name)
            {
                case "peak_powr_out1":
                    #region
                    {
                        // Clamps watts to the range VptoW gives for 1.414 V and maxVp; at load 8
                        // the floor is 0.25 → 0, raised to 1, and the ceiling is 171.
                        if (bit > VptoW(maxVp, peak1_RadioValue))
                        {
                            bit = VptoW(maxVp, peak1_RadioValue);
                        }
                        else if (bit < VptoW(1.414, peak1_RadioValue))
                        {
                            bit = VptoW(1.414, peak1_RadioValue);
                        }
                        tx.Text = bit.ToString();

                        Showbit = WtoVp(bit, peak1_RadioValue);
                        if (Showbit > maxVp)
                            Showbit = maxVp;
                        // Writes only when the new volts differ from the current value by 0.01 or
                        // more, so a redisplay that maps back to the same voltage does not move
                        // the property.
                        if (!equalsVp(Showbit, PeakValue))
                        {
                            PeakValue = Showbit;

                        }

                        break;
                    }
                #endregion
                case "RMS_powr_out1":
                    #region
                    // The RMS side clamps to the watts of 1 V and maxVr, then converts back the
                    // same way.
                    if (bit > VptoW(maxVr, peak1_RadioValue))
                    {
                        bit = VptoW(maxVr, peak1_RadioValue);
                    }
                    else if (bit < VptoW(1, peak1_RadioValue))
                    {
                        bit = VptoW(1, peak1_RadioValue);
                    }
                    tx.Text = bit.ToString();

                    Showbit = WtoVp(bit, peak1_RadioValue);
                    if (Showbit > maxVr)
                        Showbit = maxVr;
                    if (!equalsVp(Showbit, RMSValue))
                    {
                        RMSValue = Showbit;

                    }
                    break;
            #endregion

            }


        }

        /// <summary>
        /// By the time LostFocus fires the box no longer has keyboard focus, so the shared handler
        /// does the conversion instead of returning.
        /// </summary>
        private void peak_LostFocus(object sender, RoutedEventArgs e)
        {
            peak_TextChanged(sender, null);
        }

        private void peak_KeyDown(object sender, KeyEventArgs e)
        {
            // Moving focus to the peak slider makes the text box lose focus, which commits the
            // typed value through peak_LostFocus.
            if(e.Key== Key.Return)
            {
                slider_peak_out1.Focus();
            }

        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // A resource reference, not a copied value, so the Tag follows later changes to the
            // "Disable" resource; unchecking switches it to "Enable".
            cb.SetResourceReference(CheckBox.TagProperty, "Disable");

        }


        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            cb.SetResourceReference(CheckBox.TagProperty, "Enable");

        }




        private void slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            double num = s.Value;
            // Delta is an int, so integer division moves one step per standard 120-unit notch, and
            // smaller deltas move nothing; the result is clamped into the slider's range.
            num = num + e.Delta / 120;
            if (num > s.Maximum)
            {
                num = s.Maximum;
            }
            else if (num < s.Minimum)
            {
                num = s.Minimum;
            }
            s.Value = num;
        }


        private void getAuto()
        {
            // Needs a binding set on this control's own RMSEndtime property whose resolved source
            // is a Variable.Channels_out; RMS_Auto is set to the opposite of the check box state.
            BindingExpression expression = BindingOperations.GetBindingExpression(this, Peaklimiter.RMSEndtimeProperty);
            try
            {

                Variable.Channels_out vco = (Variable.Channels_out)expression.ResolvedSource;

                vco.RMS_Auto = (bool)!ck_RMS_Auto.IsChecked;
            }
            catch (Exception ee)
            {
                Console.WriteLine(ee.Data);
            }
        }
        /// <summary>
        /// True when the two values differ by strictly less than 0.01: 14.995 and 15 count as
        /// equal, 14.98 and 15 do not.
        /// </summary>
        public bool equalsVp(double a, double b)
        {
            bool equals = false;

            if (a + 0.01 > b && a - 0.01 < b)
            {
                equals = true;
            }
            return equals;
        }

    }
}
