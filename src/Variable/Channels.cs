/*
 * Holds the settings of one numbered audio channel as WPF dependency properties and turns most
 * changes into UDP packets through UDP.SendStruct. Three static callbacks, one each for double,
 * int and bool properties, switch on the changed property's name, fill the matching Struct_test
 * payload and send it with the channel index TDNums. Each callback sends only while YN is true and
 * the changed property has no data binding, so values that arrive through a binding stay local.
 * The constructor clears YN, sets its starting values, binds YN into the mixing and limiter
 * objects, and only then sets YN back to true.
 */
using 上位机控制程序1.Udp;
using static 上位机控制程序1.QuanJu;
using System.Windows;
using System.Windows.Data;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Per-channel model; one instance is built per channel number. The property values are read by
    /// the static callbacks below through the DependencyObject they receive.
    /// </summary>
    class Channels : DependencyObject
    {
        /// <summary>
        /// Send gate read by every callback: while false, changes are stored but nothing goes out.
        /// It has no callback of its own, so turning it back on sends nothing by itself. Its
        /// default is true.
        /// </summary>
        public static readonly DependencyProperty YNProperty = DependencyProperty.Register
            ("YN", typeof(bool), typeof(Channels), new PropertyMetadata(true));

        /// <summary>
        /// Zero-based channel index placed in every packet as a byte; it has no callback, so
        /// changing it sends nothing.
        /// </summary>
        public static readonly DependencyProperty TDNumsProperty = DependencyProperty.Register
            ("TDNums", typeof(int), typeof(Channels), new PropertyMetadata(0));

        /// <summary>
        /// Handled by IntPropertyChanged, which sends the value as a single byte.
        /// </summary>
        public static readonly DependencyProperty AnalogTypeProperty = DependencyProperty.Register
            ("AnalogType", typeof(int), typeof(Channels), new PropertyMetadata(0,new PropertyChangedCallback(IntPropertyChanged)));

        public static readonly DependencyProperty SignalTypeProperty = DependencyProperty.Register
            ("SignalType", typeof(int), typeof(Channels), new PropertyMetadata(0,new PropertyChangedCallback(IntPropertyChanged)));

        /// <summary>
        /// Default 1. A change is sent as a routing byte with no link number.
        /// </summary>
        public static readonly DependencyProperty SignalInputProperty = DependencyProperty.Register
            ("SignalInput", typeof(int), typeof(Channels), new PropertyMetadata(1,new PropertyChangedCallback(IntPropertyChanged)));

        public static readonly DependencyProperty SignalOutProperty = DependencyProperty.Register
            ("SignalOut", typeof(int), typeof(Channels), new PropertyMetadata(1,new PropertyChangedCallback(IntPropertyChanged)));

        /// <summary>
        /// Default 1.0. The double callback truncates it to a whole number before sending.
        /// </summary>
        public static readonly DependencyProperty GainInputProperty = DependencyProperty.Register
            ("GainInput", typeof(double), typeof(Channels), new PropertyMetadata(1.0, MyPropertyChanged));

        public static readonly DependencyProperty muteInputProperty = DependencyProperty.Register
            ("muteInput", typeof(bool), typeof(Channels), new PropertyMetadata(false,new PropertyChangedCallback(BoolPropertyChanged)));

        /// <summary>
        /// Sent as a float, so fractional values survive, unlike GainInput.
        /// </summary>
        public static readonly DependencyProperty DelayInputProperty = DependencyProperty.Register
            ("DelayInput", typeof(double), typeof(Channels), new PropertyMetadata(2.0, MyPropertyChanged));

        /// <summary>
        /// Default -10.0, sent as a float volume with its input link number.
        /// </summary>
        public static readonly DependencyProperty VolumeInputProperty = DependencyProperty.Register
            ("VolumeInput", typeof(double), typeof(Channels), new PropertyMetadata(-10.0, MyPropertyChanged));

        public static readonly DependencyProperty fir_BypassProperty = DependencyProperty.Register
            ("fir_Bypass", typeof(bool), typeof(Channels), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        /// <summary>
        /// The Delay_/Gain_ pairs for the analog, digital and AES sources go out together. Changing
        /// one member sends one packet with the new value and the current value of its partner.
        /// </summary>
        public static readonly DependencyProperty Delay_AnaProperty = DependencyProperty.Register
            ("Delay_Ana", typeof(double), typeof(Channels), new PropertyMetadata(2.0, MyPropertyChanged));

        public static readonly DependencyProperty Delay_DigProperty = DependencyProperty.Register
            ("Delay_Dig", typeof(double), typeof(Channels), new PropertyMetadata(2.0, MyPropertyChanged));

        public static readonly DependencyProperty Delay_AESProperty = DependencyProperty.Register
            ("Delay_AES", typeof(double), typeof(Channels), new PropertyMetadata(2.0, MyPropertyChanged));

        public static readonly DependencyProperty Gain_AnaProperty = DependencyProperty.Register
            ("Gain_Ana", typeof(double), typeof(Channels), new PropertyMetadata(21.0, MyPropertyChanged));

        public static readonly DependencyProperty Gain_DigProperty = DependencyProperty.Register
            ("Gain_Dig", typeof(double), typeof(Channels), new PropertyMetadata(21.0, MyPropertyChanged));

        public static readonly DependencyProperty Gain_AESProperty = DependencyProperty.Register
            ("Gain_AES", typeof(double), typeof(Channels), new PropertyMetadata(21.0, MyPropertyChanged));


        /// <summary>
        /// VolumeKnob, SignalValue and SignalState have no callback and are never sent from this
        /// class.
        /// </summary>
        public static readonly DependencyProperty VolumeKnobProperty = DependencyProperty.Register
            ("VolumeKnob", typeof(double), typeof(Channels), new PropertyMetadata(-10.0));

        public static readonly DependencyProperty SignalValueProperty = DependencyProperty.Register
            ("SignalValue", typeof(double), typeof(Channels), new PropertyMetadata(0.0));

        public static readonly DependencyProperty SignalStateProperty = DependencyProperty.Register
            ("SignalState", typeof(int), typeof(Channels), new PropertyMetadata(1));

        public static readonly DependencyProperty PhaseProperty = DependencyProperty.Register
            ("Phase", typeof(bool), typeof(Channels), new PropertyMetadata(false,new PropertyChangedCallback(BoolPropertyChanged)));

        /// <summary>
        /// Sent as one byte after truncation, with link number 0.
        /// </summary>
        public static readonly DependencyProperty FeedBackProperty = DependencyProperty.Register
            ("FeedBack", typeof(double), typeof(Channels), new PropertyMetadata(1.0, MyPropertyChanged));

        /// <summary>
        /// AutoPriority1 and AutoPriority2 have no callback. They leave only inside
        /// getStruPriority, when AutoThreshold or IsBackup changes.
        /// </summary>
        public static readonly DependencyProperty AutoPriority1Property = DependencyProperty.Register
            ("AutoPriority1", typeof(int), typeof(Channels), new PropertyMetadata(0));

        public static readonly DependencyProperty AutoPriority2Property = DependencyProperty.Register
            ("AutoPriority2", typeof(int), typeof(Channels), new PropertyMetadata(0));

        public static readonly DependencyProperty IsBackupProperty = DependencyProperty.Register
            ("IsBackup", typeof(bool), typeof(Channels), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        /// <summary>
        /// Default -80. A change sends the whole priority struct, where the threshold is packed as
        /// a signed byte.
        /// </summary>
        public static readonly DependencyProperty AutoThresholdProperty = DependencyProperty.Register
            ("AutoThreshold", typeof(int), typeof(Channels), new PropertyMetadata(-80, new PropertyChangedCallback(IntPropertyChanged)));



        /// <summary>
        /// Wrapper properties; every read and write goes through GetValue and SetValue, so setting
        /// one from code fires the registered callback.
        /// </summary>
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
        public int AnalogType
        {
            get { return (int)GetValue(AnalogTypeProperty); }
            set { SetValue(AnalogTypeProperty, value); }
        }
        public int SignalType
        {
            get { return (int)GetValue(SignalTypeProperty); }
            set { SetValue(SignalTypeProperty, value); }
        }
        public int SignalInput
        {
            get { return (int)GetValue(SignalInputProperty); }
            set { SetValue(SignalInputProperty, value); }
        }
        public int SignalOut
        {
            get { return (int)GetValue(SignalOutProperty); }
            set { SetValue(SignalOutProperty, value); }
        }
        public double GainInput
        {
            get { return (double)GetValue(GainInputProperty); }
            set { SetValue(GainInputProperty, value); }
        }

        public bool muteInput
        {
            get { return (bool)GetValue(muteInputProperty); }
            set { SetValue(muteInputProperty, value); }
        }

        public double DelayInput
        {
            get { return (double)GetValue(DelayInputProperty); }
            set { SetValue(DelayInputProperty, value); }
        }
        public double VolumeInput
        {
            get { return (double)GetValue(VolumeInputProperty); }
            set { SetValue(VolumeInputProperty, value); }
        }

        public bool fir_Bypass
        {
            get { return (bool)GetValue(fir_BypassProperty); }
            set { SetValue(fir_BypassProperty, value); }
        }

        public double Delay_Ana
        {
            get { return (double)GetValue(Delay_AnaProperty); }
            set { SetValue(Delay_AnaProperty, value); }
        }
        public double Delay_Dig
        {
            get { return (double)GetValue(Delay_DigProperty); }
            set { SetValue(Delay_DigProperty, value); }
        }
        public double Delay_AES
        {
            get { return (double)GetValue(Delay_AESProperty); }
            set { SetValue(Delay_AESProperty, value); }
        }
        public double Gain_Ana
        {
            get { return (double)GetValue(Gain_AnaProperty); }
            set { SetValue(Gain_AnaProperty, value); }
        }
        public double Gain_Dig
        {
            get { return (double)GetValue(Gain_DigProperty); }
            set { SetValue(Gain_DigProperty, value); }
        }
        public double Gain_AES
        {
            get { return (double)GetValue(Gain_AESProperty); }
            set { SetValue(Gain_AESProperty, value); }
        }

        public double VolumeKnob
        {
            get { return (double)GetValue(VolumeKnobProperty); }
            set { SetValue(VolumeKnobProperty, value); }
        }

        public double SignalValue
        {
            get { return (double)GetValue(SignalValueProperty); }
            set { SetValue(SignalValueProperty, value); }
        }

        public int SignalState
        {
            get { return (int)GetValue(SignalStateProperty); }
            set { SetValue(SignalStateProperty, value); }
        }

        public bool Phase
        {
            get { return (bool)GetValue(PhaseProperty); }
            set { SetValue(PhaseProperty, value); }
        }

        public double FeedBack
        {
            get { return (double)GetValue(FeedBackProperty); }
            set { SetValue(FeedBackProperty, value); }
        }

        public int AutoPriority1
        {
            get { return (int)GetValue(AutoPriority1Property); }
            set { SetValue(AutoPriority1Property, value); }
        }

        public int AutoPriority2
        {
            get { return (int)GetValue(AutoPriority2Property); }
            set { SetValue(AutoPriority2Property, value); }
        }

        public bool IsBackup
        {
            get { return (bool)GetValue(IsBackupProperty); }
            set { SetValue(IsBackupProperty, value); }
        }

        public int AutoThreshold
        {
            get { return (int)GetValue(AutoThresholdProperty); }
            set { SetValue(AutoThresholdProperty, value); }
        }


        /// <summary>
        /// Change callback shared by GainInput, DelayInput, VolumeInput, FeedBack and the six
        /// Delay_/Gain_ matching properties. It turns the new value into a double, picks a payload
        /// by property name and sends it for this channel.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;
            // Changes are dropped when YN is false, as during construction, or when the property
            // is bound.
            if ((bool)obj.GetValue(YNProperty) && !(BindingOperations.IsDataBound(obj, e.Property)))
            {
                int TD_Num = (int)obj.GetValue(TDNumsProperty);
                // The new value comes back to a double through its string form; val keeps the
                // fraction for the float payloads.
                double val = double.Parse(e.NewValue.ToString());

                // Truncates toward zero for the integer payloads, e.g. 5.9 becomes 5 and -3.5
                // becomes -3. GainInput and FeedBack use this value.
                short val_short = (short)val;
                int LinkNum = 0;
                switch (e.Property.Name)
                {
                    case "GainInput":
                        Struct_test.gain_data gainin = new Struct_test.gain_data();
                        // The truncated gain is sent as a signed byte, so it must fit in -128..127
                        // to keep its value.
                        gainin.gain = (sbyte)val_short;
                        // The link number comes from LinkFunction for this channel and the
                        // input-gain link. It travels in the packet next to the input flag.
                        LinkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Ingain, TD_Num);
                        UDP.SendStruct(Struct_test.Gongneng.FLAG_GAIN, (byte)TD_Num, Struct_test.in_out_flag.Flag_In, LinkNum, gainin);
                        break;

                    case "DelayInput":
                        Struct_test.delay_data delayin = new Struct_test.delay_data();
                        delayin.delay = (float)val;
                        LinkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Indelay, TD_Num);
                        UDP.SendStruct(Struct_test.Gongneng.FLAG_DELAY, (byte)TD_Num, Struct_test.in_out_flag.Flag_In, LinkNum, delayin);
                        break;

                    case "VolumeInput":
                        Struct_test.vol_data volumein = new Struct_test.vol_data();
                        volumein.vol = (float)val;
                        LinkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Involume, TD_Num);
                        UDP.SendStruct(Struct_test.Gongneng.FLAG_VOLUME, (byte)TD_Num, Struct_test.in_out_flag.Flag_In, LinkNum, volumein);
                        break;
                    case "FeedBack":
                        // FeedBack has no payload struct: the truncated value goes as a raw byte
                        // with link number 0.
                        UDP.SendStruct(Struct_test.Gongneng.FLAG_FEEDBACK, (byte)TD_Num, Struct_test.in_out_flag.Flag_In, 0, (byte)val_short);
                        break;
                    // Only the six Delay_/Gain_ matching properties reach this branch, because
                    // every other double property using this callback has its own case above.
                    default:
                        {
                            // A fresh struct per change; both halves are filled before sending, so
                            // the packet never carries a default for the half that did not change.
                            Struct_test.gain_matching_data gain_matching = new Struct_test.gain_matching_data();
                            switch (e.Property.Name)
                            {
                                case "Delay_Ana":
                                    gain_matching.delay_matching.delay = (float)val;
                                    // Pairs the new delay with the stored analog gain. E.g.
                                    // Delay_Ana set to 3.5 with Gain_Ana at 21.0 sends delay 3.5
                                    // and vol 21.0.
                                    gain_matching.vol_matching.vol = (float)(double)obj.GetValue(Gain_AnaProperty);
                                    // This overload takes the source byte in place of the in/out
                                    // flag and link number used above.
                                    UDP.SendStruct(Struct_test.Gongneng.Flag_gain_matching, (byte)TD_Num, (byte)Struct_test.Source.analog, gain_matching);
                                    break;
                                case "Gain_Ana":
                                    gain_matching.vol_matching.vol = (float)val;
                                    gain_matching.delay_matching.delay = (float)(double)obj.GetValue(Delay_AnaProperty);
                                    UDP.SendStruct(Struct_test.Gongneng.Flag_gain_matching, (byte)TD_Num, (byte)Struct_test.Source.analog, gain_matching);
                                    break;
                                case "Delay_Dig":
                                    gain_matching.delay_matching.delay = (float)val;
                                    // Same pairing for the digital source, using the stored
                                    // Gain_Dig.
                                    gain_matching.vol_matching.vol = (float)(double)obj.GetValue(Gain_DigProperty);
                                    UDP.SendStruct(Struct_test.Gongneng.Flag_gain_matching, (byte)TD_Num, (byte)Struct_test.Source.digital, gain_matching);
                                    break;
                                case "Gain_Dig":
                                    gain_matching.vol_matching.vol = (float)val;
                                    gain_matching.delay_matching.delay = (float)(double)obj.GetValue(Delay_DigProperty);
                                    UDP.SendStruct(Struct_test.Gongneng.Flag_gain_matching, (byte)TD_Num, (byte)Struct_test.Source.digital, gain_matching);
                                    break;
                                case "Delay_AES":
                                    gain_matching.delay_matching.delay = (float)val;
                                    gain_matching.vol_matching.vol = (float)(double)obj.GetValue(Gain_AESProperty);
                                    // AES pairs go out tagged with the AES source.
                                    UDP.SendStruct(Struct_test.Gongneng.Flag_gain_matching, (byte)TD_Num, (byte)Struct_test.Source.AES, gain_matching);
                                    break;
                                case "Gain_AES":
                                    gain_matching.vol_matching.vol = (float)val;
                                    gain_matching.delay_matching.delay = (float)(double)obj.GetValue(Delay_AESProperty);
                                    UDP.SendStruct(Struct_test.Gongneng.Flag_gain_matching, (byte)TD_Num, (byte)Struct_test.Source.AES, gain_matching);
                                    break;
                            }
                            break;
                        }
                }
            }

        }

        /// <summary>
        /// Change callback for the int properties. It casts the new value to a byte, so values
        /// outside 0..255 wrap. E.g. 258 is sent as 2.
        /// </summary>
        private static void IntPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)obj.GetValue(YNProperty) && !(BindingOperations.IsDataBound(obj, e.Property)))
            {
                // Read at send time, so a packet always carries the channel's current index.
                int TD_Num = (int)obj.GetValue(TDNumsProperty);
                int val1 = (int)e.NewValue;
                byte val = (byte)val1;
                switch (e.Property.Name)
                {
                    case "SignalInput":
                        Struct_test.Input_signal_routing Signalinput = new Struct_test.Input_signal_routing();
                        Signalinput.Routing = val;
                        UDP.SendStruct(Struct_test.Gongneng.FLAG_ROUTING, (byte)TD_Num, Signalinput);
                        break;
                    case "SignalOut":
                        break;
                    case "SignalType":
                        // The value 2 matches AESSource below. In the DANTE_Dual line mode it is
                        // swapped for the digital source before sending. The SignalType property
                        // itself keeps 2.
                        if(val==2&&Basic1.LineMode==(int)Struct_test.LineMode.DANTE_Dual)
                            val=(byte)Struct_test.Source.digital;//双网线模式不支持AES
                        Struct_test.Source_data sourcedata = new Struct_test.Source_data();
                        sourcedata.Source = val;
                        // Looks up the link number for the source setting of this channel.
                        int LinkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_source,TD_Num);
                        // When the TCP server has at least one client, the overload carrying the
                        // RESPONSED flag is used. Otherwise the plain overload sends the same
                        // payload.
                        if(VALLALOR_tcpSever.dic_clients.Count>0)
                            UDP.SendStruct(Struct_test.Gongneng.FLAG_SOURCE, Struct_test.Responsed.RESPONSED, (byte)TD_Num, Struct_test.in_out_flag.Flag_In, LinkNum, sourcedata);
                        else
                            UDP.SendStruct(Struct_test.Gongneng.FLAG_SOURCE, (byte)TD_Num, Struct_test.in_out_flag.Flag_In, LinkNum, sourcedata);
                        break;
                    case "AnalogType":
                        // AnalogType is sent as the bare byte without a payload struct.
                        UDP.SendStruct(Struct_test.Gongneng.FLAG_ANALOG_TYPE, (byte)TD_Num, val);
                        break;
                    case "AutoThreshold":
                        // AutoThreshold's own byte is not used here: the whole priority struct is
                        // rebuilt, so the threshold goes out as a signed byte together with the
                        // priorities and backup flag.
                        UDP.SendStruct(Struct_test.Gongneng.FLAG_BACKUP_CHOOSE, (byte)TD_Num, Struct_test.in_out_flag.Flag_In, 0, ((Channels)obj).getStruPriority());
                        break;
                }
            }

        }

        /// <summary>
        /// Change callback for the bool properties; it maps true and false to bytes per property
        /// and sends them.
        /// </summary>
        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The callback is registered only on Channels properties, so obj is a Channels
            // instance. It is used for the IsBackup case.
            Channels BoolChanges = obj as Channels;
            if ((bool)obj.GetValue(YNProperty) && !(BindingOperations.IsDataBound(obj, e.Property)))
            {
                int TD_Num = (int)obj.GetValue(TDNumsProperty);
                bool val_bool = (bool)e.NewValue;
                // Inverted mapping used by muteInput: true sends 0 and false sends 1.
                byte val = 1;
                if (val_bool)
                    val = 0;
                switch (e.Property.Name)
                {
                    case "muteInput":
                        Struct_test.mute_data muteData = new Struct_test.mute_data();
                        muteData.mute = val;
                        int LinkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Inmute,TD_Num);
                        UDP.SendStruct(Struct_test.Gongneng.FLAG_MUTE, (byte)TD_Num, Struct_test.in_out_flag.Flag_In, LinkNum, muteData);
                        break;
                    case "fir_Bypass":
                        // fir_Bypass and Phase replace the inverted byte with the direct one: true
                        // sends 1 and false sends 0.
                        if (val_bool)
                            val = 1;
                        else
                            val = 0;
                        Struct_test.FIR_Bypass fir_bypass = new Struct_test.FIR_Bypass();
                        fir_bypass.fir_bypass = val;
                        // Looks up the FIR link number for this channel.
                        int LinkNum_fir = LinkFunction.getLinkNum(LinkFunction.LinkName.link_FIR,TD_Num);
                        // This packet goes with the output flag, while the other packets in this
                        // class use the input flag.
                        UDP.SendStruct(Struct_test.Gongneng.FLAG_FIR, (byte)TD_Num, Struct_test.in_out_flag.Flag_Out, LinkNum_fir, fir_bypass);
                        break;
                    case "Phase":
                        if (val_bool)
                            val = 1;
                        else
                            val = 0;
                        Struct_test.Inverted_data inverted = new Struct_test.Inverted_data();
                        inverted.Inverted = val;
                        // Phase inversion is sent with link number 0.
                        UDP.SendStruct(Struct_test.Gongneng.FLAG_PHASE_INV,( byte)TD_Num, Struct_test.in_out_flag.Flag_In,0, inverted);
                        break;
                    case "IsBackup":
                        // IsBackup shares the packet with AutoThreshold, so toggling it also sends
                        // the current priorities and threshold.
                        UDP.SendStruct(Struct_test.Gongneng.FLAG_BACKUP_CHOOSE, (byte)TD_Num, Struct_test.in_out_flag.Flag_In, 0, BoolChanges.getStruPriority());
                        break;
                }
            }
        }

        /// <summary>
        /// Packs the backup-selection settings into one StruPriority. It is called when
        /// AutoThreshold or IsBackup changes. The priorities are cast to bytes and the threshold to
        /// a signed byte, e.g. AutoThreshold -80 stays -80, while AutoPriority1 300 becomes 44.
        /// </summary>
        public StruPriority getStruPriority()
        {
            StruPriority pri = new StruPriority()
            {
                First = (byte)AutoPriority1,
                Second = (byte)AutoPriority2,
                Backup = IsBackup ? (byte)1 : (byte)0,
                Threshold = (sbyte)AutoThreshold
            };
            return pri;
        }
        /// <summary>
        /// A plain field, not a dependency property, so changing it fires no callback and sends
        /// nothing.
        /// </summary>
        public double EQ_HP_Fre = 20;

        /// <summary>
        /// Source codes; AESSource has the value 2 that IntPropertyChanged checks for SignalType.
        /// </summary>
        public const byte AnalogSource = 0;
        public const byte DigitalSource = 1;
        public const byte AESSource = 2;

        /// <summary>
        /// Mixing settings owned by this channel; created with the instance and set up in the
        /// constructor.
        /// </summary>
        public Sound_Mixing sound_Mix = new Sound_Mixing();
        /// <summary>
        /// Gives the mixer this channel's index and binds its YN one-way to this YN. Clearing or
        /// setting YN here therefore gates the mixer's own sends as well.
        /// </summary>
        private void Init_sound_Mix(int td)
        {
            sound_Mix.TDNums = td;
            Binding bind = new Binding("YN");
            bind.Source = this;
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(sound_Mix, Sound_Mixing.YNProperty, bind);
        }

        /// <summary>
        /// Limiter owned by this channel, created with the analog limiter type.
        /// </summary>
        public Limiters Limiter = new Limiters((int)Struct_test.LimiterType.Analog);
        /// <summary>
        /// Sets the limiter's channel and binds its YN one-way to this YN, the same way as the
        /// mixer.
        /// </summary>
        private void Init_Limiter(int td)
        {
            Limiter.setTD(td);
            Binding bind = new Binding("YN");
            bind.Source = this;
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(Limiter, Limiters.YNProperty, bind);
        }

        /// <summary>
        /// n is the one-based channel number, and everything stored uses n-1. E.g. n = 1 gives
        /// TDNums 0, SignalOut 0 and AnalogType 0.
        /// </summary>
        public Channels(int n)
        {
            // Turned off first so the AnalogType and SignalOut assignments below fire their
            // callbacks but send nothing.
            YN = false;
            TDNums = n-1;
            SignalOut = n-1;
            AnalogType = n-1;
            // The children are bound while YN is false, so they also start with their send gate
            // closed.
            Init_sound_Mix(n-1);
            Init_Limiter(n-1);
            // Enables sending for this channel and, through the bindings, for the mixer and
            // limiter. Setting YN itself sends no packet.
            YN = true;
        }


    }
}
