/*
 * Manages the designer page that builds EQ groups, shows them as a list and as an info view, and
 * saves or loads them in .sg files. The parent window first calls InitGroup_Page, which hands over
 * its tab list and the shared Group_Table. On first load the default file is read. Each group
 * item's EQGroup_Table is kept in EQGTables, which the info list and the data-change control both
 * use. Tabs opened from here go into the parent's PageItems. A checkbox-driven background thread
 * polls the devices until isRefresh turns false.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xaml;
using System.Xml.Linq;
using 上位机控制程序1.Desiger_Control;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// Group_Page.xaml 的交互逻辑
    /// </summary>
    public partial class Group_Page : System.Windows.Controls.Page
    {
        public Group_Page()
        {
            // The page is its own DataContext, so bindings in its markup resolve against this
            // page's properties, such as tabIndex.
            InitializeComponent();
            this.DataContext = this;
            LB_Info.ItemsSource = null;
            LB_Info.ItemsSource = EQGTables;
            // Control_Items is the list box's own item collection, so adding or removing here
            // changes what LB_Control shows directly.
            Control_Items = LB_Control.Items;
        }

        ObservableCollection<EQGroup_Table> EQGTables = new ObservableCollection<EQGroup_Table>();//组数据对应四象限图显示
        Designer.DesignerWindow DesiW;//父容器对象

        ObservableCollection<Designer.PageItem> PageItems;//父容器页面列表

        Group_Table groupTable;//组数据表


        DC_ChangeGroupData DC_ChangeControl;//数据更改控件
        Designer.PageItem Changedata_PItem = new Designer.PageItem();//数据更改控件的Page

        ItemCollection Control_Items;


        //父容器初始化组数据
        public void InitGroup_Page(Designer.DesignerWindow desiW, Group_Table GTable)
        {
            DesiW = desiW;
            PageItems = DesiW.PageItems;
            groupTable = GTable;
            InitChangePage();
        }
        //初始化更改数据控件
        private void InitChangePage()
        {
            DC_ChangeControl = new Desiger_Control.DC_ChangeGroupData();
            // The change control gets the same groupTable and the same EQGTables collection, so
            // groups added or removed on this page show up in it without copying.
            DC_ChangeControl.InitData(groupTable, EQGTables);
            Changedata_PItem.Header = this.FindResource("Groups_Set").ToString();
            Changedata_PItem.Content = DC_ChangeControl;
            Changedata_PItem.IsRemoved = false;
        }

        /// <summary>
        /// Removes the add button and appends it again, so it always sits after the newest group
        /// item in the list.
        /// </summary>
        public void AddButton_addItem()
        {
            if (Control_Items.Contains(bt_addItem))
            {
                Control_Items.Remove(bt_addItem);
            }
            Control_Items.Add(bt_addItem);
        }

        #region 更改界面显示
        public int tabIndex
        {
            get { return (int)GetValue(tabIndexProperty); }
            set { SetValue(tabIndexProperty, value); }
        }
        public static readonly DependencyProperty tabIndexProperty =
          DependencyProperty.Register("tabIndex", typeof(int),
          typeof(Group_Page), new UIPropertyMetadata(0, tabIndexPropertyChanged));

        /// <summary>
        /// Static callback for the dependency property; it forwards each change of tabIndex to the
        /// instance that owns the value.
        /// </summary>
        private static void tabIndexPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Group_Page view = obj as Group_Page;
            view.changeDisplayView();
        }
        private void changeDisplayView()
        {
            // 0 shows the group editor grid and 1 shows the info list; any other value leaves both
            // as they are.
            switch (tabIndex)
            {
                case 0:
                    grid_control.Visibility = Visibility.Visible;

                    LB_Info.Visibility = Visibility.Collapsed;
                    break;
                case 1:
                    grid_control.Visibility = Visibility.Collapsed;

                    LB_Info.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        #endregion
        #region GroupItem绑定的数据
        //添加GroupItem
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
            DC_GroupItem gi = new DC_GroupItem();
            InitGroupItem(gi);
            gi.Margin = new Thickness(2);
            Control_Items.Add(gi);
            AddButton_addItem();
            // Marks the routed event handled, so it does not bubble further up the tree.
            e.Handled = true;
            IsEnabled = true;
        }
        //初始化GroupItem的事件
        private void InitGroupItem(DC_GroupItem gi)
        {
            // Count is read before the new item is appended, so it counts the items already in the
            // list, the add button included if present. For example, one group plus the button
            // gives Count 2, so the new group gets ID 2 and name "2". The built-in DCGItem is
            // always forced to ID 1.
            int id = Control_Items.Count;
            if(gi.Equals(DCGItem))
            {
                id = 1;
            }
            gi.setGroupID(id);
            gi.setGroupName(id + "");
            gi.DeleteClick += DC_GroupItem_DeleteClick;
            gi.EQDetailClick += DC_GroupItem_EQDetailClick;
            gi.ListSetClick += DC_GroupItem_ListSetClick;
            gi.PreviewMouseLeftButtonDown += DCGItem_PreviewMouseLeftButtonDown;
            // Registering the table here is what makes the group appear in the info list and in
            // the change control.
            EQGTables.Add(gi.EQG_Table);
            // Lets the table ask the page whether a Mute or Phase change clashes with another
            // group before accepting it.
            gi.EQG_Table.CheckChangedFunc = CheckGroupCHInfo;
        }
        //删除GroupItem的事件
        private void DC_GroupItem_DeleteClick(object sender, RoutedEventArgs e)
        {
            DC_GroupItem gi = sender as DC_GroupItem;
            Control_Items.Remove(gi);
            PageItems.Remove(gi.PItem);
            // The group's own cleanup runs before its table leaves EQGTables. After that,
            // RefrashGroupId renumbers the remaining tables so their IDs have no gap.
            gi.EQG_Table.DeleteEQGroupTable();
            EQGTables.Remove(gi.EQG_Table);
            RefrashGroupId();
        }
        //设置GroupItem的事件
        private void DC_GroupItem_EQDetailClick(object sender, RoutedEventArgs e)
        {
            DC_GroupItem gi = sender as DC_GroupItem;
            if (PageItems.Contains(gi.PItem))
            {
                DesiW.tbc_main.SelectedIndex = PageItems.IndexOf(gi.PItem);
            }
            else
            {
                // Caps the tab list. When more than 17 tabs are open, the tab at index 17 is
                // dropped before the new one is added. For example, with 18 tabs the count goes to
                // 17 and then back to 18, and the newest tab is selected.
                if (PageItems.Count > 17)
                {
                    PageItems.RemoveAt(17);
                }
                PageItems.Add(gi.PItem);
                DesiW.tbc_main.SelectedIndex = PageItems.Count - 1;
            }
        }
        private void DC_GroupItem_ListSetClick(object sender, RoutedEventArgs e)
        {
            DC_GroupItem gi = sender as DC_GroupItem;
            // Points the change control at this group before its tab is shown.
            DC_ChangeControl.selectGroupID(gi.EQG_Table.Id);
            if (PageItems.Contains(Changedata_PItem))
            {
                DesiW.tbc_main.SelectedIndex = PageItems.IndexOf(Changedata_PItem);
            }
            else
            {
                if (PageItems.Count > 17)
                {
                    PageItems.RemoveAt(17);
                }
                PageItems.Add(Changedata_PItem);
                DesiW.tbc_main.SelectedIndex = PageItems.Count - 1;
            }
        }


        #endregion

        #region 属性变量
        /// <summary>
        /// Loaded can fire again each time the page re-enters the visual tree. FirstLoad stops
        /// LoadGroupData from reading the file a second time.
        /// </summary>
        bool FirstLoad = false;
        bool IsLoading = false;
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            LoadGroupData();
            FirstLoad = true;
            IsLoading = true;
        }
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            IsLoading = false;
        }
        public void LoadGroupData()
        {
            if (FirstLoad)
            {
                return;
            }
            // The data-change tab is opened before anything else is loaded.
            PageItems.Add(Changedata_PItem);
            if (!File.Exists(GroupTool.defaultPath))
            {
                // With no saved file, the built-in item becomes group 1. When a file exists, that
                // item is removed and the file's groups replace it.
                InitGroupItem(DCGItem);
            }
            else
            {
                Control_Items.Remove(DCGItem);
            }
            LoadingWindow_Dot loadingD = new LoadingWindow_Dot();
            loadingD.showLoadTip_loading();

            ReadGroupData(GroupTool.defaultPath);
            // After the file is read, the device data is requested so the groups match the
            // hardware.
            groupTable.requestSynData();
            groupTable.requestGroupData();

            loadingD.closeLoadTip();
        }

        private void GroupItem_Info_ChangeClick(object sender, RoutedEventArgs e)
        {
            GroupItem_Info gi_info = sender as GroupItem_Info;
            DC_ChangeControl.selectGroupID(gi_info.EQGTable.Id);
            if (PageItems.Contains(Changedata_PItem))
            {
                DesiW.tbc_main.SelectedIndex = PageItems.IndexOf(Changedata_PItem);
            }
            else
            {
                if (PageItems.Count > 17)
                {
                    PageItems.RemoveAt(17);
                }
                PageItems.Add(Changedata_PItem);
                DesiW.tbc_main.SelectedIndex = PageItems.Count - 1;
            }
        }

        #endregion

        #region 组合方法

        private void RefrashGroupId()
        {
            // IDs follow the order in EQGTables, starting at 1. Deleting the second of three
            // groups turns IDs 1,3 into 1,2.
            if (EQGTables == null)
            {
                return;
            }
            for (int i = 0; i < EQGTables.Count; i++)
            {
                EQGTables[i].Id = i + 1;
            }

        }
        //要求同组数据中同一音箱只能有一个"Mute"选项
        //要求同组数据中同一音箱只能有一个"Phase"选项
        public bool CheckGroupCHInfo(EQGroup_Table gTable, EQGroup_Info gInfo, int type)
        {
            foreach (EQGroup_Table group in EQGTables)
            {
                if (!group.Equals(gTable))
                {
                    if (group.groupData.Contains(gInfo))
                    {
                        switch (type)
                        {
                            case 0:
                                if (group.Mute)
                                {
                                    return false;
                                }
                                break;
                            case 1:
                                if (group.Phase)
                                {
                                   return false;
                                }
                                break;
                        }
                    }
                }
            }
            return true;
        }

        public List<EQGroup_Info> ClearGroupItem()
        {
            // Collects the channel infos that each group gives back when it is recovered, with no
            // duplicates, so the caller can send them to the devices once.
            List<EQGroup_Info> gInfos = new List<EQGroup_Info>();
            foreach (EQGroup_Table g in EQGTables)
            {
               List<EQGroup_Info> infos = g.RecoverAllCHData();
               foreach(EQGroup_Info info in infos)
                {
                    if(!gInfos.Contains(info))
                    {
                        gInfos.Add(info);
                    }
                }
            }
            EQGTables.Clear();
            int count = PageItems.Count;
            // The first two tabs are kept and every tab from index 2 on is closed. For example,
            // with a count of 5, RemoveAt(2) runs three times and leaves two tabs.
            for (int i = 2; i < count; i++)
            {
                PageItems.RemoveAt(2);
            }
            // Clearing also removes the add button, so it is put back at once.
            Control_Items.Clear();
            AddButton_addItem();
            return gInfos;
        }
        #endregion

        #region 文件数据操作
        private void OpenGroupData()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Designer Files (*.sg)|*.sg";
            if (openFileDialog.ShowDialog() == true)
            {

                LoadingWindow_Dot loadingD = new LoadingWindow_Dot();
                loadingD.showLoadTip_loading();
                // The old groups are recovered first. Their channel infos are merged with those
                // that the loaded groups sync, and the combined list is sent in one call.
                List<EQGroup_Info> oldInfos = ClearGroupItem();
                ReadGroupData(openFileDialog.FileName);
                foreach (EQGroup_Table table in EQGTables)
                {
                    List<EQGroup_Info> infos = table.SyncAllCHData();
                    foreach (EQGroup_Info info in infos)
                    {
                        if (!oldInfos.Contains(info))
                        {
                            oldInfos.Add(info);
                        }
                    }
                    
                }
                EQGroup_Table.SendEQCH_info(oldInfos);
                loadingD.closeLoadTip();
            }
        }
        private void SaveGroupDataU()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Files (*.sg)|*.sg";
            if (saveFileDialog.ShowDialog() == true)
            {
                SaveGroupData(saveFileDialog.FileName);
            }
        }

        public void SaveGroupData()
        {
            // Setting isRefresh to false ends the background refresh loop before the data is
            // written.
            isRefresh = false;
            // The file is written to the current directory, and the saved tables are then passed
            // on to GroupTool.
            string path = Environment.CurrentDirectory + "/GroupPageData.sg";
            List<SaveGroup_Table> sgt = SaveGroupData(path);

            GroupTool.LoadgTable(sgt);
        }


        public List<SaveGroup_Table> SaveGroupData(string path)
        {
            List<SaveGroup_Table> sgTs = new List<SaveGroup_Table>();
            foreach (EQGroup_Table group in EQGTables)
            {
                // Only tables with a SaveAction are saved. That action fills SaveGroup, so it must
                // run before SaveGroup is added.
                if (group.SaveAction != null)
                {
                    group.SaveAction();
                    sgTs.Add(group.SaveGroup);
                }
            }

            List<int> indexs = new List<int>();

            // Records the GroupID of each open tab that belongs to a group item, in tab order, so
            // reading the file can reopen the same tabs.
            foreach (Designer.PageItem item in PageItems)
            {
                DC_GroupItem gi = getGroupItem(item);
                if (gi != null)
                {
                    indexs.Add(gi.GroupID);
                }
            }
            XElement xAll = new XElement("Root");
            // Both lists are stored as XAML text inside Data and Page elements under one Root.
            XElement xData = new XElement("Data", XamlServices.Save(sgTs));
            XElement xPage = new XElement("Page", XamlServices.Save(indexs));
            xAll.Add(xData);
            xAll.Add(xPage);
            xAll.Save(path, SaveOptions.OmitDuplicateNamespaces);

            return sgTs;
        }

        public void ReadGroupData(string path)
        {
            try
            {
                XElement xe = XElement.Load(path);
                if (xe != null)
                {
                    // Turns the XAML text in the Data element back into an object. Anything other
                    // than a List<SaveGroup_Table> is skipped.
                    object obj = Clipboard.getObject_XmlString(xe.Element("Data").Value);
                    if (obj != null)
                    {
                        if (obj is List<SaveGroup_Table>)
                        {
                            List<SaveGroup_Table> sgT = obj as List<SaveGroup_Table>;
                            foreach (SaveGroup_Table st in sgT)
                            {
                                foreach (SaveGroup_Info sI in st.GroupData)
                                {
                                    // The saved channel entries go into the shared group table
                                    // before the UI item is created for them.
                                    groupTable.addGroupItem(sI);
                                }

                                DC_GroupItem gi = new DC_GroupItem();
                                // Each group gets its ID from the list count in the same way as a
                                // new group added by hand.
                                InitGroupItem(gi);
                                gi.Margin = new Thickness(2);
                                Control_Items.Add(gi);


                                gi.EQG_Table.Name = st.Header;
                                gi.EQG_Table.setEQData(st.xamlEqdata);
                                groupTable.addToEQItem(gi.EQG_Table, st.GroupData);
                            }
                            // Runs once, after all the groups have been added.
                            groupTable.InitDeiveDatas_4_GroupData();
                        }
                    }

                    {
                        obj = Clipboard.getObject_XmlString(xe.Element("Page").Value);
                        if (obj != null)
                        {
                            if (obj is List<int>)
                            {
                                List<int> indexs = obj as List<int>;
                                foreach (int index in indexs)
                                {
                                    // The saved IDs are looked up as positions in the control
                                    // list, which matches when each ID was taken from the list
                                    // count before that item was appended.
                                    DC_GroupItem gi = getGroupItem(index);
                                    if (gi != null)
                                    {
                                        PageItems.Add(gi.PItem);
                                    }
                                }
                            }
                        }
                        if (LB_Control.Items.Count > 0)
                        {
                            LB_Control.SelectedIndex = 0;
                        }
                        AddButton_addItem();
                    }
                }
            }
            catch
            {

            }

        }



        public DC_GroupItem getGroupItem(Designer.PageItem pi)
        {
            // Checks the items in list order and skips those that are not group items. It returns
            // null when no group owns the given tab.
            for (int i = 0; i < Control_Items.Count; i++)
            {
                if (Control_Items[i] is DC_GroupItem)
                {
                    DC_GroupItem item = (DC_GroupItem)Control_Items[i];
                    if (item.PItem.Equals(pi))
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        public DC_GroupItem getGroupItem(int index)
        {
            if (index > -1 && index < Control_Items.Count)
            {
                return (DC_GroupItem)Control_Items[index];
            }
            return null;
        }


        #endregion

        #region 菜单事件
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            switch ((string)item.Tag)
            {
                case "Open":
                    OpenGroupData();
                    break;
                case "Save":
                    SaveGroupDataU();
                    break;
                case "Clear":
                    // The channel infos returned by clearing are sent to the devices at once.
                    EQGroup_Table.SendEQCH_info(ClearGroupItem());
                    break;
                default:
                    break;
            }
        }
        #endregion

        private void SetButton_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, the change tab still opens, but the control's selected group
            // is left as it was.
            if(LB_Control.SelectedIndex > -1)
            {
                DC_GroupItem gi = LB_Control.SelectedItem as DC_GroupItem;
                if (gi != null)
                {
                    DC_ChangeControl.selectGroupID(gi.EQG_Table.Id);
                }
            }

            if (PageItems.Contains(Changedata_PItem))
            {
                DesiW.tbc_main.SelectedIndex = PageItems.IndexOf(Changedata_PItem);
            }
            else
            {
                if (PageItems.Count > 17)
                {
                    PageItems.RemoveAt(17);
                }
                PageItems.Add(Changedata_PItem);
                DesiW.tbc_main.SelectedIndex = PageItems.Count - 1;
            }
        }

        //组列表的选择事件
        private void LB_Control_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The channel list is cleared first, so it stays empty when the selection is gone or
            // is the add button.
            LB_CHInfo.ItemsSource = null;
            if (LB_Control.SelectedIndex > -1)
            {
                DC_GroupItem DCGroup = LB_Control.SelectedItem as DC_GroupItem;
                if (DCGroup == null)
                {
                    return;
                }
                LB_CHInfo.ItemsSource = DCGroup.EQG_Table.groupData;
            }
        }
        private void DCGItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Preview events tunnel down, so a click anywhere on a group item, including its child
            // controls, selects that item in the list.
            DC_GroupItem DCGroup = sender as DC_GroupItem;
            if(LB_Control.Items.Contains(DCGroup))
            {
                LB_Control.SelectedItem = DCGroup;
            }
        }
        //开始音像数据回显检查
        bool isRefresh = false;
        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            // Unchecking the box and clicking again sets isRefresh to false, which ends a running
            // loop.
            isRefresh = cb_refresh.IsChecked.Value;
            if(!isRefresh)
            {
                return;
            }
            if (groupTable != null)
            {
                new Thread(() => {
                    int index = 0;
                    while (isRefresh)
                    {
                        groupTable.requestHeartInfo2();
                        // index cycles 0 to 5, so the group states are refreshed on the first pass
                        // and then on every sixth pass after it (passes 1, 7, 13...), while the
                        // heart request runs on every pass.
                        if (index > 5)
                        {
                            index = 0;
                        }
                        if (index == 0)
                        {
                            // The snapshot is copied on the UI thread through the Dispatcher, so
                            // the loop never walks the collection while the page changes it.
                            foreach (EQGroup_Table table in Dispatcher.Invoke(() => new List<EQGroup_Table>(EQGTables)))
                            {
                                table.refreshState();
                            }
                        }
                        index++;
                    }
                }).Start();
            }
        }
    }
}
