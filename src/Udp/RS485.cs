using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using 上位机控制程序1.ReceiveDatas;

namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// Code inside this class reaches members both through this and through the shared UDP.Rs485
    /// instance, so the watcher thread acts on that shared instance.
    /// </summary>
    class RS485
    {
        /// <summary>
        /// Holds 921600 followed by the same twelve rates as BaudRates; the byte overload of
        /// ManualOpenPort indexes BaudRates, not this array.
        /// </summary>
        public readonly int[] ManualBaudRates = new int[] { 921600, 460800, 256000, 230400, 128000, 115200, 76800, 57600, 43000, 38400, 19200, 14400, 9600};
        /// <summary>
        /// CheckPort tries these rates in this order, fastest first, and the first rate that
        /// answers wins. Index i pairs with BaudRates_delay[i], so both arrays must keep the same
        /// length (12 each).
        /// </summary>
        public readonly int[] BaudRates = new int[] { 460800, 256000, 230400, 128000, 115200, 76800, 57600, 43000, 38400, 19200, 14400, 9600 };
        /// <summary>
        /// Milliseconds CheckPort waits for a probe reply at the matching BaudRates index, rising
        /// from 150 ms at 460800 to 500 ms at 9600.
        /// </summary>
        public readonly int[] BaudRates_delay = new int[] { 150, 170, 190, 210, 230 , 250 , 270 , 300 , 350 , 400 , 450 , 500  };
        /// <summary>
        /// Pause in ms between addresses in the discovery sweep. CheckPort sets it to 20, or to 40
        /// when the found rate sits at index 9 or later (19200, 14400 or 9600).
        /// </summary>
        public int waitDelay = 20;

        /// <summary>
        /// machine_mode of the latest received packet. setReceiveData sets it, and it is passed to
        /// RD_All by the code-6 and SYNC handlers.
        /// </summary>
        public short ReceiveModeNumber;
        /// <summary>
        /// Reassembly buffer for one multi-packet message. handleReceivedata writes each packet's
        /// body at (stepcount-1)*450 and sets the buffer to null when a header's counts are
        /// inconsistent.
        /// </summary>
        private byte[] Receivedata;
        private byte[] SendData;
        /// <summary>
        /// Maps a device MAC, as the hex string from UDP_tool.MACbyteToHexStr, to its bus address.
        /// The address also builds the displayed name "RS485-" plus three digits, so address 7
        /// gives RS485-007.
        /// </summary>
        public Dictionary<string, byte> RS485_Pdata = new Dictionary<string, byte>();

        private Thread Check_Port_Thread;
        private Thread Check_Device_Thread;

        /// <summary>
        /// Index into BaudRates of the rate CheckPort is trying, or of the rate it last found.
        /// </summary>
        public int BaudRate_Index;
        public bool isUse = false;
        /// <summary>
        /// Send sets this after certain query frames are written. It is cleared when a complete
        /// reply is dispatched or a notice with data_state 2 arrives. While it is set and cw is
        /// visible without duplex, Send parks frames instead of writing them.
        /// </summary>
        public bool isQuery = false;
        /// <summary>
        /// Set when a frame of 23 or more bytes whose byte 11 is not 0x06 is written.
        /// isNotice_Longdata clears it when a notice reports the last packet. Like isQuery, it
        /// holds back later sends.
        /// </summary>
        public bool isSending = false;
        /// <summary>
        /// When false, CheckSerialPort idles in 2 s steps and neither claims nor polls a port.
        /// </summary>
        public bool isFindBaudRates = true;
        /// <summary>
        /// Remembers that a frame with byte 10 = 0x55 and byte 12 = 0 was sent, so that a following
        /// frame whose bytes 4 and 7 are equal sets isQuery.
        /// </summary>
        private bool Long_query = false;

        /// <summary>
        /// Address taken from padding_data of the last received packet. It names the sender and is
        /// the address offered in setBasicInformations.
        /// </summary>
        private byte RS485_IP = 10;
        /// <summary>
        /// Two parked frames, the older in slot 0. A newly parked frame moves slot 1 into slot 0,
        /// dropping what slot 0 held, and sendBufferData writes slot 0 before slot 1.
        /// </summary>
        private byte[][] Send_buffer = new byte[2][];
        /// <summary>
        /// One address shared by both parked frames; the address given with the latest parked frame
        /// wins.
        /// </summary>
        private byte Send_buffer_IP = 10;
        public SerialPort serialPort;

        /// <summary>
        /// Handshake with RefrashState: it stores the polled address in online_adr and clears
        /// isOnline, and AddRS485_Pdata sets isOnline when a reply registers a MAC at that address.
        /// </summary>
        private bool isOnline = false;
        private byte online_adr = 0;
        public bool OnlineCheck = true;
        /// <summary>
        /// When false, RefrashState stops before polling any device.
        /// </summary>
        public bool isLoopSend = true;

        /// <summary>
        /// 检查波特率成功标志
        /// </summary>
        public bool isBaudRate = false;
       
        /// <summary>
        /// 刷新设备列表
        /// </summary>
        public bool isSendRefresh = false;

        public RS485()
        {
        }

        /// <summary>
        /// 创建提示线程
        /// </summary>
        public void startRS485()
        {
            // The watcher is a background thread, so it does not keep the process alive. Each call
            // to startRS485 starts another endless watcher loop.
            Check_Port_Thread = new Thread(CheckSerialPort);
            Check_Port_Thread.IsBackground = true;
            Check_Port_Thread.Start();
        }

        /// <summary>
        /// 初始化485连接
        /// </summary>
        /// <returns></returns>
        public bool InitRS485(string PortName)
        {
            try
            {
                // 115200 is only a starting value: CheckPort overwrites BaudRate with each
                // candidate before probing.
                serialPort = new SerialPort(PortName, 115200, Parity.None, 8, StopBits.One);
                serialPort.DataReceived += serialPort_DataReceived;
                // A threshold of 1 raises DataReceived as soon as any byte arrives. The handler
                // buffers bytes in list_data, so frames split across events are still joined.
                serialPort.ReceivedBytesThreshold = 1;
                serialPort.RtsEnable = true;
                // isColsing must be false before the port opens, or the handler discards
                // everything, including the probe replies CheckPort waits for.
                isColsing = false;

            }
            catch { return false; }
            if (OpenPort())
            {
                try
                {
                    // CheckPort blocks this thread while it searches. If no rate answers, that
                    // takes about 6.9 s: twelve rates, each tried twice, with delays summing to
                    // 3470 ms per pass.
                    if (!CheckPort())
                    {
                        // The flag is set and the handler unhooked before the 50 ms pause and
                        // Close. A DataReceived call that starts meanwhile then returns at its
                        // isColsing check instead of reading.
                        isColsing = true;
                        serialPort.DataReceived -= serialPort_DataReceived;
                        Thread.Sleep(50);
                        serialPort.Close();
                        serialPort = null;
                    }
                    else
                        return true;
                }
                catch (Exception)
                {
                    // The failure path repeats the same teardown. Errors from Close are ignored,
                    // and serialPort always ends up null.
                    isColsing = true;
                    if (serialPort != null)
                    {
                        serialPort.DataReceived -= serialPort_DataReceived;
                        try { serialPort.Close(); } catch { }
                        serialPort = null;
                    }
                    return false;
                }
            }
            // Reached when the port could not be opened; OpenPort has already set serialPort to
            // null.
            return false;
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        /// <returns></returns>
        public bool OpenPort()
        {
            try
            {
                // Any exception from Open is swallowed, and the IsOpen test below decides the
                // result.
                serialPort.Open();
            }
            catch (Exception ex)
            {
            }
            if (serialPort.IsOpen)
                return true;
            else
            {
                // Clearing serialPort tells CheckSerialPort that no port is held, so it scans the
                // port list again on a later pass.
                serialPort = null;
                return false;
            }
        }
        /// <summary>
        /// 手动连接485连接
        /// </summary>
        /// <returns></returns>
        public bool ManualOpenPort(byte index, string PortName)
        {
            // The index selects from BaudRates, so 0 means 460800 and 11 means 9600.
            return ManualOpenPort(BaudRates[index], PortName);
        }
        /// <summary>
        /// 手动连接485连接
        /// </summary>
        /// <returns></returns>
        public bool ManualOpenPort(int BaudRate, string PortName)
        {
            try
            {
                // An existing port is torn down first, in the same order as InitRS485: set the
                // flag, unhook, wait 100 ms, close.
                if (serialPort != null)
                {
                    isColsing = true;
                    serialPort.DataReceived -= serialPort_DataReceived;
                    MainWindow.Sleep(100);
                    serialPort.Close();
                    serialPort = null;
                }
                // No baud probe runs here: the caller's rate is used as given, and isBaudRate is
                // left unchanged.
                serialPort = new SerialPort(PortName, BaudRate, Parity.None, 8, StopBits.One);

                serialPort.DataReceived += serialPort_DataReceived;
                serialPort.ReceivedBytesThreshold = 1;
                serialPort.RtsEnable = true;
                isColsing = false;
            }
            catch { return false; }
            return OpenPort();
        }


        /// <summary>
        /// 检查串口
        /// </summary>
        /// <returns>485串口是否可用 true = 可用 false = 不可用</returns>
        public bool CheckPort()
        {
            //------------测试波特率--------------

            for (int i = 0; i < BaudRates.Length; i++)
            {
                // For each candidate the code switches the rate, sends a probe and waits the
                // paired delay for the receive handler to set isBaudRate. It probes once more if
                // nothing came back. A device at 115200 is found at i = 4 after up to
                // 2×(150+170+190+210) = 1440 ms spent on the faster rates.
                serialPort.BaudRate = BaudRates[i];
                BaudRate_Index = i;
                // Cleared before the probe, so only a reply that arrives after this point counts
                // for this rate.
                isBaudRate = false;
                FindBaudRates();
                // Sleep blocks the watcher thread while the serial event thread may set
                // isBaudRate.
                Thread.Sleep(BaudRates_delay[i]);
                if (!isBaudRate)
                {
                    FindBaudRates();
                    Thread.Sleep(BaudRates_delay[i]);
                }
                if (isBaudRate)
                {
                    // i > 8 covers 19200, 14400 and 9600, where the sweep waits 40 ms per address
                    // instead of 20.
                    if (i > 8)
                        waitDelay = 40;
                    else
                        waitDelay = 20;
                    return true;
                }
            }
            // When no rate answered, isBaudRate stays false and the port is left set to 9600, the
            // last rate tried.
            return false;
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        public void Send(byte[] bs, byte rs485_ip)
        {
            try
            {
                // A frame passed while no port is open is dropped without any error.
                if (serialPort != null && serialPort.IsOpen)
                {
                    bool isSend = false;
                    // The frame is written now if nothing is outstanding, if the cw window is
                    // hidden, or if Uesr.IsRS485Duplex() returns true. Otherwise it may be parked
                    // below.
                    if ((!isQuery && !isSending) || !MainWindow.cw.IsVisible || Uesr.IsRS485Duplex())
                    {
                        // A frame of 23 or more bytes whose byte 11 is not 0x06 marks a transfer
                        // in progress. isSending stays set until isNotice_Longdata sees the notice
                        // for the last packet.
                        if (bs.Length >= 23 && bs[11] != 0x06)//队列需要存储的数据时暂停发送
                            isSending = true;
                        // Writes the destination address into byte 9 of the caller's own array, so
                        // an array reused for several sends carries the last address given.
                        bs[9] = rs485_ip;
                        serialPort.Write(bs, 0, bs.Length);
                        isSend = true;
                        // With bs[4] > 1, a frame with byte 10 = 0x55 and byte 12 = 0 starts a
                        // Long_query run, and within that run a frame whose bytes 4 and 7 are
                        // equal sets isQuery. A frame under 10 bytes, or one with bs[4] ≤ 1, ends
                        // the run.
                        if (bs.Length >= 10 && bs[4] > 1)
                        {
                            if (bs.Length > 12 && bs[10] == 0x55 && bs[12] == 0x00)//连续读数据
                                Long_query = true;
                            else if (Long_query && bs[4] == bs[7])
                                isQuery = true;

                        }
                        else Long_query = false;
                    }
                    else
                    {
                        // Only frames that would set isSending are parked. Shorter frames, and
                        // frames whose byte 11 is 0x06, are dropped if they arrive while sending
                        // is held back.
                        if (bs.Length >= 23 && bs[11] != 0x06)
                        {
                            Send_buffer[0] = Send_buffer[1];
                            Send_buffer[1] = bs;
                            Send_buffer_IP = rs485_ip;
                        }
                    }
                    // While cw is hidden and no client is selected, nothing stays parked,
                    // including a frame parked just above.
                    if (!MainWindow.cw.IsVisible && UDP.ClientIP == null)
                    {
                        Send_buffer[1] = null;
                        Send_buffer[0] = null;
                    }
                    // After a 23+ byte frame is written while isUse is set, a byte 10 of 0x55 sets
                    // isQuery in two cases. The first is when byte 12 is 2 or byte 11 is 0x10 or
                    // 35. The second is when byte 12 is 0 and bytes 4 and 7 are equal.
                    if (isUse && bs.Length >= 23)
                        if (isSend)
                        {
                            if (bs[10] == 0x55)
                            {
                                if (bs[12] == 2 || bs[11] == 0x10 || bs[11] == 35)//传感器层和拉取数据层,编码数据层
                                    isQuery = true;
                                else if (bs[12] == 0 && bs[4] == bs[7])//屏幕管理
                                    isQuery = true;
                            }
                        }
                }
            }
            catch (Exception ex)
            {
                // Any exception is only logged to the console, and the frame is lost.
                Console.WriteLine("串口异常 " + ex.Message);
            }

        }

        /// <summary>
        /// 找波特率
        /// </summary>
        public void FindBaudRates()
        {
            // The probe frame is 0x55, 0x67 and eight zero bytes, and Send sets byte 9 to 0.
            // Replies starting with the same pair are checked by the receive handler's second
            // branch. The probe goes through Send's gating like any other frame.
            byte[] bs = new byte[10];
            bs[0] = 0x55;
            bs[1] = 0x67;
            Send(bs , 0);
        }

        /// <summary>
        /// Set while the port is being torn down; the receive handler returns at once while it is
        /// true.
        /// </summary>
        bool isColsing = false;

        /// <summary>
        /// Bytes received but not yet consumed, which keeps partial frames across DataReceived
        /// calls. It is read and changed only in serialPort_DataReceived.
        /// </summary>
        List<byte> list_data = new List<byte>(4096);
        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // SerialPort raises this event on a worker thread, which is why the UI work below goes
            // through the Dispatcher.
            if (isColsing || (serialPort == null || !serialPort.IsOpen))
                return;
            // Reads exactly what is buffered now; bytes that arrive later raise another event.
            byte[] bytes = new byte[serialPort.BytesToRead];
            serialPort.Read(bytes, 0, bytes.Length);
            list_data.AddRange(bytes);
            // The loop scans from the front. A frame is recognised by its first two bytes, and
            // anything else is discarded one byte at a time until the stream lines up again.
            while (list_data.Count >= 2)
            {
                // The pair 0x03, 0xD9 starts a network packet. SendStruct and Sendrefrash give
                // their own headers data_flag 55555, which is 0xD903.
                if (list_data[0] == 0x03 && list_data[1] == 0xD9)
                {
                    // Gives the payload length once header and payload are fully buffered, or -1
                    // while incomplete. For example, a last packet with packets_lastlenth 30 needs
                    // 40 bytes here.
                    int b = PortData_IsFull(list_data.ToArray());
                    if (b > -1)
                    {
                        bytes = new byte[b + 10];
                        list_data.CopyTo(0, bytes, 0, bytes.Length);
                        list_data.RemoveRange(0, bytes.Length);
                        // The order matters. isNotice_Longdata consumes notices. setReceiveData
                        // handles data packets and returns false only after the last one. Only
                        // then is Receivedata checked by isSelfData and dispatched.
                        if (!isNotice_Longdata(bytes) && !setReceiveData(bytes) && isSelfData(Receivedata))
                        {
                            // Receivedata is a 10-byte function header, then a body, then 3 check
                            // bytes, hence a body length of Length - 13. A 40-byte message gives a
                            // 27-byte body.
                            Struct_test.structHeader header = (Struct_test.structHeader)UDP_tool.BytesToStuct(Receivedata.Take(10).ToArray(), typeof(Struct_test.structHeader));
                            byte[] body = UDP_tool.byteCut(Receivedata, 10, Receivedata.Length - 13);
                            String IP = "RS485-" + RS485_IP.ToString("D3");
                            // A complete reply ends the outstanding query, so sendBufferData can
                            // write any parked frames right away.
                            isQuery = false;
                            sendBufferData();
                            // Invoke waits until the UI thread has applied the data, so this
                            // serial thread parses the next frame only afterwards.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                UDP.isClien = true;
                                // Packets from the device open as the client (UDP.ClientIP) update
                                // its live controls. Packets from every other device go to
                                // NoClientDataSet.
                                if (IP.Equals(UDP.ClientIP))
                                {
                                    ClientDataSet(header, body);
                                    return;
                                }
                                NoClientDataSet(header, body, IP);
                                return;
                            }));
                        }
                    }
                    else
                        return;
                }
                else if (list_data[0] == 0x55 && list_data[1] == 0x67)
                {
                    // An address reply is 10 bytes: the lead pair, a 7-byte usart_addres and a
                    // check byte computed over those 7.
                    if (list_data.Count < 10)
                        return;
                    bytes = new byte[7];
                    list_data.CopyTo(2, bytes, 0, bytes.Length);
                    Byte b = UDP_tool.getCheck_byte(bytes);
                    // On a bad check byte the 10 bytes are still removed, so a corrupt reply is
                    // skipped rather than rescanned.
                    if (b == list_data[9])
                    {
                        // A valid reply confirms the current baud rate for CheckPort and records
                        // the reporting device's address and MAC.
                        isBaudRate = true;
                        Struct_test.usart_addres header = (Struct_test.usart_addres)UDP_tool.BytesToStuct(bytes, typeof(Struct_test.usart_addres));
                        AddRS485_Pdata(header.usart_addr, header.mac_RS485);
                    }
                    list_data.RemoveRange(0, 10);
                }
                else
                    list_data.RemoveAt(0);
            }

        }
        /// <summary>
        /// 该数据是否接收完成返回数据大小
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private int PortData_IsFull(byte[] bytes)
        {
            if (bytes == null || bytes.Length < 10)
                return -1;
            byte[] header_byte = (bytes.Take(10).ToArray());
            Struct_test.networkData networkHeader = (Struct_test.networkData)UDP_tool.BytesToStuct(header_byte, typeof(Struct_test.networkData));
            // A packet that is not the last always carries 450 payload bytes, so 460 buffered
            // bytes complete it.
            if (networkHeader.packets_stepcount != networkHeader.packets_count && bytes.Length >= 460)
                return 450;
            // A negative packets_lastlenth on the last packet returns 0, so only the 10-byte
            // header is cut out.
            if (networkHeader.packets_stepcount == networkHeader.packets_count && networkHeader.packets_lastlenth < 0)
                return 0;
            // The last packet is complete once lastlenth + 10 bytes are buffered.
            if (networkHeader.packets_stepcount == networkHeader.packets_count && bytes.Length >= networkHeader.packets_lastlenth + 10)
                return networkHeader.packets_lastlenth;
            // -1 makes the caller wait for more bytes without discarding anything.
            return -1;
        }
        /// <summary>
        /// 如果是长数据则处理RS485_send
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private bool isNotice_Longdata(byte[] bytes)
        {
            if (bytes == null || bytes.Length < 10)
                return true;
            byte[] header_byte = (bytes.Take(10).ToArray());
            Struct_test.networkData networkHeader = (Struct_test.networkData)UDP_tool.BytesToStuct(header_byte, typeof(Struct_test.networkData));
            // data_state 0 marks an ordinary data packet, which the caller goes on to assemble.
            if (networkHeader.data_state == 0)
                return false;
            // A notice for the final packet ends the transfer that Send flagged with isSending.
            if (networkHeader.packets_count == networkHeader.packets_stepcount)
                isSending = false;
            // data_state 2 also ends the outstanding query.
            if (networkHeader.data_state == 2)
                isQuery = false;
            UDP_tool.jugeOutTime();
            // Returning true makes the caller skip assembly for this notice.
            return true;

        }
        /// <summary>
        /// 处理设置
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private bool setReceiveData(byte[] bytes)
        {
            byte[] header_byte = (bytes.Take(10).ToArray());
            Struct_test.networkData networkHeader = (Struct_test.networkData)UDP_tool.BytesToStuct(header_byte, typeof(Struct_test.networkData));
            byte[] body = UDP_tool.byteCut(bytes, 10, bytes.Length - 10);
            ReceiveModeNumber = networkHeader.machine_mode;
            // Each data packet is written into Receivedata before the last-packet check. After an
            // in-order sequence, the buffer therefore holds the whole message when this method
            // returns false.
            handleReceivedata(networkHeader, body);
            if (networkHeader.packets_count == networkHeader.packets_stepcount)
            {
                // An acknowledgement (the same header with data_state 1) goes back to the sender's
                // padding_data address, but only while cw is visible.
                if (MainWindow.cw.IsVisible)
                {
                    networkHeader.data_state = 1;
                    byte[] ackData = UDP_tool.StructToBytes(networkHeader);
                    Send(ackData, networkHeader.padding_data);
                }
                // false means the message is finished, and the caller tests for it in negated
                // form.
                return false;
            }
            return true;
        }
        /// <summary>
        /// 判断是否是SN档位器返回的数据
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private bool isSelfData(byte[] bytes)
        {
            // Needs more than 13 bytes: 10 header bytes, at least one body byte and 3 check bytes.
            if (bytes == null || bytes.Length <= 13)
                return false;
            byte[] body = UDP_tool.byteCut(bytes, 0, bytes.Length - 3);
            byte[] check = UDP_tool.getCheckCode(body);
            // Requires the 0x55 head byte. The last two bytes are compared with elements 1 and 2
            // of the check code computed over everything before the final three.
            if (bytes[0] == 0x55 && check[2] == bytes[bytes.Length - 1] && check[1] == bytes[bytes.Length - 2])
                return true;
            return false;
        }
        /// <summary>
        /// 串口数据
        /// </summary>
        /// <param name="networkData"></param>
        /// <param name="body"></param>
        public void handleReceivedata(Struct_test.networkData networkData, byte[] body)
        {
            // The sender's address is taken from every packet, so RS485_IP names whoever sent the
            // most recent one.
            RS485_IP = networkData.padding_data;
            int count = networkData.packets_count;
            int lastLen = networkData.packets_lastlenth;
            int stepcount = networkData.packets_stepcount;

            // Full message length: count 3 with lastLen 100 gives 2*450+100 = 1000 bytes, and
            // packet 2 then lands at offset 450.
            int targetLen = ((count - 1) * 450 + lastLen);
            // Inconsistent counts set Receivedata to null, so isSelfData rejects it and nothing
            // stale is dispatched.
            if (targetLen < 0 || count < 1 || stepcount < 1 || stepcount > count || lastLen < 0)
            {
                Receivedata = null;
                return;
            }
            int offset = (stepcount - 1) * 450;
            // A body that would run past the declared length also discards the message.
            if (body == null || offset + body.Length > targetLen)
            {
                Receivedata = null;
                return;
            }
            // The buffer is reused while the declared length stays the same, which lets the
            // packets of one message accumulate. A different length starts a fresh zeroed array.
            if (Receivedata == null || Receivedata.Length != targetLen)
                Receivedata = new byte[targetLen];
            Receivedata = UDP_tool.byteReplace(Receivedata, body, offset);
        }
        /// <summary>
        /// 判断是否要发送缓冲数据
        /// </summary>
        private void sendBufferData()
        {
            // In duplex mode Send writes frames instead of parking them, and this flush is
            // skipped.
            if (Uesr.IsRS485Duplex())
                return;

            // Slot 0 holds the older frame, so parked frames go out in the order they were parked.
            for (int i = 0; i < 2; i++)
            {
                if (Send_buffer[i] != null)
                {
                    Send(Send_buffer[i], Send_buffer_IP);
                    Send_buffer[i] = null;
                }

            }
        }
        /// <summary>
        /// 数据解析方法
        /// </summary>
        /// <param name="header">功能包头</param>
        /// <param name="body">功能包体</param>
        private void ClientDataSet(Struct_test.structHeader header, byte[] body)
        {
            // Status_code 3 sets UDP.IsResponse before any handler runs.
            if (header.Status_code == 3)
                UDP.IsResponse = true;
            UDP_tool.getTDsforheader(header);
            // sendSwitch(false) here and sendSwitch(true) after the switch bracket every RD_All
            // update made below.
            LinkFunction.sendSwitch(false);
            switch (header.Function_code)
            {
                // Literal code 6 passes the raw body on, together with machine_mode from the
                // packet's network header.
                case 6:
                    RD_All.setBasc(body, ReceiveModeNumber);
                    break;
                case (byte)Struct_test.Gongneng.vol_data_code:
                    Struct_test.vol_data finger_vol_data = (Struct_test.vol_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.vol_data));
                    RD_All.setVol(finger_vol_data.vol, header.chx, header.in_out_flag);
                    break;
                case (byte)Struct_test.Gongneng.mute_data_code:
                    Struct_test.mute_data finger_mute_data = (Struct_test.mute_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.mute_data));
                    RD_All.setMute(finger_mute_data.mute, header.chx, header.in_out_flag);
                    break;
                case (byte)Struct_test.Gongneng.soundSourceSwitching_Code:
                    Struct_test.Source_data soundSourceSwitching_data = (Struct_test.Source_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Source_data));
                    RD_All.setSigna(soundSourceSwitching_data.Source, header.chx);
                    break;
                case (byte)Struct_test.Gongneng.signal_routing_code://信号路由或矩阵混音
                    // This code carries two layouts, told apart by body length: 1 byte is a
                    // routing choice and 5 bytes is a matrix-mix entry. Any other length is
                    // ignored.
                    if (body.Length == 1)//信号路由
                    {
                        Struct_test.Input_signal_routing inputSignal_data = (Struct_test.Input_signal_routing)UDP_tool.BytesToStuct(body, typeof(Struct_test.Input_signal_routing));
                        RD_All.setRouting(inputSignal_data.Routing, header.chx);
                    }
                    else if (body.Length == 5)//矩阵混音
                    {
                        Struct_test.routing_matrix finger_routing_data = (Struct_test.routing_matrix)UDP_tool.BytesToStuct(body, typeof(Struct_test.routing_matrix));
                        RD_All.setSound_MixData(finger_routing_data, header.chx, header.Segment);
                    }
                    break;
                case (byte)Struct_test.Gongneng.gain_data_code:
                    Struct_test.gain_data finger_data_gain = (Struct_test.gain_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.gain_data));
                    RD_All.setGain(finger_data_gain.gain, header.chx);
                    break;
                case (byte)Struct_test.Gongneng.delay_data_code:
                    Struct_test.delay_data finger_data_delay = (Struct_test.delay_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.delay_data));
                    RD_All.setDealy(finger_data_delay.delay, header.chx, header.in_out_flag);
                    break;
                case (byte)Struct_test.Gongneng.Standby_data_code:
                    Struct_test.Standby_data finger_data_Standby = (Struct_test.Standby_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Standby_data));
                    RD_All.setRunState(finger_data_Standby.Standby == 0x01);
                    break;
                case (byte)Struct_test.Gongneng.EQ_data_code:
                    // EQ bodies are matched by size: SynDEQ_Data first, then SynDEQ_Data1701. A
                    // body of any other size is read as the compressor struct.
                    if (Marshal.SizeOf(typeof(SynDEQ_Data)) == body.Length)
                    {
                        SynDEQ_Data finger_data_EQ = (SynDEQ_Data)UDP_tool.BytesToStuct(body, typeof(SynDEQ_Data));
                        RD_All.setDEQ(finger_data_EQ, header.chx);
                    }
                    else if (Marshal.SizeOf(typeof(SynDEQ_Data1701)) == body.Length)
                    {
                        SynDEQ_Data1701 data1701 = (SynDEQ_Data1701)UDP_tool.BytesToStuct(body, typeof(SynDEQ_Data1701));
                        RD_All.setDEQ(data1701, header.chx);
                    }
                    else
                    {
                        Struct_test.Dynamics_Processors_filter_compressor finger_data_DEQ = (Struct_test.Dynamics_Processors_filter_compressor)UDP_tool.BytesToStuct(body, typeof(Struct_test.Dynamics_Processors_filter_compressor));
                        RD_All.setDEQ(finger_data_DEQ, header.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.SYNC:
                    RD_All.setSync(body, ReceiveModeNumber);
                    break;
                case (byte)Struct_test.Gongneng.peak_Limiter_hold_Code:
                    Struct_test.peak_Limiter_hold finger_data_peak_hold = (Struct_test.peak_Limiter_hold)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_hold));
                    RD_All.setPeak_Hold(finger_data_peak_hold.peak_Limiter_holds, header.chx);
                    break;
                case (byte)Struct_test.Gongneng.peak_Limiter_decay_Code:
                    Struct_test.peak_Limiter_Decay finger_data_peak_decay = (Struct_test.peak_Limiter_Decay)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_Decay));
                    RD_All.setPeak_Release(finger_data_peak_decay.peak_Limiter_Decays, header.chx);
                    break;
                case (byte)Struct_test.Gongneng.peak_Limiter_Threshold_Code:
                    Struct_test.peak_Limiter_Threshold finger_data_peak_Threshold = (Struct_test.peak_Limiter_Threshold)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_Threshold));
                    RD_All.setPeak_Threshold(finger_data_peak_Threshold.peak_Limiter_Thresholds, header.chx);
                    break;
                case (byte)Struct_test.Gongneng.peak_Limiter_bypass_Code:
                    Struct_test.peak_Limiter_Bypass finger_data_peak_bypass = (Struct_test.peak_Limiter_Bypass)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_Bypass));
                    RD_All.setPeak_Bypass(finger_data_peak_bypass.peak_Limiter_bypass == 1, header.chx);
                    break;
                case (byte)Struct_test.Gongneng.fir_data_code:
                    RD_All.setFirData(body);
                    break;
                case (byte)Struct_test.Gongneng.FIR_bypass_code:
                    Struct_test.FIR_Bypass finger_data_fir = (Struct_test.FIR_Bypass)UDP_tool.BytesToStuct(body, typeof(Struct_test.FIR_Bypass));
                    RD_All.setFIR_Bypass(finger_data_fir.fir_bypass == 1, header.chx);
                    break;
                case (byte)Struct_test.Gongneng.Digital_Compensatio_Code:
                    Struct_test.Source_data finger_data_Dzdy = (Struct_test.Source_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Source_data));
                    RD_All.setDzDy(finger_data_Dzdy.Source, header.chx);
                    break;
                case (byte)Struct_test.Gongneng.Channel_configuration_code:
                    RD_All.setCH_data(body);
                    break;
                //-以下层数据辅助一个数据处理层（一级）---------------------------------------------
                case (byte)Struct_test.Gongneng.data_Processing_interactive_code:
                    // in_out_flag 0 means an input filter. Flag 1 means an output filter, read as
                    // input_filter_data and sent to both Output23_eq and Output10_eq when the size
                    // matches, else read as out_filter_data. Other flags are ignored.
                    if (header.in_out_flag == 0)
                    {
                        Struct_test.input_filter_data finger_data_input_filter = (Struct_test.input_filter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.input_filter_data));
                        RD_All.Input_eq(finger_data_input_filter, header.chx);
                    }
                    else if (header.in_out_flag == 1)
                    {
                        if (Marshal.SizeOf(typeof(Struct_test.input_filter_data)) == body.Length)
                        {
                            Struct_test.input_filter_data finger_data_input_filter = (Struct_test.input_filter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.input_filter_data));
                            RD_All.Output23_eq(finger_data_input_filter, header.chx);
                            RD_All.Output10_eq(finger_data_input_filter, header.chx);
                        }
                        else
                        {
                            Struct_test.out_filter_data finger_data_input_filter = (Struct_test.out_filter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.out_filter_data));
                            RD_All.Output_eq(finger_data_input_filter, header.chx);
                        }
                    }
                    break;
                case (byte)Struct_test.Gongneng.drc_code:
                    Struct_test.Dynamics_Processors_filter_compressor data_drc = (Struct_test.Dynamics_Processors_filter_compressor)UDP_tool.BytesToStuct(body, typeof(Struct_test.Dynamics_Processors_filter_compressor));
                    RD_All.setDEQ(data_drc, header.chx);
                    break;
                case (byte)Struct_test.Gongneng.peak_Limiter_data_Code://峰值
                    Struct_test.peak_Limiter_data finger_data_Peak = (Struct_test.peak_Limiter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_data));
                    RD_All.setPeak(finger_data_Peak, header.chx);
                    break;
                case (byte)Struct_test.Gongneng.RMS_Limiter_data_Code://RMS
                    Struct_test.RMS_Limiter_data finger_data_RMS = (Struct_test.RMS_Limiter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.RMS_Limiter_data));
                    RD_All.setRMS(finger_data_RMS, header.chx);
                    break;
                //-以下层数据辅助一个数据处理层（二级）---------------------------------------------
                case (byte)Struct_test.Gongneng.speaker_data://扬声器
                    RD_All.setSpeakerData(body);
                    break;
                //-以下层辅助功能使用---------------------------------------------
                case (byte)Struct_test.Gongneng.save_recall_code://保存或调用
                    RD_All.setSave_Recall(body);
                    break;
                case (byte)Struct_test.Gongneng.Power_Line_Feedback_Code://电源信息
                    // The first body byte is reinterpreted as a signed value before it is passed
                    // on.
                    RD_All.setFeedBack((sbyte)body[0], header.chx);
                    break;
                case (byte)Struct_test.Gongneng.RDR_NoiseGateEnable:
                    Struct_test.CH_bypass_data finger_data_gate = (Struct_test.CH_bypass_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.CH_bypass_data));
                    // setNoiseGate receives true when bypass_datas is 0.
                    RD_All.setNoiseGate(finger_data_gate.bypass_datas == 0, header.chx);
                    break;
                case (byte)Struct_test.Gongneng.Bridge_Code:
                    Struct_test.Bridge_data finger_data_Bridge = (Struct_test.Bridge_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Bridge_data));
                    RD_All.setBridge(finger_data_Bridge.Bridge, header.chx);
                    break;
                case (byte)Struct_test.Gongneng.IOSwitch_datacode:
                    RD_All.setIOS_data(body);
                    break;
                case (byte)Struct_test.Gongneng.Knob_Vol_code:
                    Struct_test.vol_data finger_data_Vol = (Struct_test.vol_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.vol_data));
                    RD_All.setKnobVol(finger_data_Vol.vol, header.chx);
                    break;
                case (byte)Struct_test.Gongneng.SetAnalog:
                    // Only a one-byte body is applied.
                    if (body != null && body.Length == 1)
                        RD_All.setAnalogType(body[0], header.chx);
                    break;

            }
            LinkFunction.sendSwitch(true);
        }
        /// <summary>
        /// 获取快速拷贝数据
        /// </summary>
        /// <param name="header">功能包头</param>
        /// <param name="body"></param>
        private void NoClientDataSet(Struct_test.structHeader header, byte[] body, string ip)
        {
            switch (header.Function_code)
            {
                // Basic-information replies are what register devices in RS485_Pdata and in the
                // device table.
                case (byte)Struct_test.Gongneng.basic_information: //0
                    setBasicInformations(body);
                    break;
                case (byte)Struct_test.Gongneng.basic_controlProtocol_getVersion:
                    {
                        //UDP终端设备软件升级
                        String tmp = Encoding.Default.GetString(body).TrimEnd('\0');
                        // The version string is the body decoded in the system default encoding,
                        // with trailing NUL padding removed.
                        UDP.Version = tmp;
                        // Status 3 sets isUpdateSend. Status 4 sets retryStep to -1 and leaves
                        // isUpdateSend as it is.
                        if (header.Status_code == 3)
                        {
                            UDP.isUpdateSend = true;
                        }
                        else if (header.Status_code == 4)
                        {
                            UDP.retryStep = -1;
                            break;
                        }
                        break;
                    }

                case (byte)Struct_test.Gongneng.basic_Update:
                    {
                        //UDP终端设备软件升级
                        if (header.Status_code == 3)
                        {
                            UDP.isUpdateSend = true;
                        }
                        else if (header.Status_code == 4)
                        {

                            // The work runs on its own thread because it may have to wait for
                            // UDP.isupdateSendLoading to clear, and this method runs on the UI
                            // thread.
                            Thread thread = new Thread(delegate ()
                            {
                                // Swapping the first two bytes lets BitConverter, which reads in
                                // machine order (little-endian on x86/x64), read a value sent high
                                // byte first. Bytes 0x01, 0x02 then give step 258. The swap
                                // changes body itself.
                                byte TP = body[0];
                                body[0] = body[1];
                                body[1] = TP;
                                Int16 Steps = BitConverter.ToInt16(body, 0);
                                while (UDP.isupdateSendLoading == true)
                                    Thread.Sleep(10);
                                UDP.retryStep = Steps;
                                UDP.isRetry = true;
                                UDP.isUpdateSend = true;
                            });
                            thread.Start();
                        }
                        break;
                    }
                case (byte)Struct_test.Gongneng.vol_recall_vol_data:
                    RD_All.setCopyData(body);
                    break;
                case (byte)Struct_test.Gongneng.vol_data_code: //9
                    // A copy value is stored only when QuanJu.ReInfo.IsWant accepts this channel,
                    // direction and device name.
                    if (QuanJu.ReInfo.IsWant(header.chx, header.in_out_flag, ip))
                    {
                        Struct_test.vol_data data = (Struct_test.vol_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.vol_data));
                        QuanJu.Vol_CopyData = data.vol;
                    }
                    break;
                case (byte)Struct_test.Gongneng.mute_data_code: //10
                    if (QuanJu.ReInfo.IsWant(header.chx, header.in_out_flag, ip))
                    {
                        Struct_test.mute_data data = (Struct_test.mute_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.mute_data));
                        QuanJu.Mute_CopyData = data.mute;
                    }
                    break;
                // Literal code 36 is read as CH_bypass_data and stored as the EQ-bypass copy
                // value.
                case 36:
                    if (QuanJu.ReInfo.IsWant(header.chx, header.in_out_flag, ip))
                    {
                        Struct_test.CH_bypass_data finger_data_gate = (Struct_test.CH_bypass_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.CH_bypass_data));
                        QuanJu.EQpass_CopyData = finger_data_gate.bypass_datas;
                    }
                    break;
                case (byte)Struct_test.Gongneng.channel_configuration:
                    RD_All.setSN_table(body);
                    break;
                case (byte)Struct_test.Gongneng.IOSwitch_datacode:
                    RD_All.setIOS_data(body);
                    break;
            }
        }
        /// <summary>
        /// 设置设备默认信息
        /// </summary>
        /// <param name="bytes"></param>
        private void setBasicInformations(byte[] bytes)
        {
            // Only a 75-byte body is accepted as basic information; other sizes are ignored.
            if (bytes.Length != 75)
                return;
            Struct_test.Basic_information information_data = (Struct_test.Basic_information)UDP_tool.BytesToStuct(bytes, typeof(Struct_test.Basic_information));

            string tmp = UDP_tool.MACbyteToHexStr(information_data.Local_mac_address);
            // The packet's source address is offered as the device's address. If that address is
            // taken, AddRS485_Pdata picks another one and tells the device.
            AddRS485_Pdata(tmp, RS485_IP, information_data.Local_mac_address);
            // The name uses the address actually stored, which may differ from RS485_IP after a
            // reassignment.
            string Ip_tmp = "RS485-" + RS485_Pdata[tmp].ToString("D3");

            // Both refresh lists skip entries they already hold, so repeated replies from one
            // device add it only once.
            if (!UDP.refresh_IP_List.Contains(Ip_tmp))
                UDP.refresh_IP_List.Add(Ip_tmp);
            if (!UDP.refresh_MacList.Contains(tmp))
                UDP.refresh_MacList.Add(tmp);
            MainWindow.main_Table.addDeives(information_data, Ip_tmp, tmp);
        }



        public void AddRS485_Pdata(String mac, byte num , byte[] bs)
        {
            // A new MAC keeps num when num is nonzero and unused. Otherwise it takes the lowest
            // free address from 1 to 255: with {A:5}, a new B reporting 5 gets 1 if 1 is free. A
            // MAC already in the table keeps its stored address.
            if (!RS485_Pdata.ContainsKey(mac))
            {
                if (!RS485_Pdata.ContainsValue(num)&&num!=0)
                {
                    RS485_Pdata.Add(mac, num);
                }
                else
                {
                    for (int i = 1; i <= 255; i++)
                    {
                        if (!RS485_Pdata.ContainsValue((byte)i))
                        {
                            RS485_Pdata.Add(mac, (byte)i);
                            break;
                        }
                    }
                }  
            }
            // Whenever the stored address differs from the one the device reported, an
            // address-change frame carrying the stored address and the device's MAC is sent to
            // address 0.
            if(RS485_Pdata[mac]!= num)
            {
                Struct_test.usart_addres usart_Addr = new Struct_test.usart_addres();
                usart_Addr.usart_addr = RS485_Pdata[mac];
                usart_Addr.mac_RS485 = bs;
                SendStruct(Struct_test.Gongneng.rs485_addr_change_code, 0, usart_Addr);
            }
            // A reply from the address RS485State is polling ends its 250 ms wait.
            if(online_adr== RS485_Pdata[mac])
                isOnline = true;
        }

        /// <summary>
        /// Registers a MAC from an address reply exactly as reported. Any earlier address for that
        /// MAC is replaced without checking for a clash; RefrashState later reassigns duplicates
        /// and zero. Only the IP refresh list is updated here.
        /// </summary>
        public void AddRS485_Pdata(byte num, byte[] bs)
        {
            string mac = UDP_tool.MACbyteToHexStr(bs);
            if (RS485_Pdata.ContainsKey(mac))
                RS485_Pdata.Remove(mac);
            RS485_Pdata.Add(mac, num);
            string Ip_tmp = "RS485-" + RS485_Pdata[mac].ToString("D3");
            if (!UDP.refresh_IP_List.Contains(Ip_tmp))
                UDP.refresh_IP_List.Add(Ip_tmp);
        }

        public void SendStruct(Struct_test.Gongneng value, byte ch, Object obj)
        {
            // The frame is built in layers: a function header (head 0x55, status 1, in_out_flag
            // 0), the payload struct, the check code over both, and finally a network header in
            // front.
            Struct_test.structHeader structHeader = new Struct_test.structHeader();
            structHeader.Head = 0x55;
            structHeader.Function_code = (byte)(value);
            structHeader.chx = ch;
            structHeader.in_out_flag = 0;
            structHeader.Status_code = 1;
            byte[] structHeaders = UDP_tool.StructToBytes(structHeader);
            byte[] bytes = UDP_tool.byteMerger(structHeaders, UDP_tool.StructToBytes(obj));
            bytes = UDP_tool.byteMerger(bytes, UDP_tool.getCheckCode(bytes));
            // packets_count is len/450+1 and packets_lastlenth is len%450, so a 40-byte frame
            // gives 1 and 40. The frame is written whole, as step 1, to address 0.
            byte packets_count = (byte)((bytes.Length / 450) + 1);
            short packets_lastlenth = (short)(bytes.Length % 450);
            byte packets_stepcount = 1;
            Struct_test.networkData networkHeader = new Struct_test.networkData();
            networkHeader.data_flag = 55555;
            networkHeader.machine_mode = 0;
            networkHeader.packets_count = packets_count;
            networkHeader.packets_lastlenth = packets_lastlenth;
            networkHeader.packets_stepcount = packets_stepcount;
            networkHeader.data_state = 0;
            byte[] networkHeaders = UDP_tool.StructToBytes(networkHeader);
            // The built frame stays in SendData after it is sent, until the next SendStruct or
            // Sendrefrash overwrites it.
            SendData = UDP_tool.byteMerger(networkHeaders, bytes);
            Send(SendData,0);
        }
        /// <summary>
        /// 创建发送线程发送刷新消息
        /// </summary>
        public void Sendrefrash_RS485()
        {
            // A sweep starts only after a baud rate is confirmed, and only when no sweep is
            // running.
            if(isBaudRate && !isSendRefresh)
            {
                Check_Device_Thread = new Thread(delegate ()
                {
                    isSendRefresh = true;
                    // Probes every address from 1 to 255 once, with a frame whose usart_addres
                    // carries only that address. Replies come back through the receive handler's
                    // 0x55 0x67 branch. At 20 ms per step the sweep takes about 5.1 s; at 40 ms,
                    // about 10.2 s.
                    for (int i = 1; i <= 255; i++)
                    {
                        if (!isSendRefresh)
                            break;
                        byte[] buffer = new byte[10];
                        buffer[0] = 0x55;
                        buffer[1] = 0x67;
                        byte[] send = UDP_tool.StructToBytes(new Struct_test.usart_addres()
                        {
                            usart_addr = (byte)i
                        });
                        byte b = UDP_tool.getCheck_byte(send);
                        Array.Copy(send, 0, buffer, 2, 7);
                        buffer[9] = b;
                        // Passing the check byte as the address keeps byte 9 equal to it, because
                        // Send writes its address argument into byte 9.
                        Send(buffer , b);
                        Thread.Sleep(waitDelay);
                    }
                    // Cleared at the end whether the loop ran out or was stopped, so RefrashState
                    // and a new sweep can run again.
                    isSendRefresh = false;
                });
                Check_Device_Thread.Start();
            }
        }


        /// <summary>
        /// 发送刷新设备列表
        /// </summary>
        public void Sendrefrash(byte adr)
        {
            // Builds a header-only request with function code 0 (the code NoClientDataSet's
            // basic_information case is marked with) and Status_code 2. The check code covers the
            // header, and the request is sent as one packet of that length. RefrashState waits for
            // the resulting basic-information reply.
            Struct_test.structHeader structHeader = new Struct_test.structHeader();
            structHeader.Head = 0x55;
            structHeader.Link = 0;
            structHeader.Function_code = 0;
            structHeader.Status_code = 2;
            byte[] structHeaders = UDP_tool.StructToBytes(structHeader);
            byte[] bytes = UDP_tool.byteMerger(structHeaders, UDP_tool.getCheckCode(UDP_tool.StructToBytes(structHeader)));
            byte packets_count = 1;
            short packets_lastlenth = (short)bytes.Length;
            byte packets_stepcount = 1;
            Struct_test.networkData networkHeader = new Struct_test.networkData();
            networkHeader.data_flag = 55555;
            networkHeader.packets_count = packets_count;
            networkHeader.packets_lastlenth = packets_lastlenth;
            networkHeader.packets_stepcount = packets_stepcount;
            networkHeader.data_state = 0;
            byte[] networkHeaders = UDP_tool.StructToBytes(networkHeader);
            SendData = UDP_tool.byteMerger(networkHeaders, bytes);
            Send(SendData, adr);
        }
        /// <summary>
        /// 设备掉线
        /// </summary>
        public void RefrashState()
        {
            // A Dictionary enumerates Keys and Values in the same order, so adrs[i] belongs to
            // macs[i]. The snapshots also let the loop change RS485_Pdata while it iterates.
            byte[] adrs = RS485_Pdata.Values.ToArray();
            string[] macs = RS485_Pdata.Keys.ToArray();
            for (int i = 0; i < adrs.Length; i++)
            {
                // Polling stops once a client device is open or looping is disabled, and gives way
                // entirely to a running address sweep.
                if (UDP.ClientIP != null || !isLoopSend)
                    break;
                if (isSendRefresh)
                    return;
                // Any exception in one device's step ends the whole pass, not just that device's
                // step.
                try
                {
                    bool isReset = false;
                    // Address 0, or an address shared with another entry in the snapshot, triggers
                    // reassignment. The device gets the lowest free address from 1 to 255,
                    // announced to it by MAC, followed by a 40 ms pause.
                    if (adrs[i] == 0)
                        isReset = true;
                    else
                        for (int j = 0; j < adrs.Length; j++)
                        {
                            if (i != j && adrs[i] == adrs[j])
                            {
                                isReset = true;
                                break;
                            }
                        }
                    if (isReset)
                    {
                        for (int j = 1; j <= 255; j++)
                        {
                            if (!RS485_Pdata.ContainsValue((byte)j))
                            {
                                RS485_Pdata[macs[i]] = (byte)j;
                                Struct_test.usart_addres usart_Addr = new Struct_test.usart_addres();
                                usart_Addr.usart_addr = (byte)j;
                                usart_Addr.mac_RS485 = UDP_tool.HexStrtoMac(macs[i]);
                                SendStruct(Struct_test.Gongneng.rs485_addr_change_code, 0, usart_Addr);
                                break;
                            }
                        }
                        Thread.Sleep(40);
                    }
                    // Polls the device at its current address, then waits up to 25 × 10 ms = 250
                    // ms for a reply to set isOnline through AddRS485_Pdata.
                    Sendrefrash(RS485_Pdata[macs[i]]);
                    isOnline = false;
                    online_adr = RS485_Pdata[macs[i]];
                    for (int j = 0; !isOnline && j < 25; j++)
                        Thread.Sleep(10);
                    //设置设备列表离线
                    foreach (Variable.Device_Info deives in MainWindow.main_Table.Main_DeivesData)
                    {
                        // Matching table rows are marked offline with State_num -1 only when no
                        // reply came; a reply leaves them unchanged here.
                        if (deives.MAC.Equals(macs[i]) && !isOnline)
                        {
                            deives.Online = false;
                            deives.State_num = -1;
                        }
                    }
                }
                catch { break; }
            }
        }
        /// <summary>
        /// 设置Rs485设备掉线
        /// </summary>
        public void RS_offLine()
        {
            // Every row whose IP starts with "RS", which covers every "RS485-nnn" name, goes
            // offline.
            foreach (Variable.Device_Info deives in MainWindow.main_Table.Main_DeivesData)
            {
                if (deives.IP.StartsWith("RS"))
                {
                    deives.Online = false;
                    deives.State_num = -1;
                }
            }
        }
        /// <summary>
        /// 检查串口线程
        /// </summary>
        private void CheckSerialPort()
        {
            // While a port is held, the loop watches for its removal and polls devices; while none
            // is held, it looks for a USB serial port to claim. It sleeps 1 s at start and 200 ms
            // per pass, plus 3 s after a poll or 1 s after a scan.
            Thread.Sleep(1000);
            while (true)
            {
                if (!isFindBaudRates)
                {
                    Thread.Sleep(2000);
                    continue;
                }
                // Removal is detected by the port's name disappearing from the system list, not by
                // an I/O error.
                String[] ports = SerialPort.GetPortNames();
                if (serialPort != null)
                {
                    if (!ports.Contains(serialPort.PortName))
                    {
                        try
                        { serialPort = null; }
                        catch { }
                        // The UI thread applies the effects. cw is closed with a notice only if it
                        // is open and the link is in use. All RS devices then go offline, and
                        // add_RSWindow is called with false.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            if (MainWindow.cw.IsVisible && UDP.Rs485.isUse)
                            {
                                string content = "Serial port disconnected";
                                MainWindow.TipMessage(1, content);
                                MainWindow.cw.Close();
                            }
                            RS_offLine();
                            MainWindow.add_RSWindow(false);
                        }));
                    }
                    else if (!MainWindow.cw.IsVisible && UDP.ClientIP == null)
                    {
                        // Polling runs only while cw is hidden and no client is selected;
                        // RefrashState also stops by itself if a client gets selected.
                        RefrashState();
                        Thread.Sleep(3000);
                    }
                }
                else if (ports.Length > 0 && !MainWindow.cw.IsVisible)
                {
                    // PnP device names containing "COM" show which ports are USB devices. A port
                    // is tried only when the last PnP name that contains its port name also
                    // contains "USB".
                    string[] getComs = MulGetHardwareInfo(HardwareEnum.Win32_PnPEntity, "Name");
                    foreach (String port in ports)
                    {
                        string tmp = "";
                        foreach (string com in getComs)
                            if (com.Contains(port))
                                tmp = com;
                        if (tmp.Contains("USB"))
                        {
                            // InitRS485 runs on the shared UDP.Rs485 instance and blocks during
                            // the baud search. The first port that answers is kept, and the scan
                            // stops there.
                            if (UDP.Rs485.InitRS485(port))
                            {
                                RefrashState();
                                Sendrefrash_RS485();
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    MainWindow.add_RSWindow(true);
                                }));
                                break;
                            }
                        }
                    }
                    // After every scan, successful or not, the loop waits 1 s before its next
                    // pass.
                    Thread.Sleep(1000);

                }
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Member names are used as WMI class names, because MulGetHardwareInfo puts the enum's
        /// name straight into its query.
        /// </summary>
        public enum HardwareEnum
        {
            // 硬件
            Win32_Processor, // CPU 处理器
            Win32_PhysicalMemory, // 物理内存条
            Win32_Keyboard, // 键盘
            Win32_PointingDevice, // 点输入设备，包括鼠标。
            Win32_FloppyDrive, // 软盘驱动器
            Win32_DiskDrive, // 硬盘驱动器
            Win32_CDROMDrive, // 光盘驱动器
            Win32_BaseBoard, // 主板
            Win32_BIOS, // BIOS 芯片
            Win32_ParallelPort, // 并口
            Win32_SerialPort, // 串口
            Win32_SerialPortConfiguration, // 串口配置
            Win32_SoundDevice, // 多媒体设置，一般指声卡。
            Win32_SystemSlot, // 主板插槽 (ISA & PCI & AGP)
            Win32_USBController, // USB 控制器
            Win32_NetworkAdapter, // 网络适配器
            Win32_NetworkAdapterConfiguration, // 网络适配器设置
            Win32_Printer, // 打印机
            Win32_PrinterConfiguration, // 打印机设置
            Win32_PrintJob, // 打印机任务
            Win32_TCPIPPrinterPort, // 打印机端口
            Win32_POTSModem, // MODEM
            Win32_POTSModemToSerialPort, // MODEM 端口
            Win32_DesktopMonitor, // 显示器
            Win32_DisplayConfiguration, // 显卡
            Win32_DisplayControllerConfiguration, // 显卡设置
            Win32_VideoController, // 显卡细节。
            Win32_VideoSettings, // 显卡支持的显示模式。

            // 操作系统
            Win32_TimeZone, // 时区
            Win32_SystemDriver, // 驱动程序
            Win32_DiskPartition, // 磁盘分区
            Win32_LogicalDisk, // 逻辑磁盘
            Win32_LogicalDiskToPartition, // 逻辑磁盘所在分区及始末位置。
            Win32_LogicalMemoryConfiguration, // 逻辑内存配置
            Win32_PageFile, // 系统页文件信息
            Win32_PageFileSetting, // 页文件设置
            Win32_BootConfiguration, // 系统启动配置
            Win32_ComputerSystem, // 计算机信息简要
            Win32_OperatingSystem, // 操作系统 信息
            Win32_StartupCommand, // 系统自动启动程序
            Win32_Service, // 系统安装的服务
            Win32_Group, // 系统管理组
            Win32_GroupUser, // 系统组帐号
            Win32_UserAccount, // 用户帐号
            Win32_Process, // 系统进程
            Win32_Thread, // 系统线程
            Win32_Share, // 共享
            Win32_NetworkClient, // 已安装的网络客户端
            Win32_NetworkProtocol, // 已安装的网络协议
            Win32_PnPEntity //all device
        }

        /// <summary>
        /// 获取活动设备的端口号
        /// </summary>
        /// <param name="hardType"></param>
        /// <param name="propKey"></param>
        /// <returns></returns>
        public static string[] MulGetHardwareInfo(HardwareEnum hardType, string propKey)
        {
            List<string> strs = new List<string>();
            try
            {
                // Converting the enum to a string yields the member name, so Win32_PnPEntity gives
                // "select * from Win32_PnPEntity".
                using (var searcher = new ManagementObjectSearcher("select * from " + hardType))
                {
                    var hardInfos = searcher.Get();
                    foreach (var hardInfo in hardInfos)
                    {
                        if (hardInfo.Properties[propKey].Value != null)
                        {
                            // Only values containing "COM" are kept, which narrows PnP names to
                            // those that name a serial port.
                            if (hardInfo.Properties[propKey].Value.ToString().Contains("COM"))
                            {
                                strs.Add(hardInfo.Properties[propKey].Value.ToString());
                            }
                        }
                    }
                    searcher.Dispose();
                }
                return strs.ToArray();
            }
            catch
            {
                // Any WMI failure yields an empty array, so the caller finds no USB port on that
                // pass instead of throwing.
                return new string[0];
            }
            finally
            {
                strs = null;
            }
        }


    }
}
