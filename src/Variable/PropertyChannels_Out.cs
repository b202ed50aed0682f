/*
 * Holds the settings of one output channel as WPF dependency properties and sends each locally set
 * change to the device over UDP. The constructor stores the zero-based channel index in TDNums. It
 * then creates the two limiter frequency objects and the DEQ data, binding their YN one way to
 * this object's YN so all three share one send switch. Three static change callbacks, split by
 * value type, read YN and TDNums from the changed object and choose a command and payload by
 * property name. When YN is off or the property is data bound, the double callback sends nothing
 * and keeps the RMS and peak limiter thresholds consistent with each other instead.
 */
using System;
using System.Windows;
using System.Windows.Data;
using 上位机控制程序1.Udp;
using static 上位机控制程序1.Struct_test;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Properties registered with a change callback send while YN is true. Those registered without
    /// one (YN, TDNums, FilterType, BridgeType, CHV, CHA, CHT, Clip, LimitdB and the four Allot
    /// values) only store a value in this class.
    /// </summary>
    public class Channels_out : DependencyObject
    {
        /// <summary>
        /// Send switch, true by default, so a newly built channel sends each change at once.
        /// Clearing it makes every callback skip the UDP send, and the one-way bindings made in the
        /// constructor carry the same value to RMS_FreSet, Peak_FreSet and DEQData.
        /// </summary>
        public static readonly DependencyProperty YNProperty = DependencyProperty.Register("YN", typeof(bool), typeof(Channels_out), new PropertyMetadata(true));
        /// <summary>
        /// Zero-based channel index used as the channel byte of every packet. It has no callback,
        /// so changing it sends nothing, but later sends go to the new index.
        /// </summary>
        public static readonly DependencyProperty TDNumsProperty = DependencyProperty.Register("TDNums", typeof(int), typeof(Channels_out), new PropertyMetadata(0));
        /// <summary>
        /// Sent as a float with link number 0, so it is never grouped with other channels.
        /// </summary>
        public static readonly DependencyProperty VolumeOutProperty = DependencyProperty.Register("VolumeOut", typeof(double), typeof(Channels_out),
           new PropertyMetadata((-10.0), new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent truncated to a signed byte, so a fractional gain such as 2.8 reaches the device as
        /// 2.
        /// </summary>
        public static readonly DependencyProperty GainOutProperty = DependencyProperty.Register("GainOut", typeof(double), typeof(Channels_out),
            new PropertyMetadata((1.0), new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Inverted on the wire: true (muted) is sent as 0 and false as 1.
        /// </summary>
        public static readonly DependencyProperty muteOutProperty = DependencyProperty.Register("muteOut", typeof(bool), typeof(Channels_out),
            new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        /// <summary>
        /// Sent to the channel pair index / 2 rather than to this channel's own index, without a
        /// link number.
        /// </summary>
        public static readonly DependencyProperty bridgeOutProperty = DependencyProperty.Register("bridgeOut", typeof(bool), typeof(Channels_out), 
            new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public static readonly DependencyProperty DelayOutProperty = DependencyProperty.Register("DelayOut", typeof(double), typeof(Channels_out), 
            new PropertyMetadata((2.0), new PropertyChangedCallback(MyPropertyChanged)));
        
        /// <summary>
        /// Sent as 1 for true and 0 for false, with the link number of the invert group.
        /// </summary>
        public static readonly DependencyProperty PolarityProperty = DependencyProperty.Register("Polarity", typeof(bool), typeof(Channels_out), 
            new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        /// <summary>
        /// The only byte property, so its changes go through BytePropertyChanged rather than the
        /// bool handler.
        /// </summary>
        public static readonly DependencyProperty CPCRProperty = DependencyProperty.Register("CPCR", typeof(byte), typeof(Channels_out), 
            new PropertyMetadata((byte)0, new PropertyChangedCallback(BytePropertyChanged)));
        
        public static readonly DependencyProperty Peak_BypassProperty = DependencyProperty.Register("Peak_Bypass", typeof(bool), typeof(Channels_out),
            new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        /// <summary>
        /// Peak threshold. When changed while bound or with YN off, it may pull RMS_Value down to
        /// about its value divided by 1.414.
        /// </summary>
        public static readonly DependencyProperty Peak_ValueProperty = DependencyProperty.Register("Peak_Value", typeof(double), typeof(Channels_out),
             new PropertyMetadata((1.0), new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent as the hold time, truncated to a short.
        /// </summary>
        public static readonly DependencyProperty Peak_KeepTimeProperty = DependencyProperty.Register("Peak_KeepTime", typeof(double), typeof(Channels_out),
             new PropertyMetadata((1.0), new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent as the decay time, truncated to a short.
        /// </summary>
        public static readonly DependencyProperty Peak_endTimeProperty = DependencyProperty.Register("Peak_endTime", typeof(double), typeof(Channels_out),
             new PropertyMetadata((1.0), new PropertyChangedCallback(MyPropertyChanged)));

        
        /// <summary>
        /// Default 0.7 doubles as a marker: when RMS_Value changes to exactly 0.7 in the
        /// non-sending branch, no peak adjustment happens.
        /// </summary>
        public static readonly DependencyProperty RMS_ValueProperty = DependencyProperty.Register("RMS_Value", typeof(double), typeof(Channels_out),
            new PropertyMetadata((0.7), new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Sent as the RMS attack time, truncated to a short.
        /// </summary>
        public static readonly DependencyProperty RMS_StartTimeProperty = DependencyProperty.Register("RMS_StartTime", typeof(double), typeof(Channels_out),
            new PropertyMetadata((1.0), new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Default true; sent inverted, so automatic mode goes out as 0.
        /// </summary>
        public static readonly DependencyProperty RMS_AutoProperty = DependencyProperty.Register("RMS_Auto", typeof(bool), typeof(Channels_out),
            new PropertyMetadata(true, new PropertyChangedCallback(BoolPropertyChanged)));
        /// <summary>
        /// Sent as the RMS release, truncated first to a short and then to a byte.
        /// </summary>
        public static readonly DependencyProperty RMS_endTimeProperty = DependencyProperty.Register("RMS_endTime", typeof(double), typeof(Channels_out),
         new PropertyMetadata((1.0), new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty RMS_BypassProperty = DependencyProperty.Register("RMS_Bypass", typeof(bool), typeof(Channels_out),
           new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        
        public static readonly DependencyProperty NoiseSwitchProperty = DependencyProperty.Register("NoiseSwitch", typeof(bool), typeof(Channels_out),
            new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        /// <summary>
        /// Sent as a bare float rather than wrapped in a struct, with link number 0.
        /// </summary>
        public static readonly DependencyProperty LoadDataProperty = DependencyProperty.Register("LoadData", typeof(double), typeof(Channels_out),
           new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// No callback, so a new filter type is only stored; only FilterHZ changes are sent.
        /// </summary>
        public static readonly DependencyProperty FilterTypeProperty = DependencyProperty.Register("FilterType", typeof(int), typeof(Channels_out),
           new PropertyMetadata(0));
        public static readonly DependencyProperty FilterHZProperty = DependencyProperty.Register("FilterHZ", typeof(double), typeof(Channels_out),
           new PropertyMetadata((20.0), new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty BridgeTypeProperty = DependencyProperty.Register("BridgeType", typeof(int), typeof(Channels_out),
           new PropertyMetadata(1));
        public static readonly DependencyProperty CHVProperty = DependencyProperty.Register("CHV", typeof(double), typeof(Channels_out),
           new PropertyMetadata(0.01));
        public static readonly DependencyProperty CHAProperty = DependencyProperty.Register("CHA", typeof(double), typeof(Channels_out),
           new PropertyMetadata(1.0));
        public static readonly DependencyProperty CHTProperty = DependencyProperty.Register("CHT", typeof(double), typeof(Channels_out),
           new PropertyMetadata(1.0));

        /// <summary>
        /// Created by InitDEQData in the constructor with the same channel index; its YN follows
        /// this object's YN through a one-way binding.
        /// </summary>
        public DEQ_Out DEQData;

        /// <summary>
        /// TYPE 0 and TYPE 1 set in Init_limiter_fre tell the RMS and peak frequency objects apart;
        /// both share this channel's index and YN.
        /// </summary>
        public Limiter_Fre RMS_FreSet = new Limiter_Fre();
        public Limiter_Fre Peak_FreSet = new Limiter_Fre();

        public static readonly DependencyProperty ClipProperty = DependencyProperty.Register("Clip", typeof(int), typeof(Channels_out),
           new PropertyMetadata(0));
        public static readonly DependencyProperty LimitdBProperty = DependencyProperty.Register("LimitdB", typeof(double), typeof(Channels_out),
           new PropertyMetadata(0.0));

        public static readonly DependencyProperty AllotVoltageProperty = DependencyProperty.Register("AllotVoltage", typeof(double), typeof(Channels_out),
           new PropertyMetadata(60.0));
        public static readonly DependencyProperty AllotLoadProperty = DependencyProperty.Register("AllotLoad", typeof(double), typeof(Channels_out),
           new PropertyMetadata(8.0));
        public static readonly DependencyProperty AllotAutoProperty = DependencyProperty.Register("AllotAuto", typeof(int), typeof(Channels_out),
          new PropertyMetadata(0));

        public static readonly DependencyProperty AllotDzDyProperty = DependencyProperty.Register("AllotDzDy", typeof(int), typeof(Channels_out),
           new PropertyMetadata(0));

        public float peak_max = 70.8f; //峰限值的最大值
        public float RMS_max = 50.1f;  //平均限值的最大值

        /// <summary>
        /// n is one-based: Channels_out(1) gives TDNums 0. TDNums is set first because both init
        /// calls receive it as their channel index.
        /// </summary>
        public Channels_out(int n)
        {
            this.TDNums = n - 1;
            Init_limiter_fre(TDNums);
            InitDEQData(TDNums);
        }

      

        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }
        public int TDNums
        {
            get { return (int)GetValue(TDNumsProperty); }
            set { SetValue(TDNumsProperty, value); }
        }

        public double VolumeOut
        {
            get { return (double)GetValue(VolumeOutProperty); }
            set { SetValue(VolumeOutProperty, value); }
        }
        public double GainOut
        {
            get { return (double)GetValue(GainOutProperty); }
            set { SetValue(GainOutProperty, value); }
        }

        public bool muteOut
        {
            get { return (bool)GetValue(muteOutProperty); }
            set { SetValue(muteOutProperty, value); }
        }
        public bool bridgeOut
        {
            get { return (bool)GetValue(bridgeOutProperty); }
            set { SetValue(bridgeOutProperty, value); }
        }
        public double DelayOut
        {
            get { return (double)GetValue(DelayOutProperty); }
            set { SetValue(DelayOutProperty, value); }
        }
      

        public bool Polarity
        {
            get { return (bool)GetValue(PolarityProperty); }
            set { SetValue(PolarityProperty, value); }
        }


        public byte CPCR
        {
            get { return (byte)GetValue(CPCRProperty); }
            set { SetValue(CPCRProperty, value); }
        }

        public bool Peak_Bypass
        {
            get { return (bool)GetValue(Peak_BypassProperty); }
            set { SetValue(Peak_BypassProperty, value); }
        }

        /// <summary>
        /// A change made from code while YN is true is sent at once; a bound change is never sent
        /// from here.
        /// </summary>
        public double Peak_Value
        {
            get { return (double)GetValue(Peak_ValueProperty); }
            set { SetValue(Peak_ValueProperty, value); }
        }
        public double Peak_KeepTime
        {
            get { return (double)GetValue(Peak_KeepTimeProperty); }
            set { SetValue(Peak_KeepTimeProperty, value); }
        }

        public double Peak_endTime
        {
            get { return (double)GetValue(Peak_endTimeProperty); }
            set { SetValue(Peak_endTimeProperty, value); }
        }
      

        /// <summary>
        /// Paired with Peak_Value: changes made while bound or with YN off can raise Peak_Value to
        /// about this value times 1.414.
        /// </summary>
        public double RMS_Value
        {
            get { return (double)GetValue(RMS_ValueProperty); }
            set { SetValue(RMS_ValueProperty, value); }
        }
        public double RMS_StartTime
        {
            get { return (double)GetValue(RMS_StartTimeProperty); }
            set { SetValue(RMS_StartTimeProperty, value); }
        }
        public bool RMS_Auto
        {
            get { return (bool)GetValue(RMS_AutoProperty); }
            set { SetValue(RMS_AutoProperty, value); }
        }
        public double RMS_endTime
        {
            get { return (double)GetValue(RMS_endTimeProperty); }
            set { SetValue(RMS_endTimeProperty, value); }
        }
        public bool RMS_Bypass
        {
            get { return (bool)GetValue(RMS_BypassProperty); }
            set { SetValue(RMS_BypassProperty, value); }
        }
        public bool NoiseSwitch
        {
            get { return (bool)GetValue(NoiseSwitchProperty); }
            set { SetValue(NoiseSwitchProperty, value); }
        }
        public double LoadData
        {
            get { return (double)GetValue(LoadDataProperty); }
            set { SetValue(LoadDataProperty, value); }
        }

        public int FilterType
        {
            get { return (int)GetValue(FilterTypeProperty); }
            set { SetValue(FilterTypeProperty, value); }
        }
        public double FilterHZ
        {
            get { return (double)GetValue(FilterHZProperty); }
            set { SetValue(FilterHZProperty, value); }
        }
        public int BridgeType
        {
            get { return (int)GetValue(BridgeTypeProperty); }
            set { SetValue(BridgeTypeProperty, value); }
        }
        public double CHV
        {
            get { return (double)GetValue(CHVProperty); }
            set { SetValue(CHVProperty, value); }
        }

        public double CHA
        {
            get { return (double)GetValue(CHAProperty); }
            set { SetValue(CHAProperty, value); }
        }
        public double CHT
        {
            get { return (double)GetValue(CHTProperty); }
            set { SetValue(CHTProperty, value); }
        }
        
        public int Clip
        {
            get { return (int)GetValue(ClipProperty); }
            set { SetValue(ClipProperty, value); }
        }
        public double LimitdB
        {
            get { return (double)GetValue(LimitdBProperty); }
            set { SetValue(LimitdBProperty, value); }
        }
        public double AllotVoltage
        {
            get { return (double)GetValue(AllotVoltageProperty); }
            set { SetValue(AllotVoltageProperty, value); }
        }
        public double AllotLoad
        {
            get { return (double)GetValue(AllotLoadProperty); }
            set { SetValue(AllotLoadProperty, value); }
        }
        public int AllotAuto
        {
            get { return (int)GetValue(AllotAutoProperty); }
            set { SetValue(AllotAutoProperty, value); }
        }

        public int AllotDzDy
        {
            get { return (int)GetValue(AllotDzDyProperty); }
            set { SetValue(AllotDzDyProperty, value); }
        }

        /// <summary>
        /// Handles every double property. With YN on and the property not data bound, it converts
        /// the new value and sends one command chosen by property name. Otherwise it adjusts the
        /// RMS/peak threshold pair without sending.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
            // Data-bound changes are excluded here, so a value pushed in through a binding is not
            // sent back out from this class.
            if ((bool)obj.GetValue(YNProperty) && !BindingOperations.IsDataBound(obj, e.Property))
            {

                // The callback is static, so the channel index comes from the changed object
                // itself.
                int index = (int)obj.GetValue(Channels_out.TDNumsProperty);
                // The new value is read through its string form into a double. s_val truncates
                // toward zero: 12.9 becomes 12 and -3.7 becomes -3.
                double val = double.Parse(e.NewValue.ToString());
                short s_val = (short)val;
                byte b_val = (byte)s_val;
                int obj_type = 0;

                // Most commands carry a link number from LinkFunction.getLinkNum for the matching
                // link group and this channel. VolumeOut, LoadData and FilterHZ send 0 instead.
                switch (e.Property.Name)
                {
                    case "VolumeOut":
                        UDP.SendStruct(Gongneng.VolOut, (byte)index, in_out_flag.Out, 0, new Struct_test.vol_data() { vol = (float)val });

                        break;
                    case "GainOut":
                        obj_type = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outgain, index);

                        // Gain goes through two truncations: the double to short, then to signed
                        // byte, so 1.0 is sent as 1.
                        UDP.SendStruct(Gongneng.GainOut, (byte)index, in_out_flag.Out, obj_type, new Struct_test.gain_data() { gain = (sbyte)s_val });

                        break;
                    case "DelayOut":
                        obj_type = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outdelay, index);

                        UDP.SendStruct(Gongneng.DelayOut, (byte)index, in_out_flag.Out, obj_type, new Struct_test.delay_data() { delay = (float)val });
                        break;
                    case "Peak_Value":
                        obj_type = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outpeak, index);
                        // The peak threshold is sent as a float, so fractional thresholds survive,
                        // unlike the hold and decay times below.
                        UDP.SendStruct(Gongneng.f_PeakLimiter, (byte)index, in_out_flag.Out, obj_type, new Struct_test.peak_Limiter_Threshold() { peak_Limiter_Thresholds = (float)val });

                        break;
                    case "Peak_KeepTime":
                        obj_type = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outpeak, index);
                        UDP.SendStruct(Gongneng.h_PeakLimiter, (byte)index, in_out_flag.Out, obj_type, new Struct_test.peak_Limiter_hold() { peak_Limiter_holds = s_val });
                        break;
                    case "Peak_endTime":
                        obj_type = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outpeak, index);
                        UDP.SendStruct(Gongneng.r_PeakLimiter, (byte)index, in_out_flag.Out, obj_type, new Struct_test.peak_Limiter_Decay() { peak_Limiter_Decays = s_val });

                        break;
                 
                    case "RMS_Value":
                        obj_type = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutRMS, index);

                        // The RMS threshold is sent as a float; the peak and RMS threshold
                        // commands use separate link groups.
                        UDP.SendStruct(Gongneng.f_AverageLimiter, (byte)index, in_out_flag.Out, obj_type, new Struct_test.RMS_Limiter_Threshold() { RMS_Limiter_Thresholds = (float)val });

                        break;
                    case "RMS_StartTime":
                        obj_type = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutRMS, index);
                        UDP.SendStruct(Gongneng.h_AverageLimiter, (byte)index, in_out_flag.Out, obj_type, new Struct_test.RMS_Limiter_Attack() { RMS_Limiter_Attacks = (short)s_val });
                        break;
                    case "RMS_endTime":
                        obj_type = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutRMS, index);
                        // Only the low 8 bits of the short survive the byte cast, so a release of
                        // 300 is sent as 44.
                        UDP.SendStruct(Gongneng.r_AverageLimiter, (byte)index, in_out_flag.Out, obj_type, new Struct_test.RMS_Limiter_Release() { RMS_Limiter_Releases = (byte)s_val });
                        break;
                    case "LoadData":
                        // Load is sent with link 0 and a plain float payload.
                        UDP.SendStruct(Gongneng.OutputLoad, (byte)index, in_out_flag.Out, 0, (float)val);
                       
                        break;
                    case "FilterHZ":
                        // Cutoff is sent as a float inside a Back_SW_Filter, with link 0.
                        UDP.SendStruct(Gongneng.FilterHZ_fre, (byte)index, in_out_flag.Out, 0, new Back_SW_Filter() { filterHz = (float)val });
                        break;
                    default:
                        break;
                }

            }
            else
            {
                // This branch runs when YN is off or the property is bound. When IsLF_Software
                // returns true, nothing is adjusted at all.
                if (Uesr.IsLF_Software()) return;
                bool tmp = (bool)obj.GetValue(YNProperty);
                // YN is cleared while the partner threshold is adjusted. The nested SetValue then
                // re-enters this callback through this same branch and sends nothing, whatever the
                // partner's binding state. The bound limiter and DEQ objects see YN drop briefly
                // too.
                obj.SetValue(Channels_out.YNProperty, false);
                double val = double.Parse(e.NewValue.ToString());
                if (e.Property.Name == "RMS_Value")
                {
                    // Changing RMS_Value to its default 0.7 leaves Peak_Value alone; YN is
                    // restored before the early return.
                    if (val == 0.7)
                    {
                        obj.SetValue(Channels_out.YNProperty, tmp);
                        return;
                    }
                    // Example: RMS_Value 50 gives round(50 × 1.414, 1) = 70.7.
                    val = Math.Round(val * 1.414, 1);
                    double AndiditLimiterPeak = (double)obj.GetValue(Peak_ValueProperty);
                    // Peak_Value is only raised, never lowered. A default peak of 1.0 becomes 70.7
                    // in the example above, while a peak already at 80 stays at 80.
                    if (AndiditLimiterPeak < val)
                    {
                        obj.SetValue(Peak_ValueProperty, val);
                    }
                }
                else if (e.Property.Name == "Peak_Value")
                {
                    //峰值限制器默认值是1
                    if (val == 1.0)
                    {
                        obj.SetValue(Channels_out.YNProperty, tmp);
                        return;
                    }
                    // Example: Peak_Value 10 gives round(10 / 1.414, 1) = 7.1.
                    val = Math.Round(val / 1.414, 1);
                    double RMSLimiterPeak = (double)obj.GetValue(RMS_ValueProperty);
                    // RMS_Value is only lowered: an RMS of 50 becomes 7.1 in the example above,
                    // while an RMS of 5 stays.
                    if (RMSLimiterPeak > val)
                    {
                        obj.SetValue(RMS_ValueProperty, val);
                    }

                }
                // Restores the YN value saved before the adjustment, so the switch ends as it
                // started.
                obj.SetValue(Channels_out.YNProperty, tmp);

            }
        }


        /// <summary>
        /// Handles the bool properties. It sends only when YN is on and the property is not data
        /// bound; otherwise the change is only stored.
        /// </summary>
        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)obj.GetValue(YNProperty))
            {
                if (!BindingOperations.IsDataBound(obj, e.Property))
                {
                    int index = (int)obj.GetValue(TDNumsProperty);
                    bool val = (bool)e.NewValue;
                    byte b_val = 0;
                    // b_val is the plain encoding, true → 1. RMS_Auto, muteOut, bridgeOut and
                    // NoiseSwitch build their own inverted byte instead.
                    if (val == true)
                    {
                        b_val = 1;
                    }

                    int type = 0;
                    switch (e.Property.Name)
                    {
                        case "Peak_Bypass":
                            type = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outpeak, index);
                            // Peak bypass on is sent as 1 with the peak link group's number.
                            UDP.SendStruct(Gongneng.BypassPeakOut, (byte)index, in_out_flag.Out, type, new Struct_test.peak_Limiter_Bypass() { peak_Limiter_bypass = (byte)b_val });

                            break;
                        case "RMS_Bypass":

                            type = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutRMS, index);
                            // RMS bypass uses the RMS link group, the same one as the RMS
                            // threshold and times.
                            UDP.SendStruct(Gongneng.Bypass_production, (byte)index, in_out_flag.Out, type, new Struct_test.RMS_Limiter_Bypass() { RMS_Limiter_bypass = (byte)b_val });
                            break;
                        case "RMS_Auto":
                            type = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutRMS, index);
                            byte autoVal;
                            // Inverted encoding: automatic (true) is sent as 0, manual as 1.
                            if (val == true)
                            {
                                autoVal = 0;
                            }
                            else
                            {
                                autoVal = 1;
                            }
                            UDP.SendStruct(Gongneng.Average_automatic, (byte)index, in_out_flag.Out, type, new Struct_test.RMS_Limiter_Auto() { RMS_Limiter_auto = autoVal });

                            //声道联调   1-16通道平均攻击时间自动
                            Clipboard.getCH_RMS_Auto(index);
                            break;
                        case "muteOut":
                            byte b_val_muteOut;
                            if (val == true)
                            {
                                b_val_muteOut = 0;
                            }
                            else
                            {
                                b_val_muteOut = 1;
                            }
                            int mutegav = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outmute, index);
                            // With at least one client in QuanJu.VALLALOR_tcpSever.dic_clients,
                            // the overload taking Responsed.No is used; otherwise the plain
                            // overload is used.
                            if (QuanJu.VALLALOR_tcpSever.dic_clients.Count > 0)
                            {
                                UDP.SendStruct(Gongneng.Setting_mute, Responsed.No, (byte)index, in_out_flag.Out, mutegav, new Struct_test.mute_data() { mute = b_val_muteOut });

                            }
                            else
                            {
                                UDP.SendStruct(Gongneng.Setting_mute, (byte)index, in_out_flag.Out, mutegav, new Struct_test.mute_data() { mute = b_val_muteOut });
                            }

                            break;
                        case "Polarity":
                            // Convert.ToByte maps true to 1 and false to 0, so polarity uses the
                            // plain encoding.
                            b_val = Convert.ToByte(val);
                            UDP.SendStruct(Gongneng.Setting_Reverse, (byte)index, in_out_flag.Out, LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outinvert, index), new Struct_test.Inverted_data() { Inverted = (byte)b_val });

                            break;
                        case "bridgeOut":
                            byte b_val_bridgeOut;
                            if (val == true)
                            {
                                b_val_bridgeOut = 0;
                            }
                            else
                            {
                                b_val_bridgeOut = 1;
                            }
                            // Example: channels 4 and 5 both address pair 2, so bridging either
                            // one sends the same pair number. Bridge on (true) is sent as 0.
                            UDP.SendStruct(Gongneng.Setting_BridgeEnabled, (byte)(index / 2), in_out_flag.Out, new Struct_test.Bridge_data() { Bridge = b_val_bridgeOut });
                            break;
                        case "CPCR":
                            UDP.SendStruct(Gongneng.f_ConverseCR_CutDY, (byte)index, in_out_flag.Out, LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutCPCR, index), new Struct_test.DZ_DY() { CPCR = (byte)b_val });
                            break;
                        case "NoiseSwitch":

                            // Noise switch is inverted like mute (true → 0) and sent as a bare
                            // byte with link 0.
                            UDP.SendStruct(Gongneng.NoiseSwitch, (byte)index, in_out_flag.Out, 0, (byte)(val == true ? 0 : 1));
                            break;

                        default:
                            break;
                    }

                }

            }

        }

        /// <summary>
        /// Handles the single byte property, CPCR, under the same YN and binding conditions as the
        /// other callbacks.
        /// </summary>
        private static void BytePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)obj.GetValue(YNProperty))
            {
                if (!BindingOperations.IsDataBound(obj, e.Property))
                {

                    int index = (int)obj.GetValue(Channels_out.TDNumsProperty);
                    byte val = (byte)e.NewValue;
                    int type = 0;
                    switch (e.Property.Name)
                    {
                        case "CPCR":
                            // When Uesr.IsFlow("J") returns true, the change is stored but not
                            // sent.
                            if (Uesr.IsFlow("J")) return;
                            // Sent through the Responsed.No overload with the CPCR link group
                            // number; the byte value is passed through unchanged.
                            UDP.SendStruct(Gongneng.f_ConverseCR_CutDY,Responsed.No, (byte)index, in_out_flag.Out, LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutCPCR, index), new Struct_test.DZ_DY() { CPCR = (byte)val });

                            break;
                        default:
                            break;
                    }

                }

            }
        }

        /// <summary>
        /// Sets up both limiter frequency objects for this channel and makes their YN follow this
        /// object's YN. It runs from the constructor, before any caller can change YN.
        /// </summary>
        void Init_limiter_fre(int td)
        {
            RMS_FreSet.TDNums = td;
            RMS_FreSet.TYPE = 0;
            Peak_FreSet.TDNums = td;
            Peak_FreSet.TYPE = 1;
            // One-way from this object: setting YN here updates RMS_FreSet, but a change on
            // RMS_FreSet does not flow back.
            Binding bbinding = new Binding("YN");
            bbinding.Source = this;
            bbinding.Mode = BindingMode.OneWay;
            bbinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(RMS_FreSet, Limiter_Fre.YNProperty, bbinding);

            // A second Binding with the same settings ties Peak_FreSet's YN to this object's YN.
            Binding bbinding1 = new Binding("YN");
            bbinding1.Source = this;
            bbinding1.Mode = BindingMode.OneWay;
            bbinding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(Peak_FreSet, Limiter_Fre.YNProperty, bbinding1);
        }

        /// <summary>
        /// Builds the DEQ data for channel n (zero-based) and binds its YN one way to this object's
        /// YN, as Init_limiter_fre does for the limiter objects.
        /// </summary>
        private  void InitDEQData(int n)
        {
            DEQData = new DEQ_Out(n);
            Binding YNbbinding = new Binding("YN");
            YNbbinding.Source = this;
            YNbbinding.Mode = BindingMode.OneWay;
            YNbbinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(DEQData, DEQ_Out.YNProperty, YNbbinding);
        }

        
    }

}
