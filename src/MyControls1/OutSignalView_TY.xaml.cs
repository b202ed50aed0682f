/*
 * A WPF user control that shows one output channel: a level readout with an animated slider, a row
 * of status indicators, a mute check box and name fields. The constructor sets DataContext to the
 * control itself, so XAML bindings read its own dependency properties. A change of V writes a
 * rounded number to a label and animates a slider toward a dB figure measured against maxdB, so
 * setMaxV has to be called before levels arrive for the scale to match. State, CPCR, Bridge and
 * IsHasBridge share one static callback that sets indicator opacities, and a click on the custom
 * name is re-raised as a bubbling routed event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls1 
{
    /// <summary>
    /// OutSignalView_TY.xaml 的交互逻辑
    /// </summary>
    public partial class OutSignalView_TY : UserControl
    {
        /// <summary>
        /// Default false and no change callback, so setting it runs no code in this class.
        /// </summary>
        public static readonly DependencyProperty isMuteProperty
            = DependencyProperty.Register("isMute", typeof(bool),
                 typeof(上位机控制程序1.MyControls1.OutSignalView_TY), new UIPropertyMetadata((bool)false));
        public bool isMute
        {
            set { SetValue(isMuteProperty, value); }
            get { return (bool)GetValue(isMuteProperty); }
        }

        /// <summary>
        /// Default true and no change callback.
        /// </summary>
        public static readonly DependencyProperty MuteEnabledProperty
          = DependencyProperty.Register("MuteEnabled", typeof(bool),
                    typeof(上位机控制程序1.MyControls1.OutSignalView_TY), new UIPropertyMetadata((bool)true));
        public bool MuteEnabled
        {
            set { SetValue(MuteEnabledProperty, value); }
            get { return (bool)GetValue(MuteEnabledProperty); }
        }

        /// <summary>
        /// VPropertyChanged runs on each change of V and restarts the level animation; the default
        /// 0 takes the non-positive branch of startAnimation.
        /// </summary>
        public static readonly DependencyProperty VProperty
            = DependencyProperty.Register("V", typeof(double),
                typeof(上位机控制程序1.MyControls1.OutSignalView_TY), new UIPropertyMetadata((double)0, new PropertyChangedCallback(VPropertyChanged)));
        public double V
        {
            set { SetValue(VProperty, value); }
            get { return (double)this.GetValue(VProperty); }
        }

        public static readonly DependencyProperty AProperty
            = DependencyProperty.Register("A", typeof(double),
                typeof(上位机控制程序1.MyControls1.OutSignalView_TY), new UIPropertyMetadata((double)0));
        public double A
        {
            set { SetValue(AProperty, value); }
            get { return (double)GetValue(AProperty); }
        }

        /// <summary>
        /// Default 0; setNoneT replaces whatever la_T shows with a placeholder and removes its
        /// bindings.
        /// </summary>
        public static readonly DependencyProperty TProperty
            = DependencyProperty.Register("T", typeof(double),
                typeof(上位机控制程序1.MyControls1.OutSignalView_TY), new UIPropertyMetadata((double)0));
        public double T
        {
            set { SetValue(TProperty, value); }
            get { return (double)GetValue(TProperty); }
        }

        /// <summary>
        /// Routed to MyPropertyChanged, which calls setState; only the values 1 to 9 light an
        /// indicator.
        /// </summary>
        public static readonly DependencyProperty StateProperty
            = DependencyProperty.Register("State", typeof(int),
                typeof(上位机控制程序1.MyControls1.OutSignalView_TY), new UIPropertyMetadata((int)0, new PropertyChangedCallback(MyPropertyChanged)));
        public int State
        {
            set { SetValue(StateProperty, value); }
            get { return (int)GetValue(StateProperty); }
        }

        public static readonly DependencyProperty OutNameProperty
           = DependencyProperty.Register("OutName", typeof(string),
               typeof(上位机控制程序1.MyControls1.OutSignalView_TY), new UIPropertyMetadata((string)"Output"));
        public string OutName
        {
            set { SetValue(OutNameProperty, value); }
            get { return (string)GetValue(OutNameProperty); }
        }

        public static readonly DependencyProperty CustomNameProperty
            = DependencyProperty.Register("CustomName", typeof(string),
                typeof(上位机控制程序1.MyControls1.OutSignalView_TY), new UIPropertyMetadata((string)""));
        public string CustomName
        {
            set { SetValue(CustomNameProperty, value); }
            get { return (string)GetValue(CustomNameProperty); }
        }

        /// <summary>
        /// Has no change callback and is not read here, so setting it leaves maxdB and the slider
        /// scale unchanged.
        /// </summary>
        public static readonly DependencyProperty MaxProperty
            = DependencyProperty.Register("Max", typeof(double),
                typeof(上位机控制程序1.MyControls1.OutSignalView_TY), new UIPropertyMetadata((double)18));
        public double Max
        {
            set 
            {
                SetValue(MaxProperty, value);
            }
            get { return (double)GetValue(MaxProperty); }
        }

        public static readonly DependencyProperty ValueProperty
            = DependencyProperty.Register("Value", typeof(double),
                typeof(上位机控制程序1.MyControls1.OutSignalView_TY), new UIPropertyMetadata((double)0));
        public double Value
        {
            set { SetValue(ValueProperty, value); }
            get { return (double)GetValue(ValueProperty); }
        }

        public static readonly DependencyProperty VolEnabledProperty
            = DependencyProperty.Register("VolEnabled", typeof(bool),
                typeof(上位机控制程序1.MyControls1.OutSignalView_TY), new UIPropertyMetadata((bool)true));
        public bool VolEnabled
        {
            set { SetValue(VolEnabledProperty, value); }
            get { return (bool)GetValue(VolEnabledProperty); }
        }

        /// <summary>
        /// Any nonzero byte lights SCB_Hi_Z; only zero dims it.
        /// </summary>
        public static readonly DependencyProperty CPCRProperty
            = DependencyProperty.Register("CPCR", typeof(byte),
                typeof(上位机控制程序1.MyControls1.OutSignalView_TY), new PropertyMetadata((byte)0, new PropertyChangedCallback(MyPropertyChanged)));
        public byte CPCR
        {
            set { SetValue(CPCRProperty, value); }
            get { return (byte)GetValue(CPCRProperty); }
        }
        public static readonly DependencyProperty BridgeProperty
            = DependencyProperty.Register("Bridge", typeof(bool),
                typeof(上位机控制程序1.MyControls1.OutSignalView_TY), new PropertyMetadata((bool)false, new PropertyChangedCallback(MyPropertyChanged)));
        public bool Bridge
        {
            set { SetValue(BridgeProperty, value); }
            get { return (bool)GetValue(BridgeProperty); }
        }

        /// <summary>
        /// setBridgeState reads this flag only when Bridge changes, so setting IsHasBridge after
        /// Bridge leaves the mute box and opacity as they were.
        /// </summary>
        public static readonly DependencyProperty IsHasBridgeProperty
            = DependencyProperty.Register("IsHasBridge", typeof(bool),
                typeof(上位机控制程序1.MyControls1.OutSignalView_TY), new PropertyMetadata((bool)false, new PropertyChangedCallback(MyPropertyChanged)));
        public bool IsHasBridge
        {
            set { SetValue(IsHasBridgeProperty, value); }
            get { return (bool)GetValue(IsHasBridgeProperty); }
        }

        /// <summary>
        /// Bubble routing lets a parent holding many of these controls handle the click with one
        /// handler.
        /// </summary>
        public static readonly RoutedEvent CustomNameMouseLeftDownEvent
            = EventManager.RegisterRoutedEvent(
            "CustomNameMouseLeftDown",
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(上位机控制程序1.MyControls1.OutSignalView_TY));
        public event RoutedEventHandler CustomNameMouseLeftDown
        {
            add { AddHandler(CustomNameMouseLeftDownEvent, value); }
            remove { RemoveHandler(CustomNameMouseLeftDownEvent, value); }
        }
        /// <summary>
        /// The args carry the control passed in as source, so handlers see this control rather than
        /// the element that was clicked.
        /// </summary>
        private void Raise_CustomNameMouseLeftDownEvent(object Soure)
        {
            RoutedEventArgs args = new RoutedEventArgs(OutSignalView_TY.CustomNameMouseLeftDownEvent, Soure);
            RaiseEvent(args);
        }

        /// <summary>
        /// Reference level in dB that startAnimation subtracts; 38 holds until setMaxV replaces it.
        /// </summary>
        private double maxdB = 38;
        public OutSignalView_TY()
        {
            InitializeComponent();
            this.DataContext = this;
            
        }

        /// <summary>
        /// Converts a voltage to dB as 20·log10: maxV = 100 gives 40. A zero argument gives
        /// negative infinity and a negative one NaN. The new value is used from the next change of
        /// V on.
        /// </summary>
        public void setMaxV(double maxV)
        {
            this.maxdB = Math.Log10(maxV) * 20;
        }

        /// <summary>
        /// The label shows V to one decimal, while the slider receives 20·log10(V) − maxdB: V = 10
        /// with maxdB = 38 gives −18. A V of zero or below, where the log is undefined, sends the
        /// slider to −40 instead.
        /// </summary>
        private void startAnimation() 
        {
            la_V.Content = System.Math.Round(this.V, 1);
            DoubleAnimation ani = new DoubleAnimation();
            ani.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            // HoldEnd keeps the animated value on the slider after the 0.12 s run, overriding its
            // local Value.
            ani.FillBehavior = FillBehavior.HoldEnd;
            if (this.V > 0)
            {
                ani.To = Math.Log10(this.V) * 20 - maxdB;
            }
            else 
            {
                ani.To = -40;
            }
            // SnapshotAndReplace starts the new animation from the slider's current animated
            // position, so rapid level updates interrupt each other without jumping.
            sl_ani.BeginAnimation(Slider.ValueProperty, ani, HandoffBehavior.SnapshotAndReplace);

        }
        private static void VPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OutSignalView_TY o = obj as OutSignalView_TY;
           
            o.startAnimation();
           
        }

        private void CustomName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Raise_CustomNameMouseLeftDownEvent(this);
        }

        /// <summary>
        /// One callback serves four properties; the case strings must match the names passed to
        /// Register, or a change is silently ignored.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) 
        {
            OutSignalView_TY o = obj as OutSignalView_TY;
            switch (e.Property.Name) { 
                case "CPCR":
                    o.setCPCRState();
                    break;
                case "Bridge":
                    o.setBridgeState();
                    break;
                case "State":
                    o.setState();
                    break;
                case "IsHasBridge":
                    o.setIsHasBridge();
                    break;
            }
        }

        /// <summary>
        /// Every indicator is dimmed first so at most one stays lit. 2, 6 and 7 share Fault and 1
        /// and 8 share Standby; State = 6 lights only SCB_Fault, and 0 or any unlisted value leaves
        /// all six dim.
        /// </summary>
        private void setState()
        {
            SCB_Fault.Opacity = 0.1;
            SCB_Open.Opacity = 0.1;
            SCB_Load.Opacity = 0.1;
            SCB_Clip.Opacity = 0.1;
            SCB_Temp.Opacity = 0.1;
            SCB_Standby.Opacity = 0.1;

            switch (this.State) { 
                case 2:
                case 6:
                case 7:
                    SCB_Fault.Opacity = 1;
                    break;
                case 3:
                    SCB_Open.Opacity = 1;
                    break;
                case 4:
                    SCB_Load.Opacity = 1;
                    break;
                case 5:
                    SCB_Clip.Opacity = 1;
                    break;
                case 9:
                    SCB_Temp.Opacity = 1;
                    break;
                case 1:
                case 8:
                    SCB_Standby.Opacity = 1;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The bridged indicator follows Bridge whatever IsHasBridge is; only the mute lock depends
        /// on that flag.
        /// </summary>
        private void setBridgeState() 
        {
            SCB_Bridged.Opacity = this.Bridge ? 1 : 0.1;
            if (this.IsHasBridge) 
            {
                // With a bridge present, Bridge = true locks the mute box and fades the control,
                // and Bridge = false restores both.
                setHitTestVisible(!this.Bridge);
            }
        }

        private void setCPCRState()
        {
            SCB_Hi_Z.Opacity = this.CPCR > 0 ? 1 : 0.1;
        }

        private void setIsHasBridge() 
        {
        }

        /// <summary>
        /// Turning off hit testing leaves the mute box visible but deaf to the mouse. Control
        /// opacity multiplies with child opacities, so at 0.6 a lit indicator shows at 0.6 and a
        /// dimmed one at 0.06.
        /// </summary>
        private void setHitTestVisible(bool b) 
        {
            cb_mute.IsHitTestVisible = b;
            if (b)
            {
                this.Opacity = 1;
            }
            else 
            {
                this.Opacity = 0.6;
            }
            
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setIsHasBridge();
        }

        /// <summary>
        /// Removes every binding on la_T before writing, so no binding can overwrite the
        /// placeholder; the label stays at "---" until a binding is set again.
        /// </summary>
        public void setNoneT() 
        {
            System.Windows.Data.BindingOperations.ClearAllBindings(la_T);
            la_T.Content = "---";
        }
       
    }
}
