/*
 * Hosts a DEQ control and, once the window has loaded, binds its low, mid and high frequency
 * properties two-way to the DEQ.LowHz, DEQ.MidHz and DEQ.HighHz paths of a QuanJu instance held by
 * this window. The window opens centred on screen, a button click closes it, and pressing the left
 * mouse button on the window drags it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// DEQWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DEQWindow : Window
    {
        /// <summary>
        /// Each window builds its own instance, which is the explicit Source of all three bindings.
        /// </summary>
        QuanJu quanju1 = new QuanJu();

        public DEQWindow()
        {
            InitializeComponent();
            this.DataContext = this;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Each binding pushes every control change to quanju1 at once, since its trigger is
        /// PropertyChanged rather than lost focus; calling this again replaces the existing
        /// bindings.
        /// </summary>
        public void bindings()
        {
            Binding myBindingLowHZ = new Binding("DEQ.LowHz");
            myBindingLowHZ.Source = quanju1;
            myBindingLowHZ.Mode = BindingMode.TwoWay;
            myBindingLowHZ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ.SetBinding(上位机控制程序1.Page.DEQ.Low_HzProperty, myBindingLowHZ);
            Binding myBindingMidHZ = new Binding("DEQ.MidHz");
            myBindingMidHZ.Source = quanju1;
            myBindingMidHZ.Mode = BindingMode.TwoWay;
            myBindingMidHZ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ.SetBinding(上位机控制程序1.Page.DEQ.Mid_HzProperty, myBindingMidHZ);
            Binding myBindingHighHZ = new Binding("DEQ.HighHz");
            myBindingHighHZ.Source = quanju1;
            myBindingHighHZ.Mode = BindingMode.TwoWay;
            myBindingHighHZ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ.SetBinding(上位机控制程序1.Page.DEQ.High_HzProperty, myBindingHighHZ);

        }

        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this handler guarantees.
            this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The bindings are attached only after load, once the named DEQ element exists.
            bindings();
        }
    }
}
