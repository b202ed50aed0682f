/*
 * Shows one amplifier channel as a row with name, volume, delay, phase, mute, state and two
 * animated level bars. Assigning CHInfo runs setCHInfo, which points the labels and checkboxes at
 * that object and binds its InSignal and OutSignal into this control's InSignal and V. Each later
 * change of those two values fires SignalPropertyChanged, which animates the input or output bar
 * to a decibel value. The output bar is also shifted down by the channel's MaxGain, which
 * setCHInfo copies into maxdB.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// DC_CHItem.xaml 的交互逻辑
    /// </summary>
    public partial class DC_CHItem : UserControl
    {

        /// <summary>
        /// Decibel amount taken off the output level, so the out bar runs from about -maxdB up to
        /// 0; 38 is used only until setCHInfo copies the channel's MaxGain.
        /// </summary>
        private double maxdB = 38;

        /// <summary>
        /// Changing CHInfo runs setCHInfo through MyPropertyChanged; assigning the same object
        /// again raises no change and so does not rebind.
        /// </summary>
        public static readonly DependencyProperty CHInfoProperty =
            DependencyProperty.Register("CHInfo", typeof(EQGroup_Info), typeof(DC_CHItem),
            new UIPropertyMetadata(null, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// InSignal and V share one callback, which tells them apart by property name and drives
        /// the input or output bar.
        /// </summary>
        public static readonly DependencyProperty InSignalProperty =
            DependencyProperty.Register("InSignal", typeof(double), typeof(DC_CHItem),
            new UIPropertyMetadata((double)0, new PropertyChangedCallback(SignalPropertyChanged)));
        public static readonly DependencyProperty VProperty =
            DependencyProperty.Register("V", typeof(double), typeof(DC_CHItem),
            new UIPropertyMetadata((double)0, new PropertyChangedCallback(SignalPropertyChanged)));
        public static readonly DependencyProperty DeviceNameProperty =
            DependencyProperty.Register("DeviceName", typeof(string), typeof(DC_CHItem),
            new UIPropertyMetadata("Digital Audio Power Amplifier"));
        public static readonly DependencyProperty CHProperty =
            DependencyProperty.Register("CH", typeof(int), typeof(DC_CHItem),
            new UIPropertyMetadata(0));
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(int), typeof(DC_CHItem),
            new UIPropertyMetadata(0));
        /// <summary>
        /// Delay defaults to 2 and Vol to -10 while the control has no CHInfo.
        /// </summary>
        public static readonly DependencyProperty DelayProperty =
            DependencyProperty.Register("Delay", typeof(double), typeof(DC_CHItem),
            new PropertyMetadata((double)2));
        public static readonly DependencyProperty VolProperty =
            DependencyProperty.Register("Vol", typeof(double), typeof(DC_CHItem),
            new PropertyMetadata((double)-10));
        public static readonly DependencyProperty MuteProperty =
            DependencyProperty.Register("Mute", typeof(bool), typeof(DC_CHItem),
            new UIPropertyMetadata(false));
        public static readonly DependencyProperty PhaseProperty =
            DependencyProperty.Register("Phase", typeof(bool), typeof(DC_CHItem),
            new UIPropertyMetadata(false));

        public DC_CHItem()
        {
            InitializeComponent();
            // Until CHInfo is set, these five elements resolve their bindings against this
            // control's own properties; setCHInfo later swaps their context for the channel
            // object.
            la_vol.DataContext = this;//自己的
            la_delay.DataContext = this;//自己的
            cb_phase.DataContext = this;//自己的
            cb_mute.DataContext = this;//自己的
            la_state.DataContext = this;
        }

        public EQGroup_Info CHInfo
        {
            get { return (EQGroup_Info)GetValue(CHInfoProperty); }
            set { SetValue(CHInfoProperty, value); }
        }

        public double InSignal
        {
            get { return (double)GetValue(InSignalProperty); }
            set { SetValue(InSignalProperty, value); }
        }

        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }
        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }

        public int CH
        {
            get { return (int)GetValue(CHProperty); }
            set { SetValue(CHProperty, value); }
        }

        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }
        public double Delay
        {
            get { return (double)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }
        public double Vol
        {
            get { return (double)GetValue(VolProperty); }
            set { SetValue(VolProperty, value); }
        }
        public bool Mute
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }
        public bool Phase
        {
            get { return (bool)GetValue(PhaseProperty); }
            set { SetValue(PhaseProperty, value); }
        }

        private static void SignalPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DC_CHItem dccha = obj as DC_CHItem;
            switch (e.Property.Name)
            {
                case "InSignal":
                    dccha.startInAnimation();
                    break;
                case "V":
                    dccha.startOutAnimation();
                    break;
            }
        }

        private void startInAnimation()
        {
            DoubleAnimation iDA = new DoubleAnimation();
            // Each new value starts a 0.15 s animation. HoldEnd keeps the bar at the target
            // afterwards, and SnapshotAndReplace starts from the bar's current animated position,
            // so rapid updates glide instead of jumping.
            iDA.Duration = new System.Windows.Duration(TimeSpan.FromSeconds(0.15));
            iDA.FillBehavior = FillBehavior.HoldEnd;
            if (InSignal > 0)
            {
                // Converts a linear amplitude to decibels: InSignal 0.1 gives 20 × -1 = -20, and 1
                // gives 0.
                iDA.To = Math.Log10(InSignal) * 20;
            }
            else
            {
                // Log10 has no real value at zero or below, so silence is drawn at -40.
                iDA.To = -40;
            }
            pb_In.BeginAnimation(ProgressBar.ValueProperty, iDA, HandoffBehavior.SnapshotAndReplace);
        }

        private void startOutAnimation()
        {
            DoubleAnimation iDA = new DoubleAnimation();
            iDA.Duration = new System.Windows.Duration(TimeSpan.FromSeconds(0.15));
            iDA.FillBehavior = FillBehavior.HoldEnd;
            if (V > 0)
            {
                // With maxdB 38, V 10 gives 20 × 1 - 38 = -18, and V about 79.4 gives about 0, the
                // top of the range.
                iDA.To = Math.Log10(V) * 20 - maxdB;//-maxdB到0
            }
            else
            {
                iDA.To = -40;
            }
            pb_out.BeginAnimation(ProgressBar.ValueProperty, iDA, HandoffBehavior.SnapshotAndReplace);
        }

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DC_CHItem dccha = obj as DC_CHItem;
            switch (e.Property.Name)
            {
                case "CHInfo":
                    dccha.setCHInfo();
                    break;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Does nothing when CHInfo is null, so contexts and bindings from an earlier channel stay
        /// in place.
        /// </summary>
        public void setCHInfo()
        {
            if (CHInfo != null)
            {
                maxdB = CHInfo.SGInfo.MaxGain;
                la_name.Content = CHInfo.SGInfo.Name;
                // SGInfo.CH is zero-based. The parentheses add 1 before concatenation, so CH 0
                // shows as -CH1 rather than -CH01.
                la_name.Tag = "-CH" + (CHInfo.SGInfo.CH + 1);

                la_vol.DataContext = CHInfo;
                la_delay.DataContext = CHInfo;
                cb_phase.DataContext = CHInfo;
                cb_mute.DataContext = CHInfo;
                la_state.DataContext = CHInfo;
                //绑定 InSignal 和 OutSignal 就不需要在代码中写TimeInt了
                Binding BD_InSignal = new Binding("InSignal");
                BD_InSignal.Source = CHInfo;
                BD_InSignal.Mode = BindingMode.OneWay;
                BD_InSignal.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
                // SetBinding replaces any earlier binding on InSignal, so after a channel switch
                // only the new CHInfo feeds the input bar.
                this.SetBinding(InSignalProperty, BD_InSignal);

                Binding BD_OutSignal = new Binding("OutSignal");
                BD_OutSignal.Source = CHInfo;
                BD_OutSignal.Mode = BindingMode.OneWay;
                BD_OutSignal.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
                // OutSignal feeds V rather than a property of the same name, which is why the
                // output animation is keyed on the name V.
                this.SetBinding(VProperty, BD_OutSignal);

            }
        }

    }
}
