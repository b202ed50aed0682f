/*
 * Represents one output channel of one device in a universal control list. Each setter rounds and
 * clamps its value, raises change notification and, once IsSyn is true, sends the value to the
 * device at IP. requestData reads the device's current volume, mute and delay before setting
 * IsSyn, so loading those values does not echo them back. While QuanJu.TestFalge is set, nothing
 * is sent and requestData only marks the item as synced.
 */
using System;
using System.ComponentModel;
using 上位机控制程序1.Udp;
using static 上位机控制程序1.Struct_test;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 通用控制的一项：一台设备的一路输出（静音、延时、音量）
    /// 值改变时直接发送给该设备
    /// </summary>
    public class Universal_ItemInfo : INotifyPropertyChanged
    {
        private int classId = 0;
        private bool mute = false;
        private double vol = 0;
        private double delay = 0;

        /// <summary>
        /// 最大音量
        /// </summary>
        public double maxVol = 18;
        /// <summary>
        /// 最大延时(ms)
        /// </summary>
        public double maxDelay = 20;

        /// <summary>
        /// 是否已从设备读到数据（读到之前不发送）
        /// </summary>
        public bool IsSyn { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string Name { get; set; }
        public string IP { get; set; }
        public string MAC { get; set; }
        /// <summary>
        /// 通道
        /// </summary>
        public int CH { get; set; }

        /// <summary>
        /// 界面ID {0 静音,1 延时,2 音量}
        /// </summary>
        public int ClassId
        {
            get { return classId; }
            set
            {
                if (classId != value)
                {
                    classId = value;
                    OnPropertyChanged("ClassId");
                }
            }
        }

        public bool Mute
        {
            get { return mute; }
            set
            {
                if (mute != value)
                {
                    mute = value;
                    OnPropertyChanged("Mute");
                    // Before the first successful read, only the stored value changes; nothing is
                    // sent.
                    if (IsSyn)
                        sendMute();
                }
            }
        }

        public double Vol
        {
            get { return vol; }
            set
            {
                // Rounded to one decimal, then clamped to -80..maxVol; e.g. 20.04 with maxVol 18
                // becomes 20.0, then 18. The comparison uses the rounded value, so changes that
                // round away raise no notification and send no packet.
                double v = Math.Round(value, 1);
                if (v > maxVol) v = maxVol;
                if (v < -80) v = -80;
                if (vol != v)
                {
                    vol = v;
                    OnPropertyChanged("Vol");
                    if (IsSyn)
                        sendVol();
                }
            }
        }

        public double Delay
        {
            get { return delay; }
            set
            {
                // Rounded to two decimals and clamped to 0..maxDelay; when the constructor set
                // maxDelay to 0, every delay becomes 0.
                double d = Math.Round(value, 2);
                if (d > maxDelay) d = maxDelay;
                if (d < 0) d = 0;
                if (delay != d)
                {
                    delay = d;
                    OnPropertyChanged("Delay");
                    if (IsSyn)
                        sendDelay();
                }
            }
        }

        public Universal_ItemInfo()
        {
        }

        public Universal_ItemInfo(Device_Info device, int ch)
        {
            this.IP = device.IP;
            this.MAC = device.MAC;
            this.CH = ch;
            // Channel numbers are shown one-based: ch 1 yields a name ending in "  2".
            this.Name = device.AutoName + "  " + (ch + 1);
            this.maxVol = device.MaxGain;//与组通道相同（Group_Info：SGInfo.MaxGain、MaxDelay）
            // Devices with V_num above 116 allow up to 100; others get 0, which pins Delay at
            // zero.
            this.maxDelay = device.V_num > 116 ? 100 : 0;
        }

        private void sendMute()
        {
            if (QuanJu.TestFalge)
                return;
            UDP.setSendIP(IP);
            // The payload is inverted: a muted item sends 0 and an unmuted one sends 1.
            UDP.SendStruct(Gongneng.EQ, (byte)CH, in_out_flag.output, 0, mute ? (byte)0 : (byte)1);
        }

        private void sendVol()
        {
            if (QuanJu.TestFalge)
                return;
            UDP.setSendIP(IP);
            UDP.SendStruct(Gongneng.Syn_Setup, (byte)CH, in_out_flag.output, 0, (float)vol);
        }

        private void sendDelay()
        {
            if (QuanJu.TestFalge)
                return;
            UDP.setSendIP(IP);
            UDP.SendStruct(Gongneng.DelayOut, (byte)CH, in_out_flag.Out, 0, new Struct_test.delay_data() { delay = (float)delay });
        }

        /// <summary>
        /// 从设备读取音量、静音与延时
        /// </summary>
        public void requestData()
        {
            if (IsSyn)
                return;
            if (QuanJu.TestFalge)
            {
                // In test mode nothing is read. Marking the item synced lets later edits pass
                // through the setters, whose send methods then return early.
                IsSyn = true;
                return;
            }
            //与基本组的通道相同的读取（BasicGroup_Info.requestData）
            BasicGroup_Info bgi = new BasicGroup_Info() { SGInfo = new SaveGroup_Info() { IP = IP, MAC = MAC, CH = CH } };
            bgi.requestData();
            if (bgi.IsSyn)
            {
                // These are assigned while IsSyn is still false, so the setters do not send the
                // values back.
                Vol = bgi.Vol;
                Mute = bgi.Mute;
                //延时与组的读取相同（Group_Table.requestDelay），读到之前还未同步，不会发回
                QuanJu.Delay_CopyData = 9999f;
                UDP.SendStruct(Gongneng.DELAY_GET, Responsed.Request, (byte)CH, in_out_flag.output, 0, null);
                // Polls at most 30 times at 10 ms, about 300 ms in total.
                for (int i = 0; i < 30 && QuanJu.Delay_CopyData == 9999f; i++)
                {
                    MainWindow.Sleep(10);
                }
                if (QuanJu.Delay_CopyData != 9999f)
                    Delay = QuanJu.Delay_CopyData;
                // Set even when the delay reply timed out; if the volume read failed, the item
                // stays unsynced and a later call retries.
                IsSyn = true;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
