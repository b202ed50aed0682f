/*
 * Input-channel strip control that animates the slider sl_ani to the dB level of the linear value
 * V. A State of 0 lights the clip indicator SCB_Clip, and any other State dims it. V and State
 * each reach their update method through a static property-changed callback. A left click on the
 * custom-name area is re-raised as the bubbling routed event CustomNameMouseLeftDown, with this
 * control as its source.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// Interaction logic for InSignal_TY.xaml
    /// </summary>
    public partial class InSignal_TY : UserControl
    {
        public InSignal_TY()
        {
            this.InitializeComponent();
            // DataContext is set to the control itself so that its XAML binds directly to V,
            // InName and CustomName.
            this.DataContext = this;
        }
        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(InSignal_TY), new UIPropertyMetadata(0.0, new PropertyChangedCallback(VPropertyChanged)));

        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }
        /// <summary>
        /// With a default of -1 the callback does not run until State is first set to another
        /// value, so the clip indicator keeps its initial opacity until then.
        /// </summary>
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(int), typeof(InSignal_TY), new UIPropertyMetadata(-1,new PropertyChangedCallback(StatePropertyChanged)));

        public string InName
        {
            get { return (string)GetValue(InNameProperty); }
            set { SetValue(InNameProperty, value); }
        }
        public static readonly DependencyProperty InNameProperty = DependencyProperty.Register("InName", typeof(string), typeof(InSignal_TY), new UIPropertyMetadata("Input"));

        public string CustomName
        {
            get { return (string)GetValue(CustomNameProperty); }
            set { SetValue(CustomNameProperty, value); }
        }
        public static readonly DependencyProperty CustomNameProperty = DependencyProperty.Register("CustomName", typeof(string), typeof(InSignal_TY), new UIPropertyMetadata(""));

        /// <summary>
        /// This offset is added in getAnimationValue. It starts at 0, so for example V=0.1 maps to
        /// -20.
        /// </summary>
        double maxdB=0;

        /// <summary>
        /// Bubbling routed event, so parents of the control can handle a click on the custom name.
        /// </summary>
        public static readonly RoutedEvent CustomNameMouseLeftDownEvent = EventManager.RegisterRoutedEvent("CustomNameMouseLeftDown",
                RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(InSignal_TY));
        /// <summary>
        /// CLR 事件包装
        /// </summary>
        public event RoutedEventHandler CustomNameMouseLeftDown
        {
            add { this.AddHandler(CustomNameMouseLeftDownEvent, value); }
            remove { this.RemoveHandler(CustomNameMouseLeftDownEvent, value); }
        }
        /// <summary>
        /// 触发CustomNameMouseLeftDown事件
        /// </summary>
        private void Raise_CustomNameMouseLeftDownEvent(object Soure)
        {
            //触发事件需要构造RoutedEventArgs
            RoutedEventArgs arg = new RoutedEventArgs(CustomNameMouseLeftDownEvent, Soure);
            this.RaiseEvent(arg);
        }
      

        private static void VPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            InSignal_TY s = obj as InSignal_TY;          
            s.startAnimation();
        }

        private static void StatePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            InSignal_TY s = obj as InSignal_TY;
            s.setState();
        }

        /// <summary>
        /// This is a 0.12 s slide toward the new level. SnapshotAndReplace continues from the
        /// current animated value instead of restarting, and HoldEnd keeps the end value.
        /// </summary>
        private void startAnimation()
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = TimeSpan.FromSeconds(0.12);
            animation.FillBehavior = FillBehavior.HoldEnd;
            animation.To = getAnimationValue();
            sl_ani.BeginAnimation(Slider.ValueProperty, animation, HandoffBehavior.SnapshotAndReplace);           
        }

        /// <summary>
        /// The position is 20·log10(V) + maxdB. With maxdB=0, V=0.01 gives -40, the same value
        /// returned for V of 0 or below, where the logarithm cannot be taken.
        /// </summary>
        private double getAnimationValue()
        {
            if (V > 0)
            {
                return Math.Log10(V) * 20 + maxdB;
            }
            else
            {
                return -40;
            }
        }
        /// <summary>
        /// The event is raised with this control as source rather than the clicked inner element.
        /// </summary>
        private void CustomName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Raise_CustomNameMouseLeftDownEvent(this);
        }

        /// <summary>
        /// Only State 0 shows the indicator at full opacity. Every other value, including the
        /// default -1, dims it to 0.1.
        /// </summary>
        private void setState()
        {
            SCB_Clip.Opacity = State == 0 ? 1.0 : 0.1;
        }
    }
   
}
