/*
 * Holds one channel's peak and RMS limiter settings as dependency properties and sends each change
 * to the device over UDP, with a header built by SendStruct. Numeric changes go through
 * MyPropertyChanged and on/off changes through BoolPropertyChanged. Both send only while YN is
 * true, isUpdateNum is false and the changed property is not data-bound. The constructor fixes the
 * input/output flag. setTD must then be called to set the channel number and prepare the two
 * Limiter_Fre children, whose YN is bound one-way to this object's YN. Every send here uses link
 * 0.
 */
using System.Windows;
using System.Windows.Data;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Limiters类
    /// </summary>
    internal class Limiters : DependencyObject
    {
        /// <summary>
        /// Registered with BoolPropertyChanged, but no case there matches YN, so toggling it sends
        /// nothing itself. It gates every other send and drives the children's YN.
        /// </summary>
        public static readonly DependencyProperty YNProperty =
            DependencyProperty.Register(nameof(YN), typeof(bool), typeof(Limiters), new PropertyMetadata(true, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }
        /// <summary>
        /// Peak Limiter绕开
        /// </summary>
        public static readonly DependencyProperty Peak_BypassProperty =
            DependencyProperty.Register(nameof(Peak_Bypass), typeof(bool), typeof(Limiters), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        /// <summary>
        /// Sent as the byte 1 for true and 0 for false under peak_Limiter_bypas_code.
        /// </summary>
        public bool Peak_Bypass
        {
            get { return (bool)GetValue(Peak_BypassProperty); }
            set { SetValue(Peak_BypassProperty, value); }
        }
        /// <summary>
        /// 峰值门限
        /// </summary>
        public static readonly DependencyProperty Peak_ValueProperty =
            DependencyProperty.Register(nameof(Peak_Value), typeof(double), typeof(Limiters), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Peak threshold, sent as a float with default 1.0.
        /// </summary>
        public double Peak_Value
        {
            get { return (double)GetValue(Peak_ValueProperty); }
            set { SetValue(Peak_ValueProperty, value); }
        }
        /// <summary>
        /// 峰值保持时间
        /// </summary>
        public static readonly DependencyProperty Peak_KeepTimeProperty =
            DependencyProperty.Register(nameof(Peak_KeepTime), typeof(double), typeof(Limiters), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent as a short, truncated toward zero, so 2.5 goes out as 2.
        /// </summary>
        public double Peak_KeepTime
        {
            get { return (double)GetValue(Peak_KeepTimeProperty); }
            set { SetValue(Peak_KeepTimeProperty, value); }
        }
        /// <summary>
        /// 峰值衰减时间
        /// </summary>
        public static readonly DependencyProperty Peak_endTimeProperty =
            DependencyProperty.Register(nameof(Peak_endTime), typeof(double), typeof(Limiters), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent truncated to short under peak_Limiter_Decay_code.
        /// </summary>
        public double Peak_endTime
        {
            get { return (double)GetValue(Peak_endTimeProperty); }
            set { SetValue(Peak_endTimeProperty, value); }
        }
        /// <summary>
        /// RMS门限
        /// </summary>
        public static readonly DependencyProperty RMS_ValueProperty =
            DependencyProperty.Register(nameof(RMS_Value), typeof(double), typeof(Limiters), new PropertyMetadata(0.7, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// RMS threshold, sent as a float with default 0.7.
        /// </summary>
        public double RMS_Value
        {
            get { return (double)GetValue(RMS_ValueProperty); }
            set { SetValue(RMS_ValueProperty, value); }
        }
        /// <summary>
        /// RMS开始时间
        /// </summary>
        public static readonly DependencyProperty RMS_StartTimeProperty =
            DependencyProperty.Register(nameof(RMS_StartTime), typeof(double), typeof(Limiters), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent truncated to short under RMS_Limiter_Attack_code.
        /// </summary>
        public double RMS_StartTime
        {
            get { return (double)GetValue(RMS_StartTimeProperty); }
            set { SetValue(RMS_StartTimeProperty, value); }
        }
        /// <summary>
        /// RMS自动
        /// </summary>
        public static readonly DependencyProperty RMS_AutoProperty =
            DependencyProperty.Register(nameof(RMS_Auto), typeof(bool), typeof(Limiters), new PropertyMetadata(true, new PropertyChangedCallback(BoolPropertyChanged)));
        /// <summary>
        /// Sent inverted: true goes out as 0 and false as 1.
        /// </summary>
        public bool RMS_Auto
        {
            get { return (bool)GetValue(RMS_AutoProperty); }
            set { SetValue(RMS_AutoProperty, value); }
        }
        /// <summary>
        /// RMS释放时间
        /// </summary>
        public static readonly DependencyProperty RMS_endTimeProperty =
            DependencyProperty.Register(nameof(RMS_endTime), typeof(double), typeof(Limiters), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Narrowed to short and then to byte, so only the low 8 bits of the whole part are sent:
        /// 260 becomes 4.
        /// </summary>
        public double RMS_endTime
        {
            get { return (double)GetValue(RMS_endTimeProperty); }
            set { SetValue(RMS_endTimeProperty, value); }
        }
        /// <summary>
        /// RMS绕开
        /// </summary>
        public static readonly DependencyProperty RMS_BypassProperty =
            DependencyProperty.Register(nameof(RMS_Bypass), typeof(bool), typeof(Limiters), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        /// <summary>
        /// Sent as the byte 1 for true and 0 for false under RMS_Limiter_bypas_code.
        /// </summary>
        public bool RMS_Bypass
        {
            get { return (bool)GetValue(RMS_BypassProperty); }
            set { SetValue(RMS_BypassProperty, value); }
        }
        /// <summary>
        /// 载入数据保持时间
        /// </summary>
        public static readonly DependencyProperty LoadDataProperty =
            DependencyProperty.Register(nameof(LoadData), typeof(double), typeof(Limiters), new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent as a bare float payload rather than a struct; the default is 8.0.
        /// </summary>
        public double LoadData
        {
            get { return (double)GetValue(LoadDataProperty); }
            set { SetValue(LoadDataProperty, value); }
        }

        /// <summary>
        /// 通道编号
        /// </summary>
        public int TDNums;

        /// <summary>
        /// 是否更新当前面板的Num编号
        /// </summary>
        private bool isUpdateNum = false;

        /// <summary>
        /// Peak Max factor
        /// </summary>
        public float peak_max = 70.8f;
        /// <summary>
        /// RMS Max factor
        /// </summary>
        public float RMS_max = 50.1f;

        /// <summary>
        /// RMS_FreSet对象
        /// </summary>
        public Limiter_Fre RMS_FreSet = new Limiter_Fre();
        /// <summary>
        /// Peak_FreSet对象
        /// </summary>
        public Limiter_Fre Peak_FreSet = new Limiter_Fre();
        /// <summary>
        /// 0-Input，1-Output
        /// </summary>
        private int Flag = 1;
        /// <summary>
        /// The flag is stored as given and cast to byte for the in_out_flag of every header. TDNums
        /// stays 0 until setTD runs.
        /// </summary>
        public Limiters(int flag)
        {
            Flag = flag;
        }
        /// <summary>
        /// 设置对象并依据对象初始化
        /// </summary>
        /// <param name="td">通道编号</param>
        public void setTD(int td)
        {
            // TDNums is a plain field, so it cannot drive bindings. It has to be set before the
            // children are initialized, because they copy it.
            TDNums = td;
            Init_limiter_fre(TDNums);
        }
        /// <summary>
        /// RMS_FreSet局部函数初始化
        /// </summary>
        /// <param name="td">通道编号</param>
        private void Init_limiter_fre(int td)
        {
            // TYPE 0 marks the RMS child and TYPE 1 the Peak child; both receive the same channel
            // number.
            RMS_FreSet.TDNums = td;
            RMS_FreSet.TYPE = 0;

            Peak_FreSet.TDNums = td;
            Peak_FreSet.TYPE = 1;

            // Each child's YN follows this object's YN one-way. Calling setTD again sets a fresh
            // binding on the same target, which replaces the earlier one.
            Binding bindingRMS = new Binding(nameof(Limiters.YN));
            bindingRMS.Source = this;
            bindingRMS.Mode = BindingMode.OneWay;
            bindingRMS.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(RMS_FreSet, Limiter_Fre.YNProperty, bindingRMS);

            Binding bindingPeak = new Binding(nameof(Limiters.YN));
            bindingPeak.Source = this;
            bindingPeak.Mode = BindingMode.OneWay;
            bindingPeak.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(Peak_FreSet, Limiter_Fre.YNProperty, bindingPeak);
        }
        /// <summary>
        /// 通用初始化发送函数
        /// </summary>
        /// <param name="value">功能号</param>
        /// <param name="link">功能号从属编号</param>
        /// <param name="obj">结构体对象</param>
        private void SendStruct(Struct_test.Gongneng value, int link, object obj)
        {
            // Wraps the payload in a header carrying the function code, the channel from TDNums,
            // the link, the Flag set in the constructor and the Slaver status. The payload is
            // passed as object, so a boxed float is accepted as well as a struct.
            Udp.UDP.send(
            new Struct_test.structHeader()
            {
                Head = 0x55,
                Function_code = (byte)value,
                chx = (byte)TDNums,
                Link = link,
                in_out_flag = (byte)Flag,
                Status_code = (byte)Struct_test.Status.Slaver
            }, obj);
        }
        /// <summary>
        /// 任一属性改变回调函数合集
        /// </summary>
        /// <param name="obj">改变对象DependencyObject</param>
        /// <param name="e">改变的值</param>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;

            // The as-cast gives null for any other type, but this callback is registered only on
            // Limiters properties.
            Limiters limiters_ = obj as Limiters;
            // Three-part gate: no send while isUpdateNum is true, while YN is false, or when the
            // changed property carries a binding.
            if ((limiters_.isUpdateNum == false) && (limiters_.YN) && (!BindingOperations.IsDataBound(obj, e.Property)))
            {
                // The new value is converted to double through its string form. dValue feeds the
                // float payloads, and shortValue, truncated toward zero, feeds the time payloads.
                double dValue = double.Parse(e.NewValue.ToString());
                short shortValue = (short)dValue;
                byte byteValue = (byte)shortValue;
                int link = 0;
                // For example, setting Peak_KeepTime to 12.8 sends peak_Limiter_hold with 12 under
                // peak_Limiter_hold_code; setting Peak_Value to 0.5 sends 0.5f under
                // peak_Limiter_Threshold_code.
                switch (e.Property.Name)
                {
                    case nameof(Limiters.Peak_Value):
                        limiters_.SendStruct(
                            Struct_test.Gongneng.peak_Limiter_Threshold_code, link,
                            new Struct_test.peak_Limiter_Threshold() { peak_Limiter_Thresholds = (float)dValue });
                        break;
                    case nameof(Limiters.Peak_KeepTime):
                        limiters_.SendStruct(
                            Struct_test.Gongneng.peak_Limiter_hold_code, link,
                            new Struct_test.peak_Limiter_hold() { peak_Limiter_holds = (short)shortValue });
                        break;
                    case nameof(Limiters.Peak_endTime):
                        limiters_.SendStruct(
                            Struct_test.Gongneng.peak_Limiter_Decay_code, link,
                            new Struct_test.peak_Limiter_Decay() { peak_Limiter_Decays = (short)shortValue });
                        break;
                    case nameof(Limiters.RMS_Value):
                        limiters_.SendStruct(
                            Struct_test.Gongneng.RMS_Limiter_Threshold_code, link,
                            new Struct_test.RMS_Limiter_Threshold() { RMS_Limiter_Thresholds = (float)dValue });
                        break;
                    case nameof(Limiters.RMS_StartTime):
                        limiters_.SendStruct(
                            Struct_test.Gongneng.RMS_Limiter_Attack_code, link,
                            new Struct_test.RMS_Limiter_Attack() { RMS_Limiter_Attacks = (short)shortValue });
                        break;
                    case nameof(Limiters.RMS_endTime):
                        limiters_.SendStruct(
                            Struct_test.Gongneng.RMS_Limiter_Release_code, link,
                            new Struct_test.RMS_Limiter_Release() { RMS_Limiter_Releases = (byte)shortValue });
                        break;
                    case nameof(Limiters.LoadData):
                        limiters_.SendStruct(
                            Struct_test.Gongneng.Load_data_code, link,
                            (float)dValue);
                        break;
                }
            }
        }
        /// <summary>
        /// 二态改变回调函数
        /// </summary>
        /// <param name="obj">改变对象DependencyObject</param>
        /// <param name="e">改变的值</param>
        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Uses the same gate as MyPropertyChanged, so a bypass or auto change made while YN is
            // false is never sent, even after YN turns true again.
            Limiters limiters_ = obj as Limiters;
            if ((limiters_.isUpdateNum == false) && (limiters_.YN) && (!BindingOperations.IsDataBound(obj, e.Property)))
            {
                bool bValue = (bool)e.NewValue;
                byte byteValue = 0;
                // Bypass flags go out as 1 for true and 0 for false, the opposite of the RMS_Auto
                // mapping below.
                if (bValue) byteValue = 1;
                int link = 0;
                switch (e.Property.Name)
                {
                    case nameof(Limiters.Peak_Bypass):
                        limiters_.SendStruct(
                            Struct_test.Gongneng.peak_Limiter_bypas_code, link,
                            new Struct_test.peak_Limiter_Bypass() { peak_Limiter_bypass = byteValue }); break;
                    case nameof(Limiters.RMS_Bypass):
                        limiters_.SendStruct(
                            Struct_test.Gongneng.RMS_Limiter_bypas_code, link,
                            new Struct_test.RMS_Limiter_Bypass() { RMS_Limiter_bypass = byteValue }); break;
                    case nameof(Limiters.RMS_Auto):
                        limiters_.SendStruct(
                            Struct_test.Gongneng.RMS_Limiter_auto_code, link,
                            new Struct_test.RMS_Limiter_Auto() { RMS_Limiter_auto = bValue ? (byte)0 : (byte)1 });
                        // After the send, Clipboard.getCH_RMS_Auto is called with this channel
                        // number. The call is skipped whenever the gate blocks the send.
                        Clipboard.getCH_RMS_Auto(limiters_.TDNums);
                        break;
                }
            }
        }
    }
}
