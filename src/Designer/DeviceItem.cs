/*
 * A templated designer control that stands for one device. It takes a DeviceGroup_Info, binds its
 * name and online flag to that device, and on load builds one checkbox per channel inside the
 * UG_ch grid of its template. Each checkbox shows whether that channel's basic or EQ item is in
 * the collection assigned through Vol_Groups or EQ_Groups, and clicking it adds or removes that
 * item. Only one of the two collections is active at a time, because assigning either one drops
 * the other. Editing the name box sends the name, cut to 32 bytes, over UDP to an online device,
 * and IntoControl hides the host window while the control window runs as a modal dialog.
 */
using 上位机控制程序1.Variable;
using 上位机控制程序1.Udp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Threading;
using System.Windows.Data;

namespace 上位机控制程序1.Designer
{
    /// <summary>
    /// The code looks up UG_ch and tb_name through Template.FindName, so a template must use these
    /// names for the channel checkboxes and name editing to work.
    /// </summary>
    [TemplatePart(Name = "Im_Fg", Type = typeof(Image))]
    [TemplatePart(Name = "tb_name", Type = typeof(TextBox))]
    [TemplatePart(Name = "UG_ch", Type = typeof(UniformGrid))]
    [TemplatePart(Name = "Im_Bg", Type = typeof(Image))]
    public class DeviceItem : ContentControl, IsDisplayable, DeviceItem_Group, 上位机控制程序1.Designer_Page.GroupSerializedData
    {


