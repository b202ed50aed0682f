/*
 * Edits the peak limiter settings of up to four output channels, one tab each, by binding each
 * limiter control two-way to the matching ch_out1 to ch_out4 member of a QuanJu instance. On load,
 * the limits are set and the bindings made. Tab labels and bridged pairs are then applied
 * according to the flow mode, surplus tabs are hidden by channel count, and the tab chosen by
 * openIndex is selected. Bridging a pair doubles its limit, rebinds its peak and voltage through
 * convert_Expand2, and hides the second tab. The window also derives a power figure from the
 * selected tab's peak value and its own load value.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Controls;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.Page;
using System;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// PeakLV_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PeakLV_Window : Window
    {
        /// <summary>
        /// LoadData and PeakValue feed computePower through DataPropertyChanged. Their defaults of
        /// 8 and 15 give 15*15/8 = 28.125, which rounds to the PeakPower default of 28.
        /// </summary>
        public static readonly DependencyProperty LoadDataProperty =
            DependencyProperty.Register("LoadData", typeof(double), typeof(PeakLV_Window), new PropertyMetadata(8.0,new PropertyChangedCallback(DataPropertyChanged)));
        public static readonly DependencyProperty PeakValueProperty =
            DependencyProperty.Register("PeakValue", typeof(double), typeof(PeakLV_Window), new PropertyMetadata(15.0, new PropertyChangedCallback(DataPropertyChanged)));
        /// <summary>
        /// PeakPower has no change callback; only computePower writes it.
        /// </summary>
        public static readonly DependencyProperty PeakPowerProperty =
            DependencyProperty.Register("PeakPower", typeof(double), typeof(PeakLV_Window), new PropertyMetadata(28.0));

        /// <summary>
        /// Every binding made in this window uses this instance as its source, so the limiter
        /// controls read and write its channel members.
        /// </summary>
        QuanJu quanju = new QuanJu();
        private bool isShowPower = false;
        public int openIndex=0;

        public PeakLV_Window()
        {
            InitializeComponent();
            // Bindings in the XAML that name no source resolve against this window's dependency
            // properties.
            this.DataContext = this;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// Makes five two-way bindings from the limiter's properties to name's members, plus a
        /// one-way binding for CHV. The 50 ms delays hold back writes to the source until typing
        /// pauses, while the bypass toggle writes at once. For name "ch_out2", the peak path is
        /// ch_out2.Peak_Value.
        /// </summary>
        public void bindingLimiter(PeakLimiterView PLV,string name)
        {
            Binding bd_eq1 = new Binding(name + ".LoadData");
            bd_eq1.Source = quanju;
            bd_eq1.Mode = BindingMode.TwoWay;
            bd_eq1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_eq1.Delay = 50;
            PLV.SetBinding(PeakLimiterView.LoadDataProperty, bd_eq1);

            Binding bd_eq2 = new Binding(name + ".Peak_Value");
            bd_eq2.Source = quanju;
            bd_eq2.Mode = BindingMode.TwoWay;
            bd_eq2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_eq2.Delay = 50;
            PLV.SetBinding(PeakLimiterView.PeakValueProperty, bd_eq2);

            Binding bd_eq3 = new Binding(name + ".Peak_Bypass");
            bd_eq3.Source = quanju;
            bd_eq3.Mode = BindingMode.TwoWay;
            bd_eq3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            PLV.SetBinding(PeakLimiterView.peak_BypassProperty, bd_eq3);

            Binding bd_eq4 = new Binding(name + ".Peak_KeepTime");
            bd_eq4.Source = quanju;
            bd_eq4.Mode = BindingMode.TwoWay;
            bd_eq4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_eq4.Delay = 50;
            PLV.SetBinding(PeakLimiterView.PeakKeeptimeProperty, bd_eq4);

            Binding bd_eq5 = new Binding(name + ".Peak_endTime");
            bd_eq5.Source = quanju;
            bd_eq5.Mode = BindingMode.TwoWay;
            bd_eq5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_eq5.Delay = 50;
            PLV.SetBinding(PeakLimiterView.PeakEndtimeProperty, bd_eq5);

            Binding bd_eq6 = new Binding(name + ".CHV");
            bd_eq6.Source = quanju;
            bd_eq6.Mode = BindingMode.OneWay;
            bd_eq6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            PLV.SetBinding(PeakLimiterView.VProperty, bd_eq6);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // setTitle must run after bingding, because bridge_Binding replaces the PeakValue and
            // V bindings that bindingLimiter made, and LoadBridgeSet or LoadDN raise the limit
            // that setLimiterMax gave.
            setLimiterMax();
            bingding();
            setTitle();
            setTongdao();
            
            // openIndex counts tabs from 1, so showLimiter(2) selects the second tab; the default
            // of 0 gives an index of -1.
            this.TC_Limiter.SelectedIndex = openIndex-1;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void bingding()
        {
            // Channel 1 is always bound, and each further channel only when OutTDNum reaches its
            // number. A count of 2 binds ch1Limiter and ch2Limiter.
            int td = QuanJu.Basic1.OutTDNum;

            bindingLimiter(ch1Limiter, "ch_out1");
            if(td>=2)
            {
                bindingLimiter(ch2Limiter, "ch_out2");
            }
            if(td>=3)
            {
                bindingLimiter(ch3Limiter, "ch_out3");
            }
            if (td >= 4)
            {
                bindingLimiter(ch4Limiter, "ch_out4");
            }
        }

        private void setLimiterMax()
        {
            ch1Limiter.setMAX(quanju.ch_out1.peak_max);
            ch2Limiter.setMAX(quanju.ch_out2.peak_max);
            ch3Limiter.setMAX(quanju.ch_out3.peak_max);
            ch4Limiter.setMAX(quanju.ch_out4.peak_max);
        }

        private void setTongdao()
        {
            double td = QuanJu.Basic1.OutTDNum;
            int n = 60;
            // Tabs are hidden from the last one down. A count of 2 collapses tabs 4 and 3, and a
            // count of 1 collapses every tab, including the first, and shrinks the window to 355
            // by 500.
            if(td<4)
            {
                this.ti_Limiter4.Visibility = Visibility.Collapsed;
                n += 15;
            }
            if (td < 3)
            {
                this.ti_Limiter3.Visibility = Visibility.Collapsed;
                n += 15;
            }
            if (td < 2)
            {
                this.ti_Limiter2.Visibility = Visibility.Collapsed;
                this.ti_Limiter1.Visibility = Visibility.Collapsed;
                this.Height = 500;
                this.Width = 355;
                n += 15;
            }
        }

        //设置标题
        private void setTitle()
        {
            // Other FlowNum values leave the XAML headers and the per-limiter load and power
            // fields as they are.
            switch (quanju.Basic.FlowNum)
            {
                case "I":
                    LoadDN();
                    break;
                // "l" and "I" are distinct cases: this one only relabels three tabs and turns off
                // their peak_limiter parts, with no bridging.
                case "l":
                    this.ti_Limiter1.Header = "A";
                    this.ti_Limiter2.Header = "B";
                    this.ti_Limiter3.Header = "C";
                    this.ch1Limiter.Tag = "A";
                    this.ch2Limiter.Tag = "B";
                    this.ch3Limiter.Tag = "C";
                    //去掉所有通道均衡的峰值限制器
                    this.ch1Limiter.peak_limiter.IsEnabled = false;
                    this.ch2Limiter.peak_limiter.IsEnabled = false;
                    this.ch3Limiter.peak_limiter.IsEnabled = false;
                    break;
                case "a":
                    // Resource references let these headers and tags follow later changes to the
                    // HF, MF and SUB resources.
                    this.ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "HF");
                    this.ti_Limiter2.SetResourceReference(HeaderedContentControl.HeaderProperty, "MF");
                    this.ti_Limiter3.SetResourceReference(HeaderedContentControl.HeaderProperty, "SUB");

                    this.ch1Limiter.SetResourceReference(TagProperty, "HF");
                    this.ch2Limiter.SetResourceReference(TagProperty, "MF");
                    this.ch3Limiter.SetResourceReference(TagProperty, "SUB");
                    //去掉所有通道均衡的峰值限制器
                    this.ch1Limiter.peak_limiter.IsEnabled = false;
                    this.ch2Limiter.peak_limiter.IsEnabled = false;
                    this.ch3Limiter.peak_limiter.IsEnabled = false;
                    break;
                case "C":
                    // hidePoadPower runs before LoadBridgeSet, so the window-level power panel is
                    // on whether or not any pair is bridged.
                    hidePoadPower();
                    LoadBridgeSet();
                    break;
            }
        }
        /// <summary>
        /// Swaps the load and power fields inside all four limiters for the single window-level
        /// panel that showPower turns on.
        /// </summary>
        private void hidePoadPower()
        {
            ch1Limiter.la_load.Visibility = Visibility.Collapsed;
            ch1Limiter.la_power.Visibility = Visibility.Collapsed;
            ch1Limiter.NumB_Load.Visibility = Visibility.Collapsed;
            ch1Limiter.peakPower.Visibility = Visibility.Collapsed;

            ch2Limiter.la_load.Visibility = Visibility.Collapsed;
            ch2Limiter.la_power.Visibility = Visibility.Collapsed;
            ch2Limiter.NumB_Load.Visibility = Visibility.Collapsed;
            ch2Limiter.peakPower.Visibility = Visibility.Collapsed;

            ch3Limiter.la_load.Visibility = Visibility.Collapsed;
            ch3Limiter.la_power.Visibility = Visibility.Collapsed;
            ch3Limiter.NumB_Load.Visibility = Visibility.Collapsed;
            ch3Limiter.peakPower.Visibility = Visibility.Collapsed;

            ch4Limiter.la_load.Visibility = Visibility.Collapsed;
            ch4Limiter.la_power.Visibility = Visibility.Collapsed;
            ch4Limiter.NumB_Load.Visibility = Visibility.Collapsed;
            ch4Limiter.peakPower.Visibility = Visibility.Collapsed;
            //添加POWER显示
            showPower();
        }
        //用于RTA的右键打开峰值限制器
        public void showLimiter(int td)
        {
            this.openIndex = td;
            // ShowDialog blocks until the window closes. Window_Loaded reads openIndex, so it must
            // be set first.
            this.ShowDialog();
        }

        private void TC_Limiter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The binding is rebuilt on each selection so that the window's PeakValue follows only
            // the selected tab's limiter. An index outside 0 to 3 leaves Source unset.
            Binding bd1 = new Binding("PeakValue");
            bd1.Mode = BindingMode.OneWay;
            bd1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            switch (this.TC_Limiter.SelectedIndex)
            {
                case 0:
                    bd1.Source = this.ch1Limiter;
                    break;
                case 1:
                    bd1.Source = this.ch2Limiter;
                    break;
                case 2:
                    bd1.Source = this.ch3Limiter;
                    break;
                case 3:
                    bd1.Source = this.ch4Limiter;
                    break;
            }
            this.SetBinding(PeakLV_Window.PeakValueProperty, bd1);
            // Called directly because the property callback fires only when PeakValue changes, and
            // two tabs can hold the same value.
            this.computePower();
        }
        private void LoadBridgeSet()
        {
            // A bridged first pair is shown on tab 1 with twice the channel limit, so a peak_max
            // of 50 becomes 100, and tab 2 is hidden.
            if (this.quanju.ch_out1.bridgeOut)
            {
                this.ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "out1_2");
                this.ch1Limiter.SetResourceReference(PeakLimiterView.TagProperty, "out1_2");
                this.ch1Limiter.setMAX(quanju.ch_out1.peak_max * 2);
                bridge_Binding(this.ch1Limiter, "ch_out1");
                this.ti_Limiter2.Visibility = Visibility.Collapsed;
            }

            // The second pair is only checked when there are more than three outputs.
            if (QuanJu.Basic1.OutTDNum > 3)
            {
                if (this.quanju.ch_out3.bridgeOut)
                {
                    this.ti_Limiter3.SetResourceReference(HeaderedContentControl.HeaderProperty, "out3_4");
                    this.ch3Limiter.SetResourceReference(PeakLimiterView.TagProperty, "out3_4");
                    this.ch3Limiter.setMAX(quanju.ch_out3.peak_max * 2);
                    bridge_Binding(this.ch3Limiter, "ch_out3");
                    this.ti_Limiter4.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void LoadDN()
        {
            this.ti_Limiter1.Header = "A";
            this.ch1Limiter.Tag = "A";

            this.ti_Limiter2.Header = "B";
            this.ch2Limiter.Tag = "B";

            this.ti_Limiter3.Header = "C";
            this.ch3Limiter.Tag = "C";
            this.ti_Limiter4.Header = "D";
            this.ch4Limiter.Tag = "D";

            if (this.quanju.ch_out1.bridgeOut)
            {
                this.ti_Limiter1.Header = "A+B";
                this.ch1Limiter.Tag = "A+B";
                this.ch1Limiter.setMAX(quanju.ch_out1.peak_max * 2);
                bridge_Binding(this.ch1Limiter, "ch_out1");
                this.ti_Limiter2.Visibility = Visibility.Collapsed;
            }

            if (QuanJu.Basic1.OutTDNum > 3)
            {
                if (this.quanju.ch_out3.bridgeOut)
                {
                    this.ti_Limiter3.Header = "C+D";
                    this.ch3Limiter.Tag = "C+D";
                    this.ch3Limiter.setMAX(quanju.ch_out3.peak_max * 2);
                    bridge_Binding(this.ch3Limiter, "ch_out3");
                    this.ti_Limiter4.Visibility = Visibility.Collapsed;
                }
            }
        }

        public void bridge_Binding(PeakLimiterView PLV, string name)
        {
            // Only the peak value and CHV bindings are replaced, both passed through
            // convert_Expand2. The load, bypass and time bindings from bindingLimiter stay as they
            // were.
            Binding bd_eq2 = new Binding(name + ".Peak_Value");
            bd_eq2.Source = quanju;
            bd_eq2.Mode = BindingMode.TwoWay;
            bd_eq2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_eq2.Delay = 50;
            bd_eq2.Converter = new convert_Expand2();
            PLV.SetBinding(PeakLimiterView.PeakValueProperty, bd_eq2);

            Binding bd_eq6 = new Binding(name + ".CHV");
            bd_eq6.Source = quanju;
            bd_eq6.Mode = BindingMode.OneWay;
            bd_eq6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_eq6.Converter = new convert_Expand2();
            PLV.SetBinding(PeakLimiterView.VProperty, bd_eq6);
        }

        public void showPower()
        {
            this.isShowPower = true;
            this.SP_Power.Visibility = Visibility.Visible;

            // The window's NumB_Load edits LoadData two-way, so each load change reruns
            // computePower through DataPropertyChanged.
            Binding bd_eq1 = new Binding("LoadData");
            bd_eq1.Source = this;
            bd_eq1.Mode = BindingMode.TwoWay;
            bd_eq1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            NumB_Load.SetBinding(NumericBox.numberProperty, bd_eq1);
        }
        //用峰值和load计算power
        public void computePower()
        {
            // Power is peak squared over load, rounded to whole units and floored at 1. A peak of
            // 2 over a load of 8 gives 0.5, which Math.Round rounds to the even value 0, so 1 is
            // stored. A nonzero peak over a load of 0 gives infinity rather than an exception,
            // since these are doubles.
            double power_temp = Math.Round((PeakValue * PeakValue) / LoadData,0);
            if(power_temp<1)
            {
                power_temp = 1;
            }
            this.PeakPower = power_temp;
        }

        public double LoadData
        {
            get
            {
                return (double)GetValue(LoadDataProperty);
            }
            set
            {
                SetValue(LoadDataProperty, value);
            }
        }
        public double PeakValue
        {
            get
            {
                return (double)GetValue(PeakValueProperty);
            }
            set
            {
                SetValue(PeakValueProperty, value);
            }
        }
        public double PeakPower
        {
            get
            {
                return (double)GetValue(PeakPowerProperty);
            }
            set
            {
                SetValue(PeakPowerProperty, value);
            }
        }

        private static void DataPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PeakLV_Window wnd = obj as PeakLV_Window;
            wnd.computePower();
        }
    }
}
