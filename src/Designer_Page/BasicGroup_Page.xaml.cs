/*
 * Shows the detail page for one basic group: a grid of its entries plus volume and mute controls,
 * all backed by a BasicGroup_Table. Vol and Mute are dependency properties whose changes are
 * written into the table. Page_Loaded fills the grid, binds the numeric box to Vol and then pulls
 * the table's current Vol and Mute into the page. A flag set by slider changes decides whether the
 * next left-button press on the page is marked handled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using 上位机控制程序1.Page;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// BasicGroup_Page.xaml 的交互逻辑
    /// </summary>
    public partial class BasicGroup_Page : System.Windows.Controls.Page
    {
        public static readonly DependencyProperty VolProperty =
            DependencyProperty.Register(
                "Vol",
                typeof(double),
                typeof(BasicGroup_Page),
                new PropertyMetadata(1d,
                    new PropertyChangedCallback(MyPropertyChanged)));


        public static readonly DependencyProperty MuteProperty =
            DependencyProperty.Register(
                "Mute",
                typeof(bool),
                typeof(BasicGroup_Page),
                new PropertyMetadata(false,
                    new PropertyChangedCallback(MyPropertyChanged)));

        public BasicGroup_Table bg_Table;

        private bool isSliderChage;

        public BasicGroup_Page()
        {
            InitializeComponent();
            DataContext = this;

            // BasicGroupItem and AddGroup_Page read this table right after construction, so it
            // must exist before the page loads.
            bg_Table = new BasicGroup_Table();

         }


        private void slider_value_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            // Same rounding as BasicGroupItem: above -20, -5.37 becomes -5.4; at -20 and below
            // ticks are 1 apart.
            if (slider.Value > -20)
            {
                slider.Value = Math.Round(slider.Value, 1);

                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1;
                slider.TickFrequency = 1;
            }


            // Stays true until MyPropertyChanged or the next left-button press on the page clears
            // it.
            isSliderChage = true;

        }

        private void slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;

            double step = 1d;

            if (slider.Value > -20)
            {
                step = 0.1;
            }
            else
            {
                step = 1;
            }

            // Delta is divided by 120 as an integer, so one notch moves -10 to -9.9 and smaller
            // deltas move nothing; here the event is not marked handled.
            double value = slider.Value + e.Delta / 120 * step;

            if (value < slider.Minimum)
                value = slider.Minimum;
            if (value > slider.Maximum)
                value = slider.Maximum;

            slider.Value = value;

        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {

            // Clearing ItemsSource first forces the grid to rebind even when the same collection
            // is assigned again.
            DataGtid_bGroup.ItemsSource = null;
            DataGtid_bGroup.ItemsSource = bg_Table.groupData;

            Binding bd = new Binding("Vol")
            {
                Source = this
            };

            bd.Mode = BindingMode.TwoWay;
            // The numeric box writes Vol only after 500 ms without further changes, so typing does
            // not push every intermediate number to the table.
            bd.Delay = 500;
            bd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            vol_numB.SetBinding(NumericBox.numberProperty, bd);

            this.Vol = bg_Table.Vol;
            this.Mute = bg_Table.Mute;

        }

        private void DataGtid_bGroup_Loaded(object sender, RoutedEventArgs e)
        {
            bg_Table.requestData();
        }

        public double Vol
        {
            get { return (double)GetValue(VolProperty); }
            set { SetValue(VolProperty, value); }
        }

        public bool Mute
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            BasicGroup_Page basic_Group_Page = obj as BasicGroup_Page;

            // The three inputs are disabled during the write and re-enabled afterwards; Vol is
            // narrowed to float for the table.
            basic_Group_Page.slider_value.IsEnabled = false;
            basic_Group_Page.vol_numB.IsEnabled = false;
            basic_Group_Page.CB_mute.IsEnabled = false;

            switch (e.Property.Name)
            {
                case "Mute":
                    basic_Group_Page.bg_Table.Mute = basic_Group_Page.Mute;
                    break;                 

                case "Vol":
                   
                    basic_Group_Page.bg_Table.Vol = (float)basic_Group_Page.Vol;
                    break;
            }
            basic_Group_Page.CB_mute.IsEnabled = true;
            basic_Group_Page.slider_value.IsEnabled = true;
            basic_Group_Page.vol_numB.IsEnabled = true;

            basic_Group_Page.isSliderChage = false;
        }

        private void Page_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The press is marked handled only when a slider change has happened since the last
            // Vol or Mute change or press, and the flag is reset either way.
            e.Handled = isSliderChage;
            isSliderChage = false;
        }
    }
}
