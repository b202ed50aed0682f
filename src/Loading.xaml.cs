/*
 * Shows a modal loading window that spins a rotating element forever while a slider fills from 0
 * to 100 over a time the caller gives. LoadingAnimation starts both animations, shows the start
 * text and keeps the end text in a field, then blocks in ShowDialog. When the slider animation
 * completes, LoadingEnd shows the stored text, reveals the button and stops the spin. The button
 * closes the window, the bound command closes it only once the button is visible, and dragging the
 * grid moves the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace 上位机控制程序1
{
    /// <summary>
    /// Loading.xaml 的交互逻辑
    /// </summary>
    public partial class Loading : Window
    {
        /// <summary>
        /// Holds the end message from LoadingAnimation until LoadingEnd runs later from the slider
        /// animation's Completed event.
        /// </summary>
        string str;
        public Loading()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        //加载动画
        public void MAnimation()
        {
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            //动画重复播放
            doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
            // One full turn every 2.5 seconds; a negative angle turns counter-clockwise in WPF.
            doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(2.5));
            doubleAnimation.From = 0;
            doubleAnimation.To = -360;
            this.MAngle.BeginAnimation(RotateTransform.AngleProperty, doubleAnimation);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
        //加载动画
        public void LoadingAnimation(double s ,string start ,string end)
        {
            MAnimation();
            DoubleAnimation Dal=new DoubleAnimation();
            Dal.Duration = new Duration(TimeSpan.FromSeconds(s));
            Dal.From = 0;
            Dal.To = 100;
            // The slider reaches 100 after s seconds and then LoadingEnd runs; with s = 3 the end
            // text appears three seconds after the call.
            Dal.Completed += LoadingEnd;
            this.LSlider.BeginAnimation(Slider.ValueProperty,Dal);

            Tip.Content = start;
            str = end;
            // ShowDialog blocks the caller until the window closes, so the text and both
            // animations must be set up before this line.
            this.ShowDialog();
        }
        //加载完成
        public  void LoadingEnd(object sender, EventArgs e)
        {
            btn.Visibility = Visibility.Visible;
            Tip.Content = str;
            // No From is set, so this animation starts at the current animated angle and replaces
            // the endless spin; with the angle at -200 it turns to -250 in 0.2 s and holds there.
            DoubleAnimation Dal=new DoubleAnimation();
          
            Dal.Duration =new Duration(TimeSpan.FromSeconds(0.2));
          
            double An = MAngle.Angle;
            Dal.To = An - 50;
            this.MAngle.BeginAnimation(RotateTransform.AngleProperty, Dal);
          
        }

        private void LSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            
             // The "0" format rounds to a whole number, so 37.6 shows as "38%".
             tipValue.Content= LSlider.Value.ToString("0") + "%";
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();

        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Ignores the command until loading has finished and the button is showing.
            if(btn.Visibility==Visibility.Visible)
            {
                this.Close();
            }

        }
    }



}
