/*
 * Holds the settings of one channel set as WPF dependency properties with defaults: an input
 * stage, three groups prefixed Bass, Alto and High with gain, delay, mute, polarity, peak-limit
 * and RMS-limit values, and three more values, CHV, CHA and CHT. A change to most of them becomes
 * one command sent through SendStruct on a fresh Clipboard instance. Every double property routes
 * its changes to MyPropertyChanged, and every bool except YN routes to BoolPropertyChanged. Both
 * callbacks first read YN on the changed object and send nothing when it is false. Each one then
 * converts the new value into every payload it knows and uses a switch on the registered property
 * name to pick the function code, the channel byte and the payload, so a Register name and its
 * case must stay spelled alike.
 */
using System.Windows;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// No instance field is declared, so all state lives in the dependency property store.
    /// Instances must be read and set on the thread that owns them, because DependencyObject checks
    /// access in GetValue and SetValue. The change callbacks run synchronously inside SetValue, so
    /// any send finishes before a setter returns.
    /// </summary>
    class Channel1To3:DependencyObject
    {
        /// <summary>
        /// Gate read by both change callbacks. It has no callback of its own, so changing it sends
        /// nothing. While it is false, values can change without any send, and setting it back to
        /// true does not replay those changes.
        /// </summary>
        public static readonly DependencyProperty YNProperty =
           DependencyProperty.Register("YN", typeof(bool), typeof(Channel1To3), new PropertyMetadata(true));
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }
        /*******************输入信号***********************/
        //输入信号衰减
        public static readonly DependencyProperty SignalInputProperty =
            DependencyProperty.Register("SignalInput", typeof(double), typeof(Channel1To3), new PropertyMetadata(2.0D, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Changes reach MyPropertyChanged, but its case there only breaks, so this value is stored
        /// and never sent. Its default of 2.0 raises no callback, as is true for every default
        /// here.
        /// </summary>
        public double SignalInput
        {
            get { return (double)GetValue(SignalInputProperty); }
            set { SetValue(SignalInputProperty, value); }
        }
        /*******************输入数组***********************/
        //输入增益
        public static readonly DependencyProperty GainInputProperty =
            DependencyProperty.Register("GainInput", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0D, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Sent as GAIN with 0 as the third argument. The value is truncated toward zero and then
        /// narrowed to a signed byte, so 1.0 goes out as 1, 3.9 as 3 and -6.5 as -6.
        /// </summary>
        public double GainInput
        {
            get { return (double)GetValue(GainInputProperty); }
            set { SetValue(GainInputProperty, value); }
        }

        //输入静音
        public static readonly DependencyProperty muteInputProperty =
         DependencyProperty.Register("muteInput", typeof(bool), typeof(Channel1To3), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        /// <summary>
        /// Sent as MUTE with 0 as the third argument, carrying 0x01 for true and 0x00 for false.
        /// The name starts with a lowercase letter, and the case in BoolPropertyChanged matches it
        /// exactly as registered.
        /// </summary>
        public bool muteInput
        {
            get { return (bool)GetValue(muteInputProperty); }
            set { SetValue(muteInputProperty, value); }
        }

        //输入延时
        public static readonly DependencyProperty DelayInputProperty =
         DependencyProperty.Register("DelayInput", typeof(double), typeof(Channel1To3), new PropertyMetadata(2.0D, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Sent as DELAY with 0 as the third argument. The payload is tdata cast to float, so a
        /// fraction such as 2.5 survives, unlike on the gain path.
        /// </summary>
        public double DelayInput
        {
            get { return (double)GetValue(DelayInputProperty); }
            set { SetValue(DelayInputProperty, value); }
        }

        //输入音量
        public static readonly DependencyProperty VolumeInputProperty =
         DependencyProperty.Register("VolumeInput", typeof(double), typeof(Channel1To3), new PropertyMetadata(-10.0D, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Sent as VOL with 0 as the third argument, as a float. The default of -10 is only sent if
        /// the property later returns to it from another value.
        /// </summary>
        public double VolumeInput
        {
            get { return (double)GetValue(VolumeInputProperty); }
            set { SetValue(VolumeInputProperty, value); }
        }




        /*******************低音值************************/
        //低音增益
        public static readonly DependencyProperty BassGainProperty =
          DependencyProperty.Register("BassGain", typeof(double), typeof(Channel1To3), new PropertyMetadata(0.0D, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Every sent Bass property passes Basic.Ch1To3Nums.out_L, cast to byte, as the third
        /// argument. The gain conversion is the same as for GainInput, so -6.5 goes out as -6.
        /// </summary>
        public double BassGain
        {
            get { return (double)GetValue(BassGainProperty); }
            set { SetValue(BassGainProperty, value); }
        }

        //低音延时
        public static readonly DependencyProperty BassDelayProperty =
          DependencyProperty.Register("BassDelay", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0D, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Sent as DELAY for out_L, as a float, so 1.25 is kept as 1.25 rather than truncated.
        /// </summary>
        public double BassDelay
        {
            get { return (double)GetValue(BassDelayProperty); }
            set { SetValue(BassDelayProperty, value); }
        }

        //低音静音
        public static readonly DependencyProperty BassMuteProperty =
          DependencyProperty.Register("BassMute", typeof(bool), typeof(Channel1To3), new PropertyMetadata(true, new PropertyChangedCallback(BoolPropertyChanged)));

        /// <summary>
        /// Defaults to true, unlike muteInput. A set to true while the default true still holds is
        /// not a change, so it raises no callback and sends nothing.
        /// </summary>
        public bool BassMute
        {
            get { return (bool)GetValue(BassMuteProperty); }
            set { SetValue(BassMuteProperty, value); }
        }
        //低音低音反向
        public static readonly DependencyProperty BassPolarityProperty =
          DependencyProperty.Register("BassPolarity", typeof(bool), typeof(Channel1To3), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        /// <summary>
        /// Sent as INVERTED for out_L. It uses the same 0x00/0x01 byte that the mute payload
        /// carries.
        /// </summary>
        public bool BassPolarity
        {
            get { return (bool)GetValue(BassPolarityProperty); }
            set { SetValue(BassPolarityProperty, value); }
        }

        /*******************低音音频峰值限制***********************/

        //低音峰值限制阈值
        public static readonly DependencyProperty BassClipProperty =
         DependencyProperty.Register("BassClip", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Sent with the peak limiter threshold code for out_L. The payload is the value as a
        /// float, not truncated.
        /// </summary>
        public double BassClip
        {
            get { return (double)GetValue(BassClipProperty); }
            set { SetValue(BassClipProperty, value); }
        }

        //低音峰值限制持续时间
        public static readonly DependencyProperty BassClip_StartTimeProperty =
         DependencyProperty.Register("BassClip_StartTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// MyPropertyChanged has no case for this name, so changes are stored but not sent. The
        /// same holds for AltoClip_StartTime, HighClip_StartTime, all three Powerlimit_KeepTime
        /// properties, and CHV, CHA and CHT.
        /// </summary>
        public double BassClip_StartTime
        {
            get { return (double)GetValue(BassClip_StartTimeProperty); }
            set { SetValue(BassClip_StartTimeProperty, value); }
        }

        //低音峰值限制衰减时间
        public static readonly DependencyProperty BassClip_KeepTimeProperty =
         DependencyProperty.Register("BassClip_KeepTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the peak limiter hold code as the short truncated toward zero, so 1.8 goes out
        /// as 1 and 0.9 as 0.
        /// </summary>
        public double BassClip_KeepTime
        {
            get { return (double)GetValue(BassClip_KeepTimeProperty); }
            set { SetValue(BassClip_KeepTimeProperty, value); }
        }
        //低音峰值限制恢复时间
        public static readonly DependencyProperty BassClip_endTimeProperty =
        DependencyProperty.Register("BassClip_endTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the peak limiter decay code, also as the truncated short.
        /// </summary>
        public double BassClip_endTime
        {
            get { return (double)GetValue(BassClip_endTimeProperty); }
            set { SetValue(BassClip_endTimeProperty, value); }
        }

        //低音音频功率限制范围
        public static readonly DependencyProperty BassPowerlimitProperty =
            DependencyProperty.Register("BassPowerlimit", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the RMS limiter threshold code as a float.
        /// </summary>
        public double BassPowerlimit
        {
            get { return (double)GetValue(BassPowerlimitProperty); }
            set { SetValue(BassPowerlimitProperty, value); }
        }

        //低音音频功率限制保持时间
        public static readonly DependencyProperty BassPowerlimit_StartTimeProperty =
           DependencyProperty.Register("BassPowerlimit_StartTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the RMS limiter attack code as the truncated short.
        /// </summary>
        public double BassPowerlimit_StartTime
        {
            get { return (double)GetValue(BassPowerlimit_StartTimeProperty); }
            set { SetValue(BassPowerlimit_StartTimeProperty, value); }
        }

        //低音音频功率限制衰减时间
        public static readonly DependencyProperty BassPowerlimit_KeepTimeProperty =
         DependencyProperty.Register("BassPowerlimit_KeepTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// No case in MyPropertyChanged matches this name, so changes are stored only.
        /// </summary>
        public double BassPowerlimit_KeepTime
        {
            get { return (double)GetValue(BassPowerlimit_KeepTimeProperty); }
            set { SetValue(BassPowerlimit_KeepTimeProperty, value); }
        }
        //低音音频功率限制恢复时间
        public static readonly DependencyProperty BassPowerlimit_endTimeProperty =
        DependencyProperty.Register("BassPowerlimit_endTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the RMS limiter release code using the unsigned byte, which keeps only the low
        /// 8 bits of the truncated short. For example, 300.0 becomes short 300 (0x12C) and goes out
        /// as 44, and -1.0 goes out as 255.
        /// </summary>
        public double BassPowerlimit_endTime
        {
            get { return (double)GetValue(BassPowerlimit_endTimeProperty); }
            set { SetValue(BassPowerlimit_endTimeProperty, value); }
        }

        /*******************中音值************************/
        //中音增益
        public static readonly DependencyProperty AltoGainProperty =
          DependencyProperty.Register("AltoGain", typeof(double), typeof(Channel1To3), new PropertyMetadata(0.0D, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Every sent Alto property passes the literal 2 as the third argument, not a
        /// Basic.Ch1To3Nums member. Otherwise the conversions and function codes match the Bass
        /// ones.
        /// </summary>
        public double AltoGain
        {
            get { return (double)GetValue(AltoGainProperty); }
            set { SetValue(AltoGainProperty, value); }
        }

        //中音延时
        public static readonly DependencyProperty AltoDelayProperty =
          DependencyProperty.Register("AltoDelay", typeof(double), typeof(Channel1To3), new PropertyMetadata(100.0D, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// The default of 100 differs from BassDelay's 1 and HighDelay's 0. Like any default, it
        /// goes out only if the value returns to it from another value.
        /// </summary>
        public double AltoDelay
        {
            get { return (double)GetValue(AltoDelayProperty); }
            set { SetValue(AltoDelayProperty, value); }
        }

        //中音静音
        public static readonly DependencyProperty AltoMuteProperty =
          DependencyProperty.Register("AltoMute", typeof(bool), typeof(Channel1To3), new PropertyMetadata(true, new PropertyChangedCallback(BoolPropertyChanged)));

        /// <summary>
        /// Sent as MUTE with channel byte 2. It defaults to true, like BassMute and HighMute.
        /// </summary>
        public bool AltoMute
        {
            get { return (bool)GetValue(AltoMuteProperty); }
            set { SetValue(AltoMuteProperty, value); }
        }
        //中音低音反向
        public static readonly DependencyProperty AltoPolarityProperty =
          DependencyProperty.Register("AltoPolarity", typeof(bool), typeof(Channel1To3), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        /// <summary>
        /// Sent as INVERTED with channel byte 2, carrying the shared 0/1 byte.
        /// </summary>
        public bool AltoPolarity
        {
            get { return (bool)GetValue(AltoPolarityProperty); }
            set { SetValue(AltoPolarityProperty, value); }
        }

        /****************中音音频峰值限制*****************/

        //中音峰值限制阈值
        public static readonly DependencyProperty AltoClipProperty =
         DependencyProperty.Register("AltoClip", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Sent with the peak limiter threshold code and channel byte 2, as a float.
        /// </summary>
        public double AltoClip
        {
            get { return (double)GetValue(AltoClipProperty); }
            set { SetValue(AltoClipProperty, value); }
        }





        //中音峰值限制持续时间
        public static readonly DependencyProperty AltoClip_StartTimeProperty =
         DependencyProperty.Register("AltoClip_StartTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Matched by no case in MyPropertyChanged, so changes are stored but not sent.
        /// </summary>
        public double AltoClip_StartTime
        {
            get { return (double)GetValue(AltoClip_StartTimeProperty); }
            set { SetValue(AltoClip_StartTimeProperty, value); }
        }

        //中音峰值限制衰减时间
        public static readonly DependencyProperty AltoClip_KeepTimeProperty =
         DependencyProperty.Register("AltoClip_KeepTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the peak limiter hold code and channel byte 2, as the truncated short.
        /// </summary>
        public double AltoClip_KeepTime
        {
            get { return (double)GetValue(AltoClip_KeepTimeProperty); }
            set { SetValue(AltoClip_KeepTimeProperty, value); }
        }
        //中音峰值限制恢复时间
        public static readonly DependencyProperty AltoClip_endTimeProperty =
        DependencyProperty.Register("AltoClip_endTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the peak limiter decay code and channel byte 2, as the truncated short.
        /// </summary>
        public double AltoClip_endTime
        {
            get { return (double)GetValue(AltoClip_endTimeProperty); }
            set { SetValue(AltoClip_endTimeProperty, value); }
        }

        //中音音频功率限制范围
        public static readonly DependencyProperty AltoPowerlimitProperty =
            DependencyProperty.Register("AltoPowerlimit", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the RMS limiter threshold code and channel byte 2, as a float.
        /// </summary>
        public double AltoPowerlimit
        {
            get { return (double)GetValue(AltoPowerlimitProperty); }
            set { SetValue(AltoPowerlimitProperty, value); }
        }

        //中音音频功率限制保持时间
        public static readonly DependencyProperty AltoPowerlimit_StartTimeProperty =
           DependencyProperty.Register("AltoPowerlimit_StartTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the RMS limiter attack code and channel byte 2, as the truncated short.
        /// </summary>
        public double AltoPowerlimit_StartTime
        {
            get { return (double)GetValue(AltoPowerlimit_StartTimeProperty); }
            set { SetValue(AltoPowerlimit_StartTimeProperty, value); }
        }

        //中音音频功率限制衰减时间
        public static readonly DependencyProperty AltoPowerlimit_KeepTimeProperty =
         DependencyProperty.Register("AltoPowerlimit_KeepTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Matched by no case in MyPropertyChanged, so changes are stored only.
        /// </summary>
        public double AltoPowerlimit_KeepTime
        {
            get { return (double)GetValue(AltoPowerlimit_KeepTimeProperty); }
            set { SetValue(AltoPowerlimit_KeepTimeProperty, value); }
        }
        //中音音频功率限制恢复时间
        public static readonly DependencyProperty AltoPowerlimit_endTimeProperty =
        DependencyProperty.Register("AltoPowerlimit_endTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the RMS limiter release code and channel byte 2, as the low 8 bits of the
        /// truncated short, so 256.0 goes out as 0.
        /// </summary>
        public double AltoPowerlimit_endTime
        {
            get { return (double)GetValue(AltoPowerlimit_endTimeProperty); }
            set { SetValue(AltoPowerlimit_endTimeProperty, value); }
        }

        /*******************高音值************************/
        //高音增益
        public static readonly DependencyProperty HighGainProperty =
          DependencyProperty.Register("HighGain", typeof(double), typeof(Channel1To3), new PropertyMetadata(0.0D, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Every sent High property passes Basic.Ch1To3Nums.out_H, cast to byte, as the third
        /// argument. Gain is narrowed to a signed byte, so 200.0 goes out as -56.
        /// </summary>
        public double HighGain
        {
            get { return (double)GetValue(HighGainProperty); }
            set { SetValue(HighGainProperty, value); }
        }

        //高音延时
        public static readonly DependencyProperty HighDelayProperty =
          DependencyProperty.Register("HighDelay", typeof(double), typeof(Channel1To3), new PropertyMetadata(0.0D, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Sent as DELAY for out_H, as a float. The default is 0 here.
        /// </summary>
        public double HighDelay
        {
            get { return (double)GetValue(HighDelayProperty); }
            set { SetValue(HighDelayProperty, value); }
        }

        //高音静音
        public static readonly DependencyProperty HighMuteProperty =
          DependencyProperty.Register("HighMute", typeof(bool), typeof(Channel1To3), new PropertyMetadata(true, new PropertyChangedCallback(BoolPropertyChanged)));

        /// <summary>
        /// Sent as MUTE for out_H with 0x01 for true and 0x00 for false. The default is true.
        /// </summary>
        public bool HighMute
        {
            get { return (bool)GetValue(HighMuteProperty); }
            set { SetValue(HighMuteProperty, value); }
        }
        //高音低音反向
        public static readonly DependencyProperty HighPolarityProperty =
          DependencyProperty.Register("HighPolarity", typeof(bool), typeof(Channel1To3), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        /// <summary>
        /// Sent as INVERTED for out_H, carrying the same byte as the mute payload.
        /// </summary>
        public bool HighPolarity
        {
            get { return (bool)GetValue(HighPolarityProperty); }
            set { SetValue(HighPolarityProperty, value); }
        }

        /********************高音音频峰值限制***************/
        //节目峰值限制阈值
        public static readonly DependencyProperty HighClipProperty =
         DependencyProperty.Register("HighClip", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Sent with the peak limiter threshold code for out_H, as a float, like the other High
        /// properties.
        /// </summary>
        public double HighClip
        {
            get { return (double)GetValue(HighClipProperty); }
            set { SetValue(HighClipProperty, value); }
        }




        //节目峰值限制持续时间
        public static readonly DependencyProperty HighClip_StartTimeProperty =
         DependencyProperty.Register("HighClip_StartTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Matched by no case in MyPropertyChanged, so changes are stored only.
        /// </summary>
        public double HighClip_StartTime
        {
            get { return (double)GetValue(HighClip_StartTimeProperty); }
            set { SetValue(HighClip_StartTimeProperty, value); }
        }

        //节目峰值限制衰减时间
        public static readonly DependencyProperty HighClip_KeepTimeProperty =
         DependencyProperty.Register("HighClip_KeepTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the peak limiter hold code for out_H, as the truncated short.
        /// </summary>
        public double HighClip_KeepTime
        {
            get { return (double)GetValue(HighClip_KeepTimeProperty); }
            set { SetValue(HighClip_KeepTimeProperty, value); }
        }
        //节目峰值限制恢复时间
        public static readonly DependencyProperty HighClip_endTimeProperty =
        DependencyProperty.Register("HighClip_endTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the peak limiter decay code for out_H, as the truncated short.
        /// </summary>
        public double HighClip_endTime
        {
            get { return (double)GetValue(HighClip_endTimeProperty); }
            set { SetValue(HighClip_endTimeProperty, value); }
        }

        //高音音频功率限制范围
        public static readonly DependencyProperty HighPowerlimitProperty =
            DependencyProperty.Register("HighPowerlimit", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the RMS limiter threshold code for out_H, as a float.
        /// </summary>
        public double HighPowerlimit
        {
            get { return (double)GetValue(HighPowerlimitProperty); }
            set { SetValue(HighPowerlimitProperty, value); }
        }

        //高音音频功率限制保持时间
        public static readonly DependencyProperty HighPowerlimit_StartTimeProperty =
           DependencyProperty.Register("HighPowerlimit_StartTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the RMS limiter attack code for out_H, as the truncated short.
        /// </summary>
        public double HighPowerlimit_StartTime
        {
            get { return (double)GetValue(HighPowerlimit_StartTimeProperty); }
            set { SetValue(HighPowerlimit_StartTimeProperty, value); }
        }

        //高音音频功率限制衰减时间
        public static readonly DependencyProperty HighPowerlimit_KeepTimeProperty =
         DependencyProperty.Register("HighPowerlimit_KeepTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Matched by no case in MyPropertyChanged, so changes are stored only.
        /// </summary>
        public double HighPowerlimit_KeepTime
        {
            get { return (double)GetValue(HighPowerlimit_KeepTimeProperty); }
            set { SetValue(HighPowerlimit_KeepTimeProperty, value); }
        }
        //高音音频功率限制恢复时间
        public static readonly DependencyProperty HighPowerlimit_endTimeProperty =
        DependencyProperty.Register("HighPowerlimit_endTime", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent with the RMS limiter release code for out_H, as the low 8 bits of the truncated
        /// short.
        /// </summary>
        public double HighPowerlimit_endTime
        {
            get { return (double)GetValue(HighPowerlimit_endTimeProperty); }
            set { SetValue(HighPowerlimit_endTimeProperty, value); }
        }

        /******************监听**************************/

        /// <summary>
        /// 纵向带宽限制
        /// </summary>
        public static readonly DependencyProperty CHVProperty =
         DependencyProperty.Register("CHV", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Registered with MyPropertyChanged, but the switch there has no case for this name, so
        /// its changes never reach SendStruct.
        /// </summary>
        public double CHV
        {
            get { return (double)GetValue(CHVProperty); }
            set { SetValue(CHVProperty, value); }
        }

        /// <summary>
        /// 增加*
        /// </summary>
        public static readonly DependencyProperty CHAProperty =
         DependencyProperty.Register("CHA", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Like CHV, it has no case in MyPropertyChanged, so changes are stored only.
        /// </summary>
        public double CHA
        {
            get { return (double)GetValue(CHAProperty); }
            set { SetValue(CHAProperty, value); }
        }

        /// <summary>
        /// 最大音量
        /// </summary>
        public static readonly DependencyProperty CHTProperty =
         DependencyProperty.Register("CHT", typeof(double), typeof(Channel1To3), new PropertyMetadata(1.0, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Like CHV and CHA, it has no case in MyPropertyChanged, so changes are stored only.
        /// </summary>
        public double CHT
        {
            get { return (double)GetValue(CHTProperty); }
            set { SetValue(CHTProperty, value); }
        }
        /*********************输入数组值改变后事件*************************/
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Shared callback for every double property. Here obj is the instance whose value
            // changed, so YN is read per instance. When YN is true, the method builds every
            // payload from the one new value and sends at most one of them.
            if ((bool)obj.GetValue(Channel1To3.YNProperty) == true)
            {
                // A new sender object is made for each change, and nothing is kept between calls.
                Clipboard TX = new Clipboard();
                // NewValue holds the boxed double. It is turned into text and parsed back, both
                // using the current culture.
                double tdata = double.Parse(e.NewValue.ToString());
                // Casting to short drops the fraction toward zero, so -10.7 becomes -10 and 2.9
                // becomes 2. The integer payloads below derive from sdata, and the float payloads
                // from tdata.
                short sdata = (short)tdata;
                // The unsigned byte keeps the low 8 bits of sdata, so -10 becomes 246. Only the
                // RMS release payload uses it.
                byte tbyte = (byte)sdata;
                // The signed byte keeps the same 8 bits read as signed, so -10 stays -10 and 200
                // becomes -56. Only the gain payload uses it.
                sbyte tsbyte = (sbyte)sdata;
                // Every payload is filled from the same value even though only one is sent. A new
                // double property therefore needs only a case below, unless it needs a new payload
                // type.
                Struct_test.gain_data gain_data = new Struct_test.gain_data();
                gain_data.gain = tsbyte;
                Struct_test.delay_data delay_data = new Struct_test.delay_data();
                // Casting to float rounds to the nearest single-precision value, so 0.1 is carried
                // as about 0.1000000015.
                delay_data.delay = (float)tdata;
                Struct_test.vol_data vol_data = new Struct_test.vol_data();
                vol_data.vol = (float)tdata;
                Struct_test.peak_Limiter_Threshold Peak_Limiter_Threshold = new Struct_test.peak_Limiter_Threshold();
                Peak_Limiter_Threshold.peak_Limiter_Thresholds = (float)tdata;
                Struct_test.peak_Limiter_hold Peak_Limiter_hold = new Struct_test.peak_Limiter_hold();
                // Hold, decay and attack payloads all share the truncated short.
                Peak_Limiter_hold.peak_Limiter_holds = sdata;
                Struct_test.peak_Limiter_Decay Peak_Limiter_Decay = new Struct_test.peak_Limiter_Decay();
                Peak_Limiter_Decay.peak_Limiter_Decays = sdata;
                Struct_test.RMS_Limiter_Threshold RMS_Limiter_Threshold = new Struct_test.RMS_Limiter_Threshold();
                RMS_Limiter_Threshold.RMS_Limiter_Thresholds = (float)tdata;
                Struct_test.RMS_Limiter_Attack RMS_Limiter_Attack = new Struct_test.RMS_Limiter_Attack();
                RMS_Limiter_Attack.RMS_Limiter_Attacks = sdata;
                Struct_test.RMS_Limiter_Release RMS_Limiter_Release = new Struct_test.RMS_Limiter_Release();
                RMS_Limiter_Release.RMS_Limiter_Releases = tbyte;
                // Matching uses the name given to Register, so each case must spell it exactly,
                // including letter case. A name with no case leaves the switch without sending
                // anything.
                switch (e.Property.Name)
                {
                    // SignalInput is matched only so that nothing is sent for it.
                    case "SignalInput":
                        break;
                    case "GainInput":
                        // For the input-stage properties the third argument is 0. Every call in
                        // this method passes 0 as the fourth argument.
                        TX.SendStruct(Struct_test.Gongneng.GAIN, Struct_test.Responsed.NOT_Response, 0, 0, gain_data);
                        break;
                    case "DelayInput":
                        TX.SendStruct(Struct_test.Gongneng.DELAY, Struct_test.Responsed.NOT_Response, 0, 0, delay_data);
                        break;
                    case "VolumeInput":
                        TX.SendStruct(Struct_test.Gongneng.VOL, Struct_test.Responsed.NOT_Response, 0, 0, vol_data);
                        break;
                    case "BassGain":
                        // Each Bass case passes the out_L member cast to byte in the third
                        // position.
                        TX.SendStruct(Struct_test.Gongneng.GAIN, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_L, 0, gain_data);
                        break;
                    case "BassDelay":
                        TX.SendStruct(Struct_test.Gongneng.DELAY, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_L, 0, delay_data);
                        break;
                    case "BassClip":
                        TX.SendStruct(Struct_test.Gongneng.peak_Limiter_Threshold_code, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_L, 0, Peak_Limiter_Threshold);
                        break;
                    case "BassClip_KeepTime":
                        TX.SendStruct(Struct_test.Gongneng.peak_Limiter_hold_code, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_L, 0, Peak_Limiter_hold);
                        break;
                    case "BassClip_endTime":
                        TX.SendStruct(Struct_test.Gongneng.peak_Limiter_Decay_code, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_L, 0, Peak_Limiter_Decay);
                        break;
                    case "BassPowerlimit":
                        TX.SendStruct(Struct_test.Gongneng.RMS_Limiter_Threshold_code, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_L, 0, RMS_Limiter_Threshold);
                        break;
                    case "BassPowerlimit_StartTime":
                        TX.SendStruct(Struct_test.Gongneng.RMS_Limiter_Attack_code, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_L, 0, RMS_Limiter_Attack);
                        break;
                    case "BassPowerlimit_endTime":
                        TX.SendStruct(Struct_test.Gongneng.RMS_Limiter_Release_code, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_L, 0, RMS_Limiter_Release);
                        break;
                    case "AltoGain":
                        // Each Alto case passes the literal 2 in the third position.
                        TX.SendStruct(Struct_test.Gongneng.GAIN, Struct_test.Responsed.NOT_Response, 2, 0, gain_data);
                        break;
                    case "AltoDelay":
                        TX.SendStruct(Struct_test.Gongneng.DELAY, Struct_test.Responsed.NOT_Response, 2, 0, delay_data);
                        break;
                    case "AltoClip":
                        TX.SendStruct(Struct_test.Gongneng.peak_Limiter_Threshold_code, Struct_test.Responsed.NOT_Response, 2, 0, Peak_Limiter_Threshold);
                        break;
                    case "AltoClip_KeepTime":
                        TX.SendStruct(Struct_test.Gongneng.peak_Limiter_hold_code, Struct_test.Responsed.NOT_Response, 2, 0, Peak_Limiter_hold);
                        break;
                    case "AltoClip_endTime":
                        TX.SendStruct(Struct_test.Gongneng.peak_Limiter_Decay_code, Struct_test.Responsed.NOT_Response, 2, 0, Peak_Limiter_Decay);
                        break;
                    case "AltoPowerlimit":
                        TX.SendStruct(Struct_test.Gongneng.RMS_Limiter_Threshold_code, Struct_test.Responsed.NOT_Response, 2, 0, RMS_Limiter_Threshold);
                        break;
                    case "AltoPowerlimit_StartTime":
                        TX.SendStruct(Struct_test.Gongneng.RMS_Limiter_Attack_code, Struct_test.Responsed.NOT_Response, 2, 0, RMS_Limiter_Attack);
                        break;
                    case "AltoPowerlimit_endTime":
                        TX.SendStruct(Struct_test.Gongneng.RMS_Limiter_Release_code, Struct_test.Responsed.NOT_Response, 2, 0, RMS_Limiter_Release);
                        break;
                    case "HighGain":
                        // Each High case passes the out_H member cast to byte in the third
                        // position.
                        TX.SendStruct(Struct_test.Gongneng.GAIN, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_H, 0, gain_data);
                        break;
                    case "HighDelay":
                        TX.SendStruct(Struct_test.Gongneng.DELAY, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_H, 0, delay_data);
                        break;
                    case "HighClip":
                        TX.SendStruct(Struct_test.Gongneng.peak_Limiter_Threshold_code, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_H, 0, Peak_Limiter_Threshold);
                        break;
                    case "HighClip_KeepTime":
                        TX.SendStruct(Struct_test.Gongneng.peak_Limiter_hold_code, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_H, 0, Peak_Limiter_hold);
                        break;
                    case "HighClip_endTime":
                        TX.SendStruct(Struct_test.Gongneng.peak_Limiter_Decay_code, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_H, 0, Peak_Limiter_Decay);
                        break;
                    case "HighPowerlimit":
                        TX.SendStruct(Struct_test.Gongneng.RMS_Limiter_Threshold_code, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_H, 0, RMS_Limiter_Threshold);
                        break;
                    case "HighPowerlimit_StartTime":
                        TX.SendStruct(Struct_test.Gongneng.RMS_Limiter_Attack_code, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_H, 0, RMS_Limiter_Attack);
                        break;
                    case "HighPowerlimit_endTime":
                        TX.SendStruct(Struct_test.Gongneng.RMS_Limiter_Release_code, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_H, 0, RMS_Limiter_Release);
                        break;
                }
            }
        }
        /// <summary>
        /// Shared callback for every bool property except YN. Like MyPropertyChanged, it does
        /// nothing unless YN on the changed instance is true. It builds both payloads from one byte
        /// before choosing one of them by property name.
        /// </summary>
        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)obj.GetValue(Channel1To3.YNProperty) == true)
            {
                Clipboard TX = new Clipboard();
                // The unboxing cast matches, since every property using this callback is
                // registered as bool.
                bool tBOOL = (bool)e.NewValue;
                // true maps to 0x01 and false to 0x00, and the same byte feeds both the mute and
                // the inverted payloads.
                byte t = 0x00;
                if (tBOOL == true)
                {
                    t = 0x01;
                }
                Struct_test.mute_data mute_data = new Struct_test.mute_data();
                mute_data.mute = t;
                Struct_test.Inverted_data Inverted_data = new Struct_test.Inverted_data();
                Inverted_data.Inverted = t;
                // Each group sends MUTE and INVERTED with the same third argument as its double
                // properties: 0 for muteInput, out_L for Bass, 2 for Alto and out_H for High.
                switch (e.Property.Name)
                {
                    case "muteInput":
                        TX.SendStruct(Struct_test.Gongneng.MUTE, Struct_test.Responsed.NOT_Response, 0, 0, mute_data);
                        break;
                    case "BassMute":
                        TX.SendStruct(Struct_test.Gongneng.MUTE, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_L, 0, mute_data);
                        break;
                    case "BassPolarity":
                        TX.SendStruct(Struct_test.Gongneng.INVERTED, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_L, 0, Inverted_data);
                        break;
                    case "AltoMute":
                        TX.SendStruct(Struct_test.Gongneng.MUTE, Struct_test.Responsed.NOT_Response, 2, 0, mute_data);
                        break;
                    case "AltoPolarity":
                        TX.SendStruct(Struct_test.Gongneng.INVERTED, Struct_test.Responsed.NOT_Response, 2, 0, Inverted_data);
                        break;
                    case "HighMute":
                        TX.SendStruct(Struct_test.Gongneng.MUTE, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_H, 0, mute_data);
                        break;
                    case "HighPolarity":
                        TX.SendStruct(Struct_test.Gongneng.INVERTED, Struct_test.Responsed.NOT_Response, (byte)Basic.Ch1To3Nums.out_H, 0, Inverted_data);
                        break;
                    // Any other bool name, such as one registered later without a matching case,
                    // sends nothing.
                    default:
                        break;
                }
            }
        }
    }
}
