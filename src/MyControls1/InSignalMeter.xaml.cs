/*
 * Level-meter control whose V dependency property drives the meter's color. Every change of V goes
 * through the property-changed callback to jugeCilp, which keeps V above zero and switches the
 * brush SCB to yellow above 0.9, or back to the DefaultColor1 resource otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// Interaction logic for InSignalMeter.xaml
    /// </summary>
    public partial class InSignalMeter : UserControl
    {
        public InSignalMeter()
        {
            this.InitializeComponent();
            this.DataContext = this;
        }

       
        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }
        /// <summary>
        /// The default of 0.01 is the same floor that jugeCilp puts on non-positive values.
        /// </summary>
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(InSignalMeter), new UIPropertyMetadata(0.01, new PropertyChangedCallback(VPropertyChanged)));

        public void jugeCilp()
        {//clip状态下，电平显示颜色会变成黄色
            // A value of 0 or below, e.g. -0.2, is replaced by 0.01, and that assignment fires
            // this callback again with the positive value.
            if (V <= 0)
            {
                V = 0.01;
            }
            // The threshold is exclusive: 0.9 keeps the default color, while 0.91 turns yellow.
            if (V > 0.9)
            {
                SCB.Color = Colors.Yellow;
            }
            else
            {
                SCB.Color = (Color)this.FindResource("DefaultColor1");
            }
        }
        private static void VPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            InSignalMeter s = obj as InSignalMeter;
            s.jugeCilp();
        }
    }
}
