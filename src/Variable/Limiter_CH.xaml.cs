/*
 * Holds the dynamics settings of one DSP channel as WPF dependency properties, with a constructor
 * that fixes the channel index. When a bypass or numeric property changes and YN is true, a
 * callback reads the channel index from TDNums and gets a link number from
 * LinkFunction.getLinkNum. It then sends a Struct_test payload with UDP.SendStruct, using a
 * dynamics function code. Threshold, compressor and Expander are combined: changing any one of
 * them resends a three-point array built from all three.
 */
using System.Windows;
using System.Windows.Data;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    //此控件为DSP的Dynamics中动态范围控制（DRC）
    class DEQ_CH:DependencyObject
    {
        /// <summary>
        /// The constructor argument is 1-based and TDNums is 0-based, so new DEQ_CH(3) addresses
        /// channel byte 2. TDNums has no callback, so construction sends nothing.
        /// </summary>
        public DEQ_CH(int n)
        {
            TDNums = n-1;
        }
        // Using a DependencyProperty as the backing store for TDNums.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TDNumsProperty =
            DependencyProperty.Register("TDNums", typeof(int), typeof(DEQ_CH), new PropertyMetadata(0));

        // Using a DependencyProperty as the backing store for YN.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty YNProperty =
            DependencyProperty.Register("YN", typeof(bool), typeof(DEQ_CH), new PropertyMetadata(true));

        // Using a DependencyProperty as the backing store for isByPass.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty isByPassProperty =
            DependencyProperty.Register("isByPass", typeof(bool), typeof(DEQ_CH), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        // Using a DependencyProperty as the backing store for Knee.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty KneeProperty =
            DependencyProperty.Register("Knee", typeof(double), typeof(DEQ_CH), new PropertyMetadata(0.0d, new PropertyChangedCallback(DoublePropertyChanged)));
        // Using a DependencyProperty as the backing store for AttackTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AttackTimeProperty =
            DependencyProperty.Register("AttackTime", typeof(double), typeof(DEQ_CH), new PropertyMetadata(0.0d, new PropertyChangedCallback(DoublePropertyChanged)));
        // Using a DependencyProperty as the backing store for HoldTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HoldTimeProperty =
            DependencyProperty.Register("HoldTime", typeof(double), typeof(DEQ_CH), new PropertyMetadata(0.0d, new PropertyChangedCallback(DoublePropertyChanged)));
        // Using a DependencyProperty as the backing store for ReleaseTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ReleaseTimeProperty =
            DependencyProperty.Register("ReleaseTime", typeof(double), typeof(DEQ_CH), new PropertyMetadata(0.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for Threshold.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ThresholdProperty =
            DependencyProperty.Register("Threshold", typeof(double), typeof(DEQ_CH), new PropertyMetadata(0.0d, new PropertyChangedCallback(DoublePropertyChanged)));
        // Using a DependencyProperty as the backing store for compressor.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty compressorProperty =
            DependencyProperty.Register("compressor", typeof(double), typeof(DEQ_CH), new PropertyMetadata(2.0d, new PropertyChangedCallback(DoublePropertyChanged)));
        // Using a DependencyProperty as the backing store for Expander.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ExpanderProperty =
            DependencyProperty.Register("Expander", typeof(double), typeof(DEQ_CH), new PropertyMetadata(2.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for input_gain.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty input_gainProperty =
            DependencyProperty.Register("input_gain", typeof(double), typeof(DEQ_CH), new PropertyMetadata(0.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        public int TDNums
        {
            get { return (int)GetValue(TDNumsProperty); }
            set { SetValue(TDNumsProperty, value); }
        }
        /// <summary>
        /// Both callbacks check YN first. While it is false, property changes stay local.
        /// </summary>
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }

        /// <summary>
        /// Sent as 1 for true and 0 for false. Unlike the double callback, the bypass callback does
        /// not skip data-bound values.
        /// </summary>
        public bool isByPass
        {
            get { return (bool)GetValue(isByPassProperty); }
            set { SetValue(isByPassProperty, value); }
        }
        /// <summary>
        /// Knee and input_gain are sent as a single byte. The time properties are sent as a short.
        /// </summary>
        public double Knee
        {
            get { return (double)GetValue(KneeProperty); }
            set { SetValue(KneeProperty, value); }
        }

        public double AttackTime
        {
            get { return (double)GetValue(AttackTimeProperty); }
            set { SetValue(AttackTimeProperty, value); }
        }

        public double HoldTime
        {
            get { return (double)GetValue(HoldTimeProperty); }
            set { SetValue(HoldTimeProperty, value); }
        }

        public double ReleaseTime
        {
            get { return (double)GetValue(ReleaseTimeProperty); }
            set { SetValue(ReleaseTimeProperty, value); }
        }

        public double Threshold
        {
            get { return (double)GetValue(ThresholdProperty); }
            set { SetValue(ThresholdProperty, value); }
        }

        public double compressor
        {
            get { return (double)GetValue(compressorProperty); }
            set { SetValue(compressorProperty, value); }
        }

        public double Expander
        {
            get { return (double)GetValue(ExpanderProperty); }
            set { SetValue(ExpanderProperty, value); }
        }
        public double input_gain
        {
            get { return (double)GetValue(input_gainProperty); }
            set { SetValue(input_gainProperty, value); }
        }
        //上面是这个类（相当于组）进行控制的变量
        //下面是与DSP交互的函数

        private static void BoolPropertyChanged(
        DependencyObject obj,
        DependencyPropertyChangedEventArgs e)
        {
            // Only YN gates this callback, so a bypass value that arrives through a binding is
            // still sent.
            if ((bool)obj.GetValue(YNProperty))
            {
                int num = (int)obj.GetValue(TDNumsProperty);
                bool newval = (bool)e.NewValue;
                int n;
                #region
                if (newval == true)
                    n = 1;
                else
                    n = 0;
                #endregion
                // num is used twice: as the channel byte and as the second argument to getLinkNum.
                // The result th is passed as the fourth argument of the send.
                int th = LinkFunction.getLinkNum(LinkFunction.LinkName.link_DEQ, num);
                Struct_test.CH_bypass_data cH_Bypass;
                cH_Bypass.bypass_datas = (byte)n;
                UDP.SendStruct(Struct_test.Gongneng.c_DYNAMICS_BypassRequest, (byte)num, Struct_test.in_out_flag.c_IN, th, cH_Bypass);
            }
        }
        private static void DoublePropertyChanged(
        DependencyObject obj,
        DependencyPropertyChangedEventArgs e)
        {
            // Changes to a property that has a binding on this object are not sent. The same rule
            // applies in Charge400_100.
            if ((bool)obj.GetValue(YNProperty) && (!BindingOperations.IsDataBound(obj, e.Property)))
            {
                int num= (int)obj.GetValue(TDNumsProperty);
                // For example, 12.8 gives temp 12.8 and value 12. Then Small_value wraps the short
                // into a byte, so a value of -3 is sent as 253.
                double temp = double.Parse(e.NewValue.ToString());
                short value = (short)temp;
                byte Small_value = (byte) value;
                int th= LinkFunction.getLinkNum(LinkFunction.LinkName.link_DEQ, num);
                switch (e.Property.Name)
                {
                    // AttackTime, HoldTime and ReleaseTime each send the truncated short value in
                    // their own struct.
                    case "AttackTime":
                        Struct_test.Dynamics_Pro_f_Attack dYNAMICS_Pro_F_Attack;
                        dYNAMICS_Pro_F_Attack.filter_Attacks = value;
                        UDP.SendStruct(Struct_test.Gongneng.c_DYNAMICS_Pro_F_Attack, (byte)num, Struct_test.in_out_flag.c_IN, th, dYNAMICS_Pro_F_Attack);
                        break;
                    case "HoldTime":
                        Struct_test.Dynamics_Pro_f_hold dYNAMICS_Pro_F_Hold;
                        dYNAMICS_Pro_F_Hold.filter_hold = value;
                        UDP.SendStruct(Struct_test.Gongneng.c_DYNAMICS_Pro_F_Hold, (byte)num, Struct_test.in_out_flag.c_IN, th, dYNAMICS_Pro_F_Hold);
                        break;
                    case "ReleaseTime":
                        Struct_test.Dynamics_Pro_f_Release dYNAMICS_Pro_F_Release;
                        dYNAMICS_Pro_F_Release.filter_Release = value;
                        UDP.SendStruct(Struct_test.Gongneng.c_DYNAMICS_Pro_F_Release, (byte)num, Struct_test.in_out_flag.c_IN, th, dYNAMICS_Pro_F_Release);
                        break;
                    // input_gain and Knee send the byte form, so negative or large values wrap as
                    // described above.
                    case "input_gain":
                        Struct_test.Dynamics_gain dynamics_Gain;
                        dynamics_Gain.filter_gain = Small_value;
                        UDP.SendStruct(Struct_test.Gongneng.c_DYNAMICS_Gain, (byte)num, Struct_test.in_out_flag.c_IN, th, dynamics_Gain);
                        break;
                    case "Knee":
                        Struct_test.Dynamics_Pro_f_Knee dYNAMICS_Pro_F_Knee;
                        dYNAMICS_Pro_F_Knee.filter_Knee = Small_value;
                        UDP.SendStruct(Struct_test.Gongneng.c_DYNAMICS_Pro_F_Knee, (byte)num, Struct_test.in_out_flag.c_IN, th, dYNAMICS_Pro_F_Knee);
                        break;

                    // Threshold, compressor and Expander are the remaining properties registered
                    // here. All three fall to this branch and read each other's current values
                    // from obj.
                    default://Threshold,compressor
                        double th2 = (double)obj.GetValue(ThresholdProperty);
                        double exp = (double)obj.GetValue(ExpanderProperty);
                        double cop = (double)obj.GetValue(compressorProperty);
                        // For example, with th2 = -20, exp = 2 and cop = 2: P_left = -20 - 115/2 =
                        // -77.5 and P_right = -20 + 41/2 = 0.5. The array sent is [-77.5, -20,
                        // 0.5].
                        float P_left = (float)(th2 - (135 + th2) / exp);
                        float P_right = (float)(th2 + (21 - th2) / cop);
                        Struct_test.Dynamics_filter_Point dynamics_Filter_Point;
                        float[] filter_Point;
                        filter_Point = new float[3] { P_left, (float)th2, P_right};
                        // An Expander of exactly 100 replaces the first point with the threshold
                        // itself, and a compressor of exactly 100 does the same for the third
                        // point.
                        if (exp==100)
                        {
                            filter_Point[0] = (float)th2;
                        }
                        if (cop == 100)
                        {
                            filter_Point[2] = (float)th2;
                        }
                        // The three points go out as one c_DYNAMICS_Pro_F_Filter_Point message for
                        // this channel.
                        dynamics_Filter_Point.filter_Point = filter_Point;
                        UDP.SendStruct(Struct_test.Gongneng.c_DYNAMICS_Pro_F_Filter_Point, (byte)num, Struct_test.in_out_flag.c_IN, th, dynamics_Filter_Point);
                        break;
                }
            }
        }

    }
}