        static DeviceItem()
        {
            // Points the default style key at DeviceItem, so the control takes its template from a
            // style keyed on this type rather than on ContentControl.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DeviceItem), new FrameworkPropertyMetadata(typeof(DeviceItem)));

        }
        /// <summary>
        /// Labels for the channel checkboxes, indexed by channel number: channel 0 shows A and
        /// channel 11 shows L.
        /// </summary>
        readonly string[] CH_Names = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L" };
        public DeviceItem()
        {
            // Setup that needs the applied template waits for Loaded, and DeviceItem_Load does
            // nothing until a DeviceGroup_Info has been set.
            this.Loaded += DeviceItem_Load;
        }
        public DeviceItem(DeviceGroup_Info dgi)
        {
            // Stores the info and binds devName and IsOnLine to its Device at once.
            setDeviceGroup_Info(dgi);
        }
        #region 依赖对象
        /// <summary>
        /// setBinding_Data binds this two-way to the device's AutoName, so the name written by
        /// sendNewName flows back to the device object.
        /// </summary>
        public static readonly DependencyProperty devNameProperty =
           DependencyProperty.Register("devName", typeof(string),
             typeof(DeviceItem), new FrameworkPropertyMetadata((string)""));
        /// <summary>
        /// 设备名称
        /// </summary>
        public string devName
        {
            get { return (string)GetValue(devNameProperty); }
            set { SetValue(devNameProperty, value); }
        }
        #region 辅助端成组状态
        public static readonly DependencyProperty isDisplayGroupProperty =
           DependencyProperty.Register("isDisplayGroup", typeof(bool),
             typeof(DeviceItem), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// 显示成组状态
        /// </summary>
        public bool isDisplayGroup
        {
            get { return (bool)GetValue(isDisplayGroupProperty); }
            set { SetValue(isDisplayGroupProperty, value); }
        }
        /// <summary>
        /// On load this is set to the ID of the parent DesignerItem, when the parent is one.
        /// </summary>
        public static readonly DependencyProperty group_GuidProperty =
       DependencyProperty.Register("group_Guid", typeof(Guid),
        typeof(DeviceItem), new PropertyMetadata(Guid.Empty, MyPropertyChanged)); //添加静态回调

        public Guid group_Guid
        {
            get { return (Guid)GetValue(group_GuidProperty); }
            set { SetValue(group_GuidProperty, value); }
        }
        #endregion
        /// <summary>
        /// setBinding_isDisplayBack binds this two-way to a DesignerItem's isDisplayBack.
        /// </summary>
        public static readonly DependencyProperty isDisplayBackProperty =
           DependencyProperty.Register("isDisplayBack", typeof(bool),
             typeof(DeviceItem), new FrameworkPropertyMetadata(false));
        public bool isDisplayBack
        {
            get { return (bool)GetValue(isDisplayBackProperty); }
            set { SetValue(isDisplayBackProperty, value); }
        }

        /// <summary>
        /// setBinding_Data binds this two-way to the device's Online flag.
        /// </summary>
        public static readonly DependencyProperty IsOnLineProperty =
            DependencyProperty.Register("IsOnLine", typeof(bool),
              typeof(DeviceItem), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// 设备在线状态
        /// </summary>
        public bool IsOnLine
        {
            get { return (bool)GetValue(IsOnLineProperty); }
            set { SetValue(IsOnLineProperty, value); }
        }

        ObservableCollection<BasicGroup_Info> vol_Groups;
        ObservableCollection<EQGroup_Info> eq_Groups;
        /// <summary>
        /// Null is ignored, so this setter never clears the collection. Assigning a collection
        /// drops eq_Groups and checks every existing channel checkbox again against the new
        /// collection.
        /// </summary>
        public ObservableCollection<BasicGroup_Info> Vol_Groups
        {
            get { return vol_Groups; }
            set
            {
                if (value != null)
                {
                    vol_Groups = value;
                    eq_Groups = null;

                    // The grid is null when the template is not applied yet; setSelectedCH still
                    // requests the data and then skips the checkbox loop.
                    UniformGrid UG_ch = this.Template.FindName("UG_ch", this) as UniformGrid;
                    setSelectedCH(UG_ch);
                }
            }
        }
        /// <summary>
        /// Mirrors Vol_Groups: null is ignored, and assigning a collection drops vol_Groups and
        /// checks the channel checkboxes again against EQ items.
        /// </summary>
        public ObservableCollection<EQGroup_Info> EQ_Groups
        {
            get { return eq_Groups; }
            set
            {
                if (value != null)
                {
                    eq_Groups = value;
                    vol_Groups = null;

                    UniformGrid UG_ch = this.Template.FindName("UG_ch", this) as UniformGrid;
                    setSelectedCH(UG_ch);
                }
            }
        }
        #endregion


        /// <summary>
        /// Stays null until the constructor or setDeviceGroup_Info supplies it; load setup and
        /// IntoControl skip their work while it is null.
        /// </summary>
        DeviceGroup_Info dgInfo;  //该设备的全部配置内容

        /// <summary>
        /// A double click sets this flag, and the next IntoControl call only clears it and returns.
        /// </summary>
        bool isDoubleClick = false;
        #region 内容页
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            isDoubleClick = true;
        }

        private void DeviceItem_Load(object sender, RoutedEventArgs e)
        {
            if (dgInfo != null)
            {
                UniformGrid UG_ch = this.Template.FindName("UG_ch", this) as UniformGrid;
                if (UG_ch == null) { return; }

                // Checkboxes are built only while the grid is empty, so a repeated Loaded event
                // does not add a second set.
                if (UG_ch.Children.Count < 1)
                {
                    // One checkbox per channel. Its Tag keeps the channel index that
                    // CheckBox_Click reads back, and isSelectedCH sets its first state; with three
                    // channels the grid gets A, B and C with tags 0, 1 and 2.
                    for (int i = 0; i < dgInfo.CH_Groups.Count; i++)  //通道
                    {
                        CheckBox ck = new CheckBox();
                        ck.Content = CH_Names[i];
                        ck.Tag = i;
                        ck.IsChecked = isSelectedCH(i);
                        ck.Click += CheckBox_Click;
                        ck.Style = FindResource("CKStyle_DeviceItem") as Style;
                        UG_ch.Children.Add(ck);
                    }
                }
                // The name box is fetched and its handlers attached only once; the null check
                // keeps repeated loads from subscribing twice.
                if (tb_name == null)
                {
                    tb_name = this.Template.FindName("tb_name", this) as TextBox;
                    if (tb_name != null)
                    {
                        tb_name.LostFocus += tb_name_LostFocus;
                        tb_name.PreviewMouseDown += tb_name_PreviewMouseDown;
                    }
                }


                // Both requests run on a new thread, so the load handler returns without waiting
                // for them; basic data is requested before EQ data.
                Thread th = new Thread(() => { dgInfo.requestBasicData(); dgInfo.requestEQData(); });
                th.Start();

                // When hosted directly in a DesignerItem, this item takes that container's ID as
                // its group id.
                if (this.Parent is DesignerItem)
                {
                    group_Guid = (this.Parent as DesignerItem).ID;
                }
            }
        }


        TextBox tb_name;
        /// <summary>
        /// Commits the edit when the box loses focus, then shows devName again, which holds the
        /// trimmed name after a commit or the old name when sendNewName returns early. It attaches
        /// the mouse-down handler again so the next click selects all text.
        /// </summary>
        private void tb_name_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            sendNewName(tb.Text);
            tb.Text = devName;
            tb.PreviewMouseDown += tb_name_PreviewMouseDown;
        }

