/*
 * Holds one device's serial-number record for data binding. InitData fills it either from a
 * device-list entry or from the device's reply structure. RequestData asks the device at IP for
 * that reply, and SendData packs the current values back into a Remote_server_struct and sends it.
 * Both send methods return early until IP holds a real address, so an InitData call has to come
 * first. The raw MCU identifier bytes from the last reply are kept so that SendData writes them
 * back unchanged.
 */
using System;
using System.ComponentModel;

using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 一台设备的序列号信息(序列号、型号、运行时间、唯一识别码)
    /// </summary>
    public class SerialNumber_Info : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// The "---" placeholder doubles as a marker: RequestData and SendData return without
        /// sending while IP still holds it.
        /// </summary>
        private string ip = "---";
        private string mac = "---";
        private string serialNumber = "---";
        private string machine_type = "---";
        private string identifier = "---";
        private uint runTime = 0;
        private byte[] mcu_identifier = new byte[12];

        public string IP { get { return ip; } set { ip = value; OnPropertyChanged("IP"); } }
        public string MAC { get { return mac; } set { mac = value; OnPropertyChanged("MAC"); } }
        public string SerialNumber { get { return serialNumber; } set { serialNumber = value; OnPropertyChanged("SerialNumber"); } }
        public string Machine_type { get { return machine_type; } set { machine_type = value; OnPropertyChanged("Machine_type"); } }
        /// <summary>
        /// MCU唯一识别码
        /// </summary>
        public string Identifier { get { return identifier; } set { identifier = value; OnPropertyChanged("Identifier"); } }
        /// <summary>
        /// 运行时间(分钟)
        /// </summary>
        public uint RunTime
        {
            get { return runTime; }
            // RunTimeString has no backing field or setter, so this setter also raises its change;
            // otherwise bound run-time text would not refresh.
            set { runTime = value; OnPropertyChanged("RunTime"); OnPropertyChanged("RunTimeString"); }
        }

        public byte Max_temp_chx { get; set; }
        public byte Max_temp_data { get; set; }
        public byte Amplifier_State { get; set; }

        /// <summary>
        /// 运行时间显示 xx h xx min
        /// </summary>
        public string RunTimeString
        {
            get
            {
                if (runTime == 0)
                    return "---";
                // Minutes are split by integer division, e.g. 125 gives 125/60 = 2 and 125%60 = 5,
                // shown as "2h 5min".
                return (runTime / 60) + "h " + (runTime % 60) + "min";
            }
        }

        /// <summary>
        /// 由设备列表信息初始化
        /// </summary>
        public void InitData(Device_Info deive)
        {
            if (deive == null)
                return;
            IP = deive.IP;
            MAC = deive.MAC;
            // Name is preferred over Model; when both are null, Machine_type keeps its previous
            // value.
            if (deive.Name != null)
                Machine_type = deive.Name;
            else if (deive.Model != null)
                Machine_type = deive.Model;
        }

        /// <summary>
        /// 由设备回复的序列号结构初始化
        /// </summary>
        public void InitData(Remote_server_struct Rss)
        {
            if (Rss.ip_data != null)
                IP = Rss.ip_data[0] + "." + Rss.ip_data[1] + "." + Rss.ip_data[2] + "." + Rss.ip_data[3];
            if (Rss.mac_data != null)
                MAC = UDP_tool.MACbyteToHexStr(Rss.mac_data);
            if (Rss.serial_number != null)
                SerialNumber = Clipboard.BytestoString(Rss.serial_number);
            if (Rss.Machine_type != null)
                Machine_type = Clipboard.BytestoString(Rss.Machine_type);
            if (Rss.mcu_identifier != null)
            {
                mcu_identifier = Rss.mcu_identifier;
                // Each byte becomes two hex digits with the dashes removed, e.g. {0x0A,0x1B} gives
                // "0A1B"; the byte array itself stays in mcu_identifier for SendData.
                Identifier = BitConverter.ToString(Rss.mcu_identifier).Replace("-", "");
            }
            // These value fields are copied without a check, so every reply overwrites them.
            Max_temp_chx = Rss.max_temp_chx;
            Max_temp_data = Rss.max_temp_data;
            Amplifier_State = Rss.Amplifier_State;
            RunTime = Rss.run_time;
        }

        /// <summary>
        /// 向设备请求序列号信息
        /// </summary>
        public void RequestData()
        {
            if (MAC.Contains("mac") || IP == null || IP.Equals("---"))
                return;
            UDP.setSendIP(IP);
            UDP.SendStruct(Struct_test.Gongneng.请求序列号71, Struct_test.Responsed.调试需要回复2, (byte)0, Struct_test.in_out_flag.INT, 0, null);
        }

        /// <summary>
        /// 将序列号及运行时间写入设备
        /// </summary>
        public void SendData()
        {
            if (MAC.Contains("mac") || IP == null || IP.Equals("---"))
                return;
            Remote_server_struct rss = new Remote_server_struct();
            rss.ip_data = new byte[4];
            // Each parsable octet is stored; a missing or non-numeric part leaves its byte 0, so
            // "192.168.1" is sent as 192.168.1.0.
            string[] ips = IP.Split('.');
            for (int i = 0; i < 4 && i < ips.Length; i++)
            {
                byte b;
                if (byte.TryParse(ips[i], out b))
                    rss.ip_data[i] = b;
            }
            rss.mac_data = new byte[6];
            // Accepts both colon- and dash-separated forms; a part that is not hex leaves its byte
            // 0 because the FormatException is swallowed.
            string[] macs = MAC.Split(':', '-');
            for (int i = 0; i < 6 && i < macs.Length; i++)
            {
                try { rss.mac_data[i] = Convert.ToByte(macs[i], 16); } catch (FormatException) { }
            }
            // Null strings are replaced by empty ones before being turned into 32-length fields.
            rss.serial_number = Clipboard.getBytes4Str(SerialNumber ?? "", 32);
            rss.Machine_type = Clipboard.getBytes4Str(Machine_type ?? "", 32);
            rss.run_time = RunTime;
            rss.max_temp_chx = Max_temp_chx;
            rss.max_temp_data = Max_temp_data;
            rss.Amplifier_State = Amplifier_State;
            rss.mcu_identifier = mcu_identifier;

            // The target address is set right before sending, so the write goes to this record's
            // device.
            UDP.setSendIP(IP);
            UDP.SendStruct(Struct_test.Gongneng.serial_number_work_time_reset_code, (byte)0, rss);
        }
    }
}
