/*
 * Bridges text commands received over UDP to the device protocol. VALLALOR_Receive_Str parses a
 * "<ip><command>" text or relays <TcpServer:…>/<TcpClient:…> messages to VALLALOR_TCPclient.
 * VALLALOR_Receive_Device accepts device replies whose function code matches the pending
 * server_order; both callbacks store their data under the sync lock and set the wait event. The
 * background thread started by init takes that data, sends the matching request built by getHeader
 * and answers the last text sender with a line prefixed by the device IP; init must run before any
 * command is handled.
 */
using System;
using System.Text;
using System.Threading;
using static 上位机控制程序1.Struct_test;
using System.Net;
using System.Windows;
using System.Net.NetworkInformation;

namespace 上位机控制程序1.Udp
{
    class VALLALOR_Server
    {
        static Thread VALLALOR_Receive_Thread;//XQBW接收数据线程
        /// <summary>
        /// Device address from the last text command; channel-information replies are only relayed
        /// when they come from it.
        /// </summary>
        static string server_IP;
        static string device_IP;
        static int device_link;
        /// <summary>
        /// Starts the worker; as a background thread it does not keep the process alive on exit.
        /// </summary>
        public static void init()
        {
            VALLALOR_Receive_Thread = new Thread(ReceiveData);
            VALLALOR_Receive_Thread.IsBackground = true;
            VALLALOR_Receive_Thread.Start();
        }
        /// <summary>
        /// Decodes a datagram as text with trailing zero bytes removed and routes it by its prefix.
        /// </summary>
        public static void VALLALOR_Receive_Str(byte[] bs, IPEndPoint IPEP)
        {
            string rece = Encoding.Default.GetString(bs);
            string receive;
            string intr;
            receive = rece.TrimEnd('\0');
            intr = receive;
            // Relay messages: the wrapper is stripped by removing every '>' in the text, not only
            // the closing one.
            if (receive.StartsWith("<TcpServer:") && receive.EndsWith(">"))
            {
                 intr=receive.Replace("<TcpServer:","");
                intr=intr.Replace(">", "");
                 VALLALOR_TCPclient.send(intr);
                return;
            }
            else if (receive.StartsWith("<TcpClient:") && receive.EndsWith(">"))
            {
                intr = receive.Replace("<TcpClient:", "");
                intr = intr.Replace(">", "");
                VALLALOR_TCPclient.setReceiveData(intr);
                return;
            }
            // Commands have the form "<device ip><command>"; text without '<' or longer than 30
            // characters is dropped.
            int i = intr.IndexOf("<");
            if (i < 0 || receive.Length>30)
            {
                return;
            }
            // The address is updated even when the command part below is then rejected.
            server_IP = intr.Substring(0,i);
            receive = receive.Substring(i, receive.Length - i);
            if (receive.StartsWith("<")&&receive.EndsWith(">"))
            {
                lock (sync)
                {
                    Receive_str = receive;
                    // A new endpoint records where sendStr sends the replies.
                    send_IP = new IPEndPoint(IPEP.Address, IPEP.Port);
                }
                // AutoReset event: several signals before the worker wakes collapse into one, and
                // only the latest stored values are processed.
                wait.Set();
            }
        }
        /// <summary>
        /// Accepts a device reply only when its function code equals server_order, the code of the
        /// request last sent; other replies are ignored.
        /// </summary>
        public static void VALLALOR_Receive_Device(byte Function_code, byte[] body, string ip,short modeNum,int link)
        {
            if (server_order == Function_code)
            {
                lock (sync)
                {
                    device_data = body;
                    device_order = Function_code;
                    device_IP = ip;
                    device_modeNum = modeNum;
                    device_link = link;
                }
                wait.Set();
            }
        }
        /// <summary>
        /// Worker loop: waits for a signal, then copies and clears the shared fields under the lock
        /// so that each command and reply is handled once; the text command is handled before the
        /// device reply. The event starts signalled, so the first pass runs at once with nothing to
        /// do.
        /// </summary>
        private static void ReceiveData()
        {
            while (true)
            {
                wait.WaitOne();
                string cmd; byte[] data; byte order; string dIP; short modeNum; int link;
                lock (sync)
                {
                    cmd = Receive_str;
                    Receive_str = "";
                    data = device_data;
                    device_data = null;
                    order = device_order;
                    dIP = device_IP;
                    modeNum = device_modeNum;
                    link = device_link;
                }
                if (cmd != ""||!cmd.Equals(""))
                {
                    // Power on, standby and state query map to SendSwitch orders 0, 1 and 2; the
                    // online query broadcasts and sets server_order to 0, so replies with function
                    // code 0 are accepted.
                    switch (cmd)
                    {
                        case "<开机>":
                            SendSwitch(0,server_IP);
                            break;
                        case "<待机>":
                            SendSwitch(1, server_IP);
                            break;
                        case "<查询开机状态>":
                            SendSwitch(2, server_IP);
                            break;
                        case "<查询通道信息>":
                            queryT_V_A(server_IP);
                            break;
                        case "<查询所有在线设备>":
                            queryRefrash();
                            server_order = 0;
                            break;
                    }
                }
                if (data != null)
                {   
                    switch (order)
                    {
                        case 0:
                            // Only replies to the broadcast query, which carry Link 456, are
                            // answered; machine state 4 is reported as 3, sent as the name of that
                            // Jiqizhuangtai value.
                            if (link == 456)
                            {
                                Basic_information basicInfo = (Basic_information)UDP_tool.BytesToStuct(data, typeof(Basic_information));
                                // 类型强制转换
                               int state =basicInfo.Machine_state;
                                if (basicInfo.Machine_state == 4)
                                {
                                    state = 3;
                                }
                                    // 状态值
                                byte _state = (byte)state;
                                sendStr(((Jiqizhuangtai)_state).ToString(),dIP);
                            }
                            break;
                        case 6:
                            // Channel data is relayed only from the device named in the last
                            // command.
                            if (dIP == server_IP)
                            {
                                sendStr(Back_T_V_AInfo(data, modeNum), dIP);
                            }
                            break;
                        case 0x0F:
                            Struct_test.Standby_data  standbyData = (Struct_test.Standby_data)UDP_tool.BytesToStuct(data, typeof(Struct_test.Standby_data));                    // 类型强制转换
                            // Standby 0 is reported as powered on; any other value as standby.
                            string state_s = standbyData.Standby == 0 ? "已开机" : "已待机";
                            sendStr(state_s, dIP);
                            break;
                    }
                    // After a reply the expected code goes back to the idle value 0x6e; a 0 stays
                    // 0, so every device answering the broadcast query is relayed.
                    if (server_order != 0)
                    {
                        server_order = 0x6e;
                    }
                }
            }
        }
        /// <summary>
        /// Starts signalled; it and the fields below are written under sync by the callbacks and
        /// read by the worker.
        /// </summary>
        static EventWaitHandle wait = new EventWaitHandle(true, EventResetMode.AutoReset);
        static IPEndPoint send_IP = null;
        static string Receive_str = "";
        /// <summary>
        /// Function code of the request awaiting a reply: 0x6e means none, 0 accepts broadcast
        /// replies.
        /// </summary>
        static byte server_order = 0x6e;
        static byte[] device_data = null;
        static byte device_order = 0x6e;
        static short device_modeNum = 0;
        static readonly object sync = new object();

