/*
 * Input-channel strip control that turns a linear level V into a slider position in dB and
 * animates sl_ani to it. Changes to V start a new animation. Changes to Volume go through
 * setFixedGain, which updates the dB offset maxdB and re-animates only when that offset actually
 * changes. A left click on the custom-name area is re-raised as the bubbling routed event
 * CustomNameMouseLeftDown, with this control as its source.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// Interaction logic for InSignalView.xaml
    /// </summary>
    public partial class InSignalView : UserControl
    {
        public InSignalView()
        {
            this.InitializeComponent();
            // Pointing DataContext at the control itself lets the XAML bind straight to its own
            // properties, such as InName and CustomName.
            this.DataContext = this;
           
        }
        
        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }

        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(InSignalView), new UIPropertyMetadata(0.0, new PropertyChangedCallback(VPropertyChanged)));
        
        public double Volume
        {
            get { return (double)GetValue(VolumeProperty); }
            set { SetValue(VolumeProperty, value); }
        }

        /// <summary>
        /// Volume does not move the slider directly; it only sets the dB offset that
        /// getAnimationValue adds.
        /// </summary>
        public static readonly DependencyProperty VolumeProperty = DependencyProperty.Register("Volume", typeof(double), typeof(InSignalView), new UIPropertyMetadata(0.0, new PropertyChangedCallback(VolPropertyChanged)));
        
        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }
       
        /// <summary>
        /// State has no change callback in this control, so setting it triggers no code here.
        /// </summary>
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(int), typeof(InSignalView), new UIPropertyMetadata(-1));
        
        public string InName
        {
            get { return (string)GetValue(InNameProperty); }
            set { SetValue(InNameProperty, value); }
        }
        public static readonly DependencyProperty InNameProperty = DependencyProperty.Register("InName", typeof(string), typeof(InSignalView), new UIPropertyMetadata("Input"));

        public string CustomName
        {
            get { return (string)GetValue(CustomNameProperty); }
            set { SetValue(CustomNameProperty, value); }
        }
        public static readonly DependencyProperty CustomNameProperty = DependencyProperty.Register("CustomName", typeof(string), typeof(InSignalView), new UIPropertyMetadata(""));

       

        /// <summary>
        /// Bubbling strategy, so any ancestor can handle clicks on the custom name, either with
        /// AddHandler or with the CLR wrapper below.
        /// </summary>
        public static readonly RoutedEvent CustomNameMouseLeftDownEvent = EventManager.RegisterRoutedEvent("CustomNameMouseLeftDown",
                RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(InSignalView));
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

        /// <summary>
        /// This is the dB offset added to every slider target. It mirrors Volume, clamped at 0.
        /// </summary>
        private double maxdB;

        private bool isFixedGain = true;

        /// <summary>
        /// A positive Volume becomes the offset, e.g. Volume 6 gives maxdB 6, and zero or negative
        /// gives 0. The slider is re-animated only when the offset changes, so going from -3 to -5
        /// (both 0) moves nothing.
        /// </summary>
        private void setFixedGain()
        {
           double temp = maxdB;
            if (Volume > 0)
            {
                maxdB = Volume;
            }
            else 
            {
                maxdB = 0;
            }
            if (temp != maxdB)
            {
                startAnimation();
            }
        }

        /// <summary>
        /// This runs a 0.12 s animation of the slider value. SnapshotAndReplace starts from the
        /// current animated value and drops any running animation, so rapid V updates glide without
        /// jumping back. HoldEnd keeps the target value after the animation finishes.
        /// </summary>
        private void startAnimation()
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = TimeSpan.FromSeconds(0.12);
            animation.FillBehavior = FillBehavior.HoldEnd;
            animation.To = getAnimationValue();
            sl_ani.BeginAnimation(Slider.ValueProperty, animation,HandoffBehavior.SnapshotAndReplace);         
        }
        /// <summary>
        /// The target is 20·log10(V) + maxdB. For example, V=0.5 with maxdB=0 gives about -6.02,
        /// and V=1 with maxdB=6 gives 6. V of 0 or below returns -40, because the logarithm is
        /// undefined there.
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

        private static void VPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        { 
            InSignalView s = obj as InSignalView; 
            s.startAnimation();
        }
        private static void VolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            InSignalView s = obj as InSignalView;
            s.setFixedGain();
        }
        
        /// <summary>
        /// The event is raised with the whole control as its source, so handlers get this strip
        /// instead of the inner element that was clicked.
        /// </summary>
        private void CustomName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Raise_CustomNameMouseLeftDownEvent(this);
        }
       
    }
    
}
