/*
 * Shows a centred, draggable about window with a fixed version label. It keeps a static version
 * override that GetEdition returns before falling back to the executing assembly's version.
 * Double-clicking a button starts an application update through the shared-folder tool, but only
 * when the owner is the main window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.MyTool;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// AboutWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           
            // The label shows this fixed text, not the value from GetEdition.
            VER.Content = "Version：1.1.8.341741";
        }
        static Version edition;//SetEdition 设置的版本（程序集的版本运行时改不了）
        static public Version GetEdition()
        {
            // Until SetEdition runs, edition is null and every call reads the executing assembly's
            // version instead.
            if (edition != null) return edition;
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            return asm.GetName().Version;
        }
        static public void SetEdition(int major, int minor, int build, int revision)
        {
            // The Version constructor throws ArgumentOutOfRangeException if any part is negative.
            edition = new Version(major, minor, build, revision);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left button is down, so the
            // press is checked first.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void Button_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // With no owner or an owner of another type, the double-click does nothing.
            if (this.Owner is MainWindow) {
                MyTool.SharedFolderTool.UpdateApplication((MainWindow)this.Owner);
            }
        }
    }
}
