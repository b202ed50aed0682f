/*
 * Holds the WPF value converters used by bindings. They cover a radio/check mapping between a
 * source value and ConverterParameter, doubling for bridged output, gain to sensitivity or dB,
 * gain to bridged-gain text, a preset-name availability test, and a two-way bool/Visibility
 * switch. Each converter reads its input through ToString() and parses it, so numeric text from
 * any source type works, and unparsable input gives a fixed fallback instead of an exception. The
 * display-only converters throw from ConvertBack, so they suit one-way bindings only.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace 上位机控制程序1
{
    /// <summary>
    /// 单选(勾选)转换：值等于 ConverterParameter 时为 true；勾选时把 ConverterParameter 写回源
    /// (MainWindow/ControlWindow 语言、主题菜单，DC_ChangeGroupData 组号)
    /// </summary>
    public class fromat_radio : IValueConverter
    {
        /// <summary>
        /// Compares text forms, so an int source 2 and a string source "2" both match
        /// ConverterParameter "2".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return false;
            }
            return value.ToString() == parameter.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //只有选中时才更新源，取消勾选不改变当前值
            if (value == null || parameter == null || !value.Equals(true))
            {
                return Binding.DoNothing;
            }
            // The parameter must be an integer. For example, parameter "3" writes (byte)3 to a
            // byte source, "3" to a string source, and the boxed int 3 for any other target type.
            int v;
            if (!int.TryParse(parameter.ToString(), out v))
            {
                // A non-numeric parameter leaves the source unchanged instead of throwing.
                return Binding.DoNothing;
            }
            if (targetType == typeof(byte))
            {
                return (byte)v;
            }
            if (targetType == typeof(double))
            {
                return (double)v;
            }
            if (targetType == typeof(string))
            {
                return v.ToString();
            }
            return v;
        }
    }

    /// <summary>
    /// 桥接输出：数值扩大 2 倍(峰值/RMS 限幅值，电压)
    /// </summary>
    public class convert_Expand2 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double d;
            if (value == null || !double.TryParse(value.ToString(), out d))
            {
                return 0.0;
            }
            // A stored 35 shows as 70, and null or unparsable input shows 0.0.
            return d * 2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double d;
            if (value == null || !double.TryParse(value.ToString(), out d))
            {
                return Binding.DoNothing;
            }
            // This is the inverse of Convert: an entered 70 becomes 35. It is returned as float
            // when the source property is float, so it matches the source type.
            d = d / 2;
            if (targetType == typeof(float))
            {
                return (float)d;
            }
            return d;
        }
    }

    /// <summary>
    /// 固定增益 -> 灵敏度 (与 TongDaos.setGain_SEN 相同的算法)
    /// ConverterParameter 为空：SEN (Vrms)；为 1：SEN1 (dB)
    /// </summary>
    public class fixedGain2SEN : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double gain;
            if (value == null || !double.TryParse(value.ToString(), out gain))
            {
                gain = QuanJu.Basic1.MinGain;
            }
            // x is the gain above the model minimum. It is clamped at 0, so a gain below MinGain
            // reads as the minimum, and an unparsable value also ends at x = 0.
            double x = gain - QuanJu.Basic1.MinGain;
            if (x < 0)
                x = 0;
            if (parameter != null && parameter.ToString() == "1")
            {
                // With parameter "1" the result is the dB figure, so a gain of MinGain+6 gives -6.
                return 0 - x;
            }
            // Otherwise the result is 10^((18-x)/20) rounded to two decimals: x = 0 gives 7.94, x
            // = 6 gives 3.98 and x = 18 gives 1.00.
            return Math.Round(Math.Pow(10, (18 - x) / 20), 2);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// 增益 -> 桥接增益文字 (桥接后增益 +6dB)
    /// </summary>
    public class gain2BridgeGain : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double gain;
            if (value == null || !double.TryParse(value.ToString(), out gain))
            {
                return "---";
            }
            // Adds 6 and appends the unit to the double's default text, so 20 shows "26dB" and
            // 20.5 shows "26.5dB".
            return (gain + 6) + "dB";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// 预设名为空("Null")时返回 false (按钮不可用)
    /// </summary>
    public class format_StringIsNull : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }
            // Whitespace is trimmed first, so "  " and " Null " both count as empty.
            string str = value.ToString().Trim();
            if (str.Equals("") || str.Equals("Null") || str.Equals("null"))
            {
                return false;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// bool 与 Visibility 互转：true -> Visible，false -> Collapsed
    /// </summary>
    public class fromat_VisToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Dispatches on the input type: a Visibility yields a bool, and anything else yields a
            // Visibility. Hidden counts as not visible.
            if (value is Visibility)
            {
                return (Visibility)value == Visibility.Visible;
            }
            // Only a boxed true counts as true, so null, false or any non-bool gives Collapsed.
            bool b = value != null && value.Equals(true);
            return b ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Because Convert dispatches on the input type, the same body turns a target
            // Visibility back into a bool.
            return Convert(value, targetType, parameter, culture);//双向相同
        }
    }
}
