/*
 * Dialog that copies the data of one source entry onto chosen target entries over UDP. On load it
 * trims both grids to the row count given by the mode number. Checking a radio button sets the
 * source index TD and disables that index's own checkbox. The checkboxes fill bls, which decides
 * whether the confirm button is enabled. Confirming sends a request, polls until
 * QuanJu.synch_Copydata has been filled in, then sends that data back with a bitmask of targets
 * and shows success or failure.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;
using static 上位机控制程序1.Struct_test;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// CH_CopyWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CH_CopyWindow : Window
    {
        public CH_CopyWindow()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// One flag per target checkbox, indexed by the checkbox Tag 0–7; set by CheckBox_Click and
        /// cleared for the source by not_self.
        /// </summary>
        private  bool[] bls = new bool[8];
        /// <summary>
        /// Source index from the checked radio button's Tag; stays 0 until a radio button is
        /// checked after load, and is sent as the header's chx in both requests.
        /// </summary>
        int TD;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // ModeNumber 202, 404 and 808 keep 2, 4 and 8 rows; any other value keeps every row
            // but hides both grids unless QuanJu.TestFalge is set.
            switch (QuanJu.Basic1.ModeNumber)
            {
                case 202:
                    setTongda(2);
                    break;
                case 404:
                    setTongda(4);
                    break;
                case 808:
                    setTongda(8);
                    break;
                default:
                    if (!QuanJu.TestFalge)
                    {
                        grid_souce.Visibility = Visibility.Hidden;
                        grid_target.Visibility = Visibility.Hidden;

                    }
                    break;
                    
            }
         
         
        }
        private void setTongda(int td)
        {
            // Collapses 8 - td rows counting down from index 8: for td = 2, i runs 0..5 and rows 8
            // to 3 get zero height, leaving rows 0 to 2, so each grid needs at least nine row
            // definitions.
            for (int i = 0; i < 8-td; i++)
            {
                grid_souce.RowDefinitions[8-i].Height = new GridLength(0);
                grid_target.RowDefinitions[8-i].Height = new GridLength(0);
            }

        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }


        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Ignores Checked events raised before the window has loaded, such as those from
            // initial IsChecked values.
            if (!this.IsLoaded) return;

            RadioButton rb = sender as RadioButton;
            int index = int.Parse(rb.Tag.ToString());
            TD = index;
            not_self(index);
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            int index = int.Parse(ck.Tag.ToString());

         
            // The Tag doubles as the bit position this flag gets in the link mask.
            bls[index] = ck.IsChecked.Value;

            checkSelect();


        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            int link=0;

            // 9999 marks the copy data as not yet received; waitCopydata treats any other value as
            // the reply having arrived, so it must be set before the request goes out.
            QuanJu.synch_Copydata.vol_in.vol = 9999;

            // Builds the target bitmask with bit i for bls[i]: targets 0 and 2 checked give 1 + 4
            // = 5; with no target checked nothing is sent.
            for (int i = 0; i < bls.Length; i++)
            {
                if (bls[i])
                    link += (int)Math.Pow(2, i);
            }


            if (link == 0)
                return;

            // Disabled during the waits so a second copy cannot start; each path below re-enables
            // it.
            this.IsEnabled = false;


            send_Copy_request();

            var item = Application.Current.Resources.MergedDictionaries[0];

            // An argument of 2 allows up to 100 polls of 20 ms, about two seconds, for the reply.
            if (!waitCopydata(2))
            {
                this.IsEnabled = true;

                MainWindow.TipMessage(1, (string)item["failure"]);
                return;
            }
            else
            {
                //执行复制
                UDP.isSendSuccess = false;
                // isSendSuccess is cleared just before so waitSendSuccess reports only the outcome
                // of this send.
                send_synData(link);
                UDP_tool.waitSendSuccess(2);

                if (UDP.isSendSuccess)
                {
                    MainWindow.TipMessage(2, (string)item["successfully"]);
                    this.IsEnabled = true;
                    // UDP.sendSync runs only after a successful copy, 200 ms after the success
                    // tip.
                    MainWindow.Sleep(200);
                    UDP.sendSync();
                }
                else
                {
                    this.IsEnabled = true;
                    MainWindow.TipMessage(1, (string)item["failure"]);
                }

            }

        }
        //确定按钮是否可用
        private void checkSelect()
        {
            // Enables the confirm button as soon as any flag is set; with none set it is disabled.
            for (int i = 0; i < bls.Length; i++)
            {
                if (bls[i])
                {
                    bt_enter.IsEnabled = true;
                    return;

                }

            }
            bt_enter.IsEnabled = false;

        }

        private void not_self(int index)
        {
            #region All CheckBOX  能否使用
            // Re-enables all eight checkboxes so that only the newly chosen source's box ends up
            // disabled.
            cb_1.IsEnabled = true;
            cb_2.IsEnabled = true;
            cb_3.IsEnabled = true;
            cb_4.IsEnabled = true;
            cb_5.IsEnabled = true;
            cb_6.IsEnabled = true;
            cb_7.IsEnabled = true;
            cb_8.IsEnabled = true;
            #endregion

            // The flag is cleared here because setting IsChecked from code does not raise Click,
            // so CheckBox_Click would not update bls.
            bls[index] = false;
            switch (index)
            {

                case 0:
                    {
                        cb_1.IsChecked = false;
                        cb_1.IsEnabled = false;
                        break;
                    }
                case 1:
                    {
                        cb_2.IsChecked = false;
                        cb_2.IsEnabled = false;
                        break;
                    }
                case 2:
                    {
                        cb_3.IsChecked = false;
                        cb_3.IsEnabled = false;
                        break;
                    }
                case 3:
                    {
                        cb_4.IsChecked = false;
                        cb_4.IsEnabled = false;
                        break;
                    }
                case 4:
                    {
                        cb_5.IsChecked = false;
                        cb_5.IsEnabled = false;
                        break;
                    }
                case 5:
                    {
                        cb_6.IsChecked = false;
                        cb_6.IsEnabled = false;
                        break;
                    }
                case 6:
                    {
                        cb_7.IsChecked = false;
                        cb_7.IsEnabled = false;
                        break;
                    }
                case 7:
                    {
                        cb_8.IsChecked = false;
                        cb_8.IsEnabled = false;
                        break;
                    }

            }



        }

      
        //发送复制请求数据
        private void send_Copy_request()
        {
            structHeader h = new structHeader();
            // Request header without payload; the reply is awaited by watching
            // QuanJu.synch_Copydata in waitCopydata.
            h.chx = (byte)TD;
            h.Function_code = 0x33;
            h.Status_code = 0x02;

            UDP.send(h, null);

        }
        //发送要替换的数据
        private void send_synData(int link)
        {
            structHeader h = new structHeader();
            h.chx = (byte)TD;
            h.Function_code = 0x33;
            h.Status_code = 0x01;
            // Same function code as the request but status 0x01, with the target mask in Link and
            // the received copy data as payload.
            h.Link = link;

            UDP.send(h, QuanJu.synch_Copydata);
        }
        //等待复制数据
        private bool waitCopydata(int ms)
        {
            // Turns the argument, counted in seconds, into a number of 20 ms polls: 2 becomes 100.
            ms = ms * 1000 / 20;
            int n = 0;

            // Sleeps at least once before checking, then stops when vol leaves 9999 or the poll
            // count runs out.
            do
            {
                MainWindow.Sleep(20);
                n++;
            }
            while (QuanJu.synch_Copydata.vol_in.vol == 9999 && n < ms);

            // Checks the marker again so a reply arriving on the last poll still counts as
            // success.
            if (QuanJu.synch_Copydata.vol_in.vol != 9999)
            {
                return true;
            }
            else
                return false;

        }



    }
}
