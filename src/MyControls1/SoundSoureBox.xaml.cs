/*
 * A user control for choosing a sound source, with radio buttons for Analog, Dante, AES3 and auto,
 * a mute checkbox and a title label. Construction may set AnalogType, and its change callback then
 * rewrites the Analog button text. On Loaded, the control dims itself when disabled, disables the
 * source buttons that QuanJu.Basic1.LineMode rules out, and may swap the title for a resource
 * string. SignalType, CustomName, AnalogType and Mute are dependency properties that XAML binds to
 * through the control's own DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// SoundSoureBox.xaml 的交互逻辑
    /// </summary>
    public partial class SoundSoureBox : UserControl
    {
        public SoundSoureBox()
        {
            InitializeComponent();
            // Setting -1 differs from the default 0, so the change callback runs: -1 + 1 gives
            // "0", and the Analog button reads "Analog-0".
            if (Uesr.ISVN(118))
            {
                AnalogType = -1;
            }
            // Bindings without an explicit source resolve against this control's own properties.
            this.DataContext = this;
        }
        /// <summary>
        /// The title label's Tag carries the TD text, so reading TD needs a non-null Tag.
        /// </summary>
        public string TD { get { return this.la_title.Tag.ToString(); } set { this.la_title.Tag = value; } }


        /// <summary>
        /// The setters add the source prefix, but the getters return the whole button text with the
        /// prefix included.
        /// </summary>
        public string Str_Ana { get { return this.Ra_Analog.Content.ToString(); } set { this.Ra_Analog.Content = "Analog-" + value; } }
        public string Str_Dante { get { return this.Ra_Dante.Content.ToString(); } set { this.Ra_Dante.Content = "Dante-" + value; } }
        public string Str_AES3 { get { return this.Ra_AES.Content.ToString(); } set { this.Ra_AES.Content = "AES3-" + value; } }
        public string Str_Auto { get { return this.Ra_auto.Content.ToString(); } set { this.Ra_auto.Content = value; } }

        private void sound_source_Loaded(object sender, RoutedEventArgs e)
        {
            // Opacity reflects IsEnabled only at load time, so later changes to IsEnabled are not
            // picked up here.
            if (this.IsEnabled == true)
            {
                this.Opacity = 1;
            }
            else
            {
                this.Opacity = 0.5;
            }
            // This only disables buttons: modes not listed leave all four enabled, and nothing
            // here re-enables a button.
            switch (QuanJu.Basic1.LineMode)
            {
                case 0://Dante _3G-SDI
                case 3://_3G-SDI
                    this.Ra_Dante.IsEnabled = false;
                    this.Ra_AES.IsEnabled = false;
                    this.Ra_auto.IsEnabled = false;
                    break;
                case 1://Dante
                case 4://无
                case 6://无
                    this.Ra_Dante.IsEnabled = false;
                    break;
                case 2://Dnate AED
                    this.Ra_AES.IsEnabled = false;
                    break;
            }
            setRF_lable();
        }


        public static readonly DependencyProperty SignalTypeProperty = DependencyProperty.Register(
       "SignalType", typeof(int), typeof(SoundSoureBox), new PropertyMetadata(1));
        public int SignalType        // .NET property wrapper
        {
            get { return (int)GetValue(SignalTypeProperty); }
            set { SetValue(SignalTypeProperty, value); }
        }


        public static readonly DependencyProperty CustomNameProperty = DependencyProperty.Register(
            "CustomName", typeof(string), typeof(SoundSoureBox), new UIPropertyMetadata(""));
        public string CustomName        // .NET property wrapper
        {
            get { return (string)GetValue(CustomNameProperty); }
            set { SetValue(CustomNameProperty, value); }
        }


        public static readonly DependencyProperty AnalogTypeProperty = DependencyProperty.Register(
            "AnalogType", typeof(int), typeof(SoundSoureBox), new PropertyMetadata(0, AnalogTypePropertyChanged));
        /// <summary>
        /// WPF runs this only when the value actually changes, so the default 0 never reaches
        /// setAnalogStr on its own.
        /// </summary>
        private static void AnalogTypePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SoundSoureBox sousre = obj as SoundSoureBox;
            sousre.setAnalogStr();
        }

        public int AnalogType        // .NET property wrapper
        {
            get { return (int)GetValue(AnalogTypeProperty); }
            set
            {
                SetValue(AnalogTypeProperty, value);
            }
        }

        /// <summary>
        /// Shows AnalogType one-based, so 2 becomes "Analog-3".
        /// </summary>
        private void setAnalogStr()
        {
            Str_Ana = ((int)AnalogType + 1) + "";
        }

        public static readonly DependencyProperty MuteProperty = DependencyProperty.Register(
           "Mute", typeof(bool), typeof(SoundSoureBox), new PropertyMetadata(false));

        public bool Mute        // .NET property wrapper
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            return;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Each click builds a new window, gives it an owner through MainWindow.setOwner, then
            // hands it to showSouceNum.
            AllSignalWindow all = new AllSignalWindow();
            MainWindow.setOwner(all);
            all.showSouceNum();
        }



        public void setRF_lable()
        {
            // When the check fails, the title keeps the content it got from XAML.
            if (!Uesr.IsRF_Software())
            {
                return;
            }
            // A resource reference, unlike a one-time lookup, follows later changes to the "input"
            // resource.
            this.la_title.SetResourceReference(ContentProperty, "input");

        }

        public void CollapsedSoureMute()
        {
            // Collapsed removes the checkbox from layout instead of leaving an empty space.
            cb_mute.Visibility = Visibility.Collapsed;
        }
    }
}
