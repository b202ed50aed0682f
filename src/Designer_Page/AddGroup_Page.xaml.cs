/*
 * Lets the user pick entries from the shared group table and turn them into a new basic or EQ
 * group tab with a unique name. InitPageItems links the page to the designer window's group table
 * and tab list; until it runs, PageItems is null and both add paths return at once. Toolbar
 * buttons are dispatched by their Tag string. Each successful add wraps a new group page in a
 * Frame, links its save callbacks to a PageItem, appends it and switches the tab control to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.Variable;
using System.Collections.ObjectModel;
using 上位机控制程序1.Designer;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// AddGroup_Page.xaml 的交互逻辑
    /// </summary>
    public partial class AddGroup_Page : System.Windows.Controls.Page
    {        
        /// <summary>
        /// InitPageItems replaces this with the window's AllGroupTable; Page_Loaded binds the grid
        /// to whichever table is held at that moment, so InitPageItems should run before the page
        /// loads.
        /// </summary>
        public Group_Table groupTable = new Group_Table();

        public ObservableCollection<PageItem> PageItems;

        private DesignerWindow DesiW;
        public AddGroup_Page()
        {
            InitializeComponent();
            DataContext = this;
        }

        public void InitPageItems(DesignerWindow desiW)
        {
            DesiW = desiW;

            groupTable = desiW.AllGroupTable;

            PageItems = desiW.PageItems;

        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            DataGtid_Group.ItemsSource = null;
            DataGtid_Group.ItemsSource = groupTable.groupData;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;

            // Every button using this handler needs a Tag; unrecognised tags fall through to
            // default and do nothing.
            switch (bt.Tag.ToString())
            {
                case "addGroup":

                    AddToBasicG();

                    break;

                case "addEQGroup":

                    AddToEQG();

                    break;

                case "checkAll":

                    groupTable.CheckAll();

                    break;

                case "invertCheck":

                    groupTable.InvertCheck();

                    break;

                case "checkSelect":

                    CkeckSelectAll();

                    break;

                default:

                    break;
            }

        }

        public void AddToBasicG()
        {

            if (PageItems == null) return;

            string Name = tb_gname.Text;

            if (CheckName(Name))
            {
                BasicGroup_Page basicGroup_Page = new BasicGroup_Page();

                // When addToBasicItem returns false, no tab is created and the No_Selected_tip
                // resource text is shown instead.
                if (groupTable.addToBasicItem(basicGroup_Page.bg_Table))
                {
                    Frame frame = new Frame();
                    frame.Content = basicGroup_Page;

                    PageItem PI = new PageItem(Name, frame);

                    // These two assignments link saving both ways: the table writes into the
                    // PageItem's SaveGroup, and the PageItem calls the table's SaveAction.
                    basicGroup_Page.bg_Table.SaveGroup = PI.SaveGroup;

                    PI.SaveAction = basicGroup_Page.bg_Table.SaveAction;

                    PageItems.Add(PI);

                    tb_gname.Text = "";

                   // Count - 1 is the index of the item just appended to PageItems, so the new
                   // group's tab becomes the selected one.
                   DesiW.tbc_main.SelectedIndex = PageItems.Count - 1;
                }
                else
                {
                    MainWindow.TipMessage(1, this.FindResource("No_Selected_tip").ToString());
                }
                
            }
            else
            {

                MainWindow.TipMessage(1, this.FindResource("Group_Name_tip").ToString());
            }
       
        }

        public void AddToEQG()
        {
            if (PageItems == null) return;

            string Name = tb_gname.Text;

            if (CheckName(Name))
            {
                EQGroup_Page eqGroup_Page = new EQGroup_Page();

                // Same sequence as AddToBasicG, but with an EQ group page and its EQG_Table.
                if (groupTable.addToEQItem(eqGroup_Page.EQG_Table))
                {
                    Frame frame = new Frame();
                    frame.Content = eqGroup_Page;

                    PageItem PI = new PageItem(Name, frame);

                    eqGroup_Page.EQG_Table.SaveGroup = PI.SaveGroup;

                    PI.SaveAction = eqGroup_Page.EQG_Table.SaveAction;

                    PageItems.Add(PI);

                    tb_gname.Text = "";

                    DesiW.tbc_main.SelectedIndex = PageItems.Count - 1;
                }
                else
                {
                    MainWindow.TipMessage(1, this.FindResource("No_Selected_tip").ToString());
                }
                
            }
            else
            {

                MainWindow.TipMessage(1, this.FindResource("Group_Name_tip").ToString());
            }
        }

        /// <summary>
        /// A name is rejected when it is empty or exactly equals an existing tab Header; a rejected
        /// name makes the add paths show Group_Name_tip.
        /// </summary>
        public bool CheckName(string name)
        {
            if (PageItems == null) return false;

            if (name == "") return false;

            var sameName = from item in PageItems

                           where item.Header.Equals(name)

                           select item;

            if (sameName.Count() > 0) return false;


            return true;
        }

        public void CkeckSelectAll()
        {
            if (DataGtid_Group.SelectedIndex > -1)
            {
                // The selected rows are copied to a fixed array before the loop instead of walking
                // SelectedItems directly; every selected row must be a Group_Info.
                Group_Info[] items = new Group_Info[DataGtid_Group.SelectedItems.Count];

                DataGtid_Group.SelectedItems.CopyTo(items, 0);

                foreach (Group_Info item in items)
                {
                    // Each selected row's check state is flipped, so a mix of checked and
                    // unchecked rows ends up inverted, not all checked.
                    item.IsCheck = ! item.IsCheck;
                }
            }

        }

        private void DataGtid_Group_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bt_select.IsEnabled = DataGtid_Group.SelectedIndex > -1;
        }

        private void DataGtid_Group_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // TabIndex is the row's 1-based position in the grid's items.
            e.Row.TabIndex = DataGtid_Group.Items.IndexOf(e.Row.Item) + 1;
        }

    }
}
