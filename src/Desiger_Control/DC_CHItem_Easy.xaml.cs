/*
 * A WPF user control that shows one channel's name, number, volume, mute and state, plus an
 * animated output level meter. Assigning CHInfo runs setCHInfo. That method takes the channel's
 * name and maximum gain, points the volume, mute and state labels at the channel object, and binds
 * V one-way to its OutSignal. Every change to V then moves the meter's progress bar to a dB
 * reading offset by maxdB.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// DC_CHItem_Easy.xaml 的交互逻辑
    /// </summary>
    public partial class DC_CHItem_Easy : UserControl
    {

        public DC_CHItem_Easy()
        {
            InitializeComponent();
            // Until CHInfo arrives, these labels resolve their XAML bindings against this
            // control's own properties; setCHInfo later repoints them at the channel object.
            la_vol.DataContext = this;
            cb_mute.DataContext = this;
            la_state.DataContext = this;
        }
        /// <summary>
        /// Offset in dB subtracted from every meter reading. It starts at 37 and is replaced by the
        /// channel's MaxGain whenever setCHInfo runs with a non-null CHInfo.
        /// </summary>
        double maxdB = 37;
        public static readonly DependencyProperty CHInfoProperty =
           DependencyProperty.Register("CHInfo", typeof(EQGroup_Info), typeof(DC_CHItem_Easy),
           new UIPropertyMetadata(null, MyPropertyChanged));

        public EQGroup_Info CHInfo
        {
            set { SetValue(CHInfoProperty, value); }
            get { return (EQGroup_Info)GetValue(CHInfoProperty); }
        }

        /// <summary>
        /// V carries the raw output signal; each change goes through SignalPropertyChanged and
        /// restarts the meter animation.
        /// </summary>
        public static readonly DependencyProperty VProperty =
          DependencyProperty.Register("V", typeof(double), typeof(DC_CHItem_Easy),
          new UIPropertyMetadata(0.0, SignalPropertyChanged));

        public double V
        {
            set { SetValue(VProperty, value); }
            get { return (double)GetValue(VProperty); }
        }

        public static readonly DependencyProperty DeviceNameProperty =
        DependencyProperty.Register("DeviceName", typeof(string), typeof(DC_CHItem_Easy),
        new UIPropertyMetadata("Digital Audio Power Amplifier"));

        public string DeviceName
        {
            set { SetValue(DeviceNameProperty, value); }
            get { return (string)GetValue(DeviceNameProperty); }
        }
        public static readonly DependencyProperty CHProperty =
       DependencyProperty.Register("CH", typeof(Int32), typeof(DC_CHItem_Easy),
       new UIPropertyMetadata(0));

        public int CH
        {
            set { SetValue(CHProperty, value); }
            get { return (int)GetValue(CHProperty); }
        }

        public static readonly DependencyProperty StateProperty =
         DependencyProperty.Register("State", typeof(Int32), typeof(DC_CHItem_Easy),
         new UIPropertyMetadata(0));

        public int State
        {
            set { SetValue(StateProperty, value); }
            get { return (int)GetValue(StateProperty); }
        }

        public static readonly DependencyProperty VolProperty =
          DependencyProperty.Register("Vol", typeof(double), typeof(DC_CHItem_Easy), new PropertyMetadata(-10.0));

        public double Vol
        {
            set { SetValue(VolProperty, value); }
            get { return (double)GetValue(VolProperty); }
        }

        public static readonly DependencyProperty MuteProperty =
          DependencyProperty.Register("Mute", typeof(bool), typeof(DC_CHItem_Easy),
          new UIPropertyMetadata(false));

        public bool Mute
        {
            set { SetValue(MuteProperty, value); }
            get { return (bool)GetValue(MuteProperty); }
        }
        private static void SignalPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var user = obj as DC_CHItem_Easy;
            user.startOutAnimation();
        }
        private void startOutAnimation()
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromSeconds(0.15));
            animation.FillBehavior = FillBehavior.HoldEnd;
            // Converts amplitude to dB, then shifts it by maxdB. With maxdB 37, V = 100 gives 20·2
            // − 37 = 3 and V = 1 gives −37. Zero or negative input has no logarithm, so the meter
            // drops to a floor of −40 instead.
            if (V > 0)
                animation.To = Math.Log10(V) * 20 - maxdB;
            else
                animation.To = -40;
            // SnapshotAndReplace starts each new animation from the bar's current animated value,
            // so rapid updates glide rather than jump. HoldEnd keeps the bar at the target once
            // the 0.15 s run ends.
            pb_out.BeginAnimation(ProgressBar.ValueProperty, animation, HandoffBehavior.SnapshotAndReplace);
        }
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var user = obj as DC_CHItem_Easy;
            // Only CHInfo registers this callback, so any other name falls through with no action.
            switch (e.Property.Name)
            {
                case "CHInfo":
                    user.setCHInfo();
                    break;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
        public void setCHInfo()
        {
            if (CHInfo != null)
            {
                maxdB = CHInfo.SGInfo.MaxGain;
                la_name.Content = CHInfo.SGInfo.Name;
                // SGInfo.CH is counted from zero while the label counts from one, so CH 0 is shown
                // as "CH1".
                la_ch.Content = "CH" + (CHInfo.SGInfo.CH+1);

                la_vol.DataContext = CHInfo;
                cb_mute.DataContext = CHInfo;
                la_state.DataContext = CHInfo;
                // One-way binding: when the channel object reports a new OutSignal it flows into V
                // and moves the meter, and nothing is written back.
                Binding b = new Binding();
                b.Source =CHInfo;
                b.Path = new PropertyPath("OutSignal");
                b.Mode = BindingMode.OneWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.SetBinding(VProperty, b);
            }
        }
    }
}
