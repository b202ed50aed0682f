/*
 * Tests UDP framing against local UdpClients that play the device. The cases cover the discovery
 * frame, the check code, the byte helpers, and firmware chunk sends with and without
 * acknowledgement. The tests replace process-wide statics of UDP and UDP_tool and put them back
 * afterwards, in finally blocks or UdpScope.Dispose. FirmwareDevice receives on a background
 * thread and can acknowledge each packet through UDP_tool.jugeOutTime, the same path the program's
 * receive loop uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Tests
{
    /// <summary>
    /// UDP frames: 10-byte networkData + 10-byte structHeader + body + 3-byte check code,
    /// split into 450-byte packets. UDP.send / sendSpecifyIP start with QuanJu.TestFalge and cannot run without WPF;
    /// the discovery request and the firmware packets are built by code that can.
    /// </summary>
    public class FrameTests
    {
        [Fact]
        public void Refresh_SendsTheDiscoveryFrameToTheDevice()
        {
            // Saved so the shared receive socket can be restored in finally.
            UdpClient old = UDP.UDP_Receive;
            using (UdpClient device = T.Device())
            using (var pc = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // Sendrefrash_IP sends from UDP.UDP_Receive, so that socket is pointed at a
                // loopback port.
                UDP.UDP_Receive = pc;
                // A leftover entry shows that the call clears the list.
                UDP.refresh_IP_List.Add("192.0.2.1");
                try
                {
                    UDP.Sendrefrash_IP((IPEndPoint)device.Client.LocalEndPoint);

                    byte[] frame = T.Receive(device);
                    // Frame size is 23 = 10 + 10 + 3, and the 13-byte length counts the
                    // structHeader plus the check code, as there is no body. 55555 is 0xD903, sent
                    // low byte first as 0x03, 0xD9. The check sum is 0x55 + 2 + 13 = 100.
                    Assert.Equal(new byte[]
                    {
                        0x03, 0xD9, 0, 0, 1, 13, 0, 1, 0, 0,        // networkData: 55555, mode 0, 1 packet, 13 bytes, packet 1, send
                        0x55, 0, 2, 0, 0, 0, 0, 0, 0, 0,            // structHeader: Initialization, request
                        0, 13, 100                                  // check code: length 13, sum 0x55+2+13
                    }, frame);
                    Assert.Empty(UDP.refresh_IP_List);              // the replies of this round are collected afresh
                }
                finally
                {
                    UDP.UDP_Receive = old;
                    // Cleared so the entry does not carry over to other tests.
                    UDP.refresh_IP_List.Clear();
                }
            }
        }

        [Fact]
        public void CheckCode_CarriesTheLengthAndTheByteSum()
        {
            // A 300-byte input makes the length 303 = 0x012F, so both length bytes matter. The
            // result is high byte 1, then low byte 0x2F, then the data sum plus both length bytes
            // truncated to a byte (303 + 1 ≡ 0x2F + 1 mod 256).
            byte[] data = Enumerable.Range(0, 300).Select(i => (byte)(i * 7)).ToArray();
            int sum = data.Sum(b => b);

            Assert.Equal(new byte[] { 1, 303 & 0xFF, (byte)(sum + 303 + 1) }, UDP_tool.getCheckCode(data));
            Assert.Equal((byte)sum, UDP_tool.getCheck_byte(data));
            // A null array sums to 0.
            Assert.Equal(0, UDP_tool.getCheck_byte(null));
        }

        [Fact]
        public void ByteTools_RefuseOutOfRangeInput()
        {
            byte[] ten = Enumerable.Range(1, 10).Select(i => (byte)i).ToArray();

            // Offset 5 plus length 6 runs past 10 bytes, giving null. Offset 10 with length 0
            // starts outside the array and is refused too. Offset 8 with length 2 returns the last
            // two bytes.
            Assert.Null(UDP_tool.byteCut(ten, 5, 6));
            Assert.Null(UDP_tool.byteCut(ten, 10, 0));
            Assert.Equal(new byte[] { 9, 10 }, UDP_tool.byteCut(ten, 8, 2));

            // 8 + 3 exceeds the length of 10, so the array comes back unchanged. A negative offset
            // writes from index 0 instead, zeroing the first two bytes.
            Assert.Equal(ten, UDP_tool.byteReplace((byte[])ten.Clone(), new byte[3], 8));        // would overrun: unchanged
            Assert.Equal(new byte[] { 0, 0, 3 }, UDP_tool.byteReplace((byte[])ten.Clone(), new byte[2], -4).Take(3));

            // Fewer bytes than the 10-byte struct give null rather than an exception.
            Assert.Null(UDP_tool.BytesToStuct(new byte[9], typeof(Struct_test.networkData)));    // short reply
            // With a null first part the second array itself is returned, not a copy.
            Assert.Same(ten, UDP_tool.byteMerger(null, ten));
            Assert.Null(UDP_tool.StructToBytes(null));                                            // header-only request

            // Lower-case input comes back upper-case after the round trip.
            Assert.Equal("00:1A:2B:3C:4D:5E", UDP_tool.MACbyteToHexStr(UDP_tool.HexStrtoMac("00:1a:2b:3c:4d:5e")));
        }

        /// <summary>Plays the device during a firmware transfer: collects the packets, acknowledges them if asked.</summary>
        sealed class FirmwareDevice : IDisposable
        {
            /// <summary>
            /// Listens on UDP.SEND_PORT, the port SendBinFile sends to.
            /// </summary>
            public readonly UdpClient Udp = T.Device(UDP.SEND_PORT);
            public readonly List<byte[]> Packets = new List<byte[]>();
            readonly Thread thread;
            volatile bool stop;

            public FirmwareDevice(bool ack)
            {
                // The 200 ms timeout makes Receive throw a SocketException now and then, which is
                // swallowed so the stop flag is rechecked.
                Udp.Client.ReceiveTimeout = 200;
                thread = new Thread(() =>
                {
                    while (!stop)
                    {
                        try
                        {
                            byte[] p = T.Receive(Udp);
                            lock (Packets) Packets.Add(p);
                            if (ack)
                            {
                                // The short delay lets the sender be waiting for the ACK before it
                                // arrives.
                                Thread.Sleep(20);
                                // the program's receive loop (UDP.isNotice_Longdata) calls this for an ACK packet
                                UDP_tool.jugeOutTime("127.0.0.1");
                            }
                        }
                        catch (SocketException) { }
                    }
                });
                thread.IsBackground = true;
                thread.Start();
            }

            public void Dispose()
            {
                stop = true;
                // Waits longer than one receive timeout, so the loop has a chance to see stop
                // before the socket closes.
                thread.Join(2000);
                Udp.Close();
            }
        }

        sealed class UdpScope : IDisposable
        {
            /// <summary>
            /// Field initializers run before the constructor body, so the originals are captured
            /// before the constructor replaces them.
            /// </summary>
            readonly UdpClient oldClient = UDP.UDP_Receive;
            readonly IPEndPoint oldSend = UDP.SEND_IP;
            readonly int oldRetry = UDP.retryStep;
            readonly string oldIp = UDP_tool.ip;

            public UdpScope()
            {
                UDP.UDP_Receive = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
                UDP.setSendIP("127.0.0.1");          // as UDP.intoCW does for the chosen device
            }

            public void Dispose()
            {
                // Waits for the background send to finish before closing the socket it sends
                // through.
                T.WaitFor(() => !UDP.isupdateSendLoading);
                UDP.UDP_Receive.Close();
                UDP.UDP_Receive = oldClient;
                UDP.SEND_IP = oldSend;
                UDP.retryStep = oldRetry;
                UDP_tool.ip = oldIp;
            }
        }

        [Fact]
        public void FirmwareChunk_IsSentIn450BytePacketsWithItsTrailer()
        {
            // 1000 bytes plus a 5-byte trailer gives 1005, split as 450 + 450 + 105: three packets
            // of 460, 460 and 115 bytes with headers.
            byte[] chunk = Enumerable.Range(0, 1000).Select(i => (byte)(i * 13)).ToArray();
            using (new UdpScope())
            using (var device = new FirmwareDevice(ack: true))
            {
                // retryStep holds the step being sent; an acknowledged send advances it to 6.
                UDP.retryStep = 5;
                UDP.SendBinFile(chunk, 5);

                Assert.True(T.WaitFor(() => UDP.retryStep == 6), "the device acknowledged every packet: next step is 6");
                T.WaitFor(() => !UDP.isupdateSendLoading);

                // body = chunk + sum byte + step (Int16) + body length (Int16, counting the 4 trailer bytes)
                byte[] body = T.Concat(chunk, new[] { UDP_tool.getCheck_byte(chunk) }, BitConverter.GetBytes((short)5), BitConverter.GetBytes((short)1005));
                // (a packet whose ACK came late is sent again: keep one of each)
                List<byte[]> packets = device.Packets.GroupBy(p => p[7]).Select(g => g.First()).ToList();
                Assert.Equal(3, packets.Count);
                for (int i = 0; i < 3; i++)
                {
                    var nd = (Struct_test.networkData)UDP_tool.BytesToStuct(packets[i], typeof(Struct_test.networkData));
                    Assert.Equal(55555, nd.data_flag);
                    Assert.Equal(3, nd.packets_count);
                    // The last packet's length is 1005 % 450 = 105.
                    Assert.Equal(1005 % 450, nd.packets_lastlenth);
                    Assert.Equal(i + 1, nd.packets_stepcount);
                }
                Assert.Equal(new[] { 460, 460, 10 + 105 }, packets.Select(p => p.Length));
                // Joining the packets after their 10-byte headers rebuilds the full body.
                Assert.Equal(body, T.Concat(packets.Select(p => p.Skip(10).ToArray()).ToArray()));
            }
        }

        [Fact]
        public void FirmwareChunk_WithoutAcknowledgement_GivesUpAfterThreeTries()
        {
            using (new UdpScope())
            using (var device = new FirmwareDevice(ack: false))
            {
                UDP.retryStep = 5;
                // A 100-byte chunk fits in one packet, so every try resends packet 1.
                UDP.SendBinFile(new byte[100], 5);

                Assert.True(T.WaitFor(() => device.Packets.Count >= 3));
                Assert.True(T.WaitFor(() => !UDP.isupdateSendLoading));
                // The sleep checks that nothing more arrives after sending stopped.
                Thread.Sleep(600);                                   // no fourth try
                Assert.Equal(3, device.Packets.Count);
                Assert.All(device.Packets, p => Assert.Equal(1, p[7]));    // always packet 1
                // Without an ACK the step never advances.
                Assert.Equal(5, UDP.retryStep);                      // the update window sees no progress
            }
        }
    }
}
