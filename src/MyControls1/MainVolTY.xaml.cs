/*
 * A WPF control for setting a level value with a slider, the mouse wheel or a typed entry, which
 * turns that value into gain and sensitivity readouts. Text changes on the bound text box, and
 * changes to CPCR or Bridge, all lead to setGain_SEN, which writes gain, SEN and SEN1 from Value
 * unless setFixedGain has set the isFixedGain flag. SignalType picks which of the SEN and SEN1
 * labels show live values. Bridge switches the inputs between interactive and dimmed. Three
 * bubbling routed events tell parent elements about name clicks, Bridge changes and gain
 * recalculation.
 */
using static 上位机控制程序1.QuanJu;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// MainVolTY.xaml 的交互逻辑
    /// </summary>
    public partial class MainVolTY : UserControl
    {

        public MainVolTY()
        {
            InitializeComponent();
            // Makes bindings in the XAML that have no explicit source resolve against this
            // control's own dependency properties.
            this.DataContext = this;
        }

        /// <summary>
        /// Upper limit that typed entries are clamped to in text_LostFocus. The default is 18.
        /// </summary>
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        /// <summary>
        /// Set from the slider only when the slider is above -20, rounded to one decimal. Set from
        /// typed entries after clamping to [-80, Max].
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Derived by setGain_SEN from the minimum gain plus the non-negative part of Value.
        /// setFixedGain pins it to Basic1.MaxGain instead.
        /// </summary>
        public double gain
        {
            get { return (double)GetValue(gainProperty); }
            set { SetValue(gainProperty, value); }
        }

        /// <summary>
        /// 10^((18 - v)/20) rounded to two decimals, where v is Value floored at 0. It is 1 after
        /// setFixedGain.
        /// </summary>
        public double SEN
        {
            get { return (double)GetValue(SENProperty); }
            set { SetValue(SENProperty, value); }
        }

        /// <summary>
        /// The negation of Value floored at 0, so it is 0 or below.
        /// </summary>
        public double SEN1
        {
            get { return (double)GetValue(SEN1Property); }
            set { SetValue(SEN1Property, value); }
        }

        /// <summary>
        /// -1：都不显示;1、2：只显示 SEN1;3：显示二者;其他：只显示 SEN
        /// </summary>
        public int SignalType
        {
            get { return (int)GetValue(SignalTypeProperty); }
            set { SetValue(SignalTypeProperty, value); }
        }

        public bool VolEnabled
        {
            get { return (bool)GetValue(VolEnabledProperty); }
            set { SetValue(VolEnabledProperty, value); }
        }

        /// <summary>
        /// Picks the minimum gain in setGain_SEN: 1 gives 19, 2 gives 22, and any other value gives
        /// Basic1.MinGain. Each change recomputes the derived values through MyPropertyChanged.
        /// </summary>
        public byte CPCR
        {
            get { return (byte)GetValue(CPCRProperty); }
            set { SetValue(CPCRProperty, value); }
        }

        /// <summary>
        /// True makes the value inputs ignore the mouse and dims the control to 0.6 opacity. Every
        /// change also recomputes the derived values and raises BridgeChange.
        /// </summary>
        public bool Bridge
        {
            get { return (bool)GetValue(BridgeProperty); }
            set { SetValue(BridgeProperty, value); }
        }

        public string InName
        {
            get { return (string)GetValue(InNameProperty); }
            set { SetValue(InNameProperty, value); }
        }

        public bool IsCustomNameVis
        {
            get { return (bool)GetValue(IsCustomNameVisProperty); }
            set { SetValue(IsCustomNameVisProperty, value); }
        }

        public string CustomName
        {
            get { return (string)GetValue(CustomNameProperty); }
            set { SetValue(CustomNameProperty, value); }
        }

        /// <summary>
        /// Bubbles up when the custom name element is clicked, with this control as the source.
        /// </summary>
        public static readonly RoutedEvent CustomNameMouseLeftDownEvent =
            EventManager.RegisterRoutedEvent("CustomNameMouseLeftDown", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(MainVolTY));

        public event RoutedEventHandler CustomNameMouseLeftDown
        {
            add { this.AddHandler(CustomNameMouseLeftDownEvent, value); }
            remove { this.RemoveHandler(CustomNameMouseLeftDownEvent, value); }
        }

        private void Raise_CustomNameMouseLeftDownEvent(object Soure)
        {
            RoutedEventArgs newEventArgs =
                new RoutedEventArgs(MainVolTY.CustomNameMouseLeftDownEvent, Soure);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Raised after each Bridge change, once hit testing and opacity have been updated.
        /// </summary>
        public static readonly RoutedEvent BridgeChangeEvent =
            EventManager.RegisterRoutedEvent("BridgeChange", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(MainVolTY));

        public event RoutedEventHandler BridgeChange
        {
            add { this.AddHandler(BridgeChangeEvent, value); }
            remove { this.RemoveHandler(BridgeChangeEvent, value); }
        }

        private void RaiseBridgeChangeEvent(object Soure)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(MainVolTY.BridgeChangeEvent, Soure);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Raised at the very start of setGain_SEN, before gain, SEN and SEN1 are rewritten and
        /// even when gain is fixed. Handlers that read those values therefore see the previous
        /// ones.
        /// </summary>
        public static readonly RoutedEvent GainSEN_SetEvent =
            EventManager.RegisterRoutedEvent("GainSEN_Set", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(MainVolTY));

        public event RoutedEventHandler GainSEN_Set
        {
            add { this.AddHandler(GainSEN_SetEvent, value); }
            remove { this.RemoveHandler(GainSEN_SetEvent, value); }
        }

        private void RaiseGainSEN_SetEvent(object Soure)
        {
            RoutedEventArgs newEventArgs =
                new RoutedEventArgs(MainVolTY.GainSEN_SetEvent, Soure);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Nothing in this class clears this flag once set, so setGain_SEN stops recalculating for
        /// good.
        /// </summary>
        bool isFixedGain = false;
        /// <summary>
        /// Pins gain to Basic1.MaxGain and SEN to 1, leaves SEN1 as it is, and blocks later
        /// recalculation.
        /// </summary>
        public void setFixedGain()
        {
            isFixedGain = true;
            this.gain = Basic1.MaxGain;
            this.SEN = 1;
        }

        /// <summary>
        /// Behaves like setFixedGain and also shows "---" in the gain label in place of a number.
        /// </summary>
        public void setHideGain()
        {
            setFixedGain();
            la_gain.Content = "---";
        }

        /// <summary>
        /// Above -20 the slider steps in tenths, and only there does this handler write Value. At
        /// or below -20 it only widens the tick spacing to 1.
        /// </summary>
        private void slider_value_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            if (s.Value > -20)
            {
                this.Value = Math.Round(s.Value, 1);
                s.TickFrequency = 0.1;
                s.TickFrequency = 0.1;
            }
            else
            {
                s.TickFrequency = 1;
                s.TickFrequency = 1;
            }
        }

        /// <summary>
        /// One wheel notch (Delta 120) moves 0.1 above -20 and 1 otherwise, clamped to the slider
        /// range. Because Delta/120 is integer division, deltas smaller than 120 move nothing. For
        /// example, Delta 240 at -10 gives -9.8. Marking the event handled keeps the wheel from
        /// scrolling parent elements.
        /// </summary>
        private void VOl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            double perValue = 1;
            if (s.Value > -20)
            {
                perValue = 0.1;
            }
            else
            {
                perValue = 1;
            }
            double v = s.Value + e.Delta / 120 * perValue;
            if (v < s.Minimum)
            {
                v = s.Minimum;
            }
            if (v > s.Maximum)
            {
                v = s.Maximum;
            }
            s.Value = v;
            e.Handled = true;
        }

        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            setGain_SEN();
        }

        /// <summary>
        /// Example with Value 6 and CPCR 1: gain = 19 + 6 = 25, SEN = 10^(12/20) = 3.98, and SEN1 =
        /// -6. With Value -10, v is floored to 0, so SEN = 10^0.9 = 7.94 and gain is the bare
        /// minimum.
        /// </summary>
        private void setGain_SEN()
        {
            RaiseGainSEN_SetEvent(this);
            if (isFixedGain)
            {
                return;
            }
            double v = this.Value;
            if (v < 0) v = 0;
            double minG = Basic1.MinGain;
            switch (CPCR)
            {
                case 1:
                    minG = 19;
                    break;
                case 2:
                    minG = 22;
                    break;
            }
            this.gain = minG + v;
            this.SEN = Math.Round(Math.Pow(10, (18 - v) / 20), 2);
            this.SEN1 = -v;
            // The 30 offset applies only when CPCR is 0 and the maximum gain is above 45, and it
            // is applied after SEN and SEN1 are set.
            if (Basic1.MaxGain > 45 && CPCR == 0)
            {
                this.gain -= 30;
            }
        }



        /// <summary>
        /// Writing "---" as a local value replaces any binding on that label. Each case therefore
        /// rebinds, with this control as source, the labels it wants live, so switching back from
        /// -1 restores updates.
        /// </summary>
        private void SignalTypeChanged()
        {
            int t = SignalType;
            switch (t)
            {
                case -1:
                    la_SEN.Content = "---";
                    la_SEN1.Content = "---";
                    break;
                case 1:
                case 2:
                    la_SEN.Content = "---";
                    la_SEN1.SetBinding(ContentControl.ContentProperty, new Binding("SEN1") { Source = this });
                    break;
                case 3:
                    la_SEN.SetBinding(ContentControl.ContentProperty, new Binding("SEN") { Source = this });
                    la_SEN1.SetBinding(ContentControl.ContentProperty, new Binding("SEN1") { Source = this });
                    break;
                default:
                    la_SEN.SetBinding(ContentControl.ContentProperty, new Binding("SEN") { Source = this });
                    la_SEN1.Content = "---";
                    break;
            }
        }

        /// <summary>
        /// Keeps the entry text parseable while typing. Commas become dots. Empty text, "-" and
        /// "NaN" pass through as partial input, with v left at -80. Text that fails to parse loses
        /// the character just before the caret. A number with more than one decimal digit is
        /// rounded to one, so "1.27" becomes "1.3". Assigning s.Text raises this handler again on
        /// the cleaned text.
        /// </summary>
        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox s = sender as TextBox;
            string num = s.Text;
            num = num.Replace(",", ".");
            int cursorIndex = s.SelectionStart;
            double v = -80;
            if (!(num == "" || num == null || num == "NaN" || num == "-"))
            {
                if (!double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                {
                    if (cursorIndex >= 1)
                    {
                        cursorIndex--;
                    }

                    num = num.Remove(cursorIndex, 1);
                }
                else
                {
                    if ((v.ToString(CultureInfo.InvariantCulture).Length - v.ToString(CultureInfo.InvariantCulture).IndexOf('.') - 1) > 1 && v.ToString(CultureInfo.InvariantCulture).IndexOf('.') != -1)
                    {
                        num = v.ToString("f1", CultureInfo.InvariantCulture);
                        v = double.Parse(num, CultureInfo.InvariantCulture);
                        num = v.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
            // Any text longer than 10 characters is replaced by v in one-decimal form. This gives
            // "-80.0" when the text did not parse.
            if (num.Length > 10)
            {
                num = v.ToString("f1", CultureInfo.InvariantCulture);
            }
            s.Text = num;
            s.SelectionStart = cursorIndex;
        }

        /// <summary>
        /// Enter moves focus to the slider, so the text box loses focus and text_LostFocus commits
        /// the entry.
        /// </summary>
        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            var key = e.Key;
            if (key.ToString() == "Return")
            {
                slider_value.Focus();
            }
        }

        /// <summary>
        /// Commits a typed entry. Partial text ("", "-", "NaN") means -80. Anything else is parsed
        /// and clamped to [-80, Max]. This relies on text_TextChanged having left the text
        /// parseable. The box is then emptied, and the button and label come back.
        /// </summary>
        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox s = sender as TextBox;
            if (s.Text == "" || s.Text == null || s.Text == "NaN" || s.Text == "-")
            {
                this.Value = -80;
            }
            else
            {
                double v = double.Parse(s.Text, NumberStyles.Float, CultureInfo.InvariantCulture);
                if (v > this.Max)
                {
                    v = this.Max;
                }
                else if (v < -80)
                {
                    v = -80;
                }
                this.Value = v;
            }
            s.Text = "";
            bt_vol.Visibility = Visibility.Visible;
            tb_vol.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Swaps the button and label for the entry box, prefilled with Value and fully selected so
        /// typing replaces it. Value.ToString uses the current culture, and any comma decimal is
        /// turned into a dot by text_TextChanged.
        /// </summary>
        private void bt_vol_Click(object sender, RoutedEventArgs e)
        {
            TB_value.Text = Value.ToString();
            TB_value.Focus();
            TB_value.SelectAll();
            bt_vol.Visibility = Visibility.Collapsed;
            tb_vol.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Blocks mouse input without changing IsEnabled, so the inputs keep their normal look
        /// apart from the overall dimming.
        /// </summary>
        private void setHitTestVisible(bool b)
        {
            this.slider_value.IsHitTestVisible = b;
            this.bt_vol.IsHitTestVisible = b;
            this.tb_vol.IsHitTestVisible = b;
            this.TB_value.IsHitTestVisible = b;
            if (b)
            {
                this.Opacity = 1;
            }
            else
            {
                this.Opacity = 0.6;
            }
        }

        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(double), typeof(MainVolTY), new UIPropertyMetadata(18.0));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(MainVolTY), new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty gainProperty =
            DependencyProperty.Register("gain", typeof(double), typeof(MainVolTY), new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty SENProperty =
            DependencyProperty.Register("SEN", typeof(double), typeof(MainVolTY), new UIPropertyMetadata(1.0));

        public static readonly DependencyProperty SEN1Property =
            DependencyProperty.Register("SEN1", typeof(double), typeof(MainVolTY), new UIPropertyMetadata(1.0));

        public static readonly DependencyProperty SignalTypeProperty =
            DependencyProperty.Register("SignalType", typeof(int), typeof(MainVolTY),
                new PropertyMetadata(0, new PropertyChangedCallback(SignalTypePropertyChanged)));

        public static readonly DependencyProperty VolEnabledProperty =
            DependencyProperty.Register("VolEnabled", typeof(bool), typeof(MainVolTY), new UIPropertyMetadata(true));

        /// <summary>
        /// CPCR and Bridge share MyPropertyChanged, so both trigger a recalculation.
        /// </summary>
        public static readonly DependencyProperty CPCRProperty =
            DependencyProperty.Register("CPCR", typeof(byte), typeof(MainVolTY),
                new PropertyMetadata((byte)0, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty BridgeProperty =
            DependencyProperty.Register("Bridge", typeof(bool), typeof(MainVolTY),
                new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty InNameProperty =
            DependencyProperty.Register("InName", typeof(string), typeof(MainVolTY), new UIPropertyMetadata(""));

        public static readonly DependencyProperty IsCustomNameVisProperty =
            DependencyProperty.Register("IsCustomNameVis", typeof(bool), typeof(MainVolTY),
                new PropertyMetadata(false, new PropertyChangedCallback(IsCustomNameVisPropertyChanged)));

        public static readonly DependencyProperty CustomNameProperty =
            DependencyProperty.Register("CustomName", typeof(string), typeof(MainVolTY), new UIPropertyMetadata(""));

        /// <summary>
        /// Recalculates for both properties. Only a Bridge change also toggles interactivity,
        /// inverted from Bridge, and raises BridgeChange.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            MainVolTY my = obj as MainVolTY;
            my.setGain_SEN();
            if (e.Property.Name.Equals("Bridge"))
            {
                my.setHitTestVisible(!my.Bridge);
                my.RaiseBridgeChangeEvent(obj);
            }
        }

        private static void SignalTypePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            MainVolTY my = obj as MainVolTY;
            my.SignalTypeChanged();
        }

        private static void IsCustomNameVisPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            MainVolTY my = obj as MainVolTY;
            my.setCustomNameVis();
        }

        /// <summary>
        /// Hidden keeps TB_Custom's layout space, so surrounding elements do not shift when it
        /// toggles.
        /// </summary>
        private void setCustomNameVis()
        {
            if (this.IsCustomNameVis)
            {
                TB_Custom.Visibility = Visibility.Visible;
            }
            else
            {
                TB_Custom.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Disables the inputs through IsEnabled, separately from the Bridge hit-test path. This
        /// class never turns them back on.
        /// </summary>
        public void banSetVol()
        {
            slider_value.IsEnabled = false;
            bt_vol.IsEnabled = false;
            tb_vol.IsEnabled = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void CustomName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Raise_CustomNameMouseLeftDownEvent(this);
        }
    }
}
