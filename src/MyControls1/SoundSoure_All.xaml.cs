/*
 * A source-selection control without the analog numbering or mute of SoundSoureBox. It binds to
 * itself, dims when disabled at load, and disables the Dante, AES3 and auto buttons that
 * QuanJu.Basic1.LineMode rules out. Its button opens the full signal window modally.
 */
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// SoundSoure_All.xaml 的交互逻辑
    /// </summary>
    public partial class SoundSoure_All : UserControl
    {
        public SoundSoure_All()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// Reading TD needs a non-null Tag on the title label.
        /// </summary>
        public string TD { get { return this.la_title.Tag.ToString(); } set { this.la_title.Tag = value; } }

        private void sound_source_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsEnabled == true)
            {
                this.Opacity = 1;
            }
            else
            {
                this.Opacity = 0.5;
            }
            // Unlike SoundSoureBox, this switch does not list mode 6, so that mode leaves every
            // button enabled.
            switch (QuanJu.Basic1.LineMode)
            {
                case 0://Dante _3G-SDI
                case 3://_3G-SDI
                    this.Ra_Dante.IsEnabled = false;
                    this.Ra_AES.IsEnabled = false;
                    this.Ra_auto.IsEnabled = false;
                    break;
                case 1://Dante
                case 4:
                    this.Ra_Dante.IsEnabled = false;
                    break;
                case 2://Dnate AED
                    this.Ra_AES.IsEnabled = false;
                    break;
            }
        }
        /// <summary>
        /// Defaults to 1 when nothing sets or binds it.
        /// </summary>
        public static readonly DependencyProperty SignalTypeProperty = DependencyProperty.Register(
       "SignalType", typeof(int), typeof(SoundSoure_All), new PropertyMetadata(1));
        public int SignalType        // .NET property wrapper
        {
            get { return (int)GetValue(SignalTypeProperty); }
            set { SetValue(SignalTypeProperty, value); }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            return;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            AllSignalWindow all = new AllSignalWindow();
            MainWindow.setOwner(all);
            // ShowDialog blocks until the window closes, so this handler returns only after that.
            all.ShowDialog();
        }
    }
}
