/*
 * Runs the host side of a packet protocol with audio devices over UDP or an RS485 link. initUDP
 * binds one UdpClient, starts a receive loop and a polling loop, and starts a 4-second timer that
 * broadcasts discovery requests. Outgoing commands are built as structHeader plus body plus check
 * code, cut into 450-byte chunks, and each chunk gets the 10-byte network header carrying the
 * flag, packet count, index and last length. Each chunk waits for an ACK through UDP_tool.outTime
 * and is retried up to three times. Incoming datagrams are filtered, acknowledged, reassembled in
 * Receivedata and checked, then dispatched on the UI dispatcher: replies from ClientIP go to
 * ClientDataSet and all others go to NoClientDataSet. intoCW moves the class between broadcast
 * discovery and a connected mode in which it polls one device, and initUDP must run before the
 * send, refresh and timer methods use UDP_Receive or TimerRefresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.ReceiveDatas;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// All members are static, so the receive thread, the poll thread, timer callbacks, per-command
    /// send threads and the UI thread all read and write the same fields.
    /// </summary>
    class UDP
    {
        /// <summary>
        /// 传输命令的网络包头部长度，10个字节
        /// </summary>
        public const int networkData_size = 10;

        /// <summary>
        /// 网络监听端口
        /// </summary>
        public const int SERVER_PORT = 8234;

        /// <summary>
        /// 发送端口号
        /// </summary>
        public const int SEND_PORT = 45455;

        /// <summary>
        /// 接收端口号
        /// </summary>
        public const int RECEIVE_PORT = 45454;

        /// <summary>
        /// Destination of commands, built by setSendIP on SEND_PORT, or on REMOTE_PORT when
        /// Is_Remote is set. The send loops also pass its address string to outTime when RS485
        /// carried the packet, so it has to be set before any send.
        /// </summary>
        public static IPEndPoint SEND_IP = null;

        /// <summary>
        /// 接收端口号
        /// </summary>
        private static IPEndPoint RECEIVE_IP = null;

        /// <summary>
        /// Endpoint that acknowledgements go to. isNotice_Longdata repoints it at the sender of
        /// every data packet (data_state 0), just before setReceiveData sends the ACK for that
        /// packet.
        /// </summary>
        public static IPEndPoint ACK_IP = null;

        /// <summary>
        /// 广播IP
        /// </summary>
        public static IPEndPoint BROADCAST_IP = new IPEndPoint(IPAddress.Parse("255.255.255.255"), SEND_PORT);
        public static IPEndPoint Multicast_IP = new IPEndPoint(IPAddress.Parse("239.45.45.5"), SEND_PORT);

        /// <summary>
        /// One socket serves all receiving and all sending; it is bound to UDP_IP (local address,
        /// RECEIVE_PORT). setUDPClient disposes it and replaces it, and the receive loop reads the
        /// field again on each pass, so it picks up the new instance.
        /// </summary>
        public static UdpClient UDP_Receive;

        /// <summary>
        /// UDP接收数据
        /// </summary>
        private static byte[] Receivedata = null;

        /// <summary>
        /// Holds the last datagram that was assembled. Every sender overwrites it, including the
        /// poll thread and concurrent send threads, so it only shows whichever of them wrote last.
        /// </summary>
        public static byte[] SendData;

        //客户端的ip设备
        public static String ClientIP = null;

        /// <summary>
        /// Local bind endpoint, built by setUDPIp from the chosen address and RECEIVE_PORT.
        /// </summary>
        private static IPEndPoint UDP_IP = null;

        /// <summary>
        /// machine_mode from the network header of the latest data packet. It is passed with
        /// reassembled bodies to VALLALOR_Server and to several RD_All setters.
        /// </summary>
        public static short ReceiveModeNumber = 0;
        /// <summary>
        /// MAC strings taken from Initialization replies since the list was last cleared. refrash
        /// uses it to mark missing devices offline, and initUDP2 uses it to decide which interface
        /// answered.
        /// </summary>
        public static List<string> refresh_MacList = new List<string>();
        /// <summary>
        /// Gate for the polling in queryT_V_A. A send thread clears it while a command is in flight
        /// and sets it again afterwards, so that polls do not interleave with the command's chunks.
        /// </summary>
        public static bool isRefresh = false;
        /// <summary>
        /// Outcome of the most recent send thread. It is false when some chunk got no ACK within
        /// three tries.
        /// </summary>
        public static bool isSendSuccess = false;
        /// <summary>
        /// Set by the receive loop for every checked packet from ClientIP. judgeOnline reads it
        /// every 25 polls, clears it and turns it into QuanJu.Basic1.ConnectionState.
        /// </summary>
        public static bool isClien = false;
        /// <summary>
        /// Set when intoCW connects to a device.
        /// </summary>
        public static bool isIntoCW = false;
        /// <summary>
        /// Fires refrash every 4 s while broadcasting. intoCW(true) stops it, and
        /// setIsBroadcast(true) starts it again.
        /// </summary>
        private static System.Timers.Timer TimerRefresh;
        private static Thread Receive_Thread;
        private static Thread Send_Thread;
        private static Thread Refresh_Thread;
        /// <summary>
        /// Counter used by refrash. A single call takes it from 0 to 1, so refresh_MacList is
        /// cleared on each cycle. If calls overlap (the timer and intoCW(false)), it can reach 2
        /// and skip that clear.
        /// </summary>
        private static int refresh_step = 0;
        /// <summary>
        /// Version string from the last CheckingVN reply, with trailing NUL characters removed.
        /// </summary>
        public static string Version;
        /// <summary>
        /// Set true by ClientDataSet when a reply from the connected device has Status_code OK.
        /// Nothing in this class sets it back to false.
        /// </summary>
        public static bool IsResponse = false;
        #region 初始化UDP
        /// <summary>
        /// The order of the startup steps matters. The socket has to exist before the receive and
        /// poll threads start, because both use UDP_Receive at once. initUDP2 may then rebind to
        /// another local address before the timer begins broadcasting. If binding fails, the
        /// message is shown and the process exits.
        /// </summary>
        public static void initUDP()
        {
            // The default local address from UDP_tool serves as the first bind address. It is also
            // the initial send and receive endpoint until intoCW picks a device.
            setUDPIp(UDP_tool.getIPAddress());

            setSendIP(getUDPIp());
            setReceiveIP(getUDPIp());

            try
            {
                UDP_Receive = new UdpClient(UDP_IP);
            }
            catch (Exception ex)
            {
                MainWindow.TipMessage(1, ex.Message);

                Environment.Exit(0);
            }
            
            // Neither loop ever returns. queryT_V_A sits idle until isRefresh becomes true.
            Receive_Thread = new Thread(ReceiveMessage);
            Receive_Thread.Start();     
            Refresh_Thread = new Thread(queryT_V_A);
            Refresh_Thread.Start();

            // Tries the local interfaces one by one and keeps the first one that receives a
            // discovery reply.
            initUDP2();
            TimerRefresh = new System.Timers.Timer();
            // 4000 ms between discovery broadcasts.
            TimerRefresh.Interval = 1000*4;
            TimerRefresh.Elapsed += refrash;
            TimerRefresh.Start();

            // The VALLALOR server is always started. RS485 is started only when
            // Uesr.IsTY_Software() returns true.
            VALLALOR_Server.init();
            if (Uesr.IsTY_Software())
            {
                Rs485.startRS485();
            }
        }

        /// <summary>
        /// IPs that sent an Initialization reply. Sendrefrash and Sendrefrash_IP clear it before
        /// each query, and setBasicInformations fills it.
        /// </summary>
        public static List<string> refresh_IP_List = new List<string>();
        /// <summary>
        /// For each local address, it rebinds UDP_Receive to that address, broadcasts a discovery
        /// request, waits 200 ms and stops as soon as refresh_MacList has an entry. If no address
        /// gets a reply, the socket stays bound to the last address tried. While a socket is
        /// disposed, the receive loop's pending Receive throws, the exception is swallowed, and the
        /// next pass reads the new UDP_Receive.
        /// </summary>
        public static void initUDP2()
        {
            // Asks FireWallHelp to let the application through the firewall before any broadcast
            // is sent.
            FireWallHelp.AllowAppUseFirewall();
            String[] ips = UDP_tool.getIPs();
            // With no addresses returned, the socket bound in initUDP is kept.
            if (ips.Length >= 1)
            {
                foreach (String ip in ips)
                {
                    setUDPClient(ip);
                    Sendrefrash();
                    MainWindow.Sleep(200);
                    if (refresh_MacList.Count > 0)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns at once and does the work on a new thread, so several calls can run at the same
        /// time and share SendData. The thread builds header (Head forced to 0x55) plus body plus
        /// check code and sends it over RS485 or to SEND_IP. It then waits on outTime for each
        /// chunk and writes the outcome to isSendSuccess.
        /// </summary>
        public static void send(Struct_test.structHeader header, object body)
        {
           
            // While QuanJu.TestFalge is set, nothing is sent and isSendSuccess is left unchanged.
            if (QuanJu.TestFalge)
            {
                return;
            }
            Send_Thread = new Thread(() =>
            {
                // Polling is paused for the duration of this send. isRefresh is restored at the
                // end only if it was true at the start.
                bool isRefresh_Temp = isRefresh;
                if(isRefresh_Temp)
                {
                    isRefresh = false;
                }
                Struct_test.structHeader header_temp = header;
                // Head is forced to 0x55 whatever the caller passed. isSelfData on the receiving
                // side requires this first byte.
                header_temp.Head = 0x55;

                byte[] header_bs = UDP_tool.byteMerger(UDP_tool.StructToBytes(header_temp), UDP_tool.StructToBytes(body));
                // The check code covers header plus body. On receipt, isSelfData cuts three
                // trailing bytes and compares two of them with a freshly computed code.
                header_bs = UDP_tool.byteMerger(header_bs, UDP_tool.getCheckCode(header_bs));

                // Example: a 1000-byte message gives packets_count = 1000/450 + 1 = 3 and
                // packets_lastlenth = 1000 % 450 = 100. A 300-byte message gives 1 packet with
                // last length 300.
                byte packets_count = (byte)(header_bs.Length / 450 + 1);
                short packets_lastlenth = (short)(header_bs.Length % 450);
                byte packets_stepcount = 1;

                Struct_test.networkData networkData = new Struct_test.networkData();
                networkData.data_flag = 55555;
                networkData.machine_mode = 0;
                networkData.packets_count = packets_count;
                networkData.packets_lastlenth = packets_lastlenth;
                networkData.packets_stepcount = packets_stepcount;
                networkData.data_state = 0;

                int num = 0;
                // A message of up to 450 bytes goes out in a single chunk. It is resent up to
                // three times and the loop stops as soon as outTime returns true for SEND_IP's
                // address.
                if (header_bs.Length <= 450)
                {
                    do
                    {
                        SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), header_bs);
                        // In remote-server mode, the 6-byte RemoteServeIP_bs (IPv4 address and
                        // port) is appended after the payload. The network header's lengths do not
                        // count these bytes.
                        if (Is_RemoteServe)
                        {
                            SendData = UDP_tool.byteMerger(SendData, RemoteServeIP_bs);
                        }
                        // Rs485.isUse, set by setSendIP for "RS485-" addresses, sends the same
                        // bytes over RS485 instead of UDP.
                        if (Rs485.isUse)
                        {
                            Rs485.Send(SendData, RS485_IP);
                        }
                        else
                        {
                            UDP_Receive.Send(SendData, SendData.Length, SEND_IP);
                        }
                        // The ACK wait is keyed on SEND_IP's address, even when the bytes went out
                        // over RS485.
                        if (UDP_tool.outTime(1, SEND_IP.Address.ToString()))
                        {
                            break;
                        }
                        // num counts failed attempts. Reaching 3 ends the loop, and isSendSuccess
                        // becomes false below.
                        num++;
                    } while (num < 3);
                   
                }
                else
                {
                    // Multi-chunk path: each acknowledged chunk moves on to the next one and
                    // resets num, so three misses in a row on one chunk abort the whole message.
                    do
                    {
                        networkData.packets_stepcount = packets_stepcount;
                        // Trace for 1000 bytes: chunk 1 is offset 0, length 450; chunk 2 is offset
                        // 450, length 450 (2*450 = 900 is not above 1000); chunk 3 has 3*450 =
                        // 1350 > 1000, so it gets length 1000 % 450 = 100 at offset 900.
                        if (packets_stepcount * 450 > header_bs.Length)
                        {
                            packets_lastlenth = (short)(header_bs.Length % 450);
                        }
                        else
                        {
                            packets_lastlenth = 450;
                        }

                        byte[] step = UDP_tool.byteCut(header_bs, (packets_stepcount - 1) * 450, packets_lastlenth);

                        // The same networkData struct is reused for every chunk. Only
                        // packets_stepcount changes, while packets_count and packets_lastlenth
                        // keep the values for the whole message.
                        SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), step);
                        if (Is_RemoteServe)
                        {
                            SendData = UDP_tool.byteMerger(SendData, RemoteServeIP_bs);
                        }

                        if (Rs485.isUse)
                        {
                            Rs485.Send(SendData, RS485_IP);
                        }
                        else
                        {
                            UDP_Receive.Send(SendData, SendData.Length, SEND_IP);
                        }
                        if (UDP_tool.outTime(1, SEND_IP.Address.ToString()))
                        {
                            packets_stepcount++;
                            num = 0;
                        }
                        else
                        {
                            num++;
                        }
                    } while (num < 3 && packets_stepcount <= packets_count);
                    
                }

                // num is still below 3 only if every chunk was acknowledged, including the
                // single-chunk case, which breaks out early.
                if (num >= 3)
                {
                    isSendSuccess = false;
                }
                else
                {
                    isSendSuccess = true;
                }

                // isRefresh is restored only if this thread cleared it. Another thread may have
                // changed it in the meantime.
                if (isRefresh_Temp)
                {
                    isRefresh = true;
                }
            });

            Send_Thread.Start();
        }
        /// <summary>
        /// 只发送帧头 (没有数据体的请求)
        /// </summary>
        public static void send(Struct_test.structHeader header)
        {
            // Header-only request: the body passed on is null.
            send(header, null);
        }

        #endregion
        #region 数据包的接收

        /// <summary>
        /// 接收数据
        /// </summary>
        public static void ReceiveMessage()
        {
            
            // Endless blocking receive loop. Every exception is caught and ignored and the loop
            // goes on, whether it comes from a disposed socket, a malformed packet or a UI handler
            // run through Invoke.
            while (true)
            {
                try
                {
                    // Receive overwrites RECEIVE_IP with the sender's endpoint, so ip is the
                    // device that sent this datagram.
                    byte[] receiveBytes = UDP_Receive.Receive(ref RECEIVE_IP);
                    String ip = RECEIVE_IP.Address.ToString();

                    // VALLALOR_Server sees every raw datagram before any filtering or
                    // acknowledgement.
                    VALLALOR_Server.VALLALOR_Receive_Str(receiveBytes, RECEIVE_IP);
              
                    // Drops packets that are too short, packets with a foreign flag and ACK
                    // packets. Only data packets get past it, after ACK_IP has been pointed at
                    // their sender.
                    if (isNotice_Longdata(receiveBytes, ip))
                    {
                        continue;
                    }

                    // Copies the chunk into Receivedata and acknowledges it. It returns true, and
                    // the loop waits for more, until the chunk whose index equals the packet count
                    // arrives.
                    if (setReceiveData(receiveBytes))
                    {
                        continue;
                    }


                    // Only a reassembled message whose first byte is 0x55 and whose check code
                    // matches is parsed.
                    if (isSelfData(Receivedata))
                    {
                        Action action1 = null;
                        //DSP返回的数据
                        Struct_test.structHeader header = (Struct_test.structHeader)UDP_tool.BytesToStuct(Receivedata.Take(networkData_size).ToArray(), typeof(Struct_test.structHeader));

                        // The structHeader is read from the first networkData_size (10) bytes. The
                        // body is what follows, minus the 3 trailing check bytes: a 30-byte
                        // message gives a 17-byte body at offset 10.
                        byte[] body = UDP_tool.byteCut(Receivedata, networkData_size, Receivedata.Length - (networkData_size+3));

                        // The parsed reply goes to VALLALOR_Server and, when it exists, to the TCP
                        // server, whichever device sent it.
                        VALLALOR_Server.VALLALOR_Receive_Device(header.Function_code,body, ip, ReceiveModeNumber, header.Link);

                        if (QuanJu.VALLALOR_tcpSever != null)
                        {
                            QuanJu.VALLALOR_tcpSever.VALLALOR_Receive(header.Function_code,header.chx, ip, body);
                        }

                        // Dispatcher.Invoke is synchronous, so the receive loop waits until the
                        // UI-thread handler has finished before it reads the next datagram.
                        if (ip.Equals(ClientIP))
                        {                           
                            isClien = true;

                            if (action1 == null)
                            {
                                action1 = () => ClientDataSet(header,body);
                            }
                            Application.Current.Dispatcher.Invoke(action1);
                        }
                        else
                        {
                            Action action = null;
                        
                            if (action == null)
                            {
                                action = () => NoClientDataSet(header, body, ip);
                            }
                            Application.Current.Dispatcher.Invoke(action);                           
                        }      
                    }                    
                   
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion


        /// <summary>
        /// Heartbeat loop. While isRefresh is true, QuanJu.TestFalge is false and MainWindow.cw is
        /// visible, it sends a header-only Query_total_output_volume_Gain request. It does not wait
        /// for an ACK. After each request it sleeps 140 ms on UDP, or a delay set by the RS485 baud
        /// rate.
        /// </summary>
        public static void queryT_V_A()
        {
            int step = 0;
            while (true)
            {
                // Each time polling is not allowed, the step counter restarts, so judgeOnline only
                // runs after 25 polls in a row.
                if (!isRefresh || QuanJu.TestFalge || !MainWindow.cw.IsVisible)
                {
                    step = 0;
                    Thread.Sleep(120);
                    continue;
                }
                Struct_test.structHeader header = new Struct_test.structHeader() { Head = 0x55, Link = 0, Function_code = (byte)Struct_test.Gongneng.Query_total_output_volume_Gain, Status_code = (byte)Struct_test.Responsed.start };
                // No body is sent: the check code is computed over the header bytes alone.
                byte[] header_bs = UDP_tool.byteMerger(UDP_tool.StructToBytes(header), UDP_tool.getCheckCode(UDP_tool.StructToBytes(header)));


                // The request always fits in one packet, so the count and index are both 1 and the
                // last length is the whole message.
                byte packets_count = 1;
                short packets_lastlenth = (short)header_bs.Length;
                byte packets_stepcount = 1;

                SendData = UDP_tool.byteMerger(
                    UDP_tool.StructToBytes(
                        new Struct_test.networkData()
                        {
                            data_flag = 55555,
                            packets_count = packets_count,
                            packets_lastlenth = packets_lastlenth,
                            packets_stepcount = packets_stepcount,
                            data_state = 0
                        }), header_bs);
                if (Is_RemoteServe)
                {
                    SendData = UDP_tool.byteMerger(SendData, RemoteServeIP_bs);
                }
                try
                {
                    if (Rs485.isUse)
                    {
                        // Over RS485, the poll is skipped while Rs485.isSending is true, unless
                        // the line is duplex. The delay below still runs.
                        if (!Rs485.isSending || Uesr.IsRS485Duplex())
                        {
                            Rs485.Send(SendData, RS485_IP);
                        }
                    }
                    else
                    {
                        UDP_Receive.Send(SendData, SendData.Length, SEND_IP);
                    }
                }
                catch (Exception)
                {

                }

                if(Rs485.isUse)
                {
                    Thread.Sleep(Rs485.BaudRates_delay[Rs485.BaudRate_Index]);
                }
                else
                {
                    Thread.Sleep(140);                  
                }
               
                step++;
                // Every 25 polls (about 25 × 140 ms = 3.5 s on UDP) judgeOnline runs on the UI
                // thread to update the connection state.
                if (step >= 25)
                {
                    step = 0;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        judgeOnline();

                    });
                }
            }
        }


        #region 解析数据


        /// <summary>
        /// Returns true when the receive loop should skip the datagram: null or shorter than 10
        /// bytes, data_flag not 55555, or a non-zero data_state. Packets with a non-zero data_state
        /// (ACKs) are first handed to UDP_tool.jugeOutTime with the sender IP.
        /// </summary>
        private static bool isNotice_Longdata(byte[] bytes, String ip)
        {
            if(bytes==null||bytes.Length<networkData_size)
            {
                return true;
            }
            byte[] bytesHeader = bytes.Take(networkData_size).ToArray();

            Struct_test.networkData networkData = (Struct_test.networkData)UDP_tool.BytesToStuct(bytesHeader, typeof(Struct_test.networkData));

            if (networkData.data_flag != 55555)
            {
                return true;
            }

            // A data packet (data_state 0) makes its sender the target of the next ACK.
            if(networkData.data_state ==0)
            {
                setACKIP(ip);
                return false;
            }

            UDP_tool.jugeOutTime(ip);
            return true;
        }

        /// <summary>
        /// Relies on isNotice_Longdata having already rejected packets shorter than 10 bytes. It
        /// stores this chunk, records machine_mode and sends the ACK. It returns true while the
        /// message is still incomplete.
        /// </summary>
        private static bool setReceiveData(byte[] bytes)
        {
            byte[] bytesHeader = bytes.Take(networkData_size).ToArray();

            Struct_test.networkData networkData = (Struct_test.networkData)UDP_tool.BytesToStuct(bytesHeader, typeof(Struct_test.networkData));

            // Chunk payload is every byte after the 10-byte network header.
            byte[] bytes2 = UDP_tool.byteCut(bytes, networkData_size, bytes.Length - networkData_size);
            ReceiveModeNumber = networkData.machine_mode;
            handleReceivedata(networkData, bytes2);                        

            // The ACK is the received network header with data_state changed to 1. It carries the
            // same count and index and is 10 bytes long, plus the remote suffix when that mode is
            // on.
            networkData.data_state = 1;
            byte[] ackData = UDP_tool.StructToBytes(networkData);
            if (Is_RemoteServe)
            {
                ackData = UDP_tool.byteMerger(ackData, RemoteServeIP_bs);
            }
            // intoCW sets SoftwareTool.IsNoACK10 for LineMode 2 or 5. In that case the chunk is
            // stored but no ACK is sent.
            if (!上位机控制程序1.MyTool.SoftwareTool.IsNoACK10)
            {
                UDP_Receive.Send(ackData, ackData.Length, ACK_IP);
            }

            // The message counts as complete when the chunk whose index equals packets_count
            // arrives.
            if (networkData.packets_count == networkData.packets_stepcount)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Requires more than 13 bytes (10 header bytes plus 3 check bytes). It recomputes the
        /// check code over everything except the last 3 bytes, compares crc_bs[2] with the last
        /// byte and crc_bs[1] with the one before it, and checks that the first byte is 0x55.
        /// </summary>
        private static bool isSelfData(byte[] bytes)
        {
            if (bytes == null || bytes.Length <= 13)
            {
                return false;
            }
            byte[] data = UDP_tool.byteCut(bytes, 0, bytes.Length - 3);
            byte[] crc_bs = UDP_tool.getCheckCode(data);
            if (bytes[0] == 0x55 && crc_bs[2] == bytes[bytes.Length - 1] && crc_bs[1] == bytes[bytes.Length - 2])
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs on the UI thread for replies from devices other than ClientIP. It handles discovery
        /// replies and update/version handshakes, and fills the QuanJu copy fields. Most copy cases
        /// are gated by QuanJu.ReInfo.IsWant for the sender, or for the channel, direction and
        /// sender.
        /// </summary>
        private static void NoClientDataSet(Struct_test.structHeader header, byte[] body,String ip)
        {
            switch (header.Function_code)
            {
                case (byte)Struct_test.Gongneng.Initialization:
                     setBasicInformations(body, ip);
                    break;
                case (byte)Struct_test.Gongneng.Confirm_whether_there_are_lines_between_the_volume_and_the_mute:
                    CheckingVN(header,body);
                    break;
                case (byte)Struct_test.Gongneng.Recipient_VN:
                    ReceiveVN(header, body);
                    break;
                case (byte)Struct_test.Gongneng.Synchronize_instruction:
                    // RD_All.setCopyData gets every device's sync body. Only a wanted sender also
                    // becomes QuanJu.CopySync.
                    RD_All.setCopyData(body);

                    if (!QuanJu.ReInfo.IsWant(ip))
                    {
                        break;
                    }
                    QuanJu.CopySync = body;
                    break;
                case (byte)Struct_test.Gongneng.volume:

                    if (!QuanJu.ReInfo.IsWant(header.chx, header.in_out_flag, ip))
                    {
                        break;
                    }
                    Struct_test.vol_data volData = (Struct_test.vol_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.vol_data));
                    QuanJu.Vol_CopyData = volData.vol;
                    break;


                case (byte)Struct_test.Gongneng.Mute:

                    if (!QuanJu.ReInfo.IsWant(header.chx, header.in_out_flag, ip))
                    {
                        break;
                    }
                    Struct_test.mute_data muteData = (Struct_test.mute_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.mute_data));
                    QuanJu.Mute_CopyData = muteData.mute;
                    break;

                case (byte)Struct_test.Gongneng.delay:

                    if (!QuanJu.ReInfo.IsWant(header.chx, header.in_out_flag, ip))
                    {
                        break;
                    }
                    Struct_test.delay_data delayData = (Struct_test.delay_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.delay_data));
                    QuanJu.Delay_CopyData = delayData.delay;
                    break;

                case (byte)Struct_test.Gongneng.phase_invert:

                    if (!QuanJu.ReInfo.IsWant(header.chx, header.in_out_flag, ip))
                    {
                        break;
                    }
                    Struct_test.Inverted_data inve_data = (Struct_test.Inverted_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Inverted_data));
                    QuanJu.Phase_CopyData = inve_data.Inverted;
                    break;

                case (byte)Struct_test.Gongneng.Query_total_output_volume_Gain:

                    // HeartDic is updated for any sender already present as a key, before the
                    // IsWant check. No new keys are added here.
                    if (QuanJu.HeartDic != null)
                    {
                        if (QuanJu.HeartDic.Keys.Contains(ip))
                        {
                            QuanJu.HeartDic[ip] = body;
                        }
                    }

                    // Only the wanted sender's poll reply becomes QuanJu.Heart_Group.
                    if (!QuanJu.ReInfo.IsWant(ip))
                    {
                        break;
                    }
                    QuanJu.Heart_Group = body;
                    break;


                case (byte)Struct_test.Gongneng.Monitor_Query_total_output_volume_Gain:
                    // MonitorDic is updated only for senders already present as keys, with no
                    // IsWant check.
                    if (QuanJu.MonitorDic != null)
                    {
                        if (QuanJu.MonitorDic.Keys.Contains(ip))
                        {
                            QuanJu.MonitorDic[ip] = body;
                        }
                    }
                    break;

                case (byte)Struct_test.Gongneng.CH_bypass:

                    if (!QuanJu.ReInfo.IsWant(header.chx, header.in_out_flag, ip))
                    {
                        break;
                    }
                    Struct_test.CH_bypass_data CH_bypass_data = (Struct_test.CH_bypass_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.CH_bypass_data));
                    QuanJu.EQpass_CopyData = CH_bypass_data.bypass_datas;
                    break;

                case (byte)Struct_test.Gongneng.DELAY_FIR:
                    if (QuanJu.ReInfo.IsWant(ip))
                    {
                        QuanJu.Copy_FIR_bs = body;
                    }
                    break;

                // Name data is passed to RD_All.setIOS_data without any sender check, the same as
                // for the connected client.
                case (byte)Struct_test.Gongneng.set_NAME:
                    RD_All.setIOS_data(body);

                    break;

                case (byte)Struct_test.Gongneng.query_Source_table:
                    RD_All.setSN_table(body);
                    break;
            }
        }

        /// <summary>
        /// Runs on the UI thread for replies from ClientIP. The header goes to
        /// UDP_tool.getTDsforheader first. Function_code selects an RD_All setter, and several
        /// cases choose the struct type by comparing body length with Marshal.SizeOf.
        /// </summary>
        private static void ClientDataSet(Struct_test.structHeader header, byte[] body)
        {
            UDP_tool.getTDsforheader(header);
            // sendSwitch(false) is called for every function except the poll reply.
            // sendSwitch(true) runs after the switch, including for the poll reply.
            if (header.Function_code != (byte)Struct_test.Gongneng.Query_total_output_volume_Gain)
            {
                LinkFunction.sendSwitch(false);
            }
            
            if(header.Status_code == (byte)Struct_test.Responsed.OK)
            {
                IsResponse = true;
            }
            switch (header.Function_code)
            {
               
                case (byte)Struct_test.Gongneng.Query_total_output_volume_Gain:
                    RD_All.setBasc(body, ReceiveModeNumber);
                    break;
                case (byte)Struct_test.Gongneng.volume:
                    Struct_test.vol_data volData = (Struct_test.vol_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.vol_data));
                    RD_All.setVol(volData.vol, header.chx, header.in_out_flag);
                    break;
                case (byte)Struct_test.Gongneng.Mute:
                    Struct_test.mute_data muteData = (Struct_test.mute_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.mute_data));
                    RD_All.setMute(muteData.mute, header.chx, header.in_out_flag);
                    break;
                case (byte)Struct_test.Gongneng.Signal:
                    Struct_test.Source_data sourceData = (Struct_test.Source_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Source_data));
                    RD_All.setSigna(sourceData.Source, header.chx);
                    break;
                case (byte)Struct_test.Gongneng.Input_signal_point_routing_power_switch:
                    // A 1-byte body is a single routing value and a 5-byte body is a
                    // routing_matrix. Bodies of any other length are ignored.
                    if (body.Length == 1)
                    {
                        Struct_test.Input_signal_routing routing = (Struct_test.Input_signal_routing)UDP_tool.BytesToStuct(body, typeof(Struct_test.Input_signal_routing));
                        RD_All.setRouting(routing.Routing, header.chx);
                    }
                    else if (body.Length == 5)
                    {
                        Struct_test.routing_matrix matrix = (Struct_test.routing_matrix)UDP_tool.BytesToStuct(body, typeof(Struct_test.routing_matrix));
                       
                        RD_All.setSound_MixData(matrix, header.chx, header.Segment);
                    }
                   
                    break;
                case (byte)Struct_test.Gongneng.Gain_point_gain:
                    {
                        Struct_test.gain_data gainData = (Struct_test.gain_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.gain_data));
                        RD_All.setGain(gainData.gain, header.chx);
                        break;
                    }
                case (byte)Struct_test.Gongneng.delay:
                    {
                        Struct_test.delay_data delayData = (Struct_test.delay_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.delay_data));
                        RD_All.setDealy(delayData.delay, header.chx, header.in_out_flag);
                        break;
                    }
                case (byte)Struct_test.Gongneng.Standby:
                    {
                        Struct_test.Standby_data Standby = (Struct_test.Standby_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Standby_data));
                        QuanJu.Basic1.RunNum = Standby.Standby;
                        break;
                    }
                case (byte)Struct_test.Gongneng.phase_invert:
                    if (body != null && body.Length == 1)
                    {
                        RD_All.setPhase((body[0] == 1), header.chx);
                    }

                    break;
                case (byte)Struct_test.Gongneng.Comprehensive_DEQ_model:
                    // Tries SynDEQ_Data first, then SynDEQ_Data1701. Any other length is read as
                    // Dynamics_Processors_filter_compressor.
                    if (Marshal.SizeOf(typeof(SynDEQ_Data)) == body.Length)
                    {
                        SynDEQ_Data synDEQ_Data = (SynDEQ_Data)UDP_tool.BytesToStuct(body, typeof(SynDEQ_Data));
                        RD_All.setDEQ(synDEQ_Data, header.chx);
                    }
                    else if (Marshal.SizeOf(typeof(SynDEQ_Data1701)) == body.Length)
                    {
                        SynDEQ_Data1701 synDEQ_Data1701 = (SynDEQ_Data1701)UDP_tool.BytesToStuct(body, typeof(SynDEQ_Data1701));
                        RD_All.setDEQ(synDEQ_Data1701, header.chx);
                    }
                    else
                    {
                        Struct_test.Dynamics_Processors_filter_compressor dyna_filter_comp = (Struct_test.Dynamics_Processors_filter_compressor)UDP_tool.BytesToStuct(body, typeof(Struct_test.Dynamics_Processors_filter_compressor));
                        RD_All.setDEQ(dyna_filter_comp, header.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.Synchronize_instruction:
                    RD_All.setSync(body,ReceiveModeNumber);
                    break;
                case (byte)Struct_test.Gongneng.Confirm_whether_there_are_lines_between_the_volume_and_the_mute:
                    CheckingVN(header, body);
                    break;
                case (byte)Struct_test.Gongneng.Recipient_VN:
                    ReceiveVN(header, body);
                    break;
                case (byte)Struct_test.Gongneng.Type_Notice:
                    RD_All.setType(header, body);
                    break;
                case (byte)Struct_test.Gongneng.Frequency_width_parameters:
                    RD_All.setFreq(header, body);
                    break;
                case (byte)Struct_test.Gongneng.Frequency_widthGain_parameters:
                    RD_All.setFreq_and_Boost(header, body);
                    break;
                case (byte)Struct_test.Gongneng.Frequency_widthQ_parameters:
                    RD_All.setQ(header, body);
                    break;
                case (byte)Struct_test.Gongneng.Peak_Limiter_hold:
                    {
                        Struct_test.peak_Limiter_hold peak_Limiter_hold = (Struct_test.peak_Limiter_hold)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_hold));
                        RD_All.setPeak_Hold(peak_Limiter_hold.peak_Limiter_holds, header.chx);
                        break;
                    }
                case (byte)Struct_test.Gongneng.Peak_Limiter_Release:
                    {
                        Struct_test.peak_Limiter_Decay peak_Limiter_Decay = (Struct_test.peak_Limiter_Decay)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_Decay));
                        RD_All.setPeak_Release(peak_Limiter_Decay.peak_Limiter_Decays, header.chx);
                        break;
                    }
                case (byte)Struct_test.Gongneng.Peak_Limiter_Threshold:
                    {
                        Struct_test.peak_Limiter_Threshold peak_Limiter_Threshold = (Struct_test.peak_Limiter_Threshold)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_Threshold));
                        RD_All.setPeak_Threshold(peak_Limiter_Threshold.peak_Limiter_Thresholds, header.chx);
                        break;
                    }
                case (byte)Struct_test.Gongneng.Peak_Limiter_Bypass:
                    {
                        Struct_test.peak_Limiter_Bypass peak_Limiter_Pass = (Struct_test.peak_Limiter_Bypass)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_Bypass));
                        RD_All.setPeak_Bypass(peak_Limiter_Pass.peak_Limiter_bypass == 1, header.chx);
                        break;
                    }
                case (byte)Struct_test.Gongneng.DELAY_FIR:
                    RD_All.setFirData( body);
                    break;
                case (byte)Struct_test.Gongneng.FIR_Bypass:
                    {
                        Struct_test.FIR_Bypass fir_Bypass = (Struct_test.FIR_Bypass)UDP_tool.BytesToStuct(body, typeof(Struct_test.FIR_Bypass));
                        RD_All.setFIR_Bypass(fir_Bypass.fir_bypass == 1, header.chx);
                        break;
                    }
                case (byte)Struct_test.Gongneng.Oupt_UVF://调整同调表
                    {
                        Struct_test.Source_data sourceData2 = (Struct_test.Source_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Source_data));
                        RD_All.setDzDy(sourceData2.Source, header.chx);
                        break;
                    }
                case (byte)Struct_test.Gongneng.Lock_settings:
                    RD_All.setCH_data(body);
                    break;
                case (byte)Struct_test.Gongneng.Equalizer:

                    // in_out_flag 0 is input EQ. For flag 1, an input-sized body updates both the
                    // Output23 and Output10 views, and any other size is read as out_filter_data.
                    // Other flag values are ignored.
                    if (header.in_out_flag == 0)
                    {
                        Struct_test.input_filter_data FilterData = (Struct_test.input_filter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.input_filter_data));
                        RD_All.Input_eq(FilterData, header.chx);
                    }
                    else if (header.in_out_flag == 1)
                    {
                        if (Marshal.SizeOf(typeof(Struct_test.input_filter_data)) == body.Length)
                        {
                            Struct_test.input_filter_data FilterData = (Struct_test.input_filter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.input_filter_data));
                            RD_All.Output23_eq(FilterData, header.chx);
                            RD_All.Output10_eq(FilterData, header.chx);

                        }
                        else
                        {
                            Struct_test.out_filter_data FilterData = (Struct_test.out_filter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.out_filter_data));
                            RD_All.Output_eq(FilterData, header.chx);
                        }

                    }
                    break;
                case (byte)Struct_test.Gongneng.Input_and_output_dynamics_processing:
                    // The dynamics struct size is checked before the SynDEQ_Data size. A body
                    // matching neither size is ignored.
                    if (Marshal.SizeOf(typeof(Struct_test.Dynamics_Processors_filter_compressor)) == body.Length)
                    {
                        Struct_test.Dynamics_Processors_filter_compressor dyna_filter_comp = (Struct_test.Dynamics_Processors_filter_compressor)UDP_tool.BytesToStuct(body, typeof(Struct_test.Dynamics_Processors_filter_compressor));
                        RD_All.setDEQ(dyna_filter_comp, header.chx);
                    }
                    else if (Marshal.SizeOf(typeof(SynDEQ_Data)) == body.Length)
                    {
                        SynDEQ_Data synDEQ_Data = (SynDEQ_Data)UDP_tool.BytesToStuct(body, typeof(SynDEQ_Data));
                        RD_All.setDEQ(synDEQ_Data, header.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.Peak_Limiter_Response_Query:
                    {
                        Struct_test.peak_Limiter_data peak_Limiter_Data = (Struct_test.peak_Limiter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_data));
                        RD_All.setPeak(peak_Limiter_Data, header.chx);
                        break;
                    }
                case (byte)Struct_test.Gongneng.RMS_Limiter_Response_Query:
                    {
                        Struct_test.RMS_Limiter_data RMS_Limiter_Data = (Struct_test.RMS_Limiter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.RMS_Limiter_data));
                        RD_All.setRMS(RMS_Limiter_Data, header.chx);
                        break;
                    }
                case (byte)Struct_test.Gongneng.Source_File:
                    RD_All.setSpeakerData(body);
                    break;
                case (byte)Struct_test.Gongneng.Save_Recall:
                    RD_All.setSave_Recall(body);
                    break;
                case (byte)Struct_test.Gongneng.Feed_back_suppression_gain:
                    // The feedback suppression gain is the first body byte read as signed, so 0xFF
                    // gives -1.
                    RD_All.setFeedBack((sbyte)body[0], header.chx);
                    break;
                case (byte)Struct_test.Gongneng.Bypass_inhibition_bypass:
                    {
                        Struct_test.FIR_Bypass fir_Bypass = (Struct_test.FIR_Bypass)UDP_tool.BytesToStuct(body, typeof(Struct_test.FIR_Bypass));
                        RD_All.setFeedBack_ByPass(fir_Bypass.fir_bypass);
                        break;
                    }
                case (byte)Struct_test.Gongneng.Noise_gate_bypass:
                    {
                        Struct_test.CH_bypass_data fir_Bypass = (Struct_test.CH_bypass_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.CH_bypass_data));
                        // The noise gate counts as on when bypass_datas is 0.
                        RD_All.setNoiseGate((fir_Bypass.bypass_datas == 0), header.chx);
                        break;
                    }

                case (byte)Struct_test.Gongneng.Bridge:
                    {
                        Struct_test.Bridge_data Bridge_data = (Struct_test.Bridge_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Bridge_data));
                        RD_All.setBridge(Bridge_data.Bridge, header.chx);
                        break;
                    }
                case (byte)Struct_test.Gongneng.set_NAME:
                    RD_All.setIOS_data(body);
                    break;
                case (byte)Struct_test.Gongneng.Rotary_volume:
                    {
                        Struct_test.vol_data vol_Data = (Struct_test.vol_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.vol_data));
                        RD_All.setKnobVol(vol_Data.vol, header.chx);
                        break;
                    }
                case (byte)Struct_test.Gongneng.FilterTpye:
                    {
                        Back_SW_Filter sw_Filter = (Back_SW_Filter)UDP_tool.BytesToStuct(body, typeof(Back_SW_Filter));
                        RD_All.setFilter(sw_Filter.filterType, header.chx);
                        break;
                    }
                case (byte)Struct_test.Gongneng.Input_modelup:
                    if (body != null&&body.Length==1)
                    {
                        RD_All.setAnalogType(body[0], header.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.PowerLimiteParamenter:
                    RD_All.setPowerAllot(body);
                    break;
            }
            // Runs after the switch for every function code.
            LinkFunction.sendSwitch(true);
        }


        /// <summary>
        /// Records the sender in refresh_IP_List, normalises the Initialization body to the 75-byte
        /// Basic_information layout and adds the device to the main table.
        /// </summary>
        private static void setBasicInformations(byte[] body,String ip)
        {
            if (!refresh_IP_List.Contains(ip))
            {
                refresh_IP_List.Add(ip);
            }
            // When SoftwareTool.IsNoDisplayTY() is true, only 79-byte bodies whose byte 75 passes
            // VerifyDFlag are accepted, trimmed to their first 75 bytes.
            if (SoftwareTool.IsNoDisplayTY())
            {
                if (body.Length != 79)
                {
                    return;
                }
                if (SoftwareTool.VerifyDFlag(body[75]))
                {
                    body = UDP_tool.byteCut(body, 0, body.Length -4);
                }
                else
                {
                    return;
                }
            }
            else           
            {
                // Otherwise a 79-byte body is trimmed when byte 75 is 0xFF or passes VerifyDFlag.
                // A 79-byte body failing both stays 79 bytes and is dropped by the length check
                // below.
                if (body.Length == 79)
                {
                    if (body[75] == 0xFF || SoftwareTool.VerifyDFlag(body[75]))
                    {
                        body = UDP_tool.byteCut(body, 0, body.Length - 4);
                    }
                }
            }
            // Any body that is not 75 bytes at this point is dropped. The IP has already been
            // recorded above.
            if (body.Length != 75)
            {
                return;
            }

            Struct_test.Basic_information basic_Information = (Struct_test.Basic_information)UDP_tool.BytesToStuct(body, typeof(Struct_test.Basic_information));
            String mac = UDP_tool.MACbyteToHexStr(basic_Information.Local_mac_address);
            // Replies whose MAC string is 00:00:00:00:00:00 are not listed.
            if(mac.Equals("00:00:00:00:00:00"))
            {
                return;
            }

            // refresh_MacList holds each MAC once and is what refrash uses to decide which devices
            // are still online.
            if (!refresh_MacList.Contains(mac))
            {
                refresh_MacList.Add(mac);
            }
            MainWindow.main_Table.addDeives(basic_Information, ip, mac);
        }
        #endregion

        /// <summary>
        /// Sends Synchronize_instruction with status start through send, so it goes to SEND_IP with
        /// ACK handling. intoCW calls it right after picking a device.
        /// </summary>
        public static void sendSync()
        {
            Struct_test.structHeader header_temp = new Struct_test.structHeader();

            header_temp.Function_code = (byte)Struct_test.Gongneng.Synchronize_instruction;
            header_temp.Status_code = (byte)Struct_test.Responsed.start;

            send(header_temp, null);
        }

        /// <summary>
        /// 用于通道间同步
        /// </summary>
        public static void sendSync_1()
        {
            // Does nothing while MainWindow.cw is visible. Otherwise it sends the same instruction
            // with status OK instead of start.
            if (MainWindow.cw.IsVisible)
            {
                return;
            }
            Struct_test.structHeader header_temp = new Struct_test.structHeader();

            header_temp.Function_code = (byte)Struct_test.Gongneng.Synchronize_instruction;
            header_temp.Status_code = (byte)Struct_test.Responsed.OK;

            send(header_temp, null);
        }

        #region 刷新list_table列表的四种方式   只有刷新和 刷新全部会用到

        public static void Sendrefrash()
        {
            refresh_IP_List.Clear();

            Struct_test.structHeader header_temp = new Struct_test.structHeader() { Head = 0x55, Link = 0, Function_code = (byte)Struct_test.Gongneng.Initialization, Status_code = (byte)Struct_test.Responsed.start };
            byte[] header_bs = UDP_tool.byteMerger(UDP_tool.StructToBytes(header_temp), UDP_tool.getCheckCode(UDP_tool.StructToBytes(header_temp)));

            byte packets_count = 1;
            short packets_lastlenth = (short)header_bs.Length;
            byte packets_stepcount = 1;

            SendData = UDP_tool.byteMerger(
                UDP_tool.StructToBytes(
                    new Struct_test.networkData()
                    {
                        data_flag = 55555,
                        packets_count = packets_count,
                        packets_lastlenth = packets_lastlenth,
                        packets_stepcount = packets_stepcount,
                        data_state = 0
                    }), header_bs);
            try
            {
                UDP_Receive.Send(SendData, SendData.Length, BROADCAST_IP);
            }
            catch
            {
                
            }          
        }

        /// <summary>
        /// The same Initialization query as Sendrefrash, sent to one endpoint instead of the
        /// broadcast address.
        /// </summary>
        public static void Sendrefrash_IP(IPEndPoint IP)
        {
            refresh_IP_List.Clear();

            Struct_test.structHeader header_temp = new Struct_test.structHeader() { Head = 0x55, Link = 0, Function_code = (byte)Struct_test.Gongneng.Initialization, Status_code = (byte)Struct_test.Responsed.start };
            byte[] header_bs = UDP_tool.byteMerger(UDP_tool.StructToBytes(header_temp), UDP_tool.getCheckCode(UDP_tool.StructToBytes(header_temp)));

            byte packets_count = 1;
            short packets_lastlenth = (short)header_bs.Length;
            byte packets_stepcount = 1;

            SendData = UDP_tool.byteMerger(
                UDP_tool.StructToBytes(
                    new Struct_test.networkData()
                    {
                        data_flag = 55555,
                        packets_count = packets_count,
                        packets_lastlenth = packets_lastlenth,
                        packets_stepcount = packets_stepcount,
                        data_state = 0
                    }), header_bs);
            try
            {
                UDP_Receive.Send(SendData, SendData.Length, IP);
            }
            catch
            {

            }
        }
        /// <summary>
        /// TimerRefresh.Elapsed handler; it runs on a timer thread, not the UI thread.
        /// </summary>
        public static void refrash(object sender, EventArgs e)
        {
            refrash();
        }
        /// <summary>
        /// One discovery cycle. It clears the MAC list, broadcasts, waits 1000 ms while the receive
        /// loop collects replies, and then reconciles the device table.
        /// </summary>
        public static void refrash()
        {
            refresh_step++;
            if (refresh_step == 1)
            {
                refresh_MacList.Clear();
            }
            Sendrefrash();
            MainWindow.Sleep(1000);
            // refresh_step is at least 1 here, so the reconcile step below runs every time.
            if (refresh_step < 1)
            {
                return;
            }
            refresh_step = 0;
            try
            {
                foreach (Device_Info device_Info in MainWindow.main_Table.Main_DeivesData)
                {
                    // A device is marked offline with State_num -1 only if it was online, its MAC
                    // did not reply in this cycle, and its IP does not start with "RS".
                    if (!refresh_MacList.Contains(device_Info.MAC)&& device_Info.Online && !device_Info.IP.StartsWith("RS"))
                    {                      
                            device_Info.Online = false;
                            device_Info.State_num = -1;
                    }

                    // Every device's current state is then reported to VALLALOR_TCPclient and the
                    // TCP server, whether or not it changed. Any exception ends the pass and is
                    // ignored.
                    VALLALOR_TCPclient.Fendadex_monitor(device_Info.IP, device_Info.Online, device_Info.State);
                    QuanJu.VALLALOR_tcpSever.AddRespondIP(device_Info.IP, device_Info.Online);
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
        #region 客户端初始连接的方法
        /// <summary>
        /// 进入CW方式
        /// </summary>
        /// <param name="yn"></param>
        public static void intoCW(bool yn, String ip)
        {
            // Connect (yn true) stops broadcasting, targets ip and sends a sync request before
            // polling resumes. Disconnect (yn false) clears the client, runs one discovery cycle
            // synchronously (about 1 s) and restarts the timer.
            if (yn)
            {
                // For LineMode 2 or 5, incoming chunks are no longer acknowledged while connected.
                if (QuanJu.Basic1.LineMode == 2 || QuanJu.Basic1.LineMode == 5)
                {
                    SoftwareTool.IsNoACK10 = true;
                }
                isIntoCW = true;
                ClientIP = ip;
                Rs485.isQuery = false;
                // Polling is held off until the sync request has been sent and the short waits
                // below are over.
                isRefresh = false;
                setSendIP(ip);
                setIsBroadcast(false);
                TimerRefresh.Stop();
                int num = 0;
                sendSync();
                if (Rs485.isUse)
                {                  
                    // Over RS485, waits in 10 ms steps, at most 500 steps (about 5 s), until
                    // Rs485.isQuery is false.
                    for (num = 0; num < 500; num++)
                    {
                        MainWindow.Sleep(10);
                        if(!Rs485.isQuery)
                        {
                            break;
                        }
                    }
                }
                MainWindow.Sleep(100);

                isRefresh = true;      
            }
            else
            {
                // SEND_IP keeps pointing at the last device until the next setSendIP.
                QuanJu.Initial_Sync = null;
                isRefresh = false;
                SoftwareTool.IsNoACK10 = false;
                ClientIP = null;
                Rs485.isQuery = false;
                refrash();
                setIsBroadcast(true);
            }
        }
        #endregion

        #region 设置UDP参数
        /// <summary>
        /// An empty string is ignored. In remote-server mode the given address is replaced by the
        /// configured server address. "RS485-" addresses switch sending to RS485 and leave SEND_IP
        /// unchanged. An IP string rebuilds SEND_IP and turns RS485 off.
        /// </summary>
        public static void setSendIP(String ip)
        {
            if (ip == "")
            {
                return;
            }
            if (Is_RemoteServe)
            {
                ip = RemoteServer_IP();
            }
            if (ip.IndexOf("RS485-")!=-1)
            {
                // The three characters after the "RS485-" prefix are the bus address, for example
                // "RS485-012" gives 12. Text that does not parse as a byte changes nothing.
                String add = ip.Substring(6, 3);
                byte RS485_type = 0;
                if(byte.TryParse(add,out RS485_type))
                {
                    RS485_IP = RS485_type;
                    Rs485.isUse = true;
                }
                return;
            }
            else
            {
                if (Is_Remote)
                {
                    // The port comes from REMOTE_PORT at call time, so setRemodePort has to run
                    // before this to take effect.
                    SEND_IP = new IPEndPoint(IPAddress.Parse(ip), REMOTE_PORT);
                }
                else
                {
                    SEND_IP = new IPEndPoint(IPAddress.Parse(ip), SEND_PORT);
                }
                Rs485.isUse = false;
            }
        }

        public static void setReceiveIP(String ip)
        {
            // Only the starting value: each Receive in the receive loop overwrites RECEIVE_IP with
            // the sender's endpoint.
            RECEIVE_IP = new IPEndPoint(IPAddress.Parse(ip), RECEIVE_PORT);
        }

        /// <summary>
        /// ACKs go to the sender's address on REMOTE_PORT in remote mode, otherwise on SEND_PORT.
        /// The sender's own source port is not used.
        /// </summary>
        public static void setACKIP(String ip)
        {
            if (Is_Remote)
            {
                ACK_IP = new IPEndPoint(IPAddress.Parse(ip), REMOTE_PORT);
                return;
            }

            ACK_IP = new IPEndPoint(IPAddress.Parse(ip), SEND_PORT);
        }

        /// <summary>
        /// Total size comes from the header: (count-1)*450 + lastlenth. For count 3 and last 100
        /// that is 1000 bytes. Each chunk is copied to offset (step-1)*450.
        /// </summary>
        public static void handleReceivedata(Struct_test.networkData networkData, byte[] body)
        {
            int count = networkData.packets_count;
            int lastcount = networkData.packets_lastlenth;
            int step = networkData.packets_stepcount;          
            int size =(count-1)* 450 + lastcount;
            // A negative size from a malformed header is ignored, and the previous buffer is kept.
            if(size<0)
            {
                return;
            }
            // The buffer is only reallocated when the announced size differs. A new message of the
            // same size writes over the old bytes chunk by chunk.
            if (Receivedata == null||Receivedata.Length!= size)
            {
                Receivedata = new byte[size];
            }
            Receivedata = UDP_tool.byteReplace(Receivedata, body, (step-1) * 450);
        }
        #endregion

        #region UDPClient相关方法
        /// <summary>
        /// Rebinds the single socket to ip:RECEIVE_PORT. Failure shows the message and exits the
        /// process, the same as in initUDP.
        /// </summary>
        public static void setUDPClient(String ip)
        {
           
            try
            {
                setUDPIp(ip);
                IPEndPoint iPEndPoint = new IPEndPoint(IPAddress.Parse(ip), SEND_PORT);
                // The old socket is disposed before the new one binds, because the new one uses
                // the same port.
                UDP_Receive.Client.Dispose();
                UDP_Receive = new UdpClient(UDP_IP);
            }
            catch (Exception ex)
            {
                MainWindow.TipMessage(1, ex.Message);
                Environment.Exit(0);
            }
        }
        #endregion

        #region IP相关方法
        public static void setUDPIp(String ip)
        {
            // The port is always RECEIVE_PORT; only the local address varies.
            UDP_IP = new IPEndPoint(IPAddress.Parse(ip), RECEIVE_PORT);
        }

        public static String getUDPIp()
        {
            return UDP_IP.Address.ToString();
        }

        public static IPEndPoint getLocalIp()
        {
            return UDP_IP;
        }
        #endregion


        #region 发送命令

        /// <summary>
        /// The SendStruct overloads fill a header with Head 0x55 and, unless given, Status_code
        /// Set, then hand it to send. Fields they do not set (Link, Segment, in_out_flag) stay 0.
        /// </summary>
        public static void SendStruct(Struct_test.Gongneng value, byte ch, object obj)
        {
            Struct_test.structHeader header = new Struct_test.structHeader()
            {
                Head = 0x55,
                Function_code = (byte)value,
                chx = ch,
                in_out_flag = 0,
                Status_code = (byte)Struct_test.Responsed.Set
            };

            send(header, obj);
        }

        public static void SendStruct(Struct_test.Gongneng value, byte ch, Struct_test.in_out_flag flag, object obj)
        {
            Struct_test.structHeader header = new Struct_test.structHeader()
            {
                Head = 0x55,
                Function_code = (byte)value,
                chx = ch,
                in_out_flag = (byte)flag,
                Status_code = (byte)Struct_test.Responsed.Set
            };

            send(header, obj);
        }

        public static void SendStruct(Struct_test.Gongneng value, byte ch, Struct_test.in_out_flag flag, int link, object obj)
        {
            Struct_test.structHeader header = new Struct_test.structHeader()
            {
                Head = 0x55,
                Function_code = (byte)value,
                chx = ch,
                Link = link,
                in_out_flag = (byte)flag,
                Status_code = (byte)Struct_test.Responsed.Set
            };

            send(header, obj);
        }
        /// <summary>
        /// Segment overload for input-side values; in_out_flag stays 0.
        /// </summary>
        public static void SendStruct(Struct_test.Gongneng value, byte ch, byte duan, object obj)
        {
            Struct_test.structHeader header = new Struct_test.structHeader()
            {
                Head = 0x55,
                Function_code = (byte)value,
                chx = ch,
                Segment = duan,
                Status_code = (byte)Struct_test.Responsed.Set
            };

            send(header, obj);
        }

        /// <summary>
        /// The same as the Segment overload but with in_out_flag 1, for the output side.
        /// </summary>
        public static void SendStructOut(Struct_test.Gongneng value, byte ch, byte duan, object obj)
        {
            Struct_test.structHeader header = new Struct_test.structHeader()
            {
                Head = 0x55,
                Function_code = (byte)value,
                in_out_flag = 1,
                chx = ch,
                Segment = duan,
                Status_code = (byte)Struct_test.Responsed.Set
            };
            send(header, obj);
        }

        /// <summary>
        /// The general form; the two overloads below feed into it.
        /// </summary>
        public static void SendStruct(Struct_test.Gongneng value, Struct_test.Responsed responsed, byte ch, Struct_test.in_out_flag flag, int link, object obj)
        {
            Struct_test.structHeader header = new Struct_test.structHeader()
            {
                Head = 0x55,
                Function_code = (byte)value,
                chx = ch,
                Link = link,
                in_out_flag = (byte)flag,
                Status_code = (byte)responsed
            };
            send(header, obj);
        }

        public static void SendStruct(Struct_test.Gongneng value, Struct_test.Responsed responsed, byte ch, Struct_test.in_out_flag flag, object obj)
        {
            SendStruct(value, responsed, ch, flag, 0, obj);
        }

        /// <summary>
        /// Takes the status as an int and casts it to Struct_test.Responsed without a range check.
        /// </summary>
        public static void SendStruct(Struct_test.Gongneng value, int responsed, byte ch, Struct_test.in_out_flag flag, int link, object obj)
        {
            SendStruct(value, (Struct_test.Responsed)responsed, ch, flag, link, obj);
        }
        #endregion



        #region 定时刷新
        /// <summary>
        /// 设置是否开启定时广播
        /// </summary>
        /// <param name="b"></param>
        public static void setIsBroadcast(bool b)
        {
            // Does nothing before initUDP has created the timer. Besides the timer, it sets
            // Rs485.isLoopSend to the same value and clears Rs485.isSendRefresh.
            if (TimerRefresh == null)
            {
                return;
            }

            if (b)
            {
                TimerRefresh.Start();
            }
            else
            {
                TimerRefresh.Stop();
            }
            Rs485.isLoopSend = b;
            Rs485.isSendRefresh = false;
        }
        #endregion

        #region 

        /// <summary>
        /// Reads and clears isClien. ConnectionState becomes true if any packet from ClientIP
        /// arrived since the last check, and false otherwise, unless QuanJu.TestFalge is set.
        /// </summary>
        private static void judgeOnline()
        { 

            if(isClien)
            {
                isClien = false;
                QuanJu.Basic1.ConnectionState=true;
            }
            else
            {
                if(!QuanJu.TestFalge)
                QuanJu.Basic1.ConnectionState = false;
            }
        }


        #endregion


        #region 发送文件包
        /// <summary>
        /// Set when a device reports OK or asks for a retry during an update.
        /// </summary>
        public static bool isUpdateSend = false;

        /// <summary>
        /// Sends one update block on a new thread. It appends a 1-byte checksum, then the block
        /// index and total length as two shorts in BitConverter's machine byte order. The result is
        /// cut into 450-byte chunks, each waiting on outTime(0.5) with up to 3 tries.
        /// </summary>
        public static void SendBinFile(byte[] dataBody, int step)
        {
        
            new Thread(() =>
            {
                isupdateSendLoading = true;

                byte CheckCode = UDP_tool.getCheck_byte(dataBody);
                dataBody = UDP_tool.byteMerger_byte(dataBody, CheckCode);

                byte[] chunk = BitConverter.GetBytes((short)step);
                // The length field is the final size: for a 1000-byte block, 1000 + 1 checksum
                // byte gives 1001, and 1001 + 4 gives 1005. That makes 3 packets, the last 105
                // bytes long.
                chunk = UDP_tool.byteMerger(chunk, BitConverter.GetBytes((short)(dataBody.Length + 4)));

                dataBody = UDP_tool.byteMerger(dataBody, chunk);

                //总包数
                byte packets_count = (byte)(dataBody.Length / 450 + 1);

                //最后包的长度
                short packets_lastlenth = (short)(dataBody.Length % 450);

                //当前包的序号
                byte packets_stepcount = 1;

                Struct_test.networkData networkData = new Struct_test.networkData();
                networkData.data_flag = 55555;
                networkData.packets_count = packets_count;
                networkData.packets_lastlenth = packets_lastlenth;
                networkData.packets_stepcount = packets_stepcount;
                networkData.data_state = 0;


                int num = 0;
                do
                {
                    networkData.packets_stepcount = packets_stepcount;
                    if (packets_stepcount * 450 > dataBody.Length)
                    {
                        packets_lastlenth = (short)(dataBody.Length % 450);
                    }
                    else
                    {
                        packets_lastlenth = 450;
                    }

                    byte[] step_bytes = UDP_tool.byteCut(dataBody, (packets_stepcount - 1) * 450, packets_lastlenth);

                    SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), step_bytes);
                    if (Is_RemoteServe)
                    {
                        SendData = UDP_tool.byteMerger(SendData, RemoteServeIP_bs);
                    }

                    if (Rs485.isUse)
                    {
                        Rs485.Send(SendData, RS485_IP);
                    }
                    else
                    {
                        UDP_Receive.Send(SendData, SendData.Length, SEND_IP);
                    }

                    if (UDP_tool.outTime(0.5, SEND_IP.Address.ToString()))
                    {
                        packets_stepcount++;
                        num = 0;
                    }
                    else
                    {
                        num++;
                    }
                } while (num < 3 && packets_stepcount <= packets_count);

                // retryStep moves to the next block only when every chunk was acknowledged. After
                // a failure it keeps its previous value.
                if (packets_stepcount > packets_count)
                {
                    retryStep = step + 1;
                }
                // ReceiveVN waits on this flag so that it does not overwrite retryStep while a
                // block is still being sent.
                isupdateSendLoading = false;
            }).Start();
        }

        /// <summary>
        /// 重试的序号
        /// </summary>
        public static int retryStep = 0;
        /// <summary>
        /// 重试的标记
        /// </summary>
        public static bool isRetry = false;

        /// <summary>
        /// OK from the device sets isUpdateSend. Retry reads the requested block index from the
        /// first two body bytes. It waits on a new thread until any block in flight has finished,
        /// so the sender's own retryStep = step + 1 cannot replace the request.
        /// </summary>
        public static void ReceiveVN(Struct_test.structHeader header, byte[] body)
        {
            ThreadStart threadStart = null;
            if (header.Status_code == (byte)Struct_test.Responsed.OK)
            {
                isUpdateSend = true;
            }
            else if (header.Status_code == (int)Struct_test.Responsed.Retry)
            {                        
                    if (threadStart == null)
                    {
                        threadStart = () =>
                        {
                            Int16 step = BitConverter.ToInt16(body, 0);
                            while (isupdateSendLoading)
                            {
                                Thread.Sleep(10);
                            }
                            retryStep = step;
                            isRetry = true;
                            isUpdateSend = true;
                        };
                    }
                    new Thread(threadStart).Start();                
            }
        }


        public static void CheckingVN(Struct_test.structHeader header, byte[] body)
        {
            // The version bytes are decoded with Encoding.Default, so the result depends on the
            // runtime's default encoding.
            string version = Encoding.Default.GetString(body);
            Version= version.TrimEnd(new char[] { '\0' });
            if (header.Status_code == (byte)Struct_test.Responsed.OK)
            {
                isUpdateSend = true;
            }
            else if (header.Status_code == (int)Struct_test.Responsed.Retry)
            {
                // A Retry status here sets retryStep to -1.
                retryStep = -1;
            }
        }

        public static bool isupdateSendLoading = false;
        #endregion


        #region Wifi更新文件
        /// <summary>
        /// The same as SendBinFile but with 1024-byte chunks, no checksum byte and no remote-server
        /// suffix. For 2000 bytes, +4 gives 2004, which is 2 packets with the last one 980 bytes.
        /// </summary>
        public static void SendWifiBinFile(byte[] dataBody, int step)
        {
            new Thread(() =>
            {
                isupdateSendLoading = true;

                byte[] chunk = BitConverter.GetBytes((short)step);
                chunk = UDP_tool.byteMerger(chunk, BitConverter.GetBytes((short)(dataBody.Length + 4)));

                dataBody = UDP_tool.byteMerger(dataBody, chunk);

                //总包数
                byte packets_count = (byte)(dataBody.Length / 1024 + 1);

                //最后包的长度
                short packets_lastlenth = (short)(dataBody.Length % 1024);

                //当前包的序号
                byte packets_stepcount = 1;

                Struct_test.networkData networkData = new Struct_test.networkData();
                networkData.data_flag = 55555;
                networkData.packets_count = packets_count;
                networkData.packets_lastlenth = packets_lastlenth;
                networkData.packets_stepcount = packets_stepcount;
                networkData.data_state = 0;


                int num = 0;
                do
                {
                    networkData.packets_stepcount = packets_stepcount;
                    if (packets_stepcount * 1024 > dataBody.Length)
                    {
                        packets_lastlenth = (short)(dataBody.Length % 1024);
                    }
                    else
                    {
                        packets_lastlenth = 1024;
                    }

                    byte[] step_bytes = UDP_tool.byteCut(dataBody, (packets_stepcount - 1) * 1024, packets_lastlenth);

                    SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), step_bytes);
                    if (Rs485.isUse)
                    {
                        Rs485.Send(SendData, RS485_IP);
                    }
                    else
                    {
                        UDP_Receive.Send(SendData, SendData.Length, SEND_IP);
                    }

                    if (UDP_tool.outTime(0.5, SEND_IP.Address.ToString()))
                    {
                        packets_stepcount++;
                        num = 0;
                    }
                    else
                    {
                        num++;
                    }
                } while (num < 3 && packets_stepcount <= packets_count);

                if (packets_stepcount > packets_count)
                {
                    retryStep = step + 1;
                }
                isupdateSendLoading = false;
            }).Start();
        }
        #endregion








        /// <summary>
        /// 设置远程通讯的IP和端口
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        public static void setRemoteServeIP(String ip,int port)
        {
            // Bytes 0–3 are the IPv4 address and bytes 4–5 the port, high byte first. Port 9000
            // (0x2328) gives 0x23, 0x28. Ports above 32767 turn negative in the Int16 cast, but
            // the shift and mask still give the same bytes: 50000 gives 0xC3, 0x50.
            Int16 port2 = (Int16)port;
            RemoteServeIP_bs[4] = (byte)((port2 >> 8) & 0xff);
            RemoteServeIP_bs[5] = (byte)((port2 >> 0) & 0xff);
            byte[] bs = IPAddress.Parse(ip).GetAddressBytes();
            for (int i = 0; i < RemoteServeIP_bs.Length; i++)
            {
                // Only the first four address bytes are copied, so the port bytes are never
                // overwritten.
                if (i < bs.Length && i<4)
                {
                    RemoteServeIP_bs[i] = bs[i];
                }
            }          
        }

        

        #region Crc校验

        /// <summary>
        /// Bitwise CRC-16 with polynomial 0x8005, high bit first, starting from crc over the first
        /// len bytes of buf. The result is not masked: the CRC is in the low 16 bits, and the bits
        /// shifted past bit 15 remain above them.
        /// </summary>
        public static UInt32 CalCrc(UInt16 crc, byte[] buf, UInt16 len)
        {
            UInt16 i;
            byte j;
            UInt16 tmp;
            UInt16 c;
            UInt32 crc_src = crc;
            c = 0X8000;

            for (i = 0; i < len; i++)
            {
                tmp = buf[i];
                crc_src ^= (UInt32)(tmp << 8);
                for (j = 8; j > 0; j--)
                {

                    if ((crc_src & c) != 0)
                    {
                        crc_src = ((((crc_src) << 1) ^ 0X8005));    /* 生成多项式校验码*/
                    }
                    else
                    {
                        crc_src = (((crc_src) << 1));
                    }
                }
            }
            return crc_src;
        }

        #endregion




        /// <summary>
        /// Shared RS485 channel, used whenever setSendIP has chosen an "RS485-" address.
        /// </summary>
        public static RS485 Rs485 = new RS485();
        /// <summary>
        /// 遥控遥测的IP
        /// </summary>
        private static byte RS485_IP = 1;


        /// <summary>
        /// Joins the socket to a multicast group. A failure is only written to the console.
        /// </summary>
        public static void cs()
        {
            try
            {
                UDP_Receive.JoinMulticastGroup(IPAddress.Parse("239.255.255.250"));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }





        /// <summary>
        /// Remote mode puts REMOTE_PORT on the send and ACK endpoints built after it is set.
        /// </summary>
        public static bool Is_Remote = false;
        /// <summary>
        /// Remote-server mode sends to the configured server address and appends RemoteServeIP_bs
        /// to each outgoing datagram.
        /// </summary>
        public static bool Is_RemoteServe = false;

        /// <summary>
        /// 远程服务器地址（exe.config 的 RemoteServer，缺省为本机）
        /// </summary>
        public static string RemoteServer_IP()
        {
            // Reads RemoteServer from the application config and falls back to the loopback
            // address when it is missing.
            return new Configs().GetConfig("RemoteServer") ?? "127.0.0.1";
        }

        /// <summary>
        /// Six-byte suffix filled by setRemoteServeIP: four address bytes, then a big-endian port.
        /// </summary>
        public static byte[] RemoteServeIP_bs = new byte[6];
        /// <summary>
        /// Only endpoints built afterwards by setSendIP or setACKIP use the new port.
        /// </summary>
        public static void setRemodePort(int port)
        {
            REMOTE_PORT =port;
        }


        /// <summary>
        /// Does not rebuild SEND_IP; the change takes effect at the next setSendIP or setACKIP.
        /// </summary>
        public static void setIsRemote(bool isRemote)
        {
            if(Is_Remote!= isRemote)
            {
                Is_Remote = isRemote;
            }
        }

        private static int REMOTE_PORT = 0;

        /// <summary>
        /// Builds a header with Link 0 and the given status and sends it to the given endpoint.
        /// </summary>
        public static void sendSpecifyIP(Struct_test.Gongneng value, Struct_test.Responsed responsed, byte ch, Struct_test.in_out_flag flag, object body, IPEndPoint ip)
        {
            Struct_test.structHeader header = new Struct_test.structHeader()
            {
                Head = 0x55,
                Function_code = (byte)value,
                chx = ch,
                Link = 0,
                in_out_flag = (byte)flag,
                Status_code = (byte)responsed
            };
            sendSpecifyIP(header, body, ip);
        }

        /// <summary>
        /// Runs synchronously on the caller's thread, with no ACK wait, no retries, no RS485 and no
        /// remote suffix. It returns without sending when QuanJu.TestFalge is set or ip is null.
        /// </summary>
        public static void sendSpecifyIP(Struct_test.structHeader sh, object body, IPEndPoint ip)
        {
    
            if (QuanJu.TestFalge || ip == null)
            {
                return;
            }
            sh.Head = 0x55;


            byte[] header_bs = UDP_tool.byteMerger(UDP_tool.StructToBytes(sh), UDP_tool.StructToBytes(body));

            header_bs = UDP_tool.byteMerger(header_bs, UDP_tool.getCheckCode(header_bs));

            byte packets_count = (byte)(header_bs.Length / 450 + 1);
            short packets_lastlenth = (short)(header_bs.Length % 450);
            byte packets_stepcount = 1;

            Struct_test.networkData networkData = new Struct_test.networkData();
            networkData.data_flag = 55555;
            networkData.machine_mode = 0;
            networkData.packets_count = packets_count;
            networkData.packets_lastlenth = packets_lastlenth;
            networkData.packets_stepcount = packets_stepcount;
            networkData.data_state = 0;

            // Messages of up to 450 bytes go out as one datagram.
            if (header_bs.Length <= 450)
            {
                SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), header_bs);
                UDP_Receive.Send(SendData, SendData.Length, ip);
                return;
            }
            else
            {
                // Larger messages are sent chunk by chunk with 10 ms pauses. For 1000 bytes that
                // is chunks of 450, 450 and 100.
                while (true)
                {
                    networkData.packets_stepcount = packets_stepcount;
                    if (packets_stepcount * 450 > header_bs.Length)
                    {
                        packets_lastlenth = (short)(header_bs.Length % 450);
                    }
                    else
                    {
                        packets_lastlenth = 450;
                    }

                    byte[] step = UDP_tool.byteCut(header_bs, (packets_stepcount - 1) * 450, packets_lastlenth);

                    SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), step);

                    UDP_Receive.Send(SendData, SendData.Length, ip);
                    // The index is incremented as a byte, and the loop ends once it passes
                    // packets_count.
                    if ((packets_stepcount = (byte)(packets_stepcount + 1)) > packets_count)
                    {
                        return;
                    }
                    Thread.Sleep(10);
                }

            }

        }


    }
}
