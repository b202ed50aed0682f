/*
 * Code-behind for an input panel of the flow chart, bound to its own QuanJu instance. One button
 * opens the shared static EQ dialog for channel 0 and another hands off to
 * FlowChartTool.OutputClick. Volume sliders move in steps of 0.1 above -20 and whole steps at or
 * below it, from both the mouse wheel and value changes. A single popup toggle, input_vol, is
 * cleared by ClosePup on mouse down, on unload, or when the pointer leaves through the edge
 * margins, which are measured against the size cached by UserControl_SizeChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.FileTools;

namespace 上位机控制程序1.FlowChart.HS
{
    /// <summary>
    /// AT1800D_Input.xaml 的交互逻辑
    /// </summary>
    public partial class AT1800D_Input : UserControl
    {
        QuanJu quan = new QuanJu();

        public AT1800D_Input()
        {
            InitializeComponent();
            this.DataContext = quan; //设置绑定
        }

        private void buttons_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            switch (button.Name)
            {
                case "bt_EQ1":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    // The channel index is a static on QuanJu that the output panel also writes,
                    // so it is set here before setTongdao runs and before the modal dialog blocks.
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "bt_out":
                    FlowChartTool.OutputClick();
                    break;
                default:
                    break;
            }
        }

        public void ClosePup()
        {
            input_vol.IsChecked = false;
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox button = sender as CheckBox;
            // Saving the state before ClosePup clears every toggle lets only the clicked box keep
            // its new state.
            bool tmp = (bool)button.IsChecked;
            ClosePup();
            button.IsChecked = tmp;
        }

        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double t = 1;
            if (slider.Value > -20)
            {
                t = 0.1;
            }
            else
            {
                t = 1;     
            }
            // Delta / 120 is integer division, so one 120-unit notch moves one step and smaller
            // deltas move nothing. For example, -10 plus one notch up gives -9.9, and -25 plus one
            // notch down gives -26.
            double i = slider.Value + (e.Delta / 120) * t;
            if (i < slider.Minimum)
            {
                i = slider.Minimum;
            }
            if (i > slider.Maximum)
            {
                i = slider.Maximum;
            }
            slider.Value = i;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            if (slider.Value > -20)
            {
                slider.SmallChange = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.SmallChange = 1;
                slider.TickFrequency = 1;
            }
            double t = slider.Value;
            t = Math.Abs(t);
            // For -12.34, 1234 % 10 is 4, so the value is rounded to -12.3. Setting Value raises
            // this handler again, and the already rounded value then comes back unchanged.
            t = (t * 100) % 10;
            if (t > 0)
            {
                slider.Value = Math.Round(slider.Value, 1);
            }
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point position = e.GetPosition(this);
            // The margins are 10 on the left, 40 on top and 20 on the right and bottom. AW and AH
            // stay 0 until the first SizeChanged, and until then X >= -20 holds for nearly any
            // point, so the popup closes.
            if (position.X < 10 || position.X >= AW - 20 || position.Y < 40 || position.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        private double AH = 0, AW = 0;
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }
    }
}
