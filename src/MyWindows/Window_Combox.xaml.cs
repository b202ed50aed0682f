/*
 * Reusable combo-box dialog. The showComboxW overloads fill the list, preselect an index, show
 * modally and return selectIndex. That value changes only when the confirm button runs, so closing
 * any other way returns the index passed in. showPort lists UDP.Rs485.ManualBaudRates, turns off
 * isFindBaudRates while the dialog is open and sets it back afterwards. On confirm it opens the
 * chosen serial port at the chosen rate.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Window_Combox.xaml 的交互逻辑
    /// </summary>
    public partial class Window_Combox : Window
    {
        /// <summary>
        /// In/out value of showComboxW. Button_Click overwrites it with the combo selection, which
        /// can be -1.
        /// </summary>
        int selectIndex = 0;
        /// <summary>
        /// Set to 1 only by showPort, which makes Button_Click open a serial port.
        /// </summary>
        int openType = 0;
        public Window_Combox()
        {
            InitializeComponent();
        }

        private void Button_Colose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();

        }
        public int showComboxW(string Title, int index, List<object> items)
        {
            
            title.Content = Title;
            selectIndex = index;
            comb.ItemsSource = items;
            comb.SelectedIndex = selectIndex;
            ShowDialog();
            return selectIndex;
        }
        public int showComboxW(string Title, int index, List<int> items)
        {
            title.Content = Title;
            selectIndex = index;
            comb.ItemsSource = items;
            comb.SelectedIndex = selectIndex;
            ShowDialog();
            return selectIndex;
        }
        public void showPort(string Title)
        {
            title.Content = Title;
            comb.ItemsSource = UDP.Rs485.ManualBaudRates;
            openType = 1;
            // Gives row 0 a star height; showPort is the only caller that changes this row.
            gd.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
            UDP.Rs485.isFindBaudRates = false;
            ShowDialog();
            UDP.Rs485.isFindBaudRates = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            selectIndex = comb.SelectedIndex;
            // A port is opened only when both a port and a baud rate are selected. Otherwise the
            // dialog just closes.
            if (openType == 1 && comport.SelectedIndex>-1 && selectIndex>-1)
            {
                string port = comport.SelectedItem as String;  
                bool isopen = UDP.Rs485.ManualOpenPort(UDP.Rs485.ManualBaudRates[selectIndex],port);
                UDP_tool.showTip(4, isopen);
                // The open result is shown as a tip, stored in isBaudRate and passed to
                // MainWindow.add_RSWindow.
                UDP.Rs485.isBaudRate = isopen;
                MainWindow.add_RSWindow(isopen);
            }
            this.Close();
        }

        private void comport_DropDownOpened(object sender, EventArgs e)
        {
            // The port list is re-read each time the dropdown opens, so ports that appeared after
            // the window opened are listed.
            string[] port = SerialPort.GetPortNames();
            comport.ItemsSource = port;
        }
    }
}
