/*
 * Builds one control item per output channel of each usable device in the device list, shows them
 * in ic_items, and switches all items together between the mute, delay and volume views through
 * classId. Data is read on first load and again on refresh, which first marks every item as
 * unsynced.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// UniversalControlPage.xaml 的交互逻辑
    /// 通用控制：对设备栏中所有在线设备的每一路输出统一调节静音、延时、音量
    /// </summary>
    public partial class UniversalControlPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// 所有控制项
        /// </summary>
        public ObservableCollection<Universal_ItemInfo> ItemInfos = new ObservableCollection<Universal_ItemInfo>();

        /// <summary>
        /// 当前界面ID {0 静音,1 延时,2 音量}
        /// </summary>
        private int classId = 0;

        private bool isLoaded = false;

        public UniversalControlPage()
        {
            InitializeComponent();
            ic_items.ItemsSource = ItemInfos;
        }

        /// <summary>
        /// 根据设备栏生成控制项
        /// </summary>
        public void InitData(Main_Table mtable)
        {
            ItemInfos.Clear();
            if (mtable == null)
                return;
            foreach (Device_Info device in mtable.Main_DeivesData)
            {
                // Offline devices are skipped unless QuanJu.TestFalge is set; devices without an
                // IP are always skipped.
                if (!device.Online && !QuanJu.TestFalge)
                    continue;
                if (string.IsNullOrEmpty(device.IP))
                    continue;
                // A device with OutputTD 4 gives items for channels 0 to 3, each starting with the
                // current classId.
                for (int ch = 0; ch < device.OutputTD; ch++)
                {
                    Universal_ItemInfo info = new Universal_ItemInfo(device, ch);
                    info.ClassId = classId;
                    ItemInfos.Add(info);
                }
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the page is shown again; the flag limits the tip, the
            // data request and the view setup to the first load.
            if (isLoaded)
                return;
            isLoaded = true;
            tb_tip.Visibility = ItemInfos.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
            // Reads the data before the view is set, and the view is set later at ContextIdle
            // priority.
            requestData();
            //控制项加载完成后刷新界面ID，只显示对应的控件
            Dispatcher.BeginInvoke(new Action(setClassId), System.Windows.Threading.DispatcherPriority.ContextIdle);
        }

        /// <summary>
        /// 设置所有控制项的界面ID
        /// </summary>
        private void setClassId()
        {
            foreach (Universal_ItemInfo info in ItemInfos)
            {
                // Setting -1 first makes the final assignment a new value even when classId is
                // unchanged, so any change check in the setter still fires.
                info.ClassId = -1;
                info.ClassId = classId;
            }
        }

        /// <summary>
        /// 从设备读取数据
        /// </summary>
        private void requestData()
        {
            // The page is disabled while every item sends its request.
            this.IsEnabled = false;
            foreach (Universal_ItemInfo info in ItemInfos)
            {
                info.requestData();
            }
            this.IsEnabled = true;
        }

        private void ClassId_Click(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            classId = Convert.ToInt32(rb.Tag.ToString());
            setClassId();
        }

        private void bt_refresh_Click(object sender, RoutedEventArgs e)
        {
            foreach (Universal_ItemInfo info in ItemInfos)
            {
                // Clearing IsSyn on every item before reading makes the refresh re-read all items.
                info.IsSyn = false;
            }
            requestData();
        }
    }
}
