/*
 * Links a gain slider with two text boxes, one for the gain and one for the sensitivity, and keeps
 * them in step. The text boxes are trimmed as they are typed in and are only applied to the slider
 * when they lose focus, which Enter forces by moving focus to the slider. Any change to the slider
 * value then rewrites both boxes, so the slider is the single source the boxes are shown from.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Page_Gian.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Gian : UserControl
    {
        private QuanJu q = new QuanJu();
        public Page_Gian()
        {
            InitializeComponent();
            this.DataContext = this;
            // The slider range comes from q.Basic, so every later clamp and the sensitivity
            // formula depend on these two values.
            slider_value.Maximum = q.Basic.MaxGain;
            slider_value.Minimum = q.Basic.MinGain;
        }

        public double GaIn_Value
        {
            get { return (double)this.GetValue(GaIn_ValueProperty); }
            set { this.SetValue(GaIn_ValueProperty, value); }
        }
        /// <summary>
        /// Defaults are 23 here and 4.47 for SEN_Value; only their registration appears in this
        /// class.
        /// </summary>
        public static readonly DependencyProperty GaIn_ValueProperty =
            DependencyProperty.Register("GaIn_Value", typeof(double), typeof(Page_Gian), new UIPropertyMetadata(23d));          
        public double SEN_Value
        {
            get { return (double)this.GetValue(SEN_ValueProperty); }
            set { this.SetValue(SEN_ValueProperty, value); }
        }
        public static readonly DependencyProperty SEN_ValueProperty =
            DependencyProperty.Register("SEN_Value", typeof(double), typeof(Page_Gian), new UIPropertyMetadata(4.47));
        
        private void slider_value_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider S = sender as Slider;
            double Org_value = S.Value;
            // Integer division: a delta of 120 gives 1 and a delta of 60 gives 0, so each full
            // wheel notch moves the value by exactly one unit.
            double E_dv = e.Delta / 120;
            double Value = Org_value + E_dv;
            if (Value < S.Minimum)
            {
                Value = S.Minimum;
            }
            if (Value > S.Maximum)
            {
                Value = S.Maximum;
            }
            S.Value = Value;
        }

        /// <summary>
        /// Writing T.Text at the end raises this handler again, so each edit is trimmed one step at
        /// a time until the text is left unchanged.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox T = sender as TextBox;
            string S = T.Text;
            int index = T.SelectionStart;      //获得textbox控件中光标的位置

            double Value = 0.1;

            if ((S == "") || (S == null) || (S == "NaN"))       //初始化状态————s为空值
            {
                return;                                          //不在进行转换                          
            }
            else
            {
                if (double.TryParse(T.Text, out Value) == false)    //非数字类型(因为限制了 小数点前保留2位 、 小数点后保留1位
                {                                                   //所以在textbox中输入长度大于或等于3、5位数时为非数字类型)
                    // Removes the character just before the cursor, e.g. "12a" with the cursor at
                    // 3 becomes "12"; at index 0 the first character is removed instead.
                    if (index >= 1)
                    {
                        index--;  //光标前移
                    }
                    S = S.Remove(index, 1);
                }
                else  //数据类型
                {
                    if (Value.ToString().Length > 5)                     //位数超过限制，则字符串首位去掉一个字符
                    {
                        S = S.Remove(0, 1);
                    }
                    else
                    {
                        // Example: "1.234" has length 5, so it is not cut, but it has 3 decimals
                        // and becomes "1.23".
                        if (((Value.ToString().Length - Value.ToString().IndexOf('.') - 1) > 1) && (Value.ToString().IndexOf('.') != -1))  //判断小数点后是 2位 大于1即超过2位 ；-1是不存在
                        {
                            if (T.Name == "Gain_text")
                            {
                                S = Value.ToString("f");    //保留2位小数
                            }
                            else if (T.Name == "SEN_text")
                            {
                                S = Value.ToString("f2");
                            }
                            // Parsing and printing again drops trailing zeros, e.g. "4.50" becomes
                            // "4.5".
                            Value = Double.Parse(S);
                            S = Value.ToString();
                        }
                    }
                }
            }
            T.Text = S;
            T.SelectionStart = index;   //光标返回
        }

        

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            //失去键盘焦点时，按照输入框的值对控件进行刷新
            TextBox T = sender as TextBox;
            double Value = slider_value.Minimum;//先使Value 为Gain的最小值

            if ((T.Text == "") || (T.Text == null) || (T.Text == "NaN"))
            {
                if (T.Name == "Gain_text")
                {
                    T.Text = slider_value.Minimum.ToString();   //如果字符为空，则输入默认值
                }
                else if (T.Name == "SEN_text")
                {
                    T.Text = "7.9"; //新的灵敏度可设的最大值是7.9
                }
            }
            // Double.Parse throws a FormatException if the text is still not a number here.
            Value = Double.Parse(T.Text);

            

            if (T.Name == "Gain_text")     //增益值，转换进度条的位置
            {
                if(Value>slider_value.Maximum)
                {
                    Value = slider_value.Maximum;
                }
                else if (Value<slider_value.Minimum)
                {
                    Value = slider_value.Minimum;
                }
                T.Text = Value.ToString();
                // Setting the slider raises slider_value_ValueChanged, which rewrites both boxes.
                slider_value.Value = Value;
            }
            else if (T.Name == "SEN_text")      //范围1~ 7.9，约束灵敏度范围
            {
                if (Value > 7.9)
                {
                    Value = 7.9;
                }
                else if (Value < 1)
                {
                    Value = 1;
                }
                T.Text = Value.ToString("f1");  //SEN_text保留1位小数
                // Example: 7.9 gives 20*log10(7.9) ≈ 17.95, rounded to 18, so the slider moves to
                // Maximum − 18; a sensitivity of 1 puts it at Maximum.
                slider_value.Value = slider_value.Maximum - Math.Round(Math.Log10(Value) * 20, 0);   //Gain = 20*log(1/sensitive),四舍五入函数
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Moving focus away raises TextBox_LostFocus, which commits the typed value.
            if (e.Key == Key.Enter)
                this.slider_value.Focus();
        }

        private void slider_value_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Gain_text.Text = slider_value.Value.ToString();
            // Example: if the slider is 18 below Maximum, 10^(18/20) ≈ 7.94, which is then shown
            // as "7.9".
            double p = Math.Round(Math.Pow(10, (slider_value.Maximum - slider_value.Value)/20),2);  //sensitive = 10^((Maximum - Value)/20)
            SEN_text.Text = Math.Round(p,2).ToString("f1");     //灵敏度又两位有效小数即一位小数
        }
    }
}
