/*
 * A WPF control that shows an output level as an animated bar with amplitude, temperature-like and
 * state readouts, a mute toggle and a custom name. Each change to V starts a short animation that
 * moves the sl_ani slider to V in decibels relative to maxdB. setMaxV sets that reference, while
 * setNoneT, setNoneA and setOnlySignalBar cut the display down for outputs without those readings.
 * Clicking the custom name raises a bubbling routed event for parent elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// OutSignalView.xaml 的交互逻辑
    /// </summary>
    public partial class OutSignalView : UserControl
    {
        public OutSignalView()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// Reference level in decibels that is subtracted from V's level, so V at the reference
        /// shows 0 on the bar. setMaxV replaces the default.
        /// </summary>
        private double maxdB = 38;

        public bool isMute
        {
            get { return (bool)GetValue(isMuteProperty); }
            set { SetValue(isMuteProperty, value); }
        }

        public bool MuteEnabled
        {
            get { return (bool)GetValue(MuteEnabledProperty); }
            set { SetValue(MuteEnabledProperty, value); }
        }

        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }

        public double A
        {
            get { return (double)GetValue(AProperty); }
            set { SetValue(AProperty, value); }
        }

        public double T
        {
            get { return (double)GetValue(TProperty); }
            set { SetValue(TProperty, value); }
        }

        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public string OutName
        {
            get { return (string)GetValue(OutNameProperty); }
            set { SetValue(OutNameProperty, value); }
        }

        public string CustomName
        {
            get { return (string)GetValue(CustomNameProperty); }
            set { SetValue(CustomNameProperty, value); }
        }

        public static readonly RoutedEvent CustomNameMouseLeftDownEvent =
            EventManager.RegisterRoutedEvent("CustomNameMouseLeftDown", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(OutSignalView));

        public event RoutedEventHandler CustomNameMouseLeftDown
        {
            add { this.AddHandler(CustomNameMouseLeftDownEvent, value); }
            remove { this.RemoveHandler(CustomNameMouseLeftDownEvent, value); }
        }

        private void Raise_CustomNameMouseLeftDownEvent(object Soure)
        {
            RoutedEventArgs newEventArgs =
                new RoutedEventArgs(OutSignalView.CustomNameMouseLeftDownEvent, Soure);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Converts a linear maximum to decibels, for example maxV 100 gives 40. Only positive maxV
        /// gives a finite result. The bar uses the new reference from the next V change onward.
        /// </summary>
        public void setMaxV(double maxV) {
            this.maxdB = Math.Log10(maxV) * 20;
        }


        /// <summary>
        /// Clearing the bindings first keeps later T updates from overwriting the "---"
        /// placeholder.
        /// </summary>
        public void setNoneT()
        {
            BindingOperations.ClearAllBindings(la_T);
            la_T.Content = "---";
        }

        /// <summary>
        /// Clearing the bindings first keeps later A updates from overwriting the "---"
        /// placeholder.
        /// </summary>
        public void setNoneA()
        {
            BindingOperations.ClearAllBindings(la_A);
            la_A.Content = "---";
        }

        /// <summary>
        /// Collapses the state, readouts and mute box so only the level bar takes space.
        /// </summary>
        public void setOnlySignalBar() {
            boder_state.Visibility = Visibility.Collapsed;
            la_A.Visibility = Visibility.Collapsed;
            la_T.Visibility = Visibility.Collapsed;
            cb_mute.Visibility = Visibility.Collapsed;

        }


        public static readonly DependencyProperty isMuteProperty =
            DependencyProperty.Register("isMute", typeof(bool), typeof(OutSignalView), new UIPropertyMetadata(false));

        public static readonly DependencyProperty MuteEnabledProperty =
            DependencyProperty.Register("MuteEnabled", typeof(bool), typeof(OutSignalView), new UIPropertyMetadata(true));


        /// <summary>
        /// Each change of V drives the bar animation through VPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty VProperty =
            DependencyProperty.Register("V", typeof(double), typeof(OutSignalView),
                new UIPropertyMetadata((double)0, new PropertyChangedCallback(VPropertyChanged)));

        public static readonly DependencyProperty AProperty =
            DependencyProperty.Register("A", typeof(double), typeof(OutSignalView), new UIPropertyMetadata((double)0));

        public static readonly DependencyProperty TProperty =
            DependencyProperty.Register("T", typeof(double), typeof(OutSignalView), new UIPropertyMetadata((double)0));

        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(int), typeof(OutSignalView), new UIPropertyMetadata(0));

        public static readonly DependencyProperty OutNameProperty =
            DependencyProperty.Register("OutName", typeof(string), typeof(OutSignalView),
                new UIPropertyMetadata("Output"));

        public static readonly DependencyProperty CustomNameProperty =
            DependencyProperty.Register("CustomName", typeof(string), typeof(OutSignalView),
                new UIPropertyMetadata(""));

        /// <summary>
        /// Example with maxdB 38: V 10 targets 20 - 38 = -18, and V 0 or below targets -40. Small
        /// positive V can go below -40 because the value is not clamped here. HoldEnd keeps the bar
        /// at the target. SnapshotAndReplace starts from the bar's current animated position, so
        /// rapid updates move smoothly without jumping.
        /// </summary>
        private void startAnimation()
        {
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            doubleAnimation.Duration = TimeSpan.FromSeconds(0.12);
            doubleAnimation.FillBehavior = FillBehavior.HoldEnd;
            if (V > 0)
            {
                doubleAnimation.To = Math.Log10(V) * 20 - maxdB;
            }
            else
            {
                doubleAnimation.To = -40;
            }
            this.sl_ani.BeginAnimation(Slider.ValueProperty, doubleAnimation, HandoffBehavior.SnapshotAndReplace);
        }

        private static void VPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OutSignalView my = obj as OutSignalView;
            my.startAnimation();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// Raises the bubbling event with this control as the source.
        /// </summary>
        private void CustomName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Raise_CustomNameMouseLeftDownEvent(this);
        }
    }
}
