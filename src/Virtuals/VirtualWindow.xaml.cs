/*
 * Keeps the virtual device list in MainWindow.VDevicesTable. It adds entries from a fixed
 * catalogue of models, deletes the selected ones, and binds one to an online real device by
 * storing that device's MAC. It also copies sync data between a bound pair over UDP. Each edit
 * ends in refreshList, which rebinds the grid; setButtons then rebuilds the candidate devices and
 * button states from the selected row. A binding exists only as VirtualDevice_Info.DeviceMAC,
 * which is resolved against MainWindow.main_Table.Main_DeivesData by MAC. The table is written by
 * VirtualTool.SaveTable when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Virtuals
{
    /// <summary>
    /// VirtualWindow.xaml 的交互逻辑
    /// 虚拟设备列表：添加、删除、与实际设备匹配、从设备上传数据、下载数据到设备
    /// （MainWindow.VDevicesTable）
    /// </summary>
    public partial class VirtualWindow : Window
    {
        /// <summary>
        /// 可建立的虚拟机型（V_num 118）
        /// </summary>
        public class VirtualModel
        {
            /// <summary>
            /// Also the default name of a new virtual device when the name box is left blank.
            /// </summary>
            public string Model { get; set; }
            /// <summary>
            /// Handed to addVirtualDevice as the channel count; matching later compares the virtual
            /// device's VirtualTD with a real device's OutputTD.
            /// </summary>
            public int TD { get; set; }
            public int MaxGain { get; set; }
            public string Flow { get; set; }
            public int LineMode { get; set; }
        }

        /// <summary>
        /// Bound to cb_model in this order, so the first entry is the one preselected.
        /// </summary>
        private readonly List<VirtualModel> models = new List<VirtualModel>()
        {
            new VirtualModel(){ Model = "DP-4100F", TD = 4, MaxGain = 39, Flow = "B", LineMode = 1 },
            new VirtualModel(){ Model = "DP-4065F", TD = 4, MaxGain = 37, Flow = "B", LineMode = 1 },
            new VirtualModel(){ Model = "DP-4035F", TD = 4, MaxGain = 35, Flow = "B", LineMode = 1 },
            new VirtualModel(){ Model = "DP-2200F", TD = 2, MaxGain = 42, Flow = "B", LineMode = 1 },
            new VirtualModel(){ Model = "DP-4100N", TD = 4, MaxGain = 39, Flow = "B", LineMode = 5 },
            new VirtualModel(){ Model = "DP-4065N", TD = 4, MaxGain = 37, Flow = "B", LineMode = 5 },
            new VirtualModel(){ Model = "DP-4035N", TD = 4, MaxGain = 35, Flow = "B", LineMode = 5 },
            new VirtualModel(){ Model = "DP-2200N", TD = 2, MaxGain = 42, Flow = "B", LineMode = 5 },
        };

        public VirtualWindow()
        {
            InitializeComponent();
            // ItemsSource must be set before SelectedIndex, or index 0 would have no item to
            // select.
            cb_model.ItemsSource = models;
            cb_model.SelectedIndex = 0;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            refreshList();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this event ensures.
            this.DragMove();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Runs after the base close handling; closing is the only point in this window where
            // bindings and additions are saved.
            VirtualTool.SaveTable();
        }

        /// <summary>
        /// 刷新虚拟设备列表
        /// </summary>
        private void refreshList()
        {
            // Clearing first makes the grid rebuild its rows from the same list instance, since
            // assigning the same reference again would change nothing. It also clears the
            // selection, so callers that want to keep a row reselect it afterwards.
            dg_virtual.ItemsSource = null;
            dg_virtual.ItemsSource = MainWindow.VDevicesTable.VDInfoS;
            setButtons();
        }

        private VirtualDevice_Info selectedVDInfo()
        {
            // Null when nothing is selected.
            return dg_virtual.SelectedItem as VirtualDevice_Info;
        }

        /// <summary>
        /// 与虚拟设备匹配的在线实际设备（机型相同）
        /// </summary>
        private List<Device_Info> getMatchDevices(VirtualDevice_Info vdi)
        {
            // Candidates must be online, have V_num 118 and the same channel count, and have a
            // network IP rather than an address beginning with "RS" such as RS485-001. A device
            // already bound elsewhere is still offered; bt_match_Click moves it.
            return MainWindow.main_Table.Main_DeivesData.Where(item =>
                    item.Online && item.V_num == 118 && item.OutputTD == vdi.VirtualTD
                    && !string.IsNullOrEmpty(item.IP) && !item.IP.StartsWith("RS")).ToList();
        }

        /// <summary>
        /// 匹配的实际设备
        /// </summary>
        private Device_Info getDevice(VirtualDevice_Info vdi)
        {
            // An unbound virtual device has an empty DeviceMAC and yields null.
            if (vdi == null || string.IsNullOrEmpty(vdi.DeviceMAC))
                return null;
            // The lookup ignores Online, so a bound device that has gone offline is still found;
            // callers check Online themselves.
            return MainWindow.main_Table.Main_DeivesData.FirstOrDefault(item => vdi.DeviceMAC.Equals(item.MAC));
        }

        private void setButtons()
        {
            VirtualDevice_Info vdi = selectedVDInfo();
            // Delete follows the multi-selection count, not the single SelectedItem.
            bt_delete.IsEnabled = dg_virtual.SelectedItems.Count > 0;
            if (vdi == null)
            {
                cb_device.ItemsSource = null;
                cb_device.IsEnabled = bt_match.IsEnabled = bt_unmatch.IsEnabled = false;
                bt_upload.IsEnabled = bt_download.IsEnabled = false;
                return;
            }
            Device_Info device = getDevice(vdi);
            bool isMatched = device != null;
            // The candidate list is rebuilt on every call. A bound device shows in the combo only
            // while it is still among the candidates.
            cb_device.ItemsSource = getMatchDevices(vdi);
            if (isMatched)
                cb_device.SelectedItem = device;
            else if (cb_device.Items.Count > 0)
                cb_device.SelectedIndex = 0;
            // The combo is locked while bound, so choosing another device requires unmatching
            // first.
            cb_device.IsEnabled = !isMatched;
            bt_match.IsEnabled = !isMatched && cb_device.Items.Count > 0;
            // Tested on DeviceMAC rather than isMatched, so a binding to a MAC no longer in the
            // device list can still be cleared.
            bt_unmatch.IsEnabled = !string.IsNullOrEmpty(vdi.DeviceMAC);
            // A transfer needs a bound, online device, and QuanJu.TestFalge must be clear.
            bt_upload.IsEnabled = bt_download.IsEnabled = isMatched && device.Online && !QuanJu.TestFalge;
        }

        private void dg_virtual_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            setButtons();
        }

        /// <summary>
        /// 添加虚拟设备
        /// </summary>
        private void bt_add_Click(object sender, RoutedEventArgs e)
        {
            VirtualModel model = cb_model.SelectedItem as VirtualModel;
            string name = tb_name.Text.Trim();
            if (model == null)
                return;
            // A blank name falls back to the model string; a second blank add of the same model is
            // therefore rejected as a duplicate by the check below.
            if (name == "")
            {
                name = model.Model;
            }
            // Names are unique across the whole virtual list.
            if (MainWindow.VDevicesTable.VDInfoS.Any(item => item.VirtualName == name))
            {
                MainWindow.TipMessage(1, (string)FindResource("Duplicate_fileName_Tip"));
                return;
            }
            VirtualDevice_Info vdi = MainWindow.VDevicesTable.addVirtualDevice(name, model.Model, model.Flow, model.MaxGain, model.TD, model.LineMode);
            // Also added as a row of the main device list, so it is listed alongside the real
            // devices.
            MainWindow.main_Table.addVirtualDeives(vdi);
            tb_name.Text = "";
            refreshList();
            // Reselecting raises SelectionChanged, which refreshes the buttons for the new row.
            dg_virtual.SelectedItem = vdi;
        }

        /// <summary>
        /// 删除虚拟设备
        /// </summary>
        private void bt_delete_Click(object sender, RoutedEventArgs e)
        {
            int n = dg_virtual.SelectedItems.Count;
            if (n == 0)
                return;
            if (!MainWindow.Show_isokWindow((string)FindResource("tip_to_delete")))
                return;
            // The selection is copied into an array first because the deletion and refresh change
            // SelectedItems.
            VirtualDevice_Info[] vdis = new VirtualDevice_Info[n];
            dg_virtual.SelectedItems.CopyTo(vdis, 0);
            // Passing main_Table also removes the matching rows from the main device list.
            MainWindow.VDevicesTable.DeleteVDInfo(vdis, MainWindow.main_Table);
            refreshList();
        }

        /// <summary>
        /// 与实际设备匹配
        /// </summary>
        private void bt_match_Click(object sender, RoutedEventArgs e)
        {
            VirtualDevice_Info vdi = selectedVDInfo();
            Device_Info device = cb_device.SelectedItem as Device_Info;
            if (vdi == null || device == null)
                return;
            //一台实际设备只能匹配一个虚拟设备
            foreach (VirtualDevice_Info item in MainWindow.VDevicesTable.VDInfoS)
            {
                // A real device may be bound to only one virtual device, so any earlier binding to
                // this MAC is cleared, including one on this row.
                if (device.MAC.Equals(item.DeviceMAC))
                    item.DeviceMAC = "";
            }
            vdi.DeviceMAC = device.MAC;
            refreshList();
            dg_virtual.SelectedItem = vdi;
        }

        /// <summary>
        /// 取消匹配
        /// </summary>
        private void bt_unmatch_Click(object sender, RoutedEventArgs e)
        {
            VirtualDevice_Info vdi = selectedVDInfo();
            if (vdi == null)
                return;
            // Only the binding is dropped; the virtual device's stored data stays.
            vdi.DeviceMAC = "";
            refreshList();
            dg_virtual.SelectedItem = vdi;
        }

        /// <summary>
        /// 实际设备的地址
        /// </summary>
        private IPEndPoint getDeviceIP(VirtualDevice_Info vdi)
        {
            Device_Info device = getDevice(vdi);
            if (device == null || !device.Online)
            {
                MainWindow.TipMessage(1, (string)FindResource("No_connection"));
                return null;
            }
            // Points the shared UDP send target at the device and returns that same UDP.SEND_IP
            // endpoint for the transfer.
            UDP.setSendIP(device.IP);
            return UDP.SEND_IP;
        }

        /// <summary>
        /// 从实际设备读取数据到虚拟设备
        /// </summary>
        private void bt_upload_Click(object sender, RoutedEventArgs e)
        {
            VirtualDevice_Info vdi = selectedVDInfo();
            IPEndPoint ip = getDeviceIP(vdi);
            if (ip == null)
                return;
            // The window is disabled around the call so no second transfer can be started
            // meanwhile.
            this.IsEnabled = false;
            byte[] old = vdi.SynDatas;
            vdi.UploadSynData(ip);
            this.IsEnabled = true;
            // Success means SynDatas now holds a different, non-null array. A failed read that
            // leaves the old array in place counts as failure. For example, with old = A, a read
            // that stores a new array B passes even if B's bytes equal A's.
            bool result = vdi.SynDatas != null && vdi.SynDatas != old;
            // TipMessage takes 2 for success and 1 for failure here.
            MainWindow.TipMessage(result ? 2 : 1, (string)FindResource(result ? "Read_success" : "Read_failure"));
        }

        /// <summary>
        /// 将虚拟设备的数据下载到实际设备
        /// </summary>
        private void bt_download_Click(object sender, RoutedEventArgs e)
        {
            VirtualDevice_Info vdi = selectedVDInfo();
            IPEndPoint ip = getDeviceIP(vdi);
            if (ip == null)
                return;
            this.IsEnabled = false;
            vdi.DownloadSynData(ip);
            this.IsEnabled = true;
            // The result is read from the flag UDP keeps for the last send.
            bool result = UDP.isSendSuccess;
            MainWindow.TipMessage(result ? 2 : 1, (string)FindResource(result ? "Update_successfully" : "Update_failed"));
        }
    }
}