        private void sendNewName(string str)
        {
            // Unchanged text and a missing device are ignored, and devName keeps its old value in
            // both cases.
            if (devName == str) { return; }
            if (dgInfo == null || dgInfo.Device == null) { return; }
            byte[] abytes = Encoding.Default.GetBytes(str);
            // Characters are dropped from the end one at a time until the Encoding.Default bytes
            // fit in 32, so a multi-byte character is never split: a 33-byte string ending in a
            // 2-byte character loses that character and becomes 31 bytes.
            if (abytes.Length > 32)
            {
                do
                {
                    str = str.Remove(str.Length - 1);
                    abytes = Encoding.Default.GetBytes(str);
                } while (abytes.Length > 32);
            }
            // Only an online device is sent the new name, but devName is updated in either case.
            if (dgInfo.Device.Online)
            {
                UDP.setSendIP(dgInfo.Device.IP);
                // The payload is the encoded name merged with a zero-filled array of 32 minus its
                // length, so a 10-byte name is followed by 22 zero bytes.
                UDP.SendStruct(Struct_test.Gongneng.名称修改, 0, UDP_tool.byteMerger(abytes, new byte[32-abytes.Length]));
            }
            devName = str;
        }
        /// <summary>
        /// The first click into the box focuses it and selects all text, and marking the event
        /// handled keeps that click from moving the caret. The handler then unsubscribes so later
        /// clicks edit normally, until LostFocus attaches it again.
        /// </summary>
        protected void tb_name_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBox tb = sender as TextBox;
            tb.Focus();
            tb.SelectAll();
            tb.PreviewMouseDown -= tb_name_PreviewMouseDown;
            e.Handled = true;
        }

