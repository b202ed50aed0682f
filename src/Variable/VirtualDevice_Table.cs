/*
 * Maintains the list of virtual devices and maps between their generated "MAC<id>" names and the
 * real device MACs they are linked to. New entries get an id from getVirtualId, which starts at
 * UDP_tool.getTicks_S() and steps down past ids already in use. Deleting by device records removes
 * virtual entries and unlinks real devices. Deleting by virtual entries also passes each
 * VirtualMAC to a Main_Table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// [Serializable] here and on VirtualDevice_Info lets the runtime's serializers handle the
    /// whole list, byte blocks included.
    /// </summary>
    [Serializable]
    public class VirtualDevice_Table
    {

        public List<VirtualDevice_Info> VDInfoS = new List<VirtualDevice_Info>();

        /// <summary>
        /// 通过虚拟MAC获得真实MAC
        /// </summary>
        /// <param name="v_mac"></param>
        /// <returns></returns>
        public string getDeviceMAC(string v_mac)
        {
            // Stops at the first entry with this virtual MAC and returns its linked MAC if one is
            // set; an unlinked entry or an unknown v_mac gives back v_mac itself.
            foreach (VirtualDevice_Info viInfo in this.VDInfoS)
            {
                if (viInfo.VirtualMAC.Equals(v_mac))
                {
                    //存在有效的MAC
                    if( viInfo.DeviceMAC != "")
                        return viInfo.DeviceMAC;
                    break;
                }
            }
            return v_mac;
        }

        /// <summary>
        /// 通过实际设备MAC获得虚拟MAC
        /// </summary>
        /// <param name="d_mac"></param>
        /// <returns></returns>
        public string getVirtualMAC(string d_mac)
        {
            // Input containing uppercase "MAC" is treated as already virtual and returned
            // unchanged; a real MAC with no linked entry gives an empty string, not the input.
            if(d_mac.Contains("MAC"))
                return d_mac;
            foreach (VirtualDevice_Info viInfo in this.VDInfoS)
            {
                if (viInfo.DeviceMAC.Equals(d_mac))
                {
                   return viInfo.VirtualMAC;
                }
            }
            return "";
        }

        /// <summary>
        /// 根据虚拟MAC获得虚拟设备列表信息
        /// </summary>
        /// <param name="mac"></param>
        /// <returns></returns>
        public VirtualDevice_Info getVDInfo4MAC(string mac)
        {
            // Returns the first entry whose VirtualMAC equals mac, or null.
            var  resdi = from item in VDInfoS where item.VirtualMAC == mac select item;
            //若存在
            if (resdi.Count() > 0)
            {
                return resdi.First();
            }
            return null;
        }

        /// <summary>
        /// 添加一个虚拟设备
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="model">机型</param>
        /// <param name="flow">流程</param>
        /// <param name="maxGain"></param>
        /// <param name="td">通道数</param>
        /// <param name="lineMode"></param>
        /// <returns></returns>
        public VirtualDevice_Info addVirtualDevice(string name, string model, string flow, int maxGain, int td, int lineMode)
        {
            int vID = this.getVirtualId();
            VirtualDevice_Info viInfo = new VirtualDevice_Info(name, model, flow, maxGain, td, lineMode, vID);
            this.VDInfoS.Add(viInfo);
            return viInfo;
        }

        public int getVirtualId()
        {
            //赋时间
            int id = UDP_tool.getTicks_S();
            var rest = from item in VDInfoS where item.Virtual_Id == id select item;
            // Keeps the ids unique within the list; e.g. at tick value 500 with ids 500 and 499
            // taken, both collide and 498 is returned.
            while (rest.Count() > 0)
            {
                //时间前倒
                id--;
                rest = from item in VDInfoS where item.Virtual_Id == id select item;
            }
            return id;
        }


        /// <summary>
        /// 删除虚拟设备
        /// </summary>
        /// <param name="items"></param>
        public void DeleteVDInfo(Device_Info[] items)
        {
            if (items == null)
                return;

            foreach (Device_Info di in items)
            {
                // Removes the first entry named by this MAC as a virtual device, then clears the
                // link on the first entry bound to it as a real device, so either kind of MAC is
                // handled.
                var resdi = from item in VDInfoS where item.VirtualMAC == di.MAC select item;
                //若存在
                if (resdi.Count() > 0)
                {
                    VDInfoS.Remove(resdi.First());
                }
                var resdi2 = from item in VDInfoS where item.DeviceMAC == di.MAC select item;
                //若存在
                if (resdi2.Count() > 0)
                {
                    resdi2.First().DeviceMAC = "";
                }
            }
        }

        public void DeleteVDInfo(VirtualDevice_Info[] vdis,Main_Table main_Table)
        {
            if (vdis == null)
                return;

            foreach (VirtualDevice_Info vdi in vdis)
            {
                // Removes the entry, then passes its VirtualMAC to main_Table.deleteDeives.
                VDInfoS.Remove(vdi);
                main_Table.deleteDeives(vdi.VirtualMAC);
            }

        }

    }
}
