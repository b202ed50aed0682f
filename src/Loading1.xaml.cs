/*
 * Startup splash window that spins an icon endlessly and animates a progress slider from 0 to 100
 * over LoadTime seconds. When that slider animation completes, the spin is stopped and the window
 * closes. LoadingAnimation ends in ShowDialog, so its caller stays blocked until the window
 * closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1
{
    /// <summary>
    /// Loading1.xaml 的交互逻辑 (程序启动时的加载界面，加载完成后自动关闭)
    /// </summary>
    public partial class Loading1 : Window
    {
        //启动加载时间(秒)
        const double LoadTime = 2;

        public Loading1()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.Title = "V" + Basic.version;
        }
        //加载动画
        public void MAnimation()
        {
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            //动画重复播放
            doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
            doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(2.5));
            doubleAnimation.From = 0;
            doubleAnimation.To = -360;
            this.MAngle.BeginAnimation(RotateTransform.AngleProperty, doubleAnimation);
        }

        //加载动画，显示到加载完成
        public void LoadingAnimation()
        {
            MAnimation();
            // Both animations are started before ShowDialog, because ShowDialog does not return
            // until the window is closed.
            DoubleAnimation Dal = new DoubleAnimation();
            Dal.Duration = new Duration(TimeSpan.FromSeconds(LoadTime));
            Dal.From = 0;
            Dal.To = 100;
            Dal.Completed += LoadingEnd;
            this.LSlider.BeginAnimation(Slider.ValueProperty, Dal);
            this.ShowDialog();
        }
        //加载完成
        public void LoadingEnd(object sender, EventArgs e)
        {
            // Passing null removes the endless rotation from the angle before closing.
            this.MAngle.BeginAnimation(RotateTransform.AngleProperty, null);
            this.Close();
        }

        private void LSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Rounded to a whole percent, so 49.6 shows as 50%.
            tipValue.Content = LSlider.Value.ToString("0") + "%";
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is called only while the left button is actually pressed.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
