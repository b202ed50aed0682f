using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Tests
{
    /// <summary>
    /// The text control server (VALLALOR_TCPServer, port 45450 on UDP.getLocalIp()) and the monitor client
    /// (VALLALOR_TCPclient), all on 127.0.0.1; the device that the server drives listens on 127.0.0.1:45455.
    /// </summary>
    public class TcpTests
    {
        /// <summary>Server on 127.0.0.1:45450, a TCP client of it, and the device (UDP 127.0.0.1:45455).</summary>
        sealed class ServerRig : IDisposable
        {
            /// <summary>
            /// Saved so Dispose can put the program's local address back for the next test.
            /// </summary>
            readonly object oldLocal = T.GetStatic(typeof(UDP), "UDP_IP");
            readonly UdpClient oldUdp = UDP.UDP_Receive;
            /// <summary>
            /// Bound on UDP.SEND_PORT, so the frames the server sends to the device arrive on this
            /// socket.
            /// </summary>
            public readonly UdpClient Device = T.Device(UDP.SEND_PORT);
            public readonly VALLALOR_TCPServer Server;
            public readonly TcpClient Client = new TcpClient();
            public readonly NetworkStream Stream;

            public ServerRig()
            {
                UDP.setUDPIp("127.0.0.1");                     // the server listens on the program's own address
                // Port 0 lets the OS choose a free loopback port, so this does not clash with
                // another socket. Dispose closes this socket and restores the saved one.
                UDP.UDP_Receive = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
                Server = new VALLALOR_TCPServer();
                // The server may not be listening yet, so the connect is retried until it succeeds
                // or 3000 ms pass.
                Assert.True(T.WaitFor(() =>
                {
                    try { Client.Connect(IPAddress.Loopback, 45450); return true; }
                    catch (SocketException) { return false; }
                }, 3000), "server listening on 127.0.0.1:45450");
                Stream = Client.GetStream();
                Stream.ReadTimeout = 3000;
                // Waits until the server has recorded this client in dic_clients before any
                // command is written.
                Assert.True(T.WaitFor(() => Server.dic_clients.Count == 1));
            }

            public void Send(string line)
            {
                byte[] b = Encoding.Default.GetBytes(line);
                Stream.Write(b, 0, b.Length);
            }

            /// <summary>
            /// Reads chunks until the accumulated text ends with CRLF or the peer closes (n &lt;=
            /// 0). The 3000 ms ReadTimeout makes a silent server throw instead of hanging the test.
            /// </summary>
            public string ReadLine()
            {
                var ms = new MemoryStream();
                byte[] buf = new byte[256];
                do
                {
                    int n = Stream.Read(buf, 0, buf.Length);
                    if (n <= 0) break;
                    ms.Write(buf, 0, n);
                } while (!Encoding.Default.GetString(ms.ToArray()).EndsWith("\r\n"));
                return Encoding.Default.GetString(ms.ToArray());
            }

            public void Dispose()
            {
                // The server is closed before its client. The statics are restored last, after the
                // replacement receive socket is closed.
                Server.CloseServer();
                Client.Close();
                Device.Close();
                UDP.UDP_Receive.Close();
                UDP.UDP_Receive = oldUdp;
                T.SetStatic(typeof(UDP), "UDP_IP", oldLocal);
            }
        }

        /// <summary>
        /// Bytes 10 to 19 of a frame hold the 10-byte header.
        /// </summary>
        static Struct_test.structHeader Header(byte[] frame)
        {
            return (Struct_test.structHeader)UDP_tool.BytesToStuct(UDP_tool.byteCut(frame, 10, 10), typeof(Struct_test.structHeader));
        }

        /// <summary>
        /// The check code is the last 3 bytes and covers everything between the header start and
        /// those bytes. For a 27-byte frame, data is 14 bytes at offsets 10 to 23, and the code is
        /// at 24 to 26.
        /// </summary>
        static void AssertChecked(byte[] frame)
        {
            byte[] data = UDP_tool.byteCut(frame, 10, frame.Length - 13);
            Assert.Equal(UDP_tool.getCheckCode(data), UDP_tool.byteCut(frame, frame.Length - 3, 3));
        }

        [Fact]
        public void TextCommand_DrivesTheDeviceAndTheReplyGoesBack()
        {
            using (var rig = new ServerRig())
            {
                // CH2 is expected as zero-based chx 1. The value -10.5 is expected as a float in
                // the first payload bytes at offset 20.
                rig.Send("127.0.0.1<设置音量>CH2 -10.5\r\n");

                byte[] frame = T.Receive(rig.Device);
                Struct_test.structHeader h = Header(frame);
                Assert.Equal(0x55, h.Head);
                Assert.Equal((byte)Struct_test.Gongneng.VOL, h.Function_code);
                Assert.Equal(1, h.chx);
                Assert.Equal(-10.5f, BitConverter.ToSingle(frame, 20));
                // 10 leading bytes, a 10-byte header, a 4-byte float and a 3-byte check code.
                Assert.Equal(10 + 10 + 4 + 3, frame.Length);
                AssertChecked(frame);

                // the device's answer (once the server waits for it), as UDP.ReceiveMessage hands it to QuanJu.VALLALOR_tcpSever
                var waiting = (System.Collections.ICollection)typeof(VALLALOR_TCPServer)
                    .GetField("WTasks", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(rig.Server);
                // Waits until the server holds exactly one pending entry in WTasks, so the reply
                // is injected only after the server is waiting for it.
                Assert.True(T.WaitFor(() => waiting.Count == 1));
                // Calls the server directly with function code, channel index 1, source address
                // and value bytes, as the UDP receive path would.
                rig.Server.VALLALOR_Receive((int)Struct_test.Gongneng.VOL, 1, "127.0.0.1", BitConverter.GetBytes(-10.5f));

                // The reply goes back to the TCP client as one CRLF-terminated line with the
                // sender's address and the channel named CH2.
                Assert.Equal("127.0.0.1: CH2音量 -10.5\r\n", rig.ReadLine());
            }
        }

        [Fact]
        public void TextCommand_OutOfRangeOrMalformed_IsNotSent()
        {
            using (var rig = new ServerRig())
            {
                // All five lines go out in one write. Only the last one is valid, so the server
                // has to split on CRLF and reject the first four.
                rig.Send("127.0.0.1<静音>CH9\r\n"                      // no channel 9
                    + "127.0.0.1<设置音量>CH1 30\r\n"                  // above +18 dB
                    + "300.1.2.3<静音>CH1\r\n"                         // not an address
                    + "127.0.0.1<静音>CH1 and a lot more text after it\r\n"   // longer than 40
                    + "127.0.0.1<取消静音>CH3\r\n");

                byte[] frame = T.Receive(rig.Device);                  // the first frame is the last, valid command
                Struct_test.structHeader h = Header(frame);
                Assert.Equal((byte)Struct_test.Gongneng.MUTE, h.Function_code);
                // CH3 is expected as zero-based chx 2.
                Assert.Equal(2, h.chx);
                Assert.Equal(1, h.in_out_flag);
                Assert.Equal(1, frame[20]);                            // 1 = not muted
                AssertChecked(frame);
            }
        }

        [Fact]
        public void MonitorClient_AnswersTheServer()
        {
            // Port 0 gives a free port. This listener plays the monitoring server that the client
            // connects to.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // These client statics are saved so the finally block can restore them.
            IPAddress oldIp = VALLALOR_TCPclient.Server_ip;
            int oldPort = VALLALOR_TCPclient.Server_port;
            float oldInterval = VALLALOR_TCPclient.intervalTime;
            try
            {
                VALLALOR_TCPclient.setServer(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port, 10);
                // init_TCPclient takes the local end from UDP.getLocalIp() and then loops for ever: set it and connect once
                T.SetStatic(typeof(VALLALOR_TCPclient), "Local_IPE", new IPEndPoint(IPAddress.Loopback, 0));
                // Connects once instead of calling init_TCPclient, which loops.
                VALLALOR_TCPclient.setConnect();

                using (TcpClient server = listener.AcceptTcpClient())
                {
                    NetworkStream s = server.GetStream();
                    s.ReadTimeout = 3000;
                    // Writes one CRLF-terminated query and returns what a single Read gets, so
                    // each reply must arrive in one segment within 3000 ms.
                    Func<string, string> ask = q =>
                    {
                        byte[] b = Encoding.Default.GetBytes(q + "\r\n");
                        s.Write(b, 0, b.Length);
                        byte[] buf = new byte[256];
                        int n = s.Read(buf, 0, buf.Length);
                        return Encoding.Default.GetString(buf, 0, n);
                    };

                    Assert.Equal("defaultuser\r\n", ask("Name"));
                    Assert.Equal("IntervalTimeSet \"2.5s\" true\r\n", ask("IntervalTimeSet:2.5"));
                    Assert.Equal(2.5f, VALLALOR_TCPclient.intervalTime);
                    // 900 s is rejected with false, and the interval stays at the previous 2.5.
                    Assert.Equal("IntervalTimeSet \"900s\" false\r\n", ask("IntervalTimeSet:900"));
                    Assert.Equal(2.5f, VALLALOR_TCPclient.intervalTime);
                    // An address that is not in the monitor list cannot be deleted, so the answer
                    // is false.
                    Assert.Equal("Delete \"192.0.2.7\" false\r\n", ask("DeleteIP:192.0.2.7"));
                    // An unparsable address leaves Server_ip at the loopback it already had.
                    VALLALOR_TCPclient.setReceiveData("ServerIPSet:no address");   // the server's line, as the receive loop hands it on
                    Assert.Equal(IPAddress.Loopback, VALLALOR_TCPclient.Server_ip);
                }
            }
            finally
            {
                VALLALOR_TCPclient.setTcp_IP("127.0.0.1");         // marks the client as not connected
                (T.GetStatic(typeof(VALLALOR_TCPclient), "tcpClient") as TcpClient)?.Close();
                // Clears the forced local end so a later test starts without it.
                T.SetStatic(typeof(VALLALOR_TCPclient), "Local_IPE", null);
                VALLALOR_TCPclient.Server_ip = oldIp;
                VALLALOR_TCPclient.Server_port = oldPort;
                VALLALOR_TCPclient.intervalTime = oldInterval;
                listener.Stop();
            }
        }
            [Fact]
        public void MonitorList_ChosenInTheWindow_IsLoadedAtTheNextStart()
        {
            // The static monitor list is copied here and restored in finally, since other tests
            // share it.
            var old = new List<Fendadex_IP>(VALLALOR_TCPclient.Fendadex_IPs);
            // The temp working directory makes the dictionary file land in a throwaway folder.
            using (new TempCwd())
            {
                try
                {
                    // the monitor window (FendadexItem_S): the ticked devices go to the client and into "FendadexItem Dictionary.txt"
                    var window = new FendadexItem_S();
                    window.NiS.Add(new FendadexItem("Hall", "192.0.2.10") { isSelect = true });
                    window.NiS.Add(new FendadexItem("Foyer", "192.0.2.11"));
                    window.NiS.Add(new FendadexItem("Stage", "192.0.2.12") { isSelect = true });
                    // Only the ticked items, Hall and Stage, are expected to reach the client list
                    // and the file, in their order in NiS.
                    window.AddtoTcpclient();
                    Assert.Equal(new[] { "192.0.2.10", "192.0.2.12" }, VALLALOR_TCPclient.Fendadex_IPs.Select(f => f.IP));

                    // next start: MainWindow's load calls Read_Add_IP
                    VALLALOR_TCPclient.Fendadex_IPs.Clear();
                    // Reloads from the file in the current directory, so the temp folder must
                    // still be current at this point.
                    VALLALOR_TCPclient.Read_Add_IP();
                    Assert.Equal(new[] { "192.0.2.10", "192.0.2.12" }, VALLALOR_TCPclient.Fendadex_IPs.Select(f => f.IP));
                    Assert.Equal(0, VALLALOR_TCPclient.Fendadex_IPs[0].Link);            // offline until seen
                }
                finally
                {
                    // The list is refilled with its old entries rather than replaced, since other
                    // code may keep a reference to the same list.
                    VALLALOR_TCPclient.Fendadex_IPs.Clear();
                    VALLALOR_TCPclient.Fendadex_IPs.AddRange(old);
                }
            }
        }
    }
}
