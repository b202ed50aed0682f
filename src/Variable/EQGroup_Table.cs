/*
 * Keeps groups of device output channels whose volume, delay, mute, phase, EQ enable and 10-point
 * EQ curve are set together. Every instance registers in a static list of weak references, which
 * is scanned to find all groups holding a channel, so mute or phase stays on while another group
 * still sets it. Setters update each sendable member and send one UDP packet per change, pausing
 * between sends. SendEQCH_info resends a channel's whole state with the EQ of the last registered
 * group containing it. Saving goes through SaveAction into SaveGroup, and setEQData reads it back
 * without sending.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using 上位机控制程序1.Udp;
using 上位机控制程序1.XamlData;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// EQ组：组内各设备输出通道（EQGroup_Info）的音量、延时、静音、相位、EQ 一起控制
    /// （兄弟类：BasicGroup_Table 只控制音量和静音）
    /// </summary>
    public class EQGroup_Table : INotifyPropertyChanged
    {
        #region 全部的EQ组
        //所有未删除的EQ组，一个通道的EQ取它所在的EQ组
        private static readonly List<WeakReference<EQGroup_Table>> AllTables = new List<WeakReference<EQGroup_Table>>();
        /// <summary>
        /// Guards AllTables. The constructor, getAllTables and unregister all touch the list only
        /// under this lock.
        /// </summary>
        private static readonly object tablesLock = new object();

        /// <summary>
        /// Prunes references whose group has been collected, then copies the live groups into a new
        /// list, so callers iterate outside the lock.
        /// </summary>
        private static List<EQGroup_Table> getAllTables()
        {
            List<EQGroup_Table> tables = new List<EQGroup_Table>();
            lock (tablesLock)
            {
                AllTables.RemoveAll(w => { EQGroup_Table t; return !w.TryGetTarget(out t); });
                foreach (WeakReference<EQGroup_Table> w in AllTables)
                {
                    EQGroup_Table t;
                    if (w.TryGetTarget(out t)) tables.Add(t);
                }
            }
            return tables;
        }

        private void unregister()
        {
            lock (tablesLock)
            {
                // Drops this group together with any dead references. After this, SendEQCH_info
                // and IsSetByOthers no longer see the group.
                AllTables.RemoveAll(w => { EQGroup_Table t; return !w.TryGetTarget(out t) || t == this; });
            }
        }
        #endregion

        //默认EQ点的频率：高通、8段参量、低通
        private static readonly double[] DefaultHz = { 20, 63, 125, 250, 500, 1000, 2000, 4000, 8000, 20000 };
        /// <summary>
        /// Bounds for a channel's volume after a group change. The group's own Vol is not clamped.
        /// </summary>
        private const float MaxVol = 12f, MinVol = -80f;

        public ObservableCollection<EQGroup_Info> groupData = new ObservableCollection<EQGroup_Info>();
        public SaveGroup_Table SaveGroup;
        public Action SaveAction;

        /// <summary>
        /// 检查通道在其他组中的状态：(本组, 通道, 0:静音 1:相位) 返回 false 表示不能修改该通道
        /// </summary>
        public Func<EQGroup_Table, EQGroup_Info, int, bool> CheckChangedFunc;

        private int id = 1;
        private string name = "";
        private float vol = 0;
        private float delay = 0;
        private bool mute = false;
        private bool phase = false;
        private bool isEnabled = true;
        private int state = 0;
        /// <summary>
        /// Pause in ms after each packet. addEQItem raises it to 75 once a channel whose IP
        /// contains "RS" joins, and nothing here lowers it again, even after that channel leaves.
        /// </summary>
        private int sendDelay = 25;
        private List<EQ_dot> eqData;

        public EQGroup_Table()
        {
            // Each group owns its own 10 default dots built from DefaultHz, so groups never share
            // EQ_dot objects.
            eqData = CreateDefaultEQData();
            // Outside code saves through SaveAction without calling SetSGTableData directly; the
            // field can be replaced.
            SaveAction = new Action(SetSGTableData);
            // IsNoDelay depends on membership, so every add, remove or clear raises its change
            // notice.
            groupData.CollectionChanged += (s, e) => OnPropertyChanged("IsNoDelay");
            lock (tablesLock)
            {
                // A weak reference does not keep the group alive. A group that is dropped without
                // DeleteEQGroupTable stays visible to other groups until it is collected.
                AllTables.Add(new WeakReference<EQGroup_Table>(this));
            }
        }

        #region 属性
        /// <summary>
        /// 组编号（从1开始）
        /// </summary>
        public int Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// 组名
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    // The header follows only non-empty names, so clearing the name keeps the old
                    // header.
                    if (SaveGroup != null && !string.IsNullOrEmpty(value)) SaveGroup.Header = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// 组音量：改变量加到组内每个通道上
        /// </summary>
        public float Vol
        {
            get { return vol; }
            set
            {
                // Rounded to 0.1 before comparing, and only the difference is applied to channels.
                // Example: vol 2.0 set to 3.46 rounds to 3.5, and the change of 1.5 is added to
                // every member.
                float v = (float)Math.Round(value, 1);
                if (vol != v)
                {
                    float change = v - vol;
                    vol = v;
                    // Channels are clamped one by one, so the group and its channels can drift
                    // apart. Example: a channel at 11 with +3 stops at 12, and a later -3 takes it
                    // to 9, not 11.
                    setVol(change);
                    OnPropertyChanged("Vol");
                }
            }
        }

        /// <summary>
        /// 组延时：组内每个可延时的通道都设为该值（不超过通道的最大延时）
        /// </summary>
        public float Delay
        {
            get { return delay; }
            set
            {
                // Negative input becomes 0 and the value is rounded to 2 decimals, e.g. 12.3456
                // gives 12.35.
                float d = (float)Math.Round(Math.Max(0, value), 2);
                if (delay != d)
                {
                    delay = d;
                    setDelay(d);
                    OnPropertyChanged("Delay");
                }
            }
        }

        /// <summary>
        /// 组静音
        /// </summary>
        public bool Mute
        {
            get { return mute; }
            set
            {
                if (mute != value)
                {
                    // The group flag changes even if CanSend or CheckChanged skips some members,
                    // so the group and its channels can differ until syncEQData.
                    mute = value;
                    setMute(value);
                    OnPropertyChanged("Mute");
                }
            }
        }

        /// <summary>
        /// 组相位反转
        /// </summary>
        public bool Phase
        {
            get { return phase; }
            set
            {
                if (phase != value)
                {
                    phase = value;
                    setPhase(value);
                    OnPropertyChanged("Phase");
                }
            }
        }

        /// <summary>
        /// EQ总使能（false 为直通）
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    // Passes the enabled flag; sendBypassData turns it into bypass byte 0 when
                    // enabled and 1 when not.
                    setEQBypass(value);
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// 组状态 0:正常 1:警告(有离线的通道) 2:故障(通道状态异常)
        /// </summary>
        public int State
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
        /// 组内没有可设置延时的通道
        /// </summary>
        public bool IsNoDelay
        {
            get
            {
                foreach (EQGroup_Info info in groupData.ToList())
                {
                    // A channel counts only if it has SGInfo with MaxDelay above 0, so an empty
                    // group reports true.
                    if (info.SGInfo != null && info.SGInfo.MaxDelay > 0) return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 组的EQ点（10个：高通、8段、低通）
        /// </summary>
        public List<EQ_dot> EQData
        {
            get { return eqData; }
            set
            {
                // Null and the same list are ignored, so eqData always keeps a list.
                if (value != null && eqData != value)
                {
                    eqData = value;
                    OnPropertyChanged("EQData");
                }
            }
        }
        #endregion

        #region 组成员
        /// <summary>
        /// 加入通道（读取、新建时，不发送数据）
        /// </summary>
        public void addEQItem(EQGroup_Info eQItem)
        {
            // Null and duplicates are ignored. Nothing is synced or sent here, which suits loading
            // saved groups.
            if (eQItem == null || groupData.Contains(eQItem)) return;
            groupData.Add(eQItem);
            if (eQItem.SGInfo != null && eQItem.SGInfo.IP != null && eQItem.SGInfo.IP.Contains("RS"))
            {
                sendDelay = 75;
            }
        }

        /// <summary>
        /// 修改分组时加入通道：把组的数据同步到该通道
        /// </summary>
        public void AddEQItem(EQGroup_Info egi)
        {
            if (egi == null || groupData.Contains(egi)) return;
            // The channel joins first, so SendEQCH_info finds this group, or a later registered
            // one holding it, for the EQ curve.
            addEQItem(egi);
            SyncCHData(egi);
            SendEQCH_info(new List<EQGroup_Info>() { egi });
        }

        /// <summary>
        /// 修改分组时移除通道：恢复该通道不受本组控制的数据
        /// </summary>
        public void RemoveEQItem(EQGroup_Info egi)
        {
            if (egi == null || !groupData.Contains(egi)) return;
            // Recovery runs while the channel is still a member, then it is removed. The resend
            // then uses the EQ of another group that still holds it, or the default curve.
            RecoverCHData(egi);
            groupData.Remove(egi);
            SendEQCH_info(new List<EQGroup_Info>() { egi });
        }

        /// <summary>
        /// 删除本组（不再参与通道EQ的计算）
        /// </summary>
        public void DeleteEQGroupTable()
        {
            // RecoverAllCHData also unregisters the group, so the resend no longer picks this
            // group's EQ.
            List<EQGroup_Info> infos = RecoverAllCHData();//同时注销本组
            SendEQCH_info(infos);
        }

        /// <summary>
        /// 清除本组：恢复所有通道不受本组控制的数据，返回这些通道（由 SendEQCH_info 发送）
        /// </summary>
        public List<EQGroup_Info> RecoverAllCHData()
        {
            List<EQGroup_Info> infos = groupData.ToList();
            foreach (EQGroup_Info info in infos)
            {
                RecoverCHData(info);
            }
            groupData.Clear();
            unregister();
            return infos;
        }

        /// <summary>
        /// 把组的数据写到所有通道，返回这些通道（由 SendEQCH_info 发送）
        /// </summary>
        public List<EQGroup_Info> SyncAllCHData()
        {
            List<EQGroup_Info> infos = groupData.ToList();
            foreach (EQGroup_Info info in infos)
            {
                SyncCHData(info);
            }
            return infos;
        }

        private void SyncCHData(EQGroup_Info info)
        {
            // Mute and phase are only switched on here, never off, and volume is not touched.
            // Enable always follows the group. Delay is capped at the channel's MaxDelay, e.g. a
            // group delay of 20 with MaxDelay 10 gives 10. No packets are sent here.
            if (mute && CheckChanged(info, 0)) info.Mute = true;
            if (phase && CheckChanged(info, 1)) info.Phase = true;
            info.IsEnabled = isEnabled;
            if (info.SGInfo != null && info.SGInfo.MaxDelay > 0)
            {
                info.Delay = Math.Min(delay, info.SGInfo.MaxDelay);
            }
        }

        private void RecoverCHData(EQGroup_Info info)
        {
            // Undoes only what this group imposes. Mute or phase is cleared only if the group has
            // it on and CheckChanged allows it; enable, delay and volume keep their values.
            if (mute && CheckChanged(info, 0)) info.Mute = false;
            if (phase && CheckChanged(info, 1)) info.Phase = false;
        }

        //其他组是否也设置了该通道的静音(0)/相位(1)
        private bool IsSetByOthers(EQGroup_Info info, int type)
        {
            // Only groups still in the registry count: not deleted and not collected.
            foreach (EQGroup_Table table in getAllTables())
            {
                if (table != this && table.groupData.Contains(info))
                {
                    if (type == 0 && table.Mute) return true;
                    if (type == 1 && table.Phase) return true;
                }
            }
            return false;
        }

        private bool CheckChanged(EQGroup_Info info, int type)
        {
            // Without CheckChangedFunc, a change is allowed only when no other registered group
            // containing the channel has that flag on. A supplied function replaces this rule
            // completely.
            if (CheckChangedFunc == null) return !IsSetByOthers(info, type);
            return CheckChangedFunc(this, info, type);
        }

        private bool CanSend(EQGroup_Info info)
        {
            // Offline or unsynced channels are skipped, and so is every channel while
            // QuanJu.TestFalge is set. The setters change a channel's local value only inside this
            // check, so skipped channels keep their old values.
            return info != null && info.SGInfo != null && info.OnLine && info.IsSyn && !QuanJu.TestFalge;
        }
        #endregion

        #region 发送
        private void setVol(float change)
        {
            // Loops over a copy, so changes to groupData during the loop do not break enumeration.
            foreach (EQGroup_Info info in groupData.ToList())
            {
                // Example: a channel at -79.5 with a change of -2 gives -81.5, which is clamped to
                // -80.
                float v = (float)Math.Round(info.Vol + change, 1);
                if (v > MaxVol) v = MaxVol;
                else if (v < MinVol) v = MinVol;
                if (info.Vol != v && CanSend(info))
                {
                    info.Vol = v;
                    // The target IP is set per packet because members can have different IPs.
                    UDP.setSendIP(info.SGInfo.IP);
                    UDP.SendStructOut(Struct_test.Gongneng.VOL, (byte)info.SGInfo.CH, 0, new Struct_test.vol_data() { vol = v });
                    MainWindow.Sleep(sendDelay);
                }
            }
        }

        private void setDelay(float d)
        {
            foreach (EQGroup_Info info in groupData.ToList())
            {
                // Channels without delay are skipped. The others get the group delay capped at
                // their own MaxDelay.
                if (info.SGInfo == null || info.SGInfo.MaxDelay <= 0) continue;
                float v = Math.Min(d, info.SGInfo.MaxDelay);
                if (info.Delay != v && CanSend(info))
                {
                    info.Delay = v;
                    sendDelayData(info);
                    MainWindow.Sleep(sendDelay);
                }
            }
        }

        private void setMute(bool b)
        {
            foreach (EQGroup_Info info in groupData.ToList())
            {
                // CheckChanged comes last, so the registry scan runs only for channels that would
                // really change.
                if (info.Mute != b && CanSend(info) && CheckChanged(info, 0))
                {
                    info.Mute = b;
                    sendMuteData(info);
                    MainWindow.Sleep(sendDelay);
                }
            }
        }

        private void setPhase(bool b)
        {
            foreach (EQGroup_Info info in groupData.ToList())
            {
                if (info.Phase != b && CanSend(info) && CheckChanged(info, 1))
                {
                    info.Phase = b;
                    sendPhaseData(info);
                    MainWindow.Sleep(sendDelay);
                }
            }
        }

        private void setEQBypass(bool enabled)
        {
            foreach (EQGroup_Info info in groupData.ToList())
            {
                if (info.IsEnabled != enabled && CanSend(info))
                {
                    info.IsEnabled = enabled;
                    sendBypassData(info);
                    MainWindow.Sleep(sendDelay);
                }
            }
        }

        private static void sendMuteData(EQGroup_Info info)
        {
            UDP.setSendIP(info.SGInfo.IP);
            // The mute byte is 0 when info.Mute is true and 1 when false. The phase byte below is
            // 1 for inverted.
            UDP.SendStructOut(Struct_test.Gongneng.MUTE, (byte)info.SGInfo.CH, 0, new Struct_test.mute_data() { mute = info.Mute ? (byte)0 : (byte)1 });
        }

        private static void sendPhaseData(EQGroup_Info info)
        {
            UDP.setSendIP(info.SGInfo.IP);
            UDP.SendStructOut(Struct_test.Gongneng.INVERTED, (byte)info.SGInfo.CH, 0, new Struct_test.Inverted_data() { Inverted = info.Phase ? (byte)1 : (byte)0 });
        }

        private static void sendDelayData(EQGroup_Info info)
        {
            UDP.setSendIP(info.SGInfo.IP);
            UDP.SendStructOut(Struct_test.Gongneng.DELAY, (byte)info.SGInfo.CH, 0, new Struct_test.delay_data() { delay = info.Delay });
        }

        private static void sendBypassData(EQGroup_Info info)
        {
            UDP.setSendIP(info.SGInfo.IP);
            // A bypass byte of 1 is sent when IsEnabled is false.
            UDP.SendStructOut(Struct_test.Gongneng.filter_CH_bypass_code, (byte)info.SGInfo.CH, 0, new Struct_test.CH_bypass_data() { bypass_datas = info.IsEnabled ? (byte)0 : (byte)1 });
        }

        //发送一个通道的10个EQ点
        private static void sendEQDots(EQGroup_Info info, List<EQ_dot> dots, int delayMs)
        {
            UDP.setSendIP(info.SGInfo.IP);
            byte ch = (byte)info.SGInfo.CH;
            for (int i = 0; i < dots.Count; i++)
            {
                EQ_dot dot = dots[i];
                // The dot index i is sent as the point number. Each dot takes three packets: type,
                // then frequency with gain, then Q.
                UDP.SendStructOut(Struct_test.Gongneng.filter_Type_code, ch, (byte)i, new Struct_test.type_data() { type_datas = (sbyte)dot.Type });
                Struct_test.filter_freq_and_boost_data fb = new Struct_test.filter_freq_and_boost_data();
                fb.f_freq.freq_datas = (float)dot.Hz;
                // A disabled dot is sent with gain 0 but keeps its type, frequency and Q.
                fb.f_boost.boost_datas = dot.IsEnabled ? (float)dot.Gain : 0f;
                UDP.SendStructOut(Struct_test.Gongneng.filter_freq_and_boost_code, ch, (byte)i, fb);
                UDP.SendStructOut(Struct_test.Gongneng.filter_Q_code, ch, (byte)i, new Struct_test.Q_data() { Q_datas = (float)dot.Q });
                // One pause per dot, not per packet, so 10 dots at 25 ms take at least 250 ms per
                // channel.
                MainWindow.Sleep(delayMs);
            }
        }

        /// <summary>
        /// 发送组的EQ到组内所有通道
        /// </summary>
        public void sendEQData()
        {
            // Copied once so every channel gets the same list of dots.
            List<EQ_dot> dots = EQData.ToList();
            foreach (EQGroup_Info info in groupData.ToList())
            {
                if (CanSend(info))
                {
                    sendEQDots(info, dots, sendDelay);
                }
            }
        }

        /// <summary>
        /// 同步：把组的 EQ、直通、延时、静音、相位写到组内所有通道并发送
        /// </summary>
        public void syncEQData()
        {
            SendEQCH_info(SyncAllCHData());
        }

        /// <summary>
        /// EQ恢复默认值并发送
        /// </summary>
        public void resetEQData()
        {
            // The dots are reset in place first, so anything bound to the existing EQ_dot objects
            // sees the defaults before they are sent.
            resetEQDataView();
            sendEQData();
        }

        /// <summary>
        /// EQ恢复默认值（只改界面数据，不发送）
        /// </summary>
        public void resetEQDataView()
        {
            List<EQ_dot> def = CreateDefaultEQData();
            // Values are copied into the existing objects, so the list and its dots stay the same
            // instances.
            for (int i = 0; i < eqData.Count && i < def.Count; i++)
            {
                CopyDot(def[i], eqData[i]);
            }
        }

        /// <summary>
        /// 向各通道发送它现在的组数据（静音、相位、直通、延时、所在EQ组的EQ，没有EQ组时为默认EQ）
        /// </summary>
        public static void SendEQCH_info(List<EQGroup_Info> clInfos)
        {
            if (clInfos == null) return;
            List<EQGroup_Table> tables = getAllTables();
            // Distinct keeps a channel listed twice from being sent twice.
            foreach (EQGroup_Info info in clInfos.Distinct().ToList())
            {
                if (info == null || info.SGInfo == null || !info.OnLine || QuanJu.TestFalge) continue;

                // Spacing is chosen per channel here, 75 ms for IPs containing "RS" and 25
                // otherwise, separate from any group's sendDelay.
                int delayMs = (info.SGInfo.IP != null && info.SGInfo.IP.Contains("RS")) ? 75 : 25;
                // AllTables keeps insertion order, so this picks the most recently registered live
                // group holding the channel. With no group, a fresh default curve with the first
                // and last dots off is sent.
                EQGroup_Table eqTable = tables.LastOrDefault(t => t.groupData.Contains(info));

                // Order: mute, phase, bypass, delay only if the channel supports it, then all EQ
                // dots.
                sendMuteData(info);
                MainWindow.Sleep(delayMs);
                sendPhaseData(info);
                MainWindow.Sleep(delayMs);
                sendBypassData(info);
                MainWindow.Sleep(delayMs);
                if (info.SGInfo.MaxDelay > 0)
                {
                    sendDelayData(info);
                    MainWindow.Sleep(delayMs);
                }
                sendEQDots(info, eqTable != null ? eqTable.EQData.ToList() : CreateDefaultEQData(), delayMs);
            }
        }

        /// <summary>
        /// 请求组内通道的EQ直通状态，组的EQ使能跟随通道
        /// </summary>
        public void requestEQBypass()
        {
            QuanJu.ReInfo.CH_Flag = 1;
            int enabledCount = 0, count = 0;
            foreach (EQGroup_Info item in groupData.ToList())
            {
                if (item.SGInfo == null || !item.OnLine || QuanJu.TestFalge) continue;

                QuanJu.ReInfo.CH = item.SGInfo.CH;
                QuanJu.ReInfo.IP = item.SGInfo.IP;
                // 99 marks that no reply has come yet; the loop below waits for something else to
                // change EQpass_CopyData.
                QuanJu.EQpass_CopyData = 99;
                UDP.setSendIP(item.SGInfo.IP);
                UDP.SendStruct(Struct_test.Gongneng.EQ_GET, Struct_test.Responsed.R, (byte)item.SGInfo.CH, Struct_test.in_out_flag.OUT, 0, null);
                // Polls up to 30 times at 10 ms, so each channel waits about 300 ms at most. A
                // channel that does not reply is left out of the counts.
                for (int i = 0; i < 30; i++)
                {
                    MainWindow.Sleep(10);
                    if (QuanJu.EQpass_CopyData != 99)
                        break;
                }
                if (QuanJu.EQpass_CopyData != 99)
                {
                    // A reply of 0 means the EQ is active, so the channel is enabled.
                    item.IsEnabled = (QuanJu.EQpass_CopyData == 0);
                    count++;
                    if (item.IsEnabled) enabledCount++;
                }
            }
            // The group follows only when all replying channels agree: 3 replies with 3 enabled
            // give true, 0 enabled give false, and 2 enabled leave the group as it was. The field
            // is set directly, so setEQBypass sends nothing.
            if (count > 0 && (enabledCount == 0 || enabledCount == count))
            {
                isEnabled = enabledCount == count;
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// 由组内通道的在线、状态刷新组状态
        /// </summary>
        public void refreshState()
        {
            // An empty group is 0. An offline channel raises it to 1, and an online channel with
            // non-zero State sets 2 and ends the scan.
            int s = 0;
            foreach (EQGroup_Info info in groupData.ToList())
            {
                if (!info.OnLine)
                {
                    s = Math.Max(s, 1);
                }
                else if (info.State != 0)
                {
                    s = 2;
                    break;
                }
            }
            State = s;
        }
        #endregion

        #region 保存、读取
        private void SetSGTableData()
        {
            if (SaveGroup != null)
            {
                SaveGroup.Type = 1;
                if (!string.IsNullOrEmpty(Name)) SaveGroup.Header = Name;//设计界面中的组名在页头（PageItem.Header）
                // Membership is rebuilt on every save from each channel's SGInfo.
                SaveGroup.GroupData.Clear();
                foreach (EQGroup_Info info in groupData)
                {
                    SaveGroup.GroupData.Add(info.SGInfo);
                }
                SaveGroup.xamlEqdata = getXamlEQInfo();
            }
        }

        /// <summary>
        /// Dot values go into new Xaml_EQDot objects, so the saved copy shares no objects with the
        /// live curve.
        /// </summary>
        private Xaml_EQInfo getXamlEQInfo()
        {
            Xaml_EQInfo xe = new Xaml_EQInfo();
            xe.IsEnabled = IsEnabled;
            xe.Vol = Vol;
            xe.Delay = Delay;
            xe.Mute = Mute;
            xe.Phase = Phase;
            foreach (EQ_dot dot in EQData)
            {
                xe.EQDots.Add(new Xaml_EQDot()
                {
                    DotType = dot.DotType,
                    Type = dot.Type,
                    Hz = dot.Hz,
                    Gain = dot.Gain,
                    Q = dot.Q,
                    IsEnabled = dot.IsEnabled
                });
            }
            return xe;
        }

        /// <summary>
        /// 读取保存的组数据（不发送）
        /// </summary>
        public void setEQData(object xamlEqdata)
        {
            Xaml_EQInfo xe = xamlEqdata as Xaml_EQInfo;
            if (xe == null) return;

            // Fields are set directly rather than through the setters, so loading sends nothing to
            // devices.
            isEnabled = xe.IsEnabled;
            vol = xe.Vol;
            delay = xe.Delay;
            mute = xe.Mute;
            phase = xe.Phase;
            // Only as many dots as both lists hold are copied. Extra saved dots are ignored,
            // missing ones keep their values, and IsHasQ and IsHasGain are not restored.
            for (int i = 0; i < xe.EQDots.Count && i < eqData.Count; i++)
            {
                Xaml_EQDot xd = xe.EQDots[i];
                EQ_dot dot = eqData[i];
                dot.DotType = xd.DotType;
                dot.Type = xd.Type;
                dot.Hz = xd.Hz;
                dot.Gain = xd.Gain;
                dot.Q = xd.Q;
                dot.IsEnabled = xd.IsEnabled;
            }
            // EQData is not raised because its dots were changed in place.
            OnPropertyChanged("IsEnabled");
            OnPropertyChanged("Vol");
            OnPropertyChanged("Delay");
            OnPropertyChanged("Mute");
            OnPropertyChanged("Phase");
        }

        /// <summary>
        /// 默认EQ：第一点高通、最后一点低通（关闭），中间8段参量均衡
        /// </summary>
        private static List<EQ_dot> CreateDefaultEQData()
        {
            List<EQ_dot> dots = new List<EQ_dot>();
            for (int i = 0; i < DefaultHz.Length; i++)
            {
                EQ_dot dot = new EQ_dot(DefaultHz[i], i);
                // The first dot gets DotType 1 and the last DotType 2, and both start disabled.
                // The 8 dots in between keep the constructor's settings.
                if (i == 0)
                {
                    dot.DotType = 1;
                    dot.IsEnabled = false;
                }
                else if (i == DefaultHz.Length - 1)
                {
                    dot.DotType = 2;
                    dot.IsEnabled = false;
                }
                dots.Add(dot);
            }
            return dots;
        }

        private static void CopyDot(EQ_dot from, EQ_dot to)
        {
            to.DotType = from.DotType;
            to.Type = from.Type;
            to.Hz = from.Hz;
            to.Gain = from.Gain;
            to.Q = from.Q;
            to.IsEnabled = from.IsEnabled;
            // Unlike setEQData, this also copies IsHasQ and IsHasGain.
            to.IsHasQ = from.IsHasQ;
            to.IsHasGain = from.IsHasGain;
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
