/*
 * Keeps the list of device IPs the user has ticked for the VALLALOR_TCPclient connection list, and
 * saves that choice between runs. initFendadexIP_S loads the saved IPs, then builds one entry per
 * device in MainWindow.main_Table.Main_DeivesData and pre-ticks entries whose IP was saved.
 * AddtoTcpclient works the other way: it pushes the ticked IPs into
 * VALLALOR_TCPclient.Fendadex_IPs and rewrites the file. The private ips list holds the IPs loaded
 * from or written to the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using 上位机控制程序1;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    class FendadexItem_S
    {
        /// <summary>
        /// Rebuilt by every call to initFendadexIP_S, in device-table order; the isSelect flags set
        /// by the UI are what AddtoTcpclient reads.
        /// </summary>
        public List<FendadexItem> NiS = new List<FendadexItem>();
        private List<string> ips = new List<string>();
        public void initFendadexIP_S()
        {
            // Runs before the loop so ips holds the saved IPs when entries are matched; if reading
            // fails, ips keeps whatever it held before.
            ReadItemData();
            NiS.Clear();
            foreach (Device_Info dev in MainWindow.main_Table.Main_DeivesData)
            {
                FendadexItem ip = new FendadexItem(dev.AutoName, dev.IP);
                if (ips.Contains(ip.IP))
                {
                    ip.isSelect = true;
                }
                NiS.Add(ip);
            }
        }
        public void AddtoTcpclient()
        {
            // The shared list is cleared under its own lock before refilling, so deselected IPs
            // drop out; two devices with the same IP add it twice.
            lock (VALLALOR_TCPclient.Fendadex_IPs) VALLALOR_TCPclient.Fendadex_IPs.Clear();
            ips.Clear();
            for(int i = 0; i < NiS.Count; i++)
            {
                if (NiS[i].isSelect)
                {
                    ips.Add(NiS[i].IP);
                    VALLALOR_TCPclient.AddFendadex_IP(NiS[i].IP);
                }
            }
            // Rewrites the file on every call, so an empty selection saves a count of zero.
            WriteItemData();
        }
        private void ReadItemData()
        {
            var path = Environment.CurrentDirectory + "/FendadexItem Dictionary.txt";
            try
            {
                using (StreamReader rFile = new StreamReader(path, Encoding.Default))
                {
                    // Reads the raw bytes of the whole file from the underlying stream, so the
                    // StreamReader's encoding plays no part.
                    BinaryReader br = new BinaryReader(rFile.BaseStream);
                    Byte[] buffer = br.ReadBytes((int)rFile.BaseStream.Length);
                    if (buffer.Length != 0)
                    {
                        ips = BytesToData(buffer);      //转换
                    }
                    br.Close();
                    rFile.Close();
                }
            }
            catch (Exception)
            {
                // Any read or parse error lands here; OpenOrCreate only makes an empty file if
                // none exists and does not truncate an existing one.
                FileStream file = new FileStream(path, FileMode.OpenOrCreate);
                file.Close();
            }
        }
        //保存数据实体
        private List<string> BytesToData(byte[] bs)
        {
            using (MemoryStream ms = new MemoryStream(bs))
            using (BinaryReader br = new BinaryReader(ms, Encoding.UTF8))
            {
                // Format is an Int32 count followed by that many length-prefixed UTF-8 strings;
                // for example ["a"] is 01 00 00 00 then 01 61.
                int count = br.ReadInt32();
                List<string> list = new List<string>();
                for (int i = 0; i < count; i++)
                {
                    list.Add(br.ReadString());
                }
                return list;
            }
        }
        private void WriteItemData()
        {
            var path = Environment.CurrentDirectory + "/FendadexItem Dictionary.txt";
            using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate))
            {
                // OpenOrCreate keeps old content, so truncating first stops a shorter list from
                // leaving stale trailing bytes.
                fs.SetLength(0);
                using (StreamWriter wFile = new StreamWriter(fs, Encoding.Default))
                {
                    Byte[] buffer = ObjectToBytes(ips);
                    BinaryWriter bw = new BinaryWriter(wFile.BaseStream);
                    if (buffer != null)
                    {
                        bw.Write(buffer, 0, buffer.Length);
                    }
                    wFile.Close();
                }
            }
        }
        //实体转成可存储的二进制数组
        private byte[] ObjectToBytes(object obj)
        {
            // Anything other than a List<string> is saved as an empty list, giving just the
            // four-byte count 0; null entries are written as empty strings.
            List<string> list = obj as List<string> ?? new List<string>();
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8))
                {
                    bw.Write(list.Count);
                    foreach (string s in list)
                    {
                        bw.Write(s ?? "");
                    }
                    bw.Flush();
                }
                return ms.ToArray();
            }
        }
    }
}
