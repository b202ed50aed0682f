/*
 * A UserControl exposing an isMute flag (default true) that raises PropertyChanged from its
 * setter. Its p4 Checked and Unchecked handlers swap the visibility of p2 and p3.
 */
using System.Windows;
using System.Windows.Controls;

using System.ComponentModel;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// mute_ico.xaml 的交互逻辑
    /// </summary>
    public partial class mute_ico : UserControl, INotifyPropertyChanged
    {
        public mute_ico()
        {
     
            InitializeComponent();
            this.DataContext = this;
        }

        public static readonly DependencyProperty isMuteProperty = DependencyProperty.Register("isMute", typeof(bool), typeof(mute_ico), new UIPropertyMetadata(true));

        /// <summary>
        /// Bindings and direct SetValue calls bypass this setter, so PropertyChanged fires only
        /// when code assigns isMute.
        /// </summary>
        public bool isMute
        {
            get {return (bool)GetValue(isMuteProperty); }
            set {
                SetValue(isMuteProperty, value);
                OnPropertyChanged("isMute");
            }
        }
        #region INotifyPropertyChanged成员

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion



        /// <summary>
        /// Checked shows p3 and hides p2; Unchecked reverses it. Hidden keeps each element's layout
        /// space.
        /// </summary>
        private void p4_Checked(object sender, RoutedEventArgs e)
        {
            p2.Visibility = Visibility.Hidden;
            p3.Visibility = Visibility.Visible;
        }

        private void p4_Unchecked(object sender, RoutedEventArgs e)
        {
            p2.Visibility = Visibility.Visible;
            p3.Visibility = Visibility.Hidden;
        }
    }
}
