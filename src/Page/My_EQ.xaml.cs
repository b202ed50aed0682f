/*
 * One equalizer band's editor: text boxes for frequency, boost and Q, a Q slider, a filter-type
 * combo box and a bypass toggle. Frequency, boost and Q are checked and clamped on Return, and
 * each LostFocus handler raises a synthetic Return KeyUp so leaving a box runs the same checks.
 * Mouse-wheel handlers step each value by a fixed or range-dependent amount and clamp it. Q text
 * and slider are kept in step through a temporary one-way binding, removed again in Q_GotFocus and
 * Q_MouseWheel, and through Q_TextChanged. Checking bypass disables every input, and unchecking
 * re-enables them according to the combo box's Tag and selected index.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// My_EQ.xaml 的交互逻辑
    /// </summary>
    public partial class My_EQ : UserControl
    {
        //模拟键盘事件，引用user32.dll
        [DllImport("User32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(
            byte bVK,               //虚拟键值
            byte bScan,             //扫描码
            int dwFlags,            //选项标志：一般用0
            int dwExtraInfo         //一般用0
            );

        /// <summary>
        /// DataContext is set to the control itself so its own dependency properties can be bound.
        /// The slider starts at the wide Q range of 0.01–20, which EQ_Type_SelectionChanged keeps
        /// for every type other than indexes 1 and 2.
        /// </summary>
        public My_EQ()
        {
            InitializeComponent();
            this.DataContext = this;
            Fre.KeyUp += new KeyEventHandler(Fre_KeyUp);
            Boost.KeyUp += new KeyEventHandler(Boost_KeyUp);
            Q.KeyUp += new KeyEventHandler(Q_KeyUp);
            slider_Q.Minimum = 0.01;
            slider_Q.Maximum = 20;
        }

        /// <summary>
        /// Registered dependency properties with defaults of 0.0, 0.0 and false.
        /// </summary>
        public static readonly DependencyProperty thumbleftProperty = DependencyProperty.Register("thumbleft", typeof(double), typeof(My_EQ), new PropertyMetadata(0.0));
        public static readonly DependencyProperty thumbtopProperty = DependencyProperty.Register("thumbtop", typeof(double), typeof(My_EQ), new PropertyMetadata(0.0));
        public static readonly DependencyProperty bypass_IsCheckedProperty = DependencyProperty.Register("bypass_IsChecked", typeof(bool), typeof(My_EQ), new PropertyMetadata(false));

        public double thumbleft
        {
            get {return (double)GetValue(thumbleftProperty); }
            set {SetValue(thumbleftProperty, value); }
        }
        public double thumbtop
        {
            get { return (double)GetValue(thumbtopProperty); }
            set { SetValue(thumbtopProperty, value); }
        }

        public bool bypass_IsChecked
        {
            get { return (bool)GetValue(bypass_IsCheckedProperty); }
            set {SetValue(bypass_IsCheckedProperty,value); }
        }
        private void EQ_Loaded(object sender, RoutedEventArgs e)
        {
            // The toggle button's caption is the control's Name.
            ToggleButton_Bypass.Content = this.Name;
        }

        /// <summary>
        /// Types 1 and 2 narrow the slider to 0.25–1.25 with 0.1 ticks, and all other types use
        /// 0.01–20 with ticks of 1. The slider coerces its Value into the new range, so a Q of 5
        /// reads 1.25 after switching to type 1.
        /// </summary>
        private void EQ_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            if (comboBox.SelectedIndex == 1 || comboBox.SelectedIndex == 2)
            {
                slider_Q.Minimum = 0.25;
                slider_Q.Maximum = 1.25;
                slider_Q.TickFrequency = 0.1;
            }
            else
            {
                slider_Q.Minimum = 0.01;
                slider_Q.Maximum = 20;
                slider_Q.TickFrequency = 1.0;
            }
        }

        //限制频率、只读数字输入，将输入的其他文本替换为空
        private void Fre_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any run of non-digits matches, and setting Handled blocks that input, so "-" and "."
            // are refused as well as letters.
            Regex re = new Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }
        private void Fre_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox textBox = (TextBox)sender;
                int fre;
                // Text that fails to parse but is not empty is treated as too large and becomes
                // 20000, while empty text becomes 0 and then "20". For example "99999999999" gives
                // "20000" and "15" gives "20", and text already within 20–20000 is left as typed.
                if (!int.TryParse(textBox.Text, out fre))
                {
                    fre = textBox.Text.Length > 0 ? int.MaxValue : 0;
                }
                if (fre < 20)
                {
                    textBox.Text = "20";
                }
                if (fre > 20000)
                {
                    textBox.Text = "20000";
                }
            }
        }
        private void Boost_KeyUp(object sender, KeyEventArgs e)
        {
            // Key.Decimal is the numeric-keypad decimal key. By KeyUp its character is already in
            // the box, so the last character is swapped for "." and the caret is moved to the end.
            if (e.Key == Key.Decimal)
            {
                TextBox textBox = (TextBox)sender;
                string str_re = textBox.Text.Remove(textBox.Text.Length - 1);
                textBox.Text = str_re;
                textBox.Text = textBox.Text + ".";
                textBox.SelectionStart = textBox.Text.Length;
            }
            if (e.Key == Key.Return)
            {
                TextBox textBox = (TextBox)sender;
                // Accepts an optional minus sign, digits, then an optional "." with any number of
                // digits. Text such as ".5", "1e3" or "" fails the match and resets to "0".
                Regex re = new Regex(@"^(\-)?\d+(\.\d{0,999})?$");
                bool flag = re.IsMatch(textBox.Text);
                if (flag == true)
                {
                    QuanJu.Boost_flag = 0;
                    // The value is rounded to one decimal and then clamped, so "3.46" becomes
                    // "3.5" and "30" becomes "24.0". QuanJu.Boost_flag is set to 0 on both the
                    // valid and the invalid path.
                    double boost = Convert.ToDouble(textBox.Text);
                    //四舍五入保留小数点后1位
                    boost = Math.Round(boost, 1);
                    //限制范围（-24 ～ 24）
                    if (boost < -24)
                    {
                        textBox.Text = "-24.0";
                    }
                    else if (boost > 24)
                    {
                        textBox.Text = "24.0";
                    }
                    else
                    {
                        textBox.Text = boost.ToString();
                    }
                }
                else
                {
                    QuanJu.Boost_flag = 0;
                    textBox.Text = "0";
                }
            }
        }
        private void Q_KeyUp(object sender, KeyEventArgs e)
        {
            // Same keypad decimal replacement as in Boost_KeyUp.
            if (e.Key == Key.Decimal)
            {
                TextBox textBox = (TextBox)sender;
                string str_re = textBox.Text.Remove(textBox.Text.Length - 1);
                textBox.Text = str_re;
                textBox.Text = textBox.Text + ".";
                textBox.SelectionStart = textBox.Text.Length;
            }
            if (e.Key == Key.Return)
            {
                TextBox textBox = (TextBox)sender;
                Regex re = new Regex(@"^(\-)?\d+(\.\d{0,999})?$");
                bool flag = re.IsMatch(textBox.Text);
                if (flag == true)
                {
                    QuanJu.Q_flag = 0;
                    double q = Convert.ToDouble(textBox.Text);
                    //限制范围（0.01 ～ 20）
                    if (EQ_Type.SelectedIndex == 1 || EQ_Type.SelectedIndex == 2)
                    {
                        if (q < 0.25)
                        {
                            textBox.Text = "0.25";
                        }
                        else if (q > 1.25)
                        {
                            textBox.Text = "1.25";
                        }
                    }
                    else
                    {
                        //保留小数点后2位
                        q = Math.Round(q, 2);
                        if (q < 0.01)
                        {
                            textBox.Text = "0.01";
                        }
                        else if (q > 20)
                        {
                            textBox.Text = "20";
                        }
                        else
                        {
                            textBox.Text = q.ToString();
                        }
                    }
                    slider_Q.Value = q;
                }
                else
                {
                    QuanJu.Q_flag = 0;
                    // The reset to "1" reaches the slider through Q_TextChanged, because no direct
                    // slider assignment runs on this path.
                    textBox.Text = "1";
                }
                // Moving focus away from Q makes Q_LostFocus raise another Return KeyUp. That
                // second pass re-checks values that are already clamped, and the focus call it
                // makes does not fire LostFocus again.
                ToggleButton_Bypass.Focus();
            }
        }

        /// <summary>
        /// 重写滚轮滚动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Focus is taken first, so a later LostFocus runs the Return check on the new value.
            TextBox textBox = sender as TextBox;
            textBox.Focus();
            double boost;
            double.TryParse(textBox.Text, out boost);
            // The integer division means one notch (Delta 120) adds 0.1, while a partial delta
            // below 120 rounds to 0 and changes nothing. Text that does not parse counts as 0.
            boost += e.Delta / 120 * 0.1;
            boost = boost >= 24 ? 24 : boost;
            boost = boost <= -24 ? -24 : boost;
            textBox.Text = boost.ToString();
        }
        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            textBox.Focus();
            double fre;
            double.TryParse(textBox.Text, out fre);
            // The step depends on the value before stepping. Below 100 each notch adds 1, below
            // 1000 it adds 10, and otherwise it adds 100. For example 99 up gives 100, 100 down
            // gives 90, and 1000 up gives 1100.
            if (fre < 100)
            {
                fre += e.Delta / 120;
            }
            else if (fre < 1000)
            {
                fre += e.Delta / 120 * 10;
            }
            else
            {
                fre += e.Delta / 120 * 100;
            }

            fre = fre >= 20000 ? 20000 : fre;
            fre = fre <= 20 ? 20 : fre;
            textBox.Text = fre.ToString();
        }
        /// <summary>
        /// The slider is bound to Q.Text before Focus, so that on a box without focus Q_GotFocus
        /// copies the text into the slider and clears the binding.
        /// </summary>
        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            //创建 绑定对象
            Binding binding = new Binding("Text") { Source = Q };
            binding.Mode = BindingMode.OneWay;//绑定方向
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//更新触发方式
            slider_Q.SetBinding(Slider.ValueProperty, binding);

            TextBox textBox = sender as TextBox;
            textBox.Focus();//获得光标 触发获得焦点事件，来清除Q与slider的绑定关系
            double q;
            double.TryParse(textBox.Text, out q);
            // Each notch changes Q by 0.01, with the same type-dependent limits as Q_KeyUp.
            q += e.Delta / 120 * 0.01;
            if (EQ_Type.SelectedIndex == 1 || EQ_Type.SelectedIndex == 2)
            {
                q = q >= 1.25 ? 1.25 : q;
                q = q <= 0.25 ? 0.25 : q;
            }
            else
            {
                q = q >= 20 ? 20 : q;
                q = q <= 0.01 ? 0.01 : q;
            }

            textBox.Text = q.ToString();

            //此时赋值上面创建的绑定对象
            slider_Q.Value = double.Parse(Q.Text);
            //清除上面创建的绑定，否则滑块滚轮拖拽时，会绑定读取Q的变化值-》赋值给slider不方便实现边绑定边通过改变scroiView来消除噪声
            //这一步同时也使得Q可以反映在slider上大小变化
            BindingOperations.ClearBinding(slider_Q, Slider.ValueProperty);
        }
        //为了让鼠标滚轮可以方便调节
        private void Slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double q = slider.Value;
            // Each notch adds 0.1, limited to the wide 0.01–20 range. The slider's own Minimum and
            // Maximum still apply for types 1 and 2.
            q += e.Delta / 120 * 0.1;
            q = q >= 20 ? 20 : q;
            q = q <= 0.01 ? 0.01 : q;
            // q*100 % 10 is 0 only for multiples of 0.1, which are kept. For example 1.5 gives 150
            // % 10 = 0 and is kept, while 0.35 gives 5 and is rounded to 0.35, which trims
            // floating-point residue from the addition.
            q = q * 100 % 10 == 0 ? q : Math.Round(q, 2);
            slider.Value = q;
        }

        //当获得焦点时，清除绑定；目的是为了触发Q的值改变事件，改变slider的值
        private void Q_GotFocus(object sender, RoutedEventArgs e)
        {
            // Only parseable text is copied. The copy comes before the binding is cleared, so the
            // slider keeps the text's value.
            double q;
            if (double.TryParse(Q.Text, out q))
            {
                slider_Q.Value = q;
            }
            BindingOperations.ClearBinding(slider_Q, Slider.ValueProperty);
        }
        //回车输入Q值，调节slider
        private void Boost_KeyDown(object sender, KeyEventArgs e)
        {
            // On Return, the slider is bound one-way to Q.Text, not to Boost. The binding lasts
            // until Q gets focus or Q_MouseWheel clears it, and while it is active every Q edit
            // moves the slider.
            if (e.Key == Key.Return)
            {
                //创建
                Binding binding = new Binding("Text") { Source = Q };
                binding.Mode = BindingMode.OneWay;//绑定方向
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//更新触发方式
                slider_Q.SetBinding(Slider.ValueProperty, binding);
            }
        }

        private void Fre_LostFocus(object sender, RoutedEventArgs e)
        {
            // Raising a Return KeyUp on the box runs Fre_KeyUp's clamping whenever focus leaves,
            // not only when Return is pressed. The synthetic event's timestamp is 0.
            Fre.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Return) { RoutedEvent = Keyboard.KeyUpEvent });



        }

        private void Boost_LostFocus(object sender, RoutedEventArgs e)
        {

            // Runs Boost_KeyUp's Return branch on focus loss, which also sets QuanJu.Boost_flag to
            // 0.
            Boost.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Return) { RoutedEvent = Keyboard.KeyUpEvent });

        }

        private void Q_LostFocus(object sender, RoutedEventArgs e)
        {

            // Runs Q_KeyUp's Return branch on focus loss.
            Q.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Return) { RoutedEvent = Keyboard.KeyUpEvent });
        }

        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            // A Tag of "0" or "9" enables all three boxes whatever the type. Otherwise types 0–2
            // enable all three, type 3 enables only Fre, types 4–6 enable Fre and Q, and any other
            // index, including -1, enables only Fre.
            if (EQ_Type.Tag.ToString() != "0" && EQ_Type.Tag.ToString() != "9")
            {
                if (EQ_Type.SelectedIndex < 7 && EQ_Type.SelectedIndex >= 0)
                {
                    if (EQ_Type.SelectedIndex < 3 && EQ_Type.SelectedIndex >= 0)
                    {
                        Fre.IsEnabled = true;
                        Q.IsEnabled = true;
                        Boost.IsEnabled = true;
                    }
                    else if (EQ_Type.SelectedIndex == 3)
                    {
                        Fre.IsEnabled = true;
                        Q.IsEnabled = false;
                        Boost.IsEnabled = false;
                    }
                    else
                    {
                        Fre.IsEnabled = true;
                        Q.IsEnabled = true;
                        Boost.IsEnabled = false;
                    }
                }
                else
                {
                    Fre.IsEnabled = true;
                    Q.IsEnabled = false;
                    Boost.IsEnabled = false;
                }
            }
            else
            {
                Fre.IsEnabled = true;
                Q.IsEnabled = true;
                Boost.IsEnabled = true;
            }

            EQ_Type.IsEnabled = true;
        }
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            // Bypass locks every input, including the type selector.
            EQ_Type.IsEnabled = false;
            Fre.IsEnabled = false;
            Q.IsEnabled = false;
            Boost.IsEnabled = false;
        }

        private void EQ_Type_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the wheel event handled stops scrolling over the combo box from changing the
            // filter type.
            e.Handled = true;
        }



        /// <summary>
        /// 此部分对因绑定 Q滚轮事件对slider_Q滚轮事件的触发问题时行了处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Q_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // slider_Q can still be null if Q's text changes while the XAML is loading. Empty text
            // is skipped.
            if (textBox != null && slider_Q != null && textBox.Text != "")
            {
                // Only plain numbers with at most two decimals reach the slider. "1.5" moves it to
                // 1.5, while "1.555" or "1." leave it unchanged.
                Regex re = new Regex(@"^(\-)?\d+(\.\d{0,2})?$");
                bool flag = re.IsMatch(Q.Text);
                if (flag == true)
                {
                    slider_Q.Value = double.Parse(textBox.Text);
                }
            }
        }
    }
}
