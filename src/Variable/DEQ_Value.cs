/*
 * Stores one set of audio parameters as WPF dependency properties, so that UI elements can bind to
 * them and be told when they change. The values are band frequencies, Q values, output channel
 * indexes and the timings of four compressor stages. Each CLR property is a thin wrapper around
 * GetValue/SetValue on a DependencyProperty that is registered statically near the end of the
 * class. Each registration gives the default value and, for most properties, one of three change
 * callbacks chosen by value type. Alongside these, each stage's knee points are kept in plain
 * float arrays. Because the base class is DependencyObject, an instance must be read and written
 * on the thread that created it.
 */
using System.Windows;

/// <summary>
/// 数据类型定义
/// </summary>
namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The class has no access modifier, so it is internal to the assembly. Property storage lives
    /// in the DependencyObject base, not in instance fields, apart from the knee arrays further
    /// down.
    /// </summary>
    class DEQ_Value: DependencyObject
    {
        /// <summary>
        /// 参数开关（true为开；false为关闭）
        /// </summary>
        public bool YN
        {
            // GetValue returns object, so the result is cast back. The cast cannot fail, because
            // the property was registered as bool with default true; if YN was never set, the
            // getter returns true.
            get { return (bool)GetValue(YNProperty); }
            // WPF bindings and XAML call SetValue directly and skip this wrapper. Logic added to
            // this setter would not run for bound updates and belongs in a change callback
            // instead. YN is registered with no callback, so changing it triggers none of the
            // three handlers.
            set { SetValue(YNProperty, value); }
        }
        /// <summary>
        /// 是否是ByPass模式
        /// </summary>
        public bool isByPass
        {
            // Defaults to false. Every change of value is reported through BoolPropertyChanged,
            // which no other property uses.
            get { return  (bool)GetValue(isByPassProperty); }
            set { SetValue(isByPassProperty, value); }
        }
        /// <summary>
        /// 输出通道（数值）
        /// </summary>
        public int sendIndex1
        {
            // The four sendIndex properties each default to 0 and share IntPropertyChanged. No
            // validate callback is registered, so any int is stored as given.
            get { return  (int)GetValue(sendIndex1Property); }
            set { SetValue(sendIndex1Property, value); }
        }
        /// <summary>
        /// 输出通道（数值）
        /// </summary>
        public int sendIndex2
        {
            get { return  (int)GetValue(sendIndex2Property); }
            set { SetValue(sendIndex2Property, value); }
        }
        /// <summary>
        /// 输出通道（数值）
        /// </summary>
        public int sendIndex3
        {
            get { return  (int)GetValue(sendIndex3Property); }
            set { SetValue(sendIndex3Property, value); }
        }
        /// <summary>
        /// 输出通道（数值）
        /// </summary>
        public int sendIndex4
        {
            get { return  (int)GetValue(sendIndex4Property); }
            set { SetValue(sendIndex4Property, value); }
        }
        /// <summary>
        /// 延时点的数量
        /// </summary>
        public int TDNums
        {
            // TDNums is registered without any change callback, so setting it notifies no handler
            // in this class.
            get { return  (int)GetValue(TDNumsProperty); }
            set { SetValue(TDNumsProperty, value); }
        }
        /// <summary>
        /// 类型（低音）
        /// </summary>
        public double LowHz
        {
            // LowHz, MidHz and HighHz default to 100.0, 1000.0 and 10000.0 and share
            // DoublePropertyChanged. Nothing here keeps the three values in order relative to each
            // other.
            get { return  (double)GetValue(LowHzProperty);}
            set { SetValue(LowHzProperty, value); }
        }
        /// <summary>
        /// 类型（中音）
        /// </summary>
        public double MidHz
        {
            get { return (double)GetValue(MidHzProperty); }
            set { SetValue(MidHzProperty, value); }
        }
        /// <summary>
        /// 类型（高音）
        /// </summary>
        public double HighHz
        {
            get { return (double)GetValue(HighHzProperty); }
            set { SetValue(HighHzProperty, value); }
        }
        /// <summary>
        /// Q（低音）
        /// </summary>
        public int LowFilter
        {
            // The Q properties (LowFilter, the two Mid1 and two Mid2 ends, HighFilter) are ints
            // that all default to 7 and report changes through IntPropertyChanged.
            get { return  (int)GetValue(LowFilterProperty);}
            set { SetValue(LowFilterProperty, value); }
        }
        /// <summary>
        /// Q（中音1 高音端）
        /// </summary>
        public int Mid1Filter_H
        {
            get { return  (int)GetValue(Mid1Filter_HProperty);}
            set { SetValue(Mid1Filter_HProperty, value); }
        }
        /// <summary>
        /// Q（中音1 低音端）
        /// </summary>
        public int Mid1Filter_L
        {
            get { return  (int)GetValue(Mid1Filter_LProperty);}
            set { SetValue(Mid1Filter_LProperty, value); }
        }
        /// <summary>
        /// Q（中音2 高音端）
        /// </summary>
        public int Mid2Filter_H
        {
            get { return  (int)GetValue(Mid2Filter_HProperty);}
            set { SetValue(Mid2Filter_HProperty, value); }
        }
        /// <summary>
        /// Q（中音2 低音端）
        /// </summary>
        public int Mid2Filter_L
        {
            get { return  (int)GetValue(Mid2Filter_LProperty);}
            set { SetValue(Mid2Filter_LProperty, value); }
        }
        /// <summary>
        /// Q（高音）
        /// </summary>
        public int HighFilter
        {
            get { return  (int)GetValue(HighFilterProperty);}
            set { SetValue(HighFilterProperty, value); }
        }
        /// <summary>
        /// KneeValue1 一级压限器当前点的端点编号
        /// </summary>
        public int Knee1
        {
            // Knee1 to Knee4 default to 0 and are ordinary int dependency properties. Nothing here
            // ties them to the length of the KneeValue arrays below.
            get { return (int)GetValue(Knee1Property); }
            set { SetValue(Knee1Property, value); }
        }
        /// <summary>
        /// KneeValue2 二级压限器当前点的端点编号
        /// </summary>
        public int Knee2
        {
            get { return (int)GetValue(Knee2Property); }
            set { SetValue(Knee2Property, value); }
        }
        /// <summary>
        /// KneeValue3 三级压限器当前点的端点编号
        /// </summary>
        public int Knee3
        {
            get { return (int)GetValue(Knee3Property); }
            set { SetValue(Knee3Property, value); }
        }
        /// <summary>
        /// KneeValue4 四级压限器当前点的端点编号
        /// </summary>
        public int Knee4
        {
             get { return (int)GetValue(Knee4Property); }
            set { SetValue(Knee4Property, value); }
        }
        /// <summary>
        /// AttackTime1 一级压限器当前点的攻击时间
        /// </summary>
        public double AttackTime1
        {
            // AttackTime1 to AttackTime4 and HoldTime1 to HoldTime4 all default to 10.0, and
            // ReleaseTime1 to ReleaseTime4 to 100.0. All twelve share DoublePropertyChanged.
            get { return (double)GetValue(AttackTime1Property); }
            set { SetValue(AttackTime1Property, value); }
        }
        /// <summary>
        /// AttackTime2 二级压限器当前点的攻击时间
        /// </summary>
        public double AttackTime2
        {
            get { return (double)GetValue(AttackTime2Property); }
            set { SetValue(AttackTime2Property, value); }
        }
        /// <summary>
        /// AttackTime3 三级压限器当前点的攻击时间
        /// </summary>
        public double AttackTime3
        {
            get { return (double)GetValue(AttackTime3Property); }
            set { SetValue(AttackTime3Property, value); }
        }
        /// <summary>
        /// 四级压限器当前点的攻击时间
        /// </summary>
        public double AttackTime4
        {
            get { return (double)GetValue(AttackTime4Property); }
            set { SetValue(AttackTime4Property, value); }
        }
        /// <summary>
        /// 一级压限器当前点的保持时间
        /// </summary>
        public double HoldTime1
        {
            get { return (double)GetValue(HoldTime1Property); }
            set { SetValue(HoldTime1Property, value); }
        }
        /// <summary>
        /// 二级压限器当前点的保持时间
        /// </summary>
        public double HoldTime2
        {
            get { return (double)GetValue(HoldTime2Property); }
            set { SetValue(HoldTime2Property, value); }
        }
        /// <summary>
        /// 三级压限器当前点的保持时间
        /// </summary>
        public double HoldTime3
        {
            get { return (double)GetValue(HoldTime3Property); }
            set { SetValue(HoldTime3Property, value); }
        }
        /// <summary>
        /// 四级压限器当前点的保持时间
        /// </summary>
        public double HoldTime4
        {
            get { return (double)GetValue(HoldTime4Property); }
            set { SetValue(HoldTime4Property, value); }
        }
        /// <summary>
        /// 一级压限器当前点的释放时间
        /// </summary>
        public double ReleaseTime1
        {
            get { return (double)GetValue(ReleaseTime1Property); }
            set { SetValue(ReleaseTime1Property, value); }
        }
        /// <summary>
        /// 二级压限器当前点的释放时间
        /// </summary>
        public double ReleaseTime2
        {
            get { return (double)GetValue(ReleaseTime2Property); }
            set { SetValue(ReleaseTime2Property, value); }
        }
        /// <summary>
        /// 三级压限器当前点的释放时间
        /// </summary>
        public double ReleaseTime3
        {
            get { return (double)GetValue(ReleaseTime3Property); }
            set { SetValue(ReleaseTime3Property, value); }
        }
        /// <summary>
        /// 四级压限器当前点的释放时间
        /// </summary>
        public double ReleaseTime4
        {
            get { return  (double)GetValue(ReleaseTime4Property);}
            set { SetValue(ReleaseTime4Property, value); }
        }

        /// <summary>
        /// 一级压限器当前点的压限端点值
        /// </summary>
        public float[] KneeValue1 = new float[54];
        /// <summary>
        /// The KneeValue and KneeValue_x arrays are plain public fields, not dependency properties.
        /// Each instance allocates its own arrays, whose elements start at 0. Writing an element or
        /// replacing an array raises no change notification, so anything bound to this object is
        /// not told about it.
        /// </summary>
        public float[] KneeValue_x1 = new float[6];
        /// <summary>
        /// 二级压限器当前点的压限端点值
        /// </summary>
        public float[] KneeValue2 = new float[54];
        /// <summary>
        /// Second stage: same layout as the first pair, a 54-element KneeValue array and a
        /// 6-element KneeValue_x array.
        /// </summary>
        public float[] KneeValue_x2 = new float[6];
        /// <summary>
        /// 三级压限器当前点的压限端点值
        /// </summary>
        public float[] KneeValue3 = new float[54];
        /// <summary>
        /// Third stage: again a 54-element array and a 6-element array.
        /// </summary>
        public float[] KneeValue_x3 = new float[6];
        /// <summary>
        /// 四级压限器当前点的压限端点值
        /// </summary>
        public float[] KneeValue4 = new float[54];
        /// <summary>
        /// Fourth stage: the same pair of sizes.
        /// </summary>
        public float[] KneeValue_x4 = new float[6];


        /// <summary>
        /// Each Register call ties a name, a value type and the owner type DEQ_Value together. The
        /// name must match the CLR wrapper so that bindings by path find it. The default's runtime
        /// type must match the registered type exactly, or registration throws; this is why the
        /// double defaults are written 100.0, not 100. These static fields are initialised before
        /// any instance can call GetValue on them.
        /// </summary>
        public static readonly DependencyProperty YNProperty = DependencyProperty.Register("YN", typeof(bool), typeof(DEQ_Value), new PropertyMetadata(true));
        /// <summary>
        /// The only property routed to BoolPropertyChanged. Its default of false means a new
        /// instance starts with isByPass off.
        /// </summary>
        public static readonly DependencyProperty isByPassProperty = DependencyProperty.Register("isByPass", typeof(bool), typeof(DEQ_Value), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        /// <summary>
        /// The first of the properties wired to IntPropertyChanged. The same static handler serves
        /// sendIndex1–4, all Q properties and Knee1–4, so it cannot tell them apart except through
        /// e.Property.
        /// </summary>
        public static readonly DependencyProperty sendIndex1Property = DependencyProperty.Register("sendIndex1", typeof(int), typeof(DEQ_Value), new PropertyMetadata(0, new PropertyChangedCallback(IntPropertyChanged)));
        public static readonly DependencyProperty sendIndex2Property = DependencyProperty.Register("sendIndex2", typeof(int), typeof(DEQ_Value), new PropertyMetadata(0, new PropertyChangedCallback(IntPropertyChanged)));
        public static readonly DependencyProperty sendIndex3Property = DependencyProperty.Register("sendIndex3", typeof(int), typeof(DEQ_Value), new PropertyMetadata(0, new PropertyChangedCallback(IntPropertyChanged)));
        public static readonly DependencyProperty sendIndex4Property = DependencyProperty.Register("sendIndex4", typeof(int), typeof(DEQ_Value), new PropertyMetadata(0, new PropertyChangedCallback(IntPropertyChanged)));
        /// <summary>
        /// Registered with metadata that holds only a default, so no callback runs when TDNums
        /// changes.
        /// </summary>
        public static readonly DependencyProperty TDNumsProperty = DependencyProperty.Register("TDNums", typeof(int), typeof(DEQ_Value), new PropertyMetadata(0));
        /// <summary>
        /// Frequency defaults step by a factor of ten: LowHz 100.0, MidHz 1000.0, HighHz 10000.0.
        /// </summary>
        public static readonly DependencyProperty LowHzProperty = DependencyProperty.Register("LowHz", typeof(double), typeof(DEQ_Value), new PropertyMetadata(100.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public static readonly DependencyProperty MidHzProperty = DependencyProperty.Register("MidHz", typeof(double), typeof(DEQ_Value), new PropertyMetadata(1000.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public static readonly DependencyProperty HighHzProperty = DependencyProperty.Register("HighHz", typeof(double), typeof(DEQ_Value), new PropertyMetadata(10000.0, new PropertyChangedCallback(DoublePropertyChanged)));
        /// <summary>
        /// All six Q properties use the same default of 7.
        /// </summary>
        public static readonly DependencyProperty LowFilterProperty = DependencyProperty.Register("LowFilter", typeof(int), typeof(DEQ_Value), new PropertyMetadata(7, new PropertyChangedCallback(IntPropertyChanged)));
        public static readonly DependencyProperty Mid1Filter_HProperty = DependencyProperty.Register("Mid1Filter_H", typeof(int), typeof(DEQ_Value), new PropertyMetadata(7, new PropertyChangedCallback(IntPropertyChanged)));
        public static readonly DependencyProperty Mid1Filter_LProperty = DependencyProperty.Register("Mid1Filter_L", typeof(int), typeof(DEQ_Value), new PropertyMetadata(7, new PropertyChangedCallback(IntPropertyChanged)));
        public static readonly DependencyProperty Mid2Filter_HProperty = DependencyProperty.Register("Mid2Filter_H", typeof(int), typeof(DEQ_Value), new PropertyMetadata(7, new PropertyChangedCallback(IntPropertyChanged)));
        public static readonly DependencyProperty Mid2Filter_LProperty = DependencyProperty.Register("Mid2Filter_L", typeof(int), typeof(DEQ_Value), new PropertyMetadata(7, new PropertyChangedCallback(IntPropertyChanged)));
        public static readonly DependencyProperty HighFilterProperty = DependencyProperty.Register("HighFilter", typeof(int), typeof(DEQ_Value), new PropertyMetadata(7, new PropertyChangedCallback(IntPropertyChanged)));
        /// <summary>
        /// The Knee registrations start at 0, the first index in any of the KneeValue arrays.
        /// </summary>
        public static readonly DependencyProperty Knee1Property = DependencyProperty.Register("Knee1", typeof(int), typeof(DEQ_Value), new PropertyMetadata(0, new PropertyChangedCallback(IntPropertyChanged)));
        public static readonly DependencyProperty Knee2Property = DependencyProperty.Register("Knee2", typeof(int), typeof(DEQ_Value), new PropertyMetadata(0, new PropertyChangedCallback(IntPropertyChanged)));
        public static readonly DependencyProperty Knee3Property = DependencyProperty.Register("Knee3", typeof(int), typeof(DEQ_Value), new PropertyMetadata(0, new PropertyChangedCallback(IntPropertyChanged)));
        public static readonly DependencyProperty Knee4Property = DependencyProperty.Register("Knee4", typeof(int), typeof(DEQ_Value), new PropertyMetadata(0, new PropertyChangedCallback(IntPropertyChanged)));
        /// <summary>
        /// Attack and hold times default to 10.0 in all four stages; release times, registered
        /// below, default to 100.0.
        /// </summary>
        public static readonly DependencyProperty AttackTime1Property = DependencyProperty.Register("AttackTime1", typeof(double), typeof(DEQ_Value), new PropertyMetadata(10.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public static readonly DependencyProperty AttackTime2Property = DependencyProperty.Register("AttackTime2", typeof(double), typeof(DEQ_Value), new PropertyMetadata(10.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public static readonly DependencyProperty AttackTime3Property = DependencyProperty.Register("AttackTime3", typeof(double), typeof(DEQ_Value), new PropertyMetadata(10.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public static readonly DependencyProperty AttackTime4Property = DependencyProperty.Register("AttackTime4", typeof(double), typeof(DEQ_Value), new PropertyMetadata(10.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public static readonly DependencyProperty HoldTime1Property = DependencyProperty.Register("HoldTime1", typeof(double), typeof(DEQ_Value), new PropertyMetadata(10.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public static readonly DependencyProperty HoldTime2Property = DependencyProperty.Register("HoldTime2", typeof(double), typeof(DEQ_Value), new PropertyMetadata(10.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public static readonly DependencyProperty HoldTime3Property = DependencyProperty.Register("HoldTime3", typeof(double), typeof(DEQ_Value), new PropertyMetadata(10.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public static readonly DependencyProperty HoldTime4Property = DependencyProperty.Register("HoldTime4", typeof(double), typeof(DEQ_Value), new PropertyMetadata(10.0, new PropertyChangedCallback(DoublePropertyChanged)));
        /// <summary>
        /// Release defaults are ten times the attack and hold defaults.
        /// </summary>
        public static readonly DependencyProperty ReleaseTime1Property = DependencyProperty.Register("ReleaseTime1", typeof(double), typeof(DEQ_Value), new PropertyMetadata(100.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public static readonly DependencyProperty ReleaseTime2Property = DependencyProperty.Register("ReleaseTime2", typeof(double), typeof(DEQ_Value), new PropertyMetadata(100.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public static readonly DependencyProperty ReleaseTime3Property = DependencyProperty.Register("ReleaseTime3", typeof(double), typeof(DEQ_Value), new PropertyMetadata(100.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public static readonly DependencyProperty ReleaseTime4Property = DependencyProperty.Register("ReleaseTime4", typeof(double), typeof(DEQ_Value), new PropertyMetadata(100.0, new PropertyChangedCallback(DoublePropertyChanged)));

        /// <summary>
        /// WPF calls this handler only when the effective value actually changes; setting an equal
        /// value again does not call it. obj is the instance whose property changed, and e carries
        /// the property plus the boxed old and new ints.
        /// </summary>
        private static void IntPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The handler is static, so it reaches the instance's YN switch only through obj. The
            // cast to bool is valid because YN is registered as bool with a non-null default.
            bool Yn = (bool)obj.GetValue(YNProperty);
        }
        /// <summary>
        /// Shared by the frequency and all compressor timing properties. e.OldValue and e.NewValue
        /// arrive boxed as double.
        /// </summary>
        private static void DoublePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Reads YN the same way as the int handler, through the DependencyObject passed in
            // rather than through the wrapper property.
            bool Yn = (bool)obj.GetValue(YNProperty);
        }
        /// <summary>
        /// Called only for isByPass changes. It runs on the thread that set the value, which is the
        /// object's owning thread.
        /// </summary>
        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Reads the YN switch of the same instance whose bypass flag changed.
            bool Yn = (bool)obj.GetValue(YNProperty);
        }
    }
}
