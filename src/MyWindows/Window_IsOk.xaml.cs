/*
 * Modal confirmation box. showMessage sets the text, blocks in ShowDialog and returns isOk. Only
 * the confirm button or the bound command set isOk to true, so the other button or any other close
 * returns false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Window_IsOk.xaml 的交互逻辑
    /// </summary>
    public partial class Window_IsOk : Window
    {
        public Window_IsOk()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        bool isOk = false;
        public bool showMessage(string message)
        {
            Message.Text = message;
            this.ShowDialog();
            return isOk;
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            isOk = true;
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            isOk = true;
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
