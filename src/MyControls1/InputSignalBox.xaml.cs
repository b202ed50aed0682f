/*
 * Provides a panel of four double-valued dependency properties, SignalValue1 to SignalValue4, that
 * XAML bindings can target; each starts at 0.0 and has no change callback, so setting one only
 * stores the value. The CLR properties read and write through GetValue and SetValue. A private
 * helper moves a Slider's Value to a target over 0.12 seconds instead of jumping there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// InputSignalBox.xaml 的交互逻辑
    /// </summary>
    public partial class InputSignalBox : UserControl
    {
        /// <summary>
        /// The default must be the double literal 0.0, because WPF rejects a default whose type
        /// differs from the registered type, so passing 0 would throw when the class loads.
        /// </summary>
        public static readonly DependencyProperty SignalValue1Property = DependencyProperty.Register(
            "SignalValue1",
            typeof(double),
            typeof(InputSignalBox),
            new UIPropertyMetadata(0.0));//TextBox的TextProperty默认双向绑定，所以不用设置Mode = TwoWay

        public static readonly DependencyProperty SignalValue2Property = DependencyProperty.Register(
            "SignalValue2",
            typeof(double),
            typeof(InputSignalBox),
            new UIPropertyMetadata(0.0));//TextBox的TextProperty默认双向绑定，所以不用设置Mode = TwoWay

        public static readonly DependencyProperty SignalValue3Property = DependencyProperty.Register(
            "SignalValue3",
            typeof(double),
            typeof(InputSignalBox),
            new UIPropertyMetadata(0.0));//TextBox的TextProperty默认双向绑定，所以不用设置Mode = TwoWay

        public static readonly DependencyProperty SignalValue4Property = DependencyProperty.Register(
            "SignalValue4",
            typeof(double),
            typeof(InputSignalBox),
            new UIPropertyMetadata(0.0));//TextBox的TextProperty默认双向绑定，所以不用设置Mode = TwoWay
        /// <summary>
        /// InitializeComponent builds the children declared in the XAML, so named elements exist
        /// only after this call.
        /// </summary>
        public InputSignalBox()
        {
            InitializeComponent();
            
        }
        /// <summary>
        /// Bindings and XAML setters go straight to SignalValue1Property and skip this wrapper, so
        /// logic added here would not run for them.
        /// </summary>
        public double SignalValue1
        {
            get
            {
                return (double)GetValue(SignalValue1Property);
            }
            set
            {
                SetValue(SignalValue1Property, value);
            }
        }

        public double SignalValue2
        {
            get
            {
                return (double)GetValue(SignalValue2Property);
            }
            set
            {
                SetValue(SignalValue2Property, value);
            }
        }

        public double SignalValue3
        {
            get
            {
                return (double)GetValue(SignalValue3Property);
            }
            set
            {
                SetValue(SignalValue3Property, value);
            }
        }

        public double SignalValue4
        {
            get
            {
                return (double)GetValue(SignalValue4Property);
            }
            set
            {
                SetValue(SignalValue4Property, value);
            }
        }

     

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            switch (textbox.Name)
            {
                case "tb_ch1":
                    
                    break;
                case "tb_ch2":
                    
                    break;
                case "tb_ch3":
                    
                    break;
                case "tb_ch4":
                    
                    break;
            }
        }
        /// <summary>
        /// 动画过渡到指定目标值
        /// </summary>
        /// <param name="sl">Slider控件</param>
        /// <param name="value">Slider的值</param>
        private void startAnimation(Slider sl, double value)
        {
            // No From value is set, so the animation starts from the Slider's current, possibly
            // still animating, value.
            DoubleAnimation aniSize = new DoubleAnimation();
            aniSize.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            // While the animation holds, it overrides any later direct assignment to sl.Value.
            aniSize.FillBehavior = FillBehavior.HoldEnd;//保持动画结束后的状态
            aniSize.To = value;
            // SnapshotAndReplace takes over from a running animation: if a move from 10 to 50 has
            // reached 30 when a call with 20 arrives, the new animation runs from 30 to 20.
            sl.BeginAnimation(Slider.ValueProperty, aniSize, HandoffBehavior.SnapshotAndReplace);
        }
    }
}
