/*
 * WPF control for peak limiter settings: a peak value, keep time and end time, each a dependency
 * property that a NumericBox edits through a two-way binding, plus a bypass flag. When the control
 * loads, InitControlValue sets the allowed range of the peak box and slider first, then BD1_2
 * attaches the bindings and isload is set; unloading clears isload. setMAX only stores the upper
 * limit, so a new limit reaches the controls the next time InitControlValue runs. Standalone
 * helpers convert between dB, peak volts and watts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Peaklimiter_only.xaml 的交互逻辑
    /// </summary>
    public partial class Peaklimiter_only : UserControl
    {
        QuanJu quanju = new QuanJu();
        bool isload;
        /// <summary>
        /// Upper limit of the peak range, 37 unless setMAX has replaced it before InitControlValue
        /// runs.
        /// </summary>
        double maxVp=37;

        public Peaklimiter_only()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Range limits are set before the bindings, so the boxes already carry their bounds
            // when the bound values first flow in.
            InitControlValue();
            BD1_2();
            isload = true;
        }

        /// <summary>
        /// 外部设置最大电压
        /// </summary>
        /// <param name="MVp">外部传来的最大值</param>
        public void setMAX(double MVp)
        {
            // Changing this after load does not move the box or slider limits until
            // InitControlValue is called again.
            maxVp = MVp;


        }

        public void InitControlValue()
        {
            double Max = quanju.Basic.MaxGain;//最大增益
            peak_out1.max = maxVp;
            slider_peak_out1.Maximum = maxVp;
            // The lower bound is fixed at 1.4 and set on both box and slider so the two controls
            // accept the same range.
            peak_out1.min = 1.4;
            slider_peak_out1.Minimum = 1.4;
        }

        public void BD1_2()
        {

            // Each binding uses this control's own property as its source. TwoWay with
            // PropertyChanged writes every edit in a box straight back to the property, and a
            // value set on the property from code appears in the box.
            Binding BD1 = new Binding("PeakValue");
            BD1.Source = this;
            BD1.Mode = BindingMode.TwoWay;
            BD1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            peak_out1.SetBinding(NumericBox.numberProperty, BD1);

            Binding BD2 = new Binding("PeakKeeptime");
            BD2.Source = this;
            BD2.Mode = BindingMode.TwoWay;
            BD2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            peak_keep_out1.SetBinding(NumericBox.numberProperty, BD2);

            Binding BD3 = new Binding("PeakEndtime");
            BD3.Source = this;
            BD3.Mode = BindingMode.TwoWay;
            BD3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            peak_end_out1.SetBinding(NumericBox.numberProperty, BD3);

        }

        /// <summary>
        /// Peak value starts at 15; keep time and end time below both start at 1.
        /// </summary>
        public static readonly DependencyProperty PeakValueProperty = DependencyProperty.Register(
            "PeakValue", typeof(double), typeof(Peaklimiter_only),
            new PropertyMetadata(15d));

        public double PeakValue   //在crtl中加入属性可绑定
        {
            get { return (double)GetValue(PeakValueProperty); }
            set { SetValue(PeakValueProperty, value); }
        }

        public static readonly DependencyProperty PeakKeeptimeProperty = DependencyProperty.Register(
            "PeakKeeptime", typeof(double), typeof(Peaklimiter_only),
            new PropertyMetadata(1d));

        public double PeakKeeptime   //在crtl中加入属性可绑定
        {
            get { return (double)GetValue(PeakKeeptimeProperty); }
            set { SetValue(PeakKeeptimeProperty, value); }
        }

        public static readonly DependencyProperty PeakEndtimeProperty = DependencyProperty.Register(
            "PeakEndtime", typeof(double), typeof(Peaklimiter_only),
            new PropertyMetadata(1d));

        public double PeakEndtime   //在crtl中加入属性可绑定
        {
            get { return (double)GetValue(PeakEndtimeProperty); }
            set { SetValue(PeakEndtimeProperty, value); }
        }



        private void slider_peak_out1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        #region 计算方法

        /// <summary>
        /// 分贝转换为伏
        /// </summary>
        /// <param name="dB"></param>
        /// <returns></returns>
        public double dBtoVp(double dB)
        {
            // 20 dB gives 10^1 = 10, and 6 dB gives 10^0.3 ≈ 1.995, rounded to 2.0.
            return Math.Round(Math.Pow(10, (dB / 20)), 1);//计算
        }

        /// <summary>
        /// 峰值电压和阻抗 换算功率 转换为非峰值(W)
        /// </summary>
        /// <param name="vp">峰值电压</param>
        /// <param name="r">阻抗</param>
        /// <returns></returns>
        public double VrtoW(double vp, double r)
        {
            // Peak volts go to dB (log rounded to 3 places), drop 3 dB (close to dividing by √2),
            // and return to volts before V²/r. For vp=10 and r=8: 20−3 = 17 dB → 10^0.85 ≈ 7.079 V
            // → 50.1/8 ≈ 6.3 W. r=0 yields Infinity rather than an exception, because the
            // arithmetic is in double.
            double ans = Math.Round(Math.Log10(vp), 3) * 20 - 3;
            double vanss = Math.Pow(10, ans / 20);
            return Math.Round((Math.Pow(vanss, 2) / r), 1);
        }

        /// <summary>
        /// 峰值电压和阻抗 换算功率W
        /// </summary>
        /// <param name="v">峰值</param>
        /// <param name="r">阻抗</param>
        /// <returns></returns>
        public double VptoW(double v, double r)
        {
            // Plain V²/r with no 3 dB step, so vp=10, r=8 gives 12.5 W, twice the 6.3 W of VrtoW.
            return Math.Round((Math.Pow(v, 2) / r), 1);
        }

        /// <summary>
        /// 功率，阻抗 反推电压峰值（至少为1V）
        /// </summary>
        /// <param name="w"></param>
        /// <param name="r"></param>
        /// <returns></returns>
        public double WtoVp(double w, double r)
        {
            // Inverse of VptoW: w=50, r=8 gives √400 = 20. Small results are raised to 1: w=0.1,
            // r=8 gives √0.8 ≈ 0.9, which returns 1.
            double ans = Math.Round(Math.Sqrt(w * r), 1);
            if (ans < 1)
            {
                ans = 1;
            }
            return ans;
        }
        #endregion

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            isload = false;   //移除时候禁止写入数据
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            // The Tag is a dynamic resource reference to the "Disable" key (unchecked sets
            // "Enable"), so it follows later changes to that resource.
            ck.SetResourceReference(Control.TagProperty, "Disable");
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            ck.SetResourceReference(Control.TagProperty, "Enable");
        }



        /// <summary>
        /// Bypass defaults to false; nothing in this class reads or writes it.
        /// </summary>
        public static readonly DependencyProperty peak_BypassProperty = DependencyProperty.Register(
            "peak_Bypass", typeof(bool), typeof(Peaklimiter_only),
            new PropertyMetadata(false));

        /// <summary>
        /// 用于Bypass
        /// </summary>
        public bool peak_Bypass   //在crtl中加入属性可绑定
        {
            get { return (bool)GetValue(peak_BypassProperty); }
            set { SetValue(peak_BypassProperty, value); }
        }

        //slider鼠标滚轮
        private void slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider mySlider = sender as Slider;
            double value = mySlider.Value;
            // Delta is an int, so this is integer division: a standard notch of ±120 moves the
            // value by ±1, and any delta smaller than 120 in size adds 0.
            value += e.Delta / 120;
            // Clamp to the slider range, e.g. 36.5 + 1 at a Maximum of 37 becomes 37.
            if (value > mySlider.Maximum)
            {
                value = mySlider.Maximum;
            }
            else if (value < mySlider.Minimum)
            {
                value = mySlider.Minimum;
            }
            mySlider.Value = value;
        }

    }
}
