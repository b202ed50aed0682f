/*
 * Holds one device together with the group entries for each of its output channels, and raises
 * property-change notifications when either reference is replaced. The request methods pick a set
 * of channel groups and hand them to a newly built Group_Table, which does the actual read. The EQ
 * path and the full-request path first check CanRequest, so nothing is requested for a missing or
 * offline device or while QuanJu.TestFalge is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1
{
    /// <summary>
    /// 一台设备在分组界面中的全部配置：设备信息和它各输出通道的组信息
    /// </summary>
    public class DeviceGroup_Info : INotifyPropertyChanged
    {
        private Device_Info device;
        private List<Group_Info> ch_Groups = new List<Group_Info>();

        public DeviceGroup_Info()
        {
        }

        public DeviceGroup_Info(Device_Info devi, List<Group_Info> gs)
        {
            Device = devi;
            // A null list leaves the field's initial empty list in place.
            if (gs != null)
            {
                CH_Groups = gs;
            }
        }

        /// <summary>
        /// 设备信息
        /// </summary>
        public Device_Info Device
        {
            get { return device; }
            set
            {
                if (device != value)
                {
                    device = value;
                    OnPropertyChanged("Device");
                }
            }
        }

        /// <summary>
        /// 设备各通道的组信息（按通道顺序）
        /// </summary>
        public List<Group_Info> CH_Groups
        {
            get { return ch_Groups; }
            set
            {
                if (ch_Groups != value)
                {
                    // Null becomes an empty list, so CH_Groups is never null and callers can
                    // iterate it without checks.
                    ch_Groups = value ?? new List<Group_Info>();
                    OnPropertyChanged("CH_Groups");
                }
            }
        }

        /// <summary>
        /// 请求基本组数据（音量、静音），已同步的通道不再请求
        /// </summary>
        public void requestBasicData()
        {
            // Iterates over a snapshot copy, so the list can change during the requests without
            // breaking the loop; channels without a BasicItem are skipped.
            foreach (Group_Info gi in CH_Groups.ToList())
            {
                if (gi.BasicItem != null)
                {
                    gi.BasicItem.requestData();
                }
            }
        }

        /// <summary>
        /// 请求EQ组数据，只请求还没同步的通道
        /// </summary>
        public void requestEQData()
        {
            // Keeps only channels that have an EQ item not yet synced; for example, with four EQ
            // channels of which one is synced, three are requested.
            List<Group_Info> gs = (from item in CH_Groups where item.EQItem != null && !item.EQItem.IsSyn select item).ToList();
            if (gs.Count == 0 || !CanRequest()) return;

            requestGroupData(gs);//读到数据的通道由 Group_Table.requestVolume 置为已同步
        }

        /// <summary>
        /// 重新请求设备所有通道的组数据（从控制界面返回后）
        /// </summary>
        public void requestGroupData()
        {
            if (!CanRequest()) return;
            requestGroupData(CH_Groups.ToList());
        }

        private bool CanRequest()
        {
            return device != null && device.Online && !QuanJu.TestFalge;
        }

        /// <summary>
        /// A new table is built on every call, so a request covers only the channels passed in and
        /// no table state carries over between calls.
        /// </summary>
        private void requestGroupData(List<Group_Info> gs)
        {
            //与分组表的请求相同，只针对本设备的这些通道
            Group_Table table = new Group_Table();
            foreach (Group_Info gi in gs)
            {
                table.groupData.Add(gi);
            }
            table.requestGroupData();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
