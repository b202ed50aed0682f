/*
 * Splash window for startup: on a tall work area it switches to a larger size and background
 * image, and once loaded it closes itself after three seconds.
 */
using 上位机控制程序1.MyTool;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// StartWindow.xaml 的交互逻辑
    /// </summary>
    public partial class StartWindow : Window
    {
        public StartWindow()
        {
            InitializeComponent();
            //自适应背景图大小
            if (System.Windows.SystemParameters.WorkArea.Height >= 2000)
            {
                this.Height = 1021;
                this.Width = 1452;
              
                Uri uri = new Uri("pack://application:,,,/image/TL/Start_1452x1021.png");
                ImageBrush ib = new ImageBrush(new BitmapImage(uri));

                this.Background = ib;
            }


            
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // Sleeps on a separate thread so the UI keeps responding; Close is sent back through
            // the dispatcher because a window may only be closed on its own thread.
            new System.Threading.Thread(() =>
            {
                System.Threading.Thread.Sleep(3000);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.Close();
                });
            }).Start();
        }


    }
}
