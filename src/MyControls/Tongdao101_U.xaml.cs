/*
 * A WPF user control for one channel's level, with a slider, a click-to-type entry box and a
 * second slider (sl_ani) that animates toward V. The constructor sets DataContext to the control
 * itself, so the XAML bindings resolve against its own dependency properties. Typing follows a
 * fixed cycle: bt_vol_Click opens the entry box, text_TextChanged filters each keystroke, Enter
 * moves focus away, and text_LostFocus clamps the number into Value. A TextChanged handler then
 * turns Value into gain and SEN unless IsFixedGain is set. The animation handlers only move sl_ani
 * and never write Value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls
{
    public partial class Tongdao101_U : UserControl
    {
        //双向绑定依赖属性
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public bool isMute
        {
            get { return (bool)GetValue(isMuteProperty); }
            set { SetValue(isMuteProperty, value); }
        }
        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }
        public double A
        {
            get { return (double)GetValue(AProperty); }
            set { SetValue(AProperty, value); }
        }
        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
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
        public double MaxV
        {
            get { return (double)GetValue(MaxVProperty); }
            set { SetValue(MaxVProperty, value); }
        }
        public string text
        {
            get { return (string)GetValue(textProperty); }
            set { SetValue(textProperty, value); }
        }
        public bool VolEnabled
        {
            get { return (bool)GetValue(VolEnabledProperty); }
            set { SetValue(VolEnabledProperty, value); }
        }
        public bool MuteEnabled
        {
            get { return (bool)GetValue(MuteEnabledProperty); }
            set { SetValue(MuteEnabledProperty, value); }
        }
        //依赖属性
        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register("Max", typeof(double), typeof(Tongdao101_U), new UIPropertyMetadata(18.0));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(Tongdao101_U), new UIPropertyMetadata(0.0));
        public static readonly DependencyProperty isMuteProperty = DependencyProperty.Register("isMute", typeof(bool), typeof(Tongdao101_U), new UIPropertyMetadata(false));
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(Tongdao101_U), new UIPropertyMetadata(0.0));
        public static readonly DependencyProperty AProperty = DependencyProperty.Register("A", typeof(double), typeof(Tongdao101_U), new UIPropertyMetadata(0.0));
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(int), typeof(Tongdao101_U), new UIPropertyMetadata(0));
        public static readonly DependencyProperty gainProperty = DependencyProperty.Register("gain", typeof(double), typeof(Tongdao101_U), new UIPropertyMetadata(0.0));
        /// <summary>
        /// SEN defaults to 1, the same value the fixed-gain setter forces.
        /// </summary>
        public static readonly DependencyProperty SENProperty = DependencyProperty.Register("SEN", typeof(double), typeof(Tongdao101_U), new UIPropertyMetadata(1.0));
        public static readonly DependencyProperty MaxVProperty = DependencyProperty.Register("MaxV", typeof(double), typeof(Tongdao101_U), new UIPropertyMetadata(64.0));
        public static readonly DependencyProperty textProperty = DependencyProperty.Register("text", typeof(string), typeof(Tongdao101_U), new UIPropertyMetadata("Out1"));
        public static readonly DependencyProperty VolEnabledProperty = DependencyProperty.Register("VolEnabled", typeof(bool), typeof(Tongdao101_U), new UIPropertyMetadata(true));
        public static readonly DependencyProperty MuteEnabledProperty = DependencyProperty.Register("MuteEnabled", typeof(bool), typeof(Tongdao101_U), new UIPropertyMetadata(true));
        /// <summary>
        /// Plain backing field rather than a dependency property, so changing it raises no binding
        /// notification.
        /// </summary>
        private bool isFixedGain;//是否使用固定增益

        public bool IsFixedGain
        {
            get { return isFixedGain; }
            set
            {
                // The gain and SEN reset runs only on an actual change, so assigning the current
                // value again leaves a user-derived gain untouched.
                if (isFixedGain != value)
                {
                    isFixedGain = value;
                    gain = QuanJu.Basic1.MaxGain;
                    if (Uesr.IsYW2to3())
                    {
                        gain += 6;
                    }
                    SEN = 1;
                }
            }
        }
        public Tongdao101_U()
        {
            InitializeComponent();
            this.DataContext = this;
            // Converts MaxGain into a linear ratio with 10^(dB/20); if MaxGain were 20, the
            // maximum would be 10.
            sl_ani.Maximum = Math.Pow(10, QuanJu.Basic1.MaxGain / 20);
        }

        /*****
         * Event method
         * ***/
        private void slider_value_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider tempS = sender as Slider;
            // Value is written only while the slider is above -20, rounded to one decimal place;
            // at or below -20 only the tick step changes, from 0.1 to 1.
            if (tempS.Value > -20)
            {
                Value = Math.Round(tempS.Value, 1);
                tempS.TickFrequency = 0.1;
                tempS.TickFrequency = 0.1;
            }
            else
            {
                tempS.TickFrequency = 1;
                tempS.TickFrequency = 1;
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {

        }
        private void Grid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double tempStep = 1;
            if (slider.Value > -20)
            {
                tempStep = 0.1;
            }
            else
            {
                tempStep = 1;
            }
            // Delta / 120 is integer division, so one standard notch (120) moves exactly one step
            // and any delta under 120 adds nothing. At -10, a +120 delta gives -9.9; at -30, a
            // -240 delta gives -32.
            double value = slider.Value + e.Delta / 120 * tempStep;
            if (value < slider.Minimum)
            {
                value = slider.Minimum;
            }
            if (value > slider.Maximum)
            {
                value = slider.Maximum;
            }
            slider.Value = value;
            // Marking the event handled stops the wheel event from routing further up the element
            // tree.
            e.Handled = true;
        }
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            startAnimation();
        }
        private void startAnimation()
        {
            DoubleAnimation daAni = new DoubleAnimation();
            daAni.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            // HoldEnd keeps sl_ani at V after the 0.12 s run, and SnapshotAndReplace starts the
            // new animation from the current animated value instead of jumping.
            daAni.FillBehavior = FillBehavior.HoldEnd;
            daAni.To = V;
            sl_ani.BeginAnimation(Slider.ValueProperty, daAni, HandoffBehavior.SnapshotAndReplace);
        }
        private void IDWAnimation(object s, EventArgs e)
        {
            Random r = new Random();
            DoubleAnimation daAni = new DoubleAnimation();
            daAni.Duration = new Duration(TimeSpan.FromSeconds(2));
            daAni.FillBehavior = FillBehavior.HoldEnd;
            daAni.To = 0;
            // Eases sl_ani back to 0 over two seconds.
            sl_ani.BeginAnimation(Slider.ValueProperty, daAni);
        }

        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            if (isFixedGain)
            {
                return;
            }
            double VValue = Value;

            // Negative Value is floored to 0, so gain never falls below MinGain. If MinGain were 0
            // and MaxGain 40, Value 20 would give gain 20 and SEN = 10^((40-20)/20) = 10.
            if (VValue < 0)
            {
                VValue = 0;
            }
            gain = QuanJu.Basic1.MinGain + VValue;
            // SEN is computed before the +6 or -30 adjustment below, so it reflects the unadjusted
            // gain.
            SEN = Math.Round(Math.Pow(10.0, (QuanJu.Basic1.MaxGain - gain) / 20), 2);

            if (Uesr.IsYW2to3())// 因为修改完增益表之后，这里也需要相应的修改  
            {
                gain += 6;
            }
            else
            {
                // Outside the IsYW2to3 case, a gain above 45 is folded down by 30, so 50 becomes
                // 20.
                if (gain > 45)
                {
                    gain -= 30;
                }
            }
        }

        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tempTB = sender as TextBox;
            string strBeforeConvert = tempTB.Text;
            // Commas are treated as decimal points, and the caret position is saved so it can be
            // restored after the text is rewritten.
            strBeforeConvert = strBeforeConvert.Replace(",", ".");
            int index = tempTB.SelectionStart;

            double tempTest = -80;
            // Empty text, "NaN" and a lone "-" skip parsing so that a negative number can still be
            // typed; tempTest then keeps its -80 default.
            if (strBeforeConvert != ""
                && strBeforeConvert != null
                && strBeforeConvert != "NaN"
                && strBeforeConvert != "-")
            {
                bool canConvert = Double.TryParse(strBeforeConvert, NumberStyles.Float, CultureInfo.InvariantCulture, out tempTest);
                if (canConvert == false)
                {
                    // A failed parse removes the character just left of the caret, usually the one
                    // just typed: "12a" with the caret at 3 becomes "12" with the caret at 2.
                    if (index >= 1)
                    {
                        index--;
                    }

                    strBeforeConvert = strBeforeConvert.Remove(index, 1);
                }
                else if (tempTest.ToString().Length - tempTest.ToString().IndexOf('.') - 1 > 1 && tempTest.ToString().IndexOf('.') != -1)
                {
                    strBeforeConvert = tempTest.ToString("f1");
                    tempTest = Double.Parse(strBeforeConvert);
                    strBeforeConvert = tempTest.ToString();
                }
            }
            // Text longer than 10 characters is replaced by the parsed number in one-decimal form.
            if (strBeforeConvert.Length > 10)
            {
                strBeforeConvert = tempTest.ToString("f1");
            }
            // Assigning Text raises TextChanged again, so this handler re-enters with the cleaned
            // string.
            tempTB.Text = strBeforeConvert;
            tempTB.SelectionStart = index;
        }
        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            Key k = e.Key;
            if (k.ToString() == "Return")
            {
                // Moving focus to the slider makes the text box lose focus, and that is what
                // commits the entry through text_LostFocus.
                slider_value.Focus();
            }
        }
        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tempTB = sender as TextBox;
            // Empty or placeholder text commits -80. Other text is parsed with the invariant
            // culture and clamped to [-80, Max], so with Max 18, typing 25 stores 18 and typing
            // -100 stores -80.
            if (tempTB.Text == "" || tempTB.Text == null || tempTB.Text == "NaN" || tempTB.Text == "-")
            {
                Value = -80;
            }
            else
            {
                double tempTest = Double.Parse(tempTB.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture);
                if (tempTest > Max)
                {
                    tempTest = Max;
                }
                else if (tempTest < -80)
                {
                    tempTest = -80;
                }
                Value = tempTest;
            }
            // Clearing the box and showing bt_vol and tb_vol again reverses what bt_vol_Click hid.
            tempTB.Text = "";
            bt_vol.Visibility = System.Windows.Visibility.Visible;
            tb_vol.Visibility = System.Windows.Visibility.Visible;
        }
        private void bt_vol_Click(object sender, RoutedEventArgs e)
        {
            // Preloads the current Value and selects all of it, so the first keystroke replaces it
            // rather than appending.
            TB_value.Text = Value.ToString();
            TB_value.Focus();
            TB_value.SelectAll();
            bt_vol.Visibility = System.Windows.Visibility.Hidden;
            tb_vol.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Disables the slider and both parts of the typed-entry route; nothing in this control
        /// enables them again.
        /// </summary>
        public void banSetVol()
        {
            slider_value.IsEnabled = false;
            bt_vol.IsEnabled = false;
            tb_vol.IsEnabled = false;
        }
        public void hiddenA()
        {
            // Collapses the row at index 7 to zero height, so gd_All must define at least eight
            // rows.
            gd_All.RowDefinitions[7].Height = new GridLength(0);
        }
    }
}
