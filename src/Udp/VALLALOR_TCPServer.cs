/*
 * Bridges TCP text clients to devices reached over UDP. A listener thread accepts up to ten
 * clients and gives each its own reader thread. Each reader splits the incoming stream into CRLF
 * lines such as "<ip><command>parameter", turns each line into a binary UDP packet and sends it to
 * that IP. Device replies come back in through VALLALOR_Receive, and online-state changes through
 * AddRespondIP and SendOnline. Both queue a deviceInfo in DInfos and signal the wait event.
 * ReceiveDeviceData then hands each queued item to every waiting task in WTasks. All shared lists
 * are guarded by syncRoot.
 */
using static 上位机控制程序1.Struct_test;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Udp
{
    class VALLALOR_TCPServer
    {
        /// <summary>
        /// Cleared only by CloseServer; ListenConnecting and ReceiveDeviceData loop while it is
        /// true.
        /// </summary>
        private bool isListen = true;
        private bool isListen_clients = true;
        /// <summary>
        /// Each accepted client maps to its reader thread. The count is capped at 10 in
        /// ListenConnecting, and entries are removed when a read returns 0 or throws.
        /// </summary>
        public Dictionary<TcpClient, Thread> dic_clients = new Dictionary<TcpClient, Thread>();
        private Thread Connect_Thread;      //监听TCP连接
        private Thread ReceiveDevice_Thread;//监听返回数据
        private TcpListener TcpServer;

        /// <summary>
        /// Holds the last known online state for each monitored device IP, so AddRespondIP can tell
        /// a new IP from a state change.
        /// </summary>
        private Dictionary<string, bool> deviceIP_lst = new Dictionary<string, bool>();
        /// <summary>
        /// Only these function codes are queued by VALLALOR_Receive. LineOrder is included so
        /// online-state items share the same path.
        /// </summary>
        private int[] RDOrders = new int[] { 15, 11, 10, 9, LineOrder, 6 };
        /// <summary>
        /// Auto-reset and created signalled, so the processing loop makes one pass at start.
        /// Several Set calls before a wait wake it only once, but each pass snapshots everything
        /// queued.
        /// </summary>
        private EventWaitHandle wait = new EventWaitHandle(true, EventResetMode.AutoReset);
        /// <summary>
        /// Tasks that link a device IP and function code to the TCP client awaiting the data. Tasks
        /// flagged forever stay until their client leaves; others are removed once they report
        /// isProcessed.
        /// </summary>
        private List<TcpServerWaitingTask> WTasks = new List<TcpServerWaitingTask>();
        /// <summary>
        /// Queue of device data waiting to be matched against WTasks. Processed entries are removed
        /// after each pass.
        /// </summary>
        private List<deviceInfo> DInfos = new List<deviceInfo>();
        /// <summary>
        /// Guards dic_clients, WTasks, DInfos and deviceIP_lst, which are touched from the
        /// listener, reader, processing and caller threads.
        /// </summary>
        private readonly object syncRoot = new object();

        public const string Enter = "\r\n";
        /// <summary>
        /// A function code of its own that tags online-state entries, so they travel through DInfos
        /// and WTasks like real device replies.
        /// </summary>
        public const int LineOrder = 4567;
        public static string[] Source_strs = { "模拟", "Dante", "自动" };
        private const int TCPServer_Port = 45450;

        public VALLALOR_TCPServer()
        {
            // Both threads are background threads, so they do not keep the process alive.
            dic_clients.Clear();
            Connect_Thread = new Thread(ListenConnecting);
            Connect_Thread.IsBackground = true;
            Connect_Thread.Start();
            ReceiveDevice_Thread = new Thread(ReceiveDeviceData);
            ReceiveDevice_Thread.IsBackground = true;
            ReceiveDevice_Thread.Start();
        }
        
        //监听TCP连接
        public void ListenConnecting()
        {
            // Binds to the address returned by UDP.getLocalIp rather than to all interfaces.
            TcpServer = new TcpListener(UDP.getLocalIp().Address, TCPServer_Port);
            TcpServer.Start();
            while (isListen)
            {
                try
                {
                    // Polls Pending every 200 ms instead of blocking in AcceptTcpClient. This lets
                    // the loop notice isListen going false, or TcpServer being set to null by
                    // CloseServer.
                    Thread.Sleep(200);
                    if (TcpServer == null)  break;
                    if (TcpServer.Pending())
                    {
                        TcpClient client = TcpServer.AcceptTcpClient();
                        // The eleventh and later clients are closed at once. InitClientWTasks runs
                        // inside this lock, which is fine because Monitor locks are re-entrant on
                        // the same thread.
                        lock (syncRoot)
                        if (dic_clients.Count < 10)
                        {
                            Thread thread = new Thread(ReceiveClientData);
                            thread.IsBackground = true;
                            thread.Start(client);
                            dic_clients.Add(client, thread);
                            // Gives the new client forever tasks for every IP already in
                            // deviceIP_lst, so it receives their status updates without asking.
                            InitClientWTasks(client);
                        }
                        else
                        {
                            client.Close();
                            client = null;
                        }
                    }
                }
                catch(System.Exception ex)
                {   System.Console.WriteLine(" ListenConnecting "+ ex.Message); }
            }
        }
        //监听每个TCP的命令
        public void ReceiveClientData(object TCPClient)
        {
            // Runs on the client's own thread. orders keeps a partial line between reads so a
            // command split across packets is still joined.
            TcpClient tcpClient = TCPClient as TcpClient;
            int TCPClient_int = 0;
            string orders = "";
            while (isListen_clients)
            {
                try
                {
                    Byte[] bytes = new Byte[2048];
                    NetworkStream Stream = tcpClient.GetStream();
                    TCPClient_int = Stream.Read(bytes, 0, bytes.Length);
                    //将字节数组转换为字符串
                    orders += System.Text.Encoding.Default.GetString(bytes).Trim(new char[] { '\0' });
                    string str;
                    while (isListen_clients)
                    {
                        // Guards against runaway input. Above 500 characters only the last 50 are
                        // kept, then everything up to and including the first CRLF is dropped, so
                        // parsing resumes at a line boundary.
                        if (orders.Length > 500)
                        {
                            orders = orders.Remove(0, orders.Length - 50);
                            int start = orders.IndexOf(Enter);
                            if (start > -1)
                                orders = orders.Remove(0, start + 2);
                        }
                        int end = orders.IndexOf(Enter);
                        if (end >= 0)
                        {
                            // The extracted line keeps its CRLF, because VALLALOR_Receive_Str
                            // rejects lines that do not end with Enter.
                            str = orders.Substring(0, end + 2);
                            orders = orders.Remove(0, end + 2);
                            VALLALOR_Receive_Str(str, tcpClient);
                        }
                        else if (orders.Length > 50)
                        {
                            orders = "";
                            break;
                        }
                        else    break;
                    }
                }
                catch (System.Exception ex)
                {
                    // Setting the count to 0 makes any read error end this client the same way a
                    // clean close does.
                    TCPClient_int = 0;
                    System.Console.WriteLine(" ReceiveClientData " + ex.Message);
                    if (!isListen_clients)  break;
                }
                // Read returns 0 when the peer has closed. The client is then dropped from the
                // table, its tasks are removed and its socket is closed.
                if (TCPClient_int == 0)
                {
                    lock (syncRoot) dic_clients.Remove(tcpClient);
                    RemoveClient(tcpClient);
                    break;
                }
            }
        }
        //解析每个命令
        public void VALLALOR_Receive_Str(string str, TcpClient client)
        {
            // Expected form is the device IP, the command in angle brackets, an optional
            // parameter, then CRLF, at most 40 characters in all. Lines that do not match are
            // silently ignored.
            if (!str.EndsWith(Enter)) return;
            int index_L = str.IndexOf("<"), index_R = str.IndexOf(">");
            if (index_L < 0 || index_R < 0)     return;
            if (index_R <= index_L || str.Length > 40)    return;
            IPAddress ip;
            // The text before '<' must parse as an IP address; it becomes the UDP destination.
            if (!IPAddress.TryParse(str.Substring(0, index_L), out ip))       return;
            string cmd = str.Substring(index_L, index_R - index_L + 1);
            if (cmd.StartsWith("<") && cmd.EndsWith(">"))
            {
                // For example, a line ending in "<设置音量>CH1 -20\r\n" gives info "CH1 -20". getTD
                // turns that into channel 0 and getCHValue into -20. Commands not listed in the
                // switch fall through with no effect.
                string info = str.Remove(0, index_R + 1).Replace(Enter, "");
                switch (cmd)
                {
                    case "<开机>":
                        SendSwitch(0, ip);
                        break;
                    case "<待机>":
                        SendSwitch(1, ip);
                        break;
                    case "<查询开关机状态>":
                        SendSwitch(2, ip);
                        break;
                    case "<静音>":
                        SendMute(0, getTD(info), ip);
                        break;
                    case "<取消静音>":
                        SendMute(1, getTD(info), ip);
                        break;
                    case "<查询静音状态>":
                        SendMute(2, getTD(info), ip);
                        break;
                    case "<设置音量>":
                        SendVolume(0, getTD(info), getCHValue(info), ip, client);
                        break;
                    case "<查询音量信息>":
                        SendVolume(1, getTD(info), 000, ip, client);
                        break;
                    case "<设置音源>":
                        SendSource(0, getTD(info), (int)getCHValue(info), ip);
                        break;
                    case "<查询音源信息>":
                        SendSource(1, getTD(info), 000, ip);
                        break;
                    case "<查询在线状态>":
                        SendOnline(ip);
                        break;
                    case "<调用预案>":
                        SendRecall((int)getCHValue(info), ip);
                        break;
                    case "<查询运行状态>":
                        queryT_V_A(ip, client);
                        break;
                }
            }
        }

        //数据处理
        private int getTD(string info)
        {
            // Returns -1 unless info starts with "CH" and has at least three characters. A digit
            // after "CH" is converted from one-based to zero-based: "CH3" gives 2. A non-digit
            // gives 0, because TryParse writes 0 to its out value.
            int CH = -1;
            if (info.Length >= 3 && info.StartsWith("CH"))
                if (int.TryParse(info.Substring(2, 1), out CH))
                    CH--;
            return CH;
        }
        private float getCHValue(string info)
        {
            // Returned unchanged when info is empty or longer than 20 characters.
            float vol = 1234567;
            if (info.Length < 1 || info.Length > 20)
                return vol;
            // "CH1 -20.46" has its space at index 3, so the text from index 4 is parsed: -20.46,
            // rounded to one decimal gives -20.5. Any other text is parsed whole, and a failed
            // parse leaves 0.
            if (info.StartsWith("CH") && info.IndexOf(" ") == 3 && info.Length >= 5)
                float.TryParse(info.Substring(4, info.Length - 4), out vol);
            else
                float.TryParse(info, out vol);
            vol = (float)System.Math.Round(vol, 1);
            return vol;
        }
        //构建UDP传输结构
        public byte[] getHeader(structHeader h, object body)
        {
            // Builds the packet as a networkData prefix, then the header, the body, and a check
            // code computed over header plus body.
            h.Head = 85;
            byte[] sendB = UDP_tool.byteMerger(UDP_tool.StructToBytes(h), UDP_tool.StructToBytes(body));
            sendB = UDP_tool.byteMerger(sendB, UDP_tool.getCheckCode(sendB));
            // Packet count and last length are based on 450-byte pieces. A 500-byte payload gives
            // 500/450+1 = 2 packets, the last one 50 bytes long.
            byte a = (byte)(sendB.Length / 450 + 1);
            short b = (short)(sendB.Length % 450);
            byte c = 1;
            networkData networkData1 = new networkData();
            networkData1.data_flag = 55555;
            networkData1.machine_mode = 0;
            networkData1.packets_count = a;
            networkData1.packets_lastlenth = b;
            networkData1.packets_stepcount = c;
            networkData1.data_state = 0;
            return UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData1), sendB);
        }
        //发送命令
        private void SendSwitch(int order, IPAddress ip)
        {
            structHeader header = new structHeader();
            header.Function_code = 15;
            header.Link = -1;
            Standby_data data = new Standby_data();
            data.Standby = 0;
            // Order 0 sends Standby 0 and order 1 sends Standby 1, both with Status_code 0. Order
            // 2 sends Status_code 2 as a query. Any other order sends the defaults.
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
            byte[] bs = getHeader(header, data);
            UDP.UDP_Receive.Send(bs, bs.Length, new IPEndPoint(ip, UDP.SEND_PORT));
        }
        private void SendMute(int order, int td, IPAddress ip)
        {
            // Only channels 0 to 7 are sent; getTD's -1 for malformed input stops here.
            if (td < 0 || td > 7)        return;
            structHeader header = new structHeader();
            header.Function_code = 10;
            header.in_out_flag = 1;
            header.Status_code = 0;
            header.chx = (byte)td;
            mute_data data = new mute_data();
            data.mute = 0;
            // As in SendSwitch, orders 0 and 1 set the mute value, and order 2 turns the packet
            // into a status query.
            switch (order)
            {
                case 0:
                    header.Status_code = 0;
                    break;
                case 1:
                    header.Status_code = 0;
                    data.mute = 1;
                    break;
                case 2:
                    header.Status_code = 2;
                    break;
            }
            byte[] bs = getHeader(header, data);
            UDP.UDP_Receive.Send(bs, bs.Length, new IPEndPoint(ip, UDP.SEND_PORT));
        }
        private void SendVolume(int order, int td, float value, IPAddress ip, TcpClient client)
        {
            if (td < 0 || td > 7)        return;
            // The -80 to 18 range is enforced only when td is 0; other channels pass any value.
            if (td == 0)    if (value < -80 || value > 18)     return;
            structHeader header = new structHeader();
            header.Function_code = 9;
            header.Status_code = 0;
            header.chx = (byte)td;
            vol_data data = new vol_data();
            switch (order)
            {
                case 0:
                    header.Status_code = 0;
                    data.vol = value;
                    break;
                case 1:
                    header.Status_code = 2;
                    break;
            }
            byte[] bs = getHeader(header, data);
            UDP.UDP_Receive.Send(bs, bs.Length, new IPEndPoint(ip, UDP.SEND_PORT));
            // Registers a one-shot task so the volume reply from this IP, function code 9, is
            // forwarded to the requesting client. The task is added for both set and query.
            lock (syncRoot) WTasks.Add(new TcpServerWaitingTask(9, ip.ToString(), client));
        }
        private void SendSource(int order, int td, int value, IPAddress ip)
        {
            if (td < 0 || td > 7)        return;
            // As with volume, the 0 to 2 source range is checked only on channel 0. The float from
            // getCHValue was truncated to int by the caller.
            if (td == 0)    if (value < 0 || value > 2)     return;
            structHeader header = new structHeader();
            header.Function_code = 11;
            header.Status_code = 0;
            header.chx = (byte)td;
            Source_data data = new Source_data();
            data.Source = (byte)value;
            switch (order)
            {
                case 0:
                    header.Status_code = 0;
                    break;
                case 1:
                    header.Status_code = 2;
                    break;
            }
            byte[] bs = getHeader(header, data);
            UDP.UDP_Receive.Send(bs, bs.Length, new IPEndPoint(ip, UDP.SEND_PORT));
        }
        private void SendRecall(int ch, IPAddress ip)
        {
            // The parameter is one-based. For example, "5" becomes preset slot 4, and only slots 0
            // to 15 are sent.
            ch--;
            if (ch < 0 || ch > 15)  return;
            structHeader header = new structHeader();
            header.Function_code = 59;
            header.Link = -1;
            Save_Recall_data data = new Save_Recall_data();
            data.mode = 2;
            data.ch_x = (byte)ch;
            byte[] bs = getHeader(header, data);
            UDP.UDP_Receive.Send(bs, bs.Length, new IPEndPoint(ip, UDP.SEND_PORT));
        }
        private void queryT_V_A(IPAddress ip, TcpClient client)
        {//查询运行状态
            //标题行编号：0x55（固定）
            structHeader header = new structHeader();
            header.Head = 85;
            header.Link = -1;
            header.Function_code = 6;
            header.Status_code = 2;
            // A status query has no body, so null is passed as the body to getHeader.
            byte[] bs = getHeader(header, null);
            UDP.UDP_Receive.Send(bs, bs.Length, new IPEndPoint(ip, UDP.SEND_PORT));

            // One-shot task for function code 6, so the status reply from this device is routed
            // back to this client.
            lock (syncRoot) WTasks.Add(new TcpServerWaitingTask(6, ip.ToString(), client));
        }
        private void SendOnline(IPAddress ip)
        {
            // Answers from the main window's device table instead of asking the device. Only the
            // first row whose IP matches is queued, tagged with LineOrder.
            foreach (Device_Info item in MainWindow.main_Table.Main_DeivesData)
                if (item.IP.Equals(ip.ToString()))
                {
                    lock (syncRoot) DInfos.Add(new deviceInfo(LineOrder, item.IP, item.Online));
                    wait.Set();
                    break;
                }
        }

        //监听的IP
        //添加或者修改
        public void AddRespondIP(string ip, bool lineState)
        {
            // A new IP is stored, and each connected client that has no forever task for it gets
            // the four forever tasks. A known IP whose state changed is updated, and the change is
            // queued only when some task could receive it. A known IP with an unchanged state does
            // nothing.
            lock (syncRoot)
            if (!deviceIP_lst.Keys.Contains(ip))
            {
                deviceIP_lst.Add(ip, lineState);
                foreach (KeyValuePair<TcpClient, Thread> item in dic_clients)
                {
                    int index = WTasks.FindIndex(delegate (TcpServerWaitingTask wtask) {
                        return wtask.Client.Equals(item.Key) && wtask.IP.Equals(ip) && wtask.isForever; });
                    if (index == -1)
                    {
                        WTasks.Add(new TcpServerWaitingTask(15, ip, item.Key, true));
                        WTasks.Add(new TcpServerWaitingTask(10, ip, item.Key, true));
                        WTasks.Add(new TcpServerWaitingTask(11, ip, item.Key, true));
                        WTasks.Add(new TcpServerWaitingTask(LineOrder, ip, item.Key, true));
                    }
                }
            }
            else if (deviceIP_lst[ip] != lineState)
            {
                deviceIP_lst[ip] = lineState;
                if (WTasks.Count > 0)
                {
                    DInfos.Add(new deviceInfo(LineOrder, ip, lineState));
                    wait.Set();
                }
            }
        }
        //将监听的ip添加到新的客户端
        public void InitClientWTasks(TcpClient client)
        {
            lock (syncRoot)
            foreach (KeyValuePair<string, bool> item in deviceIP_lst)
            {
                // One forever task is added for each of codes 15, 10, 11 and LineOrder, so
                // unsolicited changes to these are pushed to the client. Volume (9) and status (6)
                // are only sent when asked for.
                WTasks.Add(new TcpServerWaitingTask(15, item.Key, client, true));
                WTasks.Add(new TcpServerWaitingTask(10, item.Key, client, true));
                WTasks.Add(new TcpServerWaitingTask(11, item.Key, client, true));
                WTasks.Add(new TcpServerWaitingTask(LineOrder, item.Key, client, true));
            }
        }
        //客户端退出，需要删除其相关的监听任务
        public void RemoveClient(TcpClient client)
        {
            // Drops every task owned by this client, one-shot or forever, so no further data is
            // sent to a closed connection.
            lock (syncRoot) WTasks.RemoveAll(delegate (TcpServerWaitingTask wtask)
            { return wtask == null || wtask.Client.Equals(client); });
            if (client != null) {
                client.Client.Shutdown(SocketShutdown.Both);
                client.Close();
                client = null;
            }
        }

        private void ReceiveDeviceData()
        {
            while (isListen)
            {
                try
                {
                    // Each pass starts when data is queued. The shared lists are copied under the
                    // lock so that matching and sending run without holding syncRoot.
                    wait.WaitOne();
                    List<deviceInfo> dis = new List<deviceInfo>();
                    List<TcpServerWaitingTask> wts = new List<TcpServerWaitingTask>();
                    lock (syncRoot)
                    {
                        DInfos.ForEach(delegate (deviceInfo item) { dis.Add(item); });
                        WTasks.ForEach(delegate (TcpServerWaitingTask item) { wts.Add(item); });
                    }
                    dis.Reverse();      //将集合按时间倒序
                    dis.Distinct(new Distinct_DInfo());
                    dis.Reverse();      //将顺序换回来
                    foreach (deviceInfo di in dis)
                    {
                        // Each unhandled item is offered to every task. Tasks that report
                        // isProcessed are removed from the local copy, so later items in the same
                        // pass do not reach them again.
                        if (!di.isProcessed)
                        {
                            wts.ForEach(delegate (TcpServerWaitingTask item) //TCP任务命令处理
                            {
                                item.setReceiveData(di);
                            });                            //处理任务命令
                            wts.RemoveAll(delegate (TcpServerWaitingTask item) { return item.isProcessed; });
                            di.isProcessed = true;
                        }
                    }
                    dis.Clear();
                    wts.Clear();
                    dis = null; wts = null;
                    // Items added by other threads during this pass are still unprocessed and stay
                    // queued for the next signal.
                    lock (syncRoot) DInfos.RemoveAll(delegate (deviceInfo item) { return item.isProcessed; });
                }
                catch (System.Exception ex)
                {
                    System.Console.WriteLine(WTasks.Count + "--处理线程---" + ex.Message);
                }
                // Runs even after an exception, so finished one-shot tasks still leave the shared
                // list.
                lock (syncRoot) WTasks.RemoveAll(delegate (TcpServerWaitingTask item) { return item.isProcessed; });
            }
        }

        public void VALLALOR_Receive(int Function_code, int CH, string ip, byte[] body)
        {
            lock (syncRoot)
            if (RDOrders.Contains(Function_code) && WTasks.Count > 0)
            {
                DInfos.Add(new deviceInfo(Function_code, CH, ip, body));
                wait.Set();
            }
        }

        public void CloseServer()
        {
            // The processing thread is aborted first. The flags then stop the loops, and nulling
            // TcpServer makes the accept loop break on its null check. Each client thread is then
            // aborted and its socket shut down before the table is cleared.
            ReceiveDevice_Thread.Abort();
            isListen = false; isListen_clients = false;
            TcpServer.Stop();
            TcpServer = null;
            lock (syncRoot)
            foreach (KeyValuePair<TcpClient, Thread> clientPair in dic_clients)
            {
                clientPair.Value.Abort();
                clientPair.Key.Client.Shutdown(SocketShutdown.Both);
                clientPair.Key.Client.Close();
                clientPair.Key.Client = null;
            }
            lock (syncRoot) dic_clients.Clear();
        }
    }
}
