/*
 * Holds one output channel's dynamic-EQ settings as WPF dependency properties and turns changes to
 * them into UDP commands through Udp.UDP.SendStructOut. DEQ_Out carries the channel number, an
 * on/off flag, three frequency values and a bypass flag. It also owns four DEQ_OutBand objects,
 * numbered 0 to 3, that carry per-band timing, knee and four curve points. The constructor stamps
 * the channel number into every band and binds each band's YN one-way to the parent's YN, so
 * switching the parent off also stops sends from its bands. The value callbacks send nothing while
 * YN is false or while the changed property is itself data-bound.
 */
using System.Windows;
using System.Windows.Data;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// DEQ数据类及对应Band类
    /// </summary>
    public class DEQ_Out : DependencyObject
    {
        /// <summary>
        /// 通道编号
        /// </summary>
        public static readonly DependencyProperty TDNumsProperty =
            DependencyProperty.Register(nameof(TDNums), typeof(int), typeof(DEQ_Out), new PropertyMetadata(0));
        /// <summary>
        /// Channel number written into the channel byte of every send from this object; it has no
        /// change callback, so setting it sends nothing.
        /// </summary>
        public int TDNums
        {
            get { return (int)GetValue(TDNumsProperty); }
            set { SetValue(TDNumsProperty, value); }
        }
        /// <summary>
        /// 开关
        /// </summary>
        public static readonly DependencyProperty YNProperty =
            DependencyProperty.Register(nameof(YN), typeof(bool), typeof(DEQ_Out), new PropertyMetadata(true));
        /// <summary>
        /// Gate read by this object's callbacks. It has no callback of its own, so toggling it
        /// sends nothing. The bands mirror it through the bindings made in Init_DEQ_Band.
        /// </summary>
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }
        /// <summary>
        /// DEQ Out值
        /// </summary>
        public static readonly DependencyProperty LowHzProperty =
            DependencyProperty.Register(nameof(LowHz), typeof(double), typeof(DEQ_Out), new PropertyMetadata(100.0, new PropertyChangedCallback(DoublePropertyChanged)));
        /// <summary>
        /// Sent as sub-index 0 of Dynamics_gain_code. The registered default 100.0 does not raise
        /// the callback, so nothing is sent until the value first changes.
        /// </summary>
        public double LowHz
        {
            get { return (double)GetValue(LowHzProperty); }
            set { SetValue(LowHzProperty, value); }
        }
        /// <summary>
        /// DEQ Out值
        /// </summary>
        public static readonly DependencyProperty MidHzProperty =
            DependencyProperty.Register(nameof(MidHz), typeof(double), typeof(DEQ_Out), new PropertyMetadata(1000.0, new PropertyChangedCallback(DoublePropertyChanged)));
        /// <summary>
        /// Sent as sub-index 1 of the same Dynamics_gain_code command; the default is 1000.0.
        /// </summary>
        public double MidHz
        {
            get { return (double)GetValue(MidHzProperty); }
            set { SetValue(MidHzProperty, value); }
        }
        /// <summary>
        /// DEQ Out值
        /// </summary>
        public static readonly DependencyProperty HighHzProperty =
            DependencyProperty.Register(nameof(HighHz), typeof(double), typeof(DEQ_Out), new PropertyMetadata(10000.0, new PropertyChangedCallback(DoublePropertyChanged)));
        /// <summary>
        /// Sent as sub-index 2 of the same Dynamics_gain_code command; the default is 10000.0.
        /// </summary>
        public double HighHz
        {
            get { return (double)GetValue(HighHzProperty); }
            set { SetValue(HighHzProperty, value); }
        }
        /// <summary>
        /// DEQ绕过
        /// </summary>
        public static readonly DependencyProperty ByPassProperty =
            DependencyProperty.Register(nameof(ByPass), typeof(bool), typeof(DEQ_Out), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        /// <summary>
        /// Handled by BoolPropertyChanged, which sends the flag inverted.
        /// </summary>
        public bool ByPass
        {
            get { return (bool)GetValue(ByPassProperty); }
            set { SetValue(ByPassProperty, value); }
        }
        /// <summary>
        /// Checks only YN and, unlike DoublePropertyChanged, not whether ByPass is data-bound, so a
        /// bound ByPass still sends on every change while YN is true. The command is
        /// DEQ_bypass_datas with sub-index 0.
        /// </summary>
        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {

            if ((bool)obj.GetValue(YNProperty))
            {
                int Td = (int)obj.GetValue(TDNumsProperty);
                bool bol = (bool)e.NewValue;
                // Inversion on the wire: ByPass true is sent as 0 and false as 1.
                int bol2 = bol ? 0 : 1;
                // Td is cast to byte, so only its low 8 bits are sent; for example, channel 257
                // would go out as 1.
                Udp.UDP.SendStructOut(Struct_test.Gongneng.DEQ_bypass_datas, (byte)Td, 0, (byte)bol2);
            }
        }
        /// <summary>
        /// Shared callback for LowHz, MidHz and HighHz. It sends only while YN is true and the
        /// changed property has no binding, so values pushed in through a binding update locally
        /// without a send.
        /// </summary>
        private static void DoublePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (((bool)obj.GetValue(YNProperty)) && (!BindingOperations.IsDataBound(obj, e.Property)))
            {
                int Td = (int)obj.GetValue(TDNumsProperty);
                // The boxed new value is converted to double through its string form, then
                // narrowed to float for the payload.
                double dValue = double.Parse(e.NewValue.ToString());
                // All three frequencies share one function code and are told apart by the
                // sub-index: Low 0, Mid 1, High 2. For example, setting MidHz to 2000 sends
                // Dynamics_gain_code with the channel, sub-index 1 and 2000f.
                switch (e.Property.Name)
                {
                    case nameof(DEQ_Out.LowHz):
                        Udp.UDP.SendStructOut(Struct_test.Gongneng.Dynamics_gain_code, (byte)Td, 0, (float)dValue); break;
                    case nameof(DEQ_Out.MidHz):
                        Udp.UDP.SendStructOut(Struct_test.Gongneng.Dynamics_gain_code, (byte)Td, 1, (float)dValue); break;
                    case nameof(DEQ_Out.HighHz):
                        Udp.UDP.SendStructOut(Struct_test.Gongneng.Dynamics_gain_code, (byte)Td, 2, (float)dValue); break;
                }
            }
        }
        /// <summary>
        /// DEQ_Band1 类型
        /// </summary>
        public DEQ_OutBand DEQ_Band1 = new DEQ_OutBand(0);
        /// <summary>
        /// DEQ_Band2 类型
        /// </summary>
        public DEQ_OutBand DEQ_Band2 = new DEQ_OutBand(1);
        /// <summary>
        ///  DEQ_Band3 类型
        /// </summary>
        public DEQ_OutBand DEQ_Band3 = new DEQ_OutBand(2);
        /// <summary>
        ///  DEQ_Band4 类型
        /// </summary>
        public DEQ_OutBand DEQ_Band4 = new DEQ_OutBand(3);

        /// <summary>
        /// The field initializers have already built the four bands, with BandNum 0 to 3, before
        /// this body runs; Init_DEQ_Band relies on that.
        /// </summary>
        public DEQ_Out(int n)
        {
            // TDNums has no callback, so this assignment sends nothing.
            TDNums = n;
            Init_DEQ_Band(n);
        }
        /// <summary>
        /// Copies the channel number into each band and binds each band's YN one-way to this
        /// object's YN. The band gates then follow the parent, and nothing flows back from a band
        /// to the parent.
        /// </summary>
        private void Init_DEQ_Band(int td)
        {
            DEQ_Band1.TDNums = td;
            DEQ_Band2.TDNums = td;
            DEQ_Band3.TDNums = td;
            DEQ_Band4.TDNums = td;

            // Each band gets its own Binding instance with identical settings. UpdateSourceTrigger
            // only affects target-to-source updates, which a OneWay binding never makes.
            Binding bindingBool = new Binding(nameof(DEQ_Out.YN));
            bindingBool.Source = this;
            bindingBool.Mode = BindingMode.OneWay;
            bindingBool.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(DEQ_Band1, DEQ_OutBand.YNProperty, bindingBool);

            Binding bindingBool2 = new Binding(nameof(DEQ_Out.YN));
            bindingBool2.Source = this;
            bindingBool2.Mode = BindingMode.OneWay;
            bindingBool2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(DEQ_Band2, DEQ_OutBand.YNProperty, bindingBool2);

            Binding bindingBool3 = new Binding(nameof(DEQ_Out.YN));
            bindingBool3.Source = this;
            bindingBool3.Mode = BindingMode.OneWay;
            bindingBool3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(DEQ_Band3, DEQ_OutBand.YNProperty, bindingBool3);

            Binding bindingBool4 = new Binding(nameof(DEQ_Out.YN));
            bindingBool4.Source = this;
            bindingBool4.Mode = BindingMode.OneWay;
            bindingBool4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(DEQ_Band4, DEQ_OutBand.YNProperty, bindingBool4);
        }
    }

    /// <summary>
    /// 每个DEQ的Band类
    /// </summary>
    public class DEQ_OutBand : DependencyObject
    {
        /// <summary>
        /// 通道编号
        /// </summary>
        public static readonly DependencyProperty TDNumsProperty =
            DependencyProperty.Register(nameof(TDNums), typeof(int), typeof(DEQ_OutBand), new PropertyMetadata(0));
        /// <summary>
        /// Default 0 until the owning DEQ_Out copies its channel number in; it is sent as the
        /// channel byte of every band command.
        /// </summary>
        public int TDNums
        {
            get { return (int)GetValue(TDNumsProperty); }
            set { SetValue(TDNumsProperty, value); }
        }
        /// <summary>
        /// Band编号
        /// </summary>
        public static readonly DependencyProperty BandNumProperty =
            DependencyProperty.Register(nameof(BandNum), typeof(int), typeof(DEQ_OutBand), new PropertyMetadata(0));
        /// <summary>
        /// Band index 0 to 3, fixed by the constructor and sent as the sub-index byte of every band
        /// command.
        /// </summary>
        public int BandNum
        {
            get { return (int)GetValue(BandNumProperty); }
            set { SetValue(BandNumProperty, value); }
        }
        /// <summary>
        /// 开关
        /// </summary>
        public static readonly DependencyProperty YNProperty =
            DependencyProperty.Register(nameof(YN), typeof(bool), typeof(DEQ_OutBand), new PropertyMetadata(true));
        /// <summary>
        /// Send gate for this band's callback; it has no callback of its own. DEQ_Out binds it to
        /// the parent's YN.
        /// </summary>
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }
        /// <summary>
        /// 各属性属性定义
        /// </summary>
        public static readonly DependencyProperty AttackTimeProperty =
            DependencyProperty.Register(nameof(AttackTime), typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(1.0, new PropertyChangedCallback(DoublePropertyChanged)));
        /// <summary>
        /// Sent as a short, truncated toward zero, so 2.9 goes out as 2.
        /// </summary>
        public double AttackTime
        {
            get { return (double)GetValue(AttackTimeProperty); }
            set { SetValue(AttackTimeProperty, value); }
        }
        /// <summary>
        /// 各属性属性定义
        /// </summary>
        public static readonly DependencyProperty HoldTimeProperty =
            DependencyProperty.Register(nameof(HoldTime), typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(1.0, new PropertyChangedCallback(DoublePropertyChanged)));

        /// <summary>
        /// Truncated to short like AttackTime and sent under Dynamics_Pro_f_hold_code.
        /// </summary>
        public double HoldTime
        {
            get { return (double)GetValue(HoldTimeProperty); }
            set { SetValue(HoldTimeProperty, value); }
        }
        /// <summary>
        /// 各属性属性定义
        /// </summary>
        public static readonly DependencyProperty ReleaseTimeProperty =
            DependencyProperty.Register(nameof(ReleaseTime), typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(1.0, new PropertyChangedCallback(DoublePropertyChanged)));

        /// <summary>
        /// Truncated to short and sent under Dynamics_Pro_f_Release_code.
        /// </summary>
        public double ReleaseTime
        {
            get { return (double)GetValue(ReleaseTimeProperty); }
            set { SetValue(ReleaseTimeProperty, value); }
        }
        /// <summary>
        /// 各属性属性定义
        /// </summary>
        public static readonly DependencyProperty KneeProperty =
            DependencyProperty.Register(nameof(Knee), typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(0.0, new PropertyChangedCallback(DoublePropertyChanged)));
        /// <summary>
        /// Narrowed twice, from double to short to byte, so only the low 8 bits of the whole part
        /// remain: 300 becomes 44, and -1 becomes 255.
        /// </summary>
        public double Knee
        {
            get { return (double)GetValue(KneeProperty); }
            set { SetValue(KneeProperty, value); }
        }
        /// <summary>
        /// 各属性属性定义
        /// </summary>
        public static readonly DependencyProperty P1ValueProperty =
            DependencyProperty.Register(nameof(P1Value), typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(-135.0, new PropertyChangedCallback(DoublePropertyChanged)));
        /// <summary>
        /// The four point values are never sent one at a time. A change to any of them sends all
        /// four together, built by getPointS. The default is -135.
        /// </summary>
        public double P1Value
        {
            get { return (double)GetValue(P1ValueProperty); }
            set { SetValue(P1ValueProperty, value); }
        }
        /// <summary>
        /// 各属性属性定义
        /// </summary>
        public static readonly DependencyProperty P2ValueProperty =
            DependencyProperty.Register(nameof(P2Value), typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(-60.0, new PropertyChangedCallback(DoublePropertyChanged)));
        /// <summary>
        /// Second curve point, default -60; a change to it resends the whole four-point set.
        /// </summary>
        public double P2Value
        {
            get { return (double)GetValue(P2ValueProperty); }
            set { SetValue(P2ValueProperty, value); }
        }
        /// <summary>
        /// 各属性属性定义
        /// </summary>
        public static readonly DependencyProperty P3ValueProperty =
            DependencyProperty.Register(nameof(P3Value), typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(0.0, new PropertyChangedCallback(DoublePropertyChanged)));
        /// <summary>
        /// Third curve point, default 0; a change to it resends the whole four-point set.
        /// </summary>
        public double P3Value
        {
            get { return (double)GetValue(P3ValueProperty); }
            set { SetValue(P3ValueProperty, value); }
        }
        /// <summary>
        /// 各属性属性定义
        /// </summary>
        public static readonly DependencyProperty P4ValueProperty =
            DependencyProperty.Register(nameof(P4Value), typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(21.0, new PropertyChangedCallback(DoublePropertyChanged)));
        /// <summary>
        /// Fourth curve point, default 21; a change to it resends the whole four-point set.
        /// </summary>
        public double P4Value
        {
            get { return (double)GetValue(P4ValueProperty); }
            set { SetValue(P4ValueProperty, value); }
        }

        /// <summary>
        /// Only the band number is set here; TDNums and the YN binding come later from
        /// DEQ_Out.Init_DEQ_Band.
        /// </summary>
        public DEQ_OutBand(int Band)
        {
            BandNum = Band;
        }
        /// <summary>
        /// 该类型改变总回调
        /// </summary>
        /// <param name="obj">改变对象</param>
        /// <param name="e">改变事件参数</param>
        private static void DoublePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Same gate as the parent's frequency callback: nothing is sent while YN is false or
            // while the changed property is bound.
            if (((bool)obj.GetValue(YNProperty)) && (!BindingOperations.IsDataBound(obj, e.Property)))
            {
                // Channel and band are read from the changed object itself, so each band sends
                // under its own band number.
                int Td = (int)obj.GetValue(TDNumsProperty);
                int Band = (int)obj.GetValue(BandNumProperty);
                double dValue = double.Parse(e.NewValue.ToString());
                // shortValue is computed for every property, although the point branch does not
                // use it.
                short shortValue = (short)dValue;
                switch (e.Property.Name)
                {
                    case nameof(DEQ_OutBand.AttackTime):
                        Udp.UDP.SendStructOut(Struct_test.Gongneng.Dynamics_Pro_f_Attack_code, (byte)Td, (byte)Band, shortValue); break;
                    case nameof(DEQ_OutBand.HoldTime):
                        Udp.UDP.SendStructOut(Struct_test.Gongneng.Dynamics_Pro_f_hold_code, (byte)Td, (byte)Band, shortValue); break;
                    case nameof(DEQ_OutBand.ReleaseTime):
                        Udp.UDP.SendStructOut(Struct_test.Gongneng.Dynamics_Pro_f_Release_code, (byte)Td, (byte)Band, shortValue); break;
                    case nameof(DEQ_OutBand.Knee):
                        Udp.UDP.SendStructOut(Struct_test.Gongneng.Dynamics_Pro_f_Knee_code, (byte)Td, (byte)Band, (byte)shortValue); break;
                    // Reached for P1Value to P4Value, the remaining properties registered with
                    // this callback. For example, changing P2Value to -50 sends the floats {P1,
                    // -50, P3, P4} under Dynamics_filter_Point_f_code.
                    default:
                        Udp.UDP.SendStructOut(Struct_test.Gongneng.Dynamics_filter_Point_f_code, (byte)Td, (byte)Band, ((DEQ_OutBand)obj).getPointS()); break;
                }
            }
        }
        /// <summary>
        /// 将所有DEQ_PointS变量结合成DEQ_Points结构体
        /// </summary>
        /// <returns>组合后的DEQ_Points结构体数据</returns>
        public StruDEQ_Points getPointS()
        {
            // Reads the current values, so inside a callback the changed point already holds its
            // new value. The array order is P1, P2, P3, P4.
            return new StruDEQ_Points() { Points = new float[] { (float)P1Value, (float)P2Value, (float)P3Value, (float)P4Value } };
        }
    }
}
