/*
 * Code-behind for a WPF control whose data context and binding source is one QuanJu instance. When
 * the control loads, four custom volume controls are bound two-way to volume properties under
 * CH400_100. Wheel handlers step slider values and value-changed handlers round them. Seven
 * checkboxes act as popups, and ClosePup unchecks them all on mouse down, on leaving near an edge,
 * on unload, on Enter and before the shared EQ dialog opens.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace 上位机控制程序1.FlowChart.Flow116
{
    /// <summary>
    /// Q12D_input.xaml 的交互逻辑
    /// </summary>
    public partial class Q12D_input : UserControl
    {

        /// <summary>
        /// One instance serves as DataContext for XAML bindings and as the explicit Source for the
        /// bindings built in code, so both read and write the same object.
        /// </summary>
        QuanJu quan = new QuanJu();
        public Q12D_input()
        {
            InitializeComponent();
            this.DataContext = quan;
        }



        /// <summary>
        /// The step per notch is 0.1 above -20 and 1 at or below -20, which gives finer control
        /// near the top of the range.
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sd1 = sender as Slider;
            double x = 1;
            if (sd1.Value > -20)
            {
                x = 0.1;
            }
            else
            {
                x = 1;
            }



            // e.Delta / 120 is integer division, so a partial notch (Delta 60) adds nothing; at
            // -10 one notch up gives -10 + 1 * 0.1 = -9.9, and at -25 it gives -24.
            double x1 = sd1.Value + e.Delta / 120 * x;
            
            if (x1 < sd1.Minimum) x1 = sd1.Minimum;
            if (x1 > sd1.Maximum) x1 = sd1.Maximum;

            sd1.Value = x1;


        }
        private void Slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sd1 = sender as Slider;
            // Integer division makes each full notch move the value by exactly 1 before it is
            // clamped to the slider's range.
            double x = sd1.Value + e.Delta / 120;

            if (x < sd1.Minimum) x = sd1.Minimum;
            if (x > sd1.Maximum) x = sd1.Maximum;

            sd1.Value = x;


        }


        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sd1 = sender as Slider;

            // Tick spacing follows the same -20 threshold as the wheel step.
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
            
            double x= sd1.Value;

            // This takes the hundredths digit of the magnitude, for example -12.34 gives 1234 % 10
            // = 4, and any nonzero result triggers rounding to one decimal (-12.3).
            x = Math.Abs(x);
            x = (x * 100) % 10;

            // Setting Value here raises ValueChanged again, but rounding an already rounded value
            // leaves it unchanged, so the re-entry stops.
            if (x > 0) sd1.Value = Math.Round(sd1.Value, 1);



        }
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sd1 = sender as Slider;

            // Rounds to a whole number; the re-raised event finds the value already whole and
            // changes nothing.
            sd1.Value = Math.Round(sd1.Value, 0);



        }

        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.ToString() == "Return")
                ClosePup();
        }


        /// <summary>
        /// Unchecking every popup checkbox is how all popups are hidden at once.
        /// </summary>
        public void ClosePup()
        {
           
            cb_vol1.IsChecked = false;
            cb_volOut.IsChecked = false;
            cb_Reverb_vol1.IsChecked = false;
            cb_Reverb_vol2.IsChecked = false;
            cb_feedback.IsChecked = false;
            cb_Reverb_delay1.IsChecked = false;
            cb_Reverb_delay2.IsChecked = false;




        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb1 = sender as CheckBox;
            // The clicked box's new state is saved before ClosePup clears it and is then restored,
            // so at most one popup stays open: clicking a closed box closes the others and opens
            // it.
            bool xx = cb1.IsChecked.Value;
            ClosePup();

            cb1.IsChecked = xx;

        }



      

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();

        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point pos = e.GetPosition(this);
            // Popups close only when the pointer leaves through a margin of 10 px on the left, 40
            // px at the top, or 20 px on the right and bottom; before the first SizeChanged, AW
            // and AH are 0, so X >= -20 holds and any leave closes them.
            if ((pos.X < 10) || (pos.X >= AW - 20) || (pos.Y < 40) || (pos.Y >= (AH - 20)))
            {
                ClosePup();
            }    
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

        private void ClearPupClick(object sender, RoutedEventArgs e)
        {
            ClosePup();  
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("获取到焦点");
        }

        /// <summary>
        /// Cached actual size, set in UserControl_SizeChanged and read by the mouse-leave test.
        /// </summary>
        double AH, AW;

        private void buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();

            Button bt1= sender as Button;

            // The button name selects channel index 0, 1 or 2 on the shared static dialog; other
            // names skip the selection but still open the dialog.
            switch (bt1.Name)
            {
                case "bt_EQ1":
                     QuanJu.inputWindow400_100.ShowTongDao(0);
                    break;
                case "bt_EQ2":
                    QuanJu.inputWindow400_100.ShowTongDao(1);
                    break;
                case "bt_EQ3":
                    QuanJu.inputWindow400_100.ShowTongDao(2);
                    break;
                default:
                    break;
            }
            // ShowDialog is modal and blocks here until the dialog closes.
            QuanJu.inputWindow400_100.ShowDialog();
  

        }


     
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setXDCPbinding();
        }

       /// <summary>
       /// Each binding is two-way with a PropertyChanged trigger and a 50 ms Delay, so the source
       /// is written only after 50 ms without changes instead of on every drag step. Volume4,
       /// Volume5, Volume3 and Volume2 feed MIC1, MIC2, Line and Output. Because the method runs on
       /// every Loaded, each SetBinding replaces the earlier binding.
       /// </summary>
       public void setXDCPbinding()
        {
            #region Group1

            //MIC1
            var myBinding1 = new Binding("CH400_100.Volume4")
            {
                Source = quan
            };

            myBinding1.Mode = BindingMode.TwoWay;
            myBinding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding1.Delay = 50;
            XB_volMIC1.SetBinding(MyControls1.XDCP_Button.ValueProperty, myBinding1);



            //MIC2
            var myBinding2 = new Binding("CH400_100.Volume5")
            {
                Source = quan
            };

            myBinding2.Mode = BindingMode.TwoWay;
            myBinding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding2.Delay = 50;
            XB_volMIC2.SetBinding(MyControls1.XDCP_Button.ValueProperty, myBinding2);


            //Line
            var myBinding3 = new Binding("CH400_100.Volume3")
            {
                Source = quan
            };

            myBinding3.Mode = BindingMode.TwoWay;
            myBinding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding3.Delay = 50;
            XB_volLine.SetBinding(MyControls1.XDCP_Button.ValueProperty, myBinding3);


            //Output
            var myBinding4 = new Binding("CH400_100.Volume2")
            {
                Source = quan
             };

            myBinding4.Mode = BindingMode.TwoWay;
            myBinding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding4.Delay = 50;
            XB_volOut.SetBinding(MyControls1.XDCP_Button.ValueProperty, myBinding4);









            #endregion



        }

        /// <summary>
        /// Property paths are built from the index, for example x = 2 gives
        /// "CH400_100.Peak2_Value", so the source must expose properties named that way for each
        /// index used.
        /// </summary>
        private void setBingding(MyControls.Peaklimiter_only U_P,int x)
        {
            

            //-----------------------------------------
            var myBinding1 = new Binding("CH400_100.Peak" + x.ToString() + "_Value")
            {
                Source = quan
            };

            myBinding1.Mode = BindingMode.TwoWay;
            myBinding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding1.Delay = 50;
            U_P.SetBinding(MyControls.Peaklimiter_only.PeakValueProperty, myBinding1);



            var myBinding2 = new Binding("CH400_100.Peak" + x.ToString() + "_KeepTime")
            {
                Source = quan
            };

            myBinding2.Mode = BindingMode.TwoWay;
            myBinding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding2.Delay = 50;

            U_P.SetBinding(MyControls.Peaklimiter_only.PeakKeeptimeProperty, myBinding2);





            var myBinding3 = new Binding("CH400_100.Peak" + x.ToString() + "_endTime")
            {
                Source = quan
            };

            myBinding3.Mode = BindingMode.TwoWay;
            myBinding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding3.Delay = 50;

            U_P.SetBinding(MyControls.Peaklimiter_only.PeakEndtimeProperty, myBinding3);






            // This binding has no Delay, so bypass changes reach the source at once.
            var myBinding4 = new Binding("CH400_100.Peak" + x.ToString()+ "_Bypass")
            {
                Source = quan
            };
            myBinding4.Mode = BindingMode.TwoWay;
            myBinding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            U_P.SetBinding(MyControls.Peaklimiter_only.peak_BypassProperty, myBinding4);
              
        }

        private void feed_back_bypass_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb1 = sender as CheckBox;
            // Tag is set as a resource reference, so it follows the "Disable" resource if that
            // resource is replaced later.
            cb1.SetResourceReference(CheckBox.TagProperty, "Disable");
        }

        private void feed_back_bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb1 = sender as CheckBox;
            cb1.SetResourceReference(CheckBox.TagProperty, "Enable");
        }

        

    }

}
