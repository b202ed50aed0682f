/*
 * Code-behind for a WPF control showing up to four input channels, their outputs and a matrix
 * entry point, with volume popups opened from toggles. On load it reads the channel count from the
 * shared settings object, binds signal types, output names and enabled state to that object, then
 * strips grid rows and children for unused channels through TongDaoShow and the tongdao helpers.
 * Button handlers open modal dialogs or a single reusable link window. Most interactions first
 * call ClosePup so that at most the popup just clicked stays open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyControls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace 上位机控制程序1.FlowChart
{
    public partial class CH4To4_input_MIDARA
    {
        /// <summary>
        /// Last measured height and width, kept by UserControl_SizeChanged and read by
        /// UserControl_MouseLeave; both stay 0 until the first size change.
        /// </summary>
        private double AH;
        private double AW;
        private QuanJu quan = new QuanJu();
        private LinkWindows link = new LinkWindows();
        /// <summary>
        /// The shared settings instance becomes the DataContext, so XAML bindings and the code
        /// bindings in BindingSource read the same object.
        /// </summary>
        public CH4To4_input_MIDARA()
        {
            InitializeComponent();
            this.DataContext = quan;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Each EQ button selects its tab (0 to 3) in the shared input window, sets the static
        /// current channel index to match and calls setTongdao before showing the window modally;
        /// that order lets the window read the new channel before it appears.
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button senders = (Button)sender;
            switch (senders.Name)
            {
                case "input1_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input2_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input3_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input4_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "Matrix":
                    Matrix_Window matxw = new Matrix_Window();
                    MainWindow.setOwner(matxw);
                    matxw.ShowDialog();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Defaults to four channels, but UserControl_Loaded overwrites it before TongDaoShow runs.
        /// </summary>
        private int TNums = 4;
        /// <summary>
        /// Removes one leading row per extra row from three grids, then removes children from the
        /// highest unused channel downward. For example, with 4 rows and tdNum 2 the loop runs for
        /// i = 3 and i = 2, removing two rows per grid, then drops channel 4 and channel 3. Each
        /// Count guard stops a repeated call from removing the same parts twice.
        /// </summary>
        public void TongDaoShow()
        {
            int tdNum = TNums;
            for (int i = input_Ani.RowDefinitions.Count - 1; i >= tdNum; i--)
            {
                out_c.RowDefinitions.RemoveAt(0);
                input_Ani.RowDefinitions.RemoveAt(0);
                input_arrow.RowDefinitions.RemoveAt(0);
                tongdao3();
            }
            if (tdNum <= 3)
            {
                if (input_arrow.Children.Count > 3)
                {
                    out_c.Children.Remove(bt_out4);
                    input_Ani.Children.Remove(input4_grid);
                    // Index 3 is removed before index 2 in the next block, so each lower index
                    // still points at its own arrow.
                    input_arrow.Children.RemoveAt(3);
                }
            }
            if (tdNum <= 2)
            {
                if (input_arrow.Children.Count > 2)
                {
                    out_c.Children.Remove(bt_out3);
                    input_Ani.Children.Remove(input3_grid);
                    input_arrow.Children.RemoveAt(2);
                    tongdao2();
                }
            }
            if (tdNum <= 1)
            {
                if (input_arrow.Children.Count > 1)
                {
                    out_c.Children.Remove(bt_out2);
                    input_Ani.Children.Remove(input2_grid);
                    input_arrow.Children.RemoveAt(1);
                    linking.Visibility = Visibility.Hidden;
                    ch_copy.Visibility = Visibility.Hidden;
                    // With one channel, linking and copying have nothing to act on, so those
                    // buttons are hidden as well.
                    tongdao1();
                }
            }
        }
        //通道数量减少改变layout-3
        public void tongdao3()
        {
            // Removes the higher child index first so that index 6 still refers to the same
            // element after 7 is gone; the row-count guard makes extra calls from the TongDaoShow
            // loop do nothing.
            if (sigTypeGrid.RowDefinitions.Count > 3)
            {
                sigTypeGrid.RowDefinitions.RemoveAt(0);
                sigTypeGrid.Children.RemoveAt(7);
                sigTypeGrid.Children.RemoveAt(6);
            }
        }
        public void tongdao2()
        {
            if (sigTypeGrid.RowDefinitions.Count > 2)
            {
                sigTypeGrid.RowDefinitions.RemoveAt(0);
                sigTypeGrid.Children.RemoveAt(5);
                sigTypeGrid.Children.RemoveAt(4);
            }
        }
        /// <summary>
        /// Unlike tongdao3 and tongdao2 this has no row-count guard; it also collapses columns 2
        /// and 3 of the input grid to zero width.
        /// </summary>
        public void tongdao1()
        {
            grid_intput.ColumnDefinitions[2].Width = new GridLength(0);
            grid_intput.ColumnDefinitions[3].Width = new GridLength(0);
            sigTypeGrid.RowDefinitions.RemoveAt(0);
            sigTypeGrid.Children.RemoveAt(3);
            sigTypeGrid.Children.RemoveAt(2);
        }
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(this);
            // Closes popups only when the pointer leaves near an edge: within 10 of the left, 40
            // of the top, or 20 of the right or bottom, using sizes cached in
            // UserControl_SizeChanged.
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The count must be set before TongDaoShow runs, and the matrix gets the same number
            // of inputs and outputs.
            TNums = quan.Basic.InputTDNum;
            BindingSource();

            this.SMxing.TD_Input = this.TNums;
            this.SMxing.TD_Output = this.TNums;
            TongDaoShow();
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            if (link.IsLoaded)
                link.Close();
        }
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ClosePup();
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }
        private void linking_Click(object sender, RoutedEventArgs e)
        {
            // A closed window cannot be shown again, so a fresh one is created whenever the
            // current one is not loaded; otherwise the open one is brought to the front.
            if (!link.IsLoaded)
            {
                link = new LinkWindows();
                link.Show();
            }
            else
                link.Activate();
        }
        private void ch_copy_Click(object sender, RoutedEventArgs e)
        {
            CH_CopyWindow ch = new CH_CopyWindow();
            ch.ShowDialog();
        }
        /// <summary>
        /// Signal types bind two-way and write back on each change after a 50 ms delay; output
        /// button labels bind one-way from the settings object.
        /// </summary>
        public void BindingSource()
        {
            Binding bind1 = new Binding("ch1.SignalType");
            bind1.Source = quan;
            bind1.Mode = BindingMode.TwoWay;
            bind1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind1.Delay = 50;
            this.source1.SetBinding(Sound_Source1.SignalTypeProperty, bind1);

            Binding bind2 = new Binding("ch2.SignalType");
            bind2.Source = quan;
            bind2.Mode = BindingMode.TwoWay;
            bind2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind2.Delay = 50;
            this.source2.SetBinding(Sound_Source1.SignalTypeProperty, bind2);

            Binding bind3 = new Binding("ch3.SignalType");
            bind3.Source = quan;
            bind3.Mode = BindingMode.TwoWay;
            bind3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind3.Delay = 50;
            this.source3.SetBinding(Sound_Source1.SignalTypeProperty, bind3);

            Binding bind4 = new Binding("ch4.SignalType");
            bind4.Source = quan;
            bind4.Mode = BindingMode.TwoWay;
            bind4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind4.Delay = 50;
            this.source4.SetBinding(Sound_Source1.SignalTypeProperty, bind4);

            Binding bind5 = new Binding("outNames.Name1");
            bind5.Source = quan;
            bind5.Mode = BindingMode.OneWay;
            this.bt_out1.SetBinding(Button.ContentProperty, bind5);

            Binding bind6 = new Binding("outNames.Name2");
            bind6.Source = quan;
            bind6.Mode = BindingMode.OneWay;
            this.bt_out2.SetBinding(Button.ContentProperty, bind6);

            Binding bind7 = new Binding("outNames.Name3");
            bind7.Source = quan;
            bind7.Mode = BindingMode.OneWay;
            this.bt_out3.SetBinding(Button.ContentProperty, bind7);

            Binding bind8 = new Binding("outNames.Name4");
            bind8.Source = quan;
            bind8.Mode = BindingMode.OneWay;
            this.bt_out4.SetBinding(Button.ContentProperty, bind8);

            BindingSource_IsEnabled();
        }
        private void BindingSource_IsEnabled()
        {
            // One binding object drives IsEnabled on all four sources, so they are enabled or
            // disabled together.
            Binding bind = new Binding("myRankS.input_source");
            bind.Source = quan;
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.source1.SetBinding(UIElement.IsEnabledProperty, bind);
            this.source2.SetBinding(UIElement.IsEnabledProperty, bind);
            this.source3.SetBinding(UIElement.IsEnabledProperty, bind);
            this.source4.SetBinding(UIElement.IsEnabledProperty, bind);
        }

        /// <summary>
        /// ClosePup unchecks every volume toggle, so the clicked box's state is saved first and
        /// restored afterward; this leaves only that popup open.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox checkb = sender as CheckBox;
            bool ch = (bool)(checkb.IsChecked.Value);
            ClosePup();
            checkb.IsChecked = ch;
        }

        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double tickfrequency = 1;
            if (slider.Value > -20)
                tickfrequency = 0.1;
            else
                tickfrequency = 1;
            // e.Delta / 120 is integer division, so a wheel delta under 120 moves nothing.
            // Example: Delta 120 at -10 steps by 0.1 to -9.9; at -25 it steps by 1 to -24. The
            // result is clamped to the slider range.
            double value = slider.Value + e.Delta / 120 * tickfrequency;
            if (value < slider.Minimum)
                value = slider.Minimum;
            if (value > slider.Maximum)
                value = slider.Maximum;
            slider.Value = value;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // Above -20 the slider uses fine 0.1 ticks, and at -20 or below it uses 1.
            if (slider.Value > -20)
            {
                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1;
                slider.TickFrequency = 1;
            }

            double vv = slider.Value;
            vv = Math.Abs(vv);
            // A nonzero remainder means a hundredths digit is present. Example: -3.27 gives about
            // 7, so the value rounds to -3.3. Assigning an equal rounded value raises no new
            // change, so the handler does not loop.
            vv = vv * 100 % 10;
            if (vv > 0)
                slider.Value = Math.Round(slider.Value, 1);
        }

        /// <summary>
        /// Unchecks all four volume toggles, which closes their popups.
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
