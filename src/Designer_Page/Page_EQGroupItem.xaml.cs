/*
 * Provides the editing page for one EQ group, with two views chosen by tabIndex: a single set of
 * controls (volume, delay, mute, phase, master enable, plus a hosted EQ_Page curve editor) and a
 * grid of member devices. An EQGroup_Table supplied through setEQG_Table, or created empty on
 * load, holds the shared state. Page_Loaded wires the grid and creates two-way bindings from the
 * page's dependency properties to that table, so control edits flow into it. Reset and sync
 * buttons act on the whole table. Double-clicking a grid row opens the device's own design window
 * modally and refreshes the group data afterwards.
 */
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Page;
using 上位机控制程序1.Variable;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// Page_EQGroupItem.xaml 的交互逻辑
    /// </summary>
    public partial class Page_EQGroupItem : System.Windows.Controls.Page
    {
        /// <summary>
        /// Group data shown and edited by this page; bindings, the grid and EQP all read from it,
        /// so it must be set before the page loads or replaced only through setEQG_Table.
        /// </summary>
        public EQGroup_Table EQG_Table;
        /// <summary>
        /// Curve editor created once in the constructor and placed into EQ_frame on every load;
        /// setEQG_Table hands it the table's EQData.
        /// </summary>
        public EQ_Page EQP;

        /// <summary>
        /// 初始化
        /// </summary>
        public Page_EQGroupItem()
        {
            InitializeComponent();
            // The page is its own DataContext, so XAML bindings resolve against its dependency
            // properties such as tabIndex and IsEnabled_EQ.
            this.DataContext = this;
            EQP = new EQ_Page();
        }

        /// <summary>
        /// 页面加载动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // With no table supplied yet, an empty one is created so the bindings below always
            // have a source.
            if (EQG_Table == null)
            {
                setEQG_Table(new EQGroup_Table());
            }
            EQ_frame.Content = (object)EQP;

            // Clearing ItemsSource first makes the grid rebuild its rows even if the same
            // collection is assigned again.
            dataGridGroup.ItemsSource = null;
            dataGridGroup.ItemsSource = EQG_Table.groupData;
            // Sets the master switch before bindings exist; the change callback only runs if the
            // value differs from the current one, starting at true.
            IsEnabled_EQ = EQG_Table.IsEnabled;

            // When the table has no delay, the delay box is disabled and dimmed to half opacity.
            delay_numB.IsEnabled = !EQG_Table.IsNoDelay;
            if (EQG_Table.IsNoDelay)
            {
                delay_numB.Opacity = 0.5;
            }
            else
            {
                delay_numB.Opacity = 1;
            }

            // Runs on every load, so each SetBinding replaces the one made on the previous load.
            setBinding();
        }

        #region 依赖属性
        /// <summary>
        /// 音量
        /// </summary>
        public readonly static DependencyProperty VolProperty =
                DependencyProperty.Register("Vol", typeof(double), typeof(Page_EQGroupItem), new UIPropertyMetadata(0.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// 延迟
        /// </summary>
        public readonly static DependencyProperty DelayProperty =
                DependencyProperty.Register("Delay", typeof(double), typeof(Page_EQGroupItem), new UIPropertyMetadata(0.0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// 是否静音
        /// </summary>
        public readonly static DependencyProperty IsMuteProperty =
                DependencyProperty.Register("IsMute", typeof(bool), typeof(Page_EQGroupItem), new UIPropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// 是否反向
        /// </summary>
        public readonly static DependencyProperty PhaseProperty =
                DependencyProperty.Register("Phase", typeof(bool), typeof(Page_EQGroupItem), new UIPropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// 音量
        /// </summary>
        public double Vol
        {
            get { return (double)GetValue(VolProperty); }
            set { SetValue(VolProperty, value); }
        }

        /// <summary>
        /// 延迟
        /// </summary>
        public double Delay
        {
            get { return (double)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }

        /// <summary>
        /// 是否静音
        /// </summary>
        public bool IsMute
        {
            get { return (bool)GetValue(IsMuteProperty); }
            set { SetValue(IsMuteProperty, value); }
        }

        /// <summary>
        /// 是否反向
        /// </summary>
        public bool Phase
        {
            get { return (bool)GetValue(PhaseProperty); }
            set { SetValue(PhaseProperty, value); }
        }

        /// <summary>
        /// 属性变化时处理
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Vol":
                    break;
                case "Delay":
                    break;
                case "IsMute":
                    break;
                case "Phase":
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 滤波器总是能
        /// </summary>
        public readonly static DependencyProperty IsEnabled_EQProperty =
                DependencyProperty.Register("IsEnabled_EQ", typeof(bool), typeof(Page_EQGroupItem), new PropertyMetadata(true, new PropertyChangedCallback(IsEnabled_EQPropertyChanged)));

        /// <summary>
        /// 滤波器总是能
        /// </summary>
        public bool IsEnabled_EQ
        {
            get { return (bool)GetValue(IsEnabled_EQProperty); }
            set { SetValue(IsEnabled_EQProperty, value); }
        }

        /// <summary>
        /// 改变滤波器总是能时
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void IsEnabled_EQPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Copies the new switch state into the table while a sending indicator is shown, so
            // any device traffic triggered by the table happens under the indicator.
            Page_EQGroupItem items = obj as Page_EQGroupItem;
            LoadingWindow_Dot dot = new LoadingWindow_Dot();
            dot.showLoadTip_sending();
            (items.EQG_Table.IsEnabled) = items.IsEnabled_EQ;
            dot.closeLoadTip();
        }

        /// <summary>
        /// 页面切换
        /// </summary>
        public readonly static DependencyProperty tabIndexProperty =
                DependencyProperty.Register("tabIndex", typeof(int), typeof(Page_EQGroupItem), new UIPropertyMetadata(0, new PropertyChangedCallback(tabIndexPropertyChanged)));

        public int tabIndex
        {
            get { return (int)GetValue(tabIndexProperty); }
            set { SetValue(tabIndexProperty, value); }
        }

        /// <summary>
        /// Any change of tabIndex switches the visible view immediately.
        /// </summary>
        private static void tabIndexPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Page_EQGroupItem items = obj as Page_EQGroupItem;
            items.changeDisplayView();
        }

        /// <summary>
        /// 切换显示页面
        /// </summary>
        private void changeDisplayView()
        {
            // 0 shows the single control panel and 1 the group grid; any other value leaves both
            // visibilities as they were.
            switch (tabIndex)
            {
                case 0://单独设置界面
                    grid_control.Visibility = Visibility.Visible;
                    dataGridGroup.Visibility = Visibility.Hidden;
                    break;
                case 1://分组显示
                    grid_control.Visibility = Visibility.Hidden;
                    dataGridGroup.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 控件动作
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag selects the action, so each button handled here must carry a Tag.
            Button senders = sender as Button;
            switch (senders.Tag.ToString())
            {
                case "reset":
                    // Reads the prompt from the first merged resource dictionary, so the language
                    // dictionary must be first in that list.
                    ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];
                    string str = ((string)dic["tip_to_reset"]);
                    bool aa = MainWindow.Show_isokWindow(str);
                    if (!aa)
                    {
                        return;
                    }
                    //重置
                    EQG_Table.resetEQDataView();
                    // Redraws the EQ curves after the table data has been reset.
                    EQP.SetAll_line();
                    // Goes through the property callback, which writes true back into
                    // EQG_Table.IsEnabled.
                    IsEnabled_EQ = true;//修改总是能
                    break;
                case "sync":
                    if (!MainWindow.Show_isokWindow((string)FindResource("tip_to_sendGroupEQ")))
                    {
                        return;
                    }
                    LoadingWindow_Dot dot = new LoadingWindow_Dot();
                    dot.showLoadTip_sending();
                    // Sends the whole group's EQ data only after the user confirms; the indicator
                    // stays open until the call returns.
                    EQG_Table.sendEQData();
                    dot.closeLoadTip();
                    break;
                default:
                    break;
            }
        }

        private void slider_vol_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sss = sender as Slider;
            // Above -20 the wheel moves by 0.1, at or below it by 1, giving fine control near the
            // top of the range.
            double step = 1;
            if (sss.Value > -20)
            {
                step = 0.1;
            }
            else
            {
                step = 1;
            }
            // Delta / 120 is integer division: from -10 a delta of 120 gives -9.9, while from -30
            // a delta of -240 gives -32, clamped below to Minimum.
            double newValue = sss.Value + e.Delta / 120 * step;
            if (newValue < sss.Minimum)
            {
                newValue = sss.Minimum;
            }
            if (newValue > sss.Maximum)
            {
                newValue = sss.Maximum;
            }
            // Rounding to one decimal removes drift from repeated 0.1 additions.
            newValue = Math.Round(newValue, 1);
            sss.Value = newValue;
            // Marks the event handled so the wheel does not also scroll the enclosing container.
            e.Handled = true;
        }

        private void slider_vol_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sss = sender as Slider;
            // Vol is only updated from the slider while it is above -20, rounded to one decimal
            // (e.g. -19.97 gives -20.0); the tick spacing follows the same 0.1 and 1 steps as the
            // wheel.
            if (sss.Value > -20)
            {
                Vol = Math.Round(sss.Value, 1);
                sss.TickFrequency = 0.1;
                sss.TickFrequency = 0.1;
            }
            else
            {
                sss.TickFrequency = 1;
                sss.TickFrequency = 1;
            }
        }
        #endregion

        #region 数据绑定
        private void setBinding()
        {
            // Connects the numeric box to this page's Delay, which binding3 in turn links to the
            // table, so the box edits the table through the page.
            Binding binding1 = new Binding("Delay");
            binding1.Source = this;
            binding1.Mode = BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delay_numB.SetBinding(NumericBox.numberProperty, binding1);

            Binding binding2 = new Binding("Vol");
            binding2.Source = EQG_Table;
            binding2.Mode = BindingMode.TwoWay;
            // Holds each change for 500 ms before writing it to the table, so dragging only pushes
            // the value once it settles.
            binding2.Delay = 500;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(VolProperty, binding2);

            Binding binding3 = new Binding("Delay");
            binding3.Source = EQG_Table;
            binding3.Mode = BindingMode.TwoWay;
            binding3.Delay = 500;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(DelayProperty, binding3);

            Binding binding4 = new Binding("Phase");
            binding4.Source = EQG_Table;
            binding4.Mode = BindingMode.TwoWay;
            // The on/off properties use a shorter 100 ms delay, since each toggle is a single
            // change.
            binding4.Delay = 100;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(PhaseProperty, binding4);

            Binding binding5 = new Binding("Mute");
            binding5.Source = EQG_Table;
            binding5.Mode = BindingMode.TwoWay;
            binding5.Delay = 100;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(IsMuteProperty, binding5);

            Binding binding6 = new Binding("IsEnabled");
            binding6.Source = EQG_Table;
            binding6.Mode = BindingMode.TwoWay;
            binding6.Delay = 100;
            binding6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(IsEnabled_EQProperty, binding6);
        }
        #endregion

        #region 外部设置参数
        /// <summary>
        /// 外部设置参数
        /// </summary>
        /// <param name="table"></param>
        public void setEQG_Table(EQGroup_Table table)
        {
            // Only stores the table and loads its EQ data; the grid and bindings pick up the new
            // table on the next Page_Loaded.
            EQG_Table = table;
            EQP.SetEQData(EQG_Table.EQData);
        }
        #endregion

        #region 打开设备设计界面
        private void dataRow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Acts only while the left button is down, so right-button double-clicks are ignored.
            if (e.LeftButton.Equals(MouseButtonState.Pressed))
            {
                DataGridRow target = sender as DataGridRow;//获取具体行对象  
                EQGroup_Info info = (EQGroup_Info)target.DataContext;//获取具体单元格数据  
                // Finds the row's device by the MAC of its SGInfo; a device missing from the main
                // table ends the action silently.
                Device_Info device = MainWindow.main_Table.getDeiveInfo_MAC(info.SGInfo.MAC);
                if (device == null)
                {
                    return;
                }
                // The global channel count and basic device are set before the channel check, so
                // they change even when the device is then rejected.
                QuanJu.TongDaoNum = device.InputTD;
                QuanJu.setBasicDevice(device);

                if (device.InputTD < 1 || device.OutputTD < 1)
                {
                    return;
                }

                // In test mode the device is marked connected under the "Demo" scenario and filled
                // with demo data, so the design window can open without hardware.
                if (QuanJu.TestFalge)
                {
                    QuanJu.Basic1.ConnectionState = true;
                    QuanJu.Basic1.ScenarioModeName = "Demo";
                    DemoData.setDemo();
                }

                Virtuals.VirtualTool.InitVirtualDevice(device);

                if (QuanJu.Basic1.ConnectionState)
                {
                    // Devices with V_num above 118 get a not-compatible message and the design
                    // window is not opened.
                    if (device.V_num > 118)
                    {
                        MainWindow.TipMessage(1, ((String)this.FindResource("Not_compatible")));
                        return;
                    }
                    // Disables this page, switches UDP into design mode for the device's IP, hides
                    // the host window and blocks in the design dialog; the steps after it run only
                    // once that dialog closes, restoring the page, leaving design mode and
                    // refreshing data.
                    this.IsEnabled = false;
                    Udp.UDP.intoCW(true, device.IP);
                    MainWindow.cw.setCH();
                    Window.GetWindow(this).Hide();
                    MainWindow.cw.ShowDialog();
                    this.IsEnabled = true;
                    Udp.UDP.intoCW(false, device.IP);
                    InitDeviceData(device.MAC);
                    // Shows the host window again modally, so this handler stays on the stack
                    // until that window closes as well.
                    Window.GetWindow(this).ShowDialog();
                }
                else
                {
                    String tip_text = ((String)this.FindResource("No_connection"));
                    MainWindow.TipMessage(1, tip_text);
                }
            }
        }

        public void InitDeviceData(String mac)
        {
            // Queued with BeginInvoke, so the refresh runs from the message loop, including the
            // loop of the modal window shown just after this call.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // If the designer window's group tables are unavailable or the MAC is not found,
                // nothing is requested.
                if (Designer.DesignerWindow.GroupTables == null)
                {
                    return;
                }
                DeviceGroup_Info info = Designer.DesignerWindow.GroupTables.getDeviceGroup_Info(mac);
                if (info != null)
                {
                    info.requestGroupData();
                }
            }));
        }
        #endregion

        private void dataGridGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clears every selection right after it happens, so grid rows never stay highlighted.
            dataGridGroup.UnselectAllCells();
        }
    }
}
