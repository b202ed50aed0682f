/*
 * Keeps speaker channel descriptions for each device (brand, family, model, ways label, notes),
 * matched by the connected device's MAC, and stores the whole list in FalseSpeaker.sfs through the
 * Clipboard helper's default-path read, write and byte deserialization. SpeakeFNames caches the
 * loaded list and CurrentFName holds the entry for the connected device; the Ways values of that
 * entry mirror QuanJu.OutNames by output index. ReadDeviceFNames loads the file and pushes Ways
 * into OutNames, while the two SaveDeviceFNames overloads rebuild the current entry, from UI items
 * or from OutNames, and rewrite the file. Every public method except
 * SetCurrentFName(SaveSpeakerDevice_Info) returns at once when no BasicDevice is connected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Speech.Synthesis;
using 上位机控制程序1.Mypages;
using System.Windows;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.FileTools
{
    class FalseSpeaker
    {
        private const string FileName = "FalseSpeaker.sfs";
        /// <summary>
        /// Entry for the connected device; it stays null until a read finds a matching MAC or a
        /// save or SetCurrentFName builds one.
        /// </summary>
        public static SaveSpeakerDevice_Info CurrentFName;
        /// <summary>
        /// Cache of all saved device entries, filled by ReadDeviceFNames or created by the first
        /// SaveDeviceFNames with UI items.
        /// </summary>
        private static List<SaveSpeakerDevice_Info> SpeakeFNames;

        /// <summary>
        /// 用户修改各通道名称时调用，用以保存新的设置
        /// </summary>
        public static void SaveDeviceFNames(System.Collections.ObjectModel.ObservableCollection<ItemData> CH_ItemDatas)
        {
            if (QuanJu.Basic1.BasicDevice == null)
                return;
            // Removes the entry held in CurrentFName before the rebuilt entry is appended, so the
            // stale copy is not written back next to it.
            if (SpeakeFNames != null)
                SpeakeFNames.Remove(CurrentFName);
            else
                SpeakeFNames = new List<SaveSpeakerDevice_Info>();
            // Replaces CurrentFName with an entry built from the UI items and pushes their Ways
            // into OutNames; a null collection falls back to the OutNames-based path.
            SetCurrentFName(CH_ItemDatas);
            SpeakeFNames.Add(CurrentFName);
            Clipboard.WriteData_DefaultPath(FileName, SpeakeFNames);
        }

        /// <summary>
        /// 更新通道名称数组数据
        /// </summary>
        public static void SaveDeviceFNames()
        {
            if (QuanJu.Basic1.BasicDevice == null)
                return;
            // Clearing first means that when no entry matches the device MAC, SetCurrentFName
            // below builds a default entry instead of keeping the previous one.
            CurrentFName = null;
            List<SaveSpeakerDevice_Info> speakeFNs = null;
            //先判断全局变量
            if (SpeakeFNames != null)
                speakeFNs = SpeakeFNames;
            //再判断本地文件
            if (speakeFNs == null)
            {
                // The file is read only when nothing is cached; the list read here is written back
                // but not stored in SpeakeFNames.
                byte[] data = Clipboard.ReadData_DefaultPath(FileName);
                if (data != null)
                    speakeFNs = Clipboard.DeserializeWithByte<List<SaveSpeakerDevice_Info>>(data);
            }
            //搜索当前DSP

            if (speakeFNs != null)
            {
                foreach (var SDI in speakeFNs)
                {
                    if (SDI.MAC.Equals(QuanJu.Basic1.BasicDevice.MAC))
                    {
                        CurrentFName = SDI;
                        break;
                    }
                }
            }
            // Copies the current OutNames into the entry's Ways, so the saved entry reflects the
            // channel names now in use.
            SetCurrentFName();
            if (speakeFNs != null)
                speakeFNs.Remove(CurrentFName);
            else
                speakeFNs = new List<SaveSpeakerDevice_Info>();
            speakeFNs.Add(CurrentFName);
            Clipboard.WriteData_DefaultPath(FileName, speakeFNs);
        }
        public static void ReadDeviceFNames()
        {
            if (QuanJu.Basic1.BasicDevice == null)
                return;
            // Resetting before the lookup means a device with no saved entry keeps the reset
            // output names and leaves CurrentFName null.
            QuanJu.OutNames.resetOutName();
            CurrentFName = null;
            byte[] data = Clipboard.ReadData_DefaultPath(FileName);
            if (data != null)
            {
                SpeakeFNames = Clipboard.DeserializeWithByte<List<SaveSpeakerDevice_Info>>(data);
                //搜索当前DSP
                if (SpeakeFNames != null)
                {
                    foreach (var SDI in SpeakeFNames)
                    {
                        if (SDI.MAC.Equals(QuanJu.Basic1.BasicDevice.MAC))
                        {
                            SetCurrentFName(SDI);
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 由界面数据刷新到当前设备的名称库中
        /// </summary>
        public static void SetCurrentFName(System.Collections.ObjectModel.ObservableCollection<ItemData> CH_ItemDatas)
        {
            if (QuanJu.Basic1.BasicDevice == null)
                return;
            if (CH_ItemDatas == null)
            {
                SetCurrentFName();
                return;
            }
            // Channel count follows the UI item count, for example 8 items give 8 channel entries,
            // and entry i later maps to output name i.
            SaveSpeakerDevice_Info SDI = new SaveSpeakerDevice_Info();
            SDI.MAC = QuanJu.Basic1.BasicDevice.MAC;
            foreach (var item in CH_ItemDatas)
            {
                var chInfo = new SaveSpeakerCH_Info();
                chInfo.Brand = item.Brand;
                chInfo.Family = item.Family;
                chInfo.Model = item.Model;
                chInfo.Ways = item.Ways;
                chInfo.Notes = item.Notes;
                SDI.Speaker_ls.Add(chInfo);
            }
            SetCurrentFName(SDI);
        }
        /// <summary>
        /// 将数据更新到名称数组和通道管理器
        /// </summary>
        public static void SetCurrentFName(SaveSpeakerDevice_Info SDI)
        {
            CurrentFName = null;
            // The Ways of channel i become output name i; a null SDI leaves OutNames unchanged.
            CurrentFName = SDI;
            if (CurrentFName != null)
            {
                for (int i = 0; i < CurrentFName.Speaker_ls.Count; i++)
                    QuanJu.OutNames.setOutName(i, CurrentFName.Speaker_ls[i].Ways);
            }
        }
        /// <summary>
        /// 将默认的通道名更新到CurrentFName中
        /// </summary>
        public static void SetCurrentFName()
        {
            if (QuanJu.Basic1.BasicDevice == null)
                return;
            if (CurrentFName == null)//初始化
            {
                SaveSpeakerDevice_Info SDI = new SaveSpeakerDevice_Info();
                SDI.MAC = QuanJu.Basic1.BasicDevice.MAC;
                // A new entry gets OutTDNum channels with placeholder text and ways labels from
                // SpeakerPage.getChString.
                for (int i = 0; i < QuanJu.Basic1.OutTDNum; i++)
                {
                    var chInfo = new SaveSpeakerCH_Info();
                    chInfo.Brand = "Brand";
                    chInfo.Family = "Family";
                    chInfo.Model = "Model";
                    chInfo.Ways = SpeakerPage.getChString(i);
                    chInfo.Notes = "Notes";
                    SDI.Speaker_ls.Add(chInfo);
                }
                CurrentFName = SDI;
            }
            // Overwrites Ways from OutNames even for an existing entry, so OutNames decides the
            // stored channel names.
            for (int i = 0; i < CurrentFName.Speaker_ls.Count; i++)
                CurrentFName.Speaker_ls[i].Ways = QuanJu.OutNames.getOutName(i);
        }
    }

    
}