        /// <summary>
        /// Sends "&lt;ip&gt; &lt;text&gt;\n" to the endpoint of the last text command; nothing is
        /// sent before any command has arrived.
        /// </summary>
        private static void sendStr(string str, string ip)
        {
            if (send_IP == null)
            {
                return;
            }
            str= ip + " " + str +"\n";
            byte[] sendbs = Encoding.Default.GetBytes(str);
            UDP.UDP_Receive.Send(sendbs, sendbs.Length, send_IP);
        }
        /// <summary>
        /// Broadcasts a header-only query with Link 456, function code 0 and status 2; ReceiveData
        /// recognises the replies by that Link value.
        /// </summary>
        private static void queryRefrash()
        {
            Struct_test.structHeader header = new Struct_test.structHeader();
            header.Head = 0x55;
            header.Link = 456;
            header.Function_code = 0;
            header.Status_code = 2;
            byte[] bs = null;
            bs = getHeader(header, null);

            UDP.UDP_Receive.Send(bs, bs.Length, UDP.BROADCAST_IP);
        }
        /// <summary>
        /// Requests channel information (function code 6) from a valid IP; server_order is set
        /// before sending so the reply is not rejected.
        /// </summary>
        private static void queryT_V_A(string ip)
        {
            System.Net.IPAddress id_add;
            if(!IPAddress.TryParse(ip,out id_add)){
                return;
            }
            Struct_test.structHeader header = new Struct_test.structHeader();
            header.Head = 0x55;
            header.Link = -1;
            header.Function_code = 6;
            header.Status_code = 2;
            byte[] bs = null;
            bs = getHeader(header, null);
            server_order = 6;
            UDP.UDP_Receive.Send(bs, bs.Length, new IPEndPoint(IPAddress.Parse(ip), UDP.SEND_PORT));
        }
        /// <summary>
        /// Sends a standby-control packet with function code 0x0F. Order 0 sets status 0 with
        /// Standby 0, order 1 status 0 with Standby 1, and order 2 status 2 with Standby 0; other
        /// orders leave the status at its default. server_order becomes 15, the same code, so the
        /// reply is accepted.
        /// </summary>
        public static void SendSwitch(int order,string ip)
        {
            System.Net.IPAddress id_add;
            if (!IPAddress.TryParse(ip, out id_add))
            {
                return;
            }
            Struct_test.structHeader header = new Struct_test.structHeader();
            header.Head = 0x55;
            header.Function_code = 0x0F;
            header.Link =-1;
            Struct_test.Standby_data data = new Struct_test.Standby_data();
            data.Standby = 0;
            byte[] bs = null;
            switch (order)
            {
                case 0:
                    header.Status_code = 0;
                    break;
                case 1:
                    header.Status_code = 0;
                    data.Standby = 1;
                    break;
                case 2:
                    header.Status_code = 2;
                    break;
            }
            bs = getHeader(header, data);
            server_order = 15;
            UDP.UDP_Receive.Send(bs, bs.Length, new IPEndPoint(IPAddress.Parse(ip), UDP.SEND_PORT));
        }
        /// <summary>
        /// Formats channel readings for mode 102 (two channels), 202 (two) and 404 (four); 202 and
        /// 404 use the last Ts entry as the supply temperature. Currents and voltages are rounded
        /// to one decimal and the 202/404 temperatures to whole degrees; any other mode returns an
        /// empty string.
        /// </summary>
        public static string Back_T_V_AInfo(byte[] body, Int16 modeNum)
        {
            string info= "";
            switch (modeNum)
            {
                case 102:
                    Struct_test.T_V_I_C_F_information T_V_A_information;
                    T_V_A_information = (Struct_test.T_V_I_C_F_information)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_V_I_C_F_information));
                    // 输出温度数据
                   info = info + "电源温度" + Math.Round(T_V_A_information.s_Type_Temperature.temperature_all,1) + "℃ \n";
                    info = info + "1通道 电流" + Math.Round(T_V_A_information.s_Current1.Current_all, 1);
                    info = info + "A 电压" + Math.Round(T_V_A_information.s_Voltage1.Voltage_all, 1);
                    info= info + "V  状态" + getState( T_V_A_information.Machine_state1)  +"\n";
                    info = info + "2通道 电流" + Math.Round(T_V_A_information.s_Current2.Current_all, 1);
                    info = info + "A 电压" + Math.Round(T_V_A_information.s_Voltage2.Voltage_all, 1);
                    info = info + "V  状态" + getState(T_V_A_information.Machine_state2) + "\n";
                    break;
                case 202:
                    Struct_test.T_V_I_C_F_information_44 T_V_A_information2;
                    T_V_A_information2 = (Struct_test.T_V_I_C_F_information_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_V_I_C_F_information_44));
                    // 输出温度数据
                    info = info + "电源温度" + Math.Round(T_V_A_information2.Ts[T_V_A_information2.Ts.Length - 1].temperature_all, 0) + "℃ \n";
                    {
                        int i = 0, j = 2;
                        for (i = 0; i < j; i++)
                        {
                            // 输出电流、电压、温度、状态数据
                            info = info + $"{(i + 1)}通道 电流{Math.Round(T_V_A_information2.As[i].Current_all,1)}";
                            info = info + $"A 电压{Math.Round(T_V_A_information2.Vs[i].Voltage_all, 1)}";
                            info = info + $"V  温度{Math.Round(T_V_A_information2.Ts[i].temperature_all,0)}";
                            info = info + $"℃ 状态{getState(T_V_A_information2.States[i])}\n";
                        }
                    }
                    break;
                case 404:
                    Struct_test.T_V_I_C_F_information_44 T_V_A_information4;
                    T_V_A_information4 = (Struct_test.T_V_I_C_F_information_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_V_I_C_F_information_44));
                                    // 输出温度数据
                    info = info + "电源温度" + Math.Round(T_V_A_information4.Ts[T_V_A_information4.Ts.Length - 1].temperature_all, 0) + "℃ \n";
                        // 遍历通道数
                    {
                        int i = 0, j = 4;
                        for (i = 0; i < j; i++)
                        {
                            // 输出电流、电压、温度、状态数据
                            info = info+$"{i + 1}通道 电流{Math.Round(T_V_A_information4.As[i].Current_all,1)}";
                            info = info + $"A 电压{Math.Round(T_V_A_information4.Vs[i].Voltage_all, 1)}";
                            info = info + $"V  温度{ Math.Round(T_V_A_information4.Ts[i].temperature_all,0)}";
                            info = info + $"℃ 状态{getState(T_V_A_information4.States[i])}\n";
                        }
                    }
                    break;
            }
            return info;
        }
        /// <summary>
        /// Maps state codes 0 to 5 to text; any other code is also reported as "Normal".
        /// </summary>
        public static string getState(int index)
        {
            switch (index)
            {
                case 0:
                    return "Normal";
                case 1:
                    return "Standby";
                case 2:
                    return "Fault";
                case 3:
                    return "Open";
                case 4:
                    return "Overload";
                case 5:
                    return "Clip";
            }
            return "Normal";
        }
        #region dll传输数据格式
        /// <summary>
        /// Builds a full packet: header (Head forced to 0x55) and body bytes plus the getCheckCode
        /// trailer, prefixed by a networkData struct. The packet count is length/450 + 1, e.g. 500
        /// bytes give 2 packets with 50 in the last, yet all content is returned in one array with
        /// step 1.
        /// </summary>
        public static byte[] getHeader(Struct_test.structHeader h, object body)
        {
            h.Head = 0x55;
            byte[] content = UDP_tool.byteMerger(UDP_tool.StructToBytes(h), UDP_tool.StructToBytes(body));
            content = UDP_tool.byteMerger(content, UDP_tool.getCheckCode(content));
            byte count_packs = (byte)(content.Length / 450 + 1);
            short lastlenth = (short)(content.Length % 450);
                byte step = 1;
            return UDP_tool.byteMerger(UDP_tool.StructToBytes(new Struct_test.networkData() { data_flag = 55555, machine_mode = 0, packets_count = count_packs, packets_lastlenth = lastlenth, packets_stepcount = step, data_state = 0 }),content);
        }
        #endregion
    }
}
