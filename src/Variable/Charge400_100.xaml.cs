/*
 * Keeps a group of DSP parameters for one device view: seven input volumes and an output volume,
 * their matching mutes, a signal source, two peak limiters, a feedback setting and two reverb
 * delays. Each value is a WPF dependency property, so the UI can bind to it. Each property except
 * YN is registered with one of three static change callbacks. The callback packs the new value
 * into a Struct_test struct and sends it with UDP.SendStruct, together with a function code and a
 * channel byte chosen from the property name. YN is shared by all three callbacks: while it is
 * false, changes stay local and nothing is sent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// There is no constructor, and WPF raises change callbacks only when a value actually changes,
    /// so the registered defaults are never sent on their own. A value goes out only after a later
    /// set that differs from the current one.
    /// </summary>
    class Charge400_100: DependencyObject
    {
        /// <summary>
        /// These are plain fields, not dependency properties, so assigning them triggers no
        /// callback and nothing is sent.
        /// </summary>
        public float Peak1_max = 37;
        public float Peak2_max = 37;
        //Charge式不应懒，与实际DSP对；而非对应界面、类组名
        // Using a DependencyProperty as the backing store for YN.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty YNProperty =
            DependencyProperty.Register("YN", typeof(bool), typeof(Charge400_100), new PropertyMetadata(true));

        // Using a DependencyProperty as the backing store for Volume1.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Volume1Property =
            DependencyProperty.Register("Volume1", typeof(double), typeof(Charge400_100), new PropertyMetadata(-10.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for Volume2.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Volume2Property =
            DependencyProperty.Register("Volume2", typeof(double), typeof(Charge400_100), new PropertyMetadata(-10.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for Volume3.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Volume3Property =
            DependencyProperty.Register("Volume3", typeof(double), typeof(Charge400_100), new PropertyMetadata(-10.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for Volume4.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Volume4Property =
            DependencyProperty.Register("Volume4", typeof(double), typeof(Charge400_100), new PropertyMetadata(-10.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for Volume5.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Volume5Property =
            DependencyProperty.Register("Volume5", typeof(double), typeof(Charge400_100), new PropertyMetadata(-10.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for Volume6.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Volume6Property =
            DependencyProperty.Register("Volume6", typeof(double), typeof(Charge400_100), new PropertyMetadata(-10.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for Volume7.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Volume7Property =
            DependencyProperty.Register("Volume7", typeof(double), typeof(Charge400_100), new PropertyMetadata(-10.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for mute1.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty mute1Property =
            DependencyProperty.Register("mute1", typeof(bool), typeof(Charge400_100), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        // Using a DependencyProperty as the backing store for mute2.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty mute2Property =
            DependencyProperty.Register("mute2", typeof(bool), typeof(Charge400_100), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        // Using a DependencyProperty as the backing store for mute3.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty mute3Property =
            DependencyProperty.Register("mute3", typeof(bool), typeof(Charge400_100), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        // Using a DependencyProperty as the backing store for mute4.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty mute4Property =
            DependencyProperty.Register("mute4", typeof(bool), typeof(Charge400_100), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        // Using a DependencyProperty as the backing store for mute5.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty mute5Property =
            DependencyProperty.Register("mute5", typeof(bool), typeof(Charge400_100), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        // Using a DependencyProperty as the backing store for mute6.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty mute6Property =
            DependencyProperty.Register("mute6", typeof(bool), typeof(Charge400_100), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        // Using a DependencyProperty as the backing store for mute7.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty mute7Property =
            DependencyProperty.Register("mute7", typeof(bool), typeof(Charge400_100), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        // Using a DependencyProperty as the backing store for VolumeOut.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty VolumeOutProperty =
            DependencyProperty.Register("VolumeOut", typeof(double), typeof(Charge400_100), new PropertyMetadata(-10.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for muteOut.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty muteOutProperty =
            DependencyProperty.Register("muteOut", typeof(bool), typeof(Charge400_100), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        // Using a DependencyProperty as the backing store for SignalType.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SignalTypeProperty =
            DependencyProperty.Register("SignalType", typeof(int), typeof(Charge400_100), new PropertyMetadata(1, new PropertyChangedCallback(IntPropertyChanged)));

        // Using a DependencyProperty as the backing store for Peak1_Bypass.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Peak1_BypassProperty =
            DependencyProperty.Register("Peak1_Bypass", typeof(bool), typeof(Charge400_100), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        // Using a DependencyProperty as the backing store for Peak1_Value.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Peak1_ValueProperty =
            DependencyProperty.Register("Peak1_Value", typeof(double), typeof(Charge400_100), new PropertyMetadata(1.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for Peak1_KeepTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Peak1_KeepTimeProperty =
            DependencyProperty.Register("Peak1_KeepTime", typeof(double), typeof(Charge400_100), new PropertyMetadata(1.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for Peak1_endTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Peak1_endTimeProperty =
            DependencyProperty.Register("Peak1_endTime", typeof(double), typeof(Charge400_100), new PropertyMetadata(1.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for Peak2_Bypass.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Peak2_BypassProperty =
            DependencyProperty.Register("Peak2_Bypass", typeof(bool), typeof(Charge400_100), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        // Using a DependencyProperty as the backing store for Peak2_Value.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Peak2_ValueProperty =
            DependencyProperty.Register("Peak2_Value", typeof(double), typeof(Charge400_100), new PropertyMetadata(1.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for Peak2_KeepTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Peak2_KeepTimeProperty =
            DependencyProperty.Register("Peak2_KeepTime", typeof(double), typeof(Charge400_100), new PropertyMetadata(1.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for Peak2_endTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Peak2_endTimeProperty =
            DependencyProperty.Register("Peak2_endTime", typeof(double), typeof(Charge400_100), new PropertyMetadata(1.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for FeedBack.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FeedBackProperty =
            DependencyProperty.Register("FeedBack", typeof(double), typeof(Charge400_100), new PropertyMetadata(1.0d,new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for FeedBack_ByPass.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FeedBack_ByPassProperty =
            DependencyProperty.Register("FeedBack_ByPass", typeof(bool), typeof(Charge400_100), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        // Using a DependencyProperty as the backing store for Reverb_delay1.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Reverb_delay1Property =
            DependencyProperty.Register("Reverb_delay1", typeof(double), typeof(Charge400_100), new PropertyMetadata(2.0d, new PropertyChangedCallback(DoublePropertyChanged)));

        // Using a DependencyProperty as the backing store for Reverb_delay2.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Reverb_delay2Property =
            DependencyProperty.Register("Reverb_delay2", typeof(double), typeof(Charge400_100), new PropertyMetadata(2.0d, new PropertyChangedCallback(DoublePropertyChanged)));
        /// <summary>
        /// Every callback reads YN before doing anything else. YN has no callback of its own, so
        /// setting it back to true does not resend values that changed while it was false.
        /// </summary>
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }
        /// <summary>
        /// Volume1 to Volume7 and VolumeOut all reach the default branch of DoublePropertyChanged.
        /// There the full double is narrowed to float and sent with c_Vol.
        /// </summary>
        public double Volume1
        {
            get { return (double)GetValue(Volume1Property); }
            set { SetValue(Volume1Property, value); }
        }

        public double Volume2
        {
            get { return (double)GetValue(Volume2Property); }
            set { SetValue(Volume2Property, value); }
        }

        public double Volume3
        {
            get { return (double)GetValue(Volume3Property); }
            set { SetValue(Volume3Property, value); }
        }

        public double Volume4
        {
            get { return (double)GetValue(Volume4Property); }
            set { SetValue(Volume4Property, value); }
        }

        public double Volume5
        {
            get { return (double)GetValue(Volume5Property); }
            set { SetValue(Volume5Property, value); }
        }

        public double Volume6
        {
            get { return (double)GetValue(Volume6Property); }
            set { SetValue(Volume6Property, value); }
        }

        public double Volume7
        {
            get { return (double)GetValue(Volume7Property); }
            set { SetValue(Volume7Property, value); }
        }

        /// <summary>
        /// mute1 to mute7 and muteOut go through the default branch of BoolPropertyChanged, which
        /// inverts the flag: true is sent as 0 and false as 1.
        /// </summary>
        public bool mute1
        {
            get { return (bool)GetValue(mute1Property); }
            set { SetValue(mute1Property, value); }
        }

        public bool mute2
        {
            get { return (bool)GetValue(mute2Property); }
            set { SetValue(mute2Property, value); }
        }

        public bool mute3
        {
            get { return (bool)GetValue(mute3Property); }
            set { SetValue(mute3Property, value); }
        }

        public bool mute4
        {
            get { return (bool)GetValue(mute4Property); }
            set { SetValue(mute4Property, value); }
        }

        public bool mute5
        {
            get { return (bool)GetValue(mute5Property); }
            set { SetValue(mute5Property, value); }
        }

        public bool mute6
        {
            get { return (bool)GetValue(mute6Property); }
            set { SetValue(mute6Property, value); }
        }

        public bool mute7
        {
            get { return (bool)GetValue(mute7Property); }
            set { SetValue(mute7Property, value); }
        }

        public double VolumeOut
        {
            get { return (double)GetValue(VolumeOutProperty); }
            set { SetValue(VolumeOutProperty, value); }
        }

        public bool muteOut
        {
            get { return (bool)GetValue(muteOutProperty); }
            set { SetValue(muteOutProperty, value); }
        }

        /// <summary>
        /// Handled by IntPropertyChanged, the only callback that does not skip data-bound
        /// properties. The value is cut to a byte before sending.
        /// </summary>
        public int SignalType
        {
            get { return (int)GetValue(SignalTypeProperty); }
            set { SetValue(SignalTypeProperty, value); }
        }
        /// <summary>
        /// Unlike the mutes, the peak bypass flags are sent uninverted: true goes out as 1.
        /// </summary>
        public bool Peak1_Bypass
        {
            get { return (bool)GetValue(Peak1_BypassProperty); }
            set { SetValue(Peak1_BypassProperty, value); }
        }

        /// <summary>
        /// The threshold keeps its fraction as a float. KeepTime and endTime are truncated to a
        /// short before sending.
        /// </summary>
        public double Peak1_Value
        {
            get { return (double)GetValue(Peak1_ValueProperty); }
            set { SetValue(Peak1_ValueProperty, value); }
        }

        public double Peak1_KeepTime
        {
            get { return (double)GetValue(Peak1_KeepTimeProperty); }
            set { SetValue(Peak1_KeepTimeProperty, value); }
        }

        public double Peak1_endTime
        {
            get { return (double)GetValue(Peak1_endTimeProperty); }
            set { SetValue(Peak1_endTimeProperty, value); }
        }

        public bool Peak2_Bypass
        {
            get { return (bool)GetValue(Peak2_BypassProperty); }
            set { SetValue(Peak2_BypassProperty, value); }
        }

        public double Peak2_Value
        {
            get { return (double)GetValue(Peak2_ValueProperty); }
            set { SetValue(Peak2_ValueProperty, value); }
        }

        public double Peak2_KeepTime
        {
            get { return (double)GetValue(Peak2_KeepTimeProperty); }
            set { SetValue(Peak2_KeepTimeProperty, value); }
        }

        public double Peak2_endTime
        {
            get { return (double)GetValue(Peak2_endTimeProperty); }
            set { SetValue(Peak2_endTimeProperty, value); }
        }

        /// <summary>
        /// Sent as a single bare byte on channel 0, not wrapped in a struct.
        /// </summary>
        public double FeedBack
        {
            get { return (double)GetValue(FeedBackProperty); }
            set { SetValue(FeedBackProperty, value); }
        }

        /// <summary>
        /// Uses the same inverted mapping as the mutes: true is sent as 0.
        /// </summary>
        public bool FeedBack_ByPass
        {
            get { return (bool)GetValue(FeedBack_ByPassProperty); }
            set { SetValue(FeedBack_ByPassProperty, value); }
        }

        /// <summary>
        /// Sent as a float delay on delay_channel.c_11. Reverb_delay2 uses c_12.
        /// </summary>
        public double Reverb_delay1
        {
            get { return (double)GetValue(Reverb_delay1Property); }
            set { SetValue(Reverb_delay1Property, value); }
        }

        public double Reverb_delay2
        {
            get { return (double)GetValue(Reverb_delay2Property); }
            set { SetValue(Reverb_delay2Property, value); }
        }
        //上面是这个类（相当于组）进行控制的变量
        //下面是与DSP交互的函数
        private static void DoublePropertyChanged(
        DependencyObject obj,
        DependencyPropertyChangedEventArgs e)
        {
            
            // A property that has a binding on this object is skipped, so values that arrive
            // through that binding are not sent. Only direct sets, such as from code or an unbound
            // control, reach the DSP.
            if ((bool)obj.GetValue(YNProperty)&&(!BindingOperations.IsDataBound(obj, e.Property)))
            {
                // The boxed new value is turned into a double by going through its string form.
                // For example, 3.9 gives temp 3.9 and num 3, and -2.5 gives num -2, because the
                // cast truncates toward zero.
                double temp = double.Parse(e.NewValue.ToString());
                // num is used only by the hold, decay and FeedBack cases. The threshold, delay and
                // volume cases send temp narrowed to float instead.
                short num = (short)(temp);//被控制属性作用区间
                switch (e.Property.Name)
                {
                    // The Peak1 cases all target peak_channel.c_11 and the Peak2 cases target
                    // c_12. Otherwise the two sets are identical.
                    case "Peak1_Value":
                        Struct_test.peak_Limiter_Threshold peak_Limiter_Threshold;
                        peak_Limiter_Threshold.peak_Limiter_Thresholds = (float)temp;
                        UDP.SendStruct(Struct_test.Gongneng.c_A2DP,(byte)Struct_test.peak_channel.c_11,Struct_test.in_out_flag.c_IN,0, peak_Limiter_Threshold);
                        break;
                    case "Peak1_KeepTime":
                        Struct_test.peak_Limiter_hold peak_Limiter_hold;
                        peak_Limiter_hold.peak_Limiter_holds = num;
                        UDP.SendStruct(Struct_test.Gongneng.c_A2DP_hold, (byte)Struct_test.peak_channel.c_11, Struct_test.in_out_flag.c_IN, 0, peak_Limiter_hold);
                        break;
                    case "Peak1_endTime":
                        Struct_test.peak_Limiter_Decay peak_Limiter_Decay;
                        peak_Limiter_Decay.peak_Limiter_Decays = num;
                        UDP.SendStruct(Struct_test.Gongneng.c_A2DP_Decay, (byte)Struct_test.peak_channel.c_11, Struct_test.in_out_flag.c_IN, 0, peak_Limiter_Decay);
                        break;
                    case "Peak2_Value":
                        Struct_test.peak_Limiter_Threshold peak_Limiter_Threshold1;
                        peak_Limiter_Threshold1.peak_Limiter_Thresholds = (float)temp;
                        UDP.SendStruct(Struct_test.Gongneng.c_A2DP, (byte)Struct_test.peak_channel.c_12, Struct_test.in_out_flag.c_IN, 0, peak_Limiter_Threshold1);
                        break;
                    case "Peak2_KeepTime":
                        Struct_test.peak_Limiter_hold peak_Limiter_hold1;
                        peak_Limiter_hold1.peak_Limiter_holds = num;
                        UDP.SendStruct(Struct_test.Gongneng.c_A2DP_hold, (byte)Struct_test.peak_channel.c_12, Struct_test.in_out_flag.c_IN, 0, peak_Limiter_hold1);
                        break;
                    case "Peak2_endTime":
                        Struct_test.peak_Limiter_Decay peak_Limiter_Decay1;
                        peak_Limiter_Decay1.peak_Limiter_Decays = num;
                        UDP.SendStruct(Struct_test.Gongneng.c_A2DP_Decay, (byte)Struct_test.peak_channel.c_12, Struct_test.in_out_flag.c_IN, 0, peak_Limiter_Decay1);
                        break;
                    // The short is cut to a byte, which keeps its low 8 bits. For example, 300
                    // becomes 44 and -1 becomes 255.
                    case "FeedBack":
                        UDP.SendStruct(Struct_test.Gongneng.c_FeedBack_width, 0, Struct_test.in_out_flag.c_IN, 0, (byte)num);
                        break;
                    case "Reverb_delay1":
                        // Both delay locals are declared here because all switch sections share
                        // one declaration scope. The Reverb_delay2 case below assigns and sends
                        // delay_Data2 without declaring it again.
                        Struct_test.delay_data delay_Data,delay_Data2;
                        delay_Data.delay = (float)temp;
                        UDP.SendStruct(Struct_test.Gongneng.c_Delay, (byte)Struct_test.delay_channel.c_11, Struct_test.in_out_flag.c_IN, 0, delay_Data);
                        break;
                    case "Reverb_delay2":
                        delay_Data2.delay = (float)temp;
                        UDP.SendStruct(Struct_test.Gongneng.c_Delay, (byte)Struct_test.delay_channel.c_12, Struct_test.in_out_flag.c_IN, 0, delay_Data2);
                        break;
                    // Only the volume properties reach this branch. Every other name registered
                    // with this callback has its own case above.
                    default://vol
                        Struct_test.vol_data vol_Data;
                        vol_Data.vol = (float)temp;
                        // t starts at 0, but each name that can reach this branch overwrites it
                        // with its vol_channel value. VolumeOut maps to c8.
                        byte t=0;
                        switch (e.Property.Name)
                        {
                            case "Volume1":
                                t = (byte)Struct_test.vol_channel.c1;
                                break;
                            case "Volume2":
                                t = (byte)Struct_test.vol_channel.c2;
                                break;
                            case "Volume3":
                                t = (byte)Struct_test.vol_channel.c3;
                                break;
                            case "Volume4":
                                t = (byte)Struct_test.vol_channel.c4;
                                break;
                            case "Volume5":
                                t = (byte)Struct_test.vol_channel.c5;
                                break;
                            case "Volume6":
                                t = (byte)Struct_test.vol_channel.c6;
                                break;
                            case "Volume7":
                                t = (byte)Struct_test.vol_channel.c7;
                                break;
                            case "VolumeOut":
                                t = (byte)Struct_test.vol_channel.c8;
                                break;
                        }
                        
                        // Every send in this class passes c_IN and 0 as the third and fourth
                        // arguments. Only the function code, the channel byte and the payload
                        // vary.
                        UDP.SendStruct(Struct_test.Gongneng.c_Vol, t, Struct_test.in_out_flag.c_IN, 0, vol_Data);
                        break;
                }
            }
        }
        /// <summary>
        /// Used only by SignalType. It is gated by YN alone and has no switch, because it handles a
        /// single property.
        /// </summary>
        private static void IntPropertyChanged(
        DependencyObject obj,
        DependencyPropertyChangedEventArgs e)
        {
            //因为待修改信号源是UI元素，故不用数据绑定方式
            if ((bool)obj.GetValue(YNProperty))
            {
                int temp = (int)e.NewValue;
                // Values above 255 wrap, so 257 is sent as 1 and 256 as 0.
                byte num = (byte)temp;//被控制属性作用区间
                Struct_test.Source_data a;
                a.Source = num;
                // The source selection always goes to In_channel.c12.
                UDP.SendStruct(Struct_test.Gongneng.c_SourceSelect, (byte)Struct_test.In_channel.c12, Struct_test.in_out_flag.c_IN, 0, a);


            }
        }
        /// <summary>
        /// Serves the mutes, the two peak bypass flags and FeedBack_ByPass. Like
        /// DoublePropertyChanged, it needs YN to be true and skips data-bound properties.
        /// </summary>
        private static void BoolPropertyChanged(
        DependencyObject obj,
        DependencyPropertyChangedEventArgs e)
        {
            if ((bool)obj.GetValue(YNProperty) && (!BindingOperations.IsDataBound(obj, e.Property)))
            {
                bool temp = (bool)e.NewValue;
                // The default mapping is inverted, so true gives 0 and false gives 1. The mute and
                // FeedBack_ByPass cases use it as is.
                byte num = 1;//被控制属性作用区间
                if(temp)
                {
                    num = 0;
                }
                switch (e.Property.Name)
                {
                    case "Peak1_Bypass":
                        Struct_test.peak_Limiter_Bypass peak_Limiter_Bypass;
                        // The peak bypass cases overwrite num, which removes the inversion: true
                        // gives 1 and false gives 0.
                        if (temp)
                        {
                            num = 1;
                        }
                        else
                        {
                            num = 0;
                        }
                        peak_Limiter_Bypass.peak_Limiter_bypass = num;
                        UDP.SendStruct(Struct_test.Gongneng.c_A2DP_Bypass, (byte)Struct_test.peak_channel.c_11, Struct_test.in_out_flag.c_IN, 0, peak_Limiter_Bypass);

                        break;
                    case "Peak2_Bypass":
                        Struct_test.peak_Limiter_Bypass peak_Limiter_Bypass1; 
                        // Gives the same result as the Peak1_Bypass case, with the branches
                        // written the other way round.
                        if (!temp)
                        {
                            num = 0;
                        }
                        else
                        {
                            num = 1;
                        }
                        peak_Limiter_Bypass1.peak_Limiter_bypass = num;
                        UDP.SendStruct(Struct_test.Gongneng.c_A2DP_Bypass, (byte)Struct_test.peak_channel.c_12, Struct_test.in_out_flag.c_IN, 0, peak_Limiter_Bypass1);

                        break;
                    case "FeedBack_ByPass":
                        // Sends the inverted num as a bare byte on channel 0, matching how
                        // FeedBack is sent.
                        UDP.SendStruct(Struct_test.Gongneng.c_FeedBack_bypass, 0, Struct_test.in_out_flag.c_IN, 0, (byte)num);
                        break;
                    // Only the mute properties reach this branch. Each one has its own
                    // mute_channel value, and muteOut maps to c8.
                    default://mute
                        Struct_test.mute_data mute_Data;
                        mute_Data.mute = num;
                        byte t=0;
                        switch (e.Property.Name)
                        {
                            case "mute1":
                                t = (byte)Struct_test.mute_channel.c1;
                                break;
                            case "mute2":
                                t = (byte)Struct_test.mute_channel.c2;
                                break;
                            case "mute3":
                                t = (byte)Struct_test.mute_channel.c3;
                                break;
                            case "mute4":
                                t = (byte)Struct_test.mute_channel.c4;
                                break;
                            case "mute5":
                                t = (byte)Struct_test.mute_channel.c5;
                                break;
                            case "mute6":
                                t = (byte)Struct_test.mute_channel.c6;
                                break;
                            case "mute7":
                                t = (byte)Struct_test.mute_channel.c7;
                                break;
                            case "muteOut":
                                t = (byte)Struct_test.mute_channel.c8;
                                break;
                        }
                        // The function code is c_Mute, and the payload carries the inverted flag.
                        UDP.SendStruct(Struct_test.Gongneng.c_Mute, t, Struct_test.in_out_flag.c_IN, 0, mute_Data);
                        break;

                }
            }
        }
    }
}
