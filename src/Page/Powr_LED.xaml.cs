/*
 * A status light whose integer State picks one of three looks: steady green for 0 and for any
 * value other than 1 or 2, blinking red for 1, and blinking orange for 2. The button steps State,
 * but the look is applied in TextBox_TextChanged, so a new State shows only when that text box's
 * text changes. Each look sets the colour of tipcolor1, an opacity blink on b1, and the text and
 * colour of T2.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Powr_LED.xaml 的交互逻辑
    /// </summary>
    public partial class Powr_LED : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        public Powr_LED()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this control, so they can reach State directly.
            this.DataContext = this;
        }

        /// <summary>
        /// Registered with a default of 0, so a new control starts in the steady green look.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register(
            "State",
            typeof(int),
            typeof(Powr_LED),
            new UIPropertyMetadata(0)
            );
        public int State
        {
            get
            {
                return (int)(GetValue(StateProperty));
            }
            set
            {
                SetValue(StateProperty, value);
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; State does not call it, since
        /// the dependency property reports its own changes.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Steps 0 to 1 and 1 back to 0; a State of 2 or more becomes 0 on the next click, e.g.
            // 2 goes to 3 and is reset to 0.
            State += 1;
            if (State >= 2)
                State = 0;

        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            DoubleAnimationUsingKeyFrames a = new DoubleAnimationUsingKeyFrames();
            switch (State)
            {
                case 0:
                    var color1 = (Color)ColorConverter.ConvertFromString("#FF0AEC66");
                    tipcolor1.Color = color1;

                    // Begins an animation with no key frames, which replaces any running blink and
                    // leaves b1 at its un-animated opacity.
                    a.KeyFrames.Clear();
                    b1.BeginAnimation(OpacityProperty, a);
                    // Resource references make the text and colour follow their resource keys, so
                    // they update if the resources holding those keys change.
                    T2.SetResourceReference(TextBox.TextProperty, "normal");
                    T2.SetResourceReference(TextBox.ForegroundProperty, "DefaultColor");
                    break;
                case 1:
                    var color = (Color)ColorConverter.ConvertFromString("red");
                    tipcolor1.Color = color;
                    // In each one-second cycle the opacity falls to 0 by 0.1 s, stays 0 until 0.4
                    // s, climbs back to 1 at 0.5 s and holds 1 until the cycle restarts.
                    a.Duration = new Duration(TimeSpan.FromSeconds(1));
                    a.KeyFrames.Add(new LinearDoubleKeyFrame(0.0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.1))));
                    a.KeyFrames.Add(new LinearDoubleKeyFrame(0.0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.4))));
                    a.RepeatBehavior = RepeatBehavior.Forever;
                    a.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));

                    b1.BeginAnimation(OpacityProperty, a);
                    T2.SetResourceReference(TextBox.TextProperty, "fault");
                    // Setting a brush directly replaces the DefaultColor reference; case 0
                    // restores it.
                    T2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("red"));

                    break;
                case 2:
                    tipcolor1.Color = (Color)ColorConverter.ConvertFromString("Orange"); ;
                    a.Duration = new Duration(TimeSpan.FromSeconds(1));
                    a.KeyFrames.Add(new LinearDoubleKeyFrame(0.0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.1))));
                    a.KeyFrames.Add(new LinearDoubleKeyFrame(0.0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.4))));
                    a.RepeatBehavior = RepeatBehavior.Forever;
                    a.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
                    b1.BeginAnimation(OpacityProperty, a);
                    T2.SetResourceReference(TextBox.TextProperty, "Temperature_warning");
                    T2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Orange"));
                    break;
                default:
                    var color0 = (Color)ColorConverter.ConvertFromString("#FF0AEC66");
                    tipcolor1.Color = color0;

                    a.KeyFrames.Clear();
                    b1.BeginAnimation(OpacityProperty, a);
                    T2.SetResourceReference(TextBox.TextProperty, "normal");
                    T2.SetResourceReference(TextBox.ForegroundProperty, "DefaultColor");
                    break;
            }
        }
    }
}
