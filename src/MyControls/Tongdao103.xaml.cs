/*
 * A control that sets one level and shows three output channels, labelled Out1 to Out3 by default.
 * A main slider or a typed entry sets Value, which must lie between -80 and Max. When the text box
 * wired to TextBox_TextChanged_1 changes, Value is turned into gain and SEN using the limits in
 * QuanJu.Basic1. Each channel exposes level, mute, state and label properties for XAML binding.
 * Its readout slider (sl_ani1..3) is animated toward V1..V3 when the matching text box changes.
 * Typed entry works as a swap: bt_vol_Click opens it, text_TextChanged filters each keystroke, and
 * text_LostFocus commits the number.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls
{
    /// <summary>Tongdao103.xaml 的交互逻辑</summary>
    public partial class Tongdao103 : UserControl
    {
        /// <summary>
        /// Backing field for IsFixedGain; while it is true, TextBox_TextChanged_1 leaves gain and
        /// SEN alone.
        /// </summary>
        private bool isFixedGain;
        public bool IsFixedGain
        {
            // Acts only on a real change, in either direction. Both entering and leaving fixed
            // mode reset gain to MaxGain and SEN to 1, which is the SEN formula's result at zero
            // distance (10^0). After leaving, these values hold until TextBox_TextChanged_1 next
            // runs.
            set { if (isFixedGain != value) { isFixedGain = value; gain = QuanJu.Basic1.MaxGain; SEN = 1; } }
            get { return isFixedGain; }
        }

        #region DependencyProperty

        /// <summary>
        /// Upper bound for typed values: text_LostFocus clamps entries to the range -80 up to this
        /// value, which defaults to 18.
        /// </summary>
        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register("Max", typeof(double), typeof(Tongdao103), new UIPropertyMetadata((double)18));
        public static readonly DependencyProperty MaxV1Property = DependencyProperty.Register("MaxV1", typeof(double), typeof(Tongdao103), new UIPropertyMetadata((double)64));
        public static readonly DependencyProperty MaxV2Property = DependencyProperty.Register("MaxV2", typeof(double), typeof(Tongdao103), new UIPropertyMetadata((double)64));
        public static readonly DependencyProperty MaxV3Property = DependencyProperty.Register("MaxV3", typeof(double), typeof(Tongdao103), new UIPropertyMetadata((double)64));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(Tongdao103), new UIPropertyMetadata((double)0));

        public static readonly DependencyProperty isMuteProperty = DependencyProperty.Register("isMute", typeof(bool), typeof(Tongdao103), new UIPropertyMetadata(false));
        public static readonly DependencyProperty isMute2Property = DependencyProperty.Register("isMute2", typeof(bool), typeof(Tongdao103), new UIPropertyMetadata(false));
        public static readonly DependencyProperty isMute3Property = DependencyProperty.Register("isMute3", typeof(bool), typeof(Tongdao103), new UIPropertyMetadata(false));

        /// <summary>
        /// Channel readings: a change in the text box named tx_V1, tx_V2 or tx_V3 animates the
        /// matching readout slider to that value.
        /// </summary>
        public static readonly DependencyProperty V1Property = DependencyProperty.Register("V1", typeof(double), typeof(Tongdao103), new UIPropertyMetadata((double)0));
        public static readonly DependencyProperty A1Property = DependencyProperty.Register("A1", typeof(double), typeof(Tongdao103), new UIPropertyMetadata((double)0));
        public static readonly DependencyProperty V2Property = DependencyProperty.Register("V2", typeof(double), typeof(Tongdao103), new UIPropertyMetadata((double)0));
        public static readonly DependencyProperty A2Property = DependencyProperty.Register("A2", typeof(double), typeof(Tongdao103), new UIPropertyMetadata((double)0));
        public static readonly DependencyProperty V3Property = DependencyProperty.Register("V3", typeof(double), typeof(Tongdao103), new UIPropertyMetadata((double)0));
        public static readonly DependencyProperty A3Property = DependencyProperty.Register("A3", typeof(double), typeof(Tongdao103), new UIPropertyMetadata((double)0));
        public static readonly DependencyProperty state1Property = DependencyProperty.Register("state1", typeof(int), typeof(Tongdao103), new UIPropertyMetadata((int)0));
        public static readonly DependencyProperty state2Property = DependencyProperty.Register("state2", typeof(int), typeof(Tongdao103), new UIPropertyMetadata((int)0));
        public static readonly DependencyProperty state3Property = DependencyProperty.Register("state3", typeof(int), typeof(Tongdao103), new UIPropertyMetadata((int)0));
        /// <summary>
        /// Recomputed from Value by TextBox_TextChanged_1, or pinned by IsFixedGain, so a value set
        /// elsewhere is overwritten on the next recompute.
        /// </summary>
        public static readonly DependencyProperty gainProperty = DependencyProperty.Register("gain", typeof(double), typeof(Tongdao103), new UIPropertyMetadata((double)0));
        public static readonly DependencyProperty SENProperty = DependencyProperty.Register("SEN", typeof(double), typeof(Tongdao103), new UIPropertyMetadata((double)1));

        public static readonly DependencyProperty text1Property = DependencyProperty.Register("text1", typeof(string), typeof(Tongdao103), new UIPropertyMetadata("Out1"));
        public static readonly DependencyProperty text2Property = DependencyProperty.Register("text2", typeof(string), typeof(Tongdao103), new UIPropertyMetadata("Out2"));
        public static readonly DependencyProperty text3Property = DependencyProperty.Register("text3", typeof(string), typeof(Tongdao103), new UIPropertyMetadata("Out3"));
        public static readonly DependencyProperty VolEnabledProperty = DependencyProperty.Register("VolEnabled", typeof(bool), typeof(Tongdao103), new UIPropertyMetadata(true));
        public static readonly DependencyProperty MuteEnabledProperty = DependencyProperty.Register("MuteEnabled", typeof(bool), typeof(Tongdao103), new UIPropertyMetadata(true));
        #endregion

        public double Max { set { SetValue(MaxProperty, value); } get { return (double)GetValue(MaxProperty); } }
        public double MaxV1 { set { SetValue(MaxV1Property, value); } get { return (double)GetValue(MaxV1Property); } }
        public double MaxV2 { set { SetValue(MaxV2Property, value); } get { return (double)GetValue(MaxV2Property); } }
        public double MaxV3 { set { SetValue(MaxV3Property, value); } get { return (double)GetValue(MaxV3Property); } }
        public double Value { set { SetValue(ValueProperty, value); } get { return (double)GetValue(ValueProperty); } }

        public bool isMute { set { SetValue(isMuteProperty, value); } get { return (bool)GetValue(isMuteProperty); } }
        public bool isMute2 { set { SetValue(isMute2Property, value); } get { return (bool)GetValue(isMute2Property); } }
        public bool isMute3 { set { SetValue(isMute3Property, value); } get { return (bool)GetValue(isMute3Property); } }

        public double V1 { set { SetValue(V1Property, value); } get { return (double)GetValue(V1Property); } }
        public double A1 { set { SetValue(A1Property, value); } get { return (double)GetValue(A1Property); } }
        public double V2 { set { SetValue(V2Property, value); } get { return (double)GetValue(V2Property); } }
        public double A2 { set { SetValue(A2Property, value); } get { return (double)GetValue(A2Property); } }
        public double V3 { set { SetValue(V3Property, value); } get { return (double)GetValue(V3Property); } }
        public double A3 { set { SetValue(A3Property, value); } get { return (double)GetValue(A3Property); } }
        public int state1 { set { SetValue(state1Property, value); } get { return (int)GetValue(state1Property); } }
        public int state2 { set { SetValue(state2Property, value); } get { return (int)GetValue(state2Property); } }
        public int state3 { set { SetValue(state3Property, value); } get { return (int)GetValue(state3Property); } }
        public double gain { set { SetValue(gainProperty, value); } get { return (double)GetValue(gainProperty); } }
        public double SEN { set { SetValue(SENProperty, value); } get { return (double)GetValue(SENProperty); } }

        public string text1 { set { SetValue(text1Property, value); } get { return (string)GetValue(text1Property); } }
        public string text2 { set { SetValue(text2Property, value); } get { return (string)GetValue(text2Property); } }
        public string text3 { set { SetValue(text3Property, value); } get { return (string)GetValue(text3Property); } }
        public bool VolEnabled { set { SetValue(VolEnabledProperty, value); } get { return (bool)GetValue(VolEnabledProperty); } }
        public bool MuteEnabled { set { SetValue(MuteEnabledProperty, value); } get { return (bool)GetValue(MuteEnabledProperty); } }

        #region 基本功能

        public Tongdao103()
        {
            InitializeComponent();
            // Makes bindings inside the control's XAML resolve against its own dependency
            // properties.
            DataContext = this;
            // Copied only once, here, so later assignments to MaxV1..MaxV3 do not reach the
            // sliders through this code.
            sl_ani1.Maximum = MaxV1;
            sl_ani2.Maximum = MaxV2;
            sl_ani3.Maximum = MaxV3;
        }
        /// <summary>
        /// Above -20 the slider works in tenths: Value takes the position rounded to one decimal,
        /// so -3.27 gives -3.3, and ticks are 0.1 apart. At or below -20 the ticks widen to 1, and
        /// Value is not written from here.
        /// </summary>
        private void slider_value_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sd = sender as Slider;
            if (sd.Value > -20)
            {
                Value = Math.Round(sd.Value, 1);
                sd.TickFrequency = 0.1;
                sd.TickFrequency = 0.1;
            }
            else
            {
                sd.TickFrequency = 1;
                sd.TickFrequency = 1;
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Step size follows the same -20 boundary: 0.1 above it, 1 at or below. e.Delta / 120 is
        /// integer division, so a notch of 120 moves one step and a delta under 120 moves nothing.
        /// For example, -10 with delta 120 becomes -9.9, and -30 with delta -240 becomes -32. The
        /// result is then clamped to the slider's range.
        /// </summary>
        private void Grid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sd = sender as Slider;
            double mul = 1;
            if (sd.Value > -20) { mul = 0.1; } else { mul = 1.0; }
            double val = sd.Value + e.Delta / 120 * mul;
            if (val < sd.Minimum) { val = sd.Minimum; }
            if (val > sd.Maximum) { val = sd.Maximum; }
            sd.Value = val;
            e.Handled = true;
        }

        /// <summary>
        /// Dispatches on the sender's Name, so only boxes named tx_V1, tx_V2 or tx_V3 start an
        /// animation.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            startAnimation(textbox.Name.ToString());
        }

        private void startAnimation(string tag)
        {
            DoubleAnimation dbanimation = new DoubleAnimation();
            dbanimation.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            dbanimation.FillBehavior = FillBehavior.HoldEnd; //为保留动画停止时的位置
            switch (tag)
            {
                case "tx_V1":
                    dbanimation.To = V1;
                    // SnapshotAndReplace starts the new 0.12 s animation from the slider's current
                    // animated position, so quick successive readings glide on without jumping
                    // back.
                    sl_ani1.BeginAnimation(Slider.ValueProperty, dbanimation, HandoffBehavior.SnapshotAndReplace);
                    break;
                case "tx_V2":
                    dbanimation.To = V2;
                    sl_ani2.BeginAnimation(Slider.ValueProperty, dbanimation, HandoffBehavior.SnapshotAndReplace);
                    break;
                case "tx_V3":
                    dbanimation.To = V3;
                    sl_ani3.BeginAnimation(Slider.ValueProperty, dbanimation, HandoffBehavior.SnapshotAndReplace);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Two-second fall of the first readout to 0. HoldEnd keeps the slider at 0 until another
        /// animation replaces it.
        /// </summary>
        private void IDWAnimation1(object s, EventArgs e)
        {
            DoubleAnimation dbanimation = new DoubleAnimation();
            dbanimation.Duration = new Duration(TimeSpan.FromSeconds(2));
            dbanimation.FillBehavior = FillBehavior.HoldEnd;
            dbanimation.To = 0;
            sl_ani1.BeginAnimation(Slider.ValueProperty, dbanimation);
        }
        private void IDWAnimation2(object s, EventArgs e)
        {
            DoubleAnimation dbanimation = new DoubleAnimation();
            dbanimation.Duration = new Duration(TimeSpan.FromSeconds(2));
            dbanimation.FillBehavior = FillBehavior.HoldEnd;
            dbanimation.To = 0;
            sl_ani2.BeginAnimation(Slider.ValueProperty, dbanimation);
        }

        /// <summary>
        /// Negative Value counts as 0, so gain never drops below MinGain. SEN = 10^((MaxGain -
        /// gain)/20), rounded to two decimals. For example, a gain 20 below MaxGain gives SEN 10,
        /// and 6 below gives 2.
        /// </summary>
        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            if (isFixedGain) { return; }
            double val = Value;
            if (val < 0) { val = 0; }
            gain = QuanJu.Basic1.MinGain + val;
            SEN = Math.Round((Math.Pow(10, (QuanJu.Basic1.MaxGain - gain) / 20)), 2);
        }

        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            string content = textbox.Text;
            // Accepting a comma as the decimal mark lets the invariant-culture parse read either
            // form.
            content = content.Replace(",", ".");
            int select = textbox.SelectionStart;
            double val = -80;
            // Empty, "-" and "NaN" are treated as input still being typed and left untouched.
            if (content == "" || content == null || content == "NaN" || content == "-")
            {

            }
            else
            {
                if (!double.TryParse(content, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                {
                    // An unparsable entry loses the character just before the caret, so "12a" with
                    // the caret at 3 becomes "12".
                    if (select >= 1) { select--; }
                    content = content.Remove(select, 1);
                }
                else if (val.ToString().Length - val.ToString().IndexOf('.') - 1 > 1 && val.ToString().IndexOf('.') != -1)
                {
                    content = val.ToString("f1");
                    val = double.Parse(content);
                    content = val.ToString();
                }
            }
            // Text over 10 characters is replaced by val to one decimal. After a failed TryParse
            // val is 0, so such text becomes "0.0".
            if (content.Length > 10)
            {
                content = val.ToString("f1");
            }
            textbox.Text = content;
            textbox.SelectionStart = select;
        }

        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            Key key = e.Key;
            // Enter moves focus to the main slider so the entry box loses focus; the value is
            // committed on that focus loss, not here.
            if (key.ToString() == "Return") { slider_value.Focus(); }
        }

        /// <summary>
        /// Empty, "-" or "NaN" sets Value to -80. Any other text is parsed with the invariant
        /// culture and clamped to -80..Max, so "25" with Max 18 gives 18. The box is then cleared
        /// and the button and label shown again, undoing bt_vol_Click.
        /// </summary>
        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (textbox.Text == "" || textbox.Text == null || textbox.Text == "NaN" || textbox.Text == "-")
            {
                Value = -80;
            }
            else
            {
                double val = double.Parse(textbox.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture);
                if (val > Max) { val = Max; }
                else if (val < -80) { val = -80; }
                Value = val;
            }
            textbox.Text = "";
            bt_vol.Visibility = Visibility.Visible;
            tb_vol.Visibility = Visibility.Visible;
        }

        private void bt_vol_Click(object sender, RoutedEventArgs e)
        {
            // Seeds the box with the current Value and selects it all, so the first keystroke
            // replaces it.
            TB_value.Text = Value.ToString();
            TB_value.Focus();
            TB_value.SelectAll();
            bt_vol.Visibility = Visibility.Hidden;
            tb_vol.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Disables the slider and the typed-entry controls; nothing in this file enables them
        /// again.
        /// </summary>
        public void banSetVol()
        {
            slider_value.IsEnabled = false;
            bt_vol.IsEnabled = false;
            tb_vol.IsEnabled = false;
        }
        public void showOutMute()
        {
            // Gives columns 1 to 3 one equal star share each; gd_mute must have at least four
            // column definitions, or the indexing throws.
            gd_mute.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
            gd_mute.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
            gd_mute.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
        }
        #endregion
    }
}
