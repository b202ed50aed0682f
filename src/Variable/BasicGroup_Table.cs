/*
 * Keeps the volume and mute state of a group of device output channels and mirrors changes to the
 * devices over UDP. Each BasicGroup_Info holds one channel's values. Its requestData fills them by
 * sending two requests and polling shared QuanJu fields for the replies, then marks the channel
 * IsSyn once both replies arrive. BasicGroup_Table collects these channels, and setting its Mute
 * or Vol pushes the change to every synced channel with a pause between sends. The table's own vol
 * and mute are restored through setBasicData and written back, together with the member list, into
 * SaveGroup when SaveAction runs.
 */
using 上位机控制程序1.Udp;
using 上位机控制程序1.XamlData;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using static 上位机控制程序1.Struct_test;
using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Holds one output channel's volume and mute. Each setter raises PropertyChanged only when the
    /// value actually changes, so assigning the same value again notifies nothing.
    /// </summary>
    public class BasicGroup_Info : INotifyPropertyChanged
    {
        /// <summary>
        /// Set to true only by requestData after both replies arrive. While it is true, requestData
        /// skips the channel, and the table sends changes only to channels that have it set.
        /// </summary>
        private bool isSyn = false;
        private bool mute = false;
        private float vol = 0;
        public bool OnLine
        {
            get { return onLine; }
            set
            {
                if (onLine != value)
                {
                    onLine = value;
                    OnPropertyChanged("OnLine");
                }
            }
        }

        public SaveGroup_Info SGInfo { get; set; }

        public bool IsSyn
        {
            get { return isSyn; }
            set
            {
                if(isSyn != value)
                {
                    isSyn = value;
                    OnPropertyChanged("IsSyn");
                }
            }
        }

        public bool Mute
        {
            get { return mute; }
            set {
                if (mute != value)
                {
                    mute = value;
                    OnPropertyChanged("Mute");
                }
            }
        }
        public float Vol
        {
            get { return vol; }
            set {
                if(vol != value)
                {
                    vol = value;
                    OnPropertyChanged("Vol");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        private bool onLine = true;

        public BasicGroup_Info()
        {
        }

        /// <summary>
        /// Copies the channel description and online state from the Group_Info. Volume starts at 0
        /// and the channel unmuted, and IsSyn stays false until requestData succeeds.
        /// </summary>
        public BasicGroup_Info(Group_Info gItem)
        {
            Mute = false;
            Vol = 0f;
            SGInfo = gItem.SGInfo;
            OnLine = gItem.OnLine;
        }

        /// <summary>
        /// Blocks the caller while it polls: it sends two requests, each followed by up to 30 calls
        /// of MainWindow.Sleep(10). It returns at once when the channel is already synced, offline,
        /// or when QuanJu.TestFalge is set.
        /// </summary>
        public void requestData()
        {
            if (IsSyn || !OnLine || QuanJu.TestFalge)
            {
                return;
            }
            QuanJu.ReInfo.CH = SGInfo.CH;
            QuanJu.ReInfo.IP = SGInfo.IP;
            // Resets the shared reply fields to 9999 and 99, which this method treats as meaning
            // no reply yet. The loops below end as soon as either field differs from its marker.
            QuanJu.Vol_CopyData = 9999f;
            QuanJu.Mute_CopyData = 99;
            UDP.setSendIP(SGInfo.IP);
            QuanJu.ReInfo.CH_Flag = 1;
            UDP.SendStruct(Gongneng.Syn_Setup, Responsed.Request, (byte)SGInfo.CH, in_out_flag.output, 0, null);
            // Stops polling early once Vol_CopyData changes. If it never changes, the EQ request
            // is still sent, and the final check below leaves the channel unsynced.
            for (int i = 0; i < 30; i++)
            {
                MainWindow.Sleep(10);
                if (QuanJu.Vol_CopyData != 9999f)
                {
                    break;
                }
            }
            QuanJu.ReInfo.CH_Flag = 1;
            UDP.SendStruct(Gongneng.EQ, Responsed.Request, (byte)SGInfo.CH, in_out_flag.output, 0, null);
            for (int i = 0; i < 30; i++)
            {
                MainWindow.Sleep(10);
                if (QuanJu.Mute_CopyData != 99)
                {
                    break;
                }
            }
            // Values are copied only when both replies arrived. A Mute_CopyData of 0 means muted,
            // which matches setMute, where 0 is sent for muted and 1 for unmuted.
            if (QuanJu.Vol_CopyData != 9999f && QuanJu.Mute_CopyData != 99)
            {
                Vol = QuanJu.Vol_CopyData;
                Mute = QuanJu.Mute_CopyData == 0;
                IsSyn = true;
            }
        }
    }


    /// <summary>
    /// Group-level master controls over the member channels in groupData. Vol acts as a relative
    /// fader: each change is applied to every member as a difference, not as an absolute value.
    /// </summary>
    public class BasicGroup_Table
    {
        public ObservableCollection<BasicGroup_Info> groupData = new ObservableCollection<BasicGroup_Info>();
        public SaveGroup_Table SaveGroup;
        /// <summary>
        /// Bound to SetSGTableData in the constructor; invoking it snapshots the group into
        /// SaveGroup.
        /// </summary>
        public Action SaveAction;
        private bool mute = false;
        private float vol = 0;
        /// <summary>
        /// Pause passed to MainWindow.Sleep after each per-channel send. addBItem raises it to 75
        /// when a member's IP contains "RS", and nothing lowers it again.
        /// </summary>
        private int delay = 25;
        public Boolean Mute
        {
            get { return mute; }
            set
            {
                if (mute != value)
                {
                    mute = value;
                    setMute(mute);
                }
            }
        }
        public float Vol
        {
            get { return vol; }
            set
            {
                if (vol != value)
                {
                    // Example: Vol goes from -2 to 1, so temp is 3 and every member is raised by
                    // 3. Members keep their offsets from each other unless clamping in setVol cuts
                    // one off.
                    float temp = value - vol;
                    vol = value;
                    setVol(temp);
                }
            }
        }
        public BasicGroup_Table()
        {
            SaveAction = new Action(SetSGTableData);
        }

        /// <summary>
        /// Ignores a channel that is already in the list. BasicGroup_Info does not override Equals,
        /// so this is a reference check.
        /// </summary>
        public void addBItem(BasicGroup_Info bgi)
        {
            if (!groupData.Contains(bgi))
            {
                groupData.Add(bgi);
                if (bgi.SGInfo.IP.Contains("RS"))
                {
                    delay = 75;
                }
            }
        }

        /// <summary>
        /// Only synced channels whose state differs are updated and sent. Unsynced channels keep
        /// their old Mute, so they can disagree with the group until they are requested.
        /// </summary>
        private void setMute(Boolean b)
        {
            foreach (BasicGroup_Info bgItem in groupData)
            {
                if (bgItem.Mute != b && bgItem.IsSyn)
                {
                    bgItem.Mute = b;
                    UDP.setSendIP(bgItem.SGInfo.IP);
                    UDP.SendStruct(Gongneng.EQ, (byte)bgItem.SGInfo.CH, in_out_flag.output, 0, bgItem.Mute ? (byte)0 : (byte)1);
                    MainWindow.Sleep(delay);
                }

            }

        }
        private void setVol(float change)
        {
            float fw = 0;
            foreach (BasicGroup_Info bgItem in groupData)
            {
                // Member value plus the change, rounded to one decimal and clamped to -80..18.
                // Example: a member at 16.5 with change 3 becomes 19.5 and is clamped to 18; a
                // member at -79.2 with change -1 becomes -80.2 and is clamped to -80.
                fw = (float)Math.Round(bgItem.Vol + change,1);
                if (fw > 18f)
                {
                    fw = 18f;
                }
                else if (fw < -80f)
                {
                    fw = -80f;
                }
                // Nothing is sent when clamping leaves the value unchanged, so a member already at
                // a limit produces no traffic.
                if (bgItem.Vol != fw && bgItem.IsSyn)
                {
                    bgItem.Vol = fw;
                    UDP.setSendIP(bgItem.SGInfo.IP);
                    UDP.SendStruct(Gongneng.Syn_Setup, (byte)bgItem.SGInfo.CH, in_out_flag.output, 0, fw);
                    MainWindow.Sleep(delay);
                }

            }
        }

        /// <summary>
        /// Runs the same request-and-poll sequence as BasicGroup_Info.requestData for every
        /// unsynced, online member, one after another. Each such member can hold the caller for up
        /// to 60 calls of MainWindow.Sleep(10).
        /// </summary>
        public void requestData()
        {
            foreach (BasicGroup_Info bgItem in groupData)
            {
                if (!bgItem.IsSyn && bgItem.OnLine && !QuanJu.TestFalge)
                {
                    QuanJu.ReInfo.CH = bgItem.SGInfo.CH;
                    QuanJu.ReInfo.IP = bgItem.SGInfo.IP;
                    QuanJu.Vol_CopyData = 9999f;
                    QuanJu.Mute_CopyData = 99;
                    UDP.setSendIP(bgItem.SGInfo.IP);
                    QuanJu.ReInfo.CH_Flag = 1;
                    UDP.SendStruct(Gongneng.Syn_Setup, Responsed.Request, (byte)bgItem.SGInfo.CH, in_out_flag.output, 0, null);
                    for (int i = 0; i < 30; i++)
                    {
                        MainWindow.Sleep(10);
                        if (QuanJu.Vol_CopyData != 9999f)
                        {
                            break;
                        }
                    }
                    QuanJu.ReInfo.CH_Flag = 1;
                    UDP.SendStruct(Gongneng.EQ, Responsed.Request, (byte)bgItem.SGInfo.CH, in_out_flag.output, 0, null);
                    for (int i = 0; i < 30; i++)
                    {
                        MainWindow.Sleep(10);
                        if (QuanJu.Mute_CopyData != 99)
                        {
                            break;
                        }
                    }
                    if (QuanJu.Vol_CopyData != 9999f && QuanJu.Mute_CopyData != 99)
                    {
                        bgItem.Vol = QuanJu.Vol_CopyData;
                        bgItem.Mute = QuanJu.Mute_CopyData == 0;
                        bgItem.IsSyn = true;
                    }
                }
            }
        }

        /// <summary>
        /// Restores the group's own volume and mute from the byte form written by SetSGTableData.
        /// Buffers that are null, or whose length differs from the struct size, are ignored. The
        /// backing fields are set directly, so the Mute and Vol setters, and with them all UDP
        /// sends, are bypassed.
        /// </summary>
        public void setBasicData(byte[] bs)
        {
            if (bs != null && Marshal.SizeOf(typeof(BasicGroup_ControlInfo)) == bs.Length)
            {
                BasicGroup_ControlInfo bgc = (BasicGroup_ControlInfo)Udp.UDP_tool.BytesToStuct(bs, typeof(BasicGroup_ControlInfo));
                vol = bgc.vol;
                mute = bgc.mute;
            }
        }

        /// <summary>
        /// Same restore from the Xaml_VolInfo form. It also bypasses the setters, and a null
        /// argument leaves the values unchanged.
        /// </summary>
        public void setBasicData(Xaml_VolInfo Xa_vol)
        {
            if (Xa_vol != null)
            {
                vol = Xa_vol.vol;
                mute = Xa_vol.mute;
            }
        }

        /// <summary>
        /// Does nothing while SaveGroup is null. Otherwise it replaces SaveGroup's member list with
        /// each channel's SGInfo in current order. It stores the group's volume and mute twice, as
        /// Xaml_VolInfo and as struct bytes, which are the two forms the setBasicData overloads
        /// read back.
        /// </summary>
        private void SetSGTableData()
        {
            if (SaveGroup != null)
            {
                SaveGroup.Type = 0;
                SaveGroup.GroupData.Clear();
                foreach (BasicGroup_Info bgItem in groupData)
                {
                    SaveGroup.GroupData.Add(bgItem.SGInfo);
                }
                BasicGroup_ControlInfo bg_bs = new BasicGroup_ControlInfo();
                bg_bs.mute = Mute;
                bg_bs.vol = Vol;
                Xaml_VolInfo xaml_vol = new Xaml_VolInfo(Vol, Mute);
                SaveGroup.xamlVoldata = xaml_vol;
                SaveGroup.bs_Basic = Udp.UDP_tool.StructToBytes(bg_bs);
            }
        }
    }
}
