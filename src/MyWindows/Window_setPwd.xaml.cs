/*
 * Dialog for changing the rank 1 or rank 2 password. The rank comes from radio buttons. bt_ok
 * checks the old password, validates the new one, then stores it and writes it out through Uesr.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Window_setPwd.xaml 的交互逻辑
    /// 修改权限密码：1 用户密码(PWD_rank1)，2 厂家密码(PWD_rank2)
    /// </summary>
    public partial class Window_setPwd : Window
    {
        /// <summary>
        /// 要修改密码的权限
        /// </summary>
        private int rank = 1;

        public Window_setPwd()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //不需要厂家中级选项的软件只能修改用户密码
            if (Uesr.IsYW_Software() || (Uesr.IsFentetro_Software() && Uesr.getRank() == 2))
            {
                ra_rank2.Visibility = Visibility.Collapsed;
            }
            //当前为厂家权限时默认修改厂家密码
            if (Uesr.getRank() == 2 && ra_rank2.Visibility == Visibility.Visible)
            {
                ra_rank2.IsChecked = true;
                rank = 2;
            }
            pwd_old.Focus();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ra_rank_Click(object sender, RoutedEventArgs e)
        {
            RadioButton ra = sender as RadioButton;
            // Takes the rank from the radio button's Tag and clears every field, so input typed
            // for one rank is not checked against the other.
            rank = Convert.ToInt32(ra.Tag.ToString());
            clearInput();
        }

        private void pwd_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focusing any password box hides the last error.
            la_error.Visibility = Visibility.Hidden;
        }

        private void clearInput()
        {
            pwd_old.Clear();
            pwd_new.Clear();
            pwd_new2.Clear();
            la_error.Visibility = Visibility.Hidden;
        }

        private void showError(string error)
        {
            la_error.Content = error;
            la_error.Visibility = Visibility.Visible;
        }

        private void bt_ok_Click(object sender, RoutedEventArgs e)
        {
            //旧密码（或超级管理员密码）
            if (!Uesr.judgeRankPwd(rank, pwd_old.Password))
            {
                showError("Password error");
                pwd_old.Clear();
                pwd_old.Focus();
                return;
            }
            string pwd = pwd_new.Password;
            // Accepts 1 to 16 characters with no leading or trailing whitespace: " abc" trims to 3
            // characters against 4 and is rejected, while an inner space as in "a b" passes.
            if (pwd.Length == 0 || pwd.Length > 16 || pwd.Trim().Length != pwd.Length)//Uesr.encryption_PWD 最长16
            {
                showError((string)FindResource("Invalid_Inputs"));
                pwd_new.Focus();
                return;
            }
            if (!pwd.Equals(pwd_new2.Password))
            {
                showError("The two passwords are different");
                pwd_new2.Clear();
                pwd_new2.Focus();
                return;
            }
            // A new password equal to Uesr.PWD_ranks is refused.
            if (pwd.Equals(Uesr.PWD_ranks))
            {
                showError((string)FindResource("Invalid_Inputs"));
                return;
            }
            // Reached only after every check passes; the password is set, Write_PWD persists it,
            // and the window shows a tip and closes.
            Uesr.setRankPwd(rank, pwd);
            Uesr.Write_PWD();
            MainWindow.TipMessage(2, (string)FindResource("Update_successfully"));
            this.Close();
        }
    }
}
