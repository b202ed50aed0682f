/*
 * Shows, imports, exports and removes the FIR coefficient set of each output channel, talking to
 * the device over UDP or to demo data in test mode. setTitle makes one FIRInfo per output channel.
 * The Loaded thread then fetches the channel in TD and checks its radio button, and RBCH_Checked
 * binds ch_in and firInfo and redraws through setCHData. Import and delete push data to the device
 * and then update the cached FIRInfo. A later channel switch reads from the device only when that
 * channel holds no data yet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using Microsoft.Win32;
using System.Management;
using System.Windows.Media.Animation;
using WinForms = System.Windows.Forms;

using 上位机控制程序1.Variable;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;
namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    ///Window_FIR.xaml 的交互逻辑
    /// </summary>
    public partial class Window_FIR : Window
    {
        #region 变量定义区

        /// <summary>
        /// Index of the selected output channel, 0 to 3. It is used both as the FIRInfos index and
        /// as the channel byte in every UDP request; it starts on the third channel.
        /// </summary>
        public int TD = 2;

        /// <summary>
        /// First merged resource dictionary, used to look up the localized tip texts.
        /// </summary>
        ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];
        /// <summary>
        /// Input settings object for channel TD, taken from Clipboard.getCHInput; the bypass check
        /// box reads and writes it.
        /// </summary>
        private Variable.Channels ch_in;
        /// <summary>
        /// Filled by ReadFIR_file as a second result; it stays null when the file was cancelled or
        /// rejected.
        /// </summary>
        private float[] new_fir;

        /// <summary>
        /// Unit suffix appended to the order shown in device_order.
        /// </summary>
        private string danwei = "taps";

        /// <summary>
        /// One entry per output channel, indexed by TD, filled in setTitle.
        /// </summary>
        private List<FIRInfo> FIRInfos = new List<FIRInfo>();
        /// <summary>
        /// Always FIRInfos[TD] once a radio button has been checked; setCHData and the buttons need
        /// it set.
        /// </summary>
        private FIRInfo firInfo;

        /// <summary>
        /// Stays false until the Loaded thread finishes, so the first radio check does not fetch
        /// the data a second time.
        /// </summary>
        private bool isload = false;



        #endregion


        #region 窗口初始化
        /// <summary>
        /// 初始化窗口
        /// </summary>
        public Window_FIR()
        {
            InitializeComponent();

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Mouse拖拉
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // A dynamic resource reference is used, so Tag follows later changes to the "Disable"
            // resource.
            CheckBox cb = sender as CheckBox; cb.SetResourceReference(FrameworkElement.TagProperty, "Disable");

        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox; cb.SetResourceReference(FrameworkElement.TagProperty, "Enable");
        }

        /// <summary>
        /// 窗口加载时读取参数
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The export button is hidden and the delete button revealed according to the two
            // software checks below.
            if (SoftwareTool.IsBanExportFIR())
            {
                this.bt_export.Visibility = Visibility.Collapsed;
            }
            if (Uesr.IsFentetro_Software())
            {
                this.bt_delete.Visibility = Visibility.Visible;
            }
            setTitle();

            // The work is marshalled straight back onto the UI thread, so the fetch, the radio
            // check and isload all run there in this order.
            new Thread(delegate ()
            {
                this.Dispatcher.Invoke(new Action(delegate ()
                {
                    Thread.Sleep(20);

                    getDeviceData();
                    // Checking the button fires RBCH_Checked, which binds firInfo and redraws.
                    // isload is still false here, so no second fetch happens.
                    switch (TD)
                    {
                        case 0:
                            rb1.IsChecked = true;
                            break;
                        case 1:
                            rb2.IsChecked = true;
                            break;
                        case 2:
                            rb3.IsChecked = true;
                            break;
                        case 3:
                            rb4.IsChecked = true;
                            break;
                    }
                    // From here on, a switch to a channel with no data fetches it from the device.
                    isload = true;
                }));
            }).Start();
        }
        /// <summary>
        /// 设置一些标题信息
        /// </summary>
        private void setTitle()
        {
            int num = QuanJu.Basic1.OutTDNum;

            // OutTDNum entries are created, so valid TD values are 0 to OutTDNum - 1.
            for (int id = 0; id < num; id++)
            {
                FIRInfos.Add(new FIRInfo(id));
            }

            // With 3 channels only rb4 is hidden; with a single channel the whole selector panel
            // is hidden.
            if (num < 4)
            {
                this.rb4.Visibility = Visibility.Collapsed;
            }
            if (num < 3)
            {
                this.rb3.Visibility = Visibility.Collapsed;
            }
            if (num < 2)
            {
                this.SP_CH.Visibility = Visibility.Collapsed;
            }

            if (Uesr.IsYW2to3())
            {
                rb1.SetResourceReference(ContentControl.ContentProperty, "HF");
                rb2.SetResourceReference(ContentControl.ContentProperty, "MF");
                rb3.SetResourceReference(ContentControl.ContentProperty, "SUB");
            }
            else if (Uesr.IsFlow("b"))
            {
                rb1.SetResourceReference(ContentControl.ContentProperty, "HF");
                // In this flow a two-channel device labels its second channel SUB instead of MF.
                if (num == 2)
                {
                    rb2.SetResourceReference(ContentControl.ContentProperty, "SUB");
                }
                else
                {
                    rb2.SetResourceReference(ContentControl.ContentProperty, "MF");
                }
                rb3.SetResourceReference(ContentControl.ContentProperty, "SUB");
            }
            else if (Uesr.ISVN(117))
            {
                rb1.Content = "A";
                rb2.Content = "B";
                rb3.Content = "C";
                rb4.Content = "D";
            }
        }
        /// <summary>
        /// 更新页面数据
        /// </summary>
        public void setCHData()
        {
            // The name row is shown only for channels whose device data carries a 32-byte name.
            if (firInfo.isHasName)
            {
                this.SP_FName.Visibility = Visibility.Visible;
            }
            else
            {
                this.SP_FName.Visibility = Visibility.Collapsed;
            }
            this.Ck_bypass.IsChecked = ch_in.fir_Bypass;

            this.device_order.Content = firInfo.Order + danwei;
            this.device_name.Text = firInfo.Name;

            // Import and export stay disabled while the channel has no coefficients
            // (firInfo.isEnable false).
            bt_import.IsEnabled = firInfo.isEnable;
            bt_export.IsEnabled = firInfo.isEnable;
        }
        /// <summary>
        /// 从device获取数据
        /// </summary>
        private void getDeviceData()
        {
            // The window is disabled for the whole blocking exchange and re-enabled at the end.
            this.IsEnabled = false;
            if (QuanJu.TestFalge)
            {
                // Test mode reads the demo coefficients and name and marks the channel as named.
                string name = Clipboard.BytestoString(DemoData.getDemo_FIRName(TD));
                FIRInfos[TD].setFIRData(DemoData.getDemo_FIR(TD), name, true);
            }
            else
            {
                // isRefresh is cleared for the exchange and restored once it ends.
                UDP.isRefresh = false;

                MainWindow.Sleep(20);
                UDP.SendStruct(Struct_test.Gongneng.FIR读写, Struct_test.Responsed.请求, (byte)TD, Struct_test.in_out_flag.写, 0, null);

                int i = 0;
                // The reply handler is expected to fill Copy_FIR, so it is reset to detect the new
                // answer.
                QuanJu.Copy_FIR = null;
                QuanJu.Copy_FIRName = "";
                // Polls every 20 ms: 200 tries (about 4 s) normally, 400 (about 8 s) over RS485.
                // It stops as soon as Copy_FIR is set.
                int num_delay = 200;
                if (UDP.Rs485.isUse) num_delay = 400;
                do
                {
                    MainWindow.Sleep(20);
                    i++;
                } while (QuanJu.Copy_FIR == null && i < num_delay);
                if (TD < FIRInfos.Count && TD >= 0)
                {
                    bool hasname = false;
                    if (QuanJu.Copy_FIR_bs != null)
                    {
                        // A named reply is exactly 2080 bytes: a 32-byte name plus 512 four-byte
                        // floats. If the wait timed out, Copy_FIR is null and setFIRData marks the
                        // channel empty.
                        hasname = QuanJu.Copy_FIR_bs.Length == 32 + 512 * 4;
                    }
                    FIRInfos[TD].setFIRData(QuanJu.Copy_FIR, QuanJu.Copy_FIRName, hasname);
                }

                UDP.isRefresh = true;

            }

            this.IsEnabled = true;

        }
        /// <summary>
        /// 点击导入按钮功能
        /// </summary> 
        private void bt_import_Click(object sender, RoutedEventArgs e)
        {
            // Cleared first, because ReadFIR_file reports success only by setting new_fir.
            new_fir = null;
            string filename = ReadFIR_file();
            if (new_fir == null) return;

            // The extension is stripped, so "sub.txt" becomes "sub" as the FIR name.
            filename = filename.Remove(filename.LastIndexOf("."));

            if (QuanJu.TestFalge)
            {
                DemoData.setDemo_FIR(TD, new_fir, filename);
                MainWindow.TipMessage(2, (string)dic["successfully"]);
                firInfo.setFIRData(new_fir, filename);
                setCHData();
            }
            else
            {
                this.IsEnabled = false;
                UDP.isRefresh = false;
                MainWindow.Sleep(20);
                // The device frame always holds 512 coefficients. Files give 128 to 512 values and
                // the rest stay zero, so 200 values are sent as 200 followed by 312 zeros.
                float[] data = new float[512];


                for (int i = 0; i < new_fir.Length; i++)
                {
                    data[i] = new_fir[i];
                }
                // Cleared before sending, so only an acknowledgement of this send can set it.
                UDP.isSendSuccess = false;
                var fname = sendFIRdata(data, filename);

                UDP_tool.waitSendSuccess(4);
                if (UDP.isSendSuccess)
                {
                    MainWindow.TipMessage(2, (string)dic["successfully"]);
                    // The unpadded coefficients are cached, together with the name as actually
                    // sent (shortened, or "" for unnamed channels).
                    firInfo.setFIRData(new_fir, fname);
                    setCHData();
                }
                else
                {
                    MainWindow.TipMessage(1, (string)dic["failure"]);
                }
                this.IsEnabled = true;
                UDP.isRefresh = true;
            }
        }
        /// <summary>
        /// 打开文件getFIR
        /// </summary>
        public string ReadFIR_file()
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            // Any selected file is read as lines of text.
            openFileDialog1.Filter = "(*.xls,*.text,*.csv)|*.xls;*.txt;*.csv";
            if (openFileDialog1.ShowDialog() == true)
            {
                try
                {
                    using (StreamReader sr = new StreamReader(openFileDialog1.FileName, System.Text.Encoding.Default))
                    {
                        string filename = openFileDialog1.SafeFileName;


                        string vis = "";
                        List<float> listf = new List<float>();
                        float value = 2;
                        int index = 0;
                        // For each line the text after the last space is kept, or else the text
                        // after the first comma. So "3 0.125" and "3,0.125" both give "0.125".
                        // Lines that do not parse as a float, such as headers, are skipped.
                        while ((vis = sr.ReadLine()) != null)
                        {
                            if (vis.LastIndexOf(" ") > -1)
                                vis = vis.Substring(vis.LastIndexOf(" ") + 1, vis.Length - vis.LastIndexOf(" ") - 1);
                            else if (vis.IndexOf(",") > -1)
                                vis = vis.Substring(vis.IndexOf(",") + 1, vis.Length - vis.IndexOf(",") - 1);
                            if (float.TryParse(vis, out value))
                            {
                                index++;
                                listf.Add(value);
                            }
                        }
                        // Only 128 to 512 parsed values are accepted; any other count shows
                        // Read_failure and new_fir stays null.
                        if (index <= 512 && index >= 128)
                        {
                            new_fir = listf.ToArray();
                            return filename;
                        }
                        ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];
                        MainWindow.TipMessage(1, (string)dic["Read_failure"]);
                    }
                }
                catch (Exception ex)
                {
                    ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];
                    // Read or parse exceptions are shown to the user with their message; new_fir
                    // stays null.
                    MainWindow.TipMessage(1, ex.Message);
                }
            }
            // "Null" is returned on cancel, a rejected count or an exception. Callers must check
            // new_fir, not this value.
            return "Null";
        }
        /// <summary>
        /// 发送fir数据
        /// </summary>
        private string sendFIRdata(float[] fir, string name)
        {
            // Value from LinkFunction for this channel's FIR link, passed on to SendStruct.
            int num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_FIR, TD);
            if (firInfo.isHasName)
            {
                byte[] fnamebs = System.Text.Encoding.Default.GetBytes(name);
                // Characters are dropped from the end until the Encoding.Default bytes fit in 32.
                // A 40-byte name loses characters until it reaches 32 bytes or fewer.
                while (fnamebs.Length > 32)
                {
                    name = name.Remove(name.Length - 1);
                    fnamebs = System.Text.Encoding.Default.GetBytes(name);
                }
                // Short names are zero-padded to exactly 32 bytes, so a 20-byte name gets 12 zero
                // bytes.
                if (fnamebs.Length < 32)
                {
                    fnamebs = UDP_tool.byteMerger(fnamebs, new byte[32 - fnamebs.Length]);
                }
                FIR_DATA sram_da = new FIR_DATA();
                sram_da.fir_data = fir;
                sram_da.fir_name = fnamebs;
                UDP.SendStruct(Struct_test.Gongneng.FIR读写, (byte)TD, Struct_test.in_out_flag.写, num, sram_da);
                // The possibly shortened name is returned, so the cache matches what the device
                // stores.
                return name;
            }
            else
            {
                Struct_test.FIR_DATA512 sram_da = new Struct_test.FIR_DATA512();
                sram_da.fir_data = fir;
                UDP.SendStruct(Struct_test.Gongneng.FIR读写, (byte)TD, Struct_test.in_out_flag.写, num, sram_da);
            }
            return "";
        }

        /// <summary>
        /// 点击导出按钮功能
        /// </summary>
        private void bt_export_Click(object sender, RoutedEventArgs e)
        {
            if (firInfo.isEnable)
                ExportFIR_file();
        }
        /// <summary>
        /// 保存文件setFIR
        /// </summary>
        public void ExportFIR_file()
        {
            SaveFileDialog savef = new SaveFileDialog();

            savef.Title = "Save FIR Files";
            savef.DefaultExt = "txt";
            savef.Filter = "(*.txt)|*.txt";
            savef.FilterIndex = 1;//使用筛选的下拉列表中指定的初始项...
            if (firInfo.isHasName)
                savef.FileName = firInfo.Name;
            //保存对话框是否记忆上次打开的目录
            savef.RestoreDirectory = true;
            // Exports whatever is cached, which after a device read may include trailing zero
            // padding up to 512 values.
            float[] fir = firInfo.Data;
            try
            {

                //点了保存按钮进入
                if (savef.ShowDialog().Value)
                {
                    using (FileStream fs = new FileStream(savef.FileName, FileMode.Create))//输出文件
                    using (StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default))
                    {
                        // One value per line, which ReadFIR_file parses back directly.
                        foreach (float item in fir)
                        {
                            float s = (float)item;
                            sw.WriteLine(s);
                        }
                        sw.Close();

                        UDP_tool.showTip(3, true);
                    }

                }
            }
            catch
            {
                // Any failure, such as a file held by another program, shows the File_opened tip.
                MainWindow.TipMessage(1, (string)dic["File_opened"]);
            }
        }

        /// <summary>
        /// Bypass
        /// </summary>
        private void Ck_bypass_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // Changes the object returned by Clipboard.getCHInput for this channel directly;
            // nothing is sent from here.
            ch_in.fir_Bypass = (bool)cb.IsChecked;
        }


        /// <summary>
        /// 切换器件
        /// </summary>
        private void RBCH_Checked(object sender, RoutedEventArgs e)
        {


            RadioButton rb = sender as RadioButton;
            // Maps the button name to the channel index: rb1 to 0 through rb4 to 3.
            switch (rb.Name)
            {
                case "rb1":
                    TD = 0;
                    break;
                case "rb2":
                    TD = 1;
                    break;
                case "rb3":
                    TD = 2;
                    break;
                case "rb4":
                    TD = 3;
                    break;
            }
            ch_in = null;
            firInfo = null;
            ch_in = Clipboard.getCHInput(this.TD);
            firInfo = FIRInfos[TD];
            if (isload)
            {
                // Channels already read are served from the cache; a device read happens only when
                // the channel has no data or the last read failed.
                if (!firInfo.isEnable)
                {
                    getDeviceData();
                }
            }
            setCHData();



        }
        /// <summary>
        /// 移除FIR
        /// </summary>
        private void bt_delete_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing unless the user confirms.
            if (!MainWindow.Show_isokWindow(FindResource("tip_to_remove") as string)) return;
            UDP.SendStruct(Struct_test.Gongneng.FIR读写, Struct_test.Responsed.Remove, (byte)TD, Struct_test.in_out_flag.写, 0, null);

            MainWindow.Sleep(200);

            // The cache is reset locally to a unit impulse: 1 followed by 511 zeros, giving Order
            // 1. The name "" is shown as "---". A fixed 200 ms pause follows the request, with no
            // check of the reply.
            var fir = new float[512];
            fir[0] = 1;
            firInfo.setFIRData(fir, "", true);
            setCHData();
        }
        #endregion
    }

    /// <summary>
    /// Cached FIR state of one output channel: the coefficients, the effective order, the name and
    /// whether data and a name are present.
    /// </summary>
    class FIRInfo
    {
        public int Order = 0;
        public string Name = "";
        public int TD;
        public float[] Data;
        public bool isEnable = false;
        public bool isHasName = false;

        public FIRInfo(int td)
        {
            this.TD = td;
        }
        /// <summary>
        /// Sets isHasName even when data is null. A named channel with name "" shows "---".
        /// </summary>
        public void setFIRData(float[] data, string name, bool hasName)
        {
            setFIRData(data, name);
            this.isHasName = hasName;
            if (isHasName)
            {
                if (name == "")
                {
                    Name = "---";
                }
            }

        }
        /// <summary>
        /// The name is replaced only when data is present; isHasName is kept as it was.
        /// </summary>
        public void setFIRData(float[] data, string name)
        {
            setFIRData(data);
            if (isEnable)
                Name = name;
        }
        /// <summary>
        /// Null data marks the channel empty but keeps the previous Order, Data and Name.
        /// </summary>
        public void setFIRData(float[] data)
        {
            this.isEnable = data != null;
            if (!isEnable) return;
            this.Order = data.Length;

            // Trailing zeros are trimmed from the order. {0.5, 0.25, 0, 0} gives Order 2, and an
            // all-zero array gives 0.
            for (int i = Order - 1; i >= 0; i--)
            {
                if (data[i] != 0)
                {
                    break;
                }
                Order--;
            }
            this.Data = data;
        }


    }
}
