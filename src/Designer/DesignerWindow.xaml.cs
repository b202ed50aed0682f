/*
 * Hosts a tabbed window whose tabs are the PageItem objects in PageItems, bound to tbc_main. The
 * constructor builds AllGroupTable from the main device data and publishes it through the static
 * GroupTables. It then opens the fixed group page and restores the group pages saved in
 * AddGroupData.sg through parseSaveGroup_Table. The add-group and designer pages are created on
 * first request and reused afterwards, and ShowPageItem caps the number of tabs. SaveData runs
 * from the save button and again when the window closes; it writes each open group page, the group
 * page data and the designer layout.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xaml;
using System.Xml.Linq;
using 上位机控制程序1.Designer_Page;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer
{
    /// <summary>
    /// 分组（系统设计）窗口：以页的形式显示组页（Group_Page / Group_Page_Easy）、
    /// 组设置页、新建组页（AddGroup_Page）、各组的详细页和设计画布（Workspace_Page）
    /// </summary>
    public partial class DesignerWindow : Window
    {
        /// <summary>
        /// 当前分组窗口的设备组数据（供组页中的页查找设备）
        /// </summary>
        public static Group_Table GroupTables;

        /// <summary>
        /// 全部设备的组数据
        /// </summary>
        public Group_Table AllGroupTable = new Group_Table();

        /// <summary>
        /// tbc_main 中显示的页
        /// </summary>
        public ObservableCollection<PageItem> PageItems = new ObservableCollection<PageItem>();

        /// <summary>
        /// ShowPageItem enforces this limit on open tabs; pages restored in the constructor are
        /// added directly and are not checked against it.
        /// </summary>
        private const int MaxPageCount = 18;

        private Group_Page group_Page;
        private Group_Page_Easy group_Page_Easy;
        /// <summary>
        /// The group page's Loaded handler sets this, and SaveData saves group page data only once
        /// it is true.
        /// </summary>
        private bool isGroupPageLoaded = false;
        private PageItem group_PItem;

        private AddGroup_Page addGroup_Page;
        private PageItem addGroup_PItem;
        /// <summary>
        /// Computed once, from the current directory at the time the class is first used; SaveData
        /// writes this file and the constructor reads it back.
        /// </summary>
        private static readonly string addGroupPath = Environment.CurrentDirectory + "/AddGroupData.sg";//新建组页建立的组

        private Workspace_Page workspace_Page;
        private PageItem workspace_PItem;

        public DesignerWindow()
        {
            InitializeComponent();

            // Bound before any page is added, so every later change to PageItems appears as a tab.
            tbc_main.ItemsSource = PageItems;

            AllGroupTable.initGroup_Table(MainWindow.main_Table.Main_DeivesData);
            // Set before InitGroupPage so the group page and the pages restored below see this
            // window's table; Window_Closed clears it again.
            GroupTables = AllGroupTable;

            InitGroupPage();
            if (File.Exists(addGroupPath))
            {
                // The file holds XAML text as the value of a Data element, written by SaveData. If
                // the object read back is not a List<SaveGroup_Table>, the as-cast yields null and
                // parseSaveGroup_Table does nothing. Restored pages are added straight to
                // PageItems, after the group page.
                parseSaveGroup_Table(Clipboard.getObject_XmlString(XElement.Load(addGroupPath).Value) as List<SaveGroup_Table>, PageItems.Add);
            }
        }

        #region 页
        /// <summary>
        /// 第一页：组页（简易分组的用户用 Group_Page_Easy）
        /// </summary>
        private void InitGroupPage()
        {
            System.Windows.Controls.Page page;
            if (Uesr.IsEasyGroup())
            {
                group_Page_Easy = new Group_Page_Easy();
                group_Page_Easy.InitGroup_Page(this, AllGroupTable);
                page = group_Page_Easy;
            }
            else
            {
                group_Page = new Group_Page();
                group_Page.InitGroup_Page(this, AllGroupTable);
                page = group_Page;
            }
            page.Loaded += (s, e) => isGroupPageLoaded = true;

            group_PItem = new PageItem("Groups", NewFrame(page));
            // The group page is added first, at index 0, and ClosePage_Click never removes it.
            group_PItem.IsRemoved = false;
            PageItems.Add(group_PItem);
            tbc_main.SelectedIndex = 0;
        }

        /// <summary>
        /// 新建组页
        /// </summary>
        public void ShowAddGroupPage()
        {
            // Created once; later calls reuse the same page and tab, so its state survives the tab
            // being closed and reopened.
            if (addGroup_Page == null)
            {
                addGroup_Page = new AddGroup_Page();
                addGroup_Page.InitPageItems(this);
                addGroup_PItem = new PageItem("Add group", NewFrame(addGroup_Page));
            }
            ShowPageItem(addGroup_PItem);
        }

        /// <summary>
        /// 设计画布页（第一次打开时读取上次保存的布局）
        /// </summary>
        public void ShowWorkspacePage()
        {
            if (workspace_Page == null)
            {
                workspace_Page = new Workspace_Page();
                workspace_Page.InitPageItems(this, AllGroupTable);
                workspace_PItem = new PageItem("Designer", NewFrame(workspace_Page));

                string path = Environment.CurrentDirectory + "/DesignerCanvas.swx";
                if (File.Exists(path))
                {
                    // The saved layout is read only when the page is first created; reopening the
                    // tab keeps the layout already in memory.
                    workspace_Page.ReadLayoutData(path);
                }
            }
            ShowPageItem(workspace_PItem);
        }

        /// <summary>
        /// 显示页（没有时加入）
        /// </summary>
        public void ShowPageItem(PageItem pi)
        {
            if (pi == null) return;
            if (!PageItems.Contains(pi))
            {
                // With 18 tabs open, adding a 19th removes the tab at index 17 (the last) and
                // appends the new one there, so the count stays 18. The group page at index 0 is
                // never the one removed.
                if (PageItems.Count >= MaxPageCount)
                {
                    PageItems.RemoveAt(MaxPageCount - 1);
                }
                PageItems.Add(pi);
            }
            // Also selects a tab that was already open.
            tbc_main.SelectedIndex = PageItems.IndexOf(pi);
        }

        private static Frame NewFrame(object page)
        {
            Frame frame = new Frame();
            // Hides the back/forward navigation bar, since each tab holds a single page.
            frame.NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden;
            frame.Content = page;
            return frame;
        }

        private void ClosePage_Click(object sender, RoutedEventArgs e)
        {
            // The close button's Tag carries its PageItem; a click on a tab whose IsRemoved is
            // false, such as the group page, is ignored.
            PageItem pi = (sender as FrameworkElement)?.Tag as PageItem;
            if (pi != null && pi.IsRemoved)
            {
                int index = PageItems.IndexOf(pi);
                PageItems.Remove(pi);
                // Runs only when the removal left nothing selected. With tabs A, B, C, closing C
                // at index 2 gives Min(2, 2) - 1 = 1 and selects B; closing index 0 gives Max(0,
                // -1) = 0.
                if (tbc_main.SelectedIndex < 0 && PageItems.Count > 0)
                {
                    tbc_main.SelectedIndex = Math.Max(0, Math.Min(index, PageItems.Count) - 1);
                }
            }
            e.Handled = true;
        }

        private void Menu_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            // Dispatches on the button's Tag text; any tag other than the five listed does
            // nothing.
            switch (bt.Tag.ToString())
            {
                case "group":
                    ShowPageItem(group_PItem);
                    break;
                case "addGroup":
                    ShowAddGroupPage();
                    break;
                case "workspace":
                    ShowWorkspacePage();
                    break;
                case "save":
                    SaveData();
                    break;
                case "close":
                    Close();
                    break;
            }
        }
        #endregion

        #region 读取的组
        /// <summary>
        /// 由保存的组数据生成组的页（基本组 Type 0、EQ组 Type 1），每生成一页交给 parseReadData_Group
        /// </summary>
        public void parseSaveGroup_Table(List<SaveGroup_Table> group_TablesDictionary, Action<PageItem> parseReadData_Group)
        {
            if (group_TablesDictionary == null) return;

            foreach (SaveGroup_Table st in group_TablesDictionary)
            {
                if (st == null) continue;
                // Every group in a saved table is registered in AllGroupTable before its page is
                // built, even when its Type has no matching page.
                foreach (SaveGroup_Info sgi in st.GroupData)
                {
                    AllGroupTable.addGroupItem(sgi);
                }

                PageItem pi = null;
                switch (st.Type)
                {
                    case 0:
                        {
                            BasicGroup_Page bPage = new BasicGroup_Page();
                            AllGroupTable.addToBasicItem(bPage.bg_Table, st.GroupData);
                            // Type 0 prefers xamlVoldata and falls back to bs_Basic when it is
                            // null.
                            if (st.xamlVoldata != null)
                                bPage.bg_Table.setBasicData(st.xamlVoldata);
                            else
                                bPage.bg_Table.setBasicData(st.bs_Basic);

                            pi = new PageItem(st.Header, NewFrame(bPage));
                            // pi and the page's table are given the same SaveGroup_Table object,
                            // which SaveData collects from pi after calling SaveAction.
                            pi.SaveGroup = st;
                            bPage.bg_Table.SaveGroup = st;
                            pi.SaveAction = bPage.bg_Table.SaveAction;
                        }
                        break;
                    case 1:
                        {
                            EQGroup_Page eqPage = new EQGroup_Page();
                            AllGroupTable.addToEQItem(eqPage.EQG_Table, st.GroupData);
                            eqPage.EQG_Table.setEQData(st.xamlEqdata);

                            pi = new PageItem(st.Header, NewFrame(eqPage));
                            pi.SaveGroup = st;
                            eqPage.EQG_Table.SaveGroup = st;
                            pi.SaveAction = eqPage.EQG_Table.SaveAction;
                        }
                        break;
                }

                // Any Type other than 0 or 1 yields no page, so nothing is passed to the callback.
                if (pi != null && parseReadData_Group != null)
                {
                    parseReadData_Group(pi);
                }
            }
            // Runs once, after all tables are parsed, not once per page.
            AllGroupTable.InitDeiveDatas_4_GroupData();
        }
        #endregion

        #region 保存
        /// <summary>
        /// 保存组数据（GroupPageData.sg）、新建组页建立的组（AddGroupData.sg）和设计布局（DesignerCanvas.swx）
        /// </summary>
        public void SaveData()
        {
            List<SaveGroup_Table> addGroups = new List<SaveGroup_Table>();
            foreach (PageItem pi in PageItems)
            {
                //画布上的组由 Workspace_Page 保存
                if (pi.SaveAction != null && (workspace_Page == null || !workspace_Page.GroupPageItems.Contains(pi)))
                {
                    // Only tabs that are still open are written, and the file is rewritten whole,
                    // so a group page closed before saving drops out of AddGroupData.sg.
                    pi.SaveAction();
                    addGroups.Add(pi.SaveGroup);
                }
            }
            // XamlServices turns the list into XAML text stored as the Data element's value, the
            // form the constructor reads back through XElement.Value.
            new XElement("Data", XamlServices.Save(addGroups)).Save(addGroupPath);
            if (isGroupPageLoaded)
            {
                if (group_Page != null) group_Page.SaveGroupData();
                if (group_Page_Easy != null)
                {
                    group_Page_Easy.SaveGroupData();
                    GroupTool.ReadGroupData();//已分组的通道
                }
            }
            if (workspace_Page != null)
            {
                workspace_Page.SaveLayoutData();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (PageItems.Count > 0 && tbc_main.SelectedIndex < 0)
            {
                tbc_main.SelectedIndex = 0;
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // A failed save is only logged to the console, so it never stops the window from
            // closing.
            try
            {
                SaveData();
            }
            catch (Exception ex)
            {
                Console.WriteLine("DesignerWindow save: " + ex.Message);
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Cleared only while it still refers to this window's table, so a table set by another
            // window stays in place.
            if (GroupTables == AllGroupTable)
            {
                GroupTables = null;
            }
        }
        #endregion
    }
}
