/*
 * Code-behind for a page with three tabs: mirror transfer, scenario presets and speaker. Mirror
 * data comes from a user-picked .sm file, is checked against the 16-byte model header that
 * InitMirror builds, and is sent on a worker thread in 2048-byte packets; saving works the other
 * way, polling QuanJu.IOS_Step while data arrives and then writing header plus data to a .sm file.
 * Preset buttons send Save_Recall_data structs whose mode is 0 to 3, depending on the calling
 * method. Transfers turn UDP.isRefresh off and turn it back on when they end. maxItemIndex, set by
 * the visibility helpers, caps the preset combo selection.
 */
using System;
using System.Windows.Threading;
using System.Text;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using 上位机控制程序1.MyWindows;
using System.Net.Sockets;
using System.Speech.Recognition;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Virtuals;
using 上位机控制程序1.MyTool;
using System.Resources;

namespace 上位机控制程序1.Mypages
{
    /// <summary> 预设页面 </summary>
    public partial class PresetPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// InitializeComponent must run first because every Init method below touches named
        /// controls from the XAML.
        /// </summary>
        public PresetPage()
        {
            InitializeComponent();
            // Field initializers run before the constructor body, so quan already exists when it
            // becomes the binding source.
            this.DataContext = quan;
            InitMirror();
            InitPreset();
            InitSpeaker();
        }
        private QuanJu quan = new QuanJu();
        /// <summary>
        /// Payload of the last accepted .sm file without its 16-byte header; it stays null until a
        /// file passes openIOSData's checks, and the send button does nothing while it is null.
        /// </summary>
        private byte[] Mirror_Data_bs;
        /// <summary>
        /// Assigned only when PreOpenSyn_FIRFile finds a header that matches the connected device.
        /// </summary>
        private byte[] Preset_Data_bs;
        /// <summary>
        /// Model header built by InitMirror; isSameModel compares files against it and saveIOSData
        /// puts it in front of received data.
        /// </summary>
        private byte[] Mirror_model_bs = new byte[16];
        /// <summary>
        /// Set when a mirror send ends; StackPanel_Loaded consumes it once to re-request preset
        /// names.
        /// </summary>
        private bool isSendMirror;
        /// <summary>
        /// Highest selectable combo index; 15 means slots 1 to 16.
        /// </summary>
        private int maxItemIndex = 15;

