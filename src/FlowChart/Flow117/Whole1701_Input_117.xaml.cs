/*
 * Hosts a flow-chart input panel with up to four channels, each with a pop-up toggled by a check
 * box (input1_vol to input4_vol) and output buttons whose captions follow the names in
 * quan.outNames. On load it reads the channel count from quan.Basic.InputTDNum, binds the
 * captions, copies the count to SMxing, then hides channels 3 and 4 when the count is 2. Clicks,
 * resizing, unloading and leaving through an edge all close every pop-up through ClosePup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.FlowChart.Flow117
{
    /// <summary>
    /// Whole1701_Input_117.xaml 的交互逻辑
    /// </summary>
    public partial class Whole1701_Input_117 : UserControl
    {
        /// <summary>
        /// Cached on SizeChanged and used by MouseLeave; both stay 0 until the first size change.
        /// </summary>
        double AH;
        double AW;

        QuanJu quan = new QuanJu();

        /// <summary>
        /// Replaced by the configured count on load, before TongDaoShow reads it.
        /// </summary>
        int TNums = 4;

        public Whole1701_Input_117()
        {
            InitializeComponent();
            this.DataContext = quan;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            FileTools.FlowChartTool.OutputClick();
        }

        public void TongDaoShow()
        {
            int nums = TNums;

            // Only a count of 2 hides anything; any other value leaves all four channels visible.
            switch (nums)
            {
                case 2:
                    Sp1TD3.Visibility = Visibility.Collapsed;
                    Sp1TD4.Visibility = Visibility.Collapsed;
                    Sp2TD3.Visibility = Visibility.Collapsed;
                    Sp2TD4.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }


        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(this);

            // Closes only when the pointer exits through an edge band of 10 left, 40 top and 20
            // right and bottom; e.g. AW = 300 and X = 285 closes, since 285 >= 280.
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TNums = quan.Basic.InputTDNum;
            BindingSource();
            SMxing.TD_Input = TNums;
            SMxing.TD_Output = TNums;

            TongDaoShow();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ClosePup();
            AH = ActualHeight;
            AW = ActualWidth;
        }

        public void BindingSource()
        {
            Binding bd1 = new Binding("outNames.Name1") { Source = quan };
            bd1.Mode = BindingMode.OneWay;
            this.bt_out1.SetBinding(ContentProperty, bd1);

            Binding bd2 = new Binding("outNames.Name2") { Source = quan };
            bd2.Mode = BindingMode.OneWay;
            this.bt_out2.SetBinding(ContentProperty, bd2);


            Binding bd3 = new Binding("outNames.Name3") { Source = quan };
            bd3.Mode = BindingMode.OneWay;
            this.bt_out3.SetBinding(ContentProperty, bd3);

            Binding bd4 = new Binding("outNames.Name4") { Source = quan };
            bd4.Mode = BindingMode.OneWay;
            this.bt_out4.SetBinding(ContentProperty, bd4);


        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox s = sender as CheckBox;
            // The cast throws if IsChecked is null. The state is saved first because ClosePup also
            // unchecks this sender, and it is restored afterwards.
            bool state = (bool)s.IsChecked;
            ClosePup();
            s.IsChecked = state;
        }

        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            double v = 1.0;

            // Values above -20 step by 0.1 per wheel notch, and values at or below it step by 1.
            if (s.Value > -20)
            {
                v = 0.1;
            }
            else
            {
                v = 1.0;
            }

            // Delta / 120 is integer division, so a partial notch adds 0; e.g. -10 with Delta 120
            // gives -9.9, and -25 with Delta -240 gives -27.
            double d = s.Value + e.Delta / 120 * v;

            if (d < s.Minimum)
            {
                d = s.Minimum;
            }

            if (d > s.Maximum)
            {
                d = s.Maximum;
            }

            s.Value = d;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            if (s.Value > -20)
            {
                s.TickFrequency = 0.1;
                s.TickFrequency = 0.1;

            }
            else
            {
                s.TickFrequency = 1;
                s.TickFrequency = 1;

            }

            // A nonzero hundredths digit gives a nonzero remainder, e.g. -12.34 gives 1234 % 10 =
            // 4, so the value is rounded to -12.3.
            double d = s.Value;
            d = Math.Abs(d);
            d = (d * 100) % 10;

            if (d > 0)
            {
                s.Value = Math.Round(s.Value, 1);
            }
        }

        /// <summary>
        /// Unchecking closes each channel pop-up.
        /// </summary>
        public void ClosePup()
        {
            input1_vol.IsChecked = false;
            input2_vol.IsChecked = false;
            input3_vol.IsChecked = false;
            input4_vol.IsChecked = false;
        }

    }
}
