/*
 * Code-behind for a WPF page that shows the device's output channels as rows of speaker data and
 * keeps a folder of saved speaker records. Rows start with a one-byte placeholder. Copying or
 * saving a channel first asks the device for its record through Udp.UDP and waits for the reply in
 * QuanJu.ChOut_Copydata, while pasting and loading send records back with a bit mask of target
 * channels. Saved .sl files hold a fixed 254-byte text header, the channel records and an optional
 * 16-byte trailer; reading them checks the length against the record size picked in the
 * constructor and converts older layouts. Row names are published to QuanJu.OutNames and return
 * through four bound dependency properties, with IsControlChange stopping the echo.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using 上位机控制程序1.FileTools;
using 上位机控制程序1.ControlItems;
using 上位机控制程序1.MyWindows;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Variable;
using 上位机控制程序1.ReceiveDatas;



namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// SpeakerPage.xaml 的交互逻辑
    /// </summary>
    public partial class SpeakerPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// Stays false until the end of the first Page_Loaded. While it is false, Page_Loaded sets
        /// up the library grid and initLibraryCombox wires the header clear buttons, so those steps
        /// run once per page instance and later refreshes add no second Click handler.
        /// </summary>
        public bool firstShow = false;
        /// <summary>
        /// Saved channel names, taken from FalseSpeaker.CurrentFName on each load. setDeviceFName
        /// applies them only when their count equals TD.
        /// </summary>
        private SaveSpeakerDevice_Info currentFName = null;
        /// <summary>
        /// Snapshot made by CopyData. It stays null until the first copy, and while it is null a
        /// selection change never enables the paste button.
        /// </summary>
        private ItemData CopyItem = null;
        /// <summary>
        /// Set by dataGrid_Sorting and consumed by the next layout pass that has a selected row, so
        /// the view scrolls to the selection once per sort.
        /// </summary>
        private Boolean isSort = false;
       
        /// <summary>
        /// Library folder holding one .sl file per saved speaker record; the constructor sets it
        /// and creates it if needed.
        /// </summary>
        private string file_Path = "";
        /// <summary>
        /// One row per output channel, with ID counting from 1, rebuilt by setDeviceOutCH. A row
        /// whose Data is a single byte has not yet been read from the device.
        /// </summary>
        private ObservableCollection<ItemData> CH_ItemDatas = new ObservableCollection<ItemData>();
        /// <summary>
        /// Library table. ReadFileItem fills its ItemData_s, and the header and name filters narrow
        /// ItemDatas_Filter, which the library grid shows.
        /// </summary>
        private OutData_table ODt = new OutData_table();
        /// <summary>
        /// True when nothing is waiting to go to the demo sync. Page_Loaded clears it when it
        /// rebuilds the channel rows, and Page_Unloaded sets it again after pushing them, so each
        /// load leads to at most one sync.
        /// </summary>
        private Boolean isTestSyn = true;

        /// <summary>
        /// Number of output channels; it is 4 until setDeviceOutCH reads QuanJu.Basic1.OutTDNum.
        /// LoadItems, sendLoadData and Page_Unloaded index CH_ItemDatas and the choice array up to
        /// it.
        /// </summary>
        private int TD = 4;
        /// <summary>
        /// Byte length of one channel's speaker record for the current user and version. Every
        /// constructor branch overwrites the initial value, and parsing, conversion and paste all
        /// size their buffers from it.
        /// </summary>
        private int SpeakerSize = 2216;

        public SpeakerPage()
        {
            InitializeComponent();
            this.DataContext = this;

            // The branches are tested in order and the first true one decides. For example, a user
            // for whom IsFentetro_Software is true gets the Fentetro length whatever the flow
            // letters or version checks below say.
            if (Uesr.IsFentetro_Software())
            {
                SpeakerSize = QuanJu.Speakerlenth_Fentetro;
            }
            else if (Uesr.IsFlow("J"))
            {
                SpeakerSize = QuanJu.Speakerlenth_GALVEMEX;
            }else if(Uesr.IsFlow("H"))
            {
                SpeakerSize = QuanJu.Speakerlenth_Fentetro;
            }
            else if (Uesr.IsFlow("h"))
            {
                SpeakerSize = QuanJu.Speakerlenth_Fentetro;
            }
            else if (Uesr.ISVN(117))
            {
                // Inside the version-117 branch, flow "B" with version 118 also uses the Fentetro
                // length; every other 117 user gets the 117 length.
                if(Uesr.IsFlow("B") && Uesr.ISVN(118))
                {
                    SpeakerSize = QuanJu.Speakerlenth_Fentetro;
                }else
                {
                    SpeakerSize = QuanJu.Speakerlenth_117;
                }
            }
            else if (Uesr.IsFlow("D"))
            {
                SpeakerSize = QuanJu.Speakerlenth_Ixratra;
            }
            else if (Uesr.ISVN(116))
            {
                SpeakerSize = QuanJu.Speakerlenth_116;
            }
            else
            {
                SpeakerSize = QuanJu.Speakerlenth_115;
            }
            
            // The path is relative to the process's current directory, so the library location
            // follows the directory the program was started from.
            file_Path = Environment.CurrentDirectory + "/Speaker_Library";
            if (!Directory.Exists(file_Path))
            {
                Directory.CreateDirectory(file_Path);
            }

        }

        // 扬声器配置
        private void DeviceBt_Click(object sender, RoutedEventArgs e)
        {
            // The button's Name picks the action, and its Content text is passed on as the title
            // of the save dialog.
            Button bt = sender as Button;
            String msg = bt.Content.ToString();
            switch (bt.Name)
            {
                case "bt_copy":
                    CopyData();
                    break;
                case "bt_past":
                    PastData();
                    break;
                case "bt_save":
                    SaveData(msg);
                    break;
                case "bt_library":
                    // Opening the library swaps the two grids and rereads every .sl file, so files
                    // added or removed outside the page show up.
                    grid_device.Visibility = Visibility.Hidden;
                    grid_Library.Visibility = Visibility.Visible;
                    refreshLibrary();
                    break;
            }
        }
        /// <summary>
        /// 复制扬声器数据
        /// </summary>
        private void CopyData()
        {
            ItemData ite = CH_dg.SelectedItem as ItemData;
            // A one-byte Data marks a channel whose record has not been read, so it must be
            // fetched from the device before it can be copied.
            if (ite.Data.Length == 1)
            {
                // The page stays disabled during the wait, so no other command can start a second
                // query in the meantime.
                this.IsEnabled = false;
                // Cleared first so a reply left over from an earlier query is not taken for this
                // one; the loop below waits for it to become non-null again.
                QuanJu.ChOut_Copydata = null;
                // Channel IDs count from 1 but the device query takes a zero-based channel, so ID
                // 3 is sent as 2.
                byte ch_out = (byte)(ite.ID - 1);
                Udp.UDP.SendStruct(Struct_test.Gongneng.IsQueryById, Struct_test.Responsed.IsRespond, ch_out,
                    Struct_test.in_out_flag.Out, 0, null);
                int over_num = 0;
                // Polls up to 200 times with MainWindow.Sleep(20) between checks and stops as soon
                // as a reply has been stored.
                do
                {
                    MainWindow.Sleep(20);
                    over_num++;
                } while (QuanJu.ChOut_Copydata == null && over_num < 200);
                this.IsEnabled = true;
                // With no reply the failure tip is shown and CopyItem keeps its earlier content,
                // so a previous copy can still be pasted.
                if (QuanJu.ChOut_Copydata == null)
                {
                    Udp.UDP_tool.showTip(0, false);
                    return;
                }
                else
                {
                    // The reply is copied into a fresh array, so later changes to
                    // QuanJu.ChOut_Copydata do not alter this row.
                    ite.Data = new byte[QuanJu.ChOut_Copydata.Length];
                    QuanJu.ChOut_Copydata.CopyTo(ite.Data, 0);
                }
            }
            
            // The copy is kept in CopyItem and enables paste; PastData takes brand, family, model,
            // ways, notes and Data from it.
            CopyItem = new ItemData(ite);
            Udp.UDP_tool.showTip(0, true);
            bt_past.IsEnabled = true;
        }
        /// <summary>
        /// 粘贴扬声器数据
        /// </summary>
        private void PastData()
        {
            LinkFunction.Clear_OutLink();
            // The selection is copied into an array so the loops below work on a fixed list even
            // if the grid selection changes.
            ItemData[] itemlist = new ItemData[CH_dg.SelectedItems.Count];
            CH_dg.SelectedItems.CopyTo(itemlist, 0);
            int id = 0;
            foreach (ItemData ite in itemlist)
            {
                // Builds a bit mask with bit ID-1 set for each target channel: selecting channels
                // 1 and 3 gives 1 + 4 = 5. All targets then receive the copied data in one send.
                id += (int)Math.Pow(2, ite.ID - 1);
            }
            bool mssage = true;
            // When QuanJu.TestFalge is set, no packet is sent and the paste counts as successful,
            // so only the grid rows change.
            if (!QuanJu.TestFalge)
            {
                this.IsEnabled = false;
                // Reset before sending, so waitSendSuccess reports on this send only.
                Udp.UDP.isSendSuccess = false;
                Udp.UDP.SendStruct(Struct_test.Gongneng.IsQueryById, Struct_test.Responsed.NoRespond, 0,
                    Struct_test.in_out_flag.Out, id, CopyItem.Data);
                Udp.UDP_tool.waitSendSuccess(4);
                mssage = Udp.UDP.isSendSuccess;
                this.IsEnabled = true;
            }
            // Rows change only after the device accepted the data, which keeps the grid in step
            // with the device.
            if (mssage)
            {
                foreach (ItemData ite in itemlist)
                {
                    ite.Brand = CopyItem.Brand;
                    ite.Family = CopyItem.Family;
                    ite.Model = CopyItem.Model;
                    ite.Ways = CopyItem.Ways;
                    ite.Notes = CopyItem.Notes;
                    // Each target gets its own SpeakerSize buffer with the copied bytes at its
                    // start, so the rows never share one array.
                    ite.Data = new byte[SpeakerSize];
                    CopyItem.Data.CopyTo(ite.Data, 0);
                    ite.isChange = true;
                }
            }
            Udp.UDP_tool.showTip(1, mssage);
            // ControlChange publishes the new Ways texts as global output names and redraws the
            // grid.
            ControlChange();
        }
        /// <summary>
        /// 将扬声器数据保存至电脑
        /// </summary>
        /// <param name="title">扬声器列表名称</param>
        private void SaveData(String title)
        {
            ItemData[] itemlist = new ItemData[CH_dg.SelectedItems.Count];
            CH_dg.SelectedItems.CopyTo(itemlist, 0);
            // Udp.UDP.isRefresh is held false while channels are queried one after another, and is
            // set back to true on every exit path of this loop.
            Udp.UDP.isRefresh = false;
            foreach (ItemData ite in itemlist)
            {
                // Any unread channel is fetched first. If one query gets no reply, the whole save
                // stops with a failure tip and nothing is written.
                if (!queryExportData(ite))
                {
                    Udp.UDP_tool.showTip(0, false);
                    Udp.UDP.isRefresh = true;
                    return;
                }
            }
            Udp.UDP.isRefresh = true;
            if (itemlist.Length > 0)
            {
                // Several selected channels merge into one record: TDNum becomes the channel
                // count, Ways texts are joined with '|', and the Data arrays are appended in
                // selection order. Example: channels with Ways "L" and "R" give TDNum 2, Ways
                // "L|R" and Data twice the length of one record.
                ItemData newITE = new ItemData(itemlist[0]);
                for (int k = 1; (k < itemlist.Length) ; k++)
                {
                    // A later channel that is still unread ends the save without a tip.
                    if (itemlist[k].Data.Length == 1)
                    {
                        return;
                    }
                    newITE.TDNum = k+1;
                    newITE.Ways = newITE.Ways + "|" + itemlist[k].Ways;
                    newITE.Data = Udp.UDP_tool.byteMerger(newITE.Data,itemlist[k].Data);
                }
                // A lone placeholder byte cannot pass this length test, so a record with nothing
                // read from the device is reported as a failed save and not written.
                if (newITE.Data.Length>10)
                {
                    // The default file name is brand_family_model, made unique against the library
                    // by ReadFileNames. The dialog may change it, and a null or empty result means
                    // the user cancelled.
                    string itemName = newITE.Brand + "_" + newITE.Family + "_" + newITE.Model;
                    string fileName = ReadFileNames(itemName);
                    fileName = showDataTip_save(newITE, title, fileName);
                    if (fileName != null && fileName != "")
                    {
                        try
                        {
                            // This overload passes write errors on, so the catch below can show
                            // the failure tip.
                            WriteItemData(newITE, fileName);
                            Udp.UDP_tool.showTip(4, true);
                        }
                        catch
                        {
                            Udp.UDP_tool.showTip(4, false);
                        }
                    }
                }
                else
                {
                    Udp.UDP_tool.showTip(4, false);
                }
            }
        }
        /// <summary>
        /// 保存扬声器数据前查询尚未读取的通道数据
        /// </summary>
        /// <param name="ite">扬声器数据类</param>
        /// <returns></returns>
        private bool queryExportData(ItemData ite)
        {
            // Performs the same device query as CopyData but reports the outcome instead of
            // showing a tip, so SaveData can stop at the first channel without a reply. A channel
            // that already holds data returns true at once.
            if (ite.Data.Length == 1)
            {
                this.IsEnabled = false;
                QuanJu.ChOut_Copydata = null;
                byte ch_out = (byte)(ite.ID - 1);
                Udp.UDP.SendStruct(Struct_test.Gongneng.IsQueryById, Struct_test.Responsed.IsRespond, ch_out,
                    Struct_test.in_out_flag.Out, 0, null);
                int over_num = 0;
                do
                {
                    MainWindow.Sleep(20);
                    over_num++;
                } while (QuanJu.ChOut_Copydata == null && over_num < 200);
                this.IsEnabled = true;
                if (QuanJu.ChOut_Copydata == null)
                {
                    return false;
                }
                else
                {
                    ite.Data = new byte[QuanJu.ChOut_Copydata.Length];
                    QuanJu.ChOut_Copydata.CopyTo(ite.Data, 0);
                    return true;
                }
            }
            return true;
        }
        /// <summary>
        ///  读取扬声器库中的表名，并查重，将文件按照“文件名（数字）”命名
        /// </summary>
        /// <param name="name">扬声器列表名称</param>
        /// <returns>表名改动后，返回表名</returns>
        private string ReadFileNames(string name)
        {
            List<string> ls = new List<string>();
            DirectoryInfo NewFolder = new DirectoryInfo(file_Path);
            //获取当前目录下所有的.sl文件
            FileSystemInfo[] files = NewFolder.GetFiles("*.sl");
            foreach (FileSystemInfo fsInfo in files)
            {
                string shortname = fsInfo.Name;
                // Removes the three-character ".sl" ending, so "A_B_C.sl" is listed as "A_B_C".
                ls.Add(shortname.Remove(shortname.Length - 3));
            }
            string fileName = name;
            // A taken name gets the lowest free counter in parentheses, starting at 1. With
            // "A_B_C" and "A_B_C(1)" present the result is "A_B_C(2)"; a free name is returned
            // unchanged.
            if (ls.Contains(fileName))
            {
                fileName = name + "(" + 1 + ")";
                int j = 2;
                while (ls.Contains(fileName))
                {
                    fileName = name + "(" + j + ")";
                    j++;
                }
            }
            ls = null;
            return fileName;
        }
        /// <summary>
        /// 将扬声器对象转化为二进制文件
        /// </summary>
        /// <param name="ite">扬声器对象</param>
        /// <param name="newName">表名</param>
        private void WriteItemData(ItemData ite, string newName)
        {
            // The file goes straight into the library folder under the given name with ".sl"
            // added.
            string s = file_Path + "/" + newName + ".sl";
            try
            {
                // OpenOrCreate followed by cutting the length to zero replaces an existing file's
                // whole content, so a shorter record leaves no bytes of the older one behind.
                using (FileStream fs = new FileStream(s, FileMode.OpenOrCreate))
                {
                    fs.SetLength(0);//清空文件
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        byte[] byteSpeaker = ItemDataToBytes(ite);
                        // The record goes as raw bytes to the writer's underlying FileStream
                        // rather than as text.
                        BinaryWriter br = new BinaryWriter(sw.BaseStream);
                        if (byteSpeaker != null)
                            br.Write(byteSpeaker, 0, byteSpeaker.Length);
                        sw.Close();
                    }
                }
            }
            catch
            {
                // Errors are passed to the caller; SaveData catches them to show its failure tip.
                throw;
            }
        }

        /// <summary>
        /// 展示文件保存页面
        /// </summary>
        /// <param name="ite">待保存的扬声器数据库</param>
        /// <param name="W_title">窗体显示标题</param>
        /// <returns>是否保存成功</returns>
        private bool showDataTip(ItemData ite,string W_title)
        {
            // Returns the dialog's answer. ImportItemData adds and writes the record only when it
            // is true.
            OutDataSaveWindow_LoadData outwin = new OutDataSaveWindow_LoadData();
            return outwin.OpenTip(ite, W_title);
        }
        /// <summary>
        /// 展示保存该扬声器数据页面
        /// </summary>
        /// <param name="ite">扬声器数据</param>
        /// <param name="W_title">窗口显示标题</param>
        /// <param name="FileName">扬声器文件名</param>
        /// <returns>返回新命名的扬声器文件名</returns>
        private string showDataTip_save(ItemData ite, string W_title, string FileName)
        {
            // Returns the name chosen in the dialog, which starts from FileName. SaveData treats
            // null or empty as a cancel.
            OutDataSaveWindow_LoadData outwin = new OutDataSaveWindow_LoadData();
            return outwin.OpenTip_Save(ite, W_title, FileName);
        }
        /// <summary>
        /// 扬声器数据转化为字节流,特定设备添加水印
        /// </summary>
        /// <param name="ite">扬声器对象</param>
        /// <returns>字节流</returns>
        private byte[] ItemDataToBytes(ItemData ite)
        {
            // Layout of a saved record: fixed text fields Brand 40, Family 40, Model 40, Ways 50
            // and Notes 80 bytes, then TDNum, as laid out by Speaker_data, followed by the raw
            // channel Data. ByteToItemData reads the first 254 bytes back as the same struct.
            Speaker_data speakerData = new Speaker_data();
            speakerData.Brand = StringtoByte(ite.Brand, 40);
            speakerData.Family = StringtoByte(ite.Family, 40);
            speakerData.Model = StringtoByte(ite.Model, 40);
            speakerData.Ways = StringtoByte(ite.Ways, 50);
            speakerData.Notes = StringtoByte(ite.Notes, 80);
            speakerData.TDNum = ite.TDNum;

            // For two merged channels this gives the header followed by both channel records back
            // to back.
            byte[] sp = Udp.UDP_tool.byteMerger(Udp.UDP_tool.StructToBytes(speakerData), ite.Data);

            // For specific devices a 16-byte trailer is appended: the text "Uesr=" padded with
            // zeros, with byte 5, the first byte after those five characters, replaced by
            // SoftwareTool.getDataFlag(). ByteToItemData strips the trailer only when both the
            // text and that byte check out.
            if (Uesr.IsSpecificDevice())
            {
                string water_user = "Uesr=";
                byte[] waterChars = StringtoByte(water_user, 16);
                waterChars[5] = SoftwareTool.getDataFlag();
                sp = Udp.UDP_tool.byteMerger(sp, waterChars);
            }
            return sp;
        }
        /// <summary>
        /// 字符串转字节流
        /// </summary>
        /// <param name="str">待转字符串</param>
        /// <param name="len">存储空间大小</param>
        /// <returns>转为的字节流</returns>
        private byte[] StringtoByte(string str, int len)
        {
            // Always returns exactly len bytes: shorter text is padded with zeros, and longer text
            // is cut at len bytes, which can split a multi-byte character. Example: "abc" with len
            // 40 gives three text bytes and 37 zeros.
            byte[] temp = Encoding.Default.GetBytes(str);
            byte[] data = new byte[len];
            if (temp != null)
            {
                if (temp.Length <= len)
                {
                    temp.CopyTo(data, 0);
                }
                else
                {
                    Array.Copy(temp, 0, data, 0, len);
                }
            }
            return data;
        }
        /// <summary>
        /// 字节流转扬声器对象
        /// </summary>
        /// <param name="bs">字节流</param>
        /// <returns>扬声器对象</returns>
        private ItemData ByteToItemData(byte[] bs)
        {
            // Anything shorter than one record of the current size is rejected before any parsing.
            // Null is the "not a speaker file" result that ReadFileItem skips and ImportItemData
            // falls back from.
            if (bs == null || bs.Length < SpeakerSize)
            {
                return null;
            }
            if (Uesr.IsSpecificDevice())
            {
                // Checks the last 16 bytes and removes them only if they start with "Uesr=" and
                // byte 5 passes SoftwareTool.VerifyDFlag. A file without the trailer is parsed in
                // full.
                byte[] waterMark = Udp.UDP_tool.byteCut(bs, bs.Length - 16, 16);
                if (Clipboard.BytestoString(waterMark).StartsWith("Uesr=") && SoftwareTool.VerifyDFlag(waterMark[5]))
                {
                    bs = Udp.UDP_tool.byteCut(bs, 0, bs.Length - 16);
                }
            }
            // With the trailer gone, the body after the 254-byte header must be a whole number of
            // records of an accepted length.
            if (!isSpeakLength(bs.Length))
            {
                return null;
            }
            // When the record size is at least the 117 length, older files are first brought to
            // the 117 layout, and for the Fentetro length the result is converted once more. A
            // null from either step rejects the file.
            if (SpeakerSize >= QuanJu.Speakerlenth_117)
            {
                bs = InitSData117(bs);
                if (SpeakerSize == QuanJu.Speakerlenth_Fentetro)
                {
                    bs = VersionData.SpeakData117ToFentetro(bs);
                }
                if (bs == null)
                {
                    return null;
                }
            }

            // The header is copied into its own 254-byte array, so BytesToStuct sees exactly the
            // struct's bytes.
            byte[] brandbytes = new byte[254];
            Array.Copy(bs, 0, brandbytes, 0, 254);
            Speaker_data speaker = (Speaker_data)Udp.UDP_tool.BytesToStuct(brandbytes, typeof(Speaker_data));
            ItemData ite = new ItemData();
            // TrimEnd removes the zero padding added by StringtoByte, so "abc" comes back without
            // trailing NULs.
            ite.Brand = System.Text.Encoding.Default.GetString(speaker.Brand).TrimEnd('\0');
            ite.Family = System.Text.Encoding.Default.GetString(speaker.Family).TrimEnd('\0');
            ite.Model = System.Text.Encoding.Default.GetString(speaker.Model).TrimEnd('\0');
            ite.Ways = System.Text.Encoding.Default.GetString(speaker.Ways).TrimEnd('\0');
            ite.Notes = System.Text.Encoding.Default.GetString(speaker.Notes).TrimEnd('\0');
            ite.TDNum = speaker.TDNum;
            // Everything after the header is channel data: one or more records one after another.
            ite.Data = Udp.UDP_tool.byteCut(bs, 254, bs.Length - 254);
            return ite;
        }
        /// <summary>
        /// 验证文件类型
        /// </summary>
        /// <param name="len">扬声器文件长度</param>
        /// <returns>是否是正确的扬声器类型</returns>
        private bool isSpeakLength(int len)
        {
            // When IsPrivateData is true, only bodies that divide evenly by SpeakerSize are
            // accepted. Otherwise a body that divides evenly by any known size passes (the 117
            // size only from version 117 on); for example, a body of exactly two 116-size records
            // passes the 116 test.
            if (!IsPrivateData())
            {
                if ((len - 254) % QuanJu.Speakerlenth_115 == 0)
                {
                    return true;
                }
                if ((len - 254) % QuanJu.Speakerlenth_116 == 0)
                {
                    return true;
                }
                if ((len - 254) % QuanJu.Speakerlenth_117 == 0 && Uesr.ISVN(117))
                {
                    return true;
                }
                if ((len - 254) % QuanJu.Speakerlenth_Fentetro == 0)
                {
                    return true;
                }
            }
            return (len - 254) % SpeakerSize == 0;
        }

        private bool IsPrivateData()
        {
            // True for flows "H" and "J", and for flow "D" only below version 117; these users'
            // files must divide evenly by SpeakerSize.
            if (Uesr.IsFlow("H"))
            {
                return true;
            }
            if (Uesr.IsFlow("J"))
            {
                return true;
            }
            if (!Uesr.ISVN(117))
            {
                if (Uesr.IsFlow("D"))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 将所有扬声器数据转化为117版本的数据
        /// </summary>
        /// <param name="data">扬声器数据</param>
        /// <returns>转化后的扬声器数据</returns>
        private byte[] InitSData117(byte[] data)
        {
            // Runs only when SpeakerSize is at least the 117 length. The tests apply to the body
            // after the header and the first one that divides evenly decides: bodies in the
            // current size or the 117 size are returned as they are, 115 and 116 bodies are
            // converted, and anything else gives null.
            if ((data.Length - 254) % SpeakerSize == 0)
            {
                return data;
            }
            if ((data.Length - 254) % QuanJu.Speakerlenth_115 == 0)
            {
                return VersionData.SpeakData115To117(data);
            }
            if ((data.Length - 254) % QuanJu.Speakerlenth_116 == 0)
            {
                return VersionData.SpeakData116To117(data);
            }
            if ((data.Length - 254) % QuanJu.Speakerlenth_117 == 0)
            {
                return data;
            }
            return null;
        }
        /// <summary>
        /// 设置扬声器表名
        /// </summary>
        private void setDeviceFName()
        {
            // Saved names apply only when there is one per channel; a count mismatch leaves the
            // defaults set by setDeviceOutCH.
            if (currentFName != null && currentFName.Speaker_ls.Count == TD)
            {
                for (int i = 0; i < TD; i++)
                {
                    SaveSpeakerCH_Info outf = currentFName.Speaker_ls[i];
                    CH_ItemDatas[i].Brand = outf.Brand;
                    CH_ItemDatas[i].Family = outf.Family;
                    CH_ItemDatas[i].Model = outf.Model;
                    CH_ItemDatas[i].Ways = outf.Ways;
                    CH_ItemDatas[i].Notes = outf.Notes;
                }
            }
        }
        /// <summary>
        /// 设置扬声器数据
        /// </summary>
        private void setDeviceOutCH()
        {
            // Rows are rebuilt from scratch, so data loaded or pasted earlier is dropped and every
            // row starts over as a placeholder.
            CH_ItemDatas.Clear();
            // TD is read from the device's output count here, before any loop below uses it.
            TD = QuanJu.Basic1.OutTDNum;
            for (int i = 0; i < TD; i++)
            {
                ItemData ite = new ItemData();
                ite.ID = i + 1;
                ite.Brand = "Brand";
                ite.Family = "Family";
                ite.Model = "Model";
                ite.TDNum = 1;
                // Ways starts as the localized channel name; setDeviceFName may then replace it
                // with a saved name.
                ite.Ways = getChString(i);
                ite.Notes = "Notes";
                // A single byte marks "not read yet"; CopyData and queryExportData replace it by
                // asking the device.
                ite.Data = new byte[1];
                // In test mode the demo data is used only when it is exactly SpeakerSize bytes
                // long; otherwise the placeholder stays.
                if (QuanJu.TestFalge)
                {
                    byte[] sounddata = DemoData.getAllChOut_bs(i);
                    if (sounddata.Length==SpeakerSize)
                    {
                        ite.Data = new byte[SpeakerSize];
                        sounddata.CopyTo(ite.Data, 0);
                    }
                }
                CH_ItemDatas.Add(ite);
            }
            setDeviceFName();
            CH_dg.ItemsSource = CH_ItemDatas;
        }
        /// <summary>
        /// 获取扬声器通道名称
        /// </summary>
        /// <param name="td">扬声器号码</param>
        /// <returns>扬声器通道名称</returns>
        public static string getChString(int td)
        {
            // Names come from the first merged resource dictionary of the application.
            ResourceDictionary rd = Application.Current.Resources.MergedDictionaries[0];
            // Flows "b" and "e" have three names, for channels 0 to 2, and all others have eight,
            // for 0 to 7. Any other index gives an empty string.
            if (Uesr.IsFlow("b") || Uesr.IsFlow("e"))
            {
                switch (td)
                {
                    case 0:
                        return (string)rd["high"];
                    case 1:
                        return (string)rd["alto"];
                    case 2:
                        return (string)rd["bass"];
                    default:
                        return "";
                }
            }
            else
            {
                switch (td)
                {
                    case 0:
                        return (string)rd["out1"];
                    case 1:
                        return (string)rd["out2"];
                    case 2:
                        return (string)rd["out3"];
                    case 3:
                        return (string)rd["out4"];
                    case 4:
                        return (string)rd["out5"];
                    case 5:
                        return (string)rd["out6"];
                    case 6:
                        return (string)rd["out7"];
                    case 7:
                        return (string)rd["out8"];
                    default:
                        return "";
                }
            }
        }
        private void CH_dg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            // Any pending cell edit is cancelled when the selection moves, so it is not committed
            // onto a row the user has left.
            dg.CancelEdit();
            Boolean isCan = dg.SelectedIndex > -1;
            bt_copy.IsEnabled = isCan;
            // Selection enables paste only once something has been copied.
            if (CopyItem != null)
            {
                bt_past.IsEnabled = isCan;
            }
            bt_save.IsEnabled = isCan;
        }

        // 扬声器库
        private void LibraryBt_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            String msg = bt.Content.ToString();
            switch (bt.Name)
            {
                case "bt_load":
                    // The selected library record. bt_load is enabled only while a row is
                    // selected, as set in DataGrid_SelectionChanged.
                    ItemData ite = dataGrid.SelectedItem as ItemData;
                    LoadItems(ite, msg);
                    break;
                case "bt_import_data":
                    ImportItemDataFile(msg);
                    break;
                case "bt_delete":
                    deleteItems();
                    break;
                case "bt_clearF":
                    clearFilter_Names();
                    break;
                case "bt_open":
                    System.Diagnostics.Process.Start(file_Path);
                    break;
                case "bt_Back":
                    grid_device.Visibility = Visibility.Visible;
                    grid_Library.Visibility = Visibility.Hidden;
                    break;
            }
        }
        /// <summary>
        /// 加载扬声器表数据
        /// </summary>
        /// <param name="ite">扬声器数据类</param>
        /// <param name="W_title">扬声器列表名称</param>
        private void LoadItems(ItemData ite,String W_title)
        {
            // The dialog gets the channel count, the record and the current channel names, and
            // returns one entry per channel: 0 leaves the channel alone, and k > 0 loads the k-th
            // way of the record onto it. Null means the dialog was cancelled.
            OutDataSaveWindow_LoadData outwin = new OutDataSaveWindow_LoadData();
            string[] chs = new string[CH_ItemDatas.Count];
            for (int k = 0; k < chs.Length; k++)
            {
                chs[k] = CH_ItemDatas[k].Ways;
            }
            int[] choose = outwin.OpenLoadData(TD,ite, chs, W_title);
            if (choose != null)
            {
                LinkFunction.Clear_OutLink();
            }
            // sendLoadData runs even after a cancel. It then returns false (true in test mode),
            // and the null check below keeps the grid unchanged.
            Boolean isok = sendLoadData(ite, choose);
            if (isok && choose != null)
            {
                // Ways holds one name per stored channel, separated by '|', so choice k takes part
                // k-1; for example "L|R" with choice 2 gives "R".
                String[] waysStrs = ite.Ways.Split('|');
                for (int k = 0; k < TD; k++)
                {
                    if (choose[k] > 0)
                    {
                        CH_ItemDatas[k].Brand = ite.Brand;
                        CH_ItemDatas[k].Family = ite.Family;
                        CH_ItemDatas[k].Model = ite.Model;
                        CH_ItemDatas[k].Ways = waysStrs[choose[k] - 1];
                        CH_ItemDatas[k].Notes = ite.Notes;
                        CH_ItemDatas[k].Data = new byte[SpeakerSize];
                        // getSendData cuts way choice-1 out of the record and converts it between
                        // the 115 and 116 sizes when needed.
                        byte[] speakerdata = getSendData(ite.Data, (choose[k] - 1));
                        speakerdata.CopyTo(CH_ItemDatas[k].Data, 0);
                        CH_ItemDatas[k].isChange = true;
                    }
                }
                grid_device.Visibility = Visibility.Visible;
                grid_Library.Visibility = Visibility.Hidden;
                ControlChange();
            }
        }
        /// <summary>
        /// 发送扬声器数据
        /// </summary>
        /// <param name="ite">扬声器对象</param>
        /// <param name="choose">扬声器通道区域选择</param>
        /// <returns>是否发送成功</returns>
        private bool sendLoadData(ItemData ite, int[] choose)
        {
            // Test mode reports success without sending anything.
            if (QuanJu.TestFalge)
            {
                return true;
            }
            if (choose == null)
            {
                return false;
            }
            // Groups channels by the way they load, mapping each way number to a bit mask of
            // channels with bit j for channel j. Example: choices {1, 1, 2, 0} give way 1 → 1 + 2
            // = 3 and way 2 → 4, so two sends cover three channels.
            Dictionary<int, int> sendGroup = new Dictionary<int, int>();
            for (int i = 0; i < TD; i++)
            {
                if (choose[i] > 0 && !sendGroup.Keys.Contains(choose[i]))
                {
                    int num = 0;
                    for (int j = 0; j < TD; j++)
                    {
                        if (choose[j] == choose[i])
                        {
                            num += (int)Math.Pow(2, j);
                        }
                    }
                    sendGroup.Add(choose[i], num);
                }
            }
            this.IsEnabled = false;
            Udp.UDP.isRefresh = false;
            for (int i = 0; i < sendGroup.Count; i++)
            {
                // Keys and Values are read at the same position, which pairs them because both
                // enumerate the dictionary in the same order.
                byte[] sendoutdata = getSendData(ite.Data, sendGroup.Keys.ToArray()[i] - 1);
                Udp.UDP.isSendSuccess = false;
                // A way that cannot be cut from the record ends the loop; isSendSuccess was just
                // set false, so the whole load reports failure.
                if (sendoutdata == null)
                {
                    break;
                }
                // Every send but the last asks for the socket to be kept open; the last uses the
                // plain no-response mode.
                if ((i + 1) == sendGroup.Count)
                {
                    Udp.UDP.SendStruct(Struct_test.Gongneng.IsQueryById, Struct_test.Responsed.NoRespond, 0,
                        Struct_test.in_out_flag.Out, sendGroup.Values.ToArray()[i], sendoutdata);
                }
                else
                {
                    Udp.UDP.SendStruct(Struct_test.Gongneng.IsQueryById, Struct_test.Responsed.NoRespond_KeepSocket, 0,
                        Struct_test.in_out_flag.Out, sendGroup.Values.ToArray()[i], sendoutdata);
                }
                Udp.UDP_tool.waitSendSuccess(4);
                // The first failed send stops the remaining groups, and channels already sent keep
                // their new data.
                if (!Udp.UDP.isSendSuccess)
                {
                    break;
                }
            }
            bool sendSuccess = Udp.UDP.isSendSuccess;
            this.IsEnabled = true;
            Udp.UDP.isRefresh = true;
            return sendSuccess;
        }
        /// <summary>
        /// 获取某通道扬声器数据，兼容各版本扬声器数据
        /// </summary>
        /// <param name="data">扬声器全数据</param>
        /// <param name="index">扬声器通道</param>
        /// <returns>通道数据</returns>
        private byte[] getSendData(byte[] data, int index)
        {
            byte[] result = null;
            int deviceVersionLen = -1;
            // The record size is inferred from which known size divides the data length, tested in
            // this order; the first match wins even when several sizes divide it. Example: data of
            // three 116-size records that no earlier size divides is cut as 116 records.
            if ((data.Length % QuanJu.Speakerlenth_GALVEMEX) == 0)
            {
                deviceVersionLen = QuanJu.Speakerlenth_GALVEMEX;
            }
            else if ((data.Length % QuanJu.Speakerlenth_Fentetro) == 0)
            {
                deviceVersionLen = QuanJu.Speakerlenth_Fentetro;
            }
            else if ((data.Length % QuanJu.Speakerlenth_117) == 0)
            {
                deviceVersionLen = QuanJu.Speakerlenth_117;
            }
            else if ((data.Length % QuanJu.Speakerlenth_115) == 0)
            {
                deviceVersionLen = QuanJu.Speakerlenth_115;
            }
            else if ((data.Length % QuanJu.Speakerlenth_116) == 0)
            {
                deviceVersionLen = QuanJu.Speakerlenth_116;
            }
            else if ((data.Length % QuanJu.Speakerlenth_Ixratra) == 0)
            {
                deviceVersionLen = QuanJu.Speakerlenth_Ixratra;
            }
            if (deviceVersionLen != -1)
            {
                // The record index counts from 0, so index 1 starts one record length into the
                // data.
                result = Udp.UDP_tool.byteCut(data, index * deviceVersionLen, deviceVersionLen);
                // Only 115 and 116 records are converted; a record of another size that differs
                // from SpeakerSize is returned unchanged.
                if (deviceVersionLen != SpeakerSize)
                {
                    if (deviceVersionLen == QuanJu.Speakerlenth_115)
                    {
                        result = SpeakerData_115To116(result);
                    }
                    else if (deviceVersionLen == QuanJu.Speakerlenth_116)
                    {
                        result = SpeakerData_116To115(result);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 扬声器数据从115转化到116
        /// </summary>
        /// <param name="bs">扬声器数据</param>
        /// <returns>转化后的扬声器数据</returns>
        public byte[] SpeakerData_115To116(byte[] bs)
        {
            // Splits after the first 32 bytes, inserts 32 zero bytes there and appends the bytes
            // of the float 8 at the end. Input of any other length gives null.
            if (bs.Length == QuanJu.Speakerlenth_115)
            {
                byte[] subBytes = Udp.UDP_tool.byteCut(bs, 0, 32);
                bs = Udp.UDP_tool.byteCut(bs, 32, bs.Length - 32);
                subBytes = Udp.UDP_tool.byteMerger(subBytes, new byte[32]);
                bs = Udp.UDP_tool.byteMerger(subBytes, bs);
                bs = Udp.UDP_tool.byteMerger(bs, Udp.UDP_tool.StructToBytes(8f));
                return bs;
            }
            return null;
        }
        /// <summary>
        /// 扬声器数据从116转化到115
        /// </summary>
        /// <param name="bs">扬声器数据</param>
        /// <returns>转化后的扬声器数据</returns>
        public byte[] SpeakerData_116To115(byte[] bs)
        {
            // Keeps bytes 0–31 and drops bytes 32–63 together with the last four, so the result is
            // 36 bytes shorter than the input. Input of any other length gives null.
            if (bs.Length == QuanJu.Speakerlenth_116)
            {
                byte[] subBytes = Udp.UDP_tool.byteCut(bs, 0, 64);
                bs = Udp.UDP_tool.byteCut(bs, 64, bs.Length - 68);// 去掉延时和后4字节
                subBytes = Udp.UDP_tool.byteCut(subBytes, 0, 32);// hpf
                bs = Udp.UDP_tool.byteMerger(subBytes, bs);
                return bs;
            }
            return null;
        }
        /// <summary>
        /// 导入已保存的扬声器数据
        /// </summary>
        /// <param name="title">扬声器列表名称</param>
        private void ImportItemData(string title)
        {
            String s = "(*.sl)|*.sl|" + "(*.txt)|*.txt";
            byte[] spbs = Clipboard.Opendata_Stream(s);
            // Nothing is imported when no bytes came back from the file dialog.
            if (spbs == null)
            {
                return;
            }
            // The fixed binary layout is tried first. Only if that fails are the bytes read as a
            // serialized ItemData, and a failure there also ends as null.
            ItemData ite = ByteToItemData(spbs);
            if (ite == null)
            {
                try
                {
                    using (MemoryStream ms = new MemoryStream(spbs))
                    {
                        BinaryFormatter SaveFile = new BinaryFormatter();
                        ite = (ItemData)SaveFile.Deserialize(ms);
                    }
                }
                catch
                {
                    ite = null;
                }
            }
            if (ite == null)
            {
                Udp.UDP_tool.showTip(2, false);
                return;
            }
            // Only a confirmed record is added to the table and written under a fresh unique name;
            // the library view is then reloaded.
            if (showDataTip(ite, title))
            {
                ODt.AddItem(ite);
                WriteItemData(ite);
                refreshLibrary();
            }
        }
        /// <summary>
        /// 导入已保存的数据到扬声器库
        /// </summary>
        /// <param name="title">扬声器列表名称</param>
        private void ImportItemDataFile(string title)
        {
            string copystr = "(*.sl)|*.sl|" + "(*.txt)|*.txt";
            string[] path_s;
            string[] name_s;
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = copystr;
            fileDialog.Multiselect = true;
            // Several files may be chosen, and each is copied into the library under its own file
            // name.
            if (fileDialog.ShowDialog() == true)
            {
                path_s = fileDialog.FileNames;
                name_s = fileDialog.SafeFileNames;
                for (int i = 0; i < path_s.Length; i++)
                {
                    // An existing library file with the same name is overwritten only after the
                    // user confirms, while new names are copied directly. Files are not checked
                    // here, so ReadFileItem later skips any it cannot parse.
                    if (!File.Exists(file_Path + "/" + name_s[i]) ||
                        MainWindow.Show_isokWindow((string)FindResource("Duplicate_fileName_Tip")))
                    {
                        File.Copy(path_s[i], file_Path + "/" + name_s[i], true);
                    }
                }
                refreshLibrary();
            }
        }
        /// <summary>
        /// 刷新扬声器库
        /// </summary>
        private void refreshLibrary()
        {
            // The table is reloaded first, so the filter lists built next match the current files.
            initLibraryData();
            initLibraryCombox(la_Ways, ODt.Ways_s);
            initLibraryCombox(la_TDNum, ODt.TDNum_s);
            initLibraryCombox(la_Brand, ODt.Brand_s);
            initLibraryCombox(la_Family, ODt.Family_s);
            initLibraryCombox(la_Model, ODt.Model_s);
        }
        /// <summary>
        /// 初始化列表数据
        /// </summary>
        public void initLibraryData()
        {
            // Clearing before reading keeps a refresh from listing any file twice; ODt.LoadItem
            // and the header filter with id 0 then run in that order.
            ODt.ItemData_s.Clear();
            ReadFileItem();
            ODt.LoadItem();
            ODt.FilterForHeaderS(0);
        }
        /// <summary>
        /// 初始化筛选条件
        /// </summary>
        /// <param name="la">筛选栏</param>
        /// <param name="ls">筛选条件</param>
        public void initLibraryCombox(Label la, ObservableCollection<boolItem> ls)
        {
            // The combo box lives in the label's template; if the template has not produced it
            // yet, the label is left untouched.
            ComboBox com = la.Template.FindName("combox_header", la) as ComboBox;
            if (com == null)
            {
                return;
            }
            com.Items.Clear();
            // The Tag records which column the box filters, and both click handlers read it back.
            switch (la.Name)
            {
                case "la_Ways":
                    com.Tag = "Ways";
                    break;
                case "la_TDNum":
                    com.Tag = "TDNum";
                    break;
                case "la_Brand":
                    com.Tag = "Brand";
                    break;
                case "la_Family":
                    com.Tag = "Family";
                    break;
                case "la_Model":
                    com.Tag = "Model";
                    break;
            }
            int j = ls.Count;
            for (int i = 0; i < j; i++)
            {
                CheckBox ck = new CheckBox();
                ck.IsChecked = ls[i].isSelected;
                ck.Content = ls[i].Name;
                // Each check box's Tag is its index into ls, which Combxo_Checkbox_Click uses to
                // update the matching filter entry. The check boxes are rebuilt on every refresh,
                // so they always match the current lists.
                ck.Tag = i;
                ck.SetResourceReference(StyleProperty, "ck_ComboxHeader");
                ck.Click += Combxo_Checkbox_Click;
                com.Items.Add(ck);
            }
            // ApplyTemplate makes sure the clear button exists before FindName looks for it. The
            // handler is attached only on the first show, so repeated refreshes do not add another
            // one.
            if (!firstShow)
            {
                com.ApplyTemplate();
                Button bt = com.Template.FindName("bt_header", com) as Button;
                bt.Tag = com;
                bt.Click += Combxo_Button_Click;
            }
        }
        private void Combxo_Checkbox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            ComboBox parent = ck.Parent as ComboBox;
            int index = (int)ck.Tag;
            int id = 0;
            // Each column has its own bit value, 1, 2, 4, 8 or 16, matching the values
            // Combxo_Button_Click passes to clearFilterHeader.
            switch (parent.Tag.ToString())
            {
                case "Brand":
                    ODt.Brand_s[index].isSelected = ck.IsChecked.Value;
                    id = 1;
                    break;
                case "Family":
                    ODt.Family_s[index].isSelected = ck.IsChecked.Value;
                    id = 2;
                    break;
                case "Model":
                    ODt.Model_s[index].isSelected = ck.IsChecked.Value;
                    id = 4;
                    break;
                case "TDNum":
                    ODt.TDNum_s[index].isSelected = ck.IsChecked.Value;
                    id = 8;
                    break;
                case "Ways":
                    ODt.Ways_s[index].isSelected = ck.IsChecked.Value;
                    id = 16;
                    break;
            }
            ODt.FilterForHeaderS(id);
        }
        private void Combxo_Button_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            ComboBox com = bt.Tag as ComboBox;
            // Clears the column's filter in the table, then unticks every check box in the list so
            // the display matches.
            switch (com.Tag.ToString())
            {
                case "Brand":
                    ODt.clearFilterHeader(1);
                    break;
                case "Family":
                    ODt.clearFilterHeader(2);
                    break;
                case "Model":
                    ODt.clearFilterHeader(4);
                    break;
                case "TDNum":
                    ODt.clearFilterHeader(8);
                    break;
                case "Ways":
                    ODt.clearFilterHeader(16);
                    break;
            }
            foreach (CheckBox ck in com.Items)
            {
                ck.IsChecked = false;
            }
        }
        private void dataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            
        }
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            dg.CancelEdit();
            // Load and delete need a selected library row.
            Boolean isd = dg.SelectedIndex > -1;
            bt_load.IsEnabled = isd;
            bt_delete.IsEnabled = isd;
        }
        /// <summary>
        /// 删除扬声器表
        /// </summary>
        private void deleteItems()
        {
            // After one confirmation, deletes every selected row, not just the first.
            if (dataGrid.SelectedIndex > -1)
            {
                if (MainWindow.Show_isokWindow((string)FindResource("tip_to_delete")))
                {
                    ItemData[] ites = new ItemData[dataGrid.SelectedItems.Count];
                    dataGrid.SelectedItems.CopyTo(ites, 0);
                    foreach (ItemData ite in ites)
                    {
                        ODt.DeleteItem(ite);
                        // fileName was stored without its extension when the file was read, so
                        // ".sl" is added back to reach the file.
                        string path = file_Path + "/" + ite.fileName + ".sl";
                        Clipboard.DeleteFile(path);
                    }
                    refreshLibrary();
                }
            }
        }
        /// <summary>
        /// 清除筛选栏
        /// </summary>
        private void clearFilter_Names()
        {
            ODt.clearFilterHeader();
            com_F.SelectedIndex = 0;
            tb_Brand.Clear();
            tb_Family.Clear();
            tb_Model.Clear();
        }
        /// <summary>
        /// 将表名与数据写入文件
        /// </summary>
        /// <param name="ite">扬声器数据</param>
        private void WriteItemData(ItemData ite)
        {
            // Unlike the other overload, this one picks the unique name itself and ignores write
            // errors.
            string perfileName = ite.Brand + "_" + ite.Family + "_" + ite.Model;
            string newName = ReadFileNames(perfileName);
            string s = file_Path + "/" + newName + ".sl";
            try
            {
                using (FileStream fs = new FileStream(s, FileMode.OpenOrCreate))
                {
                    fs.SetLength(0);//清空文件
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        byte[] byteSpeaker = ItemDataToBytes(ite);
                        BinaryWriter br = new BinaryWriter(sw.BaseStream);
                        if (byteSpeaker != null)
                            br.Write(byteSpeaker, 0, byteSpeaker.Length);
                        sw.Close();
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 读取扬声器库中的表数据
        /// </summary>
        private void ReadFileItem()
        {
            string[] fileName = Directory.GetFiles(file_Path, "*.sl");
            DirectoryInfo NewFolder = new DirectoryInfo(file_Path);
            FileSystemInfo[] files = NewFolder.GetFiles("*.sl");
            try
            {
                if (fileName == null) return;
                // Each .sl file is read whole; empty files and files that ByteToItemData rejects
                // are skipped. An exception ends the scan and keeps the rows added so far.
                foreach (FileSystemInfo fsInfo in files)
                {
                    StreamReader sr = new StreamReader(fsInfo.FullName, Encoding.Default);
                    BinaryReader br = new BinaryReader(sr.BaseStream);
                    Byte[] bb = br.ReadBytes((int)sr.BaseStream.Length);
                    if (bb.Length != 0)
                    {
                        ItemData ite = ByteToItemData(bb);
                        if (ite == null)
                        {
                            continue;
                        }
                        // The name without ".sl" is kept so deleteItems can find the file again.
                        ite.fileName = fsInfo.Name.Remove(fsInfo.Name.Length - 3);
                        ODt.ItemData_s.Add(ite);
                    }
                    br.Close();
                    sr.Close();
                }
            }
            catch
            {
            }
        }
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            // The Brand, Family and Model boxes filter by text, using column numbers 0, 1 and 2.
            switch (tb.Name)
            {
                case "tb_Brand":
                    ODt.FilterForNameS(0, tb.Text);
                    break;
                case "tb_Family":
                    ODt.FilterForNameS(1, tb.Text);
                    break;
                case "tb_Model":
                    ODt.FilterForNameS(2, tb.Text);
                    break;
            }
        }
        private void LibraryComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox com = sender as ComboBox;
            if (com.SelectedIndex > -1)
            {
                // The selected index is passed as text to filter 3, and the first entry passes an
                // empty string instead; for example, index 2 sends "2".
                string text = "" + com.SelectedIndex;
                if (com.SelectedIndex == 0)
                {
                    text = "";
                }
                ODt.FilterForNameS(3, text);
            }
        }
        private void dataGrid_LayoutUpdated(object sender, EventArgs e)
        {
            // Scrolls once per sort, and only when a row is selected; otherwise the flag waits for
            // a later layout pass that has a selection.
            if (dataGrid.SelectedItem != null)
            {
                if (isSort)
                {
                    dataGrid.ScrollIntoView(dataGrid.SelectedItem);
                    isSort = false;
                }
            }
        }
        private void dataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            isSort = true;
        }
        
        //绑定扬声器通道名称
        #region 绑定扬声器输出通道

        public string SpeakerName1
        {
            // These four properties mirror the global names of outputs 1 to 4. BindingSpeakerNameS
            // binds them one-way to QuanJu.OutNames, so a change there reaches NotifyChange
            // through the change callback.
            get { return (string)GetValue(SpeakerName1Property); }
            set { SetValue(SpeakerName1Property, value); }
        }
        public string SpeakerName2
        {
            get { return (string)GetValue(SpeakerName2Property); }
            set { SetValue(SpeakerName2Property, value); }
        }
        public string SpeakerName3
        {
            get { return (string)GetValue(SpeakerName3Property); }
            set { SetValue(SpeakerName3Property, value); }
        }
        public string SpeakerName4
        {
            get { return (string)GetValue(SpeakerName4Property); }
            set { SetValue(SpeakerName4Property, value); }
        }

        /// <summary>
        /// Each one is registered with a default name and SpeakerNamePropertyChanged as its change
        /// callback.
        /// </summary>
        public static readonly DependencyProperty SpeakerName1Property =
                DependencyProperty.Register("SpeakerName1", typeof(string), typeof(SpeakerPage), new PropertyMetadata("out1", SpeakerNamePropertyChanged));
        public static readonly DependencyProperty SpeakerName2Property =
                DependencyProperty.Register("SpeakerName2", typeof(string), typeof(SpeakerPage), new PropertyMetadata("out2", SpeakerNamePropertyChanged));
        public static readonly DependencyProperty SpeakerName3Property =
                DependencyProperty.Register("SpeakerName3", typeof(string), typeof(SpeakerPage), new PropertyMetadata("out3", SpeakerNamePropertyChanged));
        public static readonly DependencyProperty SpeakerName4Property =
                DependencyProperty.Register("SpeakerName4", typeof(string), typeof(SpeakerPage), new PropertyMetadata("out4", SpeakerNamePropertyChanged));


        private static void SpeakerNamePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SpeakerPage outpage = obj as SpeakerPage;
            outpage.NotifyChange();
        }
        /// <summary>
        /// 更新全局的扬声器通道名称
        /// </summary>
        private void ControlChange()
        {
            // The flag makes NotifyChange ignore property changes caused by writing the global
            // names here, so the rows being published are not overwritten by their own echo.
            IsControlChange = true;
            for (int i = 0; i < CH_ItemDatas.Count; i++)
            {
                // Row i's Ways text becomes global output name i.
                QuanJu.OutNames.setOutName(i, CH_ItemDatas[i].Ways);
            }
            // Setting the source to null and back makes the grid rebuild its rows and show the
            // changed values.
            CH_dg.ItemsSource = null;
            CH_dg.ItemsSource = CH_ItemDatas;
            IsControlChange = false;
        }
        private Boolean IsControlChange = false;//标记是否正在控制改变
        /// <summary>
        /// 全局扬声器通道名称改变，刷新扬声器数据表格和扬声器通道名称显示
        /// </summary>
        private void NotifyChange()
        {
            // Ignored while the page itself is writing names, and while the page is not loaded.
            if (IsControlChange || !this.IsLoaded)
            {
                return;
            }
            for (int i = 0; i < CH_ItemDatas.Count; i++)
            {
                CH_ItemDatas[i].Ways = QuanJu.OutNames.getOutName(i);
                // For rows of the 117 size, the name bytes are also written 16 bytes before the
                // end of Data, keeping the record in step with the new name.
                if (CH_ItemDatas[i].Data.Length == QuanJu.Speakerlenth_117)
                {
                    CH_ItemDatas[i].Data = Udp.UDP_tool.byteReplace(CH_ItemDatas[i].Data,QuanJu.OutNames.getOutNameBytes(i),(QuanJu.Speakerlenth_117 - 16));
                }
            }
            CH_dg.ItemsSource = null;
            CH_dg.ItemsSource = CH_ItemDatas;
        }
        /// <summary>
        /// 绑定全局扬声器通道名称
        /// </summary>
        private void BindingSpeakerNameS()
        {
            // The current names are set with the flag up, so these first assignments do not
            // trigger NotifyChange; the one-way bindings added afterwards keep the names up to
            // date.
            IsControlChange = true;
            SpeakerName1 = QuanJu.OutNames.getOutName(0);
            SpeakerName2 = QuanJu.OutNames.getOutName(1);
            SpeakerName3 = QuanJu.OutNames.getOutName(2);
            SpeakerName4 = QuanJu.OutNames.getOutName(3);
            IsControlChange = false;
            Binding bd23 = new Binding("Name1");
            bd23.Source = QuanJu.OutNames;
            bd23.Mode = BindingMode.OneWay;
            bd23.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(SpeakerName1Property, bd23);

            Binding bd24 = new Binding("Name2");
            bd24.Source = QuanJu.OutNames;
            bd24.Mode = BindingMode.OneWay;
            bd24.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(SpeakerName2Property, bd24);

            Binding bd25 = new Binding("Name3");
            bd25.Source = QuanJu.OutNames;
            bd25.Mode = BindingMode.OneWay;
            bd25.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(SpeakerName3Property, bd25);

            Binding bd26 = new Binding("Name4");
            bd26.Source = QuanJu.OutNames;
            bd26.Mode = BindingMode.OneWay;
            bd26.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(SpeakerName4Property, bd26);
        }
        #endregion

        //界面加载配置
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // currentFName is read on every load, before setDeviceOutCH applies it.
            currentFName = FalseSpeaker.CurrentFName;
            BindingSpeakerNameS();
            // Library setup runs only on the first load.
            if (!firstShow)
            {
                device_label.Tag = "(" + QuanJu.Basic1.DeviceName + ")";
                refreshLibrary();
                dataGrid.ItemsSource = ODt.ItemDatas_Filter;
            }
            // Channel rows are rebuilt only when the page is visible; clearing isTestSyn then
            // tells Page_Unloaded to push the rows to the demo sync.
            if (IsVisible)
            {
                setDeviceOutCH();
                isTestSyn = false;
            }
            firstShow = true;
        }
        /// <summary>
        /// 页面失效前保存扬声器数据
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Nothing is saved if the channel grid was never built.
            if (CH_ItemDatas.Count == 0)
                return;
            for (int i = 0; i < TD; i++)
            {
                // Rows take the current global names before saving, so renames made elsewhere are
                // kept.
                CH_ItemDatas[i].Ways = QuanJu.OutNames.getOutName(i);
            }
            FalseSpeaker.SaveDeviceFNames(CH_ItemDatas);
            if (QuanJu.TestFalge && !isTestSyn)
            {
                // If the first channel still holds its one-byte placeholder, no data was loaded;
                // the sync is skipped and isTestSyn stays false.
                if(CH_ItemDatas[0].Data.Length < 10)
                {
                    return;
                }
                // The byte arrays are read as the struct for the active version (Fentetro for 118,
                // 117 for 117, Ixratra for flow "D", 116 otherwise), and each set goes to the
                // matching DemoData and sync call.
                if (Uesr.ISVN(117))
                {
                    if (Uesr.ISVN(118))
                    {
                        SpeakerData_Fentetro[] datas = new SpeakerData_Fentetro[TD];
                        for (int i = 0; i < TD; i++)
                        {
                            SpeakerData_Fentetro ts = (SpeakerData_Fentetro)Udp.UDP_tool.BytesToStuct(CH_ItemDatas[i].Data, typeof(SpeakerData_Fentetro));
                            if (Uesr.IsMIDARA_Software())
                            {
                                // For IsMIDARA_Software, each channel's Attack_Times is cleared
                                // before syncing.
                                ts.deqData.Attack_Times = null;
                            }
                            datas[i] = ts;
                        }
                        RD_44.setSynData_Fentetro118(DemoData.getSyns_005118(datas));
                    }
                    else
                    {
                        SpeakerData_117[] datas = new SpeakerData_117[TD];
                        for (int i = 0; i < TD; i++)
                        {
                            SpeakerData_117 ts = (SpeakerData_117)Udp.UDP_tool.BytesToStuct(CH_ItemDatas[i].Data, typeof(SpeakerData_117));
                            datas[i] = ts;
                        }
                        RD_44.setSynData_IXRATRA117(DemoData.getSyns_117(datas));
                    }

                }
                else if (Uesr.IsFlow("D"))
                {
                    SpeakerData_Ixratra[] datas = new SpeakerData_Ixratra[TD];
                    for (int i = 0; i < TD; i++)
                    {
                        SpeakerData_Ixratra ts = (SpeakerData_Ixratra)Udp.UDP_tool.BytesToStuct(CH_ItemDatas[i].Data, typeof(SpeakerData_Ixratra));
                        datas[i] = ts;
                    }
                    RD_44_MIDARA.setSync_IXRATRA(DemoData.getSyns_Ixratra(datas));
                }
                else
                {
                    // Errors while reading the 116 structs are swallowed, and isTestSyn still
                    // becomes true.
                    try
                    {
                        SpeakerData_116[] datas = new SpeakerData_116[TD];
                        for (int i = 0; i < TD; i++)
                        {
                            SpeakerData_116 ts = (SpeakerData_116)Udp.UDP_tool.BytesToStuct(CH_ItemDatas[i].Data, typeof(SpeakerData_116));
                            datas[i] = ts;
                        }
                        RD_44_MIDARA.setSync_116(DemoData.getSyns(datas));
                    }
                    catch (Exception)
                    {
                        
                    }
                }
                isTestSyn = true;
            }
        }
        /// <summary>
        /// 当点击其他界面时，取消DataGrid的选中状态
        /// </summary>
        private void Page_LostFocus(object sender, RoutedEventArgs e)
        {
            // Acts only when focus has left the page entirely. The visible grid then loses its
            // selection, and its selection-changed handler disables the matching buttons.
            if (!this.IsKeyboardFocused && !this.IsKeyboardFocusWithin)
            {
                if (grid_device.Visibility == Visibility.Visible)
                {
                    CH_dg.SelectedIndex = -1;
                }
                else
                {
                    dataGrid.SelectedIndex = -1;
                }
            }
        }
        /// <summary>
        /// 扬声器表名称改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CH_dg_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Only a committed edit of the fifth displayed column is handled; cancelled edits and
            // other columns are ignored.
            if (e.Column.DisplayIndex == 4 && e.EditAction == DataGridEditAction.Commit)
            {
                int index = e.Row.GetIndex();
                TextBox tex = e.EditingElement as TextBox;
                string name = tex.Text;
                byte[] namebytes = System.Text.Encoding.Default.GetBytes(name);
                // The name must fit in 16 bytes of Encoding.Default, so characters are dropped
                // from the end until it does. A text that encodes to 18 bytes loses characters
                // until 16 or fewer remain, and the box shows the shortened text.
                if (namebytes.Length > 16)
                {
                    do
                    {
                        name = name.Remove(name.Length - 1);
                        namebytes = System.Text.Encoding.Default.GetBytes(name);
                    } while (namebytes.Length > 16);
                    tex.Text = name;
                }
                // The name is zero-padded to exactly 16 bytes and sent for the channel whose index
                // equals the row index; a 10-byte name gets 6 zero bytes.
                Udp.UDP.SendStruct(Struct_test.Gongneng.IsBand_Out_Zone, (byte)index, Struct_test.in_out_flag.Out,
                    Udp.UDP_tool.byteMerger(namebytes, new byte[16 - namebytes.Length]));
                // The shortened name is also stored as global output name at the same index.
                QuanJu.OutNames.setOutName(index, name);
            }
        }
    }
}
