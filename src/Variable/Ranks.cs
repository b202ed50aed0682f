/*
 * Keeps a set of boolean permission flags as WPF dependency properties, so controls bound to them
 * can react as the flags change. The flags fall into basic, input, out and pre groups, twenty-six
 * in all. A new instance has only basic_Lock and basic_Standby set to true. Allset switches every
 * flag to one value, while InitData copies each flag from the FileTools.RankConfig_Info field of
 * the same name. Both methods assign the flags one at a time, so each assignment raises its own
 * change notification.
 */
using System.Windows;


namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// As a DependencyObject, an instance must be read and written on the thread that created it;
    /// SetValue from another thread throws InvalidOperationException.
    /// </summary>
    class Ranks : DependencyObject
    {
        /// <summary>
        /// The getter unboxes the stored object to bool, and because registration fixes the type to
        /// bool with a bool default, the cast always meets a bool. Bindings use GetValue and
        /// SetValue directly, so code added to these setters would not run on binding updates.
        /// </summary>
        public bool basic_Lock
        {
            get
            {
                return (bool)GetValue(basic_LockProperty);
            }
            set
            {
                SetValue(basic_LockProperty, value);
            }
        }

        /// <summary>
        /// Shares basic_Lock's registered default of true, unlike every input, out and pre flag.
        /// </summary>
        public bool basic_Standby
        {
            get
            {
                return (bool)GetValue(basic_StandbyProperty);
            }
            set
            {
                SetValue(basic_StandbyProperty, value);
            }
        }

        /// <summary>
        /// First of the eight input flags, all of which read false until Allset or InitData changes
        /// them.
        /// </summary>
        public bool input_Gain
        {
            get
            {
                return (bool)GetValue(input_GainProperty);
            }
            set
            {
                SetValue(input_GainProperty, value);
            }
        }

        public bool input_Delay
        {
            get
            {
                return (bool)GetValue(input_DelayProperty);
            }
            set
            {
                SetValue(input_DelayProperty, value);
            }
        }

        /// <summary>
        /// The lowercase s is part of both the wrapper name and the registered name, so any lookup
        /// by string must use it exactly as written.
        /// </summary>
        public bool input_source
        {
            get
            {
                return (bool)GetValue(input_sourceProperty);
            }
            set
            {
                SetValue(input_sourceProperty, value);
            }
        }

        public bool input_Vol
        {
            get
            {
                return (bool)GetValue(input_VolProperty);
            }
            set
            {
                SetValue(input_VolProperty, value);
            }
        }

        public bool input_EQ
        {
            get
            {
                return (bool)GetValue(input_EQProperty);
            }
            set
            {
                SetValue(input_EQProperty, value);
            }
        }

        public bool input_DEQ
        {
            get
            {
                return (bool)GetValue(input_DEQProperty);
            }
            set
            {
                SetValue(input_DEQProperty, value);
            }
        }

        public bool input_Mute
        {
            get
            {
                return (bool)GetValue(input_MuteProperty);
            }
            set
            {
                SetValue(input_MuteProperty, value);
            }
        }

        public bool input_Mixing
        {
            get
            {
                return (bool)GetValue(input_MixingProperty);
            }
            set
            {
                SetValue(input_MixingProperty, value);
            }
        }

        /// <summary>
        /// First of the eleven out flags, which run from out_FIR to out_bridge and all default to
        /// false.
        /// </summary>
        public bool out_FIR
        {
            get
            {
                return (bool)GetValue(out_FIRProperty);
            }
            set
            {
                SetValue(out_FIRProperty, value);
            }
        }

        public bool out_Vol
        {
            get
            {
                return (bool)GetValue(out_VolProperty);
            }
            set
            {
                SetValue(out_VolProperty, value);
            }
        }

        public bool out_Delay
        {
            get
            {
                return (bool)GetValue(out_DelayProperty);
            }
            set
            {
                SetValue(out_DelayProperty, value);
            }
        }

        public bool out_OEQ
        {
            get
            {
                return (bool)GetValue(out_OEQProperty);
            }
            set
            {
                SetValue(out_OEQProperty, value);
            }
        }

        public bool out_Phase
        {
            get
            {
                return (bool)GetValue(out_PhaseProperty);
            }
            set
            {
                SetValue(out_PhaseProperty, value);
            }
        }

        public bool out_limiter
        {
            get
            {
                return (bool)GetValue(out_limiterProperty);
            }
            set
            {
                SetValue(out_limiterProperty, value);
            }
        }

        public bool out_CPCR
        {
            get
            {
                return (bool)GetValue(out_CPCRProperty);
            }
            set
            {
                SetValue(out_CPCRProperty, value);
            }
        }

        public bool out_Noise
        {
            get
            {
                return (bool)GetValue(out_NoiseProperty);
            }
            set
            {
                SetValue(out_NoiseProperty, value);
            }
        }

        public bool out_mute
        {
            get
            {
                return (bool)GetValue(out_muteProperty);
            }
            set
            {
                SetValue(out_muteProperty, value);
            }
        }

        public bool out_filter
        {
            get
            {
                return (bool)GetValue(out_filterProperty);
            }
            set
            {
                SetValue(out_filterProperty, value);
            }
        }

        public bool out_bridge
        {
            get
            {
                return (bool)GetValue(out_bridgeProperty);
            }
            set
            {
                SetValue(out_bridgeProperty, value);
            }
        }

        /// <summary>
        /// First of the five pre flags, which default to false like the input and out groups.
        /// </summary>
        public bool pre_Preset
        {
            get
            {
                return (bool)GetValue(pre_PresetProperty);
            }
            set
            {
                SetValue(pre_PresetProperty, value);
            }
        }

        public bool pre_Reset
        {
            get
            {
                return (bool)GetValue(pre_ResetProperty);
            }
            set
            {
                SetValue(pre_ResetProperty, value);
            }
        }

        public bool pre_Clear
        {
            get
            {
                return (bool)GetValue(pre_ClearProperty);
            }
            set
            {
                SetValue(pre_ClearProperty, value);
            }
        }

        public bool pre_Speaker
        {
            get
            {
                return (bool)GetValue(pre_SpeakerProperty);
            }
            set
            {
                SetValue(pre_SpeakerProperty, value);
            }
        }

        public bool pre_Mirror
        {
            get
            {
                return (bool)GetValue(pre_MirrorProperty);
            }
            set
            {
                SetValue(pre_MirrorProperty, value);
            }
        }

        #region 依赖属性
        /// <summary>
        /// Each registered name must match its wrapper property name exactly, mixed case included
        /// as in out_limiter and out_mute, or bindings by name will not reach the property.
        /// </summary>
        public static readonly DependencyProperty basic_LockProperty = DependencyProperty.Register("basic_Lock", typeof(bool), typeof(Ranks), new PropertyMetadata(true));
        /// <summary>
        /// The two basic flags default to true, so a fresh instance already grants them while all
        /// other flags start false.
        /// </summary>
        public static readonly DependencyProperty basic_StandbyProperty = DependencyProperty.Register("basic_Standby", typeof(bool), typeof(Ranks), new PropertyMetadata(true));

        /// <summary>
        /// Metadata defaults apply only until a value is set; once Allset or InitData runs, the
        /// local value takes precedence and the default no longer shows.
        /// </summary>
        public static readonly DependencyProperty input_GainProperty = DependencyProperty.Register("input_Gain", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty input_DelayProperty = DependencyProperty.Register("input_Delay", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty input_sourceProperty = DependencyProperty.Register("input_source", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty input_VolProperty = DependencyProperty.Register("input_Vol", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty input_EQProperty = DependencyProperty.Register("input_EQ", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty input_DEQProperty = DependencyProperty.Register("input_DEQ", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty input_MuteProperty = DependencyProperty.Register("input_Mute", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty input_MixingProperty = DependencyProperty.Register("input_Mixing", typeof(bool), typeof(Ranks), new PropertyMetadata(false));

        public static readonly DependencyProperty out_FIRProperty = DependencyProperty.Register("out_FIR", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty out_VolProperty = DependencyProperty.Register("out_Vol", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty out_DelayProperty = DependencyProperty.Register("out_Delay", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty out_OEQProperty = DependencyProperty.Register("out_OEQ", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty out_PhaseProperty = DependencyProperty.Register("out_Phase", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty out_limiterProperty = DependencyProperty.Register("out_limiter", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty out_CPCRProperty = DependencyProperty.Register("out_CPCR", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty out_NoiseProperty = DependencyProperty.Register("out_Noise", typeof(bool), typeof(Ranks), new PropertyMetadata(false));

        public static readonly DependencyProperty out_muteProperty = DependencyProperty.Register("out_mute", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty out_filterProperty = DependencyProperty.Register("out_filter", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty out_bridgeProperty = DependencyProperty.Register("out_bridge", typeof(bool), typeof(Ranks), new PropertyMetadata(false));


        /// <summary>
        /// Adding a flag needs a registration here, a wrapper above, and a line in both Allset and
        /// InitData, or those methods will leave it at its previous value.
        /// </summary>
        public static readonly DependencyProperty pre_PresetProperty = DependencyProperty.Register("pre_Preset", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty pre_ResetProperty = DependencyProperty.Register("pre_Reset", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty pre_ClearProperty = DependencyProperty.Register("pre_Clear", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty pre_SpeakerProperty = DependencyProperty.Register("pre_Speaker", typeof(bool), typeof(Ranks), new PropertyMetadata(false));
        public static readonly DependencyProperty pre_MirrorProperty = DependencyProperty.Register("pre_Mirror", typeof(bool), typeof(Ranks), new PropertyMetadata(false));

        #endregion

        /// <summary>
        /// 设置所有
        /// </summary>
        /// <param name="en">权限</param> 
        public void Allset(bool en)
        {
            // Allset(true) grants every flag and Allset(false) revokes every flag, basic_Lock and
            // basic_Standby included, so after Allset(false) those two read false, unlike on a
            // fresh instance.
            basic_Lock = en; basic_Standby = en; input_Gain = en; input_Delay = en; input_source = en; input_Vol = en; input_EQ = en; input_DEQ = en; input_Mute = en; input_Mixing = en;
            // Each assignment raises its own change notification in turn, so a handler watching
            // several flags can see some already set to en and others still holding old values.
            out_FIR = en; out_Vol = en; out_Delay = en; out_OEQ = en; out_Phase = en; out_limiter = en; out_CPCR = en; out_Noise = en; out_mute = en; out_filter = en; out_bridge = en;
            // Together these three lines cover all twenty-six flags; a flag left out would
            // silently keep whatever value it had before.
            pre_Preset = en; pre_Speaker = en; pre_Mirror = en; pre_Reset = en; pre_Clear = en;
        }
        /// <summary>
        /// 从配置载入权限
        /// </summary>
        /// <param name="rcInfo"></param>
        public void InitData(FileTools.RankConfig_Info rcInfo)
        {
            // Copies field by field with no validation, so the result matches rcInfo exactly. For
            // example, a config with only input_Gain true leaves every other flag, basic_Lock
            // included, reading false.
            basic_Lock = rcInfo.basic_Lock;
            basic_Standby = rcInfo.basic_Standby;
            input_Gain = rcInfo.input_Gain;
            input_Delay = rcInfo.input_Delay;
            input_source = rcInfo.input_source;
            input_Vol = rcInfo.input_Vol;
            input_EQ = rcInfo.input_EQ;
            input_DEQ = rcInfo.input_DEQ;
            input_Mute = rcInfo.input_Mute;
            input_Mixing = rcInfo.input_Mixing;

            // The out flags follow the same one-to-one copy; the names match on both sides, so
            // renaming one side requires renaming the other.
            out_FIR = rcInfo.out_FIR;
            out_Vol = rcInfo.out_Vol;
            out_Delay = rcInfo.out_Delay;
            out_OEQ = rcInfo.out_OEQ;
            out_Phase = rcInfo.out_Phase;
            out_limiter = rcInfo.out_limiter;
            out_CPCR = rcInfo.out_CPCR;
            out_Noise = rcInfo.out_Noise;
            out_mute = rcInfo.out_mute;
            out_filter = rcInfo.out_filter;
            out_bridge = rcInfo.out_bridge;

            // As in Allset, each assignment notifies listeners immediately, so the object passes
            // through mixed states while this method runs.
            pre_Preset = rcInfo.pre_Preset;
            pre_Reset = rcInfo.pre_Reset;
            pre_Clear = rcInfo.pre_Clear;
            pre_Speaker = rcInfo.pre_Speaker;
            // After this last assignment every one of the twenty-six flags reflects rcInfo, and
            // nothing is merged with the previous values.
            pre_Mirror = rcInfo.pre_Mirror;
        }
    }
}
