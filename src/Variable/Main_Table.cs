/*
 * Maintains the list of known devices and places devices reported over the network by a rank
 * derived from each device's State_num. Devices enter from decoded network packets, from saved
 * configuration items, or as demo or virtual entries. They leave by MAC, in a batch, or by the
 * "mac" or "MAC" substring of their MAC. Each device's ID is meant to be its one-based position,
 * which refreshID and SortByState restore, and the search methods return ID - 1 as a list index.
 * When the local address is link-local, a reported device whose IP clashes with another online
 * device is moved to a free address through an Auto_Match_IP command.
 */
using 上位机控制程序1.Udp;
using 上位机控制程序1.XamlData;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Windows.Controls;
using static 上位机控制程序1.Struct_test;

namespace 上位机控制程序1.Variable
{
    public class Main_Table
    {
        public ObservableCollection<Device_Info> Main_DeivesData = new ObservableCollection<Device_Info>();

        //根据解包后数据添加
        public void addDeives(Struct_test.Basic_information basic,string ip, string mac)
        {
            // The machine name is decoded with the system default encoding and its trailing NUL
            // padding is removed. Names shorter than 17 characters are dropped without adding or
            // updating anything.
            string macName = System.Text.Encoding.Default.GetString(basic.Machine_name);
            string s = macName.TrimEnd('\0');
            if (s.Length < 17)
            {
                return;
            }
            // May replace ip before it is stored, so the device record and the remote check below
            // both use the reassigned address.
            if (Uesr.IsAutoMatchIP(s))
            {
                ip = AutoMatchIP(basic.Local_mac_address, ip,mac);
            }
            // Devices are matched by MAC, so a known device reporting a new IP is updated in place
            // rather than added a second time.
            IEnumerable<Device_Info> i_items = Main_DeivesData.Where(item => item.MAC.Equals(mac));
            if (i_items.Count() > 0)
            {
                Device_Info i_item = i_items.First();
                int state_num_old = i_item.State_num;
                i_item.setDevice_Info(basic, ip);
                // Only a change of State_num can change the device's rank, so the entry is moved
                // only then. getSortIndex returns Count when no position is found, which is why
                // Move is guarded.
                if (state_num_old != i_item.State_num)
                {
                    int index_old = Main_DeivesData.IndexOf(i_item);
                    int index_new = getSortIndex(i_item.State_num, index_old);
                    if (index_new < Main_DeivesData.Count)
                    {
                        Main_DeivesData.Move(index_old, index_new);
                    }
                }
                // In remote mode, the entry whose IP equals the current send target becomes
                // MainWindow.Remote_device.
                if(UDP.Is_Remote&& UDP.SEND_IP.Address.ToString() == ip)
                {
                    MainWindow.Remote_device = i_item;
                }
            }
            else
            {
                Device_Info n_device = new Device_Info(basic, ip);
                n_device.ID = Main_DeivesData.Count + 1;
                // Passing ID - 1 as index_old, which equals Count here, means getSortIndex skips
                // no element and applies no shift correction.
                int index_new = getSortIndex(n_device.State_num, n_device.ID - 1);
                if (index_new >= Main_DeivesData.Count)
                {
                    Main_DeivesData.Add(n_device);
                }
                else
                {
                    Main_DeivesData.Insert(index_new, n_device);
                }
                if (UDP.Is_Remote && UDP.SEND_IP.Address.ToString() == ip)
                {
                    MainWindow.Remote_device = n_device;
                }
            }
            refreshID();
        }

        public void addDeives(ConfingItems_E ce)
        {
            Device_Info n_device = new Device_Info(ce);
            n_device.ID = MainWindow.main_Table.Main_DeivesData.Count + 1;
            // For entries whose IP starts with "RS", the last three characters are parsed as a
            // byte and registered in UDP.Rs485.RS485_Pdata under the MAC. If they do not parse,
            // for example non-digits or a value above 255, nothing is registered.
            if (n_device.IP.StartsWith("RS"))
            {
                byte dtarg = 0;
                if (byte.TryParse(n_device.IP.Substring(n_device.IP.Length - 3, 3), out dtarg))
                {
                    UDP.Rs485.RS485_Pdata.Add(n_device.MAC, dtarg);
                }
            }
            // Adds to MainWindow.main_Table's list rather than this instance's, without refreshID
            // or sorting. The ID set above matches the position only because the entry goes at the
            // end of that list.
            MainWindow.main_Table.Main_DeivesData.Add(n_device);
        }

