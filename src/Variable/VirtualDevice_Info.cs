/*
 * Describes a virtual device: name, model, flow, gain, channel count and line mode, an optional
 * link to a real device MAC, and byte blocks for sync data plus one FIR block per channel.
 * UploadSynData fills these blocks from the device at a given endpoint by sending requests and
 * polling shared QuanJu fields. DownloadSynData sends them back and sends the per-channel blocks
 * only after the sync block is acknowledged. Both block the calling thread while they wait.
 */
using System;
using System.Collections.Generic;

using 上位机控制程序1;
using 上位机控制程序1.Udp;
using static 上位机控制程序1.Struct_test;
using 上位机控制程序1.Virtuals;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 虚拟设备结构
    /// </summary>
    [Serializable]
    public class VirtualDevice_Info
    {
        public int Virtual_Id { get; set; }
        public string VirtualMAC { get; set; }
        public string VirtualName { get; set; }
        public string VirtualModel { get; set; }
        public string VirtualFlow { get; set; }
        public int VirtualMaxGain { get; set; }
        public int VirtualTD { get; set; }
        public int VirtualLineMode { get; set; }

        public Byte[] SynDatas { get; set; }
        public List<Byte[]> FIRDatas { get; set; }

        public Byte[] BasicDatas { get; set; }
        public string DeviceMAC { get; set; }
        /// <summary>
        /// VirtualMAC is "MAC" followed by the id, e.g. id 12345 gives "MAC12345". FIRDatas gets td
        /// null slots, or none when td is zero or below, and its Count drives both channel loops.
        /// </summary>
        public VirtualDevice_Info(
                                    string name,    string model,   string flow,    int maxGain,    int td,
                                    int lineMode,   int Id)
        {
            this.VirtualName = name; this.VirtualTD = td; this.Virtual_Id = Id;
            this.VirtualMaxGain = maxGain; this.VirtualLineMode = lineMode; this.VirtualModel = model;
            this.VirtualFlow = flow;
            this.VirtualMAC = "MAC" + Virtual_Id;
            this.DeviceMAC = "";
            this.BasicDatas = null;
            this.SynDatas = null;
            FIRDatas = new List<byte[]>();
            for (int index = 0; index < td; index++)
            {
                FIRDatas.Add(null);
            }
        }
        public void UploadSynData(System.Net.IPEndPoint sendIP)
        {
            if (sendIP == null) return;
            QuanJu.ReInfo.IP = sendIP.Address.ToString();
            //从设备中获取
            QuanJu.CopySync = null;
            UDP.sendSpecifyIP(Gongneng.下载同步数据27, Responsed.调试需要回复2, (byte)0, in_out_flag.INT, null, sendIP);
            //等待收到回复
            for (int i = 0; i < 30; i++)
            {
                MainWindow.Sleep(20);
                if (QuanJu.CopySync != null)
                {
                    this.SynDatas = QuanJu.CopySync;
                    break;
                }
            }
            for (Byte td_index = 0; td_index < this.FIRDatas.Count; td_index++)
            {
                //从设备中获取
                QuanJu.Copy_FIR_bs = null;
                UDP.sendSpecifyIP(Gongneng.下载数据43, Responsed.调试需要回复2, td_index, in_out_flag.IN, null, sendIP);
                //等待收到回复
                for (int i = 0; i < 30; i++)
                {
                    MainWindow.Sleep(20);
                    if (QuanJu.Copy_FIR_bs != null)
                    {
                        break;
                    }
                }
                // Assigned even after a timeout, so a channel with no reply ends up null; a device
                // with td channels can make the whole upload wait about (1 + td) × 600 ms.
                this.FIRDatas[td_index] = QuanJu.Copy_FIR_bs;
            }
        }

        /// <summary>
        /// 根据IP信息下载数据
        /// </summary>
        public void DownloadSynData(System.Net.IPEndPoint sendIP)
        {
            if (sendIP == null)
                return;
            if (SynDatas == null)
            {
                // Falls back to VirtualTool.VirtualData_Sync118 when nothing was uploaded, so the
                // sync send always has a payload.
                SynDatas = VirtualTool.VirtualData_Sync118;
            }

            UDP.sendSpecifyIP(Gongneng.下载同步数据27, Responsed.调试需要回复2, (byte)0, in_out_flag.INT, null, sendIP);
            MainWindow.Sleep(100);
            //等待确认成功
            UDP.isSendSuccess = false;
            UDP.setSendIP(sendIP.Address.ToString());
            UDP.SendStruct(Gongneng.下载同步数据27, (byte)0, (Object)SynDatas);
            UDP_tool.waitSendSuccess(2);
            if (UDP.isSendSuccess)
            {
                // Channels are sent in order, with the index as the channel byte, and a failed
                // channel does not stop the ones after it.
                for (int index = 0; index < FIRDatas.Count; index++)
                {
                    UDP.isSendSuccess = false;
                    //数据导入
                    UDP.SendStruct(Gongneng.下载数据43, (byte)index, in_out_flag.IN, 0, (Object)FIRDatas[index]);
                    UDP_tool.waitSendSuccess(2);
                }
            }
        }
    }
}
