/*
 * Code-behind for a user control whose check boxes point their Tag at the Enable or Disable
 * resource as they toggle.
 */
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// H.xaml 的交互逻辑
    /// </summary>
    public partial class H : UserControl
    {
        public H()
        {
            InitializeComponent();
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox c = sender as CheckBox;
            // A resource reference, unlike a one-time lookup, updates Tag whenever the Enable
            // resource changes.
            c.SetResourceReference(TagProperty, "Enable");
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox c = sender as CheckBox;
            c.SetResourceReference(TagProperty, "Disable");
        }
    }
}
