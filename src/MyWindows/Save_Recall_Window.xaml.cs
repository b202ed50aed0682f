/*
 * Runs a window of numbered memory slots where the user can recall a slot, save over it under a
 * name, or send other save/recall requests to the device over UDP. Each action builds a
 * Save_Recall_data whose mode field selects the request: 0 on load, 1 from the replace handler, 2
 * from the use handler and 3 from Button_Click. Each is sent with Gongneng.save_recall. A slot
 * button's Tag carries its 1-based slot number, which is sent as a 0-based ch_x. Slot names are
 * kept in quan.saveNames, and quan is also the window's binding source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static 上位机控制程序1.Struct_test;
using System.Text;
using 上位机控制程序1.Udp;
using 上位机控制程序1.MyControls;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Save_Recall_Window.xaml 的交互逻辑
    /// </summary>
    public partial class Save_Recall_Window : Window
    {
        QuanJu quan = new QuanJu();
        /// <summary>
        /// Localized strings such as tips and success messages are looked up by key in the
        /// application's first merged resource dictionary.
        /// </summary>
        ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];                                                            //语言字典
        public Save_Recall_Window()
        {
            InitializeComponent();
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            this.DataContext = quan;
        }

        /// <summary>
        /// 调用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_use_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // The Tag holds the 1-based slot number; for example, Tag "3" gives num 3 and ch_x 2.
            int num = int.Parse(button.Tag.ToString());

            Save_Recall_data data = new Save_Recall_data();
            data.mode = 2;
            data.ch_x = (byte)(num - 1);

            LinkFunction.Clear_Link();
            UDP.SendStruct(Gongneng.save_recall, 0, data);
            MainWindow.TipMessage(2, dic["successfully"] as string);

            // After sending, the scenario name in Basic is set to the recalled slot's stored name
            // without waiting for any reply from the device.
            quan.Basic.ScenarioModeName = quan.saveNames.getSaveName(num);
        }

        /// <summary>
        /// 替换保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_replace_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            int num = int.Parse(button.Tag.ToString());
            string result = "";
            string tip = (dic["replace_tip1"] as string) + " "+quan.saveNames.getSaveName(num) +" "+(dic["replace_tip2"] as string);
            Window_inputText input = new Window_inputText();
            // For slots covered by isSaveOldName, the existing name is reused and no dialog
            // appears. Otherwise the dialog opens prefilled with the current name, and it accepts
            // only English when Uesr.IsFlow("C") holds.
            if (isSaveOldName(num))
            {
                result = quan.saveNames.getSaveName(num);
            }
            else
            {
                if (Uesr.IsFlow("C"))
                    input.setOnlyEnglish();
                result = input.showTextMessage(button.Content.ToString(), tip, quan.saveNames.getSaveName(num));
            }
            // An empty result sends nothing and leaves the stored name unchanged.
            if (result != "")
            {
                byte[] te = Encoding.Default.GetBytes(result);
                Save_Recall_data data = new Save_Recall_data();
                data.mode = 1;
                data.ch_x = (byte)(num - 1);
                // The name bytes are padded with zeros to a fixed 32-byte buffer; for example, a
                // 5-byte name gets 27 zero bytes appended.
                data.buffers = UDP_tool.byteMerger(te, new byte[32 - te.Length]);
                UDP.SendStruct(Gongneng.save_recall, 0, data);
                MainWindow.TipMessage(2, dic["successfully"] as string);
                quan.saveNames.setSaveName(num, result);
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The window is disabled while the request is sent and during the 100 ms pause, so it
            // takes no further clicks until MainWindow.Sleep returns.
            this.IsEnabled = false;
            Save_Recall_data data = new Save_Recall_data();
            data.mode = 3;
            UDP.SendStruct(Gongneng.save_recall, 0, 0, 0, 0, data);
            MainWindow.Sleep(100);
            this.IsEnabled = true;
        }

        /// <summary>
        /// 获取记忆名字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Save_Recall_data data = new Save_Recall_data();
            data.mode =0;
            // Requests the stored slot names as soon as the window loads; unlike the other
            // handlers, this call passes Responsed.request in the second argument.
            UDP.SendStruct(Gongneng.save_recall, Responsed.request, 0, 0, 0, data);
        }
        /// <summary>
        /// 只显示前3行
        /// </summary>
        private void  OnlyShow3()
        {
            // Rows from index 4 up to, but not including, the last row are collapsed to zero
            // height; for example, with 16 rows, rows 4 to 14 hide and row 15 stays.
            for (int i = 4; i < this.gds.RowDefinitions.Count-1; i++)
            {
                this.gds.RowDefinitions[i].Height = new GridLength(0); 
            }
            this.Height =210;
        }
        /// <summary>
        /// 是否保存为旧名称
        /// </summary>
        /// <param name="num">记忆位置</param>
        /// <returns></returns>
        private bool isSaveOldName(int num)
        {
            // Returns true only under Uesr.IsHS1to3(). Without a flow, it is true for slots above
            // 12 with DVN number 0, or for slots from 12 up with DVN number 18. With flow "a" or
            // "b", it is true for slots above 12. Every other combination returns false, so the
            // name prompt is shown.
            if (Uesr.IsHS1to3())
            {
                if (!Uesr.IsHasFlow())
                {
                    if (Uesr.isDVN_Number(0))
                    {
                        return num > 12;
                    }
                    else if (Uesr.isDVN_Number(18))
                    {
                        return num >= 12;
                    }
                }
                else
                {
                    if (Uesr.IsFlow("a"))
                    {
                        return num > 12;

                    }
                    else if (Uesr.IsFlow("b"))
                    {
                        return num > 12;
                    }
                }

            }
            return false;
        }
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The command reveals the SP_SystemData panel only when flow "d" is active and
            // otherwise does nothing.
            if (Uesr.IsFlow("d"))
            {
                SP_SystemData.Visibility = Visibility.Visible;

            }
        }

  
    }
}
