/*
 * A WPF volume control lets the user set a level by slider, mouse wheel or typed text, then turns
 * that level into a gain and two sensitivity readouts. A committed level lands in Value; the
 * text-changed handler and changes to CPCR or Bridge call setGain_SEN, which raises GainSEN_Set
 * and then recomputes gain, SEN (10^(dB/20), two decimals) and SEN1. The private fields gabGain,
 * fixedMinGain and isFixedGain are state shared by the setFixed methods and setGain_SEN; once a
 * fixed-gain method has run, setGain_SEN still raises its event but leaves the values alone.
 * SignalType chooses which sensitivity labels show a bound value and which show dashes, and Bridge
 * dims the input controls and blocks mouse input to them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// MainVolView.xaml 的交互逻辑
    /// </summary>
    public partial class MainVolView : UserControl
    {
        /// <summary>
        /// Default 18; text_LostFocus uses it as the upper clamp for a typed level.
        /// </summary>
        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(double),
            typeof(MainVolView), new UIPropertyMetadata(18.0));

        /// <summary>
        /// The level the user sets; typed input is clamped to the range -80 to Max before it is
        /// stored here.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double),
            typeof(MainVolView), new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty gainProperty =
            DependencyProperty.Register("gain", typeof(double),
            typeof(MainVolView), new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty SENProperty =
             DependencyProperty.Register("SEN", typeof(double),
             typeof(MainVolView), new UIPropertyMetadata(1.0));

        public static readonly DependencyProperty SEN1Property =
             DependencyProperty.Register("SEN1", typeof(double),
             typeof(MainVolView), new UIPropertyMetadata(1.0));

        public static readonly DependencyProperty SignalTypeProperty =
            DependencyProperty.Register("SignalType", typeof(int), typeof(MainVolView),
             new PropertyMetadata(0, new PropertyChangedCallback(SignalTypePropertyChanged)));

        public static readonly DependencyProperty VolEnabledProperty =
            DependencyProperty.Register("VolEnabled", typeof(bool), typeof(MainVolView),
            new UIPropertyMetadata(true));

        /// <summary>
        /// Selects the gain reference in setGain_SEN and setFixedMinGain: 1 uses 37 dB, 2 uses 40
        /// dB, any other value uses the MinGain/MaxGain span. A change recomputes gain and SEN
        /// through MyPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty CPCRProperty =
            DependencyProperty.Register("CPCR", typeof(Byte), typeof(MainVolView),
            new PropertyMetadata((Byte)0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Shares MyPropertyChanged with CPCR, which tells the two apart by e.Property.Name.
        /// </summary>
        public static readonly DependencyProperty BridgeProperty =
            DependencyProperty.Register("Bridge", typeof(bool), typeof(MainVolView),
            new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty InNameProperty =
            DependencyProperty.Register("InName", typeof(string), typeof(MainVolView),
            new UIPropertyMetadata(""));

        public static readonly DependencyProperty IsCustomNameVisProperty =
            DependencyProperty.Register("IsCustomNameVis", typeof(bool), typeof(MainVolView),
            new PropertyMetadata(false, new PropertyChangedCallback(IsCustomNameVisPropertyChanged)));

        public static readonly DependencyProperty CustomNameProperty =
            DependencyProperty.Register("CustomName", typeof(string), typeof(MainVolView),
            new UIPropertyMetadata(""));

        public static readonly RoutedEvent CustomNameMouseLeftDownEvent = EventManager.RegisterRoutedEvent(
          "CustomNameMouseLeftDown",//路由事件名称   
          RoutingStrategy.Bubble,//路由事件路由策略   
          typeof(RoutedEventHandler),//路由事件标识符中定义的路由事件处理程序   
          typeof(MainVolView)//路由事件是在其中注册的类类型   
      );
        
        /// <summary>   
        /// 自定义路由事件，通知父窗体   
        /// </summary>   
        public event RoutedEventHandler CustomNameMouseLeftDown
        {
            add { AddHandler(CustomNameMouseLeftDownEvent, value); }
            remove { RemoveHandler(CustomNameMouseLeftDownEvent, value); }
        }

        private void Raise_CustomNameMouseLeftDownEvent(Object Soure) //触发自定义的路由事件   
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(MainVolView.CustomNameMouseLeftDownEvent, Soure);
            RaiseEvent(newEventArgs);
        }

        public static readonly RoutedEvent BridgeChangeEvent = EventManager.RegisterRoutedEvent(
          "BridgeChange",//路由事件名称   
          RoutingStrategy.Bubble,//路由事件路由策略   
          typeof(RoutedEventHandler),//路由事件标识符中定义的路由事件处理程序   
          typeof(MainVolView)//路由事件是在其中注册的类类型   
      );

        /// <summary>   
        /// 自定义路由事件，通知父窗体   
        /// </summary>   
        public event RoutedEventHandler BridgeChange
        {
            add { AddHandler(BridgeChangeEvent, value); }
            remove { RemoveHandler(BridgeChangeEvent, value); }
        }

        private void RaiseBridgeChangeEvent(Object Soure) //触发自定义的路由事件   
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(MainVolView.BridgeChangeEvent, Soure);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Bubbles to ancestors on every setGain_SEN call, including fixed-gain ones, and is raised
        /// before the recomputation, so a handler that reads gain or SEN sees the previous values.
        /// </summary>
        public static readonly RoutedEvent GainSEN_SetEvent = EventManager.RegisterRoutedEvent(
                  "GainSEN_Set",//路由事件名称   
                  RoutingStrategy.Bubble,//路由事件路由策略   
                  typeof(RoutedEventHandler),//路由事件标识符中定义的路由事件处理程序   
                  typeof(MainVolView)//路由事件是在其中注册的类类型   
              );

        /// <summary>   
        /// 自定义路由事件，通知父窗体   
        /// </summary>   
        public event RoutedEventHandler GainSEN_Set
        {
            add { AddHandler(GainSEN_SetEvent, value); }
            remove { RemoveHandler(GainSEN_SetEvent, value); }
        }

        private void RaiseGainSEN_SetEvent(Object Soure) //触发自定义的路由事件   
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(MainVolView.GainSEN_SetEvent, Soure);
            RaiseEvent(newEventArgs);
        }
        
        public MainVolView()
        {
            InitializeComponent();
            // Bindings in the control's XAML resolve against its own dependency properties. A
            // binding set from outside on one of these properties also resolves against the
            // control unless it names a Source or ElementName.
            this.DataContext = this;
        }
        /// <summary>
        /// Width in dB between the lowest and highest gain. SEN at level 0 is 10^(gabGain/20), e.g.
        /// 18 gives 7.94.
        /// </summary>
        double gabGain = 18;

        /// <summary>
        /// -1 means no fixed minimum gain is set; setGain_SEN tests for exactly this value.
        /// </summary>
        double fixedMinGain = -1;
        bool isFixedGain;

        public void setFixedGain()
        {
            isFixedGain = true;
            // Locks gain at the maximum with unity sensitivity; setGain_SEN will leave these
            // values unchanged from now on.
            gain = QuanJu.Basic1.MaxGain;
            SEN = 1;

        }
        /// <summary>
        /// 设定固定的增益gain，并计算相应的数字灵敏度
        /// </summary>
        /// <param name="minGain">最小的固定增益</param>
        public void setFixedMinGain(double minGain)
        {
            fixedMinGain = minGain;
            // The span remaining above minGain, which later becomes the default SEN exponent. With
            // CPCR 1 and minGain 17, SEN = 10^((37-17)/20) = 10.
            gabGain = QuanJu.Basic1.MaxGain - minGain;
            isFixedGain = true;
            gain = minGain;
            switch (CPCR)
            {
                case 1:
                    SEN = Math.Round(Math.Pow(10, (37 - minGain) / 20), 2);
                    break;
                case 2:
                    SEN = Math.Round(Math.Pow(10, (40 - minGain) / 20), 2);
                    break;
                default:
                    SEN = Math.Round(Math.Pow(10, gabGain / 20), 2);
                    break;
            }
            // SEN1 shows the level as an attenuation (-v), so the fixed setting reports 0.
            SEN1 = 0;
        }


        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set
            {
                SetValue(MaxProperty, value);

            }
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double gain
        {
            get { return (double)GetValue(gainProperty); }
            set { SetValue(gainProperty, value); }
        }

        public double SEN
        {
            get { return (double)GetValue(SENProperty); }
            set { SetValue(SENProperty, value); }
        }

        public double SEN1
        {
            get { return (double)GetValue(SEN1Property); }
            set { SetValue(SEN1Property, value); }
        }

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

        public Byte CPCR
        {
            get { return (Byte)GetValue(CPCRProperty); }
            set { SetValue(CPCRProperty, value); }
        }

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

        public void setHideGain()
        {
            setFixedGain();
            // Setting Content directly replaces any binding on la_gain, so the label keeps showing
            // dashes.
            la_gain.Content = "---";
        }

        private void slider_value_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // Above -20 the level snaps to 0.1 steps and is written to Value; at -20 or below only
            // the tick spacing changes and Value is not written here.
            if (slider.Value > -20)
            {
                Value = Math.Round(slider.Value, 1);
                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1;
                slider.TickFrequency = 1;
            }
        }

        private void VOl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double t = 1;
            if (slider.Value > -20)
            {
                t = 0.1;
            }
            else
            {
                t = 1;
            }
            // e.Delta / 120 is integer division, so one notch (±120) moves by one step and a
            // partial delta below 120 moves nothing. Example: at -19.5, one notch down gives
            // -19.6; at -25, a delta of 240 gives -23.
            double v = slider.Value + (e.Delta / 120 * t);
            if (v < slider.Minimum)
            {
                v = slider.Minimum;
            }
            if (v > slider.Maximum)
            {
                v = slider.Maximum;
            }
            slider.Value = v;
            // Marks the wheel event handled so it stops bubbling to ancestor controls.
            e.Handled = true;
        }

        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            setGain_SEN();
        }
        private void setGain_SEN()
        {
            RaiseGainSEN_SetEvent(this);
            // The event above has already been raised; with a fixed gain nothing is recomputed.
            if (isFixedGain)
            {
                return;
            }
            double v = Value;
            // Negative levels count as 0, so gain never drops below its minimum and SEN never
            // exceeds 10^(gabGain/20).
            if (v < 0)
            {
                v = 0;
            }

            double minG = QuanJu.Basic1.MinGain;
            switch (CPCR)
            {
                case 1:
                    minG = 37 - gabGain;
                    break;
                case 2:
                    minG = 40 - gabGain;
                    break;
            }
            if (fixedMinGain != -1)
            {
                gain = fixedMinGain + v;
                double t = gabGain- v;
                if (CPCR != 0)
                {
                    t -= (fixedMinGain - minG);
                }
                // With a fixed minimum and a CPCR reference, t also loses the distance between
                // that minimum and the reference-derived minG.
                SEN = Math.Round(Math.Pow(10, t / 20), 2);
            }
            else
            {
                gain = minG + v;
                // Example with gabGain 18 and Value 6: gain = minG + 6 and SEN = 10^(12/20) =
                // 3.98.
                SEN = Math.Round(Math.Pow(10, (gabGain - v) / 20), 2);
            }
            SEN1 = -v;
            // With CPCR 0 and a device whose MaxGain is above 45, the reported gain is shifted
            // down by a further 30 dB.
            if (QuanJu.Basic1.MaxGain > 45 && CPCR == 0)
            {
                gain -= 30;
            }
        }

        private void SignalTypeChanged()
        {
            int value = SignalType;
            switch (value)
            {
                case -1:
                    la_SEN.Content = "---";
                    la_SEN1.Content = "---";
                    break;
                case 1:
                case 2:
                    la_SEN.Content = "---";
                    Binding b1 = new Binding("SEN1");
                    b1.Source = this;
                    la_SEN1.SetBinding(Label.ContentProperty, b1);
                    break;
                case 3:
                    Binding b0 = new Binding("SEN");
                    b0.Source = this;
                    la_SEN.SetBinding(Label.ContentProperty, b0);

                    Binding b2 = new Binding("SEN1");
                    b2.Source = this;
                    la_SEN1.SetBinding(Label.ContentProperty, b2);
                    break;
                default:
                    Binding b3 = new Binding("SEN");
                    b3.Source = this;
                    la_SEN.SetBinding(Label.ContentProperty, b3);
                    la_SEN1.Content = "---";
                    break;
            }

        }

        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            String val = tb.Text;
            // Accepts a comma as the decimal separator and parses with the invariant culture, so
            // "1,5" and "1.5" both read as 1.5.
            val = val.Replace(",", ".");
            int pos = tb.SelectionStart;
            double v = -80;
            // Empty text, "NaN" or a lone "-" are left as typed so the user can finish entering a
            // negative number.
            if (val != "" && val != null && val != "NaN" && val != "-")
            {
                if (!double.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                {
                    // An unparsable entry loses the character just before the caret, e.g. "1.a"
                    // with the caret at 3 becomes "1." with the caret at 2.
                    if (pos >= 1)
                    {
                        pos--;
                    }
                    val = val.Remove(pos, 1);
                }
                else if (v.ToString().Length - v.ToString().IndexOf('.') - 1 > 1 && v.ToString().IndexOf('.') != -1)
                {
                    val = v.ToString("f1");
                    v = double.Parse(val);
                    val = v.ToString();
                }
            }
            if (val.Length > 10)
            {
                val = v.ToString("f1");
            }
            // Writing Text raises this handler again; the second pass finds the text already valid
            // and leaves it unchanged.
            tb.Text = val;
            // Puts the caret back where it was, one place earlier if a character was removed, so
            // the rewrite does not move it to the start.
            tb.SelectionStart = pos;
        }

        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            Key key = e.Key;
            // Enter moves focus to the slider, which fires text_LostFocus and commits the typed
            // value.
            if (key.ToString() == "Return")
            {
                slider_value.Focus();
            }
        }

        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Text == "" || tb.Text == null || tb.Text == "NaN" || tb.Text == "-")
            {
                Value = -80;

            }
            else
            {
                // Out-of-range entries are clamped: with Max 18, typing 25 stores 18 and typing
                // -100 stores -80.
                double v = Double.Parse(tb.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture);
                if (v > Max)
                {
                    v = Max;
                }
                else if (v < -80)
                {
                    v = -80;
                }
                Value = v;
            }
            // Clearing the box and showing bt_vol and tb_vol again undoes the edit mode that
            // bt_vol_Click entered.
            tb.Text = "";
            bt_vol.Visibility = Visibility.Visible;
            tb_vol.Visibility = Visibility.Visible;
        }

        private void bt_vol_Click(object sender, RoutedEventArgs e)
        {
            // Seeds the box with the current level and selects it all, so the first keystroke
            // replaces the old value.
            TB_value.Text = Value.ToString();
            TB_value.Focus();
            TB_value.SelectAll();
            bt_vol.Visibility = Visibility.Collapsed;
            tb_vol.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// false makes the slider, button and text boxes ignore the mouse and dims the whole
        /// control to 0.6 opacity; true restores both.
        /// </summary>
        private void setHitTestVisible(bool b)
        {
            slider_value.IsHitTestVisible = b;
            bt_vol.IsHitTestVisible = b;
            tb_vol.IsHitTestVisible = b;
            TB_value.IsHitTestVisible = b;
            if (b)
            {
                this.Opacity = 1;
            }
            else
            {
                this.Opacity = 0.6;
            }
        }

        private static void MyPropertyChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            MainVolView mVol = obj as MainVolView;

            mVol.setGain_SEN();

            if (e.Property.Name.Equals("Bridge"))
            {
                // A bridged channel takes no direct input; the BridgeChange event carries the
                // control as its source so a parent can tell which channel changed.
                mVol.setHitTestVisible(!mVol.Bridge);
                mVol.RaiseBridgeChangeEvent(obj);
            }
        }

        private static void SignalTypePropertyChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            MainVolView mVol = obj as MainVolView;

            mVol.SignalTypeChanged();
        }

        private static void IsCustomNameVisPropertyChanged(DependencyObject obj,
             DependencyPropertyChangedEventArgs e)
        {
            MainVolView mVol = obj as MainVolView;

            mVol.setCustomNameVis();
        }

        private void setCustomNameVis()
        {
            if (IsCustomNameVis)
            {
                TB_Custom.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden rather than Collapsed, so the custom-name box keeps its layout space
                // while invisible.
                TB_Custom.Visibility = Visibility.Hidden;
            }
        }

        public void banSetVol()
        {
            // The slider, bt_vol and tb_vol are disabled; TB_value is left as it is.
            slider_value.IsEnabled = false;
            bt_vol.IsEnabled = false;
            tb_vol.IsEnabled = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
        private void CustomName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Raised as a bubbling event with the control as source, so a parent can open a rename
            // action for this particular channel.
            Raise_CustomNameMouseLeftDownEvent(this);
        }
    }
}