        /// <summary>
        /// Finds where an item of the given state belongs in a list ordered from highest to lowest
        /// rank: the first element, other than the one at index_old, whose rank is not higher. When
        /// that element lies after index_old, the result is reduced by one, because Move takes the
        /// old entry out first and later items shift down. Example: ranks [4, 3, 2], with the item
        /// at index 0 changing to rank 2, find i = 2 and return 1; Move(0, 1) then gives [3, 2, 2].
        /// Returns Count when every other element ranks higher.
        /// </summary>
        public int getSortIndex(int stateNum,int index_old=9999)
        {
            int index_new_temp = Main_DeivesData.Count;
            int state_rank = getStateRank(stateNum);
            for (int i = 0; i < Main_DeivesData.Count; i++)
            {
                int tempRank = getStateRank(Main_DeivesData[i].State_num);
                if (state_rank >= tempRank && index_old != i)
                {
                    index_new_temp = i;
                    if (index_new_temp <= index_old)
                    {
                        break;
                    }
                    else
                    {
                        index_new_temp--;
                        break;
                    }
                }
            }
            return index_new_temp;
        }

        //根据参数添加设备
        public void addDemoDeives(string aName,string model,int input,int output,int v_tag,int v_num,int maxGain)
        {
            // Forwards with flowNum "0" and lineMode 0.
            addDemoDeives(aName, model, input, output, v_tag, v_num, maxGain, "0", 0);
        }

        public void addDemoDeives(string aName, string model, int input, int output, int v_tag, int v_num, int maxGain,string flowNum)
        {
            addDemoDeives(aName, model, input, output, v_tag, v_num, maxGain, flowNum, 0);
        }

        /// <summary>
        /// Demo entries get a MAC of "mac" plus the current count and a fixed IP. deleteDemoDeives
        /// later removes them by that "mac" substring.
        /// </summary>
        public void addDemoDeives(string aName, string model, int input, int output, int v_tag, int v_num, int maxGain, string flowNum,int lineMode)
        {
            Device_Info di = new Device_Info();
            di.AutoName = aName;
            di.Model = model;
            di.MAC = "mac" + Main_DeivesData.Count;
            di.IP = "192.168.0.1";
            di.InputTD = input;
            di.OutputTD = output;
            di.V_Tag = v_tag;
            di.V_num = v_num;
            di.FlowNum = flowNum;
            di.MaxGain = maxGain;
            di.Line_mode = lineMode;
            di.ID = Main_DeivesData.Count + 1;
            Main_DeivesData.Add(di);
        }

        /// <summary>
        /// Same as the v_tag overload, except it sets V_devcie from a string instead of setting
        /// V_Tag.
        /// </summary>
        public void addDemoDeives(string aName, string model, int input, int output, string v_device, int v_num, int maxGain, string flowNum, int lineMode)
        {
            Device_Info di = new Device_Info();
            di.AutoName = aName;
            di.Model = model;
            di.MAC = "mac" + Main_DeivesData.Count;
            di.IP = "192.168.0.1";
            di.InputTD = input;
            di.OutputTD = output;
            di.V_devcie = v_device;
            di.V_num = v_num;
            di.FlowNum = flowNum;
            di.MaxGain = maxGain;
            di.Line_mode = lineMode;
            di.ID = Main_DeivesData.Count + 1;
            Main_DeivesData.Add(di);
        }

