/*
 * A content control holding a processor name, which defaults to Processor, and a connector count,
 * which defaults to 1; a change callback keeps the name within 32 bytes of Encoding.Default.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.Designer
{
    public class ProcessorItem : ContentControl
    {
        #region 依赖对象
        public static readonly DependencyProperty ProcessorNameProperty =
           DependencyProperty.Register("ProcessorName", typeof(string),
             typeof(ProcessorItem), new FrameworkPropertyMetadata((string)"Processor",ProcessorNamePropertyChanged));
        public string ProcessorName
        {
            get { return (string)GetValue(ProcessorNameProperty); }
            set { SetValue(ProcessorNameProperty, value); }
        }
        public static readonly DependencyProperty ConnectorCountProperty =
         DependencyProperty.Register("ConnectorCount", typeof(int),
           typeof(ProcessorItem), new FrameworkPropertyMetadata((int)1));
        public int ConnectorCount
        {
            get { return (int)GetValue(ConnectorCountProperty); }
            set { SetValue(ConnectorCountProperty, value); }
        }
        #endregion

        /// <summary>
        /// When a new name encodes to more than 32 bytes, characters are removed from the end until
        /// it fits and the shorter value is written back. That write raises this callback again
        /// with a value that fits, and names that already fit are left as they are.
        /// </summary>
        private static void ProcessorNamePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            string value = (string)e.NewValue;            //将要改变的值
            byte[] abytes = Encoding.Default.GetBytes(value);
            if (abytes.Length > 32)
            {
                do
                {
                    value = value.Remove(value.Length - 1);
                    abytes = Encoding.Default.GetBytes(value);
                } while (abytes.Length > 32);
                obj.SetValue(ProcessorNameProperty,value);
            }
        }
    }
}
