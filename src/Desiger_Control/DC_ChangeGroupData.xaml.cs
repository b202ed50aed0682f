/*
 * Lets the user pick one EQ group, choose by checkbox which devices belong to it, and then write
 * the difference back to that group. InitData must run before the control loads: it stores the
 * device table and group list that every other method reads, and it clears old checks. GroupID is
 * a one-based index into the group list and is bound both ways to the radio buttons. Checking a
 * button marks the devices already in that group and flags devices that another group holds. The
 * Change button compares the checks with the group's members, asks for confirmation, and then
 * applies removals followed by additions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// DC_ChangeGroupData.xaml 的交互逻辑
    /// </summary>
    public partial class DC_ChangeGroupData : UserControl
    {
        public Group_Table GTable;
        private ObservableCollection<EQGroup_Table> EQGTables;

        /// <summary>
        /// Defaults to 1, the first entry of EQGTables, since every lookup uses GroupID - 1.
        /// </summary>
        public static readonly DependencyProperty GroupIDProperty =
            DependencyProperty.Register("GroupID", typeof(int), typeof(DC_ChangeGroupData), new UIPropertyMetadata(1));

        public DC_ChangeGroupData()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (GTable != null)
            {
                // Clearing ItemsSource first makes the grid and list rebuild even when the same
                // collections are assigned again.
                DataGrid_GroupDevice.ItemsSource = null;
                DataGrid_GroupDevice.ItemsSource = GTable.deiveDatas;

                LB_group.ItemsSource = null;
                LB_group.ItemsSource = EQGTables;
            }
            // Shown on every load, even when GTable is null; Unloaded hides it again.
            DataGrid_GroupDevice.Visibility = Visibility.Visible;
        }

        public void InitData(Group_Table gTable, ObservableCollection<EQGroup_Table> eqgts)
        {
            GTable = gTable;
            GTable.ClearCheck();
            EQGTables = eqgts;
        }

        public int GroupID
        {
            get { return (int)GetValue(GroupIDProperty); }
            set { SetValue(GroupIDProperty, value); }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button bu = sender as Button;
            // Dispatches on the button's Tag text; a tag that matches none of the four cases does
            // nothing.
            switch (bu.Tag.ToString())
            {
                case "Recovery":
                        selectGroupItem();
                    break;
                case "Select_All":
                        GTable.CheckAll();
                    break;
                case "Select_Invert":
                    GTable.InvertCheck();
                    break;
                case "Change":
                    ChangeGroup();
                    break;
            }
        }
        /// <summary>
        /// 切换分组时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            selectGroupItem();
            setGroupItem_NotGrouped();
        }
        /// <summary>
        /// 选中了分组后 就将选中分组中的设备 设置为IsCheck
        /// </summary>
        private void selectGroupItem()
        {
            // A GroupID larger than the list count leaves the checks untouched; for example, with
            // three groups, GroupID 4 returns here.
            if (GroupID > EQGTables.Count)
                return;
            // Clearing first makes the checks mirror the group exactly: a device ends up checked
            // only if its EQItem equals one of the group's entries.
            GTable.ClearCheck();

            foreach (Group_Info gi in GTable.groupData)
            {
                IEnumerable<EQGroup_Info> iegi = EQGTables[GroupID - 1].groupData.Where((item) => item.Equals(gi.EQItem));
                if (iegi.Count() > 0)
                {
                    gi.IsCheck = true;
                }
            }
        }

        private void setGroupItem_NotGrouped()
        {
            foreach (Group_Info gi in GTable.groupData)
            {
                // Each device starts as not grouped and is flagged otherwise as soon as any group
                // other than the selected one holds its EQItem; membership in the selected group
                // never clears the flag.
                gi.IsNotGrouped = true;
                foreach (EQGroup_Table egt in EQGTables)
                {
                    if (egt != EQGTables[GroupID - 1])
                    {
                        IEnumerable<EQGroup_Info> iegi = egt.groupData.Where((item) => item.Equals(gi.EQItem));
                        if (iegi.Count() > 0)
                        {
                            gi.IsNotGrouped = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 选中设备分组
        /// </summary>
        /// <param name="id"></param>
        public void selectGroupID(int id)
        {
            GroupID = id;
        }

        private void RadioButton_Loaded(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Tag must hold a boxed int, the group number this button stands for. It becomes the
            // converter parameter that links IsChecked to GroupID both ways.
            int tag = (int)rb.Tag;
            Binding binding_GroupByObjectByShow = new Binding("GroupID");
            binding_GroupByObjectByShow.Source = this;
            binding_GroupByObjectByShow.Mode = BindingMode.TwoWay;
            binding_GroupByObjectByShow.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding_GroupByObjectByShow.Converter = new fromat_radio();
            binding_GroupByObjectByShow.ConverterParameter = tag;
            rb.SetBinding(RadioButton.IsCheckedProperty, binding_GroupByObjectByShow);

            if (rb.DataContext is EQGroup_Table)
            {
                EQGroup_Table egt = (EQGroup_Table)rb.DataContext;
                if (egt != null)
                {
                    // For a group with Id 2 and Name Stage, the button reads G2 Stage.
                    rb.Content = "G" + egt.Id + " " + egt.Name;
                }
            }
        }

        /// <summary>
        /// 修改设备分组
        /// </summary>
        private void ChangeGroup()
        {
            if (GroupID > EQGTables.Count)
                return;
            // The control stays disabled while the difference is built and the confirmation dialog
            // is open, and it is re-enabled after either outcome.
            this.IsEnabled = false;
            List<EQGroup_Info> needAdd = new List<EQGroup_Info>();
            List<EQGroup_Info> needRemove = new List<EQGroup_Info>();

            // Checked devices missing from the group are queued for adding. Unchecked devices
            // present in it are queued for removal, using the group's own matching instance. With
            // a group holding A and B and checks on A and C, C is added and B removed.
            foreach (Group_Info gi in GTable.groupData)
            {
                IEnumerable<EQGroup_Info> iegi = EQGTables[GroupID - 1].groupData.Where((item) => item.Equals(gi.EQItem));
                if (gi.IsCheck)
                {
                    if (iegi.Count() <= 0)
                    {
                        needAdd.Add(gi.EQItem);
                    }
                }
                else
                {
                    if (iegi.Count() > 0)
                    {
                        needRemove.Add(iegi.First());
                    }
                }
            }

            if (needAdd.Count == 0 && needRemove.Count == 0)
            {
                //无需修改 提示
                MainWindow.TipMessage(1, (string)FindResource("No_Change"));
            }
            else
            {
                //提示是否保存数据
                if (MainWindow.Show_isokWindow((string)FindResource("save_tip")))
                {
                    // Removals run before additions, and nothing changes unless the user confirms.
                    foreach (EQGroup_Info egi in needRemove)
                    {
                        EQGTables[GroupID - 1].RemoveEQItem(egi);
                    }
                    foreach (EQGroup_Info egi in needAdd)
                    {
                        EQGTables[GroupID - 1].AddEQItem(egi);
                    }
                    Udp.UDP_tool.showTip(4, true);
                }
            }
            needAdd = null;
            needRemove = null;
            this.IsEnabled = true;
        }

        private void User_this_Unloaded(object sender, RoutedEventArgs e)
        {
            // Leaving the control unchecks every device, so the next InitData or group choice
            // starts from a blank selection.
            DataGrid_GroupDevice.Visibility = Visibility.Hidden;
            if (GTable == null)
                return;
            //卸载后 清除掉选中项
            foreach (Group_Info gi in GTable.groupData)
            {
                gi.IsCheck = false;
            }
        }

    }
}
