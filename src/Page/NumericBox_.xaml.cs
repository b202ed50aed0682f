/*
 * A WPF numeric spinner that keeps a double in number and lets the user change it with up/down
 * buttons, the mouse wheel, press-and-hold, or typing. Button, wheel and hold input step by change
 * and clamp to min and max. Typed text is cleaned on each edit and clamped only when focus leaves.
 * Each change to number raises the bubbling NumberChanged routed event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using System.Net.Sockets;

using System.ComponentModel;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// NumericBox.xaml 的交互逻辑
    /// </summary>
    public partial class NumericBox : UserControl, INotifyPropertyChanged
    {
        public NumericBox()
        {
            InitializeComponent();
            // Bindings in the control's XAML resolve against its own properties.
            this.DataContext = this;
        }
        /// <summary>
        /// Defaults to 10.0, and numberPropertyChanged runs on every value change.
        /// </summary>
        public static readonly DependencyProperty numberProperty = DependencyProperty.Register("number", typeof(double), typeof(NumericBox), new PropertyMetadata(10.0, numberPropertyChanged));
        /// <summary>
        /// 当前数值
        /// </summary>
        public double number
        {
            get { return (double)GetValue(numberProperty); }
            set { SetValue(numberProperty, value); }
        }
        /// <summary>
        /// 调整数值
        /// </summary>
        private double CN = 1.0;
        /// <summary>
        /// 限制小数点后 几位
        /// </summary>
        private int PN = 3;

        /// <summary>
        /// 文本内容是否满足限制（数字0-9、负号）
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public bool judgeStr(string str)
        {
            // ASCIIEncoding turns non-ASCII characters into '?', so they fail the check below.
            System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
            byte[] byteArray = ascii.GetBytes(str);
            foreach (var item in byteArray)
            {
                // Accepts only ASCII digits (48–57) and '-' (45), so "-12" passes and "1.5" fails;
                // an empty string passes.
                if ((item < 48 || item > 57) && item != 45)
                    return false;
            }
            return true;
        }
       /// <summary>
        /// 单位
        /// </summary>
        public static readonly DependencyProperty danweiProperty = DependencyProperty.Register("danwei", typeof(string), typeof(NumericBox), new UIPropertyMetadata(""));

        public string danwei
        {
            get { return (string)GetValue(danweiProperty); }
            set { SetValue(danweiProperty, value); }
        }

        /// <summary>
        /// Min and Max both default to 0, so until max is set, every clamp pins the value to 0.
        /// </summary>
        private double Min;
        private double Max;
        private bool isPN;

        #region INotifyPropertyChanged成员

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// change, max, min, pn and ispn are plain CLR properties that raise PropertyChanged, not
        /// dependency properties.
        /// </summary>
        public double change
        {
            get
            {
                return CN;
            }
            set
            {
                CN = value;
                OnPropertyChanged("change");
            }
        }
        public double max
        {
            get
            {
                return Max;
            }
            set
            {
                Max = value;
                OnPropertyChanged("max");
            }
        }
        public double min
        {
            get
            {
                return Min;
            }
            set
            {
                Min = value;
                OnPropertyChanged("min");
            }
        }
        public int pn
        {
            get
            {
                return PN;
            }
            set
            {
                PN = value;
                OnPropertyChanged("pn");
            }
        }
        public bool ispn
        {
            get
            {
                return isPN;
            }
            set
            {
                isPN = value;
                OnPropertyChanged("ispn");
            }
        }

        /// <summary>
        /// The sender's Tag picks the direction; any Tag other than "up" or "down" leaves the value
        /// unchanged except for clamping.
        /// </summary>
        private void up_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            switch (button.Tag.ToString())
            {
                case "up":
                    number = number + CN;
                    break;
                case "down":
                    number = number - CN;
                    break;
                default:
                    break;
            }
            // Clamping comes after the step, so number can briefly leave the range. With max 10,
            // step 1 and value 10, "up" sets 11 and then 10, raising NumberChanged twice.
            if (number <= min)
            {
                number = min;
            }
            if (number >= max)
            {
                number = max;
            }
        }

        private void Grid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Integer division of Delta by 120 turns one standard notch (120) into one step and
            // 240 into two; a delta below 120 gives no change.
            double numbermiddle = number + e.Delta / 120 * CN;
            if (numbermiddle < min)
            {
                numbermiddle = min;
            }
            if (numbermiddle > max)
            {
                numbermiddle = max;
            }
            number = numbermiddle;
            e.Handled = true;
        }

        private void Button_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Button button = sender as Button;
            string tag = button.Tag.ToString();
            double numbermiddle = number;
            // Works from a snapshot of number and repeats every 100 ms while the left button stays
            // down. Holding for about one second gives roughly ten clamped steps.
            Task.Run(() =>
            {
                do
                {
                    System.Threading.Thread.Sleep(100);
                    switch (tag)
                    {
                        case "up":
                            numbermiddle = numbermiddle + CN;
                            break;
                        case "down":
                            numbermiddle = numbermiddle - CN;
                            break;
                        default:
                            break;
                    }
                    if (numbermiddle <= min)
                    {
                        numbermiddle = min;
                    }
                    if (numbermiddle >= max)
                    {
                        numbermiddle = max;
                    }
                    // number is a dependency property, so it is written through the UI dispatcher.
                    Application.Current.Dispatcher.Invoke(new Action(() => { number = numbermiddle; }));
                }
                while (Application.Current.Dispatcher.Invoke(() => Mouse.LeftButton == MouseButtonState.Pressed));
            });
            // Blocks the UI thread for 200 ms before the press continues.
            System.Threading.Thread.Sleep(200);
        }

        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            //日志改动版本中添加一条“，”替换程序 解决日志文档中区域性差异的问题
            string numberstr = textBox.Text;
            // Commas become dots so both decimal separators parse under the invariant culture.
            numberstr = numberstr.Replace(",", ".");//替换函数

            int selectionstart = textBox.SelectionStart;
            // Stays min when the text is empty, "NaN" or "-", because those skip parsing.
            double numbermiddle = min;
            if (numberstr != "" && numberstr != null && numberstr != "NaN" && numberstr != "-")
            {
                if (double.TryParse(numberstr, NumberStyles.Float, CultureInfo.InvariantCulture, out numbermiddle) == false)
                {
                    // On a parse failure, the character just before the caret is removed and the
                    // caret moves back one. If that still fails, the current number is used.
                    if (selectionstart >= 1)
                        selectionstart = selectionstart - 1;
                    numberstr = numberstr.Remove(selectionstart, 1);
                    if (double.TryParse(numberstr, NumberStyles.Float, CultureInfo.InvariantCulture, out numbermiddle) == false) numbermiddle = number;
                }
                else if (((numbermiddle.ToString().Length - numbermiddle.ToString().IndexOf('.') - 1) > pn && numbermiddle.ToString().IndexOf('.') != -1))
                {
                    numberstr = numbermiddle.ToString("f" + pn);
                    numbermiddle = double.Parse(numberstr);
                    numberstr = numbermiddle.ToString();
                }
            }
            // Long text, or ispn set, forces fixed pn decimals. With ispn, empty text becomes min
            // formatted, such as "0.000".
            if (numberstr.Length > 10 || this.isPN == true)
            {
                numberstr = numbermiddle.ToString("f" + pn);
            }

            textBox.Text = numberstr;

            // Restores the caret, since assigning Text would otherwise move it.
            textBox.SelectionStart = selectionstart;
        }

        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            Key key = e.Key;
            // Enter moves focus to but, so the text box loses focus and text_LostFocus clamps the
            // entry.
            if (key.ToString() == "Return")
            {
                but.Focus();
            }
        }

        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            // Empty or partial input falls back to min.
            if (text.Text == "" || text.Text == null || text.Text == "NaN" || text.Text == "-")
            {
                text.Text = min.ToString();
            }
            else
            {
                // This local shadows the number property, so only the text is rewritten here,
                // clamped to [min, max].
                double number = double.Parse(text.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture);
                if (number > max)
                {
                    number = max;
                }
                else if (number < min)
                {
                    number = min;
                }
                text.Text = number.ToString();
            }
        }

        private static void numberPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            NumericBox nou = obj as NumericBox;
            // Forwards every number change as a NumberChanged routed event with the control as
            // source.
            nou.Raise_NumberChangedEvent(nou);
        }


        /// <summary>
        /// Bubbles, so ancestors can handle changes from any NumericBox inside them.
        /// </summary>
        public static readonly RoutedEvent NumberChangedEvent = EventManager.RegisterRoutedEvent("NumberChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NumericBox));

        public event RoutedEventHandler NumberChanged
        {
            add { this.AddHandler(NumberChangedEvent, value); }
            remove { this.RemoveHandler(NumberChangedEvent, value); }
        }
        private void Raise_NumberChangedEvent(object Soure)
        {
            RoutedEventArgs newargs = new RoutedEventArgs(NumericBox.NumberChangedEvent, Soure);
            this.RaiseEvent(newargs);
        }

    }
}
