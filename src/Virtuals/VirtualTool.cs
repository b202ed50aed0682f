/*
 * Manages offline virtual devices, recognised by a MAC containing "MAC" and stored as one table in
 * VirtualDevice.vd. InitMaxV_Dictionary builds the default sync image and loads saved devices into
 * MainWindow's tables. InitVirtualDevice, called when a device is opened, forces demo mode and
 * shows the stored data through DemoData. CloseSaveData copies the edited demo data back, restores
 * the previous demo flag and saves the table. CurrentVDInfo and lastTestFalge carry state between
 * those two calls, so each open must be matched by a close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Virtuals
{
    /// <summary>
    /// 虚拟设备(离线编辑的设备,MAC 以 "MAC" 开头)
    /// 虚拟设备表保存在 VirtualDevice.vd 中
    /// </summary>
    public static class VirtualTool
    {
        private const string FileName = "VirtualDevice.vd";

        /// <summary>
        /// 虚拟设备(V118,固件004)的默认同步数据,SynData_Ixratra117 格式
        /// </summary>
        public static byte[] VirtualData_Sync118 = null;

        /// <summary>
        /// 默认的输出DEQ数据 SynDEQ_Data
        /// </summary>
        public static byte[] Virtual_SynDEQ = Udp.UDP_tool.StructToBytes(DemoData.defultSynDEQ());

        /// <summary>
        /// 当前打开的虚拟设备
        /// </summary>
        private static VirtualDevice_Info CurrentVDInfo = null;

        /// <summary>
        /// 打开虚拟设备前的演示标志(虚拟设备离线编辑时同演示模式:不发送,不判断掉线)
        /// </summary>
        private static bool lastTestFalge = false;

        /// <summary>
        /// 初始化:虚拟设备默认数据,读入保存的虚拟设备并加入设备列表
        /// </summary>
        public static void InitMaxV_Dictionary()
        {
            // The default gain comes from the first sync's limiter maximum voltage. It is computed
            // before the file is read, so it is set even when no file exists.
            VirtualData_Sync118 = DemoData.getDefultSync(typeof(SynData_Ixratra117), getMaxGain(DemoData.defult_Syn.Syncs[0].RMS_Limiter_out.RMS_Limiter_max));

            byte[] data = Clipboard.ReadData_DefaultPath(FileName);
            if (data == null || data.Length == 0)
                return;
            VirtualDevice_Table table = null;
            // A file that fails to deserialize is treated like an empty one, and nothing is
            // loaded.
            try
            {
                table = Clipboard.DeserializeWithByte<VirtualDevice_Table>(data);
            }
            catch (Exception)
            {
                table = null;
            }
            if (table == null || table.VDInfoS == null)
                return;
            foreach (VirtualDevice_Info vdi in table.VDInfoS)
            {
                // An entry whose VirtualMAC is already present is skipped, so the first one loaded
                // wins.
                if (MainWindow.VDevicesTable.getVDInfo4MAC(vdi.VirtualMAC) != null)
                    continue;
                MainWindow.VDevicesTable.VDInfoS.Add(vdi);
                // Removing before adding leaves one device-list entry per virtual device, even if
                // the bar configuration already contained it.
                MainWindow.main_Table.deleteDeives(vdi.VirtualMAC);//设备栏配置(CItems)中已读入的同一虚拟设备
                MainWindow.main_Table.addVirtualDeives(vdi);
            }
        }

        /// <summary>
        /// 由最大电压得到最大增益(dB):最大电压 = 10^(增益/20),与 VersionData.RedressSynData117 相同
        /// </summary>
        private static int getMaxGain(float maxV)
        {
            // Inverts maxV = 10^(gain/20): maxV 100 gives 20 * log10(100) = 40 dB. Values below 1
            // are raised to 1, giving 0 dB instead of a negative gain or the log of zero.
            return (int)Math.Round(20 * Math.Log10(Math.Max(maxV, 1f)));
        }

        /// <summary>
        /// 虚拟设备某最大增益下的默认数据(限幅器最大电压由增益得到)
        /// </summary>
        private static byte[] getDefultSyn(VirtualDevice_Info vdi)
        {
            return DemoData.getDefultSync(typeof(SynData_Ixratra117), vdi.VirtualMaxGain);
        }

        /// <summary>
        /// 打开设备时调用:若为虚拟设备,由保存的数据显示界面
        /// </summary>
        public static void InitVirtualDevice(Device_Info obj)
        {
            // Restores the demo flag saved when the previous virtual device opened, so switching
            // to a real device leaves test mode.
            if (CurrentVDInfo != null)
                QuanJu.TestFalge = lastTestFalge;
            CurrentVDInfo = null;
            if (obj == null || obj.MAC == null || !obj.MAC.Contains("MAC"))
                return;
            VirtualDevice_Info vdi = MainWindow.VDevicesTable.getVDInfo4MAC(obj.MAC);
            if (vdi == null)
                return;
            // A device that has never been edited gets default data built from its own
            // VirtualMaxGain.
            if (vdi.SynDatas == null)
                vdi.SynDatas = getDefultSyn(vdi);
            CurrentVDInfo = vdi;
            // The flag is saved before being forced to true, so CloseSaveData or the next open can
            // restore it.
            lastTestFalge = QuanJu.TestFalge;
            QuanJu.TestFalge = true;
            QuanJu.Basic1.ConnectionState = true;
            QuanJu.Basic1.ScenarioModeName = "Virtual";
            applyVDInfo(vdi);
        }

        /// <summary>
        /// 虚拟设备的数据作为演示数据显示到界面(演示模式的导入导出、通道复制等即对其操作)
        /// </summary>
        private static void applyVDInfo(VirtualDevice_Info vdi)
        {
            DemoData.setDemo(vdi.SynDatas, vdi.FIRDatas);
        }

        /// <summary>
        /// 恢复当前虚拟设备的默认数据
        /// </summary>
        public static void ResetCurrentVDInfo()
        {
            if (CurrentVDInfo == null)
                return;
            CurrentVDInfo.SynDatas = getDefultSyn(CurrentVDInfo);
            // Entries are cleared rather than removed, keeping the list length that CloseSaveData
            // indexes by.
            for (int i = 0; i < CurrentVDInfo.FIRDatas.Count; i++)
            {
                CurrentVDInfo.FIRDatas[i] = null;
            }
            applyVDInfo(CurrentVDInfo);
        }

        /// <summary>
        /// 关闭控制窗口时:保存当前虚拟设备(或与之匹配的设备)的数据,并保存虚拟设备表
        /// </summary>
        public static void CloseSaveData()
        {
            VirtualDevice_Info vdi = CurrentVDInfo;
            // With no virtual device open and demo mode off, the real device may be linked to a
            // virtual record; an empty VirtualMAC result means no link.
            if (vdi == null && !QuanJu.TestFalge && QuanJu.Basic1.BasicDevice != null)
            {
                //与虚拟设备匹配的实际设备
                string vmac = MainWindow.VDevicesTable.getVirtualMAC(QuanJu.Basic1.BasicDevice.MAC);
                if (vmac != "")
                    vdi = MainWindow.VDevicesTable.getVDInfo4MAC(vmac);
            }
            if (vdi != null && CurrentVDInfo == null)
            {
                byte[] image = vdi.SynDatas ?? getDefultSyn(vdi);
                // The real device's last sync image is used only if its length matches the stored
                // or default image; otherwise the stored data is kept.
                if (QuanJu.Last_Sync != null && QuanJu.Last_Sync.Length == image.Length)
                    image = QuanJu.Last_Sync;
                vdi.SynDatas = DemoData.getUISync(image);
            }
            // Only an opened virtual device takes its data from the demo state; a linked real
            // device was handled above.
            if (CurrentVDInfo != null)
            {
                //打开的虚拟设备:演示数据(含导入、通道复制)加上界面修改
                CurrentVDInfo.SynDatas = DemoData.getDemoSync();
                // Each FIR slot is read back from the demo data by its index.
                for (int i = 0; i < CurrentVDInfo.FIRDatas.Count; i++)
                    CurrentVDInfo.FIRDatas[i] = DemoData.getDemo_FIRData(i);
                QuanJu.TestFalge = lastTestFalge;
            }
            // Cleared so the next InitVirtualDevice does not restore the flag a second time.
            CurrentVDInfo = null;
            SaveTable();
        }

        /// <summary>
        /// 保存虚拟设备表(VirtualDevice.vd)
        /// </summary>
        public static void SaveTable()
        {
            try
            {
                // Save errors are only written to the console; the in-memory table is unchanged.
                Clipboard.WriteData_DefaultPath(FileName, MainWindow.VDevicesTable);
            }
            catch (Exception ex)
            {
                Console.WriteLine("VirtualTool: " + ex.Message);
            }
        }

        /// <summary>
        /// 是否存在该虚拟设备
        /// </summary>
        public static bool IsHasVirtualDevice(string virtualMAC)
        {
            return MainWindow.VDevicesTable.getVDInfo4MAC(virtualMAC) != null;
        }

        /// <summary>
        /// 实际设备是否已与虚拟设备匹配
        /// </summary>
        public static bool IsMatchVirtualDevice(string mAC)
        {
            // Null or empty MACs never match; otherwise, any record whose DeviceMAC equals the
            // given MAC counts.
            if (mAC == null || mAC == "")
                return false;
            return MainWindow.VDevicesTable.VDInfoS.Any(item => mAC.Equals(item.DeviceMAC));
        }

        /// <summary>
        /// 编组中离线的虚拟设备通道,由虚拟设备数据取得音量静音等
        /// </summary>
        public static void GroupTable_getVirtualData(List<Group_Info> p0)
        {
            if (p0 == null)
                return;
            Dictionary<string, VirtualDevice_Data> datas = new Dictionary<string, VirtualDevice_Data>();
            foreach (Group_Info gi in p0)
            {
                // Online channels keep their live data; only offline ones are filled here.
                if (gi.SGInfo == null || gi.OnLine)
                    continue;
                // A channel's own MAC is used when it is virtual; otherwise, its VirtualMAC link
                // is used.
                string vmac = gi.SGInfo.MAC != null && gi.SGInfo.MAC.Contains("MAC") ? gi.SGInfo.MAC : gi.SGInfo.VirtualMAC;
                if (vmac == null || !vmac.Contains("MAC"))
                    continue;
                VirtualDevice_Data vdd;
                // Each virtual device's data is built once and shared by all of its channels in
                // the list.
                if (!datas.TryGetValue(vmac, out vdd))
                {
                    VirtualDevice_Info vdi = MainWindow.VDevicesTable.getVDInfo4MAC(vmac);
                    // Unknown devices are not cached, so each of their channels repeats the
                    // lookup.
                    if (vdi == null)
                        continue;
                    if (vdi.SynDatas == null)
                        vdi.SynDatas = getDefultSyn(vdi);
                    vdd = new VirtualDevice_Data(vdi);
                    datas[vmac] = vdd;
                }
                VirtualCH_Data cd = vdd.getCHData(gi.SGInfo.CH);
                if (cd == null)
                    continue;
                if (gi.BasicItem != null)
                {
                    gi.BasicItem.Vol = cd.Vol;
                    gi.BasicItem.Mute = cd.Mute;
                    gi.BasicItem.IsSyn = true;
                }
                if (gi.EQItem != null)
                {
                    gi.EQItem.IsEnabled = cd.EQIsEnabled;
                    gi.EQItem.Mute = cd.Mute;
                    gi.EQItem.Phase = cd.Phase;
                    gi.EQItem.Vol = cd.Vol;
                    gi.EQItem.Delay = cd.Delay;
                    gi.EQItem.IsSyn = true;
                }
            }
        }
    }
}
