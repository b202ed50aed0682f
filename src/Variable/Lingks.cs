/*
 * Per-channel set of boolean dependency properties that switch parameter linking on and off. All
 * flags share one change callback. Turning a flag on binds the channel's matching parameters
 * two-way to a shared object from QuanJu, so every linked channel follows one value. Turning it
 * off clears those bindings and keeps the last values. The All flags apply the change to each flag
 * of their input or output group. Channel objects are looked up by TD, which must be 1 to 8 for
 * anything to happen.
 */
using System.Windows;
using System.Windows.Data;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 通道联动(Link)标志,每个通道一个(QuanJu.link11..link88)
    /// 联动某一参数时,该通道的参数绑定到公共联动对象(QuanJu.CH_link_in/CH_links_out/CH_link_DEQ),
    /// 由公共对象带Link编号一次发送
    /// </summary>
    class Lingks : DependencyObject
    {
        /// <summary>
        /// 通道号 1..8 (0:未指定通道)
        /// </summary>
        public int TD { get; private set; }

        /// <summary>
        /// false 时只改变标志,不做联动处理(同步数据/全选时使用)
        /// </summary>
        public bool isSend { get; set; } = true;

        /// <summary>
        /// With TD 0 every flag change stays a pure flag change, because the callback ignores
        /// channels outside 1..8.
        /// </summary>
        public Lingks() : this(0)
        {
        }

        public Lingks(int td)
        {
            TD = td;
        }

        /// <summary>
        /// Each property gets its own metadata object with default false and the shared callback.
        /// </summary>
        private static PropertyMetadata linkMetadata()
        {
            return new PropertyMetadata(false, new PropertyChangedCallback(LinkPropertyChanged));
        }

        //输入
        public static readonly DependencyProperty input_AllProperty = DependencyProperty.Register("input_All", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty input_valueProperty = DependencyProperty.Register("input_value", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty input_GainProperty = DependencyProperty.Register("input_Gain", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty input_muteProperty = DependencyProperty.Register("input_mute", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty input_DelayProperty = DependencyProperty.Register("input_Delay", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty input_VolProperty = DependencyProperty.Register("input_Vol", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty input_EQProperty = DependencyProperty.Register("input_EQ", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty input_DEQProperty = DependencyProperty.Register("input_DEQ", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty input_FIRProperty = DependencyProperty.Register("input_FIR", typeof(bool), typeof(Lingks), linkMetadata());
        //输出
        public static readonly DependencyProperty out_AllProperty = DependencyProperty.Register("out_All", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty out_OEQProperty = DependencyProperty.Register("out_OEQ", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty out_GainProperty = DependencyProperty.Register("out_Gain", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty out_DelayProperty = DependencyProperty.Register("out_Delay", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty out_PolarityProperty = DependencyProperty.Register("out_Polarity", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty out_RMSProperty = DependencyProperty.Register("out_RMS", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty out_PeakProperty = DependencyProperty.Register("out_Peak", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty out_CPCRProperty = DependencyProperty.Register("out_CPCR", typeof(bool), typeof(Lingks), linkMetadata());
        public static readonly DependencyProperty out_muteProperty = DependencyProperty.Register("out_mute", typeof(bool), typeof(Lingks), linkMetadata());

        public bool input_All { get { return (bool)GetValue(input_AllProperty); } set { SetValue(input_AllProperty, value); } }
        public bool input_value { get { return (bool)GetValue(input_valueProperty); } set { SetValue(input_valueProperty, value); } }
        public bool input_Gain { get { return (bool)GetValue(input_GainProperty); } set { SetValue(input_GainProperty, value); } }
        public bool input_mute { get { return (bool)GetValue(input_muteProperty); } set { SetValue(input_muteProperty, value); } }
        public bool input_Delay { get { return (bool)GetValue(input_DelayProperty); } set { SetValue(input_DelayProperty, value); } }
        public bool input_Vol { get { return (bool)GetValue(input_VolProperty); } set { SetValue(input_VolProperty, value); } }
        public bool input_EQ { get { return (bool)GetValue(input_EQProperty); } set { SetValue(input_EQProperty, value); } }
        public bool input_DEQ { get { return (bool)GetValue(input_DEQProperty); } set { SetValue(input_DEQProperty, value); } }
        public bool input_FIR { get { return (bool)GetValue(input_FIRProperty); } set { SetValue(input_FIRProperty, value); } }

        public bool out_All { get { return (bool)GetValue(out_AllProperty); } set { SetValue(out_AllProperty, value); } }
        public bool out_OEQ { get { return (bool)GetValue(out_OEQProperty); } set { SetValue(out_OEQProperty, value); } }
        public bool out_Gain { get { return (bool)GetValue(out_GainProperty); } set { SetValue(out_GainProperty, value); } }
        public bool out_Delay { get { return (bool)GetValue(out_DelayProperty); } set { SetValue(out_DelayProperty, value); } }
        public bool out_Polarity { get { return (bool)GetValue(out_PolarityProperty); } set { SetValue(out_PolarityProperty, value); } }
        public bool out_RMS { get { return (bool)GetValue(out_RMSProperty); } set { SetValue(out_RMSProperty, value); } }
        public bool out_Peak { get { return (bool)GetValue(out_PeakProperty); } set { SetValue(out_PeakProperty, value); } }
        public bool out_CPCR { get { return (bool)GetValue(out_CPCRProperty); } set { SetValue(out_CPCRProperty, value); } }
        public bool out_mute { get { return (bool)GetValue(out_muteProperty); } set { SetValue(out_muteProperty, value); } }

        /// <summary>
        /// Flags affected by input_All, in the order their bindings are set. All only changes
        /// bindings; these flag values stay as they are.
        /// </summary>
        private static readonly DependencyProperty[] InputLinks = { input_valueProperty, input_GainProperty, input_muteProperty, input_DelayProperty, input_VolProperty, input_EQProperty, input_DEQProperty, input_FIRProperty };
        /// <summary>
        /// Flags affected by out_All, handled the same way as InputLinks.
        /// </summary>
        private static readonly DependencyProperty[] OutLinks = { out_OEQProperty, out_GainProperty, out_DelayProperty, out_PolarityProperty, out_RMSProperty, out_PeakProperty, out_CPCRProperty, out_muteProperty };

        private static void LinkPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Lingks link = obj as Lingks;
            if (link == null || link.TD < 1 || link.TD > 8)
                return;
            // Ignores changes that do not actually change the value.
            if (e.OldValue.Equals(e.NewValue))
                return;
            bool isLink = (bool)e.NewValue;
            //建立联动只在 isSend 时进行;取消联动(解除绑定)总是进行,只改本地界面
            if (isLink && !link.isSend)
                return;
            //全选:对该组所有项目联动/取消(取消时保留单独选中的项目)
            if (e.Property == input_AllProperty || e.Property == out_AllProperty)
            {
                DependencyProperty[] dps = e.Property == input_AllProperty ? InputLinks : OutLinks;
                foreach (DependencyProperty dp in dps)
                {
                    // Example: unlinking out_All while out_Gain is still checked keeps the
                    // out_Gain binding and clears the other output bindings.
                    if (isLink || !(bool)link.GetValue(dp))
                        link.setLinkBinding(dp, isLink);
                }
            }
            else
            {
                link.setLinkBinding(e.Property, isLink);
            }
        }

        /// <summary>
        /// 获取该联动项目所对应的通道参数
        /// </summary>
        private DependencyProperty[] getCHProperties(string linkName)
        {
            // The switch keys are the registered property names, so a renamed property falls to
            // default and binds nothing.
            switch (linkName)
            {
                case "input_Gain": return new DependencyProperty[] { Channels.GainInputProperty };
                case "input_Delay": return new DependencyProperty[] { Channels.DelayInputProperty };
                case "input_value": return new DependencyProperty[] { Channels.SignalTypeProperty };
                case "input_Vol": return new DependencyProperty[] { Channels.VolumeInputProperty };
                case "input_mute": return new DependencyProperty[] { Channels.muteInputProperty };
                case "input_FIR": return new DependencyProperty[] { Channels.fir_BypassProperty };
                case "input_DEQ":
                    return new DependencyProperty[] { DEQ_CH.AttackTimeProperty, DEQ_CH.HoldTimeProperty, DEQ_CH.ReleaseTimeProperty,
                        DEQ_CH.ThresholdProperty, DEQ_CH.compressorProperty, DEQ_CH.ExpanderProperty, DEQ_CH.input_gainProperty,
                        DEQ_CH.KneeProperty, DEQ_CH.isByPassProperty };
                case "out_Gain": return new DependencyProperty[] { Channels_out.GainOutProperty };
                case "out_Delay": return new DependencyProperty[] { Channels_out.DelayOutProperty };
                case "out_Polarity": return new DependencyProperty[] { Channels_out.PolarityProperty };
                case "out_CPCR": return new DependencyProperty[] { Channels_out.CPCRProperty };
                case "out_mute": return new DependencyProperty[] { Channels_out.muteOutProperty };
                case "out_Peak":
                    return new DependencyProperty[] { Channels_out.Peak_BypassProperty, Channels_out.Peak_KeepTimeProperty,
                        Channels_out.Peak_endTimeProperty, Channels_out.Peak_ValueProperty };
                case "out_RMS":
                    return new DependencyProperty[] { Channels_out.RMS_BypassProperty, Channels_out.RMS_StartTimeProperty,
                        Channels_out.RMS_endTimeProperty, Channels_out.RMS_ValueProperty };
                default:
                    //EQ/OEQ 在EQ窗口中按Link编号发送,无通道参数绑定
                    return new DependencyProperty[0];
            }
        }

        /// <summary>
        /// 本通道的参数对象(输入/输出/DEQ)
        /// </summary>
        private DependencyObject getTarget(string linkName)
        {
            // DEQ objects come from QuanJu by channel number. Input and output objects come from
            // Clipboard by a 0-based index, TD - 1.
            if (linkName.Equals("input_DEQ"))
                return getDEQ_CH(TD);
            if (linkName.StartsWith("input"))
                return Clipboard.getCHInput(TD - 1);
            return Clipboard.getCHOutput(TD - 1);
        }

        /// <summary>
        /// Every channel links to the same shared object of its kind, which is how linked channels
        /// meet.
        /// </summary>
        private DependencyObject getLinkSource(string linkName)
        {
            if (linkName.Equals("input_DEQ"))
                return QuanJu.CH_link_DEQ;
            if (linkName.StartsWith("input"))
                return QuanJu.CH_link_in;
            return QuanJu.CH_links_out;
        }

        /// <summary>
        /// 建立或解除一项联动
        /// </summary>
        private void setLinkBinding(DependencyProperty linkDP, bool isLink)
        {
            // input_EQ and out_OEQ map to no channel properties and stop here.
            DependencyProperty[] chDPs = getCHProperties(linkDP.Name);
            if (chDPs.Length == 0)
                return;
            DependencyObject target = getTarget(linkDP.Name);
            DependencyObject source = getLinkSource(linkDP.Name);
            // With no channel object, such as a null from getDEQ_CH, there is nothing to bind or
            // unbind.
            if (target == null)
                return;
            // This channel's own flag is already true when that flag itself was switched on, and
            // then Link_defaultvalue runs. When it is still false, as through an All flag,
            // setFirstValue may seed the shared object.
            if (isLink)
            {
                //第一个联动的通道,其参数作为公共参数
                if ((bool)GetValue(linkDP))
                    LinkFunction.Link_defaultvalue(target, linkDP);
                else
                    setFirstValue(target, linkDP, chDPs);
                foreach (DependencyProperty dp in chDPs)
                {
                    // Properties that are already bound are left alone, so linking again does not
                    // replace the binding.
                    if (BindingOperations.IsDataBound(target, dp))
                        continue;
                    // The path is the channel property's name, so the shared object needs a
                    // property of the same name.
                    var binding = new Binding(dp.Name) { Source = source };
                    // TwoWay with the PropertyChanged trigger: a change on any linked channel
                    // reaches the shared object at once, and from there every other linked
                    // channel.
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    BindingOperations.SetBinding(target, dp, binding);
                }
            }
            else
            {
                // YN is turned off while bindings are cleared and values written back, then set
                // back to what it was.
                bool yn = (bool)target.GetValue(getYNProperty(target));
                target.SetValue(getYNProperty(target), false);
                foreach (DependencyProperty dp in chDPs)
                {
                    if (!BindingOperations.IsDataBound(target, dp))
                        continue;
                    // The current value is read before ClearBinding and written back, so the
                    // channel keeps the linked value after unbinding.
                    object val = target.GetValue(dp);
                    BindingOperations.ClearBinding(target, dp);
                    target.SetValue(dp, val);
                }
                target.SetValue(getYNProperty(target), yn);
            }
        }

        /// <summary>
        /// 全选时标志尚未置位,按其他通道的联动数目决定是否以本通道为公共参数
        /// </summary>
        private void setFirstValue(DependencyObject target, DependencyProperty linkDP, DependencyProperty[] chDPs)
        {
            // If another channel in QuanJu.LinkArray already has this flag set, the shared object
            // keeps its value. Otherwise this channel's values are copied into it, with YN off
            // during the copy.
            foreach (Lingks l in QuanJu.LinkArray)
            {
                if (l != this && (bool)l.GetValue(linkDP))
                    return;
            }
            DependencyObject source = getLinkSource(linkDP.Name);
            DependencyProperty ynDP = getYNProperty(source);
            bool yn = (bool)source.GetValue(ynDP);
            source.SetValue(ynDP, false);
            foreach (DependencyProperty dp in chDPs)
                source.SetValue(dp, target.GetValue(dp));
            source.SetValue(ynDP, yn);
        }

        /// <summary>
        /// Anything that is neither Channels nor Channels_out is treated as DEQ_CH.
        /// </summary>
        private static DependencyProperty getYNProperty(DependencyObject target)
        {
            if (target is Channels)
                return Channels.YNProperty;
            if (target is Channels_out)
                return Channels_out.YNProperty;
            return DEQ_CH.YNProperty;
        }

        /// <summary>
        /// Numbers outside 1..8 give null, which setLinkBinding treats as nothing to bind.
        /// </summary>
        private static DEQ_CH getDEQ_CH(int td)
        {
            switch (td)
            {
                case 1: return QuanJu.CH1_DEQ;
                case 2: return QuanJu.CH2_DEQ;
                case 3: return QuanJu.CH3_DEQ;
                case 4: return QuanJu.CH4_DEQ;
                case 5: return QuanJu.CH5_DEQ;
                case 6: return QuanJu.CH6_DEQ;
                case 7: return QuanJu.CH7_DEQ;
                case 8: return QuanJu.CH8_DEQ;
                default: return null;
            }
        }
    }
}
