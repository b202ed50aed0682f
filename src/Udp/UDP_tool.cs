/*
 * Static helpers for the device link: a byte-sum check trailer, struct and byte-array conversion,
 * local IPv4 lookup, and polling waits on flags that other code sets (isoutTime via jugeOutTime,
 * UDP.isSendSuccess, UDP.IsResponse, isReceiveSyn, QuanJu.Copy_FIR). Export asks the device for
 * its sync block and each channel's filter, appends a 16-byte "FIR==" length trailer and saves the
 * bytes to an .sd file. Import reads such a file, splits it back with ParseFIR_lenth and
 * ParseSynName, and checks it against the target device. It then sends the sync block and each
 * channel's filter, stopping at the first unconfirmed send. Results are shown through showTip.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Net;
using System.Threading;
using NATUPNPLib;
using System.Net.NetworkInformation;
using static 上位机控制程序1.Struct_test;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Variable;
using 上位机控制程序1.ReceiveDatas;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using 上位机控制程序1;

namespace 上位机控制程序1.Udp
{
    class UDP_tool    {
        /// <summary>
        /// Cleared by ExportSyn_FIR before it requests the sync block; the export then polls until
        /// other code sets it true again, giving up after about 3 s.
        /// </summary>
        public static bool isReceiveSyn = true;
        /// <summary>
        /// Completion flag for outTime: reset at the start of each wait and set by jugeOutTime; it
        /// is shared by all callers, so a new outTime call resets it for any wait already running.
        /// </summary>
        public static bool isoutTime = false;
        /// <summary>
        /// Address the current outTime wait is for; jugeOutTime(string) only sets the flag for a
        /// matching address.
        /// </summary>
        public static string ip = "0.0.0.0";
        public static Device_Info Copy_devi = null;
#region CRC
        /// <summary>
        /// Builds the 3-byte trailer appended after a packet: the total length including these 3
        /// bytes as high and low byte, then the low byte of (sum of payload bytes + length +
        /// length&gt;&gt;8). Example: {1,2,3} gives length 6 and 6+6+0 = 12, so the trailer is
        /// {0x00,0x06,0x0C}. getHeader appends it after header and body.
        /// </summary>
        public static byte[] getCheckCode(byte[] bytes)
        {
            byte[] _crc = new byte[3];
            int datalen = bytes.Length + 3;
            int sum_crc = bytes.Sum(b => b);
            sum_crc = sum_crc + datalen + (datalen >> 8);
            _crc[0] = (byte)(datalen >> 8);
            _crc[1] = (byte)(datalen);
            _crc[2] = (byte)(sum_crc & 0xFF);

            return _crc;
        }

        /// <summary>
        /// Plain 8-bit additive check: the byte sum truncated to its low byte, e.g. {200,100} sums
        /// to 300 and yields 44; null gives 0, the same as an empty array.
        /// </summary>
        public static Byte getCheck_byte(Byte[] bytes)
        {
            if (bytes == null)
            {
                return 0;
            }
            Byte _crc = 0;
            int sum_crc;
            sum_crc= bytes.Sum(b => b);
            _crc = (Byte)(sum_crc & 0xFF);
            return _crc;
        }
#endregion
        #region Byte工具方法
        /// <summary>
        /// Copies the first Marshal.SizeOf(type) bytes into unmanaged memory and marshals them into
        /// a new struct of that type; extra trailing bytes are ignored, and a too-short array
        /// yields null rather than a partial struct.
        /// </summary>
        public static object BytesToStuct(byte[] bytes, Type type)
        {
            int size = Marshal.SizeOf(type);
            if (size > bytes.Length)
            {
                return null;
            }
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            Marshal.Copy(bytes, 0, structPtr, size);
            object obj = Marshal.PtrToStructure(structPtr, type);
            Marshal.FreeHGlobal(structPtr);
            return obj;
        }

        /// <summary>
        /// Serialises a value for sending: null gives null (which byteMerger treats as nothing), a
        /// List&lt;byte&gt; becomes a new array, a byte[] is returned as the same array, and
        /// anything else is marshalled through unmanaged memory using its marshalled size and
        /// layout.
        /// </summary>
        public static byte[] StructToBytes(object structure)
        {
            if (structure == null)
            {
                return null;
            }
            if (structure.GetType().Name.Equals("List`1"))
            {
                return ((List<byte>)structure).ToArray();
            }
            if (structure.GetType().Name.Equals("Byte[]"))
            {
                return (byte[])structure;
            }
            int size = Marshal.SizeOf(structure);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            byte[] bytes = new byte[size];
            Marshal.StructureToPtr(structure, buffer, false);
            Marshal.Copy(buffer, bytes, 0, size);
            Marshal.FreeHGlobal(buffer);
            return bytes;
        }

        /// <summary>
        /// Returns the first IPv4 address that the DNS lookup of the host's own name reports, or an
        /// empty string if there is none; which one comes first depends on the resolver's order.
        /// </summary>
        public static String getIPAddress()
        {
            string hostName = Dns.GetHostName();//获取本机名
            string IPString = String.Empty;
            System.Net.IPAddress[] addList = Dns.GetHostEntry(hostName).AddressList;
            foreach (IPAddress _IPAddress in addList)
            {
                if (_IPAddress.AddressFamily.ToString() == "InterNetwork")
                {
                    IPString = _IPAddress.ToString();
                    break;
                }
            }
            return IPString;
        }

        /// <summary>
        /// Same lookup as getIPAddress but collects every IPv4 address; returns null instead of an
        /// empty array when none is found.
        /// </summary>
        public static String[] getIPs()
        {
            ;//获取本机名
                List<string> IPs = new List<string>();
                string hostName=Dns.GetHostName();
                string IPString = String.Empty;
                System.Net.IPAddress[] addList = Dns.GetHostEntry(hostName).AddressList;
                foreach (IPAddress _IPAddress in addList)
                {
                    if (_IPAddress.AddressFamily.ToString() == "InterNetwork")
                    {
                        IPString = _IPAddress.ToString();
                        IPs.Add(IPString);
                    }
                }
                if (IPs.Count > 0)
                {
                    return IPs.ToArray();
                }
                return null;
        }
        #endregion
        #region 超时判断
        /// <summary>
        /// Waits for jugeOutTime to signal the given address, polling every 10 ms for ms*100
        /// rounds, so ms is effectively seconds: ms = 0.5 gives 50 rounds, about 500 ms. Returns
        /// true if the signal came before the rounds ran out, false otherwise.
        /// </summary>
        public static bool outTime(double ms,string Ip)
        {
            // With SoftwareTool.IsNoACK10 set no signal is awaited: the call pauses 20 ms and
            // reports success.
            if (SoftwareTool.IsNoACK10)
            {
                Thread.Sleep(20);
                return true;
            }
                // The flag must be reset and the address stored before polling, otherwise a signal
                // left over from an earlier wait would end this one at once.
                isoutTime = false;
                ip = Ip;
                int i = 0;
                for (i = 1; i <= ms * 100; i++)
                {
                    try
                    {
                        if (isoutTime)
                        {
                            break;
                        }
                            Thread.Sleep(10);
                    }
                    catch (Exception e1)
                    {
                        break;
                    }
                }
                return isoutTime;

        }

        /// <summary>
        /// Signals outTime only when the address matches the one it waits for, so replies from
        /// other devices do not end the wait.
        /// </summary>
        public static void jugeOutTime(string IP)
        {
            if (ip.Equals(IP))
            {
                isoutTime = true;
            }
        }

        /// <summary>
        /// Signals outTime whatever address it is waiting for.
        /// </summary>
        public static void jugeOutTime()
        {
                isoutTime = true;
        }
        #endregion
        #region Byte操作方法
        /// <summary>
        /// Concatenates two arrays into a new one; if one is null the other is returned itself, not
        /// copied, and two nulls give null. Export_AllFIR grows its buffer from an empty array this
        /// way.
        /// </summary>
        public static byte[] byteMerger(byte[] bt1, byte[] bt2)
        {
            if (bt1 == null && bt2 == null)
            {
                return null;
            }
            else if (bt1 == null)
            {
                return bt2;
            }
            else if (bt2 == null)
            {
                return bt1;
            }
            byte[] bt3=new byte[bt1.Length+ bt2.Length];
            Buffer.BlockCopy(bt1, 0, bt3, 0, bt1.Length);
            Buffer.BlockCopy(bt2, 0, bt3, bt1.Length, bt2.Length);
            return bt3;
        }
        /// <summary>
        /// Appends one byte by wrapping it in a one-element array.
        /// </summary>
        public static byte[] byteMerger_byte(byte[] bt1,byte bt2)
        {
            byte[] bt3 = new byte[1];
            bt3[0] = bt2;
            return UDP_tool.byteMerger(bt1, bt3);
        }
        /// <summary>
        /// Returns a new array of length bytes starting at index, or null when the range would run
        /// past the end; ParseFIR_lenth and ImportSyn_FIR split loaded files with it.
        /// </summary>
        public static byte[] byteCut(byte[] bytes,int index,int length)
        {
            if (bytes.Length >= length + index && index < bytes.Length)
            {
                byte[] bt1 = new byte[length];
                Buffer.BlockCopy(bytes, index, bt1, 0, length);
                return bt1;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Overwrites src in place with bytes starting at index and returns src; a negative index
        /// is treated as 0, and a block that would not fit leaves src unchanged.
        /// </summary>
        public static byte[] byteReplace(byte[] src,byte[] bytes,int index)
        {
            if (src == null && bytes == null)
            {
                return null;
            }
            else if (src == null)
            {
                return src;
            }
            else if (bytes == null)
            {
                return bytes;
            }
            if (index <0) { index = 0; }
            if (bytes.Length + index > src.Length)
            {
                return src;
            }
            for (int i = 0;i< bytes.Length;i++)
            {
                src[i + index] = bytes[i];
            }
            return src;
        }
        #endregion
        #region mac字节操作
        /// <summary>
        /// Formats bytes as upper-case two-digit hex joined by colons, e.g. {0x00,0x1A,0xFF}
        /// becomes "00:1A:FF"; null gives an empty string.
        /// </summary>
        public static string MACbyteToHexStr(byte[] bytes)
        {
            string MAC = "";
            if (bytes != null)
            {
                
                for (int i = 0;i< bytes.Length-1;i++)
                {
                    MAC += bytes[i].ToString("X2") + ":";
                }
                MAC += bytes[bytes.Length-1].ToString("X2");
            }
            return MAC;
        }
        /// <summary>
        /// Inverse of MACbyteToHexStr: each colon-separated part is parsed as hex and only its low
        /// byte kept, so "1FF" would become 0xFF.
        /// </summary>
        public static byte[] HexStrtoMac(string mac)
        {
            string[] macs = mac.Split(':');
            byte[] bs = new byte[macs.Length];
            for (int i = 0;i<bs.Length;i++)
            {
                long _byte= Convert.ToInt64(macs[i], 16);
                bs[i] =(byte)_byte;
            }
            return bs;
        }
        #endregion
        /// <summary>
        /// Lists the channel numbers a header applies to: Link 0 means the single channel in chx,
        /// and any other Link value is expanded by LinkFunction.getLinkTD.
        /// </summary>
        public static int[] getTDsforheader(structHeader header)
        {
            int tdnum = header.chx;
            int data_linkMode = header.Link;

            int[] TDs;
            if (data_linkMode == 0)
            {
                TDs = new int[1] { tdnum };
            }
            else
            {
                TDs = LinkFunction.getLinkTD(data_linkMode);
            }
            return TDs;
        }

        /// <summary>
        /// Debug print of bytes as signed values, so 200 shows as -56; null prints nothing, not
        /// even the label.
        /// </summary>
        public static void ShowByteS(byte[] bytes,string s)
        {
            string str = s + ":";
            if (bytes == null) return;
            foreach(byte b in bytes)
            {
                str = str + " " + ((sbyte)b);
            }
            Console.WriteLine(str);
        }
        /// <summary>
        /// Debug print in lower-case hex without padding, so 0x0A shows as "a".
        /// </summary>
        public static void ShowByteSHex(byte[] bytes, string s)
        {
            string str = s + ":";
            if (bytes == null) return;
            foreach (byte b in bytes)
            {
                str = str + " " + b.ToString("x");
            }
            Console.WriteLine(str);
        }
        /// <summary>
        /// Exports the device's sync block, followed by every channel filter when the device has
        /// filters, to a user-chosen .sd file. The sync bytes are read from QuanJu.BsTongbu once
        /// the reply flag is set; a missing reply or a missing filter shows the failure tip and
        /// saves nothing.
        /// </summary>
        public static void ExportSyn_FIR(Device_Info devi)
        {
            // In test mode demo data is exported instead and the device is never contacted.
            if (QuanJu.TestFalge) {
                DemoData.ExportData(devi);
                return;
            }
            // Clear the flag before sending so that only a reply to this request can end the wait
            // below.
            isReceiveSyn = false;
            UDP.setSendIP(devi.IP);
            UDP.sendSync();
            int i = 0;
            // Poll every 100 ms, at most 30 times, roughly 3 s in total.
            do
            {
                MainWindow.Sleep(100);
                i++;
            } while (!isReceiveSyn && i < 30);
            if (isReceiveSyn)
            {
                bool isHasFIR = Uesr.IsHasFIR(devi.FlowNum);
                byte[] SaveBytes = QuanJu.BsTongbu.ToArray();
                byte[] FIRbs = null;
                if (isHasFIR)
                {
                    FIRbs = UDP_tool.Export_AllFIR(devi.OutputTD);
                }
                // Save when the filters arrived or none were needed; isHasFIR with null FIRbs
                // means one channel did not answer.
                if (FIRbs != null||!isHasFIR)
                {
                    if (isHasFIR)
                    {
                        SaveBytes = UDP_tool.byteMerger(SaveBytes, FIRbs);
                    }
                    // When Savedata_Stream returns false no tip is shown at all.
                    if (Clipboard.Savedata_Stream(SaveBytes, "sd", "(*.sd)|*.sd"))
                    {
                        showTip(4, true);
                    }
                }
                else
                {
                    showTip(4, false);
                }
            }
            else
            {
                showTip(4, false);
            }
        }

        /// <summary>
        /// Requests each channel's filter (channels 0 to tdNum-1) in turn and concatenates them. It
        /// then appends a 16-byte trailer "FIR==&lt;per-channel length&gt;" padded with zero bytes,
        /// which ParseFIR_lenth reads back on import. Returns null as soon as one channel gives no
        /// reply within about 3 s.
        /// </summary>
        public static byte[] Export_AllFIR(int tdNum)
        {
            //存放滤波器
            byte[] FIR_bytes = new byte[] { };
            for (int i = 0; i < tdNum; i++)
            {
                // Cleared before each request so that the previous channel's reply cannot be taken
                // for this one.
                QuanJu.Copy_FIR = null;
                UDP.SendStruct(Gongneng.Qudaosanyin,Responsed.request,(byte)i, in_out_flag.FIR_outport,0,null);
                int j = 0;
                do
                {
                    MainWindow.Sleep(100);
                    j++;
                } while (QuanJu.Copy_FIR == null && j < 30);
                if (QuanJu.Copy_FIR != null)
                {
                    FIR_bytes = UDP_tool.byteMerger(FIR_bytes, QuanJu.Copy_FIR_bs);
                }
                else
                {
                    return null;
                }
            }
            // All channels are taken to be equal in size; e.g. 4 channels totalling 8192 bytes
            // give 2048, and the trailer becomes "FIR==2048" plus 7 zero bytes.
            int fir_lenth = FIR_bytes.Length / tdNum;
            // Specific devices store an encoded value instead: 2048 becomes 2048/2 - 1000 = 24
            // plus SoftwareTool.getFIRLen_flag(), which ParseFIR_lenth turns back into (24 + flag
            // + 1000 - flag) * 2 = 2048 when it accepts the flag.
            if (Uesr.IsSpecificDevice())
            {
                fir_lenth = fir_lenth / 2 - 1000;
                fir_lenth += SoftwareTool.getFIRLen_flag();
            }
            byte[] bs = Encoding.Default.GetBytes("FIR==" + fir_lenth);
            // Pad the text to exactly 16 bytes so the trailer sits at a fixed offset from the end
            // of the file.
            bs = byteMerger(bs, new byte[16 - bs.Length]);
            FIR_bytes = byteMerger(FIR_bytes, bs);
            //合并保存
            return FIR_bytes;
        }

        /// <summary>
        /// Loads an .sd or .txt file and writes it to the device: first the sync block, then one
        /// filter per channel, each send waiting for UDP.isSendSuccess. The file must match the
        /// device in channel count and in the name fields of its first 32 bytes; a device whose
        /// FlowNum is "B" may convert a non-matching file once the user agrees.
        /// </summary>
        public static void ImportSyn_FIR(Device_Info BDevi)
        {
            if (QuanJu.TestFalge)
            {
                DemoData.Importdata(BDevi);
                return;
            }
            byte[] syn_fir = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");
            // Files shorter than 32 bytes cannot hold the name block read below and are dropped
            // without a tip.
            if (syn_fir == null||syn_fir.Length<32)
            {
                return;
            }
            //对syn文件进行解析
            int syn_lenth = 0, TD = 0, fir_lenth = 0;
            UDP_tool.ParseFIR_lenth(syn_fir, out TD, out syn_lenth, out fir_lenth);
            int targetTD = BDevi.OutputTD;
            // TD is 0 when the file holds only a sync block, so the channel count is compared only
            // when filters are present.
            if(TD!=0&& TD!= targetTD)
            {
                TipTools.showFirmwareVersionTip();
                return;
            }
            //获取syn部分
            byte[] synbs = UDP_tool.byteCut(syn_fir,0,32);
            // The first 32 bytes are the sync block's name text; after trailing zero bytes are
            // removed at least 16 characters are needed, because ParseSynName reads fixed
            // positions up to index 14.
            string syn = Encoding.Default.GetString(synbs);
            string flowNum, version;
            int ModeNum2, V_Tag1, V_num;
            string V_devcie = syn.TrimEnd('\0');
            if (V_devcie.Length < 16)
            {
                showTip(4, false);
                return;
            }
            V_devcie = ParseSynName(V_devcie, out flowNum, out ModeNum2, out V_num, out V_Tag1, out version);
            // With flow "0" the mode number, V_Tag and flow must all match the device, and if
            // either side has V_num 111 the full version must match too; with any other flow, the
            // flow and the version prefix returned by ParseSynName must match.
            bool yn = false;
            if (flowNum.Equals("0"))
            {
                if (BDevi.ModeNumber.Equals(ModeNum2))
                {
                    if (BDevi.V_Tag.Equals(V_Tag1))
                    {
                        if (!BDevi.FlowNum.Equals(flowNum))
                        {
                            yn = false;
                        }
                        else if (BDevi.V_num == 111 || V_num == 111)
                        {
                            if (!BDevi.Version.Equals(version))
                            {
                                yn = false;
                            }
                            else
                            {
                                yn = true;
                            }
                        }
                        else
                        {
                            yn = true;
                        }
                    }
                }

            }
            else if ((!flowNum.Equals("0"))&& BDevi.FlowNum.Equals(flowNum)&&V_devcie.Equals(BDevi.V_devcie))
            {
                yn = true;
            }
            // Only a device with FlowNum "B" gets a second chance: after the user agrees,
            // VersionData.B_Device_Compatible rewrites the file and returns the new sync length,
            // and a length above 0 counts as compatible.
            if(BDevi.FlowNum.Equals("B")&&!yn)
            {
                if (!TipTools.showFirmwareVersionTip_ask())
                {
                    return;
                }
                syn_fir = VersionData.B_Device_Compatible(BDevi, syn_lenth,out syn_lenth, syn_fir);
                yn = syn_lenth > 0 ? true : false;
            }
            if (!yn)
            {
                TipTools.showFirmwareVersionTip();
                return;
            }
            bool isComplete = false;
            
            if (yn)
            {
                // Link settings are cleared and UDP.isRefresh is off for the whole write; refresh
                // is switched back on at the end whatever the outcome.
                LinkFunction.Clear_Link();
                UDP.isRefresh = false;
                MainWindow.Sleep(50);
                byte[] syn1 = UDP_tool.byteCut(syn_fir,0, syn_lenth);
                // Reset before each send so waitSendSuccess only sees the confirmation for this
                // packet; the sync block gets up to 3 s.
                UDP.isSendSuccess = false;
                UDP.SendStruct(Gongneng.Tongbuxinxi, 0, syn1);
                waitSendSuccess(3);
                if (UDP.isSendSuccess)
                { 
                isComplete = true;
                for (int i = 0; i < TD; i++)
                {
                    MainWindow.Sleep(20);
                    // Channel i's filter starts right after the sync block, at syn_lenth + i *
                    // fir_lenth.
                    byte[] FIR = UDP_tool.byteCut(syn_fir, syn_lenth +i* fir_lenth, fir_lenth);
                    // A 2048-byte filter sent to a device with V_num 116 or above is prefixed with
                    // 32 zero bytes.
                    if (FIR.Length == 2048 && BDevi.V_num >= 116)
                    {
                        FIR = UDP_tool.byteMerger(new byte[32], FIR);
                    }
                        UDP.isSendSuccess = false;
                    UDP.SendStruct(Gongneng.Qudaosanyin, (byte)i, in_out_flag.FIR_outport, 0, FIR);
                        // Each filter gets up to 4 s; the first unconfirmed send stops the loop
                        // and the import is reported as failed.
                        waitSendSuccess(4);
                        isComplete = true;
                        if (!UDP.isSendSuccess)
                        {
                            isComplete = false;
                            break;
                        }
                }
                }
                // Only when every packet was confirmed is the new sync state applied locally, with
                // switching turned off around RD_All.setSync.
                if (isComplete)
                {
                    LinkFunction.sendSwitch(false);
                    RD_All.setSync(syn1, (short)BDevi.ModeNumber);
                    LinkFunction.sendSwitch(true);
                }
            }
            showTip(4, isComplete);
            UDP.isRefresh = true;
        }
        /// <summary>
        /// Parses the fixed-position name text of a sync block. If index 7 is not '-', Version is
        /// the 6 characters from index 9 and V_Tag the hex at indices 6–7; otherwise Version is the
        /// 7 characters from index 8 and V_Tag the hex of its first two. V_num is Version's last
        /// three characters as a number (0 if not numeric). Returns Version without them, e.g.
        /// "1A00116" gives V_Tag 26, V_num 116 and "1A00".
        /// </summary>
        public static string ParseSynName(string SynName, out  string FlowNum, out int ModeNum,out int V_num,out int V_Tag,out string Version)
        {
            bool flag = false;
            if (!SynName.Substring(7, 1).Equals("-"))
            {
                flag = true;
            }
            int num = -1;
            try
            {
                if (flag)
                {
                    Version = SynName.Substring(9, 6);
                    V_Tag = Convert.ToInt32(SynName.Substring(6, 2), 16);
                }
                else
                {
                    Version = SynName.Substring(8, 7);
                    V_Tag = Convert.ToInt32(Version.Substring(0, 2), 16);
                }
                int.TryParse(Version.Substring(Version.Length - 3, 3), out num);
            }
            catch (Exception e)
            {
                V_Tag = 112;
                Version = "";
            }
            V_num = num;
            FlowNum = SynName.Substring(5, 1);
            // A zero character in the flow position is read as flow "0".
            FlowNum = FlowNum.Replace('\0', '0');
            int num4 = 0;
            // Mode number is hundreds plus units: for flow "0" from the two-character fields at
            // indices 2–3 and 5–6, otherwise from the single characters at indices 2 and 4; e.g.
            // "2" and "2" give 202. A field that is not numeric adds 0.
            if (FlowNum.Equals("0"))
            {
                if (int.TryParse(SynName.Substring(2, 2), out num))
                {
                    num4 = num * 100;
                }
                if (int.TryParse(SynName.Substring(5, 2), out num))
                {
                    num4 += num;
                }
            }
            else
            {
                if (int.TryParse(SynName.Substring(2, 1), out num))
                {
                    num4 = num * 100;
                }
                if (int.TryParse(SynName.Substring(4, 1), out num))
                {
                    num4 += num;
                }
            }
            ModeNum = num4;
            string Vname = "";
            if (Version.Length > 3)
            {
                Vname = Version.Substring(0, Version.Length - 3);
            }
            return Vname;
        }

        /// <summary>
        /// Splits a loaded file into sync block and filters; the last 16 bytes may hold the "FIR=="
        /// trailer, giving the per-channel filter length (2048 when absent or unreadable). Example:
        /// a 100-byte sync block whose byte 4 is '2', two 2048-byte filters and the trailer make
        /// 4212 bytes. getSynLenth gives 4212 - 4096 = 116, minus 16 is 100, and TD = (4212 - 100)
        /// / 2048 = 2, the trailer lost in integer division.
        /// </summary>
        public static void ParseFIR_lenth(byte[] bs, out int TD, out int syn_lenth,out int fir_lenth)
        {
            //判断滤波器
            byte[] FIRbs = UDP_tool.byteCut(bs, bs.Length - 16, 16);
            string FIR_lenth = Encoding.Default.GetString(FIRbs);
            string FIR_B = FIR_lenth.TrimEnd('\0');
            int FIR_real = 2048;

            if (FIR_B.StartsWith("FIR==") && FIR_B.Length > 5)
            {
                if (!int.TryParse(FIR_B.Substring(5), out FIR_real))
                {
                    FIR_real = 2048;
                }
                // Values below 2048 are taken as the encoded form from Export_AllFIR and decoded
                // only when SoftwareTool.VerifyDFlag accepts the hundreds part.
                if (FIR_real < 2048)
                {
                    bool yn= SoftwareTool.VerifyDFlag(FIR_real / 100);
                    //バージョンをスキップし、長さを取得
                    if (yn)
                    {
                        FIR_real = (FIR_real + 1000-SoftwareTool.getFIRLen_flag()) * 2;
                    }
                }
            }
            fir_lenth = FIR_real;
            syn_lenth = bs.Length;
            // Files of 2048 bytes or less are treated as a sync block alone, which gives TD 0.
            if (bs.Length > 2048)
            {
                //根据滤波器长度确定同步参数长度
                UDP_tool.getSynLenth(bs, fir_lenth, out syn_lenth);
                // Without a channel-count digit in the name, the sync length is the remainder
                // after whole filters, e.g. 4212 % 2048 = 116, which still includes the trailer.
                if (syn_lenth < 0)
                {
                    syn_lenth = bs.Length % fir_lenth;
                }
                if (FIR_B.StartsWith("FIR=="))
                {
                    syn_lenth = syn_lenth - 16;
                }
            }
            TD = (bs.Length - syn_lenth) / fir_lenth;
        }

        /// <summary>
        /// Reads the channel count from the name block: when byte 5 is an ASCII letter and byte 4 a
        /// digit from 1 to 8, the sync length is the file length minus that many filters; otherwise
        /// it stays -1 so the caller falls back.
        /// </summary>
        public static void getSynLenth(byte[] bs, int FirLen, out int syn_lenth)
        {
            syn_lenth = -1;
            if ((bs[5] >= 'A' && bs[5] <= 'Z') || (bs[5] >= 'a' && bs[5] <= 'z'))
            {
                if (bs[4] > '0' && bs[4] < '9')
                {
                    syn_lenth = bs.Length - (bs[4] - '0') * FirLen;
                }

            }
        }

        /// <summary>
        /// Shows a localized success or failure message from the first merged resource dictionary;
        /// MainWindow.TipMessage gets 2 for success and 1 for failure. TipIndex.tip uses fixed
        /// English text, and an unknown index shows an empty message.
        /// </summary>
        public static void showTip(int tipIndex,bool yn)
        {
            ResourceDictionary r = Application.Current.Resources.MergedDictionaries[0];
            string tip = "";
            int _yn= 1;
            if (yn)
            {
                _yn = 2;
            }
            switch (tipIndex)
            {
                case TipIndex.copy:
                    if (yn)
                    {
                        tip = (string)r["Copy_successful"];
                    }
                    else
                    {
                        tip = (string)r["Copy_failure"];
                    }
                    break;
                case TipIndex.paste:
                    if (yn)
                    {
                        tip = (string)r["paste_successful"];
                    }
                    else
                    {
                        tip = (string)r["paste_failure"];
                    }
                    break;
                case TipIndex.import:
                    if (yn)
                    {
                        tip = (string)r["import_successful"];
                    }
                    else
                    {
                        tip = (string)r["import_failure"];
                    }
                    break;
                case TipIndex.export:
                    if (yn)
                    {
                        tip = (string)r["export_successful"];
                    }
                    else
                    {
                        tip = (string)r["export_failure"];
                    }
                    break;
                case TipIndex.tip:
                    if (yn)
                    {
                        tip = "Successful";
                    }
                    else
                    {
                        tip = "Failure";
                    }
                    break;
            }
            MainWindow.TipMessage(_yn, tip);
        }

        /// <summary>
        /// The parameter is in seconds: polls every 20 ms, so 3 gives 150 polls. The do-while
        /// always sleeps at least once, even when the flag is already set.
        /// </summary>
        public static void waitSendSuccess(int ms)
        {
            ms = ms * 1000 / 20;
            int index = 0;
            do
            {
                MainWindow.Sleep(20);
                index++;
            } while (index < ms && !UDP.isSendSuccess);
        }
        /// <summary>
        /// Same wait as waitSendSuccess, but on UDP.IsResponse.
        /// </summary>
        public static void waitResponse(int ms)
        {
            ms = ms * 1000 / 20;
            int index = 0;
            do
            {
                MainWindow.Sleep(20);
                index++;
            } while (index < ms && !UDP.IsResponse);
        }
        public static void ShowTime(string str)
        {
            Console.WriteLine(str + ": " + DateTime.Now.TimeOfDay.ToString());
        }
        /// <summary>
        /// Whole seconds derived from the current local ticks: subtract a fixed tick offset, divide
        /// by 10,000,000 ticks per second, subtract a further 28800 seconds, then truncate to int.
        /// </summary>
        public static int getTicks_S()
        {
            long _ticks= DateTime.Now.Ticks;
            _ticks = (_ticks - 621355968000000000L) / 10000000L - 28800L; //获取相对时间戳
            return (int)_ticks;
        }
        /// <summary>
        /// Debug scan: pings hosts 1 to 254 of a fixed subnet one after another with a 60 ms
        /// timeout and a 1-byte payload, printing each result between two timestamps.
        /// </summary>
        public static void pingIP()
        {
            UDP_tool.ShowTime("开始时间");
            Ping p1 = new Ping();
            for (int i = 1; i < 255; i++)
            {
                string ip = "192.168.0." + i.ToString();
                PingReply reply = p1.Send(ip, 60, new byte[1]);
                if (reply.Status == IPStatus.Success)
                {
                    Console.WriteLine(reply.Address+" --- IP地址主机名"+i);
                }
                else
                {
                    Console.WriteLine(ip + " --- pin 不通");
                }
            }
            UDP_tool.ShowTime("结束时间");
        }
        /// <summary>
        /// Asks the router through UPnP for a static TCP mapping of port 54544 to a fixed internal
        /// host; any exception is caught and discarded, so a failure is silent to the caller.
        /// </summary>
        public static void InitUPNP()
        {
            try
            {
                UPnPNATClass upnpnat = new UPnPNATClass();

                if (upnpnat.StaticPortMappingCollection == null)
                {
                    Console.WriteLine(" 未检测到路由器 或 不支持 "); //没有可用的映射
                }
                upnpnat.StaticPortMappingCollection.Add(54544, "TCP", 54544, "192.168.0.135", true, "TCPCS");

            }
            catch (Exception ex)
            {
            }

        }
    }
    /// <summary>
    /// Indices accepted by showTip's switch.
    /// </summary>
    class TipIndex
    {
        public const int copy = 0;
        public const int paste = 1;
        public const int import = 2;
        public const int export = 3;
        public const int tip = 4;
    }
}
