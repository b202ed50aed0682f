/*
 * Shows a four-input channel block whose sound sources, EQ buttons and mixer are bound to one
 * QuanJu instance, and opens the EQ, matrix, link and copy windows from its buttons. On load it
 * reads the configured input channel count, sets up the code-built bindings, passes the count to
 * SMxing as both input and output, then trims rows and children from several grids so only that
 * many channels stay visible. Volume sliders step by 0.1 above -20 and by 1 at or below it, and
 * are rounded to one decimal place. Size changes cache the control's size, which the mouse-leave
 * handler uses as bounds.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.MyWindows;

namespace 上位机控制程序1.FlowChart.Flow114
{
    /// <summary>
    /// CH4To4_input_114.xaml 的交互逻辑
    /// </summary>
    public partial class CH4To4_input_114 : UserControl
    {
        /// <summary>
        /// Serves as the DataContext and as the Source of every binding built in code, so XAML and
        /// code bindings read the same QuanJu object.
        /// </summary>
        private QuanJu quan = new QuanJu();//数据绑定储存
        /// <summary>
        /// Replaced by a new window in linking_Click once this one is no longer loaded; the
        /// instance created here is never shown.
        /// </summary>
        private LinkWindows link = new LinkWindows();
        /// <summary>
        /// AH and AW are set only in SizeChanged; until then both are 0, so any mouse-leave
        /// position satisfies the right-edge test.
        /// </summary>
        double AH;
        double AW;
        /// <summary>
        /// Defaults to 4 and is overwritten from quan.Basic.InputTDNum on load.
        /// </summary>
        int TNums = 4;

        public CH4To4_input_114()
        {
            InitializeComponent();

            this.DataContext = quan;
        }


        //--------------------声卡块的按钮区-------------------

        private void Button_Click( object sender, RoutedEventArgs e )
        {
            ClosePup();
        }

        private void Buttons_Click( object sender, RoutedEventArgs e )
        {
            ClosePup();
            Button b = sender as Button;
            // Names other than the five cases fall through and do nothing.
            switch (b.Name)
            {
                case "input1_EQ":
                    // Each EQ case sets the tab and the static channel index to the same
                    // zero-based value (input1 gives 0) before setTongdao and the modal
                    // ShowDialog.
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
                    // A new matrix window is created on every click, with its owner set before it
                    // is shown modally.
                    MyWindows.Matrix_Window mw = new Matrix_Window();
                    MainWindow.setOwner( mw );
                    mw.ShowDialog();
                    break;
            }
        }

        //控制通路数
        public void TongDaoShow()
        {
            int i = TNums;

            // Removes the first row definition of three grids once for each row beyond TNums; for
            // 4 rows and TNums 2, j runs 3 then 2, giving two removals.
            for(int j = input_Ani.RowDefinitions.Count - 1; j >= i; j--)
            {
                out_c.RowDefinitions.RemoveAt( 0 );
                input_Ani.RowDefinitions.RemoveAt( 0 );
                input_arrow.RowDefinitions.RemoveAt( 0 );
                // Called on every pass, but it only acts while sigTypeGrid still has more than 3
                // rows.
                tongdao3();
            }
            // The Children.Count guards let a repeated call skip channels already removed; a count
            // of 1 passes all three tests and strips channels 4, 3 and 2.
            if(i <= 3 && input_arrow.Children.Count > 3)
            {
                out_c.Children.Remove( bt_out4 );
                input_Ani.Children.Remove( input4_grid );
                input_arrow.Children.RemoveAt( 3 );
            }
            if(i <= 2 && input_arrow.Children.Count > 2)
            {
                out_c.Children.Remove( bt_out3 );
                input_Ani.Children.Remove( input3_grid );
                input_arrow.Children.RemoveAt( 2 );
                tongdao2();
            }
            if(i <= 1 && input_arrow.Children.Count > 1)
            {
                out_c.Children.Remove( bt_out2 );
                input_Ani.Children.Remove( input2_grid );
                input_arrow.Children.RemoveAt( 1 );
                // With a single channel the link and copy buttons are hidden.
                linking.Visibility = Visibility.Hidden;
                ch_copy.Visibility = Visibility.Hidden;
                tongdao1();
            }
        }

        public void tongdao3()
        {
            // Removes one row and two children, index 7 before 6, so the lower index still points
            // at its original child after the first removal.
            if(sigTypeGrid.RowDefinitions.Count > 3)
            {
                sigTypeGrid.RowDefinitions.RemoveAt( 0 );
                sigTypeGrid.Children.RemoveAt( 7 );
                sigTypeGrid.Children.RemoveAt( 6 );
            }
        }

        public void tongdao2()
        {
            // Same pattern one row lower, removing index 5 before 4.
            if(sigTypeGrid.RowDefinitions.Count > 2)
            {
                sigTypeGrid.RowDefinitions.RemoveAt( 0 );
                sigTypeGrid.Children.RemoveAt( 5 );
                sigTypeGrid.Children.RemoveAt( 4 );
            }
        }

        public void tongdao1()
        {
            // Collapses columns 2 and 3 to zero width. Unlike tongdao2 and tongdao3, nothing here
            // checks the current row count.
            grid_intput.ColumnDefinitions[2].Width = new GridLength( 0 );
            grid_intput.ColumnDefinitions[3].Width = new GridLength( 0 );

            sigTypeGrid.RowDefinitions.RemoveAt( 0 );
            sigTypeGrid.Children.RemoveAt( 3 );
            sigTypeGrid.Children.RemoveAt( 2 );
        }

        private void UserControl_MouseDown( object sender, MouseButtonEventArgs e )
        {
            ClosePup();
        }

        private void UserControl_MouseLeave( object sender, MouseEventArgs e )
        {
            var p = e.GetPosition( this );
            // Runs ClosePup when the pointer leaves within 10 px of the left edge, above y = 40,
            // or within 20 px of the right or bottom; with AW 300, leaving at X 285 qualifies
            // because 285 ≥ 280.
            if(p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        private void UserControl_Loaded( object sender, RoutedEventArgs e )
        {
            // TNums must be read first, because SMxing and TongDaoShow both use it.
            TNums = quan.Basic.InputTDNum;
            BindingSource();
            Binding_IsEnabled();
            SMxing.TD_Input = TNums;
            SMxing.TD_Output = TNums;
            TongDaoShow();
        }

        private void UserControl_Unloaded( object sender, RoutedEventArgs e )
        {
            ClosePup();
            // Closes the link window only while it is still open.
            if(link.IsLoaded)
            {
                link.Close();
            }
        }

        private void UserControl_SizeChanged( object sender, SizeChangedEventArgs e )
        {
            ClosePup();
            AH = ActualHeight;
            AW = ActualWidth;
        }

        //------------声源的LINK按钮事件

        private void linking_Click( object sender, RoutedEventArgs e )
        {
            // A closed window reports IsLoaded false and cannot be shown again, so a fresh one is
            // created; an open one is just brought to the front.
            if(!link.IsLoaded)
            {
                link = new LinkWindows();
                link.Show();
            }
            else
            {
                link.Activate();
            }
        }

        private void ch_copy_Click( object sender, RoutedEventArgs e )
        {
            CH_CopyWindow ccw = new CH_CopyWindow();
            ccw.ShowDialog();
        }

        //-------------------设置声源绑定-------------------
        public void BindingSource()
        {
            // Binds each source's SignalType two-way to quan.chN.SignalType; Delay 50 holds
            // control-to-data updates until 50 ms after the last change.
            Binding sourceBinding1 = new Binding( "ch1.SignalType" );
            sourceBinding1.Source = this.quan;
            sourceBinding1.Mode = BindingMode.TwoWay;
            sourceBinding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; //更新数据的方式
            sourceBinding1.Delay = 50;
            source1.SetBinding( Sound_Source1.SignalTypeProperty, sourceBinding1 );

            Binding sourceBinding2 = new Binding( "ch2.SignalType" );
            sourceBinding2.Source = this.quan;
            sourceBinding2.Mode = BindingMode.TwoWay;
            sourceBinding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; //更新数据的方式
            sourceBinding2.Delay = 50;
            source2.SetBinding( Sound_Source1.SignalTypeProperty, sourceBinding2 );

            Binding sourceBinding3 = new Binding( "ch3.SignalType" );
            sourceBinding3.Source = this.quan;
            sourceBinding3.Mode = BindingMode.TwoWay;
            sourceBinding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; //更新数据的方式
            sourceBinding3.Delay = 50;
            source3.SetBinding( Sound_Source1.SignalTypeProperty, sourceBinding3 );

            Binding sourceBinding4 = new Binding( "ch4.SignalType" );
            sourceBinding4.Source = this.quan;
            sourceBinding4.Mode = BindingMode.TwoWay;
            sourceBinding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; //更新数据的方式
            sourceBinding4.Delay = 50;
            source4.SetBinding( Sound_Source1.SignalTypeProperty, sourceBinding4 );
        }

        private void Binding_IsEnabled()
        {
            // One Binding object is applied to all four sources, so they all follow
            // myRankS.input_source one-way.
            Binding inputBinding1 = new Binding( "myRankS.input_source" );
            inputBinding1.Source = this.quan;
            inputBinding1.Mode = BindingMode.OneWay;
            inputBinding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; //更新数据的方式
            source1.SetBinding( Sound_Source1.IsEnabledProperty, inputBinding1 );
            source2.SetBinding( Sound_Source1.IsEnabledProperty, inputBinding1 );
            source3.SetBinding( Sound_Source1.IsEnabledProperty, inputBinding1 );
            source4.SetBinding( Sound_Source1.IsEnabledProperty, inputBinding1 );

            // All four EQ buttons are enabled together from myRankS.input_EQ.
            Binding inputBinding2 = new Binding( "myRankS.input_EQ" );
            inputBinding2.Source = this.quan;
            inputBinding2.Mode = BindingMode.OneWay;
            inputBinding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; //更新数据的方式
            input1_EQ.SetBinding( Button.IsEnabledProperty, inputBinding2 );
            input2_EQ.SetBinding( Button.IsEnabledProperty, inputBinding2 );
            input3_EQ.SetBinding( Button.IsEnabledProperty, inputBinding2 );
            input4_EQ.SetBinding( Button.IsEnabledProperty, inputBinding2 );

            Binding inputBinding3 = new Binding( "myRankS.input_Mixing" );
            inputBinding3.Source = this.quan;
            inputBinding3.Mode = BindingMode.OneWay;
            inputBinding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; //更新数据的方式
            SMxing.SetBinding( Sound_Mixing.IsEnabledProperty, inputBinding3 );
        }

        private void ClearPClick( object sender, RoutedEventArgs e )
        {
            CheckBox cb = sender as CheckBox;
            // Captures the check state before ClosePup and writes it back afterwards.
            bool t = (bool)cb.IsChecked;
            ClosePup();
            cb.IsChecked = t;
        }

        private void volume_MouseWheel( object sender, MouseWheelEventArgs e )
        {
            Slider s = sender as Slider;
            // The step is 0.1 above -20 and 1 at or below it.
            var i = 1.0;
            if(s.Value > -20)
            {
                i = 0.1;
            }
            else
            {
                i = 1f;
            }
            // e.Delta / 120 is integer division, so one notch of 120 counts as 1 and a delta under
            // 120 counts as 0; at -10 one notch up gives -9.9, and at -30 it gives -29.
            var v = s.Value + e.Delta / 120 * i;
            // Clamps the result to the slider's range.
            if(v < s.Minimum)
            {
                v = s.Minimum;
            }
            if(v > s.Maximum)
            {
                v = s.Maximum;
            }
            s.Value = v;
        }

        private void volume_ValueChanged( object sender, RoutedPropertyChangedEventArgs<double> e )
        {
            Slider s = sender as Slider;
            // Matches the tick spacing to the wheel step used above.
            if(s.Value > -20)
            {
                s.TickFrequency = 0.1;
                s.TickFrequency = 0.1;
            }
            else
            {
                s.TickFrequency = 1;
                s.TickFrequency = 1;
            }
            // The remainder is non-zero when a digit follows the first decimal: -9.87 gives 987 %
            // 10 = 7, so the value is rounded to -9.9.
            var v = s.Value;
            v = Math.Abs( v );
            v = ( v * 100 ) % 10;
            if(v > 0)
            {
                // Setting Value re-enters this handler; rounding an already rounded value leaves
                // it unchanged, so the recursion stops there.
                s.Value = Math.Round( s.Value, 1 );
            }
        }

        public void ClosePup()
        {

        }
    }
}
