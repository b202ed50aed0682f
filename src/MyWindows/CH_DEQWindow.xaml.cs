/*
 * Shows up to eight per-channel dynamic EQ editors in tabs, each bound two-way to the matching
 * global channel parameter object in QuanJu, and hides tabs and link columns according to the
 * configured input channel count. Grid_Loaded binds every editor before the count-based hiding
 * runs. Copy sends a UDP request for the selected channel's parameters and polls a marker field in
 * QuanJu.DEQ_Copydata until a reply overwrites it. Paste sends that stored block back to whichever
 * channel tab is selected, so parameters can be moved between channels.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using static 上位机控制程序1.Udp.UDP;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// CH_DEQWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CH_DEQWindow : Window
    {
        /// <summary>
        /// One-based tab to select on load, since Grid_Loaded selects index TD - 1; the default of
        /// 1 opens the first tab, and callers can change it before the window loads.
        /// </summary>
        public int TD = 1;
        QuanJu quanju = new QuanJu();
        public CH_DEQWindow()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // The checkbox handler reads its link objects from this same instance.
            this.DataContext = quanju;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 绑定DEQ
        /// </summary>
        /// <param name="DEQ"></param>
        /// <param name="n"></param>
        public void bindingDEQ(MyControls.Channel_DEQ DEQ, int n)
        {
          // Starts at channel 1 so any n outside 1 to 8 falls back to CH1_DEQ.
          Variable.DEQ_CH mDEQ =QuanJu.CH1_DEQ;
            switch (n)
            {
                case 1: mDEQ = QuanJu.CH1_DEQ; break;
                case 2: mDEQ = QuanJu.CH2_DEQ; break;
                case 3: mDEQ = QuanJu.CH3_DEQ; break;
                case 4: mDEQ = QuanJu.CH4_DEQ; break;
                case 5: mDEQ = QuanJu.CH5_DEQ; break;
                case 6: mDEQ = QuanJu.CH6_DEQ; break;
                case 7: mDEQ = QuanJu.CH7_DEQ; break;
                case 8: mDEQ = QuanJu.CH8_DEQ; break;
                default:
                    break;
            }

            // Each parameter binding is two-way with a PropertyChanged trigger and a 50 ms Delay,
            // so edits reach the shared object only after the control value has been still for 50
            // ms; the bypass binding below has no delay and applies at once.
            Binding b = new Binding("AttackTime");
            b.Source = mDEQ;
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Delay = 50;
            DEQ.SetBinding(MyControls.Channel_DEQ.AttackTimeProperty, b);

            Binding c = new Binding("HoldTime");
            c.Source = mDEQ;
            c.Mode = BindingMode.TwoWay;
            c.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            c.Delay = 50;
            DEQ.SetBinding(MyControls.Channel_DEQ.HoldTimeProperty, c);

            Binding e = new Binding("ReleaseTime");
            e.Source = mDEQ;
            e.Mode = BindingMode.TwoWay;
            e.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            e.Delay = 50;
            DEQ.SetBinding(MyControls.Channel_DEQ.ReleaseTimeProperty, e);

            Binding f = new Binding("Threshold");
            f.Source = mDEQ;
            f.Mode = BindingMode.TwoWay;
            f.Delay = 50;
            f.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ.SetBinding(MyControls.Channel_DEQ.ThresholdProperty, f);

            Binding h = new Binding("compressor");
            h.Source = mDEQ;
            h.Mode = BindingMode.TwoWay;
            h.Delay = 50;
            h.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ.SetBinding(MyControls.Channel_DEQ.compressorProperty, h);


            Binding i = new Binding("Expander");
            i.Source = mDEQ;
            i.Mode = BindingMode.TwoWay;
            i.Delay = 50;
            i.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ.SetBinding(MyControls.Channel_DEQ.ExpanderProperty, i);

            Binding j = new Binding("input_gain");
            j.Source = mDEQ;
            j.Mode = BindingMode.TwoWay;
            j.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            j.Delay = 50;
            DEQ.SetBinding(MyControls.Channel_DEQ.inputGainProperty, j);

            Binding m = new Binding("Knee");
            m.Source = mDEQ;
            m.Mode = BindingMode.TwoWay;
            m.Delay = 50;
            m.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ.SetBinding(MyControls.Channel_DEQ.kneeNumProperty, m);

            Binding p = new Binding("isByPass");
            p.Source = mDEQ;
            p.Mode = BindingMode.TwoWay;
            p.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ.SetBinding(MyControls.Channel_DEQ.IsPassProperty, p);

            // Overwrites the TD that Grid_Loaded set just before the call with the parameter
            // object's own TDNums.
            DEQ.TD = mDEQ.TDNums;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Editor n is bound to channel n with a zero-based TD of n - 1, which bindingDEQ then
            // replaces with TDNums.
            DEQ1.TD = 0;
            bindingDEQ(DEQ1, 1);
            DEQ2.TD = 1;
            bindingDEQ(DEQ2, 2);
            DEQ3.TD = 2;
            bindingDEQ(DEQ3, 3);
            DEQ4.TD = 3;
            bindingDEQ(DEQ4, 4);
            DEQ5.TD = 4;
            bindingDEQ(DEQ5, 5);
            DEQ6.TD = 5;
            bindingDEQ(DEQ6, 6);
            DEQ7.TD = 6;
            bindingDEQ(DEQ7, 7);
            DEQ8.TD = 7;
            bindingDEQ(DEQ8, 8);

            // For example, TD = 1 selects tab index 0.
            TC_DEQ.SelectedIndex = TD - 1;
            // Channel count comes from the basic settings but is forced to 1 when IsFlow("j") is
            // true.
            int num = QuanJu.Basic1.InputTDNum;
            if (Uesr.IsFlow("j")) num = 1;
            // The checks cascade: with num = 3 only tabs 5 to 8 and link columns 5 to 8 are
            // hidden, so tabs 3 and 4 stay visible; num = 2 also hides tabs 3 and 4, and num = 1
            // also hides tab 2, the whole link grid and the copy panel.
            if (num < 5)
            {
                ti_DEQ5.Visibility = Visibility.Collapsed;
                ti_DEQ6.Visibility = Visibility.Collapsed;
                ti_DEQ7.Visibility = Visibility.Collapsed;
                ti_DEQ8.Visibility = Visibility.Collapsed;
                this.gd_Links.ColumnDefinitions[8].Width = new System.Windows.GridLength(0);
                this.gd_Links.ColumnDefinitions[7].Width = new System.Windows.GridLength(0);
                this.gd_Links.ColumnDefinitions[6].Width = new System.Windows.GridLength(0);
                this.gd_Links.ColumnDefinitions[5].Width = new System.Windows.GridLength(0);
            }
            if (num < 3)
            {
                ti_DEQ4.Visibility = Visibility.Collapsed;
                ti_DEQ3.Visibility = Visibility.Collapsed;
                this.gd_Links.ColumnDefinitions[4].Width = new System.Windows.GridLength(0);
                this.gd_Links.ColumnDefinitions[3].Width = new System.Windows.GridLength(0);
            }
            if (num < 2)
            {
                ti_DEQ2.Visibility = Visibility.Collapsed;
                gd_Links.Visibility = Visibility.Collapsed;
                this.gd_copy.Visibility = Visibility.Collapsed;
            }
  


            // Relabels the first two tabs and their editors' Tag from resources instead of the
            // XAML defaults.
            if (Uesr.IsYW2to3())
            {
                ti_DEQ1.SetResourceReference(TabItem.HeaderProperty, "FULL");
                ti_DEQ2.SetResourceReference(TabItem.HeaderProperty, "SUB");
                DEQ1.SetResourceReference(TagProperty, "FULL");
                DEQ2.SetResourceReference(TagProperty, "SUB");
            }

            // Runs after the relabel block, so with one channel DEQ1's Tag becomes "input" even
            // under IsYW2to3; the only tab header is hidden and the window shrinks to 680 by 400.
            if (num == 1)
            {      
                DEQ1.SetResourceReference(TagProperty, "input");
                ti_DEQ1.Visibility = Visibility.Collapsed;
                this.TC_DEQ.HorizontalAlignment = HorizontalAlignment.Right;
                this.Height = 400;
                this.Width = 680;
                // Under flow "g" or "j" the single editor's title is taken from the "Noise_Gate"
                // resource.
                if (Uesr.IsFlow("g")|| Uesr.IsFlow("j"))
                {
                    DEQ1.tb_title.SetResourceReference(TextBlock.TextProperty, "Noise_Gate");
                }
            }
        }
        //全选
        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            // The checkbox Tag "1" to "8" picks the link group; any other tag falls back to link1.
            CheckBox ck = sender as CheckBox;
            Lingks lingks = quanju.link1;
            switch (ck.Tag.ToString())
            {
                case "1": lingks = quanju.link1; break;
                case "2": lingks = quanju.link2; break;
                case "3": lingks = quanju.link3; break;
                case "4": lingks = quanju.link4; break;
                case "5": lingks = quanju.link5; break;
                case "6": lingks = quanju.link6; break;
                case "7": lingks = quanju.link7; break;
                case "8": lingks = quanju.link8; break;
                default:
                    break;
            }
            // isSend is lowered while input_All is cleared and raised again before FchooseAll
            // runs, so the reset happens with the flag off.
            lingks.isSend = false;
            lingks.input_All = false;
            lingks.isSend = true;
            LinkFunction.FchooseAll(lingks);

        }


        /// <summary>
        /// 复制当前状态的参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_copy_Click(object sender, RoutedEventArgs e)
        {
            // Function code 53 with status 2 requests the parameters of the selected tab, using
            // its zero-based index as the channel.
            Udp.UDP.send(new Struct_test.structHeader { chx = (byte)TC_DEQ.SelectedIndex, Function_code = 53, Status_code =2 },null);
           
             this.IsEnabled =false;
            bt_past.IsEnabled = false;
            // 120 is written as a marker; the loop treats any other value as proof that a reply
            // has filled the copy buffer.
            QuanJu.DEQ_Copydata.filter_Knee.filter_Knee = 120;
            // Polls at most 100 times at 20 ms, giving the device about two seconds to answer
            // while the window is disabled.
            for (int i = 0; i < 100; i++)
            {
                MainWindow.Sleep(20);if (QuanJu.DEQ_Copydata.filter_Knee.filter_Knee != 120) break;
            }
            this.IsEnabled = true;
            // Paste is enabled only if the marker changed, so a timed-out copy leaves it disabled.
            bool isTrue = QuanJu.DEQ_Copydata.filter_Knee.filter_Knee != 120;
            Udp.UDP_tool.showTip(0, isTrue);
            bt_past.IsEnabled = isTrue;
        }
        /// <summary>
        /// 粘贴当前状态的参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_past_Click(object sender, RoutedEventArgs e)
        {
            // Status 0 with the copy buffer as payload writes the stored parameters to the
            // selected tab's channel, which may differ from the one copied.
            Udp.UDP.send(new Struct_test.structHeader { chx = (byte)TC_DEQ.SelectedIndex, Status_code = 0, Function_code =53 }, QuanJu.DEQ_Copydata);
            // Waits for the send to be confirmed before the tip reports isSendSuccess.
            Udp.UDP_tool.waitSendSuccess(2);
            Udp.UDP_tool.showTip(1, Udp.UDP.isSendSuccess);
        }
    }
}