        /// <summary>
        /// Virtual entries are offline, with an empty IP and State "Virtual". Their V_num of 118 is
        /// above the 116 threshold at which Group_Info gives channels a MaxDelay of 100.
        /// </summary>
        public void addVirtualDeives(VirtualDevice_Info vdi)
        {
            Device_Info di = new Device_Info();
            di.AutoName = vdi.VirtualName;
            di.Model = vdi.VirtualModel;
            di.MAC = vdi.VirtualMAC;
            di.IP = "";
            di.InputTD = vdi.VirtualTD;
            di.OutputTD = vdi.VirtualTD;
            di.V_devcie = "004";
            di.V_num = 118;
            di.Version = "005118";
            di.FlowNum = vdi.VirtualFlow;
            di.MaxGain = vdi.VirtualMaxGain;
            di.Line_mode = vdi.VirtualLineMode;
            di.ID = Main_DeivesData.Count + 1;
            di.Online = false;
            di.State = "Virtual";
            Main_DeivesData.Add(di);
        }

        //批量设备删除
        public void deleteDeives(Device_Info[] items)
        {
            // An RS485_Pdata entry is removed only when its device is offline; an online device
            // leaves the list but keeps its entry. IDs are renumbered once, after all removals.
            if (items != null)
            {
                foreach (Device_Info item in items)
                {
                    if (UDP.Rs485.RS485_Pdata.ContainsKey(item.MAC))
                    {
                        if(!item.Online)
                        {
                            UDP.Rs485.RS485_Pdata.Remove(item.MAC);
                        }
                    }
                    Main_DeivesData.Remove(item);
                }
                refreshID();
            }
        }
        //通过MAC删除
        public void deleteDeives(string mac)
        {
            IEnumerable<Device_Info> items = Main_DeivesData.Where(item=>item.MAC.Equals(mac));
            deleteDeives(items.ToArray());
        }
        //删除所有的Demo设备
        public void deleteDemoDeives()
        {
            // Iterates over a copy because removing from Main_DeivesData while enumerating it
            // would throw. The match is case-sensitive, so only MACs containing lowercase "mac"
            // are removed.
            List<Device_Info> demoItems = Main_DeivesData.ToList();
            foreach (Device_Info item in demoItems)
            {
                if (item.MAC.Contains("mac"))
                {
                    Main_DeivesData.Remove(item);
                }
            }
            refreshID();
            demoItems = null;
        }

        public void deleteVirtualDeives()
        {
            List<Device_Info> demoItems = Main_DeivesData.ToList();
            foreach (Device_Info item in demoItems)
            {
                // Case-sensitive: matches uppercase "MAC" only, so demo entries with "mac" are not
                // removed here.
                if (item.MAC.Contains("MAC"))
                {
                    Main_DeivesData.Remove(item);
                }
            }
            refreshID();
            demoItems = null;
        }

        //通过名字查找
        public int[] seachName1(string findName)
        {
            // Plain substring match on AutoName. The results are list indexes (ID - 1), which are
            // correct only when IDs match positions. With no match, the search falls back to
            // seachName2.
            IEnumerable<Device_Info> s = Main_DeivesData.Where(item => item.AutoName.Contains(findName));
            int[] is3 = new int[s.Count()];
            int temp = -1;
            foreach (Device_Info item in s)
            {
                temp++;
                is3[temp] = item.ID - 1;
            }
            if (temp == -1)
            {
                return seachName2(findName);
            }
            return is3;
        }

        //通过拼音查找
        public int[] seachName2(string Fdstr)
        {
            List<int> is1 = new List<int>();
            // The query and every name are each converted with Clipboard.GetPYString and
            // lowercased before a substring test. Returns null, not an empty array, when nothing
            // matches.
            Fdstr = Clipboard.GetPYString(Fdstr).ToLower();
            string temp1 = "";
            foreach (Device_Info item in Main_DeivesData)
            {
                temp1 = Clipboard.GetPYString(item.AutoName).ToLower();
                if (temp1.Contains(Fdstr))
                {
                    is1.Add(item.ID - 1);
                }
                temp1 = "";
            }
            if (is1.Count < 1)
            {
                return null;
            }
            return is1.ToArray();
        }

        public bool isHasUSBdevice()
        {
            // True when at least one online device has FlowNum "f".
            int count = Main_DeivesData.Count((ite) => ite.FlowNum.Equals("f") && ite.Online);
            return count > 0;
        }

