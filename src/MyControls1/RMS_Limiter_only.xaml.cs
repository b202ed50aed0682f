/*
 * A WPF user control for editing an RMS limiter's level, start time, end time and bypass flag,
 * each held in a dependency property on the control itself. When the control loads,
 * InitControlValue sets the allowed range of the level box and slider. BD1_2 then binds the three
 * numeric boxes two-way to the level and time properties, and isload is raised. The check box
 * handlers swap a resource into the sender's Tag, and the wheel handler steps the slider within
 * its range.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Page;
using System.Windows.Data;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// RMS_Limiter_only.xaml 的交互逻辑
    /// </summary>
    public partial class RMSlimiter_only : UserControl
    {
        /// <summary>
        /// Upper level limit, 37 by default. It is applied only when InitControlValue runs, so a
        /// value passed to setMAX after loading takes effect only if InitControlValue is called
        /// again.
        /// </summary>
        private double maxVrms = 37;
        /// <summary>
        /// Registered defaults are level 10.0, start and end times 1.0, and bypass false.
        /// </summary>
        public static readonly DependencyProperty RMS_ValueProperty =
            DependencyProperty.Register("RMS_Value", typeof(double), typeof(RMSlimiter_only), new PropertyMetadata(10.0));
        public static readonly DependencyProperty RMS_StartTimeProperty =
            DependencyProperty.Register("RMS_StartTime", typeof(double), typeof(RMSlimiter_only), new PropertyMetadata(1.0));
        public static readonly DependencyProperty RMS_EndtimeProperty =
            DependencyProperty.Register("RMS_Endtime", typeof(double), typeof(RMSlimiter_only), new PropertyMetadata(1.0));
        public static readonly DependencyProperty RMS_BypassProperty =
           DependencyProperty.Register("RMS_Bypass", typeof(bool), typeof(RMSlimiter_only), new PropertyMetadata(false));
        /// <summary>
        /// When true, InitControlValue switches to a dBV scale running from -12 to 12.
        /// </summary>
        private bool isDevice_g;
        public bool IsDevice_g { get { return isDevice_g; } set { isDevice_g = value; } }


        QuanJu quanju = new QuanJu();
        /// <summary>
        /// Raised after the range and bindings are set up on Loaded, and cleared on Unloaded.
        /// </summary>
        bool isload;

        public RMSlimiter_only()
        {
            InitializeComponent();
            // Bindings in the markup that name no source resolve against this control's own
            // properties.
            DataContext = this;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            InitControlValue();
            BD1_2();
            isload = true;
        }
        /// <summary>
        /// 设置最大有效值
        /// </summary>
        public void setMAX(double MaxV)
        {
            maxVrms = MaxV;
        }
        /// <summary>
        /// 初始化控件
        /// </summary>
        public void InitControlValue()
        {
            double min = 1;
            // In device mode the limit is forced to 12, replacing any value given through setMAX,
            // and the floor becomes -12. Otherwise the floor is 1 and the ceiling stays maxVrms.
            if (isDevice_g == true)
            {
                maxVrms = 12;
                min = -12;
                RMS_num.danwei = "dBV";
            }


            RMS_num.max = maxVrms;
            slider_RMS.Maximum = maxVrms;
            RMS_num.min = min;
            slider_RMS.Minimum = min;
        }
        /// <summary>
        /// 绑定
        /// </summary>
        public void BD1_2()
        {
            // TwoWay with the PropertyChanged trigger writes each edit in the box straight back to
            // RMS_Value, and outside changes to RMS_Value refresh the box.
            Binding bd_RMS_value = new Binding("RMS_Value") { Source = this };
            bd_RMS_value.Mode = BindingMode.TwoWay;
            bd_RMS_value.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            RMS_num.SetBinding(NumericBox.numberProperty, bd_RMS_value);

            Binding bd_starttime_value = new Binding("RMS_StartTime") { Source = this };
            bd_starttime_value.Mode = BindingMode.TwoWay;
            bd_starttime_value.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            RMS_start_num.SetBinding(NumericBox.numberProperty, bd_starttime_value);

            Binding bd_endtime_value = new Binding("RMS_Endtime") { Source = this };
            bd_endtime_value.Mode = BindingMode.TwoWay;
            bd_endtime_value.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            RMS_end_num.SetBinding(NumericBox.numberProperty, bd_endtime_value);
        }
        /// <summary>
        /// RMS
        /// </summary>
        /// <param name="dB"></param>
        /// <returns></returns>
        public double dBtoVp(double dB)
        {
            // Converts decibels to a linear ratio, 10^(dB/20), rounded to two decimals. For
            // example, 6 gives 1.995, which rounds to 2.0, and -12 gives 0.25.
            return Math.Round(Math.Pow(10, dB / 20.0), 2);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            isload = false;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox check = sender as CheckBox;
            // A resource reference rather than a fixed value, so Tag follows the "Disable"
            // resource if it is replaced later.
            check.SetResourceReference(TagProperty, "Disable");
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox check = sender as CheckBox;
            check.SetResourceReference(TagProperty, "Enable");
        }
        private void slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider temslider = sender as Slider;
            double value = temslider.Value;
            // The integer division runs before the scaling. A Delta of 120 steps 0.1 and 240 steps
            // 0.2, but a Delta below 120 truncates to 0 and leaves the value unchanged. The result
            // is then clamped to the slider's range.
            value += e.Delta / 120 * 0.1;
            if (value > temslider.Maximum)
                value = temslider.Maximum;
            else if (value < temslider.Minimum)
                value = temslider.Minimum;

            temslider.Value = value;
        }

        /// <summary>
        /// Get或set的有效值
        /// </summary>
        public double RMS_Value
        {
            // These wrappers only read and write the registered properties, so bindings and styles
            // see the same values.
            get { return (double)GetValue(RMS_ValueProperty); }
            set { SetValue(RMS_ValueProperty, value); }
        }


        public double RMS_StartTime
        {
            get { return (double)GetValue(RMS_StartTimeProperty); }
            set { SetValue(RMS_StartTimeProperty, value); }
        }

        public double RMS_Endtime
        {
            get { return (double)GetValue(RMS_EndtimeProperty); }
            set { SetValue(RMS_EndtimeProperty, value); }
        }

        public bool RMS_Bypass
        {
            get { return (bool)GetValue(RMS_BypassProperty); }
            set { SetValue(RMS_BypassProperty, value); }
        }

    }
}
