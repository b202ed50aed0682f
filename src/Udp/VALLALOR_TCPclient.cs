/*
 * Keeps one TCP connection to a configurable server and reports the link, fault and power state of
 * monitored device IPs as "controlSet" lines. init_TCPclient connects on a background thread and,
 * after a successful connect, starts a watchdog that reconnects after a drop or a settings change,
 * and a loop that resends full state every intervalTime seconds. The receive thread reads
 * CRLF-terminated "key:value" messages that answer a login prompt, change the server address, port
 * or interval, and add or delete monitored IPs. Each Fendadex_IP sends a line as soon as one of
 * its values changes. Fendadex_IPs is the shared list, locked by every thread that touches it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Udp
{
    class VALLALOR_TCPclient
    {
        /// <summary>
        /// Link, Fault and Power are the state codes accepted by the integer overload of
        /// Fendadex_monitor.
        /// </summary>
        public const int Link = 0, Fault = 1, Power = 2;
        public const string Enter = "\r\n";
        private static TcpClient tcpClient;
        private static IPEndPoint Local_IPE;
        private static NetworkStream TcpStream;
        public static IPAddress Server_ip;//服务器的IP地址
        /// <summary>
        /// In seconds. setIntervalTime accepts 0.1 to 600.
        /// </summary>
        public static float intervalTime = 10;     //间隔时间
        public static List<Fendadex_IP> Fendadex_IPs = new List<Fendadex_IP>();
        private static Thread Receive_Thread = null;
        private static Thread Fendadex_BThread = null;
        public static int Server_port = 1632;
        /// <summary>
        /// Count of failed connect attempts since the last success. juge_connenct uses 0 to know an
        /// open stream exists, and receive stops once it passes 1800.
        /// </summary>
        private static int connect_Count = 0;      //重连次数
        /// <summary>
        /// Setting this to false is how setPort, setTcp_IP and setServer force a reconnect: the
        /// watchdog sees it within a second.
        /// </summary>
        private static bool isConnect = false;
        public static bool isInit = false;

        public static void init_TCPclient()
        {
            new Thread(
                () =>
                {
                    try
                    {
                        // The server address starts as this machine's own address and is replaced
                        // later by setServer or ServerIPSet. The watchdog and periodic sender
                        // start only if this first connect succeeds.
                        Local_IPE = UDP.getLocalIp();
                        Server_ip = UDP.getLocalIp().Address; //初始化IP为网关地址
                        setConnect();
                        if (isConnect)
                        {
                            new Thread(juge_connenct).Start();
                            Fendadex_BThread = new Thread(sendFendadex10s);
                            Fendadex_BThread.Start();
                            isInit = true;
                        }
                    }
                    catch (Exception) { }
                }).Start();
        }

        public static void setConnect()
        {
            try
            {
                int tmp_port = 45454;
                // Picks the first local port from 45454 upward that PortIsWait reports as free. If
                // 45454 is still in CloseWait, 45455 is tried. If all 2000 are waiting, 47453 is
                // used anyway.
                for (int i = 0; i < 2000; i++)
                {
                    tmp_port = i + 45454;
                    if (!PortIsWait(tmp_port))
                        break;
                }
                Local_IPE.Port = tmp_port;
                tcpClient = new TcpClient(Local_IPE);
                tcpClient.Connect(Server_ip, Server_port);
                TcpStream = tcpClient.GetStream();
                isConnect = true;
                // Only one receive thread runs at a time; the old one is aborted before the new
                // stream's reader starts.
                if (Receive_Thread != null)
                    Receive_Thread.Abort();
                Receive_Thread = new Thread(receive);
                Receive_Thread.Start();
                connect_Count = 0;
            }
            catch (Exception)
            {
                isConnect = false;
                connect_Count++;
            }
        }

        public static void send(string str)
        {
            if (isConnect)
            {
                // Every message is sent CRLF-terminated, matching the framing the receive side
                // expects. Write errors are swallowed, and the watchdog detects the drop.
                if (!str.EndsWith(Enter))   str += Enter;
                byte[] data = Encoding.Default.GetBytes(str);
                try
                {
                    TcpStream.Write(data, 0, data.Length);
                }
                catch (Exception) { }
            }
        }

        private static void receive()
        {
            while (connect_Count <= 1800)
            {
                try
                {
                    if (!isConnect)
                        break;
                    byte[] bytes = new byte[1024];
                    int i = TcpStream.Read(bytes, 0, 1024);
                    // A read of 2 bytes or fewer ends the thread. A chunk not ending in CRLF is
                    // dropped whole, so each message is expected to arrive in a single read.
                    if (i <= 2)
                        break;
                    if (bytes[i - 1] == 10 && bytes[i - 2] == 13)
                    {
                        String str_Receive = Encoding.Default.GetString(bytes, 0, i - 2);
                        str_Receive = str_Receive.TrimEnd(new char[] { '\0' });
                        setReceiveData(str_Receive);
                    }
                }
                catch (Exception)
                {
                    // Marking the link down makes the next loop pass exit and lets the watchdog
                    // reconnect.
                    isConnect = false;
                }
            }
        }

        public static void setReceiveData(string message)
        {
            string str_left = message;
            // Splits at the first ':'. For example, "ServerPortSet:2000" gives key "ServerPortSet"
            // and value "2000". With no colon, or a colon at index 0, both key and value are the
            // whole message.
            if (message.IndexOf(":") > 0)
                str_left = message.Remove(message.IndexOf(":"));
            string str_right = message.Substring(message.IndexOf(":") + 1, message.Length - message.IndexOf(":") - 1);
            switch (str_left)
            {
                case "Name":
                    send("defaultuser");
                    break;
                case "Password":
                    send("Disallow");
                    break;
                case "ServerIPSet":
                    setTcp_IP(str_right);
                    break;
                case "ServerPortSet":
                    setPort(str_right);
                    break;
                case "IntervalTimeSet":
                    setIntervalTime(str_right);
                    break;
                case "AddNewIP":
                    Add_deviceIP(str_right);    //添加ip
                    break;
                case "DeleteIP":
                    Delete_deviceIP(str_right); //删除ip
                    break;
                default:
                    break;
            }
        }

        //测试连接状态
        private static void juge_connenct()
        {
            while (true)
            {
                Thread.Sleep(1000);
                // Checked once a second. The stream is closed only on the first failure after a
                // success, when connect_Count is still 0. Each failed retry increases the count,
                // so later passes just close the client and try again.
                if (!IsOnline(tcpClient) || !isConnect)
                {
                    if (connect_Count == 0)
                        TcpStream.Close();
                    tcpClient.Close();
                    setConnect();
                }
            }
        }

        //每10秒向服务器发送一次参数
        private static void sendFendadex10s()
        {
            while (true)
            {
                Fendadex_IP[] ips;
                // Takes a snapshot under the lock so that sending, with its sleeps, does not block
                // other threads updating the list.
                lock (Fendadex_IPs) ips = Fendadex_IPs.ToArray();
                for (int i = 0; i < ips.Length; i++)
                {
                    // Only IPs currently online are reported. getAllStr sends link, fault and
                    // power together.
                    if (ips[i].Link == 1)
                    {
                        send(ips[i].getAllStr());
                        Thread.Sleep(10);
                    }
                }
                Thread.Sleep((int)(intervalTime * 1000));
            }
        }
        //设置端口号，自动重连
        private static void setPort(string str)
        {
            int port = 0;
            if (Int32.TryParse(str, out port))
                setPort(port);
        }

        public static void setPort(int port)
        {
            // Ports 1001 to 59999 are accepted; anything else is ignored without a reply.
            if (port > 1000 && port < 60000)
            {
                Server_port = port;
                isConnect = false;
            }
        }

        //设置IP，自动重连
        public static void setTcp_IP(string str)
        {
            IPAddress ip;
            if (IPAddress.TryParse(str, out ip))
            {
                Server_ip = ip;
                isConnect = false;
            }
        }

        //设置ip和端口号，时间间隔，自动重连
        public static void setServer(IPAddress IP, int port, float ms)
        {
            bool isRether = false;
            // The interval is always applied, but a reconnect is forced only when the address or
            // port actually changes.
            if (!IP.Equals(Server_ip) || port != Server_port)
                isRether = true;
            Server_ip = IP;
            Server_port = port;
            intervalTime = ms;
            if (isRether)
                isConnect = false;
        }
        
        //添加或删除监视IP
        private static void Add_deviceIP(string str)
        {
            // A new entry starts with Link 0. setLink(1) is called, and so a line is sent, only
            // when the device is found online in the main table. The final setLink(0) matches the
            // current value, so it sends nothing.
            lock (Fendadex_IPs)
            if (!Fendadex_IPsContainsIP(str))
            {
                Fendadex_IP IP = new Fendadex_IP();
                IP.IP = str;
                Fendadex_IPs.Add(IP);
                foreach (Device_Info device_Info in MainWindow.main_Table.Main_DeivesData)
                {
                    if (device_Info.IP.Equals(str))
                    {
                        if (!device_Info.Online)
                            break;
                        IP.setLink(1);
                        return;
                    }
                }
                IP.setLink(0);
            }
        }
        /// <summary>
        /// Adds without looking up state or sending anything; used when loading the saved list.
        /// </summary>
        public static void AddFendadex_IP(string str)
        {
            lock (Fendadex_IPs)
            if (!Fendadex_IPsContainsIP(str))
            {
                Fendadex_IP IP = new Fendadex_IP();
                IP.IP = str;
                Fendadex_IPs.Add(IP);
            }
        }
        private static void Delete_deviceIP(string str)
        {
            lock (Fendadex_IPs)
            if (Fendadex_IPsContainsIP(str))
            {
                // Breaking right after Remove ends the foreach before its enumerator runs again,
                // which would throw on the changed list. The server gets a true reply, or false
                // when the IP was not listed.
                foreach (Fendadex_IP item in Fendadex_IPs)
                {
                    if (item.IP.Equals(str))
                    {
                        Fendadex_IPs.Remove(item);
                        send("Delete \"" + str + "\" true");
                        break;
                    }
                }
            }
            else
                send("Delete \""+ str + "\" false");
        }

        private static void setIntervalTime(string str)
        {
            float fl = 0;
            // The reply echoes the text as received, with an "s" appended, and reports whether it
            // was accepted.
            if (float.TryParse(str, out fl) && fl >= 0.1 && fl <= 600)
            {
                intervalTime = fl;
                send("IntervalTimeSet \"" + str + "s\" true");
            }
            else
                send("IntervalTimeSet \"" + str + "s\" false");
        }

        //判断ip是否在Nware中
        public static bool Fendadex_IPsContainsIP(string ip)
        {
            // Callers that already hold the Fendadex_IPs lock can call this, because Monitor locks
            // are re-entrant.
            lock (Fendadex_IPs)
            foreach (Fendadex_IP n in Fendadex_IPs)
            {
                if (n.IP.Equals(ip))
                    return true;
            }
            return false;
        }

        //获取Nware传回的数据
        public static void Fendadex_monitor(string ip, bool online, string state)
        {//状态监视
            if (!isConnect)     return;
            // Only runs while connected. The update runs on a new thread, so the caller does not
            // wait on the list lock or on sends.
            new Thread(() =>
            {
                lock (Fendadex_IPs)
                foreach (Fendadex_IP item in Fendadex_IPs)
                {
                    if (item.IP.Equals(ip))
                    {
                        if (online)
                            item.setLink(1);
                        else
                            item.setLink(0);
                        // " " leaves fault and power as they are. "Fault" sets the fault flag,
                        // "PowerError" and "Standby" set power to 0, and any other text clears the
                        // fault and sets power to 1. Each setter sends a line only when its value
                        // changes.
                        switch (state)
                        {
                            case " ":
                                break;
                            case "Fault":
                                item.setFault(Fault);
                                break;
                            case "PowerError":
                                item.setPower(0);
                                break;
                            case "Standby":
                                item.setPower(0);
                                break;
                            default:
                                item.setFault(0);
                                item.setPower(1);
                                break;
                        }
                    }
                }
            }).Start();
        }

        /// <summary>
        /// Same mapping as the string overload but by code, and run on the caller's thread. Link is
        /// left unchanged.
        /// </summary>
        public static void Fendadex_monitor(string ip, int state)
        {//状态监视
            if (!isConnect)     return;
            lock (Fendadex_IPs)
            foreach (Fendadex_IP item in Fendadex_IPs)
            {
                if (item.IP.Equals(ip))
                {
                    switch (state)
                    {
                        case Fault:
                            item.setFault(Fault);
                            break;
                        case Power:
                            item.setPower(0);
                            break;
                        default:
                            item.setFault(0);
                            item.setPower(1);
                            break;
                    }
                }
            }
        }

        //判断网络是否现在
        public static bool IsOnline(TcpClient tcpC)
        {
            // A socket that polls readable within 1000 microseconds but has no bytes available has
            // been closed by the peer. This and a false Connected both count as offline.
            return !((tcpC.Client.Poll(1000, SelectMode.SelectRead) && (tcpC.Client.Available == 0)) || !tcpC.Client.Connected);
        }

        //判断端口是否被占用
        public static bool PortInUse(int port)
        {
            // Looks only at local TCP listeners, not at established connections.
            bool inUse = false;
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] ipEndPoints = ipGlobalProperties.GetActiveTcpListeners();
            foreach (IPEndPoint endPoint in ipEndPoints)
            {
                if (endPoint.Port == port)
                {
                    inUse = true;
                    break;
                }
            }
            return inUse;
        }
        //判断端口是否被TCP占用兼等待释放
        public static bool PortIsWait(int port)
        {
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            TcpConnectionInformation[] tcpInfos = ipGlobalProperties.GetActiveTcpConnections();
            foreach (TcpConnectionInformation tcpInfo in tcpInfos)
            {
                // Only the first connection with local port Server_port and remote port `port`
                // decides the result: true when it is in CloseWait. Without such a connection the
                // result is false.
                if (tcpInfo.LocalEndPoint.Port == Server_port && tcpInfo.RemoteEndPoint.Port == port)
                    return tcpInfo.State.Equals(TcpState.CloseWait);
            }
            return false;
        }

        public static void Read_Add_IP()
        {
            // Reads the saved IP list from the working directory. On any read error an empty file
            // is created, so later saves have a file to write to.
            string docPath = Environment.CurrentDirectory + "/FendadexItem Dictionary.txt";
            List<string> strls = new List<string>();
            try
            {//获取已保存的监视ip
                using (StreamReader sr = new StreamReader(docPath, Encoding.Default))
                {
                    BinaryReader br = new BinaryReader(sr.BaseStream);
                    byte[] bytes = br.ReadBytes((int)sr.BaseStream.Length);
                    // An empty file yields no entries. Loaded IPs are added without link state, so
                    // nothing is sent until a monitor update arrives.
                    if (bytes.Length != 0)
                        strls = BytesToData(bytes);     //将二进制数据转为集合
                    br.Close();
                    sr.Close();
                }
            }
            catch (Exception)
            { FileStream fs = new FileStream(docPath, FileMode.OpenOrCreate); fs.Close(); }
            if (strls != null)
                foreach (string item in strls)
                    AddFendadex_IP(item);
        }

        private static List<string> BytesToData(byte[] bs)
        {
            using (MemoryStream ms = new MemoryStream(bs))
            using (BinaryReader br = new BinaryReader(ms, Encoding.UTF8))
            {//与 FendadexItem_S.WriteItemData 写入的格式相同(个数 + 字符串)
                // The layout is a 32-bit count followed by that many length-prefixed UTF-8
                // strings.
                int count = br.ReadInt32();
                List<string> list = new List<string>();
                for (int i = 0; i < count; i++)
                    list.Add(br.ReadString());
                return list;
            }
        }

        //只允许反序列化字符串集合
        private sealed class StringListBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == typeof(List<string>) || type == typeof(string) || type == typeof(string[]))
                    return type;
                throw new SerializationException("Unexpected type: " + typeName);
            }
        }
    }

    /// <summary>
    /// Per-IP state reported to the server. Each setter sends its "controlSet" line only when the
    /// value actually changes. For example, IP X with Link 1 produces `controlSet "LX" 1` plus
    /// CRLF, with the prefix letter F or P for fault and power. getAllStr joins all three lines,
    /// and since the result already ends with CRLF, send adds none.
    /// </summary>
    class Fendadex_IP      //监视IP及其状态
    {
        /// <summary>
        /// Power starts at 1 while Link and Fault start at 0, so the first report for an online
        /// device says no fault and power on.
        /// </summary>
        private int Power = 1;
        public int Link = 0;    //在线状态
        private int Fault = 0;  //有无故障
        public string IP = "";

        public void setLink(int link)
        {
            if (link != Link)
            {
                Link = link;
                VALLALOR_TCPclient.send(getLinkStr());
            }
        }
        public void setFault(int fault)
        {
            if (Fault != fault)
            {
                Fault = fault;
                VALLALOR_TCPclient.send(getFaultStr());
            }
        }
        public void setPower(int power)
        {
            if (Power != power)
            {
                Power = power;
                VALLALOR_TCPclient.send(getPowerStr());
            }
        }

        public string getLinkStr()
        {
            return ("controlSet \"L" + IP + "\" " + Link + "\r\n");
        }
        public string getFaultStr()
        {
            return ("controlSet \"F" + IP + "\" " + Fault + "\r\n");
        }
        public string getPowerStr()
        {
            return ("controlSet \"P" + IP + "\" " + Power + "\r\n");
        }
        public string getAllStr()
        {
            string str = (getLinkStr() + getFaultStr() + getPowerStr());
            return str;
        }
    }
}
