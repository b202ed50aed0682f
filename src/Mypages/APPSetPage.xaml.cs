/*
 * Settings page bound to QuanJu.Basic1. Each window button first closes the page's hosting window,
 * then opens its dialog modally under MainWindow.setOwner. The demo checkbox toggles the global
 * QuanJu.TestFalge.
 */
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Virtuals;

namespace 上位机控制程序1.Mypages
{
    /// <summary>APPSetPage.xaml 的交互逻辑</summary>
    public partial class APPSetPage : System.Windows.Controls.Page
    {
        public int windowH = 150;
        public APPSetPage()
        {
            InitializeComponent();
            DataContext = QuanJu.Basic1;
        }
        private void bt_rank_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
            Rank_Window win = new Rank_Window();
            MainWindow.setOwner(win);
            win.ShowDialog();
        }

        private void bt_virtual_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
            VirtualWindow win = new VirtualWindow();
            MainWindow.setOwner(win);
            win.ShowDialog();
        }

        private void cb_demo_Click(object sender, RoutedEventArgs e)
        {
            // Flips the flag rather than reading IsChecked, so the box and flag agree only because
            // Page_Loaded copies the flag in.
            QuanJu.TestFalge = !QuanJu.TestFalge;
            MainWindow.setDemo();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            cb_demo.IsChecked = QuanJu.TestFalge;
        }
    }
}