        public bool IsContainDevice4IP(string IP)
        {
            // Exact IP comparison, regardless of online state.
            IEnumerable<Device_Info> i_items = Main_DeivesData.Where(item => item.IP.Equals(IP));
            return i_items.Count() > 0;
        }

        public void refreshID()
        {
            for (int i = 0; i < Main_DeivesData.Count; i++)
            {
                Main_DeivesData[i].ID = i + 1;
            }
        }

        /// <summary>
        /// Selection sort from highest to lowest rank that also renumbers IDs. It picks the first
        /// element of greatest rank in the unsorted part and uses Move, which shifts the elements
        /// in between instead of swapping. Devices of equal rank therefore keep their relative
        /// order.
        /// </summary>
        public void SortByState()
        {
            for (int i = Main_DeivesData.Count, j = 0; j < i; j++)
            {
                int index = j;
                int stateRank = getStateRank(Main_DeivesData[j].State_num);
                for (int k = j + 1; k < i; k++)
                {
                    int tempRank = getStateRank(Main_DeivesData[k].State_num);
                    if (stateRank < tempRank)
                    {
                        index = k;
                        stateRank = tempRank;
                    }
                }
                if (index != j)
                {
                    Main_DeivesData.Move(index, j);
                }
                Main_DeivesData[j].ID = (j + 1);
            }
        }

        /// <summary>
        /// Maps State_num to a sort rank: 2, 6 and 7 rank 4; 3, 4, 5 and 9 rank 3; 0 and 8 rank 2;
        /// 1 ranks 1. Any other value ranks 0, which places it last.
        /// </summary>
        public int getStateRank(int num)
        {
            int ret = 0;
            switch (num)
            {
                case 3:
                case 4:
                case 5:
                case 9:
                    ret = 3;
                    break;
                case 0:
                case 8:
                    ret = 2;
                    break;
                case 1:
                    ret = 1;
                    break;
                case 2:
                case 6:
                case 7:
                    ret = 4;
                    break;
            }
            return ret;
        }

        public Device_Info getDeiveInfo_MAC(string mac)
        {
            IEnumerable<Device_Info> i_items = Main_DeivesData.Where(item => item.MAC.Equals(mac));
            if (i_items.Count() > 0)
            {
                return i_items.First();
            }
            return null;
        }

        /// <summary>
        /// Returns IP unchanged unless the local UDP address is link-local (169.254.x.x) and
        /// MainWindow.cw is not visible. Even then it reassigns only when another online device
        /// with a different MAC already uses IP.
        /// </summary>
        public string AutoMatchIP(byte[] bs_mac, string IP, string mac)
        {
            if (!UDP.getUDPIp().StartsWith("169.254.")||MainWindow.cw.IsVisible)
            {
                return IP;
            }
            IEnumerable<Device_Info> i_items = Main_DeivesData.Where(item => item.IP.Equals(IP) && item.Online && !item.MAC.Equals(mac));
            if (i_items.Count() > 0)
            {
                byte[] ipbyte_s = IPAddress.Parse(IP).GetAddressBytes();
                string ip = "";
                if (ipbyte_s == null || ipbyte_s.Length != 4)
                {
                    return IP;
                }
                for (int i = 1; i <= 255; i++)
                {
                    ipbyte_s[3]++;
                    if (ipbyte_s[3] == 0 || ipbyte_s[3] == 255)
                    {
                        continue;
                    }
                    ip = (new IPAddress(ipbyte_s)).ToString();
                    if (ip.Equals(UDP.getUDPIp()))
                    {
                        continue;
                    }
                    i_items = Main_DeivesData.Where(item => item.IP.Equals(ip) && item.Online && !item.MAC.Equals(mac));
                    if (i_items.Count() <= 0)
                    {
                        break;
                    }
                }
                // The command carries the new four address bytes followed by the MAC bytes and is
                // sent to the original, clashing address. The new address is returned so the
                // caller stores it.
                byte[] ipmacbytes = Udp.UDP_tool.byteMerger(ipbyte_s, bs_mac);
                UDP.setSendIP(IP);
                UDP.SendStruct(Gongneng.Auto_Match_IP, 0, in_out_flag.output, ipmacbytes);
                return ip;
            }
            return IP;
        }
    }
}
