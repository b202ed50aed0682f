/*
 * A draggable window that, once loaded, passes channel 0's output DEQ data to the DEQ1701 control,
 * and closes on its button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using 上位机控制程序1.MyControls1;
namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// DEQWindow1701.xaml 的交互逻辑
    /// </summary>
    public partial class DEQWindow1701 : Window
    {
        public DEQWindow1701()
        {
            InitializeComponent();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads channel index 0's output data each time the window loads.
            DEQ1701.setdData_band(Clipboard.getCHOutput(0).DEQData);
        }
    }
}