        /// <summary>
        /// Requests basic and EQ data again, then syncs each existing checkbox with isSelectedCH.
        /// It relies on the children being in channel order, which holds because DeviceItem_Load
        /// adds them by index.
        /// </summary>
        private void setSelectedCH(UniformGrid UG_ch)
        {
            dgInfo.requestBasicData();
            dgInfo.requestEQData();
            if (UG_ch == null) { return; }
            for (int i = 0; i < UG_ch.Children.Count; i++)
            {
                CheckBox ck = UG_ch.Children[i] as CheckBox;
                ck.IsChecked = isSelectedCH(i);
            }
        }
        /// <summary>
        /// 该设备的通道是否已安装模块
        /// </summary>
        private bool isSelectedCH(int TDNum)
        {
            // A channel counts as selected when its BasicItem is in Vol_Groups or its EQItem is in
            // EQ_Groups; with no info or no active collection the result is false.
            if (dgInfo != null)
            {
                if (Vol_Groups != null)
                {
                    if (Vol_Groups.Contains(dgInfo.CH_Groups[TDNum].BasicItem)) { return true; }
                }
                if (EQ_Groups != null)
                {
                    if (EQ_Groups.Contains(dgInfo.CH_Groups[TDNum].EQItem)) { return true; }
                }
            }
            return false;
        }
        /// <summary>
        /// Runs after the checkbox has toggled, so IsChecked already holds the new state. Checking
        /// adds the channel's item to the active collection only when it is not already there,
        /// which keeps the collection free of duplicates; unchecking removes the item.
        /// </summary>
        public void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            int tdNum = (int)ck.Tag;
            if (ck.IsChecked.Value)
            {
                if (Vol_Groups != null && !Vol_Groups.Contains(dgInfo.CH_Groups[tdNum].BasicItem))
                {
                    Vol_Groups.Add(dgInfo.CH_Groups[tdNum].BasicItem);
                }
                else if (EQ_Groups != null && !EQ_Groups.Contains(dgInfo.CH_Groups[tdNum].EQItem))
                {
                    EQ_Groups.Add(dgInfo.CH_Groups[tdNum].EQItem);
                }
            }
            else
            {
                if (Vol_Groups != null)
                {
                    Vol_Groups.Remove(dgInfo.CH_Groups[tdNum].BasicItem);
                }
                else if (EQ_Groups != null)
                {
                    EQ_Groups.Remove(dgInfo.CH_Groups[tdNum].EQItem);
                }
            }
        }

        #endregion

        #region 进入控制界面
        public void IntoControl()
        {
            // The first call after a double click only clears the flag and returns, so the double
            // click does not also open the control window.
            if (isDoubleClick)
            {
                isDoubleClick = false;
                return;
            }
            if (dgInfo != null)
            {
                // Sets this device's input channel count and device in the shared QuanJu state
                // before the control window is shown.
                QuanJu.TongDaoNum = dgInfo.Device.InputTD;
                QuanJu.setBasicDevice(dgInfo.Device);
                // In test mode the connection is forced on and demo data is loaded, so the window
                // opens without a live device.
                if (QuanJu.TestFalge)
                {
                    QuanJu.Basic1.ConnectionState = true;
                    DemoData.setDemo();
                }
                if (QuanJu.Basic1.ConnectionState)  //判断该设备在线状态
                {
                    // The item stays disabled while the dialog is open. Control mode is entered
                    // over UDP, the channels are set, and the designer window is hidden;
                    // ShowDialog then blocks until the control window closes, after which control
                    // mode is left and the designer window is shown again as a dialog.
                    this.IsEnabled = false;
                    UDP.intoCW(true, dgInfo.Device.IP);
                    MainWindow.cw.setCH();
                    Window.GetWindow(this).Hide();
                    MainWindow.cw.ShowDialog(); //直接显示对话框模式窗口
                    this.IsEnabled = true;
                    UDP.intoCW(false, dgInfo.Device.IP);
                    Window.GetWindow(this).ShowDialog();
                }
                else
                {
                    // An offline device gets a tip message built from the No_connection resource
                    // string instead.
                    string msg = (string)FindResource("No_connection");
                    MainWindow.TipMessage(1, msg);
                }
            }
        }
        #endregion
        #region 接口
        public void setDeviceGroup_Info(DeviceGroup_Info dgi)
        {
            // Null and the info already held are both ignored, so the bindings are rebuilt only
            // when a different object is given.
            if (dgi != null && !dgi.Equals(dgInfo))
            {
                dgInfo = dgi;
                setBinding_Data(dgInfo.Device);
            }
        }

        public void setBinding_isDisplayBack(DesignerItem item)
        {
            // Two-way with PropertyChanged updates, so a change on either side reaches the other
            // at once.
            Binding bind = new Binding("isDisplayBack");
            bind.Source = item;
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(isDisplayBackProperty, bind);
        }

        public DeviceGroup_Info getDeviceGroup_Info()
        {
            return dgInfo;
        }
        public void setBinding_Data(Device_Info dev)
        {
            // A null device leaves any existing bindings in place.
            if (dev == null) { return; }


            Binding bind = new Binding("AutoName");//设置绑定
            bind.Source = dev;
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(devNameProperty, bind);

            Binding bind1 = new Binding("Online");//设置绑定
            bind1.Source = dev;
            bind1.Mode = BindingMode.TwoWay;
            bind1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(IsOnLineProperty, bind1);

        }

        /// <summary>
        /// These hold the collections that ClearUnwantedData(true) sets aside, until
        /// ClearUnwantedData(false) puts them back.
        /// </summary>
        ObservableCollection<BasicGroup_Info> Spare_vol_Groups;
        ObservableCollection<EQGroup_Info> Spare_eq_Groups;
        /// <summary>
        /// Passing true sets both collections aside and detaches them, so isSelectedCH and
        /// CheckBox_Click see no collection. Passing false puts back each set-aside collection that
        /// is not null and empties the spares. The fields are set directly, so the checkboxes are
        /// not refreshed.
        /// </summary>
        public void ClearUnwantedData(bool b)
        {
            if (b)
            {
                Spare_vol_Groups = vol_Groups;
                Spare_eq_Groups = eq_Groups;

                vol_Groups = null;
                eq_Groups = null;
            }
            else
            {
                if (Spare_vol_Groups != null) { vol_Groups = Spare_vol_Groups; }
                if (Spare_eq_Groups != null) { eq_Groups = Spare_eq_Groups; }

                Spare_vol_Groups = null;
                Spare_eq_Groups = null;
            }
        }
        #endregion

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }

    }
}
