/*
 * Code-behind for a WPF panel that shows input channels with EQ buttons, volume popups, output
 * name buttons and a volume-link checkbox. On load it reads the input channel count from the
 * shared QuanJu settings, binds the four output buttons to the output names, passes the count to
 * SMxing and hides channels three and four in two-channel mode. ClosePup unchecks the four volume
 * popup toggles and runs on clicks, mouse-down, resize, unload, the Enter key and when the pointer
 * leaves near the edge. Volume sliders step and round at 0.1 dB above -20 and at 1 below.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;

using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.MyWindows;


namespace 上位机控制程序1.FlowChart.Flow118
{
    /// <summary>
    /// GALVEMEX_Flow_in.xaml 的交互逻辑
    /// </summary>
    public partial class GALVEMEX_Flow_in : UserControl
    {
        #region 定义
        /// <summary>
        /// quan is both the DataContext and the binding source, while the input window and the
        /// current channel are static members of QuanJu shared with other code.
        /// </summary>
        private QuanJu quan = new QuanJu();
        /// <summary>
        /// AH and AW are set only in SizeChanged, so they stay zero until the first resize.
        /// </summary>
        private double AH;
        private double AW;
        private LinkWindows link = new LinkWindows();
        /// <summary>
        /// Defaults to four channels until Loaded reads the configured count.
        /// </summary>
        private int TNums = 4;
        #endregion

        public GALVEMEX_Flow_in()
        {
            InitializeComponent();
            this.DataContext = quan;
        }

        private void Button_Click(object sender, RoutedEventArgs e)    //输出音量
        {
            ClosePup(); FlowChartTool.OutputClick();
        }

        private void Buttons_Click(object sender, RoutedEventArgs e)    //输入EQ快捷按键
        {
            ClosePup();
            Button bt = sender as Button;
            // Each button name maps to channel 0 to 3. The tab and This_TONGDAO are set before
            // setTongdao and ShowDialog, so the modal window opens on that channel. Other names do
            // nothing.
            switch (bt.Name)
            {
                case "input1_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;    //通道选择
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.inputWindow.setTongdao();

                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input2_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.inputWindow.setTongdao();

                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input3_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.inputWindow.setTongdao();

                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input4_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.inputWindow.setTongdao();

                    QuanJu.inputWindow.ShowDialog();
                    break;
            }
        }

        public void TongDaoShow()    //两通道模式
        {
            int d = TNums;
            // Only a count of 2 changes anything, and no branch makes channels three and four
            // visible again.
            switch (d)
            {
                case 2:
                    Sp1TD3.Visibility = Visibility.Collapsed;
                    Sp1TD4.Visibility = Visibility.Collapsed;
                    Sp2TD3.Visibility = Visibility.Collapsed;
                    Sp2TD4.Visibility = Visibility.Collapsed;
                    break;
            }
        }
        #region 隐藏弹出窗口

        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(this);

            // Popups close only when the pointer leaves through a border band: 10 px left, 40 px
            // top, 20 px right and bottom. For example, with AW = 300, leaving at X ≥ 280 closes
            // them. Leaving from the interior keeps them open.
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The link checkbox starts checked when the input-volume link count at index 0 is
            // above zero.
            CB_showLink.IsChecked = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Involume, 0) > 0;

            // TNums must be read before SMxing is set and TongDaoShow runs, because both use it.
            TNums = quan.Basic.InputTDNum;

            BindingSource();

            SMxing.TD_Input = this.TNums;
            SMxing.TD_Output = this.TNums;

            TongDaoShow();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            if (link.IsLoaded)
            {
                link.Close();
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ClosePup();
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        #region  绑定输出命令

        public void BindingSource()
        {
            // Bindings are OneWay, so the button captions follow quan.outNames but never write
            // back to them.
            Binding bind_edName1 = new Binding("outNames.Name1") { Source = quan };
            bind_edName1.Mode = BindingMode.OneWay;
            bt_out1.SetBinding(Button.ContentProperty, bind_edName1);

            Binding bind_edName2 = new Binding("outNames.Name2") { Source = quan };
            bind_edName2.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(Button.ContentProperty, bind_edName2);

            Binding bind_edName3 = new Binding("outNames.Name3") { Source = quan };
            bind_edName3.Mode = BindingMode.OneWay;
            bt_out3.SetBinding(Button.ContentProperty, bind_edName3);

            Binding bind_edName4 = new Binding("outNames.Name4") { Source = quan };
            bind_edName4.Mode = BindingMode.OneWay;
            bt_out4.SetBinding(Button.ContentProperty, bind_edName4);

        }

        #endregion

        #region 关闭弹出控件
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // ClosePup would also uncheck this box if it is one of the popup toggles. Its clicked
            // state is saved first and restored afterwards, so only the other popups close.
            bool ifo = (bool)cb.IsChecked;
            ClosePup();
            cb.IsChecked = ifo;

        }


        //滚轮控制音量
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sdd = sender as Slider;
            double d = 1;
            if (sdd.Value > -20)
            {
                d = 0.1;
            }
            else
            {
                d = 1;
            }
            // Delta / 120 is integer division, so one notch is ±1 step and a partial delta under
            // 120 moves nothing. For example, -10 plus one notch up gives -9.9, and -30 plus one
            // notch gives -29.
            double v = sdd.Value + (e.Delta / 120) * d;
            if (v < sdd.Minimum) v = sdd.Minimum;
            if (v > sdd.Maximum) v = sdd.Maximum;
            sdd.Value = v;
        }

        //精度设定
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sdd = sender as Slider;
            if (sdd.Value > -20)
            {
                sdd.TickFrequency= 0.1;
                sdd.TickFrequency = 0.1;
            }
            else
            {
                sdd.TickFrequency = 1;
                sdd.TickFrequency = 1;
            }


            double p = sdd.Value;
            p = Math.Abs(p);
            // This takes the hundredths digit of the value. For example, -3.45 gives 345 % 10 = 5,
            // so the value is rounded to one decimal. Setting Value raises this handler again.
            p = p * 100 % 10;
            if (p > 0)
            {
                sdd.Value = Math.Round(sdd.Value, 1);
            }

        }
        #endregion

       

        #region  全关按键

        public void ClosePup()
        {
            // These are the four volume popup toggles, one per input channel.
            input1_vol.IsChecked = false;
            input2_vol.IsChecked = false;
            input3_vol.IsChecked = false;
            input4_vol.IsChecked = false;
        }

        #endregion



        #region 联动控
        private void Link_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            Boolean ifo = (Boolean)cb.IsChecked;
            if (ifo == true)
            {
                // Only checking asks for confirmation. If the user declines, the checkbox is
                // reverted and all-input linking is not changed.
                if (!MainWindow.Show_isokWindow((string)FindResource("tip_LinkAll_vol")))
                {
                    cb.IsChecked = !ifo;
                    return;
                }
            }
            LinkFunction.setLinkAll_InVol(ifo);
        }
        #endregion

    }
}
