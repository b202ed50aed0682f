/*
 * Two WPF user controls form the input and output panels of a two-channel flowchart page. Each
 * creates its own QuanJu object, which serves as DataContext and as the explicit source of
 * bindings built in code when the control loads. EQ buttons open modal windows held in static
 * QuanJu fields, after storing the channel index in QuanJu.This_TONGDAO. ClosePup unchecks the
 * popup checkboxes; it runs on mouse down, unload, button clicks and edge exits, so at most one
 * popup stays open. Slider handlers snap values after each change and step them by mouse-wheel
 * notches, clamped to the slider range.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.FlowChart.HS
{
    public partial class LT110C_A_Input : UserControl
    {
        /// <summary>
        /// Per-control instance, not the static QuanJu members used for windows; both the
        /// DataContext and the code-built bindings point at this object.
        /// </summary>
        QuanJu quan = new QuanJu();

        /// <summary>
        /// Cached ActualHeight and ActualWidth, updated by UserControl_SizeChanged and read by the
        /// mouse-leave edge test; both are 0 until the first size change.
        /// </summary>
        double AH, AW;

        public LT110C_A_Input()
        {
            InitializeComponent();
            this.DataContext = quan;
        }

        #region 增加了处理代码

        /// <summary>
        /// Dispatches by the button's Name, so renaming a button in XAML silently falls through to
        /// default.
        /// </summary>
        private void buttons_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            switch (bt.Name)
            {
                case "bt_EQ1":
                    // The tab, the static channel index and setTongdao are all set before
                    // ShowDialog, which blocks until the shared input window closes.
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;

                case "bt_EQ2":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "bt_out":
                    // Output button hands navigation to FlowChartTool; this control does nothing
                    // else for it.
                    上位机控制程序1.FileTools.FlowChartTool.OutputClick();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unchecks every popup toggle of the input panel; callers that want one popup open
        /// re-check it afterwards.
        /// </summary>
        public void ClosePup()
        {
            cb_Reverb_vol.IsChecked = false;
            cb_feedback.IsChecked = false;
            cb_Reverb_delay.IsChecked = false;
        }
        /// <summary>
        /// Keeps popups mutually exclusive: the clicked box's new state is saved, all boxes are
        /// cleared, then only that state is restored. IsChecked must hold a value here, because the
        /// cast to bool needs one.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            bool bf = (bool)cb.IsChecked;
            ClosePup();
            cb.IsChecked = bf;
        }

        #endregion


        /// <summary>
        /// Snaps the slider to whole numbers; the assignment re-enters this handler with the
        /// rounded value.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sd1 = sender as Slider;
            sd1.Value = Math.Round(sd1.Value, 0);

        }

        /// <summary>
        /// Delta is an int, so Delta / 120 uses integer division: one 120-unit notch moves the
        /// value by 1, and a delta below 120 in size moves it by 0. The result is clamped to
        /// Minimum and Maximum.
        /// </summary>
        private void Slider_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            Slider sd1 = sender as Slider;
            double d1 = sd1.Value + e.Delta / 120;
            if (d1 < sd1.Minimum)
            {
                d1 = sd1.Minimum;
            }
            if (d1 > sd1.Maximum)
            {
                d1 = sd1.Maximum;
            }
            sd1.Value = d1;
        }

        #region 绑定到界面
        /// <summary>
        /// Binds the two XDCP_Button values to channel 1 and channel 2 VolumeInput two-way; Delay =
        /// 50 makes WPF wait 50 ms after the last control change before writing to the source. Runs
        /// on every Loaded, and SetBinding replaces any earlier binding.
        /// </summary>
        public void setXDCPbinding() //界面初始化读取数据到界面
        {
            //data binding to volume
            System.Windows.Data.Binding myvol1 = new System.Windows.Data.Binding("ch1.VolumeInput");
            myvol1.Source = quan;
            myvol1.Mode = System.Windows.Data.BindingMode.TwoWay;
            myvol1.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            myvol1.Delay = 50;
            XB_volSource.SetBinding(上位机控制程序1.MyControls1.XDCP_Button.ValueProperty, myvol1);

            System.Windows.Data.Binding myvol2 = new System.Windows.Data.Binding("ch2.VolumeInput");
            myvol2.Source = quan;
            myvol2.Mode = System.Windows.Data.BindingMode.TwoWay;
            myvol2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            myvol2.Delay = 50;
            XB_volMIC.SetBinding(上位机控制程序1.MyControls1.XDCP_Button.ValueProperty, myvol2);

        }
        #endregion

        #region 增加了处理代码

        /// <summary>
        /// Any click on the panel background closes open popups.
        /// </summary>
        private void UserControl_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Closes popups only when the pointer leaves through a margin band: left 10, top 40, right
        /// and bottom 20. Example with AW = 300: leaving at X = 285 closes, at X = 150 with Y = 100
        /// it does not. Before the first SizeChanged, AW and AH are 0, so the right and bottom
        /// tests hold for any non-negative position.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point po = e.GetPosition(this);
            if (po.X < 10 || po.X >= AW - 20 || po.Y < 40 || po.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setXDCPbinding();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }


        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;

        }
        #endregion
    }




    public partial class LT110C_A_Output : UserControl
    {
        QuanJu quan = new QuanJu();
        double AH, AW;

        /// <summary>
        /// The output panel mirrors the input panel: its own QuanJu context, popups closed by
        /// ClosePup, and bindings built on Loaded.
        /// </summary>
        public LT110C_A_Output()
        {
            InitializeComponent();
            this.DataContext = quan;
        }


        #region 增加了处理代码


        /// <summary>
        /// Clears the delay and gain popup toggles of both output channels.
        /// </summary>
        public void ClosePup()
        {
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;

            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;

        }

        /// <summary>
        /// Popups are closed before any action, so none stay open behind a modal window.
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bt = sender as Button;
            switch (bt.Name)
            {
                case "out1_limiter":
                    // A new LimiterWindow is made per click; limiter channels are passed as 1 and
                    // 2, while the EQ cases use This_TONGDAO 0 and 1.
                    MyWindows1.LimiterWindow lem1 = new MyWindows1.LimiterWindow();
                    lem1.showLimiter(1);
                    break;
                case "out2_limiter":
                    MyWindows1.LimiterWindow lem2 = new MyWindows1.LimiterWindow();
                    lem2.showLimiter(2);
                    break;

                case "out1_EQ":
                    // The title text is a resource reference, so it follows resource changes such
                    // as a language switch.
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 0;
                    // The channel page's Loaded handler is called directly with null arguments to
                    // refresh it before the dialog opens.
                    QuanJu.outputWindow.out_tongdao1.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;
                case "out2_EQ":
                    QuanJu.outputWindow.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                    QuanJu.outputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.outputWindow.out_tongdao2.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.outputWindow.setTongdao();
                    QuanJu.outputWindow.ShowDialog();
                    break;

                default:
                    break;
            }

        }

        /// <summary>
        /// Gain steps 0.1 per notch: Delta 120 gives 120 / 120 = 1 (integer division), then 1 * 0.1
        /// = 0.1; Delta 240 gives 0.2. The value is clamped to the slider range.
        /// </summary>
        private void gain_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            Slider sd1 = sender as Slider;
            double d1 = sd1.Value + e.Delta / 120 * 0.1;
            if (d1 < sd1.Minimum)
            {
                d1 = sd1.Minimum;
            }
            if (d1 > sd1.Maximum)
            {
                d1 = sd1.Maximum;
            }
            sd1.Value = d1;

        }

        /// <summary>
        /// Rounds gain to one decimal after every change, matching the 0.1 wheel step; the
        /// assignment re-enters this handler.
        /// </summary>
        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sd1 = sender as Slider;
            sd1.Value = Math.Round(sd1.Value, 1);


        }


        /// <summary>
        /// Wheel step depends on the current value: above -20 it is 0.1, at or below -20 it is 1.
        /// Example: at -10 one notch up gives -9.9; at -25 it gives -24; at exactly -20 the step is
        /// 1.
        /// </summary>
        private void volume_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            Slider sd1 = sender as Slider;
            double dWheel=1;
            if (sd1.Value > -20)
            {
                dWheel = 0.1;
            }
            else
            {
                dWheel = 1;
            }
            double d1 = sd1.Value + e.Delta / 120 * dWheel;
            if (d1 < sd1.Minimum)
            {
                d1 = sd1.Minimum;
            }
            if (d1 > sd1.Maximum)
            {
                d1 = sd1.Maximum;
            }
            sd1.Value = d1;
        }

        /// <summary>
        /// Tick spacing follows the same -20 split as the wheel step: 0.1 above it, 1 at or below
        /// it.
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sd1 = sender as Slider;
            if (sd1.Value > -20)
            {
                sd1.TickFrequency = 0.1;
                sd1.TickFrequency = 0.1;
            }
            else
            {
                sd1.TickFrequency = 1;
                sd1.TickFrequency = 1;
            }
            // Detects a non-zero second decimal: |value| * 100 % 10. Example: -5.03 gives 503 % 10
            // = 3, so the value is rounded to one decimal; -5.0 gives 0 and is left alone.
            double temp = sd1.Value;
            temp=Math.Abs(temp);
            temp = temp * 100 % 10;
            if (temp > 0)
            {
                sd1.Value = Math.Round(sd1.Value, 1);
            }
        }

        /// <summary>
        /// Compares the key's enum name text, so pressing Return in a delay editor closes the
        /// popups.
        /// </summary>
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }

        #endregion

        #region 绑定到界面

        /// <summary>
        /// Delay controls bind two-way to each output's DelayOut with the same 50 ms source delay
        /// as the volume bindings; button captions bind one-way to outNames, so edits to the
        /// captions never flow back.
        /// </summary>
        private void Bindings()
        {

            //data binding to delay
            System.Windows.Data.Binding myvol1 = new System.Windows.Data.Binding("ch_out1.DelayOut");
            myvol1.Source = quan;
            myvol1.Mode = System.Windows.Data.BindingMode.TwoWay;
            myvol1.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            myvol1.Delay = 50;
            out1_delayControl.SetBinding(上位机控制程序1.MyControls1.DelayControl.delayProperty, myvol1);

            //data binding to delay
            System.Windows.Data.Binding myvol2 = new System.Windows.Data.Binding("ch_out2.DelayOut");
            myvol2.Source = quan;
            myvol2.Mode = System.Windows.Data.BindingMode.TwoWay;
            myvol2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            myvol2.Delay = 50;
            out2_delayControl.SetBinding(上位机控制程序1.MyControls1.DelayControl.delayProperty, myvol2);

            //data binding to out1
            System.Windows.Data.Binding myname1 = new System.Windows.Data.Binding("outNames.Name1");
            myname1.Source = quan;
            myname1.Mode = System.Windows.Data.BindingMode.OneWay;
            bt_out1.SetBinding(System.Windows.Controls.Button.ContentProperty, myname1);

            //data binding to out2
            System.Windows.Data.Binding myname2 = new System.Windows.Data.Binding("outNames.Name2");
            myname2.Source = quan;
            myname2.Mode = System.Windows.Data.BindingMode.OneWay;
            bt_out2.SetBinding(System.Windows.Controls.Button.ContentProperty, myname2);

        }

        /// <summary>
        /// Each Binding object is shared by the matching control of both channels, so a single
        /// myRankS flag enables or disables that feature on both outputs together. A Binding may be
        /// reused this way as long as it is not changed after first use.
        /// </summary>
        private void Binding_IsEnabled()
        {
            //data binding to isenabled
            System.Windows.Data.Binding myname1 = new System.Windows.Data.Binding("myRankS.out_OEQ");
            myname1.Source = quan;
            myname1.Mode = System.Windows.Data.BindingMode.OneWay;
            myname1.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            out1_EQ.SetBinding(Button.IsEnabledProperty, myname1);
            out2_EQ.SetBinding(Button.IsEnabledProperty, myname1);

            //data binding to isenabled
            System.Windows.Data.Binding myname2 = new System.Windows.Data.Binding("myRankS.out_Vol");
            myname2.Source = quan;
            myname2.Mode = System.Windows.Data.BindingMode.OneWay;
            myname2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            out1_Gain.SetBinding(CheckBox.IsEnabledProperty, myname2);
            out2_Gain.SetBinding(CheckBox.IsEnabledProperty, myname2);

            //data binding to isenabled
            System.Windows.Data.Binding myname3 = new System.Windows.Data.Binding("myRankS.out_Delay");
            myname3.Source = quan;
            myname3.Mode = System.Windows.Data.BindingMode.OneWay;
            myname3.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            out1_delay.SetBinding(CheckBox.IsEnabledProperty, myname3);
            out2_delay.SetBinding(CheckBox.IsEnabledProperty, myname3);

            //data binding to isenabled
            System.Windows.Data.Binding myname4 = new System.Windows.Data.Binding("myRankS.out_Phase");
            myname4.Source = quan;
            myname4.Mode = System.Windows.Data.BindingMode.OneWay;
            myname4.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            out1_Pr.SetBinding(CheckBox.IsEnabledProperty, myname4);
            out2_Pr.SetBinding(CheckBox.IsEnabledProperty, myname4);

            //data binding to isenabled
            System.Windows.Data.Binding myname5 = new System.Windows.Data.Binding("myRankS.out_Noise");
            myname5.Source = quan;
            myname5.Mode = System.Windows.Data.BindingMode.OneWay;
            myname5.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            out1_noise.SetBinding(CheckBox.IsEnabledProperty, myname5);
            out2_noise.SetBinding(CheckBox.IsEnabledProperty, myname5);

            //data binding to isenabled
            System.Windows.Data.Binding myname6 = new System.Windows.Data.Binding("myRankS.out_mute");
            myname6.Source = quan;
            myname6.Mode = System.Windows.Data.BindingMode.OneWay;
            myname6.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            out1_mute.SetBinding(CheckBox.IsEnabledProperty, myname6);
            out2_mute.SetBinding(CheckBox.IsEnabledProperty, myname6);
            // The mute flag also governs the second pair of mute checkboxes.
            out1_mute1.SetBinding(CheckBox.IsEnabledProperty, myname6);
            out2_mute1.SetBinding(CheckBox.IsEnabledProperty, myname6);


            //data binding to isenabled
            System.Windows.Data.Binding myname7 = new System.Windows.Data.Binding("myRankS.out_limiter");
            myname7.Source = quan;
            myname7.Mode = System.Windows.Data.BindingMode.OneWay;
            myname7.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            out1_limiter.SetBinding(Button.IsEnabledProperty, myname7);
            out2_limiter.SetBinding(Button.IsEnabledProperty, myname7);


        }
        #endregion
        #region 增加了处理代码

        private void UserControl_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Same margin rule as the input panel: left 10, top 40, right and bottom 20.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point po = e.GetPosition(this);
            if (po.X < 10 || po.X >= AW - 20 || po.Y < 40 || po.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // When Uesr.IsYW2to3() is true, the output button captions and the input label are
            // pointed at other resource strings before the bindings are built.
            if (Uesr.IsYW2to3())
            {
                bt_out1.SetResourceReference(Button.ContentProperty, "HF");
                bt_out2.SetResourceReference(Button.ContentProperty, "MF");
                la_input1.SetResourceReference(Label.ContentProperty, "FULL");
            }
            // Called on every Loaded; SetBinding replaces earlier bindings rather than adding
            // duplicates.
            Bindings();
            Binding_IsEnabled();
            
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        //清空，而不到其他界面

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            bool bf = (bool)cb.IsChecked;
            ClosePup();
            cb.IsChecked = bf;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;

        }

        /// <summary>
        /// Explicit close action for the popups, for example a close button inside a popup.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        #endregion

        /// <summary>
        /// Closes popups and hands the click to FlowChartTool.InputClick; marking the event handled
        /// stops it from bubbling to UserControl_MouseDown, which would otherwise run ClosePup a
        /// second time.
        /// </summary>
        private void InputDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ClosePup();
            上位机控制程序1.FileTools.FlowChartTool.InputClick();
            e.Handled = true;
          
        }

    }
}
