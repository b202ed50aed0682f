/*
 * Keeps an observable list of serial-number entries, one per device, found by the MAC string each
 * entry holds. Entries come from device records (the InitData overloads and getItemData), from
 * Remote_server_struct values matched by MAC (setItemData), or from a fixed batch of 20
 * (AddCSData). setItemData updates a matching entry in place or appends a new one. requestData
 * walks the list and sends a serial-number request to each entry's IP, pausing 50 ms after each
 * send.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    public class SerialNumber_Table
    {

        /// <summary>
        /// 编辑一组序列号信息
        /// </summary>
        public ObservableCollection<SerialNumber_Info> SN_group = new ObservableCollection<SerialNumber_Info>();

        /// <summary>
        /// 初始化一组信息
        /// </summary>
        /// <param name="deivesDatas"></param>
        public void InitData(ObservableCollection<Device_Info> deivesDatas)
        {
            // The list is rebuilt from scratch on each call, so entries added earlier by
            // setItemData or AddCSData are dropped.
            SN_group.Clear();
            foreach (Device_Info deive in deivesDatas)
            {
                // A device is kept when it is online or its MAC contains lowercase "mac"; Contains
                // is case-sensitive, so a MAC holding only "MAC" does not qualify.
                if (deive.Online || deive.MAC.Contains("mac"))
                {
                    SerialNumber_Info newSN = new SerialNumber_Info();
                    newSN.InitData(deive);
                    SN_group.Add(newSN);
                }
            }
            //请求序列号
            this.requestData();
        }

        /// <summary>
        /// 初始化一组信息
        /// </summary>
        /// <param name="deive"></param>
        public SerialNumber_Info InitData(Device_Info deive)
        {
            // Clears the whole list even when the device is rejected, so a null return also leaves
            // SN_group empty; unlike the other overload, it sends no request.
            SN_group.Clear();
            if (deive.Online || deive.MAC.Contains("mac"))
            {
                SerialNumber_Info newSN = new SerialNumber_Info();
                newSN.InitData(deive);
                SN_group.Add(newSN);
                return newSN;
            }
            return null;
        }


        /// <summary>
        /// 配置一个item
        /// </summary>
        /// <param name="Rss"></param>
        public void setItemData(Remote_server_struct Rss)
        {
            // Converts the raw MAC bytes to text so they can be compared with the stored MAC
            // strings by exact, case-sensitive Equals.
            string MAC = UDP_tool.MACbyteToHexStr(Rss.mac_data);
            //预找到相同MAC的SN信息
            var resC = from item in SN_group where item.MAC.Equals(MAC) select item;
            //若存在
            if (resC.Count() > 0)
            {
                // If several entries share the MAC, only the first is refreshed.
                SerialNumber_Info sniInstance = resC.First();
                sniInstance.InitData(Rss);
            }
            else
            {
                SerialNumber_Info newSNI = new SerialNumber_Info();
                newSNI.InitData(Rss);
                SN_group.Add(newSNI);
            }
        }

        /// <summary>
        /// 获取某一item
        /// </summary>
        /// <param name="MAC"></param>
        /// <returns></returns>
        public SerialNumber_Info getItemData(string MAC)
        {
            // The query runs once for Count and again for First; when nothing matches, null is
            // returned.
            var resC = from item in SN_group where item.MAC.Equals(MAC) select item;
            //若存在
            if (resC.Count() > 0)
            {
                return resC.First();
            }
            return null;
        }

        public SerialNumber_Info getItemData(Device_Info deive)
        {
            // A null or offline device returns null without touching the list.
            if (deive != null)
            {
                if (deive.Online)
                {
                    //如果存在合法的信息，返回列表中信息
                    SerialNumber_Info sni_info = this.getItemData(deive.MAC);
                    if (sni_info != null)
                    {
                        return sni_info;
                    }
                    else
                    {
                        //新建相应的序列号信息
                        SerialNumber_Info newSNI = new SerialNumber_Info();

                        newSNI.InitData(deive);
                        SN_group.Add(newSNI);

                        // The new entry is added before any reply exists, RequestData is called on
                        // it, and after a 50 ms block the entry is returned whether or not data
                        // came back in that time.
                        newSNI.RequestData();
                        MainWindow.Sleep(50);
                        return newSNI;
                    }
                }

            }
            return null;
        }
        /// <summary>
        /// 增加控制成功列表
        /// </summary>
        public void AddCSData()
        {
            // Adds 20 fixed entries with a broadcast IP and an all-zero MAC; serials are "HY00"
            // plus the index, e.g. index 0 gives HY000 and index 12 gives HY0012.
            for (int index = 0; index < 20; index++)
            {
                SerialNumber_Info newSN = new SerialNumber_Info();
                newSN.IP = "255.255.255.255";
                newSN.MAC = "00:00:00:00:00:00";
                newSN.SerialNumber = "HY00" + index;
                newSN.Machine_type = "40103b0-0002114-HQ1800";

                newSN.RunTime = 65535;
                this.SN_group.Add(newSN);
            }
        }
        //请求序列号
        public void requestData()
        {
            foreach (SerialNumber_Info sni in SN_group)
            {
                // Sets the send IP from this entry before its request; the 50 ms pause per entry
                // blocks the caller about one second for 20 entries.
                UDP.setSendIP(sni.IP);
                UDP.SendStruct(Struct_test.Gongneng.请求序列号71, Struct_test.Responsed.调试需要回复2, (byte)0, Struct_test.in_out_flag.INT, 0, null);
                MainWindow.Sleep(50);
            }
        }
    }
}
