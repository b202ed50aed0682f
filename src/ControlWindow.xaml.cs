/*
 * Builds and runs the device control window. Each setCH call clears the informations, liuchengtu
 * and liuchengtu1 panels and fills them with one info view and with input and output flow-chart
 * controls, picked by quanju1.Basic.ModeNumber or by the FlowNum letter. It then rebuilds the
 * preset page, applies rank-based tab visibility and binds the lock and power checkboxes to
 * QuanJu.MyRankS. Closing starts in Button_Click. Unless Uesr.IsMIDARA_Software() or
 * QuanJu.TestFalge holds, close_save asks the device for its current state on a worker thread,
 * compares it with QuanJu.Initial_Sync and may prompt about saving before it closes the window.
 * OnClosing always cancels the close: it resets shared QuanJu state, closes the other windows and
 * hides this one.
 */
using static 上位机控制程序1.Struct_test;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media.Animation;

namespace 上位机控制程序1
{
    /// <summary>
    /// ControlWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ControlWindow : Window
    {
        Grid allInputgrid = new Grid(), Out_grid = new Grid();
        TabItem alltabitem = new TabItem(), Out_tabitem = new TabItem();
        Page.Information information = new Page.Information();
        MyWindows.Save_Recall_Window srw;
        /// <summary>
        /// Preset page that loadPages creates again on every setCH call. The "preset" command
        /// checks it for null because that command can arrive before setCH has run.
        /// </summary>
        Mypages.PresetPage PrePage;
        /// <summary>
        /// QuanJu instance whose Basic member supplies the values that pick the views and tabs:
        /// ModeNumber, FlowNum, OutTDNum, RunNum and isTestModle.
        /// </summary>
        QuanJu quanju1 = new QuanJu();

        /// <summary>
        /// Stays true until setFirst runs once, so only the first setCH call on this instance makes
        /// the MainWindow.Sleep(100) call.
        /// </summary>
        public bool first_show = true;
        public ControlWindow()
        {
            InitializeComponent();
            // Binds the window to itself, so XAML bindings that name no source resolve against
            // this window's public members.
            DataContext = this;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        /// <summary>
        /// Pumps the current dispatcher in place. It queues ExitFrames at Background priority, then
        /// pushes a nested frame. The frame processes all queued work of higher priority, and when
        /// ExitFrames finally runs it ends the frame and control returns to the caller.
        /// </summary>
        public static void DoEvents()
        {
            System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
            //  这里指定DispatcherPriority为Background,可以让Dispatcher在所有UI操作完成后Invoke委托
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Windows.Threading.DispatcherOperationCallback(ExitFrames), frame);
            // Dispatcher.PushFrame throws InvalidOperationException when dispatcher processing is
            // disabled or the dispatcher has shut down. That exception is swallowed, so the caller
            // carries on without pumping.
            try
            {
                System.Windows.Threading.Dispatcher.PushFrame(frame);
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Callback queued by DoEvents. Setting Continue to false makes the nested frame's loop
        /// exit after this callback returns; the return value is not used.
        /// </summary>
        private static object ExitFrames(object frame)
        {
            ((System.Windows.Threading.DispatcherFrame)frame).Continue = false;

            return null;
        }

        private void tabControl_Selected(object sender, SelectionChangedEventArgs e)     //选项卡切换事件
        {
            TabItem currentTabItem = (tabcontrol as TabControl).SelectedItem as TabItem;
            // SelectedItem can be null here because MenuItem_Click briefly sets SelectedIndex to
            // -1 when the rank changes.
            if (currentTabItem == null)
                return;

            string whichTabControl = currentTabItem.Header as String;

        }


        /// <summary>
        /// Dispatches on the button's Tag: "h1" closes the window, "h3" minimizes it, and any other
        /// tag toggles between maximized and normal.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            if (bt.Tag.ToString() == "h1")
            {

                // Clears Udp.UDP.isRefresh and resets RunNum before either close path runs. The
                // Remote_down command clears the same flag around its modal dialog and sets it
                // back afterwards.
                Udp.UDP.isRefresh = false;
                quanju1.Basic.RunNum = 0;
                // In MIDARA software or in test mode the window closes at once, with no device
                // sync and no save prompt. Otherwise close_save does the device round trip and
                // closes the window itself when it finishes.
                if (Uesr.IsMIDARA_Software() || QuanJu.TestFalge)
                {
                    // Closes the virtual save data and clears the links, then selects tab 0 so the
                    // hidden window starts on the first tab when it is next shown.
                    Virtuals.VirtualTool.CloseSaveData();
                    LinkFunction.Clear_Link();
                    this.tabcontrol.SelectedIndex = 0;
                   
                    // Close goes through OnClosing, which cancels it and hides the window instead.
                    this.Close();
                    return;
                }
                else
                {
                    close_save();
                }
            }
            else if (bt.Tag.ToString() == "h3")
                this.WindowState = WindowState.Minimized;
            else
            {
                // Only the restore branch changes the margin and glyph here. Going to maximized is
                // handled in contrlWindow_SizeChanged, which applies the taskbar margin and the
                // maximized glyph.
                if (this.WindowState != WindowState.Maximized)
                    this.WindowState = WindowState.Maximized;
                else
                {
                    this.WindowState = WindowState.Normal;
                    // Undoes the taskbar margin that contrlWindow_SizeChanged applied while the
                    // window was maximized.
                    this.grid_main.Margin = new Thickness(0);
                    bt.Content = "◻";
                }
            }
        }

        /// <summary>
        /// Moves focus to btnM, then starts a window drag.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            btnM.Focus();
            // DragMove throws InvalidOperationException when the left mouse button is not pressed.
            // The empty catch ignores that and any other failure.
            try
            {
                DragMove();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Binds the language and theme menu checks when the window loads. Demo data is loaded only
        /// in test mode and only when the device is not virtual.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Bingd();
            if (QuanJu.TestFalge && (!Uesr.IsVirtualDevice()))
            {
                DemoData.setDemo();
            }
        }
        /// <summary>
        /// Makes a one-time pause on the first call and does nothing on later calls.
        /// </summary>
        public void setFirst()
        {
            if (first_show)
            {
                first_show = false;
                MainWindow.Sleep(100);
            }
        }
        /// <summary>
        /// Rebuilds every device-dependent part of the window, in an order that matters. The panels
        /// are cleared first so repeated calls don't stack views. Both checkboxes are re-enabled,
        /// and the flow-chart methods may then disable them. Rank_set runs afterwards because it
        /// decides whether to bind each checkbox by reading its IsEnabled.
        /// </summary>
        public void setCH()
        {
            setFirst();
            informations.Children.Clear();
            liuchengtu.Children.Clear();
            liuchengtu1.Children.Clear();
            // Assigning a local value replaces the OneWay binding that Rank_set attached on an
            // earlier call, so each call starts with both checkboxes plainly enabled.
            infoBar.cb_sock.IsEnabled = true;
            infoBar.cb_power.IsEnabled = true;
            // Devices without flow data are chosen by mode number; devices with flow data are
            // chosen by flow letter in setFlowChart2.
            if (!Uesr.IsHasFlow())
            {
                setFlowChart1();
            }
            else
            {
                setFlowChart2();
            }
            loadPages();

            Rank_set();
            readFile();
        }

        /// <summary>
        /// Each case adds one info control to informations, one input chart to liuchengtu and one
        /// output chart to liuchengtu1. Any mode number not listed falls to the default 4-to-4
        /// layout.
        /// </summary>
        private void setFlowChart1()
        {
            switch (quanju1.Basic.ModeNumber)
            {
                case 102://1-to-2
                    Informations.IFT1To2 IFT1 = new Informations.IFT1To2();
                    informations.Children.Add(IFT1);
                    FlowChart.CH1To2_input CH1 = new FlowChart.CH1To2_input();
                    liuchengtu.Children.Add(CH1);
                    FlowChart.CH1To2_output CH2 = new FlowChart.CH1To2_output();
                    liuchengtu1.Children.Add(CH2); break;
                case 103: //1-to-3
                    // Mode 103 disables the lock checkbox, so Rank_set leaves it unbound and it
                    // stays disabled.
                    infoBar.cb_sock.IsEnabled = false;
                    // Both branches use the same IF1To3 info view. Uesr.isDVN_Number(0) only
                    // chooses between the Charge400_100 charts and the CH1To3 charts.
                    if (Uesr.isDVN_Number(0))
                    {
                        Informations.IF1To3 IF = new Informations.IF1To3();
                        informations.Children.Add(IF);
                        FlowChart.Charge400_100_input F = new FlowChart.Charge400_100_input();
                        liuchengtu.Children.Add(F);
                        FlowChart.Charge400_100_output F1 = new FlowChart.Charge400_100_output();
                        liuchengtu1.Children.Add(F1);
                    }
                    else
                    {
                        Informations.IF1To3 IF = new Informations.IF1To3();
                        informations.Children.Add(IF);
                        FlowChart.CH1To3_input F = new FlowChart.CH1To3_input();
                        liuchengtu.Children.Add(F);
                        FlowChart.CH1To3_output F1 = new FlowChart.CH1To3_output();
                        liuchengtu1.Children.Add(F1);
                    }
                    break;
                case 203://2-to-3
                    Informations.IFT2To3 IFT3 = new Informations.IFT2To3();
                    informations.Children.Add(IFT3);
                    FlowChart.CH2To3_input CH3 = new FlowChart.CH2To3_input();
                    liuchengtu.Children.Add(CH3);
                    FlowChart.CH2To3_output CH4 = new FlowChart.CH2To3_output();
                    liuchengtu1.Children.Add(CH4);
                    break;
                case 808://8-to-8
                    // Creates a new Page.Information for this mode rather than reusing the
                    // information field.
                    Page.Information IF2 = new Page.Information();
                    informations.Children.Add(IF2);
                    FlowChart.CH8To8_User C8 = new FlowChart.CH8To8_User();
                    liuchengtu.Children.Add(C8);
                    FlowChart.Ch8To8 C81 = new FlowChart.Ch8To8();
                    liuchengtu1.Children.Add(C81);
                    break;

                default:
                    // Uesr.ISVN(112) selects the 114-series views; every other unlisted mode gets
                    // the generic 4-to-4 views.
                    if (Uesr.ISVN(112))
                    {
                        Informations.IFT44_MIDARA IIAG = new Informations.IFT44_MIDARA();
                        informations.Children.Add(IIAG);
                        FlowChart.Flow114.CH4To4_input_114 input114 = new FlowChart.Flow114.CH4To4_input_114();
                        liuchengtu.Children.Add(input114);
                        FlowChart.Flow114.CH4To4_output_114 output114 = new FlowChart.Flow114.CH4To4_output_114();
                        liuchengtu1.Children.Add(output114);
                    }
                    else
                    {
                        Informations.IFT44 IFT4 = new Informations.IFT44();
                        informations.Children.Add(IFT4);
                        FlowChart.CH4To4_input input44 = new FlowChart.CH4To4_input();
                        liuchengtu.Children.Add(input44);
                        FlowChart.CH4To4_output output44 = new FlowChart.CH4To4_output();
                        liuchengtu1.Children.Add(output44);
                    }
                    break;
            }
        }

        /// <summary>
        /// Whole devices are matched on uppercase flow letters and other devices on lowercase
        /// letters. A letter with no case adds nothing, so the panels stay empty after setCH
        /// cleared them.
        /// </summary>
        private void setFlowChart2()
        {
            if (Uesr.IsWhole())
            {
                switch (quanju1.Basic.FlowNum)
                {
                    case "A": //MIX-4X4-A
                        Informations.IFT44 IFT4 = new Informations.IFT44();
                        informations.Children.Add(IFT4);
                        FlowChart.CH4To4_input CH1 = new FlowChart.CH4To4_input();
                        liuchengtu.Children.Add(CH1);
                        FlowChart.CH4To4_output CH2 = new FlowChart.CH4To4_output();
                        liuchengtu1.Children.Add(CH2);
                        break;
                    case "B": //MIX-4X4-B
                        // The version checks run in this order, so the 117 branch wins over the
                        // 116 branch, and without 115 the 114-series views are used.
                        if (Uesr.ISVN(115))
                        {
                            if (Uesr.ISVN(117))
                            {
                                UserControl main_Whole = new MainViews.Main_Whole();
                                // Main_Whole is made first and is replaced by Main_Whole_Special
                                // only when SoftwareTool.IsFixedMinGain() returns true.
                                if (MyTool.SoftwareTool.IsFixedMinGain())
                                {
                                    main_Whole = new MainViews.Main_Whole_Special();
                                }

                                informations.Children.Add(main_Whole);
                                FlowChart.IXRATRA.IxratraInput_117 ixratraInput117 = new FlowChart.IXRATRA.IxratraInput_117();
                                liuchengtu.Children.Add(ixratraInput117);
                                FlowChart.IXRATRA.IxratraOutput_117 ixratraOutput117 = new FlowChart.IXRATRA.IxratraOutput_117();
                                liuchengtu1.Children.Add(ixratraOutput117);
                            }
                            else if (Uesr.ISVN(116))
                            {
                                Informations.IFT44 ift441011 = new Informations.IFT44();
                                informations.Children.Add(ift441011);
                                FlowChart.CH4To4_input_MIDARA ch4To4InputMidara = new FlowChart.CH4To4_input_MIDARA();
                                liuchengtu.Children.Add(ch4To4InputMidara);
                                FlowChart.Flow116.CH4To4_output_116 ch4To4Output116 = new FlowChart.Flow116.CH4To4_output_116();
                                liuchengtu1.Children.Add(ch4To4Output116);

                            }
                            else
                            {
                                Informations.IFT44 Ift4_1011 = new Informations.IFT44();
                                informations.Children.Add(Ift4_1011);
                                FlowChart.CH4To4_input_MIDARA ch4To4InputMidara1 = new FlowChart.CH4To4_input_MIDARA();
                                liuchengtu.Children.Add(ch4To4InputMidara1);
                                FlowChart.CH4To4_output_MIDARA ch4To4OutputMidara = new FlowChart.CH4To4_output_MIDARA();
                                liuchengtu1.Children.Add(ch4To4OutputMidara);
                            }
                        }
                        else
                        {
                            Informations.IFT44_MIDARA iiAG = new Informations.IFT44_MIDARA();
                            informations.Children.Add(iiAG);
                            FlowChart.Flow114.CH4To4_input_114 ch4To4InputAG = new FlowChart.Flow114.CH4To4_input_114();
                            liuchengtu.Children.Add(ch4To4InputAG);
                            FlowChart.Flow114.CH4To4_output_114 ch4To4OutputAG = new FlowChart.Flow114.CH4To4_output_114();
                            liuchengtu1.Children.Add(ch4To4OutputAG);
                        }
                        break;
                    case "C": //MIX-CH4X4-C
                        Informations.IFT44 ft4 = new Informations.IFT44();
                        informations.Children.Add(ft4);
                        FlowChart.Device_DK_Input deviceDkInput = new FlowChart.Device_DK_Input();
                        liuchengtu.Children.Add(deviceDkInput);
                        FlowChart.Device_DK_Output deviceDkOutput = new FlowChart.Device_DK_Output();
                        liuchengtu1.Children.Add(deviceDkOutput);
                        break;
                    case "D": //MIX-CH4X4-D
                        Informations.IFT44 Ift4 = new Informations.IFT44();
                        informations.Children.Add(Ift4);
                        FlowChart.IXRATRA.Ixratra44Input IxratraIn44 = new FlowChart.IXRATRA.Ixratra44Input();
                        liuchengtu.Children.Add(IxratraIn44);
                        FlowChart.IXRATRA.Ixratra44Output IxratraOut44 = new FlowChart.IXRATRA.Ixratra44Output();
                        liuchengtu1.Children.Add(IxratraOut44);

                        break;
                    case "E": //MIX-CH4X4-E
                        // Flow E disables the lock checkbox; Rank_set then leaves it unbound.
                        infoBar.cb_sock.IsEnabled = false;
                        Informations.IFT44 ift4 = new Informations.IFT44();
                        informations.Children.Add(ift4);
                        FlowChart.HS.Device_RENTANIX_Input deviceRentanixInput = new FlowChart.HS.Device_RENTANIX_Input();
                        liuchengtu.Children.Add(deviceRentanixInput);
                        FlowChart.HS.Device_RENTANIX_Output deviceRentanixOutput = new FlowChart.HS.Device_RENTANIX_Output();
                        liuchengtu1.Children.Add(deviceRentanixOutput);
                        break;
                    case "F": //MIX-CH4X4-F
                        Informations.IFT44 ift44 = new Informations.IFT44();
                        informations.Children.Add(ift44);
                        FlowChart.Flow117.Whole1701_Input_117 whole1701Input = new FlowChart.Flow117.Whole1701_Input_117();
                        liuchengtu.Children.Add(whole1701Input);
                        FlowChart.Flow117.Whole1701_Output_117 whole1701Output = new FlowChart.Flow117.Whole1701_Output_117();
                        liuchengtu1.Children.Add(whole1701Output);
                        break;
                    case "G": //MIX-CH4X4-G
                        UserControl main_Whole_GR = new MainViews.Main_Whole();
                        informations.Children.Add(main_Whole_GR);
                        FlowChart.IXRATRA.IxratraInput_117 ixratraInput117_GR = new FlowChart.IXRATRA.IxratraInput_117();
                        liuchengtu.Children.Add(ixratraInput117_GR);
                        FlowChart.IXRATRA.IxratraOutput_117 ixratraOutput117_GR = new FlowChart.IXRATRA.IxratraOutput_117();
                        liuchengtu1.Children.Add(ixratraOutput117_GR);
                        break;
                    case "H":
                        UserControl main_Whole_H = new MainViews.Main_Whole();
                        informations.Children.Add(main_Whole_H);
                        FlowChart.IXRATRA.IxratraInput_117 ixratraInput117_H = new FlowChart.IXRATRA.IxratraInput_117();
                        liuchengtu.Children.Add(ixratraInput117_H);
                        FlowChart.Fentetro.FentetroOutput_118 fentetroOutput118 = new FlowChart.Fentetro.FentetroOutput_118();
                        liuchengtu1.Children.Add(fentetroOutput118);
                        break;
                    case "I":
                    case "J":
                        if (quanju1.Basic.FlowNum == "J")
                        {
                            infoBar.cb_power.IsEnabled = false;
                        }
                        UserControl mainGalvemexR7 = new MainViews.Main_GALVEMEX();
                        informations.Children.Add(mainGalvemexR7);
                        FlowChart.Flow118.GALVEMEX_Flow_in GALVEMEX_Flow_in = new FlowChart.Flow118.GALVEMEX_Flow_in();
                        liuchengtu.Children.Add(GALVEMEX_Flow_in);
                        FlowChart.Flow118.GALVEMEX_Flow_out yscstFlowOut = new FlowChart.Flow118.GALVEMEX_Flow_out();
                        liuchengtu1.Children.Add(yscstFlowOut);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Non-whole flows start with the lock checkbox disabled. Cases d, h and i turn it
                // back on, so only those flows get a lock binding in Rank_set.
                infoBar.cb_sock.IsEnabled = false;
                switch (quanju1.Basic.FlowNum)
                {
                    case "a":
                        Informations.IF1To3 if1To3A = new Informations.IF1To3();
                        informations.Children.Add(if1To3A);
                        UserControl inputA;
                        if (Uesr.ISVN(116))
                            inputA = new FlowChart.Flow116.Q12D_input();
                        else
                            inputA = new FlowChart.Charge400_100_input();
                        liuchengtu.Children.Add(inputA);
                        FlowChart.Charge400_100_output outputA = new FlowChart.Charge400_100_output();
                        liuchengtu1.Children.Add(outputA);
                        break;
                    case "b":
                        UserControl infoB;
                        // Example: with OutTDNum 2, flow b shows IF1To1_2; any other channel count
                        // shows IF1To3. The CH1To3 charts are used either way.
                        if (quanju1.Basic.OutTDNum == 2)
                            infoB = new Informations.IF1To1_2();
                        else
                            infoB = new Informations.IF1To3();
                        informations.Children.Add(infoB);
                        FlowChart.CH1To3_input inputB = new FlowChart.CH1To3_input();
                        liuchengtu.Children.Add(inputB);
                        FlowChart.CH1To3_output outputB = new FlowChart.CH1To3_output();
                        liuchengtu1.Children.Add(outputB);
                        break;
                    case "c":
                        Informations.IFT1To2 ift1To2C = new Informations.IFT1To2();
                        informations.Children.Add(ift1To2C);
                        FlowChart.CH1To2_input inputC = new FlowChart.CH1To2_input();
                        liuchengtu.Children.Add(inputC);
                        FlowChart.CH1To2_output outputC = new FlowChart.CH1To2_output();
                        liuchengtu1.Children.Add(outputC);
                        break;
                    case "d":
                        infoBar.cb_sock.IsEnabled = true;
                        Informations.IFT2To3 ift2To3D = new Informations.IFT2To3();
                        informations.Children.Add(ift2To3D);
                        FlowChart.CH2To3_input inputD = new FlowChart.CH2To3_input();
                        liuchengtu.Children.Add(inputD);
                        FlowChart.CH2To3_output outputD = new FlowChart.CH2To3_output();
                        liuchengtu1.Children.Add(outputD);
                        break;
                    case "e":
                        Informations.IF1To3 if1To3E = new Informations.IF1To3();
                        informations.Children.Add(if1To3E);
                        FlowChart.APF.BetaThree13_in inputE = new FlowChart.APF.BetaThree13_in();
                        liuchengtu.Children.Add(inputE);
                        FlowChart.APF.BetaThree13_out outputE = new FlowChart.APF.BetaThree13_out();
                        liuchengtu1.Children.Add(outputE);
                        break;
                    case "f":
                        // The IF1To1_2 assigned here is always replaced by one of the two branches
                        // below.
                        UserControl infoF = new Informations.IF1To1_2();
                        if (Uesr.ISVN(117))
                            infoF = new MainViews.Main_UniversalActive();
                        else
                            infoF = new Informations.IF1To1_2();
                        informations.Children.Add(infoF);
                        FlowChart.Flow116.CH1To2_input_116 inputF = new FlowChart.Flow116.CH1To2_input_116();
                        liuchengtu.Children.Add(inputF);
                        FlowChart.Flow116.CH1To2_output_116 outputF = new FlowChart.Flow116.CH1To2_output_116();
                        liuchengtu1.Children.Add(outputF);
                        break;
                    case "g":
                        Informations.IF1To1_2 infoG = new Informations.IF1To1_2();
                        informations.Children.Add(infoG);
                        FlowChart.HS.Device_g_Input inputG = new FlowChart.HS.Device_g_Input();
                        liuchengtu.Children.Add(inputG);
                        FlowChart.Flow116.CH1To2_output_116 outputG = new FlowChart.Flow116.CH1To2_output_116();
                        liuchengtu1.Children.Add(outputG);
                        break;
                    case "h":
                        infoBar.cb_sock.IsEnabled = true;
                        UserControl infoH = new MainViews.Main_UniversalActive();
                        informations.Children.Add(infoH);
                        FlowChart.Flow117.UniversalActive_Input_117 inputH = new FlowChart.Flow117.UniversalActive_Input_117();
                        liuchengtu.Children.Add(inputH);
                        FlowChart.Flow117.UniversalActive_Output117 outputH = new FlowChart.Flow117.UniversalActive_Output117();
                        liuchengtu1.Children.Add(outputH);
                        break;
                    case "i":
                        infoBar.cb_sock.IsEnabled = true;
                        UserControl infoI = new MainViews.Main_LT110C_A();
                        informations.Children.Add(infoI);
                        FlowChart.HS.LT110C_A_Input inputI = new FlowChart.HS.LT110C_A_Input();
                        liuchengtu.Children.Add(inputI);
                        FlowChart.HS.LT110C_A_Output outputI = new FlowChart.HS.LT110C_A_Output();
                        liuchengtu1.Children.Add(outputI);
                        break;
                    case "j":
                        UserControl infoJ = new MainViews.Main_M_One();
                        informations.Children.Add(infoJ);
                        FlowChart.HS.HSM_One_Input inputJ = new FlowChart.HS.HSM_One_Input();
                        liuchengtu.Children.Add(inputJ);
                        FlowChart.Flow116.CH1To2_output_116 outputJ = new FlowChart.Flow116.CH1To2_output_116();
                        liuchengtu1.Children.Add(outputJ);
                        break;
                    case "k":
                        UserControl infoK = new MainViews.Main_Flow_k();
                        informations.Children.Add(infoK);
                        // Flow k fills only the info panel and the input chart, leaving
                        // liuchengtu1 empty. Rank_set collapses that second tab for flow k.
                        UserControl flowK = new FlowChart.Flow118.FlowLND();
                        liuchengtu.Children.Add(flowK);
                        break;
                    case "l":
                        UserControl infoL = new MainViews.Main_UniversalActive();
                        informations.Children.Add(infoL);
                        FlowChart.HS.AT1800D_Input inputL = new FlowChart.HS.AT1800D_Input();
                        liuchengtu.Children.Add(inputL);
                        FlowChart.HS.AT1800D_Output outputL = new FlowChart.HS.AT1800D_Output();
                        liuchengtu1.Children.Add(outputL);
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Wraps a new PresetPage in a new Frame on every call and keeps it in PrePage. The tab
        /// content is cleared before the new frame is assigned.
        /// </summary>
        public void loadPages()
        {
            Frame gridFrame = new Frame();
            PrePage = new Mypages.PresetPage();
            gridFrame.Content = PrePage;
            TI_preset.Content = null;
            TI_preset.Content = gridFrame;
        }

        /// <summary>
        /// Opens the context menu anchored to btnM.
        /// </summary>
        private void btnM_Click(object sender, RoutedEventArgs e)
        {
            Menu.PlacementTarget = btnM;
            Menu.IsOpen = true;
        }

        /// <summary>
        /// "Permission" opens the rank dialog modally. Every other menu item just sets itself
        /// checked. For the language and theme items bound in Bingd, that change flows through
        /// their TwoWay bindings to QuanJu.Basic1.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            ResourceDictionary dict = new ResourceDictionary();
            string tt = item.Tag.ToString();
            switch (tt)
            {
                case "Permission":
                    int last_rank = Uesr.getRank();
                    MyWindows.Rank_Window rw = new MyWindows.Rank_Window();
                    MainWindow.setOwner(rw);
                    rw.ShowDialog();
                    // If the rank changed, the current tab is deselected and then selected again
                    // after a short sleep. That raises a fresh selection change on the same tab
                    // under the new rank.
                    if (last_rank != Uesr.getRank())
                    {
                        int old_tab = this.tabcontrol.SelectedIndex;
                        this.tabcontrol.SelectedIndex = -1;
                        MainWindow.Sleep(20);
                        this.tabcontrol.SelectedIndex = old_tab;
                    }
                    break;
                default:
                    item.IsChecked = true;
                    break;
            }
        }
        private void CommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // "switch" has no body and falls through to "test", so both parameters toggle
            // isTestModle.
            switch (e.Parameter.ToString())
            {
                case "switch": //控制界面-管道切换
                case "test": //测试模式开关
                    quanju1.Basic.isTestModle = !quanju1.Basic.isTestModle;
                    break;
                case "preset": //控制界面-预设按钮
                    if (PrePage != null)
                        PrePage.setPreVisibility();
                    break;
                case "BMP": //控制界面-BMP按钮
                    // The BMP window opens only for ranks above 1.
                    if (Uesr.getRank() > 1)
                    {
                        MyWindows1.BMP_Window bMP_Window = new MyWindows1.BMP_Window();
                        bMP_Window.ShowDialog();
                    }
                    break;
                case "Remote_down":
                    // Remote update runs only when the UDP link is remote. isRefresh is cleared
                    // while the modal update window is open and set back after it closes.
                    if (!Udp.UDP.Is_Remote) return;
                    Udp.UDP.isRefresh = false;
                    MyWindows.UpdateWindow_User UD = new MyWindows.UpdateWindow_User();
                    MainWindow.setOwner(UD);
                    UD.init(quanju1.Basic.BasicDevice.IP, quanju1.Basic.BasicDevice.AutoName);
                    UD.ShowDialog();
                    Udp.UDP.isRefresh = true;
                    break;
                default: break;
            }
        }

        private void contrlWindow_Closed(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Always cancels the close and hides the window, so this instance and its controls
        /// survive. The scenario name, save names and input state are reset first. All other open
        /// windows are closed, except those whose Title is exactly "MainWindow" or
        /// "DesignerWindow".
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            quanju1.Basic.ScenarioModeName = "---";
            quanju1.saveNames.RestSaveNames();
            QuanJu.ResetInputState();
            foreach (Window window in Application.Current.Windows)
            {
                if (window != this && !"MainWindow".Equals(window.Title) && !"DesignerWindow".Equals(window.Title))
                    window.Close();
            }
            this.Hide();
            e.Cancel = true;
        }
        private void contrlWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            List<Page.My_EQ> output_list = new List<Page.My_EQ>
            {
               //控制界面EQ的显示的
                QuanJu.allInput_tongdao_one.HP,
               QuanJu.allInput_tongdao_one.EQ1,
               QuanJu.allInput_tongdao_one.EQ2,
               QuanJu.allInput_tongdao_one.EQ3,
               QuanJu.allInput_tongdao_one.EQ4,
               QuanJu.allInput_tongdao_one.EQ5,
               QuanJu.allInput_tongdao_one.EQ6,
               QuanJu.allInput_tongdao_one.EQ7,
               QuanJu.allInput_tongdao_one.EQ8,
               QuanJu.allInput_tongdao_one.LP
              
            };
            // While maximized, the content margin is set to the thickness returned by
            // Clipboard.getTaskbarThickness and the button shows the maximized glyph. Button_Click
            // sets the margin back to zero on restore.
            if (this.WindowState == WindowState.Maximized)
            {
                Thickness un = Clipboard.getTaskbarThickness();
                this.grid_main.Margin = un;
                this.bt_max.Content = "▣";
            }
        }

        /// <summary>
        /// Finds every HwndSource whose root visual's parent is an open Popup.
        /// </summary>
        private void contrlWindow_Deactivated(object sender, EventArgs e)//关闭popup的颜色选择界面
        {
            IEnumerable<Popup> openPopups =
           PresentationSource.CurrentSources.OfType<HwndSource>().Select(h => h.RootVisual)
               .OfType<FrameworkElement>().Select(f => f.Parent).OfType<Popup>().Where(p => p.IsOpen);

            // ToList takes a copy of the lazy query before any popup is closed, because closing a
            // popup changes PresentationSource.CurrentSources while it is being enumerated.
            openPopups.ToList().ForEach(pop => { pop.IsOpen = false; });
        }
        /// <summary>
        /// Clears Last_Sync and disables the window, then does the sync on a worker thread so the
        /// UI thread stays free to process the reply and show the prompt.
        /// </summary>
        private void close_save()
        {
            QuanJu.Last_Sync = null;
            this.IsEnabled = false;
            new Thread(() =>
            {
                Thread.Sleep(100);
                Udp.UDP.sendSync();

                // The loop polls Last_Sync every 20 ms, up to t times. Example: t 50 gives about 1
                // s of waiting, and t 100 over RS485 gives about 2 s. Without a reply, Last_Sync
                // stays null and no prompt appears.
                int i = 0;
                int t = 50;
                if (Udp.UDP.Rs485.isUse)
                {
                    t = 100;
                }
                while ((QuanJu.Last_Sync == null) && i < t)
                {
                    i++;
                    Thread.Sleep(20);
                }

                // A prompt needs both states to be present and of equal length, and the comparison
                // must report them as different. Any other case goes straight to closing.
                if (QuanJu.Last_Sync != null && QuanJu.Initial_Sync != null)//判断两个状态是否相同，不同则提示保存
                {
                    if (QuanJu.Last_Sync.Length == QuanJu.Initial_Sync.Length && !Clipboard.compare_byteArr(QuanJu.Last_Sync, QuanJu.Initial_Sync))
                    {
                        // Reads the localized save_tip text from the first merged resource
                        // dictionary.
                        ResourceDictionary dict = Application.Current.Resources.MergedDictionaries[0];
                        var str = dict["save_tip"] as String;
                        // The dialog must run on the UI thread. Invoke blocks the worker until the
                        // user answers, so the close step below always runs after the answer.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // For flow f, confirming sends Last_Sync as the save. For other flows,
                            // declining sends Initial_Sync back to the device, and confirming
                            // sends nothing.
                            if (Uesr.IsFlow("f"))
                            {
                                if (MainWindow.Show_isokWindow(str))
                                {
                                    Udp.UDP.SendStruct(Gongneng.ControlTool_Save, 0, QuanJu.Last_Sync);
                                }
                            }
                            else
                            {
                                if (!MainWindow.Show_isokWindow(str)) //恢复初始状态
                                {
                                    Udp.UDP.SendStruct(Gongneng.ControlTool_Save, 0, QuanJu.Initial_Sync);
                                }
                            }

                        }));
                    }
                }
                // This close step runs whether or not the device replied.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        LinkFunction.Clear_Link();
                        this.tabcontrol.SelectedIndex = 0;
                        
                        MainWindow.Sleep(10);
                        // IsEnabled is turned back on before Close because OnClosing only hides
                        // the window, so the same instance keeps this state.
                        this.IsEnabled = true;
                        this.Close();
                    }
                    catch { }
                }));
            }).Start();
        }

        /// <summary>
        /// Starts from a default state: the second flow tab is visible and the first tab has the
        /// Input_Control header. With old-style ranks, rank 0 hides all three tabs, rank 1 hides
        /// only the second flow tab, and rank 2 shows all three. Other ranks keep the defaults.
        /// Flow k then overrides the header and the second tab.
        /// </summary>
        private void Rank_set()
        {
            tabi_liucheng1.Visibility = Visibility.Visible;
            tabi_liucheng.SetResourceReference(HeaderedContentControl.HeaderProperty, "Input_Control");
            if (Uesr.isOldRank)
            {
                switch (Uesr.getRank())
                {
                    case 0:
                        tabi_liucheng.Visibility = Visibility.Collapsed;
                        tabi_liucheng1.Visibility = Visibility.Collapsed;
                        TI_preset.Visibility = Visibility.Collapsed;
                        break;
                    case 1:
                        tabi_liucheng.Visibility = Visibility.Visible;
                        TI_preset.Visibility = Visibility.Visible;
                        tabi_liucheng1.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        tabi_liucheng.Visibility = Visibility.Visible;
                        tabi_liucheng1.Visibility = Visibility.Visible;
                        TI_preset.Visibility = Visibility.Visible;
                        break;
                    default:
                        break;
                }
            }
            if (Uesr.IsFlow("k"))
            {
                tabi_liucheng1.Visibility = Visibility.Collapsed;
                tabi_liucheng.SetResourceReference(HeaderedContentControl.HeaderProperty, "Control");
            }

            #region 绑定可操作控件
            // A checkbox is bound only if the flow-chart step left it enabled; one disabled there
            // stays disabled. A bound checkbox follows QuanJu.MyRankS.basic_Lock or basic_Standby
            // one way.
            if (infoBar.cb_sock.IsEnabled)
            {
                Binding binding_path = new Binding("basic_Lock");
                binding_path.Source = QuanJu.MyRankS;
                binding_path.Mode = BindingMode.OneWay;
                binding_path.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.infoBar.cb_sock.SetBinding(UIElement.IsEnabledProperty, binding_path);
            }
            if (infoBar.cb_power.IsEnabled)
            {
                Binding binding_path = new Binding("basic_Standby");
                binding_path.Source = QuanJu.MyRankS;
                binding_path.Mode = BindingMode.OneWay;
                binding_path.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.infoBar.cb_power.SetBinding(UIElement.IsEnabledProperty, binding_path);
            }
            #endregion

        }

        /// <summary>
        /// Binds four menu items TwoWay to QuanJu.Basic1 through fromat_radio. MI_zh and MI_en
        /// share Language, and MI_tm1 and MI_tm2 share Theme. Within each pair the items differ
        /// only by ConverterParameter: 1 for MI_zh and MI_tm1, 2 for MI_en and MI_tm2.
        /// </summary>
        public void Bingd()
        {
            Binding binding = new Binding("Language");
            binding.Source = QuanJu.Basic1;
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Converter = new fromat_radio();
            binding.ConverterParameter = 1;
            this.MI_zh.SetBinding(MenuItem.IsCheckedProperty, binding);

            Binding binding1 = new Binding("Language");
            binding1.Source = QuanJu.Basic1;
            binding1.Mode = BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding1.Converter = new fromat_radio();
            binding1.ConverterParameter = 2;
            this.MI_en.SetBinding(MenuItem.IsCheckedProperty, binding1);

            Binding binding2 = new Binding("Theme");
            binding2.Source = QuanJu.Basic1;
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Converter = new fromat_radio();
            binding2.ConverterParameter = 1;
            this.MI_tm1.SetBinding(MenuItem.IsCheckedProperty, binding2);

            Binding binding3 = new Binding("Theme");
            binding3.Source = QuanJu.Basic1;
            binding3.Mode = BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding3.Converter = new fromat_radio();
            binding3.ConverterParameter = 2;
            this.MI_tm2.SetBinding(MenuItem.IsCheckedProperty, binding3);
        }

        /// <summary>
        /// Runs last in setCH, after the views and bindings for the device are in place.
        /// </summary>
        private void readFile()
        {
            FileTools.FalseSpeaker.ReadDeviceFNames();
        }
    }
}
