/*
 * A WPF user control for one channel: a volume slider with a text entry box, a mute box, a level
 * meter driven by animation, and derived gain and sensitivity values. Moving the slider or
 * committing typed text sets Value. A text change elsewhere in the XAML runs setGain_SEN, which
 * turns Value, CPCR and the limits in QuanJu.Basic1 into gain, SEN and SEN1. Changes to CPCR and
 * Bridge rerun that calculation through one shared callback. Bridge also locks and dims the
 * control and raises the bubbling BridgeChange event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// TongDaos.xaml 的交互逻辑
    /// </summary>
    public partial class TongDaos : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Upper limit for a typed volume, 18 by default; text_LostFocus clamps entries to it.
        /// </summary>
        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register(
            "Max",
            typeof(double),
            typeof(TongDaos),
            new UIPropertyMetadata(18.0));

        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(double),
            typeof(TongDaos),
            new UIPropertyMetadata(0.0));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty isMuteProperty = DependencyProperty.Register(
            "isMute",
            typeof(bool),
            typeof(TongDaos),
            new UIPropertyMetadata(false));

        public bool isMute
        {
            get { return (bool)GetValue(isMuteProperty); }
            set { SetValue(isMuteProperty, value); }
        }
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(TongDaos), new UIPropertyMetadata(0.0));
        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }

        public static readonly DependencyProperty AProperty = DependencyProperty.Register("A", typeof(double), typeof(TongDaos), new UIPropertyMetadata(0.0));
        public double A
        {
            get { return (double)GetValue(AProperty); }
            set { SetValue(AProperty, value); }
        }

        public static readonly DependencyProperty TProperty = DependencyProperty.Register("T", typeof(double), typeof(TongDaos), new UIPropertyMetadata(0.0));
        public double T
        {
            get { return (double)GetValue(TProperty); }
            set { SetValue(TProperty, value); }
        }

        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(int), typeof(TongDaos), new UIPropertyMetadata(0));
        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public static readonly DependencyProperty gainProperty = DependencyProperty.Register("gain", typeof(double), typeof(TongDaos), new UIPropertyMetadata(0.0));
        public double gain
        {
            get { return (double)GetValue(gainProperty); }
            set { SetValue(gainProperty, value); }
        }

        /// <summary>
        /// Defaults to 1 and is rewritten by setGain_SEN and IsFixedGain.
        /// </summary>
        public static readonly DependencyProperty SENProperty = DependencyProperty.Register("SEN", typeof(double), typeof(TongDaos), new UIPropertyMetadata(1.0));
        public double SEN
        {
            get { return (double)GetValue(SENProperty); }
            set { SetValue(SENProperty, value); }
        }

        public static readonly DependencyProperty SEN1Property = DependencyProperty.Register("SEN1", typeof(double), typeof(TongDaos), new UIPropertyMetadata(1.0));
        public double SEN1
        {
            get { return (double)GetValue(SEN1Property); }
            set { SetValue(SEN1Property, value); }
        }

        public static readonly DependencyProperty SignalTypeProperty = DependencyProperty.Register("SignalType", typeof(int), typeof(TongDaos), new PropertyMetadata(0));
        public int SignalType
        {
            get { return (int)GetValue(SignalTypeProperty); }
            set { SetValue(SignalTypeProperty, value); }
        }

        /// <summary>
        /// Plain wrapper over the text1 element's Text; it is not a dependency property, so it
        /// cannot be a binding target.
        /// </summary>
        public string text
        {
            set
            {
                this.text1.Text = value;
            }
            get { return this.text1.Text; }
        }
        public static readonly DependencyProperty VolEnabledProperty = DependencyProperty.Register("VolEnabled", typeof(bool), typeof(TongDaos), new UIPropertyMetadata(true));
        public bool VolEnabled
        {
            get { return (bool)GetValue(VolEnabledProperty); }
            set { SetValue(VolEnabledProperty, value); }
        }

        public static readonly DependencyProperty MuteEnabledProperty = DependencyProperty.Register("MuteEnabled", typeof(bool), typeof(TongDaos), new UIPropertyMetadata(true));
        public bool MuteEnabled
        {
            get { return (bool)GetValue(MuteEnabledProperty); }
            set { SetValue(MuteEnabledProperty, value); }
        }

        private bool isFixedGain = false;
        /// <summary>
        /// Only a real change does anything: it sets gain to QuanJu.Basic1.MaxGain and SEN to 1.
        /// While true, setGain_SEN returns at once, so later volume changes leave both values
        /// alone. Setting it back to false does not recompute them; they stay until the next call
        /// to setGain_SEN.
        /// </summary>
        public bool IsFixedGain
        {
            set
            {
                if (isFixedGain != value)
                {
                    isFixedGain = value;
                    this.gain = QuanJu.Basic1.MaxGain;
                    SEN = 1;
                }
            }
            get
            {
                return isFixedGain;
            }
        }
        /// <summary>
        /// CPCR and Bridge share MyPropertyChanged, so a change to either recomputes gain and SEN.
        /// </summary>
        public static readonly DependencyProperty CPCRProperty =
             DependencyProperty.Register("CPCR", typeof(byte), typeof(TongDaos),
             new PropertyMetadata((byte)0, new PropertyChangedCallback(MyPropertyChanged)));
        public byte CPCR
        {
            get { return (byte)GetValue(CPCRProperty); }
            set { SetValue(CPCRProperty, value); }
        }

        public static readonly DependencyProperty BridgeProperty = DependencyProperty.Register(
            "Bridge", typeof(bool), typeof(TongDaos), new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));
        public bool Bridge
        {
            get { return (bool)GetValue(BridgeProperty); }
            set { SetValue(BridgeProperty, value); }
        }

        /// <summary>
        /// Bubbles up the visual tree so a parent can react when any channel's Bridge flag changes.
        /// </summary>
        public static readonly RoutedEvent BridgeChangeEvent = EventManager.RegisterRoutedEvent(
        "BridgeChange", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TongDaos));
        public event RoutedEventHandler BridgeChange
        {
            add { this.AddHandler(BridgeChangeEvent, value); }
            remove { this.RemoveHandler(BridgeChangeEvent, value); }
        }
        void RaiseBridgeChangeEvent(object Soure)
        {
            RoutedEventArgs newEvent = new RoutedEventArgs(TongDaos.BridgeChangeEvent, Soure);
            this.RaiseEvent(newEvent);
        }

        /// <summary>
        /// Raised from text2_MouseLeftButtonDown with the control as source, so one handler on a
        /// parent can tell which channel was clicked.
        /// </summary>
        public static readonly RoutedEvent OutNameMouseLeftDownEvent = EventManager.RegisterRoutedEvent(
     "OutNameMouseLeftDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TongDaos));
        public event RoutedEventHandler OutNameMouseLeftDown
        {
            add { this.AddHandler(OutNameMouseLeftDownEvent, value); }
            remove { this.RemoveHandler(OutNameMouseLeftDownEvent, value); }
        }
        void RaiseOutNameMouseLeftDownEvent(object Soure)
        {
            RoutedEventArgs newEvent = new RoutedEventArgs(TongDaos.OutNameMouseLeftDownEvent, Soure);
            this.RaiseEvent(newEvent);
        }

        public TongDaos()
        {
            this.InitializeComponent();
            // XAML bindings resolve against this control's own dependency properties.
            this.DataContext = this;
            // Sets the meter range from the gain limit, in dB. For example, MaxGain 40 gives
            // 10^(40/20) = 100. MaxGain 60 is over 45, so 30 is taken off first, giving 10^(30/20)
            // ≈ 31.62.
            double g = QuanJu.Basic1.MaxGain;
            if (QuanJu.Basic1.MaxGain > 45)
            {
                g = g - 30;
            }
            this.sl_ani.Maximum = Math.Pow(10, g / 20);
        }

        private void slider_value_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider S = sender as Slider;
            // Above -20 the slider moves in steps of 0.1 and its rounded value is copied to Value.
            // At or below -20 the step becomes 1 and Value is not updated from the slider.
            if (S.Value > -20)
            {
                Value = Math.Round(S.Value, 1);
                S.TickFrequency = 0.1;
                S.TickFrequency = 0.1;
            }
            else
            {
                S.TickFrequency = 1;
                S.TickFrequency = 1;
            }
        }
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Grid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider S = sender as Slider;
            double t = 1.0;
            if (S.Value > -20)
            {
                t = 0.1;

            }
            else t = 1.0;
            // Delta / 120 is integer division, so only whole wheel notches count. One notch up
            // (120) at -10 gives -9.9. At -30 it gives -29. A delta of 60 gives 0 and no change.
            // The result is clamped to the slider's range, and the event is marked handled so no
            // parent scrolls.
            double v = S.Value + (e.Delta / 120) * t;
            if (v < S.Minimum)
            {
                v = S.Minimum;
            }
            if (v > S.Maximum)
            {
                v = S.Maximum;
            }
            S.Value = v;
            e.Handled = true;
        }
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            startAnimation();
        }

        /// <summary>
        /// Moves the meter to V over 0.12 s. SnapshotAndReplace starts a new animation from the
        /// current animated position, so quick updates don't jump. HoldEnd keeps the meter at the
        /// target after the animation ends.
        /// </summary>
        private void startAnimation()
        {
            DoubleAnimation dir = new DoubleAnimation();
            dir.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            dir.FillBehavior = FillBehavior.HoldEnd;
            dir.To = this.V;
            this.sl_ani.BeginAnimation(Slider.ValueProperty, dir, HandoffBehavior.SnapshotAndReplace);

        }
        /// <summary>
        /// Its signature fits an EventArgs handler. It lets the meter fall to 0 over 2 seconds.
        /// </summary>
        private void IDWAnimation(object s, EventArgs e)
        {
            DoubleAnimation dir = new DoubleAnimation();
            dir.Duration = new Duration(TimeSpan.FromSeconds(2));
            dir.FillBehavior = FillBehavior.HoldEnd;
            dir.To = 0;
            this.sl_ani.BeginAnimation(Slider.ValueProperty, dir);

        }

        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            setGain_SEN();
        }
        /// <summary>
        /// Turns the volume into gain and sensitivity. A negative volume counts as 0. Worked
        /// example: Value 6 with CPCR 1 gives gain 19 + 6 = 25, SEN = round(10^((18-6)/20), 2) =
        /// 3.98, and SEN1 = -6. With CPCR 0 the base is QuanJu.Basic1.MinGain. In that case, if
        /// MaxGain is over 45, 30 is taken off gain, matching the meter range set in the
        /// constructor.
        /// </summary>
        private void setGain_SEN()
        {
            if (isFixedGain)
                return;
            double x = Value;
            if (x < 0)
                x = 0;
            double mingain = QuanJu.Basic1.MinGain;
            switch (CPCR)
            {
                case 1: mingain = 19; break;
                case 2: mingain = 22; break;
            }
            this.gain = mingain + x;
            this.SEN = Math.Round(Math.Pow(10, (18 - x) / 20), 2);
            this.SEN1 = 0 - x;

            if (QuanJu.Basic1.MaxGain > 45 && CPCR == 0)
            {
                this.gain = this.gain - 30;
            }
        }

        private void TextBox_TextChanged_2(object sender, TextChangedEventArgs e)
        {
            // Picks which gd_SEN column shows, by SignalType. When Uesr.IsFlow("E") is true, any
            // type above 1 moves down by one. So type 2 shows only column 1, and type 3 uses the
            // case-2 layout. Types 0, and any value not listed, show only column 3 at width 67.
            int t = this.SignalType;
            if (Uesr.IsFlow("E") && t > 1) t--;
            switch (t)
            {
                case 0: gd_SEN.ColumnDefinitions[1].Width = new GridLength(0); gd_SEN.ColumnDefinitions[2].Width = new GridLength(0); gd_SEN.ColumnDefinitions[3].Width = new GridLength(67); break;
                case 1: gd_SEN.ColumnDefinitions[1].Width = new GridLength(67); gd_SEN.ColumnDefinitions[2].Width = new GridLength(0); gd_SEN.ColumnDefinitions[3].Width = new GridLength(0); break;
                case 2: gd_SEN.ColumnDefinitions[1].Width = new GridLength(67); gd_SEN.ColumnDefinitions[2].Width = new GridLength(10); gd_SEN.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Auto); break;
                default: gd_SEN.ColumnDefinitions[1].Width = new GridLength(0); gd_SEN.ColumnDefinitions[2].Width = new GridLength(0); gd_SEN.ColumnDefinitions[3].Width = new GridLength(67); break;
            }
        }



        /// <summary>
        /// Filters typing as it happens. A comma counts as a decimal point. If the text does not
        /// parse, the character just before the caret is removed. For example, "1a" with the caret
        /// at 2 becomes "1". If the number shows a '.' and two or more digits after it in default
        /// formatting, it is cut to one decimal, so "3.14" becomes "3.1". Text longer than 10
        /// characters is also reformatted to one decimal. The caret position is put back after Text
        /// is replaced.
        /// </summary>
        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {

            TextBox tb = sender as TextBox;
            string s = tb.Text;
            s = s.Replace(",", ".");
            int i = tb.SelectionStart;
            double d = -80;
            // Empty text, "NaN" and a lone minus sign are left as they are, so the user can still
            // type a negative number.
            if (s != "" && s != null && s != "NaN" && s != "-")
            {
                if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    if (i >= 1)
                        i = i - 1;
                    s = s.Remove(i, 1);
                }
                else if (d.ToString().Length - d.ToString().IndexOf('.') - 1 > 1 && d.ToString().IndexOf('.') != -1)
                {
                    s = d.ToString("f1");
                    d = double.Parse(s);
                    s = d.ToString();
                }
            }

            if (s.Length > 10)
            { s = d.ToString("f1"); }
            tb.Text = s;
            tb.SelectionStart = i;

        }

        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            Key k = e.Key;
            // Enter moves focus to the slider, so the text box loses focus and text_LostFocus
            // commits the value.
            if (k.ToString() == "Return")
            {
                this.slider_value.Focus();
            }
        }


        /// <summary>
        /// Commits typed text to Value. Empty text, "NaN" or "-" gives -80. Other text is clamped
        /// to the range -80 to Max, so "25" with Max 18 gives 18. The box is then cleared, and the
        /// button and label hidden by bt_vol_Click are shown again.
        /// </summary>
        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;


            if (tb.Text == "" || tb.Text == null || tb.Text == "NaN" || tb.Text == "-")
            {
                Value = -80;
            }
            else
            {
                double d = double.Parse(tb.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture);
                if (d > Max)
                    d = Max;
                else if (d < -80)
                    d = -80;
                Value = d;


            }
            tb.Text = "";

            this.bt_vol.Visibility = Visibility.Visible;
            this.tb_vol.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// Switches into edit mode. The current Value goes into TB_value, fully selected so typing
        /// replaces it. The button and label that cover the box are hidden until text_LostFocus
        /// shows them again.
        /// </summary>
        private void bt_vol_Click(object sender, RoutedEventArgs e)
        {
            this.TB_value.Text = this.Value.ToString();
            this.TB_value.Focus();
            this.TB_value.SelectAll();
            this.bt_vol.Visibility = Visibility.Hidden;
            this.tb_vol.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Switches mouse input for the volume and mute controls without disabling them. At the
        /// same time it dims the whole control to 0.6 opacity, or brings it back to 1.
        /// </summary>
        void setHitTestVisible(bool b)
        {
            this.slider_value.IsHitTestVisible = b;
            this.bt_vol.IsHitTestVisible = b;
            this.tb_vol.IsHitTestVisible = b;
            this.TB_value.IsHitTestVisible = b;
            this.cb_mute.IsHitTestVisible = b;
            if (b)
                this.Opacity = 1;
            else
                this.Opacity = 0.6;
        }
        /// <summary>
        /// Static callback for CPCR and Bridge. It always recomputes gain and SEN first. For Bridge
        /// it also locks or unlocks input (locked while Bridge is true) and raises BridgeChange.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            TongDaos T = obj as TongDaos;
            T.setGain_SEN();
            if (e.Property.Name.Equals("Bridge"))
            {
                T.setHitTestVisible(!T.Bridge);

                T.RaiseBridgeChangeEvent(obj);
            }

        }

        /// <summary>
        /// Disables only the slider, the edit button and its label. Mute and TB_value are left as
        /// they are, and nothing here enables them again.
        /// </summary>
        public void banSetVol()
        {
            this.slider_value.IsEnabled = false;
            this.bt_vol.IsEnabled = false;
            this.tb_vol.IsEnabled = false;
        }

        private void text2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RaiseOutNameMouseLeftDownEvent(this);
        }
    }
}
