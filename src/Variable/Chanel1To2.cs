/*
 * Holds one audio channel's settings as WPF dependency properties so controls can bind to them,
 * and sends each changed value to the device over UDP. The channel has an input stage and two
 * output branches, bass and high. Numeric properties go through MyPropertyChanged, on/off
 * properties through BoolPropertyChanged, and the sine frequency through
 * SignalSinePropertyChanged. Each callback switches on the registered property name, packs the new
 * value into a Struct_test payload and calls UDP.SendStruct with a Gongneng code and a target. YN
 * gates the first two callbacks: while it is false, changes are stored but not sent, and nothing
 * here resends them later.
 */
using System;
using System.Windows;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Because the class derives from DependencyObject, its properties must be read and written on
    /// the thread that created the instance. Each change callback runs synchronously inside the
    /// setter that triggered it, and that includes the UDP send.
    /// </summary>
    class Chanel1To2 : DependencyObject
    {
        /// <summary>
        /// Plain public field with no change notification. Nothing in this class reads it or sends
        /// it.
        /// </summary>
        public bool fir_bypass;
		
        /// <summary>
        /// Send gate with default true and no callback of its own. MyPropertyChanged and
        /// BoolPropertyChanged read it first and skip the send when it is false.
        /// SignalSinePropertyChanged does not read it.
        /// </summary>
        public static readonly DependencyProperty YNProperty = DependencyProperty.Register("YN", typeof(bool), typeof(Chanel1To2), new PropertyMetadata(true));
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }



        /// <summary>
        /// The registered name string must match a case label in MyPropertyChanged exactly, because
        /// that callback dispatches on e.Property.Name. The default must be a double literal such
        /// as 0.0: WPF throws at registration when the default's type differs from the registered
        /// type.
        /// </summary>
        public static readonly DependencyProperty SignalInputProperty =
            DependencyProperty.Register("SignalInput", typeof(double), typeof(Chanel1To2), new PropertyMetadata(0.0, MyPropertyChanged));
        /// <summary>
        /// Sent as the source byte to target 0. The value 3 also enables the sine frequency sends
        /// in SignalSinePropertyChanged.
        /// </summary>
        public double SignalInput
        {
            // 输入电平
            get { return (double)GetValue(SignalInputProperty); }
            // WPF calls the callback only when the effective value changes. Assigning the current
            // value again, or leaving the default untouched, sends no packet.
            set { SetValue(SignalInputProperty, value); }
        }



        /// <summary>
        /// Sent as a signed byte after truncation. For example, 1.0 goes out as 1 and -3.7 as -3.
        /// In the default unchecked context, 200 wraps to -56.
        /// </summary>
        public static readonly DependencyProperty GainInputProperty =
            DependencyProperty.Register("GainInput", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0, MyPropertyChanged));
        public double GainInput
        {
            //增益
            get { return (double)GetValue(GainInputProperty); }
            set { SetValue(GainInputProperty, value); }
        }



        /// <summary>
        /// Routed to BoolPropertyChanged, which sends the inverse: true goes out as mute byte 0 and
        /// false as 1.
        /// </summary>
        public static readonly DependencyProperty muteInputProperty =
            DependencyProperty.Register("muteInput", typeof(bool), typeof(Chanel1To2), new PropertyMetadata(false, BoolPropertyChanged));
        public bool muteInput
        {
            // 总输入静音
            get { return (bool)GetValue(muteInputProperty); }
            set { SetValue(muteInputProperty, value); }
        }



        /// <summary>
        /// Sent as a float rather than truncated, so a fractional delay such as 2.5 reaches the
        /// payload unchanged, unlike the gain values.
        /// </summary>
        public static readonly DependencyProperty DelayInputProperty =
            DependencyProperty.Register("DelayInput", typeof(double), typeof(Chanel1To2), new PropertyMetadata(2.0, MyPropertyChanged));
        public double DelayInput
        {
            //延时
            get { return (double)GetValue(DelayInputProperty); }
            set { SetValue(DelayInputProperty, value); }
        }



        /// <summary>
        /// Sent as a float to target 0 under the output_volume code. The -10.0 default is not sent
        /// until the value changes.
        /// </summary>
        public static readonly DependencyProperty VolumeInputProperty =
            DependencyProperty.Register("VolumeInput", typeof(double), typeof(Chanel1To2), new PropertyMetadata(-10.0, MyPropertyChanged));
        public double VolumeInput
        {
            // 输出音量
            get { return (double)GetValue(VolumeInputProperty); }
            set { SetValue(VolumeInputProperty, value); }
        }



        /// <summary>
        /// Every Bass property is sent through the three-argument SendStruct overload with the
        /// Out_low target and the 输入 flag. The input-stage properties above use the two-argument
        /// overload with target 0.
        /// </summary>
        public static readonly DependencyProperty BassGainProperty =
            DependencyProperty.Register("BassGain", typeof(double), typeof(Chanel1To2), new PropertyMetadata(0.0, MyPropertyChanged));
        public double BassGain
        {
            // 低频增益
            get { return (double)GetValue(BassGainProperty); }
            set { SetValue(BassGainProperty, value); }
        }



        /// <summary>
        /// Sent as a float under vol_delay to the bass branch, keeping any fraction.
        /// </summary>
        public static readonly DependencyProperty BassDelayProperty =
            DependencyProperty.Register("BassDelay", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0, MyPropertyChanged));
        public double BassDelay
        {
            //低频延时
            get { return (double)GetValue(BassDelayProperty); }
            set { SetValue(BassDelayProperty, value); }
        }



        /// <summary>
        /// Inverted like muteInput: true sends mute byte 0 and false sends 1, to the Out_low
        /// target.
        /// </summary>
        public static readonly DependencyProperty BassMuteProperty =
            DependencyProperty.Register("BassMute", typeof(bool), typeof(Chanel1To2), new PropertyMetadata(false, BoolPropertyChanged));
        public bool BassMute
        {
            // 低频输出静音
            get { return (bool)GetValue(BassMuteProperty); }
            set { SetValue(BassMuteProperty, value); }
        }



        /// <summary>
        /// Sent as 1 for true and 0 for false under single_Inverted to the bass branch.
        /// </summary>
        public static readonly DependencyProperty BassPolarityProperty =
            DependencyProperty.Register("BassPolarity", typeof(bool), typeof(Chanel1To2), new PropertyMetadata(false, BoolPropertyChanged));
        public bool BassPolarity
        {
            // 低频极性
            get { return (bool)GetValue(BassPolarityProperty); }
            set { SetValue(BassPolarityProperty, value); }
        }



        /// <summary>
        /// Threshold sent as a float under peak_Threshold, so fractions survive.
        /// </summary>
        public static readonly DependencyProperty BassClipProperty =
            DependencyProperty.Register("BassClip", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0, MyPropertyChanged));
        public double BassClip
        {
            //低频削波门限
            get { return (double)GetValue(BassClipProperty); }
            set { SetValue(BassClipProperty, value); }
        }



        /// <summary>
        /// Truncated to a short before sending, so 1.9 goes out as 1 and -0.5 as 0.
        /// </summary>
        public static readonly DependencyProperty BassClip_KeepTimeProperty =
            DependencyProperty.Register("BassClip_KeepTime", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0, MyPropertyChanged));
        public double BassClip_KeepTime
        {
            // 低频削波持续时间
            get { return (double)GetValue(BassClip_KeepTimeProperty); }
            set { SetValue(BassClip_KeepTimeProperty, value); }
        }



        /// <summary>
        /// Truncated to a short and sent under the peak_limit code to the bass branch.
        /// </summary>
        public static readonly DependencyProperty BassClip_endTimeProperty =
            DependencyProperty.Register("BassClip_endTime", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0, MyPropertyChanged));
        public double BassClip_endTime
        {
            // 低频削波结束时间
            get { return (double)GetValue(BassClip_endTimeProperty); }
            set { SetValue(BassClip_endTimeProperty, value); }
        }



        /// <summary>
        /// Sent as a float under RMS_limit_Threshold to the bass branch.
        /// </summary>
        public static readonly DependencyProperty BassPowerlimitProperty =
            DependencyProperty.Register("BassPowerlimit", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0, MyPropertyChanged));
        public double BassPowerlimit
        {
            // 低频功率限制门限
            get { return (double)GetValue(BassPowerlimitProperty); }
            set { SetValue(BassPowerlimitProperty, value); }
        }



        /// <summary>
        /// Truncated to a short. The send is preceded by MainWindow.Sleep(20) inside the callback.
        /// </summary>
        public static readonly DependencyProperty BassPowerlimit_StartTimeProperty =
            DependencyProperty.Register("BassPowerlimit_StartTime", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0, MyPropertyChanged));
        public double BassPowerlimit_StartTime
        {
            // 低频功率限制开始时间
            get { return (double)GetValue(BassPowerlimit_StartTimeProperty); }
            set { SetValue(BassPowerlimit_StartTimeProperty, value); }
        }



        /// <summary>
        /// Sent as a byte taken from the truncated short. For example, 300 goes out as 44 and -1 as
        /// 255 in the default unchecked context.
        /// </summary>
        public static readonly DependencyProperty BassPowerlimit_endTimeProperty =
            DependencyProperty.Register("BassPowerlimit_endTime", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0, MyPropertyChanged));
        public double BassPowerlimit_endTime
        {
            // 低频功率限制结束时间
            get { return (double)GetValue(BassPowerlimit_endTimeProperty); }
            set { SetValue(BassPowerlimit_endTimeProperty, value); }
        }



        /// <summary>
        /// Handled like BassGain: truncated to a signed byte, but sent with the Out_high target.
        /// </summary>
        public static readonly DependencyProperty HighGainProperty =
            DependencyProperty.Register("HighGain", typeof(double), typeof(Chanel1To2), new PropertyMetadata(0.0, MyPropertyChanged));
        public double HighGain
        {
            // 高频增益
            get { return (double)GetValue(HighGainProperty); }
            set { SetValue(HighGainProperty, value); }
        }



        /// <summary>
        /// Sent as a float under vol_delay with the Out_high target. The default is 0.0 here, where
        /// the bass default is 1.0.
        /// </summary>
        public static readonly DependencyProperty HighDelayProperty =
            DependencyProperty.Register("HighDelay", typeof(double), typeof(Chanel1To2), new PropertyMetadata(0.0, MyPropertyChanged));
        public double HighDelay
        {
            //高频延时
            get { return (double)GetValue(HighDelayProperty); }
            set { SetValue(HighDelayProperty, value); }
        }



        /// <summary>
        /// Unlike BassMute, this defaults to true. The default is never sent, so the first packet
        /// goes out only when the value is cleared, and then carries mute byte 1.
        /// </summary>
        public static readonly DependencyProperty HighMuteProperty =
            DependencyProperty.Register("HighMute", typeof(bool), typeof(Chanel1To2), new PropertyMetadata(true, BoolPropertyChanged));
        public bool HighMute
        {
            // 高频输出静音
            get { return (bool)GetValue(HighMuteProperty); }
            set { SetValue(HighMuteProperty, value); }
        }



        /// <summary>
        /// Sent as 1 for true and 0 for false under single_Inverted with the Out_high target.
        /// </summary>
        public static readonly DependencyProperty HighPolarityProperty =
            DependencyProperty.Register("HighPolarity", typeof(bool), typeof(Chanel1To2), new PropertyMetadata(false, BoolPropertyChanged));
        public bool HighPolarity
        {
            // 高频极性
            get { return (bool)GetValue(HighPolarityProperty); }
            set { SetValue(HighPolarityProperty, value); }
        }



        /// <summary>
        /// Float threshold sent under peak_Threshold with the Out_high target.
        /// </summary>
        public static readonly DependencyProperty HighClipProperty =
            DependencyProperty.Register("HighClip", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0, MyPropertyChanged));
        public double HighClip
        {
            //高频削波门限
            get { return (double)GetValue(HighClipProperty); }
            set { SetValue(HighClipProperty, value); }
        }



        /// <summary>
        /// Truncated to a short and sent under peak_Hold with the Out_high target.
        /// </summary>
        public static readonly DependencyProperty HighClip_KeepTimeProperty =
            DependencyProperty.Register("HighClip_KeepTime", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0, MyPropertyChanged));
        public double HighClip_KeepTime
        {
            // 高频削波持续时间
            get { return (double)GetValue(HighClip_KeepTimeProperty); }
            set { SetValue(HighClip_KeepTimeProperty, value); }
        }



        /// <summary>
        /// Truncated to a short and sent under peak_limit with the Out_high target.
        /// </summary>
        public static readonly DependencyProperty HighClip_endTimeProperty =
            DependencyProperty.Register("HighClip_endTime", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0, MyPropertyChanged));
        public double HighClip_endTime
        {
            // 高频削波结束时间
            get { return (double)GetValue(HighClip_endTimeProperty); }
            set { SetValue(HighClip_endTimeProperty, value); }
        }



        /// <summary>
        /// Float threshold sent under RMS_limit_Threshold with the Out_high target.
        /// </summary>
        public static readonly DependencyProperty HighPowerlimitProperty =
            DependencyProperty.Register("HighPowerlimit", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0, MyPropertyChanged));
        public double HighPowerlimit
        {
            // 高频功率限制门限
            get { return (double)GetValue(HighPowerlimitProperty); }
            set { SetValue(HighPowerlimitProperty, value); }
        }



        /// <summary>
        /// Truncated to a short. The send is preceded by MainWindow.Sleep(10), where the bass case
        /// uses 20.
        /// </summary>
        public static readonly DependencyProperty HighPowerlimit_StartTimeProperty =
            DependencyProperty.Register("HighPowerlimit_StartTime", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0, MyPropertyChanged));
        public double HighPowerlimit_StartTime
        {
            // 高频功率限制开始时间
            get { return (double)GetValue(HighPowerlimit_StartTimeProperty); }
            set { SetValue(HighPowerlimit_StartTimeProperty, value); }
        }



        /// <summary>
        /// Sent as the low byte of the truncated short under RMS_limit_Release with the Out_high
        /// target.
        /// </summary>
        public static readonly DependencyProperty HighPowerlimit_endTimeProperty =
            DependencyProperty.Register("HighPowerlimit_endTime", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0, MyPropertyChanged));
        public double HighPowerlimit_endTime
        {
            // 高频功率限制结束时间
            get { return (double)GetValue(HighPowerlimit_endTimeProperty); }
            set { SetValue(HighPowerlimit_endTimeProperty, value); }
        }




        /// <summary>
        /// Inverted on the wire: true sends 0 and false sends 1, under Limiter_auto with the
        /// Out_high target.
        /// </summary>
        public static readonly DependencyProperty HighRMS_AutoProperty =
            DependencyProperty.Register("HighRMS_Auto", typeof(bool), typeof(Chanel1To2), new PropertyMetadata(false, BoolPropertyChanged));
        public bool HighRMS_Auto
        {
            // 高频频功率限制自动开关
            get { return (bool)GetValue(HighRMS_AutoProperty); }
            set { SetValue(HighRMS_AutoProperty, value); }
        }



        /// <summary>
        /// Same inverted mapping as HighRMS_Auto, sent to the Out_low target.
        /// </summary>
        public static readonly DependencyProperty BassRMS_AutoProperty =
            DependencyProperty.Register("BassRMS_Auto", typeof(bool), typeof(Chanel1To2), new PropertyMetadata(false, BoolPropertyChanged));
        public bool BassRMS_Auto
        {
            // 低频功率限制自动开关
            get { return (bool)GetValue(BassRMS_AutoProperty); }
            set { SetValue(BassRMS_AutoProperty, value); }
        }



        /// <summary>
        /// Sent as 1 for true and 0 for false under peak_bypass to the bass branch.
        /// </summary>
        public static readonly DependencyProperty Bass_peakPassProperty =
            DependencyProperty.Register("Bass_peakPass", typeof(bool), typeof(Chanel1To2), new PropertyMetadata(false, BoolPropertyChanged));
        public bool Bass_peakPass
        {
            // 低频削波旁通
            get { return (bool)GetValue(Bass_peakPassProperty); }
            set { SetValue(Bass_peakPassProperty, value); }
        }



        /// <summary>
        /// Sent as 1 for true and 0 for false under the Limiter_Bypass code to the bass branch.
        /// </summary>
        public static readonly DependencyProperty Bass_RMSPassProperty =
            DependencyProperty.Register("Bass_RMSPass", typeof(bool), typeof(Chanel1To2), new PropertyMetadata(false, BoolPropertyChanged));
        public bool Bass_RMSPass
        {
            //低频功率限制旁通
            get { return (bool)GetValue(Bass_RMSPassProperty); }
            set { SetValue(Bass_RMSPassProperty, value); }
        }



        /// <summary>
        /// Sent as 1 for true and 0 for false under peak_bypass with the Out_high target.
        /// </summary>
        public static readonly DependencyProperty High_peakPassProperty =
            DependencyProperty.Register("High_peakPass", typeof(bool), typeof(Chanel1To2), new PropertyMetadata(false, BoolPropertyChanged));
        public bool High_peakPass
        {
            // 高频削波旁通
            get { return (bool)GetValue(High_peakPassProperty); }
            set { SetValue(High_peakPassProperty, value); }
        }



        /// <summary>
        /// Sent as 1 for true and 0 for false under Limiter_Bypass with the Out_high target.
        /// </summary>
        public static readonly DependencyProperty High_RMSPassProperty =
            DependencyProperty.Register("High_RMSPass", typeof(bool), typeof(Chanel1To2), new PropertyMetadata(false, BoolPropertyChanged));
        public bool High_RMSPass
        {
            // 高频功率限制旁通
            get { return (bool)GetValue(High_RMSPassProperty); }
            set { SetValue(High_RMSPassProperty, value); }
        }


        /// <summary>
        /// Registered without a change callback, so writes here only update bound controls and
        /// never send anything. CHA1, CHV2, CHA2, Clip1, Clip2 and CHT work the same way.
        /// </summary>
        public static readonly DependencyProperty CHV1Property =
           DependencyProperty.Register("CHV1", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0)
                                        );
        public double CHV1
        {
            get { return (double)GetValue(CHV1Property); }
            set { SetValue(CHV1Property, value); }
        }

        public static readonly DependencyProperty CHA1Property =
            DependencyProperty.Register("CHA1", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0)
                                        );
        public double CHA1
        {
            get { return (double)GetValue(CHA1Property); }
            set { SetValue(CHA1Property, value); }
        }

        public static readonly DependencyProperty CHV2Property =
           DependencyProperty.Register("CHV2", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0)
                                        );
        public double CHV2
        {
            get { return (double)GetValue(CHV2Property); }
            set { SetValue(CHV2Property, value); }
        }

        public static readonly DependencyProperty CHA2Property =
           DependencyProperty.Register("CHA2", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0)
                                        );
        public double CHA2
        {
            get { return (double)GetValue(CHA2Property); }
            set { SetValue(CHA2Property, value); }
        }


        /// <summary>
        /// The default 0 is an int literal because the registered type is int. A double default
        /// such as 0.0 would make Register throw.
        /// </summary>
        public static readonly DependencyProperty Clip1Property =
           DependencyProperty.Register("Clip1", typeof(int), typeof(Chanel1To2), new PropertyMetadata(0)
                                        );
        public int Clip1
        {
           
            get { return (int)GetValue(Clip1Property); }
            set { SetValue(Clip1Property, value); }
        }


        public static readonly DependencyProperty Clip2Property =
           DependencyProperty.Register("Clip2", typeof(int), typeof(Chanel1To2), new PropertyMetadata(0)
                                        );
        public int Clip2
        {
            
            get { return (int)GetValue(Clip2Property); }
            set { SetValue(Clip2Property, value); }
        }

        /// <summary>
        /// Plain field with a default of 20. Nothing in this class reads or sends it.
        /// </summary>
        public double EQ_HP_Fre = 20;

        /// <summary>
        /// The getter uses CHTProperty, which is declared further down. Static fields are
        /// initialised before any instance exists, so that order does not matter at run time.
        /// </summary>
        public double CHT
        {
            get { return (double)GetValue(CHTProperty); }
            set { SetValue(CHTProperty, value); }
        }

        /// <summary>
        /// Plain float fields with no change notification, so bound controls are not told when they
        /// change. Nothing in this class reads them.
        /// </summary>
        public float peak1_max = 70.8f;
        public float peak2_max = 70.8f;
        public float RMS1_max = 50.1f;
        public float RMS2_max = 50.1f;

        public static readonly DependencyProperty CHTProperty =
          DependencyProperty.Register("CHT", typeof(double), typeof(Chanel1To2), new PropertyMetadata(1.0)
                                       );



        /// <summary>
        /// Typed float, so reads and writes must use float. Changes go to SignalSinePropertyChanged
        /// rather than to MyPropertyChanged.
        /// </summary>
        public float Signal_sine_Hz
        {
            get { return (float)GetValue(Signal_sine_HzProperty); }
            set { SetValue(Signal_sine_HzProperty, value); }
        }

        /// <summary>
        /// The (float) cast is required because the registered type is float. An int or double
        /// default would make Register throw.
        /// </summary>
        public static readonly DependencyProperty Signal_sine_HzProperty =
          DependencyProperty.Register("Signal_sine_Hz", typeof(float), typeof(Chanel1To2), new PropertyMetadata((float)20, SignalSinePropertyChanged)
                                       );

        /// <summary>
        /// 当依赖属性值改变时调用的回调方法
        /// </summary>
        static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {

            // Reads the gate from the instance whose property changed, so each instance can be
            // switched off independently.
            if ((bool)obj.GetValue(YNProperty))
            {

                // Every numeric property arrives here as a double and is converted once into the
                // widths the different payloads need. Tracing 5.8: numb is 5.8, numb1 is 5, numb2
                // is 5 and numb3 is 5.
                double numb = double.Parse(e.NewValue.ToString());
                // Truncates toward zero, so -2.9 becomes -2 and 2.9 becomes 2.
                short numb1 = (short)numb;
                // Keeps the low 8 bits in the default unchecked context, so -2 becomes 254 and 260
                // becomes 4.
                byte numb2 = (byte)numb1;
                // Keeps the low 8 bits as a signed value, so -2 stays -2 and 130 becomes -126.
                sbyte numb3 = (sbyte)(numb1);
                // A property whose name matches no case is stored but sends nothing. Renaming a
                // registration string without updating its case label silently stops that
                // property's sends.
                switch (e.Property.Name)
                {

                    case "SignalInput":

                        Struct_test.Source_data Source;
                        Source = new Struct_test.Source_data();

                        // The source goes out as an unsigned byte, so a fractional value such as
                        // 3.6 is sent as 3.
                        Source.Source = numb2;
                        UDP.SendStruct(Struct_test.Gongneng.single_voice, 0, Source);

                        break;

                    case "GainInput":
                        Struct_test.gain_data gain_data;
                        gain_data = new Struct_test.gain_data();
                        // Gain goes out as the signed byte, so negative gains keep their sign
                        // within -128 to 127.
                        gain_data.gain = numb3;
                        UDP.SendStruct(Struct_test.Gongneng.vol_gain, 0, gain_data);

                        break;

                    case "DelayInput":
                        Struct_test.delay_data delay_data;
                        delay_data = new Struct_test.delay_data();
                        // The double is narrowed only to float, so fractional delays survive.
                        delay_data.delay = (float)numb;
                        UDP.SendStruct(Struct_test.Gongneng.vol_delay, 0, delay_data);

                        break;

                    case "VolumeInput":
                        Struct_test.vol_data vol_data;
                        vol_data = new Struct_test.vol_data();
                        // Volume is narrowed only to float, so negative and fractional values such
                        // as -10.5 arrive intact.
                        vol_data.vol = (float)numb;
                        UDP.SendStruct(Struct_test.Gongneng.output_volume, 0, vol_data);
                        break;

                    case "BassGain":
                        Struct_test.gain_data gain_data2;
                        gain_data2 = new Struct_test.gain_data();
                        gain_data2.gain = numb3;
                        // Out_low selects the bass branch. The 输入 flag is passed with every branch
                        // send in this class.
                        UDP.SendStruct(Struct_test.Gongneng.vol_gain, (byte)Struct_test.Output_flag.Out_low, Struct_test.in_out_flag.输入, gain_data2);
                        break;

                    case "BassDelay":
                        Struct_test.delay_data delay_data2;
                        delay_data2 = new Struct_test.delay_data();                        
                        delay_data2.delay = (float)numb;
                        UDP.SendStruct(Struct_test.Gongneng.vol_delay, (byte)Struct_test.Output_flag.Out_low, Struct_test.in_out_flag.输入, delay_data2);

                        break;

                    case "BassClip":

                        Struct_test.peak_Limiter_Threshold peak_Limiter_Threshold;
                        peak_Limiter_Threshold = new Struct_test.peak_Limiter_Threshold();                      
                        // The threshold keeps its fraction as a float, unlike the hold and decay
                        // values.
                        peak_Limiter_Threshold.peak_Limiter_Thresholds = (float)numb;
                        UDP.SendStruct(Struct_test.Gongneng.peak_Threshold, (byte)Struct_test.Output_flag.Out_low, Struct_test.in_out_flag.输入, peak_Limiter_Threshold);


                        break;

                    case "BassClip_KeepTime":
                        Struct_test.peak_Limiter_hold peak_Limiter_hold;
                        peak_Limiter_hold = new Struct_test.peak_Limiter_hold();                        
                        // The hold gets the truncated short, so 1.9 is sent as 1.
                        peak_Limiter_hold.peak_Limiter_holds = numb1;
                        UDP.SendStruct(Struct_test.Gongneng.peak_Hold, (byte)Struct_test.Output_flag.Out_low, Struct_test.in_out_flag.输入, peak_Limiter_hold);

                        break;

                    case "BassClip_endTime":
                        Struct_test.peak_Limiter_Decay peak_Limiter_Decay;
                        peak_Limiter_Decay = new Struct_test.peak_Limiter_Decay();                    
                        peak_Limiter_Decay.peak_Limiter_Decays = numb1;
                        // Decay is sent under the peak_limit code with the truncated short.
                        UDP.SendStruct(Struct_test.Gongneng.peak_limit, (byte)Struct_test.Output_flag.Out_low, Struct_test.in_out_flag.输入, peak_Limiter_Decay);

                        break;

                    case "BassPowerlimit":

                        Struct_test.RMS_Limiter_Threshold RMS_Limiter_Threshold;
                        RMS_Limiter_Threshold = new Struct_test.RMS_Limiter_Threshold();                     
                        RMS_Limiter_Threshold.RMS_Limiter_Thresholds = (float)numb;
                        UDP.SendStruct(Struct_test.Gongneng.RMS_limit_Threshold, (byte)Struct_test.Output_flag.Out_low, Struct_test.in_out_flag.输入, RMS_Limiter_Threshold);

                        break;

                    case "BassPowerlimit_StartTime":

                        Struct_test.RMS_Limiter_Attack RMS_Limiter_Attack;
                        RMS_Limiter_Attack = new Struct_test.RMS_Limiter_Attack();
                        RMS_Limiter_Attack.RMS_Limiter_Attacks = numb1;
                        // The pause runs before the send and inside the property setter, so the
                        // caller waits for it too. The high-side attack case uses 10 instead of
                        // 20.
                        MainWindow.Sleep(20);
                        UDP.SendStruct(Struct_test.Gongneng.RMS_limit_Attack, (byte)Struct_test.Output_flag.Out_low, Struct_test.in_out_flag.输入, RMS_Limiter_Attack);

                        break;

                    case "BassPowerlimit_endTime":
                        Struct_test.RMS_Limiter_Release RMS_Limiter_Release;
                        RMS_Limiter_Release = new Struct_test.RMS_Limiter_Release();                       
                        // Release gets the unsigned byte, so values outside 0 to 255 wrap. For
                        // example, 256 is sent as 0.
                        RMS_Limiter_Release.RMS_Limiter_Releases = numb2;
                        UDP.SendStruct(Struct_test.Gongneng.RMS_limit_Release, (byte)Struct_test.Output_flag.Out_low, Struct_test.in_out_flag.输入, RMS_Limiter_Release);

                        break;

                    case "HighGain":
                        Struct_test.gain_data gain_data3;
                        gain_data3 = new Struct_test.gain_data();                    
                        gain_data3.gain = numb3;
                        // Out_high selects the high branch. Otherwise this matches the BassGain
                        // case.
                        UDP.SendStruct(Struct_test.Gongneng.vol_gain, (byte)Struct_test.Output_flag.Out_high, Struct_test.in_out_flag.输入, gain_data3);

                        break;

                    case "HighDelay":
                        Struct_test.delay_data delay_data3;
                        delay_data3 = new Struct_test.delay_data();
                        delay_data3.delay = (float)numb;
                        UDP.SendStruct(Struct_test.Gongneng.vol_delay, (byte)Struct_test.Output_flag.Out_high, Struct_test.in_out_flag.输入, delay_data3);

                        break;

                    case "HighClip":

                        Struct_test.peak_Limiter_Threshold peak_Limiter_Threshold_01;
                        peak_Limiter_Threshold_01 = new Struct_test.peak_Limiter_Threshold();
                        peak_Limiter_Threshold_01.peak_Limiter_Thresholds = (float)numb;
                        // Float threshold for the high branch, matching the BassClip case.
                        UDP.SendStruct(Struct_test.Gongneng.peak_Threshold, (byte)Struct_test.Output_flag.Out_high, Struct_test.in_out_flag.输入, peak_Limiter_Threshold_01);


                        break;

                    case "HighClip_KeepTime":
                        Struct_test.peak_Limiter_hold peak_Limiter_hold_02;
                        peak_Limiter_hold_02 = new Struct_test.peak_Limiter_hold();                       
                        peak_Limiter_hold_02.peak_Limiter_holds = numb1;
                        // Truncated short hold for the high branch.
                        UDP.SendStruct(Struct_test.Gongneng.peak_Hold, (byte)Struct_test.Output_flag.Out_high, Struct_test.in_out_flag.输入, peak_Limiter_hold_02);

                        break;

                    case "HighClip_endTime":
                        Struct_test.peak_Limiter_Decay peak_Limiter_Decay_02;
                        peak_Limiter_Decay_02 = new Struct_test.peak_Limiter_Decay();                      
                        peak_Limiter_Decay_02.peak_Limiter_Decays = numb1;
                        // Truncated short decay sent under peak_limit for the high branch.
                        UDP.SendStruct(Struct_test.Gongneng.peak_limit, (byte)Struct_test.Output_flag.Out_high, Struct_test.in_out_flag.输入, peak_Limiter_Decay_02);

                        break;

                    case "HighPowerlimit":

                        Struct_test.RMS_Limiter_Threshold RMS_Limiter_Threshold_03;
                        RMS_Limiter_Threshold_03 = new Struct_test.RMS_Limiter_Threshold();
                        RMS_Limiter_Threshold_03.RMS_Limiter_Thresholds = (float)numb;
                        // Float RMS threshold for the high branch.
                        UDP.SendStruct(Struct_test.Gongneng.RMS_limit_Threshold, (byte)Struct_test.Output_flag.Out_high, Struct_test.in_out_flag.输入, RMS_Limiter_Threshold_03);

                        break;

                    case "HighPowerlimit_StartTime":
                        Struct_test.RMS_Limiter_Attack RMS_Limiter_Attack_04;
                        RMS_Limiter_Attack_04 = new Struct_test.RMS_Limiter_Attack();                        
                        RMS_Limiter_Attack_04.RMS_Limiter_Attacks = numb1;
                        // Same pause-then-send order as the bass attack, with 10 instead of 20.
                        MainWindow.Sleep(10);
                        UDP.SendStruct(Struct_test.Gongneng.RMS_limit_Attack, (byte)Struct_test.Output_flag.Out_high, Struct_test.in_out_flag.输入, RMS_Limiter_Attack_04);

                        break;

                    case "HighPowerlimit_endTime":
                        Struct_test.RMS_Limiter_Release RMS_Limiter_Release_04;
                        RMS_Limiter_Release_04 = new Struct_test.RMS_Limiter_Release();                        
                        // Unsigned byte release for the high branch, with the same wrapping as the
                        // bass case.
                        RMS_Limiter_Release_04.RMS_Limiter_Releases = numb2;
                        UDP.SendStruct(Struct_test.Gongneng.RMS_limit_Release, (byte)Struct_test.Output_flag.Out_high, Struct_test.in_out_flag.输入, RMS_Limiter_Release_04);

                        break;
                }


            }
        }

        /// <summary>
        /// 当依赖属性值改变时调用的回调方法
        /// </summary>
        static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
          


            // Gated by YN exactly as in MyPropertyChanged. While YN is false, toggles are stored
            // but never sent.
            if ((bool)obj.GetValue(YNProperty))
            {
                // numb3 encodes true as 1 and false as 0, and the bypass and polarity cases send
                // it directly. The mute and auto cases compute the inverse themselves.
                bool numb = (bool)e.NewValue;

                byte numb3 = 0;
                if (numb == true)
                {
                    numb3 = 1;
                }
                switch (e.Property.Name)
                {

                    case "muteInput":
                        Struct_test.mute_data mute_data;
                        mute_data = new Struct_test.mute_data();                       
                        // Inverted mapping: muteInput true sends 0 and false sends 1, to target 0.
                        mute_data.mute = (byte)((numb == false) ? 1 : 0);
                        UDP.SendStruct(Struct_test.Gongneng.single_voice_mute, 0, mute_data);

                        break;

                    case "BassMute":

                        Struct_test.mute_data mute_data2;
                        mute_data2 = new Struct_test.mute_data();

                        mute_data2.mute = (byte)((numb == false) ? 1 : 0);
                        // Same inverted mute byte, sent with Out_low and the 输入 flag.
                        UDP.SendStruct(Struct_test.Gongneng.single_voice_mute, (byte)Struct_test.Output_flag.Out_low, Struct_test.in_out_flag.输入, mute_data2);

                        break;

                    case "Bass_peakPass":

                        Struct_test.peak_Limiter_Bypass peak_Limiter_Bypass;
                        peak_Limiter_Bypass = new Struct_test.peak_Limiter_Bypass();                      
                        // Sends numb3 unchanged, so bypass on goes out as 1.
                        peak_Limiter_Bypass.peak_Limiter_bypass = numb3;
                        UDP.SendStruct(Struct_test.Gongneng.peak_bypass, (byte)Struct_test.Output_flag.Out_low, Struct_test.in_out_flag.输入, peak_Limiter_Bypass);

                        break;

                    case "Bass_RMSPass":

                        Struct_test.RMS_Limiter_Bypass RMS_Limiter_Bypass;
                        RMS_Limiter_Bypass = new Struct_test.RMS_Limiter_Bypass();                        
                        RMS_Limiter_Bypass.RMS_Limiter_bypass = numb3;
                        // Uses the Limiter_Bypass code, whereas the peak bypass above uses
                        // peak_bypass.
                        UDP.SendStruct(Struct_test.Gongneng.Limiter_Bypass, (byte)Struct_test.Output_flag.Out_low, Struct_test.in_out_flag.输入, RMS_Limiter_Bypass);

                        break;

                    case "BassPolarity":
                        Struct_test.Inverted_data Inverted_data;
                        Inverted_data = new Struct_test.Inverted_data();                    
                        // Polarity on goes out as 1 and off as 0.
                        Inverted_data.Inverted = numb3;
                        UDP.SendStruct(Struct_test.Gongneng.single_Inverted, (byte)Struct_test.Output_flag.Out_low, Struct_test.in_out_flag.输入, Inverted_data);

                        break;

                    case "BassRMS_Auto":

                        Struct_test.RMS_Limiter_Auto RMS_Limiter_Auto;
                        RMS_Limiter_Auto = new Struct_test.RMS_Limiter_Auto();                        
                        // numb3 != 1 holds only when the property is false. So false sends 1 and
                        // true sends 0, the same inversion as the mute cases.
                        RMS_Limiter_Auto.RMS_Limiter_auto = (byte)((numb3 != 1) ? 1 : 0);
                        UDP.SendStruct(Struct_test.Gongneng.Limiter_auto, (byte)Struct_test.Output_flag.Out_low, Struct_test.in_out_flag.输入, RMS_Limiter_Auto);
                        break;


                    case "HighMute":
                        Struct_test.mute_data mute_data3;
                        mute_data3 = new Struct_test.mute_data();                       
                        // Inverted mute byte for the high branch: clearing HighMute sends 1.
                        mute_data3.mute = (byte)((numb == false) ? 1 : 0); ;
                        UDP.SendStruct(Struct_test.Gongneng.single_voice_mute, (byte)Struct_test.Output_flag.Out_high, Struct_test.in_out_flag.输入, mute_data3);

                        break;

                    case "High_peakPass":

                        Struct_test.peak_Limiter_Bypass peak_Limiter_Bypass2;
                        peak_Limiter_Bypass2 = new Struct_test.peak_Limiter_Bypass();                        
                        peak_Limiter_Bypass2.peak_Limiter_bypass = numb3;
                        // Sends numb3 unchanged under peak_bypass with Out_high.
                        UDP.SendStruct(Struct_test.Gongneng.peak_bypass, (byte)Struct_test.Output_flag.Out_high, Struct_test.in_out_flag.输入, peak_Limiter_Bypass2);

                        break;

                    case "High_RMSPass":

                        Struct_test.RMS_Limiter_Bypass RMS_Limiter_Bypass2;
                        RMS_Limiter_Bypass2 = new Struct_test.RMS_Limiter_Bypass();
                        RMS_Limiter_Bypass2.RMS_Limiter_bypass = numb3;
                        // Sends numb3 unchanged under Limiter_Bypass with Out_high.
                        UDP.SendStruct(Struct_test.Gongneng.Limiter_Bypass, (byte)Struct_test.Output_flag.Out_high, Struct_test.in_out_flag.输入, RMS_Limiter_Bypass2);

                        break;

                    case "HighPolarity":
                        Struct_test.Inverted_data Inverted_data2;
                        Inverted_data2 = new Struct_test.Inverted_data();                       
                        Inverted_data2.Inverted = numb3;
                        // Polarity for the high branch, where 1 means true.
                        UDP.SendStruct(Struct_test.Gongneng.single_Inverted, (byte)Struct_test.Output_flag.Out_high, Struct_test.in_out_flag.输入, Inverted_data2);


                        break;


                    case "HighRMS_Auto":

                        Struct_test.RMS_Limiter_Auto RMS_Limiter_Auto2;
                        RMS_Limiter_Auto2 = new Struct_test.RMS_Limiter_Auto();                        
                        // Same inversion as BassRMS_Auto, sent with Out_high.
                        RMS_Limiter_Auto2.RMS_Limiter_auto = (byte)((numb3 != 1) ? 1 : 0);
                        UDP.SendStruct(Struct_test.Gongneng.Limiter_auto, (byte)Struct_test.Output_flag.Out_high, Struct_test.in_out_flag.输入, RMS_Limiter_Auto2);
                        break;

                }


            }
        }

   

 
        /// <summary>
        /// 当依赖属性值改变时调用的回调方法
        /// </summary>
        static void SignalSinePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Acts only when SignalInput is exactly 3, the value MyPropertyChanged sends as the
            // source byte. With any other source, or with 3.2 for example, frequency changes are
            // stored but not sent. YN is not consulted here.
            if ((double)obj.GetValue(SignalInputProperty) == 3)
            {


                Clipboard temp = new Clipboard();

                // Reads the new frequency back from the changed instance, which holds the same
                // value as e.NewValue.
                float temp1 = (float)obj.GetValue(Signal_sine_HzProperty);

                // Counts the characters after the decimal point in the default string form, and
                // more than one digit triggers rounding. For 20.25f, the '.' is at index 2 and the
                // length is 5, so 5 - 2 - 1 = 2 > 1 and the value is rounded. For 20.5f, the count
                // is 1 and the value is sent as is. Under a culture whose separator is not '.', no
                // point is found and nothing is rounded.
                if (temp1.ToString().IndexOf(".") != -1 && temp1.ToString().Length - temp1.ToString().IndexOf(".") - 1 > 1)                     
                {

                    // Math.Round works on the widened double with round-half-to-even, so 20.25
                    // becomes 20.2. The result is then cast back to float.
                    temp1 = (float)Math.Round(temp1, 1);
                    // Writes the rounded value to the global QuanJu.CH1To2s rather than to obj. If
                    // obj is that instance, the assignment re-enters this callback, which sends
                    // the rounded value. Execution then returns here and sends the same value
                    // again below.
                    QuanJu.CH1To2s.Signal_sine_Hz = temp1;

                }

                Struct_test.Source_sine Source_sin;
                Source_sin = new Struct_test.Source_sine();
                Source_sin.freq_data = temp1;
                // Sends the frequency as a float under generate_sine to target 0. A value with at
                // most one decimal digit goes out unrounded.
                UDP.SendStruct(Struct_test.Gongneng.generate_sine, 0, Source_sin);
            }

        }
    }
}
