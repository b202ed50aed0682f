/*
 * Keeps the bookkeeping for a designer canvas. It listens to routed events raised by DesigCan and
 * mirrors each added or deleted device, group, rack item and fixture into its own typed lists, and
 * the save, open, naming and group-display logic all works from those lists. Devices reach the
 * toolbox from a Group_Table and are matched by MAC address, so a device sits either in the
 * toolbox or on the canvas. Saving writes the canvas XML plus a Data element that holds device and
 * group data serialized as XAML text. Reading rebuilds the canvas first, then matches saved device
 * data, rack fills and group pages against the items the lists hold at that point. InitPageItems
 * must run before any group page is opened or a saved group is loaded, because those paths use
 * PageItems and DesiW.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using 上位机控制程序1.Designer;
using 上位机控制程序1.Variable;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Xaml;
using System.Windows.Markup;
using System.Windows.Input;
using System.Windows.Media;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// Workspace_Page.xaml 的交互逻辑
    /// </summary>
    public partial class Workspace_Page : System.Windows.Controls.Page
    {
        //删除类别
        private const int Device = 0, BasicGroup = 1, EQGroup = 2;

        /// <summary>
        /// Window that owns this page. It is set by InitPageItems and used to switch its tbc_main
        /// tab and to parse saved group tables; while it is null, saved groups are skipped on load.
        /// </summary>
        private DesignerWindow DesiW = null;

        //页对象队列
        public ObservableCollection<PageItem> PageItems = null;

        //全局配置表
        private Group_Table groupTable;
        //组操作
        public ObservableCollection<PageItem> GroupPageItems = new ObservableCollection<PageItem>();
        //当前界面的的所有组件
        public List<IsDisplayable> DevIsD_ls = new List<IsDisplayable>();
        /// <summary>
        /// Holds the same DeviceItems as DevIsD_ls under their DeviceItem_Group type. The add and
        /// delete handlers update both lists together, and this one is used to push the displayed
        /// group's data to every device and to flip isDisplayBack.
        /// </summary>
        public List<DeviceItem_Group> DevItemG_ls = new List<DeviceItem_Group>();

        /// <summary>
        /// Basic and EQ group items on the canvas share this one list. DisplayGroup_Changed keeps
        /// at most one of them with isDisplayGroup set.
        /// </summary>
        public List<IsDisplayable> GroupIsD_ls = new List<IsDisplayable>();

        /// <summary>
        /// Tables of the basic group items in GroupIsD_ls. Its count also sets the number in a new
        /// group's default name.
        /// </summary>
        public List<BasicGroup_Table> BGTable_ls = new List<BasicGroup_Table>();

        /// <summary>
        /// Tables of the EQ group items in GroupIsD_ls, kept in step with that list in the same way
        /// as BGTable_ls.
        /// </summary>
        public List<EQGroup_Table> EQGTable_ls = new List<EQGroup_Table>();

		/// <summary>
		/// Rack, speaker and processor fixtures on the canvas. CheckOtherNames scans these three
		/// lists to make each default name unique.
		/// </summary>
		public List<Racks> Racks_ls = new List<Racks>();

		public List<SpeakerBox> SpeakerBox_ls = new List<SpeakerBox>();

		public List<ProcessorItem> Processor_ls = new List<ProcessorItem>();

        /// <summary>
        /// Rack items collected as the canvas raises AddRackItem. rackItemsMatching uses them and
        /// then empties the list.
        /// </summary>
        public List<Rack_Item> rackItems = new List<Rack_Item>();
		public Workspace_Page()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this page's public members.
            this.DataContext = this;
            //设置基类
            U_BasicGroup.PItem = null;
            U_EQGroupItem.PItem = null;

            //外部调用
            DesigCan.DeleteDevice += new RoutedEventHandler(DesigCan_DeleteDeviced);
            DesigCan.AddDevice += new RoutedEventHandler(DesigCan_AddDeviced);

            DesigCan.SaveData += new RoutedEventHandler(DesigCan_SaveDataed);
            DesigCan.OpenData += new RoutedEventHandler(DesigCan_OpenDataed);

            DesigCan.AddRackItem += new RoutedEventHandler(DesigCan_AddRackItemed);

            DesigCan.AddOthers += new RoutedEventHandler(DesigCan_AddOthersed);
			DesigCan.DeleteOthers += new RoutedEventHandler(DesigCan_DeleteOthersed);
        }

        /// <summary>
        /// 初始化相关参数
        /// </summary>
        /// <param name="desiW"></param>
        /// <param name="GTable"></param>
        public void InitPageItems(DesignerWindow desiW, Group_Table GTable)
        {
            DesiW = desiW;

            // This is the same collection object the window holds, so group pages added or removed
            // here are seen by the window too.
            PageItems = desiW.PageItems;
            setGroupTable(GTable);
        }

        /// <summary>
        /// 设置 GroupTable
        /// </summary>
        /// <param name="GTable"></param>
        public void setGroupTable(Group_Table GTable)
        {
            groupTable = GTable;

            if (groupTable != null)
            {
                //增加工具栏中的设备
                DeviceItem devI;
                // One new toolbox DeviceItem is added per device entry. The toolbox is not cleared
                // first, so calling this again adds the entries a second time.
                foreach (DeviceGroup_Info dgi in groupTable.deiveDatas)
                {
                    devI = new DeviceItem(dgi);
                    toolbox_device.Items.Add(devI);
                }
            }
        }

        //ConvasLayout Size
        private void DesigCan_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Zooms only while Left Ctrl is held; otherwise the wheel is left to normal handling.
            if (Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                // Delta/120 is integer division, so one standard notch gives ±1 and a delta below
                // 120 gives 0. The step then grows with the zoom: at 40% a notch adds 5, at 100%
                // it adds 10 (giving 110), and at 400% it adds 50 (giving 450).
                double div = e.Delta / 120;
                if (sl_scale.Value < 50)
                    div = div * 5;
                else if (sl_scale.Value < 400)
                    div = div * 10;
                else
                    div = div * 50;

                sl_scale.Value = sl_scale.Value + div;
            }
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double value = slider.Value;
            // The slider value is a percentage, so 150 becomes a scale of 1.5 on both axes.
            double f = value / 100;
            // ValueChanged can be raised while InitializeComponent is still building the page,
            // before DesigCan exists.
            if (DesigCan != null)
            {
                ScaleTransform layoutTransform = new ScaleTransform();
                layoutTransform.ScaleX = layoutTransform.ScaleY = f;
                // A layout transform changes the canvas's measured size, so the surrounding scroll
                // area grows and shrinks with the zoom.
                DesigCan.LayoutTransform = layoutTransform;
            }
        }

        private void sl_scale_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            double value = sl_scale.Value;
            // A plain wheel over the slider moves it by one percent per standard notch.
            value = value + (e.Delta / 120);
            sl_scale.Value = value;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
 
            // Buttons are told apart by their Tag text: "1" toggles the background grid, "2"
            // resets the zoom to 100%, "CS" flips every device's back display, and "refresh"
            // rescans for devices.
            switch(btn.Tag.ToString())
            {
                case "1":
                    DesigCan.IsShowBgGrid = !DesigCan.IsShowBgGrid;
                    break;
                case "2":
                    sl_scale.Value = 100;
                    break;
                case "CS":
                    setCS();
                    break;
				case "refresh":
					RefreshDeives();
					break;
            }
        }

        /// <summary>
        /// 在p单节点模式下或I2S模式下转换
        /// </summary>
        public void setCS()
        {
            // Flips each device independently, so devices that were out of step stay out of step.
            DevItemG_ls.ForEach(ite =>
            {
                ite.isDisplayBack = !ite.isDisplayBack;
            });
        }

		/// <summary>
		/// 重新刷新设备
		/// </summary>
		public void RefreshDeives()
		{
			// The page stays disabled while the rescan runs and is enabled again only when the
			// loop finishes.
			this.IsEnabled = false;
			上位机控制程序1.Udp.UDP.refrash();
			// Waits 100 ms after the UDP refresh before rebuilding groupTable from
			// MainWindow.main_Table's device data.
			MainWindow.Sleep(100);
			groupTable.initGroup_Table(MainWindow.main_Table.Main_DeivesData);
			// A device is added to the toolbox only if no toolbox entry and no canvas device
			// already has its MAC, so a rescan never duplicates a device.
			foreach (DeviceGroup_Info dgi in groupTable.deiveDatas)
			{
				if (!isHasDevice_Toolbox(dgi))
				{
					if (!isHasDevice_Canvas(dgi))
					{
						toolbox_device.Items.Add(new DeviceItem(dgi));
					}
				}
			}
			this.IsEnabled = true;
		}

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 转接处理界面设备/组删除事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DesigCan_DeleteDeviced(object sender, RoutedEventArgs e)
        {
            // A deleted device goes back to the toolbox as a new DeviceItem built from the same
            // info, unless the toolbox already has that MAC.
            if (e.OriginalSource != null && e.OriginalSource is DeviceItem)
            {
                DeviceItem deviceItem = e.OriginalSource as DeviceItem;
                if (!isHasDevice_Toolbox(deviceItem.getDeviceGroup_Info()))
                {
                    toolbox_device.Items.Add(new DeviceItem(deviceItem.getDeviceGroup_Info()));
                }

                DevIsD_ls.Remove(deviceItem);
                DevItemG_ls.Remove(deviceItem);
            }
            else if (e.OriginalSource is GroupItem_Page)
            {
                GroupItem_Page gp = e.OriginalSource as GroupItem_Page;
                // groupType 0 is a basic group and 1 is an EQ group; each case casts the source to
                // the matching item type.
                switch (gp.groupType)
                {
                    case 0:
                        BasicGroupItem BG_Item = e.OriginalSource as BasicGroupItem;
                        BG_Item.isDisplayGroup = false;

                        BGTable_ls.Remove(BG_Item.bg_Table);

                        GroupIsD_ls.Remove(BG_Item);
                        break;
                    case 1:
                        EQGroupItem EQG_Item = e.OriginalSource as EQGroupItem;
                        EQG_Item.isDisplayGroup = false;

                        EQGTable_ls.Remove(EQG_Item.EQG_Table);

                        GroupIsD_ls.Remove(EQG_Item);
                        break;
                }

                // The group's page is dropped from both the window's page list and GroupPageItems,
                // so a later add builds or registers it afresh.
                PageItems.Remove(gp.pageItem);

                GroupPageItems.Remove(gp.pageItem);
            }
        }

        /// <summary>
        /// 判断工具栏中是否已有该设备
        /// </summary>
        /// <param name="dgInfo"></param>
        /// <returns></returns>
        public bool isHasDevice_Toolbox(DeviceGroup_Info dgInfo)
        {
            // Entries are compared by Device.MAC only. Non-DeviceItem entries and entries with no
            // group info are skipped, and a null argument returns false.
            if (dgInfo == null) return false;

            for (int i = 0; i < toolbox_device.Items.Count; i++)
            {
                if (toolbox_device.Items[i] is DeviceItem)
                {
                    DeviceGroup_Info dgi = (toolbox_device.Items[i] as DeviceItem).getDeviceGroup_Info();
                    if (dgi != null && dgi.Device.MAC.Equals(dgInfo.Device.MAC))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断界面上是否已有该设备
        /// </summary>
        /// <param name="dgInfo"></param>
        /// <returns></returns>
        public bool isHasDevice_Canvas(DeviceGroup_Info dgInfo)
        {
            if (dgInfo == null) return false;

            for (int i = 0; i < DevIsD_ls.Count; i++)
            {
                // Checks the devices on the canvas by MAC in the same way the toolbox check does.
                DeviceGroup_Info dgi = (DevIsD_ls[i] as DeviceItem).getDeviceGroup_Info();
                if (dgi != null && dgi.Device.MAC.Equals(dgInfo.Device.MAC))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 加入进来的动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DesigCan_AddDeviced(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource != null)
            {
                if (e.OriginalSource is DeviceItem)
                {
                    DeviceItem deviceItem = e.OriginalSource as DeviceItem;

                    // Any earlier entry with the same group Guid is removed first, so re-adding a
                    // device replaces its entry instead of listing it twice.
                    deleteSameItem(deviceItem.group_Guid, Device);

                    DevItemG_ls.Add(deviceItem);
                    DevIsD_ls.Add(deviceItem);

                    // The back-display binding is set only when the device is already hosted in a
                    // DesignerItem.
                    if (deviceItem.Parent is DesignerItem)
                    {
                        deviceItem.setBinding_isDisplayBack(deviceItem.Parent as DesignerItem);
                    }

                    // A new device takes the data of the first group that is showing and then
                    // stops looking; DisplayGroup_Changed keeps only one group showing.
                    foreach (IsDisplayable ide in GroupIsD_ls)
                    {
                        if (ide.isDisplayGroup)//寻找正在显示的 group
                        {
                            deviceItem.isDisplayGroup = true;
                            if (ide is BasicGroupItem)
                            {
                                deviceItem.Vol_Groups = (ide as BasicGroupItem).bg_Table.groupData;
                            }
                            else if (ide is EQGroupItem)
                            {
                                deviceItem.EQ_Groups = (ide as EQGroupItem).EQG_Table.groupData;
                            }
                            break;
                        }
                    }
                }
                else if (e.OriginalSource is GroupItem_Page)
                {
                    GroupItem_Page gp = e.OriginalSource as GroupItem_Page;
                    switch (gp.groupType)
                    {
                        case 0:
                            BasicGroupItem BG_Item = e.OriginalSource as BasicGroupItem;
                            BG_Item.DisplayGroup_Change += new RoutedEventHandler(DisplayGroup_Changed);
                            BG_Item.Detaills_Click += new RoutedEventHandler(Detaills_Click);
                            //修改组名
                            if (BG_Item.GroupName.Equals("BasicGroup")) BG_Item.GroupName += "(" + (BGTable_ls.Count + 1) + ")";
                            //删除当前界面存在的 guid 相同的 basic group
                            deleteSameItem(BG_Item.group_Guid, BasicGroup);
                            GroupIsD_ls.Add(BG_Item);
                            BGTable_ls.Add(BG_Item.bg_Table);
                            break;
                        case 1:
                            EQGroupItem EQG_Item = e.OriginalSource as EQGroupItem;
                            EQG_Item.DisplayGroup_Change += new RoutedEventHandler(DisplayGroup_Changed);
                            EQG_Item.Detaills_Click += new RoutedEventHandler(Detaills_Click);
                            if (EQG_Item.GroupName.Equals("EQGroup")) EQG_Item.GroupName += "(" + (EQGTable_ls.Count + 1) + ")";
                            //删除当前界面存在的 guid 相同的 EQ group
                            deleteSameItem(EQG_Item.group_Guid, EQGroup);
                            GroupIsD_ls.Add(EQG_Item);
                            EQGTable_ls.Add(EQG_Item.EQG_Table);
                            break;
                    }
                    // Only pages that have content are registered, and AddToGroupPageItems ignores
                    // a page whose SaveGroup Guid is already present.
                    if (gp != null && gp.pageItem.Content != null)
                    {
                        AddToGroupPageItems(gp.pageItem);
                    }
                }
            }
        }

        /// <summary>
        /// 删除相同种类且Guid 一样的元素
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="Type"></param>
        private void deleteSameItem(Guid guid, int Type)
        {
            switch (Type)
            {
                case Device:
                    // After a removal, i-- makes the loop recheck the element that moved into
                    // index i, so every entry with the Guid is removed.
                    for (int i = 0; i < DevIsD_ls.Count; i++)
                    {
                        IsDisplayable isD = DevIsD_ls[i];
                        Guid group_Guid = isD.group_Guid;
                        if (group_Guid.Equals(guid))
                        {
                            DevIsD_ls.Remove(isD);
                            DevItemG_ls.Remove(isD as DeviceItem_Group);
                            i--;
                        }
                    }
                    break;
                // Basic and EQ groups share GroupIsD_ls, so entries match by Guid alone; Type only
                // decides which table list loses the matching table.
                case BasicGroup:
                case EQGroup:
                    for (int i = 0; i < GroupIsD_ls.Count; i++)
                    {
                        IsDisplayable isD = GroupIsD_ls[i];

                        if (isD.group_Guid.Equals(guid))
                        {
                            GroupIsD_ls.Remove(isD);

                            if (Type == BasicGroup)
                                BGTable_ls.Remove((isD as BasicGroupItem).bg_Table);
                            else if (Type == EQGroup)
                                EQGTable_ls.Remove((isD as EQGroupItem).EQG_Table);

                            i--;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 保存布局
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DesigCan_SaveDataed(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog saveFile = new Microsoft.Win32.SaveFileDialog();
            saveFile.Filter = "Files (*.swx)|*.swx";

            bool? ok = saveFile.ShowDialog();
            // Saves only when the dialog returns true; Cancel or closing the dialog gives false.
            if (ok.GetValueOrDefault() && ok.HasValue)
            {
                SaveLayoutData(saveFile.FileName);
            }
        }

        /// <summary>
        /// 读取布局
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DesigCan_OpenDataed(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFile = new Microsoft.Win32.OpenFileDialog();
            openFile.Filter = "Designer Files (*.swx)|*.swx";

            bool? ok = openFile.ShowDialog();
            if (ok.GetValueOrDefault() && ok.HasValue)
            {
                ReadLayoutData(openFile.FileName);
            }
        }

        /// <summary>
        /// rackItem 的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DesigCan_AddRackItemed(object sender,RoutedEventArgs e)
        {
            if(e.OriginalSource != null && e.OriginalSource is Rack_Item)
            {
                Rack_Item rackItem = e.OriginalSource as Rack_Item;
                // Kept until rackItemsMatching pairs it with its device during a load.
                rackItems.Add(rackItem);
            }
        }

		/// <summary>
		/// 增加其他装置的元素
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DesigCan_AddOthersed(object sender, RoutedEventArgs e)
		{
			if (e.OriginalSource != null)
			{
				if (e.OriginalSource is Racks)
				{
					Racks racks = e.OriginalSource as Racks;
					// A rack name that starts with "Rack x" and does not yet end in ")" gets a
					// number; "Rack x4" becomes "Rack x4(1)" unless that name is taken.
					if(racks.RacksName.StartsWith("Rack x") && !racks.RacksName.EndsWith(")"))
					{
						racks.RacksName = CheckOtherNames(0, racks.RacksName);
					}
					Racks_ls.Add(racks);
				}
				else if (e.OriginalSource is SpeakerBox)
				{
					SpeakerBox speakerBox = e.OriginalSource as SpeakerBox;
					// Only the exact default names "Speaker" and "Processor" are renumbered; any
					// other name is kept as typed.
					if(speakerBox.BoxName.Equals("Speaker"))
					{
						speakerBox.BoxName = CheckOtherNames(1, speakerBox.BoxName);
					}
					SpeakerBox_ls.Add(speakerBox);
				}
				else if (e.OriginalSource is ProcessorItem)
				{
					ProcessorItem processGroup = e.OriginalSource as ProcessorItem;
					if(processGroup.ProcessorName.Equals("Processor"))
					{
						processGroup.ProcessorName = CheckOtherNames(2, processGroup.ProcessorName);
					}
					Processor_ls.Add(processGroup);
				}
			}
		}

		private string CheckOtherNames(int type,string name)
		{
			// Starts at "(1)" and restarts the scan (i = -1) after each clash, so the result
			// clashes with no name in the list. With "Speaker(1)" and "Speaker(2)" present, it
			// tries (1), then (2), then returns "Speaker(3)".
			string newName = name + "(1)";
			int n = 1;
			// Type 0 checks racks, 1 checks speakers and 2 checks processors; any other value
			// returns name + "(1)" without checking.
			switch(type)
			{
				case 0:
					for(int i=0;i<Racks_ls.Count;i++)
					{
						if (Racks_ls[i].RacksName.Equals(newName))
						{
							n++;
							i = -1;
							newName = name + "(" + n + ")";
						}
					}
					break;
				case 1:
					for(int i=0;i<SpeakerBox_ls.Count;i++)
					{
						if(SpeakerBox_ls[i].BoxName.Equals(newName))
						{
							n++;
							i = -1;
							newName = name + "(" + n + ")";
						}
					}
					break;
				case 2:
					for (int i = 0; i < Processor_ls.Count; i++)
					{
						if (Processor_ls[i].ProcessorName.Equals(newName))
						{
							n++;
							i = -1;
							newName = name + "(" + n + ")";
						}
					}
					break;
			}

			return newName;
		}

		/// <summary>
		/// 装置的删除
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DesigCan_DeleteOthersed(object sender, RoutedEventArgs e)
		{
			if (e.OriginalSource != null)
			{
				// Fixtures are removed from their list by reference, which frees their names for
				// CheckOtherNames.
				if (e.OriginalSource is Racks)
				{
					Racks racks = e.OriginalSource as Racks;

					Racks_ls.Remove(racks);
				}
				else if (e.OriginalSource is SpeakerBox)
				{
					SpeakerBox speakerBox = e.OriginalSource as SpeakerBox;

					SpeakerBox_ls.Remove(speakerBox);
				}
				else if (e.OriginalSource is ProcessorItem)
				{
					ProcessorItem processGroup = e.OriginalSource as ProcessorItem;

					Processor_ls.Remove(processGroup);
				}
			}
		}

		/// <summary>
		/// 标志只能显示一个组
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DisplayGroup_Changed(object sender, RoutedEventArgs e)
        {
            IsDisplayable Displayable = sender as IsDisplayable;
            if (Displayable != null)
            {
                // When a group is switched on, every other group is switched off and its group
                // data is copied onto all devices.
                if (Displayable.isDisplayGroup)//如果被选中其余变false
                {
                    foreach (IsDisplayable itD in GroupIsD_ls)
                    {
                        if (itD != Displayable) itD.isDisplayGroup = false;
                    }
                    if(sender is GroupItem_Page)
                    {
                        GroupItem_Page gp = sender as GroupItem_Page;
                        switch(gp.groupType)
                        {
                            case 0:
                                BasicGroupItem bgi = sender as BasicGroupItem;
                                DevItemG_ls.ForEach(item =>
                                {
                                    item.Vol_Groups = bgi.bg_Table.groupData;
                                });
                                break;
                            case 1:
                                EQGroupItem eqgi = sender as EQGroupItem;
                                DevItemG_ls.ForEach(item =>
                                {
                                    item.EQ_Groups = eqgi.EQG_Table.groupData;
                                });
                                break;
                        }
                    }
                }
                // Runs whether the group was switched on or off, so devices always match the
                // sender's state; switching the shown group off clears the display flag on every
                // device.
                DevIsD_ls.ForEach(devDl =>
                {
                    devDl.isDisplayGroup = Displayable.isDisplayGroup;
                });
            }
        }

        private void Detaills_Click(object sender, RoutedEventArgs e)
        {
            if (sender is GroupItem_Page && PageItems != null)
            {
                GroupItem_Page gp = (sender as GroupItem_Page);
                // A group page that is already open is just selected; otherwise it is appended and
                // its new last index is selected.
                if (PageItems.Contains(gp.pageItem))
                {
                    DesiW.tbc_main.SelectedIndex = PageItems.IndexOf(gp.pageItem);
                    return;
                }

                PageItems.Add(gp.pageItem);
                DesiW.tbc_main.SelectedIndex = PageItems.Count - 1;
            }
        }

        /// <summary>
        /// 滚动条滚动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            // One standard notch (delta 120) scrolls 60 units. A positive delta means wheel up, so
            // the offset shrinks. Handled stops the default scroll from also running.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta / 2);
            e.Handled = true;
        }

        /// <summary>
        /// 保存布局方法
        /// </summary>
        public void SaveLayoutData()
        {
            // Uses the same fixed path in the current working directory as the parameterless
            // ReadLayoutData.
            string path = System.Environment.CurrentDirectory + "/DesignerCanvas.swx";
            SaveLayoutData(path);
        }

        /// <summary>
        /// 保存布局方法
        /// </summary>
        /// <param name="path"></param>
        public void SaveLayoutData(string path)
        {
            // The canvas XML is the root. Data is appended as its child holding DeviceData and
            // then GroupData, and ReadLayoutData looks both up by these names.
            XElement layoutSave = DesigCan.getChildrenXElement();

            XElement data = new XElement("Data");
            data.Add(getDeviceSaveData());
            data.Add(getGroupSaveData());

            layoutSave.Add(data);

            layoutSave.Save(path, SaveOptions.OmitDuplicateNamespaces);
        }

        /// <summary>
        /// 保存Group
        /// </summary>
        /// <returns></returns>
        private XElement getGroupSaveData()
        {
            List<SaveGroup_Table> Group_sgi_ls = new List<SaveGroup_Table>();
            foreach (IsDisplayable isd in GroupIsD_ls)
            {
                if (isd is GroupItem_Page)
                {
                    GroupItem_Page gp = isd as GroupItem_Page;
                    // SaveAction is run first so SaveGroup holds current values. Groups with no
                    // SaveAction are left out of the file.
                    if(gp.pageItem.SaveAction != null)
                    {
                        gp.pageItem.SaveAction.Invoke();
                        Group_sgi_ls.Add(gp.pageItem.SaveGroup);
                    }
                }
            }

            // XamlServices.Save returns XAML text, which is stored as the element's text content;
            // reading takes it back through .Value.
            XElement groupsData = new XElement("GroupData", XamlServices.Save(Group_sgi_ls));

            return groupsData;
        }

        /// <summary>
        /// 保存Devcie
        /// </summary>
        /// <returns></returns>
        private XElement getDeviceSaveData()
        {
            Dictionary<Guid, List<SaveGroup_Info>> Devices_sgi_dic = new Dictionary<Guid, List<SaveGroup_Info>>();
            foreach (IsDisplayable isd in DevIsD_ls)
            {
                // Devices with an empty group Guid are not saved.
                if (isd is DeviceItem && isd.group_Guid != Guid.Empty)
                {
                    DeviceItem devItem = isd as DeviceItem;
                    if (devItem.getDeviceGroup_Info() != null)
                    {
                        // If two devices share a Guid, the later one replaces the earlier entry,
                        // so the last one wins.
                        if (Devices_sgi_dic.Keys.Contains(isd.group_Guid))
                        {
                            Devices_sgi_dic.Remove(isd.group_Guid);
                        }

                        List<SaveGroup_Info> sgi_ls = new List<SaveGroup_Info>();
                        // Each saved entry holds one SaveGroup_Info per channel group of the
                        // device.
                        devItem.getDeviceGroup_Info().CH_Groups.ForEach(sgi =>
                        {
                            sgi_ls.Add(sgi.SGInfo);
                        });

                        Devices_sgi_dic.Add(devItem.group_Guid, sgi_ls);
                    }
                }
            }

            XElement devicesData = new XElement("DeviceData", XamlServices.Save(Devices_sgi_dic));

            return devicesData;
        }

        /// <summary>
        /// 读取布局方法
        /// </summary>
        public void ReadLayoutData()
        {
            string path = System.Environment.CurrentDirectory + "/DesignerCanvas.swx";
            ReadLayoutData(path);
        }

        /// <summary>
        /// 读取布局方法
        /// </summary>
        /// <param name="path"></param>
        public void ReadLayoutData(string path)
        {
            try
            {
                XElement LayoutLoad;
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are refused and no resolver is set, so loading a file fetches no external
                // entities.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader layoutReader = XmlReader.Create(path, settings))
                {
                    LayoutLoad = XElement.Load(layoutReader);
                }

                // The canvas is rebuilt first. The device, rack and group steps below act only on
                // items that DevIsD_ls, rackItems and GroupIsD_ls hold after this call.
                DesigCan.loadChildrenXElement(LayoutLoad);

                // A file without a Data element restores only the canvas layout.
                XElement Data = LayoutLoad.Element("Data");

                //读取 Devices
                if (Data != null)//没有该Data数据则默认没有设备
                {
                    // The XAML text written by getDeviceSaveData is parsed back and used only if
                    // it comes back as the same dictionary type.
                    object object_DeviceData = Clipboard.loadSaveData(XmlReader.Create(new StringReader(Data.Element("DeviceData").Value)));
                    if (object_DeviceData is Dictionary<Guid, List<SaveGroup_Info>>)
                    {
                        Dictionary<Guid, List<SaveGroup_Info>> DevicesDictionary = object_DeviceData as Dictionary<Guid, List<SaveGroup_Info>>;

                        parseReadData_Devcie(DevicesDictionary);
                        // Rack fills are matched only after the devices have received their saved
                        // group info.
                        rackItemsMatching();
                    }

                    //读取Group
                    object object_GroupData = Clipboard.loadSaveData(XmlReader.Create(new StringReader(Data.Element("GroupData").Value)));
                    if (object_GroupData is List<SaveGroup_Table>)
                    {
                        List<SaveGroup_Table> Group_TablesDictionary = object_GroupData as List<SaveGroup_Table>;

                        if (DesiW != null)
                        {
                            // parseReadData_Group is passed to the window as the callback for the
                            // saved group tables.
                            DesiW.parseSaveGroup_Table(Group_TablesDictionary, parseReadData_Group);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while reading is caught and only written to the console, so whatever
                // was loaded before the failure stays on the canvas.
                Console.WriteLine("读取异常");
            }
        }

        /// <summary>
        /// 解析存储数据中的设备
        /// </summary>
        /// <param name="DevicesDictionary"></param>
        private void parseReadData_Devcie(Dictionary<Guid, List<SaveGroup_Info>> DevicesDictionary)
        {
            // Nothing is restored when no group table has been set.
            if (groupTable != null)
            {
                foreach (IsDisplayable isd in DevIsD_ls)
                {
                    // Saved entries are matched to canvas devices by group Guid.
                    // groupTable.addGroupItem builds the device info from the saved channel
                    // groups, and the device takes that info.
                    if (DevicesDictionary.Keys.Contains(isd.group_Guid) && isd is DeviceItem)
                    {
                        List<SaveGroup_Info> sgi_ls = DevicesDictionary[isd.group_Guid];

                        DeviceGroup_Info dgi = groupTable.addGroupItem(sgi_ls);

                        (isd as DeviceItem).setDeviceGroup_Info(dgi);//最能确定是哪个设备

                        // The toolbox entry with the same MAC is removed, so a loaded device is
                        // not also offered in the toolbox.
                        CheckToolbox_devices(dgi);
                    }
                }
            }
        }

        private void CheckToolbox_devices(DeviceGroup_Info dgi)
        {
            ItemCollection DevicesItems = toolbox_device.Items;
            // Each toolbox item is treated as a DeviceItem. The break after Remove is needed
            // because changing the collection during foreach enumeration throws, and it means only
            // the first MAC match is removed.
            foreach (DeviceItem devItem in DevicesItems)
            {
                if (devItem.getDeviceGroup_Info() !=null && devItem.getDeviceGroup_Info().Device.MAC.Equals(dgi.Device.MAC))
                {
                    toolbox_device.Items.Remove(devItem);
                    break;
                }
            }
        }

        /// <summary>
        /// 解析存储数据中的组(注意顺序对 pageItems 的影响)
        /// </summary>
        /// <param name="pi"></param>
        private void parseReadData_Group(PageItem pi)
        {
            // If a page with this Guid is already registered, that page is returned instead, so
            // pi_true may not be pi.
            PageItem pi_true = AddToGroupPageItems(pi);

            foreach (IsDisplayable item in GroupIsD_ls)
            {
                if (item is GroupItem_Page)
                {
                    GroupItem_Page gp = item as GroupItem_Page;
                    if (item.group_Guid.Equals(pi_true.SaveGroup.group_Guid))
                    {
                        //先从 Group_Table 删除
                        switch (gp.groupType)
                        {
                            case 0:
                                BGTable_ls.Remove((gp as BasicGroupItem).bg_Table);
                                break;
                            case 1:
                                EQGTable_ls.Remove((gp as EQGroupItem).EQG_Table);
                                break;
                        }
                        //再添加
                        gp.LoadData(pi_true);
                        switch (gp.groupType)
                        {
                            case 0:
                                BGTable_ls.Add((gp as BasicGroupItem).bg_Table);
                                break;
                            case 1:
                                EQGTable_ls.Add((gp as EQGroupItem).EQG_Table);
                                break;
                        }

                        // If this group is currently shown, its reloaded data is pushed to every
                        // device.
                        if (item.isDisplayGroup)
                        {
                            switch (gp.groupType)
                            {
                                case 0:
                                    BasicGroupItem bgi = gp as BasicGroupItem;
                                    DevItemG_ls.ForEach(item0 =>
                                    {
                                        item0.Vol_Groups = bgi.bg_Table.groupData;
                                    });
                                    break;
                                case 1:
                                    EQGroupItem eqgi = gp as EQGroupItem;
                                    DevItemG_ls.ForEach(item0 =>
                                    {
                                        item0.EQ_Groups = eqgi.EQG_Table.groupData;
                                    });
                                    break;
                            }
                        }
                        // Stops at the first item with the matching Guid.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 解析 rackItem 匹配相应的fill 设备
        /// </summary>
        public void rackItemsMatching()
        {
            foreach (IsDisplayable isd in DevIsD_ls)
            {
                foreach (Rack_Item rackItem in rackItems)
                {
                    // Each rack item whose Fill_Guid equals a device's group Guid is given that
                    // device's DesignerItem host; a device not hosted in a DesignerItem is
                    // skipped.
                    if (rackItem.Fill_Guid.Equals(isd.group_Guid) && isd is DeviceItem)
                    {
                        DeviceItem devItem = isd as DeviceItem;
                        if (devItem.Parent is DesignerItem)
                        {
                            rackItem.setFillItem(devItem.Parent as DesignerItem);
                        }
                    }
                }
            }
            // The list is cleared so a later load cannot match rack items from an earlier one.
            rackItems.Clear();
        }

        /// <summary>
        /// 添加到全局变量中
        /// </summary>
        /// <param name="pi"></param>
        /// <returns></returns>
        public PageItem AddToGroupPageItems(PageItem pi)
        {
            // Pages are matched on SaveGroup.group_Guid, so both pi and every registered page need
            // a SaveGroup.
            var pageItem_ls = 
                from item in GroupPageItems
                where item.SaveGroup.group_Guid.Equals(pi.SaveGroup.group_Guid)
                select item;
            // An unseen Guid registers pi and returns it; otherwise the first registered page with
            // that Guid is returned and pi is not added.
            if(pageItem_ls.Count() < 1)
            {
                GroupPageItems.Add(pi);
                return pi;
            }
            else
                return pageItem_ls.First();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
