/*
 * Main window of the control program: it lists devices in the dg_main grid, which is bound to a
 * shared static device table, and sends user actions to dialogs and to UDP or RS485 commands. The
 * constructor loads configuration, shows a start or loading screen, then sets up UDP, user data,
 * QuanJu data and NotifyIconTool before it binds the grid. Window_Loaded later binds the menu
 * check marks, starts the TCP client, and uses a background thread that passes work back to the UI
 * dispatcher to fill the EQ filter-type lists. Most dialogs open between UDP.setIsBroadcast(false)
 * and setIsBroadcast(true), so broadcasting is paused while they are open. Shared state lives in
 * static fields and in QuanJu, and OnClosing writes settings back before it ends the process.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using 上位机控制程序1.Mypages; //CH页
using 上位机控制程序1.Variable;
using 上位机控制程序1.Virtuals;
using 上位机控制程序1.Udp;
using static 上位机控制程序1.Udp.UDP_tool;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Page;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Designer;
using System.Windows.Controls;
using System.Windows.Data;
using System.Text;
using System.Windows.Threading;
using static 上位机控制程序1.Struct_test;
using System.Runtime.InteropServices;
using 上位机控制程序1.MyControls;

namespace 上位机控制程序1
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// One channel-control window shared by the whole program. MenuItem_Click_1 calls setCH on
        /// this same instance and shows it modally each time a device is opened.
        /// </summary>
        public static ControlWindow cw = new ControlWindow();//通道控制界面
        /// <summary>
        /// Static device table. Its Main_DeivesData collection is the grid's ItemsSource, so demo
        /// entries, search, delete and the RS485 menu check all read or change the same rows the
        /// user sees.
        /// </summary>
        public static Main_Table main_Table = new Main_Table();
        /// <summary>
        /// Set to ite_Addrs in Window_Loaded so the static add_RSWindow can reach the menu item. It
        /// stays null until then, and add_RSWindow returns early while it is null.
        /// </summary>
        public static MenuItem addrs_mite;

        public static 上位机控制程序1.Variable.Device_Info Remote_device = null;

        /// <summary>
        /// Table of virtual devices. MenuItem_Click_3 removes the same deleted entries from it that
        /// it removes from main_Table.
        /// </summary>
        public static 上位机控制程序1.Variable.VirtualDevice_Table VDevicesTable = new 上位机控制程序1.Variable.VirtualDevice_Table();

        /// <summary>
        /// Holds the grid's context menu from XAML. The right-click handler sets
        /// dg_main.ContextMenu to null, and MouseRightDown puts this copy back only when the
        /// pointer is over a row.
        /// </summary>
        ContextMenu dg_main_menuCopy = new ContextMenu();
        public MainWindow()
        {

            //---------------------窗口组件初始化--------------------------------
            InitializeComponent();
            // Setting the window as its own DataContext lets the XAML bindings resolve against
            // this window's members.
            this.DataContext = this;
            // Captured right after InitializeComponent, before any right-click can clear the
            // grid's menu, so the original menu survives.
            dg_main_menuCopy = dg_main.ContextMenu;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Clipboard clipboard = new Clipboard();
            // Settings are read before the start screen and network setup. OnClosing writes them
            // back with WriteConfig through a new instance.
            clipboard.ReadConfig();

            // Either blocks here on a modal StartWindow or runs the Loading1 animation, so the
            // steps below wait until that finishes.
            TipLoading1();






            //---------------------初始化网口-----------------------------------
            UDP.initUDP();
            // User data loaded here is saved again by Uesr.Write_PWD in OnClosing.
            Uesr.read_PWD();
            //---------------------初始化设备栏配置文件-----------------------------------
            QuanJu.InitData();

            //---------------------添加系统托盘图标-----------------------------------

            NotifyIconTool.InitNotifyIcon(this);
            //-----------------------设置设备栏1-----------------------
            dg_main.ItemsSource = null;
            // Clearing ItemsSource just before setting it again makes the grid rebind to the
            // table's collection from scratch.
            dg_main.ItemsSource = main_Table.Main_DeivesData;
            // Hands the same table to mPage so both views work on one device list.
            mPage.setMainTable(main_Table);
        }


        /// <summary>
        /// Builds two chains of seven filters, one for the H output and one for the L output. Index
        /// 0 is the high-pass, 1 to 5 are EQ1 to EQ5, and 6 is the low-pass. It then fills each
        /// filter's EQ_Type list. Each call appends seven more filters and more list items, so it
        /// is meant to run once; Window_Loaded runs it from the UI dispatcher after
        /// QuanJu.InitEQData.
        /// </summary>
        void init12EQ()
        {
            QuanJu.EqMath_H.My_EQs.Add(QuanJu.Output_tongdao.H.HP);
            QuanJu.EqMath_H.My_EQs.Add(QuanJu.Output_tongdao.H.EQ1);
            QuanJu.EqMath_H.My_EQs.Add(QuanJu.Output_tongdao.H.EQ2);
            QuanJu.EqMath_H.My_EQs.Add(QuanJu.Output_tongdao.H.EQ3);
            QuanJu.EqMath_H.My_EQs.Add(QuanJu.Output_tongdao.H.EQ4);
            QuanJu.EqMath_H.My_EQs.Add(QuanJu.Output_tongdao.H.EQ5);
            QuanJu.EqMath_H.My_EQs.Add(QuanJu.Output_tongdao.H.LP);

            QuanJu.EqMath_L.My_EQs.Add(QuanJu.Output_tongdao.L.HP);
            QuanJu.EqMath_L.My_EQs.Add(QuanJu.Output_tongdao.L.EQ1);
            QuanJu.EqMath_L.My_EQs.Add(QuanJu.Output_tongdao.L.EQ2);
            QuanJu.EqMath_L.My_EQs.Add(QuanJu.Output_tongdao.L.EQ3);
            QuanJu.EqMath_L.My_EQs.Add(QuanJu.Output_tongdao.L.EQ4);
            QuanJu.EqMath_L.My_EQs.Add(QuanJu.Output_tongdao.L.EQ5);
            QuanJu.EqMath_L.My_EQs.Add(QuanJu.Output_tongdao.L.LP);
            // Seven passes match the seven filters added to each chain above. Indices 0 and 6 are
            // the HP and LP ends, which get slope types; the middle five get parametric types.
            for (int i = 0; i < 7; i++)
            {
                if (i == 0 || i == 6)
                {

                    // The H ends get 11 slope choices, including 18dB_Bworth and 36dB_Bworth.
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("12dB_Bworth");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("12dB_Bessel");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("12dB_L-R");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("18dB_Bworth");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("24dB_Bworth");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("24dB_Bessel");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("24dB_L-R");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("36dB_Bworth");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("48dB_Bworth");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("48dB_Bessel");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("48dB_L-R");

                    // The L ends get only 9 slope choices because 18dB and 36dB are absent. So one
                    // index means different labels on the two outputs: index 3 is 18dB_Bworth on H
                    // but 24dB_Bworth on L, and index 8 exists only on H.
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("12dB_Bworth");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("12dB_Bessel");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("12dB_L-R");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("24dB_Bworth");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("24dB_Bessel");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("24dB_L-R");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("48dB_Bworth");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("48dB_Bessel");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("48dB_L-R");
                }
                else
                {
                    // Both outputs give the middle filters the same 11 parametric types in the
                    // same order, so here an index means the same label on H and L.
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("Peaking");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("Low_Shelf");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("High_Shelf");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("All_Pass-1st");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("All_Pass-2nd");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("General_Low");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("General_High");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("Butterworth_Low");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("Butterworth_High");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("Bessel_Low");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("Bessel_High");

                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("Peaking");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("Low_Shelf");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("High_Shelf");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("All_Pass-1st");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("All_Pass-2nd");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("General_Low");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("General_High");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("Butterworth_Low");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("Butterworth_High");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("Bessel_Low");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("Bessel_High");
                }
            }
        }


        private void dg_main_MouseRightDown(object sender, MouseButtonEventArgs e)
        {
            // The menu is removed first, so no menu opens unless MouseRightDown finds the row
            // under the pointer and reattaches it. Users with Rank 0 never get the menu.
            dg_main.ContextMenu = null;
            if (Uesr.Rank == 0)
            {
                return;
            }
            MouseRightDown(e);
        }
        /// <summary>
        /// Searches for the row under the pointer, selects it and sets up the menu items for that
        /// device.
        /// </summary>
        void MouseRightDown(MouseButtonEventArgs e)
        {
            for (int i = 0; i < dg_main.Items.Count; i++)
            {
                Device_Info obj = dg_main.Items[i] as Device_Info;
                // Uses the device ID minus one as the row index, which assumes IDs are 1-based and
                // follow grid order. For example, device ID 3 is looked up as container index 2.
                int str = obj.ID - 1;


                var item = dg_main.ItemContainerGenerator.ContainerFromIndex(str);
                // Rows that are not realized have no container yet and are skipped.
                if (item == null) continue;
                DataGridRow row = (DataGridRow)item;
                if (row.IsMouseOver == true)
                {
                    dg_main.SelectedIndex = str;
                    // The baud-rate item appears only for entries whose IP text contains "RS485-"
                    // and whose FlowNum is not "f".
                    if (obj.IP.IndexOf("RS485-") > -1 && obj.FlowNum != "f")
                    {
                        Mi_BaudRate.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Mi_BaudRate.Visibility = Visibility.Collapsed;
                    }
                    // Renaming is offered only when the current column is the one shown second
                    // (DisplayIndex 1).
                    if (dg_main.CurrentColumn != null && dg_main.CurrentColumn.DisplayIndex == 1)
                    {
                        Mi_ReName.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Mi_ReName.Visibility = Visibility.Collapsed;
                    }
                    dg_main.ContextMenu = dg_main_menuCopy;
                    // Marking the event handled and stopping at the first hovered row keeps the
                    // menu for that row alone.
                    e.Handled = true;
                    break;
                }

            }
        }
        void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Shutdown sequence: stop the TCP server, save theme, language, delay type, clipboard
            // settings, user data, rank data and the virtual-device table, then end the process.
            QuanJu.VALLALOR_tcpSever.CloseServer();
            //保存配置至文件
            Configs configs = new Configs();
            Clipboard clipboard = new Clipboard();
            // Only themes 1 to 3 are written. Any other value leaves the stored theme as it was.
            // The stored strings are exactly what the config reader will see.
            switch (QuanJu.Basic1.Theme)
            {
                case 1:
                    configs.UpdateConfig("Theme", "White");
                    break;
                case 2:
                    configs.UpdateConfig("Theme", "Balck");
                    break;
                case 3:
                    configs.UpdateConfig("Theme", "GL");
                    break;

            }
            // The language is taken from btnM's Tag. Any tag other than "English" is saved as
            // Chinese.
            if (btnM.Tag.ToString() == "English")
            {
                configs.UpdateConfig("Language", "English");
            }
            else
            {
                configs.UpdateConfig("Language", "Chinese");
            }

            configs.UpdateConfig("delayType", Uesr.delayType + "");
            clipboard.WriteConfig();
            Uesr.Write_PWD();
            RankConfig.SaveData();
            VirtualTool.SaveTable();//设备栏中删除的虚拟设备

            // Exit ends the whole process at once, including other windows and threads, so every
            // save step must stay above this line.
            System.Environment.Exit(0);

        }

        /// <summary>
        /// Walks up the visual tree, starting at obj's parent, and returns the first ancestor of
        /// type T. It returns null if the root is reached without a match; obj itself is never
        /// returned.
        /// </summary>
        public T GetParentObject<T>(DependencyObject obj) where T : FrameworkElement
        {
            DependencyObject parent = VisualTreeHelper.GetParent(obj);

            while (parent != null)
            {
                if (parent is T)
                {
                    return (T)parent;
                }

                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            // Window buttons are told apart by their Content text. "×" closes after confirmation,
            // "◻" and "▣" toggle maximize, and any other button goes to
            // NotifyIconTool.showNotifyIcon.
            if (bt.Content.ToString() == "×")
            {

                // The window closes only when the confirmation dialog returns true.
                if (Show_isokWindow(FindResource("tip_to_close") as string) == true)
                {
                    this.Close();
                }


            }
            else if (bt.Content.ToString() == "◻" || bt.Content.ToString() == "▣")
            {

                if (this.WindowState != WindowState.Maximized)
                {
                    this.WindowState = WindowState.Maximized;
                    // When maximized, the grid margin is set to the taskbar thickness from
                    // Clipboard.getTaskbarThickness. Restoring sets a fixed 0,0,10,10 margin. The
                    // button text is swapped so the next click takes the other branch.
                    grid_main.Margin = Clipboard.getTaskbarThickness();
                    bt.Content = "▣";
                }
                else
                {
                    this.WindowState = WindowState.Normal;
                    grid_main.Margin = new Thickness(0, 0, 10, 10);
                    bt.Content = "◻";
                }
            }
            else
            {
                NotifyIconTool.showNotifyIcon();
            }
        }
        private void dg_main_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a double-click with the left button down opens the device, using the same path
            // as the open menu item.
            if (e.LeftButton.Equals(MouseButtonState.Pressed))                   //判断鼠标左键处于下按状态        
            {
                MenuItem_Click_1(sender, e);
            }
        }
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            var temp = (MenuItem)sender;// 解析发送控ChanelNum
            // The action is chosen by the menu item's Tag. Unknown tags fall to default, which
            // only checks the item.
            switch (temp.Tag.ToString())
            {
                case "About":
                    AboutWindow aboutWindow = new AboutWindow();
                    setOwner(aboutWindow);
                    aboutWindow.ShowDialog();
                    break;
                case "FendadexServer":
                    FendadexServer_Window fendadexServer = new FendadexServer_Window();
                    fendadexServer.ShowDialog();
                    break;
                case "RS485_adr":
                    // Broadcasting is turned off while the RS485 address dialog is open and turned
                    // back on when ShowDialog returns.
                    UDP.setIsBroadcast(false);
                    Window_AddRS485 rs485_Add = new Window_AddRS485();
                    rs485_Add.ShowDialog();
                    UDP.setIsBroadcast(true);
                    break;
                case "Permission":
                    Rank_Window rank_Window = new Rank_Window();
                    setOwner(rank_Window);
                    rank_Window.ShowDialog();
                    break;
                case "BaudRate":
                    setBaudRates();
                    break;
                case "Demo":
                    // Toggles demo mode and adds or removes the demo devices. The header is then
                    // pointed at the opposite action, so it reads "exit" while demo is on. The tip
                    // shows the text for the action just taken.
                    QuanJu.TestFalge = !QuanJu.TestFalge;
                    setDemo();
                    string tip;
                    if (QuanJu.TestFalge == true)
                    {
                        tip = FindResource("demo_enter") as string;
                        temp.SetResourceReference(MenuItem.HeaderProperty, "demo_Exit");
                    }
                    else
                    {
                        tip = FindResource("demo_Exit") as string;
                        temp.SetResourceReference(MenuItem.HeaderProperty, "demo_enter");
                    }
                    TipMessage(2, tip);
                    break;
                case "AddIP":
                    UDP.setIsBroadcast(false);
                    RemoteDeviceWindow remote = new RemoteDeviceWindow();
                    setOwner(remote);
                    remote.ShowDialog();
                    UDP.setIsBroadcast(true);

                    break;
                default:

                    temp.IsChecked = true;
                    break;
            }
        }
        /// <summary>
        /// When QuanJu.TestFalge is set, adds eight fixed demo devices to main_Table: four with
        /// suffix F, passing 1 as the last argument, and four with suffix N, passing 5. When it is
        /// not set, main_Table.deleteDemoDeives removes them. Callers flip the flag before calling
        /// this.
        /// </summary>
        public static void setDemo()
        {
            if (QuanJu.TestFalge)
            {
                main_Table.addDemoDeives("WP-DP-4100F", "DP-4100F", 4, 4, "005", 118, 39, "B", 1);
                main_Table.addDemoDeives("WP-DP-4065F", "DP-4065F", 4, 4, "005", 118, 37, "B", 1);
                main_Table.addDemoDeives("WP-DP-4035F", "DP-4035F", 4, 4, "005", 118, 35, "B", 1);
                main_Table.addDemoDeives("WP-DP-2200F", "DP-2200F", 2, 2, "005", 118, 42, "B", 1);

                main_Table.addDemoDeives("WP-DP-4100N", "DP-4100N", 4, 4, "005", 118, 39, "B", 5);
                main_Table.addDemoDeives("WP-DP-4065N", "DP-4065N", 4, 4, "005", 118, 37, "B", 5);
                main_Table.addDemoDeives("WP-DP-4035N", "DP-4035N", 4, 4, "005", 118, 35, "B", 5);
                main_Table.addDemoDeives("WP-DP-2200N", "DP-2200N", 2, 2, "005", 118, 42, "B", 5);
            }
            else
            {
                main_Table.deleteDemoDeives();
            }
        }
        private void btnM_Click(object sender, RoutedEventArgs e)
        {
            // Opens the Menu popup anchored to btnM.
            Menu.PlacementTarget = btnM;
            Menu.IsOpen = true;
        }
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {


            // The command parameter string picks the action. The update and serial-number dialogs
            // pause broadcasting and refresh the device list afterwards. "Demo" here toggles the
            // mode without changing any menu header or showing a tip.
            if (e.Parameter.ToString() == "UpdadeWindow")
            {
                UDP.setIsBroadcast(false);
                UpdateWindow updateWindow = new UpdateWindow();
                setOwner(updateWindow);
                updateWindow.ShowDialog();
                UDP.setIsBroadcast(true);
                UDP.refrash();
            }
            else if (e.Parameter.ToString() == "SeriaNumber")
            {
                UDP.setIsBroadcast(false);
                SerialNumber_Window number_Window = new SerialNumber_Window();
                setOwner(number_Window);
                number_Window.ShowDialog();
                UDP.setIsBroadcast(true);
                UDP.refrash();
            }
            else if (e.Parameter.ToString() == "Demo")
            {
                QuanJu.TestFalge = !QuanJu.TestFalge;
                setDemo();
            }
        }
        /// <summary>
        /// Shows a TipWindow owned by the active window. In this file, callers pass 1 with failure
        /// texts and 2 with success or mode texts. If the tip got an owner, the owner is activated
        /// again afterwards.
        /// </summary>
        public static void TipMessage(int Icon, string Tip)
        {
            TipWindow dg = new TipWindow();
            setOwner(dg);
          
            dg.PopupMessage(Icon, Tip);
            if (dg.Owner != null)
            {
                dg.Owner.Activate();
            }
        }
        /// <summary>
        /// Creates a Loading window and passes it the duration and both texts.
        /// </summary>
        public static void TipLoading(double s, string tip1, string tip2)
        {
            Loading loading = new Loading();
            loading.LoadingAnimation(s, tip1, tip2);

        }
        /// <summary>
        /// Returns whatever showMessage returns. Button_Click closes the window only when this is
        /// true.
        /// </summary>
        public static bool Show_isokWindow(string Tip)
        {

            Window_IsOk window = new Window_IsOk();
            setOwner(window);
            return window.showMessage(Tip);
        }
        public static void TipLoading1()
        {
            // On one software variant a modal StartWindow is shown instead of the Loading1
            // animation.
            if (Uesr.IsFentetro_Software())
            {


                StartWindow startWindow = new StartWindow();
                setOwner(startWindow);
                startWindow.ShowDialog();
                return;
            }
            Loading1 loading1 = new Loading1();
            setOwner(loading1);
            loading1.LoadingAnimation();
        }

        //窗口拖拽辅助事件-鼠标左键按下事件
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down, so the check guards the call.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }

        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            Clipboard clipboard = new Clipboard();
            // Toolbar buttons are told apart by Tag.
            switch (btn.Tag.ToString())
            {
                case "virtual":
                    VirtualWindow virtualWindow = new VirtualWindow();
                    setOwner(virtualWindow);
                    virtualWindow.ShowDialog();
                    break;
                case "general":
                    FrameWindow frameWindow = new FrameWindow();
                    frameWindow.showUniversalControlPage(main_Table);
                    break;
                case "group":
                    UDP.setIsBroadcast(false);
                    DesignerWindow designerWindow = new DesignerWindow();
                    // The main window is hidden while the designer runs modally with broadcasting
                    // paused, then shown again.
                    Hide();
                    designerWindow.ShowDialog();
                    UDP.setIsBroadcast(true);
                    Show();
                    break;
                case "search":
                    seachName();    //查找设备
                    break;
                case "refresh":
                    // The button stays disabled while the UDP and RS485 refresh calls run.
                    btn.IsEnabled = false;
                    UDP.refrash();   //设备刷新
                    UDP.Rs485.RefrashState();
                    UDP.Rs485.Sendrefrash_RS485();
                    btn.IsEnabled = true;
                    break;
                case "delete":
                    // Delete goes through the same handler as the delete menu item.
                    MenuItem_Click_3(sender, e);
                    break;
            }
        }

        //---------左侧菜单键---------
        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            // Opens the channel-control window for the selected row. Nothing happens with no
            // selection, and devices with fewer than one input or output channel are not opened.
            // The channel count and basic device are set in QuanJu before the checks, so they
            // change even when the device is rejected.
            if (dg_main.SelectedIndex != -1)
            {
                Device_Info obj = dg_main.SelectedItem as Device_Info;
                QuanJu.TongDaoNum = obj.InputTD;
                QuanJu.setBasicDevice(obj);
                if (obj.InputTD < 1 || obj.OutputTD < 1)
                {
                    return;
                }
                // In demo mode the device is marked as connected and filled with demo data, so it
                // passes the connection check below.
                if (QuanJu.TestFalge)
                {
                    QuanJu.Basic1.ConnectionState = true;
                    QuanJu.Basic1.ScenarioModeName = "Demo";
                    DemoData.setDemo();
                }
                VirtualTool.InitVirtualDevice(obj);
                if (QuanJu.Basic1.ConnectionState == true)
                {
                    // Devices whose V_num is above 118 are refused with a Not_compatible tip. For
                    // example, 119 is refused and 118 is accepted.
                    if (obj.V_num > 118)
                    {
                        TipMessage(1, FindResource("Not_compatible") as string);
                        return;
                    }

                    GroupTool.initDeviceGrouped(obj);
                    //调整CV界面
                    IsEnabled = false;
                    UDP.intoCW(true, obj.IP);// 将CW界面进入的信息发送给主机
                    dg_main.SelectedIndex = -1;
                    cw.setCH();
                    Hide();
                    cw.ShowDialog();
                    IsEnabled = true;
                    Show();
                    UDP.intoCW(false, obj.IP);// 将CW界面离开的信息发送给主机
                }
                else
                {
                    string tip = FindResource("No_connection") as string;
                    TipMessage(1, tip);
                }
            }
        }

        private void MenuItem_Click_3(object sender, RoutedEventArgs e)
        {
            int n = dg_main.SelectedItems.Count;
            Device_Info[] infos = new Device_Info[n];
            // Copies the selected items into an array first, so both tables are changed from one
            // fixed snapshot instead of the live selection. With no selection an empty array is
            // passed.
            dg_main.SelectedItems.CopyTo(infos, 0);
            main_Table.deleteDeives(infos);
            VDevicesTable.DeleteVDInfo(infos);
        }
        private void MenuItem_Click_7(object sender, RoutedEventArgs e)
        {
            // Opens the user update dialog for the selected device. Offline devices only get a
            // No_connection tip. Broadcasting is paused while the dialog is open, and the list is
            // refreshed after it closes.
            if (dg_main.SelectedIndex < 0)
            {
                return;
            }
            Device_Info obj = dg_main.SelectedItem as Device_Info;
            if (obj.Online == false)
            {
                TipMessage(1, FindResource("No_connection") as string);
            }
            else
            {
                UDP.setIsBroadcast(false);
                UpdateWindow_User updateWindow_User = new UpdateWindow_User();
                setOwner(updateWindow_User);
                updateWindow_User.init(obj.IP, obj.AutoName);
                updateWindow_User.ShowDialog();
                UDP.setIsBroadcast(true);
                UDP.refrash();
            }
        }
        #region MyRegion


        private void TipLable_TextChanged(object sender, TextChangedEventArgs e)
        {
            int i = dg_main.Items.Count;
            // Shows the No_search label while the grid has no rows and hides it otherwise.
            if (i == 0)
            {
                TipLable.Visibility = Visibility.Visible;
                TipLable.SetResourceReference(Label.ContentProperty, "No_search");
            }
            else
            {
                TipLable.Visibility = Visibility.Hidden;
            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Publishes the menu item for add_RSWindow. Before this point add_RSWindow does
            // nothing.
            addrs_mite = ite_Addrs;
            Bingd();
            if (Uesr.IsMIDARA_Software() == false)
            {
                // The general-control button is hidden unless the MIDARA software check passes.
                bt_general.Visibility = Visibility.Collapsed;
            }
            VALLALOR_TCPclient.init_TCPclient();
            // Pumps UI messages for 50 ms before isInit is read, so the server menu item and IP
            // list appear only if the client reported it was ready by then.
            Sleep(50);
            if (VALLALOR_TCPclient.isInit)
            {
                ite_FendadexServer.Visibility = Visibility.Visible;
                VALLALOR_TCPclient.Read_Add_IP();
            }

            // The background thread returns at once if QuanJu.inputWindow is already set, so the
            // EQ setup is not repeated. Otherwise it waits 50 ms and runs the setup through
            // Dispatcher.Invoke, because creating windows and changing combo items must happen on
            // the UI thread.
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {

                if (QuanJu.inputWindow != null)
                {
                    return; //防止多次调用

                }
                System.Threading.Thread.Sleep(50);
                Application.Current.Dispatcher.Invoke((new Action(() =>
                {
                    //<--- UI线程
                    LoadingWindow_Dot window_Dot = new LoadingWindow_Dot();
                    window_Dot.showLoadTip_loading();
                    // A short message pump lets the loading window appear before the blocking EQ
                    // setup starts.
                    Sleep(10);
                    QuanJu.InitEQData();

                    init12EQ();
                    window_Dot.closeLoadTip();
                })));

            })).Start();

        }

        /// <summary>
        /// Row indices that main_Table.seachName1 returned for findName. Null means there was no
        /// match.
        /// </summary>
        int[] SeachIndexs;                 //存储搜索结果
        string findName = "";
        int seachIndex = -1;
        /// <summary>
        /// Each call with unchanged text moves to the next match and wraps around. For example,
        /// with matches [2, 5, 9], calls select rows 2, 5 and 9, then 2 again, because the index
        /// resets to -1 once it reaches Length - 1. New text runs a fresh search. Empty text does
        /// nothing. When nothing matches, findName is cleared so the same text is searched again
        /// next time.
        /// </summary>
        public void seachName()
        {
            var txt = FindValue.Text;
            if (txt != "")
            {
                if (findName != txt)
                {
                    findName = txt;            //存储查找值
                    SeachIndexs = main_Table.seachName1(findName);
                    seachIndex = -1;
                }
                if (SeachIndexs != null)
                {
                    if (seachIndex >= SeachIndexs.Length - 1)
                    {
                        seachIndex = -1;
                    }
                    seachIndex++;
                    dg_main.SelectedIndex = SeachIndexs[seachIndex];                   //查找名字
                    dg_main.ScrollIntoView(dg_main.SelectedItem);
                }
                else
                {
                    findName = "";
                    TipMessage(1, FindResource("No_search") as string);       //弹出提示
                }
            }
        }
        #endregion
        private void FindValue_LostFocus(object sender, RoutedEventArgs e)
        {

            // The placeholder tip comes back only when the search box is empty. The search button
            // always reappears.
            if (FindValue.Text == "")
            {
                Find_tip.Visibility = Visibility.Visible;
            }
            FindValue_button.Visibility = Visibility.Visible;
        }

        private void FindValue_GotFocus(object sender, RoutedEventArgs e)
        {
            // Hides the placeholder and the search button while the box has focus.
            if (Find_tip.Visibility == Visibility.Visible)
            {
                Find_tip.Visibility = Visibility.Hidden;
            }
            FindValue_button.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Waits without blocking the UI by pumping the dispatcher until the time has passed, which
        /// keeps the CPU busy. Input and other handlers can run inside the wait, so code calling
        /// Sleep can be re-entered before it returns.
        /// </summary>
        public static void Sleep(int time)
        {
            DateTime waitTime = DateTime.Now.AddMilliseconds(time);
            while (DateTime.Now < waitTime)
            {
                DispatcherHelper.DoEvents();
            }
        }
        /// <summary>
        /// Runs pending dispatcher work now. A Background-priority callback that ends the frame is
        /// queued, then a nested frame is pushed. The frame processes the queued work ahead of that
        /// callback, and PushFrame returns once the callback sets Continue to false.
        /// </summary>
        public static class DispatcherHelper
        {
            [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
            public static void DoEvents()
            {
                DispatcherFrame frame = new DispatcherFrame();
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), frame);
                try
                {
                    Dispatcher.PushFrame(frame);
                }
                catch (System.StackOverflowException ex)
                {
                    System.Console.WriteLine(ex.Message);
                }
            }

            /// <summary>
            /// Ending the nested frame makes PushFrame in DoEvents return. The null return value
            /// satisfies the DispatcherOperationCallback signature.
            /// </summary>
            private static object ExitFrames(object frame)
            {
                ((DispatcherFrame)frame).Continue = false;
                return null;

            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Moves focus to the search box with the caret at the start. If the current cell is a
            // TextBox being edited, editing is ended so the selection can then be cleared.
            FindValue.Focus();
            FindValue.CaretIndex = 0;//光标移到文本头部
            var currCell = dg_main.CurrentCell;//获取活动的单元格
            if (currCell.Item != null) //退出编辑状态，才能取消选择
            {
                if (currCell.Column != null && dg_main.SelectedIndex > -1)
                {
                    FrameworkElement element = currCell.Column.
                     GetCellContent(dg_main.CurrentCell.Item);
                    if (element != null)
                    {
                        DataGridCell cellelement = (DataGridCell)element.Parent;
                        var tb = element as TextBox;
                        if (tb != null)
                        {
                            cellelement.IsEditing = false;//让单元格不处于编辑状态
                        }

                    }
                }

            }

            dg_main.SelectedIndex = -1;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {//单击其他地方后，编辑状态消失
            // A click elsewhere moves focus to find_btn. If a TextBox cell is being edited, the
            // edit is committed, so dg_main_CellEditEnding gets a Commit and can send the new
            // name. Then the selection is cleared.
            find_btn.Focus();
            var currCell = dg_main.CurrentCell;//获取活动的单元格
            if (currCell.Item != null) //退出编辑状态，才能取消选择
            {
                if (currCell.Column != null && dg_main.SelectedIndex > -1)
                {
                    FrameworkElement element = currCell.Column.
                      GetCellContent(dg_main.CurrentCell.Item);
                    if (element != null)
                    {
                        DataGridCell cellelement = (DataGridCell)element.Parent;
                        var tb = element as TextBox;
                        if (tb != null)
                        {
                            dg_main.CommitEdit();    //解决文本框没取消编辑状态问题;解决文本框聚焦而dg_main不取消编辑问题
                        }

                    }
                }

            }

            dg_main.SelectedIndex = -1;

        }

        private void FindValue_KeyDown(object sender, KeyEventArgs e)
        {
            var key = e.Key;
            // Enter runs the search and then moves focus to the search button.
            if (key.ToString() == "Return")
            {
                seachName();
                find_btn.Focus();
            }
        }

        private void dg_main_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter opens the selected device, except while the current cell is being edited, so
            // the Enter that finishes a rename does not also open the device.
            if (e.Key == Key.Return)
            {
                var currCell = dg_main.CurrentCell;//获取活动的单元格
                if (currCell.Item != null) //退出编辑状态，才能取消选择
                {
                    if (currCell.Column != null && dg_main.SelectedIndex > -1)
                    {
                        FrameworkElement element = currCell.Column.
                         GetCellContent(dg_main.CurrentCell.Item);
                        if (element != null)
                        {
                            DataGridCell cellelement = (DataGridCell)element.Parent;
                            if (cellelement.IsEditing)
                            {
                                return;
                            }
                        }

                    }
                }

                MenuItem_Click_1(sender, e);
            }

        }

        private void find_btn_LostFocus(object sender, RoutedEventArgs e)
        {
            // Clearing findName makes the next search query the table again and start from the
            // first match.
            findName = "";
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            // Shows or hides the dgtc_mac, dgtc_ip and dgtc_v columns together, using dgtc_mac's
            // visibility as the current state. The arrow text shows what the next click will do.
            var temp = sender as Button;

            if (dgtc_mac.Visibility == Visibility.Visible)
            {
                dgtc_mac.Visibility = Visibility.Collapsed;
                dgtc_ip.Visibility = Visibility.Collapsed;
                dgtc_v.Visibility = Visibility.Collapsed;
                temp.Content = ">>";
            }
            else
            {
                dgtc_mac.Visibility = Visibility.Visible;
                dgtc_ip.Visibility = Visibility.Visible;
                dgtc_v.Visibility = Visibility.Visible;
                temp.Content = "<<";
            }
        }
        /// <summary>
        /// 添加USB菜单的复制
        /// </summary>
        public static void add_RSWindow(bool isShow)
        {
            // Does nothing before Window_Loaded has set addrs_mite. The item is shown only when
            // isShow is true and the table has no USB device; otherwise it is collapsed.
            if (addrs_mite == null)
            {
                return;
            }
            if (isShow && !MainWindow.main_Table.isHasUSBdevice())
            {
                addrs_mite.Visibility = Visibility.Visible;
            }
            else
            {
                addrs_mite.Visibility = Visibility.Collapsed;
            }
        }
        private void dg_main_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // 修改设备名称
            var txt = e.EditingElement as TextBox;
            // Only committed text edits send a rename. Cancelled edits skip the send but still
            // restore the state at the end.
            if (txt != null && e.EditAction == DataGridEditAction.Commit)
            {

                if (Old_name == txt.Text)
                {
                    return;
                }
                Device_Info info = e.Row.Item as Device_Info;
                // The rename goes to the edited row's IP. The name is cut one character at a time
                // until its Encoding.Default bytes fit in 32, and the shortened text is written
                // back into the cell. The bytes are then padded with zeros to exactly 32. For
                // example, with two bytes per character, a 20-character name (40 bytes) is cut to
                // 16 characters.
                UDP.setSendIP(info.IP);
                var str = txt.Text;
                var G = Encoding.Default.GetBytes(str);
                if (G.Length > 32)
                {
                    do
                    {
                        str = str.Remove(str.Length - 1);
                        G = Encoding.Default.GetBytes(str);
                    } while (G.Length > 32);
                    txt.Text = str;
                }
                UDP.SendStruct(Gongneng.Amend, 0, byteMerger(G, new byte[32 - G.Length]));
                Old_name = txt.Text;
            }
            // Always runs, committed or not, to undo what MenuItem_Click_8 and
            // dg_main_BeginningEdit set: the name column becomes read-only again and broadcasting
            // resumes.
            dgtc_name.IsReadOnly = true;
            UDP.setIsBroadcast(true);
        }
        /// <summary>
        /// The last name sent by dg_main_CellEditEnding.
        /// </summary>
        string Old_name = "";
        private void dg_main_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {

            // Each edit resets Old_name to this placeholder, so the unchanged-name check only
            // skips text equal to it and every other committed name is sent. Broadcasting is
            // paused until dg_main_CellEditEnding resumes it.
            Old_name = "----------------------------------------------";
            UDP.setIsBroadcast(false);

        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // Each time the main window is activated again, for example after cw or another dialog
            // closes, these refresh and group flags are reset.
            UDP.isRefresh = false;
            SoftwareTool.IsNoACK10 = false;
            GroupTool.resetCH_Groupeds();

        }

        public static void setOwner(Window w)//获取激活的窗体                                 
        {
            // The owner is the first active window in the application. If no window is active,
            // Owner stays unset, which is why TipMessage checks for null.
            foreach (Window window in App.Current.Windows)
            {
                if (window.IsActive == true)
                {
                    w.Owner = window;
                    break;
                }
            }                      //获取激活的窗体       
        }
        public void setBaudRates()
        {
            // Needs an open RS485 serial port and returns otherwise.
            if (UDP.Rs485.serialPort == null || !UDP.Rs485.serialPort.IsOpen)
            {
                return;
            }
            Window_Combox window_Combox = new Window_Combox();
            int index = 0;
            // Finds the index of the port's current rate, keeping the last match. If there is no
            // match, it stays 0.
            for (int i = 0; i < UDP.Rs485.BaudRates.Length; i++)
            {
                if (UDP.Rs485.BaudRates[i] == UDP.Rs485.serialPort.BaudRate)
                {
                    index = i;
                }
            }

            var i1 = window_Combox.showComboxW(Mi_BaudRate.Header.ToString(),
                index, UDP.Rs485.BaudRates.ToList());
            // When a different rate is chosen, loop sending stops. The change command carrying the
            // new rate is sent once at every listed rate, 60 ms apart, so it goes out at whatever
            // rate the device currently uses. After a 100 ms pause the port switches to the new
            // rate.
            if (index != i1)
            {
                UDP.Rs485.isLoopSend = false;
                usart_baudatrs usart_Baud = new usart_baudatrs();
                usart_Baud.usart_baudatr = UDP.Rs485.BaudRates[i1];
                UDP.Rs485.BaudRate_Index = i1;
                for (int i = 0; i < UDP.Rs485.BaudRates.Length; i++)
                {
                    UDP.Rs485.serialPort.BaudRate = UDP.Rs485.BaudRates[i];
                    UDP.Rs485.SendStruct(Gongneng.rs485_Brt_change_code, 0, usart_Baud);
                    Sleep(60);

                }
                Sleep(100);
                UDP.Rs485.serialPort.BaudRate = UDP.Rs485.BaudRates[i1];
                // Indices above 8 get a 40 ms wait and the rest 20 ms. For example, index 9 gives
                // 40 and index 8 gives 20.
                if (i1 > 8)
                {
                    UDP.Rs485.waitDelay = 40;

                }
                else
                {
                    UDP.Rs485.waitDelay = 20;
                }
                TipMessage(2,"successful");
                UDP.Rs485.isLoopSend = true;

            }
        }
        public void Bingd()
        {
            // Links four menu check marks two-way to QuanJu.Basic1 through fromat_radio. MI_zh
            // uses Language with parameter 1, MI_en Language with 2, MI_tm1 Theme with 1, and
            // MI_tm2 Theme with 2.
            var bind = new Binding("Language") { Source = QuanJu.Basic1 };
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Converter = new fromat_radio();
            bind.ConverterParameter = 1;
            MI_zh.SetBinding(MenuItem.IsCheckedProperty, bind);

            var bind1 = new Binding("Language") { Source = QuanJu.Basic1 };
            bind1.Mode = BindingMode.TwoWay;
            bind1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind1.Converter = new fromat_radio();
            bind1.ConverterParameter = 2;
            MI_en.SetBinding(MenuItem.IsCheckedProperty, bind1);

            var bind2 = new Binding("Theme") { Source = QuanJu.Basic1 };
            bind2.Mode = BindingMode.TwoWay;
            bind2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind2.Converter = new fromat_radio();
            bind2.ConverterParameter = 1;
            MI_tm1.SetBinding(MenuItem.IsCheckedProperty, bind2);

            var bind3 = new Binding("Theme") { Source = QuanJu.Basic1 };
            bind3.Mode = BindingMode.TwoWay;
            bind3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind3.Converter = new fromat_radio();
            bind3.ConverterParameter = 2;
            MI_tm2.SetBinding(MenuItem.IsCheckedProperty, bind3);

        }

        private void MenuItem_Click_8(object sender, RoutedEventArgs e)
        {
            // Starts renaming the current cell. The name column is made editable, and if selecting
            // the cell throws, it is made read-only again. Then the cell is focused and editing
            // begins. dg_main_CellEditEnding restores read-only afterwards.
            var currCell = dg_main.CurrentCell;//获取活动的单元格
            if (currCell.Item != null)
            {
                if (currCell.Column != null && dg_main.SelectedIndex > -1)
                {
                    FrameworkElement element = currCell.Column.
                      GetCellContent(dg_main.CurrentCell.Item);
                    if (element != null)
                    {
                        DataGridCell cellelement = (DataGridCell)element.Parent;
                        if (cellelement != null)
                        {
                            dgtc_name.IsReadOnly = false;
                            try
                            {
                                cellelement.IsSelected = true;
                            }
                            catch (Exception)
                            {
                                dgtc_name.IsReadOnly = true;
                            }
                            cellelement.Focus();//编辑状态
                            dg_main.BeginEdit();

                        }
                    }

                }
            }
        }

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
        }

        public void updateSynModel(string name)
        {

            // Overwrites bytes 16 to 31 of a chosen data file with the name's bytes and saves the
            // result as .txt. Names longer than 16 bytes are cut; shorter ones are zero-filled.
            // For example, a 5-byte name fills bytes 16 to 20 and zeros 21 to 31.
            byte[] Syndata = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");
            Console.WriteLine(Encoding.Default.GetString(Syndata, 16, 32) + " 修改同步数据  " + Syndata.Length);
            byte[] n1 = Encoding.Default.GetBytes(name);
            for (int i = 0; i < 16; i++)
            {
                if (n1.Length > i)
                {
                    Syndata[16 + i] = n1[i];
                }
                else
                {
                    Syndata[16 + i] = 0;
                }
            }
            Clipboard.Savedata_Stream(Syndata, "txt", "(*.txt)|*.txt");
        }
        public void updateSynModel1(string mode)
        {

            // Writes up to the first 5 bytes of mode into offsets 2 to 6. Unlike updateSynModel
            // there is no zero fill, so a shorter mode leaves the rest of those bytes unchanged.
            byte[] Syndata = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");
            byte[] n1 = Encoding.Default.GetBytes(mode);
            for (int i = 0; i < 5; i++)
            {
                if (n1.Length > i)
                {
                    Syndata[2 + i] = n1[i];
                }
            }
            Console.WriteLine(Encoding.Default.GetString(Syndata, 0, 32));
            Clipboard.Savedata_Stream(Syndata, "txt", "(*.txt)|*.txt");
        }
        public void updateSyn16VN(string name)
        {
            // Writes up to 16 name bytes at the start of the file without zero fill and saves it
            // as .sd.
            byte[] Syndata = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");

            byte[] n1 = Encoding.Default.GetBytes(name);
            for (int i = 0; i < 16; i++)
            {
                if (n1.Length > i)
                {
                    Syndata[i] = n1[i];
                }
            }

            Console.WriteLine(Marshal.SizeOf(typeof(Synchronous_data_hs13)) + " --1--  " + Syndata.Length);
            Clipboard.Savedata_Stream(Syndata, "sd", "(*.sd)|*.sd");
        }
        public void Q12D_old2new()
        {
            // Two files are opened: the first must be exactly the size of Syncdata_400_100 and the
            // second exactly the size of Syncdata_Q12D. If either size differs, nothing is saved.
            byte[] Syndata = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");

            if (Marshal.SizeOf(typeof(Syncdata_400_100)) == Syndata.Length)
            {
                Syncdata_400_100 q12D1 = (Syncdata_400_100)UDP_tool.BytesToStuct(Syndata, typeof(Syncdata_400_100));  //旧格式

                byte[] Syndata1 = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");
                if (Marshal.SizeOf(typeof(Syncdata_Q12D)) == Syndata1.Length)      //新格式
                {
                    Syncdata_Q12D q12D = (Syncdata_Q12D)UDP_tool.BytesToStuct(Syndata1, typeof(Syncdata_Q12D));

                    // Only the listed input EQ fields and, for outputs 0 to 2, the listed output
                    // fields are taken from the first file. Every other field keeps the second
                    // file's values before it is saved as .sd.
                    q12D.Input.EQ5_xianlu = q12D1.Input.EQ5_xianlu;
                    q12D.Input.EQ5_huatong1 = q12D1.Input.EQ5_huatong1;
                    q12D.Input.EQ5_huatong2 = q12D1.Input.EQ5_huatong2;
                    for (int i = 0; i < 3; i++)
                    {
                        q12D.Outs[i].EQ5_out = q12D1.Outs[i].EQ5_out;
                        q12D.Outs[i].vol_out = q12D1.Outs[i].vol_out;

                        q12D.Outs[i].Inverted_data_out = q12D1.Outs[i].Inverted_data_out;

                        q12D.Outs[i].delay_out = q12D1.Outs[i].delay_out;
                        q12D.Outs[i].maxV = q12D1.Outs[i].maxV;
                        q12D.Outs[i].peak_data_out = q12D1.Outs[i].peak_data_out;
                        q12D.Outs[i].mute_out = q12D1.Outs[i].mute_out;
                    }
                    Syndata1 = UDP_tool.StructToBytes(q12D);


                    Clipboard.Savedata_Stream(Syndata1, "sd", "(*.sd)|*.sd");
                }
            }
        }

        private void MenuItem_Click_IOS(object sender, RoutedEventArgs e)
        {
            // Opens the mirror-data window for the selected online device with its IP, AutoName
            // and FlowNum. Broadcasting is paused while it is open, and the list is refreshed
            // after it closes.
            if (dg_main.SelectedIndex < 0)
            {
                return;
            }
            Device_Info obj = dg_main.SelectedItem as Device_Info;
            if (obj.Online == false)
            {
                TipMessage(1, FindResource("No_connection") as string);
            }
            else
            {
                UDP.setIsBroadcast(false);
                Mirror_DataWindow mirror = new Mirror_DataWindow();
                setOwner(mirror);
                mirror.init(obj.IP, obj.AutoName, obj.FlowNum);
                mirror.ShowDialog();
                UDP.setIsBroadcast(true);
                UDP.refrash();
            }

        }

        private void MenuItem_Details_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the update and mirror items, device details open without an online check.
            if (dg_main.SelectedIndex < 0)
            {
                return;
            }


            Device_Info info = dg_main.SelectedItem as Device_Info;
            DeviceDetailsWindow deviceDetailsWindow = new DeviceDetailsWindow();
            setOwner(deviceDetailsWindow);
            deviceDetailsWindow.ShowWindow(info);
        }

        private void Button_TY_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            // These buttons are told apart by Name rather than Tag. Several of them repeat actions
            // from Button_Click_1 and MenuItem_Click, including pausing broadcasting around the
            // designer and remote-device dialogs.
            switch (btn.Name)
            {
                case "bt_about":
                    AboutWindow aboutWindow = new AboutWindow();
                    setOwner(aboutWindow);
                    aboutWindow.ShowDialog();
                    break;
                case "bt_groups":
                    UDP.setIsBroadcast(false);
                    DesignerWindow designerWindow = new DesignerWindow();
                    Hide();
                    designerWindow.ShowDialog();
                    UDP.setIsBroadcast(true);
                    Show();
                    break;
                case "bt_set":
                    FrameWindow frameWindow = new FrameWindow();
                    frameWindow.showAppSetPage();
                    break;
                case "bt_reftesh":
                    btn.IsEnabled = false;
                    UDP.refrash();   //设备刷新
                    UDP.Rs485.RefrashState();
                    UDP.Rs485.Sendrefrash_RS485();
                    btn.IsEnabled = true;
                    break;
                case "bt_remote":
                    UDP.setIsBroadcast(false);
                    RemoteDeviceWindow remote = new RemoteDeviceWindow();
                    setOwner(remote);
                    remote.ShowDialog();
                    UDP.setIsBroadcast(true);
                    break;
            }
        }
    }
}
