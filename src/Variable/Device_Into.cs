/*
 * Device_Info holds what the UI shows for one device and notifies bindings through PropertyChanged
 * when most of its properties change. It can be filled from a device status struct plus an IP,
 * from saved group entries, from a config item, or by copying another Device_Info. Setting Name to
 * a string longer than 16 characters parses fixed character positions into Model, Version, V_Tag,
 * V_num, FlowNum and Line_mode. InputTD and OutputTD each recompute ModeNumber and TDString.
 * Handlers are stored in lc, which is updated with compare-and-swap loops.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Device_Info类,存储需要显示的设备信息,通过ID唯一索引.
    /// </summary>
    public class Device_Info : INotifyPropertyChanged
    {
        private int id;//ID号
        private string name;//显示名称
        private string autoName;//设备名称
        private string model;//机型名称
        private string flowNum;//流程代号
        /// <summary>
        /// Starts at -1 and changes only through the Name parser, which stores 0 when the selected
        /// character is not a digit.
        /// </summary>
        private int line_mode=-1;//线路算法
        /// <summary>
        /// The default -1 is the same value the State_num setter treats as "no state", so assigning
        /// -1 to a new object changes nothing and State stays null.
        /// </summary>
        private int state_num = -1;//运行状态（数值）
        private string state;//运行状态
        private int maxGain;//最大增益
        private int inputTD;//输入通道数
        private int outputTD;//输出通道数
        private string tdString;//输出输入通道数字符串
        /// <summary>
        /// Derived as inputTD * 100 + outputTD. For example, 4 inputs and 8 outputs give 408.
        /// </summary>
        public int ModeNumber{ get; set; }//线路模式代码
        private bool online;//设备是否在线
        private string mac;//mac地址
        private string ip;//IP地址
        private string version;//固件版本号
        /// <summary>
        /// Backing delegate for the PropertyChanged event. The add and remove accessors replace it
        /// atomically, and OnPropertyChanged invokes it.
        /// </summary>
        private PropertyChangedEventHandler lc;

        /// <summary>
        /// ID号
        /// </summary>
        public int ID
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("ID");
                }
            }
        }
        /// <summary>
        /// 显示名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    // Names of 16 characters or fewer are stored without parsing. Unlike most
                    // setters here, Name raises no PropertyChanged of its own, only those raised
                    // by the derived properties it sets.
                    if (name.Length > 16)
                    {
                        // Model is every character from index 16 on, so a 20-character name gives
                        // a 4-character Model.
                        Model = name.Substring(16, name.Length - 16);
                        // setVersion reads indexes 6 to 15, which the length check above
                        // guarantees exist.
                        setVersion(name);
                        // The character at index 5 chooses where the line mode digit is read:
                        // index 4 when it is "0", otherwise index 3.
                        FlowNum =  name.Substring(5, 1);
                        int num_line = 0;
                        if (FlowNum.Equals("0"))
                        {
                            // If parsing fails, TryParse leaves num_line at 0, so a non-digit
                            // gives Line_mode 0.
                            Int32.TryParse(name.Substring(4, 1), out num_line);
                        }
                        else
                        {
                            Int32.TryParse(name.Substring(3, 1), out num_line);
                        }
                        Line_mode = num_line;
                    }

                }
            }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string AutoName
        {
            get { return autoName; }
            set
            {
                if (autoName != value)
                {
                    autoName = value;
                    OnPropertyChanged("AutoName");
                }
            }
        }
        /// <summary>
        /// 机型名称
        /// </summary>
        public string Model
        {
            get { return model; }
            set
            {
                if (model != value)
                {
                    model = value;
                    OnPropertyChanged("Model");
                }
            }
        }
        /// <summary>
        /// 流程代号
        /// </summary>
        public string FlowNum
        {
            get { return flowNum; }
            set
            {
                // FlowNum, MaxGain and Line_mode store the value without raising PropertyChanged.
                if (flowNum != value)
                {
                    flowNum = value;
                }
            }
        }
        /// <summary>
        /// 固件版本号
        /// </summary>
        public string V_devcie { get; set; }
        /// <summary>
        /// 用于固件更新 3
        /// </summary>
        public int V_num { get; set; }
        /// <summary>
        /// 用于固件更新2;
        /// </summary>
        public int V_Tag { get; set; }
        /// <summary>
        /// 最大增益
        /// </summary>
        public int MaxGain
        {
            get { return maxGain; }
            set
            {
                if (maxGain!=value)
                {
                    maxGain = value;
                }
            }
        }
        /// <summary>
        /// 输入通道数
        /// </summary>
        public int InputTD
        {
            get { return inputTD; }
            set
            {
                if (inputTD != value)
                {
                    inputTD = value;
                    // Both derived values use the other channel count as it is now. Setting
                    // InputTD = 4 while outputTD is still 0 gives 400 and "4IN-0OUT" until
                    // OutputTD is set too.
                    this.ModeNumber = inputTD * 100 + outputTD;
                    this.TDString = InputTD + "IN-" + OutputTD + "OUT";
                }
            }
        }
        /// <summary>
        /// 输出通道数
        /// </summary>
        public int OutputTD
        {
            get { return outputTD; }
            set
            {
                if (outputTD != value)
                {
                    outputTD = value;
                    // Setting the same count again skips this, so a TDString assigned directly
                    // stays until a count actually changes.
                    this.ModeNumber = inputTD * 100 + outputTD;
                    this.TDString = InputTD + "IN-" + OutputTD + "OUT";
                }
            }
        }
        /// <summary>
        /// 输出输入通道字符串
        /// </summary>
        public string TDString
        {
            get { return tdString; }
            set
            {
                if (tdString != value)
                {
                    tdString = value;
                    OnPropertyChanged("TDString");
                }
            }
        }
        /// <summary>
        /// 线路算法
        /// </summary>
        public int Line_mode
        {
            get { return line_mode; }
            set
            {
                if(line_mode!=value)
                {
                    line_mode = value;
                }
            }
        }
        /// <summary>
        /// 运行状态（数值）
        /// </summary>
        public int State_num
        {
            get { return state_num; }
            set
            {
                if (state_num != value)
                {
                    state_num = value;
                        // The cast to byte keeps only the low 8 bits in an unchecked context. Enum
                        // ToString gives the member name, or the number if no member matches.
                        if (state_num == -1)
                        {
                            State = " ";
                        }
                        else
                        {
                            State = ((Struct_test.Jiqizhuangtai)(byte)state_num).ToString();
                        }
                    // State is updated first, so its PropertyChanged fires before the one for
                    // State_num.
                    OnPropertyChanged("State_num");
                }
            }
        }
        /// <summary>
        /// 运行状态
        /// </summary>
        public string State
        {
            get { return state; }
            set
            {
                if (state != value)
                {
                    state = value;
                    OnPropertyChanged("State");
                }
            }
        }
        /// <summary>
        /// online
        /// </summary>
        public bool Online
        {
            get { return online; }
            set
            {
                if (online != value)
                {
                    online = value;
                    OnPropertyChanged("Online");
                }
            }
        }
        /// <summary>
        /// mac地址
        /// </summary>
        public string MAC
        {
            get { return mac; }
            set
            {
                if (mac != value)
                {
                    mac = value;
                    OnPropertyChanged("MAC");
                }
            }
        }
        /// <summary>
        /// IP地址
        /// </summary>
        public string IP
        {
            get { return ip; }
            set
            {
                if (ip != value)
                {
                    ip = value;
                    OnPropertyChanged("IP");
                }
            }
        }
        /// <summary>
        /// 固件版本号
        /// </summary>
        public string Version
        {
            get { return version; }
            set
            {
                if (version!=value)
                {
                    version = value;
                    // V_devcie drops the last three characters, so "1234567" gives "1234". A
                    // version shorter than three characters makes Substring throw here.
                    V_devcie = version.Substring(0, version.Length - 3);
                    OnPropertyChanged("Version");
                }
            }
        }
        /// <summary>
        /// 最后发现时间
        /// </summary>
        public DateTime FindTime { get; set; }

        public Device_Info()
        {
            // Records when the device was found. The list and group constructors set it only when
            // their input is usable, so it can stay at DateTime's default.
            FindTime = DateTime.Now;
        }
        /// <summary>
        /// 使用存储备用信息初始化
        /// </summary>
        /// <param name="sgi_ls"></param>
        public Device_Info(List<SaveGroup_Info> sgi_ls)
        {
            // For a null or empty list every field keeps its default. Otherwise only the first
            // entry supplies identity, and the number of entries becomes OutputTD.
            if (sgi_ls != null && sgi_ls.Count > 0)
            {
                FindTime = DateTime.Now;
                this.AutoName = sgi_ls[0].Name;
                this.MAC = sgi_ls[0].MAC;
                this.Model = sgi_ls[0].Model;
                this.IP = sgi_ls[0].IP;
                // With InputTD still 0, ModeNumber becomes the entry count, for example 3 for
                // three entries.
                this.OutputTD = sgi_ls.Count;
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="groupInfo"></param>
        public Device_Info(Group_Info groupInfo )
        {
            // A null groupInfo leaves every field at its default.
            if(groupInfo!=null)
            {
                FindTime = DateTime.Now;
                this.AutoName = groupInfo.SGInfo.Name;
                this.MAC = groupInfo.SGInfo.MAC;
                this.Model = groupInfo.SGInfo.Model;
                this.IP = groupInfo.SGInfo.IP;
                this.OutputTD = groupInfo.SGInfo.OutTD;
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="ce"></param>
        public Device_Info(ConfingItems_E ce)
        {
            // ce is used without a null check. TDString is assigned here but is rebuilt by the
            // InputTD and OutputTD setters whenever either count differs from its current value.
            AutoName = ce.C_name;
            this.Model = ce.C_mode;
            this.TDString = ce.C_chNum; 
            this.MAC = ce.C_mac;
            this.IP = ce.C_IP;
            this.Version = ce.C_V;
            this.FindTime = ce.C_Time;
            this.InputTD = ce.C_Input;
            this.OutputTD = ce.C_Output;
            this.V_Tag = ce.C_V_Tag;
            this.V_num = ce.C_V_num;
            this.MaxGain = ce.C_Maxgain;
            this.FlowNum = ce.C_flowNum;
        }
        /// <summary>
        /// Device_info 初始化
        /// </summary>
        /// <param name="basic">设备状态信息</param>
        /// <param name="ip">地址位置</param>
        public Device_Info(Struct_test.Basic_information basic,string ip)
        {
            this.FindTime = DateTime.Now;
            // MAC is set only here, so later calls to setDevice_Info keep the MAC from
            // construction.
            this.MAC = Udp.UDP_tool.MACbyteToHexStr(basic.Local_mac_address);
            setDevice_Info(basic, ip);
        }
        /// <summary>
        /// Device_info 初始化  localAll.
        /// </summary>
        /// <param name="basic">设备状态信息</param>
        /// <param name="ip">地址位置</param>
        public void setDevice_Info(Struct_test.Basic_information basic, string ip)
        {
            // The byte arrays are decoded with the system default encoding, and trailing NUL
            // padding is trimmed. Name is assigned first, so its parse fills Model, Version and
            // the tags before the other fields.
            this.Name = Encoding.Default.GetString(basic.Machine_name).TrimEnd((Char)0);
            this.AutoName = Encoding.Default.GetString(basic.Auto_name).TrimEnd((Char)0);
            this.MaxGain = basic.Gain_max;
            this.InputTD = basic.Analog_signal_Input_chx;
            this.OutputTD = basic.Output_chx;
            // A machine state of 4 is shown as 3. Every other value is passed to State_num
            // unchanged.
            this.State_num = basic.Machine_state==4?3:basic.Machine_state;
            this.IP = ip;
            // Any device refreshed from a status struct is marked online.
            this.Online = true;
        }
        /// <summary>
        /// 从设备列表中初始化
        /// </summary>
        /// <param name="dev"></param>
        public void initDevice_Info(Device_Info dev)
        {
            // Copies stored fields, but not Name, State_num, State or Line_mode. ModeNumber and
            // V_devcie change only through the InputTD, OutputTD and Version setters when those
            // values differ.
            this.AutoName = dev.AutoName;
            this.Model = dev.Model;
            this.TDString = dev.TDString;
            this.MAC = dev.MAC;
            this.IP = dev.IP;
            this.Version = dev.Version;
            this.FindTime = dev.FindTime;
            this.InputTD = dev.InputTD;
            this.OutputTD = dev.OutputTD;
            this.V_Tag = dev.V_Tag;
            this.V_num = dev.V_num;
            this.MaxGain = dev.MaxGain;
            this.FlowNum = dev.FlowNum;
            Online = dev.Online;
        }
        /// <summary>
        /// 设置Version
        /// </summary>
        /// <param name="name"></param>
        private void setVersion(string name)
        {
            bool Isn = false;
            // The character at index 7 chooses between two layouts: anything other than "-" means
            // a 6-character version at index 9, and "-" means a 7-character version at index 8.
            if (!name.Substring(7, 1).Equals("-"))
            {
                Isn = true;
            }
            try
            {
                if (Isn)
                {
                    this.Version = name.Substring(9, 6);
                    // The two characters at index 6 are read as hexadecimal, so "1A" gives 26.
                    V_Tag = Convert.ToInt32(name.Substring(6, 2), 16);
                }
                else
                {
                    this.Version = name.Substring(8, 7);
                    // In this layout V_Tag comes from the first two characters of the version
                    // itself, again as hexadecimal.
                    V_Tag = Convert.ToInt32(Version.Substring(0, 2), 16);
                }
                int tagUI;
                // The last three characters are read as a decimal number, so a version ending in
                // "123" gives V_num 123. A non-number gives 0.
                Int32.TryParse(Version.Substring(Version.Length - 3, 3), out tagUI);
                V_num = tagUI;
            }
            catch (Exception)
            {
            }
        }

        #region INotifyPropertyChanged 成员

        /// <summary>
        /// Device_Info属性改变事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Each pass takes a snapshot of lc, builds the combined delegate, and stores it
                // only if lc still equals the snapshot. Otherwise it retries with the newer value,
                // so a handler added at the same moment on another thread is not lost.
                PropertyChangedEventHandler ph, cm;
                ph = lc;
                do
                {
                    cm = ph;
                    PropertyChangedEventHandler tm = (PropertyChangedEventHandler)

System.Delegate.Combine(cm, value);

                    ph = System.Threading.Interlocked.CompareExchange(ref lc, tm, cm);

                } while (ph != cm);
            }

            remove
            {
                // Works like add but with Delegate.Remove. Removing a handler that is not
                // subscribed leaves the list unchanged.
                PropertyChangedEventHandler ph, cm;
                ph = lc;
                do
                {
                    cm = ph;
                    PropertyChangedEventHandler tm = (PropertyChangedEventHandler)

System.Delegate.Remove(cm, value);

                    ph = System.Threading.Interlocked.CompareExchange(ref lc, tm, cm);

                } while (ph != cm);
            }

        }
        /// <summary>
        /// 属性改变
        /// </summary>
        /// <param name="propertyName"></param>
        protected internal virtual void OnPropertyChanged(String propertyName)

{

            // With no subscribers nothing is raised.
            if (lc != null)
            {
                // Passes this object as sender with the literal property name, which must match
                // the property name for bindings to refresh.
                lc(this, new PropertyChangedEventArgs(propertyName));
            }

        }
        #endregion
    }
}
