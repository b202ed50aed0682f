/*
 * WPF binding converters turn bound numeric codes, decibel gains, status strings and booleans into
 * label text, brushes or inverted flags. fromat_radio_sig and fromat_Gain also read the shared
 * settings in QuanJu.Basic1 (LineMode, MaxGain), so their output depends on those values at the
 * moment a binding runs the converter. ConvertBack throws NotSupportedException in every class
 * except fromat_Gain and contrary_bool.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace 上位机控制程序1
{
    public class fromat_radio88_num : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                // A null value yields the boxed integer 0, not a label string.
                return 0;
            }
            // int.Parse throws a FormatException on text such as "1.5". Each check below keeps str
            // unless v matches, so 9 gives "D2", while 16 or -1 leave the empty string.
            int v = int.Parse(value.ToString());
            string str = "";
            str = v == 0 ? "A1" : str;
            str = v == 1 ? "A2" : str;
            str = v == 2 ? "A3" : str;
            str = v == 3 ? "A4" : str;
            str = v == 4 ? "A5" : str;
            str = v == 5 ? "A6" : str;
            str = v == 6 ? "A7" : str;
            str = v == 7 ? "A8" : str;
            str = v == 8 ? "D1" : str;
            str = v == 9 ? "D2" : str;
            str = v == 10 ? "D3" : str;
            str = v == 11 ? "D4" : str;
            str = v == 12 ? "D5" : str;
            str = v == 13 ? "D6" : str;
            str = v == 14 ? "D7" : str;
            str = v == 15 ? "D8" : str;
            return str;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }


    }
    public class fromat_radio_sig : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }
            int v = int.Parse(value.ToString());
            string str = "";
            
            // The result for code 1 depends on LineMode: 1 or 4 gives "AES3", 2 gives "Dante", and
            // any other mode keeps "Digital". Codes outside 0–5 return the empty string.
            switch (v)
            {
                case 0:
                    str = "Analog";
                    break;
                case 1:
                    str = "Digital";
                    if (QuanJu.Basic1.LineMode==1|| QuanJu.Basic1.LineMode == 4)
                    {
                        str = "AES3";
                    }
                    else if (QuanJu.Basic1.LineMode == 2)
                    {
                        str = "Dante";
                    }
                    break;
                case 2:
                    str = "Auto";
                    break;
                case 3:
                    str = "Sine";
                    break;
                case 4:
                    str = "White";
                    break;
                case 5:
                    str = "Pink";
                    break;
                default:
                    break;
            }
            return str;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }


    }
    public class fromat_Gain : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null )
            {
                return "Null";
            }
            // The text pairs the decibel value with 10^((MaxGain − gain)/20), rounded to two
            // places; with value 6 and MaxGain 26 this is 10^1, giving "6dB/10Vrms".
            string str = value.ToString() + "dB/";
            double gainDecibel = double.Parse((value.ToString()));
            double maxGain = QuanJu.Basic1.MaxGain;
            double newGain = Math.Pow(10, (maxGain - gainDecibel) / 20.00);
            str += Math.Round(newGain, 2) + "Vrms";
            return str;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double back1 = 16;
            string str = value.ToString();
            // The text between the first "/" and the first "V" is taken: for "6dB/10Vrms",
            // IndexOf("V") is 6 and IndexOf("/") is 3, so num is 2 and Substring(4, 2) is "10".
            // The result is the voltage figure, not the decibel value Convert received, and the
            // initial 16 is always replaced.
            int num = str.IndexOf("V")- str.IndexOf("/")-1;
            str = str.Substring(str.IndexOf("/") + 1, num);
            back1 = double.Parse(str);
            return back1;
        }
    }

    public class fromat_machineState_color : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SolidColorBrush brush = new SolidColorBrush();
            // On null, the new brush is returned with its default colour unset.
            if (value == null)
            {
                return brush;
            }
            // "Fault" maps to red, "Open", "Overload" and "Temp" map to orange, and "Clip" maps to
            // yellow. Any other state returns a null brush.
            switch (value.ToString())
            {
                case "Fault":
                    brush.Color = Colors.Red;
                    break;
                case "Open":
                    brush.Color = Colors.Orange;
                    break;

                case "Overload":
                    brush.Color = Colors.Orange;
                    break;

                case "Clip":
                    brush.Color = Colors.Yellow;
                    break;
                case "Temp":
                    brush.Color = Colors.Orange;
                    break;
                default:
                    var dic =  Application.Current.Resources.MergedDictionaries[1];
                    brush = null;
                    break;
            }
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }


    public class contrary_bool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool cotrary = false;
            if (value != null)
            {
                // The cast throws an InvalidCastException if the bound value is not a bool. Null
                // yields false.
                cotrary = (bool)value;
                cotrary = !cotrary;
            }
            return cotrary;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This inverts the target value: true maps to 0, and 0 != 0 is false. False, null or
            // any non-true value maps to 1, so the result is true.
            return (value !=null && value.Equals(true) ? 0 : 1) != 0;
        }
    }
    public class fromat_limiterlevel_Brush : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Exactly three values are expected: a level, a limit and a flag. Any other count
            // returns the integer 0.
            if (values == null || values.Length != 3)
            {
                return 0;
            }
            var dic = Application.Current.Resources.MergedDictionaries[1];
            // ToString on a null element throws a NullReferenceException.
            string str1 = values[0].ToString();
            string str2 = values[1].ToString();
            string str3 = values[2].ToString();
            float f1=0, f2 = 0;bool b=false;
            // If any of the three values fails to parse, the Color_green resource is returned.
            if (float.TryParse(str1, out f1)&& float.TryParse(str2, out f2) && bool.TryParse(str3, out b))
            {
                SolidColorBrush brush = new SolidColorBrush();
                // A true flag overrides the level checks and uses the DefaultColor1 colour from
                // the second merged dictionary. Otherwise, with a limit of 20, levels above 19
                // (95%) turn red, levels above 18 up to 19 turn orange, and anything lower returns
                // the Color_green resource as stored.
                if (b)
                {
                    brush.Color = (Color)dic["DefaultColor1"];
                }
                else if(f1 > f2 / 10f *9.5)
                {
                    brush.Color = Colors.Red;
                }
                else if (f1 > f2 / 10f * 9)
                {
                    brush.Color = Colors.Orange;
                }
                else
                {
                    return dic["Color_green"];
                }
                return brush;
            }
            else
            {
                return dic["Color_green"];
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class fromat_Q12D_delay : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return "0ms";
            }
            string str = value.ToString();
            if (str.Length < 1)
            {
                return "0ms";
            }
            int int1 = -1;
            // Only the first character is parsed. On failure, TryParse sets int1 to 0 rather than
            // leaving -1, so a leading "-" or letter falls into case 0 and gives "10ms". For
            // example, "12" reads '1' and returns "20ms".
            int.TryParse(str.Substring(0,1), out int1);
            str = "0";
            // Digits 0–7 map to 10, 20, 30, 40, 50, 60, 80 and 90. Digits 8 and 9 keep "0" and
            // give "0ms".
            switch (int1)
            {
                case 0:
                    str = "10";
                    break;
                case 1:
                    str = "20";
                    break;
                case 2:
                    str = "30";
                    break;
                case 3:
                    str = "40";
                    break;
                case 4:
                    str = "50";
                    break;
                case 5:
                    str = "60";
                    break;
                case 6:
                    str = "80";
                    break;
                case 7:
                    str = "90";
                    break;
                default:
                    break;
            }
            str += "ms";
            return str;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
