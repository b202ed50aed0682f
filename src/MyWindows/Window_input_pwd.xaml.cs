/*
 * Modal password prompt with two uses. showTextMessage returns whatever was typed, or null if the
 * close button is used. showboolMessage accepts one or two passwords: it stays open showing an
 * error on a mismatch and returns true only after a match. With no password set, checkPWD just
 * closes, so the bool result is false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Window_input_pwd.xaml 的交互逻辑
    /// </summary>
    public partial class Window_input_pwd : Window
    {
        public Window_input_pwd()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void Button_Colose_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling gives null to showTextMessage and false to showboolMessage.
            str = null;
            this.isTrue = false;
            this.Close();
        }
        string str = null;

        /// <summary>
        ///弹出输入框
        /// </summary>
        /// <returns></returns>
        public string showTextMessage(string message)
        {
            this.Message.Text = message;
            ShowDialog();
            return str;
        }


        private string PWD = null;
        /// <summary>
        /// Optional second accepted password, set only by the three-argument showboolMessage.
        /// </summary>
        private string PWD1 = null;
        private bool isTrue = false;
        /// <summary>
        /// 弹出口令序列
        /// </summary>
        /// <param name="pwd">错误后则一直为null</param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool showboolMessage(string pwd, string message)
        {
            this.Message.Text = message;
            PWD = pwd;
            ShowDialog();

            return isTrue;
        }


        /// <summary>
        /// 弹出口令序列
        /// </summary>
        /// <param name="pwd">错误后则一直为null</param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool showboolMessage(string pwd, string pwd1, string message)
        {
            this.Message.Text = message;
            PWD = pwd;
            PWD1 = pwd1;
            ShowDialog();

            return isTrue;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            checkPWD();
        }

        private void pwdbox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Refocusing the box hides the error and brings back the prompt.
            this.Message.Visibility = Visibility.Visible;
            this.la_error.Visibility = Visibility.Hidden;
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            checkPWD();
        }
        private void checkPWD()
        {
            str = this.pwdbox.Password;
            // With no expected password (text mode) any entry closes the window.
            if (PWD != null)
            {
                if (PWD.Equals(str) || PWD == str)
                {
                    isTrue = true;
                }
                else if (PWD1 != null && (PWD1.Equals(str) || PWD1 == str))
                {
                    isTrue = true;
                }
                else
                {
                    // On a mismatch the prompt is swapped for the error label and the window stays
                    // open for another try.
                    this.Message.Visibility = Visibility.Hidden;
                    this.la_error.Visibility = Visibility.Visible;
                    return;
                }

            }
            this.Close();
        }

        private void pwdbox_Loaded(object sender, RoutedEventArgs e)
        {
            pwdbox.Focus();
        }
    }
}
