/*
 * Keeps the channel groups of networked devices in two linked views: groupData holds one
 * Group_Info per output channel, and deiveDatas holds one DeviceGroup_Info per device MAC that
 * wraps the same channel objects. Entries come from live Device_Info objects, from saved
 * SaveGroup_Info records, or are rebuilt per MAC from groupData. Checked channels are handed to
 * basic and EQ group tables. The request methods query each online channel or device over UDP in
 * turn. Each one sets the shared QuanJu.ReInfo channel, flag and IP, resets a QuanJu result field
 * to a marker value, sends a query, and polls that field until it changes or the wait runs out.
 * Because these are shared global fields, a query's result is only read correctly while no other
 * query overwrites them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using 上位机控制程序1.Udp;
using System.Collections.ObjectModel;
using 上位机控制程序1.Virtuals;
using System.Windows;
using System.Threading;

namespace 上位机控制程序1.Variable
{
    public class Group_Table
    {

        /// <summary>
        /// One entry per output channel; all channels of one MAC share the same ID, and a new
        /// device takes the last entry's ID plus one.
        /// </summary>
        public ObservableCollection<Group_Info> groupData = new ObservableCollection<Group_Info>();
        /// <summary>
        /// One entry per device MAC; its channel list holds the same Group_Info objects that are in
        /// groupData, so a change made through either view is seen in both.
        /// </summary>
        public ObservableCollection<DeviceGroup_Info> deiveDatas = new ObservableCollection<DeviceGroup_Info>();

        /// <summary>
        /// Set while a heartbeat round runs, so a second call to requestHeartInfo or
        /// requestHeartInfo2 returns at once instead of sending again.
        /// </summary>
        private bool IsSendding_Heart =  false;

        /// <summary>
        /// Wait step passed to MainWindow.Sleep by requestEQBypass, which polls up to 30 such steps
        /// per channel; the other request methods pass 10 instead.
        /// </summary>
        private int sendDelay = 25;

        public void addGroupItem(Device_Info devi)
        {
            // Deferred query: it is re-evaluated by Count() and again by the foreach below.
            IEnumerable<Group_Info> count = from item in groupData where item.SGInfo.MAC.Equals(devi.MAC) select item;


            //已有MAC地址相同的设备
            if(count.Count()>0)
            {
                //修改已存在设备的信息
                IEnumerable<Device_Info> devs = from item in deiveDatas where item.Device.MAC.Equals(devi.MAC) select item.Device;
                // A device entry may be missing even when channel entries exist, for example
                // before InitDeiveDatas_4_GroupData has run; then only the channels are refreshed.
                if (devs.Count() > 0)
                {
                    devs.First().initDevice_Info(devi);
                }


            // Renumbers this MAC's channels 0, 1, 2… in groupData order. A changed OutputTD does
            // not add or remove channel entries on this path.
            int index = 0;
            foreach (Group_Info item in count)
            {
                item.UpdataGroup_Info(devi, index);
                index++;
            }
          }
            else
            {//添加新的设备
         
                int id = 1;
                if(groupData.Count>0)
                {
                    // Example: if the last entry has ID 3, every channel of the new device gets ID
                    // 4; an empty table starts at 1.
                    id = groupData[groupData.Count - 1].ID + 1;
                }
           
                List<Group_Info> gs = new List<Group_Info>();
                // An OutputTD of 0 adds no channels but still adds a device entry with an empty
                // channel list.
                for(int i = 0;i<devi.OutputTD;i++)
                {
                    Group_Info be1 = new Group_Info(devi,i,id);
                    this.groupData.Add(be1);
                    gs.Add(be1);
                }
                DeviceGroup_Info dgi = new DeviceGroup_Info(devi,gs);
                deiveDatas.Add(dgi);
            }
        }

        /// <summary>
        /// Returns the existing entry with the same MAC and CH, or creates and appends one.
        /// Example: entries for this MAC exist with ID 2 but none for CH 3, so a new CH 3 entry is
        /// added with ID 2. If the MAC is unknown, the new entry gets the last ID plus one.
        /// </summary>
        public Group_Info addGroupItem(SaveGroup_Info sgi)
        {
            //如果是VirtualMac
            if(sgi.VirtualMAC.Contains("MAC")&&VirtualTool.IsHasVirtualDevice(sgi.VirtualMAC))
            {
                //地址设置为真实的
                string mac = MainWindow.VDevicesTable.getDeviceMAC(sgi.VirtualMAC);
                // Overwrites the caller's record, so the real MAC is what gets matched and stored.
                sgi.MAC = mac;
            }

            IEnumerable<Group_Info> count = from item in groupData where item.SGInfo.MAC.Equals(sgi.MAC) select item;
            Group_Info ret = null;
            bool isAdd = true;

            int id = 1;
            if (count.Count() > 0)
            {
                foreach(Group_Info item in count)
                {
                    // Takes each visited entry's ID, so when no channel matches, the new entry
                    // reuses the ID of the last entry of this MAC.
                    id = item.ID;
                    if (item.SGInfo.CH == sgi.CH)
                    {
                        ret = item;
                        isAdd = false;
                        break;
                    }
                }
            }
            else if (groupData.Count > 0)
            {
                id = groupData[groupData.Count - 1].ID + 1;
            }

            if (isAdd)
            {
                ret = new Group_Info(sgi,id,false);
                this.groupData.Add(ret);
            }

            return ret;
        }
        

        /// <summary>
        /// If deiveDatas already has this MAC, that entry is returned and the list is ignored.
        /// Otherwise each record goes through the single-record overload, which reuses existing
        /// channel entries. This keeps groupData free of duplicates while the new device entry
        /// wraps those same objects.
        /// </summary>
        public DeviceGroup_Info addGroupItem(List<SaveGroup_Info> sgi_ls)
        {
            Device_Info dinfo = new Device_Info(sgi_ls);

            //查看是否已存在
            IEnumerable<DeviceGroup_Info> devs = from item in deiveDatas where item.Device.MAC.Equals(dinfo.MAC) select item;
            if(devs.Count()>0)
            {
                return devs.First();
            }
            else
            {

                List<Group_Info> grs = new List<Group_Info>();

                for(int i =0;i<sgi_ls.Count;i++)
                {
                    // Records are handled in list order, so the device's channel list follows the
                    // saved order, not CH order.
                    Group_Info gi = addGroupItem(sgi_ls[i]);
                    grs.Add(gi);
                }

                DeviceGroup_Info dgi = new DeviceGroup_Info(dinfo,grs);
                deiveDatas.Add(dgi);
                return dgi;
            }
        }

        /// <summary>
        /// Skips devices that VirtualTool matches as virtual. A device also needs FlowNum "J" or
        /// "B" in easy-group mode, or "B" or "D" otherwise. addGroupItem refreshes devices that are
        /// already present rather than duplicating them.
        /// </summary>
        public void initGroup_Table(ObservableCollection<Device_Info> deivesDatas)
        {
            foreach (Device_Info d in deivesDatas)
            {
                if(!VirtualTool.IsMatchVirtualDevice(d.MAC))
                {
                    if(Uesr.IsEasyGroup())
                    {
                        //SPI和B3
                        if(d.FlowNum.Equals("J") || d.FlowNum.Equals("B"))
                        {
                            this.addGroupItem(d);
                        }
                    }
                    else
                    {
                        if(d.FlowNum.Equals("B")||d.FlowNum.Equals("D"))
                        {
                            this.addGroupItem(d);
                        }
                    }
                   
                }

            }
        }

        //添加到BasicGT0
        public bool addToBasicItem(BasicGroup_Table bgt)
        {
            // Returns true when at least one checked channel was passed to bgt.
            bool ret = false;
           
            foreach (Group_Info it in groupData)
            {
                if (it.IsCheck)
                {
                    // The test is case-sensitive, so a MAC containing "MAC" in upper case does not
                    // set IsSyn here.
                    if(it.SGInfo.MAC.Contains("mac"))
                    {
                        it.BasicItem.IsSyn = true;
                    }

                    bgt.addBItem(it.BasicItem);
                    ret = true;
                }
            }
            // Only resets channels whose IsNotGrouped is true; checked channels that are already
            // grouped stay checked.
            ClearCheck();

            return ret;
        }

        //添加到EQGT0
        public bool addToEQItem(EQGroup_Table eqgt)
        {
            // Unlike addToBasicItem, the checks are left as they are after the hand-over.
            bool ret = false;

         

            foreach (Group_Info it in groupData)
            {
                if (it.IsCheck)
                {
                    if (it.SGInfo.MAC.Contains("mac"))
                    {
                        it.EQItem.IsSyn = true;
                    }
                    eqgt.addEQItem(it.EQItem);
                    ret = true;
                }
            }

       
            return ret;
        }

        //添加到BasicGT2
        public void addToBasicItem(BasicGroup_Table bgt, List<SaveGroup_Info> SGData)
        {
            // For each saved record, adds the first channel with the same MAC and CH; records with
            // no matching channel are skipped silently.
            foreach (SaveGroup_Info item in SGData)
            {
                IEnumerable<Group_Info> count = from ite in groupData where (ite.SGInfo.MAC.Equals(item.MAC)) && (ite.SGInfo.CH.Equals(item.CH)) select ite;
                if (count.Count() > 0)
                {
                    bgt.addBItem(count.First().BasicItem);
                }
            }
        }

        //添加EQ项目到传递表2  SGData是需要修改的删除的数据
        public void addToEQItem(EQGroup_Table eqgt, List<SaveGroup_Info> SGData)
        {
         

            foreach (SaveGroup_Info item in SGData)
            {
                // Same MAC and CH matching as the basic overload; records with no match add
                // nothing.
                IEnumerable<Group_Info> count = from ite in groupData where (ite.SGInfo.MAC.Equals(item.MAC)) && (ite.SGInfo.CH.Equals(item.CH)) select ite;
                if (count.Count() > 0)
                {
                    eqgt.addEQItem(count.First().EQItem);
                }
            }
        }

        /// <summary>
        /// Builds device entries for channels whose MAC has none yet. Channels are gathered per
        /// MAC, sorted by CH, and the device is created from the lowest-CH entry. Example: MAC A
        /// with CH 2, 0 and 1 and no device gives one DeviceGroup_Info with channels ordered 0, 1,
        /// 2.
        /// </summary>
        public void InitDeiveDatas_4_GroupData()
        {
            Dictionary<string, List<Group_Info>> d = new Dictionary<string, List<Group_Info>>();

            foreach (Group_Info gi in this.groupData)
            {
                // deiveDatas is not changed until the second loop, so every uncovered MAC is
                // collected first.
                IEnumerable<DeviceGroup_Info> devs = from item in deiveDatas where item.Device.MAC.Equals(gi.SGInfo.MAC) select item;

                if (devs.Count() == 0)
                {
                    //该设备还没被添加
                    if (!d.Keys.Contains(gi.SGInfo.MAC))
                    {
                        d.Add(gi.SGInfo.MAC, new List<Group_Info>());
                    }

                    d[gi.SGInfo.MAC].Add(gi);

                }
            }


            List<string> keys = d.Keys.ToList<string>();
            for (int i = 0; i < keys.Count; i++)
            {
                List<Group_Info> gis = (from item in d[keys[i]]
                                        orderby item.SGInfo.CH
                                        select item).ToList<Group_Info>();

                if (gis.Count > 0)
                {
                    Device_Info devi = new Device_Info(gis[0]);
                    DeviceGroup_Info dgi = new DeviceGroup_Info(devi, gis);
                    deiveDatas.Add(dgi);
                }
            }
            keys = null;
            d = null;
        }

        /// <summary>
        /// Returns the first device entry whose MAC matches exactly, or null.
        /// </summary>
        public DeviceGroup_Info getDeviceGroup_Info(string mac)
        {
            IEnumerable<DeviceGroup_Info> devs = from item in deiveDatas where item.Device.MAC.Equals(mac) select item;

            if (devs.Count() > 0)
            {
                return devs.First();
            }
            else
                return null;
        }


        /// <summary>
        /// CheckAll, ClearCheck and InvertCheck only touch channels with IsNotGrouped true.
        /// </summary>
        public void CheckAll()
        {
            foreach(Group_Info g in groupData)
            {
                if(g.IsNotGrouped)
                {
                    g.IsCheck = true;
                }
            }
        }

        public void ClearCheck()
        {
            foreach (Group_Info g in groupData)
            {
                if (g.IsNotGrouped)
                {
                    g.IsCheck = false;
                }
            }
        }

        public void InvertCheck()
        {
            foreach (Group_Info g in groupData)
            {
                if (g.IsNotGrouped)
                {
                    g.IsCheck = !g.IsCheck;
                }
            }
        }

        //获取在线的数量
        public int getOnlineCount()
        {
            // Counts devices, not channels, whose Device.Online is true.
            IEnumerable<DeviceGroup_Info> devs = from item in deiveDatas where item.Device.Online select item;

            return devs.Count<DeviceGroup_Info>();
        }

        /// <summary>
        /// Sends a sync request straight to each online device's endpoint without waiting for
        /// replies; devices whose IP does not parse are skipped.
        /// </summary>
        public void requestSynData()
        {
            foreach (DeviceGroup_Info d in deiveDatas)
            {
                System.Net.IPAddress addr;
                if (d.Device.Online && System.Net.IPAddress.TryParse(d.Device.IP, out addr))
                {
                    System.Net.IPEndPoint remot = new System.Net.IPEndPoint(addr, UDP.SEND_PORT);
                    UDP.sendSpecifyIP(Struct_test.Gongneng.SyncDeviceInfo, Struct_test.Responsed.R, 0, Struct_test.in_out_flag.OUT, null, remot);

                }
            }
        }

        /// <summary>
        /// Queries each online channel's EQ bypass one at a time and waits up to 30 sendDelay steps
        /// for a reply. The whole loop does nothing while QuanJu.TestFalge is set. A channel with
        /// no reply keeps its current IsEnabled.
        /// </summary>
        public void requestEQBypass()
        {
            // CH_Flag is set once for the whole loop, while CH and IP change for each channel
            // before its query is sent.
            QuanJu.ReInfo.CH_Flag = 1;
            foreach (Group_Info item in groupData)
            {
                if (item.OnLine && !QuanJu.TestFalge)
                {
                   

                    QuanJu.ReInfo.CH = item.SGInfo.CH;
                    QuanJu.ReInfo.IP = item.SGInfo.IP;
                    // 99 is the no-answer marker; the wait below ends as soon as anything else is
                    // written to this field.
                    QuanJu.EQpass_CopyData = 99;
                    UDP.setSendIP(item.SGInfo.IP);
                    UDP.SendStruct(Struct_test.Gongneng.EQ_GET, Struct_test.Responsed.R, (byte)item.SGInfo.CH, Struct_test.in_out_flag.OUT, 0, null);

                    for (int i = 0; i < 30; i++)
                    {
                        MainWindow.Sleep(sendDelay);

                        if (QuanJu.EQpass_CopyData != 99)
                            break;
                    }
                    // A reply of 0 enables the EQ item; any other reply disables it.
                    if (QuanJu.EQpass_CopyData != 99)
                        item.EQItem.IsEnabled = (QuanJu.EQpass_CopyData == 0);
                }
            }
        }

        /// <summary>
        /// Same poll pattern as requestEQBypass with a 9999.0f marker and a step of 10. A received
        /// volume also sets IsSyn.
        /// </summary>
        public void requestVolume()
        {
            QuanJu.ReInfo.CH_Flag = 1;
            foreach (Group_Info item in groupData)
            {
                if (item.OnLine&&!QuanJu.TestFalge)
                {
                    QuanJu.ReInfo.CH = item.SGInfo.CH;
                    QuanJu.ReInfo.IP = item.SGInfo.IP;
                    // The marker is written and compared as the same float literal, so the exact
                    // comparison is reliable.
                    QuanJu.Vol_CopyData = 9999.0f;
                    UDP.setSendIP(item.SGInfo.IP);
                    UDP.SendStruct(Struct_test.Gongneng.VOL_IN_GET, Struct_test.Responsed.R, (byte)item.SGInfo.CH, Struct_test.in_out_flag.OUT, 0, null);

                    for (int i = 0; i < 30; i++)
                    {
                        MainWindow.Sleep(10);
                        if (QuanJu.Vol_CopyData != 9999.0f)
                            break;
                    }
                    if (QuanJu.Vol_CopyData != 9999.0f)
                    {
                        item.EQItem.Vol = QuanJu.Vol_CopyData;
                        item.EQItem.IsSyn = true;//读到音量后组才可按它调整并发送
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for delay; a channel with no reply keeps its current Delay.
        /// </summary>
        public void requestDelay()
        {
            QuanJu.ReInfo.CH_Flag = 1;
            foreach (Group_Info item in groupData)
            {
                if (item.OnLine&&!QuanJu.TestFalge)
                {
                    QuanJu.ReInfo.CH = item.SGInfo.CH;
                    QuanJu.ReInfo.IP = item.SGInfo.IP;
                    QuanJu.Delay_CopyData = 9999.0f;
                    UDP.setSendIP(item.SGInfo.IP);
                    UDP.SendStruct(Struct_test.Gongneng.DELAY_GET, Struct_test.Responsed.R, (byte)item.SGInfo.CH, Struct_test.in_out_flag.OUT, 0, null);

                    for (int i = 0; i < 30; i++)
                    {
                        MainWindow.Sleep(10);
                        if (QuanJu.Delay_CopyData != 9999.0f)
                            break;
                    }
                    if (QuanJu.Delay_CopyData != 9999.0f)
                        item.EQItem.Delay = QuanJu.Delay_CopyData;
                }
            }
        }

        /// <summary>
        /// Same pattern for mute; a reply of 0 sets Mute to true, and any other reply sets it to
        /// false.
        /// </summary>
        public void requestMute()
        {
           
            QuanJu.ReInfo.CH_Flag = 1;
            foreach (Group_Info item in groupData)
            {
                if (item.OnLine && !QuanJu.TestFalge)
                {
                    QuanJu.ReInfo.CH = item.SGInfo.CH;
                    QuanJu.ReInfo.IP = item.SGInfo.IP;
                    QuanJu.Mute_CopyData = 99;
                    UDP.setSendIP(item.SGInfo.IP);
                    UDP.SendStruct(Struct_test.Gongneng.MUTE_GET, Struct_test.Responsed.R, (byte)item.SGInfo.CH, Struct_test.in_out_flag.OUT, 0, null);

                    for (int i = 0; i < 30; i++)
                    {
                        MainWindow.Sleep(10);
                        if (QuanJu.Mute_CopyData != 99)
                            break;
                    }
                    if (QuanJu.Mute_CopyData != 99)
                        item.EQItem.Mute = (QuanJu.Mute_CopyData==0);
                }
            }
        }

        /// <summary>
        /// Same pattern for phase; only a reply of 1 sets Phase to true.
        /// </summary>
        public void requestPhase()
        {
            QuanJu.ReInfo.CH_Flag = 1;
            foreach (Group_Info item in groupData)
            {
                if (item.OnLine&&!QuanJu.TestFalge)
                {
                    QuanJu.ReInfo.CH = item.SGInfo.CH;
                    QuanJu.ReInfo.IP = item.SGInfo.IP;
                    QuanJu.Phase_CopyData = 99;
                    UDP.setSendIP(item.SGInfo.IP);
                    UDP.SendStruct(Struct_test.Gongneng.PHASE_GET, Struct_test.Responsed.R, (byte)item.SGInfo.CH, Struct_test.in_out_flag.OUT, 0, null);

                    for (int i = 0; i < 30; i++)
                    {
                        MainWindow.Sleep(10);
                        if (QuanJu.Phase_CopyData != 99)
                            break;
                    }
                    if (QuanJu.Phase_CopyData != 99)
                        item.EQItem.Phase = (QuanJu.Phase_CopyData == 1) ? true : false;
                }
            }
        }

        /// <summary>
        /// In non-easy-group mode, EQ bypass, delay and phase are read first. Volume and mute are
        /// always read, then VirtualTool gets a copy of groupData. Each query blocks for up to 30
        /// polls per online channel.
        /// </summary>
        public void requestGroupData()
        {
            if (!Uesr.IsEasyGroup())
            {
                requestEQBypass();
                requestDelay();
                requestPhase();
            }
            requestVolume();
            requestMute();
            VirtualTool.GroupTable_getVirtualData(groupData.ToList<Group_Info>());
        }


        /// <summary>
        /// Queries online devices one by one and waits up to 15 × 10 ms for QuanJu.Heart_Group. It
        /// brings the reply to 72 bytes and copies the output level, input level and state of each
        /// channel into its EQ item.
        /// </summary>
        public void requestHeartInfo()
        {
            if (IsSendding_Heart)
                return;

            IsSendding_Heart = true;
           foreach (DeviceGroup_Info d in deiveDatas)
           {
               if (d.Device.Online)
               {
                   UDP.setSendIP(d.Device.IP);
                   QuanJu.ReInfo.IP = d.Device.IP;

                   QuanJu.Heart_Group = null;
                   UDP.SendStruct(Struct_test.Gongneng.R_INFO_Whole, Struct_test.Responsed.R, 0, Struct_test.in_out_flag.OUT,-1, null);

                   //等待数据返回
                   for (int i = 0; i < 15; i++)
                   {
                       Thread.Sleep(10);
                       if (QuanJu.Heart_Group != null)
                           break;
                   }

                    if (QuanJu.Heart_Group != null)
                    {

                        byte[] bs = QuanJu.Heart_Group;

                        // A 56-byte reply is padded with 16 zero bytes, and an 88-byte reply is
                        // cut to its first 72. Any other length except 72 is ignored.
                        switch (bs.Length)
                        {
                             case 56:
                                bs = UDP_tool.byteMerger(bs, new byte[16]);
                                break;
                             case 88:
                                bs = UDP_tool.byteCut(bs, 0, 72);
                                break;
                        }

                        if (bs.Length == 72)
                        {
                            Heart_Inf_Whole117 info = (Heart_Inf_Whole117)UDP_tool.BytesToStuct(bs, typeof(Heart_Inf_Whole117));

                            for (int i = 0; i < d.CH_Groups.Count; i++)
                            {

                                // Invoke blocks until the UI thread has run the delegate, so the
                                // captured i still holds this iteration's value.
                                Application.Current.Dispatcher.Invoke(delegate
                                {
                                    d.CH_Groups[i].EQItem.OutSignal = info.Vs[i];
                                    d.CH_Groups[i].EQItem.InSignal = info.Vs_In[i];
                                    d.CH_Groups[i].EQItem.State = info.States[i];
                                });

                            }
                        }
                      

                    }
                    
               }
           }
            IsSendding_Heart = false;
        }


        /// <summary>
        /// Sends the query to every online device first, then waits once for 150 ms and reads the
        /// replies stored per IP in QuanJu.HeartDic. A round therefore takes one wait instead of
        /// one per device.
        /// </summary>
        public void requestHeartInfo2()
        {
            if (IsSendding_Heart)
                return;

            IsSendding_Heart = true;
            try
            {
            // The dictionary exists before any query is sent, and the finally block clears it
            // together with the busy flag even if an exception is thrown.
            QuanJu.HeartDic = new Dictionary<string, byte[]>();

            foreach (DeviceGroup_Info d in deiveDatas)
            {
                System.Net.IPAddress addr;
                if (d.Device.Online && !QuanJu.HeartDic.ContainsKey(d.Device.IP) && System.Net.IPAddress.TryParse(d.Device.IP, out addr))
                {
                    // One slot per IP; a second device with the same IP is not queried again but
                    // reads the same reply below.
                    QuanJu.HeartDic.Add(d.Device.IP,null);

                    System.Net.IPEndPoint remot = new System.Net.IPEndPoint(addr, UDP.SEND_PORT);
                    UDP.sendSpecifyIP(Struct_test.Gongneng.R_INFO_Whole, Struct_test.Responsed.R, 0, Struct_test.in_out_flag.OUT, null, remot);
                }
            }

            //等待回应
            Thread.Sleep(150);

            foreach (DeviceGroup_Info d in deiveDatas)
            {
                byte[] bs;
                // TryGetValue succeeds only for IPs registered in the first loop; a value still
                // null means no reply arrived within the wait.
                if (d.Device.Online && QuanJu.HeartDic.TryGetValue(d.Device.IP, out bs))
                {

                    if(bs!=null)
                    {

                        // Lengths 76, 88 and 92 are cut to their first 72 bytes, and 56 is padded
                        // with 16 zero bytes. Other lengths except 72 are dropped.
                        switch (bs.Length)
                        {
                            case 56:
                                bs = UDP_tool.byteMerger(bs, new byte[16]);
                                break;
                            case 76:
                                bs = UDP_tool.byteCut(bs, 0, 72);
                                break;
                            case 88:
                                bs = UDP_tool.byteCut(bs, 0, 72);
                                break;
                            case 92:
                                bs = UDP_tool.byteCut(bs, 0, 72);
                                break;
                        }

                        if (bs.Length == 72)
                        {
                            Heart_Inf_Whole117 info = (Heart_Inf_Whole117)UDP_tool.BytesToStuct(bs, typeof(Heart_Inf_Whole117));

                            for (int i = 0; i < d.CH_Groups.Count; i++)
                            {

                                Application.Current.Dispatcher.Invoke(delegate
                                {
                                    d.CH_Groups[i].EQItem.OutSignal = info.Vs[i];
                                    d.CH_Groups[i].EQItem.InSignal = info.Vs_In[i];
                                    d.CH_Groups[i].EQItem.State = info.States[i];
                                });

                            }
                        }
                    }

                    
                }
            }

            }
            finally
            {
            QuanJu.HeartDic = null;
            IsSendding_Heart = false;
            }
        }
    }




    /// <summary>
    /// Serializable record of one saved output channel, used to rebuild Group_Info entries through
    /// addGroupItem.
    /// </summary>
    [Serializable]
    public class SaveGroup_Info  //需要保存的组的信息   这种只保存当前的
    {
        public SaveGroup_Info() { }

        public string MAC { get; set; }  //MAC和虚拟MAC选择一个保存就行了

        /// <summary>
        /// When this contains "MAC" and VirtualTool knows it, addGroupItem replaces MAC with the
        /// real address before matching.
        /// </summary>
        public string VirtualMAC { get; set; }//保存的是虚拟MAC地址

        public string Name { get; set; }
        public string Model { get; set; }

        public int MaxGain { get; set; }
        public int OutTD { get; set; }//通道数

        public int CH { get; set; }  //对应的此设备的通道    这两个相对应
        public string CHString { get; set; }  //输出通道名

        //IP
        public string IP { get; set; }

        //最大延时
        public float MaxDelay { get; set; }
    }



    /// <summary>
    /// Serializable saved group: its type, header, raw basic and EQ buffers, component Guid, XAML
    /// EQ and volume data, and its channel records.
    /// </summary>
    [Serializable]
    public class SaveGroup_Table
    {

        List<SaveGroup_Info> groupData = new List<SaveGroup_Info>();

        //分组类型
        public int Type { get; set; }
        //表头
        public string Header { get; set; }



        //保存基本的数据格式
        public byte[] bs_Basic;

        //保存EQ的数据格式
        public byte[] bs_EQ;

        //保存分组组件的guid
        public Guid group_Guid { get; set; }

        public 上位机控制程序1.XamlData.Xaml_EQInfo xamlEqdata { get; set; }
        public 上位机控制程序1.XamlData.Xaml_VolInfo xamlVoldata { get; set; }

        /// <summary>
        /// The setter replaces the list wholesale, including with null.
        /// </summary>
        public List<SaveGroup_Info> GroupData
        {
            get { return groupData; }
            set { groupData = value; }
        }
        

    }
}
