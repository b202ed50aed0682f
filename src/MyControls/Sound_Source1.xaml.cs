/*
 * Implements a signal-source picker with three bordered choices: analog, digital and auto, with
 * the current one held in the SignalType dependency property. On load it dims the control if
 * disabled, disables the digital and auto choices for every line mode but DANTE, highlights the
 * border for the current type, and may relabel the title. Each radio-button check re-runs the same
 * border refresh. A button opens a modal SignalWindow owned by the main window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using 上位机控制程序1.MyWindows;
using static 上位机控制程序1.QuanJu;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Sound_Source1.xaml 的交互逻辑
    /// </summary>
    public partial class Sound_Source1 : UserControl
    {
        #region 父亲属性
        /// <summary>
        /// 信号类型
        /// </summary>
        public static readonly DependencyProperty SignalTypeProperty =
            DependencyProperty.Register("SignalType", typeof(int), typeof(Sound_Source1),
                new PropertyMetadata(1));
        #endregion

        /// <summary>
        /// DataContext is set to the control itself, so bindings in its XAML resolve against its
        /// own properties, such as SignalType.
        /// </summary>
        public Sound_Source1()
        {
            //初始化一个组件
            InitializeComponent();
            //设置绑定的数据源为自身,Class
            this.DataContext = this;
        }
        #region 自己定义了控制输入参数
        /// <summary>
        /// The title text is kept in la_title.Tag; reading it when Tag is null throws a
        /// NullReferenceException.
        /// </summary>
        public string TD
        {
            get
            {
                return la_title.Tag.ToString();
            }
            set
            {
                la_title.Tag = value;
            }
        }
        #endregion
        #region 初始加载
        /// <summary>
        /// Opacity is set only here, so a later change of IsEnabled is not reflected. Only DANTE
        /// mode shows "Dante" and leaves the digital and auto choices enabled; every other listed
        /// mode shows "None" and leaves analog as the only option.
        /// </summary>
        private void sound_source_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsEnabled)
            {
                this.Opacity = 1;
            }
            else
            {
                this.Opacity = 0.5;
            }
            switch (Basic1.LineMode)
            {
                case DSPFunction.LineIOMode.LOWLEVEL:
                    Ra_Dig.Content = "None";
                    OnlyAnalog();
                    break;
                case DSPFunction.LineIOMode.LINE:
                case DSPFunction.LineIOMode.MIC:
                    Ra_Dig.Content = "None";
                    OnlyAnalog();
                    break;
                case DSPFunction.LineIOMode.DANTE:
                    Ra_Dig.Content = "Dante";
                    break;
                case DSPFunction.LineIOMode.TONE:
                    Ra_Dig.Content = "None";
                    OnlyAnalog();
                    break;
                case DSPFunction.LineIOMode.MIX:
                    Ra_Dig.Content = "None";
                    OnlyAnalog();
                    break;
            }
            getBorder_type();
            setRF_lable();
        }
        #endregion

        #region 实现属性
        /// <summary>
        /// Value 0 selects analog, 1 digital and 2 auto; the default of 1 makes the digital border
        /// the highlighted one until it is changed.
        /// </summary>
        public int SignalType
        {
            get
            {
                return (int)GetValue(SignalTypeProperty);
            }
            set { SetValue(SignalTypeProperty, value); }
        }
        #endregion

        #region 改变边框颜色
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            getBorder_type();
        }

        /// <summary>
        /// 射频
        /// </summary>
        public void setRF_lable()
        {
            // The relabel applies only to RF software; otherwise the title keeps its existing
            // content.
            if (!Uesr.IsRF_Software())
            {
                return;
            }
            // A resource reference, unlike a one-time lookup, makes the title follow a later swap
            // of the "input" resource.
            la_title.SetResourceReference(ContentProperty, "input");
        }
        /// <summary>
        /// 获得模拟 数字和自动类型
        /// </summary>
        private void getBorder_type()
        {
            // Assumes the application has at least two merged dictionaries; the green brush is
            // taken from the second one.
            ResourceDictionary resourceDictionary = Application.Current.Resources.MergedDictionaries[1];
            for (int i = 0; i < 3; i++)
            {
                Border bc = null;
                switch (i)
                {
                    case 0:
                        bc = border_Ana;
                        break;
                    case 1:
                        bc = border_Dig;
                        break;
                    case 2:
                        bc = border_Auto;
                        break;
                }
                // If SignalType is outside 0–2, no border is highlighted and all three get the
                // thin default style.
                if (SignalType == i)
                {
                    // Assigning the brush directly replaces any resource reference, so the
                    // highlighted border keeps this green even if the skin changes later.
                    bc.BorderBrush = resourceDictionary["Color_green"] as SolidColorBrush;
                    bc.BorderThickness = new Thickness(3);
                }
                else
                {
                    // Unselected borders go back to thickness 1 and a resource reference, so their
                    // colour follows the current skin.
                    bc.BorderThickness = new Thickness(1);
                    //根据皮肤改变边框颜色
                    bc.SetResourceReference(Border.BorderBrushProperty, "DefaultColor");
                }
            }

        }
        /// <summary>
        /// 只有模拟
        /// </summary>
        private void OnlyAnalog()
        {
            // Only the digital and auto choices are disabled; analog stays selectable.
            Ra_Dig.IsEnabled = false;
            Ra_auto.IsEnabled = false;
        }
        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SignalWindow signal = new SignalWindow();
            MainWindow.setOwner(signal);
            // ShowDialog blocks until the signal window is closed.
            signal.ShowDialog();
        }
    }
}
