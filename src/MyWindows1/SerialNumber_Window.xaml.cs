/*
 * Lists the serial-number records of the devices in the main table, and lets the user edit and
 * send one record's serial number and run time. The list and this window share the
 * QuanJu.SNumber_table object. Selecting a row copies its fields into the text boxes, and clearing
 * the selection fills them with "---". The OK button parses the run time, writes both values into
 * the selected record and sends it. A refresh clears the selection, requests data again and
 * rebinds the list. Two TextChanged handlers keep the serial number within 32 encoded bytes and
 * the run time a valid uint.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// SerialNumber_Window.xaml 的交互逻辑
    /// </summary>
    public partial class SerialNumber_Window : System.Windows.Window
    {
        public Variable.SerialNumber_Table SN_Table;
        public SerialNumber_Window()
        {
            InitializeComponent();
            this.DataContext = this;
            SN_Table = QuanJu.SNumber_table;
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            SN_Table.InitData(MainWindow.main_Table.Main_DeivesData);
            // ItemsSource is set to null before it is reassigned, so the ListBox rebinds and shows
            // the regenerated group.
            LB_data.ItemsSource = null;
            LB_data.ItemsSource = SN_Table.SN_group;
        }

        private void LB_data_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            System.Windows.Controls.ListBox lb = sender as System.Windows.Controls.ListBox;//获取lb
            if (lb.SelectedIndex > -1)
            {
                Variable.SerialNumber_Info sni = lb.SelectedItem as Variable.SerialNumber_Info;
                showSelection(sni);
            }
            else
            {
                showSelection(null);
            }
        }

        private void showSelection(Variable.SerialNumber_Info sni)
        {
            if (sni != null)
            {
                TB_ip.Text = sni.IP;
                TB_mac.Text = sni.MAC;
                TB_type.Text = sni.Machine_type;
                TB_Snumber.Text = sni.SerialNumber;
                TB_time.Text = sni.RunTime.ToString();
                // OK is enabled only when the record has a real serial number, not the "---"
                // placeholder.
                bt_OK.IsEnabled = sni.SerialNumber != "---";
            }
            else
            {
                TB_ip.Text = "---";
                TB_mac.Text = "---";
                TB_type.Text = "---";
                TB_Snumber.Text = "---";
                TB_time.Text = "---";
                bt_OK.IsEnabled = false;
            }
        }

        private void bt_refresh_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            refreshSN_Table();
        }

        private void refreshSN_Table()
        {
            this.IsEnabled = false;
            // Clearing the selection raises SelectionChanged, which resets the boxes to "---" and
            // disables OK before new data arrives.
            LB_data.SelectedIndex = -1;
            SN_Table.requestData();
            this.IsEnabled = true;
            LB_data.ItemsSource = null;
            LB_data.ItemsSource = SN_Table.SN_group;
        }

        private void bt_OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (LB_data.SelectedIndex > -1)
            {
                uint time = 0;
                // A value such as "---", a negative number or one above 4294967295 fails to parse,
                // so nothing is sent and the failure tip is shown.
                if (uint.TryParse(TB_time.Text, out time))
                {
                    Variable.SerialNumber_Info sni = LB_data.SelectedItem as Variable.SerialNumber_Info;
                    sni.RunTime = time;
                    sni.SerialNumber = TB_Snumber.Text;
                    sni.SendData();
                    MainWindow.Sleep(100);
                    Udp.UDP_tool.showTip(4, true);
                }
                else
                {
                    Udp.UDP_tool.showTip(4, false);
                }
                // The table is refreshed on both success and failure, so the list reflects the
                // device's current values.
                refreshSN_Table();
            }
        }
        private void TB_Snumber_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            string strText = TB_Snumber.Text;
            byte[] TextBox_bytes = System.Text.Encoding.Default.GetBytes(strText);
            // Characters are removed from the end until the default-encoded byte count is 32 or
            // less. For example, 11 characters of 3 bytes each (33 bytes) lose one character and
            // leave 30 bytes. Setting Text raises this handler again, and the string now passes
            // the check.
            if (TextBox_bytes.Length > 32)
            {
                do
                {
                    strText = strText.Remove(strText.Length - 1);
                    TextBox_bytes = System.Text.Encoding.Default.GetBytes(strText);
                }
                while (TextBox_bytes.Length > 32);
                TB_Snumber.Text = strText;
            }
        }

        private void TB_time_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            string strText = TB_time.Text;
            // "---" and "" are let through so the placeholder and an empty box can be shown
            // without being cut.
            if (strText.Equals("---") || strText.Equals(""))
            { return; }
            uint temp = 0;
            int index = TB_time.SelectionStart;
            if (!uint.TryParse(strText, out temp))
            {
                // The character just before the caret is removed, which is normally the one just
                // typed. For example, "12a" with the caret at 3 becomes "12" with the caret at 2.
                // Setting Text raises this handler again until the text parses or is empty.
                if (index > 0) { index--; }
                strText = strText.Remove(index, 1);
                TB_time.Text = strText;
                TB_time.SelectionStart = index;
            }
        }
    }
}
