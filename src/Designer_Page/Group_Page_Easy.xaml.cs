/*
 * Manages a set of channel group panels: each panel added to LB_Control carries an EQGroup_Table
 * that is also kept in EQGTables, which feeds the detail list and the shared group-settings page.
 * InitGroup_Page must run before the page loads, because loading uses the designer window's tab
 * collection and the DSP group table. On the first Loaded event the page adds the settings tab,
 * rebuilds panels from the default file and asks the DSP table for sync and group data. The Open,
 * Save and Clear menu actions write the groups and open group tabs to XML, read them back, or
 * restore the channels and send them. The tabIndex property switches between the panel view and
 * the detail list, and a checkbox starts a background thread that polls heartbeat and refreshes
 * group states.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Win32;
using System.Xml.Linq;
using System.Xaml;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// Group_Page_Easy.xaml 的交互逻辑
    /// </summary>
    public partial class Group_Page_Easy : System.Windows.Controls.Page
    {
        //显示模式依赖属性
        public static readonly DependencyProperty tabIndexProperty = DependencyProperty.Register("tabIndex", typeof(int), typeof(Group_Page_Easy), new UIPropertyMetadata(0, tabIndexPropertyChanged));

        /// <summary>
        /// Set in InitGroup_Page; its PageItems and tbc_main are used to open and select tabs.
        /// </summary>
        Designer.DesignerWindow DesiW;
        /// <summary>
        /// Same collection as DesiW.PageItems, so adding or removing here changes the designer
        /// window's tabs directly.
        /// </summary>
        ObservableCollection<Designer.PageItem> PageItems;
        //Global
        ObservableCollection<Variable.EQGroup_Table> EQGTables = new ObservableCollection<Variable.EQGroup_Table>();
        //DSP
        Variable.Group_Table groupTable;
        //GroupChange
        Designer.PageItem Changedata_PItem = new Designer.PageItem();
        /// <summary>
        /// Built once in InitChangePage and hosted as the content of Changedata_PItem; every "set"
        /// action only changes which group ID it shows.
        /// </summary>
        Desiger_Control.DC_ChangeGroupData DC_ChangeControl;

        /// <summary>
        /// Alias of LB_Control.Items, holding the group panels plus bt_addItem, which
        /// AddButton_addItem keeps in last place.
        /// </summary>
        ItemCollection Control_Items;

        /// <summary>
        /// Set after the first Loaded event so that LoadGroupData returns early on any later Loaded
        /// event of the same page instance.
        /// </summary>
        bool FirstLoad = false;
        bool IsLoading = false;
        string defaultPath = "";
        /// <summary>
        /// Read by the polling thread on every pass; clearing it ends that loop at its next check.
        /// </summary>
        bool isRefresh = false;
        #region 加载
        //构造函数
        public Group_Page_Easy()
        {
            InitializeComponent();
            // Lets XAML bindings on this page reach its own properties, such as tabIndex.
            this.DataContext = this;
            LB_Info.ItemsSource = null;
            // The detail list is bound to the live ObservableCollection, so every table that
            // InitGroupItem adds or a delete removes shows up there at once.
            LB_Info.ItemsSource = EQGTables;
            //
            Control_Items = LB_Control.Items;
            // Built from the current working directory, not the executable's folder;
            // SaveGroupData() writes to the same place.
            defaultPath = System.Environment.CurrentDirectory + "/GroupPageData.sg";
        }
        //初始化函数
        public void InitGroup_Page(Designer.DesignerWindow desiW, Variable.Group_Table GTable)
        {
            // Precondition: this must be called before Page_Loaded, since LoadGroupData uses
            // PageItems and groupTable.
            DesiW = desiW;
            PageItems = DesiW.PageItems;
            //Page内控件初始化
            //1、DSP数据
            groupTable = GTable;
            //2、切换界面
            InitChangePage();
        }
        /// <summary>
        /// 获取并显示新建组页的UI
        /// </summary>
        public void AddButton_addItem()
        {
            // Removing and re-adding moves the add button to the end; with [panel1, button,
            // panel2] the result is [panel1, panel2, button]. The Contains check means a first
            // call simply appends it.
            if (Control_Items.Contains(bt_addItem))
                Control_Items.Remove(bt_addItem);
            Control_Items.Add(bt_addItem);
        }

        #endregion
        #region UI库部分
        //显示模式
        public int tabIndex
        {
            get { return (int)GetValue(tabIndexProperty); }
            set { SetValue(tabIndexProperty, value); }
        }
        private static void tabIndexPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Group_Page_Easy page = obj as Group_Page_Easy;
            // The property is registered with this type as owner, so the cast yields a page here.
            page.changeDisplayView();
        }
        /// <summary>
        /// 改变界面显示样式
        /// </summary>
        void changeDisplayView()
        {
            // Any value other than 0 or 1 leaves both controls' visibility as it was.
            switch (tabIndex)
            {
                //0
                case 0:
                    {
                        grid_control.Visibility = Visibility.Visible;
                        LB_Info.Visibility = Visibility.Collapsed;
                    }
                    break;
                //1
                case 1:
                    {
                        grid_control.Visibility = Visibility.Collapsed;
                        LB_Info.Visibility = Visibility.Visible;
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region 独立组页面板部分
        /// <summary>
        /// 独立新建组页面板“+”键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // Disables the page while the panel is built, so a second click cannot run this
            // handler again in the meantime.
            IsEnabled = false;
            //1 创建一个DC_GroupItem_Easy
            Desiger_Control.DC_GroupItem_Easy DCGItem = new Desiger_Control.DC_GroupItem_Easy();
            // Numbering comes from the current item count, which includes the add button: with two
            // panels and the button, the new panel gets ID and name 3.
            InitGroupItem(DCGItem);
            DCGItem.Margin = new Thickness(2);
            //2 新建面板后会直接插入最底部
            Control_Items.Add(DCGItem);
            AddButton_addItem();
            e.Handled = true;
            IsEnabled = true;
        }
        /// <summary>
        /// 初始化独立组页 
        /// </summary>
        /// <param name="gi"></param>
        void InitGroupItem(Desiger_Control.DC_GroupItem_Easy gi)
        {
            // Count is taken before gi is added to the list; the default panel DCGItem is always
            // numbered 1 whatever the count.
            int count = Control_Items.Count;
            if (gi.Equals(DCGItem))
                count = 1;
            gi.setGroupID(count);
            gi.setGroupName(count + "");
            //注册子页面事件
            gi.DeleteClick += DC_GroupItem_DeleteClick;
            gi.ListSetClick += DC_GroupItem_ListSetClick;
            //注册独立组页面板LB_Control元素点击触发事件：对应详情模式中ListView元素的点击事件
            gi.PreviewMouseLeftButtonDown += DCGItem_PreviewMouseLeftButtonDown;
            //注册独立组页面板下删除组件事件、项目修改事件
            EQGTables.Add(gi.EQG_Table);
            // Lets the table ask this page whether a mute or phase change conflicts with another
            // group before applying it.
            gi.EQG_Table.CheckChangedFunc = CheckGroupCHInfo;
        }
        /// <summary>
        /// 删除组面板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DC_GroupItem_DeleteClick(object sender, RoutedEventArgs e)
        {
            // Removes the panel, its tab (if open), and its table; DeleteEQGroupTable runs while
            // the table is still in EQGTables, and Ids are renumbered last.
            Desiger_Control.DC_GroupItem_Easy item = sender as Desiger_Control.DC_GroupItem_Easy;
            Control_Items.Remove(item);
            PageItems.Remove(item.PItem);
            item.EQG_Table.DeleteEQGroupTable();
            EQGTables.Remove(item.EQG_Table);
            RefrashGroupId();
        }
        /// <summary>
        /// 修改组名&组数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DC_GroupItem_ListSetClick(object sender, RoutedEventArgs e)
        {
            // ListSetClick, GroupItem_Info_ChangeClick and SetButton_Click all run this same
            // sequence: select the group in the shared settings control, then show its tab.
            Desiger_Control.DC_GroupItem_Easy item = sender as Desiger_Control.DC_GroupItem_Easy;
            //设置当前组成设置面板=Changedata_PItem
            DC_ChangeControl.selectGroupID(item.EQG_Table.Id);
            //切换组设置Page页
            if (PageItems.Contains(Changedata_PItem))
            {
                // If the settings tab is already open it is only selected, never added twice.
                DesiW.tbc_main.SelectedIndex = PageItems.IndexOf(Changedata_PItem);
                return;
            }
            // When more than 17 tabs are open, the one at index 17 is dropped first: with 19 tabs,
            // index 17 goes, 18 remain, and the settings tab is appended at index 18 and selected.
            if (PageItems.Count > 17)
                PageItems.RemoveAt(17);
            PageItems.Add(Changedata_PItem);
            DesiW.tbc_main.SelectedIndex = PageItems.Count - 1;
        }
        #endregion
        /// <summary>
        /// Page加载事件：加载结束读取上次保存的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // LoadGroupData runs before FirstLoad is set, so the first Loaded event does the work
            // and later ones return early inside it.
            LoadGroupData();
            FirstLoad = true;
            IsLoading = true;
        }
        /// <summary>
        /// Page卸载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            IsLoading = false;
        }
        #region 数据处理
        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadGroupData()
        {
            if (FirstLoad) return;
            // The settings tab is added before any group tabs are restored, so it comes ahead of
            // them in the tab order.
            PageItems.Add(Changedata_PItem);
            //1 无用户保存记录，加载默认框
            if (!File.Exists(defaultPath))
            {
                // Without a saved file, the default panel is registered and becomes group 1.
                InitGroupItem(DCGItem);//加载默认组面板
            }
            //2 自动删除默认空白面板
            else
            {
                // With a saved file, the default panel is removed so only the saved groups appear.
                Control_Items.Remove(DCGItem);
            }
            MyWindows1.LoadingWindow_Dot loading = new MyWindows1.LoadingWindow_Dot();
            loading.showLoadTip_loading();
            //3 根据上次关闭时保存的用户数据加载独立组页面板
            ReadGroupData(defaultPath);
            // The DSP data is requested only after the panels and tables are rebuilt.
            groupTable.requestSynData();
            groupTable.requestGroupData();
            loading.closeLoadTip();
        }
        //初始化修改界面
        void InitChangePage()
        {
            DC_ChangeControl = new Desiger_Control.DC_ChangeGroupData();
            DC_ChangeControl.InitData(groupTable, EQGTables);
            // The tab header text comes from the "Groups_Set" resource; FindResource throws if
            // that key is absent.
            Changedata_PItem.Header = FindResource("Groups_Set").ToString();
            Changedata_PItem.Content = DC_ChangeControl;
            Changedata_PItem.IsRemoved = false;
        }
        /// <summary>
        /// 通道详细信息面板 设置组
        /// 
        /// 只能选中 默认修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GroupItem_Info_ChangeClick(object sender, RoutedEventArgs e)
        {
            // Same flow as the panel's list-set button, but the sender is a detail-list
            // GroupItem_Info and its table is reached through EQGTable.
            Desiger_Control.GroupItem_Info item = sender as Desiger_Control.GroupItem_Info;
            //设置当前组成设置面板=Changedata_PItem
            DC_ChangeControl.selectGroupID(item.EQGTable.Id);
            //切换组设置Page页
            if (PageItems.Contains(Changedata_PItem))
            {
                DesiW.tbc_main.SelectedIndex = PageItems.IndexOf(Changedata_PItem);
                return;
            }
            if (PageItems.Count > 17)
                PageItems.RemoveAt(17);
            PageItems.Add(Changedata_PItem);
            DesiW.tbc_main.SelectedIndex = PageItems.Count - 1;
        }
        /// <summary>
        /// 刷新组ID
        /// </summary>
        void RefrashGroupId()
        {
            // Ids follow the current list order: after the second of three tables is deleted, the
            // remaining two become 1 and 2.
            if (EQGTables == null)
                return;
            for (int i = 0; i < EQGTables.Count; i++)
            {
                EQGTables[i].Id = i + 1;
            }
        }
        /// <summary>
        /// 检查新组中输入通道信息是否在其他设置组中
        /// </summary>
        /// <param name="gTable">被添加的group</param>
        /// <param name="gInfo">输入的通道Group_Info信息</param>
        /// <returns></returns>
        public bool CheckGroupCHInfo(Variable.EQGroup_Table gTable, Variable.EQGroup_Info gInfo, int type)
        {
            // The loop variable hides the field of the same name. The method returns false as soon
            // as another group holding the same channel info has Mute set (type 0) or Phase set
            // (type 1); any other type, or no such group, gives true.
            foreach (Variable.EQGroup_Table groupTable in EQGTables)
            {
                if (groupTable.Equals(gTable) == false && groupTable.groupData.Contains(gInfo))
                {
                    switch (type)
                    {
                        //Change MUTE
                        case 0:
                            if (groupTable.Mute)
                            {
                                return false;
                            }
                            break;
                        //Change PHASE
                        case 1:
                            if (groupTable.Phase)
                            {
                                return false;
                            }
                            break;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 清理独立组页：外部清理独立组页的调用方法
        /// </summary>
        public List<Variable.EQGroup_Info> ClearGroupItem()
        {
            // Each table restores its channels; infos shared by several groups are collected once,
            // so the caller can resend each channel a single time.
            List<Variable.EQGroup_Info> infos = new List<Variable.EQGroup_Info>();
            //1 恢复组内通道为原始传输前状态
            //2 返回列表
            foreach (Variable.EQGroup_Table group in EQGTables)
            {
                List<Variable.EQGroup_Info> temp = group.RecoverAllCHData();
                foreach (Variable.EQGroup_Info info in temp)
                {
                    if (infos.Contains(info) == false)
                        infos.Add(info);
                }
            }
            //清空
            EQGTables.Clear();
            // Keeps the first two tabs: with 5 tabs, RemoveAt(2) runs three times and tabs 0 and 1
            // remain, including removal of the settings tab if it sits past index 1.
            int count = PageItems.Count;
            for (int i = 2; i < count; i++)
            {
                PageItems.RemoveAt(2);
            }
            // Leaves LB_Control holding only the add button.
            Control_Items.Clear();
            AddButton_addItem();
            return infos;
        }
        #endregion
        #region 数据交互（save、open、sendPage）
        /// <summary>
        /// 打开
        /// </summary>
        void OpenGroupData()
        {
            OpenFileDialog fileDialog = new OpenFileDialog { Filter = "Designer Files (*.sg)|*.sg" };
            if (fileDialog.ShowDialog() == true)
            {
                MyWindows1.LoadingWindow_Dot loading = new MyWindows1.LoadingWindow_Dot();
                loading.showLoadTip_loading();
                // Current groups are cleared first, and their restored channels are kept so that
                // they are resent along with the loaded ones.
                List<Variable.EQGroup_Info> clInfos = ClearGroupItem();
                ReadGroupData(fileDialog.FileName);
                foreach (Variable.EQGroup_Table table in EQGTables)
                {
                    // Channels synced by the loaded groups are merged without duplicates, so each
                    // affected channel appears once in the single send below.
                    List<Variable.EQGroup_Info> addInfos = table.SyncAllCHData();
                    foreach (var item in addInfos)
                    {
                        if (!clInfos.Contains(item))
                            clInfos.Add(item);
                    }
                }
                Variable.EQGroup_Table.SendEQCH_info(clInfos);
                loading.closeLoadTip();
            }
        }
        /// <summary>
        /// 另存为
        /// </summary>
        void SaveGroupDataU()
        {
            SaveFileDialog fileDialog = new SaveFileDialog { Filter = "Files (*.sg)|*.sg" };
            if (fileDialog.ShowDialog() == true)
            {
                SaveGroupData(fileDialog.FileName);
            }
        }
        /// <summary>
        /// 保存到默认路径
        /// </summary>
        public void SaveGroupData()
        {
            // Saving to the default path also stops the refresh polling loop.
            isRefresh = false;
            string path = System.Environment.CurrentDirectory + "/GroupPageData.sg";
            SaveGroupData(path);
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="path"></param>
        public void SaveGroupData(string path)
        {
            List<Variable.SaveGroup_Table> saveData = new List<Variable.SaveGroup_Table>();
            foreach (var groupTable in EQGTables)
            {
                // Only tables with a SaveAction are written; calling it fills SaveGroup before it
                // is read.
                if (groupTable.SaveAction != null)
                {
                    groupTable.SaveAction();
                    saveData.Add(groupTable.SaveGroup);
                }
            }
            //
            List<int> pageItemIndexs = new List<int>();
            // Records, in tab order, the GroupID of every panel whose tab is open; tabs that are
            // not group panels give null and are skipped.
            foreach (Designer.PageItem item in PageItems)
            {
                Desiger_Control.DC_GroupItem_Easy dc = getGroupItem(item);
                if (dc != null)
                {
                    pageItemIndexs.Add(dc.GroupID);
                }
            }
            // File layout: a Root element with a Data child (XAML text of the table list) and a
            // Page child (XAML text of the ID list).
            XElement root = new XElement("Root");
            XElement Data = new XElement("Data", XamlServices.Save(saveData));
            XElement Page = new XElement("Page", XamlServices.Save(pageItemIndexs));
            root.Add(Data);
            root.Add(Page);
            root.Save(path, SaveOptions.OmitDuplicateNamespaces);
        }
        public void ReadGroupData(string path)
        {
            // Any exception, such as a missing file or a missing element, is caught and ignored;
            // panels added before the failure stay in place.
            try
            {
                XElement root = XElement.Load(path);
                if (root != null)
                {
                    //1
                    XElement Data = root.Element("Data");
                    // Data.Value is the XAML text written by SaveGroupData, turned back into an
                    // object and used only if it is the expected list type.
                    object obj = Clipboard.getObject_XmlString(Data.Value);
                    if (obj != null && obj is List<Variable.SaveGroup_Table>)
                    {
                        List<Variable.SaveGroup_Table> saveData = obj as List<Variable.SaveGroup_Table>;
                        foreach (Variable.SaveGroup_Table saveTable in saveData)
                        {
                            foreach (Variable.SaveGroup_Info saveItem in saveTable.GroupData)
                            {
                                // Each saved channel is registered with the DSP table before its
                                // panel is created and linked to it.
                                groupTable.addGroupItem(saveItem);
                            }
                            Desiger_Control.DC_GroupItem_Easy item = new Desiger_Control.DC_GroupItem_Easy();
                            // InitGroupItem runs before the panel joins the list, so its number is
                            // the current count including the add button.
                            InitGroupItem(item);
                            item.Margin = new Thickness(2);
                            Control_Items.Add(item);
                            item.EQG_Table.Name = saveTable.Header;
                            item.EQG_Table.setEQData(saveTable.xamlEqdata);
                            groupTable.addToEQItem(item.EQG_Table, saveTable.GroupData);
                        }
                        // Called once, after every saved table has been rebuilt.
                        groupTable.InitDeiveDatas_4_GroupData();
                    }
                    //2
                    XElement Page = root.Element("Page");
                    obj = Clipboard.getObject_XmlString(Page.Value);
                    if (obj != null && obj is List<int>)
                    {
                        List<int> pageItemIndexs = obj as List<int>;
                        foreach (int ItemID in pageItemIndexs)
                        {
                            // Each saved number is used as a position in Control_Items, and only
                            // positions that hold a panel reopen its tab.
                            Desiger_Control.DC_GroupItem_Easy dc = getGroupItem(ItemID);
                            if (dc != null)
                                PageItems.Add(dc.PItem);
                        }
                    }
                    // Selecting the first item fills the channel list through
                    // LB_Control_SelectionChanged.
                    if (LB_Control.Items.Count > 0)
                        LB_Control.SelectedIndex = 0;
                    AddButton_addItem();
                }
            }
            catch { }
        }
        /// <summary>
        /// 根据PageItem对象获取组对象
        /// </summary>
        /// <param name="pi">group对象</param>
        /// <returns></returns>
        public Desiger_Control.DC_GroupItem_Easy getGroupItem(Designer.PageItem pi)
        {
            // Linear search that skips any item that is not a group panel, such as the add button.
            for (int i = 0; i < Control_Items.Count; i++)
            {
                if (Control_Items[i] is Desiger_Control.DC_GroupItem_Easy)
                {
                    Desiger_Control.DC_GroupItem_Easy item = (Desiger_Control.DC_GroupItem_Easy)Control_Items[i];
                    if (item.PItem.Equals(pi))
                        return item;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据组编号得到组实例
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Desiger_Control.DC_GroupItem_Easy getGroupItem(int index)
        {
            // The argument is a position in Control_Items, not a group Id; out-of-range values
            // give null.
            if (index > -1 && index < Control_Items.Count)
            {
                return (Desiger_Control.DC_GroupItem_Easy)Control_Items[index];
            }
            return null;
        }
        #endregion
        #region Page的addItem、delete、Save按钮部分
        /// <summary>
        /// 菜单按钮的处理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            // The action is chosen by the menu item's Tag; unknown tags do nothing.
            switch ((string)item.Tag)
            {
                case "Open": OpenGroupData(); break;
                case "Save": SaveGroupDataU(); break;
                case "Clear":
                    {
                        // Clearing needs the user's confirmation; the restored channel infos are
                        // then sent in one call.
                        if (MainWindow.Show_isokWindow((string)FindResource("tip_to_clear")))
                        {
                            Variable.EQGroup_Table.SendEQCH_info(ClearGroupItem());
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 响应页面顶部设置按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetButton_Click(object sender, RoutedEventArgs e)
        {
            //设置当前组成设置面板=Changedata_PItem
            if (LB_Control.SelectedIndex > -1)
            {
                // If nothing is selected, or the add button is selected, the settings control
                // keeps its previous group and the tab is still shown.
                Desiger_Control.DC_GroupItem_Easy item = LB_Control.SelectedItem as Desiger_Control.DC_GroupItem_Easy;
                if (item != null)
                {
                    DC_ChangeControl.selectGroupID(item.EQG_Table.Id);
                }
            }
            //切换组设置Page页
            if (PageItems.Contains(Changedata_PItem))
            {
                DesiW.tbc_main.SelectedIndex = PageItems.IndexOf(Changedata_PItem);
                return;
            }
            if (PageItems.Count > 17)
                PageItems.RemoveAt(17);
            PageItems.Add(Changedata_PItem);
            DesiW.tbc_main.SelectedIndex = PageItems.Count - 1;
        }
        /// <summary>
        /// 详情模式具体通道列表项点击触发SelectionChanged事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LB_Control_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Cleared first, so selecting the add button or nothing at all leaves the channel list
            // empty.
            LB_CHInfo.ItemsSource = null;
            if (LB_Control.SelectedIndex > -1)
            {
                Desiger_Control.DC_GroupItem_Easy item = LB_Control.SelectedItem as Desiger_Control.DC_GroupItem_Easy;
                if (item == null)
                    return;
                LB_CHInfo.ItemsSource = item.EQG_Table.groupData;
            }
        }
        /// <summary>
        /// 设置LB_Control左键点击的SelectItem
        /// DCGItem中无SelectItem
        /// MouseUp会先选中文本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DCGItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The panel is selected by hand on mouse-down, since clicks inside it do not select
            // the list item on their own.
            Desiger_Control.DC_GroupItem_Easy dc = sender as Desiger_Control.DC_GroupItem_Easy;
            if (LB_Control.Items.Contains(dc))
                LB_Control.SelectedItem = dc;
        }
        /// <summary>
        /// 勾选循环刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            // Unchecking sets the flag to false, which also ends a loop that is already running.
            isRefresh = (bool)cb_refresh.IsChecked;
            if (isRefresh == false)
                return;
            //循环刷新
            if (groupTable != null)
            {
                // Runs on a separate thread: heartbeat is requested on every pass, and group
                // states are refreshed when count is 0. Tracing count 0,1,...,6, reset to 0, gives
                // a refresh on every sixth pass.
                new System.Threading.Thread(() =>
                {
                    int count = 0;
                    while (isRefresh)
                    {
                        groupTable.requestHeartInfo2();
                        if (count > 5)
                            count = 0;
                        //每轮循环中只在计数归零时刷新组状态
                        if (count == 0)
                        {
                            // The list is copied on the UI thread through the Dispatcher, so the
                            // loop walks a snapshot while panels may be added or removed;
                            // refreshState itself runs on this worker thread.
                            foreach (Variable.EQGroup_Table item in Dispatcher.Invoke(() => new List<Variable.EQGroup_Table>(EQGTables)))
                            {
                                item.refreshState();
                            }
                        }
                        count++;
                    }
                }).Start();
            }
        }
        #endregion
    }
}
