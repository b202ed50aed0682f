/*
 * Shows a status panel bound to a QuanJu instance that the control creates for itself. A text
 * change sets a label's text from a check box, and loading binds an LED state to Basic.PowrState.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyControls
{
    public partial class BasicX : UserControl
    {
        public BasicX()
        {
            InitializeComponent();
            this.DataContext = quanju;
        }

        private QuanJu quanju = new QuanJu();//实例化

        /// <summary>
        /// 当spk连接处于勾选状态，点击开始，状态连接显示关闭
        /// 当spk连接处于不勾选状态，点击开始，状态连接显示开始
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // When the box is checked the label gets the "Shut" resource, and when it is unchecked
            // it gets "Start". Because this is a resource reference, the label follows later
            // changes to that resource.
            if (Start2.IsChecked.Value)
                Start1.SetResourceReference(Label.ContentProperty, "Shut");
            else
                Start1.SetResourceReference(Label.ContentProperty, "Start");
        }

        //控件加载
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The explicit Source is the same QuanJu instance that is set as DataContext, so the
            // LED shows that instance's state only.
            Binding blo = new Binding("Basic.PowrState") { Source = quanju };
            blo.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            PLED.SetBinding(Page.Powr_LED.StateProperty, blo);
        }
    }
}
