/*
 * A centred modal message box: PopupMessage shows panel p1 when n is 1 and p2 for any other n,
 * sets the message text and then blocks in ShowDialog until the button or the bound command closes
 * the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// TipWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TipWindow : Window
    {
        public bool isOK = true;

        public TipWindow()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        public void PopupMessage(int n, string message)
        {
            if (n == 1)
            {
                this.p1.Visibility = Visibility.Visible;
                this.p2.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.p2.Visibility = Visibility.Visible;
                this.p1.Visibility = Visibility.Collapsed;
            }
            this.Message.Text = message;
            // Does not return until the window closes, so the caller waits here.
            this.ShowDialog();

        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }
    }
}
