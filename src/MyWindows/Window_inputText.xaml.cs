/*
 * Modal text prompt that caps its input at maxByte_lenth bytes in Encoding.Default. The confirm
 * button or the command returns the box text. The close button returns "", or null when opened
 * through showTextMessage_null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Window_inputText.xaml 的交互逻辑
    /// </summary>
    public partial class Window_inputText : Window
    {
        /// <summary>
        /// true时，如果窗口手动关闭，则返回Null字符串，而不是空字符串
        /// </summary>
        bool isCloseNull = false;
        public Window_inputText()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        /// <summary>
        /// 字符数据，默认32字符
        /// </summary>
        public int maxByte_lenth = 32;
        private void Button_Colose_Click(object sender, RoutedEventArgs e)
        {
            // A null return lets callers of showTextMessage_null tell a cancel apart from an empty
            // entry.
            str = "";
            if (isCloseNull)
                str = null;
            this.Close();
        }
        /// <summary>
        ///设置只能赢英文输入法
        /// </summary>
        public void setOnlyEnglish( )
        {
            InputMethod.SetIsInputMethodEnabled(tb_text, false);
        }
        /// <summary>
        ///弹出输入框
        /// </summary>
        /// <param name="message">提示信息</param>
        /// <returns>如果时手动关闭，将返回空字符串</returns>
        string str = "";
        public string showTextMessage(string Title, string message, string defaStr)
        {
            title.Content = Title;
            this.Message.Text = message;
            // Passing "Null" leaves the box empty; any other value is shown preselected so typing
            // replaces it.
            if (defaStr != "Null")
            {
                this.tb_text.Text = defaStr;
                tb_text.SelectAll();
            }

            this.ShowDialog();
            return str;
        }
        /// <summary>
        ///弹出输入框
        /// </summary>
        /// <param name="message">提示信息</param>
        /// <returns>如果时手动关闭，将返回Null</returns>
        public string showTextMessage_null(string Title, string message, string defaStr)
        {
            // Sets the flag for the whole life of this window, so it must be called on a fresh
            // instance.
            isCloseNull = true;
            return showTextMessage(Title, message, defaStr);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            str = this.tb_text.Text;
            this.Close();
        }




        private void tb_text_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Builds the would-be text from the last committed text plus the typed text, treating
            // it as appended at the end. Example: with a limit of 32, 31 ASCII characters plus a
            // two-byte character make 33 bytes. The input is blocked, the combined text is cut
            // from the end until it fits (back to the 31 characters), and the caret moves to the
            // end.
            string str = old_str + e.Text;
            byte[] bs = System.Text.Encoding.Default.GetBytes(str);
            if (bs.Length > maxByte_lenth)
            {
                e.Handled = true;
                do
                {
                    str = str.Remove(str.Length - 1);
                    bs = System.Text.Encoding.Default.GetBytes(str);
                } while (bs.Length > maxByte_lenth);
                tb_text.Text = str;
                tb_text.Select(str.Length, 0);
            }
        }
        /// <summary>
        /// Last committed box text, kept current by TextChanged for the length check above.
        /// </summary>
        string old_str = "";

        private void tb_text_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            old_str = tb_text.Text;
        }

        private void tb_text_Loaded(object sender, RoutedEventArgs e)
        {
            tb_text.Focus();
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            str = this.tb_text.Text;
            this.Close();
        }
    }
}
