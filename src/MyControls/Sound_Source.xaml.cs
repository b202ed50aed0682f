/*
 * WPF input-source control: a choice of analog, digital or auto source, plus delay and gain for
 * the analog and digital paths. These live in the control's own dependency properties, which four
 * NumericBoxes edit through two-way bindings. On load, QuanJu.Basic1.LineMode sets the digital
 * option's label and may disable the non-analog groups. The bindings are then attached, the border
 * of the selected source is highlighted from SignalType, and the delay limit may be lowered. Each
 * RadioButton_Checked call re-runs the highlight.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Sound_Source.xaml 的交互逻辑
    /// </summary>
    public partial class Sound_Source : UserControl
    {



        public Sound_Source()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// Same TwoWay, PropertyChanged pattern as the other controls. It is called from the Loaded
        /// handler, not the constructor.
        /// </summary>
        public void Binding()
        {
            Binding BD1 = new Binding("Delay_Ana");
            BD1.Source = this;
            BD1.Mode = BindingMode.TwoWay;
            BD1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_delay_Ana.SetBinding(NumericBox.numberProperty, BD1);

            Binding BD2 = new Binding("Delay_Dig");
            BD2.Source = this;
            BD2.Mode = BindingMode.TwoWay;
            BD2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_delay_Dig.SetBinding(NumericBox.numberProperty, BD2);

            Binding BD3 = new Binding("Gain_Ana");
            BD3.Source = this;
            BD3.Mode = BindingMode.TwoWay;
            BD3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_gain_Ana.SetBinding(NumericBox.numberProperty, BD3);

            Binding BD4 = new Binding("Gain_Dig");
            BD4.Source = this;
            BD4.Mode = BindingMode.TwoWay;
            BD4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_gain_Dig.SetBinding(NumericBox.numberProperty, BD4);
        }

        private void sound_source_Loaded(object sender, RoutedEventArgs e)
        {   
            //0：模拟
            //1：模拟+数字嵌入
            //2：数字
            //3：数字+数字嵌入
            switch (QuanJu.Basic1.LineMode)
            {
                case 0:// [模拟]
                    Ra_Dig.Content = "None";
                    OnlyAnalog();
                    break;
                case 1:// [模拟+数字嵌入]   模拟+HDBaseT/光纤
                    Ra_Dig.Content = "None";
                    OnlyAnalog();
                    break;
                case 2:// [数字]
                    Ra_Dig.Content = "Dante";
                    break;
                case 3:// [数字+数字嵌入]
                    Ra_Dig.Content = "None";
                    OnlyAnalog();
                    break;
                default:
                    break;
            }

            // Bindings and the highlight run after the mode check, so the highlight reflects
            // SignalType as it stands at load.
            Binding();   //绑定
            getBorder_type();   //刷新输入源选择
            // When either Uesr check passes, both delay boxes get a maximum of 10; otherwise their
            // maximum is left unchanged.
            if (Uesr.IsFlow("D") || Uesr.ISVN(117))
            {
                user_delay_Ana.max = 10;
                user_delay_Dig.max = 10;
            }
        }

        //输入类型
        //0：Analog input;
        //1：Digital input;
        //2：Auto select
        public static readonly DependencyProperty SignalTypeProperty = DependencyProperty.Register(
            "SignalType", typeof(int), typeof(Sound_Source),
            new PropertyMetadata(1));

        /// <summary>
        /// Defaults to 1, so border_Dig is the one highlighted until SignalType changes.
        /// </summary>
        public int SignalType   //在crtl中加入属性可绑定
        {
            get { return (int)GetValue(SignalTypeProperty); }
            set { SetValue(SignalTypeProperty, value); }
        }


        /// <summary>
        /// Both delays start at 2 and both gains below start at 1.
        /// </summary>
        public static readonly DependencyProperty Delay_AnaProperty = DependencyProperty.Register(
            "Delay_Ana", typeof(double), typeof(Sound_Source),
            new PropertyMetadata(2d));

        public double Delay_Ana   //在crtl中加入属性可绑定
        {
            get { return (double)GetValue(Delay_AnaProperty); }
            set { SetValue(Delay_AnaProperty, value); }
        }

        public static readonly DependencyProperty Delay_DigProperty = DependencyProperty.Register(
            "Delay_Dig", typeof(double), typeof(Sound_Source),
            new PropertyMetadata(2d));

        public double Delay_Dig   //在crtl中加入属性可绑定
        {
            get { return (double)GetValue(Delay_DigProperty); }
            set { SetValue(Delay_DigProperty, value); }
        }

        public static readonly DependencyProperty Gain_AnaProperty = DependencyProperty.Register(
            "Gain_Ana", typeof(double), typeof(Sound_Source),
            new PropertyMetadata(1d));

        public double Gain_Ana   //在crtl中加入属性可绑定
        {
            get { return (double)GetValue(Gain_AnaProperty); }
            set { SetValue(Gain_AnaProperty, value); }
        }

        public static readonly DependencyProperty Gain_DigProperty = DependencyProperty.Register(
            "Gain_Dig", typeof(double), typeof(Sound_Source),
            new PropertyMetadata(1d));

        public double Gain_Dig   //在crtl中加入属性可绑定
        {
            get { return (double)GetValue(Gain_DigProperty); }
            set { SetValue(Gain_DigProperty, value); }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            getBorder_type();
        }

        private void getBorder_type()
        {
            // Brushes come from the second merged application dictionary, so that entry must hold
            // Color_green and DefaultColor as SolidColorBrush; any other type gives a null brush.
            ResourceDictionary rdic = Application.Current.Resources.MergedDictionaries[1];
            Border border = null;
            // The index matches the SignalType codes (0 = border_Ana, 1 = border_Dig, 2 =
            // border_Auto). The match gets a green 3 px border and the others a default 1 px
            // border, so a SignalType outside 0–2 leaves all three at the default.
            for (int i = 0; i < 3; i++)
            {

                switch (i)
                {
                    case 0: border = border_Ana; break;
                    case 1: border = border_Dig; break;
                    case 2: border = border_Auto; break;
                }

                if (SignalType == i)
                {
                    border.BorderBrush = rdic["Color_green"] as SolidColorBrush;
                    border.BorderThickness = new Thickness(3);//画笔宽度  
                }
                else
                {
                    border.BorderBrush = rdic["DefaultColor"] as SolidColorBrush;
                    border.BorderThickness = new Thickness(1);//画笔宽度  
                }
            }
        }

        /// <summary>
        /// Disables and dims only gd_2 and gd_3; nothing in this control re-enables them.
        /// </summary>
        private void OnlyAnalog()
        {
            gd_2.IsEnabled = false;
            gd_2.Opacity = 0.5;
            gd_3.IsEnabled = false;
            gd_3.Opacity = 0.5;
        }
    }
}
