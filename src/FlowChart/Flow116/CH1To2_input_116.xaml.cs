/*
 * Code-behind for a flowchart block that shows input channel one. It binds that channel's delay
 * and volume two-way to its own QuanJu instance. It ties whether the EQ, mute and delay controls
 * are enabled to flags under myRankS, and opens the shared input EQ dialog on channel 0. The
 * delay_input toggle is the one popup switch, and most handlers call ClosePup first to uncheck it.
 * AW and AH keep the last measured size so MouseLeave can tell which edge band the pointer left
 * through.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.FlowChart.Flow116
{
    /// <summary>
    /// CH1To2_input_116.xaml 的交互逻辑
    /// </summary>
    public partial class CH1To2_input_116 : UserControl
    {
        /// <summary>
        /// Last ActualHeight/ActualWidth, kept by UserControl_SizeChanged; both stay 0 until the
        /// first size change.
        /// </summary>
        private double AH = 0;
        private double AW = 0;
        /// <summary>
        /// Used as the DataContext and as the explicit Source of every binding built in code, so
        /// the XAML and the code bindings read the same object.
        /// </summary>
        private QuanJu quanju = new QuanJu();
        public CH1To2_input_116()
        {
            InitializeComponent();
            this.DataContext = quanju;
        }

        public void ClosePup()
        {
            // Unchecking the delay toggle is what collapses its popup; nothing else here is
            // closed.
            delay_input.IsChecked = false;
        }
        /// <summary>
        /// 界面上控件的通用点击事件
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bt = sender as Button;
            // Dispatches on the XAML Name, so renaming the button in markup silently falls through
            // to default.
            switch (bt.Name)
            {
                case "EQ":
                    // The tab, channel index and setTongdao call must come before ShowDialog,
                    // which blocks until the shared dialog is closed.
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 控件初始化
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // TwoWay with Delay = 50 pushes edits from the control back to ch1 only after changes
            // pause for 50 ms, while changes in ch1 still update the control at once.
            Binding binding = new Binding("ch1.DelayInput") { Source = quanju };
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Delay = 50;
            in1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding);

            Binding binding2 = new Binding("ch1.VolumeInput") { Source = quanju };
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Delay = 50;
            XB_vol1.SetBinding(MyControls1.XDCP_Button.ValueProperty, binding2);
            // Runs on each Loaded, so the enabled-state bindings are rebuilt whenever the control
            // is reloaded.
            Binding_IsEnabled();

        }
        private void Binding_IsEnabled()
        {
            Binding binding1 = new Binding("myRankS.input_EQ") { Source = quanju };
            binding1.Mode = BindingMode.OneWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // OneWay: the permission flag drives IsEnabled; the button never writes back.
            EQ.SetBinding(IsEnabledProperty, binding1);

            Binding binding2 = new Binding("myRankS.input_Mute") { Source = quanju };
            binding2.Mode = BindingMode.OneWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            input1_mute.SetBinding(IsEnabledProperty, binding2);
            // One Binding object serves both mute controls, so both follow the same flag.
            input1_mute1.SetBinding(IsEnabledProperty, binding2);

            Binding binding3 = new Binding("myRankS.input_Delay") { Source = quanju };
            binding3.Mode = BindingMode.OneWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delay_input.SetBinding(IsEnabledProperty, binding3);
            //刷新输出显示
            if (Uesr.ISVN(117))
            {
                // Only with fewer than two output channels does bt_out show the live name of
                // output 1; otherwise its content is left as defined in markup.
                if (quanju.Basic.OutTDNum < 2)
                {
                    Binding binding4 = new Binding("outNames.Name1") { Source = quanju };
                    binding4.Mode = BindingMode.OneWay;
                    bt_out.SetBinding(ContentProperty, binding4);
                    bt_out.Tag = "A";
                }
                // Resource reference, so the style is resolved at run time and follows later
                // resource changes.
                bt_source.SetResourceReference(StyleProperty, "button_FlowChart_Soure");
            }
        }
        /// <summary>
        /// 控件卸载事件，收起所有弹出窗体
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        /// <summary>
        /// 通用的多选框的点击事件
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // The state is read before ClosePup, which would uncheck this box if it is
            // delay_input. Restoring it afterwards keeps the clicked box as the user set it while
            // closing the rest. The cast needs IsChecked to be non-null.
            bool flag = (bool)cb.IsChecked;
            ClosePup();
            cb.IsChecked = flag;
        }
        /// <summary>
        /// 控件点展开事件(主要针对触屏)
        /// </summary>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }
        /// <summary>
        /// 敲击延时文本事件(主要针对触屏)
        /// </summary>
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Compares the key's name text; only the key that prints as Return closes the popup.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        /// <summary>
        /// 鼠标离开控件的点击事件
        /// </summary>
        private void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Point p = e.GetPosition(this);
            // Closes only when the pointer exits through a margin band. For a 300×200 control,
            // leaving at (150, 190) closes because 190 ≥ 180, while leaving at (150, 100) keeps
            // the popup open. Before any size change AW is 0, so X ≥ -20 holds for nearly every
            // point.
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }
        /// <summary>
        /// 控件大小发生变化的事件
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Cached so MouseLeave does not re-read the size on each exit.
            AH = ActualHeight;
            AW = ActualWidth;
        }
        /// <summary>
        /// 窗口间切换
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {

            ClosePup();
            // Every caller closes the popup; only bt_out goes on to switch to the output view.
            if (sender.Equals(bt_out))
            {
                FileTools.FlowChartTool.OutputClick();
            }
        }
    }
}
