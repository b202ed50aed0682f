/*
 * Shared helpers for a WPF control program that talks to devices over UDP. Clipboard.ReadConfig
 * opens a config file next to the executable and stores it in the static Configs.CFU. It then
 * reads theme, language and delay settings through Configs, and rebuilds the device table from the
 * CItems section, whose layout ConfingItems, ConfingItems_EC and ConfingItems_E define.
 * WriteConfig later saves the table back through the same CFU, so ReadConfig must run first. Other
 * static helpers build UDP headers, derive pinyin initials, find DataGrid rows and cells, pick
 * limiter times from high-pass frequencies for channels 0–7, move bytes through file dialogs or
 * the working directory, and serialize with BinaryFormatter, XmlSerializer or a type-filtered XAML
 * reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Configuration;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Page;
using System.IO;

using 上位机控制程序1.Udp;
using System.Diagnostics;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Data;
using System.Windows.Controls;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Management;
using System.Windows.Markup;
using System.Xml;
using System.Speech.Synthesis;
namespace 上位机控制程序1
{
    //全局辅助类（静态变量 方法）
    class Clipboard
    {


        /// <summary>
        /// 发送信号
        /// </summary>
        /// <param name="value">结构体功能枚举</param>
        /// <param name="re">结构体响应枚举</param>
        /// <param name="ch">频道号 0=id  0xff=全部设备 else 具体频道号</param>
        /// <param name="segment">分片索引 </param>
        /// <param name="obj">消息体</param>
        public void SendStruct(Struct_test.Gongneng value, Struct_test.Responsed re, byte ch, byte segment, object obj)
        {

            // Builds a header with Head fixed at 85 and the function, channel, segment and status
            // codes each cast to one byte, then hands header and body to UDP.send; per the doc
            // comment, ch 0 addresses by id and 0xff addresses every device.
            Udp.UDP.send(new Struct_test.structHeader() { Head = (byte)85, Function_code = (byte)value, chx = ch, Segment = segment, Status_code = (byte)re }, obj);
        }
        public void ReadConfig()
        {
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();

            // The config file sits beside the running executable and is named after its full path
            // plus ".Config", so it does not depend on the working directory.
            fileMap.ExeConfigFilename = fileMap.ExeConfigFilename = Process.GetCurrentProcess().MainModule.FileName + ".Config";
            // CFU is static and shared with Configs and WriteConfig; it has to be assigned here
            // before any GetConfig, UpdateConfig, AddConfig or WriteConfig call.
            Configs.CFU = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);//加载配置文件
            Configs config = new Configs();
            // A missing Theme key comes back as null and falls to the default, so only "White" (1)
            // and "GL" (3) pick other values; anything else gives 2.
            switch (config.GetConfig("Theme"))
            {
                case "White": QuanJu.Basic1.Theme = 1; break;
                case "GL": QuanJu.Basic1.Theme = 3; break;
                default: QuanJu.Basic1.Theme = 2; break;
            }
            // Only the exact text "English" selects 2; a missing key or any other value selects 1.
            if (config.GetConfig("Language") == "English")
            {
                QuanJu.Basic1.Language = 2;
            }
            else
            {
                QuanJu.Basic1.Language = 1;
            }
            // Hands the same Configs instance to the private overload, which reads the remaining
            // plain keys.
            ReadConfig(config);
            try
            {
                // The CItems section holds one element per saved device; a missing section gives
                // null and loads nothing, and any exception while reading or adding devices is
                // swallowed so startup continues with whatever rows were already added.
                ConfingItems c = Configs.CFU.GetSection("CItems") as ConfingItems;
                if (c != null)
                {
                    foreach (ConfingItems_E item in c.ConfingItems_EC1)
                    {

                        // Each saved element becomes one table row, in the order stored in the
                        // file.
                        MainWindow.main_Table.addDeives(item);
                    }
                }

            }
            catch (Exception) { }
        }
        private void ReadConfig(Configs cf)
        {
            // delayType accepts only "1" or "2"; a missing key (null) or any other text sets it to
            // 0.
            switch (cf.GetConfig("delayType"))
            {
                case "1": Uesr.delayType = 1; break;
                case "2": Uesr.delayType = 2; break;
                default: Uesr.delayType = 0; break;
            }

            
        }
        /// <summary>
        /// 保存列表数据
        /// </summary>
        public void WriteConfig()
        {
            // Saving needs ReadConfig to have loaded CFU first; without a CItems section in the
            // file nothing is written and the method returns.
            ConfingItems c = Configs.CFU.GetSection("CItems") as ConfingItems;

            if (c == null)
                return;

            // The stored list is rebuilt from scratch, so devices no longer in the table are
            // dropped from the file.
            c.ConfingItems_EC1.Clear();
            foreach (Device_Info item in MainWindow.main_Table.Main_DeivesData)
            {
                ConfingItems_E cs = new ConfingItems_E();

                // Because the collection was just cleared, this only finds an entry added earlier
                // in this same pass; removing it lets a later row with the same MAC replace the
                // earlier one, since entries are keyed by MAC.
                foreach (ConfingItems_E cEI in c.ConfingItems_EC1)
                {
                    if (cEI.C_mac.Equals(item.MAC))
                    {
                        c.ConfingItems_EC1.Remove(cEI.C_mac);
                        break;
                    }
                }
                // Rows whose MAC text contains lowercase "mac" are not persisted.
                if (item.MAC.Contains("mac"))
                    continue;
                // One element per device carries the fields that ReadConfig passes back to
                // addDeives on the next start.
                cs.C_mac = item.MAC;
                cs.C_IP = item.IP;
                cs.C_V = item.Version;
                cs.C_name = item.AutoName;
                cs.C_mode = item.Model;
                cs.C_chNum = item.TDString;
                cs.C_Time = item.FindTime;
                cs.C_Input = item.InputTD;
                cs.C_Output = item.OutputTD;
                cs.C_V_Tag = item.V_Tag;
                cs.C_V_num = item.V_num;
                cs.C_Maxgain = item.MaxGain;
                cs.C_flowNum = item.FlowNum;
                cs.C_Linemode = item.Line_mode;


                c.ConfingItems_EC1.Add(cs);
            }
            // Save writes the whole configuration, including appSettings changed through Configs,
            // back to the mapped file.
            Configs.CFU.Save();
        }//保存列表

        /// <summary>
        /// Returns one lowercase initial for a single character: a space comes back unchanged and
        /// "行" is forced to "x" before the table is used. Otherwise the character is encoded with
        /// the system default code page and its first two bytes are combined high byte first; the
        /// first threshold the value is below picks the letter. Bytes 0xB0 0xA1 give 176*256+161 =
        /// 45217, not below 45217 but below 45253, so "a". Values below 45217 give "*", values from
        /// 55290 up return the input, and a one-byte encoding throws on array[1], which the catch
        /// turns into returning the input.
        /// </summary>
        public static string GetPYChar(string c)
        {
            try
            {
                if (c.Equals(" "))
                {
                    return c;
                }
                else if (c.Equals("行"))
                {
                    return "x";
                }
                byte[] array = new byte[2];
                array = System.Text.Encoding.Default.GetBytes(c);
                int i = array[0] * 256 + array[1];
                if (i < 45217) return "*";
                else if (i < 45253) return "a";
                else if (i < 45761) return "b";
                else if (i < 46318) return "c";
                else if (i < 46826) return "d";
                else if (i < 47010) return "e";
                else if (i < 47297) return "f";
                else if (i < 47614) return "g";
                else if (i < 48119) return "h";
                else if (i < 49062) return "j";
                else if (i < 49324) return "k";
                else if (i < 49896) return "l";
                else if (i < 50371) return "m";
                else if (i < 50614) return "n";
                else if (i < 50622) return "o";
                else if (i < 50906) return "p";
                else if (i < 51387) return "q";
                else if (i < 51446) return "r";
                else if (i < 52218) return "s";
                else if (i < 52698) return "t";
                else if (i < 52980) return "w";
                else if (i < 53689) return "x";
                else if (i < 54481) return "y";
                else if (i < 55290) return "z";
                else return c;

            }
            catch (Exception)
            {
                return c;
            }
        }//取汉字第一个拼音字母
        /// <summary>
        /// Builds the key one character at a time: codes 34 through 126 are copied as they are, and
        /// everything else, including space and '!', goes through GetPYChar; "A 行" becomes "A x".
        /// </summary>
        public static string GetPYString(string str)
        {
            string tempStr = "";

            foreach (char c in str)
            {

                if ((int)c > 33 && (int)c <= 126)

                {//字母和符号原样保留

                    tempStr += c.ToString();

                }

                else

                {//累加拼音声母

                    tempStr += GetPYChar(c.ToString());

                }

            }

            return tempStr;

        }//取全拼

        /// <summary>
        /// Decodes with the system default code page and trims trailing NUL characters only, so a
        /// field padded by getBytes4Str comes back as its text while NULs in the middle stay.
        /// </summary>
        public static string BytestoString(byte[] by)
        {//字节转换成String，去掉后面的0。
            return Encoding.Default.GetString(by).TrimEnd(new char[] { '\0' });

        }

        /// <summary>  
        /// 获得指定行  
        /// </summary>  
        /// <param name="dataGrid">表格对象</param>  
        /// <param name="rowIndex">行号</param>  
        /// <returns></returns>  
        public static DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {
            // Rows of a virtualizing DataGrid may have no container yet, so a null result triggers
            // a layout pass and a scroll to the item, then one retry; the result can still be
            // null. rowIndex must be valid for Items, which is indexed on the retry path.
            DataGridRow rowContainer = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);

            if (rowContainer == null)
            {
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                rowContainer = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return rowContainer;
        }

        /// <summary>  
        /// 获得指定行的某一列单元格  
        /// </summary>  
        public static DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            // Finds the row's DataGridCellsPresenter in its visual tree and asks it for the
            // column's container; if that is null it scrolls the column into view and retries
            // once. Returns null when the row can't be realized, and the cell itself can still be
            // null.
            DataGridRow rowContainer = GetRow(dataGrid, rowIndex);

            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                if (cell == null)
                {
                    dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[columnIndex]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                }
                return cell;
            }
            return null;
        }
        /// <summary>  
        /// 根据元素的类型和层级获取单个子元素  
        /// </summary>  
        /// <typeparam name="T">元素类型</typeparam>  
        /// <param name="parent">该元素的父元素</param>  
        /// <returns></returns>  
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Depth-first, pre-order search: each child is tested before its own descendants, and
            // the first match ends the loop, so the result is the first T in child order. Returns
            // null when nothing matches; the parent itself is never tested.
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }
        /// <summary>
        /// 自动设置高通
        /// </summary>
        public static void getRMS_Auto()
        {
            // The high-pass frequency is read once on the calling thread, then two queued
            // dispatcher actions update the bass and high limiter times, each only while its auto
            // flag is false. The start time grows as the frequency falls: above 500 gives 1, above
            // 250 gives 2, above 125 gives 4, above 63 gives 8, above 31 gives 16, otherwise 25;
            // 200 gives 4. The end time is set to 16 in every case.
            QuanJu qj = new QuanJu();
            double hz = qj.CH1To2.EQ_HP_Fre;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {


                if (!qj.CH1To2.BassRMS_Auto)
                {
                    if (hz > 500)
                    {
                        qj.CH1To2.BassPowerlimit_StartTime = 1;
                    }
                    else if (hz > 250)
                    {
                        qj.CH1To2.BassPowerlimit_StartTime = 2;
                    }
                    else if (hz > 125)
                    {
                        qj.CH1To2.BassPowerlimit_StartTime = 4;
                    }
                    else if (hz > 63)
                    {
                        qj.CH1To2.BassPowerlimit_StartTime = 8;
                    }
                    else if (hz > 31)
                    {
                        qj.CH1To2.BassPowerlimit_StartTime = 16;
                    }
                    else
                    {
                        qj.CH1To2.BassPowerlimit_StartTime = 25;
                    }
                    qj.CH1To2.BassPowerlimit_endTime = 16;
                }
            }));

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {


                if (!qj.CH1To2.HighRMS_Auto)
                {
                    if (hz > 500)
                    {
                        qj.CH1To2.HighPowerlimit_StartTime = 1;
                    }
                    else if (hz > 250)
                    {
                        qj.CH1To2.HighPowerlimit_StartTime = 2;
                    }
                    else if (hz > 125)
                    {
                        qj.CH1To2.HighPowerlimit_StartTime = 4;
                    }
                    else if (hz > 63)
                    {
                        qj.CH1To2.HighPowerlimit_StartTime = 8;
                    }
                    else if (hz > 31)
                    {
                        qj.CH1To2.HighPowerlimit_StartTime = 16;
                    }
                    else
                    {
                        qj.CH1To2.HighPowerlimit_StartTime = 25;
                    }
                    qj.CH1To2.HighPowerlimit_endTime = 16;
                }
            }));

        }

        public static void getCH_RMS_Auto(int td)
        {
            // Does nothing when getLinkNum returns a nonzero value for the output-RMS link on this
            // channel.
            int num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutRMS, td);
            if (num != 0)
            {
                return;
            }
            // td has to be 0–7: both lookups return null for other values, and the reads that
            // follow would throw.
            Variable.Channels_out ch_out = getCHOutput(td);
            Variable.Channels ch_input = getCHInput(td);
            double hz = ch_input.EQ_HP_Fre;
            // Same frequency steps as getRMS_Auto, taken from the input channel's high-pass
            // frequency and applied to the output channel with the same index. The values are
            // worked out on the calling thread and only the writes are queued, so they land later
            // on the dispatcher thread. A frequency of 40 is above 31 but not 63, giving start 16
            // and end 16.
            if (!ch_out.RMS_Auto)
            {
                double startTime;
                double endTime;
                if (hz > 500)
                {
                    startTime = 1;

                }
                else if (hz > 250)
                {
                    startTime = 2;
                }
                else if (hz > 125)
                {
                    startTime = 4;
                }
                else if (hz > 63)
                {
                    startTime = 8;
                }
                else if (hz > 31)
                {
                    startTime = 16;
                }
                else
                {
                    startTime = 25;
                }
                endTime = 16;
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ch_out.RMS_StartTime = startTime;
                    ch_out.RMS_endTime = endTime;
                }));
            }

        }

        /// <summary>
        /// 获取输入频道参数
        /// </summary>
        /// <param name="td"></param>
        /// <returns></returns>
        public static Variable.Channels getCHInput(int td)
        {
            // Maps a zero-based index 0–7 onto the global input channels CH1–CH8; any other index
            // returns null.
            switch (td)
            {
                case 0: return QuanJu.CH1;
                case 1: return QuanJu.CH2;
                case 2: return QuanJu.CH3;
                case 3: return QuanJu.CH4;
                case 4: return QuanJu.CH5;
                case 5: return QuanJu.CH6;
                case 6: return QuanJu.CH7;
                case 7: return QuanJu.CH8;
                default:
                    break;
            }
            return null;
        }


        /// <summary>
        /// 获取输出频道参数
        /// </summary>
        /// <param name="td"></param>
        /// <returns></returns>
        public static Variable.Channels_out getCHOutput(int td)
        {


            // Same zero-based mapping as getCHInput, onto CH_out1–CH_out8, with null outside 0–7;
            // getCH_RMS_Auto pairs the two by using the same index.
            switch (td)
            {
                case 0: return QuanJu.CH_out1;
                case 1: return QuanJu.CH_out2;
                case 2: return QuanJu.CH_out3;
                case 3: return QuanJu.CH_out4;
                case 4: return QuanJu.CH_out5;
                case 5: return QuanJu.CH_out6;
                case 6: return QuanJu.CH_out7;
                case 7: return QuanJu.CH_out8;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// 获取输入频道页面
        /// </summary>
        /// <param name="td"></param>
        /// <returns></returns>
        public static Page.Page_Input_Tongdao_one getCHOutput_EQ(int td)
        {
            // Returns the input window's channel page for index 0–7 and null otherwise;
            // QuanJu.inputWindow must already be set or reading its fields throws.
            switch (td)
            {
                case 0: return QuanJu.inputWindow.input_tongdao1;
                case 1: return QuanJu.inputWindow.input_tongdao2;
                case 2: return QuanJu.inputWindow.input_tongdao3;
                case 3: return QuanJu.inputWindow.input_tongdao4;
                case 4: return QuanJu.inputWindow.input_tongdao5;
                case 5: return QuanJu.inputWindow.input_tongdao6;
                case 6: return QuanJu.inputWindow.input_tongdao7;
                case 7: return QuanJu.inputWindow.input_tongdao8;
                default:
                    break;
            }
            return null;
        }
        public static void EQinvalidate(Page.Page_Input_Tongdao_one input, int duan)
        {
            // Centres band duan's drag thumb on the band's point: horizontally on EQduan_Hz,
            // vertically on EQduan_Boost shifted down by half the canvas height. Boost -20, thumb
            // height 10 and canvas height 200 give a top of -20 - 5 + 100 = 75. duan must be valid
            // for both EQ_duan_list and thumbs.
            var p = input.eq_math.EQ_duan_list[duan];
            Canvas.SetTop(input.thumbs[duan],  p.EQduan_Boost - input.thumbs[duan].Height / 2 +input.eq_math.canvas_ActualHeight/2);
            Canvas.SetLeft(input.thumbs[duan], p.EQduan_Hz - input.thumbs[duan].Width / 2 );
            // After the thumb moves, the band's own line and then the combined line are redrawn
            // from the same eq_math state.
            input.eq_math.setPloyLine_one(duan);
            input.eq_math.setPloyLine(10);
        }
        /// <summary>
        /// Element-by-element equality; null on either side returns false, even when both are null,
        /// while two empty arrays are equal.
        /// </summary>
        public static bool compare_byteArr(byte[] bs1, byte[] bs2)
        {
            if (bs1 == null || bs2 == null)
            {
                return false;
            }
            if (bs1.Length != bs2.Length)
            {
                return false;
            }
            for (int i = 0, len = bs1.Length; i < len; i++)
            {
                if (bs1[i] != bs2[i])
                {
                    return false;
                }
            }
            return true;
        }

      /// <summary>
      /// 保存文件
      /// </summary>
      /// <param name="bs"></param>
      /// <returns>成功 true 失败false</returns>
        public static bool Savedata_Stream(byte[] bs)
        {
           // Defaults to a .txt extension and filter with no suggested name; all overloads end in
           // the four-argument version.
           return Savedata_Stream(bs, "txt", "(*.txt)|*.txt");
      
        }
        /// <summary>
        /// Adds an empty suggested file name.
        /// </summary>
        public static bool Savedata_Stream(byte[] bs, string defaults, string Filter)
        {
            return Savedata_Stream(bs, defaults, Filter, "");
        }
        /// <summary>
        /// Shows a save dialog and writes bs exactly as given; returns true only after the bytes
        /// are written, and false on cancel or on any error.
        /// </summary>
        public static bool Savedata_Stream(byte[] bs, string defaults, string Filter, string name)
        {
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.Title = "Save File";
            sfd.DefaultExt = defaults;
            sfd.Filter = Filter;
            sfd.FilterIndex = 1;
            sfd.FileName = name;
            sfd.RestoreDirectory = true;
            try
            {
                if (sfd.ShowDialog().Value)
                {
                    using (FileStream fs = new FileStream(sfd.FileName, FileMode.OpenOrCreate))
                    {

                        // OpenOrCreate keeps an existing file's bytes, so truncating first stops a
                        // shorter write from leaving old bytes at the end.
                        fs.SetLength(0);
                        using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                        {

                            // The bytes go through a BinaryWriter on the same underlying stream,
                            // so the StreamWriter's encoding never touches them; closing sw also
                            // closes the file stream.
                            BinaryWriter data = new BinaryWriter(sw.BaseStream);
                            data.Write(bs, 0, bs.Length);

                            sw.Close();
                            return true;
                        }

                    }

                }
            }
            catch
            {
                // Any failure while showing the dialog or writing shows the text stored under
                // File_opened in the first merged resource dictionary, and false is returned.
                ResourceDictionary r = System.Windows.Application.Current.Resources.MergedDictionaries[0];
                MainWindow.TipMessage(1, (string)r["File_opened"]);
            }
            return false;
        }//保存文件
        /// <summary>
        /// 打开文件
        /// /// </summary>
        /// <returns> //成功文件内的数据流 失败null</returns>
        public static byte[] Opendata_Stream()
        {
            // Defaults to a .txt filter.
            return Opendata_Stream("(*.txt)|*.txt");
        }
        /// <summary>
        /// Returns the whole chosen file as raw bytes, or null on cancel or any read error; the
        /// StreamReader only opens the file, and reading goes through a BinaryReader on its base
        /// stream, so no text decoding happens.
        /// </summary>
        public static byte[] Opendata_Stream(string Filter)
        {
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.Filter = Filter;
            if (ofd.ShowDialog() == true)
            {
                try
                {
                    using (StreamReader sr = new StreamReader(ofd.FileName, Encoding.Default))
                    {

                        BinaryReader bs = new BinaryReader(sr.BaseStream);
                        // Reads the full length in one call; the length is cast to int.
                        byte[] bt = bs.ReadBytes((int)sr.BaseStream.Length);
                        bs.Close();
                        sr.Close();
                        return bt;
                    }
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }//打开文件并返回数据
        /// <summary>
        /// 将str强制转成 长度为len的byte集合
        /// </summary>
        /// <param name="str"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] getBytes4Str(string str, int len)
        {
            // Encodes with the default code page, then makes the result exactly len bytes: shorter
            // text is merged with a zero array of len minus its length, longer text is cut to its
            // first len bytes, and an exact fit is returned unchanged. BytestoString strips that
            // zero padding again.
            byte[] bs = Encoding.Default.GetBytes(str);
            if (bs.Length < len)
            {
                bs = UDP_tool.byteMerger(bs, new byte[len - bs.Length]);
            }
            else if (bs.Length > len)
            {
                bs = UDP_tool.byteCut(bs, 0, len);
            }
            return bs;
        }
        /// <summary>
        /// 删除文件夹和文件
        /// </summary>
        /// <param name="path">路径 </param>
        /// <returns></returns>
        public static bool DeleteFile(string path)
        {
            // Accepts a file or a directory, and directories are removed with everything inside;
            // returns true only if the path existed and the delete did not throw, so a missing
            // path or any exception gives false.
            try
            {
                if (File.Exists(path) || Directory.Exists(path))
                {
                    FileAttributes attr = File.GetAttributes(path);
                    if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        Directory.Delete(path, true);
                    }
                    else
                    {
                        File.Delete(path);
                    }
                    return true;
                }
            }
            catch { }
            return false;
        }//删除文件或文件夹


        /// <summary>
        /// 序列化 Object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte[] ObjectToBytes(object obj)
        {
            // Serializes with BinaryFormatter into a memory stream and returns the stream's
            // buffer; errors from Serialize are not caught. WriteData_DefaultPath uses it for
            // anything that is not already a byte array.
            using (MemoryStream ms = new MemoryStream())
            {
               
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
             
                return ms.GetBuffer();
            }
        }//序列化 Object
        /// <summary>
        /// 序列化对象为二进制数据
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte[] SerializeToBinary(object obj)
        {
            // Same BinaryFormatter output as ObjectToBytes, copied out with ToArray;
            // DeserializeWithByte reads it back.
            MemoryStream memoryStream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(memoryStream, obj);
            byte[] data = memoryStream.ToArray();
            memoryStream.Close();
            return data;
        }

        /// <summary>
        /// 序列化对象为Xml数据
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte[] SerializeToXml(object obj)
        {
            // The XmlSerializer is built for obj's runtime type, so obj must not be null and the
            // reader must pass that same type to DeserializeWithXml.
            MemoryStream memoryStream = new MemoryStream();
            System.Xml.Serialization.XmlSerializer formatter = new System.Xml.Serialization.XmlSerializer(obj.GetType());
            formatter.Serialize(memoryStream, obj);
            byte[] data = memoryStream.ToArray();
            memoryStream.Close();
            return data;
        }

        /// <summary>
        /// 反序列化二进制数据到对象
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static object DeserializeWithByte(byte[] data)
        {
            // Copies data into a fresh stream and rewinds it so Deserialize starts at the first
            // byte; any failure, including null data, returns null instead of throwing.
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                memoryStream.Write(data, 0, data.Length);
                memoryStream.Position = 0;
                BinaryFormatter formatter = new BinaryFormatter();
                object obj = formatter.Deserialize(memoryStream);
                memoryStream.Close();
                return obj;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 反序列化二进制数据到对象
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static T DeserializeWithByte<T>(byte[] data)
        {
            // Casts the untyped result: null stays null for reference types, and an object of
            // another type throws InvalidCastException.
            return (T)DeserializeWithByte(data);
        }

        /// <summary>
        /// 反序列化Xml数据到对象
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static T DeserializeWithXml<T>(byte[] data)
        {
            // Counterpart of SerializeToXml: the serializer is built for T, which must match the
            // type that was written. Unlike the binary version, errors are not caught and reach
            // the caller.
            MemoryStream memoryStream = new MemoryStream();
            memoryStream.Write(data, 0, data.Length);
            memoryStream.Position = 0;
            System.Xml.Serialization.XmlSerializer formatter = new System.Xml.Serialization.XmlSerializer(typeof(T));
            object obj = formatter.Deserialize(memoryStream);
            memoryStream.Close();
            return (T)obj;

        }
        /// <summary>
        /// Wraps the string in an XmlReader and loads it through loadSaveData; any parse or type
        /// error returns null.
        /// </summary>
        public static object getObject_XmlString(String Xmlvalue)
        {
            try
            {
                XmlReader xml = XmlReader.Create(new StringReader(Xmlvalue));
                object grid = loadSaveData(xml);
                return grid;
            }
            catch (Exception) { return null; }
        }
        /// <summary>
        /// 读取 XamlServices.Save 保存的组、设备数据：只创建这些数据里的类型
        /// </summary>
        public static object loadSaveData(XmlReader xml)
        {
            // Streams the XAML through SaveDataSchemaContext into an object writer, so objects are
            // built only from types the context resolves; Result is the root object.
            SaveDataSchemaContext context = new SaveDataSchemaContext();
            System.Xaml.XamlObjectWriter writer = new System.Xaml.XamlObjectWriter(context);
            System.Xaml.XamlServices.Transform(new System.Xaml.XamlXmlReader(xml, context), writer);
            return writer.Result;
        }
        /// <summary>
        /// Schema context that filters type resolution: any XAML type whose underlying type is not
        /// in the list resolves to null, so markup naming another type can't be turned into an
        /// object.
        /// </summary>
        class SaveDataSchemaContext : System.Xaml.XamlSchemaContext
        {
            /// <summary>
            /// Generic entries are open definitions; GetXamlType compares a closed type's generic
            /// definition against them, so List and Dictionary pass this check whatever their type
            /// arguments.
            /// </summary>
            static readonly Type[] types = { typeof(List<>), typeof(Dictionary<,>), typeof(Guid), typeof(int), typeof(string), typeof(NullExtension),
                typeof(SaveGroup_Table), typeof(SaveGroup_Info), typeof(XamlData.Xaml_EQInfo), typeof(XamlData.Xaml_EQDot), typeof(XamlData.Xaml_VolInfo) };

            /// <summary>
            /// The base lookup runs first; a null base result or a type outside the list both give
            /// null. A List&lt;SaveGroup_Info&gt; has definition List&lt;&gt;, which is listed, so
            /// it passes.
            /// </summary>
            protected override System.Xaml.XamlType GetXamlType(string xamlNamespace, string name, params System.Xaml.XamlType[] typeArguments)
            {
                System.Xaml.XamlType type = base.GetXamlType(xamlNamespace, name, typeArguments);
                Type t = type == null ? null : type.UnderlyingType;
                if (t != null && t.IsGenericType) t = t.GetGenericTypeDefinition();
                return Array.IndexOf(types, t) >= 0 ? type : null;
            }
        }
        /// <summary>  
        /// 获得任务栏区域  
        /// </summary>  
        /// <returns></returns>  
        public static Thickness getTaskbarThickness()
        {
            // Each side is the gap between the primary screen's edge and the work area. A
            // 1920×1080 screen with a work area from (0,0) to (1920,1040) gives (0, 0, 0, 40).
            System.Windows.Rect rect = System.Windows.SystemParameters.WorkArea;
            double height = System.Windows.SystemParameters.PrimaryScreenHeight;
            double width = System.Windows.SystemParameters.PrimaryScreenWidth;
            //模仿Windows自动隐藏的任务栏大小  
            Thickness thickness = new Thickness(rect.Left, rect.Top, width - rect.Right, height - rect.Bottom);
            return thickness;
        }

        /// <summary>
        /// 写入本地文件夹中的数据  文件读取只能在桌面程序中用
        /// </summary>
        /// <param name="FileName"></param>
        public static void WriteData_DefaultPath(string FileName, object obj)
        {
            // The path is relative to the process's current working directory. Byte arrays are
            // written unchanged and anything else is serialized through ObjectToBytes; the file is
            // created or truncated first, and errors are not caught.
            string AppData = System.Environment.CurrentDirectory + "/"
                + FileName;
            using (FileStream fs = new FileStream(AppData, FileMode.OpenOrCreate))
            {

                fs.SetLength(0);
                using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                {
                    byte[] bs = null;
                    if (obj is byte[])
                    {
                        bs = obj as byte[];
                    }
                    else
                    {
                        bs = ObjectToBytes(obj);
                    }
                    BinaryWriter data = new BinaryWriter(sw.BaseStream);
                    if (bs != null)
                    {
                        data.Write(bs, 0, bs.Length);
                    }
                    sw.Close();
                }

            }
        }

        /// <summary>
        /// 自定义获取本地文件夹中的数据  文件读取只能在桌面程序中用 字节流
        /// </summary>
        /// <param name="FileName"></param>
        public static byte[] ReadData_DefaultPath(string FileName)
        {
            // Reads the file from the working directory as raw bytes; an empty file returns null.
            // If opening or reading throws, for example because the file is missing, an empty file
            // is created there and null is returned, so the next call finds an empty file and also
            // returns null.
            string AppData = System.Environment.CurrentDirectory + "/"
               + FileName;

            try
            {
                using (StreamReader sr = new StreamReader(AppData, Encoding.Default))
                {
                    BinaryReader bs = new BinaryReader(sr.BaseStream);

                    byte[] data = bs.ReadBytes((int)sr.BaseStream.Length);
                    bs.Close();
                    sr.Close();
                    if (data.Length != 0)
                        return data;
                }
            }
            catch (Exception)
            {
                FileStream fs = new FileStream(AppData, FileMode.OpenOrCreate);//如果不存在则创建
                fs.Close();
            }
            return null;
        }
        /// <summary>
        /// Looks up a non-public instance method by name on caller's runtime type and invokes it
        /// with parameters; if none exists, GetMethod returns null and the Invoke call throws.
        /// </summary>
        public static void InvokeInternal(object caller, string mothod, object[] parameters)
        {
            MethodInfo method = caller.GetType().GetMethod(mothod, BindingFlags.NonPublic | BindingFlags.Instance);
            method.Invoke(caller, parameters);
        }
        /// <summary>
        /// Calls InvalidateSubProperty on obj for dp through InvokeInternal, which searches only
        /// non-public instance methods.
        /// </summary>
        public static void refrashDependencyProperty(DependencyObject obj, DependencyProperty dp)
        {
            InvokeInternal(obj, "InvalidateSubProperty", new Object[] { dp });
        }
    }//全局辅助类
    /// <summary>
    /// Reads and writes appSettings entries of the shared CFU configuration; instances hold no
    /// state of their own, so creating one per call is fine.
    /// </summary>
    class Configs
    {
        /// <summary>
        /// Assigned in Clipboard.ReadConfig; every Configs method and Clipboard.WriteConfig read
        /// it.
        /// </summary>
        public static System.Configuration.Configuration CFU;//加载配置文件

        /// <summary>
        /// 更新指定key 值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="NewValue"></param>
        public void UpdateConfig(string key, string NewValue)
        {
            // A missing key makes the indexer return null, so reading Key throws; the catch treats
            // that as absent and adds the key instead. Either way the file is saved straight away.
            try
            {
                //设置根据键值读取
                if (CFU.AppSettings.Settings[key].Key != null)
                {
                    CFU.AppSettings.Settings[key].Value = NewValue;
                    CFU.Save();
                }
            }
            catch
            {
                CFU.AppSettings.Settings.Add(key, NewValue);
                CFU.Save();
            }
        }
        /// <summary>
        /// 添加指定key  value
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void AddConfig(string key, string value)
        {
            // Removes any existing entry first so the add does not duplicate the key; the
            // exception raised for a missing key is ignored. Saves on every call.
            try
            {
                if (CFU.AppSettings.Settings[key].Key != null)
                {
                    CFU.AppSettings.Settings.Remove(key);
                }
            }
            catch { }
            CFU.AppSettings.Settings.Add(key, value);

            CFU.Save();


        }
        /// <summary>
        /// Returns the value for key, or null when the key is missing (the null indexer result
        /// throws and is caught) or when CFU has not been loaded yet.
        /// </summary>
        public string GetConfig(string key)
        {
            try
            {
                if (CFU.AppSettings.Settings[key].Key != null)
                {
                    return CFU.AppSettings.Settings[key].Value;
                }
            }
            catch { return null; }
            return null;
        }








    }//读写配置文件

    /// <summary>
    /// config自定义的节点类型
    /// </summary>
    public class ConfingItems : ConfigurationSection
    {
        /// <summary>
        /// Exposes the required confingItems_EC child as the collection of device entries;
        /// ReadConfig and WriteConfig reach this section through GetSection("CItems").
        /// </summary>
        [ConfigurationProperty("confingItems_EC", IsRequired = true)]
        public ConfingItems_EC ConfingItems_EC1
        {
            get { return (ConfingItems_EC)base["confingItems_EC"]; }
        }
    }//自定义的节点类型
    /// <summary>
    /// 自定义的元素集合类
    /// </summary>
    public class ConfingItems_EC : ConfigurationElementCollection
    {
        /// <summary>
        /// Elements created while the collection is loaded from the file are ConfingItems_E.
        /// </summary>
        protected override ConfigurationElement CreateNewElement()
        {
            return new ConfingItems_E();
        }

        /// <summary>
        /// Entries are keyed by C_mac, which is the key Remove(string) uses.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ConfingItems_E)element).C_mac;
        }

        /// <summary>
        /// Each entry appears as a CItem element inside the collection.
        /// </summary>
        protected override string ElementName
        {
            get { return "CItem"; }
        }

        /// <summary>
        /// The setter replaces by position: any element already at index is removed and the new one
        /// is inserted at the same index.
        /// </summary>
        public ConfingItems_E this[int index]
        {
            get
            {
                return (ConfingItems_E)BaseGet(index);
            }
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }
        public void Add(ConfingItems_E setting)
        {

            BaseAdd(setting);
        }
        public void Clear()
        {
            BaseClear();
        }
        /// <summary>
        /// 指定Key 移除
        /// </summary>
        /// <param name="name"></param>
        public void Remove(string name)
        {
            // Removes by key, which is the MAC text, not by position.
            BaseRemove(name);
        }
    }//自定义的元素集合类
    /// <summary>
    /// 元素集合的元素子类
    /// </summary>
    public class ConfingItems_E : ConfigurationElement
    {
        /// <summary>
        /// Each property maps to one attribute of a CItem element; C_mac is the key, and the
        /// getters cast the stored value directly to string, DateTime or int.
        /// </summary>
        [ConfigurationProperty("c_mac", IsRequired = true, IsKey = true)]
        public string C_mac
        {
            get { return (string)this["c_mac"]; }
            set { this["c_mac"] = value; }
        }
        [ConfigurationProperty("c_name", IsRequired = true)]
        public string C_name
        {
            get { return (string)this["c_name"]; }
            set { this["c_name"] = value; }
        }
        [ConfigurationProperty("c_mode", IsRequired = true)]
        public string C_mode
        {
            get { return (string)this["c_mode"]; }
            set { this["c_mode"] = value; }
        }
        [ConfigurationProperty("c_chNum", IsRequired = true)]
        public string C_chNum
        {
            get { return (string)this["c_chNum"]; }
            set { this["c_chNum"] = value; }
        }
        [ConfigurationProperty("c_IP", IsRequired = true)]
        public string C_IP
        {
            get { return (string)this["c_IP"]; }
            set { this["c_IP"] = value; }
        }
        [ConfigurationProperty("c_V", IsRequired = true)]
        public string C_V
        {
            get { return (string)this["c_V"]; }
            set { this["c_V"] = value; }
        }
        [ConfigurationProperty("c_Time", IsRequired = true)]
        public DateTime C_Time
        {
            get { return (DateTime)this["c_Time"]; }
            set { this["c_Time"] = value; }
        }
        [ConfigurationProperty("c_Input", IsRequired = true)]
        public int C_Input
        {
            get { return (int)this["c_Input"]; }
            set { this["c_Input"] = value; }
        }
         [ConfigurationProperty("c_Output", IsRequired = true)]
        public int C_Output
        {
            get { return (int)this["c_Output"]; }
            set { this["c_Output"] = value; }
        }
         [ConfigurationProperty("c_V_Tag", IsRequired = true)]
        public int C_V_Tag
        {
            get { return (int)this["c_V_Tag"]; }
            set { this["c_V_Tag"] = value; }
        }
        [ConfigurationProperty("c_V_num", IsRequired = true)]
        public int C_V_num
        {
            get { return (int)this["c_V_num"]; }
            set { this["c_V_num"] = value; }
        }
         [ConfigurationProperty("c_Maxgain", IsRequired = true)]
        public int C_Maxgain
        {
            get { return (int)this["c_Maxgain"]; }
            set { this["c_Maxgain"] = value; }
        }
         [ConfigurationProperty("c_flowNum", IsRequired = true)]
         public string C_flowNum
         {
             get { return (string)this["c_flowNum"]; }
             set { this["c_flowNum"] = value; }
         }
         [ConfigurationProperty("c_linemode", IsRequired = true)]
         public int C_Linemode
         {
             get { return (int)this["c_linemode"]; }
             set { this["c_linemode"] = value; }
         }

    }//元素子类//自定义的节点类型
    /// <summary>
    /// ms转换器
    /// </summary>
    public class Remove_ms : IValueConverter
    {
        /// <summary>
        /// Drops the last two characters (the "ms" suffix) and parses the rest as an int: "120ms"
        /// gives 120, while null or text that does not parse gives 0.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }
            String v = value.ToString();
            v = v.Remove(v.Length - 2);

            int re;
            if (int.TryParse(v, out re))
            {
                return re;
            }
            return 0;
        }


        /// <summary>
        /// Appends "ms" to the value's text, so 120 becomes "120ms", the form Convert reads back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            string v = value.ToString() + "ms";
            return v;
        }
    }

}//辅助类
