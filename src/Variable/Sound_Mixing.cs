/*
 * Holds one input channel's row of the routing matrix as WPF dependency properties: a volume and a
 * mute flag for each of outputs 1 to 4. All eight of these properties share MixPropertyChanged.
 * When a value changes locally, that callback sends the output's current volume and mute together
 * in one FLAG_ROUTING packet. YN switches sending on or off for the whole row. TDNums names the
 * input channel, so it must be set before value changes are expected to reach the device.
 */
using System.Windows;
using System.Windows.Data;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 输入通道的矩阵混音数据（每个输入通道到输出1~4的音量与开关）
    /// </summary>
    public class Sound_Mixing : DependencyObject
    {
        /// <summary>
        /// Defaults to true; while it is false, the mix properties can be assigned without any
        /// packet being sent.
        /// </summary>
        public static readonly DependencyProperty YNProperty =
            DependencyProperty.Register(nameof(YN), typeof(bool), typeof(Sound_Mixing), new PropertyMetadata(true));
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }

        /// <summary>
        /// WPF calls the callback only when the effective value changes, so assigning the same
        /// volume again sends nothing.
        /// </summary>
        public static readonly DependencyProperty Vol_Mix1Property =
            DependencyProperty.Register(nameof(Vol_Mix1), typeof(double), typeof(Sound_Mixing), new PropertyMetadata(0.0, new PropertyChangedCallback(MixPropertyChanged)));
        public double Vol_Mix1
        {
            get { return (double)GetValue(Vol_Mix1Property); }
            set { SetValue(Vol_Mix1Property, value); }
        }
        public static readonly DependencyProperty Vol_Mix2Property =
            DependencyProperty.Register(nameof(Vol_Mix2), typeof(double), typeof(Sound_Mixing), new PropertyMetadata(0.0, new PropertyChangedCallback(MixPropertyChanged)));
        public double Vol_Mix2
        {
            get { return (double)GetValue(Vol_Mix2Property); }
            set { SetValue(Vol_Mix2Property, value); }
        }
        public static readonly DependencyProperty Vol_Mix3Property =
            DependencyProperty.Register(nameof(Vol_Mix3), typeof(double), typeof(Sound_Mixing), new PropertyMetadata(0.0, new PropertyChangedCallback(MixPropertyChanged)));
        public double Vol_Mix3
        {
            get { return (double)GetValue(Vol_Mix3Property); }
            set { SetValue(Vol_Mix3Property, value); }
        }
        public static readonly DependencyProperty Vol_Mix4Property =
            DependencyProperty.Register(nameof(Vol_Mix4), typeof(double), typeof(Sound_Mixing), new PropertyMetadata(0.0, new PropertyChangedCallback(MixPropertyChanged)));
        public double Vol_Mix4
        {
            get { return (double)GetValue(Vol_Mix4Property); }
            set { SetValue(Vol_Mix4Property, value); }
        }

        /// <summary>
        /// A true mute is sent as 1 and false as 0.
        /// </summary>
        public static readonly DependencyProperty Mute_Mix1Property =
            DependencyProperty.Register(nameof(Mute_Mix1), typeof(bool), typeof(Sound_Mixing), new PropertyMetadata(false, new PropertyChangedCallback(MixPropertyChanged)));
        public bool Mute_Mix1
        {
            get { return (bool)GetValue(Mute_Mix1Property); }
            set { SetValue(Mute_Mix1Property, value); }
        }
        public static readonly DependencyProperty Mute_Mix2Property =
            DependencyProperty.Register(nameof(Mute_Mix2), typeof(bool), typeof(Sound_Mixing), new PropertyMetadata(false, new PropertyChangedCallback(MixPropertyChanged)));
        public bool Mute_Mix2
        {
            get { return (bool)GetValue(Mute_Mix2Property); }
            set { SetValue(Mute_Mix2Property, value); }
        }
        public static readonly DependencyProperty Mute_Mix3Property =
            DependencyProperty.Register(nameof(Mute_Mix3), typeof(bool), typeof(Sound_Mixing), new PropertyMetadata(false, new PropertyChangedCallback(MixPropertyChanged)));
        public bool Mute_Mix3
        {
            get { return (bool)GetValue(Mute_Mix3Property); }
            set { SetValue(Mute_Mix3Property, value); }
        }
        public static readonly DependencyProperty Mute_Mix4Property =
            DependencyProperty.Register(nameof(Mute_Mix4), typeof(bool), typeof(Sound_Mixing), new PropertyMetadata(false, new PropertyChangedCallback(MixPropertyChanged)));
        public bool Mute_Mix4
        {
            get { return (bool)GetValue(Mute_Mix4Property); }
            set { SetValue(Mute_Mix4Property, value); }
        }

        /// <summary>
        /// 输入通道编号
        /// </summary>
        public int TDNums;

        /// <summary>
        /// 混音点改变：发送该输入通道到第duan个输出的音量与开关（Segment=duan，与RD_All.setSound_MixData对应）
        /// </summary>
        private static void MixPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The cast cannot yield null here because the callback is registered only on
            // Sound_Mixing properties.
            Sound_Mixing mix = obj as Sound_Mixing;
            // Values on a property that currently has a data binding are not sent, and nothing is
            // sent while YN is false.
            if (!mix.YN || BindingOperations.IsDataBound(obj, e.Property)) return;
            // The output index comes from the last character of the property name: "Vol_Mix3"
            // gives '3' - '1' = 2. Renaming a property without keeping its trailing digit breaks
            // this mapping.
            int duan = e.Property.Name[e.Property.Name.Length - 1] - '1';
            // Both properties of the same output are read, so changing Mute_Mix2 also sends
            // Vol_Mix2's current value; any index other than 0 to 2 falls to output 4.
            DependencyProperty vol = duan == 0 ? Vol_Mix1Property : duan == 1 ? Vol_Mix2Property : duan == 2 ? Vol_Mix3Property : Vol_Mix4Property;
            DependencyProperty mute = duan == 0 ? Mute_Mix1Property : duan == 1 ? Mute_Mix2Property : duan == 2 ? Mute_Mix3Property : Mute_Mix4Property;
            Struct_test.routing_matrix matrix = new Struct_test.routing_matrix();
            // The double volume is narrowed to float for the packet.
            matrix.vol_matrix.vol = (float)(double)mix.GetValue(vol);
            matrix.mute_matrix.mute = (byte)((bool)mix.GetValue(mute) ? 1 : 0);
            // TDNums and the zero-based output index are both cast to byte as the packet's two
            // channel parameters.
            UDP.SendStruct(Struct_test.Gongneng.FLAG_ROUTING, (byte)mix.TDNums, (byte)duan, matrix);
        }
    }
}
