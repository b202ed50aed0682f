/*
 * Code-behind for a two-output channel panel. It opens editor windows for each output's OEQ, FIR
 * and limiter settings, binds the two output delay boxes and the enabled state of the controls to
 * a QuanJu instance, and dismisses the gain and delay popups. That instance is both the
 * DataContext and the explicit binding Source, while static QuanJu fields tell the OEQ window
 * which output was chosen. Open windows are reused while still loaded and closed on Unloaded.
 * SizeChanged records the size that MouseLeave needs to decide whether the pointer left near an
 * edge.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// CH1To2_output.xaml 的交互逻辑
    /// </summary>
    public partial class CH1To2_output : UserControl
    {
        /// <summary>
        /// The XAML bindings (through DataContext) and the bindings built in code (through Source)
        /// share this one instance, so both read the same CH1To2 and myRankS data.
        /// </summary>
        QuanJu quanju = new QuanJu();
        /// <summary>
        /// Created up front so the IsLoaded checks in Button_Click and UserControl_Unloaded never
        /// meet null. Once the window has closed, IsLoaded is false and a new instance replaces it.
        /// </summary>
        Page.ClipWidow cw = new  Page.ClipWidow();
        MyWindows.CH_DEQWindow deq = new MyWindows.CH_DEQWindow();
        MyWindows.EQWindow eq;
        /// <summary>
        /// Created only when an OEQ button is clicked, which is why the code checks it for null
        /// before use.
        /// </summary>
        MyWindows.OEQWindow oeq;
        /// <summary>
        /// Latest ActualHeight and ActualWidth, kept by UserControl_SizeChanged for the edge test
        /// in UserControl_MouseLeave; both stay 0 until the first size change.
        /// </summary>
        double AH;
        double AW;
        public CH1To2_output()
        {
            InitializeComponent();
            this.DataContext = quanju;
        }
        /// <summary>
        /// Closes the gain and delay popups of both outputs. The click, mouse, key and unload
        /// handlers below all call it.
        /// </summary>
        public void ClosePup()
        {
            gain_out1_pup.IsOpen = false;
            delay_out1_pup.IsOpen = false;
            gain_out2_pup.IsOpen = false;
            delay_out2_pup.IsOpen = false;
        }
        /// <summary>
        /// Dispatches on the clicked button's Name, so sender must be a Button and the names must
        /// match the XAML exactly. A name that matches no case only closes the popups.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button btn = sender as Button;
            switch (btn.Name)
            {
                case "OEQ1":
                    // An OEQ window is reused while it is still loaded; a closed window reports
                    // IsLoaded false and is replaced.
                    if (oeq == null || oeq.IsLoaded == false)
                    {
                        oeq = new MyWindows.OEQWindow();
                        // Set after construction but before Show: flag 1 and channel 0 select
                        // output 1. When onlyone_flag2 is 1, a click is also raised on the btn_H
                        // button of QuanJu.Output_tongdao.
                        QuanJu.HLbutton_falge = 1;
                        QuanJu.This_TONGDAO = 0;
                        if (QuanJu.onlyone_flag2 == 1)
                        {
                            QuanJu.Output_tongdao.btn_H.RaiseEvent(
                                new RoutedEventArgs(Button.ClickEvent));
                        }
                        oeq.Show();
                    }
                    else
                    {
                        // Reusing the open window updates HLbutton_falge but leaves This_TONGDAO
                        // at whatever the last newly created window set.
                        if (QuanJu.onlyone_flag2 == 1)
                        {
                            QuanJu.Output_tongdao.btn_H.RaiseEvent(
                                new RoutedEventArgs(Button.ClickEvent));
                        }
                        QuanJu.HLbutton_falge = 1;
                        oeq.Activate();
                    }
                    break;
                // Mirrors OEQ1 for output 2, with flag 0, channel 1 and btn_L.
                case "OEQ2":
                    if (oeq == null || oeq.IsLoaded == false)
                    {
                        oeq = new MyWindows.OEQWindow();
                        QuanJu.HLbutton_falge = 0; QuanJu.This_TONGDAO = 1;
                        if (QuanJu.onlyone_flag2 == 1)
                        {
                            QuanJu.Output_tongdao.btn_L.RaiseEvent(
                                new RoutedEventArgs(Button.ClickEvent));
                        }
                        oeq.Show();
                    }
                    else
                    {
                        QuanJu.HLbutton_falge = 0;
                        if (QuanJu.onlyone_flag2 == 1)
                        {
                            QuanJu.Output_tongdao.btn_L.RaiseEvent(
                                new RoutedEventArgs(Button.ClickEvent));
                        }
                        oeq.Activate();
                    }
                    break;
                // All four limiter buttons share the single cw window with openIndex 12. Clicking
                // another limiter while one is open only activates the existing window.
                case "powr_limiter2":
                    if (cw.IsLoaded == false)
                    {
                        cw = new  Page.ClipWidow();
                        cw.openIndex = 12;
                        cw.Show();
                    }
                    else
                    {
                        cw.Activate();
                    }
                    break;
                case "powr_limiter1":
                    if (cw.IsLoaded == false)
                    {
                        cw = new  Page.ClipWidow();
                        cw.openIndex = 12;
                        cw.Show();
                    }
                    else
                    {
                        cw.Activate();
                    }
                    break;
                case "peak_limiter2":
                    if (cw.IsLoaded == false)
                    {
                        cw = new  Page.ClipWidow();
                        cw.openIndex = 12;
                        cw.Show();
                    }
                    else
                    {
                        cw.Activate();
                    }
                    break;
                case "peak_limiter1":
                    if (cw.IsLoaded == false)
                    {
                        cw = new  Page.ClipWidow();
                        cw.openIndex = 12;
                        cw.Show();
                    }
                    else
                    {
                        cw.Activate();
                    }
                    break;
                // FIR windows are not reused. Each click makes a new modal window with TD 0 for
                // output 1 or 1 for output 2, and ShowDialog blocks here until it closes.
                case "FIR1":
                    Window sb = new MyWindows.Window_FIR();
                    ((MyWindows.Window_FIR)sb).TD = 0;
                    sb.ShowDialog();
                    break;
                case "FIR2":
                    Window ss = new MyWindows.Window_FIR();
                    ((MyWindows.Window_FIR)ss).TD = 1;
                    ss.ShowDialog();
                    break;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Two-way binding of the output 1 box to CH1To2.HighDelay. Delay=50 holds back the
            // write to the source until the number has stopped changing for 50 ms. Because this
            // runs on every Loaded, a reload replaces the binding.
            Binding bd2 = new Binding()
            {
                Path = new PropertyPath("CH1To2.HighDelay"),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = quanju,
                Delay=50,
            };
            delay_out1_num.SetBinding(Page.NumericBox.numberProperty, bd2);
            // Same as above for output 2, bound to BassDelay.
            Binding bd3 = new Binding()
            {
                Path = new PropertyPath("CH1To2.BassDelay"),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = quanju,
                Delay=50,
            };
            delay_out2_num.SetBinding(Page.NumericBox.numberProperty, bd3);

            Binding_IsEnabled();
        }
        /// <summary>
        /// Each one-way binding reads one permission flag under myRankS and enables the matching
        /// controls of both outputs. One Binding object can serve several targets because each
        /// SetBinding creates its own binding expression.
        /// </summary>
        private void Binding_IsEnabled()
        {
            Binding bd1 = new Binding()
            {
                Path = new PropertyPath("myRankS.out_FIR"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = quanju,
            };
            FIR1.SetBinding(Button.IsEnabledProperty, bd1);
            FIR2.SetBinding(Button.IsEnabledProperty, bd1);

            Binding bd2 = new Binding()
            {
                Path = new PropertyPath("myRankS.out_OEQ"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = quanju,
            };
            OEQ1.SetBinding(Button.IsEnabledProperty, bd2);
            OEQ2.SetBinding(Button.IsEnabledProperty, bd2);
            Binding bd3 = new Binding()
            {
                Path = new PropertyPath("myRankS.out_Vol"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = quanju,
            };
            gain_out1.SetBinding(CheckBox.IsEnabledProperty, bd3);
            gain_out2.SetBinding(CheckBox.IsEnabledProperty, bd3);
            Binding bd4 = new Binding()
            {
                Path = new PropertyPath("myRankS.out_Delay"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = quanju,
            };
            delay_out1.SetBinding(CheckBox.IsEnabledProperty, bd4);
            delay_out2.SetBinding(CheckBox.IsEnabledProperty, bd4);
            Binding bd5 = new Binding()
            {
                Path = new PropertyPath("myRankS.out_Phase"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = quanju,
            };
            out1_Pr.SetBinding(CheckBox.IsEnabledProperty, bd5);
            out2_Pr.SetBinding(CheckBox.IsEnabledProperty, bd5);
            Binding bd6 = new Binding()
            {
                Path = new PropertyPath("myRankS.out_mute"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = quanju,
            };
            out1_mute.SetBinding(CheckBox.IsEnabledProperty, bd6);
            out2_mute.SetBinding(CheckBox.IsEnabledProperty, bd6);
            out1_mute1.SetBinding(CheckBox.IsEnabledProperty, bd6);
            out2_mute1.SetBinding(CheckBox.IsEnabledProperty, bd6);
            Binding bd7 = new Binding()
            {
                Path = new PropertyPath("myRankS.out_limiter"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = quanju,
            };
            peak_limiter1.SetBinding(Button.IsEnabledProperty, bd7);
            peak_limiter2.SetBinding(Button.IsEnabledProperty, bd7);
            powr_limiter1.SetBinding(Button.IsEnabledProperty, bd7);
            powr_limiter2.SetBinding(Button.IsEnabledProperty, bd7);
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Closes whichever windows are still loaded so none of them outlive the panel. Only eq
            // and oeq need null checks, because cw and deq are created with the control.
            if (cw.IsLoaded)
            {
                cw.Close();
            }
            if (deq.IsLoaded)
            {
                deq.Close();
            }
            if (eq != null && eq.IsLoaded)
            {
                eq.Close();
            }
            if (oeq != null && oeq.IsLoaded)
            {
                oeq.Close();
            }
            ClosePup();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cbk = sender as CheckBox;
            // IsChecked.Value throws if the box is in the indeterminate (null) state, so these
            // check boxes must be two-state. The clicked state is captured before ClosePup and
            // written back after it, so the click survives whatever closing the popups does.
            bool yn = cbk.IsChecked.Value;
            ClosePup();
            cbk.IsChecked = yn;
            // An input volume at or below -80 forces muteInput on: -80 mutes, while -79.5 leaves
            // muteInput as it was. Nothing here ever clears it.
            if (quanju.CH1To2.VolumeInput <= -80)
            {
                quanju.CH1To2.muteInput = true;
            }
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void delay_out2_num_KeyDown(object sender, KeyEventArgs e)
        {
            // Compares the key's name, so only a key whose Key.ToString() is "Return" closes the
            // popups.
            if(e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Popups close only when the pointer leaves through a margin: 10 on the left, 40 at
            // the top, 20 on the right and bottom. With AW 400, X 385 is past 380 and closes them,
            // but X 200 at Y 100 does not. Before the first SizeChanged, AW and AH are 0, so X >=
            // -20 holds and any exit closes them.
            Point p = e.GetPosition(this);
            if(p.X<10||p.X>=AW-20||p.Y<40||p.Y>=AH-20)
            {
                ClosePup();
            }
        }

        private void Slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            // Delta / 120 is integer division. A standard notch of 120 moves the value by 1 and
            // -240 moves it by -2, while a delta smaller than 120 in size moves nothing. The
            // result is then clamped to the slider's Minimum..Maximum.
            double v = s.Value + (e.Delta / 120);
            if(v<s.Minimum)
            {
                v = s.Minimum;
            }
            if(v>s.Maximum)
            {
                v = s.Maximum;
            }
            s.Value = v;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Stored for UserControl_MouseLeave, which cannot read a size from its event
            // arguments.
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }
    }
}
