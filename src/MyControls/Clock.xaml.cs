/*
 * Shows the current time with three rotating hands that a DispatcherTimer refreshes once per
 * second after load. Alarm shakes a rotation with a repeating animation and shows two borders, and
 * UNAlarm settles the rotation at 0 and hides the borders.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using System.Windows.Media.Effects;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Clock.xaml 的交互逻辑
    /// </summary>
    public partial class Clock : UserControl
    {   
        /// <summary>
        /// Static, so all Clock instances share this field; each load replaces it with a new timer.
        /// </summary>
        public static DispatcherTimer Timer;

        public Clock()    
        {
            InitializeComponent(); 
        }
        /// <summary>
        /// The hour hand uses the 24-hour "HH" value over 12, so 15 gives 450 degrees, the same
        /// spot as 3 o'clock, and it moves only on whole hours; 30 minutes gives 180 degrees.
        /// </summary>
        public void getTime(object sender, EventArgs e)
        {
            string HtimeS;
            double Htime, Mtime, Stime;
            HtimeS = DateTime.Now.ToString("HH"); Htime = Double.Parse(HtimeS); Hour.Angle = Htime / 12*360;
            HtimeS = DateTime.Now.ToString("mm"); Mtime = Double.Parse(HtimeS); Minute.Angle = Mtime / 60 * 360;
            HtimeS = DateTime.Now.ToString("ss"); Stime = Double.Parse(HtimeS); Second.Angle = Stime / 60 * 360;

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // One direct call sets the hands before the first tick, which comes a second later.
            getTime(sender, e);
            Timer= new DispatcherTimer();
            Timer.Tick += new EventHandler(getTime);
            Timer.Interval = new TimeSpan(0, 0, 1);
            Timer.Start();
        }


        /// <summary>
        /// Swings from 5 to -5 degrees every 0.1 s forever; without AutoReverse each cycle jumps
        /// back to 5, which makes the shake.
        /// </summary>
        public void Alarm()
        {
            DoubleAnimation myanimationAlarm = new DoubleAnimation();
            myanimationAlarm.RepeatBehavior = RepeatBehavior.Forever;
            myanimationAlarm.Duration = new Duration(TimeSpan.FromSeconds(0.1));//设置动画持续时间
                     
            myanimationAlarm.From = 5;
            myanimationAlarm.To = -5;
            GridS.BeginAnimation(RotateTransform.AngleProperty, myanimationAlarm);
            Boder1.Visibility = Visibility.Visible;
            Boder2.Visibility =Visibility.Visible;

        }
        /// <summary>
        /// With only To set, the animation starts from the current animated angle, replaces the
        /// repeating one and ends at 0 after 0.1 s, where the default HoldEnd fill keeps it.
        /// </summary>
        public void UNAlarm()
        {
            DoubleAnimation myanimationAlarm = new DoubleAnimation();
            myanimationAlarm.Duration = new Duration(TimeSpan.FromSeconds(0.1));//设置动画持续时间
            myanimationAlarm.To = 0;
            GridS.BeginAnimation(RotateTransform.AngleProperty, myanimationAlarm);
            Boder1.Visibility = Visibility.Hidden;
            Boder2.Visibility = Visibility.Hidden;

        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {

        }
    }
}