        /// <summary>
        /// Hides the mirror tab when the user has no mirror feature, then fills Mirror_model_bs
        /// from a text key.
        /// </summary>
        public void InitMirror()
        {
            if (!Uesr.isHasMirror())
            {
                TabI_Mir.Visibility = Visibility.Collapsed;
            }
            // Example: flow "a" with version "123" gives "Flow==a,123". A version of "000", or one
            // whose length is not exactly 3, is left off.
            string str = "Flow==" + QuanJu.Basic1.FlowNum;
            string SoftV = QuanJu.Basic1.BasicDevice.V_devcie;
            if (SoftV != null)
            {
                if (SoftV.Length == 3 && !SoftV.Equals("000"))
                {
                    str = str + "," + SoftV;
                }
            }
            // Only the first 16 encoded bytes are kept. A shorter key leaves the rest of the fresh
            // array as zeros, so "Flow==a,123" (11 bytes) ends in five zero bytes.
            byte[] bs = System.Text.Encoding.Default.GetBytes(str);
            if (bs != null)
            {
                for (int i = 0; i < bs.Length; i++)
                {
                    if (i < 16)
                    {
                        Mirror_model_bs[i] = bs[i];
                    }
                }
            }
        }
        /// <summary>
        /// Dispatches on the clicked button's Name, so the XAML names must match these case labels
        /// exactly.
        /// </summary>
        private void MirrorButton_Click(object sender, RoutedEventArgs e)
        {
            Button BT = sender as Button;

            switch (BT.Name)
            {
                case "Mir_bt_open":
                    openIOSData();//打开文件函数
                    break;
                case "Mir_bt_send":
                    if (Mirror_Data_bs != null)
                    {
                        sendIOSData(Mirror_Data_bs);//发送
                    }
                    break;
                case "Mir_bt_save":
                    saveIOSData();//保存
                    break;
            }
        }
        /// <summary>
        /// Decides whether a file header belongs to this device. Any header whose text does not
        /// begin with "Flow==" is accepted at once, before the null and length checks. Otherwise,
        /// all 16 bytes must equal Mirror_model_bs.
        /// </summary>
        public bool isSameModel(byte[] bm)
        {
            string str = Clipboard.BytestoString(bm);
            if (str != null && !str.StartsWith("Flow=="))
            {
                return true;
            }
            if (bm == null) { return false; }
            if (bm.Length != 16)
            {
                return false;
            }
            // saveIOSData stores getDataFlag()+1 in byte 12 on specific devices. When the marker
            // verifies, this writes zero back into the passed array so the byte comparison can
            // match the original header.
            if (bm[12] != 0 && Uesr.IsSpecificDevice() && SoftwareTool.VerifyDFlag(bm[12] - 1))
            {
                bm[12] = 0;
            }
            // Stops at the first differing byte, shows the firmware-version tip and rejects the
            // file.
            for (int i = 0; i < 16; i++)
            {
                if (this.Mirror_model_bs[i] != bm[i])
                {
                    TipTools.showFirmwareVersionTip();
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Clearing the old data and label first means a cancelled, unreadable or rejected file
        /// leaves nothing to send.
        /// </summary>
        private void openIOSData()
        {
            Mirror_Data_bs = null;
            Mir_la_Name.Content = "";
            OpenFileDialog file = new OpenFileDialog();
            file.Filter = "(*.sm)|*.sm";
            byte[] DATA = null;
            string FileName = "";
            // Any read exception is swallowed and leaves DATA null, so the checks below skip it.
            if ((bool)file.ShowDialog() == true)
            {
                try
                {
                    using (StreamReader up = new StreamReader(file.FileName, Encoding.Default))
                    {
                        BinaryReader binary = new BinaryReader(up.BaseStream);
                        DATA = binary.ReadBytes((int)up.BaseStream.Length);
                        FileName = file.SafeFileName;
                        binary.Close();
                        up.Close();
                    }
                }
                catch { }
            }
            if (DATA != null)
            {
                byte[] hd = Udp.UDP_tool.byteCut(DATA, 0, 16);
                // A file must be larger than 32000 bytes and carry a matching header. For example,
                // a 40000-byte file yields a 39984-byte payload.
                if (hd != null && DATA.Length > 32000 && isSameModel(hd))
                {
                    Mirror_Data_bs = Udp.UDP_tool.byteCut(DATA, 16, DATA.Length - 16);
                    Mir_la_Name.Content = FileName;
                }
            }
        }
        private void sendIOSData(byte[] bs)
        {
            // Packet count example: 5000 bytes gives two full packets plus a remainder of 904, so
            // 3 packets with a last length of 904. 4096 bytes gives 2 packets, and the zero
            // remainder becomes a full last length of 2048.
            int maxPack_Count = bs.Length / 2048;
            int LastPack_lenth = bs.Length % 2048;
            if (LastPack_lenth != 0)
            {
                maxPack_Count++;
            }
            else
            {
                LastPack_lenth = 2048;
            }
            this.Mir_la_maxCount.Content = maxPack_Count;
            Mir_la_step.Content = 0;
            Mir_sl_Pr.Maximum = maxPack_Count;
            Mir_sl_Pr.Value = 0;
            Mir_la_tip.Content = this.FindResource("Sending").ToString();
            Mir_SP_sli.Visibility = Visibility.Visible;//显示进度条
            // The page stays disabled and refresh paused until the dispatcher block at the end of
            // the worker restores them.
            this.IsEnabled = false;
            UDP.isRefresh = false;

            new Thread(() =>
            {
                Struct_test.structHeader head1 = default(Struct_test.structHeader);

                // The data packets are preceded by one header-only message (status 3, function
                // 0x44) and a 50 ms pause. All data packets then go out with status 1.
                head1.Status_code = 3;
                head1.Function_code = 0x44;
                UDP.send(head1, null);
                Thread.Sleep(50);
                head1.Status_code = 1;

                Struct_test.IOS_send_data datas = default(Struct_test.IOS_send_data);

                datas.sum_packets_count = (short)maxPack_Count;

                short pack_step;
                for (pack_step = 1; pack_step <= maxPack_Count; pack_step++)
                {
                    short pack_len = 0x800;
                    if (pack_step == maxPack_Count)
                    {
                        pack_len = (short)LastPack_lenth;
                    }

                    // Each chunk is zero-padded to a full 2048 bytes. The real length travels
                    // separately in packets_lenth, so the padding does not become data.
                    byte[] temp = UDP_tool.byteCut(bs, (pack_step - 1) * 0x800, pack_len);
                    if (temp.Length < 0x800)
                    {
                        temp = UDP_tool.byteMerger(temp, new byte[0x800 - temp.Length]);
                    }
                    datas.packets_lenth = pack_len;
                    datas.step_count = pack_step;
                    datas.send_data = temp;
                    // The flag is cleared before each send. The loop then polls every 20 ms, up to
                    // 150 times (about 3 s), for something to set it true. After a further 100 ms,
                    // a packet that is still unacknowledged ends the transfer.
                    UDP.isSendSuccess = false;
                    UDP.send(head1, datas);

                    int j = 0;
                    do
                    {
                        Thread.Sleep(20);
                        j++;
                    } while (j < 150 && !UDP.isSendSuccess);

                    Thread.Sleep(100);
                    if (!UDP.isSendSuccess)
                    {
                        break;
                    }

                    // Controls can only be touched on the UI thread, so progress goes through the
                    // dispatcher.
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        this.Mir_la_step.Content = pack_step;
                        this.Mir_sl_Pr.Value = pack_step;
                    });
                }
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    // A completed loop leaves pack_step at maxPack_Count+1, while a break leaves
                    // it at or below the count. This comparison is therefore the success test.
                    bool sendResult = pack_step > maxPack_Count;
                    UDP_tool.showTip(4, sendResult);
                    this.Mir_SP_sli.Visibility = Visibility.Collapsed;
                    this.IsEnabled = true;
                    UDP.sendSync();
                    // Makes the next StackPanel load request preset names.
                    isSendMirror = true;
                    UDP.isRefresh = true;
                }));
            }).Start();
        }
        /// <summary>
        /// Sends the header-only request (status 2, function 0x44) and then polls QuanJu.IOS_Step
        /// on a worker thread until it reaches the completion value or stops changing.
        /// </summary>
        private void saveIOSData()
        {
            Struct_test.structHeader head1 = default(Struct_test.structHeader);
            head1.Status_code = 2;
            head1.Function_code = 0x44;
            this.IsEnabled = false;
            UDP.isRefresh = false;
            UDP.send(head1, null);
            Mirror_ShowSlider();
            new Thread(() =>
            {
                // The step is reset on the worker before polling, so progress is measured from
                // zero.
                QuanJu.IOS_Step = 0;
                int lastStep = 0, count = 0;
                while (true)
                {
                    // count tracks consecutive unchanged polls. Every change restarts it and
                    // refreshes the progress display.
                    if (lastStep == QuanJu.IOS_Step)
                    {
                        count++;
                    }
                    else
                    {
                        // Invoke blocks until this runs, so the display shows the previous
                        // lastStep plus one before lastStep catches up below.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            Mir_la_maxCount.Content = QuanJu.IOS_MaxStep;
                            Mir_sl_Pr.Maximum = QuanJu.IOS_MaxStep;
                            Mir_la_step.Content = lastStep + 1;
                            Mir_sl_Pr.Value = lastStep + 1;
                        });
                        count = 0;
                        lastStep = QuanJu.IOS_Step;
                    }
                    // More than 200 unchanged polls (about 4 s at 20 ms each) ends the wait as a
                    // failure; reaching 4804435 ends it as completion.
                    if (count > 200 || QuanJu.IOS_Step == 4804435)
                    {
                        break;
                    }
                    Thread.Sleep(20);
                }
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    Mir_SP_sli.Visibility = Visibility.Collapsed;
                    // Only the completion value counts as success. Even then, the file is written
                    // only if more than 10 bytes arrived, and the success tip appears only when
                    // Savedata_Stream returns true.
                    bool sendResult = QuanJu.IOS_Step == 4804435;
                    if (sendResult)
                    {
                        if (QuanJu.IOS_Data.Length > 10)
                        {
                            // The saved layout is the 16-byte model header followed by the
                            // received data, which is the layout openIOSData expects.
                            byte[] sm = UDP_tool.byteMerger(this.Mirror_model_bs, QuanJu.IOS_Data);
                            if (Uesr.IsSpecificDevice())
                            {
                                sm[12] = (byte)(SoftwareTool.getDataFlag() + 1);//12无用，替换为带源特定设备标记
                            }
                            if (Clipboard.Savedata_Stream(sm, "sm", "(*.sm)|*.sm"))
                            {
                                UDP_tool.showTip(4, true);
                            }
                        }
                    }
                    else
                    { UDP_tool.showTip(4, sendResult); }

                    this.IsEnabled = true;
                    UDP.isRefresh = true;
                }));
            }).Start();

        }
        /// <summary>
        /// Zeroes the counters, because the maximum is unknown until the worker sees the first step
        /// change.
        /// </summary>
        private void Mirror_ShowSlider()
        {
            Mir_la_maxCount.Content = 0;
            Mir_la_step.Content = 0;
            Mir_sl_Pr.Maximum = 0;
            Mir_sl_Pr.Value = 0;
            Mir_la_tip.Content = this.FindResource("Receiving").ToString();
            Mir_SP_sli.Visibility = Visibility.Visible;//显示进度条
        }

        /// <summary>
        /// Binds the recall button to slot 1's name, hides the preset tab when neither mirror nor
        /// speaker is present, and disables the clear and panel controls on virtual devices.
        /// </summary>
        public void InitPreset()
        {
            BingSaveNames(1);
            if (!Uesr.isHasMirror() && !Uesr.isHasSpeaker())
            {
                TabI_preset.Visibility = Visibility.Collapsed;
            }
            if (Uesr.IsVirtualDevice())
            {
                Pre_bt_clearAll.IsEnabled = false;
                Pre_sp1.IsEnabled = false;
                Pre_sp2.IsEnabled = false;
            }
        }
        /// <summary>
        /// Dispatches on the Tag string, so the values here (including the spelling "Stroe_") must
        /// match the XAML tags. The handler runs on the UI thread, so the page is re-enabled only
        /// after the chosen action returns.
        /// </summary>
        private void PresetButton_Click(object sender, RoutedEventArgs e)
        {
            Button BT = sender as Button;
            this.IsEnabled = false;
            switch (BT.Tag.ToString())
            {
                case "ClearAll":
                    PreClearAll();
                    break;
                case "Restore":
                    PreRestore_default();
                    break;
                case "Stroe_device":
                    PreSave(Pre_CM_Names.SelectedIndex);
                    break;
                case "Recall_device":
                    UDP.isRefresh = false;
                    this.PreRecall(Pre_CM_Names.SelectedIndex);
                    UDP.isRefresh = true;
                    break;
                case "Stroe_PC":
                    UDP.isRefresh = false;
                    UDP_tool.ExportSyn_FIR(quan.Basic.BasicDevice);
                    UDP.isRefresh = true;
                    break;
                case "Recall_PC":
                    UDP_tool.ImportSyn_FIR(quan.Basic.BasicDevice);
                    break;
            }
            this.IsEnabled = true;
        }
        /// <summary>
        /// Sends mode 3 only after the user confirms, then sleeps 100 ms before re-enabling.
        /// </summary>
        private void PreClearAll()
        {
            this.IsEnabled = false;
            if (MainWindow.Show_isokWindow(this.FindResource("ClearAll_tip") as string))
            {
                Struct_test.Save_Recall_data buf = new Struct_test.Save_Recall_data();
                buf.mode = 3;
                UDP.SendStruct(Struct_test.Gongneng.ScenarioPreset, Struct_test.Responsed.RequestedReply, 0, Struct_test.in_out_flag.Send, 0, buf);
                MainWindow.Sleep(100);
            }
            this.IsEnabled = true;
        }
        /// <summary>
        /// td is the zero-based combo index and name slots are one-based, hence td+1. Slots chosen
        /// by isSaveOldName keep their stored name without a prompt; all others ask for a name.
        /// </summary>
        private void PreSave(int td)
        {
            string setName = "";
            // The prompt text is built from two resources placed around the slot's current name.
            string tip = this.FindResource("replace_tip1") + " " + quan.saveNames.getSaveName(td + 1) + " " + this.FindResource("replace_tip2");
            Window_inputText newName = new Window_inputText();
            if (isSaveOldName(td + 1))
            {
                setName = quan.saveNames.getSaveName(td + 1);
            }
            else
            {
                if (Uesr.IsFlow("C")) { newName.setOnlyEnglish(); }
                setName = newName.showTextMessage("Save", tip, quan.saveNames.getSaveName(td + 1));//修改名字
            }
            // An empty name sends nothing.
            if (setName != "")
            {
                // The name bytes are zero-padded to the fixed 32-byte buffer the struct carries.
                byte[] temp = Clipboard.getBytes4Str(setName, 32);
                Struct_test.Save_Recall_data buf = new Struct_test.Save_Recall_data();
                buf.mode = 1;
                buf.ch_x = (byte)td;
                buf.buffers = UDP_tool.byteMerger(temp, new byte[32 - temp.Length]);
                // IsResponse is cleared before sending, so only a reply to this save can make the
                // wait succeed. The local name is updated only when that reply arrives.
                UDP.IsResponse = false;
                UDP.SendStruct(Struct_test.Gongneng.ScenarioPreset, Struct_test.Responsed.RequestedReply, 0, Struct_test.in_out_flag.Send, 0, buf);
                UDP_tool.waitResponse(5);
                UDP_tool.showTip(4, UDP.IsResponse);
                if (UDP.IsResponse)
                {
                    quan.saveNames.setSaveName(td + 1, setName);
                }
            }
        }
        /// <summary>
        /// Sends mode 2 for the slot after clearing links. It does not wait for a reply: it shows
        /// the success message and sets the scenario name to the slot's stored name straight away.
        /// </summary>
        private void PreRecall(int td)
        {
            Struct_test.Save_Recall_data buf = new Struct_test.Save_Recall_data();
            buf.mode = 2;
            buf.ch_x = (byte)td;
            LinkFunction.Clear_Link();
            UDP.SendStruct(Struct_test.Gongneng.ScenarioPreset, 0, buf);
            MainWindow.TipMessage(2, this.FindResource("successfully") as string);
            quan.Basic.ScenarioModeName = quan.saveNames.getSaveName(td + 1);
        }
        /// <summary>
        /// Chooses which one-based slots keep their stored name on save. Example: an HS1to3 device
        /// with flow "a" keeps slots 1 to 4, and flow "g" on another device keeps slots 1 to 5. Any
        /// other case returns false, which means prompting.
        /// </summary>
        private bool isSaveOldName(int num)
        {
            if (Uesr.IsHS1to3())
            {
                if (!Uesr.IsHasFlow())
                {
                    if (Uesr.isDVN_Number(0))
                        return num > 12;
                    else if (Uesr.isDVN_Number(18))
                        return num >= 12;
                }
                else
                {
                    if (Uesr.IsFlow("a"))
                        return num < 5;
                    else if (Uesr.IsFlow("b"))
                        return num >= 12;
                }
            }
            else if (Uesr.IsFlow("g"))
                return num < 6;
            return false;
        }

        /// <summary>
        /// Sends mode 0 with the Response flag. It is called on page load, after a mirror send, and
        /// after a restore on flow "i".
        /// </summary>
        private void PreRequestNames()
        {
            Struct_test.Save_Recall_data buf = new Struct_test.Save_Recall_data();
            buf.mode = 0;
            UDP.SendStruct(Struct_test.Gongneng.ScenarioPreset, Struct_test.Responsed.Response, 0, Struct_test.in_out_flag.Send, 0, buf);
        }
        /// <summary>
        /// Example: TD 3 binds the recall button's IsEnabled to property "Name3" of
        /// QuanJu.SaveNames through format_StringIsNull. Setting the binding replaces the one made
        /// for the previous slot.
        /// </summary>
        private void BingSaveNames(int TD)
        {
            Binding btb = new Binding("Name" + TD);
            //设置控件的数据源
            btb.Source = QuanJu.SaveNames;
            //数据更新模式
            btb.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            btb.Converter = new format_StringIsNull();
            //binding的流动方向，OneWay，数据从源流向目标,不更改时可设置OneWay
            btb.Mode = BindingMode.OneWay;
            Pre_bt_Racall.SetBinding(IsEnabledProperty, btb);
        }

        /// <summary>
        /// After confirmation, either resets the virtual device, loads demo data, or sends a reboot
        /// command, depending on the mode. The 500 ms sleep runs whether or not the user confirmed.
        /// </summary>
        private void PreRestore_default()
        {
            this.IsEnabled = false;
            // The tip is read straight from the first merged resource dictionary, so that
            // dictionary must define Restore_default_tip.
            ResourceDictionary RD = Application.Current.Resources.MergedDictionaries[0];
            string tip1 = (string)RD["Restore_default_tip"];
            if (MainWindow.Show_isokWindow(tip1))
            {
                LinkFunction.Clear_Link();
                if (Uesr.IsVirtualDevice())
                {
                    VirtualTool.ResetCurrentVDInfo();
                }
                else if (QuanJu.TestFalge)
                {
                    DemoData.setDemo();
                }
                else
                {
                    UDP.SendStruct(Struct_test.Gongneng.RebootDevice, 0, 1);
                    if (Uesr.IsFlow("i"))
                    {
                        MainWindow.Sleep(100);
                        PreRequestNames();
                    }
                }
            }
            MainWindow.Sleep(500);
            this.IsEnabled = true;
        }

        /// <summary>
        /// 打开预设同步文件
        /// </summary>
        public void PreOpenSyn_FIRFile()
        {
            // Read errors are swallowed. Files shorter than the 32-byte header are ignored.
            byte[] Data = null;
            OpenFileDialog file = new OpenFileDialog();
            file.Filter = "(*.sd)|*.sd|(*.txt)|*.txt";
            if ((bool)file.ShowDialog() == true)
            {
                try
                {
                    using (StreamReader up = new StreamReader(file.FileName, Encoding.Default))
                    {
                        BinaryReader binary = new BinaryReader(up.BaseStream);
                        Data = binary.ReadBytes((int)up.BaseStream.Length);
                        String FileName = file.SafeFileName;
                        binary.Close();
                        up.Close();
                    }
                }
                catch { }
            }
            if (Data == null || Data.Length < 32)
            {
                return;
            }
            byte[] Head = UDP_tool.byteCut(Data, 0, 32);
            // If the file holds at least one full 2048-byte block, the number of full blocks must
            // equal the output count. Example: with 4 outputs, an 8224-byte file (4 blocks plus
            // 32) passes.
            int lastTDLen = Data.Length % 2048;
            int FIR_packs_Count = Data.Length / 2048;
            if (FIR_packs_Count != 0)
            {
                if (FIR_packs_Count != QuanJu.Basic1.OutTDNum)
                {
                    return;
                }
            }
            // The header is decoded as text and trailing NULs are trimmed. At least 16 characters
            // must remain before ParseSynName splits it into fields.
            String name = System.Text.Encoding.Default.GetString(Head);
            String FlowNum;
            int Num, ModeNum, selTag;
            String fileV;
            String nameDev = name.TrimEnd('\0');
            if (nameDev.Length < 16)
            {
                return;
            }
            UDP_tool.ParseSynName(nameDev, out FlowNum, out ModeNum, out Num, out selTag, out fileV);
            bool okFlag = false;
            // When the file's flow number is "0", the model number and tag must match. In
            // addition, either neither side's number may be 111, or the version strings must be
            // equal.
            if (FlowNum.Equals("0"))//文件头写的是无流程编号，比较特定编号+型号+tag+软件版
            {
                if (QuanJu.Basic1.BasicDevice.ModeNumber.Equals(ModeNum) &&
                    QuanJu.Basic1.BasicDevice.V_Tag.Equals(selTag))
                {
                    //软件标记都相同才行
                    if ((QuanJu.Basic1.BasicDevice.V_num != 111 && Num != 111) ||
                        QuanJu.Basic1.BasicDevice.Version.Equals(fileV))
                    {
                        okFlag = true;
                    }
                }
            }
            else if (QuanJu.Basic1.BasicDevice.FlowNum.Equals(FlowNum) && !FlowNum.Equals("0"))
            {
                okFlag = true;
            }
            if (okFlag)
            {
                Preset_Data_bs = Data;
            }
        }

        /// <summary>
        /// Ignored before load. A selection past maxItemIndex is moved back to the last allowed
        /// index, and the recall button is rebound to the new slot.
        /// </summary>
        private void Pre_CM_Names_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsLoaded) return;
            ComboBox cb = sender as ComboBox;
            if (cb.SelectedIndex > this.maxItemIndex)
            {
                cb.SelectedIndex = this.maxItemIndex;//超过则置最后
            }
            this.BingSaveNames(cb.SelectedIndex + 1);
        }
        /// <summary>
        /// Returns false only for a stored name of exactly "Null" or "null"; any other name counts
        /// as set.
        /// </summary>
        public bool IsNotNull_saveName(ComboBox com)
        {
            string saName = quan.saveNames.getSaveName(com.SelectedIndex + 1);
            bool re = true;
            if (saName.Equals("Null") || saName.Equals("null"))
                re = false;
            return re;
        }
        
        /// <summary>
        /// Toggles items 17 to 24 based on item 17's current visibility. Hiding them caps the index
        /// at 15 and moves any selection at 16 or above back to 0. Showing them raises the cap to
        /// 23.
        /// </summary>
        private void setPreVis17_24()
        {

            Visibility vis = this.Pre_cbI17.Visibility;
            if (vis == Visibility.Visible)
            {
                vis = Visibility.Collapsed;
                this.maxItemIndex = 15;
                if (Pre_CM_Names.SelectedIndex >= 16)
                {
                    Pre_CM_Names.SelectedIndex = 0;
                }
            }
            else
            {
                vis = Visibility.Visible;
                this.maxItemIndex = 23;
            }

            this.Pre_cbI17.Visibility = vis;
            this.Pre_cbI18.Visibility = vis;
            this.Pre_cbI19.Visibility = vis;
            this.Pre_cbI20.Visibility = vis;
            this.Pre_cbI21.Visibility = vis;
            this.Pre_cbI22.Visibility = vis;
            this.Pre_cbI23.Visibility = vis;
            this.Pre_cbI24.Visibility = vis;
        }
        /// <summary>
        /// Shows items 17 to 24 and raises the cap to 23, whatever their current state.
        /// </summary>
        private void ShowPreVis17_24()
        {
            Visibility vis = Visibility.Visible;
            this.Pre_cbI17.Visibility = vis;
            this.Pre_cbI18.Visibility = vis;
            this.Pre_cbI19.Visibility = vis;
            this.Pre_cbI20.Visibility = vis;
            this.Pre_cbI21.Visibility = vis;
            this.Pre_cbI22.Visibility = vis;
            this.Pre_cbI23.Visibility = vis;
            this.Pre_cbI24.Visibility = vis;
            this.maxItemIndex = 23;
        }
        /// <summary>
        /// Builds on ShowPreVis17_24, then adds items 25 to 40 and raises the cap to 39.
        /// </summary>
        private void ShowPreVis17_40()
        {
            this.ShowPreVis17_24();
            Visibility vis = Visibility.Visible;
            this.Pre_cbI25.Visibility = vis;
            this.Pre_cbI26.Visibility = vis;
            this.Pre_cbI27.Visibility = vis;
            this.Pre_cbI28.Visibility = vis;
            this.Pre_cbI29.Visibility = vis;
            this.Pre_cbI30.Visibility = vis;
            this.Pre_cbI31.Visibility = vis;
            this.Pre_cbI32.Visibility = vis;
            this.Pre_cbI33.Visibility = vis;
            this.Pre_cbI34.Visibility = vis;
            this.Pre_cbI35.Visibility = vis;
            this.Pre_cbI36.Visibility = vis;
            this.Pre_cbI37.Visibility = vis;
            this.Pre_cbI38.Visibility = vis;
            this.Pre_cbI39.Visibility = vis;
            this.Pre_cbI40.Visibility = vis;
            this.maxItemIndex = 39;
        }
        /// <summary>
        /// Toggles items 13 to 16 based on item 13. Hiding them caps the index at 11 and resets any
        /// selection at 12 or above to 0.
        /// </summary>
        private void setPreVis13_16()
        {
            Visibility vis = this.Pre_cbI13.Visibility;
            if (vis == Visibility.Visible)
            {
                vis = Visibility.Collapsed;
                if (Pre_CM_Names.SelectedIndex >= 12)
                {
                    Pre_CM_Names.SelectedIndex = 0;
                }
                this.maxItemIndex = 11;
            }
            else
            {
                vis = Visibility.Visible;
                this.maxItemIndex = 15;
            }
            this.Pre_cbI13.Visibility = vis;
            this.Pre_cbI14.Visibility = vis;
            this.Pre_cbI15.Visibility = vis;
            this.Pre_cbI16.Visibility = vis;
        }
        /// <summary>
        /// Toggles items num to 16, keyed on item 16; only items 11 to 16 are handled. Example: num
        /// 13 hides items 13 to 16, caps the index at 11 and resets a selection of 12 or more.
        /// Showing always restores the cap to 15.
        /// </summary>
        private void setPreVis_numTo16(int num)
        {
            Visibility vis = this.Pre_cbI16.Visibility;
            if (vis == Visibility.Visible)
            {
                vis = Visibility.Collapsed;
                if (Pre_CM_Names.SelectedIndex >= num - 1)
                {
                    Pre_CM_Names.SelectedIndex = 0;
                }
                this.maxItemIndex = num - 2;
            }
            else
            {
                vis = Visibility.Visible;
                this.maxItemIndex = 15;
            }
            if (num <= 16)
                this.Pre_cbI16.Visibility = vis;
            if (num <= 15)
                this.Pre_cbI15.Visibility = vis;
            if (num <= 14)
                this.Pre_cbI14.Visibility = vis;
            if (num <= 13)
                this.Pre_cbI13.Visibility = vis;
            if (num <= 12)
                this.Pre_cbI12.Visibility = vis;
            if (num <= 11)
                this.Pre_cbI11.Visibility = vis;
        }

        /// <summary>
        /// Each helper toggles, so calling this twice for the same flow number restores the
        /// previous layout.
        /// </summary>
        public void setPreVisibility()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "i":
                case "h":
                case "d":
                case "k":
                case "l":
                case "I":
                case "J":
                    this.setPreVis17_24();
                    break;
                case "a":
                case "f":
                case "j":
                    this.setPreVis_numTo16(13);
                    break;
                case "g":
                    setPreVis_numTo16(12);
                    break;
            }
        }
        /// <summary>
        /// Only hides items from num+1 up to 16 (down to item 11) and never shows any. Example: num
        /// 12 hides 13 to 16 and sets the cap to 11.
        /// </summary>
        public void setPrevis_num(int num)
        {
            if (num < 16)
                this.Pre_cbI16.Visibility = Visibility.Collapsed;
            if (num < 15)
                this.Pre_cbI15.Visibility = Visibility.Collapsed;
            if (num < 14)
                this.Pre_cbI14.Visibility = Visibility.Collapsed;
            if (num < 13)
                this.Pre_cbI13.Visibility = Visibility.Collapsed;
            if (num < 12)
                this.Pre_cbI12.Visibility = Visibility.Collapsed;
            if (num < 11)
                this.Pre_cbI11.Visibility = Visibility.Collapsed;
            maxItemIndex = num - 1;//记录数下表最大值
        }

        /// <summary>
        /// The name request after a mirror send happens once, because the flag is cleared here.
        /// </summary>
        private void StackPanel_Loaded(object sender, RoutedEventArgs e)
        {
            if (isSendMirror)
            {
                isSendMirror = false;
                this.PreRequestNames();
            }
            // Only the first matching rule applies. IsPreset16and8 returns without changing
            // visibility, and no match leaves the layout as it is.
            if (Uesr.ISVN(118) && Uesr.IsFlow("B"))
            {
                ShowPreVis17_40();
                return;
            }
            else if (Uesr.IsPreset16and8())
            {
                return;
            }
            else if (Uesr.ISVN(117) && Uesr.IsWhole())
            {
                this.ShowPreVis17_24();
                return;
            }
            else if (Uesr.IsFlow("D") ||
                (Uesr.IsFlow("B") && Uesr.ISVN(116)) || Uesr.IsFlow("E"))
            {
                setPrevis_num(15);
                return;
            }
            else if (Uesr.IsFlow("a") || Uesr.IsFlow("f") || Uesr.IsFlow("j"))
            {
                setPrevis_num(12);
                return;
            }
            else if (Uesr.IsFlow("g"))
            {
                setPrevis_num(11);
                return;
            }

        }

        /// <summary>
        /// The speaker tab is shown or hidden purely from the user's speaker feature.
        /// </summary>
        public void InitSpeaker()
        {
            if (Uesr.isHasSpeaker())
            {
                TabI_Speaker.Visibility = Visibility.Visible;
            }
            else
            {
                TabI_Speaker.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Preset names are requested on every load so the combo reflects the device.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.PreRequestNames();
        }
        /// <summary>
        /// Clears SpPage's static firstShow flag whenever this page unloads.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            SpPage.firstShow = false;
        }
    }
}
