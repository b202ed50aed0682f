/*
 * Code-behind for a window that shows up to eight EQ channel tabs, either input or output EQ
 * depending on isInput, and lets the user copy, paste, save to file and import one channel's EQ
 * parameters. setTongdao prepares the window before it is shown: it picks the number of visible
 * tabs and link columns, then calls setTitle, which sets headers and binds the link check boxes,
 * and then loadGroupSet. Copy and save fill QuanJu.inEQ_Copydata, from the device over UDP through
 * requestEQData or from DemoData when QuanJu.TestFalge is set. Paste and import pass a struct to
 * sendEQData, or to RD_All in test mode. Closing only hides the window, so the same instance and
 * its state are reused.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.ReceiveDatas;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;
namespace 上位机控制程序1.MyWindows
{
public partial class EQWindow44
{
    /// <summary>
    /// Set as the DataContext, and also the source of link1..link8 and sourceNames, which the check
    /// box bindings and channel name labels read.
    /// </summary>
    QuanJu quanju = new QuanJu();
    public EQWindow44()
    {
        InitializeComponent();
        WindowStartupLocation = WindowStartupLocation.CenterScreen;
        DataContext = quanju;
    }
    private void Button_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
    private void Window_Closed(object sender, EventArgs e)
    {
    }
    private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        this.DragMove();
    }
    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // Close() from Button_Click also raises Closing, so every close path ends here: the window
        // is hidden and the cancel keeps the instance alive for the next setTongdao and show.
        this.Hide();
        e.Cancel = true;
    }
    private void Window_GotFocus(object sender, RoutedEventArgs e)
    {
    }
    /// <summary>
    /// -1 means nothing has been copied; after a successful live copy it holds the CPCR value of
    /// the selected channel's output from Clipboard.getCHOutput, and setTongdao and bt_save_Click
    /// reset it.
    /// </summary>
    int Copy_Mode = -1;
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
    }
    /// <summary>
    /// MyWindows.EQWindow窗体打开时，设置通道页面数目
    /// </summary>
    public void setTongdao()
    {
        // a is the number of channel tabs to show; it starts from the device's input channel count
        // and may be overridden by the user checks below.
        int a = QuanJu.Basic1.InputTDNum;
        gd_Links.Visibility = Visibility.Visible;
        SP_copy.Visibility = Visibility.Visible;
        ti_inputEQ1.Visibility = Visibility.Visible;

        // Any earlier copy is forgotten, so paste stays disabled until a new copy succeeds.
        Copy_Mode = -1;
        bt_past.IsEnabled = false;

        if (Uesr.IsFlow("j"))
        {
            a = 1;
        }
        // Only the output side (isInput false) is forced to three channels here; the input side
        // keeps its count.
        if (Uesr.IsYW2to3() && !isInput)
        {
            a = 3;
        }

        // For five or more channels, tabs 2–8 and link columns 2–8 are first all shown at width
        // 30, and the checks below collapse those above a; for a = 6, tabs 7 and 8 are collapsed
        // and columns 7 and 8 get width 0.
        if (a >= 5)
        {
            ti_inputEQ8.Visibility = Visibility.Visible;
            ti_inputEQ7.Visibility = Visibility.Visible;
            ti_inputEQ6.Visibility = Visibility.Visible;
            ti_inputEQ5.Visibility = Visibility.Visible;
            ti_inputEQ4.Visibility = Visibility.Visible;
            ti_inputEQ3.Visibility = Visibility.Visible;
            ti_inputEQ2.Visibility = Visibility.Visible;

            gd_Links.ColumnDefinitions[8].Width = new GridLength(30);
            gd_Links.ColumnDefinitions[7].Width = new GridLength(30);
            gd_Links.ColumnDefinitions[6].Width = new GridLength(30);
            gd_Links.ColumnDefinitions[5].Width = new GridLength(30);
            gd_Links.ColumnDefinitions[4].Width = new GridLength(30);
            gd_Links.ColumnDefinitions[3].Width = new GridLength(30);
            gd_Links.ColumnDefinitions[2].Width = new GridLength(30);
        }
        if (a < 8)
        {
            ti_inputEQ8.Visibility = Visibility.Collapsed;
            gd_Links.ColumnDefinitions[8].Width = new GridLength(0);
        }
        if (a < 7)
        {
            ti_inputEQ7.Visibility = Visibility.Collapsed;
            gd_Links.ColumnDefinitions[7].Width = new GridLength(0);
        }
        if (a < 6)
        {
            ti_inputEQ6.Visibility = Visibility.Collapsed;
            gd_Links.ColumnDefinitions[6].Width = new GridLength(0);
        }

        // For fewer than five, tabs 5–8 are collapsed and 2–4 are shown again, then the next
        // checks trim further; for a = 3, the a < 4 check collapses tab 4, leaving tabs 1–3 and
        // columns up to 3.
        if (a < 5)//4通道
        {
            ti_inputEQ8.Visibility = Visibility.Collapsed;
            ti_inputEQ7.Visibility = Visibility.Collapsed;
            ti_inputEQ6.Visibility = Visibility.Collapsed;
            ti_inputEQ5.Visibility = Visibility.Collapsed;
            gd_Links.ColumnDefinitions[8].Width = new GridLength(0);
            gd_Links.ColumnDefinitions[7].Width = new GridLength(0);
            gd_Links.ColumnDefinitions[6].Width = new GridLength(0);
            gd_Links.ColumnDefinitions[5].Width = new GridLength(0);

            ti_inputEQ4.Visibility = Visibility.Visible;
            ti_inputEQ3.Visibility = Visibility.Visible;
            ti_inputEQ2.Visibility = Visibility.Visible;
            gd_Links.ColumnDefinitions[4].Width = new GridLength(30);
            gd_Links.ColumnDefinitions[3].Width = new GridLength(30);
            gd_Links.ColumnDefinitions[2].Width = new GridLength(30);
        }

        if (a < 4)//3
        {
            ti_inputEQ4.Visibility = Visibility.Collapsed;
            gd_Links.ColumnDefinitions[4].Width = new GridLength(0);
        }

        if (a < 3)
        {
            ti_inputEQ3.Visibility = Visibility.Collapsed;
            gd_Links.ColumnDefinitions[3].Width = new GridLength(0);
        }

        // A single channel has nothing to link to, so the link grid is hidden; the copy panel
        // stays only when ISVN(117) holds.
        if (a < 2)
        {
            ti_inputEQ2.Visibility = Visibility.Collapsed;
            gd_Links.Visibility = Visibility.Collapsed;
            if (!Uesr.ISVN(117))
            {
                SP_copy.Visibility = Visibility.Collapsed;
            }
        }
        // setTitle runs first because it binds the link check boxes and may collapse gd_Links or
        // SP_copy again; loadGroupSet then applies group locks on top of that layout.
        setTitle(a);
        loadGroupSet();
    }

    private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // SelectedIndex is -1 when no tab is selected; returning early avoids casting -1 into
        // This_TONGDAO and reading a null SelectedItem.
        if (tabcontrol.SelectedIndex < 0)
            return;
        // The selected tab index is stored globally as the current channel, so other code reading
        // QuanJu.This_TONGDAO sees this channel.
        QuanJu.This_TONGDAO = (sbyte)tabcontrol.SelectedIndex;
        this.T_name.Text = ((TabItem)tabcontrol.SelectedItem).Header.ToString();
        this.T_name1.Text = quanju.sourceNames.getSourceName(tabcontrol.SelectedIndex);

        // Tab index 0..7 maps to input_tongdao1..8; calling the page's load handler with null
        // arguments refreshes the newly selected channel's page.
        switch (tabcontrol.SelectedIndex)
        {
            case 0:
                input_tongdao1.UserControl_Loaded(null, null);
                break;
            case 1:
                input_tongdao2.UserControl_Loaded(null, null);
                break;
            case 2:
                input_tongdao3.UserControl_Loaded(null, null);
                break;
            case 3:
                input_tongdao4.UserControl_Loaded(null, null);
                break;
            case 4:
                input_tongdao5.UserControl_Loaded(null, null);
                break;
            case 5:
                input_tongdao6.UserControl_Loaded(null, null);
                break;
            case 6:
                input_tongdao7.UserControl_Loaded(null, null);
                break;
            case 7:
                input_tongdao8.UserControl_Loaded(null, null);
                break;
            default:
                break;
        }
        // Paste, import and the lock label follow the group state of the channel just selected.
        chGroupSet(tabcontrol.SelectedIndex);
    }

    /// <summary>
    /// true selects input EQ, false output EQ; it must be set before setTongdao because headers,
    /// bindings, request flags and the paste target all read it.
    /// </summary>
    public bool isInput = true;

    private void CheckBox_Click(object sender, RoutedEventArgs e)
    {
        CheckBox cb = sender as CheckBox;
        Lingks link = quanju.link1;
        // The check box Tag "1".."8" picks the matching link; any other tag leaves link1 from the
        // initial value.
        switch (cb.Tag.ToString())
        {
            case "1":
                link = quanju.link1;
                break;
            case "2":
                link = quanju.link2;
                break;
            case "3":
                link = quanju.link3;
                break;
            case "4":
                link = quanju.link4;
                break;
            case "5":
                link = quanju.link5;
                break;
            case "6":
                link = quanju.link6;
                break;
            case "7":
                link = quanju.link7;
                break;
            case "8":
                link = quanju.link8;
                break;
            default:
                break;
        }
        // input_All is cleared while isSend is false, and isSend is set back to true before
        // LinkFunction.FchooseAll receives the link, so that order must be kept.
        link.isSend = false;
        link.input_All = false;
        link.isSend = true;
        LinkFunction.FchooseAll(link);
    }

    /// <summary>
    /// In live mode paste is disabled during the request and enabled only if the reply arrived; in
    /// test mode demo data for the selected channel is loaded instead and the copy always reports
    /// success.
    /// </summary>
    private void bt_copy_Click(object sender, RoutedEventArgs e)
    {
        if (!QuanJu.TestFalge)
        {
            bt_past.IsEnabled = false;
            bool f = requestEQData();
            Udp.UDP_tool.showTip(0, f);
            bt_past.IsEnabled = f;
            if (f)
            {
                Copy_Mode = Clipboard.getCHOutput(tabcontrol.SelectedIndex).CPCR;
            }
        }
        else
        {
            if (!isInput)
                QuanJu.inEQ_Copydata = DemoData.getOutput_EQ_YW(tabcontrol.SelectedIndex);
            else
                QuanJu.inEQ_Copydata = DemoData.getInput_eq(tabcontrol.SelectedIndex);
            Udp.UDP_tool.showTip(0, true);
            bt_past.IsEnabled = true;
        }

    }

    /// <summary>
    /// Pastes QuanJu.inEQ_Copydata into the selected tab's channel: over UDP in live mode, or
    /// through RD_All locally in test mode, choosing the output or input handler from isInput.
    /// </summary>
    private void bt_past_Click(object sender, RoutedEventArgs e)
    {
        if (!QuanJu.TestFalge)
        {
            bool f = sendEQData(QuanJu.inEQ_Copydata);
            Udp.UDP_tool.showTip(1, f);
        }
        else
        {
            if (!isInput)
                RD_All.Output23_eq(QuanJu.inEQ_Copydata, (byte)tabcontrol.SelectedIndex);
            else
                RD_All.Input_eq(QuanJu.inEQ_Copydata, (byte)tabcontrol.SelectedIndex);
            Udp.UDP_tool.showTip(1, true);
        }
    }

    /// <summary>
    /// Fetches fresh EQ data the same way as copy, but also disables paste and resets Copy_Mode, so
    /// save cannot be used as a copy for pasting.
    /// </summary>
    private void bt_save_Click(object sender, RoutedEventArgs e)
    {
        bt_past.IsEnabled = false;
        Copy_Mode = -1;
        bool b = false;
        if (!QuanJu.TestFalge)
            b = requestEQData();
        else
        {
            if (!isInput)
                QuanJu.inEQ_Copydata = DemoData.getOutput_EQ_YW(tabcontrol.SelectedIndex);
            else
                QuanJu.inEQ_Copydata = DemoData.getInput_eq(tabcontrol.SelectedIndex);
            b = true;
        }

        if (b)
        {
            // The struct is turned into raw bytes and written as an .eq8 file; if Savedata_Stream
            // returns false, for example when the dialog is cancelled, no tip is shown.
            byte[] D_eq = Udp.UDP_tool.StructToBytes(QuanJu.inEQ_Copydata);
            b = Clipboard.Savedata_Stream(D_eq, "eq8", "(*.eq8)|*.eq8");
            if (b)
                Udp.UDP_tool.showTip(4, b);
            else
                return;
        }
        else
            Udp.UDP_tool.showTip(4, false);
    }

    /// <summary>
    /// Loads an .eq8 file and applies it to the selected channel; a null result from the open
    /// dialog returns without any tip.
    /// </summary>
    private void bt_import_Click(object sender, RoutedEventArgs e)
    {
        byte[] d_wby = Clipboard.Opendata_Stream("(*.eq8)|*.eq8");
        if (d_wby == null) return;
        // The file is accepted only if its length equals the marshalled size of input_filter_data;
        // any other size shows a failure tip and nothing is sent.
        if (d_wby.Length == System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.input_filter_data)))
        {
            Struct_test.input_filter_data data = (Struct_test.input_filter_data)UDP_tool.BytesToStuct(d_wby, typeof(Struct_test.input_filter_data));
            bool b = true;
            if (!QuanJu.TestFalge)
            {
                // In test mode b stays true, because the local RD_All call reports no result.
                b = sendEQData(data);
            }
            else
            {
                if (!isInput)
                    RD_All.Output23_eq(data, (byte)tabcontrol.SelectedIndex);
                else
                    RD_All.Input_eq(data, (byte)tabcontrol.SelectedIndex);
            }

            UDP_tool.showTip(4, b);
        }
        else
            UDP_tool.showTip(4, false);
    }


    /// <summary>
    /// 发送RD，获取EQ参数，如果发送成功，需要等待返回。
    /// </summary>
    /// <returns></returns>
    private bool requestEQData()
    {
        // The header asks for EQ data (function 0x34, status 2) of the selected channel, with
        // in_out_flag 0 for input and 1 for output.
        Struct_test.structHeader Get3 = new Struct_test.structHeader();
        Get3.chx = (byte)tabcontrol.SelectedIndex;
        Get3.Function_code = 0x34;
        Get3.Status_code = 2;
        if (isInput)
            Get3.in_out_flag = 0;
        else Get3.in_out_flag = 1;
        Udp.UDP.send(Get3);
        // The window is disabled so the user cannot act while the loop below blocks for up to
        // about two seconds.
        this.IsEnabled = false;
        // 110 is a marker: the wait ends only when something else overwrites bypass_datas in
        // QuanJu.inEQ_Copydata, and the method returns true only if it no longer equals 110.
        QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas = 110;
        // Up to 100 sleeps of 20 ms each, about 2 s, before giving up.
        int k = 0;
        do
        {
            MainWindow.Sleep(20);
            k++;
        } while (QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == 110 && k < 100);
        this.IsEnabled = true;
        return QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == 110 ? false : true;
    }

    /// <summary>
    /// Writes data to the selected channel with function 0x34 and status 0, with a link number
    /// taken from LinkFunction, then waits through waitSendSuccess(2) and returns
    /// UDP.isSendSuccess.
    /// </summary>
    private bool sendEQData(object data)
    {
        Struct_test.structHeader SendStruct = new Struct_test.structHeader();
        SendStruct.chx = (byte)tabcontrol.SelectedIndex;
        SendStruct.Status_code = 0;
        SendStruct.Function_code = 0x34;
        SendStruct.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, tabcontrol.SelectedIndex);
        if (isInput)
            SendStruct.in_out_flag = 0;
        else SendStruct.in_out_flag = 1;
        UDP.send(SendStruct, data);
        UDP_tool.waitSendSuccess(2);
        return UDP.isSendSuccess;
    }

    /// <summary>
    /// 设置连接矩阵是否可用
    /// </summary>
    private void setLinkEnabled()
    {
        //获取通道EQ所对应的连接通道
        int linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, -1);

        //EQ对应输出通道
        int[] td = LinkFunction.getLinkTD(linkNum);
        int this_CC = 0;
        int this_CR = 0;
        int len = td.Length;
        bool enable = true;
        // The first linked output channel's CPCR value is the reference; with no linked channels,
        // enable stays true and every link box remains clickable.
        if (len > 0)
        {
            this_CC = td[0];
            this_CR = Clipboard.getCHOutput(this_CC).CPCR;
        }

        for (int i = 0; i < 8; i++)
        {
            int o_cr;
            if (len > 0)
            {
                o_cr = Clipboard.getCHOutput(i).CPCR;
                // A box is clickable if its output's CPCR equals the reference or both are
                // non-zero; with reference 1, o_cr 2 is allowed, but with reference 0, o_cr 2 is
                // blocked.
                enable = this_CR == o_cr || this_CR != 0 && o_cr != 0;
            }
            switch (i)
            {
                case 0:
                    ckl1.IsHitTestVisible = enable;
                    break;
                case 1:
                    ckl2.IsHitTestVisible = enable;
                    break;
                case 2:
                    ckl3.IsHitTestVisible = enable;
                    break;
                case 3:
                    ckl4.IsHitTestVisible = enable;
                    break;
                case 4:
                    ckl5.IsHitTestVisible = enable;
                    break;
                case 5:
                    ckl6.IsHitTestVisible = enable;
                    break;
                case 6:
                    ckl7.IsHitTestVisible = enable;
                    break;
                case 7:
                    ckl8.IsHitTestVisible = enable;
                    break;
                default:
                    break;
            }
        }
    }

    private void Button_Click_1(object sender, RoutedEventArgs e)
    {
        // The tip text is looked up under key EQ_cpcr_tip1 in the first merged resource
        // dictionary.
        ResourceDictionary resource = Application.Current.Resources.MergedDictionaries[0];
        MainWindow.TipMessage(1, (string)resource["EQ_cpcr_tip1"]);
    }

    public void setTitle(int x)
    {
        // In YW2to3 mode the link grid and copy panel are hidden, and the copy panel is then shown
        // again, so only the link grid stays hidden; tabs get FULL/SUB headers for input and
        // HF/MF/SUB for output.
        if (Uesr.IsYW2to3())
        {
            hidden_Link_copy();
            SP_copy.Visibility = Visibility.Visible;
            if (isInput)
            {
                ti_inputEQ1.SetResourceReference(TabItem.HeaderProperty, "FULL");
                ti_inputEQ2.SetResourceReference(TabItem.HeaderProperty, "SUB");
            }
            else
            {
                ti_inputEQ1.SetResourceReference(TabItem.HeaderProperty, "HF");
                ti_inputEQ2.SetResourceReference(TabItem.HeaderProperty, "MF");
                ti_inputEQ3.SetResourceReference(TabItem.HeaderProperty, "SUB");
            }
        }
        else if (Uesr.IsHS1to3() || x == 1)
        {
            this.hidden_Link_copy();
            ti_inputEQ1.SetResourceReference(TabItem.HeaderProperty, "input");
            if (Uesr.ISVN(117))
            {
                ti_inputEQ1.Header = "1";
            }
            ti_inputEQ1.Visibility = Visibility.Collapsed;
            if (Uesr.IsFlow("h") || Uesr.IsFlow("f") || Uesr.IsFlow("b") || Uesr.IsFlow("j") || Uesr.IsFlow("l"))
            {
                SP_copy.Visibility = Visibility.Visible;
            }
        }
        else
        {
            // The window is taller (785) when the link grid is shown; flows C, h and i hide the
            // grid on the input side and shrink it back to 745.
            this.Height = 785;
            if (isInput)
            {
                if (Uesr.ISVN(117))
                {
                    ti_inputEQ1.Header = "1";
                    ti_inputEQ2.Header = "2";
                    ti_inputEQ3.Header = "3";
                    ti_inputEQ4.Header = "4";
                }
                else
                {
                    ti_inputEQ1.SetResourceReference(TabItem.HeaderProperty, "input1");
                    ti_inputEQ2.SetResourceReference(TabItem.HeaderProperty, "input2");
                    ti_inputEQ3.SetResourceReference(TabItem.HeaderProperty, "input3");
                    ti_inputEQ4.SetResourceReference(TabItem.HeaderProperty, "input4");
                }
                if (Uesr.IsFlow("C") || Uesr.IsFlow("h") || Uesr.IsFlow("i"))
                {
                    gd_Links.Visibility = Visibility.Collapsed;
                    this.Height = 745;
                }
            }
            else
            {
                ti_inputEQ1.SetResourceReference(TabItem.HeaderProperty, "out1");
                ti_inputEQ2.SetResourceReference(TabItem.HeaderProperty, "out2");
                ti_inputEQ3.SetResourceReference(TabItem.HeaderProperty, "out3");
                ti_inputEQ4.SetResourceReference(TabItem.HeaderProperty, "out4");
            }
        }
        // Bindings are rebuilt on every call so that the link check boxes follow the current
        // isInput.
        this.InitBindingLink();
        if (Uesr.ISVN(117))
            this.T_name1.Visibility = Visibility.Visible;
        else
            this.T_name1.Visibility = Visibility.Collapsed;
        if (!Uesr.IsWhole())
        {
            la_Type.Visibility = Visibility.Collapsed;
        }

        // Assumes a tab is selected; the header text resolved above is copied into the name label.
        this.T_name.Text = ((TabItem)tabcontrol.SelectedItem).Header.ToString();
        this.T_name1.Text = quanju.sourceNames.getSourceName(tabcontrol.SelectedIndex);
    }

    /// <summary>
    /// Hides both the link grid and the copy panel and shrinks the window to 745 to match.
    /// </summary>
    public void hidden_Link_copy()
    {
        gd_Links.Visibility = Visibility.Collapsed;
        SP_copy.Visibility = Visibility.Collapsed;
        this.Height = 745;
    }

    private void InitBindingLink()
    {
        bindingLink(ckl1, quanju.link1, input_tongdao1);
        bindingLink(ckl2, quanju.link2, input_tongdao2);
        bindingLink(ckl3, quanju.link3, input_tongdao3);
        bindingLink(ckl4, quanju.link4, input_tongdao4);
        bindingLink(ckl5, quanju.link5, input_tongdao5);
        bindingLink(ckl6, quanju.link6, input_tongdao6);
        bindingLink(ckl7, quanju.link7, input_tongdao7);
        bindingLink(ckl8, quanju.link8, input_tongdao8);
    }

    /// <summary>
    /// For output EQ the box is bound to out_OEQ, for input to input_EQ, and the page is told the
    /// same direction with flag 1 or 0; TwoWay binding with PropertyChanged makes a click update
    /// the link object at once.
    /// </summary>
    private void bindingLink(CheckBox cb, Lingks link, Page.Page_Input_Tongdao_one pageEQ)
    {
        Binding binding;
        if (!isInput)
        {
            binding = new Binding("out_OEQ") { Source = link };
            pageEQ.Set_in_out_flag(1);
        }
        else
        {
            binding = new Binding("input_EQ") { Source = link };
            pageEQ.Set_in_out_flag(0);
        }

        binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
        binding.Mode = BindingMode.TwoWay;

        cb.SetBinding(CheckBox.IsCheckedProperty, binding);
    }

    /// <summary>
    /// Only applies in IsMIDARA_Software mode: it first re-enables channels 1–4, shows paste and
    /// import and hides the lock label, then disables the page and link box of each grouped channel
    /// among indices 0–3.
    /// </summary>
    private void loadGroupSet()
    {
        if (!Uesr.IsMIDARA_Software())
            return;
        input_tongdao1.IsEnabled = true;
        input_tongdao2.IsEnabled = true;
        input_tongdao3.IsEnabled = true;
        input_tongdao4.IsEnabled = true;
        ckl1.IsEnabled = true;
        ckl2.IsEnabled = true;
        ckl3.IsEnabled = true;
        ckl4.IsEnabled = true;
        bt_past.Visibility = Visibility.Visible;
        bt_import.Visibility = Visibility.Visible;
        la_GroupLock.Visibility = Visibility.Collapsed;
        for (int i = 0; i < 4; i++)
        {
            bool isGroup = MyTool.GroupTool.IsGrouped(i);
            switch (i)
            {
                case 0:
                    if (isGroup)
                    {
                        input_tongdao1.IsEnabled = false;
                        ckl1.IsEnabled = false;
                    }
                    break;
                case 1:
                    if (isGroup)
                    {
                        input_tongdao2.IsEnabled = false;
                        ckl2.IsEnabled = false;
                    }
                    break;
                case 2:
                    if (isGroup)
                    {
                        input_tongdao3.IsEnabled = false;
                        ckl3.IsEnabled = false;
                    }
                    break;
                case 3:
                    if (isGroup)
                    {
                        input_tongdao4.IsEnabled = false;
                        ckl4.IsEnabled = false;
                    }
                    break;
                default:
                    break;
            }
        }

    }
    /// <summary>
    /// For the selected channel, a grouped one hides paste and import (Hidden keeps their layout
    /// space) and shows the group lock label; an ungrouped one reverses this.
    /// </summary>
    private void chGroupSet(int td)
    {
        if (!Uesr.IsMIDARA_Software())
            return;
        if (MyTool.GroupTool.IsGrouped(td))
        {
            this.bt_past.Visibility = Visibility.Hidden;
            this.bt_import.Visibility = Visibility.Hidden;
            la_GroupLock.Visibility = Visibility.Visible;
        }
        else
        {
            this.bt_past.Visibility = Visibility.Visible;
            this.bt_import.Visibility = Visibility.Visible;
            la_GroupLock.Visibility = Visibility.Collapsed;
        }
    }
}
}
